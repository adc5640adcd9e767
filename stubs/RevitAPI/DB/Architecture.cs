// Stand-in for Revit's API (RevitAPI.dll): spatial elements (rooms; spaces derive from SpatialElement), their
// boundaries, plan topology and area/volume settings. A spatial element keeps its boundary in the model file
// as "Boundary": [[{"Curve": {…}, "ElementId": 12}, …], …] (outer loop first, then holes), as Revit keeps it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB
{
    public enum SpatialElementBoundaryLocation { Finish = 0, Center = 1, CoreBoundary = 2, CoreCenter = 3 }

    public enum SpatialElementType { Room = 0, Space = 1, Area = 2 }

    public class SpatialElementBoundaryOptions
    {
    }

    /// <summary>One piece of a boundary loop: its curve and the element that bounds it there.</summary>
    public class BoundarySegment : IDisposable
    {
        /// <summary>A segment (the stand-in's way to build a boundary; Revit makes them itself).</summary>
        [JsonConstructor]
        internal BoundarySegment(Curve curve, ElementId elementId, ElementId linkElementId = null)
        {
            Curve = curve;
            ElementIdValue = elementId;
            LinkElementIdValue = linkElementId;
        }

        [JsonProperty("Curve")]
        internal Curve Curve { get; }

        [JsonProperty("ElementId")]
        internal ElementId ElementIdValue { get; }

        [JsonProperty("LinkElementId")]
        internal ElementId LinkElementIdValue { get; }

        public ElementId ElementId { get { return ElementIdValue ?? ElementId.InvalidElementId; } }
        public ElementId LinkElementId { get { return LinkElementIdValue ?? ElementId.InvalidElementId; } }
        public Curve GetCurve() { return Curve?.Clone(); }
        public void Dispose() { }
    }

    /// <summary>Rooms, spaces and areas: a number, a level, a location point and a boundary.</summary>
    public abstract class SpatialElement : Element
    {
        [JsonProperty]
        internal string Number { get; set; }

        /// <summary>The boundary loops as kept in the model (empty for an unplaced or unbounded element).</summary>
        [JsonProperty("Boundary")]
        internal List<List<BoundarySegment>> BoundaryValue { get; set; } = new List<List<BoundarySegment>>();

        internal Level Level { get { return Document?.GetElement(LevelId) as Level; } }

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            if (options == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The options are null.");
            return BoundaryValue.Select(loop => (IList<BoundarySegment>)loop.Where(s => s != null)
                .Select(s => new BoundarySegment(s.Curve, s.ElementIdValue, s.LinkElementIdValue)).ToList()).ToList();
        }

        internal static double SignedArea(IEnumerable<Curve> loop)
        {
            var points = new List<XYZ>();
            foreach (var c in loop)
            {
                var t = c.Tessellate();
                points.AddRange(t.Take(t.Count - 1));
            }
            double a = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i]; var q = points[(i + 1) % points.Count];
                a += p.X * q.Y - q.X * p.Y;
            }
            return a / 2;
        }

        /// <summary>Places the element on a level at a point, bounded by closed loops (the stand-in's way to build a model).</summary>
        internal void Place(Level level, XYZ point, IEnumerable<IEnumerable<BoundarySegment>> loops)
        {
            LevelIdValue = level?.Id;
            BoundaryValue = loops?.Select(l => l.ToList()).ToList() ?? new List<List<BoundarySegment>>();
            LocationValue = point == null ? null : new LocationPoint(point, 0);
        }
    }

    /// <summary>A closed loop of bounding elements in a level's plan.</summary>
    public class PlanCircuit : APIObject
    {
        internal PlanCircuit(Level level, List<BoundarySegment> loop, bool roomLocated)
        {
            Level = level; Loop = loop; IsRoomLocated = roomLocated;
        }

        internal Level Level { get; }
        internal List<BoundarySegment> Loop { get; }
        public bool IsRoomLocated { get; }
        public double Area { get { return Math.Abs(SpatialElement.SignedArea(Loop.Select(s => s.Curve))); } }

        internal UV GetPointInside()
        {
            var pts = Loop.SelectMany(s => s.Curve.Tessellate()).ToList();
            return pts.Count == 0 ? new UV(0, 0) : new UV(pts.Average(p => p.X), pts.Average(p => p.Y));
        }
    }

    public class PlanCircuitSet : APIObject, IEnumerable
    {
        internal readonly List<PlanCircuit> Items = new List<PlanCircuit>();
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    /// <summary>The circuits of a level: here the boundary loops of the rooms placed on it.</summary>
    public class PlanTopology : APIObject
    {
        internal PlanTopology(Document document, Level level)
        {
            Level = level;
            foreach (var room in document.Elements.OfType<Room>().Where(r => r.LevelId == level.Id))
                foreach (var loop in room.BoundaryValue)
                    Circuits.Items.Add(new PlanCircuit(level, loop, true));
        }

        internal Level Level { get; }
        public PlanCircuitSet Circuits { get; } = new PlanCircuitSet();
    }

    public partial class Document
    {
        public PlanTopology get_PlanTopology(Level level) { return new PlanTopology(this, level); }
    }

    /// <summary>The document's area and volume computation settings.</summary>
    public class AreaVolumeSettings : Element
    {
        [JsonProperty("BoundaryLocations")]
        internal Dictionary<SpatialElementType, SpatialElementBoundaryLocation> BoundaryLocations { get; set; } = new Dictionary<SpatialElementType, SpatialElementBoundaryLocation>();

        public static AreaVolumeSettings GetAreaVolumeSettings(Document document)
        {
            return document.Elements.OfType<AreaVolumeSettings>().FirstOrDefault() ?? document.AddElement(new AreaVolumeSettings { Name = "Area and Volume Computations" });
        }

        public SpatialElementBoundaryLocation GetSpatialElementBoundaryLocation(SpatialElementType type)
        {
            return BoundaryLocations.TryGetValue(type, out var l) ? l : SpatialElementBoundaryLocation.Finish;
        }

        public void SetSpatialElementBoundaryLocation(SpatialElementBoundaryLocation location, SpatialElementType type)
        {
            Document.CheckModifiable();
            BoundaryLocations[type] = location;
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room: number, level, location point, boundary, upper limit and offsets.</summary>
    public class Room : SpatialElement
    {
        internal Room() { CategoryName = BuiltInCategory.OST_Rooms.ToString(); }

        [JsonProperty("UpperLimitId")]
        internal ElementId UpperLimitId { get; set; }

        [JsonProperty("LimitOffset")]
        internal double LimitOffsetValue { get; set; }

        [JsonProperty("BaseOffset")]
        internal double BaseOffsetValue { get; set; }

        public Level UpperLimit
        {
            get { return Document?.GetElement(UpperLimitId) as Level; }
            set { Document?.CheckModifiable(); UpperLimitId = value?.Id; }
        }

        public double LimitOffset { get { return LimitOffsetValue; } set { Document?.CheckModifiable(); LimitOffsetValue = value; } }
        public double BaseOffset { get { return BaseOffsetValue; } set { Document?.CheckModifiable(); BaseOffsetValue = value; } }

        /// <summary>A room in a circuit, on the circuit's level (what Document.Create.NewRoom(room, circuit) makes).</summary>
        internal static Room Create(Document document, PlanCircuit circuit)
        {
            document.CheckModifiable();
            var room = new Room { Name = "Room" };
            var inside = circuit.GetPointInside();
            room.Place(circuit.Level, new XYZ(inside.U, inside.V, circuit.Level?.Elevation ?? 0),
                new[] { circuit.Loop.Select(s => new BoundarySegment(s.Curve, s.ElementIdValue, s.LinkElementIdValue)) });
            room.UpperLimitId = circuit.Level?.Id;
            room = document.AddElement(room);
            room.Number = document.Elements.OfType<Room>().Count().ToString();
            return room;
        }
    }

    /// <summary>A tag of a room in a view.</summary>
    public class RoomTag : Element
    {
        internal RoomTag() { CategoryName = BuiltInCategory.OST_RoomTags.ToString(); }

        [JsonProperty("RoomId")]
        internal ElementId RoomId { get; set; }

        /// <summary>A tag of the room at a point of the view (what Document.Create.NewRoomTag makes).</summary>
        internal static RoomTag Create(Document document, ElementId roomId, UV point, ElementId viewId)
        {
            document.CheckModifiable();
            var room = document.GetElement(roomId) as Room;
            return document.AddElement(new RoomTag
            {
                RoomId = roomId,
                OwnerViewIdValue = viewId,
                LocationValue = new LocationPoint(new XYZ(point.U, point.V, room?.Level?.Elevation ?? 0), 0),
            });
        }
    }
}
