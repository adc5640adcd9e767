namespace WelviVio.MEP
{
    /// <summary>
    /// 管件位置
    /// </summary>
    public enum HYBranchPlace
    {
        /// <summary>
        /// Default value is Main, being the first member at zero.
        /// </summary>
        Main,//主管
        Side,//支管
        SideSide,//支干管
    }
}
