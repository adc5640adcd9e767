/*
 * Reducer fitting that takes m_Size from the upstream tube and m_Size2 from the host tube. It
 * names itself by whether the two shapes match, and adds no loss coefficient of its own, since
 * CalCoefficient does nothing.
 */
namespace WelviVio.MEP {
    /// <summary>
    /// 变径渐缩管
    /// </summary>
    public class HYTransition : HYFitting {

        public override string Name {
            get {
                if (m_Size.Shape == m_Size2.Shape)
                    m_Name = "变径";
                else
                    m_Name = "天圆地方";
                return m_Name;
            }
            set {
                m_Name = value;
            }
        }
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
        }
    }
}
