/*
 * Selection filter that accepts Room elements only and refuses every reference pick.
 */
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class HYRoomFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Room;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
             return false;
        }
    }
}
