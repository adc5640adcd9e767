/*
 * Widens a combo box's drop-down so its longest item fits. The target may be a plain ComboBox or a
 * ToolStripComboBox, whose inner ComboBox is used; any other object is ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belrovik.UI.UserControls
{
    /// <summary>
    /// ComboBox辅助类
    /// </summary>
    public class ComboBoxUilts
    {
        /// <summary>
        /// 自动调整下拉框的宽度
        /// </summary>
        /// <param name="comboBox"></param>
        public static void AdjustComboBoxDropDownListWidth(object comboBox)
        {
            System.Drawing.Graphics graphics = null;
            System.Drawing.Font font = null;
            try
            {
                ComboBox senderComboBox = null;
                if (comboBox is ComboBox)
                    senderComboBox = (ComboBox)comboBox;
                else if (comboBox is ToolStripComboBox)
                    senderComboBox = ((ToolStripComboBox)comboBox).ComboBox;
                else
                    return;
                // Measuring starts from the control's own width, so the drop-down never ends up
                // narrower than the box.
                int width = senderComboBox.Width;
                graphics = senderComboBox.CreateGraphics();
                font = senderComboBox.Font;
                // Scroll-bar room is added only when the list will scroll. For example, 10 items
                // with MaxDropDownItems 8 add SystemInformation.VerticalScrollBarWidth to every
                // measured item.
                int vertScrollBarWidth = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems) ? System.Windows.Forms.SystemInformation.VerticalScrollBarWidth : 0;
                int newWidth;
                foreach (object s in ((ComboBox)senderComboBox).Items)
                {
                    if (s != null)
                    {
                        // Items are measured trimmed, and the float width is truncated. An item
                        // measuring 180.7 px plus a 17 px bar gives 197, which beats a 148 px box;
                        // null items are skipped.
                        newWidth = (int)graphics.MeasureString((s.ToString()).Trim(), font).Width + vertScrollBarWidth;
                        if (width < newWidth)
                        {
                            width = newWidth;
                        }
                    }
                }
                senderComboBox.DropDownWidth = width;
            }
            catch 
            {
                
            }
            finally
            {
                // Any exception is swallowed and leaves DropDownWidth unchanged. The Graphics is
                // always disposed, while the Font belongs to the control and is left alone.
                if (null != graphics)
                    graphics.Dispose();
            }

        }
    }
}
