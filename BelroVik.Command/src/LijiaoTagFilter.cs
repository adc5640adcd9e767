/*
 * Selection filter that accepts annotation elements whose name contains "立交标记", and no references.
 * Elements without a category fail the first check.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;

namespace BelroVik.Command
{
    public class LijiaoTagFilter: ISelectionFilter
    {
         public bool AllowElement(Element element)
        {
            if (element.Category != null && element.Category.CategoryType == CategoryType.Annotation)
            {
                if (element.Name.Contains("立交标记"))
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
    }
}
