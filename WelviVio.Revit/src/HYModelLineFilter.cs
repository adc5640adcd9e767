/*
 * Supplies four Revit selection filters for line-like elements. Each decides acceptance in
 * AllowElement from the element alone and refuses every sub-element reference in AllowReference.
 * They differ only in the test: exact ModelLine type, any ModelCurve, a ModelCurve outside any
 * group, or any element whose category is the lines category.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class HYModelLineFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is ModelLine;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class HYModelCurveFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is ModelCurve;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class HYDefineModelCurveFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            bool flag = false;
            if (elem is ModelCurve)  //如果该构件是模型线
            {
                // A null group id or a negative one (the invalid id) counts as ungrouped, so a
                // curve that belongs to a group is rejected.
                ModelCurve mc = elem as ModelCurve;
                //模型线不在组中
                if (mc.GroupId == null || mc.GroupId.IntegerValue < 0)
                {
                    flag = true;
                }
            }
            return flag;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class HYCurveLineFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Tests by category rather than by class, so acceptance does not depend on the
            // element's .NET type.
            BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
            if (category == BuiltInCategory.OST_Lines)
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
