/*
 * Selection filter that accepts Pipe and Duct elements only and rejects all reference picks.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class PipeOrDuctFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe||elem is Duct)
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
