/*
 * Wraps one Revit MEP curve (a pipe or a duct) and caches its two End connectors, its Curve-type
 * side connectors, the start connector's shape and a horizontal, vertical or sloped code, all
 * filled by InitCustomConnector. Most geometric queries compare distances between those cached
 * origins and a point or another curve, which each such method wraps in a fresh HYPiping to read
 * its ends. Editing methods (Separate, Combine, both Extend overloads) disconnect neighbours,
 * rewrite the location curve, regenerate, reread the connectors through ChangePiping and then
 * reconnect by matching origins. The cached connectors are only refreshed by that path, so an
 * element edited elsewhere needs a new wrapper. The remaining members read or write built-in
 * parameters and the default fitting families of the pipe or duct type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Drawing;
using System.Runtime.Remoting.Contexts;
using WelviVio.Revit.RevitExtension;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// MEP管道
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HYPiping<T> where T : MEPCurve
    {
        /// <summary>
        /// 临时增加字段存储是否连接管道变化连接
        /// </summary>
        private bool isSeparate;
        /// <summary>
        /// The wrapped element. ChangePiping is the only place that replaces it after construction,
        /// and it always re-runs InitCustomConnector so the cached connector fields describe the
        /// current geometry.
        /// </summary>
        private T piping = default(T);
        /// <summary>
        /// 自定义起终点的连接
        /// </summary>
        private HYConnector startConnector=null;
        /// <summary>
        /// The two End connectors, in the order the connector manager's iterator yields them.
        /// Nothing here ties "start" to the location curve's parameter 0, which is why Separate
        /// finds the connector at the curve's end point by distance instead of taking endConnector
        /// directly.
        /// </summary>
        private HYConnector endConnector=null;
        /// <summary>
        /// 管道向量
        /// </summary>
        public XYZ PipeVector { get => startConnector.Origin.Subtract(endConnector.Origin).Normalize(); }
        /// <summary>
        /// 管道外径
        /// </summary>
        public double PipeOutDiameter {
            // Only a Pipe is asked for its outer diameter. Any other curve type reports
            // double.MaxValue, so a caller testing "outer diameter below a limit" gets false for
            // ducts. GetOuterDiameter further down returns 0 in the same case instead.
            get {
                if (this.piping is Pipe)
                {
                    return (this.piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                }
                else
                {
                    return double.MaxValue;
                }
            } }
        /// <summary>
        /// 管道保温层厚度
        /// </summary>
        public double InsulationThickness { get => this.piping.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble(); }
        /// <summary>
        /// 空间原点到投影点距离
        /// </summary>
        public double DistanceToSpecProPoint { get => new XYZ(0, 0, 0).DistanceTo(this.SpecProjectPoint); }
        /// <summary>
        /// 投影到点，没有在直线上都为是在直线上
        /// </summary>
        public XYZ SpecProjectPoint { get => this.GetProjectPoint(new XYZ(0, 0, 0), true); }
        /// <summary>
        /// 管道坡度，水平管道没有坡度
        /// </summary>
        public double Slope
        {
            // Pipes and ducts each read their own slope parameter. Any other MEPCurve keeps the
            // initial 0, the same value a level run reports.
            get
            {
                double slope = 0;
                if(this.piping is Pipe)
                {
                    slope = (this.piping as Pipe).GetParameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble();
                }
                if(this.piping is Duct)
                {
                    slope = (piping as Duct).GetParameter(BuiltInParameter.RBS_DUCT_SLOPE).AsDouble();
                }
                return slope;
            }
        }
        /// <summary>
        /// 管道起终点直线
        /// </summary>
        public HYLine PipeLine { get => new HYLine(this.StartConnector.Origin, this.EndConnector.Origin); }
        /// <summary>
        /// 是否是立管
        /// </summary>
        public bool IsRiserPipe { get =>  BradaDor.isRiserPiping(piping); }
        /// <summary>
        /// Curve-type connectors along the body of the curve, such as the ones a takeoff attaches
        /// to. SideConnectorChange walks this list to recreate those takeoffs on a replacement
        /// curve.
        /// </summary>
        private IList<Connector> sideConnector = null;
        /// <summary>
        /// Placeholder only. InitCustomConnector overwrites it with the start connector's shape
        /// during construction.
        /// </summary>
        private ConnectorProfileType shape = ConnectorSharp.Rect;
        /// <summary>
        /// 0表示水平，1表示竖直，2表示斜
        /// </summary>
        private int pipingPositionType = 0;
        /// <summary>
        /// Connectors are read at once, so the element must already have at least two End
        /// connectors. globalPoint stays null, which makes BeMiddlePointDuct return true,
        /// getPipingReferenceLine return null and GetAppropriateConnector fall back to the nearest
        /// end.
        /// </summary>
        public HYPiping(T piping)
        {
            this.piping = piping;
            this.isSeparate = false;
            InitCustomConnector(piping);
        }
        /// <summary>
        /// Stores the reference point used later by GetAppropriateConnector, BeMiddlePointDuct,
        /// GetGlobalEdge and getPipingReferenceLine. Initialization itself does not read it, so the
        /// order of the two assignments does not matter.
        /// </summary>
        public HYPiping(T piping,XYZ globalPoint)
        {
            this.piping = piping;
            this.isSeparate = false;
            this.globalPoint = globalPoint;
            InitCustomConnector(piping);
        }
        /// <summary>
        /// 初始化管道的端口、侧面端口、形状和位置类型
        /// </summary>
        /// <param name="piping"></param>
        private void InitCustomConnector(T piping)
        {
            // A new list replaces the old one rather than being appended to. Re-running after an
            // edit therefore drops connectors that belonged to the previous geometry.
            sideConnector = new List<Connector>();
            IList<HYConnector> mainConnectors = new List<HYConnector>();
            // Every connector is visited. End connectors become the main pair, Curve connectors
            // the side list, and any other type (for example Physical) is ignored here.
            ConnectorSetIterator connectionIt = piping.ConnectorManager.Connectors.ForwardIterator();
            while (connectionIt.MoveNext())
            {
                Connector conn = connectionIt.Current as Connector;
                if (conn.ConnectorType == ConnectorType.End)
                {
                    mainConnectors.Add(new HYConnector(conn));
                }
                else if (conn.ConnectorType == ConnectorType.Curve)
                {
                    sideConnector.Add(conn);
                }
            }
            // ElementAt(0) and ElementAt(1) need at least two End connectors, and LINQ throws
            // ArgumentOutOfRangeException when there are fewer. Any End connectors beyond the
            // second are ignored.
            this.startConnector = mainConnectors.ElementAt(0);
            this.endConnector = mainConnectors.ElementAt(1);
            // The start connector's shape stands for the whole curve. The code below classifies
            // the run: a Z difference under 0.0001 ft gives 0 (horizontal); otherwise X and Y both
            // equal within 0.0001 give 1 (vertical); anything else gives 2 (sloped). For example,
            // ends (0,0,0) and (0,0,10) give 1, and ends (0,0,0) and (5,0,1) give 2. The
            // horizontal test runs first, so a curve with both ends at the same place counts as
            // horizontal.
            this.shape=this.startConnector.Connector.Shape;
            //根据同侧两个端口的坐标判断管道位置 0为水平，1为竖直，2为斜
            if (Math.Abs(this.startConnector.Origin.Z - this.endConnector.Origin.Z) < 0.0001)
            {
                //水平管道
                this.pipingPositionType = 0;
            }
            else if (Math.Abs(this.startConnector.Origin.X - this.endConnector.Origin.X) < 0.0001
                && Math.Abs(this.startConnector.Origin.Y - this.endConnector.Origin.Y) < 0.0001)
            {
                //立管
                this.pipingPositionType = 1;
            }
            else
            {
                //斜管
                this.pipingPositionType = 2;
            }
        }
        /// <summary>
        /// 获取应该连接的管道末端接头
        /// </summary>
        /// <param name="xyzIntersection">交点</param>
        /// <param name="beFar">取距离交点近的还是远的端头，true为远的端头</param>
        /// <returns></returns>
        public Connector GetCloseConnector(XYZ xyzIntersection, bool beFar = false)
        {
            Connector conn = null;
            // Both comparisons are strict, so equal distances pick endConnector in either mode.
            // Example: with the point at (0,0,0), start at (2,0,0) and end at (10,0,0), near mode
            // gives the start connector and far mode gives the end connector.
            if (beFar)
            {
                conn = BradaDor.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) > BradaDor.DistanceTwoXYZ(xyzIntersection, endConnector.Origin) ? startConnector.Connector : endConnector.Connector;
            }
            else
            {
                conn = BradaDor.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) < BradaDor.DistanceTwoXYZ(xyzIntersection, endConnector.Origin) ? startConnector.Connector : endConnector.Connector;
            }
            return conn;
        }
        /// <summary>
        /// 是否是风管中间点
        /// 风道中间位置添加直角管件的计算方式：
        /// 求传入点到每一端的距离的差，然后用来获得各个末端的端口坐标，用获得的坐标来连接现有端口，最后连接创建出的管件
        /// </summary>
        /// <returns></returns>
        public bool BeMiddlePointDuct()
        {
            // With no global point there is nothing to measure, and the method treats that case as
            // the middle.
            XYZ glbPoint = this.GlobalPoint;
            if (glbPoint == null)
            {
                return true;
            }
            double distanceStart = this.StartConnector.Origin.DistanceTo(glbPoint);
            double distanceEnd = this.EndConnector.Origin.DistanceTo(glbPoint);
            // 3.0 / 304.8 is 3 mm in feet, Revit's internal length unit. Example: on a 10 ft duct,
            // a point 5.004 ft from the start and 4.996 ft from the end differs by 0.008 ft (about
            // 2.4 mm), so it counts as the middle. Distances are measured straight to the
            // connector origins, so the point need not lie on the axis.
            if (Math.Abs(distanceStart - distanceEnd) < 3.0 / 304.8)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 距离点最近的端口
        /// </summary>
        /// <param name="xyzIntersection"></param>
        /// <returns></returns>
        public Connector GetNearConnectorToPoint(XYZ xyzIntersection)
        {
            Connector conn;
            // Used by Separate to find the connector sitting on the location curve's end point.
            // Equal distances return endConnector because the comparison is strict.
            double startDis = BradaDor.DistanceTwoXYZ(xyzIntersection, startConnector.Origin);
            double endDis = BradaDor.DistanceTwoXYZ(xyzIntersection, endConnector.Origin);
            //比较入参值和两个端口的距离
            conn = startDis < endDis ? startConnector.Connector : endConnector.Connector;
            return conn;
        }
        /// <summary>
        /// 获取应该连接的端口(注意是管道的端口)
        /// </summary>
        /// <param name="xyzIntersection"></param>
        /// <returns></returns>
        public Connector GetAppropriateConnector(XYZ xyzIntersection)
        {
            Connector conn = null;
            // The extension test runs first, so a point exactly on an end (which passes both
            // tests) takes this branch. A point beyond an end returns that end's connector, since
            // it is the nearer one. A point that is on neither the segment nor its extension gets
            // null.
            if (IsPointOnPipingCurveExtension(xyzIntersection))
            {
                conn = BradaDor.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) < BradaDor.DistanceTwoXYZ(xyzIntersection, endConnector.Origin) ? startConnector.Connector : endConnector.Connector;
            }
            else if (IsPointOnPipingCurve(xyzIntersection))
            {
                if (globalPoint != null)
                {
                    // |d(g,x) + d(g,start) − d(x,start)| is near zero when the global point g lies
                    // between x and the start. Example: a run from (0,0,0) to (10,0,0), x =
                    // (5,0,0), g = (8,0,0): startDis = |3+8−5| = 6 and endDis = |3+2−5| = 0. The
                    // start connector is chosen, which is the end on the far side of x from g.
                    double startDis = Math.Abs(BradaDor.DistanceTwoXYZ(globalPoint, xyzIntersection) + BradaDor.DistanceTwoXYZ(globalPoint, startConnector.Origin) - BradaDor.DistanceTwoXYZ(xyzIntersection, startConnector.Origin));
                    double endDis = Math.Abs(BradaDor.DistanceTwoXYZ(globalPoint, xyzIntersection) + BradaDor.DistanceTwoXYZ(globalPoint, endConnector.Origin) - BradaDor.DistanceTwoXYZ(xyzIntersection, endConnector.Origin));
                    conn = startDis > endDis ? startConnector.Connector : endConnector.Connector;
                }
                else
                {
                    // Without a global point, a point on the segment takes the nearer end, just
                    // like the extension case.
                    conn = BradaDor.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) < BradaDor.DistanceTwoXYZ(xyzIntersection, endConnector.Origin) ? startConnector.Connector : endConnector.Connector;
                }
            }
            return conn;
        }
        /// <summary>
        /// 获取连接管道的连接件的位置
        /// </summary>
        /// <param name="conn1"></param>
        /// <param name="conn2"></param>
        /// <returns>返回-2，无参数。返回-1，两个接口方向不相反。1，在同一轴线上。0，不在同一轴线上</returns>
        public int CheckConnLocation(Connector conn1,Connector conn2)
        {
            // Both arguments are required; a null on either side returns -2 before any geometry is
            // read.
            if(conn1==null || conn2 == null)
            {
                return -2;
            }
            XYZ conn1Z = conn1.CoordinateSystem.BasisZ;
            XYZ conn2Z = conn2.CoordinateSystem.BasisZ;
            // BasisZ is each connector's facing direction. They must point at each other, opposite
            // within 0.001, or the result is -1 no matter where the connectors sit.
            if (!conn1Z.IsAlmostEqualTo(conn2Z.Multiply(-1), 0.001))
                return -1;
            XYZ ptOrigin1 = conn1.Origin;
            XYZ ptOrigin2 = conn2.Origin;
            // The line from origin 1 to origin 2 must run along conn1's facing direction, within
            // 0.0001 rad either way, for 1 (same axis). Example: facing connectors at (0,0,0) and
            // (0,0,5) with Z axes ±(0,0,1) give 1; moving the second to (1,0,5) gives 0.
            XYZ dirVec = ptOrigin2.Subtract(ptOrigin1).Normalize();
            double angelBetween = conn1Z.AngleTo(dirVec);
            if (angelBetween < 0.0001 || Math.Abs(angelBetween - Math.PI) < 0.0001)
                return 1;

            return 0;
        }
        /// <summary>
        /// 返回 -1其他关系，0为矩形同一个矩形方向的宽度，1管道的高度比较，2基管的高度比较
        /// </summary>
        /// <param name="duct1"></param>
        /// <param name="duct2"></param>
        /// <returns></returns>
        public int CheckDuctsRelation(Duct duct1, Duct duct2)
        {
            // A null duct returns -1. Height equality is tested before width and offset, so two
            // ducts equal in all three report 1. Each comparison uses a 0.005 ft tolerance, and -2
            // means none of the three match.
            if (duct1 == null || duct2 == null)
                return -1;

            double duct1Width = duct1.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
            double duct1Height = duct1.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
            double duct1Offset = duct1.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();

            double duct2Width = duct2.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
            double duct2Height = duct2.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
            double duct2Offset = duct2.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();

            if (Math.Abs(duct1Height - duct2Height) < 0.005)
                return 1;
            else if (Math.Abs(duct1Width - duct2Width) < 0.005)
                return 0;
            else if (Math.Abs(duct1Offset - duct2Offset) < 0.005)
                return 2;
            else return -2;
        }
        /// <summary>
        /// 点在管道延长线上
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnPipingCurveExtension(XYZ xyz)
        {
            //连接件1到点的距离+连接件2到点的距离-距离
            bool b = false;
            // A point on the infinite line outside the segment satisfies |d(P,A) − d(P,B)| = |AB|.
            // Example: A = (0,0,0), B = (10,0,0), P = (12,0,0) gives |12 − 2| = 10, so true. The
            // interior point (5,0,0) gives 0 and fails. Either end point itself passes, because |0
            // − 10| = 10.
            if (Math.Abs(Math.Abs(BradaDor.DistanceTwoXYZ(xyz, startConnector.Origin) - BradaDor.DistanceTwoXYZ(xyz, endConnector.Origin)) - BradaDor.DistanceTwoXYZ(startConnector.Origin, endConnector.Origin)) < 0.0001)
            {
                b = true;
            }

            return b;

        }
        /// <summary>
        /// 点在管道上
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnPipingCurve(XYZ xyz)
        {
            bool b = false;
            // The triangle rule d(P,A) + d(P,B) = |AB| holds only on the closed segment. The
            // 0.0001 tolerance applies to that length sum, so a sideways offset is allowed more:
            // at the middle of a 10 ft run the sum grows by about h²/5, which lets points up to
            // about 0.022 ft off the axis pass.
            if (Math.Abs(BradaDor.DistanceTwoXYZ(xyz, startConnector.Origin) + BradaDor.DistanceTwoXYZ(xyz, endConnector.Origin) - BradaDor.DistanceTwoXYZ(startConnector.Origin, endConnector.Origin)) < 0.0001)
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 获取连接件
        /// </summary>
        /// <param name="othePiping"></param>
        /// <returns></returns>
        public IList<Connector> GetAppropriateConnector(T othePiping)
        {
            IList<Connector> connectors = new List<Connector>();
            // The other curve's end is chosen by its distance from this curve's start only. Then
            // the nearer of this curve's two ends to that end is taken, and the result is [this
            // connector, other connector]. Example: this curve runs 0 to 10 on X, the other 12 to
            // 20. The other start (12) beats its end (20) from this start, and this end (10) is 2
            // from it against 12 from this start, so the result is [this end, other start].
            HYPiping<T> hyPiping = new HYPiping<T>(othePiping);
            if (BradaDor.DistanceTwoXYZ(this.startConnector.Origin, hyPiping.StartConnector.Origin) < BradaDor.DistanceTwoXYZ(this.startConnector.Origin, hyPiping.EndConnector.Origin))
            {
                if (BradaDor.DistanceTwoXYZ(this.startConnector.Origin, hyPiping.StartConnector.Origin) < BradaDor.DistanceTwoXYZ(this.endConnector.Origin, hyPiping.StartConnector.Origin))
                {
                    connectors.Add(this.startConnector.Connector);
                    connectors.Add(hyPiping.StartConnector.Connector);
                }
                else
                {
                    connectors.Add(this.endConnector.Connector);
                    connectors.Add(hyPiping.StartConnector.Connector);
                }
            }
            else
            {
                if (BradaDor.DistanceTwoXYZ(this.startConnector.Origin, hyPiping.EndConnector.Origin) < BradaDor.DistanceTwoXYZ(this.endConnector.Origin, hyPiping.EndConnector.Origin))
                {
                    connectors.Add(this.startConnector.Connector);
                    connectors.Add(hyPiping.EndConnector.Connector);
                }
                else
                {
                    connectors.Add(this.endConnector.Connector);
                    connectors.Add(hyPiping.EndConnector.Connector);
                }
            }
            return connectors;
        }
        /// <summary>
        /// 0表示水平，1表示竖直，2表示斜
        /// </summary>
        public int PipingPositionType { get => this.pipingPositionType;}
        /// <summary>
        /// Optional reference point, typically a picked location. The constructor or the
        /// GlobalPoint setter provides it; nothing in the class derives it.
        /// </summary>
        private XYZ globalPoint = null;
        /// <summary>
        /// 基于全局的点，主要是方便给ivertical方法和RebuildPiping方法传入
        /// </summary>
        public XYZ GlobalPoint
        {
            get
            {
                return globalPoint;
            }
            set
            {
                globalPoint = value;
            }
        }
        /// <summary>
        /// 风管起始接头
        /// </summary>
        public HYConnector StartConnector
        {
            // Returns the cached wrapper, which is refreshed only through ChangePiping. After an
            // outside edit to the element, its Origin may no longer match the model.
            get
            {
                return this.startConnector;
            }
        }
        /// <summary>
        /// 风管末端接头
        /// </summary>
        public HYConnector EndConnector
        {
            get
            {
                return this.endConnector;
            }
        }
        
        /// <summary>
        /// 如果管道没有连接就是true，如果有连接件就是false
        /// </summary>
        public bool IsSeparate { get { return this.isSeparate; } }
        /// <summary>
        /// 接头形状
        /// </summary>
        public ConnectorProfileType Shape { get => this.shape; }
        /// <summary>
        /// 两个管道是否在一条线上
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsPipingOnLine(T otherPiping)
        {
            //起点和终点判断进行判断
            bool b = false;
            // Both ends of the other curve must lie on this curve's segment or its extension, so a
            // true result means the two runs are collinear. A separate wrapper is built so the
            // other element's End connectors can be read.
            HYPiping<T> hypiping = new HYPiping<T>(otherPiping);
            if (IsPointOnPipingLine(hypiping.StartConnector.Origin) && IsPointOnPipingLine(hypiping.EndConnector.Origin))
            {
                b = true;
            }
            return b;
            
        }
        /// <summary>
        /// 点是否在管道线的位置，包括管道上
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnPipingLine(XYZ xyz)
        {
            bool b=false;
            // Combining the two tests covers the whole infinite line: on the segment, at either
            // end, or beyond an end.
            if(IsPointOnPipingCurve(xyz)|| IsPointOnPipingCurveExtension(xyz))
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 点在管道上，且到两端的距离都大于偏差值
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        public bool IsPointOnPipingCurve(XYZ xyz, double deviation)
        {
            bool b = false;
            // This is the same length-sum test as the single-argument overload, plus a clearance
            // rule: the point must also be farther than deviation from both ends. Example: on a 10
            // ft run with deviation 0.5, a point 0.3 ft from the start is rejected.
            // CheckPipingsPosition passes the curve's diameter here, so an intersection near an
            // end counts as off the curve.
            if (Math.Abs(xyz.DistanceTo(this.StartConnector.Origin) + xyz.DistanceTo(this.EndConnector.Origin) - this.StartConnector.Origin.DistanceTo(this.EndConnector.Origin)) < 0.0001)
            {
                if (xyz.DistanceTo(this.StartConnector.Origin) > deviation && xyz.DistanceTo(this.EndConnector.Origin) > deviation)
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 是否相交
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsIntersection(T otherPiping)
        {
            bool b = false;
            // Delegates to the single-argument IntersectionPoint, which intersects infinite lines
            // in 3D. Parallel curves that are not coincident, and skew curves at different
            // heights, therefore report no intersection.
            if (this.IntersectionPoint(otherPiping) != null)
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 旋转风管
        /// </summary>
        /// <param name="newDuct"></param>
        /// <returns></returns>
        public bool BeRotateDuct(Duct newDuct)
        {
            //设置主风管
            HYPiping<Duct> hyMainDuct = new HYPiping<Duct>(newDuct);
            //判断是否需要旋转
            if (this.Shape != ConnectorSharp.Rect || !BradaDor.IsRiserDuct(newDuct))
                return false;
            //计算宽高
            double mainWidthOrDiameter = this.GetWeightOrDiameter();
            // Execution only gets here when this wrapper's shape is rectangular and
            // BradaDor.IsRiserDuct accepts newDuct. The width and height both come from this duct,
            // not from newDuct. A difference under 1 mm (1/304.8 ft) means a square section, which
            // looks the same in every orientation, so false is returned.
            double mainHeightOrDiameter = this.GetHeightOrDiameter();
            //宽高相等不需要旋转
            if (Math.Abs(mainWidthOrDiameter - mainHeightOrDiameter) < 1.0 / 304.8)
                return false;
            //宽>高
            bool bWidth = mainWidthOrDiameter > mainHeightOrDiameter;
            //主风管宽度线
            HYLine hyLine = this.GetDuctWidthLine(this.Piping as Duct, bWidth);
            // newDuct is moved along its start connector's BasisX and then by the negated vector,
            // so the two calls pass opposite offsets. The following Regenerate updates the model
            // before GetDuctWidthLine reads newDuct's faces.
            HYRotateFamilyInstance rotater = new HYRotateFamilyInstance();
            var mainDirVector = hyMainDuct.StartConnector.Connector.CoordinateSystem.BasisX;
            rotater.MoveElement(mainDirVector, newDuct);
            rotater.MoveElement(-1 * mainDirVector, newDuct);
            this.Piping.Document.Regenerate();
            //旋转后的宽度线
            HYLine newHyLine = this.GetDuctWidthLine(newDuct, bWidth);
            // If either width line cannot be built, true is returned, which means rotation is
            // reported as needed.
            if (hyLine == null || newHyLine == null)
            {
                return true;
            }
            //平行
            if (!hyLine.IsParallel(newHyLine.Line))
            {
                // The reference line comes from this duct and the new line from newDuct. When the
                // two are not parallel, their long sides do not line up and the method returns
                // true; parallel lines return false.
                return true;
            }
            return false;
        }
        /// <summary>
        /// 旋转新立管
        /// </summary>
        /// <param name="terminal"></param>
        /// <returns></returns>
        public bool BeRotateDuct(FamilyInstance terminal)
        {
            // Unlike the Duct overload, the wrapped duct itself must be a rectangular riser. The
            // terminal's connector must also be rectangular and not square within 1 mm.
            if (this.Shape != ConnectorSharp.Rect || !BradaDor.IsRiserDuct(this.Piping as Duct))
                return false;
            Connector connector = BradaDor.GetElementConnector(terminal);
            if (connector.Shape != ConnectorSharp.Rect)
                return false;
            //计算宽高
            if (Math.Abs(connector.Width - connector.Height) < 1.0 / 304.8)
                return false;
            //宽>高
            bool bWidth = connector.Width > connector.Height;
            //主风管宽度线
            HYLine hyLine = this.GetTerminalWidthLine(terminal, bWidth);
            // The reference width line comes from a face of the terminal. It is compared with this
            // duct's own width line after the move-and-back and the regeneration, the same
            // sequence the Duct overload uses.
            HYRotateFamilyInstance rotater = new HYRotateFamilyInstance();
            var mainDirVector = this.StartConnector.Connector.CoordinateSystem.BasisX;
            Duct newDuct = this.Piping as Duct;
            rotater.MoveElement(mainDirVector, newDuct);
            rotater.MoveElement(-1 * mainDirVector, newDuct);
            this.Piping.Document.Regenerate();
            //旋转后的宽度线
            HYLine newHyLine = this.GetDuctWidthLine(newDuct, bWidth);
            if (hyLine == null || newHyLine == null)
            {
                return true;
            }
            //平行
            if (!hyLine.IsParallel(newHyLine.Line))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="terminal"></param>
        /// <returns></returns>
        public bool BeRotate(FamilyInstance terminal)
        {
            // Same steps as the terminal overload of BeRotateDuct, but without the riser check:
            // only the two rectangular shapes and the width/height difference decide whether it
            // continues.
            if (this.Shape != ConnectorSharp.Rect)
                return false;
            Connector connector = BradaDor.GetElementConnector(terminal);
            if (connector.Shape != ConnectorSharp.Rect)
                return false;
            //计算宽高
            if (Math.Abs(connector.Width - connector.Height) < 1.0 / 304.8)
                return false;
            //宽>高
            bool bWidth = connector.Width > connector.Height;
            //主风管宽度线
            HYLine hyLine = this.GetTerminalWidthLine(terminal, bWidth);
            HYRotateFamilyInstance rotater = new HYRotateFamilyInstance();
            var mainDirVector = this.StartConnector.Connector.CoordinateSystem.BasisX;
            Duct newDuct = this.Piping as Duct;
            rotater.MoveElement(mainDirVector, newDuct);
            rotater.MoveElement(-1 * mainDirVector, newDuct);
            this.Piping.Document.Regenerate();
            //旋转后的宽度线
            HYLine newHyLine = this.GetDuctWidthLine(newDuct, bWidth);
            if (hyLine == null || newHyLine == null)
            {
                return true;
            }
            //平行
            if (!hyLine.IsParallel(newHyLine.Line))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取族实例的宽度线
        /// </summary>
        /// <param name="terminal"></param>
        /// <param name="widthMax"></param>
        /// <returns></returns>
        private HYLine GetTerminalWidthLine(FamilyInstance terminal, bool widthMax)
        {
            HYLine resultLine = null;
            Document document = terminal.Document;
            // The faces come from UnifiedModified.GetFamilyInstanceSurface, and the connector is
            // the terminal's HVAC connector. Fewer than two faces ends the search with null.
            IList<PlanarFace> terminalFaces = UnifiedModified.GetFamilyInstanceSurface(document, terminal);
            Connector connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal);
            PlanarFace widthFace = null;
            //当风管表面数量大于1的时候
            if (terminalFaces.Count <= 1)
            {
                return resultLine;
            }
            // The width face is the face whose area equals the connector's width × height (within
            // 0.0001 sq ft) and whose normal matches the connector's BasisZ. Example: a 2 × 1 ft
            // connector looks for a 2 sq ft face facing the same way as the connector.
            double connCrosssArea = connector.Width * connector.Height;
            XYZ viewDir = connector.CoordinateSystem.BasisZ.Normalize();
            //寻找面积相同的宽面
            foreach (PlanarFace ductFace in terminalFaces)
            {
                if (Math.Abs(ductFace.Area - connCrosssArea) < 0.0001 && UnifiedModified.GetPlanarFaceNormal(ductFace).IsAlmostEqualTo(viewDir))
                {
                    widthFace = ductFace;
                    break;
                }
            }
            if (widthFace == null)
            {
                return resultLine;
            }
            //在宽面上寻找长度最大的线
            Edge edge = null;
            // Every edge of every loop on that face is examined, with the first edge seeding the
            // comparison. The longest is kept when widthMax is true, otherwise the shortest, and
            // ties keep the earlier edge. For a 2 × 1 ft rectangle that gives a 2 ft side or a 1
            // ft side.
            double edgeSize = 0;
            Edge edCheck = null;
            foreach (EdgeArray edgeArray in widthFace.EdgeLoops)
            {
                if (edgeArray.Size < 1) continue;
                for (int i = 0; i < edgeArray.Size; i++)
                {
                    edCheck = edgeArray[i];
                    if (edge == null)
                    {
                        edge = edCheck;
                        edgeSize = edCheck.ApproximateLength;
                    }
                    else
                    {
                        if (widthMax)
                        {
                            if (edCheck.ApproximateLength > edgeSize)
                            {
                                edge = edCheck;
                                edgeSize = edCheck.ApproximateLength;
                            }
                        }
                        else
                        {
                            if (edCheck.ApproximateLength < edgeSize)
                            {
                                edge = edCheck;
                                edgeSize = edCheck.ApproximateLength;
                            }
                        }
                    }
                }
            }
            if (edge != null)
            {
                var curve = edge.AsCurve();
                // The chosen edge becomes a bound HYLine between its curve's two end points, read
                // through the GetHYEndPoint extension.
                resultLine = new HYLine(curve.GetHYEndPoint(0), curve.GetHYEndPoint(1));
            }
            return resultLine;
        }

        /// <summary>
        /// Finds the duct face whose normal runs along the start connector's BasisZ, either way,
        /// which is a face square to the duct's axis. It then returns an edge of that face as a
        /// line, longest or shortest according to widthMax. A duct with no faces returns null.
        /// </summary>
        private HYLine GetDuctWidthLine(Duct duct, bool widthMax)
        {
            HYLine resultLine = null;
            HYPiping<Duct> hypiping = new HYPiping<Duct>(duct);
            IList<PlanarFace> ductFaces = UnifiedModified.GetDuctSurface(duct);
            PlanarFace targetFace = null;
            // A fresh wrapper supplies the given duct's own start connector, so the axis direction
            // belongs to that duct and not to this wrapper's curve.
            var mainDirVector = hypiping.StartConnector.Connector.CoordinateSystem.BasisZ;
            //当风管表面数量大于0的时候
            if (ductFaces.Count <= 0)
            {
                return resultLine;
            }
            foreach (PlanarFace ductFace in ductFaces)
            {
                var faceVector = ductFace.FaceNormal();
                if (faceVector.IsAlmostEqualTo(mainDirVector, 0.0001) || faceVector.IsAlmostEqualTo(-1 * mainDirVector, 0.0001))
                {
                    targetFace = ductFace;
                    break;
                }
            }
            Edge edge = null;
            double edgeSize = 0;
            Edge edCheck = null;
            // Each non-empty loop offers only its first edge as a candidate. Among those
            // candidates the longest is kept when widthMax is true, and the shortest otherwise.
            foreach (EdgeArray edgeArray in targetFace.EdgeLoops)
            {
                if (edgeArray.Size < 1) continue;
                edCheck = edgeArray[0];
                if (edge == null)
                {
                    edge = edCheck;
                    edgeSize = edCheck.ApproximateLength;
                }
                else
                {
                    if (widthMax)
                    {
                        if (edCheck.ApproximateLength > edgeSize)
                        {
                            edge = edCheck;
                            edgeSize = edCheck.ApproximateLength;
                        }
                    }
                    else
                    {
                        if (edCheck.ApproximateLength < edgeSize)
                        {
                            edge = edCheck;
                            edgeSize = edCheck.ApproximateLength;
                        }
                    }
                }
            }
            if (edge != null)
            {
                var curve = edge.AsCurve();
                // As in GetTerminalWidthLine, the edge's two end points become the returned line.
                resultLine = new HYLine(curve.GetHYEndPoint(0), curve.GetHYEndPoint(1));
            }
            return resultLine;
        }
        /// <summary>
        /// 复杂的不使用内置的判断的相交方法，包含是否XY重合
        /// </summary>
        /// <param name="pipingOther"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(T pipingOther, bool deviation)
        {
            // Both of this curve's ends are projected onto the other curve's infinite line, and
            // the projection closer to its own source end is returned. Example: this run from
            // (2,0,1) to (5,3,4) and the other along the X axis give (2,0,0) at distance 1 and
            // (5,0,0) at distance 5, so (2,0,0) is returned.
            XYZ resultPoint = null;
            HYPiping<T> hyPiping = new HYPiping<T>(pipingOther);
            XYZ start = hyPiping.GetProject(this.startConnector.Origin, true);
            XYZ end = hyPiping.GetProject(this.endConnector.Origin, true);
            resultPoint = start.DistanceTo(this.startConnector.Origin) < end.DistanceTo(this.endConnector.Origin) ? start : end;
            return resultPoint;
        }
        /// <summary>
        /// 交点为一条线的中点在另一条线上面的投影
        /// </summary>
        /// <param name="pipingOther"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>

        public XYZ IntersectionPoint(T pipingOther, int deviation)
        {
            XYZ resultPoint = null;
            HYPiping<T> hyPiping = new HYPiping<T>(pipingOther);
            // By the assignments, thisHyLine holds the other curve's plan line and otherHyLine
            // holds this curve's. GetXYProject returns null for a vertical curve, and the method
            // then returns null.
            HYLine thisHyLine = hyPiping.GetXYProject();
            HYLine otherHyLine = this.GetXYProject();
            if (thisHyLine == null || otherHyLine == null)
            {
                return resultPoint;
            }

            XYZ xYZ=otherHyLine.IntersectionPoint(thisHyLine.Line, true);
            // A plan crossing is lifted to this curve's start Z, but only when the two start Zs
            // differ by at most deviation. Example: with deviation 1, starts at z = 3.0 and z =
            // 3.5 are accepted and the result sits at z = 3.0. A deviation of 0 needs equal start
            // heights.
            if (xYZ != null && Math.Abs(this.startConnector.Origin.Z - hyPiping.StartConnector.Origin.Z) <= deviation)
            {
                resultPoint = new XYZ(xYZ.X, xYZ.Y, this.startConnector.Origin.Z);
            }
            return resultPoint;
        }
        /// <summary>
        /// 加入误差值两点的直线可以相交,解析图形比较好
        /// </summary>
        /// <param name="pipingOther"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(T pipingOther, double deviation)
        {
            XYZ resultPoint = null;
            HYPiping<T> hyPiping = new HYPiping<T>(pipingOther);
            // BradaDor.GetDLineP is called twice with the two line pairs swapped. The second
            // result is returned only when the two results lie within deviation of each other;
            // otherwise the method returns null.
            XYZ point1 = BradaDor.GetDLineP(this.startConnector.Origin, this.endConnector.Origin, hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            XYZ point2 = BradaDor.GetDLineP(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin, this.startConnector.Origin, this.endConnector.Origin);
            resultPoint = point1.DistanceTo(point2) > deviation ? null : point2;
            return resultPoint;
        }
        /// <summary>
        ///  比较容易出问题
        /// </summary>
        /// <param name="pipingOther"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(T pipingOther)
        {
            XYZ xyzIntersections = null;
            var locationCurve1 = this.piping.Location as LocationCurve;
            var locationCurve2 = pipingOther.Location as LocationCurve;
            IntersectionResultArray ira = new IntersectionResultArray();
            // Each location curve is rebuilt as a bound line between its two end points, and those
            // new lines are the ones made unbound. The test therefore runs on infinite lines, not
            // on the pipe segments.
            Curve curve1 = locationCurve1.Curve.GetHYEndPoint(0).HYGetBound(locationCurve1.Curve.GetHYEndPoint(1));
            Curve curve2 = locationCurve2.Curve.GetHYEndPoint(0).HYGetBound(locationCurve2.Curve.GetHYEndPoint(1));
            curve1.MakeUnbound();
            curve2.MakeUnbound();
            SetComparisonResult sch = curve1.Intersect(curve2, out ira);
            // Any comparison result other than Disjoint with a non-empty result array yields the
            // first reported point only.
            if (sch != SetComparisonResult.Disjoint)
            {
                if(ira!=null)
                {
                    if (!ira.IsEmpty)
                    {
                        xyzIntersections = ira[0].XYZPoint;
                    }
                }
                
            }
            return xyzIntersections;
        }
        /// <summary>
        /// 两条管道不一定融合 IntersectionPoint2
        /// </summary>
        /// <param name="beOnPipe"></param>
        /// <param name="pipingOther"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(bool beOnPipe, T pipingOther)
        {
            XYZ xyzIntersections = null;
            var locationCurve1 = this.piping.Location as LocationCurve;
            var locationCurve2 = pipingOther.Location as LocationCurve;
            IntersectionResultArray ira = new IntersectionResultArray();
            Curve curve1 = locationCurve1.Curve.GetHYEndPoint(0).HYGetBound(locationCurve1.Curve.GetHYEndPoint(1));
            Curve curve2 = locationCurve2.Curve.GetHYEndPoint(0).HYGetBound(locationCurve2.Curve.GetHYEndPoint(1));
            // With beOnPipe, this curve stays bound and only the other is extended, so a point is
            // found only where the other's infinite line crosses this segment. Without it, both
            // are infinite, as in the single-argument overload.
            if (!beOnPipe)
            {
                curve1.MakeUnbound();
                curve2.MakeUnbound();
            }
            else
            {
                //只需要让第二条线变为无限
                curve2.MakeUnbound();
            }
            SetComparisonResult sch = curve1.Intersect(curve2, out ira);
            if (sch != SetComparisonResult.Disjoint)
            {
                if (ira != null)
                {
                    if (!ira.IsEmpty)
                    {
                        xyzIntersections = ira[0].XYZPoint;
                    }
                }
            }
            return xyzIntersections;
        }

        /// <summary>
        /// 在点处将管道打断为两段，返回起点段与终点段；原终点端的连接转到终点段
        /// </summary>
        /// <param name="point">打断点（投影到管道上）</param>
        /// <returns></returns>
        public List<T> Separate(XYZ point)
        {
            Document document = this.piping.Document;
            LocationCurve locationCurve = this.piping.Location as LocationCurve;
            XYZ start = locationCurve.Curve.GetEndPoint(0);
            XYZ end = locationCurve.Curve.GetEndPoint(1);
            // The requested point is projected onto the location curve, so the break lies on the
            // axis even when the picked point is off it.
            XYZ breakPoint = locationCurve.Curve.Project(point).XYZPoint;

            // The connector at the curve's end point is found by distance, and whatever it is
            // joined to is disconnected before copying. That link must end up on the far piece,
            // which is created next.
            Connector endConn = this.GetNearConnectorToPoint(end);
            Connector linkedConn = endConn.IsConnected ? GetConnectConnector(endConn) : null;
            if (linkedConn != null)
            {
                endConn.DisconnectFrom(linkedConn);
            }

            // CopyElement with a zero offset places a duplicate on top of the original. The first
            // returned id is taken as the new curve.
            T newPiping = document.GetElement(ElementTransformUtils.CopyElement(document, this.piping.Id, XYZ.Zero).First()) as T;
            // The original keeps start → break and the copy gets break → end. The original's
            // start-side connection is never touched.
            locationCurve.Curve = Line.CreateBound(start, breakPoint);
            (newPiping.Location as LocationCurve).Curve = Line.CreateBound(breakPoint, end);
            // Regenerate moves the connectors to their new places before the copy's connector at
            // the old end point is looked up by distance.
            document.Regenerate();
            if (linkedConn != null)
            {
                // The saved neighbour is attached to the copy at the old end point, so the far-end
                // connection survives the split.
                new HYPiping<T>(newPiping).GetNearConnectorToPoint(end).ConnectTo(linkedConn);
            }
            // The cached connectors are reread from the shortened original, and isSeparate records
            // the split. The returned list is [start piece (the original), end piece (the copy)].
            this.ChangePiping(this.piping);
            this.isSeparate = true;
            return new List<T> { this.piping, newPiping };
        }

        private void ChangePiping(T newPiping)
        {
            // Replaces the element and rebuilds every cached connector field. The editing methods
            // call this after Regenerate so that later queries see the new geometry.
            this.piping = newPiping;
            InitCustomConnector(this.Piping);
        }
        /// <summary>
        /// 端点变化，同样会引起两侧的连接件端点变化，这里只处理端点的情况
        /// 三通也是一种连接件，单独处理，连接件类型为Curve
        /// </summary>
        /// <param name="newPiping"></param>
        private void ConnectorChange(T newPiping)
        {
            //主管道两个末端接头的变化
            ConnectorSetIterator connectorSetIterator = newPiping.ConnectorManager.Connectors.ForwardIterator();
            // For each connector of newPiping lying where this curve's start or end was, the
            // neighbour of that old end is disconnected from it and connected to the new
            // connector. The loop breaks after the first such transfer, so at most one end moves
            // per call. Side connectors are then handed to SideConnectorChange.
            Connector connM = null;
            while (connectorSetIterator.MoveNext())
            {
                Connector conn = connectorSetIterator.Current as Connector;
                if (conn != null)
                {
                    if (conn.Origin.IsAlmostEqualTo(this.startConnector.Origin))
                    {
                        connM = this.GetConnectConnector(this.startConnector.Connector);
                        if (connM != null)
                        {
                            this.startConnector.Connector.DisconnectFrom(connM);
                            conn.ConnectTo(connM);
                            break;
                        }
                    }
                    else if (conn.Origin.IsAlmostEqualTo(this.endConnector.Origin))
                    {
                        connM = this.GetConnectConnector(this.endConnector.Connector);
                        if (connM != null)
                        {
                            this.endConnector.Connector.DisconnectFrom(connM);
                            conn.ConnectTo(connM);
                            break;
                        }
                    }
                }
            }
            SideConnectorChange(newPiping);
        }
        /// <summary>
        /// 侧面端口变化（复制使用的多，移动只在水平方向上处理四通等）
        /// </summary>
        /// <param name="newPiping"></param>
        private void SideConnectorChange(T newPiping)
        {
            // A wrapper around newPiping provides the segment test. Side connectors that do not
            // lie on the new segment are skipped.
            Document document = newPiping.Document;
            HYPiping<T> hyPiping = new HYPiping<T>(newPiping);
            foreach (Connector side in this.sideConnector)
            {
                //不在当前线上则跳过循环
                if (!hyPiping.IsPointOnPipingCurve(side.Origin))
                {
                    continue;
                }
                // For each side connector, the element beyond the existing fitting is found, a new
                // takeoff is created from that connector onto newPiping, and it receives the old
                // fitting's symbol and parameters. Any exception for one connector is caught and
                // ignored, so the remaining connectors are still processed.
                try
                {
                    //主管道侧面端口
                    Connector sConnector = GetSideConnectConnector(side);
                    if (sConnector != null)
                    {
                       //创建的管件
                        FamilyInstance fi = document.Create.NewTakeoffFitting(sConnector, newPiping);
                        //设置管件类型
                        fi.Symbol = ((this.GetConnectConnector(side).Owner) as FamilyInstance).Symbol;
                        FamilyInstanceParameterConvert((this.GetConnectConnector(side).Owner) as FamilyInstance, fi, document);
                    }
                }
                catch (Exception)
                {
                    
                }
            }
        }
        /// <summary>
        /// 获取侧面端口
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        private Connector GetSideConnectConnector(Connector connector)
        {
            // Given a connector of this curve, this steps through the fitting joined to it. It
            // takes the fitting's first connector whose origin differs from the joined one, and
            // returns whatever is attached there. For a takeoff, that is the branch's connector.
            // Owners that are not FamilyInstances give null.
            Connector conn = null;
            //获取被连接的端口
            Connector connC = GetConnectConnector(connector);
            Element elm = connC.Owner;
            if (elm is FamilyInstance)
            {
                FamilyInstance fi = elm as FamilyInstance;
                ConnectorSetIterator connectorSetIterator = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector cM = connectorSetIterator.Current as Connector;
                    if (cM != null && cM.Owner.UniqueId == connC.Owner.UniqueId && !cM.Origin.IsAlmostEqualTo(connC.Origin))
                    {
                        conn = GetConnectConnector(cM);
                        break;
                    }
                }
            }
            return conn;
        }
        /// <summary>
        /// 获取被连接的端口
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        private Connector GetConnectConnector(Connector connector)
        {
            // AllRefs also lists connectors owned by the same element, so those are skipped by
            // UniqueId. Only End, Curve or Physical connectors are accepted, which excludes other
            // types such as Logical. The first match wins, and an unconnected input returns null.
            Connector conn = null;
            if (connector.IsConnected)
            {
                ConnectorSet connectorSet = connector.AllRefs;
                ConnectorSetIterator connectorSetIterator = connectorSet.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector cM = connectorSetIterator.Current as Connector;
                    if (cM != null && cM.Owner.UniqueId != (connector.Owner.UniqueId))
                    {
                        if (cM.ConnectorType == ConnectorType.End ||
                            cM.ConnectorType == ConnectorType.Curve ||
                            cM.ConnectorType == ConnectorType.Physical)
                        {
                            conn = cM;
                            break;
                        }
                    }
                }
            }
            return conn;
        }
        /// <summary>
        /// 将一条管道的参数转移到另一条管道上
        /// 
        /// 
        /// 在修改层级后，没有实用，而是在创建管道创建实例的时候设置创建的选项，更改方法
        /// （暂时没有遇到/可以用来集中设置管道垂直偏移用，就可以不使用高程复制的参数进行设置了）
        /// </summary>
        /// <param name="sourcePiping"></param>
        /// <param name="newPiping"></param>
        public void ParameterConvert(T sourcePiping, T newPiping,Document document)
        {
            // All changes happen in a SubTransaction, which needs an open Transaction on the
            // document. Any exception rolls the sub-transaction back and is rethrown to the
            // caller.
            SubTransaction subTransaction = new SubTransaction(document);
            subTransaction.Start();
            try
            {
            // Every writable parameter of newPiping is set from the source's parameter with the
            // same Definition, by storage type. Double parameters named as offsets are skipped
            // here because the offset is handled after the loop. Strings are copied only for
            // shared parameters.
            foreach (Parameter param in newPiping.Parameters)
            {
                switch (param.StorageType)
                {
                    case StorageType.Double:
                        if (param.IsReadOnly == false)
                        {
                            if (param.Definition.Name == "偏移量" || param.Definition.Name == "OffSet")
                            {
                                continue;
                            }
                            param.Set(sourcePiping.get_Parameter(param.Definition).AsDouble());
                        }
                        break;
                    case StorageType.ElementId:
                        if (param.IsReadOnly == false)
                        {
                            param.Set(sourcePiping.get_Parameter(param.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (param.IsReadOnly == false)
                        {
                            param.Set(sourcePiping.get_Parameter(param.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        if (param.IsReadOnly == false && param.IsShared == true)
                        {
                            param.Set(sourcePiping.get_Parameter(param.Definition).AsString());
                        }
                        break;
                }
            }
            // The offset is copied only when newPiping's direction is not along ±Z, which the
            // IsZAxis test decides from its connector origins.
            HYPiping<T> hyPiping = new HYPiping<T>(newPiping);
            if (!hyPiping.IsZAxis())
            {
                Parameter paramOffSet = newPiping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                paramOffSet.Set(sourcePiping.get_Parameter(paramOffSet.Definition).AsDouble());
            }
            }
            catch
            {
                subTransaction.RollBack();
                throw;
            }
            // A commit reporting Error is followed by RollBack, and the method still returns
            // normally.
            TransactionStatus ts = subTransaction.Commit();
            if (ts == TransactionStatus.Error)
            {
                subTransaction.RollBack();
            }
        }
        /// <summary>
        /// 族实例参数复制
        /// </summary>
        /// <param name="sourcefi"></param>
        /// <param name="newfi"></param>
        /// <param name="document"></param>
        public void FamilyInstanceParameterConvert(FamilyInstance sourcefi, FamilyInstance newfi, Document document)
        {
            // Same sub-transaction pattern and copy-by-Definition loop as ParameterConvert,
            // applied to two family instances, with no offset skipped inside the loop.
            SubTransaction subTransaction = new SubTransaction(document);
            subTransaction.Start();
            try
            {
            foreach (Parameter param in newfi.Parameters)
            {
                switch (param.StorageType)
                {
                    case StorageType.Double:
                        if (param.IsReadOnly == false)
                        {
                            param.Set(sourcefi.get_Parameter(param.Definition).AsDouble());
                        }
                        break;
                    case StorageType.ElementId:
                        ElementId elementId = param.AsElementId();
                        if (param.IsReadOnly == false)
                        {
                            param.Set(sourcefi.get_Parameter(param.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (param.IsReadOnly == false)
                        {
                            param.Set(sourcefi.get_Parameter(param.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        if (param.IsReadOnly == false && param.IsShared == true)
                        {
                            param.Set(sourcefi.get_Parameter(param.Definition).AsString());
                        }
                        break;
                }
            }
            // After the loop, the host offset is copied explicitly whether or not the loop already
            // handled that parameter.
            Parameter paramOffSet = newfi.get_Parameter(BuiltInParameter.RBS_HOST_OFFSET_PARAM);
            paramOffSet.Set(sourcefi.get_Parameter(paramOffSet.Definition).AsDouble());
            }
            catch
            {
                subTransaction.RollBack();
                throw;
            }
            TransactionStatus ts = subTransaction.Commit();
            if (ts == TransactionStatus.Error)
            {
                subTransaction.RollBack();
            }
        }
        /// <summary>
        /// 获取管道
        /// </summary>
        public T Piping { get => piping; }
        /// <summary>
        /// 获取定位曲线
        /// </summary>
        /// <returns></returns>
        public Curve GetLocationCurve()
        {
            // The element's location must be a LocationCurve; the returned curve is not made
            // unbound.
            Curve curve = (this.Piping.Location as LocationCurve).Curve;
            return curve;
        }
        /// <summary>
        /// 是否垂直
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsVertical(T otherPiping)
        {
            // The vectors run opposite ways (this start − end, the other end − start), which makes
            // no difference to a right-angle test. The angle must be within 0.009 rad, about half
            // a degree, of π/2.
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            var vector1 = this.startConnector.Origin - this.endConnector.Origin;
            var vector2 = hyPiping.EndConnector.Origin - hyPiping.StartConnector.Origin;
            double num = vector1.AngleTo(vector2);
            if(Math.Abs(num - Math.PI / 2 ) < 0.009 || Math.Abs(num - 3 * Math.PI / 2) < 0.009)
                return true;
            return false;
        }
        /// <summary>
        /// 是否平行
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsParallel(T otherPiping)
        {
            // vector1 runs from end to start and vector2 from start to end. Accepting both 0 and π
            // makes direction irrelevant, and the tolerance is 0.0001 rad. Collinear curves also
            // count as parallel.
            bool bSameWay = false;
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            XYZ vector1 = this.startConnector.Origin - this.endConnector.Origin;
            XYZ vector2 = hyPiping.EndConnector.Origin - hyPiping.StartConnector.Origin;
            var d = vector1.AngleTo(vector2);
            if (Math.Abs(d - 0.0) < 0.0001 || Math.Abs(d - Math.PI) < 0.0001)
            {
                bSameWay = true;
            }
            return bSameWay;
        }

        /// <summary>
        /// 是否XY平面平行
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsXYParallel(T otherPiping)
        {
            // A riser paired with a non-riser is never parallel. The risers are judged by
            // BradaDor.isRiserPiping, not by pipingPositionType.
            bool bSameWay = false;

            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);

            //立管暂考虑Z值，暂时不考虑其他的问题
            if ((BradaDor.isRiserPiping(this.piping) && !BradaDor.isRiserPiping(otherPiping))
                || (!BradaDor.isRiserPiping(this.piping) && BradaDor.isRiserPiping(otherPiping)))
                return false;

            // Both runs are flattened to z = 0 before their angle is compared, so a sloped run and
            // a level run with the same plan direction count as parallel.
            XYZ vector1 = new XYZ(this.endConnector.Origin.X, this.endConnector.Origin.Y, 0) 
                - new XYZ(this.startConnector.Origin.X, this.startConnector.Origin.Y, 0);
            XYZ vector2 = new XYZ(hyPiping.EndConnector.Origin.X, hyPiping.EndConnector.Origin.Y, 0) 
                - new XYZ(hyPiping.StartConnector.Origin.X, hyPiping.StartConnector.Origin.Y, 0);
            var d = vector1.AngleTo(vector2);
            if (Math.Abs(d - 0.0) < 0.0001 || Math.Abs(d - Math.PI) < 0.0001)
            {
                bSameWay = true;
            }
            return bSameWay;
        }

        /// <summary>
        /// 获取两个平行管道的距离
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public double GetDistance(T otherPiping)
        {
            // -1 marks curves that are not parallel. Otherwise the result is the distance from
            // this start connector to the other curve's infinite line. Example: parallel runs
            // along X at y = 0 and y = 3 give 3.
            double distance = -1;
            if (this.IsParallel(otherPiping))
            {
                HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
                var line = hyPiping.StartConnector.Origin.HYGetBound(hyPiping.EndConnector.Origin);
                line.MakeUnbound();
                distance = line.Distance(this.startConnector.Origin);
            }
            return distance;
        }
        /// <summary>
        /// 获取点到管道两端的直线距离之和
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public double GetDistanceSumEnd(XYZ point)
        {
            // The sum equals the curve length only for points on the segment. Example: on a 10 ft
            // run, a point 2 ft to the side of the midpoint gives 2·√(25 + 4) ≈ 10.77.
            double distance = -1;
            distance = startConnector.Origin.DistanceTo(point) + endConnector.Origin.DistanceTo(point);
            return distance;
        }
        /// <summary>
        /// 获取两个管道XY平面投影的距离
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public double GetXYDistance(T otherPiping)
        {
            // The work is done by HYLine.GetXYDistance on the two full 3D connector-to-connector
            // lines.
            double distance = -1;
            var hyPiping = new HYPiping<T>(otherPiping);
            HYLine hyLine1 = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            HYLine hyLine2 = new HYLine(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            distance = hyLine1.GetXYDistance(hyLine2.Line);
            return distance;
        }
        /// <summary>
        /// 获取两个管道Z平面投影的距离
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public double GetXYTouYingDistance(T otherPiping)
        {
            // Same call as GetXYDistance, but both lines are flattened to z = 0 first. A vertical
            // run flattens to a single point.
            double distance = -1;
            var hyPiping = new HYPiping<T>(otherPiping);
            HYLine hyLine1 = new HYLine(new XYZ(this.startConnector.Origin.X, this.startConnector.Origin.Y, 0), new XYZ(this.endConnector.Origin.X, this.endConnector.Origin.Y, 0));
            HYLine hyLine2 = new HYLine(new XYZ(hyPiping.StartConnector.Origin.X, hyPiping.StartConnector.Origin.Y, 0), new XYZ(hyPiping.endConnector.Origin.X, hyPiping.endConnector.Origin.Y, 0)); 
            distance = hyLine1.GetXYDistance(hyLine2.Line);
            return distance;
        }
        /// <summary>
        /// 得到点到管道的垂直距离
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public double GetDPPipeDistance(T otherPiping)
        {
            // Built from the two connector-to-connector lines and measured by
            // HYLine.GetDPLineDistance.
            double distance = -1;
            var hyPiping = new HYPiping<T>(otherPiping);
            HYLine hyLine1 = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            HYLine hyLine2 = new HYLine(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            distance = hyLine1.GetDPLineDistance(hyLine2.Line);
            return distance;
        }
        /// <summary>
        /// 获取两个管道XY平面投影之间的向量
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public XYZ GetXYVector(T otherPiping)
        {
            // Built from the two connector-to-connector lines and measured by HYLine.GetXYVector.
            // GetAppAndEndPoint multiplies this vector by GetXYDistance to shift an end toward the
            // other curve.
            XYZ vector = new XYZ();
            var hyPiping = new HYPiping<T>(otherPiping);
            HYLine hyLine1 = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            HYLine hyLine2 = new HYLine(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            vector = hyLine1.GetXYVector(hyLine2.Line);
            return vector;
        }
        /// <summary>
        /// 获取管道与点的投影向量
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public XYZ GetVectorPoint(XYZ point)
        {
            // The result is the unit vector from the point toward its foot on this curve's
            // infinite axis.
            XYZ vector = new XYZ();
            XYZ xyzProject = this.GetLineProject(point);
            vector = (xyzProject - point).Normalize();
            return vector;
        }
        /// <summary>
        /// 获取风管最近的边
        /// </summary>
        /// <returns></returns>
        public Curve GetGlobalEdge()
        {
            // Returns the first solid edge passing within 0.0001 ft of globalPoint. The break only
            // leaves the current solid's edge loop, so a match in a later solid replaces an
            // earlier one. ComputeReferences makes the returned edges carry references.
            Curve curve = null;
            Options options = new Options() { ComputeReferences = true };
            HYElement element = new HYElement(this.piping);
            List<GeometryObject> geom = element.GetGeometry(options);
            foreach (GeometryObject geo in geom)
            {
                if (geo is Solid)
                {
                    var solid=geo as Solid;
                    var edges = solid.Edges;
                    foreach (Edge edge in edges)
                    {
                        if (edge.AsCurve().Distance(this.globalPoint) < 0.0001)
                        {
                            curve = edge.AsCurve();
                            break;
                        }
                    }
                }
            }
            return curve;
        }

        /// <summary>
        /// 获取风管的宽度或者高度
        /// </summary>
        /// <param name="widthOrHeight">宽度还是高度，0为宽度，1为高度</param>
        /// <returns></returns>
        public double GetDuctWidthOrHeight(int widthOrHeight)
        {
            double width = -1;
            //圆风管
            if (this.Shape == ConnectorSharp.Round)
            {
                width = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
            }
            //矩形风管
            if (this.Shape == ConnectorSharp.Rect)
            {
                //矩形风管由12条线段表示
                IList<Edge> ductEdges = UnifiedModified.GetDuctEdges(this.piping as Duct);
                // Width (0) uses the start connector's BasisX and height (1) its BasisY. Any other
                // value keeps BasisX.
                var dir = this.startConnector.Connector.CoordinateSystem.BasisX;
                switch (widthOrHeight)
                {
                    case 0:
                        //宽度方向

                        dir = this.startConnector.Connector.CoordinateSystem.BasisX;
                        break;
                    case 1:
                        //高度方向

                        dir = this.startConnector.Connector.CoordinateSystem.BasisY;
                        break;
                }
                foreach (var edge in ductEdges)
                {
                    Edge edg = edge;
                    if (edg == null)
                        continue;
                    var curve = edg.AsCurve();
                    // An edge's direction is its first tessellation point minus its second. Only
                    // an edge matching the chosen basis in that one sense (within 0.0001) is
                    // accepted. If no edge matches, the result stays -1.
                    IList<XYZ> points = curve.Tessellate();
                    XYZ vector = points[0].Subtract(points[1]).Normalize();
                    if (vector.IsAlmostEqualTo(dir, 0.0001))
                    {
                        width = edg.ApproximateLength;
                        break;
                    }
                }
            }
            return width;
        }
        /// <summary>
        /// 获取管道端连接的构件
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public BetweenConnector GetConnectElement(T otherPiping)
        {
            // Curves with different start-connector shapes return null. The element attached at
            // each end of both curves is then found.
            BetweenConnector connector = null;
            var hyOtherPiping = new HYPiping<T>(otherPiping);
            if (this.startConnector.Connector.Shape != hyOtherPiping.StartConnector.Connector.Shape)
            {
                return null;
            }
            Element elemStart = this.GetConnectConnector(this.startConnector.Connector) == null ? null : this.GetConnectConnector(this.startConnector.Connector).Owner;
            Element elemEnd = this.GetConnectConnector(this.endConnector.Connector) == null ? null : this.GetConnectConnector(this.endConnector.Connector).Owner;
            Element elemStartO = hyOtherPiping.GetConnectConnector(hyOtherPiping.StartConnector.Connector) == null ? null : hyOtherPiping.GetConnectConnector(hyOtherPiping.StartConnector.Connector).Owner;
            Element elemEndO = hyOtherPiping.GetConnectConnector(hyOtherPiping.EndConnector.Connector) == null ? null : hyOtherPiping.GetConnectConnector(hyOtherPiping.EndConnector.Connector).Owner;
            // The pairs are checked in the order start–start, start–end, end–start, end–end, and
            // the first shared element wins. Example: an elbow joining this end to the other's
            // start fills Element with the elbow, StartConnector with this end and EndConnector
            // with the other's start.
            if (elemStart != null && elemStartO != null && elemStart.Id == elemStartO.Id)
            {
                connector = new BetweenConnector();
                connector.Element = elemStart;
                connector.StartConnector = this.startConnector.Connector;
                connector.EndConnector = hyOtherPiping.StartConnector.Connector;
            }
            else if (elemStart != null && elemEndO != null && elemStart.Id == elemEndO.Id)
            {
                connector = new BetweenConnector();
                connector.Element = elemStart;
                connector.StartConnector = this.startConnector.Connector;
                connector.EndConnector = hyOtherPiping.EndConnector.Connector;
            }
            else if (elemEnd != null && elemStartO != null && elemEnd.Id == elemStartO.Id)
            {
                connector = new BetweenConnector();
                connector.Element = elemEnd;
                connector.StartConnector = this.endConnector.Connector;
                connector.EndConnector = hyOtherPiping.StartConnector.Connector;
            }
            else if (elemEnd != null && elemEndO != null && elemEnd.Id == elemEndO.Id)
            {
                connector = new BetweenConnector();
                connector.Element = elemEnd;
                connector.StartConnector = this.endConnector.Connector;
                connector.EndConnector = hyOtherPiping.EndConnector.Connector;
            }
            return connector;
        }
        /// <summary>
        /// 获取在管道轴线上的点
        /// </summary>
        /// <param name="gPoint"></param>
        /// <returns></returns>
        public XYZ GetGlobalOnCenterLinePoint(XYZ gPoint)
        {
            XYZ pt = null;
            if (gPoint != null)
            {
                Curve curve = GetLocationCurve();
                IntersectionResult ir =new IntersectionResult();
                // The projection is onto the bound location curve, so a point beyond an end lands
                // on that end. A null input returns null.
                ir =  curve.Project(gPoint);
                pt = ir.XYZPoint;
            }
            return pt;
        }
        /// <summary>
        /// 是否为矩形
        /// </summary>
        /// <returns></returns>
        public bool IsRect()
        {
            bool b = false;
            //判断是否为矩形
            Parameter paramWidth = this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            Parameter paramHeight = this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            if (paramHeight != null && paramWidth != null)
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 管道90度旋转
        /// </summary>
        /// <returns></returns>
        public bool Rotate90()
        {
            bool b = false;
            Document document = this.piping.Document;
            //判断是否为矩形
            Parameter paramWidth = this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            Parameter paramHeight = this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            if (paramHeight != null && paramHeight != null)
            {
                // Swapping the width and height values turns the section a quarter turn about the
                // axis. The document is regenerated, so a transaction must be open.
                double width = paramWidth.AsDouble();
                double height = paramHeight.AsDouble();
                paramWidth.Set(height);
                paramHeight.Set(width);
                document.Regenerate();
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 获取管道轴线
        /// </summary>
        /// <returns></returns>
        public Line GetPipingAxis()
        {
            // A bound line from the start origin to the end origin, in connector order rather than
            // location-curve order.
            return this.startConnector.Origin.HYGetBound(this.endConnector.Origin);
        }
        /// <summary>
        /// 该管道是否平行X轴
        /// </summary>
        /// <returns></returns>
        public bool IsXAxis()
        {
            bool b = false;
            // The end-to-start direction must be ±X within IsAlmostEqualTo's default tolerance, so
            // a run along X with any slope fails.
            if ((this.startConnector.Origin - this.endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(1, 0, 0)) ||
                (this.startConnector.Origin - this.endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(-1, 0, 0)))
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 该管道是否平行Y轴
        /// </summary>
        /// <returns></returns>
        public bool IsYAxis()
        {
            bool b = false;
            // Same test against ±Y.
            if ((this.startConnector.Origin - this.endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, 1, 0)) ||
                (this.startConnector.Origin - this.endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, -1, 0)))
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 该管道是否平行Z轴
        /// </summary>
        /// <returns></returns>
        public bool IsZAxis()
        {
            bool b = false;
            // Same test against ±Z. ParameterConvert uses it to leave the offset of vertical runs
            // alone.
            if ((this.startConnector.Origin - this.endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, 0, 1)) ||
                (this.startConnector.Origin - this.endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, 0, -1)))
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 获取连接面
        /// </summary>
        /// <param name="pickPoint"></param>
        /// <param name="endPointDevision"></param>
        /// <param name="beCheckEnd"></param>
        /// <returns></returns>
        public PlanarFace GetDuctConnFace(XYZ pickPoint, double endPointDevision, ref int faceType, bool beCheckEnd = false)
        {
            PlanarFace planarFace = null;
            // Only ducts are handled. For anything else the method returns null and faceType is
            // not written.
            if (!(this.piping is Duct))
            {
                return planarFace;
            }
            Duct duct = this.piping as Duct;
            //取出水平风管所有的面
            IList<PlanarFace> ductFaces = UnifiedModified.GetDuctSurface(duct);
            //获取风管宽度
            double width = this.GetWeightOrDiameter() / 4;
            //点在中心线的投影点
            XYZ proPoint = this.GetLineProject(pickPoint);
            double distanceStart = this.StartConnector.Origin.DistanceTo(proPoint);
            double distanceEnd = this.EndConnector.Origin.DistanceTo(proPoint);
            // With beCheckEnd, a pick whose projection lies within endPointDevision of an end
            // returns that end face, faceType 11. Otherwise a plan distance from the axis of at
            // most a quarter of the duct width returns the bottom face (22), and anything wider
            // returns the nearer side face (33). Example: width 2 ft gives a 0.5 ft threshold, so
            // a pick 0.3 ft beside the axis picks the bottom face.
            if (beCheckEnd)
            {
                if (distanceStart <= endPointDevision)
                {
                    planarFace = GetEndPlanarFace(ductFaces, this.StartConnector.Origin);
                    faceType = 11;
                }
                else if (distanceEnd <= endPointDevision)
                {
                    planarFace = GetEndPlanarFace(ductFaces, this.EndConnector.Origin);
                    faceType = 11;
                }
                else if (this.GetProAndPickPointDis(proPoint, pickPoint) <= width)
                {
                    planarFace = GetDownPlanarFace(ductFaces);
                    faceType = 22;
                }
                else
                {
                    planarFace = GetLeftOrRightPlanarFace(ductFaces, pickPoint);
                    faceType = 33;
                }
            }
            else
            {
                // Without beCheckEnd, the end faces are never chosen and only the bottom/side
                // split applies.
                if (this.GetProAndPickPointDis(proPoint, pickPoint) <= width)
                {
                    planarFace = GetDownPlanarFace(ductFaces);
                    faceType = 22;
                }
                else
                {
                    planarFace = GetLeftOrRightPlanarFace(ductFaces, pickPoint);
                    faceType = 33;
                }
            }
            return planarFace;
        }
        /// <summary>
        /// 获取项目点和拾取点的距离
        /// </summary>
        /// <param name="proPoint"></param>
        /// <param name="pickPoint"></param>
        /// <returns></returns>
        private double GetProAndPickPointDis(XYZ proPoint, XYZ pickPoint)
        {
            double distance = 0;
            // pickPoint is lifted to proPoint's height, so only the horizontal distance counts.
            // Reassigning the parameter does not change the caller's variable.
            pickPoint = new XYZ(pickPoint.X, pickPoint.Y, proPoint.Z);
            distance = proPoint.DistanceTo(pickPoint);
            return distance;
        }
        /// <summary>
        /// 获取左右面
        /// </summary>
        /// <param name="ductFaces"></param>
        /// <param name="pickPoint"></param>
        /// <returns></returns>
        private PlanarFace GetLeftOrRightPlanarFace(IList<PlanarFace> ductFaces, XYZ pickPoint)
        {
            PlanarFace planar = null;
            List<PlanarFace> resultFaces = new List<PlanarFace>();
            //误差范围
            double devision = 0.0001;
            XYZ down = new XYZ(0, 0, 1);
            // The duct's plan direction is taken at the first face's height, so the method expects
            // a horizontal duct and a non-empty face list.
            XYZ startP = new XYZ(this.StartConnector.Origin.X, this.StartConnector.Origin.Y, ductFaces[0].Origin.Z);
            XYZ endP = new XYZ(this.EndConnector.Origin.X, this.EndConnector.Origin.Y, ductFaces[0].Origin.Z);
            XYZ dirVector = (endP - startP).Normalize();
            foreach (PlanarFace face in ductFaces)
            {
                // Faces facing along the duct or straight up or down are dropped, which leaves the
                // side faces. PlanarFace.Project returns null when the point's projection misses
                // the face, so only sides the pick projects onto are kept.
                if (!face.FaceNormal().IsAlmostEqualTo(dirVector, devision) &&
                    !face.FaceNormal().IsAlmostEqualTo(dirVector * -1, devision) &&
                    !face.FaceNormal().IsAlmostEqualTo(down, devision) &&
                    !face.FaceNormal().IsAlmostEqualTo(-1 * down, devision))
                {
                    if (face.Project(pickPoint) != null)
                    {
                        resultFaces.Add((face));
                    }
                }
            }
            // Exactly two candidates are required, otherwise the method returns null. The nearer
            // of the two is returned.
            if (resultFaces.Count != 2)
            {
                return planar;
            }
            //如果有两个面
            double distanceL = resultFaces[0].Project(pickPoint).Distance;
            double distanceR = resultFaces[1].Project(pickPoint).Distance;
            planar = distanceL < distanceR ? resultFaces[0] : resultFaces[1];
            return planar;

        }
        /// <summary>
        /// 获取端面
        /// </summary>
        /// <param name="ductFaces"></param>
        /// <param name="pickPoint"></param>
        /// <returns></returns>
        private PlanarFace GetEndPlanarFace(IList<PlanarFace> ductFaces, XYZ pickPoint)
        {
            PlanarFace planar = null;
            List<PlanarFace> resultFaces = new List<PlanarFace>();
            XYZ startP = new XYZ(this.StartConnector.Origin.X, this.StartConnector.Origin.Y, ductFaces[0].Origin.Z);
            XYZ endP = new XYZ(this.EndConnector.Origin.X, this.EndConnector.Origin.Y, ductFaces[0].Origin.Z);
            XYZ dirVector = (endP - startP).Normalize();
            foreach (PlanarFace face in ductFaces)
            {
                XYZ nor = face.Origin;
                // The two faces whose normals lie along the duct's plan direction (within 0.001)
                // are its end caps.
                if (face.FaceNormal().IsAlmostEqualTo(dirVector, 0.001) || face.FaceNormal().IsAlmostEqualTo(dirVector * -1, 0.001))
                {
                    resultFaces.Add(face);
                }
            }
            if (resultFaces == null || resultFaces.Count != 2)
            {
                return planar;
            }
            // The cap nearer the given point, which is a connector origin here, is returned. A tie
            // returns the first cap found.
            double distanceL = resultFaces[0].Project(pickPoint).Distance;
            double distanceR = resultFaces[1].Project(pickPoint).Distance;
            planar = distanceL > distanceR ? resultFaces[1] : resultFaces[0];
            return planar;
        }
        /// <summary>
        /// 获取下面
        /// </summary>
        /// <param name="ductFaces"></param>
        /// <returns></returns>
        private PlanarFace GetDownPlanarFace(IList<PlanarFace> ductFaces)
        {
            PlanarFace planar = null;
            XYZ nor = new XYZ(0, 0, -1);
            foreach (PlanarFace face in ductFaces)
            {
                // The first face facing straight down within 0.001 is returned. A sloped duct has
                // no such face and gets null.
                if (face.FaceNormal().IsAlmostEqualTo(nor, 0.001))
                {
                    planar = face; break;
                }
            }
            return planar;
        }
        /// <summary>
        /// 获取系统元素ID
        /// </summary>
        /// <returns></returns>
        public ElementId GetSystemElementId()
        {
            // A duct reads its duct system type and a pipe its piping system type. Any other curve
            // type, or a missing parameter, returns null rather than InvalidElementId.
            Parameter param = null;
            if (this.piping is Duct)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            }
            else if (this.piping is Pipe)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);
            }
            if (param != null)
            {
                return param.AsElementId();
            }
            return null;
        }
        /// <summary>
        /// 管道投影到XY
        /// </summary>
        /// <returns></returns>
        public HYLine GetXYProject()
        {
            XYZ point1 = new XYZ(this.startConnector.Origin.X, this.startConnector.Origin.Y, 0);
            XYZ point2 = new XYZ(this.endConnector.Origin.X, this.endConnector.Origin.Y, 0);
            HYLine hyLine = null;
            // A vertical run flattens to a single point, and null is returned.
            // CheckPipingsPosition and the int overload of IntersectionPoint rely on that signal.
            if (!point1.IsAlmostEqualTo(point2))
            {
                hyLine = new HYLine(point1, point2);
            }
            return hyLine;
        }
        /// <summary>
        /// 获取高低端
        /// </summary>
        /// <returns></returns>
        public List<XYZ> GetSlopPipeEndPoint()
        {
            List<XYZ> xyzs = new List<XYZ>();
            // The result is [lower end, higher end]. Equal heights put the end connector first.
            if (this.StartConnector.Origin.Z < this.EndConnector.Origin.Z)
            {
                xyzs.Insert(0, this.StartConnector.Origin);
                xyzs.Insert(1, this.EndConnector.Origin);
            }
            else
            {
                xyzs.Insert(0, this.EndConnector.Origin);
                xyzs.Insert(1, this.StartConnector.Origin);
            }
            return xyzs;
        }
        /// <summary>
        /// 两条管道之间的位置
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public int CheckPipingsPosition(T otherPiping)
        {
            //三类整数 1水平线行管道交点在线上1.线上管道有交点，它们形成四通
            //2有交点形成三通3无交点，e如果都平行，是不能对它进行操作的
            //2垂直线行 1有交点，在线上2有交点形成四通3有2个交点有一个在线上，
            //形成三通4有交点，都不在线上，形成直角5无交点，但投影有交点6无交点，也无投影交点
            //3不同一平面 1有交点，在线上2有交点情况一样形成四通3有2个交点有一个在线上，
            //形成三通4有交点，不在线上，形成直角5无交点但投影有交点6无交点，也无投影交点
            int positions = 0;
            // The result codes are: 10 collinear; 11 parallel, level and at the same height, or
            // overlapping in plan; 20/21 parallel with a vertical run, split by GetRiserPosition;
            // 21 other parallel runs; 12–14 crossing in 3D; 22–24 crossing only after projection;
            // 0 when nothing applies.
            var hyPiping = new HYPiping<T>(otherPiping);
            //相交交点
            XYZ xyzIntersection = this.IntersectionPoint(hyPiping.Piping);
            //直径
            double diameter = 0;
            // The diameter serves as clearance from the ends in the on-curve tests. Round ducts
            // and pipes use Diameter, and rectangular sections use (width + height) / 2. Example:
            // a 2 × 1 ft duct gives 1.5 ft, so an intersection within 1.5 ft of an end counts as
            // off the curve.
            if (this.piping is Duct && this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
            {
                diameter = this.piping.Diameter;
            }
            else if (this.piping is Pipe && this.piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) != null)
            {
                diameter = this.piping.Diameter;
            }
            else
            {
                diameter = (this.piping.Width + this.piping.Height) / 2;
            }
            // Collinearity is checked before parallelism, so collinear runs get 10 and never reach
            // the parallel codes.
            if (this.IsPipingOnLine(hyPiping.Piping))
            {
                positions = 10;//水平线线上
            }
            else if (this.IsParallel(hyPiping.Piping))
            {
                // Three horizontal checks: both runs level and both at this start's height.
                if (Math.Abs(this.startConnector.Origin.Z - this.endConnector.Origin.Z) < 0.0001
                    && Math.Abs(hyPiping.StartConnector.Origin.Z - hyPiping.EndConnector.Origin.Z) < 0.0001
                    && Math.Abs(this.startConnector.Origin.Z - hyPiping.StartConnector.Origin.Z) < 0.0001)
                {
                    positions = 11;//水平管，平行，无交点
                }
                //因为带高程的管道进行判断的时候就有很大的问题，所以，暂且先只在水平方向处理两个平行管道的关系
                //如果需要再继续考虑把立管考虑进来
                else if (this.GetXYProject() == null || hyPiping.GetXYProject() == null)
                {
                    // A vertical run has no plan line. GetRiserPosition returns 0 when the height
                    // ranges do not overlap, which gives 20, and 1 when they overlap, which gives
                    // 21.
                    if (this.GetRiserPosition(hyPiping) == 0)
                    {
                        positions = 20;
                    }
                    else
                    {
                        positions = 21;
                    }
                   
                }
                else if (this.GetXYProject().IsLineOnLine(hyPiping.GetXYProject().Line))
                {
                    //平行且重叠在一起，无交点
                    positions = 11;
                }
                else
                {
                    positions = 21;
                }
            }
            else if (xyzIntersection != null)
            {
                // The infinite lines meet. 14 means the point clears both ends on both runs, 13
                // means only one run, and 12 means neither.
                if (IsPointOnPipingCurve(xyzIntersection, diameter) && hyPiping.IsPointOnPipingCurve(xyzIntersection, diameter))
                {
                    positions = 14;//相交线上，形成四通
                }
                else if (IsPointOnPipingCurve(xyzIntersection, diameter) || hyPiping.IsPointOnPipingCurve(xyzIntersection, diameter))
                {
                    positions = 13;//两线相交，有一条管道并不在线上没有有形成四通的能力
                }
                else
                {
                    positions = 12;//两线相交到不了一根线上，直角
                }
            }
            else
            {
                //显示的交点(投影接近到在两个管道的起止点之间)
                XYZ xyzDefferentPlanIntersection = this.GetDefferentPlaneInstersection(hyPiping.Piping);
                //反过来判断
                XYZ xyzC = hyPiping.GetDefferentPlaneInstersection(this.piping);
                // For skew runs, each run's ends are projected onto the other's infinite line. A
                // single shared foot on both sides gives a projected crossing, graded like the
                // direct case as 24, 23 or 22. If either side finds none, the result stays 0.
                if (xyzDefferentPlanIntersection != null && xyzC != null)
                {
                    if (IsPointOnPipingCurve(xyzDefferentPlanIntersection, diameter) && hyPiping.IsPointOnPipingCurve(xyzC, diameter))
                        positions = 24;//四通
                    else if (IsPointOnPipingCurve(xyzDefferentPlanIntersection, diameter) || hyPiping.IsPointOnPipingCurve(xyzC, diameter))
                        positions = 23;//三通
                    else
                        positions = 22;//直角
                }

            }
            return positions;
        }
        /// <summary>
        /// 比较两个立管的关系
        /// </summary>
        /// <param name="hypiping"></param>
        /// <returns></returns>
        private int GetRiserPosition(HYPiping<T> hypiping)
        {
            // By the assignments, maxZ1 and maxZ2 hold each run's lower Z and minZ1 and minZ2 its
            // higher Z. The result is 0 when this run lies entirely above or entirely below the
            // other, and 1 when the height ranges overlap; merely touching counts as 1.
            int position = 0;
            double maxZ1 = 0;
            double minZ1 = 0;
            double maxZ2 = 0;
            double minZ2 = 0;
            //起始点高，设置末端管道的最高点和最低点
            if (this.startConnector.Origin.Z > this.endConnector.Origin.Z)
            {
                maxZ1 = this.endConnector.Origin.Z;
                minZ1 = this.startConnector.Origin.Z;
            }
            else
            {
                minZ1 = this.endConnector.Origin.Z;
                maxZ1 = this.startConnector.Origin.Z;
            }
            //起始点高，设置起始管道的最高点和最低点
            if (hypiping.StartConnector.Origin.Z > hypiping.EndConnector.Origin.Z)
            {
                maxZ2 = hypiping.EndConnector.Origin.Z;
                minZ2 = hypiping.StartConnector.Origin.Z;
            }
            else
            {
                minZ2 = hypiping.EndConnector.Origin.Z;
                maxZ2 = hypiping.StartConnector.Origin.Z;
            }
            if (maxZ1 > minZ2)
            {
                position = 0;
            }
            else if (minZ1 < maxZ2)
            {
                position = 0;
            }
            else
            {
                position = 1;
            }
            return position;
        }
        /// <summary>
        /// 获取反向平面交点
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public XYZ GetDefferentPlaneInstersection(T otherPiping)
        {
            XYZ intersetPoint = null;
            HYPiping<T> hypiping = new HYPiping<T>(otherPiping);
            // Both ends of the other run are projected onto this infinite line. They share a foot
            // only when the other run has no component along this axis. Example: this run along X
            // and the other from (3,1,2) to (3,5,7) both project to (3,0,0), which is returned
            // unless the runs are parallel.
            XYZ point1 = this.GetProject(hypiping.StartConnector.Origin, true);
            XYZ point2 = this.GetProject(hypiping.EndConnector.Origin, true);
            if (point1.IsAlmostEqualTo(point2) && !IsParallel(otherPiping))
            {
                intersetPoint = point1;
            }
            return intersetPoint;
        }
        /// <summary>
        /// 是否在同一个平面上
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsSamePlan(T otherPiping)
        {
            // True only when both runs are level at the same height, within 0.0001. The other run
            // is read from its location curve, not its connectors.
            bool b = false;
            var curve2 = (otherPiping.Location as LocationCurve).Curve;
            if (Math.Abs(this.startConnector.Origin.Z - this.endConnector.Origin.Z) < 0.0001 && Math.Abs(this.startConnector.Origin.Z - curve2.GetHYEndPoint(0).Z) < 0.0001
                && Math.Abs(curve2.GetHYEndPoint(0).Z - curve2.GetHYEndPoint(1).Z) < 0.0001)
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        /// 获取近端的点和末端的点(做断管的时候使用)
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public IList<XYZ> GetAppAndEndPoint(T otherPiping)
        {
            IList<XYZ> xYZs = new List<XYZ>();
            //当大跳小的时候，找小的最后一条线,当小跳大的时候寻找大管的前两个点
            bool b = false;
            var hyPiping = new HYPiping<T>(otherPiping);
            // GetDiameter is 0 for rectangular ducts, so two rectangular ducts take the else
            // branch. In either branch, the ends of the smaller run are tried first, then those of
            // the larger; only unconnected ends are candidates, and b stops the search after the
            // first hit.
            if (this.GetDiameter() > hyPiping.GetDiameter())
            {
                if (!hyPiping.StartConnector.Connector.IsConnected)
                {
                    // The candidate end is shifted in plan by the XY vector times the XY distance
                    // toward the other run, and its Z is replaced with the other run's start Z. It
                    // is accepted when that point equals the end's projection on the other run.
                    // The pair [end point, projected point] is then added.
                    XYZ p = hyPiping.StartConnector.Origin - hyPiping.GetXYVector(this.Piping) * hyPiping.GetXYDistance(this.Piping);
                    XYZ point = new XYZ(p.X, p.Y, this.startConnector.Origin.Z);
                    // GetProject may return null, and a null result skips the candidate.
                    var projectPoint = this.GetProject(hyPiping.startConnector.Origin);
                    if (projectPoint != null)
                    {
                        if (point.IsAlmostEqualTo(projectPoint))
                        {
                            xYZs.Add(hyPiping.StartConnector.Origin);
                            xYZs.Add(projectPoint);
                            //找一根小管即可，不用找两根小管，不然四通配不成
                            b = true;
                        }
                    }
                }
                // Here the comparison point takes this run's end Z instead of its start Z.
                if (!hyPiping.EndConnector.Connector.IsConnected && !b)
                {
                    XYZ p1 = hyPiping.EndConnector.Origin - hyPiping.GetXYVector(this.Piping) * hyPiping.GetXYDistance(this.Piping);
                    var point1 = new XYZ(p1.X, p1.Y, this.endConnector.Origin.Z);
                    var projectpoint1 = this.GetProject(hyPiping.EndConnector.Origin);
                    if (projectpoint1 != null)
                    {
                        if (point1.IsAlmostEqualTo(projectpoint1))
                        {
                            xYZs.Add(hyPiping.EndConnector.Origin);
                            xYZs.Add(projectpoint1);
                            b = true;
                        }
                    }
                }
                if (!this.startConnector.Connector.IsConnected&& !b)
                {
                    XYZ p2 = this.StartConnector.Origin - this.GetXYVector(hyPiping.Piping) * this.GetXYDistance(hyPiping.Piping);
                    var point2 = new XYZ(p2.X, p2.Y, hyPiping.StartConnector.Origin.Z);
                    var projectpoint2 = hyPiping.GetProject(this.StartConnector.Origin);
                    if (projectpoint2 != null)
                    {
                        if (point2.IsAlmostEqualTo(projectpoint2))
                        {
                            xYZs.Add(this.StartConnector.Origin);
                            xYZs.Add(projectpoint2);
                            b = true;
                        }
                    }
                }
                if (!this.endConnector.Connector.IsConnected && !b)
                {
                    XYZ p3 = this.endConnector.Origin - this.GetXYVector(hyPiping.Piping) * this.GetXYDistance(hyPiping.Piping);
                    var point3 = new XYZ(p3.X, p3.Y, hyPiping.EndConnector.Origin.Z);
                    var projectpoint3 = hyPiping.GetProject(this.endConnector.Origin);
                    if (projectpoint3 != null)
                    {
                        if (point3.IsAlmostEqualTo(projectpoint3))
                        {
                            xYZs.Add(this.endConnector.Origin);
                            xYZs.Add(projectpoint3);
                            b = true;
                        }
                    }
                }
            }
            else
            {
                // Here this run is the smaller or equal one, so its own ends are tried first.
                if (!this.startConnector.Connector.IsConnected)
                {
                    XYZ p4 = this.startConnector.Origin - this.GetXYVector(hyPiping.Piping) * this.GetXYDistance(hyPiping.Piping);
                    var point4 = new XYZ(p4.X, p4.Y, hyPiping.startConnector.Origin.Z);
                    var projectpoint4 = hyPiping.GetProject(this.startConnector.Origin);
                    if (projectpoint4 != null)
                    {
                        if (point4.IsAlmostEqualTo(projectpoint4))
                        {
                            xYZs.Add(this.StartConnector.Origin);
                            xYZs.Add(projectpoint4);
                            b = true;
                        }
                    }
                }
                if (!this.endConnector.Connector.IsConnected && !b)
                {
                    XYZ p5 = this.endConnector.Origin - this.GetXYVector(hyPiping.Piping) * this.GetXYDistance(hyPiping.Piping);
                    var point5 = new XYZ(p5.X, p5.Y, hyPiping.EndConnector.Origin.Z);
                    var projectpoint5 = hyPiping.GetProject(this.endConnector.Origin);
                    if (projectpoint5 != null)
                    {
                        if (point5.IsAlmostEqualTo(projectpoint5))
                        {
                            xYZs.Add(this.endConnector.Origin);
                            xYZs.Add(projectpoint5);
                            b = true;
                        }
                    }
                }
                if (!hyPiping.StartConnector.Connector.IsConnected && !b)
                {
                    XYZ p6 = hyPiping.StartConnector.Origin - hyPiping.GetXYVector(this.Piping) * hyPiping.GetXYDistance(this.Piping);
                    var point6 = new XYZ(p6.X, p6.Y, this.startConnector.Origin.Z);
                    var projectpoint6 = this.GetProject(hyPiping.startConnector.Origin);
                    if (projectpoint6 != null)
                    {
                        if (point6.IsAlmostEqualTo(projectpoint6))
                        {
                            xYZs.Add(hyPiping.StartConnector.Origin);
                            xYZs.Add(projectpoint6);
                            b = true;
                        }
                    }
                }
                if (!hyPiping.EndConnector.Connector.IsConnected && !b)
                {
                    XYZ p7 = hyPiping.EndConnector.Origin - hyPiping.GetXYVector(this.Piping) * hyPiping.GetXYDistance(this.Piping);
                    var point7 = new XYZ(p7.X, p7.Y, this.endConnector.Origin.Z);
                    var projectpoint7 = this.GetProject(hyPiping.EndConnector.Origin);
                    if (projectpoint7 != null)
                    {
                        if (point7.IsAlmostEqualTo(projectpoint7))
                        {
                            xYZs.Add(hyPiping.EndConnector.Origin);
                            xYZs.Add(projectpoint7);
                            b = true;
                        }
                    }
                }
            }
            // The list is empty when no free end passes, or holds exactly two points.
            return xYZs;
        }
        /// <summary>
        /// 获取点投影到直线的点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public XYZ GetProject(XYZ point)
        {
            // Projects onto the bound connector-to-connector line. The callers in this class check
            // the result for null.
            HYLine hyLine = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            return hyLine.GetProject(point);
        }
        /// <summary>
        /// bound的本质是设置handle的开始结束位置，而LocationCurve的值是值可以不大于原本的值
        /// 使用bound应该注意做好设置handle两个端点的位置，
        /// </summary>
        /// <param name="point"></param>
        /// <param name="unBound"></param>
        /// <returns></returns>
        public XYZ GetProjectPoint(XYZ point, bool unBound = true)
        {
            // With the default unBound = true, this projects onto the infinite line;
            // SpecProjectPoint calls it with the origin.
            HYLine hyLine = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            if (unBound)
            {
                hyLine.MakeUnBound();
            }
            return hyLine.GetProject(point);
        }
        /// <summary>
        /// 获取fi实例投影到直线的点
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public XYZ GetProject(FamilyInstance fi)
        {
            // The instance's location point comes from BradaDor.GetLoctaionPoint and is projected
            // onto the bound line.
            XYZ point = BradaDor.GetLoctaionPoint(fi);
            return this.GetProject(point);
        }
        /// <summary>
        /// 获取点投影到直线的点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="unBound"></param>
        /// <returns></returns>
        public XYZ GetProject(XYZ point, bool unBound)
        {
            // Projects onto the unbound line, which is how IntersectionPoint(T, bool) and
            // GetDefferentPlaneInstersection use it.
            HYLine hyLine = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            hyLine.MakeUnBound();
            return hyLine.GetProject(point);
        }
        /// <summary>
        /// 获取fi实例投影到直线上的点
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="unBound"></param>
        /// <returns></returns>
        public XYZ GetProject(FamilyInstance fi, bool unBound)
        {
            // The instance's location point is projected onto the unbound line.
            XYZ point = BradaDor.GetLoctaionPoint(fi);
            return this.GetProject(point, true);
        }

        /// <summary>
        /// 当获得确认一条线的投影的时候有正向的不正交的一个，一个反向的，为了解决这个问题
        /// 无论是否垂直都获取一根反向的线
        /// （还是无法解决反射问题，不能定义直线的方向）
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public XYZ GetLineProject(XYZ point)
        {
            // Projects onto the unbound connector-to-connector line. GetVectorPoint and
            // GetDuctConnFace use it.
            HYLine hyLine = new HYLine(this.startConnector.Origin, this.endConnector.Origin);
            hyLine.MakeUnBound();
            return hyLine.GetProject(point);
        }
        /// <summary>
        /// 获得管道的外径
        /// </summary>
        /// <returns></returns>
        public double GetOuterDiameter()
        {
            // Only pipes have an outer diameter here, and every other case returns 0.
            Parameter param = null;
            double diameter = 0;
            if (this.piping is Pipe)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
            }
            if (param != null)
            {
                diameter = param.AsDouble();
            }
            return diameter;
        }
        /// <summary>
        /// 获取管道的直径
        /// </summary>
        /// <returns></returns>
        public double GetDiameter()
        {
            // Round ducts and pipes return their diameter parameter. A rectangular duct, where the
            // parameter is absent, returns 0.
            Parameter param = null;
            double diameter = 0;
            if (this.piping is Duct)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            }
            else if (this.piping is Pipe)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            }
            if (param != null)
            {
                diameter = param.AsDouble();
            }
            return diameter;
        }
        /// <summary>
        /// 设置管道的直径
        /// </summary>
        /// <param name="diameter"></param>
        /// <returns></returns>
        public bool SetDiameter(double diameter)
        {
            Parameter param = null;
            bool b = false;
            if (this.piping is Duct)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            }
            else if (this.piping is Pipe)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            }
            if (param != null)
            {
                // The input is in millimetres and is divided by 304.8 into feet. Example: 100
                // becomes about 0.328 ft. The result reports whether Parameter.Set succeeded.
                if (param.Set(diameter / 304.8))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 设置管道所在层级
        /// </summary>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public bool SetLevel(ElementId elementId)
        {
            Parameter param=null;
            bool b = false;
            // Ducts and pipes both use the start-level parameter. Other curve types return false.
            if (this.piping is Duct)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
            }
            else if (this.piping is Pipe)
            {
                param = this.piping.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
            }
            if (param != null)
            {
                if (param.Set(elementId))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 通过起始连接件获取风管或者水管的DuctSystemType/PipeSystemType
        /// </summary>
        public HYPipingSystemType GetConnectorPipingSystemType()
        {
            // Only the field that matches the curve type is filled; the other keeps its default.
            HYPipingSystemType type = new HYPipingSystemType();
            if (this.piping is Duct)
            {
                type.ductSystemType = this.startConnector.Connector.DuctSystemType;
            }
            else if (this.piping is Pipe)
            {
                type.pipeSystemType = this.startConnector.Connector.PipeSystemType;
            }
            return type;
        }
        /// <summary>
        ///  两条合并/修改过后两条管道的连接件会出现问题
        ///  方法名应当按照路由管道改成合并管道用单条管道的方法做适应修改
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool Combine(T otherPiping)
        {
            SubTransaction myST = null;
            try
            {
                Document document = this.piping.Document;
                IList<Connector> connectors = new List<Connector>();
                // The nearest pair of ends (GetAppropriateConnector) must be free, otherwise an
                // exception is thrown before the sub-transaction starts.
                connectors = this.GetAppropriateConnector(otherPiping);
                if (connectors.Count > 1)
                {
                    if (connectors[0].IsConnected || connectors[1].IsConnected)
                    {
                        throw new Exception("接头已经连接");
                    }
                }
                myST = new SubTransaction(document);
                myST.Start();
                bool bCombined = false;
                XYZ xyz1 = null;
                XYZ xyz2 = null;
                // The outer ends come from GetDistanceConnector. Their neighbours are remembered
                // and disconnected, so they can be reattached to the merged run. Example: this run
                // 0 to 10 on X and the other 12 to 20 give outer ends this start (0) and other end
                // (20).
                List<Connector> conns = this.GetDistanceConnector(otherPiping);
                List<Connector> extendConns = new List<Connector>();
                foreach (Connector conn in conns)
                {
                    if (conn != null)
                    {
                        if (conn.IsConnected)
                        {
                            Connector connectorExtend = GetConnectConnector(conn); //获取端头连接的连接件
                            extendConns.Add(connectorExtend);
                            conn.DisconnectFrom(connectorExtend);
                        }
                    }
                }
                if (conns != null)
                {
                    if (conns.Count > 1)
                    {
                        xyz1 = conns[0].Origin;
                        xyz2 = conns[1].Origin;
                    }
                }
                if (xyz1 != null && xyz2 != null)
                {
                    // conns[0] belongs to this run and conns[1] to the other. This run's location
                    // becomes the line between them, 0 to 20 in the example.
                    Line line = xyz1.HYGetBound(xyz2);
                    LocationCurve locationCurve = this.piping.Location as LocationCurve;
                    locationCurve.Curve = line;
                    document.Regenerate();
                    // After rereading the connectors, each saved neighbour is reconnected to
                    // whichever new end sits at its origin. Then the other run is removed through
                    // DeleteElement.
                    this.ChangePiping(this.piping);
                    foreach (Connector connector in extendConns)
                    {
                        if (connector != null)
                        {
                            if (connector.Origin.IsAlmostEqualTo(this.startConnector.Origin))
                            {
                                this.startConnector.Connector.ConnectTo(connector);
                            }
                            else if (connector.Origin.IsAlmostEqualTo(this.endConnector.Origin))
                            {
                                this.endConnector.Connector.ConnectTo(connector);
                            }
                        }
                    }
                    bCombined = true;
                    document.DeleteElement(otherPiping);
                    document.Regenerate();
                }
                myST.Commit();
                return bCombined;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Any status other than Committed, including an exception thrown after Start, is
                // rolled back in finally.
                if (myST != null)
                {
                    TransactionStatus stu = myST.GetStatus();
                    if (stu != TransactionStatus.Committed)
                    {
                        myST.RollBack();
                    }
                }
            }
        }
        /// <summary>
        /// 获取两管道相距较远的接头
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public List<Connector> GetDistanceConnector(T otherPiping)
        {
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            List<Connector> conns = new List<Connector>();
            Connector conn1 = null;
            Connector conn2 = null;
            // This mirrors GetAppropriateConnector with '>' in place of '<'. The other run's end
            // farther from this start is picked, then this run's end farther from that. The list
            // is [this connector, other connector].
            if (this.startConnector.Origin.DistanceTo(hyPiping.StartConnector.Origin) > this.startConnector.Origin.DistanceTo(hyPiping.EndConnector.Origin))
            {
                if (this.startConnector.Origin.DistanceTo(hyPiping.StartConnector.Origin) > this.endConnector.Origin.DistanceTo(hyPiping.StartConnector.Origin))
                {
                    conn1 = this.startConnector.Connector;
                    conn2 = hyPiping.StartConnector.Connector;
                }
                else
                {
                    conn1 = this.endConnector.Connector;
                    conn2 = hyPiping.StartConnector.Connector;
                }
            }
            else
            {
                if (this.startConnector.Origin.DistanceTo(hyPiping.EndConnector.Origin) > this.endConnector.Origin.DistanceTo(hyPiping.EndConnector.Origin))
                {
                    conn1 = this.startConnector.Connector;
                    conn2 = hyPiping.EndConnector.Connector;
                }
                else
                {
                    conn1 = this.endConnector.Connector;
                    conn2 = hyPiping.EndConnector.Connector;
                }
            }
            if (conn1 != null && conn2 != null)
            {
                conns.Add(conn1);
                conns.Add(conn2);
            }
            return conns;
        }
        /// <summary>
        /// 获取距离点较远的接头
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public Connector GetDistanceConnector(XYZ xyz)
        {
            Connector conn = null;
            // The farther end is returned; equal distances return the end connector.
            conn = this.startConnector.Origin.DistanceTo(xyz) > this.endConnector.Origin.DistanceTo(xyz) ? this.startConnector.Connector : this.endConnector.Connector;
            return conn;
        }
        /// <summary>
        /// 更改常规三通
        /// MEP family管件切换族类型
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool ChangeFirstTee(FamilySymbol fs)
        {
            bool b = false;
            Parameter param = null;
            // Ducts set the duct type's tee through UnifiedModified.DuctSetFittingTee. Pipes set
            // the pipe type's fabrication tee family to fs.Id. Both change the type, so every
            // curve of that type is affected. A missing parameter returns false.
            if (this.piping is Duct)
            {
                return UnifiedModified.DuctSetFittingTee((this.piping as Duct).DuctType, fs);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TEE_FAMILY);
            }
            if (param != null)
            {
                if (param.Set(fs.Id))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 获取常规三通
        /// MEP family管件切换族类型
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public bool CheckFirstTee(string fsName)
        {
            bool b = false;
            Parameter param = null;
            // Ducts ask UnifiedModified.CheckDuctSetFittingTee, and a false answer ends with
            // false. Pipes compare the FamilyName of the element their tee parameter points to
            // with fsName.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingTee(this.piping as Duct, fsName))
                {
                    return true;
                }
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TEE_FAMILY);
            }
            if (param != null)
            {
                Element fitting = this.piping.Document.GetElement(param.AsElementId());
                if (fitting is Autodesk.Revit.DB.ElementType && (fitting as Autodesk.Revit.DB.ElementType).FamilyName == fsName)
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 获取常规三通判断
        /// </summary>
        /// <returns></returns>
        public bool CheckFirstTeeIsNull()
        {
            bool b = false;
            Parameter param = null;
            // A duct returns the opposite of UnifiedModified.CheckDuctSetFittingTee called with an
            // empty name. A pipe returns true whenever the parameter exists and its definition
            // name is not empty; the family it points to is not read.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingTee(this.piping as Duct, ""))
                {
                    b = false;
                }
                else
                {
                    return true;
                }
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TEE_FAMILY);
            }
            if (param != null)
            {
                if (param.Definition.Name != "")
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件切换族类型
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool ChangeFirstElbow(FamilySymbol fs)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as ChangeFirstTee, for the elbow family.
            if (this.piping is Duct)
            {
                return UnifiedModified.DuctSetFittingElbow((this.piping as Duct).DuctType, fs);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_ELBOW_FAMILY);
            }
            if (param != null)
            {
                if (param.Set(fs.Id))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件类型
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public bool CheckFirstElbow(string fsName)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstTee, for the elbow, except that the duct result is
            // returned directly.
            if (this.piping is Duct)
            {
                return UnifiedModified.CheckDuctSetFittingElbow(this.piping as Duct, fsName);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_ELBOW_FAMILY);
            }
            if (param != null)
            {
                Element fitting = this.piping.Document.GetElement(param.AsElementId());
                if (fitting is Autodesk.Revit.DB.ElementType && (fitting as Autodesk.Revit.DB.ElementType).FamilyName == fsName)
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件判断
        /// </summary>
        /// <returns></returns>
        public bool CheckFirstElbowIsNull()
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstTeeIsNull, for the elbow.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingElbow(this.piping as Duct, ""))
                {
                    b = false;
                }
                else
                {
                    return true;
                }
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_ELBOW_FAMILY);
            }
            if (param != null)
            {
                if (param.Definition.Name != "")
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件切换族类型
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool ChangeFirstCross(FamilySymbol fs)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as ChangeFirstTee, for the cross family.
            if (this.piping is Duct)
            {
                return UnifiedModified.DuctSetFittingCross((this.piping as Duct).DuctType, fs);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_CROSS_FAMILY);
            }
            if (param != null)
            {
                if (param.Set(fs.Id))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件类型
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public bool CheckFirstCross(string fsName)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstElbow, for the cross.
            if (this.piping is Duct)
            {
                return UnifiedModified.CheckDuctSetFittingCross(this.piping as Duct, fsName);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_CROSS_FAMILY);
            }
            if (param != null)
            {
                Element fitting = this.piping.Document.GetElement(param.AsElementId());
                if (fitting is Autodesk.Revit.DB.ElementType && (fitting as Autodesk.Revit.DB.ElementType).FamilyName == fsName)
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件判断
        /// </summary>
        /// <returns></returns>
        public bool CheckFirstCrossIsNull()
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstTeeIsNull, for the cross.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingCross(this.piping as Duct, ""))
                {
                    b = false;
                }
                else
                {
                    return true;
                }
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_CROSS_FAMILY);
            }
            if (param != null)
            {
                if (param.Definition.Name != "")
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件切换族类型
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool ChangeFirstTransition(FamilySymbol fs)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as ChangeFirstTee, for the transition family.
            if (this.piping is Duct)
            {
                return UnifiedModified.DuctSetFittingTrans((this.piping as Duct).DuctType, fs);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TRANSITION_FAMILY);
            }
            if (param != null)
            {
                if (param.Set(fs.Id))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件类型
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public bool CheckFirstTransition(string fsName)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstElbow, for the transition.
            if (this.piping is Duct)
            {
                return UnifiedModified.CheckDuctSetFittingTrans(this.piping as Duct, fsName);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TRANSITION_FAMILY);
            }
            if (param != null)
            {
                Element fitting = this.piping.Document.GetElement(param.AsElementId());
                if (fitting is Autodesk.Revit.DB.ElementType && (fitting as Autodesk.Revit.DB.ElementType).FamilyName == fsName)
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// MEP family管件判断
        /// </summary>
        /// <returns></returns>
        public bool CheckFirstTransitionIsNull()
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstTeeIsNull, for the transition.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingTrans(this.piping as Duct, ""))
                {
                    b = false;
                }
                else
                {
                    return true;
                }
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TRANSITION_FAMILY);
            }
            if (param != null)
            {
                if (param.Definition.Name != "")
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 断开的设置
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool ChangeFirstTakeOff(FamilySymbol fs)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as ChangeFirstTee. Ducts use DuctSetFittingTakeOff and pipes use the
            // fabrication tap family.
            if (this.piping is Duct)
            {
                return UnifiedModified.DuctSetFittingTakeOff((this.piping as Duct).DuctType, fs);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TAP_FAMILY);
            }
            if (param != null)
            {
                if (param.Set(fs.Id))
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 判断
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public bool CheckFirstTakeOff(string fsName)
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstElbow, for the takeoff and tap family.
            if (this.piping is Duct)
            {
                return UnifiedModified.CheckDuctSetFittingTakeOff(this.piping as Duct, fsName);
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TAP_FAMILY);
            }
            if (param != null)
            {
                Element fitting = this.piping.Document.GetElement(param.AsElementId());
                if (fitting is Autodesk.Revit.DB.ElementType && (fitting as Autodesk.Revit.DB.ElementType).FamilyName == fsName)
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 判断null
        /// </summary>
        /// <returns></returns>
        public bool CheckFirstTakeOffIsNull()
        {
            bool b = false;
            Parameter param = null;
            // Same structure as CheckFirstTeeIsNull, for the takeoff and tap family.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingTakeOff(this.piping as Duct, ""))
                {
                    b = false;
                }
                else
                {
                    return true;
                }
            }
            else if (this.piping is Pipe)
            {
                param = (this.piping as Pipe).PipeType.get_Parameter(BuiltInParameter.RBS_PIPE_FABRICATION_TAP_FAMILY);
            }
            if (param != null)
            {
                if (param.Definition.Name != "")
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 定位断开
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool ChangeFirstTYDF(FamilySymbol fs)
        {
            // Handled for ducts only; a pipe always gets false.
            if (this.piping is Duct)
            {
                return UnifiedModified.DuctSetFittingTYDF((this.piping as Duct).DuctType, fs);
            }
            return false;
        }
        /// <summary>
        /// 定位断开判断
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public bool CheckFirstTYDF(string fsName)
        {
            // Ducts only; any other curve type gets false.
            if (this.piping is Duct)
            {
                return UnifiedModified.CheckDuctSetFittingTYDF(this.piping as Duct, fsName);
            }
            return false;
        }
        /// <summary>
        /// 定位断开
        /// </summary>
        /// <returns></returns>
        public bool CheckFirstTYDFIsNull()
        {
            // Ducts return the opposite of the UnifiedModified check with an empty name; other
            // curve types return false.
            if (this.piping is Duct)
            {
                if (UnifiedModified.CheckDuctSetFittingTYDF(this.piping as Duct, ""))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取风管偏移量
        /// </summary>
        /// <returns></returns>
        public double GetOffSet()
        {
            // The offset is returned in internal feet; SetOffSet writes the same parameter.
            Parameter param = this.piping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
            return param.AsDouble();
        }
        /// <summary>
        /// 获取风管高度或者直径
        /// </summary>
        /// <returns></returns>
        public double GetHeightOrDiameter()
        {
            double height = 0;
            // A rectangular duct returns its height, a round duct its diameter, and a pipe its
            // nominal diameter. Other curve types return 0.
            if (this.piping is Duct)
            {
                if ((this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM) != null)
                {
                    height = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
                }
                else
                {
                    height = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            else if (this.piping is Pipe)
            {
                height = (this.piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            return height;
        }
        /// <summary>
        /// 获取风管或者管道的参考线
        /// </summary>
        /// <returns></returns>
        public Line getPipingReferenceLine()
        {
            Line line = null;
            if (this.globalPoint != null)
            {
                // The global point is flattened to z = 0 and projected onto the flattened
                // centerline. The unit normal from that projection toward the point picks the side
                // of the run.
                XYZ tarPoint = new XYZ(this.globalPoint.X, this.globalPoint.Y, 0);
                double height = 0;
                var curve = (this.piping.Location as LocationCurve).Curve;
                Line line2 = curve as Line;
                XYZ resultP1 = new XYZ(line2.GetHYEndPoint(0).X, line2.GetHYEndPoint(0).Y, 0);
                XYZ resultP2 = new XYZ(line2.GetHYEndPoint(1).X, line2.GetHYEndPoint(1).Y, 0);
                Line line3 = new HYLine(resultP1, resultP2).Line;
                XYZ dis = (resultP1 - resultP2).Normalize();
                HYLine xyzLine = new HYLine(line3);
                XYZ proPoint = xyzLine.GetProject(tarPoint);
                XYZ norVector = (tarPoint - proPoint).Normalize();
                //获得风管
                if (this.piping is Duct)
                {
                    // Despite its name, height holds the rectangular width, the round diameter or
                    // the pipe outer diameter. Half of it sets the offset from the axis.
                    if ((this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                    {
                        height = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                    }
                    else
                    {
                        height = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                    }
                }
                else if (this.piping is Pipe)
                {
                    height = (this.piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                }
                // The result is a 1 ft line at z = 0, running from the offset point in the
                // end-to-start direction. Example: a centerline from (0,0) to (10,0), width 2 and
                // global point (5,3) give a line from (5,1,0) to (4,1,0).
                XYZ resultPoint = proPoint + height / 2 * norVector;
                line = new HYLine(resultPoint, resultPoint + 1 * dis).Line;
            }
            return line;
        }
        /// <summary>
        /// 获取风管或者管道宽或者直径
        /// </summary>
        /// <returns></returns>
        public double GetWeightOrDiameter()
        {
            // A rectangular duct returns its width, a round duct its diameter, and a pipe its
            // nominal diameter. Other curve types return 0.
            double weight = 0;
            if (this.piping is Duct)
            {
                //风管的宽度可能为null要接直径
                if ((this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                {
                    weight = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                }
                else
                {
                    weight = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            else if (this.piping is Pipe)
            {
                weight = (this.piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            return weight;
        }
        /// <summary>
        /// 获取风管等效直径
        /// </summary>
        /// <returns></returns>
        public double GetDuctEQDiameter()
        {
            double weight = 0;
            if (this.piping is Duct)
            {
                // Only ducts that expose the equivalent-diameter parameter give a value; every
                // other case returns 0.
                if ((this.piping as Duct).get_Parameter(BuiltInParameter.RBS_EQUIVALENT_DIAMETER_PARAM) != null)
                {
                    weight = (this.piping as Duct).get_Parameter(BuiltInParameter.RBS_EQUIVALENT_DIAMETER_PARAM).AsDouble();
                }
            }
            return weight;
        }
        /// <summary>
        /// 设置偏移量
        /// </summary>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public bool SetOffSet(double offSet)
        {
            // The value is written in internal feet, with no millimetre conversion as in
            // SetDiameter.
            Parameter param = this.piping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
            return param.Set(offSet);
        }
        /// <summary>
        /// 获取X轴夹角度
        /// </summary>
        /// <returns></returns>
        public double GetXAxisAngle()
        {
            XYZ vector = null;
            //当不在同一个水平面上，投影出的线是一个点，所有没有Unit会报没有单位向量的错误
            if (Math.Abs(this.startConnector.Origin.Y - this.endConnector.Origin.Y) > 0.0001)
            {
                if (this.startConnector.Origin.Y > this.endConnector.Origin.Y)
                {
                    vector = this.endConnector.Origin - this.startConnector.Origin;
                }
                else
                {
                    vector = this.startConnector.Origin - this.endConnector.Origin;
                }
            }
            else
            {
                vector = new XYZ(1, 0, 0);
            }
            return vector.AngleTo(new XYZ(1, 0, 0));
        }
        /// <summary>
        /// 旋转管道
        /// </summary>
        /// <param name="angle"></param>
        public void Rotate(double angle)
        {
            //只可以在不在同一个水平面上旋转，其他情况中处问题
            if (Math.Abs(this.startConnector.Origin.Z - this.endConnector.Origin.Z) > 0.0001)
            {
                Document document = this.piping.Document;
                Line axis = null;
                // Only non-level runs turn. The axis is the run's own line oriented from the lower
                // to the higher end and made unbound, so the element spins about itself by angle
                // radians. Level runs are left untouched.
                if (this.startConnector.Origin.Z < this.endConnector.Origin.Z)
                {
                    axis = this.startConnector.Origin.HYGetBound(this.endConnector.Origin);
                }
                else
                {
                    axis = this.endConnector.Origin.HYGetBound(this.startConnector.Origin);
                }
                axis.MakeUnbound();
                ElementTransformUtils.RotateElement(document, this.piping.Id, axis, angle);
            }
        }
        /// <summary>
        /// 延长优先延长末端
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public bool Extend(Connector conn)
        {
            bool b = false;
            Connector connector = null;
            if (conn == null)
            {
                return false;
            }
            XYZ xyz = null;
            // The end farther from conn stays fixed. Its neighbour is disconnected, and ties keep
            // the end connector as the fixed end. Example: a run 0 to 10 on X with conn at 15
            // keeps 0 and becomes 0 to 15, with conn joined at 15.
            var startDis = this.startConnector.Origin.DistanceTo(conn.Origin);
            var endDis = this.endConnector.Origin.DistanceTo(conn.Origin);
            //取距离远的端点为起始点
            if (startDis > endDis)
            {
                xyz = this.startConnector.Origin;
                connector = this.GetConnectConnector(this.startConnector.Connector);
                if (connector != null)
                {
                    connector.DisconnectFrom(this.startConnector.Connector);
                }
            }
            else
            {
                xyz = this.endConnector.Origin;
                connector = this.GetConnectConnector(this.endConnector.Connector);
                if (connector != null)
                {
                    connector.DisconnectFrom(this.endConnector.Connector);
                }
            }
            //排除两个重复的点
            if (!xyz.IsAlmostEqualTo(conn.Origin))
            {
                LocationCurve lc = this.piping.Location as LocationCurve;
                Line line = xyz.HYGetBound(conn.Origin);
                lc.Curve = line;
                conn.Owner.Document.Regenerate();
                this.ChangePiping(this.piping);
            }
            // The saved neighbour goes back to whichever end now matches its origin, falling back
            // to the end connector. conn is then joined to the end at its origin. The method
            // returns true whenever conn is not null.
            if (connector != null)
            {
                if (this.startConnector.Origin.IsAlmostEqualTo(connector.Origin))
                {
                    this.startConnector.Connector.ConnectTo(connector);
                }
                else
                {
                    this.endConnector.Connector.ConnectTo(connector);
                }
            }
            if (this.startConnector.Origin.IsAlmostEqualTo(conn.Origin))
            {
                this.startConnector.Connector.ConnectTo(conn);
            }
            else
            {
                this.endConnector.Connector.ConnectTo(conn);
            }
            b = true;
            return b;
        }
        /// <summary>
        /// 拉伸
        /// </summary>
        /// <param name="startP"></param>
        /// <param name="endP"></param>
        /// <returns></returns>
        public T Extend(XYZ startP, XYZ endP)
        {
            T piping = default(T);
            Connector conn1 = null;
            Connector conn2 = null;
            double devision = 0.0001;
            //如果连接到有两个连接点的元素那么寻过在删除之后仍然和其他管道连接，有扣弯的可能就会出现问题
            if (this.startConnector.Connector.IsConnected)
            {
                //主要是考虑如果点和起始点不一样，而且点不是末端点
                if (!this.startConnector.Origin.IsAlmostEqualTo(startP, devision) && !this.startConnector.Origin.IsAlmostEqualTo(endP, devision))
                {
                }
                else
                {
                    conn1 = this.GetConnectConnector(this.startConnector.Connector);
                    this.startConnector.Connector.DisconnectFrom(conn1);
                }
            }
            if (this.endConnector.Connector.IsConnected)
            {
                //主要是考虑如果点和起始点不一样，而且点不是末端点
                if (!this.endConnector.Origin.IsAlmostEqualTo(startP, devision) && !this.endConnector.Origin.IsAlmostEqualTo(endP, devision))
                {
                }
                else
                {
                    conn2 = this.GetConnectConnector(this.endConnector.Connector);
                    this.endConnector.Connector.DisconnectFrom(conn2);
                }
            }
            this.piping.Document.Regenerate();
            // The run is redrawn as startP → endP and the connectors are reread.
            // ConnectCloseConnector then reattaches each released neighbour to the end now sitting
            // at its position. The same element is returned.
            Line line = startP.HYGetBound(endP);
            LocationCurve lc = this.piping.Location as LocationCurve;
            lc.Curve = line;
            this.piping.Document.Regenerate();
            this.ChangePiping(this.piping);
            if (conn1 != null)
            {
                this.ConnectCloseConnector(conn1);
            }
            if (conn2 != null)
            {
                this.ConnectCloseConnector(conn2);
            }
            piping = this.piping;
            return piping;
        }
        /// <summary>
        /// 连接近接(优先处理startconnector)
        /// </summary>
        /// <param name="conn"></param>
        public void ConnectCloseConnector(Connector conn)
        {
            // The start end wins when both match. A neighbour is attached only to a free end at
            // the same place within 0.0001, otherwise nothing happens.
            if (conn != null)
            {
                double devision = 0.0001;
                if (this.startConnector.Origin.IsAlmostEqualTo(conn.Origin, devision) && this.startConnector.Connector.IsConnected == false)
                {
                    this.startConnector.Connector.ConnectTo(conn);
                }
                else if (this.endConnector.Origin.IsAlmostEqualTo(conn.Origin, devision) && this.endConnector.Connector.IsConnected == false)
                {
                    this.endConnector.Connector.ConnectTo(conn);
                }
            }
        }
        /// <summary>
        /// 获取向量点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public XYZ GetXYVectorPointToPiping(XYZ point)
        {
            XYZ vector = null;
            // Only runs level within 0.001 ft are handled, and any other run returns null.
            // Example: a run along X and the point (3,4,z) give (0,−1,0), the unit plan direction
            // from the point to its foot on the line.
            if (Math.Abs(this.startConnector.Origin.Z - this.endConnector.Origin.Z) < 0.001)
            {
                HYLine hyLine = this.GetXYProject();
                XYZ xyz = new XYZ(point.X, point.Y, 0);
                hyLine.MakeUnBound();
                XYZ project = hyLine.GetProject(xyz);
                vector = (project - xyz).Normalize();
            }
            return vector;
        }
        /// <summary>
        /// 获取比较远的点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public XYZ GetDistancePoint(XYZ point)
        {
            XYZ resultPoint = null;
            if (point != null)
            {
                // The end farther from the point is returned; a tie returns the start origin, and
                // a null point returns null.
                if (point.DistanceTo(this.startConnector.Origin) < point.DistanceTo(this.endConnector.Origin))
                {
                    resultPoint = this.endConnector.Origin;
                }
                else
                {
                    resultPoint = this.startConnector.Origin;
                }
            }
            return resultPoint;
        }
    }
}
