/*
 * A pipe or duct segment for hydraulic calculation. It keeps a keyed set of attached components
 * and turns them, together with flow and size, into velocity, friction and local resistance. Cal
 * runs in fixed order: base calculation, velocity from flow and area, Reynolds number and friction
 * gradient Rm, dynamic pressure, correction factors, then local resistance. Local resistance is
 * the summed attachment coefficients times dynamic pressure, plus terminal resistance.
 * HYTubeAttachment records each attached component's display name, value and end position, and
 * Save writes that value back onto the component according to its type.
 */
using System.Collections.Generic;
using System;
namespace WelviVio.MEP
{
    /// <summary>
    /// 管段类，主要用于保存与之匹配的配件
    /// </summary>
    public abstract class HYTube : HYComponent
    {
        /// <summary>
        /// Sum of non-terminal attachment values from the last CalCoefficient, read through
        /// Coefficient.
        /// </summary>
        protected double m_Coefficient = 0.0;                           // 局部阻力系数(管段配件)   
        protected double m_Velocity;                                    // 管径下流速
        protected double m_Roughness;                                     // 管道粗糙度
        /// <summary>
        /// Keyed by component Id, so adding the same component twice updates its entry instead of
        /// duplicating it. It is null until the first AddAttachment.
        /// </summary>
        private Dictionary<int, HYTubeAttachment> m_Attachments = null; // 管道相关联的构件
        /// <summary>
        /// 管段长度 单位 m
        /// </summary>
        public double Length { get; set; }
        /// <summary>
        /// 需要计算的局部阻力系数
        /// </summary>
        public double Coefficient { get { return m_Coefficient; } }
        /// <summary>
        /// 雷诺数 unitless
        /// </summary>
        public double Re { get; set; }
        /// <summary>
        /// 沿程阻力系数M (m-1)，是沿管段均匀分布的值，乘以管段长度即为沿程阻力。
        /// 单位 (Pa/m)
        /// </summary>
        public double Rm { get; set; }
        /// <summary>
        /// 流速 
        /// 单位 m/s
        /// </summary>
        public double Velocity { get {return m_Velocity;} set {m_Velocity = value;} }
        /// <summary>
        /// 粗糙度 mm
        /// </summary>
        public double Roughness { get { return m_Roughness; } set { m_Roughness = value; } }
        /// <summary>
        /// 动压 Pa
        /// </summary>
        public double DynamicPressure { get; set; }                     //动压
        /// <summary>
        /// 摩擦阻力 Pa
        /// </summary>
        public double FrictionalResistance { get; set; }                //摩擦阻力
        /// <summary>
        /// 局部阻力 Pa
        /// </summary>
        public double ShockResistance { get; set; }                     //局部阻力（阻力系数和末端阻力）
        /// <summary>
        /// 总阻力  Pa
        /// </summary>
        public double Resistance { get { return FrictionalResistance + ShockResistance; } }          //总阻力
        /// <summary>
        /// 显示管段时根据管段排序调用
        /// </summary>
        public string ShowString { get { return "管段" + Index.ToString(); } }

        /// <summary>
        /// Summed value of terminal attachments. It is reset and refilled by each Cal and added
        /// unscaled into ShockResistance.
        /// </summary>
        protected double TerminalResistance = 0.0;                       // 设备阻力

        /// <summary>
        /// 是否连接设备
        /// </summary>
        public bool IsLinkTerminal { get { return Next != null && Next is HYTerminal; } }

        /// <summary>
        /// 附加列表
        /// </summary>
        public IEnumerable<HYTubeAttachment> Attachments 
        { 
            // Returns null, not an empty sequence, when nothing has ever been attached. After
            // ClearAttachments it returns an empty collection.
            get 
            {
                if (m_Attachments == null) return null;
                else return m_Attachments.Values; 
            } 
        }

