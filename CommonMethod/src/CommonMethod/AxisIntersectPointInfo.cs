/*
 * Holds one grid intersection: the point, its parameter along the axis, and the names of grids
 * that are collinear there. It also orders such records by parameter with a 1e-6 tolerance.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NSGeometry;

namespace CommonMethod
{
    /// <summary>
    /// 交点信息
    /// </summary>
    public class AxisIntersectPointInfo
    {
        /// <summary>
        /// 交点
        /// </summary>
        public XYZ pt;

        /// <summary>
        /// 交点在轴线的参数
        /// </summary>
        public double param;

        /// <summary>
        /// 共线轴线
        /// </summary>
        public List<string > m_lstGridName;

        public AxisIntersectPointInfo()
        {
            m_lstGridName = new List<string>();
            param = 0;
            pt = XYZ.Zero;
        }
        
    }

    public class AxisIntersectPointInfoComparer : System.Collections.Generic.IComparer<AxisIntersectPointInfo>
    {
        int System.Collections.Generic.IComparer<AxisIntersectPointInfo>.Compare(AxisIntersectPointInfo first, AxisIntersectPointInfo second)
        {
            // Parameters within 1e-6 of each other count as equal, so 2.0000004 against 2.0 gives
            // 0 and a sort may leave such entries in either order.
            if (System.Math.Abs(first.param - second.param) <= 1e-06) return 0;
            return (first.param > second.param) ? 1 : -1;
        }
    }
}
