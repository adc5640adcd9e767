/*
 * Pairs a picked Revit element with the point where it was picked; both are plain settable
 * properties with no checks.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// 用户拾取的构件及拾取点
    /// </summary>
    public class SelectedElement
    {
        public Element Element { get; set; }

        public XYZ SelectedPoint { get; set; }
    }
}
