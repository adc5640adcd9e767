/*
 * Lists the families of one built-in category in a Revit document and shows them in WinForms list
 * and tree views, storing each Family or FamilySymbol in the item's Tag. It also supplies a
 * preview image per family. A stored PNG under Product.FamilyImageLocation is used if present;
 * otherwise the family is opened for editing, its reference planes and dimensions are deleted, and
 * the floor plan named 参照标高 is exported as PNG, with default.bmp as the last fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using WelviVio.LIB;

namespace WelviVio.MEP
{
    using WelviVio.Revit;
    public class HyProjectFamily
    {
        /// <summary>
        /// Returns null only when the document has no families at all; if some exist but none is in
        /// the category, an empty list is returned. Categories match when the category id's integer
        /// value equals the BuiltInCategory value.
        /// </summary>
        public static List<Family> GetFamilys(BuiltInCategory category, Document doc)
        {
            // 加载当前项目文件中的所有Family类对象。从中去掉类别不属于指定类别的项。
            IList<Element> familys = (new FilteredElementCollector(doc))
                 .OfClass(typeof(Family)).ToElements();
            if (familys.Count < 1)
            {
                return null;
            }
            List<Family> fams = new List<Family>();
            foreach (Element elem in familys)
            {
                Family family = elem as Family;
                if (family.FamilyCategory.Id.IntegerValue == (int)category)
                {
                    fams.Add(family);
                }
            }
            return fams;
        }

        /// <summary>
        /// The list view is cleared before the null and empty checks, so it ends up empty when
        /// there is nothing to show.
        /// </summary>
        public static void BingLvwFamilys(List<Family> familys, ListView lvwPrj, Document doc)
        {
            lvwPrj.Items.Clear();
            // 接口加载时，Current_System_Family有可能为null。加载时要进行判断。
            if (familys == null)
                return;
            if (familys.Count < 1)
            {
                return;
            }
            foreach (Family family in familys)
            {
                ListViewItem item = new ListViewItem(family.Name);
                item.Tag = family;
                lvwPrj.Items.Add(item);
            }
        }

        /// <summary>
        /// Expects the tree to already have a root node at index 0; its children are replaced by
        /// one node per family, without symbols.
        /// </summary>
        public static void BingTvwFamilysTwoLevel(List<Family> familys, TreeView tvwCurrPrj)
        {
            tvwCurrPrj.Nodes[0].Nodes.Clear();
            TreeNode tnPrj = tvwCurrPrj.Nodes[0];
            // 接口加载时，Current_System_Family有可能为null。加载时要进行判断。
            if (familys == null)
                return;

            if (familys.Count < 1)
            {
                return;
            }
            foreach (Family family in familys)
            {
                TreeNode tnFamily = new TreeNode(family.Name);
                tnFamily.Tag = family;
                tnPrj.Nodes.Add(tnFamily);
            }
            tvwCurrPrj.ExpandAll();
        }

        /// <summary>
        /// Same as BingTvwFamilysTwoLevel, but adds a third level of symbols under each family and
        /// selects the root.
        /// </summary>
        public static void BingTvwFamilys(List<Family> familys, TreeView tvwCurrPrj)
        {
            tvwCurrPrj.Nodes[0].Nodes.Clear();
            TreeNode tnPrj = tvwCurrPrj.Nodes[0];
            // 接口加载时，Current_System_Family有可能为null。加载时要进行判断。
            if (familys == null)
                return;

            if (familys.Count < 1)
            {
                return;
            }
            foreach (Family family in familys)
            {
                TreeNode tnFamily = new TreeNode(family.Name);
                tnFamily.Tag = family;
                BingTvwFamilySymbol(tnFamily, family);
                tnPrj.Nodes.Add(tnFamily);
            }
            tvwCurrPrj.SelectedNode = tnPrj;
            tvwCurrPrj.ExpandAll();
        }
        private static void BingTvwFamilySymbol(TreeNode tnFamily, Family family)
        {
            List<FamilySymbol> symbols = family.GetSymbols();
            foreach (FamilySymbol symbol in symbols)
            {
                if (symbol != null)
                {
                    TreeNode tnFamilySymbol = new TreeNode(symbol.Name);
                    tnFamilySymbol.Tag = symbol;
                    tnFamily.Nodes.Add(tnFamilySymbol);
                }
            }
        }

        /// <summary>
        /// The image name is the family name plus the suffix Revit gives an exported view, here the
        /// 楼层平面 view 参照标高; if that file exists, no family document is opened.
        /// </summary>
        public static string CreateImageByFamily(Family family, string folderName, Document doc)
        {
            string pngPath = "";
            string imgPathName = Path.Combine(Product.FamilyImageLocation, folderName, family.Name + " - 楼层平面 - 参照标高.png");
            if (!File.Exists(imgPathName))
            {
                // EditFamily opens a separate family document; the deletions below act on famDoc,
                // not on doc.
                Document famDoc = doc.EditFamily(family);

                // here we'll prepare the export options

                ImageExportOptions options = new ImageExportOptions();
                options.FitDirection = FitDirectionType.Vertical;
                options.HLRandWFViewsFileType = ImageFileType.PNG;
                options.ImageResolution = ImageResolution.DPI_300;
                options.ShouldCreateWebSite = false;
                options.ExportRange = ExportRange.SetOfViews;
                options.ZoomType = ZoomFitType.FitToPage;
                options.Zoom = 100;
                // No extension is given here: the exporter appends the view type and name, which
                // is why pngPath adds the same suffix after export.
                options.FilePath = Path.Combine(Product.FamilyImageLocation, folderName, family.Name);
                options.PixelSize = 640;

                // find the floor plan view of the reference level - we'll export it

                ElementId viewToExport = null;

                FilteredElementCollector viewsCollector = new FilteredElementCollector(famDoc);
                FilteredElementIterator viewsIterator = viewsCollector.OfClass(typeof(Autodesk.Revit.DB.View)).GetElementIterator();
                viewsIterator.Reset();
                // Takes the first non-template floor plan named 参照标高; if none matches,
                // viewToExport stays null and no image is exported.
                while(viewsIterator.MoveNext()) 
                {
                    Autodesk.Revit.DB.View view = viewsIterator.Current as Autodesk.Revit.DB.View;
                    if (view != null && !view.IsTemplate)
                    {
                        if (view.ViewType != ViewType.FloorPlan)
                            continue;
                        if(view.Name == "参照标高")
                        {
                            viewToExport = view.Id;
                            break;
                        }

                    }
                }
                // Deleting reference planes and dimensions keeps them out of the exported picture;
                // the change needs a transaction in the family document.
                Transaction transdelete = new Transaction(famDoc, "deleteLines");
                transdelete.Start();
                // Each element class is gathered with its own collector over the family document.
                var referencelines = new FilteredElementCollector(famDoc).OfClass(typeof(ReferencePlane)).ToElements().ToList();
                var Dimensionlines = new FilteredElementCollector(famDoc).OfClass(typeof(Dimension)).ToElements().ToList();
                // Dimensions go first, as deleting a reference plane also deletes the dimensions on it.
                foreach (var item in Dimensionlines)
                {
                    famDoc.DeleteElement(item);
                }
                foreach (var item in referencelines)
                {
                    famDoc.DeleteElement(item);
                }
                famDoc.Regenerate();
                transdelete.Commit();
                if (null != viewToExport)
                {
                    // create an image 

                    List<ElementId> views = new List<ElementId>();
                    views.Add(viewToExport);
                    options.SetViewsAndSheets(views);
                    famDoc.ExportImage(options);
                    pngPath = options.FilePath + " - 楼层平面 - 参照标高.png";
                }
            }
            else
            {
                pngPath = Path.Combine(Product.FamilyImageLocation, folderName, family.Name + " - 楼层平面 - 参照标高.png");
            }
            // Also reached when no view matched or the export wrote nothing; default.bmp in the
            // image root is then returned without checking that it exists.
            if (!File.Exists(pngPath))
            {
                pngPath = Path.Combine(Product.FamilyImageLocation, "default.bmp");
            }
            return pngPath;
        }
        /// <summary>
        /// A PNG named just after the family is used first; otherwise the generated image with the
        /// view suffix is used or created.
        /// </summary>
        public static string GetImageByFamily(Family family, string folderName, Document doc)
        {
            string pngPath = "";
            if (File.Exists(Path.Combine(Product.FamilyImageLocation,folderName, family.Name + ".png")))
            {
                pngPath = Path.Combine(Product.FamilyImageLocation, folderName, family.Name + ".png");
            }
            else
            {
                pngPath = CreateImageByFamily(family, folderName, doc);
            }
            return pngPath;

        }
    }
}
