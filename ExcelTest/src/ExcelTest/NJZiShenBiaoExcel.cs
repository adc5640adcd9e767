using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace ExcelTest
{
    /// <summary>
    /// The self-review table (自审表) of a submission: its review contents are read from the content workbook,
    /// and the tallies made from the model are written as JSON, XML and a workbook made from the template.
    /// <para>Content workbook (自审表填写内容.xlsx): a sheet per category type (BIM市政管线, BIM交通, BIM海绵城市);
    /// below a header row, each row is 报建事项 | 审查内容 | its attributes, one a cell. Tally keys are the review
    /// content followed by the values of its attributes other than the measures (长度, 数量, …), comma-separated.</para>
    /// <para>Template workbook (自审表模板.xlsx): the first sheet, whose cells may hold {报建大类} and {报建事项};
    /// the rows are written below its header row (the row whose first cell is 序号): 序号 | 审查内容 | 审查属性 |
    /// 长度(m) | 数量 | 轨数.</para>
    /// </summary>
    public class NJZiShenBiaoExcel
    {
        /// <summary>Attributes that are measured, not part of a tally key.</summary>
        static readonly string[] Measures = { "长度", "长度/转弯半径", "数量", "轨数" };

        public string outdir, tempdir, dllDir;
        public Dictionary<string, string> ProjectInformation = new Dictionary<string, string>();
        public Dictionary<string, List<KeyValuePair<string, double>>> allShenchaNeirong = new Dictionary<string, List<KeyValuePair<string, double>>>();
        public Dictionary<string, TongjiVal> allShenchaData = new Dictionary<string, TongjiVal>();
        public List<string> allUsedAttr = new List<string>();
        public string jsonData;

        string m_Dalei, m_Shixiang, m_ContentFile, m_TemplateFile, m_OutExcel, m_OutJson, m_OutXml;

        public string GetProjectInfo(string key)
        {
            string value;
            return ProjectInformation != null && ProjectInformation.TryGetValue(key, out value) && value != null ? value : "";
        }

        public void SetZishenbiaoParameter(string daleiType, string shixiang, string contentFile, string templateFile, string outExcel, string outJson, string outXml)
        {
            m_Dalei = daleiType;
            m_Shixiang = shixiang;
            m_ContentFile = contentFile;
            m_TemplateFile = templateFile;
            m_OutExcel = outExcel;
            m_OutJson = outJson;
            m_OutXml = outXml;
        }

        static string Text(IRow row, int column)
        {
            ICell cell = row?.GetCell(column);
            return cell == null ? "" : cell.ToString().Trim();
        }

        /// <summary>The review contents of the submission's item, each with its attributes (the value is the
        /// attribute's column in the content sheet); fills allUsedAttr.</summary>
        public Dictionary<string, List<KeyValuePair<string, double>>> GetAllShemchaNeirong()
        {
            var neirong = new Dictionary<string, List<KeyValuePair<string, double>>>();
            allUsedAttr = new List<string>();
            IWorkbook book;
            using (var file = File.OpenRead(m_ContentFile)) book = new XSSFWorkbook(file);
            ISheet sheet = book.GetSheet(m_Dalei);
            if (sheet == null) return neirong;
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (Text(row, 0) != m_Shixiang || Text(row, 1) == "") continue;
                var attrs = new List<KeyValuePair<string, double>>();
                for (int c = 2; c < row.LastCellNum; c++)
                {
                    string name = Text(row, c);
                    if (name == "") continue;
                    attrs.Add(new KeyValuePair<string, double>(name, c));
                    if (!allUsedAttr.Contains(name)) allUsedAttr.Add(name);
                }
                neirong[Text(row, 1)] = attrs;
            }
            return neirong;
        }

        /// <summary>One line of the table: the review content ("" for a tally no content claims), its attributes
        /// with their values ("管径=d300；…"), the tally.</summary>
        class Line
        {
            public string Neirong, Shuxing;
            public TongjiVal Val;
        }

        /// <summary>Each review content with its tallies, in content order (a content without any shows zero),
        /// then the tallies whose key starts with no review content.</summary>
        static List<Line> Lines(Dictionary<string, List<KeyValuePair<string, double>>> neirong, Dictionary<string, TongjiVal> data)
        {
            var lines = new List<Line>();
            var claimed = new HashSet<string>();
            foreach (var content in neirong)
            {
                var attrs = content.Value.Select(a => a.Key).Where(a => !Measures.Contains(a)).ToList();
                var keys = data.Keys.Where(k => k == content.Key || k.StartsWith(content.Key + ",")).ToList();
                foreach (var key in keys)
                {
                    var values = key == content.Key ? new string[0] : key.Substring(content.Key.Length + 1).Split(',');
                    var parts = attrs.Select((a, i) => a + "=" + (i < values.Length ? values[i] : "")).ToList();
                    parts.AddRange(values.Skip(attrs.Count));
                    lines.Add(new Line { Neirong = content.Key, Shuxing = string.Join("；", parts), Val = data[key] });
                    claimed.Add(key);
                }
                if (keys.Count == 0) lines.Add(new Line { Neirong = content.Key, Shuxing = string.Join("；", attrs), Val = new TongjiVal() });
            }
            foreach (var item in data.Where(d => !claimed.Contains(d.Key)))
                lines.Add(new Line { Neirong = "", Shuxing = item.Key, Val = item.Value });
            return lines;
        }

        /// <summary>{报建大类, 报建事项, 审查内容: {content: {attribute: column}}, 统计: {key: {长度, 数量, 轨数}}}; written
        /// to the JSON file when one is set.</summary>
        public string CreateJson(Dictionary<string, List<KeyValuePair<string, double>>> neirong, Dictionary<string, TongjiVal> data)
        {
            var contents = new JObject();
            foreach (var content in neirong)
                contents[content.Key] = new JObject(content.Value.Select(a => new JProperty(a.Key, a.Value)));
            var tallies = new JObject();
            foreach (var item in data)
                tallies[item.Key] = new JObject { ["长度"] = item.Value.changdu, ["数量"] = item.Value.shuliang, ["轨数"] = item.Value.guishu };
            var json = new JObject { ["报建大类"] = m_Dalei, ["报建事项"] = m_Shixiang, ["审查内容"] = contents, ["统计"] = tallies };
            string text = json.ToString(Formatting.Indented);
            if (!string.IsNullOrEmpty(m_OutJson)) File.WriteAllText(m_OutJson, text, new UTF8Encoding(false));
            return text;
        }

        /// <summary>&lt;自审表 报建大类 报建事项&gt; with an &lt;项 序号 审查内容 审查属性 长度 数量 轨数/&gt; per line.</summary>
        public bool CreateXml(Dictionary<string, List<KeyValuePair<string, double>>> neirong, Dictionary<string, TongjiVal> data)
        {
            var root = new XElement("自审表", new XAttribute("报建大类", m_Dalei), new XAttribute("报建事项", m_Shixiang));
            int n = 0;
            foreach (var line in Lines(neirong, data))
                root.Add(new XElement("项", new XAttribute("序号", ++n), new XAttribute("审查内容", line.Neirong), new XAttribute("审查属性", line.Shuxing),
                    new XAttribute("长度", Math.Round(line.Val.changdu, 3)), new XAttribute("数量", line.Val.shuliang), new XAttribute("轨数", line.Val.guishu)));
            try
            {
                new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(m_OutXml);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>The template filled in: placeholders replaced, a row per line below the header row.</summary>
        public bool CreateExcel(Dictionary<string, List<KeyValuePair<string, double>>> neirong, ref Dictionary<string, TongjiVal> data)
        {
            try
            {
                IWorkbook book;
                using (var file = File.OpenRead(m_TemplateFile)) book = new XSSFWorkbook(file);
                ISheet sheet = book.GetSheetAt(0);
                int header = -1;
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null) continue;
                    foreach (ICell cell in row.Cells.Where(c => c.CellType == CellType.String))
                        cell.SetCellValue(cell.StringCellValue.Replace("{报建大类}", m_Dalei).Replace("{报建事项}", m_Shixiang));
                    if (header < 0 && Text(row, 0) == "序号") header = r;
                }
                int at = header + 1, n = 0;
                foreach (var line in Lines(neirong, data))
                {
                    IRow row = sheet.GetRow(at) ?? sheet.CreateRow(at);
                    at++;
                    row.CreateCell(0).SetCellValue(++n);
                    row.CreateCell(1).SetCellValue(line.Neirong);
                    row.CreateCell(2).SetCellValue(line.Shuxing);
                    row.CreateCell(3).SetCellValue(Math.Round(line.Val.changdu, 3));
                    row.CreateCell(4).SetCellValue(line.Val.shuliang);
                    row.CreateCell(5).SetCellValue(line.Val.guishu);
                }
                using (var file = File.Create(m_OutExcel)) book.Write(file);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
