/*
 * Delivers window messages to WinForms controls by calling the protected Control.WndProc through
 * reflection, with no user32 call. SendMsg copies a MessageData into unmanaged memory and passes
 * its pointer as LParam. It delivers on the control's thread, through Invoke when needed, then
 * copies the struct back and frees the memory. The Post methods queue work with BeginInvoke and
 * return at once. Receivers read the data with GetMsgData.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Belrovik.UI.Check;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 检查窗口的消息：检查类发给主窗口的进度消息（WM_USER+n，参数为 MessageData），以及关闭与结果统计消息。
    /// 消息在托管代码中送到窗口的 WndProc（进而 DefWndProc）：Mono 的 user32 SendMessage/PostMessage 只应答而不投递。
    /// </summary>
    public static class FormMsgUntil
    {
        /// <summary>结果统计消息</summary>
        public const int m_MsgChkTypeResultCount = 0x0400 + 11;

        /// <summary>
        /// Looked up once, as the non-public instance WndProc of Control.
        /// </summary>
        private static readonly MethodInfo s_wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// 同步送出消息（如 SendMessage），返回窗口的处理结果；data 按引用带回窗口改动后的内容。
        /// 在其它线程调用时经 Invoke 送到窗口所在线程。
        /// </summary>
        public static int SendMsg(IntPtr hwnd, int msg, ref MessageData data)
        {
            Control target = Control.FromHandle(hwnd);
            if (target == null)
            {
                // A handle that belongs to no managed Control gets no delivery and the result 0.
                return 0;
            }
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MessageData)));
            try
            {
                Marshal.StructureToPtr(data, lParam, false);
                IntPtr result = target.InvokeRequired
                    ? (IntPtr)target.Invoke(new Func<IntPtr>(() => Deliver(target, msg, lParam)))
                    : Deliver(target, msg, lParam);
                // Reading the struct back is how the handler's changes reach the caller through
                // ref data.
                data = (MessageData)Marshal.PtrToStructure(lParam, typeof(MessageData));
                return result.ToInt32();
            }
            finally
            {
                // Runs even when delivery throws, so the buffer is released on every path.
                Marshal.FreeHGlobal(lParam);
            }
        }

        /// <summary>异步关闭窗口（如 PostMessage WM_CLOSE）</summary>
        public static void PostCloseMsg(Form form)
        {
            form.BeginInvoke(new MethodInvoker(form.Close));
        }

        /// <summary>异步通知窗口统计各检查类型的结果数</summary>
        public static void PostChkTypeResultCountMsg(Form form)
        {
            // This message carries a zero LParam, so its handler has no MessageData to read.
            form.BeginInvoke(new Func<IntPtr>(() => Deliver(form, m_MsgChkTypeResultCount, IntPtr.Zero)));
        }

        /// <summary>取出消息携带的 MessageData</summary>
        public static MessageData GetMsgData(ref Message m)
        {
            return (MessageData)m.GetLParam(typeof(MessageData));
        }

        private static IntPtr Deliver(Control target, int msg, IntPtr lParam)
        {
            object[] args = { Message.Create(target.Handle, msg, IntPtr.Zero, lParam) };
            s_wndProc.Invoke(target, args);
            // WndProc takes its Message by ref; reflection writes the changed value back into
            // args, and Result is read from there.
            return ((Message)args[0]).Result;
        }
    }
}
