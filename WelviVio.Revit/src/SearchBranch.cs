/*
 * Walks an MEP system outward from a start element and records it as a tree of ElementNode
 * objects. Next links follow each node's ConnectorOut, and SubElementNode lists follow its branch
 * connectors. The start is given as a node or an element, or picked with PickFirstElement or
 * PickFirstNearElement; when the class was built from a UIDocument, one of these pickers must run
 * before DoSearch. An optional type list limits which elements become nodes. allElement records
 * each accepted element, and meeting one again aborts the search as a loop, which DoSearch reports
 * as false.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Windows.Forms;
namespace WelviVio.Revit
{
	public class SearchBranch
	{
		/// <summary>
		/// Elements already turned into nodes during the current search; the root element itself is
		/// never added.
		/// </summary>
		private List<Element> allElement = new List<Element>();
		/// <summary>
		/// Allowed node types; consulted only when systemTypeCheck is true, and otherwise left
		/// empty.
		/// </summary>
		private List<ElementType> searchElem = new List<ElementType>();
		private Element element = null;
		private ElementNode rootElement = null;
		private bool systemTypeCheck = false;
		private Document doc = null;
		private UIDocument uiDoc = null;
		private Selection sel = null;
		/// <summary>
		/// Counts nodes shown by Display; it is never reset, so across calls only the very first
		/// node shown is selected.
		/// </summary>
		private int tempi = 0;

		#region 构造函数
		public SearchBranch( ElementNode elemNode )
		{
			rootElement = elemNode;
			element = elemNode.Element;
		}

		/// <summary>
		/// 指定搜索构件类型,只能指定一种构件类型
		/// </summary>
		/// <param name="elemNode"></param>
		/// <param name="searchType">搜索的构件类型列表</param>
		public SearchBranch( ElementNode elemNode , List<ElementType> searchType )
		{
			rootElement = elemNode;
			element = elemNode.Element;
			systemTypeCheck = true;
			// The caller's list is used as given and shared, not copied. FamilyInstance is not
			// added and rigid/flex types are not paired, so fittings pass only if the list names
			// FamilyInstance.
			searchElem = searchType;
		}
		public SearchBranch( UIDocument uiDoc )
		{
			this.uiDoc = uiDoc;
			doc = uiDoc.Document;
			sel = uiDoc.Selection;
		}

		/// <summary>
		/// 指定搜索构件类型,只能指定一种构件类型
		/// </summary>
		/// <param name="searchType">搜索的构件类型列表</param>
		public SearchBranch( ElementType searchType , UIDocument uiDoc )
		{
			this.uiDoc = uiDoc;
			doc = uiDoc.Document;
			sel = uiDoc.Selection;
			systemTypeCheck = true;
			// FamilyInstance is always allowed, so the walk can pass through fittings between runs
			// of the chosen type.
			searchElem.Add(ElementType.FamilyInstance);
			AddSearchType(searchType);
		}
		/// <summary>
		/// 指定搜索构件类型,最多可以指定2种构件类型
		/// </summary>
		/// <param name="searchType1">搜索的构件类型</param>
		/// <param name="searchType2">搜索的构件类型</param>
		public SearchBranch( ElementType searchType1 , ElementType searchType2 , UIDocument uiDoc )
		{
			this.uiDoc = uiDoc;
			doc = uiDoc.Document;
			sel = uiDoc.Selection;
			systemTypeCheck = true;
			searchElem.Add(ElementType.FamilyInstance);
			AddSearchType(searchType1);
			AddSearchType(searchType2);
		}

		/// <summary>
		/// 选取搜索起点
		/// </summary>
		/// <param name="selectionFilter">构件过滤条件</param>
		/// <param name="tip">提示信息</param>
		public void PickFirstElement( ISelectionFilter selectionFilter , string tip )
		{
			if(uiDoc != null)
			{
				Reference r = sel.PickObject(ObjectType.Element , selectionFilter , tip);
				Element elem = doc.GetElement(r);
				XYZ clickPoint = r.GlobalPoint;
				element = elem;
				ElementNode elemConnectors = new ElementNode(elem);
				ConnectorSetIterator elemCsi = elemConnectors.GetCSI();
				Connector nearConnector = null;
				// Keeps the connector nearest the click, ignoring any 10000 or more away. If none
				// is closer, nearConnector stays null and the start node adopts its first End
				// connector as entry.
				double maxDistance = 10000.0;
				double distance = -1;
				while(elemCsi != null && elemCsi.MoveNext())
				{
					Connector conn = elemCsi.Current as Connector;
					if(conn != null)
					{//则计算该链接点与点击点之间的距离，与最大值作比较，取较小者
						distance = clickPoint.DistanceTo(conn.Origin);
						if(distance < maxDistance)
						{
							maxDistance = distance;
							nearConnector = conn;
						}
					}
				}
				// The clicked end becomes ConnectorIn, so the search runs away from the side that
				// was clicked.
				rootElement = new ElementNode(elem , nearConnector);
			}
			else
			{
				throw new Exception("请正确构造类");
			}
		}
		/// <summary>
		/// 选取搜索起点
		/// </summary>
		/// <param name="selectionFilter">构件过滤条件</param>
		/// <param name="tip">提示信息</param>
		public void PickFirstNearElement( ISelectionFilter selectionFilter , string tip )
		{
			if(uiDoc != null)
			{
				Reference r = sel.PickObject(ObjectType.Element , selectionFilter , tip);
				Element elem = doc.GetElement(r);
				XYZ clickPoint = r.GlobalPoint;
				element = elem;
				ElementNode elemConnectors = new ElementNode(elem);
				ConnectorSetIterator elemCsi = elemConnectors.GetCSI();
				Connector nearConnector = null;
				// Unlike PickFirstElement, this keeps the connector farthest from the click, so
				// the far end is the entry and the walk leaves through the end nearest the click.
				double maxDistance = 0.0;
				double distance = -1;
				while(elemCsi != null && elemCsi.MoveNext())
				{
					Connector conn = elemCsi.Current as Connector;
					if(conn != null)
					{//则计算该链接点与点击点之间的距离，与最大值作比较，取较大者
						distance = clickPoint.DistanceTo(conn.Origin);
						if(distance > maxDistance)
						{
							maxDistance = distance;
							nearConnector = conn;
						}
					}
				}
				rootElement = new ElementNode(elem , nearConnector);
			}
			else
			{
				throw new Exception("请正确构造类");
			}
		}

		public SearchBranch( Element elem )
		{
			element = elem;
		}
		public SearchBranch( Element elem , ElementType searchType)
		{
			element = elem;
			systemTypeCheck = true;
			searchElem.Add(ElementType.FamilyInstance);
			AddSearchType(searchType);
		}
		public SearchBranch( Element elem , ElementType searchType1 , ElementType searchType2 )
		{
			element = elem;
			systemTypeCheck = true;
			searchElem.Add(ElementType.FamilyInstance);
			AddSearchType(searchType1);
			AddSearchType(searchType2);
		}
		public SearchBranch( Element elem , ElementType searchType1 , ElementType searchType2 , ElementType searchType3 )
		{
			element = elem;
			systemTypeCheck = true;
			searchElem.Add(ElementType.FamilyInstance);
			AddSearchType(searchType1);
			AddSearchType(searchType2);
			AddSearchType(searchType3);
		}
		public SearchBranch( Element elem , List<ElementType> searchType)
		{
			element = elem;
			systemTypeCheck = true;
			searchElem = searchType;
		}
		#endregion

		/// <summary>
		/// 进行搜索
		/// </summary>
		/// <returns>是否成功调用搜索方法</returns>
		public bool DoSearch()
		{
			if(element == null)
			{
				// A UIDocument-built instance reaches this throw unless a picker ran first.
				throw new Exception("请正确构造类");
			}
			bool flag = false;
			try
			{
				// Any exception during the walk, including the loop error from CheckSystemType,
				// ends as false and leaves the nodes linked so far in place. allElement is not
				// cleared here, so a second call treats the first call's elements as already
				// visited.
				InitRootElement();
				flag =true;
				return flag;
			}
			catch(Exception)
			{
				flag = false;
				return flag;
			}
		}
		public bool DoSearch(ElementNode Node)
		{
			element = Node.Element;
			rootElement = Node;
			// Clearing the visited list lets one instance search from several start nodes in turn.
			allElement.Clear();
			if(element == null)
			{
				throw new Exception("请正确构造类");
			}
			bool flag = false;
			try
			{
				InitRootElement();
				flag = true;
				return flag;
			}
			catch(Exception)
			{
				flag = false;
				return flag;
			}
		}

		private void AddSearchType( ElementType searchType )
		{
			// Rigid and flexible variants are added together, so asking for ducts also accepts
			// flex ducts, and the same holds for pipes.
			if(searchType == ElementType.Duct || ElementType.FlexDuct == searchType)
			{
				searchElem.Add( ElementType.Duct );
				searchElem.Add( ElementType.FlexDuct );
			}
			else if( ElementType.Pipe == searchType || ElementType.FlexPipe == searchType)
			{
				searchElem.Add( ElementType.Pipe );
				searchElem.Add( ElementType.FlexPipe );
			}
			else
			{
				searchElem.Add( searchType );
			}
		}
		private void InitRootElement()
		{
			if(rootElement == null)
			{
				rootElement = new ElementNode( element );
			}
			GetRecursiveList(rootElement);
		}

		private bool ElementIsExist( Element elem )
		{
			// Linear scan by Id; a missing element is recorded before returning false, so one call
			// both tests and marks.
			foreach(Element element in allElement)
			{
				if(element.Id == elem.Id)
				{
					return true;
				}
			}
			allElement.Add(elem);
			return false;
		}
		/// <summary>
		/// 递归
		/// </summary>
		/// <param name="previewElementNode">前一个element</param>
		private void GetRecursiveList( ElementNode previewElementNode )
		{
			//如过选中了设备，则不会在搜索它的下游系统
			if(previewElementNode.Type == ElementType.Equiment && !searchElem.Contains(ElementType.Equiment) )
			{
				// Equipment ends the walk unless Equiment is allowed. Without a type check
				// searchElem is empty, so unfiltered searches always stop here. The branch lists
				// are emptied so no branches hang from equipment.
				previewElementNode.Next = null;
				if(previewElementNode.SubElementNode != null)
				{
					previewElementNode.SubElementNode.Clear();
				}
				if(previewElementNode.SubConnectors != null)
				{
					previewElementNode.SubConnectors.Clear();
				}
				return;
			}
			if(previewElementNode.ConnectorOut == null)//死端
			{
				// With no through connector, each branch connector is followed; a neighbour
				// failing the type filter is dropped without a node.
				if(previewElementNode.SubConnectors != null)
				{
					foreach(Connector subConnector in previewElementNode.SubConnectors)
					{//对次级链接点进行检查，产生符合内容的新节点，加入当前节点的集合
						Connector connectorNext = GetConnectConnector(subConnector);
						if(connectorNext == null)
						{
							continue;
						}
						ElementNode elemNodeCopy = new ElementNode(connectorNext.Owner , connectorNext);
						if(!CheckSystemType(elemNodeCopy))
							continue;
						previewElementNode.SubElementNode.Add(elemNodeCopy);
					}
					//对当前节点的次级链接点中的新节点逐个进行递归
					foreach(ElementNode subElemNode in previewElementNode.SubElementNode)
					{
						subElemNode.Preview = previewElementNode;
						// All siblings are created and marked visited before any of them is
						// descended into.
						GetRecursiveList(subElemNode);
					}
				}
			}
			else
			{//对上一级链接点进行检查，产生符合内容的新节点，作为当前节点的下级节点
				Connector nextConnector = GetConnectConnector(previewElementNode.ConnectorOut);
				// The out connector is unconnected or has no Curve, End or Physical partner on
				// another element, so the node is handled like a dead end.
				if(nextConnector == null)//一般不存在，但保险起见
				{
					if(previewElementNode.SubConnectors != null)
					{
						foreach(Connector subConnector in previewElementNode.SubConnectors)
						{//对次级链接点进行检查，产生符合内容的新节点，加入当前节点的集合
							Connector connectorNext = GetConnectConnector(subConnector);
							if(connectorNext == null)
							{
								continue;
							}
							ElementNode elemNodeCopy = new ElementNode(connectorNext.Owner , connectorNext);
							if(!CheckSystemType(elemNodeCopy))
								continue;
							previewElementNode.SubElementNode.Add(elemNodeCopy);
						}
						//对当前节点的次级链接点中的新节点逐个进行递归
						foreach(ElementNode subElemNode in previewElementNode.SubElementNode)
						{
							subElemNode.Preview = previewElementNode;
							GetRecursiveList(subElemNode);
						}
					}
					return;
				}
				ElementNode nextElementNode = new ElementNode(nextConnector.Owner , nextConnector);
				// If the through neighbour fails the filter, the method returns before the
				// branches are examined, so this node gets no sub nodes.
				if(!CheckSystemType(nextElementNode))
					return;
				previewElementNode.Next = nextElementNode;
				nextElementNode.Preview = previewElementNode;
				// Recursing on Next first builds the entire downstream run, and marks its elements
				// visited, before this node's own branches are examined; a branch that reaches one
				// of those elements then counts as a loop.
				GetRecursiveList(nextElementNode);

				//对当前节点的次级链接点进行检查，产生符合内容的新节点，加入当前节点的集合
				if(previewElementNode.SubConnectors != null)
				{
					foreach(Connector subConnector in previewElementNode.SubConnectors)
					{
						Connector connectorNext = GetConnectConnector(subConnector);
						if(connectorNext == null)
						{
							continue;
						}
						ElementNode elemNodeCopy = new ElementNode(connectorNext.Owner , connectorNext);
						if(!CheckSystemType(elemNodeCopy))
							continue;
						previewElementNode.SubElementNode.Add(elemNodeCopy);
					}
					//对当前节点的次级链接点中的新节点逐个进行递归
					foreach(ElementNode subElemNode in previewElementNode.SubElementNode)
					{
						subElemNode.Preview = previewElementNode;
						GetRecursiveList(subElemNode);
					}
				}
			}
			return;
		}

		private bool CheckSystemType( ElementNode elem )
		{
			ElementType type = elem.Type;
			bool flag = false;
			if(systemTypeCheck == false)
				flag = true;
			else
			{
				foreach(ElementType searchElement in searchElem)
				{
					if(type == searchElement)
					{
						flag = true;
						break;
					}
				}
			}
			if(flag == true)
			{
				// Only nodes that pass the filter are checked for revisits. A revisit throws, and
				// the throw unwinds the whole recursion up to DoSearch.
				if(ElementIsExist(elem.Element))
				{
					throw new Exception("搜索为环路，请检查！");
				}
			}
			return flag;
		}
		//选取链接点另一头的连接点

		private Connector GetConnectConnector( Connector connector )
		{
			Connector connNext = null;
			if(connector != null)
			{
				if(connector.IsConnected)
				{
					ConnectorSet connSet = connector.AllRefs;
					ConnectorSetIterator csiConn = connSet.ForwardIterator();
					while(csiConn.MoveNext())
					{
						Connector connNextTemp = csiConn.Current as Connector;
						// Takes the first reference owned by a different element (compared by
						// UniqueId) with a Curve, End or Physical type; the result stays null when
						// none exists.
						if(connNextTemp != null && connNextTemp.Owner.UniqueId != connector.Owner.UniqueId &&
							(connNextTemp.ConnectorType == ConnectorType.Curve || connNextTemp.ConnectorType == ConnectorType.End ||
							connNextTemp.ConnectorType == ConnectorType.Physical))
						{
							connNext = connNextTemp;
							break;
						}
					}
				}
			}
			return connNext;
		}
		public ElementNode GetListRoot()
		{
			return rootElement;
		}

		public Element GetElementIn()
		{
			return element;
		}
		private TreeView GetTree()
		{
			TreeView tv = null;
			Display(rootElement);
			return tv;
		}
		private TreeView GetTree(Selection sel,Document doc)
		{
			TreeView tv = null;
			this.sel = sel;
			this.doc = doc;
			Display(rootElement);
			MessageBox.Show(tempi.ToString());
			return tv;
		}  
		private void Display( ElementNode en )
		{
			// Pre-order walk: node, then its whole Next chain, then its branches. Each node shows
			// a message box and triggers a regeneration of doc, which must have been set by the
			// UIDocument constructor or GetTree(sel, doc).
			if(en == null)
			{
				return;
			}
			MessageBox.Show(en.Type.ToString());
			tempi ++;
			
			if(tempi == 1)
			{
				Assist.RevitVersionFuncs.AddToSelection( sel , en.Element );//选中第一个管道单元
			}
			doc.Regenerate();
			Display(en.Next);
			if(en.SubElementNode != null)
			{
				foreach(ElementNode eNode in en.SubElementNode)
				{
					Display(eNode);
				}
			}
		}
		public void GetAllElement( ElementNode en,ref List<MEPCurve> listElement)
		{
			// Same pre-order as Display. Only rigid conduit, cable tray, pipe and duct are
			// collected; flex ducts, flex pipes, wires and fittings are walked through but not
			// added.
			if(en == null)
			{
				return;
			}
			Element ele = en.Element;
			if(ele is Conduit || ele is CableTray || ele is Pipe || ele is Duct)
			{
				listElement.Add(ele as MEPCurve);
			}
			GetAllElement(en.Next,ref listElement);
			if(en.SubElementNode != null)
			{
				foreach(ElementNode eNode in en.SubElementNode)
				{
					GetAllElement(eNode,ref listElement);
				}
			}
		}
	}
}
