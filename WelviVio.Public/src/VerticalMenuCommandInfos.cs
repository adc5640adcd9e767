/*
 * Holds the name, display text, tooltip, image, panel, assembly and class names for one menu
 * command, with a field-by-field copy constructor. It also builds WPF Image controls from image
 * files on disk by loading a GDI+ bitmap and converting it through a GDI bitmap handle into a
 * BitmapSource.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace WelviVio.Public
{
    public class VerticalMenuCommandInfos
    {

        #region"属性"
        public string CmdName { get; set; }

        public string CmdText { get; set; }

        public string DllName { get; set; }

        public string ClassName { get; set; }

        public string ImageName { get; set; }

        public string Tooltip { get; set; }

        public string PanelName { get; set; }
        #endregion

        #region"构造函数"
        public VerticalMenuCommandInfos()
        {
        }

        public VerticalMenuCommandInfos(string cmdName, string cmdText, string dllName, string className, string imageName, string tooltip, string panelName)
        {
            CmdName = cmdName;
            CmdText = cmdText;
            DllName = dllName;
            ClassName = className;
            ImageName = imageName;
            Tooltip = tooltip;
            PanelName = panelName;
        }

        /// <summary>
        /// Copies each string reference; a null infos throws NullReferenceException.
        /// </summary>
        public VerticalMenuCommandInfos(VerticalMenuCommandInfos infos)
        {
            CmdName = infos.CmdName;
            CmdText = infos.CmdText;
            DllName = infos.DllName;
            ClassName = infos.ClassName;
            ImageName = infos.ImageName;
            Tooltip = infos.Tooltip;
            PanelName = infos.PanelName;
        }
        #endregion

        #region"方法"
        /// <summary>
        /// The path is loaded by System.Drawing.Bitmap, which throws for a missing or unreadable
        /// file. A conversion failure leaves the Image with a null Source instead of throwing. The
        /// image is left-aligned with a top margin of 5 units.
        /// </summary>
        public static Image GetImageByName(string imageFillName)
        {
            Image image = new Image();
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(imageFillName);
            image.Source = ChangeBitmapToBitmapSource(bitmap);
            image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            image.Margin = new System.Windows.Thickness(0, 5, 0, 0);
            return image;
        }

        //完成转换的方法
        private static BitmapSource ChangeBitmapToBitmapSource(System.Drawing.Bitmap bmp)
        {
            BitmapSource returnSource;
            IntPtr hBitmap = IntPtr.Zero;
            try
            {
                // GetHbitmap creates a GDI object owned by the caller;
                // CreateBitmapSourceFromHBitmap copies the pixels, so the handle can be deleted
                // once the source exists.
                hBitmap = bmp.GetHbitmap();
                returnSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            catch
            {
                // Any conversion error is swallowed and reported to the caller as null.
                returnSource = null;
            }
            finally
            {
                if (hBitmap != IntPtr.Zero)
                {
                    // Deleting in finally frees the GDI handle whether or not conversion
                    // succeeded; skipping it would leak one GDI object per call.
                    GDIDraw.GDI.DeleteObject(hBitmap);
                }
            }
            return returnSource;
        }
        #endregion
    }
}
