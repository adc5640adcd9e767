/*
 * Edits a bus station tag with two drop-down choices: a road from the supplied list and a platform
 * type from the two fixed designer items. On Load, InitData fills the road list and selects values
 * from dicData when editing, or index 0 otherwise. GetUIData writes both selections back under the
 * same keys, returning false with a message if either is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.TagUC
{
    /// <summary>
    /// 公交站台
    /// </summary>
    public partial class BusStationUC : TagFatherUC
    {
        public BusStationUC()
        {
            InitializeComponent();
        }
        public BusStationUC(List<string> lstRoadName, Dictionary<string, string> dicData, bool isEdit, string modelName):base(lstRoadName, dicData, isEdit,modelName)
        {
            InitializeComponent();
        }
       
        public override bool GetUIData()
        {
            // Cleared first, so a failed platform-type check leaves only the road name in dicData.
            dicData.Clear();
            if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
            {
                    dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择道路名称");
                return false;
            }
            if (cbMarkType.SelectedItem != null && !string.IsNullOrEmpty(cbMarkType.SelectedItem.ToString()))
            {
                    dicData.Add("站台类型", cbMarkType.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择站台类型");
                return false;
            }
            return true;
        }
        private void InitData()
        {
            //初始化combobox
            foreach (string item in lstRoadName)
            {
                cbRoadName.Items.Add(item);
            }
            // In edit mode, both keys must exist in dicData, because First throws on a missing
            // key.
            if (isEdit)
            {
                string value = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(value))
                {
                    this.cbRoadName.SelectedItem = value;
                }
                else
                {
                    cbRoadName.SelectedIndex = 0;
                }
                 // An empty stored type falls back to the first fixed item.
                 value = dicData.First(q => q.Key == "站台类型").Value;
                if (!string.IsNullOrEmpty(value))
                {
                    this.cbMarkType.SelectedItem = value;
                }
                else
                {
                    cbMarkType.SelectedIndex = 0;
                }
            }
            else
            {
                // Index 0 needs at least one road in lstRoadName; the type combo always has its
                // two designer items.
                cbRoadName.SelectedIndex = 0;
                cbMarkType.SelectedIndex = 0;
            }

        }

        private void BusStationUC_Load(object sender, EventArgs e)
        {
            InitData();
        }
    }
}
