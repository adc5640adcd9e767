namespace Belrovik.UI.UserControls
{
    partial class RoadXiangJiaoUC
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbRoadClass = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbMajorType = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbRoadName = new System.Windows.Forms.TextBox();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbRoadName);
            this.groupBox3.Controls.Add(this.cbRoadClass);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.tbMajorType);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Location = new System.Drawing.Point(2, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(271, 112);
            this.groupBox3.TabIndex = 44;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "相交道路中心线";
            // 
            // cbRoadClass
            // 
            this.cbRoadClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoadClass.FormattingEnabled = true;
            this.cbRoadClass.Location = new System.Drawing.Point(128, 82);
            this.cbRoadClass.Name = "cbRoadClass";
            this.cbRoadClass.Size = new System.Drawing.Size(137, 20);
            this.cbRoadClass.TabIndex = 15;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 85);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 14;
            this.label11.Text = "道路等级：";
            // 
            // tbMajorType
            // 
            this.tbMajorType.Enabled = false;
            this.tbMajorType.Location = new System.Drawing.Point(128, 54);
            this.tbMajorType.Name = "tbMajorType";
            this.tbMajorType.Size = new System.Drawing.Size(137, 21);
            this.tbMajorType.TabIndex = 13;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(13, 55);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 3;
            this.label12.Text = "专业类型：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(13, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "道路名称(编号)：";
            // 
            // tbRoadName
            // 
            this.tbRoadName.Location = new System.Drawing.Point(128, 29);
            this.tbRoadName.Name = "tbRoadName";
            this.tbRoadName.Size = new System.Drawing.Size(137, 21);
            this.tbRoadName.TabIndex = 19;
            // 
            // RoadXiangJiaoUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Name = "RoadXiangJiaoUC";
            this.Size = new System.Drawing.Size(280, 124);
            this.Load += new System.EventHandler(this.RoadXiangJiaoUC_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox cbRoadClass;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbMajorType;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbRoadName;
    }
}
