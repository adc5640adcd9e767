/*
 * Selection filter that accepts only pipe insulation and duct insulation elements; reference picks
 * are always refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class HYPipeOrDuctInsulationFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is PipeInsulation || elem is DuctInsulation)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
