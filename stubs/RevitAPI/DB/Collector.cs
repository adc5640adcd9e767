// Stand-in for Revit's API (RevitAPI.dll): FilteredElementCollector and the element filters; they
// really filter the document's elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : IDisposable
    {
        internal bool Inverted { get; set; }

        /// <summary>The filter's own test, before inversion.</summary>
        internal abstract bool Matches(Element element);

        internal bool Passes(Element element) { return Matches(element) != Inverted; }

        public bool PassesFilter(Element element) { return Passes(element); }
        /// <summary>
        /// Dispose does nothing in this stub, whereas Revit's releases the filter's native object.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class ElementQuickFilter : ElementFilter { }
    public abstract class ElementSlowFilter : ElementFilter { }
    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected readonly List<ElementFilter> filters;
        protected ElementLogicalFilter(IEnumerable<ElementFilter> filters) { this.filters = filters.ToList(); }
    }

    /// <summary>Matches elements of the class or of a subclass (as Revit does).</summary>
    public class ElementClassFilter : ElementQuickFilter
    {
        public ElementClassFilter(Type type) : this(type, false) { }
        internal ElementClassFilter(Type type, bool inverted) { ElementClass = type; Inverted = inverted; }
        internal Type ElementClass { get; }
        /// <summary>
        /// Any type is accepted here, unlike Revit, which throws ArgumentException for API-only
        /// classes such as Room or RoomTag that have no native counterpart; those have to be
        /// collected through a native base class such as SpatialElement.
        /// </summary>
        internal override bool Matches(Element element) { return ElementClass.IsInstanceOfType(element); }
    }

    public class ElementMulticlassFilter : ElementQuickFilter
    {
        private readonly List<Type> types;
        internal override bool Matches(Element element) { return types.Any(t => t.IsInstanceOfType(element)); }
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        public ElementCategoryFilter(BuiltInCategory category) : this(new ElementId((int)category), false) { }
        internal ElementCategoryFilter(ElementId categoryId, bool inverted) { CategoryId = categoryId; Inverted = inverted; }
        internal ElementId CategoryId { get; }
        internal override bool Matches(Element element) { return FilteredElementCollector.CategoryIdOf(element) == CategoryId.IntegerValue; }
    }

    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly List<int> ids;
        internal override bool Matches(Element element) { var id = FilteredElementCollector.CategoryIdOf(element); return id.HasValue && ids.Contains(id.Value); }
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }
        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }
        internal override bool Matches(Element element) { return filters.Any(f => f.Passes(element)); }
    }

    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        internal ElementIsElementTypeFilter(bool inverted) { Inverted = inverted; }
        internal override bool Matches(Element element) { return element is ElementType; }
    }

    /// <summary>Matches the view-specific elements owned by a view.</summary>
    public class ElementOwnerViewFilter : ElementQuickFilter
    {
        public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }
        internal ElementOwnerViewFilter(ElementId viewId, bool inverted) { ViewId = viewId; Inverted = inverted; }
        internal ElementId ViewId { get; }
        internal override bool Matches(Element element) { return element.OwnerViewId == ViewId; }
    }

    public class ElementLevelFilter : ElementQuickFilter
    {
        internal ElementId LevelId { get; }
        internal override bool Matches(Element element) { return element.LevelId == LevelId; }
    }

    public class ExclusionFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> ids;
        internal ExclusionFilter(ICollection<ElementId> idsToExclude) { ids = new HashSet<ElementId>(idsToExclude); }
        internal override bool Matches(Element element) { return !ids.Contains(element.Id); }
    }

    public class FamilyInstanceFilter : ElementQuickFilter
    {
        internal ElementId FamilySymbolId { get; }
        internal override bool Matches(Element element) { return element is FamilyInstance && element.GetTypeId() == FamilySymbolId; }
    }

    /// <summary>Matches elements whose bounding box meets the outline (touching counts, within the tolerance).</summary>
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0, false) { }
        internal BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) { Outline = outline; Tolerance = tolerance; Inverted = inverted; }
        internal Outline Outline { get; }
        internal double Tolerance { get; }
        internal override bool Matches(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box != null && FilteredElementCollector.BoxesMeet(box.Min, box.Max, Outline.MinimumPoint, Outline.MaximumPoint, Tolerance + 1e-9);
        }
    }

    /// <summary>Matches elements whose bounding box lies inside the outline.</summary>
    public class BoundingBoxIsInsideFilter : ElementQuickFilter
    {
        internal Outline Outline { get; }
        internal double Tolerance { get; }
        internal override bool Matches(Element element)
        {
            var box = element.get_BoundingBox(null);
            if (box == null) return false;
            double t = Tolerance + 1e-9;
            var lo = Outline.MinimumPoint; var hi = Outline.MaximumPoint;
            return box.Min.X >= lo.X - t && box.Min.Y >= lo.Y - t && box.Min.Z >= lo.Z - t && box.Max.X <= hi.X + t && box.Max.Y <= hi.Y + t && box.Max.Z <= hi.Z + t;
        }
    }

    /// <summary>Matches elements whose geometry meets the given element's; the stand-in compares their
    /// bounding boxes (touching counts). The element itself is not matched.</summary>
    public class ElementIntersectsElementFilter : ElementSlowFilter
    {
        private readonly Element element;
        public ElementIntersectsElementFilter(Element element) : this(element, false) { }
        internal ElementIntersectsElementFilter(Element element, bool inverted) { this.element = element; Inverted = inverted; }
        internal override bool Matches(Element other)
        {
            if (other == element || (other.Document == element.Document && other.Id == element.Id)) return false;
            var a = element.get_BoundingBox(null);
            var b = other.get_BoundingBox(null);
            return a != null && b != null && FilteredElementCollector.BoxesMeet(a.Min, a.Max, b.Min, b.Max, 1e-6);
        }
    }

    /// <summary>Collects the document's elements, or those of one view, through filters that combine as AND.</summary>
    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private readonly Document document;
        private readonly View view;
        private readonly List<ElementFilter> filters = new List<ElementFilter>();
        private HashSet<ElementId> restrictTo;

        public FilteredElementCollector(Document document) { this.document = document; }

        /// <summary>The elements of a view: its own view-specific elements and the model elements it shows.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            this.document = document;
            view = document.GetElement(viewId) as View;
            if (view == null) throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view.");
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            this.document = document;
            restrictTo = new HashSet<ElementId>(elementIds);
        }

        internal static int? CategoryIdOf(Element element)
        {
            var stored = element.CategoryName;
            if (string.IsNullOrEmpty(stored)) return null;
            BuiltInCategory bic;
            if (Enum.TryParse(stored, out bic)) return (int)bic;
            int id;
            return int.TryParse(stored, out id) ? id : (int?)null;
        }

        internal static bool BoxesMeet(XYZ aMin, XYZ aMax, XYZ bMin, XYZ bMax, double t)
        {
            return aMin.X <= bMax.X + t && bMin.X <= aMax.X + t && aMin.Y <= bMax.Y + t && bMin.Y <= aMax.Y + t && aMin.Z <= bMax.Z + t && bMin.Z <= aMax.Z + t;
        }

        /// <summary>Whether a view shows an element: its own view-specific elements, and the model
        /// elements (not types, views or other non-graphic elements) not hidden in it; a plan, those of its own level.</summary>
        internal static bool IsInView(Element e, View view)
        {
            if (view.HiddenIds.Contains(e.Id.IntegerValue)) return false;
            if (e.ViewSpecific) return e.OwnerViewId == view.Id;
            if (e is ElementType || e is View || e is Family || e is GraphicsStyle || e is Material || e is SketchPlane || e is ProjectInfo
                || e is ProjectLocation || e is SiteLocation)
                return false;
            if (view is ViewPlan && view.LevelIdValue != null && e.LevelIdValue != null && e.LevelIdValue != view.LevelIdValue) return false;
            return e.Location != null || e is Group || e is Level || e is Grid;
        }

        /// <summary>
        /// Nothing here requires a filter, so a bare collector yields every candidate, whereas
        /// Revit throws InvalidOperationException when a collector with no filter applied is
        /// iterated or its elements are extracted.
        /// </summary>
        private IEnumerable<Element> Candidates()
        {
            IEnumerable<Element> all = document.Elements.ToList();
            if (view != null) all = all.Where(e => IsInView(e, view));
            if (restrictTo != null) all = all.Where(e => restrictTo.Contains(e.Id));
            foreach (var f in filters.ToList()) { var filter = f; all = all.Where(e => filter.Passes(e)); }
            return all;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter) { filters.Add(filter); return this; }
        public FilteredElementCollector OfClass(Type type) { return WherePasses(new ElementClassFilter(type)); }
        public FilteredElementCollector OfCategory(BuiltInCategory category) { return WherePasses(new ElementCategoryFilter(category)); }
        public FilteredElementCollector WhereElementIsNotElementType() { return WherePasses(new ElementIsElementTypeFilter(true)); }

        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            // An empty collection is silently ignored here, whereas Revit throws ArgumentException
            // when the set of ids to exclude is empty.
            if (idsToExclude.Count > 0) filters.Add(new ExclusionFilter(idsToExclude));
            return this;
        }

        public IList<Element> ToElements() { return Candidates().ToList(); }
        public ICollection<ElementId> ToElementIds() { return Candidates().Select(e => e.Id).ToList(); }
        public Element FirstElement() { return Candidates().FirstOrDefault(); }
        public FilteredElementIterator GetElementIterator() { return new FilteredElementIterator(Candidates().ToList()); }

        public IEnumerator<Element> GetEnumerator() { return Candidates().ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void Dispose() { }
    }

    public class FilteredElementIterator : IEnumerator<Element>
    {
        private readonly IList<Element> items;
        private int index = -1;
        internal FilteredElementIterator(IList<Element> items) { this.items = items; }
        public Element Current { get { return index >= 0 && index < items.Count ? items[index] : null; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++index < items.Count; }
        public void Reset() { index = -1; }
        public void Dispose() { }
    }

    public class FilteredElementIdIterator : IEnumerator<ElementId>
    {
        private readonly IList<ElementId> items;
        private int index = -1;
        public ElementId Current { get { return index >= 0 && index < items.Count ? items[index] : null; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++index < items.Count; }
        public void Reset() { index = -1; }
        public void Dispose() { }
    }
}
