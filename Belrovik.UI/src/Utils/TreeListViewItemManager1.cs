/*
 * Builds and queries a check-selection tree in a TreeListView from an XML configuration read
 * through CheckItemReader, then reads and writes the view's check state and a few temp-file and
 * SQL strings. InitTreeListView2 (through SetTreeListItems2) creates one row per requested type
 * class and recurses with ReadNodeAndInit. In the tree, rows that have children act as check types
 * and childless rows are check items whose Tag is a CheckItemData. The query and setter helpers
 * rely on that shape: GetChkTypeItem gathers rows with children, GetChkItem gathers leaves, and
 * most setters finish by calling SetSubTypeCheckState so each parent's box matches its children.
 * The remaining static methods read plain-text files from the user's temp folder and turn a
 * ';'-separated record string into a SQL script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CommonMethod;
using Belrovik.UI.CheckUC;
using Belrovik.UI.TreeListViewData;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// All the working members are static and take the view as a parameter; an instance only keeps
    /// the view passed to its constructor.
    /// </summary>
    public class TreeListViewItemManager1
    {
        private MyTreeListView m_treelistview;

        public TreeListViewItemManager1(MyTreeListView treelistView)
        {
            m_treelistview = treelistView;
        }

        /// <summary>
        /// 读取节点，根据需要设置为或不为“检查内容”列表
        /// </summary>
        /// <param name="typeNode"></param>
        /// <param name="typeItem"></param>
        /// <param name="nTypeId"></param>
        private static void ReadNodeAndInit(XmlNode typeNode, TreeListViewItem typeItem, ushort nTypeId)
        {
            // An XML node with child nodes becomes a type row and is walked recursively; a
            // childless node becomes a check-item leaf.
            if (typeNode.HasChildNodes)
            {

                ushort nTypeId1 = nTypeId;
                string strTypeName1 = typeNode.Attributes["TypeName"].Value;
                typeItem.Items.Sortable = false;
                // The row is added before its Tag is set, so it already sits under its parent
                // while its children are being built.
                TreeListViewItem typeItem1 = typeItem.Items.Add(strTypeName1);

                // A type-class value of 0 gives a CheckType tag and switches the type id handed to
                // descendants to this node's own TypeId. Any other value gives a CheckNextType
                // tag, and the inherited id is kept. Example: under a class with TypeId 10, a
                // nested node with class value 0 and TypeId 12 makes its leaves carry 12, while a
                // nonzero one leaves them carrying 10.
                ushort nTypeClassValue1 = CheckItemReader.GetTypeClassValue(typeNode);
                if (nTypeClassValue1 == 0)
                {
                    // Convert.ToUInt16 throws FormatException on non-numeric text and
                    // OverflowException for values outside 0..65535. A missing TypeId attribute
                    // fails earlier with a NullReferenceException.
                    nTypeId1 = Convert.ToUInt16(typeNode.Attributes["TypeId"].Value);
                    CheckType type2 = new CheckType(typeNode);
                    typeItem1.Tag = type2;
                }
                else
                {
                    CheckNextType type4 = new CheckNextType(typeNode);
                    typeItem1.Tag = type4;
                }

                // Every new type row starts with the same status text in its first sub-column.
                string ischk = "未检查";
                typeItem1.SubItems.Add(ischk);
                
                // A second "设置" column is added only when
                // TreeListViewItemManager.ItemNeedAddSetBtn accepts the type name.
                if (TreeListViewItemManager.ItemNeedAddSetBtn(strTypeName1))
                {
                    string strSet = "设置";
                    typeItem1.SubItems.Add(strSet);
                }

                // The possibly updated id (nTypeId1) is passed down, so each leaf is stamped with
                // the id of its nearest type-class-0 ancestor, or the class root's id.
                foreach (XmlNode node1 in typeNode.ChildNodes)
                {
                    ReadNodeAndInit(node1, typeItem1, nTypeId1);
                }
            }
            else
            {
                // XmlNode.Attributes is null for non-element nodes such as text or comments, so
                // those nodes add no row.
                if (typeNode.Attributes == null)
                {
                    return;
                }

                // ItemName is read with a null-conditional, so a missing name gives a row with
                // null text. ItemId, ItemCostType and ItemZoomType have no such guard, and a
                // missing one throws NullReferenceException.
                string strItemName = typeNode.Attributes["ItemName"]?.Value;

                typeItem.Items.Sortable = false;
                TreeListViewItem item1 = typeItem.Items.Add(strItemName);

                string strItemId = typeNode.Attributes["ItemId"].Value;
                string strItemCostType = typeNode.Attributes["ItemCostType"].Value;
                string strItemCostZoomType = typeNode.Attributes["ItemZoomType"].Value;
                ushort nitemId = Convert.ToUInt16(strItemId);
                ushort nItemCostType = Convert.ToUInt16(strItemCostType);
                ushort nItemZoomType = Convert.ToUInt16(strItemCostZoomType);
                // The leaf's tag combines the inherited type id with the item's own id, cost type
                // and zoom type. IsItemCostType later reads the cost type, and ItemTagUntil reads
                // the ids.
                CheckItemData data2 = new CheckItemData(nTypeId, nitemId, nItemCostType, nItemZoomType);
                item1.Tag = data2;
                // Leaves get a status column and a "详细" column; type rows get the status column
                // and, optionally, "设置".
                item1.SubItems.Add("未检查");
                item1.SubItems.Add("详细");

                
            }

        }


        /// <summary>
        /// 初始化检查内容
        /// </summary>
        /// <param name="ItemReader"></param>
        /// <param name="treelistview"></param>
        /// <param name="arTypeClassName"></param>
        private static void InitTreeListView(CheckItemReader ItemReader, System.Windows.Forms.TreeListView treelistview, List<string> arTypeClassName)
        {
            /*
            通过itemReader得到xml根节点，
            通过treelistview初始化检查项，
            通过arTypeClassName得到要初始化的检查项
            */
            XmlNodeList childNodes = ItemReader.RootNode.ChildNodes;
            // Three fixed top-level rows are created expanded, with sorting turned off so children
            // stay in insertion order.
            TreeListViewItem model = new TreeListViewItem("模型检查");
            model.Items.Sortable = false;
            model.IsExpanded = true;
            TreeListViewItem design = new TreeListViewItem("设计检查");
            design.Items.Sortable = false;
            design.IsExpanded = true;
            TreeListViewItem crush = new TreeListViewItem("扣减碰撞检查");
            crush.Items.Sortable = false;
            crush.IsExpanded = true;
            treelistview.Items.Sortable = false;
            treelistview.Items.Add(model);
            treelistview.Items.Add(design);
            treelistview.Items.Add(crush);

            // Each requested class name is looked up among the XML root's children. Names with no
            // matching node are skipped, so the list may name classes the configuration does not
            // contain.
            foreach (string str in arTypeClassName)
            {
                //查找指定classname的子检查类型
                XmlNode typeClassNode = ItemReader.GetTypeClassXmlNode(str, childNodes);
                if (typeClassNode == null)
                {
                    continue;
                    //结果为空表示该xml目前无配置
                }

                TreeListViewItem item = new TreeListViewItem(str);

                string ischk = "未检查";
                item.SubItems.Add(ischk);

                //item表示typeItem
                if (TreeListViewItemManager.ItemNeedAddSetBtn(str))
                {
                    string strSet = "设置";
                    item.SubItems.Add(strSet);
                }


                // The class node's TypeId is parsed here and becomes the base type id for every
                // leaf below it, unless a nested type-class-0 node replaces it.
                string strTypeId = typeClassNode.Attributes["TypeId"].Value;
                ushort nTypeId = Convert.ToUInt16(strTypeId);
                ushort nTypeClassValue = CheckItemReader.GetTypeClassValue(typeClassNode);
                if (nTypeClassValue == 0)
                {
                    CheckType type2 = new CheckType(typeClassNode);
                    item.Tag = type2;
                }
                else
                {
                    CheckNextType type4 = new CheckNextType(typeClassNode);
                    item.Tag = type4;
                }

                treelistview.Items.Sortable = false;


                //在这里添加子检查项
                if (typeClassNode != null)
                {
                    // Every direct XML child of the class node is passed to ReadNodeAndInit with
                    // the class row as parent.
                    foreach (XmlNode node in typeClassNode.ChildNodes)
                    {
                        ReadNodeAndInit(node, item, nTypeId);
                    }
                }
            }

            // The handler is subscribed on every call, so calling this twice makes it run twice
            // for each ItemChecked event.
            treelistview.ItemChecked += Treelistview_SelectedIndexChanged;


        }
        /// <summary>
        /// Within the groups at child positions 2, 3 and 4 of the first root row, only the first
        /// checked child stays checked. This applies to a group only when its text matches the
        /// expected caption. Indexing assumes the first root row has at least five children.
        /// </summary>
        private static void Treelistview_SelectedIndexChanged(object sender, EventArgs e)
        {
            TreeListView trlistview = sender as TreeListView;

            if (trlistview != null)
            {
                if (trlistview.Items[0].Items[2].Text == "信息完整检查")
                {
                    // Trace: child checked states [false, true, true, false, true] become [false,
                    // true, false, false, false]. The first checked child sets bItemLater, and
                    // every child after it is cleared.
                    bool bItemLater = false;
                    foreach (TreeListViewItem item in trlistview.Items[0].Items[2].Items)
                    {
                        if (bItemLater)
                        {
                            item.Checked = false;
                        }
                        else
                        {
                            if (item.Checked)
                            {
                                bItemLater = true;
                            }
                        }
                    }
                }
                if (trlistview.Items[0].Items[3].Text == "模型完整检查")
                {
                    bool bItemLater = false;
                    foreach (TreeListViewItem item in trlistview.Items[0].Items[3].Items)
                    {
                        if (bItemLater)
                        {
                            item.Checked = false;
                        }
                        else
                        {
                            if (item.Checked)
                            {
                                bItemLater = true;
                            }
                        }
                    }
                }
                if (trlistview.Items[0].Items[4].Text == "模型拆分检查")
                {
                    bool bItemLater = false;
                    foreach (TreeListViewItem item in trlistview.Items[0].Items[4].Items)
                    {
                        if (bItemLater)
                        {
                            item.Checked = false;
                        }
                        else
                        {
                            if (item.Checked)
                            {
                                bItemLater = true;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Unlike InitTreeListView, no fixed roots are created. Each found class row is added
        /// directly at the top level of the view.
        /// </summary>
        private static void InitTreeListView2(CheckItemReader ItemReader, System.Windows.Forms.TreeListView treelistview, List<string> arTypeClassName)
        {
            /*
            通过itemReader得到xml根节点，
            通过treelistview初始化检查项，
            通过arTypeClassName得到要初始化的检查项
            */
            XmlNodeList childNodes = ItemReader.RootNode.ChildNodes;
            
            foreach (string str in arTypeClassName)
            {
                //查找指定classname的子检查类型
                XmlNode typeClassNode = ItemReader.GetTypeClassXmlNode(str, childNodes);
                if (typeClassNode == null)
                {
                    continue;
                    //结果为空表示该xml目前无配置
                }

                TreeListViewItem item = new TreeListViewItem(str);

                string ischk= "未检查";
                item.SubItems.Add(ischk);

                //item表示typeItem
                if (TreeListViewItemManager.ItemNeedAddSetBtn(str))
                {
                    string strSet = "设置";
                    item.SubItems.Add(strSet);
                }


                string strTypeId = typeClassNode.Attributes["TypeId"].Value;
                ushort nTypeId = Convert.ToUInt16(strTypeId);
                ushort nTypeClassValue = CheckItemReader.GetTypeClassValue(typeClassNode);
                if (nTypeClassValue == 0)
                {
                    CheckType type2 = new CheckType(typeClassNode);
                    item.Tag = type2;
                }
                else
                {
                    CheckNextType type4 = new CheckNextType(typeClassNode);
                    item.Tag = type4;
                }

                treelistview.Items.Sortable = false;
                // The class row is attached to the view before its children are filled, so later
                // ReadNodeAndInit calls add into a row that is already visible.
                treelistview.Items.Add(item);


                //在这里添加子检查项
                if (typeClassNode != null)
                {
                    foreach (XmlNode node in typeClassNode.ChildNodes)
                    {
                        ReadNodeAndInit(node, item, nTypeId);
                    }
                }
            }
        }

        public static bool ItemNeedAddSetBtn(string strTypeName)
        {
            bool bNeedSet = false;
            List<string> arNameList = new List<string>();
            if (arNameList.Contains(strTypeName))
            {
                bNeedSet = true;
            }
            return bNeedSet;
        }

        #region 设置或获取TreelistviewItem

        /// <summary>
        /// 返回所有选中的检查类型和检查项
        /// </summary>
        /// <param name="trListView"></param>
        /// <returns></returns>
        public static Dictionary<ushort, List<ushort>> GetAllCheckedItemDic(TreeListView trListView)
        {
            // Maps each qualifying type id to the ids of its checked leaves. A type with no
            // checked leaves gets no key, so an empty result means nothing is checked.
            Dictionary<ushort, List<ushort>> dic = new Dictionary<ushort, List<ushort>>();
            List<TreeListViewItem> arTypeItems = GetAllChkTypeItem(trListView);
            foreach (TreeListViewItem itemSubType in arTypeItems)
            {
                // Only type rows whose tag passes ItemTagUntil.TagIsCheckType contribute. Other
                // rows with children are skipped, though their leaves may still be reached through
                // an ancestor.
                if (!ItemTagUntil.TagIsCheckType(itemSubType.Tag))
                {
                    continue;
                }

                ushort subTypeId = ItemTagUntil.TypeTagToTypeId(itemSubType.Tag);

                List<TreeListViewItem> arItems = new List<TreeListViewItem>();
                // GetChkItem walks the whole subtree. A leaf under nested qualifying types is
                // therefore listed under each of those types' ids.
                GetChkItem(itemSubType, arItems);

                foreach (TreeListViewItem item in arItems)
                {
                    if (item.Checked)
                    {
                        ushort itemId = ItemTagUntil.ItemTagToItemId(item.Tag);
                        // The first checked leaf of a type creates its list; later ones append.
                        // Item ids are not de-duplicated.
                        if (!dic.ContainsKey(subTypeId))
                        {
                            List<ushort> ar1 = new List<ushort>();
                            ar1.Add(itemId);
                            dic.Add(subTypeId, ar1);
                        }
                        else
                        {
                            dic[subTypeId].Add(itemId);
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// 返回所有选中的TypeItemPair
        /// </summary>
        /// <param name="trListView"></param>
        /// <returns></returns>
        public static List<KeyValuePair<ushort, ushort>> GetAllChkedItemPair(TreeListView trListView)
        {
            // The dictionary is flattened into pairs. Example: {10: [1, 2], 12: [5]} gives (10,1),
            // (10,2), (12,5), in the dictionary's key enumeration order.
            List<KeyValuePair<ushort, ushort>> ar = new List<KeyValuePair<ushort, ushort>>();
            Dictionary<ushort, List<ushort>> dic = GetAllCheckedItemDic(trListView);
            foreach (ushort nTypeId in dic.Keys)
            {
                foreach (ushort nItemId in dic[nTypeId])
                {
                    KeyValuePair<ushort, ushort> pair = new KeyValuePair<ushort, ushort>(nTypeId, nItemId);
                    ar.Add(pair);
                }
            }
            return ar;
        }

        /// <summary>
        /// 返回树列表视图(treeListView)中所有的TypeItem
        /// </summary>
        /// <param name="treelistView"></param>
        /// <returns></returns>
        public static List<TreeListViewItem> GetAllChkTypeItem(TreeListView treelistView)
        {
            List<TreeListViewItem> types = new List<TreeListViewItem>();
            // Each top-level row is walked separately, and the results are concatenated in view
            // order.
            foreach (TreeListViewItem itemMainType in treelistView.Items)
            {
                List<TreeListViewItem> subTypeItems = new List<TreeListViewItem>();
                GetChkTypeItem(itemMainType, subTypeItems);
                types.AddRange(subTypeItems);
            }
            return types;
        }

        public static void GetChkTypeItem(TreeListViewItem itemSubType, List<TreeListViewItem> arTypeItems)
        {
            // Only rows with children are collected, in pre-order: a parent comes before its
            // descendants. A childless row, even at top level, is never returned as a type.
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
        /// 给定一个TypeItem（子类型）,返回其所有的子Item
        /// </summary>
        /// <param name="itemSubType"></param>
        /// <param name="arItems"></param>
        public static void GetChkItem(TreeListViewItem itemSubType, List<TreeListViewItem> arItems)
                {
                    // A row with children is only a path to leaves. A childless row is itself the
                    // leaf, so calling this on a leaf adds just that leaf.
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
        /// 返回某个一级TypeItem下所有可检验的检查项
        /// </summary>
        /// <param name="itemMainType"></param>
        /// <returns></returns>
        public static List<TreeListViewItem> GetAllCheckItems(TreeListViewItem itemMainType)
        {
            // Collects leaves below each direct child. If the given row has no children, the loop
            // body never runs and the list is empty.
            List<TreeListViewItem> arItems = new List<TreeListViewItem>();
            foreach (TreeListViewItem item2 in itemMainType.Items)
            {
                GetChkItem(item2, arItems);
            }
            return arItems;

        }

        public static List<TreeListViewItem> GetAllCheckItems(TreeListView treelistView)
        {
            List<TreeListViewItem> arItems = new List<TreeListViewItem>();

            // Same type filter as GetAllCheckedItemDic. The returned list can hold a leaf more
            // than once when it sits under several qualifying types.
            List<TreeListViewItem> arItemTypes = GetAllChkTypeItem(treelistView);
            foreach (TreeListViewItem item in arItemTypes)
            {
                if (!ItemTagUntil.TagIsCheckType(item.Tag))
                {
                    continue;
                }
                List<TreeListViewItem> arItems2 = new List<TreeListViewItem>();
                GetChkItem(item, arItems2);
                if (arItems2.Count > 0)
                {
                    arItems.AddRange(arItems2);
                }
            }
            return arItems;
        }

        /// <summary>
        /// 根据nype获取树列表视图中的TypeItem
        /// </summary>
        /// <param name="treelistView"></param>
        /// <param name="nTypeId"></param>
        /// <returns></returns>
        public static TreeListViewItem GetTypeItemById(TreeListView treelistView, int nTypeId)
        {
            // When nothing matches, a new empty TreeListViewItem is returned rather than null, so
            // callers must tell that placeholder apart from a real row.
            TreeListViewItem item = new TreeListViewItem();
            foreach (TreeListViewItem itemMainType in treelistView.Items)
            {
                List<TreeListViewItem> arSubTypeItem = new List<TreeListViewItem>();
                GetChkTypeItem(itemMainType, arSubTypeItem);
                foreach (TreeListViewItem itemSubType in arSubTypeItem)
                {
                    // The match uses a direct CheckType test, not TagIsCheckType, so CheckNextType
                    // rows are never found by id.
                    if (itemSubType.Tag is CheckType)
                    {
                        ushort nTypeIdItem = ItemTagUntil.TypeTagToTypeId(itemSubType.Tag);
                        if (nTypeIdItem == nTypeId)
                        {
                            item = itemSubType;
                            break;
                        }
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// 判断treelistview中是否存在相应的检查项
        /// </summary>
        /// <param name="treelistView"></param>
        /// <param name="nTypeId"></param>
        /// <param name="nItemId"></param>
        /// <param name="strDocPath"></param>
        /// <returns></returns>
        public static bool SetTreeListViewItemResult(TreeListView treelistView, int nTypeId, int nItemId, string strDocPath)
        {
            // Returns true when some leaf below a qualifying type with the given type id has the
            // given item id. The item ids are compared as decimal strings, which matches numeric
            // equality for non-negative ids. No row is changed.
            bool bSetItemResult = false;
            List<TreeListViewItem> items = GetAllChkTypeItem(treelistView);
            foreach (TreeListViewItem itemSubType in items)
            {
                if (!ItemTagUntil.TagIsCheckType(itemSubType.Tag))
                {
                    continue;
                }
                ushort id2 = ItemTagUntil.TypeTagToTypeId(itemSubType.Tag);
                if (id2 == nTypeId)
                {
                    List<TreeListViewItem> arItems = GetAllCheckItems(itemSubType);
                    foreach (TreeListViewItem item2 in arItems)
                    {
                        string str = ItemTagUntil.ItemTagToItemId(item2.Tag).ToString();
                        if (str.Equals(nItemId.ToString()))
                        {
                            bSetItemResult = true;
                            break;
                        }
                    }
                }
            }
            return bSetItemResult;

        }



        /// <summary>
        /// 设置树列表所有CheckBox可用状态r
        /// </summary>
        /// <param name="treeListView"></param>
        /// <param name="bChkBox"></param>
        public static void SetTreeListViewCheckBoxState(TreeListView treeListView, bool bChkBox)
        {
            // Only unchecked leaves are touched. Passing true checks every leaf; passing false
            // leaves all current states as they are.
            List<TreeListViewItem> chkItems = GetAllCheckItems(treeListView);
            foreach (TreeListViewItem item in chkItems)
            {
                if (!item.Checked)
                {
                    item.Checked = bChkBox;
                }
            }
            // The as-cast yields null for a view that is not a MyTreeListView, and
            // SetSubTypeCheckState then fails when it enumerates null.Items. Callers must pass a
            // MyTreeListView.
            SetSubTypeCheckState(treeListView as MyTreeListView);
        }

        /// <summary>
        /// 检查树（treelistview）中设置为可收费类型的checkbox为勾选
        /// </summary>
        /// <param name="treeListView"></param>
        public static void SetCostTypeItemChecked(TreeListView treeListView)
        {
            // Each leaf is set explicitly, so the result is exactly the set of cost-type leaves.
            // Leaves whose tag is not CheckItemData count as non-cost and are unchecked.
            List<TreeListViewItem> chkItems = GetAllCheckItems(treeListView);
            foreach (TreeListViewItem item in chkItems)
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
            SetSubTypeCheckState(treeListView as MyTreeListView);
        }

        /// <summary>
        /// 检查树（treelistview）中设置为非可收费类型的checkbox为勾选
        /// </summary>
        /// <param name="treeListView"></param>
        public static void SetNotCostTypeItemChecked(TreeListView treeListView)
        {
            // This is the mirror of SetCostTypeItemChecked: non-cost leaves, including those
            // without a CheckItemData tag, are checked, and cost-type leaves are cleared.
            List<TreeListViewItem> chkItems = GetAllCheckItems(treeListView);
            foreach (TreeListViewItem item in chkItems)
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
            SetSubTypeCheckState(treeListView as MyTreeListView);
        }


        /// <summary>
        /// 判断子类型下所有检查项内容是否选择
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        public static bool IsItemAllItemsChecked(TreeListViewItem itemType)
        {
            // Looks only at direct children, not grandchildren. A row with no children returns
            // true.
            bool bCheckedAll = true;
            foreach (TreeListViewItem itemItem in itemType.Items)
            {
                if (!itemItem.Checked)
                {
                    bCheckedAll = false;
                    break;
                }
            }
            return bCheckedAll;
        }

        /// <summary>
        /// 依据子检查项，设置其父节点检查结果
        /// </summary>
        /// <param name="treelistview"></param>
        public static void SetSubTypeCheckState(MyTreeListView treelistview)
        {

            // Each top-level row is handled on its own. Its type rows come back in pre-order,
            // parent before descendants.
            foreach (TreeListViewItem itemMain in treelistview.Items)
            {
                List<TreeListViewItem> arTypeItems = new List<TreeListViewItem>();
                GetChkTypeItem(itemMain, arTypeItems);
                int nCount = arTypeItems.Count;

                // Walking the pre-order list backwards updates descendants before ancestors.
                // Example: for [A, B] where B is a child of A, B is set from its leaves first, and
                // A then sees B's new state.
                for (int j = nCount - 1; j >= 0; j--)
                {
                    TreeListViewItem itemType = arTypeItems[j];
                    if (IsItemAllItemsChecked(itemType))
                    {
                        // Assigning only when the state differs avoids writing a value the row
                        // already has.
                        if (!itemType.Checked)
                        {
                            itemType.Checked = true;
                        }
                    }
                    else
                    {
                        if (itemType.Checked)
                        {
                            // A checked type whose children are not all checked is cleared only
                            // when its CheckStatus is not Indeterminate, so an indeterminate row
                            // keeps that state.
                            if (itemType.CheckStatus != CheckState.Indeterminate)
                            {
                                itemType.Checked = false;
                            }
                        }
                    }
                }

            }
        }


        public static bool IsItemCostType(TreeListViewItem item)
        {
            bool bCostType = false;
            // Only a CheckItemData tag with CostType exactly 1 counts. Any other value, another
            // tag type or a null tag gives false.
            CheckItemData cItemData = item.Tag as CheckItemData;
            if (cItemData != null)
            {
                if (1 == cItemData.CostType)
                {
                    bCostType = true;
                }
            }
            return bCostType;
        }

        #endregion

        /// <summary>
        /// 设置treeListview的项
        /// </summary>
        /// <param name="ItemReader"></param>
        /// <param name="arChkClassTypeName"></param>
        /// <param name="trlistView"></param>
        public static void SetTreeListItems2(CheckItemReader ItemReader, List<string> arChkClassTypeName,TreeListView trlistView)
        {
            // The view is emptied before rebuilding, so repeated calls replace the rows rather
            // than appending duplicates.
            int nItemsCount = trlistView.Items.Count;
            if (nItemsCount > 0)
            {
                trlistView.Items.Clear();
            }

            InitTreeListView2(ItemReader, trlistView, arChkClassTypeName);

        }

        /// <summary>
        /// 查找所有treelisitview中可检查的检查项，检查其内容字符串是否存在于arJoinStr,若存在，则设置为勾选检查
        /// </summary>
        /// <param name="treelistview"></param>
        /// <param name="arJoinStr"></param>
        public static void SetItemCheckedByJoinString(TreeListView treelistview, List<string> arJoinStr)
        {
            List<TreeListViewItem> arAllCheckItem = GetAllCheckItems(treelistview);
            foreach (TreeListViewItem item in arAllCheckItem)
            {
                // Each leaf's tag is turned into a type-item string by ItemTagUntil and matched
                // exactly against arJoinStr. Leaves not listed are unchecked, so the list fully
                // defines the checked set.
                string strTypeItem = ItemTagUntil.ItemTagToTypeItemString(item.Tag);
                if (arJoinStr.Contains(strTypeItem))
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
            // Parent states are refreshed through TreeListViewItemManager's SetSubTypeCheckState
            // with the same as-cast; it gets null if the view is not a MyTreeListView.
            TreeListViewItemManager.SetSubTypeCheckState(treelistview as MyTreeListView);
        }


        /// <summary>
        /// 展开树列表视图中所有等级为1的项
        /// </summary>
        /// <param name="treelistview"></param>
        public static void ExpandAllRootItem(TreeListView treelistview)
        {
            // ExpandAll is called on each top-level row; CollapseAllRootItem below does the same
            // with CollapseAll.
            foreach (TreeListViewItem item in treelistview.Items)
            {
                item.ExpandAll();
            }
        }

        /// <summary>
        /// 折叠树列表视图中所有等级为1的项
        /// </summary>
        /// <param name="treelistview"></param>
        public static void CollapseAllRootItem(TreeListView treelistview)
        {
            foreach (TreeListViewItem item in treelistview.Items)
            {
                item.CollapseAll();
            }
        }
        
        #region read check file

        /// <summary>
        /// 获取用户所选中的检查文件完整路径列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllChkRvtFile()
        {
            // Reads FormFileSelect.dat from the user's temp folder. A missing file gives an empty
            // list.
            List<string> arFileFullPath = new List<string>();
            string strTempPath = Path.GetTempPath();
            string strFilePath = strTempPath + "FormFileSelect.dat";
            if (!File.Exists(strFilePath))
            {
                return arFileFullPath;
            }
            FileStream fs = new FileStream(strFilePath, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            // The first line is read and discarded; each remaining line, empty ones included, is
            // taken as one full path.
            sr.ReadLine();
            string strPath = "";
            while ((strPath = sr.ReadLine()) != null)
            {
                arFileFullPath.Add(strPath);
            }
            sr.Close();
            fs.Close();
            return arFileFullPath;
        }


        /// <summary>
        /// 初始化结果信息(硬编码)
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string,ushort> InitialCheckItemNumAndCheckItemNameDic()
        {
            // The names and ids are fixed in code. Dictionary.Add throws ArgumentException on a
            // repeated key, so each name added here must be unique.
            Dictionary<string, ushort> dic = new Dictionary<string, ushort>();
            dic.Add("1族类型位置信息", 1002);
            dic.Add("2族参数完整性", 1004);
            dic.Add("3族类型命名规则", 1006);
            dic.Add("5完全自建系统族", 1010);
            dic.Add("6完全自建族", 1011);
            dic.Add("1标高命名规范", 1007);
            dic.Add("2标高名称名称唯一性", 1008);
            dic.Add("3标高名称在项目中有效性", 1009);
            dic.Add("1模型分层规则", 1012);
            dic.Add("2单个模型文件图元数量检查", 1014);
            dic.Add("3模型文件是否发生错位", 1015);
            dic.Add("4单个模型文件大小规则", 1016);

            return dic;
        }

        /// <summary>
        /// 收集treelistview中除一级分类外的检查类型项
        /// </summary>
        /// <param name="treelistview"></param>
        public static void SetAllChkTypeResultCount(TreeListView treelistview)
        {
            List<TreeListViewItem> types = GetAllChkTypeItem(treelistview);
            // Rows captioned with one of the three fixed root names are taken out of the local
            // type list.
            List<TreeListViewItem> types2 = types.Where((item) => item.Text == "模型检查" || item.Text == "设计检查" || item.Text=="扣减碰撞检查").ToList();
            foreach (var item in types2)
            {
                types.Remove(item);
            }
        }
        #endregion

        #region read previous check item data from database


        public static string GetLinkedDocNameList()
        {
            // Joins the lines of LinkDocNames.dat in the temp folder with '|'. Example: lines "A"
            // and "B" give "A|B". A missing or empty file gives "".
            string strDocNameList = "";
            string strTempPath = Path.GetTempPath();
            string strFilePath = strTempPath + "LinkDocNames.dat";
            if (File.Exists(strFilePath))
            {
                FileStream fs = new FileStream(strFilePath, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                int nCount = 0;
                while (!sr.EndOfStream)
                {
                    // The counter tells the first line apart, so no separator goes before it.
                    nCount++;
                    if (nCount == 1)
                    {
                        strDocNameList = strDocNameList + sr.ReadLine();
                        continue;
                    }
                    strDocNameList = strDocNameList + "|" + sr.ReadLine();
                }
                sr.Close();
                fs.Close();
            }
            return strDocNameList;
        }

        public static string ReadCurrentCheckInfomationData()
        {
            // Lines of CurrentCheckInfomation.dat are concatenated with no separator, so the line
            // breaks themselves are lost. A missing file gives "".
            string strRes = "";
            string strTempPath = Path.GetTempPath();
            string strFilePath = strTempPath + "CurrentCheckInfomation.dat";
            if (File.Exists(strFilePath))
            {
                FileStream fs = new FileStream(strFilePath, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                while (!sr.EndOfStream)
                {
                    strRes = strRes + sr.ReadLine();
                }
                sr.Close();
                fs.Close();
            }
            return strRes;
        }

        public static string WriteCurrentCheckInfomation2Database(string filedata)
        {
            //delete all existing checkinfomation rows
            string strDeleteCommand = "delete from CurrentCheckInfomation;";

            // Empty or whitespace input returns "" rather than a script with only the delete
            // statement.
            if (string.IsNullOrWhiteSpace(filedata))
            {
                return "";
            }

            // The last character is dropped before splitting on ';', on the assumption that the
            // input ends with a trailing ';'. Example: "3-5-2-7;8-1-abc;" gives the rows "3-5-2-7"
            // and "8-1-abc".
            string[] arRows = filedata.Remove(filedata.Length - 1).Split(';');
            string[] arNumValue = null;
            int nChkId = 0;
            int nSubChkId = 0;
            int nChkTimes = 0;
            int nErrCount = 0;
            string strChkValue = "";

            foreach (string strRow in arRows)
            {
                // Fields are split on '-'. A text value that itself holds '-' produces more than
                // three parts, and that row is skipped like any other row that is neither 3 nor 4
                // parts long.
                arNumValue = strRow.Split('-');
                
                //数字型存储
                if (arNumValue.Length == 4)
                {
                    // A four-part row is numeric: check id, sub id, times and error count.
                    // Example: "3-5-2-7" appends values(3,5,2,7). Convert.ToInt32 throws
                    // FormatException on non-numeric fields.
                    nChkId = Convert.ToInt32(arNumValue[0]);
                    nSubChkId = Convert.ToInt32(arNumValue[1]);
                    nChkTimes = Convert.ToInt32(arNumValue[2]);
                    nErrCount = Convert.ToInt32(arNumValue[3]);
                    strDeleteCommand += string.Format("insert into CurrentCheckInfomation (CheckItemID,SubCheckItemID,CheckTimes,ErrorCount)" +
                        "values({0},{1},{2},{3});"
                        , nChkId, nSubChkId, nChkTimes, nErrCount);
                }
                else if (arNumValue.Length == 3)//字符类型存储
                {
                    nChkId = Convert.ToInt32(arNumValue[0]);
                    nSubChkId = Convert.ToInt32(arNumValue[1]);
                    // A three-part row stores text. Single quotes are doubled so the value stays
                    // inside the quoted SQL literal; "8-1-abc" appends values(8,1,'abc').
                    strChkValue = arNumValue[2].Replace("'", "''");

                    strDeleteCommand += string.Format("insert into CurrentCheckInfomation (CheckItemID,SubCheckItemID,CheckValue) values({0},{1},'{2}');"
                        ,nChkId, nSubChkId, strChkValue);
                }
            }

            // The returned script always starts with the delete statement, followed by one insert
            // per accepted row, in input order. This method only builds the text and runs nothing.
            return strDeleteCommand;
        }
        #endregion

    }
}
