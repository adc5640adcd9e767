/*
 * Builds Revit element queries for one document: collectors scoped to a view or to the whole
 * model, narrowed by category or class, plus lookups by parameter value, by intersection and by
 * set difference. Most instance methods start from the shared document field and hand back a live
 * FilteredElementCollector, so callers can chain more filters onto it. GetFilterByCondition is the
 * hub: it picks a view-scoped or model-wide starting set, then translates text labels into
 * categories through GetBuiltInCategorySet. The two parameter-value searches reuse it with no
 * labels, and the static intersection helpers take their documents as arguments.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    public class HYSystemElementFilter
    {
        /// <summary>
        /// Document queried by every instance method; it is assigned only by the constructor, while
        /// the static methods ignore it and use their own document argument.
        /// </summary>
        private Document doc = null;

        public HYSystemElementFilter(Document document)
        {
            doc = document;
        }

        /// <summary>
        /// get the active view element set
        /// </summary>
        public FilteredElementCollector GetActiveViewElemSet()
        {
            // Passing a view id limits the collector to elements visible in the document's current
            // active view rather than the whole model.
            FilteredElementCollector fec = new FilteredElementCollector(doc, doc.ActiveView.Id);
            return fec;
        }

        /// <summary>
        /// 获取指定视图下图元族
        /// </summary>
        public FilteredElementCollector GetActiveViewElemSet(View view)
        {
            // Same as the parameterless overload, but scoped to the given view, so callers can
            // query a view that is not active.
            FilteredElementCollector fec = new FilteredElementCollector(doc, view.Id);
            return fec;
        }

        public FilteredElementCollector GetAllElementSet() 
        {
            // These two class filters are added last to the OR list, so any FamilyInstance or
            // HostObject passes regardless of its category.
            ElementClassFilter ecfFami = new ElementClassFilter(typeof(FamilyInstance));
            ElementClassFilter ecfSys = new ElementClassFilter(typeof(HostObject));

            IList<ElementFilter> listFilter = new List<ElementFilter>();
            
            // The same variable is reused for each new filter; every filter is added to the list
            // before the variable is reassigned, so reuse loses nothing.
            ElementCategoryFilter ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_Stairs);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_StairsRailing);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_Ramps);
            listFilter.Add(ecfSan);
            // Some categories are given as raw enum values cast to BuiltInCategory instead of
            // named members; they are matched like the named ones.
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2000066));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2000831));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_ShaftOpening);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_Lines);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_Rooms);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2000480));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2003600));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2000485));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_GenericModel);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2001352));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_IOSModelGroups);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter((BuiltInCategory)(-2000181));
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_CableTray);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_PipeCurves);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_PipeFitting);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_PipeAccessory);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_DuctCurves);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_DuctFitting);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_DuctAccessory);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_ElectricalFixtures);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_LightingFixtures);
            listFilter.Add(ecfSan);
            ecfSan = new ElementCategoryFilter(BuiltInCategory.OST_ElectricalEquipment);
            listFilter.Add(ecfSan);
            listFilter.Add(ecfFami);
            listFilter.Add(ecfSys);

            // An element passes if it matches any one of the 25 category filters or either class
            // filter, 27 filters in all.
            LogicalOrFilter logicOrFilter = new LogicalOrFilter(listFilter);

            FilteredElementCollector fec = new FilteredElementCollector(doc);
            // WherePasses applies the filter to this collector itself, which is then returned with
            // the filter already applied.
            fec.WherePasses(logicOrFilter);

            return fec;
        }

        public IList<Element> GetSpecElementSet(BuiltInCategory bICategory)
        {
            // Scoped to the active view like GetActiveViewElemSet, but materialized into a list
            // through LINQ, so later model changes are not reflected in the result.
            FilteredElementCollector fec = new FilteredElementCollector(doc, doc.ActiveView.Id);
            return fec.OfCategory(bICategory).ToList();
        }

        public FilteredElementCollector GetElementsByBICategory(BuiltInCategory bICategory)
        {
            // Model-wide, unlike GetSpecElementSet, and returned as a collector so callers can add
            // further filters.
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfCategory(bICategory);
            return fec;
        }

        /// <summary>
        /// Maps display labels to categories; labels not in the switch are skipped silently, and
        /// repeated labels add the same category again.
        /// </summary>
        private IList<BuiltInCategory> GetBuiltInCategorySet(IList<string> listStr)
        {
            IList<BuiltInCategory> listBuiltInCty = new List<BuiltInCategory>();

            // Null or empty input yields an empty list, never null, so callers can test Count
            // directly.
            if (listStr == null || listStr.Count <= 0)
                return listBuiltInCty;

            foreach( var str in listStr )
            {
                switch(str)
                {
                    case "水管":
                        listBuiltInCty.Add( BuiltInCategory.OST_PipeCurves );
                        break;
                    case "水管管件":
                        listBuiltInCty.Add(BuiltInCategory.OST_PipeFitting);
                        break;
                    case "水管附件":
                        listBuiltInCty.Add(BuiltInCategory.OST_PipeAccessory);
                        break;
                    case "风管":
                        listBuiltInCty.Add(BuiltInCategory.OST_DuctCurves);
                        break;
                    case "风管管件":
                        listBuiltInCty.Add(BuiltInCategory.OST_DuctFitting);
                        break;
                    case "风管附件":
                        listBuiltInCty.Add(BuiltInCategory.OST_DuctAccessory);
                        break;
                    case "风口":
                        listBuiltInCty.Add(BuiltInCategory.OST_DuctTerminal);
                        break;
                    case "卫生设备":
                        listBuiltInCty.Add(BuiltInCategory.OST_PlumbingFixtures);
                        break;
                    case "机械设备":
                        listBuiltInCty.Add(BuiltInCategory.OST_MechanicalEquipment);
                        break;
                    case "喷头":
                        listBuiltInCty.Add(BuiltInCategory.OST_Sprinklers);
                        break;
                    case "PipeSegments" :
                        // Adds whatever category UnifiedModified.GetPipeSegments returns, unless
                        // it returns INVALID, in which case nothing is added for this label.
                        if(UnifiedModified.GetPipeSegments() == BuiltInCategory.INVALID)
                        {
                            break;
                        }
                        listBuiltInCty.Add(UnifiedModified.GetPipeSegments());
                        break;
                    case "PipeSchedules":
                        listBuiltInCty.Add(BuiltInCategory.OST_PipeSchedules);
                        break;
                    case "材料":
                        listBuiltInCty.Add(BuiltInCategory.OST_Materials);
                        break;
                }

            }

            return listBuiltInCty;
        }

        /// <summary>
        /// The visible flag chooses the starting set: true gives a view-scoped collector, false
        /// gives the model-wide GetAllElementSet; the recognized labels then narrow it further.
        /// </summary>
        public FilteredElementCollector GetFilterByCondition(IList<string> listStr, bool visible, View view)
        {
            FilteredElementCollector fec = null;

            if (visible)
            {
                // A null view falls back to the document's active view.
                if (view != null)
                    fec = GetActiveViewElemSet(view);
                else
                    fec = GetActiveViewElemSet();
            }
            else
            {
                fec = GetAllElementSet();
            }

            // With no labels, the starting set is returned unfiltered; the parameter-value
            // searches rely on this by passing null.
            if (listStr == null || listStr.Count <= 0 )
                return fec;

            IList<BuiltInCategory> listBultIm = GetBuiltInCategorySet(listStr);

            // If no label was recognized, the unfiltered set is returned, so the OR filter is only
            // built from at least one category filter.
            if(listBultIm.Count <= 0)
            {
                return fec;
            }

            IList<ElementFilter> listFilter = new List<ElementFilter>();

            // Example: labels "风管" and "喷头" give OST_DuctCurves and OST_Sprinklers, so only duct
            // curves and sprinklers pass.
            foreach( var item in listBultIm)
            {
                ElementCategoryFilter ecf = new ElementCategoryFilter(item);
                listFilter.Add(ecf);
            }

            LogicalOrFilter lof = new LogicalOrFilter(listFilter);

            // On the model-wide path, this filter is combined with the one from GetAllElementSet,
            // so an element must pass both.
            return fec.WherePasses(lof);
        }

        public ElementSet GetElemSetByParamValue(BuiltInParameter biParam, string paramValue)
        {
            ElementSet elemSet = doc.Application.Create.NewElementSet();
            // Null labels and visible false make this the unfiltered model-wide set from
            // GetAllElementSet, not every element in the document.
            FilteredElementCollector fec = GetFilterByCondition(null, false, null);

            FilteredElementIterator feItr = fec.GetElementIterator();
            // Reset positions the iterator before the first element, so the first MoveNext returns
            // the first match.
            feItr.Reset();
            while(feItr.MoveNext())
            {
                Element elem = feItr.Current;
                if (elem == null)
                    continue;
                Parameter param = elem.get_Parameter( biParam );
                if (param == null)
                    continue;
                // Compares with string equality on AsString; an element is kept only when the
                // parameter's string value equals paramValue exactly.
                if (param.AsString() != paramValue)
                    continue;
                elemSet.Insert(elem);
            }
            return elemSet;
        }

        /// <summary>
        /// Same search as the overload above, but finds the parameter by name through GetParameter
        /// instead of by built-in id.
        /// </summary>
        public ElementSet GetElemSetByParamValue(string paramName, string paramValue)
        {
            ElementSet elemSet = doc.Application.Create.NewElementSet();
            FilteredElementCollector fec = GetFilterByCondition(null, false, null);

            FilteredElementIterator feItr = fec.GetElementIterator();
            feItr.Reset();
            while (feItr.MoveNext())
            {
                Element elem = feItr.Current;
                if (elem == null)
                    continue;
                Parameter param = elem.GetParameter(paramName);
                if (param == null)
                    continue;
                // Exact string equality, as in the other overload; elements without a parameter of
                // that name were already skipped.
                if (param.AsString() != paramValue)
                    continue;
                elemSet.Insert(elem);
            }

            return elemSet;
        }

        public IList<PipeType> GetPipeTypes()
        {
            IList<PipeType> listPipeType = new List<PipeType>();
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            // Keeps only PipeType elements; the cast below skips any item that is not a PipeType.
            fec.OfClass(typeof(PipeType));
            IEnumerator<Element> itr = fec.GetEnumerator();
            itr.Reset();

            while (itr.MoveNext())
            {
                PipeType pipeType = itr.Current as PipeType;
                if (pipeType == null)
                    continue;
                listPipeType.Add(pipeType);
            }


            return listPipeType;
        }

        public IList<Element> GetAllDuctFitting()
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            // The class filter and the category filter both apply, so only family instances in the
            // duct fitting category are returned.
            fec.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_DuctFitting);

            return fec.ToElements();
        }

        /// <summary>
        /// Returns the first element of listElem2 whose Id is absent from listElem1, or null if all
        /// are present; e.g. ids {10,11} and {10,11,12} give element 12.
        /// </summary>
        public Element GetNewDuctFitting(IList<Element> listElem1, IList<Element> listElem2)
        {
            Element newElem = null;
            foreach( var itemElem2 in listElem2)
            {
                bool hasOldElem = false;
                foreach(var itemElem1 in listElem1)
                {
                    // Matches by element Id rather than by reference, so lists gathered by
                    // separate queries compare correctly; the cost grows with the product of the
                    // two list sizes.
                    if(itemElem1.Id == itemElem2.Id)
                    {
                        hasOldElem = true;
                        break;
                    }
                }
                if (hasOldElem)
                    continue;
                else
                {
                    newElem = itemElem2;
                    break;
                }

            }

            return newElem;
        }

        /// <summary>
        /// Gathers elements of the given category that intersect elem, first in doc and then in
        /// each document GetLinkDocuments yields, concatenated in that order.
        /// </summary>
        public static List<Element> GetIntersectElementSet(Document doc, Element elem, BuiltInCategory builtInCategory)
        {
            List<Element> listEle = new List<Element>();

            List<Element> listTemp = GetIntersectElementsOnActiveDoc(doc, elem, builtInCategory);
            if (listTemp != null && listTemp.Count > 0)
            {
                listEle.AddRange(listTemp);
            }

            // A null result from GetLinkDocuments is skipped, so only the results from doc are
            // returned.
            IEnumerable<Document> docs = doc.GetLinkDocuments();
            if(docs != null)
            {
                foreach (var item in docs)
                {
                    if (item == null)
                        continue;
                    // Null documents and empty results are skipped; the same elem is used as the
                    // intersection target for every document.
                    List<Element> listTemp1 = GetIntersectElementsOnActiveDoc(item, elem, builtInCategory);
                    if (listTemp1 == null || listTemp1.Count < 1)
                        continue;
                    listEle.AddRange(listTemp1);
                }
            }
            return listEle;
        }

        private static List<Element> GetIntersectElementsOnActiveDoc(Document doc, Element elem, BuiltInCategory builtInCategory)
        {
            List<Element> listElem = new List<Element>();
            // A null document gives an empty list instead of an exception, so the caller's
            // AddRange never receives null.
            if (doc == null)
                return listElem;

            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfCategory(builtInCategory);
            // Keeps only elements whose geometry intersects elem, within the category set on the
            // line above.
            ElementIntersectsElementFilter eief = new ElementIntersectsElementFilter(elem);
            fec.WherePasses(eief);
            listElem = fec.ToList();
            return listElem;
        }
    }
}
