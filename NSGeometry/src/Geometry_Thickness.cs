/*
 * Stores flat edges (straight or circular segments) as a start point, an end point and a signed
 * bulge, and converts them to and from Revit Line and Arc curves. The Curve constructor drops Z to
 * 0 and gets the bulge from Geometry.GetBulge; ConvertTo goes back by asking Geometry for the
 * arc's center and angles and building a point midway along the arc. A bulge of 0 means a straight
 * edge, and its sign gives the turn direction that Normal reports as +Z or -Z. The reverse,
 * transform, length and offset methods all work from these three values. ThicknessOfEdgeInfo adds
 * a wall thickness and host element id, and uses Offset to derive the wall's two side lines and
 * its short end lines.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NSGeometry
{
    /// <summary>
    /// 边线的数据的封装
    /// </summary>
    public class EdgeInfo
    {//m：变量  
        /// <summary>
        /// Mutable state shared by every member; the point constructors store the points as given,
        /// while the Curve constructor and ConvertTo flatten them to Z = 0.
        /// </summary>
        private XYZ m_StartPoint = null;
        private XYZ m_EndPoint = null;
        private double m_Bulge = 0.0;//凸度（中心到侧边的物理距离比）

        /// <summary>
        /// 构造函数
        /// </summary>
        public EdgeInfo(EdgeInfo rhs)
        {
            m_StartPoint = rhs.m_StartPoint;
            m_EndPoint = rhs.m_EndPoint;
            m_Bulge = rhs.m_Bulge;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public EdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
        {
            m_StartPoint = startPoint;
            m_EndPoint = endPoint;
            m_Bulge = bulge;
        }

        /// <summary>
        /// 构造函数：从曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="isKeepClockwiseDirectionWithArc">是否保持圆弧的圆形方向</param>
        public EdgeInfo(Curve curve, bool isKeepClockwiseDirectionWithArc = false)
        {
            // The exact type comparison accepts only Line and Arc themselves; any other curve
            // leaves both points null and the bulge 0, which IsNull then reports.
            if (curve.GetType() == typeof(Line))
            {
                m_StartPoint = Get2DXYZ(curve.GetEndPoint(0));
                m_EndPoint = Get2DXYZ(curve.GetEndPoint(1));
                m_Bulge = 0;
            }
            else if (curve.GetType() == typeof(Arc))
            {
                Arc arc = curve as Arc;
                m_StartPoint = Get2DXYZ(curve.GetEndPoint(0));
                m_EndPoint = Get2DXYZ(curve.GetEndPoint(1));
                // Here the endpoints keep the curve's order, and the sign flag passed to GetBulge
                // is true only when the arc's normal is +Z, so a clockwise arc keeps its direction
                // in the bulge.
                if (isKeepClockwiseDirectionWithArc)
                {
                    bool nagative = true;
                    if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        nagative = false;
                    }
                    m_Bulge = Geometry.GetBulge(m_StartPoint, m_EndPoint, Get2DXYZ(arc.Center), nagative);
                }
                else
                {//尽量保证圆弧的方向为逆时针方向
                    // Otherwise an arc whose normal is not +Z has its endpoints swapped, and
                    // GetBulge is always called with true; the stored edge can therefore run
                    // opposite to the source curve.
                    if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        m_StartPoint = Get2DXYZ(curve.GetEndPoint(1));
                        m_EndPoint = Get2DXYZ(curve.GetEndPoint(0));
                    }
                    m_Bulge = Geometry.GetBulge(m_StartPoint, m_EndPoint, Get2DXYZ(arc.Center), true);
                }
            }
        }
        /// <summary>
        /// 起始点（圆弧的凸度指向为逆时针。正圆弧）
        /// </summary>
        public XYZ StartPoint
        {
            get { return m_StartPoint; }
            set { m_StartPoint = value; }
        }
        /// <summary>
        /// 终止点
        /// </summary>
        public XYZ EndPoint
        {
            get { return m_EndPoint; }
            set { m_EndPoint = value; }
        }
        /// <summary>
        /// 凸度（中心到侧边的物理距离比）
        /// </summary>
        public double Bulge
        {
            get { return m_Bulge; }
            set { m_Bulge = value; }
        }
        /// <summary>
        /// 是否为圆弧
        /// </summary>
        public bool IsArc { get { return !Geometry.IsEqual(m_Bulge, 0.0); } }
        /// <summary>
        /// 若为圆弧，获取圆弧的圆心
        /// </summary>
        public XYZ Center
        {
            get
            {
                // A straight edge has no center, so null is returned instead of calling
                // GetCenterWithBulge.
                if (Geometry.IsEqual(m_Bulge, 0.0))
                    return null;
                XYZ result = null;
                Geometry.GetCenterWithBulge(m_StartPoint, m_EndPoint, m_Bulge, ref result);
                return result;
            }
        }
        /// <summary>
        /// 是否为点，即起点终点是同一个点
        /// </summary>
        public bool IsPoint { get { return m_StartPoint.IsAlmostEqualTo(m_EndPoint); } }

        /// <summary>
        /// Meaningful only for arcs, since Center is null for a straight edge.
        /// </summary>
        public double Radius//半径
        {
            get
            {
                return StartPoint.DistanceTo(Center);
            }
        }

        /// <summary>
        /// 法向量【线（或圆弧）的方向】
        /// </summary>
        public XYZ Normal
        {
            get
            {
                // For an arc the result is +Z for a positive bulge and -Z for a negative one; for
                // a line it is the unit vector from start to end. GetDoubleLine and GetEndsLine
                // compare it with -Z to detect clockwise arcs.
                XYZ normal = null;
                if (IsArc)
                {
                    normal = XYZ.BasisZ;
                    if (Geometry.LessThan(Bulge, 0))
                        normal = -normal;
                }
                else
                {
                    normal = (EndPoint - StartPoint).Normalize();
                }
                return normal;
            }
        }
        public bool IsNull()
        {
            // True when either endpoint is missing, for example after the Curve constructor
            // received an unsupported curve type.
            if (null == m_StartPoint || null == m_EndPoint)
                return true;
            return false;
        }
        /// <summary>
        /// 转换为封装好的曲线数据
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public Curve ConvertTo(Autodesk.Revit.ApplicationServices.Application app)
        {
            Curve result = null;
            // A null edge, or one whose flattened endpoints coincide, yields null, so no
            // zero-length curve is created.
            if (IsNull())
                return result;

            XYZ startPoint = Get2DXYZ(StartPoint);
            XYZ endPoint = Get2DXYZ(EndPoint);
            if (startPoint.IsAlmostEqualTo(endPoint))
                return result;

            if (IsArc)
            {
                XYZ center = null;
                double startAngle = 0, endAngle = 0, radius = 0;

                // Arc.Create with three points needs a point on the arc itself. The start vector
                // is rotated by half the sweep about +Z or -Z (following the bulge sign), which
                // picks the correct side of the chord.
                Geometry.GetArcInfoWithBulge(startPoint, endPoint, Bulge, ref center, ref radius, ref startAngle, ref endAngle);

                double angle = Geometry.BetweenTheAngles(startAngle, endAngle, true) / 2;
                XYZ normal = XYZ.BasisZ;
                if (Geometry.LessThan(Bulge, 0.0))
                    normal = -normal;
                XYZ vPoint = startPoint - center;
                XYZ middlePoint = center + Geometry.RotateTo(vPoint, angle, normal);

                var curve = Arc.Create(startPoint, endPoint, middlePoint);
                return curve;
            }
            else
            {
                var curve = Line.CreateBound(startPoint, endPoint);
                return curve;
            }
        }
        /// <summary>
        /// 交换起点终点（方向相反），得到一个新的封装数据
        /// </summary>
        public EdgeInfo ReverseTo()
        {
            // Returns a new edge with its ends swapped and its bulge negated, so the turn
            // direction reported by Normal flips along with the travel direction; this edge is
            // left unchanged.
            return new EdgeInfo(m_EndPoint, m_StartPoint, -m_Bulge);
        }
        /// <summary>
        /// 交换起点终点（方向相反）
        /// </summary>
        public void ReverseSelf()
        {
            // Same swap and negation as ReverseTo, but applied in place.
            XYZ temp = m_StartPoint;
            m_StartPoint = m_EndPoint;
            m_EndPoint = temp;

            m_Bulge = -m_Bulge;
        }
        /// <summary>
        /// 变换位置，得到一个新的封装数据
        /// </summary>
        /// <param name="matrix"></param>
        public EdgeInfo TransformTo(Transform matrix)
        {
            XYZ startPoint = Geometry.TransformPoint(StartPoint, matrix);
            XYZ endPoint = Geometry.TransformPoint(EndPoint, matrix);
            // Only the endpoints are transformed and the bulge is carried over, so the arc is
            // rebuilt from the new endpoints and the old bulge.
            EdgeInfo result = new EdgeInfo(startPoint, endPoint, m_Bulge);
            return result;
        }

        /// <summary>
        /// 变换位置（该对象本身变换）
        /// </summary>
        public void TransformSelf(Transform matrix)
        {
            // In-place version of TransformTo; the bulge is left untouched.
            m_StartPoint = Geometry.TransformPoint(StartPoint, matrix);
            m_EndPoint = Geometry.TransformPoint(EndPoint, matrix);
        }

        /// <summary>
        /// 线长
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            // Arc length is the sweep angle times the radius. The sweep runs from the start angle
            // to the end angle, or from end to start when the bulge is negative, so clockwise arcs
            // are measured in their own direction.
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);

                double R = center.DistanceTo(StartPoint);
                double startAngle = Geometry.getAngle(center, StartPoint);
                double endAngle = Geometry.getAngle(center, EndPoint);
                double angle = Geometry.BetweenTheAngles(startAngle, endAngle, true);
                if (Geometry.LessThan(Bulge, 0.0))
                {
                    angle = Geometry.BetweenTheAngles(endAngle, startAngle, true);
                }
                return angle * R;
            }
            else
                return StartPoint.DistanceTo(EndPoint);
        }

        /// <summary>
        /// 距离起点的弧长
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public double DistanceToStart(XYZ pt)
        {
            // Same calculation as Length with pt in place of the end point; pt is taken to lie on
            // the edge. For a line it is simply the straight distance from the start point.
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);

                double R = center.DistanceTo(StartPoint);
                double startAngle = Geometry.getAngle(center, StartPoint);
                double endAngle = Geometry.getAngle(center, pt);
                double angle = Geometry.BetweenTheAngles(startAngle, endAngle, true);
                if (Geometry.LessThan(Bulge, 0.0))
                {
                    angle = Geometry.BetweenTheAngles(endAngle, startAngle, true);
                }
                return angle * R;
            }
            else
                return StartPoint.DistanceTo(pt);
        }

        /// <summary>
        /// Builds a new point with Z set to 0. It is protected static so the subclass constructor
        /// can flatten points before calling the base constructor.
        /// </summary>
        protected static XYZ Get2DXYZ(XYZ point3d)
        {
            XYZ result = new XYZ(point3d.X, point3d.Y, 0.0);
            return result;
        }
        /// <summary>
        /// 偏移（偏移不变形）
        /// </summary>
        /// <param name="edgeInfo"></param>
        /// <param name="offset">负数为往圆弧内部收缩，正数为往圆弧外部扩展</param>
        /// <returns></returns>
        public static EdgeInfo Offset(EdgeInfo edgeInfo, double offset)
        {
            XYZ sp = edgeInfo.StartPoint;
            XYZ ep = edgeInfo.EndPoint;
            // Arc: each endpoint moves along its radius to the new radius R + offset, and the
            // bulge is kept. For example, with the center at the origin, R = 2, start (2,0) and
            // offset -0.5, newR is 1.5 and the new start is (1.5,0). An offset of -R collapses
            // both endpoints onto the center.
            if (edgeInfo.IsArc)
            {
                XYZ center = edgeInfo.Center;
                double R = edgeInfo.Radius;
                double newR = R + offset;
                XYZ sv = (sp - center).Normalize() * newR;
                XYZ ev = (ep - center).Normalize() * newR;
                XYZ newStartPoint = center + sv;
                XYZ newEndPoint = center + ev;
                return new EdgeInfo(newStartPoint, newEndPoint, edgeInfo.Bulge);
            }
            else
            {
                // Line: both endpoints shift by the same vector, which is the unit direction
                // turned a quarter turn about Z by RotateTo and scaled by offset, so the copy
                // stays parallel.
                XYZ line = (ep - sp).Normalize();
                XYZ dir = Geometry.RotateTo(line, Math.PI / 2, XYZ.BasisZ) * offset;
                XYZ newStartPoint = sp + dir;
                XYZ newEndPoint = ep + dir;
                return new EdgeInfo(newStartPoint, newEndPoint, 0);
            }
        }

    }

    /// <summary>
    /// 包含边线信息的，带厚度的墙体的数据
    /// </summary>
    public class ThicknessOfEdgeInfo : EdgeInfo
    {
        /// <summary>
        /// The host id starts invalid and is changed only by the copy constructor or the setter.
        /// </summary>
        double m_Thickness = 0.0;
        ElementId m_HostElementId = ElementId.InvalidElementId;
        public ThicknessOfEdgeInfo(ThicknessOfEdgeInfo other)
            : base(other.StartPoint, other.EndPoint, other.Bulge)
        {
            m_Thickness = other.Thickness;
            m_HostElementId = other.m_HostElementId;
        }
        /// <summary>
        /// Unlike the base point constructor, this one flattens both points to Z = 0.
        /// </summary>
        public ThicknessOfEdgeInfo(XYZ startPoint, XYZ endPoint, double bulge, double thickness)
            : base(EdgeInfo.Get2DXYZ(startPoint), EdgeInfo.Get2DXYZ(endPoint), bulge)
        {
            m_Thickness = thickness;
        }
        /// <summary>
        /// Passes false, so arcs are stored counterclockwise, with their endpoints swapped if
        /// needed.
        /// </summary>
        public ThicknessOfEdgeInfo(Curve curve, double thickness)
            : base(curve, false)
        {
            m_Thickness = thickness;
        }

        /// <summary>
        /// 厚度
        /// </summary>
        public double Thickness
        {
            get { return m_Thickness; }
            set { m_Thickness = value; }
        }

        public ElementId HostElementId
        {
            get { return m_HostElementId; }
            set { m_HostElementId = value; }
        }

        /// <summary>
        /// 返回两条自己双线数据
        /// </summary>
        /// <param name="negativeLine">负数是自己往外收缩得到的线</param>
        /// <param name="positiveLine">正数是自己往外收展开的线</param>
        public void GetDoubleLine(ref EdgeInfo negativeLine, ref EdgeInfo positiveLine)
        {
            // Each side line is offset by half the thickness. For arcs the factor notCarePlus is 1
            // unless Normal is -Z, so the sign is reversed for clockwise arcs. For example, with
            // thickness 0.4 a counterclockwise arc of radius R gives a negative line at R-0.2 and
            // a positive line at R+0.2; a clockwise arc gives the reverse.
            if (IsArc)
            {
                bool outer = true;//圆弧外是面
                if (Normal.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    outer = false;
                }
                double notCarePlus = -1;
                if (outer)
                    notCarePlus = 1;
                negativeLine = EdgeInfo.Offset(this, -m_Thickness / 2 * notCarePlus);
                positiveLine = EdgeInfo.Offset(this, +m_Thickness / 2 * notCarePlus);

            }
            else
            {
                negativeLine = EdgeInfo.Offset(this, -m_Thickness / 2);
                positiveLine = EdgeInfo.Offset(this, +m_Thickness / 2);
            }
        }
        /// <summary>
        /// 返回端面的四条（有重复的线的）数据
        /// </summary>
        /// <param name="endsLineList">端面相关数据的列表</param>
        public void GetEndsLine(ref List<EdgeInfo> endsLineList)
        {
            // A zero thickness adds nothing, since the end lines would have no length.
            if (Geometry.IsEqual(Thickness, 0.0))
                return;

            // Repeats the offset logic of GetDoubleLine to get the two side lines.
            EdgeInfo negativeLine = null, positiveLine = null;
            if (IsArc)
            {
                bool outer = true;//圆弧外是面
                if (Normal.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    outer = false;
                }
                double notCarePlus = -1;
                if (outer)
                    notCarePlus = 1;
                negativeLine = EdgeInfo.Offset(this, -m_Thickness / 2 * notCarePlus);
                positiveLine = EdgeInfo.Offset(this, +m_Thickness / 2 * notCarePlus);
            }
            else
            {
                negativeLine = EdgeInfo.Offset(this, -m_Thickness / 2);
                positiveLine = EdgeInfo.Offset(this, +m_Thickness / 2);
            }
            // Adds four straight segments, two at each end, each running from a side line's
            // endpoint back to the centerline endpoint, so each pair together spans the wall's end
            // face. The list is appended to, not cleared.
            EdgeInfo line1 = new EdgeInfo(negativeLine.StartPoint, StartPoint, 0);
            endsLineList.Add(line1);
            EdgeInfo line2 = new EdgeInfo(positiveLine.StartPoint, StartPoint, 0);
            endsLineList.Add(line2);

            EdgeInfo line3 = new EdgeInfo(negativeLine.EndPoint, EndPoint, 0);
            endsLineList.Add(line3);
            EdgeInfo line4 = new EdgeInfo(positiveLine.EndPoint, EndPoint, 0);
            endsLineList.Add(line4);

        }
    }
}
