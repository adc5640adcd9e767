/*
 * Selection filter that accepts ducts, duct accessories and duct fittings whose system name, read
 * through GetSystemName, equals the name given to the constructor. Any other element is rejected,
 * as are all sub-element references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class DuctFilterBySystemName : ISelectionFilter
    {
        string sName = "";
        public DuctFilterBySystemName(string systemName)
        {
            sName = systemName;
        }
        public bool AllowElement(Element elem)
        {
            string systemName = "";
            if (elem is Duct)
            {
                Duct pipe=elem as Duct;
                if (pipe==null)
                {
                    return false;
                }
                // string.Equals is ordinal and case-sensitive, so the name must match sName
                // character for character.
                systemName = elem.GetSystemName();
                if (systemName.Equals(sName))
                {
                    return true;
                } 
            }
            if (elem is FamilyInstance)
            {
                BuiltInCategory bic = (BuiltInCategory) elem.Category.Id.IntegerValue;
                // Other family instances, such as terminals or equipment, are rejected before any
                // system name is read.
                if (bic!=BuiltInCategory.OST_DuctAccessory && bic != BuiltInCategory.OST_DuctFitting)
                {
                    return false;
                }
                FamilyInstance instance = elem as FamilyInstance;
                systemName = instance.GetSystemName();
                if (systemName.Equals(sName))
                {
                    return true;
                }
            }
            return false;
        }


        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        
    }
}
