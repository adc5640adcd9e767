/*
 * Revit command that opens FormStatistics modally for the running UIApplication. Closing the form
 * or cancelling a pick returns Succeeded; any other exception returns Failed without a message.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Belrovik.UI;
using System;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdStatistics : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            UIApplication app = cmdData.Application;

            try
            {
                FormStatistics formStatistics = new FormStatistics(app);
                // The dialog's result is not read.
                formStatistics.ShowDialog();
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
