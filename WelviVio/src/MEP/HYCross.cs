/*
 * Extends the tee fitting with a second side branch. It finds the side-2 tube by walking the Next
 * chain from Side2, and copies that tube's size after the tee's own sizes are refreshed. It
 * computes Side2Coefficient with the tee's branch formula after the base coefficients, then
 * attaches that value to the side-2 tube as part 2. Each override calls the base first, so part 0
 * and side 1 are handled by the tee and only part 2 is added here.
 */
namespace WelviVio.MEP {
    /// <summary>
    /// 四通
    /// </summary>
    public class HYCross : HYTee {
        /// <summary>
        /// 支管2尺寸 
        /// </summary>
        protected HYTubeSize m_Side2Size;
        /// <summary>
        /// 支管2偏转角度
        /// </summary>
        public double Side2Angle { get; set; }

        public double Side2Coefficient { get; set; }

        public HYTubeSize Side2Size {
            get { return m_Side2Size; }
            set { m_Side2Size = value; }
        }

        /// <summary>
        /// Skips any non-tube components after Side2 and returns the first HYTube, or null when the
        /// chain ends without one.
        /// </summary>
        public HYTube GetSide2Tube() {
            var child = this.Side2;
            while (child != null && !(child is HYTube))
                child = child.Next;
            if (child == null)
                return null;
            else
                return child as HYTube;
        }

        /// <summary>
        /// 更新所有连接管道截面尺寸
        /// </summary>
        public override void UpdateSize() {
            base.UpdateSize();
            var plTube = GetSide2Tube();
            // 如果Side2不是HYTube，说明管道布置出现了异常，忽略。
            if (plTube != null) {
                m_Side2Size = plTube.Size;
            }
        }


        public override void SetCoeffient(double coef, int partIndex) {
            // Part index 2 is the second branch; indices 0 and 1 fall through to the tee.
            if (2 == partIndex) {
                Side2Coefficient = coef;
            }
            else
                base.SetCoeffient(coef, partIndex);
        }

        public override void CalCoefficient() {
            base.CalCoefficient();
            var plPrevious = GetPreviousTube();
            var plThis = GetHostTube();
            var plSide = GetSide2Tube();
            this.Side2Coefficient = CalSideCoefficient(plPrevious, plThis, plSide);
        }

        public override void AttachResistanceToTube() {
            base.AttachResistanceToTube();
            var plTube = GetSide2Tube();
            if (plTube != null) {
                plTube.AddAttachment(this, Name, Side2Coefficient, 2);
            }
        }
    }
}
