/*
 * Edits a culvert tag holding a read-only culvert name and an elevation, and takes no road list.
 * Load shows bw as the name, or the stored values when editing. GetUIData writes both back to
 * dicData and requires a non-empty elevation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace Belrovik.UI.TagUC
{
    public partial class HandongFreeHeightUC : TagFatherUC
    {
        public HandongFreeHeightUC()
        {
            InitializeComponent();
        }
        public HandongFreeHeightUC(Dictionary<string, string> dicData, bool isEdit, string modelName):base(dicData,isEdit,modelName)
        {
            InitializeComponent();
        }
        public override bool GetUIData()
        {
            dicData.Clear();
            // The name is stored before the elevation check, so a false return still leaves it in
            // dicData.
            dicData.Add("涵洞名称", tbTunnelName.Text.Trim());
            if (!string.IsNullOrEmpty(this.tbElevation.Text.Trim()))
            {
                dicData.Add("高程", this.tbElevation.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入高程");
                return false;
            }
            return true;
        }
        private void HandongFreeHeightUC_Load(object sender, EventArgs e)
        {
            tbTunnelName.Text = bw;
            if (isEdit)
            {
                // Both keys must be present when editing, because First throws on a missing key.
                tbTunnelName.Text = dicData.First(q => q.Key == "涵洞名称").Value;
                tbElevation.Text = dicData.First(q => q.Key == "高程").Value;
            }
        }
    }
}
