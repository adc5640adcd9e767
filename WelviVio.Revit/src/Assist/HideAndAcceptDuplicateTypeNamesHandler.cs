/*
 * When copied elements bring type names that already exist in the target document, Revit is told
 * without prompting to keep the destination document's types.
 */
using Autodesk.Revit.DB;

namespace Assist
{
    /// <summary>
    /// 复制图元时类型重名：不提示，使用目标文档中的类型
    /// </summary>
    public class HideAndAcceptDuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
    {
        public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
        {
            return DuplicateTypeAction.UseDestinationTypes;
        }
    }
}
