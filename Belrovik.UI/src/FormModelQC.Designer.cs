using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using System.Threading;
using CommonMethod;
using Belrovik.UI.Check;
using Belrovik.UI.Utils;
using Belrovik.UI.TreeListViewData;
using Application = System.Windows.Forms.Application;
using ListViewItem = System.Windows.Forms.ListViewItem;
using TreeListView = System.Windows.Forms.TreeListView;
using TreeListViewItem = System.Windows.Forms.TreeListViewItem;
using UIApplication = Autodesk.Revit.UI.UIApplication;
using Belrovik.UI.CheckUC;

namespace Belrovik.UI
{
    partial class FormModelQC
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer treeListViewItemCollectionComparer1 = new System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.trlistFile = new MyTreeListView(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnCheck = new System.Windows.Forms.Button();
            this.lblMainprocessBar = new System.Windows.Forms.Label();
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblSubProgressBar = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.trlistFile);
            this.groupBox1.Controls.Add(this.btnCheck);
            this.groupBox1.Location = new System.Drawing.Point(9, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(669, 361);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "模型质检";
            // 
            // trlistFile
            // 
            this.trlistFile.CheckBoxes = System.Windows.Forms.CheckBoxesTypes.Recursive;
            treeListViewItemCollectionComparer1.Column = 0;
            treeListViewItemCollectionComparer1.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.trlistFile.Comparer = treeListViewItemCollectionComparer1;
            this.trlistFile.HideSelection = false;
            this.trlistFile.Location = new System.Drawing.Point(9, 20);
            this.trlistFile.Name = "trlistFile";
            this.trlistFile.Size = new System.Drawing.Size(650, 306);
            this.trlistFile.SmallImageList = this.imageList1;
            this.trlistFile.TabIndex = 2;
            this.trlistFile.UseCompatibleStateImageBehavior = false;
            this.trlistFile.BeforeExpand += new System.Windows.Forms.TreeListViewCancelEventHandler(this.trlistFile_BeforeExpand);
            this.trlistFile.BeforeCollapse += new System.Windows.Forms.TreeListViewCancelEventHandler(this.trlistFile_BeforeCollapse);
            this.trlistFile.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.trlistFile_ItemSelectionChanged);
            this.trlistFile.Leave += new System.EventHandler(this.trlistFile_Leave);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(588, 332);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(75, 23);
            this.btnCheck.TabIndex = 1;
            this.btnCheck.Text = "检查";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.btnFileCheck_Click);
            // 
            // lblMainprocessBar
            // 
            this.lblMainprocessBar.AutoSize = true;
            this.lblMainprocessBar.Location = new System.Drawing.Point(9, 385);
            this.lblMainprocessBar.Name = "lblMainprocessBar";
            this.lblMainprocessBar.Size = new System.Drawing.Size(101, 12);
            this.lblMainprocessBar.TabIndex = 1;
            this.lblMainprocessBar.Text = "当前检查文件名称";
            // 
            // btnQuit
            // 
            this.btnQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnQuit.Location = new System.Drawing.Point(582, 446);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(75, 23);
            this.btnQuit.TabIndex = 9;
            this.btnQuit.Text = "完成";
            this.btnQuit.UseVisualStyleBackColor = true;
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(491, 446);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 8;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lblSubProgressBar
            // 
            this.lblSubProgressBar.AutoSize = true;
            this.lblSubProgressBar.Location = new System.Drawing.Point(603, 385);
            this.lblSubProgressBar.Name = "lblSubProgressBar";
            this.lblSubProgressBar.Size = new System.Drawing.Size(65, 12);
            this.lblSubProgressBar.TabIndex = 10;
            this.lblSubProgressBar.Text = "当前检查项";
            // 
            // FormModelQC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(681, 474);
            this.Controls.Add(this.lblSubProgressBar);
            this.Controls.Add(this.btnQuit);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lblMainprocessBar);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormModelQC";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "模型质检";
            this.Load += new System.EventHandler(this.FormModelQC_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public delegate void CheckDelegate();

        public delegate void DoCheck(string strDllName, string strClassName, Document doc, Form form, ushort f, List<ushort> g);

        public delegate Document OpenDocDelegate(string strDoc, ushort m_checkType);

        public string m_strCurDocPath;

        /// <summary>
        /// 检查项xml文件全路径
        /// </summary>
        public string CheckItemXmlFullPath
        {
            get { return WelviVio.LIB.Product.DataLocation + "\\" + m_strChkItemXmlName; }
        }

        //存储检查通过的检查项id列表
        public static List<ushort> checkedItemLst = new List<ushort>();
        /// <summary>
        /// 检查类型
        /// </summary>
        private ushort m_checkType = 0;
        /// <summary>
        /// 记录有关联master文件路径的列表(包含原文件路径)
        /// </summary>
        public List<string> m_arAllFilePath = new List<string>();
        /// <summary>
        /// 显示当检查类别
        /// </summary>
        private MessageData m_ShowData;
        /// <summary>
        /// 进度条管理工具类
        /// </summary>
        private ProgressBarManager m_progressMgr = null;
        /// <summary>
        /// 文件夹路径
        /// </summary>
        private string m_sFileFolder = "";
        /// <summary>
        /// Revit程序类
        /// </summary>
        private UIApplication m_uiApp = null;
        /// <summary>
        /// 保存原始文件绝对路径
        /// </summary>
        private string m_strOldDocPath = "";
        /// <summary>
        /// 记录检查项目ID列表
        /// </summary>
        private List<string> m_arChkItemId = new List<string>();
        /// <summary>
        /// 右键菜单处理委托
        /// </summary>
        private EventHandler m_SetHandle = null;
        /// <summary>
        /// 右键菜单详细处理委托
        /// </summary>
        private EventHandler m_DetailHandle = null;
        /// <summary>
        /// 开启检查的线程
        /// </summary>
        public Thread m_thread = null;
        /// <summary>
        /// 记录检查点击退出按钮
        /// </summary>
        public bool m_bIsClickQuit = false;

        /// <summary>
        /// 检查开始日期
        /// </summary>
        private DateTime m_startTime = System.DateTime.Now;

        private string m_excelPath = "";

        /// <summary>
        /// 检查项读取类
        /// </summary>
        CheckItemReader m_itemReader = null;

        //全部检查通过或存在问题

        private bool isAllChecked = false;

        private string m_strChkItemXmlName = "CheckItem.xml";
        /// <summary>
        /// 文件详细按钮
        /// </summary>
        private Button btnFileSet = new Button();
        /// <summary>
        /// 文件详细按钮
        /// </summary>
        private Button btnFileDetail = new Button();
        /// <summary>
        /// 检查按钮
        /// </summary>
        private Button btnCheck;
        /// <summary>
        /// 当前检查项名称
        /// </summary>
        private Label lblMainprocessBar;
        private GroupBox groupBox1;
        private ImageList imageList1;
        /// <summary>
        /// 完成按钮（保存检查结果对话框）
        /// </summary>
        private Button btnQuit;
        private Button btnExport;
        private MyTreeListView trlistFile;
        /// <summary>
        /// 当前检查项的进度
        /// </summary>
        private Label lblSubProgressBar;

    }
}
