namespace Belrovik.UI.TagUC
{
    partial class HandongFreeHeightUC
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
            this.tbElevation = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTunnelName = new System.Windows.Forms.TextBox();
            this.lbname = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbElevation);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbTunnelName);
            this.groupBox1.Controls.Add(this.lbname);
            this.groupBox1.Location = new System.Drawing.Point(2, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 93);
            this.groupBox1.TabIndex = 54;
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
            this.tbElevation.IsInt = WelviVio.Controls.NumberType.CAD;
            this.tbElevation.IsNumber = WelviVio.Controls.InputSelection.Character;
            this.tbElevation.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.tbElevation.IsRecord = false;
            this.tbElevation.IsRemoveZero = false;
            this.tbElevation.Location = new System.Drawing.Point(123, 58);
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
            // lbname
            // 
            this.lbname.AutoSize = true;
            this.lbname.Location = new System.Drawing.Point(8, 32);
            this.lbname.Name = "lbname";
            this.lbname.Size = new System.Drawing.Size(65, 12);
            this.lbname.TabIndex = 13;
            this.lbname.Text = "涵洞名称：";
            // 
            // HandongFreeHeightUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "HandongFreeHeightUC";
            this.Size = new System.Drawing.Size(272, 92);
            this.Load += new System.EventHandler(this.HandongFreeHeightUC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private WelviVio.Controls.HYTextBox tbElevation;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTunnelName;
        private System.Windows.Forms.Label lbname;
    }
}
