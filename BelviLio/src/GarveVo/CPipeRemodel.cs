/*
 * Replaces the exported geometry of straight pipes with generated tube meshes during a model
 * export. The constructor reads the sample count and an on/off switch from an ini file named after
 * the assembly, then writes the normalized values back. OnChangeDocument must be called before any
 * element query, because the lookups use the current document's path. The first time a document
 * arrives, it builds a mesh for each straight pipe in it and caches them by document path and
 * element id. OnElementBegin and OnElementEnd mark the element being exported.
 * IsCurElementRemodeled and GetCurElementModel then answer from the cache for that document and
 * element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.DB;
using RvtExporterFormat;


namespace GarveVo
{
    internal class CPipeRemodel
    {
        /// <summary>
        /// Reads and writes the settings file located beside the assembly.
        /// </summary>
        IniFile m_Ini = null;
        //文档路径-部件ID-模型数据
        Dictionary<String, Dictionary<ElementId, DataModel>> m_mapDoc_IDModel = new Dictionary<string, Dictionary<ElementId, DataModel>>();
        //当前正在工作的文档
        Document m_CurDoc = null;
        //当前正在工作的部件实例
        ElementId m_CurElementId = null;

        /// <summary>
        /// Number of points around each tube ring. It defaults to 16 and the constructor keeps it
        /// between 3 and 128.
        /// </summary>
        int m_nSampleCount = 16;
        /// <summary>
        /// Stays false until the constructor reads NeedResample. When false, every method acts as a
        /// no-op or reports that no element is remodeled.
        /// </summary>
        bool m_bIsEnabled = false;

        public bool IsEnabled()
        {
            return m_bIsEnabled;
        }

        /// <summary>
        /// For an assembly at C:\x\Plugin.dll this returns C:\x\Plugin.dll, so the constructor
        /// opens C:\x\Plugin.dll.ini.
        /// </summary>
        private String GetAssemblyFilePathName()
        {
            String AssemblyFileName = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;//获取程序集文件的完整路径（file:///格式）
            // The URI's local path ("C:\..." on Windows, "/..." elsewhere); cutting "file:///" off lost the
            // leading "/" of an absolute path outside Windows.
            return new Uri(AssemblyFileName).LocalPath;
        }


        private String GetAssemblyPathName()
        {
            String AssemblyFileName = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;//获取程序集文件的完整路径（file:///格式）
            AssemblyFileName = AssemblyFileName.Substring(8, AssemblyFileName.Length - 8);//去掉"file:///"前缀
            String[] StrSplit = AssemblyFileName.Split('/');
            String AssemblyPath = "";
            if (StrSplit.Length > 1)
            {
                for (int i = 0; i < StrSplit.Length - 1; i++)
                {
                    AssemblyPath += StrSplit[i] + '/';
                }
            }
            return AssemblyPath;
        }


        public CPipeRemodel()
        {
            //初始化参数
            String AssemblyFileName = GetAssemblyFilePathName();
            String IniFileName = AssemblyFileName + ".ini";
            m_Ini = new IniFile(IniFileName);
            //初始化采样数目
            String SampleCountValue = m_Ini.ReadValue("ModelParam", "CircleSampleCount");
            // A missing or non-numeric value gives 16. Parsed values are clamped, so 2 becomes 3
            // and 200 becomes 128.
            if (!Int32.TryParse(SampleCountValue, out this.m_nSampleCount))
            {
                m_nSampleCount = 16;
            }
            else
            {
                if (m_nSampleCount < 3) m_nSampleCount = 3;
                if (m_nSampleCount > 128) m_nSampleCount = 128;
            }
            //初始化是否需要重采样
            String NeedResampleValue = m_Ini.ReadValue("ModelParam", "NeedResample");
            Int32 key = 0;
            // When the switch cannot be parsed, remodeling is on. Any nonzero number also turns it
            // on.
            if (!Int32.TryParse(NeedResampleValue, out key))
            {
                key = 1;
            }
            this.m_bIsEnabled = (key == 0) ? false : true;
            // Writing the normalized values back means the ini file holds both keys with valid
            // values after the first run.
            m_Ini.WriteValue("ModelParam", "CircleSampleCount", this.m_nSampleCount.ToString());
            m_Ini.WriteValue("ModelParam", "NeedResample", ((m_bIsEnabled == true) ? 1 : 0).ToString());
        }

        /// <summary>
        /// Inside its own transaction, hides every non-type element except pipes in the given view.
        /// It always returns true.
        /// </summary>
        public bool HideOther(Document Doc, View3D view)
        {
            Transaction ts = new Transaction(Doc, "HideOhters");
            ts.Start();
            FilteredElementCollector collElements = new FilteredElementCollector(Doc);
            collElements = collElements.WhereElementIsNotElementType();
            FilteredElementCollector collPipes = new FilteredElementCollector(Doc);
            ICollection<ElementId> arrElements = collElements.ToElementIds();
            ICollection<ElementId> arrPies = collPipes.OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)).ToElementIds();
            FilteredElementCollector elementsToHide = collElements.Excluding(arrPies);
            ICollection<ElementId> arrElementsToHide = elementsToHide.ToElementIds();

            // This loop only writes debug output for pipe ids that are also in the full element
            // set, and changes nothing.
            foreach (ElementId ItemId in arrPies)
            {
                if (arrElements.Contains(ItemId))
                {
                    System.Diagnostics.Debug.WriteLine("Contains ID = " + ItemId.ToString());
                }
            }

            ICollection<ElementId> setItem = new List<ElementId>();
            // Elements are hidden one at a time so that one element that cannot be hidden is
            // skipped without stopping the rest.
            foreach (ElementId ItemID in arrElementsToHide)
            {
                setItem.Clear();
                setItem.Add(ItemID);
                try
                {
                    view.HideElements(setItem);
                }
                catch (Exception e)
                {

                }

            }

            ts.Commit();
            return true;
        }

        /// <summary>
        /// Builds the side surface of a tube of the given diameter from BeginPoint to EndPoint, in
        /// the same units as the Revit points. When remodeling is disabled it returns an empty
        /// model.
        /// </summary>
        private RvtExporterFormat.DataModel BuildPipeModel(XYZ BeginPoint, XYZ EndPoint, double diameter)
        {
            RvtExporterFormat.DataModel model = new RvtExporterFormat.DataModel();

            if (!IsEnabled())
            {
                return model;
            }

            model.nVertexCount = m_nSampleCount * 2;//一个采样倍两个顶点，使用退化三角形连接
            // Layout: the first m_nSampleCount vertices form the ring at the start point, and the
            // next m_nSampleCount form the ring at the end point.
            model.VertexBuffer = new double[model.nVertexCount * 3];
            model.nNormalCount = model.nVertexCount;//顶点和法线的数量相同
            model.NormalBuffer = new float[model.nVertexCount * 3];
            // The direction is not normalized, so adding it to a start ring point gives the
            // matching end ring point at the full pipe length.
            XYZ dir = EndPoint - BeginPoint;
            XYZ normal = dir.Normalize();
            //以Z为Norm方向，生成一个三角形，以垂直于Norm的方向为Y
            XYZ startPointDir = Math.Abs(normal.DotProduct(XYZ.BasisX)) < Math.Abs(normal.DotProduct(XYZ.BasisY)) ? XYZ.BasisX : XYZ.BasisY;
            // The axis is crossed with whichever of X or Y is less parallel to it, which gives a
            // radial direction even for pipes along X or Y.
            XYZ startNormal = normal.CrossProduct(startPointDir).Normalize();
            XYZ startPos = BeginPoint + startNormal * diameter * 0.5;//起始位置
            double sampleAngle = Math.PI * 2 / this.m_nSampleCount;//采样角度，即多少度采样一次
            // Offset in doubles to the end ring. With 16 samples, end ring data starts at index
            // 48.
            int offset = this.m_nSampleCount * 3;
            for (int it = 0; it < this.m_nSampleCount; it++)
            {
                // Sample it sits at angle it·2π/n around the pipe axis. With 16 samples, that is a
                // step of 22.5 degrees.
                Transform transform = Transform.CreateRotationAtPoint(normal, it * sampleAngle, BeginPoint);//沿着Normal轴，以BeginPoint为轴心点，选择特定角度
                XYZ newStartPos = transform.OfPoint(startPos);//计算旋转之后的位置
                XYZ newEndPos = newStartPos + dir;
                //起点坐标
                model.VertexBuffer[it * 3] = newStartPos.X;
                model.VertexBuffer[it * 3 + 1] = newStartPos.Y;
                model.VertexBuffer[it * 3 + 2] = newStartPos.Z;
                //终点坐标
                model.VertexBuffer[offset + it * 3] = newEndPos.X;
                model.VertexBuffer[offset + it * 3 + 1] = newEndPos.Y;
                model.VertexBuffer[offset + it * 3 + 2] = newEndPos.Z;
                //起点的法线方向
                XYZ newStartNormal = transform.OfVector(startNormal);
                model.NormalBuffer[it * 3] = (float)newStartNormal.X;
                model.NormalBuffer[it * 3 + 1] = (float)newStartNormal.Y;
                model.NormalBuffer[it * 3 + 2] = (float)newStartNormal.Z;
                //终点的法线方向，和起点方向相同
                model.NormalBuffer[offset + it * 3] = (float)newStartNormal.X;
                model.NormalBuffer[offset + it * 3 + 1] = (float)newStartNormal.Y;
                model.NormalBuffer[offset + it * 3 + 2] = (float)newStartNormal.Z;
            }
            //顶点数据建立完成，构建面顶点数据
            model.nFaceCount = this.m_nSampleCount * 2;
            model.FaceBuffer = new Int32[model.nFaceCount * 3];//三个面索引
            for (int it = this.m_nSampleCount, i = 0; i < this.m_nSampleCount; ++i)
            {
                // The last sample wraps back to sample 0. With n = 4, the triangles at i = 0 are
                // (0,4,5) and (0,5,1), and at i = 3 they are (3,7,4) and (3,4,0).
                if (this.m_nSampleCount - 1 != i)
                {
                    model.FaceBuffer[i * 2 * 3] = i;
                    model.FaceBuffer[i * 2 * 3 + 1] = it + i;
                    model.FaceBuffer[i * 2 * 3 + 2] = it + i + 1;

                    model.FaceBuffer[i * 2 * 3 + 3] = i;
                    model.FaceBuffer[i * 2 * 3 + 4] = it + i + 1;
                    model.FaceBuffer[i * 2 * 3 + 5] = i + 1;
                }
                else
                {
                    model.FaceBuffer[i * 2 * 3] = i;
                    model.FaceBuffer[i * 2 * 3 + 1] = it + i;
                    model.FaceBuffer[i * 2 * 3 + 2] = it;

                    model.FaceBuffer[i * 2 * 3 + 3] = i;
                    model.FaceBuffer[i * 2 * 3 + 4] = it;
                    model.FaceBuffer[i * 2 * 3 + 5] = 0;
                }
            }
            return model;
        }

        /// <summary>
        /// Switches to the document being exported (the host, a link, the host again); the first time a document
        /// comes, builds the tube of each of its straight pipes.
        /// </summary>
        public void OnChangeDocument(Document doc)
        {
            // The current document is set even when disabled or already cached, so that later
            // lookups use this document.
            m_CurDoc = doc;
            // Documents are cached by PathName, so a document seen before is not scanned again.
            if (!IsEnabled() || m_mapDoc_IDModel.ContainsKey(doc.PathName))
            {
                return;
            }
            Dictionary<ElementId, DataModel> models = new Dictionary<ElementId, DataModel>();
            foreach (Element element in new FilteredElementCollector(doc).OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)))
            {
                // Only pipes with a straight line location and a positive diameter get a model.
                // Any other pipe is absent from the cache and keeps its own geometry.
                Line line = (element.Location as LocationCurve)?.Curve as Line;
                double diameter = ((Autodesk.Revit.DB.Plumbing.Pipe)element).Diameter;
                if (line != null && diameter > 0)
                {
                    models[element.Id] = BuildPipeModel(line.GetEndPoint(0), line.GetEndPoint(1), diameter);
                }
            }
            // An empty dictionary is stored even when the document has no straight pipes, so the
            // document counts as processed.
            m_mapDoc_IDModel[doc.PathName] = models;
        }

        /// <summary>
        /// Records the element now being exported, which later lookups use. It always returns true.
        /// </summary>
        public bool OnElementBegin(ElementId elementId)
        {
            if (!IsEnabled())
            {
                return true;
            }
            //获取Id
            this.m_CurElementId = elementId;
            return true;
        }

        /// <summary>
        /// Clears the current element so that queries between elements report no remodel. It always
        /// returns true.
        /// </summary>
        public bool OnElementEnd(ElementId elementId)
        {
            if (!IsEnabled())
            {
                return true;
            }
            this.m_CurElementId = null;
            return true;
        }

        /// <summary>
        /// Returns true only when remodeling is enabled, an element is marked, and the current
        /// document's cache holds a mesh for that element.
        /// </summary>
        public bool IsCurElementRemodeled()
        {
            if (!IsEnabled())
            {
                return false;
            }
            if (null != this.m_CurElementId)
            {
                if (this.m_mapDoc_IDModel.ContainsKey(this.m_CurDoc.PathName))
                {
                    Dictionary<ElementId, DataModel> idModelPair = this.m_mapDoc_IDModel[this.m_CurDoc.PathName];
                    if (idModelPair.ContainsKey(this.m_CurElementId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same lookup as IsCurElementRemodeled and returns the cached mesh, or null when
        /// any of those conditions fails.
        /// </summary>
        public DataModel GetCurElementModel()
        {
            if (null != this.m_CurElementId && this.IsEnabled())
            {
                if (this.m_mapDoc_IDModel.ContainsKey(this.m_CurDoc.PathName))
                {
                    Dictionary<ElementId, DataModel> idModelPair = this.m_mapDoc_IDModel[this.m_CurDoc.PathName];
                    if (idModelPair.ContainsKey(this.m_CurElementId))
                    {
                        return idModelPair[this.m_CurElementId];
                    }
                }
            }
            return null;
        }
    }
}
