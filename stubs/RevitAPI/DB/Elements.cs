// Stand-in for Revit's API (RevitAPI.dll): the common element classes (levels, grids, walls, groups,
// reference planes, materials, links, project information, …).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB
{
    public enum DatumExtentType { Model = 0, ViewSpecific = 1 }

    public enum DatumEnds { End0 = 0, End1 = 1 }

    /// <summary>Levels and grids: datum planes drawn in views.</summary>
    public abstract class DatumPlane : Element
    {
        /// <summary>The datum's line in a view.</summary>
        internal abstract Curve DatumCurve(View view);

        public IList<Curve> GetCurvesInView(DatumExtentType extentMode, View view) { var c = DatumCurve(view); return c == null ? new List<Curve>() : new List<Curve> { c }; }
        public bool IsBubbleVisibleInView(DatumEnds datumEnd, View view) { return true; }
        public void ShowBubbleInView(DatumEnds datumEnd, View view) { }
        public void HideBubbleInView(DatumEnds datumEnd, View view) { }
        public ISet<ElementId> GetPropagationViews(View view) { return new HashSet<ElementId>(); }
        public void PropagateToViews(View view, ISet<ElementId> parallelViews) { }
    }

    /// <summary>A level: "Name", "Elevation" (feet), "TypeId".</summary>
    public partial class Level : DatumPlane
    {
        [JsonProperty("Elevation")]
        internal double ElevationValue { get; set; }

        public double Elevation { get { return ElevationValue; } set { Document?.CheckModifiable(); ElevationValue = value; } }
        public double ProjectElevation { get { return ElevationValue; } }
        public LevelType LevelType { get { return Document?.GetElement(GetTypeId()) as LevelType; } }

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

        public Curve Curve { get { return (Location as LocationCurve)?.Curve; } }
        public bool IsCurved { get { return Curve is Arc; } }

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

        public Outline GetExtents() { var c = Curve; return new Outline(new XYZ(Math.Min(c.GetEndPoint(0).X, c.GetEndPoint(1).X), Math.Min(c.GetEndPoint(0).Y, c.GetEndPoint(1).Y), Bottom), new XYZ(Math.Max(c.GetEndPoint(0).X, c.GetEndPoint(1).X), Math.Max(c.GetEndPoint(0).Y, c.GetEndPoint(1).Y), Top)); }
        public void SetVerticalExtents(double bottom, double top) { Document.CheckModifiable(); Bottom = bottom; Top = top; }
        internal override Curve DatumCurve(View view) { return Curve; }
        public void SetCurveInView(DatumExtentType extentMode, View view, Curve curve) { Document.CheckModifiable(); LocationValue = new LocationCurve(curve); }
        public void ExtendToAllLevels() { }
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
        public static bool IsValidCurveLoop(CurveLoop curveLoop) { return curveLoop.NumberOfCurves() > 0; }
        public static bool IsValidSketchPlaneId(Document document, ElementId elemId) { return document.GetElement(elemId) is SketchPlane; }
        public static ElementId GetMultiSegementGridId(Grid grid)
        {
            var owner = grid.Document.Elements.OfType<MultiSegmentGrid>().FirstOrDefault(m => m.GridIds.Contains(grid.Id));
            return owner?.Id ?? ElementId.InvalidElementId;
        }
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

        public Color Color { get { return ColorValue ?? new Color(127, 127, 127); } set { ColorValue = value; } }
    }

    public class ElementArray : APIArray<Element> { }

    /// <summary>Walls, floors, roofs and other host elements.</summary>
    public class HostObject : Element
    {
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts)
        {
            return Document.Elements.OfType<FamilyInstance>().Where(f => f.HostIdValue == Id).Select(f => f.Id).ToList();
        }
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

    public enum WallFunction { Interior = 0, Exterior = 1, Foundation = 2, Retaining = 3, Soffit = 4, CoreShaft = 5 }

    /// <summary>A wall type: "Name", "Kind", "Width" (feet), "Layers".</summary>
    public class WallType : HostObjAttributes
    {
        [JsonProperty("Kind")]
        internal WallKind KindValue { get; set; } = WallKind.Basic;

        [JsonProperty("Width")]
        internal double WidthValue { get; set; }

        public WallKind Kind { get { return KindValue; } }
        public WallFunction Function { get; set; }
        public double Width { get { var cs = GetCompoundStructure(); return cs != null ? cs.GetWidth() : WidthValue; } }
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

        public WallType WallType
        {
            get { return Document?.GetElement(GetTypeId()) as WallType; }
            set { Document.CheckModifiable(); TypeIdValue = value.Id; }
        }

        public double Width { get { return WallType?.Width ?? 0; } }
        public bool Flipped { get { return FlippedValue; } }
        public bool IsStackedWall { get { return WallType?.Kind == WallKind.Stacked; } }
        public bool IsStackedWallMember { get { return Document.Elements.OfType<Wall>().Any(w => w.StackedMemberIds != null && w.StackedMemberIds.Contains(Id)); } }
        public bool StructuralUsage { get; set; }

        public XYZ Orientation
        {
            get
            {
                var c = (Location as LocationCurve)?.Curve;
                if (c == null) return XYZ.BasisY;
                var d = c.ComputeDerivatives(0.5, true).BasisX.Normalize();
                var o = d.CrossProduct(XYZ.BasisZ).Normalize().Negate();
                return FlippedValue ? o.Negate() : o;
            }
        }

        public bool Flip() { Document.CheckModifiable(); FlippedValue = !FlippedValue; return true; }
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

    public enum ShellLayerType { Exterior = 0, Interior = 1 }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer() { }
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width; Function = function; MaterialId = materialId;
        }

        [JsonProperty] public double Width { get; set; }
        [JsonProperty] public MaterialFunctionAssignment Function { get; set; }
        [JsonProperty] public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
        public int LayerId { get; internal set; }
        public bool LayerCapFlag { get; set; }
        public bool IsValidObject { get { return true; } }

        internal CompoundStructureLayer Clone() { return new CompoundStructureLayer(Width, Function, MaterialId) { LayerId = LayerId, LayerCapFlag = LayerCapFlag }; }
    }

    public class CompoundStructure
    {
        private List<CompoundStructureLayer> layers;

        internal CompoundStructure(IEnumerable<CompoundStructureLayer> layers) { SetLayers(layers.ToList()); }

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) { return new CompoundStructure(layers); }

        public int LayerCount { get { return layers.Count; } }
        public bool IsValidObject { get { return true; } }
        public int StructuralMaterialIndex { get; set; } = -1;

        public IList<CompoundStructureLayer> GetLayers() { return layers.Select(l => l.Clone()).ToList(); }

        public void SetLayers(IList<CompoundStructureLayer> newLayers)
        {
            layers = newLayers.Select(l => l.Clone()).ToList();
            for (int i = 0; i < layers.Count; i++) layers[i].LayerId = i;
        }

        public double GetWidth() { return layers.Sum(l => l.Width); }
        public double GetLayerWidth(int layerIdx) { return layers[layerIdx].Width; }
        public void SetLayerWidth(int layerIdx, double width) { layers[layerIdx].Width = width; }
        public ElementId GetMaterialId(int layerIdx) { return layers[layerIdx].MaterialId; }
        public void SetMaterialId(int layerIdx, ElementId materialId) { layers[layerIdx].MaterialId = materialId; }
        public MaterialFunctionAssignment GetLayerFunction(int layerIdx) { return layers[layerIdx].Function; }
        public void SetLayerFunction(int layerIdx, MaterialFunctionAssignment function) { layers[layerIdx].Function = function; }
        public int GetFirstCoreLayerIndex() { return 0; }
        public int GetLastCoreLayerIndex() { return layers.Count - 1; }
        public int GetNumberOfShellLayers(ShellLayerType shellLayerType) { return 0; }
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

        /// <summary>Ungroups: the members stay, the group goes; returns the members' ids.</summary>
        public ICollection<ElementId> UngroupMembers()
        {
            Document.CheckModifiable();
            var ids = GetMemberIds();
            foreach (var id in ids)
            {
                var e = Document.GetElement(id);
                if (e != null) e.GroupIdValue = null;
            }
            MemberIds.Clear();
            Document.Delete(Id);
            return ids;
        }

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
        public GroupSet Groups
        {
            get
            {
                var set = new GroupSet();
                foreach (var g in Document.Elements.OfType<Group>().Where(g => g.GetTypeId() == Id)) set.Insert(g);
                return set;
            }
        }
    }

    public class GroupSet : IEnumerable
    {
        private readonly List<Group> items = new List<Group>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public bool Insert(Group g) { items.Add(g); return true; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>A reference plane: "BubbleEnd", "FreeEnd", "CutVector", "OwnerViewId".</summary>
    public class ReferencePlane : Element
    {
        [JsonProperty] internal XYZ BubbleEndValue { get; set; }
        [JsonProperty] internal XYZ FreeEndValue { get; set; }
        [JsonProperty] internal XYZ CutVector { get; set; } = XYZ.BasisZ;

        public XYZ BubbleEnd { get { return BubbleEndValue; } set { BubbleEndValue = value; } }
        public XYZ FreeEnd { get { return FreeEndValue; } set { FreeEndValue = value; } }
        public XYZ Direction { get { return (FreeEndValue - BubbleEndValue).Normalize(); } }
        public XYZ Normal { get { return Direction.CrossProduct(CutVector).Normalize(); } }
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
        [JsonProperty] public string Number { get; set; }
        [JsonProperty] public string Address { get; set; }
        [JsonProperty] public string ClientName { get; set; }
        [JsonProperty] public string Status { get; set; }
        [JsonProperty] public string IssueDate { get; set; }
        [JsonProperty] public string BuildingName { get; set; }
        [JsonProperty] public string Author { get; set; }
        [JsonProperty] public string OrganizationName { get; set; }
        [JsonProperty] public string OrganizationDescription { get; set; }
    }

    /// <summary>A named project location: "Name", "Origin" offset, "Angle".</summary>
    public class ProjectLocation : Element
    {
        [JsonProperty] internal XYZ Origin { get; set; } = XYZ.Zero;
        [JsonProperty] internal double Angle { get; set; }

        public SiteLocation GetSiteLocation() { return Document.Elements.OfType<SiteLocation>().FirstOrDefault(); }

        public ProjectPosition GetProjectPosition(XYZ point) { return new ProjectPosition(Origin.X, Origin.Y, Origin.Z, Angle); }
        public void SetProjectPosition(XYZ point, ProjectPosition position)
        {
            Document.CheckModifiable();
            Origin = new XYZ(position.EastWest, position.NorthSouth, position.Elevation);
            Angle = position.Angle;
        }

        public ProjectLocation Duplicate(string name)
        {
            Document.CheckModifiable();
            var copy = (ProjectLocation)Document.CloneElement(this);
            copy.Name = name;
            return copy;
        }
    }

    public class ProjectPosition
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            EastWest = eastWest; NorthSouth = northSouth; Elevation = elevation; Angle = angle;
        }
        public double EastWest { get; set; }
        public double NorthSouth { get; set; }
        public double Elevation { get; set; }
        public double Angle { get; set; }
    }

    /// <summary>The site: "Latitude", "Longitude" (radians), "TimeZone", "PlaceName".</summary>
    public class SiteLocation : Element
    {
        [JsonProperty] public double Latitude { get; set; }
        [JsonProperty] public double Longitude { get; set; }
        [JsonProperty] public double TimeZone { get; set; }
        [JsonProperty] public string PlaceName { get; set; }
        public double Elevation { get; set; }
    }

    /// <summary>The project base point or the survey point ("IsShared"): "Location" is its position.</summary>
    public class BasePoint : Element
    {
        [JsonProperty] public bool IsShared { get; internal set; }
        public XYZ Position { get { return (Location as LocationPoint)?.Point ?? XYZ.Zero; } }
        public XYZ SharedPosition { get { return Position; } }
    }

    public enum LinkedFileStatus { Invalid = 0, NotFound = 1, Unloaded = 2, Loaded = 3, InClosedWorkset = 4, LocallyUnloaded = 5, Imported = 6, NotLoaded = 7 }

    /// <summary>A Revit link instance: "TypeId" (its RevitLinkType), "Location".</summary>
    public partial class RevitLinkInstance : Instance
    {
        public Document GetLinkDocument() { return (Document?.GetElement(GetTypeId()) as RevitLinkType)?.LinkDocument; }

        public static RevitLinkInstance Create(Document document, ElementId revitLinkTypeId)
        {
            document.CheckModifiable();
            return document.AddElement(new RevitLinkInstance
            {
                TypeIdValue = revitLinkTypeId, CategoryName = BuiltInCategory.OST_RvtLinks.ToString(),
                LocationValue = new LocationPoint(XYZ.Zero, 0), Name = document.GetElement(revitLinkTypeId)?.Name,
            });
        }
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

        public bool IsNestedLink { get { return false; } }
        public LinkedFileStatus GetLinkedFileStatus() { return LinkDocument != null ? LinkedFileStatus.Loaded : LinkedFileStatus.NotFound; }
        public static bool IsLoaded(Document document, ElementId typeId) { return (document.GetElement(typeId) as RevitLinkType)?.LinkDocument != null; }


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
        public bool IsRelative { get; }
    }

    public enum AttachmentType { Attachment = 0, Overlay = 1 }

    public enum LinkLoadResultType { LinkLoaded = 0, LinkNotFound = 1, LinkOpenFailed = 2, LinkNotLoaded = 3 }

    public class LinkLoadResult
    {
        public ElementId ElementId { get; internal set; }
        public LinkLoadResultType LoadResult { get; internal set; }
        public static bool IsCodeSuccess(LinkLoadResultType resultType) { return resultType == LinkLoadResultType.LinkLoaded; }
    }

    /// <summary>A reference to an outside resource; for links the in-session path is the model file.</summary>
    public class ExternalResourceReference
    {
        public ExternalResourceReference(string path) { InSessionPath = path; }
        public string InSessionPath { get; }
        public string GetResourceShortDisplayName() { return System.IO.Path.GetFileName(InSessionPath); }
        public IDictionary<string, string> GetReferenceInformation() { return new Dictionary<string, string> { { "Path", InSessionPath } }; }
    }
}
