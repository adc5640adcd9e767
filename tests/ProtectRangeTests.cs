/*
 * Exercises the protection-range commands on a two-level model with sprinklers, a fire alarm
 * device and a piece of mechanical equipment, each carrying a radius parameter. Each draw command
 * puts a circle round each matching device and stores the circle's id on that device, prefixed
 * with '@', in extensible storage. CircleOf follows the stored id back to the circle, so drawing,
 * clearing, redrawing and reopening can be checked device by device. RunAuto and RunClear confirm
 * the forms, and Reopen saves the model and loads it again between steps.
 */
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
        /// <summary>
        /// Level 1 holds sprinklers 10 and 11, alarm 12 and equipment 13, all shown in plan view 2;
        /// sprinkler 22 sits on level 20, shown only in plan 21, and view 6 is a 3D view for the
        /// non-plan case.
        /// </summary>
        const string Model = @"{ ""Title"": ""t"", ""ActiveViewId"": 2, ""Elements"": [
  { ""Class"": ""Level"", ""Id"": 1, ""Name"": ""1F"", ""Elevation"": 0.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 2, ""Name"": ""1F 给排水"", ""ViewType"": 1, ""LevelId"": 1, ""TypeId"": 5, ""Parameters"": { ""视图分类-父"": ""给排水"", ""视图分类-子"": ""平面"" } },
  { ""Class"": ""Level"", ""Id"": 20, ""Name"": ""2F"", ""Elevation"": 12.0, ""Category"": ""OST_Levels"" },
  { ""Class"": ""ViewPlan"", ""Id"": 21, ""Name"": ""2F 给排水"", ""ViewType"": 1, ""LevelId"": 20, ""TypeId"": 5, ""Parameters"": { ""视图分类-父"": ""给排水"", ""视图分类-子"": ""平面"" } },
  { ""Class"": ""ViewFamilyType"", ""Id"": 5, ""Name"": ""楼层平面"", ""ViewFamily"": ""FloorPlan"" },
  { ""Class"": ""View3D"", ""Id"": 6, ""Name"": ""{三维}"", ""ViewType"": 4, ""TypeId"": 7 },
  { ""Class"": ""ViewFamilyType"", ""Id"": 7, ""Name"": ""三维视图"", ""ViewFamily"": ""ThreeDimensional"" },
  { ""Class"": ""Family"", ""Id"": 3, ""Name"": ""喷头"", ""Category"": ""OST_Sprinklers"" },
  { ""Class"": ""FamilySymbol"", ""Id"": 4, ""Name"": ""K80"", ""FamilyId"": 3, ""Category"": ""OST_Sprinklers"", ""IsActive"": true },
  { ""Class"": ""FamilyInstance"", ""Id"": 10, ""TypeId"": 4, ""Category"": ""OST_Sprinklers"", ""LevelId"": 1, ""Location"": { ""Point"": [0, 0, 9] }, ""Parameters"": { ""喷淋半径"": 6.0 } },
  { ""Class"": ""FamilyInstance"", ""Id"": 11, ""TypeId"": 4, ""Category"": ""OST_Sprinklers"", ""LevelId"": 1, ""Location"": { ""Point"": [20, 0, 9] }, ""Parameters"": { ""喷淋半径"": 7.0 } },
  { ""Class"": ""FamilyInstance"", ""Id"": 12, ""TypeId"": 4, ""Category"": ""OST_FireAlarmDevices"", ""LevelId"": 1, ""Location"": { ""Point"": [40, 0, 9] }, ""Parameters"": { ""保护半径"": 5.0 } },
  { ""Class"": ""FamilyInstance"", ""Id"": 13, ""TypeId"": 4, ""Category"": ""OST_MechanicalEquipment"", ""LevelId"": 1, ""Location"": { ""Point"": [60, 0, 9] }, ""Parameters"": { ""保护半径"": 4.0 } },
  { ""Class"": ""FamilyInstance"", ""Id"": 22, ""TypeId"": 4, ""Category"": ""OST_Sprinklers"", ""LevelId"": 20, ""Location"": { ""Point"": [0, 0, 21] }, ""Parameters"": { ""喷淋半径"": 8.0 } }
] }";

        /// <summary>
        /// Picks a draw mode by the radio button's name, confirms the form, and fails the test
        /// unless the command succeeds.
        /// </summary>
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
            // The schema is found by its fixed GUID; the field read is a string holding '@'
            // followed by the circle's element id.
            var schema = Schema.Lookup(new System.Guid("C0C7C53C-8A31-4562-88A0-293290913CA8"));
            return device.GetEntity(schema).Get<string>("RecordTagElems");
        }

        /// <summary>The circle whose id device <paramref name="id"/> stores: (its radius, its view), or null when it is gone.</summary>
        static (double, int)? CircleOf(Document doc, int id)
        {
            // Strips the '@', parses the id and looks it up; once the circle is deleted the lookup
            // yields no DetailCurve, the cast gives null and the method returns null.
            var circle = doc.GetElement(new ElementId(int.Parse(StoredIds(doc.GetElement(new ElementId(id))).TrimStart('@')))) as DetailCurve;
            // Radius is rounded to three decimals so converted lengths compare exactly, e.g. 5 m
            // is 16.4041994 ft and becomes 16.404.
            return circle == null ? null : ((double, int)?)(System.Math.Round(((Arc)circle.GeometryCurve).Radius, 3), circle.OwnerViewId.IntegerValue);
        }

        static Document Reopen(Document doc)
        {
            // Ids used after this come from the saved and reopened file, which the id-reuse test
            // depends on.
            doc.Save();
            return new Autodesk.Revit.ApplicationServices.Application().OpenDocumentFile(doc.PathName);
        }

        static void RunClear(Document doc, string command)
        {
            string output;
            // The GPS clear's form has sprinklers ticked and equipment not; the DQ clear shows none.
            var result = TestHost.Run(command, doc, "", f => TestHost.Find<Button>(f, "btnOk").PerformClick(), out output);
            Assert.True(result == Result.Succeeded, output);
        }

        [Fact]
        public void GpsRangeDrawsCirclesInActiveViewStoresTheirIdsAndRedrawsOnSecondRun()
        {
            var doc = TestHost.Model(Model);
            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");

            var first = doc.Elements.OfType<DetailCurve>().ToList();
            // Three circles: sprinklers 10 and 11 and equipment 13 on level 1; sprinkler 22
            // belongs to the other plan and alarm 12 to the other command.
            Assert.Equal(3, first.Count);
            var arc = (Arc)first.Single(c => ((Arc)c.GeometryCurve).Center.IsAlmostEqualTo(new XYZ(0, 0, 9))).GeometryCurve;
            Assert.Equal(6.0, arc.Radius, 6);
            // Radius 6.0 is sprinkler 10's parameter used as feet unchanged, so this equality
            // picks out its circle.
            var sprinklerCircle = first.Single(c => ((Arc)c.GeometryCurve).Radius == 6.0);
            Assert.Equal(2, sprinklerCircle.OwnerViewId.IntegerValue);
            Assert.Equal("Hy_SprinklersProtectRangeLineStyle", sprinklerCircle.LineStyle.Name);
            // The device stores its own circle's id with the '@' prefix.
            Assert.Equal("@" + sprinklerCircle.Id, StoredIds(doc.GetElement(new ElementId(10))));

            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");
            var second = doc.Elements.OfType<DetailCurve>().ToList();
            // A second run replaces rather than adds: still three circles, none sharing an id with
            // the first set.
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
            // The alarm's radius of 5 is read as metres and drawn in feet: 5 × 3.28084 ≈ 16.404.
            Assert.Equal(5.0 * 3.2808398950131235, ((Arc)circle.GeometryCurve).Radius, 6);
            Assert.Equal("Hy_FireAlarmDevicesProtectRangeLineStyle", circle.LineStyle.Name);
            Assert.Equal("@" + circle.Id, StoredIds(doc.GetElement(new ElementId(12))));
        }

        [Fact]
        public void RangeInNonPlanViewAsksForAPlanAndStopsWhenRefused()
        {
            // Same model, but with 3D view 6 active.
            var doc = TestHost.Model(Model.Replace("\"ActiveViewId\": 2", "\"ActiveViewId\": 6"));
            string output;
            // Cancelling the prompt for a plan view ends the command as Cancelled and draws
            // nothing.
            var refused = TestHost.Run("WelviVio.MEP.HyGPSRangeCheck", doc, "", f => TestHost.Find<Button>(f, "btnCancel").PerformClick(), out output);
            Assert.Equal(Result.Cancelled, refused);
            Assert.Empty(doc.Elements.OfType<DetailCurve>());

            var result = TestHost.Run("WelviVio.MEP.HyGPSRangeCheck", doc, "", f =>
            {
                // This run shows two forms, told apart by type: first the view picker, then the
                // usual mode form.
                if (f is WelviVio.Revit.ViewFormSelect)
                {
                    // Only the two floor plans are offered; confirming is expected to make plan 2
                    // active, as asserted below.
                    Assert.Equal(2, TestHost.Find<ListBox>(f, "lbViews").Items.Count);
                    TestHost.Find<Button>(f, "btnOk").PerformClick();
                    return;
                }
                TestHost.Find<RadioButton>(f, "rbtnActiveViewAutoAdd").Checked = true;
                TestHost.Find<Button>(f, "btnOk").PerformClick();
            }, out output);
            Assert.True(result == Result.Succeeded, output);
            Assert.Equal(2, doc.ActiveView.Id.IntegerValue);
            // All three circles land in the plan that was switched to.
            Assert.Equal(new[] { 2, 2, 2 }, doc.Elements.OfType<DetailCurve>().Select(c => c.OwnerViewId.IntegerValue));
        }

        [Fact]
        public void EachRangeCommandDrawsAndClearsOnlyTheDevicesOfItsDiscipline()
        {
            var doc = TestHost.Model(Model);
            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");
            RunAuto(doc, "WelviVio.MEP.HyDQRangeCheck", "rbtnActiveViewAutoAdd");

            // GPS: sprinklers and equipment, radius in feet; DQ: the alarm, radius in metres; the 2F sprinkler is not in view 2.
            Assert.Equal((6.0, 2), CircleOf(doc, 10));
            Assert.Equal((7.0, 2), CircleOf(doc, 11));
            Assert.Equal((4.0, 2), CircleOf(doc, 13));
            Assert.Equal((16.404, 2), CircleOf(doc, 12));
            // Four in all: one per level-1 device in view 2, with the level-20 sprinkler left out.
            Assert.Equal(4, doc.Elements.OfType<DetailCurve>().Count());

            // The GPS clear removes only the sprinkler circles; equipment 13 stays because it is
            // unticked on the clear form, and alarm 12 belongs to the other command.
            RunClear(doc, "WelviVio.MEP.HyGPSClearRangeCheck");
            Assert.Null(CircleOf(doc, 10));
            Assert.NotNull(CircleOf(doc, 12));
            Assert.NotNull(CircleOf(doc, 13));
            RunClear(doc, "WelviVio.MEP.HyDQClearRangeCheck");
            // The DQ clear then removes the alarm's circle, leaving equipment 13's as the only
            // one.
            Assert.Null(CircleOf(doc, 12));
            Assert.Single(doc.Elements.OfType<DetailCurve>());
            Assert.Equal((4.0, 2), CircleOf(doc, 13));
        }

        [Fact]
        public void WholeModelDrawsEachDeviceInThePlanOfItsLevel()
        {
            var doc = TestHost.Model(Model);
            // All-model mode draws for every level, not just the active view.
            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnAllModelAutoAdd");

            Assert.Equal((6.0, 2), CircleOf(doc, 10));
            // Sprinkler 22 is drawn in plan 21, the plan of its level 20, with its 8 ft radius.
            Assert.Equal((8.0, 21), CircleOf(doc, 22));
            // Four circles again, the three in view 2 plus sprinkler 22's, and the active view
            // stays as it was.
            Assert.Equal(4, doc.Elements.OfType<DetailCurve>().Count());
            Assert.Equal(2, doc.ActiveView.Id.IntegerValue);
        }

        [Fact]
        public void AClearedCirclesIdIsNotGivenToANewCircleAfterReopening()
        {
            var doc = TestHost.Model(Model);
            // The second run's alarm circle is the newest element of the model.
            RunAuto(doc, "WelviVio.MEP.HyDQRangeCheck", "rbtnActiveViewAutoAdd");
            // The second run replaces the first circle, so the alarm's stored id points at the
            // newest element.
            RunAuto(doc, "WelviVio.MEP.HyDQRangeCheck", "rbtnActiveViewAutoAdd");
            doc = Reopen(doc);
            // Clearing deletes that newest circle, but the alarm keeps its id in storage.
            RunClear(doc, "WelviVio.MEP.HyDQClearRangeCheck");
            doc = Reopen(doc);
            // After reopening, this run makes three new circles; if one reused the cleared id, the
            // alarm's stored id would point at it.
            RunAuto(doc, "WelviVio.MEP.HyGPSRangeCheck", "rbtnActiveViewAutoAdd");
            doc = Reopen(doc);

            // The alarm still stores its cleared circle's id; clearing again leaves the sprinklers' circles.
            RunClear(doc, "WelviVio.MEP.HyDQClearRangeCheck");
            // Had an id been reused, the DQ clear would have deleted a sprinkler circle; all three
            // remain and sprinkler 10 still has its own.
            Assert.Equal((6.0, 2), CircleOf(doc, 10));
            Assert.Equal(3, doc.Elements.OfType<DetailCurve>().Count());
        }
    }
}
