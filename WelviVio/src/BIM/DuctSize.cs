/*
 * Holds one duct cross-section as a section code plus height, width and diameter. The diameter
 * constructor sets code 0 and the height-width constructor sets code 1.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 风管尺寸的类
    /// </summary>
    public class DuctSize
    {
        //风管断面类型：圆形随半径、矩形变化，腰圆形随高度变化
        private int section = 0;
        private double height = 0.0;
        private double width = 0.0;
        /// <summary>
        /// Only the single-argument constructor assigns this. Both height-width constructors leave
        /// it at 0.0.
        /// </summary>
        private double diameter = 0.0;
        /// <summary>
        /// Round section: marks code 0 and leaves height and width at 0.0.
        /// </summary>
        public DuctSize(double diameter)
        {
            section = 0;
            this.diameter = diameter;
        }
        public DuctSize(double height, double width)
        {
            section = 1;
            this.height = height;
            this.width = width;
        }
        /// <summary>
        /// Takes the section code directly, so a caller can pass any int, not just 0 or 1. Diameter
        /// stays 0.0.
        /// </summary>
        public DuctSize(int section, double height, double width)
        {
            this.section = section;
            this.height = height;
            this.width = width;
        }
        /// <summary>
        /// The setter changes only the stored code. It does not clear, convert or recompute any
        /// dimension.
        /// </summary>
        public int Section
        {
            get { return section; }
            set { section = value; }
        }
        public double Height
        {
            get { return height; }
            set { height = value; }
        }
        public double Width
        {
            get { return width; }
            set { width = value; }
        }
        public double Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }
    }
}
