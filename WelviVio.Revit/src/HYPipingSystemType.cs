using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// 专业暖通管道系统类型
    /// </summary>
    public struct HYPipingSystemType
    {
        /// <summary>
        /// 风管系统类型
        /// </summary>
        public DuctSystemType ductSystemType;

        /// <summary>
        /// 管道系统类型
        /// </summary>
        public PipeSystemType pipeSystemType;
    }
}
