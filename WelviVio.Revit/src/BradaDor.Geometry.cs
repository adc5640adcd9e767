/*
 * Static helpers on the partial class BradaDor read and change Revit model data: wall compound
 * layers, connectors, views, levels, family hosting, room or space boundaries, and plain 2D
 * geometry on XYZ points. Most methods stand alone. A few form chains: GetAllMaterial feeds the
 * material iterator of SetWallLayerThick, the GetFamilyHost overloads walk from instance to symbol
 * to family, the door and window getters funnel into GetDoorsOrWindowsInSpaceOrRoom, and
 * Centroid(Element) turns room or space boundaries into a CurveArray for Centroid(CurveArray).
 * Revit lengths are in feet, so millimetre values are converted with 304.8 mm per foot or with
 * mmToFeet. Methods that set parameters, layers or detail level change the document and need a
 * transaction opened by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit.RevitExtension;

namespace WelviVio.Revit
{
    /// <summary>
    /// 族参数
    /// </summary>
    public partial class BradaDor
    {

        /// <summary>
        /// 设置墙类型层厚度
        /// </summary>
        /// <param name="wallType">墙类型</param>
        /// <param name="layerThick">饰面厚</param>
        public static void SetWallLayerThick(WallType wallType, double layerThick, FilteredElementIterator materialFEI)
        {
            // Thickness is in millimetres and is clamped to at least 5, so 0 or a negative value
            // still adds 5 mm.
            if (layerThick < 5)
                layerThick = 5;

            // The catch only rethrows, so any exception from reading or writing the compound
            // structure reaches the caller unchanged.
            try
            {
                CompoundStructure cs = wallType.GetCompoundStructure();
                bool ishaveLayer = false;

                // Layers are edited in this list and written back by SetLayers and
                // SetCompoundStructure below.
                IList<CompoundStructureLayer> list = cs.GetLayers();
                foreach (CompoundStructureLayer csLayer in list)
                {
                    // Every insulation layer gets the full extra thickness; with two insulation
                    // layers and 20 mm, each grows by 20/304.8 ≈ 0.0656 ft.
                    if (csLayer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        ishaveLayer = true;
                        csLayer.Width = csLayer.Width + layerThick / 304.8;
                    }
                }
                // A new insulation layer is created only when the loop found none.
                if (!ishaveLayer)
                {
                    CompoundStructureLayer csLayer = new CompoundStructureLayer();
                    csLayer.Function = MaterialFunctionAssignment.Insulation;
                    // Reset rewinds the iterator so the search starts at the first material even
                    // when the same iterator from GetAllMaterial was walked before.
                    materialFEI.Reset();
                    while (materialFEI.MoveNext())
                    {
                        Material m = materialFEI.Current as Material;
                        // The first material whose name contains "泡沫体" is used; if none matches,
                        // MaterialId stays as the new layer set it.
                        if (m.Name.Contains("泡沫体"))
                        {

                            csLayer.MaterialId = m.Id;
                            break;
                        }
                    }
                    csLayer.Width = layerThick / 304.8;
                    // The new layer goes to index 0, the start of the layer list.
                    list.Insert(0, csLayer);
                }
                // Both calls are needed: SetLayers updates the structure object,
                // SetCompoundStructure applies that structure to the wall type.
                cs.SetLayers(list);
                wallType.SetCompoundStructure(cs);

            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Returns an iterator over all Material elements of doc, for use as materialFEI in
        /// SetWallLayerThick, which rewinds it before searching.
        /// </summary>
        public static Autodesk.Revit.DB.FilteredElementIterator GetAllMaterial(Autodesk.Revit.DB.Document doc)
        {
            Autodesk.Revit.DB.FilteredElementCollector col = new Autodesk.Revit.DB.FilteredElementCollector(doc);
            col.OfClass(typeof(Autodesk.Revit.DB.Material));
            Autodesk.Revit.DB.FilteredElementIterator it = col.GetElementIterator();
            return it;
        }

        /// <summary>
        /// 获得墙类型的层厚度
        /// </summary>
        /// <param name="wType"></param>
        /// <returns></returns>
        public static List<double> GetWTLayerThick(WallType wType)
        {
            // Widths are converted from feet to millimetres in the order GetLayers returns them,
            // e.g. 0.0656 ft becomes about 20 mm.
            List<double> val = new List<double>();
            CompoundStructure cs = wType.GetCompoundStructure();
            IList<CompoundStructureLayer> list = cs.GetLayers();
            foreach (CompoundStructureLayer csLayer in list)
            {
                val.Add(csLayer.Width * 304.8);
            }
            return val;
        }


        /// <summary>
        /// 获得链接名称
        /// </summary>
        /// <param name="conn">连接件</param>
        /// <returns>名称</returns>
        public static string GetConnectorSharpName(Autodesk.Revit.DB.Connector conn)
        {

            // Stays empty when the shape matches none of the branches.
            string val = "";
            // Each branch accepts either the ConnectorSharp value or the ConnectorProfileType
            // value compared against conn.Shape; the last branch also treats a raw shape value of
            // -1 as undefined.
            if (conn.Shape == ConnectorSharp.Rect || conn.Shape == Autodesk.Revit.DB.ConnectorProfileType.Rectangular)
                val = "矩形";
            else if (conn.Shape == ConnectorSharp.Round || conn.Shape == Autodesk.Revit.DB.ConnectorProfileType.Round)
                val = "圆形";
            else if (conn.Shape == ConnectorSharp.Oval || conn.Shape == Autodesk.Revit.DB.ConnectorProfileType.Oval)
                val = "椭圆形";
            else if (conn.Shape == ConnectorSharp.Invalid || (int)conn.Shape == -1)
                val = "未定义";
            return val;
        }

        /// <summary>
        /// 获得当前视图的视图比例
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static int GetViewPlanScale(Document doc)
        {
            // -1 is returned for any active view that is neither a ViewPlan nor a View3D.
            int val = -1;
            if (doc.ActiveView is ViewPlan)
            {
                ViewPlan view = doc.ActiveView as ViewPlan;
                // VIEW_SCALE holds the scale denominator as an integer, so a 1:100 plan yields
                // 100.
                Parameter para = view.get_Parameter(BuiltInParameter.VIEW_SCALE);
                val = para.AsInteger();
            }
            else if (doc.ActiveView is View3D)
            {
                View3D view = doc.ActiveView as View3D;
                Parameter para = view.get_Parameter(BuiltInParameter.VIEW_SCALE);
                val = para.AsInteger();
            }
            return val;
        }


        /// <summary>
        /// 检查参考平面名称是否存在
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool CheckReferencePlaneName(Document doc, string name)
        {
            // HYElementFilter collects elements of the reference line category; only those that
            // are ReferencePlane are compared.
            IList<Element> refPList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_CLines);
            foreach (Element ele in refPList)
            {
                if (ele is ReferencePlane)
                {
                    // Comparison uses string ==, which is exact and case-sensitive; the first
                    // match ends the search.
                    if ((ele as ReferencePlane).Name == name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获得布置网格的Z坐标
        /// </summary>
        /// <param name="elemList">元素列表</param>
        /// <returns>交点列表</returns>
        public static List<XYZ> GetLayGridXYZList(IList<Element> elemList, double offSet)
        {
            // Each element pair is tested twice, as (A,B) and (B,A); the duplicate check below
            // keeps one point per location.
            List<XYZ> interSectPoints = new List<XYZ>();

            foreach (Element elem in elemList)
            {
                // Elements without a curve location are skipped both in the outer loop and in the
                // inner loop.
                if (elem.Location is LocationCurve)
                {
                    HYCurve hyCurve1 = new HYCurve((elem.Location as LocationCurve).Curve);
                    // 实现循环,获得交点并且去重
                    // 2017-10-15 去交点
                    // 一个交点只可能是两个元素的交点.两个元素的位置不会重合,求出两个元素的交点后,判断交点是否存在,如果存在不添加,不存在,添加交点.
                    foreach (Element elem2 in elemList)
                    {
                        // The Id comparison keeps an element from being intersected with itself.
                        if (elem.Id.IntegerValue != elem2.Id.IntegerValue && elem2.Location is LocationCurve)
                        {
                            // A null result means the two curves gave no intersection, and nothing
                            // is added.
                            XYZ tempP = hyCurve1.IntersectionPoint((elem2.Location as LocationCurve).Curve);
                            if (tempP != null)
                            {
                                // X and Y of the intersection are kept but Z is replaced by
                                // offSet, so all points lie on one horizontal plane; e.g. (10, 5,
                                // 3) with offSet 0 becomes (10, 5, 0).
                                XYZ newPoint = new XYZ(tempP.X, tempP.Y, offSet);
                                // 判断点是否存在
                                if (interSectPoints.Count < 1)
                                {
                                    interSectPoints.Add(newPoint);
                                }
                                else
                                {
                                    bool isHave = false;
                                    foreach (XYZ item in interSectPoints)
                                    {
                                        // IsAlmostEqualTo uses Revit's default tolerance, so
                                        // points closer than that are treated as one.
                                        if (newPoint.IsAlmostEqualTo(item))
                                        {
                                            isHave = true;
                                            break;
                                        }
                                    }
                                    if (!isHave)
                                    {
                                        interSectPoints.Add(newPoint);
                                    }
                                }

                            }

                        }
                    }
                }
            }
            return interSectPoints;
        }

        /// <summary>
        /// 获得元素LocationPoint的定位点
        /// </summary>
        /// <param name="elem">元素</param>
        /// <returns>XYZ</returns>
        public static XYZ GetLoctaionPoint(Element elem)
        {
            // Requires elem.Location to be a LocationPoint; for any other location the cast yields
            // null and reading Point throws.
            return (elem.Location as LocationPoint).Point;
        }


        /// <summary>
        /// 获得族的主体
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public static int GetFamilyHost(Family family)
        {
            // Reads FAMILY_HOSTING_BEHAVIOR as an integer code; the symbol and instance overloads
            // below end here by walking up to the Family.
            return family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR).AsInteger();
        }

        public static int GetFamilyHost(FamilySymbol fs)
        {
            return BradaDor.GetFamilyHost(fs.Family);
        }

        public static int GetFamilyHost(FamilyInstance fi)
        {
            return BradaDor.GetFamilyHost(fi.Symbol);
        }

        /// <summary>
        /// The hosting code comes from the instance's family; every code other than the two listed
        /// gives false.
        /// </summary>
        public static bool IsBaseOnFace(FamilyInstance fi)
        {
            int fHost = 0;
            bool Ibos = false;
            fHost = GetFamilyHost(fi);
            // 1信息置于面（竖直主体上）
            // 2信息置于面(基于面主体上)
            if (fHost == 1 || fHost == 2)
            {
                Ibos = true;
            }
            return Ibos;
        }

        /// <summary>
        /// 元素与元素是否相交
        /// </summary>
        /// <param name="elem1"></param>
        /// <param name="elem2"></param>
        /// <returns></returns>
        public static bool IsElementIntersectsElement(Element elem1, Element elem2)
        {
            bool rsl = false;
            // The filter is built from elem1, and PassesFilter tests whether elem2 intersects it,
            // so the argument order decides which element supplies the reference geometry.
            ElementIntersectsElementFilter eFilter = new ElementIntersectsElementFilter(elem1);
            rsl = eFilter.PassesFilter(elem2);
            return rsl;
        }

        /// <summary>
        /// 获得实例的所有面
        /// </summary>
        /// <param name="fInstance"></param>
        /// <returns></returns>
        public static List<PlanarFace> GetFamilyInstaceAllFaces(FamilyInstance fInstance)
        {
            List<PlanarFace> planarFaceList = new List<PlanarFace>();
            // The current detail level is saved so it can be restored after reading Fine geometry;
            // changing DetailLevel modifies the view, so a transaction must be open.
            ViewDetailLevel viewDet = fInstance.Document.ActiveView.DetailLevel;
            Options options = new Options();
            fInstance.Document.ActiveView.DetailLevel = ViewDetailLevel.Fine;
            options.View = fInstance.Document.ActiveView;
            options.ComputeReferences = true;
            // Regenerate makes the Fine detail level take effect before geometry is read.
            fInstance.Document.Regenerate();
            GeometryElement geoElem = fInstance.get_Geometry(options);
            IEnumerator<GeometryObject> geoElemEnumerator = geoElem.GetEnumerator();
            geoElemEnumerator.Reset();
            while (geoElemEnumerator.MoveNext())
            {
                GeometryObject geoObject = geoElemEnumerator.Current;
                // Only solids nested inside GeometryInstance objects are read; solids at the top
                // level of the geometry are not collected.
                if (geoObject is GeometryInstance)
                {
                    GeometryInstance geoInstance = geoObject as GeometryInstance;
                    GeometryElement instanceGeometryElement = geoInstance.GetInstanceGeometry();
                    IEnumerator<GeometryObject> ir = instanceGeometryElement.GetEnumerator();
                    ir.Reset();
                    foreach (GeometryObject obj in instanceGeometryElement)
                    {
                        if (obj is Solid)
                        {
                            Solid geoSolid = obj as Solid;
                            if (geoSolid == null)
                            {
                                continue;
                            }
                            FaceArray objFaces = geoSolid.Faces;

                            foreach (Face objFace in objFaces)
                            {
                                // Faces that are not PlanarFace become null through the as cast
                                // and are still added, so callers must expect null entries.
                                PlanarFace pf = objFace as PlanarFace;
                                planarFaceList.Add(pf);
                            }

                        }
                    }

                }
            }
            // Puts back the detail level saved at the start.
            fInstance.Document.ActiveView.DetailLevel = viewDet;
            return planarFaceList;
        }

        /// <summary>
        /// 获得风管或管道的定位线
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Line getDuctOrPipeLine(Autodesk.Revit.DB.Mechanical.Duct duct)
        {
            // Builds a line between the location curve's endpoints at index 0 and 1 through the HY
            // extension methods; the Pipe overload below does the same for pipes.
            XYZ endPoint1 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint2 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(1);
            Autodesk.Revit.DB.Line locLine = endPoint1.HYGetBound(endPoint2);
            return locLine;
        }
        /// <summary>
        /// 获得风管或管道的定位线
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Line getDuctOrPipeLine(Autodesk.Revit.DB.Plumbing.Pipe duct)
        {
            XYZ endPoint1 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPoint2 = (duct.Location as LocationCurve).Curve.GetHYEndPoint(1);
            Autodesk.Revit.DB.Line locLine = endPoint1.HYGetBound(endPoint2);
            return locLine;
        }

        /// <summary>
        /// 获得相交的线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Line getIntersectLine(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2)
        {
            Autodesk.Revit.DB.Line locLine = null;
            // line1 supplies only the Z of its first endpoint; line2 supplies X and Y.
            double baseZ = line1.GetHYEndPoint(0).Z;

            XYZ endPoint1 = line2.GetHYEndPoint(0);
            XYZ endPoint2 = line2.GetHYEndPoint(1);
            // Example: line1 starting at Z 3 and line2 from (0,0,5) to (4,0,7) give a line from
            // (0,0,3) to (4,0,3).
            XYZ newEndPoint1 = new XYZ(endPoint1.X, endPoint1.Y, baseZ);
            XYZ newEndPoint2 = new XYZ(endPoint2.X, endPoint2.Y, baseZ);

            locLine = newEndPoint1.HYGetBound(newEndPoint2);

            return locLine;
        }


        /// <summary>
        /// 向量与线是否垂直
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static bool IsPlumbVector(XYZ vector, XYZ point1, XYZ point2)
        {

            bool ival = false;
            // Only the point direction is normalized, not vector, so the 0.0001 tolerance on the
            // dot product scales with vector's length; with a unit vector it bounds the cosine of
            // the angle.
            XYZ pvector = (point1 - point2).Normalize();
            double dv = vector.DotProduct(pvector);
            if (Math.Abs(dv) < 0.0001)
            {
                ival = true;
            }
            return ival;
        }


        /// <summary>
        /// 获得连接件方向线上一点
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static XYZ GetConnectorDirectionPoint(Autodesk.Revit.DB.Connector connector, double distance)
        {
            XYZ dPoint = null;
            if (connector != null)
            {
                Transform st = connector.CoordinateSystem;
                // The point lies distance feet from the connector origin along the Z axis of the
                // connector's coordinate system; a negative distance goes the opposite way.
                dPoint = connector.Origin + distance * st.BasisZ;
            }
            return dPoint;
        }

        /// <summary>
        /// 连接两个元素
        /// </summary>
        /// <param name="elem1">元素1</param>
        /// <param name="elem2">元素2</param>
        /// <returns></returns>
        public static bool ConnectTwoElement(Element elem1, Autodesk.Revit.DB.Plumbing.Pipe elem2)
        {
            bool ico = false;
            // Connectors of both sides are gathered, and only the first free matching pair found
            // is connected.
            List<Connector> c1 = GetElementAllConnector(elem1);
            List<Connector> c2 = GetConnectorAll(elem2);
            foreach (Connector item in c1)
            {

                foreach (Connector item2 in c2)
                {

                    // A pair matches when the origins lie within 0.01 ft and the Z axes point in
                    // opposite directions, i.e. the connectors face each other at the same spot.
                    if (item.Origin.IsAlmostEqualTo(item2.Origin, 0.01) && item.CoordinateSystem.BasisZ.IsAlmostEqualTo(-item2.CoordinateSystem.BasisZ, 0.01))
                    {
                        // Connectors that are already connected are skipped, so repeated calls do
                        // not reconnect.
                        if (!item.IsConnected && !item2.IsConnected)
                        {
                            item.ConnectTo(item2);
                            ico = true;
                            break;
                        }
                    }
                }
                // Stops the outer loop once one connection is made.
                if (ico)
                    break;
            }

            return ico;
        }

        /// <summary>
        /// 连接两个元素
        /// </summary>
        /// <param name="elem1">元素1</param>
        /// <param name="elem2">元素2</param>
        /// <returns></returns>
        public static bool ConnectTwoElement(Connector conn, Autodesk.Revit.DB.Plumbing.Pipe elem2)
        {
            bool ico = false;
            List<Connector> c2 = GetConnectorAll(elem2);

            foreach (Connector item2 in c2)
            {

                // Same matching rule as the Element overload, but it uses IsAlmostEqualTo's
                // default tolerance instead of 0.01 ft.
                if (conn.Origin.IsAlmostEqualTo(item2.Origin) && conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-item2.CoordinateSystem.BasisZ))
                {
                    if (!conn.IsConnected && !item2.IsConnected)
                    {
                        conn.ConnectTo(item2);
                        ico = true;
                        break;
                    }
                }
            }

            return ico;
        }

        /// <summary>
        /// 获得2个XYZ向量在XY平面的角度,角度值范围:(0,360)
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static double GetTwoXYVectorAngle(XYZ vector1, XYZ vector2)
        {
            // Returns radians, measured counterclockwise from vector1 to vector2 as seen from +Z,
            // after both are projected to the XY plane.
            double angleValue = 0.0;
            //获得二维坐标角度 只存在 垂直向上和垂真向下的差别 
            XYZ vec1 = new XYZ(vector1.X, vector1.Y, 0);
            XYZ vec2 = new XYZ(vector2.X, vector2.Y, 0);
            // The direction of the cross product gives the turn: +Z means vec2 lies
            // counterclockwise from vec1.
            XYZ vecNormal = vec1.CrossProduct(vec2).Normalize();
            angleValue = vec1.AngleTo(vec2);
            // Example: vec1 (1,0) and vec2 (0,1) give normal +Z and π/2; vec2 (0,-1) gives normal
            // -Z, so the result becomes 2π - π/2 = 3π/2.
            if (!vecNormal.IsAlmostEqualTo(XYZ.BasisZ))
            {
                angleValue = Math.PI * 2 - vec1.AngleTo(vec2);
            }
            return angleValue;
        }
        /// <summary>
        /// 获得2个XYZ向量在某方向平面的角度,角度值范围:(0,360)
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static double GetTwoVectorAngle(XYZ vector1, XYZ vector2, XYZ direction)
        {
            // Works like GetTwoXYVectorAngle without projecting: the unsigned angle is kept when
            // the cross product points along direction, otherwise it is replaced by 2π minus that
            // angle.
            double angleValue = 0.0;
            XYZ vecNormal = vector1.CrossProduct(vector2).Normalize();
            if (vecNormal.IsAlmostEqualTo(direction.Normalize()))
            {
                angleValue = vector1.AngleTo(vector2);
            }
            if (!vecNormal.IsAlmostEqualTo(direction.Normalize()))
            {
                angleValue = Math.PI * 2 - vector1.AngleTo(vector2);
            }
            return angleValue;
        }


        /// <summary>
        /// Wraps XYZ.AngleOnPlaneTo: both vectors are measured on the plane with normal
        /// planeNormal, and the result is in radians.
        /// </summary>
        public static double GetAngleOnPlaneTo(XYZ vectorStart, XYZ vectorEnd, XYZ planeNormal)
        {
            return vectorStart.AngleOnPlaneTo(vectorEnd, planeNormal);
        }

        /// <summary>
        /// 设置族的直径值
        /// </summary>
        /// <param name="fi">族实例</param>
        /// <param name="diameter">直径值 mm</param>
        /// <returns></returns>
        public static bool SetFamilyInstanceDiameter(FamilyInstance fi, double diameter, ref string errormsg)
        {
            // The 公称半径 parameter is tried first and receives half the diameter; 公称直径 is the
            // fallback and receives the full value.
            bool feedBack = false;
            Autodesk.Revit.DB.Parameter para = fi.GetParameter("公称半径");
            if (para == null || para.IsReadOnly)
            {
                para = fi.GetParameter("公称直径");
                if (para == null || para.IsReadOnly)
                {
                    // errormsg is written only on this path; on success it keeps the value the
                    // caller passed.
                    errormsg = "族实例的公称直径和公称半径均为只读";
                }
                else
                {
                    para.Set(WelviVio.LIB.NumbericTools.mmToFeet(diameter));
                    feedBack = true;
                }
            }
            else
            {
                // Example: a diameter of 100 mm sets the radius parameter to 50 mm converted to
                // feet.
                para.Set(WelviVio.LIB.NumbericTools.mmToFeet(diameter / 2.0));
                feedBack = true;
            }
            return feedBack;
        }
        /// <summary>
        /// Finds the level whose elevation is nearest to xyz.Z, both in feet.
        /// </summary>
        public static Level GetLevelClose(XYZ xyz, Autodesk.Revit.DB.Document doc)
        {
            Level ret = null;
            List<Element> levelList = HYElementFilter.GetElementByClass(typeof(Level), doc);
            // Because the search starts at 1000, a level 1000 ft or more away is never chosen, and
            // null is returned if every level is that far or there are no levels.
            double num = 1000;
            double currNum = 0;
            foreach (Level level in levelList)
            {
                currNum = Math.Abs(level.Elevation - xyz.Z);
                // Strict > keeps the first of equally near levels.
                if (num > currNum)
                {
                    ret = level;
                    num = currNum;
                }
            }
            return ret;
        }

        /// <summary>
        /// 判断两个Connector 类型和宽高 是否相同
        /// </summary>
        /// <param name="conn1">Connector1</param>
        /// <param name="conn2">Connector2</param>
        /// <returns>bool</returns>
        public static bool IsSameSizeTwoConnector(Connector conn1, Connector conn2)
        {
            // Sizes are compared in feet with a 0.001 tolerance; different shapes are never the
            // same size.
            bool isSame = false;
            // 如果它们的 类型相同
            if (conn1.Shape == conn2.Shape)
            {
                // 如果两个都是圆形
                if (conn1.Shape == ConnectorSharp.Round)
                {
                    if (Math.Abs(conn1.Radius - conn2.Radius) < 0.001)
                    {
                        isSame = true;
                    }
                }
                else
                {
                    // Every non-round shape, rectangular or oval, is compared by both width and
                    // height.
                    if (Math.Abs(conn1.Width - conn2.Width) < 0.001 && Math.Abs(conn1.Height - conn2.Height) < 0.001)
                    {
                        isSame = true;
                    }
                }
            }
            return isSame;
        }


        /// <summary>
        /// 设置Externl族偏移量和标高
        /// </summary>
        /// <param name="elem">族实例</param>
        /// <param name="level">标高</param>
        /// <param name="offset">偏移量 单位feet</param>
        public static void SetFamilyInstanceOffSet(Autodesk.Revit.DB.Element elem, Level level, double offset)
        {
            // The level is set only when both the parameter and level exist; the offset is applied
            // whatever happens here.
            Parameter levelId = elem.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
            if (levelId != null && level != null)
            {
                levelId.Set(level.Id);
            }
            // offset is written directly in feet, so 300 mm must be passed as 300/304.8.
            Parameter locationZoffset = elem.GetParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
            if (locationZoffset != null)
            {
                locationZoffset.Set(offset);
            }
        }

        /// <summary>
        /// 获得多边形的面积
        /// 只计算了x,y 坐标下面积,没有z坐标的判断
        /// </summary>
        /// <param name="points">多边形坐标头尾不相同</param>
        /// <returns>面积</returns>
        public static double CalArea(List<XYZ> points)
        {
            //使用鞋带定理
            int count = points.Count;
            // If the first and last entries compare equal with ==, the repeated closing point is
            // left out of the count.
            if (points.First() == points.Last())
                count--;
            // Fewer than three distinct points give an area of 0.
            if (count < 3) return 0;
            var area = 0.0;
            // Splits the polygon into a fan of triangles from points[0]; each term is twice a
            // signed triangle area in XY.
            for (var i = 1; i < count - 1; i++)
            {
                var j = i + 1;
                // Example: the square (0,0),(1,0),(1,1),(0,1) gives terms 1 and 1, a sum of 2, and
                // a result of 1.
                area += (points[i].X - points[0].X) * (points[j].Y - points[0].Y) -
                    (points[j].X - points[0].X) * (points[i].Y - points[0].Y);
            }
            // The absolute value makes the result the same for clockwise and counterclockwise
            // point order.
            if (Math.Abs(area) > 0) return Math.Abs(area / 2);
            return 0;
        }


        /// <summary>
        /// 视图需要
        /// </summary>
        /// <returns></returns>
        public static List<ViewType> ListViewNeed(int model)
        {
            // The three plan types are always included; model 2 adds 3D and elevation views, and
            // any other value leaves only the plan types.
            List<ViewType> viewTypes = new List<ViewType>();
            viewTypes.Add(ViewType.FloorPlan);
            viewTypes.Add(ViewType.CeilingPlan);
            viewTypes.Add(ViewType.EngineeringPlan);
            if (model == 2)
            {
                viewTypes.Add(ViewType.ThreeD);
                viewTypes.Add(ViewType.Elevation);
            }
            return viewTypes;
        }

        /// <summary>
        /// 视图需要
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="viewTypes"></param>
        /// <returns></returns>
        public static bool ViewCheck(UIDocument uiDoc, List<ViewType> viewTypes)
        {
            Autodesk.Revit.DB.Document doc = uiDoc.Document;
            bool isHave = false;

            // Checks whether the active view already has one of the wanted types.
            foreach (ViewType item in viewTypes)
            {
                if (doc.ActiveView.ViewType == item)
                {
                    isHave = true;
                }
            }
            if (!isHave)
            {
                // Only non-template views of a wanted type are offered to the user.
                IList<Element> viewsList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                List<View> acvitveViewList = new List<View>();
                foreach (Element item in viewsList)
                {
                    foreach (ViewType item2 in viewTypes)
                    {
                        if ((item as View).ViewType == item2 && !(item as View).IsTemplate)
                        {
                            acvitveViewList.Add(item as View);
                            break;
                        }
                    }
                }
                ViewFormSelect viewFormSelect = new ViewFormSelect(acvitveViewList);
                // Modal dialog; cancelling, or confirming without a view id, returns false and
                // leaves the active view unchanged.
                System.Windows.Forms.DialogResult dialogResult = viewFormSelect.ShowDialog();
                if (dialogResult == System.Windows.Forms.DialogResult.OK && viewFormSelect.viewId != null)
                {
                    uiDoc.ActiveView = doc.GetElementById(viewFormSelect.viewId) as View;
                }
                else
                {
                    return false;
                }
            }
            // Reached when the active view already fit or the user picked a replacement that was
            // made active.
            return true;

        }

        /// <summary>
        /// 点是否在平面多边形之内
        /// </summary>
        /// <param name="pt">点</param>
        /// <param name="lstPts">点集</param>
        /// <returns></returns>
        public static bool Contains(XYZ pt, List<XYZ> lstPts)
        {
            // Ray casting in XY counts the polygon edges crossed by a ray from pt in the +Y
            // direction, and an odd count means inside.
            int count = 0;
            if (lstPts.Count < 3) return false;
            for (int i = 0; i < lstPts.Count; i++)
            {
                // The last vertex pairs with lstPts[0] to close the polygon.
                if (i == lstPts.Count - 1)
                {
                    double k = (lstPts[0].Y - lstPts[i].Y) / (lstPts[0].X - lstPts[i].X);
                    bool b1 = lstPts[i].X <= pt.X && pt.X < lstPts[0].X;
                    bool b2 = lstPts[0].X <= pt.X && pt.X < lstPts[i].X;
                    bool b3 = pt.Y < k * (pt.X - lstPts[i].X) + lstPts[i].Y;
                    if ((b1 || b2) && b3)
                    {
                        count++;
                    }
                }
                else
                {
                    // k is the edge slope; b1 or b2 holds when pt.X lies in the edge's half-open X
                    // range, so a vertex shared by two edges counts once, and vertical edges never
                    // pass, leaving their slope unused.
                    double k = (lstPts[i + 1].Y - lstPts[i].Y) / (lstPts[i + 1].X - lstPts[i].X);
                    bool b1 = lstPts[i].X <= pt.X && pt.X < lstPts[i + 1].X;
                    bool b2 = lstPts[i + 1].X <= pt.X && pt.X < lstPts[i].X;
                    // b3 holds when the edge lies above pt at pt.X.
                    bool b3 = pt.Y < k * (pt.X - lstPts[i].X) + lstPts[i].Y;
                    if ((b1 || b2) && b3)
                    {
                        count++;
                    }
                }
            }
            // Example: the square (0,0),(2,0),(2,2),(0,2) with pt (1,1) has only the top edge
            // above and in range, so count is 1 and the point is inside.
            return count % 2 != 0;
        }

        /// <summary>
        /// 计算质心
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static XYZ Centroid(Element room)
        {

            // Precondition: room must be a Room or a Space; for other elements the segment list
            // stays null and SelectMany throws.
            CurveArray a = new CurveArray();
            IList<IList<BoundarySegment>> IsBoundarySegments = null;
            if (room is Autodesk.Revit.DB.Architecture.Room)
                IsBoundarySegments = (room as Autodesk.Revit.DB.Architecture.Room).GetBoundarySegments(new SpatialElementBoundaryOptions());
            else if (room is Autodesk.Revit.DB.Mechanical.Space)
                IsBoundarySegments = (room as Autodesk.Revit.DB.Mechanical.Space).GetBoundarySegments(new SpatialElementBoundaryOptions());
            // Every boundary loop is flattened into one CurveArray, keeping the order in which the
            // segments are returned.
            foreach (Curve item in IsBoundarySegments.SelectMany(item => item.Select(roomBS => UnifiedModified.GetBoundarySegmentCurve(roomBS))))
            {
                a.Append(item); // 获得曲线列表
            }
            // Calls the CurveArray overload, then replaces its Z with the Z of the element's
            // location point, which must be a LocationPoint.
            XYZ centroidP = Centroid(a); 
            XYZ location = (room.Location as LocationPoint).Point;
            
            XYZ dyZ = new XYZ(centroidP.X, centroidP.Y, location.Z);

            return dyZ;
        }
        
        /// <summary>
        /// 计算封闭曲线的质心(二维坐标,z为第一个点Z) 1尺 = 12寸
        /// 这里算XY平面
        /// </summary>
        /// <param name="curveArray">封闭曲线集合</param>
        /// <returns>质心坐标</returns>
        public static XYZ Centroid(CurveArray curveArray)
        {
            // Curves must run end to start around the loop for the polygon formula to hold.
            List<XYZ> points = new List<XYZ>();

            foreach (Curve item in curveArray)
            {
                IList<XYZ> tempList = item.Tessellate();
                // The last tessellation point of each curve is dropped because it repeats the
                // first point of the next curve.
                for (int i = 0; i < tempList.Count - 1; i++)
                {
                    points.Add(tempList[i]);
                }
            }
            double signedArea = 0;
            double Cx = 0;
            double Cy = 0;

            int number = points.Count;

            // Shoelace sums over consecutive point pairs give the signed area and the first
            // moments used for Cx and Cy.
            for (int i = 0; i < number - 1; i++)
            {
                signedArea += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) / 2;
                Cx += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) *
                    (points[i].X + points[i + 1].X);
                Cy += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) *
                    (points[i].Y + points[i + 1].Y);
            }


            // Closing term for the edge from the last point back to the first.
            signedArea += (points[number - 1].X * points[0].Y - points[0].X * points[number - 1].Y) / 2;
            Cx += (points[number - 1].X * points[0].Y - points[0].X * points[number - 1].Y) *
                (points[number - 1].X + points[0].X);
            Cy += (points[number - 1].X * points[0].Y - points[0].X * points[number - 1].Y) *
                (points[number - 1].Y + points[0].Y);

            // Example: the square (0,0),(2,0),(2,2),(0,2) gives signedArea 4 and Cx and Cy sums of
            // 24 each, so the centroid is (1,1).
            Cx = Cx / (6 * signedArea);
            Cy = Cy / (6 * signedArea);
            // Z comes from the first tessellated point.
            return new XYZ(Cx, Cy, (points[0].Z));
        }

        /// <summary>
        /// 获得房间中的门
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Element> GetDoorInRoom(Autodesk.Revit.DB.Architecture.Room room)
        {
            // Delegates to GetDoorsInSpaceOrRoom, which also accepts spaces.
            return GetDoorsInSpaceOrRoom(room);
        }

        /// <summary>
        /// 获得房间中的窗
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Element> GetWindowsInRoom(Autodesk.Revit.DB.Architecture.Room room)
        {
            return GetWindowsInSpaceOrRoom(room);
        }

        /// <summary>
        /// 获得房间的门窗
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Element> GetDoorsAndWindowsInRoom(Autodesk.Revit.DB.Architecture.Room room)
        {
            // Windows are appended to the door list only when that list is non-null; a null door
            // list is returned as null.
            List<Element> elems = GetDoorInRoom(room);
            if (elems != null)
            {
                elems.AddRange(GetWindowsInRoom(room));
            }
            return elems;
        }

        /// <summary>
        /// 根据space或是room获得窗
        /// </summary>
        /// <param name="spaceOrRoom"></param>
        /// <returns></returns>
        public static List<Element> GetWindowsInSpaceOrRoom(Element spaceOrRoom)
        {
            // The door and window getters share GetDoorsOrWindowsInSpaceOrRoom and differ only in
            // the category passed.
            return GetDoorsOrWindowsInSpaceOrRoom(spaceOrRoom, BuiltInCategory.OST_Windows);
        }

        /// <summary>
        /// 根据space或是room获得门
        /// </summary>
        /// <param name="spaceOrRoom"></param>
        /// <returns></returns>
        public static List<Element> GetDoorsInSpaceOrRoom(Element spaceOrRoom)
        {
            return GetDoorsOrWindowsInSpaceOrRoom(spaceOrRoom, BuiltInCategory.OST_Doors);
        }

        /// <summary>
        /// 根据管道电气管道的审核类型筛选
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="mepSysClass"></param>
        /// <returns></returns>
        public static bool BePipeSysClassType(Autodesk.Revit.DB.Plumbing.Pipe pipe, MEPSystemClassification mepSysClass)
        {
            bool isRet = false;
            // Precondition: the pipe must belong to a system; the MEPSystem is cast to Element and
            // its class is read with GetSystemClass.
            if (((pipe as Autodesk.Revit.DB.MEPCurve).MEPSystem as Autodesk.Revit.DB.Element).GetSystemClass() == mepSysClass)
            {
                isRet = true;
            }
            return isRet;
        }

        /// <summary>
        /// 根据管道电气管道的审核类型筛选
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="mepSysClass"></param>
        /// <returns></returns>
        public static bool BePipeSystemType(Autodesk.Revit.DB.Plumbing.Pipe pipe, Autodesk.Revit.DB.Plumbing.PipeSystemType mepSysClass)
        {
            bool isRet = false;
            try
            {
                // Any exception, such as one from a pipe without a piping system, is swallowed and
                // gives false.
                if (((pipe as Autodesk.Revit.DB.MEPCurve).MEPSystem as Autodesk.Revit.DB.Plumbing.PipingSystem).SystemType == mepSysClass)
                {
                    isRet = true;
                }
            }
            catch { }
            return isRet;
        }
    }
}
