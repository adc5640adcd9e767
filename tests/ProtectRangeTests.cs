using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Xunit;

namespace BelroVik.Tests
{
    public class ProtectRangeTests
    {
        const string Model = @"{ ""Title"": ""t"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F 给排水"", ""ViewType"": 1, ""LevelId"": 1, ""TypeId"": 5 },
  { ""Class"": ""ViewFamilyType"", ""Id"": 5, ""Name"": ""楼层平面"", ""ViewFamily"": ""FloorPlan"" },
  { ""Class"": ""View3D"", ""Id"": 6, ""Name"": ""{三维}"", ""ViewType"": 4, ""TypeId"": 7 },
  { ""Class"": ""ViewFamilyType"", ""Id"": 7, ""Name"": ""三维视图"", ""ViewFamily"": ""ThreeDimensional"" },
  { ""Class"": ""Family"", ""Id"": 3, ""Name"": ""喷头"", ""Category"": ""OST_Sprinklers"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 4, ""Name"": ""K80"", ""FamilyId"": 3, ""Category"": ""OST_Sprinklers"", ""IsActive"": true },
  { ""Class"": ""FamilyInstance"", ""Id"": 10, ""TypeId"": 4, ""Category"": ""OST_Sprinklers"", ""LevelId"": 1, ""Location"": { ""Point"": [0, 0, 9] }, ""Parameters"": { ""喷淋半径"": 6.0 } },
  { ""Class"": ""FamilyInstance"", ""Id"": 11, ""TypeId"": 4, ""Category"": ""OST_Sprinklers"", ""LevelId"": 1, ""Location"": { ""Point"": [20, 0, 9] }, ""Parameters"": { ""喷淋半径"": 7.0 } },
  { ""Class"": ""FamilyInstance"", ""Id"": 12, ""TypeId"": 4, ""Category"": ""OST_FireAlarmDevices"", ""LevelId"": 1, ""Location"": { ""Point"": [40, 0, 9] }, ""Parameters"": { ""保护半径"": 5.0 } }
] }";

        static Result RunAuto(Document doc, string command, string radio)
        {
            string output;
            var result = TestHost.Run(command, doc, "", f =>
            {
                TestHost.Find<RadioButton>(f, radio).Checked = true;
                TestHost.Find<Button>(f, "btnOk").PerformClick();
            }, out output);
            Assert.True(result == Result.Succeeded, output);
            return result;
        }

        static string StoredIds(Element device)
        {
            var schema = Schema.Lookup(new System.Guid("C0C7C53C-8A31-4562-88A0-293290913CA8"));
            return device.GetEntity(schema).Get<string>("RecordTagElems");
        }

        [Fact]
        public void GpsRangeDrawsCirclesInActiveViewStoresTheirIdsAndRedrawsOnSecondRun()
        {
            var doc = TestHost.Model(Model);
            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");

            var first = doc.Elements.OfType<DetailCurve>().ToList();
            Assert.Equal(3, first.Count);
            var arc = (Arc)first.Single(c => ((Arc)c.GeometryCurve).Center.IsAlmostEqualTo(new XYZ(0, 0, 9))).GeometryCurve;
            Assert.Equal(6.0, arc.Radius, 6);
            var sprinklerCircle = first.Single(c => ((Arc)c.GeometryCurve).Radius == 6.0);
            Assert.Equal(2, sprinklerCircle.OwnerViewId.IntegerValue);
            Assert.Equal("Hy_SprinklersProtectRangeLineStyle", sprinklerCircle.LineStyle.Name);
            Assert.Equal("@" + sprinklerCircle.Id, StoredIds(doc.GetElement(new ElementId(10))));

            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");
            var second = doc.Elements.OfType<DetailCurve>().ToList();
            Assert.Equal(3, second.Count);
            Assert.Empty(second.Select(c => c.Id).Intersect(first.Select(c => c.Id)));
        }

        [Fact]
        public void DqRangeTakesPickedFireAlarmDevicesWithRadiusInMetresUntilPickIsCancelled()
        {
            var doc = TestHost.Model(Model);
            string output;
            // The rectangle takes sprinkler 10 and alarm 12; the filter keeps the alarm. The empty line ends picking.
            var result = TestHost.Run("WelviVio.MEP.HyDQRangeCheck", doc, "10 12\n\n", f => TestHost.Find<Button>(f, "btnOk").PerformClick(), out output);

            Assert.True(result == Result.Succeeded, output);
            var circle = doc.Elements.OfType<DetailCurve>().Single();
            Assert.Equal(5.0 * 3.2808398950131235, ((Arc)circle.GeometryCurve).Radius, 6);
            Assert.Equal("Hy_FireAlarmDevicesProtectRangeLineStyle", circle.LineStyle.Name);
            Assert.Equal("@" + circle.Id, StoredIds(doc.GetElement(new ElementId(12))));
        }

        [Fact]
        public void RangeInNonPlanViewAsksForAPlanAndStopsWhenRefused()
        {
            var doc = TestHost.Model(Model.Replace("\"ActiveViewId\": 2", "\"ActiveViewId\": 6"));
            string output;
            var refused = TestHost.Run("WelviVio.MEP.HyGPSRangeCheck", doc, "", f => TestHost.Find<Button>(f, "btnCancel").PerformClick(), out output);
            Assert.Equal(Result.Cancelled, refused);
            Assert.Empty(doc.Elements.OfType<DetailCurve>());

            var result = TestHost.Run("WelviVio.MEP.HyGPSRangeCheck", doc, "", f =>
            {
                if (f is WelviVio.Revit.ViewFormSelect)
                {
                    Assert.Single(TestHost.Find<ListBox>(f, "lbViews").Items);
                    TestHost.Find<Button>(f, "btnOk").PerformClick();
                    return;
                }
                TestHost.Find<RadioButton>(f, "rbtnActiveViewAutoAdd").Checked = true;
                TestHost.Find<Button>(f, "btnOk").PerformClick();
            }, out output);
            Assert.True(result == Result.Succeeded, output);
            Assert.Equal(2, doc.ActiveView.Id.IntegerValue);
            Assert.Equal(new[] { 2, 2, 2 }, doc.Elements.OfType<DetailCurve>().Select(c => c.OwnerViewId.IntegerValue));
        }

        [Fact]
        public void ClearCommandsDeleteTheStoredCirclesOfTheirCategories()
        {
            var doc = TestHost.Model(Model);
            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");
            string output;

            // Sprinklers are ticked by default; equipment is left out.
            var result = TestHost.Run("WelviVio.MEP.HyGPSClearRangeCheck", doc, "", f => TestHost.Find<Button>(f, "btnOk").PerformClick(), out output);
            Assert.True(result == Result.Succeeded, output);
            var left = doc.Elements.OfType<DetailCurve>().Single();
            Assert.Equal("@" + left.Id, StoredIds(doc.GetElement(new ElementId(12))));

            result = TestHost.Run("WelviVio.MEP.HyDQClearRangeCheck", doc, "", f => f.Close(), out output);
            Assert.True(result == Result.Succeeded, output);
            Assert.Empty(doc.Elements.OfType<DetailCurve>());
        }
    }
}
