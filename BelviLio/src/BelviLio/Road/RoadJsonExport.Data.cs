using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BelroVik.Utility;
using EvdeLio;

namespace BelviLio.Road
{
    partial class RoadJsonExport
    {
        /// <summary>
        /// One entry per review road (a centre-line group whose 中心线类型 is 审查道路): its name, centre line,
        /// length, segments (分段信息) and the marks placed on it (GetTagDatas, for this road's name).
        /// </summary>
        public static void GenShenchaRoadDatas(ref List<Hashtable> roadDatas)
        {
            foreach (var gp in GetAllCenterLineGroups())
            {
                var data = new CommonModelSchemaManager().GetData(gp);
                if (data == null || !data.ContainsKey("中心线类型") || data["中心线类型"] != "审查道路") continue;
                Hashtable road = GenCenterLineData(gp, data);
                var info = new ShenChaRoadInfo();
                if (data.ContainsKey("分段信息")) info.LoadJson(data["分段信息"]);
                road["fragments"] = info.lstFragmentationData;
                road["marks"] = GetTagDatas();
                roadDatas.Add(road);
            }
        }

        /// <summary>One entry per other centre line (an intersecting road, an interchange ramp, …): its name, type,
        /// centre line and length.</summary>
        public static void GenXiangjiaoLijiaoRoadDatas(ref List<Hashtable> roadDatas)
        {
            foreach (var gp in GetAllCenterLineGroups())
            {
                var data = new CommonModelSchemaManager().GetData(gp);
                if (data == null || !data.ContainsKey("中心线类型") || data["中心线类型"] == "审查道路") continue;
                roadDatas.Add(GenCenterLineData(gp, data));
            }
        }

        /// <summary>{roadName, lineType, groupId, centerLine: [{type 直线|弧形, sP, eP, onArc, length}], length}, in
        /// offset metres; sets the road being traversed.</summary>
        static Hashtable GenCenterLineData(Group gp, Dictionary<string, string> data)
        {
            curTraverseRoadName = data.ContainsKey("道路名称") ? data["道路名称"] : data.ContainsKey("匝道名称") ? data["匝道名称"] : gp.Name;
            var segments = new List<Hashtable>();
            double length = 0;
            foreach (var line in GroupToCenterLine(gp))
            {
                var segment = new Hashtable
                {
                    { "type", line.type == RoadLineType.Type.RoadArc ? "弧形" : "直线" },
                    { "sP", ExportCommonFunctions.XYZ2DoubleArray(Coordinate.GetProjOffXyzMi(line.sta)) },
                    { "eP", ExportCommonFunctions.XYZ2DoubleArray(Coordinate.GetProjOffXyzMi(line.end)) },
                    { "length", line.len * ExportSetting.unit },
                };
                if (line.onArc != null) segment["onArc"] = ExportCommonFunctions.XYZ2DoubleArray(Coordinate.GetProjOffXyzMi(line.onArc));
                segments.Add(segment);
                length += line.len;
            }
            return new Hashtable
            {
                { "roadName", curTraverseRoadName }, { "lineType", data["中心线类型"] }, { "groupId", gp.Id.IntegerValue },
                { "centerLine", segments }, { "length", length * ExportSetting.unit },
            };
        }

        /// <summary>
        /// The marks of one type on the road being traversed: generic annotations whose stored 审查标记类型 is this
        /// type's tag (markType + "标记") and whose road is the road's 道路名称, each with its position (offset
        /// metres, plan) and its other data as attributes; null when there are none. A child tag (桥梁梁底标高, 隧道净空,
        /// …) stores no 道路名称, only its structure's name (桥梁名称, …): its road is that of the structure's own tag.
        /// A 铁路穿越 tag keeps its road, chosen from the project's road names, under 铁路名称 (RailwayUC).
        /// </summary>
        static Hashtable GetBiaoji(string markType)
        {
            var scheme = new CommonModelSchemaManager();
            var markDatas = new List<Hashtable>();
            var marks = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_GenericAnnotation);
            string roadKey = markType == "铁路穿越" ? "铁路名称" : "道路名称";
            var tags = marks.ToElements().Select(m => scheme.GetData(m)).Where(d => d != null && d.ContainsKey("道路名称")).ToList();
            foreach (var mark in marks.ToElements())
            {
                var data = scheme.GetData(mark);
                var location = mark.Location as LocationPoint;
                if (data == null || location == null || !data.ContainsKey("审查标记类型") || data["审查标记类型"] != markType + "标记")
                    continue;
                var owner = data.ContainsKey(roadKey) ? data[roadKey] : tags.Where(t => data.Any(kv => kv.Key.EndsWith("名称") && t.ContainsKey(kv.Key) && t[kv.Key] == kv.Value)).Select(t => t["道路名称"]).FirstOrDefault();
                if (owner != curTraverseRoadName)
                    continue;
                var attributes = new Hashtable();
                foreach (var kv in data)
                    if (kv.Key != "审查标记类型" && kv.Key != roadKey) attributes[kv.Key] = kv.Value;
                markDatas.Add(new Hashtable
                {
                    { "position", ExportCommonFunctions.XYZ2DoubleArray2(Coordinate.GetProjOffXyzMi(location.Point)) },
                    { "attributes", attributes },
                });
            }
            return markDatas.Count == 0 ? null : new Hashtable { { "markType", markType }, { "markDatas", markDatas } };
        }

