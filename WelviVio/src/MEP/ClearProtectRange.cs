/*
 * Deletes protection-range data that an earlier step attached to elements in a Revit document. The
 * filtering constructor gathers non-type elements matching the supplied filters and calls
 * DeleteTags on each element. DeleteTags reads an '@'-separated id list from the element's
 * extensible-storage entity and deletes those elements. DeletOldDetailCurve separately removes the
 * curve elements whose ids are listed, comma-separated, in the element's "Hy_<category>保护范围"
 * parameter, then blanks that parameter; it opens sub-transactions, so the caller must already
 * hold an open Transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.MEP
{
    public class ClearProtectRange
    {
        public ClearProtectRange()
        {

        }
        /// <summary>
        /// 只作用在消防和暖通相关的部分
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elementFilterList"></param>
        /// <param name="rangeCheckApplicatScenarios"></param>
        public ClearProtectRange(Document doc, List<ElementFilter> elementFilterList, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            // One collector serves whichever branch below runs, so only one WherePasses chain is
            // built on it.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            ICollection<Element> eleList = null;
            // The branch depends on the scenario: HyGPS uses every supplied filter, while HyDQ
            // uses only the first.
            if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS)
            {
                // A single filter is applied directly, and two filters are OR-combined, so an
                // element matching either category is collected.
                if (elementFilterList.Count == 1)
                {
                    ElementCategoryFilter efSp = elementFilterList.ElementAt(0) as ElementCategoryFilter;
                    eleList = collector.WherePasses(efSp).WhereElementIsNotElementType().ToElements();
                }
                else if (elementFilterList.Count == 2)
                {
                    ElementCategoryFilter efSp = elementFilterList.ElementAt(0) as ElementCategoryFilter;
                    ElementCategoryFilter efEq = elementFilterList.ElementAt(1) as ElementCategoryFilter;
                    LogicalOrFilter loFilter = new LogicalOrFilter(efSp, efEq);
                    eleList = collector.WherePasses(loFilter).WhereElementIsNotElementType().ToElements();
                }
                else
                {
                    // With three or more filters, the whole list is OR-combined in one
                    // LogicalOrFilter.
                    LogicalOrFilter loFilter = new LogicalOrFilter(elementFilterList);
                    eleList = collector.WherePasses(loFilter).WhereElementIsNotElementType().ToElements();
                }
            }
            else if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyDQ)
            {
                // Any filters after the first are ignored in this scenario.
                ElementCategoryFilter efSp = elementFilterList.ElementAt(0) as ElementCategoryFilter;         
                eleList = collector.WherePasses(efSp).WhereElementIsNotElementType().ToElements();
            }

            //删除符合条件的保护范围元素(多个)
            foreach (Element element in eleList)
            {
                // Each collected element is handed to DeleteTags, which removes the tag elements
                // recorded on it.
                Element ele = element as Element;
                //删除Element下的参数和其标记以及保护范围图形
                DeleteTags(doc,ele);
            }
        }
        /// <summary>
        /// 删除具体互控对象或者设备下绘制的保护范围
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem">对象或者具体设备</param>
        public void DeletOldDetailCurve(Document doc, Element elem)
        {
            //获取具体对象的保护范围
            Parameter parameter = GetParameterByName(elem, "Hy_" + elem.Category.Name + "保护范围");
            // Nothing is deleted or reset when the parameter is missing or has never been set.
            if (parameter != null && parameter.HasValue)
            {
                // The stored value holds comma-separated ids. For example, "101,202," splits into
                // "101" and "202", because empty entries are dropped.
                char[] spitChar = { ',' };
                //截取参数字符串
                string[] str = parameter.AsString().Split(spitChar, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in str)
                {
                    //在元素集中删除对应具体设备下对应的字符串集元素
                    ICollection<ElementId> testIdColl = new FilteredElementCollector(doc).OfClass(typeof(CurveElement)).ToElementIds();
                    foreach (ElementId eleId in testIdColl)
                    {
                        // ElementId.ToString yields the integer value, so "101" matches the
                        // element whose id is 101.
                        if (eleId.ToString().Equals(item))
                        {
                            // A SubTransaction can only start inside an already open Transaction.
                            using (SubTransaction subTrans = new SubTransaction(doc))
                            {
                                subTrans.Start();
                                doc.Delete(eleId);
                                subTrans.Commit();
                            }
                            // Ids are unique, so the search stops at the first match.
                            break;
                        }
                    }
                }
                //删除之后将组织得到数据清空
                Parameter parameterRestSet = GetParameterByName(elem, "Hy_" + elem.Category.Name + "保护范围");
                // Clearing the list stops a later call from trying to delete the same ids again.
                parameterRestSet.Set("");
            }
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="strParamName"></param>
        /// <returns></returns>
        private Parameter GetParameterByName(Element elem, string strParamName)
        {
            Parameter para = null;
            // When several parameters share the name, only the first one is used. When there are
            // none, null is returned.
            IList<Parameter> listOfPara = elem.GetParameters(strParamName);
            if (listOfPara.Count != 0)
            {
                para = listOfPara.ElementAt(0);
            }

            return para;
        }
        /// <summary>
        /// 实现删除元素和标记
        /// </summary>
        /// <param name="ele"></param>
        public void DeleteTags(Document doc, Element element)
        {
            // The schema is found by this fixed GUID. If it is not registered in the current
            // session, there is nothing to read.
            Guid guid_field = new Guid("C0C7C53C-8A31-4562-88A0-293290913CA8");
            if (Schema.Lookup(guid_field) == null)
            {
                return;
            }
            // For an element from a linked document, the entity is read from the host document's
            // active view, not from the element itself.
            Entity entity = element.Document.IsLinked ?
                doc.ActiveView.GetEntity(Schema.Lookup(guid_field)) :
                element.GetEntity(Schema.Lookup(guid_field));
            if (entity.Schema == null)
            {
                return;
            }
            // The RecordTagElems field holds '@'-separated integer ids. For example, "512@768"
            // yields 512 and 768.
            string tagsStr = entity.Get<string>(Schema.Lookup(guid_field).GetField("RecordTagElems"));
            if (string.IsNullOrEmpty(tagsStr))
            {
                return;
            }
            char[] spitChar = { '@' };
            string[] str = tagsStr.Split(spitChar, StringSplitOptions.RemoveEmptyEntries);//截取参数字符串

            foreach (var item in str)
            {
                int _id;
                // Tokens that are not integers are skipped.
                if (int.TryParse(item, out _id))
                {
                    ElementId id = new ElementId(_id);
                    Element e = doc.GetElement(id);
                    // Ids that no longer resolve in doc are ignored, so elements that were already
                    // removed cause no error.
                    if (e != null)
                    {
                        //删除元素
                        doc.DeleteElement(e);
                    }
                }
            }
        }


    }
}
