/*
 * Collects the working data for connecting one radiator to supply and return pipes. It holds the
 * radiator's id as a plain int, its inlet and outlet connectors, an extension length for each, the
 * connectors pulled out toward the supply and return pipes, and the radiator's facing vector. For
 * the LOD350 pipe case it also holds the chosen pipe index, the direction, the end distance, the
 * raised and branch points on the inlet and return sides, and the two relay pipes. All members are
 * get/set pairs over private fields with no validation; references start as null and numbers as 0.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Controls;
using WelviVio.LIB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Each instance describes one radiator, and nothing is shared between instances.
    /// </summary>
    public class RadiatorConnParam
    {
        // 暖气片CMS_RA_CCS_Generic
        private int elementId;

        // CMS_RA_CCS_Generic进水点
        private Connector inConnector;

        // CMS_RA_CCS_Generic出气点
        private Connector outConnector;

        //拉到出水管的Connector
        private Connector inExPipeConn;

        //拉到回水管的Connector
        private Connector outExPipeConn;


        // CMS_RA_CCS_Generic进水点位置的延伸长度，CMS_RA_CCS_Generic出气管位置的延伸长度
        private double inExtend = 0;
        /// <summary>
        /// Both extension lengths default to 0 and are not checked for sign.
        /// </summary>
        private double outExtend = 0;

        #region 修改连接LOD350暖气片相关。
        /// <summary>
        /// 选择的LOD350管道的标记
        /// </summary>
        private int indexOfPipe = 0;

        /// <summary>
        /// 中继线方向
        /// </summary>
        private int reDirection = 0;

        /// <summary>
        /// 管道终点与顶点距离
        /// </summary>
        private double distanceOfEnd = 0;

        /// <summary>
        /// 进水-位于LoD350凸起点
        /// </summary>
        private XYZ pntOnPipeIn = null;
        /// <summary>
        /// 进水-位于LoD350支路上的点
        /// </summary>
        private XYZ pntOnFaceIn = null;

        /// <summary>
        /// 回水-位于LoD350凸起点
        /// </summary>
        private XYZ pntOnPipeOut = null;
        /// <summary>
        /// 回水-位于LoD350支路上的点
        /// </summary>
        private XYZ pntOnFaceOut = null;

        /// <summary>
        /// 出水管中继线Pipe
        /// </summary>
        private Pipe outPipe = null;

        /// <summary>
        /// 回水管中继线Pipe
        /// </summary>
        private Pipe inPipe = null;
        #endregion


        /// <summary>
        /// 暖气片朝向向量
        /// </summary>
        private XYZ facingOrientation;
        // 暖气片CMS_RA_CCS_Generic
        public int ElementId
        {
            // The id is an int rather than Revit's ElementId, so any conversion to or from
            // ElementId happens outside this class.
            get { return elementId; }
            set { elementId = value; }
        }

        // CMS_RA_CCS_Generic进水点
        public Connector InConnector
        {
            // The inlet and outlet connectors are independent references; nothing checks that they
            // belong to the same radiator or differ from each other.
            get { return inConnector; }
            set { inConnector = value; }
        }

        // CMS_RA_CCS_Generic出气点
        public Connector OutConnector
        {
            get { return outConnector; }
            set { outConnector = value; }
        }

        // CMS_RA_CCS_Generic进水点位置的延伸长度
        public double InExtend
        {
            get { return inExtend; }
            set { inExtend = value; }
        }

        public double OutExtend
        {
            get { return outExtend; }
            set { outExtend = value; }
        }

        #region 连接LoD350暖气片
        #region Pipe
        /// <summary>
        /// 选择的LOD350管道的标记
        /// </summary>
        public int IndexOfPipe
        {
            get { return indexOfPipe; }
            set { indexOfPipe = value; }
        }

        /// <summary>
        /// 中继线方向
        /// </summary>
        public int ReDirection
        {
            // Stored as an int that defaults to 0; no set of allowed values is enforced.
            get { return reDirection; }
            set { reDirection = value; }
        }

        /// <summary>
        /// 进水会LoD350-位于LoD350凸起点
        /// </summary>
        public XYZ PntOnPipeIn
        {
            // The inlet and return point pairs are filled separately, so either pair may still be
            // null while the other is set.
            get { return pntOnPipeIn; }
            set { pntOnPipeIn = value; }
        }
        /// <summary>
        /// 进水会LoD350-位于LoD350支路上的点
        /// </summary>
        public XYZ PntOnFaceIn
        {
            get { return pntOnFaceIn; }
            set { pntOnFaceIn = value; }
        }

        /// <summary>
        /// 回水会LoD350-位于LoD350凸起点
        /// </summary>
        public XYZ PntOnPipeOut
        {
            get { return pntOnPipeOut; }
            set { pntOnPipeOut = value; }
        }
        /// <summary>
        /// 回水会LoD350-位于LoD350支路上的点
        /// </summary>
        public XYZ PntOnFaceOut
        {
            get { return pntOnFaceOut; }
            set { pntOnFaceOut = value; }
        }

        /// <summary>
        /// 出水管中继线Pipe
        /// </summary>
        public Pipe OutPipe
        {
            // Holds the Pipe reference as given; the object neither creates nor deletes the pipe
            // in the document.
            get { return outPipe; }
            set { outPipe = value; }
        }

        /// <summary>
        /// 回水管中继线Pipe
        /// </summary>
        public Pipe InPipe
        {
            get { return inPipe; }
            set { inPipe = value; }
        }
        #endregion

        /// <summary>
        /// 管道终点与顶点距离
        /// </summary>
        public double DistanceOfEnd
        {
            // The default of 0 cannot be told apart from a genuine zero distance.
            get { return distanceOfEnd; }
            set { distanceOfEnd = value; }
        }
        #endregion

        /// <summary>
        /// 暖气片朝向向量
        /// </summary>
        public XYZ FacingOrientation
        {
            // The facing vector is stored unnormalized and unchecked, and is null until assigned.
            get { return facingOrientation; }
            set { facingOrientation = value; }
        }

        /// <summary>
        /// 拉到出水管的Connector
        /// </summary>
        public Connector InExPipeConn
        {
            // Both pulled-out connectors are stored as given and stay null until set.
            get { return inExPipeConn; }
            set { inExPipeConn = value; }
        }

        /// <summary>
        /// 拉到回水管的Connector
        /// </summary>
        public Connector OutExPipeConn
        {
            get { return outExPipeConn; }
            set { outExPipeConn = value; }
        }
    }
}
