/*
 * Holds the settings of one sanitary fixture type: its type name, short name and legend name,
 * connection offsets and angles, trap choice, drainage and supply equivalents and flows, and
 * related terminal strings. It also holds temporary hot and cold connection points, with their
 * direction vectors, used when piping the fixture. Every member is a private field behind a
 * get/set property; strings and points start as null, numbers start as 0, and nothing is validated
 * or converted.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;


namespace WelviVio.Revit
{
    public class SetSanitaryData
    {
        /// <summary>
        /// No string here has an initializer, so reading one before it is assigned returns null
        /// rather than an empty string.
        /// </summary>
        private string sanitaryType;
        public string SanitaryType
        {
            get { return sanitaryType; }
            set { sanitaryType = value; }
        }

        private double pointOffset;
        public double PointOffset
        {
            get { return pointOffset; }
            set { pointOffset = value; }
        }

        private double coldOffset;
        public double ColdOffset
        {
            get { return coldOffset; }
            set { coldOffset = value; }
        }

        private double hotOffset;
        public double HotOffset
        {
            get { return hotOffset; }
            set { hotOffset = value; }
        }

        private int trap;
        /// <summary>
        /// The trap value is an int that defaults to 0; the class does not define which values are
        /// valid.
        /// </summary>
        public int Trap
        {
            get { return trap; }
            set { trap = value; }
        }

        private double drainEquivalent;
        /// <summary>
        /// The drainage and supply equivalents and flows are four separate values, and none is
        /// derived from another here.
        /// </summary>
        public double DrainEquivalent
        {
            get { return drainEquivalent; }
            set { drainEquivalent = value; }
        }

        private double drainFlow;
        public double DrainFlow
        {
            get { return drainFlow; }
            set { drainFlow = value; }
        }

        private double feedEquivalent;
        public double FeedEquivalent
        {
            get { return feedEquivalent; }
            set { feedEquivalent = value; }
        }

        private double feedFlow;
        public double FeedFlow
        {
            get { return feedFlow; }
            set { feedFlow = value; }
        }

        /// <summary>
        /// Angles are bare doubles; the class does not state whether they are degrees or radians,
        /// so every reader and writer must use the same convention.
        /// </summary>
        private double coldAngle;
        public double ColdAngle
        {
            get { return coldAngle; }
            set { coldAngle = value; }
        }

        private double hotAngle;
        public double HotAngle
        {
            get { return hotAngle; }
            set { hotAngle = value; }
        }

        private string shortName;
        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; }
        }

        /// <summary>
        /// Held as one string rather than a collection, and the class does no parsing of it.
        /// </summary>
        private string supplyTerminalList;
        public string SupplyTerminalList
        {
            get { return supplyTerminalList; }
            set { supplyTerminalList = value; }
        }

        private string keyTerminal;
        public string KeyTerminal
        {
            get { return keyTerminal; }
            set { keyTerminal = value; }
        }

        private string terminalLegendName;
        public string TerminalLegendName
        {
            get { return terminalLegendName; }
            set { terminalLegendName = value; }
        }


        #region 从卫生器具传递数据连接管道临时存储数据XYZ

        /// <summary>
        /// Each point and its direction vector are independent, so a point can be set while its
        /// vector is still null.
        /// </summary>
        private XYZ hotPoint;
        public XYZ HotPoint
        {
            get { return hotPoint; }
            set { hotPoint = value; }
        }

        private XYZ coldPoint;
        public XYZ ColdPoint
        {
            get { return coldPoint; }
            set { coldPoint = value; }
        }

        private XYZ hotPointVector;
        public XYZ HotPointVector
        {
            get { return hotPointVector; }
            set { hotPointVector = value; }
        }

        private XYZ coldPointVector;
        public XYZ ColdPointVector
        {
            get { return coldPointVector; }
            set { coldPointVector = value; }
        }
        #endregion
    }
}
