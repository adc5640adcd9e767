/*
 * Edits a heating pipeline's attributes as a string dictionary, using seven drop-down lists and
 * one text box. Each constructor sets pipeSystemName to "供热" after building the controls, so the
 * lists bound in Load come from that section of settingXml. The lay-style list depends on the pipe
 * type: InitUIData picks it from the saved 管道类型, and CmbPipeType_SelectedIndexChanged picks it
 * again whenever the type selection changes. GetUIData writes all eight values back into a new
 * ValuePairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB.HYControls;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 供热管线属性
    /// </summary>
    public class HeatPipePropertyUC : PipingPropertyUC
    {
        #region ###################控件###################
        private HYGroupBoxBlackSide gbProperty;
        /// <summary>
        /// Its items come from either the overhead or the buried lay-style list, chosen by the pipe
        /// type.
        /// </summary>
        private ComboBox cmbLayStyle;
        private Label label6;
        private Label label5;
        private TextBox tbSecuritymeasures;
        private ComboBox cmbIsLayInTunnel;
        private Label label4;
        private Label label3;
        private ComboBox cmbMedium;
        private Label label8;
        private ComboBox cmbPipeType;
        private Label label7;
        private ComboBox cmbPipeLocation;
        private Label label2;
        private ComboBox cmbPipeCategory;
        private Label label1;
        private ComboBox cmbPipeFeatures;
        #endregion

        private IContainer components = null;

        public HeatPipePropertyUC() : base()
        {
            InitializeComponent();
            // Set after InitializeComponent and before Load, where InitUIData reads it.
            pipeSystemName = "供热";
        }

        public HeatPipePropertyUC(string name) : base(name)
        {
            InitializeComponent();
            pipeSystemName = "供热";
        }

        public HeatPipePropertyUC(string name, Dictionary<string, string> keyValuePairs) : base(name,keyValuePairs)
        {
            InitializeComponent();
            pipeSystemName = "供热";
        }

        private void HeatPipePropertyUC_Load(object sender, EventArgs e)
        {
            cmbPipeCategory.DropDown += Cmb_DropDown;
            cmbPipeLocation.DropDown += Cmb_DropDown;
            cmbIsLayInTunnel.DropDown += Cmb_DropDown;
            cmbLayStyle.DropDown += Cmb_DropDown;
            cmbPipeType.DropDown += Cmb_DropDown;
            cmbMedium.DropDown += Cmb_DropDown;
            cmbPipeFeatures.DropDown += Cmb_DropDown;
            InitUIData();
            
            // All eight keys must be present, or the indexer throws. The type is restored before
            // the lay style, so if SetValue changes the type selection, the handler has already
            // bound the matching lay-style list when 敷设方式 is applied.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], cmbPipeType);
                SetValue(ValuePairs["输送介质"], cmbMedium);
                SetValue(ValuePairs["管道功能"], cmbPipeFeatures);
                SetValue(ValuePairs["管道位置"], cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], tbSecuritymeasures);
                SetValue(ValuePairs["敷设方式"], cmbLayStyle);
            }

        }

        private void InitUIData()
        {
            cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            cmbPipeType.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
            // The buried list is used only when a saved type exists and differs from 架空热力线. For
            // example, a null ValuePairs, a missing 管道类型 key or a saved 架空热力线 each give the
            // overhead list.
            if (ValuePairs != null && ValuePairs.ContainsKey("管道类型") && ValuePairs["管道类型"] != "架空热力线")
                cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "埋地敷设方式");
            else
                cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "架空敷设方式");
            cmbMedium.DataSource = settingXml.GetData(pipeSystemName, "输送介质");
            cmbPipeFeatures.DataSource = settingXml.GetData(pipeSystemName, "管道功能");
        }

        /// <summary>
        /// 获取UI界面中填写的数据
        /// </summary>
        public override void GetUIData()
        {
            // A new dictionary replaces ValuePairs under the keys Load reads. Every combo box
            // needs a selected item, or ToString on null throws.
            ValuePairs = new Dictionary<string, string>()
            {
                { "管道类别",cmbPipeCategory.SelectedItem.ToString() },
                { "管道类型",cmbPipeType.SelectedItem.ToString() },
                { "输送介质",cmbMedium.SelectedItem.ToString() },
                { "管道功能",cmbPipeFeatures.SelectedItem.ToString() },
                { "敷设方式",cmbLayStyle.SelectedItem.ToString() },
                { "管道位置",cmbPipeLocation.SelectedItem.ToString() },
                { "是否为入廊管线",cmbIsLayInTunnel.SelectedItem.ToString() },
                { "安全防护措施",tbSecuritymeasures.Text }
            };
        }

        /// <summary>
        /// Rebinds cmbLayStyle on each type change, so the lay-style choice resets to whatever the
        /// new binding selects. The type list must have a selection here, since ToString on a null
        /// SelectedItem throws.
        /// </summary>
        private void CmbPipeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPipeType.SelectedItem.ToString().Equals("架空热力线"))
                cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "架空敷设方式");
            else
                cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "埋地敷设方式");
        }

        /// <summary>
        /// Disposes the components container when disposing, then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls inside gbProperty and wires up two handlers: SelectedIndexChanged on
        /// cmbPipeType, which keeps the lay-style list in step, and the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbProperty = new HYGroupBoxBlackSide();
            this.cmbLayStyle = new ComboBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.tbSecuritymeasures = new TextBox();
            this.cmbIsLayInTunnel = new ComboBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.cmbMedium = new ComboBox();
            this.label8 = new Label();
            this.cmbPipeType = new ComboBox();
            this.label7 = new Label();
            this.cmbPipeLocation = new ComboBox();
            this.label2 = new Label();
            this.cmbPipeCategory = new ComboBox();
            this.label1 = new Label();
            this.cmbPipeFeatures = new ComboBox();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbPipeFeatures);
            this.gbProperty.Controls.Add(this.cmbLayStyle);
            this.gbProperty.Controls.Add(this.label6);
            this.gbProperty.Controls.Add(this.label5);
            this.gbProperty.Controls.Add(this.tbSecuritymeasures);
            this.gbProperty.Controls.Add(this.cmbIsLayInTunnel);
            this.gbProperty.Controls.Add(this.label4);
            this.gbProperty.Controls.Add(this.label3);
            this.gbProperty.Controls.Add(this.cmbMedium);
            this.gbProperty.Controls.Add(this.label8);
            this.gbProperty.Controls.Add(this.cmbPipeType);
            this.gbProperty.Controls.Add(this.label7);
            this.gbProperty.Controls.Add(this.cmbPipeLocation);
            this.gbProperty.Controls.Add(this.label2);
            this.gbProperty.Controls.Add(this.cmbPipeCategory);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Location = new Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new Size(280, 270);
            this.gbProperty.TabIndex = 5;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // cmbLayStyle
            // 
            this.cmbLayStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLayStyle.FormattingEnabled = true;
            this.cmbLayStyle.Location = new Point(126, 147);
            this.cmbLayStyle.Name = "cmbLayStyle";
            this.cmbLayStyle.Size = new Size(148, 20);
            this.cmbLayStyle.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(46, 150);
            this.label6.Name = "label6";
            this.label6.Size = new Size(65, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "敷设方式：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(46, 181);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "管道功能：";
            // 
            // tbSecuritymeasures
            // 
            this.tbSecuritymeasures.Location = new Point(126, 209);
            this.tbSecuritymeasures.Name = "tbSecuritymeasures";
            this.tbSecuritymeasures.Size = new Size(148, 21);
            this.tbSecuritymeasures.TabIndex = 6;
            // 
            // cmbIsLayInTunnel
            // 
            this.cmbIsLayInTunnel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIsLayInTunnel.FormattingEnabled = true;
            this.cmbIsLayInTunnel.Location = new Point(126, 240);
            this.cmbIsLayInTunnel.Name = "cmbIsLayInTunnel";
            this.cmbIsLayInTunnel.Size = new Size(148, 20);
            this.cmbIsLayInTunnel.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(22, 212);
            this.label4.Name = "label4";
            this.label4.Size = new Size(89, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "安全防护措施：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 243);
            this.label3.Name = "label3";
            this.label3.Size = new Size(101, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "是否为入廊管线：";
            // 
            // cmbMedium
            // 
            this.cmbMedium.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMedium.FormattingEnabled = true;
            this.cmbMedium.Location = new Point(126, 116);
            this.cmbMedium.Name = "cmbMedium";
            this.cmbMedium.Size = new Size(148, 20);
            this.cmbMedium.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(46, 119);
            this.label8.Name = "label8";
            this.label8.Size = new Size(65, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "输送介质：";
            // 
            // cmbPipeType
            // 
            this.cmbPipeType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPipeType.FormattingEnabled = true;
            this.cmbPipeType.Location = new Point(126, 54);
            this.cmbPipeType.Name = "cmbPipeType";
            this.cmbPipeType.Size = new Size(148, 20);
            this.cmbPipeType.TabIndex = 3;
            this.cmbPipeType.SelectedIndexChanged += new EventHandler(this.CmbPipeType_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(46, 57);
            this.label7.Name = "label7";
            this.label7.Size = new Size(65, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "管道类型：";
            // 
            // cmbPipeLocation
            // 
            this.cmbPipeLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPipeLocation.FormattingEnabled = true;
            this.cmbPipeLocation.Location = new Point(126, 85);
            this.cmbPipeLocation.Name = "cmbPipeLocation";
            this.cmbPipeLocation.Size = new Size(148, 20);
            this.cmbPipeLocation.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(46, 88);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "管道位置：";
            // 
            // cmbPipeCategory
            // 
            this.cmbPipeCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPipeCategory.FormattingEnabled = true;
            this.cmbPipeCategory.Location = new Point(126, 23);
            this.cmbPipeCategory.Name = "cmbPipeCategory";
            this.cmbPipeCategory.Size = new Size(148, 20);
            this.cmbPipeCategory.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(46, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "管道类别：";
            // 
            // cmbPipeFeatures
            // 
            this.cmbPipeFeatures.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPipeFeatures.FormattingEnabled = true;
            this.cmbPipeFeatures.Location = new Point(126, 178);
            this.cmbPipeFeatures.Name = "cmbPipeFeatures";
            this.cmbPipeFeatures.Size = new Size(148, 20);
            this.cmbPipeFeatures.TabIndex = 10;
            // 
            // HeatPipePropertyUC
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "HeatPipePropertyUC";
            this.Size = new Size(300, 280);
            this.Load += new EventHandler(this.HeatPipePropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
