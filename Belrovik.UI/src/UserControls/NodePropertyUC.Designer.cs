using WelviVio.Controls;

namespace Belrovik.UI.UserControls
{
    public partial class NodePropertyUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbProperty = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tb2 = new HYTextBox();
            this.tb3 = new HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmb2 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbNodeType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.tb3);
            this.gbProperty.Controls.Add(this.label3);
            this.gbProperty.Controls.Add(this.cmb2);
            this.gbProperty.Controls.Add(this.label2);
            this.gbProperty.Controls.Add(this.cmbNodeType);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Controls.Add(this.tb2);
            this.gbProperty.Location = new System.Drawing.Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new System.Drawing.Size(280, 120);
            this.gbProperty.TabIndex = 1;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // tb2
            // 
            this.tb2.Efficacious = -1;
            this.tb2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tb2.IsEmpty = true;
            this.tb2.IsInputMinus = false;
            this.tb2.IsInputPlus = false;
            this.tb2.IsInt = NumberType.小数;
            this.tb2.IsNumber = InputSelection.任意输入;
            this.tb2.IsPositive = SymbolSelect.正负数;
            this.tb2.IsRecord = false;
            this.tb2.IsRemoveZero = false;
            this.tb2.Location = new System.Drawing.Point(126, 57);
            this.tb2.MostValue = new MostValue(0D, 0D);
            this.tb2.Name = "tb2";
            this.tb2.Prefix = null;
            this.tb2.Size = new System.Drawing.Size(148, 21);
            this.tb2.TabIndex = 6;
            this.tb2.Visible = false;
            this.tb2.Leave += new System.EventHandler(this.Tb2_Leave);
            // 
            // tb3
            // 
            this.tb3.Efficacious = -1;
            this.tb3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tb3.IsEmpty = true;
            this.tb3.IsInputMinus = false;
            this.tb3.IsInputPlus = false;
            this.tb3.IsInt = NumberType.双精度小数;
            this.tb3.IsNumber = InputSelection.仅数字;
            this.tb3.IsPositive = SymbolSelect.零与正数;
            this.tb3.IsRecord = false;
            this.tb3.IsRemoveZero = false;
            this.tb3.Location = new System.Drawing.Point(126, 93);
            this.tb3.MostValue = new MostValue(0D, 0D);
            this.tb3.Name = "tb3";
            this.tb3.Prefix = "";
            this.tb3.Size = new System.Drawing.Size(148, 21);
            this.tb3.TabIndex = 6;
            this.tb3.Visible = false;
            this.tb3.Leave += new System.EventHandler(this.Tb3_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(46, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "占地面积：";
            this.label3.Visible = false;
            // 
            // cmb2
            // 
            this.cmb2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb2.FormattingEnabled = true;
            this.cmb2.Location = new System.Drawing.Point(126, 58);
            this.cmb2.Name = "cmb2";
            this.cmb2.Size = new System.Drawing.Size(148, 20);
            this.cmb2.TabIndex = 3;
            this.cmb2.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "管道类型：";
            this.label2.Visible = false;
            // 
            // cmbNodeType
            // 
            this.cmbNodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNodeType.FormattingEnabled = true;
            this.cmbNodeType.Location = new System.Drawing.Point(126, 23);
            this.cmbNodeType.Name = "cmbNodeType";
            this.cmbNodeType.Size = new System.Drawing.Size(148, 20);
            this.cmbNodeType.TabIndex = 1;
            this.cmbNodeType.SelectedIndexChanged += new System.EventHandler(this.CmbNodeType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "节点类型：";
            // 
            // NodePropertyUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "NodePropertyUC";
            this.Size = new System.Drawing.Size(300, 130);
            this.Load += new System.EventHandler(this.NodePropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            this.ResumeLayout(false);
        }

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbProperty;
        private HYTextBox tb3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmb2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbNodeType;
        private System.Windows.Forms.Label label1;
        private HYTextBox tb2;
    }
}
