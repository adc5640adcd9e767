/*
 * External command that runs a piping system search by type on the active document and saves the
 * result. It reports success or the search's error text in a message box and returns the matching
 * Result.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using WelviVio.Controls;

namespace WelviVio.Revit
{
    /// <summary>
    /// 管路搜索
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public class SystemSearchCmd : IExternalCommand
    {
        /// <summary>
        /// Save is attempted only after Run succeeds. If either step fails, ErrorMessage is shown
        /// and Failed is returned.
        /// </summary>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData cmdData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            SearchSystem searchPiping = new SearchSystem(uidoc, SearchSystemFilter.ByType);
            if (!searchPiping.Run(""))
            {
                HYMessageBox.Show(searchPiping.ErrorMessage);
                return Result.Failed;
            }

            if (searchPiping.Save())
            {
                HYMessageBox.Show("保存文件成功!");
                return Result.Succeeded;
            }
            else
            {
                HYMessageBox.Show(searchPiping.ErrorMessage);
                return Result.Failed;
            }
        }
    }

}
