/*
 * Selection filter that accepts annotation-category Dimension elements whose dimension type's
 * family name contains "半径尺寸标注样式".
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;

namespace BelroVik.Command
{
    public class RadiusTagFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element.Category != null && element.Category.CategoryType == CategoryType.Annotation)
            {
                if (element is Dimension)
                {
                    // The category null check above runs first, so elements without a category are
                    // rejected before CategoryType is read.
                    if ((element as Dimension).DimensionType.FamilyName.Contains("半径尺寸标注样式"))
                    {
                        return true;
                    }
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
