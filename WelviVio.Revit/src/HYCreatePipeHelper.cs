/*
 * Builds and edits Revit plumbing pipes. It looks up pipe types, piping system types, levels and
 * pipes by name or class with FilteredElementCollector, creates vertical riser pipes, reshapes
 * existing ones, and lays copies or new runs parallel to a reference line at a millimetre offset.
 * The offset helpers share one plane-geometry path: lookForK gives the plan slope of a line,
 * isAnotherSite tells which side of that line a point lies on, and the getNewParallelPipeXYZ
 * overloads shift a point perpendicular to the line. User lengths in millimetres are divided by
 * 304.8 into Revit's internal feet. The drawing methods change the document, so callers need an
 * open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit.RevitExtension;

namespace WelviVio.Revit
{
    /// <summary>
    /// 创建管道工具类
    /// </summary>
    public class HYCreatePipeHelper
    {
        /// <summary>
        /// Returns the Name of every element of the given class, in collector order. Duplicate
        /// names are kept, and a document with no such elements gives an empty list.
        /// </summary>
        public static List<string> GetElementType(Document document, Type type)
        {
            FilteredElementCollector collctor = new FilteredElementCollector(document);
            ICollection<Element> collection = collctor.OfClass(type).ToElements();
            List<string> In = new List<string>();
            foreach (Element e in collection)
            {
                if (e != null)
                {
                    In.Add(e.Name);
                }
            }
            return In;
        }
        /// <summary>
        /// Returns the first PipeType whose Name equals type exactly, case-sensitive, or null when
        /// none matches.
        /// </summary>
        public static PipeType GetPipeTypeAccordName(Document document,string type)
        {
            FilteredElementCollector collctor = new FilteredElementCollector(document);
            ICollection<Element> collection = collctor.OfClass(typeof(PipeType)).ToElements();
            PipeType pip = null;
            
            foreach (Element e in collection)
            {
                
                // OfClass(typeof(PipeType)) already limits the collection, so this cast matches
                // every element it sees.
                PipeType pp = e as PipeType;
                if (pp.Name == type)
                {

                    pip = pp;
                    break;
                }
            }
            return pip;
        }
        /// <summary>
        /// Same lookup as GetPipeTypeAccordName, but over PipingSystemType elements; the first
        /// exact name match wins, and the result is null if none matches.
        /// </summary>
        public static PipingSystemType GetPipingSystemTypeAccordName(Document document, string type)
        {
            FilteredElementCollector collctor = new FilteredElementCollector(document);
            ICollection<Element> collection = collctor.OfClass(typeof(PipingSystemType)).ToElements();
            PipingSystemType pip = null;
            
            foreach (Element e in collection)
            {
                PipingSystemType pp = e as PipingSystemType;
                if (pp.Name == type)
                {

                    pip = pp;
                    break;
                }
            }
            return pip;
        }
        /// <summary>
        /// draw a riserpipe with given info
        /// </summary>
        /// <param name="x">start's x</param>
        /// <param name="y">start's y</param>
        /// <param name="zStart">start's z</param>
        /// <param name="zEnd">end's z</param>
        /// <param name="document"></param>
        /// <param name="pipeType"></param>
        /// <param name="paraDiameter"></param>
        /// <param name="pipingSystemType"></param>
        /// <param name="lable"></param>
        public void DrawRiserPipe(double x, double y, double zStart, double zEnd, 
            Document document, PipeType pipeType, string paraDiameter, PipingSystemType pipingSystemType,string lable)
        {
            // Unlike the XYZ overload, this one tries no BradaDor.GetLevelClose fallback when the
            // active view has no generating level.
            var level = document.ActiveView.GenLevel;
            
            // Start and end share x and y, so the pipe is vertical and runs from zStart to zEnd.
            XYZ Start = new XYZ(x, y, zStart);
            XYZ End = new XYZ(x, y, zEnd);
            // The diameter string is parsed with no unit conversion and handed to CreatHYPipe as
            // is. A non-numeric string throws FormatException before anything is created.
            double d=double.Parse(paraDiameter);
            Pipe pipe = document.CreatHYPipe(pipingSystemType, pipeType, level, Start,End, d);
            // The label is written into the pipe's system comments parameter.
            Parameter para = pipe.get_Parameter(BuiltInParameter.RBS_SYSTEM_COMMENTS_PARAM);
            para.Set(lable);
            // Moves the pipe by a tiny vector and straight back, so its net position is unchanged.
            // This is the same nudge that CorrectRiserPipe makes so system colours apply.
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
            // Regenerates so that later reads of geometry or parameters see the new pipe.
            document.Regenerate();

        }
        /// <summary>
        /// Creates a pipe between two given points and returns it. Unlike the void overload, it
        /// sets no comment and does no nudge.
        /// </summary>
        public Pipe DrawRiserPipe(XYZ start, XYZ end, 
            Document document, PipeType pipeType, string paraDiameter, PipingSystemType pipingSystemType)
        {
            Level level = document.ActiveView.GenLevel;
            
            // When the active view has no generating level, the level that BradaDor.GetLevelClose
            // returns for start is used instead.
            if(level ==null)
            { 
                level = BradaDor.GetLevelClose(start, document);
            }

            XYZ Start = start;

            XYZ End = end;

            double d = double.Parse(paraDiameter);
            
            Pipe pipe = document.CreatHYPipe(pipingSystemType, pipeType, level, Start, End, d);

            document.Regenerate();
            return pipe;

        }
        /// <summary>
        /// corrext or modify the exist pipe
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="zStart"></param>
        /// <param name="zEnd"></param>
        /// <param name="document"></param>
        /// <param name="pipeType"></param>
        /// <param name="paraDiameter"></param>
        /// <param name="pipingSystemType"></param>
        /// <param name="lable"></param>
        public void CorrectRiserPipe(Pipe pipe, double zStart, double zEnd, 
            Document document, PipeType pipeType, string paraDiameter, PipingSystemType pipingSystemType, string lable)
        {
            // Keeps the pipe's plan position: X and Y of the first end point are reused and only
            // the heights change, turning the pipe into a vertical run from zStart to zEnd.
            XYZ locationStart = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(0);
            LocationCurve locationCur = pipe.Location as LocationCurve;

            XYZ Start = new XYZ(locationStart.X, locationStart.Y, zStart);
            XYZ End = new XYZ(locationStart.X, locationStart.Y, zEnd);

            Level level = document.ActiveView.GenLevel;
            if (level == null)
            {
                level = BradaDor.GetLevelClose(Start, document);
            }
            
         
            // Assigning a new curve to the LocationCurve reshapes the existing element in place,
            // so its Id stays the same.
            Curve curve = Start.HYGetBound(End);
            locationCur.Curve = curve;
            Parameter para1 = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            // The diameter must be a whole number of millimetres, since int.Parse rejects "50.5".
            // For example, "100" becomes 100 / 304.8 ≈ 0.328 ft, because 304.8 makes the division
            // a double one.
            para1.Set(int.Parse(paraDiameter) / 304.8);
            Parameter para2 = pipe.get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            para2.Set(pipingSystemType.Id) ;
            // The active view's generating level, or the nearest level, becomes the pipe's
            // reference level.
            Parameter para3= pipe.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);//基准
            para3.Set(level.Id);

            Parameter para4 = pipe.get_Parameter(BuiltInParameter.RBS_SYSTEM_COMMENTS_PARAM);
            para4.Set(lable);

            pipe.PipeType = pipeType;
            //生成后移动，否则无法修改系统颜色
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, new XYZ(0.00001, 0.00001, 0.00001));
            // The second move exactly undoes the first, so the pipe ends where the new curve put
            // it.
            ElementTransformUtils.MoveElement(pipe.Document, pipe.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

        }
        /// <summary>
        /// draw a paralled pipe according to a exist pipe
        /// </summary>
        /// <param name="document"></param>
        /// <param name="offset"></param>
        /// <param name="levelOffset"></param>
        /// <param name="pipe"></param>
        /// <param name="pipeType"></param>
        /// <param name="paraDiameter"></param>
        /// <param name="pipingSystemType"></param>
        /// <returns></returns>
        public Pipe DrawParallelPipe(Document document, double offset, string levelOffset, Pipe pipe, PipeType pipeType, string paraDiameter, PipingSystemType pipingSystemType)
        {
            //获取复制的管道起止坐标
            XYZ start = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(0);
            // Both ends are read from the source pipe before copying, so the offset is computed
            // from the original geometry.
            XYZ end = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(1);

            Parameter para3 = pipe.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);//基准
            // The new pipe reuses the source pipe's reference level, and that level's
            // ProjectElevation is the base for the new height.
            Element level = document.GetElementById(para3.AsElementId());
            Level levelCopy = level as Level;

            // Each end is shifted sideways by offset millimetres using the overload without a
            // reference point, which picks the side from the line's direction alone.
            XYZ newParallelStart = getNewParallelPipeXYZ(start, (pipe.Location as LocationCurve).Curve as Line, offset);
            XYZ newParallelEnd = getNewParallelPipeXYZ(end, (pipe.Location as LocationCurve).Curve as Line, offset);

            //创建平行管道
            ICollection<ElementId> copyPipeId = ElementTransformUtils.CopyElement(document, pipe.Id, new XYZ(1, 1, 0));

            //修改平行管道的属性
            Pipe examplePipe = document.GetElementById(copyPipeId.ElementAt(0)) as Pipe;
            // The copy is made by CopyElement with a (1,1,0) shift, and the first returned id is
            // used. Its curve is overwritten below, so that shift leaves no trace.
            LocationCurve examplePipeLocation = examplePipe.Location as LocationCurve;
            XYZ newExampleStart = examplePipeLocation.Curve.GetHYEndPoint(0);
            XYZ newExampleEnd = examplePipeLocation.Curve.GetHYEndPoint(1);

            // Both ends sit at one height: the level's elevation plus levelOffset in feet. For
            // example, levelOffset "3000" over a level at 10 ft gives about 19.843 ft.
            newExampleStart = new XYZ(newParallelStart.X, newParallelStart.Y, levelCopy.ProjectElevation + double.Parse(levelOffset) / 304.8);
            newExampleEnd = new XYZ(newParallelEnd.X, newParallelEnd.Y, levelCopy.ProjectElevation + double.Parse(levelOffset) / 304.8);
            Line l = newExampleStart.HYGetBound(newExampleEnd);
            examplePipeLocation.Curve = l;
            Parameter para1 = examplePipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            // Follows the same whole-millimetre rule as CorrectRiserPipe: int.Parse throws on a
            // decimal string.
            para1.Set(int.Parse(paraDiameter) / 304.8);
            Parameter para2 = examplePipe.get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            para2.Set(pipingSystemType.Id);


            Parameter para4 = examplePipe.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);//基准
            para4.Set(para3.AsElementId());
            Parameter para5 = examplePipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);//偏移
            // The offset parameter gets the same levelOffset in feet that was used for the curve's
            // Z.
            para5.Set(double.Parse(levelOffset) / 304.8);

            examplePipe.PipeType = pipeType;

            // The slope is read from the source pipe, not the copy, so the new pipe follows the
            // original's fall.
            Parameter para7 = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE);
            double slope = para7.AsDouble();

            if (slope != 0)
            {
                // heightChange is the new length × sin(slope). For example, a 20 ft pipe with
                // slope 0.01 rises about 0.2 ft.
                double heightChange = l.GetHYEndPoint(0).DistanceTo(l.GetHYEndPoint(1)) * Math.Sin(slope);
                // The lifted end mirrors the source: if the source's start is higher than or level
                // with its end, the new start is raised; otherwise the new end is.
                if (start.Z >= end.Z)
                {
                    XYZ newStart = new XYZ(newExampleStart.X, newExampleStart.Y, newExampleStart.Z + heightChange);
                    Line newExampleLine = newStart.HYGetBound(newExampleEnd);
                    examplePipeLocation.Curve = newExampleLine;
                }
                else
                {
                    XYZ newEnd = new XYZ(newExampleEnd.X, newExampleEnd.Y, newExampleEnd.Z + heightChange);
                    Line newExampleLine = newExampleStart.HYGetBound(newEnd);
                    examplePipeLocation.Curve = newExampleLine;
                }
            }

            
            // Regenerates before the nudge so that the moves act on the updated curve and
            // parameters.
            document.Regenerate();
            
            //生成后移动，否则无法修改系统颜色
            ElementTransformUtils.MoveElement(examplePipe.Document, examplePipe.Id, new XYZ(1, 1, 1));
            // Moving by (1,1,1) and back leaves the pipe where it was set, but still gives it a
            // move after creation.
            ElementTransformUtils.MoveElement(examplePipe.Document, examplePipe.Id, -1 * new XYZ(1, 1, 1));
            return examplePipe;
        }
        /// <summary>
        /// return newXYZ which is the paralled pipe has moved by the offset (mm) beside the original pipe
        /// </summary>
        /// <param name="oldXYZ"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public XYZ getNewParallelPipeXYZ (XYZ oldXYZ, Line pipe,double offset)
        {
            // Shifts oldXYZ by offset millimetres perpendicular to the line in plan and keeps Z.
            // The side depends only on the line's direction; the caller cannot choose it.
            XYZ newParallelPipeXYZ = null;
            XYZ pipeStart = pipe.GetHYEndPoint(0);
            XYZ pipeEnd = pipe.GetHYEndPoint(1);
            Line newPipe = pipeStart.HYGetBound(pipeEnd);
            // For a line parallel to X, the shift is +offset in Y. For example, offset 304.8 moves
            // (5,2,z) to (5,3,z).
            if (Math.Abs(pipeStart.Y-pipeEnd.Y)<1e-9)
            {
                newParallelPipeXYZ = new XYZ(oldXYZ.X, oldXYZ.Y + offset / 304.8, oldXYZ.Z);
            }
            else if (Math.Abs(pipeStart.X - pipeEnd.X) < 1e-9)
            {
                // For a line parallel to Y, the shift is −offset in X.
                newParallelPipeXYZ = new XYZ(oldXYZ.X - offset / 304.8, oldXYZ.Y, oldXYZ.Z);
            }
            else
            {
                // xChange and yChange are the absolute components of the line's unit direction,
                // scaled by the offset in feet. Swapping them gives a perpendicular step whose
                // length equals the offset.
                double xChange = Math.Abs((pipeEnd.X - pipeStart.X) / newPipe.Length) * (offset / 304.8);
                double yChange = Math.Abs((pipeEnd.Y - pipeStart.Y) / newPipe.Length) * (offset / 304.8);
                // Worked example for negative k: the line (0,0)→(3,−4) gives k = −4/3, xChange 0.6
                // and yChange 0.8 for offset 304.8. The point moves by (+0.8,+0.6), which is
                // perpendicular to (3,−4).
                if (lookForK(pipeStart,pipeEnd)<1e-6)
                {
                    newParallelPipeXYZ = new XYZ(oldXYZ.X + yChange, oldXYZ.Y + xChange, oldXYZ.Z);
                }
                else if (lookForK(pipeStart, pipeEnd) > 1e-6)
                {
                    // For positive k, the line (0,0)→(3,4) moves the point by (−0.8,+0.6), again
                    // one foot perpendicular to the line.
                    newParallelPipeXYZ = new XYZ(oldXYZ.X - yChange, oldXYZ.Y + xChange, oldXYZ.Z);
                }
            }

            // The result stays null when k equals exactly 1e-6, since neither comparison matches.
            return newParallelPipeXYZ;
        }

        /// <summary>
        /// to get an pipe in the document
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Pipe copyPipe(Document document)
        {

            // Returns the first Pipe the collector yields, or null when the document has none.
            FilteredElementCollector Filter = new FilteredElementCollector(document);
            ICollection<Element> collection = Filter.OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)).ToElements();
            Pipe pip = null;
            foreach (Element e in collection)
            {
                if (e != null && e is Pipe)
                {
                    

                    pip = e as Pipe;
                    break;
                }
            }
            return pip;

        }
        /// <summary>
        /// to get the z coordinate according to the level ,the levelName is user's choose,
        /// the level offset is user's input
        /// </summary>
        /// <param name="levelName"></param>
        /// <param name="offset"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static double zCoord(string levelName, double offset, Document document)
        {

            // Looks up a level by exact name and returns its project elevation plus offset /
            // 0.3048. With no match, it returns 0.
            FilteredElementCollector collector = new FilteredElementCollector(document);
            ICollection<Element> collection = collector.OfClass(typeof(Level)).ToElements();
            int j = collection.Count;
            double z_coord = 0;
            // The loop has no break, so when several levels share the name, the last one in
            // collector order wins.
            foreach (Element e in collection)
            {
                if (e != null && e is Level)
                {
                    Level level = e as Level;
                    if (level.Name == levelName)
                    {


                        // Dividing by 0.3048 treats offset as metres: an offset of 3 adds about
                        // 9.843 ft.
                        z_coord = level.ProjectElevation + offset / 0.3048;


                    }

                }
            }
            return z_coord;
        }
        /// <summary>
        /// draw a thwartwise spant according to the user's wishes
        /// </summary>
        /// <param name="document"></param>
        /// <param name="offset"></param>
        /// <param name="levelOffset"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="pipeType"></param>
        /// <param name="paraDiameter"></param>
        /// <param name="pipingSystemType"></param>
        /// <param name="slope"></param>
        /// <param name="pointUser"></param>
        /// <returns></returns>
        public Pipe DrawThwartwisePipe(Document document,double offset,double levelOffset, XYZ start, XYZ end, PipeType pipeType, double paraDiameter, 
            PipingSystemType pipingSystemType,double slope,XYZ pointUser)
        {
            // Builds a new sloped pipe parallel to start–end, shifted by offset millimetres toward
            // the side where pointUser lies.
            Line pipeline = start.HYGetBound(end);
            // The ends are flattened to Z 0 so that the sideways shift happens purely in plan; the
            // height is set afterwards.
            XYZ ltStart = new XYZ( start.X,start.Y, 0);
            XYZ ltEnd = new XYZ(end.X, end.Y, 0);

            Level level = document.ActiveView.GenLevel;
            
            //其实这里就是创建一根最普通的管道
            XYZ newParalleltStart = getNewParallelPipeXYZ(ltStart, pipeline, offset,pointUser);
            XYZ newParalleltEnd = getNewParallelPipeXYZ(ltEnd, pipeline, offset, pointUser);
            XYZ startNew = new XYZ(newParalleltStart.X, newParalleltStart.Y, levelOffset / 304.8);
            XYZ endNew = new XYZ(newParalleltEnd.X, newParalleltEnd.Y, levelOffset / 304.8);
            // Both shifted ends share one Z here, so length is their plan distance.
            double length = startNew.DistanceTo(endNew);
            // slope is a percentage: a 10 ft run at slope 2 gives a rise of 0.2 ft, added to the
            // end point only.
            double height = length * slope / 100;
            // The start height is levelOffset converted to feet, measured from 0 rather than from
            // a level's elevation.
            XYZ startOld = new XYZ(newParalleltStart.X, newParalleltStart.Y, levelOffset / 304.8);
            XYZ endOld = new XYZ(newParalleltEnd.X, newParalleltEnd.Y, levelOffset / 304.8 + height);
            
            // paraDiameter is already a double and goes to CreatHYPipe unchanged; the level comes
            // from the active view.
            Pipe pipeNew = document.CreatHYPipe(pipingSystemType, pipeType, level, startOld, endOld, paraDiameter);

            document.Regenerate();

            return pipeNew;
        }
        /// <summary>
        /// calculate the new coodinates
        /// </summary>
        /// <param name="oldXYZ"></param>
        /// <param name="pipeline"></param>
        /// <param name="offset"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public XYZ getNewParallelPipeXYZ(XYZ oldXYZ, Line pipeline, double offset, XYZ point)
        {
            // Works like the three-argument overload, but the step goes toward the side of point.
            // With a horizontal or vertical line and point exactly on it, the result stays null.
            XYZ newParallelPipeXYZ = null;
            XYZ pipeStart = pipeline.GetHYEndPoint(0);
            XYZ pipeEnd = pipeline.GetHYEndPoint(1);
            Line line = pipeStart.HYGetBound(pipeEnd);
            if (Math.Abs(pipeStart.Y - pipeEnd.Y) < 1e-9)
            {
                // For a horizontal line, a point above gives +Y and a point below gives −Y.
                if (point.Y > pipeStart.Y)
                    newParallelPipeXYZ = new XYZ(oldXYZ.X, oldXYZ.Y + offset / 304.8, oldXYZ.Z);
                else if (point.Y < pipeStart.Y)
                    newParallelPipeXYZ = new XYZ(oldXYZ.X, oldXYZ.Y - offset / 304.8, oldXYZ.Z);
            }
            else if (Math.Abs(pipeStart.X - pipeEnd.X) < 1e-10)
            {
                // For a vertical line, a point to the left gives −X and a point to the right gives
                // +X.
                if (pipeStart.X > point.X)
                    newParallelPipeXYZ = new XYZ(oldXYZ.X - offset / 304.8, oldXYZ.Y, oldXYZ.Z);
                else if (pipeStart.X < point.X)
                    newParallelPipeXYZ = new XYZ(oldXYZ.X + offset / 304.8, oldXYZ.Y, oldXYZ.Z);
            }
            else if (pipeStart.Y != pipeEnd.Y && pipeStart.X != pipeEnd.X)
            {
                double xChange = Math.Abs((pipeEnd.X - pipeStart.X) / line.Length) * (offset / 304.8);
                double yChange = Math.Abs((pipeEnd.Y - pipeStart.Y) / line.Length) * (offset / 304.8);
                // For negative k, a point above the line (isAnotherSite true) gives
                // (+yChange,+xChange), otherwise the opposite step. For example, with the line
                // (0,0)→(3,−4) and point (0,1), the check gives 1 > 0, so the step is (+0.8,+0.6)
                // for offset 304.8.
                if (lookForK(pipeStart, pipeEnd) < 1e-6)
                {
                    if (isAnotherSite(pipeStart, pipeEnd, point))
                        newParallelPipeXYZ = new XYZ(oldXYZ.X + yChange, oldXYZ.Y + xChange, oldXYZ.Z);
                    else
                        newParallelPipeXYZ = new XYZ(oldXYZ.X - yChange, oldXYZ.Y - xChange, oldXYZ.Z);
                }
                else if (lookForK(pipeStart, pipeEnd) > 1e-6)
                {
                    // For positive k, a point above gives (−yChange,+xChange), an up-left step; a
                    // point below gives (+yChange,−xChange).
                    if (isAnotherSite(pipeStart, pipeEnd, point))
                        newParallelPipeXYZ = new XYZ(oldXYZ.X - yChange, oldXYZ.Y + xChange, oldXYZ.Z);
                    else
                        newParallelPipeXYZ = new XYZ(oldXYZ.X + yChange, oldXYZ.Y - xChange, oldXYZ.Z);
                }
            }
            return newParallelPipeXYZ;
        }
        /// <summary>
        /// judge which site the point is self to the pipeline
        /// </summary>
        /// <param name="pipeline">a line via across the two ends of the pipeline</param>
        /// <param name="point">point which is the reference to be judged</param>
        /// <returns></returns>
        public bool judgePointIsAnotherLine(Line pipeline, XYZ point)
        {
            // Returns true when point is above a horizontal line, right of a vertical line, or
            // above a sloped line as judged by isAnotherSite. Points on the line give false.
            bool isTrue = false;

            XYZ pipeStart = pipeline.GetHYEndPoint(0);
            XYZ pipeEnd = pipeline.GetHYEndPoint(1);
            Line line = pipeStart.HYGetBound(pipeEnd);
            if (Math.Abs(pipeStart.Y - pipeEnd.Y) < 1e-6)
            {
                if (point.Y > pipeStart.Y)
                    isTrue = true;
                else if (point.Y < pipeStart.Y)
                    isTrue = false;
            }
            else if (Math.Abs(pipeStart.X - pipeEnd.X) < 1e-7)
            {
                if (pipeStart.X > point.X)
                    isTrue = false;
                else if (pipeStart.X < point.X)
                    isTrue = true;
            }
            else if (pipeStart.Y != pipeEnd.Y && pipeStart.X != pipeEnd.X)
            {
                // Both slope branches make the same isAnotherSite call; k exactly 1e-6 matches
                // neither, and the result stays false.
                if (lookForK(pipeStart, pipeEnd) < 1e-6)
                {
                    isTrue = isAnotherSite(pipeStart, pipeEnd, point);
                }
                else if (lookForK(pipeStart, pipeEnd) > 1e-6)
                {
                    isTrue = isAnotherSite(pipeStart, pipeEnd, point);
                }
            }
            return isTrue;
        }
        /// <summary>
        /// judge which site the point is self to the pipeline
        /// </summary>
        /// <param name="p1">start point of the pipeline</param>
        /// <param name="p2">end point of the pipeline</param>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool isAnotherSite(XYZ p1,XYZ p2, XYZ point)
        {
            bool isTrue = false;

            // Uses the plan line y = p1.Y + k(x − p1.X) and ignores Z.
            double slope = lookForK(p1, p2);

            // A positive residual means the point lies above the line. For example, p1 (0,0), p2
            // (1,1) and point (0,1) give 1 − 0 − 1·0 = 1 > 0, so true; points on the line give
            // false.
            if (point.Y-p1.Y-slope * (point.X-p1.X)>0)
                isTrue = true;

            return isTrue;
        }

        /// <summary>
        /// calculate the slope between two given points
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
            // Returns the plan slope dy/dx. Equal X values divide by zero, which in double
            // arithmetic yields infinity or NaN, so the offset and side helpers handle vertical
            // lines before calling it.
            k = (y2 - y1) / (x2 - x1);
            return k;
        }

        /// <summary>
        /// to get a pipe in a document
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private Pipe CopyPipe(Document document)
        {
            // Returns the first pipe with zero slope whose system classification is not shown as
            // 未定义, or null if there is none.
            ICollection<Element> collection = HYElementFilter.GetElementByClass(typeof(Pipe), document);
            Pipe pip = null;
            foreach (Element e in collection)
            {
                if (e != null && e is Pipe)
                {
                    // The slope test compares the double's ToString with "0", so only a value that
                    // formats as 0 passes; 0.001 is rejected.
                    if ((e as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble().ToString()
                        == "0" && (e as Pipe).get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM).AsValueString()
                        != "未定义")
                    {
                        pip = e as Pipe;
                        break;
                    }
                }
            }
            return pip;
        }
    }
}
