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
    }
}
