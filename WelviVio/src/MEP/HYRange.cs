/*
 * Numeric interval whose bounds are set by the constructor or by the ReadXml methods. The
 * constructor puts the two bounds in order. Inflation and Deflation return new ranges instead of
 * changing this one. A range whose bounds are both near zero counts as invalid, and Test then
 * treats every value as inside. The range round-trips through XML either as Min and Max attributes
 * or as one "min,max" string, and text that fails to parse becomes 0,0.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing.Design;
using System.Xml.Linq;
using System.Globalization;

namespace WelviVio.MEP {
    /// <summary>
    /// 一个范围属性，由最大值和最小值构成
    /// </summary>
    public struct HYRange {
        // 范围属性设置为只读，必须通过构造函数设置
        private double m_Max;
        private double m_Min;
        // 仅留出读属性
        public double Max { get { return m_Max; } }
        public double Min { get { return m_Min; } }
        /// <summary>
        /// Invalid only when Min is within 1e-5 of zero and Max is within 1e-5 of Min. This covers
        /// the default and parse-failure states, while a point range such as 5,5 stays valid.
        /// </summary>
        public bool IsValid {
            get {
                if (Math.Abs(Min) < Prec5 &&
                    Math.Abs(Max - Min) < Prec5) return false;
                else return true;
            }
        }
        /// <summary>
        /// 构造函数，参数的顺序可以相反，程序会按最大值和最小值分析
        /// </summary>
        /// <param name="min">该范围的最小值</param>
        /// <param name="max">该范围的最大值</param>
        public HYRange(double min = 0, double max= 0) {
            // Example: new HYRange(10, 2) stores Min 2 and Max 10.
            if (min > max) {
                m_Max = min;
                m_Min = max;
            } else {
                m_Max = max;
                m_Min = min;
            }
        }

        /// <summary>
        /// 计算一个变量距离该范围的最小距离，在该范围内时为0
        /// </summary>
        /// <param name="value">参考变量值</param>
        /// <returns>距离范围边界的值；范围内为0</returns>
        public double GetMinDistance(double value) {
            // Example: for the range 2..10, value 12 gives 2, value 0 gives 2 and value 5 gives 0.
            // An invalid range gives 0 for every value because Test returns 0.
            int result = Test(value);
            switch (result) {
                case 1: return value - Max;
                case -1: return Min - value;
            }
            return 0.0;
        }

        /// <summary>
        /// 检验一个变量是否在该范围内
        /// </summary>
        /// <param name="v">变量</param>
        /// <returns>-1表示小于最小范围值;0表示在范围内;1表示大于最大范围值</returns>       
        public int Test(double v) {
            // An invalid range reports every value as inside.
            if (!IsValid) {
                return 0;
            } else if (v > Max) return 1;
            else if (v < Min) return -1;
            else return 0;
        }

        /// <summary>
        /// 膨胀一个HYRange，按绝对值的数量
        /// </summary>
        /// <param name="x">膨胀量</param>
        /// <returns>膨胀之后范围</returns>
        public HYRange Inflation(double x) {
            // The sign of x is dropped, so Inflation(-3) on 2..10 gives -1..13.
            double xx = Math.Abs(x);
            return new HYRange(m_Min - xx, m_Max + xx);
        }

        /// <summary>
        /// 收缩一个HYRange
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public HYRange Deflation(double x) {
            double xx = Math.Abs(x);
            // Deflation(3) on 2..10 gives 5..7. Deflation(6) yields bounds 8 and 4, which the
            // constructor swaps to 4..8.
            return new HYRange(m_Min + xx, m_Max - xx);
        }
        /// <summary>
        /// 自定义XML写。担心有兼容性问题，不采用默认XML序列化方式。
        /// 使用自定义方式就尽可能的向其它语言序列化XML靠拢
        /// </summary>
        /// <param name="xe"></param>
        public void WriteXml(XElement xe) {
            try {
                // Any exception while setting the attributes is swallowed, leaving xe as it stood
                // when the failure occurred.
                xe.SetAttributeValue("Min", m_Min);
                xe.SetAttributeValue("Max", m_Max);
            } catch { }
        }
        public void WriteXml(XAttribute xa) {
            try {
                // Writes the same "min,max" text that FromString parses.
                xa.SetValue(ToString());
            } catch { }
        }


        /// <summary>
        /// 自定义XML读
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public void ReadXml(XElement xe) {
            try {
                // Because this is a struct method, it changes only the variable it is called on,
                // and a copy returned by a property is not affected. If Max is missing, the Min
                // already read is kept along with the old Max.
                m_Min = (double)xe.Attribute("Min");
                m_Max = (double)xe.Attribute("Max");
            } catch { }
        }
        public void ReadXml(XAttribute xa) {
            // Unparsable text yields 0,0, which makes this range invalid.
            HYRange range = HYRange.FromString(xa.Value);
            this.m_Max = range.Max;
            this.m_Min = range.Min;
        }

        public override string ToString() {
            // Format is "min,max" in the invariant culture, matching the double.Parse in FromString,
            // so the comma split is not affected by the current culture.
            return m_Min.ToString("G", CultureInfo.InvariantCulture) + "," + m_Max.ToString("G", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Only the first two comma-separated parts are read. Fewer than two parts, null input or
        /// non-numeric text returns 0,0. Reversed bounds are swapped, so "3.5,1" gives Min 1 and
        /// Max 3.5.
        /// </summary>
        public static HYRange FromString(string str) {
            try {
                double max = 0;
                double min = 0;
                string[] nums = str.Split(',');
                min = double.Parse(nums[0], CultureInfo.InvariantCulture);
                max = double.Parse(nums[1], CultureInfo.InvariantCulture);
                return new HYRange(min, max);
            }catch {
                return new HYRange(0, 0);
            }
        }
        /// <summary>
        /// Tolerance used only by IsValid.
        /// </summary>
        private static double Prec5 = 0.00001;
    }

}
