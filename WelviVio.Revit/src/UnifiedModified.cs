/*
 * Wraps Revit API calls for the MEP tools into static helpers. They activate family symbols,
 * create text notes, read planar faces and edges from family instance and duct geometry, edit pipe
 * segment sizes, and read or rewrite the routing preference rules of pipe and duct types. The
 * class has no fields, so all state lives in the Revit documents and elements passed in. The
 * routing preference helpers turn an integer group number into a rule group with a switch in each
 * method. The duct fitting setters and checkers move the chosen fitting's rule to index 0. Methods
 * that change the document, including the checkers when they find a match, must run inside an open
 * transaction.
 */
using Autodesk;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using System.IO;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
namespace WelviVio.Revit
{
    /// <summary>
    /// Static helper class with no fields; every method works only on its arguments and the
    /// documents they belong to.
    /// </summary>
    public class UnifiedModified
    {
        /// <summary>
        /// 激活族
        /// </summary>
        /// <param name="fs"></param>
        public static void ActivateFamilySymbol(FamilySymbol fs)
        {
            //使用之前，先激活族
            if (!fs.IsActive) 
            {
                // Activate changes the document, so it needs an open transaction; the IsActive
                // check makes repeated calls for an already active symbol do nothing.
                fs.Activate();
            }
        }

        /// <summary>
        /// 地点——>点位置
        /// </summary>
        /// <param name="proLocation"></param>
        /// <returns></returns>
        public static SiteLocation GetSiteLocation(ProjectLocation proLocation)
        {
            return proLocation.GetSiteLocation();
        }

        #region 对原来函数进行重写

        /// <summary>
        /// 构件表面的颜色
        /// </summary>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Color GetElementFillColor(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Element elem)
        {
            ICollection<ElementId> ids = new List<ElementId>();
            HYElement hyElem = new HYElement(elem);
            ids.Add(hyElem.GetHYElementId());
            Autodesk.Revit.DB.Color fillColor = null;
            return fillColor;
        }

        public static Reference GetReference(ReferencePlane refPlane)
        {
            Reference reference = null;
            reference = refPlane.GetReference();
            return reference;
        }

        /// <summary>
        /// 获取风管末端图例绘制框宽、高的倍数值
        /// </summary>
        /// <returns>长度为2的List，0——>为宽度倍数值；1——>为高度倍数值</returns>
        public static List<double> GetDuctTerminalTagSize()
        {
            // A new list is built on every call, so callers may change the returned values without
            // affecting later calls.
            List<double> size = new List<double>();
            size.Add(260);
            size.Add(670);
            return size;
        }
        /// <summary>
        /// 获取风管系统示意中，系统图例绘制框宽、高的倍数值
        /// </summary>
        /// <returns>长度为2的List，0——>为宽度倍数值；1——>为高度倍数值</returns>
        public static List<double> GetSystemDiagramDrawSize()
        {
            List<double> size = new List<double>();
            // Worked values: 2.5 / 254 is about 0.00984 and 1.7 / 304.8 is about 0.00558; index 0
            // holds the width factor and index 1 the height factor.
            size.Add(2.5 / 254);
            size.Add(1.7 / 304.8);
            return size;
        }

        /// <summary>
        /// 构件表面的“投影/表面（透明度除外）”颜色
        /// </summary>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Color GetElementProjectColor(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Element elem)
        {
            ICollection<ElementId> ids = new List<ElementId>();
            HYElement hyElem = new HYElement(elem);
            ids.Add(hyElem.GetHYElementId());
            Autodesk.Revit.DB.Color projectColor = null;
            return projectColor;
        }
        /// <summary>
        /// 设置构件填充（表面）颜色
        /// </summary>
        /// <param name="view"></param>
        /// <param name="elem"></param>
        /// <param name="color"></param>
        public static void SetElementFillColor(View view, Autodesk.Revit.DB.Element elem, Autodesk.Revit.DB.Color color)
        {
            ICollection<ElementId> ids = new List<ElementId>();
            HYElement hyElem = new HYElement(elem);
            ids.Add(hyElem.GetHYElementId());
        }

        /// <summary>
        /// 得到文字字符串的长度，主要用于拿风管起止高度打标记的时候适用
        /// </summary>
        /// <returns></returns>
        public static double GetTextLength(bool withArea, bool withFloor)
        {
            double length = 1100;//由于文字标记的偏移量是可以设置好，但是四个函数没有实现，所以只能用这个代替
            // The four branches cover every combination of the two flags, so the starting value is
            // always replaced; for example withArea true and withFloor false gives 1350, and both
            // false gives 1000.
            if (withArea && withFloor) length = 1800;
            else if (!withArea && withFloor) length = 1350;
            else if (withArea && !withFloor) length = 1350;
            else if (!withArea && !withFloor) length = 1000;
            return length;
        }
        public static double GetTextXOffsetHori(bool withArea, bool withFloor)//由于文字标记的偏移量是可以设置好，但是四个函数没有实现，所以只能用这个代替
        {
            double length =550;
            // As in GetTextLength, one of the four branches always applies, so 550 is never
            // returned: both flags true gives 910, exactly one true gives 750, and neither gives
            // 460.
            if ( withArea && withFloor)  length  =910 ;
            else if ( !withArea && withFloor)  length = 750;
            else if ( withArea && !withFloor)  length = 750;
            else if ( !withArea && !withFloor) length = 460;
            return length;
        }
        public static double GetTextYOffsetVert(bool withArea, bool withFloor)
        {
            double length = 540;
            // The starting value of 540 is always overwritten: both flags true gives 900, exactly
            // one true gives 740, and neither gives 600.
            if ( withArea && withFloor) length  =900;  
            else if ( !withArea && withFloor) length  =740;   
            else if ( withArea && !withFloor) length  =740;
            else if ( !withArea && !withFloor) length = 600;
            return length;
        }

