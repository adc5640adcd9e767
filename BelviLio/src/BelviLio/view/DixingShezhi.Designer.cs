namespace BelviLio.view
{
    partial class DixingShezhi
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBox_dixingjianhua = new System.Windows.Forms.CheckBox();
            this.hyTextBox_jingdu = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.hyTextBox_fengefu = new WelviVio.Controls.HYTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 61);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "精度[浮点]:（多少米一个点）";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(119, 136);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "关闭";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBox_dixingjianhua
            // 
            this.checkBox_dixingjianhua.AutoSize = true;
            this.checkBox_dixingjianhua.Location = new System.Drawing.Point(12, 21);
            this.checkBox_dixingjianhua.Name = "checkBox_dixingjianhua";
            this.checkBox_dixingjianhua.Size = new System.Drawing.Size(72, 16);
            this.checkBox_dixingjianhua.TabIndex = 2;
            this.checkBox_dixingjianhua.Text = "地形简化";
            this.checkBox_dixingjianhua.UseVisualStyleBackColor = true;
            this.checkBox_dixingjianhua.CheckedChanged += new System.EventHandler(this.checkBox_dixingjianhua_CheckedChanged);
            // 
            // hyTextBox_jingdu
            // 
            this.hyTextBox_jingdu.Efficacious = -1;
            this.hyTextBox_jingdu.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBox_jingdu.IsEmpty = true;
            this.hyTextBox_jingdu.IsInputMinus = true;
            this.hyTextBox_jingdu.IsInputPlus = false;
            this.hyTextBox_jingdu.IsInt = WelviVio.Controls.NumberType.输入数字;
            this.hyTextBox_jingdu.IsNumber = WelviVio.Controls.InputSelection.输入数字;
            this.hyTextBox_jingdu.IsPositive = WelviVio.Controls.SymbolSelect.正;
            this.hyTextBox_jingdu.IsRecord = false;
            this.hyTextBox_jingdu.IsRemoveZero = false;
            this.hyTextBox_jingdu.Location = new System.Drawing.Point(182, 58);
            this.hyTextBox_jingdu.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.hyTextBox_jingdu.Name = "hyTextBox_jingdu";
            this.hyTextBox_jingdu.Prefix = "";
            this.hyTextBox_jingdu.Size = new System.Drawing.Size(100, 21);
            this.hyTextBox_jingdu.TabIndex = 3;
            this.hyTextBox_jingdu.Text = "1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 97);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "xyz分割符号:";
            // 
            // hyTextBox_fengefu
            // 
            this.hyTextBox_fengefu.Efficacious = -1;
            this.hyTextBox_fengefu.IsEmpty = true;
            this.hyTextBox_fengefu.IsInputMinus = true;
            this.hyTextBox_fengefu.IsInputPlus = false;
            this.hyTextBox_fengefu.IsInt = WelviVio.Controls.NumberType.输入数字;
            this.hyTextBox_fengefu.IsNumber = WelviVio.Controls.InputSelection.输入所有字符;
            this.hyTextBox_fengefu.IsPositive = WelviVio.Controls.SymbolSelect.正;
            this.hyTextBox_fengefu.IsRecord = false;
            this.hyTextBox_fengefu.IsRemoveZero = false;
            this.hyTextBox_fengefu.Location = new System.Drawing.Point(182, 94);
            this.hyTextBox_fengefu.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.hyTextBox_fengefu.Name = "hyTextBox_fengefu";
            this.hyTextBox_fengefu.Prefix = null;
            this.hyTextBox_fengefu.Size = new System.Drawing.Size(100, 21);
            this.hyTextBox_fengefu.TabIndex = 3;
            this.hyTextBox_fengefu.Text = " ";
            // 
            // DixingShezhi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 174);
            this.Controls.Add(this.hyTextBox_fengefu);
            this.Controls.Add(this.hyTextBox_jingdu);
            this.Controls.Add(this.checkBox_dixingjianhua);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Name = "DixingShezhi";
            this.Text = "地形设置";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkBox_dixingjianhua;
        private WelviVio.Controls.HYTextBox hyTextBox_jingdu;
        private System.Windows.Forms.Label label2;
        private WelviVio.Controls.HYTextBox hyTextBox_fengefu;
    }
}