        public static Hashtable GetBiaozhunDuanmianBiaoji() { return GetBiaoji("标准断面"); }
        public static Hashtable GetFeiBiaozhunDuanmianBiaoji() { return GetBiaoji("非标准断面"); }
        public static Hashtable GetChurukouBiaoji() { return GetBiaoji("出入口"); }
        public static Hashtable GetJiaochakouBiaoji() { return GetBiaoji("交叉口"); }
        public static Hashtable GetYanxiandanweikaikouBiaoji() { return GetBiaoji("沿线单位开口"); }
        public static Hashtable GetXiangjiaojichusheshiBiaoji() { return GetBiaoji("相交基础设施"); }
        public static Hashtable GetJinkoudaoBiaoji() { return GetBiaoji("进口道"); }
        public static Hashtable GetChukoudaoBiaoji() { return GetBiaoji("出口道"); }
        public static Hashtable GetGongjiaozhantaiBiaoji() { return GetBiaoji("公交站台"); }
        public static Hashtable GetLijiaoBiaoji() { return GetBiaoji("立交"); }
        public static Hashtable GetLijiaoStartBiaoji() { return GetBiaoji("立交起点"); }
        public static Hashtable GetLijiaoEndBiaoji() { return GetBiaoji("立交终点"); }
        public static Hashtable GetQiaoliangBiaoji() { return GetBiaoji("桥梁"); }
        public static Hashtable GetQiaoliangLiangdiBiaogaoBiaoji() { return GetBiaoji("桥梁梁底标高"); }
        public static Hashtable GetSuidaoBiaoji() { return GetBiaoji("隧道"); }
        public static Hashtable GetSuidaoQidianBiaoji() { return GetBiaoji("隧道起点"); }
        public static Hashtable GetSuidaoZhongdianBiaoji() { return GetBiaoji("隧道终点"); }
        public static Hashtable GetSuidaodiBiaogaoBiaoji() { return GetBiaoji("隧道底标高"); }
        public static Hashtable GetSuidaoJingkongBiaoji() { return GetBiaoji("隧道净空"); }
        public static Hashtable GetSuidaoFutuBiaoji() { return GetBiaoji("隧道覆土"); }
        public static Hashtable GetHandongBiaoji() { return GetBiaoji("涵洞"); }
        public static Hashtable GetHandongdiBiaogaoBiaoji() { return GetBiaoji("涵洞底标高"); }
        public static Hashtable GetHandongFutuBiaoji() { return GetBiaoji("涵洞覆土"); }
        public static Hashtable GetHandongJingkongBiaoji() { return GetBiaoji("涵洞净空"); }
        public static Hashtable GetRenxingdidaoBiaoji() { return GetBiaoji("人行地道"); }
        public static Hashtable GetRenxingdidaodingbiaogaoBiaoji() { return GetBiaoji("人行地道顶标高"); }
        public static Hashtable GetRenxingdidaodibiaogaoBiaoji() { return GetBiaoji("人行地道底标高"); }
        public static Hashtable GetRenxingdidaoFutuBiaoji() { return GetBiaoji("人行地道覆土"); }
        public static Hashtable GetRenxingdidaoJingkongGaoduBiaoji() { return GetBiaoji("人行地道净空高度"); }
        public static Hashtable GetRenxingtiaoqiaoBiaoji() { return GetBiaoji("人行天桥"); }
        public static Hashtable GetRenxingtiaoqiaoLiangdibiaogaoBiaoji() { return GetBiaoji("人行天桥梁底标高"); }
        public static Hashtable GetTieluChuanyueBiaoji() { return GetBiaoji("铁路穿越"); }
    }
}
