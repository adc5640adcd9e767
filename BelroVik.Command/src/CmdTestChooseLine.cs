/*
 * Revit command with the same body as CmdPipeModelCheck. It shows TestExportForm without blocking,
 * lets it paint, runs its Operate method, then announces completion.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using System;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdTestChooseLine : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;

            try
            {
                TestExportForm testExportForm = new TestExportForm();
                testExportForm.Show();

                // Pumps pending window messages so the form is drawn before the blocking Operate
                // call.
                System.Windows.Forms.Application.DoEvents();

                // Any exception other than cancellation from Operate returns Failed without a
                // message.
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
