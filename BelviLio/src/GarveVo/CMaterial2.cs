using Autodesk.Revit.DB;
using RvtExporterFormat;

namespace GarveVo
{
    /// <summary>
    /// Turns the export's material nodes into the exporter's materials: id (the material element's, -1 for none),
    /// name, colour and transparency, with smoothness and glossiness when the view shows them (a realistic style).
    /// </summary>
    public class CMaterial2
    {
        public int m_MtlID = -1;
        public DataMaterial m_Mtl = new DataMaterial();

        readonly bool m_bAppearance;
        bool m_bRealistic;

        /// <param name="appearance">Whether smoothness and glossiness are taken over at all.</param>
        public CMaterial2(bool appearance)
        {
            m_bAppearance = appearance;
        }

        public void OnView(View3D view)
        {
            var style = (DisplayStyle)view.get_Parameter(BuiltInParameter.MODEL_GRAPHICS_STYLE).AsInteger();
            m_bRealistic = style == DisplayStyle.Realistic || style == DisplayStyle.RealisticWithEdges;
        }

        public void OnMaterial(Document doc, MaterialNode node)
        {
            m_MtlID = node.MaterialId.IntegerValue;
            m_Mtl = new DataMaterial
            {
                Name = doc.GetElement(node.MaterialId)?.Name ?? node.NodeName,
                Red = node.Color.Red, Green = node.Color.Green, Blue = node.Color.Blue,
                Transparency = node.Transparency,
            };
            if (m_bAppearance && m_bRealistic)
            {
                m_Mtl.Smoothness = node.Smoothness;
                m_Mtl.Glossiness = node.Glossiness;
            }
        }
    }
}
