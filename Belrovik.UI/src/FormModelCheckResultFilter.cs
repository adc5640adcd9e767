/*
 * Shows the stored model-check results for one check type and sub-type in a list, reading them
 * from the report SQLite database once per document path, and lets the user narrow them with an
 * optional filter grid. On load the grid is restored from a cache file in the temp folder, or
 * built from defaults, and then the list columns are set and the query runs. The filter button
 * reruns the query, with the grid's checked conditions turned into a SQL WHERE fragment. When
 * enabled, a double-click selects a row's elements in the active Revit document. On close the grid
 * and window position go back into the cache file, focus and an Esc press go to Revit, and the
 * parent form is shown again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Belrovik.UI.Utils;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;
using Point = System.Drawing.Point;

namespace Belrovik.UI
{
    public partial class FormModelCheckResultFilter : Form
    {
        /// <summary>
        /// Check type and sub-type; every query matches both against the CheckType and CheckSubType
        /// columns, and the type also decides the column layout and double-click behaviour.
        /// </summary>
        private ushort m_nCheckID;
        private ushort m_nCheckSubID;
        /// <summary>
        /// Document paths queried one after another, with results appended; a null or empty entry
        /// drops the document restriction for that query.
        /// </summary>
        private List<string> m_lstDocPathNames;
        /// <summary>
        /// When false, element IDs are not parsed, each row gets InvalidElementId, and double-click
        /// does nothing.
        /// </summary>
        private bool m_bDbClickValid = true;
        private UIApplication m_uiApp = null;
        /// <summary>
        /// Maps the filter grid's visible condition names to ErrorOutput column names; its key
        /// count fixes how many grid rows ReadData reads and InitDlgByDefaultData builds.
        /// </summary>
        Dictionary<string, string> m_mapFilterName2DBKey = new Dictionary<string, string>();
        private ToolTip m_wndToolTip = new ToolTip();
        private Form m_parent = null;

        /// <summary>
        /// Only stores arguments and fills the name map; no data is read until the Load event.
        /// </summary>
        public FormModelCheckResultFilter(ushort nCheckID,ushort nCheckSubID, UIApplication uiApp, List<string> lstDocPathNames, Form parent, bool bDbClickValid =true)
        {
            m_lstDocPathNames = lstDocPathNames;
            m_nCheckID = nCheckID;
            m_nCheckSubID = nCheckSubID;
            m_uiApp = uiApp;
            m_parent = parent;
            m_bDbClickValid = bDbClickValid;
            // The map must be filled before Load, because both ReadData and InitDlgByDefaultData
            // loop over its keys.
            m_mapFilterName2DBKey.Add("构件ID", "ElemID");
            m_mapFilterName2DBKey.Add("楼层", "LevelName");
            m_mapFilterName2DBKey.Add("专业", "Major");
            m_mapFilterName2DBKey.Add("轴号", "Axis");
            InitializeComponent();
            // Tooltip delays are in milliseconds.
            m_wndToolTip.AutoPopDelay = 5000;
            m_wndToolTip.InitialDelay = 1000;
            m_wndToolTip.ReshowDelay = 500;
            m_wndToolTip.ShowAlways = true;
            m_wndToolTip.SetToolTip(chkFilter, "高级筛选");
            dataGridView.ShowCellToolTips = true;
        }

        /// <summary>
        /// Must run before UpdateListView, because the cells each item adds are laid out to match
        /// the columns left after this step.
        /// </summary>
        private void InitListView()
        {
            // Only check 1057 keeps the first column, which holds WarningName in UpdateListView;
            // every other check drops it so the element ID comes first.
            if (m_nCheckID.ToString() != "1057")
            {
                lvResult.Columns.RemoveAt(0);
            }
            lvResult.FullRowSelect = true;
            lvResult.MultiSelect = false;
        }
        /// <summary>
        /// 更新检查结果信息
        /// </summary>
        private void UpdateListView()
        {
            // The list is cleared first, so each filter run replaces the results rather than
            // appending to them.
            lvResult.Items.Clear();
            try
            {
                String strSql = GetFilterSQLSubString();
                // One database handle serves every document's query in the loop below.
                ReportDataDb reportDb = ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty);
                foreach (string docPathName in m_lstDocPathNames)
                {
                    string strSqlFull;
                    if (string.IsNullOrEmpty(docPathName))
                    {
                        strSqlFull = string.Format("select * from 'ErrorOutput' where ([CheckType]='{0}' and [CheckSubType]='{1}'",
                                                                    m_nCheckID.ToString(), m_nCheckSubID.ToString());
                    }
                    else
                    {
                        // Both sides are upper-cased, so the path match ignores case; for example,
                        // "c:\a.rvt" matches a stored "C:\A.rvt".
                        strSqlFull = string.Format("select * from 'ErrorOutput' where ([CheckType]='{0}' and [CheckSubType]='{1}' and UPPER(DocPathName)='{2}'",
                                                                m_nCheckID.ToString(), m_nCheckSubID.ToString(), EscapeSqlValue(docPathName.ToUpper()));
                    }
                    if (!string.IsNullOrEmpty(strSql))
                    {
                        // Example: for check 1002, sub 3, no path, and filter "([Major]='X')", the
                        // query ends "...[CheckSubType]='3'AND (([Major]='X')))".
                        strSqlFull = strSqlFull + "AND (" + strSql + ")";
                    }
                    strSqlFull = strSqlFull + ")";
                    DataTable dt = reportDb.ExecuteQuery(strSqlFull);
                    foreach (DataRow drItem in dt.Rows)
                    {
                        // Each row becomes a ReportDataBase kept in the item's Tag; the
                        // double-click handler reads it back from there.
                        ReportDataBase data = new ReportDataBase(docPathName);
                        data.CheckTypeID = (ushort)Convert.ToInt32(drItem["CheckType"].ToString());
                        data.CheckSubTypeID = (ushort)Convert.ToInt32(drItem["CheckSubType"].ToString());
                        data.WarningName = drItem["WarningName"].ToString();
                        data.WarningDescription = drItem["WarningDescription"].ToString();
                        data.ElemName = drItem["ElementName"].ToString();
                        ListViewItem li;
                        if (m_bDbClickValid) //支持双击定位视图功能
                        {
                            data.ElemID = new ElementId(Convert.ToInt32(drItem["ElemID"].ToString()));

                            String strElemIDsSec = drItem["ElemIDSec"].ToString();

                            if (!String.IsNullOrEmpty(strElemIDsSec))
                            {
                                // Secondary IDs may be separated by ASCII or full-width commas;
                                // each piece must parse as an integer, or the whole load stops in
                                // the catch below.
                                string[] strVals = strElemIDsSec.Split(new char[] { ',', '，' });
                                data.ElemIdSec = new List<ElementId>();
                                foreach (string elemId in strVals)
                                {
                                    data.ElemIdSec.Add(new ElementId(Convert.ToInt32(elemId.ToString())));
                                }
                            }
                        }
                        else
                        {
                            data.ElemID = ElementId.InvalidElementId;
                        }
                        data.Major = drItem["Major"].ToString();
                        data.FileDateTime = Convert.ToDateTime(drItem["FileDateTime"].ToString());
                        data.CheckDateTime = Convert.ToDateTime(drItem["CheckDateTime"].ToString());
                        data.DocPathName = drItem["DocPathName"].ToString();
                        data.Axis = drItem["Axis"].ToString();
                        data.SpecialWarningName = drItem["SpecialWarningName"].ToString();
                        data.LevelName = drItem["LevelName"].ToString();
                        // For check 1057 the item text is WarningName and the element ID becomes
                        // the first sub-item; otherwise the ID is the item text. A blank ID cell
                        // means InvalidElementId.
                        if (m_nCheckID == 1057)
                        {
                            li = new ListViewItem(data.WarningName);
                            li.SubItems.Add(data.ElemID == ElementId.InvalidElementId ? "" : data.ElemID.ToString());
                        }
                        else
                        {
                            li = new ListViewItem(data.ElemID == ElementId.InvalidElementId ? "" : data.ElemID.ToString());
                        }
                        li.Tag = data;
                        li.SubItems.Add(data.ElemName);
                        li.SubItems.Add(data.SpecialWarningName);
                        li.SubItems.Add(data.WarningDescription);
                        // Axis is the last value added and so fills the final column.
                        li.SubItems.Add(data.Axis);
                        lvResult.Items.Add(li);
                    }
                }
            }
            catch
            {
                // Any parse or query failure ends the whole load; items already added for earlier
                // rows or documents stay in the list.
                MessageBox.Show("读取报告数据出现错误！");
            }
        }
        /// <summary>
        /// 将字符串中的单引号转义，用于拼入 SQL 语句
        /// </summary>
        private static string EscapeSqlValue(string strVal)
        {
            // Doubling single quotes keeps a value such as O'Neil inside its SQL string literal as
            // 'O''Neil'.
            return strVal == null ? strVal : strVal.Replace("'", "''");
        }
        /// <summary>
        /// 根据筛选条件生成相应的 SQL子语句
        /// </summary>
        private string GetFilterSQLSubString()
        {
            // Any exception in the loop is swallowed and this empty string is returned, so the
            // query then runs without a filter.
            String strSql = "";
            try
            {
                List<String> strSqlSubItems = new List<string>();
                foreach (DataGridViewRow item in dataGridView.Rows)
                {
                    DataGridViewCheckBoxCell cell  = item.Cells[0] as DataGridViewCheckBoxCell;
                    // Rows whose checkbox is off are skipped, even when a value has been entered
                    // for them.
                    if((bool)cell.Value == false)   continue;
                    DataGridViewTextBoxCell cell1 = item.Cells[2] as DataGridViewTextBoxCell;
                    if(cell1.Value == null) continue;

                    String strVals = cell1.Value.ToString();
                    List<string> strFilterItems = GetFilterItems(strVals);

                    // Only an empty value gives an empty list; "A," still yields two items, the
                    // second being an empty string that matches empty column values.
                    if(strFilterItems.Count < 1)    continue;
                    DataGridViewTextBoxCell cell2 = item.Cells[1] as DataGridViewTextBoxCell;
                    // The name cell's text must be one of the map's keys, or the lookup throws and
                    // the whole filter falls back to empty.
                    string key = m_mapFilterName2DBKey[cell2.Value.ToString()];
                    string strSubItem = "";
                    int nCounts = strFilterItems.Count;
                    for (int i = 0; i < nCounts; i++)
                    {
                        if(i == 0)
                        {
                            strSubItem = string.Format("[{0}]='{1}'", key, EscapeSqlValue(strFilterItems[i]));
                        }
                        else
                        {
                            strSubItem += string.Format("[{0}]='{1}'", key, EscapeSqlValue(strFilterItems[i]));
                        }
                        if(i != (nCounts - 1))
                        {
                            strSubItem += "OR";
                        }
                    }

                    if(!string.IsNullOrEmpty(strSubItem))
                    {
                        strSqlSubItems.Add(string.Format("({0})", strSubItem));
                    }
                }
                if (strSqlSubItems.Count == 1)
                {
                    return strSqlSubItems[0];
                }
                if (strSqlSubItems.Count > 1)
                {
                    for (int i = 0; i < strSqlSubItems.Count; i++)
                    {
                        if (i == 0)
                        {
                            strSql = strSqlSubItems[i];
                        }
                        else
                        {
                            strSql += "AND";
                            strSql += strSqlSubItems[i];
                        }
                    }
                }
                
            }
            catch
            {
            }
            return strSql;
        }

        /// <summary>
        /// 将  item1,item2 列表 转化成 每项元素 返回
        /// </summary>
        private List<String> GetFilterItems(String strVals)
        {
            // Pieces are not trimmed, so "1F, 2F" yields " 2F" with a leading space, which is
            // compared literally.
            String strInputVal = strVals;
            if(!String.IsNullOrEmpty(strInputVal))
            {
                char[] delimiterChars = { ',', '，' };
                return strInputVal.Split(delimiterChars).ToList();
            }

           
            return new List<string>();
        }
        /// <summary>
        /// 将界面读出的数据进行保存
        /// </summary>
        private void SaveData()
        {
            // Uses a fixed file name in the user's temp folder, so every instance of this form
            // shares one cache.
            string strCacheFileDir = System.IO.Path.GetTempPath();
            String strCacheFileName = strCacheFileDir + @"FormModelCheckResultFilter.dat";

            // FileMode.Create overwrites any earlier cache.
            FileStream fsTemp = new FileStream(strCacheFileName, FileMode.Create);
            StreamWriter swTemp = new StreamWriter(fsTemp);
            //写程序框位置
            swTemp.WriteLine(this.Location.X);
            swTemp.WriteLine(this.Location.Y);
            // Layout written is: X, Y, filter flag (1 or 0), then per grid row its checkbox as 1
            // or 0, the condition name and the condition value, one per line; ReadData reads back
            // in exactly this order.
            ushort bChecked = (ushort)(chkFilter.Checked ? 1 : 0);
            swTemp.WriteLine(bChecked);
            foreach (DataGridViewRow dr in dataGridView.Rows)
            {
                foreach (DataGridViewCell cell in dr.Cells)
                {
                    int nIndex = cell.ColumnIndex;
                    switch (nIndex)
                    {
                        case 0:                         //是否有效
                            {
                                DataGridViewCheckBoxCell cell1 = cell as DataGridViewCheckBoxCell;
                                swTemp.WriteLine(((bool)cell1.Value) == true ? 1 : 0 );
                            }
                            break;
                        default:                        //条件名称  //条件值
                            {
                                DataGridViewTextBoxCell cell1 = cell as DataGridViewTextBoxCell;
                                String strVal = string.Empty;
                                // A null value is written as an empty line, so every row always
                                // takes three lines.
                                if (cell1.Value != null)
                                {
                                    strVal = cell1.Value.ToString();
                                }
                                swTemp.WriteLine(strVal);
                               
                            }
                            break;
                    }
                }
                
            }

            swTemp.Flush();
            swTemp.Close();
            fsTemp.Close();
        }
        /// <summary>
        /// 将缓存文件中数据读到界面中
        /// </summary>
        private bool ReadData()
        {
            string strCacheFileDir = System.IO.Path.GetTempPath();
            String strCacheFileName = strCacheFileDir + @"FormModelCheckResultFilter.dat";
            // Returns false when there is no cache, so the Load handler builds the default grid
            // instead.
            if(!File.Exists(strCacheFileName))
            {
                return false;
            }
            FileStream fsTemp = new FileStream(strCacheFileName, FileMode.Open);
            StreamReader srTemp = new StreamReader(fsTemp);
            srTemp.BaseStream.Seek(0L, SeekOrigin.Begin);
            try
            {
                // Values are read back in SaveData's order; a line that fails to convert ends
                // reading with false, and rows already added stay in the grid.
                int posx = Convert.ToInt32(srTemp.ReadLine());
                int posy = Convert.ToInt32(srTemp.ReadLine());
                Location = new Point(posx, posy);
                ushort bChecked = Convert.ToUInt16(srTemp.ReadLine());
                chkFilter.Checked = (bChecked == 1 ? true:false );
                // Reads exactly as many rows as the map has keys; the names come from the file,
                // not the map, so they must still match map keys for filtering to work.
                for (int i = 0; i < m_mapFilterName2DBKey.Keys.Count;i++ )
                {
                    DataGridViewRow dr = new DataGridViewRow();
                    DataGridViewCheckBoxCell cell1 = new DataGridViewCheckBoxCell();
                    bChecked = Convert.ToUInt16(srTemp.ReadLine());
                    cell1.Value = (bChecked == 1 ? true : false);
                    dr.Cells.Add(cell1);
                    DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                    cell2.Value = srTemp.ReadLine();
                    dr.Cells.Add(cell2);
                    DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
                    cell3.Value = srTemp.ReadLine();
                    dr.Cells.Add(cell3);
                    dataGridView.Rows.Add(dr);
                }
               
            }
            catch
            {
                return false;
            }
            finally
            {
                // The finally block closes the file on both success and failure.
                srTemp.Close();
                fsTemp.Close();
            }
            return true;
        }
        /// <summary>
        /// 按默认的初始化过滤条件表格
        /// </summary>
        private bool InitDlgByDefaultData()
        {
            // Used when there is no readable cache: it centres the form, turns the filter off and
            // adds one unchecked, empty-valued row per map key, in the order the dictionary
            // enumerates them.
            try
            {
                StartPosition = FormStartPosition.CenterScreen;
                chkFilter.Checked = false;
                for (int i = 0; i < m_mapFilterName2DBKey.Keys.Count; i++)
                {
                    DataGridViewRow dr = new DataGridViewRow();
                    DataGridViewCheckBoxCell cell1 = new DataGridViewCheckBoxCell();
                    cell1.Value = false;
                    dr.Cells.Add(cell1);
                    DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
                    cell2.Value = m_mapFilterName2DBKey.Keys.ElementAt(i);
                    dr.Cells.Add(cell2);
                    DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
                    cell3.Value = string.Empty;
                    dr.Cells.Add(cell3);
                    dataGridView.Rows.Add(dr);
                }
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// 更新界面的显示
        /// </summary>
        private void UpdateCtrlStatus()
        {
            // With the filter off, the grid panel is collapsed and the filter button disabled.
            splitContainer.Panel2Collapsed = !chkFilter.Checked;
            btnFilter.Enabled = chkFilter.Checked;
           
        }
        private void chkFilter_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCtrlStatus();
        }

        private void FormModelCheckResult_Load(object sender, EventArgs e)
        {
            Process currentProcess = Process.GetCurrentProcess();           // 获取当前进程
            IntPtr h = currentProcess.MainWindowHandle;
            // The grid must be filled by cache or defaults before UpdateCtrlStatus reads chkFilter
            // and UpdateListView reads the grid rows.
            if (!ReadData())
            {
                InitDlgByDefaultData();
            }
            // The double-click hint label is shown only when double-click locating is enabled.
            label1.Visible = m_bDbClickValid;
            UpdateCtrlStatus();
            InitListView();
            UpdateListView();
            UpdateResultView();
        }
        /// <summary>
        /// 更新检查结果概述
        /// </summary>
        private void UpdateResultView()
        {
            //记录检查的发现问题项
            int nSum = Convert.ToInt32(lvResult.Items.Count);
            // Builds a count summary of the list items, e.g. 12 items gives the text with 12.
            String strRetVal = string.Format("检查发现问题共计{0}项",nSum);
        }
        /// <summary>
        /// Picks a plan view for the element, falling back to the active view, then zooms the
        /// matching open UIView onto the element's bounding box and selects it; on any exception it
        /// returns whatever view it had found.
        /// </summary>
        public static View ZoomCenter(Element elem,UIDocument uiDoc)
        {
            View view = null;
            try
            {
                view = CommonMethod.UtilityTools.ActiveViewPlan(elem, uiDoc.Application);
                if (view == null)
                {
                    view = uiDoc.ActiveView;
                }

                BoundingBoxXYZ bb = elem.get_BoundingBox(view);
                //find uiView
                UIView uiView = null;
                IList<UIView> views = uiDoc.GetOpenUIViews();
                uiView = views.Where(e => e.ViewId == view.Id).FirstOrDefault<UIView>();
                // If that view is not open, no zoom or selection happens and the view is returned
                // as is.
                if (uiView == null)
                    return view;

                // Pads the box by 5 internal Revit length units (feet) in X and Y on each side, so
                // the element is not drawn at the very edge.
                XYZ spaceExetenedMin = new XYZ(-5.0, -5.0, 0.0);
                XYZ spaceExetenedMax = new XYZ(5.0, 5.0, 0.0);
                uiView.ZoomAndCenterRectangle(bb.Min + spaceExetenedMin,
                                               bb.Max + spaceExetenedMax);

                Assist.RevitVersionFuncs.ClearSelection(uiDoc.Selection);
                List<Element> selectElements = new List<Element>();
                selectElements.Add(elem);
                Assist.RevitVersionFuncs.SetSelection(uiDoc.Selection, selectElements);
                uiDoc.RefreshActiveView();

            }
            catch
            {
               
            }
            return view;
           
        }

        private void lvResult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // When double-click locating is off, every row's ID is InvalidElementId anyway, so
            // this early return keeps the handler from reaching Revit at all.
            if (!m_bDbClickValid) return;
            try
            {
                // Hit-testing finds the row under the cursor; a double-click on empty space leaves
                // Item null, and the resulting exception goes to the message box below.
                ListViewHitTestInfo hit = lvResult.HitTest(e.X, e.Y);  //lvw 为Listview控件名
                ListViewItem li = hit.Item;
                ReportDataBase data = li.Tag as ReportDataBase;
                if(data.ElemID == ElementId.InvalidElementId)
                {
                    return;
                }

                // For check 1001 nothing more happens; every other check selects the element and
                // any secondary elements.
                if (m_nCheckID != 1001)
                {
                    UIDocument uiDoc = m_uiApp.ActiveUIDocument;
                    // Elements are looked up in the active document, whatever DocPathName the row
                    // came from.
                    Element elem = m_uiApp.ActiveUIDocument.Document.GetElement(data.ElemID);

                    Assist.RevitVersionFuncs.ClearSelection(uiDoc.Selection);
                    List<Element> selectElements = new List<Element>();
                    selectElements.Add(elem);

                    //如果有第二个关联构件id
                    if(data.ElemIdSec != null)
                    {
                        foreach(ElementId eid in data.ElemIdSec)
                        {
                            Element elemSec = uiDoc.Document.GetElement(eid);
                            // Secondary IDs not found in the active document are skipped.
                            if(elemSec != null)
                            {
                                selectElements.Add(elemSec);
                            }
                        }
                    }

                    Assist.RevitVersionFuncs.SetSelection(uiDoc.Selection, selectElements);
                    uiDoc.RefreshActiveView();
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Returns the first open UIView whose view's generating level has an elevation within 1e-6
        /// of the given view's level; null when the given view has no level or nothing matches.
        /// </summary>
        private UIView GetUIViewByLevel(Document doc, IList<UIView> uiViews, View view)
        {
            if (view.GenLevel == null)
            {
                return null;
            }
            foreach (UIView uiV in uiViews)
            {
                View v = doc.GetElement(uiV.ViewId) as View;
                Level level = v.GenLevel;
                if (level == null)
                {
                    continue;
                }
                if (Math.Abs(level.Elevation - view.GenLevel.Elevation) <= 1e-6)
                {
                    return uiV;
                }
            }
            return null;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            UpdateListView();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Saved before the base call, while the grid still holds the user's values.
            SaveData();
            base.OnClosed(e);
            // After the form closes, focus is sent to the Revit main window, Esc is pressed there,
            // and the parent form is reshown owned by that window.
            SetFocus2Revit();
            KeyDownEscape();

            if (m_parent != null)
            {
                m_parent.Show(WelviVio.LIB.HYWindowHandle.Owner(
                    Process.GetCurrentProcess().MainWindowHandle));
            }
        }
        /// <summary>
        /// 参考自【外部程序热建模插件】，把焦点切回Revit内
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd,   // handle to destination window  
                                        int wMsg,       // message  
                                        IntPtr wParam,  // first message parameter  
                                        IntPtr lParam   // second message parameter  
                                    );
        /// <summary>
        /// Sends message 0x07 with zero parameters to the current process's main window handle and
        /// returns SendMessage's result.
        /// </summary>
        private int SetFocus2Revit()
        {
            int num = 0x07;
            Process currentProcess = Process.GetCurrentProcess();           // 获取当前进程
            WelviVio.LIB.HYWindowHandle m_revit_handle = new WelviVio.LIB.HYWindowHandle(currentProcess.MainWindowHandle);

            return SendMessage(m_revit_handle.Handle, num, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// 参考自【外部程序热建模插件】，按Esc键
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// Synthesizes a key press and then a key release of virtual key 27, where flag 0 marks the
        /// press and flag 2 the release.
        /// </summary>
        private void KeyDownEscape()
        {
            byte key = 27;
            int flagDown = 0;
            int flagUp = 2;

            try
            {
                keybd_event(key, 0, flagDown, 0);
                keybd_event(key, 0, flagUp, 0);
            }
            catch (EntryPointNotFoundException)
            {
                // Mono's user32 has no keybd_event; there is no Revit window there to take the Esc.
            }
        }
    }
}
