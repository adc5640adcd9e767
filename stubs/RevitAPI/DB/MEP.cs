// Stand-in for Revit's API (RevitAPI.dll): MEP connectors, connector sets and managers, MEP curves and their
// types, MEP models, systems and routing preferences. Connections are kept in the model file on both sides.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB
{
    public enum ConnectorType { Invalid = 0, End = 1, Curve = 2, Physical = 3, Reference = 4, Logical = 8, NodeReference = 16, MasterSurface = 32, BlankEnd = 64, EndSurface = 128, Family = 256, AllModes = 16777215 }

    public enum ConnectorProfileType { Invalid = -1, Round = 0, Rectangular = 1, Oval = 2 }

    public enum Domain { Undefined = 0, DomainHvac = 1, DomainElectrical = 2, DomainPiping = 3, DomainCableTrayConduit = 4 }

    public enum FlowDirectionType { Bidirectional = 0, In = 1, Out = 2 }

    public enum PartType
    {
        Undefined = 0, Normal = 1, DuctMounted = 2, JunctionBox = 3, AttachesTo = 4, BreaksInto = 5, Elbow = 6, Tee = 7,
        Transition = 8, Cross = 9, Cap = 10, TapPerpendicular = 11, TapAdjustable = 12, Offset = 13, Union = 14,
        PanelBoard = 15, Transformer = 16, SwitchBoard = 17, OtherPanel = 18, EquipmentSwitch = 19, Switch = 20,
        MultiPort = 21, ValveBreaksInto = 22, SpudPerpendicular = 23, SpudAdjustable = 24, Damper = 25, Wye = 26,
        LateralTee = 27, LateralCross = 28, Pants = 29, ChannelCableTray = 30, ValveNormal = 31,
    }

    /// <summary>The classification of a system; PipeSystemType, DuctSystemType and ElectricalSystemType share these values.</summary>
    public enum MEPSystemClassification
    {
        UndefinedSystemClassification = 0, Undefined = 0,
        SupplyAir = 1, ReturnAir = 2, ExhaustAir = 3, OtherAir = 4,
        SupplyHydronic = 7, ReturnHydronic = 8, DomesticHotWater = 9, DomesticColdWater = 10, Sanitary = 11, Vent = 12, Storm = 13,
        FireProtectWet = 19, FireProtectDry = 20, FireProtectPreaction = 21, FireProtectOther = 22, OtherPipe = 23,
        Recirculation = 24, CondensateDrain = 25, Fitting = 26, Global = 27,
        DataCircuit = 30, PowerCircuit = 31, Telephone = 32, Security = 33, FireAlarm = 34, NurseCall = 35, Controls = 36,
        Communication = 37, PowerBalanced = 38, PowerUnBalanced = 39, SwitchTopology = 40, CableTrayConduit = 41,
    }

    public enum RoutingPreferenceRuleGroupType { Undefined = -1, Segments = 0, Elbows = 1, Junctions = 2, Crosses = 3, Transitions = 4, Unions = 5, TransitionsRectangularToRound = 7, Caps = 10 }

    /// <summary>One end of a connection as kept in the model file: {"Element": id, "Connector": id}.</summary>
    internal class ConnectorRef
    {
        [JsonProperty("Element")] internal int ElementId { get; set; }
        [JsonProperty("Connector")] internal int ConnectorId { get; set; }
    }

    /// <summary>A connector as kept in the model file. A pipe or duct keeps only Id and ConnectedTo of its two
    /// end connectors (their place and size come from the curve and the element); a family instance keeps all.</summary>
    internal class ConnectorData
    {
        [JsonProperty(Order = -2)] internal int Id { get; set; }
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))] internal ConnectorType? Type { get; set; }
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))] internal Domain? Domain { get; set; }
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))] internal ConnectorProfileType? Shape { get; set; }
        /// <summary>For a family instance: relative to its location point, in its own axes (rotated by the location's rotation).</summary>
        [JsonProperty] internal XYZ Origin { get; set; }
        /// <summary>BasisZ of the connector: out of the element.</summary>
        [JsonProperty] internal XYZ Direction { get; set; }
        [JsonProperty] internal double? Radius { get; set; }
        [JsonProperty] internal double? Width { get; set; }
        [JsonProperty] internal double? Height { get; set; }
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))] internal MEPSystemClassification? SystemClassification { get; set; }
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))] internal FlowDirectionType? FlowDirection { get; set; }
        [JsonProperty] internal double? Flow { get; set; }
        [JsonProperty] internal string Description { get; set; }
        [JsonProperty] internal List<ConnectorRef> ConnectedTo { get; set; }
    }

    /// <summary>Elements that own connectors (MEP curves, family instances).</summary>
    internal interface IConnectorOwner
    {
        IEnumerable<int> ConnectorIds { get; }
        /// <summary>The stored record of a connector, made on demand when create is set; null if there is none.</summary>
        ConnectorData GetConnectorData(int id, bool create);
        XYZ ConnectorOrigin(int id);
        Transform ConnectorCoordinateSystem(int id);
        ConnectorType ConnectorTypeOf(int id);
        Domain ConnectorDomain(int id);
        ConnectorProfileType ConnectorShape(int id);
        double GetConnectorSize(int id, string which);
        void SetConnectorSize(int id, string which, double value);
        MEPSystem ConnectorSystem(int id);
        MEPSystemClassification ConnectorClassification(int id);
    }

    internal static class ConnectorGeometry
    {
        /// <summary>A right-handed frame at origin whose BasisZ is the given direction.</summary>
        internal static Transform Frame(XYZ origin, XYZ z)
        {
            z = z.Normalize();
            var x = Math.Abs(z.Z) < 0.999999 ? XYZ.BasisZ.CrossProduct(z).Normalize() : XYZ.BasisX.CrossProduct(z).CrossProduct(z).Negate().Normalize();
            if (x.IsZeroLength()) x = XYZ.BasisX;
            var t = Transform.Identity;
            t.Origin = origin;
            t.BasisZ = z;
            t.BasisX = x;
            t.BasisY = z.CrossProduct(x).Normalize();
            return t;
        }

        /// <summary>The first pipe or duct reached from a connector through its connections, passing through fittings
        /// and accessories (family instances with a part type or of a fitting/accessory category); null if none.</summary>
        internal static MEPCurve ReachedCurve(Element owner, IEnumerable<int> startIds)
        {
            var seen = new HashSet<long>();
            var queue = new Queue<Connector>();
            foreach (var id in startIds) { queue.Enqueue(new Connector(owner, id)); seen.Add(Key(owner, id)); }
            while (queue.Count > 0)
            {
                foreach (Connector next in queue.Dequeue().AllRefs)
                {
                    if (next.Owner is MEPCurve curve) return curve;
                    if (!(next.Owner is FamilyInstance fi) || !fi.IsInlineMEPPart) continue;
                    foreach (var id in ((IConnectorOwner)fi).ConnectorIds)
                        if (seen.Add(Key(fi, id))) queue.Enqueue(new Connector(fi, id));
                }
            }
            return null;
        }

        private static long Key(Element e, int id) { return ((long)e.Id.IntegerValue << 20) + id; }

        internal static Element Resolve(Document doc, ConnectorRef r) { return doc == null ? null : doc.GetElement(new ElementId(r.ElementId)); }

        /// <summary>The connector of another element that a stored reference names; null when it no longer exists.</summary>
        internal static Connector Resolve(Document doc, ConnectorRef r, out Element owner)
        {
            owner = Resolve(doc, r);
            var o = owner as IConnectorOwner;
            if (o == null || !o.ConnectorIds.Contains(r.ConnectorId)) return null;
            return new Connector(owner, r.ConnectorId);
        }
    }

    public class Connector
    {
        internal Connector(Element owner, int id) { Owner = owner; Id = id; }

        private IConnectorOwner Source { get { return (IConnectorOwner)Owner; } }
        private ConnectorData Data { get { return Source.GetConnectorData(Id, false); } }

        public Element Owner { get; }
        public int Id { get; }
        public ConnectorType ConnectorType { get { return Source.ConnectorTypeOf(Id); } }
        public Domain Domain { get { return Source.ConnectorDomain(Id); } }
        public ConnectorProfileType Shape { get { return Source.ConnectorShape(Id); } }
        public XYZ Origin { get { return Source.ConnectorOrigin(Id); } }
        public Transform CoordinateSystem { get { return Source.ConnectorCoordinateSystem(Id); } }

        public double Radius { get { return Source.GetConnectorSize(Id, "Radius"); } set { Source.SetConnectorSize(Id, "Radius", value); } }
        public double Width { get { return Source.GetConnectorSize(Id, "Width"); } set { Source.SetConnectorSize(Id, "Width", value); } }
        public double Height { get { return Source.GetConnectorSize(Id, "Height"); } set { Source.SetConnectorSize(Id, "Height", value); } }

        public FlowDirectionType Direction { get { return Data?.FlowDirection ?? FlowDirectionType.Bidirectional; } }
        public double Flow
        {
            get
            {
                if (Data?.Flow != null) return Data.Flow.Value;
                var p = Owner.get_Parameter(Domain == Domain.DomainHvac ? BuiltInParameter.RBS_DUCT_FLOW_PARAM : BuiltInParameter.RBS_PIPE_FLOW_PARAM);
                return p == null ? 0 : p.AsDouble();
            }
        }

        public MEPSystem MEPSystem { get { return Source.ConnectorSystem(Id); } }

        internal MEPSystemClassification SystemClassification { get { return Source.ConnectorClassification(Id); } }

        public Plumbing.PipeSystemType PipeSystemType
        {
            get { CheckDomain(Domain.DomainPiping); return (Plumbing.PipeSystemType)SystemClassification; }
        }

        public Mechanical.DuctSystemType DuctSystemType
        {
            get { CheckDomain(Domain.DomainHvac); return (Mechanical.DuctSystemType)SystemClassification; }
        }

        public Electrical.ElectricalSystemType ElectricalSystemType
        {
            get { CheckDomain(Domain.DomainElectrical); return (Electrical.ElectricalSystemType)SystemClassification; }
        }

        private void CheckDomain(Domain domain)
        {
            if (Domain != domain)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is not in the " + domain + " domain.");
        }

        #region connections

        private List<Connector> Refs
        {
            get
            {
                var list = new List<Connector>();
                var data = Data;
                if (data?.ConnectedTo == null) return list;
                foreach (var r in data.ConnectedTo)
                {
                    var c = ConnectorGeometry.Resolve(Owner.Document, r, out _);
                    if (c != null) list.Add(c);
                }
                return list;
            }
        }

        public bool IsConnected { get { return Refs.Count > 0; } }

        /// <summary>The connectors joined to this one.</summary>
        public ConnectorSet AllRefs
        {
            get
            {
                var set = new ConnectorSet();
                foreach (var c in Refs) set.Insert(c);
                return set;
            }
        }

        public bool IsConnectedTo(Connector other) { return other != null && Refs.Contains(other); }

        public void ConnectTo(Connector other)
        {
            if (other == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The connector is null.");
            if (other.Equals(this) || other.Owner.Id == Owner.Id || other.Owner.Document != Owner.Document)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connectors cannot be connected.");
            Owner.Document.CheckModifiable();
            if (IsConnectedTo(other)) return;
            AddRef(this, other);
            AddRef(other, this);
        }

        public void DisconnectFrom(Connector other)
        {
            if (other == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The connector is null.");
            if (!IsConnectedTo(other))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connectors are not connected.");
            Owner.Document.CheckModifiable();
            RemoveRef(this, other);
            RemoveRef(other, this);
        }

        private static void AddRef(Connector from, Connector to)
        {
            var data = from.Source.GetConnectorData(from.Id, true);
            if (data.ConnectedTo == null) data.ConnectedTo = new List<ConnectorRef>();
            data.ConnectedTo.Add(new ConnectorRef { ElementId = to.Owner.Id.IntegerValue, ConnectorId = to.Id });
        }

        private static void RemoveRef(Connector from, Connector to)
        {
            var data = from.Source.GetConnectorData(from.Id, false);
            data?.ConnectedTo?.RemoveAll(r => r.ElementId == to.Owner.Id.IntegerValue && r.ConnectorId == to.Id);
        }

        #endregion

        public override bool Equals(object obj)
        {
            return obj is Connector c && c.Id == Id && c.Owner.Document == Owner.Document && c.Owner.Id == Owner.Id;
        }

        public override int GetHashCode() { return Owner.Id.IntegerValue * 397 ^ Id; }

        public override string ToString() { return "Connector " + Id + " of " + Owner; }
    }

    /// <summary>
    /// Only Size, enumeration and ForwardIterator are public here; Revit's ConnectorSet also offers
    /// Insert, Erase, Contains, Clear and IsEmpty to callers. Insert here ignores null and an equal
    /// connector already in the set, returning false.
    /// </summary>
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> items = new List<Connector>();
        public int Size { get { return items.Count; } }
        internal bool Insert(Connector item) { if (item == null || items.Contains(item)) return false; items.Add(item); return true; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public ConnectorSetIterator ForwardIterator() { return new ConnectorSetIterator(items); }
    }

    public class ConnectorSetIterator : APIIterator
    {
        internal ConnectorSetIterator(IEnumerable items) : base(items) { }
    }

    public class ConnectorManager
    {
        internal ConnectorManager(Element owner) { Owner = owner; }

        internal Element Owner { get; }

        public ConnectorSet Connectors
        {
            get
            {
                var set = new ConnectorSet();
                if (Owner is IConnectorOwner o)
                    foreach (var id in o.ConnectorIds) set.Insert(new Connector(Owner, id));
                return set;
            }
        }

        public ConnectorSet UnusedConnectors
        {
            get
            {
                var set = new ConnectorSet();
                foreach (Connector c in Connectors) if (!c.IsConnected) set.Insert(c);
                return set;
            }
        }

        public Connector Lookup(int index)
        {
            return Owner is IConnectorOwner o && o.ConnectorIds.Contains(index) ? new Connector(Owner, index) : null;
        }
    }

    /// <summary>The MEP part of a family instance (see FamilyInstance.MEPModel).</summary>
    public class MEPModel : APIObject
    {
        internal MEPModel(FamilyInstance owner) { Owner = owner; }
        internal FamilyInstance Owner { get; }
        public ConnectorManager ConnectorManager { get { return new ConnectorManager(Owner); } }
    }

    /// <summary>A pipe, duct, flex curve, conduit, cable tray or wire: a curve with two end connectors (ids 0 and 1)
    /// at its ends, BasisZ pointing out of it; further stored connectors (id 2 and up) are Curve connectors.</summary>
    public abstract class MEPCurve : Element, IConnectorOwner
    {
        /// <summary>The system type (PipingSystemType, MechanicalSystemType, …).</summary>
        [JsonProperty("SystemTypeId")]
        internal ElementId SystemTypeIdValue { get; set; }

        /// <summary>The system (PipingSystem, MechanicalSystem, …) the curve belongs to.</summary>
        [JsonProperty("SystemId")]
        internal ElementId SystemIdValue { get; set; }

        [JsonProperty("Diameter")]
        internal double? DiameterValue { get; set; }

        [JsonProperty("Width")]
        internal double? WidthValue { get; set; }

        [JsonProperty("Height")]
        internal double? HeightValue { get; set; }

        [JsonProperty("Connectors")]
        internal List<ConnectorData> ConnectorValues { get; set; }

        internal abstract Domain CurveDomain { get; }
        internal virtual ConnectorProfileType CurveShape { get { return ConnectorProfileType.Round; } }

        internal Curve CurveValue { get { return (Location as LocationCurve)?.Curve; } }

        public ConnectorManager ConnectorManager { get { return new ConnectorManager(this); } }

        public MEPSystem MEPSystem { get { return Document?.GetElement(SystemIdValue) as MEPSystem; } }

        internal MEPSystemType SystemType { get { return Document?.GetElement(SystemTypeIdValue) as MEPSystemType ?? MEPSystem?.Type; } }

        public double Diameter
        {
            get { return DiameterValue ?? 0; }
            set { SetSize(value, "Diameter"); }
        }

        public double Width
        {
            get { return WidthValue ?? 0; }
            set { SetSize(value, "Width"); }
        }

        public double Height
        {
            get { return HeightValue ?? 0; }
            set { SetSize(value, "Height"); }
        }

        private void SetSize(double value, string which)
        {
            if (value <= 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The size must be positive.");
            Document?.CheckModifiable();
            if (which == "Diameter") DiameterValue = value;
            else if (which == "Width") WidthValue = value;
            else HeightValue = value;
        }

        internal double LevelOffset
        {
            get { var c = CurveValue; return c == null ? 0 : (c.GetEndPoint(0).Z + c.GetEndPoint(1).Z) / 2 - LevelElevation; }
            set { Document.CheckModifiable(); var d = value - LevelOffset; Location.Move(new XYZ(0, 0, d)); }
        }

        private double LevelElevation { get { return (Document?.GetElement(LevelId) as Level)?.Elevation ?? 0; } }

        /// <summary>Makes a curve of class T from start to end; a connector it starts (or ends) at gives it its size and
        /// system, and is joined to it.</summary>
        internal static T NewCurve<T>(Document document, ElementId systemTypeId, ElementId typeId, ElementId levelId, XYZ start, XYZ end,
            Connector startConnector, Connector endConnector) where T : MEPCurve, new()
        {
            document.CheckModifiable();
            var line = Line.CreateBound(start, end);
            var curve = document.AddElement(new T());
            curve.TypeIdValue = typeId;
            curve.LevelIdValue = levelId;
            curve.LocationValue = new LocationCurve(line);
            curve.SystemTypeIdValue = systemTypeId;
            var source = startConnector ?? endConnector;
            if (source != null)
            {
                if (source.Shape == ConnectorProfileType.Round) curve.DiameterValue = source.Radius * 2;
                else { curve.WidthValue = source.Width; curve.HeightValue = source.Height; }
                if (systemTypeId == null)
                {
                    var from = source.Owner as MEPCurve;
                    var system = from?.MEPSystem ?? source.MEPSystem;
                    curve.SystemTypeIdValue = from?.SystemTypeIdValue ?? system?.GetTypeId();
                    curve.SystemIdValue = system?.Id;
                }
            }
            if (startConnector != null) new Connector(curve, 0).ConnectTo(startConnector);
            if (endConnector != null) new Connector(curve, 1).ConnectTo(endConnector);
            return curve;
        }

        #region connectors

        IEnumerable<int> IConnectorOwner.ConnectorIds
        {
            get
            {
                yield return 0;
                yield return 1;
                if (ConnectorValues != null)
                    foreach (var d in ConnectorValues.Where(d => d.Id >= 2).OrderBy(d => d.Id)) yield return d.Id;
            }
        }

        ConnectorData IConnectorOwner.GetConnectorData(int id, bool create)
        {
            var d = Stored(id);
            if (d == null && create)
            {
                d = new ConnectorData { Id = id };
                if (ConnectorValues == null) ConnectorValues = new List<ConnectorData>();
                ConnectorValues.Add(d);
                ConnectorValues.Sort((a, b) => a.Id.CompareTo(b.Id));
            }
            return d;
        }

        private ConnectorData Stored(int id) { return ConnectorValues?.FirstOrDefault(c => c.Id == id); }

        XYZ IConnectorOwner.ConnectorOrigin(int id)
        {
            if (id >= 2) return Stored(id)?.Origin;
            var c = CurveValue;
            return c?.GetEndPoint(id);
        }

        Transform IConnectorOwner.ConnectorCoordinateSystem(int id)
        {
            var c = CurveValue;
            if (id >= 2)
            {
                var d = Stored(id);
                return ConnectorGeometry.Frame(d?.Origin ?? XYZ.Zero, d?.Direction ?? XYZ.BasisZ);
            }
            if (c == null) return Transform.Identity;
            var tangent = c.ComputeDerivatives(c.GetEndParameter(id), false).BasisX.Normalize();
            return ConnectorGeometry.Frame(c.GetEndPoint(id), id == 0 ? tangent.Negate() : tangent);
        }

        ConnectorType IConnectorOwner.ConnectorTypeOf(int id) { return id >= 2 ? Stored(id)?.Type ?? ConnectorType.Curve : ConnectorType.End; }
        Domain IConnectorOwner.ConnectorDomain(int id) { return CurveDomain; }
        ConnectorProfileType IConnectorOwner.ConnectorShape(int id) { return CurveShape; }

        double IConnectorOwner.GetConnectorSize(int id, string which)
        {
            if (which == "Radius")
            {
                if (CurveShape != ConnectorProfileType.Round) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is not round.");
                return Diameter / 2;
            }
            if (CurveShape == ConnectorProfileType.Round) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is round.");
            return which == "Width" ? Width : Height;
        }

        void IConnectorOwner.SetConnectorSize(int id, string which, double value)
        {
            if (which == "Radius")
            {
                if (CurveShape != ConnectorProfileType.Round) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is not round.");
                Diameter = value * 2;
            }
            else
            {
                if (CurveShape == ConnectorProfileType.Round) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is round.");
                if (which == "Width") Width = value; else Height = value;
            }
        }

        MEPSystem IConnectorOwner.ConnectorSystem(int id) { return MEPSystem; }
        MEPSystemClassification IConnectorOwner.ConnectorClassification(int id) { return SystemType?.SystemClassification ?? MEPSystemClassification.UndefinedSystemClassification; }

        #endregion

        #region parameters

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.CURVE_ELEM_LENGTH:
                    return CurveValue == null ? null : new Parameter(this, parameterId, StorageType.Double, () => CurveValue.Length);
                case BuiltInParameter.RBS_START_LEVEL_PARAM:
                    return new Parameter(this, parameterId, StorageType.ElementId, () => LevelId, v => { if (!(v is ElementId id)) return false; LevelIdValue = id; return true; });
                case BuiltInParameter.RBS_OFFSET_PARAM:
                    return CurveValue == null ? null : new Parameter(this, parameterId, StorageType.Double, () => LevelOffset, v => { LevelOffset = Convert.ToDouble(v); return true; });
                case BuiltInParameter.RBS_START_OFFSET_PARAM:
                case BuiltInParameter.RBS_END_OFFSET_PARAM:
                    {
                        if (CurveValue == null) return null;
                        int end = parameterId == BuiltInParameter.RBS_START_OFFSET_PARAM ? 0 : 1;
                        return new Parameter(this, parameterId, StorageType.Double, () => CurveValue.GetEndPoint(end).Z - LevelElevation);
                    }
                case BuiltInParameter.RBS_SYSTEM_NAME_PARAM:
                    return new Parameter(this, parameterId, StorageType.String, () => MEPSystem?.Name);
                case BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM:
                    return new Parameter(this, parameterId, StorageType.String, () => SystemType?.SystemClassification.ToString());
                case BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM:
                    return new Parameter(this, parameterId, StorageType.String, () => SystemType?.get_Parameter(parameterId)?.AsString());
            }
            return null;
        }

        /// <summary>Slope of the curve: rise over run.</summary>
        internal Parameter SlopeParameter(BuiltInParameter parameterId)
        {
            var c = CurveValue;
            if (c == null) return null;
            return new Parameter(this, parameterId, StorageType.Double, () =>
            {
                var d = c.GetEndPoint(1) - c.GetEndPoint(0);
                double run = Math.Sqrt(d.X * d.X + d.Y * d.Y);
                return run < 1e-9 ? 0.0 : Math.Abs(d.Z) / run;
            });
        }

        internal Parameter SizeParameter(BuiltInParameter parameterId, string which)
        {
            return new Parameter(this, parameterId, StorageType.Double,
                () => which == "Diameter" ? Diameter : which == "Width" ? Width : Height,
                v => { SetSize(Convert.ToDouble(v), which); return true; });
        }

        internal Parameter SystemTypeParameter(BuiltInParameter parameterId)
        {
            return new Parameter(this, parameterId, StorageType.ElementId, () => SystemTypeIdValue ?? ElementId.InvalidElementId,
                v => { if (!(v is ElementId id)) return false; SystemTypeIdValue = id; return true; });
        }

        #endregion
    }

    /// <summary>The type of an MEP curve; it holds the routing preferences (persisted per group).</summary>
    public class MEPCurveType : ElementType
    {
        /// <summary>Rules by group name ("Segments", "Elbows", "Junctions", …), in order.</summary>
        [JsonProperty("RoutingPreferences")]
        internal Dictionary<string, List<RoutingPreferenceRuleData>> RoutingPreferenceValues { get; set; } = new Dictionary<string, List<RoutingPreferenceRuleData>>();

        public RoutingPreferenceManager RoutingPreferenceManager { get { return new RoutingPreferenceManager(this); } }
    }

    /// <summary>A routing rule as kept in the model file: {"PartId": id, "Description": text}.</summary>
    internal class RoutingPreferenceRuleData
    {
        [JsonProperty("PartId")] internal int PartId { get; set; }
        [JsonProperty("Description")] internal string Description { get; set; }
    }

    /// <summary>
    /// Only the part id and the description are kept; Revit's rule can also carry size criteria,
    /// which have no place in this stub.
    /// </summary>
    public class RoutingPreferenceRule
    {
        public RoutingPreferenceRule(ElementId MEPPartId, string description)
        {
            this.MEPPartId = MEPPartId;
            Description = description;
        }

        public ElementId MEPPartId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The routing preferences of an MEP curve type: ordered rules per group, kept in the type.</summary>
    public class RoutingPreferenceManager
    {
        private readonly MEPCurveType owner;
        internal RoutingPreferenceManager(MEPCurveType owner) { this.owner = owner; }

        private List<RoutingPreferenceRuleData> Rules(RoutingPreferenceRuleGroupType group, bool create)
        {
            string key = group.ToString();
            if (!owner.RoutingPreferenceValues.TryGetValue(key, out var list) && create)
                owner.RoutingPreferenceValues[key] = list = new List<RoutingPreferenceRuleData>();
            return list;
        }

        public int GetNumberOfRules(RoutingPreferenceRuleGroupType groupType) { return Rules(groupType, false)?.Count ?? 0; }

        public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType groupType, int index)
        {
            var list = Rules(groupType, false);
            if (list == null || index < 0 || index >= list.Count) throw new Autodesk.Revit.Exceptions.ArgumentException("The rule index is out of range.");
            return new RoutingPreferenceRule(new ElementId(list[index].PartId), list[index].Description);
        }

        public void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule) { AddRule(groupType, rule, GetNumberOfRules(groupType)); }

        public void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule, int index)
        {
            if (rule == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The rule is null.");
            var list = Rules(groupType, false);
            if (index < 0 || index > (list?.Count ?? 0)) throw new Autodesk.Revit.Exceptions.ArgumentException("The rule index is out of range.");
            owner.Document?.CheckModifiable();
            Rules(groupType, true).Insert(index, new RoutingPreferenceRuleData { PartId = rule.MEPPartId?.IntegerValue ?? -1, Description = rule.Description });
        }

        public void RemoveRule(RoutingPreferenceRuleGroupType groupType, int index)
        {
            var list = Rules(groupType, false);
            if (list == null || index < 0 || index >= list.Count) throw new Autodesk.Revit.Exceptions.ArgumentException("The rule index is out of range.");
            owner.Document?.CheckModifiable();
            list.RemoveAt(index);
        }
    }

    /// <summary>An MEP system (piping, mechanical, electrical): a named element whose type carries the classification.
    /// Pipes and ducts name their system with "SystemId"; fittings and equipment are in the system of the curves they reach.</summary>
    public class MEPSystem : Element
    {
        /// <summary>
        /// MEPSystem is no IConnectorOwner here, so this manager's Connectors and UnusedConnectors
        /// are always empty and Lookup always gives null. Revit's manager instead gives the
        /// system's own connectors.
        /// </summary>
        public ConnectorManager ConnectorManager { get { return new ConnectorManager(this); } }

        internal MEPSystemType Type { get { return Document?.GetElement(GetTypeId()) as MEPSystemType; } }

        internal MEPSystemClassification SystemClassification { get { return Type?.SystemClassification ?? MEPSystemClassification.UndefinedSystemClassification; } }
    }

    /// <summary>A system type (PipingSystemType, MechanicalSystemType): its classification.</summary>
    public class MEPSystemType : ElementType
    {
        [JsonProperty("SystemClassification"), JsonConverter(typeof(StringEnumConverter))]
        public MEPSystemClassification SystemClassification { get; set; }
    }

    public class MEPSize
    {
        public MEPSize(double nominalDiameter, double innerDiameter, double outerDiameter, bool usedInSizeLists, bool usedInSizing)
        {
            NominalDiameter = nominalDiameter; InnerDiameter = innerDiameter; OuterDiameter = outerDiameter;
            UsedInSizeLists = usedInSizeLists; UsedInSizing = usedInSizing;
        }

        [JsonProperty] public double NominalDiameter { get; private set; }
        [JsonProperty] internal double InnerDiameter { get; private set; }
        [JsonProperty] internal double OuterDiameter { get; private set; }
        [JsonProperty] internal bool UsedInSizeLists { get; private set; }
        [JsonProperty] internal bool UsedInSizing { get; private set; }
    }

    /// <summary>A segment (material and schedule) with its list of sizes, kept in the model file.</summary>
    public class Segment : Element
    {
        [JsonProperty("Sizes")]
        internal List<MEPSize> SizeValues { get; set; } = new List<MEPSize>();

        public ICollection<MEPSize> GetSizes() { return SizeValues.OrderBy(s => s.NominalDiameter).ToList(); }

        public void AddSize(MEPSize size)
        {
            Document?.CheckModifiable();
            SizeValues.RemoveAll(s => Math.Abs(s.NominalDiameter - size.NominalDiameter) < 1e-9);
            SizeValues.Add(size);
        }

        public void RemoveSize(double nominalDiameter)
        {
            Document?.CheckModifiable();
            SizeValues.RemoveAll(s => Math.Abs(s.NominalDiameter - nominalDiameter) < 1e-9);
        }
    }
}
