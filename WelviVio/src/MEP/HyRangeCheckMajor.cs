namespace WelviVio.MEP
{
    /// <summary>
    /// 判定范围类型
    /// </summary>
    public enum HyRangeCheckMajor
    {
        /// <summary>
        /// Default value is HyGPS, being the first member at zero.
        /// </summary>
        HyGPS,
        HyDQ
    }
    /// <summary>
    /// Implementers expose the duct they are attached to, which IUpdateByHost relies on to resize.
    /// </summary>
    public  interface IHasHostTube
    {
        /// <summary>
        /// 获取绑定的风管
        /// </summary>
        HYTube GetHostTube();


    }
    /// <summary>
    /// 根据风管更新自己的截面
    /// </summary>
    public interface IUpdateByHost
    {
        /// <summary>
        /// 根据风管更新自己的截面
        /// </summary>
        void UpdateSize();
    }
}
