/*
 * Stores and reads one string on a Revit element through an Extensible Storage schema with a
 * single simple string field, found by GUID and built on first use. The write runs inside a
 * SubTransaction, so it needs a transaction already open on the element's document, and it rolls
 * back if any step throws. Both methods report failure as false instead of throwing.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BelroVik.Utility
{
    public class SchemaHelper
    {
        static private Schema CreateStringData(Guid guid, string schemaName, string fieldName)
        {
            var stringScb = new SchemaBuilder(guid);
            stringScb.SetReadAccessLevel(AccessLevel.Public);
            stringScb.SetWriteAccessLevel(AccessLevel.Public);
            stringScb.SetVendorId("ADSK");
            stringScb.SetSchemaName(schemaName);
            stringScb.AddSimpleField(fieldName, typeof(string));
            return stringScb.Finish();
        }

        static public bool SetStringDataEntity(Element elem, Guid guid, string schemaName, string fieldName, string info)
        {
            var sub = new SubTransaction(elem.Document);
            sub.Start();
            try
            {
                Schema strSchema = Schema.Lookup(guid);
                // A schema already registered under the GUID is reused as it is, so the name and
                // field arguments only shape it when it is first built.
                strSchema = strSchema ?? CreateStringData(guid, schemaName, fieldName);
                var elementData = elem.GetEntity(strSchema);
                if (elementData != null)
                {
                    elem.DeleteEntity(strSchema);
                }
                elementData = new Entity(strSchema);
                elementData.Set(fieldName, info);
                elem.SetEntity(elementData);
                sub.Commit();
            }
            catch (Exception)
            {
                sub.RollBack();
                return false;
            }
            return true;
        }

        static public bool GetStringDataEntity(Element elem, Guid guid, string schemaName, string fieldName, out string info)
        {
            info = string.Empty;
            try
            {
                Schema strSchema = Schema.Lookup(guid);
                strSchema = strSchema ?? CreateStringData(guid, schemaName, fieldName);
                var elementData = elem.GetEntity(strSchema);
                // An element with no data for this schema yields an invalid entity, which ends the
                // read with false.
                if (!elementData.IsValid())
                {
                    return false;
                }

                // If the schema has no field of this name, info stays empty, yet true is still
                // returned.
                var field = strSchema.ListFields().Where(e => e.FieldName == fieldName).FirstOrDefault();
                if (field != null)
                {
                    info = elementData.Get<string>(field);
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
            
        }
    }
}
