/*
 * Drives the add-in's commands end to end on an in-memory model and checks what the export writes.
 * SetUp loads three model lines, a plan and a 3D view, runs three setup commands on that same
 * document through their form handlers, and returns it. The tunnel test then adds a centre line
 * and its properties, saves and reopens the model, and exports. The sponge-city test exports
 * straight after setup. Both tests read the archive and the spreadsheet named after the case id
 * entered during setup.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using AdvancedDataGridView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BelroVik.Tests
{
    /// <summary>Exports of projects set up by the BelroVik.Command commands: a utility tunnel and a sponge-city project.</summary>
    public class PipeExportTests
    {
        // Three continuous lines (100 ft, 70.71 ft, 100 ft), a fine realistic 3D view; Revit's own project number.
        const string LinesModel = @"{ ""Title"": ""tunnel"", ""ActiveViewId"": 6, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""View3D"", ""Id"": 6, ""Name"": ""{三维}"", ""ViewType"": 4, ""DetailLevel"": ""Fine"", ""DisplayStyle"": ""Realistic"" },
  { ""Class"": ""ProjectInfo"", ""Id"": 100, ""Category"": ""OST_ProjectInformation"", ""Parameters"": { ""项目编号"": ""P9"" } },
  { ""Class"": ""ModelLine"", ""Id"": 10, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 0], ""End"": [100, 0, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 11, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [100, 0, 0], ""End"": [150, 50, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 12, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [150, 50, 0], ""End"": [150, 150, 0] } } }
] }";

        /// <summary>BaoJianSetting, ProjectInfoSetting and CmdCoordinateConversion through their forms.</summary>
        internal static Document SetUp(string bjdl, string bjsx)
        {
            var doc = TestHost.Model(LinesModel);
            // Each key names a control on the project-info form; the case-id value is what later
            // names the exported .njm and .xlsx files that the tests open.
            var fields = new Dictionary<string, string>
            {
                { "tbXmmc", "示范工程" }, { "tbCaseId", "NJ2024-009" }, { "tbJsdw", "建设方" }, { "tbJgmc", "设计院" }, { "tbZzjg", "12345678-9" },
                { "tbSjzz", "甲级" }, { "tbXmfzr", "张工" }, { "tbZyzg", "R1" }, { "tbTel", "13912345678" }, { "tbEmail", "zhang@example.cn" }, { "tbRoadNames", "幸福路" },
            };
            // Keyed by command class name, each value fills and confirms that command's form; the
            // category pair chosen in the first handler is what separates the tunnel setup from
            // the sponge-city one.
            var steps = new Dictionary<string, System.Action<Form>>
            {
                { "BaoJianSetting", f => { BelroVikCommandTests.Choose(f, "cbBjdl", bjdl); BelroVikCommandTests.Choose(f, "cbBjsx", bjsx); BelroVikCommandTests.Ok(f); } },
                { "ProjectInfoSetting", f =>
                    {
                        foreach (var pair in fields) TestHost.Find<Control>(f, pair.Key).Text = pair.Value;
                        // The address control is a combo box, so it is set by selected item rather
                        // than by Text like the fields above.
                        TestHost.Find<System.Windows.Forms.ComboBox>(f, "tbJsdz").SelectedItem = "建邺区";
                        BelroVikCommandTests.Ok(f);
                    } },
                { "CmdCoordinateConversion", f =>
                    {
                        TestHost.Find<System.Windows.Forms.TextBox>(f, "tbX").Text = "500000";
                        TestHost.Find<System.Windows.Forms.TextBox>(f, "tbY").Text = "3500000";
                        TestHost.Find<System.Windows.Forms.TextBox>(f, "tbZ").Text = "0";
                        BelroVikCommandTests.Ok(f);
                    } },
            };
            foreach (var step in steps)
            {
                List<string> messages;
                string output;
                // Every setup step must succeed; the assertion message joins the captured output
                // and messages so a failing step shows why.
                var result = BelroVikCommandTests.Run("BelroVik.Command." + step.Key, doc, "", step.Value, out messages, out output);
                Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            }
            return doc;
        }

        [Fact]
        public void TunnelExportWritesTheCabinSizesAndTheWholePathOfLinesPickedOutOfOrder()
        {
            var doc = SetUp("市政管线", "综合管廊");
            List<string> messages;
            string output;
            // The console input picks the three model lines in the order 12, 10, 11; the export
            // below still expects one continuous path of all three, whatever the pick order.
            var result = BelroVikCommandTests.Run("BelroVik.Command.DefineTunnelCenterLineCmd", doc, "12 10 11\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The centre-line command must leave exactly one group, or Single fails the test; its
            // id is typed into the property command as its console input.
            var group = doc.Elements.OfType<Group>().Single();
            result = BelroVikCommandTests.Run("BelroVik.Command.DefineTunnelCenterLinePropertyCmd", doc, group.Id.IntegerValue + "\n\n", f =>
            {
                BelroVikCommandTests.Choose(f, "cmbPipeCategory", "干线综合管廊");
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbSectionSize").Text = "6000*3500";
                // Two node clicks give the tree two rows; only the second row's size cell is
                // overwritten below, while the first keeps a size the test never sets, which the
                // export reports as 2500*2100.
                TestHost.Find<Button>(f, "btnAddNode").PerformClick();
                TestHost.Find<Button>(f, "btnAddNode").PerformClick();
                TestHost.Find<TreeGridView>(f, "tgvTunnel").Nodes[1].Cells[1].Value = "3000*3500";
                BelroVikCommandTests.Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));

            // The host saves after each run; the export runs on the reopened model, which keeps the style's red.
            doc.Save();
            doc = new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(doc.PathName);
            Assert.Equal(255, ((GraphicsStyle)((ModelCurve)doc.GetElement(new ElementId(11))).LineStyle).GraphicsStyleCategory.LineColor.Red);
            string outdir = ExportTests.NewDir();
            messages = new List<string>();
            result = ExportTests.Export(doc, outdir, messages, out output);
            // The export must succeed and add no messages.
            Assert.True(result == Result.Succeeded && messages.Count == 0, output + string.Join("\n", messages));
            using (var zip = ZipFile.OpenRead(Path.Combine(outdir, "NJ2024-009.njm")))
            {
                // The tunnel data sits under rackpipe in the hc_pipe.json entry of the .njm
                // archive.
                var tunnel = JObject.Parse(ExportTests.Entry(zip, "files/hc_pipe.json"))["rackpipe"];
                var line = tunnel["centreline"].Single();
                Assert.Equal(new[] { "2500*2100", "3000*3500" }, line["cabinvalue"].Select(c => (string)c["Size"]));
                // Twelve values: the four vertices of the three joined lines, three coordinates
                // each, so no line was dropped or repeated.
                Assert.Equal(4 * 3, line["path"].Count());
                // Length is in metres: 100 + 70.71 + 100 = 270.71 ft, times 0.3048 gives 82.51.
                Assert.Equal(82.51, (double)tunnel["length"], 2);
            }
            // The tunnel summary is the single six-cell row for this tunnel class; Single also
            // fails if that row appears twice.
            var row = ExportTests.Rows(Path.Combine(outdir, "NJ2024-009.xlsx")).Single(r => r.Length == 6 && r[1] == "干线管廊");
            // The third cell holds the 6000*3500 section and a count of 2, matching the two cabin
            // entries above; the fourth cell gives the same length to three decimals.
            Assert.Equal(new[] { "断面（宽*高）=6000*3500；孔数=2", "82.513" }, new[] { row[2], row[3] });
        }

        [Fact]
        public void SpongeCityExportWritesItsSheetsRowsInTheSelfReviewTable()
        {
            // Same setup with the sponge-city category pair and no centre line, so the export
            // writes the sponge-city table instead of tunnel data.
            var doc = SetUp("海绵城市", "海绵城市");
            string outdir = ExportTests.NewDir(), output;
            var messages = new List<string>();
            var result = ExportTests.Export(doc, outdir, messages, out output);

            Assert.True(result == Result.Succeeded && messages.Count == 0, output + string.Join("\n", messages));
            // Row 0 of the sheet holds its title.
            var rows = ExportTests.Rows(Path.Combine(outdir, "NJ2024-009.xlsx"));
            Assert.Equal("BIM海绵城市自审表", rows[0][0]);
            // Six-cell rows are the table rows; skipping the first drops the header, leaving the
            // three facility names in the order the export writes them.
            Assert.Equal(new[] { "透水铺装", "雨水花园", "植草沟" }, rows.Where(r => r.Length == 6).Select(r => r[1]).Skip(1));
        }
    }
}
