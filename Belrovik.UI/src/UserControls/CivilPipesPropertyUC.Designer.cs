namespace Belrovik.UI.UserControls
{
    partial class CivilPipesPropertyUC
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
            this.gbProperty = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tbSecuritymeasures = new System.Windows.Forms.TextBox();
            this.cmbIsLayInTunnel = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPipeLocation = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPipeCategory = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbPipeTypes = new System.Windows.Forms.ComboBox();
            this.label_guandaoleixing = new System.Windows.Forms.Label();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbPipeTypes);
            this.gbProperty.Controls.Add(this.label_guandaoleixing);
            this.gbProperty.Controls.Add(this.tbSecuritymeasures);
            this.gbProperty.Controls.Add(this.cmbIsLayInTunnel);
            this.gbProperty.Controls.Add(this.label4);
            this.gbProperty.Controls.Add(this.label3);
            this.gbProperty.Controls.Add(this.cmbPipeLocation);
            this.gbProperty.Controls.Add(this.label2);
            this.gbProperty.Controls.Add(this.cmbPipeCategory);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Location = new System.Drawing.Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new System.Drawing.Size(280, 184);
            this.gbProperty.TabIndex = 0;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // tbSecuritymeasures
            // 
            this.tbSecuritymeasures.Location = new System.Drawing.Point(126, 154);
            this.tbSecuritymeasures.Name = "tbSecuritymeasures";
            this.tbSecuritymeasures.Size = new System.Drawing.Size(148, 21);
            this.tbSecuritymeasures.TabIndex = 6;
            // 
            // cmbIsLayInTunnel
            // 
            this.cmbIsLayInTunnel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsLayInTunnel.FormattingEnabled = true;
            this.cmbIsLayInTunnel.Location = new System.Drawing.Point(126, 119);
            this.cmbIsLayInTunnel.Name = "cmbIsLayInTunnel";
            this.cmbIsLayInTunnel.Size = new System.Drawing.Size(148, 20);
            this.cmbIsLayInTunnel.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 157);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "安全防护措施：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 122);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "是否为入廊管线：";
            // 
            // cmbPipeLocation
            // 
            this.cmbPipeLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeLocation.FormattingEnabled = true;
            this.cmbPipeLocation.Location = new System.Drawing.Point(126, 84);
            this.cmbPipeLocation.Name = "cmbPipeLocation";
            this.cmbPipeLocation.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeLocation.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 87);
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
            // cmbPipeTypes
            // 
            this.cmbPipeTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeTypes.FormattingEnabled = true;
            this.cmbPipeTypes.Location = new System.Drawing.Point(125, 55);
            this.cmbPipeTypes.Name = "cmbPipeTypes";
            this.cmbPipeTypes.Size = new System.Drawing.Size(148, 20);
            this.cmbPipeTypes.TabIndex = 10;
            // 
            // label_guandaoleixing
            // 
            this.label_guandaoleixing.AutoSize = true;
            
            this.label_guandaoleixing.Location = new System.Drawing.Point(45, 58);
            this.label_guandaoleixing.Name = "label_guandaoleixing";
            this.label_guandaoleixing.Size = new System.Drawing.Size(65, 12);
            this.label_guandaoleixing.TabIndex = 9;
            this.label_guandaoleixing.Text = "管道类型：";
            // 
            // CivilPipesPropertyUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "CivilPipesPropertyUC";
            this.Size = new System.Drawing.Size(300, 201);
            this.Load += new System.EventHandler(this.CivilPipesPropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);

        }
       
        #endregion

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbProperty;
        private System.Windows.Forms.TextBox tbSecuritymeasures;
        private System.Windows.Forms.ComboBox cmbIsLayInTunnel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbPipeLocation;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbPipeCategory;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbPipeTypes;
        private System.Windows.Forms.Label label_guandaoleixing;
    }
}
