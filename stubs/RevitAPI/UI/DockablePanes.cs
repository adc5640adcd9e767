// Stand-in for Revit's API (RevitAPIUI.dll): the data a dockable pane provider fills in.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class DockablePaneProviderData
    {
        public DockablePaneState InitialState { get; set; } = new DockablePaneState();
    }

    public class DockablePaneState
    {
        private Rectangle floatingRectangle;
        public void SetFloatingRectangle(Rectangle rect) { floatingRectangle = rect; }
    }
}
