/*
 * Edits a gas pipeline's attributes as a string dictionary, shown in four drop-down lists and two
 * text boxes. On Load, the drop-down handlers are attached, each list is filled from settingXml by
 * pipeSystemName and a key, and any saved ValuePairs are pushed back into the controls. GetUIData
 * works the other way: it rebuilds ValuePairs from the current selections and text under the same
 * six keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// 燃气管线属性
    /// </summary>
    public class GasPipePropertyUC : PipingPropertyUC
    {
        #region #######################控件#######################
        private HYGroupBoxBlackSide gbProperty;
        /// <summary>
        /// 压力等级
        /// </summary>
        private HYTextBox tbPressClass;
        private Label label5;
        private TextBox tbSecuritymeasures;
        /// <summary>
        /// 是否为入廊管线
        /// </summary>
        private ComboBox cmbIsLayInTunnel;
        private Label label4;
        private Label label3;
        /// <summary>
        /// 管道位置
        /// </summary>
        private ComboBox cmbPipeLocation;
        private Label label2;
        /// <summary>
        /// 管道类别
        /// </summary>
        private ComboBox cmbPipeCategory;
        private Label label1;
        /// <summary>
        /// 管道类型
        /// </summary>
        private ComboBox cmbPipeTypes;
        private Label label_guandaoleixing;
        #endregion

        private IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GasPipePropertyUC() : base()
        {
            // Each constructor only builds the controls; filling them and restoring ValuePairs
            // wait for the Load event.
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        public GasPipePropertyUC(string name) : base(name)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="keyValuePairs">键值对</param>
        public GasPipePropertyUC(string name, Dictionary<string, string> keyValuePairs) : base(name, keyValuePairs)
        {
            InitializeComponent();
        }


        private void GasPipePropertyUC_Load(object sender, EventArgs e)
        {
            cmbPipeCategory.DropDown += Cmb_DropDown;
            cmbPipeTypes.DropDown += Cmb_DropDown;
            cmbPipeLocation.DropDown += Cmb_DropDown;
            cmbIsLayInTunnel.DropDown += Cmb_DropDown;

            // The lists are bound before any saved value is applied, so SetValue works on
            // populated controls.
            InitUIData();

            // Restoring needs all six keys, because the dictionary indexer throws
            // KeyNotFoundException for a missing one. A null or empty ValuePairs leaves each list
            // as bound.
            if (ValuePairs != null && ValuePairs.Count > 0)
            {
                SetValue(ValuePairs["管道类别"], cmbPipeCategory);
                SetValue(ValuePairs["管道类型"], cmbPipeTypes);
                SetValue(ValuePairs["压力等级"], tbPressClass);
                SetValue(ValuePairs["管道位置"], cmbPipeLocation);
                SetValue(ValuePairs["是否为入廊管线"], cmbIsLayInTunnel);
                SetValue(ValuePairs["安全防护措施"], tbSecuritymeasures);
            }
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        private void InitUIData()
        {
            // Each list's items come from settingXml under the current pipeSystemName; the key
            // passed here is the same key used in ValuePairs.
            cmbPipeCategory.DataSource = settingXml.GetData(pipeSystemName, "管道类别");
            cmbPipeLocation.DataSource = settingXml.GetData(pipeSystemName, "管道位置");
            cmbIsLayInTunnel.DataSource = settingXml.GetData(pipeSystemName, "是否为入廊管线");
            cmbPipeTypes.DataSource = settingXml.GetData(pipeSystemName, "管道类型");
        }

        /// <summary>
        /// 获取UI界面数据
        /// </summary>
        public override void GetUIData()
        {
            // Replaces ValuePairs with a new dictionary whose keys match those Load reads, so the
            // values round-trip. Each combo box needs a selection, since ToString on a null
            // SelectedItem throws.
            ValuePairs = new Dictionary<string, string>
            {
                {"管道类别",cmbPipeCategory.SelectedItem.ToString() },
                {"管道类型",cmbPipeTypes.SelectedItem.ToString() },
                {"压力等级",tbPressClass.Text },
                {"管道位置",cmbPipeLocation.SelectedItem.ToString() },
                {"是否为入廊管线",cmbIsLayInTunnel.SelectedItem.ToString() },
                {"安全防护措施",tbSecuritymeasures.Text }
            };
        }

        /// <summary>
        /// Disposes the components container when disposing, then lets the base class dispose the
        /// rest.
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
        /// Builds every control inside gbProperty. The combo boxes use DropDownList, so only listed
        /// items can be chosen, tbPressClass starts at "0" with NumberType.Double and
        /// SymbolSelect.Positive, and the Load handler is hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbProperty = new HYGroupBoxBlackSide();
            this.tbPressClass = new HYTextBox();
            this.label5 = new Label();
            this.tbSecuritymeasures = new TextBox();
            this.cmbIsLayInTunnel = new ComboBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.cmbPipeLocation = new ComboBox();
            this.label2 = new Label();
            this.cmbPipeCategory = new ComboBox();
            this.label1 = new Label();
            this.cmbPipeTypes = new ComboBox();
            this.label_guandaoleixing = new Label();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbPipeTypes);
            this.gbProperty.Controls.Add(this.label_guandaoleixing);
            this.gbProperty.Controls.Add(this.tbPressClass);
            this.gbProperty.Controls.Add(this.label5);
            this.gbProperty.Controls.Add(this.tbSecuritymeasures);
            this.gbProperty.Controls.Add(this.cmbIsLayInTunnel);
            this.gbProperty.Controls.Add(this.label4);
            this.gbProperty.Controls.Add(this.label3);
            this.gbProperty.Controls.Add(this.cmbPipeLocation);
            this.gbProperty.Controls.Add(this.label2);
            this.gbProperty.Controls.Add(this.cmbPipeCategory);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Location = new Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new Size(280, 221);
            this.gbProperty.TabIndex = 2;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // tbPressClass
            // 
            this.tbPressClass.Efficacious = -1;
            this.tbPressClass.ImeMode = ImeMode.Disable;
            this.tbPressClass.IsEmpty = true;
            this.tbPressClass.IsInputMinus = false;
            this.tbPressClass.IsInputPlus = false;
            this.tbPressClass.IsInt = NumberType.Double;
            this.tbPressClass.IsNumber = InputSelection.Yes;
            this.tbPressClass.IsPositive = SymbolSelect.Positive;
            this.tbPressClass.IsRecord = false;
            this.tbPressClass.IsRemoveZero = false;
            this.tbPressClass.Location = new Point(126, 115);
            this.tbPressClass.MostValue = new MostValue(0d, 0d);
            this.tbPressClass.Name = "tbPressClass";
            this.tbPressClass.Prefix = "";
            this.tbPressClass.Size = new Size(148, 21);
            this.tbPressClass.TabIndex = 8;
            this.tbPressClass.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(46, 118);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "压力等级：";
            // 
            // tbSecuritymeasures
            // 
            this.tbSecuritymeasures.Location = new Point(126, 187);
            this.tbSecuritymeasures.Name = "tbSecuritymeasures";
            this.tbSecuritymeasures.Size = new Size(148, 21);
            this.tbSecuritymeasures.TabIndex = 6;
            // 
            // cmbIsLayInTunnel
            // 
            this.cmbIsLayInTunnel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIsLayInTunnel.FormattingEnabled = true;
            this.cmbIsLayInTunnel.Location = new Point(126, 151);
            this.cmbIsLayInTunnel.Name = "cmbIsLayInTunnel";
            this.cmbIsLayInTunnel.Size = new Size(148, 20);
            this.cmbIsLayInTunnel.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(22, 190);
            this.label4.Name = "label4";
            this.label4.Size = new Size(89, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "安全防护措施：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 154);
            this.label3.Name = "label3";
            this.label3.Size = new Size(101, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "是否为入廊管线：";
            // 
            // cmbPipeLocation
            // 
            this.cmbPipeLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPipeLocation.FormattingEnabled = true;
            this.cmbPipeLocation.Location = new Point(126, 79);
            this.cmbPipeLocation.Name = "cmbPipeLocation";
            this.cmbPipeLocation.Size = new Size(148, 20);
            this.cmbPipeLocation.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(46, 82);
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
            // cmbPipeTypes
            // 
            this.cmbPipeTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPipeTypes.FormattingEnabled = true;
            this.cmbPipeTypes.Location = new Point(126, 51);
            this.cmbPipeTypes.Name = "cmbPipeTypes";
            this.cmbPipeTypes.Size = new Size(148, 20);
            this.cmbPipeTypes.TabIndex = 10;
            // 
            // label_guandaoleixing
            // 
            this.label_guandaoleixing.AutoSize = true;
            this.label_guandaoleixing.Location = new Point(46, 54);
            this.label_guandaoleixing.Name = "label_guandaoleixing";
            this.label_guandaoleixing.Size = new Size(65, 12);
            this.label_guandaoleixing.TabIndex = 9;
            this.label_guandaoleixing.Text = "管道类型：";
            // 
            // GasPipePropertyUC
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "GasPipePropertyUC";
            this.Size = new Size(300, 229);
            this.Load += new EventHandler(this.GasPipePropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
