using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;

namespace BelroVik.Tests
{
    /// <summary>Runs a command as the host does: a model from JSON, picks typed on standard input, dialogs answered by the test.</summary>
    internal static class TestHost
    {
        public static Document Model(string json)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, json);
            return new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(path);
        }

        /// <summary>Runs the command; each modal form shown (dialogs, message boxes) is handed to answer, which must close it.</summary>
        public static Result Run(string className, Document doc, string input, Action<Form> answer, out string output, Action<UIApplication> before = null)
        {
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            before?.Invoke(uiApp);
            var seen = new HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Visible && seen.Add(f)) answer(f);
            };
            var stdout = Console.Out;
            var stdin = Console.In;
            var writer = new StringWriter();
            Console.SetOut(writer);
            Console.SetIn(new StringReader(input));
            Application.Idle += idle;
            try
            {
                return RevitHost.Program.RunCommand(className, uiApp, new[] { typeof(WelviVio.Public.Ribbon).Assembly });
            }
            finally
            {
                Application.Idle -= idle;
                Console.SetOut(stdout);
                Console.SetIn(stdin);
                output = writer.ToString();
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Closes a message box and returns its text (Mono's message box keeps it in a private field).</summary>
        public static string CloseMessageBox(Form box)
        {
            var texts = box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(t => !string.IsNullOrEmpty(t));
            string text = string.Join(" ", texts);
            box.Close();
            return text;
        }

        /// <summary>Types the path into an open-file dialog and presses Open.</summary>
        public static void ChooseFile(Form dialog, string path)
        {
            var all = new List<Control>();
            var stack = new Stack<Control>(new[] { (Control)dialog });
            while (stack.Count > 0) { var c = stack.Pop(); all.Add(c); foreach (Control child in c.Controls) stack.Push(child); }
            all.OfType<System.Windows.Forms.ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            all.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
        }
    }
}
