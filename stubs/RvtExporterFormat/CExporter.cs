// Stand-in for the product's native exporter (RvtExporterFormat.CExporter and its data types): the calls of an
// export build a scene tree (views, links, elements, instances of symbols, meshes, lights), with materials,
// element properties and custom data beside it; End writes it with the extra files into one package.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace RvtExporterFormat
{
    /// <summary>A triangle mesh: the first n*3 (UVs n*2, faces n*3) entries of each buffer count.</summary>
    public class DataModel
    {
        public int nVertexCount, nFaceCount, nNormalCount, nUVCount, NormalType;
        public double[] VertexBuffer;
        public float[] NormalBuffer, UVBuffer;
        public int[] FaceBuffer;
    }

    /// <summary>A transform: BasisX, BasisY, BasisZ, Origin, three numbers each.</summary>
    public class DataTransform
    {
        public double[] m;
    }

    public class DataMaterial
    {
        public string Name = "";
        public byte Red = 127, Green = 127, Blue = 127;
        public double Transparency;
        public int Smoothness = 50, Glossiness = 50;
    }

    public class CExporter
    {
        /// <summary>Returned by the Begin calls: go on into the node, or leave it (a symbol already written).</summary>
        const int Proceed = 0, Skip = 1;

        string m_Path;
        readonly JObject m_Scene = new JObject();
        readonly Stack<JArray> m_Open = new Stack<JArray>();
        int m_Material = -1;
        string m_ExtraFileDir, m_DwgDir;

        public void Begin(string path, string topLayerName)
        {
            m_Path = path;
            m_Scene["format"] = Package.Format;
            m_Scene["name"] = topLayerName;
            foreach (var key in new[] { "customData", "views", "pipes" }) m_Scene[key] = new JArray();
            foreach (var key in new[] { "materials", "symbols", "properties" }) m_Scene[key] = new JObject();
        }

        public void CustomData(string key, double value) { ((JArray)m_Scene["customData"]).Add(new JArray(key, value)); }
        public void CustomData(string key, string value) { ((JArray)m_Scene["customData"]).Add(new JArray(key, value)); }

        /// <summary>One property of an element's node, by group and name.</summary>
        public void Attribute(int nodeId, string group, string name, string value)
        {
            var props = (JObject)m_Scene["properties"];
            var node = (JObject)(props[nodeId.ToString()] ?? (props[nodeId.ToString()] = new JObject()));
            var g = (JObject)(node[group] ?? (node[group] = new JObject()));
            g[name] = value;
        }

        JObject Open(JArray into, JObject node)
        {
            node["children"] = new JArray();
            into.Add(node);
            m_Open.Push((JArray)node["children"]);
            return node;
        }

        public int BeginView() { Open((JArray)m_Scene["views"], new JObject { ["type"] = "view" }); return Proceed; }
        public void EndView() { m_Open.Pop(); }

        public int BeginLink(DataTransform transform)
        {
            Open(m_Open.Peek(), new JObject { ["type"] = "link", ["transform"] = new JArray(transform?.m ?? new double[0]) });
            return Proceed;
        }
        public void EndLink() { m_Open.Pop(); }

        public int BeginElement(int nodeId)
        {
            Open(m_Open.Peek(), new JObject { ["type"] = "element", ["id"] = nodeId });
            return Proceed;
        }
        public void EndElement() { m_Open.Pop(); }

        /// <summary>An instance of a symbol: its meshes are written once, under "symbols"; Skip when they were.</summary>
        public int BeginInstance(int symbolId, DataTransform transform)
        {
            m_Open.Peek().Add(new JObject { ["type"] = "instance", ["symbol"] = symbolId, ["transform"] = new JArray(transform?.m ?? new double[0]) });
            var symbols = (JObject)m_Scene["symbols"];
            bool written = symbols[symbolId.ToString()] != null;
            if (!written) symbols[symbolId.ToString()] = new JArray();
            m_Open.Push(written ? new JArray() : (JArray)symbols[symbolId.ToString()]);
            return written ? Skip : Proceed;
        }
        public void EndInstance() { m_Open.Pop(); }

        public void Light() { m_Open.Peek().Add(new JObject { ["type"] = "light" }); }

        public void Material(int id, DataMaterial mtl)
        {
            m_Material = id;
            var materials = (JObject)m_Scene["materials"];
            if (materials[id.ToString()] == null && mtl != null)
                materials[id.ToString()] = new JObject
                {
                    ["name"] = mtl.Name, ["color"] = new JArray(mtl.Red, mtl.Green, mtl.Blue),
                    ["transparency"] = mtl.Transparency, ["smoothness"] = mtl.Smoothness, ["glossiness"] = mtl.Glossiness,
                };
        }

        public int BeginFace() { return Proceed; }
        public void EndFace() { }

        public void Polymesh(DataModel model)
        {
            if (model == null || model.nVertexCount == 0 || model.nFaceCount == 0) return;
            m_Open.Peek().Add(new JObject
            {
                ["type"] = "mesh", ["material"] = m_Material, ["normalType"] = model.NormalType,
                ["vertices"] = new JArray(model.VertexBuffer.Take(3 * model.nVertexCount)),
                ["normals"] = new JArray((model.NormalBuffer ?? new float[0]).Take(3 * model.nNormalCount)),
                ["uvs"] = new JArray((model.UVBuffer ?? new float[0]).Take(2 * model.nUVCount)),
                ["faces"] = new JArray(model.FaceBuffer.Take(3 * model.nFaceCount)),
            });
        }

        /// <summary>No key is watched here: an export runs to its end.</summary>
        public bool IsCanceled() { return false; }

        /// <summary>The network ends of a pipe's node: its start and end node ids.</summary>
        public void SetPipeSTaEndId(int edgeId, int startNodeId, int endNodeId)
        {
            ((JArray)m_Scene["pipes"]).Add(new JObject { ["edge"] = edgeId, ["start"] = startNodeId, ["end"] = endNodeId });
        }

        public void SetExtraFileDir(string dir) { m_ExtraFileDir = dir; }
        public void SetRvtMd5(string md5) { m_Scene["rvtMd5"] = md5; }
        /// <summary>The add-in's folder; the stand-in reads nothing from it.</summary>
        public void SetDllDir(string dir) { }
        public void SetDwgPath(string dir) { m_DwgDir = dir; }
        public void SetAnjianhao(string anjianhao) { m_Scene["anjianhao"] = anjianhao; }

        /// <summary>Writes the package at the path given to Begin.</summary>
        public void End() { Package.Write(m_Path, m_Scene, m_ExtraFileDir, m_DwgDir); }
    }
}
