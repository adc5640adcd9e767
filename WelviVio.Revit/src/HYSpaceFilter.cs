/*
 * Selection filter that accepts MEP Space elements only, and refuses every reference pick.
 */
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class HYSpaceFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Space;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
             return false;
        }
    }
}
