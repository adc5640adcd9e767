/*
 * Writes the road export file hc_road.json in ExportSetting.tempdir. ExportRoadFile resets
 * roadnameDic, asks GenRoadJson for the serialized text and writes it. GenRoadJson combines a head
 * table built from project parameters, the coordinate conversion values and the road data produced
 * by GenRoadDatas. GroupToCenterLine turns the model lines and arcs of a group into an ordered
 * chain, optionally starting at the segment stored as 起始线段ID. GetTagDatas gathers one mark table
 * per mark kind, and the radius marks it collects are filtered by curTraverseRoadName, which must
 * be set before it runs.
 */
using Autodesk.Revit.DB;
using BelroVik.Utility;
using Newtonsoft.Json;
using EvdeLio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Line = Autodesk.Revit.DB.Line;

namespace BelviLio.Road
{
    partial class RoadJsonExport
    {
        
        //由道路名称和对应的filter规则的filtervalue组成的字典
        //规则表属性内容
        public static Dictionary<string, Dictionary<string, string>> roadnameDic;

        /// <summary>
        /// Compared with each dimension's 道路名称 in GetHongxianbanjingBiaoji; a null or stale value
        /// means no radius marks match the current road.
        /// </summary>
        public static string curTraverseRoadName;

        public static string roadPath;//记录文件夹地址，用于生成红线等信息


        /// <summary>
        /// 写出道路要素文件
        /// </summary>
        /// <returns>是否成功</returns>
        public static bool ExportRoadFile()
        {
            bool isSuccess = true;
            string error = "";
            string roadStr = "";

            // Recomputed on every export, so the file name is fixed, and the StreamWriter below
            // (append false) replaces any earlier file at this path.
            roadPath = Path.Combine(ExportSetting.tempdir, "hc_road.json");
            //从规则表中读取内容

            roadnameDic = new Dictionary<string, Dictionary<string, string>>();
            // GenRoadJson as written always returns true, so the write branch runs unless an
            // exception escapes while the JSON is built.
            if (!GenRoadJson(out roadStr))
            {
                isSuccess = false;
            }
            else
            {
                UTF8Encoding utf8WithoutBom = new UTF8Encoding(true);
                StreamWriter sw = new StreamWriter(roadPath, false, utf8WithoutBom);
                // The serialized text passes through ConvertToJson and then GetUft8 before it is
                // written.
                sw.Write(ExportCommonFunctions.GetUft8(ExportCommonFunctions.ConvertToJson(roadStr)));

                sw.Close();
            }
            return isSuccess;
        }

        /// <summary>
        /// 生成Json字符串
        /// </summary>
        /// <param name="pipeStr">返回的Json字符串</param>
        /// <returns>是否成功</returns>
        public static bool GenRoadJson(out string pipeStr)
        {
            bool isSuccess = true;
            // Hashtable enumeration order is unspecified, so the three keys may appear in any
            // order in the serialized object.
            Hashtable roadJson = new Hashtable
            {
                {"info",GenHeadJson() },
                {"positionParam",GenpositionParamJson() },
                {"roadDatas",GenRoadDatas() }
            };
            pipeStr = JsonConvert.SerializeObject(roadJson);
            return isSuccess;
        }

