using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.MEP
{
    partial class ProtectRangeAddMannerForm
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProtectRangeAddMannerForm));

            this.groupBoxAddManner = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbtnAllModelAutoAdd = new System.Windows.Forms.RadioButton();
            this.rbtnActiveViewAutoAdd = new System.Windows.Forms.RadioButton();
            this.rbtnManualAdd = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxAddManner.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAddManner
            // 
            this.groupBoxAddManner.Controls.Add(this.rbtnAllModelAutoAdd);
            this.groupBoxAddManner.Controls.Add(this.rbtnActiveViewAutoAdd);
            this.groupBoxAddManner.Controls.Add(this.rbtnManualAdd);
            this.groupBoxAddManner.Location = new System.Drawing.Point(12, 12);
            this.groupBoxAddManner.Name = "groupBoxAddManner";
            this.groupBoxAddManner.Size = new System.Drawing.Size(208, 141);
            this.groupBoxAddManner.TabIndex = 0;
            this.groupBoxAddManner.TabStop = false;
            this.groupBoxAddManner.Text = "添加方式";
            // 
            // rbtnAllModelAutoAdd
            // 
            this.rbtnAllModelAutoAdd.AutoSize = true;
            this.rbtnAllModelAutoAdd.Location = new System.Drawing.Point(38, 102);
            this.rbtnAllModelAutoAdd.Name = "rbtnAllModelAutoAdd";
            this.rbtnAllModelAutoAdd.Size = new System.Drawing.Size(107, 16);
            this.rbtnAllModelAutoAdd.TabIndex = 2;
            this.rbtnAllModelAutoAdd.TabStop = true;
            this.rbtnAllModelAutoAdd.Text = "全模型自动添加";
            this.rbtnAllModelAutoAdd.UseVisualStyleBackColor = true;
            this.rbtnAllModelAutoAdd.CheckedChanged += new System.EventHandler(this.rbtnManualAdd_CheckedChanged);
            // 
            // rbtnActiveViewAutoAdd
            // 
            this.rbtnActiveViewAutoAdd.AutoSize = true;
            this.rbtnActiveViewAutoAdd.Location = new System.Drawing.Point(38, 70);
            this.rbtnActiveViewAutoAdd.Name = "rbtnActiveViewAutoAdd";
            this.rbtnActiveViewAutoAdd.Size = new System.Drawing.Size(119, 16);
            this.rbtnActiveViewAutoAdd.TabIndex = 1;
            this.rbtnActiveViewAutoAdd.TabStop = true;
            this.rbtnActiveViewAutoAdd.Text = "当前视图自动添加";
            this.rbtnActiveViewAutoAdd.UseVisualStyleBackColor = true;
            this.rbtnActiveViewAutoAdd.CheckedChanged += new System.EventHandler(this.rbtnManualAdd_CheckedChanged);
            // 
            // rbtnManualAdd
            // 
            this.rbtnManualAdd.AutoSize = true;
            this.rbtnManualAdd.Location = new System.Drawing.Point(38, 38);
            this.rbtnManualAdd.Name = "rbtnManualAdd";
            this.rbtnManualAdd.Size = new System.Drawing.Size(71, 16);
            this.rbtnManualAdd.TabIndex = 0;
            this.rbtnManualAdd.TabStop = true;
            this.rbtnManualAdd.Text = "手动添加";
            this.rbtnManualAdd.UseVisualStyleBackColor = true;
            this.rbtnManualAdd.CheckedChanged += new System.EventHandler(this.rbtnManualAdd_CheckedChanged);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(31, 167);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(126, 167);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProtectRangeAddMannerForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(233, 204);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBoxAddManner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProtectRangeAddMannerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "保护范围";
            this.groupBoxAddManner.ResumeLayout(false);
            this.groupBoxAddManner.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxAddManner;
        private RadioButton rbtnAllModelAutoAdd;
        private RadioButton rbtnActiveViewAutoAdd;
        private RadioButton rbtnManualAdd;
        private Button btnOk;
        private Button btnCancel;
    }

}
