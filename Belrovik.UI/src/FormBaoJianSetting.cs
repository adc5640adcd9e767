/*
 * A dialog that picks a category, then an item, from the fixed BaoJianItems table, and can be
 * pre-filled from project information. Choosing a category refills the item list, so the category
 * must be set before the item. OK copies both choices into StrBjdl and StrBjsx only when both are
 * selected; otherwise the dialog stays open.
 */
using Autodesk.Revit.DB;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 报建设置：选择报建大类和报建事项。
    /// The item list follows the chosen category; the values already in project information are
    /// shown first. The caller writes StrBjdl/StrBjsx into the parameters 报建大类/报建事项.
    /// </summary>
    public partial class FormBaoJianSetting : Form
    {
        /// <summary>报建大类 → 报建事项 (the values the checks, exports and forms compare against).</summary>
        public static readonly Dictionary<string, string[]> BaoJianItems = new Dictionary<string, string[]>
        {
            { "道路交通", new[] { "城市道路", "公路", "铁路", "河道" } },
            { "市政管线", new[] { "给水", "雨水", "污水", "燃气", "通信", "电力", "路灯", "热力", "长输管道", "工业", "综合管廊" } },
            { "海绵城市", new[] { "海绵城市" } },
        };

        /// <summary>报建大类</summary>
        public string StrBjdl { get; private set; } = "";

        /// <summary>报建事项</summary>
        public string StrBjsx { get; private set; } = "";

        public FormBaoJianSetting()
        {
            InitializeComponent();
            cbBjdl.Items.AddRange(BaoJianItems.Keys.ToArray<object>());
            // Setting the index raises cbBjdl_SelectedIndexChanged, which fills cbBjsx with the
            // first category's items.
            cbBjdl.SelectedIndex = 0;
        }

        public FormBaoJianSetting(ProjectInfo projInfo) : this()
        {
            string bjdl = GetValue(projInfo, "报建大类");
            string bjsx = GetValue(projInfo, "报建事项");
            // A stored item decides the category when the category itself is missing.
            if (!BaoJianItems.ContainsKey(bjdl))
                bjdl = BaoJianItems.FirstOrDefault(p => p.Value.Contains(bjsx)).Key ?? "";
            // Selecting the category refills cbBjsx first, so the stored item is matched against
            // that category's list only. An item not in that list leaves the first entry selected.
            if (BaoJianItems.ContainsKey(bjdl))
                cbBjdl.SelectedItem = bjdl;
            if (cbBjsx.Items.Contains(bjsx))
                cbBjsx.SelectedItem = bjsx;
        }

        private static string GetValue(ProjectInfo projInfo, string name)
        {
            Parameter p = projInfo == null ? null : projInfo.LookupParameter(name);
            if (p == null) return "";
            // When AsString has no text, the formatted value is used; a missing project or
            // parameter gives an empty string.
            return (p.AsString() ?? p.AsValueString() ?? "").Trim();
        }

        private void cbBjdl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first keeps items from the previous category out of the list.
            cbBjsx.Items.Clear();
            string bjdl = cbBjdl.SelectedItem as string;
            if (bjdl != null && BaoJianItems.ContainsKey(bjdl))
                cbBjsx.Items.AddRange(BaoJianItems[bjdl].ToArray<object>());
            if (cbBjsx.Items.Count > 0)
                cbBjsx.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (cbBjdl.SelectedItem == null || cbBjsx.SelectedItem == null)
            {
                HYMessageBox.Show("请选择报建大类和报建事项");
                // None keeps the dialog open so the user can complete the choice.
                DialogResult = DialogResult.None;
                return;
            }
            StrBjdl = cbBjdl.SelectedItem.ToString();
            StrBjsx = cbBjsx.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
