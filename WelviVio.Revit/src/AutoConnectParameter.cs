/*
 * Bundles the intermediate results of automatically connecting one element to a duct or pipe run
 * into one mutable object. It records the element's id, location and nearest connector, which duct
 * and which element in a batch the object describes, and the points, direction, extension and turn
 * that link the branch to the run. Every member is a private field behind a get/set property with
 * no validation, so nothing is computed here and values stay null or 0 until a caller assigns
 * them. No order of assignment is enforced, and keeping fields such as PositionFlag, DistanceOfEnd
 * and ExtendPoint consistent with each other is left to the code that fills them.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;

namespace WelviVio.Revit
{
    /// <summary>
    /// 自动连接参数类
    /// </summary>
    public class AutoConnectParameter
    {
        /// <summary> 元素 Id</summary>
        private Autodesk.Revit.DB.ElementId elementId = null;

        /// <summary> 元素位置点 </summary>
        private Autodesk.Revit.DB.LocationPoint locationPoint = null;

        /// <summary> 联通管道上的连接点 </summary>
        private XYZ pipePoint = null;

        /// <summary> 从元素搜寻到最近的属性 Connector </summary>
        private Connector connector = null;

        /// <summary> 管道数目 </summary>
        private int indexOfDuct = 0;

        /// <summary> 连线元素形成管段相对原元素的位置 </summary>
        private XYZ pointOnDuct = null;

        /// <summary> 连线元素形成管段相对于原元素的方向 </summary>
        private XYZ vectorToDuct = null;

        /// <summary> 需连接的元素数目 </summary>
        private int indexOfElement = 0;
        
        /// <summary> 连线元素形成管段相对支管的位置 </summary>
        private XYZ pointOnFace = null;

        ///<summary> 标记 0-最近点在管道中点  1-最近点在管道起点 2-最近点在管道终点 </summary>
        private int positionFlag = 0;

        ///<summary> 水管到顶点距离 </summary>
        private double distanceOfEnd = 0;

        ///<summary> Duct的延伸点(水管) </summary>
        private XYZ extendPoint = null;

        ///<summary>支管延伸点</summary>
        private XYZ extendPointOnDuct = null;

        ///<summary>水管转向次数</summary>
        private int reDirection = 0;

        ///<summary>转角点</summary>
        private XYZ turnPoint = null;

        ///<summary>项目文件对象</summary> 
        private Autodesk.Revit.DB.Document doc = null;

        ///<summary>项目文件对象</summary>
        public Autodesk.Revit.DB.Document Doc
        {
            // Returned exactly as stored; no member of the class assigns it, so it stays null
            // unless a caller sets it before reading.
            get { return doc; }
            set { doc = value; }
        }

        ///<summary>元素 Id</summary>
        public Autodesk.Revit.DB.ElementId ElementId
        {
            get { return elementId; }
            set { elementId = value; }
        }

        /// <summary>
        /// Keeps the LocationPoint reference as given; the setter accepts null and does no
        /// checking.
        /// </summary>
        public Autodesk.Revit.DB.LocationPoint LocationPoint
        {
            get { return locationPoint; }
            set { locationPoint = value; }
        }

        public XYZ PipePoint
        {
            get { return pipePoint; }
            set { pipePoint = value; }
        }

        /// <summary>
        /// Stores whichever Connector the caller supplies; nothing checks that it belongs to the
        /// element named by ElementId.
        /// </summary>
        public Connector Connector
        {
            get { return connector; }
            set { connector = value; }
        }

        /// <summary>
        /// The default of 0 is also a usable index, so an unset value cannot be told apart from the
        /// first duct by its number alone.
        /// </summary>
        public int IndexOfDuct
        {
            get { return indexOfDuct; }
            set { indexOfDuct = value; }
        }

        public XYZ PointOnDuct
        {
            get { return pointOnDuct; }
            set { pointOnDuct = value; }
        }

        public XYZ VectorToDuct
        {
            get { return vectorToDuct; }
            set { vectorToDuct = value; }
        }

        public int IndexOfElement
        {
            get { return indexOfElement; }
            set { indexOfElement = value; }
        }

        public XYZ PointOnFace
        {
            get { return pointOnFace; }
            set { pointOnFace = value; }
        }

        public int PositionFlag
        {
            // The setter accepts any integer; only the three values listed on the field have a
            // meaning, and nothing here rejects other values.
            get { return positionFlag; }
            set { positionFlag = value; }
        }

        /// <summary>
        /// Defaults to 0 and is stored without any unit conversion, exactly as assigned.
        /// </summary>
        public double DistanceOfEnd
        {
            get { return distanceOfEnd; }
            set { distanceOfEnd = value; }
        }
        public XYZ ExtendPoint
        {
            get { return extendPoint; }
            set { extendPoint = value; }
        }

        public XYZ ExtendPointOnDuct
        {
            get { return extendPointOnDuct; }
            set { extendPointOnDuct = value; }
        }

        public int ReDirection
        {
            // The count starts at 0, and the class enforces no upper or lower bound on it.
            get { return reDirection; }
            set { reDirection = value; }
        }

        public XYZ TurnPoint
        {
            get { return turnPoint; }
            set { turnPoint = value; }
        }
    }
}
