namespace Belrovik.UI.UserControls
{
    public partial class PowerPropertyUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbProperty = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbLayStyle = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbHoleNumber = new WelviVio.Controls.HYTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbSecuritymeasures = new System.Windows.Forms.TextBox();
            this.cmbIsLayInTunnel = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPowerVoltage = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbPipeType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbPipeLocation = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPipeCategory = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbLayStyle);
            this.gbProperty.Controls.Add(this.label6);
            this.gbProperty.Controls.Add(this.tbHoleNumber);
            this.gbProperty.Controls.Add(this.label5);
            this.gbProperty.Controls.Add(this.tbSecuritymeasures);
            this.gbProperty.Controls.Add(this.cmbIsLayInTunnel);
            this.gbProperty.Controls.Add(this.label4);
            this.gbProperty.Controls.Add(this.label3);
            this.gbProperty.Controls.Add(this.cmbPowerVoltage);
            this.gbProperty.Controls.Add(this.label8);
            this.gbProperty.Controls.Add(this.cmbPipeType);
            this.gbProperty.Controls.Add(this.label7);
            this.gbProperty.Controls.Add(this.cmbPipeLocation);
            this.gbProperty.Controls.Add(this.label2);
            this.gbProperty.Controls.Add(this.cmbPipeCategory);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Location = new System.Drawing.Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new System.Drawing.Size(280, 270);
            this.gbProperty.TabIndex = 4;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // cmbLayStyle
            // 
            this.cmbLayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLayStyle.FormattingEnabled = true;
            this.cmbLayStyle.Location = new System.Drawing.Point(126, 179);
            this.cmbLayStyle.Name = "cmbLayStyle";
            this.cmbLayStyle.Size = new System.Drawing.Size(148, 20);
            this.cmbLayStyle.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(46, 186);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "敷设方式：";
            // 
            // tbHoleNumber
            // 
            this.tbHoleNumber.Efficacious = -1;
            this.tbHoleNumber.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbHoleNumber.IsEmpty = true;
            this.tbHoleNumber.IsInputMinus = false;
            this.tbHoleNumber.IsInputPlus = false;
            this.tbHoleNumber.IsInt = WelviVio.Controls.NumberType.整数;
            this.tbHoleNumber.IsNumber = WelviVio.Controls.InputSelection.仅数字;
            this.tbHoleNumber.IsPositive = WelviVio.Controls.SymbolSelect.零与正数;
            this.tbHoleNumber.IsRecord = false;
            this.tbHoleNumber.IsRemoveZero = false;
            this.tbHoleNumber.Location = new System.Drawing.Point(126, 147);
            this.tbHoleNumber.Name = "tbHoleNumber";
            this.tbHoleNumber.Prefix = "";
            this.tbHoleNumber.Size = new System.Drawing.Size(148, 21);
            this.tbHoleNumber.TabIndex = 8;
            this.tbHoleNumber.Text = "1";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(70, 154);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "孔数：";
            // 
            // tbSecuritymeasures
            // 
            this.tbSecuritymeasures.Location = new System.Drawing.Point(126, 210);
            this.tbSecuritymeasures.Name = "tbSecuritymeasures";
            this.tbSecuritymeasures.Size = new System.Drawing.Size(148, 21);
            this.tbSecuritymeasures.TabIndex = 6;
            // 
            // cmbIsLayInTunnel
            // 
            this.cmbIsLayInTunnel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsLayInTunnel.FormattingEnabled = true;
            this.cmbIsLayInTunnel.Location = new System.Drawing.Point(126, 242);
            this.cmbIsLayInTunnel.Name = "cmbIsLayInTunnel";
            this.cmbIsLayInTunnel.Size = new System.Drawing.Size(148, 20);
            this.cmbIsLayInTunnel.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 218);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "安全防护措施：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 250);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "是否为入廊管线：";
            // 
            // cmbPowerVoltage
            // 
            this.cmbPowerVoltage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPowerVoltage.FormattingEnabled = true;
            this.cmbPowerVoltage.Location = new System.Drawing.Point(126, 116);
            this.cmbPowerVoltage.Name = "cmbPowerVoltage";
            this.cmbPowerVoltage.Size = new System.Drawing.Size(148, 20);
            this.cmbPowerVoltage.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(70, 122);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "电压：";
            // 
            // cmbPipeType
            // 
            this.cmbPipeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeType.FormattingEnabled = true;
            this.cmbPipeType.Location = new System.Drawing.Point(126, 54);
            this.cmbPipeType.Name = "cmbPipeType";
            this.cmbPipeType.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeType.TabIndex = 3;
            this.cmbPipeType.SelectedIndexChanged += new System.EventHandler(this.CmbPipeType_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(46, 58);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "管道类型：";
            // 
            // cmbPipeLocation
            // 
            this.cmbPipeLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeLocation.FormattingEnabled = true;
            this.cmbPipeLocation.Location = new System.Drawing.Point(126, 85);
            this.cmbPipeLocation.Name = "cmbPipeLocation";
            this.cmbPipeLocation.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeLocation.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 90);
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
            // PowerPropertyUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "PowerPropertyUC";
            this.Size = new System.Drawing.Size(300, 280);
            this.Load += new System.EventHandler(this.PowerPropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);
        }

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbProperty;
        private System.Windows.Forms.ComboBox cmbLayStyle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbSecuritymeasures;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbIsLayInTunnel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbPowerVoltage;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbPipeType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbPipeLocation;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbPipeCategory;
        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox tbHoleNumber;
        private System.Windows.Forms.Label label5;
    }
}
