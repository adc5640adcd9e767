/*
 * Terminal component such as an outlet. It finds its host tube by walking Previous back to the
 * nearest HYTube and takes no part in flow allocation. After the base calculation, it attaches its
 * Resistance to that tube as part 0.
 */
namespace WelviVio.MEP {
    /// <summary>
    /// 最终部件(风口 过滤器等)
    /// </summary>
    public class HYTerminal : HYComponent, IHasHostTube {
        public double Resistance { get; set; }
        public double PressureDrop { get; set; }
        public double DynamicPressure { get; set; }

        public HYTube GetHostTube() {
            HYComponent child = this.Previous;
            while (child != null && !(child is HYTube))
                child = child.Previous;
            if (child == null)
                return null;
            else
                return child as HYTube;
        }

        public override void AllocateFlow() {

        }

        public override void Cal(HYSystemOption op) {
            base.Cal(op);
            AttachResistanceToTube();
        }

        public virtual void AttachResistanceToTube() {
            var plTube = GetHostTube();
            if (plTube != null) {
                plTube.AddAttachment(this, Name, Resistance, 0);
            }
        }
    }
}
