namespace WelviVio.LIB
{
    /// <summary>
    /// 数值换算
    /// </summary>
    public static class NumbericTools
    {
        /// <summary>
        /// 毫米换算为英尺（Revit内部长度单位）：1 ft = 304.8 mm
        /// </summary>
        /// <param name="mm">毫米</param>
        /// <returns>英尺</returns>
        public static double mmToFeet(double mm)
        {
            return mm / 304.8;
        }
    }
}
