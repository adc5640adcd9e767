/*
 * Static helper methods that wrap Revit API calls used across the program: reading a file's Revit
 * version, view colours, creating walls, views, groups, tags and sketch planes, copying and
 * mirroring elements, and reading or writing material, fill-region and override patterns. The
 * largest part edits and joins electrical wires. ConnectWires reads both wires' vertices with Z
 * flattened, finds one joining point (GetIntersectPointTwoWires and its helpers), trims each wire
 * around that point (ChangeWireCtrlPoints, AddAndDeleteChamferPoints), regenerates, and then
 * ConnectWire joins the connectors that now coincide. The class holds no fields, so methods share
 * no state. The methods that modify a document need the caller's open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using Color = Autodesk.Revit.DB.Color;

namespace Assist
{
    /// <summary>
    /// 程序版本函数
    /// </summary>
    public class RevitVersionFuncs
    {
        #region Common

        /// <summary>
        /// 为获取Revit Version添加的方法，根据未约定文件读取获取Revit 版本
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static bool GetRevitVersionByNotOpenFile(string filePath, out int rvtVersion)
        {
            // Set before the try so that every false return leaves the caller with -1, never a
            // stale value.
            rvtVersion = -1;
            try
            {
                // BasicFileInfo.Extract reads the file's header without opening the model in the
                // session, so this works on files that are not loaded.
                BasicFileInfo bi = BasicFileInfo.Extract(filePath);
                // Format is text; if it is not a plain integer the conversion throws and the catch
                // below reports failure.
                rvtVersion = Convert.ToInt32(bi.Format);
                return true;
            }
            catch (Exception)
            {
                // Any failure (missing file, unreadable header, non-numeric format) ends here with
                // false and rvtVersion still -1.
                return false;
            }


        }


        #endregion



        #region Common

        /// <summary>
        /// 获取视图背景色
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static System.Drawing.Color GetViewBackgroundColor(Application app)
        {
            // Revit colour channels are bytes; the three-argument FromArgb gives an opaque colour
            // (alpha 255).
            Autodesk.Revit.DB.Color cl = app.BackgroundColor;
            return System.Drawing.Color.FromArgb(cl.Red, cl.Green, cl.Blue);
        }

        /// <summary>
        /// 获取视图背景色对应的反色
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static System.Drawing.Color GetViewBackgroundReverseColor(Application app)
        {
            // Compared through ToArgb, so only the channel values matter. Only pure black (0,0,0)
            // gives white; any other background, even a very dark grey such as (10,10,10), gives
            // black.
            if (GetViewBackgroundColor(app).ToArgb() == System.Drawing.Color.Black.ToArgb())
            {
                return System.Drawing.Color.White;
            }
            else
            {
                return System.Drawing.Color.Black;
            }
        }

        #endregion




        #region 族


        /// <summary>
        /// 族类别为机械行业
        /// </summary>
        /// <param name="familyDoc"></param>
        public static void SetFamilyMechanical(Document familyDoc)
        {
            // familyDoc must be a family document, because OwnerFamily is the family being edited
            // there; the category change needs an open transaction.
            Family affi = familyDoc.OwnerFamily;
            Settings settings = familyDoc.Settings;
            Categories categories = settings.Categories;
            // The category comes from the document's own category table, so it belongs to the same
            // document as the family.
            Category bitCategory = categories.get_Item(BuiltInCategory.OST_MechanicalEquipment);
            affi.FamilyCategory = bitCategory;
        }

        #endregion




        #region 总折线管路注释文字偏移基础量


        /// <summary>
        /// 总折线管路注释文字水平偏移基础量
        /// </summary>
        /// <param name="bl"></param>
        /// <returns></returns>
        public static double GetLineFrontWidth(bool bl = false)
        {
            // bl defaults to false, so a call with no argument gets the fixed fractional value
            // below; true returns 500.
            if (bl)
            {
                return 500;
            }
            return 1.6404199475065617;
        }


        /// <summary>
        /// 将方向偏移到Y轴方向上
        /// </summary>
        /// <param name="inputDir"></param>
        public static void SetVerticalOffsetDirectionOfText(ref XYZ inputDir)
        {
            // The input value is ignored and replaced by unit Y; ref is what lets the caller's
            // variable see the new direction.
            inputDir = XYZ.BasisY;
        }
        #endregion


        #region 注释文字添加所需函数

        /// <summary>
        /// 获取线样式
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ce"></param>
        /// <returns></returns>
        public static ElementArray LineStyles(Document doc, CurveElement ce)
        {
            // One element per id, in the order GetLineStyleIds returns them; each id is looked up
            // in doc, so ce must belong to that document.
            ElementArray ea = new ElementArray();
            ICollection<ElementId> eIds = ce.GetLineStyleIds();
            foreach (ElementId eId in eIds)
            {
                Element ele = doc.GetElement(eId);
                ea.Append(ele);
            }
            return ea;
        }

        /// <summary>
        /// 获取单位
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ut"></param>
        /// <returns></returns>
        public static DisplayUnitType GetDisplayUnitType(Document doc, UnitType ut)
        {
            DisplayUnitType dut = DisplayUnitType.DUT_CUSTOM;
            // The display unit comes from the document's format options for the given unit type,
            // so it follows the project's unit settings and not a fixed default.
            dut = doc.GetUnits().GetFormatOptions(ut).DisplayUnits; //2012以上版本才有DisplayUnits
            return dut;

        }

        #endregion



        #region 模型空间

        /// <summary>
        /// Returns the class type object itself, not an element, for callers that need a
        /// System.Type.
        /// </summary>
        public static Type GetWallFoundation()
        {
            return typeof(WallFoundation);
        }

        /// <summary>
        /// Gets all the GeometryObjects composing the current Geometry.
        /// </summary>
        /// <param name="ge">所选图元几何化后的GeometryElement数组。</param>
        /// <returns> </returns>
        public static List<GeometryObject> GetGeometryObjectArray(GeometryElement ge)
        {
            // Only the top level of the geometry is walked; nested items such as geometry
            // instances are added as single objects, not expanded.
            List<GeometryObject> goArr = new List<GeometryObject>();
            IEnumerator<GeometryObject> enu = ge.GetEnumerator();
            while (enu.MoveNext())
            {
                goArr.Add(enu.Current);
            }
            return goArr;
        }

        /// <summary>
        /// Thin wrapper over Document.GetElement for the given id.
        /// </summary>
        public static Element GetElement(Document doc, ElementId id)
        {
            Element ele = null;
            ele = doc.GetElement(id);
            return ele;
        }

        /// <summary>
        /// The ElementSet is turned into an id list because NewGroup takes ids.
        /// </summary>
        public static Group NewGroup(Document doc, ElementSet eleSet)
        {
            Group group = null;
            List<ElementId> eleList = new List<ElementId>();
            foreach (Element ele in eleSet)
            {
                eleList.Add(ele.Id);
            }

            group = doc.Create.NewGroup(eleList);
            return group;
        }

        public static AnnotationSymbol NewAnnotationSymbol(Document doc, XYZ origin, AnnotationSymbolType annotationSymbolType, View specView)
        {
            AnnotationSymbol annotationSymbol = null;
            // The `as` cast means the result is null whenever the created instance is not an
            // AnnotationSymbol.
            annotationSymbol = doc.Create.NewFamilyInstance(origin, annotationSymbolType, specView) as AnnotationSymbol;
            return annotationSymbol;
        }

        /// <summary>
        /// Reads the central model's server path for a workshared document.
        /// </summary>
        public static string GetWorksharingCentralFilename(Document doc)
        {
            string filename = "";
            try
            {
                // The call throws for documents without a central model; the empty catch leaves
                // filename as the empty string in that case and for any other error.
                filename = doc.GetWorksharingCentralModelPath().CentralServerPath;
            }
            catch { }
            return filename;
        }

        public static Wall NewWall(Document doc, Curve curve, WallType wallType, Level level, double height, double offset, bool flip, bool structural)
        {
            Wall wall = null;
            // Full overload: the wall uses the given type, level, unconnected height and base
            // offset; flip and structural pass straight through to Wall.Create.
            wall = Wall.Create(doc, curve, wallType.Id, level.Id, height, offset, flip, structural);
            return wall;
        }

        /// <summary>
        /// 创建墙体(2017)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curve"></param>
        /// <param name="level"></param>
        /// <param name="structural"></param>
        /// <returns></returns>
        public static Wall NewWall(Document doc, Curve curve, Level level, bool structural)
        {
            Wall wall = null;
            // Short overload of Wall.Create: only the curve, level and structural flag are given,
            // so Revit picks the wall type and height.
            wall = Wall.Create(doc, curve, level.Id, structural);
            return wall;
        }

        /// <summary>
        /// 创建三维视图
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static View3D NewView3D(Document doc, XYZ direction)
        {
            View3D v3D = null;
            // Needed because CreateIsometric takes a 3D view family type id rather than a view
            // family.
            ElementId elementId = GetView3dFamilyTypeId(doc);
            if (null == elementId)
            {
                return null; // ViewFamily.ThreeDimensional not found.
            }

            // Create new 3D view using ElementId for ISOMETRIC view family. there is no way to set name at creation.
            v3D = View3D.CreateIsometric(doc, elementId);
            if (null != v3D)
            {

                // The eye is placed ten times the direction vector from the model origin, looking
                // along the direction itself; e.g. direction (1,0,-1) puts the eye at (10,0,-10).
                XYZ pos = direction * 10;
                XYZ viewDir = direction;

                // The horizontal part of the direction decides how the up vector is built.
                XYZ normDir = new XYZ(direction.X, direction.Y, 0);

                XYZ upDir = null;
                // A purely vertical direction has no horizontal part, so model Y is used as up
                // instead.
                if (normDir.IsAlmostEqualTo(XYZ.Zero))
                {
                    upDir = XYZ.BasisY;
                }
                else
                {

                    // Worked example for direction (1,0,-1): normDir (1,0,0) rotated -90° about Z
                    // gives (0,-1,0); rotating (1,0,-1) by +90° about (0,-1,0) gives up (1,0,1),
                    // which is perpendicular to the view direction and points upward.
                    normDir = RotateTo(normDir, -Math.PI * 0.5, XYZ.BasisZ);
                    upDir = RotateTo(viewDir, Math.PI * 0.5, normDir);
                }

                // ViewOrientation3D takes eye position, up direction and forward direction in that
                // order.
                ViewOrientation3D vo = new ViewOrientation3D(pos, upDir, viewDir);

                v3D.SetOrientation(vo);
            }

            return v3D;
        }


        /// <summary>
        /// 返回向量在某轴向上逆时针转某弧度的向量
        /// </summary>
        /// <param name="List">向量</param>
        /// <param name="angle">弧度</param>
        /// <param name="axis">轴向</param>
        /// <returns></returns>
        private static XYZ RotateTo(XYZ List, double angle, XYZ axis)
        {
            // Builds a rotation about an axis through the model origin and applies it to the
            // vector; a positive angle turns counter-clockwise when looking down the axis toward
            // the origin.
            Transform t = CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));
            XYZ pnt = TransformPoint(List, t);
            return pnt;
        }

        /// <summary>
        /// Applies a transform to a point by hand: the result is x·BasisX + y·BasisY + z·BasisZ +
        /// Origin.
        /// </summary>
        private static XYZ TransformPoint(XYZ point, Transform transform)
        {
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            XYZ basisX = transform.get_Basis(0);
            XYZ basisY = transform.get_Basis(1);
            XYZ basisZ = transform.get_Basis(2);
            XYZ origin = transform.Origin;
            // Example: for a -90° rotation about Z, BasisX is (0,-1,0) and BasisY is (1,0,0), so
            // (1,0,0) maps to (0,-1,0).
            double newX = ((x * basisX.X + y * basisY.X) + z * basisZ.X) + origin.X;
            double newY = ((x * basisX.Y + y * basisY.Y) + z * basisZ.Y) + origin.Y;
            double newZ = ((x * basisX.Z + y * basisY.Z) + z * basisZ.Z) + origin.Z;
            return new XYZ(newX, newY, newZ);
        }
        /// <summary>
        /// 隐藏视图中的图元
        /// </summary>
        /// <param name="elementSet">图元集合</param>
        /// <param name="view3d">3d视图</param>
        public static void HideElementSetInthe3dView(ElementSet elementSet, View3D view3d)
        {
            // HideElements takes ids, so each element's id is collected first; the hiding applies
            // only to view3d.
            List<ElementId> hideList = new List<ElementId>();
            foreach (Element ele in elementSet)
            {
                hideList.Add(ele.Id);
            }
            view3d.HideElements(hideList);
        }
        /// <summary>
        /// 导出navisworks： 
        /// NavisworksExportScope:导出范围
        /// NavisworksCoordinates：坐标
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="viewId"></param>
        /// <param name="floorName"></param>
        public static void ExportNavisworks(string folder, Document doc, ElementId viewId, string floorName)
        {
            #region export navisworks
            // Shared coordinates place the export by the project's shared coordinate system; with
            // scope View the exported content is what ViewId shows.
            NavisworksExportOptions option = new NavisworksExportOptions();
            option.Coordinates = NavisworksCoordinates.Shared;
            option.ExportScope = NavisworksExportScope.View;
            option.ViewId = viewId;

            //NavisworksParameters：参数
            NavisworksParameters navisParameter = NavisworksParameters.All;
            // All element parameters are written into the Navisworks file.
            option.Parameters = navisParameter;

            //是否将文件分为视图/标高
            option.DivideFileIntoLevels = true;

            //导出元素ID
            option.ExportElementIds = true;
            //导出链接
            option.ExportLinks = false;
            //导出部件
            option.ExportParts = false;

            //导出房间作为属性
            option.ExportRoomAsAttribute = true;
            //导出房间几何体
            option.ExportRoomGeometry = true;

            //导出URLS
            option.ExportUrls = true;
            //查找缺失的材质
            option.FindMissingMaterials = true;

            //设置转换图原属性
            option.ConvertElementProperties = false;
            // floorName becomes the exported file's name inside folder.
            doc.Export(folder, floorName, option);
            #endregion
        }

        /// <summary>
        /// Returns a fixed database name; no database is contacted.
        /// </summary>
        public static string GetSqlServerSystemDatabase()
        {
            string systemDatabase = "System2013";

            systemDatabase = "System2019";
            return systemDatabase;
        }
        public static Autodesk.Revit.DB.Plane GetPlaneWithSketchPlane(SketchPlane sPlane)
        {
            // Reads the sketch plane's geometric plane.
            return sPlane.GetPlane();
        }
        public static Autodesk.Revit.DB.Plane CreatePlanByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            // The normal is normalised here, so callers may pass a vector of any non-zero length.
            return Plane.CreateByNormalAndOrigin(normal.Normalize(), origin);
        }
        public static Autodesk.Revit.DB.Plane CreatePlanByOriginAndBasis(XYZ origin, XYZ basisX, XYZ baseY)
        {
            // Both basis vectors are normalised, but Plane.CreateByOriginAndBasis still needs them
            // perpendicular to each other.
            return Plane.CreateByOriginAndBasis(origin, basisX.Normalize(), baseY.Normalize());
        }

        private static ElementId GetView3dFamilyTypeId(Document doc)
        {
            // Use FilteredElementCollector to get elements for ViewFamilyType
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // All view family types in the document, of every view family.
            IList<Element> viewFamilyTypes
              = collector.OfClass(typeof(ViewFamilyType)).ToElements();

            // Get the ViewFamily.ThreeDimensional ViewFamilyType
            var viewFamTypes = from elem in viewFamilyTypes
                               let type = elem as ViewFamilyType
                               where type.ViewFamily == ViewFamily.ThreeDimensional
                               select type;
            if (viewFamTypes.First() == null) return null;
            // The first ThreeDimensional type in collector order is returned.
            return viewFamTypes.First().Id;
        }

        public static SketchPlane NewSketchPlane(Autodesk.Revit.Creation.FamilyItemFactory factory, Document doc, Plane plane)
        {
            SketchPlane sketchPlane = null;
            // The plane is created directly in doc through SketchPlane.Create.
            sketchPlane = SketchPlane.Create(doc, plane);
            return sketchPlane;
        }

        public static List<Material> GetMaterials(Element element, Document document)
        {
            List<Material> materials = new List<Material>();
            // false asks for the materials of the element's geometry rather than painted
            // materials.
            ICollection<ElementId> ids = element.GetMaterialIds(false);
            foreach (ElementId eId in ids)
            {
                Material material = null;
                material = document.GetElement(eId) as Material;
                // Ids that do not resolve to a Material are skipped, so the list may be shorter
                // than ids.
                if (material != null)
                {
                    materials.Add(material);
                }
            }
            return materials;
        }

        public static SketchPlane NewSketchPlane(Document doc, Plane plane)
        {
            SketchPlane sketchPlane = null;
            sketchPlane = SketchPlane.Create(doc, plane);
            return sketchPlane;
        }

        public static ViewPlan NewViewPlan(Document doc, string name, Level pLevel, ViewPlanType viewType)
        {
            ViewPlan viewPlan = null;
            // Every view family type in the document is scanned, and the first one of the wanted
            // family wins.
            FilteredElementCollector col = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType));
            ViewFamilyType vft = null;
            foreach (Element ele in col)
            {
                ViewFamilyType viewFamilyType = ele as ViewFamilyType;
                if (viewFamilyType == null)
                {
                    continue;
                }
                // Only FloorPlan selects a floor-plan type; every other ViewPlanType value,
                // including CeilingPlan, selects the first ceiling-plan type.
                if (viewType == ViewPlanType.FloorPlan)
                {
                    if (viewFamilyType.ViewFamily == ViewFamily.FloorPlan)
                    {
                        vft = viewFamilyType;
                        break;
                    }
                }
                else
                {
                    if (viewFamilyType.ViewFamily == ViewFamily.CeilingPlan)
                    {
                        vft = viewFamilyType;
                        break;
                    }
                }
            }


            // With no matching type, nothing is created and null is returned.
            if (vft == null)
            {
                return null;
            }
            viewPlan = ViewPlan.Create(doc, vft.Id, pLevel.Id);
            // The view is created first and renamed afterwards; Revit rejects a name already used
            // by another view, and then the view already exists.
            viewPlan.Name = name;
            return viewPlan;
        }
        public static void Save(Document doc)
        {
            // Saves the document to its current path.
            doc.Save();
        }
        public static void Save(Document doc, SaveOptions options)
        {

        }

        public static void SaveAs(Document doc, string filePath)
        {
            doc.SaveAs(filePath);
        }
        public static void SaveAs(Document doc, string filePath, SaveAsOptions options)
        {
            // The options object controls things such as whether an existing file may be
            // overwritten.
            doc.SaveAs(filePath, options);
        }



        #endregion



        #region Mtransform / Retransform


        public static Transform CreateTranslation(XYZ vector)
        {
            // Returns a pure translation by the given vector.
            return Transform.CreateTranslation(vector);
        }

        public static Transform CreateRotation(XYZ axis, double angle)
        {
            // Rotation about an axis through the model origin; the angle is in radians.
            return Transform.CreateRotation(axis, angle);
        }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            // Same rotation but about an axis through origin; RotateTo above uses this with the
            // model origin.
            return Transform.CreateRotationAtPoint(axis, angle, origin);
        }


        public static Curve CreateTransformed(Transform transform, Curve curve)
        {
            // Returns a new transformed curve; the passed curve is left unchanged.
            return curve.CreateTransformed(transform);
        }

        public static Transform CreateReflection(Autodesk.Revit.DB.Plane plane)
        {
            // Reflection across the given plane, as used for mirroring.
            return Transform.CreateReflection(plane);
        }


        #endregion





        #region 族功能




        #region Copy ElementsToCopy

        /// <summary>
        /// 复制多个图元到新文档
        /// </summary>
        /// <param name="sourceDocument">起始文档对象</param>
        /// <param name="elementsToCopy">被复制的图元</param>
        /// <param name="destinationDocument">目标文档对象</param>
        /// <param name="transform">Transform.CreateTranslation(new XYZ(centerXOverRise0, centerY, 0))
        /// </param>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform)
        {
            // Duplicate type names met during the copy are passed to
            // HideAndAcceptDuplicateTypeNamesHandler, whose answer decides how the copy proceeds.
            CopyPasteOptions options = new CopyPasteOptions();

            options.SetDuplicateTypeNamesHandler(
                        new HideAndAcceptDuplicateTypeNamesHandler());
            // Returns the ids of the new elements in destinationDocument, with transform applied
            // to their placement.
            return ElementTransformUtils.CopyElements(sourceDocument,
                        elementsToCopy, destinationDocument, transform,
                        options);
        }

        /// <summary>
        /// 复制多个图元到新视图
        /// </summary>
        /// <param name="sourceView">起始视图</param>
        /// <param name="elementsToCopy">被复制的图元</param>
        /// <param name="destinationView">目标视图</param>
        /// <param name="transform">Transform.CreateTranslation(new XYZ(centerXOverRise0, centerY, 0))
        /// </param>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform transform)
        {
            // View-to-view overload: the ids are elements owned by sourceView, and the copies are
            // placed in destinationView.
            CopyPasteOptions options = new CopyPasteOptions();

            options.SetDuplicateTypeNamesHandler(
                        new HideAndAcceptDuplicateTypeNamesHandler());
            return ElementTransformUtils.CopyElements(sourceView,
                        elementsToCopy, destinationView, transform,
                        options);
        }
        #endregion


        /// <summary>
        /// 设置视口平铺情况定义
        /// </summary>
        /// <param name="view"></param>
        /// <param name="showEdges"></param>
        public static void SetShowEdges(View view, bool showEdges)
        {

        }

        #region 推拉
        #region CopyElement

        public static void FamilySymbolActivate(FamilySymbol familySymbol)
        {
            // An inactive symbol must be activated before instances of it are placed; the IsActive
            // check skips the call when it is already active.
            if (!familySymbol.IsActive)
            {
                familySymbol.Activate();
            }

        }
        #endregion

        #endregion



        #region 材质API

        public static FillPatternElement GetCutPatternWithMaterial(Material material, Document document)
        {
            FillPatternElement fillPatternEle = null;
            // The cut foreground pattern id of the material; the `as` cast gives null when the id
            // does not name a fill pattern element.
            ElementId id = material.CutForegroundPatternId;
            fillPatternEle = document.GetElement(id) as FillPatternElement;
            return fillPatternEle;
        }


        public static FillPatternElement GetSurfacePatternWithMaterial(Material material, Document document)
        {
            FillPatternElement fillPatternEle = null;
            // Same lookup as above for the surface foreground pattern.
            ElementId id = material.SurfaceForegroundPatternId;
            fillPatternEle = document.GetElement(id) as FillPatternElement;
            return fillPatternEle;
        }

        /// <summary>
        /// 将图元材质中剪切面填充替换
        /// </summary>
        /// <param name="fillPatternEle"></param>
        /// <param name="material"></param>
        public static void SetCutPattern(FillPatternElement fillPatternEle, ref Material material)
        {
            // Writes into the material element itself, so the change lands in the document and
            // needs an open transaction.
            material.CutForegroundPatternId = fillPatternEle.Id;
        }

        /// <summary>
        /// 将图元材质中表面填充替换
        /// </summary>
        /// <param name="fillPatternEle"></param>
        /// <param name="material"></param>
        public static void SetSurfacePattern(FillPatternElement fillPatternEle, ref Material material)
        {
            // Same as SetCutPattern, for the surface foreground pattern.
            material.SurfaceForegroundPatternId = fillPatternEle.Id;
        }
        #endregion

        #region 标注门，标高，房间，面积

        public static RoomTag NewRoomTag(Document doc, Room room, UV point, View view)
        {
            // The room is wrapped in a LinkElementId built from its own id, i.e. a room of this
            // document, and the tag is placed at point in view.
            RoomTag roomTag = doc.Create.NewRoomTag(new LinkElementId(room.Id), point, view.Id);
            return roomTag;
        }

        public static IndependentTag NewTag(Document document, View dbview, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            // pnt is the tag head position; addLeader, mode and orientation pass straight through
            // to IndependentTag.Create.
            IndependentTag newTag = IndependentTag.Create(document,
              dbview.Id, referenceToTag, addLeader, tagMode, tagOrientation,
              pnt);
            return newTag;
        }
        #endregion
        #region 面域



        #endregion
        #region 体量：总体量的外部边界线，每一层体量的边界线，与标高的交集

        public static int SetRoomAreaBoundaryLocation(Settings settings, Document doc, int location)
        {
            int originalLocation = 0;
            // Works on the document's area/volume settings; the settings argument is not read.
            AreaVolumeSettings areaVolumeSettings = AreaVolumeSettings.GetAreaVolumeSettings(doc);
            // The old location is read before writing, and returned as an int so the caller can
            // restore it by passing that value back later.
            originalLocation = (int)areaVolumeSettings
              .GetSpatialElementBoundaryLocation(SpatialElementType.Area);
            // The int is cast straight to the enum, so location must be one of
            // SpatialElementBoundaryLocation's values.
            areaVolumeSettings.SetSpatialElementBoundaryLocation(
              (SpatialElementBoundaryLocation)location,
              SpatialElementType.Area);
            return originalLocation;

        }
        #endregion
        #region 铺贴

        #region 相交操作

        public static IList<ReferenceWithContext> FindReferencesWithContextByDirection(Document doc, XYZ pOrigin, XYZ pDirection, View3D pView)
        {
            IList<ReferenceWithContext> referencesWithContext = new List<ReferenceWithContext>();
            // Only walls are tested, and only their faces are reported as hits.
            ElementClassFilter filter = new ElementClassFilter(
              typeof(Wall));

            // The intersector works in pView, which must be a 3D view.
            ReferenceIntersector referenceIntersector =
              new ReferenceIntersector(filter,
                FindReferenceTarget.Face, pView);
            // Casts a ray from pOrigin along pDirection and returns every wall face hit with its
            // proximity.
            referencesWithContext = referenceIntersector.Find(
              pOrigin, pDirection);

            return referencesWithContext;
        }
        #endregion
        #endregion
        #region 创建与结构相关类型

        /// <summary>
        /// 获取结构类型
        /// </summary>
        /// <returns></returns>
        public static Type GetBoundaryConditionsType()
        {
            // Returns the BoundaryConditions class type, not an element.
            return typeof(BoundaryConditions);
        }
        #endregion






        #region 族编辑器



        public static Category GetFamilyCategory(Family family)
        {
            // The family's category as stored on the family.
            return family.FamilyCategory;
        }


        #endregion



        #endregion




        #region 桥架


        public static List<XYZ> GetWireVertex(Wire wire)
        {
            // Vertices are returned in index order 0 .. NumberOfVertices-1.
            List<XYZ> list = new List<XYZ>();
            int numberOfVertices = wire.NumberOfVertices;
            for (int i = 0; i < numberOfVertices; i++)
            {
                list.Add(wire.GetVertex(i));
            }
            return list;
        }

        /// <summary>
        ///  获取导线的电气连接件
        /// </summary>
        /// <param name="wire"></param>
        /// <returns></returns>
        public static List<Connector> GetWireConnectors(Wire wire)
        {
            List<Connector> conList = new List<Connector>();

            // Walks every connector of the wire and keeps only those in the electrical domain.
            ConnectorSetIterator csi = wire.ConnectorManager.Connectors.ForwardIterator();

            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn.Domain == Domain.DomainElectrical)
                {
                    conList.Add(conn);
                }
            }
            return conList;
        }


        public static List<Element> GetEquipmentByConnectors(List<Connector> connectorList)
        {
            List<Element> equipmentList = new List<Element>();
            foreach (Connector conn in connectorList)
            {
                // Connectors with no references are skipped; for the others every referenced
                // connector owned by a FamilyInstance adds its owner.
                ConnectorSet refs = conn.AllRefs;
                if (refs.Size == 0)
                {
                    continue;
                }

                foreach (Connector refer in refs)
                {
                    Element owner = refer.Owner;
                    if (owner is FamilyInstance)
                    {
                        // There is no de-duplication, so the same equipment can appear more than
                        // once when several connectors refer to it.
                        equipmentList.Add(owner);
                    }
                }
            }
            return equipmentList;
        }

        /// <summary>
        /// 获取导线连接的设备
        /// </summary>
        /// <param name="wire"></param>
        /// <param name="startElement"></param>
        /// <param name="endElement"></param>
        public static void GetWireConnectedEquipment(Wire wire, out Element startElement, out Element endElement)
        {
            // Both outputs start as null, which is what the caller gets on every early return and
            // when three or more elements are found.
            startElement = null;
            endElement = null;
            List<Connector> conList = GetWireConnectors(wire);
            if (conList.Count == 0)
            {
                return;
            }

            List<Element> equipments = GetEquipmentByConnectors(conList);
            if (equipments.Count == 0)
            {
                return;
            }
            // With a single element, each wire connector whose origin coincides with the element's
            // location point sets startElement, every other connector sets endElement, both to
            // that same element.
            if (equipments.Count == 1)
            {
                // Assumes the equipment is point-located, so its Location is a LocationPoint.
                XYZ pnt = (equipments[0].Location as LocationPoint).Point;
                foreach (Connector conn in conList)
                {
                    if (conn.Origin.IsAlmostEqualTo(pnt))
                    {
                        startElement = equipments[0];
                    }
                    else
                    {
                        endElement = equipments[0];
                    }
                }
            }
            // With two elements, the one nearer the wire's first curve end is the start; e.g. wire
            // start (0,0,0), equipment at (1,0,0) and (5,0,0) gives start = the first, end = the
            // second.
            if (equipments.Count == 2)
            {
                XYZ wirePoint = (wire.Location as LocationCurve).Curve.GetEndPoint(0);
                XYZ equipmentPoint1 = (equipments[0].Location as LocationPoint).Point;
                XYZ equipmentPoint2 = (equipments[1].Location as LocationPoint).Point;
                if (equipmentPoint1.DistanceTo(wirePoint) < equipmentPoint2.DistanceTo(wirePoint))
                {
                    startElement = equipments[0];
                    endElement = equipments[1];
                }
                else
                {
                    startElement = equipments[1];
                    endElement = equipments[0];
                }
            }
        }


        public static Connector GetDeviceConnector(Element element)
        {
            Connector con = null;
            FamilyInstance fi = element as FamilyInstance;
            // Reads connectors through the instance's MEP model and returns the first electrical
            // one, or null when none exists.
            ConnectorSetIterator csi = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();

            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn.Domain == Domain.DomainElectrical)
                {
                    con = conn;
                    break;
                }
            }
            return con;
        }

        /// <summary>
        /// 设置导线
        /// </summary>
        /// <param name="wire"></param>
        /// <param name="xyzList"></param>
        public static void SetWire(Wire wire, List<XYZ> xyzList)
        {
            if (xyzList.Count > 2)
            {
                // All interior vertices are removed from index 1, then the new interior points
                // are inserted. The wire's own first and last vertices are kept, and xyzList[0]
                // and its last point are not applied.
                for (int i = 1; i < wire.NumberOfVertices - 1; )
                {
                    wire.RemoveVertex(1);
                }
                // Inserting at increasing indices keeps list order; e.g. with a 4-point list,
                // points 1 and 2 go to indices 1 and 2, ending with 4 vertices.
                for (int i = 1; i < xyzList.Count - 1; ++i)
                {
                    wire.InsertVertex(i, xyzList[i]);

                }
            }
            else if (xyzList.Count == 2)
            {
                Element startEquipment;
                Element endEquipment;
                // The old wire's equipment is found first so the new wire can be attached to the
                // same devices.
                GetWireConnectedEquipment(wire, out startEquipment, out endEquipment);

                Connector sCon = null;
                Connector eCon = null;

                // A missing start or end device leaves its connector null, so that end of the new
                // wire is not attached.
                if (startEquipment != null)
                    sCon = GetDeviceConnector(startEquipment);
                if (endEquipment != null)
                    eCon = GetDeviceConnector(endEquipment);
                // The new wire takes the old one's type and wiring type and is placed in the
                // document's active view.
                Wire.Create(wire.Document, wire.GetTypeId(), wire.Document.ActiveView.Id, wire.WiringType, xyzList, sCon, eCon);
                // The old wire is deleted after the new one exists, so the caller's wire reference
                // no longer points to a live element; the new wire's id is not returned.
                wire.Document.Delete(wire.Id);
            }
        }
        #endregion

        #region Selection类

        public static void ClearSelection(Selection selection)
        {
            // Writing an empty id list clears the current selection.
            selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// 设置系统的已选择图元Id列表
        /// </summary>
        /// <param name="selection">用户选择机制，用于设置</param>
        /// <param name="selElements">所选图元</param>
        public static void SetSelection(Selection selection, List<Element> selElements)
        {
            // The whole selection is replaced by these elements, not added to.
            List<ElementId> elementIds = new List<ElementId>();
            foreach (Element ele in selElements)
            {
                elementIds.Add(ele.Id);
            }
            selection.SetElementIds(elementIds);
        }

        /// <summary>
        /// 向现有的已选择图元Id列表中添加图元
        /// </summary>
        /// <param name="element">指定图元</param>
        public static void AddToSelection(Selection selection, Element element)
        {
            // The id is added to the fetched collection and the whole collection is written back
            // with SetElementIds.
            ICollection<ElementId> elementIds = selection.GetElementIds();
            elementIds.Add(element.Id);
            selection.SetElementIds(elementIds);
        }

        #endregion

        public static XYZ GetFaceFaceNormal(PlanarFace planarFace)
        {
            // Returns the face's normal as given by PlanarFace.FaceNormal.
            return planarFace.FaceNormal;
        }

        public static List<Autodesk.Revit.DB.Curve> GetWireCurve(Wire wire, View view)
        {
            List<Autodesk.Revit.DB.Curve> curvearray = new List<Autodesk.Revit.DB.Curve>();
            // Chamfer wires become one straight line per consecutive vertex pair; e.g. 4 vertices
            // give 3 lines.
            if (wire.WiringType == WiringType.Chamfer)
            {
                for (int i = 1; i < wire.NumberOfVertices; i++)
                {

                    XYZ p1 = wire.GetVertex(i - 1);
                    XYZ p2 = wire.GetVertex(i);

                    Autodesk.Revit.DB.Line h1 = Autodesk.Revit.DB.Line.CreateBound(p1, p2);
                    curvearray.Add(h1);
                }

            }
            else
            {
                // Other wiring types are read from the wire's geometry in the given view, and only
                // the first geometry object is used as a spline.
                Autodesk.Revit.DB.Options g = new Autodesk.Revit.DB.Options();
                g.View = view;
                List<GeometryObject> geos = GetGeometryObjectArray(wire.get_Geometry(g));
                if (geos.Count > 0) curvearray.Add(geos[0] as Autodesk.Revit.DB.NurbSpline);
            }
            return curvearray;
        }


        #region 导线连接

        /// <summary>
        /// 获取倒角线控制点列表（小写线和大写线对应的）
        /// </summary>
        /// <param name="wire"></param>
        /// <returns></returns>
        public static List<XYZ> GetChamferWireCtrlPoints(Document doc, Wire wire)
        {
            // Returns one point per vertex, each passed through BradaDor.SetZToZero; doc is not
            // read.
            List<XYZ> wirePoints = new List<XYZ>();
            int vertexCount = wire.NumberOfVertices;
            for (int i = 0; i < vertexCount; ++i)
            {
                wirePoints.Add(BradaDor.SetZToZero(wire.GetVertex(i)));
            }
            return wirePoints;
        }

        /// <summary>
        /// Wire连接的操作（供静态类其他地方调用，静态类和其他类的连接操作都可以用该函数）
        /// </summary>
        /// <param name="refer1">连接目标1的点选参照</param>
        /// <param name="refer2">连接目标2的点选参照</param>
        /// <param name="doc">revit文档对象</param>
        public static void ConnectWires(Reference refer1, Reference refer2, Document doc)
        {
            string msg = string.Empty;
            // Both references must pick wires; the `as` cast gives null otherwise.
            Wire wire1 = doc.GetElement(refer1) as Wire;
            Wire wire2 = doc.GetElement(refer2) as Wire;

            //点选过滤的时候，空间不好选取轴线，这个平面问题导致轴线都统一偏移到0平面，从而在后续计算的时候会发生问题，这边直接进行Z轴为0平面的偏移
            XYZ globalPoint1 = BradaDor.SetZToZero(refer1.GlobalPoint);
            XYZ globalPoint2 = BradaDor.SetZToZero(refer2.GlobalPoint);
            View view = wire1.Document.ActiveView;
            List<XYZ> wire1Pnts = new List<XYZ>();
            List<XYZ> wire2Pnts = new List<XYZ>();
            wire1Pnts = GetChamferWireCtrlPoints(doc, wire1);
            wire2Pnts = GetChamferWireCtrlPoints(doc, wire2);
            // Both wires are reshaped here; on failure msg holds the text shown to the user.
            bool bl = ChangeWiresLocationCurve(ref wire1, ref wire2, globalPoint1, globalPoint2, ref msg);
            if (!bl)
            {
                // On failure the user sees the message and no connectors are joined.
                HYMessageBox.Information(msg);
                return;
            }


            // After reshaping, the wires share an end point, so their connectors can be joined.
            ConnectWire(wire1, wire2);

        }


        public static void WireConnect(Reference ref1, Reference ref2, Document doc)
        {
            Wire wire1 = doc.GetElement(ref1) as Wire;
            Wire wire2 = doc.GetElement(ref2) as Wire;
            View view = wire1.Document.ActiveView;
            List<XYZ> wire1Pnts = new List<XYZ>();
            List<XYZ> wire2Pnts = new List<XYZ>();
            wire1Pnts = GetChamferWireCtrlPoints(((Element)wire1).Document, wire1);
            wire2Pnts = GetChamferWireCtrlPoints(((Element)wire2).Document, wire2);
            // The search starts from 10,000,000 so any realistic vertex pair replaces it.
            double distance = 1000 * 1000 * 10;
            int firstIndex = 0;
            int lastIndex = 0;
            // Compares every vertex of wire1 with every vertex of wire2 and keeps the closest
            // pair's indices.
            for (int i = 0; i < wire1Pnts.Count; i++)
            {
                XYZ point1 = wire1Pnts[i];
                for (int j = 0; j < wire2Pnts.Count; j++)
                {
                    XYZ point2 = wire2Pnts[j];

                    if (point1.DistanceTo(point2) < distance)
                    {
                        distance = point1.DistanceTo(point2);
                        firstIndex = i;
                        lastIndex = j;
                    }
                }
            }

            int newIndex1 = 0;
            // The neighbour is the next vertex when the nearest one is the first, otherwise the
            // previous; e.g. nearest index 3 of 4 gives neighbour 2, nearest 0 gives 1.
            if (firstIndex == 0) newIndex1 = firstIndex + 1;
            else newIndex1 = firstIndex - 1;

            int newIndex2 = 0;
            if (lastIndex == 0) newIndex2 = lastIndex + 1;
            else newIndex2 = lastIndex - 1;

            // Each line runs from the neighbour to the nearest vertex, so its direction points
            // toward the end being joined.
            Autodesk.Revit.DB.Line line1 = Autodesk.Revit.DB.Line.CreateBound(wire1Pnts[newIndex1], wire1Pnts[firstIndex]);

            Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(wire2Pnts[newIndex2], wire2Pnts[lastIndex]);
            XYZ dir11 = (line1.GetEndPoint(1) - line1.GetEndPoint(0)).Normalize();
            XYZ dir22 = (line2.GetEndPoint(1) - line2.GetEndPoint(0)).Normalize();
            //当两根导线平行时，直接更改端点，否则更改交点
            if (dir11.IsAlmostEqualTo(dir22) || dir11.IsAlmostEqualTo(-dir22))
            {
                // In the parallel case wire2's nearest vertex is moved onto wire1's nearest
                // vertex.
                XYZ point = line1.GetEndPoint(1);
                wire2.InsertVertex(lastIndex, point);
                // Inserting at lastIndex pushes the old vertex to lastIndex+1, which is then
                // removed; together the two calls replace one vertex.
                wire2.RemoveVertex(lastIndex + 1);
                ConnectWire(wire1, wire2);
            }
            else
            {
                IntersectionResultArray IntersectsPath = new IntersectionResultArray();
                ((Autodesk.Revit.DB.Curve)line2).Intersect((Autodesk.Revit.DB.Curve)line1, out IntersectsPath);
                // A non-null result from the bounded segments is taken as the two wires already
                // crossing, and the user is asked to choose again.
                if (IntersectsPath != null)
                {
                    HYMessageBox.Show("选择的导线相交，请重新选择。");
                    return;
                }
                // Unbound lines through the two end segments give the point where their extensions
                // meet.
                Autodesk.Revit.DB.Line nline1 = Autodesk.Revit.DB.Line.CreateUnbound(wire1Pnts[newIndex1], wire1Pnts[firstIndex] - wire1Pnts[newIndex1]);
                Autodesk.Revit.DB.Line nline2 = Autodesk.Revit.DB.Line.CreateUnbound(wire2Pnts[newIndex2], wire2Pnts[lastIndex] - wire2Pnts[newIndex2]);

                nline2.Intersect(nline1, out IntersectsPath);

                if (IntersectsPath != null)
                {
                    // Both wires' nearest vertices are moved onto the meeting point, each by the
                    // insert-then-remove pattern.
                    XYZ point = IntersectsPath[0].XYZPoint;
                    try
                    {
                        wire1.InsertVertex(firstIndex, point);
                        wire1.RemoveVertex(firstIndex + 1);
                    }
                    catch { }

                    // Each wire has its own try, so a failure on wire1 does not stop the edit of
                    // wire2.
                    try
                    {
                        wire2.InsertVertex(lastIndex, point);
                        wire2.RemoveVertex(lastIndex + 1);
                    }
                    catch { }
                }
                else
                {
                    // With no meeting point, wire2's nearest vertex is moved onto wire1's nearest
                    // vertex, as in the parallel case.
                    XYZ point = wire1Pnts[firstIndex];
                    wire2.InsertVertex(lastIndex, point);
                    wire2.RemoveVertex(lastIndex + 1);
                }


                ConnectWire(wire1, wire2);
            }

        }

        /// <summary>
        /// 计算平滑后的WIRE的曲线参数
        /// </summary>
        /// <param name="wire1"></param>
        /// <param name="wire2"></param>
        /// <param name="globalPoint1"></param>
        /// <param name="globalPoint2"></param>
        /// <returns></returns>
        private static bool ChangeWiresLocationCurve(ref Wire wire1, ref Wire wire2, Autodesk.Revit.DB.XYZ globalPoint1, Autodesk.Revit.DB.XYZ globalPoint2, ref string connMsg)
        {
            connMsg = string.Empty;
            List<XYZ> wire1Pnts = new List<XYZ>();
            List<XYZ> wire2Pnts = new List<XYZ>();

            wire1Pnts = GetChamferWireCtrlPoints(((Element)wire1).Document, wire1);
            wire2Pnts = GetChamferWireCtrlPoints(((Element)wire2).Document, wire2);
            // The joining point is computed from flattened vertices; null means no usable point
            // was found.
            XYZ intersectPoint = GetIntersectPointTwoWires(wire1Pnts, wire2Pnts);
            if (intersectPoint == null)
            {
                connMsg = "导线位置关系不合适！";
                return false;
            }


            // wire1 is edited first, and wire2 only when wire1 gave no error message.
            connMsg = ChangeWireCtrlPoints(ref wire1, globalPoint1, intersectPoint);
            if (string.IsNullOrEmpty(connMsg))
            {
                connMsg = ChangeWireCtrlPoints(ref wire2, globalPoint2, intersectPoint);
            }
            // Regenerating updates geometry and connector positions after the vertex edits, before
            // the caller joins connectors.
            wire1.Document.Regenerate();
            // Success means both edits returned an empty message.
            if (string.IsNullOrEmpty(connMsg))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// 改变wire的控制点，若有需要会插入交点
        /// </summary>
        /// <param name="wire"></param>
        /// <param name="pickPoint"></param>
        /// <param name="intersectPoint"></param>
        private static string ChangeWireCtrlPoints(ref Wire wire, XYZ pickPoint, XYZ intersectPoint)
        {
            string msg = string.Empty;
            List<XYZ> wirePointList = GetChamferWireCtrlPoints(((Element)wire).Document, wire);
            int wirePointsCount = wirePointList.Count;
            //拾取点的放置
            int pickPointPositionIndex = GetPointPositionIndexOnWire(wirePointList, pickPoint);
            //交点的放置
            int intersectPositionIndex = GetPointPositionIndexOnWire(wirePointList, intersectPoint);

            // -1 means the point is at or before the first vertex (or matched nothing); the point
            // is then added as a new first vertex at index 0.
            if (intersectPositionIndex == -1)
            {
                // -2 (fewer than two points) falls through every branch, so the wire is left
                // unchanged and the message stays empty.
                wire.InsertVertex(intersectPositionIndex + 1, intersectPoint);
            }
            //都是减一的原因是在改变控制点的时候也会直接增加一个控制点
            else if (intersectPositionIndex == wirePointsCount - 1)
            {
                // A point past the last vertex replaces the last vertex: the insert pushes the old
                // one to the next index, which is then removed.
                wire.InsertVertex(intersectPositionIndex, intersectPoint);
                wire.RemoveVertex(intersectPositionIndex + 1);
            }
            else if (intersectPositionIndex > -1 && intersectPositionIndex < wirePointsCount - 1)
            {
                //三段情况
                if (intersectPositionIndex < pickPointPositionIndex)
                {
                    msg = AddAndDeleteChamferPoints(ref wire, intersectPositionIndex, intersectPoint, false);
                }
                else if (intersectPositionIndex == pickPointPositionIndex)
                {
                    //插入的交点在PickPointPosition上
                    XYZ controlPoint = BradaDor.SetZToZero(wirePointList[pickPointPositionIndex]);
                    // Same segment: if the pick is nearer that control point than the joining
                    // point (or equally near), the start part is kept; otherwise the end part.
                    double dis1 = pickPoint.DistanceTo(controlPoint);
                    double dis2 = intersectPoint.DistanceTo(controlPoint);
                    if (dis1 <= dis2)
                    {
                        msg = AddAndDeleteChamferPoints(ref wire, intersectPositionIndex, intersectPoint, true);
                    }
                    else
                    {
                        msg = AddAndDeleteChamferPoints(ref wire, intersectPositionIndex, intersectPoint, false);
                    }
                }
                else
                {
                    msg = AddAndDeleteChamferPoints(ref wire, intersectPositionIndex, intersectPoint, true);
                }


            }
            return msg;
        }
        /// <summary>
        /// 增加折点，删除其他的折点，保留两个折点
        /// </summary>
        /// <param name="wire"></param>
        /// <param name="insertIndex"></param>
        /// <param name="insertPoint"></param>
        /// <param name="beMax"></param>
        /// <returns></returns>
        private static string AddAndDeleteChamferPoints(ref Wire wire, int insertIndex, XYZ insertPoint, bool beMax = true)
        {
            try
            {
                List<XYZ> wirePoints = new List<XYZ>();
                // beMax true keeps vertices 0..insertIndex and then the new point, so the wire
                // ends at the joining point.
                if (beMax)
                {
                    for (int i = 0; i <= insertIndex; i++)
                    {
                        wirePoints.Add(BradaDor.SetZToZero(wire.GetVertex(i)));
                    }
                    wirePoints.Add(insertPoint);
                }
                else
                {
                    // beMax false starts at the new point and then vertices insertIndex+1 ..
                    // NumberOfVertices-2; the last vertex is left out because the wire keeps its
                    // own last vertex below.
                    wirePoints.Add(insertPoint);
                    for (int i = insertIndex + 1; i < wire.NumberOfVertices - 1; i++)
                    {
                        wirePoints.Add(BradaDor.SetZToZero(wire.GetVertex(i)));
                    }
                }
                //移除原有的控制点，重新设置，若点删除失败表示连接失败
                for (int i = 1; i < wire.NumberOfVertices - 1; )
                {
                    wire.RemoveVertex(i);
                }

                if (beMax)
                {
                    // Example beMax true, 5 vertices, insertIndex 1: list [v0,v1,P]; after
                    // clearing [v0,v4]; inserting gives [v0,v1,P,v4].
                    for (int i = 1; i < wirePoints.Count; i++)
                    {
                        wire.InsertVertex(i, wirePoints[i]);
                    }
                    // Removing index wirePoints.Count drops the wire's old last vertex; in the
                    // example index 3, leaving [v0,v1,P].
                    wire.RemoveVertex(wirePoints.Count);
                }
                else
                {
                    // Example beMax false, 5 vertices, insertIndex 2: list [P,v3]; after clearing
                    // [v0,v4]; inserting at i+1 gives [v0,P,v3,v4].
                    for (int i = 0; i < wirePoints.Count; i++)
                    {
                        wire.InsertVertex(i + 1, wirePoints[i]);
                    }
                    // Removing index 0 drops the old first vertex; in the example this leaves
                    // [P,v3,v4].
                    wire.RemoveVertex(0);
                }
                wire.Document.Regenerate();
            }
            catch (Exception)
            {
                // Any exception from the vertex edits or regeneration returns this fixed message;
                // an empty string means success.
                return "截取端导线已连接，不支持该情况连接操作！";
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取两个导线之间的交点
        /// </summary>
        /// <param name="wirePoints1"></param>
        /// <param name="wirePoints2"></param>
        /// <returns></returns>
        private static XYZ GetIntersectPointTwoWires(List<XYZ> wirePoints1, List<XYZ> wirePoints2)
        {
            XYZ connPoint = null;
            // Both wires need at least two vertices; otherwise no point is returned.
            if (wirePoints1 == null || wirePoints1.Count < 2 ||
                wirePoints2 == null || wirePoints2.Count < 2)
                return connPoint;

            //若都为小写线则直接计算延长线交点
            if (wirePoints1.Count == 2 && wirePoints2.Count == 2)
            {
                connPoint = GetIntersectPointWiresTwoEndpoint(wirePoints1, wirePoints2);
            }
            else
            {
                connPoint = GetIntersectPointWiresMoreEndpoint(wirePoints1, wirePoints2);
            }
            return connPoint;
        }

        /// <summary>
        /// 获取两根线之间的交点，当都为小线的时候直接求交点，免去其他计算步骤，提高效率
        /// </summary>
        /// <param name="wirePoints1">第一根线的控制点（都需要为平面点）</param>
        /// <param name="wirePoints2">第二根线的控制点（都需要为平面点）</param>
        /// <returns></returns>
        private static XYZ GetIntersectPointWiresTwoEndpoint(List<XYZ> wirePoints1, List<XYZ> wirePoints2)
        {
            XYZ connPoint = null;
            XYZ point1First = BradaDor.SetZToZero(wirePoints1.First());
            XYZ point1Last = BradaDor.SetZToZero(wirePoints1.Last());
            // Each two-point wire becomes one line between its flattened end points.
            HYLine line1 = new HYLine(point1First, point1Last);
            XYZ point2First = BradaDor.SetZToZero(wirePoints2.First());
            XYZ point2Last = BradaDor.SetZToZero(wirePoints2.Last());
            HYLine line2 = new HYLine(point2First, point2Last);
            // When the two wires lie on one line, the join is the midpoint between their nearest
            // ends.
            if (line1.IsLineOnLine(line2.Line))
            {
                // Example: wire1 (0,0)-(10,0), wire2 (14,0)-(20,0): wire1's end nearer (14,0) is
                // (10,0), wire2's end nearer that is (14,0), giving (12,0).
                XYZ tempPnt1 = point1First.DistanceTo(point2First) < point1Last.DistanceTo(point2First) ? point1First : point1Last;
                XYZ tempPnt2 = tempPnt1.DistanceTo(point2First) < tempPnt1.DistanceTo(point2Last) ? point2First : point2Last;
                connPoint = tempPnt1.Add(tempPnt2) / 2;
            }
            else
            {
                // Otherwise both lines are extended without bounds so their crossing is found even
                // beyond the drawn ends.
                line1.MakeUnBound();
                line2.MakeUnBound();
                connPoint = line1.IntersectionPoint(line2.Line);
            }
            return connPoint;
        }

        /// <summary>
        /// 获取存在小写线条不同线条之间的交点
        /// </summary>
        /// <param name="wirePoints1"></param>
        /// <param name="wirePoints2"></param>
        /// <returns></returns>
        private static XYZ GetIntersectPointWiresMoreEndpoint(List<XYZ> wirePoints1, List<XYZ> wirePoints2)
        {
            XYZ connPoint = null;
            List<XYZ> pointList = new List<XYZ>();
            // Tests every segment of wire1 against every segment of wire2; segments whose HYLine
            // has no Line are skipped.
            for (int i = 0; i < wirePoints1.Count - 1; ++i)
            {
                HYLine tempHYLine = GetWireLineOnPlanFace(wirePoints1[i], wirePoints1[i + 1]);
                if (tempHYLine.Line == null)
                    continue;
                for (int j = 0; j < wirePoints2.Count - 1; ++j)
                {
                    HYLine tempHYLine1 = GetWireLineOnPlanFace(wirePoints2[j], wirePoints2[j + 1]);
                    if (tempHYLine1.Line == null)
                        continue;
                    XYZ tempPoint = tempHYLine.IntersectionPoint(tempHYLine1.Line);
                    if (tempPoint != null)
                    {
                        pointList.Add(tempPoint);
                    }
                }
            }

            // No crossing falls back to extended end segments, exactly one crossing is the answer,
            // and two or more give null.
            if (pointList.Count < 1)
            {
                connPoint = GetIntersectPointOnExtendLine(wirePoints1, wirePoints2);
            }
            else if (pointList.Count == 1)
            {
                connPoint = pointList.First();
            }
            return connPoint;
        }

        /// <summary>
        /// 获取延长线的交点
        /// </summary>
        /// <param name="wirePoints1"></param>
        /// <param name="wirePoints2"></param>
        /// <returns></returns>
        private static XYZ GetIntersectPointOnExtendLine(List<XYZ> wirePoints1, List<XYZ> wirePoints2)
        {
            XYZ connPointOnZeroFace = null;
            List<HYLine> wireLines1 = GetWireEndPointLines(wirePoints1);
            List<HYLine> wireLines2 = GetWireEndPointLines(wirePoints2);
            // A wire with no usable segment gives null.
            if (wireLines1.Count < 1 || wireLines2.Count < 1)
                return connPointOnZeroFace;
            // With one segment each, the two segments are intersected as they are, without
            // extending them here.
            if (wireLines1.Count == 1 && wireLines2.Count == 1)
            {
                connPointOnZeroFace = wireLines1.First().IntersectionPoint(wireLines2.First().Line);
                return connPointOnZeroFace;
            }
            connPointOnZeroFace = GetIntersectPointTwoSpecialWireLines(wireLines1, wireLines2);
            return connPointOnZeroFace;
        }

        /// <summary>
        /// 两个特殊导线
        /// </summary>
        /// <param name="firstWireLines"></param>
        /// <param name="secondWireLines"></param>
        /// <returns></returns>
        private static XYZ GetIntersectPointTwoSpecialWireLines(List<HYLine> firstWireLines, List<HYLine> secondWireLines)
        {
            List<XYZ> pointList = new List<XYZ>();
            XYZ point = null;
            for (int i = 0; i < firstWireLines.Count; ++i)
            {
                // Only the first and last segment of each wire are extended; interior segments
                // stay bounded.
                HYLine firLine = firstWireLines[i];
                if (i == 0 || i == firstWireLines.Count - 1)
                {
                    firLine.MakeUnBound();
                }
                for (int j = 0; j < secondWireLines.Count; ++j)
                {
                    HYLine secLine = secondWireLines[j];
                    if (j == 0 || j == secondWireLines.Count - 1)
                    {
                        secLine.MakeUnBound();
                    }

                    point = firLine.IntersectionPoint(secLine.Line);
                    if (point == null)
                        continue;
                    //选择延长线上的点
                    if (firstWireLines.Count > 1)
                    {
                        //选择延长线方向为同一方向，取靠近第一根导线的那根
                        if (i == 0 && firLine.IsPointOnLineExtension(point) && !CheckPointOnSpecEndPoint(firLine.StartPoint, firLine.EndPoint, point))
                            continue;
                        // Likewise a hit on the extension of a last segment counts only if it lies
                        // beyond that segment's end point.
                        if (i == firstWireLines.Count - 1 && firLine.IsPointOnLineExtension(point) && !CheckPointOnSpecEndPoint(firLine.EndPoint, firLine.StartPoint, point))
                            continue;
                    }
                    if (secondWireLines.Count > 1)
                    {
                        if (j == 0 && secLine.IsPointOnLineExtension(point) && !CheckPointOnSpecEndPoint(secLine.StartPoint, secLine.EndPoint, point))
                            continue;
                        if (j == secondWireLines.Count - 1 && secLine.IsPointOnLineExtension(point) && !CheckPointOnSpecEndPoint(secLine.EndPoint, secLine.StartPoint, point))
                            continue;
                    }
                    pointList.Add(point);
                }
            }
            // Only a single candidate is accepted; zero or several give null.
            if (pointList.Count == 1)
                point = pointList.First();
            else
                point = null;
            return point;
        }

        /// <summary>
        /// 判断交点是否在指定端点附近
        /// </summary>
        /// <param name="firstPnt"></param>
        /// <param name="endPnt"></param>
        /// <param name="intersectPoint"></param>
        /// <returns></returns>
        private static bool CheckPointOnSpecEndPoint(XYZ firstPnt, XYZ endPnt, XYZ intersectPoint)
        {
            double dis1 = firstPnt.DistanceTo(intersectPoint);
            double dis2 = endPnt.DistanceTo(intersectPoint);
            // Strict comparison, so a point equally far from both ends returns false.
            if (dis1 < dis2)
                return true;
            return false;
        }

        /// <summary>
        /// 返回wire端点组成的线
        /// </summary>
        /// <param name="wirePoints"></param>
        /// <returns></returns>
        private static List<HYLine> GetWireEndPointLines(List<XYZ> wirePoints)
        {
            List<HYLine> lines = new List<HYLine>();
            // Fewer than two points yields an empty list, which callers treat as having no line.
            if (wirePoints.Count < 2)
                return lines;
            for (int i = 0; i < wirePoints.Count - 1; ++i)
            {
                // One line per consecutive vertex pair, flattened; pairs whose HYLine has no Line
                // are skipped.
                HYLine lin = GetWireLineOnPlanFace(wirePoints[i], wirePoints[i + 1]);
                if (lin.Line != null)
                    lines.Add(lin);
            }
            return lines;
        }

        /// <summary>
        ///  得到转化到高度为0的平面的线
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private static HYLine GetWireLineOnPlanFace(XYZ startPoint, XYZ endPoint)
        {
            // Both ends go through BradaDor.SetZToZero before the HYLine is built.
            return new HYLine(BradaDor.SetZToZero(startPoint), BradaDor.SetZToZero(endPoint));
        }

        /// <summary>
        /// 获取点位于哪个线段位置,返回值和节点值的关系：是i，节点值是i，
        /// 是-1：第一节点，也返回该值（拾取到第一个节点）
        /// 是i+1，节点值是i+1
        /// 是wirePoints.Count-1：最后节点，返回该值
        /// -2：控制点不足
        /// </summary>
        /// <param name="wirePoints"></param>
        /// <param name="insertionPoint"></param>
        /// <returns></returns>
        private static int GetPointPositionIndexOnWire(List<XYZ> wirePoints, XYZ insertionPoint)
        {
            // Trace for points A(0,0), B(10,0), C(10,10): a point at A or at (-4,0) gives -1; at B
            // or on AB gives 0; at C or on BC gives 1; at (10,15) beyond C gives 2.
            if (wirePoints == null || wirePoints.Count < 2) return -2;
            // The tested point is flattened the same way as the vertices so only plan positions
            // are compared.
            insertionPoint = BradaDor.SetZToZero(insertionPoint);
            // -1 is also what comes back when the point matches no vertex, segment or extension.
            int pointPositionIndex = -1;
            XYZ tempPoint1 = null;
            XYZ tempPoint2 = null;
            //调整此数值，一定程度上可以增加拾取的精确度
            double coutOffNum = 0.001;
            int wirePointCount = wirePoints.Count;
            for (int i = 0; i < wirePointCount - 1; ++i)
            {
                tempPoint1 = BradaDor.SetZToZero(wirePoints[i]);

                //当定点为某一个控制点时的情形
                if (tempPoint1.IsAlmostEqualTo(insertionPoint, coutOffNum))
                {
                    pointPositionIndex = i - 1;
                    break;
                }

                tempPoint2 = BradaDor.SetZToZero(wirePoints[i + 1]);

                //当定点为某一个控制点时的情形
                if (tempPoint2.IsAlmostEqualTo(insertionPoint, coutOffNum))
                {
                    pointPositionIndex = i;
                    break;
                }

                HYLine tempHyLine = new HYLine(tempPoint1, tempPoint2);

                //点是在折线线上情况
                if (tempHyLine.IsPointOnLine(insertionPoint))
                {
                    pointPositionIndex = i;
                    break;
                }

                //判断定点在线段延长线上情况
                //当定点位于第一线段上时
                if (i == 0)
                {
                    //并且位于第一条线段的延长线上的情况
                    if (tempHyLine.IsPointOnLineExtension(insertionPoint))
                    {
                        //判断定点为位于第几个线段上
                        //计算前一个线段的单位方向向量
                        XYZ FormerUnitDirectionVector = (tempPoint1 - insertionPoint).Normalize();
                        //计算后一个线段的单位方向向量
                        XYZ BackwardUnitDirectionVector = (tempPoint2 - tempPoint1).Normalize();
                        //若两个向量相等则在第一段的延长线上，反之在第二段的延长线上
                        if (FormerUnitDirectionVector.IsAlmostEqualTo(BackwardUnitDirectionVector, coutOffNum))
                        {
                            pointPositionIndex = i - 1;
                            break;
                        }
                        else
                        {
                            if (tempHyLine.IsPointOnLine(insertionPoint))
                            {
                                pointPositionIndex = i;
                                break;
                            }
                        }
                    }
                }

                //当拾取点位于最后一个线段的方向上
                if (i == wirePointCount - 2)
                {
                    if (tempHyLine.IsPointOnLineExtension(insertionPoint))
                    {
                        //判断是在前一个线段的方向上还是在最后一个线段的方向上
                        XYZ FormerUnitDirectionVector = (insertionPoint - tempPoint2).Normalize();
                        //计算后一个线段的单位方向向量
                        XYZ BackwardUnitDirectionVector = (tempPoint2 - tempPoint1).Normalize();
                        if (FormerUnitDirectionVector.IsAlmostEqualTo(BackwardUnitDirectionVector, coutOffNum))
                        {
                            pointPositionIndex = i + 1;
                            break;
                        }

                    }
                    else if (tempHyLine.IsPointOnLine(insertionPoint))
                    {
                        pointPositionIndex = i;
                        break;
                    }

                }
            }
            return pointPositionIndex;
        }
        #endregion




        #region 连接操作2016-09-10

        /// <summary>
        /// 连接导线
        /// </summary>
        /// <param name="wire1"></param>
        /// <param name="wire2"></param>
        /// <returns></returns>
        private static bool ConnectWire(Wire wire1, Wire wire2)
        {
            List<Connector> t1 = GetWireConnectors(wire1);
            List<Connector> t2 = GetWireConnectors(wire2);

            // Checks every electrical connector pair of the two wires and joins only the first
            // pair whose origins lie within 0.00001.
            foreach (Connector conn1 in t1)
            {
                foreach (Connector conn2 in t2)
                {
                    XYZ point1 = conn1.Origin;
                    XYZ point2 = conn2.Origin;
                    if (point1.DistanceTo(point2) < 0.00001)
                    {
                        conn1.ConnectTo(conn2);
                        // Returns true after the first join; false when no pair coincides.
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion



        #region 模型空间




        public static void GetDocumentFamilies(Dictionary<string, List<Family>> mapCatToFam, Document docForExport)
        {
            FilteredElementCollector col = new FilteredElementCollector(docForExport);

            //选择出所有可编辑的族
            List<Family> listFamily = col.OfClass(typeof(Family)).WhereElementIsNotElementType().Where(e => ((Family)e).IsEditable &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_TitleBlocks &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2006020 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericAnnotation &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2000263 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2006045 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2000400 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_DetailComponents &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2006040 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2000172 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2005027 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_RoomTags &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_CurtainWallPanels &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2005252 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2009021 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_AreaTags &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2005130 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2005002 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2008129 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2008133 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2005025 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2008127 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2008004 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2005026 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != -2000133 &&
                            ((Family)e).FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_Parking).Cast<Family>().ToList();

            // Families are grouped by category name into the caller's dictionary; existing lists
            // are appended to, so calling twice with the same dictionary adds the families again.
            foreach (Family family in listFamily)
            {
                if (mapCatToFam.ContainsKey(family.FamilyCategory.Name))
                    mapCatToFam[family.FamilyCategory.Name].Add(family);
                else
                {
                    List<Family> listFamilyTmp = new List<Family>();
                    listFamilyTmp.Add(family);
                    mapCatToFam.Add(family.FamilyCategory.Name, listFamilyTmp);
                }
            }
        }

        /// <summary>
        /// 获取高版本偏移量
        /// </summary>
        /// <returns></returns>
        public static double AddOffsetInVersion(int length = 6)
        {
            // Returns the constant 55 for every call.
            return 55;
        }




        #endregion



        #region 导线选择

        /// <summary>
        /// 获取导线的全部顶点
        /// </summary>
        /// <param name="wire"></param>
        /// <returns></returns>
        public static List<XYZ> getWireVertexs(Wire wire)
        {
            List<XYZ> vertexs = new List<XYZ>();
            int vertexCount = wire.NumberOfVertices;
            for (int i = 0; i < vertexCount; i++)
            {
                // Vertices in index order, with their Z values kept.
                vertexs.Add(wire.GetVertex(i));
            }
            return vertexs;
        }

        #endregion
        /// <summary>
        /// 镜像图元
        /// </summary>
        /// <param name="document">文档</param>
        /// <param name="elementsToMirror">图元集合</param>
        /// <param name="plane">镜像面</param>
        /// <param name="mirrorCopies">是否复制镜像</param>
        public static void MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies = true)
        {
            // With mirrorCopies true mirrored copies are created; with false the original elements
            // are moved.
            ElementTransformUtils.MirrorElements(document, elementsToMirror, plane, mirrorCopies);
        }

        /// <summary>
        /// 参照平面获得参照
        /// </summary>
        /// <param name="rPlane"></param>
        /// <returns></returns>
        public static Reference GetReference(ReferencePlane rPlane)
        {
            return rPlane.GetReference();
        }
        /// <summary>
        /// 镜像图元并返回新图元
        /// </summary>
        /// <param name="document"></param>
        /// <param name="elementsToMirror"></param>
        /// <param name="plane"></param>
        /// <param name="builtCategory"></param>
        /// <param name="mirrorCopies"></param>
        /// <returns></returns>
        public static List<ElementId> MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, BuiltInCategory builtCategory, bool mirrorCopies = true)
        {
            List<ElementId> families = new List<ElementId>();
            // The ids returned by MirrorElements are turned into a list; builtCategory is not
            // read.
            families = ElementTransformUtils.MirrorElements(document, elementsToMirror, plane, mirrorCopies).ToList();

            return families;
        }
        /// <summary>
        /// 设置浮动矩形
        /// </summary>
        /// <param name="data"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        public static void SetFloatingRectangle(ref DockablePaneProviderData data, int left, int top, int right, int bottom)
        {


            // The Rectangle is built from left, top, right, bottom and set as the pane's initial
            // floating rectangle.
            data.InitialState.SetFloatingRectangle(new Autodesk.Revit.DB.Rectangle(left, top, right, bottom));
        }

        /// <summary>
        /// 左上角位置
        /// </summary>
        /// <param name="cmdData"></param>
        /// <returns></returns>
        public static System.Drawing.Point GetRevitTopLeftPoint(ExternalCommandData cmdData)
        {
            // DrawingAreaExtents gives the drawing area in screen coordinates, so the point is its
            // top-left corner on screen.
            Autodesk.Revit.DB.Rectangle revitRect = cmdData.Application.DrawingAreaExtents;
            System.Drawing.Point topLeftPoint = new System.Drawing.Point(revitRect.Left, revitRect.Top);
            return topLeftPoint;
        }
        /// <summary>
        /// 获取视图名称
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static string GetViewName(View view)
        {
            // Returns the view's current name.
            return view.Name;
        }
        /// <summary>
        /// 设置视图名称
        /// </summary>
        /// <param name="view"></param>
        /// <param name="strName"></param>
        public static void SetViewName(ref View view, string strName)
        {
            // Renames the view element; the rename needs an open transaction.
            view.Name = strName;
        }




        #region 修改线条样式

        /// <summary>
        /// 修改填充模式线条ID
        /// </summary>
        /// <param name="fillRegionType"></param>
        /// <param name="idFillType"></param>
        public static void SetFillPatternId(ref FilledRegionType fillRegionType, ElementId idFillType)
        {
            // The foreground pattern of the filled region type is changed for every region using
            // that type.
            fillRegionType.ForegroundPatternId = idFillType;
        }

        /// <summary>
        /// 获取填充线条ID
        /// </summary>
        /// <param name="fillRegionType"></param>
        /// <returns></returns>
        public static ElementId GetFillPatternId(FilledRegionType fillRegionType)
        {
            ElementId fillTypeId = null;
            // Reads the foreground pattern id of the filled region type.
            fillTypeId = fillRegionType.ForegroundPatternId;
            return fillTypeId;
        }

        /// <summary>
        /// 设置填充线条颜色
        /// </summary>
        /// <param name="fillRegionType"></param>
        /// <param name="color"></param>
        public static void SetFillRegionColor(ref FilledRegionType fillRegionType, Autodesk.Revit.DB.Color color)
        {
            // Sets the foreground pattern colour of the filled region type.
            fillRegionType.ForegroundPatternColor = color;
        }

        /// <summary>
        /// 获取填充线条颜色
        /// </summary>
        /// <param name="fillRegionType"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Color GetFillRegionColor(FilledRegionType fillRegionType)
        {
            Autodesk.Revit.DB.Color color = null;
            // Reads the foreground pattern colour of the filled region type.
            color = fillRegionType.ForegroundPatternColor;
            return color;
        }

        public static void SetFillRegionBackground(ref FilledRegionType fillRegionType, bool bBackground = true)
        {
            // Background and masking are opposites: bBackground true (the default) sets IsMasking
            // false, false sets it true.
            fillRegionType.IsMasking = !bBackground;
        }

        /// <summary>
        /// 设置剪切面线条ID
        /// </summary>
        /// <param name="material"></param>
        /// <param name="idFillRegionType"></param>
        public static void SetCutPatternId( ref Material material, ElementId idFillRegionType)
        {
            // Writes the cut foreground pattern id into the material.
            material.CutForegroundPatternId=idFillRegionType;
        }

        /// <summary>
        /// 获取剪切面线条ID
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static ElementId GetCutPatternId(Material material)
        {
            ElementId fillTypeId = null;
            // Reads the material's cut foreground pattern id.
            fillTypeId = material.CutForegroundPatternId;
            return fillTypeId;
        }

        /// <summary>
        /// 设置剪切面颜色
        /// </summary>
        /// <param name="material"></param>
        /// <param name="color"></param>
        public static void SetCutPatternColor(ref Material material, Color color)
        {
            // Writes the cut foreground pattern colour into the material.
            material.CutForegroundPatternColor=color;
        }

        /// <summary>
        /// 获取剪切面颜色
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static Color GetCutPatternColor(Material material)
        {
            Color color = null;
            // Reads the material's cut foreground pattern colour.
            color = material.CutForegroundPatternColor;
            return color;
        }

        /// <summary>
        /// 修改投影面线条ID
        /// </summary>
        /// <param name="material"></param>
        /// <param name="idFillRegionType"></param>
        public static void SetSurfacePatternId(ref Material material, ElementId idFillRegionType)
        {
            // Writes the surface foreground pattern id into the material.
            material.SurfaceForegroundPatternId = idFillRegionType;
        }

        /// <summary>
        /// 获取投影面线条ID
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static ElementId GetSurfacePatternId(Material material)
        {
            ElementId fillTypeId = null;
            // Reads the material's surface foreground pattern id.
            fillTypeId = material.SurfaceForegroundPatternId;
            return fillTypeId;
        }

        /// <summary>
        /// 设置投影面填充线条颜色
        /// </summary>
        /// <param name="material"></param>
        /// <param name="color"></param>
        public static void SetSurfacePatternColor(ref Material material, Color color)
        {
            // Writes the surface foreground pattern colour into the material.
            material.SurfaceForegroundPatternColor = color;
        }

        /// <summary>
        /// 获取投影面填充线条颜色
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static Color GetSurfacePatternColor(Material material)
        {
            Color color = null;
            // Reads the material's surface foreground pattern colour.
            color = material.SurfaceForegroundPatternColor;
            return color;
        }

        /// <summary>
        /// 设置剖面填充颜色
        /// </summary>
        /// <param name="ogs"></param>
        /// <param name="color"></param>
        public static void SetCutFillColor(ref OverrideGraphicSettings ogs, Autodesk.Revit.DB.Color color)
        {
            // The setter's return value is assigned back through ref, so the caller's variable
            // holds the settings it returns.
            ogs = ogs.SetCutForegroundPatternColor(color);
        }

        /// <summary>
        /// 设置投影面填充颜色
        /// </summary>
        /// <param name="ogs"></param>
        /// <param name="color"></param>
        public static void SetProjectionFillColor(ref OverrideGraphicSettings ogs, Autodesk.Revit.DB.Color color)
        {
            // Same pattern as above for the surface foreground colour.
            ogs = ogs.SetSurfaceForegroundPatternColor(color);
        }

        /// <summary>
        /// 设置剖面填充颜色ID
        /// </summary>
        /// <param name="ogs"></param>
        /// <param name="idFillPattern"></param>
        public static void SetCutFillPatternId(ref OverrideGraphicSettings ogs, ElementId idFillPattern)
        {
            // Same pattern for the cut foreground pattern id.
            ogs = ogs.SetCutForegroundPatternId(idFillPattern);
        }

        /// <summary>
        /// 设置投影面填充线条ID
        /// </summary>
        /// <param name="ogs"></param>
        /// <param name="idFillPattern"></param>
        public static void SetProjectFillPatternId(ref OverrideGraphicSettings ogs, ElementId idFillPattern)
        {
            // Same pattern for the surface foreground pattern id.
            ogs = ogs.SetSurfaceForegroundPatternId(idFillPattern);
        }

        /// <summary>
        /// 获取投影面填充线条ID
        /// </summary>
        /// <param name="ogs"></param>
        /// <returns></returns>
        public static ElementId GetProjectFillPatternId(OverrideGraphicSettings ogs)
        {
            ElementId idFillPattern = null;
            // Reads the surface foreground pattern id from the override settings.
            idFillPattern = ogs.SurfaceForegroundPatternId;
            return idFillPattern;

        }

        /// <summary>
        /// 获取投影面填充颜色
        /// </summary>
        /// <param name="ogs"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Color GetProjectFillPatternColor(OverrideGraphicSettings ogs)
        {
            Autodesk.Revit.DB.Color color = null;
            // Reads the surface foreground pattern colour from the override settings.
            color = ogs.SurfaceForegroundPatternColor;
            return color;
        }

        /// <summary>
        /// 获取过滤器参数
        /// </summary>
        /// <param name="pfe"></param>
        /// <returns></returns>
        public static ICollection<ElementId> GetRuleParameters(ParameterFilterElement pfe)
        {
            ICollection<ElementId> ids = null;
            // The ids of the parameters that the filter's rules test.
            ids = pfe.GetElementFilterParameters();
            return ids;
        }

        /// <summary>
        /// 获取电缆桥架的数据
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<double> GetCableTraySizes(Document doc)
        {
            List<double> lstPipeDatas = new List<double>();
            // Reads the document's cable tray size table; each size contributes its nominal
            // diameter, in iterator order.
            CableTraySizes cableTraySizes = CableTraySizes.GetCableTraySizes(doc);
            CableTraySizeIterator cableTraySizesAsIter = cableTraySizes.GetCableTraySizesIterator();
            // A null iterator yields an empty list.
            if (cableTraySizesAsIter == null)
                return lstPipeDatas;
            else
            {
                while (cableTraySizesAsIter.MoveNext())
                {
                    lstPipeDatas.Add(cableTraySizesAsIter.Current.NominalDiameter);
                }
                return lstPipeDatas;
            }
        }

        public static List<double> GetConduitSizes(Document doc, string strConduitName)
        {
            List<double> lstPipeDatas = new List<double>();
            ConduitSizeSettings conduitSizeSettings = ConduitSizeSettings.GetConduitSizeSettings(doc);
            ConduitSizeSettingIterator conduitSizeSettingAsIter = conduitSizeSettings.GetConduitSizeSettingsIterator();
            if (conduitSizeSettingAsIter == null)
                return lstPipeDatas;
            else
            {
                while (conduitSizeSettingAsIter.MoveNext())
                {
                    // Conduit standards are matched by exact, case-sensitive name; only the first
                    // match is read.
                    if (conduitSizeSettingAsIter.Current.Key.Equals(strConduitName))
                    {
                        ConduitSizes conduitDiameter = conduitSizeSettingAsIter.Current.Value;
                        ConduitSizeIterator conduitsizesAsIter = conduitDiameter.GetConduitSizesIterator();
                        // A matched standard without a size iterator returns the still-empty list.
                        if (conduitsizesAsIter == null) return lstPipeDatas;
                        while (conduitsizesAsIter.MoveNext())
                        {
                            lstPipeDatas.Add(conduitsizesAsIter.Current.NominalDiameter);
                        }
                        return lstPipeDatas;
                    }
                }
                // No standard with that name gives an empty list.
                return lstPipeDatas;
            }
        }

        /// <summary>
        /// 设置填充
        /// </summary>
        /// <param name="fillValue"></param>
        /// <param name="fpElement"></param>
        public static void FillPattern(ref FilledRegionType fillValue, FillPatternElement fpElement)
        {
            // The same pattern id is written to each of these three parameters that the type has;
            // a parameter the type lacks is skipped.
            if (fillValue.get_Parameter(BuiltInParameter.REGION_FOREGROUND_PATTERN_ID) != null)
            {
                fillValue.get_Parameter(BuiltInParameter.REGION_FOREGROUND_PATTERN_ID).Set(fpElement.Id);
            }
            if (fillValue.get_Parameter(BuiltInParameter.SURFACE_FOREGROUND_PATTERN_ID) != null)
            {
                fillValue.get_Parameter(BuiltInParameter.SURFACE_FOREGROUND_PATTERN_ID).Set(fpElement.Id);
            }
            if (fillValue.get_Parameter(BuiltInParameter.CUT_FOREGROUND_PATTERN_ID) != null)
            {
                fillValue.get_Parameter(BuiltInParameter.CUT_FOREGROUND_PATTERN_ID).Set(fpElement.Id);
            }
        }

        #endregion
    }
}
