/*
 * Selection filter that accepts pipes and family instances in the pipe accessory or pipe fitting
 * categories; everything else, and every reference pick, is rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class PipeFilterAndFamilyInstance : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
          
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                if (pipe == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (elem is FamilyInstance)
            {
                // The category id maps straight to BuiltInCategory; equipment, fixtures and other
                // family instances fail this test.
                BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (bic != BuiltInCategory.OST_PipeAccessory && bic != BuiltInCategory.OST_PipeFitting)
                {
                    return false;
                }
                else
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
