/*
 * Value types an exported property can take: flag, text, integer or real.
 */
namespace EvdeLio
{
    /// <summary>
    /// 导出属性的值类型
    /// </summary>
    public enum PropType
    {
        Bool,
        String,
        Int32,
        Double
    }
}
