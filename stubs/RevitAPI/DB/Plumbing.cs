// Stand-in for Revit's API (RevitAPI.dll): Autodesk.Revit.DB.Plumbing — pipes, flex pipes, their types,
// piping systems and system types, pipe segments.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>Values equal to the matching MEPSystemClassification members.</summary>
    public enum PipeSystemType
    {
SupplyHydronic = 7, ReturnHydronic = 8, DomesticColdWater = 10,
        Sanitary = 11, OtherPipe = 23,     }

    /// <summary>A pipe: a line with a diameter, a pipe type, a piping system type and two end connectors.</summary>
    public class Pipe : MEPCurve
    {
        public Pipe() { CategoryName = "OST_PipeCurves"; }

        internal override Domain CurveDomain { get { return Domain.DomainPiping; } }

        /// <summary>As in Revit, a pipe's name is its pipe type's name.</summary>
        public override string Name { get { return PipeType?.Name ?? base.Name; } set { base.Name = value; } }

        public PipeType PipeType
        {
            get { return Document?.GetElement(GetTypeId()) as PipeType; }
            set { ChangeTypeId(value.Id); }
        }

        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            return NewCurve<Pipe>(document, systemTypeId, pipeTypeId, levelId, startPoint, endPoint, null, null);
        }

        public static Pipe Create(Document document, ElementId pipeTypeId, ElementId levelId, Connector startConnector, XYZ endPoint)
        {
            return NewCurve<Pipe>(document, null, pipeTypeId, levelId, startConnector.Origin, endPoint, startConnector, null);
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.RBS_PIPE_DIAMETER_PARAM:
                    return SizeParameter(parameterId, "Diameter");
                case BuiltInParameter.RBS_PIPE_OUTER_DIAMETER:
                case BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM:
                    return new Parameter(this, parameterId, StorageType.Double, () => SegmentSize(parameterId == BuiltInParameter.RBS_PIPE_OUTER_DIAMETER));
                case BuiltInParameter.RBS_PIPE_SLOPE:
                    return SlopeParameter(parameterId);
                case BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM:
                case BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM:
                    return SystemTypeParameter(parameterId);
            }
            return base.GetComputedParameter(parameterId);
        }

        /// <summary>The outer or inner diameter of the segment size matching the diameter; the diameter when no segment knows it.</summary>
        private double SegmentSize(bool outer)
        {
            var type = PipeType;
            if (type != null && Document != null)
            {
                var rpm = type.RoutingPreferenceManager;
                for (int i = 0; i < rpm.GetNumberOfRules(RoutingPreferenceRuleGroupType.Segments); i++)
                {
                    var seg = Document.GetElement(rpm.GetRule(RoutingPreferenceRuleGroupType.Segments, i).MEPPartId) as Segment;
                    var size = seg?.GetSizes().FirstOrDefault(s => Math.Abs(s.NominalDiameter - Diameter) < 1e-6);
                    if (size != null) return outer ? size.OuterDiameter : size.InnerDiameter;
                }
            }
            return Diameter;
        }
    }

    public class PipeType : MEPCurveType
    {
    }

    public class PipingSystemType : MEPSystemType
    {
        internal PipingSystemType() { CategoryName = "OST_PipingSystem"; }
    }

    public class PipingSystem : MEPSystem
    {
        internal PipingSystem() { CategoryName = "OST_PipingSystem"; }

        /// <summary>
        /// Only five members are named here, while Revit's enum has more, so other classifications
        /// cast to an unnamed value.
        /// </summary>
        public PipeSystemType SystemType { get { return (PipeSystemType)SystemClassification; } }
    }

    /// <summary>A flexible pipe: kept as the straight line between its ends.</summary>
    public class FlexPipe : MEPCurve
    {
        public FlexPipe() { CategoryName = "OST_FlexPipeCurves"; }

        internal override Domain CurveDomain { get { return Domain.DomainPiping; } }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) return SizeParameter(parameterId, "Diameter");
            if (parameterId == BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM) return SystemTypeParameter(parameterId);
            return base.GetComputedParameter(parameterId);
        }
    }

    public class FlexPipeType : MEPCurveType
    {
    }

    public class PipeSegment : Segment
    {
    }

    public class PipeInsulation : Element
    {
    }
}
