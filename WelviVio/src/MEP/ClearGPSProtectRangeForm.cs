/*
 * Builds a small fixed-size dialog with two checkboxes and OK/Cancel buttons, and ticks the
 * sprinkler box when the form loads. On OK, each ticked box becomes a Revit category filter,
 * sprinklers first, and is appended to the list that FilterList exposes; the dialog then returns
 * OK. With nothing ticked it shows a message and stays open. Cancel or Escape closes the form and
 * leaves the list as it was.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviVio.MEP
{
    /// <summary>
    /// Dialog that turns the two category checkboxes into element filters; callers read FilterList
    /// after an OK result.
    /// </summary>
    public class ClearGPSProtectRangeForm : System.Windows.Forms.Form
    {
        //清除类型获取
        private List<ElementFilter> filterList = new List<ElementFilter>();
        //UI样本
        private ExternalCommandData cmmData;
        /// <summary>
        /// Each checkbox maps to one built-in category in btnOk_Click: this one to mechanical
        /// equipment, and checkBoxSprinklers to sprinklers.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxMechanicalEquip;
        private System.Windows.Forms.CheckBox checkBoxSprinklers;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groBoxClear;
        /// <summary>
        /// Container for designer components; Dispose frees it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        //窗口设计
        public ClearGPSProtectRangeForm(ExternalCommandData commandData)
        {
            this.cmmData = commandData;
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }
        /// <summary>
        /// 默认选中喷头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearGPSProtectRangeForm_Load(object sender, EventArgs e)
        {
            // Runs on each Load, so a newly shown form starts with sprinklers ticked and OK
            // succeeds without any change by the user.
            checkBoxSprinklers.Checked = true;
        }
        /// <summary>
        /// 窗体确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // When both boxes are ticked, sprinklers are added before mechanical equipment, and
            // ClearProtectRange reads them in that order.
            if (checkBoxSprinklers.Checked && checkBoxMechanicalEquip.Checked)
            {
                ElementCategoryFilter elementCategoryFilterSprinklers = new ElementCategoryFilter(BuiltInCategory.OST_Sprinklers);
                ElementCategoryFilter elementCategoryFilterMechanicalEquip = new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment);
                // The list is typed as ElementCategoryFilter, yet AddRange still accepts it into a
                // List<ElementFilter> because IEnumerable<T> is covariant.
                List<ElementCategoryFilter> elementFilterList = new List<ElementCategoryFilter>() { elementCategoryFilterSprinklers, elementCategoryFilterMechanicalEquip };
                // Filters are appended, not replaced, so reusing one form instance would
                // accumulate duplicates across clicks.
                filterList.AddRange(elementFilterList);
                //窗体返回值
                this.DialogResult = DialogResult.OK;
            }
            else if (checkBoxSprinklers.Checked && !checkBoxMechanicalEquip.Checked)
            {
                //消防类型
                ElementCategoryFilter elementCategoryFilterSprinklers = new ElementCategoryFilter(BuiltInCategory.OST_Sprinklers);
                // With a single filter, ClearProtectRange in its HyGPS case applies it directly
                // instead of building a LogicalOrFilter.
                this.filterList.Add(elementCategoryFilterSprinklers);
                //窗体返回值
                this.DialogResult = DialogResult.OK;
            }
            else if (checkBoxMechanicalEquip.Checked && !checkBoxSprinklers.Checked)
            {
                ElementCategoryFilter elementCategoryFilterMechanicalEquip = new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment);
                //机械设备
                this.filterList.Add(elementCategoryFilterMechanicalEquip);
                //窗体返回值
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // With neither box ticked the form stays open and DialogResult is left unset, so
                // the user can correct the choice.
                HYMessageBox.Show("您好，清除保护范围对象的类型不允许为空！", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                // Returning here skips Close; pressing Enter reaches this handler too, because
                // btnOk is the form's AcceptButton.
                return;
            }
            // Setting DialogResult to OK already closes a modal dialog; Close here also covers the
            // modeless case.
            this.Close();
            return;
        }

        /// <summary>
        /// btnCancel also carries DialogResult.Cancel, so a modal caller sees Cancel even without
        /// this handler.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Also reached by pressing Escape, because btnCancel is the CancelButton.
            this.Close();
        }
        /// <summary>
        /// 获取过滤类型的集合
        /// </summary>
        public List<ElementFilter> FilterList
        {
            // Returns the live list, so callers see and can change the form's own filters.
            get { return filterList; }
        }

        protected override void Dispose(bool disposing)
        {
            // The disposing flag is false when the call comes from a finalizer, where managed
            // members must not be touched.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and places them while layout is suspended, so positions apply in
        /// one pass. The checkboxes sit inside groBoxClear, and the Load handler that sets the
        /// default tick is wired last.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClearGPSProtectRangeForm));
            this.checkBoxMechanicalEquip = new System.Windows.Forms.CheckBox();
            this.groBoxClear = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.checkBoxSprinklers = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groBoxClear.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxMechanicalEquip
            // 
            this.checkBoxMechanicalEquip.AutoSize = true;
            this.checkBoxMechanicalEquip.Location = new System.Drawing.Point(114, 34);
            this.checkBoxMechanicalEquip.Name = "checkBoxMechanicalEquip";
            this.checkBoxMechanicalEquip.Size = new System.Drawing.Size(72, 16);
            this.checkBoxMechanicalEquip.TabIndex = 0;
            this.checkBoxMechanicalEquip.Text = "消防设备";
            this.checkBoxMechanicalEquip.UseVisualStyleBackColor = true;
            // 
            // groBoxClear
            // 
            this.groBoxClear.Controls.Add(this.checkBoxSprinklers);
            this.groBoxClear.Controls.Add(this.checkBoxMechanicalEquip);
            this.groBoxClear.Location = new System.Drawing.Point(12, 12);
            this.groBoxClear.Name = "groBoxClear";
            this.groBoxClear.Size = new System.Drawing.Size(214, 74);
            this.groBoxClear.TabIndex = 1;
            this.groBoxClear.TabStop = false;
            this.groBoxClear.Text = "清除保护范围对象选择";
            // 
            // checkBoxSprinklers
            // 
            this.checkBoxSprinklers.AutoSize = true;
            this.checkBoxSprinklers.Location = new System.Drawing.Point(32, 34);
            this.checkBoxSprinklers.Name = "checkBoxSprinklers";
            this.checkBoxSprinklers.Size = new System.Drawing.Size(48, 16);
            this.checkBoxSprinklers.TabIndex = 1;
            this.checkBoxSprinklers.Text = "喷头";
            this.checkBoxSprinklers.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(26, 104);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(123, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ClearGPSProtectRangeForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(240, 138);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groBoxClear);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClearGPSProtectRangeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "清除保护范围";
            this.Load += new System.EventHandler(this.ClearGPSProtectRangeForm_Load);
            this.groBoxClear.ResumeLayout(false);
            this.groBoxClear.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
