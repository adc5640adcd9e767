/*
 * Wraps raw Win32 GDI calls so that code holding a System.Drawing Graphics can draw lines, arcs,
 * circles and text with native pens and raster-operation modes. BeginGDI takes the device context
 * from the Graphics and stores it in hdc. Every drawing method then works on that shared handle,
 * and EndGDI hands it back. Pens come from CreatePEN as raw handles that the caller selects, draws
 * with and later frees with DeleteOBJECT.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

//***摘要	:GDI操作

namespace GDIDraw
{
    /// <summary>
    /// 画线方式
    /// </summary>
    public enum drawingMode
    {
        /// <summary>
        /// These values are the Win32 binary raster-operation codes that SetROP2 expects; with
        /// R2_XORPEN, for instance, drawing the same line twice erases it.
        /// </summary>
        R2_COPYPEN = 13,
        R2_NOT = 6,
        R2_XORPEN = 7,
        R2_WHITE = 16,
        R2_BLACK = 1
    }

    /// <summary>
    /// 画笔类型
    /// </summary>
    public enum PenStyles
    {
        PS_DASH = 1,
        PS_SOLID = 0
    }

    /// <summary>
    /// GDI画图类
    /// </summary>
    public class GDI
    {
        [DllImport("gdi32.dll", EntryPoint = "SetROP2")]
        static extern int SetROP2(IntPtr hdc, drawingMode fnDrawMode);

        [DllImport("gdi32.dll", EntryPoint = "MoveToEx")]
        static extern bool MoveToEx(IntPtr hdc, int X, int Y, int oldp);

        [DllImport("gdi32.dll", EntryPoint = "LineTo")]
        static extern bool LineTo(IntPtr hdc, int nXEnd, int nYEnd);

        [DllImport("gdi32.dll", EntryPoint = "AngleArc")]
        static extern bool AngleArc(IntPtr hdc, int nXCen, int nYCen, int nRadius, float fStartAng, float fSweepAng);

        [DllImport("gdi32.dll", EntryPoint = "CreatePen")]
        public static extern IntPtr CreatePen(PenStyles fnPenStyle, int nWidth, int crColor);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("User32.dll", EntryPoint = "DrawText")]
        static extern int DrawText(IntPtr hdc, string lpString, int nCount, ref Rect lpRect, IntPtr uFormat);

        [DllImport("gdi32.dll", EntryPoint = "SetBkMode")]
        static extern int SetBkMode(IntPtr hdc, int iBkMode);

        private IntPtr hdc;
        public Graphics grp;

        /// <summary>
        /// The fields are in Win32 RECT order, so the struct can be passed by ref to the native
        /// DrawText and GetWindowRect.
        /// </summary>
        public struct Rect
        {
            public int left, top, right, bottom;
        }



        /// <summary>
        /// The Graphics object should not be drawn on while its HDC is held, so EndGDI must come
        /// before the Graphics is used again.
        /// </summary>
        public void BeginGDI(Graphics g)
        {
            grp = g;
            hdc = grp.GetHdc();
        }

        public void EndGDI()
        {
            grp.ReleaseHdc(hdc);
        }

        // 画直线
        public bool DrawLine(IntPtr hPen, Point ptS, Point ptE)
        {
            // Keeps the previously selected object so it can be restored, which leaves the DC as
            // it was; the method returns true even if LineTo fails.
            IntPtr oldPen = SelectObject(hPen);
            MoveToEx(hdc, ptS.X, ptS.Y, 0);
            LineTo(hdc, ptE.X, ptE.Y);
            SelectObject(oldPen);
            return true;
        }

        // 创建一个指向画笔的句柄
        public IntPtr CreatePEN(PenStyles fnPenStyle, int nWidth, int crColor)
        {
            return CreatePen(fnPenStyle, nWidth, crColor);
        }

        public bool DeleteOBJECT(IntPtr hObject)
        {
            return DeleteObject(hObject);
        }

        public IntPtr SelectObject(IntPtr hgdiobj)
        {
            return SelectObject(hdc, hgdiobj);
        }

        // 移动光标
        public void MoveTo(Point pt)
        {
            MoveToEx(hdc, pt.X, pt.Y, 0);
        }

        // 通过当前点画直线,下一次从此点位置开始画直线
        public bool DrawLine(Point ptS, Point ptE)
        {
            MoveToEx(hdc, ptS.X, ptS.Y, 0);
            return LineTo(hdc, ptE.X, ptE.Y);
        }

        // 通过指定起始/终结角度和中心点画规定半径的圆弧
        public bool AngleArc(Point ptCen, int iR, float fStartAng, float fSweepAng)
        {
            return AngleArc(hdc, ptCen.X, ptCen.Y, iR, fStartAng, fSweepAng);
        }

        // 画圆
        // 以ptCen为圆心 iR为半径 画一个圆
        public bool DrawCircle(Point ptCen, int iR)
        {
            // AngleArc first draws a segment from the current position to the arc start, so moving
            // to the angle-0 point removes that segment; centre (50,50) with radius 10 starts at
            // (60,50).
            MoveToEx(hdc, ptCen.X + iR, ptCen.Y, 0);
            return AngleArc(hdc, ptCen.X, ptCen.Y, iR, 0.0f, 360.0f);
        }

        // 输出文字串
        public bool DrawText(string lpString, int nCount, ref Rect lpRect, IntPtr uFormat)
        {
            // Mode 2 is the Win32 opaque background, so the text cell is filled with the DC's
            // background colour. The DrawText result is discarded and true is always returned.
            SetBkMode(hdc, 2);
            DrawText(hdc, lpString, nCount, ref lpRect, uFormat);
            return true;
        }

        /// <summary>
        /// Packs a Win32 COLORREF with red in the low byte: RGB(255,0,0) is 255 and RGB(0,0,255) is
        /// 16711680. Inputs are not masked, so a component above 255 spills into the next channel.
        /// </summary>
        public static int RGB(int R, int G, int B)
        {
            return (R | (G << 8) | (B << 16));
        }

        public int SetROP2(drawingMode fnDrawMode)
        {
            return SetROP2(hdc, fnDrawMode);
        }

    }
} 
