/*
 * Builds the bytes of a fully transparent 32-bit .ico file in memory and loads them as an Icon.
 * Each read of WelviVioIcon builds a new Icon.
 */
using System.Drawing;
using System.IO;

namespace WelviVio.LIB
{
    /// <summary>
    /// 产品资源
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// 产品图标（占位：16×16 全透明空白图标）
        /// </summary>
        public static Icon WelviVioIcon
        {
            get
            {
                using (MemoryStream stream = new MemoryStream(BlankIcon(16)))
                {
                    return new Icon(stream);
                }
            }
        }

        /// <summary>
        /// 生成一个全透明的32位ico文件内容
        /// </summary>
        /// <param name="size">边长（像素）</param>
        private static byte[] BlankIcon(int size)
        {
            // AND-mask rows hold 1 bit per pixel, padded to 4 bytes. For size 16 that is 4 bytes
            // per row, so imageSize = 40 + 1024 + 64 = 1128.
            int maskStride = ((size + 31) / 32) * 4;
            int imageSize = 40 + size * size * 4 + maskStride * size;
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // ICONDIR
                writer.Write((short)0);
                writer.Write((short)1);
                // The ICONDIR fields are reserved 0, type 1 for an icon, and 1 image.
                writer.Write((short)1);
                // ICONDIRENTRY
                writer.Write((byte)size);
                writer.Write((byte)size);
                // The palette colour count is 0 because a 32-bit image has no palette, followed by
                // a reserved byte.
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(imageSize);
                // The image data starts after the 6-byte ICONDIR and the single 16-byte
                // ICONDIRENTRY.
                writer.Write(6 + 16);
                // BITMAPINFOHEADER（高度为图像与掩码之和）
                writer.Write(40);
                writer.Write(size);
                // The height is doubled because the bitmap in an .ico covers the colour image and
                // the AND mask together.
                writer.Write(size * 2);
                writer.Write((short)1);
                writer.Write((short)32);
                // The remaining header fields (compression, image size, resolutions, colour
                // counts) are all zero.
                writer.Write(new byte[24]);
                // 像素（全透明）与AND掩码
                writer.Write(new byte[size * size * 4 + maskStride * size]);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
