/*
 * Sets up the application's main window, a form with no controls added.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.IO;
using EvdeLio.PipeJson;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using EvdeLio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ExcelTest;

namespace QuabeNixExportZiShenBiao
{
    public partial class GenerateZishenbiao
    {
        /// <summary>
        /// 获取当前Document的报建大类类型
        /// </summary>
        public static string GetDocBaoJianDaleiType(Document doc)
        {
            // type starts as "" so a missing parameter falls through to the final return. Only
            // three category values map to labels.
            var type = "";
            var param = doc.ProjectInformation.LookupParameter("报建大类");
            if (param != null)
                type = param.AsString() ?? param.AsValueString();
            if (type == "市政管线")
                return "BIM市政管线";
            if (type == "道路交通")
                return "BIM交通";
            if (type == "海绵城市")
                return "BIM海绵城市";
            // An unknown or missing category yields "", which makes both GetZishenbiao overloads
            // stop before any file is produced.
            return "";
        }

        /// <summary>
        /// Returns the raw "报建事项" text without mapping, or "" when the parameter is absent.
        /// </summary>
        public static string GetDocBaojianshixiang(Document doc)
        {
            var baojianshixiang = "";
            var param = doc.ProjectInformation.LookupParameter("报建事项");
            if (param != null)
                baojianshixiang = param.AsString() ?? param.AsValueString();
            return baojianshixiang;
        }

        /// <summary>
        /// 创建自审表
        /// </summary>
        public static bool GetZishenbiao()
        {
            // result starts true and is only ever cleared. A failing XML or Excel step makes the
            // method return false, but the remaining steps still run.
            var result = true;
            ExcelTest.NJZiShenBiaoExcel excel = new NJZiShenBiaoExcel();
            var baojianDatype = GetDocBaoJianDaleiType(ExportSetting.curDoc);
            var baojianshixiang = GetDocBaojianshixiang(ExportSetting.curDoc);
            // The template paths are joined to dllDir with a literal backslash, while the output
            // paths below use Path.Combine.
            var fileFromExcel = ExportSetting.dllDir + @"\自审表填写内容.xlsx";
            var fileToExcel = ExportSetting.dllDir + @"\自审表模板.xlsx";
            var fileExcel = System.IO.Path.Combine(ExportSetting.outdir, ExportSetting.njmName + ".xlsx");
            var fileJson = System.IO.Path.Combine(ExportSetting.tempdir, "自审.json");
            var fileXml = System.IO.Path.Combine(ExportSetting.tempdir, "自审.xml");
            // The paths are built first, but nothing is written when either project value is
            // empty, and false is returned.
            if (baojianDatype == "" || baojianshixiang == "") return false;
            excel.SetZishenbiaoParameter(baojianDatype, baojianshixiang, fileFromExcel, fileToExcel, fileExcel, fileJson, fileXml);
            // The order is required. The review items must exist before GetAllShenchaData keys its
            // tallies on them, and the JSON, XML and Excel steps read both collections.
            excel.allShenchaNeirong = excel.GetAllShemchaNeirong();
            excel.allShenchaData = GenerateZishenbiao.GetAllShenchaData(excel.allShenchaNeirong);
            // The JSON result is stored on the object, but nothing here checks whether it
            // succeeded.
            excel.jsonData = excel.CreateJson(excel.allShenchaNeirong, excel.allShenchaData);
            if (!excel.CreateXml(excel.allShenchaNeirong, excel.allShenchaData))
            {
                result = false;
            }
            // allShenchaData is passed by ref, so CreateExcel can replace the dictionary held on
            // the excel object.
            if (excel.CreateExcel(excel.allShenchaNeirong, ref excel.allShenchaData))
            {
                // The workbook is copied into the temp folder as 自审表.xlsx, overwriting any earlier
                // copy.
                File.Copy(fileExcel, System.IO.Path.Combine(ExportSetting.tempdir, "自审表.xlsx"), true);
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Workbook-only variant. It passes empty JSON and XML paths, ignores whether CreateExcel
        /// succeeds, and returns silently when either project value is empty.
        /// </summary>
        public static void GetZishenbiao(string outFile)
        {
            ExcelTest.NJZiShenBiaoExcel excel = new NJZiShenBiaoExcel();
            var baojianDatype = GetDocBaoJianDaleiType(ExportSetting.curDoc);
            var baojianshixiang = GetDocBaojianshixiang(ExportSetting.curDoc);
            var fileFromExcel = ExportSetting.dllDir + @"\自审表填写内容.xlsx";
            var fileToExcel = ExportSetting.dllDir + @"\自审表模板.xlsx";
            if (baojianDatype == "" || baojianshixiang == "") return;
            excel.SetZishenbiaoParameter(baojianDatype, baojianshixiang, fileFromExcel, fileToExcel, outFile,  "", "");
            excel.allShenchaNeirong = excel.GetAllShemchaNeirong();
            excel.allShenchaData = GenerateZishenbiao.GetAllShenchaData(excel.allShenchaNeirong);
            excel.CreateExcel(excel.allShenchaNeirong, ref excel.allShenchaData);
        }

        #region 统计工程量
        /// <summary>
        /// Sums pipe lengths into data. A pipe counts only if its system name equals
        /// ExportSetting.baojianshixiang. Its key is built from its type and the values of the
        /// listed review items, in list order, so pipes with identical keys share one entry whose
        /// changdu accumulates.
        /// </summary>
        public static void GetGuanxianAllShenchaData(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong,
            ref Dictionary<string, TongjiVal> data)
        {
            // The item is taken from ExportSetting.baojianshixiang, not from the document
            // parameter read by GetDocBaojianshixiang.
            string baojianshixiang = ExportSetting.baojianshixiang;
            IList<Element> arrPipes = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements();
            // Alias table for "<item>类型". DictionaryLeixingAlias uses it to map a schema type name
            // to the name used in the review item table.
            var leixingDic = ExportCommonFunctions.GetZishenBiaoZhuanyeLeixingVals(baojianshixiang + "类型");
            foreach (var pipe in arrPipes)
            {
                string systempName = ExportCommonFunctions.GetSystemName(pipe);
                if (baojianshixiang != systempName) continue;
                var schemaDic = ExportSetting.commonSchemaManager.GetData(pipe);
                // Pipes without schema data or without a "管道类型" entry are logged and skipped.
                if (schemaDic == null || !schemaDic.ContainsKey("管道类型"))
                {
                    ExportCommonFunctions.dPrint("生成自审表时，发现" + baojianshixiang + "管道没有定义，管道的revitId为" + pipe.Id + ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                    continue;
                }
                string leixing = schemaDic["管道类型"];
                var tempIsChanged = false;
                leixing = ExportCommonFunctions.DictionaryLeixingAlias(leixingDic, leixing, ref tempIsChanged);
                // Types missing from the review table are logged and skipped, so they never reach
                // data.
                if (!allShemchaNeirong.ContainsKey(leixing))
                {
                    ExportCommonFunctions.dPrint("生成自审表时，发现" + leixing + "不在审查内容表中,跳过。");
                    continue;
                }
                var neirongs = allShemchaNeirong[leixing];
                string key = "";
                // The type name starts the key unless the list has "压力/电压" and either the system
                // is 燃气, or the system is 长输管道 with medium 液化石油气. In those two cases the pressure
                // branch below supplies the key's leading text instead.
                if ((!ExportCommonFunctions.ExtringKey(neirongs, "压力/电压") || systempName != "燃气") &&
                    (!ExportCommonFunctions.ExtringKey(neirongs, "压力/电压") || systempName != "长输管道" ||
                    !schemaDic.ContainsKey("介质") || schemaDic["介质"] != "液化石油气"))
                {
                    key += leixing;
                }

                foreach (var pair in neirongs)
                {
                    string propName = pair.Key;
                    // Length and count are quantities rather than key parts; they are handled
                    // after the loop.
                    if (propName == "长度" || propName == "数量") continue;

                    if (propName == "压力/电压")
                    {
                        if (systempName == "燃气" && schemaDic.ContainsKey("压力等级"))
                        {
                            string recyv = "";
                            // Pressure grading, with each range's upper bound inclusive. For
                            // example, 0.8 gives 次高压天然气管道 and the key becomes "次高压天然气管道,0.80". A
                            // value above 4 is logged, leaves recyv empty and adds only
                            // ",<value>".
                            var value = schemaDic["压力等级"].ToDouble();
                            if (value > 1.6 && value <= 4)
                            {
                                recyv = "高压天然气管道";
                            }
                            else if (value > 0.4 && value <= 1.6)
                            {
                                recyv = "次高压天然气管道";
                            }
                            else if (value > 0.01 && value <= 0.4)
                            {
                                recyv = "中压天然气管道";
                            }
                            else if (value <= 0.01)
                            {
                                recyv = "低压天然气管道";
                            }
                            else
                            {
                                ExportCommonFunctions.dPrint("燃气管道压力范围异常,revitid=" + pipe.Id.IntegerValue+ ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                            }
                            // The grade is appended with no comma before it, because for gas the
                            // type name was left out, so the grade is the key's first part.
                            key += recyv;
                            key += "," + value.ToString("f2");
                        }
                        else if (systempName == "电力" && schemaDic.ContainsKey("电压"))
                        {
                            var value = schemaDic["电压"].ToDouble();
                            key += "," + value.ToString("f2");
                        }
                        else if (systempName == "长输管道" && schemaDic.ContainsKey("介质") && schemaDic["介质"] == "液化石油气")
                        {
                            // The text already ends in a comma and the pressure adds another. For
                            // example, 1.6 gives "管道液化气,,1.60".
                            key += "管道液化气,";
                            if (schemaDic.ContainsKey("压力等级"))
                            {
                                var value = schemaDic["压力等级"].ToDouble();
                                key += "," + value.ToString("f2");
                            }
                            else
                            {
                                ExportCommonFunctions.dPrint("长输管道-液化石油气没包含压力等级属性,revitid=" + pipe.Id.IntegerValue + ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                                // When the pressure grade is missing, "0.00" stands in so that
                                // such pipes still group together.
                                key += "," + "0.00";
                            }
                        }
                        else
                        {
                            // Fallback for other systems, including 燃气 without "压力等级". Voltage and
                            // pressure are each appended when present, and nothing is added when
                            // both are absent.
                            if (schemaDic.ContainsKey("电压"))
                            {
                                var value = schemaDic["电压"].ToDouble();
                                key += "," + value.ToString("f2");
                            }
                            if (schemaDic.ContainsKey("压力等级"))
                            {
                                var value = schemaDic["压力等级"].ToDouble();
                                key += "," + value.ToString("f2");
                            }
                        }
                    }
                    else if (propName == "管径")
                    {
                        // Diameter label: DN (nominal) for water and for steel gas pipes, De
                        // (outer) for PE gas pipes and any other system, d (inner) for sewage and
                        // rain. The value is multiplied by 1000 and rounded, so 0.2 gives DN200.
                        // Math.Round rounds midpoints to the even number.
                        string guancaiVal="";
                        if (systempName == "给水" || 
                            (systempName == "燃气" &&
                             PipeBase.GetGuancaiMing(pipe) == "钢管"))
                        {
                            guancaiVal = "DN" + Math.Round(PipeBase.GetNormalDn(pipe) * 1000).ToString();
                        }
                        else if (systempName == "燃气" &&
                                 PipeBase.GetGuancaiMing(pipe) == "PE管")
                        {
                            guancaiVal = "De" + Math.Round(PipeBase.GetWaijing(pipe) * 1000).ToString();
                        }
                        else if (systempName == "污水" || systempName == "雨水")
                        {
                            guancaiVal = "d" + Math.Round(PipeBase.GetNeijing(pipe) * 1000).ToString();
                        }
                        else
                        {
                            guancaiVal = "De" + Math.Round(PipeBase.GetWaijing(pipe) * 1000).ToString();
                        }
                        key += "," + guancaiVal;
                    }
                    else if (propName == "断面（宽*高）")
                    {
                        // Only box pipes have a cross-section. Width 2.0 and height 1.5 give
                        // ",2000*1500". Other pipes are logged and the key gets no part for this
                        // item.
                        if (PipeBase.isFangguan(pipe))
                        {
                            key += "," + Math.Round(PipeBase.GetGuankuan(pipe) * 1000) + "*" +
                                   Math.Round(PipeBase.GetGuangao(pipe) * 1000);
                        }
                        else
                        {
                            ExportCommonFunctions.dPrint("导出自审表时，统计断面属性时，管道不包含高度和宽度属性,revitid=" + pipe.Id.IntegerValue + ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                        }
                    }
                    else if (propName == "孔数")
                    {
                        var kongShu = PipeBase.GetKongshu(pipe);
                        // GetKongshu returns -1 for a missing count. Such pipes are logged and no
                        // part is appended.
                        if (kongShu == -1)
                        {
                            ExportCommonFunctions.dPrint("导出自审表时，管道不包含孔数属性,revitid=" + pipe.Id.IntegerValue + ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                        }
                        else
                        {
                            key += "," + kongShu;
                        }
                    }
                    else
                    {
                        // Any other item is read from the element parameter of the same name. A
                        // missing parameter appends ",未知<name>", so those pipes still group
                        // together under a marked key.
                        var tempParam = pipe.LookupParameter(propName);
                        if (tempParam == null)
                        {
                            key += ",未知" + propName;
                            ExportCommonFunctions.dPrint("导出自审表时，管道不包含" + propName + "属性,revitid=" + pipe.Id.IntegerValue+",nodeid="+ ExportSetting.ElementId_Node_dic[pipe.Id]);
                        }
                        else
                        {
                            // The display string is preferred, with the raw string as fallback.
                            key += "," + (tempParam.AsValueString() ?? tempParam.AsString());
                        }
                    }
                }
                // Length is added only when the item list contains "长度". Otherwise the key is
                // built but the pipe contributes nothing. The first pipe for a key gets a fresh
                // TongjiVal, and the entry is written back afterwards.
                if (ExportCommonFunctions.ExtringKey(neirongs, "长度"))
                {
                    TongjiVal val = null;
                    if (!data.ContainsKey(key))
                    {
                        val = new TongjiVal();
                    }
                    else
                    {
                        val = data[key];
                    }
                    val.changdu += PipeBase.GetChangdu(pipe);
                    data[key] = val;
                }
            }
        }

        //综合管廊2.0版导出时会导出group，所以重新统计节点等。
        public static void GetGuanLangData(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong,
            ref Dictionary<string, TongjiVal> data)
        {
            // Runs only for the 综合管廊 item. It tallies Group elements instead of pipes.
            string baojianshixiang = ExportSetting.baojianshixiang;
            if (baojianshixiang != "综合管廊") return;
            IList<Element> arrDatas = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Group)).ToElements();
            var leixingDic = ExportCommonFunctions.GetZishenBiaoZhuanyeLeixingVals(baojianshixiang + "类型");
            // The cast is valid because the collector was filtered to Group.
            foreach (Group group in arrDatas)
            {
                var schemaDic = ExportSetting.commonSchemaManager.GetData(group);
                // A group counts only if its schema data has "管道类别" and has "数据类型" equal to
                // "管廊属性". All others are logged and skipped.
                if (schemaDic == null || !schemaDic.ContainsKey("管道类别") ||
                    !schemaDic.ContainsKey("数据类型") || schemaDic["数据类型"] != "管廊属性")
                {
                    ExportCommonFunctions.dPrint("生成自审表时，发现" + baojianshixiang + "没有定义，管道的revitId为" + group.Id + ",nodeid=" + ExportSetting.ElementId_Node_dic[group.Id]);
                    continue;
                }
                string leixing = schemaDic["管道类别"];
                var tempIsChanged = false;
                leixing = ExportCommonFunctions.DictionaryLeixingAlias(leixingDic, leixing, ref tempIsChanged);
                if (!allShemchaNeirong.ContainsKey(leixing))
                {
                    ExportCommonFunctions.dPrint("生成自审表时，发现" + leixing + "不在审查内容表中。");
                    continue;
                }
                var neirongs = allShemchaNeirong[leixing];
                string key = "";
                // Unlike the pipe keys, a group key always starts with its type.
                key += leixing;//类型
                foreach (var pair in neirongs)
                {

                    string propName = pair.Key;
                    if (propName == "长度" || propName == "数量") continue;
                    if (propName == "断面（宽*高）")
                    {
                        // The cross-section is copied verbatim from the schema's "断面尺寸" text
                        // rather than computed.
                        key += "," + schemaDic["断面尺寸"];
                    }
                    else if (propName == "孔数")
                    {
                        // The hole count is the number of entries under ComponentDatas in the
                        // "舱室数据" JSON. For example, three cabins append ",3".
                        JObject jobj = (JObject)JsonConvert.DeserializeObject(schemaDic["舱室数据"]);
                        int cabNum = jobj["ComponentDatas"].Count();
                        key += "," + cabNum;
                    }
                    else
                    {
                        var tempParam = group.LookupParameter(propName);
                        if (tempParam == null)
                        {
                            key += ",未知" + propName;
                            ExportCommonFunctions.dPrint("导出自审表时，管道不包含" + propName + "属性,revitid=" + group.Id.IntegerValue + ",nodeid=" + ExportSetting.ElementId_Node_dic[group.Id]);
                        }
                        else
                        {
                            key += "," + (tempParam.AsValueString() ?? tempParam.AsString());
                        }
                    }
                }
                    
                if (ExportCommonFunctions.ExtringKey(neirongs, "长度"))
                {
                    TongjiVal val = null;
                    if (!data.ContainsKey(key))
                    {
                        val = new TongjiVal();
                    }
                    else
                    {
                        val = data[key];
                    }
                    // Revit returns lengths in feet, and 0.3048 converts them to metres, so a
                    // 100-foot group line adds 30.48.
                    val.changdu += GetGroupLineLength(group)*0.3048; //综合管廊2.0 长度统一按照米为单位
                    data[key] = val;
                }
            }
        }

        /// <summary>
        /// Counts non-pipe family instances of the current system, such as nodes, keyed by node
        /// type plus parameter values.
        /// </summary>
        public static void GetGuanxianJiedianAllShenchaData(
            Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong,
            ref Dictionary<string, TongjiVal> data)
        {
            string baojianshixiang = ExportSetting.baojianshixiang;
            var arrchai = new FilteredElementCollector(ExportSetting.curDoc);
            var leixingDic = ExportCommonFunctions.GetZishenBiaoZhuanyeLeixingVals(baojianshixiang + "类型");
            foreach (var pipe in arrchai.OfClass(typeof(FamilyInstance)).ToElements())
            {
                if (pipe is Pipe)
                {
                    continue;
                }
                // Elements from other systems are skipped, using the same filter as the pipe
                // tally.
                if (ExportCommonFunctions.GetSystemName(pipe) != ExportSetting.baojianshixiang) continue;
                string key = "";
                var schemaDic = ExportSetting.commonSchemaManager.GetData(pipe);
                // Instances without schema data or a "节点类型" entry are logged and skipped.
                if (schemaDic == null || !schemaDic.ContainsKey("节点类型"))
                {
                    ExportCommonFunctions.dPrint("生成自审表时，发现" + baojianshixiang + "节点没有定义，节点的revitId为" + pipe.Id + ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                    continue;
                }
                string leixing = schemaDic["节点类型"];
                var tempIsChanged = false;
                leixing = ExportCommonFunctions.DictionaryLeixingAlias(leixingDic, leixing, ref tempIsChanged);
                // The type starts the key. If the type is not in the review table, the loop moves
                // on and the partly built key is discarded.
                key += leixing;
                if (!allShemchaNeirong.ContainsKey(leixing))
                {
                    ExportCommonFunctions.dPrint("生成自审表时，发现" + leixing + "不在审查内容表中。");
                    continue;
                }
                var neirongs = allShemchaNeirong[leixing];
                foreach (var pair in neirongs)
                {
                    string propName = pair.Key;
                    if (propName == "长度" || propName == "数量") continue;
                    // Every listed item is read as an element parameter, with no special handling
                    // as there is for pipes.
                    var tempParam = pipe.LookupParameter(propName);
                    if (tempParam == null)
                    {
                        key += ",未知" + propName;
                        ExportCommonFunctions.dPrint("导出自审表时，管道节点不包含" + propName + "属性,revitid=" + pipe.Id.IntegerValue + ",nodeid=" + ExportSetting.ElementId_Node_dic[pipe.Id]);
                    }
                    else
                    {
                        key += "," + (tempParam.AsValueString() ?? tempParam.AsString());
                    }
                }
                // An instance counts only when its list has "数量" and lacks "长度". Each such
                // instance adds 1 to its key's shuliang.
                if (!ExportCommonFunctions.ExtringKey(neirongs, "长度") && (ExportCommonFunctions.ExtringKey(neirongs, "数量")))
                {
                    TongjiVal val = null;
                    if (!data.ContainsKey(key))
                    {
                        val = new TongjiVal();
                    }
                    else
                    {
                        val = data[key];
                    }
                    val.shuliang++;
                    data[key] = val;
                }
            }
        }


        #endregion

        /// <summary>
        /// 获取统计总数值
        /// </summary>
        /// <param name="allShemchaNeirong"></param>
        /// <returns></returns>
        public static Dictionary<string, TongjiVal> GetAllShenchaData(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong)
        {
            // All collectors add to this one dictionary, so group, pipe and node keys share one
            // namespace. Identical keys from different sources merge.
            Dictionary<string, TongjiVal> data = new Dictionary<string, TongjiVal>();
            // The raw category text is compared here, not the mapped label. A 海绵城市 project, or any
            // other category, gets an empty dictionary.
            var projectType = ExportCommonFunctions.GetProjectInfo("报建大类");
            if (projectType == "市政管线")
            {
                // GetGuanLangData returns at once unless the item is 综合管廊, so for other items only
                // pipes and nodes are tallied.
                GetGuanLangData(allShemchaNeirong, ref data);
                GetGuanxianAllShenchaData(allShemchaNeirong, ref data);
                GetGuanxianJiedianAllShenchaData(allShemchaNeirong, ref data);
            }
            else if (projectType == "道路交通")
            {
                // Road projects are handled entirely by DaoluZishenBiao, which fills the same
                // dictionary.
                DaoluZishenBiao.CreateDaoluZishenbiao(allShemchaNeirong, ref data);
            }
            return data;
        }
    }
}
