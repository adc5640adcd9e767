// Stand-in for Revit's API (RevitAPIUI.dll): UIView, a view open in a window of a document. There is no
// screen, so zooming prints the rectangle asked for.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIView
    {
        private readonly UIDocument uiDocument;

        internal UIView(UIDocument uiDocument, ElementId viewId) { this.uiDocument = uiDocument; ViewId = viewId; }

        public ElementId ViewId { get; }

        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2)
        {
            Console.WriteLine("[UIView] view " + ViewId + " zoomed to " + viewCorner1 + " - " + viewCorner2);
        }

        /// <summary>The window on the screen; there is no screen here, so the whole drawing area.</summary>
        public Rectangle GetWindowRectangle() { return uiDocument.Application.DrawingAreaExtents; }
    }
}
