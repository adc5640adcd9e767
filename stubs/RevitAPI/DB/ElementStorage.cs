// Stand-in for Revit's API (RevitAPI.dll): extensible-storage entities on elements, and the schemas a
// document keeps. In the model file an element holds "Entities": {"<schema GUID>": {"<field>": value, …}},
// and the document holds "Schemas": [{"GUID", "SchemaName", …, "Fields": [{"Name", "Container", "ValueType", …}]}].
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>A copy of the element's entity of the schema; an invalid entity (Schema null) when it holds none.</summary>
        public Entity GetEntity(Schema schema)
        {
            if (schema == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The schema is null.");
            return EntityValues.TryGetValue(schema.GUID, out var o) && o != null ? Entity.FromJson(schema, o) : new Entity();
        }

        /// <summary>Stores a copy of the entity on the element, replacing the one of the same schema.</summary>
        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid()) throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not valid.");
            Document?.CheckModifiable();
            EntityValues[entity.Schema.GUID] = entity.ToJson();
            Document?.SchemaGuids.Add(entity.Schema.GUID);
        }

        /// <summary>Removes the element's entity of the schema; false when it held none.</summary>
        public bool DeleteEntity(Schema schema)
        {
            if (schema == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The schema is null.");
            if (!EntityValues.ContainsKey(schema.GUID)) return false;
            Document?.CheckModifiable();
            return EntityValues.Remove(schema.GUID);
        }
    }

    public partial class Document
    {
        /// <summary>The schemas this document keeps: those of its model file and those it stored entities of.</summary>
        internal HashSet<Guid> SchemaGuids { get; } = new HashSet<Guid>();

        partial void SaveExtra(JObject root)
        {
            var guids = new HashSet<Guid>(SchemaGuids);
            foreach (var e in Elements) guids.UnionWith(e.EntityValues.Keys);
            var schemas = guids.Select(Schema.Lookup).Where(s => s != null).OrderBy(s => s.SchemaName, StringComparer.Ordinal).ThenBy(s => s.GUID).ToList();
            if (schemas.Count > 0) root["Schemas"] = new JArray(schemas.Select(s => s.ToJson()));
        }

        /// <summary>Brings the model file's schemas into the session (one already known there is kept).</summary>
        partial void LoadExtra(JObject root)
        {
            SchemaGuids.Clear();
            foreach (JObject o in (JArray)root["Schemas"] ?? new JArray())
                SchemaGuids.Add(Schema.Register(Schema.FromJson(o), false).GUID);
            foreach (var e in Elements) SchemaGuids.UnionWith(e.EntityValues.Keys);
        }
    }
}
