/*
 * Extension helpers over Revit Rebar for shape-driven bars. Setting the shape, reading driving
 * curves and the normal, and setting a number-with-spacing layout all go through the bar's
 * shape-driven accessor. The shape id and the centerline curves are read from the Rebar itself.
 * Each method passes its arguments straight through with no checks of its own.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
namespace WelviVio.Revit.Structure
{
    /// <summary>
    /// Rebar扩展类
    /// </summary>
    public static class RebarEX
    {
        /// <summary>
        /// 设置钢筋的RebarShape类型
        /// </summary>
        /// <param name="rebar"></param>
        /// <param name="shapeId"></param>
        public static void SetRebarShapeId( this Rebar rebar,ElementId shapeId)
        {
            // The shape is written through the accessor, while GetRebarShapeId reads it from the
            // Rebar directly.
            rebar.GetShapeDrivenAccessor().SetRebarShapeId(shapeId);
        }
        /// <summary>
        /// 获取钢筋的RebarShape类型
        /// </summary> 
        /// <param name="rebar"></param>
        public static ElementId GetRebarShapeId(this Rebar rebar)
        {
            return rebar.GetShapeId();
        }
        /// <summary>
        /// 获取参照线列表
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.IList<Autodesk.Revit.DB.Curve> GetRebarLstCv(this Rebar rebar)
        {
            // Returns the driving curves from the accessor; the overload below takes the bar as a
            // plain parameter and returns centerline curves instead.
            return rebar.GetShapeDrivenAccessor().ComputeDrivingCurves();
        }
        /// <summary>
        /// 获取钢筋的中心线转成的模型线集合
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.IList<Autodesk.Revit.DB.Curve> GetRebarLstCv(Rebar rebar,bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
        {
          // barPositionIndex picks which bar of the set to read, and the flags decide whether
          // hooks and bend radii are left out of the curves.
          return  rebar.GetCenterlineCurves(adjustForSelfIntersection, suppressHooks, suppressBendRadius, multiplanarOption, barPositionIndex);
        }

        /// <summary>
        /// 返回钢筋的法线
        /// </summary>
        public static XYZ GetRebarNormal(this Rebar rebar)
        {
            // The normal is taken from the shape-driven accessor, the same source as the driving
            // curves.
            return rebar.GetShapeDrivenAccessor().Normal;
        }

        /// <summary>
        /// 设置钢筋排列沿数量及间距,特别适合长度间距较小的排列
        /// </summary> 
        public static void SetRebarLayoutAsNumberWithSpacing(Rebar rebar, int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            // Count and spacing are both fixed here, so the span follows from them: 5 bars at
            // spacing 0.5 give 4 gaps, which is 2.0 from the first position to the last.
            rebar.GetShapeDrivenAccessor().SetLayoutAsNumberWithSpacing(numberOfBarPositions, spacing, barsOnNormalSide, includeFirstBar, includeLastBar);
        }


    }
}
