/*
 * Revit command that lets the user pick radius tags one after another through RadiusTagFilter. It
 * deletes whatever data CommonModelSchemaManager holds on each tag. Each deletion commits on its
 * own, and cancelling a pick returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using BelroVik.Utility;
using System;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdDeleteRadiusTagProperty : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            Selection sel = uiDoc.Selection;

            // A single manager instance is reused across the whole pick loop.
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            try
            {
                while (true)
                {
                    // Only elements accepted by RadiusTagFilter can be picked.
                    Reference elemRef = sel.PickObject(ObjectType.Element, new RadiusTagFilter(), "请选择一个半径标注");
                    Element element = doc.GetElement(elemRef);

                    // Any stored data counts here; its keys are not inspected before it is
                    // deleted.
                    if (manager.CheckIsHaveNumData(element))
                    {
                        using (Transaction trans = new Transaction(doc, "删除模型参数"))
                        {
                            trans.Start();
                            manager.DeleteData(element);
                            trans.Commit();
                            HYMessageBox.Show("删除成功");
                        }
                    }
                    else
                    {
                        // A tag without data only gets this notice, and the loop continues with
                        // the next pick.
                        HYMessageBox.Show("该半径标注没有定义数据");
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                return Result.Failed;
            }
            // Reached after the user cancels picking.
            return Result.Succeeded;
        }
    }
}
