/*
 * Turns a picked set of end-to-end model lines into a grouped tunnel center line.
 * DefineTunnelCenterLine picks ModelCurves through LineFilter and uses JustLineContinuous to check
 * that they form one chain. ConvertCenterLine then gives the lines a red line style in its own
 * transaction, and a second transaction groups the lines and names the group type after the group
 * id. Only OperationCanceledException is caught; other exceptions leave the method.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Belrovik.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVik.Command
{
    class DefineTunnelCenterLineOperate
    {
        Selection selection = null;
        Document document = null;
        List<Element> selectedElems = null;

        public DefineTunnelCenterLineOperate(UIApplication uIApplication)
        {
            selection = uIApplication.ActiveUIDocument.Selection;
            document = uIApplication.ActiveUIDocument.Document;
            selectedElems = selection.GetElementIds().Select(id => document.GetElement(id)).ToList();
        }

        /// <summary>
        /// 定义管廊中心线
        /// </summary>
        internal void DefineTunnelCenterLine()
        {
            try
            {
                IList<Reference> selectedElements = selection.PickObjects(ObjectType.Element, new LineFilter(), "请选取管廊中心线：");
                selectedElems = selectedElements.Select(r => document.GetElement(r)).ToList();

                // An empty pick returns before any transaction is opened.
                if (selectedElems.Count == 0)
                    return;

                if(!JustLineContinuous())
                {
                    WelviVio.Controls.HYMessageBox.Information("请选择连续的线段！");
                    // When the lines are not continuous, the pick is discarded and nothing in the
                    // document changes.
                    selectedElems.Clear();
                    return;
                }

                // Restyling and grouping are separate transactions, so they form two undo steps.
                ConvertCenterLine();
                // 利用Trans存储数据
                using (Transaction trans = new Transaction(document, "定义管廊中心线"))
                {
                    trans.Start();

                    //创建组
                    var group = document.Create.NewGroup(selectedElems.Select(e => e.Id).ToList());
                    // The group id makes each type name unique; for example, id 12345 gives
                    // "管廊中心线-12345".
                    group.GroupType.Name = string.Format("管廊中心线-{0}", group.Id.IntegerValue);

                    trans.Commit();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }


        }

        /// <summary>
        /// 修改线型
        /// </summary>
        private void ConvertCenterLine()
        {
            using (Transaction trans = new Transaction(document, "修改线型"))
            {
                trans.Start();
                // The style is created as red with the default weight of 5 if it does not exist
                // yet.
                GraphicsStyle lineStyle = GetLineStyle("管廊中心线",new Color(255,0,0));

                foreach (Element element in selectedElems)
                {
                    // Every picked element passed LineFilter, so each one is a ModelCurve.
                    var line = element as ModelCurve;
                    line.LineStyle = lineStyle;
                }
                trans.Commit();
            }
        }

        //! 获取一根现有的线样式-自定义线型
        GraphicsStyle GetLineStyle(string strLineTypeName, Color color, int iLineWeight = 5)
        {
            Category category = document.Settings.Categories[BuiltInCategory.OST_Lines];
            if (null == category)
            {
                return null;
            }
            // The subcategory is created only on first use, in a subtransaction inside the
            // caller's open transaction. If creation fails, the subtransaction is rolled back and
            // null is returned.
            if (!category.SubCategories.Contains(strLineTypeName))
            {
                SubTransaction subTrans = new SubTransaction(document);
                try
                {
                    subTrans.Start();
                    Category subCat = document.Settings.Categories.NewSubcategory(category, strLineTypeName);
                    subCat.LineColor = color;
                    subCat.SetLineWeight(iLineWeight, GraphicsStyleType.Projection);
                    subTrans.Commit();
                }
                catch (Exception)
                {
                    if (null != subTrans && subTrans.HasStarted() && !subTrans.HasEnded())
                    {
                        subTrans.RollBack();
                    }
                    return null;
                }
            }
            // All graphics styles are scanned, and the first whose name equals the requested name
            // is returned. If none matches, the result is null.
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.OfClass(typeof(GraphicsStyle));
            foreach (Element e in collector)
            {
                GraphicsStyle gs = e as GraphicsStyle;
                if (null == gs)
                {
                    continue;
                }
                if (gs.Name.CompareTo(strLineTypeName) == 0)
                {
                    return gs;
                }
            }
            return null;
        }

        #region 探测连续性

        /// <summary>
        /// 判断线条是否连续
        /// 1.先找起点
        /// 2.再找连接的点
        /// 3.依次搜索
        /// </summary>
        /// <returns></returns>
        private bool JustLineContinuous()
        {
            // The first picked line seeds a chain that grows at both ends, at most one line per
            // end per round. The loop stops when neither end touches a remaining line.
            var line = selectedElems.First() as ModelCurve;
            List<Element> otherElements = new List<Element>();
            otherElements.AddRange(selectedElems);
            otherElements.Remove(line);
            
            List<Element> contineLines = new List<Element>() { line};
            XYZ firstPoint = line.GeometryCurve.GetEndPoint(0);
            XYZ secondPoint = line.GeometryCurve.GetEndPoint(1);

            bool firstComplete = false;
            bool secondComplete = false;

            while (!firstComplete || !secondComplete)
            {
                if (!firstComplete)
                {
                    var element = FindNearElement(firstPoint, otherElements, out XYZ otherPoint);
                    if (element == null)
                    {
                        firstComplete = true;
                    }else
                    {
                        firstPoint = otherPoint;
                        contineLines.Insert(0, element);
                        otherElements.Remove(element);
                    }
                    
                }

                if (!secondComplete)
                {
                    var element = FindNearElement(secondPoint, otherElements, out XYZ otherPoint);
                    if(element == null)
                    {
                        secondComplete = true;
                    }else
                    {
                        secondPoint = otherPoint;
                        contineLines.Add(element);
                        otherElements.Remove(element);
                    }              
                }                
            }

            // Both checks hold exactly when every picked line joined the chain. Example: A (0→1),
            // B (1→2) and C (5→6) give the chain A, B, and C is left over, so the result is false.
            // A branch fails the same way, because a shared point can pass to only one line.
            return otherElements.Count == 0 || contineLines.Count == selectedElems.Count;
        }

        /// <summary>
        /// Returns the first line with either end within 0.001 (Revit internal feet) of the point,
        /// and gives out that line's opposite end so the chain can continue from there.
        /// </summary>
        private Element FindNearElement(XYZ point, List<Element> elements, out XYZ otherPoint)
        {
            foreach(var element in elements)
            {
                var line = element as ModelCurve;
                XYZ startPoint = line.GeometryCurve.GetEndPoint(0);
                XYZ endPoint = line.GeometryCurve.GetEndPoint(1);

                if (startPoint.IsAlmostEqualTo(point, 0.001))
                {
                    otherPoint = endPoint;
                    return line;
                }
                else if (endPoint.IsAlmostEqualTo(point, 0.001))
                {
                    otherPoint = startPoint;
                    return line;
                }
            }

            otherPoint = null;
            return null;
             
        }

        #endregion
    }

    class LineFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Only model curves can be picked.
            return (elem is ModelCurve);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false blocks sub-element references such as edges or faces.
            return false;
        }
    }
}