        /// <summary>
        /// 生成roadjson的头文件：表的生成时间、描述信息、文件生成时间
        /// </summary>
        /// <returns></returns>
        public static Hashtable GenHeadJson()
        {
            // Each project value is found through its alias in propRule. Only the overpass name
            // tolerates a missing parameter. If the parameter for project name, report item or
            // road name is absent, LookupParameter returns null and AsString throws.
            string projectNameAlias = ExportSetting.propRule.GetProjAlias("项目名称");
            string prjName = ExportSetting.curDoc.ProjectInformation.LookupParameter(projectNameAlias).AsString();
            string reportAlias = ExportSetting.propRule.GetProjAlias("报建事项");
            string sysName = ExportSetting.curDoc.ProjectInformation.LookupParameter(reportAlias).AsString();
            string roadNameAlias = ExportSetting.propRule.GetProjAlias("道路名称");
            string roadNamesStr = ExportSetting.curDoc.ProjectInformation.LookupParameter(roadNameAlias).AsString();
            string overassNameAlias = ExportSetting.propRule.GetProjAlias("立交名称");

            Parameter overassNameP = ExportSetting.curDoc.ProjectInformation.LookupParameter(overassNameAlias);
            string overassNamesStr = (overassNameP == null ? null : overassNameP.AsString()) ?? "";//可能没有设置立交名称的参数
            Hashtable head = new Hashtable();
            head["prjName"] = prjName;
            head["sysName"] = sysName;
            // Names may be separated by a full-width comma, an ASCII comma or 、, and empty pieces
            // are dropped: "A，B,,C" gives A, B and C.
            head["roadNames"] = roadNamesStr.Split(new[] { '，', ',', '、' }, StringSplitOptions.RemoveEmptyEntries);
            head["overpassNames"] = overassNamesStr.Split(new[] { '，', ',', '、' }, StringSplitOptions.RemoveEmptyEntries);
            return head;
        }

        /// <summary>
        /// 生成roadjson的坐标转换参数
        /// </summary>
        /// <returns></returns>
        private static List<double> GenpositionParamJson()
        {
            string locationAlias = ExportSetting.propRule.GetProjAlias("坐标转换");

            string locationStr = ExportSetting.curDoc.ProjectInformation.LookupParameter(locationAlias).AsString().Trim(' ');
            string[] locationStrs = locationStr.Split(',');
            List<double> locationVals = new List<double>();
            foreach (var item in locationStrs)
            {
                locationVals.Add(item.ToDouble());
            }
            return locationVals;
        }

        /// <summary>
        /// 通过类型名和场名反查道路规则表获取道路类型名
        /// </summary>
        /// <param name="leixing"></param>
        /// <param name="mingcheng"></param>
        /// <returns></returns>
        public static string GetRoadName(string leixing, string mingcheng)
        {
            string leixingmingcheng = "";
            // Looks up the type first and then the name; if either key is missing the empty string
            // is returned.
            if (roadnameDic.ContainsKey(leixing))
            {
                if (roadnameDic[leixing].ContainsKey(mingcheng))
                {
                    return roadnameDic[leixing][mingcheng];
                }
            }
            return leixingmingcheng;
        }

        /// <summary>
        /// 导出道路中线部分
        /// </summary>
        /// <returns></returns>
        public static List<Group> GetAllCenterLineGroups()
        {
            // Returns every Group in the document with no check of what it contains; the as-cast
            // cannot fail because the collector is limited to Group.
            List<Group> groups = new List<Group>();
            FilteredElementCollector groupsCollector = new FilteredElementCollector(ExportSetting.curDoc);
            ICollection<Element> groupEles = groupsCollector.OfClass(typeof(Group)).ToElements();
            foreach (var groupEle in groupEles)
            {
                Group group = groupEle as Group;
                groups.Add(group);
            }

            return groups;
        }

