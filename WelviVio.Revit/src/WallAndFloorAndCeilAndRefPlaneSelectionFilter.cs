/*
 * Selection filter that accepts walls, floors, ceilings and elements in the OST_CLines category,
 * and refuses every reference pick.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class WallAndFloorAndCeilAndRefPlaneSelectionFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Ceilings and OST_CLines are tested by category through IsWorkPlane, while walls and
            // floors are tested by type.
            if (elem is Wall || elem is Floor || IsWorkPlane(elem))
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
             return false;
        }

        /// <summary>
        /// True for the ceilings and OST_CLines categories. False for an element without a category.
        /// </summary>
        private bool IsWorkPlane(Element elem)
        {
            Category category = elem.Category;
            if (category == null)
            {
                return false;
            }
            // The category id casts straight to BuiltInCategory for the comparison.
            BuiltInCategory bulitInCate=(BuiltInCategory)category.Id.IntegerValue;
            if (bulitInCate==BuiltInCategory.OST_Ceilings||bulitInCate==BuiltInCategory.OST_CLines)
            {
                return true;
            }
            return false;
        }
    }
}
