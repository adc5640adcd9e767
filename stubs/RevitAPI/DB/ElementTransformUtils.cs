// Stand-in for Revit's API (RevitAPI.dll): moving, rotating, copying and mirroring elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only UseDestinationTypes is defined in this stub, while Revit's DuplicateTypeAction also
    /// offers Abort to cancel the copy.
    /// </summary>
    public enum DuplicateTypeAction { UseDestinationTypes = 0 }

    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }

    public class DuplicateTypeNamesHandlerArgs { }

    public class CopyPasteOptions
    {
        private IDuplicateTypeNamesHandler handler;
        public void SetDuplicateTypeNamesHandler(IDuplicateTypeNamesHandler handler) { this.handler = handler; }
    }

    public static class ElementTransformUtils
    {
        /// <summary>Applies a rigid transform to an element's placement (group members go along).</summary>
        internal static void Apply(Element e, Transform t, bool reflects)
        {
            switch (e)
            {
                case Group g:
                    foreach (var id in g.MemberIds) { var m = e.Document.GetElement(id); if (m != null) Apply(m, t, reflects); }
                    break;
                case TextElement text:
                    text.CoordValue = t.OfPoint(text.CoordValue);
                    text.RotationValue = Angle(t.OfVector(text.BaseDirection));
                    return;
                case IndependentTag tag:
                    tag.HeadPositionValue = t.OfPoint(tag.HeadPositionValue);
                    return;
                case ReferencePlane rp:
                    rp.BubbleEndValue = t.OfPoint(rp.BubbleEndValue);
                    rp.FreeEndValue = t.OfPoint(rp.FreeEndValue);
                    rp.CutVector = t.OfVector(rp.CutVector);
                    return;
                case Dimension d:
                    if (d.CurveValue != null) d.CurveValue = d.CurveValue.CreateTransformed(t);
                    return;
            }
            if (e.LocationValue is LocationPoint lp)
            {
                var dir = t.OfVector(Transform.CreateRotation(XYZ.BasisZ, lp.Rotation).OfVector(XYZ.BasisX));
                e.LocationValue = new LocationPoint(t.OfPoint(lp.Point), Angle(dir));
                if (reflects && e is FamilyInstance fi) fi.MirroredValue = !fi.MirroredValue;
            }
            else if (e.LocationValue is LocationCurve lc && lc.Curve != null)
                e.LocationValue = new LocationCurve(lc.Curve.CreateTransformed(t));
        }

        private static double Angle(XYZ dir)
        {
            double a = Math.Atan2(dir.Y, dir.X);
            return Math.Abs(a) < 1e-12 ? 0 : a < 0 ? a + 2 * Math.PI : a;
        }

        private static Element Get(Document document, ElementId id)
        {
            var e = document.GetElement(id);
            if (e == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element " + id + " is not in the document.");
            return e;
        }

        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            document.CheckModifiable();
            Apply(Get(document, elementToMove), Transform.CreateTranslation(translation), false);
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            foreach (var id in elementsToMove) MoveElement(document, id, translation);
        }

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            document.CheckModifiable();
            Apply(Get(document, elementToRotate), Transform.CreateRotationAtPoint(axis.Direction, angle, axis.GetEndPoint(0)), false);
        }

        public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            foreach (var id in elementsToRotate) RotateElement(document, id, axis, angle);
        }

        /// <summary>Copies elements (a group with its members) and moves the copies.</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            return CopyElements(document, new List<ElementId> { elementToCopy }, translation);
        }

        /// <summary>
        /// This overload is internal in this stub, while Revit exposes CopyElements(Document,
        /// ICollection&lt;ElementId&gt;, XYZ) publicly, so code outside this assembly must use
        /// CopyElement or the transform overload.
        /// </summary>
        internal static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            return CopyElements(document, elementsToCopy, document, Transform.CreateTranslation(translation), null);
        }

        /// <summary>
        /// The options argument is ignored here, so no duplicate-type-names handler is ever called.
        /// In Revit the handler set on CopyPasteOptions is called when copied types clash by name
        /// with types in the destination document.
        /// </summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            destinationDocument.CheckModifiable();
            var sources = elementsToCopy.Select(id => Get(sourceDocument, id)).ToList();
            var withMembers = sources.Concat(sources.OfType<Group>().SelectMany(g => g.MemberIds.Select(sourceDocument.GetElement))).Where(e => e != null).Distinct().ToList();
            var map = destinationDocument.CopyFrom(sourceDocument, withMembers);
            var t = transform ?? Transform.Identity;
            foreach (var e in sources)
            {
                var copy = map[e.Id];
                if (!t.IsIdentity) Apply(copy, t, false);
            }
            return sources.Select(e => map[e.Id].Id).ToList();
        }

        /// <summary>Copies view-specific elements from one view to another (between documents too).</summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform additionalTransform, CopyPasteOptions options)
        {
            var ids = CopyElements(sourceView.Document, elementsToCopy, destinationView.Document, additionalTransform, options);
            foreach (var id in ids)
            {
                var e = destinationView.Document.GetElement(id);
                if (e.OwnerViewIdValue != null) e.OwnerViewIdValue = destinationView.Id;
            }
            return ids;
        }

        public static void MirrorElement(Document document, ElementId elementToMirror, Plane plane)
        {
            MirrorElements(document, new List<ElementId> { elementToMirror }, plane, true);
        }

        /// <summary>Mirrors elements about a plane; with mirrorCopies the originals stay and mirrored copies are made.</summary>
        public static IList<ElementId> MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies)
        {
            document.CheckModifiable();
            var ids = mirrorCopies ? CopyElements(document, elementsToMirror, XYZ.Zero).ToList() : elementsToMirror.ToList();
            var t = Transform.CreateReflection(plane);
            foreach (var id in ids) Apply(Get(document, id), t, true);
            return mirrorCopies ? ids : new List<ElementId>();
        }
    }
}
