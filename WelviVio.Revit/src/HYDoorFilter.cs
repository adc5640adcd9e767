/*
 * Selection filter that accepts door elements only, by comparing the category id with OST_Doors,
 * and rejects every reference pick.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class HYDoorFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem.Category.Id.IntegerValue.Equals((int) BuiltInCategory.OST_Doors);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
