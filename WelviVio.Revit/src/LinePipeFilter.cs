/*
 * Selection filter that accepts linear MEP elements (pipes, ducts, conduits and cable trays) and
 * rejects all other elements and every reference pick.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class LinePipeFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe||elem is Duct||elem is Conduit||elem is CableTray)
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
