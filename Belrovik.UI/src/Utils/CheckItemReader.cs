/*
 * Reads a check-item XML configuration and answers lookups over it. The constructor only stores
 * the path, and Load must run before any lookup because the lookups read the loaded document and
 * the root node it caches. Check types are every element under the root that has children,
 * gathered in pre-order. Check items are the childless leaves beneath a type. The lookups walk the
 * document again on every call, and GetCheckTypeName and its two siblings rebuild the whole type
 * dictionary each time.
 */
using System.Collections.Generic;
using Belrovik.UI.TreeListViewData;
using System.Xml;

namespace Belrovik.UI.Utils
{
    // @Summary 用于读取检查项的xml配置文件
    //          XML根节点为:rootnode
    public class CheckItemReader
    {
        private string m_sXmlPath;
        private XmlDocument m_xmlDoc = new XmlDocument();
        /// <summary>
        /// Set by Load; stays null before Load or when the document has no top-level rootnode
        /// element.
        /// </summary>
        private XmlNode m_rootNode = null;
        /// <summary>
        /// Depth-first, this adds every childless node under nodeSubType, or nodeSubType itself if
        /// it has no children. Text and comment leaves are collected too, and their Attributes is
        /// null, which is why callers skip null Attributes.
        /// </summary>
        private void GetChkItemNode(XmlNode nodeSubType, List<XmlNode> arNodes)
        {
            if (nodeSubType.ChildNodes.Count > 0)
            {
                foreach (XmlNode node in nodeSubType.ChildNodes)
                {
                    GetChkItemNode(node, arNodes);
                }
            }
            else
            {
                arNodes.Add(nodeSubType);
            }
        }

        /// <summary>
        /// Adds nodeType and then, in pre-order, each descendant with at least one child; leaves
        /// are dropped. An element whose only content is text still has a child node, so it counts
        /// as a type.
        /// </summary>
        private void GetChkTypeNode(XmlNode nodeType, List<XmlNode> arNodes)
        {
            if (nodeType.ChildNodes.Count > 0)
            {
                arNodes.Add(nodeType);

                foreach (XmlNode node in nodeType.ChildNodes)
                {
                    GetChkTypeNode(node, arNodes);
                }
            }
        }
        /// <summary>
        /// Concatenates, in document order, the non-leaf nodes found under each direct child of
        /// rootNode; rootNode itself is never included.
        /// </summary>
        private List<XmlNode> GetAllChkTypeXmlNode(XmlNode rootNode)
        {
            List<XmlNode> arXmlNode = new List<XmlNode>();
            foreach (XmlNode node in rootNode.ChildNodes)
            {
                List<XmlNode> arClassXmlNode = new List<XmlNode>();
                GetChkTypeNode(node, arClassXmlNode);
                arXmlNode.AddRange(arClassXmlNode);
            }
            return arXmlNode;
        }

        public void Load()
        {
            m_xmlDoc.Load(m_sXmlPath);
            m_rootNode = m_xmlDoc.SelectSingleNode("rootnode");
        }

        // @Summary 按TypeId为Key生成得字典
        public Dictionary<ushort, CheckType> GetAllTypeIdToTypeDic()
        {
            Dictionary<ushort, CheckType> dicTypeIdToType = new Dictionary<ushort, CheckType>();
            // Still needs Load first: on an empty document this is null and the walk below throws.
            XmlNode rootNode = m_xmlDoc.SelectSingleNode("rootnode");
            List<XmlNode> arAllXmlNode = GetAllChkTypeXmlNode(rootNode);
            foreach (XmlNode node in arAllXmlNode)
            {
                // A missing or unparsable TypeClass yields 10, so such nodes are skipped here
                // along with any other nonzero class.
                ushort TypeClsValue = GetTypeClassValue(node);
                if (TypeClsValue != 0)//只处理类别为0的检查类型
                { 
                    continue;
                }
                // Each kept node must carry a numeric TypeId in ushort range, or this line throws.
                ushort TypeID = System.Convert.ToUInt16(node.Attributes["TypeId"].Value);
                // On a repeated TypeId the first node in document order wins and later ones are
                // ignored.
                if (!dicTypeIdToType.ContainsKey(TypeID))
                {
                    CheckType chktype = new CheckType(node);
                    dicTypeIdToType.Add(TypeID, chktype);
                }
            }
            return dicTypeIdToType;
        }
        /// <summary>
        /// Finds the first type node whose TypeId text equals nTypeId in plain decimal, then the
        /// first leaf under it whose ItemId text equals nItemId, and returns its ItemName. Matching
        /// is by string, so TypeId="05" does not match 5. The result is empty when nothing matches,
        /// and no further type nodes are searched once one TypeId matches, even if the item is
        /// absent there.
        /// </summary>
        public string GetChkItemName(ushort nTypeId, ushort nItemId)
        {
            string nameValue = "";
            List<XmlNode> arAllXmlNode = GetAllChkTypeXmlNode(m_rootNode);
            foreach (XmlNode TypeNode in arAllXmlNode)
            {
                if (TypeNode.Attributes["TypeId"].Value.Equals(nTypeId.ToString()))
                {
                    List<XmlNode> arChkItemNode = new List<XmlNode>();
                    GetChkItemNode(TypeNode, arChkItemNode);
                    foreach (XmlNode ChkItem in arChkItemNode)
                    {
                        if (ChkItem.Attributes == null)
                        { continue;}
                        else
                        {
                            if (ChkItem.Attributes["ItemId"].Value.Equals(nItemId.ToString()))
                            {
                                nameValue = ChkItem.Attributes["ItemName"].Value;
                                break;
                            }
                        }
                    }
                    break;
                }
            }
            return nameValue;
        }
        /// <summary>
        /// Maps each TypeId string to the ItemId strings of the leaves under its type node, in
        /// document order. Only TypeClass 1 is excluded, so class 0 and nodes without a usable
        /// TypeClass (value 10) are included. Nodes sharing a TypeId merge into one list and
        /// duplicates are kept. Leaves of a nested type node are listed both under it and under
        /// each ancestor type.
        /// </summary>
        public Dictionary<string,List<string>> GetTypeItemIdDic()
        {
            Dictionary<string, List<string>> dicTypeItemIdStr = new Dictionary<string, List<string>>();
            List<XmlNode> arAllXmlNode = GetAllChkTypeXmlNode(m_rootNode);
            foreach (XmlNode node in arAllXmlNode)
            {
                ushort TypeClsValue = GetTypeClassValue(node);
                if (TypeClsValue.ToString().Equals("1"))//专业类别equal1
                { 
                    continue;
                }
                string TypeID = node.Attributes["TypeId"].Value;
                List<XmlNode> arChkItemNode = new List<XmlNode>();
                GetChkItemNode(node, arChkItemNode);
                foreach (XmlNode ChkItem in arChkItemNode)
                {
                    if (ChkItem.Attributes == null)
                    { continue;}
                    string ItemID = ChkItem.Attributes["ItemId"].Value;
                    if (dicTypeItemIdStr.ContainsKey(TypeID))
                    { 
                        dicTypeItemIdStr[TypeID].Add(ItemID);
                    }
                    else
                    { 
                        List<string> arItem = new List<string>() { ItemID };
                        dicTypeItemIdStr.Add(TypeID, arItem);
                    }
                }
            }
            return dicTypeItemIdStr;
        }
  
