/*
 * Hooks the window that Revit draws the active view into, so callers receive its mouse moves and
 * paint notifications and get a Graphics to draw on it. The constructor finds the active UIView,
 * then the MDI child window whose title contains the view name, then the descendant whose class
 * name contains AfxFrameOrView, and replaces that window's procedure with WndMsgProc. WndMsgProc
 * passes each message to the previous procedure first and then raises OnMouseActivity or
 * OnPaintEvent. Dispose restores the previous procedure and disposes the shared Graphics.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace WndUtility
{
    public class WndMsgManager : IDisposable
    {
        /// <summary>
        /// OnMouseActivity is an event, but OnPaintEvent is a public delegate field, so assigning
        /// to it with = replaces any handlers already attached.
        /// </summary>
        public event MouseEventHandler OnMouseActivity;
        public PaintEventHandler OnPaintEvent;
        // mdi子窗口句柄
        private IntPtr m_hWndMDIChild = IntPtr.Zero;
        // mdi子窗口client句柄
        private IntPtr m_hWndMDIChildClient = IntPtr.Zero;
        // mdi子窗口图形句柄
        private Graphics m_gMDIChildClient = null;
        // 当前窗口消息过程
        private DllImportManeger.NewWndProc m_hWndViewProcNew = null;
        // 当前窗口消息过程旧值，用于回调
        private IntPtr m_hWndViewProcOld = IntPtr.Zero;
        // UIDocument
        private UIDocument m_uiDoc = null;
        // 当前UIView激活
        private UIView m_uiViewActive = null;

        // Dispose
        private bool m_AlreadyDisposed = false;

        /// <summary>
        /// Order matters, because each lookup uses the handle stored by the one before it. The bool
        /// results are not inspected, so a failed lookup leaves MDIChildHandle or
        /// MDIChildClientHandle at IntPtr.Zero. The new procedure delegate is kept in a field
        /// because native code holds a pointer to it, and the delegate must stay reachable while
        /// the hook is in place.
        /// </summary>
        public WndMsgManager(UIDocument uiDoc)
        {
            // document
            m_uiDoc = uiDoc;
            GetCurActiveUiView();
            // 获取mdi子窗口句柄
            GetMDIChildWindowHandle();
            // 获取mdi子窗口client句柄
            GetMDIChildClientHandle();
            // 覆盖窗口过程
            m_hWndViewProcNew = new DllImportManeger.NewWndProc(WndMsgProc);

            // 获取图形操作句柄
            m_hWndViewProcOld = DllImportManeger.SetWindowLong(m_hWndMDIChildClient, (int)WindowLongEnum.GWL_WNDPROC, m_hWndViewProcNew);
            // This Graphics is created once and shared by every WM_PAINT notification.
            m_gMDIChildClient = Graphics.FromHwnd(this.MDIChildClientHandle);
        }

        /// <summary>
        /// If the object was never disposed, the finalizer runs the same restore path as Dispose.
        /// </summary>
        ~WndMsgManager()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (m_AlreadyDisposed)
            {
                return;
            }

            // Restores the saved procedure so the window stops calling into WndMsgProc.
            DllImportManeger.SetWindowLong(m_hWndMDIChildClient, (int)WindowLongEnum.GWL_WNDPROC, m_hWndViewProcOld);
            m_gMDIChildClient.Dispose();

            m_AlreadyDisposed = true;
        }
        #region  获取UiDocument当前激活view
        private bool GetCurActiveUiView()
        {
            bool isGetActiveView = false;
            // First throws when no open view has the active view's id. The catch turns that into
            // false and leaves m_uiViewActive null, and ViewActive later dereferences it.
            try
            {
                // 获取当前打开视图
                IList<UIView> views = m_uiDoc.GetOpenUIViews();

                // 从当前打开视图中获取
                m_uiViewActive = views.First<UIView>(view => (view.ViewId == this.m_uiDoc.ActiveView.Id));
                isGetActiveView = (m_uiViewActive != null);
            }
            catch
            {
                isGetActiveView = false;
            }

            return isGetActiveView;
        }
        #endregion
        #region 获取mdi子窗口句柄
        /// <summary>
        /// 获取所有MDIChild窗体的句柄
        /// </summary>
        /// <returns>true: 成功 false: 失败</returns>
        private bool GetMDIChildWindowHandle()
        {
            IntPtr intPtrKey = IntPtr.Zero;
            try
            {
                // 获取MDIClient子窗口
                IntPtr curProcessHandle = Process.GetCurrentProcess().MainWindowHandle;
                // Finds the child of the process main window that has class MDIClient and an empty
                // title.
                IntPtr hWndMDIClient = DllImportManeger.FindWindowEx(curProcessHandle, IntPtr.Zero, "MDIClient", "");

                // 定义结构体
                intPtrKey = Marshal.StringToHGlobalAnsi(this.m_uiDoc.ActiveView.Name);
                // The view name goes into unmanaged ANSI memory and reaches each callback as its
                // lParam. The callback delegate is only needed during this synchronous
                // enumeration, and the memory is freed in finally.
                DllImportManeger.EnumChildWindows(hWndMDIClient, new DllImportManeger.CallBack(this.EnumMDIChildWindow), intPtrKey);

                return (this.m_hWndMDIChild != IntPtr.Zero);
            }
            catch
            {
            }
            finally
            {
                Marshal.FreeHGlobal(intPtrKey);
            }

            return false;
        }

        private bool EnumMDIChildWindow(IntPtr hwnd, IntPtr ptrKey)
        {
            try
            {
                string chKey = Marshal.PtrToStringAnsi(ptrKey);

                StringBuilder chTitle = new StringBuilder(512);
                DllImportManeger.GetWindowText(hwnd, chTitle, chTitle.Capacity);
                // Matching is by substring, so the first enumerated window whose title contains
                // the view name wins, and returning false stops the enumeration. A view named
                // "Level 1" can therefore match a title containing "Level 10".
                if (chTitle.ToString().IndexOf(chKey) != -1)
                {
                    this.m_hWndMDIChild = hwnd;
                    return false;
                }
            }
            catch
            {
            }

            // Returning true, including after a swallowed exception, continues the enumeration.
            return true;
        }
        #endregion

        #region 获取mdi子窗口client句柄
        private bool GetMDIChildClientHandle()
        {
            IntPtr intPtrKey = IntPtr.Zero;
            try
            {
                // 获取实际绘制窗口
                intPtrKey = Marshal.StringToHGlobalAnsi("AfxFrameOrView");
                // EnumChildWindows visits all descendants of the MDI child, not only its direct
                // children, so the drawing window may be nested.
                DllImportManeger.EnumChildWindows(this.m_hWndMDIChild, new DllImportManeger.CallBack(this.EnumMDIChildClient), intPtrKey);

                return (this.m_hWndMDIChildClient != IntPtr.Zero);
            }
            catch
            {
            }
            finally
            {
                Marshal.FreeHGlobal(intPtrKey);
            }

            return false;
        }

        private bool EnumMDIChildClient(IntPtr hwnd, IntPtr ptrKey)
        {
            try
            {
                string chKey = Marshal.PtrToStringAnsi(ptrKey);

                StringBuilder strClassName = new StringBuilder(512);
                DllImportManeger.GetClassName(hwnd, strClassName, strClassName.Capacity);
                // Class names are matched with Contains, and the first window found is taken.
                if (strClassName.ToString().Contains(chKey))
                {
                    this.m_hWndMDIChildClient = hwnd;
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }
        #endregion

        #region revit2016、2017窗体消息过程
        private IntPtr WndMsgProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // The previous procedure runs first, so for WM_PAINT Revit has already painted before
            // subscribers draw on top. Its return value is what Windows receives.
            IntPtr hRet = DllImportManeger.CallWindowProc(this.m_hWndViewProcOld, hWnd, msg, wParam, lParam);

            MouseButtons button = new MouseButtons();
            int nClicks = 0;
            switch ((WindowMessage)msg)
            {
                // 鼠标移动
                case WindowMessage.WM_MOUSEMOVE:
                    if (OnMouseActivity != null)
                    {
                        // lParam holds x in its low word and y in its high word, in client
                        // coordinates; 0x00C80064 gives X 100 and Y 200. The short casts keep
                        // negative positions signed.
                        Point ptScreenPos = new Point()
                        {
                            X = (int)LOWORD(unchecked((int)lParam.ToInt64())),
                            Y = (int)HIWORD(unchecked((int)lParam.ToInt64()))
                        };
                        // Button state, click count and wheel delta are not decoded; they stay
                        // None and 0.
                        MouseEventArgs e = new MouseEventArgs(button, nClicks, ptScreenPos.X, ptScreenPos.Y, 0);
                        OnMouseActivity(this, e);
                    }
                    break;

                //WM_PAINT	需要对客户窗口绘制	无参数
                ////重绘通常发生在改变大小的时候，或者是焦点变化的时候
                ////比如，运行软件时切换一个其他窗口，或者是切换回来，会生成WM_PAINT,并且客户区会自动重画
                case WindowMessage.WM_PAINT:
                    {
                        // GetWindowRect gives screen coordinates, so only the width and height are
                        // kept, with the rectangle placed at 0,0; left 100 and right 900 give a
                        // width of 800.
                        DllImportManeger.GetWindowRect(hWnd, out GDIDraw.GDI.Rect rcClientWorld);
                        Rectangle rc = new Rectangle(0, 0, rcClientWorld.right - rcClientWorld.left, rcClientWorld.bottom - rcClientWorld.top);
                        PaintEventArgs pe = new PaintEventArgs(m_gMDIChildClient, rc);
                        if (OnPaintEvent != null)
                        {
                            OnPaintEvent(this, pe);
                        }

                        break;
                    }
                default:
                    break;

            }

            return hRet;
        }

        // 提取
        private short LOWORD(int value)
        {
            // The cast to short sign-extends, so a low word of 0xFFFF becomes -1.
            return (short)(value & 0xffff);
        }

        private short HIWORD(int value)
        {
            // The shift followed by the short cast keeps bits 16 to 31 as a signed value.
            return (short)(value >> 16);
        }
        #endregion

        public IntPtr MDIChildClientHandle { get { return this.m_hWndMDIChildClient; } }
        public IntPtr MDIChildHandle { get { return this.m_hWndMDIChild; } }
        public UIDocument UiDoc { get { return this.m_uiDoc; } }
        public Document Doc { get { return this.UiDoc.Document; } }
        public UIView UiViewActive { get { return this.m_uiViewActive; } }
        public View ViewActive
        {
            get
            {
                // Resolves the active UIView's id to a View element. This needs the constructor to
                // have found the active view; otherwise UiViewActive is null.
                View view = this.Doc.GetElement(this.UiViewActive.ViewId) as View;
                return view;
            }
        }
        public Graphics Graphics { get { return this.m_gMDIChildClient; } }

    }
}
