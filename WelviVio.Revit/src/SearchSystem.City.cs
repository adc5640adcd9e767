/*
 * Runs a connectivity search over an MEP system from a starting element and point, or from a
 * connector, and keeps the result. Each Run path fills SystemInfo, builds a RootNode, adds it to
 * Nodes and calls SearchNext on it. The constructors set the static RevitUtility.LinkedDocuments,
 * and the UIDocument constructor also sets RevitUtility.CurrentUIDocument, so these values are
 * shared by every instance. After a run, the SearchNode tree can be copied into an ElementNode
 * tree, queried for loop nodes or written out as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Reflection;

using WelviVio.LIB;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System.Windows.Forms;
namespace WelviVio.Revit
{
    /// <summary>
    /// 搜索系统对象
    /// </summary>
    public class SearchSystem
    {
        #region 日志相关
        /// <summary>
        /// 是否记录日志
        /// </summary>
        public static bool LogEnabled 
        {
            // Reads and writes the shared Log switch, so the setting affects all logging through
            // Log, not just this instance.
            get => Log.Enabled;
            set => Log.Enabled = value;
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="uiDoc">Revit当前的界面</param>
        /// <param name="filter">搜索系统的过滤器</param>
        public SearchSystem(UIDocument uiDoc, SearchSystemFilter filter = SearchSystemFilter.ByName)
        {
            //获取当前的Revit用户界面
            RevitUtility.CurrentUIDocument = uiDoc;

            UIDocument = uiDoc;
            Filter = filter;
            // The linked documents are kept in a static field, so each new SearchSystem replaces
            // them for every other user of RevitUtility.
            RevitUtility.LinkedDocuments = RevitUtility.GetLinkedDocuments(UIDocument.Document);
        }
        /// <summary>
        /// UIDocument stays null here, and Run(string) passes UIDocument to PickMEPCurve; the
        /// element, point and connector overloads do not use it.
        /// </summary>
        public SearchSystem(Document Doc, SearchSystemFilter filter = SearchSystemFilter.ByName)
        {
            Filter = filter;
            RevitUtility.LinkedDocuments = RevitUtility.GetLinkedDocuments(Doc);
        }
        #endregion
        #region 属性
        public SearchSystemFilter Filter { get; set; } = SearchSystemFilter.ByName;
        /// <summary>
        /// Cleared by Run(string), Run(SelectedElement), Run(Connector) and RunAll but not by
        /// Run(Element, XYZ); filled when there is no root or the search throws.
        /// </summary>
        public string ErrorMessage { get; protected set; }
        /// <summary>
        /// Revit的当前用户界面
        /// </summary>
        public UIDocument UIDocument { get; private set; } = null;
        /// <summary>
        /// 要搜索的管道系统信息
        /// </summary>
        public SystemInfo SystemInfo { get; set; }
        /// <summary>
        /// 搜索的根节点
        /// </summary>
        public SearchNode RootNode { get; protected set; } = null;
        /// <summary>
        /// 搜索获得的管道列表
        /// </summary>
        public List<SearchNode> Nodes { get; set; } = null;
        #endregion
        #region 方法
        #region 开始搜索
        /// <summary>
        /// [开始搜索] 功能：请用户选取开始点的管道图元
        /// </summary>
        /// <param name="prompt">提示语句</param>
        /// <returns>是否已经开始搜索</returns>
        protected SelectedElement PickFirstElement(string prompt)
        {
            // A null or empty prompt falls back to the default pick message.
            var p = string.IsNullOrEmpty(prompt) ? "请点击要搜索的分支开始端：" : prompt;
            return RevitUtility.PickMEPCurve(this.UIDocument, p);
        }
        public bool Run(string prompt = "")
        {
            ErrorMessage = string.Empty;
            return Run(PickFirstElement(prompt));
        }

        /// <summary>
        /// 四通阀两端长度
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static double GetSrcChangdu(Element p)
        {
            // Reads the parameter named 长度 as a double in Revit internal units; an element without
            // it yields 0.
            if (p.LookupParameter("长度") != null)
                return p.LookupParameter("长度").AsDouble();

            return 0;
        }

        /// <summary>
        /// 获取管道两端点
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static XYZ GetEndPoint(Element pipe, int index)
        {
            // Curve-based elements return the curve end at index. Point-based family instances
            // return their location for index 0, and for any other index a point offset along
            // HandOrientation by the 长度 parameter. Example: location (10,0,0), HandOrientation
            // (2,0,0) and 长度 3 give (13,0,0). An element with neither kind of location, or a
            // point-based element that is not a FamilyInstance with an index other than 0, gives
            // the origin.
            LocationCurve curveLoc1 = pipe.Location as LocationCurve;
            if (curveLoc1 != null)
            {
                //管道
                Curve cv = curveLoc1.Curve;
                return cv.GetEndPoint(index);
            }
            else
            {
                LocationPoint ptLoc1 = pipe.Location as LocationPoint;
                if (ptLoc1 == null)
                    return new XYZ(0, 0, 0);
                //四通阀 两端
                if (index == 0)
                {
                    return ptLoc1.Point;
                }
                else
                {
                    FamilyInstance fruit = pipe as FamilyInstance;
                    if (fruit != null)
                        return ptLoc1.Point + fruit.HandOrientation.Normalize() * GetSrcChangdu(pipe);
                }
            }
            return new XYZ(0, 0, 0);
        }

        /// <summary>
        /// 全
        /// </summary>
        /// <param name="selEnt"></param>
        /// <returns></returns>
        public bool RunAll(Element selEnt)
        {
            // Searches from both ends of selEnt, end 0 first and then end 1, and the second run
            // happens only if the first succeeds. Both runs add to the same Nodes list, which Run
            // does not clear, and RootNode ends up as the second run's root. Any exception gives
            // false without a message of its own.
            ErrorMessage = string.Empty;
            try
            {
                SelectedElement sel = new SelectedElement();
                sel.Element = selEnt;
                sel.SelectedPoint = GetEndPoint(selEnt, 0);

                SelectedElement sel2 = new SelectedElement();
                sel2.Element = selEnt;
                sel2.SelectedPoint = GetEndPoint(selEnt, 1);
                if (Run(sel) && Run(sel2))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 开始运行搜索管道系统
        /// </summary>
        /// <param name="selectedElement">搜索起点</param>
        /// <returns>搜索是否成功</returns>
        public bool Run(SelectedElement selectedElement)
        {
            ErrorMessage = string.Empty;
            // A null selection, as when the pick is cancelled, has no root node, which
            // RunByRootNode reports as a cancelled command.
            if (selectedElement == null)
            {
                RootNode = null;
                return RunByRootNode();
            }
            // SelectedPoint goes to SearchNode with the element and gives the side to search from.
            return Run(selectedElement.Element, selectedElement.SelectedPoint);
        }
        /// <summary>
        /// 开始运行搜索管道系统
        /// </summary>
        /// <param name="pickedElement">搜索起点</param>
        /// <param name="pickedPoint">搜索方向</param>
        /// <returns>搜索是否成功</returns>
        public bool Run(Element pickedElement, XYZ pickedPoint)
        {
            #region 获取选定图元的系统信息
            SystemInfo = new SystemInfo(pickedElement);
            #endregion

            RootNode = new SearchNode(this, pickedElement, pickedPoint);

            return RunByRootNode();
        }
        /// <summary>
        /// 开始运行搜索管道系统
        /// </summary>
        /// <param name="connector">搜索起点连接件</param>
        /// <returns>搜索是否成功</returns>
        public bool Run(Connector connector)
        {
            ErrorMessage = string.Empty;
            // A null connector returns false without setting RootNode or SystemInfo.
            if (connector == null)
                return false;
            #region 获取选定图元的系统信息
            SystemInfo = new SystemInfo(connector);
            #endregion

            //正续根节点
            RootNode = new SearchNode(this, connector);

            return RunByRootNode();
        }
        private bool RunByRootNode()
        {
            #region 获取选定图元的系统信息
            // Logging happens before the RootNode check, so a cancelled pick logs SystemInfo as
            // left by the previous run, or its struct default.
            Log.Info($"System Name is [{this.SystemInfo.Name}]");
            Log.Info("System Class Is  {0}".Format((int)this.SystemInfo.SystemClass));
            #endregion

            if (RootNode == null)
            {
                ErrorMessage = "没有选择实体，命令取消!";
                return false;
            }
            // The result of Add is ignored, so a root already in Nodes from an earlier run is not
            // added again but is still searched.
            Add(RootNode);
            return DoSearch();
        }
        #endregion
        #region 搜索子一节点
        /// <summary>
        /// 找到某给点的前
        /// </summary>
        /// <returns></returns>
        public SearchNode GetListRoot()
        {
            // Returns the first node in Nodes order that lacks a previous or next link and whose
            // element is a conduit, cable tray, pipe or duct, and returns null when none
            // qualifies. Needs a finished search so that Nodes is set.
            SearchNode rootnode = null;
            foreach (var n in Nodes)
            {
                if (n.PreviousNode != null && n.NextNode != null)
                    continue;
                var e = n.Element;
                if (e is Conduit || e is CableTray || e is Autodesk.Revit.DB.Plumbing.Pipe || e is Autodesk.Revit.DB.Mechanical.Duct)
                {
                    rootnode = n;
                    break;
                }
            }
            return rootnode;
        }
        /// <summary>
        /// 开始搜索
        /// </summary>
        private bool DoSearch()
        {
            RootNode.System = this;
            // The search counts as successful unless SearchNext throws; in that case the message
            // is kept in ErrorMessage and logged.
            try
            {
                RootNode.SearchNext();
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = "SearchSyetem DoSearch Error:  " + ex.Message;
                Log.Error(ErrorMessage);
                return false;
            }
        }
        public ElementNode ConvertToSearchBranchSystem()
        {
            #region 克隆节点对象
            // Copies the SearchNode tree into a new ElementNode tree depth-first, taking each
            // node's next link before its branches. Needs RootNode from a finished run.
            var searchBranchRoot = new ElementNode(this.RootNode.Element, this.RootNode.In);
            InitElementNode(searchBranchRoot, RootNode);

            AddNextElementNode(this.RootNode, ref searchBranchRoot);
            AddSubElementNodes(this.RootNode, ref searchBranchRoot);

            return searchBranchRoot;
            #endregion
        }
        //添加下一节点
        protected bool AddNextElementNode(SearchNode previousOld, ref ElementNode previousNew)
        {
            // Links a copy of the next node both ways through Next and Preview, then recurses into
            // it unless it is marked as a loop node. A loop node is copied but not descended,
            // which ends the recursion where the search closed a loop. Returns false when there is
            // no next node.
            bool ret = false;
            if (previousOld != null)
            {
                SearchNode node1 = previousOld.NextNode;
                if (node1 != null)
                {
                    var node1New = new ElementNode(node1.Element, node1.In);
                    InitElementNode(node1New, node1);
                    previousNew.Next = node1New;
                    node1New.Preview = previousNew;
                    if (!node1.IsLoop)
                    {
                        AddNextElementNode(node1, ref node1New);
                        AddSubElementNodes(node1, ref node1New);
                    }

                    ret = true;
                }
            }
            return ret;
        }
        //添加下一子节点
        protected bool AddSubElementNodes(SearchNode previousOld, ref ElementNode previousNew)
        {
            // Adds branch copies to SubElementNode in this order: BranchNode, Branch2Node, then
            // each BranchSideNode in list order. Loop nodes are copied without descending. Returns
            // true for any non-null previousOld, with or without branches.
            bool ret = false;
            if (previousOld != null)
            {
                SearchNode node1 = previousOld.BranchNode;
                SearchNode node2 = previousOld.Branch2Node;
                ElementNode Node1New;
                ElementNode Node2New;
                if (node1 != null)
                {
                    Node1New = new ElementNode(node1.Element, node1.In);
                    InitElementNode(Node1New, node1);
                    previousNew.SubElementNode.Add(Node1New);

                    if (!node1.IsLoop)
                    {
                        AddNextElementNode(node1, ref Node1New);
                        AddSubElementNodes(node1, ref Node1New);
                    }

                }

                if (node2 != null)
                {
                    Node2New = new ElementNode(node2.Element, node2.In);
                    InitElementNode(Node2New, node2);
                    previousNew.SubElementNode.Add(Node2New);

                    if (!node2.IsLoop)
                    {
                        AddNextElementNode(node2, ref Node2New);
                        AddSubElementNodes(node2, ref Node2New);
                    }
                }

                if (previousOld.BranchSideNode.Count > 0)
                {
                    foreach (var bn in previousOld.BranchSideNode)
                    {
                        Node2New = new ElementNode(bn.Element, bn.In);
                        InitElementNode(Node2New, bn);
                        previousNew.SubElementNode.Add(Node2New);

                        if (!bn.IsLoop)
                        {
                            AddNextElementNode(bn, ref Node2New);
                            AddSubElementNodes(bn, ref Node2New);
                        }
                    }
                }

                ret = true;
            }
            return ret;
        }
        //初始化节点
        protected void InitElementNode(ElementNode nodeNew, SearchNode nodeOld)
        {
            // Copies the in and out connectors. SubConnectors is refilled with Side, Side2 and
            // then the SideOther connectors, and is left untouched when it is null.
            nodeNew.ConnectorIn = nodeOld.In;
            nodeNew.ConnectorOut = nodeOld.Out;
            if (nodeNew.SubConnectors != null)
            {
                nodeNew.SubConnectors.Clear();
                if (nodeOld.Side != null)
                    nodeNew.SubConnectors.Add(nodeOld.Side);
                if (nodeOld.Side2 != null)
                    nodeNew.SubConnectors.Add(nodeOld.Side2);
                if (nodeOld.SideOther.Count > 0)
                {
                    foreach (Connector c in nodeOld.SideOther)
                    {
                        nodeNew.SubConnectors.Add(c);
                    }
                }
            }
        }
        #endregion

        #region 获取管道系统信息列表
        #region 节点操作
        /// <summary>
        /// 管道列表
        /// </summary>
        /// <param name="node">节点</param>
        /// <returns>是否已经添加</returns>
        public bool Add(SearchNode node)
        {
            // The first add creates Nodes. Later nodes whose Id is already listed are logged and
            // rejected, so each Id appears once; a null node returns false.
            if (node == null)
                return false;
            if (Nodes == null)
            {
                Nodes = new List<SearchNode> { node };
                return true;
            }
            if (Contains(node))
            {
                Log.Warning("Contains Id " + node.Id.IntegerValue.ToString());
                return false;
            }
            Nodes.Add(node);
            return true;
        }

        /// <summary>
        /// 判断管道对象是否存在
        /// </summary>
        /// <param name="node">管道对象</param>
        /// <returns>存在(True)不存在(False)</returns>
        public bool Contains(SearchNode node)
        {
            // Compares Id with ==; gives false while nothing has been added.
            return Nodes != null && Nodes.Any(n => n.Id == node.Id);
        }
        /// <summary>
        /// 根据EleID获取图元
        /// </summary>
        /// <param name="elementId">图元ID</param>
        /// <returns>图元对象</returns>
        public SearchNode GetNode(ElementId elementId)
        {
            // Matches on the element's Id; returns null when there is no list or no match.
            return Nodes == null ? null : Nodes.Find(node => node.Element.Id == elementId);
        }
        /// <summary>
        /// 根据图元获取管道
        /// </summary>
        /// <param name="element">管道图元</param>
        /// <returns>管道对象</returns>
        public SearchNode GetNode(Element element)
        {
            return GetNode(element.Id);
        }
        #endregion
        #region 环路
        /// <summary>
        /// 是否有环路
        /// </summary>
        /// <returns>环路(True)不是环路(False)</returns>
        public bool IsLoop()
        {
            // True when any collected node was flagged as a loop node.
            return Nodes != null && Nodes.Any(n => n.IsLoop);
        }
        /// <summary>
        /// 获取环路节点
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SearchNode> GetLoopNodes()
        {
            return Nodes == null ? Enumerable.Empty<SearchNode>() : Nodes.Where(n => n.IsLoop);
        }
        /// <summary>
        /// 获取环路节点的图元
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Element> GetLoopElements()
        {
            return GetLoopNodes().Select(n => n.Element);
        }
        #endregion
        #endregion
        public bool Save()
        {
            string directory = Product.WorkingLocation;
            // Without a working location, the file goes under the roaming application data folder
            // expanded from %appdata%.
            if (string.IsNullOrEmpty(directory)) directory = Environment.ExpandEnvironmentVariables(@"%appdata%\WelviVio\HYRME2016");
            // The file sits in log\ under a folder named after the executing assembly and carries
            // the current date as yyyy-MM-dd. For example, WelviVio.Revit.dll writes
            // log\WelviVio.Revit\<yyyy-MM-dd>_SearchSystemResult.xml, so a later run on the same
            // day overwrites it.
            string fileName = Path.Combine(directory, $"log\\{Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().Location)}\\{DateTime.Now.ToString("yyyy-MM-dd")}_SearchSystemResult.xml");
            return Save(fileName);
        }
        /// <summary>
        /// 保存用xml格式表示的结果。
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public bool Save(string fileName)
        {
            // Creates any missing folders. File and XML errors are not caught and reach the
            // caller, so true only means the write finished. Needs RootNode and SystemInfo from a
            // run.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            XElement root = new XElement("SystemSearch");

            SystemInfo.Save(root);
            // XElement writes the enum value as its name.
            root.SetAttributeValue("SearchFilter", Filter);
            root.Add(RootNode.ToXElement());
            root.Save(fileName);
            return true;
        }
        #endregion
    }
    /// <summary>
    /// 搜索系统的信息
    /// </summary>
    public struct SystemInfo
    {
        public MEPSystemClassification SystemClass { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Both constructors read the class and name through GetSystemClass and GetSystemName on
        /// the element or connector; a default struct keeps a null Name and the enum's zero value.
        /// </summary>
        public SystemInfo(Element elem)
            : this()
        {
            this.SystemClass = elem.GetSystemClass();
            this.Name = elem.GetSystemName();
        }
        public SystemInfo(Connector connector)
            : this()
        {
            this.SystemClass = connector.GetSystemClass();
            this.Name = connector.GetSystemName();
        }
        public void Save(XElement xe)
        {
            // A null Name leaves out the SystemName attribute, since XElement.SetAttributeValue
            // removes an attribute when given null.
            xe.SetAttributeValue("SystemName", Name);
            xe.SetAttributeValue("SystemClass", SystemClass);
        }
    }
}
