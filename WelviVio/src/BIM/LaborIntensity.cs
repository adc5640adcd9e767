
/*
 * Five labor intensity levels, valued 0 to 4, lightest first.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 劳动强度
    /// </summary>
    public enum LaborIntensity
    {
        静坐,
        极轻劳动,
        轻度劳动,
        中度劳动,
        重度劳动,
    }
}
