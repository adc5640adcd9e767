/*
 * Finds doors or windows on a room's or space's boundary, reads plan view range heights, manages
 * Lines subcategories and reads sanitary-fixture data from extensible storage. Opening searches
 * build bounding-box collectors from boundary elements or nearby walls. They keep an opening whose
 * location point lies within a width-based distance of any boundary curve, then de-duplicate by
 * Id. Sanitary data comes from the element itself, a same-family host instance, or the project
 * information under a per-family schema. Hot and cold points are then placed from the original
 * element's location through BasisZ and Rotate.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit相关的工具类
    /// </summary>
    public partial class BradaDor
    {
        /// <summary>
        /// 根据房间（空间）边界线UniqueId查找所属的墙（只能是内部墙）包括关联文件中的墙，然后由墙判断门窗是否位于房间边界线之上
        /// </summary>
        /// <param name="spaceOrRoom"></param>
        /// <param name="doorOrwindowBuiltInCategory"></param>
        /// <returns></returns>
        public static List<Element> GetDoorsOrWindowsInSpaceOrRoom(Element spaceOrRoom, BuiltInCategory doorOrwindowBuiltInCategory)
        {
            // Only rooms and spaces have boundary segments here; any other element returns null
            // rather than an empty list, so callers must check for null.
            if (spaceOrRoom is Room == false && spaceOrRoom is Space == false)
                return null;
            var resultElement = new List<Element>();
            var ee = new List<Element>();
            // Default boundary options are used; each inner list is one closed loop, so an island
            // inside the room adds a second loop whose elements are searched too.
            var segments = (spaceOrRoom as SpatialElement).GetBoundarySegments(new SpatialElementBoundaryOptions());
            var doc = spaceOrRoom.Document;
            foreach (var bs in segments)
            {
                // Each segment is resolved to an element through UnifiedModified; the list can
                // hold nulls, which are skipped below, and repeats of one element, which are
                // searched again.
                ee.AddRange(bs.Select(segment => UnifiedModified.GetBoundarySegmentElement(doc, segment)));
            }
            // The curves tested against opening locations come from GetSpaceOrRoomBoundaryCurve;
            // the segment elements above only decide where the collector looks.
            var boundaryCurve = GetSpaceOrRoomBoundaryCurve(spaceOrRoom);
            foreach (var e in ee)
            {
                if (e == null)
                    continue;
                // The element's box in the active view bounds the search, so only openings whose
                // boxes intersect it are tested against the curves.
                var eb = e.get_BoundingBox(spaceOrRoom.Document.ActiveView);
                var outLine = new Outline(eb.Min, eb.Max);
                var boundingBoxFilter = new BoundingBoxIntersectsFilter(outLine);
                var collector = new FilteredElementCollector(spaceOrRoom.Document);
                var eleCol = collector.OfCategory(doorOrwindowBuiltInCategory).WherePasses(boundingBoxFilter).ToElements();
                foreach (var item in eleCol)
                {
                    if (item.Location == null)
                        continue;
                    // The DOOR_WIDTH built-in parameter is read for both categories, in Revit
                    // internal feet.
                    var width = item.get_Parameter(BuiltInParameter.DOOR_WIDTH).AsDouble();
                    // Tolerance is the hypotenuse of the width and 300 mm (300 / 304.8 ft). For a
                    // 900 mm opening: sqrt(2.953² + 0.984²) ≈ 3.11 ft, about 949 mm.
                    var faAssmCenterToElFa = Math.Sqrt(width * width + Math.Pow(300 / 304.8, 2));
                    foreach (var b in boundaryCurve)
                    {
                        // The location is read as a point; the first curve within tolerance adds
                        // the opening and the remaining curves are not tested.
                        var hoDoorWindowLocationPoint = (item.Location as LocationPoint).Point;
                        var boundingCurve = new HYCurve(b);
                        // Distance is measured from the location point to the point
                        // HYCurve.GetProject returns for it on this boundary curve.
                        if (boundingCurve.GetProject(hoDoorWindowLocationPoint, false).DistanceTo(hoDoorWindowLocationPoint) < faAssmCenterToElFa)
                        {
                            resultElement.Add(item);
                            break;
                        }
                    }
                }
            }
            // An opening found from several boundary elements is added once per hit; grouping by
            // Id keeps the first of each.
            var result = resultElement.GroupBy(d => d.Id).Select(d => d.FirstOrDefault()).ToList();
            return result;
        }

        /// <summary>
        /// 根据房间获取房间边界墙上的门窗
        /// </summary>
        /// <param name="spaceOrRoom"></param>
        /// <param name="doorOrwindowBuiltInCategory"></param>
        /// <returns></returns>
        public static List<Element> GetSapceElements(Element spaceOrRoom, BuiltInCategory doorOrwindowBuiltInCategory)
        {
            // Unlike GetDoorsOrWindowsInSpaceOrRoom, the search here is driven by walls found near
            // each boundary curve's start point, including walls in linked documents.
            if (spaceOrRoom is Room == false && spaceOrRoom is Space == false)
                return null;
            var resultElement = new List<Element>();
            var ee = new List<Element>();
            var segments = (spaceOrRoom as SpatialElement).GetBoundarySegments(new SpatialElementBoundaryOptions());
            var doc = spaceOrRoom.Document;
            foreach (var bs in segments)
            {
                ee.AddRange(bs.Select(segment => UnifiedModified.GetBoundarySegmentElement(doc, segment)));
            }
            var boundaryCurve = GetSpaceOrRoomBoundaryCurve(spaceOrRoom);
            var newWalls = new List<Wall>();
            //打断线在边界线上的问题

            foreach (var b in boundaryCurve)
            {
                // A wall found near several curve ends is kept once, compared by its integer Id.
                var walls = GetBoundaryCurveWalls(b, spaceOrRoom.Document);
                foreach (var item in walls)
                {
                    if (!newWalls.Where(s => s.Id.IntegerValue == item.Id.IntegerValue).Any())
                    {
                        newWalls.Add(item);
                    }
                }
            }
            //同一条边界线
            List<Element> lstEle = new List<Element>();
            foreach (var wall in newWalls)
            {
                // An opening near a curve reached through two walls is found twice; results are
                // de-duplicated by Id below.
                lstEle.AddRange(GetDoorsOrWindowsInSpaceOrRoomByLink(wall, doorOrwindowBuiltInCategory, boundaryCurve));
            }
            return lstEle.GroupBy(d => d.Id).Select(d => d.FirstOrDefault()).ToList();
        }

        /// <summary>
        /// 根据墙获取房间内的门窗
        /// </summary>
        /// <param name="wall">墙</param>
        /// <param name="doorOrwindowBuiltInCategory"></param>
        /// <param name="curves">所有线</param>
        /// <returns></returns>
        private static List<Element> GetDoorsOrWindowsInSpaceOrRoomByLink(Wall wall, BuiltInCategory doorOrwindowBuiltInCategory, List<Curve> curves)
        {
            List<Element> lstWallEle = new List<Element>();
            // The collector runs in the wall's own document, so for a wall from a linked document
            // the openings are also taken from that linked document.
            var boundingBox = wall.get_BoundingBox(wall.Document.ActiveView);
            var outLine = new Outline(boundingBox.Min, boundingBox.Max);
            var boundingBoxFilter = new BoundingBoxIntersectsFilter(outLine);
            var collector = new FilteredElementCollector(wall.Document);
            var eleCol = collector.OfCategory(doorOrwindowBuiltInCategory).WherePasses(boundingBoxFilter).ToElements();
            foreach (var item in eleCol)
            {
                // Same tolerance as GetDoorsOrWindowsInSpaceOrRoom: the hypotenuse of the opening
                // width and 300 mm.
                var width = item.get_Parameter(BuiltInParameter.DOOR_WIDTH).AsDouble();
                var faAssmCenterToElFa = Math.Sqrt(width * width + Math.Pow(300 / 304.8, 2));
                foreach (var b in curves)
                {
                    // An opening is added at most once per wall, because the loop breaks at the
                    // first curve within tolerance.
                    var hoDoorWindowLocationPoint = (item.Location as LocationPoint).Point;
                    var boundingCurve = new HYCurve(b);
                    if (boundingCurve.GetProject(hoDoorWindowLocationPoint, false).DistanceTo(hoDoorWindowLocationPoint) < faAssmCenterToElFa)
                    {
                        lstWallEle.Add(item);
                        break;
                    }
                }
            }
            return lstWallEle;
        }

        /// <summary>
        /// 边界线曲线获取墙
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static List<Wall> GetBoundaryCurveWalls(Curve curve,Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // Only the start point is used: a cube of ±50 mm (about 0.164 ft) around it selects
            // walls whose boxes intersect it, so a wall touching the curve only away from that end
            // is not found through this curve.
            var sp = curve.GetEndPoint(0);
            var ep = curve.GetEndPoint(1);

            var lengthInFeet = NumbericTools.mmToFeet(50);
            var outLine = new Outline(new XYZ(sp.X - lengthInFeet, sp.Y - lengthInFeet, sp.Z - lengthInFeet), new XYZ(sp.X + lengthInFeet, sp.Y + lengthInFeet, sp.Z + lengthInFeet));
            var boundingBoxFilter = new BoundingBoxIntersectsFilter(outLine);

            List<Wall> result = collector.OfClass(typeof(Wall)).WherePasses(boundingBoxFilter).ToElements().Cast<Wall>().ToList();

            // The same outline, in host coordinates, is applied to each linked document, and those
            // walls are appended after the host walls.
            var linked = RevitUtility.GetLinkedDocuments(doc);
            foreach (var ld in linked)
            {
                var rlt = new FilteredElementCollector(ld.Document).OfClass(typeof(Wall)).WherePasses(boundingBoxFilter).ToElements().Cast<Wall>().ToList();
                result.AddRange(rlt);
            }
            return result;
        }

        /// <summary>
        /// 转换XYZ的Z为0
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static XYZ SetZToZero(XYZ xyz)
        {
            // A null point passes through as null; otherwise a new point keeps X and Y with Z set
            // to 0.
            if (xyz == null)
                return null;
            return new XYZ(xyz.X, xyz.Y, 0);
        }
        /// <summary>
        /// 设置XYZ的指定Z值
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="zValue"></param>
        /// <returns></returns>
        public static XYZ SetZToSpecValue(XYZ xyz, double zValue)
        {
            // A null point passes through as null; otherwise a new point keeps X and Y with Z
            // replaced by zValue.
            if (xyz == null)
                return null;
            return new XYZ(xyz.X, xyz.Y, zValue);
        }

        /// <summary>
        /// 获取视图范围
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static HYViewRange GetFloorHeigh(Document doc, Autodesk.Revit.DB.View view)
        {
            // Fields keep their defaults unless a branch sets them; the catch returns this partly
            // filled object, for example when view is not a ViewPlan and GetViewRange is called on
            // null.
            HYViewRange range = new HYViewRange();
            try
            {
                var viewPlan = view as ViewPlan;
                var viewRange = viewPlan.GetViewRange();
                // A clip plane whose level Id does not resolve to a Level gives null below, and
                // the null pattern of top and bottom chooses the branch.
                var topLevel = viewRange.GetLevelId(PlanViewPlane.TopClipPlane);
                var bottomLevel = viewRange.GetLevelId(PlanViewPlane.BottomClipPlane);

                var top = RevitDocumentExtension.GetElementById(doc, topLevel) as Level;
                var bottom = RevitDocumentExtension.GetElementById(doc, bottomLevel) as Level;
                if (top == null && bottom == null)
                {
                    // 剖面图这种，只能取偏移
                    range.height = Math.Abs(viewRange.GetOffset(PlanViewPlane.BottomClipPlane));
                    range.floorM = HYViewRange.FloorMark.MidFloor;
                    return range;
                }
                if (top != null && bottom == null)
                {
                    // With only a top level, height keeps its default and only the floor mark is
                    // set.
                    range.floorM = HYViewRange.FloorMark.TopFloor;
                    return range;
                }
                if (top == null && bottom != null)
                {
                    // With only a bottom level, height keeps its default and the mark is
                    // ButtonFloor.
                    range.floorM = HYViewRange.FloorMark.ButtonFloor;
                    return range;
                }
                // 如果底图和背景图都在同一层，取偏移
                range.floorM = HYViewRange.FloorMark.MidFloor;
                // Levels are compared by name. Same level: height is the absolute bottom-clip
                // offset. Different levels: the absolute elevation difference, e.g. top at 11.81
                // ft and bottom at 0 gives 11.81 ft.
                if (top.Name == bottom.Name)
                {

                    range.height = Math.Abs(viewRange.GetOffset(PlanViewPlane.BottomClipPlane));
                }
                else
                {
                    range.height = Math.Abs(top.Elevation - bottom.Elevation);
                }
                return range;
            }
            catch
            {
                return range;
            }
        }

        /// <summary>
        /// 获取设备短名
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static string GetSetSanitaryShortName(Document doc, Element elem)
        {
            // No data found and any exception both yield an empty string rather than null.
            try
            {
                SetSanitaryData setSanitaryData = GetSetSanitaryData(doc, elem);
                if (setSanitaryData == null)
                {
                    return string.Empty;
                }
                return setSanitaryData.ShortName;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 根据族名获取卫生间设备信息
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyName">族名</param>
        /// <returns></returns>
        public static SetSanitaryData GetSetSanitaryData(Document doc, string familyName)
        {
            try
            {
                // The host document is searched first, then each linked document in the order
                // RevitUtility returns them; the first plumbing-fixture instance with exactly that
                // family name wins.
                List<Document> documents = new List<Document>();
                documents.Add(doc);

                var linkedDoc = RevitUtility.GetLinkedDocuments(doc);
                foreach (var item in linkedDoc)
                {
                    documents.Add(item.Document);
                }
                foreach (var document in documents)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(document);
                    // OfCategory and OfClass narrow the same collector in place, so iteration sees
                    // only plumbing-fixture family instances.
                    collector.OfCategory(BuiltInCategory.OST_PlumbingFixtures);
                    collector.OfClass(typeof(FamilyInstance));

                    foreach (var item in collector)
                    {
                        if (((((item as FamilyInstance).Symbol).Family as Family).Name).Equals(familyName))
                        {
                            // Data is read for the matched instance together with the host
                            // document, so an instance from a linked document goes through the
                            // linked branch of the element overload.
                            return GetSetSanitaryData(doc, item);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            // Reached when no instance in any document has that family name.
            return null;
        }

        /// <summary>
        /// 修改线子类别信息
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="newLineStyleName"></param>
        /// <param name="LinePatternId"></param>
        /// <param name="LineWeight"></param>
        /// <param name="LineColor"></param>
        public static void ModifyLineCategory(Document doc, string newLineStyleName, ElementId LinePatternId, int LineWeight, Color LineColor)
        {
            // Gets or creates the named subcategory under Lines; this writes to document settings,
            // so callers need an open transaction.
            Category property = doc.Settings.Categories[BuiltInCategory.OST_Lines];
            Category category = null;
            if (!property.SubCategories.Contains(newLineStyleName))
            {
                category = doc.Settings.Categories.NewSubcategory(property, newLineStyleName);
            }
            else
            {
                category = property.SubCategories[newLineStyleName];
            }
            // The pattern is applied only when the Id resolves to an element in this document or
            // equals the solid pattern Id.
            if (LinePatternId != null && (doc.GetElement(LinePatternId) != null || LinePatternId == LinePatternElement.GetSolidPatternId()))
            {
                category.SetLinePatternId(LinePatternId, GraphicsStyleType.Projection);
            }
            // Only weights 1 to 16 are applied; any other value leaves the current projection
            // weight unchanged.
            if (LineWeight > 0 && LineWeight < 17)
            {
                category.SetLineWeight(LineWeight, GraphicsStyleType.Projection);
            }
            if (LineColor != null)
            {
                category.LineColor = LineColor;
            }
        }

        /// <summary>
        /// 获取新线子类别信息
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="newLineStyleName"></param>
        /// <param name="LinePatternId"></param>
        /// <param name="LineWeight"></param>
        /// <param name="LineColor"></param>
        public static void GetLineCategory(Document doc, string newLineStyleName, ElementId LinePatternId, int LineWeight, Color LineColor)
        {
            Category property = doc.Settings.Categories[BuiltInCategory.OST_Lines];
            // Always creates a new subcategory, without looking for an existing one of that name,
            // and sets no line pattern; weight and colour follow the same rules as
            // ModifyLineCategory.
            Category category = doc.Settings.Categories.NewSubcategory(property, newLineStyleName);
            if (LineWeight > 0 && LineWeight < 17)
            {
                category.SetLineWeight(LineWeight, GraphicsStyleType.Projection);
            }
            if (LineColor != null)
            {
                category.LineColor = LineColor;
            }
        }

        /// <summary>
        /// 获取卫生间设备信息
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static SetSanitaryData GetSetSanitaryData(Document doc, Element elem)
        {
            SetSanitaryData setSanitaryData = new SetSanitaryData();
            Schema schema = null;
            Entity entity = null;
            // orElem keeps the caller's element, because GetEntityData and the fallbacks can
            // repoint elem to a host instance or to ProjectInformation, while hot and cold points
            // must still be placed from the original element's location.
            var orElem = elem;
            if (elem.Document.IsLinked)
            {
                // For a linked element, the default schema name is looked up, and GetEntityData
                // then searches the host document for a same-family instance holding that entity.
                schema = GetSchema();

                entity = GetEntityData(ref elem, schema, doc);
                if (entity == null || entity.Schema == null)
                {
                    // Fallback: a schema named HYBathroomPre plus the family name, sanitized by
                    // CheckSchemaName, read from the host's project information; on success the
                    // fields are read from ProjectInformation.
                    var szSchemaName = BradaDor.HYBathroomPre + ((elem as FamilyInstance).Symbol.Family as Family).Name;
                    schema = GetSchema(szSchemaName);
                    if (schema != null)
                    {
                        entity = doc.ProjectInformation.GetEntity(schema);
                        elem = doc.ProjectInformation;
                    }
                    if (entity == null || entity.Schema == null)
                    {
                        // Last resort for a linked element: read the default schema directly from
                        // the original element.
                        elem = orElem;
                        schema = GetSchema();
                        if (schema == null)
                        {
                            return null;
                        }
                        entity = elem.GetEntity(schema);
                    }
                }
            }
            else
            {
                // For a host element, the schema is found by SanitaryGuid rather than by name, and
                // is read from the element itself before the same-family search and the
                // project-information fallback.
                schema = Schema.Lookup(BradaDor.SanitaryGuid);
                entity = GetEntityData(ref elem, schema, doc);

                if (entity == null || entity.Schema == null)
                {
                    var szSchemaName = BradaDor.HYBathroomPre + ((elem as FamilyInstance).Symbol.Family as Family).Name;
                    schema = GetSchema(szSchemaName);

                    if (schema != null)
                    {
                        entity = doc.ProjectInformation.GetEntity(schema);
                        elem = doc.ProjectInformation;
                    }
                }
            }
            // Both branches meet here; without a valid entity from any route there is nothing to
            // read.
            if (entity == null || entity.Schema == null)
                return null;

            try
            {
                // Each field is read from elem, the element that actually holds the entity, by the
                // enum member's name; fields absent from the schema come back as the type's
                // default.
                setSanitaryData.SanitaryType = GetSanitaryData<string>(schema, elem, SanitaryPara.SanitaryType.ToString(), typeof(string));
                setSanitaryData.HotPointVector = GetSanitaryData<XYZ>(schema, elem, SanitaryPara.HotPointVector.ToString(), typeof(XYZ));
                setSanitaryData.ColdPointVector = GetSanitaryData<XYZ>(schema, elem, SanitaryPara.ColdPointVector.ToString(), typeof(XYZ));
                setSanitaryData.PointOffset = GetSanitaryData<double>(schema, elem, SanitaryPara.PointOffset.ToString(), typeof(double));
                setSanitaryData.ColdOffset = GetSanitaryData<double>(schema, elem, SanitaryPara.ColdOffset.ToString(), typeof(double));
                setSanitaryData.HotOffset = GetSanitaryData<double>(schema, elem, SanitaryPara.HotOffset.ToString(), typeof(double));
                setSanitaryData.Trap = GetSanitaryData<int>(schema, elem, SanitaryPara.Trap.ToString(), typeof(int));
                setSanitaryData.DrainEquivalent = GetSanitaryData<double>(schema, elem, SanitaryPara.DrainEquivalent.ToString(), typeof(double));
                setSanitaryData.DrainFlow = GetSanitaryData<double>(schema, elem, SanitaryPara.DrainFlow.ToString(), typeof(double));
                setSanitaryData.FeedEquivalent = GetSanitaryData<double>(schema, elem, SanitaryPara.FeedEquivalent.ToString(), typeof(double));
                setSanitaryData.FeedFlow = GetSanitaryData<double>(schema, elem, SanitaryPara.FeedFlow.ToString(), typeof(double));
                setSanitaryData.HotAngle = GetSanitaryData<double>(schema, elem, SanitaryPara.HotAngle.ToString(), typeof(double));
                setSanitaryData.ColdAngle = GetSanitaryData<double>(schema, elem, SanitaryPara.ColdAngle.ToString(), typeof(double));
                setSanitaryData.ShortName = GetSanitaryData<string>(schema, elem, SanitaryPara.ShortName.ToString(), typeof(string));
                setSanitaryData.KeyTerminal = GetSanitaryData<string>(schema, elem, SanitaryPara.fieldNew.ToString(), typeof(string));
                setSanitaryData.TerminalLegendName = GetSanitaryData<string>(schema, elem, "New1", typeof(string));

                // A point is computed only for a non-zero stored vector and when the active view
                // is neither 3D nor drafting, because GetElemPoint uses that view's level
                // elevation; otherwise HotPoint stays unset.
                if (setSanitaryData.HotPointVector != null && !setSanitaryData.HotPointVector.IsAlmostEqualTo(new XYZ(0, 0, 0)) && doc.ActiveView.ViewType != ViewType.ThreeD && doc.ActiveView.ViewType != ViewType.DraftingView)
                {
                    setSanitaryData.HotPoint = GetElemPoint(setSanitaryData, setSanitaryData.HotPointVector, setSanitaryData.HotAngle, orElem, doc);
                }

                // Same conditions as the hot point, using the cold vector and cold angle.
                if (setSanitaryData.ColdPointVector != null && !setSanitaryData.ColdPointVector.IsAlmostEqualTo(new XYZ(0, 0, 0)) && doc.ActiveView.ViewType != ViewType.ThreeD && doc.ActiveView.ViewType != ViewType.DraftingView)
                {
                    setSanitaryData.ColdPoint = GetElemPoint(setSanitaryData, setSanitaryData.ColdPointVector, setSanitaryData.ColdAngle, orElem, doc);
                }
                return setSanitaryData;
            }
            catch (Exception)
            {
                // Any read failure shows a message box and returns null, so callers get the same
                // null as for missing data.
                MessageBox.Show("Exception");
                return null;
            }
        }

        /// <summary>
        /// 获取Entity
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="sc"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static Entity GetEntityData(ref Element elem, Schema sc, Document doc)
        {
            // A null element or schema returns null and leaves elem unchanged.
            if (null == elem || null == sc) return null;

            Entity entity = null;
            // The direct read happens only for host elements; an element from a linked document
            // always goes on to the same-family search.
            if (!elem.Document.IsLinked)
            {
                entity = elem.GetEntity(sc);
                if (entity != null && entity.Schema != null)
                    return entity;
            }
            //从项目中继续查询
            var targetFamilyInstance = elem as FamilyInstance;
            // Only family instances can be matched by family name; any other element returns null
            // here.
            if (null == targetFamilyInstance) return null;
            try
            {
                List<Element> lstElement = new List<Element>();
                var collector = new FilteredElementCollector(doc);
                collector.OfCategory(BuiltInCategory.OST_PlumbingFixtures);
                collector.OfClass(typeof(FamilyInstance));
                foreach (var item in collector)
                {
                    // The match is by family name only, in the doc passed in, so any instance of
                    // that family holding the entity supplies it; elem is repointed through ref,
                    // so the caller reads fields from that instance.
                    if (((((item as FamilyInstance).Symbol).Family as Family).Name).Equals((targetFamilyInstance.Symbol.Family as Family).Name))
                    {
                        entity = item.GetEntity(sc);
                        if (entity != null && entity.Schema != null)
                        {
                            elem = item;
                            return entity;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// 获取卫生间数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="schema"></param>
        /// <param name="elem"></param>
        /// <param name="fieldName"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static T GetSanitaryData<T>(Schema schema, Element elem, string fieldName, object obj)
        {
            // The entity is fetched again from elem for each field, so elem must be the element
            // that holds it, which is how GetSetSanitaryData calls this.
            var entity = elem.GetEntity(schema);
            var field = schema.GetField(fieldName);
            if (field != null)
            {
                // Values are read in metres regardless of how they were stored; a missing field
                // returns the default value of T.
                return entity.Get<T>(field, DisplayUnitType.DUT_METERS);
            }
            else
                return default(T);
        }

        /// <summary>
        /// 获取SchemaName
        /// </summary>
        /// <param name="szSchemaName"></param>
        /// <returns></returns>
        private static Schema GetSchema(string szSchemaName = null)
        {
            // Without an argument the default name is used; every name goes through
            // CheckSchemaName first, so a family-based name is compared with its spaces and
            // punctuation removed.
            string schemaName = "NewSanitaryPara";
            if (szSchemaName != null)
            {
                schemaName = szSchemaName;
            }
            schemaName = CheckSchemaName(schemaName);
            // Every schema from Schema.ListSchemas is checked, and the first whose name matches
            // exactly is returned; no match returns null.
            var schemas = Schema.ListSchemas();
            foreach (var item in schemas)
            {
                if (item.SchemaName == schemaName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 修改SchemaName
        /// </summary>
        /// <param name="szScName"></param>
        /// <returns></returns>
        public static string CheckSchemaName(string szScName)
        {
            // Keeps only letters and digits, including non-Latin letters such as Chinese
            // characters: 'Wash-Basin 1' becomes 'WashBasin1', and an empty or all-symbol name
            // gives an empty string.
            string szResult = "";
            foreach (var item in szScName)
            {
                if (char.IsLetter(item) || char.IsNumber(item))
                {
                    szResult += item.ToString();
                }
            }
            return szResult;
        }

        /// <summary>
        /// 获取点位信息
        /// </summary>
        /// <param name="setSanitaryData"></param>
        /// <param name="point"></param>
        /// <param name="angle"></param>
        /// <param name="elem"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static XYZ GetElemPoint(SetSanitaryData setSanitaryData, XYZ point, double angle, Element elem, Document doc)
        {
            // Needs a point-based location; elem here is the caller's original element, not the
            // one the data was read from.
            var locationPoint = elem.Location as LocationPoint;
            XYZ elemPoint = locationPoint.Point;

            // The element's rotated Y axis from BasisZ is turned about +Z by the negated angle
            // (clockwise), scaled by the XY length of the stored vector and added to the location.
            // Location (10, 5, 0), rotation 0, angle 0 and vector (0.3, 0.4, 0) give (10, 5.5, z).
            point = BradaDor.Rotate(BradaDor.BasisZ(elem), new XYZ(0, 0, 1), -angle) * Math.Sqrt(point.X * point.X + point.Y * point.Y) + elemPoint;

            // Z becomes the active view's level elevation plus PointOffset converted from metres
            // to feet: 0.45 becomes 450 mm, then 450 / 304.8 ≈ 1.476 ft.
            point = new XYZ(point.X, point.Y, doc.ActiveView.GenLevel.Elevation + (setSanitaryData.PointOffset * 1000 / 304.8));
            return point;
        }

        /// <summary>
        /// 获取按构件旋转后的Y轴向量
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static XYZ BasisZ(Element elem)
        {
            // Turns the unit Y vector about +Z by the location rotation, giving the element's
            // local Y direction in plan: rotation π/2 maps (0, 1, 0) to (-1, 0, 0).
            var locationPoint = elem.Location as LocationPoint;

            var newVec3 = Rotate(new XYZ(0, 1, 0), new XYZ(0, 0, 1), locationPoint.Rotation);
            return newVec3;
        }

        /// <summary>
        /// 向量旋转
        /// </summary>
        /// <param name="vect"></param>
        /// <param name="axis"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static XYZ Rotate(XYZ vect, XYZ axis, double angle)
        {
            // Builds the Rodrigues matrix R = a·aᵀ + cos θ (I − a·aᵀ) + sin θ [a]×, where left is
            // a·aᵀ, right is I − a·aᵀ and mid is the cross-product matrix; the axis must be unit
            // length for a pure rotation.
            var x = axis.X;
            var y = axis.Y;
            var z = axis.Z;

            double[,] left =
            {
                {x * x, x * y, x * z},
                { y * x, y * y, y * z},
                { z * x, z * y, z * z}
            };
            double[,] mid =
            {
                {0, -z, y},
                {z, 0, -x},
                {-y, x, 0}
            };
            double[,] right =
            {
                {1 - left[0, 0], -left[0, 1], -left[0, 2]},
                {-left[1, 0], 1 - left[1, 1], -left[1, 2]},
                {-left[2, 0], -left[2, 1], 1 - left[2, 2]}
            };
            double[,] result =
            {
                {left[0,0]+Math.Cos(angle) * right[0,0] + Math.Sin(angle)*mid[0,0],left[0,1]+Math.Cos(angle) * right[0,1] + Math.Sin(angle)*mid[0,1],left[0,2]+Math.Cos(angle) * right[0,2] + Math.Sin(angle)*mid[0,2] },
                {left[1,0]+Math.Cos(angle) * right[1,0] + Math.Sin(angle)*mid[1,0],left[1,1]+Math.Cos(angle) * right[1,1] + Math.Sin(angle)*mid[1,1],left[1,2]+Math.Cos(angle) * right[1,2] + Math.Sin(angle)*mid[1,2] },
                {left[2,0]+Math.Cos(angle) * right[2,0] + Math.Sin(angle)*mid[2,0],left[2,1]+Math.Cos(angle) * right[2,1] + Math.Sin(angle)*mid[2,1],left[2,2]+Math.Cos(angle) * right[2,2] + Math.Sin(angle)*mid[2,2] }
            };

            // Applies R to vect, with positive angles turning counterclockwise when looking down
            // the axis: (1, 0, 0) about (0, 0, 1) by π/2 gives (0, 1, 0).
            var newVec3 = new XYZ(
                result[0, 0] * vect.X + result[0, 1] * vect.Y + result[0, 2] * vect.Z,
                result[1, 0] * vect.X + result[1, 1] * vect.Y + result[1, 2] * vect.Z,
                result[2, 0] * vect.X + result[2, 1] * vect.Y + result[2, 2] * vect.Z
                );
            return newVec3;
        }
    }
}
