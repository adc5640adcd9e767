/*
 * Selection filter with the same rule as ModelLineFilter: ModelLine and ModelArc elements pass,
 * and everything else and every reference is rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;


namespace BelroVik.Command
{
    public class TestFilter: ISelectionFilter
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
