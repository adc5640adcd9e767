/*
 * Plain data carriers that tell the duct updater which element to resize and to what size; the
 * fitting subclass adds the sizes of the elements joined at each fitting end.
 */
namespace WelviVio.Revit
{
    //更新图元信息
    public class HYUpdateElementInfo
    {
        //图元所属文档
        public string DocumentTitle { get; set; }
        //图元ID
        public int ElementID { get; set; }
        //族类别名称
        public string CategoryName { get; set; }
        //管径尺寸
        public int PipeDN { get; set; }
        //风管宽度
        public int Width { get; set; }
        //风管高度
        public int Height { get; set; }
        //流量
        public double FLow { get; set; }
        //流速
        public double Velocity { get; set; }
        //风管直径
        public double Diameter { get; set; }
        //风管形状
        public HYUpdateElementShape Shape { get; set; }
        //水平或垂直
        public bool Horizontal { get; set; }

        /// <summary>
        /// ElementID starts at int.MinValue and Shape at Invalid. The updater treats any shape but
        /// Round as rectangular, so an info left at defaults is sized from its zero width and
        /// height.
        /// </summary>
        public HYUpdateElementInfo()
        {
            DocumentTitle = string.Empty;
            ElementID = int.MinValue;
            PipeDN = 0;
            Width = 0;
            Height = 0;
            FLow = 0.0;
            Velocity = 0.0;
            Diameter = 0.0;
            Shape = HYUpdateElementShape.Invalid;
            Horizontal = false;
        }
    }
    //更新管件图元信息
    public class HYUpdateAttachedEleInfo : HYUpdateElementInfo
    {
        //进口
        public HYUpdateElementInfo InElementInfo { get; set; }
        //出口
        public HYUpdateElementInfo OutElementInfo { get; set; }
        //支口
        public HYUpdateElementInfo SideElementInfo { get; set; }
        //支口2
        public HYUpdateElementInfo Side2ElementInfo { get; set; }

        public HYUpdateAttachedEleInfo()
            : base()
        {
        }
    }
    //分集水器图元信息
    public class HYUpdateManiFoldInfo : HYUpdateElementInfo
    {
        /// <summary>
        /// This double PipeDN hides the inherited int PipeDN; code that holds the object as
        /// HYUpdateElementInfo reads and writes the inherited one.
        /// </summary>
        public double PipeDN { get; set; }
        public double GasPipeDN { get; set; }
        public double LiquidPipeDN { get; set; }
        public string ManiFoldModel { get; set; }
    }
}
