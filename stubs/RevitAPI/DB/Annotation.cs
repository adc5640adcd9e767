// Stand-in for Revit's API (RevitAPI.dll): curve elements (model and detail lines), sketch planes, text
// notes, dimensions, tags and annotation symbols.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB
{
    /// <summary>A line element: "Location" (its curve), "LineStyleId" (a GraphicsStyle under Lines),
    /// "SketchPlaneId"; detail curves also "OwnerViewId".</summary>
    public abstract class CurveElement : Element
    {
        /// <summary>
        /// These elements only store what the model file or the Create call gives them, and Revit
        /// would also draw their graphics; text boxes, dimension values and leaders are simplified
        /// as noted below.
        /// </summary>
        [JsonProperty("LineStyleId")]
        internal ElementId LineStyleIdValue { get; set; }

        [JsonProperty("SketchPlaneId")]
        internal ElementId SketchPlaneIdValue { get; set; }

        public Curve GeometryCurve
        {
            get { return (Location as LocationCurve)?.Curve; }
            set { Document.CheckModifiable(); LocationValue = new LocationCurve(value); }
        }

        /// <summary>The line style: a GraphicsStyle element of a Lines subcategory.</summary>
        public Element LineStyle
        {
            get { return Document?.GetElement(LineStyleIdValue); }
            set { Document.CheckModifiable(); LineStyleIdValue = value?.Id; }
        }

        /// <summary>The ids of the graphics styles this curve may take: the subcategories of Lines.</summary>
        public ICollection<ElementId> GetLineStyleIds()
        {
            int lines = (int)BuiltInCategory.OST_Lines;
            return Document.Elements.OfType<GraphicsStyle>().Where(g => g.ParentCategoryId == lines).Select(g => g.Id).ToList();
        }

        public override GeometryElement get_Geometry(Options options)
        {
            var g = base.get_Geometry(options);
            foreach (var o in g) o.GraphicsStyleId = LineStyleIdValue ?? ElementId.InvalidElementId;
            return g;
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.BUILDING_CURVE_GSTYLE:
                    return new Parameter(this, parameterId, StorageType.ElementId, () => LineStyleIdValue ?? ElementId.InvalidElementId,
                        v =>
                        {
                            var id = v as ElementId;
                            if (id == null || !(Document.GetElement(id) is GraphicsStyle)) return false;
                            LineStyleIdValue = id;
                            return true;
                        });
                case BuiltInParameter.CURVE_ELEM_LENGTH:
                    return new Parameter(this, parameterId, StorageType.Double, () => GeometryCurve?.Length ?? 0);
            }
            return base.GetComputedParameter(parameterId);
        }

        /// <summary>Makes the curve element of the right class for the curve (line, arc or other).</summary>
        internal static CurveElement Make(Document document, Curve curve, SketchPlane sketchPlane, View detailView)
        {
            document.CheckModifiable();
            if (curve == null) throw new System.ArgumentNullException("curve");
            CurveElement e;
            if (detailView != null)
                e = curve is Line ? new DetailLine() : curve is Arc ? new DetailArc() : (CurveElement)new DetailCurve();
            else
                e = curve is Line ? new ModelLine() : curve is Arc ? new ModelArc() : (CurveElement)new ModelCurve();
            e.LocationValue = new LocationCurve(curve);
            e.CategoryName = BuiltInCategory.OST_Lines.ToString();
            e.SketchPlaneIdValue = sketchPlane?.Id;
            if (detailView != null) e.OwnerViewIdValue = detailView.Id;
            return document.AddElement(e);
        }
    }

    public class ModelCurve : CurveElement { }
    public class ModelLine : ModelCurve { }
    public class ModelArc : ModelCurve { }
    public class DetailCurve : CurveElement { }
    public class DetailLine : DetailCurve { }
    public class DetailArc : DetailCurve { }

    /// <summary>A work plane: "Origin", "Normal", "XVec".</summary>
    public class SketchPlane : Element
    {
        [JsonProperty] internal XYZ Origin { get; set; }
        [JsonProperty] internal XYZ Normal { get; set; }
        [JsonProperty] internal XYZ XVec { get; set; }

        public Plane GetPlane()
        {
            return XVec == null ? Plane.CreateByNormalAndOrigin(Normal, Origin) : Plane.CreateByOriginAndBasis(Origin, XVec, Normal.CrossProduct(XVec));
        }

        public static SketchPlane Create(Document document, Plane plane)
        {
            document.CheckModifiable();
            return document.AddElement(new SketchPlane { Origin = plane.Origin, Normal = plane.Normal, XVec = plane.XVec, Name = "" });
        }
    }

    [Flags]
    public enum TextAlignFlags { TEF_ALIGN_LEFT = 64, TEF_ALIGN_RIGHT = 128, TEF_ALIGN_CENTER = 256, TEF_ALIGN_TOP = 512, TEF_ALIGN_BOTTOM = 1024, TEF_ALIGN_MIDDLE = 2048 }

    public enum HorizontalTextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum VerticalTextAlignment { Top = 0, Middle = 1, Bottom = 2 }
    public enum TextNoteLeaderTypes { }
    public enum TextNoteLeaderStyles { }

    public class TextNoteOptions
    {
        public TextNoteOptions() { }
        internal TextNoteOptions(ElementId typeId) { TypeId = typeId; }
        public ElementId TypeId { get; set; }
        public double Rotation { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        internal VerticalTextAlignment VerticalAlignment { get; set; }
    }

    public class Leader : APIObject
    {
        internal XYZ Anchor { get; set; }
        public XYZ Elbow { get; set; }
        public XYZ End { get; set; }
    }

    public class LeaderArray : APIArray<Leader> { }

    public class TextElement : Element
    {
        [JsonProperty("Text")] internal string TextValue { get; set; } = "";
        [JsonProperty("Coord")] internal XYZ CoordValue { get; set; } = XYZ.Zero;
        [JsonProperty] public double Width { get; set; }
        [JsonProperty("Rotation")] internal double RotationValue { get; set; }
        [JsonProperty] internal HorizontalTextAlignment HorizontalAlignment { get; set; }
        [JsonProperty] internal VerticalTextAlignment VerticalAlignment { get; set; }
        public XYZ Coord { get { return CoordValue; } set { Document.CheckModifiable(); CoordValue = value; } }
        internal XYZ BaseDirection { get { return Transform.CreateRotation(XYZ.BasisZ, RotationValue).OfVector(XYZ.BasisX); } }
        /// <summary>
        /// Both widths are fixed numbers that ignore the document and the type, while Revit's
        /// limits depend on the text type.
        /// </summary>
        public static double GetMinimumAllowedWidth(Document document, ElementId typeId) { return 0.25 / 304.8 * 10; }
        public static double GetMaximumAllowedWidth(Document document, ElementId typeId) { return 2000 / 304.8; }
        internal TextElementType Symbol { get { return Document.GetElement(GetTypeId()) as TextElementType; } }

        /// <summary>
        /// The box spans only the width from Coord, with no height, and ignores the view, while
        /// Revit's box covers the whole text.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            return new BoundingBoxXYZ { Min = CoordValue, Max = CoordValue + BaseDirection * Width };
        }

        public override Location Location { get { return new LocationPoint(CoordValue, RotationValue); } }
    }

    public class TextElementType : ElementType { }

    /// <summary>A text note: "Text", "Coord", "Width", "Rotation", "TypeId", "OwnerViewId", "Leaders".</summary>
    public class TextNote : TextElement
    {
        [JsonProperty("Leaders")] internal List<Leader> LeaderList { get; set; } = new List<Leader>();

        /// <summary>The height of the text: the type's TEXT_SIZE (2.5 mm by default) per line.</summary>
        public double Height
        {
            get
            {
                var size = Symbol?.get_Parameter(BuiltInParameter.TEXT_SIZE);
                double h = size != null && size.HasValue ? size.AsDouble() : 2.5 / 304.8;
                return h * Math.Max(1, TextValue.Split('\r').Length);
            }
        }
        public IList<Leader> GetLeaders() { return new List<Leader>(LeaderList); }

        /// <summary>
        /// The leader starts with its anchor, elbow and end all at the note's point, while Revit's
        /// new leader reaches out from the text.
        /// </summary>
        public Leader AddLeader(TextNoteLeaderTypes leaderType)
        {
            Document.CheckModifiable();
            var l = new Leader { Anchor = CoordValue, Elbow = CoordValue, End = CoordValue };
            LeaderList.Add(l);
            return l;
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            return Create(document, viewId, position, 0, text, new TextNoteOptions(typeId));
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            return Create(document, viewId, position, 0, text, options);
        }

        /// <summary>
        /// Neither the view nor the type id is checked, while Revit throws when either is not a
        /// valid view or text type.
        /// </summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, double width, string text, TextNoteOptions options)
        {
            document.CheckModifiable();
            return document.AddElement(new TextNote
            {
                OwnerViewIdValue = viewId, CoordValue = position, Width = width, TextValue = text ?? "", TypeIdValue = options.TypeId,
                RotationValue = options.Rotation, HorizontalAlignment = options.HorizontalAlignment, VerticalAlignment = options.VerticalAlignment,
                CategoryName = BuiltInCategory.OST_TextNotes.ToString(),
            });
        }
    }

    /// <summary>A text type: its "Parameters" hold TEXT_SIZE, TEXT_FONT, TEXT_WIDTH_SCALE, …</summary>
    public class TextNoteType : TextElementType { }

    public enum DimensionStyleType { Linear = 0, Angular = 1, Radial = 2, ArcLength = 3, SpotElevation = 4, SpotCoordinate = 5, SpotSlope = 6, Diameter = 7, LinearFixed = 8, AlignmentStationLabel = 9 }

    public class DimensionType : ElementType
    {
        [JsonProperty("StyleType")] internal DimensionStyleType StyleTypeValue { get; set; }
    }

    public class DimensionSegment : APIObject
    {
        public double? Value { get; internal set; }
        /// <summary>
        /// This gives whole millimetres and ignores the document's unit format, which Revit's value
        /// string follows.
        /// </summary>
        public string ValueString { get { return Value.HasValue ? Math.Round(Value.Value * 304.8).ToString() : ""; } }
        public XYZ Origin { get; internal set; }
        public XYZ TextPosition { get; set; }
        public XYZ LeaderEndPosition { get; set; }
        /// <summary>
        /// This always answers true, while Revit answers false where the text cannot be moved.
        /// </summary>
        public bool IsTextPositionAdjustable() { return true; }
    }

    public class DimensionSegmentArray : APIArray<DimensionSegment> { }

    /// <summary>A dimension: "Curve", "References" (element ids), "TypeId", "OwnerViewId", optional "TextPosition" and
    /// "LeaderEndPosition" (else its origin).</summary>
    public class Dimension : Element
    {
        [JsonProperty("Curve")] internal Curve CurveValue { get; set; }
        [JsonProperty("References")] internal List<ElementId> ReferenceIds { get; set; } = new List<ElementId>();
        [JsonProperty("TextPosition")] internal XYZ TextPositionValue { get; set; }
        [JsonProperty("LeaderEndPosition")] internal XYZ LeaderEndValue { get; set; }

        public Curve Curve { get { return CurveValue; } }
        public DimensionType DimensionType
        {
            get { return Document.GetElement(GetTypeId()) as DimensionType; }
            set { Document.CheckModifiable(); TypeIdValue = value.Id; }
        }
        internal int NumberOfSegments { get { return ReferenceIds.Count > 2 ? ReferenceIds.Count - 1 : 0; } }
        public XYZ Origin { get { return CurveValue is Line l ? (l.GetEndPoint(0) + l.GetEndPoint(1)) / 2 : CurveValue?.Evaluate(0.5, true); } }
        /// <summary>
        /// For multi-segment dimensions this still gives the whole curve's length (or the arc's
        /// radius), while Revit gives null there.
        /// </summary>
        public double? Value { get { var c = CurveValue; return c is Arc a ? a.Radius : (double?)(c != null && c.IsBound ? c.Length : 0); } }
        public string ValueString { get { return Value.HasValue ? Math.Round(Value.Value * 304.8).ToString() : ""; } }

        public DimensionSegmentArray Segments
        {
            get
            {
                var a = new DimensionSegmentArray();
                // Each segment carries only the dimension's origin and its Value stays null, while
                // Revit gives each segment its own value and position.
                for (int i = 0; i < NumberOfSegments; i++) a.Append(new DimensionSegment { Origin = Origin });
                return a;
            }
        }
        // Unless the model file places them, the text and the leader's end sit at the dimension's origin.
        public XYZ TextPosition { get { return TextPositionValue ?? Origin; } set { TextPositionValue = value; } }
        public XYZ LeaderEndPosition { get { return LeaderEndValue ?? Origin; } set { LeaderEndValue = value; } }
    }

    public enum TagMode { }
    public enum TagOrientation { Horizontal = 0, Vertical = 1, AnyModelDirection = 2 }

    /// <summary>A tag: "TaggedId", "HeadPosition", "HasLeader", "TypeId", "OwnerViewId".</summary>
    public class IndependentTag : Element
    {
        [JsonProperty("TaggedId")] internal ElementId TaggedIdValue { get; set; }
        [JsonProperty("HeadPosition")] internal XYZ HeadPositionValue { get; set; } = XYZ.Zero;
        [JsonProperty] internal bool HasLeader { get; set; }
        [JsonProperty] internal TagOrientation TagOrientation { get; set; }
        public ElementId TaggedLocalElementId { get { return TaggedIdValue ?? ElementId.InvalidElementId; } }
        public override Location Location { get { return new LocationPoint(HeadPositionValue, 0); } }

        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            document.CheckModifiable();
            var tagged = document.GetElement(referenceToTag.ElementId);
            // No TypeId is set, while Revit gives the new tag a tag type for the tagged category.
            return document.AddElement(new IndependentTag
            {
                OwnerViewIdValue = ownerDBViewId, TaggedIdValue = referenceToTag.ElementId, HasLeader = addLeader, TagOrientation = tagOrientation,
                HeadPositionValue = pnt, CategoryName = TagCategory(tagged),
            });
        }

        private static string TagCategory(Element tagged)
        {
            var c = tagged?.CategoryName;
            if (c == null) return null;
            BuiltInCategory bic;
            if (!Enum.TryParse(c, out bic)) return null;
            string name = bic.ToString();
            string tag = name.EndsWith("s") ? name.Substring(0, name.Length - 1) + "Tags" : name + "Tags";
            return Enum.TryParse(tag, out bic) ? tag : null;
        }
    }

    /// <summary>A generic annotation placed in a view (a family instance of an annotation family).</summary>
    public partial class AnnotationSymbol : FamilyInstance
    {
        /// <summary>
        /// This always gives an empty list, while Revit returns the symbol's actual leaders.
        /// </summary>
        public IList<Leader> GetLeaders() { return new List<Leader>(); }
    }

    public class AnnotationSymbolType : FamilySymbol { }
}
