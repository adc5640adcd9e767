// Stand-in for Revit's API (RevitAPI.dll): the common element classes (levels, grids, walls, groups,
// reference planes, materials, links, project information, …).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's DatumExtentType also has Model; this stub defines only ViewSpecific.
    /// </summary>
    public enum DatumExtentType { ViewSpecific = 1 }

    /// <summary>Levels and grids: datum planes drawn in views.</summary>
    public abstract class DatumPlane : Element
    {
        /// <summary>The datum's line in a view.</summary>
        internal abstract Curve DatumCurve(View view);

        /// <summary>
        /// The extentMode argument is ignored, so model and view-specific extents give the same
        /// single curve. Revit returns different curves for the two extent types.
        /// </summary>
        public IList<Curve> GetCurvesInView(DatumExtentType extentMode, View view) { var c = DatumCurve(view); return c == null ? new List<Curve>() : new List<Curve> { c }; }
    }

    /// <summary>A level: "Name", "Elevation" (feet), "TypeId".</summary>
    public partial class Level : DatumPlane
    {
        [JsonProperty("Elevation")]
        internal double ElevationValue { get; set; }

        public double Elevation { get { return ElevationValue; } set { Document?.CheckModifiable(); ElevationValue = value; } }
        /// <summary>
        /// Returns the stored elevation unchanged. In Revit, ProjectElevation is measured from the
        /// project origin whatever the level type's Elevation Base is, so it can differ from
        /// Elevation.
        /// </summary>
        public double ProjectElevation { get { return ElevationValue; } }

        public static Level Create(Document document, double elevation)
        {
            document.CheckModifiable();
            var level = document.AddElement(new Level { ElevationValue = elevation, CategoryName = BuiltInCategory.OST_Levels.ToString() });
            level.Name = "Level " + document.Elements.OfType<Level>().Count();
            level.TypeIdValue = document.Elements.OfType<LevelType>().FirstOrDefault()?.Id;
            return level;
        }

        public Reference GetPlaneReference() { return new Reference(this); }

        /// <summary>In a view, a level is drawn along the view's right direction through its elevation.</summary>
        internal override Curve DatumCurve(View view)
        {
            var z = new XYZ(0, 0, ElevationValue);
            return Line.CreateBound(z, z + view.RightDirection * 10);
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.LEVEL_ELEV)
                return new Parameter(this, parameterId, StorageType.Double, () => ElevationValue, v => { ElevationValue = Convert.ToDouble(v); return true; });
            return base.GetComputedParameter(parameterId);
        }
    }

    public class LevelType : ElementType { }

    /// <summary>A grid line: "Name", "Location" (its curve), "TypeId".</summary>
    public class Grid : DatumPlane
    {
        [JsonProperty("Bottom")]
        internal double Bottom { get; set; } = -10;

        [JsonProperty("Top")]
        internal double Top { get; set; } = 100;

        internal Curve Curve { get { return (Location as LocationCurve)?.Curve; } }

        public static Grid Create(Document document, Line line) { return Make(document, line); }
        public static Grid Create(Document document, Arc arc) { return Make(document, arc); }

        private static Grid Make(Document document, Curve curve)
        {
            document.CheckModifiable();
            var grid = document.AddElement(new Grid { LocationValue = new LocationCurve(curve), CategoryName = BuiltInCategory.OST_Grids.ToString() });
            grid.Name = (document.Elements.OfType<Grid>().Count()).ToString();
            grid.TypeIdValue = document.Elements.OfType<GridType>().FirstOrDefault()?.Id;
            return grid;
        }
        public void SetVerticalExtents(double bottom, double top) { Document.CheckModifiable(); Bottom = bottom; Top = top; }
        internal override Curve DatumCurve(View view) { return Curve; }
    }

    public class GridType : ElementType { }

    /// <summary>A grid of several segments: its member Grids carry "GroupId"-like "MultiSegmentGridId".</summary>
    public class MultiSegmentGrid : Element
    {
        [JsonProperty("GridIds")]
        internal List<ElementId> GridIds { get; set; } = new List<ElementId>();

        public static ElementId Create(Document document, ElementId typeId, CurveLoop curveLoop, ElementId sketchPlaneId)
        {
            document.CheckModifiable();
            var msg = document.AddElement(new MultiSegmentGrid { TypeIdValue = typeId, CategoryName = BuiltInCategory.OST_Grids.ToString() });
            foreach (var c in curveLoop)
                msg.GridIds.Add(document.AddElement(new Grid { LocationValue = new LocationCurve(c), TypeIdValue = typeId, CategoryName = BuiltInCategory.OST_Grids.ToString(), Name = msg.Id.ToString() }).Id);
            return msg.Id;
        }

        public ISet<ElementId> GetGridIds() { return new SortedSet<ElementId>(GridIds); }
    }

    /// <summary>A material: "Name", "Color", fill patterns.</summary>
    public partial class Material : Element
    {
        [JsonProperty("Color")]
        internal Color ColorValue { get; set; }

        [JsonProperty] public ElementId SurfaceForegroundPatternId { get; set; } = ElementId.InvalidElementId;
        [JsonProperty] public Color SurfaceForegroundPatternColor { get; set; } = new Color(0, 0, 0);
        [JsonProperty] public ElementId CutForegroundPatternId { get; set; } = ElementId.InvalidElementId;
        [JsonProperty] public Color CutForegroundPatternColor { get; set; } = new Color(0, 0, 0);

        internal Color Color { get { return ColorValue ?? new Color(127, 127, 127); } set { ColorValue = value; } }
    }

    public class ElementArray : APIArray<Element> { }

    /// <summary>Walls, floors, roofs and other host elements.</summary>
    public class HostObject : Element
    {
    }

    public class HostObjAttributes : ElementType
    {
        [JsonProperty("Layers")]
        internal List<CompoundStructureLayer> Layers { get; set; }

        public CompoundStructure GetCompoundStructure() { return Layers == null ? null : new CompoundStructure(Layers.Select(l => l.Clone())); }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            Document.CheckModifiable();
            Layers = structure?.GetLayers().Select(l => l.Clone()).ToList();
        }
    }

    public enum WallKind { Unknown = -1, Basic = 0, Curtain = 1, Stacked = 2 }

    /// <summary>A wall type: "Name", "Kind", "Width" (feet), "Layers".</summary>
    public class WallType : HostObjAttributes
    {
        [JsonProperty("Kind")]
        internal WallKind KindValue { get; set; } = WallKind.Basic;

        [JsonProperty("Width")]
        internal double WidthValue { get; set; }
        internal double Width { get { var cs = GetCompoundStructure(); return cs != null ? cs.GetWidth() : WidthValue; } }
    }

    /// <summary>A wall: "TypeId", "LevelId", "Location" (its curve), "Height", "BaseOffset", "Flipped".</summary>
    public class Wall : HostObject
    {
        [JsonProperty("Height")]
        internal double Height { get; set; } = 10;

        [JsonProperty("BaseOffset", DefaultValueHandling = DefaultValueHandling.Ignore)]
        internal double BaseOffset { get; set; }

        [JsonProperty("Flipped", DefaultValueHandling = DefaultValueHandling.Ignore)]
        internal bool FlippedValue { get; set; }

        [JsonProperty("StackedMemberIds")]
        internal List<ElementId> StackedMemberIds { get; set; }

        internal WallType WallType
        {
            get { return Document?.GetElement(GetTypeId()) as WallType; }
            set { Document.CheckModifiable(); TypeIdValue = value.Id; }
        }

        public double Width { get { return WallType?.Width ?? 0; } }
        internal bool StructuralUsage { get; set; }
        public IList<ElementId> GetStackedWallMemberIds() { return StackedMemberIds != null ? new List<ElementId>(StackedMemberIds) : new List<ElementId>(); }

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            document.CheckModifiable();
            return document.AddElement(new Wall
            {
                LocationValue = new LocationCurve(curve), TypeIdValue = wallTypeId, LevelIdValue = levelId, Height = height,
                BaseOffset = offset, FlippedValue = flip, StructuralUsage = structural, CategoryName = BuiltInCategory.OST_Walls.ToString(),
            });
        }

        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural)
        {
            var typeId = document.Elements.OfType<WallType>().FirstOrDefault()?.Id;
            return Create(document, curve, typeId, levelId, 10, 0, false, structural);
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.WALL_BASE_CONSTRAINT:
                    return new Parameter(this, parameterId, StorageType.ElementId, () => LevelId, v => { LevelIdValue = (ElementId)v; return true; });
                case BuiltInParameter.CURVE_ELEM_LENGTH:
                    return new Parameter(this, parameterId, StorageType.Double, () => (Location as LocationCurve)?.Curve.Length ?? 0);
                case BuiltInParameter.ELEM_TYPE_PARAM:
                    return new Parameter(this, parameterId, StorageType.ElementId, () => GetTypeId(), v => { TypeIdValue = (ElementId)v; return true; });
            }
            return base.GetComputedParameter(parameterId);
        }
    }

    public enum MaterialFunctionAssignment { None = 0, Structure = 1, Substrate = 2, Insulation = 3, Finish1 = 4, Finish2 = 5, Membrane = 100, StructuralDeck = 200 }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer() { }
        internal CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width; Function = function; MaterialId = materialId;
        }

        [JsonProperty] public double Width { get; set; }
        [JsonProperty] public MaterialFunctionAssignment Function { get; set; }
        [JsonProperty] public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
        internal int LayerId { get; set; }
        internal bool LayerCapFlag { get; set; }

        internal CompoundStructureLayer Clone() { return new CompoundStructureLayer(Width, Function, MaterialId) { LayerId = LayerId, LayerCapFlag = LayerCapFlag }; }
    }

    public class CompoundStructure
    {
        private List<CompoundStructureLayer> layers;

        internal CompoundStructure(IEnumerable<CompoundStructureLayer> layers) { SetLayers(layers.ToList()); }

        public IList<CompoundStructureLayer> GetLayers() { return layers.Select(l => l.Clone()).ToList(); }

        public void SetLayers(IList<CompoundStructureLayer> newLayers)
        {
            layers = newLayers.Select(l => l.Clone()).ToList();
            for (int i = 0; i < layers.Count; i++) layers[i].LayerId = i;
        }

        internal double GetWidth() { return layers.Sum(l => l.Width); }
    }

    /// <summary>A group: "TypeId" (its GroupType), "Category", "Location", "MemberIds"; members carry "GroupId".</summary>
    public class Group : Element
    {
        [JsonProperty("MemberIds")]
        internal List<ElementId> MemberIds { get; set; } = new List<ElementId>();

        public GroupType GroupType
        {
            get { return Document?.GetElement(GetTypeId()) as GroupType; }
            set { Document.CheckModifiable(); TypeIdValue = value.Id; }
        }

        public override string Name { get { return GroupType?.Name ?? base.Name; } set { if (GroupType != null) GroupType.Name = value; else base.Name = value; } }

        public IList<ElementId> GetMemberIds() { return new List<ElementId>(MemberIds); }

        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            var boxes = MemberIds.Select(id => Document.GetElement(id)?.get_BoundingBox(view)).Where(b => b != null).ToList();
            if (boxes.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z)),
            };
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.ELEM_TYPE_PARAM)
                return new Parameter(this, parameterId, StorageType.ElementId, () => GetTypeId());
            return base.GetComputedParameter(parameterId);
        }
    }

    /// <summary>A group type: "Name", "Category".</summary>
    public class GroupType : ElementType
    {
    }

    /// <summary>
    /// Nothing can add groups to this set, so it always enumerates nothing. Revit's GroupSet can be
    /// filled with Insert and queried with Size and Contains.
    /// </summary>
    public class GroupSet : IEnumerable
    {
        private readonly List<Group> items = new List<Group>();
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>A reference plane: "BubbleEnd", "FreeEnd", "CutVector", "OwnerViewId".</summary>
    public class ReferencePlane : Element
    {
        [JsonProperty] internal XYZ BubbleEndValue { get; set; }
        [JsonProperty] internal XYZ FreeEndValue { get; set; }
        [JsonProperty] internal XYZ CutVector { get; set; } = XYZ.BasisZ;
        internal XYZ Direction { get { return (FreeEndValue - BubbleEndValue).Normalize(); } }
        internal XYZ Normal { get { return Direction.CrossProduct(CutVector).Normalize(); } }
        public Reference GetReference() { return new Reference(this); }
        public Plane GetPlane() { return Plane.CreateByNormalAndOrigin(Normal, BubbleEndValue); }

        internal static ReferencePlane Make(Document document, XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View view)
        {
            document.CheckModifiable();
            return document.AddElement(new ReferencePlane
            {
                BubbleEndValue = bubbleEnd, FreeEndValue = freeEnd, CutVector = cutVec,
                CategoryName = BuiltInCategory.OST_CLines.ToString(),
            });
        }
    }

    /// <summary>The project information element: "Name", "Number", "Address", "ClientName", "Status", "IssueDate", "BuildingName", "Author", "OrganizationName", "OrganizationDescription" and parameters.</summary>
    public class ProjectInfo : Element
    {
        /// <summary>
        /// Number is internal here, so code outside this assembly cannot read or set it as it can
        /// Revit's public ProjectInfo.Number.
        /// </summary>
        [JsonProperty] internal string Number { get; set; }
    }

    /// <summary>A named project location: "Name", "Origin" offset, "Angle".</summary>
    public class ProjectLocation : Element
    {
        [JsonProperty] internal XYZ Origin { get; set; } = XYZ.Zero;
        [JsonProperty] internal double Angle { get; set; }

        public SiteLocation GetSiteLocation() { return Document.Elements.OfType<SiteLocation>().FirstOrDefault(); }
    }

    /// <summary>The site: "Latitude", "Longitude" (radians), "TimeZone", "PlaceName".</summary>
    public class SiteLocation : Element
    {
    }

    /// <summary>A Revit link instance: "TypeId" (its RevitLinkType), "Location".</summary>
    public partial class RevitLinkInstance : Instance
    {
        public Document GetLinkDocument() { return (Document?.GetElement(GetTypeId()) as RevitLinkType)?.LinkDocument; }
    }

    /// <summary>A Revit link type: "Name", "Path" (the linked model file, relative to the host's folder or absolute).</summary>
    public class RevitLinkType : ElementType
    {
        [JsonProperty("Path")]
        internal string LinkPath { get; set; }

        private Document linkDocument;

        /// <summary>The linked model, opened from its file when first asked for.</summary>
        internal Document LinkDocument
        {
            get
            {
                if (linkDocument == null && !string.IsNullOrEmpty(LinkPath))
                {
                    string path = LinkPath;
                    if (!System.IO.Path.IsPathRooted(path) && !string.IsNullOrEmpty(Document?.PathName))
                        path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Document.PathName), path);
                    if (System.IO.File.Exists(path))
                    {
                        linkDocument = Document.Load(path);
                        linkDocument.IsLinkedValue = true;
                    }
                }
                return linkDocument;
            }
        }

        [JsonProperty]
        public AttachmentType AttachmentType { get; set; } = AttachmentType.Attachment;


        /// <summary>
        /// The options argument, including whether the path should be relative, is ignored, and the
        /// path is stored exactly as given. Revit uses RevitLinkOptions to decide how the link's
        /// path is saved.
        /// </summary>
        public static LinkLoadResult Create(Document document, ExternalResourceReference resourceReference, RevitLinkOptions options)
        {
            document.CheckModifiable();
            string path = resourceReference.InSessionPath;
            var type = document.AddElement(new RevitLinkType { LinkPath = path, Name = System.IO.Path.GetFileName(path), CategoryName = BuiltInCategory.OST_RvtLinks.ToString() });
            return new LinkLoadResult { ElementId = type.Id, LoadResult = type.LinkDocument != null ? LinkLoadResultType.LinkLoaded : LinkLoadResultType.LinkNotFound };
        }

    }



    public class RevitLinkOptions
    {
        public RevitLinkOptions(bool relative) { IsRelative = relative; }
        internal bool IsRelative { get; }
    }

    public enum AttachmentType { Attachment = 0, Overlay = 1 }

    /// <summary>
    /// Revit's LinkLoadResultType has more outcomes than these two, such as a link that cannot be
    /// opened. Here only found or not found is reported.
    /// </summary>
    public enum LinkLoadResultType { LinkLoaded = 0, LinkNotFound = 1 }

    public class LinkLoadResult
    {
        public ElementId ElementId { get; internal set; }
        /// <summary>
        /// LoadResult is internal here, while Revit's LinkLoadResult.LoadResult is public.
        /// </summary>
        internal LinkLoadResultType LoadResult { get; set; }
    }

    /// <summary>A reference to an outside resource; for links the in-session path is the model file.</summary>
    public class ExternalResourceReference
    {
        /// <summary>
        /// No setter or constructor assigns InSessionPath, so it is always null here and
        /// RevitLinkType.Create receives a null path. A Revit reference carries the resource's
        /// in-session path.
        /// </summary>
        internal string InSessionPath { get; }
    }
}