        /// <summary>
        /// 设置构件投影/表面（透明度除外）颜色
        /// </summary>
        /// <param name="view"></param>
        /// <param name="elem"></param>
        /// <param name="color"></param>
        public static void SetElementProjectColor(View view, Autodesk.Revit.DB.Element elem, Autodesk.Revit.DB.Color color)
        {
            ICollection<ElementId> ids = new List<ElementId>();
            HYElement hyElem = new HYElement(elem);
            ids.Add(hyElem.GetHYElementId());
        }

        /// <summary>
        /// 获取内建类型（区域边界线）
        /// ///////////块，区域等边界线，内建类型
        /// </summary>
        /// <returns></returns>
        public static BuiltInCategory GetAreaAreaSeparationLines()
        {
            return BuiltInCategory.OST_RoomSeparationLines;
        }
        /// <summary>
        /// 获取边界线的曲线
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static Curve GetBoundarySegmentCurve(BoundarySegment segment)
        {
            Curve curve = null;
            curve = segment.GetCurve();
            return curve;

        }        
        /// <summary>
        /// 获取边界线所对应的元素
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static Element GetBoundarySegmentElement(Document doc, BoundarySegment segment)
        {
            Element elem = null;
            // When the segment was not produced by an element, its ElementId is the invalid id and
            // GetElementById returns null, so callers must handle a null result.
            elem = doc.GetElementById(segment.ElementId);
            return elem;
        }
        /// <summary>
        /// 获取BoundarySegment的LinkElementId属性
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static ElementId GetBoundarySegmentLinkElementId(BoundarySegment segment)
        {
            // For boundaries formed by elements of a linked model, this id refers to the element
            // inside the linked document rather than to an element in the host.
            return segment.LinkElementId;
        }

        /// <summary>
        /// 用基于修改创建式样创建族实例的方法替换原来水暖中的新建方法
        /// 获取新创建的族实例元素
        /// </summary>
        /// <param name="data"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static ElementSet HYNewFamilyInstances(Document doc, List<Autodesk.Revit.Creation.FamilyInstanceCreationData> dataList)
        {
            ElementSet createdElems = new ElementSet();
            // NewFamilyInstances2 creates all instances from the data list in one call and returns
            // their ids; null entries and the invalid id (-1) are filtered out, so only ids that
            // can be resolved go on.
            var ss = (from c in doc.Create.NewFamilyInstances2(dataList) where c!=null && c != new ElementId(-1) select c).ToList();
            foreach (var item in ss)
            {
                // Each remaining id is looked up in the same document the instances were created
                // in and added to the result set.
                createdElems.Insert(doc.GetElementById(item));
            }
            return createdElems;
        }
        #endregion

        #region 风管参数设置

        /// <summary>
        /// 设置三种管件的彎头、双线三通或四通
        /// </summary>
        /// <param name="rpm"></param>
        /// <param name="rprg"></param>
        /// <param name="fs"></param>
        /// <param name="description"></param>
        private static void SetFitting(RoutingPreferenceManager rpm,
            RoutingPreferenceRuleGroupType rprg, FamilySymbol fs,
            string description)
        {
            // Only the first rule that already points at the same symbol is removed; breaking
            // right after RemoveRule avoids reading indices that have just shifted.
            for (int j = 0; j < rpm.GetNumberOfRules(rprg); j++)
            {
                if (fs.Id == rpm.GetRule(rprg, j).MEPPartId)
                {
                    rpm.RemoveRule(rprg, j);
                    break;
                }
            }

            // Inserting at index 0 makes this symbol the group's first choice; e.g. rules [A, B,
            // C] with fs = B become [B, A, C], and a symbol D not yet present gives [D, A, B, C].
            rpm.AddRule(rprg, new RoutingPreferenceRule(fs.Id, description), 0);
        }

        /// <summary>
        /// 检查三种管件的彎头、双线三通等是否设置
        /// </summary>
        /// <param name="rpm"></param>
        /// <param name="rprg"></param>
        /// <param name="fs"></param>
        /// <param name="description"></param>
        private static bool CheckFittingName(RoutingPreferenceManager rpm,
            RoutingPreferenceRuleGroupType rprg, string fsName, Document doc)
        {
            bool flag = false;
         
            // With an empty name the method only asks whether the group has any rule: any rule
            // gives true at once, and an empty group falls through to a loop that runs zero times
            // and returns false.
            if ("" == fsName)
            {
                if (rpm.GetNumberOfRules(rprg) > 0)
                {
                    return true;
                }
            }

            // The rule count is read again on each pass; the loop exits right after the single
            // remove and re-add, so that change never disturbs the iteration.
            for (int j = 0; j < rpm.GetNumberOfRules(rprg); j++)
            {
                var ruleOld = rpm.GetRule(rprg, j);
                // Rules with no part, or with a negative part id, are skipped because they cannot
                // be resolved to a family.
                if (ruleOld is null || rpm.GetRule(rprg, j).MEPPartId.IntegerValue < 0) continue;
                // The part id is resolved to a FamilySymbol and its family is compared, so any
                // symbol of a matching family counts as a hit.
                var f = (doc.GetElementById(rpm.GetRule(rprg, j).MEPPartId) as FamilySymbol).Family;
                if(f is null)
                {
                    flag = false;
                }
                else
                {
                    // A match needs the family name to equal the prefix HY_ followed by fsName
                    // exactly; e.g. fsName "Elbow" matches only a family named "HY_Elbow".
                    if (f.Name == "HY_" + fsName)
                    {
                        // The matching rule is moved to index 0: removing it at j and re-adding
                        // the same rule object at the front shifts rules 0..j-1 down by one. This
                        // writes to the document, so callers need an open transaction.
                        rpm.RemoveRule(rprg, j);
                        rpm.AddRule(rprg, ruleOld, 0);
                        flag = true;
                        // Stopping at the first match leaves any later matching rules where they
                        // are.
                        break;
                    }
                }
                
                
            }

            return flag;
        }
        #endregion

