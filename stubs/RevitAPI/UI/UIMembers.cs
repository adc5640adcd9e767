// Stand-in for Revit's API (RevitAPIUI.dll): the members of UIDocument and UIApplication beyond start-up:
// selection, open views, family placement typed on standard input, opening documents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.UI
{
    public partial class UIDocument
    {
        private Autodesk.Revit.UI.Selection.Selection selection;
        private UIApplication application;
        private readonly List<UIView> openViews = new List<UIView>();

        public Autodesk.Revit.UI.Selection.Selection Selection
        {
            get { return selection ?? (selection = new Autodesk.Revit.UI.Selection.Selection(this)); }
        }

        public UIApplication Application
        {
            get { return application ?? (application = new UIApplication(Document.Application) { ActiveUIDocument = this }); }
            internal set { application = value; }
        }

        /// <summary>The views shown so far in this document's windows (every view that has been active), while they exist.</summary>
        public IList<UIView> GetOpenUIViews()
        {
            View active = ActiveView;
            if (active != null && !openViews.Any(v => v.ViewId == active.Id)) openViews.Add(new UIView(this, active.Id));
            openViews.RemoveAll(v => !(Document.GetElement(v.ViewId) is View));
            return new List<UIView>(openViews);
        }

        public void RefreshActiveView() { }

        /// <summary>Places instances of the symbol at the points typed ("x y z" in feet, one a line), each in a
        /// transaction of its own, until an empty line, which ends placing with OperationCanceledException.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            if (Document.IsModifiable)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("PromptForFamilyInstancePlacement cannot be used while a transaction is open.");
            bool viewSpecific = familySymbol.Category != null && familySymbol.Category.CategoryType == CategoryType.Annotation;
            Console.WriteLine("[PromptForFamilyInstancePlacement] Place " + familySymbol.FamilyName + ": " + familySymbol.Name
                + " (x y z in feet, one point a line; empty line ends)");
            while (true)
            {
                string line = Console.In.ReadLine();
                string[] tokens = line == null ? new string[0] : line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0) throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user aborted the placement.");
                var v = new double[3];
                if (tokens.Length < 2 || tokens.Length > 3
                    || tokens.Where((t, i) => !double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])).Any())
                {
                    Console.WriteLine("Not a point: \"" + line.Trim() + "\"; type x y z.");
                    continue;
                }
                var point = new XYZ(v[0], v[1], v[2]);
                using (var transaction = new Transaction(Document, "Place " + familySymbol.Name))
                {
                    transaction.Start();
                    if (!familySymbol.IsActive) familySymbol.Activate();
                    FamilyInstance instance = viewSpecific
                        ? Document.Create.NewFamilyInstance(point, familySymbol, Document.ActiveView)
                        : Document.Create.NewFamilyInstance(point, familySymbol, StructuralType.NonStructural);
                    transaction.Commit();
                    Console.WriteLine("Placed " + instance.Id);
                }
            }
        }
    }

    public partial class UIApplication
    {
        /// <summary>The drawing area on the screen; there is no screen here, so a fixed one.</summary>
        public Rectangle DrawingAreaExtents { get { return new Rectangle(0, 0, 1920, 1080); } }

        /// <summary>Opens the model file (or takes the active document when it is that file) and makes it active.</summary>
        public UIDocument OpenAndActivateDocument(ModelPath modelPath, OpenOptions openOptions, bool detachAndPrompt)
        {
            string path = ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath);
            Document active = ActiveUIDocument?.Document;
            if (active != null && !string.IsNullOrEmpty(active.PathName)
                && string.Equals(Path.GetFullPath(active.PathName), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                return ActiveUIDocument;
            var uiDocument = new UIDocument(Application.OpenDocumentFile(path)) { Application = this };
            ActiveUIDocument = uiDocument;
            return uiDocument;
        }
    }
}

namespace Autodesk.Revit.UI
{
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}
