/*
 * Runs the export command end to end against in-memory Revit models built from JSON descriptions,
 * then opens the resulting package (a zip) and the self-review spreadsheet to check what was
 * written. Rain builds a storm-water model and stores custom properties on its pipes and manholes.
 * RoadProject replays the road setup commands through their forms before any export. Export, and
 * the inline export lambda in the road test, answer the main dialog and collect every other form
 * as a message box, so each test first asserts success and then reads entries through Entry and
 * sheet rows through Rows. Each export writes into a fresh folder from NewDir, so runs do not see
 * one another's files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelroVik.Utility;
using Newtonsoft.Json.Linq;
using NPOI.XSSF.UserModel;
using Xunit;

namespace BelroVik.Tests
{
    /// <summary>
    /// Every test asserts Result.Succeeded with the captured output and messages as the failure
    /// text, so a failing run shows what the command printed and which boxes it raised.
    /// </summary>
    public class ExportTests
    {
        // A storm-water submission: two pipes between two manholes, a fine realistic 3D view, a plan view for the DWG.
        const string RainModel = @"{ ""Title"": ""rain"", ""ActiveViewId"": 6, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""View3D"", ""Id"": 6, ""Name"": ""{三维}"", ""ViewType"": 4, ""DetailLevel"": ""Fine"", ""DisplayStyle"": ""Realistic"" },
  { ""Class"": ""ProjectInfo"", ""Id"": 100, ""Category"": ""OST_ProjectInformation"", ""Parameters"": {
      ""报建大类"": ""市政管线"", ""报建事项"": ""雨水"", ""坐标转换"": ""100,200,0"", ""项目名称"": ""雨水工程"", ""案件号"": ""NJ2024-001"",
      ""项目编号"": ""P1"", ""建设地址"": ""南京"", ""建设单位"": ""建设方"", ""机构名称"": ""设计院"", ""组织机构代码"": ""ORG1"",
      ""设计资质"": ""甲级"", ""项目负责人"": ""张三"", ""执业资格"": ""R1"", ""联系电话"": ""123"", ""电子邮箱"": ""a@b.c"" } },
  { ""Class"": ""Material"", ""Id"": 30, ""Name"": ""混凝土"", ""Color"": { ""Red"": 200, ""Green"": 190, ""Blue"": 180 } },
  { ""Class"": ""Family"", ""Id"": 40, ""Name"": ""检查井"", ""Category"": ""OST_PipeAccessory"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 41, ""Name"": ""1000"", ""FamilyId"": 40, ""Category"": ""OST_PipeAccessory"" },
  { ""Class"": ""FamilyInstance"", ""Id"": 42, ""TypeId"": 41, ""Category"": ""OST_PipeAccessory"", ""Location"": { ""Point"": [0, 0, 0] }, ""Parameters"": { ""系统类型"": ""雨水"" } },
  { ""Class"": ""FamilyInstance"", ""Id"": 43, ""TypeId"": 41, ""Category"": ""OST_PipeAccessory"", ""Location"": { ""Point"": [60, 0, -0.6] }, ""Parameters"": { ""系统类型"": ""雨水"" } },
  { ""Class"": ""Pipe"", ""Id"": 20, ""Diameter"": 1.0, ""GroupId"": 50, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 0], ""End"": [30, 0, -0.3] } },
    ""Parameters"": { ""系统类型"": ""雨水"", ""长度"": 30.0, ""开始偏移"": 0.0, ""端点偏移"": -0.3, ""内径"": 0.98, ""外径"": 1.1, ""材质"": { ""ElementId"": 30 } } },
  { ""Class"": ""Pipe"", ""Id"": 21, ""Diameter"": 1.0, ""GroupId"": 50, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [30, 0, -0.3], ""End"": [60, 0, -0.6] } },
    ""Parameters"": { ""系统类型"": ""雨水"", ""长度"": 30.0, ""开始偏移"": -0.3, ""端点偏移"": -0.6, ""内径"": 0.98, ""外径"": 1.1 } },
  { ""Class"": ""Group"", ""Id"": 50, ""Name"": ""雨水干管"", ""Category"": ""OST_IOSModelGroups"", ""MemberIds"": [20, 21] }
] }";

        static Dictionary<string, string> Map(params string[] kv)
        {
            // Pairs are read as key, value, key, value. Map("a", "1", "b", "2") gives {a: 1, b:
            // 2}. A repeated key keeps its last value. An odd count throws
            // IndexOutOfRangeException on the final kv[i + 1].
            var map = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) map[kv[i]] = kv[i + 1];
            return map;
        }

        static Document Rain()
        {
            // The ids used below (20 and 21 for the pipes, 42 and 43 for the manholes) are the
            // Pipe and FamilyInstance entries of RainModel.
            var doc = TestHost.Model(RainModel);
            var manager = new CommonModelSchemaManager();
            // The stores run between Start and Commit, so the document holds them when the export
            // later reads the pipes and manholes.
            using (var t = new Transaction(doc, "定义属性"))
            {
                t.Start();
                foreach (int id in new[] { 20, 21 })
                    manager.StoreData(doc.GetElement(new ElementId(id)), Map("管道类型", "雨水管道", "管道位置", "东侧", "管道类别", "圆管", "安全防护措施", "无", "是否为入廊管线", "否"));
                foreach (int id in new[] { 42, 43 })
                    manager.StoreData(doc.GetElement(new ElementId(id)), Map("节点类型", "雨水检查井"));
                t.Commit();
            }
            return doc;
        }

        internal static string NewDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every call yields a new,
            // empty folder and tests cannot collide.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs the export command, filling the dialog (folder, level of detail) and pressing 导出.</summary>
        internal static Result Export(Document doc, string outdir, List<string> messages, out string output)
        {
            // The callback is called for each form the command shows. Any form other than
            // MainDialog is treated as a message box: it is closed and its text recorded. An empty
            // messages list therefore means no box appeared.
            return TestHost.Run("BelviLio.CmdExport", doc, "", f =>
            {
                if (!(f is BelviLio.view.MainDialog)) { messages.Add(TestHost.CloseMessageBox(f)); return; }
                // For this report type (市政管线) the terrain group must stay hidden. The road test
                // asserts the opposite for 道路交通.
                Assert.False(TestHost.Find<GroupBox>(f, "groupBox_dixing").Visible);
                TestHost.Find<System.Windows.Forms.TextBox>(f, "textBox_outdir").Text = outdir;
                TestHost.Find<NumericUpDown>(f, "numericUpDown_lod").Value = 4;
                TestHost.Find<Button>(f, "button_export").PerformClick();
            }, out output);
        }

        internal static string Entry(ZipArchive zip, string name)
        {
            // GetEntry returns null for a missing name, so a missing entry fails the test with an
            // exception instead of returning empty text.
            using (var r = new StreamReader(zip.GetEntry(name).Open())) return r.ReadToEnd();
        }

        internal static List<string[]> Rows(string xlsx)
        {
            using (var file = File.OpenRead(xlsx))
            {
                // Only the first sheet is read.
                var sheet = new XSSFWorkbook(file).GetSheetAt(0);
                // Rows are taken from 0 to LastRowNum inclusive. A missing row becomes an empty
                // array, so list indices stay equal to sheet row numbers, and rows[0] is always
                // the title row. Each cell is turned into text with ToString, and only the row's
                // defined cells are included.
                return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r))
                    .Select(row => row == null ? new string[0] : row.Cells.Select(c => c.ToString()).ToArray()).ToList();
            }
        }

        [Fact]
        public void ExportWritesThePackageWithSideFilesTheBackupAndTheSelfReviewTable()
        {
            var doc = Rain();
            string outdir = NewDir(), output;
            var messages = new List<string>();
            var result = Export(doc, outdir, messages, out output);

            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Empty(messages);
            // Named after the case number; the backup keeps the model file's extension; the temp folder is gone.
            Assert.True(File.Exists(Path.Combine(outdir, "NJ2024-001.json")));
            // The export works in a temporary subfolder. This asserts that the folder was removed
            // and only files are left.
            Assert.Empty(Directory.GetDirectories(outdir));
            using (var zip = ZipFile.OpenRead(Path.Combine(outdir, "NJ2024-001.njm")))
            {
                var names = zip.Entries.Select(e => e.FullName).ToList();
                // Every side file sits under files/ in the package, including the DWG in a folder
                // named after the report type.
                foreach (var f in new[] { "hc_proj.json", "groups.json", "param_NJ2024-001.json", "hc_pipe.json", "自审.json", "自审.xml", "自审表.xlsx", "市政管线/市政管线.dwg" })
                    Assert.Contains("files/" + f, names);

                var scene = JObject.Parse(Entry(zip, "scene.json"));
                // rvtMd5 is the MD5 of the backup file written next to the package, not of any
                // file inside the zip.
                Assert.Equal(HashCheck.Md5Gen.Create(Path.Combine(outdir, "NJ2024-001.json")), (string)scene["rvtMd5"]);
                Assert.Equal("NJ2024-001", (string)scene["anjianhao"]);
                Assert.Equal("files/市政管线", (string)scene["dwg"]);
                Assert.Contains(scene["customData"], c => (string)c[0] == "项目参数已完整");
                // The single view holds one node per exported element: two pipes and two manholes,
                // hence 4.
                var elements = scene["views"].Single()["children"].ToList();
                Assert.Equal(4, elements.Count);
                // Node ids come in export order; each node's properties carry its Revit id.
                var nodeOf = elements.ToDictionary(e => (string)scene["properties"][(string)e["id"]]["元素"]["RevitId"], e => (int)e["id"]);
                Assert.Equal("混凝土", (string)scene["materials"]["30"]["name"]);
                // A pipe is sent as the remodelled tube of 16 samples; the manholes share one symbol written once.
                var pipeMesh = elements.Single(e => (int)e["id"] == nodeOf["20"])["children"].Single();
                // vertices is a flat list of coordinates, so 96 numbers are 32 points of x, y and
                // z.
                Assert.Equal(32 * 3, pipeMesh["vertices"].Count());
                // The material is referenced by its Revit id: 30 is the concrete material stored
                // on pipe 20 under 材质.
                Assert.Equal(30, (int)pipeMesh["material"]);
                // Both manhole nodes point at symbol 41, and the symbol's geometry appears once
                // under symbols. Its 24 numbers are 8 points.
                Assert.Equal(2, elements.Count(e => (int?)e["children"][0]["symbol"] == 41));
                Assert.Equal(8 * 3, scene["symbols"]["41"].Single()["vertices"].Count());
                // The pipe's network ends: manhole 42 at its start.
                var pipeLink = scene["pipes"].Single(p => (int)p["edge"] == nodeOf["20"]);
                Assert.Equal(nodeOf["42"], (int)pipeLink["start"]);

                var proj = JObject.Parse(Entry(zip, "files/hc_proj.json"));
                Assert.Equal("市政管线", (string)proj["reportType"]);
                Assert.Equal((string)scene["rvtMd5"], (string)proj["designFileMD5"]);
                var param = JObject.Parse(Entry(zip, "files/param_NJ2024-001.json"));
                // The 4×4 matrix is row-major with the translation in the last column. The
                // project's 坐标转换 "100,200,0" gives 100 and 200 there, and the rotation part is the
                // identity.
                Assert.Equal(new[] { 1.0, 0, 0, 100, 0, 1, 0, 200, 0, 0, 1, 0, 0, 0, 0, 1 }, param["integrateParams"]["matrix"].Select(v => (double)v));
                var group = JObject.Parse(Entry(zip, "files/groups.json"))["groups"].Single();
                Assert.Equal(new[] { nodeOf["20"], nodeOf["21"] }, group["nodes"].Select(n => (int)n["nodeId"]));

                var pipeJson = JObject.Parse(Entry(zip, "files/hc_pipe.json"));
                Assert.Equal("雨水", (string)pipeJson["info"]["sysName"]);
                var pipe20 = pipeJson["pipe"]["value"].Single(p => (int)p["id"] == nodeOf["20"]);
                Assert.Equal(nodeOf["42"], (int)pipe20["snodeid"]);
                // Pipe 20 starts at (0, 0, 0) in the model. With the (100, 200, 0) shift its start
                // point is written as (100, 200, 0).
                Assert.Equal(new[] { 100.0, 200, 0 }, pipe20["sP"].Select(v => (double)v));
                // Only the two manholes are real nodes.
                Assert.Equal(2, pipeJson["node"]["value"].Count());
                // The pipes meet at (30, 0, -0.3) with no manhole: one virtual node.
                Assert.Equal(nodeOf["43"], (int)pipeJson["pipe"]["value"].Single(p => (int)p["id"] == nodeOf["21"])["enodeid"]);
                // The pipes' shared end at (30, 0, -0.3) has no manhole, so exactly one common
                // (virtual) node is added for it.
                Assert.Single(pipeJson["node"]["common"]);
            }

            var rows = Rows(Path.Combine(outdir, "NJ2024-001.xlsx"));
            Assert.Equal("BIM市政管线自审表", rows[0][0]);
            // d299 matches the 内径 of 0.98 ft: 0.98 × 304.8 = 298.704 mm, rounded to 299. The
            // length is the two 30 ft pipes: 60 × 0.3048 = 18.288 m. A length of 6 means six
            // defined cells in the row.
            Assert.Contains(rows, r => r.Length == 6 && r[1] == "雨水管道" && r[2] == "管径=d299" && Math.Abs(double.Parse(r[3]) - 18.288) < 1e-9);
            // Column 4 holds the count: the two manholes tagged 雨水检查井.
            Assert.Contains(rows, r => r.Length == 6 && r[1] == "雨水检查井" && r[4] == "2");

            // Telecom pipes whose properties were never defined are written without a hole count; a gas pipe
            // away from them is left out and leaves no node behind.
            outdir = NewDir();
            // The Replace turns every 雨水 into 通信: system type, report item and group name. It then
            // inserts gas pipe 22 before the closing bracket, 50 ft away in y. The model is loaded
            // directly instead of through Rain, so no properties are stored.
            result = Export(TestHost.Model(RainModel.Replace("雨水", "通信").Replace("\n] }", @",
  { ""Class"": ""Pipe"", ""Id"": 22, ""Diameter"": 1.0, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 50, 0], ""End"": [30, 50, 0] } },
    ""Parameters"": { ""系统类型"": ""燃气"", ""长度"": 30.0, ""开始偏移"": 0.0, ""端点偏移"": 0.0 } }
] }")), outdir, messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            using (var zip = ZipFile.OpenRead(Path.Combine(outdir, "NJ2024-001.njm")))
            {
                var pipeJson = JObject.Parse(Entry(zip, "files/hc_pipe.json"));
                var pipes = pipeJson["pipe"]["value"];
                // Only the two telecom pipes are written. The gas pipe is dropped.
                Assert.Equal(2, pipes.Count());
                Assert.All(pipes, p => Assert.Null(p["holeNum"]));
                var ends = pipes.SelectMany(p => new[] { (int)p["snodeid"], (int)p["enodeid"] }).ToList();
                // Every common node is an end of an exported pipe, so the dropped gas pipe left no
                // node of its own.
                Assert.All(pipeJson["node"]["common"], n => Assert.Contains((int)n["id"], ends));
            }
        }

        // A road drawn in Revit: plan and fine 3D views, the project number, a lamp, a bridge body (a model group) and a
        // corner radius dimension. The rest comes from the BelroVik.Command commands.
        const string RoadModel = @"{ ""Title"": ""road"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1, ""SketchPlaneId"": 4 },
  { ""Class"": ""SketchPlane"", ""Id"": 4, ""Name"": ""1F"", ""Origin"": [0, 0, 0], ""Normal"": [0, 0, 1] },
  { ""Class"": ""View3D"", ""Id"": 6, ""Name"": ""{三维}"", ""ViewType"": 4, ""DetailLevel"": ""Fine"", ""DisplayStyle"": ""RealisticWithEdges"" },
  { ""Class"": ""ProjectInfo"", ""Id"": 100, ""Category"": ""OST_ProjectInformation"", ""Parameters"": { ""项目编号"": ""P2"" } },
  { ""Class"": ""Family"", ""Id"": 40, ""Name"": ""路灯"", ""Category"": ""OST_LightingFixtures"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 41, ""Name"": ""单臂"", ""FamilyId"": 40, ""Category"": ""OST_LightingFixtures"" },
  { ""Class"": ""FamilyInstance"", ""Id"": 42, ""TypeId"": 41, ""Category"": ""OST_LightingFixtures"", ""Location"": { ""Point"": [50, 20, 0] } },
  { ""Class"": ""ModelLine"", ""Id"": 12, ""Category"": ""OST_Lines"", ""GroupId"": 21, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [60, 0, 0], ""End"": [160, 0, 0] } } },
  { ""Class"": ""GroupType"", ""Id"": 20, ""Name"": ""桥体"", ""Category"": ""OST_IOSModelGroups"" },
  { ""Class"": ""Group"", ""Id"": 21, ""TypeId"": 20, ""Category"": ""OST_IOSModelGroups"", ""MemberIds"": [12], ""Location"": { ""Point"": [110, 0, 0] } },
  { ""Class"": ""DimensionType"", ""Id"": 50, ""Name"": ""转角半径"", ""FamilyName"": ""半径尺寸标注样式"", ""StyleType"": ""Radial"", ""Category"": ""OST_Dimensions"" },
  { ""Class"": ""Dimension"", ""Id"": 51, ""TypeId"": 50, ""OwnerViewId"": 2, ""Category"": ""OST_Dimensions"",
    ""Curve"": { ""Type"": ""Arc"", ""Center"": [20, 30, 0], ""Radius"": 49.2, ""StartAngle"": 0, ""EndAngle"": 1.5707963, ""XAxis"": [1, 0, 0], ""YAxis"": [0, 1, 0] } }
] }";

        // Two centre lines in metres: the review road (two straight pieces) and a ramp.
        const string RoadAxis = @"[ { ""AxisData"": [
  { ""type"": ""0"", ""start"": [""500010"", ""3500005""], ""end"": [""500040"", ""3500005""] },
  { ""type"": ""0"", ""start"": [""500040"", ""3500005""], ""end"": [""500070"", ""3500005""] } ] },
  { ""AxisData"": [ { ""type"": ""0"", ""start"": [""500010"", ""3500030""], ""end"": [""500040"", ""3500040""] } ] } ]";

        /// <summary>Sets up the road project with the BelroVik.Command commands, as a user does, each answered through its form.</summary>
        internal static Document RoadProject(int startPiece = 0)
        {
            // startPiece picks which member of the first imported centre line is taken as the
            // start: 0 is the piece beginning at 500010, and 1 is the piece ending at 500070.
            var doc = TestHost.Model(RoadModel);
            List<string> messages = null;
            // messages and output are captured by both lambdas and overwritten by each command
            // through its out parameters, so a failed assertion reports the latest command's text.
            string output = null;
            Action<Result> ok = r => Assert.True(r == Result.Succeeded, output + string.Join("\n", messages));
            // A command string is "Name|input". The part after | is passed as the command's input,
            // with newline-separated picks such as element ids or points. A string without | gets
            // empty input.
            Action<string, Action<Form>> run = (cmd, fill) => ok(BelroVikCommandTests.Run("BelroVik.Command." + cmd.Split('|')[0], doc,
                cmd.Contains("|") ? cmd.Split('|')[1] : "", fill, out messages, out output));
            // Choosing 道路交通 as the report type is what makes the export dialog show its terrain
            // group later.
            run("BaoJianSetting", f => { BelroVikCommandTests.Choose(f, "cbBjdl", "道路交通"); BelroVikCommandTests.Choose(f, "cbBjsx", "城市道路"); BelroVikCommandTests.Ok(f); });
            run("ProjectInfoSetting", f =>
            {
                var values = new[] { "tbXmmc", "中山路工程", "tbCaseId", "NJ2024-002", "tbJsdw", "建设方", "tbJgmc", "设计院", "tbZzjg", "12345678-9", "tbSjzz", "甲级",
                    "tbXmfzr", "张工", "tbZyzg", "R1", "tbTel", "13912345678", "tbEmail", "zhang@example.cn", "tbRoadNames", "中山路", "tbLijiaoNames", "中山立交" };
                for (int i = 0; i < values.Length; i += 2) TestHost.Find<Control>(f, values[i]).Text = values[i + 1];
                TestHost.Find<System.Windows.Forms.ComboBox>(f, "tbJsdz").SelectedItem = "建邺区";
                BelroVikCommandTests.Ok(f);
            });
            // This origin reappears unchanged as positionParam in hc_road.json.
            run("CmdCoordinateConversion", f =>
            {
                TestHost.Find<Control>(f, "tbX").Text = "500000";
                TestHost.Find<Control>(f, "tbY").Text = "3500000";
                TestHost.Find<Control>(f, "tbZ").Text = "0";
                BelroVikCommandTests.Ok(f);
            });
            string axis = Path.Combine(NewDir(), "axis.json");
            File.WriteAllText(axis, RoadAxis);
            // The import command takes its axis file from this variable. It is cleared in finally
            // so later commands and tests do not import it again.
            Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", axis);
            try { run("CmsImportRoandCenterLine", f => { }); }
            finally { Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", null); }
            // The imported centre lines are groups named with the 道路中心线- prefix. The code takes
            // lines[0] as the two-piece review road and lines[1] as the ramp, so it relies on them
            // coming back in RoadAxis order.
            var lines = doc.Elements.OfType<Group>().Where(g => g.Name.StartsWith("道路中心线-")).ToList();
            // 审查道路 中山路, one section; "选择起始线段" closes the form, the start piece is picked, the form comes back.
            run("CmdSetRoandCenterLine|" + lines[0].Id.IntegerValue + "\n" + lines[0].GetMemberIds()[startPiece].IntegerValue + "\n", f =>
            {
                BelroVikCommandTests.Choose(f, "cbLineType", "审查道路");
                BelroVikCommandTests.Choose(f, "cb道路名称", "中山路");
                // Pressing btnPick hides the form while the start piece is picked. The handler
                // fills the section grid only when the form becomes visible again.
                f.VisibleChanged += (s, e) =>
                {
                    // The hide event also fires this handler and is ignored.
                    if (!f.Visible) return;
                    // BeginInvoke defers the filling until the form has finished showing, so the
                    // grid exists when its first row is edited.
                    f.BeginInvoke(new Action(() =>
                    {
                        var row = TestHost.Find<DataGridView>(f, "dgvSections").Rows[0];
                        var cells = new[] { "RoadClass", "主干路", "DesignSpeed", "50", "CrossSectionStyle", "四幅路", "CheDaoNum", "6", "StandardWidth", "40" };
                        for (int i = 0; i < cells.Length; i += 2) row.Cells[cells[i]].Value = cells[i + 1];
                        BelroVikCommandTests.Ok(f);
                    }));
                };
                TestHost.Find<Button>(f, "btnPick").PerformClick();
            });
            run("CmdSetRoandCenterLine|" + lines[1].Id.IntegerValue + "\n", f =>
            {
                BelroVikCommandTests.Choose(f, "cbLineType", "立交匝道");
                TestHost.Find<Control>(f, "tbRoadName").Text = "A匝道";
                BelroVikCommandTests.Ok(f);
            });
            // The input picks group 21, the bridge body, followed by an empty line.
            run("DefineRoadPropertyCmd|21\n\n", f =>
            {
                BelroVikCommandTests.Choose(f, "cbDefineType", "构筑物");
                BelroVikCommandTests.Choose(f, "cb结构类型", "沿线桥梁");
                TestHost.Find<Control>(f, "tb构筑物名称").Text = "中山桥梁";
                BelroVikCommandTests.Ok(f);
            });
            // Tags: an intersection, the bridge and its child 梁底标高, then the radius dimension linked to the intersection.
            ok(BelroVikCommandTests.CreateTag(doc, "150 0 0\n", "交叉口", "交叉口标记", f =>
            {
                TestHost.Find<Control>(f, "tbCrossRoad").Text = "友谊路";
                BelroVikCommandTests.Ok(f);
            }, out messages, out output));
            // The bridge tag's input picks bridge group 21 and then the tag's position in feet.
            ok(BelroVikCommandTests.CreateTag(doc, "21\n110 10 0\n", "桥梁", "桥梁标记", f =>
            {
                var values = new[] { "tbStartNum", "0", "tbEndNum", "120", "tbBdmWidth", "30", "tbPipeType", "无", "tbRiverClass", "Ⅳ", "tbWaterLevel", "5" };
                for (int i = 0; i < values.Length; i += 2) TestHost.Find<Control>(f, values[i]).Text = values[i + 1];
                BelroVikCommandTests.Ok(f);
            }, out messages, out output));
            ok(BelroVikCommandTests.CreateTag(doc, "21\n110 -10 0\n", "桥梁", "桥梁梁底标高标记", f =>
            {
                TestHost.Find<Control>(f, "tb高程").Text = "12.5";
                BelroVikCommandTests.Ok(f);
            }, out messages, out output));
            // The railway crossing names its road under 铁路名称, as its panel offers the project's road names.
            ok(BelroVikCommandTests.CreateTag(doc, "200 0 0\n", "道路", "铁路穿越标记", f =>
            {
                BelroVikCommandTests.Choose(f, "cbRoadName", "中山路");
                TestHost.Find<Control>(f, "tbThroughWay").Text = "下穿";
                BelroVikCommandTests.Ok(f);
            }, out messages, out output));
            // The intersection tag's id is needed as input for the radius command and for the
            // interMarkId check in the road test.
            string cross = doc.Elements.OfType<FamilyInstance>().Single(i => i.Name == "交叉口标记").Id.ToString();
            // Picks dimension 51 and then the intersection tag, linking the radius to it.
            run("CmdSetRadiusTag|51\n" + cross + "\n", f => { BelroVikCommandTests.Choose(f, "cb道路名称", "中山路"); BelroVikCommandTests.Ok(f); });
            // The model's active view is plan view 2. Switching to fine 3D view 6 matters because
            // ExportRefusesAViewThatIsNotFine shows that a non-fine view is refused.
            doc.ActiveView = (Autodesk.Revit.DB.View)doc.GetElement(new ElementId(6));
            return doc;
        }

        [Fact]
        public void RoadExportWritesTheRoadFileTerrainAndRoadTallies()
        {
            var doc = RoadProject();
            string outdir = NewDir(), terrain = Path.Combine(NewDir(), "dx.xyz"), output = null;
            // Two valid x y z lines and one malformed line. The package must keep only the first
            // two.
            File.WriteAllText(terrain, "1 2 3\n4 5 6\nbad\n");
            var messages = new List<string>();
            // The lambda captures the variable outdir, not its value, so reassigning outdir before
            // the second export sends that run into the new folder.
            Func<Document, Result> export = d => TestHost.Run("BelviLio.CmdExport", d, "", f =>
            {
                if (!(f is BelviLio.view.MainDialog)) { messages.Add(TestHost.CloseMessageBox(f)); return; }
                // Here the terrain group must be visible. The package is named from textBox_name
                // instead of the case number, giving 中山路.njm.
                Assert.True(TestHost.Find<GroupBox>(f, "groupBox_dixing").Visible);
                TestHost.Find<System.Windows.Forms.TextBox>(f, "textBox_outdir").Text = outdir;
                TestHost.Find<System.Windows.Forms.TextBox>(f, "textBox_name").Text = "中山路";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "textBox_dixing").Text = terrain;
                TestHost.Find<Button>(f, "button_export").PerformClick();
            }, out output);
            var result = export(doc);

            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Empty(messages);
            using (var zip = ZipFile.OpenRead(Path.Combine(outdir, "中山路.njm")))
            {
                // Each terrain point is rewritten with three decimals, and the line "bad" is
                // dropped. Carriage returns are removed so the comparison does not depend on line
                // endings.
                Assert.Equal("1.000 2.000 3.000\n4.000 5.000 6.000\n", Entry(zip, "files/地形.xyz").Replace("\r", ""));
                // Shown: the lamp and the three model groups (bridge body, two centre lines); the marks are in a plan view.
                Assert.Equal(4, JObject.Parse(Entry(zip, "scene.json"))["views"].Single()["children"].Count());
                Assert.Equal("道路", (string)JObject.Parse(Entry(zip, "files/param_中山路.json"))["integrateParams"]["directory"]);
                Assert.Equal("张工", (string)JObject.Parse(Entry(zip, "files/hc_proj.json"))["designCompany"]["headName"]);

                var road = JObject.Parse(Entry(zip, "files/hc_road.json"));
                Assert.Equal(new[] { "中山路" }, road["info"]["roadNames"].Select(n => (string)n));
                // The position parameter equals the origin entered in CmdCoordinateConversion.
                Assert.Equal(new[] { 500000.0, 3500000, 0 }, road["positionParam"].Select(v => (double)v));
                var data = road["roadDatas"].Single(d => (string)d["lineType"] == "审查道路");
                Assert.Equal("中山路", (string)data["roadName"]);
                // The review road's two pieces run from 500010 to 500040 and from 500040 to
                // 500070, so its length is 60 m.
                Assert.Equal(60, (double)data["length"], 6);
                // Coordinates are rounded to 6 places because they pass through feet and back.
                Assert.Equal(new[] { 500010.0, 3500005, 0 }, data["centerLine"][0]["sP"].Select(v => Math.Round((double)v, 6)));
                Assert.Equal(40, (double)data["fragments"][0]["StandardWidth"]);
                var marks = data["marks"].ToDictionary(m => (string)m["markType"], m => m["markDatas"].Single());
                Assert.Equal(new[] { "交叉口", "桥梁", "桥梁梁底标高", "红线半径标注", "铁路穿越" }, marks.Keys.OrderBy(k => k));
                // The tag was placed at x = 150 ft, which is 150 × 0.3048 = 45.72 m east of the
                // origin, so its position is (500045.72, 3500000).
                Assert.Equal(new[] { 500000 + 150 * 0.3048, 3500000 }, marks["交叉口"]["position"].Select(v => Math.Round((double)v, 6)));
                Assert.Equal("友谊路", (string)marks["交叉口"]["attributes"]["相交道路名称"]);
                // The child tag has no road of its own: it is the road of its bridge's tag.
                Assert.Equal("中山桥梁", (string)marks["桥梁梁底标高"]["attributes"]["桥梁名称"]);
                Assert.Equal("下穿", (string)marks["铁路穿越"]["attributes"]["穿越方式"]);
                // interMarkId is the Revit id of the intersection tag picked in CmdSetRadiusTag.
                Assert.Equal(doc.Elements.OfType<FamilyInstance>().Single(i => i.Name == "交叉口标记").Id.IntegerValue, (int)marks["红线半径标注"]["attributes"]["interMarkId"]);
                // The radius of 49.2 ft is written in metres: 49.2 × 0.3048 = 14.99616.
                Assert.Equal(49.2 * 0.3048, (double)marks["红线半径标注"]["attributes"]["value"], 6);
                Assert.Equal("A匝道", (string)road["roadDatas"].Single(d => (string)d["lineType"] == "立交匝道")["roadName"]);
            }
            var rows = Rows(Path.Combine(outdir, "中山路.xlsx"));
            Assert.Equal("BIM交通自审表", rows[0][0]);
            // The remark joins the section's width, cross-section style and lane count set in the
            // grid, and column 3 holds the 60 m length.
            Assert.Contains(rows, r => r.Length == 6 && r[1] == "主干路" && r[2] == "标准断面宽/宽度=40；横断面形式=四幅路；双向机动车道数=6" && Math.Abs(double.Parse(r[3]) - 60) < 1e-6);
            Assert.Contains(rows, r => r.Length == 6 && r[1] == "交叉口" && r[4] == "1");
            // The bridge's length of 120 is its end stake minus its start stake (120 − 0), and its
            // width is 30.
            Assert.Contains(rows, r => r.Length == 6 && r[1] == "桥梁" && r[2] == "标准断面宽/宽度=30" && r[3] == "120");

            // The last piece picked as the start: the centre line runs back from it, each piece from its start to its end.
            outdir = NewDir();
            Assert.True(export(RoadProject(1)) == Result.Succeeded, output + string.Join("\n", messages));
            using (var zip = ZipFile.OpenRead(Path.Combine(outdir, "中山路.njm")))
            {
                var centerLine = JObject.Parse(Entry(zip, "files/hc_road.json"))["roadDatas"].Single(d => (string)d["lineType"] == "审查道路")["centerLine"];
                // With piece 1 as the start, the line runs 500070 to 500040 and then 500040 to
                // 500010. Each piece is reversed, so it runs from its start to its end along the
                // new direction.
                Assert.Equal(new[] { 500070.0, 500040, 500040, 500010 }, centerLine.SelectMany(c => new[] { c["sP"][0], c["eP"][0] }).Select(v => Math.Round((double)v, 6)));
            }
        }

        [Fact]
        public void ExportRefusesAViewThatIsNotFine()
        {
            // Only view 6's detail level changes, to Medium. The main dialog never opens, so every
            // form here is a message box.
            var doc = TestHost.Model(RainModel.Replace(@"""DetailLevel"": ""Fine""", @"""DetailLevel"": ""Medium"""));
            var messages = new List<string>();
            string output;
            var result = TestHost.Run("BelviLio.CmdExport", doc, "", f => messages.Add(TestHost.CloseMessageBox(f)), out output);

            Assert.Equal(Result.Failed, result);
            Assert.Contains("请先将视图的详细程度设为精细！", messages.Single());
        }

        [Fact]
        public void TorteTraRepackagesAnExportAndWritesItsSelfReviewTable()
        {
            var doc = Rain();
            string outdir = NewDir(), output;
            Assert.True(Export(doc, outdir, new List<string>(), out output) == Result.Succeeded, output);
            string extra = NewDir(), repackaged = Path.Combine(outdir, "again", "NJ2024-001B.njm"), rvt = Path.Combine(outdir, "NJ2024-001.json");
            // TorteTra.exe is looked up in the folder of the assembly that holds
            // NJZiShenBiaoExcel.
            string exe = Path.Combine(Path.GetDirectoryName(typeof(ExcelTest.NJZiShenBiaoExcel).Assembly.Location), "TorteTra.exe");
            // Argument order: source package, target package, extra folder, backup file, tool
            // folder, DWG folder, new case number.
            var args = new[] { Path.Combine(outdir, "NJ2024-001.njm"), repackaged, extra, rvt, Path.GetDirectoryName(exe), Path.Combine(extra, "市政管线"), "NJ2024-001B" };
            // Each argument is quoted so that paths containing spaces survive.
            var start = new ProcessStartInfo("mono", string.Join(" ", new[] { exe }.Concat(args).Select(a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Standard error is read to the end before WaitForExit. Waiting first could block
                // if the child fills the pipe.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
            }

            // The tallies are the export's (its 自审.json); the table is named after the case number given.
            var rows = Rows(Path.Combine(outdir, "again", "NJ2024-001B.xlsx"));
            Assert.Contains(rows, r => r.Length == 6 && r[1] == "雨水管道" && r[2] == "管径=d299" && Math.Abs(double.Parse(r[3]) - 18.288) < 1e-9);
            // 自审.xml is written into the extra folder given as the third argument.
            Assert.True(File.Exists(Path.Combine(extra, "自审.xml")));
            using (var zip = ZipFile.OpenRead(repackaged))
            {
                var scene = JObject.Parse(Entry(zip, "scene.json"));
                // rvtMd5 is again the MD5 of the backup file passed as the fourth argument.
                Assert.Equal(HashCheck.Md5Gen.Create(rvt), (string)scene["rvtMd5"]);
                Assert.Equal("NJ2024-001B", (string)scene["anjianhao"]);
                Assert.Equal("files/市政管线", (string)scene["dwg"]);
                Assert.Contains("files/自审表.xlsx", zip.Entries.Select(e => e.FullName));
                // The repackaged scene keeps the same 4 nodes as the original export.
                Assert.Equal(4, scene["views"].Single()["children"].Count());
            }
        }
    }
}
