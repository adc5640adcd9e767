/*
 * Checks add-in start-up through the console host and two helpers it relies on. Main loads a JSON
 * model, starts the add-in, runs a named command and saves the model. The ribbon builder merges
 * tab definitions from several XML files, and the ini helper reads and writes settings by section
 * and key.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using WelviVio.LIB;
using WelviVio.Public;
using Xunit;

namespace BelroVik.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// Folder of the assembly that holds InitFunction, passed to the ribbon builder as its
        /// binary directory.
        /// </summary>
        static readonly string BinDir = Path.GetDirectoryName(typeof(InitFunction).Assembly.Location);

        [Fact]
        public void HostStartsAddInCreatesTabOpensAndSavesModel()
        {
            string model = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(model, "{\"Title\":\"t\",\"Elements\":[{\"Class\":\"View\",\"Id\":5,\"Name\":\"Plan\"}],\"ActiveViewId\":5}");
            var output = new StringWriter();
            var stdout = Console.Out;
            // Console output is captured here, and the finally block restores it even if Main
            // throws.
            Console.SetOut(output);
            int rc;
            try { rc = RevitHost.Program.Main(new[] { model, "No.Such.Command" }); }
            finally { Console.SetOut(stdout); }

            string text = output.ToString();
            Assert.Contains("OnStartup WelviVio.GY.MainApp.Ribbon: Succeeded", text);
            Assert.Contains("Tab BelroVik", text);
            Assert.Contains("Command class not found: No.Such.Command", text);
            // An unknown command class makes Main return 1, yet the model is still saved with its
            // view intact.
            Assert.Equal(1, rc);
            var saved = JObject.Parse(File.ReadAllText(model));
            Assert.Equal(5, (int)saved["ActiveViewId"]);
            Assert.Equal("Plan", (string)saved["Elements"][0]["Name"]);
            File.Delete(model);
        }

        [Fact]
        public void RibbonMergesTabsByNameAndOrdersThemByIndex()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string first = Path.Combine(dir, "a.xml"), second = Path.Combine(dir, "b.xml");
            File.WriteAllText(first, "<R><Tab Name=\"Later\" Index=\"5\"/><Tab Name=\"Shared\" Index=\"2\"/><Tab Name=\"NoIndex\"/></R>");
            File.WriteAllText(second, "<R><Tab Name=\"Shared\" Index=\"0\"/><Tab Name=\"First\" Index=\"1\"/></R>");
            var ui = new UIControlledApplication(new Application());

            // The missing middle file must not stop the other two from being read.
            new WelviVio.Public.Ribbon().CreateTabs(ui, BinDir, new[] { first, Path.Combine(dir, "missing.xml"), second }, dir);

            // "Shared" is made once and keeps the first file's Index; a tab without Index goes last.
            Assert.Equal(new[] { "First", "Shared", "Later", "NoIndex" }, ui.RibbonTabNames.ToArray());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void IniLookupTakesKeyFromItsSectionElseDefault()
        {
            string ini = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            // The same key appears under a wrong section, then in the right one with a different
            // case, surrounding spaces and a preceding comment line.
            File.WriteAllText(ini, "[Other]\nHYEZu=wrong\n[Ribbon]\n; comment\n hyezu = a.xml , b \n");

            // Lookup is scoped to the section and ignores the key's case; the value is trimmed at
            // both ends but keeps its inner spaces.
            Assert.Equal("a.xml , b", IniHelper.GetSetting("Ribbon", "HYEZu", ini, "def"));
            Assert.Equal("def", IniHelper.GetSetting("Ribbon", "Missing", ini, "def"));
            Assert.Equal("def", IniHelper.GetSetting("Ribbon", "HYEZu", ini + ".none", "def"));
            // Writing a new section must leave the existing Ribbon entry readable, which is
            // checked again two lines below.
            IniHelper.WriteSetting("Product", "LockType", 3, ini);
            Assert.Equal(3, IniHelper.GetIntSetting("Product", "LockType", ini, 1));
            Assert.Equal("a.xml , b", IniHelper.GetSetting("Ribbon", "HYEZu", ini, "def"));
            File.Delete(ini);

            // Without a WorkingLocation key the shipped ini gives the default, the install folder.
            Assert.Equal(Path.Combine(InitFunction.GetAppDataPath(), "UserData"), InitFunction.UserDataLocation);
        }
    }
}
