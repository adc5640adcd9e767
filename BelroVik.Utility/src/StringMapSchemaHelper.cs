/*
 * Reads and writes a string-to-string map on Revit elements through an Extensible Storage schema
 * defined by the GUID, name, field name and documentation given to the constructor. GetSchema
 * looks the schema up and builds it only when it is not yet registered, and StoreData and GetData
 * both go through it. CheckElementIsHaveData and DeleteElementData instead take a GUID argument
 * and only look it up, so they return false until the schema exists. Writing or deleting entities
 * needs an open transaction, and a malformed GUID string makes new Guid throw FormatException.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;

namespace BelroVik.Utility
{
    public class StringMapSchemaHelper
    {
        private string m_StrSchemaId;
        private string m_StrSchemaName;
        private string m_StrDocumentation;
        private string m_FieldName;
        public StringMapSchemaHelper(string schemaGuid, string schemaName, string fieldName, string strDocumentation = "")
        {
            m_StrSchemaId = schemaGuid;
            m_StrSchemaName = schemaName;
            m_StrDocumentation = strDocumentation;
            m_FieldName = fieldName;
        }
        public Schema CreateSchema()
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(new Guid(m_StrSchemaId));
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("ASDK");
            schemaBuilder.AddMapField(m_FieldName, typeof(string), typeof(string));
            schemaBuilder.SetSchemaName(m_StrSchemaName);
            schemaBuilder.SetDocumentation(m_StrDocumentation);
            Schema schema = schemaBuilder.Finish();
            return schema;
        }
        public Schema GetSchema()
        {
            // Because the lookup comes first, the name, field and documentation only take effect
            // when the schema is first built; later calls reuse the registered one.
            Schema schema = Schema.Lookup(new Guid(m_StrSchemaId));
            if (schema == null)
            {
                schema = CreateSchema();
            }
            return schema;
        }
        public bool CheckElementIsHaveData(Element element, string schemaGuid)
        {
            Schema schema = Schema.Lookup(new Guid(schemaGuid));
            if (schema != null)
            {
                Entity entity = element.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    return true;
                }
            }
            return false;
        }
        public bool DeleteElementData(Element element, string schemaGuid)
        {
            Schema schema = Schema.Lookup(new Guid(schemaGuid));
            if (schema != null)
            {
                Entity entity = element.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    // Returns false when the schema is not registered or the element holds no
                    // valid entity for it, so a second delete on the same element returns false.
                    element.DeleteEntity(schema);
                    return true;
                }
            }
            return false;
        }
        public bool StoreData(Element element, IDictionary<string, string> data)
        {
            Schema schema = GetSchema();
            if (schema == null)
            {
                return false;
            }
            Entity entity = element.GetEntity(schema);
            // An element without data gives an entity that has no schema, so a fresh entity is
            // made for it.
            if (entity == null||entity.Schema == null)
            {
                entity = new Entity(schema);
            }
            Field field = schema.GetField(m_FieldName);
            if (field != null && entity !=null)
            {
                // The whole map is replaced, not merged: keys that are absent from data are gone
                // after the write.
                entity.Set(field, data);
                element.SetEntity(entity);
                return true;
            }

            return false;
        }
        public IDictionary<string, string> GetData(Element element)
        {
            Schema schema = GetSchema();
            if (schema == null)
            {
                return null;
            }
            Entity entity = element.GetEntity(schema);
            if (entity == null||entity.Schema ==null)
            {
                return null;
            }
            return entity.Get<IDictionary<string, string>>(m_FieldName);
        }
    }
}
