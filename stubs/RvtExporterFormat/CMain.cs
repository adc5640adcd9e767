// Stand-in for the product's native exporter's repackaging entry (RvtExporterFormat.CMain), used by TorteTra:
// it opens a package written by an export, gives its project information and self-review tallies, and writes
// it again with the rvt fingerprint, DWG folder, case number and extra files it is given.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace RvtExporterFormat
{
    public class TongjiVal
    {
        public double changdu;
        public int shuliang;
        public int guishu;
    }

    public class CMain
    {
        JObject m_Scene;
        string m_OutPath, m_ExtraFileDir, m_DwgDir;

        /// <summary>Opens the package at scenePath; its extra files go into extraFileDir (files already there win).
        /// ExportEnd writes the result to outPath (its folder is made here).</summary>
        public bool Export(string scenePath, string outPath, string extraFileDir, string rvtPath, string rvtMd5, string dllDir, string dwgDir, string anjianhao)
        {
            if (!File.Exists(scenePath)) return false;
            Directory.CreateDirectory(extraFileDir);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outPath)));
            m_Scene = Package.Read(scenePath, extraFileDir);
            m_Scene["rvtMd5"] = rvtMd5;
            m_Scene["rvtFile"] = Path.GetFileName(rvtPath);
            m_Scene["anjianhao"] = anjianhao;
            m_OutPath = outPath;
            m_ExtraFileDir = extraFileDir;
            m_DwgDir = dwgDir;
            return true;
        }

        /// <summary>The output folder, the extra-file folder and the project information of its hc_proj.json
        /// (报建大类, 报建事项, 项目名称, 案件号: the case number given to Export when there is one).</summary>
        public void GetZiShenBiao(ref string outdir, ref string tempdir, ref Dictionary<string, string> projectInformation)
        {
            outdir = Path.GetDirectoryName(Path.GetFullPath(m_OutPath));
            tempdir = m_ExtraFileDir;
            string projFile = Path.Combine(m_ExtraFileDir, "hc_proj.json");
            var proj = File.Exists(projFile) ? JObject.Parse(File.ReadAllText(projFile)) : new JObject();
            projectInformation["报建大类"] = (string)proj["reportType"] ?? "";
            projectInformation["报建事项"] = (string)proj["reportItem"] ?? "";
            projectInformation["项目名称"] = (string)proj["prjName"] ?? "";
            string anjianhao = (string)m_Scene["anjianhao"];
            projectInformation["案件号"] = string.IsNullOrEmpty(anjianhao) ? (string)proj["prjCode"] ?? "" : anjianhao;
        }

        /// <summary>The review contents and tallies of the export's self-review table (its 自审.json).</summary>
        public void GetAllShenchaData(ref Dictionary<string, List<KeyValuePair<string, double>>> neirong, ref List<string> usedAttr,
            ref Dictionary<string, TongjiVal> data)
        {
            string file = Path.Combine(m_ExtraFileDir, "自审.json");
            if (!File.Exists(file)) return;
            var json = JObject.Parse(File.ReadAllText(file));
            foreach (var type in (JObject)json["审查内容"] ?? new JObject())
            {
                var attrs = new List<KeyValuePair<string, double>>();
                foreach (var attr in (JObject)type.Value)
                {
                    attrs.Add(new KeyValuePair<string, double>(attr.Key, (double)attr.Value));
                    if (!usedAttr.Contains(attr.Key)) usedAttr.Add(attr.Key);
                }
                neirong[type.Key] = attrs;
            }
            foreach (var item in (JObject)json["统计"] ?? new JObject())
                data[item.Key] = new TongjiVal { changdu = (double)item.Value["长度"], shuliang = (int)item.Value["数量"], guishu = (int)item.Value["轨数"] };
        }

        /// <summary>Writes the package with the extra files as they now are.</summary>
        public void ExportEnd()
        {
            Package.Write(m_OutPath, m_Scene, m_ExtraFileDir, m_DwgDir);
        }
    }
}
