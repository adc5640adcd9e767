/*
 * Implements the Revit IExportContext callbacks so that a custom export walks a 3D view and
 * streams its content into an RvtExporterFormat.CExporter. Start writes project base point and
 * survey point values as named custom data and creates the CProperty used for elements;
 * OnViewBegin adds the view-related bounding boxes and opens the view. The element, instance, link
 * and face callbacks then open and close matching nested blocks on the exporter, and mesh data
 * comes either from CPipeRemodel's rebuilt model or from CModel buffering Revit's polymesh. Two
 * stacks carry state between callbacks: one holds the current host or linked document, the other
 * marks whether the current instance's geometry was already written. Finish runs
 * UnGeneralDataExport, adds pipe relations and closes the exporter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using BelroVik.Utility;
using Newtonsoft.Json;
using EvdeLio;
using BelviLio;
using RvtExporterFormat;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveVo
{
    public class CExportContext : IExportContext
    {
        /// <summary>
        /// 属性对象，用于获取模型属性
        /// </summary>
        CProperty m_Property;

        /// <summary>
        /// 临时保存属性下拉列表的XML文件路径
        /// </summary>
        string m_sDocumentPath = null;

        /// <summary>
        /// 导出对话框中设置的模型输出时的顶层图层名称
        /// </summary>
        string m_sToplayerName = "Revit模型";

        /// <summary>
        /// 导出精度
        /// </summary>
        int m_LOD = 8;


        /// <summary>
        /// 当前正导出的视图
        /// </summary>
        View3D m_CurView = null;

        /// <summary>
        /// 当前正导出视图相机参数
        /// </summary>
        CameraInfo m_CurViewCamera = null;

        /// <summary>
        /// 堆栈对象用来指示当前正在导出的模型是内建模型或者项目文件
        /// </summary>
        Stack<Document> m_StackDocument = new Stack<Document>();

        /// <summary>
        /// 顶部的Revit Element，光通过模型数据不一定能找得到，所以保留之
        /// </summary>
        Element m_CurElement = null;

        /// <summary>
        /// Set in OnPolymesh once the replacement model of the current element has been written,
        /// and reset in OnElementBegin, so a remodeled element's model goes out once however many
        /// polymeshes Revit sends for it.
        /// </summary>
        private bool m_bIsElementRemodeled = false;

        /// <summary>
        /// 用于保存模型数据的缓冲
        /// </summary>
        CModel m_ModelBuffer = new CModel();

        /// <summary>
        /// 用于管理材质数据
        /// </summary>
        CMaterial2 m_Material = new CMaterial2(true);

        /// <summary>
        /// 用于向文件输出管理器输出模型数据
        /// </summary>
        RvtExporterFormat.CExporter m_Exporter = new RvtExporterFormat.CExporter();

        /// <summary>
        /// Told of every document change (constructor, link begin and end) and every element begin
        /// and end, so that it can hand OnPolymesh a replacement model for the current element
        /// through IsCurElementRemodeled and GetCurElementModel.
        /// </summary>
        CPipeRemodel m_Remodel = new CPipeRemodel();


        /// <summary>
        /// 管理变换对应的InstanceNode是否曾经被输出，解决Linux和Mac版本的API的OnInstanceBegin回调会被调用多次的问题
        /// </summary>
        Stack<bool> m_StackIsInstanceRepeated = new Stack<bool>();

        /// <summary>
        /// The host document is pushed first and stays at the bottom, so OnLinkEnd can still Peek
        /// after popping a link; the false bottom entry on the instance stack lets OnPolymesh Peek
        /// for geometry that lies outside any instance. LOD is only stored here and applied in
        /// OnViewBegin.
        /// </summary>
        public CExportContext(Document document, string filePath, int LOD)
        {
            m_StackDocument.Push(document);

            m_Remodel.OnChangeDocument(m_StackDocument.Peek());

            m_sDocumentPath = filePath;
            m_StackIsInstanceRepeated.Push(false);
            m_LOD = LOD;

        }
        /// <summary>
        /// A null name keeps the default; the name only takes effect if this is called before
        /// Start, which passes it to m_Exporter.Begin.
        /// </summary>
        public void SetTopLayerName(string sLayer)
        {
            if (sLayer != null) m_sToplayerName = sLayer;
        }

        /// <summary>
        /// Begin runs before any custom data so the exporter has its output open; the base point
        /// values are written once per export, not per view.
        /// </summary>
        public bool Start()
        {

            //暴露给用户自己增加坐标转换的数据
            m_Exporter.Begin(m_sDocumentPath, m_sToplayerName);

            //导出项目基点
            FilteredElementCollector obPBase = new FilteredElementCollector(m_StackDocument.Peek());
            // Points are numbered by collector order, so with two project base points the keys
            // become 项目基点.y[0] and 项目基点.y[1]; a missing parameter only drops its own key and the
            // index still advances.
            IList<Element> obResPBaseList = obPBase.OfCategory(BuiltInCategory.OST_ProjectBasePoint).ToElements();
            int nNum = 0;

            foreach (Element item in obResPBaseList)
            {
                Parameter pBaseNS, pBaseEW, pBaseZ, pBaseRotate;
                pBaseNS = item.get_Parameter(BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM);
                pBaseEW = item.get_Parameter(BuiltInParameter.BASEPOINT_EASTWEST_PARAM);
                pBaseZ = item.get_Parameter(BuiltInParameter.BASEPOINT_ELEVATION_PARAM);
                pBaseRotate = item.get_Parameter(BuiltInParameter.BASEPOINT_ANGLETON_PARAM);

                if (pBaseNS != null) m_Exporter.CustomData("项目基点.y[" + nNum.ToString() + "]", pBaseNS.AsDouble());
                if (pBaseEW != null) m_Exporter.CustomData("项目基点.x[" + nNum.ToString() + "]", pBaseEW.AsDouble());
                if (pBaseRotate != null) m_Exporter.CustomData("项目基点.a[" + nNum.ToString() + "]", pBaseRotate.AsDouble());
                if (pBaseZ != null) m_Exporter.CustomData("项目基点.z[" + nNum.ToString() + "]", pBaseZ.AsDouble());

                nNum++;
            }

            //导出测量点
            FilteredElementCollector obSPoint = new FilteredElementCollector(m_StackDocument.Peek());
            IList<Element> obResSPointList = obSPoint.OfCategory(BuiltInCategory.OST_SharedBasePoint).ToElements();
            nNum = 0;
            foreach (Element item in obResSPointList)
            {
                Parameter pSPointNS = item.get_Parameter(BuiltInParameter.SHARED_BASEPOINT_NORTHSOUTH_PARAM);
                Parameter pSPointEW = item.get_Parameter(BuiltInParameter.SHARED_BASEPOINT_EASTWEST_PARAM);
                Parameter pSpointZ = item.get_Parameter(BuiltInParameter.SHARED_BASEPOINT_ELEVATION_PARAM);
                Parameter pSPointLot = item.get_Parameter(BuiltInParameter.SHARED_BASEPOINT_EASTWEST_PARAM);
                Parameter pSPointLa = item.get_Parameter(BuiltInParameter.SHARED_BASEPOINT_NORTHSOUTH_PARAM);

                if (pSPointNS != null) m_Exporter.CustomData("测量点." + nNum.ToString()+".北/南", pSPointNS.AsDouble());
                if (pSPointEW != null) m_Exporter.CustomData("测量点." + nNum.ToString() + ".东/西", pSPointEW.AsDouble());
                if (pSpointZ != null) m_Exporter.CustomData("测量点." + nNum.ToString() + ".高程", pSpointZ.AsDouble());
                if (pSPointLot != null) m_Exporter.CustomData("测量点." + nNum.ToString() + ".经度", pSPointLot.AsDouble());
                if (pSPointLa != null) m_Exporter.CustomData("测量点." + nNum.ToString() + ".纬度", pSPointLa.AsDouble());

                nNum++;
            }

            // Marker written after all document-level values. CProperty is created only after
            // this, so OnElementBegin depends on Start having run first.
            m_Exporter.CustomData("项目参数已完整","");
            m_Property = new CProperty(m_StackDocument.Peek(), m_Exporter);

            return true;
        }

        public RenderNodeAction OnViewBegin(ViewNode node)
        {
            // Set on the node before Revit tessellates the view, so a larger value gives finer
            // meshes for every element of the export.
            node.LevelOfDetail = m_LOD;

            //ElementId 	ViewId 	获取该ViewNode所对应的View ID
            m_CurView = m_StackDocument.Peek().GetElement(node.ViewId) as View3D;
            m_CurViewCamera = node.GetCameraInfo();

            //使用新版的材质相关功能
            m_Material.OnView(m_CurView);

            //视图相关剪切坐标
            RenderNodeAction action;

            FilteredElementCollector obPBase = new FilteredElementCollector(m_StackDocument.Peek());
            IList<Element> obResPBaseList = obPBase.OfCategory(BuiltInCategory.OST_ProjectBasePoint).ToElements();
            int nNum = 0;

            foreach (Element item in obResPBaseList)
            {
                // A null box or a disabled box skips that point's keys, but nNum still advances,
                // so the index in each key matches the same point's index in Start.
                BoundingBoxXYZ obBoundBox = item.get_BoundingBox(m_CurView);
                if (obBoundBox != null)
                {
                    if (item.get_BoundingBox(m_CurView).Enabled)
                    {
                        XYZ obPoiMin = obBoundBox.Min;
                        XYZ obPoiMax = obBoundBox.Max;
                        if (obPoiMin != null && obPoiMax != null)
                        {
                            m_Exporter.CustomData("项目基点.x[Min" + nNum.ToString() + "]", obPoiMin.X);
                            m_Exporter.CustomData("项目基点.y[Min" + nNum.ToString() + "]", obPoiMin.Y);
                            m_Exporter.CustomData("项目基点.z[Min" + nNum.ToString() + "]", obPoiMin.Z);
                            m_Exporter.CustomData("项目基点.x[Max" + nNum.ToString() + "]", obPoiMax.X);
                            m_Exporter.CustomData("项目基点.y[Max" + nNum.ToString() + "]", obPoiMax.Y);
                            m_Exporter.CustomData("项目基点.z[Max" + nNum.ToString() + "]", obPoiMax.Z);
                        }
                    }
                }
                nNum++;
            }

            FilteredElementCollector obSPoint = new FilteredElementCollector(m_StackDocument.Peek());
            IList<Element> obResSPointList = obSPoint.OfCategory(BuiltInCategory.OST_SharedBasePoint).ToElements();
            nNum = 0;
            foreach (Element item in obResSPointList)
            {
                BoundingBoxXYZ obBoundBox = item.get_BoundingBox(m_CurView);
                if (obBoundBox != null)
                {
                    if (item.get_BoundingBox(m_CurView).Enabled)
                    {
                        XYZ obPoiMin = obBoundBox.Min;
                        XYZ obPoiMax = obBoundBox.Max;
                        if (obPoiMin != null && obPoiMax != null)
                        {
                            m_Exporter.CustomData("测量点的实际坐标.Min" + nNum.ToString() + ".x", obPoiMin.X);
                            m_Exporter.CustomData("测量点的实际坐标.Min" + nNum.ToString() + ".y", obPoiMin.Y);
                            m_Exporter.CustomData("测量点的实际坐标.Min" + nNum.ToString() + ".z", obPoiMin.Z);
                            m_Exporter.CustomData("测量点的实际坐标.Max" + nNum.ToString() + ".x", obPoiMax.X);
                            m_Exporter.CustomData("测量点的实际坐标.Max" + nNum.ToString() + ".y", obPoiMax.Y);
                            m_Exporter.CustomData("测量点的实际坐标.Max" + nNum.ToString() + ".z", obPoiMax.Z);
                        }
                    }
                }
                nNum++;
            }

            m_Exporter.CustomData("视图相关的项目参数已完整", "");
            // The exporter's answer is cast straight to RenderNodeAction, so the exporter decides
            // whether Revit walks into the view at all.
            action = (RenderNodeAction)m_Exporter.BeginView();

            return action;
        }

        public RenderNodeAction OnLinkBegin(LinkNode node)
        {
            // While the link is on top, GetElement, CProperty lookups and material lookups resolve
            // ids inside the linked document until OnLinkEnd pops it.
            m_StackDocument.Push(node.GetDocument());
            m_Remodel.OnChangeDocument(m_StackDocument.Peek());

            //Transform嵌套Transform
            //GetTransform 返回的是节点相对于导出根节点的变换
            //GetTotalTransform 返回的是节点相对于世界坐标系的变换
            return (RenderNodeAction)m_Exporter.BeginLink(CTools.Convert(node.GetTransform()));
        }

        public bool IsCanceled()
        {
            bool bCancel = true;
            bCancel = m_Exporter.IsCanceled();
            return bCancel;
        }

        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            // Cleared before anything else so a remodel flag from the previous element never
            // suppresses this element's meshes.
            m_bIsElementRemodeled = false;

            m_Remodel.OnElementBegin(elementId);

            int nElementNum = elementId.IntegerValue;

            m_CurElement = m_StackDocument.Peek().GetElement(elementId);

            // An id that does not resolve in the current document is skipped, so no element block
            // is opened and OnElementEnd pairs only with real elements.
            if (m_CurElement == null)
                return RenderNodeAction.Skip;

            int nNewElementID = -1;
            // CProperty returns the node id used for this element in the output; the
            // node-to-ElementId map is filled for every element, linked ones included.
            nNewElementID = m_Property.OnElement(m_CurElement);

            // Element ids from linked documents can collide with host ids, so only host
            // elements are recorded in ElementId_Node_dic.
            ExportSetting.Node_ElementId_dic[nNewElementID] = elementId;
            // A stack count of 1 means only the host document is current, i.e. the element is not
            // inside a link.
            if (m_StackDocument.Count == 1)
                ExportSetting.ElementId_Node_dic[elementId] = nNewElementID;

            RenderNodeAction action = (RenderNodeAction)m_Exporter.BeginElement(nNewElementID);
            return action;
        }

        /// <summary>
        /// Runs after the walk (called from Finish) because it reads ElementId_Node_dic, which
        /// OnElementBegin fills. Pipes and family instances of the current document are kept only
        /// if SystemPipeElementFilter counts them as pipes, and each one that was exported gets its
        /// start and end node ids attached to its edge id; elements missing from the map get
        /// nothing.
        /// </summary>
        public void AddNjPipeAttr()
        {
            //公用属性
            var pipeList = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(Pipe)).ToElements().ToList();
            var familyInstanceList = new FilteredElementCollector(ExportSetting.curDoc).OfClass(typeof(FamilyInstance)).ToElements().ToList();
            var list = pipeList.Union(familyInstanceList).ToList();
            foreach (var it in list)
            {
                var element = it;
                if (element == null)
                    continue;
                SystemPipeElementFilter pipef = new SystemPipeElementFilter(ExportSetting.curDoc, SystemElementFilter.pipeSystemNames);
                if (!pipef.IsPipe(element))
                    continue;

                //子节点及父节点
                int staNodeId = -1, endNodeId = -1;
                // Both ids start at -1 and are passed by ref, so whatever the call leaves in them,
                // -1 included, is sent on unchanged.
                EvdeLio.PipeJson.PipeBase.JustFindsStaEndNode(element, ref staNodeId, ref endNodeId);

                //获取该element的edgeId
                if (ExportSetting.ElementId_Node_dic.ContainsKey(element.Id))
                {
                    int edgeId = ExportSetting.ElementId_Node_dic[element.Id];

                    //添加edge属性
                    m_Exporter.SetPipeSTaEndId(edgeId, staNodeId, endNodeId);
                }
            }
        }


        /// <summary>
        /// Only the category 市政管线 adds relations; 道路交通 and any other value add nothing.
        /// </summary>
        public void AddNjAttr()
        {
            if (ExportSetting.baojiandalei == "道路交通")
            {
            }
            else if (ExportSetting.baojiandalei == "市政管线")
            {
                AddNjPipeAttr();
            }

        }

        public void OnElementEnd(ElementId elementId)
        {
            // The remodel tracker is told before the exporter closes the element block, mirroring
            // the order in OnElementBegin.
            m_Remodel.OnElementEnd(elementId);

            m_Exporter.EndElement();
        }

        //添加构件Group实例化之后的网格及材质
        public RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            // 1) 如果找不到变换对应的 Family/Symbol，则不需要处理
            // 2) 导出这个变换对应的 Family/Symbol。这里使用BeginInstance()和EndInstance()函
            //    数去打包，里面的原始数据只输出一遍。其他变换数据每出现一次，输出一个
            //    Transform

            RenderNodeAction action = RenderNodeAction.Proceed; //关联Symbol

            // The node is treated as a GroupNode; its symbol id and transform identify the
            // instance to the exporter.
            int nSymbolId = ((GroupNode)node).GetSymbolId().IntegerValue;
            RenderNodeAction nodeAction = (RenderNodeAction)m_Exporter.BeginInstance(nSymbolId, CTools.Convert(((GroupNode)node).GetTransform()));
            
            // Skip from BeginInstance means this symbol's geometry is already held, so true is
            // pushed and OnPolymesh drops the meshes; Proceed is still returned so Revit calls
            // OnInstanceEnd and the push and pop stay paired.
            if (RenderNodeAction.Skip == nodeAction)
            {
                m_StackIsInstanceRepeated.Push(true);
            }
            else
            {
                m_StackIsInstanceRepeated.Push(false);
            }

            return action;
        }

        public void OnLight(LightNode node)
        {
            m_Exporter.Light();

            //暂未提供光源的详细属性
        }

        public void OnMaterial(MaterialNode node)
        {
            // The material tracker resolves the node against the current (possibly linked)
            // document, then the exporter receives its current id and data.
            m_Material.OnMaterial(m_StackDocument.Peek(), node);
            m_Exporter.Material(m_Material.m_MtlID, m_Material.m_Mtl);
        }

        public RenderNodeAction OnFaceBegin(FaceNode node)
        {
            RenderNodeAction action = (RenderNodeAction)m_Exporter.BeginFace();
            return action;
        }

        public void OnPolymesh(PolymeshTopology node)
        {
            // Meshes inside a repeated instance are dropped; only the transform recorded by
            // BeginInstance stands for them.
            if (!m_StackIsInstanceRepeated.Peek())
            {
                if (!m_bIsElementRemodeled)
                {
                    DataModel model = null;
                    // With a replacement model, the first polymesh writes the whole model and
                    // every later polymesh of the same element writes nothing; without one, each
                    // polymesh is buffered and written on its own.
                    if (m_Remodel.IsCurElementRemodeled())
                    {
                        model = m_Remodel.GetCurElementModel();
                        m_bIsElementRemodeled = true;
                    }
                    if (model == null)
                    {
                        m_ModelBuffer.OnPolymesh(node);

                        model = m_ModelBuffer.m_Model;
                    }

                    m_Exporter.Polymesh(model);
                }
            }
        }

        public void OnRPC(RPCNode node)
        {
            // The mesh is built from the current element rather than from the node, and it is
            // written without the instance-repeat and remodel checks that OnPolymesh applies.
            m_ModelBuffer.OnRPC(m_CurElement);
            m_Exporter.Polymesh(m_ModelBuffer.m_Model);
        }

        public void OnFaceEnd(FaceNode node)
        {
            m_Exporter.EndFace();
        }

        public void OnInstanceEnd(InstanceNode node)
        {
            // Removes the flag pushed by the matching OnInstanceBegin, restoring the enclosing
            // instance's state.
            m_StackIsInstanceRepeated.Pop();

            m_Exporter.EndInstance();
        }

        public void OnLinkEnd(LinkNode node)
        {
            // After the pop the remodel tracker is pointed at the document now on top, either the
            // host or an outer link.
            m_StackDocument.Pop();
            m_Remodel.OnChangeDocument(m_StackDocument.Peek());

            m_Exporter.EndLink();
        }

        public void OnViewEnd(ElementId elementId)
        {
            m_Exporter.EndView();
        }

        /// <summary>
        /// The exporter is ended only when UnGeneralDataExport.Run succeeds; on failure the output
        /// is never closed and only a message box and a log line follow. The file settings must be
        /// set before End.
        /// </summary>
        public void Finish()
        {
            // 导出之后集成到njm中
            var unGeneralData = new UnGeneralDataExport();
            if (unGeneralData.Run())
            {
                AddNjAttr();            // 在dll直接添加关系链

                m_Exporter.SetExtraFileDir(ExportSetting.tempdir);
                m_Exporter.SetRvtMd5(GlobalMembers.md5);
                m_Exporter.SetDllDir(ExportSetting.dllDir);
                m_Exporter.SetDwgPath(ExportSetting.dwgDir);
                m_Exporter.SetAnjianhao(ExportSetting.njmName);
                m_Exporter.End();

                // 删除临时文件夹
                unGeneralData.CleanDir();
                ExportCommonFunctions.dPrint("导出结束 CExportContext.Finish()");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("导出NJM失败!");
                ExportCommonFunctions.dPrint("导出失败 CExportContext.Finish()");
            }
        }
    }

    /// <summary>
    /// CTools 构成它内部成员常用数据类型的转换
    /// </summary>
    class CTools
    {
        /// <summary>
        /// 可以转换Revit API数据格式到该程序所构建的数据格式
        /// </summary>
        /// <param name="RevitTrans">Revit API的变换</param>
        /// <returns></returns>
        public static DataTransform Convert(Transform RevitTrans)
        {
            // Flattens a Revit transform into 12 doubles: BasisX, BasisY, BasisZ, then Origin,
            // each as X, Y, Z. For example an identity rotation with origin (1, 2, 3) gives 1,0,0,
            // 0,1,0, 0,0,1, 1,2,3. A null input returns null.
            DataTransform transform = null;
            if (RevitTrans != null)
            {
                transform = new DataTransform();
                transform.m = new double[12];
                transform.m[0] = RevitTrans.BasisX.X;
                transform.m[1] = RevitTrans.BasisX.Y;
                transform.m[2] = RevitTrans.BasisX.Z;
                transform.m[3] = RevitTrans.BasisY.X;
                transform.m[4] = RevitTrans.BasisY.Y;
                transform.m[5] = RevitTrans.BasisY.Z;
                transform.m[6] = RevitTrans.BasisZ.X;
                transform.m[7] = RevitTrans.BasisZ.Y;
                transform.m[8] = RevitTrans.BasisZ.Z;
                transform.m[9] = RevitTrans.Origin.X;
                transform.m[10] = RevitTrans.Origin.Y;
                transform.m[11] = RevitTrans.Origin.Z;
            }
            return transform;
        }
    }
}
