namespace Belrovik.UI.TagUC
{
    partial class CityRoadIntersectionUC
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
            this.tbCrossRoad = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbMarkType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbRoadName = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbCrossRoad);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbMarkType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbRoadName);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(2, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 124);
            this.groupBox1.TabIndex = 50;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "属性设置";
            // 
            // tbCrossRoad
            // 
            this.tbCrossRoad.Location = new System.Drawing.Point(123, 89);
            this.tbCrossRoad.Name = "tbCrossRoad";
            this.tbCrossRoad.Size = new System.Drawing.Size(137, 21);
            this.tbCrossRoad.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 15;
            this.label2.Text = "相交道路名称：";
            // 
            // cbMarkType
            // 
            this.cbMarkType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMarkType.FormattingEnabled = true;
            this.cbMarkType.Items.AddRange(new object[] {
            "立A类",
            "立B类",
            "立C类",
            "平A类",
            "平A1类",
            "平A2类",
            "平B类",
            "平B1类",
            "平B2类 ",
            "平B3类 ",
            "平C类 ",
            ""});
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
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "交叉口类型：";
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
            // CityRoadIntersectionUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "CityRoadIntersectionUC";
            this.Size = new System.Drawing.Size(272, 145);
            this.Load += new System.EventHandler(this.CityRoadIntersectionUC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbCrossRoad;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbMarkType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbRoadName;
        private System.Windows.Forms.Label label13;
    }
}
