/*
 * Edits the civil-pipe property set. On load it fills four drop-down lists from settingXml data
 * for the current pipeSystemName. When stored ValuePairs exist, it then applies them to those
 * lists and to the safety-measures text box through the base SetValue. GetUIData reads the
 * controls back into a new ValuePairs dictionary under the same five keys, so the keys written
 * there must match the keys Load reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 民用管道属性项
    /// </summary>
    public partial class CivilPipesPropertyUC : PipingPropertyUC
    {
        /// <summary>
        /// 属性面板
        /// </summary>
        public CivilPipesPropertyUC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 属性面板
        /// </summary>
        public CivilPipesPropertyUC(string name)
            : base(name)
        {
            InitializeComponent();
        }
        /// <summary>
        /// 属性面板
        /// </summary>
        public CivilPipesPropertyUC(string name, Dictionary<string, string> keyValuePairs)
            : base(name, keyValuePairs)
        {
            InitializeComponent();
        }
        /// <summary>
        /// 控件Load事件
        /// </summary>
        private void CivilPipesPropertyUC_Load(object sender, EventArgs e)
        {
            // All four lists share the base-class Cmb_DropDown handler.
            this.cmbPipeCategory.DropDown += Cmb_DropDown;
            this.cmbPipeTypes.DropDown += Cmb_DropDown;
            this.cmbPipeLocation.DropDown += Cmb_DropDown;
            this.cmbIsLayInTunnel.DropDown += Cmb_DropDown;

            // The lists are bound before the stored values are applied, so each value is set
            // against a list that already has its items.
            InitUIData();
            // A non-empty dictionary must hold all five keys, because the indexer throws for any
            // missing one.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], this.cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], this.cmbPipeTypes);

                SetValue(ValuePairs["管道位置"], this.cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], this.cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], this.tbSecuritymeasures);
            }
        }

        /// <summary>
        /// 获取UI输入面板的数据
        /// </summary>
        public override void GetUIData()
        {
            // Replaces ValuePairs outright. Each combo box must have a selected item at this
            // point, since SelectedItem.ToString() is called on every one of them.
            ValuePairs = new Dictionary<string, string>()
            {
                {"管道类别",this.cmbPipeCategory.SelectedItem.ToString() },
                {"管道类型",this.cmbPipeTypes.SelectedItem.ToString() },
                {"管道位置",this.cmbPipeLocation.SelectedItem.ToString() },
                {"是否为入廊管线",this.cmbIsLayInTunnel.SelectedItem.ToString() },
                {"安全防护措施",this.tbSecuritymeasures.Text }
            };
        }

        /// <summary>
        /// 初始化UI数据
        /// </summary>
        private void InitUIData()
        {
            // Each list is loaded separately from the settings for the same pipeSystemName.
            this.cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            this.cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            this.cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            this.cmbPipeTypes.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
        }
    }
}
