/*
 * Static helpers on the partial class BradaDor for Revit MEP work: editing and reading element
 * location lines, working out a family instance's plan outline, projecting a point onto a plane,
 * ordering duct offset parameters, finding or loading family types, comparing pipes and ducts,
 * creating line patterns and pipes, and laying out offset points along a line. Most methods stand
 * alone and read or change the Document they are given. A few call each other:
 * judgeTwoDuctAlignmentModel uses getDuctHeight and getDuctWidth, and getAlignmentPoint uses
 * GetLineXYZList. The family loaders share one sequence: look the type up, build a file path, load
 * it inside a SubTransaction, then look it up again. Any method that changes the document needs a
 * transaction already open on it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.LIB;
using WelviVio.Revit.RevitExtension;
using Mechanical = Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace WelviVio.Revit
{
    /// <summary>
    /// 类别名称:HY_RevitTools
    /// 类别说明:Revit常用功能处理类
    ///           1、与Location相关的方法
    ///           2、与BoundingBoxXYZ相关的方法
    ///           3、与XYZ坐标相关的方法
    ///           4、与Dictionary相关的方法
    ///           5、与Element相关的方法
    ///           6、与Size，OutLine相关的方法
    ///           7、与Solid相关的方法
    ///           8、FamilyInstance相关方法
    ///           9、其它方法
    /// </summary>
    public partial class BradaDor
    {
        /// <summary>
        /// Location 里写入由起点和终点构成的直线
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="xyzStart"></param>
        /// <param name="xyzEnd"></param>
        public static void WritePipingLocationCurve(Element elem, XYZ xyzStart, XYZ xyzEnd)
        {
            // Elements placed by a point have no LocationCurve, so for them the method does
            // nothing and reports nothing.
            if (elem.Location is LocationCurve)
            {
                LocationCurve lc = elem.Location as LocationCurve;
                // The new line runs from xyzStart to xyzEnd and replaces the old curve entirely,
                // so the element's direction follows the argument order. The change edits the
                // model, so it needs an open transaction.
                Line newLine = HYLineEx.HYGetBound(xyzStart, xyzEnd);
                lc.Curve = newLine;
            }
        }
        /// <summary>
        /// 获取locationCurve的方向 该方向指向离xyz较远的一端
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static XYZ getLocationCurveDirectionfarAwayfromXYZ(Element elem, XYZ xyz)
        {
            // The result is a unit vector pointing from the end nearer xyz toward the farther end.
            // For example, with a line from (0,0,0) to (10,0,0) and xyz at (1,0,0), the start is 1
            // away and the end is 9 away, so end minus start gives (1,0,0).
            XYZ xyz2 = null;
            if (elem.Location is LocationCurve)
            {
                LocationCurve lc = elem.Location as LocationCurve;
                // The location curve is read as a straight Line, so arcs and other curves are not
                // handled here.
                Line line = lc.Curve as Line;
                XYZ xyzstart = line.GetHYEndPoint(0);
                XYZ xyzend = line.GetHYEndPoint(1);

                // When both ends are the same distance from xyz, the test is false and end minus
                // start is used.
                xyz2 = (line.GetHYEndPoint(0).DistanceTo(xyz) > line.GetHYEndPoint(1).DistanceTo(xyz)) ? (xyzstart - xyzend) : (xyzend - xyzstart);
            }
            return xyz2.Normalize();
        }

        #region FamilyInstanceBox
        /// <summary>
        /// 获取族(yAxix为正方向)
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static List<HYLine> GetFamilyInstanceBox(FamilyInstance fi)
        {
            Document document = fi.Document;
            View activeView = document.ActiveView;
            List<HYLine> huigeList = new List<HYLine>();
            XYZ handOrientation = fi.HandOrientation.Normalize();
            XYZ faceOrientation = fi.FacingOrientation;
            // The box is measured in the active view, so the outline depends on which view is
            // current when this is called.
            BoundingBoxXYZ oBoundingBoxXYZ = fi.get_BoundingBox(activeView);
            // 1/304.8 is one millimetre in Revit's internal feet. A box thinner than that in plan,
            // in X or in Y, has no usable outline.
            if (Math.Abs(oBoundingBoxXYZ.Max.X - oBoundingBoxXYZ.Min.X) < 1 / 304.8 || Math.Abs(oBoundingBoxXYZ.Max.Y - oBoundingBoxXYZ.Min.Y) < 1 / 304.8)
            {
                return null;
            }
            double xLength = oBoundingBoxXYZ.Max.X - oBoundingBoxXYZ.Min.X;
            double yLength = oBoundingBoxXYZ.Max.Y - oBoundingBoxXYZ.Min.Y;

            List<HYLine> lines = new List<HYLine>();
            // The four corners are flattened to Z = 0 and go top-left, top-right, bottom-right,
            // bottom-left, so the lines trace the box clockwise in plan.
            XYZ endPoint1 = new XYZ(oBoundingBoxXYZ.Min.X, oBoundingBoxXYZ.Max.Y, 0);
            XYZ endPoint2 = SetZToZero(oBoundingBoxXYZ.Max);
            XYZ endPoint3 = new XYZ(oBoundingBoxXYZ.Max.X, oBoundingBoxXYZ.Min.Y, 0);
            XYZ endPoint4 = SetZToZero(oBoundingBoxXYZ.Min);
            lines.Add(new HYLine(endPoint1, endPoint2));
            lines.Add(new HYLine(endPoint2, endPoint3));
            lines.Add(new HYLine(endPoint3, endPoint4));
            lines.Add(new HYLine(endPoint4, endPoint1));
            // A hand direction along either world axis means the instance is not rotated in plan,
            // so its outline is the bounding box itself.
            if (handOrientation.IsAlmostEqualTo(XYZ.BasisX) || handOrientation.IsAlmostEqualTo((-1) * XYZ.BasisX) || handOrientation.IsAlmostEqualTo(XYZ.BasisY) || handOrientation.IsAlmostEqualTo((-1) * XYZ.BasisY))
            {
                return lines;
            }
            XYZ defalutAxix = null;
            // The reference axis is turned or flipped so that it points into the quadrant with X >
            // 0 and Y < 0. The hand direction is tried first, then the facing direction. Whichever
            // of them already lies in the second or fourth quadrant is used.
            if (handOrientation.X < 0 && handOrientation.Y > 0)
            {
                defalutAxix = (-1) * handOrientation;
            }
            else if (handOrientation.X > 0 && handOrientation.Y < 0)
            {
                defalutAxix = handOrientation;
            }
            else if (faceOrientation.X < 0 && faceOrientation.Y > 0)
            {
                defalutAxix = (-1) * faceOrientation;
            }
            else if (faceOrientation.X > 0 && faceOrientation.Y < 0)
            {
                defalutAxix = faceOrientation;
            }

            // Null is returned when neither direction lies strictly inside those quadrants, for
            // example when a component is exactly zero.
            if (defalutAxix == null)
            {
                return null;
            }
            double theArcA = GetAngleOnPlaneTo(defalutAxix, XYZ.BasisX, XYZ.BasisZ);
            // This solves for where the rotated rectangle touches the edges of its axis-aligned
            // box, using the box size and the tangent of the rotation angle. The denominator
            // tan²−1 becomes zero at 45°, where the box does not fix the outline, so null is
            // returned there.
            if (Math.Abs(Math.Pow(Math.Tan(theArcA), 2) - 1) < 0.0000001)
            {
                return null;
            }
            // Worked example with tangent t = 0.5 and a box of 10 by 8: xChange = (0.5·8 −
            // 10)/(0.25 − 1) = 8 and yChange = 4. The corners then sit 2 along the top edge, 4
            // down the right edge, 2 back along the bottom edge and 4 up the left edge. Joined in
            // order, the edges have slopes −0.5 and 2, so they are perpendicular.
            double xChange = ((Math.Tan(theArcA) * yLength - xLength) / (Math.Pow(Math.Tan(theArcA), 2) - 1));
            double yChange = xChange * Math.Tan(theArcA);
            // Each corner of the rotated rectangle lies on one side of the box. It is found by
            // walking from a box corner along that side, using the clockwise order set above.
            XYZ basePoint11 = endPoint1.Add((endPoint2.Subtract(endPoint1).Normalize()) * (xLength - xChange));
            XYZ basePoint12 = endPoint2.Add((endPoint3.Subtract(endPoint2).Normalize()) * yChange);
            XYZ basePoint21 = endPoint3.Add((endPoint4.Subtract(endPoint3).Normalize()) * (xLength - xChange));
            XYZ basePoint22 = endPoint4.Add((endPoint1.Subtract(endPoint4).Normalize()) * yChange);
            huigeList.Add(new HYLine(basePoint11, basePoint12));
            huigeList.Add(new HYLine(basePoint12, basePoint21));
            huigeList.Add(new HYLine(basePoint21, basePoint22));
            huigeList.Add(new HYLine(basePoint22, basePoint11));
            return huigeList;
        }
        #endregion

        #region 坐标
        /// <summary>
        /// 计算一个坐标点到平面的投影点
        /// </summary>
        /// <param name="p"></param>
        /// <param name="faceOrigin"></param>
        /// <param name="faceXVec"></param>
        /// <param name="faceYVec"></param>
        /// <param name="faceNormal"></param>
        /// <returns></returns>
        public static XYZ GetFaceProject(XYZ p, XYZ faceOrigin, XYZ faceXVec, XYZ faceYVec, XYZ faceNormal)
        {
            XYZ controlPoint = faceOrigin;
            XYZ xVector = faceXVec;
            XYZ yVector = faceYVec;
            XYZ faceVector = faceNormal;
            // These three expressions are the orthogonal projection p − ((p − origin)·n / |n|²)·n,
            // written out by component. The normal therefore need not be unit length, but it must
            // not be zero. Example: normal (0,0,2), origin (0,0,1) and p (3,4,5) give (3,4,1).
            double x = (faceVector.X * faceVector.Y * controlPoint.Y + faceVector.Y * faceVector.Y * p.X - faceVector.X * faceVector.Y * p.Y + faceVector.X * faceVector.Z * controlPoint.Z + faceVector.Z * faceVector.Z * p.X - faceVector.X * faceVector.Z * p.Z + faceVector.X * faceVector.X * controlPoint.X) / (faceVector.X * faceVector.X + faceVector.Y * faceVector.Y + faceVector.Z * faceVector.Z);
            double y = (faceVector.Y * faceVector.Z * controlPoint.Z + faceVector.Z * faceVector.Z * p.Y - faceVector.Y * faceVector.Z * p.Z + faceVector.Y * faceVector.X * controlPoint.X + faceVector.X * faceVector.X * p.Y - faceVector.X * faceVector.Y * p.X + faceVector.Y * faceVector.Y * controlPoint.Y) / (faceVector.X * faceVector.X + faceVector.Y * faceVector.Y + faceVector.Z * faceVector.Z);
            double z = (faceVector.X * controlPoint.X * faceVector.Z + faceVector.X * faceVector.X * p.Z - faceVector.X * p.X * faceVector.Z + faceVector.Y * controlPoint.Y * faceVector.Z + faceVector.Y * faceVector.Y * p.Z - faceVector.Y * p.Y * faceVector.Z + faceVector.Z * faceVector.Z * controlPoint.Z) / (faceVector.X * faceVector.X + faceVector.Y * faceVector.Y + faceVector.Z * faceVector.Z);
            XYZ newPoint = new XYZ(x, y, z);
            return newPoint;
        }
   
        #endregion
        #region 字典
        /// <summary>
        /// 按照指定方向 获取管道的端部偏移参数
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static List<Parameter> GetSpecificDuctParameter(Mechanical.Duct duct, XYZ vector)
        {
            List<Parameter> paraList = new List<Parameter>();
            // Each edge's direction is taken from its first two tessellated points. That is exact
            // for straight duct edges.
            IList<Edge> edges = UnifiedModified.GetDuctEdges(duct);
            Edge specificEdge = null;

            foreach (Edge edge in edges)
            {
                var firstXYZ = edge.Tessellate()[0];
                var secondXYZ = edge.Tessellate()[1];
                var tempVector = (secondXYZ.Subtract(firstXYZ)).Normalize();

                // The 0.01 tolerance on the unit vectors accepts edges running either way along
                // vector.
                if (tempVector.IsAlmostEqualTo(vector, 0.01) || tempVector.IsAlmostEqualTo((-1) * vector, 0.01))
                {
                    specificEdge = edge;
                    break;
                }
            }


            // The length of the first matching edge is the value used to tell the two offset
            // parameters apart.
            double length = specificEdge.ApproximateLength;



            var StartElevation = duct.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM);
            var EndElevation = duct.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM);
            var StartElevationValue = StartElevation.AsDouble();
            // If the start offset is within 3 mm (3/304.8 ft) of that edge length, the list is
            // start then end. Otherwise it is end then start. Callers read the result by position.
            if (Math.Abs(StartElevationValue - length) < 3 / 304.8)
            {
                paraList.Add(StartElevation);
                paraList.Add(EndElevation);
            }
            else { paraList.Add(EndElevation); paraList.Add(StartElevation); }
            return paraList;
        }

        #endregion

        #region 族
        #region 1、族(作为载体)选择
        /// <summary>
        /// 根据名字获取族名
        /// </summary>
        /// <param name="FolderName">文件名</param>
        /// <param name="fsName">族名</param>
        /// <param name="doc"></param>
        /// <param name="loadMSG">错误信息</param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.FamilySymbol GetFamilySymbolByFamilyName(string FolderName, string fsName, Document doc
            , ref string loadMSG)
        {
            FamilySymbol fs = null;
            // loadMSG is written only on the failure paths that set a message. A successful call
            // leaves it as the caller passed it.
            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "族名不能为空！";
                return fs;
            }
            fs = GetFamilySymbol(fsName, doc);
            if (fs == null)
            {
                // The file is expected at FamilyLocation/version/FolderName/fsName.rfa. Here the
                // type name doubles as the family file name.
                string fullPath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, FolderName, fsName + ".rfa");
                if (!File.Exists(fullPath))
                {
                    loadMSG = "族不存在或者加载地址不正确！";
                    return fs;
                }
                // A SubTransaction can only start inside a transaction already open on doc, so
                // callers must hold one. Rolling it back on failure leaves the outer transaction
                // unchanged.
                SubTransaction sb = new SubTransaction(doc);
                sb.Start();
                // LoadFamilySymbol loads just the named type from the file, so fs is filled
                // directly without a second lookup.
                bool flag2 = doc.LoadFamilySymbol(fullPath, fsName, out fs);
                if (!flag2)
                {
                    sb.RollBack();
                    loadMSG = "族加载不成功！";
                    return fs;
                }
                sb.Commit();
            }
            return fs;
        }
        /// <summary>
        /// 根据类型名字获取族类型
        /// </summary>
        /// <param name="FolderName">文件名</param>
        /// <param name="fsName">族类型名</param>
        /// <param name="doc"></param>
        /// <param name="loadMSG">错误信息</param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.FamilySymbol GetFamilySymbolByName(string FolderName, string fsName, Document doc
            , ref string loadMSG)
        {
            FamilySymbol fs = null;
            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "族名不能为空！";
                return fs;
            }
            fs = GetFamilySymbol(fsName, doc);
            if (fs == null)
            {
                string fullPath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, FolderName, fsName + ".rfa");
                if (!File.Exists(fullPath))
                {
                    loadMSG = "族不存在或者加载地址不正确！";
                    return fs;
                }
                SubTransaction sb = new SubTransaction(doc);
                sb.Start();
                Family fa = null;
                // Unlike the method above, this loads the whole family. The type is then found by
                // name, so the file must contain a type called fsName.
                doc.LoadFamily(fullPath, out fa);
                // When the load yields no family, this returns null without setting loadMSG.
                if (fa == null)
                {
                    sb.RollBack();
                    return null;
                }
                fs = GetFamilySymbol(fsName, doc);
                sb.Commit();
            }
            return fs;
        }
        /// <summary>
        /// 根据类型名字获取族名
        /// </summary>
        /// <param name="folderName">文件名</param>
        /// <param name="familyName">族名</param>
        /// <param name="fsName">族类型名</param>
        /// <param name="doc"></param>
        /// <param name="loadMSG">错误信息</param>
        /// <param name="builtInCategory">族类型</param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.FamilySymbol GetMarkTagSymbolByName(string folderName, string familyName, string fsName, Document doc
            , ref string loadMSG, BuiltInCategory builtInCategory)
        {
            FamilySymbol fs = null;
            if (string.IsNullOrEmpty(familyName))
            {
                loadMSG = "族名称不能为空！";
                return fs;
            }
            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "族类型名称不能为空！";
                return fs;
            }
            // The lookup key is the family file name with its .rfa extension plus the category,
            // which matches the key the filePath overload below builds from the file's path.
            fs = GetFamilySymbol(familyName + ".rfa", fsName, doc, builtInCategory);
            if (fs != null) { return fs; }

            SubTransaction sb = new SubTransaction(doc);
            try
            {
                // 找不到族
                string fullPath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, folderName, familyName + ".rfa");

                // This early return comes before sb.Start, so no subtransaction is open on this
                // path.
                if (!File.Exists(fullPath))
                {
                    loadMSG = "族不存在或者加载地址不正确！";
                    return fs;
                }
                // The subtransaction starts only once the file is known to exist. The catch block
                // checks its status so that it rolls back only a subtransaction actually started.
                sb.Start();
                Family fa = null;
                doc.LoadFamily(fullPath, out fa);
                if (fa == null)
                {
                    sb.RollBack();
                    return null;
                }
                fs = GetFamilySymbol(familyName + ".rfa", fsName, doc, builtInCategory);
                sb.Commit();
            }
            catch (System.Exception ex)
            {
                ex.ToString();
                // Any exception during loading or lookup is absorbed. The method then returns
                // whatever fs held, which is null unless the second lookup had already run.
                if ((sb != null) && (sb.GetStatus() == TransactionStatus.Started))  //事务存在且处于启动状态   
                {
                    sb.RollBack();
                }
                return fs;
            }
            return fs;
        }
        /// <summary>
        /// 根据类型名字获取族名
        /// </summary>
        /// <param name="familyName">族名</param>
        /// <param name="doc"></param>
        /// <param name="builtInCategory">族类型</param>
        /// <returns></returns>
        public static Family GetFamilyByName(string familyName, Document doc, BuiltInCategory builtInCategory)
        {
            Family fs = null;
            // The search runs over family types of the given category, not over Family elements,
            // so a family with no types in that category is not found.
            List<Element> eleList = HYElementFilter.GetElementByCategory(doc, typeof(Autodesk.Revit.DB.FamilySymbol), builtInCategory);
            if (eleList == null || eleList.Count < 1) { return null; }

            foreach (var element in eleList)
            {
                Autodesk.Revit.DB.FamilySymbol x = element as Autodesk.Revit.DB.FamilySymbol;
                if (x == null) { continue; }
                // Names are compared exactly and case-sensitively. The first match wins, and null
                // is returned when nothing matches or the category is empty.
                if (x.Family.Name == familyName)
                {
                    fs = x.Family;
                    break;
                }
            }
            return fs;
        }
        /// <summary>
        /// 根据类型名字获取族类型名
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fsName">族类型名</param>
        /// <param name="doc"></param>
        /// <param name="builtInCategory">族类型</param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.FamilySymbol GetFamilySymbolByName(string filePath, string fsName, Document doc,
            BuiltInCategory builtInCategory)
        {
            FamilySymbol fs = null;
            if (string.IsNullOrEmpty(fsName))
            {
                return fs;
            }
            // The key is the last backslash-separated part of filePath, extension included, such
            // as "Name.rfa". A path using forward slashes yields the whole string as the key.
            fs = GetFamilySymbol(filePath.Split('\\').Last(), fsName, doc, builtInCategory);
            if (fs == null)
            {
                // This overload reports nothing: a missing file, an empty type name or a failed
                // load all simply give null.
                if (!File.Exists(filePath))
                {
                    return fs;
                }
                SubTransaction sb = new SubTransaction(doc);
                sb.Start();
                Family fa = null;
                doc.LoadFamily(filePath, out fa);
                if (fa == null)
                {
                    sb.RollBack();
                    return null;
                }
                fs = GetFamilySymbol(filePath.Split('\\').Last(), fsName, doc, builtInCategory);
                sb.Commit();
            }
            return fs;
        }

        #endregion

        /// <summary>
        /// 按高低返回两根管道，较高的在前
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Plumbing.Pipe> judgeWhitchPipeIsHigh(List<Autodesk.Revit.DB.Plumbing.Pipe> list)
        {
            var list2 = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
            // Only the first two pipes are read, so the list must hold at least two, and their
            // locations must be straight lines.
            var length1 = list.ElementAt(0).Location as LocationCurve;
            var length2 = list.ElementAt(1).Location as LocationCurve;

            // Each value is the sum of the two end elevations, which is twice the midpoint
            // elevation. That is enough to compare the pipes.
            var z1 = (length1.Curve as Line).GetHYEndPoint(0).Z + (length1.Curve as Line).GetHYEndPoint(1).Z;
            var z2 = (length2.Curve as Line).GetHYEndPoint(0).Z + (length2.Curve as Line).GetHYEndPoint(1).Z;

            // When z1 exceeds z2 by more than 1e-7, the first pipe leads. Otherwise, including
            // equal heights, the second pipe comes first. Example: z1 = 10 and z2 = 8 keep the
            // input order.
            var h1 = !(z1 - z2 < 0.0000001) ? list.ElementAt(0) : list.ElementAt(1);
            var h2 = (z1 - z2 < 0.0000001) ? list.ElementAt(0) : list.ElementAt(1);
            list2.Add(h1);
            list2.Add(h2);
            return list2;
        }

        /// <summary>
        /// 创建线型
        /// </summary>
        /// <param name="patternName"></param>
        /// <param name="doc"></param>
        /// <param name="isZiPen">是否是子母线型</param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.LinePatternElement CreateLinePatternElement(string patternName, Document doc, bool isZiPen)
        {
            List<LinePatternSegment> dashes = new List<LinePatternSegment>();
            // The repeating pattern is a dot, a 0.02 gap, a 0.03 dash and a 0.02 gap, with lengths
            // in internal feet.
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0));
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Space, 2 * 0.01));
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 3 * 0.01));
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Space, 2 * 0.01));

            LinePattern pattern = new LinePattern(patternName);
            pattern.SetSegments(dashes);
            // Creating the element edits the model, so an open transaction on doc is needed.
            LinePatternElement patternElement = LinePatternElement.Create(doc, pattern);
            return patternElement;
        }

        /// <summary>
        /// 判断管道是否带有坡度
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static bool BeSlopePipe(Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            var slope = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble();
            // Any non-zero slope counts, however small, because the test is an exact equality with
            // zero.
            if (!(slope == 0)) return true;
            else return false;
        }

        /// <summary>
        /// 图凌打断弯头
        /// </summary>
        /// <param name="pipe"></param>
        public static Connector SeparatePipeEndPoint(Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            var manager = pipe.ConnectorManager;
            Connector notconnect = null;
            int value = 0;
            // This loop counts the pipe's connected connectors and keeps the last one seen in
            // notconnect.
            foreach (Connector connect in manager.Connectors)
            {
                if (connect.IsConnected)
                {
                    value++;
                    notconnect = connect;
                }
            }
            // The pipe is detached only when exactly one end is connected. A free pipe or one
            // connected at both ends gives null and is left unchanged.
            if (value == 1)
            {
                // The partner connector is found before disconnecting, because afterwards the link
                // to it is gone. It is returned so the caller can reconnect or work with the
                // fitting that was detached.
                Connector oppositePipeEndConnect = GetConnectConnector(notconnect);
                notconnect.DisconnectFrom(oppositePipeEndConnect);
                return oppositePipeEndConnect;
            }
            else return null;
        }


        /// <summary>
        /// This creates the same dot, space, dash, space pattern as the three-argument overload.
        /// </summary>
        public static Autodesk.Revit.DB.LinePatternElement CreateLinePatternElement(string patternName, Document doc)
        {
            List<LinePatternSegment> dashes = new List<LinePatternSegment>();
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0));
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Space, 2 * 0.01));
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 3 * 0.01));
            dashes.Add(new LinePatternSegment(LinePatternSegmentType.Space, 2 * 0.01));

            LinePattern pattern = new LinePattern(patternName);
            pattern.SetSegments(dashes);
            LinePatternElement patternElement = LinePatternElement.Create(doc, pattern);
            return patternElement;
        }

        /// <summary>
        /// 返回线型
        /// </summary>
        /// <param name="document"></param>
        public static List<LinePatternElement> Get_LinePatternElement(Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            // Every line pattern in the document is collected, in collector order, with no
            // filtering by name.
            ICollection<Element> patterns = collector.OfClass(typeof(LinePatternElement)).ToElements();
            var lines = new List<LinePatternElement>();
            foreach (Element e in patterns)
            {
                LinePatternElement pattern = e as LinePatternElement;
                lines.Add(pattern);
            }
            return lines;
        }

        /// <summary>
        /// 返回codevalue：1、平行同管径且同底 2、一小对一大风管 3、大管子上小管子 4、大管子下小管子 
        /// 5、大管下小管上 6、大管上小管下  7、同侧小管下大管上 8、同侧小管上大管下  9、用指定底标高绘制管道
        /// </summary>
        /// <param name="duct1"></param>
        /// <param name="duct2"></param>
        /// <returns></returns>
        public static int judgeTwoDuctAlignmentModel(Mechanical.Duct duct1, Mechanical.Duct duct2)
        {
            int codevalue = 0;
            // Both ducts must have straight location lines. Elevation is read from each line's
            // start point only.
            var line1 = ((duct1.Location as LocationCurve).Curve as Line);
            var line2 = ((duct2.Location as LocationCurve).Curve as Line);
            var start1 = line1.GetHYEndPoint(0);
            var start2 = line2.GetHYEndPoint(0);
            var meMin1 = start1.Z;
            var meMin2 = start2.Z;
            var h1 = getDuctHeight(duct1);
            var w1 = getDuctWidth(duct1);
            var h2 = getDuctHeight(duct2);
            var w2 = getDuctWidth(duct2);
            // width and height hold the smaller size of the pair and widthLager and heightLager
            // the larger. Sides or tops count as flush when half the small size plus the
            // centreline offset equals half the large size.
            var width = (w1 > w2) ? w2 : w1;
            var widthLager = (w1 < w2) ? w2 : w1;
            var height = (h1 > h2) ? h2 : h1;
            var heightLager = (h1 < h2) ? h2 : h1;
            HYLine spline1 = new HYLine(line1);
            // Equal start elevations give three outcomes: 1 for parallel coincident centrelines, 2
            // for parallel lines with one side flush, and 9 for non-parallel lines.
            if (Math.Abs(meMin1 - meMin2) < 0.000001)
            {
                if (spline1.IsParallel(line2))
                {
                    if (spline1.GetDistance(line2) < 0.0001)
                    {
                        codevalue = 1;
                    }
                    else if (Math.Abs(width / 2 + spline1.GetDistance(line2) - widthLager / 2) < 0.0001)
                    { codevalue = 2; }
                }
                else
                {
                    if (Math.Abs(meMin1 - meMin2) < 0.0001)
                    {
                        codevalue = 9;
                    }
                }
            }
            else
           if (spline1.IsParallel(line2))
            {
                // For parallel ducts at different heights, the elevation difference is removed
                // from GetDistance by Pythagoras to get the horizontal offset. That offset is then
                // tested for flush sides.
                if (Math.Abs((width / 2 + Math.Sqrt(spline1.GetDistance(line2) * spline1.GetDistance(line2) - Math.Abs(meMin1 - meMin2) * Math.Abs(meMin1 - meMin2))) - widthLager / 2) < 0.0001)
                {
                    // Example: h1 = 0.8, h2 = 0.4, z1 = 1.0, z2 = 1.2. Here 0.2 + 0.2 = 0.8/2, so
                    // the tops meet at 1.4. The lower duct is the taller one, so the code is 3.
                    // Flush sides with tops that do not meet give 2.
                    if (Math.Abs(height / 2 + Math.Abs(meMin1 - meMin2) - heightLager / 2) < 0.0001)
                    {
                        // 3 is chosen when the lower centreline belongs to the taller duct and 4
                        // when it belongs to the shorter. Ducts of equal height match neither
                        // branch and leave 0.
                        if (meMin1 < meMin2 && h1 > h2 || (meMin1 > meMin2 && h1 < h2)) { codevalue = 3; }
                        else if (meMin1 < meMin2 && h1 < h2 || (meMin1 > meMin2 && h1 > h2)) { codevalue = 4; }
                    }
                    else { codevalue = 2; }
                }
                else
                {
                    // Sides that are not flush but tops that meet give 5 or 6, decided by the same
                    // lower-and-taller test as 3 and 4.
                    if (Math.Abs(height / 2 + Math.Abs(meMin1 - meMin2) - heightLager / 2) < 0.0001)
                    {
                        if (meMin1 < meMin2 && h1 > h2 || (meMin1 > meMin2 && h1 < h2)) { codevalue = 5; }
                        else if (meMin1 < meMin2 && h1 < h2 || (meMin1 > meMin2 && h1 > h2)) { codevalue = 6; }
                    }
                }
            }
            else
            {
                // For non-parallel ducts at different heights, GetDPLineDistance takes the place
                // of the elevation difference, and 7 or 8 follow the same rule. 0 is returned when
                // no case matches.
                if (Math.Abs(height / 2 + spline1.GetDPLineDistance(line2) - heightLager / 2) < 0.0001)
                {
                    if (meMin1 < meMin2 && h1 > h2 || (meMin1 > meMin2 && h1 < h2)) { codevalue = 7; }
                    else if (meMin1 < meMin2 && h1 < h2 || (meMin1 > meMin2 && h1 > h2)) { codevalue = 8; }
                }
            }
            return codevalue;
        }
        /// <summary>
        /// 返回风管的高度
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        private static double getDuctHeight(Mechanical.Duct duct)
        {
            double temphigh = 0;
            var hp = new HYPiping<Mechanical.Duct>(duct);
            // The shape comes from the duct's start connector. Round ducts report their diameter
            // as both height and width.
            if (hp.StartConnector.Connector.Shape == ConnectorSharp.Round)
            {

                temphigh = duct.Diameter;
            }
            else
            {
                var high = duct.Height;
                temphigh = high;
            }
            return temphigh;
        }

        public static double getDuctWidth(Mechanical.Duct duct)
        {
            double tempwdith = 0;
            var hp = new HYPiping<Mechanical.Duct>(duct);
            if (hp.StartConnector.Connector.Shape == ConnectorSharp.Round)
            {

                tempwdith = duct.Diameter;
            }
            else
            {
                var high = duct.Width;
                tempwdith = high;
            }
            return tempwdith;
        }

        /// <summary>
        /// 根据选中的管道绘制后续管道
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="xyzstart"></param>
        /// <param name="xyzend"></param>
        /// <param name="diameter"></param>
        /// <param name="slope"></param>
        /// <param name="pst"></param>
        /// <param name="pt"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Plumbing.Pipe createPipe(double offset, XYZ xyzstart, XYZ xyzend, double diameter, double slope, PipingSystemType pst, PipeType pt, Document doc)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipeNew = null;
            var projectLength = xyzstart.DistanceTo(xyzend);
            // The slope is used as an angle in radians, and the rise uses the full distance
            // between the input points. Example: points 10 ft apart, offset 304.8 mm and slope
            // atan(0.01) lift the start by 1 ft and the end by 1.1 ft.
            var heightDifferent = Math.Tan(slope) * projectLength;
            var newXyzstart = new XYZ(xyzstart.X, xyzstart.Y, xyzstart.Z + offset / 304.8);
            var newXyzend = new XYZ(xyzend.X, xyzend.Y, xyzend.Z + offset / 304.8 + heightDifferent);
            // The pipe is placed on the active view's level. Regenerate is called so the new
            // pipe's geometry is up to date before it is returned.
            pipeNew = doc.CreatHYPipe(pst, pt, doc.ActiveView.GenLevel, newXyzstart, newXyzend, diameter);
            doc.Regenerate();
            return pipeNew;
        }

        /// <summary>
        /// 根据线，按照最小管段换算多个偏移点
        /// </summary>
        /// <param name="minLength"></param>
        /// <param name="witdh"></param>
        /// <param name="line"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public List<XYZ> getAlignmentPoint(double minLength, double witdh, Line line, double offset)
        {
            var offsetxyzlist = new List<XYZ>();
            double length = line.GetEndPoint(0).DistanceTo(line.GetEndPoint(1));
            // The line length is in feet, while minLength and witdh are in millimetres, so both
            // are divided by 304.8. A line shorter than minLength gives an empty list.
            if (length >= minLength / 304.8)
            {
                //向上取整  
                int count = (int)Math.Ceiling(length / (witdh / 304.8));
                // Example: a 10 ft line with witdh 1219.2 mm (4 ft) gives count = ceil(2.5) = 3
                // and a step of 3.333 ft. The loop then places points at 3.333 and 6.667 ft, so
                // the two ends are never included.
                double nextLength = length / count;
                HYCreatePipeHelper pipeHelper = new HYCreatePipeHelper();
                for (int i = 0; i < count - 1; i++)
                {
                    // Each point is measured from the line's start, and the helper then moves it
                    // sideways by offset.
                    XYZ xyz = GetLineXYZList(line.GetEndPoint(0), (i + 1) * nextLength, line);
                    //生成对应具有指定偏移距离的新XYZ
                    XYZ xyz1 = pipeHelper.getNewParallelPipeXYZ(xyz, line, offset);
                    offsetxyzlist.Add(xyz1);
                }
            }
            return offsetxyzlist;
        }

        /// <summary>
        /// 根据线条相应的长度求出对应的点
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="distance"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public XYZ GetLineXYZList(XYZ globalPoint, double distance, Line line)
        {
            XYZ rn = null;
            XYZ positive = null, negative = null;
            // Both directions along the line are tried from globalPoint. positive points from the
            // end toward the start, so when the search starts at the line's start, negative is the
            // one that lands on the line.
            positive = (line.GetEndPoint(0) - line.GetEndPoint(1)).Normalize() * distance + globalPoint;
            negative = -(line.GetEndPoint(0) - line.GetEndPoint(1)).Normalize() * distance + globalPoint;

            HYLine spline = new HYLine(line);

            // If neither candidate lies on the line, for example when distance exceeds the line
            // length, null is returned.
            if (spline.IsPointOnLine(positive))
                rn = positive;
            else if (spline.IsPointOnLine(negative))
                rn = negative;

            return rn;
        }

        /// <summary>
        /// 判断交叉管线在偏移后的方向
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static XYZ getNewXYZDeriction(XYZ xyz1, XYZ xyz2)
        {
            XYZ returnXYZ = null;
            // The midpoint of the two points is moved 200 units sideways. For segments along an
            // axis in plan, the move is to the left of the direction from xyz1 to xyz2.
            if (Math.Abs(xyz1.X - xyz2.X) < 0.0000001)
            {
                if (xyz1.Y > xyz2.Y)
                {
                    returnXYZ = new XYZ((xyz1.X + xyz2.X) / 2.0 + 200, (xyz1.Y + xyz2.Y) / 2.0, (xyz1.Z + xyz2.Z) / 2.0);
                }
                else
                {
                    returnXYZ = new XYZ((xyz1.X + xyz2.X) / 2.0 - 200, (xyz1.Y + xyz2.Y) / 2.0, (xyz1.Z + xyz2.Z) / 2.0);
                }
            }
            else
            {
                // Any segment whose X values differ by more than 1e-7 is treated as running along
                // X and shifted in Y, even when it is diagonal.
                if (xyz1.X > xyz2.X)
                {
                    returnXYZ = new XYZ((xyz1.X + xyz2.X) / 2.0, (xyz1.Y + xyz2.Y) / 2.0 - 200, (xyz1.Z + xyz2.Z) / 2.0);
                }
                else
                {
                    returnXYZ = new XYZ((xyz1.X + xyz2.X) / 2.0, (xyz1.Y + xyz2.Y) / 2.0 + 200, (xyz1.Z + xyz2.Z) / 2.0);
                }
            }
            return returnXYZ;
        }
        #endregion
    }
}
