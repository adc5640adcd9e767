/*
 * Carries the working data for connecting one fan coil unit to a chosen duct. It holds the unit's
 * id, its connection point and nearest connector, the points where the branch leaves the unit,
 * turns and meets the main duct, and the horizontal and vertical directions used between those
 * points. Each member is a private field exposed through a get/set property, starting as null or
 * 0, with no validation, so readers must expect unset points to be null. The index fields record
 * which duct and which unit in a batch the object describes.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;

namespace WelviVio.Revit
{
    /// <summary>
    /// Nothing in the class is static, so several units can be prepared side by side with one
    /// independent object each.
    /// </summary>
    public class FanCoilParameter
    {

        /// <summary>// 风机盘管CMS_FCU_CCS_Generic</summary>
        private Autodesk.Revit.DB.ElementId elementId = null;

        /// <summary>// 连接点</summary>
        private XYZ connPoint = null;

        /// <summary>// 搜寻连接处得到的最近的属性 Connector</summary>
        private Connector connector = null;

        /// <summary>// 送风管点</summary>
        private XYZ extendPoint = null;

        /// <summary> // 与主风管对接需定位的转角点 </summary>
        private XYZ turnPoint = null;

        /// <summary># 判断选中的是第几条风管</summary>
        private int indexOfPipe = 0;

        /// <summary>风管转向次数</summary>
        private int reDirection = 0;

        /// <summary> 标记 0-最近点在风管中点  1-最近点在风管起点, 2-最近点在风管终点</summary>
        private int positionFlag = 0;

        /// <summary># 判断第几个风机盘管</summary>
        private int indexOfElement = 0;

        /// <summary># 风管终点与顶点距离</summary>
        private double distanceOfEnd = 0;

        /// <summary># 位于风管凸起点</summary>
        private XYZ pointOnPipe = null;

        /// <summary># 位于支风管上的点</summary>
        private XYZ pointOnFace = null;

        /// <summary># 位于主支风管上的转角点</summary>
        private XYZ turnPointOnPipe = null;

        /// <summary># 位于支风管的转角点</summary>
        private XYZ turnPointOnFace = null;

        /// <summary>水平方向</summary>
        private XYZ horizontalVector = null;

        /// <summary>垂直方向</summary>
        private XYZ verticalVector = null;

        /// <summary># 风机盘管CMS_FCU_CCS_Generic</summary>
        public Autodesk.Revit.DB.ElementId ElementId
        {
            get { return elementId; }
            set { elementId = value; }
        }

        /// <summary># 连接点</summary>
        public XYZ ConnPoint
        {
            get { return connPoint; }
            set { connPoint = value; }
        }

        /// <summary># 搜寻连接处得到的最近的属性 Connector</summary>
        public Connector Connector
        {
            get { return connector; }
            set { connector = value; }
        }

        /// <summary># 送风管点</summary>
        public XYZ ExtendPoint
        {
            get { return extendPoint; }
            set { extendPoint = value; }
        }

        /// <summary> # 与主风管对接需定位的转角点 </summary>
        public XYZ TurnPoint
        {
            get { return turnPoint; }
            set { turnPoint = value; }
        }

        /// <summary># 判断选中的是第几条风管</summary>
        public int IndexOfPipe
        {
            // The default of 0 is also the index of the first duct, so an unset value cannot be
            // detected from the number alone.
            get { return indexOfPipe; }
            set { indexOfPipe = value; }
        }

        /// <summary>
        /// Count of direction changes; it starts at 0 and is stored without any check.
        /// </summary>
        public int ReDirection
        {
            get { return reDirection; }
            set { reDirection = value; }
        }

        /// <summary>
        /// Any integer is accepted; only 0, 1 and 2 have the meaning given on the field, and
        /// because 0 is also the default, an unset flag reads as the midpoint case.
        /// </summary>
        public int PositionFlag
        {
            get { return positionFlag; }
            set { positionFlag = value; }
        }

        /// <summary># 判断第几个风机盘管</summary>
        public int IndexOfElement
        {
            get { return indexOfElement; }
            set { indexOfElement = value; }
        }

        /// <summary>
        /// The default of 0 cannot be told apart from a genuine zero distance.
        /// </summary>
        public double DistanceOfEnd
        {
            get { return distanceOfEnd; }
            set { distanceOfEnd = value; }
        }

        /// <summary># 位于风管凸起点</summary>
        public XYZ PointOnPipe
        {
            get { return pointOnPipe; }
            set { pointOnPipe = value; }
        }

        /// <summary># 位于支风管上的点</summary>
        public XYZ PointOnFace
        {
            get { return pointOnFace; }
            set { pointOnFace = value; }
        }

        /// <summary># 位于主支风管上的转角点</summary>
        public XYZ TurnPointOnPipe
        {
            get { return turnPointOnPipe; }
            set { turnPointOnPipe = value; }
        }

        /// <summary># 位于支风管的转角点</summary>
        public XYZ TurnPointOnFace
        {
            get { return turnPointOnFace; }
            set { turnPointOnFace = value; }
        }

        /// <summary>
        /// Both direction vectors are stored as assigned; they are not normalized here, nor checked
        /// to be perpendicular to each other.
        /// </summary>
        public XYZ HorizontalVector
        {
            get { return horizontalVector; }
            set { horizontalVector = value; }
        }

        public XYZ VerticalVector
        {
            get { return verticalVector; }
            set { verticalVector = value; }
        }
    }
}
