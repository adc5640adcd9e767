using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Linq;


namespace WelviVio.MEP
{
    public static class HYMathUtility {
        public const double PRECISION1 = 0.1;
        public const double PRECISION2 = 0.01;
        public const double PRECISION3 = 0.001;
        public const double PRECISION4 = 0.0001;
        public const double PRECISION5 = 0.00001;
        public const double PRECISION6 = 0.000001;
        public const double PRECISION7 = 0.0000001;
        public const double PRECISION8 = 0.00000001;
        public const double PRECISION9 = 0.000000001;

        /// <summary>
        /// 判断double是不是近似到0,比较时采用的是绝对误差
        /// </summary>
        /// <param name="d">要判断的浮点数</param>
        /// <param name="prec">精度</param>
        /// <returns></returns>
        public static bool IsZero(double d, double prec = PRECISION3) {
            // Strict comparison with an absolute tolerance, so a value exactly equal to prec is
            // not zero.
            return Math.Abs(d) < prec;
        }

        /// <summary>
        /// 比较两个double是否近似相等，采用绝对误差
        /// </summary>
        /// <param name="a">第一个浮点数</param>
        /// <param name="b">第二个浮点数</param>
        /// <param name="prec">精度</param>
        /// <returns></returns>
        public static bool IsEqual(double a, double b, double prec = PRECISION3) {
            return IsZero(a - b, prec);
        }

        /// <summary>
        /// 通过质量和密度计算体积，考虑到密度趋于0返回0体积
        /// </summary>
        /// <param name="mass"></param>
        /// <param name="density"></param>
        /// <returns></returns>
        public static double Volume(double mass, double density) {
            // A density under 0.001 gives 0 rather than dividing by a near-zero value and getting
            // a huge or infinite volume.
            if (IsZero(density, PRECISION3)) return 0;
            else return mass / density;
        }
        /// <summary>
        /// 通过体积和密度计算质量
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="density"></param>
        /// <returns></returns>
        public static double Mass(double volume, double density) {
            return volume * density;
        }

        /// <summary>
        /// 计算矩形面积
        /// </summary>
        /// <param name="w">宽</param>
        /// <param name="h">高</param>
        /// <returns></returns>
        public static double Area_Rectangular(double w, double h) {
            return w * h;
        }

        /// <summary>
        /// 计算矩形周长
        /// </summary>
        /// <param name="w">宽</param>
        /// <param name="h">高</param>
        /// <returns></returns>
        public static double Circumference_Rectangular(double w, double h) {
            return 2 * (w + h);
        }

        /// <summary>
        /// 计算圆截面积
        /// </summary>
        /// <param name="diameter">直径</param>
        /// <returns></returns>
        public static double Area_Round(double diameter) {
            return Math.PI * diameter * diameter / 4;
        }

        /// <summary>
        /// 计算圆周长
        /// </summary>
        /// <param name="diameter">直径</param>
        /// <returns></returns>
        public static double Circumference_Round(double diameter) {
            return Math.PI * diameter;
        }

        /// <summary>
        /// 根据圆截面积，计算直径
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public static double Diameter(double area) {
            // Inverse of Area_Round: area = πd²/4, so d = 2·√(area/π); an area of π gives d = 2.
            return 2 * Math.Sqrt(area / Math.PI);
        }

        /// <summary>
        /// 计算椭圆周长
        /// </summary>
        /// <param name="longAxis">长轴</param>
        /// <param name="shortAxis">短轴</param>
        /// <returns></returns>
        public static double Circumference_Oval(double longAxis, double shortAxis) {
            // Arguments may come in either order; the larger is treated as the long axis.
            double l = Math.Max(longAxis, shortAxis);
            double s = Math.Min(longAxis, shortAxis);
            // Treats the oval as two semicircles joined by straight sides: for 400 by 200 this is
            // π·200 + 2·200 ≈ 1028.3.
            return Math.PI * s + 2 * (l - s);
        }

        /// <summary>
        /// 计算椭圆截面积
        /// </summary>
        /// <param name="longAxis">长轴</param>
        /// <param name="shortAxis">短轴</param>
        /// <returns></returns>
        public static double Area_Oval(double longAxis, double shortAxis) {
            double l = Math.Max(longAxis, shortAxis);
            double s = Math.Min(longAxis, shortAxis);
            // 使用矩形+圆形计算面积
            return Area_Round(s) + Area_Rectangular(l - s, s);
        }

        /// <summary>
        /// 弧度转角度
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static double RToD(double r) {
            return 180 * r / Math.PI;
        }

        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static double DToR(double d) {
            return d * Math.PI / 180;
        }
    }
}
