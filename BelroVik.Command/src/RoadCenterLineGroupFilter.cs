/*
 * Selection filter that accepts only groups whose name contains "道路中心线". The test is a
 * case-sensitive substring match, so the text may appear anywhere in the name, and no reference
 * passes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BelroVik.Command
{
    public class RoadCenterLineGroupFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element is Group)
            {
                if (element.Name.Contains("道路中心线"))
                {
                    return true;
                }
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