        #region 材质格
        /// <summary>
        /// 设置填充图样的背景色为白色（选择一种区域填充时的填充图样）
        /// </summary>
        /// <param name="filledRegionType"></param>
        public static void SetFilledRegionBack(FilledRegionType filledRegionType)
        {
            // The parameter belongs to the type, so every filled region using this type changes;
            // it is written with the integer value 0 and needs an open transaction.
            filledRegionType.GetParameter(BuiltInParameter.FILL_PATTERN_BACKGROUND).Set(0);
        }
        #endregion

        #region 标记标签

        /// <summary>
        /// 创建文字
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="textFontName"></param>
        /// <param name="strTextNode"></param>
        /// <param name="startPoint"></param>
        /// <returns></returns>
        public static TextNote HYCreatTextNote(Document doc, string textFontName, string strTextNode, XYZ startPoint)
        {
            TextNote txtNote = null;

            // The font name doubles as the search text for the type name; when no type name
            // contains it, GetTextNoteType falls back to the first text note type in the document.
            TextNoteType textNoteType = GetTextNoteType(doc, textFontName);

            Parameter paraTextNoteType = textNoteType.GetParameter(BuiltInParameter.LEADER_ARROWHEAD);
            // These Set calls modify the shared TextNoteType, not only the new note, so every note
            // of that type takes on the arrowhead and font change.
            paraTextNoteType.Set(1);
            paraTextNoteType = textNoteType.GetParameter(BuiltInParameter.TEXT_FONT);
            paraTextNoteType.Set(textFontName);

            // The note is placed in the document's active view, so that view must be one that can
            // hold text notes.
            View activeView = doc.ActiveView;

            txtNote = TextNote.Create(doc, activeView.Id, startPoint, strTextNode, textNoteType.Id);
            return txtNote;
        }

        /// <summary>
        /// 创建文字
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="textFontName"></param>
        /// <param name="strTextNode"></param>
        /// <param name="startPoint"></param>
        /// <returns></returns>
        public static TextNote HYCreatTextNote(Document doc, string strTextNode, XYZ startPoint, TextNoteType textNoteType)
        {
            TextNote txtNote = null;

            Parameter paraTextNoteType = textNoteType.GetParameter(BuiltInParameter.LEADER_ARROWHEAD);
            // This overload uses the given type as is, apart from the arrowhead parameter, which
            // is again set on the type itself and so reaches all its notes; the font is left
            // alone.
            paraTextNoteType.Set(1);

            View activeView = doc.ActiveView;

            txtNote = TextNote.Create(doc, activeView.Id, startPoint, strTextNode, textNoteType.Id);
            return txtNote;
        }

        /// <summary>
        /// 创建文字
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="textNoteTypeName"></param>
        /// <returns></returns>
        private static TextNoteType GetTextNoteType(Document doc, string textNoteTypeName)
        {
            FilteredElementCollector textNotes = new FilteredElementCollector(doc);
            // OfClass narrows the collector in place, so the same collector serves both for the
            // name search and for the fallback.
            textNotes.OfClass(typeof(TextNoteType));
            TextNoteType textType = null;
            foreach (TextNoteType item in textNotes)
            {
                // Contains is a case-sensitive substring test, and the first type in collector
                // order whose name includes the text wins; e.g. searching "Arial" also matches a
                // type named "3mm Arial".
                if (item.Name.Contains(textNoteTypeName))
                {
                    textType = item;
                    break;
                }
            }
            if (textType == null)
            {
                // Fallback when no name matches; if the document has no text note types at all
                // this yields null.
                textType = textNotes.FirstElement() as TextNoteType;
            }

            return textType;

        }

        /// <summary>
        /// 获取文本标记的宽度
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="txtNote"></param>
        /// <returns></returns>
        public static double GetTextNoteWidth(Document doc, TextNote txtNote)
        {
            double width = 0.0;
            // Width is measured on paper, so multiplying by the active view's scale gives the size
            // in model space; e.g. a width of 0.02 in a view at scale 100 becomes 2.0. This
            // assumes the note sits in the active view.
            width = txtNote.Width * doc.ActiveView.Scale;
            return width;
        }


        #endregion

        #region 单位设置

        public static string GetFormatOptionsName(Document doc, UnitType unitType)
        {
            Units units = doc.GetUnits();
            string unitName = units.GetFormatOptions(unitType).ToString();
            return unitName;
        }
        public static DisplayUnitType GetDisplayUnitType(Document doc, UnitType unitType)
        {
            Units units = doc.GetUnits();
            // The options come from the document-wide project units, not from any per-view or
            // per-parameter override.
            FormatOptions fo = units.GetFormatOptions(unitType);
            DisplayUnitType dut = fo.DisplayUnits;
            return dut;
        }
        #endregion

        #region 族实例尺寸
        /// <summary>
        /// 获取族实例的尺寸（最大最小点）
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static BoundingBoxXYZ GetFamilyInstanceBox(FamilyInstance fi)
        {
            BoundingBoxXYZ fiBox = null;
            Autodesk.Revit.DB.Options op = new Autodesk.Revit.DB.Options();
            // Setting the view makes the geometry follow that view's detail level and visibility,
            // so the box can differ from one active view to another.
            op.View = fi.Document.ActiveView;
            op.ComputeReferences = true;
            GeometryElement fiBoxOfGE = fi.get_Geometry(op);

            // The box encloses all geometry returned for the instance under these options.
            fiBox = fiBoxOfGE.GetBoundingBox();
            return fiBox;
        }

