/*
 * Builds the export table for pipes whose system name is 电力. Pipe and FamilyInstance elements of
 * ExportSetting.curDoc are gathered and kept only if three checks pass: the system filter calls
 * them pipes, they carry the 排管长 parameter, and their system name is in nameList. For each kept
 * element FindsStaEndNode fills the start and end node ids, sharing nodeIndex and
 * ExportSetting.xujiedianDic across the loop, and the PipeBase getters supply geometry and size
 * values. Each element becomes one Hashtable, and the whole list is returned under the single key
 * "value".
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using EvdeLio;
using EvdeLio.PipeJson;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

namespace BelviLio.PipeJson
{
    public class DianliExport : PipeBase
    {

        /// <summary>
        /// Matched exactly against the system name from ExportCommonFunctions.GetSystemName; being
        /// public and static, any change to it affects every instance.
        /// </summary>
        public static List<string> nameList = new List<string>() { "电力" };//规则表中的特征名
        public DianliExport()
        {
            this.xitongfenlei = "电力";
        }
        
      
        public override Hashtable GetJson()
        {
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            // Pipes come first, then family instances; Union also drops any entry that compares
            // equal to one already taken.
            List<Element> pipes = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements().ToList()
                .Union(new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).ToElements().ToList()).ToList();
            Hashtable dgHash = new Hashtable();
            List<Hashtable> pipeDatas = new List<Hashtable>();
            // Passed by ref to FindsStaEndNode, so whatever it does to the counter carries over
            // from one element to the next; each GetJson call starts again at int.MaxValue.
            int nodeIndex = int.MaxValue;
            foreach (var item in pipes)
            {

                // These stay -1 in the output unless FindsStaEndNode assigns them.
                int sNodeid = -1;
                int eNodeid = -1;
                XYZ sP = new XYZ();
                XYZ eP = new XYZ();
                SystemPipeElementFilter sysfilter = new SystemPipeElementFilter(ExportSetting.curDoc, SystemElementFilter.pipeSystemNames);
                if (!sysfilter.IsPipe(item)) continue;
                if (item.LookupParameter("排管长") == null)
                {
                    continue;
                }
                string systemName = ExportCommonFunctions.GetSystemName(item);
                if (!nameList.Contains(systemName)) continue;
                FindsStaEndNode(item, ref sNodeid, ref eNodeid, ref sP, ref eP, ref nodeIndex, ref ExportSetting.xujiedianDic);
                Hashtable pipesHa = new Hashtable();
                Dictionary<string, string> datas = manager.GetData(item);
                XYZ projsp = Coordinate.GetProjOffXyzMi(GetEndPoint(item, 0));
                XYZ projep = Coordinate.GetProjOffXyzMi(GetEndPoint(item, 1));

                // Uses the value mapped for this element in ElementId_Node_dic when there is one,
                // otherwise the element's integer id.
                pipesHa.Add("id", ExportSetting.ElementId_Node_dic.ContainsKey(item.Id) ? ExportSetting.ElementId_Node_dic[item.Id] : item.Id.IntegerValue);
                pipesHa.Add("sP", ExportCommonFunctions.XYZ2DoubleArray(projsp));
                pipesHa.Add("eP", ExportCommonFunctions.XYZ2DoubleArray(projep));
                pipesHa.Add("snodeid", sNodeid);
                pipesHa.Add("enodeid", eNodeid);
                pipesHa.Add("slope", GetPoDu(projsp, projep));
                pipesHa.Add("pipelength", GetChangdu(item));
                pipesHa.Add("selev", GetElev(item, 0));
                pipesHa.Add("eelev", GetElev(item, 1));
                pipesHa.Add("internalDn", GetNeijing(item));
                pipesHa.Add("outerDn", GetWaijing(item));
                pipesHa.Add("normalDn", GetNormalDn(item));
                pipesHa.Add("pipeWidth", GetGuankuan(item));
                pipesHa.Add("material", GetGuancaiMing(item));
                // The attribute block is added only when schema data exists and has 管道类型. The
                // other keys are then read by indexer, so a record with 管道类型 but without, say, 孔数
                // throws KeyNotFoundException.
                if (datas != null && datas.ContainsKey("管道类型"))
                {
                    pipesHa.Add("lane", datas["管道位置"]);
                    pipesHa.Add("sysType", datas["管道类型"]);
                    pipesHa.Add("pipeType", datas["管道类别"]);
                    pipesHa.Add("layType", GetLayType(datas));
                    pipesHa.Add("safemeasure", datas["安全防护措施"]);
                    pipesHa.Add("isInRackPipe", datas["是否为入廊管线"] == "是");
                    pipesHa.Add("voltage", datas["电压"]);
                    pipesHa.Add("holeNum", datas["孔数"].ToInt());
                }

                pipeDatas.Add(pipesHa);
            }
            dgHash.Add("value", pipeDatas);
            return dgHash;
        }
    }
}
