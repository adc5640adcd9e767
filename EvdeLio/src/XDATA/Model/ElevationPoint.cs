/*
 * Stores a point as plane coordinates x, y plus elevation z, and measures the horizontal distance
 * between two points.
 */
using System;

namespace EvdeLio.XDATA.Model
{
    /// <summary>
    /// 高程点：平面坐标 x、y 与高程 z（值类型，复制后可单独修改）
    /// </summary>
    public struct ElevationPoint
    {
        public double x;
        public double y;
        public double z;

        /// <summary>
        /// 平面（xy）距离，不计高程
        /// </summary>
        public double xyPlaneDistanceTo(ElevationPoint other)
        {
            double dx = x - other.x, dy = y - other.y;
            // For example, (0,0) to (3,4) gives 5, whatever the z values are.
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
