/*
 * HYDuct is a HYTube for a duct segment that can carry a sorted set of HYDuctTaper branches
 * besides its m_Next successor. AddTaper links each taper back to the duct and places it with
 * HYComponent.Down. System membership and renumbering run the base logic first and then visit
 * every taper, passing along the same running index. Flow is computed bottom-up: the successor and
 * each taper are processed recursively before this duct sums their flows, with AllocateFlow
 * assigning the sum and ReAllocateFlow only ever raising Flow.
 */
using System.Collections.Generic;

namespace WelviVio.MEP
{
    /// <summary>
    /// 管段
    /// </summary>
    public class HYDuct : HYTube
    {
        /// <summary>
        /// 变径
        /// </summary>
        private SortedSet<HYDuctTaper> m_tapers = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public HYDuct()
        {
            this.Name = "管段";
            this.Size = new HYTubeSize(HYTubeShape.Rectangular, 800, 320);
        }
        /// <summary>
        /// 添加变径
        /// </summary>
        /// <param name="taper"></param>
        /// <returns></returns>
        public bool AddTaper(HYDuctTaper taper)
        {
            if (this.m_tapers == null)
                this.m_tapers = new SortedSet<HYDuctTaper>();
            // SortedSet orders tapers with the default comparer and does not add one that compares
            // equal to an existing entry; AddTaper still sets that taper's links and returns true
            // in that case.
            this.m_tapers.Add(taper);
            taper.Previous = this;
            taper.Place = WelviVio.MEP.HYComponent.Down(this.Place);
            return true;
        }
        /// <summary>
        /// 存在变径
        /// </summary>
        public bool HasTaper
        {
            get
            {
                return this.m_tapers != null && this.m_tapers.Count > 0;
            }
        }
        /// <summary>
        /// 变径集合
        /// </summary>
        public ICollection<HYDuctTaper> Tapers
        {
            get
            {
                // Returns null, not an empty collection, until the first AddTaper call, so check
                // HasTaper first.
                return this.m_tapers;
            }
        }

        #region 系统管理
        /// <summary>
        /// 添加至风系统
        /// </summary>
        /// <param name="hySystem">风系统</param>
        public override void AddToSystem(HYSystem hySystem)
        {
            base.AddToSystem(hySystem);
            if (this.HasTaper)
            {
                foreach (var taper in this.m_tapers)
                {
                    taper.AddToSystem(hySystem);
                }
            }
        }
        /// <summary>
        /// 重新编号
        /// </summary>
        /// <param name="index">初始编号</param>
        public override void RebuildIndex(ref int index)
        {
            base.RebuildIndex(ref index);
            if (this.HasTaper)
            {
                foreach (var taper in this.m_tapers)
                {
                    // Because index is passed by ref, tapers receive consecutive numbers after
                    // whatever the base call assigned.
                    taper.RebuildIndex(ref index);
                }
            }
        }
        #endregion 系统管理

        #region 计算
        /// <summary>
        /// 重新分配流量
        /// </summary>
        public override void ReAllocateFlow()
        {
            double flowDown = 0;
            if (this.m_Next != null)
            {
                this.m_Next.ReAllocateFlow();
                flowDown = this.m_Next.Flow;
            }
            double flowLateral = 0;
            if (this.HasTaper)
            {
                foreach (var taper in this.m_tapers)
                {
                    taper.ReAllocateFlow();
                    flowLateral += taper.Flow;
                }
            }
            var flowTotal = flowDown + flowLateral;
            // Example: Flow 5, successor flow 3 and tapers of 1 and 2 give a total of 6, so Flow
            // becomes 6; with Flow 10 it stays 10.
            if (this.Flow < flowTotal)
            {
                this.Flow = flowTotal;
            }
        }
        /// <summary>
        /// 分配流量
        /// </summary>
        public override void AllocateFlow()
        {
            double flowDown = 0;
            if (this.m_Next != null)
            {
                this.m_Next.AllocateFlow();
                flowDown = this.m_Next.Flow;
            }
            double flowLateral = 0;
            if (this.HasTaper)
            {
                foreach (var taper in this.m_tapers)
                {
                    taper.AllocateFlow();
                    flowLateral += taper.Flow;
                }
            }
            // Unlike ReAllocateFlow this overwrites Flow, so a duct with no successor and no
            // tapers ends with Flow 0.
            this.Flow = flowDown + flowLateral;
        }
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="option">计算选项</param>
        public override void Cal(HYSystemOption option)
        {
            // Roughness is copied from the options before base.Cal, so the base calculation runs
            // with this value already set.
            this.m_Roughness = option.Roughness;
            base.Cal(option);
        }
        /// <summary>
        /// 计算局部阻力系数
        /// </summary>
        protected override void CalCoefficient()
        {
            // A plain duct segment contributes no local resistance coefficient.
            this.m_Coefficient = 0;
        }
        #endregion 计算
    }
}
