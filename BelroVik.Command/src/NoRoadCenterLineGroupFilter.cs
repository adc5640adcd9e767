/*
 * Selection filter that accepts groups whose name does not contain "道路中心线"; within groups it is
 * the complement of RoadCenterLineGroupFilter, and no reference passes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BelroVik.Command
{
    public class NoRoadCenterLineGroupFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element is Group)
            {
                if (!element.Name.Contains("道路中心线"))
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