        #region 族实例、体积等面/边信息

        /// <summary>
        /// 获取面的所有点集合
        /// </summary>
        /// <param name="pFace"></param>
        /// <returns></returns>
        public static IList<XYZ> GetPlanarFacePoints(PlanarFace pFace)
        {
            IList<XYZ> xyzs = new List<XYZ>();
            // Triangulate turns the face into a mesh; the returned list is the mesh's vertex list,
            // so the points and their order come from the triangulation rather than from walking
            // the face's edges.
            Mesh mesh = pFace.Triangulate();
            xyzs = mesh.Vertices;
            return xyzs;
        }

        /// <summary>
        /// 获取面的所有边集合
        /// </summary>
        /// <param name="pFace"></param>
        /// <returns></returns>
        public static IList<Edge> GetPlanarFaceEdges(PlanarFace pFace)
        {
            IList<Edge> edges = new List<Edge>();
            // EdgeLoops holds the outer boundary and any inner loops; all loops are flattened into
            // one list in loop order, so which loop an edge came from is lost.
            EdgeArrayArray earrArray = pFace.EdgeLoops;
            foreach (EdgeArray earr in earrArray)
            {
                foreach (Edge edge in earr)
                {
                    edges.Add(edge);
                }
            }
            return edges;
        }

        /// <summary>
        /// 通过判断HandOrientation与其它的方向是否一致来判断Face是否是指定类别的
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static IList<PlanarFace> GetFamilyInstanceSpecialSurface(Document doc, FamilyInstance fi, bool beHandOrientation)
        {
            List<PlanarFace> specFaces = new List<PlanarFace>();
            // The doc argument decides which view's geometry is read (its active view),
            // independent of the instance's own document.
            IList<PlanarFace> surfaces = GetFamilyInstanceSurface(doc, fi);
            XYZ hOrientation = fi.HandOrientation;
            foreach (var face in surfaces)
            {
                if (beHandOrientation)
                {
                    XYZ normalOfFace = face.FaceNormal();
                    // The face is kept when its normal matches HandOrientation or its negation
                    // within a tolerance of 0.0001, so faces on both sides along the hand
                    // direction pass; e.g. a normal of (1,0,0) passes for a hand direction of
                    // (-1,0,0).
                    if (normalOfFace.IsAlmostEqualTo(hOrientation, 0.0001) || normalOfFace.IsAlmostEqualTo(-1 * hOrientation, 0.0001))
                    {

                        specFaces.Add(face);
                    }
                }
                else
                {
                    // Without the flag every planar face found is returned unfiltered.
                    specFaces.Add(face);
                }
            }

            return specFaces;
        }

        /// <summary>
        /// 获取平面的法线的单位向量
        /// </summary>
        /// <param name="pFace"></param>
        /// <returns></returns>
        public static XYZ GetPlanarFaceNormal(PlanarFace face)
        {
            XYZ normal = XYZ.Zero;
            // A null face yields the zero vector instead of an exception, so callers must test for
            // XYZ.Zero.
            if (null == face)
            {
                return normal;
            }
            // Normalize scales the result to unit length before it is returned.
            normal = face.FaceNormal().Normalize();
            return normal;
        }

        /// <summary>
        /// 获取族实例所有的面中的平面
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static IList<PlanarFace> GetFamilyInstanceSurface(Document doc, FamilyInstance fi)
        {
            List<PlanarFace> surfaces = new List<PlanarFace>();
            Autodesk.Revit.DB.Options op = new Autodesk.Revit.DB.Options();
            // ComputeReferences makes the returned faces carry references, which dimensioning or
            // hosting on those faces needs.
            op.ComputeReferences = true;
            op.View = doc.ActiveView;
            GeometryElement ge = fi.get_Geometry(op);
            List<GeometryObject> gos = new List<GeometryObject>();
            // The top-level geometry is first copied into a list and then sorted into instances
            // and solids.
            IEnumerator<GeometryObject> fiSymbolGeoEnor = ge.GetEnumerator();
            while (fiSymbolGeoEnor.MoveNext())
            {
                gos.Add(fiSymbolGeoEnor.Current);
            }

            for (int i = 0; i < gos.Count; i++)
            {
                GeometryObject obj = gos[i];
                if (obj is GeometryInstance)
                {
                    // Instance geometry is unwrapped by GetFaces, which recurses into nested
                    // instances and appends to the same list.
                    GetFaces(obj, ref surfaces);
                }
                else if (obj is Autodesk.Revit.DB.Solid)
                {
                    Autodesk.Revit.DB.Solid solid = obj as Autodesk.Revit.DB.Solid;
                    foreach (Face face in solid.Faces)
                    {
                        // Only planar faces are kept; curved faces, and any curves or meshes at
                        // this level, are dropped.
                        if (face is PlanarFace)
                            surfaces.Add(face as PlanarFace);
                    }
                }
            }
            return surfaces;
        }
        /// <summary>
        /// Appends to the caller's list instead of returning a new one, so faces from every nesting
        /// level end up in one list in the order they are found.
        /// </summary>
        private static void GetFaces(object geoObject, ref List<PlanarFace> arFaces)
        {
            GeometryInstance geoInstance = geoObject as GeometryInstance;
            List<GeometryObject> gos = new List<GeometryObject>();
            // GetInstanceGeometry returns the geometry with the instance transform applied, so the
            // faces sit where the instance is placed in the model rather than in family
            // coordinates.
            IEnumerator<GeometryObject> fiSymbolGeoEnor = geoInstance.GetInstanceGeometry().GetEnumerator();
            while (fiSymbolGeoEnor.MoveNext())
            {
                gos.Add(fiSymbolGeoEnor.Current);
            }
            foreach (object obj in gos)
            {
                if (obj is GeometryInstance)
                {
                    // Nested instances are handled by calling this method again with the same
                    // list.
                    GetFaces(obj, ref arFaces);
                }
                else if (obj is Autodesk.Revit.DB.Solid)
                {
                    Autodesk.Revit.DB.Solid solid = obj as Autodesk.Revit.DB.Solid;
                    foreach (Face face in solid.Faces)
                    {
                        if (face is PlanarFace)
                            arFaces.Add(face as PlanarFace);
                    }
                }
            }
        }

