// Stand-in for Revit's custom export (CustomExporter, IExportContext and the render nodes). Rendering stays
// plain: the exporter walks the view's model elements (and linked documents) and hands each element's simple
// geometry to the context: a tube along a curve element, a box at a point element, a family instance as an
// instance of its symbol's box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum RenderNodeAction { Proceed = 0, Skip = 1 }

    /// <summary>
    /// Revit also defines AtEachPoint and OnePerFace. This stub has only per-facet normals, and
    /// PolymeshTopology always reports OnEachFacet.
    /// </summary>
    public enum DistributionOfNormals { OnEachFacet = 2 }

    public abstract class RenderNode : APIObject
    {
        public string NodeName { get; internal set; } = "";
    }

    public class CameraInfo
    {
    }

    public class ViewNode : RenderNode
    {
        internal ViewNode(ElementId viewId) { ViewId = viewId; }
        public ElementId ViewId { get; }
        /// <summary>Tessellation density 0..15 (default 8): here the number of sides of a round section grows with it.</summary>
        public int LevelOfDetail { get; set; } = 8;
        /// <summary>
        /// Returns an empty CameraInfo with no data. Revit's CameraInfo carries the view's camera
        /// settings, such as its extents and whether it is a perspective view.
        /// </summary>
        public CameraInfo GetCameraInfo() { return new CameraInfo(); }
    }

    public class GroupNode : RenderNode
    {
        private readonly ElementId symbolId;
        private readonly Transform transform;
        internal GroupNode(ElementId symbolId, Transform transform) { this.symbolId = symbolId; this.transform = transform; }
        public ElementId GetSymbolId() { return symbolId; }
        public Transform GetTransform() { return transform; }
    }

    public class InstanceNode : GroupNode
    {
        internal InstanceNode(ElementId symbolId, Transform transform) : base(symbolId, transform) { }
    }

    public class LinkNode : GroupNode
    {
        private readonly Document document;
        internal LinkNode(Document document, ElementId linkTypeId, Transform transform) : base(linkTypeId, transform) { this.document = document; }
        public Document GetDocument() { return document; }
    }

    /// <summary>
    /// The exporter here never creates an RPCNode or a LightNode, so OnRPC and OnLight are never
    /// called. Revit calls them for RPC content and light sources in the view.
    /// </summary>
    public class RPCNode : GroupNode
    {
        internal RPCNode(ElementId symbolId, Transform transform) : base(symbolId, transform) { }
    }

    public class FaceNode : RenderNode
    {
    }

    public class LightNode : RenderNode
    {
    }

    public class MaterialNode : RenderNode
    {
        internal MaterialNode(ElementId materialId, Color color) { MaterialId = materialId; Color = color; }
        public ElementId MaterialId { get; }
        public Color Color { get; }
        public double Transparency { get; internal set; }
        /// <summary>
        /// Transparency, Smoothness and Glossiness are never taken from the material, so every node
        /// reports 0, 50 and 50. Revit fills them in from the material's appearance.
        /// </summary>
        public int Smoothness { get; internal set; } = 50;
        public int Glossiness { get; internal set; } = 50;
    }

    public class PolymeshFacet
    {
        internal PolymeshFacet(int v1, int v2, int v3) { V1 = v1; V2 = v2; V3 = v3; }
        public int V1 { get; }
        public int V2 { get; }
        public int V3 { get; }
    }

    /// <summary>A triangle mesh: points, one normal per facet, no UVs.</summary>
    public class PolymeshTopology
    {
        private readonly List<XYZ> points;
        private readonly List<PolymeshFacet> facets;
        private readonly List<XYZ> normals;

        internal PolymeshTopology(List<XYZ> points, List<PolymeshFacet> facets)
        {
            this.points = points;
            this.facets = facets;
            normals = facets.Select(f => (points[f.V2] - points[f.V1]).CrossProduct(points[f.V3] - points[f.V1]).Normalize()).ToList();
        }

        public int NumberOfPoints { get { return points.Count; } }
        public int NumberOfFacets { get { return facets.Count; } }
        public int NumberOfNormals { get { return normals.Count; } }
        /// <summary>
        /// Always zero, and GetUVs returns an empty list. Revit's polymeshes carry texture
        /// coordinates.
        /// </summary>
        public int NumberOfUVs { get { return 0; } }
        public DistributionOfNormals DistributionOfNormals { get { return DistributionOfNormals.OnEachFacet; } }
        public IList<XYZ> GetPoints() { return points; }
        public IList<XYZ> GetNormals() { return normals; }
        public IList<UV> GetUVs() { return new List<UV>(); }
        public IList<PolymeshFacet> GetFacets() { return facets; }
    }

    public interface IExportContext
    {
        bool Start();
        void Finish();
        bool IsCanceled();
        RenderNodeAction OnViewBegin(ViewNode node);
        void OnViewEnd(ElementId elementId);
        RenderNodeAction OnElementBegin(ElementId elementId);
        void OnElementEnd(ElementId elementId);
        RenderNodeAction OnInstanceBegin(InstanceNode node);
        void OnInstanceEnd(InstanceNode node);
        RenderNodeAction OnLinkBegin(LinkNode node);
        void OnLinkEnd(LinkNode node);
        RenderNodeAction OnFaceBegin(FaceNode node);
        void OnFaceEnd(FaceNode node);
        void OnRPC(RPCNode node);
        void OnLight(LightNode node);
        void OnMaterial(MaterialNode node);
        void OnPolymesh(PolymeshTopology node);
    }

    public class CustomExporter : IDisposable
    {
        private readonly Document document;
        private readonly IExportContext context;

        public CustomExporter(Document document, IExportContext context)
        {
            if (document == null || context == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The document and the context must be given.");
            this.document = document;
            this.context = context;
        }

        /// <summary>Start, the view with its elements (links inside their link instance), Finish.</summary>
        public void Export(View3D view)
        {
            if (view == null || view.Document != document) throw new Autodesk.Revit.Exceptions.ArgumentException("The view is not a 3D view of this document.");
            if (!context.Start()) return;
            var node = new ViewNode(view.Id);
            if (context.OnViewBegin(node) == RenderNodeAction.Proceed)
                ExportElements(document, view, node.LevelOfDetail);
            context.OnViewEnd(view.Id);
            context.Finish();
        }

        public void Dispose() { }

        /// <summary>Model elements with a location that the view shows (in a link: all of them).</summary>
        private static bool IsShown(Element e, View view)
        {
            if (e is ElementType || e is View || e is CurveElement || e.ViewSpecific || e.Location == null) return false;
            if (e.Category == null || e.Category.CategoryType != CategoryType.Model) return false;
            return view == null || (!e.IsHidden(view) && !view.GetCategoryHidden(e.Category.Id));
        }

        private void ExportElements(Document doc, View view, int lod)
        {
            foreach (var e in doc.Elements.Where(x => IsShown(x, view)).ToList())
            {
                if (context.IsCanceled()) return;
                if (context.OnElementBegin(e.Id) == RenderNodeAction.Skip) continue;
                var link = e as RevitLinkInstance;
                if (link != null)
                {
                    var linkDoc = link.GetLinkDocument();
                    var linkNode = new LinkNode(linkDoc, link.GetTypeId(), PlacementOf(e));
                    if (linkDoc != null && context.OnLinkBegin(linkNode) == RenderNodeAction.Proceed)
                    {
                        ExportElements(linkDoc, null, lod);
                        context.OnLinkEnd(linkNode);
                    }
                }
                else if (e is FamilyInstance && e.Location is LocationPoint)
                {
                    var instance = new InstanceNode(e.GetTypeId(), PlacementOf(e));
                    if (context.OnInstanceBegin(instance) == RenderNodeAction.Proceed)
                    {
                        ExportMesh(e, Box(XYZ.Zero, 1, 1, 1));
                        context.OnInstanceEnd(instance);
                    }
                }
                else if (e.Location is LocationCurve lc)
                    ExportMesh(e, Tube(lc.Curve, e as MEPCurve, lod));
                else if (e.Location is LocationPoint lp)
                    ExportMesh(e, Box(lp.Point, 1, 1, 1));
                context.OnElementEnd(e.Id);
            }
        }

        private void ExportMesh(Element e, PolymeshTopology mesh)
        {
            context.OnMaterial(MaterialOf(e));
            var face = new FaceNode();
            if (context.OnFaceBegin(face) == RenderNodeAction.Proceed) context.OnPolymesh(mesh);
            context.OnFaceEnd(face);
        }

        private static Transform PlacementOf(Element e)
        {
            var lp = e.Location as LocationPoint;
            if (lp == null) return Transform.Identity;
            return Transform.CreateTranslation(lp.Point).Multiply(Transform.CreateRotation(XYZ.BasisZ, lp.Rotation));
        }

        /// <summary>The material named by the element's (or its type's) "材质"/"Material" parameter, else grey.</summary>
        private static MaterialNode MaterialOf(Element e)
        {
            foreach (var holder in new[] { e, e.Document.GetElement(e.GetTypeId()) })
            {
                var p = holder?.LookupParameter("材质") ?? holder?.LookupParameter("Material");
                var material = p != null && p.StorageType == StorageType.ElementId ? e.Document.GetElement(p.AsElementId()) as Material : null;
                if (material != null) return new MaterialNode(material.Id, material.Color) { NodeName = material.Name };
            }
            return new MaterialNode(ElementId.InvalidElementId, new Color(127, 127, 127));
        }

        /// <summary>A closed box, base centre at the point.</summary>
        private static PolymeshTopology Box(XYZ at, double x, double y, double z)
        {
            var points = new List<XYZ>();
            for (int i = 0; i < 8; i++)
                points.Add(at + new XYZ(((i & 1) - 0.5) * x, (((i >> 1) & 1) - 0.5) * y, ((i >> 2) & 1) * z));
            int[] quads = { 0, 2, 3, 1, 4, 5, 7, 6, 0, 1, 5, 4, 2, 6, 7, 3, 0, 4, 6, 2, 1, 3, 7, 5 };
            var facets = new List<PolymeshFacet>();
            for (int q = 0; q < quads.Length; q += 4)
            {
                facets.Add(new PolymeshFacet(quads[q], quads[q + 1], quads[q + 2]));
                facets.Add(new PolymeshFacet(quads[q], quads[q + 2], quads[q + 3]));
            }
            return new PolymeshTopology(points, facets);
        }

        /// <summary>An open tube along the curve's tessellation: a round section (more sides at a higher level of
        /// detail) for a round MEP curve, a rectangle for a rectangular one, else a 1 ft square.</summary>
        private static PolymeshTopology Tube(Curve curve, MEPCurve mep, int lod)
        {
            bool round = mep != null && mep.Diameter > 0;
            double w = round ? mep.Diameter : mep != null && mep.Width > 0 ? mep.Width : 1;
            double h = round ? mep.Diameter : mep != null && mep.Height > 0 ? mep.Height : 1;
            int sides = round ? Math.Max(4, 2 * lod) : 4;
            var path = curve.Tessellate();
            var points = new List<XYZ>();
            var facets = new List<PolymeshFacet>();
            for (int k = 0; k < path.Count; k++)
            {
                var dir = (path[Math.Min(k + 1, path.Count - 1)] - path[Math.Max(k - 1, 0)]).Normalize();
                var side = Math.Abs(dir.Z) > 0.99 ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(dir).Normalize();
                var up = dir.CrossProduct(side);
                for (int s = 0; s < sides; s++)
                {
                    double a = 2 * Math.PI * (s + (round ? 0 : 0.5)) / sides;
                    double cx = Math.Cos(a), cy = Math.Sin(a);
                    if (!round) { cx = Math.Sign(cx) * 0.5; cy = Math.Sign(cy) * 0.5; } else { cx *= 0.5; cy *= 0.5; }
                    points.Add(path[k] + side * (cx * w) + up * (cy * h));
                    if (k == 0) continue;
                    int a0 = (k - 1) * sides + s, a1 = (k - 1) * sides + (s + 1) % sides, b0 = a0 + sides, b1 = a1 + sides;
                    facets.Add(new PolymeshFacet(a0, a1, b1));
                    facets.Add(new PolymeshFacet(a0, b1, b0));
                }
            }
            return new PolymeshTopology(points, facets);
        }
    }
}
