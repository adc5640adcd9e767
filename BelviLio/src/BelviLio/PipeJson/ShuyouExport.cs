/*
 * Collects every Pipe and FamilyInstance in ExportSetting.curDoc and keeps only the elements the
 * system filter treats as pipes whose system name is in nameList. It returns a Hashtable whose
 * value key holds one record per kept pipe. For each pipe, FindsStaEndNode resolves start and end
 * node ids, sharing ExportSetting.xujiedianDic and a running minShuiWenDianId across the loop.
 * Geometry, diameters and material always fill the record, and schema attributes from
 * CommonModelSchemaManager are added when present.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using EvdeLio;
using EvdeLio.PipeJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelviLio.PipeJson
{
    public class ShuyouExport : PipeBase
    {
        /// <summary>
        /// The new modifier hides the base class list, so code that reaches nameList through
        /// PipeBase sees the base list; GetJson here reads this one.
        /// </summary>
        public new static List<string> nameList = new List<string>() { "长输管道" };

        public ShuyouExport() : base()
        {
            xitongfenlei = "长输管道";
        }

        override public Hashtable GetJson()
        {

            CommonModelSchemaManager manager = new CommonModelSchemaManager();


            // 先过滤管道

            List<Element> allshoulouPipes = (new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements().ToList()).Union(new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).ToElements().ToList()).ToList();
            Hashtable result = new Hashtable();
            List<Hashtable> valueJsonArray = new List<Hashtable>();

            // Seeded with int.MaxValue and passed by ref to every FindsStaEndNode call, so its
            // value carries from one pipe to the next for the whole loop.
            int minShuiWenDianId = int.MaxValue;

            // 输出具体数据
            foreach (Autodesk.Revit.DB.Element pipeEle in allshoulouPipes)
            {
                int startNodeId = -1;
                int endNodeId = -1;
                XYZ startPoint = new XYZ();
                XYZ endPoint = new XYZ();

                if (!new SystemPipeElementFilter(ExportSetting.curDoc, SystemElementFilter.pipeSystemNames).IsPipe(pipeEle))
                {
                    continue;
                }

                string name = ExportCommonFunctions.GetSystemName(pipeEle);

                // Pipes outside the accepted systems are dropped here, before node lookup, so
                // they leave no virtual node and no JSON record.
                if (!nameList.Contains(name))
                {
                    continue;
                }

                PipeBase.FindsStaEndNode(pipeEle, ref startNodeId, ref endNodeId, ref startPoint, ref endPoint,ref minShuiWenDianId,ref ExportSetting.xujiedianDic);

                Hashtable json = new Hashtable();


                Dictionary<string,string> dicInfo = manager.GetData(pipeEle);



                // Both endpoints go through Coordinate.GetProjOffXyzMi before use, and the slope
                // below is computed from these projected points, not from the raw ones.
                XYZ startPointPro = Coordinate.GetProjOffXyzMi(PipeBase.GetEndPoint(pipeEle, PipeEndPoint.START));
                XYZ endPointPro = Coordinate.GetProjOffXyzMi(PipeBase.GetEndPoint(pipeEle, PipeEndPoint.END));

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

                // Only pipes whose schema data holds 管道类型 get these fields; the other keys are
                // read with the indexer, which throws KeyNotFoundException if any of them is
                // absent.
                if(dicInfo!=null && dicInfo.ContainsKey("管道类型"))
                {
                    json.Add("lane", dicInfo["管道位置"]); //管道位置
                    json.Add("sysType", dicInfo["管道类型"]);//管线类型
                    json.Add("pipeType", dicInfo["管道类别"]); //管道类别

                    json.Add("layType", PipeBase.GetLayType(dicInfo));

                    json.Add("safemeasure", dicInfo["安全防护措施"]); // 安全防护措施

                    // True only for the exact string 是; any other value gives false.
                    json.Add("isInRackPipe", dicInfo["是否为入廊管线"] == "是");//是否为入廊管线

                    json.Add("medium", dicInfo["介质"]); // 介质
                }



                // Each pipe that passes both filters gets exactly one record, with or without the
                // schema fields.
                valueJsonArray.Add(json);

            }


            // 输出全局
            result.Add("value", valueJsonArray);

            return result;

        }
    }
}
