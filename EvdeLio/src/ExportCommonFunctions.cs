/*
 * Static helpers for a Revit export add-in. They read and write INI files through kernel32 using
 * byte buffers, thin elevation point clouds with a 100 by 100 grid, and read and write XYZ text
 * files. They also chain a group's model lines and arcs into an ordered center line and cut it
 * into lengths at marker points, and they query project parameters, annotations and plan views and
 * export DWG. Several methods read the static ExportSetting.curDoc, dllDir, propRule and
 * commonSchemaManager, so those must be set first. GroupToCenterLine's ordered output is the input
 * that GetFenDuanLength and GetFenDuanChangdu expect.
 */
using Assist;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using BelroVik.Utility;
using EvdeLio.XDATA.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace EvdeLio
{
    /// <summary>
    /// Holds no instance state; every member is static, and the only shared data lives in
    /// ExportSetting.
    /// </summary>
    public class ExportCommonFunctions
    {
        /// <summary>
        /// Tolerance for double comparison; LessThan writes the same 1e-9 value as a literal, so
        /// changing this field alone does not change IsEqual or LessThan.
        /// </summary>
        public const double _epsDouble = 1e-9;

        /// <summary>
        /// The profile functions take byte[] strings and declare no CharSet, so they bind to the
        /// ANSI entry points and receive the bytes unconverted. That is what lets ReadString and
        /// WriteString pass text in any encoding, UTF-8 by default. The path argument is still
        /// marshalled as an ANSI string.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileSection(
            byte[] segName,
            byte[] buffer,
            int nSize,
            string filePath);

        [DllImport("kernel32")]
        public static extern bool WritePrivateProfileString(byte[] section, byte[] key, byte[] val, string filePath);

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(byte[] section, byte[] key, byte[] def, byte[] retVal, int size, string filePath);

        /// <summary>
        /// With CharSet.Auto this binds to the wide-character entry point on current Windows, so
        /// the message reaches an attached debugger without code-page loss.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        /// <summary>
        /// The string's bytes with a terminating NUL: the native side reads a byte[] as a C string.
        /// </summary>
        private static byte[] getBytes(string s, string encodingName = "utf-8")
        {
            return s == null ? null : Encoding.GetEncoding(encodingName).GetBytes(s + "\0");
        }
        /// <summary>
        /// Reads one key into a buffer of size bytes and decodes only the nlen bytes the API
        /// reports as copied, so no trailing NUL padding enters the result. Values longer than the
        /// buffer come back truncated by the API. A missing key yields def, encoded the same way.
        /// </summary>
        public static string ReadString(string section, string key, string def, string fileName, string encodingName = "utf-8", int size = 1024)
        {
            byte[] retVal = new byte[size];
            int nlen = GetPrivateProfileString(getBytes(section, encodingName), getBytes(key, encodingName), getBytes(def, encodingName), retVal, size, fileName);
            return Encoding.GetEncoding(encodingName).GetString(retVal, 0, nlen).Trim();
        }
        /// <summary>
        /// Section, key and value are all encoded with the same encoding and NUL-terminated by
        /// getBytes. A null key or value is passed as a null pointer.
        /// </summary>
        public static bool WriteString(string section, string key, string value, string fileName, string encodingName = "utf-8")
        {
            return WritePrivateProfileString(getBytes(section, encodingName), getBytes(key, encodingName), getBytes(value, encodingName), fileName);
        }
        /// <summary>
        /// The section comes back as "key=value" entries, each ended by NUL, in a fixed 4096-byte
        /// buffer. The code decodes the whole buffer, strips the outer NULs, splits on NUL, and
        /// keeps the text before the first '=' of each entry. For "a=1\0b=2\0\0" the result is
        /// ["a","b"].
        /// </summary>
        public static List<string> GetIniSessionKeys(string iniFile, string category)
        {
            int bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];
            GetPrivateProfileSection(getBytes(category), buffer, bufferSize, iniFile);
            string sSectionName = Encoding.UTF8.GetString(buffer, 0, bufferSize).Trim();

            string[] sTemp = sSectionName.Trim('\0').Split('\0');
            List<string> keys = new List<string>();

            // An empty or missing section leaves only NULs in the buffer, which split into a
            // single empty string; returning here gives an empty list rather than an entry to cut
            // at '='.
            if (sTemp.Length == 1 && sTemp[0].Trim() == "") return keys;

            foreach (string s in sTemp)
            {
                keys.Add(s.Substring(0, s.IndexOf("=")));
            }
            return keys;
        }

        /// <summary>
        /// Computes the axis-aligned XY extent in one pass, seeding min and max from the first
        /// point. For an empty list none of the ref values is touched, so the caller's initial
        /// values come back unchanged.
        /// </summary>
        public static void GetExt(List<ElevationPoint> boundarys, ref double dMinX, ref double dMinY, ref double dMaxX, ref double dMaxY)
        {
            for (int i = 0; i < boundarys.Count; i++)
            {
                if (i == 0)
                {
                    dMinX = boundarys[i].x;
                    dMaxX = dMinX;
                    dMinY = boundarys[i].y;
                    dMaxY = dMinY;
                }
                else
                {
                    // Once seeded, min is never above max, so a value below min cannot also be
                    // above max and the else-if skips nothing.
                    if (boundarys[i].x < dMinX)
                    {
                        dMinX = boundarys[i].x;
                    }
                    else if (boundarys[i].x > dMaxX)
                    {
                        dMaxX = boundarys[i].x;
                    }

                    if (boundarys[i].y < dMinY)
                    {
                        dMinY = boundarys[i].y;
                    }
                    else if (boundarys[i].y > dMaxY)
                    {
                        dMaxY = boundarys[i].y;
                    }
                }
            }
        }
        /// <summary>
        /// Buckets point indices into a fixed 100 by 100 grid stored row-major as iy * 100 + ix.
        /// Points whose cell falls at column or row 100 or beyond are left out. The buffer is
        /// rebuilt from scratch, so any list passed in is replaced.
        /// </summary>
        public static void BuildGridIndex(List<ElevationPoint> arrPos, double dGridMinX, double dGridMinY, double dGridXSize, double dGridYSize, ref List<List<int>> pGridBuffer)
        {
            pGridBuffer = new List<List<int>>();
            for (int i = 0; i < 10000; i++)
            {
                List<int> temp = new List<int>();
                pGridBuffer.Add(temp);
            }
            int ix, iy;
            for (int ic = 0; ic < arrPos.Count; ic++)
            {
                // Truncation toward zero picks the cell; with the cell sizes from SimplifyFunction
                // every point of the same list lands at index 0 to 99.
                ix = (int)((arrPos[ic].x - dGridMinX) / dGridXSize);
                iy = (int)((arrPos[ic].y - dGridMinY) / dGridYSize);

                if (ix < 100 && iy < 100)
                    pGridBuffer[iy * 100 + ix].Add(ic);
            }
        }

        /// <summary>
        /// Thins m_elevPts in place to a subset in which kept points are spaced by about dDist. A
        /// point is kept if no already kept point lies within dDist. A point that has such a
        /// neighbour is kept only if nothing in its scanned cells is higher and it rises more than
        /// 1.0 above that neighbour. In that case the neighbour is dropped when closer than
        /// dDist/3. Points are visited in list order, so the result depends on input order.
        /// </summary>
        public static void SimplifyFunction(double dDist, ref List<ElevationPoint> m_elevPts)
        {
            List<ElevationPoint> newPts = new List<ElevationPoint>();
            double dMaxX = 0.0, dMaxY = 0.0, dMinX = 0.0, dMinY = 0.0;
            double dXSize = 0.0, dYSize = 0.0;
            GetExt(m_elevPts, ref dMinX, ref dMinY, ref dMaxX, ref dMaxY);
            // Dividing the extent by 100 and adding 1.0 keeps the largest index below 100. For an
            // X extent of 200 the cell size is 3, and a point at the maximum maps to column
            // (int)(200 / 3) = 66.
            dXSize = (dMaxX - dMinX) / 100.0 + 1.0;
            dYSize = (dMaxY - dMinY) / 100.0 + 1.0;
            List<List<int>> pGridBuffer = null;
            BuildGridIndex(m_elevPts, dMinX, dMinY, dXSize, dYSize, ref pGridBuffer);
            // One flag per point, where 1 means currently kept. A later point can reset an earlier
            // 1 to 0, so the flags are read only after the whole pass.
            byte[] sampled = new byte[m_elevPts.Count];
            int nid;
            int nPass = 0;
            int nHigh;
            bool bHigher = false;
            ElevationPoint pt;
            ElevationPoint refPt;
            int iMinX, iMaxX, iMinY, iMaxY;
            //抽点
            for (int pi = 0; pi < m_elevPts.Count; pi++)
            {
                nHigh = -1;
                bHigher = true;
                refPt = m_elevPts[pi];
                pt = refPt;
                pt.z = 0;
                // Covers the square of half-width dDist around the point with whole cells, clamped
                // to the grid. The scan can therefore see points farther than dDist; the height
                // test uses all of them, while the kept-neighbour test also checks the actual
                // distance.
                iMinX = (int)((pt.x - dDist - dMinX) / dXSize);
                iMaxX = (int)((pt.x + dDist - dMinX) / dXSize);
                iMinY = (int)((pt.y - dDist - dMinY) / dYSize);
                iMaxY = (int)((pt.y + dDist - dMinY) / dYSize);
                if (iMinX < 0) iMinX = 0;
                if (iMaxX >= 100) iMaxX = 99;
                if (iMinY < 0) iMinY = 0;
                if (iMaxY >= 100) iMaxY = 99;
                for (int j = iMinY; j <= iMaxY; j++)
                {
                    for (int k = iMinX; k <= iMaxX; k++)
                    {
                        for (int n = 0; n < pGridBuffer[j * 100 + k].Count; n++)
                        {
                            nid = pGridBuffer[j * 100 + k][n];
                            //为自己不予考虑
                            if (nid == pi)
                                continue;

                            // bHigher stays true only if no scanned point is strictly higher than
                            // the current one.
                            if (m_elevPts[nid].z > refPt.z)
                                bHigher = false;

                            // Only the first kept point found within dDist is recorded, and later
                            // candidates in the scan are ignored.
                            if (nHigh == -1 && sampled[nid] == 1)
                            {
                                if (m_elevPts[nid].xyPlaneDistanceTo(pt) < dDist)
                                    nHigh = nid;
                            }
                            // Once a higher point and a kept neighbour are both known, neither can
                            // change the outcome. Setting k and j to their limits and breaking
                            // makes both outer loops end on their next increment.
                            if (!bHigher && nHigh != -1)
                            {
                                //跳出所有循环
                                k = iMaxX;
                                j = iMaxY;
                                break;
                            }
                        }
                    }
                }
                // No kept point is nearby, so this point starts a new kept location.
                if (nHigh == -1)
                {
                    //该点没有高程点保留，加抽
                    sampled[pi] = 1;
                    nPass++;
                    continue;
                }
                else if (bHigher)
                {
                    //高出高点1.0米以上 则抽到高点 否则扔掉高点
                    if ((refPt.z - m_elevPts[nHigh].z) > 1.0)
                    {
                        if (refPt.xyPlaneDistanceTo(m_elevPts[nHigh]) < (dDist / 3))
                            sampled[nHigh] = 0;
                        else
                            nPass++;

                        sampled[pi] = 1;
                    }
                }
            }
            // Collects survivors in their original order and replaces the caller's list reference.
            for (int i = 0; i < m_elevPts.Count; i++)
            {
                if (sampled[i] == 1)
                    newPts.Add(m_elevPts[i]);
            }
            m_elevPts = newPts;
        }

        public static bool XyzToPoints(string input, string sSplit, ref List<ElevationPoint> tinPts)
        {
            if (File.Exists(input))
            {
                StreamReader sr = new StreamReader(input);
                while (!sr.EndOfStream)
                {
                    string strLs = sr.ReadLine();
                    string[] words = strLs.Split(new string[] { sSplit }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Count<string>() < 3) continue;
                    ElevationPoint item = new ElevationPoint();
                    item.x = words[0].ToDouble(0.0);
                    item.y = words[1].ToDouble(0.0);
                    item.z = words[2].ToDouble(0.0);
                    tinPts.Add(item);
                }
                sr.Close();
            }
            // The result reflects the list after reading, so a missing file still returns true if
            // tinPts already held points.
            if (tinPts.Count == 0) return false;
            return true;
        }
        public static bool PointsToXyz(string output, string sSplit, ref List<ElevationPoint> tinPts)
        {
            // The second argument true opens the file for appending, so repeated calls add to an
            // existing file. Each coordinate is written with three decimals in the current
            // culture, joined by sSplit.
            StreamWriter sw = new StreamWriter(output, true, Encoding.Default);
            foreach (ElevationPoint item in tinPts)
            {
                string s = item.x.ToString("f3") + sSplit + item.y.ToString("f3") + sSplit + item.z.ToString("f3");
                sw.WriteLine(s);
            }
            sw.Close();
            return true;
        }

        /// <summary>
        /// Builds a RoadLineType for each ModelLine or ModelArc member of the group, ignoring other
        /// members. It then greedily chains them end to start so consecutive segments connect. When
        /// the group's schema data names a start segment that ends up last, it reverses the chain.
        /// </summary>
        public static List<RoadLineType> GroupToCenterLine(Group gp)
        {
            List<RoadLineType> lines = new List<RoadLineType>();
            IList<ElementId> memberIds = gp.GetMemberIds();
            foreach (ElementId mid in memberIds)
            {
                Element e = ExportSetting.curDoc.GetElement(mid);
                ModelLine line = e as ModelLine;
                if (line == null)
                {
                    ModelArc modelArc;
                    modelArc = e as ModelArc;
                    if (modelArc == null)
                    {
                        continue;
                    }
                    Arc arc = modelArc.GeometryCurve as Arc;
                    RoadLineType linetype = new RoadLineType();
                    // A ModelArc whose curve is not an Arc is still added, carrying only its id,
                    // so its sta and end stay at their defaults for the chaining below.
                    if (arc != null)
                    {
                        linetype.curve = modelArc.GeometryCurve;
                        linetype.type = RoadLineType.Type.RoadArc;
                        linetype.sta = arc.GetEndPoint(0);
                        linetype.end = arc.GetEndPoint(1);
                        linetype.onArc = CalculatMidPoint(arc);
                        linetype.len = arc.Length;
                    }
                    linetype.id = mid;
                    lines.Add(linetype);
                    continue;
                }
                Line ln = (((CurveElement)line).GeometryCurve as Line);
                RoadLineType linetypeL = new RoadLineType();
                if (ln != null)
                {
                    linetypeL.curve = (line as CurveElement).GeometryCurve;
                    linetypeL.type = RoadLineType.Type.RoadLine;
                    linetypeL.sta = ln.GetEndPoint(0);
                    linetypeL.end = ln.GetEndPoint(1);
                    linetypeL.len = ln.Length;
                }
                linetypeL.id = mid;
                lines.Add(linetypeL);
            }

            // With zero or one segment there is nothing to order, and the list comes back in
            // member order.
            if (lines.Count < 2) return lines;
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            int startId = -1;
            // The start segment id is read from the group's schema data; if the key is absent,
            // startId stays -1 and no reversal is considered.
            if (manager.GetData(gp).ContainsKey("起始线段ID"))
            {
                startId = manager.GetData(gp)["起始线段ID"].ToInt(0);
            }
            //重排这些模型线 保证先后顺序连贯
            List<RoadLineType> newSL = new List<RoadLineType>();
            // The first collected segment seeds the chain and stays in lines, which is why the
            // rescan restarts from index 1.
            newSL.Add(lines[0]);
            for (int i = 1; i < lines.Count; i++)
            {
                XYZ sp = lines[i].sta;
                XYZ ep = lines[i].end;
                double oldDist = double.MaxValue;
                bool isStart = false;
                int index = -1;
                // For each chained segment the code compares two gaps. One is from that segment's
                // start to the candidate's end, which favours inserting the candidate before it.
                // The other is from the candidate's start to that segment's end, which favours
                // inserting it after. The smallest gap over the whole chain wins, and ties go to
                // "before".
                for (int j = 0; j < newSL.Count; j++)
                {
                    XYZ sp1 = newSL[j].sta;
                    XYZ ep1 = newSL[j].end;
                    double lenE2S = sp1.DistanceTo(ep);
                    double lenS2E = sp.DistanceTo(ep1);
                    if (lenE2S <= lenS2E && lenE2S < oldDist)
                    {
                        isStart = true;
                        index = j;
                        oldDist = lenE2S;
                    }
                    if (lenE2S > lenS2E && lenS2E < oldDist)
                    {
                        isStart = false;
                        index = j;
                        oldDist = lenS2E;
                    }
                }
                // Insert at index to place the segment before, or at index + 1 to place it after,
                // the matched neighbour.
                // A joined segment leaves the list and the scan starts again, so a segment that
                // meets the chain only after a later one has joined is not lost.
                if (oldDist < 1)
                {
                    newSL.Insert(isStart ? index : index + 1, lines[i]);
                    lines.RemoveAt(i);
                    // Setting i to 0 makes the loop's increment resume at 1, the first unjoined
                    // segment, now that the removal has shifted the indices.
                    i = 0;
                }
            }
            if (startId == -1)
            {
                return newSL;
            }
            //起始 或者终止位置是用户定义的线段 无需重排
            if (newSL[newSL.Count - 1].id.IntegerValue == startId)//首尾颠倒
            {
                List<RoadLineType> sl = new List<RoadLineType>();
                for (int i = newSL.Count - 1; i >= 0; i--)
                {
                    XYZ temp = newSL[i].sta;
                    newSL[i].sta = newSL[i].end;
                    newSL[i].end = temp;
                    sl.Add(newSL[i]);
                }
                return sl;
            }
            // Both this branch and the fall-through return the chain unchanged, so a start id that
            // is neither first nor last has no effect.
            if (newSL[0].id.IntegerValue == startId)//没有反转
            {
                return newSL;
            }
            return newSL;
        }

        /// <summary>
        /// Lists the section's keys, then reads each value with a separate call. A key that appears
        /// twice keeps the last value read.
        /// </summary>
        public static Dictionary<string, string> GetIniSessionVals(string iniFile, string category)
        {
            Dictionary<string, string> iniValues = new Dictionary<string, string>();
            //获取session里 每个key名
            List<string> iniKeys = GetIniSessionKeys(iniFile, category);
            if (iniKeys != null)
            {
                foreach (string key in iniKeys)
                {
                    string val = GetPrivateProfileString1(category, key, iniFile);
                    iniValues[key] = val;
                }
            }
            return iniValues;
        }
        /// <summary>
        /// When the key is absent, the key itself is returned as its own alias and contain is set
        /// to false. Stored values have NULs trimmed, which covers values padded from INI buffers.
        /// </summary>
        public static string DictionaryLeixingAlias(Dictionary<string, string> vals, string key, ref bool contain)
        {
            if (!vals.ContainsKey(key))
            {
                contain = false;
                return key;
            }
            contain = true;
            return vals[key].Trim('\0');
        }

        /// <summary>
        /// Searches an axis-aligned cube of side searchBoxLength centred on searchPoint and returns
        /// elements of class T whose bounding boxes intersect it. For a length of 2 around (5,5,5),
        /// the cube spans (4,4,4) to (6,6,6).
        /// </summary>
        public static IEnumerable<Element> GetElements<T>(Document document, XYZ searchPoint, double searchBoxLength)
            where T : Element
        {
            double halfLength = searchBoxLength / 2;
            // Filter solid geometry within a certain distance.
            XYZ point1 = new XYZ(searchPoint.X - halfLength,
                                 searchPoint.Y - halfLength,
                                 searchPoint.Z - halfLength);
            XYZ point2 = new XYZ(searchPoint.X + halfLength,
                                 searchPoint.Y + halfLength,
                                 searchPoint.Z + halfLength);
            Outline outline = new Outline(point1, point2);

            BoundingBoxIntersectsFilter f = new BoundingBoxIntersectsFilter(outline);

            return new FilteredElementCollector(document).OfClass(typeof(T)).WherePasses(f).ToElements();
        }
        public static IEnumerable<Element> GetElements<T>(Document document) where T : Element
        {
            return new FilteredElementCollector(document).OfClass(typeof(T)).ToElements();
        }

        /// <summary>
        /// Keeps dimensions whose dimension type's family name contains dim as a substring, so a
        /// short dim can match several families.
        /// </summary>
        public static List<Element> GetBiaozhus(Document document, string dim)
        {
            List<Element> bzs = new List<Element>();
            //过滤标注 获取收集文字注释
            IEnumerable<Element> eleTxts = GetElements<Dimension>
                 (document);
            foreach (var eleTxt in eleTxts)
            {
                Dimension strNote = eleTxt as Dimension;
                string strNotequeryString = strNote.DimensionType.FamilyName;
                if (strNote != null &&
                    (strNotequeryString.Contains(dim)))
                    bzs.Add(eleTxt);
            }
            return bzs;
        }
        /// <summary>
        /// Reads the given section of the settings INI beside the add-in's DLL. A missing or empty
        /// section becomes a new empty dictionary, so callers never receive null.
        /// </summary>
        public static Dictionary<string, string> GetZishenBiaoZhuanyeLeixingVals(string category)
        {
            Dictionary<string, string> vals = GetIniSessionVals(ExportSetting.dllDir + "\\QuabeNixExportSetting.ini", category);
            if (vals == null || vals.Count == 0) return new Dictionary<string, string>();
            return vals;
        }
        public static List<string> GetZishenBiaoZiduanKeys()
        {
            return GetIniSessionKeys(ExportSetting.dllDir + "\\QuabeNixExportSetting.ini", "自审表字段");
        }
        /// <summary>
        /// Ordinal, case-sensitive linear search over the keys; the values are ignored.
        /// </summary>
        public static bool ExtringKey(List<KeyValuePair<string, double>> list, string key)
        {
            bool contain = false;
            foreach (KeyValuePair<string, double> item in list)
            {
                if (item.Key == key)
                {
                    contain = true;
                    break;
                }
            }
            return contain;
        }
        public static string GetQuanshudanwei()
        {
            string quanshudanwei = "";
            // The parameter name is looked up through the project alias rule, not used literally.
            // The formatted value is preferred and the raw string is used when no formatted value
            // exists.
            Parameter pMingcheng = ExportSetting.curDoc.ProjectInformation.LookupParameter(ExportSetting.propRule.GetProjAlias("权属单位"));
            if (pMingcheng != null)
                quanshudanwei = pMingcheng.AsValueString() ?? pMingcheng.AsString();
            return quanshudanwei;
        }

        /// <summary>
        /// 获取项目信息中的道路名称
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<string> GetProjectInfoRoadName(Document doc)
        {
            string roadName = "";
            List<string> nameList = null;
            Parameter pMingcheng = doc.ProjectInformation.LookupParameter("道路名称");
            if (pMingcheng != null)
            {
                roadName = pMingcheng.AsString();
            }
            if (!string.IsNullOrEmpty(roadName))
            {
                // Splits on both the ASCII comma and the full-width comma. A missing or empty
                // parameter returns null rather than an empty list, so callers must check for
                // null.
                nameList = roadName.Split(',', '，').ToList();
            }
            return nameList;
        }
        /// <summary>
        /// Returns [X, Y, Z], or an empty list for null; the second overload takes the three values
        /// directly.
        /// </summary>
        public static List<double> XYZ2DoubleArray(XYZ xyz)
        {
            List<double> lst = new List<double>();
            if (xyz != null)
            {
                lst.Add(xyz.X);
                lst.Add(xyz.Y);
                lst.Add(xyz.Z);
            }
            return lst;
        }
        public static void dPrint(string message)
        {
            OutputDebugString(message);
        }
        public static List<double> XYZ2DoubleArray(double x, double y, double z)
        {
            List<double> lst = new List<double>();
            lst.Add(x);
            lst.Add(y);
            lst.Add(z);
            return lst;
        }

        /// <summary>
        /// 获取项目信息里的坐标转换
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static XYZ GetProjectInfoCoordinateConversion(Document doc)
        {
            string coordinateConversion = "";
            XYZ xyz = null;
            Parameter pMingcheng = doc.ProjectInformation.LookupParameter("坐标转换");
            if (pMingcheng != null)
            {
                coordinateConversion = pMingcheng.AsString();
            }
            if (!string.IsNullOrEmpty(coordinateConversion))
            {
                string[] coordinateConversions = coordinateConversion.Split(',', '，');
                if (coordinateConversions.Length==3)
                {
                    double x = Convert.ToDouble(coordinateConversions[0]);
                    double y = Convert.ToDouble(coordinateConversions[1]);
                    double z = Convert.ToDouble(coordinateConversions[2]);
                    xyz = new XYZ(x, y, z);
                }
            }
            return xyz;
        }

        /// <summary>
        /// Parses the JSON text into a generic object and writes it back indented by four spaces.
        /// The data is the same but the layout is new. Input that deserializes to null yields an
        /// empty string.
        /// </summary>
        public static string ConvertToJson(string str)
        {
            JsonSerializer serializer = new JsonSerializer();
            TextReader tr = new StringReader(str);
            JsonTextReader jtr = new JsonTextReader(tr);
            object obj = serializer.Deserialize(jtr);
            if (obj != null)
            {
                StringWriter textWriter = new StringWriter();
                JsonTextWriter jsonWriter = new JsonTextWriter(textWriter)
                {
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                    Indentation = 4,
                    IndentChar = ' '
                };
                serializer.Serialize(jsonWriter, obj);
                return textWriter.ToString();
            }
            else
                return "";

        }
        /// <summary>
        /// 将unicode编码的字符串转为UTF8
        /// </summary>
        /// <param name="unicodeString"></param>
        /// <returns></returns>
        public static string GetUft8(string unicodeString)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            Byte[] encodedBytes = utf8.GetBytes(unicodeString);
            String decodedString = utf8.GetString(encodedBytes);
            return decodedString;
        }
        /// <summary>
        /// Get the closest point project on curve
        /// </summary>
        /// <param name="curve">输入直线段</param>
        /// <param name="extend">直线段是否可以延长</param>
        public static XYZ GetClosestPointTo(Curve curve, XYZ ptGive, bool extend)
        {
            const double len = 30000;
            XYZ ptInter = null;
            List<XYZ> ptsInter = new List<XYZ>();

            IntersectionResultArray _ptsInter = null;

            //If solid curve ,use intersection 
            Line line = curve as Line;
            if (line != null)
            {
                XYZ ep1 = line.GetEndPoint(0);
                XYZ ep2 = line.GetEndPoint(1);
                //向量归一化
                XYZ normal1 = (ep2 - ep1).Normalize();
                // normal2 is half the helper length along the line. Rotating it 90 degrees about Z
                // gives a perpendicular half-vector, and the helper line spans 15000 on each side
                // of ptGive, lifted to the line's start Z.
                var normal2 = normal1 * len / 2;
                //新的绕轴旋转90度的轴
                Transform rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, ep1);
                XYZ v1 = rotation.OfVector(normal2);
                //轴中上下一定长度的两条线
                XYZ newCentor = new XYZ(ptGive.X, ptGive.Y, ep1.Z);
                Line newLine1 = Line.CreateBound(newCentor - v1, newCentor + v1);

                if (extend)
                {
                    // In extend mode the segment is replaced by a 30000-long line centred on the
                    // original start point. ep1 moves forward by half the length and ep2 is set a
                    // full length back from it, so the perpendicular foot can lie beyond the
                    // original ends.
                    ep1 = ep1 + normal2;
                    ep2 = ep1 - 2 * normal2;
                    Line newLine2 = Line.CreateBound(ep1, ep2);
                    SetComparisonResult result = newLine1.Intersect(newLine2, out _ptsInter);
                }
                else
                {
                    SetComparisonResult result = newLine1.Intersect(line, out _ptsInter);
                }
            }

            //If solid curve ,use intersection 
            Arc arc = curve as Arc;
            if (arc != null)
            {
                // The helper line runs radially through the arc centre and ptGive's XY position,
                // reaching twice that distance on both sides. It therefore crosses the arc's
                // circle where the radial direction meets it.
                XYZ newCentor = new XYZ(ptGive.X, ptGive.Y, arc.Center.Z);
                XYZ v1 = newCentor - arc.Center;
                Line newLine1 = Line.CreateBound(arc.Center - 2 * v1, arc.Center + 2 * v1);
                if (extend)
                {
                    // Extend mode intersects with a full circle of the same radius in the XY plane
                    // instead of the arc, so projections outside the swept angle are also found.
                    Arc newArc = Arc.Create(arc.Center, arc.Radius, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
                    SetComparisonResult result = newLine1.Intersect(newArc, out _ptsInter);
                }
                else
                {
                    SetComparisonResult result = newLine1.Intersect(arc, out _ptsInter);
                }
            }

            if (_ptsInter != null)
            {
                for (int i = 0; i < _ptsInter.Size; i++)
                    ptsInter.Add(_ptsInter[i].XYZPoint);
            }
            else
                return null;

            double dis = len;
            foreach (XYZ pt in ptsInter)
            {
                double newDis = (ptGive - pt).GetLength();
                if (newDis < dis)
                {
                    dis = newDis;
                    ptInter = pt;
                }
            }
            return ptInter;
        }

        /// <summary>
        /// Returns the location points of every marker tag whose schema data has a "关联Id" value
        /// equal to the group's id text. This is how marker annotations are tied to a center-line
        /// group.
        /// </summary>
        public static List<XYZ> GetCenterLineBiaojiPoint(Group p)
        {
            List<XYZ> leaderLineReferPoints = new List<XYZ>();//存储分段标记的位置
            List<Element> tagList = GetAllTagInDoc(ExportSetting.curDoc);//当前文档中的所有标记
            foreach (Element item1 in tagList)
            {
                if (ExportSetting.commonSchemaManager.CheckIsHaveNumData(item1))//判断是否带有了数据
                {
                    if (ExportSetting.commonSchemaManager.GetData(item1).First(q => q.Key == "关联Id").Value
                                                == p.Id.ToString())//通过自有数据传递
                    {
                        leaderLineReferPoints.Add((item1.Location as LocationPoint).Point);
                    }
                }
            }
            return leaderLineReferPoints;
        }

        #region 获取ini session里对应key的val
        /// <summary>
        /// Reads at most 512 bytes as UTF-8 for the key and decodes the full buffer, trimming
        /// whitespace and NUL padding. An absent key gives the empty default, which reads back as
        /// "".
        /// </summary>
        public static string GetPrivateProfileString1(string section, string key, string StartUpIniFileName)//获取ini
        {
            string val = ReadString(section, key, "", StartUpIniFileName);
            int bufferSize = 512;
            byte[] buffer = new byte[bufferSize];
            int bufferLen = GetPrivateProfileString(getBytes(section), getBytes(key), getBytes(""), buffer, bufferSize, StartUpIniFileName);
            string u = Encoding.UTF8.GetString(buffer, 0, bufferSize).Trim().Trim('\0');
            if (bufferLen < 0)
            {
                //指定的Key不存在
                return "";
            }
            return u;
        }
        #endregion

        /// <summary>
        /// Reads every "系统类型" parameter and splits its text on '-' or '—'. A three-part value is
        /// checked by its middle part and any other value by its first part, against the fixed list
        /// of system names. The first match wins and no match yields "". For example, "X-燃气-Y"
        /// gives 燃气, and a plain "污水" gives 污水.
        /// </summary>
        public static string GetSystemName(Element element)
        {
            string name = "";
            List<string> systemNames = new List<string>() { "给水", "雨水", "污水", "燃气", "通信", "电力", "路灯", "供热", "热力", "长输管道", "工业", "综合管廊" };
            //首先获取系统类型
            IList<Parameter> xiTongLeiXings = element.GetParameters("系统类型");
            if (xiTongLeiXings.Count == 0)
            {
                return name;
            }
            foreach (Parameter xiTongLeiXing in xiTongLeiXings)
            {
                var xiTongLeiXingStr = xiTongLeiXing.AsValueString() ?? xiTongLeiXing.AsString();
                if (xiTongLeiXingStr == null)
                    continue;
                string[] lst = xiTongLeiXingStr.Split(new char[] { '-', '—' }, StringSplitOptions.RemoveEmptyEntries);
                if (lst.Length == 3)
                {
                    if (systemNames.Contains(lst[1]))
                    {
                        name = lst[1];
                        break;
                    }
                }
                else if (lst.Length > 0)
                {
                    if (systemNames.Contains(lst[0]))
                    {
                        name = lst[0];
                        break;
                    }
                }
            }
            return name;
        }

        #region 设置ini session里对应key的val
        public static bool WritePrivateProfileString1(string section, string key, string value, string StartUpIniFileName)
        {
            // Blank or whitespace-only section, key or value is rejected before anything is
            // written, so this wrapper cannot delete a key or section.
            if (section.Trim().Length <= 0 || key.Trim().Length <= 0 || value.Trim().Length <= 0) return false;
            return WriteString(section, key, value, StartUpIniFileName);
        }
        #endregion

        #region Arc
        /// <summary>constant for equal</summary>
        public static bool IsEqual(double val1, double val2)
        {
            // Two values are equal when neither is less than the other by more than 1e-9. For
            // example, 1.0 and 1.0 + 5e-10 compare equal.
            return !LessThan(val1, val2) && !LessThan(val2, val1);
        }

        /// <summary>val1 less than val2</summary>
        public static bool LessThan(double val1, double val2)
        {
            return val1 - val2 < -1e-9;// _epsDouble;
        }
        /// <summary>
        /// Finds the point halfway along the arc. It takes the radial unit vector to
        /// GetHYEndPoint(0) and rotates it about Z by half the swept angle, length / radius / 2.
        /// For a quarter arc of radius 10, the length is 5π and the rotation is π/4. A downward
        /// normal (Z ≈ -1) means the arc runs clockwise, so the rotation is negated.
        /// </summary>
        public static XYZ CalculatMidPoint(Arc arc)
        {
            XYZ pt = arc.GetHYEndPoint(0);
            XYZ center = arc.Center;
            XYZ vec = (pt - center).Normalize();
            double r = arc.Radius;
            double angle = arc.Length / r / 2;
            XYZ rotB = RotateTo(vec, angle, XYZ.BasisZ).Normalize();
            if (IsEqual(arc.Normal.Z, -1))
            {
                rotB = RotateTo(vec, -angle, XYZ.BasisZ).Normalize();
            }
            return center + rotB * r;
        }
        public static XYZ RotateTo(XYZ pt, double angle, XYZ axis)
        {
            // The rotation axis passes through the origin, so the input is treated as a direction
            // from the origin and the arc centre is added back by the caller.
            var t = RevitVersionFuncs.CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));
            var n_pt = TransformPoint(pt, t);
            return n_pt;
        }
        /// <summary>根据变换矩阵获得变换后的点</summary>
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            XYZ b0 = transform.get_Basis(0);
            XYZ b1 = transform.get_Basis(1);
            XYZ b2 = transform.get_Basis(2);
            XYZ origin = transform.Origin;
            double resX = (x * b0.X) + (y * b1.X) + (z * b2.X) + origin.X;
            double resY = (x * b0.Y) + (y * b1.Y) + (z * b2.Y) + origin.Y;
            double resZ = (x * b0.Z) + (y * b1.Z) + (z * b2.Z) + origin.Z;
            return new XYZ(resX, resY, resZ);
        }
        #endregion

        public static string GetProjectInfoBjsx(Document doc)
        {
            string bjsx = "";
            Parameter pMingcheng = doc.ProjectInformation.LookupParameter("报建事项");
            if (pMingcheng != null)
            {
                bjsx = pMingcheng.AsString();
            }
            return bjsx;
        }

        /// <summary>
        /// Reads the named project-information parameter literally, with no alias lookup, and
        /// returns its raw string value. A missing parameter yields "".
        /// </summary>
        public static string GetProjectInfo(string infoName)
        {
            string result = "";
            Parameter pMingcheng = ExportSetting.curDoc.ProjectInformation.LookupParameter(infoName);
            if (pMingcheng != null)
            {
                result = pMingcheng.AsString();
            }
            return result;
        }
        /// <summary>
        /// Returns only [X, Y], or an empty list for null.
        /// </summary>
        public static List<double> XYZ2DoubleArray2(XYZ xyz)
        {
            List<double> lst = new List<double>();
            if (xyz != null)
            {
                lst.Add(xyz.X);
                lst.Add(xyz.Y);
            }
            return lst;
        }
        /// <summary>
        /// Computes pts.Count + 1 stretch lengths along an ordered chain. pts are marker points in
        /// chain order, and ptOnLineIndex[i] is the index of the segment that holds pts[i]. Each
        /// stretch runs from the previous marker (or the chain start) to the next marker (or the
        /// chain end). Its pieces are rebuilt as lines or as arcs through onArc, and their lengths
        /// are summed.
        /// </summary>
        public static List<double> GetFenDuanLength(List<XYZ> pts, List<int> ptOnLineIndex, List<RoadLineType> lines)
        {
            List<double> ld = new List<double>(new double[pts.Count + 1]);
            // With no markers the single stretch is the whole chain, so ld[0] is the sum of all
            // segment lengths.
            if (pts.Count == 0)//线上没有p点 断链段等于所有线段的总和
            {
                foreach (var line in lines)
                {
                    ld[0] += line.len;
                }
                return ld;
            }
            for (int i = 0; i <= pts.Count; i++)
            {
                //lines 按照p 的index存储
                int startIndex = i == 0 ? 0 : ptOnLineIndex[i - 1];//标定线的起点
                int endIndex = pts.Count == i ? lines.Count - 1 : ptOnLineIndex[i];//标定线的终点

                XYZ ptBasedPt = null;//此段path 基于线的垂足点
                XYZ standPt = null; //标定点

                if (i == 0)
                {
                    ptBasedPt = lines[0].sta;
                    standPt = pts[0];
                }
                else if (pts.Count == i)
                {
                    ptBasedPt = pts[i - 1];//如果i和p的数量一样就证明基于最后一根线
                    standPt = lines[lines.Count - 1].end;
                }
                List<Curve> path = new List<Curve>();
                for (int k = startIndex; k <= endIndex; k++)
                {
                    // Only the first piece of a stretch starts at the previous marker and only its
                    // last piece ends at the current one; inner segments are counted whole.
                    // Example: two segments of 10 and 20 with one marker 5 along the second give
                    // ld[0] = 10 + 5 = 15 and ld[1] = 15.
                    XYZ sta = k == startIndex && i != 0 ? pts[i - 1] : lines[k].sta;
                    XYZ end = k == endIndex && i != pts.Count ? pts[i] : lines[k].end;
                    Curve curve = null;
                    if (lines[k].type == RoadLineType.Type.RoadArc)
                    {
                        curve = Arc.Create(sta, end, lines[k].onArc);
                    }
                    else
                    {
                        curve = Line.CreateBound(sta, end);
                    }
                    ld[i] += curve.Length;
                    path.Add(curve);
                }
            }
            return ld;
        }

        /// <summary>
        /// Splits the (segment index, point) pairs into the two parallel lists GetFenDuanLength
        /// expects, keeping their order, so the pairs must already be in chain order.
        /// </summary>
        public static List<double> GetFenDuanChangdu(List<KeyValuePair<int, XYZ>> ptIndexDic, List<RoadLineType> lines)
        {
            List<int> ptOnLineIndex = new List<int>();
            List<XYZ> pts = new List<XYZ>();
            foreach (var item in ptIndexDic)
            {
                ptOnLineIndex.Add(item.Key);
                pts.Add(item.Value);
            }
            List<double> ld = GetFenDuanLength(pts, ptOnLineIndex, lines);
            return ld;
        }

        /// <summary>
        /// Returns generic-annotation family instances whose family name contains "分段标记"; these are
        /// the marker tags GetCenterLineBiaojiPoint links to groups.
        /// </summary>
        public static List<Element> GetAllTagInDoc(Document doc)
        {
            List<Element> ele = new List<Element>();
            FilteredElementCollector coll1 = new FilteredElementCollector(doc);
            IList<Element> eles = coll1.OfClass(typeof(FamilyInstance))
                                      .OfCategory(BuiltInCategory.OST_GenericAnnotation).ToElements();
            foreach (Element et in eles)
            {
                FamilyInstance tag = et as FamilyInstance;
                if (tag == null) continue;
                if (tag.Symbol.Family.Name.Contains("分段标记"))
                    ele.Add(tag);
            }
            return ele;
        }

        /// <summary>
        /// Matches the instance's Name exactly against tagType instead of testing the family name.
        /// </summary>
        public static List<Element> GetAllTagInDoc(Document doc, string tagType)
        {
            List<Element> ele = new List<Element>();
            FilteredElementCollector coll1 = new FilteredElementCollector(doc);
            IList<Element> eles = coll1.OfClass(typeof(FamilyInstance))
                                      .OfCategory(BuiltInCategory.OST_GenericAnnotation).ToElements();
            foreach (Element et in eles)
            {
                FamilyInstance tag = et as FamilyInstance;
                if (tag == null) continue;
                if (tag.Name == tagType)
                    ele.Add(tag);
            }
            return ele;
        }

        /// <summary>
        /// Because onlyActive is fixed to false, every plan view that is not a template and has an
        /// associated level goes into one export. The output is AutoCAD 2007 DWG in the folder of
        /// path, named after path without its extension.
        /// </summary>
        public static bool ExportDWG(Document doc, string path)
        {
            bool bResult = false;
            bool onlyActive = false;

            View activeView = doc.ActiveView;
            IList<ElementId> views = new List<ElementId>();
            if (onlyActive)
            {
                views.Add(activeView.Id);
            }
            else
            {
                FilteredElementCollector coll = new FilteredElementCollector(doc).OfClass(typeof(ViewPlan));
                foreach (Element ele in coll.ToElements())
                {
                    ViewPlan vPlan = ele as ViewPlan;

                    if (vPlan.IsTemplate)
                    {
                        continue;
                    }
                    if (vPlan.GenLevel == null)
                    {
                        continue;
                    }
                    if (vPlan != null)
                        views.Add(vPlan.Id);
                }
            }
            DWGExportOptions dwgOptions = new DWGExportOptions();
            dwgOptions.FileVersion = ACADVersion.R2007;
            string folderPath = Path.GetDirectoryName(path);
            string fileName = Path.GetFileNameWithoutExtension(path);
            bResult = doc.Export(folderPath, fileName, views, dwgOptions);
            return bResult;
        }

        /// <summary>
        /// Uses the first view family type of the matching family. FloorPlan requests use the
        /// floor-plan family and every other ViewPlanType uses the structural-plan family. It
        /// returns null when the document has no such type. Creating the view and renaming it
        /// modify the document, so the caller must hold an open transaction.
        /// </summary>
        public static ViewPlan NewViewPlan(Document doc, string name, Level pLevel, ViewPlanType viewType)//视图名称 视图启标高 视图类型
        {
            ViewPlan pResultViewPlan = null;
            FilteredElementCollector viewFamilyTypeFilter = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType));
            ViewFamilyType viewFamilyType = null;
            foreach (Element element in viewFamilyTypeFilter)
            {
                ViewFamilyType pViewFamilyType = element as ViewFamilyType;
                if (pViewFamilyType == null) continue;
                if (viewType == ViewPlanType.FloorPlan)
                {
                    if (pViewFamilyType.ViewFamily == ViewFamily.FloorPlan)
                    {
                        viewFamilyType = pViewFamilyType; //该参数决定了是结构平面还是楼层平面
                        break;
                    }
                }
                else
                {
                    if (pViewFamilyType.ViewFamily == ViewFamily.StructuralPlan)
                    {
                        viewFamilyType = pViewFamilyType; //该参数决定了是结构平面还是楼层平面
                        break;
                    }
                }
            }
            if (viewFamilyType == null)
            {
                return null;
            }
            pResultViewPlan = ViewPlan.Create(doc, viewFamilyType.Id, pLevel.Id);
            pResultViewPlan.Name = name;
            return pResultViewPlan;
        }
    }
}
