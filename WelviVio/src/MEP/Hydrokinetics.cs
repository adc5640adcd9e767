using System;

namespace WelviVio.MEP
{
    /// <summary>
    /// 流体力学计算：流速、雷诺数、沿程摩擦系数、比摩阻、动压、湿空气密度及三通局部阻力系数。
    /// 单位与调用处一致：流量 m³/h，面积 m²，长度 m，流速 m/s，运动黏度 m²/s，密度 kg/m³，压力 Pa，角度为弧度。
    /// </summary>
    public static class Hydrokinetics
    {
        /// <summary>
        /// 层流与紊流的临界雷诺数
        /// </summary>
        private const double CriticalRe = 2320.0;

        /// <summary>
        /// 流速 v = Q / A
        /// </summary>
        /// <param name="flow">流量 m³/h</param>
        /// <param name="area">截面积 m²</param>
        /// <returns>流速 m/s；截面积不大于0时为0</returns>
        public static double Velocity(double flow, double area)
        {
            if (area <= 0.0)
                return 0.0;
            return flow / 3600.0 / area;
        }

        /// <summary>
        /// 雷诺数 Re = v·d / ν
        /// </summary>
        /// <param name="d">(当量)直径 m</param>
        /// <param name="v">流速 m/s</param>
        /// <param name="viscosity">运动黏度 m²/s</param>
        public static double Re(double d, double v, double viscosity)
        {
            if (viscosity <= 0.0)
                return 0.0;
            return Math.Abs(v) * d / viscosity;
        }

        /// <summary>
        /// 沿程摩擦系数 λ（Colebrook–White 公式）：
        /// 1/√λ = -2·lg( ε/3.7 + 2.51/(Re·√λ) )，层流（Re &lt; 2320）时 λ = 64/Re。
        /// 以 Swamee–Jain 显式式为初值迭代求解。
        /// </summary>
        /// <param name="re">雷诺数</param>
        /// <param name="roughness">相对粗糙度 ε = K/d（公式所需；绝对粗糙度须先除以当量直径）</param>
        /// <returns>摩擦系数 λ；Re 不大于0时为0</returns>
        public static double x_TF_CW(double re, double roughness)
        {
            if (re <= 0.0)
                return 0.0;
            if (re < CriticalRe)
                return 64.0 / re;

            double e = Math.Max(roughness, 0.0);
            // Swamee–Jain 初值
            double lambda = 0.25 / Math.Pow(Math.Log10(e / 3.7 + 5.74 / Math.Pow(re, 0.9)), 2);
            double x = 1.0 / Math.Sqrt(lambda);
            for (int i = 0; i < 50; i++)
            {
                double next = -2.0 * Math.Log10(e / 3.7 + 2.51 * x / re);
                if (Math.Abs(next - x) < 1e-10)
                {
                    x = next;
                    break;
                }
                x = next;
            }
            return 1.0 / (x * x);
        }

        /// <summary>
        /// 比摩阻（单位长度沿程阻力，Darcy–Weisbach）：Rm = λ/(4·Rs) · ρv²/2
        /// </summary>
        /// <param name="ff">摩擦系数 λ</param>
        /// <param name="rs">水力半径 Rs = A/X，m（当量直径 D = 4·Rs）</param>
        /// <param name="v">流速 m/s</param>
        /// <param name="density">密度 kg/m³</param>
        /// <returns>比摩阻 Pa/m</returns>
        public static double Rm(double ff, double rs, double v, double density)
        {
            if (rs <= 0.0)
                return 0.0;
            return ff / (4.0 * rs) * DynamicPressure(v, density);
        }

        /// <summary>
        /// 动压 Pd = ρv²/2
        /// </summary>
        /// <param name="v">流速 m/s</param>
        /// <param name="density">密度 kg/m³</param>
        /// <returns>动压 Pa</returns>
        public static double DynamicPressure(double v, double density)
        {
            return density * v * v / 2.0;
        }

        /// <summary>
        /// 湿空气密度（暖通教材公式）：ρ = 0.003484·B/T - 0.00134·φ·Pqb/T，
        /// T 为热力学温度，饱和水蒸气分压力 Pqb 按 Tetens 公式计算。
        /// 20℃、φ=0.6、B=101325Pa 时约为 1.1978 kg/m³。
        /// </summary>
        /// <param name="T">温度 ℃</param>
        /// <param name="RH">相对湿度（0~1）</param>
        /// <param name="P">大气压 Pa</param>
        /// <returns>密度 kg/m³</returns>
        public static double AtmosphericDensity(double T, double RH, double P)
        {
            double kelvin = T + 273.15;
            double saturation = 610.78 * Math.Exp(17.27 * T / (T + 237.3));
            return 0.003484 * P / kelvin - 0.00134 * RH * saturation / kelvin;
        }

