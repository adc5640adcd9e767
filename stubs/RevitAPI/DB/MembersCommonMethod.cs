// Stand-in for Revit's API (RevitAPI.dll): members CommonMethod calls — Transform.ScaleBasis and Document.Create.NewRoom.
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    public partial class Transform
    {
        /// <summary>A copy whose basis vectors are multiplied by scale; the origin stays.</summary>
        public Transform ScaleBasis(double scale)
        {
            return new Transform(this) { BasisX = BasisX * scale, BasisY = BasisY * scale, BasisZ = BasisZ * scale };
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        /// <summary>A new room in the circuit (room null), or the given unplaced room placed in it.</summary>
        public Room NewRoom(Room room, PlanCircuit circuit)
        {
            if (room == null)
                return Room.Create(document, circuit);
            document.CheckModifiable();
            var inside = circuit.GetPointInside();
            room.Place(circuit.Level, new XYZ(inside.U, inside.V, circuit.Level?.Elevation ?? 0),
                new[] { circuit.Loop.Select(s => new BoundarySegment(s.Curve, s.ElementIdValue, s.LinkElementIdValue)) });
            return room;
        }
    }
}
