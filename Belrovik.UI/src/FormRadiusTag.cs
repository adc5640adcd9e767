using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 转角红线半径标注属性：links a radius dimension to the intersection tag it belongs to and
    /// to a road. "重新选择交叉口" closes the form with Abort, the command lets the user pick
    /// another intersection tag, calls UpdateInfo and shows the form again.
    /// dicData: 标记类型 = 转角红线半径, 道路名称, 关联交叉口ID.
    /// </summary>
    public partial class FormRadiusTag : Form
    {
        /// <summary>The value of 标记类型 the radius check (RadiusTagCheck) looks for.</summary>
        public const string MarkType = "转角红线半径";

        public Dictionary<string, string> dicData = new Dictionary<string, string>();

        private readonly FieldsPanel fields = new FieldsPanel();

        public FormRadiusTag(string interTagId, List<string> roadNames)
        {
            InitializeComponent();
            fields.Name = "fields";
            fields.AddText("关联交叉口ID", "关联交叉口ID：", interTagId, true);
            fields.AddCombo("道路名称", "道路名称(编号)：", roadNames ?? new List<string>());
            fields.AddText("标记类型", "标记类型：", MarkType, true);
            var box = new GroupBox { Name = "groupBox1", Text = "半径标注属性", Location = new System.Drawing.Point(8, 8) };
            fields.Location = new System.Drawing.Point(6, 16);
            box.Size = new System.Drawing.Size(fields.Width + 12, fields.Height + 22);
            box.Controls.Add(fields);
            panelProperty.Controls.Add(box);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 340);
        }

        /// <summary>Shows the intersection tag picked after Abort.</summary>
        public void UpdateInfo(string interTagId)
        {
            fields.SetValue("关联交叉口ID", interTagId);
        }

        private void btnPick_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 340);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var data = new Dictionary<string, string>();
            string missing = fields.Collect(data);
            if (missing != null)
            {
                HYMessageBox.Show("请选择" + missing);
                DialogResult = DialogResult.None;
                return;
            }
            dicData = data;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
