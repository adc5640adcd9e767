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
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            using (var form = new FormModelQC(uiApp, 0))
            {
                form.Show();
                var tree = TestHost.Find<MyTreeListView>(form, "trlistFile");
                // A 市政管线 project is offered the project-information check and the three pipe checks.
                Assert.Equal(new[] { "项目信息检查", "节点属性检查", "管道属性检查", "拓扑关系检查" }, tree.Items.Select(i => i.Text).ToArray());
                tree.Items[0].Checked = true;
                tree.Items[1].Checked = true;
                Assert.True(tree.Items[1].Items[0].Checked);

                Assert.Empty(Check(form));

                DataTable rows = ReportDataSqliteDbManage.ActiveReportDatabase("").ExecuteQuery(
                    "select CheckType, CheckSubType, ElemID, WarningDescription, DocPathName from ErrorOutput order by CheckType, ElemID");
                var found = rows.Rows.Cast<DataRow>().Select(r => $"{r[0]}:{r[1]} {r[2]} {r[3]}").ToArray();
                Assert.Equal(new[]
                {
                    "1050:1 -1 【项目名称】不能为空，请先设置报建信息",
                    "1052:1 10 缺少“系统属性”！",
                    "1052:1 11 “节点类型”值为空！",
                }, found);
                Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(doc.PathName, r[4]));
                Assert.Equal(3, ReportDataSqliteDbManage.ActiveReportDatabase("").GetReportCheckErrorCount(doc.PathName.ToLower()));
                var nodeRows = ReportDataSqliteDbManage.ActiveReportDatabase("").GetReportData(1052, 1, doc.PathName, true);
                Assert.Equal(new[] { 10, 11 }, nodeRows.Select(r => r.ElemID.IntegerValue).ToArray());
                Assert.All(nodeRows, r => Assert.Equal("错误", r.SpecialWarningName));

                // The tree shows each checked type's count and leaves the others unchecked.
                Assert.Equal(new[] { "1", "2", "未检查", "未检查" }, tree.Items.Select(i => i.SubItems[1].Text).ToArray());
                Assert.Equal("2", tree.Items[1].Items[0].SubItems[1].Text);
                Assert.True(TestHost.Find<Button>(form, "btnExport").Enabled);

                // "详细" on a check item lists its results; a double-click selects the element in Revit.
                tree.Items[1].IsExpanded = true;
                tree.Items[1].Items[0].Selected = true;
                tree.Controls.OfType<Button>().Single(b => b.Visible && b.Text == "详细").PerformClick();
                var detail = Application.OpenForms.OfType<FormModelCheckResultFilter>().Single();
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
            Assert.NotNull(form.m_thread);
            DateTime end = DateTime.Now.AddSeconds(60);
            while (form.m_thread.IsAlive && DateTime.Now < end)
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    messages.Add(TestHost.CloseMessageBox(f));
                Application.DoEvents();
                Thread.Sleep(10);
            }
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.False(form.m_thread.IsAlive);
            return messages;
        }

        [Fact]
        public void ReviewTagCheckRunsForARoadWithoutInterchanges()
        {
            Document doc = TestHost.Model("{\"Title\":\"road\",\"Elements\":[" +
                "{\"Class\":\"ProjectInfo\",\"Id\":1,\"Name\":\"P\",\"Parameters\":{\"报建大类\":\"道路交通\",\"报建事项\":\"城市道路\",\"道路名称\":\"中山路\"}}," +
                "{\"Class\":\"FamilyInstance\",\"Id\":10,\"Name\":\"桥\",\"Location\":{\"Point\":[0,0,0]}}]}");
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            using (var form = new FormModelQC(uiApp, 0))
            {
                form.Show();
                var tree = TestHost.Find<MyTreeListView>(form, "trlistFile");
                Assert.Equal(new[] { "项目信息检查", "道路中心线检查", "模型定义统计检查", "审查标记", "转角红线半径标注" }, tree.Items.Select(i => i.Text).ToArray());
                tree.Items[3].Checked = true;
                Assert.Empty(Check(form));

                // No 立交名称: no interchange tag is wanted, and each tag kind gets its count row.
                DataTable rows = ReportDataSqliteDbManage.ActiveReportDatabase("").ExecuteQuery(
                    "select WarningName, WarningDescription from ErrorOutput where CheckType=1057");
                var found = rows.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]).ToList();
                Assert.Contains("立交标记:", found);
                Assert.Contains("公交站台标记:", found);
                Assert.DoesNotContain(found, f => f.Contains("立交标记个数"));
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
                Assert.Equal("给水", TestHost.Find<System.Windows.Forms.TextBox>(form, "txtBjsx").Text);
                // The grouping (by 材质 for pipes, by 节点类型 for fittings) reads the model and keeps no result.
                int before = doc.Elements.Count();
                TestHost.Find<Button>(form, "btnExport").PerformClick();
                Assert.Equal(before, doc.Elements.Count());
            }
        }
    }
}
