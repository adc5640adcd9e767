using System;
using Autodesk.Revit.DB;
using CommonMethod.MathMethod;

namespace NSGeometry
{
    /// <summary>
    /// Plane geometry of bulge edges (EdgeInfo) and wall faces. A bulge is tan(sweep / 4) of the arc
    /// from start to end: positive turns counter-clockwise about +Z, negative clockwise, zero is a
    /// straight edge. Angles are radians in [0, 2PI) measured in the XY plane.
    /// </summary>
    public static class Geometry
    {
        /// <summary>How two segments (or two arcs) share their points.</summary>
        public enum OverlapType
        {
            /// <summary>No common point, or not on one line (circle).</summary>
            _OT_None,
            /// <summary>On one line (circle), touching at one end point only.</summary>
            _OT_Linked,
            /// <summary>On one line (circle), sharing a stretch of positive length.</summary>
            _OT_Overlap,
        }

        public static bool IsEqual(double val1, double val2) { return MathUtility.IsEqual(val1, val2); }
        public static bool LessThan(double val1, double val2) { return MathUtility.LessThan(val1, val2); }
        public static bool GreaterThan(double val1, double val2) { return MathUtility.GreaterThan(val1, val2); }
        public static double BetweenTheAngles(double dSAngle, double dEAngle, bool range2PI) { return MathUtility.BetweenTheAngles(dSAngle, dEAngle, range2PI); }

        /// <summary>Angle of pt seen from center, in [0, 2PI).</summary>
        public static double getAngle(XYZ center, XYZ pt)
        {
            return MathUtility.formatAngle(Math.Atan2(pt.Y - center.Y, pt.X - center.X));
        }

        /// <summary>The vector turned by angle about axis (right-handed).</summary>
        public static XYZ RotateTo(XYZ vector, double angle, XYZ axis)
        {
            return Transform.CreateRotation(axis, angle).OfVector(vector);
        }

        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            return transform.OfPoint(point);
        }

        /// <summary>
        /// Bulge of the arc about center from startPoint to endPoint, counter-clockwise (positive)
        /// when isCounterClockwise, else clockwise (negative).
        /// </summary>
        public static double GetBulge(XYZ startPoint, XYZ endPoint, XYZ center, bool isCounterClockwise)
        {
            double sa = getAngle(center, startPoint), ea = getAngle(center, endPoint);
            double sweep = isCounterClockwise ? BetweenTheAngles(sa, ea, true) : BetweenTheAngles(ea, sa, true);
            double bulge = Math.Tan(sweep / 4);
            return isCounterClockwise ? bulge : -bulge;
        }

