/*
 * Reads the project's road-kind attribute, then sorts every group that carries defined data into
 * lane parts (sub-item 1) or structure parts (sub-item 2), filing one report row per matched
 * group. Each row stores the fixed text "模型属性已定义" as its description and the matched part name as
 * its warning name, so the report works as an inventory rather than a list of errors. DoCheck runs
 * the sub-items in order: it empties the shared row list, stops if the user has quit, removes the
 * sub-item's stored rows, runs the check and exports. Groups without data, or whose values match
 * no known name, are skipped without a row.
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
    /// <summary>
    /// Lists the lane and structure parts defined on groups. Which part names are looked for
    /// depends on the project attribute read by GetProjectInfoBjsx: one set for urban roads,
    /// another for highways.
    /// </summary>
    public class RoadModelGroupCheck : CCheckBase
    {
        /// <summary>
        /// Set by DoCheck before any sub-item runs; both check methods and AddReportDataBase read
        /// it, so they depend on DoCheck having run first.
        /// </summary>
        private Document m_doc;

        /// <summary>
        /// Shared by both sub-items and filled through AddReportDataBase; each export sends the
        /// whole list, so it must hold only the current sub-item's rows.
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
                // The quit flag is read before the old rows are removed, so a stopped run leaves
                // the stored rows of the remaining sub-items untouched.
                if (FormCheckMainDataUtil.MainDlgQuitState)
                {
                    break;
                }
                // 先清除历史记录
                Utils.ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(base.CheckItemID, ItemId, this.m_doc.PathName);
                LogManager.GetStartTime();
                this.SendBegainMessage2MainForm(ItemId);
                // Any sub-item ID other than 1 or 2 runs nothing but still exports an empty list,
                // so its stored rows are only cleared.
                switch (ItemId)
                {
                    // CheckRoadPlate
                    case 1:

                        // Sub-item 1 lists lane parts; sub-item 2 lists structure parts.
                        this.CheckRoadPlate(ItemId);
                        break;
                    // CheckStructure
                    case 2:

                        this.CheckStructure(ItemId);
                        break;
                }
                // Export happens once per sub-item, after the check has filled the list; the list
                // is cleared again at the top of the next pass.
                this.ExportReportData(this.m_lstDatas);
                this.SendEndMessage2MainForm(ItemId);
                LogManager.WriteSubItemLogReport(base.CheckItemID, ItemId);
            }
            this.SendMainCheckItemEndMessage2MainForm(base.CheckItemID);
            // True is returned whether the loop finished or was stopped by the quit flag.
            return true;
        }

        public void CheckRoadPlate(ushort checkid)
        {
            FilteredElementCollector elementCollector = new FilteredElementCollector(m_doc);
            // All groups are taken regardless of name; only their stored data decides whether they
            // are reported.
            List<Element> groupList = elementCollector.OfClass(typeof(Group)).ToElements().ToList();
            // Read once before the loop and compared by exact string, so a value such as "城市道路 "
            // with a trailing space passes the blank test but matches neither branch.
            string bjsx = GetProjectInfoBjsx(m_doc);
            // An empty or blank attribute skips the check. So does any value other than the two
            // handled below; both leave no report rows.
            if (string.IsNullOrWhiteSpace(bjsx))
                return;
            // One manager instance serves every group in the loop.
            CommonModelSchemaManager dataManager = new CommonModelSchemaManager();
            if (bjsx == "城市道路")
            {
                foreach (Element joinedElement in groupList)
                {
                    // Progress is sent for every group, including ones skipped below, so the bar
                    // reaches groupList.Count steps.
                    SendIncreaseProgressBar2MainForm(checkid, groupList.Count);
                    // Groups with no defined data are skipped silently here; they never show up in
                    // this listing.
                    bool isCheckHaveDataBool = dataManager.CheckIsHaveNumData(joinedElement);
                    if (isCheckHaveDataBool == false)
                    {
                        continue;
                    }
                    Dictionary<string, string> keyValuePairs = dataManager.GetData(joinedElement);
                    // The test matches "道路板块" in any value, not in a named key, so only groups
                    // defined as road plates are looked at.
                    if (!(keyValuePairs.ContainsKey("定义类型") && keyValuePairs.ContainsKey("板块类型") && keyValuePairs.ContainsValue("道路板块")))
                    {
                        continue;
                    }
                    // The branches are tested in order and only the first match is reported.
                    // ContainsValue matches exact values, so "机动车道" does not match "非机动车道".
                    if (keyValuePairs.ContainsValue("机动车道"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "机动车道", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("非机动车道"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "非机动车道", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("人行道"))
                    {
                        // Example: a plate whose values are {定义类型: 道路板块, 板块类型: 人行道} fails the two
                        // lane tests above, matches here and gets a row named 人行道.
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "人行道", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("侧分带"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "侧分带", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("中分带"))
                    {
                        // A road plate whose values match none of these five names gets no row at
                        // all.
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "中分带", checkid);
                    }

                }
            }
            else if (bjsx == "公路")
            {
                // The highway set has fewer lane kinds: carriageway, earth shoulder, hard shoulder
                // and green belt.
                foreach (Element joinedElement in groupList)
                {
                    SendIncreaseProgressBar2MainForm(checkid, groupList.Count);
                    bool isCheckHaveDataBool = dataManager.CheckIsHaveNumData(joinedElement);
                    if (isCheckHaveDataBool == false)
                    {
                        continue;
                    }
                    Dictionary<string, string> keyValuePairs = dataManager.GetData(joinedElement);
                    if (!(keyValuePairs.ContainsKey("定义类型") && keyValuePairs.ContainsKey("板块类型") && keyValuePairs.ContainsValue("道路板块")))
                    {
                        continue;
                    }
                    // Only the highway names are tested here, so a plate holding an urban-only
                    // value such as 人行道 passes the gate but gets no row.
                    if (keyValuePairs.ContainsValue("机动车道"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "机动车道", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("土路肩"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "土路肩", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("硬路肩"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "硬路肩", checkid);
                    }
                    else if (keyValuePairs.ContainsValue("绿化带"))
                    {
                        AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "绿化带", checkid);
                    }
                }
            }

        }

        /// <summary>
        /// Follows the same gate as CheckRoadPlate but requires the 结构类型 key and the value 构筑物;
        /// unlike plates, a structure that matches no listed name falls back to its raw structure
        /// type.
        /// </summary>
        public void CheckStructure(ushort checkid)
        {
            FilteredElementCollector elementCollector = new FilteredElementCollector(m_doc);
            List<Element> groupList = elementCollector.OfClass(typeof(Group)).ToElements().ToList();
            string bjsx = GetProjectInfoBjsx(m_doc);
            if (string.IsNullOrWhiteSpace(bjsx))
                return;
            CommonModelSchemaManager dataManager = new CommonModelSchemaManager();
            // Values other than the two road kinds leave this method without any row, as in
            // CheckRoadPlate.
            if (bjsx == "城市道路")
            {
                foreach (Element joinedElement in groupList)
                {
                    SendIncreaseProgressBar2MainForm(checkid, groupList.Count);
                    bool isCheckHaveDataBool = dataManager.CheckIsHaveNumData(joinedElement);
                    if (isCheckHaveDataBool == false)
                    {
                        continue;
                    }
                    Dictionary<string, string> keyValuePairs = dataManager.GetData(joinedElement);
                    // Urban structures must carry the "构筑物" value. A group with no known structure
                    // name still gets reported by its raw structure type.
                    if (keyValuePairs.ContainsKey("定义类型") && keyValuePairs.ContainsKey("结构类型") && keyValuePairs.ContainsValue("构筑物"))
                    {
                        // 立交 is tested first, so a group whose values hold both 立交 and 沿线桥梁 is
                        // reported only as 立交.
                        if (keyValuePairs.ContainsValue("立交"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "立交", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("沿线桥梁"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "沿线桥梁", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("沿线机动车隧道"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "沿线机动车隧道", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("沿线机动车涵洞"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "沿线机动车涵洞", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("人行地道"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "人行地道", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("人行天桥"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "人行天桥", checkid);
                        }
                        else
                        {
                            // The key is known to be present from the test above, so First cannot
                            // throw here. An empty type gives no row.
                            string structType = keyValuePairs.First(q => q.Key == "结构类型").Value;
                            // Example: a structure group whose 结构类型 holds a name outside the list
                            // above gets one row carrying that name; an empty 结构类型 gives none.
                            if (structType != "")
                            {
                                AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", structType, checkid);
                            }
                        }
                    }
                }
            }
            else if (bjsx == "公路")
            {
                foreach (Element joinedElement in groupList)
                {
                    SendIncreaseProgressBar2MainForm(checkid, groupList.Count);
                    bool isCheckHaveDataBool = dataManager.CheckIsHaveNumData(joinedElement);
                    if (isCheckHaveDataBool == false)
                    {
                        continue;
                    }
                    Dictionary<string, string> keyValuePairs = dataManager.GetData(joinedElement);
                    // The highway list has no 立交, 人行地道 or 人行天桥 branch; a group whose 结构类型 holds
                    // one of those names still gets a row with that name through the fallback
                    // below.
                    if (keyValuePairs.ContainsKey("定义类型") && keyValuePairs.ContainsKey("结构类型") && keyValuePairs.ContainsValue("构筑物"))
                    {
                        if (keyValuePairs.ContainsValue("沿线桥梁"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "沿线桥梁", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("沿线机动车隧道"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "沿线机动车隧道", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("沿线机动车涵洞"))
                        {
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "沿线机动车涵洞", checkid);
                        }
                        else if (keyValuePairs.ContainsValue("绿化带"))
                        {
                            // 绿化带 is also a highway plate name; here it is only reached for groups
                            // already marked 构筑物, so the same group can appear in both sub-items.
                            AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", "绿化带", checkid);
                        }
                        else
                        {
                            string structType = keyValuePairs.First(q => q.Key == "结构类型").Value;
                            if (structType != "")
                            {
                                AddReportDataBase(joinedElement, ref m_lstDatas, "模型属性已定义", structType, checkid);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row tied to the document path and this check's ID, with checkid as the
        /// sub-item. The errorType argument fills SpecialWarningName, which is where the callers
        /// put the part name. The row is appended to the list passed in, which every caller here
        /// gives as m_lstDatas.
        /// </summary>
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
