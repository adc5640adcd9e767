using Belrovik.UI.UserControls;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// 定义/查看管道、节点、管廊属性：hosts the property panel of the pipe system (the
    /// PipingPropertyUC family) and returns the panel's values in Properties. The caller adds
    /// "数据类型" and stores the map on the picked elements.
    /// </summary>
    public partial class FormShowProperty : Form
    {
        private readonly PipingPropertyUC propertyUC;

        /// <summary>The values the panel returned on OK (never holds "数据类型").</summary>
        public Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();

        /// <summary>The system whose panel is shown (for example "雨水" or "综合管廊").</summary>
        public string SystemName { get; private set; }

        public FormShowProperty(string title, string systemName, bool isNode)
            : this(title, systemName, null, isNode)
        {
        }

        public FormShowProperty(string title, string systemName, Dictionary<string, string> properties, bool isNode)
        {
            InitializeComponent();
            Text = title;
            SystemName = systemName ?? "";
            // The panels index their keys directly, so an empty map is passed as null (new data).
            Dictionary<string, string> values = properties != null && properties.Count > 0 ? new Dictionary<string, string>(properties) : null;
            propertyUC = CreatePropertyUC(SystemName, values, isNode);
            propertyUC.Name = "propertyUC";
            propertyUC.Location = new System.Drawing.Point(8, 8);
            panelProperty.Controls.Add(propertyUC);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 260);
        }

        /// <summary>
        /// Chooses the panel: nodes of every system share NodePropertyUC; pipes get the panel of
        /// their system, as the panels' own key sets and the checks (PipeProCheck) expect.
        /// </summary>
        public static PipingPropertyUC CreatePropertyUC(string systemName, Dictionary<string, string> values, bool isNode)
        {
            if (isNode)
                return new NodePropertyUC(systemName, values);
            switch (systemName)
            {
                case "综合管廊":
                    return new TunnelPropertyUC(systemName, values);
                case "燃气":
                    return new GasPipePropertyUC(systemName, values);
                case "通信":
                    return new CommunicationPropertyUC(systemName, values);
                case "电力":
                case "路灯":
                    return new PowerPropertyUC(systemName, values);
                case "供热":
                case "热力":
                    return new HeatPipePropertyUC(systemName, values);
                case "长输管道":
                    return new ShuyouPipePropertyUC(systemName, values);
                case "工业":
                    return new GongyePipesPropertyUC(systemName, values);
                default: // 给水、雨水、污水
                    return new CivilPipesPropertyUC(systemName, values);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FieldsPanel.FitHost(this, panelProperty, panelButtons, 260);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                propertyUC.GetUIData();
            }
            catch (Exception)
            {
                // A list left without a choice has no SelectedItem.
                HYMessageBox.Show("请填写完整的属性");
                DialogResult = DialogResult.None;
                return;
            }
            Properties = new Dictionary<string, string>(propertyUC.ValuePairs ?? new Dictionary<string, string>());
            Properties.Remove("数据类型");
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
