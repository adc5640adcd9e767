/*
 * Process-wide cache of Revit elements per document and built-in category, created lazily through
 * GetInstance.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Belrovik.UI.Utils
{
    public class ProjectData
    {
        private Dictionary<Document, Dictionary<BuiltInCategory, List<Element>>> m_dicProjectDatas =
            new Dictionary<Document, Dictionary<BuiltInCategory, List<Element>>>();
        private static ProjectData m_instance = null;
        private ProjectData()
        {}

        public static ProjectData GetInstance()
        {
            if (m_instance==null)
            {
                m_instance = new ProjectData();
            }
            return m_instance;
        }

        public void ClearAllDatas()
        {
            m_dicProjectDatas.Clear();
        }

        /// <summary>
        /// The first request for a document and category runs a collector for that category; later
        /// requests return the same cached list until ClearAllDatas. Elements added or deleted in
        /// the model afterwards do not appear, and callers that modify the returned list change the
        /// cache.
        /// </summary>
        public List<Element> GetDataByCategory(BuiltInCategory category,Document doc)
        {
            if (m_dicProjectDatas.ContainsKey(doc))
            {
                var categoryDatas = m_dicProjectDatas[doc];
                if (!categoryDatas.ContainsKey(category))
                    AddDataElement(ref categoryDatas, category, doc);
            }
            else
            {
                var categoryDatas = new Dictionary<BuiltInCategory, List<Element>>();
                AddDataElement(ref categoryDatas, category, doc);
                m_dicProjectDatas.Add(doc, categoryDatas);
            }
            return m_dicProjectDatas[doc][category];
        }
        private void AddDataElement(ref Dictionary<BuiltInCategory, List<Element>> categoryDatas, BuiltInCategory category, Document doc)
        {
            List<string> levelIds = new List<string>();
            List<Element> addElements = new List<Element>();

            FilteredElementCollector filter = new FilteredElementCollector(doc);
            filter.OfCategory(category);
            // Excludes ElementType objects, so only instance elements are cached.
            filter.WhereElementIsNotElementType();
            var ele = filter.ToElements().ToList<Element>();
            // A duplicate key would throw here; GetDataByCategory avoids that by checking
            // ContainsKey first.
            categoryDatas.Add(category, ele);
        }

    }
}
