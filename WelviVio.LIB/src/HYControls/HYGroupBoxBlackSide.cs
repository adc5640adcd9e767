/*
 * A GroupBox that paints itself: a thin black frame, with the caption drawn over its top edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.LIB.HYControls
{
    /// <summary>
    /// 黑色边框的分组框
    /// </summary>
    public class HYGroupBoxBlackSide : GroupBox
    {
        public HYGroupBoxBlackSide()
        {
            // UserPaint makes OnPaint replace the system frame, ResizeRedraw repaints the whole
            // box on resize, and double buffering avoids flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// 绘制黑色边框与标题
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Size textSize = TextRenderer.MeasureText(Text ?? string.Empty, Font);
            // Half the font height places the frame's top line through the middle of the caption.
            int top = Font.Height / 2;

            using (Pen pen = new Pen(Color.Black))
            {
                g.DrawRectangle(pen, 0, top, Width - 1, Height - top - 1);
            }

            if (!string.IsNullOrEmpty(Text))
            {
                Rectangle textRect = new Rectangle(6, 0, textSize.Width, textSize.Height);
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    // Filling the caption area with the back colour hides the frame line behind
                    // the text.
                    g.FillRectangle(brush, textRect);
                }
                TextRenderer.DrawText(g, Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText, BackColor);
            }
        }
    }
}
