/*
 * Runs the system search command against a small cold-water model: pipe 20 and pipe 21 meet at tee
 * 30, branch pipe 22 leaves the tee, and sprinkler 40 is not connected to anything. The first test
 * types a pick on pipe 20 and closes the resulting message box. It then loads the dated XML result
 * from the product's log folder and checks the system name and the order of the visited nodes. The
 * second test sends an empty pick and expects the command to fail with its cancel message.
 * PipeModel is internal so that other test classes can reuse the same model.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.UI;
using Xunit;

namespace BelroVik.Tests
{
    public class SystemSearchTests
    {
        // A main run 20 - tee 30 - 21, with branch 22 off the tee; all cold water.
        internal const string PipeModel = @"{ ""Title"": ""pipes"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""PipingSystemType"", ""Id"": 3, ""Name"": ""给水"", ""SystemClassification"": ""DomesticColdWater"" },
  { ""Class"": ""PipingSystem"", ""Id"": 4, ""Name"": ""给水 1"", ""TypeId"": 3 },
  { ""Class"": ""PipeType"", ""Id"": 5, ""Name"": ""钢管"" },
  { ""Class"": ""Family"", ""Id"": 6, ""Name"": ""三通"", ""Category"": ""OST_PipeFitting"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 7, ""Name"": ""标准"", ""FamilyId"": 6, ""Category"": ""OST_PipeFitting"", ""IsActive"": true },
  { ""Class"": ""Pipe"", ""Id"": 20, ""Category"": ""OST_PipeCurves"", ""TypeId"": 5, ""LevelId"": 1, ""SystemTypeId"": 3, ""SystemId"": 4, ""Diameter"": 0.328,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 0], ""End"": [10, 0, 0] } },
    ""Connectors"": [ { ""Id"": 1, ""ConnectedTo"": [ { ""Element"": 30, ""Connector"": 0 } ] } ] },
  { ""Class"": ""FamilyInstance"", ""Id"": 30, ""Category"": ""OST_PipeFitting"", ""TypeId"": 7, ""LevelId"": 1, ""PartType"": ""Tee"",
    ""Location"": { ""Point"": [10.25, 0, 0] },
    ""Connectors"": [
      { ""Id"": 0, ""Origin"": [-0.25, 0, 0], ""Direction"": [-1, 0, 0], ""Radius"": 0.164, ""ConnectedTo"": [ { ""Element"": 20, ""Connector"": 1 } ] },
      { ""Id"": 1, ""Origin"": [0.25, 0, 0], ""Direction"": [1, 0, 0], ""Radius"": 0.164, ""ConnectedTo"": [ { ""Element"": 21, ""Connector"": 0 } ] },
      { ""Id"": 2, ""Origin"": [0, 0.25, 0], ""Direction"": [0, 1, 0], ""Radius"": 0.164, ""ConnectedTo"": [ { ""Element"": 22, ""Connector"": 0 } ] } ] },
  { ""Class"": ""Pipe"", ""Id"": 21, ""Category"": ""OST_PipeCurves"", ""TypeId"": 5, ""LevelId"": 1, ""SystemTypeId"": 3, ""SystemId"": 4, ""Diameter"": 0.328,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [10.5, 0, 0], ""End"": [20, 0, 0] } },
    ""Connectors"": [ { ""Id"": 0, ""ConnectedTo"": [ { ""Element"": 30, ""Connector"": 1 } ] } ] },
  { ""Class"": ""Pipe"", ""Id"": 22, ""Category"": ""OST_PipeCurves"", ""TypeId"": 5, ""LevelId"": 1, ""SystemTypeId"": 3, ""SystemId"": 4, ""Diameter"": 0.328,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [10.25, 0.25, 0], ""End"": [10.25, 10, 0] } },
    ""Connectors"": [ { ""Id"": 0, ""ConnectedTo"": [ { ""Element"": 30, ""Connector"": 2 } ] } ] },
  { ""Class"": ""FamilyInstance"", ""Id"": 40, ""Category"": ""OST_Sprinklers"", ""LevelId"": 1, ""Location"": { ""Point"": [40, 40, 0] } }
] }";

        [Fact]
        public void SearchFromPickedPipeWalksThroughTheTeeAndWritesTheResult()
        {
            var doc = TestHost.Model(PipeModel);
            // shown holds the text of the message box that the answer callback closes. If no form
            // opens it stays null, and the first assert's failure message then carries only the
            // console output.
            string output, shown = null;
            // The pick is pipe 20 near its start, so the walk runs towards the tee.
            var result = TestHost.Run("WelviVio.Revit.SystemSearchCmd", doc, "20 1 0 0\n", f => shown = TestHost.CloseMessageBox(f), out output);

            // Console output and message text are joined into the failure message, so a failed run
            // shows what the command printed and what it displayed.
            Assert.True(result == Result.Succeeded, output + shown);
            Assert.Contains("保存文件成功", shown);
            // The file name uses today's date, so the test must read it on the same day the
            // command wrote it; a run that crosses midnight would look for a file that does not
            // exist.
            string file = Path.Combine(WelviVio.LIB.Product.WorkingLocation, "log", "BelroVik", DateTime.Now.ToString("yyyy-MM-dd") + "_SearchSystemResult.xml");
            var root = XElement.Load(file);
            Assert.Equal("给水 1", (string)root.Attribute("SystemName"));
            // Nodes are read in document order. The expected 20, 30, 21, 22 puts the picked pipe
            // first, then the tee, then main-run pipe 21 ahead of branch pipe 22. Sprinkler 40 is
            // absent because it has no connections.
            var ids = root.Descendants("Node").Select(n => (int?)n.Attribute("Id")).ToList();
            Assert.Equal(new int?[] { 20, 30, 21, 22 }, ids);
        }

        [Fact]
        public void CancelledPickSaysTheCommandIsCancelled()
        {
            var doc = TestHost.Model(PipeModel);
            string output, shown = null;
            // A lone newline supplies an empty pick, which the command treats as no selection.
            var result = TestHost.Run("WelviVio.Revit.SystemSearchCmd", doc, "\n", f => shown = TestHost.CloseMessageBox(f), out output);

            // A cancelled pick is reported as Failed, not as Cancelled, and the message box text
            // must match exactly.
            Assert.Equal(Result.Failed, result);
            Assert.Equal("没有选择实体，命令取消!", shown);
        }
    }
}
