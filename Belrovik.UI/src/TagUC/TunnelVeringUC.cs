/*
 * Edits a tunnel's name and elevation as a TagFatherUC. On load the read-only name box shows bw,
 * which edit mode replaces with the stored 隧道名称 and 高程 values. GetUIData rebuilds dicData from the
 * two boxes and refuses an empty elevation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Controls;

namespace Belrovik.UI.TagUC
{
    public partial class TunnelVeringUC : TagFatherUC
    {
        public TunnelVeringUC()
        {
            InitializeComponent();
        }

        public TunnelVeringUC(Dictionary<string, string> dicData, bool isEdit, string modelName)
            : base(dicData, isEdit, modelName)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 获取当前所有的值，存入装有属性名和属性值的字典型数据集
        /// </summary>
        /// <returns>获取成功返回true，否则返回false</returns>
        public override bool GetUIData()
        {
            //先清除原有的数据集
            dicData.Clear();
            dicData.Add("隧道名称", tbTunnelName.Text.Trim());
            // By this point dicData is already cleared and holds the name, so a false return
            // leaves the name as its only entry.
            if (!String.IsNullOrEmpty(tbElevation.Text.Trim()))
            {
                dicData.Add("高程", tbElevation.Text.Trim());
            }
            else
            {
                HYMessageBox.Show("请输入高程");
                return false;
            }
            return true;
        }

        private void TunnelVeringUC_Load(object sender, EventArgs e)
        {
            tbTunnelName.Text = bw;
            if (isEdit)
            {
                // Edit mode expects both keys in dicData; First throws InvalidOperationException
                // if either one is missing.
                tbTunnelName.Text = dicData.First(q => q.Key == "隧道名称").Value;
                tbElevation.Text = dicData.First(q => q.Key == "高程").Value;
            }
        }
    }
}
