// Stand-in for Revit's API (RevitAPI.dll): the MEP side of family instances (FamilyInstance.MEPModel and the
// connectors of fittings, accessories, sprinklers and equipment, kept in the model file).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB
{
    public partial class FamilyInstance : IConnectorOwner
    {
        /// <summary>The instance's connectors: origin relative to its location point and direction in its own axes
        /// (turned with the location's rotation), shape, size, domain, classification and connections.</summary>
        [JsonProperty("Connectors")]
        internal List<ConnectorData> ConnectorValues { get; set; }

        /// <summary>The part type of a fitting (Elbow, Tee, Cross, Transition, …); it makes MEPModel a MechanicalFitting.</summary>
        [JsonProperty("PartType"), JsonConverter(typeof(StringEnumConverter))]
        internal PartType? PartTypeValue { get; set; }

        private static readonly string[] MEPFittingCategories = { "OST_PipeFitting", "OST_DuctFitting", "OST_CableTrayFitting", "OST_ConduitFitting" };
        private static readonly string[] MEPAccessoryCategories = { "OST_PipeAccessory", "OST_DuctAccessory" };

        private bool IsMEPFittingCategory { get { return MEPFittingCategories.Contains(CategoryName) || CategoryName == ((int)BuiltInCategory.OST_PipeFitting).ToString() || CategoryName == ((int)BuiltInCategory.OST_DuctFitting).ToString(); } }

        /// <summary>A fitting or accessory: flow (and its system) passes through it from one connector to the others.</summary>
        internal bool IsInlineMEPPart { get { return PartTypeValue != null || IsMEPFittingCategory || MEPAccessoryCategories.Contains(CategoryName); } }

        /// <summary>The MEP model: a MechanicalFitting for fittings, a plain MEPModel for other instances with connectors, else null.</summary>
        public MEPModel MEPModel
        {
            get
            {
                if (PartTypeValue != null || IsMEPFittingCategory) return new Mechanical.MechanicalFitting(this);
                return ConnectorValues != null && ConnectorValues.Count > 0 ? new MEPModel(this) : null;
            }
        }

        /// <summary>Built-in parameters the MEP side works out (the system name); core's GetComputedParameter falls back to this.</summary>
        internal Parameter GetMEPParameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.RBS_SYSTEM_NAME_PARAM && ConnectorValues != null && ConnectorValues.Count > 0)
                return new Parameter(this, parameterId, StorageType.String, () =>
                {
                    var names = ((IConnectorOwner)this).ConnectorIds.Select(id => ((IConnectorOwner)this).ConnectorSystem(id)?.Name)
                        .Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
                    return names.Count == 0 ? null : string.Join(",", names);
                });
            return null;
        }

        /// <summary>Adds a connector (the stand-in's way to build fittings); origin and direction are in model coordinates.</summary>
        internal ConnectorData AddConnector(XYZ origin, XYZ direction, Domain domain, ConnectorProfileType shape, double radius, double width, double height)
        {
            var frame = ConnectorFrame;
            var inverse = frame.Inverse;
            if (ConnectorValues == null) ConnectorValues = new List<ConnectorData>();
            var d = new ConnectorData
            {
                Id = ConnectorValues.Count == 0 ? 0 : ConnectorValues.Max(c => c.Id) + 1,
                Type = ConnectorType.End,
                Domain = domain,
                Shape = shape,
                Origin = inverse.OfPoint(origin),
                Direction = inverse.OfVector(direction),
            };
            if (shape == ConnectorProfileType.Round) d.Radius = radius; else { d.Width = width; d.Height = height; }
            ConnectorValues.Add(d);
            return d;
        }

        /// <summary>The instance's own axes: its location point, turned about Z by the location's rotation.</summary>
        private Transform ConnectorFrame
        {
            get
            {
                if (!(Location is LocationPoint lp) || lp.Point == null) return Transform.Identity;
                var t = Transform.CreateRotation(XYZ.BasisZ, lp.Rotation);
                t.Origin = lp.Point;
                return t;
            }
        }

        private ConnectorData ConnectorStored(int id) { return ConnectorValues?.FirstOrDefault(c => c.Id == id); }

        private ConnectorData ConnectorStoredOrThrow(int id)
        {
            var d = ConnectorStored(id);
            if (d == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector does not exist.");
            return d;
        }

        IEnumerable<int> IConnectorOwner.ConnectorIds
        {
            get { return ConnectorValues == null ? Enumerable.Empty<int>() : ConnectorValues.Select(c => c.Id).ToList(); }
        }

        ConnectorData IConnectorOwner.GetConnectorData(int id, bool create) { return ConnectorStored(id); }

        XYZ IConnectorOwner.ConnectorOrigin(int id) { return ConnectorFrame.OfPoint(ConnectorStoredOrThrow(id).Origin ?? XYZ.Zero); }

        Transform IConnectorOwner.ConnectorCoordinateSystem(int id)
        {
            var d = ConnectorStoredOrThrow(id);
            var frame = ConnectorFrame;
            return ConnectorGeometry.Frame(frame.OfPoint(d.Origin ?? XYZ.Zero), frame.OfVector(d.Direction ?? XYZ.BasisZ));
        }

        ConnectorType IConnectorOwner.ConnectorTypeOf(int id) { return ConnectorStoredOrThrow(id).Type ?? ConnectorType.End; }

        Domain IConnectorOwner.ConnectorDomain(int id)
        {
            var d = ConnectorStoredOrThrow(id);
            if (d.Domain != null) return d.Domain.Value;
            switch (CategoryName)
            {
                case "OST_DuctFitting": case "OST_DuctAccessory": case "OST_DuctTerminal": return Domain.DomainHvac;
                case "OST_CableTrayFitting": case "OST_ConduitFitting": return Domain.DomainCableTrayConduit;
                case "OST_ElectricalEquipment": case "OST_ElectricalFixtures": case "OST_LightingFixtures": case "OST_FireAlarmDevices": return Domain.DomainElectrical;
                default: return Domain.DomainPiping;
            }
        }

        ConnectorProfileType IConnectorOwner.ConnectorShape(int id)
        {
            var d = ConnectorStoredOrThrow(id);
            return d.Shape ?? (d.Width != null || d.Height != null ? ConnectorProfileType.Rectangular : ConnectorProfileType.Round);
        }

        double IConnectorOwner.GetConnectorSize(int id, string which)
        {
            var d = ConnectorStoredOrThrow(id);
            bool round = ((IConnectorOwner)this).ConnectorShape(id) == ConnectorProfileType.Round;
            if (which == "Radius")
            {
                if (!round) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is not round.");
                return d.Radius ?? 0;
            }
            if (round) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is round.");
            return (which == "Width" ? d.Width : d.Height) ?? 0;
        }

        void IConnectorOwner.SetConnectorSize(int id, string which, double value)
        {
            var d = ConnectorStoredOrThrow(id);
            bool round = ((IConnectorOwner)this).ConnectorShape(id) == ConnectorProfileType.Round;
            if (which == "Radius" ? !round : round)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException(round ? "The connector is round." : "The connector is not round.");
            if (value <= 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The size must be positive.");
            Document?.CheckModifiable();
            if (which == "Radius") d.Radius = value;
            else if (which == "Width") d.Width = value;
            else d.Height = value;
        }

        /// <summary>The pipe or duct a connector leads to (through fittings; a fitting counts as a whole).</summary>
        private MEPCurve ConnectorReachedCurve(int id)
        {
            return ConnectorGeometry.ReachedCurve(this, IsInlineMEPPart ? ((IConnectorOwner)this).ConnectorIds : new[] { id });
        }

        MEPSystem IConnectorOwner.ConnectorSystem(int id) { return ConnectorReachedCurve(id)?.MEPSystem; }

        MEPSystemClassification IConnectorOwner.ConnectorClassification(int id)
        {
            var own = ConnectorStoredOrThrow(id).SystemClassification;
            if (own != null && own != MEPSystemClassification.UndefinedSystemClassification && own != MEPSystemClassification.Fitting && own != MEPSystemClassification.Global)
                return own.Value;
            var curve = ConnectorReachedCurve(id);
            return curve != null ? ((IConnectorOwner)curve).ConnectorClassification(0) : own ?? MEPSystemClassification.UndefinedSystemClassification;
        }
    }
}
