/*
 * Drives the model quality-check form FormModelQC end to end on JSON models: it ticks check types
 * in the form's MyTreeListView, presses 检查, waits for the check thread, then reads the rows in the
 * report database's ErrorOutput table and the counts the tree shows. Several cases first run
 * define commands through BelroVikCommandTests so the pipes and nodes carry the data the checks
 * read. Check is the shared wait: it pumps WinForms messages and closes message boxes until the
 * form's worker thread ends. QC reaches the form through the DefineNoteCheck command instead of
 * constructing it, and keeps only the report rows for the given document's path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Belrovik.UI;
using Belrovik.UI.CheckUC;
using Belrovik.UI.Utils;
using Xunit;

namespace BelroVik.Tests
{
    public class ModelQCTests
    {
        // A 市政管线 project whose 项目名称 is empty, one fitting without 系统类型 and one whose system has no node data.
        const string Model = "{\"Title\":\"qc\",\"Elements\":[" +
            "{\"Class\":\"ProjectInfo\",\"Id\":1,\"Name\":\"P\",\"Parameters\":{\"报建大类\":\"市政管线\",\"报建事项\":\"给水\"}}," +
            "{\"Class\":\"FamilyInstance\",\"Id\":10,\"Name\":\"井A\",\"Location\":{\"Point\":[0,0,0]}}," +
            "{\"Class\":\"FamilyInstance\",\"Id\":11,\"Name\":\"井B\",\"Location\":{\"Point\":[10,0,0]},\"Parameters\":{\"系统类型\":\"给水-系统1\"}}]}";

        [Fact]
        public void ModelQCRunsTheTickedChecksAndWritesTheReportDatabase()
        {
            Document doc = TestHost.Model(Model);
            // The UIApplication gets an active UIDocument for the model; through it the detail
            // window's double-click is seen changing the selection.
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            using (var form = new FormModelQC(uiApp, 0))
            {
                form.Show();
                var tree = TestHost.Find<MyTreeListView>(form, "trlistFile");
                // A 市政管线 project is offered the project-information check and the three pipe checks.
                Assert.Equal(new[] { "项目信息检查", "节点属性检查", "管道属性检查", "拓扑关系检查" }, tree.Items.Select(i => i.Text).ToArray());
                tree.Items[0].Checked = true;
                tree.Items[1].Checked = true;
                // Ticking the 节点属性检查 type is expected to tick its first sub item as well.
                Assert.True(tree.Items[1].Items[0].Checked);

                // An empty list means the run raised no message box.
                Assert.Empty(Check(form));

                // Sorting by CheckType then ElemID fixes the expected order: the
                // project-information row of 1050 carries ElemID -1, then wells 10 and 11 follow
                // under 1052.
                DataTable rows = ReportDataSqliteDbManage.ActiveReportDatabase("").ExecuteQuery(
                    "select CheckType, CheckSubType, ElemID, WarningDescription, DocPathName from ErrorOutput order by CheckType, ElemID");
                var found = rows.Rows.Cast<DataRow>().Select(r => $"{r[0]}:{r[1]} {r[2]} {r[3]}").ToArray();
                Assert.Equal(new[]
                {
                    "1050:1 -1 【项目名称】不能为空，请先设置报建信息",
                    "1052:1 10 缺少“系统属性”！",
                    "1052:1 11 “节点类型”值为空！",
                }, found);
                // Every row records the path of the checked document.
                Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(doc.PathName, r[4]));
                // The count is looked up by the lower-cased path and covers all three rows.
                Assert.Equal(3, ReportDataSqliteDbManage.ActiveReportDatabase("").GetReportCheckErrorCount(doc.PathName.ToLower()));
                var nodeRows = ReportDataSqliteDbManage.ActiveReportDatabase("").GetReportData(1052, 1, doc.PathName, true);
                // Rows for type 1052, sub item 1 come back in element order 10 then 11, each
                // marked 错误.
                Assert.Equal(new[] { 10, 11 }, nodeRows.Select(r => r.ElemID.IntegerValue).ToArray());
                Assert.All(nodeRows, r => Assert.Equal("错误", r.SpecialWarningName));

                // The tree shows each checked type's count and leaves the others unchecked.
                Assert.Equal(new[] { "1", "2", "未检查", "未检查" }, tree.Items.Select(i => i.SubItems[1].Text).ToArray());
                Assert.Equal("2", tree.Items[1].Items[0].SubItems[1].Text);
                Assert.True(TestHost.Find<Button>(form, "btnExport").Enabled);

                // "详细" on a check item lists its results; a double-click selects the element in Revit.
                tree.Items[1].IsExpanded = true;
                // The type node was opened just above because only the children of an open node
                // are laid out as rows, so a closed node's sub item would have no cell bounds to
                // hit.
                tree.Items[1].Items[0].Selected = true;
                // The mouse reaches the button that lies over the item's 详细 cell.
                System.Drawing.Rectangle cell = tree.Items[1].Items[0].SubItems[2].Bounds;
                // The hit test at the middle of the sub item's 详细 cell must land on a child
                // Button, not on the list itself.
                var button = Assert.IsType<Button>(tree.GetChildAtPoint(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2)));
                Assert.Equal("详细", button.Text);
                button.PerformClick();
                var detail = Application.OpenForms.OfType<FormModelCheckResultFilter>().Single();
                // Opening the detail window hides the QC form, and closing it is expected to show
                // the form again.
                Assert.False(form.Visible);
                var list = TestHost.Find<ListView>(detail, "lvResult");
                Assert.Equal(new[] { "10 井A 缺少“系统属性”！", "11 井B “节点类型”值为空！" },
                    list.Items.Cast<ListViewItem>().Select(i => $"{i.Text} {i.SubItems[1].Text} {i.SubItems[3].Text}").ToArray());
                System.Drawing.Rectangle row = list.Items[1].Bounds;
                detail.GetType().GetMethod("lvResult_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(detail, new object[] { list, new MouseEventArgs(MouseButtons.Left, 2, row.X + 2, row.Y + row.Height / 2, 0) });
                Assert.Equal(new[] { 11 }, uiApp.ActiveUIDocument.Selection.GetElementIds().Select(id => id.IntegerValue).ToArray());
                detail.Close();
                Assert.True(form.Visible);
            }
        }

        /// <summary>Presses 检查 and pumps the form's messages until the check thread and its queued updates are done; returns the texts of the message boxes it closed.</summary>
        internal static List<string> Check(FormModelQC form)
        {
            var messages = new List<string>();
            TestHost.Find<Button>(form, "btnCheck").PerformClick();
            // m_thread is set by the click; null here means the check did not start a thread of
            // its own.
            Assert.NotNull(form.m_thread);
            // The wait is capped at 60 seconds; a thread still alive by then fails the assertion
            // after the loop rather than hanging the run.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (form.m_thread.IsAlive && DateTime.Now < end)
            {
                // Message boxes are recognised by type name, and ToList takes a snapshot because
                // closing a form changes OpenForms while it is being read.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    messages.Add(TestHost.CloseMessageBox(f));
                // DoEvents lets the UI thread run the updates the check thread queues to the form.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Once the thread has ended, 20 more rounds of about 10 ms each, roughly 200 ms in
            // all, let the last queued updates reach the form before the results are read.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.False(form.m_thread.IsAlive);
            return messages;
        }

        // Pipes and nodes for the BelroVik.Command commands to define; a pipe runs along y = its id.
        static string UtilityModel(params string[] elements) => @"{ ""Title"": ""utility"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""PipeType"", ""Id"": 5, ""Name"": ""HDPE"" }," + string.Join(",", elements) + "] }";

        /// <summary>
        /// Every pipe uses PipeType 5, named HDPE, from the models UtilityModel builds, and has no
        /// name of its own, so reports list it as HDPE. It starts at x 0, z -6 and ends at x 100, z
        /// -6.5, a drop of 0.5 over 100 that matches 坡度 0.005 and the offsets -6 and -6.5.
        /// </summary>
        static string PipeJson(int id, string system, string material) =>
            "{\"Class\":\"Pipe\",\"Id\":" + id + ",\"Category\":\"OST_PipeCurves\",\"TypeId\":5,\"LevelId\":1,\"Diameter\":1.64," +
            "\"Location\":{\"Curve\":{\"Type\":\"Line\",\"Start\":[0," + id + ",-6],\"End\":[100," + id + ",-6.5]}},\"Parameters\":{\"系统类型\":\"" + system +
            "\",\"长度\":100.0,\"开始偏移\":-6.0,\"端点偏移\":-6.5,\"直径\":1.64,\"外径\":1.7,\"内径\":1.6,\"材质\":\"" + material + "\",\"坡度\":0.005}}";

        /// <summary>
        /// A node sits at (id, 50, 0), is named 井, and has the given 系统类型 and 直径 3.0 but no 节点类型
        /// until DefineNoteCmd sets one.
        /// </summary>
        static string NodeJson(int id, string system) =>
            "{\"Class\":\"FamilyInstance\",\"Id\":" + id + ",\"Name\":\"井\",\"Location\":{\"Point\":[" + id + ",50,0]},\"Parameters\":{\"系统类型\":\"" + system + "\",\"直径\":3.0}}";

        /// <summary>Runs a BelroVik.Command define command on the picks; each form it opens is filled by the next action, then OK.</summary>
        static void Define(string command, Document doc, string picks, params Action<Form>[] fills)
        {
            var queue = new Queue<Action<Form>>(fills);
            // Each form the command opens takes the next fill from the queue and then gets OK. A
            // command opening more forms than there are fills fails on Dequeue of the empty queue,
            // and one opening fewer fails the assertion below because the queue is not empty.
            var result = BelroVikCommandTests.Run(command, doc, picks, f => { queue.Dequeue()(f); BelroVikCommandTests.Ok(f); }, out var messages, out var output);
            Assert.True(result == Result.Succeeded && queue.Count == 0, output + string.Join("\n", messages));
        }

        /// <summary>Runs DefineNoteCheck with the named check types ticked; returns the report rows and the tree's result column.</summary>
        static string[] QC(Document doc, out string[] results, params string[] types)
        {
            var messages = new List<string>();
            string[] shown = null;
            var result = TestHost.Run("BelroVik.Command.DefineNoteCheck", doc, "", f =>
            {
                // Every message box is closed and its text kept; any other form except FormModelQC
                // is left alone.
                if (f.GetType().Name == "MessageBoxForm") messages.Add(TestHost.CloseMessageBox(f));
                if (!(f is FormModelQC qc)) return;
                var tree = TestHost.Find<MyTreeListView>(qc, "trlistFile");
                // Names in types that are not on the tree are simply ignored.
                foreach (var item in tree.Items.Where(i => types.Contains(i.Text))) item.Checked = true;
                Check(qc);
                // The tree's result column is read before Close, while the form still exists.
                shown = tree.Items.Select(i => i.SubItems[1].Text).ToArray();
                qc.Close();
            }, out string output);
            // A message box at any point in the command fails the run, with the output and the box
            // texts in the failure message.
            Assert.True(result == Result.Succeeded && messages.Count == 0, output + string.Join("\n", messages));
            results = shown;
            DataTable rows = ReportDataSqliteDbManage.ActiveReportDatabase("").ExecuteQuery(
                "select CheckType, ElemID, ElementName, WarningDescription, DocPathName from ErrorOutput order by CheckType, ElemID, ID");
            // Only rows whose DocPathName is this document's path are kept, since the table can
            // also hold rows written for other documents; ID breaks ties between the rows of one
            // element.
            return rows.Rows.Cast<DataRow>().Where(r => (string)r[4] == doc.PathName).Select(r => $"{r[0]} {r[1]} {r[2]} {r[3]}").ToArray();
        }

        [Fact]
        public void DefineNoteCheckReportsTheNodesTheCommandsLeftWithoutAType()
        {
            var doc = BelroVikCommandTests.PermitModel("市政管线", "雨水", UtilityModel(NodeJson(30, "雨水-雨水系统"), NodeJson(31, "雨水-雨水系统")));
            // Only node 30 is picked and given 检查井, so node 31 keeps no 节点类型.
            Define("BelroVik.Command.DefineNoteCmd", doc, "30\n\n", f => BelroVikCommandTests.Choose(f, "cmbNodeType", "检查井"));
            Assert.Equal(new[] { "1052 31 井 “节点类型”值为空！" }, QC(doc, out var results, "节点属性检查"));
            // 节点属性检查, the second item, shows its one finding; the other types stay 未检查.
            Assert.Equal(new[] { "未检查", "1", "未检查", "未检查" }, results);
        }

        [Fact]
        public void CrossingWellSectionsAndTelecomNodesAreChecked()
        {
            var doc = BelroVikCommandTests.PermitModel("市政管线", "雨水", UtilityModel(
                NodeJson(30, "雨水-雨水系统"), NodeJson(31, "雨水-雨水系统"), NodeJson(32, "通信-通信系统"), NodeJson(33, "通信-通信系统")));
            // Four picked nodes open four forms in turn: 30 gets 管道交叉井 with tb2 and tb3 filled, 31
            // the same type with them left empty, 32 人孔井 and 33 基站.
            Define("BelroVik.Command.DefineNoteCmd", doc, "30\n31\n32\n33\n\n", f =>
            {
                BelroVikCommandTests.Choose(f, "cmbNodeType", "管道交叉井");
                TestHost.Find<Control>(f, "tb2").Text = "2.5";
                TestHost.Find<Control>(f, "tb3").Text = "1.5";
            },
            f => BelroVikCommandTests.Choose(f, "cmbNodeType", "管道交叉井"), // no section
            f => BelroVikCommandTests.Choose(f, "cmbNodeType", "人孔井"),
            f => BelroVikCommandTests.Choose(f, "cmbNodeType", "基站")); // no area
            // Only 31 and 33 are reported; 30 and 32 raise nothing.
            Assert.Equal(new[] { "1052 31 井 “断面尺寸”值为空！", "1052 33 井 “占地面积”值为空！" }, QC(doc, out _, "节点属性检查"));
        }

        [Fact]
        public void APipeWithOnlyAnEndMarkAndLongDistancePipesAreChecked()
        {
            // A rain project: pipe 20 has only its upstream end mark, pipe 21 its properties.
            var doc = BelroVikCommandTests.PermitModel("市政管线", "雨水", UtilityModel(PipeJson(20, "雨水-雨水管道", "HDPE管"), PipeJson(21, "雨水-雨水管道", "HDPE管")));
            // Pipe 20 goes only through DefineUpstreamPipingCmd, which is given no fills and so
            // must open no form; pipe 21 goes through DefinePipeSystemCmd with its one form
            // accepted as it opens.
            Define("BelroVik.Command.DefineUpstreamPipingCmd", doc, "20 2 20 -6\n\n");
            Define("BelroVik.Command.DefinePipeSystemCmd", doc, "21\n\n", f => { });
            // Pipe 21, which has its properties, is not reported; pipe 20 is, for its empty
            // extended data.
            Assert.Equal(new[] { "1051 20 HDPE 扩展数据为空！" }, QC(doc, out _, "管道属性检查"));

            // A 长输管道 project: pipe 41 lacks its material.
            doc = BelroVikCommandTests.PermitModel("市政管线", "长输管道", UtilityModel(PipeJson(40, "长输管道-输油管道", "钢管"), PipeJson(41, "长输管道-输油管道", "")));
            // Both pipes get their properties in one pick; 41 was built with an empty 材质, so it
            // alone is reported.
            Define("BelroVik.Command.DefinePipeSystemCmd", doc, "40 41\n\n", f => { });
            Assert.Equal(new[] { "1051 41 HDPE “材质”值为空！" }, QC(doc, out _, "管道属性检查"));
        }

        [Fact]
        public void TopologyCheckRunsTogetherWithTheOtherPipeChecks()
        {
            var doc = BelroVikCommandTests.PermitModel("市政管线", "雨水", UtilityModel(
                PipeJson(20, "雨水-雨水管道", "HDPE管"), PipeJson(21, "雨水-雨水管道", "HDPE管"), NodeJson(30, "雨水-雨水系统"), NodeJson(31, "雨水-雨水系统")));
            Define("BelroVik.Command.DefinePipeSystemCmd", doc, "20 21\n\n", f => { });
            Define("BelroVik.Command.DefineNoteCmd", doc, "30 31\n\n", f => { });
            // All four types are ticked in one run.
            var rows = QC(doc, out var results, "项目信息检查", "节点属性检查", "管道属性检查", "拓扑关系检查");
            // Each unconnected pipe is a system of its own.
            Assert.Equal(new[] { "1053 20 HDPE 请双击查看该管道系统是否连通", "1053 21 HDPE 请双击查看该管道系统是否连通" }, rows.Where(r => r.StartsWith("1053")));
            // The counts read 1 for project information, 0 for nodes and pipes, and 2 for the two
            // topology rows above.
            Assert.Equal(new[] { "1", "0", "0", "2" }, results);
        }

        [Fact]
        public void PipeModelCheckShowsItsProgressThenReportsTheExport()
        {
            var doc = BelroVikCommandTests.PermitModel("市政管线", "雨水");
            var messages = new List<string>();
            // Every form the command opens is closed as a message box, and the only one expected
            // reads 导出完成.
            var result = TestHost.Run("BelroVik.Command.CmdPipeModelCheck", doc, "", f => messages.Add(TestHost.CloseMessageBox(f)), out string output);
            Assert.True(result == Result.Succeeded, output);
            Assert.Equal(new[] { "导出完成" }, messages);
            // The progress form closed itself once its bar was full.
            Assert.Empty(Application.OpenForms.OfType<BelroVik.Command.TestExportForm>());
        }

        [Fact]
        public void ReviewTagCheckRunsForARoadWithoutInterchanges()
        {
            // A road project with 道路名称 but no 立交名称, and a single element besides ProjectInfo.
            Document doc = TestHost.Model("{\"Title\":\"road\",\"Elements\":[" +
                "{\"Class\":\"ProjectInfo\",\"Id\":1,\"Name\":\"P\",\"Parameters\":{\"报建大类\":\"道路交通\",\"报建事项\":\"城市道路\",\"道路名称\":\"中山路\"}}," +
                "{\"Class\":\"FamilyInstance\",\"Id\":10,\"Name\":\"桥\",\"Location\":{\"Point\":[0,0,0]}}]}");
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            using (var form = new FormModelQC(uiApp, 0))
            {
                form.Show();
                var tree = TestHost.Find<MyTreeListView>(form, "trlistFile");
                // A road project is offered these five checks; 审查标记 is the fourth item, and it
                // alone is ticked.
                Assert.Equal(new[] { "项目信息检查", "道路中心线检查", "模型定义统计检查", "审查标记", "转角红线半径标注" }, tree.Items.Select(i => i.Text).ToArray());
                tree.Items[3].Checked = true;
                Assert.Empty(Check(form));

                // No 立交名称: no interchange tag is wanted, and each tag kind gets its count row.
                DataTable rows = ReportDataSqliteDbManage.ActiveReportDatabase("").ExecuteQuery(
                    "select WarningName, WarningDescription from ErrorOutput where CheckType=1057");
                // Each row reads WarningName:WarningDescription, so "立交标记:" is a row named 立交标记
                // whose description is empty.
                var found = rows.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]).ToList();
                Assert.Contains("立交标记:", found);
                Assert.Contains("公交站台标记:", found);
                Assert.DoesNotContain(found, f => f.Contains("立交标记个数"));
                // The tree's count for 审查标记 equals the number of 1057 rows, the empty-description
                // rows included.
                Assert.Equal(rows.Rows.Count.ToString(), tree.Items[3].SubItems[1].Text);
            }
        }

        [Fact]
        public void StatisticsShowsTheProjectItemAndGroupsThePipes()
        {
            Document doc = TestHost.Model(Model.Replace("]}", "," +
                "{\"Class\":\"Pipe\",\"Id\":20,\"Location\":{\"Curve\":{\"Type\":\"Line\",\"Start\":[0,0,0],\"End\":[10,0,0]}},\"Parameters\":{\"材质\":\"PE\",\"长度\":10.0}}," +
                "{\"Class\":\"Pipe\",\"Id\":21,\"Location\":{\"Curve\":{\"Type\":\"Line\",\"Start\":[0,5,0],\"End\":[10,5,0]}}}]}"));
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            using (var form = new FormStatistics(uiApp))
            {
                form.Show();
                // txtBjsx shows 给水, the 报建事项 of the ProjectInfo in Model.
                Assert.Equal("给水", TestHost.Find<System.Windows.Forms.TextBox>(form, "txtBjsx").Text);
                // The grouping (by 材质 for pipes, by 节点类型 for fittings) reads the model and keeps no result.
                int before = doc.Elements.Count();
                TestHost.Find<Button>(form, "btnExport").PerformClick();
                // Export must leave the element count as it was before the click.
                Assert.Equal(before, doc.Elements.Count());
            }
        }
    }
}
