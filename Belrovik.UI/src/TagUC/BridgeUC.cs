/*
 * Edits the attributes of a bridge tag: a road picked from the supplied list, start and end
 * chainage, standard section width, pipeline kind, navigation class and highest navigable water
 * level, plus a read-only bridge name. The constructors only build the controls; the Load event
 * runs InitData, which fills the fields from the base-class dicData. GetUIData later rebuilds that
 * same dictionary from the fields, using the same keys, so saved values round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Belrovik.UI.TagUC
{
    /// <summary>
    /// 桥梁标签页
    /// </summary>
    public partial class BridgeUC : TagFatherUC
    {
        public BridgeUC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Hands the road list, attribute dictionary, edit flag and model name to TagFatherUC; the
        /// fields are filled later, on Load.
        /// </summary>
        public BridgeUC(List<string> lstRoadName, Dictionary<string, string> dicData,bool isEdit, string modelName) : base(lstRoadName,dicData,isEdit,modelName)
        {
            InitializeComponent();
        }
        /// <summary>
        /// The road items are appended, so calling this a second time would list each road twice.
        /// Whenever index 0 is applied, lstRoadName must hold at least one road, because setting
        /// SelectedIndex to 0 on an empty ComboBox throws.
        /// </summary>
        private void InitData()
        {
            //初始化combobox
            foreach (string item in lstRoadName)
            {
                cbRoadName.Items.Add(item);
            }
            // bw is the default name; in edit mode it is overwritten below by the stored name.
            tbBridgeName.Text = bw;
            if (isEdit)
            {
                // First throws if a key is absent, so in edit mode dicData must contain every key
                // read here, as GetUIData writes them.
                string value = dicData.First(q => q.Key == "道路名称").Value;
                if (!string.IsNullOrEmpty(value))
                {
                    this.cbRoadName.SelectedItem = value;
                }
                else
                {
                    cbRoadName.SelectedIndex = 0;
                }
                this.tbBridgeName.Text = dicData.First(q => q.Key == "桥梁名称").Value;
                this.tbStartNum.Text = dicData.First(q => q.Key == "起点桩号").Value;
                this.tbEndNum.Text = dicData.First(q => q.Key == "终点桩号").Value;
                this.tbPipeType.Text = dicData.First(q => q.Key == "敷设管线种类").Value;
                this.tbRiverClass.Text = dicData.First(q => q.Key == "河道通航等级").Value;
                this.tbWaterLevel.Text = dicData.First(q => q.Key == "河道最高通航水位").Value;
                this.tbBdmWidth.Text = dicData.First(q => q.Key == "标准断面宽").Value;
            }
            else
            {
                cbRoadName.SelectedIndex = 0;
            }
            
        }
        public override bool GetUIData()
        {
            // The dictionary is cleared before any check, so a false return leaves only the fields
            // that passed: with an empty end chainage, it holds just the road name and start
            // chainage.
            dicData.Clear();
            // The checks run in a fixed order and stop at the first empty field, so only one
            // message is shown per attempt.
            if (cbRoadName.SelectedItem != null && !string.IsNullOrEmpty(cbRoadName.SelectedItem.ToString()))
            {
                    dicData.Add("道路名称", cbRoadName.SelectedItem.ToString());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请选择道路名称");
                return false;
            }
            if (!string.IsNullOrEmpty(tbStartNum.Text.Trim()))
            {
                    dicData.Add("起点桩号", tbStartNum.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入起点桩号");
                return false;
            }
            if (!string.IsNullOrEmpty(tbEndNum.Text.Trim()))
            {
                    dicData.Add("终点桩号", tbEndNum.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入终点桩号");
                return false;
            }
            if (!string.IsNullOrEmpty(tbBdmWidth.Text.Trim()))
            {
                    dicData.Add("标准断面宽", tbBdmWidth.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入标准断面宽");
                return false;
            }
            if (!string.IsNullOrEmpty(tbPipeType.Text.Trim()))
            {
                    dicData.Add("敷设管线种类", tbPipeType.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入敷设管线种类");
                return false;
            }
            if (!string.IsNullOrEmpty(tbRiverClass.Text.Trim()))
            {
                    dicData.Add("河道通航等级", tbRiverClass.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入河道通航等级");
                return false;
            }
            if (!string.IsNullOrEmpty(tbWaterLevel.Text.Trim()))
            {
                    dicData.Add("河道最高通航水位", tbWaterLevel.Text.Trim());
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Show("请输入河道最高通航水位");
                return false;
            }
            // The name is added last with no check, since the box is read-only; it may be an empty
            // string.
            dicData.Add("桥梁名称", this.tbBridgeName.Text.Trim());
            return true;
        }

        private void BridgeUC_Load(object sender, EventArgs e)
        {
            InitData();
        }
    }
}