        /// <summary>Center of the bulge arc; false (center untouched) for a straight edge.</summary>
        public static bool GetCenterWithBulge(XYZ startPoint, XYZ endPoint, double bulge, ref XYZ center)
        {
            XYZ chord = new XYZ(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y, 0);
            double length = chord.GetLength();
            if (IsEqual(bulge, 0) || IsEqual(length, 0))
                return false;
            // The center lies on the chord's bisector, left of start->end by length*(1-b*b)/(4b):
            // a negative bulge or a sweep over PI puts it on the right.
            XYZ left = new XYZ(-chord.Y / length, chord.X / length, 0);
            XYZ middle = new XYZ((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2, 0);
            center = middle + left * (length * (1 - bulge * bulge) / (4 * bulge));
            return true;
        }

        /// <summary>
        /// Center, radius and angles of the bulge arc, the angles running counter-clockwise from
        /// startAngle to endAngle (so a clockwise arc starts at its end point).
        /// </summary>
        public static bool GetArcInfoWithBulge(XYZ startPoint, XYZ endPoint, double bulge, ref XYZ center, ref double radius, ref double startAngle, ref double endAngle)
        {
            if (!GetCenterWithBulge(startPoint, endPoint, bulge, ref center))
                return false;
            XYZ start2d = new XYZ(startPoint.X, startPoint.Y, 0);
            radius = center.DistanceTo(start2d);
            startAngle = getAngle(center, bulge > 0 ? startPoint : endPoint);
            endAngle = getAngle(center, bulge > 0 ? endPoint : startPoint);
            return true;
        }

        /// <summary>Middle point of the arc about center from startPoint to endPoint, turning about normal (+Z or -Z).</summary>
        public static XYZ CalculatMidPoint(XYZ startPoint, XYZ endPoint, XYZ center, XYZ normal)
        {
            double sa = getAngle(center, startPoint), ea = getAngle(center, endPoint);
            bool clockwise = normal.Z < 0;
            double sweep = clockwise ? BetweenTheAngles(ea, sa, true) : BetweenTheAngles(sa, ea, true);
            return center + RotateTo(startPoint - center, sweep / 2, clockwise ? -XYZ.BasisZ : XYZ.BasisZ);
        }

        /// <summary>The line moved by offset to the left of its direction (in plan); negative moves right.</summary>
        public static Line OffsetLine(Line line, double offset)
        {
            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            XYZ move = RotateTo(new XYZ(end.X - start.X, end.Y - start.Y, 0).Normalize(), Math.PI / 2, XYZ.BasisZ) * offset;
            return Line.CreateBound(start + move, end + move);
        }

        /// <summary>The concentric arc with radius + offset (positive grows it), same direction and angles.</summary>
        public static Arc OffsetArc(Autodesk.Revit.ApplicationServices.Application app, Arc arc, double offset)
        {
            XYZ center = arc.Center;
            double radius = arc.Radius + offset;
            XYZ Moved(XYZ p) { return center + (p - center).Normalize() * radius; }
            return Arc.Create(Moved(arc.GetEndPoint(0)), Moved(arc.GetEndPoint(1)), Moved(arc.Evaluate(0.5, true)));
        }

        /// <summary>
        /// Whether segment 1-2 and segment 3-4 lie on one line (within eps) and share points; the
        /// shared stretch goes to overlapStart/overlapEnd along the first segment. With
        /// ignoreDirection false, segments running opposite ways never overlap.
        /// </summary>
        public static OverlapType IsOverlapOfTwoLine(XYZ start1, XYZ end1, XYZ start2, XYZ end2, ref XYZ overlapStart, ref XYZ overlapEnd, bool ignoreDirection, double eps)
        {
            double length = start1.DistanceTo(end1);
            if (length <= eps || start2.DistanceTo(end2) <= eps)
                return OverlapType._OT_None;
            XYZ dir = (end1 - start1) / length;
            double Along(XYZ p) { return (p - start1).DotProduct(dir); }
            double Off(XYZ p) { return ((p - start1) - dir * Along(p)).GetLength(); }
            if (Off(start2) > eps || Off(end2) > eps)
                return OverlapType._OT_None;
            double t2s = Along(start2), t2e = Along(end2);
            if (!ignoreDirection && t2e < t2s)
                return OverlapType._OT_None;
            double low = Math.Max(0, Math.Min(t2s, t2e)), high = Math.Min(length, Math.Max(t2s, t2e));
            if (high - low < -eps)
                return OverlapType._OT_None;
            overlapStart = start1 + dir * low;
            overlapEnd = start1 + dir * Math.Max(low, high);
            return high - low <= eps ? OverlapType._OT_Linked : OverlapType._OT_Overlap;
        }

        /// <summary>
        /// Whether the counter-clockwise arcs start1->end1 about center1 and start2->end2 about
        /// center2 lie on one circle and share points; the shared arc (the first one where there
        /// are two) goes to overlapStart/overlapEnd, counter-clockwise.
        /// </summary>
        public static OverlapType IsOverlapOfTwoArc(XYZ start1, XYZ end1, XYZ center1, XYZ start2, XYZ end2, XYZ center2, ref XYZ overlapStart, ref XYZ overlapEnd)
        {
            double radius = center1.DistanceTo(start1);
            if (!center1.IsAlmostEqualTo(center2) || !MathUtility.IsEqual(radius, center2.DistanceTo(start2), MathUtility._epsPoint))
                return OverlapType._OT_None;
            double eps = MathUtility._epsAngle;
            double a1 = getAngle(center1, start1), sweep1 = BetweenTheAngles(a1, getAngle(center1, end1), true);
            double a2 = getAngle(center1, start2), sweep2 = BetweenTheAngles(a2, getAngle(center1, end2), true);
            double from, to;
            double d = MathUtility.formatAngle(a2 - a1);
            if (d <= sweep1 + eps)
            {   // the second arc starts on the first one
                from = d;
                to = Math.Min(sweep1, d + sweep2);
            }
            else
            {   // the first arc may start on the second one
                double back = MathUtility.formatAngle(a1 - a2);
                if (back > sweep2 + eps)
                    return OverlapType._OT_None;
                from = 0;
                to = Math.Min(sweep1, sweep2 - back);
            }
            XYZ On(double angle) { return center1 + RotateTo(start1 - center1, angle, XYZ.BasisZ); }
            overlapStart = On(from);
            overlapEnd = On(Math.Max(from, to));
            return to - from <= eps ? OverlapType._OT_Linked : OverlapType._OT_Overlap;
        }
    }
}