        /// <summary>
        /// 重新编号
        /// </summary>    
        public override void RebuildIndex(ref int index)
        {
            // Post-increment: the tube takes the current number and the base call continues with
            // the next. For example, index 5 gives this tube 5 and passes 6 on.
            Index = index++;
            base.RebuildIndex(ref index);
        }
        /// <summary>
        /// 清除附加列表（管配件集合/末端集合/其他构件集合）
        /// </summary>
        public void ClearAttachments()
        {
            // Keeps the dictionary instance, so Attachments yields an empty collection afterwards
            // rather than null.
            if (m_Attachments == null || m_Attachments.Count == 0) return;
            m_Attachments.Clear();
        }
        /// <summary>
        /// 添加管道构件
        /// </summary>
        /// <param name="comp">附加对象</param>
        /// <param name="name">附加对象在树列表上显示的名称</param>
        /// <param name="val">附加对象表达的阻力值</param>
        /// <param name="partIndex">部件的位置：0表示起点1表示终点</param>
        public void AddAttachment(HYComponent comp,string name,double val,int partIndex=0)
        {
            if (m_Attachments == null)
            {
                m_Attachments = new Dictionary<int, HYTubeAttachment>();
            }

            // An existing entry is updated in place and keeps its original Object reference. Name,
            // value, end position and IsTerminal are overwritten, with IsTerminal recomputed from
            // the new comp.
            if (m_Attachments.ContainsKey(comp.Id))
            {
                HYTubeAttachment att = m_Attachments[comp.Id];                
                att.ShowName = name;
                att.Value = val;
                att.IsTerminal = comp is HYTerminal;
                att.PartIndex = partIndex;
            }
            else
            {
                HYTubeAttachment att = new HYTubeAttachment
                {
                    Object = comp,
                    ShowName = name,
                    Value = val,
                    PartIndex = partIndex,
                    IsTerminal = comp is HYTerminal
                };

                m_Attachments.Add(comp.Id,att);
            }
        }
        /// <summary>
        /// 计算附加对象的信息
        /// </summary>
        /// <param name="coefficient">产生的系数之和</param>
        /// <param name="equipmentResistance">设备阻力之和</param>
        protected void CalAttachObjectInfo(out double coefficient,out double equipmentResistance)
        {
            // Outputs start at zero, so a tube with no attachments yields a coefficient of 0 and
            // an equipment resistance of 0.
            coefficient = 0.0;
            equipmentResistance = 0.0;
            if (m_Attachments == null || m_Attachments.Count == 0) return;
            foreach (var item in m_Attachments.Values)
            {
                // Terminal values are summed apart from the other attachments' coefficients. For
                // example, fittings of 0.5 and 0.3 plus a terminal of 50 give a coefficient of 0.8
                // and an equipment resistance of 50.
                if (item.IsTerminal) equipmentResistance += item.Value;
                else coefficient += item.Value;
            }          
        }
        /// <summary>
        /// 计算管段的流速
        /// </summary>
        public virtual void CalVelocity()
        {
            // Uses the inherited Flow and Size.Area. Overrides replace only this velocity step.
            m_Velocity = Hydrokinetics.Velocity(Flow, Size.Area);
        }
        /// <summary>
        /// 计算沿程损失
        /// </summary>
        /// <param name="roughness">粗糙度</param>
        /// <param name="density">流体密度</param>
        /// <param name="viscosity">运动黏度：黏度与密度的比值</param>
        public virtual void CalRm(double roughness, double density, double viscosity)
        {
            // Size.D feeds the Reynolds number and Size.Rs feeds the friction gradient. Re is kept
            // on the tube, but the friction factor ff is not.
            double diameter = Size.D;
            double per = Size.Rs;
            Re = Hydrokinetics.Re(diameter, m_Velocity, viscosity);                        
            double ff = Hydrokinetics.x_TF_CW(Re, roughness);
            Rm = Hydrokinetics.Rm(ff, per, m_Velocity, density);
        } 
        /// <summary>
        /// 计算局部阻力系数
        /// </summary>
        protected virtual void CalCoefficient()
        {
            double totalCoefficient = 0.0;
            double equipmentResistance = 0.0;
            CalAttachObjectInfo(out totalCoefficient, out equipmentResistance);
            // Both fields are overwritten, not accumulated, so repeated calls give the same result
            // for the same attachments.
            TerminalResistance = equipmentResistance;
            m_Coefficient = totalCoefficient;
        }
        /// <summary>
        /// 管段计算
        /// </summary>
        /// <param name="option">系统参数选项</param>
        public override void Cal(HYSystemOption option)
        {
            // Runs the inherited calculation before any tube-specific step.
            base.Cal(option);
            //================================================
            CalVelocity();
            // Roughness comes from the tube itself, while density and viscosity come from option.
            CalRm(m_Roughness, option.Density, option.Viscosity);           
            // Dynamic pressure is taken before the corrections below, which scale only Rm.
            DynamicPressure = Hydrokinetics.DynamicPressure(m_Velocity, option.Density);    // 动压
            // Both factors multiply Rm after Re is fixed. For example, Rm 2.0 Pa/m with
            // RoughnessFix 1.1 and FrictionFix 1.0 gives 2.2 Pa/m, and a Length of 10 m then gives
            // 22 Pa.
            Rm *= option.RoughnessFix;
            Rm *= option.FrictionFix;
            FrictionalResistance = Rm * Length;                              // 沿程阻力
            //================================================           
            TerminalResistance = 0.0;
            // TerminalResistance is zeroed first, so an override that skips it adds nothing stale.
            CalCoefficient();
            // For example, a coefficient of 0.8 with dynamic pressure 30 Pa, ShockFix 1.0 and
            // terminal resistance 50 Pa gives 24 + 50 = 74 Pa. ShockFix does not scale the
            // terminal part.
            ShockResistance = m_Coefficient * DynamicPressure;               // 局部阻力
            ShockResistance *= option.ShockFix;            
            ShockResistance += TerminalResistance;
        }
    }
    /// <summary>
    /// 管段链接构件对象
    /// </summary>
    public class HYTubeAttachment
    {
        /// <summary>
        /// 附加构件对象
        /// </summary>
        public HYComponent Object { get; set; }
        /// <summary>
        /// 在属性表中显示的名称
        /// </summary>
        public string ShowName { get;set; }
        /// <summary>
        /// 附加构件 管配件系数 or 设备阻力
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// 是否为设备（值为设备阻力）
        /// </summary>
        public bool IsTerminal { get; set; }
        /// <summary>
        /// 用于管件设备部件位置的参数 0表示起点 缺省值 1表示终点
        /// </summary>
        public int PartIndex { get; set; }
        /// <summary>
        /// Writes Value back by type: terminal resistance, accessory coefficient, or fitting
        /// coefficient at PartIndex. The checks run in that order, so an object matching more than
        /// one type gets only the first, and any other type is left untouched.
        /// </summary>
        public void Save()
        {
            if(Object is HYTerminal)
            {
                (Object as HYTerminal).Resistance = Value;
            }
            else if(Object is HYAccessory)
            {
                (Object as HYAccessory).Coefficient = Value;
            }
            else if(Object is HYFitting)
            {
                (Object as HYFitting).SetCoeffient(Value, PartIndex);
            }
        }
    }
}
