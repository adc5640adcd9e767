/*
 * Turns each utility-tunnel centre-line group of the current Revit document into a hashtable ready
 * for JSON. GetJson takes every group from GetAllCenterLineGroups and keeps only those whose
 * schema data has 数据类型 equal to 管廊属性. For each kept group, GroupToCenterLine returns the line and
 * arc members as one ordered chain, and GetJson writes that chain as consecutive points. The chain
 * must be fully ordered, and reversed where needed, before GetJson reads the points. Segment
 * lengths are summed over every kept group into one total.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using EvdeLio.PipeJson;

using BelroVik.Utility;
using Newtonsoft.Json;
using System.Collections;
using EvdeLio;

namespace BelviLio.PipeJson
{
    class GuanlangExport : PipeBase
    {
        /// <summary>
        /// Returns centreline, a list with one hashtable per kept group, and length. pipeLength is
        /// shared across the loop, so length is the total of every tunnel, scaled by
        /// ExportSetting.unit, not only the last one.
        /// </summary>
        public override Hashtable GetJson()
        {
            Hashtable retmap = new Hashtable();
            CommonModelSchemaManager cmsm = new CommonModelSchemaManager();
            double pipeLength = 0d;
            List<Hashtable> pipel = new List<Hashtable>();

            List<Group> groups = GetAllCenterLineGroups();
            foreach (var gp in groups)
            {
                var dic = cmsm.GetData(gp);
                if (dic == null || !dic.ContainsKey("数据类型") || (dic["数据类型"] != "管廊属性"))
                {
                    continue;
                }

                Hashtable onePipe = new Hashtable();

                var lst = GroupToCenterLine(gp);
                var path = new List<double> { };
                // Each segment contributes its start point, and the last one also adds its end,
                // giving a flat list of x, y, z values. Three chained segments give four points,
                // so twelve doubles. Points between segments come from starts only, which relies
                // on each end meeting the next start.
                for (int i = 0; i < lst.Count; i++)
                {
                    var v = lst[i];
                    pipeLength += v.len;
                    var projSt = Coordinate.GetProjOffXyzMi(v.sta);
                    path.Add(projSt.X); path.Add(projSt.Y); path.Add(projSt.Z);
                    if (i == lst.Count - 1)
                    {
                        var projEnd = Coordinate.GetProjOffXyzMi(v.end);
                        path.Add(projEnd.X); path.Add(projEnd.Y); path.Add(projEnd.Z);
                    }
                }


                var TunnelInfo = new TunnelInfo();
                // The cabin list is loaded from the stored 舱室数据 value; both its count and the list
                // itself are written to the pipe.
                TunnelInfo.Load(dic["舱室数据"]);
                var cabinsvalue = JsonConvert.SerializeObject(TunnelInfo.ComponentDatas);

                onePipe.Add("path", path);
                onePipe.Add("size", dic["断面尺寸"]);
                onePipe.Add("type", dic["管道类别"]);
                onePipe.Add("cabincount", TunnelInfo.ComponentDatas.Count);
                onePipe.Add("cabinvalue", TunnelInfo.ComponentDatas);

                pipel.Add(onePipe);
            }

            retmap.Add("centreline", pipel);
            retmap.Add("length", pipeLength * ExportSetting.unit);
            return retmap;
        }


        // 获取当前文档的所有组
        public static List<Group> GetAllCenterLineGroups()
        {
            List<Group> groups = new List<Group>();
            var curCollector = new FilteredElementCollector(ExportSetting.curDoc);
            var curElements = curCollector.OfClass(typeof(Group)).ToElements();
            foreach (var item in curElements)
            {
                var itemGroup = item as Group;
                groups.Add(itemGroup);
            }
            return groups;
        }


        // 获取中心线
        public static List<RoadLineType> GroupToCenterLine(Group gp)
        {
            List<RoadLineType> rlts = new List<RoadLineType>();

            // Each ModelLine or ModelArc member yields one segment; members of any other kind are
            // skipped by the continue.
            var memberIds = gp.GetMemberIds();
            foreach (var memberId in memberIds)
            {
                var member = ExportSetting.curDoc.GetElement(memberId);

                var retRlt = new RoadLineType();

                var modelLine = member as ModelLine;
                if (null == modelLine)
                {
                    var curArc = member as ModelArc;
                    if (null == curArc) continue;

                    var tLine = curArc.GeometryCurve as Arc;
                    if (null != tLine)
                    {
                        retRlt.type = RoadLineType.Type.RoadArc;
                        retRlt.sta = tLine.GetEndPoint(0);
                        retRlt.end = tLine.GetEndPoint(1);
                        retRlt.onArc = ExportCommonFunctions.CalculatMidPoint(tLine);
                        retRlt.len = tLine.Length;
                    }
                }
                else
                {
                    var tLine = modelLine.GeometryCurve as Line;
                    if (null != tLine)
                    {
                        retRlt.type = RoadLineType.Type.RoadLine;
                        retRlt.sta = tLine.GetEndPoint(0);
                        retRlt.end = tLine.GetEndPoint(1);
                        retRlt.len = tLine.Length;
                    }
                }

                // The element id is kept so the 起始线段ID marker read below can be matched to a
                // segment.
                retRlt.id = memberId;

                rlts.Add(retRlt);
            }

            // With zero or one segment there is nothing to order, so the start marker is not read
            // either.
            if (rlts.Count < 2)
                return rlts;

            var cmsm = new CommonModelSchemaManager();
            int stId = -1;
            // stId stays -1 when the group has no 起始线段ID entry, which skips the reversal step at
            // the end.
            if (cmsm.GetData(gp).ContainsKey("起始线段ID"))
            {
                stId = (cmsm.GetData(gp)["起始线段ID"]).ToInt();
            }

            // 整理顺序
            List<RoadLineType> getRlst = new List<RoadLineType>();
            // The chain is seeded with the first member in the group's member order; every other
            // segment is attached relative to it.
            getRlst.Add(rlts[0]);
            rlts.RemoveAt(0);
            for (int iii = 0; iii < rlts.Count; iii++)
            {
                // 与当前所有线作差
                var curSt = rlts[iii].sta;
                var curEd = rlts[iii].end;
                double minTime = double.MaxValue;
                bool isStart = false;
                int atLine = -1;
                // Only two joins are measured against each chained segment: its start against the
                // current segment's end, and its end against the current segment's start.
                // Start-to-start and end-to-end contacts are never tested. minTime keeps the
                // smallest such gap over the whole chain.
                for (int jjj = 0; jjj < getRlst.Count; jjj++)
                {
                    var itemSt = getRlst[jjj].sta;
                    var itemEd = getRlst[jjj].end;
                    var SdivEd = itemSt.DistanceTo(curEd);
                    var EdivSt = curSt.DistanceTo(itemEd);

                    //   先  当前    后
                    //  st ---  ed
                    if (SdivEd <= EdivSt && SdivEd < minTime)
                    {
                        isStart = true;
                        atLine = jjj;
                        minTime = SdivEd;
                    }

                    //   先    当前  后
                    //  st --- ed
                    if (SdivEd > EdivSt && EdivSt < minTime)
                    {
                        // Example: chained A runs (0,0,0) to (10,0,0) and current B runs (10,0,0)
                        // to (20,0,0). SdivEd is 20 and EdivSt is 0, so this branch picks A with
                        // gap 0, and B goes after A. Had B run (-10,0,0) to (0,0,0), SdivEd would
                        // be 0 and the branch above would place B before A.
                        isStart = false;
                        atLine = jjj;
                        minTime = EdivSt;
                    }
                }

                // Segments more than one internal unit away from every chained segment are
                // dropped, so disconnected pieces do not appear in the path. After an attach the
                // pass starts over: a member passed by may touch the chain now.
                if (minTime < 1d)
                {
                    // When isStart is set, the segment goes just before the matched one, otherwise
                    // just after it, so the list stays in path order.
                    getRlst.Insert(isStart ? atLine : atLine + 1, rlts[iii]);
                    rlts.RemoveAt(iii);
                    iii = -1;
                }
            }

            if (-1 != stId)
            {
                // If the marked start segment landed at the tail, the whole list is reversed so
                // the path begins there, and each segment's start and end are swapped so every
                // end still meets the next segment's start.
                if (getRlst[getRlst.Count - 1].id.IntegerValue == stId)
                {
                    List<RoadLineType> getRlst2 = new List<RoadLineType>();
                    for (int iii = getRlst.Count - 1; iii >= 0; iii--)
                    {
                        var temp = getRlst[iii].sta;
                        getRlst[iii].sta = getRlst[iii].end;
                        getRlst[iii].end = temp;
                        getRlst2.Add(getRlst[iii]);
                    }
                    return getRlst2;
                }
                else if (getRlst[0].id.IntegerValue == stId)
                {
                    return getRlst;
                }
                else
                {
                    return getRlst;
                }
            }

            return getRlst;
        }
    }


}
