/*
 * Flattens Revit triangle geometry into the flat arrays of one reusable DataModel, m_Model, which
 * callers read after each call. OnPolymesh copies a PolymeshTopology's points, normals, UVs and
 * facet indices. OnRPC finds the first Mesh inside an element's first geometry instance and passes
 * it to OnMesh, which copies only vertices and triangles. Arrays are reallocated only when too
 * small, so the n...Count fields, not the array lengths, mark how much of each buffer holds the
 * current geometry.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using RvtExporterFormat;

namespace GarveVo
{
    class CModel
    {
        /// <summary>
        /// Shared output of every call; its buffers persist and are overwritten in place by the
        /// next call.
        /// </summary>
        public DataModel m_Model = new DataModel();
        public CModel()
        {
        }
        /// <summary>
        /// Zeroes only the counts; buffers keep their size and contents for reuse, and an early
        /// return afterwards leaves the model reading as empty.
        /// </summary>
        public void ResetModel()
        {
            m_Model.nVertexCount = 0;
            m_Model.nFaceCount = 0;
            m_Model.nNormalCount = 0;      
            m_Model.nUVCount = 0;
        }
        public void OnPolymesh(PolymeshTopology node)
        {
            ResetModel();

            // An empty topology returns here after the reset, so all counts stay 0 and no buffer
            // is written.
            if (node.NumberOfPoints == 0 || node.NumberOfFacets == 0)
                return;

            // Three doubles per point: 4 points need 12 slots, and a buffer of 12 or more from an
            // earlier call is reused. After a later 2-point call, only its first 6 entries are
            // current.
            int vertexBuffsize = 3 * node.NumberOfPoints;
            if (m_Model.VertexBuffer == null || vertexBuffsize > m_Model.VertexBuffer.Length)
            {
                m_Model.VertexBuffer = new double[vertexBuffsize];
                if (m_Model.VertexBuffer == null)
                    new OutOfMemoryException("memory not enough");
            }
            m_Model.nVertexCount = node.NumberOfPoints;


            // The normal count comes from the topology itself and need not equal the point count.
            int normalBuffsize = 3 * node.NumberOfNormals;
            if (m_Model.NormalBuffer == null || normalBuffsize > m_Model.NormalBuffer.Length)
            {
                m_Model.NormalBuffer = new float[normalBuffsize];
                if (m_Model.VertexBuffer == null)
                    new OutOfMemoryException("memory not enough");
            }
            m_Model.nNormalCount = node.NumberOfNormals;

            // Two floats per UV pair.
            int uvBuffsize = 2 * node.NumberOfUVs;
            if (m_Model.UVBuffer == null || uvBuffsize > m_Model.UVBuffer.Length)
            {
                m_Model.UVBuffer = new float[uvBuffsize];
                if (m_Model.VertexBuffer == null)
                    new OutOfMemoryException("memory not enough");
            }
            m_Model.nUVCount = node.NumberOfUVs;

            // Three vertex indices per facet.
            int FacestBuffsize = 3 * node.NumberOfFacets;
            if (m_Model.FaceBuffer == null || FacestBuffsize > m_Model.FaceBuffer.Length)
            {
                m_Model.FaceBuffer = new int[FacestBuffsize];
                if (m_Model.VertexBuffer == null)
                    new OutOfMemoryException("memory not enough");
            }
            m_Model.nFaceCount = node.NumberOfFacets;

            // assign vertex buffer
            int iCount = 0;
            foreach (XYZ point in node.GetPoints())
            {
                int offset = 3 * iCount;
                m_Model.VertexBuffer[offset] = point.X;
                m_Model.VertexBuffer[offset + 1] = point.Y;
                m_Model.VertexBuffer[offset + 2] = point.Z;
                iCount++;
            }
            // assign normal buffer
            m_Model.NormalType = (int)(node.DistributionOfNormals);
            iCount = 0;
            foreach (XYZ normal in node.GetNormals())
            {
                int noff = 3 * iCount;
                // Normals and UVs are narrowed to float, while vertex positions keep double
                // precision.
                m_Model.NormalBuffer[noff] = (float)normal.X;
                m_Model.NormalBuffer[noff + 1] = (float)normal.Y;
                m_Model.NormalBuffer[noff + 2] = (float)normal.Z;
                iCount++;
            }
            iCount = 0;
            foreach (UV uv in node.GetUVs())
            {
                int uvoff = 2 * iCount;
                m_Model.UVBuffer[uvoff] = (float)uv.U;
                m_Model.UVBuffer[uvoff + 1] = (float)uv.V;
                iCount++;
            }

            int faceCount = 0;
            foreach (PolymeshFacet face in node.GetFacets())
            {
                int off = faceCount * 3;
                // V1..V3 are indices into the point list, so a stored index k refers to
                // VertexBuffer[3k] through VertexBuffer[3k+2].
                m_Model.FaceBuffer[off] = face.V1;
                m_Model.FaceBuffer[off + 1] = face.V2;
                m_Model.FaceBuffer[off + 2] = face.V3;
                faceCount++;
            }
        }

        public void OnRPC(Element element)
        {
            // Resetting first means an element with no usable mesh leaves the model empty rather
            // than holding the previous geometry.
            ResetModel();            
            Mesh mesh = GetMeshFromRPC(element);
            if (mesh == null)
                return;
            OnMesh(mesh);
        }

        // 尝试提取一个只有顶点和三角面的Geometry对象
        Mesh GetMeshFromRPC(Element element)
        {
            GeometryElement geometryElement = element.get_Geometry(new Options());
            // Only the first GeometryInstance is used, and within its symbol geometry only the
            // first Mesh. Other instances, solids and meshes are ignored, and null comes back if
            // either is missing.
            GeometryInstance geometryInstance = geometryElement.FirstOrDefault(x => x is GeometryInstance) as GeometryInstance;
            if (geometryInstance == null)
                return null;
            Mesh mesh = geometryInstance.SymbolGeometry.FirstOrDefault(x => x is Mesh) as Mesh;
            return mesh;
        }

        /// <summary>
        /// Does not reset counts itself, so a direct call keeps normal and UV counts from an
        /// earlier OnPolymesh; OnRPC resets before calling it.
        /// </summary>
        public void OnMesh(Mesh mesh)
        {
            if (mesh.Vertices.Count == 0 || mesh.NumTriangles == 0)
                return; 
            int vertexBuffsize = 3 * mesh.Vertices.Count;
            if (m_Model.VertexBuffer == null || vertexBuffsize > m_Model.VertexBuffer.Length)
            {
                m_Model.VertexBuffer = new double[vertexBuffsize];
                if (m_Model.VertexBuffer == null)
                {
                    new OutOfMemoryException("顶点缓冲申请失败");
                }
            }
            m_Model.nVertexCount = mesh.Vertices.Count;
            int FacesBuffsize = 3 * mesh.NumTriangles;
            if (m_Model.FaceBuffer == null || FacesBuffsize > m_Model.FaceBuffer.Length)
            {
                m_Model.FaceBuffer = new int[FacesBuffsize];
                if (m_Model.VertexBuffer == null)
                {
                    new OutOfMemoryException("三角面缓冲申请失败");
                }
            }
            m_Model.nFaceCount = mesh.NumTriangles;

            int vcount = 0;
            foreach(XYZ vex in mesh.Vertices)
            {
                int offset = vcount * 3;
                m_Model.VertexBuffer[offset] = vex.X;
                m_Model.VertexBuffer[offset + 1] = vex.Y;
                m_Model.VertexBuffer[offset + 2] = vex.Z;
                vcount++;
            }
            // Triangles are read by index; get_Index gives positions in mesh.Vertices, cast to int
            // for FaceBuffer.
            for(int i = 0; i < mesh.NumTriangles; ++i)
            {
                MeshTriangle mt = mesh.get_Triangle(i);
                int offset = i * 3;
                m_Model.FaceBuffer[offset] = (int)mt.get_Index(0);
                m_Model.FaceBuffer[offset + 1] = (int)mt.get_Index(1);
                m_Model.FaceBuffer[offset + 2] = (int)mt.get_Index(2);
            }
        }
    }
}