        /// <summary>
        /// 每一中心线组,solidname-type-altitude一样，名称不一样
        /// </summary>
        /// <param name="gp"></param>
        /// <returns></returns>
        public static List<RoadLineType> GroupToCenterLine(Group gp)
        {
            // Builds one RoadLineType per group member and then orders them by matching endpoints.
            // When the group's schema data names a start segment, the chain is oriented from it.
            List<RoadLineType> roadLineTypes = new List<RoadLineType>();
            IList<ElementId> eleIds = gp.GetMemberIds();
            foreach (var eleid in eleIds)
            {
                Element ele = ExportSetting.curDoc.GetElement(eleid);
                ModelLine ml = ele as ModelLine;


                RoadLineType roadLineType = new RoadLineType();
 

                // Members that are neither ModelLine nor ModelArc are skipped. A ModelLine or
                // ModelArc whose curve is not a Line or Arc is still added, with only its id set.
                if (ml == null)
                {
                    ModelArc marc = ele as ModelArc;
                    if (marc == null)
                    {
                        continue;
                    }

                    Autodesk.Revit.DB.Arc arc = marc.GeometryCurve as Autodesk.Revit.DB.Arc;
                    if (arc != null)
                    {
                        roadLineType.type = RoadLineType.Type.RoadArc;

                        roadLineType.sta = arc.GetEndPoint(0);
                        roadLineType.end = arc.GetEndPoint(1);

                        // Arcs additionally carry onArc, the point returned by CalculatMidPoint;
                        // lines leave it unset.
                        roadLineType.onArc = ExportCommonFunctions.CalculatMidPoint(arc);
                        roadLineType.len = arc.Length;
                    }
                }
                else
                {
                    Line line = ml.GeometryCurve as Line;
                    if (line != null)
                    {
                        roadLineType.type = RoadLineType.Type.RoadLine;

                        roadLineType.sta = line.GetEndPoint(0);
                        roadLineType.end = line.GetEndPoint(1);

                        roadLineType.len = line.Length;
                    }
                }
                roadLineType.id = eleid;

                roadLineTypes.Add(roadLineType);

            }
            // With fewer than two segments nothing is ordered, and the stored start segment is not
            // checked.
            if (roadLineTypes.Count < 2) return roadLineTypes;
            CommonModelSchemaManager scheme = new CommonModelSchemaManager();
            int staid = -1;
            // -1 means no start segment is stored; otherwise the id is read from the group's
            // schema key 起始线段ID.
            if (scheme.GetData(gp).ContainsKey("起始线段ID"))
            {
                staid = scheme.GetData(gp)["起始线段ID"].ToInt();
            }

            List<RoadLineType> allLineTypes = new List<RoadLineType>();
            // The first collected segment seeds the chain, and the others are placed relative to
            // it.
            allLineTypes.Add(roadLineTypes[0]);
            for (int i = 1; i < roadLineTypes.Count; i++)
            {
                XYZ sta = roadLineTypes[i].sta;
                XYZ end = roadLineTypes[i].end;

                double disMin = double.MaxValue;
                bool isstaFirst = false;//表示是起点是插到后面
                int staInd = -1;
                // Each chain member is tried. d1 measures a join with the candidate before the
                // member (candidate end to member start), and d2 a join after it (member end to
                // candidate start). The smallest gap wins, and a tie within one member goes to
                // before. Example: member (0,0)-(10,0) and candidate (10.5,0)-(20,0) give d1 = 20
                // and d2 = 0.5, so the candidate goes after. Start-to-start or end-to-end contact
                // is not measured, so a segment drawn the other way round is matched only through
                // its far end.
                for (int j = 0; j < allLineTypes.Count; j++)
                {
                    XYZ sEndSta = allLineTypes[j].sta;
                    XYZ sEndEnd = allLineTypes[j].end;

                    double d1 = sEndSta.DistanceTo(end);//前端插入一个元素
                    double d2 = sta.DistanceTo(sEndEnd);//后端插入一个元素

                    if (d1 <= d2 && d1 < disMin)
                    {
                        isstaFirst = true;
                        staInd = j;
                        disMin = d1;
                    }
                    if (d1 > d2 && d2 < disMin)
                    {
                        isstaFirst = false;
                        staInd = j;
                        disMin = d2;
                    }
                }
                // A segment joins only if its gap is under 1 internal unit; otherwise it is left
                // out without any message. After a join the scan starts again, so a segment passed
                // by may meet the chain now.
                if (disMin < 1)
                {
                    // The index is the member's own position for before and one past it for after,
                    // so the segment lands next to its nearest member even if that member is
                    // inside the chain.
                    allLineTypes.Insert(isstaFirst ? staInd : staInd + 1, roadLineTypes[i]);
                    // Removed so it is not placed twice. i is set to 0, and the loop's i++ resumes
                    // at index 1, since index 0 still holds the seed segment already in the chain.
                    roadLineTypes.RemoveAt(i);
                    i = 0;
                }
            }
            if (staid != -1)
            {
                // When the chosen start segment is at the tail, the whole list is reversed so that
                // it comes first, and each segment's start and end are swapped to match.
                if (allLineTypes[allLineTypes.Count - 1].id.IntegerValue == staid)
                {
                    List<RoadLineType> all = new List<RoadLineType>();
                    for (int j = allLineTypes.Count - 1; j >= 0; j--)
                    {
                        // RoadLineType is a class (its fields are assigned through the list
                        // indexer), so this swap changes the shared objects themselves.
                        XYZ temp = allLineTypes[j].sta;
                        allLineTypes[j].sta = allLineTypes[j].end;
                        allLineTypes[j].end = temp;
                        all.Add(allLineTypes[j]);
                    }
                    return all;
                }
                // A start segment found at neither end only raises a message box, and the chain is
                // still returned in its found order. When the start segment is already first,
                // nothing changes.
                if (allLineTypes[0].id.IntegerValue != staid)
                {
                    MessageBox.Show(string.Format("选择的起点{0}不在中心线的两端!", staid));
                }
            }


                // Segments that never came within the gap limit are absent from the result.
                return allLineTypes;
        }

