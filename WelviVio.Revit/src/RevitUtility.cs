/*
 * Keeps the active UI document as shared static state, lists the loaded linked documents, lets the
 * user pick one MEP curve, and maps points and boxes from host coordinates into a link's
 * coordinates. CurrentDocument is read from CurrentUIDocument, so it stays null until a caller
 * sets CurrentUIDocument. Each LinkedDocument reads its link's document and total transform once,
 * when it is built. Its point and box methods invert that transform, so positions in the host can
 * be tested against the link's elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    /// <summary>
    /// 当前文档与链接文档
    /// </summary>
    public static class RevitUtility
    {
        public static UIDocument CurrentUIDocument { get; set; }

        public static Document CurrentDocument
        {
            get { return CurrentUIDocument?.Document; }
        }

        /// <summary>
        /// 当前文档的链接文档（搜索时设置）
        /// </summary>
        public static List<LinkedDocument> LinkedDocuments { get; set; }

        /// <summary>
        /// 文档中已载入的链接文档
        /// </summary>
        public static List<LinkedDocument> GetLinkedDocuments(Document doc)
        {
            // Unloaded links have no link document and are dropped, so the list can be empty.
            return new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Where(ins => ins.GetLinkDocument() != null)
                .Select(ins => new LinkedDocument(ins))
                .ToList();
        }

        /// <summary>
        /// 拾取一根管道、风管等MEP曲线，取消时返回null
        /// </summary>
        public static SelectedElement PickMEPCurve(UIDocument uiDoc, string prompt)
        {
            try
            {
                Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, new MEPCurveFilter(), prompt);
                Element element = uiDoc.Document.GetElement(reference);
                // GlobalPoint can be null, and then the curve's midpoint at normalized parameter
                // 0.5 is used instead. This relies on the picked curve having a LocationCurve.
                XYZ point = reference.GlobalPoint ?? (element.Location as LocationCurve).Curve.Evaluate(0.5, true);
                return new SelectedElement { Element = element, SelectedPoint = point };
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Cancelling the pick throws this exception, and it is turned into null, so
                // callers must check for null. Other exceptions still propagate.
                return null;
            }
        }

        private class MEPCurveFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                return elem is MEPCurve;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 链接文档及其在当前文档中的位置
    /// </summary>
    public class LinkedDocument
    {
        public LinkedDocument(RevitLinkInstance instance)
        {
            Instance = instance;
            Document = instance.GetLinkDocument();
            Transform = instance.GetTotalTransform();
        }

        public RevitLinkInstance Instance { get; private set; }

        public Document Document { get; private set; }

        /// <summary>
        /// 链接文档坐标到当前文档坐标的变换
        /// </summary>
        public Transform Transform { get; private set; }

        /// <summary>
        /// 当前文档中的点换算到链接文档坐标
        /// </summary>
        public XYZ GetPointInDocument(XYZ point)
        {
            // Transform maps link coordinates to host coordinates, so its inverse maps host points
            // into the link. The inverse is computed again on every call.
            return Transform.Inverse.OfPoint(point);
        }

        /// <summary>
        /// 当前文档中的范围框换算到链接文档坐标：取换算后各角点的外包框（链接只绕竖轴转动）
        /// </summary>
        public Outline GetOutlineInDocument(XYZ min, XYZ max)
        {
            // These four points include every plan corner of the box, and both the minimum and
            // maximum Z appear among them. That is enough when the link turns only about the
            // vertical axis.
            var corners = new[] { min, max, new XYZ(min.X, max.Y, min.Z), new XYZ(max.X, min.Y, max.Z) }.Select(p => GetPointInDocument(p)).ToList();
            return new Outline(new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)), new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)));
        }

        /// <summary>
        /// 当前文档中的点是否落在链接文档的构件范围内
        /// </summary>
        public bool ContainsPoint(XYZ point)
        {
            XYZ p = GetPointInDocument(point);
            // Every non-type element of the link is scanned, and the loop stops at the first
            // bounding box that holds the point within 1e-3 internal units. Elements without a box
            // are skipped, and the cost grows with the size of the link.
            foreach (Element elem in new FilteredElementCollector(Document).WhereElementIsNotElementType())
            {
                BoundingBoxXYZ box = elem.get_BoundingBox(null);
                if (box != null && new Outline(box.Min, box.Max).Contains(p, 1e-3))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
