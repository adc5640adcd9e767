/*
 * Revit command that defines or edits the data stored on a road centre-line model group. It
 * requires a non-blank project value and a non-empty road-name list from AxisDataHelper. After the
 * user picks a group, data already stored on it is loaded for editing. For a group without data, a
 * number is counted from segment-mark tags linked to it. FormRoadCenterLineSetting collects the
 * values and OK stores its dicData in one transaction. Abort sends the user to pick the starting
 * model line, repeated by ChooseModelLine.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Belrovik.UI;
using WelviVio.Controls;
using WelviVio.Revit;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelroVik.Command
{
    /// <summary>
    /// 定义道路中心线
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdSetRoandCenterLine : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;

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

            // The Lijiao name list is not checked and is handed to the form as read.
            List<string> listLijiaoName = AxisDataHelper.GetProjectInfoLijiaoName(doc);

            try
            {
                Reference elemRef = uiDoc.Selection.PickObject(ObjectType.Element, new RoadCenterLineGroupFilter(), "请选择一个道路中心线模型组（编组名称要包含\"道路中心线\"）");
                // as Group gives null for any element that is not a Group.
                Group roadGroup = doc.GetElement(elemRef) as Group;

                CommonModelSchemaManager manager = new CommonModelSchemaManager();
                // bIs selects edit mode (load existing values) or new mode (count linked tags),
                // and is also passed to the form.
                bool bIs = manager.CheckIsHaveNumData(roadGroup);

                Dictionary<string, string> dicValue = new Dictionary<string, string>();

                // Starts at 1 and rises by one for each segment-mark tag linked to this group; for
                // example, two linked tags give 3.
                int newSpeciic = 1;

                if (bIs)
                {
                    //获取已有信息
                    dicValue = manager.GetData(roadGroup);
                }
                else
                {
                    // Scans every segment-mark tag in the document for each new group.
                    List<Element> tags = this.GetAllTagInDoc(doc);
                    foreach (Element tag in tags)
                    {
                        if (manager.CheckIsHaveNumData(tag))
                        {
                            // First throws InvalidOperationException when a tag's data lacks a
                            // "关联Id" key. That lands in the general catch, and the command ends
                            // without showing the form.
                            if (manager.GetData(tag).First(q => q.Key == "关联Id").Value == roadGroup.Id.ToString())
                            {
                                newSpeciic++;
                            }
                        }
                    }
                }

                var dlg = new Belrovik.UI.FormRoadCenterLineSetting(listRoadName, listLijiaoName, bjsxName, dicValue, bIs, newSpeciic);
                var result = dlg.ShowDialog();
                // OK writes dicData over the group's data in a single transaction.
                if (result == DialogResult.OK)
                {
                    using (Transaction trans = new Transaction(doc, "设置模型参数"))
                    {
                        trans.Start();
                        manager.StoreData(roadGroup, dlg.dicData);
                        trans.Commit();
                        HYMessageBox.Show("道路中心线数据设置成功");
                    }
                }
                //如果返回Abort，打开选择模型线窗口
                else if (result == DialogResult.Abort)
                {
                    // The Abort path returns before Dispose below and hands back ChooseModelLine's
                    // result.
                    return ChooseModelLine(dlg, uiDoc, doc, roadGroup, manager);
                }
                // Reached after OK or any result other than Abort.
                dlg.Dispose();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex) { }
            // Every path through the try block ends here, including a swallowed exception, so all
            // of them report Succeeded.
            return Result.Succeeded;
        }
        /// <summary>
        /// Has the user pick a model line and passes its integer id to the same form through
        /// UpdateInfo, with false as the second argument, then shows the form again. OK stores
        /// dicData on the group and returns Succeeded, Abort recurses, and anything else returns
        /// Cancelled. A cancelled pick throws out of here and is swallowed in Execute.
        /// </summary>
        private Result ChooseModelLine(FormRoadCenterLineSetting dlg, UIDocument uiDoc, Document doc, Element roadGroup, CommonModelSchemaManager manager)
        {
            Reference elemRef = uiDoc.Selection.PickObject(ObjectType.Element, new ModelLineFilter(), "请选择该道路中心线的起始线段");
            Element element = doc.GetElementByRef(elemRef);
            string lineId = element.Id.IntegerValue.ToString();
            dlg.UpdateInfo(lineId, false);
            var result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                using (Transaction trans = new Transaction(doc, "设置模型参数"))
                {
                    trans.Start();
                    manager.StoreData(roadGroup, dlg.dicData);
                    trans.Commit();
                    HYMessageBox.Show("道路中心线数据设置成功");
                    return Result.Succeeded;
                }
            }
            else if (result == DialogResult.Abort)
            {
                //递归
                return ChooseModelLine(dlg, uiDoc, doc, roadGroup, manager);
            }
            return Result.Cancelled;
        }
        //获取文档中道路中心线的分段标记
        private List<Element> GetAllTagInDoc(Document doc)
        {
            List<Element> listLine = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Collects family instances in the generic-annotation category; only those whose
            // family name contains "分段标记" are kept below.
            IList<Element> eleLisMassing = collector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_GenericAnnotation).ToElements();

            foreach (Element ele in eleLisMassing)
            {
                FamilyInstance famInstance = ele as FamilyInstance;
                // Guards the cast even though OfClass already limits the results to
                // FamilyInstance.
                if (famInstance == null) continue;
                if (famInstance.Symbol.Family.Name.Contains("分段标记"))
                {
                    listLine.Add(famInstance);
                }
            }
            // The list is empty when no matching tags exist, and then the counter stays at 1.
            return listLine;
        }
    }
}
