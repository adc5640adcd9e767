/*
 * Selection filter for annotation-category family instances whose family name contains "审查标记";
 * references are never accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;

namespace BelroVik.Command
{
    public class ShenChaTagFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element element)
        {
            if (element.Category != null && element.Category.CategoryType == CategoryType.Annotation)
            {
                if (element is FamilyInstance)
                { 
                    // Symbol.Family gives the family of the instance's type, so every type of that
                    // family passes, whatever the type itself is called.
                    if((element as FamilyInstance).Symbol.Family.Name.Contains("审查标记"))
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
