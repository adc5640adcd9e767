/*
 * Collects the attributes of a tunnel tag: a road name from a drop-down, start and end stake
 * numbers, a standard section width and a read-only tunnel name. The Load handler calls InitData,
 * which fills the drop-down from lstRoadName. It then either preselects the first road or, in edit
 * mode, restores every field from dicData. GetUIData rebuilds dicData from the controls and
 * refuses to finish while any required field is blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Controls;

namespace Belrovik.UI.TagUC
{
    public partial class TunnelUC : TagFatherUC
    {
        private GroupBox groupBox1;
        private HYTextBox tbStartNum;
        private Label label1;
        private TextBox tbTunnelName;
        private Label label2;
        private HYTextBox tbBdmWidth;
        private Label label4;
        private HYTextBox tbEndNum;
        private Label label3;
        private ComboBox cbRoadName;
        private Label label13;

        public TunnelUC()
        {
            InitializeComponent();
        }

        public TunnelUC(List<string> lstRoadName,Dictionary<string,string> dicData,bool isEdit,string modelName):base(lstRoadName, dicData,isEdit, modelName)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tunnel name starts as the model name bw and is replaced by the stored 隧道名称 value
        /// when editing. Edit mode needs all five keys in dicData, because First throws on a
        /// missing key.
        /// </summary>
        private void InitData()
        {
            foreach (string str in lstRoadName)
            {
                cbRoadName.Items.Add(str);
            }
            tbTunnelName.Text = bw;
            if (isEdit)
            {
                string str = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(str))
                {
                    this.cbRoadName.SelectedItem = str;
                }
                else
                {
                    this.cbRoadName.SelectedIndex = 0;
                }
                this.tbStartNum.Text = dicData.First(q => q.Key == "起点桩号").Value;
                this.tbEndNum.Text = dicData.First(q => q.Key == "终点桩号").Value;
                this.tbBdmWidth.Text = dicData.First(q => q.Key == "标准断面宽").Value;
                this.tbTunnelName.Text = dicData.First(q => q.Key == "隧道名称").Value;
            }
            else
            {
                this.cbRoadName.SelectedIndex = 0;
            }
          
        }

        /// <summary>
        /// Checks run in screen order: road, start, end, width. The first blank field stops the
        /// method and leaves dicData with only the entries added before it. For example, a blank
        /// end stake leaves just 道路名称 and 起点桩号.
        /// </summary>
        public override bool GetUIData()
        {
            dicData.Clear();
            if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
            {
                dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                HYMessageBox.Show("请选择道路名称");
                return false;
            }
            if (!string.IsNullOrEmpty(tbStartNum.Text.Trim()))
            {
                dicData.Add("起点桩号", tbStartNum.Text.Trim());
            }
            else
            {
                HYMessageBox.Show("请输入起点桩号");
                return false;
            }
            if (!string.IsNullOrEmpty(tbEndNum.Text.Trim()))
            {
                dicData.Add("终点桩号", tbEndNum.Text.Trim());
            }
            else
            {
                HYMessageBox.Show("请输入终点桩号");
                return false;
            }
            if (!string.IsNullOrEmpty(tbBdmWidth.Text.Trim()))
            {
                dicData.Add("标准断面宽", tbBdmWidth.Text.Trim());
            }
            else
            {
                HYMessageBox.Show("请输入标准断面宽");
                return false;
            }
            // The tunnel name is added without a blank check, so an empty read-only box still
            // produces an entry holding an empty string.
            dicData.Add("隧道名称", tbTunnelName.Text.Trim());
            return true;
        }

        private void TunnelUC_Load(object sender, EventArgs e)
        {
            this.InitData();
        }
    }
}
