using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WndUtility
{
    /// <summary>Index values of Get/SetWindowLong.</summary>
    public enum WindowLongEnum
    {
        GWL_WNDPROC = -4,
    }

    /// <summary>Raster operations of BitBlt.</summary>
    public enum CV_BLIT
    {
        /// <summary>SRCCOPY: the source copied unchanged.</summary>
        CV_COPY = 0x00CC0020,
    }

    /// <summary>The user32 window functions used to find and subclass Revit's view window.</summary>
    public static class DllImportManeger
    {
        public delegate IntPtr NewWndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        public delegate bool CallBack(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern IntPtr SetWindowLong32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>Sets a window long (SetWindowLongPtr in a 64-bit process) and returns the old value.</summary>
        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : SetWindowLong32(hWnd, nIndex, dwNewLong);
        }

        /// <summary>Installs a window procedure; the caller keeps the delegate alive while it is installed.</summary>
        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, NewWndProc wndProc)
        {
            return SetWindowLong(hWnd, nIndex, Marshal.GetFunctionPointerForDelegate(wndProc));
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        public static extern bool EnumChildWindows(IntPtr hWndParent, CallBack lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out GDIDraw.GDI.Rect lpRect);
    }
}
