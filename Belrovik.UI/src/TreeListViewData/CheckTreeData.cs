/*
 * Defines the check-category names and ids, a plain record of one selected check item, and two
 * types that fill their string properties from the attributes of an XML node. Each category name
 * field has an id field with the same suffix, and the ids run consecutively from 1050 to 1058.
 * CheckNextType and CheckType are built by reflection: every public property takes the text of the
 * XML attribute with the same name. A CheckType can also hold one sub-type through SetSubType.
 */
using System.Windows.Forms;
using System.Xml;
using System;
using System.Reflection;

namespace Belrovik.UI.TreeListViewData
{
    /// <summary>
    /// 检查大类以及navigator的标签类字符串
    /// </summary>
    public class CheckClassType
    {
        /// <summary>
        /// Every member is static, so an instance of this class carries no state of its own.
        /// </summary>
        public CheckClassType() { }

        /// <summary>
        /// 大类名称
        /// </summary>
        public static string m_strProjectInfoCheck = "项目信息检查";
        public static string m_strPipePropertyCheck = "管道属性检查";
        public static string m_strNodePropertyCheck = "节点属性检查";
        public static string m_strTreeRelationshipCheck = "拓扑关系检查";
        public static string m_strAtatisticsCheck = "统计项";
        public static string m_strRoadCenterCheck = "道路中心线检查";
        public static string m_strModelDefineCheck = "模型定义统计检查";
        public static string m_strCheckedTagCheck = "审查标记";
        public static string m_strRadiusRedLineCheck = "转角红线半径标注";

        /// <summary>
        /// 大类Id
        /// </summary>
        public static ushort m_nProjectInfoCheck = 1050;
        /// <summary>
        /// Each id pairs with the name field of the same suffix, for example m_nRoadCenterCheck
        /// 1055 with m_strRoadCenterCheck. These fields are static but not readonly, so any code
        /// can reassign them at runtime.
        /// </summary>
        public static ushort m_nPipePropertyCheck = 1051;
        public static ushort m_nNodePropertyCheck = 1052;
        public static ushort m_nTreeRelationshipCheck = 1053;
        public static ushort m_nAtatisticsCheck = 1054;
        public static ushort m_nRoadCenterCheck = 1055;
        public static ushort m_nModelDefineCheck = 1056;
        public static ushort m_nCheckedTagCheck = 1057;
        public static ushort m_nRadiusRedLineCheck = 1058;
    }

    /// <summary>
    /// 选中的检查项
    /// </summary>
    public class CheckItemData
    {
        // 点类型标识
        private ushort m_nTypeId;

        // 检查项标识
        private ushort m_nItemId;

        // 费用项类型
        private ushort m_nCostType;

        // 是否缩放
        private ushort m_nZoomType;

        /// <summary>
        /// The four values are stored unchanged, and no range is checked. Any ushort from 0 to
        /// 65535 is accepted.
        /// </summary>
        public CheckItemData(ushort nTypeId, ushort nItemId,ushort nCostType, ushort nZoomType)
        {
            this.m_nTypeId = nTypeId;
            this.m_nItemId = nItemId;
            this.m_nCostType = nCostType;
            this.m_nZoomType = nZoomType;
        }

        /// <summary>
        /// 获取或设置大类的Id
        /// </summary>
        public ushort TypeId
        {
            get { return m_nTypeId; }
            set { m_nTypeId = value; }
        }
        /// <summary>
        /// 获取或设置子类别的Id
        /// </summary>
        public ushort ItemId
        {
            get { return m_nItemId; }
            set { m_nItemId = value; }
        }

        /// <summary>
        /// 获取或设置费用类型Id
        /// </summary>
        public ushort CostType
        {
            get { return m_nCostType; }
            set { m_nCostType = value; }
        }

        /// <summary>
        /// 设置是否Zoom显示
        /// </summary>
        public ushort ZoomType
        {
            get { return m_nZoomType; }
            set { m_nZoomType = value; }
        }
    }

    /// <summary>
    /// 自制树控件的子类类型,对应在xml中CheckItem节点属性
    /// </summary>
    public class CheckNextType
    {
        public CheckNextType() { }
        /// <summary>
        /// GetType() returns the runtime type, so the public properties of a derived class are
        /// filled as well. The node must carry one attribute per property, for example TypeName,
        /// TypeId and TypeClass. Each property must be of type string, because the raw attribute
        /// text is assigned with no conversion.
        /// </summary>
        public CheckNextType(XmlNode xmlNode)
        {
            Type objClassType = GetType();
            PropertyInfo[] properties = objClassType.GetProperties();
            foreach (PropertyInfo p in properties)
            {
                var propertyName = p.Name;
                if (!string.IsNullOrEmpty(propertyName))
                {
                    // Attributes[propertyName] returns null for an attribute that is absent, so
                    // reading .Value then throws a NullReferenceException and the object is not
                    // constructed.
                    p.SetValue(this, xmlNode.Attributes[propertyName].Value);
                }
            }
        }

        public string TypeName { get; set; }

        public string TypeId { get; set; }

        public string TypeClass { get; set; }
    }

    /// <summary>
    /// 自制树控件的类型,对应在xml中CheckItem节点属性
    /// </summary>
     public class CheckType
     {
        public CheckType() { }
        /// <summary>
        /// The same reflection fill is used here for all six public string properties. TypeSetting
        /// is among them, so the node needs that attribute too.
        /// </summary>
        public CheckType(XmlNode xmlNode)
        {
            Type objClassType = GetType();
            PropertyInfo[] properties = objClassType.GetProperties();
            foreach (PropertyInfo p in properties)
            {
                var propertyName = p.Name;
                if (!string.IsNullOrEmpty(propertyName))
                {
                    p.SetValue(this, xmlNode.Attributes[propertyName].Value);
                }
            }
        }

        /// <summary>
        /// This field stays null until SetSubType is called.
        /// </summary>
        private CheckType m_SubType = null;

        #region 属性
        public string TypeName { get; set; }

        public string TypeId { get; set; }

        public string LibName { get; set; }

        public string TypeClassName { get; set; }//点属性类

        public string TypeClass { get; set; }// 特殊类所在命名空间及类名

        public string TypeSetting { get; set; }
        /// <summary>
        /// 设置子类型
        /// </summary>
        /// <param name="type"></param>
        public void SetSubType(CheckType type)
        {
            // Each call replaces the previous sub-type; it does not add to it.
            m_SubType = type;
        }
        #endregion
    }
}
