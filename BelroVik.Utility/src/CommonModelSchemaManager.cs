/*
 * Keeps a string-to-string dictionary on a Revit element under one fixed Extensible Storage
 * schema, passing each check, delete, store and read to a StringMapSchemaHelper built from the
 * constants below. The helper sits in a static field that only the constructor sets, so an
 * instance must be created before any method is called, and each new instance replaces the shared
 * helper.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BelroVik.Utility
{
    public class CommonModelSchemaManager
    {
        const string m_Guid = "39FDEEF6-97D7-4873-88FB-BC92C1164551";
        const string m_SchemaName = "CommonModelSchemaData";
        const string m_FieldName = "CommonModelDatas";
        const string m_StrDocumentation = "";
        static StringMapSchemaHelper m_CommonModelSchemaManage = null;
        public CommonModelSchemaManager()
        {
            m_CommonModelSchemaManage = new StringMapSchemaHelper(m_Guid, m_SchemaName, m_FieldName, m_StrDocumentation);
        }
        public bool CheckIsHaveNumData(Element element)
        {
            return m_CommonModelSchemaManage.CheckElementIsHaveData(element, m_Guid);
        }
        public bool DeleteData(Element element)
        {
            return m_CommonModelSchemaManage.DeleteElementData(element, m_Guid);
        }
        public bool StoreData(Element element, Dictionary<string, string> data)
        {
            try
            {
                return m_CommonModelSchemaManage.StoreData(element, data);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public Dictionary<string, string> GetData(Element element)
        {
            try
            {
                var data = m_CommonModelSchemaManage.GetData(element);
                // An empty stored map is reported as null, the same as missing data or a caught
                // exception, so callers cannot tell these cases apart.
                if (data != null && data.Count > 0)
                {
                    // The cast gives null if the stored map is not a Dictionary instance.
                    return data as Dictionary<string, string>;
                }
            }
            catch { }
            return null;
        }

    }
}
