/*
 * Builds a graph of Revit MEP elements by walking outward from a start element through its
 * connectors. Each node sorts its element's connectors (those matching the system's class) into
 * roles: an inlet nearest the entry point, an outlet chosen by angle, and side outlets ordered by
 * flow. SearchNext follows each role, first through physical connections and otherwise through a
 * position-based lookup. Every new node is registered in the shared SearchSystem before it
 * recurses, so reaching a registered node again marks it as a loop instead of searching it twice.
 * Static helpers find a nearby element by point, filtering by system name, system class or
 * nothing, and map points between the current and linked documents. ToXElement and Save write the
 * resulting tree as nested XML, each node at most once.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// One element in a connector search, linked back to the node it was reached from and forward
    /// to the nodes reached through its outlet and side connectors.
    /// </summary>
    public class SearchNode
    {
        #region Propertys & Fields

        // 搜索范围
        private static readonly double SearchRange = UnitConvert.LengthToStd(Convert.ToDouble(LIB.Product.ConnectDistance));

        /// <summary>
        /// Shared registry of the whole search: GetNode finds an existing node for an element, and
        /// Add registers a new one. That is how revisits are detected.
        /// </summary>
        public SearchSystem System { get; set; }

        /// <summary>
        /// Set to true by GetNextNode when an already registered node is reached again from a node
        /// that is not its PreviousNode. It is written to the XML output.
        /// </summary>
        public bool IsLoop { get; set; }

        public Element Element { get; set; }

        /// <summary>
        /// False when the element has no connector of the system's class. SearchNext then searches
        /// by geometric intersection with the element instead of by connectors.
        /// </summary>
        public bool IsHaveConn { get; set; }

        public ElementId Id { get { return Element == null ? ElementId.InvalidElementId : Element.Id; } }

        /// <summary>
        /// The connector nearest the entry point: the pick point, the selected point, or the origin
        /// of the connector the search arrived through.
        /// </summary>
        public Connector In { get; set; }

        /// <summary>
        /// Main outlet. Left null when fewer than two connectors match, or for mechanical equipment
        /// with more than two.
        /// </summary>
        public Connector Out { get; set; }

        /// <summary>
        /// The remaining connector with the highest Flow after In and Out are removed. Only set
        /// when at least three connectors match.
        /// </summary>
        public Connector Side { get; set; }

        /// <summary>
        /// Second-highest Flow among the remaining connectors. Only set when at least four
        /// connectors match.
        /// </summary>
        public Connector Side2 { get; set; }

        /// <summary>
        /// Connectors beyond the fourth, filled only when more than four match. For example, five
        /// matching connectors leave exactly one here.
        /// </summary>
        public List<Connector> SideOther = new List<Connector>();
        /// <summary>
        /// Number of matching connectors counted in Init. It decides how many of Out, Side, Side2
        /// and SideOther get filled.
        /// </summary>
        public int ConnectorCount { get; private set; }

        public IEnumerable<Connector> Connectors { get; private set; }

        /// <summary>
        /// 主干上一波设备节点
        /// </summary>
        public SearchNode PreviousNode { get; set; }
        /// <summary>
        /// 主干下一波设备节点
        /// </summary>
        public SearchNode NextNode { get; set; }
        /// <summary>
        /// 支路节点1
        /// </summary>
        public SearchNode BranchNode { get; set; }
        /// <summary>
        /// 支路节点2
        /// </summary>
        public SearchNode Branch2Node { get; set; }

        /// <summary>
        /// 不连续时支路节点,不在一个文档也可能
        /// </summary>
        public List<SearchNode> BranchSideNode = new List<SearchNode>();
        /// <summary>
        /// Guards Save so a node reachable along several paths is written only once. It is never
        /// reset, so only the first Save of a node writes anything.
        /// </summary>
        private bool hasSaved = false;

        #endregion

        /// <summary>
        /// Every public constructor chains here, so System and IsLoop are set before Init reads
        /// System.SystemInfo.
        /// </summary>
        protected SearchNode(SearchSystem searchSystem)
        {
            this.IsLoop = false;
            this.System = searchSystem;
        }

        /// <summary>
        /// Entry for a picked element: In becomes its connector nearest the pick point.
        /// </summary>
        public SearchNode(SearchSystem searchSystem, Element element, XYZ pickPoint)
            : this(searchSystem)
        {
            this.Element = element;
            Init(pickPoint);
        }

        /// <summary>
        /// Same as the pick-point constructor, using the point stored with the selection.
        /// </summary>
        public SearchNode(SearchSystem searchSystem, SelectedElement selectedElement)
            : this(searchSystem)
        {
            this.Element = selectedElement.Element;
            Init(selectedElement.SelectedPoint);
        }

        // 端头SearchNode初始化
        public SearchNode(SearchSystem searchSystem, Connector connectorIn)
            : this(searchSystem)
        {
            // The node's element is the connector's owner, and the connector's origin serves as
            // the entry point. In therefore becomes the owner's matching connector nearest that
            // origin.
            this.Element = connectorIn.Owner;
            Init(connectorIn.Origin);
        }

        /// <summary>
        /// Classifies connectors in stages and returns as soon as the count runs out. Example: for
        /// a tee with three matching connectors, In is the one nearest the entry point. Out is
        /// whichever of the other two has the larger GetAngleTo against In. Side is the last one.
        /// </summary>
        private void Init(XYZ inPoint)
        {
            if (this.IsLoop == true)
            {
                Log.Info("SearchNode Init Is Loop !!! Element Mark is " + this.Element.GetMark());
                return;
            }

            // Only end, curve or physical connectors of the same system class as the search count.
            // Connectors of other systems on the same element are ignored.
            this.Connectors = this.Element
                .GetConnectors(con => con.IsEndOrCurveOrPhysical() && con.GetSystemClass() == System.SystemInfo.SystemClass);

            this.ConnectorCount = this.Connectors.Count();
            Log.Info("ConnectorCount is " + ConnectorCount);

            // An element with no matching connector keeps In, Out and the sides null. SearchNext
            // then treats it as connector-less.
            if (this.ConnectorCount == 0)
            {
                this.IsHaveConn = false;
                return;
            }

            this.IsHaveConn = true;

            this.In = this.Connectors.GetNearestConnector(inPoint);

            // Equipment takes a separate branch and never gets Side or Side2, so its extra
            // connectors are not followed.
            if (this.Element.IsMechanicalEquipment())
            {
                Init(inPoint, Element.GetMEPModel());
                return;
            }


            if (this.ConnectorCount < 2)
                return;

            // Ordered by descending GetAngleTo value. The first element becomes the outlet, and
            // the same ordering feeds the side selection below.
            var orderCons = this.Connectors.Except(In).OrderByDescending(c => c.GetAngleTo(In));
            this.Out = orderCons.First();

            if (this.ConnectorCount < 3)
                return;

            var cond3 = orderCons.Except(Out);
            // Side outlets are ranked by Flow, so the larger branch becomes Side and the next one
            // Side2.
            cond3 = cond3.OrderByDescending(side => side.Flow);

            this.Side = cond3.First();

            if (this.ConnectorCount < 4)
                return;

            this.Side2 = cond3.ElementAt(1);

            if (this.ConnectorCount <= 4)
                return;
            // In and Out are already absent from cond3, so this effectively removes Side and Side2
            // and keeps the rest in flow order.
            this.SideOther = cond3.Except(In, Out, Side, Side2).ToList();
        }

        /// <summary>
        /// For equipment with one connector, Out comes from FirstOrNull over an empty set. With
        /// two, Out is the connector other than In. With more than two, only In is kept and the
        /// search stops at this element.
        /// </summary>
        private void Init(XYZ inPoint, MEPModel mepModel)
        {
            if (this.ConnectorCount > 2)
                return;

            this.Out = Connectors.Except(In).FirstOrNull();
            Side = null;
            Side2 = null;
            this.SideOther.Clear();
        }

        public void SearchNext()
        {
            // With no System the filter falls back to None, which matches candidates without
            // comparing system names.
            var sf = this.System == null ? SearchSystemFilter.None : this.System.Filter;

            Log.Info("SearchSystemFilter == " + sf.ToString());
            // Passes the position-based lookup as the fallback for connectors that have no
            // physical connection.
            SearchNext(GetNextElementByPosition, sf);
        }

        /// <summary>
        /// Depth-first traversal: the whole NextNode subtree is built before BranchNode, then
        /// Branch2Node, then the remaining sides. Recursion depth grows with the length of the
        /// path.
        /// </summary>
        public void SearchNext(Func<Connector, SearchSystemFilter, Element> searchNextElementWhenNoConnected, SearchSystemFilter searchSystemFilter)
        {
            Log.Info($"SearchNext  Element Mark  = {this.Element.GetMark()}, IsLoop = {IsLoop},  Filter = {searchSystemFilter}");

            // Without connectors, the element's geometry is used to collect every intersecting
            // pipe. The resulting list replaces BranchSideNode.
            if (!this.IsHaveConn)
            {
                BranchSideNode = GetNextNode(this.Element, searchSystemFilter, searchNextElementWhenNoConnected);
                return;
            }

            // Each GetNextNode returns null for a null connector, so unfilled roles simply leave
            // their node fields null.
            this.NextNode = GetNextNode(this.Out, searchSystemFilter, searchNextElementWhenNoConnected);
            this.BranchNode = GetNextNode(this.Side, searchSystemFilter, searchNextElementWhenNoConnected);
            this.Branch2Node = GetNextNode(this.Side2, searchSystemFilter, searchNextElementWhenNoConnected);

            // Side nodes that could not be resolved are skipped rather than stored as nulls.
            if (this.SideOther != null && this.SideOther.Count > 0)
            {
                foreach (var side in SideOther)
                {
                    var other = GetNextNode(side, searchSystemFilter, searchNextElementWhenNoConnected);
                    if (other == null) continue;
                    this.BranchSideNode.Add(other);
                }
            }
        }

        /// <summary>
        /// Resolves the element beyond one connector. A physical connection is tried first; only
        /// without one is the supplied fallback called. The result is then turned into a node:
        /// null, an existing registered node, or a new node that has already finished its own
        /// search.
        /// </summary>
        protected SearchNode GetNextNode(Connector connector, SearchSystemFilter searchSystemFilter, Func<Connector, SearchSystemFilter, Element> searchNextElementWhenNoConnected)
        {
            if (connector == null)
            {
                Log.Warning("Next Connector is Null ");
                return null;
            }


            // The fallback receives the connector and filter, so the same traversal can run with
            // any lookup strategy, such as the position search or the linked-document search.
            var searchId = GetNextElementByConnect(connector)
                           ?? searchNextElementWhenNoConnected?.Invoke(connector, searchSystemFilter); //通过距离查找的，可以找到任意管道或设备

            if (searchId == null)
            {
                Log.Warning("Next Element is Null ");
                return null;
            }


            // Nodes are looked up in the shared registry by element, so each element gets at most
            // one node per search.
            var searchNode = this.System.GetNode(searchId);



            // Reaching the node this one came from just means the search turned back along the
            // same connection. That returns null instead of flagging a loop.
            if (searchNode != null)
            {
                //本地设备节点搜索中已遇到重复的节点---回环 退出                                      
                if (this.PreviousNode == searchNode) //1 察觉到搜索往回找 2 (遇到重复的节点,已经由本System处理了) | (存储的Document先保存的是当前项目文件,后面才是链接文档)
                {
                    Log.Warning("The next node is the previous one, searching goes backwards! ");
                    return null;
                }

                // Any other registered node means the network closes on itself. The node is marked
                // and returned but not searched again, which ends the recursion there.
                Log.Info("GetNextNode is Loop !!! Element Mark is " + searchNode.Element.GetMark());
                searchNode.IsLoop = true; //标识管道已经链接设备导致回环,记录测试
                return searchNode; //遇到重复的节点,已经由本System处理了
            }

            // The connector's origin becomes the new node's entry point, so its In is the
            // connector facing back toward this node.
            searchNode = new SearchNode(System, searchId, connector.Origin) { PreviousNode = this };


            // Registering before SearchNext matters: descendants that reach this element again
            // find it in the registry instead of recursing without end.
            this.System.Add(searchNode);

            searchNode.SearchNext(searchNextElementWhenNoConnected, searchSystemFilter);

            return searchNode;
        }


        /// <summary>
        /// The connector-less variant. It searches from the element's location and can return
        /// several nodes, one per pipe found. It returns null when there is no element or the
        /// lookup yields no list.
        /// </summary>
        protected List<SearchNode> GetNextNode(Element connector, SearchSystemFilter searchSystemFilter, Func<Connector, SearchSystemFilter, Element> searchNextElementWhenNoConnected)
        {
            if (connector == null)
            {
                Log.Warning("Next Connector is Null ");
                return null;
            }


            var result = new List<SearchNode>();

            // A point-based element is searched from its location point, a curve-based one from its midpoint.
            var locPoint = connector.Location as LocationPoint;
            var searchPoint = locPoint != null ? locPoint.Point : ((LocationCurve)connector.Location).Curve.Evaluate(0.5, true);
            // Candidates are pipes whose geometry intersects the element, so a connector-less
            // fitting links to every pipe passing through it.
            var nextElems = GetElementsByPoint(connector.Document, searchPoint, connector.Id);
            if (nextElems == null)
            {
                Log.Warning("Next Element is Null ");
                return null;
            }

            // Unlike the single-connector version, a backtrack or loop here only affects that one
            // candidate, and the loop continues with the rest.
            foreach (var nextElem in nextElems)
            {
                var searchNode = this.System.GetNode(nextElem);



                if (searchNode != null)
                {
                    //本地设备节点搜索中已遇到重复的节点---回环 退出                                      
                    if (this.PreviousNode == searchNode) //1 察觉到搜索往回找 2 (遇到重复的节点,已经由本System处理了) | (存储的Document先保存的是当前项目文件,后面才是链接文档)
                    {
                        Log.Warning("The next node is the previous one, searching goes backwards! ");
                        continue;
                    }

                    Log.Info("GetNextNode is Loop !!! Element Mark is " + searchNode.Element.GetMark());
                    searchNode.IsLoop = true; //标识管道已经链接设备导致回环,记录测试
                    result.Add(searchNode);
                    continue;
                }

                // The shared search point becomes the entry point, so each new pipe's In is its
                // connector nearest the element's location.
                searchNode = new SearchNode(System, nextElem, searchPoint) { PreviousNode = this };


                this.System.Add(searchNode);
                result.Add(searchNode);
                searchNode.SearchNext(searchNextElementWhenNoConnected, searchSystemFilter);
            }
            return result;
        }

        /// <summary>
        /// 通过已知Con，根据连接关系推算出下一个设备
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static Element GetNextElementByConnect(Connector connector)
        {
            Log.Info($"GetNextElementByConnect  Connector is {connector.Origin.ToString()}");

            var con = connector.GetConnectedConnector();
            return con == null ? null : con.Owner;
        }

        /// <summary>
        /// 通过位置查找连接/相邻Con
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static Element GetNextElementByPosition(object connector, SearchSystemFilter searchSystemFilter = SearchSystemFilter.ByName)
        {
            if (connector == null)
                return null;

            var doc = connector is Connector ? (connector as Connector).Owner.Document : (connector as Element).Document;

            XYZ point = connector is Connector ? (connector as Connector).Origin : ((connector as Element).Location as LocationPoint).Point;

            return GetElementByPoint(doc, point, connector, searchSystemFilter);
        }






        /// <summary>
        /// Name-filtered lookup in two passes. Pipes and ducts are first matched on the exact
        /// system name. If none match, names are compared with trailing numbers removed, so "Supply
        /// 2" matches "Supply 1". Family instances go through the same exact-then-trimmed sequence.
        /// Other MEPCurve kinds are dropped, and the nearest connector within half the search range
        /// decides the result.
        /// </summary>
        public static Element GetElementByPoint(Document doc, XYZ point, string sysName, ElementId exceptId)
        {

            //方案--1 查找一直通的  老算法 通过ElementId排除波回
            var filteredPipe = doc.GetElements<MEPCurve>(point, SearchRange).Where(e => e.Id != exceptId
                                                                                    && e.GetSystemName() == sysName);

            // The trimmed comparison runs only when the exact name matched nothing, so an exact
            // match always takes priority.
            if (filteredPipe.Count() <= 0)
            {
                //方案--2 查找串通的
                filteredPipe = doc.GetElements<MEPCurve>(point, SearchRange).Where(e => e.Id != exceptId
                                                                                        && TrimEndNumber(e.GetSystemName()) == TrimEndNumber(sysName));
            }

            //顺便删除掉非管件
            filteredPipe = filteredPipe.Where(x => x is Pipe || x is Duct).ToList();


            //类型名查找设备
            var fiHaveCon = doc.GetElements<FamilyInstance>(point, SearchRange)
                .Where(f => f.Id != exceptId && f.HasConnectors() && f.ContainsSystemName(sysName));

            //类型名查找设备
            if (fiHaveCon.Count() <= 0)
            {
                //方案--2 查找串通的
                fiHaveCon = doc.GetElements<FamilyInstance>(point, SearchRange)
                .Where(f => f.Id != exceptId && f.HasConnectors() && TrimEndNumber(f.GetSystemName()).Contains(TrimEndNumber(sysName)));
            }

            // Connectors from pipes and from equipment compete together, so whichever owner has
            // the nearest connector wins.
            var cons = (filteredPipe.GetAllConnectors()).Concat(fiHaveCon.GetAllConnectors());

            Log.Info("GetElementByPoint_Name  Connectos count == " + cons.Count());

            Connector targetConnector = null;
            // Any exception while picking the nearest connector is treated as no match.
            try
            {
                targetConnector = cons.Where(con => con.Origin.DistanceTo(point) < SearchRange / 2).GetNearestConnector(point);
            }
            catch (Exception e)
            {

                targetConnector = null;
            }

            if (targetConnector == null)
                return null;

            Log.Info($"GetNextNodeByPosition     Nearest Con is = {targetConnector.Origin.ToString()}");
            return targetConnector.Owner;
        }

        /// <summary>
        /// Strips trailing digits and then trailing whitespace. "Supply 12" scans back past '2' and
        /// '1', stops at the space and returns "Supply". A name not ending in a digit is returned
        /// unchanged, spaces included. An all-digit name such as "123" yields an empty string, and
        /// null or empty input is returned as given.
        /// </summary>
        public static string TrimEndNumber(string sysName)
        {
            var result = string.Empty;

            if (string.IsNullOrEmpty(sysName))
            {
                return sysName;
            }

            for (int i = sysName.Length - 1; i >= 0; i--)
            {
                int r; if (!int.TryParse(sysName[i].ToString(), out r))
                {
                    if (i == sysName.Length - 1)
                    {
                        return sysName;
                    }

                    result = sysName.Substring(0, i + 1);
                    break;
                }
            }
            return result.TrimEnd();
        }



        /// <summary>
        /// Unfiltered lookup. A connector-less family instance that intersects the excluded element
        /// wins first. Otherwise the nearest connector of any pipe or connected instance within
        /// half the range decides. Passing InvalidElementId skips the intersection step.
        /// </summary>
        public static Element GetElementByPoint(Document doc, XYZ point, ElementId exceptId)
        {

            Log.Info($"GetElementByPoint_None  000 ");

            // An invalid id means the source is in another document, so there is nothing to
            // intersect with and the connector-less candidate list stays empty.
            Element exceptElement = exceptId == ElementId.InvalidElementId ? null : doc.GetElementById(exceptId);
            FilteredElementCollector filteredElements = new FilteredElementCollector(doc);
            ElementIntersectsElementFilter intersectsFilter = exceptElement == null ? null : new ElementIntersectsElementFilter(exceptElement);

            //方案二  火喷之类的无连接
            var fiNoHaveCon = exceptElement == null ? new List<Element>() : filteredElements.OfClass(typeof(FamilyInstance)).WherePasses(intersectsFilter).ToElements().Where(f => !f.HasConnectors()).ToList();

            // GetNearestEleNoConn can reject the nearest candidate. In that case the search falls
            // through to the connector-based step.
            Element fromNoCon = GetNearestEleNoConn(fiNoHaveCon, point, exceptElement);
            if (fromNoCon != null)
            {
                return fromNoCon;
            }
            //方案一
            var filteredPipe = doc.GetElements<MEPCurve>(point, SearchRange).Where(e => e.Id != exceptId);
            //类型名查找设备
            var fiHaveCon = doc.GetElements<FamilyInstance>(point, SearchRange).Where(f => f.Id != exceptId && f.HasConnectors());

            // The excluded id keeps the source element's own connectors out of the candidates.
            var cons = (filteredPipe.GetAllConnectors()).Concat(fiHaveCon.GetAllConnectors());

            Log.Info("GetElementByPoint_None  Connectos count == " + cons.Count());

            Connector targetConnector = cons.Where(con => con.Origin.DistanceTo(point) < SearchRange / 2)
                                        .GetNearestConnector(point);




            if (targetConnector == null)
                return null;

            return targetConnector.Owner;
        }

        /// <summary>
        /// Collects connected and connector-less candidates near the point and picks the closer one
        /// in plan. For example, a connector 0.2 away and a connector-less instance 0.5 away gives
        /// the connector's owner. Equal distances go to the connector-less element.
        /// </summary>
        public static Element GetElementByPointEx(Document doc, XYZ point, ElementId exceptId)
        {

            Log.Info($"GetElementByPoint_None  000 ");
            //方案一
            var filteredPipe = doc.GetElements<MEPCurve>(point, SearchRange).Where(e => e.Id != exceptId);
            //类型名查找设备
            var fiHaveCon = doc.GetElements<FamilyInstance>(point, SearchRange).Where(f => f.Id != exceptId && f.HasConnectors());
            var fiNoHaveCon = doc.GetElements<FamilyInstance>(point, SearchRange).Where(f => f.Id != exceptId && !f.HasConnectors());

            var cons = (filteredPipe.GetAllConnectors()).Concat(fiHaveCon.GetAllConnectors());
            Log.Info("GetElementByPoint_None  Connectos count == " + cons.Count());

            Connector targetConnector = cons.Where(con => con.Origin.DistanceTo(point) < SearchRange / 2)
                                        .GetNearestConnector(point);

            //方案二  火喷之类的无连接

            Element element = GetNearestEleNoConn(fiNoHaveCon, point, RevitDocumentExtension.GetElementById(doc, exceptId));

            // When only one kind of candidate was found, it is returned without any distance
            // comparison.
            if (element == null && targetConnector != null)
            {
                return targetConnector.Owner;
            }
            else if (element != null && targetConnector == null)
            {
                return element;
            }
            else if (element == null && targetConnector == null)
            {
                return null;
            }

            // Distances ignore height, so an element directly above or below the point counts as
            // zero away.
            var d1 = PlaneDistance(targetConnector.Origin, point);
            var d2 = PlaneDistance((element.Location as LocationPoint).Point, point);
            if (d1 < d2)
            {
                return targetConnector.Owner;
            }
            else
            {
                return element;
            }
        }


        /// <summary>
        /// Returns pipes whose geometry intersects the element with the given id, whatever their
        /// system.
        /// </summary>
        public static List<Element> GetElementsByPoint(Document doc, XYZ point, ElementId exceptId)
        {

            Element exceptElement = doc.GetElementById(exceptId);
            FilteredElementCollector filteredElements = new FilteredElementCollector(doc);
            ElementIntersectsElementFilter intersectsFilter = new ElementIntersectsElementFilter(exceptElement);

            //方案二  火喷之类的无连接
            var fiNoHaveCon = filteredElements.OfClass(typeof(Pipe)).WherePasses(intersectsFilter).ToElements().ToList();

            return fiNoHaveCon;
        }


        #region Test

        /// <summary>
        /// 搜索火喷之类的设备
        /// </summary>
        /// <param name="fiNoHaveCon"></param>
        /// <param name="point"></param>
        /// <param name="elePipe"></param>
        /// <returns></returns>
        public static Element GetNearestEleNoConn(IEnumerable<Element> fiNoHaveCon, XYZ point, Element elePipe)
        {
            // A null or empty candidate list gives null straight away.
            if (fiNoHaveCon == null || fiNoHaveCon.Any() == false)
                return null;

            Element ele = null;
            // A single candidate is taken without measuring its distance.
            if (fiNoHaveCon.Count() == 1)
            {
                ele = fiNoHaveCon.First();
            }
            else
            {
                // Running minimum despite its name: it starts at MaxValue and keeps the smallest
                // plan distance seen.
                var maxLen = double.MaxValue;
                foreach (var el in fiNoHaveCon)
                {
                    var loc = (el.Location as LocationPoint).Point;
                    var len = PlaneDistance(loc, point);
                    if (len < maxLen)
                    {
                        ele = el;
                        maxLen = len;
                    }
                }
            }

            if (ele != null)
            {
                // Compared against every end, curve or physical connector of the source, whatever
                // its system class.
                var cons = elePipe.GetConnectors(con => con.IsEndOrCurveOrPhysical()).ToList(); ;
                var dis = PlaneDistance(point, (ele.Location as LocationPoint).Point);

                foreach (var item in cons)
                {
                    // Connectors within 0.01 of the search point in X and Y are the one being
                    // searched from, so they are skipped.
                    if (Math.Abs(item.Origin.X - point.X) < 0.01 && Math.Abs(item.Origin.Y - point.Y) < 0.01)
                    {
                        continue;
                    }
                    var d = PlaneDistance(item.Origin, (ele.Location as LocationPoint).Point);
                    // Example: the candidate is 0.3 from the search point, and the source's other
                    // end is 2.0 away. The candidate is kept. Had the other end been 0.1 away, the
                    // result would be null.
                    if (d < dis)
                    {
                        return null;
                    }
                }
                return ele;

            }
            return null;
        }

        /// <summary>
        /// Projects both points onto Z = 0 before measuring. (0,0,5) and (3,4,0) are 5 apart.
        /// </summary>
        public static double PlaneDistance(XYZ a, XYZ b)
        {
            var newA = new XYZ(a.X, a.Y, 0);
            var newB = new XYZ(b.X, b.Y, 0);
            return newA.DistanceTo(newB);
        }
        #endregion

        /// <summary>
        /// A null element yields an empty sequence, so SelectMany callers need no null check.
        /// </summary>
        private static IEnumerable<Connector> GetConnectorsBySystemClass(Element element, MEPSystemClassification systemClass)
        {
            if (element == null)
                return Enumerable.Empty<Connector>();

            return element.GetConnectors().Where(con => con.GetSystemClass() == systemClass);
        }

        /// <summary>
        /// System-class lookup. Every MEPCurve and family instance in range contributes only
        /// connectors of the given class, and the nearest one within half the range picks the
        /// owner.
        /// </summary>
        public static Element GetElementByPoint(Document doc, XYZ point, MEPSystemClassification systemClass, ElementId exceptId)
        {
            var filteredPipe = doc.GetElements<MEPCurve>(point, SearchRange).Where(e => e.Id != exceptId).SelectMany(e => GetConnectorsBySystemClass(e, systemClass));
            var fiHaveCon = doc.GetElements<FamilyInstance>(point, SearchRange).Where(f => f.Id != exceptId).SelectMany(e => GetConnectorsBySystemClass(e, systemClass));


            var cons = filteredPipe.Concat(fiHaveCon);

            Log.Info("GetElementByPoint_SystemClass  Connectos count == " + cons.Count());
            Connector targetConnector = cons.Where(con => con.Origin.DistanceTo(point) < SearchRange / 2)
                                        .GetNearestConnector(point);



            if (targetConnector == null)
                return null;

            Log.Info($"GetNextNodeByPosition     Nearest Con is = {targetConnector.Origin.ToString()}");
            return targetConnector.Owner;
        }



        /// <summary>
        /// Chooses the lookup by filter. A filter value not listed here, or an Element source under
        /// ByName or ByType, leaves the result null.
        /// </summary>
        private static Element GetElementByPoint(Document doc, XYZ point, object connector, SearchSystemFilter searchSystemFilter = SearchSystemFilter.ByName)
        {
            Log.Info("GetElementByPoint Filter is " + searchSystemFilter.ToString());
            Element searchId = null;
            switch (searchSystemFilter)
            {

                case SearchSystemFilter.None:
                    // The source's own element is excluded so the search cannot return where it
                    // started.
                    ElementId exceptId = null;
                    if (connector is Connector)
                    {
                        exceptId = (connector as Connector).Owner.Id;
                    }
                    else
                    {
                        exceptId = (connector as Element).Id;
                    }

                    // An owner from another document is not in this one, so nothing is excluded.
                    var ownerDoc = connector is Connector ? (connector as Connector).Owner.Document : (connector as Element).Document;
                    if (!ownerDoc.Equals(doc))
                        exceptId = ElementId.InvalidElementId;

                    // Excluding by id only makes sense within the same document, which is why the
                    // id was reset above for foreign owners.
                    searchId = GetElementByPoint(doc, point, exceptId);
                    break;
                // ByName and ByType run the same name-based lookup, keyed on the connector's
                // system name.
                case SearchSystemFilter.ByName:
                    string sysName = null;
                    if (connector is Connector)
                    {
                        sysName = (connector as Connector).GetSystemName();
                        searchId = GetElementByPoint(doc, point, sysName, (connector as Connector).Owner.Id);
                    }
                    break;
                case SearchSystemFilter.ByType:
                    if (connector is Connector)
                    {
                        string sysName2 = (connector as Connector).GetSystemName();

                        searchId = GetElementByPoint(doc, point, sysName2, (connector as Connector).Owner.Id);
                    }
                    break;
            }

            return searchId;
        }

        /// <summary>
        /// Picks the direction of a cross-document search from where the connector lives. In the
        /// current document, linked documents are searched. Otherwise the current document is tried
        /// first, then the other linked documents.
        /// </summary>
        public static Element GetNextElementInOtherDocument(Connector connector, SearchSystemFilter searchSystemFilter)
        {
            if (connector == null)
                return null;

            var doc = connector.Owner.Document;

            //在当前文档中
            if (doc.Equals(RevitUtility.CurrentDocument))
            {
                // A connector in the current document can only continue into a link.
                return GetNextElementInLinkDocument(connector, searchSystemFilter);
            }
            else
            {
                //在当前文档中,此情况应该没有
                return GetNextElementInCurrentDocument(connector, searchSystemFilter) ??
                    //在链接文档中
                       GetNextElementInLinkDocument(connector, searchSystemFilter);
            }

        }

        /// <summary>
        /// 通过当前构件管道点查找本链接文档中相关构件
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="searchSystemFilter"></param>
        /// <returns></returns>
        public static Element GetNextElementInLinkDocument(Connector connector, SearchSystemFilter searchSystemFilter)
        {

            var documents = RevitUtility.LinkedDocuments;
            if (documents == null || !documents.Any())
                return null;

            Log.Info($"GetNextElementInLinkDocument 000 ");
            //通过本构件上的点连接到寻找外链文档的图元
            XYZ searchPointInCurDoc = connector.Origin;

            //通过此点查找当前连接构件在哪个链接文档中
            var curLinkedDoc = documents.FirstOrDefault(lnkDoc => lnkDoc.Document != null && lnkDoc.Document.Equals(connector.Owner.Document));

            //此情况为先一来就在链接文档中点一处,通过起始文档中相应构件的点查找当前链接文档中图元,实现拾取外链文档构件
            if (curLinkedDoc != null)
            {
                // Links are compared in host coordinates, so a point from a linked document goes
                // through that link's transform first.
                searchPointInCurDoc = curLinkedDoc.Transform.OfPoint(connector.Origin);
            }

            Log.Info($"GetNextElementInLinkDocument  链接文档个数： {documents.Count()}");
            //查找当前管件在哪个链接文档中
            var iDocs = documents.Where(lnkDoc => lnkDoc.Document != null && lnkDoc.ContainsPoint(searchPointInCurDoc));
            // Enumerating the links is guarded, and any failure ends the search with null.
            try
            {
                if (!iDocs.Any())
                    return null;
            }
            catch (Exception e)
            {
                //关闭链接文件时,会退出
                e.ToString();
                return null;
            }
            Log.Info($"GetNextElementInLinkDocument  匹配的链接文档个数： {iDocs.Count()}");
            Element retElem = null;
            //如果点在某个链接文档中,就让那个链接文档去查找Co
            //根据基类对象指向的不同而自动选择合适的方法
            foreach (var lnkDoc in iDocs)
            {
                Log.Info($"GetNextElementInLinkDocument  {lnkDoc.Document.PathName}");
                // Each link gets the point in its own coordinates, since its elements are located
                // there.
                var pointInOtherDoc = lnkDoc.GetPointInDocument(searchPointInCurDoc);
                Log.XYZ(pointInOtherDoc);

                // The original connector is passed along. Under None it still supplies the
                // exclusion, which is dropped when its document differs from the link's.
                var search_targetElem = GetElementByPoint(lnkDoc.Document, pointInOtherDoc, connector, searchSystemFilter);
                Log.Element(search_targetElem);
                if (search_targetElem != null)
                {
                    retElem = search_targetElem;
                    // The first link that yields an element ends the loop, in the order of
                    // RevitUtility.LinkedDocuments.
                    break;
                }
            }

            return retElem;
        }

        /// <summary>
        /// 通过链接文档中的连接件查找当前文档中图元
        /// </summary>
        /// <param name="connectorInCurrentDocument"></param>
        /// <param name="searchSystemFilter"></param>
        /// <returns></returns>
        public static Element GetNextElementInLinkDocumentOld(Connector connectorInCurrentDocument, SearchSystemFilter searchSystemFilter = SearchSystemFilter.ByName)
        {
            Log.Info("GetNextElementInLinkDocument");
            Document doc = connectorInCurrentDocument.Owner.Document;


            // Without links there is nowhere to search, so it returns null.
            if (doc.HasLinkDocuments() == false)
                return null; //没有关链接文档,就退出

            //生成当前文档的点与链接文档的点
            var linkedDocs = RevitUtility.GetLinkedDocuments(doc);
            Log.Info("GetNextElementInLinkDocument 2222");
            var linkedDoc = linkedDocs.FirstOrDefault(lnkDoc => lnkDoc.ContainsPoint(connectorInCurrentDocument.Origin));


            Log.Info("GetNextElementInLinkDocument 3333");
            if (linkedDoc == null)
                return null;

            Log.Info("GetNextElementInLinkDocument 444");
            var searchPointInLinkDoc = linkedDoc.GetPointInDocument(connectorInCurrentDocument.Origin);

            // Opposite corners of a cube of side twice SearchRange, centred on the mapped point.
            var startBox = new XYZ(
                     searchPointInLinkDoc.X - SearchRange,
                     searchPointInLinkDoc.Y - SearchRange,
                searchPointInLinkDoc.Z - SearchRange);

            var endBox = new XYZ(
                   searchPointInLinkDoc.X + SearchRange,
                   searchPointInLinkDoc.Y + SearchRange,
              searchPointInLinkDoc.Z + SearchRange);

            //显示链接中的线
            doc.CreateModelLineBox(startBox, endBox);

            return GetElementByPoint(linkedDoc.Document, searchPointInLinkDoc, connectorInCurrentDocument, searchSystemFilter);
        }

        /// <summary>
        /// 通过链接文档中的Connector查找当前文档中图元
        /// </summary>
        /// <param name="connectorInLinkDocument"></param>
        /// <param name="searchSystemFilter"></param>
        /// <returns></returns>
        public static Element GetNextElementInCurrentDocument(Connector connectorInLinkDocument, SearchSystemFilter searchSystemFilter)
        {
            var conOwner = connectorInLinkDocument.Owner;
            var linkInst = RevitUtility.CurrentDocument.GetElements<RevitLinkInstance>().FirstOrDefault(ins => ins.GetLinkDocument().Contains(conOwner.Id));

            // No link instance means the connector's document is not linked into the current one.
            if (linkInst == null)
                return null;

            var curPoint = linkInst.GetTransform().OfPoint(connectorInLinkDocument.Origin);
            return GetElementByPoint(RevitUtility.CurrentDocument, curPoint, connectorInLinkDocument, searchSystemFilter);
        }

        #region  Xml

        /// <summary>
        /// 此NODE的XML<Node>....</Node>注tree.ToXelement
        /// </summary>
        /// <returns></returns>
        public XElement ToXElement()
        {
            // Each node becomes a Node element whose children are the nodes it reached.
            XElement ele = new XElement("Node");
            Save(ele);
            return ele;
        }

        /// <summary>
        /// Writes the element's attributes, then appends child nodes in the order Next, Branch,
        /// Branch2, side nodes. A node already written, such as a loop target, appears again only
        /// as an empty Node element.
        /// </summary>
        public void Save(XElement xe)
        {
            if (hasSaved)
                return;

            xe.SetAttributeValue("Document", this.Element.Document.PathName);
            xe.SetAttributeValue("Type", this.Element.GetType().ToString());
            xe.SetAttributeValue("Name", this.Element.Name);
            xe.SetAttributeValue("Id", this.Element.Id.IntegerValue);
            xe.SetAttributeValue("Mark", this.Element.GetMark());
            xe.SetAttributeValue("IsLoop", IsLoop);

            // Set before recursing so a cycle back to this node stops at the guard above.
            hasSaved = true;

            if (NextNode != null)
                xe.Add(this.NextNode.ToXElement());


            if (BranchNode != null)
                xe.Add(this.BranchNode.ToXElement());

            if (Branch2Node != null)
                xe.Add(this.Branch2Node.ToXElement());

            if (BranchSideNode.Count > 0)
            {
                foreach (var item in BranchSideNode)
                {
                    xe.Add(item.ToXElement());
                }
            }
        }

        #endregion
    }
}
