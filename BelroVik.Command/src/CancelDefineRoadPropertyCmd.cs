/*
 * Revit command that removes the road-model property data stored on picked elements through
 * CommonModelSchemaManager. It only deletes when the stored "数据类型" value is "道路模型属性". The loop has
 * no exit of its own: cancelling a pick throws OperationCanceledException, which is caught so the
 * command returns Succeeded, while any other exception returns Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using BelroVik.Utility;
using System;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CancelDefineRoadPropertyCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            //获取revit相关文档对象
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            
            // One manager instance serves every pick in the loop.
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            try
            {
                while (true)
                {
                    //定义要删除的模型
                    Reference elemRef = cmdData.Application.ActiveUIDocument.Selection.PickObject(ObjectType.Element, "请选择要取消定义属性的模型或模型组");
                    Element element = doc.GetElement(elemRef);

                    // Only data whose "数据类型" equals "道路模型属性" is deleted. Elements without data,
                    // or without the key, get the "not defined" message.
                    string dataType;
                    if (!manager.CheckIsHaveNumData(element) || !manager.GetData(element).TryGetValue("数据类型", out dataType) || dataType != "道路模型属性")
                    {
                        HYMessageBox.Information("选中的模型没有定义相关道路属性！");
                        continue;
                    }

                    // Each element gets its own transaction, so deletions already committed stay
                    // even if a later pick throws.
                    using (Transaction trans = new Transaction(doc, "删除模型参数"))
                    {
                        trans.Start();
                        manager.DeleteData(element);
                        trans.Commit();
                        HYMessageBox.Show("删除成功");
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (System.Exception ex)
            {
                // The exception text is not passed to message or shown to the user.
                return Result.Failed;
            }

            // Reached after the user cancels a pick, which is the normal way out of the loop.
            return Result.Succeeded;
        }
    }
}
