/*
 * Keeps a form off the taskbar. When the form has no owner, it is attached to the process's main
 * window, but only if that window is one of this process's open WinForms forms.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace WelviVio.LIB
{
    /// <summary>
    /// 宿主进程中窗体显示的处理
    /// </summary>
    public class HYProcessTools
    {
        /// <summary>
        /// 窗体不在任务栏显示，并归属宿主主窗口（宿主主窗口是本进程的WinForms窗体时）
        /// </summary>
        /// <param name="form">窗体</param>
        public void ShowInTaskbarChange(Form form)
        {
            if (form == null)
                return;

            form.ShowInTaskbar = false;
            // An owner that is already set is kept as it is.
            if (form.Owner != null)
                return;

            IntPtr mainHandle = Process.GetCurrentProcess().MainWindowHandle;
            if (mainHandle == IntPtr.Zero)
                return;

            foreach (Form openForm in Application.OpenForms)
            {
                // IsHandleCreated is checked first, because reading Handle would otherwise create
                // a window handle for that form.
                if (openForm != form && openForm.IsHandleCreated && openForm.Handle == mainHandle)
                {
                    form.Owner = openForm;
                    break;
                }
            }
        }
    }
}
