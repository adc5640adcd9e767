namespace Belrovik.UI.TagUC
{
    partial class BusStationUC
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
            this.cbMarkType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbRoadName = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbMarkType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbRoadName);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(1, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 90);
            this.groupBox1.TabIndex = 50;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "属性设置";
            // 
            // cbMarkType
            // 
            this.cbMarkType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMarkType.FormattingEnabled = true;
            this.cbMarkType.Items.AddRange(new object[] {
            "港湾",
            "非港湾"});
            this.cbMarkType.Location = new System.Drawing.Point(123, 57);
            this.cbMarkType.Name = "cbMarkType";
            this.cbMarkType.Size = new System.Drawing.Size(137, 20);
            this.cbMarkType.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "站台类型：";
            // 
            // cbRoadName
            // 
            this.cbRoadName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRoadName.FormattingEnabled = true;
            this.cbRoadName.Location = new System.Drawing.Point(123, 26);
            this.cbRoadName.Name = "cbRoadName";
            this.cbRoadName.Size = new System.Drawing.Size(137, 20);
            this.cbRoadName.TabIndex = 12;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 32);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 12);
            this.label13.TabIndex = 11;
            this.label13.Text = "道路名称(编号)：";
            // 
            // BusStationUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "BusStationUC";
            this.Size = new System.Drawing.Size(270, 100);
            this.Load += new System.EventHandler(this.BusStationUC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbMarkType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbRoadName;
        private System.Windows.Forms.Label label13;
    }
}
