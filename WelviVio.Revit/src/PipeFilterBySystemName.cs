/*
 * Selection filter that accepts pipes, pipe accessories and pipe fittings whose system name, read
 * through GetSystemName, equals the name given to the constructor. Other elements and all
 * reference picks are rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class PipeFilterBySystemName : ISelectionFilter
    {
        string sName = "";
        public PipeFilterBySystemName(string systemName)
        {
            sName = systemName;
        }
        public bool AllowElement(Element elem)
        {
            string systemName = "";
            if (elem is Pipe)
            {
                Pipe pipe=elem as Pipe;
                if (pipe==null)
                {
                    return false;
                }
                // Equality is ordinal and case-sensitive, so names differing only in case do not
                // match.
                systemName = elem.GetSystemName();
                if (systemName.Equals(sName))
                {
                    return true;
                } 
            }
            if (elem is FamilyInstance)
            {
                BuiltInCategory bic = (BuiltInCategory) elem.Category.Id.IntegerValue;
                // Family instances outside these two categories are rejected before their system
                // name is read.
                if (bic!=BuiltInCategory.OST_PipeAccessory&& bic!= BuiltInCategory.OST_PipeFitting)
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
