/*
 * Pipe segment that adds a nominal grade (DN), wall thickness and an optional material to the tube
 * model. SetSpecification applies a specification row, setting DN, diameter and thickness
 * together. During Cal, the material's roughness, when a material is set, replaces the stored
 * roughness before the base calculation runs. CalRm derives Re and then Rm through Hydrokinetics
 * from the current velocity and the given fluid properties.
 */
namespace WelviVio.MEP
{
    public class HYPipe : HYTube {
        protected double m_Thickness; //厚度
        protected double m_Load;    //载荷
        /// <summary>
        /// 公称直径|DN|：是指管道内饿直径，并不与实际直径相符，有相同DN的不同系列的钢管外径不同，是为了配件通用而避免设计和制造方面的混乱，
        /// 所规定的一种标准直径，但国家规定的名义的直径不一定就是内外径之间的数，必须查表，不能订单！
        ///  1.DN是词组“Diametre Nominal（直径 公称）”的简写，给钢管分等级
        ///  2.DN后面的数字不是传统的内径，外径或者任何能精确测量的数字
        ///  3.此数字是美国工业标准里钢管的尺寸（inside diameter或者NPH，指的就是页面中“管道尺寸”里的那个数字）
        ///  4.pipe的壁厚用SCH来表示
        ///  5.DN与ＰＮ之间没有直接对应关系，但在相同的条件下，DN越大，ＰＮ越小，两者成反比关系
        /// 
        /// 管道厚度|SCH|——里面的数值是钢管壁厚与钢管内径的比值
        /// 1.SCH是词组钢管Schedule number，的简写
        /// 2.一般情况下，SCH越大壁厚越厚
        /// 3.相同SCH下不同DN值的钢管壁厚不同（表格中有对应其壁厚的值）
        /// </summary>
        public int DN { get; set; }

        /// <summary>
        /// Reads and writes the diameter held in m_Size.
        /// </summary>
        public double Diamieter {
            get {
                return m_Size.Diameter;
            }
            set {
                m_Size.Diameter = value;
            }
        }
        public double Thickness {
            get {
                return m_Thickness;
            }
            set {
                m_Thickness = value;
            }
        }
        public double Load{ get { return m_Load; } }

        public HYMaterial Material { get; set; }

        public HYPipe() {
            this.Name = "管段";
            this.DN = 25;
            this.m_Size = new HYTubeSize(HYTubeShape.Round, 25, 320);
            this.m_Roughness = 0.00002;
        }

        public void SetSpecification(HYPipeSpecification spec) {
            DN = spec.DN;
            m_Size.Diameter = spec.Diameter;
            m_Thickness = spec.Thickness;
        }

        public override void Cal(HYSystemOption option) {
            // Without a material, the roughness assigned in the constructor is kept.
            if(Material != null) {
                m_Roughness = Material.Roughness;
            }
            base.Cal(option);
        }

        protected override void CalCoefficient() {
            // A pipe sets its own coefficient to zero.
            m_Coefficient = 0;
        }

        public override void CalRm(double roughness, double density, double viscosity) {
            double d = this.Size.D;
            double Rs = this.Size.Rs;//只计算实际的流动直径，这个不受修正系数的影响
            // Re must come first, because the friction factor x_TF_CW depends on it and Rm depends
            // on that factor. The roughness used is the argument, not necessarily m_Roughness.
            this.Re = Hydrokinetics.Re(d, m_Velocity, viscosity);
            double x_TF_CW = Hydrokinetics.x_TF_CW(Re, roughness);
            this.Rm = Hydrokinetics.Rm(x_TF_CW, Rs, m_Velocity, density);
        }
    }
}
