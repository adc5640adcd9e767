/*
 * Holds one enum of ushort check-type numbers, 1001 to 1004, so code can name these check types
 * instead of writing the bare numbers.
 */
namespace Belrovik.UI.Utils
{
    public static class CONSTANTS
    {
        /// <summary>
        /// 通用检查类型编号：带“设置”按钮的检查类型（CheckItem.xml 中 TypeSetting="1"）。
        /// 现有的检查类型（1050-1058）都不在其中。
        /// </summary>
        public enum CommonRevitCheckTypeIndex : ushort
        {
            CommonCheckStructureSemanticId = 1001,
            CommonCheckCodeStandardId = 1002,
            CommonCheckCrossProfessionId = 1003,
            CommonCheckDataStandardId = 1004,
        }
    }
}