        /// <summary>
        /// 合流三通局部阻力系数（无摩擦动量平衡，Idelchik《流体阻力手册》合流三通基本关系式）：
        /// 以总管动压为基准 ζ = 1 + (v2/v1)² - 2·[ (Q2/Q1)(v2/v1)cosθ2 + (Q3/Q1)(v3/v1)cosθ3 ]，
        /// 再换算为以所求管段（方向2）自身动压为基准，因为局部阻力按所在管段的动压计算。
        /// </summary>
        /// <param name="Direction1">合流后总管流速 m/s</param>
        /// <param name="Direction1Flow">总管流量</param>
        /// <param name="Direction2">所求阻力系数的汇入管段流速 m/s</param>
        /// <param name="Direction2Flow">所求管段流量</param>
        /// <param name="Direction3">另一汇入管段流速 m/s</param>
        /// <param name="Direction3Flow">另一汇入管段流量</param>
        /// <param name="Degree31">支管与总管流向的夹角（弧度）</param>
        /// <param name="Degree32">支管与直通管流向的夹角（弧度）；直通管与总管的夹角取 |Degree31 - Degree32|</param>
        /// <param name="IsGetDirectDragLocalIndex">true：方向2为直通管；false：方向2为支管</param>
        /// <returns>以方向2动压为基准的局部阻力系数</returns>
        public static double HeLiuSanTongDragLocalIndex(double Direction1, double Direction1Flow,
            double Direction2, double Direction2Flow, double Direction3, double Direction3Flow,
            double Degree31, double Degree32, bool IsGetDirectDragLocalIndex)
        {
            if (Direction1 <= 0.0 || Direction1Flow <= 0.0 || Direction2 <= 0.0)
                return 0.0;

            double branchAngle = Degree31;
            double straightAngle = Math.Abs(Degree31 - Degree32);
            double angle2 = IsGetDirectDragLocalIndex ? straightAngle : branchAngle;
            double angle3 = IsGetDirectDragLocalIndex ? branchAngle : straightAngle;

            double r2 = Direction2 / Direction1;
            double r3 = Direction3 / Direction1;
            double q2 = Direction2Flow / Direction1Flow;
            double q3 = Direction3Flow / Direction1Flow;

            double zetaCommon = 1.0 + r2 * r2 - 2.0 * (q2 * r2 * Math.Cos(angle2) + q3 * r3 * Math.Cos(angle3));
            return ToOwnVelocity(zetaCommon, r2);
        }

        /// <summary>
        /// 分流三通直通管（90°圆形）局部阻力系数：Idelchik 分流三通直通段 ζc = 0.4·(1 - vs/vc)²，
        /// 换算为以直通管自身动压为基准。
        /// </summary>
        /// <param name="Direction1Flow">分流前总管流量</param>
        /// <param name="Direction1Area">总管截面积 m²</param>
        /// <param name="Direction2Flow">直通管流量</param>
        /// <param name="Direction2Area">直通管截面积 m²</param>
        public static double DistributaryCLR_90Circle_S(double Direction1Flow, double Direction1Area,
            double Direction2Flow, double Direction2Area)
        {
            return DistributaryStraight(Direction1Flow, Direction1Area, Direction2Flow, Direction2Area);
        }

        /// <summary>
        /// 分流三通直通管（90°矩形）局部阻力系数：同圆形，Idelchik 的直通段关系式对圆形与矩形截面通用。
        /// </summary>
        /// <param name="Direction1Flow">分流前总管流量</param>
        /// <param name="Direction1Area">总管截面积 m²</param>
        /// <param name="Direction2Flow">直通管流量</param>
        /// <param name="Direction2Area">直通管截面积 m²</param>
        public static double DistributaryCLR_90Rectangle_S(double Direction1Flow, double Direction1Area,
            double Direction2Flow, double Direction2Area)
        {
            return DistributaryStraight(Direction1Flow, Direction1Area, Direction2Flow, Direction2Area);
        }

