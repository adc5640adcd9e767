/*
 * Selection filter that accepts annotation elements whose name contains "交叉口标记", and no
 * references. Elements without a category are rejected before their name is read.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;

namespace BelroVik.Command
{
    public class IntersectionTagFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element.Category != null && element.Category.CategoryType == CategoryType.Annotation)
            {
                if (element.Name.Contains("交叉口标记"))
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
