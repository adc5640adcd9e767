/*
 * Runs the linked-document update command, which reads sizes and flows from an XML file chosen in
 * an open-file dialog and writes them onto model elements. The Update helper writes the XML to a
 * temporary file and answers each form the command opens: it fills in the path on the file dialog
 * and collects the text of any other form. The pipe test reuses the system search model and checks
 * that only entries for the document titled "pipes" are applied. It also checks that a resized
 * pipe's tee connector follows the new diameter, and that the pipe type's junction rule and the
 * sprinkler flow are set. The duct test checks rectangular width and height on ducts and on both
 * connectors of the tee between them.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Xunit;

namespace BelroVik.Tests
{
    public class UpdateLinkedDocumentTests
    {
        /// <summary>Runs UpdateLinkedDocument, choosing a file holding the xml in its dialog; shown is its message.</summary>
        static Result Update(Document doc, string xml, out string output, out string shown)
        {
            // A fresh GUID-named file keeps concurrent or repeated runs from reading one another's
            // XML.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, xml);
            string text = null;
            var result = TestHost.Run("WelviVio.Revit.UpdateLinkedDocument", doc, "", f =>
            {
                // Forms are told apart by runtime type name: the open-file dialog gets the path
                // typed in, and every other form is closed as a message box. If several message
                // boxes appear, only the last one's text is kept.
                if (f.GetType().Name == "DialogForm") TestHost.ChooseFile(f, file); else text = TestHost.CloseMessageBox(f);
            }, out output);
            shown = text;
            return result;
        }

        [Fact]
        public void SizesAndFlowsFromTheChosenFileGoOntoPipesFittingsPipeTypeAndSprinklers()
        {
            // The pipe model's title is "pipes", which is the title the LinkedFile and Document
            // attributes below must match to be applied.
            var doc = TestHost.Model(SystemSearchTests.PipeModel);
            string output, shown;
            // The entry for pipe 21 sits under the "other" file and carries Document "other", so
            // pipe 21 must keep its size. Pipe 20 gets DN 150, and sprinkler 40 gets a flow
            // through the attribute spelled FLow.
            var result = Update(doc, @"<ElementInfoList><MajorSystemType Type=""PlumbingSystem""><LinkedFilesList>
  <LinkedFile Name=""other""><ElementInfo Document=""other"" ID=""21"" PipeDN=""50"" /></LinkedFile>
  <LinkedFile Name=""pipes""><ElementInfo Document=""pipes"" ID=""20"" CategoryName=""管道"" PipeDN=""150"" /><ElementInfo Document=""pipes"" ID=""40"" FLow=""1.5"" /></LinkedFile>
</LinkedFilesList></MajorSystemType></ElementInfoList>", out output, out shown);

            Assert.True(result == Result.Succeeded, output + shown);
            Assert.Contains("更新数据成功", shown);
            var pipe = (Pipe)doc.GetElement(new ElementId(20));
            // A DN of 150 mm becomes 150 / 304.8 ≈ 0.4921 feet, compared to nine decimals.
            Assert.Equal(150 / 304.8, pipe.Diameter, 9);
            // Pipe 21 keeps its model diameter of 0.328 feet, which shows the other document's
            // entry was ignored.
            Assert.Equal(0.328, ((Pipe)doc.GetElement(new ElementId(21))).Diameter, 9);
            var tee = (FamilyInstance)doc.GetElement(new ElementId(30));
            // Tee connector 0 joins pipe 20, so its radius is half the new diameter: 0.4921 / 2 ≈
            // 0.2461 feet. The connectors toward pipes 21 and 22 are not checked.
            Assert.Equal(150 / 304.8 / 2, tee.MEPModel.ConnectorManager.Lookup(0).Radius, 9);
            // The first junction rule on the pipe's type must point at family symbol 7, the only
            // tee symbol in the model, and carry the description asserted below.
            var rule = pipe.PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, 0);
            Assert.Equal(7, rule.MEPPartId.IntegerValue);
            Assert.Equal("鸿业三通", rule.Description);
            Assert.Equal(1.5, WelviVio.Revit.PlumbingSystemUpdater.ReadFlowFromSrpinkler(doc.GetElement(new ElementId(40))), 9);
        }

        [Fact]
        public void TeeBetweenRectangularDuctsTakesTheirWidthAndHeight()
        {
            // Ducts 20 and 21 of 500x300 mm joined by tee 30.
            var doc = TestHost.Model(@"{ ""Title"": ""ducts"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""DuctType"", ""Id"": 5, ""Name"": ""矩形风管"" },
  { ""Class"": ""Duct"", ""Id"": 20, ""Category"": ""OST_DuctCurves"", ""TypeId"": 5, ""LevelId"": 1, ""Width"": 1.64, ""Height"": 0.984,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 9], ""End"": [10, 0, 9] } }, ""Connectors"": [ { ""Id"": 1, ""ConnectedTo"": [ { ""Element"": 30, ""Connector"": 0 } ] } ] },
  { ""Class"": ""FamilyInstance"", ""Id"": 30, ""Category"": ""OST_DuctFitting"", ""LevelId"": 1, ""PartType"": ""Tee"", ""Location"": { ""Point"": [11, 0, 9] }, ""Connectors"": [
    { ""Id"": 0, ""Origin"": [-1, 0, 0], ""Direction"": [-1, 0, 0], ""Shape"": ""Rectangular"", ""Width"": 1.64, ""Height"": 0.984, ""ConnectedTo"": [ { ""Element"": 20, ""Connector"": 1 } ] },
    { ""Id"": 1, ""Origin"": [1, 0, 0], ""Direction"": [1, 0, 0], ""Shape"": ""Rectangular"", ""Width"": 1.64, ""Height"": 0.984, ""ConnectedTo"": [ { ""Element"": 21, ""Connector"": 0 } ] } ] },
  { ""Class"": ""Duct"", ""Id"": 21, ""Category"": ""OST_DuctCurves"", ""TypeId"": 5, ""LevelId"": 1, ""Width"": 1.64, ""Height"": 0.984,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [12, 0, 9], ""End"": [22, 0, 9] } }, ""Connectors"": [ { ""Id"": 0, ""ConnectedTo"": [ { ""Element"": 30, ""Connector"": 1 } ] } ] }
] }");
            // The same size attributes are used for both ducts and for the tee's in and out
            // entries, so every connector is expected to end at 630 × 400 mm.
            const string size = @"Document=""ducts"" Width=""630"" Height=""400"" Shape=""Rectangular""";
            string output, shown;
            // The tee's entry nests InElementInfo and OutElementInfo for the ducts on either side;
            // these are what the connector assertions below depend on.
            var result = Update(doc, $@"<ElementInfoList><MajorSystemType Type=""DuctOfHVACSystem""><LinkedFilesList><LinkedFile Name=""ducts"">
  <ElementInfo ID=""20"" {size}/><ElementInfo ID=""21"" {size}/>
  <ElementInfo ID=""30"" Document=""ducts""><InElementInfo ID=""20"" {size}/><OutElementInfo ID=""21"" {size}/></ElementInfo>
</LinkedFile></LinkedFilesList></MajorSystemType></ElementInfoList>", out output, out shown);

            Assert.True(result == Result.Succeeded, output + shown);
            var duct = (Autodesk.Revit.DB.Mechanical.Duct)doc.GetElement(new ElementId(21));
            // 630 mm is 630 / 304.8 ≈ 2.0669 feet and 400 mm ≈ 1.3123 feet, compared to six
            // decimals against the model's starting 1.64 × 0.984.
            Assert.Equal(630 / 304.8, duct.Width, 6);
            Assert.Equal(400 / 304.8, duct.Height, 6);
            var tee = (FamilyInstance)doc.GetElement(new ElementId(30));
            foreach (int id in new[] { 0, 1 })
            {
                // Both tee connectors, 0 toward duct 20 and 1 toward duct 21, must take the new
                // width and height.
                Assert.Equal(630 / 304.8, tee.MEPModel.ConnectorManager.Lookup(id).Width, 6);
                Assert.Equal(400 / 304.8, tee.MEPModel.ConnectorManager.Lookup(id).Height, 6);
            }
        }
    }
}
