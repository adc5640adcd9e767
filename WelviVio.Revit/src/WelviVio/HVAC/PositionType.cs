namespace WelviVio.HVAC
{
    /// <summary>
    /// 位置类型
    /// </summary>
    public enum PositionType
    {
        /// <summary>
        /// 起点连接件
        /// </summary>
        StartNode,

        /// <summary>
        /// 终点连接件
        /// </summary>
        EndNode,

        /// <summary>
        /// 其他位置点
        /// </summary>
        OtherPoint,
    }
}
