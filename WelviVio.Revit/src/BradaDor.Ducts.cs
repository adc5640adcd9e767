/*
 * Static helpers for duct and pipe work in the Revit model: slope arithmetic along a pipe in plan,
 * grid and diagonal point layouts, detail lines, duct size reading and editing, system
 * abbreviations, tag deletion, copying ducts onto new routes, and creating spaces from rooms.
 * Geometry helpers feed one another: GetSlopPoint reads pipe ends through GetElementCurve and
 * rescales them with GetEndValue. The duct size readers and ModifyDuctWidthHeight branch on
 * connector shape, and CreatSpace stamps a base-room-id parameter that isExsitSpace later matches.
 * Methods that create or change elements need an open transaction from the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Revit.RevitExtension;
using System.Collections.Generic;
using System.Drawing;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        /// <summary>
        /// Returns the rise of the pipe at a point by linear interpolation, height times distance
        /// over plan length. Example: start Z 0, end Z 1, plan length 10 and distance 4 give 0.4.
        /// Distance runs from the flattened start to intersectionPnt as given, so it is a plan
        /// distance only when that point lies at Z = 0.
        /// </summary>
        public static double GetSlopValue(XYZ startPnt, XYZ endPnt, XYZ intersectionPnt)
        { 
            double slop = 0.0;
            // Both ends are dropped to Z = 0 so that length is the horizontal run, not the sloped
            // length.
            XYZ start = new XYZ(startPnt.X, startPnt.Y, 0);
            XYZ end = new XYZ(endPnt.X, endPnt.Y, 0);

            double length = start.DistanceTo(end); //获取管道的长
            double distance = intersectionPnt.DistanceTo(start);//坡度线起点与交点的距离
            double height = endPnt.Z - startPnt.Z;//求出管道起始点与终点的直接相对高度

            slop = (height * distance) / length;//根据数学原理求出交点处的绝对高度
            return slop;
        }

        /// <summary>
        /// Scales the rise measured at pnt out to the full plan length of the segment, the inverse
        /// of GetSlopValue. Example: pnt 4 ft along plan with a rise of 0.4 over a plan length of
        /// 10 gives 0.4 × 10 / 4 = 1.0. A pnt at the start's plan position makes distance zero and
        /// the double division yields infinity or NaN.
        /// </summary>
        public static double GetEndValue(XYZ startPnt, XYZ endPnt,XYZ pnt)
        {
            double slop = 0.0;
            XYZ start = new XYZ(startPnt.X, startPnt.Y, 0);
            XYZ end = new XYZ(endPnt.X, endPnt.Y, 0);
            XYZ test = new XYZ(pnt.X, pnt.Y, 0);
            double length = start.DistanceTo(end); //获取管道的长
            double distance = test.DistanceTo(start);//求出测试点到起点的距离
            double height = pnt.Z - startPnt.Z;

            slop = (height * length) / distance;

            return slop;
        }

        /// <summary>
        /// Returns a new two-point slope line for the pipe that passes through pnt: the lower pipe
        /// end, then the higher end's XY raised to start.Z plus the extrapolated rise. Returns null
        /// when either argument is null.
        /// </summary>
        public static IList<XYZ> GetSlopPoint(Pipe pipe, XYZ pnt)
        {
            IList<XYZ> list = new List<XYZ>();
            if (pipe == null || pnt == null)
            {
                return null;
            }

            XYZ start = GetElementCurve(pipe, 0);
            XYZ end = GetElementCurve(pipe, 1);

            XYZ temp = null;
            // The ends are swapped so the first point is always the lower one, which makes the
            // rise from GetEndValue measured upward from it.
            if (start.Z > end.Z)   //上低下高处理
            {
                temp = start;
                start = end;
                end = temp;
            }

            double height = GetEndValue(start, end, pnt);

            list.Add(start);
            // Only Z of the end is replaced; its plan position stays on the pipe.
            end = new XYZ(end.X, end.Y, start.Z + height);
            list.Add(end);
            return list;
        }

        /// <summary>
        /// Index 0 and 1 select the two ends passed to GetHYEndPoint; elem must be located by a
        /// curve, otherwise loc is null.
        /// </summary>
        public static XYZ GetElementCurve(Element elem, int index)
        {
            LocationCurve loc = elem.Location as LocationCurve;

            return loc.Curve.GetHYEndPoint(index);


        }

        /// <summary>
        /// Draws a detail line between the two points in the active view and returns it.
        /// </summary>
        public static DetailLine DrawDetailLine(Document doc, XYZ sPoint, XYZ ePoint)
        {
            Curve curve = doc.CreatHYLine(sPoint, ePoint, true);

            DetailLine detailLine2 = doc.Create.NewDetailCurve(doc.ActiveView, curve) as DetailLine;
            // The line is wrapped in an ElementSet because the unhide extension takes a set.
            ElementSet elemSet = new ElementSet();
            elemSet.Insert(detailLine2);
            //解决候隐藏的问题
            if (detailLine2.IsHidden(doc.ActiveView))
            {
                doc.ActiveView.UnHideHYElements(elemSet);
            }
            return detailLine2;
        }

        /// <summary>
        /// Builds an axis-aligned grid of lines in the XY plane at Z = 0, keyed by start point.
        /// Vertical lines begin at minPoint.X and step right by xDis; horizontal lines begin at
        /// maxPoint.Y and step down by yDis. Example: X range 0..10 with xDis 3 gives lines at X 0,
        /// 3, 6, 9.
        /// </summary>
        public static Dictionary<XYZ, XYZ> GetDLEndPoint(XYZ minPoint, XYZ maxPoint, double xDis, double yDis)
        {
            Dictionary<XYZ, XYZ> lstPoints = new Dictionary<XYZ, XYZ>();
            double rmin = minPoint.X;
            double rmax = maxPoint.Y;
            // With both spacings zero or negative no line is produced and the empty dictionary is
            // returned.
            if (xDis <= 0 && yDis <= 0)
            {
                return lstPoints;
            }
            if (xDis > 0)
            {
                // A do-while always adds the first line, even when minPoint.X is not below
                // maxPoint.X.
                do
                {
                    
                    XYZ startPoint = new XYZ(rmin, minPoint.Y, 0);
                    XYZ endPoint = new XYZ(rmin, maxPoint.Y, 0);
                    lstPoints.Add(startPoint, endPoint);
                    rmin = rmin + xDis;
                } while (rmin < maxPoint.X);
            }
            if (yDis > 0)
            {
                do
                {
                    XYZ startPoint = new XYZ(minPoint.X, rmax, 0);
                    XYZ endPoint = new XYZ(maxPoint.X, rmax, 0);
                    lstPoints.Add(startPoint, endPoint);
                    rmax = rmax - yDis;
                }
                while (rmax > minPoint.Y);
            }
            return lstPoints;
        }

        /// <summary>
        /// Same grid idea on a parallelogram: xOnePoint to xTwoPoint is one side and xTwoPoint to
        /// yPoint the other. Lines across the first side are offset along it by xDis and run
        /// yDistance along the second direction; lines across the second side are offset along it
        /// by yDis and run from xOnePoint's offset to xTwoPoint's offset.
        /// </summary>
        public static Dictionary<XYZ, XYZ> GetDLEndPoint(XYZ xOnePoint,XYZ xTwoPoint,XYZ yPoint, double xDis, double yDis)
        {
            Dictionary<XYZ, XYZ> lstPoints = new Dictionary<XYZ, XYZ>();
            double xDistance = xOnePoint.DistanceTo(xTwoPoint);
            double yDistance= yPoint.DistanceTo(xTwoPoint);
            XYZ xVector = (xTwoPoint - xOnePoint).Normalize();
            XYZ yVector = (yPoint - xTwoPoint).Normalize();
            XYZ startPoint = new XYZ(0, 0, 0);
            XYZ endPoint = new XYZ(0, 0, 0);
            double rmin = 0;
            double rmax = 0;
            if(xDis>0)
            {
                // The first line sits at offset 0, at xOnePoint itself; offsets then grow while
                // still below xDistance.
                do
                {
                    startPoint = xOnePoint + rmin * xVector;
                    endPoint = xOnePoint + rmin * xVector + yDistance * yVector;
                    lstPoints.Add(startPoint, endPoint);
                    rmin = rmin + xDis;
                } while (rmin < xDistance);
            }
            if (yDis > 0)
            {
                // rmax counts up from 0 here, unlike the axis-aligned overload that counts down
                // from the top edge.
                do
                {
                    startPoint = xOnePoint + rmax * yVector;
                    endPoint = xTwoPoint + rmax * yVector;
                    lstPoints.Add(startPoint, endPoint);
                    rmax = rmax +  yDis;
                } while (rmax < yDistance);
            }
            return lstPoints;
        }

        /// <summary>
        /// Returns two points of the box spanned by the two inputs: the lower-left corner moved
        /// right by xSide, and the upper-right corner moved down by ySide, both at Z = 0. Example:
        /// (0,0) and (10,5) with xSide 1 and ySide 2 give (1,0,0) and (10,3,0).
        /// </summary>
        public static IList<XYZ> GetDiagonalPoint(XYZ onePoint,XYZ twoPoint,double xSide,double ySide)
        {
            IList<XYZ> lstPoints = new List<XYZ>();
            double xMin, xMax, yMax;
            double yMin = 0;
            // Minimum and maximum are taken per axis, so the inputs may be any two opposite
            // corners.
            xMin = onePoint.X > twoPoint.X ? twoPoint.X : onePoint.X;
            xMax = onePoint.X < twoPoint.X ? twoPoint.X : onePoint.X;
            yMin = onePoint.Y > twoPoint.Y ? twoPoint.Y : onePoint.Y;
            yMax = onePoint.Y < twoPoint.Y ? twoPoint.Y : onePoint.Y;
            XYZ startPoint = new XYZ(xMin +xSide, yMin, 0);
            XYZ endPoint = new XYZ(xMax, yMax - ySide, 0);

            lstPoints.Insert(0,startPoint);
            lstPoints.Insert(1, endPoint);
            return lstPoints;
        }

        /// <summary>
        /// Rotated version: xVector runs from onePoint to twoPoint, and yVector points from the
        /// projection of yPoint onto that line toward yPoint, giving a direction across the side
        /// toward yPoint. The start is onePoint moved ySide across and xSide along; the end is
        /// twoPoint moved ySide across.
        /// </summary>
        public static IList<XYZ> GetDiagonalPoint(XYZ onePoint, XYZ twoPoint,XYZ yPoint, double xSide, double ySide)
        {
            IList<XYZ> lstPoints = new List<XYZ>();
            XYZ xVector = (twoPoint - onePoint).Normalize();
            HYLine xLine = new HYLine(onePoint, twoPoint);
            xLine.MakeUnBound();
            
            XYZ rPoint = xLine.GetProject(yPoint);
            XYZ yVector = (yPoint - rPoint).Normalize();
            // xLine is reused as the unbounded line through twoPoint along yVector, used only for
            // the third point.
            xLine = new HYLine(twoPoint, twoPoint + yVector);
            xLine.MakeUnBound();
            XYZ startPoint = onePoint +ySide* yVector + xSide * xVector;
            XYZ endPoint = twoPoint + ySide* yVector;
            lstPoints.Insert(0, startPoint);
            lstPoints.Insert(1, endPoint);
            // The third point is yPoint when it lies on that line, otherwise the point GetProject
            // returns for yPoint on it.
            if(xLine.IsPointOnLine(yPoint))
            {
                lstPoints.Insert(2, yPoint);
            }
            else
            {
                lstPoints.Insert(2, xLine.GetProject(yPoint));
            }

            return lstPoints;
        }

        /// <summary>
        /// Overrides the projection line color of the given elements in the active view to RGB 200,
        /// 200, 200.
        /// </summary>
        public static void SetDetailLineView(ICollection<ElementId> ids, ExternalCommandData commandData)
        {
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(200, 200, 200);
            Document doc = commandData.Application.ActiveUIDocument.Document;

            doc.ActiveView.SetHYProjColorOverrideByElement(ids, color);
        }

        /// <summary>
        /// Fills the system type's abbreviation from the duct system's name when it is still the
        /// empty string; a value already present is left as it is. A duct with no system returns
        /// without change.
        /// </summary>
        public static void SetSystemSimple(Document doc,Duct duct)
        {
            string Value = "";
            try
            {
                if (duct.MEPSystem == null)
                {
                    return;
                }
                // The system type name is passed through GetDuctSystemTypeCH and the result is
                // matched to supply air "SFG", return air "HFG" or exhaust "PFG"; any other name
                // gets "FG".
                String SysName = GetDuctSystemTypeCH((duct.MEPSystem as MechanicalSystem).SystemType.ToString());
                switch (SysName)
                {
                    case "送风":
                        Value = "SFG";
                        break;
                    case "回风":
                        Value = "HFG";
                        break;
                    case "排风":
                        Value = "PFG";
                        break;
                    default:
                        Value = "FG";
                        break;
                }

                // The abbreviation parameter sits on the system's type element, so every system
                // sharing that type sees the new value.
                Parameter sysAbbr = doc.GetElementById(duct.MEPSystem.GetTypeId()).get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM);
                if (sysAbbr.AsString()=="")
                {
                    sysAbbr.Set(Value);
                }
               
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Classifies the point against the directed line from lPointOne to lPointTwo in plan,
        /// using the sign of the 2D cross product: positive gives "右" (right), zero "中" (on the
        /// line), negative "左" (left). Example: line (0,0) to (1,0) and point (0,1) give Mag = -1,
        /// so "左". Z values are ignored.
        /// </summary>
        public static String JudgePointLineSite(XYZ judgePoint, XYZ lPointOne, XYZ lPointTwo)
        {
            string Site = "左";
            double Mag = (lPointTwo.Y - lPointOne.Y) * judgePoint.X + (lPointOne.X - lPointTwo.X) * judgePoint.Y + (lPointTwo.X * lPointOne.Y - lPointOne.X * lPointTwo.Y);
           
            if (Mag > 0)
            {
                Site = "右";
            }
            else if (Mag == 0)
            {
                Site = "中";
            }
            else if (Mag < 0)
            {
                Site = "左";
            }          
            return Site;
        }

        /// <summary>
        /// Returns the width for oval or rectangular ducts and the diameter for round ducts, in
        /// Revit internal units (feet). Every connector is visited and the last one of a known
        /// shape sets the result; with no connectors the result is 0.
        /// </summary>
        public static double GetDuctWidthorDiameter(Duct duct)
        {
            double wh = 0;

            foreach (Connector connector in duct.ConnectorManager.Connectors)
            {
                Parameter p = null;
                if (connector.Shape == ConnectorSharp.Oval)
                {
                    p = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    // The oval branch tolerates a missing width parameter and then keeps the
                    // previous value.
                    if(p!=null)
                    {
                        wh = p.AsDouble();
                    }
                }
                else if (connector.Shape == ConnectorSharp.Rect)
                {
                    p = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    wh = p.AsDouble();
                }
                else if (connector.Shape == ConnectorSharp.Round)
                {
                    p = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    wh = p.AsDouble();
                }
            }
            return wh;
        }

        /// <summary>
        /// Height counterpart of GetDuctWidthorDiameter: height for oval or rectangular, diameter
        /// for round, last matching connector wins, 0 when nothing matches.
        /// </summary>
        public static double GetDuctHeightorDiameter(Duct duct)
        {
            double wh = 0;
            foreach (Connector connector in duct.ConnectorManager.Connectors)
            {
                Parameter p = null;
                if (connector.Shape == ConnectorSharp.Oval)
                {
                    p = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    if(p!=null)
                    {
                        wh = p.AsDouble();
                    }                  
                }
                else if (connector.Shape == ConnectorSharp.Rect)
                {
                    p = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    wh = p.AsDouble();
                }
                else if (connector.Shape == ConnectorSharp.Round)
                {
                    p = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    wh = p.AsDouble();
                }
            }
            return wh;
        }

        //修改风管的宽高  width:宽或直径,height：高
        public static bool ModifyDuctWidthHeight(Duct duct,int width,int height)
        {
            try
            {
                Parameter p1 = null;
                bool flag = false;
                foreach (Connector connector in duct.ConnectorManager.Connectors)
                {
                    if (connector.Shape == ConnectorSharp.Oval || connector.Shape == ConnectorSharp.Rect)
                    {
                        p1 = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                        flag = p1.Set(width / 304.8);
                        if (flag == false)
                        {
                            return false;
                        }

                        p1 = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                        flag = p1.Set(height / 304.8);
                    }
                    else if (connector.Shape == ConnectorSharp.Round)
                    {
                        p1 = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                       flag= p1.Set(width / 304.8);
                    }
                }

                return flag;

            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true at the first parameter of the element that is shared and named pName; a
        /// built-in or family parameter with the same name does not count.
        /// </summary>
        public static bool ShareParaBeExist(Element element,string pName)
        {
            bool result = false;
            foreach(Parameter para in element.Parameters)
            {
                if(para.IsShared&&para.Definition.Name==pName)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the duct with the given id by scanning every duct in the document and resizes it
        /// in millimetres; the success flag of the resize is discarded and an id that is not a duct
        /// does nothing.
        /// </summary>
        public static void ModifyDuctWidthHeight(Document doc,ElementId elemId,int width,int height)
        {
            List<Element> lstElements = HYElementFilter.GetElementByClass(typeof(Duct), doc);
            foreach (Element con in lstElements)
            {
                if (con.Id == elemId)
                {
                    Duct duct = con as Duct;
                    ModifyDuctWidthHeight(duct, width, height);
                }
            }
        }

        /// <summary>
        /// Pipe counterpart of the duct overload: maps the name from GetPipeSystemTypeCH to an
        /// abbreviation such as circulating supply "XHGS", domestic cold "JYLS" or wet fire "SSXF",
        /// with "SG" for any other name, and writes it only when the abbreviation is empty.
        /// </summary>
        public static void SetSystemSimple(Document doc, Pipe pipe)
        {
            string Value = "";
            if (pipe.MEPSystem!=null)
            {
                String SysName = GetPipeSystemTypeCH((pipe.MEPSystem as PipingSystem).SystemType.ToString());
                switch (SysName)
                {
                    case "循环供水":
                        Value = "XHGS";
                        break;
                    case "循环回水":
                        Value = "XHHS";
                        break;
                    case "家用冷水":
                        Value = "JYLS";
                        break;
                    case "家用热水":
                        Value = "JYRS";
                        break;
                    case "湿式消防系统":
                        Value = "SSXF";
                        break;
                    case "干式消防系统":
                        Value = "GSXF";
                        break;
                    case "卫生设备":
                        Value = "WSSB";
                        break;
                    case "通风孔":
                        Value = "TFK";
                        break;
                    default:
                        Value = "SG";
                        break;
                }

                Parameter sysAbbr = doc.GetElementById(pipe.MEPSystem.GetTypeId()).get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM);
                if (sysAbbr.AsString() == "")
                {
                    sysAbbr.Set(Value);
                }
            }
            else
            {
                // A pipe with no system only gets a message, telling the user to connect the riser
                // to a classified pipe first or to draw a pipe before using the riser tool.
                MessageBox.Show("该立管没有系统分类。请先让它与其他存在系统分类的管道连接后再标记。或在绘制立管前请先手动画一条管道再用绘制立管功能。");
            }
        }

        /// <summary>
        /// Deletes every tag of the given category owned by the active view that points at elem.
        /// The tag list is materialised by GetAllTag, so deleting inside the loop does not disturb
        /// the iteration.
        /// </summary>
        public static void DeleteTagOfElement(Document doc,BuiltInCategory builtInCategory, Element elem)
        {
            ICollection<Element> tags = GetAllTag(doc, builtInCategory);
            foreach (Element elementTag in tags)
            {

                IndependentTag tag = elementTag as IndependentTag;
                if (tag == null)
                {
                    continue;
                }
                if (tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue)
                {
                    doc.DeleteElement(tag);
                }
            }
        }

        /// <summary>
        /// With bName true only tags named szName are deleted; with bName false every tag on elem
        /// except those named szName is deleted.
        /// </summary>
        public static void DeleteTagOfElement(Document doc, BuiltInCategory builtInCategory, Element elem,string szName,bool bName)
        {
            ICollection<Element> tags = GetAllTag(doc, builtInCategory);
            foreach (Element elementTag in tags)
            {

                IndependentTag tag = elementTag as IndependentTag;
                if (tag == null)
                {
                    continue;
                }

                if(bName)
                {
                    if (tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue&&tag.Name==szName)
                    {
                        doc.DeleteElement(tag);
                    }
                }
                else
                {
                    if (tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue && tag.Name != szName)
                    {
                        doc.DeleteElement(tag);
                    }
                }
                
            }
        }

        /// <summary>
        /// Returns IndependentTag elements of the category owned by the active view, so tags in
        /// other views are not included.
        /// </summary>
        public static ICollection<Element> GetAllTag(Document doc, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            ElementOwnerViewFilter filter = new ElementOwnerViewFilter(doc.ActiveView.Id);
            ICollection<Element> tags = collector.WherePasses(filter).OfCategory(builtInCategory)
                .OfClass(typeof(IndependentTag)).ToList();

            return tags;
        }

        /// <summary>
        /// Makes a copy of sourceDuct in place, zero translation, and moves it onto the line from
        /// startXYZ to endXYZ, keeping the source's type, system and parameters. Returns null if
        /// any argument is null.
        /// </summary>
        public static Duct NewDuct(Duct sourceDuct, XYZ startXYZ, XYZ endXYZ)
        {
            Duct duct = null;
            if (sourceDuct == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            Document doc = sourceDuct.Document;
            HYDocument hyDoc = new HYDocument(doc);
            ICollection<ElementId>elemReturn= ElementTransformUtils.CopyElement(doc, sourceDuct.Id, new XYZ(0, 0, 0));
            // duct ends up as the cast of the last id returned by the copy.
            foreach(ElementId elem in elemReturn)
            {
                duct = hyDoc.GetElement(elem) as Duct;
            }
            

            // The model is regenerated before the location curve is replaced, and again after, so
            // the copy's geometry reflects the new route when returned.
            doc.Regenerate();

            if (duct != null)
            {
                Line newRoute = startXYZ.HYGetBound(endXYZ);
                LocationCurve loc = duct.Location as LocationCurve;
                loc.Curve = newRoute;
            }
            doc.Regenerate();
            return duct;
        }

        /// <summary>
        /// Flex duct version of NewDuct, with the same copy, regenerate and re-route steps.
        /// </summary>
        public static FlexDuct NewFlexDuct(FlexDuct sourceFlexDuct, XYZ startXYZ, XYZ endXYZ)
        {
            FlexDuct duct = null;
            if (sourceFlexDuct == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }
            Document doc = sourceFlexDuct.Document;
            HYDocument hyDoc = new HYDocument(doc);
            ICollection<ElementId> elemReturn = ElementTransformUtils.CopyElement(doc, sourceFlexDuct.Id, new XYZ(0, 0, 0));
            foreach (ElementId elem in elemReturn)
            {
                duct = hyDoc.GetElement(elem) as FlexDuct;
            }

            doc.Regenerate();

            if (duct != null)
            {
                Line newRoute = startXYZ.HYGetBound(endXYZ);
                LocationCurve loc = duct.Location as LocationCurve;
                loc.Curve = newRoute;
            }
            doc.Regenerate();
            return duct;
        }

        /// <summary>
        /// Creates a flex duct of the given type along just the two points; returns null when
        /// either point is null.
        /// </summary>
        public static FlexDuct NewFlexDuct(XYZ startXYZ, XYZ endXYZ, FlexDuctType flexDuctType,Document doc)
        {
            FlexDuct duct = null;
            if ( startXYZ == null || endXYZ == null)
            {
                return null;
            }
            IList<XYZ> xyz = new List<XYZ>();
            xyz.Add(startXYZ);
            xyz.Add(endXYZ);
            duct = doc.Create.NewFlexDuct(xyz, flexDuctType);

            doc.Regenerate();
            return duct;
        }

        /// <summary>
        /// Creates a space at the room's location point on the room's level, copying the room's
        /// upper limit and offsets. Returns null when the room has no level, no location point or
        /// no upper limit.
        /// </summary>
        public static Space CreatSpace(Document doc,Room room)
        {
            Space space = null;
            LocationPoint lPoint = room.Location as LocationPoint;
            Level level = room.GetLevel();

            if (level == null || lPoint == null || room.UpperLimit == null)
            {
                return space;
            }

            UV uv = new UV(lPoint.Point.X, lPoint.Point.Y);
            space = doc.Create.NewSpace(level, uv);
            // Only the text before the first space of the room name is kept, so "Office 101" gives
            // "Office".
            space.Name = room.Name.Split(' ')[0];
            space.UpperLimit = room.UpperLimit;
            space.LimitOffset = room.LimitOffset;
            space.BaseOffset = room.BaseOffset;

            // The room's id is stored as a string in the base-room-id parameter when the space has
            // it; isExsitSpace compares against the same string form.
            Parameter paraBasicRoomId = space.GetParameter("基础房间ID");
            if(paraBasicRoomId!=null)
            {
                paraBasicRoomId.Set(room.Id+"");
            }
            return space;
        }

        /// <summary>
        /// Variant for rooms in a linked model: the room point is shifted by the link transform's
        /// origin only, with no rotation, and the space goes on the host level whose elevation is
        /// within 0.001 ft of the room's level.
        /// </summary>
        public static Space CreatSpace(Document doc, Room room,Transform tsForm,ref IList<Level> listLevel)
        {
            Space space = null;
            LocationPoint lPoint = room.Location as LocationPoint;
            if (lPoint == null)
            {
                return space;
            }
            UV uv = new UV();
            XYZ xyz = lPoint.Point + tsForm.Origin;
            uv = new UV(xyz.X, xyz.Y);
            Level level = room.GetLevel();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(Level)).OfCategory(BuiltInCategory.OST_Levels);
            bool isExsitLevel = false;
            foreach(Element elem in collector)
            {
                Level lLevel = elem as Level;
                if(Math.Abs(lLevel.Elevation-level.Elevation)<0.001)
                {
                    isExsitLevel = true;
                    level = lLevel;
                    break;
                }
            }

            bool isExsitThisLevel = false;
            // When no host level matches, the link level is recorded in listLevel by name so the
            // warning is shown once per name, and null is returned.
            if (!isExsitLevel)
            {
                foreach(Level lv in listLevel)
                {
                    if(lv.Name== level.Name)
                    {
                        isExsitThisLevel = true;
                    }
                }
                if (!isExsitThisLevel)
                {
                    listLevel.Add(level);

                    WelviVio.Controls.HYMessageBox.Show("链接模型中" + level.Name + "标高没有对应的标高\n将不会根据房间创建该标高的空间");
                }
                return null;
            }

            if (level != null && lPoint != null)
            {
                space = doc.Create.NewSpace(level, uv);
                space.Name = room.Name.Split(' ')[0];
                Parameter paraBasicRoomId = space.GetParameter("基础房间ID");
                if (paraBasicRoomId != null)
                {
                    paraBasicRoomId.Set(room.Id + "");
                }
            }
           
            return space;
        }

        /// <summary>
        /// Returns the first symbol whose family name equals familyName, or null when none matches.
        /// </summary>
        public static FamilySymbol GetFamilySymbol(string familyName,Document doc)
        {
            List<Element> lstElements = HYElementFilter.GetElementByClass(typeof(FamilySymbol), doc);
            FamilySymbol familySymbol = null;
            if (lstElements.Count <= 0)
            {
                return null;
            }
            foreach (Element elem in lstElements)
            {
                FamilySymbol fs = elem as FamilySymbol;
                if (fs == null)
                {
                    continue;
                }
                if (fs.Family.Name == familyName)
                {
                    familySymbol = fs;
                    break;
                }
            }
            return familySymbol;
        }

        /// <summary>
        /// familyName must include the ".rfa" extension: family "Fan" matches "Fan.rfa". The symbol
        /// name must also match, and only symbols of the given category are searched.
        /// </summary>
        public static FamilySymbol GetFamilySymbol(string familyName, string fsName, Document doc,BuiltInCategory builtInCategory)
        {
            List<Element> lstElements = HYElementFilter.GetElementByCategory(doc,typeof(FamilySymbol),builtInCategory);
            FamilySymbol familySymbol = null;
            if (lstElements.Count <= 0)
            {
                return null;
            }
            foreach (Element elem in lstElements)
            {
                FamilySymbol fs = elem as FamilySymbol;
                if (fs == null)
                {
                    continue;
                }
                if (fs.Family.Name+ ".rfa" == familyName&&fs.Name==fsName)
                {
                    familySymbol = fs;
                    break;
                }
            }
            return familySymbol;
        }

        /// <summary>
        /// A room counts as already having a space when a space's Room is that room, or when a
        /// bounded space carries the room's id string in its base-room-id parameter.
        /// </summary>
        public static bool isExsitSpace(Room room, IList<Space>listSpace)
        {
            bool Result = false;
           
            foreach (Space space in listSpace)
            {
                if (space.Room != null)
                {
                    if (space.Room.Id == room.Id)
                    {
                        Result = true;
                        break;
                    }
                }

                // Spaces without boundary segments are skipped for the parameter check, though the
                // Room check above has already run for them.
                if (space.GetBoundarySegments(new SpatialElementBoundaryOptions()).Count <= 0)
                {
                    continue;
                }

                Parameter paraBasicRoomId = space.GetParameter("基础房间ID");

                if (paraBasicRoomId != null && paraBasicRoomId.AsString()==room.Id+"")
                {
                    Result = true;
                    break;
                }
            }

            return Result;

        }

    }
}
