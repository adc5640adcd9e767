/*
 * Models one air-system branch as an ordered list of components, built by walking Previous links
 * back from a terminal. The list runs from the upstream end to that terminal. Tube members feed
 * running totals of length and resistance: AddFirst adds to them and Cal re-sums them. Those
 * totals drive the unbalance rate and the two comparers, which sort branches longest-first or
 * highest-resistance-first with nulls last. Tube numbering and both path strings look only at tube
 * members and skip fittings and terminals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WelviVio.MEP
{
    /// <summary>
    /// 风系统支路类
    /// </summary>
    public class HYBranch : List<HYComponent>
    {
        /// <summary>
        /// Totals over tube members only; they can go stale if a tube's values change after it was
        /// added, until Cal runs.
        /// </summary>
        protected double m_Resistance = 0;
        protected double m_UnbalanceRate = 0;
        protected double m_Length = 0;
        private string Connect = "-";
        #region 属性
        /// <summary>
        /// 编号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 显示名称
        /// </summary>
        public string ShowName
        {
            get => "分支" + Index;
        }
        /// <summary>
        /// 管路终端設備
        /// </summary>
        public HYComponent Terminal
        {
            get
            {
                if (this.Count == 0) return null;
                // BuildBranch inserts each component at the front while walking back, so the last
                // element is the component the walk started from.
                return this[Count - 1];
            }
        }
        /// <summary>
        /// 管路总长
        /// </summary>
        public double Length
        {
            get => m_Length;
        }
        /// <summary>
        /// 管路总阻力
        /// </summary>
        public double Resistance
        {
            get => m_Resistance;
        }

        /// <summary>
        /// 不平衡率
        /// </summary>
        public double UnbalanceRate
        {
            get => m_UnbalanceRate;
        }
        #endregion
        #region 方法
        /// <summary>
        /// 获取管道路径串-用于管段叠加颜色显示
        /// </summary>
        /// <returns>1-2-3</returns>
        public string GetShowPathString()
        {
            // For tubes whose ShowString values are "1", "2" and "3", the builder holds "1-2-3-"
            // and the trim leaves "1-2-3"; with no tubes the result is empty.
            StringBuilder sb = new StringBuilder();
            foreach (var pl in this)
            {
                if (pl is HYTube)
                {
                    sb.Append((pl as HYTube).ShowString);
                    sb.Append(Connect);
                }
            }
            // TrimEnd removes every trailing '-' character, not only the final separator.
            string line = sb.ToString().TrimEnd(Connect.ToCharArray());
            return line;
        }
        /// <summary>
        /// 获取管道路径串-用于计算书显示
        /// </summary>
        /// <returns>1-2-3</returns>
        public string GetShowIndexString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var pl in this)
            {
                if (pl is HYTube)
                {
                    sb.Append(pl.Index);
                    sb.Append(Connect);
                }
            }
            string line = sb.ToString().TrimEnd(Connect.ToCharArray());
            return line;
        }
        /// <summary>
        /// 添加到首位
        /// </summary>
        /// <param name="comp"></param>
        public virtual void AddFirst(HYComponent comp)
        {
            // Inserting at index 0 keeps upstream-to-terminal order when components arrive in
            // reverse.
            Insert(0, comp);
            if (comp is HYTube)
            {
                HYTube tube = comp as HYTube;
                m_Length += tube.Length;
                m_Resistance += tube.Resistance;
            }
        }
        /// <summary>
        /// 查找最后一个风道
        /// </summary>
        public virtual HYTube GetLastTube()
        {
            HYTube duct;
            try
            {
                // FindLast returns null when no member is a tube, so a branch with no tubes yields
                // null.
                HYComponent comp = FindLast((HYComponent _comp) => _comp is HYTube);
                duct = comp as HYTube;
            }
            catch
            {
                duct = null;
            }
            return duct;
        }
        /// <summary>
        /// 重置编号
        /// </summary>
        public virtual void ResetPipelineIndex(ref int index)
        {
            // The counter is passed by ref so numbering continues across branches: starting at 5
            // with three tubes assigns 5, 6, 7 and leaves index at 8. A tube held by several
            // branches keeps the number from the last call that reaches it.
            foreach (var item in this)
            {
                if (item is HYTube)
                {
                    item.Index = index;
                    index++;
                }
            }
        }
        /// <summary>
        ///计算不平衡率 
        /// </summary>
        public double CalUnbalanceRate(double referenceResistance)
        {
            // Resistance 80 against a reference of 100 gives 1 − 0.8 = 0.2. A branch above the
            // reference gives a negative rate. A reference of 0 gives an infinite or NaN result
            // from double division.
            m_UnbalanceRate = 1.0 - Resistance / referenceResistance;
            return m_UnbalanceRate;
        }
        /// <summary>
        /// 计算
        /// </summary>
        public virtual void Cal()
        {
            //清零
            m_Length = 0;
            m_Resistance = 0;

            foreach (var pi in this)
            {
                if (pi is HYTube)
                {
                    HYTube l = pi as HYTube;
                    m_Length += l.Length;
                    m_Resistance += l.Resistance;
                }
            }
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// 从末端查找到起点
        /// </summary>
        /// <param name="terminal">节点</param>
        /// <returns>节点序列</returns>
        public static HYBranch BuildBranch(HYComponent terminal)
        {
            HYBranch pipeline = new HYBranch();
            // The terminal goes in first and every upstream component goes in front of it. The
            // walk ends at the first component whose Previous is null, and a null terminal fails
            // at terminal.Previous.
            pipeline.AddFirst(terminal);
            //向回查找
            for (HYComponent p = terminal.Previous; p != null; p = p.Previous)
            {
                pipeline.AddFirst(p);
            }
            return pipeline;
        }

        #endregion

    }

    /// <summary>
    /// 支路排序类-按长度排序用于用于水系统平衡计算
    /// </summary>
    /// <remarks>
    /// 支路列表排序时  branches.Sort(new HYBranchLengthComparer());
    /// </remarks>
    public class HYBranchLengthComparer : IComparer<HYBranch>
    {
        /// <summary>
        /// 比较函数
        /// </summary>
        /// <param name="b1">支路1</param>
        /// <param name="b2">支路2</param>
        public int Compare(HYBranch b1, HYBranch b2)
        {
            if (b1 == null)
            {
                // A null branch counts as larger than any real branch, so nulls sort to the end;
                // two nulls are equal.
                return (b2 == null) ? 0 : 1;
            }
            else
            {
                // Arguments are swapped in CompareTo to sort descending: lengths 10 and 20 give
                // 20.CompareTo(10) = 1, so the 20 branch comes first.
                return (b2 == null) ? -1 : b2.Length.CompareTo(b1.Length);
            }
        }
    }


    /// <summary>
    /// 支路排序类-按阻力排序用于用于风系统平衡计算
    /// </summary>
    /// <remarks>0 相同 -1 表大于 1表小于
    /// 支路列表排序时  branches.Sort(new HYBranchResistanceComparer());
    /// </remarks>
    public class HYBranchResistanceComparer : IComparer<HYBranch>
    {
        /// <summary>
        /// 比较函数
        /// </summary>
        /// <param name="b1">支路1</param>
        /// <param name="b2">支路2</param>
        /// <returns>0 相同 -1 表大于 1表小于</returns>
        public int Compare(HYBranch b1, HYBranch b2)
        {
            if (b1 == null)
            {
                return (b2 == null) ? 0 : 1;
            }
            else
            {
                // Same descending order by resistance, so the highest-resistance branch sorts
                // first.
                return (b2 == null) ? -1 : b2.Resistance.CompareTo(b1.Resistance);
            }
        }
    }
}
