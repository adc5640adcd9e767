/*
 * Selection filter for picking rooms and spaces either directly or inside a linked model.
 * AllowElement accepts rooms, spaces and link instances, and for a link it sets flag and stores
 * the instance. AllowReference then reads that state, so its answer depends on the most recent
 * AllowElement call.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;


namespace WelviVio.Revit
{
    public class RoomAndSpaceWithLinkFilter : ISelectionFilter
    {
    
        public bool AllowElement(Element elem)
        {
        
            // Reset on every call so a host room or space does not inherit link mode from an
            // earlier link instance.
            flag = false;
            if (elem is Space || elem is Room)
            {
                return true;
            }
            // 链接模型中的房间
            if (elem is RevitLinkInstance)
            {
                flag = true;
                m_currentInstance = (RevitLinkInstance)elem;
                return true;
            }
          
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
           
            // In link mode the reference's LinkedElementId is looked up in the linked document,
            // and only rooms and spaces there pass.
            if (flag)
            {
                if (m_currentInstance == null) return false;
                Document doc=m_currentInstance.GetLinkDocument();
                Element linkedElement = doc.GetElement(reference.LinkedElementId);
                if (linkedElement is Space || linkedElement is Room)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Outside link mode any reference is accepted.
            return true;
        }
        
        private bool flag = false;
        private RevitLinkInstance m_currentInstance = null;
    }
}
