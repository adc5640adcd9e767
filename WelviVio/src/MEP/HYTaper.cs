namespace WelviVio.MEP {
    /// <summary>
    /// 渐扩管喉口软管
    /// </summary>
    public class HYTaper {
    }
}
