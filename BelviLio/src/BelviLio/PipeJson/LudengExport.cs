/*
 * Exports street-light lines. GetJson gathers every Pipe and FamilyInstance in the current
 * document and keeps those that SystemPipeElementFilter accepts as pipes and whose system name is
 * in nameList. It writes one hashtable per kept element under the value key.
 * PipeBase.FindsStaEndNode receives curHostId and ExportSetting.xujiedianDic by reference, so
 * whatever it stores there carries over to later elements. It also carries over to
 * PipeJsonExport.AddXujiedian, which GenPipeJson calls after this export.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

using EvdeLio.PipeJson;

using BelroVik.Utility;
using Newtonsoft.Json;
using System.Collections;
using EvdeLio;




namespace BelviLio.PipeJson
{
    public  class LudengExport : PipeBase
    {

        public static List<string> nameList = new List<string>() { "路灯" };

        public LudengExport()
        {
            xitongfenlei = "路灯";
        }

        public override  Hashtable GetJson()
        {
            CommonModelSchemaManager cmsm = new CommonModelSchemaManager();
            var allPipe = new List<Element>(new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements().ToList().Union(new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).ToElements().ToList()));
           

            Hashtable retmap = new Hashtable();
            List<Hashtable> pipel = new List<Hashtable>();

            // Looked up once for the whole export. When the alias names no project parameter, this
            // is null and the owner fields are left out.
            Parameter ownerunit = ExportSetting.curDoc.ProjectInformation.LookupParameter(ExportSetting.propRule.GetProjAlias("权属单位"));

            // Starts at int.MaxValue and is passed by reference on every iteration, so its value
            // is shared between pipes rather than reset for each pipe.
            int curHostId = int.MaxValue;

            foreach (var curPipe in allPipe)
            {
                int stId = -1; int edId = -1;
                if (!(new SystemPipeElementFilter(ExportSetting.curDoc, SystemElementFilter.pipeSystemNames).IsPipe(curPipe)))
                {
                    continue;
                }
                
                XYZ st = new XYZ();
                XYZ ed = new XYZ();
                string sysName = ExportCommonFunctions.GetSystemName(curPipe);
                if (!nameList.Contains(sysName)) continue;
                // stId and edId stay -1 unless FindsStaEndNode sets them; they are written as
                // snodeid and enodeid.
                PipeBase.FindsStaEndNode(curPipe, ref stId, ref edId, ref st, ref ed, ref curHostId, ref ExportSetting.xujiedianDic);

                Hashtable onePipe = new Hashtable();

                var cDic = cmsm.GetData(curPipe);

                var projSt = Coordinate.GetProjOffXyzMi(GetEndPoint(curPipe, 0));
                var projEd = Coordinate.GetProjOffXyzMi(GetEndPoint(curPipe, 1));


                // Uses the node id mapped to this element when ExportSetting.ElementId_Node_dic
                // has one, otherwise the element's own integer id.
                onePipe.Add("id", ExportSetting.ElementId_Node_dic.ContainsKey(curPipe.Id) ? ExportSetting.ElementId_Node_dic[curPipe.Id] : curPipe.Id.IntegerValue);
                onePipe.Add("sP", ExportCommonFunctions.XYZ2DoubleArray(projSt));
                onePipe.Add("eP", ExportCommonFunctions.XYZ2DoubleArray(projEd));
               
                onePipe.Add("snodeid", stId);
                onePipe.Add("enodeid", edId);

                onePipe.Add("slope", GetPoDu(projSt, projEd));
                onePipe.Add("pipelength", GetChangdu(curPipe));
                onePipe.Add("selev", GetElev(curPipe, 0));
                onePipe.Add("eelev", GetElev(curPipe, 1));
                onePipe.Add("internalDn", GetNeijing(curPipe));
                onePipe.Add("outerDn", GetWaijing(curPipe));
                onePipe.Add("normalDn", GetNormalDn(curPipe));
                onePipe.Add("pipeWidth", GetGuankuan(curPipe));
                onePipe.Add("material", GetGuancaiMing(curPipe));

                // The schema attributes are written only when the data has a 管道类型 entry.
                if (null != cDic && cDic.ContainsKey("管道类型"))
                {
                    onePipe.Add("lane", cDic["管道位置"]);
                    onePipe.Add("sysType", cDic["管道类型"]);

                    
                    onePipe.Add("pipeType", cDic["管道类别"]);
                    onePipe.Add("layType", GetLayType(cDic));

                    onePipe.Add("safemeasure", cDic["安全防护措施"]);

                    

                    // True only when the stored text is exactly 是.
                    onePipe.Add("isInRackPipe", (cDic["是否为入廊管线"]) == "是");

                    onePipe.Add("holeNum", (cDic["孔数"]).ToInt());
                }

                if (null != ownerunit)
                {
                    // AsString is used when it returns text, otherwise AsValueString. The indexer
                    // is used rather than Add, so an existing key is overwritten instead of
                    // throwing.
                    onePipe["ownerunit"] = ownerunit.AsString() ?? ownerunit.AsValueString();
                    onePipe["权属单位"] = ownerunit.AsString() ?? ownerunit.AsValueString();
                }



                pipel.Add(onePipe);
            }

            retmap.Add("value", pipel);
            return retmap;
        }
    }
}
