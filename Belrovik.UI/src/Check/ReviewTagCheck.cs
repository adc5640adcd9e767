/*
 * Runs a Revit model check over generic annotation family instances (tags) and turns what it finds
 * into report records. DoCheck walks the sub-items. For each one it clears the shared result list,
 * calls RemoveReportData, runs the sub-item, then passes the list to ExportReportData and writes a
 * log entry. Only sub-item 1 does work: CheckReviewTag gathers the tags into the lstElement field,
 * reads a project type and branches into a city-road, highway or railway routine. Those routines
 * count tags by name, compare the counts with project information or with groups carrying a
 * matching 结构类型 value, check that each tag has schema data and look for child tags sharing a name
 * property. Every record goes into m_lstDatas through three Add helpers, so DoCheck must set m_doc
 * and start the loop before any check method is used.
 */
using Autodesk.Revit.DB;
using CommonMethod;
using Belrovik.UI.Utils;
using BelroVik.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.Check
{
    public class ReviewTagCheck : CCheckBase
    {
        /// <summary>
        /// Shared accumulator for the sub-item now running. DoCheck clears it before each sub-item
        /// and hands it to ExportReportData afterwards, so one export only holds that sub-item's
        /// records.
        /// </summary>
        private List<ReportDataBase> m_lstDatas = new List<ReportDataBase>();
        /// <summary>
        /// Set by DoCheck before anything else runs. Every check and Add helper reads it for
        /// collectors, project information and the PathName stored on each record.
        /// </summary>
        private Document m_doc;
        /// <summary>
        /// All generic annotation family instances in the document. It is filled only by
        /// CheckReviewTag, and every name-based filter below reads it, so it stays null until
        /// sub-item 1 has run.
        /// </summary>
        private List<Element> lstElement;
        public override bool DoCheck(Document doc)
        {
            // The main-item begin message goes out before m_doc is set and before base.DoCheck
            // runs. The matching end message follows the loop, even when the loop is left early.
            this.SendMainCheckItemBeginMessage2MainForm((ushort)CheckItemID);

            m_doc = doc;
            base.DoCheck(doc);
            foreach (ushort checkid in SubCheckItemIDs)
            {
                // Clearing at the top of each pass keeps records from the previous sub-item out of
                // this sub-item's export.
                m_lstDatas.Clear();
                // When the main dialog reports its quit state, the remaining sub-items are
                // skipped. The method still sends the main end message and returns true.
                if (FormCheckMainDataUtil.MainDlgQuitState)
                {
                    break;
                }
                // Called with the check ID, the sub-item ID and the document path before any new
                // records for this sub-item are produced.
                ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(CheckItemID, checkid, m_doc.PathName);
                LogManager.GetStartTime();
                this.SendBegainMessage2MainForm(checkid);
                switch (checkid)
                {
                    case 1:
                        // The field is passed by ref, so the assignment inside CheckReviewTag
                        // fills this field, not a local copy. The later helpers depend on that
                        // when they read lstElement.
                        CheckReviewTag(checkid, ref lstElement);
                        break;

                    // Sub-item 2 and any other ID produce no records, but they still go through
                    // export, the end message and logging with an empty list.
                    case 2:
                        break;
                    default:
                        break;
                }
                ExportReportData(m_lstDatas);
                SendEndMessage2MainForm(checkid);
                CommonMethod.LogManager.WriteSubItemLogReport(CheckItemID,checkid);
            }
            SendMainCheckItemEndMessage2MainForm((ushort)CheckItemID);
            return true;
        }

        /// <summary>
        /// 标记检查
        /// </summary>
        /// <param name="checkid"></param>
        public void CheckReviewTag(ushort checkid, ref List<Element> lstElement)
        {
            // The collector is narrowed to the generic-annotation category and then to
            // FamilyInstance, so lstElement holds only annotation family instances.
            FilteredElementCollector collector = new FilteredElementCollector(m_doc);
            lstElement = collector.OfCategory(BuiltInCategory.OST_GenericAnnotation).OfClass(typeof(FamilyInstance)).ToElements().ToList();
            //根据专业分支进入不同代码
            string projecttype = GetProjectInfoBjsx(m_doc);
            // A blank project type ends the check with no records at all. lstElement has already
            // been assigned by then, and a type matching none of the three strings below also adds
            // nothing.
            if (string.IsNullOrWhiteSpace(projecttype)) return;
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            if (projecttype == "城市道路")
            {
                CheckCityRaodTag(manager, checkid);
            }
            else if (projecttype == "公路")
            {
                CheckGongLuTag(manager, checkid);
            }
            else if (projecttype == "铁路")
            {
                CheckRailWayTag(manager, checkid);
            }
        }

        /// <summary>
        /// 检查城市道路标记
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        private void CheckCityRaodTag(CommonModelSchemaManager manager, ushort checkid)
        {
            // Seven tag names for the city-road path. Each gets a statistics row plus a defined or
            // undefined row per matching tag. The later calls add their own checks on top of that.
            List<string> tagnames = new List<string>() { "标准断面标记", "非标准断面标记", "出入口标记", "交叉口标记", "沿线单位开口标记", "相交基础设施标记", "公交站台标记" };
            foreach (var tag in tagnames)
            {
                // The city path sends fifteen increments of 15: seven here and one in each of the
                // eight specialised calls below.
                SendIncreaseProgressBar2MainForm(checkid, 15);
                this.CheckNomalTags(manager, checkid, tag);
            }
            CheckImprotTags(manager, checkid, "进口道标记");
            CheckImprotTags(manager, checkid, "出口道标记");
            CheckLJTags(manager, checkid, "立交标记");
            CheckBridgeTags(manager, checkid, "桥梁标记");
            CheckSuiDaoTags(manager, checkid, "隧道标记");
            CheckHanDongTags(manager, checkid, "涵洞标记");
            CheckRenXingDiDaoTags(manager, checkid, "人行地道标记");
            CheckRenXingTianQiaoTags(manager, checkid, "人行天桥标记");
        }

        /// <summary>
        /// 检查公路标记
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        private void CheckGongLuTag(CommonModelSchemaManager manager, ushort checkid)
        {
            // The highway path checks three plain tag names, then the bridge, tunnel and culvert
            // rules. It sends three increments of 6 here and three of 15 from those calls, 63 in
            // total.
            List<string> tagnames = new List<string>() { "标准断面标记", "出入口标记", "交叉口标记" };
            foreach (var tag in tagnames)
            {
                SendIncreaseProgressBar2MainForm(checkid, 6);
                this.CheckNomalTags(manager, checkid, tag);
            }
            CheckBridgeTags(manager, checkid, "桥梁标记");
            CheckSuiDaoTags(manager, checkid, "隧道标记");
            CheckHanDongTags(manager, checkid, "涵洞标记");
        }

        /// <summary>
        /// 检查铁路标记
        /// </summary>
        /// <param name="checkid"></param>
        private void CheckRailWayTag(CommonModelSchemaManager manager, ushort checkid)
        {
            // The railway path goes over every annotation tag but handles only the two names
            // below. The default case skips all others, and no statistics row is added on this
            // path.
            foreach (var item in lstElement)
            {
                // The increment is lstElement.Count for every tag, so n tags send n increments of
                // n. For example, 4 tags send 4 × 4 = 16.
                SendIncreaseProgressBar2MainForm(checkid, lstElement.Count);
                switch (item.Name)
                {
                    case "铁路穿越标记":
                        CheckHaveData(item, manager, checkid, "铁路穿越标记");
                        break;

                    case "相交基础设施标记":
                        CheckHaveData(item, manager, checkid, "相交基础设施标记");
                        break;

                    default: continue;
                }
            }
        }

        /// <summary>
        /// 检查一般标记
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckNomalTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // Exact, case-sensitive name match against lstElement. The statistics row is written
            // even when no tag matches, with a count of 0.
            List<Element> eles = lstElement.Where(q => q.Name == tagName).ToList();
            int count = eles.Count;
            // Statistics rows carry the tag name in WarningName and the count in Axis. The empty
            // string fills the description.
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            foreach (var tag in eles)
            {
                CheckHaveData(tag, manager, checkid, tagName);
            }
        }

        /// <summary>
        /// 检查进口道标记、出口道标记
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckImprotTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // Same as CheckNomalTags, but each tag then goes to CheckImprotHaveData, which also
            // follows the tag's 交叉口标记ID link.
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            foreach (var tag in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckImprotHaveData(tag, manager, checkid, tagName);
            }
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 检查立交标记
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckLJTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // The list of names from project information is consumed by the matching below. Its
            // Count is read first, so the size check uses the full list.
            List<string> lijiaos = GetProjectInfoLijiaoName(m_doc);
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);

            // Start and end tags share one list. The check expects two of them per project-info
            // name: with 3 names, 6 such tags are needed.
            List<Element> elestartorend = lstElement.Where(q => q.Name == "立交起点标记" || q.Name == "立交终点标记").ToList();
            int muber = elestartorend.Count;
            int lijiaonum = lijiaos.Count;

            string msg = "";
            // The two count checks run independently. Both can add an error row, and each row is
            // recorded by name with no element ID.
            if (count != lijiaonum)
            {
                msg = "立交标记个数与项目信息中立交数量(" + lijiaonum.ToString() + "个)不一致";
                AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            }
            if (lijiaonum * 2 != muber)
            {
                msg = "立交标记个数立交起终点标记数量(" + muber.ToString() + "个)不匹配";
                AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            }

            // Each 立交标记 tag that has data removes one occurrence of its 立交名称 value from the list.
            // List.Remove drops only the first match and ignores names that are not in the list.
            foreach (var lj in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckHaveData(lj, manager, checkid, tagName);
                if (manager.CheckIsHaveNumData(lj))
                {
                    var data = manager.GetData(lj);
                    // A tag with data but a null GetData result still got its defined row from
                    // CheckHaveData above. It is then simply skipped for name matching.
                    if (data == null) continue;
                    if (data.ContainsKey("立交名称"))
                    {
                        lijiaos.Remove(data["立交名称"]);
                    }
                }
            }

            // Any name still in the list had no matching 立交标记 tag. One error per leftover name is
            // attached to the ProjectInformation element.
            if (lijiaos.Count != 0)
            {
                foreach (var error in lijiaos)
                {
                    AddReportDataBase(m_doc.ProjectInformation, ref m_lstDatas, "项目信息中有\"" + error + "\"立交，但是项目里没有创建此立交标记", "错误", checkid);
                }
            }

            // The list is re-read because the first pass removed entries. Concat with itself then
            // doubles it, so each name must be removed twice. For names ["A","B"] the list becomes
            // ["A","B","A","B"]; if A has only a start tag, one "A" is left and is reported once.
            lijiaos = GetProjectInfoLijiaoName(m_doc);
            lijiaos = lijiaos.Concat(lijiaos).ToList();

            foreach (var lj in elestartorend)
            {
                // Start and end tags are checked for data under tagName, so their defined or
                // undefined rows carry the 立交标记 text, not their own names.
                CheckHaveData(lj, manager, checkid, tagName);
                if (manager.CheckIsHaveNumData(lj))
                {
                    var data = manager.GetData(lj);
                    if (data == null) continue;
                    if (data.ContainsKey("立交名称"))
                    {
                        lijiaos.Remove(data["立交名称"]);
                    }
                }
            }
            if (lijiaos.Count != 0)
            {
                foreach (var error in lijiaos)
                {
                    AddReportDataBase(m_doc.ProjectInformation, ref m_lstDatas, "项目信息中有\"" + error + "\"立交，但是项目里没有创建对应的立交起终点标记", "错误", checkid);
                }
            }

            // One increment of 15 after all the 立交 checks, whatever their results.
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 获取模型对应的个数
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="modelName">结构类型</param>
        /// <returns></returns>
        private int GetModelCount(CommonModelSchemaManager manager, string modelName)
        {
            // A fresh collector over all Group elements is built on every call, so each count
            // reflects the document at the time of the call.
            FilteredElementCollector collector = new FilteredElementCollector(m_doc);
            List<Element> lst = collector.OfClass(typeof(Group)).ToElements().ToList();
            int count = 0;
            foreach (var item in lst)
            {
                if (manager.CheckIsHaveNumData(item))
                {
                    var data = manager.GetData(item);
                    // A group is counted when its data has a 结构类型 key and any value in the data
                    // equals modelName. The value does not have to sit under that key. Groups
                    // without schema data are not counted.
                    if (data.ContainsKey("结构类型") && data.ContainsValue(modelName))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 检查桥梁
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckBridgeTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // Tag count against the number of groups whose data carries the bridge model value. A
            // mismatch adds one error row, recorded by tag name.
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            int modelCount = GetModelCount(manager, "沿线桥梁");
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            string msg = "";
            // msg stays empty when the counts agree, and the next line uses that empty string to
            // skip the error row.
            if (count != modelCount) msg = "沿线桥梁标记个数与项目中沿线桥梁模型数量(" + modelCount.ToString() + "个)不一致";
            if (msg != "") AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            // Each bridge tag is checked for data and, when it has data, for a matching child tag
            // through CheckChildTag.
            foreach (var tag in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckBridgeHaveData(tag, manager, checkid, tagName);
            }
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 检查涵洞
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckHanDongTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // Same count-and-compare pattern as the bridge check, with the culvert model value.
            // Each tag then gets the three culvert child-tag checks.
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            int modelCount = GetModelCount(manager, "沿线机动车涵洞");
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            string msg = "";
            if (count != modelCount) msg = "沿线机动车涵洞标记个数与项目中沿线机动车涵洞模型数量(" + modelCount.ToString() + "个)不一致";
            if (msg != "") AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            foreach (var tag in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckHanDongHaveData(tag, manager, checkid, tagName);
            }
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 检查隧道
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckSuiDaoTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // In this method the statistics row is added before the group count. Row order in the
            // report follows this sequence.
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            int modelCount = GetModelCount(manager, "沿线机动车隧道");
            string msg = "";
            if (count != modelCount) msg = "沿线机动车隧道标记个数与项目中沿线机动车隧道模型数量(" + modelCount.ToString() + "个)不一致";
            if (msg != "") AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            foreach (var tag in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckSuiDaoHaveData(tag, manager, checkid, tagName);
            }
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 检查人行地道
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckRenXingDiDaoTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // Same pattern for pedestrian underpasses, compared against groups whose data holds
            // "人行地道". Each tag then gets four child-tag checks.
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            int modelCount = GetModelCount(manager, "人行地道");
            string msg = "";
            if (count != modelCount) msg = "人行地道标记个数与项目中人行地道模型数量(" + modelCount.ToString() + "个)不一致";
            if (msg != "") AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            foreach (var tag in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckRenXingDiDaoHaveData(tag, manager, checkid, tagName);
            }
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 检查人行天桥
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckRenXingTianQiaoTags(CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // Same pattern for pedestrian bridges, compared against groups whose data holds
            // "人行天桥". Each tag then gets one child-tag check.
            int count = lstElement.Where(q => q.Name == tagName).ToList().Count;
            AddReportDataBaseForStatistics(count, ref m_lstDatas, "", tagName, checkid);
            int modelCount = GetModelCount(manager, "人行天桥");
            string msg = "";
            if (count != modelCount) msg = "人行天桥标记个数与项目中人行天桥模型数量(" + modelCount.ToString() + "个)不一致";
            if (msg != "") AddReportDataBaseEx(tagName, ref m_lstDatas, msg, "错误", checkid);
            foreach (var tag in lstElement.Where(q => q.Name == tagName).ToList())
            {
                CheckRenXingTianQiaoHaveData(tag, manager, checkid, tagName);
            }
            SendIncreaseProgressBar2MainForm(checkid, 15);
        }

        /// <summary>
        /// 检查标记是否定义属性信息
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // A tag gives exactly one row here: "未定义" with type 错误 when there is no schema data,
            // otherwise "已定义" with type 正确. Correct tags are recorded too.
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
            }
        }

        /// <summary>
        /// 检查进口道相关属性
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckImprotHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
                // The link check runs only for tags that have data. A null result or a missing
                // 交叉口标记ID key adds nothing beyond the defined row.
                var data = manager.GetData(ele);
                if (data != null && data.ContainsKey("交叉口标记ID"))
                {
                    // The stored value is compared as text with the decimal ElementId integer. A
                    // value of "12345" matches only a 交叉口标记 tag whose Id.IntegerValue is 12345.
                    var jkid = data.First(q => q.Key == "交叉口标记ID").Value;
                    var jkbjs = lstElement.Where(q => q.Name == "交叉口标记" && q.Id.IntegerValue.ToString() == jkid).ToList();
                    // ToList never returns null, so an empty match list is what leads to the error
                    // row.
                    if (jkbjs == null || jkbjs.Count < 1)
                    {
                        AddReportDataBase(ele, ref m_lstDatas, "关联的交叉口标记不存在", "错误", checkid);
                    }
                }
            }
        }

        /// <summary>
        /// 启动专项检查-桥梁标记检查
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckBridgeHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
                // The bridge's 桥梁名称 value is the key that child 桥梁梁底标高标记 tags must repeat in their
                // own data.
                CheckChildTag(ele, manager, checkid, "桥梁名称", "桥梁梁底标高标记");
            }
        }

        /// <summary>
        /// Counts the child tags whose propertyName value equals the parent's. It reports a missing
        /// child when none match and returns the match count for callers that check uniqueness.
        /// </summary>
        private int CheckChildTag(Element ele, CommonModelSchemaManager manager, ushort checkid, string propertyName, string childTagName)
        {
            var data = manager.GetData(ele);
            // FirstOrDefault on the pairs returns a default pair with a null Value when the key is
            // absent. ownerName is then null, and only a child whose value is also null would
            // match.
            string ownerName = data?.FirstOrDefault(q => q.Key == propertyName).Value;
            // Children are searched across every tag of that name in the document, not only near
            // the parent.
            List<Element> childtags = lstElement.Where(q => q.Name == childTagName).ToList();
            // A statistics row for the child name is added on every call. With three bridge tags,
            // three 桥梁梁底标高标记 count rows appear.
            AddReportDataBaseForStatistics(childtags.Count, ref m_lstDatas, "", childTagName, checkid);
            int dqnum = 0;
            foreach (var item in childtags)
            {
                if (manager.CheckIsHaveNumData(item))
                {
                    var item2 = manager.GetData(item);
                    if (item2 != null && item2.ContainsKey(propertyName))
                    {
                        // Plain string equality, so the names must match exactly, including case
                        // and whitespace.
                        if (item2.First(q => q.Key == propertyName).Value == ownerName)
                        {
                            dqnum++;
                        }
                    }
                }
                else
                {
                    // An undefined child is recorded against the parent element ele, with the
                    // child's name in the message. The same child can therefore be reported once
                    // per parent that is checked.
                    AddReportDataBase(ele, ref m_lstDatas, item.Name + "属性未定义", "错误", checkid);
                }
            }
            // With no matching child, the row reads ownerName + "缺少：" + childTagName. If ownerName
            // is null, concatenation treats it as empty.
            if (dqnum < 1)
            {
                string msg = ownerName + "缺少：" + childTagName;
                AddReportDataBase(ele, ref m_lstDatas, msg, "错误", checkid);
            }
            return dqnum;
        }

        /// <summary>
        /// 检查涵洞相关属性
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckHanDongHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // A culvert tag with data is checked for three kinds of child tag, all keyed by 涵洞名称.
            // Each call adds its own statistics row.
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
                CheckChildTag(ele, manager, checkid, "涵洞名称", "涵洞底标高标记");
                CheckChildTag(ele, manager, checkid, "涵洞名称", "涵洞覆土标记");
                CheckChildTag(ele, manager, checkid, "涵洞名称", "涵洞净空标记");
            }
        }

        /// <summary>
        /// 检查人行地道相关属性
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckRenXingDiDaoHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // An underpass tag with data gets four child checks keyed by 人行地道名称, so one tag adds
            // four count rows and up to four missing-child errors.
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
                CheckChildTag(ele, manager, checkid, "人行地道名称", "人行地道顶标高标记");
                CheckChildTag(ele, manager, checkid, "人行地道名称", "人行地道底标高标记");
                CheckChildTag(ele, manager, checkid, "人行地道名称", "人行地道覆土标记");
                CheckChildTag(ele, manager, checkid, "人行地道名称", "人行地道净空高度标记");
            }
        }

        /// <summary>
        /// 检查人行天桥相关属性
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckRenXingTianQiaoHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // A pedestrian-bridge tag with data gets a single child check keyed by 人行天桥名称.
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
                CheckChildTag(ele, manager, checkid, "人行天桥名称", "人行天桥梁底标高标记");
            }
        }

        /// <summary>
        /// 检查隧道相关属性
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="manager"></param>
        /// <param name="checkid"></param>
        /// <param name="tagName"></param>
        private void CheckSuiDaoHaveData(Element ele, CommonModelSchemaManager manager, ushort checkid, string tagName)
        {
            // A tunnel tag with data gets five child checks keyed by 隧道名称. For start and end tags,
            // zero matches is reported by CheckChildTag and more than one is reported here.
            if (!manager.CheckIsHaveNumData(ele))
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性未定义", "错误", checkid);
            }
            else
            {
                AddReportDataBase(ele, ref m_lstDatas, tagName + "属性已定义", "正确", checkid);
                CheckChildTag(ele, manager, checkid, "隧道名称", "隧道覆土标记");
                CheckChildTag(ele, manager, checkid, "隧道名称", "隧道底标高标记");
                CheckChildTag(ele, manager, checkid, "隧道名称", "隧道净空标记");
                int num = CheckChildTag(ele, manager, checkid, "隧道名称", "隧道起点标记");
                // For example, two 隧道起点标记 tags with the same 隧道名称 give num = 2 and add this error.
                // A single one gives 1 and adds nothing.
                if (num > 1)
                {
                    AddReportDataBase(ele, ref m_lstDatas, "同一个隧道只能有一个起点标记", "错误", checkid);
                }
                int num1 = CheckChildTag(ele, manager, checkid, "隧道名称", "隧道终点标记");
                if (num1 > 1)
                {
                    AddReportDataBase(ele, ref m_lstDatas, "同一个隧道只能有一个终点标记", "错误", checkid);
                }
            }
        }

        /// <summary>
        /// 添加构件相关的检查结果
        /// </summary>
        public void AddReportDataBase(Element joinedElement, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            // Element-bound record: ElemName and ElemID come from the element, and errorType goes
            // into SpecialWarningName, either "错误" or "正确" in this check. lstDatas is passed by
            // ref, but the helper only adds to it.
            ReportDataBase data = new ReportDataBase(m_doc.PathName);
            data.CheckTypeID = CheckItemID;
            data.CheckSubTypeID = checkid;
            data.ElemName = joinedElement.Name;
            data.ElemID = joinedElement.Id;
            data.Major = "道路交通";
            data.WarningDescription = errorMsg;
            data.SpecialWarningName = errorType;
            lstDatas.Add(data);
        }

        /// <summary>
        /// 添加按名称记录的检查结果
        /// </summary>
        public void AddReportDataBaseEx(string name, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            // Name-only record for count mismatches: ElemName is the given tag name and ElemID is
            // left unset.
            ReportDataBase data = new ReportDataBase(m_doc.PathName);
            data.CheckTypeID = CheckItemID;
            data.CheckSubTypeID = checkid;
            data.ElemName = name;
            data.Major = "道路交通";
            data.WarningDescription = errorMsg;
            data.SpecialWarningName = errorType;
            lstDatas.Add(data);
        }

        /// <summary>
        /// 添加统计数量
        /// </summary>
        public void AddReportDataBaseForStatistics(int num, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            // Statistics record: ElemName and SpecialWarningName are empty, the parameter named
            // errorType actually supplies the tag name in WarningName, and the count goes into
            // Axis as text, so 3 tags become "3".
            ReportDataBase data = new ReportDataBase(m_doc.PathName);
            data.CheckTypeID = CheckItemID;
            data.CheckSubTypeID = checkid;
            data.ElemName = "";
            data.Major = "道路交通";
            data.WarningDescription = errorMsg;
            data.SpecialWarningName = "";
            data.WarningName = errorType;
            data.Axis = num.ToString();
            lstDatas.Add(data);
        }

    }
}
