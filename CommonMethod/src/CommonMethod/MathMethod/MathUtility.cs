using System;

namespace CommonMethod.MathMethod
{
    /// <summary>
	/// 数学几何判断
	/// </summary>
	public static class MathUtility
    {
        /// <summary>
        /// Default tolerance for the two-argument comparisons; a difference within 1e-9 counts as
        /// equal.
        /// </summary>
        public const double _epsDouble = 1e-09;
        public const double _epsPoint = 0.0001;
        public const double _epsAngle = 0.0001;

        /// <summary>
		/// 得到精度范围
        /// 
        /// 带入2，则范围0.01，以此类推
		/// </summary>
		/// <returns></returns>
		public static double GetPrecision(int nDegree)
        {
            // Returns 10 to the power of minus nDegree, e.g. 2 gives 0.01 and 0 gives 1; a
            // negative degree gives values above 1.
            double dValue = 1.0 / Math.Pow(10, nDegree);
            return dValue;
        }

        /// <summary>
		/// val1 < val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool LessThan(double val1, double val2)
        {
            return val1 - val2 < -_epsDouble;
        }

        /// <summary>
		/// val1 < val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool LessThan(double val1, double val2, double eps)
        {
            return val1 - val2 < -eps;
        }

        /// <summary>
        /// val1 > val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool GreaterThan(double val1, double val2)
        {
            return val1 - val2 > _epsDouble;
        }

        /// <summary>
		/// val1 > val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool GreaterThan(double val1, double val2, double eps)
        {
            return val1 - val2 > eps;
        }

        /// <summary>
		/// val1 = val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool IsEqual(double val1, double val2)
        {
            // Equal means neither value is below the other by more than the tolerance, so 1.0 and
            // 1.0 + 5e-10 compare equal.
            return LessThan(val1, val2) == false && LessThan(val2, val1) == false;
        }

        /// <summary>
		/// val1 = val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool IsEqual(double val1, double val2, double eps)
        {
            return LessThan(val1, val2, eps) == false && LessThan(val2, val1, eps) == false;
        }

        /// <summary>
        /// val1<=val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool Lessthan_Or_Equal(double val1, double val2)
        {
            // Built on GreaterThan, so values within the tolerance count as less-or-equal.
            return GreaterThan(val1, val2) == false;
        }

        /// <summary>
		/// val1<=val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool Lessthan_Or_Equal(double val1, double val2, double eps)
        {
            return GreaterThan(val1, val2, eps) == false;
        }

        /// <summary>
        /// val1>=val2
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool Greaterthan_Or_Equal(double val1, double val2)
        {
            return LessThan(val1, val2) == false;
        }

        /// <summary>
		/// val1>=val2
		/// </summary>
		/// <param name="val1"></param>
		/// <param name="val2"></param>
		/// <returns></returns>
		public static bool Greaterthan_Or_Equal(double val1, double val2, double eps)
        {
            return LessThan(val1, val2, eps) == false;
        }

        /// <summary>
        /// 规格化角度到两个PI之内
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double formatAngle(double angle)
        {
            // 计算整2PI数
            int iCount = (int)(angle / (2 * Math.PI));
            // 规格化角度
            double result = angle - iCount * (2 * Math.PI);
            // 小于0则增加2*PI
            if (result < 0)
            {
                // Example: -1.0 leaves iCount at 0 and gives -1.0 + 2PI, about 5.283. The result
                // lies in [0, 2PI).
                result += 2 * Math.PI;
            }

            return result;
        }


        /// <summary>
		/// 求两个角度之间 range2PI为真则范围是0-2PI如果是false则范围是0-PI
		/// </summary>
		/// <param name="dEAngle"></param>
		/// <param name="dSAngle"></param>
		/// <param name="range2PI"></param>
		/// <returns></returns>
		public static double BetweenTheAngles(double dSAngle, double dEAngle, bool range2PI)
        {
            dSAngle = formatAngle(dSAngle);
            dEAngle = formatAngle(dEAngle);
            // Uses its own 1e-5 tolerance, not _epsAngle, so nearly equal directions give exactly
            // zero.
            if (Math.Abs(dEAngle - dSAngle) < 1e-05)
            {
                return 0.0;
            }
            // Without range2PI the difference may be negative, e.g. start 3 and end 1 give -2
            // rather than 2PI - 2.
            if (range2PI && dEAngle < dSAngle)
            {
                dEAngle += 2 * Math.PI;
            }

            return dEAngle - dSAngle;
        }

        /// <summary>
        /// 判断两个角度是否相等
        /// </summary>
        /// <param name="angle1"></param>
        /// <param name="angle2"></param>
        /// <returns></returns>
        public static bool IsEqualAngles(double angle1, double angle2)
        {
            //如果两个角度相等
            if (IsEqual(angle1, angle2, _epsAngle))
            {
                return true;
            }

            //两角度不相等 但相差2PI
            if (IsEqual(Math.Abs(angle1 - angle2), 2 * Math.PI, _epsAngle))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fewer than three points give zero. The sign follows the vertex order, and X and Y must
        /// hold at least count entries.
        /// </summary>
        public static double AoArea(int count, double[] X, double[] Y)
        {
            //   Y是纵坐标，X是横坐标，由（X1 * Y2- X2 * Y1）的累加
            //   ，再除以2，可求出封闭多边形的面积，上式称为鞋带公式
            if (count < 3) return 0.0;
            double sum;
            // Shoelace sum written as Y[i] * (X[i-1] - X[i+1]) with wrap-around. The first term
            // uses the last point as its predecessor.
            sum = Y[0] * (X[count - 1] - X[1]);
            // Example: a unit square (0,0),(1,0),(1,1),(0,1) sums to -2 and returns -1, so
            // counter-clockwise order gives a negative area.
            for (int i = 1; i < count; i++) sum += Y[i] * (X[i - 1] - X[(i + 1) % count]);
            return (sum / 2);
        }

        public static double TriangleArea(double edgeALength, double edgeBLength, double edgeCLength)
        {
            //海伦公式
            double s = (edgeALength + edgeBLength + edgeCLength) / 2.0;//半周长
            // Side lengths that cannot form a triangle make the product negative, and Math.Sqrt
            // then returns NaN.
            return Math.Sqrt(s * (s - edgeALength) * (s - edgeBLength) * (s - edgeCLength));
        }

        /// <summary>
        /// 检测是否某个整数为奇数
        /// </summary>
        /// <param name="nSource"></param>
        /// <returns></returns>
        public static bool IsOdd(int nSource)
        {
            bool bOdd = false;
            // Integer division truncates toward zero, so -3 / 2 is -1 and -3 is still reported as
            // odd.
            int tmp = nSource / 2;
            if (tmp * 2 == nSource)
            {
                bOdd = false;
            }
            else
            {
                bOdd = true;
            }
            return bOdd;
        }
    }
}
