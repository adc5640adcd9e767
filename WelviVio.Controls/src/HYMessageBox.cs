using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.Controls
{
    /// <summary>
    /// 带产品标题的消息框
    /// </summary>
    public static class HYMessageBox
    {
        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="text">消息内容</param>
        public static DialogResult Show(string text)
        {
            return ShowMessage(text, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// 显示消息，带指定按钮
        /// </summary>
        /// <param name="text">消息内容</param>
        /// <param name="buttons">按钮</param>
        public static DialogResult Show(string text, MessageBoxButtons buttons)
        {
            return ShowMessage(text, buttons, MessageBoxIcon.None);
        }

        /// <summary>
        /// 显示消息，带指定按钮与图标
        /// </summary>
        /// <param name="text">消息内容</param>
        /// <param name="buttons">按钮</param>
        /// <param name="icon">图标</param>
        public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowMessage(text, buttons, icon);
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="text">消息内容</param>
        public static void Information(string text)
        {
            ShowMessage(text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        /// <param name="text">消息内容</param>
        public static void Error(string text)
        {
            ShowMessage(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 所有消息框都经过这里显示
        /// </summary>
        private static DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, Product.GetSoftWareName(), buttons, icon);
        }
    }
}
