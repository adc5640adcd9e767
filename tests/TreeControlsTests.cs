using System.Linq;
using System.Windows.Forms;
using AdvancedDataGridView;
using Xunit;

namespace BelroVik.Tests
{
    /// <summary>The tree controls FormModelQC and TunnelPropertyUC rest on (stand-ins in stubs/).</summary>
    public class TreeControlsTests
    {
        [Fact]
        public void TreeListViewShowsOpenNodesAndChecksRecursively()
        {
            using (var tree = new TreeListView { CheckBoxes = CheckBoxesTypes.Recursive })
            {
                tree.Columns.Add("", 100);
                tree.Columns.Add("", 100);
                var type = new TreeListViewItem("模型定义统计检查");
                var a = type.Items.Add("道路板块");
                var b = type.Items.Add("道路结构");
                tree.Items.Add(type);
                ListView rows = tree;
                Assert.Single(rows.Items);
                Assert.Same(type, a.Parent);
                Assert.Same(tree, b.TreeListView);

                type.IsExpanded = true;
                Assert.Equal(new[] { "模型定义统计检查", "道路板块", "道路结构" }, rows.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                Assert.Equal(1, b.Level);

                a.Checked = true;
                Assert.False(type.Checked);
                Assert.Equal(CheckState.Indeterminate, type.CheckStatus);
                b.Checked = true;
                Assert.True(type.Checked);
                type.Checked = false;
                Assert.False(a.Checked || b.Checked);
                type.Checked = true;
                Assert.True(a.Checked && b.Checked);

                tree.BeforeCollapse += (s, e) => e.Cancel = e.Item == type;
                type.CollapseAll();
                Assert.True(type.IsExpanded);
                type.Items.Remove(a);
                Assert.Equal(2, rows.Items.Count);
                Assert.Null(a.Parent);
            }
        }

        [Fact]
        public void TreeGridViewKeepsNodeCellsAndShowsOpenNodes()
        {
            using (var grid = new TreeGridView { AllowUserToAddRows = false })
            {
                grid.Columns.Add(new TreeGridColumn { Name = "名称" });
                for (int i = 0; i < 3; i++)
                    grid.Columns.Add(new DataGridViewTextBoxColumn());
                TreeGridNode cabin = grid.Nodes.Add("舱室", "2500*2100");
                TreeGridNode pipe = cabin.Nodes.Add("供水管道", "给水", "150", "1");
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("给水", pipe.Cells[1].Value);
                Assert.Equal(new[] { 1, 2 }, new[] { cabin.Level, pipe.Level });
                Assert.True(cabin.HasChildren);

                cabin.Expand();
                Assert.Equal(2, grid.Rows.Count);
                Assert.Same(pipe, grid.Rows[1]);
                Assert.Equal("2500*2100", grid.Nodes.LastOrDefault().Cells[1].Value);

                pipe.Parent.Nodes.Remove(pipe);
                Assert.Equal(1, grid.Rows.Count);
                grid.Nodes.Clear();
                Assert.Equal(0, grid.Rows.Count);
            }
        }
    }
}