        /// <summary>
        /// Returns the first node whose TypeName equals strTypeClsName, or null. Nodes without
        /// attributes are skipped, but an attributed node lacking TypeName throws.
        /// </summary>
        public XmlNode GetTypeClassXmlNode(string strTypeClsName, XmlNodeList nodes)
        {
            XmlNode cTypeClassNode = null; ;
            foreach (XmlNode node in nodes)
            {
                if (node.Attributes == null || node.Attributes.Count < 1)
                { continue;}
                else if (node.Attributes["TypeName"].Value.Equals(strTypeClsName))
                {
                    cTypeClassNode = node;
                    break;
                }
            }
            return cTypeClassNode;
        }
        // @Summary 按TypeId获取检查类型名称
        public string GetCheckTypeName(ushort nTypeId)
        {
            string strTypeName = "";
            Dictionary<ushort, CheckType> dicTypeIdToType = GetAllTypeIdToTypeDic();
            // Unknown ids give an empty string here; GetCheckTypeDllName and GetCheckTypeClassName
            // throw KeyNotFoundException instead.
            if (!dicTypeIdToType.ContainsKey(nTypeId))
            {
                return strTypeName;
            }
            CheckType cChkType = dicTypeIdToType[nTypeId];
            if (cChkType != null)
            {
                strTypeName = cChkType.TypeName;
            }
            return strTypeName;
        }

        // @Summary 按TypeId获取检查类型模块名称
        public string GetCheckTypeDllName(ushort nTypeId)
        {
            string strTypeDllName = "";
            Dictionary<ushort, CheckType> dicTypeIdToType = GetAllTypeIdToTypeDic();
            CheckType cChkType = dicTypeIdToType[nTypeId];
            if (cChkType != null)
            {
                strTypeDllName = cChkType.LibName;
            }
            return strTypeDllName;
        }

        public string GetCheckTypeClassName(ushort nTypeId)
        {
            string strTypeName = "";
            Dictionary<ushort, CheckType> dicTypeIdToType = GetAllTypeIdToTypeDic();
            CheckType cChkType = dicTypeIdToType[nTypeId];
            if (cChkType != null)
            {
                strTypeName = cChkType.TypeClassName;
            }
            return strTypeName;
        }
        #region //CheckItemReader helper functions
        /// <summary>
        /// Parses TypeClass as ushort and returns 10 when the attribute or attribute list is
        /// missing or the text is not a number in 0..65535, such as "70000" or "-1"; each such
        /// error is swallowed.
        /// </summary>
        public static ushort GetTypeClassValue(XmlNode node)
        {
            ushort typeClsValue = 10;
            try
            {
                typeClsValue = System.Convert.ToUInt16(node.Attributes["TypeClass"].Value);
            }
            catch
            { }
            return typeClsValue; // default return value for Type;
        }

        #endregion

        public CheckItemReader(string strXmlFullPath)
        {
            m_sXmlPath = strXmlFullPath;
        }
        public XmlNode RootNode
        {
            get { return m_rootNode;}
        }
    }
}
