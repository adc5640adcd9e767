/*
 * Reads every field of the given schema's entity on a group as a string into a dictionary keyed by
 * field name; the schema must be registered and its fields string-typed, or the calls below fail.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EvdeLio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelviLio.models
{
    class Util
    {
        public static Dictionary<string, string> GetGroupProp(ref Group gp, Guid schemaId)
        {
            Schema schema = Schema.Lookup(schemaId);
            Dictionary<string, string> results = new Dictionary<string, string>();
            var fields = schema.ListFields();
            Entity entity = gp.GetEntity(schema);
            foreach (var field in fields)
            {
                results[field.FieldName] = entity.Get<string>(field);
            }
            return results;
        }
    }
}