        /// <summary>
        /// 获取道路的中线
        /// </summary>
        /// <returns></returns>
        private static List<Hashtable> GenRoadDatas()
        {
            List<Hashtable> roadDatas = new List<Hashtable>();
            // Both generators append to the same list, so entries from GenShenchaRoadDatas come
            // first, followed by those from GenXiangjiaoLijiaoRoadDatas.
            GenShenchaRoadDatas(ref roadDatas);//深查时跳转过来的
            GenXiangjiaoLijiaoRoadDatas(ref roadDatas);
            return roadDatas;
        }


        public static Hashtable GetHongxianbanjingBiaoji()
        {
            Hashtable markTypeHash = new Hashtable();
            markTypeHash.Add("markType", "红线半径标注");



            // Candidates are the elements GetBiaozhus finds for the dimension style named
            // 半径尺寸标注样式; each must then pass the road name and mark type checks.
            List<Element> marks = ExportCommonFunctions.GetBiaozhus(ExportSetting.curDoc, "半径尺寸标注样式");
            CommonModelSchemaManager scheme = new CommonModelSchemaManager();
            List<Hashtable> bjMarkDatas = new List<Hashtable>();
            foreach (var mark in marks)
            {


                Hashtable markHash = new Hashtable();
                //通过类型找到名字
                Dictionary<string, string> typeDic = scheme.GetData(mark);
                //不等于当前的标记跳过
                if (typeDic == null || !typeDic.ContainsKey("道路名称") || typeDic["道路名称"] != curTraverseRoadName)
                {
                    continue;
                }

                Dimension dim = mark as Dimension;
                // Only dimensions marked "转角红线半径" (CmdSetRadiusTag) are kept, after the road name check above.
                if (dim == null || !typeDic.ContainsKey("标记类型") || typeDic["标记类型"] != "转角红线半径") continue;

                
                // Every point is copied into a new XYZ and converted by GetProjOffXyzMi; position
                // and JianTou both hold the leader end.
                XYZ textPos = Coordinate.GetProjOffXyzMi(new XYZ(dim.TextPosition.X, dim.TextPosition.Y, dim.TextPosition.Z));
                XYZ origin = Coordinate.GetProjOffXyzMi(new XYZ(dim.Origin.X, dim.Origin.Y, dim.Origin.Z));
                XYZ jiantou = Coordinate.GetProjOffXyzMi(new XYZ(dim.LeaderEndPosition.X, dim.LeaderEndPosition.Y,
                    dim.LeaderEndPosition.Z));
                markHash.Add("position", ExportCommonFunctions.XYZ2DoubleArray2(jiantou));
                markHash.Add("TextPosition", ExportCommonFunctions.XYZ2DoubleArray2(textPos));
                markHash.Add("Origin", ExportCommonFunctions.XYZ2DoubleArray2(origin));
                markHash.Add("JianTou", ExportCommonFunctions.XYZ2DoubleArray2(jiantou));
                Hashtable att = new Hashtable();
                // 关联交叉口ID is read by indexer, so a matching dimension without it throws
                // KeyNotFoundException.
                att.Add("interMarkId", typeDic["关联交叉口ID"].ToInt());
                // dim.Value is in Revit internal units and is scaled by ExportSetting.unit.
                att.Add("value", dim.Value * ExportSetting.unit);
                markHash.Add("attributes", att);
               

                bjMarkDatas.Add(markHash);

            }
            markTypeHash.Add("markDatas", bjMarkDatas);

            // Null when no dimension matched, which makes AddMake leave this kind out entirely.
            return bjMarkDatas.Count == 0 ? null : markTypeHash;
        }

