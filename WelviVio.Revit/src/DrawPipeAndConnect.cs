/*
 * Holds the user-chosen settings for laying out floor-heating pipe coils: spacing values, wall and
 * boundary offsets, bend radius, pipe material and size, and the graphics styles for the inlet and
 * outlet lines. DrawFloorPipeData serves patterned layouts, and its PipeStyle decides which
 * spacing fields MaxDistance takes into account. DrawYxFloorPipeData carries the smaller set of
 * settings for irregularly shaped layouts and annotates them for property display.
 * FloorPipeGroupData groups one layout's settings with its total pipe length and the ids of its
 * inlet and outlet pipes. All values are plain numbers and strings with fixed defaults; no units
 * are converted and no ranges are checked.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.Revit
{
    public class DrawFloorPipeData
    {
        /// <summary>
        /// Defaults to ZigzagEast, so MaxDistance considers only DisA and DisB until PipeStyle is
        /// changed.
        /// </summary>
        private FloorPipeStyle m_nPipeStyle = FloorPipeStyle.ZigzagEast;

        /// <summary>
        /// The distance defaults in this class are bare numbers; no unit conversion or range check
        /// is applied, so zero or negative spacings are stored as given.
        /// </summary>
        private double m_dDisToWall = 100;
        public double DisToWall
        {
            get { return m_dDisToWall; }
            set { m_dDisToWall = value; }
        }

        private double m_dDisA = 300;
        public double DisA
        {
            get { return m_dDisA; }
            set { m_dDisA = value; }
        }

        private double m_dDisB = 300;
        public double DisB
        {
            get { return m_dDisB; }
            set { m_dDisB = value; }
        }

        private double m_dDisC = 300;
        public double DisC
        {
            get { return m_dDisC; }
            set { m_dDisC = value; }
        }

        private double m_dDisD = 300;
        public double DisD
        {
            get { return m_dDisD; }
            set { m_dDisD = value; }
        }

        private double m_dDisRadius = 180;
        public double DisRadius
        {
            get { return m_dDisRadius; }
            set { m_dDisRadius = value; }
        }

        private double m_dLeftBoundWidth = 1000;
        public double BoundLeftWidth
        {
            get { return m_dLeftBoundWidth; }
            set { m_dLeftBoundWidth = value; }
        }

        private double m_dLeftBoundDis = 100;
        public double BoundLeftDis
        {
            get { return m_dLeftBoundDis; }
            set { m_dLeftBoundDis = value; }
        }

        private double m_dRightBoundWidth = 1000;
        public double BoundRightWidth
        {
            get { return m_dRightBoundWidth; }
            set { m_dRightBoundWidth = value; }
        }

        private double m_dRightBoundDis = 100;
        public double BoundRightDis
        {
            get { return m_dRightBoundDis; }
            set { m_dRightBoundDis = value; }
        }

        private string m_sPipeMaterial = "PE-X";
        public string PipeMaterial
        {
            get { return m_sPipeMaterial; }
            set { m_sPipeMaterial = value; }
        }

        private double m_dPipeDN = 20;
        public double PipeDN
        {
            get { return m_dPipeDN; }
            set { m_dPipeDN = value; }
        }

        /// <summary>
        /// Both line styles start as null and stay null until assigned, so any drawing code that
        /// uses them has to handle the unset case.
        /// </summary>
        private GraphicsStyle m_gLineInType = null;
        private GraphicsStyle m_gLineOutType = null;

        public GraphicsStyle InType
        {
            get { return m_gLineInType; }
            set { m_gLineInType = value; }
        }

        public GraphicsStyle OutType
        {
            get { return m_gLineOutType; }
            set { m_gLineOutType = value; }
        }

        /// <summary>
        /// Auto-property whose value defaults to false.
        /// </summary>
        public bool BDrawCenter { get; set; }


        /// <summary>
        /// Returns the largest spacing that applies to the current PipeStyle. Parallel styles take
        /// the maximum of all four spacings; for example, A=300, B=250, C=450 and D=200 gives 450.
        /// Zigzag styles compare only A and B, Serpentine uses A alone, and any other style value
        /// returns 0.
        /// </summary>
        public double MaxDistance()
        {
            switch (m_nPipeStyle)
            {
                case FloorPipeStyle.ParallelNorth:
                case FloorPipeStyle.ParallelSouth:
                    return Math.Max(Math.Max(m_dDisA, m_dDisB), Math.Max(m_dDisC, m_dDisD));
                case FloorPipeStyle.ZigzagEast:
                case FloorPipeStyle.ZigzagWest:
                    return Math.Max(m_dDisA, m_dDisB);
                case FloorPipeStyle.Serpentine:
                    return m_dDisA;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The setter only stores the enum value; MaxDistance reads it on every call, so a change
        /// takes effect on the next call.
        /// </summary>
        public FloorPipeStyle PipeStyle
        {
            get { return m_nPipeStyle; }
            set { m_nPipeStyle = value; }
        }
    }

    /// <summary>
    /// 地暖管网络数据集合
    /// </summary> 
    public class FloorPipeGroupData
    {
        /// <summary>
        /// 地暖管网络数据集合
        /// </summary>
        public DrawFloorPipeData drawFloorPipeData = null;

        /// <summary>
        /// 异形地暖管数据集合，只有绘制异形地暖管时才有此数据
        /// </summary>
        public DrawYxFloorPipeData drawYxFloorPipeData = null;

        /// <summary>
        /// 管道总长
        /// </summary>
        public double PipesLength = 0;

        /// <summary>
        /// 入水管Id
        /// </summary>
        public ElementId PipeInId = null;

        /// <summary>
        /// 出水管Id
        /// </summary>
        public ElementId PipeLastId = null;
    }

    /// <summary>
    /// Settings for irregularly shaped layouts. The System.ComponentModel Category and Description
    /// attributes group these properties under one heading and supply their help text when the
    /// object is shown in a property grid.
    /// </summary>
    public class DrawYxFloorPipeData
    {
        /// <summary>
        /// Stored as an int that defaults to 0; the setter accepts any value, not only the
        /// single-line and double-line choices its description names.
        /// </summary>
        private int m_nIsDouble = 0;
        /// <summary>
        /// 是否是双线
        /// </summary>
        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("单双线类型")]
        public int IsDouble
        {
            get { return m_nIsDouble; }
            set { m_nIsDouble = value; }
        }
        /// <summary>
        /// 盘管间距
        /// </summary>
        private double m_dDis = 400;
        /// <summary>
        /// The default spacing of 400 differs from the 300 used by DrawFloorPipeData; the two
        /// classes keep separate defaults.
        /// </summary>
        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("盘管间距")]
        public double Dis
        {
            get { return m_dDis; }
            set { m_dDis = value; }
        }

        private double m_dDisToWall = 200;
        /// <summary>
        /// 离墙间距
        /// </summary>
        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("离墙间距")]
        public double DisToWall
        {
            get { return m_dDisToWall; }
            set { m_dDisToWall = value; }
        }

        private double m_dRadius = 180;
        /// <summary>
        /// 转角半径
        /// </summary>
        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("转角半径")]
        public double DisRadius
        {
            get { return m_dRadius; }
            set { m_dRadius = value; }
        }

        /// <summary>
        /// Material and size default to the same values as in DrawFloorPipeData, but the two
        /// objects share no storage, so changing one leaves the other unchanged.
        /// </summary>
        private string m_sPipeMaterial = "PE-X";
        private double m_dPipeDN = 20;

        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("管径")]
        public double PipeDN
        {
            get { return m_dPipeDN; }
            set { m_dPipeDN = value; }
        }

        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("管材")]
        public string PipeMaterial
        {
            get { return m_sPipeMaterial; }
            set { m_sPipeMaterial = value; }
        }

        private GraphicsStyle m_gLineInType = null;
        /// <summary>
        /// 入水管线形
        /// </summary>
        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("入水管线形")]
        public GraphicsStyle InType
        {
            get { return m_gLineInType; }
            set { m_gLineInType = value; }
        }

        private GraphicsStyle m_gLineOutType = null;
        /// <summary>
        /// 出水管线形
        /// </summary>
        [System.ComponentModel.Category("异形地热盘管数据"), System.ComponentModel.Description("出水管线形")]
        public GraphicsStyle OutType
        {
            get { return m_gLineOutType; }
            set { m_gLineOutType = value; }
        }
    }
}
