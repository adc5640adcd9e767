namespace WelviVio.Revit
{
    /// <summary>
    /// 卫生器具模型参数枚举
    /// </summary>
    public enum SanitaryPara
    {
        /// <summary>
        /// 器具
        /// </summary>
        SanitaryType,

        /// <summary>
        /// 热点
        /// </summary>
        HotPointVector,

        /// <summary>
        /// 冷点
        /// </summary>
        ColdPointVector,

        /// <summary>
        /// 偏移
        /// </summary>
        PointOffset,

        /// <summary>
        /// 冷点偏移
        /// </summary>
        ColdOffset,

        /// <summary>
        /// 热点偏移
        /// </summary>
        HotOffset,

        /// <summary>
        /// 存水弯
        /// </summary>
        Trap,

        /// <summary>
        /// 排水当量
        /// </summary>
        DrainEquivalent,

        /// <summary>
        /// 排水流量
        /// </summary>
        DrainFlow,

        /// <summary>
        /// 用水当量
        /// </summary>
        FeedEquivalent,

        /// <summary>
        /// 用水流量
        /// </summary>
        FeedFlow,

        /// <summary>
        /// 冷水角度
        /// </summary>
        ColdAngle,

        /// <summary>
        /// 热水角度
        /// </summary>
        HotAngle,

        /// <summary>
        /// 简短名称
        /// </summary>
        ShortName,

        /// <summary>
        /// 同平面单选
        /// </summary>
        fieldNew,

        /// <summary>
        /// 图例符号类型名称
        /// </summary>
        TerminalLegendName,
    }
}
