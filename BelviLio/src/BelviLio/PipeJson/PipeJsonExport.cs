/*
 * Writes the pipe export for the current project to hc_pipe.json in ExportSetting.tempdir.
 * ExportPIpeFile calls GenPipeJson, which builds info from the project name and 报建事项 parameters
 * and node from GenPipeNodeJson. The pipe section comes from GetSystemPipeJson, which picks an
 * exporter by the 报建事项 value. AddXujiedian runs after the pipe export, so entries the exporters
 * left in ExportSetting.xujiedianDic are appended to node's common list before the whole table is
 * serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

using BelroVik.Utility;
using Newtonsoft.Json;
using System.Collections;
using EvdeLio.PipeJson;
using EvdeLio;

namespace BelviLio.PipeJson
{
    partial class PipeJsonExport
    {
        public static string pipePath;

        /// <summary>
        /// Returns false only when GenPipeJson reports failure, and in that case no file is
        /// written.
        /// </summary>
        public static bool ExportPIpeFile()
        {
            var isSusess = true;
            pipePath = System.IO.Path.Combine(ExportSetting.tempdir, "hc_pipe.json");
            string jsonOjb;
            if (!GenPipeJson(out jsonOjb))
                isSusess = false;
            else
            {
                System.Text.UTF8Encoding utf8WithoutBom = new System.Text.UTF8Encoding(true);
                // append is false, so an existing hc_pipe.json is replaced rather than extended.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(pipePath, false, utf8WithoutBom);
                sw.Write(ExportCommonFunctions.GetUft8(ExportCommonFunctions.ConvertToJson(jsonOjb)));
                sw.Close();
            }
            return isSusess;
        }

        /// <summary>
        /// Does nothing when xujiedianDic is empty. Otherwise it creates node's common list or
        /// reuses the existing one, which must be a List&lt;Hashtable&gt; or the cast throws.
        /// Calling it twice appends the same entries twice.
        /// </summary>
        public static void AddXujiedian(ref Hashtable node)
        {
            if (ExportSetting.xujiedianDic.Count <= 0) return;
            List<Hashtable> common = null;
            if (!node.ContainsKey("common"))
            {
                common = new List<Hashtable>();
                node.Add("common", common);
            }
            else
            {
                common = (List<Hashtable>)node["common"];

            }
            foreach (var v in ExportSetting.xujiedianDic)
            {
                common.Add(v);
            }

        }

        public static bool GenPipeJson(out string pipeStr)
        {
            bool isSusess = true;

            // The 报建事项 project parameter must exist, since AsString is called directly on the
            // lookup result.
            var sysName = ExportSetting.curDoc.ProjectInformation.LookupParameter(ExportSetting.propRule.GetProjAlias("报建事项")).AsString();

            Hashtable retmap = new Hashtable();

            Hashtable info = GenHeadJson();

            Hashtable node = GenPipeNodeJson();
            Hashtable pipes = GetSystemPipeJson();
            AddXujiedian(ref node);
            retmap.Add("info", info);
            // The same pipe table goes under rackpipe for 综合管廊 and under pipe for any other value.
            retmap.Add(sysName == "综合管廊" ? "rackpipe" : "pipe", pipes);
            retmap.Add("node", node);

            pipeStr = JsonConvert.SerializeObject(retmap);

            return isSusess;
        }

        public static Hashtable GetSystemPipeJson()
        {
            PipeBase pipeInterface = new PipeBase();

            Hashtable retmap = new Hashtable();
            string sysName = ExportSetting.curDoc.ProjectInformation.LookupParameter(ExportSetting.propRule.GetProjAlias("报建事项")).AsString();
            // Several values share one exporter; for example 雨水 and 污水 both use
            // YushuiWushuiExport. A value with no case keeps the plain PipeBase instance.
            switch (sysName)
            {

                case "雨水":
                case "污水":
                    pipeInterface = new YushuiWushuiExport();
                    break;
                case "给水":
                case "通信":
                case "工业":
                    pipeInterface = new QitaleixingExport();
                    break;
                case "燃气":
                    pipeInterface = new RanqiExport();
                    break;
                case "长输管道":
                    pipeInterface = new ShuyouExport();
                    break;
                case "电力":
                    pipeInterface = new DianliExport();
                    break;
                case "路灯":
                    pipeInterface = new LudengExport();
                    break;
                case "热力":
                case "供热":
                    pipeInterface = new GongReExport();
                    break;
                case "综合管廊":
                    pipeInterface = new GuanlangExport();
                    break;
                default:
                    break;
            }

            retmap = pipeInterface.GetJson();


            return retmap;
        }

        public static Hashtable GenHeadJson()
        {

            string key = ExportSetting.propRule.GetProjAlias("项目名称");
            // Both header values are read through the project alias rule, so the parameters are
            // found by their aliased names.
            string prjName = ExportSetting.curDoc.ProjectInformation.LookupParameter(key).AsString();

            key = ExportSetting.propRule.GetProjAlias("报建事项");
            string sysName = ExportSetting.curDoc.ProjectInformation.LookupParameter(key).AsString();

            Hashtable head = new Hashtable();
            head.Add("prjName", prjName);
            head.Add("sysName", sysName);
            head.Add("ver", 0);

            return head;
        }

    }

  
}
