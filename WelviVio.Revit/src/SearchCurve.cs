/*
 * Traces a network of connected model lines from a start element and point, building
 * CurveElementNode objects into a tree. Next and PreView hold the main path, and SubElementNodes
 * holds extra branches at forks. Call DoSearch first, then GetListRoot returns the root node,
 * which is null if DoSearch never ran. A line reached twice makes the search throw internally, so
 * DoSearch returns false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class SearchCurve
    {
        // 搜索的当前的构件
        private List<Element> allElement = new List<Element>();
        // 搜索的当前的构件
        Element element = null;
        // 搜索的头节点
        CurveElementNode rootElement = null;
        // 搜索的起点
        XYZ startPnt = null;
        // 搜索的偏差值 10mm
        double searchDevision = 10.0/304.8;
        // 构造函数
        public SearchCurve(Element elem, XYZ point, double deviation = 10.0 / 304.8)
        {
            element = elem;
            startPnt = point;
            searchDevision = deviation;
        }
        // 搜索函数
        public bool DoSearch()
        {
            // A null start element throws out of DoSearch instead of returning false, because this
            // check sits outside the try.
            if (element == null) { throw new Exception("请正确构造类"); }
            bool isTarget = false;
            try
            {
                // Any failure while tracing, including the ring check, becomes false; rootElement
                // keeps whatever part of the tree was already linked.
                InitRootElement();
                // 初始化根节点
                isTarget = true;
                return isTarget;
            }
            catch (Exception)
            {
                isTarget = false;
                return isTarget;
            }
        }
        // 初始化根节点
        void InitRootElement()
        {
            // A second DoSearch on the same instance reuses this root and the filled allElement
            // list, so when the root has a continuation it is found as already visited and the
            // call returns false.
            if (rootElement == null)
            {
                rootElement = new CurveElementNode(element, startPnt, searchDevision);
            }
            GetRecursiveList(rootElement);
        }
        void GetRecursiveList(CurveElementNode previewElementNode)
        {
            // A LineCount of -1 or 0 means a free end: no other line shares this node's out point.
            if (previewElementNode.LineCount <= 0) { return; }
            CurveElement outElement = previewElementNode.GetOutCurveElement();
            if (ElementIsExist(outElement))
            {
                throw new Exception("不能进行环形搜索！");
            }
            // The new node's in end is its endpoint nearest the previous out point, and it runs
            // its own neighbour search while being constructed.
            CurveElementNode curElementNode = new CurveElementNode(outElement, previewElementNode.PointOut, searchDevision);
            previewElementNode.Next = curElementNode;
            curElementNode.PreView = previewElementNode;
            // The main path is traced to its end before any side branch is built.
            GetRecursiveList(curElementNode);
            if (previewElementNode.LineCount > 1)
            {
                // At a fork every other neighbour becomes a node in SubElementNodes, which
                // GetSubCENodes created because LineCount is above 1.
                foreach(CurveElement ce in previewElementNode.SubCurveElems)
                {
                    if (ce.Id.IntegerValue.Equals(curElementNode.CurveElement.Id.IntegerValue))
                    {
                        continue;
                    }
                    // All siblings are recorded as visited before any of them is traced, so a
                    // branch that reaches a sibling throws.
                    if (ElementIsExist(ce))
                    {
                        throw new Exception("不能进行环形搜索！");
                    }
                    CurveElementNode curveNodeNext_1 = new CurveElementNode(ce, previewElementNode.PointOut, searchDevision);
                    previewElementNode.SubElementNodes.Add(curveNodeNext_1);
                }
                foreach (CurveElementNode ce in previewElementNode.SubElementNodes)
                {
                    ce.PreView = previewElementNode;
                    GetRecursiveList(ce);
                }
            }
        }
        /// <summary>
        /// Matches by element id and, as a side effect, records an unseen element as visited.
        /// </summary>
        bool ElementIsExist(Element elem)
        {
            foreach (Element e in allElement)
            {
                if (e.Id == elem.Id)
                {
                    return true;
                }
            }
            allElement.Add(elem);
            return false;
        }
        // 获得根节点
        public CurveElementNode GetListRoot()
        {
            return rootElement;
        }
    }
}
