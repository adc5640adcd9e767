/*
 * Holds the settings that both SelectionCheck overloads read: the two categories matched against
 * preselected elements, one ISelectionFilter for each pick case, and one prompt text for each
 * case. The only constructor assigns all eight fields, so the field initializers are replaced
 * whenever an instance is built. Properties are plain get and set with no checks, so null filters
 * or prompts pass straight to the pick calls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class SelectionTypePara
    {
        /// <summary>
        /// Each filter is used only by the PickObjects overload of SelectionCheck; the box overload
        /// ignores them.
        /// </summary>
        private ISelectionFilter pipingFilter = null;
        private ISelectionFilter equipmentFilter = null;
        private ISelectionFilter pipingAndEquipmentFilter = null;
        /// <summary>
        /// The tips serve as the prompt for both the crossing box and PickObjects.
        /// </summary>
        private string pipingTip = "选择水管";
        private string equipmentTip = "请选择设备";
        private string pipingAndEquipmentTip = "请选择水管和设备";
        private BuiltInCategory equipmentCategory = BuiltInCategory.OST_MechanicalEquipment;// 机械设备
        private BuiltInCategory pipingCategory = BuiltInCategory.OST_DuctCurves;// 风管

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pipingCategory">水管类别</param>
        /// <param name="equipmentCategory">设备类别</param>
        /// <param name="pipingFilter">拾取水管过滤器</param>
        /// <param name="equipmentFilter">拾取设备过滤器</param>
        /// <param name="pipingAndEquipmentFilter">拾取水管和设备过滤器</param>
        /// <param name="pipingTip">拾取水管的操作提示词</param>
        /// <param name="equipmentTip">拾取设备的操作提示词</param>
        /// <param name="pipingAndEquipmentTip">拾取水管和设备的操作提示词</param>
        public SelectionTypePara(BuiltInCategory pipingCategory, BuiltInCategory equipmentCategory,
            ISelectionFilter pipingFilter,
            ISelectionFilter equipmentFilter,
            ISelectionFilter pipingAndEquipmentFilter,
            string pipingTip, string equipmentTip, string pipingAndEquipmentTip)
        {
            this.pipingCategory = pipingCategory;
            this.equipmentCategory = equipmentCategory;
            this.pipingFilter = pipingFilter;
            this.equipmentFilter = equipmentFilter;
            this.pipingAndEquipmentFilter = pipingAndEquipmentFilter;
            this.pipingTip = pipingTip;
            this.equipmentTip = equipmentTip;
            this.pipingAndEquipmentTip = pipingAndEquipmentTip;
        }
        /// <summary>
        /// Used when equipment was preselected and only pipes remain to pick.
        /// </summary>
        public ISelectionFilter PipingFilter
        {
            get
            {
                return pipingFilter;
            }

            set
            {
                pipingFilter = value;
            }
        }
        /// <summary>
        /// Used when pipes were preselected and only equipment remains to pick.
        /// </summary>
        public ISelectionFilter EquipmentFilter
        {
            get
            {
                return equipmentFilter;
            }

            set
            {
                equipmentFilter = value;
            }
        }
        /// <summary>
        /// Used when nothing of either category was preselected.
        /// </summary>
        public ISelectionFilter PipingAndEquipmentFilter
        {
            get
            {
                return pipingAndEquipmentFilter;
            }

            set
            {
                pipingAndEquipmentFilter = value;
            }
        }
        public string PipingTip
        {
            get
            {
                return pipingTip;
            }

            set
            {
                pipingTip = value;
            }
        }
        public string EquipmentTip
        {
            get
            {
                return equipmentTip;
            }

            set
            {
                equipmentTip = value;
            }
        }
        public string PipingAndEquipmentTip
        {
            get
            {
                return pipingAndEquipmentTip;
            }

            set
            {
                pipingAndEquipmentTip = value;
            }
        }
        /// <summary>
        /// Matched as an int against Category.Id.IntegerValue. A preselected element of this
        /// category means pipes are not prompted for again.
        /// </summary>
        public BuiltInCategory PipingCategory
        {
            get
            {
                return pipingCategory;
            }
            set
            {
                pipingCategory = value;
            }
        }
        /// <summary>
        /// Likewise, a preselected element of this category skips the equipment prompt.
        /// </summary>
        public BuiltInCategory EquipmentCategory
        {
            get
            {
                return equipmentCategory;
            }
            set
            {
                equipmentCategory = value;
            }
        }
    }
}
