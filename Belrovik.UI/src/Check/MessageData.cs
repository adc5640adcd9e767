namespace Belrovik.UI.Check
{
    /// <summary>
    /// Carries progress state for one check to the main form.
    /// </summary>
    public struct MessageData
    {
        public int TypeId; //message do for
        public int ItemId;//当前检查所在子分类
        public int sunNum; //检查项总数
        public bool StopChecking; //终止检查
    }
}
