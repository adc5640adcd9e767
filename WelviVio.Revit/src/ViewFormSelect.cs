/*
 * Dialog that lists the given views as "type name：view name" entries sorted by that text, and
 * returns the chosen view's ElementId in viewId. The constructor builds the controls and then
 * fills the list. OK or a double-click parses the selected item's stored id text back into an
 * ElementId and closes with DialogResult.OK. Cancel closes with DialogResult.Cancel without
 * setting viewId. Callers read viewId after ShowDialog returns OK.
 */
namespace WelviVio.Revit
{
    using Assist;
    using Autodesk.Revit.DB;
    using WelviVio.Controls;
    using WelviVio.LIB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using View = Autodesk.Revit.DB.View;

    public class ViewFormSelect : Form
    {
        private GroupBox groupBox1;
        private ListBox lbViews;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Stays null because InitializeComponent creates no container, so Dispose skips it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Null until OK or a double-click happens with a row selected; it then holds the id parsed
        /// from that row's Value.
        /// </summary>
        public ElementId viewId = null;

        public ViewFormSelect(System.Collections.Generic.List<View> views)
        {
            this.InitializeComponent();

            HYProcessTools hYProcessTool = new HYProcessTools();
            hYProcessTool.ShowInTaskbarChange(this);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            initListView(views);
        }

        /// <summary>
        /// Builds labels for the views, sorts them, and rebuilds the view order from the sorted
        /// labels. It then adds one ListItem per view, whose Value is the view id as text, and
        /// preselects the first entry.
        /// </summary>
        private void initListView(List<View> views)
        {
            List<View> vs = new List<View>();
            List<string> vsName = new List<string>();
            foreach (View view in views)
            {

                ElementId viewTypeId = view.GetTypeId();
                Element typeElem = view.Document.GetElement(viewTypeId);
                // Views whose type element can't be found get no label, and the loops below skip
                // them too, so they never appear in the list.
                if (typeElem != null)
                {
                    ViewFamilyType vfType = typeElem as ViewFamilyType;
                    string typeName = vfType.Name;
                    string vName = typeName + "：" + RevitVersionFuncs.GetViewName(view);
                    vsName.Add(vName);
                }
            }

            // Only the label strings are sorted. The nested loops below append to vs every view
            // whose type name plus name equals each label in turn, so vs follows the sorted order.
            vsName.Sort();
            foreach (string s in vsName)
            {
                foreach (View view in views)
                {

                    ElementId viewTypeId = view.GetTypeId();
                    Element typeElem = view.Document.GetElement(viewTypeId);
                    if (typeElem != null)
                    {
                        ViewFamilyType vfType = typeElem as ViewFamilyType;
                        string typeName = vfType.Name;
                        if (typeName + "：" + view.Name == s)
                        {
                            vs.Add(view);
                        }
                    }
                }
            }



            foreach (View view in vs)
            {

                ElementId viewTypeId = view.GetTypeId();
                Element typeElem = view.Document.GetElement(viewTypeId);
                if (typeElem != null)
                {
                    ViewFamilyType vfType = typeElem as ViewFamilyType;
                    string typeName = vfType.Name;
                    // Value keeps the id as text; btnOk_Click and lbViews_DoubleClick parse it
                    // back with int.Parse.
                    this.lbViews.Items.Add(new ListItem(typeName + "：" + RevitVersionFuncs.GetViewName(view), view.Id.ToString()));
                }




            }
            // Preselecting the first row lets OK, or Enter through AcceptButton, succeed without
            // the user clicking a row.
            if (this.lbViews.Items != null && this.lbViews.Items.Count > 0)
            {
                this.lbViews.SelectedItem = this.lbViews.Items[0];
            }


        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {

            if (this.lbViews.SelectedItem != null)
            {
                // int.Parse rebuilds the integer id from the item's Value text, and that number is
                // wrapped in a new ElementId.
                this.viewId = new ElementId(int.Parse((this.lbViews.SelectedItem as ListItem).Value));
            }
            else
            {
                // With nothing selected it shows a message and returns early, so the dialog stays
                // open.
                WelviVio.Controls.HYMessageBox.Information("请选择视图！");
                return;
            }

            // Setting DialogResult on a modal form closes it, and ShowDialog then returns OK.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Gives the same result as the button's own DialogResult property and the form's
            // CancelButton (Esc).
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs the same steps as btnOk_Click, so double-clicking a row chooses the view and closes
        /// the dialog in one action.
        /// </summary>
        private void lbViews_DoubleClick(object sender, EventArgs e)
        {
            if (this.lbViews.SelectedItem != null)
            {
                this.viewId = new ElementId(int.Parse((this.lbViews.SelectedItem as ListItem).Value));
            }
            else
            {
                WelviVio.Controls.HYMessageBox.Information("请选择视图！");
                return;
            }

            this.DialogResult = DialogResult.OK;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the list sits inside the group box, OK is the AcceptButton for Enter,
        /// and Cancel is the CancelButton for Esc. The dialog has a fixed size and opens centred on
        /// its parent.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbViews = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbViews);
            this.groupBox1.Location = new System.Drawing.Point(7, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(241, 204);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "该命令只能在以下视图运行";
            // 
            // lbViews
            // 
            this.lbViews.FormattingEnabled = true;
            this.lbViews.ItemHeight = 12;
            this.lbViews.Location = new System.Drawing.Point(8, 14);
            this.lbViews.Name = "lbViews";
            this.lbViews.Size = new System.Drawing.Size(227, 184);
            this.lbViews.TabIndex = 0;
            this.lbViews.DoubleClick += new System.EventHandler(this.lbViews_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(86, 216);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "打开";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(167, 216);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ViewFormSelect
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(260, 251);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewFormSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "视图选择";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }


}
