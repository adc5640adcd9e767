/*
 * Sorts the document's walls into outer or inner walls by matching them against room boundaries.
 * Search first builds temporary rooms: inside a transaction it deletes the existing rooms and
 * places a room in each unplaced plan circuit of every level. It records each room's wall boundary
 * segments, then rolls back. Next it turns each line or arc wall into a WallData that holds its
 * location curve and two curves offset by half the wall width. Each boundary segment is tested
 * against the offset curves of its own wall, setting FindedPositive or FindedNegative on overlap.
 * WallData.IsOutWall then decides which walls are returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using NSGeometry;

namespace WallOperator
{
    /// <summary>
    /// 内外墙搜索
    /// </summary>
    public class WallSearchManager
    {
        /// <summary>
        /// This field is kept for its Application, which Geometry.OffsetArc needs when offsetting
        /// arc walls.
        /// </summary>
        private ExternalCommandData m_Revit;
        private Document m_doc;

        public WallSearchManager(ExternalCommandData cmdData, Document doc)
        {
            m_Revit = cmdData;
            m_doc = doc;
        }

        /// <summary>
        /// Returns false if collecting room data threw. Results are appended to wallDataList, so
        /// the caller must pass a non-null list, and any earlier entries stay.
        /// </summary>
        public bool Search(bool searchOutWall, ref List<WallData> wallDataList)
        {
            List<RoomData> roomDataList = new List<RoomData>();
            if (!GetRoomDataInfos(ref roomDataList))
            {
                return false;
            }

            List<WallData> allWallDataList = new List<WallData>();
            if (!GetWallDataInfos(ref allWallDataList))
            {
                return false;
            }

            return Search(roomDataList, allWallDataList, searchOutWall, ref wallDataList);
        }

        private bool GetRoomDataInfos(ref List<RoomData> roomDataList)
        {
            Transaction trans = null;
            try
            {
                Document doc = m_doc;
                // Rooms are deleted and recreated only inside this transaction. It is rolled back
                // on success and on error, so the model's rooms are left as they were, and the
                // RoomData list is built before the rollback.
                trans = new Transaction(doc);
                trans.Start("get room data");
                RemoveRooms();
                roomDataList = Create2ndGetRoomDataInfos();
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                    trans.RollBack();
                return true;
            }
            catch (Exception ex)
            {
                // Any error is shown to the user in a message box, and Search then stops with
                // false.
                MessageBox.Show(ex.Message);
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                    trans.RollBack();
                return false;
            }
        }

        private void RemoveRooms()
        {
            // Areas and spaces also pass the SpatialElement filter; only Room instances are
            // deleted.
            FilteredElementCollector collector = new FilteredElementCollector(m_doc).OfClass(typeof(SpatialElement));
            List<ElementId> roomIds = new List<ElementId>();
            foreach (Element element in collector)
            {
                SpatialElement spatialElement = element as SpatialElement;
                Room room = spatialElement as Room;
                if (room == null)
                {
                    continue;
                }
                roomIds.Add(room.Id);
            }
            m_doc.Delete(roomIds);
        }

        private List<RoomData> Create2ndGetRoomDataInfos()
        {
            Document doc = m_doc;
            List<RoomData> roomDataList = new List<RoomData>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Every level in the document is visited, and rooms are built from that level's plan
            // topology.
            collector.OfClass(typeof(Level)).OfCategory(BuiltInCategory.OST_Levels);
            foreach (Element element in collector)
            {
                Level level = element as Level;

                // 面积下限：1平方米
                double minArea = 3.2808398950131235;
                // There are 3.2808398950131235 feet in a metre, and Revit measures areas in square
                // feet, so squaring gives about 10.764, the one-square-metre threshold; smaller
                // circuits get no room.
                minArea *= minArea;
                SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();
                PlanTopology topology = doc.get_PlanTopology(level);
                foreach (PlanCircuit circuit in topology.Circuits)
                {
                    // Circuits that still hold a room are skipped, so no circuit gets a second
                    // room.
                    if (circuit.IsRoomLocated)
                    {
                        continue;
                    }
                    if (Geometry.LessThan(circuit.Area, minArea))
                    {
                        continue;
                    }

                    // With a null room argument, a new room is created in the circuit; it lasts
                    // only until the rollback in GetRoomDataInfos.
                    Room room = doc.Create.NewRoom((Room)null, circuit);
                    List<RoomData.BoundingSegment> segmentList = new List<RoomData.BoundingSegment>();
                    IList<IList<BoundarySegment>> boundaries = room.GetBoundarySegments(options);
                    foreach (IList<BoundarySegment> boundary in boundaries)
                    {
                        foreach (BoundarySegment segment in boundary)
                        {
                            ElementId wallId = segment.ElementId;
                            if (wallId == null)
                            {
                                continue;
                            }
                            Element boundaryElement = doc.GetElement(wallId);
                            // This is an exact runtime type test, so only elements whose type is
                            // Wall count, and segments bounded by anything else are skipped.
                            if (boundaryElement == null || boundaryElement.GetType() != typeof(Wall))
                            {
                                continue;
                            }
                            Curve curve = segment.GetCurve();
                            EdgeInfo edge = new EdgeInfo(curve, false);
                            RoomData.BoundingSegment boundingSegment = new RoomData.BoundingSegment(edge, wallId);
                            segmentList.Add(boundingSegment);
                        }
                    }
                    // A RoomData is added even when no wall segment was kept, giving it an empty
                    // list.
                    RoomData roomData = new RoomData(segmentList);
                    roomDataList.Add(roomData);
                }
            }
            return roomDataList;
        }

        private bool GetWallDataInfos(ref List<WallData> wallDataList)
        {
            // Every wall is tried. GetWallData returns null for walls on other curves, and those
            // walls are left out, so this method always reports true.
            FilteredElementCollector collector = new FilteredElementCollector(m_doc).OfClass(typeof(Wall)).OfCategory(BuiltInCategory.OST_Walls);
            foreach (Element element in collector)
            {
                Wall wall = element as Wall;
                if (wall == null)
                {
                    continue;
                }
                WallData wallData = GetWallData(wall);
                if (wallData == null)
                {
                    continue;
                }
                wallDataList.Add(wallData);
            }
            return true;
        }

        private WallData GetWallData(Wall wall)
        {
            // Each face curve is the location curve offset by half the width both ways; a 0.5 foot
            // wall gives offsets of +0.25 and -0.25.
            double halfWidth = wall.Width / 2;
            LocationCurve location = wall.Location as LocationCurve;
            Curve curve = location.Curve;
            if (curve.GetType() == typeof(Line))
            {
                Line line = curve as Line;
                Line positiveLine = Geometry.OffsetLine(line, halfWidth);
                EdgeInfo positiveEdge = new EdgeInfo(positiveLine, false);
                Line negativeLine = Geometry.OffsetLine(line, -halfWidth);
                EdgeInfo negativeEdge = new EdgeInfo(negativeLine, false);
                EdgeInfo centerEdge = new EdgeInfo(line, false);
                return new WallData(positiveEdge, negativeEdge, centerEdge, wall.Id);
            }
            else if (curve.GetType() == typeof(Arc))
            {
                Arc arc = curve as Arc;
                Arc positiveArc = Geometry.OffsetArc(m_Revit.Application.Application, arc, halfWidth);
                EdgeInfo positiveEdge = new EdgeInfo(positiveArc, false);
                Arc negativeArc = Geometry.OffsetArc(m_Revit.Application.Application, arc, -halfWidth);
                EdgeInfo negativeEdge = new EdgeInfo(negativeArc, false);
                EdgeInfo centerEdge = new EdgeInfo(arc, false);
                return new WallData(positiveEdge, negativeEdge, centerEdge, wall.Id);
            }
            // Walls on curves other than lines and arcs give null, and such walls are left out of
            // the list; callers iterate the list expecting WallData.
            return null;
        }

        private bool Search(List<RoomData> roomDataList, List<WallData> allWallDataList, bool searchOutWall, ref List<WallData> wallDataList)
        {
            // Every boundary segment of every room is checked against every wall, so the work
            // grows with rooms times segments times walls; only segments whose wall id matches
            // change anything.
            foreach (RoomData roomData in roomDataList)
            {
                List<RoomData.BoundingSegment> segmentList = roomData.WallSegmentList;
                foreach (RoomData.BoundingSegment segment in segmentList)
                {
                    for (int i = 0; i < allWallDataList.Count; i++)
                    {
                        WallData wallData = allWallDataList[i];
                        Search(segment, ref wallData);
                        // The flags set on the local variable are written back into the list entry
                        // after each call.
                        allWallDataList[i].FindedPositive = wallData.FindedPositive;
                        allWallDataList[i].FindedNegative = wallData.FindedNegative;
                    }
                }
            }

            foreach (WallData wallData in allWallDataList)
            {
                // orientation starts as OWO_Two_Sided and is passed by reference to IsOutWall,
                // which may change it.
                WallData.OutWallOrientations orientation = WallData.OutWallOrientations.OWO_Two_Sided;
                if (searchOutWall)
                {
                    if (wallData.IsOutWall(ref orientation))
                    {
                        wallDataList.Add(wallData);
                    }
                }
                else
                {
                    // The inner-wall search keeps walls that IsOutWall rejects, except those it
                    // reports with orientation OWO_None.
                    if (!wallData.IsOutWall(ref orientation) && orientation != WallData.OutWallOrientations.OWO_None)
                    {
                        wallDataList.Add(wallData);
                    }
                }
            }
            return true;
        }

        private void Search(RoomData.BoundingSegment segment, ref WallData wallData)
        {
            // A segment only marks the wall it was taken from; every other wall returns untouched.
            if (segment.WallId.IntegerValue != wallData.Id.IntegerValue)
            {
                return;
            }

            // Both curves must be straight, or both must be arcs; a straight segment against an
            // arc wall, or the reverse, sets no flag.
            if (!segment.Curve.IsArc && !wallData.PositiveLine.IsArc)
            {
                EdgeInfo segmentEdge = segment.Curve;
                EdgeInfo positiveEdge = wallData.PositiveLine;
                XYZ overlapStart = null;
                XYZ overlapEnd = null;
                // Points are flattened to z = 0 first, so the test runs in plan; any result other
                // than _OT_None or _OT_Linked marks that side as found.
                Geometry.OverlapType overlapType = Geometry.IsOverlapOfTwoLine(Point2d(segmentEdge.StartPoint), Point2d(segmentEdge.EndPoint), Point2d(positiveEdge.StartPoint), Point2d(positiveEdge.EndPoint), ref overlapStart, ref overlapEnd, true, 1e-09);
                if (overlapType != Geometry.OverlapType._OT_None && overlapType != Geometry.OverlapType._OT_Linked)
                {
                    wallData.FindedPositive = true;
                }

                EdgeInfo negativeEdge = wallData.NegativeLine;
                overlapType = Geometry.IsOverlapOfTwoLine(Point2d(segmentEdge.StartPoint), Point2d(segmentEdge.EndPoint), Point2d(negativeEdge.StartPoint), Point2d(negativeEdge.EndPoint), ref overlapStart, ref overlapEnd, true, 1e-09);
                if (overlapType != Geometry.OverlapType._OT_None && overlapType != Geometry.OverlapType._OT_Linked)
                {
                    wallData.FindedNegative = true;
                }
            }
            else if (segment.Curve.IsArc && wallData.PositiveLine.IsArc)
            {
                EdgeInfo segmentEdge = segment.Curve;
                XYZ startPoint = segmentEdge.StartPoint;
                XYZ endPoint = segmentEdge.EndPoint;
                XYZ segmentCenter = null;
                // The segment's centre comes from its original end points and bulge, before those
                // points may be swapped below.
                Geometry.GetCenterWithBulge(startPoint, endPoint, segmentEdge.Bulge, ref segmentCenter);

                // 保证两段弧方向一致
                EdgeInfo positiveEdge = wallData.PositiveLine;
                // The swap happens only when the two bulge signs differ; a segment bulge that
                // Geometry.LessThan does not rate below 0, including 0, takes the else branch like
                // a positive one.
                if (Geometry.LessThan(segmentEdge.Bulge, 0))
                {
                    if (Geometry.GreaterThan(positiveEdge.Bulge, 0))
                    {
                        startPoint = segmentEdge.EndPoint;
                        endPoint = segmentEdge.StartPoint;
                    }
                }
                else
                {
                    if (Geometry.LessThan(positiveEdge.Bulge, 0))
                    {
                        startPoint = segmentEdge.EndPoint;
                        endPoint = segmentEdge.StartPoint;
                    }
                }

                XYZ wallCenter = null;
                // Only the positive face's centre is computed, and the negative face test below
                // uses it as well.
                Geometry.GetCenterWithBulge(positiveEdge.StartPoint, positiveEdge.EndPoint, positiveEdge.Bulge, ref wallCenter);
                XYZ overlapStart = null;
                XYZ overlapEnd = null;
                Geometry.OverlapType overlapType = Geometry.IsOverlapOfTwoArc(Point2d(startPoint), Point2d(endPoint), Point2d(segmentCenter), Point2d(positiveEdge.StartPoint), Point2d(positiveEdge.EndPoint), Point2d(wallCenter), ref overlapStart, ref overlapEnd);
                if (overlapType != Geometry.OverlapType._OT_None && overlapType != Geometry.OverlapType._OT_Linked)
                {
                    wallData.FindedPositive = true;
                }

                EdgeInfo negativeEdge = wallData.NegativeLine;
                overlapType = Geometry.IsOverlapOfTwoArc(Point2d(startPoint), Point2d(endPoint), Point2d(segmentCenter), Point2d(negativeEdge.StartPoint), Point2d(negativeEdge.EndPoint), Point2d(wallCenter), ref overlapStart, ref overlapEnd);
                if (overlapType != Geometry.OverlapType._OT_None && overlapType != Geometry.OverlapType._OT_Linked)
                {
                    wallData.FindedNegative = true;
                }
            }
        }

        private XYZ Point2d(XYZ pt)
        {
            // Keeps X and Y and sets Z to 0, so the overlap tests ignore height.
            return new XYZ(pt.X, pt.Y, 0);
        }
    }
}
