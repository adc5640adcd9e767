using System.Xml.Linq;

namespace WelviVio.MEP
{
    /// <summary>
    /// 管道形状扩展方法
    /// </summary>
    static class HYTubeShapeExtension
    {
        /// <summary>
        /// 写Xml
        /// </summary>
        /// <param name="hyShape">管道形状</param>
        /// <param name="xe">元素节点</param>
        public static void WriteXml(this HYTubeShape hyShape, XElement xe)
        {

        }
    }
}
