/*
 * Holds the run-time parameters for system calculations, each with a property-grid category,
 * display label and default, and saves or restores them as attributes of an XElement. Density can
 * be entered directly or recomputed from temperature, relative humidity and atmospheric pressure
 * through CalDensity. Reading goes through the extension methods in this file, which return a
 * fallback instead of throwing when an attribute is missing or cannot be converted, so partial XML
 * still loads.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Linq;
using System.ComponentModel;

namespace WelviVio.MEP
{
    /// <summary>
    /// 暖通系统运行参数
    /// 单独一个类来放是为了之后可以序列化输出到project中
    /// </summary>
    public class HYSystemOption {
        [Category("参数设置")]
        [DisplayName("沿程修正系数")]
        [DefaultValue(1d)]
        public double FrictionFix { get; set; }
        [Category("参数设置")]
        [DisplayName("局部阻力修正系数")]
        [DefaultValue(1d)]
        public double ShockFix { get; set; }
        [Category("参数设置")]
        [DisplayName("管壁粗糙度修正系数")]
        [DefaultValue(1d)]
        public double RoughnessFix { get; set; }
        [Category("参数设置")]
        [DisplayName("管壁粗糙度(m)")]
        [DefaultValue(1.5e-4)]
        public double Roughness { get; set; }
        [Category("参数设置")]
        [DisplayName("运动黏度(㎡/s)")]
        [DefaultValue(1.57e-5)]
        public double Viscosity { get; set; }
        [Category("参数设置")]
        [DisplayName("空气密度(kg/m³)")]
        [DefaultValue(1.197803)]
        public double Density { get; set; }

        [Category("通过大气状态计算密度")]
        [DisplayName("大气压(Pa)")]
        [DefaultValue(101325)]
        public double AtmosphericPressure { get; set; }
        [Category("通过大气状态计算密度")]
        [DisplayName("相对湿度")]
        [DefaultValue(0.6)]
        public double RelativeHumidity { get; set; }
        [Category("通过大气状态计算密度")]
        [DisplayName("温度(℃)")]
        [DefaultValue(25)]
        public double Temperature { get; set; }

        [Category("阻力设置")]
        [DisplayName("是否采用默认末端阻力设置")]
        [DefaultValue(false)]
        public bool TerminalLossEnable { get; set; }
        [Category("阻力设置")]
        [DisplayName("默认阻力")]
        [DefaultValue(50)]
        public double TerminalLoss { get; set; }

        /// <summary>
        /// DefaultValue attributes only tell designers which value counts as the default. They do
        /// not set the property, so the constructor assigns every value itself.
        /// </summary>
        public HYSystemOption() {
            this.RoughnessFix = 1;
            this.FrictionFix = 1;
            this.ShockFix = 1;
            this.Roughness = 0.00015;
            this.Viscosity = 0.0000157;
            this.Density = 1.197803;
            this.AtmosphericPressure = 101325;
            this.RelativeHumidity = 0.6;
            this.Temperature = 20;
            this.TerminalLossEnable = false;
            this.TerminalLoss = 50;
        }

        public virtual double CalDensity() {
            // Overwrites any directly entered Density with the value computed from the atmosphere
            // settings, and also returns it.
            Density = Hydrokinetics.AtmosphericDensity(Temperature, RelativeHumidity, AtmosphericPressure);
            return Density;
        }

        public virtual void WriteXml(System.Xml.Linq.XElement xe) {
            // SetAttributeValue formats numbers the XML way, and the explicit casts in ReadXml
            // parse that same form regardless of the current culture.
            xe.SetAttributeValue("FrictionFix", FrictionFix);
            xe.SetAttributeValue("ShockFix", ShockFix);
            xe.SetAttributeValue("RoughnessFix", RoughnessFix);
            xe.SetAttributeValue("Roughness", Roughness);
            xe.SetAttributeValue("Viscosity", Viscosity);
            xe.SetAttributeValue("Density", Density);

            xe.SetAttributeValue("AtmosphericPressure", AtmosphericPressure);
            xe.SetAttributeValue("RelativeHumidity", RelativeHumidity);
            xe.SetAttributeValue("Temperature", Temperature);

            xe.SetAttributeValue("FrictionFix", FrictionFix);
            xe.SetAttributeValue("TerminalLossEnable", TerminalLossEnable);
            xe.SetAttributeValue("TerminalLoss", TerminalLoss);
        }

        public virtual void ReadXml(System.Xml.Linq.XElement xe) {
            // Each missing or malformed attribute takes the default given here. TerminalLossEnable
            // defaults to false.
            FrictionFix = xe.ToDouble("FrictionFix", 1);
            ShockFix = xe.ToDouble("ShockFix", 1);
            RoughnessFix = xe.ToDouble("RoughnessFix", 1);
            Roughness = xe.ToDouble("Roughness", 0.00015);
            Viscosity = xe.ToDouble("Viscosity", 0.0000157);
            Density = xe.ToDouble("Density", 1.197803);

            AtmosphericPressure = xe.ToDouble("AtmosphericPressure", 101325);
            RelativeHumidity = xe.ToDouble("RelativeHumidity", 0.6);
            Temperature = xe.ToDouble("Temperature", 25);

            TerminalLossEnable = xe.ToBool("TerminalLossEnable");
            TerminalLoss = xe.ToDouble("TerminalLoss", 50);
        }
    }

    /// <summary>
    /// XElement属性读取的扩展方法，读取失败时返回默认值
    /// </summary>
    internal static class ThisExternsion {
        /// <summary>
        /// Casting a missing attribute throws, as does malformed text. Both cases are caught and
        /// return def.
        /// </summary>
        public static int ToInt(this XElement xe, string attribute, int def = 0) {
            try {
                return (int)xe.Attribute(attribute);
            } catch {
                return def;
            }
        }

        public static double ToDouble(this XElement xe, string attribute, double def = 0) {
            try {
                return (double)xe.Attribute(attribute);
            } catch {
                return def;
            }
        }

        /// <summary>
        /// The bool cast accepts the XML forms true, false, 1 and 0, and SetAttributeValue writes
        /// bools as true or false.
        /// </summary>
        public static bool ToBool(this XElement xe, string attribute, bool def = false) {
            try {
                return (bool)xe.Attribute(attribute);
            } catch {
                return def;
            }
        }

        /// <summary>
        /// 获取子节点，不存在时创建并添加
        /// </summary>
        public static XElement ChildElement(this XElement xe, string ChildElementName) {
            // Returns the first child with that name. If none exists, it appends an empty one, so
            // repeated calls return the same element.
            XElement child = xe.Element(ChildElementName);
            if (child == null) {
                child = new XElement(ChildElementName);
                xe.Add(child);
            }
            return child;
        }
    }
}
