namespace Belrovik.UI.TagUC
{
    partial class TunnelVeringUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbElevation = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTunnelName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbElevation);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbTunnelName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(2, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 93);
            this.groupBox1.TabIndex = 53;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "属性设置";
            // 
            // tbElevation
            // 
            this.tbElevation.Efficacious = -1;
            this.tbElevation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tbElevation.IsEmpty = true;
            this.tbElevation.IsInputMinus = true;
            this.tbElevation.IsInputPlus = false;
            this.tbElevation.IsInt = default(WelviVio.Controls.NumberType);
            this.tbElevation.IsNumber = default(WelviVio.Controls.InputSelection);
            this.tbElevation.IsPositive = default(WelviVio.Controls.SymbolSelect);
            this.tbElevation.IsRecord = false;
            this.tbElevation.IsRemoveZero = false;
            this.tbElevation.Location = new System.Drawing.Point(123, 58);
            this.tbElevation.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbElevation.Name = "tbElevation";
            this.tbElevation.Prefix = null;
            this.tbElevation.Size = new System.Drawing.Size(137, 21);
            this.tbElevation.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "高程(m)：";
            // 
            // tbTunnelName
            // 
            this.tbTunnelName.Location = new System.Drawing.Point(123, 29);
            this.tbTunnelName.Name = "tbTunnelName";
            this.tbTunnelName.ReadOnly = true;
            this.tbTunnelName.Size = new System.Drawing.Size(137, 21);
            this.tbTunnelName.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "隧道名称：";
            // 
            // TunnelVeringUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "TunnelVeringUC";
            this.Size = new System.Drawing.Size(272, 106);
            this.Load += new System.EventHandler(this.TunnelVeringUC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbTunnelName;
        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox tbElevation;
        private System.Windows.Forms.Label label2;
    }
}
