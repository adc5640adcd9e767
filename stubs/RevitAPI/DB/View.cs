// Stand-in for Revit's API (RevitAPI.dll): views and references.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined = 0, FloorPlan = 1, EngineeringPlan = 115, AreaPlan = 116, CeilingPlan = 2, Elevation = 3, Section = 117,
        Detail = 118, ThreeD = 4, Schedule = 5, DraftingView = 10, DrawingSheet = 6, Legend = 11, Report = 8,
        ProjectBrowser = 7, SystemBrowser = 12, CostReport = 119, LoadsReport = 120, PresureLossReport = 121,
        ColumnSchedule = 122, PanelSchedule = 123, Walkthrough = 124, Rendering = 125, Internal = 214,
    }

    public partial class View : Element
    {
        [JsonProperty("ViewType")]
        internal ViewType ViewTypeValue { get; set; } = ViewType.FloorPlan;

        [JsonProperty]
        public bool IsTemplate { get; set; }

        [JsonProperty]
        public int Scale { get; set; } = 100;

        [JsonProperty("Hidden")]
        internal List<int> HiddenIds { get; set; } = new List<int>();

        public ViewType ViewType { get { return ViewTypeValue; } }
        public string Title { get { return Name; } }
        /// <summary>
        /// These three give fixed directions and a zero origin in this stub, whereas Revit reports
        /// each view's own orientation and origin.
        /// </summary>
        public XYZ ViewDirection { get { return ViewTypeValue == ViewType.ThreeD ? new XYZ(-1, 1, -1).Normalize() : XYZ.BasisZ.Negate(); } }
        public XYZ RightDirection { get { return XYZ.BasisX; } }
        public XYZ Origin { get { return XYZ.Zero; } }
        [Newtonsoft.Json.JsonProperty("DetailLevel"), Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Coarse;
        public Level GenLevel { get { return Document?.GetElement(LevelId) as Level; } }

        public void HideElements(ICollection<ElementId> ids)
        {
            Document.CheckModifiable();
            foreach (var id in ids) if (!HiddenIds.Contains(id.IntegerValue)) HiddenIds.Add(id.IntegerValue);
        }

        public void UnhideElements(ICollection<ElementId> ids)
        {
            Document.CheckModifiable();
            foreach (var id in ids) HiddenIds.Remove(id.IntegerValue);
        }
    }

    public partial class Reference
    {
        internal Reference(Element element) { ElementId = element.Id; }
        internal Reference(ElementId id, XYZ globalPoint) { ElementId = id; GlobalPoint = globalPoint; }

        public ElementId ElementId { get; }
        public ElementId LinkedElementId { get; internal set; } = ElementId.InvalidElementId;
        public XYZ GlobalPoint { get; internal set; }
    }
}

namespace Autodesk.Revit.DB
{
    public enum FindReferenceTarget { Face = 4 }

    public class ReferenceWithContext
    {
        internal ReferenceWithContext(Reference reference, double proximity) { reference_ = reference; Proximity = proximity; }
        private readonly Reference reference_;
        internal double Proximity { get; }
    }

    /// <summary>Casts a ray and reports the elements passing the filter whose bounding box it meets, nearest first.</summary>
    public class ReferenceIntersector
    {
        private readonly ElementFilter filter;
        private readonly View3D view;

        public ReferenceIntersector(ElementFilter filter, FindReferenceTarget targetType, View3D view3d) { this.filter = filter; view = view3d; }

        public IList<ReferenceWithContext> Find(XYZ origin, XYZ direction)
        {
            var dir = direction.Normalize();
            var hits = new List<ReferenceWithContext>();
            foreach (var e in new FilteredElementCollector(view.Document).WherePasses(filter))
            {
                // Only axis-aligned bounding boxes are tested, so the hit point and proximity are
                // where the ray enters the box, unlike Revit, which intersects the elements'
                // actual faces; the target type argument is ignored.
                var box = e.get_BoundingBox(null);
                if (box == null) continue;
                double tMin = 0, tMax = double.MaxValue;
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    double o = origin[i], d = dir[i], lo = box.Min[i], hi = box.Max[i];
                    if (Math.Abs(d) < 1e-12) { hit = o >= lo - 1e-9 && o <= hi + 1e-9; continue; }
                    double t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    hit = tMin <= tMax;
                }
                if (hit) hits.Add(new ReferenceWithContext(new Reference(e.Id, origin + dir * tMin), tMin));
            }
            return hits.OrderBy(h => h.Proximity).ToList();
        }
    }
}
