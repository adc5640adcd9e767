/*
 * Keeps at most one wait window in the static field. Create closes any earlier window before
 * making a new one. Close, SetLoaction and SetActive each copy the field into a local and pass the
 * work to OnForm, which skips a missing or disposed window. After Close, the other two do nothing
 * until the next Create.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 检查时显示的“请稍候”窗口（无边框、置顶、走马灯进度条）。
    /// 在界面线程创建；关闭、定位与激活可在任意线程调用，都转到窗口所在线程执行。
    /// </summary>
    public static class WaitFormService
    {
        private static Form s_form;

        public static void Create()
        {
            // Without this, a second Create would overwrite the field and leave the earlier window
            // open with no reference to it.
            Close();
            Form form = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                TopMost = true,
                ClientSize = new Size(220, 60),
            };
            form.Controls.Add(new Label { Text = "正在检查，请稍候……", AutoSize = true, Location = new Point(12, 10) });
            form.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 32), Size = new Size(196, 16) });
            s_form = form;
            // Show is modeless, so Create returns at once. With a Manual start position, the
            // window stays at its initial Location until SetLoaction moves it.
            form.Show();
        }

        public static void Close()
        {
            Form form = s_form;
            // The field is cleared before the close runs, so later calls find null and skip. The
            // lambda uses the local, so it still closes this window even if Create has stored a
            // new one meanwhile.
            s_form = null;
            OnForm(form, () => form.Close());
        }

        /// <summary>以 (x, y) 为窗口中心</summary>
        public static void SetLoaction(int x, int y)
        {
            Form form = s_form;
            // The window is borderless, so it is 220 by 60. A centre of (500, 300) gives a
            // top-left of (390, 270).
            OnForm(form, () => form.Location = new Point(x - form.Width / 2, y - form.Height / 2));
        }

        public static void SetActive()
        {
            Form form = s_form;
            OnForm(form, () => form.Activate());
        }

        private static void OnForm(Form form, MethodInvoker action)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }
            if (form.InvokeRequired)
            {
                // BeginInvoke only posts the action, so a call from another thread returns before
                // the action runs.
                form.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
