/*
 * Edits the properties of a utility tunnel: a pipe category, a section size, and a two-level tree
 * in tgvTunnel. The top level of the tree holds compartments (舱室) and the level below holds their
 * pipes. On Load the combo lists are filled first. If saved ValuePairs exist, the fields are then
 * restored and the tree is rebuilt from the JSON stored under "舱室数据". GetUIData does the reverse:
 * it walks the tree into a TunnelInfo and serialises it back into that key. A row counts as a pipe
 * when its column-1 text is one of SystemNames, and this test decides which cells may be edited or
 * validated. The hidden cmbSystemName is laid over column 1 of pipe rows so the user can pick a
 * system name.
 */
using WelviVio.LIB.HYControls;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AdvancedDataGridView;
using Newtonsoft.Json;
using System.Reflection;

namespace Belrovik.UI.UserControls
{
    public partial class TunnelPropertyUC : PipingPropertyUC
    {
        #region 字段属性
        /// <summary>
        /// 系统名称选项
        /// </summary>
        private List<string> SystemNames = new List<string> { "给水", "雨水", "污水", "燃气", "通信", "电力", "路灯", "供热", "热力", "长输管道", "工业" };

        #endregion

        #region 事件函数
        /// <summary>
        /// Every constructor delegates to the base constructor and then builds the designer
        /// controls.
        /// </summary>
        public TunnelPropertyUC() : base() => InitializeComponent();

        public TunnelPropertyUC(string name) : base(name) => InitializeComponent();

        public TunnelPropertyUC(string name, Dictionary<string, string> keyValuePairs) : base(name, keyValuePairs) => InitializeComponent();

        private void TunnelPropertyUC_Load(object sender, EventArgs e)
        {
            cmbPipeCategory.DropDown += Cmb_DropDown;
            cmbSystemName.DropDown += Cmb_DropDown;

            // The lists are filled before the saved values are applied, so the restored category
            // is set on a populated combo.
            InitUIData();
            // Once ValuePairs has any entry, all three keys must be present. Otherwise the indexer
            // throws a KeyNotFoundException.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], cmbPipeCategory);
                SetValue(ValuePairs["断面尺寸"], tbSectionSize);

                string tunnelInfoString = ValuePairs["舱室数据"];
                TunnelInfo tunnelInfo = new TunnelInfo();
                tunnelInfo.Load(tunnelInfoString);
                InitTunnelData(tunnelInfo);
            }
        }
        #endregion

        #region 实现方法

        /// <summary>
        /// 获取UI数据
        /// </summary>
        public override void GetUIData()
        {
            // A new dictionary replaces the previous one. A category must be selected, because
            // SelectedItem is dereferenced here.
            ValuePairs = new Dictionary<string, string>
            {
                ["管道类别"] = cmbPipeCategory.SelectedItem.ToString(),
                ["断面尺寸"] = tbSectionSize.Text,
                ["舱室数据"] = GetTunnelInfo().SaveToJson()
            };
        }

        /// <summary>
        /// Top-level nodes are read as compartments and their children as pipes, so nothing deeper
        /// than two levels is saved. A compartment's section size is read from column 1, the same
        /// column where InitTunnelData writes it. For a pipe, columns 2 and 3 go through
        /// double.Parse and int.Parse. For example, the default row "供水管道","给水","150","1" yields
        /// Size 150.0 and Count 1. Text that does not parse throws a FormatException.
        /// </summary>
        private TunnelInfo GetTunnelInfo()
        {
            var tunnelInfo = new TunnelInfo();
            foreach (var compNode in tgvTunnel.Nodes)
            {
                var componentData = new ComponentData()
                {
                    Name = compNode.Cells[0].Value.ToString(),
                    Size = compNode.Cells[1].Value?.ToString() ?? ""
                };

                foreach (var pipeNode in compNode.Nodes)
                {
                    var pipeData = new TunnelPipeData()
                    {
                        Name = pipeNode.Cells[0].Value.ToString(),
                        SystemName = pipeNode.Cells[1].Value.ToString(),
                        Size = double.Parse(pipeNode.Cells[2].Value.ToString()),
                        Count = int.Parse(pipeNode.Cells[3].Value.ToString())
                    };
                    componentData.PipeDatas.Add(pipeData);
                }

                tunnelInfo.ComponentDatas.Add(componentData);
            }
            return tunnelInfo;
        }

        /// <summary>
        /// The tree is cleared and rebuilt, and each compartment is expanded. A compartment row
        /// holds only its name and size, while a pipe row fills all four columns in the same order
        /// that GetTunnelInfo reads them.
        /// </summary>
        private void InitTunnelData(TunnelInfo info)
        {
            tgvTunnel.Nodes.Clear();
            foreach (var compData in info.ComponentDatas)
            {
                var com = tgvTunnel.Nodes.Add(new object[] { compData.Name, compData.Size });
                foreach (var pipeData in compData.PipeDatas)
                {
                    com.Nodes.Add(new object[] { pipeData.Name, pipeData.SystemName, pipeData.Size, pipeData.Count }) ;
                }
                com.Expand();
            }
        }

        /// <summary>
        /// 初始化UI数据
        /// </summary>
        private void InitUIData()
        {
            // 初始化管道类别
            cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");

            // This is the same list NodeIsPipe checks, so any choice made in this combo keeps the
            // row recognised as a pipe.
            cmbSystemName.DataSource = SystemNames;
        }
        #endregion

        #region 其他事件

