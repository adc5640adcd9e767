/*
 * Revit command that shows a TestExportForm without blocking, runs the form's Operate method, then
 * reports completion in a message box.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using System;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdPipeModelCheck : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {

            Document doc = cmdData.Application.ActiveUIDocument.Document;

            try
            {
                TestExportForm testExportForm = new TestExportForm();
                testExportForm.Show();

                // DoEvents pumps pending window messages so the newly shown form can paint before
                // Operate runs on this same thread.
                System.Windows.Forms.Application.DoEvents();

                // Runs synchronously, so the completion box appears only after Operate returns.
                testExportForm.Operate();

                HYMessageBox.Show("导出完成");
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
