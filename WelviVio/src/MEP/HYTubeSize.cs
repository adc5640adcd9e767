/*
 * Describes a duct cross-section as a value type: a shape plus two numbers. The first number is
 * read as width, diameter or long axis, and the second as height or short axis. Area and
 * circumference come from HYMathUtility by shape and are rescaled, and Rs, D and the velocity
 * methods are built on them. Sizes order by shape, then by the first dimension, then by the
 * second, and equality is tested through HYMathUtility.IsEqual at tolerance 0.001.
 */
using System;

namespace WelviVio.MEP
{
    /// <summary>
    ///尺寸 
    /// </summary>
    public struct HYTubeSize : IComparable
    {
        /// <summary>
        /// 形状
        /// </summary>
        HYTubeShape m_Shape;
        /// <summary>
        /// 形状
        /// </summary>
        public HYTubeShape Shape
        {
            get => m_Shape;
            set => m_Shape = value;
        }
        /// <summary>
        /// 形状字符串
        /// </summary>
        public string ShapeString
        {
            get => HYTubeShapeDescription.ToString(Shape);
        }
        /// <summary>
        /// 宽
        /// </summary>
        double width;
        /// <summary>
        /// 宽
        /// 当形状为长方形
        /// </summary>
        public double Width
        {
            get => width;
            set => width = value;
        }
        /// <summary>
        /// 高
        /// </summary>
        double height;
        /// <summary>
        /// 高
        /// 当形状为长方形和扁圆形时
        /// </summary>
        public double Height
        {
            get
            {
                // A round section keeps its size in width, so Height reads as the diameter and any
                // stored height is ignored.
                if (m_Shape == HYTubeShape.Round)
                    return width;
                else
                    return height;
            }
            set => height = value;
        }
        /// <summary>
        /// 直径
        /// 当形状为圆形时
        /// </summary>
        public double Diameter
        {
            get => width;
            set => width = value;
        }
        /// <summary>
        /// 长轴
        /// 当形状为扁圆形时
        /// </summary>
        public double LongAxis
        {
            get => width;
            set => width = value;
        }
        /// <summary>
        /// 短轴
        /// 当形状为扁圆形时
        /// </summary>
        public double ShortAxis
        {
            get => height;
            set => height = value;
        }
        /// <summary>
        /// 扁平率 
        /// </summary>
        public double Factor
        {
            get
            {
                // Round sections report 1.0; otherwise width over height, so 800 by 320 gives 2.5
                // and a zero height gives infinity.
                if (m_Shape == HYTubeShape.Round)
                    return 1.0;
                else
                    return width / height;
            }
        }

        /// <summary>
        /// 面积
        /// </summary>
        public double Area
        {
            get
            {
                // The round value is the starting point, so any shape other than Rectangular or
                // Oval is measured as a circle whose diameter is width.
                double val = HYMathUtility.Area_Round(width);
                switch (Shape)
                {
                    case HYTubeShape.Rectangular:
                        val = HYMathUtility.Area_Rectangular(width, height);
                        break;
                    case HYTubeShape.Oval:
                        val = HYMathUtility.Area_Oval(width, height);
                        break;
                }
                // Dividing by 1,000,000 here and by 1000 for the circumference gives square metres
                // and metres when dimensions are in millimetres.
                return val / 1000000.0;
            }
        }
        /// <summary>
        /// 周长
        /// </summary>
        public double Circumference
        {
            get
            {
                double val = HYMathUtility.Circumference_Round(width);
                switch (Shape)
                {
                    case HYTubeShape.Rectangular:
                        val = HYMathUtility.Circumference_Rectangular(width, height);
                        break;
                    case HYTubeShape.Oval:
                        val = HYMathUtility.Circumference_Oval(width, height);
                        break;
                }
                return val / 1000.0;
            }
        }



