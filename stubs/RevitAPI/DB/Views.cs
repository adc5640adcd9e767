// Stand-in for Revit's API (RevitAPI.dll): view kinds (plan, 3D, drafting), view family types, view ranges and a view's own graphics.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid = 101, ThreeDimensional, Walkthrough, ImageView, CostReport, LoadsReport, PressureLossReport, Legend, PanelSchedule,
        GraphicalColumnSchedule, StructuralPlan, FloorPlan, CeilingPlan, AreaPlan, Schedule, Section, Elevation, Detail, Drafting, Sheet,
    }

    public enum ViewPlanType { FloorPlan = 1 }
    public enum ViewDiscipline { Architectural = 1, Structural = 2, Mechanical = 4, Electrical = 8, Plumbing = 16, Coordination = 4095 }
    public enum DisplayStyle { Undefined = -1, Wireframe = 1, HLR = 2, Shading = 3, ShadingWithEdges = 4, Rendering = 5, Realistic = 6, FlatColors = 7, RealisticWithEdges = 8 }
    public enum PlanViewPlane { TopClipPlane = 0, CutPlane = 1, BottomClipPlane = 2, UnderlayBottom = 3, ViewDepthPlane = 4 }

    /// <summary>The kind of view its views are; in the model file {"Class": "ViewFamilyType", "Name", "ViewFamily": "FloorPlan"}.</summary>
    public class ViewFamilyType : ElementType
    {
        [JsonProperty("ViewFamily"), JsonConverter(typeof(StringEnumConverter))]
        internal ViewFamily ViewFamilyValue { get; set; } = ViewFamily.FloorPlan;

        public ViewFamily ViewFamily { get { return ViewFamilyValue; } }

        internal ViewType ViewTypeOfViews
        {
            get
            {
                switch (ViewFamilyValue)
                {
                    case ViewFamily.FloorPlan: return ViewType.FloorPlan;
                    case ViewFamily.CeilingPlan: return ViewType.CeilingPlan;
                    case ViewFamily.StructuralPlan: return ViewType.EngineeringPlan;
                    case ViewFamily.AreaPlan: return ViewType.AreaPlan;
                    case ViewFamily.ThreeDimensional: return ViewType.ThreeD;
                    case ViewFamily.Drafting: return ViewType.DraftingView;
                    case ViewFamily.Section: return ViewType.Section;
                    case ViewFamily.Elevation: return ViewType.Elevation;
                    case ViewFamily.Detail: return ViewType.Detail;
                    case ViewFamily.Legend: return ViewType.Legend;
                    case ViewFamily.Sheet: return ViewType.DrawingSheet;
                    case ViewFamily.Schedule: return ViewType.Schedule;
                    case ViewFamily.Walkthrough: return ViewType.Walkthrough;
                    default: return ViewType.Undefined;
                }
            }
        }

        /// <summary>The type as a view-creating call needs it: an element of the document of the family wanted.</summary>
        internal static ViewFamilyType Check(Document document, ElementId viewFamilyTypeId, params ViewFamily[] families)
        {
            if (viewFamilyTypeId == null) throw new ArgumentNullException("viewFamilyTypeId");
            var type = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            if (type == null || !families.Contains(type.ViewFamily))
                throw new Autodesk.Revit.Exceptions.ArgumentException("viewFamilyTypeId is not a view family type of " + string.Join("/", families) + ".");
            document.CheckModifiable();
            return type;
        }
    }

    public partial class View
    {
        internal View() { CategoryName = BuiltInCategory.OST_Views.ToString(); }

        [JsonProperty("Discipline"), JsonConverter(typeof(StringEnumConverter))]
        internal ViewDiscipline DisciplineValue { get; set; } = ViewDiscipline.Coordination;

        [JsonProperty("DisplayStyle"), JsonConverter(typeof(StringEnumConverter))]
        internal DisplayStyle DisplayStyleValue { get; set; } = DisplayStyle.HLR;

        [JsonProperty("HiddenCategories")]
        internal List<int> HiddenCategoryIds { get; set; } = new List<int>();

        [JsonProperty("Overrides")]
        internal Dictionary<int, OverrideGraphicSettings> ElementOverrides { get; set; } = new Dictionary<int, OverrideGraphicSettings>();

        [JsonProperty("SketchPlaneId")]
        internal ElementId SketchPlaneIdValue { get; set; }

        [JsonProperty("CropMin")]
        internal XYZ CropMin { get; set; }

        [JsonProperty("CropMax")]
        internal XYZ CropMax { get; set; }

        /// <summary>The view's work plane (a SketchPlane element), null when it has none.</summary>
        public SketchPlane SketchPlane
        {
            get { return Document?.GetElement(SketchPlaneIdValue) as SketchPlane; }
            set { Document?.CheckModifiable(); SketchPlaneIdValue = value?.Id; }
        }

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            // No check is made that the category can be hidden in this view, unlike Revit, which
            // throws for a category that cannot be.
            Document.CheckModifiable();
            HiddenCategoryIds.Remove(categoryId.IntegerValue);
            if (hide) HiddenCategoryIds.Add(categoryId.IntegerValue);
        }

        /// <summary>
        /// In this stub any category found in the document's settings counts as hideable, whereas
        /// Revit also checks whether that category can be hidden in this particular view.
        /// </summary>
        public bool CanCategoryBeHidden(ElementId categoryId) { return Document?.Settings.Categories.get_Item(categoryId) != null; }

        public bool GetCategoryHidden(ElementId categoryId) { return HiddenCategoryIds.Contains(categoryId.IntegerValue); }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Document.CheckModifiable();
            if (Document.GetElement(elementId) == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element " + elementId + " is not in the document.");
            ElementOverrides[elementId.IntegerValue] = overrideGraphicSettings.Copy();
        }

        /// <summary>The crop box: the one kept in the model file, else the extent of the model elements the view shows.</summary>
        public BoundingBoxXYZ CropBox
        {
            get
            {
                // With no stored crop box, this stub derives one from the extent of the elements
                // the view shows, or a cube 50 feet out from the origin when there are none; Revit
                // keeps a crop box of its own for each view.
                if (CropMin != null && CropMax != null) return new BoundingBoxXYZ { Min = CropMin, Max = CropMax };
                var boxes = Document == null ? new List<BoundingBoxXYZ>() : Document.Elements
                    .Where(e => !(e is View) && (!e.ViewSpecific || e.OwnerViewId == Id) && !e.IsHidden(this))
                    .Select(e => e.get_BoundingBox(this)).Where(b => b != null).ToList();
                if (boxes.Count == 0) return new BoundingBoxXYZ { Min = new XYZ(-50, -50, -50), Max = new XYZ(50, 50, 50) };
                return new BoundingBoxXYZ
                {
                    Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                    Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z)),
                };
            }
        }

        /// <summary>The view's extent on paper (crop box divided by the scale).</summary>
        public BoundingBoxUV Outline
        {
            get
            {
                var box = CropBox;
                return new BoundingBoxUV(box.Min.X / Scale, box.Min.Y / Scale, box.Max.X / Scale, box.Max.Y / Scale);
            }
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.VIEW_SCALE:
                    return new Parameter(this, parameterId, StorageType.Integer, () => Scale, v => { Scale = Convert.ToInt32(v); return true; });
                case BuiltInParameter.VIEW_DETAIL_LEVEL:
                    return new Parameter(this, parameterId, StorageType.Integer, () => (int)DetailLevel, v => { DetailLevel = (ViewDetailLevel)Convert.ToInt32(v); return true; });
                case BuiltInParameter.MODEL_GRAPHICS_STYLE:
                    return new Parameter(this, parameterId, StorageType.Integer, () => (int)DisplayStyleValue, v => { DisplayStyleValue = (DisplayStyle)Convert.ToInt32(v); return true; });
                case BuiltInParameter.VIEW_DISCIPLINE:
                    return new Parameter(this, parameterId, StorageType.Integer, () => (int)DisciplineValue, v => { DisciplineValue = (ViewDiscipline)Convert.ToInt32(v); return true; });
                case BuiltInParameter.VIEW_NAME:
                    return new Parameter(this, parameterId, StorageType.String, () => Name, v => { Name = (string)v; return true; });
                default:
                    return base.GetComputedParameter(parameterId);
            }
        }

        /// <summary>A name no other view of the type has: the wanted name, else the name with " (n)".</summary>
        internal static string UniqueName(Document document, string name)
        {
            var taken = new HashSet<string>(document.Elements.OfType<View>().Select(v => v.Name));
            if (!taken.Contains(name)) return name;
            int i = 1;
            while (taken.Contains(name + "(" + i + ")")) i++;
            return name + "(" + i + ")";
        }

        internal static T Add<T>(Document document, T view, ViewFamilyType type, string name) where T : View
        {
            view.TypeIdValue = type.Id;
            view.ViewTypeValue = type.ViewTypeOfViews;
            view.Name = UniqueName(document, name);
            return document.AddElement(view);
        }
    }

    public class PlanViewRange
    {
        internal class PlaneLevel
        {
            [JsonProperty] public ElementId LevelId { get; set; }
            [JsonProperty] public double Offset { get; set; }
        }

        [JsonProperty("Planes")]
        internal Dictionary<PlanViewPlane, PlaneLevel> Planes { get; set; } = new Dictionary<PlanViewPlane, PlaneLevel>();

        /// <summary>Revit's default range for a plan of a level: top 2300 mm, cut 1200 mm, bottom and depth at the level.</summary>
        internal static PlanViewRange Default(ElementId levelId)
        {
            var r = new PlanViewRange();
            r.Planes[PlanViewPlane.TopClipPlane] = new PlaneLevel { LevelId = levelId, Offset = 2300 / 304.8 };
            r.Planes[PlanViewPlane.CutPlane] = new PlaneLevel { LevelId = levelId, Offset = 1200 / 304.8 };
            r.Planes[PlanViewPlane.BottomClipPlane] = new PlaneLevel { LevelId = levelId, Offset = 0 };
            r.Planes[PlanViewPlane.ViewDepthPlane] = new PlaneLevel { LevelId = levelId, Offset = 0 };
            return r;
        }

        internal PlanViewRange Copy()
        {
            var r = new PlanViewRange();
            foreach (var kv in Planes) r.Planes[kv.Key] = new PlaneLevel { LevelId = kv.Value.LevelId, Offset = kv.Value.Offset };
            return r;
        }

        private PlaneLevel Get(PlanViewPlane plane)
        {
            PlaneLevel p;
            if (!Planes.TryGetValue(plane, out p)) Planes[plane] = p = new PlaneLevel { LevelId = ElementId.InvalidElementId };
            return p;
        }

        public ElementId GetLevelId(PlanViewPlane planViewPlane) { return Get(planViewPlane).LevelId ?? ElementId.InvalidElementId; }
        public double GetOffset(PlanViewPlane planViewPlane) { return Get(planViewPlane).Offset; }
    }

    /// <summary>A plan view (floor, ceiling, structural, area) of a level: {"Class": "ViewPlan", "TypeId", "LevelId", "ViewType", "ViewRange"}.</summary>
    public class ViewPlan : View
    {
        [JsonProperty("ViewRange")]
        internal PlanViewRange ViewRangeValue { get; set; }

        public PlanViewRange GetViewRange() { return (ViewRangeValue ?? PlanViewRange.Default(LevelId)).Copy(); }

        /// <summary>A plan of the level, named after it; its work plane lies at the level.</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            var type = ViewFamilyType.Check(document, viewFamilyTypeId, ViewFamily.FloorPlan, ViewFamily.CeilingPlan, ViewFamily.StructuralPlan, ViewFamily.AreaPlan);
            var level = document.GetElement(levelId) as Level;
            if (level == null) throw new Autodesk.Revit.Exceptions.ArgumentException("levelId is not a level of the document.");
            var view = Add(document, new ViewPlan { LevelIdValue = levelId }, type, level.Name);
            view.SketchPlaneIdValue = SketchPlane.Create(document, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level.Elevation))).Id;
            return view;
        }
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            if (Math.Abs(upDirection.Normalize().DotProduct(forwardDirection.Normalize())) > 1e-9)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The up direction is not perpendicular to the forward direction.");
            EyePosition = eyePosition;
            UpDirection = upDirection.Normalize();
            ForwardDirection = forwardDirection.Normalize();
        }

        [JsonProperty] internal XYZ EyePosition { get; private set; }
        [JsonProperty] internal XYZ UpDirection { get; private set; }
        [JsonProperty] internal XYZ ForwardDirection { get; private set; }
    }

    /// <summary>A 3D view: {"Class": "View3D", "TypeId", "ViewType": 4, "Orientation", "SectionBoxMin"/"Max", "Locked"}.</summary>
    public class View3D : View
    {
        internal View3D() { ViewTypeValue = ViewType.ThreeD; }

        [JsonProperty("Orientation")]
        internal ViewOrientation3D Orientation { get; set; }

        [JsonProperty("SectionBoxMin")]
        internal XYZ SectionBoxMin { get; set; }

        [JsonProperty("SectionBoxMax")]
        internal XYZ SectionBoxMax { get; set; }

        [JsonProperty("Locked")]
        internal bool IsLocked { get; set; }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            var type = ViewFamilyType.Check(document, viewFamilyTypeId, ViewFamily.ThreeDimensional);
            int n = 1;
            while (document.Elements.OfType<View>().Any(v => v.Name == "三维视图 " + n)) n++;
            var view = Add(document, new View3D(), type, "三维视图 " + n);
            view.Orientation = new ViewOrientation3D(new XYZ(1, -1, 1) * 100, new XYZ(-1, 1, 2).Normalize(), new XYZ(-1, 1, -1).Normalize());
            return view;
        }

        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            Document.CheckModifiable();
            if (IsLocked) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The view is locked.");
            Orientation = newViewOrientation3D;
        }

        public void SaveOrientationAndLock()
        {
            Document.CheckModifiable();
            IsLocked = true;
        }

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ)
        {
            Document.CheckModifiable();
            var t = boundingBoxXYZ.Transform ?? Transform.Identity;
            // Only the axis-aligned box around the two transformed corners is kept, so any
            // rotation in the transform is lost; Revit keeps the section box's transform.
            XYZ a = t.OfPoint(boundingBoxXYZ.Min), b = t.OfPoint(boundingBoxXYZ.Max);
            SectionBoxMin = new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
            SectionBoxMax = new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        }
    }

    public class ViewDrafting : View
    {
        internal ViewDrafting() { ViewTypeValue = ViewType.DraftingView; }

        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
        {
            var type = ViewFamilyType.Check(document, viewFamilyTypeId, ViewFamily.Drafting);
            int n = 1;
            while (document.Elements.OfType<View>().Any(v => v.Name == "绘图视图 " + n)) n++;
            return Add(document, new ViewDrafting(), type, "绘图视图 " + n);
        }
    }
}
