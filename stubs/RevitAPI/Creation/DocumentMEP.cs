// Stand-in for Revit's API (RevitAPI.dll): the MEP creation methods of Autodesk.Revit.Creation.Document
// (fittings chosen from the routing preferences, flex pipes and ducts, spaces).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        /// <summary>
        /// Fittings are recorded at the point where the joined curves meet and copy each joined
        /// connector's size, while Revit also trims the joined curves to the new fitting.
        /// </summary>
        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
        {
            return NewFitting(RoutingPreferenceRuleGroupType.Elbows, PartType.Elbow, "elbow", connector1, connector2);
        }

        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
        {
            return NewFitting(RoutingPreferenceRuleGroupType.Junctions, PartType.Tee, "tee", connector1, connector2, connector3);
        }

        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            return NewFitting(RoutingPreferenceRuleGroupType.Crosses, PartType.Cross, "cross", connector1, connector2, connector3, connector4);
        }

        /// <summary>A tap on a pipe or duct: the branch connector is joined to the fitting, the fitting to a new Curve
        /// connector of the main curve where the branch meets it.</summary>
        public FamilyInstance NewTakeoffFitting(Connector connector, MEPCurve curve)
        {
            if (connector == null || curve == null) throw new Autodesk.Revit.Exceptions.ArgumentException(connector == null ? "The connector is null." : "The curve is null.");
            var main = curve.CurveValue;
            if (main == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The curve has no location line.");
            var at = main.Project(connector.Origin).XYZPoint;
            var fitting = PlaceFitting(RoutingPreferenceRuleGroupType.Junctions, PartType.TapPerpendicular, "takeoff", at, connector);
            var toBranch = (connector.Origin - at).IsZeroLength() ? XYZ.BasisZ : (connector.Origin - at).Normalize();
            var data = ((IConnectorOwner)curve).GetConnectorData(Math.Max(2, ((IConnectorOwner)curve).ConnectorIds.Max() + 1), true);
            data.Type = ConnectorType.Curve;
            data.Origin = at;
            data.Direction = toBranch;
            var tap = fitting.AddConnector(at, toBranch.Negate(), connector.Domain, connector.Shape,
                connector.Shape == ConnectorProfileType.Round ? connector.Radius : 0,
                connector.Shape == ConnectorProfileType.Round ? 0 : connector.Width, connector.Shape == ConnectorProfileType.Round ? 0 : connector.Height);
            new Connector(fitting, tap.Id).ConnectTo(new Connector(curve, data.Id));
            return fitting;
        }

        public FlexPipe NewFlexPipe(Connector connector1, Connector connector2, FlexPipeType pipeType)
        {
            return MEPCurve.NewCurve<FlexPipe>(connector1.Owner.Document, null, pipeType?.Id, connector1.Owner.LevelId, connector1.Origin, connector2.Origin, connector1, connector2);
        }

        public FlexDuct NewFlexDuct(IList<XYZ> points, FlexDuctType ductType)
        {
            if (points == null || points.Count < 2) throw new Autodesk.Revit.Exceptions.ArgumentException("A flex duct needs at least two points.");
            if (ductType == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The flex duct type is null.");
            // Only the first and last points are kept, while Revit's flex duct runs through every
            // given point.
            return MEPCurve.NewCurve<FlexDuct>(ductType.Document, null, ductType?.Id, null, points[0], points[points.Count - 1], null, null);
        }

        public Space NewSpace(Level level, UV point)
        {
            if (level == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The level is null.");
            var doc = level.Document;
            doc.CheckModifiable();
            // The space gets only a level and a point, while Revit also finds its bounding
            // elements and computes its area.
            var space = doc.AddElement(new Space());
            space.LevelIdValue = level.Id;
            space.LocationValue = new LocationPoint(new XYZ(point.U, point.V, level.Elevation), 0);
            return space;
        }

        private FamilyInstance NewFitting(RoutingPreferenceRuleGroupType group, PartType partType, string what, params Connector[] connectors)
        {
            if (connectors.Any(c => c == null)) throw new Autodesk.Revit.Exceptions.ArgumentException("A connector is null.");
            var fitting = PlaceFitting(group, partType, what, FittingPoint(connectors), connectors);
            foreach (var c in connectors)
            {
                bool round = c.Shape == ConnectorProfileType.Round;
                var d = fitting.AddConnector(c.Origin, c.CoordinateSystem.BasisZ.Negate(), c.Domain, c.Shape,
                    round ? c.Radius : 0, round ? 0 : c.Width, round ? 0 : c.Height);
                new Connector(fitting, d.Id).ConnectTo(c);
            }
            return fitting;
        }

        /// <summary>A fitting instance of the family symbol the routing preferences of the first curve's type name for the group.</summary>
        private FamilyInstance PlaceFitting(RoutingPreferenceRuleGroupType group, PartType partType, string what, XYZ point, params Connector[] connectors)
        {
            var doc = connectors[0].Owner.Document;
            doc.CheckModifiable();
            var curve = connectors.Select(c => c.Owner).OfType<MEPCurve>().FirstOrDefault();
            var type = curve == null ? null : doc.GetElement(curve.GetTypeId()) as MEPCurveType;
            var rpm = type?.RoutingPreferenceManager;
            // Only rule 0 of the group is tried and no size criterion is checked, while Revit
            // walks the rules in order and takes the first whose size range fits.
            var symbolId = rpm == null || rpm.GetNumberOfRules(group) == 0 ? null : rpm.GetRule(group, 0).MEPPartId;
            if (symbolId == null || !(doc.GetElement(symbolId) is FamilySymbol))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Failed to insert " + what + ": no fitting in the routing preferences.");
            var fitting = doc.AddElement(new FamilyInstance());
            fitting.TypeIdValue = symbolId;
            fitting.CategoryName = connectors[0].Domain == Domain.DomainHvac ? "OST_DuctFitting" : "OST_PipeFitting";
            fitting.LevelIdValue = curve?.LevelId;
            fitting.LocationValue = new LocationPoint(point, 0);
            fitting.PartTypeValue = partType;
            return fitting;
        }

        /// <summary>Where the lines of the joined curves meet (the first two that are not parallel); else the middle of the connectors.</summary>
        private static XYZ FittingPoint(IList<Connector> connectors)
        {
            var lines = connectors.Select(c => (c.Owner as MEPCurve)?.CurveValue as Line).Where(l => l != null).ToList();
            for (int i = 0; i < lines.Count; i++)
                for (int j = i + 1; j < lines.Count; j++)
                {
                    XYZ p1 = lines[i].Origin, d1 = lines[i].Direction, p2 = lines[j].Origin, d2 = lines[j].Direction;
                    double b = d1.DotProduct(d2), den = 1 - b * b;
                    if (den < 1e-9) continue;
                    var w = p1 - p2;
                    double dd = d1.DotProduct(w), e = d2.DotProduct(w);
                    double t = (b * e - dd) / den, s = (e - b * dd) / den;
                    return ((p1 + d1 * t) + (p2 + d2 * s)) / 2;
                }
            var sum = XYZ.Zero;
            foreach (var c in connectors) sum = sum + c.Origin;
            return sum / connectors.Count;
        }
    }
}