        private void TgvTunnel_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The overlay opens only for a click in column 1 of a row that has no children and
            // whose Level is not 1. Any other click hides it.
            if (tgvTunnel.CurrentNode != null && !tgvTunnel.CurrentNode.HasChildren && e.ColumnIndex == 1 && tgvTunnel.CurrentNode.Level != 1)
            {
                Rectangle rec = tgvTunnel.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                // The cell rectangle is relative to the grid. Adding the grid's location moves it
                // into the coordinates of gbProperty, which contains both the grid and the combo.
                cmbSystemName.SetBounds(rec.X + tgvTunnel.Location.X, rec.Y + tgvTunnel.Location.Y, rec.Width, rec.Height);
                cmbSystemName.Visible = true;
                // Setting SelectedItem can raise SelectedIndexChanged, which writes the same value
                // back into the current cell.
                cmbSystemName.SelectedItem = tgvTunnel.CurrentCell.Value.ToString();
            }
            else
            {
                cmbSystemName.Visible = false;
            }
        }

        private void TgvTunnel_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // For rows that are not pipes, columns 2 and 3 are locked. Column 1 stays editable,
            // because a compartment keeps its section size there.
            if (!NodeIsPipe(tgvTunnel.CurrentNode))
            {
                e.Cancel = e.ColumnIndex == 2 || e.ColumnIndex == 3;
            }
        }

        private void TgvTunnel_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!NodeIsPipe(tgvTunnel.CurrentNode))
            {
                return;
            }
            string str = e.FormattedValue.ToString().Trim();
            switch (e.ColumnIndex)
            {
                case 2:
                    // The assignment inside the condition both sets e.Cancel and tests it. For
                    // example, "0", "-3" and "abc" are all rejected, and the edit stays open until
                    // a valid value is entered.
                    if (e.Cancel = (string.IsNullOrEmpty(str) || !double.TryParse(str, out double size) || size <= 0))
                    {
                        HYMessageBox.Information("请输入大于0的数值！");
                    }
                    break;
                case 3:
                    // A count must be a whole number, so "2.5" fails int.TryParse and is rejected.
                    if (e.Cancel = (string.IsNullOrEmpty(str) || !int.TryParse(str, out int count) || count <= 0))
                    {
                        HYMessageBox.Information("请输入大于0的整数！");
                    }
                    break;
                default: break;
            }
        }

        private void CmbSystemName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tgvTunnel.CurrentCell != null)
            {
                tgvTunnel.CurrentCell.Value = cmbSystemName.SelectedItem;
            }
        }

        private void BtnAddNode_Click(object sender, EventArgs e)
        {
            tgvTunnel.Nodes.Add("舱室", "2500*2100");
        }

        private void BtnAddPipe_Click(object sender, EventArgs e)
        {
            // The parent is chosen in this order: the current node, then the last top-level node,
            // and only if the tree is empty, a newly created compartment.
            var parentNode = tgvTunnel.CurrentNode ?? tgvTunnel.Nodes.LastOrDefault();
            if (parentNode is null)
            {
                parentNode = tgvTunnel.Nodes.Add("舱室");
            }
            // If a pipe is selected, the new pipe goes to that pipe's compartment, which keeps the
            // tree at two levels.
            if (NodeIsPipe(parentNode))
            {
                parentNode = parentNode.Parent;
            }
            // These default strings parse cleanly in GetTunnelInfo.
            parentNode.Nodes.Add("供水管道", "给水", "150", "1");
            parentNode.Expand();
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            if (tgvTunnel.CurrentNode is null)
                return;

            // A row with children is removed from the top-level collection. A leaf row is removed
            // through its parent's collection.
            if (tgvTunnel.CurrentNode.HasChildren)
            {
                tgvTunnel.Nodes.Remove(tgvTunnel.CurrentNode);
            }
            else
            {
                tgvTunnel.CurrentNode.Parent.Nodes.Remove(tgvTunnel.CurrentNode);
            }
        }

        /// <summary>
        /// A compartment's column 1 holds a size such as "2500*2100", which is not in SystemNames.
        /// An empty cell gives null, and Contains(null) returns false.
        /// </summary>
        private bool NodeIsPipe(TreeGridNode treeGridNode)
        {
            var systemName = treeGridNode.Cells[1].Value?.ToString();
            return SystemNames.Contains(systemName);
        }
        #endregion

    }

    /// <summary>
    /// 舱室信息类
    /// </summary>
    public class TunnelInfo
    {
        /// <summary>
        /// A new TunnelInfo starts with an empty list, which serialises as an empty array rather
        /// than null.
        /// </summary>
        public List<ComponentData> ComponentDatas { get; set; } = new List<ComponentData>();

        /// <summary>
        /// 转换为Json字符串
        /// </summary>
        /// <returns></returns>
        public string SaveToJson()
        {
            // The nested compartments and their pipes are serialised along with this object.
            return JsonConvert.SerializeObject(this);
        }

        public void Load(string jsonstr)
        {
            // The JSON is deserialised into a temporary object. Each of its public properties is
            // then copied onto this instance, so the caller's object is filled in place and takes
            // over the deserialised list.
            var tunnel = JsonConvert.DeserializeObject<TunnelInfo>(jsonstr);
            var props = tunnel.GetType().GetProperties();
            foreach (var prop in props)
            {
                prop.SetValue(this, prop.GetValue(tunnel));
            }
        }
    }
    /// <summary>
    /// 舱室数据类
    /// </summary>
    public class ComponentData
    {
        /// <summary>
        /// 舱室名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 断面尺寸
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// 管道集合
        /// </summary>
        public List<TunnelPipeData> PipeDatas { get; set; }= new List<TunnelPipeData>();
    }
    /// <summary>
    /// 管廊管线属性类
    /// </summary>
    public class TunnelPipeData
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 系统名称
        /// </summary>
        public string SystemName { get; set; }
        /// <summary>
        /// 口径
        /// </summary>
        public double Size { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Count { get; set; }

    }
}
