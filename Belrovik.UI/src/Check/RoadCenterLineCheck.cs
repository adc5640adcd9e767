/*
 * Runs the road center line check on a Revit model and stores one report record per finding.
 * DoCheck goes through the sub-item IDs; for each it clears the shared record list and the stored
 * history, runs the matching check, then exports the list and sends progress messages. Only
 * sub-item 1 does any work. CheckRoadCenterLine reads the stored key-value data of each center
 * line group and compares its road name with the names from the project information, adding
 * results through AddReportDataBase.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using CommonMethod;
using WelviVio.Revit;
using BelroVik.Utility;
using Belrovik.UI.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Belrovik.UI.Check
{
    public class RoadCenterLineCheck : CCheckBase
    {
        /// <summary>
        /// Set by DoCheck before any sub-check runs; AddReportDataBase reads its PathName, so
        /// records cannot be built before that.
        /// </summary>
        private Document m_doc;

        /// <summary>
        /// Cleared at the start of each sub-item pass and exported at its end, so records never
        /// carry over between sub-items.
        /// </summary>
        private List<ReportDataBase> m_lstDatas = new List<ReportDataBase>();

        public override bool DoCheck(Document doc)
        {
            this.SendMainCheckItemBeginMessage2MainForm(base.CheckItemID);
            this.m_doc = doc;
            base.DoCheck(doc);
            foreach (ushort ItemId in this.SubCheckItemIDs)
            {
                this.m_lstDatas.Clear();
                // Checked before the old records are removed, so quitting leaves the stored
                // history of the remaining sub-items untouched.
                if (FormCheckMainDataUtil.MainDlgQuitState)
                {
                    break;
                }
                // 先清除历史记录
                Utils.ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(base.CheckItemID, ItemId, this.m_doc.PathName);
                LogManager.GetStartTime();
                this.SendBegainMessage2MainForm(ItemId);
                switch (ItemId)
                {
                    case 1:
                        this.CheckRoadCenterLine(ItemId);
                        break;

                    case 2:
                        // Sub-item 2 runs no check, yet the empty list is still exported and the
                        // end messages are sent.
                        break;
                }
                this.ExportReportData(this.m_lstDatas);
                this.SendEndMessage2MainForm(ItemId);
                LogManager.WriteSubItemLogReport(base.CheckItemID, ItemId);
            }
            this.SendMainCheckItemEndMessage2MainForm(base.CheckItemID);
            return true;
        }

        public void CheckRoadCenterLine(ushort checkid)
        {
            FilteredElementCollector elementCollector = new FilteredElementCollector(m_doc);
            List<Element> groupList = elementCollector.OfClass(typeof(Group)).ToElements().Where(q => q.Name.Contains("道路中心线")).ToList();
            if (groupList == null || groupList.Count <= 0)
            {
                // With no center line group, the error is filed against the project information
                // element, since no group exists to point at.
                AddReportDataBase(m_doc.ProjectInformation, ref m_lstDatas, "该模型没有道路中心线", "错误", checkid);
                return;
            }
            List<string> roadNameList = GetProjectInfoRoadName(m_doc);
            List<string> lijiaoNameList = GetProjectInfoLijiaoName(m_doc);
            // An empty or null road name list ends the check without a record for any group.
            if (roadNameList == null || roadNameList.Count < 1)
                return;

            CommonModelSchemaManager dataManager = new CommonModelSchemaManager();
            foreach (Element ele in groupList)
            {
                // Called once per group with the group total, so the bar moves in steps of one out
                // of groupList.Count.
                SendIncreaseProgressBar2MainForm(checkid, groupList.Count);
                bool isHave = dataManager.CheckIsHaveNumData(ele);
                if (!isHave)
                {
                    AddReportDataBase(ele, ref m_lstDatas, "道路中心线没有定义数据", "错误", checkid);
                    continue;
                }
                bool success = false;
                Dictionary<string, string> dic = dataManager.GetData(ele);
                if (dic.ContainsKey("立交名称"))
                {
                    lijiaoNameList.Remove(dic["立交名称"]);
                }
                if (dic.ContainsKey("道路名称") || dic.ContainsKey("匝道名称"))
                {
                    // Only lines typed as review roads have their names compared; any other type
                    // falls through to a "正确" record.
                    if (dic.ContainsKey("中心线类型") && dic["中心线类型"] == "审查道路")
                    {
                        // If both the road and ramp name keys exist, the value comes from
                        // whichever the dictionary enumerates first.
                        string roadName = dic.First(q => q.Key == "道路名称" || q.Key == "匝道名称").Value;
                        if (!roadNameList.Contains(roadName))
                        {
                            AddReportDataBase(ele, ref m_lstDatas, "道路名称定义错误", "错误", checkid);
                            success = true;
                        }
                    }
                }
                else
                {
                    AddReportDataBase(ele, ref m_lstDatas, "道路名称未定义", "错误", checkid);
                    success = true;
                }
                // success is set only when an error was recorded, so each group gets exactly one
                // record: an error, or a correct entry with an empty message.
                if (!success)
                {
                    AddReportDataBase(ele, ref m_lstDatas, "", "正确", checkid);
                }

            }
        }

        public void AddReportDataBase(Element joinedElement, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            ReportDataBase reportDataBase = new ReportDataBase(m_doc.PathName);
            reportDataBase.CheckTypeID = base.CheckItemID;
            reportDataBase.CheckSubTypeID = checkid;
            reportDataBase.ElemName = joinedElement.Name;
            reportDataBase.ElemID = joinedElement.Id;
            reportDataBase.Major = "道路交通";
            reportDataBase.WarningDescription = errorMsg;
            reportDataBase.SpecialWarningName = errorType;
            lstDatas.Add(reportDataBase);
        }
    }
}
