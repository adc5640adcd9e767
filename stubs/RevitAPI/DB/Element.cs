// Stand-in for Revit's API (RevitAPI.dll): elements with id, class, category, name, type, level,
// location, parameters, group and extensible-storage data, as kept in the model file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Elements keep the members marked [JsonProperty] in the model file.</summary>
    public partial class Element : IDisposable
    {
        [JsonProperty(Order = -2)]
        public ElementId Id { get; internal set; }

        [JsonProperty]
        public virtual string Name { get; set; }

        /// <summary>The category, by name of its BuiltInCategory member (or a subcategory's element id).</summary>
        [JsonProperty("Category")]
        internal string CategoryName { get; set; }

        [JsonProperty("TypeId")]
        internal ElementId TypeIdValue { get; set; }

        [JsonProperty("LevelId")]
        internal ElementId LevelIdValue { get; set; }

        [JsonProperty("GroupId")]
        internal ElementId GroupIdValue { get; set; }

        [JsonProperty("OwnerViewId")]
        internal ElementId OwnerViewIdValue { get; set; }

        [JsonProperty("Location")]
        internal Location LocationValue { get; set; }

        /// <summary>Parameter values by name: a shared/project parameter's name, or a BuiltInParameter member's name.</summary>
        [JsonProperty("Parameters")]
        internal Dictionary<string, JToken> ParameterValues { get; set; } = new Dictionary<string, JToken>();

        /// <summary>Extensible-storage entities by schema GUID: field name to value.</summary>
        [JsonProperty("Entities")]
        internal Dictionary<Guid, JObject> EntityValues { get; set; } = new Dictionary<Guid, JObject>();

        /// <summary>Names of the parameters made invisible (InternalDefinition.Visible false).</summary>
        [JsonProperty("HiddenParameters")]
        internal List<string> HiddenParameterNames { get; set; }

        [JsonIgnore]
        public Document Document { get; internal set; }

        public bool IsValidObject { get { return Document != null && Document.GetElement(Id) == this; } }

        public string UniqueId { get { return "00000000-0000-0000-0000-000000000000-" + Id.IntegerValue.ToString("x8"); } }

        public Category Category
        {
            get { return Document == null || string.IsNullOrEmpty(CategoryName) ? null : Document.Settings.Categories.FromStoredName(CategoryName); }
        }

        public ElementId LevelId { get { return LevelIdValue ?? ElementId.InvalidElementId; } }
        public ElementId GroupId { get { return GroupIdValue ?? ElementId.InvalidElementId; } }
        public ElementId OwnerViewId { get { return OwnerViewIdValue ?? ElementId.InvalidElementId; } }
        public bool ViewSpecific { get { return OwnerViewIdValue != null && OwnerViewIdValue.IntegerValue > 0; } }
        public virtual Location Location { get { return LocationValue; } }

        public ElementId GetTypeId() { return TypeIdValue ?? ElementId.InvalidElementId; }

        /// <summary>
        /// Stores any id without checking that it names a type the element can take, unlike Revit,
        /// which throws for an id that is not a valid type for the element.
        /// </summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            Document.CheckModifiable();
            TypeIdValue = typeId;
            return Id;
        }

        #region parameters

        /// <summary>A built-in parameter that the element works out from its own state (length, type, …); null when it has none.</summary>
        internal virtual Parameter GetComputedParameter(BuiltInParameter parameterId) { return null; }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            var computed = GetComputedParameter(parameterId);
            if (computed != null) return computed;
            string key = parameterId.ToString();
            return ParameterValues.ContainsKey(key) ? new Parameter(this, key, parameterId) : null;
        }

        public Parameter get_Parameter(Guid guid)
        {
            return Parameters.Cast<Parameter>().FirstOrDefault(p => p.GUID == guid);
        }

        public Parameter get_Parameter(Definition definition)
        {
            return definition == null ? null : LookupParameter(definition.Name);
        }

        public Parameter LookupParameter(string name)
        {
            if (name == null) return null;
            if (ParameterValues.ContainsKey(name)) return new Parameter(this, name, BuiltInParameter.INVALID);
            return null;
        }

        /// <summary>
        /// Returns at most one parameter, the one stored under that exact name, whereas Revit
        /// returns every parameter of the element that bears the name.
        /// </summary>
        public IList<Parameter> GetParameters(string name)
        {
            var p = LookupParameter(name);
            return p == null ? new List<Parameter>() : new List<Parameter> { p };
        }

        public ParameterSet Parameters
        {
            get
            {
                var set = new ParameterSet();
                foreach (var key in ParameterValues.Keys.ToList())
                {
                    BuiltInParameter bip;
                    set.Insert(new Parameter(this, key, Enum.TryParse(key, out bip) ? bip : BuiltInParameter.INVALID));
                }
                return set;
            }
        }

        /// <summary>Adds or sets a parameter value (the stand-in's way to build a model and to bind parameters).</summary>
        internal void SetParameterValue(string name, object value)
        {
            ParameterValues[name] = value is ElementId id ? new JObject { ["ElementId"] = id.IntegerValue } : value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        #endregion

        /// <summary>
        /// The box covers only the location point or the tessellated location curve, and the view
        /// is ignored, unlike Revit, which bounds the element's geometry. Elements with neither
        /// kind of location give null here.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = new List<XYZ>();
            if (Location is LocationPoint lp) points.Add(lp.Point);
            else if (Location is LocationCurve lc) points.AddRange(lc.Curve.Tessellate());
            else return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        /// <summary>
        /// The options are ignored and the result holds only the location curve or a point at the
        /// location point, whereas Revit returns the element's real geometry (solids, curves and
        /// instances).
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options)
        {
            var g = new GeometryElement();
            if (Location is LocationCurve lc) g.items.Add(lc.Curve);
            else if (Location is LocationPoint lp) g.items.Add(Point.Create(lp.Point));
            return g;
        }

        public bool IsHidden(View view) { return view != null && view.HiddenIds.Contains(Id.IntegerValue); }

        /// <summary>
        /// Always empty in this stub, whatever the argument; Revit lists the materials of the
        /// element's geometry, and its paint materials when asked.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) { return new List<ElementId>(); }

        /// <summary>
        /// An empty body here; Revit releases the native object behind the element.
        /// </summary>
        public void Dispose() { }

        public override string ToString() { return GetType().Name + " " + Id + " " + Name; }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> items = new List<Parameter>();
        internal bool Insert(Parameter p) { items.Add(p); return true; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    public class Parameter
    {
        private readonly Element element;
        private readonly string key;
        private readonly Func<object> computed;
        private readonly Func<object, bool> setComputed;

        internal Parameter(Element element, string key, BuiltInParameter builtIn)
        {
            this.element = element;
            this.key = key;
            Definition = new InternalDefinition(key, builtIn, element);
        }

        /// <summary>A built-in parameter whose value the element works out (and, where it can, sets) itself.</summary>
        internal Parameter(Element element, BuiltInParameter builtIn, StorageType storageType, Func<object> get, Func<object, bool> set = null)
        {
            this.element = element;
            key = builtIn.ToString();
            Definition = new InternalDefinition(key, builtIn, element);
            computed = get;
            setComputed = set;
            computedType = storageType;
        }

        private readonly StorageType computedType;

        public Definition Definition { get; }
        public bool IsReadOnly { get { return computed != null && setComputed == null; } }
        public bool IsShared { get { return element.Document?.SharedParameterGuids.ContainsKey(key) == true; } }
        internal Guid GUID { get { Guid g = Guid.Empty; element.Document?.SharedParameterGuids.TryGetValue(key, out g); return g; } }
        /// <summary>
        /// Fixed to millimetres for every double and undefined otherwise, whereas Revit takes the
        /// display unit from the document's unit settings for the parameter's kind of value.
        /// </summary>
        public DisplayUnitType DisplayUnitType { get { return StorageType == StorageType.Double ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_UNDEFINED; } }

        private object Raw
        {
            get
            {
                if (computed != null) return computed();
                if (!element.ParameterValues.TryGetValue(key, out var t) || t == null) return null;
                switch (t.Type)
                {
                    case JTokenType.Integer: return (int)(long)t;
                    case JTokenType.Float: return (double)t;
                    case JTokenType.Boolean: return (bool)t ? 1 : 0;
                    case JTokenType.String: return (string)t;
                    case JTokenType.Object: return new ElementId((int)t["ElementId"]);
                    default: return null;
                }
            }
        }

        public bool HasValue { get { return Raw != null; } }

        public StorageType StorageType
        {
            get
            {
                if (computed != null) return computedType;
                var r = Raw;
                return r is int ? StorageType.Integer : r is double ? StorageType.Double : r is ElementId ? StorageType.ElementId : StorageType.String;
            }
        }

        public double AsDouble() { var r = Raw; return r is double d ? d : r is int i ? i : 0; }
        public int AsInteger() { var r = Raw; return r is int i ? i : r is double d ? (int)d : 0; }
        public ElementId AsElementId() { return Raw as ElementId ?? ElementId.InvalidElementId; }
        public string AsString() { var r = Raw; return r is string s ? s : null; }

        /// <summary>The value as the user sees it: lengths in millimetres, text as is.</summary>
        public string AsValueString()
        {
            var r = Raw;
            if (r == null) return null;
            // Always treats a double as feet and shows millimetres rounded to two places with no
            // unit symbol, for example 1.0 gives "304.8", while Revit formats by the document's
            // units.
            if (r is double d) return Math.Round(d * 304.8, 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (r is ElementId id) return element.Document?.GetElement(id)?.Name;
            return r.ToString();
        }

        private bool Store(object value)
        {
            if (IsReadOnly) return false;
            element.Document?.CheckModifiable();
            if (setComputed != null) return setComputed(value);
            element.SetParameterValue(key, value);
            return true;
        }

        public bool Set(double value) { return Store(value); }
        public bool Set(int value) { return Store(value); }
        public bool Set(string value) { return Store(value); }
        public bool Set(ElementId value) { return Store(value); }
    }

    public abstract class Definition
    {
        protected Definition(string name) { Name = name; }
        public string Name { get; }
        public virtual ParameterType ParameterType { get; internal set; } = ParameterType.Text;
        public BuiltInParameterGroup ParameterGroup { get; internal set; } = BuiltInParameterGroup.INVALID;
    }

    public class InternalDefinition : Definition
    {
        private readonly Element element;
        internal InternalDefinition(string name, BuiltInParameter builtIn, Element element = null) : base(name) { BuiltInParameter = builtIn; this.element = element; }
        internal BuiltInParameter BuiltInParameter { get; }

        /// <summary>Whether the element shows the parameter; the element keeps the names of those hidden.</summary>
        public bool Visible
        {
            get { return element?.HiddenParameterNames?.Contains(Name) != true; }
            internal set
            {
                var hidden = (element.HiddenParameterNames ?? new List<string>()).Where(n => n != Name).ToList();
                if (!value) hidden.Add(Name);
                element.HiddenParameterNames = hidden.Count == 0 ? null : hidden;
            }
        }
    }

    public enum BuiltInParameterGroup { INVALID = -1, PG_TEXT = -5000174, PG_GEOMETRY = -5000165, PG_DATA = -5000159, PG_IDENTITY_DATA = -5000162, PG_CONSTRAINTS = -5000157, PG_MECHANICAL = -5000178, PG_PLUMBING = -5000176, PG_GENERAL = -5000226 }

    public static class LabelUtils
    {
        /// <summary>The group's label as Revit's Chinese user interface shows it.</summary>
        public static string GetLabelFor(BuiltInParameterGroup group)
        {
            switch (group)
            {
                case BuiltInParameterGroup.PG_TEXT: return "文字";
                case BuiltInParameterGroup.PG_GEOMETRY: return "尺寸标注";
                case BuiltInParameterGroup.PG_DATA: return "数据";
                case BuiltInParameterGroup.PG_IDENTITY_DATA: return "标识数据";
                case BuiltInParameterGroup.PG_CONSTRAINTS: return "约束";
                case BuiltInParameterGroup.PG_MECHANICAL: return "机械";
                case BuiltInParameterGroup.PG_PLUMBING: return "管道";
                case BuiltInParameterGroup.PG_GENERAL: return "常规";
                default: return "其他";
            }
        }
    }

    public enum ParameterType { Invalid = 0, Text = 1, Integer = 2, Number = 3, Length = 4, Area = 5, Volume = 6, Angle = 7, URL = 8, Material = 9, YesNo = 10 }

    public enum UnitType { UT_Undefined = -2, UT_Length = 0, UT_Area = 1, UT_Volume = 2, UT_Angle = 3, UT_HVAC_Velocity = 15, UT_Piping_Flow = 70, UT_Piping_Velocity = 74, UT_PipeSize = 117 }

    public enum DisplayUnitType { DUT_UNDEFINED = -2, DUT_CUSTOM = -1, DUT_METERS = 0, DUT_CENTIMETERS = 1, DUT_MILLIMETERS = 2, DUT_DECIMAL_FEET = 3, DUT_DECIMAL_INCHES = 5, DUT_SQUARE_METERS = 12, DUT_CUBIC_METERS = 18, DUT_DECIMAL_DEGREES = 20, DUT_LITERS_PER_SECOND = 56, DUT_METERS_PER_SECOND = 75, DUT_PASCALS = 80, DUT_CUBIC_METERS_PER_HOUR = 61 }

    [JsonConverter(typeof(LocationConverter))]
    public abstract class Location : APIObject
    {
        public virtual bool Move(XYZ translation) { return false; }
        internal virtual bool Rotate(Line axis, double angle) { return false; }
    }

    public class LocationPoint : Location
    {
        internal LocationPoint() { }
        internal LocationPoint(XYZ point, double rotation) { Point = point; Rotation = rotation; }
        public XYZ Point { get; set; }
        public double Rotation { get; internal set; }
        public override bool Move(XYZ translation) { Point = Point + translation; return true; }
        internal override bool Rotate(Line axis, double angle)
        {
            Point = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin).OfPoint(Point);
            Rotation += angle;
            return true;
        }
    }

    public class LocationCurve : Location
    {
        internal LocationCurve() { }
        internal LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }
        public override bool Move(XYZ translation) { Curve = Curve.CreateTransformed(Transform.CreateTranslation(translation)); return true; }
        internal override bool Rotate(Line axis, double angle) { Curve = Curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin)); return true; }
    }

    internal class LocationConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return typeof(Location).IsAssignableFrom(objectType); }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var o = JObject.Load(reader);
            if (o["Curve"] != null) return new LocationCurve(o["Curve"].ToObject<Curve>(serializer));
            return new LocationPoint(o["Point"].ToObject<XYZ>(serializer), (double?)o["Rotation"] ?? 0);
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var o = new JObject();
            if (value is LocationCurve lc) o["Curve"] = JToken.FromObject(lc.Curve, serializer);
            else if (value is LocationPoint lp) { o["Point"] = JToken.FromObject(lp.Point, serializer); if (lp.Rotation != 0) o["Rotation"] = lp.Rotation; }
            o.WriteTo(writer);
        }
    }

    public enum CategoryType { Model = 1, Annotation = 2, Internal = 3 }

    public class Category
    {
        internal Category(Document document, ElementId id, string name, CategoryType type, Category parent)
        {
            Document = document; Id = id; Name = name; CategoryType = type; Parent = parent;
        }

        internal Document Document { get; }
        public ElementId Id { get; }
        public string Name { get; internal set; }
        public CategoryType CategoryType { get; }
        internal Category Parent { get; }
        /// <summary>
        /// True for every model category in this stub, whereas in Revit some model categories do
        /// not allow bound parameters.
        /// </summary>
        public bool AllowsBoundParameters { get { return CategoryType == CategoryType.Model; } }
        internal Color lineColor = new Color(0, 0, 0);
        /// <summary>The line colour; a subcategory keeps it in its graphics style element.</summary>
        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; var gs = OwnStyle; if (gs != null) gs.LineColor = value; }
        }

        /// <summary>The graphics style element that stands for this subcategory, or null.</summary>
        private GraphicsStyle OwnStyle
        {
            get { return Parent == null || Document == null ? null : Document.GetElement(Id) as GraphicsStyle; }
        }

        public CategoryNameMap SubCategories
        {
            get
            {
                var map = new CategoryNameMap();
                foreach (var gs in Document.Elements.OfType<GraphicsStyle>().Where(g => g.ParentCategoryId == Id.IntegerValue))
                    map.Insert(gs.Name, gs.GraphicsStyleCategory);
                return map;
            }
        }

        /// <summary>
        /// The style type is ignored and one weight is kept per category, unlike Revit, which keeps
        /// separate projection and cut line weights.
        /// </summary>
        public int? GetLineWeight(GraphicsStyleType type) { return LineWeight; }
        public void SetLineWeight(int weight, GraphicsStyleType type) { LineWeight = weight; var gs = OwnStyle; if (gs != null) gs.LineWeight = weight; }
        internal int? LineWeight { get; set; } = 1;
        public void SetLinePatternId(ElementId id, GraphicsStyleType type) { LinePatternId = id; }
        internal ElementId LinePatternId { get; set; }
    }

    public partial class CategoryNameMap : IEnumerable
    {
        private readonly SortedDictionary<string, Category> items = new SortedDictionary<string, Category>();
        public bool Contains(string key) { return items.ContainsKey(key); }
        internal bool Insert(string key, Category item) { items[key] = item; return true; }
        internal Category get_Item(string key) { return items.TryGetValue(key, out var c) ? c : null; }
        public IEnumerator GetEnumerator() { return items.Values.GetEnumerator(); }
    }

    public class Categories : IEnumerable
    {
        private readonly Document document;
        internal Categories(Document document) { this.document = document; }

        /// <summary>A category from its stored form: a BuiltInCategory member's name, or an integer id.</summary>
        internal Category FromStoredName(string stored)
        {
            BuiltInCategory bic;
            if (Enum.TryParse(stored, out bic) && Enum.IsDefined(typeof(BuiltInCategory), bic)) return get_Item(bic);
            int id;
            if (int.TryParse(stored, out id))
            {
                if (Enum.IsDefined(typeof(BuiltInCategory), id)) return get_Item((BuiltInCategory)id);
                if (document.GetElement(new ElementId(id)) is GraphicsStyle gs) return gs.GraphicsStyleCategory;
            }
            return null;
        }

        [System.Runtime.CompilerServices.IndexerName("Indexer")]
        public Category this[BuiltInCategory category] { get { return get_Item(category); } }

        /// <summary>
        /// Builds a new Category on each call and picks its CategoryType from words in the name, so
        /// two calls never give the same object, unlike Revit, which returns the document's own
        /// category with its real type.
        /// </summary>
        public Category get_Item(BuiltInCategory category)
        {
            if (category == BuiltInCategory.INVALID) return null;
            string name = category.ToString().Replace("OST_", "");
            var type = name.Contains("Tags") || name == "Dimensions" || name == "GenericAnnotation" || name == "TextNotes" ? CategoryType.Annotation
                : name.EndsWith("System") || name == "ElectricalCircuit" ? CategoryType.Internal : CategoryType.Model;
            return new Category(document, new ElementId((int)category), name, type, null);
        }

        internal Category get_Item(ElementId id) { return FromStoredName(id.IntegerValue.ToString()); }

        /// <summary>Adds a subcategory (a line style, say): its graphics style element holds it in the document.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            document.CheckModifiable();
            if (parentCategory.SubCategories.Contains(name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A subcategory named " + name + " already exists.");
            var gs = document.AddElement(new GraphicsStyle { Name = name, ParentCategoryId = parentCategory.Id.IntegerValue });
            gs.CategoryName = gs.Id.IntegerValue.ToString();
            return gs.GraphicsStyleCategory;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (BuiltInCategory bic in Enum.GetValues(typeof(BuiltInCategory)))
                if (bic != BuiltInCategory.INVALID) yield return get_Item(bic);
        }
    }

    public class Settings
    {
        internal Settings(Document document) { Categories = new Categories(document); }
        public Categories Categories { get; }
    }

    public enum GraphicsStyleType { Projection = 1 }

    /// <summary>A subcategory's graphics style; in the model file it also stands for the subcategory.</summary>
    public class GraphicsStyle : Element
    {
        [JsonProperty]
        internal int ParentCategoryId { get; set; }

        [JsonProperty]
        internal Color LineColor { get; set; }

        [JsonProperty]
        internal int? LineWeight { get; set; }

        public Category GraphicsStyleCategory
        {
            get
            {
                var parent = Document.Settings.Categories.get_Item((BuiltInCategory)ParentCategoryId);
                var c = new Category(Document, Id, Name, CategoryType.Model, parent);
                c.lineColor = LineColor ?? new Color(0, 0, 0);
                if (LineWeight.HasValue) c.LineWeight = LineWeight;
                return c;
            }
        }
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        [JsonProperty] public byte Red { get; set; }
        [JsonProperty] public byte Green { get; set; }
        [JsonProperty] public byte Blue { get; set; }
        /// <summary>
        /// Black here, which cannot be told apart from a real black colour, whereas Revit's
        /// InvalidColorValue is a colour whose IsValid is false.
        /// </summary>
        internal static Color InvalidColorValue { get { return new Color(0, 0, 0); } }
    }
}
