using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Belrovik.UI;
using Belrovik.UI.CheckUC;
using Belrovik.UI.Utils;
using Xunit;
using static BelroVik.Tests.BelroVikCommandTests;

namespace BelroVik.Tests
{
    /// <summary>BelroVik.Command.CmdRoadModelCheck on road projects set up by the BelroVik.Command commands.</summary>
    public class RoadModelCheckTests
    {
        // Two model groups (a plate and a structure) and, when asked, a radius dimension.
        static Document RoadProject(string bjsx, bool dimension = false)
        {
            // Two ModelLines sit in groups 21 and 23, which are the element ids the Define calls
            // pass later. Dimension type 40 is always present, but the arc dimension 42 is only
            // appended when dimension is true. The optional part therefore has to carry its own
            // leading comma, and the " ] }" suffix closes the array in both cases.
            var doc = TestHost.Model(@"{ ""Title"": ""road"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F"", ""ViewType"": 1, ""LevelId"": 1, ""SketchPlaneId"": 4 },
  { ""Class"": ""SketchPlane"", ""Id"": 4, ""Name"": ""1F"", ""Origin"": [0, 0, 0], ""Normal"": [0, 0, 1] },
  { ""Class"": ""ModelLine"", ""Id"": 12, ""Category"": ""OST_Lines"", ""GroupId"": 21, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 50, 0], ""End"": [100, 50, 0] } } },
  { ""Class"": ""ModelLine"", ""Id"": 13, ""Category"": ""OST_Lines"", ""GroupId"": 23, ""Location"": { ""Curve"": { ""Type"": ""Line"", ""Start"": [0, 80, 0], ""End"": [100, 80, 0] } } },
  { ""Class"": ""GroupType"", ""Id"": 20, ""Name"": ""板块-1"", ""Category"": ""OST_IOSModelGroups"" },
  { ""Class"": ""Group"", ""Id"": 21, ""TypeId"": 20, ""Category"": ""OST_IOSModelGroups"", ""MemberIds"": [12], ""Location"": { ""Point"": [50, 50, 0] } },
  { ""Class"": ""GroupType"", ""Id"": 22, ""Name"": ""构筑物-1"", ""Category"": ""OST_IOSModelGroups"" },
  { ""Class"": ""Group"", ""Id"": 23, ""TypeId"": 22, ""Category"": ""OST_IOSModelGroups"", ""MemberIds"": [13], ""Location"": { ""Point"": [50, 80, 0] } },
  { ""Class"": ""DimensionType"", ""Id"": 40, ""Name"": ""转角半径"", ""FamilyName"": ""半径尺寸标注样式"", ""StyleType"": ""Radial"", ""Category"": ""OST_Dimensions"" }" + (dimension ? @",
  { ""Class"": ""Dimension"", ""Id"": 42, ""TypeId"": 40, ""OwnerViewId"": 2, ""Category"": ""OST_Dimensions"",
    ""Curve"": { ""Type"": ""Arc"", ""Center"": [20, 30, 0], ""Radius"": 49.2, ""StartAngle"": 0, ""EndAngle"": 1.5707963, ""XAxis"": [1, 0, 0], ""YAxis"": [0, 1, 0] } }" : "") + " ] }");
            // The result of this run is discarded, so a failure here only surfaces through the
            // assertions that follow. The bjsx value chosen here is what the tests vary between
            // "城市道路", "铁路" and "公路".
            Run("BelroVik.Command.BaoJianSetting", doc, "", f => { Choose(f, "cbBjdl", "道路交通"); Choose(f, "cbBjsx", bjsx); Ok(f); }, out _, out _);
            var result = Run("BelroVik.Command.ProjectInfoSetting", doc, "", f =>
            {
                // Every listed box gets the same non-empty text, which is what lets the later
                // project information check find nothing missing.
                foreach (string box in new[] { "tbXmmc", "tbCaseId", "tbJsdw", "tbJgmc", "tbZzjg", "tbSjzz", "tbXmfzr", "tbZyzg" })
                    TestHost.Find<Control>(f, box).Text = "幸福路工程";
                TestHost.Find<Control>(f, "tbTel").Text = "13912345678";
                TestHost.Find<Control>(f, "tbEmail").Text = "zhang@example.cn";
                TestHost.Find<Control>(f, "tbRoadNames").Text = "和平路";
                // tbJsdz is a ComboBox despite its prefix. Setting SelectedItem only takes effect
                // if "建邺区" is already one of its items.
                TestHost.Find<System.Windows.Forms.ComboBox>(f, "tbJsdz").SelectedItem = "建邺区";
                Ok(f);
            }, out List<string> messages, out string output);
            // The failure message joins the command output with its messages, so a failing run
            // shows why it failed.
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            return doc;
        }

        /// <summary>
        /// Assigns a model definition to one group. The script given to Run is the group's element
        /// id followed by two empty lines.
        /// </summary>
        static void Define(Document doc, int group, string defineType, string combo, string kind)
        {
            var result = Run("BelroVik.Command.DefineRoadPropertyCmd", doc, group + "\n\n", f =>
            {
                Choose(f, "cbDefineType", defineType);
                // The road name must match the one typed into tbRoadNames in RoadProject, or it is
                // not among the choices.
                Choose(f, "cb道路名称", "和平路");
                Choose(f, combo, kind);
                Ok(f);
            }, out List<string> messages, out string output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
        }

        /// <summary>
        /// Places an intersection tag at the "x y z" point and returns its id. It takes the highest
        /// id among instances named "交叉口标记", which is the newly placed tag only as long as new
        /// elements get larger ids than earlier ones.
        /// </summary>
        static int Intersection(Document doc, string point)
        {
            var result = CreateTag(doc, point + "\n", "交叉口", "交叉口标记", f =>
            {
                Choose(f, "cbRoadName", "和平路");
                Choose(f, "cbMarkType", "平A类");
                // This crossing road name reappears in the expected 1058 message "和平路与友谊路…".
                TestHost.Find<System.Windows.Forms.TextBox>(f, "tbCrossRoad").Text = "友谊路";
                Ok(f);
            }, out List<string> messages, out string output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            return doc.Elements.OfType<FamilyInstance>().Where(i => i.Name == "交叉口标记").Max(i => i.Id.IntegerValue);
        }

        /// <summary>Runs CmdRoadModelCheck with the named check types ticked; returns the report rows of those types.</summary>
        static List<string> Check(Document doc, params string[] types)
        {
            var result = Run("BelroVik.Command.CmdRoadModelCheck", doc, "", f =>
            {
                // Items whose Text matches none of the given types stay unticked, and unknown type
                // names are silently ignored.
                var tree = TestHost.Find<MyTreeListView>(f, "trlistFile");
                foreach (var item in tree.Items.Where(i => types.Contains(i.Text)))
                    item.Checked = true;
                // The form's own checks must report nothing before it is closed, which is what
                // lets the command run to completion.
                Assert.Empty(ModelQCTests.Check((FormModelQC)f));
                f.Close();
            }, out List<string> messages, out string output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // Rows come back sorted by CheckType, CheckSubType and then insertion order, which is
            // the order the expected arrays are written in.
            DataTable rows = ReportDataSqliteDbManage.ActiveReportDatabase("").ExecuteQuery(
                "select CheckType, CheckSubType, ElemID, WarningName, WarningDescription, SpecialWarningName, Axis, DocPathName from ErrorOutput order by CheckType, CheckSubType, rowid");
            // Column 7 limits the rows to this document's path and is then dropped. For example,
            // CheckType 1055, subtype 1, element 7, an empty WarningName, a description, "正确" and
            // an empty Axis become "1055|1|7||description|正确|".
            return rows.Rows.Cast<DataRow>().Where(r => (string)r[7] == doc.PathName).Select(r => string.Join("|", r.ItemArray.Take(7))).ToList();
        }

        [Fact]
        public void RoadModelCheckWritesARowPerFaultyItem()
        {
            // The radius dimension is requested here because CmdSetRadiusTag later selects element
            // 42.
            var doc = RoadProject("城市道路", true);
            List<string> messages;
            string output;
            // Neither the result nor the output is checked, and messages and output are
            // overwritten by the next run.
            Run("BelroVik.Command.CmdCoordinateConversion", doc, "", f =>
            {
                TestHost.Find<Control>(f, "tbX").Text = "500000";
                TestHost.Find<Control>(f, "tbY").Text = "3500000";
                TestHost.Find<Control>(f, "tbZ").Text = "0";
                Ok(f);
            }, out messages, out output);
            // Two centre lines (the axis file twice over): one gets its data, one is left without.
            string axisFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // Replace finds the closing "} ] } ]" and splices in AxisJson minus its first
            // character. If AxisJson is "[ A } ] } ]", the file becomes "[ A } ] }, A } ] } ]",
            // which is one array with two entries.
            File.WriteAllText(axisFile, AxisJson.Replace("} ] } ]", "} ] }, " + AxisJson.Substring(1)));
            // The variable is set only around the import run and is cleared in finally even if Run
            // throws, so later runs in the process do not see the temporary file.
            Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", axisFile);
            try { Run("BelroVik.Command.CmsImportRoandCenterLine", doc, "", f => { }, out messages, out output); }
            finally { Environment.SetEnvironmentVariable("HYIMPORTAXIS_FILE", null); }
            var lines = doc.Elements.OfType<Group>().Where(g => g.Name.StartsWith("道路中心线")).Select(g => g.Id.IntegerValue).ToList();
            Assert.Equal(2, lines.Count);
            // Only the first centre line is given data, which is why the second one is expected to
            // produce the "没有定义数据" row.
            Run("BelroVik.Command.CmdSetRoandCenterLine", doc, lines[0] + "\n", f =>
            {
                Choose(f, "cbLineType", "相交道路");
                TestHost.Find<Control>(f, "tbRoadName").Text = "友谊路";
                Ok(f);
            }, out messages, out output);
            Define(doc, 21, "道路板块", "cb板块类型", "人行道");
            Define(doc, 23, "构筑物", "cb结构类型", "人行天桥");
            // The script selects structure group 23 and then gives the point 40 40 0.
            var result = CreateTag(doc, "23\n40 40 0\n", "人行天桥", "人行天桥标记", f => { Choose(f, "cb道路名称", "和平路"); Ok(f); }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            int bridge = Tag(doc, "人行天桥标记").Id.IntegerValue;
            // Both tags are placed, but only good receives a radius tag, so only bad gets a 1058
            // row.
            int good = Intersection(doc, "10 20 0"), bad = Intersection(doc, "90 20 0");
            // The script selects dimension 42 and then the good tag.
            result = Run("BelroVik.Command.CmdSetRadiusTag", doc, "42\n" + good + "\n", f => { Choose(f, "cb道路名称", "和平路"); Ok(f); }, out messages, out output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));

            // Project information is complete: no 1050 row, and one line in the sub-item log. The count rows
            // (tag name, count) are left out here.
            string log = Path.Combine(Path.GetTempPath(), "SubItemLog.dat");
            // File.Delete does not throw when the file is absent. Clearing the file means the
            // Single assertion only counts lines written by this check.
            File.Delete(log);
            // Index 3 of the joined row is WarningName.
            var rows = Check(doc, "项目信息检查", "道路中心线检查", "模型定义统计检查", "审查标记", "转角红线半径标注").Where(r => r.Split('|')[3] == "");
            Assert.Single(File.ReadAllLines(log), l => l.StartsWith("项目信息检查"));
            Assert.Equal(new[]
            {
                $"1055|1|{lines[0]}|||正确|",
                $"1055|1|{lines[1]}||道路中心线没有定义数据|错误|",
                "1056|1|21||模型属性已定义|人行道|",
                "1056|2|23||模型属性已定义|人行天桥|",
                $"1057|1|{good}||交叉口标记属性已定义|正确|",
                $"1057|1|{bad}||交叉口标记属性已定义|正确|",
                $"1057|1|{bridge}||人行天桥标记属性已定义|正确|",
                $"1057|1|{bridge}||人行天桥缺少：人行天桥梁底标高标记|错误|",
                $"1058|1|{bad}||和平路与友谊路的交叉口没有设置转弯红线半径标注|错误|",
            }, rows);
        }

        [Fact]
        public void ReviewTagsCountStructuresCheckRailwayTagsAndAddNoEmptyRows()
        {
            // A footbridge without its tag: counted as one; the other structure kinds agree (none) and give no row.
            var doc = RoadProject("城市道路");
            Define(doc, 23, "构筑物", "cb结构类型", "人行天桥");
            // Only error rows are compared, so rows marked "正确" do not affect this assertion.
            Assert.Equal(new[] { "1057|1|-1||人行天桥标记个数与项目中人行天桥模型数量(1个)不一致|错误|" },
                Check(doc, "审查标记").Where(r => r.Contains("错误")));

            // A fresh project is needed because the bjsx setting differs, and doc now refers to
            // the railway model.
            doc = RoadProject("铁路");
            var result = CreateTag(doc, "10 20 0\n", "道路", "铁路穿越标记", f =>
            {
                TestHost.Find<Control>(f, "tbThroughWay").Text = "下穿";
                Ok(f);
            }, out List<string> messages, out string output);
            Assert.True(result == Result.Succeeded, output + string.Join("\n", messages));
            // The whole result must equal this single row, so any extra empty or count row for the
            // absent tag kinds would fail the test.
            Assert.Equal(new[] { $"1057|1|{Tag(doc, "铁路穿越标记").Id.IntegerValue}||铁路穿越标记属性已定义|正确|" }, Check(doc, "审查标记"));
        }

        [Fact]
        public void HighwayStructuresAreListed()
        {
            // The highway setting makes "硬路肩" and "沿线桥梁" available as plate and structure kinds.
            var doc = RoadProject("公路");
            Define(doc, 21, "道路板块", "cb板块类型", "硬路肩");
            Define(doc, 23, "构筑物", "cb结构类型", "沿线桥梁");
            Assert.Equal(new[] { "1056|1|21||模型属性已定义|硬路肩|", "1056|2|23||模型属性已定义|沿线桥梁|" }, Check(doc, "模型定义统计检查"));
        }

        [Fact]
        public void IntersectionsWithoutRadiusAreReportedWhenTheModelHasNoDimension()
        {
            // No dimension is created, so no intersection can have a radius tag.
            var doc = RoadProject("城市道路");
            int tag = Intersection(doc, "10 20 0");
            Assert.Equal(new[] { $"1058|1|{tag}||和平路与友谊路的交叉口没有设置转弯红线半径标注|错误|" }, Check(doc, "转角红线半径标注"));
        }
    }
}
