/*
 * Selection filter that accepts rooms and MEP spaces in the host model and refuses every reference
 * pick.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class RoomAndSpaceSelectionFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Space|| elem is Room)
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
