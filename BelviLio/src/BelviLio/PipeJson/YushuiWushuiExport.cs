/*
 * Exports pipes whose system name is in nameList as per-pipe records in a value list, and also
 * gathers upstream and downstream marks. While iterating, pipes whose 上游管道 or 下游管道 parameter reads
 * 是 are queued as StreamInfo entries that carry the node id of their marked end. After the loop
 * these entries become the upperPipe and downPipe lists. Node ids come from FindsStaEndNode, which
 * shares ExportSetting.xujiedianDic and a running minShuiWenDianId across pipes. Record ids use
 * ExportSetting.ElementId_Node_dic when it maps the element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using EvdeLio;
using EvdeLio.PipeJson;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelviLio.PipeJson
{
    public class YushuiWushuiExport : PipeBase
    {
        /// <summary>
        /// Hides the base class list; a pipe is kept when its system name equals either of these
        /// two entries.
        /// </summary>
        public new static List<string> nameList = new List<string>() { "雨水", "污水" };

        /// <summary>
        /// One upstream or downstream entry: the pipe, the node id of the end the schema marks, and
        /// that end's index; -1 in either int means not resolved.
        /// </summary>
        class StreamInfo
        {
            public Element pipe;
            public int nodeId;
            public int duandianPos;

            public StreamInfo()
            {
                pipe = null;
                nodeId = -1;
                duandianPos = -1;
            }

            public StreamInfo(Element ppipe,int pnodeId,int pduandianPos)
            {
                pipe = ppipe;
                nodeId = pnodeId;
                duandianPos = pduandianPos;
            }
        }


        public YushuiWushuiExport() : base()
        {
            xitongfenlei = "排水";
        }

        override public Hashtable GetJson()
        {

            CommonModelSchemaManager manager = new CommonModelSchemaManager();


            // 先过滤管道

            List<Element> allshoulouPipes = (new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements().ToList()).Union(new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).ToElements().ToList()).ToList();
            Hashtable result = new Hashtable();
            List<Hashtable> valueJsonArray = new List<Hashtable>();

            List<StreamInfo> streamUpperList = new List<StreamInfo>();
            List<StreamInfo> streamDownList = new List<StreamInfo>();

            // Seeded with int.MaxValue and shared by ref across every FindsStaEndNode call in the
            // loop, so its value carries from pipe to pipe.
            int minShuiWenDianId = int.MaxValue;

            // 输出具体数据
            foreach (Autodesk.Revit.DB.Element pipeEle in allshoulouPipes)
            {
                int startNodeId = -1;
                int endNodeId = -1;
                XYZ startPoint = new XYZ();
                XYZ endPoint = new XYZ();
                int id_origin = pipeEle.Id.IntegerValue;

                if (!new SystemPipeElementFilter(ExportSetting.curDoc, SystemElementFilter.pipeSystemNames).IsPipe(pipeEle))
                {
                    continue;
                }


                string name = ExportCommonFunctions.GetSystemName(pipeEle);

                if (!nameList.Contains(name))
                {
                    continue;
                }

                // Fills startNodeId, endNodeId, startPoint and endPoint, which the upstream and
                // downstream blocks below use to pick the node id of a marked end.
                PipeBase.FindsStaEndNode(pipeEle, ref startNodeId, ref endNodeId, ref startPoint, ref endPoint, ref minShuiWenDianId,ref ExportSetting.xujiedianDic);

                Hashtable json = new Hashtable();


                Dictionary<string, string> dicInfo = manager.GetData(pipeEle);


                XYZ startPointPro = Coordinate.GetProjOffXyzMi(PipeBase.GetEndPoint(pipeEle, PipeEndPoint.START));
                XYZ endPointPro = Coordinate.GetProjOffXyzMi(PipeBase.GetEndPoint(pipeEle, PipeEndPoint.END));
                int id = pipeEle.Id.IntegerValue;

                //原来Id换成绑定的Id方式

                json.Add("id", (ExportSetting.ElementId_Node_dic.ContainsKey(pipeEle.Id)) ? ExportSetting.ElementId_Node_dic[pipeEle.Id] : pipeEle.Id.IntegerValue);
                json.Add("sP", ExportCommonFunctions.XYZ2DoubleArray(startPointPro));
                json.Add("eP", ExportCommonFunctions.XYZ2DoubleArray(endPointPro));
                json.Add("snodeid", startNodeId);
                json.Add("enodeid", endNodeId);
                json.Add("slope", PipeBase.GetPoDu(startPointPro, endPointPro));
                json.Add("pipelength", PipeBase.GetChangdu(pipeEle));
                json.Add("selev", PipeBase.GetElev(pipeEle, PipeEndPoint.START));

                json.Add("eelev", PipeBase.GetElev(pipeEle, PipeEndPoint.END));
                json.Add("internalDn", PipeBase.GetNeijing(pipeEle));
                json.Add("outerDn", PipeBase.GetWaijing(pipeEle));
                json.Add("normalDn", PipeBase.GetNormalDn(pipeEle));
                json.Add("pipeWidth", PipeBase.GetGuankuan(pipeEle));
                json.Add("material", PipeBase.GetGuancaiMing(pipeEle));

                // Schema fields and stream marks are read only when 管道类型 exists; the other keys
                // are read with the indexer, which throws KeyNotFoundException when one is
                // missing.
                if (dicInfo != null && dicInfo.ContainsKey("管道类型"))
                {
                    json.Add("lane", dicInfo["管道位置"]); //管道位置
                    json.Add("sysType", dicInfo["管道类型"]);//管线类型
                    json.Add("pipeType", dicInfo["管道类别"]); //管道类别

                    json.Add("layType", PipeBase.GetLayType(dicInfo));

                    json.Add("safemeasure", dicInfo["安全防护措施"]); // 安全防护措施

                    json.Add("isInRackPipe", dicInfo["是否为入廊管线"] == "是");//是否为入廊管线

                    // LookupParameter returns null when the element lacks the parameter, so a pipe
                    // missing either one never enters the upstream or downstream lists.
                    Parameter up = pipeEle.LookupParameter("上游管道");
                    Parameter down = pipeEle.LookupParameter("下游管道");

                    if(up!=null && down!=null)
                    {

                        // A pipe with both flags set to 是 is added to both lists, once each.
                        if (up.AsString() == "是")
                        {
                            StreamInfo info = new StreamInfo();
                            info.pipe = pipeEle;

                            // The stored endpoint index is read through ToInt(0); when it is -1
                            // the entry keeps nodeId -1 and duandianPos -1, and later emits only
                            // its pipeid.
                            if (dicInfo.ContainsKey("上游管道端点") && dicInfo["上游管道端点"].ToInt(0) != -1)
                            {
                                info.duandianPos = dicInfo["上游管道端点"].ToInt(0);
                                if(-1 != info.duandianPos)
                                {
                                    // 通过距离判断，离哪个点近，那么这个点的nodeid就是谁,
                                    XYZ pntOfPipe = PipeBase.GetEndPoint(pipeEle, info.duandianPos);
                                    // The marked end takes the node of whichever point is nearer:
                                    // a point 0.2 from startPoint and 3.0 from endPoint takes
                                    // startNodeId, and an exact tie goes to endNodeId because the
                                    // test is strict.
                                    if (pntOfPipe.DistanceTo(startPoint) < pntOfPipe.DistanceTo(endPoint))
                                        info.nodeId = startNodeId;
                                    else
                                        info.nodeId = endNodeId;
                                }
                            }

                            streamUpperList.Add(info);
                        }

                        if(down.AsString() == "是")
                        {
                            StreamInfo info = new StreamInfo();
                            info.pipe = pipeEle;
                            // As in the upstream branch, an index of -1 leaves nodeId at -1.
                            if(dicInfo.ContainsKey("下游管道端点") && dicInfo["下游管道端点"].ToInt(0) != -1)
                            {
                                info.duandianPos = dicInfo["下游管道端点"].ToInt(0);

                                // 通过距离判断，离哪个点近，那么这个点的nodeid就是谁,
                                XYZ pntOfPipe = PipeBase.GetEndPoint(pipeEle, info.duandianPos);
                                if (pntOfPipe.DistanceTo(startPoint) < pntOfPipe.DistanceTo(endPoint))
                                    info.nodeId = startNodeId;
                                else
                                    info.nodeId = endNodeId;
                            }

                            streamDownList.Add(info);
                        }
                    }
                }



                // The record is added whether or not upstream or downstream data was found for
                // this pipe.
                valueJsonArray.Add(json);

            }


            // 输出全局
            result.Add("value", valueJsonArray);

            // 输出上游管道
            List<Hashtable> upperPipeJsonArray = new List<Hashtable>();
            // Stream entries are emitted after the main loop, and their pipeid uses the same
            // ElementId_Node_dic mapping as the id field in value, so the two match.
            foreach (StreamInfo info in streamUpperList)
            {
                Hashtable json = new Hashtable();
                json.Add("pipeid", (ExportSetting.ElementId_Node_dic.ContainsKey(info.pipe.Id)) ? ExportSetting.ElementId_Node_dic[info.pipe.Id] : info.pipe.Id.IntegerValue);



                // Entries with no resolved node keep only pipeid; elev is read at the stored
                // endpoint index, so it is queried only once that index is known.
                if (info.nodeId != -1)
                {
                    json.Add("nodeid", info.nodeId);
                    json.Add("elev", PipeBase.GetElev(info.pipe, info.duandianPos));
                }


                upperPipeJsonArray.Add(json);
            }
            result.Add("upperPipe", upperPipeJsonArray);

            // 下游管道
            List<Hashtable> downPipeJsonArray = new List<Hashtable>();
            // Built the same way as upperPipe, from the downstream list.
            foreach (StreamInfo info in streamDownList)
            {
                Hashtable json = new Hashtable();

                json.Add("pipeid", (ExportSetting.ElementId_Node_dic.ContainsKey(info.pipe.Id)) ? ExportSetting.ElementId_Node_dic[info.pipe.Id] : info.pipe.Id.IntegerValue);
                if (info.nodeId != -1)
                {
                    json.Add("nodeid", info.nodeId);
                    json.Add("elev", PipeBase.GetElev(info.pipe, info.duandianPos));
                }

                downPipeJsonArray.Add(json);
            }
            result.Add("downPipe", downPipeJsonArray);




            // The result holds three keys, value, upperPipe and downPipe, each a list that is
            // empty when no pipe qualified.
            return result;
        }
    }
}
