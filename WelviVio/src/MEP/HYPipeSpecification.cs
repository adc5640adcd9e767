/*
 * Describes one row of a pipe specification table, ordered by DN, and moves it between a data
 * reader, XML attributes and memory. The three ranges are stored in HYRange's "min,max" text form.
 * FromDataReader and ReadXml parse them with HYRange.FromString, and WriteXml produces them with
 * ToString. Malformed range text becomes a 0,0 range instead of an error, while missing numeric
 * values throw.
 */
using System.Data;
using System.Xml.Linq;


namespace WelviVio.MEP
{
    /// <summary>
    /// 保温材料设置这里没有引入，如果要自定义，最好自己在.Net方向去扩充。单独创建一个类去设置
    /// </summary>
    public class HYPipeSpecification : System.IComparable{
        public int DN { get; set; }
        public double DN2 { get; set; }
        public double Diameter { get; set; }
        public double Thickness { get; set; }
        public double SComm { get; set; }
        public double SMin { get; set; }
        public HYRange VRange { get; set; }
        public HYRange LRange { get; set; }
        public HYRange RRange { get; set; }

        /// <summary>
        /// Sorting a list of specifications orders them by ascending DN. Null or a
        /// non-specification argument returns 1, so this instance compares as greater.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj == null || !(obj is HYPipeSpecification)) {
                return 1;
            }else {
                HYPipeSpecification that = (HYPipeSpecification)obj;
                return this.DN.CompareTo(that.DN);
            }
        }

        /// <summary>
        /// The columns DN, D, T, SComm, SMin, VR, LR and RR are read by name. Convert throws on
        /// DBNull in the numeric columns, whereas DBNull in a range column converts to an empty
        /// string, which FromString turns into 0,0.
        /// </summary>
        public static HYPipeSpecification FromDataReader(IDataReader reader) {
            HYPipeSpecification spec = new HYPipeSpecification();
            spec.DN = System.Convert.ToInt32(reader["DN"]);
            spec.Diameter = System.Convert.ToDouble(reader["D"]);
            spec.Thickness = System.Convert.ToDouble(reader["T"]);
            spec.SComm = System.Convert.ToDouble(reader["SComm"]);
            spec.SMin = System.Convert.ToDouble(reader["SMin"]);
            spec.VRange = HYRange.FromString(System.Convert.ToString(reader["VR"]));
            spec.LRange = HYRange.FromString(System.Convert.ToString(reader["LR"]));
            spec.RRange = HYRange.FromString(System.Convert.ToString(reader["RR"]));
            return spec;
        }

        public void WriteXml(XElement xe) {
            // The attribute names match those read by ReadXml, so the fields written here read
            // back under the same names.
            xe.Add(
                new XAttribute("DN", DN),
                new XAttribute("D", Diameter),
                new XAttribute("T", Thickness),
                new XAttribute("SMin", SMin),
                new XAttribute("SComm", SComm),
                new XAttribute("VR", VRange.ToString()),
                new XAttribute("LR", LRange.ToString()),
                new XAttribute("RR", RRange.ToString())
            );
        }

        public void ReadXml(XElement xe) {
            // The explicit XAttribute casts throw if DN, D, T, SMin or SComm is missing. Reading
            // .Value throws if a range attribute is missing.
            this.DN = (int)xe.Attribute("DN");
            this.Diameter = (double)xe.Attribute("D");
            this.Thickness = (double)xe.Attribute("T");
            this.SMin = (double)xe.Attribute("SMin");
            this.SComm = (double)xe.Attribute("SComm");
            this.VRange = HYRange.FromString(xe.Attribute("VR").Value);
            this.LRange = HYRange.FromString(xe.Attribute("LR").Value);
            this.RRange = HYRange.FromString(xe.Attribute("RR").Value);
        }
    }


}
