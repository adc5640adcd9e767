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
        [Fact]
        public void SizesAndFlowsFromTheChosenFileGoOntoPipesFittingsPipeTypeAndSprinklers()
        {
            var doc = TestHost.Model(SystemSearchTests.PipeModel);
            string xml = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(xml, @"<ElementInfoList><MajorSystemType Type=""PlumbingSystem""><LinkedFilesList>
  <LinkedFile Name=""other""><ElementInfo Document=""other"" ID=""21"" PipeDN=""50"" /></LinkedFile>
  <LinkedFile Name=""pipes""><ElementInfo Document=""pipes"" ID=""20"" CategoryName=""管道"" PipeDN=""150"" /><ElementInfo Document=""pipes"" ID=""40"" FLow=""1.5"" /></LinkedFile>
</LinkedFilesList></MajorSystemType></ElementInfoList>");
            string output, shown = null;
            var result = TestHost.Run("WelviVio.Revit.UpdateLinkedDocument", doc, "", f =>
            {
                if (f.GetType().Name == "DialogForm") TestHost.ChooseFile(f, xml); else shown = TestHost.CloseMessageBox(f);
            }, out output);

            Assert.True(result == Result.Succeeded, output + shown);
            Assert.Contains("更新数据成功", shown);
            var pipe = (Pipe)doc.GetElement(new ElementId(20));
            Assert.Equal(150 / 304.8, pipe.Diameter, 9);
            Assert.Equal(0.328, ((Pipe)doc.GetElement(new ElementId(21))).Diameter, 9);
            var tee = (FamilyInstance)doc.GetElement(new ElementId(30));
            Assert.Equal(150 / 304.8 / 2, tee.MEPModel.ConnectorManager.Lookup(0).Radius, 9);
            var rule = pipe.PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, 0);
            Assert.Equal(7, rule.MEPPartId.IntegerValue);
            Assert.Equal("鸿业三通", rule.Description);
            Assert.Equal(1.5, WelviVio.Revit.PlumbingSystemUpdater.ReadFlowFromSrpinkler(doc.GetElement(new ElementId(40))), 9);
        }
    }
}
