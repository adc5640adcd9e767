/*
 * Builds Revit Line objects from two points: a bound segment between them, or an unbound line
 * through the start point that points from the start point toward the end point.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace WelviVio.Revit.RevitExtension
{
    public static class HYLineEx
    {

        /// <summary>
        /// 返回有界直线
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static Line HYGetBound(this XYZ startPoint, XYZ endPoint)
        {
            Line line = null;
            line = Line.CreateBound(startPoint, endPoint);
            return line;
        }
        /// <summary>
        /// 返回无界直线
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static Line HYGetUnBound(XYZ startPoint, XYZ endPoint)
        {
            Line line = null;
            // The direction is endPoint minus startPoint, so (1,0,0) to (4,0,0) gives a line
            // through (1,0,0) with direction (3,0,0).
            line = Line.CreateUnbound(startPoint, endPoint - startPoint);
            return line;
        }









    }
}
