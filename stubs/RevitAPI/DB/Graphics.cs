// Stand-in for Revit's API (RevitAPI.dll): graphics overrides, fill and line patterns, filled-region types and parameter filters.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB
{
    /// <summary>Writes a Color as "r,g,b" (Color itself keeps no marked members).</summary>
    internal class ColorJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return objectType == typeof(Color); }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var p = ((string)reader.Value).Split(',').Select(byte.Parse).ToArray();
            return new Color(p[0], p[1], p[2]);
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var c = (Color)value;
            writer.WriteValue(c.Red + "," + c.Green + "," + c.Blue);
        }
    }

    /// <summary>Per-element graphics in a view. Revit 2019 and 2020 names are both kept: surface foreground = projection fill.</summary>
    public class OverrideGraphicSettings
    {
        public OverrideGraphicSettings() { }

        [JsonProperty("ProjectionLineColor"), JsonConverter(typeof(ColorJsonConverter))] internal Color ProjectionLineColorValue { get; set; }
        [JsonProperty("ProjectionLineWeight")] internal int ProjectionLineWeightValue { get; set; } = -1;
        [JsonProperty("ProjectionLinePatternId")] internal ElementId ProjectionLinePatternIdValue { get; set; }
        [JsonProperty("ProjectionFillColor"), JsonConverter(typeof(ColorJsonConverter))] internal Color ProjectionFillColorValue { get; set; }
        [JsonProperty("ProjectionFillPatternId")] internal ElementId ProjectionFillPatternIdValue { get; set; }
        [JsonProperty("CutFillColor"), JsonConverter(typeof(ColorJsonConverter))] internal Color CutFillColorValue { get; set; }
        [JsonProperty("CutFillPatternId")] internal ElementId CutFillPatternIdValue { get; set; }

        public Color SurfaceForegroundPatternColor { get { return ProjectionFillColorValue ?? Color.InvalidColorValue; } }
        public ElementId SurfaceForegroundPatternId { get { return ProjectionFillPatternIdValue ?? ElementId.InvalidElementId; } }

        public OverrideGraphicSettings SetProjectionLineColor(Color color) { ProjectionLineColorValue = color; return this; }
        /// <summary>
        /// The stub stores any line weight without a range check, unlike Revit, which rejects a
        /// weight outside its pen numbers (1 to 16) other than the "no override" value.
        /// </summary>
        public OverrideGraphicSettings SetProjectionLineWeight(int lineWeight) { ProjectionLineWeightValue = lineWeight; return this; }
        public OverrideGraphicSettings SetProjectionLinePatternId(ElementId linePatternId) { ProjectionLinePatternIdValue = linePatternId; return this; }
        public OverrideGraphicSettings SetProjectionFillColor(Color color) { ProjectionFillColorValue = color; return this; }
        public OverrideGraphicSettings SetCutFillColor(Color color) { CutFillColorValue = color; return this; }
        public OverrideGraphicSettings SetCutFillPatternId(ElementId fillPatternId) { CutFillPatternIdValue = fillPatternId; return this; }
        public OverrideGraphicSettings SetSurfaceForegroundPatternColor(Color color) { return SetProjectionFillColor(color); }
        public OverrideGraphicSettings SetSurfaceForegroundPatternId(ElementId fillPatternId) { ProjectionFillPatternIdValue = fillPatternId; return this; }
        public OverrideGraphicSettings SetCutForegroundPatternColor(Color color) { return SetCutFillColor(color); }
        public OverrideGraphicSettings SetCutForegroundPatternId(ElementId fillPatternId) { return SetCutFillPatternId(fillPatternId); }

        internal OverrideGraphicSettings Copy() { return (OverrideGraphicSettings)MemberwiseClone(); }
    }

    /// <summary>A fill pattern, by name (the code only refers to it by id).</summary>
    public class FillPatternElement : Element
    {
    }

    public enum LinePatternSegmentType { Dash = 0, Space = 1, Dot = 2, Invalid = -1 }

    public class LinePatternSegment
    {
        internal LinePatternSegment() { }
        public LinePatternSegment(LinePatternSegmentType type, double length) { Type = type; Length = length; }
        [JsonProperty, JsonConverter(typeof(StringEnumConverter))] internal LinePatternSegmentType Type { get; set; }
        [JsonProperty] internal double Length { get; set; }
    }

    public class LinePattern
    {
        private List<LinePatternSegment> segments = new List<LinePatternSegment>();
        public LinePattern(string name) { Name = name; }
        internal string Name { get; set; }
        public void SetSegments(IList<LinePatternSegment> segments) { this.segments = segments.Select(s => new LinePatternSegment(s.Type, s.Length)).ToList(); }
        internal IList<LinePatternSegment> GetSegments() { return segments.Select(s => new LinePatternSegment(s.Type, s.Length)).ToList(); }
    }

    public class LinePatternElement : Element
    {
        [JsonProperty("Segments")]
        internal List<LinePatternSegment> Segments { get; set; } = new List<LinePatternSegment>();

        /// <summary>The solid line pattern, which is no element (Revit's fixed id).</summary>
        public static ElementId GetSolidPatternId() { return new ElementId(-3000010); }

        public static LinePatternElement Create(Document document, LinePattern linePattern)
        {
            document.CheckModifiable();
            if (string.IsNullOrEmpty(linePattern.Name) || document.Elements.OfType<LinePatternElement>().Any(e => e.Name == linePattern.Name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The line pattern name is empty or already in use.");
            return document.AddElement(new LinePatternElement { Name = linePattern.Name, Segments = linePattern.GetSegments().ToList() });
        }
    }

    public class FilledRegionType : ElementType
    {
        [JsonProperty("ForegroundPatternId")]
        internal ElementId ForegroundPatternIdValue { get; set; }

        [JsonProperty("ForegroundPatternColor"), JsonConverter(typeof(ColorJsonConverter))]
        internal Color ForegroundPatternColorValue { get; set; }

        [JsonProperty("IsMasking")]
        internal bool IsMaskingValue { get; set; }

        public ElementId ForegroundPatternId
        {
            get { return ForegroundPatternIdValue ?? ElementId.InvalidElementId; }
            set { Document?.CheckModifiable(); ForegroundPatternIdValue = value; }
        }

        public Color ForegroundPatternColor
        {
            get { return ForegroundPatternColorValue ?? new Color(0, 0, 0); }
            set { Document?.CheckModifiable(); ForegroundPatternColorValue = value; }
        }

        /// <summary>Revit 2019's name of the foreground colour.</summary>
        public Color Color { get { return ForegroundPatternColor; } set { ForegroundPatternColor = value; } }

        public bool IsMasking
        {
            get { return IsMaskingValue; }
            set { Document?.CheckModifiable(); IsMaskingValue = value; }
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.REGION_FOREGROUND_PATTERN_ID:
                    return new Parameter(this, parameterId, StorageType.ElementId, () => ForegroundPatternId, v => { ForegroundPatternIdValue = (ElementId)v; return true; });
                case BuiltInParameter.FILL_PATTERN_BACKGROUND:
                    return new Parameter(this, parameterId, StorageType.Integer, () => IsMaskingValue ? 1 : 0, v => { IsMaskingValue = Convert.ToInt32(v) != 0; return true; });
                default:
                    return base.GetComputedParameter(parameterId);
            }
        }
    }

    /// <summary>A rule of a parameter filter: the parameter it tests.</summary>
    public abstract class FilterRule
    {
        internal ElementId ParameterId { get; set; } = ElementId.InvalidElementId;
        internal ElementId GetRuleParameter() { return ParameterId; }
    }

    public class ParameterFilterElement : Element
    {
        [JsonProperty("RuleParameters")]
        internal List<int> RuleParameterIds { get; set; } = new List<int>();

        /// <summary>
        /// Only the distinct parameter ids of the rules are kept, in first-seen order; each rule's
        /// test and value are dropped, unlike Revit, which keeps the rules themselves.
        /// </summary>
        public void SetRules(IList<FilterRule> rules)
        {
            Document?.CheckModifiable();
            RuleParameterIds = rules.Select(r => r.GetRuleParameter().IntegerValue).Distinct().ToList();
        }

        public ICollection<ElementId> GetElementFilterParameters() { return RuleParameterIds.Select(i => new ElementId(i)).ToList(); }
    }
}
