using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// 单位换算：Std 为 Revit API 内部单位（英尺、英尺/秒、立方英尺/秒），Internal 为程序计算单位（米、米/秒、立方米/小时、帕）
    /// </summary>
    public static class UnitConvert
    {
        private const double FeetToMeter = 0.3048;

        /// <summary>
        /// 米 → 英尺
        /// </summary>
        public static double LengthToStd(double meters)
        {
            return meters / FeetToMeter;
        }

        /// <summary>
        /// 英尺 → 米
        /// </summary>
        public static double LengthToInternal(double feet)
        {
            return feet * FeetToMeter;
        }

        /// <summary>
        /// 米/秒 → 英尺/秒
        /// </summary>
        public static double VelocityToStd(double metersPerSecond)
        {
            return metersPerSecond / FeetToMeter;
        }

        /// <summary>
        /// 英尺/秒 → 米/秒
        /// </summary>
        public static double VelocityToInternal(double feetPerSecond)
        {
            return feetPerSecond * FeetToMeter;
        }

        /// <summary>
        /// 立方米/小时 → 立方英尺/秒
        /// </summary>
        public static double FlowToStd(double cubicMetersPerHour)
        {
            return cubicMetersPerHour / 3600 / (FeetToMeter * FeetToMeter * FeetToMeter);
        }

        /// <summary>
        /// 立方英尺/秒 → 立方米/小时
        /// </summary>
        public static double FlowToInternal(double cubicFeetPerSecond)
        {
            return cubicFeetPerSecond * 3600 * (FeetToMeter * FeetToMeter * FeetToMeter);
        }

        /// <summary>
        /// Revit 内部压力单位（千克/(英尺·秒²)）→ 帕
        /// </summary>
        public static double PressureToInternal(double value)
        {
            return value / FeetToMeter;
        }

        /// <summary>
        /// 按显示单位换算为 Revit API 内部单位
        /// </summary>
        public static double CovertToAPI(double value, DisplayUnitType displayUnitType)
        {
            return UnitUtils.ConvertToInternalUnits(value, displayUnitType);
        }
    }
}