        #endregion

        #region 获取风管的面、边
        /// <summary>
        /// 获取风管的所有面
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static IList<PlanarFace> GetDuctSurface(Duct duct)
        {
            IList<PlanarFace> pFaces = new List<PlanarFace>();
            Autodesk.Revit.DB.Options op = new Autodesk.Revit.DB.Options();
            // Unlike GetFamilyInstanceSurface, only solids at the top level are read; no
            // GeometryInstance is unwrapped.
            op.View = duct.Document.ActiveView;
            op.ComputeReferences = true;
            GeometryElement geoElem = duct.get_Geometry(op);
            IEnumerator<GeometryObject> geoObjs = geoElem.GetEnumerator();
            // Reset puts the enumerator before the first item, so the MoveNext loop starts at the
            // beginning.
            geoObjs.Reset();
            while (geoObjs.MoveNext())
            {
                GeometryObject geoObj = geoObjs.Current;
                if (geoObj is Autodesk.Revit.DB.Solid)
                {
                    Autodesk.Revit.DB.Solid solid = geoObj as Autodesk.Revit.DB.Solid;
                    FaceArray faces = solid.Faces;
                    foreach (Face face in faces)
                    {
                        if (face is PlanarFace)
                        {
                            pFaces.Add(face as PlanarFace);
                        }
                    }
                }
            }
            return pFaces;
        }

        /// <summary>
        /// 获取风管的所有边（能通过该方法获取风管边的原因是，风管是拉伸体
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static IList<Edge> GetDuctEdges(Duct duct)
        {
            IList<Edge> edges = new List<Edge>();
            Autodesk.Revit.DB.Options op = new Autodesk.Revit.DB.Options();
            op.View = duct.Document.ActiveView;
            op.ComputeReferences = true;
            GeometryElement geoElem = duct.get_Geometry(op);
            IEnumerator<GeometryObject> geoObjs = geoElem.GetEnumerator();
            geoObjs.Reset();
            while (geoObjs.MoveNext())
            {
                GeometryObject geoObj = geoObjs.Current;
                if (geoObj is Autodesk.Revit.DB.Solid)
                {
                    Autodesk.Revit.DB.Solid solid = geoObj as Autodesk.Revit.DB.Solid;
                    // Each solid's full edge list is appended; edges of different solids are kept
                    // as separate entries.
                    EdgeArray ears = solid.Edges;
                    foreach (Edge ear in ears)
                    {
                        edges.Add(ear);
                    }
                }
            }
            return edges;
        }
        #endregion


        #endregion

        #region 管道尺寸文件

        /// <summary>
        /// 获取所有的管道尺寸
        /// </summary>
        /// <param name="pipeType"></param>
        /// <returns></returns>
        public static ICollection<MEPSize> GetAllMepSize(PipeType pipeType)
        {
            ICollection<MEPSize> mepSizes = null;
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            // The first Segments rule alone decides which PipeSegment's sizes are returned; any
            // further segment rules of the type are not read.
            RoutingPreferenceRule rpr = rpm.GetRule(RoutingPreferenceRuleGroupType.Segments, 0);
            PipeSegment pipeSegment = pipeType.Document.GetElementById(rpr.MEPPartId) as PipeSegment;
            // The sizes belong to the PipeSegment element, so every pipe type whose rules point at
            // the same segment sees the same list.
            mepSizes = pipeSegment.GetSizes();
            return mepSizes;
        }

        /// <summary>
        /// 删除指定的管道尺寸
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="nominalDiameter"></param>
        /// <returns></returns>
        public static bool DeleteMepSize(PipeType pipeType, double nominalDiameter)
        {
            bool flag = false;
            try
            {

                RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
                RoutingPreferenceRule rpr = rpm.GetRule(RoutingPreferenceRuleGroupType.Segments, 0);
                PipeSegment pipeSegment = pipeType.Document.GetElementById(rpr.MEPPartId) as PipeSegment;

                bool b = false;
                IEnumerator<MEPSize> mepSizeEnor = pipeSegment.GetSizes().GetEnumerator();
                while (mepSizeEnor.MoveNext())
                {
                    // Nominal diameters are doubles, so a match needs a difference under 0.000001
                    // rather than exact equality; e.g. 0.0833333 and 0.08333335 differ by 5e-8 and
                    // match.
                    if (Math.Abs(mepSizeEnor.Current.NominalDiameter - nominalDiameter) < 0.000001)
                    {
                        b = true;
                        break;
                    }
                }
                if (b)
                    pipeSegment.RemoveSize(nominalDiameter);

                // True means only that no exception occurred; it is returned whether or not a size
                // was removed.
                flag = true;
            }
            catch (Exception)
            {
                flag = false;
                // The catch rethrows, so callers get the exception itself and never receive false
                // from this path.
                throw;
            }
            return flag;
        }

