/*
 * Helpers for selecting pipes and plumbing items in a plan view. The first SelectionCheck keeps
 * preselected elements of the piping or equipment category from SelectionTypePara, clears the
 * selection, and asks for a crossing box only for the kinds not yet preselected. GetAllElement
 * turns that box, plus a height band from GetViewRange2, into an Outline and gathers intersecting
 * elements from the host and each linked document; SelectionCheck then filters them by type and
 * category. The second SelectionCheck follows the same preselection rule but uses PickObjects with
 * the stored filters. GetViewRange and GetRealViewRange derive a height band from the plan's view
 * range settings instead.
 */
using WelviVio.Controls;
using Assist;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    /// <summary>
    /// All members are static, and the class keeps no state between calls.
    /// </summary>
    public class RevitAPIUIOperate
    {
        /// <summary>
        /// 选择检查
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sel"></param>
        /// <param name="selectionTypePara"></param>
        /// <returns></returns>
        public static List<Element> SelectionCheck(Document doc, Selection sel, SelectionTypePara selectionTypePara, bool beConnFixtures)
        {
            List<Element> selelementList = new List<Element>();
            List<Element> preSelelementList = new List<Element>();
            List<Element> selElementsList = new List<Element>();
            List<Element> elementList = new List<Element>();
            // Preselected ids are resolved to elements here because the selection is cleared
            // further down, before prompting.
            if (sel.GetElementIds().Any())
            {
                foreach (ElementId item in sel.GetElementIds())
                {
                    preSelelementList.Add(doc.GetElementById(item));
                }
            }
            bool notSelectPiping = true;
            bool notSelectEquipment = true;
            foreach (Element item in preSelelementList)
            {
                // Categories are compared by casting the BuiltInCategory to int and matching it
                // against the element's category id.
                if ((int)selectionTypePara.PipingCategory == item.Category.Id.IntegerValue)
                {
                    selElementsList.Add(item);
                    notSelectPiping = false;
                } else if ((int)selectionTypePara.EquipmentCategory == item.Category.Id.IntegerValue)
                {
                    selElementsList.Add(item);
                    notSelectEquipment = false;
                }
            }
            // The preselected elements are already held in selElementsList, so the selection can
            // be emptied before the user drags the box.
            RevitVersionFuncs.ClearSelection(sel);
            PickedBox pickedBox = null;
            // Which prompt runs depends on the preselection. Nothing matching gives a box for both
            // kinds, only equipment gives a box for pipes, and only pipes gives a box for
            // equipment. With both kinds preselected there is no prompt, and the preselection is
            // returned.
            if (notSelectPiping && notSelectEquipment)
            {
                pickedBox =  sel.PickBox(PickBoxStyle.Crossing, selectionTypePara.PipingAndEquipmentTip);
                elementList = GetAllElement(doc, pickedBox, beConnFixtures);
                // Null means the active view is not a plan view; GetAllElement has already shown
                // the message, so only the preselected elements are returned.
                if (elementList == null)
                {
                    return selElementsList;
                }
                foreach (Element item in elementList)
                {
                    if (item is Pipe)
                    {
                        // In this combined case, pipes for which BradaDor.isRiserPiping returns
                        // true are left out.
                        if (!BradaDor.isRiserPiping(item))
                        {
                            selElementsList.Add(item);
                        }
                    } else if (item is FamilyInstance)
                    {
                        FamilyInstance instance = item as FamilyInstance;
                        // The category id is cast back to BuiltInCategory so it can be compared
                        // with the enum values below.
                        BuiltInCategory builtIn = (BuiltInCategory)item.Category.Id.IntegerValue;
                        //给排水族类别为-2001160（卫浴设备）的选取
                        if (builtIn == BuiltInCategory.OST_PlumbingFixtures)
                        {
                            //给排水族类别为-2001160设备的ConnectorManager属性不为null
                            if (instance.MEPModel.ConnectorManager != null)
                            {
                                selElementsList.Add(item);
                            }
                        }
                        //找到族名称有地漏或清扫口的管道附件
                        if (builtIn == BuiltInCategory.OST_PipeAccessory)
                        {
                            // Pipe accessories count only when their family name contains either
                            // of these two strings; all other accessories are dropped.
                            if (instance.Symbol.Family.Name.Contains("地漏") 
                                || instance.Symbol.Family.Name.Contains("清扫口"))
                            {
                                selElementsList.Add(item);
                            }
                        }
                    }
                }
            } else if (notSelectPiping)
            {
                pickedBox = sel.PickBox(PickBoxStyle.Crossing, selectionTypePara.PipingTip);
                elementList = GetAllElement(doc, pickedBox, beConnFixtures);
                if (elementList == null)
                {
                    return selElementsList;
                }
                foreach (Element item in elementList)
                {
                    // Unlike the combined case, every pipe in the box is kept here, with no riser
                    // check.
                    if (item is Pipe)
                    {
                        selElementsList.Add(item);
                    }
                }
            } else if (notSelectEquipment)
            {
                pickedBox = sel.PickBox(PickBoxStyle.Crossing, selectionTypePara.EquipmentTip);
                elementList = GetAllElement(doc, pickedBox, beConnFixtures);
                if (elementList == null)
                {
                    return selElementsList;
                }
                foreach (Element item in elementList)
                {
                    if (item is FamilyInstance)
                    {
                        FamilyInstance instance = item as FamilyInstance;
                        BuiltInCategory builtIn = (BuiltInCategory)item.Category.Id.IntegerValue;
                        // Plumbing fixtures are added here without the ConnectorManager check used
                        // in the combined case.
                        if (builtIn == BuiltInCategory.OST_PlumbingFixtures)
                        {
                            selElementsList.Add(item);
                        }
                        if (builtIn == BuiltInCategory.OST_PipeAccessory)
                        {
                            if (instance.Symbol.Family.Name.Contains("地漏") 
                                || instance.Symbol.Family.Name.Contains("清扫口"))
                            {
                                selElementsList.Add(item);
                            }
                        }
                    }
                }
            }
            // Preselected elements come first in the list, followed by the ones found in the box
            // during this call.
            return selElementsList;
        }

        /// <summary>
        /// pickbox方法获取当前文档和链接的无模型构件元素
        /// </summary>
        public static List<Element> GetAllElement(Document doc, PickedBox pickedBox, bool beConnFixtures = false)
        {
            List<Element> elementList = new List<Element>();
            // A null box yields an empty list, whereas a null return from this method signals a
            // non-plan active view.
            if (pickedBox == null)
            {
                return elementList;
            }
            List<LinkedDocument> linkDocuments = RevitUtility.GetLinkedDocuments(doc);
            // beConnFixtures is passed through so that GetViewRange2 can lower the bottom of the
            // height band.
            double[] viewRange = GetViewRange2(doc.ActiveView, beConnFixtures);
            if (viewRange == null)
            {
                HYMessageBox.Information("操作视图必须为平面视图！");
                return null;
            }
            // Example: box corners (10,2) and (4,8) with band [0,10] give an outline from (4,2,0)
            // to (10,8,10).
            Outline outline = CreatOutLine(viewRange, pickedBox.Max, pickedBox.Min);
            BoundingBoxIntersectsFilter intersectsFilter = new BoundingBoxIntersectsFilter(outline);
            // Host elements keep pipes; linked documents go through the same box with pipes
            // removed.
            elementList = GetElementFormDoc(doc, intersectsFilter, true);
            // Without links, the host result is returned as it is.
            if (linkDocuments == null)
            {
                return elementList;
            }
            foreach (var linkDoc in linkDocuments)
            {
                if (linkDoc == null)
                {
                    continue;
                }
                // The picked box is taken into the link's own coordinates.
                var list = GetElementFormDoc(linkDoc.Document, new BoundingBoxIntersectsFilter(linkDoc.GetOutlineInDocument(outline.MinimumPoint, outline.MaximumPoint)), false);
                // Linked results are appended after the host ones; these elements come from
                // linkDoc.Document, not from doc.
                elementList.AddRange(list);

            }
            return elementList;
        }

        /// <summary>
        /// Collects every element of doc whose bounding box intersects the filter's outline. When
        /// isHavePipe is false, Pipe instances are removed from the result.
        /// </summary>
        private static List<Element> GetElementFormDoc(Document doc, BoundingBoxIntersectsFilter filter, bool isHavePipe)
        {
            List<Element> returnElementList = new List<Element>();
            List<Element> elementList = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            elementList = collector.WherePasses(filter).ToElements().ToList();
            if (isHavePipe)
            {
                return elementList;
            }
            // A copy is filtered so that Remove does not change the list being iterated.
            returnElementList.AddRange(elementList);
            foreach (var item in elementList)
            {
                if (item is Pipe)
                {
                    returnElementList.Remove(item);
                }
            }
            return returnElementList;
        }

        /// <summary>
        /// 创建Outline对象
        /// </summary>
        /// <param name="viewRanges">当前视图范围</param>
        /// <param name="point1">筛选拾取框点1</param>
        /// <param name="point2">筛选拾取框点2</param>
        /// <returns></returns>
        public static Outline CreatOutLine(double[] viewRanges, XYZ point1, XYZ point2)
        {
            // viewRanges[0] and viewRanges[1] become the bottom and top z of the outline; the
            // picked points supply only x and y.
            Outline outline = null;
            XYZ[] pps = ReCombinPoints(point1, point2);
            XYZ xMin = new XYZ(pps[0].X, pps[0].Y, viewRanges[0]);
            XYZ xMax = new XYZ(pps[1].X, pps[1].Y, viewRanges[1]);
            outline = new Outline(xMin, xMax);
            return outline;
        }

        //- 重新组合拾取框上的点,成为X最小，Y最小，X最大，Y最大的组合
        private static XYZ[] ReCombinPoints(XYZ point1, XYZ point2)
        {
            // The corners can arrive in any order, so x and y are sorted separately: (3,9) and
            // (7,1) give (3,1,0) and (7,9,0). The z of 0 is discarded by CreatOutLine.
            XYZ[] results = new XYZ[2];
            double xMax = 0;
            double xMin = 0;
            double yMin = 0;
            double yMax = 0;
            if (point1.X > point2.X)
            {
                xMin = point2.X;
                xMax = point1.X;
            } else
            {
                xMax = point2.X;
                xMin = point1.X;
            }
            if (point1.Y > point2.Y)
            {
                yMin = point2.Y;
                yMax = point1.Y;
            } else
            {
                yMax = point2.Y;
                yMin = point1.Y;
            }
            results[0] = new XYZ(xMin, yMin, 0);
            results[1] = new XYZ(xMax, yMax, 0);
            return results;
        }

        /// <summary>
        /// 由当前标高和上一层标高得到视图高度范围
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static double[] GetViewRange2(View view, bool beConnFixtures = false)
        {
            // Any view other than a plan returns null, which GetAllElement reports to the user.
            if (!(view is ViewPlan))
            {
                return null;
            }
            Document doc = view.Document;
            double[] viewRange = new double[2];
            // The lower bound is the view level's value from the parameter named 立面; if the level
            // lacks that parameter, the bound stays 0.
            if (view.GenLevel.GetParameter("立面")!=null)
            {
                Parameter orginHeight = view.GenLevel.GetParameter("立面");
                viewRange[0] = orginHeight.AsDouble();//最低高度线高度
            }
            
            HYSystemElementFilter filter = new HYSystemElementFilter(doc);
            IList<Element> listLine = filter.GetElementsByBICategory(BuiltInCategory.OST_Levels).ToList();//获取全部标高线
            // A SortedSet keeps the level values ascending and drops duplicates, so levels at the
            // same height count once.
            SortedSet<double> sortedSet = new SortedSet<double>();
            foreach (Element item in listLine)
            {
                if (item is Level && item.GetParameter("立面")!=null)
                {
                    Parameter orginHeight = item.GetParameter("立面");
                    sortedSet.Add(orginHeight.AsDouble());   //排序
                }
            }
            //找出最高高度线
            bool count = false;
            // The loop marks the value equal to the lower bound and takes the next one, which is
            // the next higher level. Example: levels at 0, 10 and 20 with the view on 10 give an
            // upper bound of 20 − 0.0164 = 19.9836.
            foreach (double item in sortedSet)
            {
                if (count)
                {
                    viewRange[1] = item - 0.016404199475065617; //去除5mm避免单选到位于楼层上方的构件
                    break;
                }
                if (item == viewRange[0])
                {
                    count = true;
                }
            }

            // If the view's level is the highest, or its value was not found in the set, the upper
            // bound is still 0 or at most the lower bound. It is then set to the lower bound plus
            // a fixed height, so 20 becomes 29.8425.
            if (viewRange[1] <= viewRange[0])
            {
                viewRange[1] = viewRange[0] + 9.84251968503937;
            }

            //避免链接模型中的构件在xy方向已经超出视图范围，出现无法选取上的情况
            if (beConnFixtures)
            {
                // Example: [10, 19.9836] becomes [5.0787, 19.9836].
                viewRange[0] = viewRange[0] - 4.921259842519685;
            }
            return viewRange;
        }

        /// <summary>
        /// 转换为可用的
        /// </summary>
        /// <param name="view"></param>
        public static double[] GetViewRange(View view)
        {
            // Same plan-view check as GetViewRange2, but here the band comes from the view's
            // PlanViewRange settings.
            if (!(view is ViewPlan))
            {
                return null;
            }
            Document doc = view.Document;
            double[] viewRange = new double[2];
            ViewPlan viewPlan = view as ViewPlan;
            PlanViewRange planViewRange = viewPlan.GetViewRange();
            ElementId topId = planViewRange.GetLevelId(PlanViewPlane.TopClipPlane);
            // 30 is the offset added above the top level when the cut plane's level cannot be
            // read.
            double topClipPlane = 30;
            ElementId cutPlaneId = planViewRange.GetLevelId(PlanViewPlane.CutPlane);
            //选择的顶部裁剪拿到标高，裁剪上偏移
            if (cutPlaneId != null && doc.GetElementById(topId) != null)
            {
                // When the cut plane is tied to a level, the offset becomes that level's elevation
                // plus the cut offset.
                if (doc.GetElementById(cutPlaneId) is Level level)
                {
                    topClipPlane = level.Elevation + planViewRange.GetOffset(PlanViewPlane.CutPlane);
                }
            }

            //选择的顶部裁剪标高
            Level toplevel = doc.GetElementById(topId) as Level;
            double tarHeight = toplevel != null ? toplevel.Elevation : view.GenLevel.Elevation;
            // Example: with the top clip level at 10 and the cut level at 0 with offset 4,
            // topClipPlane is 4 and the upper bound is 14. With no top clip level and the view
            // level at 3, the upper bound is 3 + 30 = 33.
            viewRange[1] = tarHeight + topClipPlane;//最高高度线高度

            //选择底部裁剪标高
            ElementId botbLevelId = planViewRange.GetLevelId(PlanViewPlane.BottomClipPlane);
            // A bottom clip level id of zero or below means no level is set, and the lower bound
            // then equals tarHeight. Otherwise it is the bottom level's elevation plus its offset,
            // so 0 and −1 give −1.
            if (botbLevelId.IntegerValue <= 0)
            {
                viewRange[0] = tarHeight;
            } else
            {
                double bottomClipPlane = planViewRange.GetOffset(PlanViewPlane.BottomClipPlane);
                Level buttomLevel = doc.GetElementById(botbLevelId) as Level;
                double botHeight = buttomLevel.Elevation;
                viewRange[0] = botHeight + bottomClipPlane;
            }
            return viewRange;
        }

        /// <summary>
        /// 视图返回实际范围
        /// </summary>
        public static double[] GetRealViewRange(View view)
        {
            // Differs from GetViewRange in two ways. The upper bound is topClipPlane on its own,
            // not added to a level elevation. Missing clip levels give very large open bounds
            // instead of level heights.
            if (!(view is ViewPlan))
            {
                return null;
            }
            Document doc = view.Document;
            double[] viewRange = new double[2];
            ViewPlan viewPlan = view as ViewPlan;
            PlanViewRange planViewRange = viewPlan.GetViewRange();
            ElementId topId = planViewRange.GetLevelId(PlanViewPlane.TopClipPlane);
            double topClipPlane = 30;
            ElementId cutPlaneId = planViewRange.GetLevelId(PlanViewPlane.CutPlane);
            //选择的顶部裁剪拿到标高，裁剪上偏移
            if (cutPlaneId != null && doc.GetElementById(topId) != null)
            {
                if (doc.GetElementById(cutPlaneId) is Level level)
                {
                    topClipPlane = level.Elevation + planViewRange.GetOffset(PlanViewPlane.CutPlane);
                }
            }
            // Example: a cut level at 0 with offset 4 gives an upper bound of 4. A cut plane id of
            // zero or below then replaces it with 2147483647.0.
            viewRange[1] = topClipPlane;//最高高度线高度
            //- 表示未剪切
            if (cutPlaneId.IntegerValue <= 0)
            {
                //无穷大
                viewRange[1] = 2147483647.0;
            }
            //选择底部裁剪标高
            ElementId botbLevelId = planViewRange.GetLevelId(PlanViewPlane.BottomClipPlane);
            //- 表示未剪切
            if (botbLevelId.IntegerValue <= 0)
            {
                //无穷小
                viewRange[0] = -2147483647.0;
            } else
            {
                // With a bottom clip level set, the lower bound is that level's elevation plus the
                // bottom offset; with none, it is −2147483647.0.
                double bottomClipPlane = planViewRange.GetOffset(PlanViewPlane.BottomClipPlane);
                Level buttomLevel = doc.GetElementById(botbLevelId) as Level;
                double botHeight = buttomLevel.Elevation;
                viewRange[0] = botHeight + bottomClipPlane;
            }
            return viewRange;
        }

        /// <summary>
        /// 单个选择检查
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sel"></param>
        /// <param name="selectionTypePara"></param>
        /// <returns></returns>
        public static List<Element> SelectionCheck(Selection sel, SelectionTypePara selectionTypePara, Document doc)
        {
            List<Element> selelementList = new List<Element>();
            List<Element> preSelelementList = new List<Element>();
            List<Element> selElementsList = new List<Element>();
            // Same preselection pass as the box-based overload: elements of the piping or
            // equipment category are kept and mark which kinds are already chosen.
            if (sel.GetElementIds().Any())
            {
                foreach (ElementId item in sel.GetElementIds())
                {
                    preSelelementList.Add(doc.GetElementById(item));
                }
            }

            bool notSelectPiping = true;
            bool notSelectEquipment = true;
            foreach (Element item in preSelelementList)
            {
                if ((int)selectionTypePara.PipingCategory == item.Category.Id.IntegerValue)
                {
                    selElementsList.Add(item);
                    notSelectPiping = false;
                } else if ((int)selectionTypePara.EquipmentCategory == item.Category.Id.IntegerValue)
                {
                    selElementsList.Add(item);
                    notSelectEquipment = false;
                }
            }
            // The selection is cleared before PickObjects so the new pick starts empty.
            RevitVersionFuncs.ClearSelection(sel);
            if (notSelectPiping && notSelectEquipment)
            {
                // PickObjects lets the user choose several elements, limited by
                // PipingAndEquipmentFilter. Picked elements are added as they come, with no type
                // or category checks beyond the filter.
                IList<Reference> references = sel.PickObjects(ObjectType.Element, selectionTypePara.PipingAndEquipmentFilter, selectionTypePara.PipingAndEquipmentTip);//List<Reference>
                foreach (Reference refer in references)
                {
                    Element element = doc.GetElement(refer);
                    selElementsList.Add(element);
                }
            } else if (notSelectPiping)
            {
                IList<Reference> references = sel.PickObjects(ObjectType.Element, selectionTypePara.PipingFilter, selectionTypePara.PipingTip);//List<Reference>
                foreach (Reference refer in references)
                {
                    Element element = doc.GetElement(refer);
                    selElementsList.Add(element);
                }
            } else if (notSelectEquipment)
            {
                // When both kinds were preselected, none of the three branches runs and only the
                // preselected elements are returned.
                IList<Reference> references = sel.PickObjects(ObjectType.Element, selectionTypePara.EquipmentFilter, selectionTypePara.EquipmentTip);
                foreach (Reference refer in references)
                {
                    Element element = doc.GetElement(refer);
                    selElementsList.Add(element);
                }
            }
            return selElementsList;
        }

    }
}
