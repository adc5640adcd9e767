
/*
 * Holds one fire-danger row as a plain mutable record: key, level text, maximum sprinkler diameter
 * and spacing, each kept in a private field behind a get/set property that stores whatever it is
 * given.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 火场危险度表
    /// </summary>
    public class Fire_Danger
    {
        private int id;
        /// <summary>
        /// The setter does no check, so null is allowed and readers must handle a missing level.
        /// </summary>
        private string dangerLevel;
        private int maxDia;
        private double distance;

        /// <summary>
        /// 间距(m)
        /// </summary>
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        /// <summary>
        /// 最大喷头直径(mm)
        /// </summary>
        public int MaxDia
        {
            get { return maxDia; }
            set { maxDia = value; }
        }
        /// <summary>
        /// 火场危险级别
        /// </summary>
        public string DangerLevel
        {
            get { return dangerLevel; }
            set { dangerLevel = value; }
        }
        /// <summary>
        /// 主键
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

    }
}