        /// <summary>
        /// 增加指定的管道尺寸
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="nominalDiameter"></param>
        /// <param name="innerDiameter"></param>
        /// <param name="outDiameter"></param>
        /// <returns></returns>
        public static bool AddMepSize(PipeType pipeType, double nominalDiameter, double innerDiameter, double outDiameter)
        {
            bool flag = false;
            try
            {

                RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
                RoutingPreferenceRule rpr = rpm.GetRule(RoutingPreferenceRuleGroupType.Segments, 0);
                PipeSegment pipeSegment = pipeType.Document.GetElementById(rpr.MEPPartId) as PipeSegment;

                // The two true flags mark the size as used in size lists and used in sizing, so it
                // appears in size pickers and in automatic sizing.
                MEPSize mepSize = new MEPSize(nominalDiameter, innerDiameter, outDiameter, true, true);
                pipeSegment.AddSize(mepSize);

                flag = true;
            }
            catch (Exception)
            {
                flag = false;
                throw;
            }
            return flag;

        }




        #endregion

        #region 管道管件设置

        /// <summary>
        /// 获取管道分节的BuiltInCategory
        /// </summary>
        /// <returns></returns>
        public static BuiltInCategory GetPipeSegments()
        {
            BuiltInCategory builtInCategory = BuiltInCategory.INVALID;
            builtInCategory = BuiltInCategory.OST_PipeSegments;
            return builtInCategory;
        }

