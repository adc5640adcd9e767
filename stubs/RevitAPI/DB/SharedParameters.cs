// Stand-in for Revit's API (RevitAPI.dll): shared-parameter files (Revit's text format), definitions, category sets and parameter bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB
{
    /// <summary>A shared-parameter file, read when opened; every change is written back to it at once.</summary>
    public class DefinitionFile : APIObject
    {
        internal readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();

        internal DefinitionFile(string path) { Filename = path; Groups = new DefinitionGroups(this); }

        internal string Filename { get; }
        public DefinitionGroups Groups { get; }

        private static readonly Dictionary<ParameterType, string> DataTypes = Enum.GetValues(typeof(ParameterType)).Cast<ParameterType>()
            .ToDictionary(t => t, t => t.ToString().ToUpperInvariant());

        /// <summary>Reads a shared-parameter file; null when its lines are not in the file's format.</summary>
        internal static DefinitionFile Read(string path)
        {
            var file = new DefinitionFile(path);
            var groupIds = new Dictionary<string, DefinitionGroup>();
            string[] paramColumns = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split('\t');
                switch (f[0])
                {
                    case "*META": case "META": case "*GROUP": break;
                    case "*PARAM": paramColumns = f; break;
                    case "GROUP":
                        if (f.Length < 3) return null;
                        var g = new DefinitionGroup(file, f[2]);
                        groupIds[f[1]] = g;
                        file.groups.Add(g);
                        break;
                    case "PARAM":
                        var cols = paramColumns ?? new[] { "*PARAM", "GUID", "NAME", "DATATYPE", "DATACATEGORY", "GROUP", "VISIBLE", "DESCRIPTION", "USERMODIFIABLE" };
                        Func<string, string> col = name => { int i = Array.IndexOf(cols, name); return i > 0 && i < f.Length ? f[i] : null; };
                        Guid guid;
                        DefinitionGroup owner;
                        if (!Guid.TryParse(col("GUID"), out guid) || col("NAME") == null || !groupIds.TryGetValue(col("GROUP") ?? "", out owner)) return null;
                        var type = DataTypes.FirstOrDefault(kv => kv.Value == col("DATATYPE")).Key;
                        owner.Definitions.items.Add(new ExternalDefinition(col("NAME"), type == ParameterType.Invalid ? ParameterType.Text : type, guid, owner)
                        {
                            Visible = col("VISIBLE") != "0",
                            Description = col("DESCRIPTION") ?? "",
                            UserModifiable = col("USERMODIFIABLE") != "0",
                        });
                        break;
                    default: return null;
                }
            }
            return file;
        }

        /// <summary>Writes the file as Revit does (UTF-16 with byte-order mark).</summary>
        internal void Write()
        {
            var sb = new StringBuilder();
            sb.Append("# This is a Revit shared parameter file.\r\n# Do not edit manually.\r\n");
            sb.Append("*META\tVERSION\tMINVERSION\r\nMETA\t2\t1\r\n");
            sb.Append("*GROUP\tID\tNAME\r\n");
            for (int i = 0; i < groups.Count; i++) sb.Append("GROUP\t" + (i + 1) + "\t" + groups[i].Name + "\r\n");
            sb.Append("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\r\n");
            for (int i = 0; i < groups.Count; i++)
                foreach (ExternalDefinition d in groups[i].Definitions.items)
                    sb.Append("PARAM\t" + d.GUID.ToString("D") + "\t" + d.Name + "\t" + DataTypes[d.ParameterType] + "\t\t" + (i + 1) + "\t"
                        + (d.Visible ? 1 : 0) + "\t" + d.Description + "\t" + (d.UserModifiable ? 1 : 0) + "\r\n");
            File.WriteAllText(Filename, sb.ToString(), Encoding.Unicode);
        }
    }

    public class DefinitionGroups : APIObject, IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile file;
        internal DefinitionGroups(DefinitionFile file) { this.file = file; }

        [IndexerName("Items")]
        public DefinitionGroup this[string name] { get { return get_Item(name); } }
        public DefinitionGroup get_Item(string name) { return file.groups.FirstOrDefault(g => g.Name == name); }
        internal bool Contains(string name) { return get_Item(name) != null; }

        public DefinitionGroup Create(string name)
        {
            if (string.IsNullOrEmpty(name) || Contains(name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A group named '" + name + "' already exists or the name is empty.");
            var g = new DefinitionGroup(file, name);
            file.groups.Add(g);
            file.Write();
            return g;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() { return file.groups.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(DefinitionFile file, string name) { Name = name; Definitions = new Definitions(file, this); }
        internal string Name { get; }
        public Definitions Definitions { get; }
    }

    public class Definitions : APIObject, IEnumerable<Definition>
    {
        internal readonly List<ExternalDefinition> items = new List<ExternalDefinition>();
        private readonly DefinitionFile file;
        private readonly DefinitionGroup group;
        internal Definitions(DefinitionFile file, DefinitionGroup group) { this.file = file; this.group = group; }

        [IndexerName("Items")]
        public Definition this[string name] { get { return get_Item(name); } }
        public Definition get_Item(string name) { return items.FirstOrDefault(d => d.Name == name); }

        /// <summary>Adds the definition to the group and writes the file; a name the file already holds is refused.</summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.Name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The definition needs a name.");
            if (file.groups.Any(g => g.Definitions.items.Any(d => (g == group && d.Name == options.Name) || d.GUID == options.GUID)))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A parameter named '" + options.Name + "' or with that GUID already exists in the shared parameter file.");
            var d = new ExternalDefinition(options.Name, options.Type, options.GUID == Guid.Empty ? Guid.NewGuid() : options.GUID, group)
            {
                Visible = options.Visible,
                UserModifiable = options.UserModifiable,
                Description = options.Description ?? "",
            };
            items.Add(d);
            file.Write();
            return d;
        }

        public IEnumerator<Definition> GetEnumerator() { return items.Cast<Definition>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, ParameterType type, Guid guid, DefinitionGroup owner) : base(name)
        {
            ParameterType = type;
            GUID = guid;
            OwnerGroup = owner;
        }

        internal Guid GUID { get; }
        internal DefinitionGroup OwnerGroup { get; }
        internal bool Visible { get; set; } = true;
        internal bool UserModifiable { get; set; } = true;
        internal string Description { get; set; } = "";
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type) { Name = name; Type = type; }
        internal string Name { get; set; }
        internal ParameterType Type { get; set; }
        internal Guid GUID { get; set; } = Guid.NewGuid();
        public bool Visible { get; set; } = true;
        public bool UserModifiable { get; set; } = true;
        internal string Description { get; set; } = "";
    }

    public class CategorySet : APIObject, IEnumerable
    {
        private readonly List<Category> items = new List<Category>();
        internal bool IsEmpty { get { return items.Count == 0; } }
        public bool Contains(Category category) { return category != null && items.Any(c => c.Id == category.Id); }
        public bool Insert(Category category)
        {
            if (category == null) throw new Autodesk.Revit.Exceptions.ArgumentException("category is null.");
            if (Contains(category)) return false;
            items.Add(category);
            return true;
        }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public abstract class Binding : APIObject { }

    public abstract class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public class TypeBinding : ElementBinding
    {
        internal TypeBinding(CategorySet categories) : base(categories) { }
    }

    public enum BindingKind { Instance, Type }

    /// <summary>
    /// A shared parameter bound in the document (Revit keeps one such element per shared parameter). The stand-in
    /// keeps the binding on it: the kind, the bound categories and the parameter's group and type.
    /// </summary>
    public class SharedParameterElement : Element
    {
        [JsonProperty("Guid")]
        internal Guid GuidValue { get; set; }

        [JsonProperty("Binding"), JsonConverter(typeof(StringEnumConverter))]
        internal BindingKind Kind { get; set; }

        [JsonProperty("Categories")]
        internal List<int> CategoryIds { get; set; } = new List<int>();

        [JsonProperty("ParameterType"), JsonConverter(typeof(StringEnumConverter))]
        internal ParameterType DataType { get; set; } = ParameterType.Text;

        [JsonProperty("ParameterGroup"), JsonConverter(typeof(StringEnumConverter))]
        internal BuiltInParameterGroup Group { get; set; } = BuiltInParameterGroup.INVALID;

        internal InternalDefinition GetDefinition()
        {
            return new InternalDefinition(Name, BuiltInParameter.INVALID) { ParameterType = DataType, ParameterGroup = Group };
        }

        internal bool Covers(Element e)
        {
            var c = e.Category;
            return c != null && CategoryIds.Contains(c.Id.IntegerValue) && !(e is SharedParameterElement)
                && (Kind == BindingKind.Type) == (e is ElementType);
        }
    }

    public class DefinitionBindingMap : APIObject, IEnumerable
    {
        internal readonly Document document;
        internal DefinitionBindingMap(Document document) { this.document = document; }

        internal IEnumerable<SharedParameterElement> Entries { get { return document.Elements.OfType<SharedParameterElement>().ToList(); } }
        internal SharedParameterElement Find(Definition definition)
        {
            if (definition == null) return null;
            return Entries.FirstOrDefault(e => definition is ExternalDefinition x ? e.GuidValue == x.GUID || e.Name == x.Name : e.Name == definition.Name);
        }

        internal Binding ToBinding(SharedParameterElement entry)
        {
            var set = new CategorySet();
            foreach (int id in entry.CategoryIds)
            {
                var c = document.Settings.Categories.get_Item(new ElementId(id));
                if (c != null) set.Insert(c);
            }
            return entry.Kind == BindingKind.Type ? (Binding)new TypeBinding(set) : new InstanceBinding(set);
        }
        public bool Contains(Definition key) { return Find(key) != null; }

        [IndexerName("Items")]
        public Binding this[Definition key] { get { return get_Item(key); } }
        internal Binding get_Item(Definition key) { var e = Find(key); return e == null ? null : ToBinding(e); }

        public DefinitionBindingMapIterator ForwardIterator() { return new DefinitionBindingMapIterator(this); }
        public IEnumerator GetEnumerator() { return Entries.Select(ToBinding).ToList().GetEnumerator(); }
    }

    public class DefinitionBindingMapIterator : IEnumerator
    {
        private readonly DefinitionBindingMap map;
        private readonly List<SharedParameterElement> entries;
        private int index = -1;
        internal DefinitionBindingMapIterator(DefinitionBindingMap map) { this.map = map; entries = map.Entries.ToList(); }
        public Definition Key { get { return entries[index].GetDefinition(); } }
        public object Current { get { return map.ToBinding(entries[index]); } }
        public bool MoveNext() { return ++index < entries.Count; }
        public void Reset() { index = -1; }
    }

    /// <summary>
    /// The document's parameter bindings. Binding a shared parameter records it in the document (a
    /// SharedParameterElement and its name→GUID) and gives every element of the bound categories the parameter,
    /// without a value; rebinding drops it from elements of categories no longer bound.
    /// </summary>
    public class BindingMap : DefinitionBindingMap
    {
        internal BindingMap(Document document) : base(document) { }

        public bool Insert(Definition key, Binding item) { return Insert(key, item, BuiltInParameterGroup.PG_DATA); }

        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            CheckArguments(key, item);
            if (Contains(key)) return false;
            Bind(key, (ElementBinding)item, parameterGroup);
            return true;
        }

        public bool ReInsert(Definition key, Binding item) { return ReInsert(key, item, Find(key)?.Group ?? BuiltInParameterGroup.PG_DATA); }

        public bool ReInsert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            CheckArguments(key, item);
            Bind(key, (ElementBinding)item, parameterGroup);
            return true;
        }

        private void CheckArguments(Definition key, Binding item)
        {
            document.CheckModifiable();
            if (key == null || !(item is ElementBinding))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The definition is null or the binding is not an instance or type binding.");
            if (((ElementBinding)item).Categories.IsEmpty)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The binding has no category.");
            foreach (Category c in ((ElementBinding)item).Categories)
                if (!c.AllowsBoundParameters)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Category " + c.Name + " does not allow bound parameters.");
        }

        private void Bind(Definition key, ElementBinding binding, BuiltInParameterGroup group)
        {
            var entry = Find(key);
            var old = new List<Element>();
            if (entry == null)
            {
                entry = document.AddElement(new SharedParameterElement { Name = key.Name });
                entry.GuidValue = key is ExternalDefinition x ? x.GUID : Guid.NewGuid();
            }
            else old = document.Elements.Where(entry.Covers).ToList();
            entry.Kind = binding is TypeBinding ? BindingKind.Type : BindingKind.Instance;
            entry.CategoryIds = binding.Categories.Cast<Category>().Select(c => c.Id.IntegerValue).Distinct().ToList();
            entry.DataType = key.ParameterType;
            entry.Group = group;
            document.SharedParameterGuids[entry.Name] = entry.GuidValue;

            var bound = document.Elements.Where(entry.Covers).ToList();
            foreach (var e in old.Except(bound)) e.ParameterValues.Remove(entry.Name);
            foreach (var e in bound)
                if (!e.ParameterValues.ContainsKey(entry.Name)) e.SetParameterValue(entry.Name, null);
        }
    }
}
