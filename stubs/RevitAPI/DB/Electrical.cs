// Stand-in for Revit's API (RevitAPI.dll): Autodesk.Revit.DB.Electrical — wires, conduits, cable trays,
// their types and electrical systems (circuits).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>Values equal to the matching MEPSystemClassification members.</summary>
    public enum ElectricalSystemType
    {
        UndefinedSystemType = 0, Data = 30, PowerCircuit = 31, Telephone = 32, Security = 33, FireAlarm = 34, NurseCall = 35,
        Controls = 36, Communication = 37, PowerBalanced = 38, PowerUnBalanced = 39, SwitchTopology = 40,
    }

    public enum WiringType { Arc = 0, Chamfer = 1 }

    /// <summary>A wire: a polyline of vertices drawn in a view, with electrical connectors at its first and last vertex.</summary>
    public class Wire : MEPCurve
    {
        internal Wire() { CategoryName = "OST_Wire"; }

        [JsonProperty("Vertices")]
        internal List<XYZ> VertexValues { get; set; } = new List<XYZ>();

        [JsonProperty("WiringType"), JsonConverter(typeof(StringEnumConverter))]
        internal WiringType WiringTypeValue { get; set; }

        internal override Domain CurveDomain { get { return Domain.DomainElectrical; } }

        public override Location Location
        {
            get
            {
                if (VertexValues.Count >= 2 && VertexValues[0].DistanceTo(VertexValues[VertexValues.Count - 1]) > 1e-6)
                    return new LocationCurve(Line.CreateBound(VertexValues[0], VertexValues[VertexValues.Count - 1]));
                return base.Location;
            }
        }

        public WiringType WiringType { get { return WiringTypeValue; } }
        public int NumberOfVertices { get { return VertexValues.Count; } }
        public XYZ GetVertex(int index) { return VertexValues[index]; }

        public void InsertVertex(int index, XYZ vertexPoint)
        {
            Document?.CheckModifiable();
            VertexValues.Insert(index, vertexPoint);
        }

        public void RemoveVertex(int index)
        {
            Document?.CheckModifiable();
            VertexValues.RemoveAt(index);
        }

        public static Wire Create(Document document, ElementId wireTypeId, ElementId viewId, WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            document.CheckModifiable();
            if (vertexPoints == null || vertexPoints.Count < 2)
                throw new Autodesk.Revit.Exceptions.ArgumentException("A wire needs at least two vertices.");
            // The wire type and view ids are stored without checking them, unlike Revit, which
            // throws when they are not a valid wire type and view.
            var wire = document.AddElement(new Wire { VertexValues = vertexPoints.ToList(), WiringTypeValue = wiringType });
            wire.TypeIdValue = wireTypeId;
            wire.OwnerViewIdValue = viewId;
            if (startConnectorTo != null) new Connector(wire, 0).ConnectTo(startConnectorTo);
            if (endConnectorTo != null) new Connector(wire, 1).ConnectTo(endConnectorTo);
            return wire;
        }
    }

    public class WireType : ElementType
    {
    }

    /// <summary>An electrical circuit: the elements it holds are kept as ids.</summary>
    public class ElectricalSystem : MEPSystem
    {
        internal ElectricalSystem() { CategoryName = "OST_ElectricalCircuit"; }

        [JsonProperty("ElementIds")]
        internal List<ElementId> ElementIdValues { get; set; } = new List<ElementId>();

        [JsonProperty("SystemType"), JsonConverter(typeof(StringEnumConverter))]
        internal ElectricalSystemType SystemTypeValue { get; set; }

        public static ElectricalSystem Create(Document document, IList<ElementId> electricalComponents, ElectricalSystemType elecSysType)
        {
            document.CheckModifiable();
            return document.AddElement(new ElectricalSystem { ElementIdValues = electricalComponents.ToList(), SystemTypeValue = elecSysType });
        }
    }

    public class Conduit : MEPCurve
    {
        internal Conduit() { CategoryName = "OST_Conduit"; }

        internal override Domain CurveDomain { get { return Domain.DomainCableTrayConduit; } }
    }

    public class CableTray : MEPCurve
    {
        internal CableTray() { CategoryName = "OST_CableTray"; }

        internal override Domain CurveDomain { get { return Domain.DomainCableTrayConduit; } }
        internal override ConnectorProfileType CurveShape { get { return ConnectorProfileType.Rectangular; } }
    }

    /// <summary>The cable tray sizes of the document (an element holding the size list).</summary>
    public class CableTraySizes : Element
    {
        [JsonProperty("Sizes")]
        internal List<MEPSize> SizeValues { get; set; } = new List<MEPSize>();

        public static CableTraySizes GetCableTraySizes(Document document)
        {
            // When the model file holds no CableTraySizes element, this stub gives a new, empty
            // one that is not in the document; Revit always finds the project's own.
            return document.Elements.OfType<CableTraySizes>().FirstOrDefault() ?? new CableTraySizes();
        }

        public CableTraySizeIterator GetCableTraySizesIterator() { return new CableTraySizeIterator(SizeValues.OrderBy(s => s.NominalDiameter).ToList()); }
    }

    public class CableTraySizeIterator : IEnumerator<MEPSize>
    {
        private readonly IEnumerator<MEPSize> inner;
        internal CableTraySizeIterator(IEnumerable<MEPSize> items) { inner = items.GetEnumerator(); }
        public MEPSize Current { get { return inner.Current; } }
        object System.Collections.IEnumerator.Current { get { return inner.Current; } }
        public bool MoveNext() { return inner.MoveNext(); }
        public void Reset() { inner.Reset(); }
        public void Dispose() { }
    }

    /// <summary>The conduit size lists of the document by standard name (an element holding them).</summary>
    public class ConduitSizeSettings : Element
    {
        [JsonProperty("Standards")]
        internal Dictionary<string, List<ConduitSize>> StandardValues { get; set; } = new Dictionary<string, List<ConduitSize>>();

        public static ConduitSizeSettings GetConduitSizeSettings(Document document)
        {
            return document.Elements.OfType<ConduitSizeSettings>().FirstOrDefault() ?? new ConduitSizeSettings();
        }

        public ConduitSizeSettingIterator GetConduitSizeSettingsIterator()
        {
            return new ConduitSizeSettingIterator(StandardValues.Select(kv => new KeyValuePair<string, ConduitSizes>(kv.Key, new ConduitSizes(kv.Value))).ToList());
        }
    }

    public class ConduitSizeSettingIterator : IEnumerator<KeyValuePair<string, ConduitSizes>>
    {
        private readonly IEnumerator<KeyValuePair<string, ConduitSizes>> inner;
        internal ConduitSizeSettingIterator(IEnumerable<KeyValuePair<string, ConduitSizes>> items) { inner = items.GetEnumerator(); }
        public KeyValuePair<string, ConduitSizes> Current { get { return inner.Current; } }
        object System.Collections.IEnumerator.Current { get { return inner.Current; } }
        public bool MoveNext() { return inner.MoveNext(); }
        public void Reset() { inner.Reset(); }
        public void Dispose() { }
    }

    public class ConduitSizes
    {
        private readonly List<ConduitSize> sizes;
        internal ConduitSizes(List<ConduitSize> sizes) { this.sizes = sizes; }
        public ConduitSizeIterator GetConduitSizesIterator() { return new ConduitSizeIterator(sizes.OrderBy(s => s.NominalDiameter).ToList()); }
    }

    public class ConduitSize
    {
        [JsonProperty] public double NominalDiameter { get; internal set; }
    }

    public class ConduitSizeIterator : IEnumerator<ConduitSize>
    {
        private readonly IEnumerator<ConduitSize> inner;
        internal ConduitSizeIterator(IEnumerable<ConduitSize> items) { inner = items.GetEnumerator(); }
        public ConduitSize Current { get { return inner.Current; } }
        object System.Collections.IEnumerator.Current { get { return inner.Current; } }
        public bool MoveNext() { return inner.MoveNext(); }
        public void Reset() { inner.Reset(); }
        public void Dispose() { }
    }
}
