/*
 * Builds the road-discipline self-review tally from the open Revit document, summing lengths and
 * counts under keys made of a review type plus the attribute values that type's columns require.
 * CreateDaoluZishenbiao calls the collectors in turn, each adding into the same data dictionary
 * passed by ref. Centre-line groups contribute per-segment lengths converted from feet to metres,
 * and annotation markers contribute a stored length, a chainage difference or a count of one.
 * allShemchaNeirong maps each review type to its column names, which decide both the key's parts
 * and whether length or count is accumulated.
 */
using Autodesk.Revit.DB;
using BelroVik.Utility;
using EvdeLio;
using NPOI.SS.Formula.Functions;
using NPOI.XSSF.UserModel;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExcelTest
{
    public class DaoluZishenBiao
    {
        /// <summary>
        /// 创建道路专业自审表
        /// </summary>
        public static bool CreateDaoluZishenbiao(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong, ref Dictionary<string, TongjiVal> data)
        {
            // Every step writes into the same dictionary, and a false from any step ends the run
            // before the later steps are called.
            if (!GetZhongxinxianData(allShemchaNeirong, ref data))
                return false;
            if(!GetBiaojiData(allShemchaNeirong, ref data))
                return false;
            if (!GetLiJiaoData(allShemchaNeirong, ref data))
                return false;
            return true;
        }

        /// <summary>
        /// 计算道路中心线数据。
        /// </summary>
        public static bool GetZhongxinxianData(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong, ref Dictionary<string, TongjiVal> data)
        {
            string baojiDalei = ExportCommonFunctions.GetProjectInfo("报建大类");
            // The 报建事项 value serves twice: as the 专业类型 each centre line must carry, and as the
            // stem of the alias table name read below.
            string baojiShixiang = ExportCommonFunctions.GetProjectInfo("报建事项");

            // Every Group in the document is collected, and only those whose name contains 道路中心线
            // are processed.
            IList<Element> daolu = new FilteredElementCollector(ExportSetting.curDoc)
                .OfClass(typeof(Group))
                .ToElements();
            // The alias map translates a segment's road class into the key used by
            // allShemchaNeirong.
            Dictionary<string, string> ZhuanyeLeixingMap = ExportCommonFunctions.GetZishenBiaoZhuanyeLeixingVals(baojiShixiang + "类型");
            foreach (Group dianyuan in daolu)
            {
                if (!dianyuan.Name.Contains("道路中心线"))
                    continue;
                Dictionary<string, string> propertys = ExportSetting.commonSchemaManager.GetData(dianyuan);
                if (propertys == null)
                    continue;
                // Centre lines tagged with a different discipline than the project's 报建事项 are
                // skipped.
                if (!propertys.ContainsKey("专业类型") || propertys["专业类型"] != baojiShixiang)
                    continue;
                // 如果不是审查道路，则不参与生成自审表
                if (propertys["中心线类型"] != "审查道路")
                    continue;
                // The 分段信息 JSON gives one FragmentationData per segment, and that list is matched
                // by index to the segment lengths computed below.
                string str_fengduanxinxi = propertys["分段信息"];
                ShenChaRoadInfo msharoad = new ShenChaRoadInfo();
                msharoad.LoadJson(str_fengduanxinxi);
                int curId = propertys["起始线段ID"].ToInt();
                List<RoadLineType> lines = ExportCommonFunctions.GroupToCenterLine(dianyuan);
                Hashtable cursorTable = new Hashtable();

                // Marker points placed on the centre line split it into segments, and each marker
                // is snapped onto the nearest curve.
                List<XYZ> lstBiaoji = ExportCommonFunctions.GetCenterLineBiaojiPoint(dianyuan);

                List<KeyValuePair<int, XYZ>> tempFenduan = new List<KeyValuePair<int, XYZ>>();
                foreach (XYZ item in lstBiaoji)
                {
                    // targetLine stays -1 when no curve returns a closest point, and then the
                    // marker is dropped.
                    double minValue = double.MaxValue;//m某个标记到某条线上的点的最短距离
                    XYZ closePoint = new XYZ();
                    int targetLine = -1;
                    //在所有线段中寻找与当前分段标记关联的线段，组合为分段点
                    for (int i = 0; i < lines.Count; i++)
                    {
                        XYZ closestPointTo = ExportCommonFunctions.GetClosestPointTo(lines[i].curve, item, false);
                        if (closestPointTo == null)
                            continue;
                        double dis = closestPointTo.DistanceTo(item);
                        // A strict comparison keeps the lower curve index when two curves are
                        // equally close.
                        if (dis < minValue)
                        {
                            closePoint = closestPointTo;
                            minValue = dis;
                            targetLine = i;
                        }

                    }
                    if (targetLine != -1)
                        tempFenduan.Add(new KeyValuePair<int, XYZ>(targetLine, closePoint));
                }
                // Split points are ordered by curve index, then by distance from that curve's
                // start point. For example (2,P), (1,A at 5 ft), (1,B at 3 ft) sort to B, A, P.
                tempFenduan.Sort((x, y) =>
                {
                    if (x.Key.CompareTo(y.Key) != 0)
                    {
                        return x.Key.CompareTo(y.Key);
                    }
                    else
                    {
                        int cur = x.Key;
                        XYZ value = lines[cur].sta;
                        return x.Value.DistanceTo(value).CompareTo(y.Value.DistanceTo(value));
                    }
                });

                // One length is produced per segment, read by the same index i as
                // lstFragmentationData.
                List<double> fendianChangdus = ExportCommonFunctions.GetFenDuanChangdu(tempFenduan, lines);
                for (int i = 0; i < msharoad.lstFragmentationData.Count; i++)
                {
                    double fendaunchangdu = fendianChangdus[i];
                    FragmentationData fendianData = msharoad.lstFragmentationData[i];
                    // Railway segments are keyed by RoadGrade, and all other segments by
                    // RoadClass.
                    string key0 = propertys["专业类型"] == "铁路" ? fendianData.RoadGrade : fendianData.RoadClass;
                    bool SpecialShiXiangFlag = false;
                    // The special-handling flag is set by the alias lookup but not consulted on
                    // this path.
                    key0 = ExportCommonFunctions.DictionaryLeixingAlias(ZhuanyeLeixingMap, key0, ref SpecialShiXiangFlag);
                    // An unknown type is logged and only this segment is skipped, so later
                    // segments of the same line still count.
                    if (!allShemchaNeirong.ContainsKey(key0))
                    {
                        ExportCommonFunctions.dPrint($"生成自审表时，发现{key0}不在审查内容表中。");
                        continue;
                    }
                    List<KeyValuePair<string, double>> vals = allShemchaNeirong[key0];
                    // The key is the type followed by one comma-joined value per attribute column.
                    // For example, type X with columns 长度, 标准断面宽/宽度 and 双向机动车道数, width 40 and 6
                    // lanes, gives "X,40,6".
                    string d_key = "";
                    d_key += key0;
                    foreach (KeyValuePair<string, double> kv in vals)
                    {
                        string key = kv.Key;
                        switch (key)
                        {
                            // Measure columns add nothing to the key; they only decide below what
                            // gets accumulated.
                            case "长度":
                            case "长度/转弯半径":
                            case "数量":
                            case "轨数":
                                break;
                            case "标准断面宽/宽度":
                                d_key += "," + fendianData.StandardWidth;
                                break;
                            case "敷设形式":
                                // A segment record holds no laying form; it is read like any
                                // other attribute.
                                goto default;
                            case "横断面形式":
                                d_key += "," + fendianData.CrossSectionStyle;
                                break;
                            case "双向机动车道数":
                                d_key += ("," + fendianData.CheDaoNum);
                                break;
                            default:
                                {
                                    // Any other column is read from the group's Revit parameter of
                                    // the same name.
                                    Parameter pcd = dianyuan.LookupParameter(key);

                                    if (pcd == null)
                                    {
                                        // A missing parameter still appends a placeholder, so keys
                                        // keep one part per column and stay distinct from keys
                                        // with real values.
                                        d_key += ",未知" + key;
                                        ExportCommonFunctions.dPrint($"导出自审表时,道路中心线不包含{key}属性,revitid={dianyuan.Id.IntegerValue.ToString() },nodeid={ExportSetting.ElementId_Node_dic[dianyuan.Id]}");
                                        break;
                                    }
                                    // Uses the formatted value when there is one, otherwise the
                                    // raw string.
                                    d_key += "," + (pcd.AsValueString() ?? pcd.AsString());
                                }
                                break;
                        }
                    }
                    // Only types with a length column accumulate here, and a segment of any other
                    // type adds nothing.
                    if (ExportCommonFunctions.ExtringKey(vals, "长度") || ExportCommonFunctions.ExtringKey(vals, "长度/转弯半径"))
                    {
                        TongjiVal val = null;
                        if (!data.ContainsKey(d_key))
                        {
                            val = new TongjiVal();
                        }
                        else
                        {
                            val = data[d_key];
                        }
                        // Revit's internal length unit is the foot, and 0.3048 turns it into
                        // metres. For example, 100 ft adds 30.48.
                        val.changdu += (fendaunchangdu * 0.3048);
                        // Storing back is what inserts a new TongjiVal; for an existing key it is
                        // the same object.
                        data[d_key] = val;
                        continue;
                    }
                }
            }
            return true;
        }

        public static bool GetBiaojiData(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong, ref Dictionary<string, TongjiVal> data)
        {
            string baojiDalei = ExportCommonFunctions.GetProjectInfo("报建大类");
            string baojiShixiang = ExportCommonFunctions.GetProjectInfo("报建事项");

            // Markers are generic-annotation family instances, and each one's stored properties
            // describe a reviewed item.
            IList<Element> biaojie = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_GenericAnnotation).ToElements();

            // This table is named with the 标记类型 suffix, and its lookup also sets the flag saying
            // whether a review type is counted from markers.
            Dictionary<string, string> specialType = ExportCommonFunctions.GetZishenBiaoZhuanyeLeixingVals(baojiShixiang + "标记类型");

            // Only markers whose 道路名称 is one of the project's listed roads are counted.
            List<string> projectInfoRoads = ExportCommonFunctions.GetProjectInfoRoadName(ExportSetting.curDoc);
            foreach (var item in allShemchaNeirong)
            {
                string item_ZishenLeiXing = item.Key;
                List<KeyValuePair<string, double>> item_ShenChaLeiXings = item.Value;
                if(!allShemchaNeirong.ContainsKey(item_ZishenLeiXing))
                {
                    ExportCommonFunctions.dPrint($"生成自审表时，发现{item_ZishenLeiXing}不在审查内容表中,跳过。");
                    continue;
                }
                bool SpecialShiXiangFlag = false;
                //SpecialShiXiangFlag指示是否需要特殊处理。
                string translateShenChaLeiXing = ExportCommonFunctions.DictionaryLeixingAlias(specialType, item_ZishenLeiXing, ref SpecialShiXiangFlag);
                // Types the marker table does not flag are left out of this pass.
                if (!SpecialShiXiangFlag)
                {
                    continue ;
                }
                else
                {
                    foreach (Element itemBiaoji in biaojie)
                    {
                        // The key is rebuilt from the type name for each marker, so values from
                        // one marker never leak into the next.
                        string prefix = "";
                        prefix += item_ZishenLeiXing;
                        Dictionary<string, string> propertys = ExportSetting.commonSchemaManager.GetData(itemBiaoji);
                        if (propertys == null)
                        {
                            continue;
                        }
                        // A marker matches when its 审查标记类型 equals the translated type name.
                        if (!(propertys.ContainsKey("审查标记类型") && translateShenChaLeiXing == propertys["审查标记类型"]))
                            continue;
                        if (!projectInfoRoads.Contains(propertys["道路名称"]))
                            continue;
                        foreach (KeyValuePair<string, double> kv in item_ShenChaLeiXings)
                        {
                            string str = kv.Key;
                            switch (str)
                            {
                                case "长度/转弯半径":
                                case "数量":
                                    break;
                                case "标准断面宽/宽度":
                                    // Attribute values come straight from the marker's stored
                                    // properties rather than from Revit parameters.
                                    prefix += ("," + propertys["标准断面宽"]);
                                    break;
                                case "横断面形式":
                                    prefix += ("," + propertys["横断面形式"]);
                                    break;
                                case "双向机动车道数":
                                    prefix += ("," + propertys["双向机动车道数"]);
                                    break;
                                case "断面尺寸（A*B）":
                                    prefix += ("," + propertys["断面尺寸"]);
                                    break;
                                case "敷设形式":
                                    prefix += ("," + propertys["敷设形式"]);
                                    break;
                                default:
                                    // An unsupported column appends a placeholder and a log line,
                                    // keeping the key's part count intact.
                                    prefix += ",未知" + str;
                                    ExportCommonFunctions.dPrint("导出自审表时，不支持" + str + "属性");
                                    break;
                            }
                        }
                        // When a type has both columns, length wins and no count is added.
                        if (ExportCommonFunctions.ExtringKey(item_ShenChaLeiXings, "长度/转弯半径"))
                        {
                            TongjiVal val = null;
                            if (!data.ContainsKey(prefix))
                            {
                                val = new TongjiVal();
                            }
                            else
                            {
                                val = data[prefix];
                            }
                            // The length comes from 长度 when present, otherwise from the absolute
                            // chainage difference; start 120 and end 80 gives 40. With neither
                            // property the marker adds 0, and values are used as stored without
                            // unit conversion.
                            double biaojiLen = 0;
                            if (propertys.ContainsKey("长度"))
                            {
                                biaojiLen = double.Parse(propertys["长度"]);
                            }
                            else if (propertys.ContainsKey("起点桩号"))
                            {
                                biaojiLen = Math.Abs(double.Parse(propertys["起点桩号"]) - double.Parse(propertys["终点桩号"]));
                            }
                            val.changdu += biaojiLen;
                            data[prefix] = val;
                        }
                        else if (ExportCommonFunctions.ExtringKey(item_ShenChaLeiXings, "数量"))
                        {
                            TongjiVal val = null;
                            if (!data.ContainsKey(prefix))
                            {
                                val = new TongjiVal();
                            }
                            else
                            {
                                val = data[prefix];
                            }
                            // Each matching marker adds one to the count under its key.
                            val.shuliang += 1;
                            data[prefix] = val;
                        }
                    }
                }
            }
            return true;
        }
        public static bool GetLiJiaoData(Dictionary<string, List<KeyValuePair<string, double>>> allShemchaNeirong, ref Dictionary<string, TongjiVal> data)
        {
            return true;

        }
    }
    /// <summary>
    /// The accumulator stored per key: changdu sums lengths and shuliang counts markers, both
    /// starting at zero for a new key.
    /// </summary>
    public class TongjiVal
    {
        public double changdu;
        public int shuliang;
        public int guishu;
    }
}