        /// <summary>
        /// 分流三通支管（45°圆形）局部阻力系数：Idelchik 分流三通支管 ζc = A'·[1 + (vb/vc)² - 2(vb/vc)cosα]，α = 45°，
        /// 换算为以支管自身动压为基准。
        /// </summary>
        /// <param name="Direction1Flow">分流前总管流量</param>
        /// <param name="Direction1Area">总管截面积 m²</param>
        /// <param name="Direction2Flow">支管流量</param>
        /// <param name="Direction2Area">支管截面积 m²</param>
        public static double DistributaryCLR_45Circle_B(double Direction1Flow, double Direction1Area,
            double Direction2Flow, double Direction2Area)
        {
            return DistributaryBranch(Direction1Flow, Direction1Area, Direction2Flow, Direction2Area, Math.PI / 4.0);
        }

        /// <summary>
        /// 分流三通支管（90°圆形）局部阻力系数：Idelchik 分流三通支管 ζc = A'·[1 + (vb/vc)²]（α = 90°），
        /// 换算为以支管自身动压为基准。
        /// </summary>
        /// <param name="Direction1Flow">分流前总管流量</param>
        /// <param name="Direction1Area">总管截面积 m²</param>
        /// <param name="Direction2Flow">支管流量</param>
        /// <param name="Direction2Area">支管截面积 m²</param>
        public static double DistributaryCLR_90Circle_B(double Direction1Flow, double Direction1Area,
            double Direction2Flow, double Direction2Area)
        {
            return DistributaryBranch(Direction1Flow, Direction1Area, Direction2Flow, Direction2Area, Math.PI / 2.0);
        }

        /// <summary>
        /// 分流三通支管（90°矩形）局部阻力系数：同圆形 90°，Idelchik 的支管关系式对圆形与矩形截面通用。
        /// </summary>
        /// <param name="Direction1Flow">分流前总管流量</param>
        /// <param name="Direction1Area">总管截面积 m²</param>
        /// <param name="Direction2Flow">支管流量</param>
        /// <param name="Direction2Area">支管截面积 m²</param>
        public static double DistributaryCLR_90Rectangle_B(double Direction1Flow, double Direction1Area,
            double Direction2Flow, double Direction2Area)
        {
            return DistributaryBranch(Direction1Flow, Direction1Area, Direction2Flow, Direction2Area, Math.PI / 2.0);
        }

        /// <summary>
        /// 分流三通直通段：ζc = 0.4·(1 - vs/vc)²（以总管动压为基准）
        /// </summary>
        private static double DistributaryStraight(double flow1, double area1, double flow2, double area2)
        {
            double ratio = VelocityRatio(flow1, area1, flow2, area2);
            if (ratio <= 0.0)
                return 0.0;
            double zetaCommon = 0.4 * (1.0 - ratio) * (1.0 - ratio);
            return ToOwnVelocity(zetaCommon, ratio);
        }

        /// <summary>
        /// 分流三通支管：ζc = A'·[1 + (vb/vc)² - 2(vb/vc)cosα]（以总管动压为基准），
        /// A' = 1.0（vb/vc ≤ 0.8），0.9（vb/vc &gt; 0.8）
        /// </summary>
        private static double DistributaryBranch(double flow1, double area1, double flow2, double area2, double angle)
        {
            double ratio = VelocityRatio(flow1, area1, flow2, area2);
            if (ratio <= 0.0)
                return 0.0;
            double a = ratio <= 0.8 ? 1.0 : 0.9;
            double zetaCommon = a * (1.0 + ratio * ratio - 2.0 * ratio * Math.Cos(angle));
            return ToOwnVelocity(zetaCommon, ratio);
        }

        /// <summary>
        /// 管段流速与总管流速之比 v2/v1
        /// </summary>
        private static double VelocityRatio(double flow1, double area1, double flow2, double area2)
        {
            double v1 = Velocity(flow1, area1);
            double v2 = Velocity(flow2, area2);
            if (v1 <= 0.0)
                return 0.0;
            return v2 / v1;
        }

        /// <summary>
        /// 以总管动压为基准的系数换算为以管段自身动压为基准：ζ = ζc / (v/vc)²
        /// </summary>
        private static double ToOwnVelocity(double zetaCommon, double ratio)
        {
            if (ratio <= 0.0)
                return 0.0;
            return zetaCommon / (ratio * ratio);
        }
    }
}
