using System;
using System.Windows.Forms;

namespace WelviVio.LIB
{
    /// <summary>
    /// 以窗口句柄作为窗体的所有者（如 Revit 主窗口）
    /// </summary>
    public class HYWindowHandle : IWin32Window
    {
        public HYWindowHandle(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        /// <summary>
        /// 作为 Form.Show(owner) 的所有者：该句柄；在 Mono 上若句柄不是本进程的 WinForms 窗口（如宿主程序没有 Revit 主窗口）则为 null（无所有者），
        /// 因为 Mono 的 Form.Show(owner) 把所有者当作控件取用。
        /// </summary>
        public static IWin32Window Owner(IntPtr handle)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            return mono && Control.FromHandle(handle) == null ? null : new HYWindowHandle(handle);
        }
    }
}
