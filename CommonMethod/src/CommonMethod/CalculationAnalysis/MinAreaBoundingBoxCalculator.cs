/*
 * Finds the smallest-area rectangle around an ordered list of points. Each edge between
 * consecutive vertices, including the one closing from last to first, is tried as the rectangle's
 * direction. The private MinAreaRect keeps the best candidate in a MinAreaBoundingBox (centre,
 * unit axes, half extents). The two public methods turn that box into either four corners with
 * full sizes, or a corner and rotation angle. Both return false when the best area is zero or
 * less.
 */
using Assist;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using CommonMethod.MathMethod;

namespace CommonMethod.CalculationAnalysis
{
    public class MinAreaBoundingBoxCalculator
    {
        /// <summary>
        /// Rectangle as a centre plus half extents along two unit axes. xAxis is the chosen edge
        /// direction, so hLength is not necessarily the longer half side.
        /// </summary>
        private struct MinAreaBoundingBox
        {
            public XYZ xAxis;
            public XYZ yAxis;
            public XYZ center;
            public double hLength;
            public double hWidth;

            public MinAreaBoundingBox(XYZ x, XYZ y, XYZ c, double hL, double hW)
            {
                xAxis = x;
                yAxis = y;
                center = c;
                hLength = hL;
                hWidth = hW;
            }
        }

        /// <summary>
		/// 单精度浮点最小正值与极大值
		/// </summary>
		private static double FLT_MIN = 1.175494351E-38F;
        /// <summary>
        /// Start value for the running minimum, so the first edge's area always replaces it.
        /// </summary>
        private static double FLT_MAX = 3.402823466E+38F;
        private const double _epsDouble = 1e-9;
        /// <summary>
        /// Tolerance for treating two candidate areas as a tie.
        /// </summary>
        private const double _epsPoint = 0.0001;
        private const double _epsAngle = 0.0001;
        /// <summary>
		/// 计算具有最小面积的包裹矩形
		/// </summary>
		/// <param name="vertexes"></param>
		/// <param name="boxVertexes"></param>
		/// <param name="length"></param>
		/// <param name="width"></param>
		/// <returns></returns>
		public static bool MinAreaRect(List<XYZ> vertexes, ref List<XYZ> boxVertexes, ref double length, ref double width)
        {
            // The ref outputs are written only on success; on false the caller's values stay
            // unchanged.
            MinAreaBoundingBox box = new MinAreaBoundingBox();
            double area = MinAreaRect(vertexes, ref box);
            if (Lessthan_Or_Equal(area, 0.0))
            {
                return false;
            }

            // Box fields hold half sizes, so doubling gives full side lengths.
            length = box.hLength * 2;
            width = box.hWidth * 2;
            //得到包围盒点信息
            boxVertexes = GetMinAreaBoundingBoxPoints(box);

            return true;
        }

        /// <summary>
		/// 得到边界盒的旋转信息，左下角顶点和旋转角度
		/// </summary>
		/// <param name="vertexes"></param>
		/// <param name="angle"></param>
		/// <param name="ptLeftBottom"></param>
		/// <returns></returns>
		public static bool MinAreaRectRotationInfo(List<XYZ> vertexes, ref double angle, ref XYZ ptLeftBottom)
        {
            //计算边界信息
            MinAreaBoundingBox box = new MinAreaBoundingBox();
            // An empty list or collinear points give area 0 and fail here.
            double area = MinAreaRect(vertexes, ref box);
            if (Lessthan_Or_Equal(area, 0.0))
            {
                return false;
            }

            //得到包围盒左下角信息，先计算初始角度信息
            angle = XYZ.BasisX.AngleOnPlaneTo(box.xAxis, XYZ.BasisZ);
            // Same corner as the first point from GetMinAreaBoundingBoxPoints: minus both half
            // extents from the centre, in box axes.
            ptLeftBottom = box.center - (box.xAxis * box.hLength + box.yAxis * box.hWidth);

            return true;
        }

