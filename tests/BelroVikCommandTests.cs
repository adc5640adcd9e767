/*
 * Drives the commands of BelroVik.Command end to end through TestHost. Each test builds a document
 * from a JSON element list and feeds picks through an input string whose lines the command reads
 * in order. The command's own forms are answered through a callback, and every other form is
 * closed as a message box whose text is kept. Most tests run several commands on the same
 * document, so a later run reads what an earlier one stored in parameters or in the data that Data
 * reads, and the order of runs is part of what is checked. HYIMPORTAXIS_FILE is set only around an
 * import run and cleared in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelroVik.Utility;
using Xunit;

namespace BelroVik.Tests
{
    /// <summary>The commands of BelroVik.Command run through the host with their forms answered.</summary>
    public class BelroVikCommandTests
    {
        /// <summary>
        /// The smallest model: level 1 and plan view 2, which is also the active view, with no
        /// ProjectInfo entry. Any project value a test reads from it must first be written by a
        /// command run on the document.
        /// </summary>
        const string EmptyModel = @"{ ""Title"": ""t"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 } ] }";

        /// <summary>Runs a command; forms of type T go to answer, message boxes are closed and their texts kept.</summary>
        internal static Result Run(string command, Document doc, string input, Action<Form> answer, out List<string> messages, out string output)
        {
            // texts is a local because an out parameter cannot be used inside a lambda. It is
            // copied to messages only after TestHost.Run returns, so messages holds the box texts
            // in the order the boxes were closed.
            var texts = new List<string>();
            var result = TestHost.Run(command, doc, input, f =>
            {
                // Forms are routed by namespace exactly as written, "Belrovik.UI" and
                // "BelroVik.Command" with their different casing. A form from any other namespace
                // goes to TestHost.CloseMessageBox and its returned text is recorded, so it is
                // counted as a message rather than reaching answer.
                if (f.GetType().Namespace == "Belrovik.UI" || f.GetType().Namespace == "BelroVik.Command")
                    answer(f);
                else
                    texts.Add(TestHost.CloseMessageBox(f));
            }, out output);
            messages = texts;
            return result;
        }

        /// <summary>
        /// Used for the values that commands write into project information.
        /// </summary>
        static string ProjectValue(Document doc, string name)
        {
            Parameter p = doc.ProjectInformation.LookupParameter(name);
            return p == null ? null : p.AsString();
        }

        /// <summary>
        /// Selects one entry of a named combo box on the form.
        /// </summary>
        internal static void Choose(Form f, string combo, string item)
        {
            // The Contains check runs before SelectedItem is set, so a choice the form does not
            // offer fails here, naming the item. Entries are compared by ToString, so they need
            // not be strings.
            var cb = TestHost.Find<System.Windows.Forms.ComboBox>(f, combo);
            Assert.Contains(item, cb.Items.Cast<object>().Select(o => o.ToString()));
            cb.SelectedItem = item;
        }

        /// <summary>
        /// Every command form in this class is confirmed through a button named btnOk.
        /// </summary>
        internal static void Ok(Form f)
        {
            // PerformClick runs the button's Click handlers inside the callback. A refused entry
            // therefore leaves the form open and puts up a box that Run records, and the callback
            // can go on to change the fields and click again.
            TestHost.Find<Button>(f, "btnOk").PerformClick();
        }

        internal static Document PermitModel(string bjdl, string bjsx, string model = EmptyModel)
        {
            var doc = TestHost.Model(model);
            List<string> messages;
            string output;
            var result = Run("BelroVik.Command.BaoJianSetting", doc, "", f =>
            {
                Choose(f, "cbBjdl", bjdl);
                Choose(f, "cbBjsx", bjsx);
                Ok(f);
            }, out messages, out output);
            // The assertion message joins the host output and every message text, so a failure
            // shows what the command printed and which boxes it put up. The same pattern follows
            // most Run calls in this class.
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            return doc;
        }

        /// <summary>
        /// The first run stores the two choices as project parameters and shows one success box.
        /// The second run on the same document must preselect the stored values and then overwrite
        /// both.
        /// </summary>
        [Fact]
        public void BaoJianSettingBindsThePermitParametersAndWritesTheChoice()
        {
            var doc = TestHost.Model(EmptyModel);
            List<string> messages;
            string output;
            // Captured inside the callback and checked after the run, so the full type name fixes
            // which form class the command opened.
            Type formType = null;
            var result = Run("BelroVik.Command.BaoJianSetting", doc, "", f =>
            {
                formType = f.GetType();
                Choose(f, "cbBjdl", "市政管线");
                Choose(f, "cbBjsx", "雨水");
                Ok(f);
            }, out messages, out output);

            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("Belrovik.UI.FormBaoJianSetting", formType.FullName);
            // Exactly one box is expected: the success text. Any extra box from the command would
            // break this array comparison.
            Assert.Equal(new[] { "报建信息设置成功" }, messages);
            Assert.Equal("市政管线", ProjectValue(doc, "报建大类"));
            Assert.Equal("雨水", ProjectValue(doc, "报建事项"));

            // A second run shows the stored choice and changes it.
            string shown = null;
            // The result of this second run is not checked; the values read afterwards show
            // whether it wrote.
            Run("BelroVik.Command.BaoJianSetting", doc, "", f =>
            {
                shown = TestHost.Find<System.Windows.Forms.ComboBox>(f, "cbBjsx").SelectedItem as string;
                Choose(f, "cbBjdl", "道路交通");
                Choose(f, "cbBjsx", "城市道路");
                Ok(f);
            }, out messages, out output);
            // "雨水" was chosen in the first run, so finding it selected before any change proves
            // the form loads the stored 报建事项.
            Assert.Equal("雨水", shown);
            Assert.Equal("道路交通", ProjectValue(doc, "报建大类"));
            Assert.Equal("城市道路", ProjectValue(doc, "报建事项"));
        }
    
        /// <summary>
        /// Without the permit the command refuses and opens no form. With it, the typed fields are
        /// written one to one into project parameters.
        /// </summary>
        [Fact]
        public void ProjectInfoSettingNeedsThePermitThenWritesTheFormsFields()
        {
            var doc = TestHost.Model(EmptyModel);
            List<string> messages;
            string output;
            // The answer fails the test if any command form opens. Without 报建大类 and 报建事项, the
            // command must only put up its message and return Cancelled.
            var refused = Run("BelroVik.Command.ProjectInfoSetting", doc, "", f => Assert.True(false, "no form before the permit is set"), out messages, out output);
            Assert.Equal(Result.Cancelled, refused);
            Assert.Equal(new[] { "在进行项目信息设置之前，请先进行报建设置" }, messages);

            // doc is replaced by a new document that already has the permit; the refused document
            // is not used again.
            doc = PermitModel("道路交通", "城市道路");
            // Each key is a control name on FormProjectInfoSetting. Find<Control> lets text boxes
            // and other controls all be filled through Text.
            var values = new Dictionary<string, string>
            {
                { "tbXmmc", "幸福路改造工程" }, { "tbCaseId", "2024-001" }, { "tbJsdw", "市政建设公司" }, { "tbJgmc", "市政设计院" },
                { "tbZzjg", "12345678-9" }, { "tbSjzz", "甲级" }, { "tbXmfzr", "张工" }, { "tbZyzg", "注册土木工程师" },
                { "tbTel", "13912345678" }, { "tbEmail", "zhang@example.cn" }, { "tbRoadNames", "幸福路,和平路" }, { "tbLijiaoNames", "幸福立交" },
            };
            var result = Run("BelroVik.Command.ProjectInfoSetting", doc, "", f =>
            {
                Assert.Equal("Belrovik.UI.FormProjectInfoSetting", f.GetType().FullName);
                foreach (var pair in values)
                    TestHost.Find<Control>(f, pair.Key).Text = pair.Value;
                // 建设地址 comes from tbJsdz, which is a ComboBox, so it is chosen by SelectedItem
                // rather than typed.
                TestHost.Find<System.Windows.Forms.ComboBox>(f, "tbJsdz").SelectedItem = "建邺区";
                Ok(f);
            }, out messages, out output);

            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "项目信息设置成功" }, messages);
            Assert.Equal("幸福路改造工程", ProjectValue(doc, "项目名称"));
            Assert.Equal("建邺区", ProjectValue(doc, "建设地址"));
            Assert.Equal("13912345678", ProjectValue(doc, "联系电话"));
            Assert.Equal("幸福路,和平路", ProjectValue(doc, "道路名称"));
            Assert.Equal("幸福立交", ProjectValue(doc, "立交名称"));
            // 权属单位 is not among the fields filled above. The test expects the command to leave it
            // unset rather than store an empty string, which would not be null.
            Assert.Null(ProjectValue(doc, "权属单位"));
        }

        /// <summary>
        /// The base point is typed in metres and stored as one text. The same form reads that text
        /// back on a later run.
        /// </summary>
        [Fact]
        public void CoordinateConversionStoresTheBasePointInMetres()
        {
            var doc = TestHost.Model(EmptyModel);
            List<string> messages;
            string output;
            var result = Run("BelroVik.Command.CmdCoordinateConversion", doc, "", f =>
            {
                Assert.Equal("Belrovik.UI.FormCoordinateConversion", f.GetType().FullName);
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbX").Text = "abc";
                Ok(f); // refused: the form stays open and says why
                Assert.True(f.Visible);
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbX").Text = "500123.5";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbY").Text = "3500456.25";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbZ").Text = "8";
                // The second Ok accepts the values. Run keeps both box texts in the order they
                // appeared.
                Ok(f);
            }, out messages, out output);

            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "请输入正确的基准点坐标(米)", "坐标转换向量设置成功" }, messages);
            // The stored text keeps the three values as typed, "500123.5", "3500456.25" and "8",
            // joined by commas. No unit conversion is applied and no decimals are added to the
            // whole number 8.
            Assert.Equal("500123.5,3500456.25,8", ProjectValue(doc, "坐标转换"));

            // The form shows the stored point again.
            Run("BelroVik.Command.CmdCoordinateConversion", doc, "", f =>
            {
                // tbY shows the second of the stored values, so the form splits the stored text
                // again. Cancel closes the form without a change, and this run's result is not
                // checked.
                Assert.Equal("3500456.25", TestHost.Find<System.Windows.Forms.TextBox>(f, "tbY").Text);
                TestHost.Find<Button>(f, "btnCancel").PerformClick();
            }, out messages, out output);
        }
    
        /// <summary>
        /// Pipes 20 and 21 are in the rain system and meet end to start at (100, 0, -6.5). Pipe 22
        /// is in the water system and lies apart at y = 20; it is used to check that a mixed or
        /// wrong-system pick is refused.
        /// </summary>
        const string PipeModel = @"{ ""Title"": ""pipes"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""PipeType"", ""Id"": 5, ""Name"": ""HDPE"" },
  { ""Class"": ""Pipe"", ""Id"": 20, ""Category"": ""OST_PipeCurves"", ""TypeId"": 5, ""LevelId"": 1, ""Diameter"": 1.64,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, -6], ""End"": [100, 0, -6.5] } },
    ""Parameters"": { ""系统类型"": ""雨水-雨水管道"", ""长度"": 100.0, ""开始偏移"": -6.0, ""端点偏移"": -6.5 } },
  { ""Class"": ""Pipe"", ""Id"": 21, ""Category"": ""OST_PipeCurves"", ""TypeId"": 5, ""LevelId"": 1, ""Diameter"": 1.64,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [100, 0, -6.5], ""End"": [200, 0, -7] } },
    ""Parameters"": { ""系统类型"": ""雨水-雨水管道"", ""长度"": 100.0, ""开始偏移"": -6.5, ""端点偏移"": -7.0 } },
  { ""Class"": ""Pipe"", ""Id"": 22, ""Category"": ""OST_PipeCurves"", ""TypeId"": 5, ""LevelId"": 1, ""Diameter"": 0.66,
    ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 20, -4], ""End"": [100, 20, -4] } },
    ""Parameters"": { ""系统类型"": ""给水-自来水"", ""长度"": 100.0, ""开始偏移"": -4.0, ""端点偏移"": -4.0 } }
] }";

        /// <summary>
        /// Reads the key/value data stored on an element, by id. The tests treat a null result as
        /// no data at all, and a missing key as a field that a command removed.
        /// </summary>
        static Dictionary<string, string> Data(Document doc, int id)
        {
            return new CommonModelSchemaManager().GetData(doc.GetElement(new ElementId(id)));
        }

        /// <summary>
        /// Defining writes the panel's values on every pipe of an accepted pick. 查看修改属性 then shows
        /// those values for one pipe and changes only that pipe.
        /// </summary>
        [Fact]
        public void DefinePipeSystemStoresThePanelsValuesOnThePickedPipesAndShowSystemInfoEditsThem()
        {
            var doc = TestHost.Model(PipeModel);
            List<string> messages;
            string output, title = null, panel = null;
            // The mixed pick (rain and water) opens no form; the rain pair does; the empty line ends.
            var result = Run("BelroVik.Command.DefinePipeSystemCmd", doc, "20 22\n20 21\n\n", f =>
            {
                // title and panel are kept for the assertions after the run. The panel's type name
                // shows which property control the form placed under the name propertyUC.
                title = f.Text;
                panel = TestHost.Find<Control>(f, "propertyUC").GetType().Name;
                Choose(f, "cmbPipeCategory", "预埋管道");
                Choose(f, "cmbPipeTypes", "雨水管道");
                Choose(f, "cmbPipeLocation", "机动车道");
                Choose(f, "cmbIsLayInTunnel", "否");
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbSecuritymeasures").Text = "混凝土包封";
                Ok(f);
            }, out messages, out output);

            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("定义管道属性", title);
            Assert.Equal("CivilPipesPropertyUC", panel);
            // One box is expected: the form opened only for the pair 20 and 21, while the mixed
            // pick 20 22 produced no form.
            Assert.Equal(new[] { "定义完成" }, messages);
            // Both pipes of the accepted pick get the same values. The 数据类型 key tells what kind of
            // data an element holds, and other commands here check it.
            foreach (int id in new[] { 20, 21 })
            {
                var data = Data(doc, id);
                Assert.Equal("管道属性", data["数据类型"]);
                Assert.Equal("预埋管道", data["管道类别"]);
                Assert.Equal("机动车道", data["管道位置"]);
                Assert.Equal("混凝土包封", data["安全防护措施"]);
            }
            // Pipe 22 was only in the refused pick, so nothing was stored on it.
            Assert.Null(Data(doc, 22));

            // 查看修改属性: the stored values are shown and a change is written back.
            string shownLocation = null;
            // "21\n\n" picks pipe 21 alone, then the empty line ends picking.
            result = Run("BelroVik.Command.ShowSystemInfoCmd", doc, "21\n\n", f =>
            {
                title = f.Text;
                shownLocation = TestHost.Find<System.Windows.Forms.ComboBox>(f, "cmbPipeLocation").SelectedItem as string;
                Choose(f, "cmbPipeLocation", "非机动车道(含人行道)");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("查看修改属性", title);
            // The location stored by the define run is preselected. Pipe 20 keeps its value
            // afterwards, so the edit writes to the picked pipe only.
            Assert.Equal("机动车道", shownLocation);
            Assert.Equal("非机动车道(含人行道)", Data(doc, 21)["管道位置"]);
            Assert.Equal("管道属性", Data(doc, 21)["数据类型"]);
            Assert.Equal("机动车道", Data(doc, 20)["管道位置"]);
        }
    
        /// <summary>
        /// A pipe of the wrong system cannot be picked. The stored end is chosen by which end of
        /// the pipe lies nearer the pick point, and cancelling clears both the parameter and the
        /// stored end.
        /// </summary>
        [Fact]
        public void UpstreamPipeIsMarkedWithTheEndNearestThePickAndCancelUnmarksIt()
        {
            var doc = TestHost.Model(PipeModel);
            List<string> messages;
            string output;
            // Water pipe 22 cannot be picked; rain pipe 20 is picked near its start.
            var result = Run("BelroVik.Command.DefineUpstreamPipingCmd", doc, "22\n20 2 0 -6\n\n", f => Assert.True(false, "no form"), out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The refusal of water pipe 22 appears in the host output, not as a box, and picking
            // continues with the next line.
            Assert.Contains("Element 22 cannot be picked here", output);
            Assert.Equal(new[] { "操作完成，可以在属性面板查看" }, messages);
            var pipe = doc.GetElement(new ElementId(20));
            // Pick point (2, 0, -6) is 2 from the start (0, 0, -6) of pipe 20 and about 98 from
            // its end (100, 0, -6.5). So the stored end below is "0", the start, and the pipe's
            // own 上游管道 parameter reads "是".
            Assert.Equal("是", pipe.LookupParameter("上游管道").AsString());
            Assert.Equal("0", Data(doc, 20)["上游管道端点"]);

            // The downstream end of pipe 21, picked near its end.
            result = Run("BelroVik.Command.DefineDownstreamPipingCmd", doc, "21 195 0 -7\n\n", f => { }, out messages, out output);
            // Pipe 21 runs from (100, 0, -6.5) to (200, 0, -7). The pick (195, 0, -7) is about 5
            // from the end and 95 from the start, so 下游管道端点 below is "1", the end.
            Assert.True(result == Result.Succeeded && messages.SequenceEqual(new[] { "操作完成，可以在属性面板查看" }), output + string.Join("\n", messages));
            Assert.Equal("是", doc.GetElement(new ElementId(21)).LookupParameter("下游管道").AsString());
            Assert.Equal("1", Data(doc, 21)["下游管道端点"]);

            // Cancelling refuses a pipe that is not upstream, then unmarks pipe 20.
            result = Run("BelroVik.Command.CancelDefineUpstreamPipingCmd", doc, "21\n20\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // Pipe 21 is marked downstream, not upstream, so it is refused with a box and picking
            // goes on. Pipe 20 is then unmarked and the success text is shown once.
            Assert.Equal(new[] { "该管道没有定义为上游管道，请重选选择！", "操作完成，可以在属性面板查看" }, messages);
            // Unmarking leaves the parameter as an empty string, not null.
            Assert.Equal("", pipe.LookupParameter("上游管道").AsString());
            var left = Data(doc, 20);
            // The end key is removed; the data may be gone altogether, because nothing else was
            // stored on pipe 20 in this test.
            Assert.True(left == null || !left.ContainsKey("上游管道端点"));
        }
    
        const string LineModel = @"{ ""Title"": ""lines"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""ModelLine"", ""Id"": 10, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 0], ""End"": [100, 0, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 11, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [100, 0, 0], ""End"": [150, 50, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 12, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [150, 50, 0], ""End"": [150, 150, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 13, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [300, 0, 0], ""End"": [400, 0, 0] } } }
] }";

        /// <summary>
        /// A pick of lines that do not connect is refused. A continuous pick gets a named group and
        /// a line style.
        /// </summary>
        [Fact]
        public void TunnelCenterLineGetsTheRedLineStyleAndAGroupOnlyWhenTheLinesAreContinuous()
        {
            var doc = TestHost.Model(LineModel);
            List<string> messages;
            string output;
            var result = Run("BelroVik.Command.DefineTunnelCenterLineCmd", doc, "10 13\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "请选择连续的线段！" }, messages);
            Assert.Empty(doc.Elements.OfType<Group>());

            // The same three continuous lines are given out of order, 12 10 11, and are accepted,
            // so continuity does not depend on pick order.
            result = Run("BelroVik.Command.DefineTunnelCenterLineCmd", doc, "12 10 11\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // A successful definition puts up no box at all.
            Assert.Empty(messages);
            var group = doc.Elements.OfType<Group>().Single();
            // The group type's name ends in the group's own id, so each definition gets its own
            // type.
            Assert.Equal("管廊中心线-" + group.Id.IntegerValue, group.GroupType.Name);
            // Member ids are sorted before comparing, so the order in which the group lists them
            // does not matter here.
            Assert.Equal(new[] { 10, 11, 12 }, group.GetMemberIds().Select(id => id.IntegerValue).OrderBy(i => i));
            var style = (GraphicsStyle)((ModelCurve)doc.GetElement(new ElementId(11))).LineStyle;
            Assert.Equal("管廊中心线", style.Name);
            Assert.Equal(255, style.GraphicsStyleCategory.LineColor.Red);
            Assert.Equal(5, style.GraphicsStyleCategory.GetLineWeight(GraphicsStyleType.Projection));
            Assert.Null(((ModelCurve)doc.GetElement(new ElementId(13))).LineStyle);

            // 定义廊体 marks a picked group; a line is not a group and is refused.
            result = Run("BelroVik.Command.DefineTunnelGroupCmd", doc, "13\n" + group.Id.IntegerValue + "\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "定义廊体成功" }, messages);
            Assert.Equal("廊体", Data(doc, group.Id.IntegerValue)["数据类型"]);
        }
    
        /// <summary>
        /// Project information sets the permit to 道路交通 and 城市道路, one interchange name, and the base
        /// point 500000,3500000,0 in metres. The two road names are split by a full-width comma,
        /// where RoadPartsModel uses an ASCII one; tests that choose 和平路 on this model expect the
        /// name list to split on it too. Sketch plane 4 belongs to view 2 and lies at z = 0.
        /// </summary>
        const string RoadModel = @"{ ""Title"": ""road"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1, ""SketchPlaneId"": 4 },
  { ""Class"": ""SketchPlane"", ""Id"": 4, ""Name"": ""1F"", ""Origin"": [0, 0, 0], ""Normal"": [0, 0, 1] },
  { ""Class"": ""ProjectInfo"", ""Id"": 3, ""Name"": ""幸福路"", ""Category"": ""OST_ProjectInformation"",
    ""Parameters"": { ""报建大类"": ""道路交通"", ""报建事项"": ""城市道路"", ""道路名称"": ""幸福路，和平路"", ""立交名称"": ""幸福立交"", ""坐标转换"": ""500000,3500000,0"" } },
  { ""Class"": ""ModelLine"", ""Id"": 10, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 0], ""End"": [100, 0, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 11, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [100, 0, 0], ""End"": [200, 0, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 12, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 50, 0], ""End"": [100, 50, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 13, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 80, 0], ""End"": [100, 80, 0] } } }
] }";

        // The road model plus a model group of a plate, an intersection tag and a radius dimension.
        const string RoadPartsModel = @"{ ""Title"": ""road"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1 },
  { ""Class"": ""ProjectInfo"", ""Id"": 3, ""Name"": ""幸福路"", ""Category"": ""OST_ProjectInformation"",
    ""Parameters"": { ""报建大类"": ""道路交通"", ""报建事项"": ""城市道路"", ""道路名称"": ""幸福路,和平路"" } },
  { ""Class"": ""ModelLine"", ""Id"": 12, ""Category"": ""OST_Lines"", ""GroupId"": 21, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 50, 0], ""End"": [100, 50, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 13, ""Category"": ""OST_Lines"", ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 80, 0], ""End"": [100, 80, 0] } } },
  { ""Class"": ""GroupType"", ""Id"": 20, ""Name"": ""人行道-1"", ""Category"": ""OST_IOSModelGroups"" },
  { ""Class"": ""Group"", ""Id"": 21, ""TypeId"": 20, ""Category"": ""OST_IOSModelGroups"", ""MemberIds"": [12], ""Location"": { ""Point"": [50, 50, 0] } },
  { ""Class"": ""Family"", ""Id"": 30, ""Name"": ""审查标记"", ""Category"": ""OST_GenericAnnotation"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 31, ""Name"": ""交叉口标记"", ""FamilyId"": 30, ""Category"": ""OST_GenericAnnotation"", ""IsActive"": true },
  { ""Class"": ""FamilyInstance"", ""Id"": 32, ""TypeId"": 31, ""Category"": ""OST_GenericAnnotation"", ""OwnerViewId"": 2, ""Location"": { ""Point"": [10, 20, 0] } },
  { ""Class"": ""FamilyInstance"", ""Id"": 33, ""TypeId"": 31, ""Category"": ""OST_GenericAnnotation"", ""OwnerViewId"": 2, ""Location"": { ""Point"": [90, 20, 0] } },
  { ""Class"": ""DimensionType"", ""Id"": 40, ""Name"": ""转角半径"", ""FamilyName"": ""半径尺寸标注样式"", ""StyleType"": ""Radial"", ""Category"": ""OST_Dimensions"" },
  { ""Class"": ""DimensionType"", ""Id"": 41, ""Name"": ""线性"", ""FamilyName"": ""线性尺寸标注样式"", ""StyleType"": ""Linear"", ""Category"": ""OST_Dimensions"" },
  { ""Class"": ""Dimension"", ""Id"": 42, ""TypeId"": 40, ""OwnerViewId"": 2, ""Category"": ""OST_Dimensions"",
    ""Curve"": { ""Type"": ""Arc"", ""Center"": [20, 30, 0], ""Radius"": 49.2, ""StartAngle"": 0, ""EndAngle"": 1.5707963, ""XAxis"": [1, 0, 0], ""YAxis"": [0, 1, 0] } },
  { ""Class"": ""Dimension"", ""Id"": 43, ""TypeId"": 41, ""OwnerViewId"": 2, ""Category"": ""OST_Dimensions"",
    ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 0, 0], ""End"": [10, 0, 0] } }
] }";

        /// <summary>
        /// A road property is defined on group 21, changed from a plate to a structure on a second
        /// run, and then removed.
        /// </summary>
        [Fact]
        public void RoadModelPropertiesAreDefinedEditedAndCancelled()
        {
            var doc = TestHost.Model(RoadPartsModel);
            List<string> messages;
            string output;
            var result = Run("BelroVik.Command.DefineRoadPropertyCmd", doc, "21\n\n", f =>
            {
                // FormRoadModelProerty is the form's class name as written.
                Assert.Equal("Belrovik.UI.FormRoadModelProerty", f.GetType().FullName);
                Choose(f, "cbDefineType", "道路板块");
                // The offered road names come from 道路名称 in project information, "幸福路,和平路" here.
                Choose(f, "cb道路名称", "和平路");
                Choose(f, "cb板块类型", "人行道");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "设置属性成功" }, messages);
            var data = Data(doc, 21);
            Assert.Equal("道路模型属性", data["数据类型"]);
            Assert.Equal("道路板块", data["定义类型"]);
            Assert.Equal("人行道", data["板块类型"]);
            Assert.Equal("和平路", data["道路名称"]);
            // 专业类型 is not set on the form. The test expects it copied from 报建事项 in project
            // information.
            Assert.Equal("城市道路", data["专业类型"]);

            // The stored definition is shown again; it becomes a structure.
            string shownPlate = null;
            Run("BelroVik.Command.DefineRoadPropertyCmd", doc, "21\n\n", f =>
            {
                // The plate type stored by the first run must be preselected before the definition
                // is switched to a structure.
                shownPlate = TestHost.Find<System.Windows.Forms.ComboBox>(f, "cb板块类型").SelectedItem as string;
                Choose(f, "cbDefineType", "构筑物");
                Choose(f, "cb结构类型", "沿线桥梁");
                // After a structure type is chosen, the name box already holds that type's text;
                // the test then types its own name over it.
                Assert.Equal("沿线桥梁", TestHost.Find<System.Windows.Forms.TextBox>(f, "tb构筑物名称").Text);
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tb构筑物名称").Text = "幸福桥梁";
                Ok(f);
            }, out messages, out output);
            Assert.Equal("人行道", shownPlate);
            data = Data(doc, 21);
            Assert.Equal("构筑物", data["定义类型"]);
            Assert.Equal("沿线桥梁", data["结构类型"]);
            Assert.Equal("幸福桥梁", data["构筑物名称"]);
            // Switching to 构筑物 drops 板块类型 from the stored data rather than keeping it beside the
            // structure fields.
            Assert.False(data.ContainsKey("板块类型"));

            result = Run("BelroVik.Command.CancelDefineRoadPropertyCmd", doc, "13\n21\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "选中的模型没有定义相关道路属性！", "删除成功" }, messages);
            Assert.Null(Data(doc, 21));
        }

        /// <summary>
        /// A radius dimension is linked to an intersection tag, picked twice with the second pick
        /// kept. A dimension that already has data is refused, and deleting clears the data.
        /// </summary>
        [Fact]
        public void RadiusTagLinksTheDimensionToAnIntersectionAndIsDeleted()
        {
            var doc = TestHost.Model(RoadPartsModel);
            List<string> messages;
            string output;
            string firstId = null;
            // The linear dimension is refused; tag 32 is picked, then 33 after "重新选择交叉口".
            var result = Run("BelroVik.Command.CmdSetRadiusTag", doc, "43\n42\n32\n33\n", f =>
            {
                // The box already shows 32 when the form opens, because tag 32 was picked before
                // it. This value is read before btnPick starts the second pick.
                firstId = TestHost.Find<System.Windows.Forms.TextBox>(f, "tb关联交叉口ID").Text;
                // btnPick hides the form while tag 33 is read from the input, then shows it again.
                // The handler acts only on becoming visible, and BeginInvoke queues the answer on
                // the form's message loop, so it runs after the show has finished rather than
                // inside the event.
                f.VisibleChanged += (s, e) =>
                {
                    if (!f.Visible) return;
                    f.BeginInvoke(new Action(() =>
                    {
                        Choose(f, "cb道路名称", "和平路");
                        Ok(f);
                    }));
                };
                TestHost.Find<Button>(f, "btnPick").PerformClick();
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Contains("Element 43 cannot be picked here", output);
            Assert.Equal("32", firstId);
            Assert.Equal(new[] { "增加半径标注属性成功" }, messages);
            var data = Data(doc, 42);
            Assert.Equal("转角红线半径", data["标记类型"]);
            // The second pick replaced the first, so 33 is stored, not 32.
            Assert.Equal("33", data["关联交叉口ID"]);
            Assert.Equal("和平路", data["道路名称"]);

            // A dimension that has data is refused.
            result = Run("BelroVik.Command.CmdSetRadiusTag", doc, "42\n", f => { }, out messages, out output);
            // A second run on dimension 42, which now has data, ends with Failed and one box and
            // opens no form.
            Assert.Equal(Result.Failed, result);
            Assert.Equal(new[] { "选择的半径标注已经增加过属性了" }, messages);

            // 42 is picked twice: the first pick deletes its data, and the second finds none and
            // says so. The empty line then ends picking.
            result = Run("BelroVik.Command.CmdDeleteRadiusTagProperty", doc, "42\n42\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "删除成功", "该半径标注没有定义数据" }, messages);
            Assert.Null(Data(doc, 42));
        }

        /// <summary>
        /// Finds the only tag instance with the given name.
        /// </summary>
        internal static FamilyInstance Tag(Document doc, string name)
        {
            // Single throws when none or more than one instance has the name, so each tag kind is
            // created at most once per document in these tests.
            return doc.Elements.OfType<FamilyInstance>().Single(i => i.Name == name);
        }

        /// <summary>
        /// Tags are created with their data, an entrance tag is linked to an intersection tag, the
        /// intersection tag is edited, and its data is then deleted.
        /// </summary>
        [Fact]
        public void CreateEditAndDeleteReviewTags()
        {
            var doc = TestHost.Model(RoadModel);
            List<string> messages;
            string output;
            // 交叉口标记: the kind, its panel, then the point.
            var result = Run("BelroVik.Command.CmdCreateTag", doc, "10 20 0\n", f =>
            {
                // CmdCreateTag opens two forms in turn: FormLayShenChaTag to choose the tag kind,
                // then the property form for that kind. The early return keeps the first form's
                // answer from falling through into the second form's answer.
                if (f is Belrovik.UI.FormLayShenChaTag)
                {
                    Choose(f, "cbGroup", "交叉口");
                    // lbTags is a ListBox, so the tag kind is chosen by setting its SelectedItem
                    // text.
                    TestHost.Find<ListBox>(f, "lbTags").SelectedItem = "交叉口标记";
                    Ok(f);
                    return;
                }
                Assert.Equal("交叉口标记属性设置", f.Text);
                Choose(f, "cbRoadName", "和平路");
                Choose(f, "cbMarkType", "平A类");
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbCrossRoad").Text = "友谊路";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            var cross = Tag(doc, "交叉口标记");
            Assert.Equal("审查标记", cross.Symbol.Family.Name);
            // The tag is placed at the point given in the input, (10, 20, 0), which the command
            // reads after the forms.
            Assert.True(new XYZ(10, 20, 0).IsAlmostEqualTo(((LocationPoint)cross.Location).Point));
            var data = Data(doc, cross.Id.IntegerValue);
            Assert.Equal("交叉口标记", data["审查标记类型"]);
            Assert.Equal("和平路", data["道路名称"]);
            Assert.Equal("平A类", data["交叉口类型"]);
            Assert.Equal("友谊路", data["相交道路名称"]);

            // 进口道标记: picks the intersection tag it belongs to first; the family is loaded once.
            result = Run("BelroVik.Command.CmdCreateTag", doc, cross.Id.IntegerValue + "\n30 20 0\n", f =>
            {
                if (f is Belrovik.UI.FormLayShenChaTag)
                {
                    Choose(f, "cbGroup", "交叉口");
                    TestHost.Find<ListBox>(f, "lbTags").SelectedItem = "进口道标记";
                    Ok(f);
                    return;
                }
                // The related-id box is filled from the intersection tag that the input picks
                // first.
                Assert.Equal(cross.Id.IntegerValue.ToString(), TestHost.Find<System.Windows.Forms.TextBox>(f, "tbGuanLianId").Text);
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tblanesNum").Text = "4";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbRoadSectionlanesNum").Text = "3";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tblaneWidth").Text = "3.25";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbzkdLength").Text = "50";
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbjkdLength").Text = "30";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // RoadModel starts with no families. The first create loaded 审查标记 and the second
            // reused it, so exactly one family of that name exists.
            Assert.Single(doc.Elements.OfType<Family>().Where(x => x.Name == "审查标记"));
            var entry = Data(doc, Tag(doc, "进口道标记").Id.IntegerValue);
            Assert.Equal(cross.Id.IntegerValue.ToString(), entry["交叉口标记ID"]);
            Assert.Equal("4", entry["车道数"]);
            Assert.Equal("进口道标记", entry["审查标记类型"]);

            // Edit shows the stored values; the change is written back.
            string shownRoad = null;
            // Editing opens the picked tag's property form directly, without the kind form.
            result = Run("BelroVik.Command.CmdEditTag", doc, cross.Id.IntegerValue + "\n", f =>
            {
                shownRoad = TestHost.Find<System.Windows.Forms.ComboBox>(f, "cbRoadName").SelectedItem as string;
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbCrossRoad").Text = "建设路";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("和平路", shownRoad);
            Assert.Equal("建设路", Data(doc, cross.Id.IntegerValue)["相交道路名称"]);
            // Only the changed field differs afterwards; 审查标记类型 is kept.
            Assert.Equal("交叉口标记", Data(doc, cross.Id.IntegerValue)["审查标记类型"]);

            // Delete takes the data off the picked tags until the pick is cancelled.
            result = Run("BelroVik.Command.CmdDeleteTag", doc, cross.Id.IntegerValue + "\n" + cross.Id.IntegerValue + "\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The same tag is picked twice: the first pick deletes its data, and the second finds
            // none.
            Assert.Equal(new[] { "删除成功", "该审查标记没有定义数据" }, messages);
            Assert.Null(Data(doc, cross.Id.IntegerValue));
        }
    
        // One centre line in metres (survey coordinates): a straight piece, then a quarter arc round (500040, 3500025).
        internal const string AxisJson = @"[ { ""AxisData"": [
  { ""type"": ""0"", ""start"": [""500010"", ""3500005""], ""end"": [""500040"", ""3500005""] },
  { ""type"": ""1"", ""start"": [""500040"", ""3500005""], ""end"": [""500060"", ""3500025""], ""ptOnArc"": [""500054.1421356"", ""3500010.8578644""] } ] } ]";

        /// <summary>
        /// A centre line is imported from an axis file in survey metres, section marks are placed
        /// on it, its data is set, changed to another line type, and then deleted.
        /// </summary>
        [Fact]
        public void ImportCenterLineThenMarkSectionsSetItsDataAndDeleteIt()
        {
            // Removes the interchange name from project information so the 立交匝道 choice below is
            // refused.
            var doc = TestHost.Model(RoadModel.Replace(@"""立交名称"": ""幸福立交"", ", ""));
            List<string> messages;
            string output;
            // A new file name in the temp folder keeps separate runs from sharing one axis file.
            string axisFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(axisFile, AxisJson);
            Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", axisFile);
            Result result;
            try
            {
                result = Run("BelroVik.Command.CmsImportRoandCenterLine", doc, "", f => { }, out messages, out output);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", null);
            }
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "导入成功" }, messages);
            // The import creates one group whose name starts with 道路中心线-.
            var group = doc.Elements.OfType<Group>().Single();
            Assert.StartsWith("道路中心线-", group.Name);
            var curves = group.GetMemberIds().Select(id => ((CurveElement)doc.GetElement(id)).GeometryCurve).ToList();
            Assert.Equal(2, curves.Count);
            // 0.3048 metres to a foot. With base point 500000, 3500000, the start 500010, 3500005
            // becomes 10 m and 5 m, that is about 32.81 ft and 16.40 ft.
            const double ft = 0.3048;
            Assert.True(new XYZ(10 / ft, 5 / ft, 0).IsAlmostEqualTo(curves[0].GetEndPoint(0)));
            Assert.True(new XYZ(40 / ft, 5 / ft, 0).IsAlmostEqualTo(curves[0].GetEndPoint(1)));
            var arc = Assert.IsType<Arc>(curves[1]);
            // Relative to the base point, the arc runs from (40, 5) to (60, 25) with its centre at
            // (40, 25), so its radius is 20 m, about 65.62 ft. ptOnArc, about (54.14, 10.86), is
            // also 20 m from that centre.
            Assert.Equal(20 / ft, arc.Radius, 6);
            Assert.True(new XYZ(40 / ft, 25 / ft, 0).IsAlmostEqualTo(arc.Center));
            // The first member is the straight piece whose ends were checked above. Its id is
            // picked later as the start segment.
            int straightId = group.GetMemberIds()[0].IntegerValue;

            // Two section marks on the centre line.
            result = Run("BelroVik.Command.CmdAddFragmentationFlag", doc, group.Id.IntegerValue + "\n80 16 0\n120 16 0\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            var marks = doc.Elements.OfType<FamilyInstance>().Where(i => i.Symbol.Family.Name == "分段标记").ToList();
            Assert.Equal(2, marks.Count);
            foreach (var mark in marks)
            {
                Assert.Equal("分段标记", Data(doc, mark.Id.IntegerValue)["标记类型"]);
                // Each mark's data names the centre-line group by its id.
                Assert.Equal(group.Id.ToString(), Data(doc, mark.Id.IntegerValue)["关联Id"]);
            }

            // 立交匝道 is refused while project information names no interchange.
            result = Run("BelroVik.Command.CmdSetRoandCenterLine", doc, group.Id.IntegerValue + "\n", f =>
            {
                // With no interchange name, Ok is refused and the form stays open, so Cancel
                // closes it. This run's result is not checked.
                Choose(f, "cbLineType", "立交匝道");
                TestHost.Find<Control>(f, "tbRoadName").Text = "A匝道";
                Ok(f);
                TestHost.Find<Button>(f, "btnCancel").PerformClick();
            }, out messages, out output);
            Assert.Equal(new[] { "请先在项目信息设置中设置立交名称再定义立交匝道中心线。" }, messages);

            // 审查道路: three sections (two marks); "选择起始线段" closes the form, the line is picked, the form comes back.
            int rows = -1;
            result = Run("BelroVik.Command.CmdSetRoandCenterLine", doc, group.Id.IntegerValue + "\n" + straightId + "\n", f =>
            {
                var grid = TestHost.Find<DataGridView>(f, "dgvSections");
                rows = grid.Rows.Count;
                Choose(f, "cbLineType", "审查道路");
                Choose(f, "cb道路名称", "和平路");
                Ok(f); // refused: no start segment yet
                // The same pattern as in the radius-tag test: btnPick hides the form while the
                // straight piece is read from the input. The rows are filled once the form is
                // visible again.
                f.VisibleChanged += (s, e) =>
                {
                    if (!f.Visible) return;
                    f.BeginInvoke(new Action(() =>
                    {
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            row.Cells["DesignSpeed"].Value = "50";
                            row.Cells["CheDaoNum"].Value = (row.Index + 2).ToString();
                            row.Cells["StandardWidth"].Value = (row.Index * 10 + 20).ToString();
                        }
                        // Only the first row's road class is set.
                        grid.Rows[0].Cells["RoadClass"].Value = "主干路";
                        Ok(f);
                    }));
                };
                TestHost.Find<Button>(f, "btnPick").PerformClick();
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(3, rows);
            Assert.Equal(new[] { "请选择该道路中心线的起始线段", "道路中心线数据设置成功" }, messages);
            var line = Data(doc, group.Id.IntegerValue);
            Assert.Equal("审查道路", line["中心线类型"]);
            // 专业类型 again comes from 报建事项, 城市道路 in RoadModel.
            Assert.Equal("城市道路", line["专业类型"]);
            Assert.Equal("和平路", line["道路名称"]);
            Assert.Equal(straightId.ToString(), line["起始线段ID"]);
            // The section grid is stored as one JSON text under 分段信息. ShenChaRoadInfo parses it
            // back into its list of section rows.
            var sections = new EvdeLio.ShenChaRoadInfo();
            sections.LoadJson(line["分段信息"]);
            Assert.Equal(3, sections.lstFragmentationData.Count);
            Assert.Equal("主干路", sections.lstFragmentationData[0].RoadClass);
            Assert.Equal(4, sections.lstFragmentationData[2].CheDaoNum);
            Assert.Equal(40, sections.lstFragmentationData[2].StandardWidth);

            // Editing shows the stored type; 相交道路 uses its own panel.
            result = Run("BelroVik.Command.CmdSetRoandCenterLine", doc, group.Id.IntegerValue + "\n", f =>
            {
                // The stored type and the three stored sections are loaded when the form reopens.
                Assert.Equal("审查道路", TestHost.Find<System.Windows.Forms.ComboBox>(f, "cbLineType").SelectedItem);
                Assert.Equal(3, TestHost.Find<DataGridView>(f, "dgvSections").Rows.Count);
                Choose(f, "cbLineType", "相交道路");
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbRoadName").Text = "友谊路";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            line = Data(doc, group.Id.IntegerValue);
            Assert.Equal("相交道路", line["中心线类型"]);
            Assert.Equal("友谊路", line["道路名称"]);
            // 道路等级 was not set in this run; the test expects 快速路 to be stored for a 相交道路.
            Assert.Equal("快速路", line["道路等级"]);

            // 删除中心线数据
            result = Run("BelroVik.Command.CmdDeletCenterLineData", doc, group.Id.IntegerValue + "\n" + group.Id.IntegerValue + "\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The group is picked twice: the first pick deletes its data, and the second finds
            // none.
            Assert.Equal(new[] { "删除成功", "选中的中心线模型组没有定义数据！" }, messages);
            Assert.Null(Data(doc, group.Id.IntegerValue));
        }

        /// <summary>
        /// Both import runs must leave the document without a group. One has no base point; the
        /// other names an axis file that does not exist.
        /// </summary>
        [Fact]
        public void ImportWithoutBasePointOrAxisFileChangesNothing()
        {
            var doc = TestHost.Model(EmptyModel);
            List<string> messages;
            string output;
            // EmptyModel has no 坐标转换 value, so the import stops with Failed and one box, and the
            // variable is never set here.
            var result = Run("BelroVik.Command.CmsImportRoandCenterLine", doc, "", f => { }, out messages, out output);
            Assert.Equal(Result.Failed, result);
            Assert.Equal(new[] { "请先设置坐标转换的基准点" }, messages);

            doc = TestHost.Model(RoadModel);
            // The variable names a new path in the temp folder that is never written. The test
            // expects Succeeded, with no box and no group.
            Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            try
            {
                result = Run("BelroVik.Command.CmsImportRoandCenterLine", doc, "", f => { }, out messages, out output);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", null);
            }
            Assert.Equal(Result.Succeeded, result);
            Assert.Empty(messages);
            Assert.Empty(doc.Elements.OfType<Group>());
        }
    
        /// <summary>
        /// Wraps CmdCreateTag. The kind form gets the group and tag chosen; every later form must
        /// carry the title tag + "属性设置" before fill answers it.
        /// </summary>
        internal static Result CreateTag(Document doc, string input, string group, string tag, Action<Form> fill, out List<string> messages, out string output)
        {
            return Run("BelroVik.Command.CmdCreateTag", doc, input, f =>
            {
                if (f is Belrovik.UI.FormLayShenChaTag)
                {
                    Choose(f, "cbGroup", group);
                    TestHost.Find<ListBox>(f, "lbTags").SelectedItem = tag;
                    Ok(f);
                    return;
                }
                Assert.Equal(tag + "属性设置", f.Text);
                fill(f);
            }, out messages, out output);
        }

        /// <summary>
        /// Tags for a footbridge and an interchange take their names from the picked group or tag.
        /// An interchange tag cannot be filled in while project information has no interchange
        /// name.
        /// </summary>
        [Fact]
        public void StructureAndInterchangeTagsTakeTheirNamesFromThePickedGroupOrTag()
        {
            var doc = TestHost.Model(RoadPartsModel);
            List<string> messages;
            string output;
            // Defines group 21 as a footbridge structure with its own name, which the footbridge
            // tag below reads. This run's result is not checked.
            Run("BelroVik.Command.DefineRoadPropertyCmd", doc, "21\n\n", f =>
            {
                Choose(f, "cbDefineType", "构筑物");
                Choose(f, "cb结构类型", "人行天桥");
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tb构筑物名称").Text = "幸福人行天桥";
                Ok(f);
            }, out messages, out output);

            // 人行天桥梁底标高标记: only a group whose 构筑物名称 names a footbridge can be picked (13 is a line).
            string shownName = null;
            var result = CreateTag(doc, "13\n21\n40 40 0\n", "人行天桥", "人行天桥梁底标高标记", f =>
            {
                // The footbridge name box is filled from the picked group's 构筑物名称 before anything
                // is typed.
                shownName = TestHost.Find<System.Windows.Forms.TextBox>(f, "tb人行天桥名称").Text;
                Ok(f); // refused: no elevation
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tb高程").Text = "12.5";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("幸福人行天桥", shownName);
            // The one box is the refusal of the empty elevation; the accepted entry puts up none.
            Assert.Equal(new[] { "请输入高程(m)" }, messages);
            var data = Data(doc, Tag(doc, "人行天桥梁底标高标记").Id.IntegerValue);
            Assert.Equal("幸福人行天桥", data["人行天桥名称"]);
            Assert.Equal("12.5", data["高程"]);
            Assert.Equal("人行天桥梁底标高标记", data["审查标记类型"]);

            // Without interchange names in project information, 立交标记 cannot be filled in.
            result = CreateTag(doc, "60 60 0\n", "立交", "立交标记", f =>
            {
                // RoadPartsModel names no 立交名称 in project information, so Ok is refused, the form
                // stays visible, and Cancel closes it.
                Ok(f);
                Assert.True(f.Visible);
                TestHost.Find<Button>(f, "btnCancel").PerformClick();
            }, out messages, out output);
            Assert.Equal(new[] { "请输入立交名称" }, messages);

            // 立交标记, then its start tag, which reads the interchange and road from the picked tag.
            doc = TestHost.Model(RoadModel);
            // RoadModel names 幸福立交 in project information, so the interchange can now be chosen.
            result = CreateTag(doc, "60 60 0\n", "立交", "立交标记", f =>
            {
                Choose(f, "cb道路名称", "和平路");
                Choose(f, "cb立交名称", "幸福立交");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            var lijiao = Tag(doc, "立交标记");
            Assert.Equal("幸福立交", Data(doc, lijiao.Id.IntegerValue)["立交名称"]);

            // The input first picks the 立交标记 just created, then gives the point for the start tag.
            result = CreateTag(doc, lijiao.Id.IntegerValue + "\n70 60 0\n", "立交", "立交起点标记", f =>
            {
                // The interchange name is read from the picked tag and the box is read-only, so Ok
                // needs no other input.
                Assert.True(TestHost.Find<System.Windows.Forms.TextBox>(f, "tb立交名称").ReadOnly);
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            data = Data(doc, Tag(doc, "立交起点标记").Id.IntegerValue);
            Assert.Equal(lijiao.Id.IntegerValue.ToString(), data["立交标记ID"]);
            Assert.Equal("幸福立交", data["立交名称"]);
            // The road name also comes from the picked tag: 和平路, chosen when that tag was created.
            Assert.Equal("和平路", data["道路名称"]);
            Assert.Equal("立交起点标记", data["审查标记类型"]);
        }
    
        /// <summary>
        /// The tunnel property form writes the typed section size and its compartment data on the
        /// picked centre-line group.
        /// </summary>
        [Fact]
        public void TunnelPropertiesAreStoredOnThePickedTunnelGroups()
        {
            var doc = TestHost.Model(LineModel);
            List<string> messages;
            string output;
            Run("BelroVik.Command.DefineTunnelCenterLineCmd", doc, "10 11 12\n", f => { }, out messages, out output);
            var group = doc.Elements.OfType<Group>().Single();

            string panel = null;
            var result = Run("BelroVik.Command.DefineTunnelCenterLinePropertyCmd", doc, group.Id.IntegerValue + "\n\n", f =>
            {
                Assert.Equal("定义管廊属性", f.Text);
                // The panel's type name shows which property control the form uses for a tunnel.
                panel = TestHost.Find<Control>(f, "propertyUC").GetType().Name;
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbSectionSize").Text = "3000*2500";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("TunnelPropertyUC", panel);
            Assert.Equal(new[] { "定义完成" }, messages);
            var data = Data(doc, group.Id.IntegerValue);
            Assert.Equal("管廊属性", data["数据类型"]);
            Assert.Equal("3000*2500", data["断面尺寸"]);
            // Only the section size was typed; the test expects the compartment key to be written
            // anyway.
            Assert.True(data.ContainsKey("舱室数据"));
        }

        /// <summary>The model with more elements added to its Elements.</summary>
        static string With(string model, string elements)
        {
            // Cuts the model at its last ']', the end of the Elements array, and closes it again
            // after the new entries. For example, a model ending "[ A ] }" with elements B becomes
            // "[ A , B ] }". elements must be one or more complete entries with no trailing comma.
            return model.Substring(0, model.LastIndexOf(']')) + ", " + elements + " ] }";
        }

        const string RainNode = @"{ ""Class"": ""Family"", ""Id"": 40, ""Name"": ""检查井"", ""Category"": ""OST_PipeAccessory"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 41, ""Name"": ""1000"", ""FamilyId"": 40, ""Category"": ""OST_PipeAccessory"", ""IsActive"": true },
  { ""Class"": ""FamilyInstance"", ""Id"": 42, ""TypeId"": 41, ""Category"": ""OST_PipeAccessory"", ""LevelId"": 1, ""Location"": { ""Point"": [100, 0, -6.5] },
    ""Parameters"": { ""系统类型"": ""雨水-检查井"", ""直径"": 3.28 } }";

        /// <summary>Runs CmdStatistics: returns what 导出统计项 threw (null if nothing) and the 报建事项 shown.</summary>
        static Exception Statistics(Document doc, out string bjsx)
        {
            List<string> messages;
            string output, shown = null;
            Exception thrown = null;
            var result = Run("BelroVik.Command.CmdStatistics", doc, "", f =>
            {
                shown = TestHost.Find<System.Windows.Forms.TextBox>(f, "txtBjsx").Text;
                // Record.Exception catches anything the export click throws, so the caller can
                // assert it is null. The form is then closed so the command can return.
                thrown = Record.Exception(() => TestHost.Find<Button>(f, "btnExport").PerformClick());
                f.Close();
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            bjsx = shown;
            return thrown;
        }

        /// <summary>
        /// A node pick refuses pipes. The node type is stored, then retyped through 查看修改属性, and
        /// statistics are run on the result.
        /// </summary>
        [Fact]
        public void DefineNoteStoresTheNodeTypeAndStatisticsCountNodes()
        {
            var doc = TestHost.Model(With(PipeModel, RainNode));
            List<string> messages;
            string output, title = null, bjsx;
            // Pipe 20 is not a node and cannot be picked; node 42 is.
            var result = Run("BelroVik.Command.DefineNoteCmd", doc, "20\n42\n\n", f =>
            {
                title = f.Text;
                Choose(f, "cmbNodeType", "雨水口");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // Pipe 20 is refused in the host output, not with a box, and picking goes on to node
            // 42.
            Assert.Contains("Element 20 cannot be picked here", output);
            Assert.Equal("定义节点属性", title);
            Assert.Equal(new[] { "定义完成" }, messages);
            Assert.Equal("雨水口", Data(doc, 42)["节点类型"]);
            Assert.Equal("节点属性", Data(doc, 42)["数据类型"]);

            // 查看修改属性 retypes the stored node to a type whose fields it does not hold.
            result = Run("BelroVik.Command.ShowSystemInfoCmd", doc, "42\n\n", f =>
            {
                // The node is retyped to 管道交叉井, whose fields the stored 雨水口 data does not have.
                Choose(f, "cmbNodeType", "管道交叉井");
                // 断面高度 is typed key by key, through a value below one.
                var tb2 = TestHost.Find<System.Windows.Forms.TextBox>(f, "tb2");
                // WndProc is protected on Control, so it is reached by reflection. Sending WM_CHAR
                // for '0', '.' and '5' runs the box's key handling as typing would, passing
                // through "0" and "0." on the way, which setting Text would skip.
                var wndProc = typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                foreach (char c in "0.5")
                    wndProc.Invoke(tb2, new object[] { Message.Create(tb2.Handle, 0x0102 /* WM_CHAR */, (IntPtr)c, IntPtr.Zero) });
                // tb3 is set directly through Text, without the key handling.
                TestHost.Find<Control>(f, "tb3").Text = "1.5";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal("管道交叉井", Data(doc, 42)["节点类型"]);
            // The typed value is stored as typed, "0.5".
            Assert.Equal("0.5", Data(doc, 42)["断面高度"]);

            // This model has no ProjectInfo entry, so the statistics form shows an empty 报建事项, and
            // the export click must not throw.
            Assert.Null(Statistics(doc, out bjsx));
            Assert.Equal("", bjsx);
        }

        /// <summary>
        /// The command opens no form for answer; its one box is the done message.
        /// </summary>
        [Fact]
        public void CmdTestChooseLineRunsItsProgressFormAndReportsDone()
        {
            var doc = TestHost.Model(EmptyModel);
            List<string> messages;
            string output;
            var result = Run("BelroVik.Command.CmdTestChooseLine", doc, "", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.Equal(new[] { "导出完成" }, messages);
            // Application.OpenForms lists the forms still open, so this checks that the progress
            // form was closed by the time the command returned.
            Assert.Empty(Application.OpenForms.OfType<BelroVik.Command.TestExportForm>());
        }

        /// <summary>
        /// End marks stored before the property panel is used must survive both defining and
        /// editing, and must go only when cancelled.
        /// </summary>
        [Fact]
        public void EndMarksSurviveRedefiningAndEditingThePipesUntilCancelled()
        {
            var doc = TestHost.Model(PipeModel);
            List<string> messages;
            string output;
            // The upstream end of 20 and the downstream end of 21 are marked first, with the same
            // picks as in the upstream test. The redefinition below must keep them.
            Run("BelroVik.Command.DefineUpstreamPipingCmd", doc, "20 2 0 -6\n\n", f => { }, out messages, out output);
            Run("BelroVik.Command.DefineDownstreamPipingCmd", doc, "21 195 0 -7\n\n", f => { }, out messages, out output);
            var result = Run("BelroVik.Command.DefinePipeSystemCmd", doc, "20 21\n\n", f =>
            {
                Choose(f, "cmbPipeCategory", "一般管道");
                Choose(f, "cmbPipeLocation", "机动车道");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The panel wrote its fields beside the end keys instead of replacing the stored data.
            Assert.Equal("0", Data(doc, 20)["上游管道端点"]);
            Assert.Equal("1", Data(doc, 21)["下游管道端点"]);
            Assert.Equal("机动车道", Data(doc, 21)["管道位置"]);

            result = Run("BelroVik.Command.ShowSystemInfoCmd", doc, "21\n\n", f =>
            {
                Choose(f, "cmbPipeLocation", "非机动车道(含人行道)");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // Editing through 查看修改属性 keeps the end mark as well.
            Assert.Equal("1", Data(doc, 21)["下游管道端点"]);
            Assert.Equal("非机动车道(含人行道)", Data(doc, 21)["管道位置"]);

            // Cancelling downstream refuses pipe 20, then unmarks 21; upstream unmarks 20; the panel's data stays.
            result = Run("BelroVik.Command.CancelDefineDownstreamPipingCmd", doc, "20\n21\n\n", f => { }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // Pipe 20 is upstream only, so the downstream cancel refuses it with a box before
            // unmarking 21.
            Assert.Equal(new[] { "该管道没有定义为下游管道，请重选选择！", "操作完成，可以在属性面板查看" }, messages);
            // This run's result is not checked; the assertions below show its effect on pipe 20.
            Run("BelroVik.Command.CancelDefineUpstreamPipingCmd", doc, "20\n\n", f => { }, out messages, out output);
            Assert.Equal("", doc.GetElement(new ElementId(21)).LookupParameter("下游管道").AsString());
            // The end keys go while the rest of the data stays, so Data is not null here and pipe
            // 20 still holds 管道属性.
            Assert.False(Data(doc, 21).ContainsKey("下游管道端点"));
            Assert.False(Data(doc, 20).ContainsKey("上游管道端点"));
            Assert.Equal("管道属性", Data(doc, 20)["数据类型"]);
        }

        /// <summary>
        /// The tunnel group's 数据类型 must stay 管廊属性 through editing and 查看修改属性. A 综合管廊 node must stay
        /// pickable for 设置管点属性 after the pipe command has run.
        /// </summary>
        [Fact]
        public void TunnelGroupKeepsItsDataTypeAndTunnelNodesStayPickableAfterDefiningPipes()
        {
            // Appends a ProjectInfo with 报建事项 综合管廊 and the RainNode entries with 系统类型 changed to
            // 综合管廊-投料口. The ", " at the end of the first piece separates it from RainNode.
            var doc = TestHost.Model(With(LineModel, @"{ ""Class"": ""ProjectInfo"", ""Id"": 3, ""Category"": ""OST_ProjectInformation"", ""Parameters"": { ""报建事项"": ""综合管廊"" } }, "
                + RainNode.Replace("雨水-检查井", "综合管廊-投料口")));
            List<string> messages;
            string output, shownSize = null;
            Run("BelroVik.Command.DefineTunnelCenterLineCmd", doc, "10 11 12\n", f => { }, out messages, out output);
            int group = doc.Elements.OfType<Group>().Single().Id.IntegerValue;
            // This run's result is not checked; the edit below shows that 3000*2500 was stored.
            Run("BelroVik.Command.DefineTunnelCenterLinePropertyCmd", doc, group + "\n\n", f =>
            {
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbSectionSize").Text = "3000*2500";
                Ok(f);
            }, out messages, out output);

            // 显示盾构管片属性 shows the stored size and writes the change.
            var result = Run("BelroVik.Command.EditTunnelCenterLinePropertyCmd", doc, group + "\n\n", f =>
            {
                shownSize = TestHost.Find<System.Windows.Forms.TextBox>(f, "tbSectionSize").Text;
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbSectionSize").Text = "3500*2800";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The edit form shows the size stored by the define run, then writes the new one
            // without changing 数据类型.
            Assert.Equal("3000*2500", shownSize);
            Assert.Equal("3500*2800", Data(doc, group)["断面尺寸"]);
            Assert.Equal("管廊属性", Data(doc, group)["数据类型"]);

            // 查看修改属性 on the group keeps 管廊属性, which the export looks for.
            result = Run("BelroVik.Command.ShowSystemInfoCmd", doc, group + "\n\n", f => Ok(f), out messages, out output);
            // Answered with a plain Ok. One 定义完成 box is expected, and both stored values stay as
            // they were.
            Assert.True(result == Result.Succeeded && messages.SequenceEqual(new[] { "定义完成" }), output + string.Join("\n", messages));
            Assert.Equal("管廊属性", Data(doc, group)["数据类型"]);
            Assert.Equal("3500*2800", Data(doc, group)["断面尺寸"]);

            // After 定义管道属性, a 综合管廊 node is still offered to 设置管点属性.
            Run("BelroVik.Command.DefinePipeSystemCmd", doc, "\n", f => { }, out messages, out output);
            // The single empty line ended the pipe pick above at once. Node 42 must still be
            // accepted here, with no refusal in the output.
            result = Run("BelroVik.Command.DefineNoteCmd", doc, "42\n\n", f =>
            {
                Choose(f, "cmbNodeType", "投料口");
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.DoesNotContain("cannot be picked", output);
            Assert.Equal("投料口", Data(doc, 42)["节点类型"]);
        }

        /// <summary>
        /// Statistics must show the permit's 报建事项 and export without throwing once a tag with data
        /// exists.
        /// </summary>
        [Fact]
        public void StatisticsRunOnARoadProjectWithReviewTags()
        {
            var doc = TestHost.Model(RoadModel);
            List<string> messages;
            string output, bjsx;
            var result = CreateTag(doc, "10 20 0\n", "交叉口", "交叉口标记", f =>
            {
                Choose(f, "cbRoadName", "和平路");
                Choose(f, "cbMarkType", "平A类");
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbCrossRoad").Text = "友谊路";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            Assert.NotNull(Data(doc, Tag(doc, "交叉口标记").Id.IntegerValue));

            Assert.Null(Statistics(doc, out bjsx));
            // The form shows 报建事项 from RoadModel's project information.
            Assert.Equal("城市道路", bjsx);
        }

        /// <summary>
        /// A culvert tag created on a culvert structure group must show its stored elevation when
        /// edited.
        /// </summary>
        [Fact]
        public void EditingACulvertElevationTagShowsTheStoredElevation()
        {
            var doc = TestHost.Model(RoadPartsModel);
            List<string> messages;
            string output, shown = null;
            // Defines group 21 as a culvert structure so the culvert tag below can pick it. This
            // run's result is not checked.
            Run("BelroVik.Command.DefineRoadPropertyCmd", doc, "21\n\n", f =>
            {
                Choose(f, "cbDefineType", "构筑物");
                Choose(f, "cb结构类型", "沿线机动车涵洞");
                Ok(f);
            }, out messages, out output);
            var result = CreateTag(doc, "21\n40 40 0\n", "涵洞", "涵洞净空标记", f =>
            {
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbElevation").Text = "4.5";
                Ok(f);
            }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            int tag = Tag(doc, "涵洞净空标记").Id.IntegerValue;
            Assert.Equal("4.5", Data(doc, tag)["高程"]);

            // CmdEditTag opens the culvert tag's form; the stored 4.5 must be shown, and Cancel
            // then closes the form without writing.
            result = Run("BelroVik.Command.CmdEditTag", doc, tag + "\n", f =>
            {
                shown = TestHost.Find<System.Windows.Forms.TextBox>(f, "tbElevation").Text;
                TestHost.Find<Button>(f, "btnCancel").PerformClick();
            }, out messages, out output);
            Assert.Equal("4.5", shown);
        }
    }
}
