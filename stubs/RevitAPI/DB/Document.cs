// Stand-in for Revit's API (RevitAPI.dll): the document, its elements and transactions. A document is
// kept in a plain JSON file (format in README): {"Title", "ActiveViewId", "Elements": [{"Class", "Id", ...}]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Revit.DB
{
    [JsonConverter(typeof(ElementIdConverter))]
    public class ElementId : IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId { get { return new ElementId(-1); } }

        public int CompareTo(ElementId other) { return IntegerValue.CompareTo(other.IntegerValue); }
        public override bool Equals(object obj) { return obj is ElementId other && other.IntegerValue == IntegerValue; }
        public override int GetHashCode() { return IntegerValue; }
        public override string ToString() { return IntegerValue.ToString(); }
        public static bool operator ==(ElementId a, ElementId b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
    }

    internal class ElementIdConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return objectType == typeof(ElementId); }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : new ElementId(Convert.ToInt32(reader.Value));
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((ElementId)value).IntegerValue);
        }
    }

    public partial class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public int Size { get { return items.Count; } }
        public bool Insert(Element element) { if (items.Contains(element)) return false; items.Add(element); return true; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3, Error = 5, Proceed = 6 }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private string name;
        private JObject snapshot;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document) : this(document, null) { }
        public Transaction(Document document, string name) { this.document = document; this.name = name; }
        public void SetName(string value) { name = value; }
        public TransactionStatus GetStatus() { return status; }
        public bool HasStarted() { return status == TransactionStatus.Started; }
        public bool HasEnded() { return status == TransactionStatus.Committed || status == TransactionStatus.RolledBack; }

        public TransactionStatus Start(string transactionName) { name = transactionName; return Start(); }

        public TransactionStatus Start()
        {
            if (status == TransactionStatus.Started)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has already been started.");
            if (document.ActiveTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Another transaction is open in this document.");
            snapshot = document.ToJson();
            document.ActiveTransaction = this;
            status = TransactionStatus.Started;
            return status;
        }

        public TransactionStatus Commit()
        {
            // Commit only closes the transaction here; Revit also regenerates the model and runs
            // failure processing, and can end with RolledBack instead of Committed.
            End();
            status = TransactionStatus.Committed;
            return status;
        }

        public TransactionStatus RollBack()
        {
            End();
            document.FromJson(snapshot);
            status = TransactionStatus.RolledBack;
            return status;
        }

        private void End()
        {
            if (status != TransactionStatus.Started)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            document.ActiveTransaction = null;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public partial class Document
    {
        private readonly SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        private int nextId = 1;

        /// <summary>
        /// Public in this stub so a document can be built directly; Revit's Document has no public
        /// constructor, and documents come from the Application's create and open methods.
        /// </summary>
        public Document() { Title = "Project1"; Settings = new Settings(this); }

        public Settings Settings { get; }

        /// <summary>Shared parameters bound in this document: name to GUID (kept in the model file).</summary>
        internal Dictionary<string, Guid> SharedParameterGuids { get; } = new Dictionary<string, Guid>();

        /// <summary>Throws as Revit does when the document is changed outside a transaction.</summary>
        internal void CheckModifiable()
        {
            if (ActiveTransaction == null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Modification of the document is forbidden outside a transaction.");
        }

        partial void SaveExtra(JObject root);
        partial void LoadExtra(JObject root);

        /// <summary>
        /// Settable in this stub; Revit's Document.Title is read-only.
        /// </summary>
        public string Title { get; set; }
        public string PathName { get; private set; } = "";
        /// <summary>
        /// Settable in this stub; Revit's Document.ActiveView has only a getter, and the active
        /// view is changed through UIDocument.ActiveView.
        /// </summary>
        public View ActiveView { get; set; }
        internal bool IsModifiable { get { return ActiveTransaction != null; } }
        internal Transaction ActiveTransaction { get; set; }

        /// <summary>All elements in id order (the stand-in's collectors walk this).</summary>
        public IEnumerable<Element> Elements { get { return elements.Values; } }

        public Element GetElement(ElementId id)
        {
            if (id == null) return null;
            elements.TryGetValue(id.IntegerValue, out var e);
            return e;
        }

        /// <summary>Adds an element made by the stand-in and gives it the next free id.</summary>
        internal T AddElement<T>(T element) where T : Element
        {
            element.Id = new ElementId(nextId++);
            element.Document = this;
            elements[element.Id.IntegerValue] = element;
            return element;
        }

        public ICollection<ElementId> Delete(ElementId id)
        {
            CheckModifiable();
            var deleted = new List<ElementId>();
            // Only the given element is removed and reported here; Revit also deletes the elements
            // that depend on it, such as hosted elements and tags, and returns their ids as well.
            if (id != null && elements.Remove(id.IntegerValue))
                deleted.Add(id);
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> ids)
        {
            return ids.SelectMany(Delete).ToList();
        }

        #region model file

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new MarkedMembersResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        });

        private static readonly Dictionary<string, Type> ElementClasses = typeof(Element).Assembly.GetTypes()
            .Where(t => typeof(Element).IsAssignableFrom(t) && !t.IsAbstract)
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        /// <summary>Opens a model file; a file that does not exist gives an empty document that saves to it.</summary>
        public static Document Load(string path)
        {
            var doc = new Document { PathName = Path.GetFullPath(path), Title = Path.GetFileNameWithoutExtension(path) };
            if (File.Exists(path))
                doc.FromJson(JObject.Parse(File.ReadAllText(path)));
            return doc;
        }

        public bool Save()
        {
            if (string.IsNullOrEmpty(PathName))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document has never been saved.");
            // There is no check for an open transaction here; Revit's Save throws while a
            // transaction is open in the document.
            File.WriteAllText(PathName, ToJson().ToString(Formatting.Indented));
            return true;
        }

        public void SaveAs(string path)
        {
            // An existing file is overwritten here; Revit's SaveAs throws for an existing file
            // unless SaveAsOptions.OverwriteExistingFile is set.
            PathName = Path.GetFullPath(path);
            Save();
        }

        internal JObject ToJson()
        {
            var array = new JArray();
            foreach (var e in elements.Values)
            {
                var o = JObject.FromObject(e, Serializer);
                o.AddFirst(new JProperty("Class", e.GetType().Name));
                array.Add(o);
            }
            var root = new JObject { ["Title"] = Title };
            if (ActiveView != null) root["ActiveViewId"] = ActiveView.Id.IntegerValue;
            root["Elements"] = array;
            root["NextId"] = nextId;
            if (SharedParameterGuids.Count > 0) root["SharedParameters"] = JObject.FromObject(SharedParameterGuids);
            SaveExtra(root);
            return root;
        }

        internal void FromJson(JObject root)
        {
            elements.Clear();
            nextId = 1;
            Title = (string)root["Title"] ?? Title;
            foreach (JObject o in (JArray)root["Elements"] ?? new JArray())
            {
                string cls = (string)o["Class"] ?? "Element";
                if (!ElementClasses.TryGetValue(cls, out var type))
                    throw new InvalidDataException("Unknown element class '" + cls + "' in the model file.");
                var e = (Element)o.ToObject(type, Serializer);
                e.Document = this;
                elements[e.Id.IntegerValue] = e;
                nextId = Math.Max(nextId, e.Id.IntegerValue + 1);
            }
            // Revit never gives a deleted element's id out again: the next id is kept in the file.
            nextId = Math.Max(nextId, (int?)root["NextId"] ?? 1);
            foreach (var e in elements.Values) e.Document = this;
            SharedParameterGuids.Clear();
            foreach (var kv in (JObject)root["SharedParameters"] ?? new JObject()) SharedParameterGuids[kv.Key] = (Guid)kv.Value;
            LoadExtra(root);
            ActiveView = root["ActiveViewId"] == null ? null : GetElement(new ElementId((int)root["ActiveViewId"])) as View;
        }

        private class MarkedMembersResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                bool marked = member.GetCustomAttribute<JsonPropertyAttribute>(true) != null;
                property.Ignored = !marked;
                if (marked && member is PropertyInfo pi && pi.GetSetMethod(true) != null) property.Writable = true;
                return property;
            }
        }

        #endregion
    }
}
