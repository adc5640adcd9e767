// Stand-in for Revit's API (RevitAPI.dll): structural elements (rebar, load natures and cases, point, line
// and area loads, boundary conditions) and the structural type of placed instances.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0 }

    public enum MultiplanarOption { }

    /// <summary>A rebar set: its shape, driving curves, plane normal and layout (number of bars and spacing).</summary>
    public class Rebar : Element
    {
        internal Rebar() { CategoryName = BuiltInCategory.OST_Rebar.ToString(); }

        [JsonProperty("ShapeId")]
        internal ElementId ShapeId { get; set; }

        [JsonProperty("DrivingCurves")]
        internal List<Curve> DrivingCurves { get; set; } = new List<Curve>();

        [JsonProperty("Normal")]
        internal XYZ Normal { get; set; } = XYZ.BasisZ;

        [JsonProperty("NumberOfBarPositions")]
        internal int NumberOfBarPositions { get; set; } = 1;

        [JsonProperty("Spacing")]
        internal double Spacing { get; set; }

        public ElementId GetShapeId() { return ShapeId ?? ElementId.InvalidElementId; }

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() { return new RebarShapeDrivenAccessor(this); }

        /// <summary>The centreline of one bar of the set: the driving curves moved along the normal by the bar's spacing.</summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            // Only the driving curves, shifted along the normal by spacing times the bar index,
            // are returned, and the four flag arguments are ignored; Revit's centerline honours
            // those flags, including hooks and bend radii.
            var move = Transform.CreateTranslation(Normal.Normalize().Multiply(Spacing * barPositionIndex));
            return DrivingCurves.Select(c => c.CreateTransformed(move)).ToList();
        }
    }

    public class RebarShapeDrivenAccessor
    {
        private readonly Rebar rebar;
        internal RebarShapeDrivenAccessor(Rebar rebar) { this.rebar = rebar; }

        public XYZ Normal { get { return rebar.Normal; } }

        public IList<Curve> ComputeDrivingCurves() { return rebar.DrivingCurves.Select(c => c.Clone()).ToList(); }

        public void SetRebarShapeId(ElementId shapeId)
        {
            rebar.Document?.CheckModifiable();
            rebar.ShapeId = shapeId;
        }

        public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            rebar.Document?.CheckModifiable();
            rebar.NumberOfBarPositions = numberOfBarPositions;
            // includeFirstBar and includeLastBar are ignored in this stub, unlike Revit, which
            // honours them; here a negative spacing stands for bars on the far side of the normal.
            rebar.Spacing = barsOnNormalSide ? spacing : -spacing;
        }
    }

    public class BoundaryConditions : Element { }

    public class LoadNature : Element
    {
        public static LoadNature Create(Document document, string name)
        {
            document.CheckModifiable();
            return document.AddElement(new LoadNature { Name = name });
        }
    }

    public class LoadCase : Element
    {
        [JsonProperty("NatureId")]
        internal ElementId NatureId { get; set; }

        [JsonProperty("SubcategoryId")]
        internal ElementId SubcategoryId { get; set; }

        public static LoadCase Create(Document document, string name, ElementId natureId, ElementId subcategoryId)
        {
            document.CheckModifiable();
            return document.AddElement(new LoadCase { Name = name, NatureId = natureId, SubcategoryId = subcategoryId });
        }
    }

    public class PointLoadType : ElementType { }
    public class LineLoadType : ElementType { }
    public class AreaLoadType : ElementType { }

    /// <summary>A point load: its location point, force and moment vectors and type.</summary>
    public class PointLoad : Element
    {
        [JsonProperty] internal XYZ Force { get; set; }
        [JsonProperty] internal XYZ Moment { get; set; }

        public static PointLoad Create(Document document, XYZ point, XYZ forceVector, XYZ momentVector, PointLoadType symbol, SketchPlane plane)
        {
            document.CheckModifiable();
            return document.AddElement(new PointLoad { LocationValue = new LocationPoint(point, 0), Force = forceVector, Moment = momentVector, TypeIdValue = symbol?.Id });
        }
    }

    /// <summary>A line load: its location line, force and moment vectors and type.</summary>
    public class LineLoad : Element
    {
        [JsonProperty] internal XYZ Force { get; set; }
        [JsonProperty] internal XYZ Moment { get; set; }

        public static LineLoad Create(Document document, XYZ startPoint, XYZ endPoint, XYZ forceVector, XYZ momentVector, LineLoadType symbol, SketchPlane plane)
        {
            document.CheckModifiable();
            return document.AddElement(new LineLoad { LocationValue = new LocationCurve(Line.CreateBound(startPoint, endPoint)), Force = forceVector, Moment = momentVector, TypeIdValue = symbol?.Id });
        }
    }

    /// <summary>An area load: its boundary loops, force vector and type.</summary>
    public class AreaLoad : Element
    {
        [JsonProperty] internal List<List<Curve>> Loops { get; set; } = new List<List<Curve>>();
        [JsonProperty] internal XYZ Force { get; set; }

        public static AreaLoad Create(Document document, IList<CurveLoop> loops, XYZ forceVector, AreaLoadType symbol)
        {
            document.CheckModifiable();
            return document.AddElement(new AreaLoad { Loops = loops.Select(l => l.ToList()).ToList(), Force = forceVector, TypeIdValue = symbol?.Id });
        }
    }
}

namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    // The namespace that WelviVio.Revit's using directives name.
    public enum StructuralSectionShape { }
}
