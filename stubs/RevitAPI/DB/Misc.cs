// Stand-in for Revit's API (RevitAPI.dll): sub-transactions, iterators, external file references,
// images, direct shapes, meshes and the remaining small element classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A part of an open transaction that can be rolled back on its own.</summary>
    public class SubTransaction : IDisposable
    {
        private readonly Document document;
        private JObject snapshot;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) { this.document = document; }

        public TransactionStatus GetStatus() { return status; }
        public bool HasStarted() { return status == TransactionStatus.Started; }
        public bool HasEnded() { return status == TransactionStatus.Committed || status == TransactionStatus.RolledBack; }

        public TransactionStatus Start()
        {
            document.CheckModifiable();
            snapshot = document.ToJson();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has not been started.");
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (status != TransactionStatus.Started) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction has not been started.");
            document.FromJson(snapshot);
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose() { if (status == TransactionStatus.Started) RollBack(); }
    }

    public class ElementSetIterator : APIIterator
    {
        internal ElementSetIterator(IEnumerable items) : base(items) { }
    }

    public partial class ElementSet
    {
        public ElementSetIterator ForwardIterator() { return new ElementSetIterator(this); }
    }

    public class IntersectionResultArrayIterator : APIIterator
    {
        internal IntersectionResultArrayIterator(IEnumerable items) : base(items) { }
    }

    public partial class IntersectionResultArray
    {
        public IntersectionResultArrayIterator ForwardIterator() { return new IntersectionResultArrayIterator(this); }
    }

    public partial class CategoryNameMap
    {
        [System.Runtime.CompilerServices.IndexerName("Indexer")]
        public Category this[string key] { get { return get_Item(key); } }
    }

    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; }
        internal ElementId HostElementId { get; }
    }

    public enum ExternalFileReferenceType { RevitLink = 4 }

    public class ExternalFileReference
    {
        private readonly string path;
        internal ExternalFileReference(ExternalFileReferenceType type, string path) { ExternalFileReferenceType = type; this.path = path; }
        public ExternalFileReferenceType ExternalFileReferenceType { get; }
        public ModelPath GetAbsolutePath() { return new FilePath(path); }
    }

    public static class ExternalFileUtils
    {
        public static ICollection<ElementId> GetAllExternalFileReferences(Document document)
        {
            return document.Elements.Where(e => e.IsExternalFileReference()).Select(e => e.Id).ToList();
        }
    }

    public partial class Element
    {
        /// <summary>
        /// Only Revit link types count as external file references in this stub, while Revit also
        /// reports other linked files, such as CAD links, as references.
        /// </summary>
        public bool IsExternalFileReference() { return this is RevitLinkType; }

        public ExternalFileReference GetExternalFileReference()
        {
            var link = this as RevitLinkType;
            if (link == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The element is not an external file reference.");
            return new ExternalFileReference(ExternalFileReferenceType.RevitLink, link.LinkPath);
        }
    }

    /// <summary>A raster image type; the stand-in keeps no pixels, so its image is blank.</summary>
    public class ImageType : ElementType
    {
        public System.Drawing.Bitmap GetImage() { return new System.Drawing.Bitmap(1, 1); }
    }

    public class DirectShape : Element
    {
        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            document.CheckModifiable();
            var shape = document.AddElement(new DirectShape());
            shape.CategoryName = categoryId.IntegerValue.ToString();
            return shape;
        }
    }

    public class Mesh : GeometryObject
    {
        internal Mesh(IList<XYZ> vertices) { Vertices = vertices; }
        public IList<XYZ> Vertices { get; }
        public int NumTriangles { get { return Math.Max(0, Vertices.Count - 2); } }
        /// <summary>Triangle i of the fan: vertices 0, i + 1, i + 2.</summary>
        public MeshTriangle get_Triangle(int index) { return new MeshTriangle(0, (uint)index + 1, (uint)index + 2); }
    }

    public class MeshTriangle : APIObject
    {
        private readonly uint[] indices;
        internal MeshTriangle(uint a, uint b, uint c) { indices = new[] { a, b, c }; }
        public uint get_Index(int i) { return indices[i]; }
    }

    public partial class PlanarFace
    {
        /// <summary>The face's edge-loop points (a fan of triangles over them).</summary>
        public Mesh Triangulate()
        {
            // The start point of every edge in every loop goes into one list, so a face with holes
            // yields a single fan spanning outer and inner loops, unlike Revit's Triangulate,
            // which covers only the face itself.
            var points = new List<XYZ>();
            foreach (EdgeArray loop in EdgeLoops)
                foreach (Edge e in loop)
                    points.Add(e.AsCurve().GetEndPoint(0));
            return new Mesh(points);
        }
    }

    public partial class GeometryElement
    {
        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = new List<XYZ>();
            // Only curves, points and instances feed the box here; solids and other geometry add
            // nothing, whereas Revit's box bounds all of the element's geometry.
            foreach (var o in items)
            {
                if (o is Curve c) points.AddRange(c.Tessellate());
                else if (o is Point p) points.Add(p.Coord);
                else if (o is GeometryInstance gi) { var b = gi.GetInstanceGeometry().GetBoundingBox(); if (b != null) { points.Add(b.Min); points.Add(b.Max); } }
            }
            if (points.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(q => q.X), points.Min(q => q.Y), points.Min(q => q.Z)),
                Max = new XYZ(points.Max(q => q.X), points.Max(q => q.Y), points.Max(q => q.Z)),
            };
        }
    }

    public partial class Transform
    {
        /// <summary>
        /// Any index other than 0 or 1 returns BasisZ in this stub, while Revit accepts only 0 to
        /// 2.
        /// </summary>
        public XYZ get_Basis(int index) { return index == 0 ? BasisX : index == 1 ? BasisY : BasisZ; }
    }

    public class WallFoundation : Element { }

    public class Floor : HostObject { }
}

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(Autodesk.Revit.DB.LinkElementId roomId, Autodesk.Revit.DB.UV point, Autodesk.Revit.DB.ElementId viewId)
        {
            return Autodesk.Revit.DB.Architecture.RoomTag.Create(document, roomId.HostElementId, point, viewId);
        }
    }
}
