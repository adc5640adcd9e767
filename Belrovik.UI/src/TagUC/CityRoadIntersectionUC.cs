/*
 * Edits an intersection tag: a road from the given list, an intersection class from a fixed
 * designer list and the name of the crossing road. Load runs InitData, which fills the road list
 * and sets the selections from dicData in edit mode, or to the first items otherwise. GetUIData
 * writes the three values back under the keys InitData reads, stopping with a message at the first
 * missing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    /// <summary>
    /// 交叉口标记
    /// </summary>
    public partial class CityRoadIntersectionUC : TagFatherUC
    {
        public CityRoadIntersectionUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the road list, data and edit flag to the base; the parameterless constructor
        /// above calls the base's parameterless one instead.
        /// </summary>
        public CityRoadIntersectionUC(List<string> lstRoadName, Dictionary<string, string> dicData, bool isEdit)
            : base(lstRoadName, dicData, isEdit)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            foreach (string str in lstRoadName)
            {
                this.cbRoadName.Items.Add(str);
            }
            if (isEdit)
            {
                string strRootName = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(strRootName))
                {
                    this.cbRoadName.SelectedItem = strRootName;
                }
                else
                {
                    this.cbRoadName.SelectedIndex = 0;
                }
                // As with the road name, an empty stored class falls back to the first item, 立A类.
                string strCrossType = dicData.First(q => q.Key == "交叉口类型").Value;
                if (!string.IsNullOrEmpty(strCrossType))
                {
                    this.cbMarkType.SelectedItem = strCrossType;
                }
                else
                {
                    this.cbMarkType.SelectedIndex = 0;
                }
                this.tbCrossRoad.Text = dicData.First(q => q.Key == "相交道路名称").Value;
            }
            else
            {
                this.cbRoadName.SelectedIndex = 0;
                // The class list always has items from the designer, but the road list needs at
                // least one entry for index 0.
                this.cbMarkType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 获取UI数据
        /// </summary>
        public override bool GetUIData()
        {
            dicData.Clear();
            // SelectedItem can be null after InitData when a stored value is not among the
            // combo box items, so a missing selection is treated as empty.
            if (!string.IsNullOrEmpty(Convert.ToString(cbRoadName.SelectedItem)))
            {
                dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择道路名称");
                return false;
            }
            // The designer's last class item is an empty string, so choosing it fails here like
            // having no selection; classes such as "平B2类 " are stored with their trailing space,
            // as SelectedItem is not trimmed.
            if (!string.IsNullOrEmpty(Convert.ToString(cbMarkType.SelectedItem)))
            {
                dicData.Add("交叉口类型", cbMarkType.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择交叉口类型");
                return false;
            }
            // Only the crossing road name is trimmed before the check and the store.
            if (!string.IsNullOrEmpty(tbCrossRoad.Text.Trim()))
            {
                dicData.Add("相交道路名称", tbCrossRoad.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入相交道路名称");
                return false;
            }
           
            return true;
        }

        private void CityRoadIntersectionUC_Load(object sender, EventArgs e)
        {
            InitData();
        }
    }
}
