/*
 * Attaches display text to enum members and converts between HYTubeShape values and text. ToString
 * reads the attribute by reflection and falls back to the member name. ToShape tries member names
 * first, then two fixed Chinese labels and Oval's description, and defaults to Round.
 */
using System;
using System.Reflection;

namespace WelviVio.MEP
{
    /// <summary>
    /// 管道类型描述
    /// </summary>
    public class HYTubeShapeDescription : System.Attribute
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="text">描述文字</param>
        public HYTubeShapeDescription(string text)
        {
            Text = text;
        }

        /// <summary>
        /// 描述文字
        /// </summary>
        private string Text;

        /// <summary>
        /// 类型转文字
        /// </summary>
        /// <param name="en">枚举类型</param>
        /// <returns>文字</returns>
        public static string ToString(Enum en)
        {
            Type type = en.GetType();
            MemberInfo[] members = type.GetMember(en.ToString());
            if (members != null && members.Length > 0)
            {
                object[] attrs = members[0].GetCustomAttributes(
                    typeof(HYTubeShapeDescription), false);
                if (attrs != null && attrs.Length > 0)
                    return ((HYTubeShapeDescription)attrs[0]).Text;
            }
            // A member without the attribute, or a value with no named member, returns the plain
            // enum text.
            return en.ToString();
        }

        /// <summary>
        /// 文字转类型
        /// </summary>
        /// <param name="shapeString">形状文字</param>
        public static HYTubeShape ToShape(string shapeString)
        {
            HYTubeShape shape = HYTubeShape.Round;
            // TryParse accepts member names and numeric strings, case-sensitively; null or
            // unmatched text moves on to the label checks and ends at Round.
            if (Enum.TryParse(shapeString, out shape))
                return shape;
            else if ("矩形" == shapeString)
                return HYTubeShape.Rectangular;
            else if ("扁圆形" == shapeString || ToString(HYTubeShape.Oval) == shapeString)
                return HYTubeShape.Oval;
            return HYTubeShape.Round;
        }
    }
}
