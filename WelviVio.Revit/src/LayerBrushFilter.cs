/*
 * Selection filter that accepts elements of exactly the same runtime type as a given element,
 * other than that element itself.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class LayerBrushFilter : ISelectionFilter
    {
        private Element specElem = null;
        public LayerBrushFilter(Element element)
        {
            specElem = element;    
        }
        public bool AllowElement(Element elem)
        {
            // With no element given, nothing can be picked.
            if (specElem == null)
            {
                return false;
            }
            if (elem.Id == specElem.Id)
            {
                return false;
            }
            // GetType compares exact classes, so for example a Wall never matches a
            // FamilyInstance.
            if (specElem.GetType()==elem.GetType())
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
