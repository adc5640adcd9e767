/*
 * Static helpers for a Revit add-in. They read lookup tables from the configured data location: an
 * XML list of folder names, and grid files for specialties, sub-specialties and floors. File names
 * are split on '-' and matched against those tables to get specialty, sub-specialty, level and
 * city segments. Other helpers search, hash and read files, resolve element types, family names
 * and linked documents, export a view image, crop an element's region from it, and zoom the UI to
 * an element. ZoomCenter calls ActiveViewPlan, which depends on GetLevelName and the floor table.
 * The specialty lookups share the static m_grid field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using Autodesk.Revit.DB.Architecture;
using System.Drawing.Imaging;
using Assist;

namespace CommonMethod
{
    public class UtilityTools
    {
        #region room
        
        #region public static bool IfRoomContainsTheSpecialCategoryObject(Room room, ElementType objType, string objName)
        public static bool IfRoomContainsTheSpecialCategoryObject(Autodesk.Revit.DB.Architecture.Room room, ElementType objType, string objName)
        {
            return false;
        }
        #endregion


        #endregion
         
         #region 获取附录表格格式
        /// <summary>
        /// Each specialty and sub-specialty lookup assigns a new grid to this shared field before
        /// opening its table, so the field holds whichever table was opened last. GetFloorCodeList
        /// uses a local grid instead.
        /// </summary>
        static FlexCell.Grid m_grid = new FlexCell.Grid();

        /// <summary>
        /// Loads AllFiles.xml from the data location and returns the Name attribute of each direct
        /// FolderName child of the root, in document order. The list is empty when there are no
        /// such children. Load or parse errors are not caught here and reach the caller.
        /// </summary>
        public static List<string> GetDalteLorProjSubFolder()
        {
            List<string> allDir = new List<string>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(WelviVio.LIB.Product.DataLocation + @"\AllFiles.xml");
            //读取根节点
            XmlElement root1 = xmlDoc.DocumentElement;
            
            XmlNodeList xnl = root1.SelectNodes("FolderName");
            //遍历所有的FolderName节点
            foreach (XmlNode xnChild in xnl)
            {
                XmlElement xmlele = xnChild as XmlElement;
                string strFindName = xmlele.GetAttribute("Name");
                // A '$' stored in the attribute is returned as '&', so "A$B" becomes "A&B".
                strFindName = strFindName.Replace("$", "&");
                allDir.Add(strFindName);
            }

            return allDir;
        }
        #endregion

        #region  递归获取dir目录下的所有文件名称 C methods for searching file and directory hierarchy 
        /// <summary>
        /// Returns full paths of files under dir; directories themselves are never returned.
        /// regexPattern is a regular expression, not a wildcard, wrapped as "^pattern$" and matched
        /// case-insensitively against the file name only. For example, ".*\.rvt" matches "a.RVT",
        /// but it does not match "a.rvt.bak". Errors are swallowed unless throwEx is set, and then
        /// the entries gathered so far are returned.
        /// </summary>
        public static string[] GetFiles(string dir, string regexPattern = null, bool recurse = false, bool throwEx = false)
        {
            // Get list of files
            var list = new List<string>();
            try
            {
                // Files and subfolders come back together, and each entry is classified by its
                // attributes below.
                foreach (string cur in Directory.GetFileSystemEntries(dir))
                {
                    try
                    {
                        // An entry counts as a file whenever the Directory attribute flag is
                        // absent.
                        var isFile = (File.GetAttributes(cur) & FileAttributes.Directory) != FileAttributes.Directory;
                        if (isFile && (regexPattern == null ||
                                       System.Text.RegularExpressions.Regex.IsMatch
                                       (Path.GetFileName(cur), "^" + regexPattern + "$",
                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                                        System.Text.RegularExpressions.RegexOptions.Multiline)))
                        {
                            list.Add(cur);
                        }
                        if (recurse && !isFile)
                        {
                            // The recursion is depth-first: a subfolder's files are appended right
                            // where that subfolder appears in the listing.
                            list.AddRange(GetFiles(cur, regexPattern, true));
                        }
                    }
                    catch { if (throwEx) { throw; } }

                }
            }
            catch { if (throwEx) { throw; } }
            return list.ToArray();
        }
        #endregion

        #region 文件相关的操作，获取专业信息， 应该是GX的格式，如GX1-G01
        /// <summary>
        /// Returns true at the first ASCII letter, A–Z (65–90) or a–z (97–122). Digits and other
        /// characters never count, so "GX1-G01" returns true at 'G' and "123-4" returns false. A
        /// null string throws inside the loop, which is caught, and false is returned.
        /// </summary>
        public static bool IsStringHaveAscII(string strVal)
        {
            try
            {
                foreach (char cTemp in strVal)
                {
                    if ((cTemp >= 65 && cTemp <= 90) || (cTemp >= 97 && cTemp <= 122))
                    {
                        return true;
                    }
                }
            }
            catch{}
           
            return false;
        }
        /// <summary>
        /// Hashes the whole file with MD5 and returns 32 lowercase hex characters, two per hash
        /// byte ("x2"). FileShare.ReadWrite lets the file be read while another process holds it
        /// open for writing. Any failure, such as a missing file, yields an empty string.
        /// </summary>
        public static string GetFileMD5(string strFilePathName)
        {
            try
            {
                FileStream file = new FileStream(strFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch{}
            return string.Empty;
        }

        /// <summary>
        /// Collects every RevitLinkInstance in doc and adds its linked Document. Links whose
        /// document is not loaded return null and are skipped. No de-duplication is done on the
        /// result. Any exception leaves the list as filled so far.
        /// </summary>
        public static List<Document> GetLinkDocs(Document doc)
        {
            List<Document> listDoc = new List<Document>();
            try
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                IList<RevitLinkInstance> revitLinkInstance = collector.OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>().ToList<RevitLinkInstance>();
                foreach (RevitLinkInstance link in revitLinkInstance)
                {
                    if (link.GetLinkDocument() == null)
                    {
                        continue;
                    }
                    listDoc.Add(link.GetLinkDocument());
                }

            }
            catch { }
            return listDoc;
        }
        #endregion
        #region Element 类型，因为需要转换
        /// <summary>
        /// An element that is already an ElementType is returned as is; otherwise its type is
        /// looked up by GetTypeId. An element with no type, or a null element, yields null.
        /// </summary>
        public static ElementType GetElemType(Element elem)
        {
            try
            {
                return elem is ElementType ? (elem as ElementType) : elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            }
            catch{}
            return null;
        }

        /// <summary>
        /// When GetElemType returns null, reading Name throws, and the catch turns that into an
        /// empty string.
        /// </summary>
        public static string GetElemTypeName(Element elem)
        {
            try
            {
                var elemType = GetElemType(elem);
                return elemType.Name;
            }
            catch{}
            return string.Empty;
        }

        /// <summary>
        /// Reads the element's ELEM_TYPE_PARAM id. If that id resolves to an ElementType, the
        /// family name is taken from the type; otherwise it is taken from the element itself. If
        /// ELEM_TYPE_PARAM is absent, AsElementId throws and an empty string is returned, as it is
        /// when the family-name parameter is missing.
        /// </summary>
        public static string GetElemFamilyName(Element elem)
        {
            try
            {
                Parameter param = null;

                var famType = elem.Document.GetElement(elem.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId()) as ElementType;

                if (famType != null)
                {
                    param = famType.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                }
                else
                {
                    param = elem.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                }
                if (param != null)
                    return param.AsString();
            }
            catch
            {
            }

            return string.Empty;
        }
        #endregion

        #region 截图并缩 并 zoom

        /// <summary>
        /// Maps the element's bounding box in a view onto an image of that view and returns the
        /// cropped square region. The view is idView, or the active view when idView is null.
        /// dZoomScale stretches the box along its diagonal before cropping. On any failure, for
        /// example an element with no bounding box in the view, null is returned.
        /// </summary>
        public static System.Drawing.Image ZoomElementAndScreenshotByImage(Image image, Element elem, double dZoomScale = 1.0, ElementId idView = null)
        {
            try
            {
                ElementId viewId = idView == null ? elem.Document.ActiveView.Id : idView;
                View view = elem.Document.GetElement(viewId) as View;
                double viewScale = view.Scale;
                BoundingBoxUV viewOutLine = view.Outline;

                // Outline is in sheet units; multiplying by the view scale gives the view's extent
                // in model units, which is the space the element box uses.
                double viewWidthPixels = (viewOutLine.Max.U - viewOutLine.Min.U) * viewScale;
                double viewHeightPixels = (viewOutLine.Max.V - viewOutLine.Min.V) * viewScale;
                Transform scaleTransform = view.CropBox.Transform;
                scaleTransform = scaleTransform.ScaleBasis(viewScale);
                // The top-left corner of the outline (min U, max V) is mapped through the scaled
                // crop-box transform and becomes the reference point for pixel offsets.
                XYZ viewOrigin = new XYZ(viewOutLine.Min.U, viewOutLine.Max.V, 0);
                viewOrigin = scaleTransform.OfPoint(viewOrigin);

                // get the bound box of the element, and enlarge it along its diagonal by the zoom scale
                BoundingBoxXYZ boundingBoxXYZ = elem.get_BoundingBox(view);
                XYZ max = boundingBoxXYZ.Max;
                XYZ min = boundingBoxXYZ.Min;

                var elemLength = max.DistanceTo(min);
                // Each corner moves by half of (dZoomScale − 1) times the diagonal, so the
                // diagonal becomes dZoomScale times longer. For a diagonal of 10 and a scale of
                // 1.5, zoomLen is 2.5, each end moves 2.5, and the new diagonal is 15. A scale of
                // 1 leaves the box unchanged; a scale below 1 shrinks it.
                var zoomLen = elemLength * (dZoomScale - 1) * 0.5;
                var normal = (max - min).Normalize() * zoomLen;
                max += normal;
                min -= normal;

                // recalculate 
                XYZ minPoint = new XYZ(min.X, max.Y, 0);
                double distanceX = max.X - min.X;
                double distanceY = max.Y - min.Y;
                // X and Y are the corner's offset from the view origin as a fraction of the view
                // extent, times the image size. With an image 2000 pixels wide, a view 100 units
                // wide and an offset of 25, X is 500. Math.Abs ignores whether the corner lies
                // left or right of the origin.
                int X = (int)(image.Width * Math.Abs(minPoint.X - viewOrigin.X) / viewWidthPixels);
                int Y = (int)(image.Height * Math.Abs(minPoint.Y - viewOrigin.Y) / viewHeightPixels);
                int butt1 = (int)(distanceX * (image.Width) / viewWidthPixels);
                int butt2 = (int)(distanceY * (image.Height) / viewHeightPixels);
                // The larger side is used for both width and height, so the crop is square. Sides
                // of 300 and 200 give a 300×300 crop.
                int butt = butt1 > butt2 ? butt1 : butt2;
                return UtilityTools.CutAndCreateImage(image, butt, butt, X, Y);

            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Exports a single view, idView or the active view, as a 600 DPI lossless JPEG into the
        /// temp folder under a new GUID name, and returns the full path of the written file. An
        /// empty string is returned on any failure, including when no matching file is found.
        /// </summary>
        public static string ExportImageByDocView(Document doc, ElementId idView = null)
        {
            try
            {
                if (idView == null)
                {
                    idView = doc.ActiveView.Id;
                }

                ImageExportOptions ie = new ImageExportOptions();
                ie.FitDirection = FitDirectionType.Horizontal;
                ie.HLRandWFViewsFileType = ImageFileType.JPEGLossless;
                ie.ImageResolution = ImageResolution.DPI_600;
                ie.ShouldCreateWebSite = false;
                ie.ExportRange = ExportRange.SetOfViews;
                ie.ZoomType = ZoomFitType.Zoom;
                // With ZoomType.Zoom, this value is the zoom percentage applied to the view.
                ie.Zoom = 5;
                List<ElementId> ids = new List<ElementId>();
                ids.Add(idView);
                ie.SetViewsAndSheets(ids);
                string exportFolderName = System.IO.Path.GetTempPath();
                string strFileName = System.Guid.NewGuid().ToString();
                ie.FilePath = string.Format("{0}{1}{2}", exportFolderName, strFileName, ".jpg");
                doc.ExportImage(ie);

                DirectoryInfo dir = new DirectoryInfo(exportFolderName);
                // The file is found by searching the temp folder for a name that contains the
                // GUID, not by opening FilePath directly. Any name the export actually wrote that
                // contains the GUID is therefore found.
                FileInfo fileInfo = dir.GetFiles().Where(file => file.Name.Contains(strFileName)).FirstOrDefault();
                return fileInfo.DirectoryName + @"\" + fileInfo.Name;
            }
            catch
            {
            }
            return string.Empty;
        }

        // 相关的影响也captrue的函数
        public static Image CutAndCreateImage(Image fromImage, int width, int height, int iUpperLeftX, int iUpperLeftY)
        {
            // Copies the rectangle (iUpperLeftX, iUpperLeftY, width, height) of fromImage into a
            // new width×height bitmap at 0,0. Source areas outside fromImage add no pixels. A
            // width or height of 0 makes the Bitmap constructor throw, and null is returned, as
            // for any other failure.
            try
            {
                int upperLeftX = iUpperLeftX;
                int upperLeftY = iUpperLeftY;
                Bitmap bitmap = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(bitmap);
                g.DrawImage(fromImage, 0, 0, new System.Drawing.Rectangle(upperLeftX, upperLeftY, width, height), GraphicsUnit.Pixel);
                // The result is re-created from a GDI bitmap handle. The handle is deleted right
                // after Image.FromHbitmap copies it, and the intermediate bitmap and graphics are
                // then disposed.
                IntPtr hBitmap = bitmap.GetHbitmap();
                Image toImage = System.Drawing.Image.FromHbitmap(hBitmap);
                GDIDraw.GDI.DeleteObject(hBitmap);
                bitmap.Dispose();
                g.Dispose();
                return toImage;
            }
            catch
            {
            }
            return null;
        }
        
        /// <summary>
        /// Always encodes as PNG, whatever the source format, so Bytes2Image(Image2Bytes(img))
        /// gives back a PNG-decoded copy.
        /// </summary>
        public static byte[] Image2Bytes(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static Image Bytes2Image(byte[] buffer)
        {
            MemoryStream stream = new MemoryStream(buffer);
            {
                // Image.FromStream reads lazily from the stream, so the stream is left open for
                // the life of the image.
                Image image = Image.FromStream(stream);
                return image;
            }
        }

        // 鼠标定位到设备的中心
        public static View ZoomCenter(Element elem, UIDocument uiDoc)
        {
            // Picks the plan view for the level in the document's file name through
            // ActiveViewPlan, which also makes that view active; otherwise it uses the current
            // active view. If that view is open as a UIView, it zooms to the element's box,
            // selects only that element and refreshes. If the view is not open, it returns without
            // zooming. Errors are swallowed, and whatever view was chosen so far, possibly null,
            // is returned.
            View view = null;
            try
            {
                view = ActiveViewPlan(elem, uiDoc.Application);
                if (view == null)
                {
                    view = uiDoc.ActiveView;
                }
                BoundingBoxXYZ boundingBoxXYZ = elem.get_BoundingBox(view);
                UIView uiview = null;
                IList<UIView> views = uiDoc.GetOpenUIViews();
                uiview = views.Where(e => e.ViewId == view.Id).FirstOrDefault();
                if (uiview == null)
                {
                    return view;
                }

                // Padding of 5 in internal units on X and Y, with Z unchanged, leaves margin
                // around the element so it does not fill the window edge to edge.
                XYZ beilv = new XYZ(-5, -5, 0);
                XYZ beilv2 = new XYZ(5, 5, 0);

                uiview.ZoomAndCenterRectangle(boundingBoxXYZ.Min + beilv, boundingBoxXYZ.Max + beilv2);
                // The selection is cleared first, so the element ends up as the only selected
                // item.
                RevitVersionFuncs.ClearSelection(uiDoc.Selection);
                List<Element> lst = new List<Element>();
                lst.Add(elem);
                RevitVersionFuncs.SetSelection(uiDoc.Selection, lst);
                uiDoc.RefreshActiveView();
            }
            catch{}
            return view;
        }
        /// <summary>
        /// Zooms the open UIView of the active view to the box, padded by 5 units on X and Y like
        /// ZoomCenter. Nothing is caught here, so exceptions reach the caller.
        /// </summary>
        public static void ZoomBoxCenter(BoundingBoxXYZ box, UIDocument uiDoc)
        {
            UIView uiview = null;
            IList<UIView> views = uiDoc.GetOpenUIViews();
            foreach (UIView v in views)
            {
                if (v.ViewId.Equals(uiDoc.ActiveView.Id))
                {
                    uiview = v;
                    break;
                }
            }

            XYZ beilv = new XYZ(-5, -5, 0);
            XYZ beilv2 = new XYZ(5, 5, 0);

            uiview.ZoomAndCenterRectangle(box.Min + beilv, box.Max + beilv2);
            uiDoc.RefreshActiveView();

        }
        #endregion

        #region Binary 
        /// <summary>
        /// 将文件转为2进制对象
        /// </summary>
        /// <param name="Path">文件路径</param>
        /// <returns>文件的二进制对象</returns>
        public static byte[] ConvertToBinary(string Path)
        {
            // Null or empty paths and missing files give null rather than an exception.
            if (Path == "" || Path == null)
                return null;
            if (System.IO.File.Exists(Path) == false)
                return null;
            FileStream fs = new FileInfo(Path).OpenRead();
            byte[] bc = new byte[fs.Length];
            // The whole file is read in one call. Convert.ToInt32 throws OverflowException for
            // files longer than int.MaxValue bytes.
            fs.Read(bc, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return bc;
        }
        /// <summary>
        /// 恢复图片
        /// </summary>
        /// <param name="streamByte">图片的byte[]</param>
        /// <returns>图片的路径</returns>
        public static string ReturnImgPath(byte[] streamByte)
        {
            // Decodes the bytes as an image and re-encodes it as JPEG in the temp folder under a
            // new GUID name. Bytes that are not a valid image make FromStream throw, and an empty
            // string is returned.
            string imgPath = "";
            try
            {
                MemoryStream ms = new MemoryStream(streamByte);
                Image rsult = Image.FromStream(ms);
                imgPath = string.Format("{0}{1}{2}", Path.GetTempPath(), Guid.NewGuid(), ".jpg");
                rsult.Save(imgPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Close();
            }
            catch (Exception)
            {

                return "";
            }

            return imgPath;
        }
        /// <summary>
        /// 恢复图片
        /// </summary>
        /// <param name="streamByte">图片的byte[]</param>
        /// <returns>图片的路径</returns>
        public static string ReturnImgPath(byte[] streamByte, bool IsUseSinglePath)
        {
            // When IsUseSinglePath is false, this behaves exactly like the GUID-named overload.
            // When it is true, every call writes the same Temp.jpg in the temp folder, replacing
            // the previous file, and returns the same path.
            if (!IsUseSinglePath)
            {
                return ReturnImgPath(streamByte);
            }
            string imgPath = "";
            try
            {
                MemoryStream ms = new MemoryStream(streamByte);
                Image rsult = Image.FromStream(ms);
                imgPath = string.Format("{0}{1}", Path.GetTempPath(), "Temp.jpg");
                rsult.Save(imgPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Close();
            }
            catch (Exception)
            {

                return "";
            }

            return imgPath;
        }
        #endregion


        #region 专业信息
        /// <summary>
        /// Loads specialty.flx and maps column 2 (name) to column 4 (code) for data rows starting
        /// at row 2. It then splits the file name without extension on '-' and, checking segments
        /// left to right, returns the name whose code equals a segment. With a row named "N" coded
        /// "A", file "P-A-1.rvt" gives "N". It returns null when the table cannot be opened or no
        /// segment matches.
        /// </summary>
        public static string GetFileSpecail(string strFilePath)
        {
            m_grid = new FlexCell.Grid();
            if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\specialty.flx"))
            {
                return null;
            }
            Dictionary<string, string> lstSpecialty = new Dictionary<string, string>();
            for (int i = 2; i < m_grid.Rows; i++)
            {
                // Dictionary.Add throws on a repeated name in column 2, and nothing here catches
                // it.
                lstSpecialty.Add(m_grid.Cell(i, 2).Text, m_grid.Cell(i, 4).Text);
            }
            string strFileShortName = Path.GetFileNameWithoutExtension(strFilePath);
            string[] arrName = strFileShortName.Split(new char[] { '-' });
            for (int j = 0; j < arrName.Length; j++)
            {
                foreach (KeyValuePair<string, string> valuePair in lstSpecialty)
                {
                    if (valuePair.Value == arrName[j])
                    {
                        return valuePair.Key;
                    }
                }
            }
            m_grid.Dispose();
            return null;
        }

        /// <summary>
        /// Scans from row 2 and returns column 2 of the first row whose column 4 equals strCode. It
        /// returns an empty string when the table is unavailable or nothing matches.
        /// </summary>
        public static string GetSepacialtyName(string strCode)
        {
            m_grid = new FlexCell.Grid();
            if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\specialty.flx"))
            {
                return "";
            }

            for (int i = 2; i < m_grid.Rows; i++)
            {
                if (m_grid.Cell(i, 4).Text == strCode)
                {
                    return m_grid.Cell(i, 2).Text;
                }
            }

            m_grid.Dispose();
            return "";

        }
        /// <summary>
        /// Reverse of GetSepacialtyName: the first row whose column 2 equals strName supplies its
        /// column 4.
        /// </summary>
        public static string GetSepacialtyCode(string strName)
        {
            m_grid = new FlexCell.Grid();
            if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\specialty.flx"))
            {
                return "";
            }

            for (int i = 2; i < m_grid.Rows; i++)
            {
                if (m_grid.Cell(i, 2).Text == strName)
                {
                    return m_grid.Cell(i, 4).Text;
                }
            }

            m_grid.Dispose();
            return "";

        }



        public static string GetSubSepacialtyName(string strCode)
        {
            // This creates a new shared m_grid before opening the table. In
            // subSpecialty.flx, column 2 holds the name and column 3 holds the code.
            m_grid = new FlexCell.Grid();
            if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\subSpecialty.flx"))
            {
                return "";
            }
            // Exact, case-sensitive comparison; the first matching row wins.
            for (int i = 2; i < m_grid.Rows; i++)
            {
                if (m_grid.Cell(i, 3).Text == strCode)
                {
                    return m_grid.Cell(i, 2).Text;
                }
            }
            return "";
        }
        /// <summary>
        /// Reverse of GetSubSepacialtyName: the first row whose column 2 equals strName supplies
        /// its column 3.
        /// </summary>
        public static string GetSubSepacialtyCode(string strName)
        {
            m_grid = new FlexCell.Grid();
            if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\subSpecialty.flx"))
            {
                return "";
            }

            for (int i = 2; i < m_grid.Rows; i++)
            {
                if (m_grid.Cell(i, 2).Text == strName)
                {
                    return m_grid.Cell(i, 3).Text;
                }
            }

            return "";


        }
        /// <summary>
        /// Adds column 2 → column 4 of specialty.flx into the caller's dictionary. It returns false
        /// only when the table cannot be opened. Any exception, such as a key already present in
        /// the caller's dictionary, is shown in a message box and true is still returned, with the
        /// dictionary only partly filled.
        /// </summary>
        public static bool GetSpecialCodeList(Dictionary<string, string> lstCode)
        {
            try
            {
                m_grid = new FlexCell.Grid();
                if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\specialty.flx"))
                {
                    return false;
                }
                for (int i = 2; i < m_grid.Rows; i++)
                {
                    lstCode.Add(m_grid.Cell(i, 2).Text, m_grid.Cell(i, 4).Text);
                }
                m_grid.Dispose();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
            return true;
        }
        /// <summary>
        /// Tries to open the file for exclusive access (FileShare.None). Success means not in use.
        /// Any failure counts as in use, whether it is a sharing violation, denied access or
        /// something else. A missing file returns false.
        /// </summary>
        public static bool IsFileInUse(string fileName)
        {
            bool inUse = true;

            if (File.Exists(fileName))
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                    inUse = false;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message.ToString()); ;
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                return inUse;//true表示正在使用,false没有使用  
            }
            else
            {
                return false;//文件不存在则返回false  
            }
        }
        /// <summary>
        /// Fills the caller's dictionary with sub-specialty name (column 2) → code (column 3).
        /// Nothing is caught, so a duplicate key throws to the caller.
        /// </summary>
        public static bool GetSubSpecialCodeList(Dictionary<string, string> lstCode)
        {
            m_grid = new FlexCell.Grid();
            if (false == m_grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\subSpecialty.flx"))
            {
                return false;
            }
            for (int i = 2; i < m_grid.Rows; i++)
            {
                lstCode.Add(m_grid.Cell(i, 2).Text, m_grid.Cell(i, 3).Text);
            }
            m_grid.Dispose();
            return true;
        }

        /// <summary>
        /// Uses its own local grid rather than m_grid and maps column 1 → column 2 of floor.flx.
        /// GetLevelName matches file-name segments against the column 2 values.
        /// </summary>
        public static bool GetFloorCodeList(Dictionary<string, string> lstCode)
        {
            FlexCell.Grid grid = new FlexCell.Grid();
            if (false == grid.OpenFile(WelviVio.LIB.Product.DataLocation + @"\floor.flx"))
            {
                return false;
            }
            for (int i = 2; i < grid.Rows; i++)
            {
                lstCode.Add(grid.Cell(i, 1).Text, grid.Cell(i, 2).Text);
            }
            grid.Dispose();
            return true;
        }
        /// <summary>
        /// Strips the extension and takes the segment found by FileMajorCode. It then compares that
        /// segment with strMajorName using a case-sensitive, culture-aware string.Compare.
        /// </summary>
        public static bool IsSpecialFile(string strFileName, string strMajorName)
        {
            string shortName = Path.GetFileNameWithoutExtension(strFileName);
            string strCode = FileMajorCode(shortName);
            return string.Compare(strCode, strMajorName) == 0;
        }
        #endregion

        #region 比城市专业信息
        /// <summary>
        /// Checks, case-sensitively, whether name occurs in the names of the instance, its
        /// FamilySymbol (via SYMBOL_ID_PARAM) or that symbol's Family. It stops at the first hit. A
        /// symbol that does not resolve makes famType.Family throw, and false is returned.
        /// </summary>
        public static bool isNameHasString(FamilyInstance element, string name)
        {
            bool bIsFind = false;
            try
            {
                Document doc = element.Document;
                List<Element> listElement = new List<Element>();
                FamilySymbol famType = doc.GetElement(element.get_Parameter(BuiltInParameter.SYMBOL_ID_PARAM).AsElementId()) as FamilySymbol;
                Family family = famType.Family;

                listElement.Add(element);
                listElement.Add(famType);
                listElement.Add(family);

                foreach (Element elem in listElement)
                {
                    if (elem == null)
                    {
                        continue;
                    }
                    if (elem.Name.Contains(name))
                    {
                        bIsFind = true;
                        break;
                    }

                }
            }
            catch (Exception) { bIsFind = false; }

            return bIsFind;
        }

        /// <summary>
        /// Returns the third '-' segment (index 2) of the file name. The extension stays attached
        /// when that segment is the last: "A-B-C.rvt" gives "C.rvt", while "A-B-C-D.rvt" gives "C".
        /// Names with fewer than three segments get a fixed fallback string.
        /// </summary>
        public static string CityName(string strFileName)
        {
            int beginIndex = 2;
            string strCity = string.Empty;
            FileInfo fileInfo = new FileInfo(strFileName);
            List<string> lstName = fileInfo.Name.Split(new char[] { '-' }).ToList();
            if (beginIndex > (lstName.Count - 1))
            {
                return "某城市";
            }
            else
            {
                return lstName[beginIndex];
            }

        }
        /// <summary>
        /// Appends the numbers without zero padding, so the length varies. Month 1 with day 12 and
        /// month 11 with day 2 both append "112" after the year.
        /// </summary>
        public static string GetDateTimeString(DateTime input, bool ifToHour)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(input.Year);
            builder.Append(input.Month);
            builder.Append(input.Day);
            if (ifToHour)
            {
                builder.Append(input.Hour);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Loads the floor table and returns the first '-' segment of strFileName that exactly
        /// equals a column 2 value, or an empty string. Segments are not trimmed here, unlike in
        /// FileMajorCode. The table is read again on every call.
        /// </summary>
        public static string GetLevelName(string strFileName)
        {
            string strShortName = string.Empty;
            try
            {
                Dictionary<string, string> mapLevelInfo = new Dictionary<string, string>();
                if (UtilityTools.GetFloorCodeList(mapLevelInfo))
                {
                    string strLevel = strFileName.Split(new char[] { '-' }).Where(strData => mapLevelInfo.Values.Contains(strData)).FirstOrDefault();
                    if (!String.IsNullOrEmpty(strLevel))
                    {
                        strShortName = strLevel;
                    }
                }
            }
            catch { }

            return strShortName;
        }

        public static string FileMajorCode(string strFileName)
        {
            string strShortName = string.Empty;
            try
            {
                Dictionary<string, string> mapFileInfo = new Dictionary<string, string>();
                if (UtilityTools.GetSpecialCodeList(mapFileInfo))
                {
                    // Segments are trimmed before they are matched against the specialty names
                    // (column 2 keys), but the untrimmed segment is what gets returned. The
                    // specialty table is reopened on every call.
                    string strCode = strFileName.Split(new char[] { '-' }).Where(strData => mapFileInfo.Keys.Contains(strData.Trim())).FirstOrDefault();
                    if (!String.IsNullOrEmpty(strCode))
                    {
                        strShortName = strCode;
                    }
                }
            }
            catch { }

            return strShortName;
        }
        /// <summary>
        /// Returns true only when every immediate subdirectory name equals, case-sensitively, some
        /// entry in normalFloderNames. List entries with no matching folder do not matter. A folder
        /// with no subdirectories gives true, because the AND over an empty array stays true. A
        /// missing folder throws and gives false.
        /// </summary>
        public static bool IfDirectionSubFloderInList(string inputDirection, List<string> normalFloderNames)
        {
            try
            {
                DirectoryInfo dicInfo = new DirectoryInfo(inputDirection);
                DirectoryInfo[] directoryInfo = dicInfo.GetDirectories();

                bool[] isContain = new bool[directoryInfo.Length];
                for (int i = 0; i < isContain.Length; i++) { isContain[i] = false; }

                for (int index = 0; index < directoryInfo.Length; index++)
                {
                    foreach (string normalName in normalFloderNames)
                    {
                        if (IfTwoStringPatern(directoryInfo[index].Name, normalName))
                        {
                            isContain[index] = true;
                            break;
                        }
                    }
                }

                // 完全包含的方式 
                bool ifAllDirectoriesTrue = true;
                foreach (bool ifTrue in isContain) { ifAllDirectoriesTrue = ifAllDirectoriesTrue & ifTrue; }

                return ifAllDirectoriesTrue;
            }
            catch (Exception)
            {
                return false;
            }
        }
        static bool IfTwoStringPatern(string strOne, string strTwo)
        {
            // Plain ordinal, case-sensitive equality; no pattern matching is done.
            return strOne.Equals(strTwo);
        }


        /// <summary>
        /// Returns the first '-' segment equal to a sub-specialty code (column 3 of
        /// subSpecialty.flx), untrimmed, or an empty string.
        /// </summary>
        public static string FileSubSpecialCode(string strFileName)
        {
            string strShortName = string.Empty;
            try
            {
                Dictionary<string, string> mapFileInfo = new Dictionary<string, string>();
                if (UtilityTools.GetSubSpecialCodeList(mapFileInfo))
                {
                    string strCode = strFileName.Split(new char[] { '-' }).Where(strData => mapFileInfo.Values.Contains(strData)).FirstOrDefault();
                    if (!String.IsNullOrEmpty(strCode))
                    {
                        strShortName = strCode;
                    }
                }
            }
            catch { }

            return strShortName;
        }


        /// <summary>
        /// Takes the level segment from the document's file name, then finds the first Level whose
        /// name contains it. Next it finds the first non-template ViewPlan generated from that
        /// level, makes it the active view and returns it. Because Contains is used, a segment "1"
        /// also matches a level named "10" if that level comes first in collector order. It returns
        /// null when there is no segment, no level or no plan.
        /// </summary>
        public static View ActiveViewPlan(Autodesk.Revit.DB.Document doc, Autodesk.Revit.UI.UIApplication uiApp)
        {
            string shortName = System.IO.Path.GetFileNameWithoutExtension(doc.PathName);
            string strLevel = GetLevelName(shortName);
            if (!String.IsNullOrEmpty(strLevel))
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                IEnumerable<Level> lstLevel = collector.OfClass(typeof(Level)).Cast<Level>();
                Level level = lstLevel.Where(l => l.Name.Contains(strLevel)).FirstOrDefault();
                if (level == null)
                {
                    return null;
                }

                FilteredElementCollector viewPlanCollector = new FilteredElementCollector(doc);
                IEnumerable<ViewPlan> lstViews = viewPlanCollector.OfClass(typeof(ViewPlan)).Cast<ViewPlan>();
                foreach (View view in lstViews)
                {
                    if (view.IsTemplate)
                    {
                        continue;
                    }

                    if (view.GenLevel == null)
                    {
                        continue;
                    }
                    // Levels are compared by integer id value, because the view's GenLevel and the
                    // found level are separate object references.
                    if (view.GenLevel.Id.IntegerValue == level.Id.IntegerValue)
                    {
                        uiApp.ActiveUIDocument.ActiveView = view;
                        return view;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as the document overload, using the element's own document. It likewise
        /// switches the active view when a plan for the level is found.
        /// </summary>
        public static View ActiveViewPlan(Element elem, Autodesk.Revit.UI.UIApplication uiApp)
        {
            Document doc = elem.Document;
            string shortName = System.IO.Path.GetFileNameWithoutExtension(doc.PathName);
            string strLevel = GetLevelName(shortName);
            if (!String.IsNullOrEmpty(strLevel))
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                IEnumerable<Level> lstLevel = collector.OfClass(typeof(Level)).Cast<Level>();
                Level level = lstLevel.Where(l => l.Name.Contains(strLevel)).FirstOrDefault();
                if (level == null)
                {
                    return null;
                }

                Categories categories = doc.Settings.Categories;
                Category category = categories.get_Item((BuiltInCategory)elem.Category.Id.IntegerValue);

                FilteredElementCollector viewPlanCollector = new FilteredElementCollector(doc);
                IEnumerable<ViewPlan> lstViews = viewPlanCollector.OfClass(typeof(ViewPlan)).Cast<ViewPlan>();
                foreach (View view in lstViews)
                {
                    if (view.IsTemplate)
                    {
                        continue;
                    }

                    if (view.GenLevel == null)
                    {
                        continue;
                    }
                    if (view.GenLevel.Id.IntegerValue == level.Id.IntegerValue)
                    {
                        uiApp.ActiveUIDocument.ActiveView = view;
                        return view;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
