/*
 * Elbow fitting whose size refresh copies the upstream tube's size to m_Size and the host tube's
 * size to m_Size2, leaving either unchanged when its tube is not found; the coefficient comes from
 * the base.
 */
namespace WelviVio.MEP {
    /// <summary>
    /// 弯头(圆角｜方角)
    /// </summary>
    public class HYElbow : HYFitting {
        /// <summary>
        /// 更新所有连接管道截面尺寸
        /// </summary>
        public override void UpdateSize() {
            var plTube1 = GetPreviousTube();
            var plTube2 = GetHostTube();
            if (plTube1 != null) {
                m_Size = plTube1.Size;
            }
            if (plTube2 != null) {
                m_Size2 = plTube2.Size;
            }
        }

        public override void CalCoefficient() {
            base.CalCoefficient();
        }
    }
}
