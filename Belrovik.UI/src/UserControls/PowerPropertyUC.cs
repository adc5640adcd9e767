/*
 * Edits electric pipe properties through six drop-downs filled from the settings for the current
 * pipe system, a hole-count box and a free-text safety-measures box. On load it fills the lists
 * and, when saved pairs exist, selects or types each saved value. GetUIData rebuilds ValuePairs
 * from the controls under the same keys, which are the label captions without the colon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 電力属性界面
    /// </summary>
    public partial class PowerPropertyUC : PipingPropertyUC
    {
        public PowerPropertyUC()
        {
            InitializeComponent();
        }

        public PowerPropertyUC(string name) : base(name)
        {
            InitializeComponent();
        }

        public PowerPropertyUC(string name, Dictionary<String, String> keyValuePairs) : base(name, keyValuePairs)
        {
            InitializeComponent();
        }

        /// <summary>
        /// This handler has no try block, so all eight keys must be present when pairs are given. A
        /// missing key throws KeyNotFoundException out of Load.
        /// </summary>
        private void PowerPropertyUC_Load(object sender, EventArgs e)
        {
            cmbPipeCategory.DropDown += Cmb_DropDown;
            cmbPipeLocation.DropDown += Cmb_DropDown;
            cmbIsLayInTunnel.DropDown += Cmb_DropDown;
            cmbLayStyle.DropDown += Cmb_DropDown;
            cmbPipeType.DropDown += Cmb_DropDown;
            cmbPowerVoltage.DropDown += Cmb_DropDown;

            // 初始化界面数据
            InitUIData();
            // 如果有属性值则设置属性值
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], cmbPipeCategory);
                // Selecting the pipe type can raise CmbPipeType_SelectedIndexChanged, which
                // enables cmbLayStyle before its own saved value is applied.
                SetValue(ValuePairs["管道类型"], cmbPipeType);
                SetValue(ValuePairs["电压"], cmbPowerVoltage);
                // Blank saved text leaves the designer default of 1 in the hole count.
                SetValue(ValuePairs["孔数"], tbHoleNumber);
                SetValue(ValuePairs["管道位置"], cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], tbSecuritymeasures);
                SetValue(ValuePairs["敷设方式"], cmbLayStyle);
            }
        }

        /// <summary>
        ///  初始化界面数据
        /// </summary>
        private void InitUIData()
        {
            cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            cmbPipeType.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
            cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "敷设方式");
            cmbPowerVoltage.DataSource = settingXml.GetData(pipeSystemName, "电压");

        }

        /// <summary>
        /// 获取设置的属性信息
        /// </summary>
        public override void GetUIData()
        {
            // A drop-down with no selection makes SelectedItem null, and this throws. The two text
            // boxes are stored exactly as typed, even when empty.
            ValuePairs = new Dictionary<String, String> {
                {"管道类别",cmbPipeCategory.SelectedItem.ToString()},
                {"管道类型",cmbPipeType.SelectedItem.ToString()},
                {"电压",cmbPowerVoltage.SelectedItem.ToString()},
                {"孔数",tbHoleNumber.Text},
                {"管道位置",cmbPipeLocation.SelectedItem.ToString()},
                {"是否为入廊管线",cmbIsLayInTunnel.SelectedItem.ToString()},
                {"安全防护措施",tbSecuritymeasures.Text}
            };
            // 敷设方式 is written only while cmbLayStyle is enabled. The pipe-type handler enables it
            // on every pipe-type change.
            if (cmbLayStyle.Enabled)
            {
                ValuePairs.Add("敷设方式", cmbLayStyle.SelectedItem.ToString());
            }

        }

        private void CmbPipeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbLayStyle.Enabled = true;
        }
    }
}
