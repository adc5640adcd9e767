namespace Belrovik.UI
{
    partial class FormCoordinateConversion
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelX = new System.Windows.Forms.Label();
            this.tbX = new System.Windows.Forms.TextBox();
            this.labelY = new System.Windows.Forms.Label();
            this.tbY = new System.Windows.Forms.TextBox();
            this.labelZ = new System.Windows.Forms.Label();
            this.tbZ = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelX);
            this.groupBox1.Controls.Add(this.tbX);
            this.groupBox1.Controls.Add(this.labelY);
            this.groupBox1.Controls.Add(this.tbY);
            this.groupBox1.Controls.Add(this.labelZ);
            this.groupBox1.Controls.Add(this.tbZ);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(276, 126);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "坐标转换基准点";
            // 
            // labelX
            // 
            this.labelX.AutoSize = true;
            this.labelX.Location = new System.Drawing.Point(16, 30);
            this.labelX.Name = "labelX";
            this.labelX.Size = new System.Drawing.Size(71, 12);
            this.labelX.TabIndex = 0;
            this.labelX.Text = "X坐标(m)：";
            // 
            // tbX
            // 
            this.tbX.Location = new System.Drawing.Point(96, 26);
            this.tbX.Name = "tbX";
            this.tbX.Size = new System.Drawing.Size(162, 21);
            this.tbX.TabIndex = 1;
            this.tbX.Text = "0";
            // 
            // labelY
            // 
            this.labelY.AutoSize = true;
            this.labelY.Location = new System.Drawing.Point(16, 62);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(71, 12);
            this.labelY.TabIndex = 2;
            this.labelY.Text = "Y坐标(m)：";
            // 
            // tbY
            // 
            this.tbY.Location = new System.Drawing.Point(96, 58);
            this.tbY.Name = "tbY";
            this.tbY.Size = new System.Drawing.Size(162, 21);
            this.tbY.TabIndex = 3;
            this.tbY.Text = "0";
            // 
            // labelZ
            // 
            this.labelZ.AutoSize = true;
            this.labelZ.Location = new System.Drawing.Point(16, 94);
            this.labelZ.Name = "labelZ";
            this.labelZ.Size = new System.Drawing.Size(71, 12);
            this.labelZ.TabIndex = 4;
            this.labelZ.Text = "Z坐标(m)：";
            // 
            // tbZ
            // 
            this.tbZ.Location = new System.Drawing.Point(96, 90);
            this.tbZ.Name = "tbZ";
            this.tbZ.Size = new System.Drawing.Size(162, 21);
            this.tbZ.TabIndex = 5;
            this.tbZ.Text = "0";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(132, 148);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(213, 148);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormCoordinateConversion
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 183);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCoordinateConversion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "坐标转换";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.TextBox tbX;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.TextBox tbY;
        private System.Windows.Forms.Label labelZ;
        private System.Windows.Forms.TextBox tbZ;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
