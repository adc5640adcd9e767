/*
 * Checks the pipes of a Revit model against per-discipline property rules and records each finding
 * as a report row. DoCheck walks the sub-check IDs. For each one it clears the shared finding
 * list, deletes stored rows for the item, sub-check and model path, runs CheckPipePro for ID 1,
 * then exports the list and sends progress messages. For each pipe, CheckPipePro first requires
 * custom data holding a "管道类型" key. It then tests named parameters for a value and a display unit,
 * checks the allowed material, warns on values under 10 mm, and checks the discipline part of
 * "系统类型". The helpers read parameters by name and build the rows that are appended to m_lstDatas;
 * they rely on m_doc, which DoCheck sets.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using Belrovik.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using CommonMethod;


namespace Belrovik.UI.Check
{
    /// <summary>
    /// Not declared partial, so CheckItemID, SubCheckItemIDs, GetProjectInfoBjsx, the isContinue
    /// flag and the Send… messaging methods used below come from CCheckBase.
    /// </summary>
    public class PipeProCheck : CCheckBase
    {
        /// <summary>
        /// Set by DoCheck before any check runs. CheckPipePro collects from it and
        /// AddReportDataBase stamps its PathName on every row, so those methods need DoCheck to
        /// have run first.
        /// </summary>
        private Document m_doc;
        /// <summary>
        /// Holds findings for the current sub-check only. DoCheck clears it at the start of each
        /// sub-check ID and exports it at the end, and every AddReportDataBase call in CheckPipePro
        /// appends to it.
        /// </summary>
        private List<ReportDataBase> m_lstDatas = new List<ReportDataBase>();

        /// <summary>
        /// Returns true in every case, including when the user quits part way. A quit breaks out of
        /// the sub-check loop, but the end message for the whole item is still sent.
        /// </summary>
        public override bool DoCheck(Document doc)
        {
            SendMainCheckItemBeginMessage2MainForm(CheckItemID);
            m_doc = doc;
            // Runs after m_doc is stored; its return value is not used.
            base.DoCheck(doc);

            foreach (var checkid in SubCheckItemIDs)
            {
                //初始化
                m_lstDatas.Clear();
                // Tested after the list is cleared but before any database change, so quitting
                // leaves the stored rows of this and later sub-checks untouched.
                if (FormCheckMainDataUtil.MainDlgQuitState)
                {
                    break;
                }

                //移除数据库已存在数据
                ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).RemoveReportData(CheckItemID, checkid, m_doc.PathName);

                // The stored rows for this item, sub-check and model path were removed just above,
                // before the new findings are exported below.
                LogManager.GetStartTime();
                SendBegainMessage2MainForm(checkid);

                // Only ID 1 has a check. Any other sub-check ID still gets its stored rows
                // removed, begin and end messages, a log entry and an export of the empty list.
                switch (checkid)
                {
                    // 管线属性查看
                    case 1:
                        CheckPipePro(checkid);
                        break;
                }

                // Runs even when CheckPipePro stopped early through the cancel flag, so findings
                // for the pipes visited so far are still exported.
                ExportReportData(m_lstDatas);

                SendEndMessage2MainForm(checkid);

                LogManager.WriteSubItemLogReport(CheckItemID, checkid);
            }

            SendMainCheckItemEndMessage2MainForm(CheckItemID);

            return true;
        }


        /// <summary>
        /// 28.管线属性查看
        /// </summary>
        /// <param name="checkid"></param>
        public void CheckPipePro(ushort checkid)
        {
            //获取模型中的所有管道
            FilteredElementCollector collector = new FilteredElementCollector(m_doc);
            // OfClass keeps only pipe instances, and ToElements puts them in a list whose count
            // feeds the progress bar below.
            IList<Element> pipeList = collector.OfClass(typeof(Pipe)).ToElements();
            // With no pipes the method returns before reading the project's discipline string,
            // leaving the finding list empty.
            if (collector.Count() == 0)
            {
                return;
            }
            // This string picks the rule set in the switch below. For "综合管廊", or any value no case
            // names, pipes get only the missing-data check.
            string type = GetProjectInfoBjsx(m_doc);
            // Reads the custom per-element data used by the existence test and by the "管道类型"
            // lookups in the material rules.
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            foreach (var ele in pipeList)
            {
                // Cancel flag from the base class. Breaking skips the remaining pipes, and DoCheck
                // still exports what was found.
                if (!CCheckBase.isContinue)
                {
                    break;
                }
                // Called once per visited pipe, before any test, with the full pipe count.
                SendIncreaseProgressBar2MainForm(checkid, pipeList.Count);               
                {
                    // Pipes without their property data (an up/downstream end mark alone is not
                    // that) get one error and no further checks, since the lookups below need it.
                    bool isHave = manager.CheckIsHaveNumData(ele) && manager.GetData(ele).ContainsKey("管道类型");
                    if (!isHave)
                    {
                        AddReportDataBase(ele, ref m_lstDatas, "扩展数据为空！", "错误", checkid);
                        continue;
                    }
                    
                    
                    #region 管线需有直径、材质、长度、开始偏移、端点偏移、坡度、系统类型

                    // Holds the custom data; its "管道类型" key is there (tested above).
                    Dictionary<string, string> parDic = manager.GetData(ele);//获取自定义数据
                    // After each table entry that passes its value/unit test (other than 材质), all
                    // five of these names are read in millimetres, and any value below 10 adds a
                    // warning. A name the element lacks reads as -1 and is skipped.
                    string[] paraCheck = { "直径", "内径", "外径", "高度", "宽度" };//管线数据校验
                    // Each case works from a table of name/unit rows, then runs the shared "系统类型"
                    // check. The break of each case ends the switch, so no rules carry over
                    // between cases.
                    switch (type)
                    {

                        case "给水":
                        case "雨水":
                        case "污水":
                        case "燃气":
                        case "热力":
                        case "长输管道":
                        case "工业":
                            if (ele is Pipe)
                            {
                                // Each row pairs a parameter name with the DisplayUnitType member
                                // name its value must show. An empty unit means only a value is
                                // required. Example: 外径 displayed in centimetres fails and reports
                                // the empty/not-millimetre error.
                                string[,] arr = { { "外径", "DUT_MILLIMETERS" }, { "内径", "DUT_MILLIMETERS" }, { "直径", "DUT_MILLIMETERS" }, { "材质", "" }, { "长度", "" }, { "开始偏移", "" }, { "端点偏移", "" }, { "坡度", "" } };
                                for (int i = 0; i < arr.GetLength(0); i++)
                                {
                                    // A parameter the pipe lacks passes here when the row's unit
                                    // is empty and fails when a unit is required. So only rows
                                    // with a unit report a missing parameter.
                                    if (!IsParaValAndUint(ele, arr[i, 0], arr[i, 1]))
                                    {
                                        // The message mentions the unit only when the row requires
                                        // one.
                                        if (arr[i, 1] != "")
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr[i, 0] + "”值为空/单位不是“毫米”！", "错误", checkid);
                                        else
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr[i, 0] + "”值为空！", "错误", checkid);
                                    }
                                    else
                                    {
                                        // 材质 gets the allowed-material test instead of the 10 mm
                                        // test.
                                        if (arr[i, 0] == "材质")
                                        {
                                            // Values are matched against these lists by exact
                                            // string equality. material serves three 给水 pipe
                                            // types, material2 two other 给水 types, material3 both
                                            // 雨水 and 污水, material4 燃气 and material5 热力.
                                            string[] material = new string[] { "铸铁", "镀锌管", "PVC管", "钢管", "其他" };
                                            string[] material2 = new string[] { "钢管", "球墨", "PE管", "其他" };
                                            string[] material3 = new string[] { "混凝土", "HDPE管", "PVC", "玻璃钢夹沙", "其他" };
                                            string[] material4 = new string[] { "钢管", "铸铁管", "PE管", "混凝土", "其他" };
                                            string[] material5 = new string[] { "钢管", "其他" };
                                            string strvalue = GetParaVal(ele, arr[i, 0]);
                                            // 长输管道 and 工业 pipes have no material rule. Within 给水,
                                            // 雨水, 污水 and 燃气, a 管道类型 outside the listed names gets
                                            // no material check at all.
                                            if (type == "给水")
                                            {
                                                if (parDic["管道类型"] == "自来水管道" || parDic["管道类型"] == "消防管道" || parDic["管道类型"] == "分区压力管道")
                                                {
                                                    // IndexOf returns -1 when the displayed material is
                                                    // not in the list. Example: a 自来水管道 with "PE管" is
                                                    // reported because material lacks it, while the same
                                                    // value passes for a 引水管道 through material2.
                                                    if (Array.IndexOf(material, GetParaVal(ele, arr[i, 0])) < 0)
                                                    {
                                                        // The message quotes the pipe's 管道类型 value, not its
                                                        // material, followed by the allowed materials joined
                                                        // with "|".
                                                        AddReportDataBase(ele, ref m_lstDatas, "“" + parDic["管道类型"] + "”值为必需为：" + string.Join("|", material) + "！", "错误", checkid);
                                                    }
                                                }
                                                else if (parDic["管道类型"] == "引水管道" || parDic["管道类型"] == "再生水管道")
                                                {
                                                    if (Array.IndexOf(material2, GetParaVal(ele, arr[i, 0])) < 0)
                                                    {
                                                        AddReportDataBase(ele, ref m_lstDatas, "“" + parDic["管道类型"] + "”值为必需为：" + string.Join("|", material2) + "！", "错误", checkid);
                                                    }
                                                }
                                            }
                                            else if (type == "雨水")
                                            {
                                                if (parDic["管道类型"] == "雨水管道")
                                                {
                                                    if (Array.IndexOf(material3, GetParaVal(ele, arr[i, 0])) < 0)
                                                    {
                                                        AddReportDataBase(ele, ref m_lstDatas, "“" + parDic["管道类型"] + "”值为必需为：" + string.Join("|", material3) + "！", "错误", checkid);
                                                    }
                                                }
                                            }
                                            else if (type == "污水")
                                            {
                                                if (parDic["管道类型"] == "截流管" || parDic["管道类型"] == "污水管" || parDic["管道类型"] == "污水压力管")
                                                {
                                                    if (Array.IndexOf(material3, GetParaVal(ele, arr[i, 0])) < 0)
                                                    {
                                                        AddReportDataBase(ele, ref m_lstDatas, "“" + parDic["管道类型"] + "”值为必需为：" + string.Join("|", material3) + "！", "错误", checkid);
                                                    }
                                                }
                                            }
                                            else if (type == "燃气")
                                            {
                                                if (parDic["管道类型"] == "高压天燃气管道" || parDic["管道类型"] == "次高压天燃气管道" || parDic["管道类型"] == "中压天燃气管道" || parDic["管道类型"] == "低压天燃气管道" || parDic["管道类型"] == "管道液化气管" || parDic["管道类型"] == "输气长输管道")
                                                {
                                                    if (Array.IndexOf(material4, GetParaVal(ele, arr[i, 0])) < 0)
                                                    {
                                                        AddReportDataBase(ele, ref m_lstDatas, "“" + parDic["管道类型"] + "”值为必需为：" + string.Join("|", material4) + "！", "错误", checkid);
                                                    }
                                                }
                                            }
                                            else if (type == "热力")
                                            {
                                                // Unlike the other disciplines, 热力 applies material5
                                                // to every pipe, whatever its 管道类型.
                                                if (Array.IndexOf(material5, GetParaVal(ele, arr[i, 0])) < 0)
                                                {
                                                    AddReportDataBase(ele, ref m_lstDatas, "“" + parDic["管道类型"] + "”值为必需为：" + string.Join("|", material5) + "！", "错误", checkid);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This runs inside the per-entry loop, so it repeats
                                            // for every table entry that passes. Example: with
                                            // seven passing entries, a 直径 of 8 mm adds seven
                                            // identical warnings.
                                            foreach (var para in paraCheck)
                                            {
                                                var value = GetParaDoubleVal(ele, para);
                                                // GetParaDoubleVal scales feet to millimetres. 0.03
                                                // ft becomes 9.144 mm and warns; 0.05 ft becomes
                                                // 15.24 mm and passes.
                                                if (value != -1 && value < 10)
                                                {
                                                    AddReportDataBase(ele, ref m_lstDatas, "“" + para + "”值小于10！", "警告", checkid);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Checked once per pipe, after the table. Its unit is empty, so a
                                // pipe without this parameter passes here, and GetParaVal then
                                // yields an empty string.
                                if (!IsParaValAndUint(ele, "系统类型", ""))
                                {
                                    AddReportDataBase(ele, ref m_lstDatas, "“系统类型”值为空！", "错误", checkid);
                                }
                                else
                                {
                                    string strSys = GetParaVal(ele, "系统类型");
                                    // Split on '-'. "01-给水-生活" gives three parts, and the middle
                                    // one must equal the discipline. "给水-生活" gives two, and the
                                    // first must match. One part (including an empty value), or
                                    // four or more, adds no finding.
                                    var sysArr = strSys.Split('-');
                                    //检查类型
                                    if (sysArr.Length == 3)
                                    {
                                        if (sysArr[1] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }
                                    else if (sysArr.Length == 2)
                                    {
                                        if (sysArr[0] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }

                                }
                                // Ends the case for the Pipe branch; the other branch ends at the
                                // break after it.
                                break;

                            }
                            else
                            {
                                // Rows for elements that are not Pipe: height and width must show
                                // millimetres, and the other three rows only need a value, looked
                                // up by the exact names given. No material rule applies.
                                string[,] arr2 = { { "高度", "DUT_MILLIMETERS" }, { "宽度", "DUT_MILLIMETERS" }, { "长度", "" }, { "开始领衔", "" }, { "端点偏移", "" } };
                                for (int i = 0; i < arr2.GetLength(0); i++)
                                {
                                    if (!IsParaValAndUint(ele, arr2[i, 0], arr2[i, 1]))
                                    {
                                        if (arr2[i, 1] != "")
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr2[i, 0] + "”值为空/单位不是“毫米”！", "错误", checkid);
                                        else
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr2[i, 0] + "”值为空！", "错误", checkid);
                                    }
                                    else
                                    {
                                        foreach (var para in paraCheck)
                                        {
                                            var value = GetParaDoubleVal(ele, para);
                                            if (value != -1 && value < 10)
                                            {
                                                AddReportDataBase(ele, ref m_lstDatas, "“" + para + "”值小于10！", "警告", checkid);
                                            }
                                        }
                                    }
                                }
                                if (!IsParaValAndUint(ele, "系统类型", ""))
                                {
                                    AddReportDataBase(ele, ref m_lstDatas, "“系统类型”值为空！", "错误", checkid);
                                }
                                else
                                {
                                    string strSys = GetParaVal(ele, "系统类型");
                                    var sysArr = strSys.Split('-');
                                    //检查类型
                                    if (sysArr.Length == 3)
                                    {
                                        if (sysArr[1] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }
                                    else if (sysArr.Length == 2)
                                    {
                                        if (sysArr[0] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }

                                }
                            }
                            break;
                        case "电力":
                        case "通信":
                        case "路灯":
                            if (ele is Pipe)
                            {
                                // Rows for the 电力, 通信 and 路灯 disciplines: diameter in millimetres,
                                // length and both offsets in metres, and 孔数 only needs a value.
                                // There is no material rule. Example: a 长度 shown in millimetres
                                // fails and reports the empty/(毫)米 error.
                                string[,] arr = { { "直径", "DUT_MILLIMETERS" }, { "长度", "DUT_METERS" }, { "开始偏移", "DUT_METERS" }, { "端点偏移", "DUT_METERS" }, { "孔数", "" } };
                                for (int i = 0; i < arr.GetLength(0); i++)
                                {
                                    if (!IsParaValAndUint(ele, arr[i, 0], arr[i, 1]))
                                    {
                                        if (arr[i, 1] != "")
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr[i, 0] + "”值为空/单位不是“(毫)米”！", "错误", checkid);
                                        else
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr[i, 0] + "”值为空！", "错误", checkid);
                                    }
                                    else
                                    {
                                        // The same 10 mm warning as in the first case. It reads
                                        // only the five paraCheck names, so length and the offsets
                                        // shown in metres are not among the tested values.
                                        foreach (var para in paraCheck)
                                        {
                                            var value = GetParaDoubleVal(ele, para);
                                            if (value != -1 && value < 10)
                                            {
                                                AddReportDataBase(ele, ref m_lstDatas, "“" + para + "”值小于10！", "警告", checkid);
                                            }
                                        }
                                    }
                                }
                                // The same "系统类型" presence and discipline-part rule as in the
                                // first case.
                                if (!IsParaValAndUint(ele, "系统类型", ""))
                                {
                                    AddReportDataBase(ele, ref m_lstDatas, "“系统类型”值为空！", "错误", checkid);
                                }
                                else
                                {
                                    string strSys = GetParaVal(ele, "系统类型");
                                    var sysArr = strSys.Split('-');
                                    //检查类型
                                    if (sysArr.Length == 3)
                                    {
                                        if (sysArr[1] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }
                                    else if (sysArr.Length == 2)
                                    {
                                        if (sysArr[0] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }

                                }

                            }
                            else
                            {
                                // The same rows and rules as the non-Pipe branch of the first
                                // case.
                                string[,] arr2 = { { "高度", "DUT_MILLIMETERS" }, { "宽度", "DUT_MILLIMETERS" }, { "长度", "" }, { "开始领衔", "" }, { "端点偏移", "" } };
                                for (int i = 0; i < arr2.GetLength(0); i++)
                                {
                                    if (!IsParaValAndUint(ele, arr2[i, 0], arr2[i, 1]))
                                    {
                                        if (arr2[i, 1] != "")
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr2[i, 0] + "”值为空/单位不是“毫米”！", "错误", checkid);
                                        else
                                            AddReportDataBase(ele, ref m_lstDatas, "“" + arr2[i, 0] + "”值为空！", "错误", checkid);
                                    }
                                    else
                                    {
                                        foreach (var para in paraCheck)
                                        {
                                            var value = GetParaDoubleVal(ele, para);
                                            if (value != -1 && value < 10)
                                            {
                                                AddReportDataBase(ele, ref m_lstDatas, "“" + para + "”值小于10！", "警告", checkid);
                                            }
                                        }
                                    }
                                }
                                if (!IsParaValAndUint(ele, "系统类型", ""))
                                {
                                    AddReportDataBase(ele, ref m_lstDatas, "“系统类型”值为空！", "错误", checkid);
                                }
                                else
                                {
                                    string strSys = GetParaVal(ele, "系统类型");
                                    var sysArr = strSys.Split('-');
                                    //检查类型
                                    if (sysArr.Length == 3)
                                    {
                                        if (sysArr[1] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }
                                    else if (sysArr.Length == 2)
                                    {
                                        if (sysArr[0] != type)
                                        {
                                            AddReportDataBase(ele, ref m_lstDatas, "“系统类型”的规则为“（编号）-系统类型-系统名称”！", "错误", checkid);
                                        }
                                    }

                                }

                            }

                            break;
                        // No rules for this discipline, so its pipes only get the missing-data
                        // check made before the switch.
                        case "综合管廊":
                            break;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// 检查字典是否包含对应Key
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        private bool IsNull(Dictionary<string, string> dic, string keyStr)
        {
            // First throws InvalidOperationException when no entry has the key, so callers need
            // the key to be present. A present key with a null or empty value returns true.
            if (string.IsNullOrEmpty(dic.First(c => c.Key == keyStr).Value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加对应检查点数据
        /// </summary>
        /// <param name="joinedElement">要添加的对象</param>
        /// <param name="lstDatas">数据集合</param>
        /// <param name="errorMsg">问题描述</param>
        /// <param name="errorType">问题类型</param>
        /// <param name="checkid">检查点ID</param>
        public void AddReportDataBase(Element joinedElement, ref List<ReportDataBase> lstDatas, string errorMsg, string errorType, ushort checkid)
        {
            // Every row carries the model path, the item and sub-check IDs, the element's name and
            // id, a fixed major of "道路交通", and the given message and severity label (callers here
            // pass "错误" or "警告").
            ReportDataBase data = new ReportDataBase(m_doc.PathName);
            data.CheckTypeID = CheckItemID;
            data.CheckSubTypeID = checkid;
            data.ElemName = joinedElement.Name;
            data.ElemID = joinedElement.Id;
            data.Major = "道路交通";
            data.WarningDescription = errorMsg;
            data.SpecialWarningName = errorType;
            // Only appends to the list. Nothing reaches the database until DoCheck exports the
            // list at the end of the sub-check.
            lstDatas.Add(data);
        }

        /// <summary>
        /// 检查参数值是否为空及单位是否匹配
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="key"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        private bool IsParaValAndUint(Element ele, string key, string unit)
        {
            // An empty name always fails, whatever the unit.
            if (!string.IsNullOrEmpty(key))
            {
                Parameter par = ele.LookupParameter(key);
                // A present parameter with no display string fails, whatever the unit.
                if (par != null && string.IsNullOrEmpty(par.AsValueString()))
                {
                    return false;
                }
                else
                {
                    if (unit != "")
                    {
                        // Compares the enum member name of the parameter's display unit, so unit
                        // must be spelled like "DUT_MILLIMETERS". A missing parameter fails only
                        // on this path, where a unit is required.
                        return par != null && par.DisplayUnitType.ToString() == unit;
                    }
                    else
                    {
                        // No unit required: true for a present non-empty value, and also for a
                        // missing parameter.
                        return true;
                    }

                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="element"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetParaVal(Element element, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                Parameter par = element.LookupParameter(key);
                // Returns the display string as Revit formats it. Callers compare it with the
                // material lists and split it on '-'.
                if (par != null && !string.IsNullOrEmpty(par.AsValueString()))
                {
                    return par.AsValueString();
                }
                else
                {
                    // An empty string stands for both a missing parameter and one with no display
                    // string.
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 获取参数的毫米数值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private double GetParaDoubleVal(Element element, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                Parameter par = element.LookupParameter(key);
                if (par != null)
                {
                    // Revit keeps lengths internally in feet, and 304.8 converts them to
                    // millimetres; for example, 0.1 ft gives 30.48.
                    return par.AsDouble() * 304.8;
                }
                else
                {
                    // -1 marks a missing parameter, and callers skip it with their value != -1
                    // test.
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }

    }
}
