/*
 * Sizes each duct of an air system and stores the options that drive that sizing. Design runs the
 * base design first. For every tube it then picks a velocity from the option by the tube's place
 * and takes a section from one of three tables: round ducts use Rounds, other shapes use MainRects
 * on the main run and SideRects elsewhere. It finishes with Check. HYDuctSystemOption holds
 * velocities, size ranges and aspect-ratio settings, round-trips them through XML, and saves or
 * loads them as a DuctSystemOption section of a user configuration file. Tapers contribute a zero
 * coefficient.
 */
using System.Xml.Linq;

namespace WelviVio.MEP
{
    /// <summary>
    /// 风道系统
    /// </summary>
    public class HYDuctSystem : HYSystem
    {
        public bool IsConfluence { get; set; }
        /// <summary>
        /// 主干风管规格表
        /// </summary>
        public HYDuctSpecifications MainRects { get; set; }
        /// <summary>
        /// 支管风管规格表
        /// </summary>
        public HYDuctSpecifications SideRects { get; set; }
        /// <summary>
        /// 圆形风管规格表
        /// </summary>
        public HYDuctSpecifications Rounds { get; set; }
        /// <summary>
        /// 设计
        /// </summary>
        /// <param name="op">设计选项</param>
        public override bool Design(HYSystemOption op)
        {
            // A false result from the base design stops before any duct is resized.
            if (!base.Design(op)) return false;
            // The option must be a HYDuctSystemOption; any other type gives null here, and the
            // GetVelocity call below then throws.
            var opDuct = op as HYDuctSystemOption;
            foreach (var pi in Tubes)
            {
                // Every member of Tubes is handled as a HYDuct.
                var duct = pi as HYDuct;
                double vel = opDuct.GetVelocity(pi.Place);
                // Only round ducts use the Rounds table; oval and rectangular ducts both go to the
                // rectangular tables below.
                if (duct.Size.Shape == HYTubeShape.Round)
                {
                    var disc = Rounds.SelectSectionByVelocity(duct.Flow, vel);
                    duct.Size = disc.Size;
                }
                else
                {
                    // Only the Main place uses MainRects; Side, SideSide and any other place are
                    // sized from SideRects.
                    if (pi.Place == HYBranchPlace.Main)
                    {
                        var disc = MainRects.SelectSectionByVelocity(duct.Flow, vel);
                        duct.Size = disc.Size;
                    }
                    else
                    {
                        var disc = SideRects.SelectSectionByVelocity(duct.Flow, vel);
                        duct.Size = disc.Size;
                    }
                }
            }
            // Check receives the same option after every duct has its new size.
            return Check(opDuct);
        }

        public override bool Check(HYSystemOption option)
        {
            return base.Check(option);
        }
    }

    /// <summary>
    /// 风系统设计选项
    /// </summary>
    public class HYDuctSystemOption : HYSystemOption
    {
        /// <summary>
        /// 主管设计风速
        /// </summary>
        public double DesignVelocity_Main { get; set; }
        /// <summary>
        /// 支管设计风速
        /// </summary>
        public double DesignVelocity_Side { get; set; }
        /// <summary>
        /// 支管设计风速
        /// </summary>
        public double DesignVelocity_SideSdie { get; set; }
        /// <summary>
        /// 终端设计风速
        /// </summary>
        public double DesignVelocity_Terminal { get; set; }

        /// <summary>
        /// The ranges are stored and serialized even while these flags are false.
        /// </summary>
        public bool MainRangeEnable { get; set; }
        /// <summary>
        /// 主干风管尺寸范围
        /// </summary>
        private HYRange m_rangeMain;

        /// <summary>
        /// 主干风管尺寸范围
        /// </summary>
        public HYRange MainRange
        {
            get => m_rangeMain;
            set => m_rangeMain = value;
        }

        public bool SideRangeEnable { get; set; }
        /// <summary>
        /// 支管风管尺寸范围
        /// </summary>
        private HYRange m_rangeSide;
        /// <summary>
        /// 支管风管尺寸范围
        /// </summary>
        public HYRange SideRange
        {
            get => m_rangeSide;
            set => m_rangeSide = value;
        }
        /// <summary>
        /// 长短轴比例开关
        /// </summary>
        public bool RectRactorEnable { get; set; }
        /// <summary>
        /// 长短轴比例
        /// </summary>
        public double RectFactor { get; set; }
        /// <summary>
        /// 长短轴比例偏差
        /// </summary>
        public double RectFactorDeviation { get; set; }


        /// <summary>
        /// Besides its own defaults, sets the inherited TerminalLossEnable, TerminalLoss and
        /// ShockFix.
        /// </summary>
        public HYDuctSystemOption()
        {
            DesignVelocity_Main = 6.0;
            DesignVelocity_Side = 4.0;
            DesignVelocity_SideSdie = 3.5;
            DesignVelocity_Terminal = 2.0;
            this.MainRangeEnable = false;
            m_rangeMain = default(HYRange);
            this.SideRangeEnable = false;
            m_rangeSide = default(HYRange);
            RectRactorEnable = false;
            RectFactor = 4.0;
            RectFactorDeviation = 0.5;

            this.TerminalLossEnable = false;
            this.TerminalLoss = 50.0;
            this.ShockFix = 1.0;
        }

