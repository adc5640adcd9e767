// The host: plays Revit's part so that the add-in can start and its commands can run here.
// Usage: RevitHost.exe [model.json] [--select=id,id...] [Namespace.CommandClass ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var application = new Application();
            var uiControlled = new UIControlledApplication(application);

            var started = Startup(dir, uiControlled, out var assemblies);
            PrintRibbon(uiControlled);

            string modelPath = args.Length > 0 ? args[0] : null;
            Document doc = modelPath != null ? application.OpenDocumentFile(modelPath) : new Document();
            Console.WriteLine("Document: " + (modelPath ?? "(empty)") + ", " + doc.Elements.Count() + " elements");
            var uiApp = new UIApplication(application) { ActiveUIDocument = new UIDocument(doc) };

            // The elements selected before a command's button is pressed.
            string select = args.Skip(1).FirstOrDefault(a => a.StartsWith("--select="));
            if (select != null)
                uiApp.ActiveUIDocument.Selection.SetElementIds(select.Substring(9).Split(',').Select(id => new ElementId(int.Parse(id))).ToList());

            int failures = 0;
            foreach (string className in args.Skip(1).Where(a => a != select))
            {
                if (RunCommand(className, uiApp, assemblies) != Result.Succeeded) failures++;
            }
            // Revit keeps running after a command: a form the add-in left open (e.g. a check's modeless result form) stays until it is closed.
            while (System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Any(f => f.Visible))
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            // Unlike Revit, which saves a model only when the user saves it, the host saves an
            // opened model file after the commands have run.
            if (modelPath != null)
            {
                doc.Save();
                Console.WriteLine("Saved " + doc.PathName);
            }
            foreach (var app in started)
            {
                Console.WriteLine("OnShutdown " + app.GetType().FullName + ": " + app.OnShutdown(uiControlled));
            }
            return failures == 0 ? 0 : 1;
        }

        /// <summary>Creates every application class the manifests beside the host name and calls OnStartup.</summary>
        public static List<IExternalApplication> Startup(string dir, UIControlledApplication uiControlled, out List<Assembly> assemblies)
        {
            var started = new List<IExternalApplication>();
            assemblies = new List<Assembly>();
            // Only manifests in the host's own folder are read, in file-name order, unlike Revit,
            // which reads them from its add-in folders.
            foreach (string manifest in Directory.GetFiles(dir, "*.addin").OrderBy(f => f))
            {
                foreach (var addIn in XDocument.Load(manifest).Root.Elements("AddIn"))
                {
                    string assemblyPath = Path.Combine(dir, (string)addIn.Element("Assembly"));
                    var assembly = Assembly.LoadFrom(assemblyPath);
                    if (!assemblies.Contains(assembly)) assemblies.Add(assembly);
                    if ((string)addIn.Attribute("Type") != "Application") continue;

                    string className = (string)addIn.Element("FullClassName");
                    var app = (IExternalApplication)Activator.CreateInstance(assembly.GetType(className, true));
                    Result result;
                    try { result = app.OnStartup(uiControlled); }
                    catch (Exception e)
                    {
                        // As Revit does, an application whose start throws is reported and left out.
                        Console.WriteLine("OnStartup " + className + " failed: " + e.Message);
                        continue;
                    }
                    Console.WriteLine("OnStartup " + className + ": " + result);
                    started.Add(app);
                }
            }
            return started;
        }

        public static void PrintRibbon(UIControlledApplication uiControlled)
        {
            foreach (string tab in uiControlled.RibbonTabNames)
            {
                Console.WriteLine("Tab " + tab);
                foreach (var panel in uiControlled.GetRibbonPanels(tab))
                {
                    Console.WriteLine("  Panel " + panel.Name);
                    foreach (var item in panel.GetItems())
                    {
                        Console.WriteLine("    " + item);
                        foreach (var child in item.Children) Console.WriteLine("      " + child);
                    }
                }
            }
        }

        /// <summary>Runs one command class as Revit does when its button is pressed.</summary>
        public static Result RunCommand(string className, UIApplication uiApp, IEnumerable<Assembly> assemblies)
        {
            Type type = assemblies.Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null || !typeof(IExternalCommand).IsAssignableFrom(type) || type.IsAbstract)
            {
                Console.WriteLine("Command class not found: " + className);
                return Result.Failed;
            }

            string message = "";
            Result result;
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(type, true);
                result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            }
            catch (Exception ex)
            {
                result = Result.Failed;
                message = ex.GetType().Name + ": " + ex.Message;
            }
            Console.WriteLine(className + ": " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
            return result;
        }
    }
}
