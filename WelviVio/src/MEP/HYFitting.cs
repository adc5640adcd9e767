/*
 * A fitting sits in the component chain and passes its resistance coefficient to the first tube
 * found by following Next links, its host tube. Cal computes the coefficient and then attaches it
 * to that host. UpdateSize takes the host's Size when a host exists. GetPreviousTube searches the
 * other direction, through Previous links.
 */
namespace WelviVio.MEP {
    public class HYFitting : HYComponent, IHasHostTube, IUpdateByHost {
        protected HYTubeSize m_Size2; //异径的时候有第二个size，大端尺寸

        /// <summary>
        /// 总的转角角度
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// 计算得出的阻力系数，计算过程中可以参考Angle属性
        /// </summary>
        public double Coefficient { get; set; }

        /// <summary>
        /// 异径的时候有第二个size，大端尺寸
        /// </summary>
        public HYTubeSize Size2 {
            get {
                return m_Size2;
            }

            set {
                m_Size2 = value;
            }
        }

        /// <summary>
        /// 设定阻力系数值，partIndex为第几段的阻力系数
        /// </summary>
        /// <param name="coef">阻力系数值</param>
        /// <param name="partIndex">第几段阻力系数</param>
        public virtual void SetCoeffient(double coef, int partIndex) {
            // Only part 0 is stored. Other part indexes are ignored here.
            if (partIndex == 0) Coefficient = coef;
        }

        /// <summary>
        /// 获取上游管段（风机时，上游要搜索成功才能算风机的损失）
        /// </summary>
        /// <returns></returns>
        public HYTube GetPreviousTube() {
            // Walks Previous links past non-tube components. It returns the first tube upstream,
            // or null if the chain ends first.
            HYComponent comp = Previous;
            while (comp != null && !(comp is HYTube)) comp = comp.Previous;
            if (comp == null) return null;
            else return comp as HYTube;
        }

        /// <summary>
        /// //获取共用管段
        /// </summary>
        /// <returns></returns>
        public HYTube GetHostTube() {
            // Follows only Next links, never side branches. It returns null if no tube lies
            // downstream.
            HYComponent comp = Next;
            while (comp != null && !(comp is HYTube)) comp = comp.Next;
            if (comp == null) return null;
            else return comp as HYTube;
        }

        public virtual void UpdateSize() {
            HYTube htube = GetHostTube();
            if (htube != null) {
                m_Size = htube.Size;
            }
        }

        public override void Cal(HYSystemOption op) {
            base.Cal(op);
            // The coefficient must be computed before attaching, because AttachResistanceToTube
            // passes the current Coefficient.
            CalCoefficient();
            AttachResistanceToTube();
        }

        /// <summary>
        /// 计算得到阻力系数的过程
        /// </summary>
        public virtual void CalCoefficient() { }
        /// <summary>
        /// 将阻力值赋值给共用管段
        /// </summary>
        public virtual void AttachResistanceToTube() {
            HYTube htube = GetHostTube();
            if (htube != null) {
                // With no downstream tube, the fitting's resistance is not recorded anywhere.
                htube.AddAttachment(this, Name, Coefficient, 0);
            }
        }
    }
}
