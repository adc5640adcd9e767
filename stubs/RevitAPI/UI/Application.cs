// Stand-in for Revit's API (RevitAPIUI.dll): the application, command and dialog types that an
// add-in meets at start-up and when a command runs.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class DockablePaneId
    {
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public partial class UIApplication
    {
        public UIApplication(Application application) { Application = application; }
        public Application Application { get; }
        /// <summary>
        /// Settable here so the host can make a document active; in Revit this property is
        /// read-only.
        /// </summary>
        public UIDocument ActiveUIDocument { get; set; }
    }

    public partial class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; }
        public View ActiveView { get { return Document.ActiveView; } set { Document.ActiveView = value; } }
    }

    public class UIControlledApplication
    {
        private readonly List<string> tabs = new List<string>();
        private readonly Dictionary<string, List<RibbonPanel>> panels = new Dictionary<string, List<RibbonPanel>>();

        /// <summary>The tab that CreateRibbonPanel(name) fills.</summary>
        internal const string AddInsTab = "Add-Ins";

        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
            panels[AddInsTab] = new List<RibbonPanel>();
        }

        public ControlledApplication ControlledApplication { get; }

        /// <summary>
        /// Nothing in this class raises Idling, so handlers an add-in attaches here never run,
        /// unlike Revit, which raises it repeatedly while the application is idle.
        /// </summary>
        public event EventHandler<Events.IdlingEventArgs> Idling;

        /// <summary>The tabs created, in order (the host prints them).</summary>
        public IList<string> RibbonTabNames { get { return tabs.AsReadOnly(); } }

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName) || panels.ContainsKey(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("Tab " + tabName + " is empty or already exists.");
            tabs.Add(tabName);
            panels[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string panelName) { return CreateRibbonPanel(AddInsTab, panelName); }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!panels.TryGetValue(tabName, out var list))
                throw new Autodesk.Revit.Exceptions.ArgumentException("Tab " + tabName + " does not exist.");
            if (list.Exists(p => p.Name == panelName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("Panel " + panelName + " already exists in tab " + tabName + ".");
            var panel = new RibbonPanel(panelName);
            list.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() { return GetRibbonPanels(AddInsTab); }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            if (!panels.TryGetValue(tabName, out var list))
                throw new Autodesk.Revit.Exceptions.ArgumentException("Tab " + tabName + " does not exist.");
            return new List<RibbonPanel>(list);
        }
    }

    public enum TaskDialogResult { Ok = 1 }

    public class TaskDialog
    {
        /// <summary>Prints the dialog on the console, as the host has no windows.</summary>
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine("[TaskDialog] " + title + ": " + mainInstruction);
            // Always Ok, as no button is ever pressed, whereas Revit returns the button the user
            // chose.
            return TaskDialogResult.Ok;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class ControlledApplication
    {
        /// <summary>
        /// These are fixed values whatever the host runs, whereas Revit reports the version of the
        /// release that is running.
        /// </summary>
        public string VersionNumber { get { return "2019"; } }
        public string VersionName { get { return "Autodesk Revit 2019"; } }
    }

    public partial class Application : ControlledApplication
    {
        public Document OpenDocumentFile(string fileName) { return Document.Load(fileName); }
    }
}
