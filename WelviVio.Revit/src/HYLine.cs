/*
 * Wraps a Revit Line together with cached start and end points, and answers planar and spatial
 * geometry questions about it: parallel and perpendicular tests, distances, intersection points,
 * projections, and point sets spaced along the line. Most instance methods read the cached
 * startPoint and endPoint. GetDistance(XYZ), GetProject, GetLineXYZList, the one-argument
 * IntersectionPoint, MakeUnBound and IsBound go through the wrapped Line instead, so they need an
 * instance whose line field was set. The static helpers build temporary HYLine objects from Revit
 * lines, often flattening them to Z=0 or making them unbound, and then combine IntersectionPoint,
 * GetProject and IsPointOnLine to classify how two lines relate or to place offset points. Results
 * use sentinels: null for no intersection, -1 for a distance that was not computed, and a zero
 * vector for no direction.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// 自定义的图元，直线
    /// </summary>
    public class HYLine
    {
        /// <summary>
        /// Revit Curve
        /// </summary>
        Line line = null;
        /// <summary>
        /// 是否有限
        /// </summary>
        bool isBound = true;
       /// <summary>
       /// 起点
       /// </summary>
        XYZ startPoint = new XYZ(0, 0, 0);
        /// <summary>
        /// 终点
        /// </summary>
        XYZ endPoint = new XYZ(0, 0, 0);
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        public HYLine(XYZ start, XYZ end)
        {
            // The Revit Line is built only when the two points differ; for coincident points the
            // line field stays null, while the cached points are still stored, so point-based
            // queries work but Line-based ones need a non-degenerate pair.
            if (!start.IsAlmostEqualTo(end))
            {
                line = RevitExtension.HYLineEx.HYGetBound(start, end);
            }
            this.startPoint = start;
            this.endPoint = end;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="line">Revit geometry curve</param>
        public HYLine(Line line)
        {
            // For an unbound Line the cached points keep their origin defaults and isBound becomes
            // false, so StartPoint and EndPoint are meaningful only for bound input.
            this.line = line;
            if (line.IsBound)
            {
                this.startPoint = line.GetHYEndPoint(0);
                this.endPoint = line.GetHYEndPoint(1);
            }
            else
            {
                this.isBound = false;
            }
        }
        /// <summary>
        /// 线起点
        /// </summary>

        public XYZ StartPoint
        {
            get { return startPoint; }
        }
        /// <summary>
        /// 线终点
        /// </summary>
        public XYZ EndPoint
        {
            get { return endPoint; }
        }
        /// <summary>
        /// 设置无限
        /// </summary>
        public void MakeUnBound()
        {
            // This changes the wrapped Line itself but leaves startPoint and endPoint as they
            // were, so methods that use the cached points still treat the object as the original
            // segment, while GetDistance(XYZ) and GetProject now work on the infinite line.
            isBound = false;
            this.line.MakeUnbound();
        }
        /// <summary>
        /// 是否有限
        /// </summary>
        public bool IsBound
        {
            get
            {
                // Re-reads the flag from the wrapped Line on every access, so it reflects
                // MakeUnBound and any change made through the Line property.
                isBound = this.line.IsBound;
                return isBound;
            }
        }
        /// <summary>
        /// RevitCurve
        /// </summary>
        public Line Line
        {
            get { return this.line; }
        }
        /// <summary>
        /// 线的方向为Start-End
        /// </summary>
        public XYZ LineVector
        {
            // The direction runs from EndPoint toward StartPoint; for example, start (2,0,0) and
            // end (0,0,0) give (1,0,0).
            get { return StartPoint.Subtract(EndPoint).Normalize(); }
        }

        /// <summary>
        /// 直线是否平行(没有考虑Z)
        /// </summary>
        /// <param name="otherLine">另外一条直线</param>
        /// <returns>返回bool</returns>
        public bool IsParallel(Line otherLine)
        {
            bool flag = false;
            HYLine targetLine = new HYLine(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            XYZ vector = startPoint - endPoint;
            XYZ targetVector = targetLine.StartPoint - targetLine.EndPoint;
            // AngleTo returns a value between 0 and π, so the lines count as parallel when the
            // angle is within 0.0001 rad of 0 (same direction) or of π (opposite direction). Both
            // vectors keep their Z components, so the angle is measured in 3D; IsXYParallel is the
            // variant that drops Z.
            double angle = vector.AngleTo(targetVector);
            if ((System.Math.Abs(angle - Math.PI) < 0.0001) || (angle < 0.0001))
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 判断左右（不精准！大概方法）
        /// </summary>
        /// <param name="Rline">墙中心线</param>
        /// <param name="line">测试线</param>
        /// <param name="rd">墙半径</param>
        /// <param name="d">均匀线的半径</param>
        /// <returns></returns>
        public static int judgeTwoLineRelativePosition(Line Rline, Line line,double rd,double d) {
            /// 0 否则不相交： 1 相交不产生分离
            /// 2 左 3 邻边
            /// 4 右 5 左右
            int num = 0;
            // Both lines are read only through their end points and through HYLine wrappers, and
            // the result is one of the position codes listed above.
            XYZ wallStart = Rline.GetHYEndPoint(0);
            XYZ wallEnd = Rline.GetHYEndPoint(1);
            XYZ bjStart = line.GetHYEndPoint(0);
            XYZ bjEnd = line.GetHYEndPoint(1);
            HYLine bjHYline = new HYLine(line);
            HYLine wallHYline = new HYLine(Rline);
          
            // This overload intersects the infinite lines and also accepts a near miss within
            // 0.001, so code 1 is returned whenever the extended lines meet. The else branch is
            // reached only when they neither meet nor pass within that distance, for example with
            // parallel lines or skew lines at different heights.
            XYZ xyzP = bjHYline.IntersectionPoint(Rline, 0.001);

            if (xyzP != null)
            {
                num = 1;
            }
            else if (xyzP == null)
            {
                //确定是否有死区（无交点导致左右判断失误）
                XYZ pBj = BradaDor.GetDLineP(wallStart, wallEnd, bjStart, bjEnd);
                // The same BradaDor.GetDLineP helper is called twice with the argument pairs
                // swapped. Of the two results, pR is then tested against the wall segment and pBj
                // against the test segment.
                XYZ pR = BradaDor.GetDLineP(bjStart, bjEnd, wallStart, wallEnd);
                //第一个墙
                bool r = wallHYline.IsPointOnLine(pR);
                //第二个墙
                bool b = bjHYline.IsPointOnLine(pBj);
                double d2p = Math.Abs(pBj.DistanceTo(bjStart));
                double d2pp = Math.Abs(pBj.DistanceTo(bjEnd));

                // d2 is the distance from pBj to the nearer end of the test line, taken as the
                // smaller of the two end distances.
                double d2 = (d2p - d2pp) > 0 ? d2pp : d2p;
                // b2 is true when that nearest-end distance exceeds 1.2 times d by more than 1e-8.
                // For example, d = 0.5 and d2 = 0.7 give 0.7 - 0.6 = 0.1, so b2 is true.
                bool b2 = d2 - 1.2 * d >= 0.00000001;

                double d3p = Math.Abs(pR.DistanceTo(wallStart));
                double d3pp = Math.Abs(pR.DistanceTo(wallEnd));

                double d3 = (d3p - d3pp) > 0 ? d3pp : d3p;
                // The same test for the wall side, with pR's distance to the nearer wall end
                // compared against 1.2 times rd.
                bool b3 = d3 - 1.2 * rd >= 0.00000001;


                // 两个死墙
                if (r && (!b))
                {
                    // pR is on the wall segment but pBj is off the test segment: the result is 2
                    // when pR is clear of both wall ends, otherwise 3.
                    if (b3)
                        num = 2;
                    else
                        num = 3;
                }
                else if ((!r) & b)
                {
                    // Only pBj is on the test segment: the result is 4 when pBj is clear of both
                    // test-line ends, otherwise 3.
                    if (b2)
                        num = 4;
                    else num = 3;
                }
                else if ((r) & (b))
                {
                    // Both points are on their segments, and the four b3/b2 combinations map to 5
                    // (both clear), 4 (only the test side clear), 2 (only the wall side clear) and
                    // 3 (neither clear).
                    if (b3 & b2)
                        num = 5;
                    else if ((!b3) & (b2))
                        num = 4;
                    else if (b3 && (!b2))
                        num = 2;
                    else if ((!b3) && (!b2))
                        num = 3;
                }
                else if ((!r) && (!b))
                {
                    // Neither point lies on its segment, which is treated the same as an
                    // adjacent-edge case.
                    num = 3;
                }
            }
            // The four r/b branches cover every combination, and each one assigns a code, so every
            // non-intersecting pair gets a code from 2 to 5.
            return num;
        }


        /// <summary>
        /// 判断左右（不精准！大概方法）
        /// </summary>
        /// <param name="Rline">墙中心线</param>
        /// <param name="rdiamter">墙半径</param>
        /// <param name="line">测试线</param>
        /// <param name="diameter">均匀线的半径</param>
        /// <returns>无交点时返回0</returns>
        public static int judgeTwoLineTheirAreInTerst(Line Rline, double rdiamter, Line line,double diameter)
        {
            // The result stays 0 only when IntersectionPoint finds neither a crossing nor a near
            // miss.
            int num = 0;
            XYZ wallStart = Rline.GetHYEndPoint(0);
            XYZ wallEnd = Rline.GetHYEndPoint(1);
            XYZ bjStart = line.GetHYEndPoint(0);
            XYZ bjEnd = line.GetHYEndPoint(1);
            HYLine bjHYline = new HYLine(line);
            HYLine wallHYline = new HYLine(Rline);
            // The same tolerant infinite-line intersection is used here. In the near-miss case the
            // returned point is computed from this line's data, so it may not lie exactly on
            // either segment, which affects the IsPointOnLine tests below.
            XYZ xyzP = bjHYline.IntersectionPoint(Rline, 0.001);

            if (xyzP != null)
            {
                double d2p = Math.Abs(xyzP.DistanceTo(bjStart));
                double d2pp = Math.Abs(xyzP.DistanceTo(bjEnd));

                double d2 = (d2p - d2pp) > 0 ? d2pp : d2p;
                // Unlike judgeTwoLineRelativePosition, the clearance threshold here is twice the
                // given diameter. For example, diameter 0.3 and a nearest-end distance of 0.8 give
                // 0.8 - 0.6 = 0.2, so b2 is true.
                bool b2 = d2 - 2*(diameter) >=0.00000001;

                double d3p = Math.Abs(xyzP.DistanceTo(wallStart));
                double d3pp = Math.Abs(xyzP.DistanceTo(wallEnd));

                double d3 = (d3p - d3pp) > 0 ? d3pp : d3p;
                bool b3 = d3-2*(rdiamter) >= 0.00000001;

                // 两个死墙
                if (bjHYline.IsPointOnLine(xyzP) && !wallHYline.IsPointOnLine(xyzP))
                {
                    // The crossing lies within the test segment but outside the wall segment: the
                    // result is 2 when it is clear of the test-line ends, otherwise 3.
                    if (b2)
                        num = 2;
                    else
                        num = 3;
                }
                else if ((wallHYline.IsPointOnLine(xyzP)) && (bjHYline.IsPointOnLine(xyzP)))
                {
                    // The crossing lies within both segments. Clearance on the test line takes
                    // precedence (2), then clearance on the wall (4); if neither is clear the
                    // result is 6.
                    if (b2)
                        num = 2;
                    else if (b3)
                        num = 4;
                    else
                        num = 6;
                }
                else if ((wallHYline.IsPointOnLine(xyzP) && (!bjHYline.IsPointOnLine(xyzP))))
                {
                    // The crossing lies within the wall segment only: the result is 4 when it is
                    // clear of the wall ends, otherwise 5.
                    if (b3)
                        num = 4;
                    else
                        num = 5;
                }
                else if ((!wallHYline.IsPointOnLine(xyzP)) && (!bjHYline.IsPointOnLine(xyzP)))
                {
                    // The crossing lies outside both segments, which covers the last combination,
                    // so any found intersection yields a code from 2 to 6.
                    num = 6;
                }
            }
            return num;
        }
        /// <summary>
        /// 沿第一条线从两线交点的投影偏移，得到离当前点最近的新点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="distance"></param>
        /// <param name="nowxyz"></param>
        /// <returns></returns>
        public static XYZ get45NewXYZ(Line line1, Line line2, double distance, XYZ nowxyz)
        {
            List<XYZ> xyzList = new List<XYZ>();
            // Both lines are flattened to Z=0 before intersecting, so different elevations do not
            // stop their plan projections from meeting.
            Line hyline1 = RevitExtension.HYLineEx.HYGetBound(new XYZ(line1.GetHYEndPoint(0).X, line1.GetHYEndPoint(0).Y, 0), new XYZ(line1.GetHYEndPoint(1).X, line1.GetHYEndPoint(1).Y, 0));
            Line hyline2 = RevitExtension.HYLineEx.HYGetBound(new XYZ(line2.GetHYEndPoint(0).X, line2.GetHYEndPoint(0).Y, 0), new XYZ(line2.GetHYEndPoint(1).X, line2.GetHYEndPoint(1).Y, 0));
            HYLine line = new HYLine(hyline1);
            // This intersects the infinite versions of the two flattened lines.
            XYZ pnextLine = line.IntersectionPoint(hyline2, false);
            HYLine lineunbound = new HYLine(line1.GetHYEndPoint(0), line1.GetHYEndPoint(1));
            lineunbound.MakeUnBound();
            // p1 is the crossing projected onto the original line1 treated as infinite. Making the
            // line unbound lets the projection fall beyond line1's ends instead of stopping at
            // them.
            XYZ p1 = lineunbound.GetProject(pnextLine);
            XYZ line1Startpppp = line1.GetHYEndPoint(0);
            XYZ line1Endpppp = line1.GetHYEndPoint(1);
            // pp2 is the end of line1 farther from p1, so lllll runs along line1 with nonzero
            // length unless p1 sits on that end, and its wrapped Line supplies the direction that
            // GetLineXYZList uses.
            XYZ pp2 = line1Startpppp.DistanceTo(p1) > line1Endpppp.DistanceTo(p1) ? line1Startpppp : line1Endpppp;
            HYLine lllll = new HYLine(pp2, p1);
            // GetLineXYZList returns two points, one at the given distance on each side of p1
            // along line1.
            xyzList = lllll.GetLineXYZList(p1, distance);
            // Returns the candidate nearer nowxyz. For example, with p1 = (0,0,0), line1 along X,
            // distance 1 and nowxyz = (3,0,0), the candidates are (1,0,0) and (-1,0,0), and
            // (1,0,0) is returned.
            return xyzList.ElementAt(0).DistanceTo(nowxyz) < xyzList.ElementAt(1).DistanceTo(nowxyz) ? xyzList.ElementAt(0) : xyzList.ElementAt(1);
        }
        /// <summary>
        /// 得到斜线方向小的交点
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static XYZ getNewLine(Line line1, Line line2)
        {
            Line hyline1 = RevitExtension.HYLineEx.HYGetBound(new XYZ(line1.GetHYEndPoint(0).X, line1.GetHYEndPoint(0).Y, 0), new XYZ(line1.GetHYEndPoint(1).X, line1.GetHYEndPoint(1).Y, 0));
            Line hyline2 = RevitExtension.HYLineEx.HYGetBound(new XYZ(line2.GetHYEndPoint(0).X, line2.GetHYEndPoint(0).Y, 0), new XYZ(line2.GetHYEndPoint(1).X, line2.GetHYEndPoint(1).Y, 0));
            HYLine line = new HYLine(hyline1);
            XYZ pnextLine = null;
            // Only identical directions skip the intersection; opposite directions still attempt
            // it. A null crossing then falls back to line1's second end point.
            if (!line1.Direction.IsAlmostEqualTo(line2.Direction))
            {
                
                pnextLine = line.IntersectionPoint(hyline2, false);
                if (pnextLine == null)
                {
                    pnextLine = line1.GetHYEndPoint(1);
                }
            }
            else
            {
                pnextLine = line1.GetHYEndPoint(1);
            }
            
            //得到直线交点
            HYLine lineunbound = new HYLine(line1.GetHYEndPoint(0), line1.GetHYEndPoint(1));
            lineunbound.MakeUnBound();
            // The returned value is p1: the flattened crossing, or line1's second end in the
            // fallback cases, projected onto line1 as an infinite line.
            XYZ p1 = lineunbound.GetProject(pnextLine);

            Line ppp = RevitExtension.HYLineEx.HYGetBound(p1, line2.GetHYEndPoint(1));
            line2 = ppp;
            return p1;
        }
        /// <summary>
        /// 是否平行（不支持Z方向的判断XY）
        /// </summary>
        /// <param name="otherLine">另一条直线</param>
        /// <returns>是否平行</returns>
        public bool IsXYParallel(Line otherLine)
        {
            bool flag = false;
            HYLine targetLine = new HYLine(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            // Z is dropped from both lines before measuring the angle. For example,
            // (0,0,0)-(1,0,5) and (0,1,0)-(1,1,0) count as parallel here, although they are not
            // parallel in 3D.
            XYZ vector = new XYZ(startPoint.X, startPoint.Y, 0) - new XYZ(endPoint.X,endPoint.Y, 0);
            XYZ targetVector = new XYZ(targetLine.StartPoint.X, targetLine.StartPoint.Y, 0) - new XYZ(targetLine.EndPoint.X, targetLine.EndPoint.Y, 0); 
            double angle = vector.AngleTo(targetVector);
            if ((Math.Abs(angle - Math.PI) < 0.0001) || (angle < 0.0001))
            {

                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 得到点到线的距离
        /// </summary>
        /// <param name="point">点</param>
        /// <returns>距离</returns>
        public double GetDistance(XYZ point)
        {
            double distance = 0;
            // This uses the wrapped Line: a bound line gives the distance to the segment, and
            // after MakeUnBound it gives the distance to the infinite line.
            distance = line.Distance(point);
            return distance;
        }
        /// <summary>
        ///判断该点是否是该线链接的末端点(0.1)内
        /// </summary>
        /// <param name="point">需要判断的点</param>
        /// <returns>返回状态</returns>
        public bool IsNearEndPoint(XYZ point)
        {
            bool isNearEndPoint = false;
            // The point counts as near when it is strictly less than 0.1 from either cached end
            // point.
            if (point.DistanceTo(this.StartPoint) < 0.1)
                isNearEndPoint = true;
            if (point.DistanceTo(this.EndPoint) < 0.1)
                isNearEndPoint = true;
            return isNearEndPoint;
        }
        /// <summary>
        /// 判断点是否为附近有给长度的端点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool IsNearEndPoint(XYZ point, double l)
        {
            bool isNearEndPoint = false;
            // The same test with a caller-supplied threshold l in place of 0.1.
            if (point.DistanceTo(this.StartPoint) < l)
                isNearEndPoint = true;
            if (point.DistanceTo(this.EndPoint) < l)
                isNearEndPoint = true;
            return isNearEndPoint;
        }
        /// <summary>
        /// 得到两直线距离
        /// </summary>
        /// <param name="otherLine">第二条线</param>
        /// <returns>距离</returns>
        public double GetDistance(Line otherLine)
        {
            // -1 marks non-parallel lines, for which no distance is computed.
            double distance = -1;
            if (IsParallel(otherLine))
            {
                HYLine targetLine = new HYLine(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                targetLine.MakeUnBound();
                // Because targetLine is made unbound, the result is the perpendicular gap between
                // the infinite lines, measured from this line's start point. For example, lines on
                // y=0 and y=3 give 3.
                distance = targetLine.Line.Distance(this.startPoint);
            }
            return distance;
        }

        /// <summary>
        ///得到两直线XY平面距离
        /// </summary>
        /// <param name="otherLine">另一条直线</param>
        /// <returns>距离</returns>
        public double GetXYDistance(Line otherLine)
        {
            // -1 marks lines that are not parallel in plan.
            double distance = -1;
            if (IsXYParallel(otherLine))
            {
                HYLine targetLine = new HYLine(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                XYZ targetLineStart = new XYZ(targetLine.StartPoint.X, targetLine.StartPoint.Y, 0);
                XYZ targetLineEnd = new XYZ(targetLine.EndPoint.X, targetLine.EndPoint.Y, 0);
                Line tempLine = null;
                XYZ checkPoint = new XYZ(startPoint.X, startPoint.Y, 0);
                // When the other line's ends share the same X and Y, flattening it to Z=0 would
                // collapse it to a point. The code then drops Y instead, working in the XZ plane,
                // and if the X values match this line's start within 0.0001 it drops X, working in
                // the YZ plane.
                if (targetLineStart.IsAlmostEqualTo(targetLineEnd))
                {
                    targetLineStart = new XYZ(targetLine.StartPoint.X, 0, targetLine.StartPoint.Z);
                    targetLineEnd = new XYZ(targetLine.EndPoint.X, 0, targetLine.EndPoint.Z);
                    checkPoint = new XYZ(startPoint.X, 0, startPoint.Z);
                    if (Math.Abs(targetLineStart.X -startPoint.X) < 0.0001)
                    {
                        targetLineStart = new XYZ(0, targetLine.StartPoint.Y, targetLine.StartPoint.Z);
                        targetLineEnd = new XYZ(0, targetLine.EndPoint.Y, targetLine.EndPoint.Z);
                        checkPoint = new XYZ(0, startPoint.Y, startPoint.Z);
                    }
                }
                tempLine = RevitExtension.HYLineEx.HYGetBound(targetLineStart, targetLineEnd);
                tempLine.MakeUnbound();
                // This is the distance from the flattened start point to the flattened, unbound
                // other line. For example, this line (0,0,0)-(5,0,0) and the other line
                // (0,4,2)-(5,4,2) give 4.
                distance = tempLine.Distance(checkPoint);
            }
            return distance;
        }
        /// <summary>
        /// 得到两个线的斜距离(垂直距离)
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public double GetDPLineDistance(Line otherLine)
        {
            double distance = -1;
            if (!IsParallel(otherLine))
            {
                XYZ otherLineStart = otherLine.GetHYEndPoint(0);
                XYZ otherLineEnd = otherLine.GetHYEndPoint(1);
                XYZ p1 = BradaDor.GetDLineP(this.StartPoint, this.EndPoint, otherLineStart, otherLineEnd);
                XYZ p2 = BradaDor.GetDLineP(otherLineStart,otherLineEnd, this.StartPoint, this.EndPoint);
                distance = p1.DistanceTo(p2);
            }

            return distance;
        }
        /// <summary>
        /// 获得法向量Z值为0
        /// </summary>
        /// <param name="otherLine">另外一条直线</param>
        /// <returns>向量</returns>
        public XYZ GetXYVector(Line otherLine)
        {
            // Stays the zero vector unless the lines are parallel in plan.
            XYZ xyzresult = new XYZ(0,0,0);
            if (IsXYParallel(otherLine))
            {
                HYLine targetLine = new HYLine(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                XYZ targetLineStart = new XYZ(targetLine.StartPoint.X, targetLine.StartPoint.Y, 0);
                XYZ targetLineEnd = new XYZ(targetLine.EndPoint.X, targetLine.EndPoint.Y, 0);
                Line tempLine = null;
                // The axis used for the cross product is Z in the normal case, Y when working in
                // the XZ plane, and X in the YZ plane, so the perpendicular it produces stays
                // within the working plane.
                XYZ vector = new XYZ(0, 0, 1);
                if (targetLineStart.IsAlmostEqualTo(targetLineEnd))
                {
                    targetLineStart = new XYZ(targetLine.StartPoint.X, 0, targetLine.StartPoint.Z);
                    targetLineEnd = new XYZ(targetLine.EndPoint.X, 0, targetLine.EndPoint.Z);
                    tempLine = RevitExtension.HYLineEx.HYGetBound(new XYZ(this.startPoint.X,0,this.startPoint.Z),new XYZ(this.endPoint.X,0,this.endPoint.Z));
                    vector = new XYZ(0, 1, 0);
                    if (Math.Abs(targetLineStart.X -startPoint.X) < 0.0001)
                    {
                        targetLineStart = new XYZ(0, targetLine.StartPoint.Y, targetLine.StartPoint.Z);
                        targetLineEnd = new XYZ(0, targetLine.EndPoint.Y, targetLine.EndPoint.Z);
                        tempLine = RevitExtension.HYLineEx.HYGetBound(new XYZ(0,this.startPoint.Y, this.startPoint.Z), new XYZ( 0,this.endPoint.Y, this.endPoint.Z));
                        vector = new XYZ(1, 0, 0);
                    }
                }
                else
                {
                    tempLine = RevitExtension.HYLineEx.HYGetBound(new XYZ(this.startPoint.X, this.startPoint.Y, 0), new XYZ(this.endPoint.X, this.endPoint.Y, 0));
                }
                
                tempLine.MakeUnbound();
                XYZ temvector= targetLineStart - targetLineEnd;
                // The cross product is perpendicular to the other line within the working plane.
                // Adding it to targetLineStart gives a second point, so targetLineunBounded is the
                // perpendicular through the other line's start.
                XYZ targetNewPoint = temvector.CrossProduct(vector).Normalize() + targetLineStart;
                Line targetLineunBounded = RevitExtension.HYLineEx.HYGetBound(targetLineStart, targetNewPoint);
                targetLineunBounded.MakeUnbound();
                IntersectionResultArray irsA = new IntersectionResultArray();
               // Intersecting that perpendicular with this line (flattened and unbound) gives the
               // foot of the perpendicular on this line.
               SetComparisonResult sCompath = tempLine.Intersect(targetLineunBounded, out irsA);
               if ((SetComparisonResult.Disjoint) != sCompath)
               {
                   if (!irsA.IsEmpty)
                   {
                       xyzresult = irsA[0].XYZPoint;
                   }
               }
               if (!targetLineStart.IsAlmostEqualTo(xyzresult))
               {
                  // The result is the unit direction from the other line toward this line. For
                  // example, the other line (0,0)-(5,0) and this line on y=2 give the cross point
                  // (0,1,0), the foot (0,2,0) and the result (0,1,0).
                  xyzresult= (xyzresult-targetLineStart).Normalize();
               }
            }

            return xyzresult;
        }
  
        /// <summary>
        /// 得到距离小的法向量
        /// </summary>
        /// <param name="otherLine">其他的线</param>
        /// <returns></returns>
        public XYZ GetVector(Line otherLine)
        {
            // Stays the zero vector unless the lines are parallel in plan.
            XYZ vector = new XYZ(0, 0, 0);
            if (IsXYParallel(otherLine))
            {
                HYLine targetLine = new HYLine(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
                Line tempLine = targetLine.Line;
                // The temporary HYLine's own Line is made unbound, so the projection can fall
                // anywhere on the infinite other line rather than being limited to its ends.
                tempLine.MakeUnbound();
                IntersectionResult ir = new IntersectionResult();
                ir = tempLine.Project(this.startPoint);
                XYZ pp = new XYZ();
                if (ir != null)
                {
                    pp = ir.XYZPoint;
                }
                if (pp != null)
                {
                    // The unit vector from the foot of the perpendicular to this start point. The
                    // projection is done in 3D, so Z offsets also affect the direction. For
                    // example, the other line on y=0 and a start point (1,3,0) give (0,1,0).
                    vector = (startPoint - pp).Normalize();
                }
            }

            return vector;
        }
        /// <summary>
        /// 两个线的交点
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(Line otherLine)
        {
            XYZ xyz = new XYZ();
            xyz = null;
            {
                IntersectionResultArray irsA = new IntersectionResultArray();
                // Uses the wrapped Line as it currently is, bound or unbound, and otherLine
                // exactly as given, returning the first intersection point or null.
                SetComparisonResult sCompath = line.Intersect(otherLine, out irsA);
                if ((SetComparisonResult.Disjoint) != sCompath)
                {
                    if (irsA != null)
                    {
                        if (!irsA.IsEmpty)
                        {
                            xyz = irsA[0].XYZPoint;
                        }
                    }
                }
            }

            return xyz;
        }
        /// <summary>
        /// 两个线的无限交点
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(Line otherLine,bool unBound)
        {
            XYZ xyz = new XYZ();
            xyz = null;
            // Both lines are rebuilt from their end points and made unbound, so the result is
            // where the infinite lines cross, and null when they do not.
            Line X = RevitExtension.HYLineEx.HYGetBound(this.startPoint, this.endPoint);
            X.MakeUnbound();
            Line Y = RevitExtension.HYLineEx.HYGetBound(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            Y.MakeUnbound();
            {
                IntersectionResultArray irsA = new IntersectionResultArray();
                SetComparisonResult sCompath = X.Intersect(Y, out irsA);
                if ((SetComparisonResult.Disjoint) != sCompath)
                {
                    if (irsA != null)
                    {
                        if (!irsA.IsEmpty)
                        {
                            xyz = irsA[0].XYZPoint;
                        }
                    }
                }
            }

            return xyz;
        }
        /// <summary>
        /// 两个线的无限交点不会相交得到线的距离
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(Line otherLine, double dev)
        {
            XYZ xyz = new XYZ();
            xyz = null;
            Line X = RevitExtension.HYLineEx.HYGetBound(this.startPoint, this.endPoint);
            XYZ xp = X.GetHYEndPoint(0);
            XYZ yp = X.GetHYEndPoint(1);
            XYZ pp = otherLine.GetHYEndPoint(0);
            // The end points are read while X is still bound, because the fallback below needs
            // them after X has been made unbound.
            XYZ ppp = otherLine.GetHYEndPoint(1);
            X.MakeUnbound();
            Line Y = RevitExtension.HYLineEx.HYGetBound(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            Y.MakeUnbound();
            {
                IntersectionResultArray irsA = new IntersectionResultArray();
                SetComparisonResult sCompath = X.Intersect(Y, out irsA);
                if ((SetComparisonResult.Disjoint) != sCompath)
                {
                    if (irsA != null)
                    {
                        if (!irsA.IsEmpty)
                        {
                            xyz = irsA[0].XYZPoint;
                        }
                    }
                }
            }
            // The fallback applies when the infinite lines do not meet. It compares the two
            // GetDLineP points and accepts p1, the one computed with this line's end points first,
            // when the two are closer than dev.
            if (xyz == null)
            {

                {
                    XYZ p1 = BradaDor.GetDLineP(xp, yp, pp, ppp);
                    XYZ p2 = BradaDor.GetDLineP(pp, ppp, xp, yp);
                    double mdist = p2.DistanceTo(p1);
                    if (mdist < dev)
                    {
                        xyz = p1;
                    }

                }
            }

            return xyz;
        }
        /// <summary>
        /// 两个线的无限交点只支持水平的线
        /// </summary>
        /// <param name="otherLine"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(bool unBound, Line otherLine)
        {
            XYZ xyz = new XYZ();
            xyz = null;
            // X stays bound and only Y is extended, so the result is where this segment meets the
            // infinite extension of otherLine.
            Line X = RevitExtension.HYLineEx.HYGetBound(this.startPoint, this.endPoint);
            Line Y = RevitExtension.HYLineEx.HYGetBound(otherLine.GetHYEndPoint(0), otherLine.GetHYEndPoint(1));
            Y.MakeUnbound();
            {
                IntersectionResultArray irsA = new IntersectionResultArray();
                SetComparisonResult sCompath = X.Intersect(Y, out irsA);
                if ((SetComparisonResult.Disjoint) != sCompath)
                {
                    if (irsA != null)
                    {
                        if (!irsA.IsEmpty)
                        {
                            xyz = irsA[0].XYZPoint;
                        }
                    }
                }
            }

            return xyz;
        }
        /// <summary>
        /// 得到最近点
        /// </summary>
        /// <param name="basePoint">基点</param>
        /// <returns>返回点</returns>
        public XYZ GetNearlyPoint(XYZ basePoint)
        {
            XYZ xyz = null;
            double d1 = startPoint.DistanceTo(basePoint);
            double d2 = endPoint.DistanceTo(basePoint);
            // Ties go to the start point.
            xyz = d1 > d2 ? endPoint : startPoint;
            return xyz;
        }
        /// <summary>
        /// 直线是否垂直
        /// </summary>
        /// <param name="line">其他线</param>
        /// <returns>判断垂直bool</returns>
        public bool IsVertical(Line line)
        {
            if (line == null)
            {
                return false;
            }
            else
            {
                XYZ temp1 = StartPoint.Subtract(EndPoint).Normalize();
                XYZ temp2 = line.GetHYEndPoint(0).Subtract(line.GetHYEndPoint(1)).Normalize();
                // This tests perpendicularity in 3D, not verticality along Z. It accepts angles
                // within 0.009 rad of a right angle.
                double tempAngle = temp1.AngleTo(temp2);
                if (Math.Abs(tempAngle - Math.PI / 2) < 0.009 || Math.Abs(tempAngle - 3 * Math.PI / 2) < 0.009)
                    return true;
                else
                {
                    return false;
                }
            }

        }
        /// <summary>
        /// 判断点是否在线上
        /// </summary>
        /// <param name="xyz">点</param>
        /// <returns>是否在线的bool值</returns>
        public bool IsPointOnLine(XYZ xyz)
        {
            bool flag = false;
            // By the triangle inequality, the two end distances add up to the segment length only
            // for points on the segment. For example, with ends (0,0,0) and (4,0,0), the point
            // (1,0,0) gives 1 + 3 - 4 = 0 (on the segment), while (5,0,0) gives 5 + 1 - 4 = 2 (off
            // it).
            if (Math.Abs(xyz.DistanceTo(startPoint) + xyz.DistanceTo(endPoint) - startPoint.DistanceTo(endPoint)) < 0.0001)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 判断点是否在线的延长线上
        /// </summary>
        /// <param name="xyz">点</param>
        /// <returns>是否在线的bool值</returns>
        public bool IsPointOnLineExtension(XYZ xyz)
        {
            bool flag = false;
            // The difference of the end distances equals the length only for collinear points at
            // or beyond an end. For example, (5,0,0) gives |5 - 1| - 4 = 0 (true), and (1,0,0)
            // gives |1 - 3| - 4 = -2 (false). The end points themselves pass both this test and
            // IsPointOnLine.
            if (Math.Abs(System.Math.Abs(xyz.DistanceTo(startPoint) - xyz.DistanceTo(endPoint)) - startPoint.DistanceTo(endPoint)) < 0.0001)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 判断点是否在线或在延长线上
        /// </summary>
        /// <param name="xyz">点</param>
        /// <returns>是否在线或在延长线的bool值</returns>
        public bool IsPointOnCurveLine(XYZ xyz)
        {
            bool flag = false;
            // Together the two tests accept any point on the infinite line within the 0.0001
            // tolerance.
            if (this.IsPointOnLine(xyz) || this.IsPointOnLineExtension(xyz))
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 线是否在其他线上
        /// </summary>
        /// <param name="otherLine">其他线</param>
        /// <returns>是否bool值</returns>
        public bool IsLineOnLine(Line otherLine)
        {
            bool flag = false;
            // Both of the other line's end points must be collinear with this line, on it or on
            // its extension; overlap is not required.
            if (this.IsPointOnCurveLine(otherLine.GetHYEndPoint(0)) && this.IsPointOnCurveLine(otherLine.GetHYEndPoint(1)))
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 得到在线的垂线点点
        /// </summary>
        /// <param name="point">其他一个点</param>
        /// <returns>得到的点坐标值</returns>
        public XYZ GetProject(XYZ point)
        {
            IntersectionResult ir = new IntersectionResult();
            // This uses the wrapped Line. On a bound line the projection is limited to the
            // segment, which is why callers make the line unbound first when they need the foot on
            // the infinite line.
            ir = line.Project(point);
            XYZ retPoint = null;
            if (ir != null)
            {
                retPoint = ir.XYZPoint;
            }
            return retPoint;
        }
        /// <summary>
        /// 计算一个点，判断是否在一条线段，然后垂直该线段的点
        /// </summary>
        /// <param name="point">点</param>
        /// <returns></returns>
        public XYZ GetVertial(XYZ point)
        {
            XYZ xyzresult = null;
            XYZ tempstart = startPoint;
            XYZ tempend = endPoint;
            XYZ tempP = null;
            // Orders the ends so that tempstart is the lower one in Z.
            if (tempstart.Z > tempend.Z)
            {
                tempP = tempstart;
                tempstart = tempend;
                tempend = tempP;
            }
            double tx = tempend.Z - tempstart.Z;
            double dlength = new XYZ(tempstart.X, tempstart.Y, 0).DistanceTo(new XYZ(tempend.X, tempend.Y, 0));
            double clength = new XYZ(tempstart.X, tempstart.Y, 0).DistanceTo(new XYZ(point.X, point.Y, 0));
            // Interpolates Z linearly by the plan distance from the lower end, ignoring the
            // point's own Z. For example, lower end (0,0,0), upper end (4,0,2) and point (1,0,9)
            // give tx = 2, dlength = 4, clength = 1, so the result is (1,0,0.5).
            double distance = tx * clength / dlength;
            xyzresult = new XYZ(point.X, point.Y, tempstart.Z + distance);
            return xyzresult;
        }
        /// <summary>
        /// 得到线的点集合
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="count"></param>
        /// <param name="radio"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, int count, double radio, double offSet)
        {
            List<XYZ> xyzList = new List<XYZ>();

            // A null base point, a count below 1 or a negative ratio (beyond a 0.0001 tolerance)
            // is rejected with an exception.
            if (globalPoint == null || count < 1 || radio < -0.0001)
            {
                throw new Exception ("布置参数有错误");
            }
            XYZ p1 = null;
            XYZ p2 = null;
            // p1 is the end nearer globalPoint, so the points are laid out from that end. Both
            // ends are moved to Z = offSet.
            if (startPoint.DistanceTo(globalPoint) > endPoint.DistanceTo(globalPoint))
            {
                p1 = new XYZ(endPoint.X, endPoint.Y, offSet);
                p2 = new XYZ(startPoint.X, startPoint.Y, offSet);
            }
            else
            {
                p1 = new XYZ(startPoint.X, startPoint.Y, offSet);
                p2 = new XYZ(endPoint.X, endPoint.Y, offSet);
            }
            if (count == 1 && radio < 0.0001)
            {
                // A single point with no end margin is placed on the near end.
                xyzList.Add(p1);
            }
            else
            {
                XYZ vector = (p2 - p1).Normalize();
                double length = p2.DistanceTo(p1);
                // The length is split into count - 1 gaps plus a margin of radio gaps at each end.
                // For example, length 10, count 3 and radio 0.5 give c ≈ 3.333, and points at
                // 1.667, 5 and 8.333. With count 1 and radio 0.5, c = 10 and the single point
                // falls at the midpoint.
                double c = length / (count - 1 + 2 * radio);
                double startradio = c * radio;
                for (int i = 0; i < count; i++)
                {
                    xyzList.Add(p1 + (startradio + c * i) * vector);
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 得到线的点集合
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="distance"></param>
        /// <param name="sideDistance"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public List<XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet)
        {
            List<XYZ> xyzList = new List<XYZ>();

            // Negative spacing or side distance (beyond a 0.0001 tolerance) is rejected.
            if (globalPoint == null || distance < -0.0001 || sideDistance < -0.0001)
            {
                throw new Exception("布置参数有错误");
            }
            XYZ p1 = null;
            XYZ p2 = null;
            if (startPoint.DistanceTo(globalPoint) > endPoint.DistanceTo(globalPoint))
            {
                p1 = new XYZ(endPoint.X, endPoint.Y, offSet);
                p2 = new XYZ(startPoint.X, startPoint.Y, offSet);
            }
            else
            {
                p1 = new XYZ(startPoint.X, startPoint.Y, offSet);
                p2 = new XYZ(endPoint.X, endPoint.Y, offSet);
            }

            XYZ vector = (p2 - p1).Normalize();
            double length = p2.DistanceTo(p1); 
            if (length > sideDistance)
            {
                // The first point sits sideDistance from the near end, and further points follow
                // every distance while they stay within the length. For example, length 10,
                // sideDistance 1 and distance 3 give floor(4) = 4 points, at 1, 4, 7 and 10.
                int num = Convert.ToInt32(Math.Floor((length - sideDistance) / distance + 1));
                for (int i = 0; i < num; i++)
                {
                    xyzList.Add(p1 + (sideDistance + distance * i) * vector);
                }
            }
            else
            {
                // A segment no longer than sideDistance leaves no room for the first point, so it
                // raises an error.
                throw new Exception("选择的线段过短，无法满足设置的参数");
            }
            return xyzList;
        }
        /// <summary>
        /// 给一个点，沿线方向向两侧移动(默认Z方向不动)
        /// </summary>
        /// <param name="globalPoint">点</param>
        /// <param name="distance">移动的距离</param>
        /// <returns>返回两个点的集合</returns>
        public List<XYZ> GetLineXYZList(XYZ globalPoint, double distance)
        {

            List<XYZ> xyzList = new List<XYZ>();
            XYZ pnewone = null;
            XYZ pnewtwo = null;
            // The step uses the wrapped Line's full 3D direction from end 1 to end 0, so on a
            // sloped line Z changes too. For example, the line (0,0,0)-(2,0,0), point (5,0,0) and
            // distance 1 give (4,0,0) first and (6,0,0) second.
            pnewone = (line.GetHYEndPoint(0) - line.GetHYEndPoint(1)).Normalize() * distance + globalPoint;
            pnewtwo = -(line.GetHYEndPoint(0) - line.GetHYEndPoint(1)).Normalize() * distance + globalPoint;
            xyzList.Add(pnewone);
            xyzList.Add(pnewtwo);
            return xyzList;
        }
        /// <summary>
        /// 求K
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public double lookForK(XYZ start, XYZ end)
        {
            double x1 = start.X;
            double x2 = end.X;
            double y1 = start.Y;
            double y2 = end.Y;
            double k = 0;
            // The plan slope dy/dx, for example 2 for (0,0) to (2,4). Equal X values make this
            // double division return an infinity or NaN rather than throw.
            k = (y2 - y1) / (x2 - x1);
            return k;
        }
    }
  
      
    
}
