using System.Collections.Generic;
using Autodesk.Revit.DB;
using EvdeLio;
using RvtExporterFormat;

namespace GarveVo
{
    /// <summary>
    /// Gives each exported element its node id (1, 2, … in export order) and writes the element's properties to
    /// the exporter: its and its type's parameters under their group labels, renamed by the property export rules
    /// (class = family name, else category name), and the data stored on it through the common schema.
    /// </summary>
    public class CProperty
    {
        readonly Document m_Doc;
        readonly CExporter m_Exporter;
        int m_LastNodeId;

        public CProperty(Document doc, CExporter exporter)
        {
            m_Doc = doc;
            m_Exporter = exporter;
        }

        public int OnElement(Element elem)
        {
            int nodeId = ++m_LastNodeId;
            string className = (elem as FamilyInstance)?.Symbol?.Family?.Name ?? elem.Category?.Name ?? elem.GetType().Name;
            m_Exporter.Attribute(nodeId, "元素", "RevitId", elem.Id.IntegerValue.ToString());
            m_Exporter.Attribute(nodeId, "元素", "名称", elem.Name ?? "");
            foreach (var holder in new[] { elem, elem.Document.GetElement(elem.GetTypeId()) })
            {
                if (holder == null) continue;
                foreach (Parameter p in holder.Parameters)
                {
                    string group = LabelUtils.GetLabelFor(p.Definition.ParameterGroup), name = p.Definition.Name;
                    ExportSetting.propRule.GetAlias(className, group, name, out group, out name);
                    m_Exporter.Attribute(nodeId, group, name, p.AsValueString() ?? p.AsString() ?? "");
                }
            }
            Dictionary<string, string> data = ExportSetting.commonSchemaManager?.GetData(elem);
            if (data != null)
                foreach (var kv in data)
                    m_Exporter.Attribute(nodeId, "自定义数据", kv.Key, kv.Value);
            return nodeId;
        }
    }
}
