/*
 * Copies a rectangle of pixels from a Graphics surface into a new bitmap with a native BitBlt,
 * then saves the bitmap as a JPEG file. Device contexts are taken from both Graphics objects for
 * the copy and are released before the save.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

//***摘要	:窗口图形处理类

namespace WndUtility
{
    public class WndGraphicsUtility
    {
        /////////////////////直接调用BitBlt实现抓屏函数////////////////////
        [DllImport("gdi32.dll", EntryPoint = "BitBlt", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int BitBlt(HandleRef hDC, int x, int y, int nWidth,
            int nHeight, HandleRef hSrcDC,
            int xSrc, int ySrc, int dwRop);

        /// <summary>
        /// 截图函数
        /// </summary>
        /// <param name="iDescX">目标x起点</param>
        /// <param name="iDescY">目标y起点</param>
        /// <param name="intWidth">截图宽</param>
        /// <param name="intHeight">截图长</param>
        /// <param name="iSrcX">源x起点</param>
        /// <param name="iSrcY">源y起点</param>
        /// <param name="g1">画布</param>
        /// <param name="strPathName">文件路径</param>
        public static void GraphicCapture(int iDescX, int iDescY, int intWidth,
            int intHeight, int iSrcX, int iSrcY,
            Graphics g1, string strPathName)
        {
            // The bitmap is intWidth by intHeight and takes g1's resolution. iDescX and iDescY
            // offset the copy inside it, so with intWidth 100 and iDescX 20 only 80 source columns
            // fit.
            Bitmap image = new Bitmap(intWidth, intHeight, g1);
            Graphics g2 = Graphics.FromImage(image);

            IntPtr dc1 = g1.GetHdc();
            HandleRef hdcSrc = new HandleRef(null, dc1);

            IntPtr dc2 = g2.GetHdc();
            HandleRef hdcDest = new HandleRef(null, dc2);

            //如果此函数失败，则返回值为零。要获得更多的错误信息，请调用GetLastError()函数
            //目标画布，左边起点，上边起点，截图的宽度和长度，源画布，X起点，Y起点，SourceCopy表示源画布拷贝CV_COPY
            BitBlt(hdcDest, iDescX, iDescY, intWidth, intHeight, hdcSrc, iSrcX,
                iSrcY, (int)CV_BLIT.CV_COPY);

            // Both HDCs are released before saving. The BitBlt return value is not checked, so a
            // failed copy still writes a file.
            g1.ReleaseHdc(dc1);
            g2.ReleaseHdc(dc2);

            //保存捕获的 Graphics 数据　已jpeg格式保存在指定位置
            image.Save(strPathName, ImageFormat.Jpeg); 
        }
    }
}
