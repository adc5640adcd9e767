/*
 * Fitting-adding mode: manual, automatic in the active view, or whole model.
 */
namespace WelviVio.MEP
{
    /// <summary>
    /// 添加管件的方式
    /// </summary>
    public enum AddManner
    {
        ManualAdd,
        ActiveViewAutoAdd,
        AllModelAutoAdd
    }
}
