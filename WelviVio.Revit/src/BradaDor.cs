/*
 * Static helpers that edit Revit MEP elements. They replace a family instance's type or placement
 * with another's, redraw pipe and duct centerlines, tell vertical risers from horizontal runs,
 * snap one pipe into line with another, and draw detail, model and circle lines. The riser tests
 * compare the plan coordinates of a curve's two endpoints. PipeAlignment uses them to choose riser
 * or horizontal alignment, and both of those move the second pipe. Every method that writes to the
 * document needs the caller's Revit transaction to be open.
 */
using System;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System.Collections.Generic;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        /// <summary>
        /// Swaps the old instance for the new instance's type, keeping the old instance's point. If
        /// both families share a category, the type is first changed in place. When that throws, or
        /// when the categories differ, the old instance is deleted and a new one is placed. The
        /// placement kind follows the new instance: unhosted and view-specific goes in the active
        /// view, unhosted otherwise is non-structural, and hosted uses the old host. If the new
        /// instance is hosted but the old one had none, the old instance is deleted and nothing
        /// replaces it.
        /// </summary>
        public static void FamilyInstanceReplace(Document doc, FamilyInstance oldFamilyInstance, FamilyInstance newFamilyInstance)
        {
            // Host and point are read before any deletion, because the old element can no longer
            // be read once DeleteElement has run. The old instance must be point-based, since its
            // Location is cast to LocationPoint.
            Element host = null;
            if (oldFamilyInstance.Host != null)
            {
                host = oldFamilyInstance.Host;
            }
            XYZ xyz = (oldFamilyInstance.Location as LocationPoint).Point;
            if (oldFamilyInstance.Symbol.Family.Category == newFamilyInstance.Symbol.Family.Category)
            {
                try
                {
                    // An in-place type change keeps the element's id and parameters. The
                    // delete-and-create path below produces a new element instead.
                    oldFamilyInstance.Symbol = newFamilyInstance.Symbol;
                }
                catch
                {
                    doc.DeleteElement(oldFamilyInstance);
                    UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
                    if (newFamilyInstance.Host == null)
                    {
                        if (newFamilyInstance.ViewSpecific)
                        {
                            doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, doc.ActiveView);
                        }
                        else
                        {
                            doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, StructuralType.NonStructural);
                        }
                    }
                    else
                    {
                        if (host != null)
                        {
                            doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, host, StructuralType.NonStructural);
                        }
                    }
                }
            }
            else
            {
                doc.DeleteElement(oldFamilyInstance);
                UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
                if (newFamilyInstance.Host == null)
                {
                    if (newFamilyInstance.ViewSpecific)
                    {
                        doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, doc.ActiveView);
                    }
                    else
                    {
                        doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, StructuralType.NonStructural);
                    }
                }
                else
                {
                    if (host != null)
                    {
                        doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, host, StructuralType.NonStructural);
                    }
                }
            }
            // Runs on every path, so the document is regenerated after either the type change or
            // the recreation.
            doc.Regenerate();
        }

        /// <summary>
        /// Differs from FamilyInstanceReplace in its gate. It acts only when the family names
        /// differ and the two instances are not at almost the same point; otherwise it returns at
        /// once without regenerating. It never tries an in-place type change, and istrue plays no
        /// part in the result.
        /// </summary>
        public static void FamilyInstanceReplaces(Document doc, FamilyInstance oldFamilyInstance, FamilyInstance newFamilyInstance, bool istrue)
        {
            Element host = null;
            if (oldFamilyInstance.Host != null)
            {
                host = oldFamilyInstance.Host;
            }
            XYZ xyz = (oldFamilyInstance.Location as LocationPoint).Point;
            // The new instance must also be point-based here, since its location is compared with
            // the old one's.
            XYZ newxyz = (newFamilyInstance.Location as LocationPoint).Point;
            if (oldFamilyInstance.Symbol.Family.Name != newFamilyInstance.Symbol.Family.Name && !xyz.IsAlmostEqualTo(newxyz))
            {
                doc.DeleteElement(oldFamilyInstance);
            }
            else
            {
                return;
            }
            UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
            if (newFamilyInstance.Host == null)
            {
                if (newFamilyInstance.ViewSpecific)
                {
                    doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, doc.ActiveView);
                }
                else
                {
                    doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, StructuralType.NonStructural);
                }
            }
            else
            {
                if (host != null)
                {
                    doc.Create.NewFamilyInstance(xyz, newFamilyInstance.Symbol, host, StructuralType.NonStructural);
                }
            }
            doc.Regenerate();
        }

        /// <summary>
        /// Trims or extends the pipe so that the endpoint nearer xyz moves onto xyz while the
        /// farther endpoint stays put. The same pipe object is returned. For example, with ends
        /// (0,0,0) and (10,0,0) and xyz at (3,0,0), the start is nearer, so the new line runs from
        /// (10,0,0) to (3,0,0). If xyz is the same distance from both ends, the curve is left
        /// unchanged.
        /// </summary>
        public static Pipe getNewPipe(Pipe pipe, XYZ xyz, Document doc)
        {
            Pipe pipe1 = null;
            LocationCurve lc = pipe.Location as LocationCurve;
            Line l = (pipe.Location as LocationCurve).Curve as Line;
            XYZ startpoint = l.GetHYEndPoint(0);
            XYZ endpoint = l.GetHYEndPoint(1);
            // 判断相交点是否在连接的点
            if (startpoint.DistanceTo(xyz) < endpoint.DistanceTo(xyz))//点在连接点的最右边
            {
                Line line = doc.CreatHYLine(endpoint, xyz);
                lc.Curve = line;
            }
            else if (startpoint.DistanceTo(xyz) > endpoint.DistanceTo(xyz))//点在连接点的最左边
            {
                Line line = doc.CreatHYLine(startpoint, xyz);
                lc.Curve = line;
            }
            return pipe1 = pipe;
        }


        /// <summary>
        /// Activates the symbol and places an unhosted non-structural instance at xyz. It
        /// regenerates, then rotates the instance by angle through HYRotateFamilyInstance.
        /// </summary>
        public static FamilyInstance LayFamilySymbol(Document doc, XYZ xyz, FamilySymbol familySymbol, double angle)
        {
            FamilyInstance familyInstance = null;
            UnifiedModified.ActivateFamilySymbol(familySymbol);
            familyInstance = doc.Create.NewFamilyInstance(xyz, familySymbol, StructuralType.NonStructural);
            // Regeneration comes before the rotation, so the rotation works on the instance in its
            // regenerated state.
            doc.Regenerate();
            HYRotateFamilyInstance hyRotateFamilyInstance = new HYRotateFamilyInstance();
            hyRotateFamilyInstance.RotateElem(doc, familyInstance, angle);
            return familyInstance;
        }

        /// <summary>
        /// Same as the overload above, except the instance is placed on the given level.
        /// </summary>
        public static FamilyInstance LayFamilySymbol(Document doc, XYZ xyz, FamilySymbol familySymbol, Level level, double angle)
        {
            FamilyInstance familyInstance = null;
            UnifiedModified.ActivateFamilySymbol(familySymbol);
            familyInstance = doc.Create.NewFamilyInstance(xyz, familySymbol, level, StructuralType.NonStructural);
            doc.Regenerate();
            HYRotateFamilyInstance hyRotateFamilyInstance = new HYRotateFamilyInstance();
            hyRotateFamilyInstance.RotateElem(doc, familyInstance, angle);
            return familyInstance;
        }
        /// <summary>
        /// 是否是立管
        /// </summary>
        /// <param name="pipe1"></param>
        /// <returns></returns>
        public static bool isRiserPiping(Element pipe1)
        {
            // Elements without a LocationCurve, such as point-based instances, return false here
            // rather than throwing. The XY tolerance is 0.001 and the rise must exceed 0.005, in
            // Revit internal units. These are looser than the 0.0001 and 0.015 used by the typed
            // checks below.
            bool isOrNORiserPipe = false;
            if (pipe1.Location is LocationCurve)
            {
                XYZ startPnt = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(0);
                XYZ endPnt = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(1);
                if (Math.Abs(startPnt.X - endPnt.X) < 0.001 && Math.Abs(startPnt.Y - endPnt.Y) < 0.001
                 && Math.Abs(startPnt.Z - endPnt.Z) > 0.005)
                {
                    isOrNORiserPipe = true;
                }
            }
            return isOrNORiserPipe;
        }


        /// <summary>
        /// 水管
        /// </summary>
        public static bool isRiserPipe(Pipe pipe1)
        {
            bool isOrNORiserPipe = false;
            // A riser here means both ends share plan X and Y within 0.0001 and differ in height
            // by more than 0.015. For example, (1, 2, 0) to (1.00005, 2, 3) passes. The pipe must
            // have a LocationCurve, because the cast result is used directly.
            XYZ startPnt = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPnt = (pipe1.Location as LocationCurve).Curve.GetHYEndPoint(1);
            if (Math.Abs(startPnt.X - endPnt.X) < 0.0001 && Math.Abs(startPnt.Y - endPnt.Y) < 0.0001 && Math.Abs(startPnt.Z - endPnt.Z) > 0.015)
            {
                isOrNORiserPipe = true;
            }
            return isOrNORiserPipe;
        }

        /// <summary>
        /// 是否是立桥架
        /// </summary>
        /// <param name="cableTray"></param>
        /// <returns></returns>
        public static bool isRiserCableTray(CableTray cableTray)
        {
            bool isOrNORiserCableTray = false;
            // Uses the same tolerances as isRiserPipe: a plan offset under 0.0001 on each axis and
            // a height difference over 0.015.
            XYZ startPnt = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPnt = (cableTray.Location as LocationCurve).Curve.GetHYEndPoint(1);
            if (Math.Abs(startPnt.X - endPnt.X) < 0.0001 && Math.Abs(startPnt.Y - endPnt.Y) < 0.0001 && Math.Abs(startPnt.Z - endPnt.Z) > 0.015)
            {
                isOrNORiserCableTray = true;
            }
            return isOrNORiserCableTray;
        }

        /// <summary>
        /// 是否是立管
        /// </summary>
        /// <param name="conduit"></param>
        /// <returns></returns>
        public static bool isRiserConduit(Conduit conduit)
        {
            bool isOrNORiserConduit = false;
            // Uses the same tolerances as isRiserPipe, applied to the conduit's location curve.
            XYZ startPnt = (conduit.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPnt = (conduit.Location as LocationCurve).Curve.GetHYEndPoint(1);
            if (Math.Abs(startPnt.X - endPnt.X) < 0.0001 && Math.Abs(startPnt.Y - endPnt.Y) < 0.0001 && Math.Abs(startPnt.Z - endPnt.Z) > 0.015)
            {
                isOrNORiserConduit = true;
            }
            return isOrNORiserConduit;
        }

        /// <summary>
        /// 是否是立风管
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static bool IsRiserDuct(Duct duct)
        {
            bool isOrNORiserConduit = false;
            // Uses the same tolerances as isRiserPipe, applied to the duct's location curve.
            XYZ startPnt = (duct.Location as LocationCurve).Curve.GetHYEndPoint(0);
            XYZ endPnt = (duct.Location as LocationCurve).Curve.GetHYEndPoint(1);
            if (Math.Abs(startPnt.X - endPnt.X) < 0.0001 && Math.Abs(startPnt.Y - endPnt.Y) < 0.0001 && Math.Abs(startPnt.Z - endPnt.Z) > 0.015)
            {
                isOrNORiserConduit = true;
            }
            return isOrNORiserConduit;
        }

        /// <summary>
        /// 判断两个管道，一个是立管，另一个不是立管时，返回有序的List
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <returns></returns>
        public List<Pipe> TwoPipesOneisRightAndOneIsNot(Pipe pipe1, Pipe pipe2)
        {
            // The riser always comes first. If both pipes are risers or neither is, no branch
            // matches and the list comes back empty, so callers must check the count before
            // indexing.
            List<Pipe> PipeList = new List<Pipe>();
            if (isRiserPipe(pipe1) && !isRiserPipe(pipe2))
            {
                PipeList.Add(pipe1);
                PipeList.Add(pipe2);
            } 
            else if (isRiserPipe(pipe2) && !isRiserPipe(pipe1))
            {
                PipeList.Add(pipe2);
                PipeList.Add(pipe1);
            }
            return PipeList;
        }
        /// <summary>
        /// 用两个管道看起来在一条直线上
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <returns></returns>
        public static bool PipeAlignment(Pipe pipe1, Pipe pipe2, double distanceRange)
        {
            // Dispatches on the riser test. Two risers return false with nothing moved. Two
            // horizontal pipes go to HorizontalPipeAlignment, and a mixed pair goes to
            // RiserPipeAlignment. Any exception thrown inside becomes false, so a failed alignment
            // cannot be told apart from a declined one.
            bool result = false;
            try
            {
                Document doc = pipe1.Document;
                if (isRiserPipe(pipe1) && isRiserPipe(pipe2))
                {
                    return false;
                }
                else if (!isRiserPipe(pipe1) && !isRiserPipe(pipe2))
                {
                    result = HorizontalPipeAlignment(pipe1, pipe2, doc);
                }
                else
                {
                    result = RiserPipeAlignment(pipe1, pipe2, distanceRange);
                }
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 立管对齐
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <returns></returns>
        private static bool RiserPipeAlignment(Pipe pipe1, Pipe pipe2, double distanceRange)
        {
            // Expects exactly one of the two pipes to be a riser, which PipeAlignment guarantees.
            // GetDLineP receives the riser's endpoints first and the other pipe's second. dis is
            // the plan distance from the returned point to the riser's axis at that point's
            // height.
            LocationCurve lc1 = pipe1.Location as LocationCurve;
            LocationCurve lc2 = pipe2.Location as LocationCurve;
            Line l1 = lc1.Curve as Line;
            Line l2 = lc2.Curve as Line;
            XYZ beign1 = l1.GetHYEndPoint(0);
            XYZ end1 = l1.GetHYEndPoint(1);
            XYZ begin2 = l2.GetHYEndPoint(0);
            XYZ end2 = l2.GetHYEndPoint(1);
            bool treuOrFalse = false;
            if (isRiserPipe(pipe1))
            {
                XYZ DPoint = GetDLineP(beign1, end1, begin2, end2);
                double dis = DPoint.DistanceTo(new XYZ(beign1.X, beign1.Y, DPoint.Z));
                // A distanceRange of 0 means no limit. Otherwise the move happens only when the
                // pipes are closer than distanceRange.
                if (distanceRange > dis || distanceRange == 0)
                {
                    LocationCurve pipe2Lc = pipe2.Location as LocationCurve;
                    // When pipe1 is the riser, the vector points from DPoint toward the riser
                    // axis, so pipe2 (the horizontal pipe) slides onto the axis.
                    XYZ xxyz = new XYZ(beign1.X, beign1.Y, DPoint.Z) - DPoint;
                    pipe2Lc.Move(dis * xxyz.Normalize());
                    treuOrFalse = true;
                }
            }
            else
            {
                XYZ DPoint = GetDLineP(begin2, end2, beign1, end1);
                double dis = DPoint.DistanceTo(new XYZ(begin2.X, begin2.Y, DPoint.Z));
                if (distanceRange > dis || distanceRange == 0)
                {
                    LocationCurve pipe2Lc = pipe2.Location as LocationCurve;
                    // When pipe2 is the riser, the vector is reversed, pointing from the riser
                    // axis toward DPoint. Again pipe2, now the riser, is the one moved, by the
                    // same distance dis.
                    XYZ xxyz = DPoint - new XYZ(begin2.X, begin2.Y, DPoint.Z);
                    pipe2Lc.Move(dis * xxyz.Normalize());
                    treuOrFalse = true;
                }
            }
            return treuOrFalse;
        }
        /// <summary>
        /// 水邻管
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <returns></returns>
        private static bool HorizontalPipeAlignment(Pipe pipe1, Pipe pipe2, Document doc)
        {
            // Moves pipe2 in plan onto pipe1's line, then redraws it so its height follows pipe1's
            // slope. It returns true when no exception occurs, including when pipe2 has no
            // LocationCurve and so was not reshaped.
            bool result = false;
            try
            {
                HYPiping<Pipe> piping1 = new HYPiping<Pipe>(pipe1);
                HYPiping<Pipe> piping2 = new HYPiping<Pipe>(pipe2);
                double oldOrinialSize1 = pipe1.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                double oldOrinialSize2 = pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                // Diameters differing by more than 0.05 internal units stop the alignment before
                // anything is moved.
                if (Math.Abs(oldOrinialSize1 - oldOrinialSize2) > 0.05)
                {
                    return false;
                }
                double distance = piping1.GetXYDistance(piping2.Piping);
                XYZ vector = piping1.GetXYVector(piping2.Piping);
                LocationCurve location = piping2.Piping.Location as LocationCurve;
                if (location != null)
                {
                    // The plan shift distance × vector comes from the HYPiping helpers and is
                    // applied to pipe2 before its connector origins are read. The points below
                    // therefore use pipe2's shifted position.
                    location.Move(distance * vector);
                    XYZ startOther = piping1.GetCloseConnector(piping2.StartConnector.Origin, false).Origin;
                    XYZ startOtherDistance = piping1.GetDistanceConnector(piping2.StartConnector.Origin).Origin;
                    XYZ endOther = piping2.GetCloseConnector(piping1.StartConnector.Origin, false).Origin;
                    XYZ endOtherDistance = piping2.GetDistanceConnector(piping1.StartConnector.Origin).Origin;
                    // Linear interpolation along pipe1: the rise between its two connector points
                    // is divided by their separation, then scaled by the distance from
                    // startOtherDistance. For example, a rise of 0.2 over 4 at a distance of 2
                    // gives startOtherDistance.Z + 0.1.
                    double testLine1Z = (startOther.Z - startOtherDistance.Z) * startOtherDistance.DistanceTo(endOther) / startOther.DistanceTo(startOtherDistance) + startOtherDistance.Z;
                    double testLine2Z = (startOther.Z - startOtherDistance.Z) * startOtherDistance.DistanceTo(endOtherDistance) / startOther.DistanceTo(startOtherDistance) + startOtherDistance.Z;
                    XYZ testLinePoint1 = new XYZ(endOther.X, endOther.Y, testLine1Z);
                    XYZ testLinePoint2 = new XYZ(endOtherDistance.X, endOtherDistance.Y, testLine2Z);
                    Line testLine = Line.CreateBound(testLinePoint1, testLinePoint2);
                    location.Curve = testLine;
                }
                // The two moves cancel exactly, so pipe2's net position is unchanged. Both must
                // stay together.
                ElementTransformUtils.MoveElement(doc, pipe2.Id, new XYZ(0.00001, 0.00001, 0.00001));
                ElementTransformUtils.MoveElement(doc, pipe2.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
                result = true;
            }
            catch (Exception)
            {
                return false;
            }
            return result;
        }
        /// <summary>
        /// 求两个点的直线距离
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static double DistanceTwoXYZ(XYZ xyz1, XYZ xyz2)
        {
            // Returns the 3D straight-line distance, so a height difference counts too.
            double distance = 0;
            distance = xyz1.DistanceTo(xyz2);
            return distance;
        }

        /// <summary>
        /// 根据投影于XY平面的逆时针二维方向向量求垂直与该向量往右的方向向量
        /// </summary>
        /// <param name="hVector"></param>
        /// <returns></returns>
        public static XYZ GetVectorByHorizontal(XYZ hVector)
        {
            // Crossing Z with the input turns it 90° counterclockwise in plan: (x, y, z) becomes
            // (-y, x, 0). For example, (1,0,0) gives (0,1,0). Any Z in the input is dropped, and
            // the length equals the input's horizontal length.
            XYZ resultVector = new XYZ();
            XYZ noZVector = new XYZ(0, 0, 1);
            resultVector = noZVector.CrossProduct(hVector);
            return resultVector;
        }

        /// <summary>
        /// 根据起点终点和距离得到延长线上一点
        /// </summary>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static XYZ GetXYZByDistance(XYZ startXYZ, XYZ endXYZ, double distance)
        {
            // The point lies beyond endXYZ along the start-to-end direction. For example, start
            // (0,0,0), end (2,0,0) and distance 1 give (3,0,0). A negative distance steps back
            // toward the start.
            XYZ dirVector = (endXYZ - startXYZ).Normalize();
            XYZ resultXYZ = endXYZ + distance * dirVector;
            return resultXYZ;
        }
        /// <summary>
        /// 根据起点终点画详图线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="sPoint"></param>
        /// <param name="ePoint"></param>
        public static void DrawDetailLine(Document doc, View view, XYZ sPoint, XYZ ePoint)
        {
            // The detail line is created in the given view and not returned to the caller.
            Curve lin = doc.CreatHYLine(sPoint, ePoint);
            DetailLine line = doc.Create.NewDetailCurve(view, lin) as DetailLine;
        }

        /// <summary>
        /// 在定位点画一个圆
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="originPoint"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static DetailCurve DrawRangLine(Document doc, XYZ originPoint, double radius)
        {
            // Draws a full circle from 0 to 2π in the plane spanned by BasisX and BasisY, as a
            // detail curve in the active view. The active view must accept detail curves.
            View view = doc.ActiveView;
            double start = 0;
            double end = Math.PI * 2;
            Arc arc = doc.CreatHYArc(originPoint, radius, start, end, XYZ.BasisX, XYZ.BasisY);
            Curve newCurve = arc;
            DetailCurve newOneDetailLine = doc.Create.NewDetailCurve(view, newCurve);
            return newOneDetailLine;
        }

        /// <summary>
        /// 在给定草图平面绘制模型线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curve"></param>
        /// <param name="sketchPlane"></param>
        /// <returns></returns>
        public static ModelLine DrawModelLine(Document doc, Curve curve, SketchPlane sketchPlane)
        {
            // The result is null if the created model curve is not a ModelLine.
            ModelLine newOneModelLine = doc.Create.NewModelCurve(curve, sketchPlane) as ModelLine;
            return newOneModelLine;
        }

        /// <summary>
        /// 在给定的草图平面绘制模型线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="sketchPlane"></param>
        /// <returns></returns>
        public static ModelLine DrawModelLine(Document doc, XYZ ptStart, XYZ ptEnd, SketchPlane sketchPlane)
        {
            // Builds a bounded curve between the two points and passes it to the Curve overload.
            Curve curve = ptStart.HYGetBound(ptEnd);
            return DrawModelLine(doc, curve, sketchPlane);
        }

        public static Connector GetConnectConnector(Connector connector)
        {
            // Returns the first connector in AllRefs that belongs to a different element and is of
            // type End, Curve or Physical. End, Curve and Physical are treated alike, so the order
            // of AllRefs decides which one wins. An unconnected connector, or one with no such
            // partner, gives null.
            Connector connectedConnector = null;
            if (connector.IsConnected)
            {
                ConnectorSet connectorSet = connector.AllRefs;
                ConnectorSetIterator cseter = connectorSet.ForwardIterator();
                while (cseter.MoveNext())
                {
                    Connector currentConnector = cseter.Current as Connector;
                    if (currentConnector != null)
                    {
                        // Skips references back to the connector's own element, comparing owners
                        // by UniqueId.
                        if (currentConnector.Owner.UniqueId == connector.Owner.UniqueId)
                        { continue; }
                        if (currentConnector.ConnectorType == ConnectorType.End || currentConnector.ConnectorType == ConnectorType.Curve)
                        {
                            connectedConnector = currentConnector;
                            break;
                        }
                        if (currentConnector.ConnectorType == ConnectorType.Physical)
                        {
                            connectedConnector = currentConnector;
                            break;
                        }
                    }
                    else
                    {

                        continue;
                    }
                }
            }
            return connectedConnector;
        }

        public static ConnectorSet GetConnectors(Element element)
        {
            // Connectors come from the MEP model of a family instance, from an MEP system, or from
            // an MEP curve such as a pipe or duct. Any other element gives null, as does a null
            // element.
            if (element == null) return null;

            FamilyInstance fitting = element as FamilyInstance;
            if (fitting != null && fitting.MEPModel != null)
            {
                return fitting.MEPModel.ConnectorManager.Connectors;
            }

            MEPSystem system = element as MEPSystem;
            if (system != null)
            {
                return system.ConnectorManager.Connectors;
            }

            MEPCurve curve = element as MEPCurve;
            if (curve != null)
            {
                return curve.ConnectorManager.Connectors;
            }

            return null;
        }
        public static void UpdateFitByPipe(Element pipe)
        {
            // Walks each connector of a pipe and, for each connected neighbour, brings the
            // neighbour connector's radius to half the pipe's diameter. Non-pipe elements are
            // ignored. A tee neighbour also sets the pipe type's fitting rule at index 2 to that
            // tee's symbol, under a fixed name.
            if (pipe is Pipe)
            {
                Parameter parameter = pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                ConnectorSet connectors = GetConnectors(pipe);
                if (connectors == null)
                {
                    return;
                }
                ConnectorSetIterator connectorIter = connectors.ForwardIterator();
                while (connectorIter.MoveNext())
                {
                    Connector conn = connectorIter.Current as Connector;
                    if (conn.IsConnected)
                    {
                        Connector connectConnector = GetConnectConnector(conn);
                        if (connectConnector == null) continue;
                        FamilyInstance familyFitting = connectConnector.Owner as FamilyInstance;
                        if (familyFitting == null)
                        {
                            // break stops the whole loop, so connectors after one whose neighbour
                            // is not a family instance are never processed.
                            break;
                        }
                        Autodesk.Revit.DB.Mechanical.MechanicalFitting mechanicalFitting = familyFitting.MEPModel as Autodesk.Revit.DB.Mechanical.MechanicalFitting;
                        if (mechanicalFitting != null && mechanicalFitting.PartType == PartType.Tee)
                        {
                            Pipe currentPipe = pipe as Pipe;
                            if (currentPipe == null)
                            {
                                break;
                            }
                            PipeType currentType = currentPipe.PipeType;
                            // The existing rule at index 2 is cleared before the tee's symbol is
                            // set.
                            UnifiedModified.ClearSegmentFitting(currentType, 2);
                            UnifiedModified.SetSegmentFitting(currentType, 2, familyFitting.Symbol.Id, "鸿业三通");

                        }
                        if (mechanicalFitting != null && mechanicalFitting.PartType == PartType.SpudPerpendicular)
                        {
                            // A perpendicular spud neighbour also ends the loop before any radius
                            // change.
                            break;
                        }
                        if (connectConnector != null)
                        {
                            //新方法更新首通
                            Element ele = connectConnector.Owner;

                            // Tees fall through to here as well. As pipe fittings, they get their
                            // connector radius updated after the type rule is set.
                            BuiltInCategory builtInCategory = (BuiltInCategory)ele.Category.Id.IntegerValue;
                            //大小头更新
                            if (builtInCategory == BuiltInCategory.OST_PipeFitting || builtInCategory == BuiltInCategory.OST_PipeCurves
                                || builtInCategory == BuiltInCategory.OST_PipeAccessory)
                            {
                                // The pipe's diameter parameter is halved to match the radius the
                                // connector expects.
                                connectConnector.Radius = parameter.AsDouble() / 2;
                            }
                        }
                    }
                }
            }
        }

        public static IList<XYZ> GetElementEndPoint(Element elem)
        {
            // Returns the two curve endpoints flattened to Z = 0, start first. The element must
            // have a LocationCurve.
            IList<XYZ> resultPoint = new List<XYZ>();
            LocationCurve linByDuct = elem.Location as LocationCurve;
            XYZ sPointDuct = linByDuct.Curve.GetHYEndPoint(0);
            XYZ ePointDuct = linByDuct.Curve.GetHYEndPoint(1);
            resultPoint.Insert(0, new XYZ(sPointDuct.X, sPointDuct.Y, 0));
            resultPoint.Insert(1, new XYZ(ePointDuct.X, ePointDuct.Y, 0));
            return resultPoint;
        }

        /// <summary>
        /// 将起点和终点按照相交点排序
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="intersectionPnt"></param>
        /// <returns></returns>
        public static IList<XYZ> OrderPipePoint(Pipe pipe, XYZ intersectionPnt)
        {
            IList<XYZ> resultPoint = new List<XYZ>();
            // Takes the endpoints from GetElementCurve(pipe, 0) and (pipe, 1) as start and end.
            XYZ sPnt = GetElementCurve(pipe, 0);
            XYZ ePnt = GetElementCurve(pipe, 1);
            XYZ tempXYZ = null;
            // Orders the result as far end first, near end second. For example, with ends
            // A=(0,0,0) and B=(10,0,0) and intersection (2,0,0), A is nearer, so the list is [B,
            // A]. On a tie no swap happens.
            if (intersectionPnt.DistanceTo(sPnt) < intersectionPnt.DistanceTo(ePnt))
            {
                tempXYZ = sPnt;
                sPnt = ePnt;
                ePnt = tempXYZ;
            }
            resultPoint.Insert(0, sPnt);
            resultPoint.Insert(1, ePnt);
            return resultPoint;
        }

        /// <summary>
        /// 管道坡度为0
        /// </summary>
        /// <param name="pipe"></param>
        public static void ChangePipeSlop(ref Pipe pipe, XYZ startPnt, XYZ endPnt)
        {
            // Replaces the pipe's centerline with a straight line between the two given points.
            // The slope follows whatever heights those points carry.
            LocationCurve lc1 = pipe.Location as LocationCurve;
            Document doc = pipe.Document;
            Line line1 = doc.CreatHYLine(startPnt, endPnt);
            lc1.Curve = line1;
        }

        /// <summary>
        /// 连接点应该按照近X,Y分离
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="point"></param>
        public static void ChangeDuctLine(ref Duct duct, XYZ point)
        {
            Document doc = duct.Document;
            LocationCurve lc = duct.Location as LocationCurve;
            XYZ st = lc.Curve.GetHYEndPoint(0);
            XYZ ed = lc.Curve.GetHYEndPoint(1);
            // Keeps the endpoint farther from point fixed and moves the other one to point. With
            // ends (0,0,0) and (6,0,0) and point (5,0,0), the line becomes (0,0,0) to (5,0,0). On
            // a tie the end is kept.
            XYZ nonPoint = point.DistanceTo(st) > point.DistanceTo(ed) ? st : ed;
            Line line = doc.CreatHYLine(nonPoint, point);
            lc.Curve = line;
            doc.Regenerate();
        }
        /// <summary>
        /// 直接画管道线
        /// </summary>
        /// <param name="pipe"></param>
        public static void ChangePipeSlop(ref Pipe pipe, Line line)
        {
            // The line is assigned directly, so it must be a bounded line acceptable to the pipe.
            LocationCurve lc = pipe.Location as LocationCurve;
            lc.Curve = line;
        }
        /// <summary>
        /// 已知起始点和终止快画出一条管段
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        /// <returns></returns>
        public static Line GetPipeLine(Document doc, XYZ startPnt, XYZ endPnt, XYZ intersectionPnt)
        {
            Line line = null;
            // Both ends are flattened to Z = 0, so tempDis and tempDis1 are plan distances only.
            XYZ tempSPnt = new XYZ(startPnt.X, startPnt.Y, 0);
            XYZ tempEPnt = new XYZ(endPnt.X, endPnt.Y, 0);
            double tempDis = tempSPnt.DistanceTo(tempEPnt);
            double tempDis1 = new XYZ(intersectionPnt.X, intersectionPnt.Y, 0).DistanceTo(tempSPnt);
            double tempHei = intersectionPnt.Z - startPnt.Z;
            // The rise from start to intersection is scaled over the full plan length. For
            // example, a rise of 0.2 over 4 across a length of 10 gives an end 0.5 above the
            // start. intersectionPnt is also flattened to Z = 0, so only its plan distance from
            // the start counts.
            double endHei = tempHei * tempDis / tempDis1;
            // The end keeps its plan position and takes a height extrapolated from the start.
            // startPnt itself is not changed.
            endPnt = new XYZ(endPnt.X, endPnt.Y, startPnt.Z + endHei);
            line = doc.CreatHYLine(startPnt, endPnt);
            return line;
        }
    }
}
