/*
 * Builds a check-selection tree in a TreeListView from an XML catalogue of check types and check
 * items, and reads the user's ticks back as type and item id pairs. SetTreeListItems and
 * SetTreeListItems2 clear the view and rebuild it. The first sorts types under fixed category
 * rows; the second adds each type as a root row. Both use ReadNodeAndInit, which recurses through
 * each type node so that branches become type rows and leaves become item rows tagged with
 * CheckItemData. The tree's shape is the shared state: rows with children count as types and
 * childless rows as check items, and every GetChk* walker relies on that split. Methods that
 * change leaf ticks end with SetSubTypeCheckState so parent rows follow their children, and the
 * result methods write counts into sub-item column 1, which every row gets at build time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Belrovik.UI.CheckUC;
using Belrovik.UI.TreeListViewData;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 树形图Item管理
    /// </summary>
    public class TreeListViewItemManager
    {
        private MyTreeListView m_treelistview;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="treelistView">TreeListView</param>
        public TreeListViewItemManager(MyTreeListView treelistView)
        {
            this.m_treelistview = treelistView;
        }
        /// <summary>
        /// 读取XmlNode子节点并添加TreeListView ITem
        /// </summary>
        /// <param name="typeNode">类型Xml节点</param>
        /// <param name="typeItem"> 类型TreeListViewItem对象</param>
        private static void ReadNodeAndInit(XmlNode typeNode, TreeListViewItem typeItem, ushort nTypeId)
        {
            // An XML node with children becomes a type row and its children are handled by
            // recursion. A childless node becomes a leaf check-item row under typeItem.
            if (typeNode.HasChildNodes)
            {
                // nParentId is the type id handed down to children. It changes only when
                // GetTypeClassValue returns 0 and the node's own TypeId is read. A CheckNextType
                // node passes its parent's id on, so leaves below it record the nearest enclosing
                // CheckType id. Example: type 12 holding a sub-group holding item 3 gives item 3 a
                // CheckItemData with TypeId 12.
                ushort nParentId = nTypeId;
                // A missing TypeName attribute makes the attribute indexer return null and .Value
                // throw, so every branch element must carry one.
                string strTypeName = typeNode.Attributes["TypeName"].Value;
                typeItem.Items.Sortable = false;
                TreeListViewItem newTypeItem = new TreeListViewItem(strTypeName);
                ushort nTypeClassValue = CheckItemReader.GetTypeClassValue(typeNode);
                if (0 == nTypeClassValue)
                {
                    // Convert.ToUInt16 throws on non-numeric text or on values above 65535, which
                    // aborts the whole build.
                    nParentId = Convert.ToUInt16(typeNode.Attributes["TypeId"].Value);
                    CheckType noAndName = new CheckType(typeNode);
                    newTypeItem.Tag = noAndName;
                }
                else
                {
                    CheckNextType noAndName = new CheckNextType(typeNode);
                    newTypeItem.Tag = noAndName;
                }

                // Every row gets its result text in column 1 at build time, so later code can
                // write SubItems[1] without checking the count.
                string resultNum = "未检查";
                newTypeItem.SubItems.Add(resultNum);
                // ItemNeedAddSetBtn returns false for every name, so the "设置" column is never
                // added here.
                bool bNeedAddSetBtn = ItemNeedAddSetBtn(strTypeName);
                if (bNeedAddSetBtn)
                {
                    string strSetBtn = "设置";
                    newTypeItem.SubItems.Add(strSetBtn);
                }

                // Children are built before this row is attached to typeItem, so the row joins the
                // tree already complete.
                foreach (XmlNode node in typeNode.ChildNodes)
                {
                    ReadNodeAndInit(node, newTypeItem, nParentId);
                }

                typeItem.Items.Add(newTypeItem);
            }
            else
            {
                // Non-element nodes such as text or comments have null Attributes, so they are
                // skipped instead of throwing.
                if (typeNode.Attributes == null) return;
                string strItemName = typeNode.Attributes["ItemName"]?.Value;
                {
                    {
                        typeItem.Items.Sortable = false;
                        // The leaf row is attached first and then filled in. Its text comes from
                        // ItemName, read with ?., so a missing ItemName gives a null text rather
                        // than an exception.
                        TreeListViewItem itemItem = typeItem.Items.Add(strItemName);
                        // Every leaf element must carry ItemId, ItemCostType and ItemZoomType. A
                        // missing one throws on .Value, and a non-numeric or out-of-range value
                        // throws in Convert.ToUInt16.
                        string strItemId = typeNode.Attributes["ItemId"].Value;
                        string strItemCostType = typeNode.Attributes["ItemCostType"].Value;
                        string strItemZoomType = typeNode.Attributes["ItemZoomType"].Value;
                        ushort nItemId = Convert.ToUInt16(strItemId);
                        ushort nItemCostType = Convert.ToUInt16(strItemCostType);
                        ushort nItemZoomType = Convert.ToUInt16(strItemZoomType);
                        // nTypeId here is the id of the nearest enclosing CheckType, not
                        // necessarily the direct parent. GetAllCheckedItemDic compares against it
                        // so that a leaf is reported only under its own type.
                        CheckItemData itemtag = new CheckItemData(nTypeId, nItemId, nItemCostType, nItemZoomType);
                        itemItem.Tag = itemtag; 
                        // Column 1 holds the result and column 2 the detail label.
                        // SetTreeListViewItemResult and SetAllChkTypeResultCount overwrite
                        // SubItems[1].
                        itemItem.SubItems.Add("未检查");
                        //Item的详细信息项
                        itemItem.SubItems.Add("详细");
                    }
                }
            }
        }
        /// <summary>
        /// 初始化TreeListView，模型细类
        /// </summary>
        /// <param name="ItemReader">检查项XML读取对象</param>
        /// <param name="treelistview">用于显示的TreeListView对象</param>
        /// <param name="arTypeClassName">父项类型类名 ,检查类型、检查内容等父类型名称</param>
        private static void InitTreeListView(CheckItemReader ItemReader, TreeListView treelistview, List<string> arTypeClassName)
        {
            // Each requested class name is looked up among the root's children. Names with no
            // matching node are skipped. Found ones become type rows, which go under a category
            // row according to fixed name lists.
            XmlNodeList RootNodeList = ItemReader.RootNode.ChildNodes;
            // The category rows carry no Tag. GetTypeItemById never matches them because a null
            // Tag is not a CheckType, but GetAllChkTypeItem still returns them because they have
            // children.
            TreeListViewItem itemModelType = new TreeListViewItem("模型检查");
            itemModelType.Items.Sortable = false;
            itemModelType.IsExpanded = true;
            TreeListViewItem itemDesignType = new TreeListViewItem("设计检查");
            itemDesignType.Items.Sortable = false;
            itemDesignType.IsExpanded = true;
            TreeListViewItem itemsubstract_CollisionType = new TreeListViewItem("扣减碰撞检查");
            itemsubstract_CollisionType.Items.Sortable = false;
            itemsubstract_CollisionType.IsExpanded = true;
            treelistview.Items.Sortable = false;
            treelistview.Items.Add(itemModelType);
            treelistview.Items.Add(itemDesignType);
            // The handler attached at the end picks groups by position, so the order of
            // arTypeClassName decides which model-group child sits at index 2, 3 or 4.
            foreach (string strSearchClassType in arTypeClassName)
            {
                XmlNode typeNode = ItemReader.GetTypeClassXmlNode(strSearchClassType, RootNodeList);
                TreeListViewItem itemSubType;
                if (null == typeNode)
                {
                    continue;
                }
                else
                {
                    itemSubType = new TreeListViewItem(strSearchClassType);
                    string resultNum = "未检查";
                    itemSubType.SubItems.Add(resultNum);
                    bool bNeedAddSetBtn = ItemNeedAddSetBtn(strSearchClassType);
                    if (bNeedAddSetBtn)
                    {
                        string strSetBtn = "设置";
                        itemSubType.SubItems.Add(strSetBtn);
                    }
                    //检查类型Id
                    string strTypeId = typeNode.Attributes["TypeId"].Value;
                    // TypeId must be present and fit a ushort, or the build throws here.
                    ushort nTypeId = Convert.ToUInt16(strTypeId);
                    //检查类型指标判定公式种类
                    ushort nTypeClassValue = CheckItemReader.GetTypeClassValue(typeNode);
                    if (0 == nTypeClassValue)
                    {
                        CheckType noAndName = new CheckType(typeNode);
                        itemSubType.Tag = noAndName;
                    }
                    else
                    {
                        CheckNextType noAndName = new CheckNextType(typeNode);
                        itemSubType.Tag = noAndName;
                    }
                    treelistview.Items.Sortable = false;
                    // The three name lists are rebuilt on every pass. Membership is exact string
                    // equality against strSearchClassType, and the first list that matches wins.
                    List<string> listModelCheckItems = InitalModelCheckList();
                    List<string> listDesignCheckItems = InitalDesignCheckList();
                    List<string> listsubstract_CollisionCheckItems = Initalsubstract_CollisionCheckList();

                    // Model-list names go under 模型检查 and design-list names under 设计检查. A name in
                    // none of the lists is still built but is attached to no category row here.
                    if (listModelCheckItems.Contains(strSearchClassType))
                    {
                        itemModelType.Items.Add(itemSubType);

                    }
                    else if (listDesignCheckItems.Contains(strSearchClassType))
                    {
                        itemDesignType.Items.Add(itemSubType);
                    }
                    else if (listsubstract_CollisionCheckItems.Contains(strSearchClassType))
                    {
                        itemsubstract_CollisionType.Items.Add(itemSubType);
                    }
                    if (null != typeNode)
                    {
                        // Children receive this type's own id as their enclosing type id.
                        foreach (XmlNode node in typeNode.ChildNodes)
                        {
                            ReadNodeAndInit(node, itemSubType, nTypeId);
                        }
                    }
                }

            }
            // ItemChecked is raised after a row's check mark changes, so the rule below is applied
            // again after each tick. Every call of InitTreeListView attaches this handler again.
            treelistview.ItemChecked += new ItemCheckedEventHandler(Treelistview_SelectedIndexChanged);
        }

        /// <summary>
        /// Names listed for the third category row built in InitTreeListView. It is matched only
        /// when a name is in neither of the first two lists.
        /// </summary>
        private static List<string> Initalsubstract_CollisionCheckList()
        {
            List<string> list_substract_CollisionCheckNumber = new List<string>();
            list_substract_CollisionCheckNumber.Add("模型扣减检查");
            list_substract_CollisionCheckNumber.Add("专业协调检查");
            return list_substract_CollisionCheckNumber;
        }

        /// <summary>
        /// Keeps at most one ticked leaf in each of three model-check groups. A group is found by
        /// its position under the first root and is confirmed by its text before it is touched.
        /// </summary>
        private static void Treelistview_SelectedIndexChanged(object sender, EventArgs e)
        {
            TreeListView tree = sender as TreeListView;
            List<string> listName = new List<string>();
            if (tree!= null && tree.Items.Count > 0) {
                // Child indexes 2, 3 and 4 under the first root are read only when the
                // model-check group holds enough children.
                if (tree.Items[0].Items.Count > 2 && tree.Items[0].Items[2].Text== "信息完整检查")
                {
                    // bIsChecked turns true at the first ticked child, and every child after it is
                    // unticked, so the earliest-positioned tick wins. Example: children ticked
                    // [off, on, on] end as [off, on, off].
                    bool bIsChecked = false;
                    foreach (TreeListViewItem item in tree.Items[0].Items[2].Items)
                    {
                        if (bIsChecked)
                        {
                            item.Checked = false;
                        }
                        else
                        {
                            if (item.Checked)
                            {
                                bIsChecked = true;
                            }
                        }
                    }
                   
                }
                // The same single-tick rule applies to the group at index 3, but only when its
                // text is 模型完整检查.
                if (tree.Items[0].Items.Count > 3 && tree.Items[0].Items[3].Text == "模型完整检查")
                {
                    bool bIsChecked = false;
                    foreach (TreeListViewItem item in tree.Items[0].Items[3].Items)
                    {
                        if (bIsChecked)
                        {
                            item.Checked = false;
                        }
                        else
                        {
                            if (item.Checked)
                            {
                                bIsChecked = true;
                            }
                        }
                    }

                }

                // The same rule again applies to the group at index 4, when its text is 模型拆分检查.
                if (tree.Items[0].Items.Count > 4 && tree.Items[0].Items[4].Text == "模型拆分检查")
                {
                    bool bIsChecked = false;
                    foreach (TreeListViewItem item in tree.Items[0].Items[4].Items)
                    {
                        if (bIsChecked)
                        {
                            item.Checked = false;
                        }
                        else
                        {
                            if (item.Checked)
                            {
                                bIsChecked = true;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 初始化TreeListView，非模型细类
        /// </summary>
        /// <param name="ItemReader">检查项XML读取对象</param>
        /// <param name="treelistview">用于显示的TreeListView对象</param>
        /// <param name="arTypeClassName">父项类型类名 ,检查类型、检查内容等父类型名称</param>
        private static void InitTreeListView2(CheckItemReader ItemReader, TreeListView treelistview, List<string> arTypeClassName)
        {
            // Builds the view with one root row per found type class and no category rows. It also
            // attaches no ItemChecked handler, so the single-tick rule of InitTreeListView does
            // not apply to views built this way.
            XmlNodeList RootNodeList = ItemReader.RootNode.ChildNodes;
            foreach (string strTypeClass in arTypeClassName)
            {
                XmlNode typeNode = ItemReader.GetTypeClassXmlNode(strTypeClass, RootNodeList);
                if (null == typeNode)
                {
                    continue;
                }
                else {

                    TreeListViewItem itemSubType = new TreeListViewItem(strTypeClass); 

                    string resultNum = "未检查";
                    itemSubType.SubItems.Add(resultNum);
                    bool bNeedAddSetBtn = ItemNeedAddSetBtn(strTypeClass);
                    if (bNeedAddSetBtn)
                    {
                        string strSetBtn = "设置";
                        itemSubType.SubItems.Add(strSetBtn);
                    }
                    //检查类型Id
                    string strTypeId = typeNode.Attributes["TypeId"].Value;
                    // As in InitTreeListView, TypeId must exist and fit a ushort.
                    ushort nTypeId = Convert.ToUInt16(strTypeId);
                    //检查类型指标判定公式种类
                    ushort nTypeClassValue = CheckItemReader.GetTypeClassValue(typeNode);
                    if (0 == nTypeClassValue)
                    {
                        CheckType noAndName = new CheckType(typeNode);
                        itemSubType.Tag = noAndName;
                    }
                    else
                    {
                        CheckNextType noAndName = new CheckNextType(typeNode);
                        itemSubType.Tag = noAndName;
                    }
                    treelistview.Items.Sortable = false;                    
                    if (null != typeNode)
                    {
                        foreach (XmlNode node in typeNode.ChildNodes)
                        {
                            // Children are read before the row is added to the view, so each root
                            // enters complete. Root order follows arTypeClassName.
                            ReadNodeAndInit(node, itemSubType, nTypeId);
                        }
                    }
                    treelistview.Items.Add(itemSubType); 
                }
               
            }
        }
        /// <summary>
        /// 模型检查类型名称列表
        /// </summary>
        private static List<string> InitalModelCheckList()
        {
            // Membership in this list sends a type row under 模型检查. The names checked by position
            // in the ItemChecked handler all appear here.
            List<string> list_ModelCheckNumber = new List<string>();
            list_ModelCheckNumber.Add("文件命名检查");
            list_ModelCheckNumber.Add("信息完整检查");
            list_ModelCheckNumber.Add("模型拆分检查");
            list_ModelCheckNumber.Add("模型完整检查");
            list_ModelCheckNumber.Add("空间间距检查");
            return list_ModelCheckNumber;
        }
        private static List<string> InitalDesignCheckList()
        {
            List<string> list_DesignCheckNumber = new List<string>();
            list_DesignCheckNumber.Add("设计通病检查");
            list_DesignCheckNumber.Add("限额指标检查");
            list_DesignCheckNumber.Add("成本核心指标检查");
            list_DesignCheckNumber.Add("施工图审查要点检查");
            return list_DesignCheckNumber;
        }


        /// <summary>
        /// 判断检查类型是否需要添加设置按钮
        /// </summary>
        /// <param name="strTypeName"></param>
        public static bool ItemNeedAddSetBtn(string strTypeName)
        {
            // Returns false whatever the name, so no row ever receives the "设置" column and column
            // 1 is always the result column.
            bool bNeed = false;
            return bNeed;
        }


        /// <summary>
        /// 获取所有选中检查项的检查类型与检查序号数据结构
        /// </summary>
        /// <param name="trListView">treeListView对象</param>
        /// <returns>检查类型与检查序号线性对</returns>
        public static Dictionary<ushort, List<ushort>> GetAllCheckedItemDic(TreeListView trListView) {
           // Walks every type row, gathers its leaves at all depths and keeps the ticked ones,
           // grouped by type id.
           Dictionary<ushort, List<ushort>> _dicTypeItems = new Dictionary<ushort, List<ushort>>();
            List<TreeListViewItem> lstTypeItem = GetAllChkTypeItem(trListView);
            foreach (TreeListViewItem strTypeItem in lstTypeItem) {
                // Rows rejected by ItemTagUntil.TagIsCheckType add nothing themselves; their
                // leaves can still be reached from an enclosing accepted row.
                if (!ItemTagUntil.TagIsCheckType(strTypeItem.Tag))
                {
                    continue;
                }
                ushort nTypeId = ItemTagUntil.TypeTagToTypeId(strTypeItem.Tag);
                List<TreeListViewItem>  lsItems = new List<TreeListViewItem>();
                // Leaves are gathered across all depths, and a nested CheckType's leaves are
                // kept only under their own id.
                GetChkItem(strTypeItem, lsItems);
                foreach (TreeListViewItem item in lsItems)
                {
                    CheckItemData itemData = item.Tag as CheckItemData;
                    // Example: type 5 holds a nested type 7 with ticked item 2 (TypeId 7).
                    // Visiting 5 skips it, and visiting 7 gives 7 → [2].
                    if (item.Checked && (itemData == null || itemData.TypeId == nTypeId))
                    {
                        ushort nItemId = ItemTagUntil.ItemTagToItemId(item.Tag);
                        // A key is created only at the first ticked leaf, so types with nothing
                        // ticked are absent from the result. Two type rows with the same id merge
                        // their items under one key.
                        if (!_dicTypeItems.ContainsKey(nTypeId))
                        {
                            List<ushort> necw = new List<ushort>();
                            necw.Add(nItemId);
                           _dicTypeItems.Add(nTypeId, necw);
                        }
                        else
                        {
                            _dicTypeItems[nTypeId].Add(nItemId);
                        }
                    }

                }

            }

            return _dicTypeItems;
        }

        /// <summary>
        /// 获取所有已选择的检查项键值对
        /// </summary>
        /// <param name="trListView">treelistview检查项显示控件</param>
        /// <returns>所有检查项线性对</returns>
        public static List<KeyValuePair<ushort, ushort>> GetAllChkedItemPair(TreeListView trListView) {
            List<KeyValuePair<ushort, ushort>> lstTypeItemPair = new List<KeyValuePair<ushort, ushort>>();
            Dictionary<ushort, List<ushort>> _dicTypeItems = new Dictionary<ushort, List<ushort>>();
            // The empty dictionary made above is replaced by this result. Pairs come out type by
            // type in the dictionary's enumeration order, with items in the order they were
            // gathered.
            _dicTypeItems = GetAllCheckedItemDic(trListView);
            foreach (ushort item in _dicTypeItems.Keys)
            {
                foreach (var subItem in _dicTypeItems[item])
                {
                    KeyValuePair<ushort, ushort> kvp = new KeyValuePair<ushort, ushort>(item, subItem);
                    lstTypeItemPair.Add(kvp);
                }
            }
            return lstTypeItemPair;
        }

        /// <summary>
        /// 获取treelistview中的类型节点的树形节点
        /// </summary>
        /// <param name="treelistView"></param>
        /// <returns></returns>
        public static List<TreeListViewItem> GetAllChkTypeItem(TreeListView treelistView)
        {
            // Returns every row with at least one child, parents before descendants, including
            // untagged category rows. A type row whose XML node had no children is not returned.
            List<TreeListViewItem> arTypeItems = new List<TreeListViewItem>();
            foreach (TreeListViewItem itemMainType in treelistView.Items)
            {
                List<TreeListViewItem> arSubItems = new List<TreeListViewItem>();
                GetChkTypeItem(itemMainType, arSubItems);
                arTypeItems.AddRange(arSubItems);
            }

            return arTypeItems;
        }


        public static bool GetItemsIsChecked(TreeListView treelistView)
        {
            // Returns true only when every non-leaf row is ticked. An empty view also gives true,
            // because the loop never runs.
            bool isChecked = true;

            List<TreeListViewItem> itemList = GetAllChkTypeItem(treelistView);
            foreach (var item in itemList)
            {
                if (item.Checked == false)
                    isChecked = false;

            }

            return isChecked;
        }


        /// <summary>
        /// 获取指定类型树形节点数据子项
        /// </summary>
        /// <param name="itemSubType">检查类别数据项</param>
        /// <param name="arTypeItems">数据项子集</param>
        public static void GetChkTypeItem(TreeListViewItem itemSubType, List<TreeListViewItem> arTypeItems)
        {
            // Leaves add nothing. Rows are added in pre-order, and SetSubTypeCheckState relies on
            // that order when it walks the list backwards.
            if (itemSubType.Items.Count > 0)
            {
                arTypeItems.Add(itemSubType);
                foreach (TreeListViewItem item in itemSubType.Items)
                {
                    GetChkTypeItem(item, arTypeItems);
                }
            }
        }
        /// <summary>
        /// 获取指定检查项数据项
        /// </summary>
        /// <param name="itemSubType">检查类别数据项</param>
        /// <param name="arItems">检查数据项子集</param>
        public static void GetChkItem(TreeListViewItem itemSubType, List<TreeListViewItem> arItems)
        {
            // Called on a leaf, it adds the leaf itself. Called on a branch, it adds every leaf
            // below it at any depth.
            if (itemSubType.Items.Count > 0)
            {
                foreach (TreeListViewItem item in itemSubType.Items)
                {
                    GetChkItem(item, arItems);
                }
            }
            else
            {
                arItems.Add(itemSubType);
            }
        }
        /// <summary>
        /// 获取指定种类下所有可用于检查的检查项
        /// </summary>
        /// <param name="itemMainType"></param>
        /// <returns></returns>
        public static List<TreeListViewItem> GetAllCheckItems(TreeListViewItem itemMainType)
        {
            // Starts at the children, so a childless itemMainType gives an empty list rather than
            // itself. This differs from calling GetChkItem on it directly.
            List<TreeListViewItem> arItems = new List<TreeListViewItem>();
            foreach (TreeListViewItem item in itemMainType.Items)
            {
                GetChkItem(item, arItems);
            }
            return arItems;
        }
        /// <summary>
        /// 获取所有可用于检查的检查项
        /// </summary>
        /// <returns></returns>
        public static List<TreeListViewItem> GetAllCheckItems(TreeListView treelistView)
        {
            // A leaf below nested rows that TagIsCheckType accepts is gathered once for each of
            // those rows, so the list can hold the same leaf more than once.
            List<TreeListViewItem> arItems = new List<TreeListViewItem>();
            List<TreeListViewItem> arTypeItems = GetAllChkTypeItem(treelistView);
            foreach (TreeListViewItem item in arTypeItems)
            {
                if (!ItemTagUntil.TagIsCheckType(item.Tag))
                {
                    continue;
                }
                List<TreeListViewItem> arItemsTemp = new List<TreeListViewItem>();
                GetChkItem(item, arItemsTemp);
                if (arItemsTemp.Count > 0)
                {
                    arItems.AddRange(arItemsTemp);
                }
            }
            return arItems;
        }


        /// <summary>
        /// 根据类型码获取类型节点
        /// </summary>
        /// <param name="nTypeId"></param>
        /// <returns></returns>
        public static TreeListViewItem GetTypeItemById(TreeListView treelistView, int nTypeId)
        {
            // When nothing matches, a new empty row is returned, never null, so callers must check
            // its contents.
            TreeListViewItem itemTypeRet = new TreeListViewItem();
            foreach (TreeListViewItem itemMainType in treelistView.Items)
            {
                List<TreeListViewItem> arSubItems = new List<TreeListViewItem>();
                GetChkTypeItem(itemMainType, arSubItems);
                foreach (TreeListViewItem itemType in arSubItems)
                {
                    if (itemType.Tag is CheckType)
                    {
                        ushort nTag = ItemTagUntil.TypeTagToTypeId(itemType.Tag);
                        if (nTag == nTypeId)
                        {
                            itemTypeRet = itemType;
                            // break leaves only the inner loop. A match under a later root
                            // replaces one found under an earlier root.
                            break;
                        }
                    }
                }
            }
            return itemTypeRet;
        }
        /// <summary>
        /// 查询出结果
        /// 遍历type个数
        /// 遍历每个检查项item
        /// </summary>
        /// <param name="treelistView"></param>
        /// <param name="nTypeId"></param>
        /// <param name="nItemId"></param>
        /// <param name="strDocPath"></param>
        /// <returns></returns>
        public static bool SetTreeListViewItemResult(TreeListView treelistView, int nTypeId, int nItemId, string strDocPath)
        {
            // Finds every accepted type row whose id equals nTypeId, then the first leaf in it
            // whose item id matches. It writes that leaf's count and returns true if at least one
            // leaf was updated.
            bool bRet = false;
            List<TreeListViewItem> arTypeItems = GetAllChkTypeItem(treelistView);
            foreach (TreeListViewItem itemType in arTypeItems)
            {  
                if (!ItemTagUntil.TagIsCheckType(itemType.Tag))
                {
                    continue;
                }
                ushort nTypeTag = ItemTagUntil.TypeTagToTypeId(itemType.Tag);
                if (nTypeTag == nTypeId)
                {
                    List<TreeListViewItem> arItems = GetAllCheckItems(itemType);
                    foreach (TreeListViewItem itemItem in arItems)
                    {
                        // Ids are compared as decimal strings, so a negative or out-of-range
                        // nItemId never matches a ushort id.
                        string strItemTag = ItemTagUntil.ItemTagToItemId(itemItem.Tag).ToString();
                        if (strItemTag.Equals(nItemId.ToString()))
                        {
                            //此处处理计数问题,结果计数问题. 
                            string strPath = strDocPath;
                            //去数据里面查询对应的记录
                            int count = ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty).GetReportData((ushort)nTypeId, (ushort)nItemId, strPath, false).Count;

                            string keys =StringJoinUntil.GetSubJoinString(nTypeId, nItemId);
                            int nCount = CheckResultCounter.ResultCounterInstance.GetCountCheckResult(keys,count);
                            itemItem.SubItems[1].Text = nCount.ToString();
                            bRet = true;
                            // Only the first matching leaf in this type row is updated, but other
                            // type rows with the same id are still searched.
                            break;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// 赋值模型类别节点下的所有检查项的选状态
        /// </summary>
        /// <param name="treeListView"></param>
        /// <param name="bChkBox"></param> 
        public static void SetTreeListViewCheckBoxState(TreeListView treeListView, bool bChkBox)
        {
            // Every gathered leaf is set to bChkBox, and leaves already in that state are left
            // alone. Parent rows are then recomputed from their children.
            List<TreeListViewItem> arTypeItems = GetAllCheckItems(treeListView);
            foreach (TreeListViewItem item in arTypeItems)
            {
                // Only items whose state differs from the requested one change.
                if (item.Checked != bChkBox)
                {
                    item.Checked = bChkBox;
                }

            }
            // The view must be a MyTreeListView. Any other TreeListView becomes null through the
            // as cast before SetSubTypeCheckState reads its Items.
            TreeListViewItemManager.SetSubTypeCheckState(treeListView as MyTreeListView);
        }
        /// <summary>
        /// 设置treelistView中CostType为1的item
        /// </summary>
        /// <param name="treeListView"></param>
        public static void SetCostTypeItemChecked(TreeListView treeListView)
        {
            // Leaves with CostType 1 are ticked and every other leaf is unticked, including leaves
            // with no CheckItemData tag, so the previous selection is replaced.
            List<TreeListViewItem> arTypeItems = GetAllCheckItems(treeListView);
            foreach (TreeListViewItem item in arTypeItems)
            {
                if (IsItemCostType(item))
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
            TreeListViewItemManager.SetSubTypeCheckState(treeListView as MyTreeListView);
        }
        /// <summary>
        /// 设置treelistView中costtype不为1的item
        /// </summary>
        /// <param name="treeListView"></param>
        public static void SetNotCostTypeItemChecked(TreeListView treeListView) {
            // The reverse of SetCostTypeItemChecked. Here leaves without a CheckItemData tag count
            // as not cost type and so are ticked.
            List<TreeListViewItem> arTypeItems = GetAllCheckItems(treeListView);
            foreach (TreeListViewItem item in arTypeItems)
            {
                if (!IsItemCostType(item))
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
            TreeListViewItemManager.SetSubTypeCheckState(treeListView as MyTreeListView);
        }


        /// <summary>
        /// 判断父级指标下面的item是否都是勾选状态
        /// </summary>
        /// <param name="itemType"></param>
        public static bool IsItemAllItemsChecked(TreeListViewItem itemType)
        {
            // Looks only at direct children. A row with no children gives true.
            bool isAllItemsChecked = true;
            foreach (TreeListViewItem item in itemType.Items)
            {
                if (!item.Checked)
                {
                    isAllItemsChecked = false;
                    break;
                }
            }
            return isAllItemsChecked;
        }

        /// <summary>
        /// Recomputes the tick of every non-leaf row from its direct children, root by root.
        /// </summary>
        public static void SetSubTypeCheckState(MyTreeListView treelistview)
        {

            foreach (TreeListViewItem parentyItem in treelistview.Items)
            {
                List<TreeListViewItem> itemList = new List<TreeListViewItem>();
                GetChkTypeItem(parentyItem, itemList);
                int count = itemList.Count;
                //倒序循环
                for (int i = count - 1; i >= 0; i--)
                {
                    // GetChkTypeItem lists parents before descendants, so walking backwards
                    // settles each row before its parent reads it. Example: category G holds T1
                    // with all leaves ticked and T2 with one leaf unticked. T2 is unticked, T1 is
                    // ticked, and then G is unticked because T2 is.
                    TreeListViewItem item = itemList[i];
                    if (IsItemAllItemsChecked(item))
                    {
                        if (!item.Checked)
                        {
                            item.Checked = true;
                        }
                    }
                    else
                    {
                        // A row shown as Indeterminate keeps its tick even when a child is
                        // unticked. A fully ticked child set always ticks the row.
                        if (item.Checked ==true && item.CheckStatus != CheckState.Indeterminate)
                        {
                            item.Checked = false;
                        }
                    }

                }

            }
        }
        /// <summary>
        /// 判断该树形图下的某个检查项是否是实测实量项
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool IsItemCostType(TreeListViewItem item)
        {
            // True only when the tag is CheckItemData with CostType 1. Any other tag, including
            // null, gives false.
            bool isCostType = false;
            CheckItemData noAndName = item.Tag as CheckItemData;
            if (noAndName != null)
            {
                if (1 == noAndName.CostType)
                {
                    isCostType = true;
                }
            }
            return isCostType;
        }
        /// <summary>
        /// 根据检查项读取器与对应的树形结构对象和检查类别字符串字段设置
        /// 树形结构的数据结构处理，进行树形结构的初始化
        /// </summary>
        /// <param name="ItemReader">模型检查项或非模型检查项的XML解析对象</param>
        /// <param name="arChkClassTypeName">检查类型类名集合</param>
        /// <param name="trlistView">模型检查项TreeListView显示控件</param>
        public static void SetTreeListItems(CheckItemReader ItemReader, List<string> arChkClassTypeName, TreeListView trlistView)
        {
            // Clears the view and builds it again grouped under category rows. This path also
            // attaches the ItemChecked handler.
            int count = trlistView.Items.Count;
            if (count > 0)
            {
                trlistView.Items.Clear();
            }
            InitTreeListView(ItemReader, trlistView, arChkClassTypeName);
        }
        public static void SetTreeListItems2(CheckItemReader ItemReader, List<string> arChkClassTypeName, TreeListView trlistView)
        {
            // Clears the view and builds it again with one root per type class and no handler.
            int count = trlistView.Items.Count;
            if (count > 0)
            {
                trlistView.Items.Clear();
            }
            InitTreeListView2(ItemReader, trlistView, arChkClassTypeName);
        }
        /// <summary>
        /// 根据检查项集合字符串去设置treelistview选中状态 
        /// </summary>
        /// <param name="treelistview"></param>
        /// <param name="arJoinStr"></param>
        public static void SetItemCheckedByJoinString(TreeListView treelistview, List<string> arJoinStr)
        {
            // Each leaf's tag is turned into a join string and looked up by exact match. Leaves
            // not in arJoinStr are unticked, so the list replaces the previous selection rather
            // than adding to it.
            List<TreeListViewItem> arItems = GetAllCheckItems(treelistview);
            foreach (TreeListViewItem item in arItems)
            {
                string joinstr = ItemTagUntil.ItemTagToTypeItemString(item.Tag);
                if (arJoinStr.Contains(joinstr))
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
            // As in the other setters, parent rows are recomputed afterwards, and the view must be
            // a MyTreeListView.
            TreeListViewItemManager.SetSubTypeCheckState(treelistview as MyTreeListView);
        }

        /// <summary>
        /// 展开所有根节点及子孙节点
        /// </summary>
        /// <param name="treelistview"></param>
        public static void ExpandAllRootItem(TreeListView treelistview)
        {
            // ExpandAll is called on each root, and CollapseAllRootItem below mirrors it.
            foreach (TreeListViewItem item in treelistview.Items)
            {
                item.ExpandAll();
            }
        }
        /// <summary>
        /// 收缩所有根节点及子孙节点
        /// </summary>
        /// <param name="treelistview"></param>
        public static void CollapseAllRootItem(TreeListView treelistview)
        {
            foreach (TreeListViewItem item in treelistview.Items)
            {
                item.CollapseAll();
            }
        }

        public static List<string> GetAllChkRvtFile()
        {
            List<string> strListRvtFile = new List<string>();
            // Reads FormFileSelect.dat from the temporary directory. If it is absent, an empty
            // list is returned.
            string strTempPath = Path.GetTempPath();
            string strFullPath = strTempPath + "FormFileSelect.dat";
            if (!File.Exists(strFullPath))
            {
                return strListRvtFile;
            }
            FileStream file = new FileStream(strFullPath, FileMode.Open);
            StreamReader sw = new StreamReader(file);
            sw.BaseStream.Seek(0, SeekOrigin.Begin);
            // The first line is read and discarded as a header. Every later line, empty ones
            // included, becomes one entry.
            string strTitle = sw.ReadLine();
            string strline;
            while ((strline = sw.ReadLine()) != null)
            {
                strListRvtFile.Add(strline);
            }
            sw.Close();
            file.Close();
            return strListRvtFile;
        }

        public static Dictionary<string, ushort> InitialCheckItemNumAndCheckItemNameDic()
        {
            // Maps check-class names to their numeric ids. Dictionary.Add throws ArgumentException
            // if two names are equal. The keys are matched against row text in
            // SetAllChkTypeResultCount.
            Dictionary<string, ushort> dic_CheckItemNumAndCheckItemName = new Dictionary<string, ushort>();
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strAtatisticsCheck, CheckClassType.m_nAtatisticsCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strCheckedTagCheck, CheckClassType.m_nCheckedTagCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strModelDefineCheck, CheckClassType.m_nModelDefineCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strNodePropertyCheck, CheckClassType.m_nNodePropertyCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strPipePropertyCheck, CheckClassType.m_nPipePropertyCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strProjectInfoCheck, CheckClassType.m_nProjectInfoCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strRadiusRedLineCheck, CheckClassType.m_nRadiusRedLineCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strRoadCenterCheck, CheckClassType.m_nRoadCenterCheck);
            dic_CheckItemNumAndCheckItemName.Add(CheckClassType.m_strTreeRelationshipCheck, CheckClassType.m_nTreeRelationshipCheck);
            return dic_CheckItemNumAndCheckItemName;
        }

        public static void SetAllChkTypeResultCount(TreeListView treelistview)
        {
            // Writes counts for every non-leaf row. Unticked rows show "未检查", and ticked rows show
            // the sum of their ticked leaves' error counts.
            List<TreeListViewItem> arTypeItems = GetAllChkTypeItem(treelistview);
            foreach (TreeListViewItem itemType in arTypeItems)
            {
                if (!itemType.Checked)
                {
                    itemType.SubItems[1].Text = "未检查";
                    continue;
                }
                List<TreeListViewItem> arItems = GetAllCheckItems(itemType);
                long lngAll = 0;
                Dictionary<string, ushort> dic_CheckItemNumAndCheckItemName = TreeListViewItemManager.InitialCheckItemNumAndCheckItemNameDic();
                // A ticked row whose text is not a key in the map throws KeyNotFoundException.
                // That includes category rows such as 模型检查 when they are ticked.
                ushort CheckItemId = dic_CheckItemNumAndCheckItemName[itemType.Text];
                // If the id is not in FormModelQC.checkedItemLst, the row and its direct children
                // are reset. Leaves deeper down keep their earlier text.
                if (!FormModelQC.checkedItemLst.Contains(CheckItemId))
                {
                    itemType.Checked = false;
                    itemType.SubItems[1].Text = "未检查";
                    foreach (TreeListViewItem item in itemType.Items)
                    {
                        item.Checked = false; 
                        item.SubItems[1].Text ="未检查";
                    }
                    continue;
                }
                foreach (TreeListViewItem itemItem in arItems)
                {
                    if (!itemItem.Checked)
                    {
                        itemItem.SubItems[1].Text = "未检查";
                        // Unticked leaves show "未检查" and add nothing to the total, and so do
                        // leaves without a CheckItemData tag.
                        continue;
                    }
                    CheckItemData noAndName = itemItem.Tag as CheckItemData;
                    if (noAndName == null)
                    {
                        continue;
                    }
                    long lngRec = 0;
                    string strsql = "";
                    // Counts erroroutput rows whose checktype and checksubtype equal the leaf's
                    // type and item ids.
                    strsql = string.Format("select count(*) from erroroutput where checktype={0} and checksubtype={1}", noAndName.TypeId, noAndName.ItemId);
                    ReportDataDb db = ReportDataSqliteDbManage.ActiveReportDatabase(string.Empty);
                    System.Data.DataTable dt = db.ExecuteQuery(strsql);
                    // A null table counts as zero. Otherwise the first cell is unboxed to long,
                    // which works only if that cell holds a long.
                    if (dt == null)
                    {
                        lngRec = 0;
                    }
                    else
                    {
                        lngRec = (long)dt.Rows[0][0];
                    }
                    itemItem.SubItems[1].Text = lngRec.ToString();
                    lngAll += lngRec;
                }
                // The type row shows the sum of its ticked leaves' counts. Example: ticked leaves
                // with 3 and 4 rows show 7, even if other leaves are unticked.
                itemType.SubItems[1].Text = lngAll.ToString();
            }
        }
    }
}
