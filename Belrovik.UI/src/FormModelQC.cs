/*
 * Lets the user tick check types and items in a tree, then runs those checks against the active
 * Revit document on a worker thread while progress is shown on the form. Load builds the tree from
 * the check-item XML and creates the progress manager, and a later Check click depends on both.
 * The worker calls each check back on the UI thread through Invoke and passes the form along.
 * Progress comes back as numbered window messages that DefWndProc turns into label text, row
 * status and progress steps. Selecting a row lays a settings or detail button over its third
 * column and swaps that button's click handler to match the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.DB;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using CommonMethod;
using BelviLio;
using Belrovik.UI.Check;
using Belrovik.UI.Utils;
using Belrovik.UI.TreeListViewData;
using Application = System.Windows.Forms.Application;
using ListViewItem = System.Windows.Forms.ListViewItem;
using TreeListView = System.Windows.Forms.TreeListView;
using TreeListViewItem = System.Windows.Forms.TreeListViewItem;
using UIApplication = Autodesk.Revit.UI.UIApplication;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Belrovik.UI.CheckUC;

namespace Belrovik.UI
{
    public partial class FormModelQC : Form
    {
        #region 构造函数

        /// <summary>
        /// Leaves m_uiApp unset and m_arAllFilePath empty, unlike the two-argument constructor, so
        /// nothing here seeds the paths that ModelCheck loops over.
        /// </summary>
        public FormModelQC()
        {
            InitializeComponent();
            this.trlistFile.DoubleClick += new EventHandler(trListFile_DoubleClick);
            // Export stays disabled until RecoverControls enables it after a check run.
            btnExport.Enabled = false;
        }

        public FormModelQC(UIApplication rvtUiApp, ushort checkType)
        {
            InitializeComponent();
            m_uiApp = rvtUiApp;
            m_checkType = checkType;
            // ModelCheck repeats every selected check type once per entry in this list; with only
            // this path, each type runs once.
            m_arAllFilePath.Add(m_uiApp.ActiveUIDocument.Document.PathName);//添加当前文档路径
            this.trlistFile.DoubleClick += new EventHandler(trListFile_DoubleClick);
            btnExport.Enabled = false;
        }
        #endregion

        #region 树控件事件

        /// <summary>
        /// TreeListView双击选中该节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void trListFile_DoubleClick(object sender, EventArgs e)
        {
            // Flips the checked state of the focused row, so a double-click works like clicking
            // its checkbox.
            MyTreeListView lv = sender as MyTreeListView;
            if (lv.FocusedItem.Checked)
            {
                lv.FocusedItem.Checked = false;
            }
            else
            {
                lv.FocusedItem.Checked = true;
            }
        }

        #endregion

        #region 按钮事件
        private void btnCheck_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 集中检查的方法
        /// </summary>
        /// <param name="obj"></param>
        private static void Progress(object obj)
        {
            // Runs on the worker thread started by btnFileCheck_Click, so this pause does not
            // block the form.
            System.Threading.Thread.Sleep(1000);//方便看到进度条和等待界面
            FormModelQC frmCheck = obj as FormModelQC;
            List<string> fp = frmCheck.m_arAllFilePath;
            // InvokeDoCheck catches its own exceptions, so the quit test and reset below run after
            // both a normal and a failed run.
            frmCheck.InvokeDoCheck();
            // While a run is active, btnQuit_Click only sets this flag; the form is closed here
            // instead, through a message posted to it.
            if (frmCheck.m_bIsClickQuit)
            {
                FormMsgUntil.PostCloseMsg(frmCheck);
            }
            // Resets the shared stop flag; ModelCheck stops starting new checks while it is false,
            // so a later run would otherwise stop at once.
            CCheckBase.isContinue = true;
            // Aborting the current thread raises ThreadAbortException in it, so this is the last
            // statement the worker runs.
            frmCheck.m_thread.Abort();               //中断终止此线程  
        }

        private void InvokeDoCheck()
        {
            // Success path: run all checks, clear counters, queue the control restore, post the
            // result-count message, close the wait form and call the finish step.
            try
            {
                ModelCheck();
                CheckResultCounter.ResultCounterInstance.ClearAllResult();
                // BeginInvoke queues RecoverControls on the UI thread without waiting, so the
                // worker continues to the next step at once.
                this.BeginInvoke(new MethodInvoker(RecoverControls));//恢复启用可用的按钮
                FormMsgUntil.PostChkTypeResultCountMsg(this);
                UnloadGifProcess();//开启异步卸载进度GIF
                ShowFinishCheckForm();
            }
            catch (Exception)
            {
                #region 检查异常处理
                // The error path uses Invoke, which waits until the UI thread has restored the
                // controls and finished the progress bar.
                this.Invoke(new MethodInvoker(RecoverControls));//恢复启用可用的按钮
                this.Invoke(new MethodInvoker(FinishMainProgressBar));
                CheckResultCounter.ResultCounterInstance.ClearAllResult();
                //获取当前检查错误的类型名称和检查项名称
                string strTypeName = CheckItemXmlReader.GetTypeNameByTypeId((ushort)m_ShowData.TypeId);
                string strItmeName = CheckItemXmlReader.GetItemNameById((ushort)m_ShowData.TypeId, (ushort)m_ShowData.ItemId);
                string strErrAll = "执行异常：" + strTypeName + "-" + strItmeName;
                UnloadGifProcess();//开启异步卸载进度GIF
                MessageBox.Show(strErrAll);

                this.Invoke(new MethodInvoker(ShowFinishCheckForm));
                #endregion
            }
        }
        /// <summary>
        /// 检查
        /// </summary>
        private void ModelCheck()
        {
            // Each run begins by copying the bundled report database over the working report file,
            // so results from earlier runs are replaced.
            string originalPath = WelviVio.LIB.Product.DataLocation + "\\NanJingCheckReport.db3";
            // The working copy is C:\Data\CheckReport_v2.0.db3 on Windows (see ReportDataSqliteDbManage).
            string reportPath = ReportDataSqliteDbManage.ReportDatabasePath;
            // Both branches copy with overwrite on; the else branch first creates the folder that
            // File.Copy needs.
            if (Directory.Exists(Path.GetDirectoryName(reportPath)))
            {
                File.Copy(originalPath, reportPath, true);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(reportPath));
                File.Copy(originalPath, reportPath, true);
            }
            // One controller is shared by every check of the run and is given the Revit
            // application before use.
            UICheckItemCtrl uiCheckCtrl = new UICheckItemCtrl();
            uiCheckCtrl.m_uiApp = m_uiApp;
            // Maps each ticked check type ID to the list of its ticked item IDs; the tree is
            // disabled during the run, so this selection stays fixed.
            Dictionary<ushort, List<ushort>> dicCheckItem = TreeListViewItemManager.GetAllCheckedItemDic(trlistFile);
            // The active document is passed to every check; strPath below only sets
            // m_strCurDocPath.
            Document doc = m_uiApp.ActiveUIDocument.Document;
            string tempPath = Path.GetTempPath();
            // Removes the previous run's information file from the temp folder before any check
            // starts.
            string filepath = tempPath + "CurrentCheckInfomation.dat";
            if (File.Exists(filepath))
            {
                File.Delete(filepath); //注释掉可以查询上次检查的信息
            }
            //遍历主文档和所有关联文档
            foreach (string strPath in m_arAllFilePath)
            {
                // The break below exits only this inner loop; the outer loop then moves to the
                // next path, where the flag test breaks again at once, so no further checks start.
                foreach (KeyValuePair<ushort, List<ushort>> kv in dicCheckItem)
                {
                    if (CCheckBase.isContinue == false)
                    {
                        break;//终止检查标志
                    }
                    //遍历所有检查项，一一调用检查函数
                    try
                    {
                        // Set before each check so DefWndProc labels progress and records results
                        // against this path.
                        m_strCurDocPath = strPath; //检查文档路径
                        //通过类型ID调用类的方法
                        string strDynMethod = m_itemReader.GetCheckTypeDllName(kv.Key);
                        string strDynClass = m_itemReader.GetCheckTypeClassName(kv.Key);
                        // Invoke runs DoCheck on the form's UI thread and blocks the worker until
                        // it returns, so checks run one at a time in dictionary order; the form is
                        // passed so the check can post progress messages to it.
                        this.Invoke(new DoCheck(uiCheckCtrl.DoCheck), new object[] { strDynMethod, strDynClass, doc, this, kv.Key, kv.Value });
                        // The list is static, so its contents outlive this form, and each path
                        // adds the type ID once more.
                        checkedItemLst.Add(kv.Key); //将已经检查的添加进去
                       
                    }
                    catch (Exception ex)
                    {
                        // A failing type is reported and the loop goes on with the next type.
                        MessageBox.Show("执行异常：" + CheckItemXmlReader.GetTypeNameByTypeId(kv.Key) + " " + ex.Message);
                    }
                    Thread.Sleep(50);   //这个必须要加，延迟一下可以创建SQLite对象，有新的线程连接，而不是主线程连接
                }
            }
        }

        /// <summary>
        /// 检查完成窗口
        /// </summary>
        private void ShowFinishCheckForm()
        {
        }

        #endregion

        #region 初始化函数
        /// <summary>
        /// InitData must run first: it creates the reader, the progress manager and the tree rows
        /// that the buttons and the Check click use.
        /// </summary>
        private void FormModelQC_Load(object sender, EventArgs e)
        {
            InitData();
            InitButton();
        }

        #region 数据初始化

        /// <summary>
        /// 数据初始化
        /// </summary>
        private void InitData()
        {
            // Resolves to the product data folder plus CheckItem.xml.
            String filename = CheckItemXmlFullPath;
            //加载检查项配置表
            m_itemReader = new CheckItemReader(filename);
            // The reader must be loaded before the tree is filled and before ModelCheck asks it
            // for DLL and class names.
            m_itemReader.Load();
            // Created once and bound to the main label; CreateProgressBar and DefWndProc call it
            // without a null test.
            if (m_progressMgr == null)
            {
                m_progressMgr = new ProgressBarManager(lblMainprocessBar);//人工检查不需要进度条
            }
            InitTreeListView(trlistFile);
            SetFileTreeListItems(m_itemReader);
        }

        /// <summary>
        /// 树控件初始化
        /// </summary>
        /// <param name="treeListView"></param>
        private void InitTreeListView(TreeListView treeListView)
        {
            {
                // Four columns with blank headers: DefWndProc writes row status into column 1, and
                // DrawButton places buttons over column 2.
                treeListView.Columns.Add("       ", 200);
                treeListView.Columns.Add("       ", 80);
                treeListView.Columns.Add("      ", 120);
                treeListView.Columns.Add("      ", 80);
            }
            //设置行头不显示
            treeListView.HeaderStyle = ColumnHeaderStyle.None;
        }

        /// <summary>
        /// 设置检查文件检查项
        /// </summary>
        /// <param name="ItemReader"></param>
        private void SetFileTreeListItems(CheckItemReader ItemReader)
        {
            List<string> arTypeId = new List<string>();
            // The project category stored in the active document decides which check types appear
            // in the tree.
            string sPBJDL = CCheckBase.GetProjectInfoBjdl(m_uiApp.ActiveUIDocument.Document);
            //如果为道路模型则注释掉一部分检查，排水模型注释掉另一部分检查
            if (sPBJDL == "道路交通")
            {
                // The first category value lists five types.
                arTypeId.Add(CheckClassType.m_strProjectInfoCheck);
                arTypeId.Add(CheckClassType.m_strRoadCenterCheck);
                arTypeId.Add(CheckClassType.m_strModelDefineCheck);
                arTypeId.Add(CheckClassType.m_strCheckedTagCheck);
                arTypeId.Add(CheckClassType.m_strRadiusRedLineCheck);
            }
            else if (sPBJDL == "市政管线")
            {   
                 // The second category value lists four types, including the pipe and node checks.
                 arTypeId.Add(CheckClassType.m_strProjectInfoCheck);
                arTypeId.Add(CheckClassType.m_strNodePropertyCheck);
                arTypeId.Add(CheckClassType.m_strPipePropertyCheck);
                arTypeId.Add(CheckClassType.m_strTreeRelationshipCheck);
            }
            else
            {
                // Any other value, including an empty one, lists all eight types; the project info
                // check is in every list.
                arTypeId.Add(CheckClassType.m_strProjectInfoCheck);
                arTypeId.Add(CheckClassType.m_strRoadCenterCheck);
                arTypeId.Add(CheckClassType.m_strModelDefineCheck);
               
                arTypeId.Add(CheckClassType.m_strCheckedTagCheck);
                arTypeId.Add(CheckClassType.m_strRadiusRedLineCheck);
                arTypeId.Add(CheckClassType.m_strNodePropertyCheck);
                arTypeId.Add(CheckClassType.m_strPipePropertyCheck);
                arTypeId.Add(CheckClassType.m_strTreeRelationshipCheck);
            }

            //加载检查大类
            TreeListViewItemManager.SetTreeListItems2(ItemReader, arTypeId, trlistFile);
        }

        #endregion

        #endregion

        #region 树控件事件
        /// <summary>
        /// Expanding moves rows, but the overlay buttons sit at fixed pixel positions, so they are
        /// hidden first.
        /// </summary>
        private void trlistFile_BeforeExpand(object sender, TreeListViewCancelEventArgs e)
        {
            HideButtons();
        }

        /// <summary>
        /// Collapsing moves rows as well, so the buttons are hidden for the same reason.
        /// </summary>
        private void trlistFile_BeforeCollapse(object sender, TreeListViewCancelEventArgs e)
        {
            HideButtons();
        }

        private void trlistFile_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
        }
        /// <summary>
        /// Leaving the tree hides both overlay buttons so they do not stay over a row that has lost
        /// focus.
        /// </summary>
        private void trlistFile_Leave(object sender, EventArgs e)
        {
            btnFileSet.Visible = false;
            btnFileDetail.Visible = false;
        }

        /// <summary>
        /// Chooses the overlay button by the row's Tag type: CheckType rows may get the settings
        /// button, CheckItemData rows get the detail button, and any other tag hides both. WinForms
        /// raises this event on deselection too, so the button follows whichever row changed.
        /// </summary>
        private void trlistFile_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                TreeListView tr = sender as TreeListView;
                // Any exception in this handler is caught below and ignored, leaving the buttons
                // as they were.
                TreeListViewItem treeItem = tr.GetItemAt(e.Item.Position);
                if (treeItem.Tag is CheckType)
                {
                    CheckType ct = treeItem.Tag as CheckType;
                    // Only types whose TypeSetting equals "1" get the settings button; for others
                    // it is hidden.
                    if (ct.TypeSetting.Equals("1"))
                    {
                        SortedList<int, Button> arButton = new SortedList<int, Button>();
                        arButton.Add(2, btnFileSet);
                        DrawButton(e, arButton);
                        ushort m_nItemId = ItemTagUntil.TypeTagToTypeId(treeItem.Tag);
                        UICheckItemCtrl itemCtrl = new UICheckItemCtrl();
                        // m_SetHandle keeps the handler last attached to btnFileSet, so the next
                        // selection can pass it in to be replaced or detached.
                        EventHandler newHandle = itemCtrl.GetSettingEventhandle(m_nItemId);
                        if (newHandle != null)
                        {
                            itemCtrl.AddSetingButtonEvent(btnFileSet, m_SetHandle, newHandle);
                            m_SetHandle = newHandle;
                        }
                        else if (m_SetHandle != null)
                        {
                            itemCtrl.SubSetingButtonEvent(btnFileSet, m_SetHandle);
                        }
                    }
                    else
                    {
                        if (btnFileSet.Visible)
                        {
                            btnFileSet.Visible = false;
                        }
                    }

                    if (btnFileDetail.Visible)
                    {
                        btnFileDetail.Visible = false;
                    }
                }
                else if (treeItem.Tag is CheckNextType)
                {
                    if (btnFileDetail.Visible)
                    {
                        btnFileDetail.Visible = false;
                    }
                    if (btnFileSet.Visible)
                    {
                        btnFileSet.Visible = false;
                    }
                }
                else if (treeItem.Tag is CheckItemData)
                {
                    // Item rows get the detail button over column 2, and the settings button is
                    // hidden.
                    SortedList<int, Button> arButton = new SortedList<int, Button>();
                    arButton.Add(2, btnFileDetail);
                    DrawButton(e, arButton);
                    UICheckItemCtrl listViewCtrl = new UICheckItemCtrl();
                    listViewCtrl.m_uiApp = m_uiApp;
                    listViewCtrl.m_parentForm = this;
                    // The controller is given the type, the item and all document paths so its
                    // detail handler can find this item's results.
                    ushort m_nTypeId = ItemTagUntil.ItemTagToTypeId(treeItem.Tag);
                    listViewCtrl.m_nTypeId = m_nTypeId;
                    listViewCtrl.m_nItemId = ItemTagUntil.ItemTagToItemId(treeItem.Tag);
                    listViewCtrl.m_arDocFullPath = m_arAllFilePath;
                    // Zoom type 0 turns double-click off in the detail view; any other value turns
                    // it on.
                    ushort nZoomType = ItemTagUntil.ItemTagToZoomType(treeItem.Tag);
                    if (nZoomType == 0)
                    {
                        listViewCtrl.m_bDblClick = false;
                    }
                    else
                    {
                        listViewCtrl.m_bDblClick = true;
                    }
                    listViewCtrl.m_ChkTypeItemid = ItemTagUntil.ItemTagToTypeItemString(treeItem.Tag);
                    // Same swap as for the settings button: m_DetailHandle tracks the handler
                    // currently attached to btnFileDetail.
                    EventHandler newHandle = listViewCtrl.GetDetailEventhandle();
                    if (newHandle != null)
                    {
                        listViewCtrl.AddSetingButtonEvent(btnFileDetail, m_DetailHandle, newHandle);
                        m_DetailHandle = newHandle;
                    }
                    else if (m_DetailHandle != null)
                    {
                        listViewCtrl.SubSetingButtonEvent(btnFileDetail, m_DetailHandle);
                    }
                    if (btnFileSet.Visible)
                    {
                        btnFileSet.Visible = false;
                    }
                }
                else
                {
                    // Rows with any other tag, or none, hide both buttons.
                    if (btnFileDetail.Visible)
                    {
                        btnFileDetail.Visible = false;
                    }
                    if (btnFileSet.Visible)
                    {
                        btnFileSet.Visible = false;
                    }
                }
            }
            catch (System.Exception)
            {
                return;
            }


        }
        #endregion

        #region 检查，就是FormCheck.cs里面的那个Check事件
        private void btnFileCheck_Click(object sender, EventArgs e)
        {
            //获取检查的大类别ID和小类的ID，放到字典中
            Dictionary<ushort, List<ushort>> dicItem = TreeListViewItemManager.GetAllCheckedItemDic(trlistFile);
            // With nothing ticked, the counters are cleared and no thread starts.
            if (dicItem.Count == 0)
            {
                MessageBox.Show("请选择检查项!");
                CheckResultCounter.ResultCounterInstance.ClearAllResult();
                return;
            }
            try
            {
                // Remembered for IsTongguoZhijian, which counts a run as passed only when every
                // item was ticked.
                isAllChecked = TreeListViewItemManager.GetItemsIsChecked(trlistFile);
                CreateProgressBar();
                InvalidControls();
                InitGifProcess();   //初始化进度条
                // The static Progress method gets the form through the thread parameter.
                m_thread = new Thread(new ParameterizedThreadStart(Progress));
                m_thread.Start(this);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 启用可用控件
        /// <summary>
        /// 启用可用控件
        /// </summary>
        private void InvalidControls()
        {
            // Locks the tree and export during a run; the Finish button stays enabled so the user
            // can ask to quit.
            bool bFlag = false;
            trlistFile.Enabled = bFlag;
            btnExport.Enabled = bFlag;
        }

        private void RecoverControls()
        {
            // Called on the UI thread through BeginInvoke or Invoke from the worker once checks
            // end.
            bool bFlag = true;
            trlistFile.Enabled = bFlag;
            btnExport.Enabled = bFlag;
        }
        #endregion

        #region 显示检查信息
        /// <summary>
        /// 查找检查项
        /// </summary>
        /// <param name="checkName"></param>
        /// <returns></returns>
        private TreeListViewItem GetCurrentCheckItem(string checkName)
        {
            // Compares each second-level row's parent, a top-level row, with checkName and returns
            // the first child of the first match. For top rows A and B and checkName equal to B's
            // text, it returns B's first child; if B has no children, it falls back to row A.
            TreeListViewItem treeItem = null;
            for (int n = 0; n < trlistFile.Items.Count; n++)
            {
                foreach (TreeListViewItem arTreeItem in trlistFile.Items[n].Items)
                {
                    if (arTreeItem.Parent.Text == checkName)
                    {
                        treeItem = arTreeItem;
                        return treeItem;
                    }
                }
            }

            if (treeItem == null)
            {
                treeItem = trlistFile.Items[0];
            }
            return treeItem;
        }

        private void ShowMainProgressName()
        {
            // Builds the label as type name, two spaces and the file name; for a current path
            // ending in a.rvt, the label ends in "  a.rvt".
            string sTypeName = m_itemReader.GetCheckTypeName((ushort)m_ShowData.TypeId);
            string fileName2 = Path.GetFileName(m_strCurDocPath);
            lblMainprocessBar.Text = sTypeName + "  " + fileName2;
            // Pumps pending messages so the label repaints while a check holds the UI thread.
            Application.DoEvents();

        }

        /// <summary>
        /// 主界面读取信息
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            // Handles the custom message numbers posted by the check code and passes every other
            // message to the base window procedure.
            switch (m.Msg)
            {
                // Stores the payload in m_ShowData, which the label and the error report in
                // InvokeDoCheck read later; any failure here is ignored.
                case 1025:
                    try
                    {
                        TreeListViewItemCollection tc = trlistFile.Items;
                        m_ShowData = FormMsgUntil.GetMsgData(ref m);
                        ShowMainProgressName();
                        string strTypeName1 = CheckItemXmlReader.GetTypeNameByTypeId((ushort)m_ShowData.TypeId); //获取大类的名称
                        string strItmeName = CheckItemXmlReader.GetItemNameById((ushort)m_ShowData.TypeId, (ushort)m_ShowData.ItemId); //获取小类的名称
                    }
                    catch
                    {
                    }
                    break;
                // Writes the result for this type and item against the current document path; on
                // failure it returns without calling the base procedure.
                case 1026:
                    try
                    {
                        MessageData msgData1 = FormMsgUntil.GetMsgData(ref m);
                        TreeListViewItemManager.SetTreeListViewItemResult(trlistFile, msgData1.TypeId, msgData1.ItemId, m_strCurDocPath);
                    }
                    catch (System.Exception)
                    {
                        return;
                    }
                    break;
                // Marks the type's row as finished and shows 100% in the sub-progress label.
                case 1028:
                    MessageData msgData3 = FormMsgUntil.GetMsgData(ref m);
                    string chkName = m_itemReader.GetCheckTypeName((ushort)msgData3.TypeId);
                    TreeListViewItem tlvItem3 = GetCurrentCheckItem(chkName);
                    tlvItem3.SubItems[1].Text = "已检查";
                    ShowSubProgressCheckPercent("100.00%");//一个检查项完成，进度100%
                    Application.DoEvents();
                    break;
                // Marks the type's row as in progress.
                case 1029:
                    MessageData msgData4 = FormMsgUntil.GetMsgData(ref m);
                    string strChkName = m_itemReader.GetCheckTypeName((ushort)msgData4.TypeId);
                    TreeListViewItem tlvItem4 = GetCurrentCheckItem(strChkName);
                    tlvItem4.SubItems[1].Text = "检查中•••";
                    Application.DoEvents();
                    break;
                // Progress tick carrying a total in sunNum. At value 0 the bar is reset to that
                // total, the percent is taken before stepping, and reaching the total resets the
                // value to 0. For a total of 4, the ticks show 0%, 25%, 50% and 75%, then the
                // value goes back to 0.
                case 1027:
                    MessageData msgData5 = FormMsgUntil.GetMsgData(ref m);
                    int nDeviceCnt = msgData5.sunNum;
                    if (m_progressMgr.GetCurrentValue() == 0)
                    {
                        m_progressMgr.ReSetMainProgressBar(nDeviceCnt);
                    }
                    string strCurrentPercent = GetCurrentCheckPercent(nDeviceCnt, m_progressMgr.GetCurrentValue());
                    ShowSubProgressCheckPercent(strCurrentPercent);
                    m_progressMgr.MainStep(1);
                    if (m_progressMgr.GetCurrentValue() == nDeviceCnt)
                    {
                        m_progressMgr.SetCurrentValue(0);
                    }
                    Application.DoEvents();
                    break;
                // Recounts the result totals for every check type row in the tree.
                case 1035:
                    TreeListViewItemManager.SetAllChkTypeResultCount(trlistFile);
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 获得当前进度
        /// </summary>
        /// <param name="max">总进度</param>
        /// <param name="currentNum">当前进度</param>
        /// <returns></returns>
        private string GetCurrentCheckPercent(int max, int currentNum)
        {
            // Dividing as doubles keeps the fraction; with a max of 0 and currentNum of 0 the
            // result is NaN, which is formatted rather than thrown. "P" multiplies by 100 and uses
            // the current culture's percent format.
            return ((double)currentNum / (double)max).ToString("P");
        }

        private void ShowSubProgressCheckPercent(string percentStr)
        {
            lblSubProgressBar.Text = percentStr;
            Application.DoEvents();
        }
        #endregion

        #region 进度条控制
        /// <summary>
        /// 根据树控件所有被选中节点数动态创建进度条
        /// </summary>
        private void CreateProgressBar()
        {

            // There is one value list per ticked type, so nCheckTypeCnt is the number of ticked
            // check types.
            Dictionary<ushort, List<ushort>> dip = TreeListViewItemManager.GetAllCheckedItemDic(trlistFile);
            int nCheckTypeCnt = dip.Values.Count;//总共有多少种检查类别
            // GetTypeKeyCnt ignores its arguments and returns 100, so the main bar is set up for
            // 100 steps.
            int nTypeCnt = GetTypeKeyCnt(dip, m_arAllFilePath);
            m_progressMgr.InitProgessBar(nTypeCnt, nCheckTypeCnt, this, trlistFile.Width);
            m_progressMgr.ReSetMainProgressBar(nTypeCnt);
        }

        /// <summary>
        /// 通过Key值获取当前检查文件总数
        /// </summary>
        /// <param name="dicType"></param>
        /// <param name="arFilePath"></param>
        /// <returns></returns>
        private int GetTypeKeyCnt(Dictionary<ushort, List<ushort>> dicType, List<string> arFilePath)
        {

            // Fixed at 100 whatever the selected items or file paths are.
            int nCnt = 100;

            return nCnt;
        }

        #endregion

        #region GIF检查进度控制

        /// <summary>
        /// 初始化进度条风格
        /// </summary>
        private void InitGifProcess()
        {
            // Shows the wait form and sleeps half a second on the UI thread before centring it on
            // this form.
            this.Cursor = Cursors.AppStarting;
            WaitFormService.Create();
            Thread.Sleep(500);
            SetWaitFormLoaction();
        }

        /// <summary>
        /// 卸载进度条
        /// </summary>
        private void UnloadGifProcess()
        {
            // Called from the worker thread in InvokeDoCheck, on both the success and the error
            // path.
            WaitFormService.Close();
            this.Cursor = Cursors.Default;
        }

        private void SetWaitFormLoaction()
        {
            // Centre from integer halves; for Left 100 and Width 681 the x value is 100 + 340 =
            // 440.
            WaitFormService.SetLoaction(this.Left + this.Width / 2, this.Top + this.Height / 2);
        }

        private void SetWaitFormActive()
        {
            WaitFormService.SetActive();
        }

        private void FinishMainProgressBar()
        {
            // Used only on the error path of InvokeDoCheck.
            m_progressMgr.FinishProgressBar();
        }

        #endregion

        #region 窗口关闭按钮事件
        /// <summary>
        /// 窗口关闭响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuit_Click(object sender, EventArgs e)
        {
            //关闭时将通过检查的项、检查结果放入arChkQuaItem中
            List<KeyValuePair<ushort, ushort>> arChkQuaItem = TreeListViewItemManager.GetAllChkedItemPair(trlistFile);
            // Rebuilds the list of joined type and item ID strings from the ticked pairs each time
            // Finish is clicked.
            m_arChkItemId.Clear();
            foreach (KeyValuePair<ushort, ushort> kv in arChkQuaItem)
            {
                string strJoinMajorMinor = StringJoinUntil.GetSubJoinString(kv.Key, kv.Value);
                m_arChkItemId.Add(strJoinMajorMinor);
            }

            //用户点击退出，将把线程设置为用户点击退出状态
            //如果工程文件很大，检查还没有检查完一半，轮询到下一个检查项，退出操作需要时间，防止用户狂点，需要判断！
            if ((m_thread == null) || ((m_thread != null) && !m_thread.IsAlive))
            {
                this.Close();
            }
            else
            {
                m_bIsClickQuit = true;
                FormCheckMainDataUtil.MainDlgQuitState = true;
                return;
            }
        }

        //增加查看按钮

        private void InitButton()
        {
            // The buttons are children of the tree, so the sub-item bounds used by DrawButton are
            // already in the right coordinate space.
            btnFileSet.Visible = false;
            btnFileDetail.Visible = false;
            trlistFile.Controls.Add(btnFileSet);
            trlistFile.Controls.Add(btnFileDetail);
        }

        /// <summary>
        /// For each column index and button pair, covers that cell exactly, since all offsets are
        /// 0, and copies the cell's text as the caption. With the widths from InitTreeListView and
        /// no resizing or scrolling, column 2 starts 280 pixels from the row's left edge and the
        /// button is 120 wide.
        /// </summary>
        private void DrawButton(ListViewItemSelectionChangedEventArgs e, SortedList<int, Button> arButton)
        {
            int nWidth = 0;
            int nHeight = 0;
            int nAddtionWidth = 0;
            int nAddtionHeight = 0;

            foreach (KeyValuePair<int, Button> kv in arButton)
            {
                int nIndex = kv.Key;
                Button sp = kv.Value;
                ListViewItem.ListViewSubItem subItem = e.Item.SubItems[nIndex];
                Rectangle arrect = new Rectangle(subItem.Bounds.X + nAddtionWidth, subItem.Bounds.Y + nAddtionHeight,
                    subItem.Bounds.Width - nWidth, subItem.Bounds.Height - nHeight);
                sp.Size = new Size(arrect.Width, arrect.Height);
                sp.Text = subItem.Text;
                sp.FlatStyle = FlatStyle.System;
                sp.Visible = true;
                sp.Location = new Point(arrect.Left, arrect.Top);
            }

        }

        private void SetButtonPosition(Button btn, Point pt)
        {
            btn.Location = pt;
        }

        private void HideButtons()
        {
            // Each button is hidden only if it is currently visible.
            if (btnFileSet.Visible)
            {
                btnFileSet.Visible = false;
            }
            if (btnFileDetail.Visible)
            {
                btnFileDetail.Visible = false;
            }
        }
        #endregion

        #region 保存检查软件和数据库中文件名称
       //保存关联master文档名称
        private void SaveDataToTempFile(List<string> names)
        {
            // Writes one name per line to LinkDocNames.dat in the temp folder, first deleting any
            // existing file.
            string tempPath = Path.GetTempPath();
            string filepath = tempPath + "LinkDocNames.dat";
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            //开始写入
            foreach (string name in names)
            {
                // Flush and Close on the writer must come before the stream is closed so the
                // buffered lines reach the file.
                sw.WriteLine(name);
            }
            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            fs.Close();
        }

        private List<string> GetAllLinkedDocumentName(Document doc)
        {
            // Collects the full paths of loaded linked documents; GetLinkDocument returns null for
            // an unloaded link, so those are skipped, and a link placed twice adds its path twice.
            List<string> arDocName = new List<string>();
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            IList<Element> arLinkInstance = fec.OfClass(typeof(RevitLinkInstance)).ToElements();
            foreach (Element ele in arLinkInstance)
            {
                RevitLinkInstance linkInst = ele as RevitLinkInstance;
                string sLinkFullPath = linkInst.GetLinkDocument()?.PathName;
                if (sLinkFullPath != null)
                {
                    arDocName.Add(sLinkFullPath);
                }
            }
            return arDocName;
        }
        #endregion

        #region 检查通过
        /// <summary>
        /// 如果检查错误数为零，则是检查通过
        /// </summary>
        /// <returns></returns>
        private bool IsTongguoZhijian()
        {
            // Passes only when the report database records zero errors for the active document's
            // path and the last Check click had every item ticked.
            ReportDataDb database = ReportDataSqliteDbManage.ActiveReportDatabase(String.Empty);

            return database.GetReportCheckErrorCount(m_uiApp.ActiveUIDocument.Document.PathName) == 0 && isAllChecked == true;
        }

        #endregion

        #region GIS导出
        private void btnExport_Click(object sender, EventArgs e)
        {
            bool isWall = false;
            // Export is handed entirely to CmdExport, which receives the Revit application.
            CmdExport.NjProjEntry(m_uiApp);
        }

        #endregion
    }
}
