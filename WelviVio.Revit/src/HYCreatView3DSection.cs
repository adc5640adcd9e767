/*
 * Builds a local 3D view whose section box covers a rectangle the user picked in plan, reaching
 * from the active view's level up to the next level. The constructor stores the document and the
 * picked box and resolves both elevations right away, so the active view must already have a level
 * when the object is created. CreatHYSubView3D then sorts the box corners, creates the view,
 * applies the section box, names it, can lock its orientation, and copies the active view's
 * discipline settings onto it. Creating, deleting and renaming views change the document, and
 * Revit only allows that inside an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    /// <summary>
    /// 创建剖面类
    /// </summary>
    public class HYCreatView3DSection
    {
        /// <summary>
        /// 文件
        /// </summary>
        private Document doc = null;

        /// <summary>
        /// 底标高
        /// </summary>
        private double bottomElev = 0;

        /// <summary>
        /// 顶标高
        /// </summary>
        private double topElev = 0;

        /// <summary>
        /// 选中框信息
        /// </summary>
        private PickedBox pBox = null;
        /// <summary>
        /// 3D视图的名称
        /// </summary>
        private string view3DName = "局部三维视图";
        /// <summary>
        /// 边框Min X 值
        /// </summary>
        private double minX = 0;
        /// <summary>
        /// 边框Max X 值
        /// </summary>
        private double maxX = 0;
        /// <summary>
        /// 边框Min Y 值
        /// </summary>
        private double minY = 0;
        /// <summary>
        /// 边框Max Y 值
        /// </summary>
        private double maxY = 0;


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="document">文件对象</param>
        /// <param name="pickBox">鼠标选中信息</param>
        public HYCreatView3DSection(Document document, PickedBox pickBox)
        {
            doc = document;
            pBox = pickBox;
            // The elevations are fixed once, here, so later changes to the levels or to the active
            // view do not update them.
            IntialProperty();
        }

        /// <summary>
        /// 初始化必要的数据
        /// </summary>
        private void IntialProperty()
        {
            // GenLevel is used without a null check, so the active view must have an associated
            // level, such as a floor plan.
            Level bottomLevel = doc.ActiveView.GenLevel;
            bottomElev = GetLevelElevation(bottomLevel);
            // When no level is higher, GetUpLevel falls back to a level at the same elevation, so
            // this test is false only for the topmost level. In that case the top is that
            // elevation plus 3 m; for example, a top level at 20 ft gives about 29.84 ft.
            if (bottomLevel.Elevation < GetUpLevel(bottomLevel).Elevation)
                topElev = GetUpLevel(bottomLevel).Elevation;
            else
                topElev = GetUpLevel(bottomLevel).Elevation + 9.84251968503937d;//3m
        }

        /// <summary>
        /// 返回 Level 对象的标高值
        /// </summary>
        /// <param name="level"></param>
        private double GetLevelElevation(Level level)
        {
            double elevation = 0d;
            elevation = level.Elevation;
            return elevation;
        }

        /// <summary>
        /// 得到活动视图上方的楼层
        /// </summary>
        /// <param name="bLevel"></param>
        /// <returns></returns>
        private Level GetUpLevel(Level bLevel)
        {
            Level upLevel = null;

            // Walks levels in collector order. A level at the same elevation is kept only as a
            // fallback. The lowest level strictly higher is returned.
            FilteredElementCollector allLevel = new FilteredElementCollector(doc);
            allLevel.OfClass(typeof(Level));
            FilteredElementIterator allLevelIte = allLevel.GetElementIterator();
            allLevelIte.Reset();
            while (allLevelIte.MoveNext())
            {
                Level aLevel = allLevelIte.Current as Level;
                if (aLevel == null)
                {
                    continue;
                }
                // The <= check lets an equal-elevation level replace the candidate only while no
                // strictly higher level has been found. Once a higher one is found, equal levels
                // are ignored.
                if (bLevel.Elevation == aLevel.Elevation && (upLevel == null || upLevel.Elevation <= bLevel.Elevation))
                    upLevel = aLevel;
                // Example: with bLevel at 0 and levels met in the order 0, 26, 13, the candidate
                // goes from 0 to 26 to 13, because 13 is above 0 and below 26.
                if (bLevel.Elevation < aLevel.Elevation && (upLevel == null || upLevel.Elevation <= bLevel.Elevation || aLevel.Elevation < upLevel.Elevation))
                {
                    upLevel = aLevel;
                }
            }
            return upLevel;
        }

        /// <summary>
        /// 比较 X Y 值大小
        /// </summary>
        private void CompareMaxMinPoint()
        {
            // The picked corners follow the drag direction, so Min may hold the larger value. Each
            // axis is sorted so the section box gets a true minimum and maximum. Example: corners
            // (10, 2) and (4, 8) give X from 4 to 10 and Y from 2 to 8.
            minX = pBox.Min.X;
            maxX = pBox.Max.X;
            if (minX > maxX)
            {
                minX = pBox.Max.X;
                maxX = pBox.Min.X;
            }
            minY = pBox.Min.Y;
            maxY = pBox.Max.Y;
            if (minY > maxY)
            {
                minY = pBox.Max.Y;
                maxY = pBox.Min.Y;
            }
        }

        /// <summary>
        /// 依据所选区域创建3D视图
        /// </summary>
        /// <param name="useDefault3dViewName">是否使用内置视图名称前缀</param>
        /// <param name="beLockView">是否锁定视图</param>
        /// <returns></returns>
        public View3D CreatHYSubView3D(bool useDefault3dViewName, bool beLockView)
        {
            double length = topElev * Math.Sqrt(2) / 2;//与3D视图形成45度角，视图框的宽度
            // This must run before the box is built, because minX to maxY are only filled here.
            CompareMaxMinPoint();

            BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
            // The footprint comes from the picked X and Y. Z comes from the level elevations, so
            // the picked points' own Z values are not used.
            sectionBox.Min = new XYZ(minX, minY, bottomElev);
            sectionBox.Max = new XYZ(maxX, maxY, topElev);
            // Each coordinate is the sum of a pair of bounds divided by 3, not their midpoint; for
            // example, X bounds 0 and 30 give 10.
            XYZ viewDirection = new XYZ((maxX + minX) / 3, (maxY + minY) / 3, (bottomElev + topElev) / 3);

            // Both vectors are passed straight to the document extension. A null result ends the
            // method before anything is named, locked or given a discipline.
            View3D view3D = doc.CreatHYSubView3D(new XYZ(1, 1, -1), viewDirection);
            if (view3D == null)
                return null;
            //set a boundingbox
            view3D.SetHYSectionBox(sectionBox);
            // Naming comes before locking. In default-name mode it may delete an older view that
            // has the same name.
            Set3dViewName(doc, view3D, useDefault3dViewName, view3DName);
            //Lock view
            if (beLockView)
                view3D.HYSaveOrientationAndLock();
            ///设置视图规程
            SetViewDiscipline(view3D);
            return view3D;
        }

        /// <summary>
        /// 设置创建视图规程及子规程
        /// </summary>
        /// <param name="view3D"></param>
        private void SetViewDiscipline(View3D view3D)
        {
            Parameter DisciplineValue = doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE);
            int DisciplineID = DisciplineValue.AsInteger();
            // The discipline is copied as its stored integer, so the new view matches the active
            // view's discipline regardless of display text.
            view3D.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).Set(DisciplineID);

            // The sub-discipline is looked up by its displayed parameter name. It is copied as
            // text only when the active view returns that parameter with a value; otherwise the
            // new view keeps its own.
            DisciplineValue = doc.ActiveView.GetParameter("子规程");
            if (DisciplineValue != null)
            {
                if (DisciplineValue.HasValue)
                {
                    string subDiscipline = DisciplineValue.AsString();
                    view3D.GetParameter("子规程").Set(subDiscipline);
                }
            }

            Parameter parameter = view3D.get_Parameter(BuiltInParameter.VIEW_SUB_DISCIPLINE);
        }

        /// <summary>
        /// create a unique name
        /// </summary>
        private void Set3dViewName(Document doc, View3D view3d, bool useDefault3dViewName, string view3DName)
        {
            // In default-name mode the fixed name is reused. An older 3D view with exactly that
            // name is deleted first, because Revit requires view names to be unique.
            if (useDefault3dViewName)
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                FilteredElementIterator iterator = collector.OfClass(typeof(View)).GetElementIterator();
                iterator.Reset();
                while (iterator.MoveNext())
                {

                    View nowView = iterator.Current as View;
                    // Templates are skipped, so a view template with the same name is never
                    // deleted.
                    if (nowView == null || nowView.IsTemplate == true)
                    { continue; }
                    if (nowView.ViewType == ViewType.ThreeD)
                    {
                        if (nowView.Name.CompareTo(view3DName) == 0)
                        {
                            doc.DeleteElement(nowView);
                            // Only the first match is deleted, and the loop ends right after.
                            break;
                        }
                    }
                }
                view3d.Name = view3DName;
            }
            else
            {
                // In the other mode, the name gets a numeric suffix one higher than the largest
                // suffix found on existing 3D views.
                List<int> numbers = new List<int>();
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                FilteredElementIterator iterator = collector.OfClass(typeof(View)).GetElementIterator();
                iterator.Reset();
                while (iterator.MoveNext())
                {
                    View nowView = iterator.Current as View;
                    if (nowView == null || nowView.IsTemplate == true)
                    { continue; }
                    if (nowView.ViewType == ViewType.ThreeD)
                    {
                        string nowName = nowView.Name;
                        string rename = view3DName;
                        // LastIndexOf finds the base name anywhere in a view name, so text in
                        // front of it is allowed. Only the text after its last occurrence is
                        // parsed.
                        int result = nowName.LastIndexOf(rename);
                        if (result > -1)
                        {
                            string nowString = nowName.Substring(result + rename.Length);
                            try
                            {
                                // A suffix that is empty, not a whole number, or outside int range
                                // throws and is skipped. Convert.ToInt32 still accepts a sign and
                                // surrounding spaces, so " 7" counts as 7.
                                int nowNumber = Convert.ToInt32(nowString);
                                numbers.Add(nowNumber);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                    }
                }
                // Example: existing names base1, base4 and base-a give the list 1, 4, so the new
                // view becomes base5. With no numbered views, it becomes base1.
                numbers.Sort();
                int newNumber = 0;
                if (numbers.Count > 0)
                {
                    newNumber = numbers[numbers.Count - 1];
                }
                newNumber++;
                view3d.Name = view3DName + newNumber.ToString();
            }
        }
    }
}