        public double GetVelocity(HYBranchPlace place)
        {
            // Places other than Main, Side and SideSide fall back to the main velocity;
            // DesignVelocity_Terminal is never returned here.
            double val = DesignVelocity_Main;
            switch (place)
            {
                case HYBranchPlace.Main:
                    val = DesignVelocity_Main;
                    break;
                case HYBranchPlace.Side:
                    val = DesignVelocity_Side;
                    break;
                case HYBranchPlace.SideSide:
                    val = DesignVelocity_SideSdie;
                    break;
                default:
                    break;
            }
            return val;
        }



        public override void WriteXml(XElement xe)
        {
            // Base values are written first, then this class's values as attributes on the same
            // element.
            base.WriteXml(xe);
            xe.SetAttributeValue("DesignVelocity_Main", DesignVelocity_Main);
            xe.SetAttributeValue("DesignVelocity_Side", DesignVelocity_Side);
            xe.SetAttributeValue("DesignVelocity_SideSdie", DesignVelocity_SideSdie);
            xe.SetAttributeValue("DesignVelocity_Terminal", DesignVelocity_Terminal);
            xe.SetAttributeValue("MainRangeEnable", MainRangeEnable);
            xe.SetAttributeValue("SideRangeEnable", SideRangeEnable);
            xe.SetAttributeValue("RectRactorEnable", RectRactorEnable);
            xe.SetAttributeValue("RectFactor", RectFactor);
            xe.SetAttributeValue("RectFactorDeviation", RectFactorDeviation);
            // An existing MainRange child is reused rather than added again, so writing twice into
            // one element keeps a single child per range.
            var xeMainRange = xe.Element("MainRange");
            if (xeMainRange == null)
            {
                xeMainRange = new XElement("MainRange");
                xe.Add(xeMainRange);
            }
            m_rangeMain.WriteXml(xeMainRange);
            var xeSideRange = xe.Element("SideRange");
            if (xeSideRange == null)
            {
                xeSideRange = new XElement("SideRange");
                xe.Add(xeSideRange);
            }
            m_rangeSide.WriteXml(xeSideRange);
        }

        public override void ReadXml(XElement xe)
        {

            base.ReadXml(xe);
            // Missing attributes fall back to these defaults: 5.0 for the main velocity, 4.0, 3.5
            // and 2.0 for the others, and 4.0 and 0.5 for the ratio settings.
            DesignVelocity_Main = xe.ToDouble("DesignVelocity_Main", 5.0);
            DesignVelocity_Side = xe.ToDouble("DesignVelocity_Side", 4.0);
            DesignVelocity_SideSdie = xe.ToDouble("DesignVelocity_SideSdie", 3.5);
            DesignVelocity_Terminal = xe.ToDouble("DesignVelocity_Terminal", 2.0);
            MainRangeEnable = xe.ToBool("MainRangeEnable", false);
            SideRangeEnable = xe.ToBool("SideRangeEnable", false);
            RectRactorEnable = xe.ToBool("RectRactorEnable", false);
            RectFactor = xe.ToDouble("RectFactor", 4.0);
            RectFactorDeviation = xe.ToDouble("RectFactorDeviation", 0.5);
            // Element returns null when the child is missing, and that null is passed straight to
            // the range's ReadXml.
            var xeMainRange = xe.Element("MainRange");
            m_rangeMain.ReadXml(xeMainRange);

            var xeSideRange = xe.Element("SideRange");
            m_rangeSide.ReadXml(xeSideRange);
        }

        public virtual void Save(string filename)
        {
            XElement xeRoot;
            // An existing file is loaded so its other sections survive the rewrite; otherwise the
            // folder is created and a new HYUserConfig root starts the file.
            if (System.IO.File.Exists(filename))
            {
                xeRoot = XElement.Load(filename);
            }
            else
            {
                string path = System.IO.Path.GetDirectoryName(filename);
                System.IO.Directory.CreateDirectory(path);
                xeRoot = new XElement("HYUserConfig");
            }

            if (xeRoot == null) return;

            XElement eSection;
            // The element ChildElement returns for DuctSystemOption is filled by WriteXml, and the
            // whole root is then saved back to the same path.
            eSection = xeRoot.ChildElement("DuctSystemOption");
            this.WriteXml(eSection);
            xeRoot.Save(filename);
        }

        public virtual void Load(string filename)
        {
            // XElement.Load throws when the file is missing or not well-formed; a file without a
            // DuctSystemOption section returns with every value unchanged.
            XElement xeRoot = XElement.Load(filename);
            if (xeRoot == null)
            {
                return;
            }

            XElement eSection = xeRoot.Element("DuctSystemOption");
            if (eSection == null)
            {
                return;
            }

            this.ReadXml(eSection);
        }
    }

    /// <summary>
    /// 风道变径
    /// </summary>
    public class HYDuctTaper : HYFitting
    {
        public override void CalCoefficient()
        {
            // Sets the coefficient to zero directly instead of calling the base calculation.
            Coefficient = 0;
        }
    }

    /// <summary>
    /// 风口
    /// </summary>
    public class HYDuctTerminal : HYTerminal
    {
    }
}
