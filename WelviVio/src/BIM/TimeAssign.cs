/*
 * One row of an hourly time-allocation table: name, parent, id, version, twenty-four hourly values
 * T0 to T23 and an operation string. The hours are separate fields rather than an array, so code
 * handling a whole day must read or write each of the 24 properties. No range or sum of the hourly
 * values is checked.
 */
namespace WelviVio.BIM
{
    /// <summary>
    /// 时间分配表的类，维护数据库一张表与此相关
    /// </summary>
    public class TimeAssign
    {
        private string tsName;//时间名称
        /// <summary>
        /// Parent is a plain string. Nothing here links it to another row.
        /// </summary>
        private string tsParent;
        private int id;//时间分配表的编号
        /// <summary>
        /// Version is only stored. This class never increments it.
        /// </summary>
        private int version;
        private double t0;//时间0-23点
        private double t1;
        private double t2;
        private double t3;
        private double t4;
        private double t5;
        private double t6;
        private double t7;
        private double t8;
        private double t9;
        private double t10;
        private double t11;
        private double t12;
        private double t13;
        private double t14;
        private double t15;
        private double t16;
        private double t17;
        private double t18;
        private double t19;
        private double t20;
        private double t21;
        private double t22;
        private double t23;
        //操作数据库标识 new  edit  del
        private string operation;
        /// <summary>
        /// Every property below is a direct pass-through to its field.
        /// </summary>
        public string TsName { get => tsName; set => tsName = value; }
        public string TsParent { get => tsParent; set => tsParent = value; }
        public int Id { get => id; set => id = value; }
        public int Version { get => version; set => version = value; }
        /// <summary>
        /// Each hour is independent. For example, setting T8 changes only the value for hour 8.
        /// </summary>
        public double T0 { get => t0; set => t0 = value; }
        public double T1 { get => t1; set => t1 = value; }
        public double T2 { get => t2; set => t2 = value; }
        public double T3 { get => t3; set => t3 = value; }
        public double T4 { get => t4; set => t4 = value; }
        public double T5 { get => t5; set => t5 = value; }
        public double T6 { get => t6; set => t6 = value; }
        public double T7 { get => t7; set => t7 = value; }
        public double T8 { get => t8; set => t8 = value; }
        public double T9 { get => t9; set => t9 = value; }
        public double T10 { get => t10; set => t10 = value; }
        public double T11 { get => t11; set => t11 = value; }
        public double T12 { get => t12; set => t12 = value; }
        public double T13 { get => t13; set => t13 = value; }
        public double T14 { get => t14; set => t14 = value; }
        public double T15 { get => t15; set => t15 = value; }
        public double T16 { get => t16; set => t16 = value; }
        public double T17 { get => t17; set => t17 = value; }
        public double T18 { get => t18; set => t18 = value; }
        public double T19 { get => t19; set => t19 = value; }
        public double T20 { get => t20; set => t20 = value; }
        public double T21 { get => t21; set => t21 = value; }
        public double T22 { get => t22; set => t22 = value; }
        public double T23 { get => t23; set => t23 = value; }
        /// <summary>
        /// A string, so values other than new, edit and del are accepted without error.
        /// </summary>
        public string Operation { get => operation; set => operation = value; }
    }
}
