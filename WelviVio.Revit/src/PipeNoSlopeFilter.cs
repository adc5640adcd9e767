/*
 * Selection filter that accepts pipes whose RBS_PIPE_SLOPE value is below 0.0000001, which lets
 * through flat pipes and any pipe with a negative stored slope.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class PipeNoSlopeFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                // The small threshold absorbs rounding, so a stored slope of 0.00000001 still
                // counts as flat.
                if (pipe.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble()<0.0000001)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
