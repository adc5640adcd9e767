/*
 * Wraps one curve element as a node in a chain traced from a start point. The endpoint nearer that
 * point becomes PointIn and the other PointOut, and the deviation constructor collects the
 * OST_Lines elements whose ends touch PointOut. SearchCurve links nodes through Next and PreView,
 * taking the main continuation from GetOutCurveElement and keeping other branches in
 * SubElementNodes. GetRootNode and GetBottomNode walk the chain to either end, and
 * AnalysisCurveNode folds runs of same-direction nodes into one. LineCount stays -1 unless a
 * neighbour search finds more than one element in its box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
namespace WelviVio.Revit
{
    public class CurveElementNode
    {
        // 获得该构件线
        private CurveElement curveElement = null;
        // 构件的进水端
        XYZ pointIn = null;
        // 构件的出水端
        private XYZ pointOut = null;
        // 构件连接的构件集合
        private IList<CurveElement> subCurveElems = null;
        // 构件连接的构件节点
        private IList<CurveElementNode> subElementNodes = null;
        // 前一个节点
        private CurveElementNode preView = null;
        // 下一个节点
        private CurveElementNode next = null;
        // 子节点的数量
        private int lineCount = -1;
        // 构造函数
        public CurveElementNode(Element element, XYZ point, double deviation)
        {
            // The element must be a curve element with a LocationCurve, because GetAllPoints reads
            // its two end points.
            curveElement = element as CurveElement;
            IList<XYZ> listPnt = GetAllPoints();
            SetInOutPoint(listPnt, point);
            // Neighbours are searched only at the out end, so the chain advances away from the
            // given point.
            InitialNode(pointOut, deviation);
        }
        // 构造函数
        public CurveElementNode(Element element, XYZ point)
        {
            // Without a deviation no neighbour search runs: SubCurveElems stays null, LineCount
            // stays -1, and GetOutCurveElement returns null.
            curveElement = element as CurveElement;
            IList<XYZ> listPnt = GetAllPoints();
            SetInOutPoint(listPnt, point);
            // 这里不需要算子元素，子元素在赋值时计算
        }
        private void InitialNode(XYZ point, double deviation)
        {
            subCurveElems = GetSubCENodes(point, deviation);
        }
        private void SetInOutPoint(IList<XYZ> listPnt, XYZ point)
        {
            double dis1 = listPnt[0].DistanceTo(point);
            double dis2 = listPnt[1].DistanceTo(point);
            // The endpoint closer to point becomes the in end, and on an exact tie listPnt[0] is
            // the in end. Example: ends (0,0,0) and (3,0,0) with point (2.9,0,0) give dis1 2.9 and
            // dis2 0.1, so PointIn is (3,0,0) and PointOut is (0,0,0).
            if (dis1 > dis2)
            {
                pointIn = listPnt[1];
                pointOut = listPnt[0];
            }
            else
            {
                pointIn = listPnt[0];
                pointOut = listPnt[1];
            }
        }
        public IList<XYZ> GetAllPoints()
        {
            IList<XYZ> listPnt = new List<XYZ>();
            LocationCurve locaCurve = curveElement.Location as LocationCurve;
            listPnt.Add(locaCurve.Curve.GetHYEndPoint(0));
            listPnt.Add(locaCurve.Curve.GetHYEndPoint(1));
            return listPnt;
        }
        public IList<CurveElement> GetSubCENodes(XYZ point, double deviation)
        {
            IList<CurveElement> list = new List<CurveElement>();
            // A cube of edge deviation centred on point; with the default 10/304.8 ft (10 mm) it
            // reaches about 0.0164 ft each way.
            XYZ minPoint = new XYZ(point.X - deviation / 2, point.Y - deviation / 2, point.Z - deviation / 2);
            XYZ maxPoint = new XYZ(point.X + deviation / 2, point.Y + deviation / 2, point.Z + deviation / 2);
            Outline outline = new Outline(minPoint, maxPoint);
            BoundingBoxIntersectsFilter bbif = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector fec = new FilteredElementCollector(curveElement.Document);
            // The bounding-box test is coarse and covers only the OST_Lines category; the endpoint
            // test below decides the real matches.
            IList<Element> found = fec.OfCategory(BuiltInCategory.OST_Lines).WherePasses(bbif).ToElements();
            // With one hit or none no endpoint test runs, so lineCount stays -1 and the returned
            // list is empty.
            if (found.Count > 1)
            {
                foreach (Element elem in found)
                {
                    if (elem.Id.IntegerValue.Equals(curveElement.Id.IntegerValue))
                    {
                        // 跳过自身
                    }
                    else
                    {
                        CurveElement cElem = elem as CurveElement;
                        LocationCurve locaCurve = cElem.Location as LocationCurve;
                        Curve curve = locaCurve.Curve;
                        IList<XYZ> listPnt = curve.Tessellate();
                        // A line counts only if its first or last tessellated point is within
                        // 0.0001 ft of point; a line that merely crosses the box is left out.
                        if (listPnt.First().IsAlmostEqualTo(point, 0.0001) || listPnt.Last().IsAlmostEqualTo(point, 0.0001))
                        {
                            // 第一个点或最后一个点等于参考点
                            list.Add(cElem);
                        }
                    }
                }

                // lineCount can end at 0 when other lines were near but none shared the end;
                // SearchCurve treats 0 or less as a free end.
                lineCount = list.Count;
                // SubElementNodes is created only at a fork (more than one neighbour), which is
                // the only case where SearchCurve adds to it.
                if (list.Count > 1)
                {
                    subElementNodes = new List<CurveElementNode>();
                }
            }
            return list;

        }
        public CurveElement GetOutCurveElement()
        {
            CurveElement rCurve = null;
            // Null for nodes built without a deviation, and also null when the search matched
            // nothing.
            if (subCurveElems == null) { return rCurve; }
            if (subCurveElems.Count == 1)
            {
                rCurve = subCurveElems[0];
            }
            else if (subCurveElems.Count > 1)
            {
                // v1 points from the out end back to the in end of this node.
                XYZ v1 = this.pointIn.Subtract(this.pointOut).Normalize();
                foreach (CurveElement ce in subCurveElems)
                {
                    Curve c2 = (ce.Location as LocationCurve).Curve;
                    XYZ v2 = c2.GetHYEndPoint(0).Subtract(c2.GetHYEndPoint(1)).Normalize();
                    // Each candidate is assigned before the test, so if none passes, the last
                    // candidate in SubCurveElems is returned.
                    rCurve = ce;
                    double degree = 5 * Math.PI / 180;
                    // The 5-degree tolerance is about 0.0873 rad around a right angle; the first
                    // candidate in list order that passes this test is taken.
                    if (Math.Abs(v1.AngleTo(v2) - Math.PI / 2) < degree || Math.Abs(v1.AngleTo(-1 * v2) - Math.PI * 3 / 2) < degree)
                    {
                        rCurve = ce;
                        break;
                    }
                }
            }
            return rCurve;
        }
        // 获得最上端节点
        public void GetRootNode(ref CurveElementNode curveNode, CurveElementNode bottomNode)
        {
            // Walks PreView links upward, writing each step into curveNode, and ignores
            // curveNode's incoming value. Example: for a chain A to B to C called with C,
            // curveNode becomes B, then A, and stops because A has no PreView.
            if (bottomNode.PreView != null)
            {
                curveNode = bottomNode.preView;
                GetRootNode(ref curveNode, curveNode);
            }
            else
            {
                curveNode = bottomNode;
            }
        }
        // 从上到下获得最下端节点
        public void GetBottomNode(ref CurveElementNode curveNode)
        {
            // Follows Next links and leaves the last node in curveNode; branch nodes in
            // SubElementNodes are not visited.
            if (curveNode.Next != null)
            {
                curveNode = curveNode.Next;
                GetBottomNode(ref curveNode);
            }
        }
        // 对线段进行计算遍历
        public CurveElementNode AnalysisCurveNode(CurveElementNode rootNode)
        {
            if (rootNode == null) { return rootNode; }
            // 当前点的节点 一定不会为空
            CurveElementNode curNode = rootNode;
            // curNode never moves off rootNode inside this loop, so every following node with the
            // same direction is absorbed into rootNode itself.
            while (true)
            {
                if (curNode != null && curNode.Next != null)
                {
                    XYZ outVector = curNode.PointOut.Subtract(curNode.PointIn).Normalize();
                    CurveElementNode ceNode = curNode.Next;
                    XYZ inVector = ceNode.PointOut.Subtract(ceNode.PointIn).Normalize();
                    // Same direction within 0.0001 means the next node runs straight on: rootNode
                    // takes over its out end and the next node is unlinked, while rootNode keeps
                    // its own CurveElement. Example: (0,0) to (1,0), (1,0) to (2,0), (2,0) to
                    // (2,1) become (0,0) to (2,0) followed by the third node.
                    if (inVector.IsAlmostEqualTo(outVector, 0.0001))
                    {
                        // 相等
                        curNode.PointOut = new XYZ(ceNode.PointOut.X, ceNode.PointOut.Y, ceNode.PointOut.Z);
                        if (ceNode.Next != null)
                        {
                            curNode.Next = ceNode.Next;
                            ceNode.Next.PreView = curNode;
                        }
                        else
                        {
                            // The absorbed node was the last in the chain, so the merged node is
                            // returned without recursing.
                            curNode.Next = null;
                            return curNode;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
            // After the first change of direction the rest of the chain is folded the same way
            // from the next node; the nodes are changed in place, so the recursive result is not
            // needed.
            if (curNode.Next != null)
            {
                CurveElementNode nodeNext = curNode.Next;
                AnalysisCurveNode(nodeNext);
            }
            return curNode;
        }
        #region 属性
        /// <summary>
        /// 当前构件
        /// </summary>
        public CurveElement CurveElement
        {
            get { return curveElement; }
            set { curveElement = value; }
        }
        // 构件的进水端
        public XYZ PointIn
        {
            get { return pointIn; }
            set { pointIn = value; }
        }
        // 构件的出水端
        public XYZ PointOut
        {
            get { return pointOut; }
            set { pointOut = value; }
        }
        /// <summary>
        /// 连接该构件的其它构件集合
        /// </summary>
        public IList<CurveElement> SubCurveElems
        {
            get { return subCurveElems; }
            set { subCurveElems = value; }
        }
        // 构件连接的构件节点
        public IList<CurveElementNode> SubElementNodes
        {
            get { return subElementNodes; }
            set { subElementNodes = value; }
        }
        /// <summary>
        /// 获取前一个构件以为之点的节点
        /// </summary>
        public CurveElementNode PreView
        {
            get { return preView; }
            set { preView = value; }
        }
        /// <summary>
        /// 获取后一个构件以为之点的节点
        /// </summary>
        public CurveElementNode Next
        {
            get { return next; }
            set { next = value; }
        }
        // 子节点的数量
        public int LineCount
        {
            get { return lineCount; }
            set { lineCount = value; }
        }

        #endregion

    }
}
