namespace WelviVio.MEP
{
    /// <summary>
    /// Invalid is -1 so that a default of zero means Round; test for Invalid explicitly rather than
    /// relying on default.
    /// </summary>
    public enum HYTubeShape
    {
        /// <summary>
        /// 无效
        /// </summary>
        [HYTubeShapeDescription("无效")]
        Invalid=-1,
        /// <summary>
        /// 圆形
        /// </summary>
        [HYTubeShapeDescription("圆形")]
        Round = 0,
        /// <summary>
        /// 矩形
        /// </summary>
        [HYTubeShapeDescription("矩形")]
        Rectangular = 1,
        /// <summary>
        /// 扁圆
        /// </summary>
        [HYTubeShapeDescription("扁圆")]
        Oval = 2,
    }



}
