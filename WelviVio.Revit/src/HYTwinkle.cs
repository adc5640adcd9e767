/*
 * Makes a set of elements blink in one view by alternately hiding and unhiding them on a Windows
 * Forms timer. Start arms the timer with TwinkleInterval only when Ids holds elements. Each tick
 * then flips the hide flag by running HideElements or UnhideElements in its own committed
 * transaction. Stop halts the timer and restores visibility, and Dispose calls Stop before
 * releasing the timer. View and Ids must be set before Start, and any exception inside Hide or
 * UnHide is swallowed.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviVio.Revit
{
    public sealed class HYTwinkle : IDisposable
    {
        /// <summary>
        /// 构件闪烁的间隔时间
        /// 单位：毫秒
        /// 默认值：300
        /// </summary>
        public int TwinkleInterval { get; set; }
        /// <summary>
        /// 闪烁构建所在的视图
        /// </summary>
        public Autodesk.Revit.DB.View View { get; set; }
        /// <summary>
        /// 闪烁构件集合
        /// </summary>
        public ICollection<ElementId> Ids { get; set; }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public HYTwinkle()
        {
            TwinkleInterval = 300;
            twinkleTimer = new System.Windows.Forms.Timer();
            twinkleTimer.Tick += OnTick;
        }
        #endregion

        #region 释放对象
        /// <summary>
        /// 释放指向System.Windows.Forms.Timer对象的引用
        /// </summary>
        public void Dispose()
        {
            // Stop runs before the timer is released so that elements hidden by the last tick are
            // shown again.
            Stop();
            if (twinkleTimer != null)
            {
                twinkleTimer.Dispose();
            }
        }
        #endregion

        #region  启用闪烁
        /// <summary>
        /// 启用闪烁
        /// </summary>
        public bool Start()
        {
            if (Ids == null || Ids.Count == 0) return false;
            // The interval is copied only here, so a TwinkleInterval changed while blinking takes
            // effect at the next Start.
            twinkleTimer.Interval = TwinkleInterval;
            twinkleTimer.Start();
            return true;
        }
        #endregion

        #region  禁用闪烁
        /// <summary>
        /// 禁用闪烁
        /// </summary>
        public void Stop()
        {
            twinkleTimer.Stop();
            // Calling Stop while the elements are visible is harmless, because UnHide returns
            // early when hide is false.
            UnHide();
        }
        #endregion

        #region  定时器事件
        /// <summary>
        /// 定时器事件
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // With the default 300 ms, elements are hidden for one interval and shown for the
            // next, giving a 600 ms blink cycle.
            if (!hide)
            {
                Hide();
            } else
            {
                UnHide();
            }
        }
        #endregion

        #region 隐藏构件
        /// <summary>
        /// 隐藏构件
        /// </summary>
        private void Hide()
        {
            if ((Ids == null || Ids.Count == 0) || hide) return;
            try
            {
                using (Transaction transaction = new Transaction(View.Document, "HYTwinkle Hide"))
                {
                    transaction.Start();
                    View.HideElements(Ids);
                    transaction.Commit();
                    // The flag flips only after Commit succeeds; if any step throws, the catch
                    // leaves hide unchanged and the next tick tries the same action again.
                    hide = true;
                }
            } catch
            {

            }
        }
        #endregion

        #region 显示隐藏的构件
        /// <summary>
        /// 显示构件
        /// </summary>
        private void UnHide()
        {
            if ((Ids == null || Ids.Count == 0) || !hide) return;
            try
            {
                using (Transaction transaction = new Transaction(View.Document, "HYTwinkle UnHide"))
                {
                    transaction.Start();
                    View.UnhideElements(Ids);
                    transaction.Commit();
                    hide = false;
                }
            } catch
            {

            }
        }
        #endregion

        #region 字段
        /// <summary>
        /// 构件闪烁计时器
        /// </summary>
        Timer twinkleTimer = null;
        /// <summary>
        /// 是否隐藏构件的状态
        /// </summary>
        private bool hide = false;
        #endregion
    }
}
