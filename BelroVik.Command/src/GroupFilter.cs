/*
 * Selection filter that lets a pick accept any Group element as a whole and rejects every
 * reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BelroVik.Command
{
    public class GroupFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element is Group)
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
