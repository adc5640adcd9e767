/*
 * Document extension methods that work over an ElementSet. One deletes each element through
 * RevitDocumentExtension.DeleteElement and merges the ids reported for each deletion. The other
 * collects the elements' ids and creates an ElectricalSystem of the given type from them.
 */
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit.Electric
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;

    /// <summary>
    /// 文档扩展
    /// </summary>
    public static class RevitDocumentEx
    {
        /// <summary>
        /// 删除族实例
        /// </summary>
        /// <param name="revitDocument"></param>
        /// <param name="elemSet"></param>
        /// <returns>被删构件集合</returns>
        public static ICollection<ElementId> DeleteElement(this Document revitDocument, ElementSet elemSet)
        {
            // The ids are merged in iteration order, and duplicates are not filtered out. An empty
            // set returns an empty list rather than null.
            ICollection<ElementId> elemCol = new List<ElementId>();

            foreach (Element elem in elemSet)
            {
                ICollection<ElementId> eleCol = new List<ElementId>();

                // Each element is deleted separately, so the returned ids are the union of what
                // every single deletion reports.
                eleCol = RevitDocumentExtension.DeleteElement(revitDocument, elem);

                foreach (var curEleId in eleCol)
                {
                    elemCol.Add(curEleId);
                }
            }

            return elemCol;
        }

        /// <summary>
        /// 创建电气系统
        /// </summary>
        /// <param name="revitDocument"></param>
        /// <param name="elemSet"></param>
        /// <param name="elecSysType"></param>
        /// <returns></returns>
        public static ElectricalSystem CreateHyElectricalSystem(this Document revitDocument, ElementSet elemSet, ElectricalSystemType elecSysType)
        {
            ElectricalSystem elecSys = null;

            ICollection<ElementId> elements = new List<ElementId>();

            foreach (Element elem in elemSet)
            {
                elements.Add(elem.Id);
            }

            // The ids follow ElementSet iteration order. ToList turns the ICollection into the
            // list form that ElectricalSystem.Create takes.
            elecSys = ElectricalSystem.Create(revitDocument, elements.ToList(), elecSysType);

            return elecSys;
        }
    }
}
