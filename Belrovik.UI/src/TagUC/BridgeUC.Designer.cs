namespace Belrovik.UI.TagUC
{
    partial class BridgeUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
 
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbWaterLevel = new WelviVio.Controls.HYTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbRiverClass = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbPipeType = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbStartNum = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbBridgeName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbBdmWidth = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbEndNum = new WelviVio.Controls.HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbRoadName = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbWaterLevel);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbRiverClass);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbPipeType);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbStartNum);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbBridgeName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbBdmWidth);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbEndNum);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbRoadName);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(2, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 266);
            this.groupBox1.TabIndex = 51;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "属性设置";
            // 
            // tbWaterLevel
            // 
            this.tbWaterLevel.Efficacious = -1;
            this.tbWaterLevel.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbWaterLevel.IsEmpty = false;
            this.tbWaterLevel.IsInputMinus = true;
            this.tbWaterLevel.IsInputPlus = false;
            this.tbWaterLevel.IsInt = WelviVio.Controls.NumberType.Float;
            this.tbWaterLevel.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbWaterLevel.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.tbWaterLevel.IsRecord = false;
            this.tbWaterLevel.IsRemoveZero = false;
            this.tbWaterLevel.Location = new System.Drawing.Point(138, 234);
            this.tbWaterLevel.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbWaterLevel.Name = "tbWaterLevel";
            this.tbWaterLevel.Prefix = "";
            this.tbWaterLevel.Size = new System.Drawing.Size(122, 21);
            this.tbWaterLevel.TabIndex = 36;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 237);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(131, 12);
            this.label7.TabIndex = 35;
            this.label7.Text = "河道最高通航水位(m)：";
            // 
            // tbRiverClass
            // 
            this.tbRiverClass.Location = new System.Drawing.Point(138, 205);
            this.tbRiverClass.Name = "tbRiverClass";
            this.tbRiverClass.Size = new System.Drawing.Size(122, 21);
            this.tbRiverClass.TabIndex = 34;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 208);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 12);
            this.label6.TabIndex = 33;
            this.label6.Text = "河道通航等级：";
            // 
            // tbPipeType
            // 
            this.tbPipeType.Location = new System.Drawing.Point(138, 174);
            this.tbPipeType.Name = "tbPipeType";
            this.tbPipeType.Size = new System.Drawing.Size(122, 21);
            this.tbPipeType.TabIndex = 32;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 177);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 12);
            this.label5.TabIndex = 31;
            this.label5.Text = "敷设管线种类：";
            // 
            // tbStartNum
            // 
            this.tbStartNum.Efficacious = -1;
            this.tbStartNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbStartNum.IsEmpty = false;
            this.tbStartNum.IsInputMinus = true;
            this.tbStartNum.IsInputPlus = false;
            this.tbStartNum.IsInt = WelviVio.Controls.NumberType.Float;
            this.tbStartNum.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbStartNum.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.tbStartNum.IsRecord = false;
            this.tbStartNum.IsRemoveZero = false;
            this.tbStartNum.Location = new System.Drawing.Point(138, 81);
            this.tbStartNum.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbStartNum.Name = "tbStartNum";
            this.tbStartNum.Prefix = "";
            this.tbStartNum.Size = new System.Drawing.Size(120, 21);
            this.tbStartNum.TabIndex = 30;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 29;
            this.label1.Text = "起点桩号：";
            // 
            // tbBridgeName
            // 
            this.tbBridgeName.Location = new System.Drawing.Point(138, 50);
            this.tbBridgeName.Name = "tbBridgeName";
            this.tbBridgeName.ReadOnly = true;
            this.tbBridgeName.Size = new System.Drawing.Size(122, 21);
            this.tbBridgeName.TabIndex = 28;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 27;
            this.label2.Text = "桥梁名称：";
            // 
            // tbBdmWidth
            // 
            this.tbBdmWidth.Efficacious = -1;
            this.tbBdmWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbBdmWidth.IsEmpty = false;
            this.tbBdmWidth.IsInputMinus = true;
            this.tbBdmWidth.IsInputPlus = false;
            this.tbBdmWidth.IsInt = WelviVio.Controls.NumberType.Float;
            this.tbBdmWidth.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbBdmWidth.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.tbBdmWidth.IsRecord = false;
            this.tbBdmWidth.IsRemoveZero = false;
            this.tbBdmWidth.Location = new System.Drawing.Point(138, 143);
            this.tbBdmWidth.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbBdmWidth.Name = "tbBdmWidth";
            this.tbBdmWidth.Prefix = "";
            this.tbBdmWidth.Size = new System.Drawing.Size(122, 21);
            this.tbBdmWidth.TabIndex = 22;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 146);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 12);
            this.label4.TabIndex = 21;
            this.label4.Text = "标准断面宽(m)：";
            // 
            // tbEndNum
            // 
            this.tbEndNum.Efficacious = -1;
            this.tbEndNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbEndNum.IsEmpty = false;
            this.tbEndNum.IsInputMinus = true;
            this.tbEndNum.IsInputPlus = false;
            this.tbEndNum.IsInt = WelviVio.Controls.NumberType.Float;
            this.tbEndNum.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbEndNum.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.tbEndNum.IsRecord = false;
            this.tbEndNum.IsRemoveZero = false;
            this.tbEndNum.Location = new System.Drawing.Point(138, 112);
            this.tbEndNum.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbEndNum.Name = "tbEndNum";
            this.tbEndNum.Prefix = "";
            this.tbEndNum.Size = new System.Drawing.Size(122, 21);
            this.tbEndNum.TabIndex = 20;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 115);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "终点桩号：";
            // 
            // cbRoadName
            // 
            this.cbRoadName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoadName.FormattingEnabled = true;
            this.cbRoadName.Location = new System.Drawing.Point(138, 20);
            this.cbRoadName.Name = "cbRoadName";
            this.cbRoadName.Size = new System.Drawing.Size(122, 20);
            this.cbRoadName.TabIndex = 12;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 26);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 12);
            this.label13.TabIndex = 11;
            this.label13.Text = "道路名称(编号)：";
            // 
            // BridgeUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "BridgeUC";
            this.Size = new System.Drawing.Size(272, 279);
            this.Load += new System.EventHandler(this.BridgeUC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private WelviVio.Controls.HYTextBox tbBdmWidth;
        private System.Windows.Forms.Label label4;
        private WelviVio.Controls.HYTextBox tbEndNum;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbRoadName;
        private System.Windows.Forms.Label label13;
        private WelviVio.Controls.HYTextBox tbStartNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbBridgeName;
        private System.Windows.Forms.Label label2;
        private WelviVio.Controls.HYTextBox tbWaterLevel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbRiverClass;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbPipeType;
        private System.Windows.Forms.Label label5;
    }
}
