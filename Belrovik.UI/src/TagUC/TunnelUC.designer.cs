using System.Windows.Forms;

namespace Belrovik.UI.TagUC
{
    partial class TunnelUC
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbStartNum = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbTunnelName = new System.Windows.Forms.TextBox();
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

            this.groupBox1.Controls.Add(this.tbStartNum);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbTunnelName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbBdmWidth);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbEndNum);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbRoadName);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(2, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 175);
            this.groupBox1.TabIndex = 52;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "属性设置";
            // 
            // tbStartNum
            // 
            this.tbStartNum.Efficacious = -1;
            this.tbStartNum.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbStartNum.IsEmpty = false;
            this.tbStartNum.IsInputMinus = true;
            this.tbStartNum.IsInputPlus = false;
            this.tbStartNum.IsInt = WelviVio.Controls.NumberType.Double;
            this.tbStartNum.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbStartNum.IsPositive = WelviVio.Controls.SymbolSelect.Default;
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
            // tbTunnelName
            // 
            this.tbTunnelName.Location = new System.Drawing.Point(138, 50);
            this.tbTunnelName.Name = "tbTunnelName";
            this.tbTunnelName.ReadOnly = true;
            this.tbTunnelName.Size = new System.Drawing.Size(122, 21);
            this.tbTunnelName.TabIndex = 28;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 27;
            this.label2.Text = "隧道名称：";
            // 
            // tbBdmWidth
            // 
            this.tbBdmWidth.Efficacious = -1;
            this.tbBdmWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbBdmWidth.IsEmpty = false;
            this.tbBdmWidth.IsInputMinus = true;
            this.tbBdmWidth.IsInputPlus = false;
            this.tbBdmWidth.IsInt = WelviVio.Controls.NumberType.Double;
            this.tbBdmWidth.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbBdmWidth.IsPositive = WelviVio.Controls.SymbolSelect.Default;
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
            this.tbEndNum.IsInt = WelviVio.Controls.NumberType.Double;
            this.tbEndNum.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbEndNum.IsPositive = WelviVio.Controls.SymbolSelect.Default;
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
            // TunnelUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "TunnelUC";
            this.Size = new System.Drawing.Size(272, 186);
            this.Load += new System.EventHandler(this.TunnelUC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
