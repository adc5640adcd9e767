namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 检查类型与检查项的组合键
    /// </summary>
    public static class StringJoinUntil
    {
        /// <summary>
        /// "类型ID:检查项ID", e.g. 1056 and 2 give "1056:2", whether the ids come as numbers or as text.
        /// </summary>
        public static string GetSubJoinString(object typeId, object itemId)
        {
            return typeId + ":" + itemId;
        }
    }
}
