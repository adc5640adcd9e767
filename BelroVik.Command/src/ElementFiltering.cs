/*
 * Static lookup helpers over a Revit document. Each one builds a FilteredElementCollector, narrows
 * it by element class and sometimes by built-in category or a given id set, then returns the
 * matches or scans them for a family, type or symbol name. FindTypesInFamily and FindElementType
 * reuse the class-and-category overload and compare the family name read from the
 * ELEM_FAMILY_PARAM parameter. FindFamily and FindSpecialInstance compare names directly. Name
 * comparisons are exact and case-sensitive, and the single-result searches return the first match
 * in collector order, or null.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelroVik.Command
{
    public class ElementFiltering
    {
        /// <summary>
        /// Returns the elements that pass the class filter, with no category limit; the list is
        /// empty when none exist.
        /// </summary>
        public static IList<Element> FindSpecialElements(Document  doc,Type targetType)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(targetType);           
            IList<Element> eleList = collector.ToElements();
            return eleList;
        }

        /// <summary>
        /// Both filters apply, so an element must pass the class filter and also belong to the
        /// category.
        /// </summary>
        public static IList<Element> FindSpecialElements(Document doc, Type targetType, BuiltInCategory catagory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(targetType);
            collector?.OfCategory(catagory);
            IList<Element> eleList = collector.ToElements();
            return eleList;
        }

        /// <summary>
        /// T supplies the class filter, so the collected elements are all of type T and the Cast to
        /// T succeeds.
        /// </summary>
        public static List<T> FindSpecialElements<T>(Document doc, BuiltInCategory catagory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(T));
            collector?.OfCategory(catagory);
            return collector.ToElements().Cast<T>().ToList();
        }

        /// <summary>
        /// Searches only the ids in idCol and keeps FamilyInstance elements of the category whose
        /// type name equals symbolName exactly; for example, symbolName "A" keeps an instance of
        /// type "A" but not one of type "a".
        /// </summary>
        public static IList<Element> FindSpecialInstance(Document doc, ICollection<ElementId> idCol, BuiltInCategory catagory ,string symbolName)
        {
            IList<Element> resList = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc,idCol);
            collector.OfClass(typeof(FamilyInstance));
            collector?.OfCategory(catagory);
            foreach (var ins in collector.ToElements())
            {
                // The as-cast does not give null here because the class filter above admits only
                // FamilyInstance elements.
                if ((ins as FamilyInstance).Symbol.Name == symbolName)
                {
                    resList.Add(ins);
                }
            }
            return resList;
        }

        /// <summary>
        /// Keeps the elements of the class and category whose ELEM_FAMILY_PARAM string equals
        /// familyName, in collector order.
        /// </summary>
        public static IList<Element> FindTypesInFamily(Document doc, Type targetType,string familyName, BuiltInCategory catagory)
        {
            IList<Element> eleList = FindSpecialElements(doc, targetType,catagory);
            List<Element> typeInFamilyList = new List<Element>();
            foreach (Element ele in eleList)
            {
                if (ele.get_Parameter(BuiltInParameter.ELEM_FAMILY_PARAM).AsString().Equals(familyName))
                    typeInFamilyList.Add(ele);
            }
            return typeInFamilyList;
        }

        /// <summary>
        /// 查找元素类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetType"></param>
        /// <param name="familyName"></param>
        /// <param name="typeName"></param>
        /// <param name="catagory"></param>
        /// <returns></returns>
        public static Element FindElementType(Document doc, Type targetType, string familyName, string typeName, BuiltInCategory catagory)
        {
            // Scans in collector order and stops at the first element whose own name is typeName
            // and whose family-name parameter is familyName; returns null when no element matches
            // both. Because && short-circuits, the parameter is read only for elements whose name
            // already matches.
            IList<Element> eleList = FindSpecialElements(doc, targetType, catagory);
            Element typeEle = null;
            foreach (var ele in eleList)
            {
                if (ele.Name.Equals(typeName) && ele.get_Parameter(BuiltInParameter.ELEM_FAMILY_PARAM).AsString().Equals(familyName))
                {
                    typeEle = ele;
                    break;
                }                
            }
            return typeEle;
        }

        /// <summary>
        /// 根据名称查找族
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyName"></param>
        /// <returns></returns>
        public static Family FindFamily(Document doc, string familyName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            //过滤获得所有符合类Autodesk.Reivit.DB.Family 的元素
            collector.OfClass(typeof(Family));
            if (null != collector)
            {
                //返回过滤后的元素集
                IList<Element> elementList = collector.ToElements();
                // Returns the first Family whose name equals familyName. LoadFamilyHelper relies
                // on the null result to decide whether the file still has to be loaded.
                foreach (var ele in elementList)
                {
                    //此处过滤了一遍与该函数传入的族名称相同的族（若是更严格的函数，类型和参数也应过滤匹配）
                    if ((ele as Family).Name == familyName)
                    {
                        return ele as Family;
                    }
                }
            }
            return null;
        }
    }
}
