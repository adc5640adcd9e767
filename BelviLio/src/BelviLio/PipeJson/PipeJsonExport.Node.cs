using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using EvdeLio;

namespace BelviLio.PipeJson
{
    partial class PipeJsonExport
    {
        /// <summary>
        /// The node table: {"value": [{id, type: 1, name: its 节点类型, srcPt (model feet), pt (offset metres)}]} for
        /// each node of the submitted system (a point-placed family instance whose stored data has 节点类型 and
        /// whose system is the 报建事项). The nodes also fill ExportSetting.pipeNodeDic, which pipe ends are matched
        /// against; the virtual nodes made there are added afterwards under "common".
        /// </summary>
        public static Hashtable GenPipeNodeJson()
        {
            ExportSetting.pipeNodeDic = new List<NodePos>();
            List<Hashtable> nodes = new List<Hashtable>();
            foreach (Element element in new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)))
            {
                LocationPoint location = element.Location as LocationPoint;
                Dictionary<string, string> data = ExportSetting.commonSchemaManager.GetData(element);
                if (element is Pipe || location == null || data == null || !data.ContainsKey("节点类型")
                    || ExportCommonFunctions.GetSystemName(element) != ExportSetting.baojianshixiang)
                    continue;

                int nodeId = ExportSetting.ElementId_Node_dic.ContainsKey(element.Id) ? ExportSetting.ElementId_Node_dic[element.Id] : element.Id.IntegerValue;
                ExportSetting.pipeNodeDic.Add(new NodePos(nodeId, location.Point));
                Hashtable node = new Hashtable();
                node["id"] = nodeId;
                node["type"] = 1;
                node["name"] = data["节点类型"];
                node["srcPt"] = ExportCommonFunctions.XYZ2DoubleArray(location.Point);
                node["pt"] = ExportCommonFunctions.XYZ2DoubleArray(Coordinate.GetProjOffXyzMi(location.Point));
                nodes.Add(node);
            }
            Hashtable table = new Hashtable();
            table.Add("value", nodes);
            return table;
        }
    }
}
