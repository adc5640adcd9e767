/*
 * Supplies equipment-oriented selection filters that accept family instances by built-in category,
 * some narrowed by a substring of the family name, and that refuse every sub-element reference.
 * TubeEquipmentFilter also lets pipes and ducts through, and PipeAndFloorDrainFilter lets pipes
 * through. The first two classes implement the interface explicitly, so their methods can be
 * called only through an ISelectionFilter reference.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class TubeEquipmentFilter : ISelectionFilter
    {
        /// <summary>
        /// Mechanical equipment must be a FamilyInstance in that category. Pipes and ducts are then
        /// accepted by class, with no category check.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_MechanicalEquipment)
                {
                    return true;
                }
            }
            if(elem is Autodesk.Revit.DB.Plumbing.Pipe || elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                return true;
            }
            return false;
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 机械设备过滤器
    /// </summary>
    public class MechanicalEquipmentFilter : ISelectionFilter
    {
        /// <summary>
        /// Applies the same equipment test as TubeEquipmentFilter, without the pipe and duct
        /// branch.
        /// </summary>
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_MechanicalEquipment)
                {
                    return true;
                }
            }

            return false;
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class EquipmentFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                // Mechanical equipment and plumbing fixtures both qualify, with no family-name
                // condition.
                if (category == BuiltInCategory.OST_MechanicalEquipment || category == BuiltInCategory.OST_PlumbingFixtures)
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

    public class EquipmentAccesoryFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                // Pipe accessories qualify by category alone, while mechanical equipment and
                // plumbing fixtures need "地漏" in the family name. A family instance in any other
                // category is rejected even if its name has that text.
                if ((category == BuiltInCategory.OST_MechanicalEquipment && (elem as FamilyInstance).Symbol.Family.Name.Contains("地漏")) ||
                    (category == BuiltInCategory.OST_PlumbingFixtures && (elem as FamilyInstance).Symbol.Family.Name.Contains("地漏")) ||
                    category == BuiltInCategory.OST_PipeAccessory)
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

    public class FloorDrainFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                // Narrower than EquipmentAccesoryFilter: only plumbing fixtures whose family name
                // contains "地漏" pass.
                if (category == BuiltInCategory.OST_PlumbingFixtures && (elem as FamilyInstance).Symbol.Family.Name.Contains("地漏"))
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
    public class PipeAndFloorDrainFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // The family-instance branch is tried first. A pipe is not a FamilyInstance, so pipes
            // reach the else branch and always pass.
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_PlumbingFixtures && (elem as FamilyInstance).Symbol.Family.Name.Contains("地漏"))
                {
                    return true;
                }
            }
            else if(elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class SprinklerFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                // Sprinklers and fire alarm devices pass by category alone. Mechanical equipment
                // passes only when its family name contains "消火栓" or "消防".
                FamilyInstance fam = elem as FamilyInstance;
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_Sprinklers)
                {
                    return true;
                }
                if (category == BuiltInCategory.OST_FireAlarmDevices)
                {
                    return true;
                }
                if(category == BuiltInCategory.OST_MechanicalEquipment)
                {
                    if(fam.Symbol.Family.Name.Contains("消火栓") || fam.Symbol.Family.Name.Contains("消防"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Refuses all sub-element references, as every filter in this group does.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
