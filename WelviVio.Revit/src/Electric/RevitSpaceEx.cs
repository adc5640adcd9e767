/*
 * Reports whether a space has boundary loops by calling GetBoundarySegments with default
 * SpatialElementBoundaryOptions, and treats a null or empty result as having no boundary.
 */
namespace WelviVio.Revit.Electric
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;

    /// <summary>
    /// 空间扩展
    /// </summary>
    public static class RevitSpaceEx
    {
        /// <summary>
        /// 判断空间是否有边界段
        /// </summary>
        /// <param name="revitSpace"></param>
        /// <returns></returns>
        public static bool IsHasBoundary(this Space revitSpace)
        {
            var lstLoop = revitSpace.GetBoundarySegments(new SpatialElementBoundaryOptions());

            return lstLoop != null && lstLoop.Count > 0;
        }
    }
}
