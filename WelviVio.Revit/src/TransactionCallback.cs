/*
 * Small helpers for working with the Revit API. It provides comparers that treat connectors or
 * points as equal when they lie within RevitElementExtension.PointEqualTol of each other, and
 * extension methods that list a family's types, hide or unhide elements and create a drafting
 * view. It also has thin wrappers around a document and an element, family-load options and
 * version lookups. The types are independent of one another and share no mutable state. Methods
 * that change the model or a view, such as creating a drafting view or hiding elements, need a
 * Revit transaction that the caller has already opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    /// <summary>
    /// Treats two connectors as the same when their origins are within the tolerance, so Distinct
    /// or a HashSet keeps one connector per location. Closeness is not transitive: A near B and B
    /// near C does not make A near C, so which connectors survive can depend on input order.
    /// </summary>
    public class ConnectorPositionEquality : IEqualityComparer<Connector>
    {
        public bool Equals(Connector c1, Connector c2)
        {
            // Only Origin is compared; the owner, direction and profile of the connectors play no
            // part.
            return c1.Origin.IsAlmostEqualTo(c2.Origin, RevitElementExtension.PointEqualTol);
        }

        public int GetHashCode(Connector obj)
        {
            // Every connector hashes to 0, so connectors equal within the tolerance always share a hash.
            return 0;
        }
    }

    /// <summary>
    /// Same tolerance rule as the connector comparer, applied directly to points.
    /// </summary>
    public class XYZEquality : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ xyz1, XYZ xyz2)
        {
            return xyz1.IsAlmostEqualTo(xyz2, RevitElementExtension.PointEqualTol);
        }

        public int GetHashCode(XYZ obj)
        {
            // Every point hashes to 0, so points equal within the tolerance always share a hash.
            return 0;
        }
    }

    /// <summary>
    /// Plain data holder; BaseLineDirection is an int whose allowed values are not checked here.
    /// </summary>
    public class BaseLineInfo
    {
        /// <summary>
        /// 基线元素的ID
        /// </summary>
        public ElementId BaseLineID { get; set; }
        /// <summary>
        /// 参照元素的ID
        /// </summary>
        public ElementId TopLevelID { get; set; }
        /// <summary>
        /// 基线元素的方向
        /// </summary>
        public int BaseLineDirection { get; set; }
    }

    public static class RevitFamilyExtension
    {
        /// <summary>
        /// Resolves each type id in the family's own document. The `as` cast yields null for any
        /// element that is not a FamilySymbol, and such nulls are kept in the list. A family with
        /// no types gives an empty list.
        /// </summary>
        public static List<FamilySymbol> GetSymbols(this Family family)
        {
            List<FamilySymbol> familySymbols = new List<FamilySymbol>();
            ISet<ElementId> familySymbolIds = family.GetFamilySymbolIds();
            foreach (ElementId id in familySymbolIds)
            {
                FamilySymbol familySymbol = family.Document.GetElement(id) as FamilySymbol;
                familySymbols.Add(familySymbol);
            }

            return familySymbols;
        }


        /// <summary>
        /// 获取族下面的类型集合
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public static List<ElementId> GetSymbolIds(this Family family)
        {
            List<ElementId> ids = new List<ElementId>();
            List<FamilySymbol> fss = family.GetSymbols();
            foreach (var familySymbol in fss)
            {
                // Skips the null entries that GetSymbols can return, so the result holds only ids
                // of real FamilySymbols.
                if (familySymbol == null)
                {
                    continue;
                }
                ids.Add(familySymbol.Id);
            }
            return ids;
        }
    }

    public static class RevitViewExtension
    {
        /// <summary>
        /// 把实体隐藏在视图上
        /// </summary>
        /// <param name="view"></param>
        /// <param name="elemSet"></param>
        public static void HideHYElements(this View view, ElementSet elemSet)
        {
            // Converts the ElementSet to ids because View.HideElements takes ids; this changes the
            // view, so it must run inside a transaction.
            ICollection<ElementId> elemIds = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                elemIds.Add(elem.Id);
            }

            view.HideElements(elemIds);
        }

        /// <summary>
        /// 把实体在视图上取消隐藏
        /// </summary>
        /// <param name="view"></param>
        /// <param name="elemSet"></param>
        public static void UnHideHYElements(this View view, ElementSet elemSet)
        {
            // Mirror of HideHYElements, calling View.UnhideElements on the same id list.
            ICollection<ElementId> elemIds = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                elemIds.Add(elem.Id);
            }

            view.UnhideElements(elemIds);
        }

        /// <summary>
        /// 生成一个绘图视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static ViewDrafting CreateViewDrafting(Document doc)
        {
            // Returns null when the document has no drafting view family type; otherwise it
            // creates one new drafting view.
            ViewDrafting viewDrafting = null;
            ViewFamilyType viewFamilyType = null;

            FilteredElementCollector sampleCollector = new FilteredElementCollector(doc);
            IList<Element> sampleViewFamilyTypeList   = sampleCollector.OfClass(typeof(ViewFamilyType)).ToElements();

            // The loop does not stop at the first match, so when several drafting types exist, the
            // last one the collector yields is used.
            foreach (var item in sampleViewFamilyTypeList)
            {
                // Every item here is a ViewFamilyType because the collector was filtered
                // OfClass(ViewFamilyType).
                ViewFamilyType viewFamType = item as ViewFamilyType;
                if (viewFamType.ViewFamily == ViewFamily.Drafting)
                {
                    viewFamilyType = viewFamType;
                }
            }

            if (viewFamilyType != null)
            {
                // Creating a view adds an element, so the caller must have a transaction open.
                viewDrafting = ViewDrafting.Create(doc, viewFamilyType.Id);
            }

            return viewDrafting;
        }

        /// <summary>
        /// 获取视图的标题
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static string GetViewTitle(Autodesk.Revit.DB.View view)
        {
            string viewTitle = "";
            // The empty initial value is always replaced by view.Title.
            viewTitle = view.Title;
            return viewTitle;
        }

        /// <summary>
        /// 获取revit窗口相对于显示器的矩形坐标
        /// </summary>
        /// <param name="view"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        public static void GetRevitWndRectangle(UIView view, ref int left, ref int top, ref int right, ref int bottom)
        {
            // This is Revit's Rectangle from UIView.GetWindowRectangle, in screen coordinates; its
            // four edges are copied out through the ref parameters.
            Rectangle rect = view.GetWindowRectangle();
            left = rect.Left;
            top = rect.Top;
            right = rect.Right;
            bottom = rect.Bottom;
        }
    }

    /// <summary>
    /// Exposes the four ConnectorProfileType values through read-only static properties backed by
    /// static fields set once at type initialization.
    /// </summary>
    public class ConnectorSharp
    {
        public static ConnectorProfileType Round
        {
            get { return round; }
        }

        static ConnectorProfileType round = ConnectorProfileType.Round;

        public static ConnectorProfileType Rect
        {
            get { return rect; }
        }

        static ConnectorProfileType rect = ConnectorProfileType.Rectangular;

        public static ConnectorProfileType Oval
        {
            get { return oval; }
        }

        static ConnectorProfileType oval = ConnectorProfileType.Oval;

        public static ConnectorProfileType Invalid
        {
            get { return invalid; }
        }

        static ConnectorProfileType invalid = ConnectorProfileType.Invalid;
    }

    /// <summary>
    /// 抽象一个revit文档
    /// </summary>
    public class HYDocument
    {
        /// <summary>
        /// Keeps the given document; GetElement simply forwards to Document.GetElement.
        /// </summary>
        public HYDocument(Autodesk.Revit.DB.Document doc)
        {
            this.doc = doc;
        }

        Document doc = null;

        public Document Doc
        {
            get { return doc; }
        }


        public Element GetElement(ElementId elementId)
        {
            Element elem = null;
            elem = doc.GetElement(elementId);
            return elem;
        }


    }


    /// <summary>
    /// 把revit的元素抽象出来
    /// </summary>
    public class HYElement
    {
        Element elem = null;

        public HYElement(Element elem)
        {
            this.elem = elem;
        }

        /// <summary>
        /// 获取元素的几何图形对象
        /// </summary>
        /// <param name="options">几何图形选项</param>
        /// <returns>revit 几何图形对象</returns>
        public List<GeometryObject> GetGeometry(Autodesk.Revit.DB.Options options)
        {
            List<GeometryObject> ge = new List<GeometryObject>();
            // get_Geometry gives null when the element has nothing to show for these options, and
            // the method then returns an empty list. ToList takes only top-level objects, so any
            // GeometryInstance stays unexpanded.
            GeometryElement geomElem = elem.get_Geometry(options);
            if (geomElem != null)
            {
                ge = geomElem.ToList();
            }
            return ge;
        }

        public Autodesk.Revit.DB.Element Element
        {
            get
            {
                return elem;
            }
        }

        /// <summary>
        /// 获取hyobj的Id
        /// </summary>
        /// <returns></returns>
        public Autodesk.Revit.DB.ElementId GetHYElementId()
        {
            return elem.Id;
        }


        /// <summary>
        /// 获取hyobj的Category的Id
        /// </summary>
        /// <returns></returns>
        public ElementId GetElemCategoryId()
        {
            // Element.Category is null for some elements, so callers need an element that has a
            // category.
            return elem.Category.Id;
        }
    }


    /// <summary>
    /// 加载族的选项
    /// </summary>
    public class HYFamilyOptions : IFamilyLoadOptions
    {
        #region IFamilyLoadOptions

        /// <summary>
        /// When the family already exists in the project, it is always reloaded and its parameter
        /// values overwritten, whether or not it is in use.
        /// </summary>
        bool Autodesk.Revit.DB.IFamilyLoadOptions.OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = true;
            return true;
        }

        /// <summary>
        /// Returning false declines loading the shared nested family. The out parameters are still
        /// assigned because C# requires it.
        /// </summary>
        bool Autodesk.Revit.DB.IFamilyLoadOptions.OnSharedFamilyFound(Autodesk.Revit.DB.Family sharedFamily, bool familyInUse, out Autodesk.Revit.DB.FamilySource source, out bool overwriteParameterValues)
        {
            overwriteParameterValues = false;
            source = Autodesk.Revit.DB.FamilySource.Family;
            return false;
        }
        #endregion
    }

    public static class RevitVersion
    {
        /// <summary>
        /// A fixed string that does not follow the running application; GetVersion and
        /// GetVersionNumber read the live values instead.
        /// </summary>
        private static string version = "2019";
        public static string Version
        {
            get { return version; }
        }

        public static string GetVersion(Autodesk.Revit.DB.Document doc)
        {
            // VersionName is the application's display name for its release; VersionNumber, below,
            // is the number alone.
            return doc.Application.VersionName;
        }

        public static string GetVersionNumber(Autodesk.Revit.DB.Document doc)
        {
            return doc.Application.VersionNumber;
        }
    }
    
}
