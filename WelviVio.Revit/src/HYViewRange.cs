using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Floor position plus a height for a view range. A new instance starts as NoDefFloor with
    /// height 0.
    /// </summary>
    public class HYViewRange
    {
        public FloorMark floorM = FloorMark.NoDefFloor;

        public double height = 0;

        /// <summary>
        /// NoDefFloor is last, so casting the value to int gives 3; do not reorder the members if
        /// these values are stored as numbers.
        /// </summary>
        public enum FloorMark
        {
            /// <summary>
            /// 中间层
            /// </summary>
            MidFloor,
            /// <summary>
            /// 顶部层
            /// </summary>
            TopFloor,
            /// <summary>
            /// 底层
            /// </summary>
            ButtonFloor,
            /// <summary>
            /// 未定义层
            /// </summary>
            NoDefFloor
        };
    }
}
