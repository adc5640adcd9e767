/*
 * Edits the communication-pipe property set, which adds a laying-style list and a numeric
 * hole-count box to the usual pipe fields. Load attaches the shared base drop-down handler, fills
 * five lists from settingXml for pipeSystemName, and then applies any stored ValuePairs through
 * the base SetValue. GetUIData rebuilds ValuePairs from the controls under seven keys, and these
 * must match the keys Load reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 通信管道属性项
    /// </summary>
    public partial class CommunicationPropertyUC : PipingPropertyUC
    {
        /// <summary>
        /// 属性面板
        /// </summary>
        public CommunicationPropertyUC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 属性面板
        /// </summary>
        public CommunicationPropertyUC(string name)
            : base(name)
        {
            InitializeComponent();
        }
        /// <summary>
        /// 属性面板
        /// </summary>
        public CommunicationPropertyUC(string name, Dictionary<string, string> keyValuePairs)
            : base(name, keyValuePairs)
        {
            InitializeComponent();
        }
        /// <summary>
        /// 控件Load事件
        /// </summary>
        private void CommunicationPropertyUC_Load(object sender, EventArgs e)
        {
            this.cmbPipeCategory.DropDown += Cmb_DropDown;
            this.cmbPipeTypes.DropDown += Cmb_DropDown;
            this.cmbPipeLocation.DropDown += Cmb_DropDown;
            this.cmbIsLayInTunnel.DropDown += Cmb_DropDown;

            // The laying-style list gets the same shared handler as the other four lists.
            this.cmbLayStyle.DropDown += Cmb_DropDown;

            // The lists must be filled before the stored values are applied, so each value is set
            // against a populated list.
            InitUIData();
            // A non-empty dictionary must contain all seven keys, because the indexer throws on
            // the first missing one.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], this.cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], this.cmbPipeTypes);

                // The hole count goes into the HYTextBox, whose designer default text is "1". With
                // no stored values, that default remains.
                SetValue(ValuePairs["孔数"], this.tbHoleNumber);
                SetValue(ValuePairs["管道位置"], this.cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], this.cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], this.tbSecuritymeasures);
                SetValue(ValuePairs["敷设方式"], this.cmbLayStyle);
            }
        }

        /// <summary>
        /// 初始化UI数据
        /// </summary>
        private  void InitUIData()
        {
            // The five lists are bound in turn, each from its own key under the same
            // pipeSystemName.
            this.cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            this.cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            this.cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            this.cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "敷设方式");
            this.cmbPipeTypes.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
        }

        /// <summary>
        /// 获取UI输入面板的数据
        /// </summary>
        public override void GetUIData()
        {
            // Builds a fresh dictionary rather than updating the old one. The hole count and
            // safety measures are taken as raw Text without parsing, while each of the five lists
            // must have a selection or SelectedItem.ToString() throws.
            ValuePairs = new Dictionary<string, string>()
            {
                {"管道类别",this.cmbPipeCategory.SelectedItem.ToString() },
                {"管道类型",this.cmbPipeTypes.SelectedItem.ToString() },
                {"孔数",this.tbHoleNumber.Text },
                {"管道位置",this.cmbPipeLocation.SelectedItem.ToString() },
                {"是否为入廊管线",this.cmbIsLayInTunnel.SelectedItem.ToString() },
                {"敷设方式",this.cmbLayStyle.SelectedItem.ToString() },
                {"安全防护措施",this.tbSecuritymeasures.Text }
            };
        }
    }
}
