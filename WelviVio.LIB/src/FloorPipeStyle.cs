namespace WelviVio.LIB
{
    /// <summary>
    /// 地暖盘管布置方式
    /// </summary>
    public enum FloorPipeStyle
    {
        /// <summary>
        /// 平行型（北向）
        /// </summary>
        ParallelNorth,
        /// <summary>
        /// 平行型（南向）
        /// </summary>
        ParallelSouth,
        /// <summary>
        /// 往复型（东向）
        /// </summary>
        ZigzagEast,
        /// <summary>
        /// 往复型（西向）
        /// </summary>
        ZigzagWest,
        /// <summary>
        /// 回折型（蛇形）
        /// </summary>
        Serpentine
    }
}
