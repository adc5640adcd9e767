using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 布置审查标记：choose the kind of review tag to place. The names are the types of the
    /// family 审查标记 and the kinds the tag command knows; TagName is the choice.
    /// </summary>
    public partial class FormLayShenChaTag : Form
    {
        /// <summary>Tag kinds by group, in the order they are offered.</summary>
        public static readonly Dictionary<string, string[]> TagGroups = new Dictionary<string, string[]>
        {
            { "道路", new[] { "标准断面标记", "非标准断面标记", "沿线单位开口标记", "出入口标记", "公交站台标记", "相交基础设施标记", "铁路穿越标记" } },
            { "交叉口", new[] { "交叉口标记", "进口道标记", "出口道标记" } },
            { "立交", new[] { "立交标记", "立交起点标记", "立交终点标记" } },
            { "桥梁", new[] { "桥梁标记", "桥梁梁底标高标记" } },
            { "隧道", new[] { "隧道标记", "隧道起点标记", "隧道终点标记", "隧道底标高标记", "隧道净空标记", "隧道覆土标记" } },
            { "涵洞", new[] { "涵洞标记", "涵洞底标高标记", "涵洞覆土标记", "涵洞净空标记" } },
            { "人行地道", new[] { "人行地道标记", "人行地道顶标高标记", "人行地道底标高标记", "人行地道覆土标记", "人行地道净空高度标记" } },
            { "人行天桥", new[] { "人行天桥标记", "人行天桥梁底标高标记" } },
        };

        /// <summary>The chosen tag kind, e.g. "桥梁标记".</summary>
        public string TagName { get; private set; } = "";

        public FormLayShenChaTag()
        {
            InitializeComponent();
            cbGroup.Items.AddRange(TagGroups.Keys.ToArray<object>());
            cbGroup.SelectedIndex = 0;
        }

        private void cbGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbTags.Items.Clear();
            string group = cbGroup.SelectedItem as string;
            if (group != null)
                lbTags.Items.AddRange(TagGroups[group].ToArray<object>());
            if (lbTags.Items.Count > 0)
                lbTags.SelectedIndex = 0;
        }

        private void lbTags_DoubleClick(object sender, EventArgs e)
        {
            btnOk_Click(sender, e);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lbTags.SelectedItem == null)
            {
                HYMessageBox.Show("请选择一种审查标记");
                DialogResult = DialogResult.None;
                return;
            }
            TagName = lbTags.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
