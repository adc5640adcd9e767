/*
 * Checks the NSGeometry helpers on points in the z = 0 plane: bulge values and the EdgeInfo edges
 * built from them, offsets of lines and arcs, and the overlap tests for two lines or two arcs. P
 * makes a planar XYZ, and Near compares points within 1e-9, printing both when they differ. H is
 * sqrt(0.5), the x and y of the unit circle at 45 degrees, and serves as the midpoint of the
 * quarter arcs used throughout.
 */
using System;
using Autodesk.Revit.DB;
using NSGeometry;
using Xunit;
using OverlapType = NSGeometry.Geometry.OverlapType;

namespace BelroVik.Tests
{
    public class GeometryTests
    {
        static readonly double H = Math.Sqrt(0.5);
        static XYZ P(double x, double y) { return new XYZ(x, y, 0); }
        static void Near(XYZ expected, XYZ actual) { Assert.True(expected.IsAlmostEqualTo(actual, 1e-9), expected + " != " + actual); }

        [Fact]
        public void BulgeEdgesGiveCenterLengthAndArc()
        {
            // Quarter circle about the origin from (1,0) to (0,1): bulge tan(PI/8), counter-clockwise.
            double b = Math.Tan(Math.PI / 8);
            // tan(PI/8), about 0.4142, is the tangent of a quarter of the 90-degree sweep of this
            // arc.
            Assert.Equal(b, Geometry.GetBulge(P(1, 0), P(0, 1), XYZ.Zero, true), 12);
            // The third point (H, H) fixes the arc through the 45-degree point, so the bulge read
            // from the Arc must match the one computed from the end points.
            var ccw = new EdgeInfo(Arc.Create(P(1, 0), P(0, 1), P(H, H)));
            Assert.Equal(b, ccw.Bulge, 12);
            Near(XYZ.Zero, ccw.Center);
            // Length is radius times sweep: 1 * PI/2.
            Assert.Equal(Math.PI / 2, ccw.Length(), 9);

            // The negative bulge turns clockwise about (1,1); converting keeps that side.
            var cw = new EdgeInfo(P(1, 0), P(0, 1), -b);
            // With bulge -b from (1,0) to (0,1), the centre flips to (1,1) and the radius stays 1.
            Near(P(1, 1), cw.Center);
            Assert.Equal(Math.PI / 2, cw.Length(), 9);
            // The middle of that clockwise arc is (1,1) minus (H,H), the point of the arc nearest
            // the origin.
            Near(P(1 - H, 1 - H), cw.ConvertTo(null).Evaluate(0.5, true));

            // A clockwise arc read without keeping its direction is stored reversed, counter-clockwise.
            var read = new EdgeInfo((Arc)cw.ConvertTo(null));
            // Stored reversed, the edge starts at the arc's old end (0,1), and its bulge turns
            // positive.
            Near(P(0, 1), read.StartPoint);
            Assert.Equal(b, read.Bulge, 9);
        }

        [Fact]
        public void OffsetsMoveLinesLeftAndArcsOutward()
        {
            // A line from (0,0) to (2,0) offset by +1 moves to y = 1, the left side when walking
            // from start to end; OffsetLine by -1 moves it to the right, to y = -1.
            var line = EdgeInfo.Offset(new EdgeInfo(P(0, 0), P(2, 0), 0), 1);
            Near(P(0, 1), line.StartPoint);
            Near(P(2, 1), line.EndPoint);
            Line right = Geometry.OffsetLine(Line.CreateBound(P(0, 0), P(2, 0)), -1);
            Near(P(0, -1), right.GetEndPoint(0));

            // The counter-clockwise unit quarter arc offset by +1 grows to radius 2, so its end
            // (0,1) moves out to (0,2); the -0.5 offset below shrinks it to radius 0.5, so its
            // start becomes (0.5,0).
            Arc arc = Geometry.OffsetArc(null, Arc.Create(P(1, 0), P(0, 1), P(H, H)), 1);
            Assert.Equal(2, arc.Radius, 9);
            Near(P(0, 2), arc.GetEndPoint(1));
            var inner = EdgeInfo.Offset(new EdgeInfo(P(1, 0), P(0, 1), Math.Tan(Math.PI / 8)), -0.5);
            Near(P(0.5, 0), inner.StartPoint);
        }

        [Fact]
        public void OverlapOfLinesAndArcs()
        {
            // s and e are reused across calls, and they are checked only after calls that report
            // an overlap.
            XYZ s = null, e = null;
            // (0,0)-(4,0) against (5,0)-(3,0) share x from 3 to 4; s and e come back as (3,0) and
            // (4,0) even though the second line runs backwards.
            Assert.Equal(OverlapType._OT_Overlap, Geometry.IsOverlapOfTwoLine(P(0, 0), P(4, 0), P(5, 0), P(3, 0), ref s, ref e, true, 1e-9));
            Near(P(3, 0), s);
            Near(P(4, 0), e);
            // Only the boolean differs from the call above, and for this reversed pair it turns
            // the result into _OT_None.
            Assert.Equal(OverlapType._OT_None, Geometry.IsOverlapOfTwoLine(P(0, 0), P(4, 0), P(5, 0), P(3, 0), ref s, ref e, false, 1e-9));
            // Lines that only touch at (4,0) are _OT_Linked, while parallel lines one unit apart
            // give _OT_None.
            Assert.Equal(OverlapType._OT_Linked, Geometry.IsOverlapOfTwoLine(P(0, 0), P(4, 0), P(4, 0), P(6, 0), ref s, ref e, true, 1e-9));
            Assert.Equal(OverlapType._OT_None, Geometry.IsOverlapOfTwoLine(P(0, 0), P(4, 0), P(0, 1), P(4, 1), ref s, ref e, true, 1e-9));

            // Counter-clockwise arcs on the unit circle: 0..PI/2 against PI/4..PI, PI/2..PI, and -PI/2..PI/4.
            Assert.Equal(OverlapType._OT_Overlap, Geometry.IsOverlapOfTwoArc(P(1, 0), P(0, 1), XYZ.Zero, P(H, H), P(-1, 0), XYZ.Zero, ref s, ref e));
            // The first pair shares PI/4 to PI/2, so the overlap runs from (H,H) to (0,1); the
            // next pair only touches at (0,1).
            Near(P(H, H), s);
            Near(P(0, 1), e);
            Assert.Equal(OverlapType._OT_Linked, Geometry.IsOverlapOfTwoArc(P(1, 0), P(0, 1), XYZ.Zero, P(0, 1), P(-1, 0), XYZ.Zero, ref s, ref e));
            Assert.Equal(OverlapType._OT_Overlap, Geometry.IsOverlapOfTwoArc(P(1, 0), P(0, 1), XYZ.Zero, P(0, -1), P(H, H), XYZ.Zero, ref s, ref e));
            // -PI/2..PI/4 against 0..PI/2 share 0 to PI/4, that is, from (1,0) to (H,H).
            Near(P(1, 0), s);
            Near(P(H, H), e);
            // The radius-2 arc about the same centre has no point in common with the unit arc.
            Assert.Equal(OverlapType._OT_None, Geometry.IsOverlapOfTwoArc(P(1, 0), P(0, 1), XYZ.Zero, P(2, 0), P(0, 2), XYZ.Zero, ref s, ref e));
        }
    }
}
