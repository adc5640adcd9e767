/*
 * Joins Revit pipes with elbows, tees, crosses, a 45° link pipe or, when an elbow cannot turn
 * between two nearly opposed ends, a flexible pipe. The four TPipeConnectRPipe overloads follow
 * one path: read both pipe lines and outer diameters, derive a minimum transition length, start a
 * SubTransaction, branch on the code from HYLine.judgeTwoLineRelativePosition, split pipes with
 * HYPiping.Separate, place fittings at the ends getCloserConnector finds, and then commit or roll
 * back in finally. Each pipe that receives an elbow has changePipeElbow run on it first. The Y-tee
 * path goes through NewTeeFittingY, which places a tee family, writes its sizes and angles through
 * SettingTeeParameter, turns it with GetAngle and IsSameConnector until its side connector faces
 * the branch, and joins each pipe in ConnConnectToPipe. The class has no fields, so all state
 * passes through arguments and the document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// 水管连接水管的方法，
    /// 通过连接水管的方式来进行
    /// </summary>
    public class HYPipeConnectorHelper
    {
        /// <summary>
        /// 将管道连接的弯头改为水管弯头
        /// </summary>
        public void changePipeElbow(Pipe pipe1)
        {
            // message stays empty only when the family symbol lookup succeeds. Any text means the
            // symbol was not found and the pipe's elbow is left unchanged.
            string message = "";
            // The symbol is looked up by category and family name in the pipe's own document, so
            // every document this runs against needs that fitting family loaded; the ref message
            // coming back empty is the only success test the method applies.
            FamilySymbol fs = BradaDor.GetFamilySymbolByName("Fitting", "水管弯头", pipe1.Document, ref message);
            // The wrapper is created whether or not the lookup succeeded; only the
            // ChangeFirstElbow call depends on the result.
            HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(pipe1);
            if (message == "")
            {
                // fs is handed on only when it was found. Each elbow-creating path in this class
                // runs this on the pipes involved before calling NewElbowFitting, so the elbow
                // family is settled before the fitting exists.
                myCustomPipe1.ChangeFirstElbow(fs);
            }
        }

        /// <summary>
        /// 两个连接件属于同一个对象，并且方向水平相反
        /// </summary>
        /// <param name="conn1"></param>
        /// <param name="conn2"></param>
        /// <returns></returns>
        public bool twoConnectorIsAlign(Connector conn1, Connector conn2)
        {
            // flag stays false unless all three nested checks pass, so a different owner, a tilted
            // connector or directions that are not opposite each return false.
            bool flag = false;
            // Both connectors must belong to the same element, lie horizontal (Z basis exactly 0)
            // and point opposite in plan within 1e-5.
            if (conn1.Owner.Id == conn2.Owner.Id)
            {
                // A Z component of exactly 0 marks a connector that faces sideways in plan; the
                // comparison has no tolerance, so a direction whose Z is 1e-9 does not count as
                // horizontal here.
                if (conn1.CoordinateSystem.BasisZ.Z == 0 && conn2.CoordinateSystem.BasisZ.Z == 0)
                {
                    // Opposite unit directions cancel component by component: (0.6, 0.8, 0) and
                    // (−0.6, −0.8, 0) give sums 0 and 0 and pass, while (1, 0, 0) and (0, 1, 0)
                    // give sums 1 and 1 and fail.
                    if (Math.Abs(conn1.CoordinateSystem.BasisZ.X + conn2.CoordinateSystem.BasisZ.X) < 0.00001 && Math.Abs(conn1.CoordinateSystem.BasisZ.Y + conn2.CoordinateSystem.BasisZ.Y) < 0.00001)
                    {
                        flag = true;
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// 用45度弯头连接水管
        /// </summary>
        /// <param name="pipe1">水管1</param>
        /// <param name="xyz1">选择的第一跟水管的点</param>
        /// <param name="xyz2">选择的第二跟水管的点</param>
        /// <param name="pipe2">水管2</param>
        public void connect45Elbow(Pipe pipe1, XYZ xyz1, Pipe pipe2, XYZ xyz2, Document doc)
        {
            // Only TwoPipesOneisRightAndOneIsNot is called through an instance; every other
            // BradaDor helper in this method is called statically.
            BradaDor myRt = new BradaDor();
            // If the helper reports two or more pipes that are not horizontal, the method returns
            // after a regenerate and changes nothing.
            if (myRt.TwoPipesOneisRightAndOneIsNot(pipe1, pipe2).Count >= 2)
            {
                // Regenerate runs on this early exit as well, so the caller gets a regenerated
                // document whichever way the method returns.
                doc.Regenerate();
                return;//两个管道如果都不是水平管道，那么就推出去，不进行任何操作
            }
            // With either pipe a riser, the whole body is skipped and only the final Regenerate
            // runs, so no link pipe and no elbows are created.
            if (!BradaDor.isRiserPipe(pipe1) && !BradaDor.isRiserPipe(pipe2))
            {
                // Both location curves are read as Lines; the end points, directions and distances
                // below all rely on straight pipes.
                Line lineOne = (((Element)pipe1).Location as LocationCurve).Curve as Line;
                Line lineTwo = (((Element)pipe2).Location as LocationCurve).Curve as Line;
                // GetHYEndPoint(0) and (1) give the start and end of each line; the four points
                // are compared below to orient each direction vector toward the other pipe.
                XYZ ptOneStartOne = lineOne.GetHYEndPoint(0);
                XYZ ptOneEndOne = lineOne.GetHYEndPoint(1);
                XYZ ptTwoStartOne = lineTwo.GetHYEndPoint(0);
                XYZ ptTwoEndOne = lineTwo.GetHYEndPoint(1);
                HYLine hLineOne = new HYLine(lineOne);
                XYZ jdPoint = hLineOne.IntersectionPoint(lineTwo, false);
                // The smaller diameter sets the connecting pipe size. That pipe is also the
                // template for the new pipe's type.
                double dPipeDiameter90 = pipe1.Diameter < pipe2.Diameter ? pipe1.Diameter : pipe2.Diameter;
                // pipe90 is the pipe NewPipe copies for the link; with equal diameters the strict
                // compare picks pipe2, which also matches the diameter chosen on the line before.
                Pipe pipe90 = pipe1.Diameter < pipe2.Diameter ? pipe1 : pipe2;
                double dPipeToPipeAngle = BradaDor.GetTwoXYVectorAngle(lineOne.Direction, lineTwo.Direction);
                // Both original pipes have their elbow family switched now;
                // creatELBOWACCORDTWOPIPE switches them again before each elbow it makes.
                changePipeElbow(pipe1);
                changePipeElbow(pipe2);

                // 管道无论方向和位置是如何，进行处理。
                XYZ pt1 = ptOneStartOne - ptOneEndOne;
                // pt1 begins as the unit vector from pipe1's end back to its start; the test below
                // may reverse it.
                pt1 = pt1.Normalize();
                // Each direction vector is flipped to point toward the other pipe, so the angle
                // below is the real bend angle whichever way the pipes were drawn.
                if (lineTwo.Distance(ptOneEndOne) < lineTwo.Distance(ptOneStartOne))
                {
                    // When pipe1's end is nearer to pipe2, pt1 is flipped to run start to end, so
                    // in either case pt1 ends up pointing along pipe1 toward pipe2.
                    pt1 = ptOneEndOne - ptOneStartOne;
                    pt1 = pt1.Normalize();
                }
                XYZ pt2 = ptTwoStartOne - ptTwoEndOne;
                // pt2 is built the same way for pipe2 and ends up pointing along pipe2 toward
                // pipe1.
                pt2 = pt2.Normalize();
                if (lineOne.Distance(ptTwoEndOne) < lineOne.Distance(ptTwoStartOne))
                {
                    pt2 = ptTwoEndOne - ptTwoStartOne;
                    pt2 = pt2.Normalize();
                }

                // AngleTo returns a value from 0 to π: pipes meeting square give π/2, and two
                // pipes on one straight line pointing at each other give π, where the sine below
                // reaches its peak of 1.
                dPipeToPipeAngle = pt1.AngleTo(pt2);

                // The base offset becomes three times the smaller diameter whichever branch below
                // runs; with a 0.1 ft smaller pipe that is 0.3 ft before the angle division.
                double dDistanceNewPipe = 0;
                if (System.Math.Abs(pipe1.Diameter - pipe2.Diameter) < 0.0001)
                {
                    dDistanceNewPipe = dPipeDiameter90 * 3;
                }
                else
                {
                    dDistanceNewPipe = dPipeDiameter90 * 3;
                }

                // The offset grows as the bend angle shrinks. For example, 3 × 0.1 ft diameter at
                // a 90° bend gives 0.3 / sin 45° ≈ 0.424 ft.
                dDistanceNewPipe = dDistanceNewPipe / Math.Sin(dPipeToPipeAngle / 2);

                // Each link end comes from its own pipe's line, the other line, the offset and the
                // user's pick on that pipe; the second call swaps the two lines and uses xyz2.
                XYZ newPipePtOne = HYLine.get45NewXYZ(lineOne, lineTwo, dDistanceNewPipe, xyz1);
                XYZ newPipePtTwo = HYLine.get45NewXYZ(lineTwo, lineOne, dDistanceNewPipe, xyz2);

                // The link pipe copies pipe90 and runs between the two computed points; its
                // diameter is then set explicitly to the smaller of the two pipe diameters.
                Pipe newPipe = BradaDor.NewPipe(pipe90, newPipePtOne, newPipePtTwo);
                newPipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(dPipeDiameter90);
                // Regenerate so the link pipe's connectors exist before the elbow step searches
                // them for the end nearest each computed point.
                doc.Regenerate();
                // The smaller pipe is elbowed first, and both elbows join the new 45° link pipe.
                if (pipe1.Diameter <= pipe2.Diameter)
                {
                    // Each call joins one original pipe to the nearer end of the link pipe; the
                    // trailing pipe and point are the opposite original, used only to find the
                    // plan intersection that picks pipe1's connector.
                    creatELBOWACCORDTWOPIPE(pipe1, xyz1, newPipe, newPipePtOne, doc, pipe2, xyz2);
                    creatELBOWACCORDTWOPIPE(pipe2, xyz2, newPipe, newPipePtTwo, doc, pipe1, xyz1);
                }
                else
                {
                    // The same two pairs as the other branch, only in the reverse order; with
                    // equal diameters the first branch runs because of the less-or-equal test.
                    creatELBOWACCORDTWOPIPE(pipe2, xyz2, newPipe, newPipePtTwo, doc, pipe1, xyz1);
                    creatELBOWACCORDTWOPIPE(pipe1, xyz1, newPipe, newPipePtOne, doc, pipe2, xyz2);
                }
            }
            // A final regenerate settles the link pipe and both elbows before control returns.
            doc.Regenerate();
        }

        /// <summary>
        /// 获取管道中点
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private XYZ getxyz(Pipe pipe)
        {
            XYZ xyz = null;
            Line line = (((Element)pipe).Location as LocationCurve).Curve as Line;
            // The midpoint is the average of the two end points; ends (0, 0, 0) and (10, 2, 4)
            // give (5, 1, 2).
            xyz = (line.GetHYEndPoint(0) + line.GetHYEndPoint(1)) / 2;
            return xyz;
        }

        /// <summary>
        /// 两跟管道相连
        /// </summary>
        /// <param name="pipe1">动水管</param>
        /// <param name="xyz1">动水管上的点</param>
        /// <param name="pipe2">固定的管道</param>
        /// <param name="xyz2">固定的管道上的点</param>
        public void pipeconnectpipe(Pipe pipe1, XYZ xyz1, Pipe pipe2, XYZ xyz2, Document doc)
        {
            // pipe1, the movable pipe, is trimmed to end at po below; pipe2, the fixed pipe, is
            // reshaped only when its slope is non-zero.
            Line line1 = (((Element)pipe1).Location as LocationCurve).Curve as Line;
            Line line2 = (((Element)pipe2).Location as LocationCurve).Curve as Line;
            XYZ pt1 = line1.GetHYEndPoint(0);
            XYZ pt2 = line1.GetHYEndPoint(1);
            XYZ pt3 = line2.GetHYEndPoint(0);
            XYZ pt4 = line2.GetHYEndPoint(1);
            HYLine hLine1 = new HYLine(line1);
            // po comes from HYLine.getNewLine on the two lines and becomes the shared end of both
            // pipes once they are reshaped.
            XYZ po = HYLine.getNewLine(line1, line2);
            //移动能动的管道猜测方程 
            Parameter angleP = pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            // The slope value is used as an angle in radians when its sine is taken below.
            double TheAngle = angleP.AsDouble();
            // length is pipe2's length between its current end points, measured before any
            // reshaping.
            double length = pt3.DistanceTo(pt4);
            // Raising pt4 by length × sin(slope) above pt3 reproduces the slope after the pipe is
            // trimmed to start at po.
            double tanData = length * Math.Sin(TheAngle);
            // With a slope of exactly 0, pipe2 keeps its current curve and only pipe1 is trimmed.
            if (TheAngle != 0)
            {
                // newpt4 keeps pt4's plan position and takes pt3's height plus the rise; a 10 ft
                // pipe at a slope of 0.01 puts it about 0.1 ft above pt3.
                XYZ newpt4 = new XYZ(pt4.X, pt4.Y, pt3.Z + tanData);
                // pipe2 now runs from po to newpt4, so its start end lands on the shared point
                // where the elbow goes.
                Line line = HYLineEx.HYGetBound(po, newpt4);
                (pipe2.Location as LocationCurve).Curve = line;
            }
            //移动不动的管道
            (pipe1.Location as LocationCurve).Curve = HYLineEx.HYGetBound(pt1, po);
            // Regenerate before the curves are read back and the elbow families are switched, so
            // both use the new geometry.
            doc.Regenerate();
            changePipeElbow(pipe1);
            changePipeElbow(pipe2);
            // 判断是否是 t型连接的管道，如果是，则不适用

            Line line3 = (((Element)pipe1).Location as LocationCurve).Curve as Line;
            Line line4 = (((Element)pipe2).Location as LocationCurve).Curve as Line;
            HYLine hLine2 = new HYLine(line3);
            HYLine hLine3 = new HYLine(line4);


            // Collinear or parallel lines cannot meet at a corner, so those cases end with the
            // reshaped pipes and no fitting.
            if (!hLine2.IsLineOnLine(line4) && !hLine2.IsParallel(line4))
            {
                // A null result, meaning no intersection within 0.001, also ends the method
                // without an elbow.
                if (hLine2.IntersectionPoint(line4, 0.001) != null)
                {
                    XYZ newxyz = hLine2.IntersectionPoint(line4, 0.001);
                    // The angle is taken between the two picks as seen from the corner; picks at
                    // (−1, 0, 0) and (0, 1, 0) about the origin give 90°, which passes the test
                    // below.
                    double angle = (xyz1 - newxyz).AngleTo(xyz2 - newxyz);
                    // An elbow is added only for a bend between 90° and 170°, measured between the
                    // picked points about the intersection.
                    if (angle / Math.PI * 180 > 89.99 && angle / Math.PI * 180 < 170)
                    {
                        // The elbow is aimed at pipe2's start end point, which is po whenever
                        // pipe2 was reshaped above; creatELBOW picks each pipe's end nearest it.
                        creatELBOW(pipe1, pipe2, (((Element)pipe2).Location as LocationCurve).Curve.GetHYEndPoint(0), doc);
                        // Regenerate so the new elbow is placed before the method returns.
                        doc.Regenerate();
                    }
                }
            }
        }

        /// <summary>
        /// 两跟管道相连
        /// </summary>
        /// <param name="pipe1">动水管</param>
        /// <param name="xyz1">动水管上的点</param>
        /// <param name="pipe2">固定的管道</param>
        /// <param name="xyz2">固定的管道上的点</param>
        public bool pipeconnectpipeForPolarAxis(Pipe pipe1, XYZ xyz1, Pipe pipe2, XYZ xyz2, Document doc)
        {
            // The same trim as pipeconnectpipe, but the result is reported as a flag; the caller
            // sees false only when creatELBOW finds no elbow family.
            Line line1 = (((Element)pipe1).Location as LocationCurve).Curve as Line;
            Line line2 = (((Element)pipe2).Location as LocationCurve).Curve as Line;
            XYZ pt1 = line1.GetHYEndPoint(0);
            XYZ pt2 = line1.GetHYEndPoint(1);
            XYZ pt3 = line2.GetHYEndPoint(0);
            XYZ pt4 = line2.GetHYEndPoint(1);
            HYLine hLine1 = new HYLine(line1);
            // po becomes the new end of pipe1 once the trim below is applied.
            XYZ po = HYLine.getNewLine(line1, line2);
            //移动能动的管道猜测方程
            Parameter angleP = pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            double TheAngle = angleP.AsDouble();
            double length = pt3.DistanceTo(pt4);
            // In this variant the slope line is built but never applied, so the fixed pipe is not
            // reshaped.
            if (TheAngle != 0)
            {
                double tanData = length * Math.Sin(TheAngle);
                XYZ newpt4 = new XYZ(pt4.X, pt4.Y, pt3.Z + tanData);
                Line line = HYLineEx.HYGetBound(po, newpt4);
            }
            //移动不动的管道
            (pipe1.Location as LocationCurve).Curve = HYLineEx.HYGetBound(pt1, po);
            // Regenerate before the curves are re-read for the collinear and parallel tests.
            doc.Regenerate();
            changePipeElbow(pipe1);
            changePipeElbow(pipe2);
            // 判断是否是 t型连接的管道，如果是，则不适用

            Line line3 = (((Element)pipe1).Location as LocationCurve).Curve as Line;
            Line line4 = (((Element)pipe2).Location as LocationCurve).Curve as Line;
            HYLine hLine2 = new HYLine(line3);
            HYLine hLine3 = new HYLine(line4);


            // There is no angle window here: any pair that is neither collinear nor parallel goes
            // straight to creatELBOW.
            if (!hLine2.IsLineOnLine(line4) && !hLine2.IsParallel(line4))
            {
                try
                {
                    // The elbow target is pipe2's start end point; creatELBOW takes the end of
                    // each pipe nearest it and returns its own flag.
                    return creatELBOW(pipe1, pipe2, (((Element)pipe2).Location as LocationCurve).Curve.GetHYEndPoint(0), doc);
                }
                catch (Exception)
                {
                }
            }
            // Returns true when the lines are collinear or parallel, or when elbow creation
            // throws. It returns false only when creatELBOW finds no elbow family.
            return true;
        }

        /// <summary>
        /// t型管件连接管道连接天正的水管
        /// </summary>
        /// <param name="riserPipe">连接的天正管道</param>
        /// <param name="pipe">现有的管道</param>
        /// <returns></returns>
        public List<Pipe> TPipeConnectRPipe(Pipe riserPipe, Pipe pipe, FamilySymbol fs, int model, ref string errorMSG, bool isHengguan = false, double midPipeDiameter = 0)
        {
            // pipeDataAccess is the pipe that NewPipe copies for any transition pipe and, without
            // a millimetre override, the source of its diameter.
            Pipe pipeDataAccess = null;
            double midPipeDiameterPransform = 0;
            // isHengguan decides which pipe supplies the transition pipe's type and default
            // diameter: the horizontal pipe when true, the riser otherwise.
            if (isHengguan)
            {
                pipeDataAccess = pipe;
            }
            else
            {
                pipeDataAccess = riserPipe;
            }
            if (midPipeDiameter != 0)
            {
                // midPipeDiameter is in millimetres and 304.8 converts it to feet. For example,
                // 100 mm becomes ≈0.328 ft. A zero value means the diameter is taken from the
                // data-source pipe instead.
                midPipeDiameterPransform = midPipeDiameter / 304.8;
            }
            else
            {
                midPipeDiameterPransform = pipeDataAccess.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            // The document is taken from riserPipe, so both pipes are expected to belong to that
            // one document.
            Document doc = riserPipe.Document;
            bool IsChange = true;
            // All edits below run inside this SubTransaction, which needs an open Transaction
            // around the call; the finally block rolls it back unless Commit ran.
            SubTransaction sub = new SubTransaction(doc);
            bool isconnect = false;
            // pipelist is what the caller gets back: the non-riser pipe or its split segments,
            // depending on the branch taken.
            List<Pipe> pipelist = new List<Pipe>();
            // Both location curves are read as Lines; pt1 and pt2 are the riser's ends, pt3 and
            // pt4 the other pipe's ends.
            Line linetest1 = (((Element)riserPipe).Location as LocationCurve).Curve as Line;
            Line linetest2 = (((Element)pipe).Location as LocationCurve).Curve as Line;
            XYZ pt1 = linetest1.GetHYEndPoint(0);
            XYZ pt2 = linetest1.GetHYEndPoint(1);
            XYZ pt3 = linetest2.GetHYEndPoint(0);
            XYZ pt4 = linetest2.GetHYEndPoint(1);
            // angle1 and angle2 hold outer diameters in feet, riser first; they decide which pipe
            // moves in model 3 and set safeLength below.
            double angle1 = riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            double angle2 = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            // 60 / 304.8 converts 60 mm to feet (≈0.197 ft). This is the largest offset the pipes
            // may be shifted to line up before joining.
            double safeLength1 = 60 * 1.0 / 304.8;
            // k1 is the point GetDLineP gives for the riser's end pair against the other pipe's
            // pair; the call that makes k2 swaps the two pairs.
            XYZ k1 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
            // This is the horizontal distance from the riser start to the nearest point on the
            // other pipe, measured at that point's height. For example, k1 = (1,0,5) and pt1 =
            // (1,0.1,0) gives 0.1 ft.
            double dis1 = k1.DistanceTo(new XYZ(pt1.X, pt1.Y, k1.Z));
            XYZ k2 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
            // dis2 is the horizontal gap between k2 and k1's plan position, measured at k2's
            // height, so height differences do not count.
            double dis2 = k2.DistanceTo(new XYZ(k1.X, k1.Y, k2.Z));
            // In model 1 the horizontal pipe moves onto the riser and in model 2 the riser moves.
            // Model 3 moves the pipe with the smaller outer diameter. Any other model moves
            // nothing.
            if (model == 1)
            {
                // Within 60 mm the other pipe slides by exactly dis1 along the plan vector from k1
                // toward the riser start, so k1 lands on that plan position; with dis1 = 0.1 ft
                // the pipe moves 0.1 ft.
                if (dis1 <= safeLength1)
                {
                    (pipe.Location as LocationCurve).Move((dis1) * (new XYZ(pt1.X, pt1.Y, k1.Z) - k1).Normalize());
                    IsChange = true;
                }
            }
            else if (model == 2)
            {
                // The riser slides by exactly dis2 so that k2 lands on k1's plan position at k2's
                // height; beyond 60 mm it stays where it is.
                if (dis2 <= safeLength1)
                {
                    (riserPipe.Location as LocationCurve).Move((dis2) * (new XYZ(k1.X, k1.Y, k2.Z) - k2).Normalize());
                    IsChange = true;
                }
            }
            else if (model == 3)
            {
                // A larger riser outer diameter keeps the riser fixed and moves the other pipe;
                // equal diameters and smaller risers move the riser instead.
                if (angle1 > angle2)
                {
                    if (dis1 <= safeLength1)
                    {
                        (pipe.Location as LocationCurve).Move((dis1) * (new XYZ(pt1.X, pt1.Y, k1.Z) - k1).Normalize());
                        IsChange = true;
                    }
                }
                else
                {
                    if (dis2 <= safeLength1)
                    {
                        (riserPipe.Location as LocationCurve).Move((dis2) * (new XYZ(k1.X, k1.Y, k2.Z) - k2).Normalize());
                        IsChange = true;
                    }
                }
            }

            // The end points are read again because the Move calls above may have shifted either
            // pipe.
            linetest1 = (((Element)riserPipe).Location as LocationCurve).Curve as Line;
            linetest2 = (((Element)pipe).Location as LocationCurve).Curve as Line;
            pt1 = linetest1.GetHYEndPoint(0);
            pt2 = linetest1.GetHYEndPoint(1);
            pt3 = linetest2.GetHYEndPoint(0);
            pt4 = linetest2.GetHYEndPoint(1);
            HYLine hLine2 = new HYLine(linetest2);
            HYLine hLine3 = new HYLine(linetest1);
            // intersectionPoint is used only by position code 1; the transition codes work from
            // the GetDLineP points computed in their own branches.
            XYZ intersectionPoint = hLine2.IntersectionPoint(linetest1, 0.001);
            Parameter angleP = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            // The slope is read from the non-riser pipe only and drives the end adjustment of any
            // transition pipe.
            double TheAngle = angleP.AsDouble();
            // This is the minimum transition-pipe length, taken from the outer diameters so that
            // fittings at both ends do not overlap. For example, with equal 0.2 ft pipes it is
            // 2.65 × 0.2 = 0.53 ft.
            double safeLength = 0;
            if (angle1 > angle2)
            {
                // A larger riser: a 0.3 ft outer diameter gives 2.26 × 0.3 = 0.678 ft.
                safeLength = 2.26 * angle1;
            }
            else if (angle1 == angle2)
            {
                safeLength = 2.65 * angle1;//两管道相切不会露头
            }
            else if (angle2 > 1.5 * angle1 && angle2 < 2 * angle1)
            {
                // Other pipe between 1.5 and 2 times the riser: 0.1 ft and 0.18 ft give 0.225 +
                // 0.09 = 0.315 ft.
                safeLength = 2.25 * angle1 + 0.5 * angle2;
            }
            else if (angle2 > 2 * angle1 && angle2 < 3 * angle1)
            {
                // Other pipe between 2 and 3 times the riser: 0.1 ft and 0.25 ft give 0.27 + 0.125
                // = 0.395 ft.
                safeLength = 2.7 * angle1 + 0.5 * angle2;
            }
            else
            {
                // Everything else lands here, including ratios just above 1 up to 1.5, ratios of 3
                // and more, and exact ratios of 2 that fail both strict ranges; 0.1 ft and 0.12 ft
                // give 0.35 + 0.06 = 0.41 ft.
                safeLength = 3.5 * angle1 + 0.5 * angle2;
            }
            // Each new fitting is added to this list so that all of them can be nudged together
            // after the final regenerate.
            List<FamilyInstance> teeFamInss = new List<FamilyInstance>();
            try
            {
                // Started inside the try, so a failure while starting also reaches the catch and
                // the finally.
                sub.Start();
                // The relative-position code decides the layout. Code 1 means the lines meet and a
                // tee or elbow is placed directly at the intersection. Codes 2–5 need a new
                // transition pipe between the closest points of the two lines.
                if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 1)
                {
                    //判断连完之后的管道之间的石头长度是否满足要求
                    if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 2)
                    {
                        // Sub-code 2: the other pipe is split at the intersection and the riser
                        // becomes the branch of a tee.
                        if (IsChange)
                        {
                            List<Pipe> bigstpipe = new List<Pipe>();
                            HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                            // Separate is assumed to return the two segments on either side of the
                            // point. Index 0 and 1 feed the tee's run connectors, and the original
                            // pipe's connector feeds the branch.
                            bigstpipe = bigpipe.Separate(intersectionPoint);
                            FamilyInstance newteeFamIns = null;
                            //断水管的时候需要让次管长度增加
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(riserPipe, intersectionPoint));
                            // Both halves of the split pipe go back to the caller.
                            pipelist.AddRange(bigstpipe);
                            teeFamInss.Add(newteeFamIns);
                        }
                        else
                        {
                            errorMSG = "位置不对无法连接！";
                        }
                    }
                    else if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 3 || HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 5 ||
                        HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 6)
                    {
                        if (IsChange)
                        {
                            // Sub-codes 3, 5 and 6 place an elbow at the intersection instead of a
                            // tee, and no pipe is split.
                            changePipeElbow(pipe);
                            changePipeElbow(riserPipe);
                            // The elbow joins the end of each pipe nearest the intersection.
                            FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(pipe, intersectionPoint), getCloserConnector(riserPipe, intersectionPoint));
                            pipelist.Add(pipe);
                            teeFamInss.Add(elbowTeeFamIns);
                        }
                        else
                        {
                            errorMSG = "位置不对无法连接！";
                        }

                    }
                    else if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 4)
                    {
                        if (IsChange)
                        {
                            List<Pipe> bigstpipe = new List<Pipe>();
                            // Sub-code 4 swaps the roles: the riser is split and the other pipe
                            // becomes the branch of the tee.
                            HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(riserPipe);
                            bigstpipe = bigpipe.Separate(intersectionPoint);
                            FamilyInstance newteeFamIns = null;
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(pipe, intersectionPoint));
                            // Only the unsplit pipe is returned here; the riser's halves are not
                            // added to the list.
                            pipelist.Add(pipe);//添加原启皎管道
                            teeFamInss.Add(newteeFamIns);
                        }
                        else
                        {
                            errorMSG = "位置不对无法连接！";
                        }

                    }

                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 2)
                {
                    // newXYZINT1 and newXYZINT2 are the two GetDLineP points, one on each line,
                    // that the transition pipe spans.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    // The transition pipe runs between the closest points of the two lines.
                    // newXYZINT1 lies on the riser and newXYZINT2 on the other pipe.
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    // The diameter is written after creation, so the transition takes
                    // midPipeDiameterPransform rather than whatever size NewPipe copied.
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    // The value is a length in feet taken before any slope change, and it is the
                    // figure compared with safeLength below.
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    // On a sloped pipe, one end of the transition pipe is lowered by length ×
                    // sin(slope) so it follows the fall. For example, length 1 ft at 0.02 rad
                    // gives about 0.02 ft.
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        // The drop uses the transition's own length and the other pipe's slope.
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        // The end that is adjusted is the one nearer the riser-side point, and the
                        // other end stays fixed.
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            // Here the end nearer newXYZINT1 is lowered and the other end stays
                            // where it was.
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z - tanData);
                            BradaDor.getNewPipe(newpipe, newpt4, doc);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            // Only the transition's curve changes; getCloserConnector still finds
                            // the lowered end later because it takes whichever end is nearer.
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        // A tiny move and move-back forces Revit to re-evaluate the reshaped
                        // pipe's connections without changing its final position.
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    // If the transition pipe is shorter than safeLength, the fittings at its ends
                    // would collide. It is deleted and the user is told there is not enough room.
                    if (IsNewPipeOK >= safeLength)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(riserPipe);
                        // The riser is split at newXYZINT1 and a tee joins both halves with the
                        // transition as the branch.
                        bigstpipe = bigpipe.Separate(newXYZINT1);
                        FamilyInstance newteeFamIns = null;
                        newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT1), getCloserConnector(bigstpipe[1], newXYZINT1), getCloserConnector(newpipe, newXYZINT1));
                        changePipeElbow(pipe);
                        changePipeElbow(newpipe);
                        // The far end of the transition gets an elbow onto the other pipe at
                        // newXYZINT2.
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), getCloserConnector(pipe, newXYZINT2));
                        pipelist.Add(pipe);
                        // isconnect records that the tee and elbow were both placed.
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else
                    {
                        // The isconnect check is always true here because it is only set inside
                        // the success branch.
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            doc.Regenerate();
                            errorMSG = "空间位置不足，无法创建过渡管道连接！";
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 3)
                {
                    // Code 3 puts an elbow at each end of the transition and splits nothing.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            // In codes 3 and 4 the adjusted end is raised by tanData, where codes
                            // 2 and 5 lower it.
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    // The same length gate as code 2; a transition shorter than safeLength is
                    // deleted with the same message.
                    if (IsNewPipeOK >= safeLength)
                    {
                        changePipeElbow(pipe);
                        changePipeElbow(newpipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns1 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), getCloserConnector(pipe, newXYZINT2));
                        // The second elbow joins the transition's riser-side end to the riser end
                        // nearest newXYZINT1.
                        FamilyInstance elbowTeeFamIns2 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), getCloserConnector(riserPipe, newXYZINT1));
                        pipelist.Add(pipe);
                        isconnect = true;
                        teeFamInss.Add(elbowTeeFamIns1);
                        teeFamInss.Add(elbowTeeFamIns2);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            doc.Regenerate();
                            errorMSG = "空间位置不足，无法创建过渡管道连接！";
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 4)
                {
                    // Code 4 splits the other pipe with a tee at newXYZINT2 and joins the riser
                    // with an elbow at newXYZINT1.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        bigstpipe = bigpipe.Separate(newXYZINT2);
                        FamilyInstance newteeFamIns = null;
                        newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT2), getCloserConnector(bigstpipe[1], newXYZINT2), getCloserConnector(newpipe, newXYZINT2));
                        changePipeElbow(newpipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), getCloserConnector(riserPipe, newXYZINT1));
                        // Both halves of the split pipe go back to the caller.
                        pipelist.AddRange(bigstpipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            doc.Regenerate();
                            errorMSG = "空间位置不足，无法创建过渡管道连接！";
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 5)
                {
                    // Code 5 splits both pipes, so the transition ends in two tees and carries no
                    // elbow.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        //分出多个小水尺
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        bigstpipe = bigpipe.Separate(newXYZINT2);
                        FamilyInstance newteeFamIns = null;
                        newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT2), getCloserConnector(bigstpipe[1], newXYZINT2), getCloserConnector(newpipe, newXYZINT2));

                        //把原始的天正水管分开，因为要用到原管的前置管长等数据。
                        List<Pipe> bigstpipe1 = new List<Pipe>();
                        HYPiping<Pipe> bigpipe1 = new HYPiping<Pipe>(riserPipe);
                        // The riser is split at newXYZINT1 for the second tee; its halves are not
                        // added to pipelist.
                        bigstpipe1 = bigpipe1.Separate(newXYZINT1);
                        FamilyInstance newteeFamIns1 = null;
                        newteeFamIns1 = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe1[0], newXYZINT1), getCloserConnector(bigstpipe1[1], newXYZINT1), getCloserConnector(newpipe, newXYZINT1));
                        pipelist.AddRange(bigstpipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(newteeFamIns1);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            doc.Regenerate();
                            errorMSG = "空间位置不足，无法创建过渡管道连接！";
                        }
                    }
                }
                // Each new fitting is nudged 0.001 ft in every axis after regeneration. This is
                // the only adjustment applied before Commit.
                doc.Regenerate();
                HYRotateFamilyInstance Hy = new HYRotateFamilyInstance();
                foreach (FamilyInstance teeFamIns in teeFamInss)
                {
                    Hy.MoveFamilyInstance(teeFamIns, new XYZ(0.001, 0.001, 0.001));
                }
                doc.Regenerate();
                // Commit keeps every edit; a throw before this point leaves the SubTransaction
                // uncommitted for the finally block to roll back.
                sub.Commit();
            }
            catch
            {
                // Any exception, whether from Separate, fitting creation or the nudge, lands here
                // and only sets the message; the rollback itself happens in finally.
                errorMSG = "连接失败！";
            }
            finally
            {
                if (null != sub)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;
                    // GetStatus tells whether Commit ran; any other state means the edits are
                    // undone.
                    status = sub.GetStatus();
                    // The rollback runs whenever Commit was not reached, so the document is never
                    // left half-connected.
                    if (TransactionStatus.Committed != status)
                    {
                        sub.RollBack();
                    }
                }
            }

            // The returned list holds the horizontal-side pipes (or their split segments). It is
            // empty when nothing was connected.
            return pipelist;
        }

        /// <summary>
        /// t型管件连接管道连接天正的水管
        /// </summary>
        /// <param name="riserPipe">连接的天正管道</param>
        /// <param name="pipe">现有的管道</param>
        /// <returns></returns>
        public List<Pipe> TPipeConnectRPipe(Pipe riserPipe, Pipe pipe, Document doc, FamilySymbol fs, bool isSSTee, int model, ref string errorMSG, bool isHengguan = false)
        {
            // isHengguan picks the pipe whose type and diameter any transition pipe copies.
            Pipe pipeDataAccess = null;
            if (isHengguan)
            {
                pipeDataAccess = pipe;
            }
            else
            {
                pipeDataAccess = riserPipe;
            }
            // The same transaction scheme as the overload above: the edits run in a SubTransaction
            // that finally rolls back unless it was committed.
            SubTransaction sub = new SubTransaction(doc);
            bool isconnect = false;
            List<Pipe> pipelist = new List<Pipe>();
            Line linetest1 = (((Element)riserPipe).Location as LocationCurve).Curve as Line;
            Line linetest2 = (((Element)pipe).Location as LocationCurve).Curve as Line;
            XYZ pt1 = linetest1.GetHYEndPoint(0);
            XYZ pt2 = linetest1.GetHYEndPoint(1);
            XYZ pt3 = linetest2.GetHYEndPoint(0);
            XYZ pt4 = linetest2.GetHYEndPoint(1);
            double angle1 = riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            double angle2 = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            // Unlike the overload with a model switch, nothing is moved before the geometry is
            // read, so pt1 to pt4 stay valid throughout.
            HYLine hLine2 = new HYLine(linetest2);
            HYLine hLine3 = new HYLine(linetest1);
            XYZ intersectionPoint = hLine2.IntersectionPoint(linetest1, 0.001);
            Parameter angleP = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            // The slope comes from the non-riser pipe only.
            double TheAngle = angleP.AsDouble();
            double safeLength = 0;
            if (angle1 > angle2)
            {
                safeLength = 2.26 * angle1;
            }
            else if (angle1 == angle2)
            {
                safeLength = 2.65 * angle1;//两管道相切不会露头
            }
            else if (angle2 > 1.5 * angle1 && angle2 < 2 * angle1)
            {
                safeLength = 2.25 * angle1 + 0.5 * angle2;
            }
            else if (angle2 > 2 * angle1 && angle2 < 3 * angle1)
            {
                safeLength = 2.7 * angle1 + 0.5 * angle2;
            }
            else
            {
                safeLength = 3.5 * angle1 + 0.5 * angle2;
            }
            List<FamilyInstance> teeFamInss = new List<FamilyInstance>();
            try
            {
                sub.Start();
                // Code 1: the lines meet, so the fitting goes directly at the intersection.
                if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 1)
                {
                    //判断连完之后的管道之间的石头长度是否满足要求
                    if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 2)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        // Sub-code 2 splits the other pipe; the riser becomes the branch or, when
                        // the "temp" flag is set, is split as well.
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        bigstpipe = bigpipe.Separate(intersectionPoint);
                        FamilyInstance newteeFamIns = null;
                        // isSSTee chooses between the document's NewTeeFitting or NewCrossFitting
                        // and the family-placed tee built in NewTeeFittingY.
                        if (!isSSTee)
                        {
                            // errorMSG doubles as an input flag. The value "temp" asks for a
                            // four-way cross instead of a tee by also splitting the riser, and it
                            // is cleared afterward so callers do not see it as an error.
                            if (errorMSG == "temp")//先定义一个临时的标示，用来进行连接关系要求帮转换出来，实际还是t型连接
                            {
                                //断水管的时候需要让次管长度增加
                                List<Pipe> steelPipes = new List<Pipe>();
                                HYPiping<Pipe> steel = new HYPiping<Pipe>(riserPipe);
                                steelPipes = steel.Separate(intersectionPoint);
                                // The cross takes the other pipe's two halves and then the riser's
                                // two halves, each at its end nearest the intersection.
                                newteeFamIns = doc.Create.NewCrossFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(steelPipes[0], intersectionPoint), getCloserConnector(steelPipes[1], intersectionPoint));
                                errorMSG = "";
                            }
                            else
                            {
                                // Plain tee: the other pipe's halves form the run and the unsplit
                                // riser is the branch.
                                newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(riserPipe, intersectionPoint));
                            }
                        }
                        else
                        {
                            // A Y-type tee goes through NewTeeFittingY with the given family
                            // symbol. The run pipes are ordered by judgeWhitchPipeIsHigh before
                            // the branch is appended.
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, riserPipe), fs, isSSTee);
                        }
                        // Both halves go back to the caller in every sub-code 2 outcome.
                        pipelist.AddRange(bigstpipe);
                        teeFamInss.Add(newteeFamIns);
                    }
                    else if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 3 || HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 5 ||
                        HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 6)
                    {
                        // Sub-codes 3, 5 and 6 always use an elbow, whatever isSSTee says.
                        changePipeElbow(pipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(pipe, intersectionPoint), getCloserConnector(riserPipe, intersectionPoint));
                        pipelist.Add(pipe);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 4)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(riserPipe);
                        // Sub-code 4 splits the riser and makes the other pipe the branch.
                        bigstpipe = bigpipe.Separate(intersectionPoint);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(pipe, intersectionPoint));
                        }
                        else
                        {
                            // The Y tee gets the riser's halves as the run and the other pipe as
                            // the branch.
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, pipe), fs, isSSTee);
                        }
                        pipelist.Add(pipe);//添加原启皎管道
                        teeFamInss.Add(newteeFamIns);
                    }

                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 2)
                {
                    // Code 2: a transition pipe joins the two GetDLineP points, with a tee on the
                    // riser and an elbow on the other pipe.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    // The transition's diameter always comes from pipeDataAccess in this overload,
                    // which has no millimetre override.
                    double midPipeDiameterPransform = pipeDataAccess.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    // The slope adjustment is skipped for a transition that BradaDor.isRiserPipe
                    // reports as a riser.
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z - tanData);
                            BradaDor.getNewPipe(newpipe, newpt4, doc);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    // Long enough: a tee goes on the riser and an elbow onto the other pipe.
                    if (IsNewPipeOK >= safeLength)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(riserPipe);
                        // The riser is split where the transition meets it.
                        bigstpipe = bigpipe.Separate(newXYZINT1);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT1), getCloserConnector(bigstpipe[1], newXYZINT1), getCloserConnector(newpipe, newXYZINT1));
                        }
                        else
                        {
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, newpipe), fs, isSSTee);
                        }

                        changePipeElbow(pipe);
                        changePipeElbow(newpipe);
                        // The elbow joins the transition's far end to the other pipe at
                        // newXYZINT2.
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), getCloserConnector(pipe, newXYZINT2));
                        pipelist.Add(pipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            // Too short: the transition is deleted and a slanted replacement is
                            // tried along the other pipe, rather than only reporting the shortage.
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt3.DistanceTo(newXYZINT2) > pt4.DistanceTo(newXYZINT2)) ? pt3 : pt4;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt3.DistanceTo(newXYZINT2) < pt4.DistanceTo(newXYZINT2)) ? pt3 : pt4;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT2) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 is newLength along the pipe from the connection point,
                                // toward the chosen end. The sloped transition pipe ends there.
                                XYZ pt5 = newXYZINT2 + newLength * (newXYZ1 - newXYZINT2).Normalize();
                                // The slanted pipe runs from the riser point newXYZINT1 to pt5 and
                                // copies riserPipe's type.
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT1, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(riserPipe);
                                // The riser is split at newXYZINT1 so that the slanted pipe can
                                // branch off it with a tee.
                                bigstpipex = bigpipex.Separate(newXYZINT1);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT1), getCloserConnector(bigstpipex[1], newXYZINT1), getCloserConnector(newpipexx, newXYZINT1));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                // Regenerate so the tee and the new pipe's connectors are in place
                                // before their directions are read.
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(pipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                Connector newc2 = getCloserConnector(pipe, pt5);
                                // newAngle is the angle in degrees between the two connector
                                // directions; 180 means the connectors face each other straight
                                // on.
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                // Connectors that are nearly opposite, with an angle of 175° or
                                // more, are effectively collinear and an elbow cannot join them.
                                // Flexible pipe is used instead.
                                if (newAngle < 175)
                                {
                                    // Below 175° an elbow can turn between the two connectors.
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    LocationCurve cu = pipe.Location as LocationCurve;
                                    // The pipe is trimmed so it ends 0.3 × newLength beyond pt5.
                                    // This leaves a gap for the flexible pipe.
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT2).Normalize();
                                    // The pipe keeps its far end newXYZ1 and now ends 1.3 ×
                                    // newLength from newXYZINT2; with newLength 0.45 ft its end is
                                    // 0.585 ft away, 0.135 ft past pt5.
                                    Line line = HYLineEx.HYGetBound(newXYZ1, newpt4);
                                    cu.Curve = line;
                                    // The connector is looked up again at the pipe's new end.
                                    newc2 = getCloserConnector(pipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    // This takes the first flexible pipe type in the document. If
                                    // the document has none, ElementAt throws and the whole
                                    // sub-transaction rolls back.
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    // The flexible pipe joins the slanted pipe's end at pt5 to the
                                    // trimmed pipe's end near newpt4.
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    // Its diameter is set to the riser's diameter, not to the
                                    // other pipe's.
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                // The other pipe goes back to the caller once the retry has built
                                // its fittings.
                                pipelist.Add(pipe);
                            }
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 3)
                {
                    // Code 3: elbows at both transition ends, with a retry along the riser when
                    // the transition is too short.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    double midPipeDiameterPransform = pipeDataAccess.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    // Long enough: two elbows and no split.
                    if (IsNewPipeOK >= safeLength)
                    {
                        changePipeElbow(pipe);
                        changePipeElbow(newpipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns1 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), getCloserConnector(pipe, newXYZINT2));
                        FamilyInstance elbowTeeFamIns2 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), getCloserConnector(riserPipe, newXYZINT1));
                        pipelist.Add(pipe);
                        isconnect = true;
                        teeFamInss.Add(elbowTeeFamIns1);
                        teeFamInss.Add(elbowTeeFamIns2);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            // Too short: the transition is deleted and the retry runs along the
                            // riser, from newXYZINT1 toward its farther end.
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            // newLength is enlarged by 10% as margin for rounding, so the new
                            // transition clears safeLength.
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt1.DistanceTo(newXYZINT1) > pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt1.DistanceTo(newXYZINT1) < pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT1) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 lies on the riser newLength from newXYZINT1; with newLength
                                // 0.33 ft it sits 0.33 ft toward the riser's farther end.
                                XYZ pt5 = newXYZINT1 + newLength * (newXYZ1 - newXYZINT1).Normalize();
                                // The slanted pipe runs from the other pipe's point newXYZINT2 to
                                // pt5 and copies riserPipe's type.
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT2, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(pipe);
                                // The other pipe is split at newXYZINT2 so the slanted pipe can
                                // tee into it.
                                bigstpipex = bigpipex.Separate(newXYZINT2);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT2), getCloserConnector(bigstpipex[1], newXYZINT2), getCloserConnector(newpipexx, newXYZINT2));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(riserPipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                // newc2 is the riser end nearest newXYZINT1, which the elbow or
                                // the flexible pipe reaches from pt5.
                                Connector newc2 = getCloserConnector(riserPipe, newXYZINT1);
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                if (newAngle < 175)
                                {
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    LocationCurve cu = riserPipe.Location as LocationCurve;
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT1).Normalize();
                                    Line line = HYLineEx.HYGetBound(newXYZ1, newpt4);
                                    // The riser keeps its far end newXYZ1 and is cut to end 0.3 ×
                                    // newLength past pt5, leaving the gap the flexible pipe
                                    // bridges.
                                    cu.Curve = line;
                                    newc2 = getCloserConnector(riserPipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    // The flexible pipe takes the riser's diameter.
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                pipelist.Add(pipe);//添加原启皎管道
                            }
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 4)
                {
                    // Code 4: a tee on the other pipe and an elbow on the riser, with the same
                    // riser-side retry as code 3.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    double midPipeDiameterPransform = pipeDataAccess.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        // The other pipe is split at newXYZINT2 for the tee.
                        bigstpipe = bigpipe.Separate(newXYZINT2);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT2), getCloserConnector(bigstpipe[1], newXYZINT2), getCloserConnector(newpipe, newXYZINT2));
                        }
                        else
                        {
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, newpipe), fs, isSSTee);
                        }

                        changePipeElbow(newpipe);
                        changePipeElbow(riserPipe);
                        // The elbow joins the transition's riser-side end to the riser end nearest
                        // newXYZINT1.
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), getCloserConnector(riserPipe, newXYZINT1));
                        pipelist.AddRange(bigstpipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            // Too short: the transition is deleted and the retry below uses
                            // newLength scaled by 1.1.
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt1.DistanceTo(newXYZINT1) > pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt1.DistanceTo(newXYZINT1) < pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT1) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 lies newLength along the riser from newXYZINT1 toward its
                                // farther end.
                                XYZ pt5 = newXYZINT1 + newLength * (newXYZ1 - newXYZINT1).Normalize();
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT2, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(pipe);
                                // The other pipe is split at newXYZINT2 for the slanted pipe's
                                // tee.
                                bigstpipex = bigpipex.Separate(newXYZINT2);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT2), getCloserConnector(bigstpipex[1], newXYZINT2), getCloserConnector(newpipexx, newXYZINT2));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(riserPipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                Connector newc2 = getCloserConnector(riserPipe, newXYZINT1);
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                if (newAngle < 175)
                                {
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    // The riser is trimmed so its end sits 0.3 × newLength beyond
                                    // pt5, making room for the flexible pipe.
                                    LocationCurve cu = riserPipe.Location as LocationCurve;
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT1).Normalize();
                                    Line line = HYLineEx.HYGetBound(newXYZ2, newpt4);
                                    cu.Curve = line;
                                    newc2 = getCloserConnector(riserPipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                pipelist.Add(pipe);//添加原启皎管道
                            }
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 5)
                {
                    // Code 5: two tees when the transition is long enough, and a retry along the
                    // other pipe when it is too short.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    double midPipeDiameterPransform = pipeDataAccess.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        //分出多个小水尺
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        // The other pipe is split at newXYZINT2 for the first tee.
                        bigstpipe = bigpipe.Separate(newXYZINT2);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT2), getCloserConnector(bigstpipe[1], newXYZINT2), getCloserConnector(newpipe, newXYZINT2));
                        }
                        else
                        {
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, newpipe), fs, isSSTee);
                        }
                        //把原始的天正水管分开，因为要用到原管的前置管长等数据。
                        List<Pipe> bigstpipe1 = new List<Pipe>();
                        HYPiping<Pipe> bigpipe1 = new HYPiping<Pipe>(riserPipe);
                        // The riser is split at newXYZINT1 for the second tee.
                        bigstpipe1 = bigpipe1.Separate(newXYZINT1);
                        FamilyInstance newteeFamIns1 = null;
                        if (!isSSTee)
                        {
                            newteeFamIns1 = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe1[0], newXYZINT1), getCloserConnector(bigstpipe1[1], newXYZINT1), getCloserConnector(newpipe, newXYZINT1));
                        }
                        else
                        {
                            newteeFamIns1 = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe1, newpipe), fs, isSSTee);
                        }
                        // Only the other pipe's halves are returned; the riser's halves are not.
                        pipelist.AddRange(bigstpipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(newteeFamIns1);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            // Too short: the transition is deleted and a slanted pipe from the
                            // riser point is tried instead.
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt1.DistanceTo(newXYZINT2) > pt2.DistanceTo(newXYZINT2)) ? pt1 : pt2;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt1.DistanceTo(newXYZINT2) < pt2.DistanceTo(newXYZINT2)) ? pt1 : pt2;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT2) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                XYZ pt5 = newXYZINT2 + newLength * (newXYZ1 - newXYZINT2).Normalize();
                                // The slanted pipe starts at the riser point newXYZINT1, ends at
                                // pt5 and copies riserPipe's type.
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT1, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(riserPipe);
                                // The riser is split at newXYZINT1 so the slanted pipe can tee
                                // into it.
                                bigstpipex = bigpipex.Separate(newXYZINT1);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT1), getCloserConnector(bigstpipex[1], newXYZINT1), getCloserConnector(newpipexx, newXYZINT1));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(pipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                // newc2 is the other pipe's end nearest newXYZINT2.
                                Connector newc2 = getCloserConnector(pipe, newXYZINT2);
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                if (newAngle < 175)
                                {
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    LocationCurve cu = pipe.Location as LocationCurve;
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT2).Normalize();
                                    Line line = HYLineEx.HYGetBound(newXYZ1, newpt4);
                                    // The other pipe keeps newXYZ1 and is cut at newpt4, leaving
                                    // the gap the flexible pipe bridges.
                                    cu.Curve = line;
                                    newc2 = getCloserConnector(pipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                pipelist.Add(pipe);
                            }
                        }
                    }
                }
                // Regenerate so every fitting is placed before the nudge below.
                doc.Regenerate();
                // Only the first pipe in the list is nudged, because the loop breaks after one
                // pass. Moving it and back refreshes the connections of the whole joined run.
                foreach (Pipe pipetmp in pipelist)
                {
                    ElementTransformUtils.MoveElement(pipetmp.Document, pipetmp.Id, new XYZ(0.001, 0.001, 0.001));
                    ElementTransformUtils.MoveElement(pipetmp.Document, pipetmp.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    break;
                }
                // Commit only after the chosen branch finished without throwing.
                sub.Commit();
            }
            catch
            {
                // A failure only sets the message; the rollback happens in finally.
                errorMSG = "连接失败！";
            }
            finally
            {
                if (null != sub)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;
                    status = sub.GetStatus();
                    // Rolled back whenever Commit was not reached.
                    if (TransactionStatus.Committed != status)
                    {
                        sub.RollBack();
                    }
                }
            }

            return pipelist;
        }

        /// <summary>
        /// T型管件连接支管(坡度管连接自动管)
        /// </summary>
        /// <param name="riserPipe"></param>
        /// <param name="xyzRUser"></param>
        /// <param name="pipe"></param>
        /// <param name="xyzHUser"></param>
        /// <param name="doc"></param>
        /// <param name="errorMSG"></param>
        /// <param name="isHengguan"></param>
        /// <returns></returns>
        public List<Pipe> TPipeConnectRPipe(Pipe riserPipe, XYZ xyzRUser, Pipe pipe, XYZ xyzHUser, Document doc, ref string errorMSG, bool isHengguan = false)
        {
            // pipeDataAccess is only the type source here; the transition keeps whatever diameter
            // NewPipe copies.
            Pipe pipeDataAccess = null;
            if (isHengguan)
            {
                pipeDataAccess = pipe;
            }
            else
            {
                pipeDataAccess = riserPipe;
            }
            // The same SubTransaction scheme as the other overloads; finally undoes anything not
            // committed.
            SubTransaction sub = new SubTransaction(doc);
            List<Pipe> pipelist = new List<Pipe>();
            Line linetest1 = (((Element)riserPipe).Location as LocationCurve).Curve as Line;
            Line linetest2 = (((Element)pipe).Location as LocationCurve).Curve as Line;
            XYZ pt1 = linetest1.GetHYEndPoint(0);
            XYZ pt2 = linetest1.GetHYEndPoint(1);
            XYZ pt3 = linetest2.GetHYEndPoint(0);
            XYZ pt4 = linetest2.GetHYEndPoint(1);
            double angle1 = riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            // The outer diameters, riser first, set safeLength; this overload takes no fitting
            // symbol and places only elbows.
            double angle2 = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            // Elbow types are switched before any geometry is read, so every elbow created below
            // uses the "水管弯头" family.
            changePipeElbow(pipe);
            changePipeElbow(riserPipe);
            Parameter angleP = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            // The slope comes from the non-riser pipe only.
            double TheAngle = angleP.AsDouble();
            double safeLength = 0.0;
            if (angle1 > angle2)
            {
                safeLength = 2.26 * angle1;
            }
            else if (angle1 == angle2)
            {
                safeLength = 2.65 * angle1;//两管道相切不会露头
            }
            else if (angle2 > 1.5 * angle1 && angle2 < 2 * angle1)
            {
                safeLength = 2.25 * angle1 + 0.5 * angle2;
            }
            else if (angle2 > 2 * angle1 && angle2 < 3 * angle1)
            {
                safeLength = 2.7 * angle1 + 0.5 * angle2;
            }
            else
            {
                safeLength = 3.5 * angle1 + 0.5 * angle2;
            }
            List<FamilyInstance> teeFamInss = new List<FamilyInstance>();
            try
            {
                sub.Start();
                // Code 1: the lines meet and only an elbow is tried; every other code builds a
                // transition pipe.
                if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 1)
                {
                    HYLine hLine2 = new HYLine(linetest2);
                    HYLine hLine3 = new HYLine(linetest1);
                    // The intersection is computed only inside this branch because the other codes
                    // never use it.
                    XYZ intersectionPoint = hLine2.IntersectionPoint(linetest1, 0.001);
                    // Each pipe is wrapped together with the user's pick on it, and its connector
                    // for the intersection is requested from that wrapper.
                    HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(riserPipe, xyzRUser);
                    Connector conn1 = myCustomPipe1.GetAppropriateConnector(intersectionPoint);
                    HYPiping<Pipe> myCustomPipe2 = new HYPiping<Pipe>(pipe, xyzHUser);
                    Connector conn2 = myCustomPipe2.GetAppropriateConnector(intersectionPoint);
                    // Each pick is projected onto its own line and turned into a vector from the
                    // intersection; projections at (2, 0, 0) and (0, −3, 0) about the origin give
                    // 90°.
                    XYZ proPointHT1 = hLine2.GetProject(xyzHUser) - intersectionPoint;
                    XYZ proPointTR1 = hLine3.GetProject(xyzRUser) - intersectionPoint;
                    double angleX1 = proPointHT1.AngleTo(proPointTR1);
                    angleX1 = angleX1 / Math.PI * 180;
                    // This accepts an angle of 90° or more between the picked directions, with a
                    // small tolerance under 90. An acute angle only shows a message and adds
                    // nothing.
                    if (angleX1 >= 89.999999998)
                    {
                        //方向连线的夹角没有小于90°
                        deleteConnectFitting(conn1);
                        // Pipe fittings already on either chosen connector are removed first so
                        // the new elbow can attach to them.
                        deleteConnectFitting(conn2);
                        // The elbow joins the two chosen connectors directly.
                        FamilyInstance teeFamIns = doc.Create.NewElbowFitting(conn1, conn2);
                        pipelist.Add(pipe);
                        teeFamInss.Add(teeFamIns);
                    }
                    else
                    {
                        // The dialog appears inside the open sub-transaction; the Commit after it
                        // still runs, with no new fitting.
                        HYMessageBox.Show("两管道夹角不应为锐角！");
                    }
                }
                else
                {
                    // Any code other than 1 builds a transition pipe between the two GetDLineP
                    // points.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    // NewPipe copies pipeDataAccess, and this overload keeps the copied diameter.
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    // isconnect is local to this branch and set only on success.
                    bool isconnect = false;
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            // In this overload the end nearer newXYZINT1 is raised by tanData
                            // whatever the position code.
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    //判断连完之后的管道之间的石头长度是否满足要求
                    if (IsNewPipeOK >= safeLength)
                    {
                        // Long enough: connectors on both pipes are chosen with the user's picks,
                        // then two elbows join them to the transition.
                        HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(riserPipe, xyzRUser);
                        Connector conn1 = myCustomPipe1.GetAppropriateConnector(newXYZINT1);
                        HYPiping<Pipe> myCustomPipe2 = new HYPiping<Pipe>(pipe, xyzHUser);
                        Connector conn2 = myCustomPipe2.GetAppropriateConnector(newXYZINT2);
                        changePipeElbow(newpipe);
                        // The elbow near newXYZINT2 joins the transition to the other pipe; the
                        // next one joins it to the riser.
                        FamilyInstance elbowTeeFamIns1 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), conn2);
                        FamilyInstance elbowTeeFamIns2 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), conn1);
                        pipelist.Add(pipe);
                        isconnect = true;
                        teeFamInss.Add(elbowTeeFamIns1);
                        teeFamInss.Add(elbowTeeFamIns2);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            // Too short: the transition is deleted and regenerated away before the
                            // retry.
                            doc.DeleteElement(newpipe);
                            doc.Regenerate();
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            Connector newc1 = null;
                            Connector newc2 = null;
                            HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(riserPipe, xyzRUser);
                            // If the closest point is not on the pipe, the connector at the nearer
                            // end is used so the elbow still attaches to an existing end.
                            if (myCustomPipe1.IsPointOnPipingCurve(newXYZINT1))
                            {
                                newc1 = myCustomPipe1.GetAppropriateConnector(newXYZINT1);
                            }
                            else
                            {
                                // GetCloseConnector with false gives the riser end nearest
                                // newXYZINT1.
                                newc1 = myCustomPipe1.GetCloseConnector(newXYZINT1, false);
                            }
                            HYPiping<Pipe> myCustomPipe2 = new HYPiping<Pipe>(pipe, xyzHUser);
                            if (myCustomPipe2.IsPointOnPipingCurve(newXYZINT2))
                            {
                                newc2 = myCustomPipe2.GetAppropriateConnector(newXYZINT2);
                            }
                            else
                            {
                                // The same fallback for the other pipe: its end nearest
                                // newXYZINT2.
                                newc2 = myCustomPipe2.GetCloseConnector(newXYZINT2, false);
                            }
                            Connector newcxx = null;
                            // The riser's other connector, the one not at newc1, gives the
                            // direction and available length for the offset.
                            foreach (Connector cm in BradaDor.GetConnectorAll(riserPipe))
                            {
                                // The first riser connector whose origin differs from newc1 is
                                // taken.
                                if (!cm.Origin.IsAlmostEqualTo(newc1.Origin))
                                {
                                    newcxx = cm;
                                    break;
                                }
                            }
                            // newcxx stays null if every riser connector matches newc1's origin,
                            // and then this line throws into the catch.
                            if (newcxx.Origin.DistanceTo(newXYZINT1) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 lies newLength along the riser from newXYZINT1 toward
                                // newcxx; with newLength 0.3 ft and newcxx 2 ft away it sits 0.3
                                // ft along.
                                XYZ pt5 = newXYZINT1 + newLength * (newcxx.Origin - newXYZINT1).Normalize();
                                // The slanted pipe runs from the other pipe's point to pt5 and
                                // copies the other pipe's type.
                                Pipe newpipexx = BradaDor.NewPipe(pipe, newXYZINT2, pt5);
                                doc.Regenerate();
                                changePipeElbow(newpipexx);
                                // Two elbows: one onto the other pipe at newXYZINT2 and one onto
                                // the riser at pt5.
                                FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(getCloserConnector(newpipexx, newXYZINT2), newc2);
                                FamilyInstance elbowTeeFamInsx1 = doc.Create.NewElbowFitting(getCloserConnector(newpipexx, pt5), newc1);
                            }
                            // This regenerate runs whether or not the retry built anything.
                            doc.Regenerate();
                        }
                    }

                }
                // Regenerate before the single-pipe nudge.
                doc.Regenerate();
                foreach (Pipe pipetmp in pipelist)
                {
                    ElementTransformUtils.MoveElement(pipetmp.Document, pipetmp.Id, new XYZ(0.001, 0.001, 0.001));
                    ElementTransformUtils.MoveElement(pipetmp.Document, pipetmp.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    break;
                }
                // Commit after the chosen branch completed.
                sub.Commit();
            }
            catch
            {
                // A throw, including one from the null newcxx case, only sets the message; finally
                // rolls back.
                errorMSG = "连接失败！";
            }
            finally
            {
                if (null != sub)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;
                    status = sub.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        sub.RollBack();
                    }
                }
            }

            return pipelist;
        }

        /// <summary>
        /// 断开管道的管件连接
        /// </summary>
        /// <param name="conn">必须传入一个管道的连接点</param>
        private void deleteConnectFitting(Connector conn)
        {
            // Only pipe-fitting owners are deleted. A connector joined directly to another pipe or
            // to equipment is left connected.
            Document doc = conn.Owner.Document;
            // A free connector needs nothing; only a connected one is examined.
            if (conn.IsConnected)
            {
                // The owner of the mating connector is the element tested and possibly deleted.
                Element fitting = BradaDor.GetConnectConnector(conn).Owner;
                // The category id is cast to BuiltInCategory so it can be compared with
                // OST_PipeFitting.
                BuiltInCategory categoryId = (BuiltInCategory)fitting.Category.Id.IntegerValue;
                if (categoryId == BuiltInCategory.OST_PipeFitting)
                {
                    doc.DeleteElement(fitting);
                    // Regenerate so the caller's connector reports as free before a new elbow is
                    // created on it.
                    doc.Regenerate();
                }
            }

        }

        /// <summary>
        /// 如果两个管道有一个是立管，则一个水管连接立王管，一个水管采用45度的弯管连接立王管
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="point1"></param>
        /// <param name="pipe2"></param>
        /// <param name="newPipeXYZ"></param>
        /// <param name="doc"></param>
        private void creatELBOWACCORDTWOPIPE(Pipe pipe1, XYZ point1, Pipe pipe2, XYZ newPipeXYZ, Document doc, Pipe pipe3, XYZ xyz3)
        {
            // pipe1 is an original pipe, pipe2 the link pipe and pipe3 the opposite original pipe.
            HYLine myPipe1 = new HYLine(((pipe1.Location as LocationCurve).Curve as Line));
            HYLine myPipe3 = new HYLine(((pipe3.Location as LocationCurve).Curve as Line));
            XYZ line1Start = new XYZ(myPipe1.StartPoint.X, myPipe1.StartPoint.Y, 0);
            XYZ line1End = new XYZ(myPipe1.EndPoint.X, myPipe1.EndPoint.Y, 0);
            XYZ line2Start = new XYZ(myPipe3.StartPoint.X, myPipe3.StartPoint.Y, 0);
            XYZ line2End = new XYZ(myPipe3.EndPoint.X, myPipe3.EndPoint.Y, 0);
            HYLine myLine1 = new HYLine(line1Start, line1End);
            HYLine myLine2 = new HYLine(line2Start, line2End);
            // The two pipes are flattened to Z = 0 so a plan intersection exists even when their
            // heights differ. That point is then projected back onto pipe1 to pick its connector.
            XYZ pointSH = myLine1.IntersectionPoint(myLine2.Line, false);
            // Projecting the plan point onto pipe1 brings it back onto the pipe's real 3D line;
            // plan point (3, 4, 0) on a flat pipe at Z = 10 lands at (3, 4, 10).
            XYZ project = myPipe1.GetProject(pointSH);

            // The wrapper carries the user's pick, and GetAppropriateConnector is asked for the
            // connector that matches the projected point.
            HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(pipe1, point1);
            Connector conn1 = myCustomPipe1.GetAppropriateConnector(project);
            HYPiping<Pipe> myCustomPipe2 = new HYPiping<Pipe>(pipe2);
            // GetCloseConnector with false gives the link-pipe end nearest its computed end point.
            Connector conn2 = myCustomPipe2.GetCloseConnector(newPipeXYZ, false);

            // Both elbow families are switched before the fittings on these ends are removed and
            // the new elbow is made.
            changePipeElbow(pipe1);
            changePipeElbow(pipe2);
            // Any existing fitting on either end is deleted. The elbow is created only if both
            // connectors end up free; otherwise nothing is added.
            if (conn1.IsConnected)
            {
                // Only a connected pipe fitting is deleted; a pipe or equipment on the other side
                // stays joined.
                Element fitting = BradaDor.GetConnectConnector(conn1).Owner;
                BuiltInCategory categoryId = (BuiltInCategory)fitting.Category.Id.IntegerValue;
                if (categoryId == BuiltInCategory.OST_PipeFitting)
                {
                    doc.DeleteElement(fitting);
                    // Regenerate after the delete so the IsConnected test below sees the freed
                    // connector.
                    doc.Regenerate();
                }
            }
            if (conn2.IsConnected)
            {
                Element fitting = BradaDor.GetConnectConnector(conn2).Owner;
                BuiltInCategory categoryId = (BuiltInCategory)fitting.Category.Id.IntegerValue;
                if (categoryId == BuiltInCategory.OST_PipeFitting)
                {
                    doc.DeleteElement(fitting);
                    doc.Regenerate();
                }
            }
            // If either connector is still joined to something that is not a pipe fitting, no
            // elbow is made and nothing reports it.
            if (!conn1.IsConnected && !conn2.IsConnected)
            {
                doc.Create.NewElbowFitting(conn1, conn2);
            }
        }

        /// <summary>
        /// 通过新建弯头将两個管道进行连接
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="newPipeXYZ"></param>
        /// <param name="doc"></param>
        public bool creatELBOW(Pipe pipe1, Pipe pipe2, XYZ newPipeXYZ, Document doc)
        {
            // Both pipes have their elbow family switched first, before the routing rule is read
            // below.
            changePipeElbow(pipe1);
            changePipeElbow(pipe2);
            HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(pipe1);
            // Each pipe contributes its end nearest newPipeXYZ.
            Connector connpipe1 = myCustomPipe1.GetCloseConnector(newPipeXYZ, false);
            HYPiping<Pipe> myCustomPipe2 = new HYPiping<Pipe>(pipe2);
            Connector connpipe2 = myCustomPipe2.GetCloseConnector(newPipeXYZ, false);

            // When the pipe type's first elbow routing rule has no family symbol, it returns false
            // without creating a fitting. It throws if the rule list is empty.
            FamilySymbol fs = RevitDocumentExtension.GetElementById(doc, pipe1.PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol;
            if (fs == null)
            {
                return false;
            }

            FamilyInstance elbowFamIns = doc.Create.NewElbowFitting(connpipe1, connpipe2);
            // true means NewElbowFitting ran; a failure inside it throws to the caller instead.
            return true;

        }

        /// <summary>
        /// 获取离某一个点最近的connector
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        private Connector getCloserConnector(Pipe pipe, XYZ xyz)
        {
            // The nearer end connector of the pipe to the given point. Used everywhere a fitting
            // must attach at a computed location.
            HYPiping<Pipe> myCustomPipe1 = new HYPiping<Pipe>(pipe);
            Connector newcptmp = null;
            // A fresh wrapper is built on each call, so each call reads the pipe's ends as they
            // are at that moment, including after trims or splits.
            newcptmp = myCustomPipe1.GetCloseConnector(xyz, false);
            return newcptmp;
        }

        /// <summary>
        /// 返回一个  list的水管 ，按照水管直径大小排序
        /// </summary>
        /// <param name="listfirst"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private List<Pipe> newPipeListUseForTeeFitting(List<Pipe> listfirst, Pipe pipe)
        {
            // The two run segments come first, in the order judgeWhitchPipeIsHigh returns. The
            // branch pipe is always last, which NewTeeFittingY reads as pipes[2].
            List<Pipe> listnew = new List<Pipe>();
            // judgeWhitchPipeIsHigh sets the order of the two halves, and that order is what
            // NewTeeFittingY reads as pipes[0] and pipes[1].
            listnew.AddRange(BradaDor.judgeWhitchPipeIsHigh(listfirst));
            listnew.Add(pipe);
            return listnew;
        }

        /// <summary>
        /// This projects both vectors onto the plane normal to baseVector and returns the signed
        /// angle between the projections in radians. Both are scaled by 1/cos(angle1), the tee
        /// vector's angle.
        /// </summary>
        private double GetAngle(XYZ baseVector, XYZ teeVector, XYZ pipeVector)
        {
            double retValue = 0.0;
            // angle1 is the angle from baseVector to teeVector, signed about their cross product.
            double angle1 = BradaDor.GetTwoVectorAngle(baseVector, teeVector, baseVector.CrossProduct(teeVector));
            // For unit vectors θ apart, t/cosθ − b keeps only the part of t across b, with length
            // tanθ; at θ = 30° that length is about 0.577.
            XYZ teeVectorTran = 1.0 / Math.Cos(angle1) * teeVector - baseVector;
            double angle2 = BradaDor.GetTwoVectorAngle(baseVector, pipeVector, baseVector.CrossProduct(pipeVector));
            XYZ pipeVectorTran = 1.0 / Math.Cos(angle1) * pipeVector - baseVector;
            // The result is the signed angle from the tee's transformed vector to the pipe's,
            // about their cross product; NewTeeFittingY rotates the tee by it.
            retValue = BradaDor.GetTwoVectorAngle(teeVectorTran, pipeVectorTran, teeVectorTran.CrossProduct(pipeVectorTran));
            return retValue;
        }

        /// <summary>
        /// Two connectors count as mating when their Z bases point opposite within deviation
        /// radians. A null connector always returns false, which keeps the rotation loop going
        /// until its cap.
        /// </summary>
        private bool IsSameConnector(Connector conn1, Connector conn2, double deviation)
        {
            bool IsSame = true;

            if (conn1 == null || conn2 == null)
            {
                return false;
            }

            // angle is the gap from exact opposition: 0 for connectors facing each other, growing
            // as they turn apart.
            double angle = conn1.CoordinateSystem.BasisZ.AngleTo(-conn2.CoordinateSystem.BasisZ);
            // Both tests must pass; with deviation 0.008, an angle of 0.01 rad fails.
            if (!conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conn2.CoordinateSystem.BasisZ) || angle > deviation)
            {
                IsSame = false;
            }

            return IsSame;
        }

        /// <summary>
        /// 新建脚垫的方法
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="fs"></param>
        /// <param name="IsSailingTee"></param>
        /// <returns></returns>
        public FamilyInstance NewTeeFittingY(IList<Pipe> pipes, FamilySymbol fs, bool IsSailingTee)
        {
            // retValue stays null unless the whole placement and connection finishes.
            FamilyInstance retValue = null;
            // The sub-transaction is declared outside the try so the finally block can roll it
            // back when any step throws or does not reach Commit.
            SubTransaction tran = null;
            FamilyInstance teeFam = null;
            // doc is set only after the count check, so the finally block sees null when too few
            // pipes are given.
            Document doc = null;
            try
            {
                // At least three pipes are required: the two main segments and the branch. With
                // fewer, it throws before any document change.
                if (pipes.Count < 3)
                {
                    // Fewer than three pipes throw before any document change.
                    throw new ArgumentNullException("Pipe", "is null");
                }
                doc = pipes[0].Document;
                // hyPipe1 and hyPipe2 wrap the two main segments and hyPipe3 the branch.
                HYPiping<Pipe> hyPipe1 = new HYPiping<Pipe>(pipes[0]);
                HYPiping<Pipe> hyPipe2 = new HYPiping<Pipe>(pipes[1]);
                HYPiping<Pipe> hyPipe3 = new HYPiping<Pipe>(pipes[2]);
                // hyPipeOhter becomes the second main segment once any split below has run.
                HYPiping<Pipe> hyPipeOhter = null;
                HYLine hyLine1 = new HYLine(((pipes[0].Location as LocationCurve).Curve as Line));
                // hyLine1 is the main line and hyLine2 the branch line; the tee goes where they
                // intersect.
                HYLine hyLine2 = new HYLine(((pipes[2].Location as LocationCurve).Curve as Line));
                // For a Y-type tee the first two pipes swap roles, so pipes[1] becomes the
                // reference main pipe.
                if (IsSailingTee)
                {
                    hyPipe1 = new HYPiping<Pipe>(pipes[1]);
                    hyPipe2 = new HYPiping<Pipe>(pipes[0]);
                    hyLine1 = new HYLine(((pipes[1].Location as LocationCurve).Curve as Line));
                }

                // ConnectHelper finds the tee's main, out, side and nearest connectors below.
                ConnectHelper connectHelper = new ConnectHelper();

                tran = new SubTransaction(doc);
                // A nested SubTransaction lets a failed placement be undone inside the caller's
                // own SubTransaction.
                tran.Start();
                // No intersection means the branch does not meet the main line, which ends in the
                // exception thrown at the else below.
                XYZ intersection = hyLine1.IntersectionPoint(hyLine2.Line);
                if (intersection != null)
                {

                    // When both main entries are the same element, the pipe is split at the
                    // intersection here. The far segment keeps the second pipe's picked point.
                    if (hyPipe1.Piping.UniqueId == hyPipe2.Piping.UniqueId)
                    {
                        IList<Pipe> tmpPipes = new List<Pipe>();
                        // The main pipe is split at the intersection, and the second piece is
                        // wrapped with hyPipe2's picked point.
                        tmpPipes = hyPipe1.Separate(intersection);
                        hyPipeOhter = new HYPiping<Pipe>(tmpPipes[1], hyPipe2.GlobalPoint);
                        doc.Regenerate();
                    }
                    else
                    {
                        // With two different pipes, the second main pipe is rewrapped with its own
                        // picked point.
                        hyPipeOhter = new HYPiping<Pipe>(hyPipe2.Piping, hyPipe2.GlobalPoint);
                    }

                    // The active view's level is used if present. Otherwise the level closest to
                    // the intersection is used, so NewFamilyInstance always gets a level.
                    Level level = null;
                    if (doc.ActiveView.GenLevel != null)
                    {
                        level = doc.ActiveView.GenLevel;
                    }
                    else
                    {
                        level = BradaDor.GetLevelClose(intersection, doc);
                    }

                    // The symbol is activated before NewFamilyInstance, which needs an active
                    // symbol.
                    UnifiedModified.ActivateFamilySymbol(fs);
                    // The tee is placed as a non-structural instance at the intersection on the
                    // chosen level.
                    FamilyInstance teeFamily = doc.Create.NewFamilyInstance(intersection, fs, level, StructuralType.NonStructural);
                    // Regenerate so the instance's actual location can be read.
                    doc.Regenerate();

                    // when create tee object, intersection is not is right. must move new object .
                    if ((teeFamily.Location as LocationPoint).Point.DistanceTo(intersection) > 0.001)
                    {
                        // The move closes any gap larger than 0.001 ft between the placed point
                        // and the intersection.
                        XYZ move = intersection - (teeFamily.Location as LocationPoint).Point;
                        ElementTransformUtils.MoveElement(doc, teeFamily.Id, move);
                    }

                    // When the chosen family has no "入口直径" parameter, the sub-transaction is
                    // rolled back and set to null. The finally block then skips its own rollback.
                    if (teeFamily.GetParameter("入口直径") == null)
                    {
                        tran.RollBack();
                        tran = null;
                    }
                    // set elemnet parameter

                    Parameter pipeDiameterParam = hyPipe1.Piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                    if (pipeDiameterParam != null)
                    {
                        if (!pipeDiameterParam.IsReadOnly)
                        {
                            // A read-only diameter is skipped without error.
                            teeFamily.GetParameter("入口直径").Set(pipeDiameterParam.AsDouble());
                        }
                    }
                    else
                    {
                        // A pipe without a diameter parameter aborts the placement.
                        throw new Exception("水管直径未找到");
                    }

                    // Mode 2 writes the branch size and angle from hyPipe3, mode 1 the outlet size
                    // and angle from the other main segment; both angles are measured against
                    // hyPipe1.
                    SettingTeeParameter(teeFamily, hyPipe1, hyPipe3, 2);
                    SettingTeeParameter(teeFamily, hyPipe1, hyPipeOhter, 1);

                    // Regenerate so the resized tee's connectors are in place before rotation.
                    doc.Regenerate();
                    // rotate and move
                    HYRotateFamilyInstance hylocation = new HYRotateFamilyInstance();
                    // The tee's location point is the pivot for the main alignment below.
                    XYZ locationXyz = (teeFamily.Location as LocationPoint).Point;

                    // The near and far connectors of each main segment are taken relative to the
                    // tee location.
                    Connector connCloseOne = hyPipe1.GetCloseConnector(locationXyz, false);
                    Connector connDistanceOne = hyPipe1.GetDistanceConnector(locationXyz);
                    Connector connCloseTwo = hyPipeOhter.GetCloseConnector(locationXyz, false);
                    Connector connDistanceTwo = hyPipeOhter.GetDistanceConnector(locationXyz);

                    Connector teeMain = connectHelper.GetTeeMainConnector(teeFamily);
                    // The out and side connectors are found relative to the main connector's
                    // direction.
                    Connector teeMain2 = connectHelper.GetTeeOutConnector(teeFamily, teeMain.CoordinateSystem.BasisZ);
                    Connector teeMain3 = connectHelper.GetTeeSideConnector(teeFamily, teeMain.CoordinateSystem.BasisZ);
                    double anglexx = 0;
                    // The tee main connector must face opposite the pipe's near connector.
                    // Rotation is only needed when they are not already anti-parallel.
                    if (teeMain != null && connCloseOne != null && !teeMain.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connCloseOne.CoordinateSystem.BasisZ))
                    {
                        XYZ rotationVector = connCloseOne.CoordinateSystem.BasisZ.CrossProduct(-teeMain.CoordinateSystem.BasisZ).Normalize();
                        // The rotation angle in degrees is 360 minus the signed angle. For
                        // example, a signed angle of π/2 gives 360 - 90 = 270.
                        anglexx = 360 - BradaDor.GetTwoVectorAngle(connCloseOne.CoordinateSystem.BasisZ, -teeMain.CoordinateSystem.BasisZ, rotationVector) * 180 / Math.PI;
                        // A zero cross product means the two vectors are parallel. The vertical
                        // axis is used so RotateElem still gets a usable axis.
                        if (rotationVector.IsAlmostEqualTo(new XYZ(0, 0, 0)))
                        {
                            rotationVector = new XYZ(0, 0, 1);
                        }
                        // RotateElem turns the tee about locationXyz by anglexx degrees.
                        hylocation.RotateElem(teeFamily, locationXyz, rotationVector, anglexx);
                        doc.Regenerate();
                    }

                    // The second main segment's near and far connectors are read again after the
                    // rotation.
                    Connector connCloseThree = hyPipeOhter.GetCloseConnector(locationXyz, false);
                    Connector connDistanceThree = hyPipeOhter.GetDistanceConnector(locationXyz);
                    int i = 0;
                    // A unit axis along the main pipe from its far connector to its near one;
                    // turning about it keeps the main connector aligned.
                    XYZ teeMainPipeVector = (connCloseOne.Origin - connDistanceOne.Origin).Normalize();
                    // This aligns the tee side connector with the branch pipe by turning about the
                    // main pipe axis. It stops after 11 rotations so a tee that never lines up
                    // within 0.008 rad cannot loop forever.
                    while (!IsSameConnector(connCloseThree, teeMain3, 0.008))
                    {
                        // GetAngle measures how far the side connector must turn about the out
                        // direction to face the reverse of the branch connector.
                        double angleTmp = GetAngle(teeMain2.CoordinateSystem.BasisZ, teeMain3.CoordinateSystem.BasisZ, -connCloseThree.CoordinateSystem.BasisZ);
                        // Each turn is about the main pipe axis through the intersection,
                        // converted to degrees.
                        hylocation.RotateElem(teeFamily, intersection, teeMainPipeVector, angleTmp * 180 / Math.PI);
                        doc.Regenerate();
                        i++;
                        // i counts passes; after the eleventh rotation the loop stops whether or
                        // not the connectors line up.
                        if (i > 10)
                        {
                            break;
                        }
                    }
                    // The connectors are looked up again after rotation because their positions
                    // moved. Each pipe is then matched to the tee connector nearest its far end.
                    teeMain = connectHelper.GetNearConnector(teeFamily, connDistanceOne);
                    connDistanceThree = hyPipeOhter.GetDistanceConnector(locationXyz);
                    // teeMain3 is the tee connector nearest the second main segment's far
                    // connector.
                    teeMain3 = connectHelper.GetNearConnector(teeFamily, connDistanceThree);

                    // Each pipe is joined to its matching tee connector: hyPipe1 to the main, the
                    // other main segment to teeMain3 and the branch to the out connector.
                    ConnConnectToPipe(hyPipe1, teeMain);
                    ConnConnectToPipe(hyPipeOhter, teeMain3);
                    ConnConnectToPipe(hyPipe3, teeMain2);

                    doc.Regenerate();
                    // Nudging the branch pipe and moving it back makes Revit recompute the new
                    // connections. The net change in position is zero.
                    ElementTransformUtils.MoveElement(hyPipe3.Piping.Document, hyPipe3.Piping.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(hyPipe3.Piping.Document, hyPipe3.Piping.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
                    // The tee is returned only after every connection step succeeded.
                    retValue = teeFamily;
                }
                else
                {
                    // No intersection aborts the placement, and the rollback follows in finally.
                    throw new Exception("请检查水管位置是否正确");
                }

                // Commit the nested sub-transaction once placement succeeded.
                tran.Commit();
            }
            catch (Exception ex)
            {
                retValue = null;
                // The exception goes back to the caller with retValue cleared; the
                // TPipeConnectRPipe callers catch it and report failure.
                throw ex;
            }
            finally
            {
                if (teeFam != null)
                {
                    RevitDocumentExtension.DeleteElement(doc, teeFam);
                }
                if (null != tran)
                {
                    // A sub-transaction left uncommitted by a throw is rolled back here.
                    TransactionStatus status = tran.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        tran.RollBack();
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// 连接水管
        /// </summary>
        /// <param name="myCustomPipe"></param>
        /// <param name="teeSideConnector"></param>
        private void ConnConnectToPipe(HYPiping<Pipe> myCustomPipe, Connector teeSideConnector)
        {
            // On a riser, the connector is chosen by vertical sense. The end whose Z basis is
            // opposite in sign to the tee connector is joined. If neither qualifies, nothing is
            // connected.
            if (BradaDor.isRiserPipe(myCustomPipe.Piping))
            {
                // A tee connector facing up (Z > 0) joins the riser end whose connector faces
                // down; the start end is tried first.
                if (teeSideConnector.CoordinateSystem.BasisZ.Z > 0 && myCustomPipe.StartConnector.Connector.CoordinateSystem.BasisZ.Z < 0 || teeSideConnector.CoordinateSystem.BasisZ.Z < 0 && myCustomPipe.StartConnector.Connector.CoordinateSystem.BasisZ.Z > 0)
                {
                    myCustomPipe.StartConnector.Connector.ConnectTo(teeSideConnector);
                }
                else if (teeSideConnector.CoordinateSystem.BasisZ.Z > 0 && myCustomPipe.EndConnector.Connector.CoordinateSystem.BasisZ.Z < 0 || teeSideConnector.CoordinateSystem.BasisZ.Z < 0 && myCustomPipe.EndConnector.Connector.CoordinateSystem.BasisZ.Z > 0)
                {
                    // The end connector is used when the start end does not have the opposite
                    // vertical sense.
                    myCustomPipe.EndConnector.Connector.ConnectTo(teeSideConnector);
                }
            }
            else
            {
                // On a sloped or horizontal pipe, the end whose direction is most opposite to the
                // tee connector is the one that faces it.
                double angle1 = teeSideConnector.CoordinateSystem.BasisZ.AngleTo(myCustomPipe.StartConnector.Connector.CoordinateSystem.BasisZ) * 180 / Math.PI;
                // With angles of 170° and 10°, the start end is the more opposite one and is
                // joined.
                double angle2 = teeSideConnector.CoordinateSystem.BasisZ.AngleTo(myCustomPipe.EndConnector.Connector.CoordinateSystem.BasisZ) * 180 / Math.PI;
                // On a tie the end connector is used.
                if (angle1 > angle2)
                {
                    myCustomPipe.StartConnector.Connector.ConnectTo(teeSideConnector);
                }
                else
                {
                    myCustomPipe.EndConnector.Connector.ConnectTo(teeSideConnector);
                }
            }
        }

        /// <summary>
        /// 设置管件直径和角度
        ///        如果类型为1,设置出口直径和角度；如果类型为2，设置支管直径和角度
        /// </summary>
        /// <param name="teeFi"></param>
        /// <param name="hyPipe"></param>
        /// <param name="hyPipeOther"></param>
        /// <param name="i">1：出口；2：支管</param>
        private void SettingTeeParameter(FamilyInstance teeFi, HYPiping<Pipe> hyPipe, HYPiping<Pipe> hyPipeOther, int i)
        {
            // The angle stays 0 when the two pipes are collinear or fewer than two facing
            // connectors are found. In that case no angle parameter is written.
            IList<Connector> twoAppropriateConns = hyPipe.GetAppropriateConnector(hyPipeOther.Piping);
            double angle = 0;
            if (twoAppropriateConns != null && twoAppropriateConns.Count > 1)
            {
                if (twoAppropriateConns[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-twoAppropriateConns[1].CoordinateSystem.BasisZ))
                {
                    angle = 0;
                }
                else
                {
                    // The angle is between the first connector and the reverse of the second; (1,
                    // 0, 0) and (0, 1, 0) give π/2.
                    angle = twoAppropriateConns[0].CoordinateSystem.BasisZ.AngleTo(-twoAppropriateConns[1].CoordinateSystem.BasisZ);
                }
            }
            // The diameter is taken from hyPipeOther, the pipe at the outlet or branch.
            Parameter pipeDiameterParam = hyPipeOther.Piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            // Mode 1 writes outlet diameter and angle, and mode 2 writes branch diameter and
            // angle. Any other value leaves the tee unchanged.
            if (1 == i)
            {
                if (pipeDiameterParam != null)
                {
                    Parameter param = teeFi.GetParameter("出口直径");
                    if (param != null && !param.IsReadOnly)
                    {
                        // A missing or read-only outlet diameter parameter is skipped silently.
                        param.Set(pipeDiameterParam.AsDouble());
                    }
                }
                // A missing or read-only angle parameter is tolerated only for a 90° branch, where
                // |angle − π/2| ≤ 0.0001. Any other angle throws, so the caller's sub-transaction
                // rolls back.
                if (angle > 0.0001)
                {
                    Parameter param = teeFi.GetParameter("出口角度");
                    if (param != null && !param.IsReadOnly)
                    {
                        param.Set(angle);
                    }
                    else
                    {
                        if (Math.Abs(angle - Math.PI / 2) > 0.0001)
                        {
                            throw new Exception("管件没有出口角度或角度为只读，请选择正确的管件");
                        }
                    }

                }
            }
            else if (2 == i)
            {
                if (pipeDiameterParam != null)
                {
                    Parameter param = teeFi.GetParameter("支管直径");
                    if (param != null && !param.IsReadOnly)
                    {
                        param.Set(pipeDiameterParam.AsDouble());
                    }
                }
                if (angle > 0.0001)
                {
                    // This falls back to "支管角度" when the family has no "角度" parameter.
                    Parameter param = teeFi.GetParameter("角度");
                    if (param == null || param.AsDouble().ToString() == null)
                    {
                        param = teeFi.GetParameter("支管角度");
                    }
                    // A writable parameter receives the angle in radians.
                    if (param != null && !param.IsReadOnly)
                    {
                        param.Set(angle);
                    }
                    else
                    {
                        if (Math.Abs(angle - Math.PI / 2) > 0.0001)
                        {
                            throw new Exception("管件没有支管角度或角度为只读，请选择正确的管件");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the stricter overload. Directions must be opposite within 0.001 rad and the
        /// radii must match within 0.001 ft.
        /// </summary>
        private bool IsSameConnector(Connector conn1, Connector conn2)
        {
            bool IsSame = true;

            if (conn1 == null || conn2 == null)
            {
                return false;
            }

            double angle = conn1.CoordinateSystem.BasisZ.AngleTo(-conn2.CoordinateSystem.BasisZ);
            if (!conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conn2.CoordinateSystem.BasisZ) || angle > 0.001)
            {
                IsSame = false;
            }
            else if (Math.Abs(conn1.Radius - conn2.Radius) > 0.001)
            {
                IsSame = false;
            }

            return IsSame;
        }

        /// <summary>
        /// 座便器进叉式连接的计算方式
        /// </summary>
        /// <param name="riserPipe"></param>
        /// <param name="pipe"></param>
        /// <param name="doc"></param>
        /// <param name="fs"></param>
        /// <param name="IsSSTee"></param>
        /// <param name="errorMSG"></param>
        /// <param name="isHengguan"></param>
        /// <param name="midPipeDiameter"></param>
        public List<Pipe> TPipeConnectRPipe(Pipe riserPipe, Pipe pipe, Document doc, FamilySymbol fs, bool isSSTee, ref string errorMSG, bool isHengguan = false, double midPipeDiameter = 0)
        {
            // pipeDataAccess supplies the type and, without an override, the diameter of any
            // transition pipe.
            Pipe pipeDataAccess = null;
            double midPipeDiameterPransform = 0;
            if (isHengguan)
            {
                pipeDataAccess = pipe;
            }
            else
            {
                pipeDataAccess = riserPipe;
            }
            if (midPipeDiameter != 0)
            {
                // This converts the millimetre override to feet, the same as in the model
                // overload.
                midPipeDiameterPransform = midPipeDiameter / 304.8;
            }
            else
            {
                // Without an override, the diameter is read from pipeDataAccess.
                midPipeDiameterPransform = pipeDataAccess.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            // The same SubTransaction scheme as the other overloads; no pipe is moved beforehand,
            // unlike in the overload with a model switch.
            SubTransaction sub = new SubTransaction(doc);
            List<Pipe> pipelist = new List<Pipe>();
            Line linetest1 = (((Element)riserPipe).Location as LocationCurve).Curve as Line;
            Line linetest2 = (((Element)pipe).Location as LocationCurve).Curve as Line;
            XYZ pt1 = linetest1.GetHYEndPoint(0);
            XYZ pt2 = linetest1.GetHYEndPoint(1);
            XYZ pt3 = linetest2.GetHYEndPoint(0);
            XYZ pt4 = linetest2.GetHYEndPoint(1);
            double angle1 = riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            double angle2 = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            HYLine hLine2 = new HYLine(linetest2);
            HYLine hLine3 = new HYLine(linetest1);
            // The intersection for code 1 is computed up front from the unmoved lines.
            XYZ intersectionPoint = hLine2.IntersectionPoint(linetest1, 0.001);
            Parameter angleP = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            double TheAngle = angleP.AsDouble();
            double safeLength = 0;
            if (angle1 > angle2)
            {
                safeLength = 2.26 * angle1;
            }
            else if (angle1 == angle2)
            {
                safeLength = 2.65 * angle1;//两管道相切不会露头
            }
            else if (angle2 > 1.5 * angle1 && angle2 < 2 * angle1)
            {
                safeLength = 2.25 * angle1 + 0.5 * angle2;
            }
            else if (angle2 > 2 * angle1 && angle2 < 3 * angle1)
            {
                safeLength = 2.7 * angle1 + 0.5 * angle2;
            }
            else
            {
                safeLength = 3.5 * angle1 + 0.5 * angle2;
            }
            List<FamilyInstance> teeFamInss = new List<FamilyInstance>();
            try
            {
                sub.Start();
                // Code 1: the fittings go directly at the intersection.
                if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 1)
                {
                    //判断连完之后的管道之间的石头长度是否满足要求
                    if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 2)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        bigstpipe = bigpipe.Separate(intersectionPoint);
                        FamilyInstance newteeFamIns = null;
                        // isSSTee chooses between the document's NewTeeFitting and the
                        // family-placed Y tee; there is no cross option in this overload.
                        if (!isSSTee)
                        {
                            //断水管的时候需要让次管长度增加
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(riserPipe, intersectionPoint));
                        }
                        else
                        {
                            // The Y tee gets the other pipe's halves as the run and the riser as
                            // the branch.
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, riserPipe), fs, isSSTee);
                        }
                        pipelist.AddRange(bigstpipe);
                        teeFamInss.Add(newteeFamIns);
                    }
                    else if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 3 || HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 5 ||
                        HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 6)
                    {
                        // Sub-codes 3, 5 and 6 get an elbow.
                        changePipeElbow(pipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(pipe, intersectionPoint), getCloserConnector(riserPipe, intersectionPoint));
                        pipelist.Add(pipe);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else if (HYLine.judgeTwoLineTheirAreInTerst(linetest1, angle1, linetest2, angle2) == 4)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(riserPipe);
                        bigstpipe = bigpipe.Separate(intersectionPoint);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], intersectionPoint), getCloserConnector(bigstpipe[1], intersectionPoint), getCloserConnector(pipe, intersectionPoint));
                        }
                        else
                        {
                            // The Y tee gets the riser's halves as the run and the other pipe as
                            // the branch.
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, pipe), fs, isSSTee);
                        }
                        pipelist.Add(pipe);//添加原启皎管道
                        teeFamInss.Add(newteeFamIns);
                    }

                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 2)
                {
                    // isconnect is local to this branch, so the delete-and-report path always runs
                    // when the transition is too short.
                    bool isconnect = false;
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    // The transition runs between the two GetDLineP points and copies
                    // pipeDataAccess.
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    // The diameter is overridden with the converted or copied value.
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z - tanData);
                            BradaDor.getNewPipe(newpipe, newpt4, doc);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    // Long enough: a tee on the riser and an elbow onto the other pipe.
                    if (IsNewPipeOK >= safeLength)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(riserPipe);
                        bigstpipe = bigpipe.Separate(newXYZINT1);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT1), getCloserConnector(bigstpipe[1], newXYZINT1), getCloserConnector(newpipe, newXYZINT1));
                        }
                        else
                        {
                            // The Y tee gets the riser's halves as the run and the transition as
                            // the branch.
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, newpipe), fs, isSSTee);
                        }

                        changePipeElbow(pipe);
                        changePipeElbow(newpipe);
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), getCloserConnector(pipe, newXYZINT2));
                        pipelist.Add(pipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            // Too short: the transition is deleted, regenerated away and reported;
                            // code 2 in this overload makes no retry.
                            doc.DeleteElement(newpipe);
                            doc.Regenerate();
                            errorMSG = "空间位置不足，无法创建过渡管道连接！";
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 3)
                {
                    // Code 3: elbows at both ends, with a riser-side retry when the transition is
                    // too short.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    bool isconnect = false;
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        changePipeElbow(pipe);
                        changePipeElbow(newpipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns1 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT2), getCloserConnector(pipe, newXYZINT2));
                        FamilyInstance elbowTeeFamIns2 = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), getCloserConnector(riserPipe, newXYZINT1));
                        pipelist.Add(pipe);
                        isconnect = true;
                        teeFamInss.Add(elbowTeeFamIns1);
                        teeFamInss.Add(elbowTeeFamIns2);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt1.DistanceTo(newXYZINT1) > pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt1.DistanceTo(newXYZINT1) < pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT1) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 sits on the riser, newLength from newXYZINT1 toward its
                                // farther end.
                                XYZ pt5 = newXYZINT1 + newLength * (newXYZ1 - newXYZINT1).Normalize();
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT2, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(pipe);
                                // The other pipe is split at newXYZINT2 for the slanted pipe's
                                // tee.
                                bigstpipex = bigpipex.Separate(newXYZINT2);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT2), getCloserConnector(bigstpipex[1], newXYZINT2), getCloserConnector(newpipexx, newXYZINT2));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(riserPipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                Connector newc2 = getCloserConnector(riserPipe, newXYZINT1);
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                // Below 175° an elbow joins the slanted pipe to the riser;
                                // otherwise a flexible pipe is used.
                                if (newAngle < 175)
                                {
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    LocationCurve cu = riserPipe.Location as LocationCurve;
                                    // newpt4 sits 0.3 × newLength past pt5; with newLength 0.44 ft
                                    // it is 0.132 ft beyond.
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT1).Normalize();
                                    Line line = HYLineEx.HYGetBound(newXYZ2, newpt4);
                                    cu.Curve = line;
                                    newc2 = getCloserConnector(riserPipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    // The flexible pipe takes the riser's diameter.
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                pipelist.Add(pipe);//添加原启皎管道
                            }

                        }

                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 4)
                {
                    // Code 4: a tee on the other pipe and an elbow on the riser, with a riser-side
                    // retry when the transition is too short.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    bool isconnect = false;
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z + tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        // The other pipe is split at newXYZINT2.
                        bigstpipe = bigpipe.Separate(newXYZINT2);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT2), getCloserConnector(bigstpipe[1], newXYZINT2), getCloserConnector(newpipe, newXYZINT2));
                        }
                        else
                        {
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, newpipe), fs, isSSTee);
                        }

                        changePipeElbow(newpipe);
                        changePipeElbow(riserPipe);
                        FamilyInstance elbowTeeFamIns = doc.Create.NewElbowFitting(getCloserConnector(newpipe, newXYZINT1), getCloserConnector(riserPipe, newXYZINT1));
                        // The split halves are returned.
                        pipelist.AddRange(bigstpipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(elbowTeeFamIns);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt1.DistanceTo(newXYZINT1) > pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt1.DistanceTo(newXYZINT1) < pt2.DistanceTo(newXYZINT1)) ? pt1 : pt2;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT1) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 sits on the riser toward its farther end.
                                XYZ pt5 = newXYZINT1 + newLength * (newXYZ1 - newXYZINT1).Normalize();
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT2, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(pipe);
                                bigstpipex = bigpipex.Separate(newXYZINT2);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT2), getCloserConnector(bigstpipex[1], newXYZINT2), getCloserConnector(newpipexx, newXYZINT2));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(riserPipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                Connector newc2 = getCloserConnector(riserPipe, newXYZINT1);
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                if (newAngle < 175)
                                {
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    LocationCurve cu = riserPipe.Location as LocationCurve;
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT1).Normalize();
                                    // The riser keeps newXYZ1 and now ends at newpt4.
                                    Line line = HYLineEx.HYGetBound(newXYZ1, newpt4);
                                    cu.Curve = line;
                                    newc2 = getCloserConnector(riserPipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                pipelist.Add(pipe);//添加原启皎管道
                            }
                        }
                    }
                }
                else if (HYLine.judgeTwoLineRelativePosition(linetest1, linetest2, angle1, angle2) == 5)
                {
                    // Code 5: two tees when the transition is long enough; otherwise a retry along
                    // the other pipe.
                    XYZ newXYZINT1 = BradaDor.GetDLineP(pt3, pt4, pt1, pt2);
                    XYZ newXYZINT2 = BradaDor.GetDLineP(pt1, pt2, pt3, pt4);
                    Pipe newpipe = BradaDor.NewPipe(pipeDataAccess, newXYZINT1, newXYZINT2);
                    newpipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(midPipeDiameterPransform);
                    XYZ newPoint1 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                    XYZ newPoint2 = ((newpipe.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                    LocationCurve newpipeLocationCUrve = (LocationCurve)newpipe.Location;
                    double IsNewPipeOK = newPoint1.DistanceTo(newPoint2);
                    bool isconnect = false;
                    if (TheAngle != 0 && !BradaDor.isRiserPipe(newpipe))
                    {
                        double tanData = IsNewPipeOK * Math.Sin(TheAngle);
                        if (newPoint1.DistanceTo(newXYZINT1) < newPoint2.DistanceTo(newXYZINT1))
                        {
                            XYZ newpt4 = new XYZ(newPoint1.X, newPoint1.Y, newPoint1.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint2);
                            newpipeLocationCUrve.Curve = line;
                        }
                        else
                        {
                            XYZ newpt4 = new XYZ(newPoint2.X, newPoint2.Y, newPoint2.Z - tanData);
                            Line line = HYLineEx.HYGetBound(newpt4, newPoint1);
                            newpipeLocationCUrve.Curve = line;
                        }
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, new XYZ(0.001, 0.001, 0.001));
                        ElementTransformUtils.MoveElement(newpipe.Document, newpipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    }
                    if (IsNewPipeOK >= safeLength)
                    {
                        //分出多个小水尺
                        List<Pipe> bigstpipe = new List<Pipe>();
                        HYPiping<Pipe> bigpipe = new HYPiping<Pipe>(pipe);
                        // The other pipe is split at newXYZINT2 for the first tee.
                        bigstpipe = bigpipe.Separate(newXYZINT2);
                        FamilyInstance newteeFamIns = null;
                        if (!isSSTee)
                        {
                            newteeFamIns = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe[0], newXYZINT2), getCloserConnector(bigstpipe[1], newXYZINT2), getCloserConnector(newpipe, newXYZINT2));
                        }
                        else
                        {
                            newteeFamIns = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe, newpipe), fs, isSSTee);
                        }
                        //把原始的天正水管分开，因为要用到原管的前置管长等数据。
                        List<Pipe> bigstpipe1 = new List<Pipe>();
                        HYPiping<Pipe> bigpipe1 = new HYPiping<Pipe>(riserPipe);
                        // The riser is split at newXYZINT1 for the second tee.
                        bigstpipe1 = bigpipe1.Separate(newXYZINT1);
                        FamilyInstance newteeFamIns1 = null;
                        if (!isSSTee)
                        {
                            newteeFamIns1 = doc.Create.NewTeeFitting(getCloserConnector(bigstpipe1[0], newXYZINT1), getCloserConnector(bigstpipe1[1], newXYZINT1), getCloserConnector(newpipe, newXYZINT1));
                        }
                        else
                        {
                            newteeFamIns1 = NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipe1, newpipe), fs, isSSTee);
                        }
                        pipelist.AddRange(bigstpipe);
                        isconnect = true;
                        teeFamInss.Add(newteeFamIns);
                        teeFamInss.Add(newteeFamIns1);
                    }
                    else
                    {
                        if (!isconnect)
                        {
                            doc.DeleteElement(newpipe);
                            //计算达到需求后新水管的长度
                            //根据勾股定理计算出的长度和果实
                            double newLength = Math.Sqrt(safeLength * safeLength - IsNewPipeOK * IsNewPipeOK);
                            newLength = 1.1 * newLength;//为了避免计算误差
                                                        //找到距离大主管距离大的那个点
                            XYZ newXYZ1 = (pt1.DistanceTo(newXYZINT2) > pt2.DistanceTo(newXYZINT2)) ? pt1 : pt2;//大主管距离大的那个点
                            XYZ newXYZ2 = (pt1.DistanceTo(newXYZINT2) < pt2.DistanceTo(newXYZINT2)) ? pt1 : pt2;//大主管距离大的那个点
                                                                                                                //根据三角函数算出主管点开始计算
                            if (newXYZ1.DistanceTo(newXYZINT2) < newLength)
                            {
                                errorMSG = "空间位置不足，无法创建过渡管道连接！";
                            }
                            else
                            {
                                // pt5 lies newLength from newXYZINT2 toward newXYZ1.
                                XYZ pt5 = newXYZINT2 + newLength * (newXYZ1 - newXYZINT2).Normalize();
                                Pipe newpipexx = BradaDor.NewPipe(riserPipe, newXYZINT1, pt5);
                                //用小管连接这个针
                                List<Pipe> bigstpipex = new List<Pipe>();
                                HYPiping<Pipe> bigpipex = new HYPiping<Pipe>(riserPipe);
                                bigstpipex = bigpipex.Separate(newXYZINT1);
                                if (!isSSTee)
                                {
                                    doc.Create.NewTeeFitting(getCloserConnector(bigstpipex[0], newXYZINT1), getCloserConnector(bigstpipex[1], newXYZINT1), getCloserConnector(newpipexx, newXYZINT1));
                                }
                                else
                                {
                                    NewTeeFittingY(newPipeListUseForTeeFitting(bigstpipex, newpipexx), fs, isSSTee);
                                }
                                doc.Regenerate();
                                //进行斜向的管道连接
                                changePipeElbow(newpipexx);
                                changePipeElbow(pipe);
                                Connector newc1 = getCloserConnector(newpipexx, pt5);
                                Connector newc2 = getCloserConnector(pipe, newXYZINT2);
                                double newAngle = newc1.CoordinateSystem.BasisZ.AngleTo(newc2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                                if (newAngle < 175)
                                {
                                    FamilyInstance elbowTeeFamInsxx = doc.Create.NewElbowFitting(newc1, newc2);
                                }
                                else
                                {
                                    LocationCurve cu = pipe.Location as LocationCurve;
                                    XYZ newpt4 = pt5 + 0.3 * newLength * (newXYZ1 - newXYZINT2).Normalize();
                                    Line line = HYLineEx.HYGetBound(newXYZ1, newpt4);
                                    cu.Curve = line;
                                    newc2 = getCloserConnector(pipe, newpt4);

                                    List<Element> flexPipeTypes = HYElementFilter.GetElementByClass(typeof(FlexPipeType), doc);
                                    FlexPipeType fixType = flexPipeTypes.ElementAt(0) as FlexPipeType;
                                    FlexPipe flexPipe = doc.Create.NewFlexPipe(newc1, newc2, fixType);
                                    flexPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(riserPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                                }
                                pipelist.Add(pipe);
                            }
                        }
                    }
                }
                // Regenerate before the one-pipe nudge.
                doc.Regenerate();
                foreach (Pipe pipetmp in pipelist)
                {
                    ElementTransformUtils.MoveElement(pipetmp.Document, pipetmp.Id, new XYZ(0.001, 0.001, 0.001));
                    ElementTransformUtils.MoveElement(pipetmp.Document, pipetmp.Id, -1 * new XYZ(0.001, 0.001, 0.001));
                    break;
                }
                // Commit after the chosen branch completed.
                sub.Commit();
            }
            catch
            {
                // A failure only sets the message; finally rolls back.
                errorMSG = "连接失败！";
            }
            finally
            {
                if (null != sub)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;
                    status = sub.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        sub.RollBack();
                    }
                }
            }

            // Returns the other pipe or its halves; the list is empty when no branch added one.
            return pipelist;
        }
    }
}
