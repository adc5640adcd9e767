namespace Belrovik.UI.TagUC
{
    partial class CityRoadImportRoad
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbRoadSectionlanesNum = new WelviVio.Controls.HYTextBox();
            this.tblanesNum = new WelviVio.Controls.HYTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbjkdLength = new WelviVio.Controls.HYTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbzkdLength = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tblaneWidth = new WelviVio.Controls.HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbGuanLianId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbRoadName = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbRoadSectionlanesNum);
            this.groupBox1.Controls.Add(this.tblanesNum);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbjkdLength);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbzkdLength);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tblaneWidth);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbGuanLianId);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbRoadName);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(2, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 241);
            this.groupBox1.TabIndex = 50;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "属性设置";
            // 
            // tbRoadSectionlanesNum
            // 
            this.tbRoadSectionlanesNum.Efficacious = -1;
            this.tbRoadSectionlanesNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbRoadSectionlanesNum.IsEmpty = true;
            this.tbRoadSectionlanesNum.IsInputMinus = true;
            this.tbRoadSectionlanesNum.IsInputPlus = false;
            this.tbRoadSectionlanesNum.IsInt = WelviVio.Controls.NumberType.整数_负;
            this.tbRoadSectionlanesNum.IsNumber = WelviVio.Controls.InputSelection.数值;
            this.tbRoadSectionlanesNum.IsPositive = WelviVio.Controls.SymbolSelect.无;
            this.tbRoadSectionlanesNum.IsRecord = false;
            this.tbRoadSectionlanesNum.IsRemoveZero = false;
            this.tbRoadSectionlanesNum.Location = new System.Drawing.Point(123, 78);
            this.tbRoadSectionlanesNum.Name = "tbRoadSectionlanesNum";
            this.tbRoadSectionlanesNum.Prefix = "";
            this.tbRoadSectionlanesNum.Size = new System.Drawing.Size(137, 21);
            this.tbRoadSectionlanesNum.TabIndex = 26;
            // 
            // tblanesNum
            // 
            this.tblanesNum.Efficacious = -1;
            this.tblanesNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tblanesNum.IsEmpty = true;
            this.tblanesNum.IsInputMinus = true;
            this.tblanesNum.IsInputPlus = false;
            this.tblanesNum.IsInt = WelviVio.Controls.NumberType.整数_负;
            this.tblanesNum.IsNumber = WelviVio.Controls.InputSelection.数值;
            this.tblanesNum.IsPositive = WelviVio.Controls.SymbolSelect.无;
            this.tblanesNum.IsRecord = false;
            this.tblanesNum.IsRemoveZero = false;
            this.tblanesNum.Location = new System.Drawing.Point(123, 107);
            this.tblanesNum.Name = "tblanesNum";
            this.tblanesNum.Prefix = "";
            this.tblanesNum.Size = new System.Drawing.Size(137, 21);
            this.tblanesNum.TabIndex = 26;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 12);
            this.label6.TabIndex = 25;
            this.label6.Text = "路段车道数：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 110);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 25;
            this.label1.Text = "车道数：";
            // 
            // tbjkdLength
            // 
            this.tbjkdLength.Efficacious = -1;
            this.tbjkdLength.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbjkdLength.IsEmpty = false;
            this.tbjkdLength.IsInputMinus = true;
            this.tbjkdLength.IsInputPlus = false;
            this.tbjkdLength.IsInt = WelviVio.Controls.NumberType.小数_负;
            this.tbjkdLength.IsNumber = WelviVio.Controls.InputSelection.数值;
            this.tbjkdLength.IsPositive = WelviVio.Controls.SymbolSelect.无;
            this.tbjkdLength.IsRecord = false;
            this.tbjkdLength.IsRemoveZero = false;
            this.tbjkdLength.Location = new System.Drawing.Point(123, 201);
            this.tbjkdLength.Name = "tbjkdLength";
            this.tbjkdLength.Prefix = "";
            this.tbjkdLength.Size = new System.Drawing.Size(137, 21);
            this.tbjkdLength.TabIndex = 24;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 204);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 12);
            this.label5.TabIndex = 23;
            this.label5.Text = "渐变段长度(m)：";
            // 
            // tbzkdLength
            // 
            this.tbzkdLength.Efficacious = -1;
            this.tbzkdLength.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbzkdLength.IsEmpty = false;
            this.tbzkdLength.IsInputMinus = true;
            this.tbzkdLength.IsInputPlus = false;
            this.tbzkdLength.IsInt = WelviVio.Controls.NumberType.小数_负;
            this.tbzkdLength.IsNumber = WelviVio.Controls.InputSelection.数值;
            this.tbzkdLength.IsPositive = WelviVio.Controls.SymbolSelect.无;
            this.tbzkdLength.IsRecord = false;
            this.tbzkdLength.IsRemoveZero = false;
            this.tbzkdLength.Location = new System.Drawing.Point(123, 170);
            this.tbzkdLength.Name = "tbzkdLength";
            this.tbzkdLength.Prefix = "";
            this.tbzkdLength.Size = new System.Drawing.Size(137, 21);
            this.tbzkdLength.TabIndex = 22;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 173);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 12);
            this.label4.TabIndex = 21;
            this.label4.Text = "展宽段长度(m)：";
            // 
            // tblaneWidth
            // 
            this.tblaneWidth.Efficacious = -1;
            this.tblaneWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tblaneWidth.IsEmpty = false;
            this.tblaneWidth.IsInputMinus = true;
            this.tblaneWidth.IsInputPlus = false;
            this.tblaneWidth.IsInt = WelviVio.Controls.NumberType.小数_负;
            this.tblaneWidth.IsNumber = WelviVio.Controls.InputSelection.数值;
            this.tblaneWidth.IsPositive = WelviVio.Controls.SymbolSelect.无;
            this.tblaneWidth.IsRecord = false;
            this.tblaneWidth.IsRemoveZero = false;
            this.tblaneWidth.Location = new System.Drawing.Point(123, 139);
            this.tblaneWidth.Name = "tblaneWidth";
            this.tblaneWidth.Prefix = "";
            this.tblaneWidth.Size = new System.Drawing.Size(137, 21);
            this.tblaneWidth.TabIndex = 20;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 142);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "车道宽度：";
            // 
            // tbGuanLianId
            // 
            this.tbGuanLianId.Location = new System.Drawing.Point(123, 50);
            this.tbGuanLianId.Name = "tbGuanLianId";
            this.tbGuanLianId.ReadOnly = true;
            this.tbGuanLianId.Size = new System.Drawing.Size(137, 21);
            this.tbGuanLianId.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 15;
            this.label2.Text = "交叉口标记ID：";
            // 
            // cbRoadName
            // 
            this.cbRoadName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoadName.FormattingEnabled = true;
            this.cbRoadName.Location = new System.Drawing.Point(123, 20);
            this.cbRoadName.Name = "cbRoadName";
            this.cbRoadName.Size = new System.Drawing.Size(137, 20);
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
            // CityRoadImportRoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "CityRoadImportRoad";
            this.Size = new System.Drawing.Size(272, 244);
            this.Load += new System.EventHandler(this.CityRoadImportRoad_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbGuanLianId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbRoadName;
        private System.Windows.Forms.Label label13;
        private WelviVio.Controls.HYTextBox tblanesNum;
        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox tbjkdLength;
        private System.Windows.Forms.Label label5;
        private WelviVio.Controls.HYTextBox tbzkdLength;
        private System.Windows.Forms.Label label4;
        private WelviVio.Controls.HYTextBox tblaneWidth;
        private System.Windows.Forms.Label label3;
        private WelviVio.Controls.HYTextBox tbRoadSectionlanesNum;
        private System.Windows.Forms.Label label6;
    }
}
