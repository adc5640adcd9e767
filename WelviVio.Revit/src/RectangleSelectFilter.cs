/*
 * Selection filter that accepts pipes, ducts, conduits and cable trays that the matching BradaDor
 * riser test does not classify as risers, for example when picking by rectangle. Both methods are
 * explicit ISelectionFilter implementations, so they can be called only through the interface.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class RectangleSelectFilter:ISelectionFilter
    {
        /// <summary>
        /// Accepts pipes, ducts, conduits and cable trays, but only those BradaDor does not
        /// classify as risers.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {
            // Each type has its own riser test; an element of a type not listed here ends at
            // false.
            if (elem is Pipe)
            {
                if (BradaDor.isRiserPipe(elem as Pipe) == false)
                {
                    return true;
                }
            }

            if (elem is Duct)
            {
                if (BradaDor.IsRiserDuct(elem as Duct) == false)
                {
                    return true;
                }
            }
            if (elem is Conduit)
            {
                if (BradaDor.isRiserConduit(elem as Conduit) == false)
                {
                    return true;
                }
            }
            if (elem is CableTray)
            {
                if (BradaDor.isRiserCableTray(elem as CableTray) == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only whole elements are picked; faces, edges and other sub-element references are
        /// refused.
        /// </summary>
        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
