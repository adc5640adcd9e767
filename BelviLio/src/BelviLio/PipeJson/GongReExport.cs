/*
 * Builds the export table for pipes whose system name is 热力 or 供热, by the same loop as
 * DianliExport. Pipe and FamilyInstance elements are merged, filtered by the system pipe filter
 * and nameList, given node ids by FindsStaEndNode and turned into one Hashtable each. Unlike
 * DianliExport it does not require the 排管长 parameter, and from schema data it adds medium and
 * facility instead of voltage and hole count. nodeIndex and ExportSetting.xujiedianDic are shared
 * across all elements of one call, and the list is returned under the key "value".
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using EvdeLio;
using EvdeLio.PipeJson;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace BelviLio.PipeJson
{
    public class GongReExport : PipeBase
    {
        

        /// <summary>
        /// Either name qualifies; matching is exact, and the list is shared by every instance.
        /// </summary>
        public static List<string> nameList = new List<string>() {"热力","供热"};//规则表中的特征名
        public GongReExport()
        {
            this.xitongfenlei = "热力";
        }
        
        
      
        public override Hashtable GetJson()
        {
            CommonModelSchemaManager manager = new CommonModelSchemaManager();
            List<Element> pipes = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements().ToList()
                .Union(new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).ToElements().ToList()).ToList();
            Hashtable dgHash = new Hashtable();
            List<Hashtable> pipeDatas = new List<Hashtable>();
            int nodeIndex = int.MaxValue;
            foreach (var item in pipes)
            {

                int sNodeid = -1;
                int eNodeid = -1;
                XYZ sP = new XYZ();
                XYZ eP = new XYZ();
                SystemPipeElementFilter sysfilter = new SystemPipeElementFilter(ExportSetting.curDoc, SystemElementFilter.pipeSystemNames);
                // Elements that fail here are skipped before any node lookup, so they never touch
                // nodeIndex or xujiedianDic.
                if (!sysfilter.IsPipe(item)) continue;
                string systemName = ExportCommonFunctions.GetSystemName(item);
                if (!nameList.Contains(systemName)) continue;
                FindsStaEndNode(item, ref sNodeid, ref eNodeid, ref sP, ref eP, ref nodeIndex, ref ExportSetting.xujiedianDic);
                Hashtable pipesHa = new Hashtable();
                XYZ projsp = Coordinate.GetProjOffXyzMi(GetEndPoint(item, 0));
                XYZ projep = Coordinate.GetProjOffXyzMi(GetEndPoint(item, 1));
                Dictionary<string, string> datas = manager.GetData(item);
                // Prefers the mapped node value from ElementId_Node_dic over the element's own
                // integer id.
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
                // Schema fields are added only when 管道类型 is present; 输送介质 and 管道功能 are then read
                // by indexer and throw KeyNotFoundException if absent.
                if (datas != null && datas.ContainsKey("管道类型"))
                {
                    pipesHa.Add("lane", datas["管道位置"]);
                    pipesHa.Add("sysType", datas["管道类型"]);
                    pipesHa.Add("pipeType", datas["管道类别"]);
                    pipesHa.Add("layType", GetLayType(datas));
                    pipesHa.Add("safemeasure", datas["安全防护措施"]);
                    // True only when the stored text is exactly 是; any other value, including an
                    // empty one, gives false.
                    pipesHa.Add("isInRackPipe", datas["是否为入廊管线"] == "是");
                    pipesHa.Add("medium", datas["输送介质"]);
                    pipesHa.Add("facility", datas["管道功能"]);
                }

                pipeDatas.Add(pipesHa);
            }
            dgHash.Add("value", pipeDatas);
            return dgHash;
        }
    }
}
