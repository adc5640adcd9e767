// Stand-in for Revit's API (RevitAPI.dll): extensible storage (schemas, fields, entities). Schemas live for the
// session (Schema.Lookup) and are kept in each model file that stores data of them; entities are kept on
// their element by field name (see ElementStorage.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public = 1 }

    internal enum FieldContainer { Simple, Array, Map }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> fields = new List<Field>();

        internal Schema(Guid guid) { GUID = guid; }

        internal Guid GUID { get; }
        public string SchemaName { get; internal set; } = "";
        internal string VendorId { get; set; } = "";
        internal string Documentation { get; set; } = "";
        internal Guid ApplicationGUID { get; set; }
        internal AccessLevel ReadAccessLevel { get; set; } = AccessLevel.Public;
        internal AccessLevel WriteAccessLevel { get; set; } = AccessLevel.Public;

        /// <summary>The schema of the session with this GUID; null when none was built or loaded.</summary>
        public static Schema Lookup(Guid guid)
        {
            lock (registry) return registry.TryGetValue(guid, out var s) ? s : null;
        }

        public static IList<Schema> ListSchemas()
        {
            lock (registry) return registry.Values.ToList();
        }

        public IList<Field> ListFields() { return fields.ToList(); }

        public Field GetField(string fieldName) { return fields.FirstOrDefault(f => f.FieldName == fieldName); }

        internal void AddField(Field field) { field.Schema = this; fields.Add(field); }

        /// <summary>Registers a schema for the session; a schema already known under its GUID is kept.</summary>
        internal static Schema Register(Schema schema, bool mustBeNew)
        {
            lock (registry)
            {
                if (registry.TryGetValue(schema.GUID, out var known))
                {
                    if (mustBeNew) throw new RevitInvalidOperationException("A schema with GUID " + schema.GUID + " already exists.");
                    return known;
                }
                registry[schema.GUID] = schema;
                return schema;
            }
        }

        #region model file

        internal JObject ToJson()
        {
            var o = new JObject
            {
                ["GUID"] = GUID.ToString(),
                ["SchemaName"] = SchemaName,
                ["ReadAccessLevel"] = ReadAccessLevel.ToString(),
                ["WriteAccessLevel"] = WriteAccessLevel.ToString(),
            };
            if (!string.IsNullOrEmpty(VendorId)) o["VendorId"] = VendorId;
            if (!string.IsNullOrEmpty(Documentation)) o["Documentation"] = Documentation;
            if (ApplicationGUID != Guid.Empty) o["ApplicationGUID"] = ApplicationGUID.ToString();
            o["Fields"] = new JArray(fields.Select(f => f.ToJson()));
            return o;
        }

        internal static Schema FromJson(JObject o)
        {
            var s = new Schema(Guid.Parse((string)o["GUID"]))
            {
                SchemaName = (string)o["SchemaName"] ?? "",
                VendorId = (string)o["VendorId"] ?? "",
                Documentation = (string)o["Documentation"] ?? "",
                ApplicationGUID = o["ApplicationGUID"] == null ? Guid.Empty : Guid.Parse((string)o["ApplicationGUID"]),
                ReadAccessLevel = o["ReadAccessLevel"] == null ? AccessLevel.Public : (AccessLevel)Enum.Parse(typeof(AccessLevel), (string)o["ReadAccessLevel"]),
                WriteAccessLevel = o["WriteAccessLevel"] == null ? AccessLevel.Public : (AccessLevel)Enum.Parse(typeof(AccessLevel), (string)o["WriteAccessLevel"]),
            };
            foreach (JObject f in (JArray)o["Fields"] ?? new JArray()) s.AddField(Field.FromJson(f));
            return s;
        }

        #endregion
    }

    public class Field
    {
        internal Field(string name, FieldContainer container, Type valueType, Type keyType)
        {
            FieldName = name; Container = container; ValueType = valueType; KeyType = keyType;
        }

        internal FieldContainer Container { get; }
        public string FieldName { get; }
        /// <summary>The type of the value (of each item for an array, of each value for a map).</summary>
        internal Type ValueType { get; }
        /// <summary>The key type of a map field; null otherwise.</summary>
        internal Type KeyType { get; }
        internal UnitType UnitType { get; set; } = UnitType.UT_Undefined;
        internal string Documentation { get; set; } = "";
        internal Schema Schema { get; set; }
        internal Guid SchemaGUID { get { return Schema == null ? Guid.Empty : Schema.GUID; } }

        internal bool HasUnits { get { return UnitType != UnitType.UT_Undefined; } }

        /// <summary>The type Entity.Get returns and Set takes: the value type, IList&lt;V&gt; or IDictionary&lt;K,V&gt;.</summary>
        internal Type AccessType
        {
            get
            {
                return Container == FieldContainer.Array ? typeof(IList<>).MakeGenericType(ValueType)
                    : Container == FieldContainer.Map ? typeof(IDictionary<,>).MakeGenericType(KeyType, ValueType)
                    : ValueType;
            }
        }

        #region values

        internal static readonly Type[] SimpleTypes = { typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(float), typeof(double), typeof(ElementId), typeof(Guid), typeof(string), typeof(XYZ), typeof(UV) };
        internal static readonly Type[] KeyTypes = { typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(ElementId), typeof(Guid), typeof(string) };

        /// <summary>The value an entity holds for a field it was never given.</summary>
        internal object DefaultValue()
        {
            if (Container == FieldContainer.Array) return Activator.CreateInstance(typeof(List<>).MakeGenericType(ValueType));
            if (Container == FieldContainer.Map) return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(KeyType, ValueType));
            return DefaultOf(ValueType);
        }

        private static object DefaultOf(Type t)
        {
            if (t == typeof(string)) return "";
            if (t == typeof(ElementId)) return ElementId.InvalidElementId;
            if (t == typeof(XYZ)) return XYZ.Zero;
            if (t == typeof(UV)) return UV.Zero;
            return Activator.CreateInstance(t);
        }

        /// <summary>A fresh copy of a value (lists and maps are copied), checked against the field's types.</summary>
        internal object Copy(object value)
        {
            if (Container == FieldContainer.Simple)
            {
                if (value == null && ValueType == typeof(string)) return "";
                if (value == null || value.GetType() != ValueType)
                    throw new RevitArgumentException("The value does not have the type of field '" + FieldName + "' (" + ValueType.Name + ").");
                return value;
            }
            if (Container == FieldContainer.Array)
            {
                if (!(value is IEnumerable items) || !AccessType.IsInstanceOfType(value))
                    throw new RevitArgumentException("Field '" + FieldName + "' takes an IList<" + ValueType.Name + ">.");
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ValueType));
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (!(value is IEnumerable pairs) || !AccessType.IsInstanceOfType(value))
                throw new RevitArgumentException("Field '" + FieldName + "' takes an IDictionary<" + KeyType.Name + ", " + ValueType.Name + ">.");
            var map = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(KeyType, ValueType));
            var pairType = typeof(KeyValuePair<,>).MakeGenericType(KeyType, ValueType);
            var keyProp = pairType.GetProperty("Key");
            var valueProp = pairType.GetProperty("Value");
            foreach (var pair in pairs) map[keyProp.GetValue(pair)] = valueProp.GetValue(pair);
            return map;
        }

        /// <summary>Converts a value between internal units and a display unit (toInternal, or back).</summary>
        internal object ConvertUnits(object value, DisplayUnitType unit, bool toInternal)
        {
            if (!HasUnits || Container != FieldContainer.Simple) return value;
            double f = UnitFactor(unit);
            if (!toInternal) f = 1 / f;
            if (value is double d) return d * f;
            if (value is float s) return (float)(s * f);
            if (value is XYZ p) return p.Multiply(f);
            if (value is UV uv) return new UV(uv.U * f, uv.V * f);
            return value;
        }

        /// <summary>Internal units (feet, radians, seconds) per display unit.</summary>
        internal static double UnitFactor(DisplayUnitType unit)
        {
            const double m = 1 / 0.3048;
            switch (unit)
            {
                case DisplayUnitType.DUT_DECIMAL_FEET: return 1;
                case DisplayUnitType.DUT_METERS: return m;
                case DisplayUnitType.DUT_CENTIMETERS: return m / 100;
                case DisplayUnitType.DUT_MILLIMETERS: return m / 1000;
                case DisplayUnitType.DUT_DECIMAL_INCHES: return 1.0 / 12;
                case DisplayUnitType.DUT_SQUARE_METERS: return m * m;
                case DisplayUnitType.DUT_CUBIC_METERS: return m * m * m;
                case DisplayUnitType.DUT_DECIMAL_DEGREES: return Math.PI / 180;
                case DisplayUnitType.DUT_LITERS_PER_SECOND: return m * m * m / 1000;
                case DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR: return m * m * m / 3600;
                case DisplayUnitType.DUT_METERS_PER_SECOND: return m;
                case DisplayUnitType.DUT_PASCALS: return 0.3048;
                default: throw new RevitArgumentException("The display unit " + unit + " does not fit a field with units.");
            }
        }

        internal JToken Encode(object value)
        {
            if (Container == FieldContainer.Array) return new JArray(((IEnumerable)value).Cast<object>().Select(EncodeSimple));
            if (Container == FieldContainer.Map)
            {
                var o = new JObject();
                foreach (DictionaryEntry e in (IDictionary)value) o[EncodeKey(e.Key)] = EncodeSimple(e.Value);
                return o;
            }
            return EncodeSimple(value);
        }

        internal object Decode(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return DefaultValue();
            if (Container == FieldContainer.Array)
            {
                var list = (IList)DefaultValue();
                foreach (var t in (JArray)token) list.Add(DecodeSimple(ValueType, t));
                return list;
            }
            if (Container == FieldContainer.Map)
            {
                var map = (IDictionary)DefaultValue();
                foreach (var p in (JObject)token) map[DecodeKey(p.Key)] = DecodeSimple(ValueType, p.Value);
                return map;
            }
            return DecodeSimple(ValueType, token);
        }

        private static JToken EncodeSimple(object v)
        {
            switch (v)
            {
                case null: return JValue.CreateNull();
                case ElementId id: return new JValue(id.IntegerValue);
                case Guid g: return new JValue(g.ToString());
                case XYZ p: return new JArray(p.X, p.Y, p.Z);
                case UV uv: return new JArray(uv.U, uv.V);
                default: return new JValue(v);
            }
        }

        private static object DecodeSimple(Type t, JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return DefaultOf(t);
            if (t == typeof(ElementId)) return new ElementId((int)token);
            if (t == typeof(Guid)) return Guid.Parse((string)token);
            if (t == typeof(XYZ)) return new XYZ((double)token[0], (double)token[1], (double)token[2]);
            if (t == typeof(UV)) return new UV((double)token[0], (double)token[1]);
            return token.ToObject(t);
        }

        private static string EncodeKey(object key)
        {
            return key is ElementId id ? id.IntegerValue.ToString(CultureInfo.InvariantCulture)
                : key is bool b ? (b ? "true" : "false")
                : Convert.ToString(key, CultureInfo.InvariantCulture);
        }

        private object DecodeKey(string key)
        {
            if (KeyType == typeof(string)) return key;
            if (KeyType == typeof(ElementId)) return new ElementId(int.Parse(key, CultureInfo.InvariantCulture));
            if (KeyType == typeof(Guid)) return Guid.Parse(key);
            return Convert.ChangeType(key, KeyType, CultureInfo.InvariantCulture);
        }

        private static readonly Dictionary<string, Type> TypesByName = SimpleTypes.ToDictionary(t => t.Name);

        internal JObject ToJson()
        {
            var o = new JObject { ["Name"] = FieldName, ["Container"] = Container.ToString(), ["ValueType"] = ValueType.Name };
            if (KeyType != null) o["KeyType"] = KeyType.Name;
            if (HasUnits) o["UnitType"] = UnitType.ToString();
            if (!string.IsNullOrEmpty(Documentation)) o["Documentation"] = Documentation;
            return o;
        }

        internal static Field FromJson(JObject o)
        {
            var container = o["Container"] == null ? FieldContainer.Simple : (FieldContainer)Enum.Parse(typeof(FieldContainer), (string)o["Container"]);
            var f = new Field((string)o["Name"], container, TypesByName[(string)o["ValueType"]],
                o["KeyType"] == null ? null : TypesByName[(string)o["KeyType"]]);
            if (o["UnitType"] != null) f.UnitType = (UnitType)Enum.Parse(typeof(UnitType), (string)o["UnitType"]);
            f.Documentation = (string)o["Documentation"] ?? "";
            return f;
        }

        #endregion
    }

    public class FieldBuilder
    {
        private readonly Field field;
        internal FieldBuilder(Field field) { this.field = field; }

        public FieldBuilder SetUnitType(UnitType unitType)
        {
            if (unitType != UnitType.UT_Undefined && field.ValueType != typeof(double) && field.ValueType != typeof(float)
                && field.ValueType != typeof(XYZ) && field.ValueType != typeof(UV))
                throw new RevitArgumentException("Only floating-point, XYZ and UV fields can have units.");
            field.UnitType = unitType;
            return this;
        }
    }

    public class SchemaBuilder
    {
        private Schema schema;

        public SchemaBuilder(Guid guid)
        {
            if (guid == Guid.Empty) throw new RevitArgumentException("The schema GUID is not valid.");
            schema = new Schema(guid);
        }

        private Schema Building
        {
            get
            {
                if (schema == null) throw new RevitInvalidOperationException("The schema has already been finished.");
                return schema;
            }
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel level) { Building.ReadAccessLevel = level; return this; }
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) { Building.WriteAccessLevel = level; return this; }
        public SchemaBuilder SetVendorId(string vendorId) { Building.VendorId = vendorId ?? ""; return this; }
        public SchemaBuilder SetDocumentation(string documentation) { Building.Documentation = documentation ?? ""; return this; }

        public SchemaBuilder SetSchemaName(string name)
        {
            if (!AcceptableName(name)) throw new RevitArgumentException("'" + name + "' is not an acceptable schema name.");
            Building.SchemaName = name;
            return this;
        }

        /// <summary>Names are letters, digits and underscores, starting with a letter or underscore.</summary>
        internal static bool AcceptableName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= 255 && (char.IsLetter(name[0]) || name[0] == '_')
                && name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            return Add(new Field(fieldName, FieldContainer.Simple, fieldType, null));
        }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            if (!Field.KeyTypes.Contains(keyType)) throw new RevitArgumentException(keyType + " cannot be the key type of a map field.");
            return Add(new Field(fieldName, FieldContainer.Map, valueType, keyType));
        }

        private FieldBuilder Add(Field field)
        {
            if (!AcceptableName(field.FieldName)) throw new RevitArgumentException("'" + field.FieldName + "' is not an acceptable field name.");
            if (!Field.SimpleTypes.Contains(field.ValueType)) throw new RevitArgumentException(field.ValueType + " is not a type a field can hold.");
            if (Building.GetField(field.FieldName) != null) throw new RevitArgumentException("The schema already has a field named '" + field.FieldName + "'.");
            Building.AddField(field);
            return new FieldBuilder(field);
        }

        /// <summary>Registers the schema for the session; a second schema with the same GUID is refused.</summary>
        public Schema Finish()
        {
            var s = Building;
            Schema.Register(s, true);
            schema = null;
            return s;
        }
    }

    public class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>An invalid entity: no schema.</summary>
        internal Entity() { }

        public Entity(Schema schema)
        {
            if (schema == null) throw new RevitArgumentException("The schema is null.");
            Schema = schema;
        }

        /// <summary>Null for an invalid entity (as GetEntity returns when the element holds none).</summary>
        public Schema Schema { get; }
        public bool IsValid() { return Schema != null; }

        private Field Resolve(Field field)
        {
            if (Schema == null) throw new RevitInvalidOperationException("The entity is not valid.");
            if (field == null) throw new RevitArgumentException("The field is null.");
            var own = Schema.GetField(field.FieldName);
            if (own == null || field.SchemaGUID != Schema.GUID) throw new RevitArgumentException("Field '" + field.FieldName + "' is not a field of schema " + Schema.SchemaName + ".");
            return own;
        }

        private Field Resolve(string fieldName)
        {
            if (Schema == null) throw new RevitInvalidOperationException("The entity is not valid.");
            return Resolve(Schema.GetField(fieldName) ?? throw new RevitArgumentException("Schema " + Schema.SchemaName + " has no field named '" + fieldName + "'."));
        }

        private static void CheckUnits(Field field, bool unitGiven)
        {
            if (field.HasUnits && !unitGiven)
                throw new RevitArgumentException("Field '" + field.FieldName + "' has units: give a DisplayUnitType.");
        }

        private T Read<T>(Field field, DisplayUnitType? unit)
        {
            CheckUnits(field, unit.HasValue);
            if (!typeof(T).IsAssignableFrom(field.Container == FieldContainer.Simple ? field.ValueType : field.AccessType))
                throw new RevitArgumentException("Field '" + field.FieldName + "' does not hold a " + typeof(T).Name + ".");
            var value = field.Copy(values.TryGetValue(field.FieldName, out var v) ? v : field.DefaultValue());
            return (T)(unit.HasValue ? field.ConvertUnits(value, unit.Value, false) : value);
        }

        private void Write<T>(Field field, T value, DisplayUnitType? unit)
        {
            CheckUnits(field, unit.HasValue);
            var copy = field.Copy(value);
            values[field.FieldName] = unit.HasValue ? field.ConvertUnits(copy, unit.Value, true) : copy;
        }

        public T Get<T>(Field field) { return Read<T>(Resolve(field), null); }
        public T Get<T>(string fieldName) { return Read<T>(Resolve(fieldName), null); }
        public T Get<T>(Field field, DisplayUnitType unitType) { return Read<T>(Resolve(field), unitType); }

        public void Set<T>(Field field, T value) { Write(Resolve(field), value, null); }
        public void Set<T>(string fieldName, T value) { Write(Resolve(fieldName), value, null); }
        public void Set<T>(Field field, T value, DisplayUnitType unitType) { Write(Resolve(field), value, unitType); }

        #region model file

        /// <summary>The entity as kept on its element: field name to value, every field of the schema.</summary>
        internal JObject ToJson()
        {
            var o = new JObject();
            foreach (var f in Schema.ListFields())
                o[f.FieldName] = f.Encode(values.TryGetValue(f.FieldName, out var v) ? v : f.DefaultValue());
            return o;
        }

        internal static Entity FromJson(Schema schema, JObject o)
        {
            var e = new Entity(schema);
            foreach (var f in schema.ListFields())
                if (o[f.FieldName] != null) e.values[f.FieldName] = f.Decode(o[f.FieldName]);
            return e;
        }

        #endregion
    }
}
