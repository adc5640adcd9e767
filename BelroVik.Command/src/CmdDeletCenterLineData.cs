/*
 * Revit command that deletes the stored data of road centre-line groups, picked one at a time
 * through RoadCenterLineGroupFilter. A group is only cleared when its data contains a "中心线类型" key.
 * Other groups get an information box and the loop asks again. Each deletion commits in its own
 * transaction; cancelling a pick ends the loop with Succeeded.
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
    /// <summary>
    /// 删除道路中心线的数据
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdDeletCenterLineData : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            //获取revit相关文档对象
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            // A single manager instance is reused for all picks.
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            try
            {
                while (true)
                {
                    //定义要删除的模型
                    Reference elemRef = cmdData.Application.ActiveUIDocument.Selection.PickObject(ObjectType.Element, new RoadCenterLineGroupFilter(), "请选择要删除数据的道路中心线模型组");
                    // The pick filter limits what can be chosen; the data check below still
                    // decides whether anything is deleted.
                    Element element = doc.GetElement(elemRef);

                    // Groups without data, or without the "中心线类型" key, get the "not defined" message.
                    if (!(manager.CheckIsHaveNumData(element) && manager.GetData(element).ContainsKey("中心线类型")))
                    {
                        HYMessageBox.Information("选中的中心线模型组没有定义数据！");
                        continue;
                    }

                    // One transaction per group, so earlier deletions survive a later failure.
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
                // Any exception other than pick cancellation ends the command as Failed without a
                // message.
                return Result.Failed;
            }

            // Reached only when the user cancels a pick.
            return Result.Succeeded;
        }
    }
}
