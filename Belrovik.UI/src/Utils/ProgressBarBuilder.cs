/*
 * Creates a WinForms ProgressBar inside a given parent control and wraps the calls that move,
 * reset, show, hide and dispose it.
 */
using System.Windows.Forms;

namespace Belrovik.UI.Utils
{
    // “基于窗口Panel生成ProgressBar”
    public class ProgressBarBuilder
    {
        private ProgressBar m_ProgressBar = null;
        public ProgressBarBuilder(int nMaxmum, int Left, int Top, int Width,Control ctrl)
        {
            if (m_ProgressBar == null)
            {
                m_ProgressBar = new ProgressBar();
            }
           
            this.m_ProgressBar.Maximum = nMaxmum;
            this.m_ProgressBar.Left = Left;
            this.m_ProgressBar.Top = Top;
            this.m_ProgressBar.Width = Width;
            // Assigning Parent places the bar among ctrl's child controls.
            this.m_ProgressBar.Parent = ctrl;
            this.m_ProgressBar.Value = 0;
        }
        public void Step(int step)
        {
            // Value must stay within Minimum..Maximum, or WinForms throws
            // ArgumentOutOfRangeException; for example, Step(5) at Value 98 with Maximum 100
            // throws.
            this.m_ProgressBar.Value += step;
            // Pumps pending window messages so the bar repaints while long work runs on the UI
            // thread; other queued UI events also run in between.
            Application.DoEvents();
        }
        public void SetFinish()
        {
            m_ProgressBar.Value = m_ProgressBar.Maximum;
        }
        public void SetStyle(ProgressBarStyle style)
        {
            m_ProgressBar.Style = style;
            if (style == ProgressBarStyle.Marquee)
            {
                // Interval in milliseconds between marquee animation updates.
                m_ProgressBar.MarqueeAnimationSpeed = 50;
            }
        }
        //@Summary 初始化最大值
        public void ReSetProgressBar(int nMaxValue)
        {
            // Maximum is set first and Value is then zeroed, so the bar restarts empty for the new
            // range.
            this.m_ProgressBar.Maximum = nMaxValue;
            this.m_ProgressBar.Value = 0;
        }
        public void Dispose()
        {
            if (this.m_ProgressBar != null)
            {
                this.m_ProgressBar.Dispose();
            }
        }

        public void Show()
        {
            if (this.m_ProgressBar != null)
            {
                this.m_ProgressBar.Visible = true;
            }
        }

        public void Hide()
        {
            if (this.m_ProgressBar != null)
            {
                this.m_ProgressBar.Visible = false;
            }
        }
        public int GetCurrentValue()
        {
            return m_ProgressBar.Value;
        }

        public void SetCurrentValue(int value)
        {
            m_ProgressBar.Value = value;
        }
        public void FinishProgressBar()
        {
            if (this.m_ProgressBar != null)
            {
                this.m_ProgressBar.Value = this.m_ProgressBar.Maximum;
            }
        }
    }
}