        /// <summary>
        /// 实现清空管件
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num">管件类型序号</param>
        public static void ClearSegmentFitting(PipeType pipeType, int num)
        {
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            // Undefined marks an unsupported number; this method accepts 0-5 and 10, and any other
            // value leaves the rules untouched.
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;

            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
                case 5:
                    rprgt = RoutingPreferenceRuleGroupType.Unions;
                    break;
                case 10:
                    rprgt = RoutingPreferenceRuleGroupType.Caps;
                    break;
            }
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                // Rules are removed from the last index down so each RemoveRule leaves the indices
                // still to visit unchanged; e.g. with 3 rules it removes index 2, then 1, then 0.
                for (int i = rpm.GetNumberOfRules(rprgt) - 1; i >= 0; i--)
                {
                    rpm.RemoveRule(rprgt, i);
                }
            }
        }

        /// <summary>
        /// 获取某一类管件对应族的ElementId集合
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static IList<ElementId> GetSegmentFitting(PipeType pipeType, int num)
        {
            IList<ElementId> elemIds = new List<ElementId>();
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;

            // This mapping stops at 4, so numbers such as 5 or 10, which ClearSegmentFitting and
            // SetSegmentFitting accept, give an empty list here.
            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
            }
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                for (int i = 0; i < rpm.GetNumberOfRules(rprgt); i++)
                {
                    ElementId elemId = rpm.GetRule(rprgt, i).MEPPartId;
                    // Rules without a usable part (null or negative id) are skipped, so the list
                    // can be shorter than the group's rule count.
                    if (elemId == null || elemId.IntegerValue < 0)
                        continue;
                    elemIds.Add(elemId);
                }
            }
            return elemIds;
        }

        /// <summary>
        /// 实现设置管件
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num"></param>
        /// <param name="elemId"></param>
        /// <returns></returns>
        public static bool SetSegmentFitting(PipeType pipeType, int num, ElementId elemId, string description)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;

            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
                case 5:
                    rprgt = RoutingPreferenceRuleGroupType.Unions;
                    break;
                case 10:
                    rprgt = RoutingPreferenceRuleGroupType.Caps;
                    break;
            }
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                // An existing rule for the same element is removed first so the element appears
                // only once; the new rule then goes in at index 0 as the group's first choice.
                for (int i = 0; i < rpm.GetNumberOfRules(rprgt); i++)
                {
                    if (elemId == rpm.GetRule(rprgt, i).MEPPartId)
                    {
                        rpm.RemoveRule(rprgt, i);
                        break;
                    }
                }

                rpm.AddRule(rprgt, new RoutingPreferenceRule(elemId, description), 0);
                // True is returned whenever the number mapped to a group; an unsupported number
                // returns false and changes nothing.
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 获取管段的具体路由规则（管件）
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static IList<RoutingPreferenceRule> GetSegmentRuleFitting(PipeType pipeType, int num)
        {
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;
            // Only numbers 0-4 are supported; any other value returns an empty list.
            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
            }
            List<RoutingPreferenceRule> rprs = new List<RoutingPreferenceRule>();
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                for (int i = 0; i < rpm.GetNumberOfRules(rprgt); i++)
                {
                    // Unlike GetSegmentFitting, every rule is returned, including those whose part
                    // id is invalid.
                    rprs.Add(rpm.GetRule(rprgt, i));
                }
            }
            return rprs;
        }

        /// <summary>
        /// 获取风管的具体路由规则（管件）
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static IList<RoutingPreferenceRule> GetSegmentRuleFitting(DuctType pipeType, int num)
        {
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;
            // The duct mapping adds 5 for rectangular-to-round transitions, and 6 maps to the same
            // Junctions group as 2.
            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
                case 5:
                    rprgt = RoutingPreferenceRuleGroupType.TransitionsRectangularToRound;
                    break;
                case 6:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
            }
            List<RoutingPreferenceRule> rprs = new List<RoutingPreferenceRule>();
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                for (int i = 0; i < rpm.GetNumberOfRules(rprgt); i++)
                {
                    rprs.Add(rpm.GetRule(rprgt, i));
                }
            }
            return rprs;
        }


        /// <summary>
        /// 设置管道的具体路由规则（管件）
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static bool SetSegmentRuleFitting(PipeType pipeType, int num, IList<RoutingPreferenceRule> ruleList)
        {
            RoutingPreferenceManager rpm = pipeType.RoutingPreferenceManager;
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;
            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
            }
            // Rules are added without an index, after those already in the group, and the group is
            // not cleared first, so calling this twice with the same list doubles it.
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                foreach (RoutingPreferenceRule rule in ruleList)
                {
                    rpm.AddRule(rprgt, rule);
                }
            }
            // True is returned even when num is unsupported and nothing was added.
            return true;
        }

        /// <summary>
        /// 设置管道的具体路由规则（管件）
        /// </summary>
        /// <param name="pipeType"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static bool SetSegmentRuleFitting(DuctType ductType, int num, IList<RoutingPreferenceRule> ruleList)
        {
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            RoutingPreferenceRuleGroupType rprgt = RoutingPreferenceRuleGroupType.Undefined;
            switch (num)
            {
                case 0:
                    rprgt = RoutingPreferenceRuleGroupType.Segments;
                    break;
                case 1:
                    rprgt = RoutingPreferenceRuleGroupType.Elbows;
                    break;
                case 2:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
                case 3:
                    rprgt = RoutingPreferenceRuleGroupType.Crosses;
                    break;
                case 4:
                    rprgt = RoutingPreferenceRuleGroupType.Transitions;
                    break;
                case 5:
                    rprgt = RoutingPreferenceRuleGroupType.TransitionsRectangularToRound;
                    break;
                case 6:
                    rprgt = RoutingPreferenceRuleGroupType.Junctions;
                    break;
            }
            if (rprgt != RoutingPreferenceRuleGroupType.Undefined)
            {
                // Unlike the pipe overload, the group is first cleared from the last index down,
                // so afterwards it holds exactly the rules of ruleList in their order.
                for (int i = rpm.GetNumberOfRules(rprgt) - 1; i >= 0; i--)
                {
                    rpm.RemoveRule(rprgt, i);
                }
                foreach (RoutingPreferenceRule rule in ruleList)
                {
                    rpm.AddRule(rprgt, rule);
                }
            }
            return true;
        }
        /// <summary>
        /// 风管设置默认族类型
        /// </summary>
        /// <param name="ductType">管道类型</param>
        /// <param name="fs">要设置的符号（弯头）</param>
        /// <returns></returns>
        public static bool DuctSetFittingElbow(DuctType ductType, FamilySymbol fs)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            // Delegates to SetFitting, which puts fs first in the Elbows group; the return value
            // is always true.
            SetFitting(rpm, RoutingPreferenceRuleGroupType.Elbows, fs, "Contoso弯头");
            flag = true;
            return flag;
        }

        public static bool SetViewBottomDepth(ViewPlan viewPlan, double offSet)
        {
            bool flag = false;
            return flag;

        }

        /// <summary>
        /// 检查风管是否设置目标族为刚才选中的族类型
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public static bool CheckDuctSetFittingElbow(Duct duct, string fsName)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = duct.DuctType.RoutingPreferenceManager;
            // Reads the rules of the duct's own type; a match also moves that rule to the front,
            // so this check writes to the document.
            if (CheckFittingName(rpm, RoutingPreferenceRuleGroupType.Elbows, fsName, duct.Document))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 风管设置默认族类型
        /// </summary>
        /// <param name="ductType">管道类型</param>
        /// <param name="fs">要设置的符号（三通）</param>
        /// <returns></returns>
        public static bool DuctSetFittingTee(DuctType ductType, FamilySymbol fs)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            // The tee and take-off setters both write to the Junctions group, so whichever runs
            // last sits at index 0.
            SetFitting(rpm, RoutingPreferenceRuleGroupType.Junctions, fs, "Contoso三通");
            flag = true;
            return flag;
        }

        /// <summary>
        /// 检查风管是否设置目标族为刚才选中的族类型
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public static bool CheckDuctSetFittingTee(Duct duct, string fsName)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = duct.DuctType.RoutingPreferenceManager;
            // The tee and take-off checks search the same Junctions group, so either returns true
            // when a matching family is anywhere in it.
            if (CheckFittingName(rpm, RoutingPreferenceRuleGroupType.Junctions, fsName, duct.Document))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 风管设置默认族类型
        /// </summary>
        /// <param name="ductType">管道类型</param>
        /// <param name="fs">要设置的符号（四通）</param>
        /// <returns></returns>
        public static bool DuctSetFittingCross(DuctType ductType, FamilySymbol fs)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            // Same pattern as the elbow setter, applied to the Crosses group.
            SetFitting(rpm, RoutingPreferenceRuleGroupType.Crosses, fs, "Contoso四通");
            flag = true;
            return flag;
        }
        
        /// <summary>
        /// 检查风管是否设置目标族为刚才选中的族类型
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public static bool CheckDuctSetFittingCross(Duct duct, string fsName)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = duct.DuctType.RoutingPreferenceManager;
            // Checks and, on a match, reorders the Crosses group of the duct's type.
            if (CheckFittingName(rpm, RoutingPreferenceRuleGroupType.Crosses, fsName, duct.Document))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 风管设置默认族类型
        /// </summary>
        /// <param name="ductType">管道类型</param>
        /// <param name="fs">要设置的符号（斜三通）</param>
        /// <returns></returns>
        public static bool DuctSetFittingTakeOff(DuctType ductType, FamilySymbol fs)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            // Shares the Junctions group with the tee setter; only the rule description differs.
            SetFitting(rpm, RoutingPreferenceRuleGroupType.Junctions, fs, "Contoso侧连接");
            flag = true;
            return flag;
        }

        /// <summary>
        /// 检查风管是否设置目标族为刚才选中的族类型
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public static bool CheckDuctSetFittingTakeOff(Duct duct, string fsName)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = duct.DuctType.RoutingPreferenceManager;
            // Searches the same Junctions group as CheckDuctSetFittingTee, so both give the same
            // answer for the same name.
            if (CheckFittingName(rpm, RoutingPreferenceRuleGroupType.Junctions, fsName, duct.Document))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 风管设置默认族类型
        /// </summary>
        /// <param name="ductType">管道类型</param>
        /// <param name="fs">要设置的符号（变径）</param>
        /// <returns></returns>
        public static bool DuctSetFittingTrans(DuctType ductType, FamilySymbol fs)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            // Puts fs first in the Transitions group; the return value is always true.
            SetFitting(rpm, RoutingPreferenceRuleGroupType.Transitions, fs, "Contoso变径");
            flag = true;
            return flag;
        }

        /// <summary>
        /// 检查风管是否设置目标族为刚才选中的族类型
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public static bool CheckDuctSetFittingTrans(Duct duct, string fsName)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = duct.DuctType.RoutingPreferenceManager;
            // Checks and, on a match, reorders the Transitions group of the duct's type.
            if (CheckFittingName(rpm, RoutingPreferenceRuleGroupType.Transitions, fsName, duct.Document))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 风管设置默认族类型
        /// </summary>
        /// <param name="ductType">管道类型</param>
        /// <param name="fs">要设置的符号（天圆地方）</param>
        /// <returns></returns>
        public static bool DuctSetFittingTYDF(DuctType ductType, FamilySymbol fs)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = ductType.RoutingPreferenceManager;
            // Uses the separate rectangular-to-round transition group, so it does not affect the
            // plain Transitions rules.
            SetFitting(rpm, RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, fs, "Contoso天圆地方");
            flag = true;
            return flag;
        }

        /// <summary>
        /// 检查风管是否设置目标族为刚才选中的族类型
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="fsName"></param>
        /// <returns></returns>
        public static bool CheckDuctSetFittingTYDF(Duct duct, string fsName)
        {
            bool flag = false;
            RoutingPreferenceManager rpm = duct.DuctType.RoutingPreferenceManager;
            // Checks and, on a match, reorders the rectangular-to-round transition group of the
            // duct's type.
            if (CheckFittingName(rpm, RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, fsName, duct.Document))
            {
                flag = true;
            }
            return flag;
        }
        #endregion


        /// <summary>
        /// 获取标记标签族文件所在文件夹路径
        /// </summary>
        /// <param name="tagStyle">标签类型（pipe/duct/terminal）</param>
        /// <returns></returns>
        public static string GetMarkTagPath(string tagStyle)
        {
            string letterPath = WelviVio.LIB.Product.InstallLocation + "\\MarkTagFamily\\";
            // The match is exact and case-sensitive; an unknown style such as "Pipe" returns only
            // the MarkTagFamily folder. Every result ends with a backslash.
            switch (tagStyle)
            {
                case "pipe":
                    letterPath += "PipeTagFamily2019" + "\\";
                    break;
                case "duct":
                    letterPath +=  "DuctTagFamily\\DuctTagFamily2019" + "\\";
                    break;
                case "terminal":
                    letterPath += "DTerminalTagFamily2019" + "\\";
                    break;
            }
            return letterPath;
        }

        /// <summary>
        /// 获取管道附件图例文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetTakeOffFittingPath()
        {
            // Returns a fixed folder under the install location, ending with a backslash.
            string letterPath = WelviVio.LIB.Product.InstallLocation + "\\MarkTagFamily\\PipingFitting\\";
            letterPath += "2019" + "\\";
            return letterPath;
        }


        /// <summary>
        /// 获取族文件夹路径
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyName">具体族名</param>
        /// <returns></returns>
        public static string GetMarkFamilyPath(Document doc, string familyName)
        {
            // Path.Combine inserts the separators; the folder level comes from
            // RevitVersion.GetVersionNumber(doc), so documents from different Revit releases get
            // different paths. The method does not check whether the file exists.
            string letterPath = System.IO.Path.Combine(WelviVio.LIB.Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), "MarkTag", familyName + ".rfa");
            return letterPath;

        }

        /// <summary>
        /// 获取参数定义
        /// </summary>
        /// <param name="sharedParameterGroup"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="visible"></param>
        /// <param name="ifModify"></param>
        /// <returns></returns>
        public static Definition GetDefinition(DefinitionGroup sharedParameterGroup, string name, ParameterType type, bool visible, bool ifModify = true)
        {
            Definition def = null;
            // The definition is created as an external (shared) parameter definition; ifModify
            // defaults to true, which leaves the parameter editable by users.
            ExternalDefinitionCreationOptions edco = new ExternalDefinitionCreationOptions(name, type);
            edco.Visible = visible;
            edco.UserModifiable = ifModify;
            // The new definition is written into the group passed in, and therefore into the
            // shared parameter file that group belongs to.
            def = sharedParameterGroup.Definitions.Create(edco);
            return def;
        }

        /// <summary>
        /// 创建平面
        /// </summary>
        /// <param name="norm"></param>
        /// <param name="origin"></param>
        /// <returns></returns>
        public static Plane CreatePlane(XYZ norm, XYZ origin)
        {
            Autodesk.Revit.DB.Plane plane = null;
            // The plane passes through origin and has norm as its normal.
            plane = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(norm, origin);
            return plane;
        }

        /// <summary>
        /// 创建曲线
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static NurbSpline CreateNurbSpline(IList<XYZ> controlPoints, IList<double> weights)
        {
            NurbSpline polyline = null;
            // Control points and weights pair up by index, so both lists need the same length; the
            // result is cast with as, which gives null if the created curve is not a NurbSpline.
            polyline = Autodesk.Revit.DB.NurbSpline.CreateCurve(controlPoints, weights) as NurbSpline;
            return polyline;
        }

        /// <summary>
        /// 创建DirectShape类型元素
        /// </summary>
        /// <param name="document"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public static Element CreateDirectShapeElement(Document document, ElementId categoryId)
        {
            Element ele = null;
            // The element is created without geometry; its shape has to be set afterwards, inside
            // an open transaction, and the category id must be one that direct shapes accept.
            ele = DirectShape.CreateElement(document, categoryId);
            return ele;
        }
    }
}
