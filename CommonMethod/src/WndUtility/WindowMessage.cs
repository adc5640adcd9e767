/*
 * Win32 window message codes with their standard WM_ values, covering painting, focus, keyboard
 * and mouse button or move input.
 */
namespace WndUtility
{
    public enum WindowMessage
    {
        WM_ERASEBKGND = 0x0014,
        WM_KEYDOWN = 0x0100,
        WM_KILLFOCUS = 0x0008,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_MOUSEMOVE = 0x0200,
        WM_PAINT = 0x000F,
        WM_RBUTTONDBLCLK = 0x0206,
        WM_RBUTTONDOWN = 0x0204,
        WM_RBUTTONUP = 0x0205,
        WM_SETFOCUS = 0x0007,
    }
}
