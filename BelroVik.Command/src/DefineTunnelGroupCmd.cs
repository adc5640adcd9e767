/*
 * Revit command that marks each picked model group by storing a one-entry dictionary, "数据类型" =
 * "廊体", through CommonModelSchemaManager. Picks repeat, each stored in its own transaction, until
 * the user cancels, which returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using BelroVik.Utility;
using System;
using System.Collections.Generic;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class DefineTunnelGroupCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            //获取revit相关文档对象
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
            try
            {
                while (true)
                {
                    //定义要定义的模型
                    Reference elemRef = uiDoc.Selection.PickObject(ObjectType.Element, new GroupFilter(), "请选择一个郎体模型组");
                    // as Group yields null for any element that is not a Group.
                    Group element = doc.GetElement(elemRef) as Group;

                    CommonModelSchemaManager manager = new CommonModelSchemaManager();

                    // A new dictionary is built per pick and holds only the data-type entry.
                    Dictionary<string, string> dicValue = new Dictionary<string, string>();
                    dicValue.Add("数据类型", "廊体");

                    using (Transaction trans = new Transaction(doc, "定义廊体"))
                    {
                        trans.Start();
                        // Written without first checking for existing data on the group.
                        manager.StoreData(element, dicValue);
                        trans.Commit();
                        HYMessageBox.Show("定义廊体成功");
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                // Exceptions other than pick cancellation return Failed without a message.
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
