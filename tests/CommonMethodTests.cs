/*
 * Runs commands against models built from JSON and checks their Result, their output and what they
 * leave in the document; the last case instead checks the check-item name lookups and the sub-item
 * log. Run wraps TestHost: it builds a fresh Document from the JSON, runs the named class with an
 * empty third argument, and hands back the Result, the captured output and the document so the
 * model can be inspected afterwards. The before action receives the UIApplication ahead of the
 * command, which is how a selection is set up. CheckItemXmlReader and LogManager are called
 * statically, with no model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CommonMethod;
using Xunit;

namespace BelroVik.Tests
{
    public class CommonMethodTests
    {
        /// <summary>Opens the JSON model and runs the command as the host does; no dialog is expected.</summary>
        static Result Run(string className, string modelJson, Action<UIApplication> before, out string output, out Document doc)
        {
            doc = TestHost.Model(modelJson);
            // Any dialog the command opens fails the run at once through Assert.Fail, so a command
            // that prompts cannot pass.
            return TestHost.Run(className, doc, "", f => Assert.Fail("unexpected dialog " + f.Text), out output, before);
        }

        [Fact]
        public void FurnitureLayoutIsCancelledAndLeavesTheModel()
        {
            var result = Run("FurnitureLayout.CmdFurnitureLayout",
                "{\"Title\":\"t\",\"ActiveViewId\":2,\"Elements\":[{\"Class\":\"Element\",\"Id\":1,\"Name\":\"A\"},{\"Class\":\"View\",\"Id\":2,\"Name\":\"Plan\"}]}",
                null, out string output, out Document doc);

            Assert.Equal(Result.Cancelled, result);
            // The output is expected to carry a line naming the class followed by its Result.
            Assert.Contains("FurnitureLayout.CmdFurnitureLayout: Cancelled", output);
            // Ids are sorted before comparing, so the order in which the document keeps its
            // elements does not matter; both elements 1 and 2 must still be there.
            Assert.Equal(new[] { 1, 2 }, doc.Elements.Select(e => e.Id.IntegerValue).OrderBy(i => i).ToArray());
        }

        [Fact]
        public void ParaSetVisibilityNeedsASelectedElementAndHidesItsTypeParameters()
        {
            const string model = "{\"Title\":\"t\",\"ActiveViewId\":4,\"Elements\":[" +
                "{\"Class\":\"Family\",\"Id\":1,\"Name\":\"F\",\"Category\":\"OST_GenericModel\"}," +
                "{\"Class\":\"FamilySymbol\",\"Id\":2,\"FamilyId\":1,\"Name\":\"T\",\"Parameters\":{\"宽度\":1.0}}," +
                "{\"Class\":\"FamilyInstance\",\"Id\":3,\"TypeId\":2,\"Location\":{\"Point\":[0,0,0]}}," +
                "{\"Class\":\"View\",\"Id\":4,\"Name\":\"Plan\"}]}";

            // Each Run call builds the model anew, so a selection set in one run does not carry
            // into the next.
            var none = Run("WelviVio.Public.CmdParaSetVisibility", model, null, out string output, out _);
            Assert.Equal(Result.Failed, none);
            Assert.Contains("[TaskDialog] Error: Please select an element....!", output);

            // Element 4 is the View, which has no TypeId, so the command stops with the no-type
            // message.
            var untyped = Run("WelviVio.Public.CmdParaSetVisibility", model,
                ui => ui.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { new ElementId(4) }), out output, out _);
            Assert.Equal(Result.Failed, untyped);
            Assert.Contains("[TaskDialog] Error: The selected element has no type....!", output);

            // Element 3 is the FamilyInstance whose TypeId is 2, the FamilySymbol that holds the
            // 宽度 parameter.
            var selected = Run("WelviVio.Public.CmdParaSetVisibility", model,
                ui => ui.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { new ElementId(3) }), out output, out Document doc);
            Assert.Equal(Result.Succeeded, selected);
            Assert.True(typeof(WelviVio.Public.CmdParaSetVisibility).IsPublic);
            // Saving and reopening through a new Application shows that the hidden state of 宽度 on
            // type 2 reached the file, not only the open document.
            doc.Save();
            var reopened = new Application().OpenDocumentFile(doc.PathName);
            Assert.False(((InternalDefinition)reopened.GetElement(new ElementId(2)).LookupParameter("宽度").Definition).Visible);
        }

        [Fact]
        public void CheckItemXmlNamesTheCheckTypesAndItemsOf008()
        {
            Assert.Equal("管道属性检查", CheckItemXmlReader.GetTypeNameByTypeId(1051));
            Assert.Equal("道路结构", CheckItemXmlReader.GetItemNameById(1056, 2));
            // Type id 1054 yields an empty name rather than throwing, and it is also missing from
            // the keys below.
            Assert.Equal("", CheckItemXmlReader.GetTypeNameByTypeId(1054));
            var pairs = CheckItemXmlReader.GetXmlItemSubItems();
            Assert.Equal(new ushort[] { 1050, 1051, 1052, 1053, 1055, 1056, 1057, 1058 }, pairs.Select(p => p.Key).Distinct().ToArray());
            // Eight distinct type ids over nine pairs means exactly one type has two sub items.
            Assert.Equal(9, pairs.Count);

            // The checks log each finished sub item by these names.
            LogManager.CreateSubitemLogFile();
            // The log file is created and a start time taken before the report for type 1057, sub
            // item 1 is written; the file in the temp folder is expected to start with the logged
            // names followed by 耗时.
            LogManager.GetStartTime();
            LogManager.WriteSubItemLogReport(1057, 1);
            Assert.StartsWith("审查标记审查标记耗时", File.ReadAllText(Path.Combine(Path.GetTempPath(), "SubItemLog.dat")));
        }
    }
}
