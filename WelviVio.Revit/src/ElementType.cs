namespace WelviVio.Revit
{
    /// <summary>
    /// 元素类型
    /// </summary>
    public enum ElementType
    {
        /// <summary>
        /// 风管
        /// </summary>
        Duct,

        /// <summary>
        /// 管道
        /// </summary>
        Pipe,

        /// <summary>
        /// 族实例
        /// </summary>
        FamilyInstance,

        /// <summary>
        /// 软风管
        /// </summary>
        FlexDuct,

        /// <summary>
        /// 软管道
        /// </summary>
        FlexPipe,

        /// <summary>
        /// 未知
        /// </summary>
        Unknown,

        /// <summary>
        /// 设备
        /// </summary>
        Equiment,

        /// <summary>
        /// 风口
        /// </summary>
        AirTerminal,

        /// <summary>
        /// 喷头
        /// </summary>
        Sprinklers,

        //导线
        Wire,

        //线管
        Conduit,

        //桥架
        CableTray
    }
}
