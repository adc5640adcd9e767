/*
 * A WinForms property panel for one pipe system: the user picks four pipe attributes from
 * drop-down lists and types one free-text field. On Load it fills each list from settingXml for
 * pipeSystemName, then selects any values already held in ValuePairs. GetUIData reads the controls
 * back into a new ValuePairs under the same five keys, and those are the keys Load reads, so a
 * saved dictionary can be shown again.
 */
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    public class CivilPipes2PropertyUC : PipingPropertyUC
    {
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbProperty;
        private TextBox tbSecuritymeasures;
        private ComboBox cmbIsLayInTunnel;
        private Label label4;
        private Label label3;
        private ComboBox cmbPipeLocation;
        private Label label2;
        private ComboBox cmbPipeCategory;
        private Label label1;
        private ComboBox cmbPipeTypes;
        private Label label5;

        public CivilPipes2PropertyUC()
        {
            InitializeComponent();
        }
        public CivilPipes2PropertyUC(string name) : base(name)
        {
            InitializeComponent();

        }
        public CivilPipes2PropertyUC(string name, Dictionary<string, string> keyValuePairs) : base(name, keyValuePairs)
        {
            InitializeComponent();

        }

        private void CivilPipes2PropertyUC_Load(object sender, EventArgs e)
        {
            // All four lists share the base class's Cmb_DropDown handler, and they are hooked up
            // when the panel loads rather than when it is constructed.
            cmbPipeCategory.DropDown += Cmb_DropDown;
            cmbPipeTypes.DropDown += Cmb_DropDown;
            cmbPipeLocation.DropDown += Cmb_DropDown;
            cmbIsLayInTunnel.DropDown += Cmb_DropDown;
            // The lists are bound before the stored values are applied, so SetValue works on combo
            // boxes that already hold their items.
            InitUIData();
            // Each of the five keys is read by direct lookup, so a non-empty ValuePairs must
            // contain all of them; the keys are the label texts without the colon.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], cmbPipeTypes);
                SetValue(ValuePairs["管道位置"], cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], tbSecuritymeasures);
            }
        }

        private void InitUIData()
        {
            // Each list is fetched under the same key string that ValuePairs uses, so the offered
            // items and the stored values line up.
            cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            cmbPipeTypes.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
        }

        public override void GetUIData()
        {
            // Builds a new dictionary on every call instead of updating the old one. Every combo
            // box must have a selected item, because calling ToString() on a null SelectedItem
            // throws; the text box may be empty.
            ValuePairs = new Dictionary<string, string>()
            {
                    {"管道类别", cmbPipeCategory.SelectedItem.ToString() },
                    { "管道类型", cmbPipeTypes.SelectedItem.ToString() },
                    {"管道位置", cmbPipeLocation.SelectedItem.ToString() },
                    {"是否为入廊管线", cmbIsLayInTunnel.SelectedItem.ToString() },
                    {"安全防护措施", tbSecuritymeasures.Text }
            };
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gbProperty = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tbSecuritymeasures = new System.Windows.Forms.TextBox();
            this.cmbIsLayInTunnel = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPipeLocation = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPipeCategory = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbPipeTypes = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbPipeTypes);
            this.gbProperty.Controls.Add(this.label5);
            this.gbProperty.Controls.Add(this.tbSecuritymeasures);
            this.gbProperty.Controls.Add(this.cmbIsLayInTunnel);
            this.gbProperty.Controls.Add(this.label4);
            this.gbProperty.Controls.Add(this.label3);
            this.gbProperty.Controls.Add(this.cmbPipeLocation);
            this.gbProperty.Controls.Add(this.label2);
            this.gbProperty.Controls.Add(this.cmbPipeCategory);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Location = new System.Drawing.Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new System.Drawing.Size(280, 200);
            this.gbProperty.TabIndex = 1;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // tbSecuritymeasures
            // 
            this.tbSecuritymeasures.Location = new System.Drawing.Point(126, 167);
            this.tbSecuritymeasures.Name = "tbSecuritymeasures";
            this.tbSecuritymeasures.Size = new System.Drawing.Size(148, 21);
            this.tbSecuritymeasures.TabIndex = 6;
            // 
            // cmbIsLayInTunnel
            // 
            this.cmbIsLayInTunnel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsLayInTunnel.FormattingEnabled = true;
            this.cmbIsLayInTunnel.Location = new System.Drawing.Point(126, 131);
            this.cmbIsLayInTunnel.Name = "cmbIsLayInTunnel";
            this.cmbIsLayInTunnel.Size = new System.Drawing.Size(148, 20);
            this.cmbIsLayInTunnel.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 170);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "安全防护措施：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 134);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "是否为入廊管线：";
            // 
            // cmbPipeLocation
            // 
            this.cmbPipeLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeLocation.FormattingEnabled = true;
            this.cmbPipeLocation.Location = new System.Drawing.Point(126, 95);
            this.cmbPipeLocation.Name = "cmbPipeLocation";
            this.cmbPipeLocation.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeLocation.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "管道位置：";
            // 
            // cmbPipeCategory
            // 
            this.cmbPipeCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeCategory.FormattingEnabled = true;
            this.cmbPipeCategory.Location = new System.Drawing.Point(126, 23);
            this.cmbPipeCategory.Name = "cmbPipeCategory";
            this.cmbPipeCategory.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeCategory.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "管道类别：";
            // 
            // cmbPipeTypes
            // 
            this.cmbPipeTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeTypes.FormattingEnabled = true;
            this.cmbPipeTypes.Location = new System.Drawing.Point(126, 59);
            this.cmbPipeTypes.Name = "cmbPipeTypes";
            this.cmbPipeTypes.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeTypes.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(46, 62);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "管道类型：";
            // 
            // CivilPipes2PropertyUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "CivilPipes2PropertyUC";
            this.Size = new System.Drawing.Size(300, 210);
            this.Load += new System.EventHandler(this.CivilPipes2PropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion


    }
}
