/*
 * Supplies Revit selection filters and element-collector helpers for picking and querying
 * building-services elements. Each ISelectionFilter class is passed to a pick call, and Revit asks
 * its AllowElement about each candidate element; every AllowReference here returns false, so
 * faces, edges and other sub-element references can never be picked. The filters decide by
 * different tests: the built-in category (cast from the category id's integer value), the runtime
 * class, a family or type name, membership in a stored list, or the text of the "设备类别" parameter.
 * HYElementFilter wraps FilteredElementCollector queries by category, class, level and active
 * view. No state is shared between classes; the list-based filters keep the list reference given
 * to their constructor.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;



namespace WelviVio.Revit
{
    /// <summary>
    /// 模型组和分集水器过滤器
    /// </summary>
    public class HYMlLGroupDiversityFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Accepts every model group outright, but accepts mechanical equipment only when its
        /// "设备类别" parameter exists and its text equals "分集水器" exactly; all other categories fall to
        /// false.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
            {
                case BuiltInCategory.OST_IOSModelGroups:
                    return true;
                case BuiltInCategory.OST_MechanicalEquipment:
                    Parameter mechpa = elem.GetParameter("设备类别");
                    // A missing parameter leaves the element rejected rather than throwing on
                    // AsString.
                    if (mechpa != null)
                    {
                        if(mechpa.AsString() == "分集水器")
                        {
                            return true;
                        }
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Returning false here limits picking to whole elements; the same holds for every filter
        /// below.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class HYModelLineGroupFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Same as the group branch of HYMlLGroupDiversityFilter, without the equipment test.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
            {
                case BuiltInCategory.OST_IOSModelGroups:
                    return true;
                default:
                    break;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }


    /// <summary>
    ///分集水器过滤器
    /// </summary>
    public class HYDiverstyFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Equipment-only half of HYMlLGroupDiversityFilter: a model group is rejected here.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
            {
                case BuiltInCategory.OST_MechanicalEquipment:
                    Parameter parameter = elem.GetParameter("设备类别");
                    if (parameter != null)
                    {
                        if ( parameter.AsString() == "分集水器")
                        {
                            return true;
                        }
                    }
                    break;

                default:
                    break;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class HYDrainElementFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Two independent tests: plumbing fixtures and pipe accessories pass only as
        /// FamilyInstance, while a Pipe passes only when it is vertical in plan.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if(elem is FamilyInstance)
            {
                switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
                {
                    case BuiltInCategory.OST_PlumbingFixtures:
                        return true;
                    case BuiltInCategory.OST_PipeAccessory:
                        return true;
                    default:
                        break;
                }
            }
            // A pipe fails the FamilyInstance test, so a Pipe always reaches this check.
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                // Horizontal offsets between the curve's two ends; both must be under 0.0001
                // internal units. For ends (1, 2, 0) and (1, 2, 10) both differences are 0, so the
                // pipe passes; moving one end to x = 1.001 gives 0.001 and the pipe is rejected.
                double xDistal = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(0).X - (pipe.Location as LocationCurve).Curve.GetHYEndPoint(1).X;
                double yDistal = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(0).Y - (pipe.Location as LocationCurve).Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(xDistal) < 0.0001 && Math.Abs(yDistal) < 0.0001)
                {
                    return true;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class HYRadiatorAndPipeFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Accepts any pipe segment or any mechanical equipment with no further test, whatever its
        /// class.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
            {
                case BuiltInCategory.OST_PipeCurves:
                    return true;
                case BuiltInCategory.OST_MechanicalEquipment:
                    return true;
                default:
                    break;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class SprinklerOrAirTerminalFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Chooses the target category: true keeps sprinklers, false keeps duct terminals; the
        /// constructor always overwrites the initial true.
        /// </summary>
        private bool isSprinkler = true;
        public SprinklerOrAirTerminalFilter(bool isSprinkler)
        {
            this.isSprinkler = isSprinkler;
        }
        public bool AllowElement(Element elem)
        {
            // Only family instances are tested, and exactly one of the two branches can match for
            // a given flag value.
            if(elem is FamilyInstance)
            {
                if (isSprinkler && (elem as FamilyInstance).Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)
                {
                    return true;
                }
                if (!isSprinkler && (elem as FamilyInstance).Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class CoilFanSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Unlike HYRadiatorAndPipeFilter, this requires a FamilyInstance, so a mechanical
            // equipment element of another class is rejected.
            if(elem is FamilyInstance)
            {
                switch ((BuiltInCategory)elem.Category.Id.IntegerValue)
                {
                    case BuiltInCategory.OST_MechanicalEquipment:
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Static query helpers; overloads with the same name are told apart only by parameter order
    /// and types, so argument order selects the behaviour.
    /// </summary>
    public class HYElementFilter
    {
        
        /// <summary>
        /// Intersects the category with the MechanicalSystemType class, so only system types of
        /// that category are returned.
        /// </summary>
        public static List<Element> GetElementByCategory(BuiltInCategory builtInCategory,Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            return collector.OfCategory(builtInCategory).OfClass(typeof(MechanicalSystemType)).ToElements().ToList();
        }
        public static List<Element> GetElementByCategory(Document doc,BuiltInCategory builtInCategory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            return collector.OfCategory(builtInCategory).ToElements().ToList();
        }
        /// <summary>
        /// Class filter applied first, then category; results are the elements matching both.
        /// </summary>
        public static List<Element> GetElementByCategory(Document doc, Type type,BuiltInCategory builtInCategory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            return collector.OfClass(type).OfCategory(builtInCategory).ToElements().ToList();
        }
        /// <summary>
        /// Keeps elements whose INSTANCE_REFERENCE_LEVEL_PARAM holds levelId and that are not
        /// hidden in the active view; elements without that parameter are skipped.
        /// </summary>
        public static List<Element> GetElementByClass(Type type, Document doc, ElementId levelId)
        {
            List<Element> elements = new List<Element>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(type).ToElements().ToList();
            foreach (var ele in collector)
            {
                Parameter levelParam = ele.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                // ElementId's == compares id values, so a different instance holding the same id
                // matches.
                if(levelParam != null && levelParam.AsElementId() == levelId && !ele.IsHidden(doc.ActiveView))
                {
                    elements.Add(ele);
                }
            }
            return elements;
        }
        /// <summary>
        /// Searches the whole document; GetElementByClass(Document, Type) below differs only in
        /// argument order.
        /// </summary>
        public static List<Element> GetElementByClass(Type type, Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            return collector.OfClass(type).ToElements().ToList();
        }
        public static List<Element> GetElementByClass(Document doc, Type type)
        {
            // Passing the active view's id restricts the collector to elements visible in that
            // view.
            FilteredElementCollector collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            return collector.OfClass(type).ToElements().ToList();
        }
        public static List<string> GetElementNameByClass(Type type, Document doc)
        {
            // Names keep collector order and duplicates are kept, so two elements with one name
            // yield that name twice.
            List<Element> elements = GetElementByClass(type, doc);

            List<string> listname = new List<string>();
            foreach (Element ele in elements)
            {
                if (ele != null)
                {
                    listname.Add(ele.Name);
                }
            }
            return listname;
        }

        /// <summary>
        /// Returns the collector itself, not a list, so a caller can add further filters before it
        /// is enumerated.
        /// </summary>
        public static FilteredElementCollector GetElementsOfType(Document doc ,Type type, BuiltInCategory bic)
        {
            var collector = new FilteredElementCollector(doc);
            collector.OfCategory(bic);
            collector.OfClass(type);

            return collector;
        }
        /// <summary>
        /// Same class and category filter as above, then kept only where the reference-level
        /// parameter equals levelId; unlike GetElementByClass, visibility in the active view is not
        /// checked.
        /// </summary>
        public static List<Element> GetElementsOfType(Document doc, Type type, BuiltInCategory bic,ElementId levelId)  //按标高过滤
        {
            var collecter = new FilteredElementCollector(doc);
            collecter.OfClass(type);
            collecter.OfCategory(bic);
            List<Element> eles = new List<Element>();
            foreach (var ele in collecter)
            {
                Parameter levelParam = ele.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);
                if(levelParam != null && levelParam.AsElementId() == levelId)
                {
                    eles.Add(ele);
                }
            }
            return eles;
        }
    }
    public class ElemInElementsFilter : ISelectionFilter
    {
        /// <summary>
        /// Holds the caller's list, so later changes to that list change what the filter accepts.
        /// </summary>
        private List<Element> elems = new List<Element>();
        public ElemInElementsFilter(List<Element> elems)
        {
            this.elems = elems;
        }
        /// <summary>
        /// Linear scan comparing integer ids, so each call costs time in proportion to the list
        /// length; an empty list rejects everything.
        /// </summary>
        bool Autodesk.Revit.UI.Selection.ISelectionFilter.AllowElement(Element elem)
        {
            foreach (Element ele in elems)
            {
                if (elem.Id.IntegerValue == ele.Id.IntegerValue)
                {
                    return true;
                }
            }
            return false;
        }

        bool Autodesk.Revit.UI.Selection.ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class DuctPipeCableTrayConduitFilter : ISelectionFilter
    {
        /// <summary>
        /// Accepts by runtime class alone: any duct, pipe, cable tray or conduit, with no category
        /// or type check.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is Duct || elem is Pipe || elem is CableTray || elem is Conduit)
            {
                return true;
            }
            else
                return false;
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class FilterElemsByFamilySymbolName : ISelectionFilter
    {
        private List<string> lisFilterFamilySymbolName = new List<string>();
        public FilterElemsByFamilySymbolName(List<string> lisFilterFamilyName)
        {
            this.lisFilterFamilySymbolName = lisFilterFamilyName;
        }
        /// <summary>
        /// Compares the instance's type (symbol) name with each listed name by exact,
        /// case-sensitive equality; non-instances and unlisted names are rejected.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {
            FamilyInstance fi = elem as FamilyInstance;
            if (fi != null)
            {
                string symbolName = fi.Symbol.Name;
                // Find returns the matching string or null, so a non-null result means the name is
                // in the list.
                if (lisFilterFamilySymbolName.Find(p => p == symbolName) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class FilterElemsByFamilyName : ISelectionFilter
    {
        private List<string> lisFilterFamilyName = new List<string>();
        public FilterElemsByFamilyName(List<string> lisFilterFamilyName)
        {
            this.lisFilterFamilyName = lisFilterFamilyName;
        }
        /// <summary>
        /// Like FilterElemsByFamilySymbolName, but matches the family name reached through the
        /// symbol, so every type of a listed family is accepted.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {

            FamilyInstance fi = elem as FamilyInstance;
            if (fi != null)
            {
                string familyName = fi.Symbol.Family.Name;
                if (lisFilterFamilyName.Find(p => p == familyName) != null)
                {
                    return true;
                }else
                {
                    return false;
                }
            }else
            {
                return false;
            }
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class ElectricSwitchBoxesContainUsersFilter : ISelectionFilter
    {
        bool ISelectionFilter.AllowElement(Element elem)
        {
            return IsValidSwitchBoxes(elem);
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>
        /// Public static so code outside the pick dialog can reuse the same test.
        /// </summary>
        public static bool IsValidSwitchBoxes(Element elem)
        {
            try
            {
                // Only electrical equipment that is a family instance gets as far as the
                // family-name test.
                if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ElectricalEquipment)
                {
                    FamilySymbol fs = elem.Document.GetElement(elem.GetTypeId()) as FamilySymbol;
                    // Accepts a family whose name contains "配电柜" anywhere, or whose name equals
                    // "直流信号屏" exactly.
                    if (fs.GetFamilyNameBySymbol().Contains("配电柜") || fs.GetFamilyNameBySymbol() == "直流信号屏")
                    {
                        return true;
                    }
                }
            }
            catch(Exception)
            {
            }
            // Any exception thrown in the try block, for instance when the type is not a
            // FamilySymbol, is swallowed and the element is rejected.
            return false;
        }
    }
}
