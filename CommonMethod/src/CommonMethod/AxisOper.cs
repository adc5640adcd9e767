/*
 * Collects every Grid element of a Revit document, across all views, into a list through a
 * filtered element collector.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace CommonMethod
{
    public  class AxisOper
    {
        /// <summary>
        /// 获取文档中的轴网
        /// </summary>
        public static List<Grid> GetDocAxisGrid(Document doc)
        {
            List<Grid> arGrid = new List<Grid>();
            FilteredElementCollector CurrentView = new FilteredElementCollector(doc);
            IList<Element> CViews = CurrentView.OfClass(typeof(Grid)).ToElements();
            foreach (Element eleCur in CViews)
            {
                Grid curve = eleCur as Grid;
                // The collector already filters to Grid, so this only guards the cast; a document
                // without grids yields an empty list.
                if (null == curve)
                {
                    continue;
                }
                arGrid.Add(curve);
            }
            return arGrid;
        }
    }
}
