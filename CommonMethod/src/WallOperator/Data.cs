/*
 * Holds geometry for rooms and walls. RoomData keeps a room's boundary segments, and each segment
 * pairs an EdgeInfo curve with the id of its wall. WallData keeps a wall's positive and negative
 * face lines and its centre line, plus two flags that record which face has been found. The flags
 * can only be raised. IsOutWall and GetOrientation read them to classify the wall and to compute a
 * direction from the found face toward the other face. Linked tests whether two walls meet at a
 * centre-line endpoint.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NSGeometry;
using System;
using System.Collections.Generic;

namespace WallOperator
{
    public class RoomData
    {
        public class BoundingSegment
        {
            /// <summary>
            /// Copies references only, so the copy shares the same EdgeInfo and ElementId objects.
            /// </summary>
            public BoundingSegment(BoundingSegment rhs)
            {
                m_Curve = rhs.m_Curve;
                m_WallId = rhs.m_WallId;
            }

            public BoundingSegment(EdgeInfo curve, ElementId wallId)
            {
                m_Curve = curve;
                m_WallId = wallId;
            }

            private EdgeInfo m_Curve;
            private ElementId m_WallId;

            public EdgeInfo Curve { get { return m_Curve; } }
            public ElementId WallId { get { return m_WallId; } }
        }

        /// <summary>
        /// The list starts empty from its field initializer. Segments are added by reference, so
        /// both RoomData objects share the same BoundingSegment instances.
        /// </summary>
        public RoomData(RoomData rhs)
        {
            m_WallSegmentList.Clear();
            m_WallSegmentList.AddRange(rhs.WallSegmentList);
        }

        public RoomData(List<BoundingSegment> wallSegmentList)
        {
            m_WallSegmentList.Clear();
            m_WallSegmentList.AddRange(wallSegmentList);
        }

        public List<BoundingSegment> WallSegmentList { get { return m_WallSegmentList; } }
        private List<BoundingSegment> m_WallSegmentList = new List<BoundingSegment>();
    }

    public class WallData
    {
        public WallData(WallData rhs)
        {
            m_PositiveLine = rhs.m_PositiveLine;
            m_NegativeLine = rhs.m_NegativeLine;
            m_CenterLine = rhs.m_CenterLine;
            m_Id = rhs.m_Id;
        }

        public WallData(EdgeInfo positiveLine, EdgeInfo negativeLine, EdgeInfo centerLine, ElementId id)
        {
            m_PositiveLine = positiveLine;
            m_NegativeLine = negativeLine;
            m_CenterLine = centerLine;
            m_Id = id;
        }

        /// <summary>
        /// OWO_Two_Sided is the union of the other two flags: 1 | 2 = 3.
        /// </summary>
        public enum OutWallOrientations : uint
        {
            OWO_None = 0,
            OWO_Positive = 1,
            OWO_Negative = 2,
            OWO_Two_Sided = 3,
        }

        /// <summary>
        /// Only a wall with exactly one face found counts as outside. Both faces give
        /// OWO_Two_Sided, neither gives OWO_None, and both of those cases return false.
        /// </summary>
        public bool IsOutWall(ref OutWallOrientations orientations)
        {
            if (m_FindedNegative && m_FindedPositive)
            {
                orientations = OutWallOrientations.OWO_Two_Sided;
                return false;
            }
            else if (m_FindedPositive)
            {
                orientations = OutWallOrientations.OWO_Positive;
                return true;
            }
            else if (m_FindedNegative)
            {
                orientations = OutWallOrientations.OWO_Negative;
                return true;
            }
            else
            {
                orientations = OutWallOrientations.OWO_None;
                return false;
            }
        }

        public bool Linked(WallData wallData)
        {
            // Any shared endpoint counts, in either direction, compared within IsAlmostEqualTo's
            // tolerance; walls that cross mid-span are not linked.
            if (CenterLine.StartPoint.IsAlmostEqualTo(wallData.CenterLine.StartPoint))
                return true;
            if (CenterLine.StartPoint.IsAlmostEqualTo(wallData.CenterLine.EndPoint))
                return true;
            if (CenterLine.EndPoint.IsAlmostEqualTo(wallData.CenterLine.StartPoint))
                return true;
            if (CenterLine.EndPoint.IsAlmostEqualTo(wallData.CenterLine.EndPoint))
                return true;
            return false;
        }

        /// <summary>
        /// Returns false only when isOutWall is true and IsOutWall rejects the wall. Otherwise it
        /// returns true, leaving orientation untouched if neither flag is set and taking the
        /// positive branch if both flags are set.
        /// </summary>
        public bool GetOrientation(bool isOutWall, ref Autodesk.Revit.DB.XYZ orientation)
        {
            OutWallOrientations orientations = OutWallOrientations.OWO_None;
            if (isOutWall)
            {
                if (!IsOutWall(ref orientations))
                {
                    return false;
                }
            }
            if (m_PositiveLine.IsArc)
            {
                // The sign of the positive line's bulge picks the arc normal, +Z or -Z, which is
                // used for both midpoints.
                Autodesk.Revit.DB.XYZ bulgeNormal = Autodesk.Revit.DB.XYZ.BasisZ;
                if (Geometry.LessThan(m_PositiveLine.Bulge, 0))
                {
                    bulgeNormal = -bulgeNormal;
                }

                Autodesk.Revit.DB.XYZ center = null;
                // The centre comes from the positive line alone and is reused to find the negative
                // line's midpoint.
                Geometry.GetCenterWithBulge(m_PositiveLine.StartPoint, m_PositiveLine.EndPoint, m_PositiveLine.Bulge, ref center);
                Autodesk.Revit.DB.XYZ midPositive = Geometry.CalculatMidPoint
                    (m_PositiveLine.StartPoint, m_PositiveLine.EndPoint, center, bulgeNormal);
                Autodesk.Revit.DB.XYZ midNegative = Geometry.CalculatMidPoint
                    (m_NegativeLine.StartPoint, m_NegativeLine.EndPoint, center, bulgeNormal);

                // The result points from the found face's midpoint toward the other face's
                // midpoint.
                if (m_FindedPositive)
                {
                    orientation = (midNegative - midPositive).Normalize();
                }
                else if (m_FindedNegative)
                {
                    orientation = (midPositive - midNegative).Normalize();
                }
            }
            else
            {
                // For straight walls the start points stand in for the faces: positive start
                // (0,0,0) and negative start (0,1,0) with FindedPositive give (0,1,0).
                if (m_FindedPositive)
                {
                    orientation = (m_NegativeLine.StartPoint - m_PositiveLine.StartPoint).Normalize();
                }
                else if (m_FindedNegative)
                {
                    orientation = (m_PositiveLine.StartPoint - m_NegativeLine.StartPoint).Normalize();
                }
            }

            return true;
        }

        private EdgeInfo m_PositiveLine;
        private EdgeInfo m_NegativeLine;
        private EdgeInfo m_CenterLine;
        private ElementId m_Id;

        public EdgeInfo PositiveLine { get { return m_PositiveLine; } }
        public EdgeInfo NegativeLine { get { return m_NegativeLine; } }
        public EdgeInfo CenterLine { get { return m_CenterLine; } }
        public ElementId Id { get { return m_Id; } }
        /// <summary>
        /// The setter ignores false, so once a face is marked found it stays found for the life of
        /// the object.
        /// </summary>
        public bool FindedPositive { get { return m_FindedPositive; } set { if (value) { m_FindedPositive = value; } } }
        public bool FindedNegative { get { return m_FindedNegative; } set { if (value) { m_FindedNegative = value; } } }
        private bool m_FindedPositive = false;
        private bool m_FindedNegative = false;
    }
}
