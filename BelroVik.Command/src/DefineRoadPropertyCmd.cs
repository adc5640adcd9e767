/*
 * Revit command that assigns property sets to road model groups one after another. It first checks
 * the same two project settings as the centre-line command. In the loop, the user picks a group
 * allowed by NoRoadCenterLineGroupFilter, any data already stored on it is loaded, and
 * FormRoadModelProerty edits it. An OK result stores the form's Properties in a committed
 * transaction; any other result skips the element and asks for the next pick. Cancelling a pick
 * ends the command with Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Belrovik.UI;
using WelviVio.Controls;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class DefineRoadPropertyCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            //获取revit相关文档对象
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;

            // A blank value stops the command before any pick is made.
            string bjsxName = AxisDataHelper.GetProjectInfoBjsx(doc);
            if (string.IsNullOrWhiteSpace(bjsxName))
            {
                HYMessageBox.Information("没有进行报建设置，请先报建设置！");
                return Result.Cancelled;
            }

            List<string> listRoadName = AxisDataHelper.GetProjectInfoRoadName(doc);
            // Both null and an empty list stop the command before any pick.
            if (listRoadName == null || listRoadName.Count < 1)
            {
                HYMessageBox.Information("没有设置项目信息，请先设置项目信息！");
                return Result.Cancelled;
            }
            
            try
            {
                while (true)
                {
                    Reference elemRef = cmdData.Application.ActiveUIDocument.Selection.PickObject(ObjectType.Element, new NoRoadCenterLineGroupFilter(), "请选择要定义属性的道路模型组");
                    // The element is looked up by the reference's ElementId.
                    Element element = doc.GetElement(elemRef.ElementId);

                    CommonModelSchemaManager manager = new CommonModelSchemaManager();
                    // This flag decides whether existing values are loaded and is passed to the
                    // form as its edit flag.
                    bool bHaveData = manager.CheckIsHaveNumData(element);

                    //已有信息
                    Dictionary<string, string> Properties = new Dictionary<string, string>();

                    if (bHaveData)
                    {
                        // When the element has no data, the form receives an empty dictionary.
                        Properties = manager.GetData(element);
                    }

                    //显示窗口，制作属性集
                    var frmProperty = new FormRoadModelProerty(bjsxName, listRoadName, bHaveData, Properties);
                    // Any result other than OK leaves the element's data untouched and returns to
                    // picking.
                    if (frmProperty.ShowDialog() != DialogResult.OK)
                    {
                        continue;
                    }

                    using (Transaction trans = new Transaction(doc, "设置模型参数"))
                    {
                        trans.Start();
                        // CancelDefineRoadPropertyCmd only removes data whose "数据类型" is "道路模型属性",
                        // so that entry must be in Properties for the data to be removable there.
                        manager.StoreData(element, frmProperty.Properties);
                        trans.Commit();
                        HYMessageBox.Show("设置属性成功");
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                return Result.Failed;
            }
            // Reached only when the user cancels a pick.
            return Result.Succeeded;
        }
    }
}
