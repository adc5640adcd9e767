/*
 * Wraps a Revit curve to find intersections and projections, and to compute layout points along it
 * starting from a chosen end. The endpoints are cached once, at construction. The isBound flag
 * changes only through MakeUnBound or a read of IsBound, and the projection helpers rely on that
 * flag. Each GetLayLineXYZList overload picks as its start whichever tessellated endpoint is
 * closer to a given point. It then places points by vertex fraction, by accumulated polyline
 * length, or by stepping circles along the curve, and each point gets its Z from offSet rather
 * than from the curve.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// 自定义直曲线类
    /// </summary>
    public class HYCurve
    {
        private Curve curve = null;
        /// <summary>
        /// GetEndPointNearProject and PointIsOnCurve read this field directly, so its value is
        /// whatever the constructor, MakeUnBound or the last IsBound read left in it.
        /// </summary>
        private bool isBound = true;
        /// <summary>
        /// For a curve that was unbound at construction, both endpoints stay at the origin.
        /// </summary>
        private XYZ startPoint = new XYZ(0, 0, 0);
        private XYZ endPoint = new XYZ(0, 0, 0);
        #region 构造

        public HYCurve(Curve curve)
        {
            this.curve = curve;
            if (curve.IsBound)
            {
                startPoint = curve.GetHYEndPoint(0);
                endPoint = curve.GetHYEndPoint(1);
            }
            else
            {
                isBound = false;
            }
        }

        #endregion
        #region 属性

        /// <summary>
        /// 曲线的开始端点
        /// </summary>
        public XYZ StartPoint
        {
            get { return startPoint; }
        }

        /// <summary>
        ///曲线的结束端点
        /// </summary>
        public XYZ EndPoint
        {
            get { return endPoint; }
        }

        /// <summary>
        /// 把曲线设置为无界
        /// </summary>
        public void MakeUnBound()
        {
            isBound = false;
            // This changes the Curve object that was passed to the constructor. StartPoint and
            // EndPoint keep their old values.
            curve.MakeUnbound();
        }

        /// <summary>
        /// 是否有界
        /// </summary>
        public bool IsBound
        {
            get
            {
                // The flag is re-read from the curve, so changes made to the curve object
                // elsewhere are reflected and stored for the helpers that read the field.
                isBound = curve.IsBound;
                return isBound;
            }
        }


        /// <summary>
        /// 几何曲线对象
        /// </summary>
        public Curve Curve
        {
            get
            {
                return curve;
            }
        }

        #endregion


        #region 方法
        /// <summary>
        /// 获取曲线交点
        /// </summary>
        /// <param name="otherCurve">另一条曲线</param>
        /// <returns>返回交点，不包括端点重合</returns>
        public XYZ IntersectionPoint(Curve otherCurve)
        {
            XYZ Point = new XYZ();
            Point = null;

            IntersectionResultArray results = new IntersectionResultArray();
            // Only the first reported intersection is returned and any others are ignored. The
            // result is null when the curves are disjoint or no point is reported.
            SetComparisonResult result = curve.Intersect(otherCurve, out results);

            if (!(result == SetComparisonResult.Disjoint))
            {
                if (results != null && !results.IsEmpty)
                {
                    Point = results[0].XYZPoint;

                }
            }
            return Point;
        }

        /// <summary>
        /// 获取两曲线间的所有交点
        /// </summary>
        /// <param name="otherCurve">另一条曲线</param>
        /// <returns>返回交点，不包括端点重合</returns>
        public List<XYZ> IntersectionAllPoint(Curve otherCurve)
        {
            List<XYZ> Points = new List<XYZ>();

            IntersectionResultArray results = new IntersectionResultArray();
            SetComparisonResult result = curve.Intersect(otherCurve, out results);

            if (!(result == SetComparisonResult.Disjoint))
            {
                if (results != null && !results.IsEmpty)
                {
                    IntersectionResultArrayIterator Iterator = null;
                    Iterator = results.ForwardIterator();
                    while (Iterator.MoveNext())
                    {
                        // Points are collected in the iterator's order. An empty list means the
                        // curves are disjoint or no points were reported.
                        XYZ Point = (Iterator.Current as IntersectionResult).XYZPoint;
                        if (Point != null)
                        {
                            Points.Add(Point);
                        }
                    }
                }
            }
            return Points;
        }

        /// <summary>
        /// 计算布置点的位置
        /// </summary>
        /// <param name="globalPoint">指定一个世界坐标点</param>
        /// <param name="count">点的个数</param>
        /// <param name="radio">指定的偏移比例</param>
        /// <param name="offSet">布置的高度</param>
        /// <returns></returns>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, int count, double radio, double offSet)
        {
            List<XYZ> result = new List<XYZ>();
            // Invalid input throws before any geometry is read. A radio slightly below zero, down
            // to -0.0001, is still accepted.
            if (globalPoint == null || count < 1 || radio < -0.0001)
                throw new Exception("布置参数有错误");

            List<XYZ> xyzs = curve.Tessellate().ToList();

            double xcount = xyzs.Count;
            // With a single point and radio ≈ 0, the endpoint nearer globalPoint is returned.
            // Otherwise the vertex at round(n × radio), measured from the nearer end and clamped to
            // the last vertex, is returned. Its Z is replaced by offSet, as for several points.
            if (count == 1)
            {
                if (radio < 0.0001)
                {
                    if (globalPoint.DistanceTo(xyzs[0]) < globalPoint.DistanceTo(xyzs[(int)xcount - 1]))
                    {
                        result.Add(xyzs[0]);
                    }
                    else
                    {
                        result.Add(xyzs[(int)xcount - 1]);
                    }
                }
                else
                {
                    if (globalPoint.DistanceTo(xyzs[0]) < globalPoint.DistanceTo(xyzs[(int)xcount - 1]))
                    {
                        // Example: 11 vertices and radio 0.3 give index (int)(3.3 + 0.5) = 3 from
                        // the start, or 10 - 3 = 7 when the end is nearer.
                        result.Add(xyzs[Math.Min((int)(xyzs.Count * radio + 0.5), (int)xcount - 1)]);
                    }
                    else
                    {
                        result.Add(xyzs[(int)xcount - 1 - Math.Min((int)(xyzs.Count * radio + 0.5), (int)xcount - 1)]);
                    }
                }
                result[0] = new XYZ(result[0].X, result[0].Y, offSet);
            }
            else
            {
                // Lamda is the step between points in vertex units, and point i sits at fractional
                // index Lamda × (i + radio), so radio shifts every point by part of a step.
                // Example: 11 vertices, count 3 and radio 0.5 give Lamda ≈ 3.143 and positions
                // 1.571, 4.714 and 7.857.
                double Lamda = xcount / (count + radio);
                XYZ StartPoint = null;
                XYZ EndPoint = null;
                int i1 = 0;
                int i2 = 0;
                double dLamda = 0;
                if (globalPoint.DistanceTo(xyzs[0]) < globalPoint.DistanceTo(xyzs[(int)xcount - 1]))
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each point is interpolated between the vertices on either side of its
                        // fractional index, so spacing is even in vertex steps, not in length. For
                        // position 1.571, i1 is 1, i2 is 2, and the point lies 0.571 of the way
                        // from vertex 1 to vertex 2.
                        i1 = (int)Math.Floor(Lamda * (i + radio));
                        i2 = (int)Math.Ceiling(Lamda * (i + radio));
                        dLamda = Lamda * (i + radio) - i1;
                        if (i2 > xcount - 1)
                        {
                            i2 = (int)xcount - 1;
                        }
                        StartPoint = xyzs[i1];
                        EndPoint = xyzs[i2];
                        XYZ vec = EndPoint - StartPoint;
                        // Length times the unit vector rebuilds vec, so this is StartPoint +
                        // dLamda × vec.
                        XYZ p = StartPoint + vec.GetLength() * dLamda * vec.Normalize();
                        result.Add(new XYZ(p.X, p.Y, offSet));
                    }
                }
                else
                {
                    // Indices are mirrored about the middle vertex so the same fractions are
                    // measured from the last vertex: i + (halfxcount - i) × 2 equals n - 1 - i.
                    double halfxcount = (xcount - 1) / 2;
                    int ii1 = 0;
                    int ii2 = 0;
                    for (int i = 0; i < count; i++)
                    {
                        i1 = (int)Math.Floor(Lamda * (i + radio));
                        i2 = (int)Math.Ceiling(Lamda * (i + radio));
                        dLamda = Lamda * (i + radio) - i1;
                        if (i2 > xcount - 1)
                        {
                            i2 = (int)xcount - 1;
                        }
                        if (i1 > xcount - 1)
                        {
                            i1 = (int)xcount - 1;
                        }
                        // Example: with 11 vertices, i1 = 1 and i2 = 2 map to vertices 9 and 8,
                        // and the point lies 0.571 of the way from vertex 9 toward vertex 8.
                        ii1 = (int)((halfxcount - i1) * 2);
                        ii2 = (int)((halfxcount - i2) * 2);
                        StartPoint = xyzs[i2 + ii2];
                        EndPoint = xyzs[i1 + ii1];
                        XYZ vec = StartPoint - EndPoint;
                        XYZ p = EndPoint + vec.GetLength() * dLamda * vec.Normalize();
                        result.Add(new XYZ(p.X, p.Y, offSet));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 计算布置点的位置
        /// </summary>
        /// <param name="globalPoint">指定一个世界坐标点</param>
        /// <param name="distance">指定点的布置间距</param>
        /// <param name="sideDistance">指定点的布置端距</param>
        /// <param name="offSet">布置的高度</param>
        /// <returns></returns>
        /// /// <remarks>
        /// 规则：离两端一定距离 指定距离布置
        /// </remarks>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet)
        {
            List<XYZ> result = new List<XYZ>();

            // distance must be positive and sideDistance non-negative, within small tolerances;
            // otherwise an exception is thrown.
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001 || Math.Abs(distance) < 0.00001)
                throw new Exception("布置参数有错误");

            XYZ currentPoint = null;
            XYZ nextPoint = null;
            List<XYZ> xyzs = curve.Tessellate().ToList();

            //曲线长度
            double actureLength = curve.Length;

            //计算需要多少个点  上靠整数
            int count = (int)Math.Ceiling((actureLength - sideDistance) / distance);

            // count is the smallest number of steps that keeps every target, sideDistance +
            // distance × i, below the curve length. Example: length 10.5, side 1 and distance 3
            // give count 4 and targets 1, 4, 7 and 10.
            if (actureLength > sideDistance)
            {
                #region 有效曲线
                double OffSetLength = sideDistance;
                //正方向
                if (globalPoint.DistanceTo(xyzs.First()) < globalPoint.DistanceTo(xyzs.Last()))
                {
                    for (int i = 0; i < count; i++)
                    {
                        OffSetLength = sideDistance + distance * i;
                        // Targets use the true curve length but are located on the tessellated
                        // polyline. A target at or beyond the polyline's accumulated length adds
                        // no point.
                        double LengthPass = 0;
                        for (int ii = 0; ii < xyzs.Count; ii++)
                        {
                            if (ii > 0)
                            {
                                LengthPass += xyzs[ii - 1].DistanceTo(xyzs[ii]);
                            }
                            // The first vertex whose accumulated length exceeds the target ends
                            // the segment that contains it, and dLength is the distance from that
                            // segment's first vertex to the target. A target of 0 resolves on the
                            // first segment with dLength 0, which is the start vertex.
                            if (OffSetLength < LengthPass)
                            {
                                if (ii > 0)
                                {
                                    currentPoint = xyzs[ii - 1];
                                    nextPoint = xyzs[ii];
                                    double dLength = currentPoint.DistanceTo(nextPoint) - (LengthPass - OffSetLength);
                                    XYZ vec = (nextPoint - currentPoint).Normalize();
                                    XYZ offsetPoint = currentPoint + vec * dLength;
                                    result.Add(new XYZ(offsetPoint.X, offsetPoint.Y, offSet));
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //反方向
                    for (int i = 0; i < count; i++)
                    {
                        OffSetLength = sideDistance + distance * i;
                        double LengthPass = 0;
                        // Same walk as the forward case, but length is accumulated from the last
                        // vertex back toward the first.
                        for (int ii = xyzs.Count - 1; ii >= 0; ii--)
                        {
                            if (ii < xyzs.Count - 1)
                            {
                                LengthPass += xyzs[ii].DistanceTo(xyzs[ii + 1]);
                            }
                            if (OffSetLength < LengthPass)
                            {
                                if (ii < xyzs.Count - 1)
                                {
                                    currentPoint = xyzs[ii + 1];
                                    nextPoint = xyzs[ii];
                                    double dLength = nextPoint.DistanceTo(currentPoint) - (LengthPass - OffSetLength);
                                    XYZ vec = (nextPoint - currentPoint).Normalize();
                                    XYZ offsetPoint = currentPoint + vec * dLength;
                                    result.Add(new XYZ(offsetPoint.X, offsetPoint.Y, offSet));
                                    break;
                                }
                            }
                        }

                    }
                }
                #endregion
            }
            else
            {
                // This is also reached when the curve length exactly equals sideDistance.
                throw new Exception("选择的线段过短，无法满足设置的参数");
            }
            return result;
        }


        /// <summary>
        /// 计算布置点的位置
        /// </summary>
        /// <param name="globalPoint">指定一个世界坐标点</param>
        /// <param name="distance">指定点的布置间距</param>
        /// <param name="sideDistance">指定点的布置端距</param>
        /// <param name="offSet">布置的高度</param>
        /// <returns></returns>
        /// /// <remarks>
        /// 规则：离两端一定距离 指定距离布置
        /// 方式：分布，段距以上，先指定段距，其他为间距
        /// </remarks>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet, Document doc)
        {
            List<XYZ> result = new List<XYZ>();
            // Unlike the other overloads, Z here is offSet above the active view's level, so the
            // active view must have a level.
            double height = doc.ActiveView.GenLevel.Elevation + offSet;
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001 || Math.Abs(distance) < 0.00001)
                throw new Exception("布置参数有错误");

            // The first gap, sideDistance, must be strictly shorter than the regular spacing.
            if (sideDistance >= distance)
            {
                throw new Exception("边距值必须小于间距值");
            }

            XYZ startPoint = null;
            XYZ blockPoint = null;

            List<XYZ> curvePoints = curve.Tessellate().ToList();

            //确定方向
            if (globalPoint.DistanceTo(curvePoints.First()) < globalPoint.DistanceTo(curvePoints.Last()))
            {
                startPoint = curvePoints.First();
                // blockPoint is the point the walk moves away from: the start endpoint until two
                // points exist, then the second-to-last placed point.
                blockPoint = curvePoints.First();
            }
            else
            {
                startPoint = curvePoints.Last();
                blockPoint = curvePoints.Last();
            }

            //循环确定每一个点的位置，然后排序
            double currentDistance = sideDistance;
            int count = 0;
            do
            {
                if (count > 0)
                {
                    // Only the first step uses sideDistance; each later step uses distance
                    // measured from the last placed point.
                    currentDistance = distance;
                }
                Arc arc = null;
                List<XYZ> xyzs = null;
                // A first step at or below this threshold places the start endpoint itself instead
                // of intersecting a very small circle.
                if (currentDistance <= 0.16404199475065617 && count == 0)
                {

                    xyzs = new List<XYZ>();
                    xyzs.Add(startPoint);
                }
                else
                {
                    // The arc around startPoint with radius currentDistance, swept from 0 to 2π,
                    // is intersected with this curve, and its crossings are the candidates for the
                    // next point.
                    arc = doc.CreatHYArc(startPoint, currentDistance, 0, Math.PI * 2, XYZ.BasisX, XYZ.BasisY);
                    xyzs = this.IntersectionAllPoint(arc);
                }

                if (xyzs == null)
                {
                    throw new Exception("布置参数有错误");
                }
                if (xyzs.Count < 1)
                {
                    // No crossing while at most one point exists means the spacing does not fit,
                    // so the result is replaced by the middle tessellation vertex at index (n - n
                    // % 2) / 2, e.g. 2 for 4 or 5 vertices. Misses after that leave the result
                    // unchanged.
                    if (result.Count <= 1)
                    {
                        result = new List<XYZ>();
                        XYZ Point = curvePoints[(curvePoints.Count - curvePoints.Count % 2) / 2];
                        result.Add(new XYZ(Point.X, Point.Y, height));

                    }
                }
                else if (xyzs.Count == 1)
                {
                    // A single crossing is accepted only while at most one point exists; after
                    // that it ends the walk.
                    if (result.Count <= 1)
                    {
                        startPoint = xyzs[0];
                        result.Add(new XYZ(xyzs[0].X, xyzs[0].Y, height));
                    }
                    else
                    {
                        break;
                    }
                }
                else if (xyzs.Count == 2)
                {
                    // Of two crossings, the one farther from blockPoint is kept so the walk moves
                    // forward. Example: after points A and B, a circle around B crosses near A and
                    // beyond B, and the crossing beyond B is chosen.
                    if (result.Count > 1)
                    {
                        blockPoint = result[result.Count - 2];
                    }
                    if (blockPoint.DistanceTo(xyzs[0]) > blockPoint.DistanceTo(xyzs[1]))
                    {
                        result.Add(new XYZ(xyzs[0].X, xyzs[0].Y, height));
                        startPoint = xyzs[0];
                    }
                    else
                    {
                        result.Add(new XYZ(xyzs[1].X, xyzs[1].Y, height));
                        startPoint = xyzs[1];
                    }
                }
                else
                {
                    // Three or more crossings end the walk.
                    break;
                }

                // The only other exits are the breaks above, so the loop stops after at most 1000
                // iterations.
                count++;
            } while (count < 1000);

            return result;
        }

        /// <summary>
        /// 获取投影点，默认绑定
        /// </summary>
        /// <param name="point">要投影的点</param>
        /// <returns></returns>
        public XYZ GetProject(XYZ point, bool unBound = false)
        {
            Curve projectCurve = curve;
            if (unBound)
            {
                // The unbounded projection works on a clone, so the wrapped curve keeps its
                // bounds.
                projectCurve = curve.Clone();
                projectCurve.MakeUnbound();
            }

            IntersectionResult result = new IntersectionResult();
            // On a bounded curve, a point beyond either end projects to the nearest point within
            // the bounds, which can be an endpoint.
            result = projectCurve.Project(point);

            XYZ PntTo = null;
            if (result != null)
            {
                PntTo = result.XYZPoint;
            }

            return PntTo;
        }

        /// <summary>
        /// 获取投影点最近的端点
        /// </summary>
        /// <param name="point">要投影的点</param>
        /// <returns>若曲线无界，则返回null</returns>
        public XYZ GetEndPointNearProject(XYZ point)
        {
            XYZ resultPoint = null;
            // The point is projected onto the bounded curve, and the cached endpoint nearer to
            // that projection is chosen; a tie goes to the end point.
            XYZ projectPoint = GetProject(point);
            if (isBound)
            {
                if (projectPoint.DistanceTo(startPoint) < projectPoint.DistanceTo(endPoint))
                {
                    resultPoint = startPoint;
                }
                else
                {
                    resultPoint = endPoint;
                }
            }

            return resultPoint;
        }

        /// <summary>
        ///点是否在曲线上
        /// </summary>
        /// <param name="point">判断的点</param>
        ///<returns>若曲线为无界，一律返回true，若点和端点重合，则返回false</returns>
        public bool PointIsOnCurve(XYZ point)
        {
            bool result = true;

            XYZ projectPoint = GetProject(point);
            if (isBound)
            {
                // A point counts as on the curve only when its projection matches it within
                // tolerance, and a projection that matches either cached endpoint excludes it.
                if (projectPoint.IsAlmostEqualTo(startPoint) || projectPoint.IsAlmostEqualTo(endPoint) || !projectPoint.IsAlmostEqualTo(point))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion
    }
}
