/*
 * Selection filter that accepts only whole ModelLine and ModelArc elements; every other element
 * and every reference is rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;


namespace BelroVik.Command
{
    public class ModelLineFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element is ModelArc || element is ModelLine)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

        #endregion
    }
}