        /// <summary>
        /// 通用当量直径 D=4*Rs
        /// </summary>
        public double D
        {
            // For an 800 by 320 rectangle with area w·h and perimeter 2(w+h), Area is 0.256,
            // Circumference 2.24, Rs about 0.1143 and D about 0.457. For a circle, D equals the
            // diameter in metres.
            get => 4.0 * Rs;
        }
        /// <summary>
        ///  通用半径 Rs=A/X
        /// </summary>
        public double Rs
        {
            get => Area / Circumference;
        }
        /// <summary>
        /// 管道断面复合要求
        /// </summary>
        public bool IsValid => Area > HYMathUtility.Area_Round(0.005);
        /// <summary>
        /// 根据截面积获取流速
        /// </summary>
        /// <param name="flow">流量 m/s</param>
        /// <returns>流速 m/s</returns>
        public double GetVelocity(double flow)
        {
            return Hydrokinetics.Velocity(flow, Area);
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="sp">形状</param>
        /// <param name="w">宽</param>
        /// <param name="h">高</param>
        public HYTubeSize(HYTubeShape sp = HYTubeShape.Round, double w = 800.0, double h = 320.0)
        {
            // The default arguments apply only when at least one argument is passed; new
            // HYTubeSize() with no arguments is the struct's zero value, with every field zero.
            m_Shape = sp;
            width = w;
            height = h;
        }

        /// <summary>
        /// 计算流速
        /// </summary>
        /// <param name="flow">风量 m3/h </param>
        /// <returns>流速 m/s</returns>
        public double CalVelocity(double flow)
        {
            // Any exception from Hydrokinetics.Velocity becomes a velocity of 0, while GetVelocity
            // lets it propagate.
            try
            {
                return Hydrokinetics.Velocity(flow, Area);
            }
            catch { return 0; }
        }

        /// <summary>
        /// 比较大小函数
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>0 相同 ，1 大于，-1 小于</returns>
        public int CompareTo(object obj)
        {
            // Equal sizes give 0 and null gives 1; an object of another type fails the unboxing
            // cast, and the catch returns 1.
            if (Equals(obj)) return 0;
            else if (obj == null) return 1;
            try
            {
                HYTubeSize b = (HYTubeSize)obj;

                // Equality was handled above, so anything not greater returns -1.
                if (this > b) return 1;

                return -1;
            }
            catch
            {
                return 1;
            }
        }
        /// <summary>
        /// 比较
        /// </summary>
        /// <returns> 相同 true ;反之 false</returns>
        public override bool Equals(object obj)
        {
            //确认不为空
            if (obj == null) return false;
            try
            {
                HYTubeSize size = (HYTubeSize)obj;
                return this == size;
            }
            catch
            {
                return false;
            }

        }

        public override int GetHashCode()
        {
            return base.GetHashCode(); ;
        }
        /// <summary>
        /// 显示
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        #region 运算符
        public static bool operator >(HYTubeSize a, HYTubeSize b)
        {
            // Different shapes are ordered by enum value before any dimension is looked at.
            if (a.Shape != b.Shape) return a.Shape > b.Shape;
            //判断形状
            if (a.Shape == HYTubeShape.Round) return a.Diameter > b.Diameter;
            else
            {
                // Widths that IsEqual treats as equal at 0.001 fall through to the heights, so 500
                // by 300 is greater than 500 by 250.
                if (HYMathUtility.IsEqual(a.Width, b.Width, 0.001))
                    return a.Height > b.Height;
                else return a.Width > b.Width;
            }
        }
        public static bool operator <(HYTubeSize a, HYTubeSize b)
        {
            if (a.Shape != b.Shape) return a.Shape < b.Shape;
            //判断形状
            if (a.Shape == HYTubeShape.Round) return a.Diameter < b.Diameter;
            else
            {
                if (HYMathUtility.IsEqual(a.Width, b.Width, 0.001))
                    return a.Height < b.Height;
                else return a.Width < b.Width;
            }
        }
        public static bool operator ==(HYTubeSize a, HYTubeSize b)
        {
            // Diameter reads width, so the first dimension is checked for every shape. Round sizes
            // skip the height test, so two round sizes with equal diameters are equal whatever
            // their stored heights.
            if (a.Shape != b.Shape) return false;
            //判断形状
            if (!HYMathUtility.IsEqual(a.Diameter, b.Diameter, 0.001)) return false;
            else if (a.Shape != HYTubeShape.Round)
                if (!HYMathUtility.IsEqual(a.Height, b.Height, 0.001)) return false;
            return true;
        }
        public static bool operator !=(HYTubeSize a, HYTubeSize b)
        {
            return !(a == b);
        }
        #endregion
    }
}
