/*
 * Looks up check types and check items in CheckItem.xml under Product.DataLocation. Each public
 * method reloads the file through GetRootNode. GetAllChkTypeXmlNode then flattens the rootnode
 * element into every node that has children; these are the types, keyed by TypeId. GetChkItemNode
 * gathers a type's leaf nodes as its items, keyed by ItemId. Ids are matched as decimal text, and
 * a lookup gives an empty string when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WelviVio.LIB;

namespace CommonMethod
{
    public class CheckItemXmlReader
    {
        public static string GetTypeNameByTypeId(ushort nTypeId)
        {
            string strTypeName = "";
         
            XmlNode node = GetRootNode();
            List<XmlNode> arNodes = GetAllChkTypeXmlNode(node);
            foreach (var n in arNodes)
            {
                // The first node whose TypeId text equals the id wins. Every node with children is
                // read here, so each one needs a TypeId attribute.
                if (n.Attributes["TypeId"].Value.Equals(nTypeId.ToString()))
                {
                    strTypeName = n.Attributes["TypeName"].Value;
                    break;
                }
            }
            return strTypeName;
        }
         
        public static string GetItemNameById(ushort nTypeId, ushort nItemId)
        {
            string strItemName = "";
           
            XmlNode rootNode = GetRootNode();
            List<XmlNode> arNodes = GetAllChkTypeXmlNode(rootNode);
            foreach (var n in arNodes)
            {
                // Only the first matching type is searched; the outer break stops the search even
                // if that type has no leaf with the requested ItemId.
                if (n.Attributes["TypeId"].Value.Equals(nTypeId.ToString()))
                {
                    List<XmlNode> arChkItemNode = new List<XmlNode>();
                    GetChkItemNode(n, arChkItemNode);
                    foreach (var node in arChkItemNode)
                    {
                        if (node.Attributes["ItemId"].Value.Equals(nItemId.ToString()))
                        {
                            strItemName = node.Attributes["ItemName"].Value;
                            break;
                        }
                    }
                    break;
                }
            }
            return strItemName;
        }

        public static List<KeyValuePair<ushort, ushort>> GetXmlItemSubItems()
        {
            List<KeyValuePair<ushort, ushort>> arItemSubItems = new List<KeyValuePair<ushort, ushort>>();
     
            XmlNode rootNode = GetRootNode();
            List<XmlNode> arNodes = GetAllChkTypeXmlNode(rootNode);
            foreach (var n in arNodes)
            {
                // Types whose TypeClass is "1" add no pairs; every other type adds one pair per
                // leaf.
                if (n.Attributes["TypeClass"].Value == "1")
                {
                    continue;
                }
                ushort nTypeId;
                // TypeId or ItemId text that does not parse leaves 0, and the pair is still added;
                // a type 3 with leaves 1 and 2 gives (3,1) and (3,2).
                ushort.TryParse(n.Attributes["TypeId"].Value, out nTypeId);
                List<XmlNode> arChkItemNode = new List<XmlNode>();
                GetChkItemNode(n, arChkItemNode);
                foreach (var node in arChkItemNode)
                {
                    ushort nItemId;
                    ushort.TryParse(node.Attributes["ItemId"].Value, out nItemId);
                    KeyValuePair<ushort, ushort> itemSub = new  KeyValuePair<ushort, ushort>(nTypeId, nItemId);
                    arItemSubItems.Add(itemSub);
                }
            }
            return arItemSubItems;
        }

        #region 方法实现
        private static string GetCheckItemXmlPath()
        {
            string strPath = "";

            strPath = Product.DataLocation + "\\CheckItem.xml";

            return strPath;
        }
     
        private static XmlNode GetRootNode()
        {
            XmlNode node = null;
            XmlDocument doc = new XmlDocument();
            string strXmlPath = GetCheckItemXmlPath();
            // The file is read from disk on every lookup. Load throws for a missing or malformed
            // file, and a top element not named rootnode makes SelectSingleNode return null.
            doc.Load(strXmlPath);
            
            node = doc.SelectSingleNode("rootnode");

            return node;
        }

        private static void GetChkItemNode(XmlNode nodeSubType, List<XmlNode> arNodes)
        {
            // The walk is depth-first: a node with no child nodes is collected as an item, and any
            // other node only passes the walk to its children.
            if (nodeSubType.ChildNodes.Count > 0)
            {
                foreach (XmlNode child in nodeSubType.ChildNodes)
                {
                    GetChkItemNode(child, arNodes);
                }
            }
            else
            {
                arNodes.Add(nodeSubType);
            }
        }

        private static void GetChkTypeNode(XmlNode nodeType, List<XmlNode> arNodes)
        {
            // Adds the node before its descendants, so nested nodes that have children are also
            // returned as types; leaves are dropped.
            if (nodeType.ChildNodes.Count > 0)
            {
                arNodes.Add(nodeType);
                foreach (XmlNode child in nodeType.ChildNodes)
                {
                    GetChkTypeNode(child, arNodes);
                }
            }
        }
        
        private static List<XmlNode> GetAllChkTypeXmlNode(XmlNode rootNode)
        {
            List<XmlNode> arNodes = new List<XmlNode>();
            foreach (XmlNode temp in rootNode.ChildNodes)
            {
                List<XmlNode> arChkTypeNode = new List<XmlNode>();
                GetChkTypeNode(temp, arChkTypeNode);
                arNodes.AddRange(arChkTypeNode);
            }
            return arNodes;
        }
        #endregion
    }
}
