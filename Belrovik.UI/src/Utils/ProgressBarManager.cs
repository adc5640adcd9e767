/*
 * Owns one progress bar placed under a given label and forwards step, reset, show, hide and finish
 * calls to it. InitProgessBar must run first, because every other method apart from the
 * constructor and FreeSources uses the bar without a null check.
 */
using System.Windows.Forms;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 用于生成基于窗口Panel的ProgressBar，并且可以进行管理
    /// </summary>
    public class ProgressBarManager
    {
        public int ProgressBarMaxValue {  get; set; }

        private ProgressBarBuilder m_MainProgessBar = null;
        private Label m_lblMainprocessBar = null;

        public ProgressBarManager(Label lblMainprocessBar)
        {
            m_lblMainprocessBar = lblMainprocessBar;
        }
        // @Summary:生成ProgressBar
        // @Para: nMax:设置最大值;
        // @Para: ctrl:设置该控件的父窗口Panel;
        public void InitProgessBar(int nTypeMax, int nItemMax, Form form,int width)
        {
            // The first call shows the label and creates the bar at the label's left edge just
            // below it: with Top 20 and Height 15, the bar's Top is 35. Later calls only reset the
            // maximum to nTypeMax; position, width and form are not applied again.
            if (m_MainProgessBar == null)
            {
                m_lblMainprocessBar.Show();
                int _left = m_lblMainprocessBar.Left;
                int _top = m_lblMainprocessBar.Top + m_lblMainprocessBar.Height;
                int _width = width;
                m_MainProgessBar = new ProgressBarBuilder(nTypeMax, _left, _top, _width, form);
            }
            else
            {
                m_MainProgessBar.ReSetProgressBar(nTypeMax);
            }
        }
        //  @Summary: 按nStep进行步进
        public void MainStep(int nStep)
        {
            m_MainProgessBar.Step(nStep);
        }

        public void ReSetMainProgressBar(int nMax)
        {
            m_MainProgessBar.ReSetProgressBar(nMax);
        }

        public void HideMainProgressBar()
        {
            m_MainProgessBar.Hide();
        }
        public void ShowMainProgressBar()
        {
            m_MainProgessBar.Show();
        }
        public void FinishProgressBar()
        {
           m_MainProgessBar.FinishProgressBar();
        }
        public void FreeSources()
        {
            // Nulling the reference lets the next InitProgessBar build a new bar.
            if (this.m_MainProgessBar != null)
            {
                this.m_MainProgessBar.Dispose();
                this.m_MainProgessBar = null;
            }
        }
        public int GetCurrentValue()
        {
            return m_MainProgessBar.GetCurrentValue();
        }
        public void SetCurrentValue(int value)
        {
            m_MainProgessBar.SetCurrentValue(value);
        }
    }

}
