/*
 * Runs model checks on a Revit document and reports their course to a host window. A subclass's
 * DoCheck sends a main-item begin message. Then, for each entry of SubCheckItemIDs, it deletes
 * that item's stored results, sends a begin message, builds ReportDataBase entries, exports them
 * through ExportReportData on the window's thread and sends an end message. A main-item end
 * message closes the run. The static isContinue flag is shared by every checker and is polled
 * between sub items, so clearing it ends a run early. Static helpers read the 报建 fields from the
 * project information.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using CommonMethod;
using Belrovik.UI.Utils;
using System.IO;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using BelroVik.Utility;

namespace Belrovik.UI.Check
{
    public class CCheckBase
    {
        /// <summary>
        /// Window that receives every progress message through its Handle, and on whose thread
        /// ExportData runs. It must be set before DoCheck, since every Send method reads
        /// Wnd.Handle.
        /// </summary>
        public Form Wnd { get; set; }
        /// <summary>
        /// Shared by all checker instances. When a subclass finds it false at the top of a sub
        /// item, DoCheck returns false without sending the main-item end message.
        /// </summary>
        public static bool isContinue = true;

        /// <summary>
        /// Message ids are offsets from WM_USER (0x0400), which keeps them clear of system
        /// messages. The stop message is +6, after the main-item pair at +4 and +5.
        /// </summary>
        public static int m_MsgBegainCheck = 0x0400 + 1;
        public static int m_MsgEndCheck = 0x0400 + 2;
        public static int m_MsgStopCheck = 0x0400 + 6;		//Sub Check Item Forced Stop
        public static int m_MsgProgIncrease = 0x0400 + 3;
        public static int m_MsgEndMainCheck = 0x0400 + 4;
        public static int m_MsgBeginMainCheck = 0x0400 + 5;

        /// <summary>
        /// 主检查项ID
        /// </summary>
        public ushort CheckItemID { get; set; }
        /// <summary>
        /// 检查项子检查项ID集。
        /// </summary>
        public List<ushort> SubCheckItemIDs { get; set; }
        /// <summary>
        /// Revit API核心类：程序记录
        /// </summary>
        public UIApplication UIApp { get; set; }
        /// <summary>
        /// Revit API核心类：当前视图
        /// </summary>
        public Autodesk.Revit.DB.View ActiveView { get; set; }


      

        public CCheckBase()
        {
        }

        /// <summary>
        /// SendMessage is synchronous: each Send method blocks until the main window has handled
        /// the message, and returns its result. It is delivered in managed code, since Mono's
        /// user32 answers SendMessage without delivering it.
        /// </summary>
        private static int SendMessage(IntPtr hwnd, int wMsg, int wParam, ref MessageData lParam)
        {
            return FormMsgUntil.SendMsg(hwnd, wMsg, ref lParam);
        }
        /// <summary>
        /// 将报告数据包结构写入临时文件
        /// </summary>
        protected static void WriteDataToTempFile(string data)
        {
            // Appends data as one line to a fixed file in the user's temp folder. FileMode.Append
            // creates the file on first use, and nothing here truncates it, so repeated calls
            // accumulate lines.
            string tmppath = Path.GetTempPath();
            string FileName = tmppath + "CurrentCheckInfomation.dat";
            FileStream fs = new FileStream(FileName, FileMode.Append);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(data);
            sw.Flush();
            // Closing the writer flushes it and also closes fs, so the following fs.Close() has
            // nothing left to do.
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 发送主检查项检测结束消息给主窗口
        /// </summary>
        protected int SendMainCheckItemEndMessage2MainForm(ushort CheckItemID)
        {
            MessageData msg = new MessageData();
            // A main-item message carries the instance's CheckItemID as TypeId and ItemId 0, where
            // sub-item messages carry the sub item's id.
            msg.TypeId = this.CheckItemID;
            msg.ItemId = 0;
            return SendMessage(Wnd.Handle, m_MsgEndMainCheck, 0, ref msg);
        }

        /// <summary>
        /// 发送主检查项检测开始消息给主窗口
        /// </summary>
        protected int SendMainCheckItemBeginMessage2MainForm(ushort CheckItemID)
        {
            MessageData msg = new MessageData();
            msg.TypeId = this.CheckItemID;
            msg.ItemId = 0;
            // Each subclass sends this first, before it consults base.DoCheck.
            return SendMessage(Wnd.Handle, m_MsgBeginMainCheck, 0, ref msg);
        }

        /// <summary>
        /// 发送子检查项检测结束消息给主窗口
        /// </summary>
        protected int SendEndMessage2MainForm(ushort nSubCheckItemID)
        {
            MessageData msg = new MessageData();
            msg.TypeId = CheckItemID;
            msg.ItemId = nSubCheckItemID;
            return SendMessage(Wnd.Handle, m_MsgEndCheck, 0, ref msg);
        }

        /// <summary>
        /// 发送子检查项强制停止消息给主窗口
        /// </summary>
        protected int SendStopMessage2MainForm(ushort nSubCheckItemID)
        {
            MessageData msg = new MessageData();
            msg.TypeId = CheckItemID;
            msg.ItemId = nSubCheckItemID;
            // StopChecking is set on this message only, not on the begin, end or progress
            // messages.
            msg.StopChecking = true;
            return SendMessage(Wnd.Handle, m_MsgStopCheck, 0, ref msg);
        }
        
        /// <summary>
        /// 发送子检查项检测开始消息给主窗口
        /// </summary>
        protected int SendBegainMessage2MainForm(ushort nSubCheckItemID)
        {
            MessageData msg = new MessageData();
            msg.TypeId = CheckItemID;
            msg.ItemId = nSubCheckItemID;
            return SendMessage(Wnd.Handle, m_MsgBegainCheck, 0, ref msg);
        }

        /// <summary>
        /// 发送子检查项的进度条进度改变消息给主窗口
        /// </summary>
        protected int SendIncreaseProgressBar2MainForm(ushort nSubCheckItemID, int num)
        {

            MessageData msg = new MessageData();
            msg.TypeId = CheckItemID;
            msg.ItemId = nSubCheckItemID;
            // The count travels in sunNum. DefineNoteCheck sends the element total with every
            // element, while ProjectInfoCheck sends 1 once.
            msg.sunNum = num;
            return SendMessage(Wnd.Handle, m_MsgProgIncrease, 0, ref msg);
        }

        #region 工程管理数据校验器基类
        /// <summary>
        /// 通过类别获取模型数据
        /// </summary>
        public static List<Element> GetDataByCategory(BuiltInCategory category, Document doc)
        {
            // Delegates the category lookup to the ProjectData singleton.
            ProjectData pd = ProjectData.GetInstance();
            return pd.GetDataByCategory(category, doc);
        }
        //检查器检查
        public virtual bool DoCheck(Document doc)
        {
            // Gate that each subclass consults after its main-item begin message. Returning false
            // here makes the subclass return false with no sub item run and no end message.
            return true;
        }

        /// <summary>
        /// Matches ExportData so that it can be handed to Control.Invoke.
        /// </summary>
        public delegate bool ExportDataDelegate(List<ReportDataBase> arData);

        private bool ExportData(List<ReportDataBase> arData)
        {
            // Writes to the report database returned for an empty name, against the active UI
            // document, and returns that export's result.
            ReportDataDb db = ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty);
            return db.ExportReportData(UIApp.ActiveUIDocument.Document, arData);
        }

        /// <summary>
        /// 导出检查报告数据
        /// </summary>
        public bool ExportReportData(List<ReportDataBase> lstReportDatas)
        {
            string tempName = string.Empty;
            string fileName = lstReportDatas.Select(e => e.DocPathName).Distinct().FirstOrDefault();
            string baseName = Path.GetFileNameWithoutExtension(fileName);
            ReportDataDb db = ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty);
            List<List<ReportDataBase>> lstTemptData = new List<List<ReportDataBase>>();
            lstTemptData.Add(lstReportDatas);
            // Invoke runs ExportData synchronously on the thread that owns Wnd and waits for it to
            // finish. Because the one-element list is turned into object[] { lstReportDatas }, the
            // whole list arrives as ExportData's single argument. This method returns true once
            // Invoke completes, whatever ExportData reports.
            Wnd.Invoke(new ExportDataDelegate(ExportData), lstTemptData.ToArray<object>());
            return true;
        }
        #endregion

        #region 获取报建信息
        public static string GetProjectInfoBjdl(Document doc)
        {
            // Returns "" when the 报建大类 parameter is absent. Otherwise AsString's result passes
            // through unchanged, without the normalising that GetParaVal applies.
            string retStr = "";
            Parameter para = doc.ProjectInformation.LookupParameter("报建大类");
            if (para != null)
            {
                retStr = para.AsString();
            }
            return retStr;
        }
        public static string GetProjectInfoBjsx(Document doc)
        {
            // Same rule as GetProjectInfoBjdl, applied to 报建事项.
            string retStr = "";
            Parameter para = doc.ProjectInformation.LookupParameter("报建事项");
            if (para != null)
            {
                retStr = para.AsString();
            }
            return retStr;
        }

        /// <summary>
        /// 获取报建的道路名称（多个）
        /// </summary>
        public static List<string> GetProjectInfoRoadName(Document doc)
        {
            string valStr = "";
            // Stays null when the parameter is missing or empty, so callers must test for null;
            // GetProjectInfoLijiaoName returns an empty list instead.
            List<string> retList = null;
            Parameter para = doc.ProjectInformation.LookupParameter("道路名称");
            if (para != null)
            {
                valStr = para.AsString();
            }
            if (!string.IsNullOrEmpty(valStr))
            {
                // Splits on both the ASCII and the full-width comma, without trimming or dropping
                // empties. For example, "A路,B路，C路" gives three names, and "A路,,B路" gives "A路", ""
                // and "B路".
                retList = valStr.Split(new char[] { ',', '，' }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// 获取报建的立交名称（多个）
        /// </summary>
        public static List<string> GetProjectInfoLijiaoName(Document doc)
        {
            string valStr = "";
            // An empty list when no interchange is named: every caller counts and removes names.
            List<string> retList = new List<string>();
            Parameter para = doc.ProjectInformation.LookupParameter("立交名称");
            if (para != null)
            {
                valStr = para.AsString();
            }
            if (!string.IsNullOrEmpty(valStr))
            {
                // Same split rule as for road names; a set value replaces the empty list.
                retList = valStr.Split(new char[] { ',', '，' }).ToList();
            }
            return retList;
        }
        #endregion
    }

    /// <summary>
    /// Sub item 1 is the one that runs a check, and it produces at most one warning for the whole
    /// document.
    /// </summary>
    class ProjectInfoCheck : CCheckBase
    {
        /// <summary>
        /// 进行项目信息检查
        /// </summary>
        public override bool DoCheck(Document doc)
        {
            SendMainCheckItemBeginMessage2MainForm(CheckItemID);
            if (!base.DoCheck(doc)) return false;
            List<ReportDataBase> Datas = null;
            try
            {
                #region 进行检查
                List<ReportDataBase> reportData = new List<ReportDataBase>();
                foreach (ushort subCheckId in SubCheckItemIDs)
                {
                    // isContinue is read before each sub item; returning here skips the main-item
                    // end message.
                    if (!isContinue) { return false; } try
                    {
                        #region 启动检查
                        // Removes the results stored under this check item, sub item and document
                        // path before the new ones are exported.
                        ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(CheckItemID, subCheckId, doc.PathName);

                        // Paired with WriteSubItemLogReport at the end of the sub item.
                        LogManager.GetStartTime();
                        //向主UI窗口发送子检查项的“检测开始”消息,促使主UI进入相应检测模块
                        SendBegainMessage2MainForm(subCheckId);
                        switch (subCheckId)
                        {
                            case 1:
                                // The FamilyInstance class filter only decides whether the model
                                // has any family instance at all; the findings themselves come
                                // from project information.
                                Datas = ProjectInfoCheckResult(doc, FilterUtility.ClassFilter<FamilyInstance>(), CheckItemID, subCheckId);
                                break;
                            default:
                                break;
                        }
                        ExportReportData(Datas);
                        //向主UI窗口发送子检查项的“检测结束”消息,促使主UI进行结果统计、刷新……
                        SendEndMessage2MainForm(subCheckId);
                        LogManager.WriteSubItemLogReport(CheckItemID, subCheckId);
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // A failing sub item is shown in a message box and the loop moves on to
                        // the next one. Its end message and log entry are skipped.
                        System.Windows.Forms.MessageBox.Show(ex.Message, "提示");
                    }
                }
                //向主UI窗口发送主检查项的“检测结束”消息
                SendMainCheckItemEndMessage2MainForm(CheckItemID);
                #endregion
            }
            catch (Exception MyEx)
            {
                // Errors outside the per-item handler are swallowed, and DoCheck still returns
                // true.
                string tmp = MyEx.Message;
            }

            return true;
        }

        /// <summary>
        /// 项目信息检查
        /// </summary>
        public List<ReportDataBase> ProjectInfoCheckResult(Document doc, ElementFilter filter, ushort checkId, ushort subCheckId)
        {
            List<ReportDataBase> lstDatas = new List<ReportDataBase>();
            FilteredElementCollector iterator = new FilteredElementCollector(doc);
            iterator.WherePasses(filter);
            iterator.WhereElementIsNotElementType();
            IList<Element> Elements = iterator.ToElements();
            // A model without family instances yields no findings, so in that case project
            // information is not checked at all.
            if (iterator.Count() == 0)
            {
                return lstDatas;
            }
            string errorStr = "";
            // Required project fields, tested in this order. 权属单位 may be empty, apart from the
            // ownership rule below.
            string[] keyArr = new string[] { "项目名称", "建设单位", "机构名称", "组织机构代码", "设计资质", "项目负责人", "执业资格", "联系电话", "电子邮箱", "权属单位", "案件号" };
            // 报建大类 and then 报建事项 must be non-empty before the field loop runs; whichever is
            // missing first yields the single warning.
            string bjdl = GetParaVal(doc, "报建大类");
            if (bjdl != "")
            {
                string bjsx = GetParaVal(doc, "报建事项");
                if (bjsx != "")
                {
                    // One progress step for the whole key check, since the loop stops at the first fault.
                    SendIncreaseProgressBar2MainForm(subCheckId, 1);
                    foreach (string key in keyArr)
                    {
                        string val = GetParaVal(doc, key);
                        // The first empty required field ends the loop with its warning, so at
                        // most one finding is reported.
                        if (string.IsNullOrEmpty(val) && key != "权属单位")
                        {
                            errorStr = GetNullWarning(key);
                            break;
                        }

                        // For 通信 or 路灯 the ownership test runs on the first pass, before the later
                        // fields are checked. Example: with 项目名称 set, 报建事项 = "路灯" and 权属单位 = "",
                        // the first iteration fails Contains and reports the 权属单位 warning even if
                        // 建设单位 is also empty.
                        if (bjsx == "通信" || bjsx == "路灯")
                        {
                            if (!GetParaVal(doc, "权属单位").Contains(bjsx))
                            {
                                errorStr = GetContainsWarning(bjsx, "权属单位", bjsx);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    errorStr = GetNullWarning("报建事项");
                }
            }
            else
            {
                errorStr = GetNullWarning("报建大类");
            }
            if (errorStr != "")
            {
                // The single entry carries no element and is dated at the moment of the check.
                lstDatas.Add(new ReportDataBase(doc.PathName) { CheckDateTime = DateTime.Now, CheckTypeID = checkId, CheckSubTypeID = subCheckId, WarningDescription = errorStr });
            }
            return lstDatas;
        }

        /// <summary>
        /// Maps an empty key, a missing parameter and a null or empty string value all to "", so
        /// callers can compare against "" alone.
        /// </summary>
        private string GetParaVal(Document doc, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                Parameter para = doc.ProjectInformation.LookupParameter(key);
                if (para != null && !string.IsNullOrEmpty(para.AsString()))
                {
                    return para.AsString();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        private string GetNullWarning(string key)
        {
            return "【" + key + "】不能为空，请先设置报建信息";
        }
        private string GetContainsWarning(string bjsx, string qsdw, string keyStr)
        {
            // The third argument is the text that must appear in the field named second;
            // ProjectInfoCheckResult passes 报建事项 as both the first and the third argument.
            return "报建事项：【" + bjsx + "】的\"" + qsdw + "\"必需包含'" + keyStr + "'，请修改报建信息或项目信息";
        }
    }

    /// <summary>
    /// Checks the attribute data of every non-type family instance according to its system type.
    /// Findings go into m_lstDatas, at most one per element, and the list is emptied for each sub
    /// item.
    /// </summary>
    class DefineNoteCheck : CCheckBase
    {
        /// <summary>
        /// Document under check. DoCheck sets it before any sub item runs, and
        /// DefineNoteCheckResult and AddReportDataBase read it.
        /// </summary>
        private Document m_doc;

        public override bool DoCheck(Document doc)
        {
            SendMainCheckItemBeginMessage2MainForm(CheckItemID);
            m_doc = doc;
            if (!base.DoCheck(doc)) return false;
            try
            {
                #region 进行检查
                foreach (ushort subCheckId in SubCheckItemIDs)
                {
                    // Cleared before the stop test, so each export carries only the current sub
                    // item's findings.
                    m_lstDatas.Clear();
                    if (!isContinue) { return false; }
                    //删除上一次检查结果
                    ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(CheckItemID, subCheckId, m_doc.PathName);

                    LogManager.GetStartTime();
                    //向主UI窗口发送子检查项的“检测开始”消息,促使主UI进入相应检测模块
                    SendBegainMessage2MainForm(subCheckId);
                    try
                    {
                        // Every sub item runs this same scan; only its id, stamped on the
                        // findings, differs.
                        DefineNoteCheckResult(FilterUtility.ClassFilter<FamilyInstance>(), subCheckId);
                    }
                    catch (Exception ex)
                    {
                        // After a failure mid-scan, the findings collected so far are still
                        // exported and the end message is still sent.
                        System.Windows.Forms.MessageBox.Show(ex.Message, "提示");
                    }
                    ExportReportData(m_lstDatas);
                    //向主UI窗口发送子检查项的“检测结束”消息,促使主UI进行结果统计、刷新……
                    SendEndMessage2MainForm(subCheckId);
                    LogManager.WriteSubItemLogReport(CheckItemID, subCheckId);

                }
                //向主UI窗口发送主检查项的“检测结束”消息
                SendMainCheckItemEndMessage2MainForm(CheckItemID);
                #endregion
            }
            catch (Exception MyEx)
            {
                string tmp = MyEx.Message;
            }

            return true;
        }

        /// <summary>
        /// 管理线和编号检查错误的信息（添加已加入报告的结果，
        /// 如一根管线检查出两个错误则只需报一个）。
        /// </summary>
        List<ReportDataBase> m_lstDatas = new List<ReportDataBase>();
        /// <summary>
        /// 进行管线和编号检查
        /// </summary>
        public void DefineNoteCheckResult(ElementFilter filter, ushort checkId)
        {
            List<ReportDataBase> retDatas = new List<ReportDataBase>();
            FilteredElementCollector iterator = new FilteredElementCollector(m_doc);

            iterator.WherePasses(filter);
            iterator.WhereElementIsNotElementType();
            IList<Element> Elements = iterator.ToElements();
            // No family instances means no findings and no progress messages.
            if (iterator.Count() == 0)
            {
                return;
            }

            foreach (Element joinedElement in Elements)
            {
                // A stop request ends the scan, and the findings gathered so far stay in
                // m_lstDatas. Otherwise each element sends one progress message carrying the
                // total; for example, 40 instances send 40 messages, each with 40.
                if (!isContinue)
                {
                    break;
                }
                //向主UI窗口发送子检查项的进度条改变消息
                SendIncreaseProgressBar2MainForm(checkId, Elements.Count);
                // An element without a 系统类型 parameter gets the 缺少系统属性 finding from the else branch
                // and no further checks.
                Parameter parampeizhu = joinedElement.LookupParameter("系统类型");

                CommonModelSchemaManager cm = new CommonModelSchemaManager();

                string  errorMsg = "";

                if (parampeizhu != null)
                {
                    Dictionary<string, string> valDic;
                    
                    // A null result from GetData is reported as an empty 节点类型.
                    valDic = cm.GetData(joinedElement);
                    if (valDic == null)
                    {
                        errorMsg = "“节点类型”值为空！";
                        AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                        continue;
                    }

                    // A dictionary without a 节点类型 key is reported the same way. The First call
                    // below depends on this test, since First throws when the key is absent.
                    if (!valDic.ContainsKey("节点类型") || valDic.First(q => q.Key == "节点类型").Equals(new KeyValuePair<string, string>()))
                    {
                        errorMsg = "“节点类型”值为空！";
                        AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                        continue;
                    }
                    var jdlx = valDic.First(q => q.Key == "节点类型");
                    string jdlxVal = jdlx.Value;

                    // The raw 系统类型 string is mapped to a system name. An empty result is a format
                    // error, and names not listed below get no further checks.
                    string xtlx = UICheckItemCtrl.GetSystemType(parampeizhu.AsString());

                    // Inside this switch, continue moves straight to the next element, while break
                    // only leaves the switch. Every path that adds a finding continues, so each
                    // element gets at most one.
                    switch (xtlx)
                    {
                        case "雨水":
                            if (string.IsNullOrEmpty(jdlxVal))
                            {
                                errorMsg = "“节点类型”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }
                            // A 管道交叉井 also needs both cross-section keys to be present and
                            // non-empty.
                            if (jdlxVal == "管道交叉井")
                            {
                                // FirstOrDefault returns default(KeyValuePair) for a missing key,
                                // so comparing with a default pair detects absence before First is
                                // called.
                                if (valDic.FirstOrDefault(q => q.Key == "断面宽度").Equals(new KeyValuePair<string, string>()) || valDic.FirstOrDefault(q => q.Key == "断面高度").Equals(new KeyValuePair<string, string>()))
                                {
                                    errorMsg = "“断面尺寸”值为空！";
                                    AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                    continue;
                                }
                                var dmkd = valDic.First(q => q.Key == "断面宽度");
                                var dmgd = valDic.First(q => q.Key == "断面高度");
                                string dmkdVal = dmkd.Value;
                                string dmgdVal = dmgd.Value;
                                if (string.IsNullOrEmpty(dmkdVal) || string.IsNullOrEmpty(dmgdVal))
                                {
                                    errorMsg = "“断面尺寸”值为空！";
                                    AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                    continue;
                                }
                            }
                            break;
                        case "通信":
                            if (string.IsNullOrEmpty(jdlxVal))
                            {
                                errorMsg = "“节点类型”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }
                            // Only a 基站 has a station type and area (the panel writes them for it alone).
                            if (jdlxVal != "基站")
                            {
                                break;
                            }
                            // Presence and then a non-empty value are tested for 基站类型, then the
                            // same for 占地面积. Only the first failure is reported.
                            if (valDic.FirstOrDefault(q => q.Key == "基站类型").Equals(new KeyValuePair<string, string>()))
                            {
                                errorMsg = "“基站类型”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }
                            var jzlx = valDic.First(q => q.Key == "基站类型");
                            string jzlxVal = jzlx.Value;

                            if (string.IsNullOrEmpty(jzlxVal))
                            {
                                errorMsg = "“基站类型”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }

                            if (valDic.FirstOrDefault(q => q.Key == "占地面积").Equals(new KeyValuePair<string, string>()))
                            {
                                errorMsg = "“占地面积”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }
                            var zdmj = valDic.First(q => q.Key == "占地面积");
                            string zdmjVal = zdmj.Value;

                            if (string.IsNullOrEmpty(zdmjVal))
                            {
                                errorMsg = "“占地面积”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }
                            break;
                        // These systems need only a non-empty 节点类型.
                        case "给水":
                        case "污水":
                        case "燃气":
                        case "电力":
                        case "路灯":
                        case "供热":
                        case "长输管道":
                        case "工业":
                            if (string.IsNullOrEmpty(jdlxVal))
                            {
                                errorMsg = "“节点类型”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }
                            break;
                        case "综合管廊":
                            if (string.IsNullOrEmpty(jdlxVal))
                            {
                                errorMsg = "“节点类型”值为空！";
                                AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                                continue;
                            }

                            break;
                        case "":
                            errorMsg = "“系统类型”格式不正确！";
                            AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                            continue;
                        default:
                            break;
                    }

                }
                else
                {
                    errorMsg = "缺少“系统属性”！";
                    AddReportDataBase(joinedElement, ref m_lstDatas, errorMsg, "错误", checkId);
                }
            }
        }
        /// <summary>
        /// Builds one finding tied to the element's id and name. CheckTypeID comes from the
        /// checker's CheckItemID and CheckSubTypeID from checkid, which is the sub item id at every
        /// call here. Major is fixed to 道路交通, and errorType becomes SpecialWarningName.
        /// </summary>
        public void AddReportDataBase(Element joinedElement, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType,ushort checkid)
        {
            ReportDataBase data = new ReportDataBase(m_doc.PathName);
            data.CheckTypeID = this.CheckItemID;
            data.CheckSubTypeID = checkid;
            data.ElemName = joinedElement.Name;
            data.ElemID = joinedElement.Id;
            data.Major = "道路交通";
            data.WarningDescription = errorMsg;
            data.SpecialWarningName = errorType;
            lstDatas.Add(data);
        }

    }
}
