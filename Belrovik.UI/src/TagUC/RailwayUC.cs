/*
 * Edits two attributes of a railway tag: a name picked from a drop-down and a free-text crossing
 * mode, stored in the shared dicData under 铁路名称 and 穿越方式. The Load handler calls InitData, which
 * fills the drop-down from lstRoadName and restores the stored values in edit mode. GetUIData
 * checks both inputs in that order and writes them back into the same dictionary.
 */
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    public partial class RailwayUC : TagFatherUC
    {
        private GroupBox groupBox1;
        private TextBox tbThroughWay;
        private Label label1;
        private ComboBox cbRoadName;
        private Label label13;

        public RailwayUC()
        {
            InitializeComponent();
        }
        public RailwayUC(List<string> lstRoadName,Dictionary<string, string> dicData, bool isEdit, string modelName) : base(lstRoadName, dicData, isEdit,modelName)
        {
            InitializeComponent();
        }

        private void RailwayUC_Load(object sender, EventArgs e)
        {
            this.InitData();
        }

        /// <summary>
        /// In edit mode both keys must already be in dicData, because First throws when a key is
        /// absent. An empty lstRoadName makes SelectedIndex = 0 throw.
        /// </summary>
        private void InitData()
        {
            foreach (string str in lstRoadName)
            {
                cbRoadName.Items.Add(str);
            }
            if (isEdit)
            {
                string str = dicData.First(q => q.Key == "铁路名称").Value;
                if (!string.IsNullOrEmpty(str))
                {
                    this.cbRoadName.SelectedItem = str;
                }
                else
                {
                    this.cbRoadName.SelectedIndex = 0;
                }
                this.tbThroughWay.Text= dicData.First(q => q.Key == "穿越方式").Value;
            }
            else
            {
                this.cbRoadName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Stops at the first failing check. An unselected name leaves dicData empty, and a blank
        /// crossing mode leaves only the name entry. The text is trimmed, so a box holding only
        /// spaces counts as blank.
        /// </summary>
        public override bool GetUIData()
        {
            dicData.Clear();
            if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
            {
                dicData.Add("铁路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                HYMessageBox.Show("请选择铁路名称");
                return false;
            }
            if (!string.IsNullOrEmpty(tbThroughWay.Text.Trim()))
            {
                dicData.Add("穿越方式", tbThroughWay.Text.Trim());
            }
            else
            {
                HYMessageBox.Show("请输入穿越方式");
                return false;
            }
            return true;
        }
    }
}
