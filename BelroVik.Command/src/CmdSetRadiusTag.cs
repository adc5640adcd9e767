/*
 * Revit command that attaches a property set to a radius tag that has none yet. It first checks a
 * project value read through AxisDataHelper. The user then picks the radius tag and an
 * intersection tag, and the intersection's integer id and the project road names go to
 * FormRadiusTag. On OK, the form's dicData is stored on the radius tag in one transaction. Abort
 * means re-pick the intersection, which ChooseInterTag handles with the same form instance.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Belrovik.UI;
using WelviVio.Controls;
using WelviVio.Revit;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelroVik.Command
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdSetRadiusTag : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;

            // This value is only checked for being blank; it is not passed on.
            string bjsxName = AxisDataHelper.GetProjectInfoBjsx(doc);
            if (string.IsNullOrWhiteSpace(bjsxName))
            {
                HYMessageBox.Information("没有设置项目信息，请先设置项目信息！");
                return Result.Cancelled;
            }

            // This list gets no count check here and goes straight to the form.
            List<string> listRoadName = AxisDataHelper.GetProjectInfoRoadName(doc);

            try
            {
                Selection sel = uiDoc.Selection;

                // Only elements accepted by RadiusTagFilter can be picked.
                Reference radiussRef = sel.PickObject(ObjectType.Element, new RadiusTagFilter(), "请选择要增加属性的半径标注");
                Element radiusTag = doc.GetElementByRef(radiussRef);
                CommonModelSchemaManager manager = new CommonModelSchemaManager();
                // A tag that already carries any data is refused with Failed rather than edited.
                if (manager.CheckIsHaveNumData(radiusTag))
                {
                    HYMessageBox.Show("选择的半径标注已经增加过属性了");
                    return Result.Failed;
                }

                Reference interRef = sel.PickObject(ObjectType.Element, new IntersectionTagFilter(), "请选择半径标注需要关联的交叉口");
                Element interEle = doc.GetElementByRef(interRef);
                // The integer id becomes a string; for example, element id 12345 is passed as
                // "12345".
                string interId = interEle.Id.IntegerValue.ToString();

                var dlg = new Belrovik.UI.FormRadiusTag(interId, listRoadName);
                var result = dlg.ShowDialog();
                // OK stores the data, Cancel returns Failed, and Abort starts the re-pick
                // recursion; any other result falls through to Succeeded.
                if (result == DialogResult.OK)
                {
                    using (Transaction trans = new Transaction(doc, "设置模型参数"))
                    {
                        trans.Start();
                        manager.StoreData(radiusTag, dlg.dicData);
                        trans.Commit();
                        HYMessageBox.Show("增加半径标注属性成功");
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    return Result.Failed;
                }
                else if(result == DialogResult.Abort)
                {
                    //递归
                    return ChooseInterTag(dlg, uiDoc, doc, radiusTag, manager);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                // Exceptions other than pick cancellation, including those from ChooseInterTag,
                // end here as Failed.
                return Result.Failed;
            }
            return Result.Succeeded;
        }
        /// <summary>
        /// Each Abort leads to one more intersection pick and one more level of recursion. OK
        /// stores the data and returns Succeeded, Abort recurses, and any other result returns
        /// Cancelled. A cancelled pick throws out of this method and is caught in Execute, which
        /// then returns Succeeded.
        /// </summary>
        private Result ChooseInterTag(FormRadiusTag dlg, UIDocument uiDoc, Document doc, Element radiuTag, CommonModelSchemaManager manager)
        {
            Reference elemRef = uiDoc.Selection.PickObject(ObjectType.Element, new IntersectionTagFilter(), "请选择半径标注需要关联的交叉口");
            Element element = doc.GetElementByRef(elemRef);
            string interTagId = element.Id.IntegerValue.ToString();

            // The form instance from Execute is reused; UpdateInfo gives it the newly picked
            // intersection id before it is shown again.
            dlg.UpdateInfo(interTagId);

            var result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                using (Transaction trans = new Transaction(doc, "设置模型参数"))
                {
                    trans.Start();
                    manager.StoreData(radiuTag, dlg.dicData);
                    trans.Commit();
                    HYMessageBox.Show("增加半径标注属性成功");
                    return Result.Succeeded;
                }
            }
            else if (result == DialogResult.Abort)
            {
                //递归
                return ChooseInterTag(dlg, uiDoc, doc, radiuTag, manager);
            }
            // Reached for Cancel or any other non-OK, non-Abort result.
            return Result.Cancelled;
        }
    }
}
