/*
 * A WinForms property panel like the civil-pipes one, but with one more drop-down for the laying
 * method, so it handles six values: five chosen from lists and one free-text field. On Load it
 * hooks the shared drop-down handler, binds each list from settingXml for pipeSystemName, then
 * selects any values already in ValuePairs. GetUIData writes the controls back into a new
 * ValuePairs under the same six keys, and those are the keys Load later reads.
 */
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    public class GongyePipesPropertyUC : PipingPropertyUC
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
        private Label label_guandaoleixing;
        private ComboBox cmbLayStyle;
        private Label label6;

        public GongyePipesPropertyUC()
        {
            InitializeComponent();
        }
        public GongyePipesPropertyUC(string name) : base(name)
        {
            InitializeComponent();

        }
        public GongyePipesPropertyUC(string name, Dictionary<string, string> keyValuePairs) : base(name, keyValuePairs)
        {
            InitializeComponent();

        }

        private void GongyePipesPropertyUC_Load(object sender, EventArgs e)
        {
            cmbPipeCategory.DropDown += Cmb_DropDown;
            cmbPipeTypes.DropDown += Cmb_DropDown;
            cmbPipeLocation.DropDown += Cmb_DropDown;
            cmbIsLayInTunnel.DropDown += Cmb_DropDown;
            // cmbLayStyle is the extra list, and it gets the same shared handler as the other
            // four.
            cmbLayStyle.DropDown += Cmb_DropDown;
            InitUIData();
            // All six keys are read by direct lookup, so a stored dictionary must hold every one
            // of them, including the laying-method key.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], cmbPipeTypes);
                SetValue(ValuePairs["管道位置"], cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], tbSecuritymeasures);
                SetValue(ValuePairs["敷设方式"], cmbLayStyle);
            }
        }

        /// <summary>
        /// The keys are listed here in a different order than in Load. This does no harm, because
        /// lookups are by key. Every combo box needs a selection, or ToString() on a null
        /// SelectedItem throws.
        /// </summary>
        public override void GetUIData()
        {
            ValuePairs = new Dictionary<string, string>()
            {
                    {"管道类别", cmbPipeCategory.SelectedItem.ToString() },
                    { "管道类型", cmbPipeTypes.SelectedItem.ToString() },
                    {"管道位置", cmbPipeLocation.SelectedItem.ToString() },
                    {"敷设方式", cmbLayStyle.SelectedItem.ToString() },
                    {"是否为入廊管线", cmbIsLayInTunnel.SelectedItem.ToString() },
                    {"安全防护措施", tbSecuritymeasures.Text }
            };
        }

        /// <summary>
        /// Must run before the SetValue calls in Load. Each list comes from the settings under the
        /// same key the dictionary uses.
        /// </summary>
        private void InitUIData()
        {
            cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            cmbPipeTypes.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
            cmbLayStyle.DataSource = settingXml.GetData(pipeSystemName, "敷设方式");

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
            this.cmbPipeTypes = new System.Windows.Forms.ComboBox();
            this.label_guandaoleixing = new System.Windows.Forms.Label();
            this.tbSecuritymeasures = new System.Windows.Forms.TextBox();
            this.cmbIsLayInTunnel = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPipeLocation = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPipeCategory = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbLayStyle = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbLayStyle);
            this.gbProperty.Controls.Add(this.label6);
            this.gbProperty.Controls.Add(this.cmbPipeTypes);
            this.gbProperty.Controls.Add(this.label_guandaoleixing);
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
            this.gbProperty.Size = new System.Drawing.Size(280, 230);
            this.gbProperty.TabIndex = 0;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // cmbPipeTypes
            // 
            this.cmbPipeTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeTypes.FormattingEnabled = true;
            this.cmbPipeTypes.Location = new System.Drawing.Point(125, 55);
            this.cmbPipeTypes.Name = "cmbPipeTypes";
            this.cmbPipeTypes.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeTypes.TabIndex = 10;
            // 
            // label_guandaoleixing
            // 
            this.label_guandaoleixing.AutoSize = true;
            this.label_guandaoleixing.Location = new System.Drawing.Point(45, 58);
            this.label_guandaoleixing.Name = "label_guandaoleixing";
            this.label_guandaoleixing.Size = new System.Drawing.Size(65, 12);
            this.label_guandaoleixing.TabIndex = 9;
            this.label_guandaoleixing.Text = "管道类型：";
            // 
            // tbSecuritymeasures
            // 
            this.tbSecuritymeasures.Location = new System.Drawing.Point(126, 184);
            this.tbSecuritymeasures.Name = "tbSecuritymeasures";
            this.tbSecuritymeasures.Size = new System.Drawing.Size(148, 21);
            this.tbSecuritymeasures.TabIndex = 6;
            // 
            // cmbIsLayInTunnel
            // 
            this.cmbIsLayInTunnel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsLayInTunnel.FormattingEnabled = true;
            this.cmbIsLayInTunnel.Location = new System.Drawing.Point(126, 149);
            this.cmbIsLayInTunnel.Name = "cmbIsLayInTunnel";
            this.cmbIsLayInTunnel.Size = new System.Drawing.Size(148, 20);
            this.cmbIsLayInTunnel.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 187);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "安全防护措施：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 152);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "是否为入廊管线：";
            // 
            // cmbPipeLocation
            // 
            this.cmbPipeLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeLocation.FormattingEnabled = true;
            this.cmbPipeLocation.Location = new System.Drawing.Point(126, 84);
            this.cmbPipeLocation.Name = "cmbPipeLocation";
            this.cmbPipeLocation.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeLocation.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 87);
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
            // cmbLayStyle
            // 
            this.cmbLayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLayStyle.FormattingEnabled = true;
            this.cmbLayStyle.Location = new System.Drawing.Point(126, 112);
            this.cmbLayStyle.Name = "cmbLayStyle";
            this.cmbLayStyle.Size = new System.Drawing.Size(148, 20);
            this.cmbLayStyle.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(46, 119);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 11;
            this.label6.Text = "敷设方式：";
            // 
            // GongyePipesPropertyUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "GongyePipesPropertyUC";
            this.Size = new System.Drawing.Size(300, 242);
            this.Load += new System.EventHandler(this.GongyePipesPropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
