/*
 * Holds one wall type's values for thickness setting: name, its K value, a standard K value and a
 * thickness, all as plain get/set properties.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 设置墙厚用到的类
    /// </summary>
    public class SetWallThick
    {
        /// <summary>
        /// 墙类型
        /// </summary>
        private string wallName;
        /// <summary>
        /// 墙K值
        /// </summary>
        private double wallKValue;
        /// <summary>
        /// 标准K值
        /// </summary>
        private double standardKValue;
        /// <summary>
        /// 墙的厚度
        /// </summary>
        private double thickness;
        /// <summary>
        /// No K value or thickness is checked or derived here. The two K values are simply stored
        /// side by side.
        /// </summary>
        public string WallName { get => wallName; set => wallName = value; }
        public double WallKValue { get => wallKValue; set => wallKValue = value; }
        public double StandardKValue { get => standardKValue; set => standardKValue = value; }
        /// <summary>
        /// Thickness is a double here, unlike the integer layer thickness in HeatRatio.
        /// </summary>
        public double Thickness { get => thickness; set => thickness = value; }
    }
}
