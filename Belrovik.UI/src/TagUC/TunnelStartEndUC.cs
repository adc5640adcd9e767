/*
 * Shows a read-only tunnel name. It starts as the modelName given to the constructor and, in edit
 * mode, is replaced by the value stored under 隧道名称. GetUIData writes the text back into dicData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    public partial class TunnelStartEndUC : TagFatherUC
    {
        private GroupBox groupBox1;
        private TextBox tbTunnelName;
        private Label label1;
        public TunnelStartEndUC()
        {
            InitializeComponent();
        }

        public TunnelStartEndUC(Dictionary<string, string> dicData, bool isEdit, string modelName) : base(dicData,isEdit,modelName)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the indexer instead of Clear and Add, so other keys in dicData are kept and an
        /// existing name is overwritten.
        /// </summary>
        public override bool GetUIData()
        {
            dicData["隧道名称"] = tbTunnelName.Text.Trim();
            return true;
        }

        private void TunnelStartEndUC_Load(object sender, EventArgs e)
        {
            this.tbTunnelName.Text=this.bw;
            if (isEdit)
            {
                tbTunnelName.Text= dicData.First(q => q.Key == "隧道名称").Value;
            }
        }
    }
}
