/*
 * Revit command that opens FormModelQC as a modal dialog for the running application, passing 1 as
 * its second argument. Exceptions other than pick cancellation are shown in a WinForms message box
 * and return Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Belrovik.UI;
using System;
using System.Windows.Forms;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdRoadModelCheck : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            UIApplication app = cmdData.Application;
            Document doc = app.ActiveUIDocument.Document;
            try
            {
                FormModelQC formModelQC = new FormModelQC(app, 1);
                // ShowDialog blocks until the form closes. Its DialogResult is not read, so the
                // command succeeds however the form is closed.
                formModelQC.ShowDialog();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