        /// <summary>
		/// 来源于世界坐标系统的原点
		/// </summary>
		/// <param name="vertexes"></param>
		/// <returns></returns>
		private static double MinAreaRect(List<XYZ> vertexes, ref MinAreaBoundingBox box)
        {
            //判断要求最小面积包围盒
            double minsize = FLT_MAX;//当前尺寸

            double minenclosinwidth = 0;
            double minenclosinheigh = 0;

            // j trails i by one and starts at the last index, so every closing edge is included.
            for (int i = 0, j = vertexes.Count - 1; i < vertexes.Count; j = i++)
            {
                //边
                XYZ edge = vertexes[i] - vertexes[j];
                // Unit length makes the dot products below true distances along the edge.
                edge = edge.Normalize();

                //法向量
                XYZ normal = RotateTo(edge, Math.PI / 2.0, XYZ.BasisZ);

                //最大最小值
                double minDist, maxDist, minDot, maxDot;

                // Starting at 0 is sound because vertex j projects to 0 on both axes, so the true
                // range always contains 0.
                minDist = 0;
                maxDist = 0;
                minDot = 0;
                maxDot = 0;

                //初始化minDist,minDot。maxDist,maxDot
                for (int k = 0; k < vertexes.Count; k++)
                {
                    XYZ d = vertexes[k] - vertexes[j];//相对边起点的向量
                    double dist = d.DotProduct(edge);
                    if (LessThan(dist, minDist))
                    {
                        minDist = dist;
                    }

                    if (GreaterThan(dist, maxDist))
                    {
                        maxDist = dist;
                    }

                    dist = d.DotProduct(normal);

                    if (LessThan(dist, minDot))
                    {
                        minDot = dist;
                    }

                    if (GreaterThan(dist, maxDot))
                    {
                        maxDot = dist;
                    }
                }

                //计算面积
                double areaEnclosin = (maxDist - minDist) * (maxDot - minDot);

                // On a near tie, the more square candidate wins: the one whose side difference is
                // smaller. For a 2×2 square every edge gives area 4 and difference 0. Later edges
                // fail the strict LessThan, so the first edge is kept.
                if (IsEqual(areaEnclosin, minsize, _epsPoint))
                {
                    double val1 = Math.Abs(minenclosinwidth - minenclosinheigh);
                    double val2 = Math.Abs(maxDist - minDist - (maxDot - minDot));
                    if (LessThan(val2, val1))
                    {
                        minenclosinwidth = maxDist - minDist;
                        minenclosinheigh = maxDot - minDot;
                        minsize = areaEnclosin;
                        // Centre is the start vertex moved to the middle of both projection
                        // ranges.
                        box.center = vertexes[j] + edge * (maxDist + minDist) * 0.5 + normal * (maxDot + minDot) * 0.5;
                        box.xAxis = edge;
                        box.yAxis = normal;
                        box.hLength = (maxDist - minDist) * 0.5;
                        box.hWidth = (maxDot - minDot) * 0.5;
                    }
                }
                else if (LessThan(areaEnclosin, minsize))
                {
                    minenclosinwidth = maxDist - minDist;
                    minenclosinheigh = maxDot - minDot;
                    minsize = areaEnclosin;

                    // Same update as the tie branch, for a strictly smaller area.
                    box.center = vertexes[j] + edge * (maxDist + minDist) * 0.5 + normal * (maxDot + minDot) * 0.5;
                    box.xAxis = edge;
                    box.yAxis = normal;
                    box.hLength = (maxDist - minDist) * 0.5;
                    box.hWidth = (maxDot - minDot) * 0.5;
                }
            }

            // If no edge beat the start value, the box stays default, so zero is returned and an
            // empty list is reported as a failure.
            return minsize == FLT_MAX ? 0 : minsize;
        }

        /// <summary>
		/// 得到包围盒的四个顶点
		/// </summary>
		/// <param name="box"></param>
		/// <returns></returns>
		private static List<XYZ> GetMinAreaBoundingBoxPoints(MinAreaBoundingBox box)
        {
            List<XYZ> boxPts = new List<XYZ>();

            // Corners go round the rectangle in order (-x,-y), (+x,-y), (+x,+y), (-x,+y), measured
            // along the box's own axes.
            boxPts.Add(box.center - (box.xAxis * box.hLength + box.yAxis * box.hWidth));
            boxPts.Add(box.center + (box.xAxis * box.hLength - box.yAxis * box.hWidth));
            boxPts.Add(box.center + (box.xAxis * box.hLength + box.yAxis * box.hWidth));
            boxPts.Add(box.center + (box.yAxis * box.hWidth - box.xAxis * box.hLength));

            return boxPts;
        }

        private static bool LessThan(double val1, double val2)
        {
            return MathUtility.LessThan(val1, val2);
        }

        private static bool GreaterThan(double val1, double val2)
        {
            return MathUtility.GreaterThan(val1, val2);
        }

        private static bool IsEqual(double val1, double val2, double eps)
        {
            return MathUtility.IsEqual(val1, val2, eps);
        }

        /// <summary>
        /// True unless val1 exceeds val2 by more than the 1e-9 tolerance, so tiny positive areas
        /// count as zero.
        /// </summary>
        private static bool Lessthan_Or_Equal(double val1, double val2)
        {
            return GreaterThan(val1, val2) == false;
        }

        private static XYZ RotateTo(XYZ pt, double angle, XYZ axis)
        {
            // The rotation is about an axis through the origin, so a direction vector stays a
            // direction.
            Transform tf = RevitVersionFuncs.CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));

            XYZ t = tf.OfPoint(pt);

            return t;
        }
    }
}
