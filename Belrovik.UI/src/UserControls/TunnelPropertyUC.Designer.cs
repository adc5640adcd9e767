namespace Belrovik.UI.UserControls
{
    partial class TunnelPropertyUC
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

        private void InitializeComponent()
        {
            this.gbProperty = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbSystemName = new System.Windows.Forms.ComboBox();
            this.btnAddPipe = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAddNode = new System.Windows.Forms.Button();
            this.tgvTunnel = new AdvancedDataGridView.TreeGridView();
            this.ColumnName = new AdvancedDataGridView.TreeGridColumn();
            this.ColumnSystem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbSectionSize = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbPipeCategory = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbProperty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tgvTunnel)).BeginInit();
            this.SuspendLayout();
            // 
            // gbProperty
            // 
            this.gbProperty.Controls.Add(this.cmbSystemName);
            this.gbProperty.Controls.Add(this.btnAddPipe);
            this.gbProperty.Controls.Add(this.btnDelete);
            this.gbProperty.Controls.Add(this.btnAddNode);
            this.gbProperty.Controls.Add(this.tgvTunnel);
            this.gbProperty.Controls.Add(this.tbSectionSize);
            this.gbProperty.Controls.Add(this.label4);
            this.gbProperty.Controls.Add(this.cmbPipeCategory);
            this.gbProperty.Controls.Add(this.label1);
            this.gbProperty.Location = new System.Drawing.Point(10, 5);
            this.gbProperty.Name = "gbProperty";
            this.gbProperty.Size = new System.Drawing.Size(280, 290);
            this.gbProperty.TabIndex = 1;
            this.gbProperty.TabStop = false;
            this.gbProperty.Text = "属性项";
            // 
            // cmbSystemName
            // 
            this.cmbSystemName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSystemName.FormattingEnabled = true;
            this.cmbSystemName.Location = new System.Drawing.Point(138, 163);
            this.cmbSystemName.Name = "cmbSystemName";
            this.cmbSystemName.Size = new System.Drawing.Size(121, 20);
            this.cmbSystemName.TabIndex = 9;
            this.cmbSystemName.Visible = false;
            this.cmbSystemName.SelectedIndexChanged += new System.EventHandler(this.CmbSystemName_SelectedIndexChanged);
            // 
            // btnAddPipe
            // 
            this.btnAddPipe.Location = new System.Drawing.Point(100, 262);
            this.btnAddPipe.Name = "btnAddPipe";
            this.btnAddPipe.Size = new System.Drawing.Size(79, 23);
            this.btnAddPipe.TabIndex = 8;
            this.btnAddPipe.Text = "添加管道";
            this.btnAddPipe.UseVisualStyleBackColor = true;
            this.btnAddPipe.Click += new System.EventHandler(this.BtnAddPipe_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(194, 262);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(79, 23);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "删除";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // btnAddNode
            // 
            this.btnAddNode.Location = new System.Drawing.Point(6, 262);
            this.btnAddNode.Name = "btnAddNode";
            this.btnAddNode.Size = new System.Drawing.Size(79, 23);
            this.btnAddNode.TabIndex = 8;
            this.btnAddNode.Text = "添加舱室";
            this.btnAddNode.UseVisualStyleBackColor = true;
            this.btnAddNode.Click += new System.EventHandler(this.BtnAddNode_Click);
            // 
            // tgvTunnel
            // 
            this.tgvTunnel.AllowUserToAddRows = false;
            this.tgvTunnel.AllowUserToDeleteRows = false;
            this.tgvTunnel.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.tgvTunnel.BackgroundColor = System.Drawing.Color.White;
            this.tgvTunnel.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnSystem,
            this.ColumnSize,
            this.ColumnCount});
            this.tgvTunnel.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.tgvTunnel.ImageList = null;
            this.tgvTunnel.Location = new System.Drawing.Point(6, 90);
            this.tgvTunnel.Name = "tgvTunnel";
            this.tgvTunnel.RowHeadersVisible = false;
            this.tgvTunnel.RowHeadersWidth = 10;
            this.tgvTunnel.Size = new System.Drawing.Size(268, 170);
            this.tgvTunnel.TabIndex = 7;
            this.tgvTunnel.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.TgvTunnel_CellBeginEdit);
            this.tgvTunnel.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.TgvTunnel_CellClick);
            this.tgvTunnel.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.TgvTunnel_CellValidating);
            // 
            // ColumnName
            // 
            this.ColumnName.DefaultNodeImage = null;
            this.ColumnName.FillWeight = 160.51F;
            this.ColumnName.HeaderText = "名称";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnSystem
            // 
            this.ColumnSystem.FillWeight = 114.7379F;
            this.ColumnSystem.HeaderText = "类型";
            this.ColumnSystem.Name = "ColumnSystem";
            this.ColumnSystem.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnSize
            // 
            this.ColumnSize.FillWeight = 62.94416F;
            this.ColumnSize.HeaderText = "规格";
            this.ColumnSize.Name = "ColumnSize";
            this.ColumnSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnCount
            // 
            this.ColumnCount.FillWeight = 61.80792F;
            this.ColumnCount.HeaderText = "数量";
            this.ColumnCount.Name = "ColumnCount";
            this.ColumnCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tbSectionSize
            // 
            this.tbSectionSize.Location = new System.Drawing.Point(126, 51);
            this.tbSectionSize.Name = "tbSectionSize";
            this.tbSectionSize.Size = new System.Drawing.Size(148, 21);
            this.tbSectionSize.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(46, 54);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "断面尺寸：";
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
            // TunnelPropertyUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProperty);
            this.Name = "TunnelPropertyUC";
            this.Size = new System.Drawing.Size(300, 300);
            this.Load += new System.EventHandler(this.TunnelPropertyUC_Load);
            this.gbProperty.ResumeLayout(false);
            this.gbProperty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tgvTunnel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbProperty;
        private System.Windows.Forms.TextBox tbSectionSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbPipeCategory;
        private System.Windows.Forms.Label label1;
        private AdvancedDataGridView.TreeGridView tgvTunnel;
        private System.Windows.Forms.Button btnAddPipe;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAddNode;
        private System.Windows.Forms.ComboBox cmbSystemName;
        private AdvancedDataGridView.TreeGridColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSystem;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCount;
    }
}