        /// <summary>
        /// Appends only non-null tables, so mark kinds without data leave no entry.
        /// </summary>
        public static void AddMake(ref List<Hashtable> marks, Hashtable hash)
        {
            if (hash != null)
            {
                marks.Add(hash);
            }
        }

        /// <summary>
        /// 针对覆标记处理
        /// </summary>
        /// <param name="fubiaojiMingcheng"></param>
        /// <returns></returns>
        public static string GetDaoluMingcheng(string fubiaojiMingcheng)
        {
            // Returns the empty string for any input.
            return "";
        }

        /// <summary>
        /// 生成标记数据
        /// </summary>
        /// <returns></returns>
        public static List<Hashtable> GetTagDatas()
        {
            // Tables appear in call order, but because AddMake drops null results, the numbered
            // comments below are not fixed positions in the list.
            List<Hashtable> items = new List<Hashtable>();
            //0
            AddMake(ref items, GetBiaozhunDuanmianBiaoji());
          
            //1
            AddMake(ref items, GetFeiBiaozhunDuanmianBiaoji());

            //2
            AddMake(ref items, GetChurukouBiaoji());

            //3
            AddMake(ref items, GetJiaochakouBiaoji());

            //3
            AddMake(ref items, GetYanxiandanweikaikouBiaoji());

            //4
            AddMake(ref items, GetXiangjiaojichusheshiBiaoji());

            //5
            AddMake(ref items, GetJinkoudaoBiaoji());

            //6
            AddMake(ref items, GetChukoudaoBiaoji());

            //7
            AddMake(ref items, GetGongjiaozhantaiBiaoji());

            //8
            AddMake(ref items, GetLijiaoBiaoji());

            // Overpass start and end marks follow directly after the overpass marks.
            AddMake(ref items, GetLijiaoStartBiaoji());

            AddMake(ref items, GetLijiaoEndBiaoji());

            //9
            AddMake(ref items, GetQiaoliangBiaoji());

            //10
            AddMake(ref items, GetQiaoliangLiangdiBiaogaoBiaoji());

            //11
            AddMake(ref items, GetSuidaoBiaoji());

            //12
            AddMake(ref items, GetSuidaoQidianBiaoji());

            //13
            AddMake(ref items, GetSuidaoZhongdianBiaoji());

            //14
            AddMake(ref items, GetSuidaodiBiaogaoBiaoji());

            //15
            AddMake(ref items, GetSuidaoJingkongBiaoji());

            //16
            AddMake(ref items, GetSuidaoFutuBiaoji());

            //17
            AddMake(ref items, GetHandongBiaoji());

            //18
            AddMake(ref items, GetHandongdiBiaogaoBiaoji());

            //19
            AddMake(ref items, GetHandongFutuBiaoji());

            //20
            AddMake(ref items, GetHandongJingkongBiaoji());

            //21
            AddMake(ref items, GetRenxingdidaoBiaoji());

            //22
            AddMake(ref items, GetRenxingdidaodingbiaogaoBiaoji());

            //23
            AddMake(ref items, GetRenxingdidaodibiaogaoBiaoji());

            //24
            AddMake(ref items, GetRenxingdidaoFutuBiaoji());

            //25
            AddMake(ref items, GetRenxingdidaoJingkongGaoduBiaoji());

            //26
            AddMake(ref items, GetRenxingtiaoqiaoBiaoji());

            //27
            AddMake(ref items, GetRenxingtiaoqiaoLiangdibiaogaoBiaoji());

            //28
            AddMake(ref items, GetTieluChuanyueBiaoji());


            // Added last; its content depends on the value of curTraverseRoadName when GetTagDatas
            // runs.
            AddMake(ref items, GetHongxianbanjingBiaoji());//红线半径标记

            return items;
        }
    }

}
