using System.Windows.Forms;

using System.Security.Cryptography;
using System.Security;
using WelviVio.Controls;

using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;

using WelviVio.Revit;
using WelviVio.LIB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    /// <summary>
    /// Parameters for a rectangular array layout. Every property defaults to zero or null, so
    /// callers must set counts and spacings before use.
    /// </summary>
    public class RectLayParamers
    {
        /// <summary>
        /// 绘制模式(默认0:整体,1:矩阵点,2:X轴向线,3:Y轴向线，4：拼合矩阵点)
        /// </summary>
        public int LayType { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        public double AngleRow { get; set; }

        /// <summary>
        /// 阵列角度
        /// </summary>
        public double AngleEpuipment { get; set; }

        /// <summary>
        /// 矩形区域参考点坐标
        /// </summary>
        public XYZ PointBase { get; set; }

        /// <summary>
        /// 矩形区域对角点坐标
        /// </summary>
        public XYZ PointDiagonal { get; set; }

        /// <summary>
        /// 矩形区域X轴方向长度
        /// </summary>
        public double XLength { get; set; }

        /// <summary>
        /// 矩形区域Y轴方向长度
        /// </summary>
        public double YLength { get; set; }

        /// <summary>
        /// 参照点X
        /// </summary>
        public XYZ XDiagonalPoint { get; set; }

        /// <summary>
        /// 参照点Y
        /// </summary>
        public XYZ YDiagonalPoint { get; set; }

        /// <summary>
        /// 排列方式(默认0: 由左向右, 1: 由右向左)
        /// </summary>
        public int DislocationWay { get; set; }

        /// <summary>
        /// 交错产生管道方式(默认0: 连接, 1: 不连接)
        /// </summary>
        public int LinkLineWay { get; set; }

        /// <summary>
        /// X轴间距
        /// </summary>
        public double XSpace { get; set; }

        /// <summary>
        /// Y轴间距
        /// </summary>
        public double YSpace { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// 列数
        /// </summary>
        public int ColCount { get; set; }

        /// <summary>
        /// 边距
        /// </summary>
        public double Margin { get; set; }

        /// <summary>
        /// X轴边距
        /// </summary>
        public double XMargin { get; set; }

        /// <summary>
        /// Y轴边距
        /// </summary>
        public double YMargin { get; set; }

        /// <summary>
        /// 气管和MEP设施之间的距离
        /// </summary>
        public double LessDistance { get; set; }

        /// <summary>
        /// Y轴长度倍数
        /// </summary>
        public int BeiShu { get; set; }

    }
}
