/*
 * Keeps check results in an XML file in the product data folder. The nesting is rootnode, then
 * CheckType by TypeId, CheckItem by ItemId and DocName by Rvt, with one CheckResult element per
 * finding. The constructor creates the file when absent and loads it; AddCheckReportItem only
 * edits the loaded document, FinishReport writes it back, and RemoveAllReportData replaces it with
 * an empty one. The private Add helpers form a get-or-create chain, each calling the level above
 * before finding or appending its own node. Most methods swallow exceptions and report failure
 * through false, null or an empty or partial list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.Revit.DB;

namespace Belrovik.UI.Utils
{
    //分类检查成果报告数据管理
    public class ReportDataManager
    {
        /// <summary>
        /// In-memory copy of the report file; changes reach disk only through FinishReport.
        /// </summary>
        private XmlDocument m_xmlDoc = null;
        private static string m_strFileName = "ReportData.xml"; // 成果数据文件名

        /// <summary>
        /// Load is not wrapped in a try, so an unreadable or malformed file makes the constructor
        /// throw.
        /// </summary>
        public ReportDataManager()
        {
            string fileName = InitReportDataFile();
            this.m_xmlDoc = new XmlDocument();
            this.m_xmlDoc.Load(fileName);
        }

        // @Summary 增加联动点击结果节点和结果属性
        public bool AddCheckReportItem(ReportData data)
        {
            // Appends a new CheckResult under the type, item and document nodes, creating
            // whichever are missing. No duplicate check is made, so adding the same element twice
            // gives two entries. Any exception, including a null m_idElem or a null node from the
            // Add chain, is caught and yields false.
            try
            {
                // Keyed by RvtName, so results from files with the same name in different folders
                // share one DocName node.
                XmlNode pClsNode = AddSubSubNote(data.m_nCheckItemID, data.m_nSubCheckItemID, data.RvtName);
                XmlNode pNode = this.m_xmlDoc.CreateElement("CheckResult");
                // Set EleId
                XmlAttribute cAttr = this.m_xmlDoc.CreateAttribute("EleId");
                cAttr.Value = data.m_idElem.IntegerValue.ToString();
                pNode.Attributes.Append(cAttr);
                // Set ElemName
                XmlAttribute cAttrt = this.m_xmlDoc.CreateAttribute("ElemName");
                cAttrt.Value = data.m_EleName;
                pNode.Attributes.Append(cAttrt);
                // Set DocName
                XmlAttribute cAttrPathName = this.m_xmlDoc.CreateAttribute("DocName");
                cAttrPathName.Value = data.m_strElemResidentFilePathName;
                pNode.Attributes.Append(cAttrPathName);
                // Set Desc
                XmlAttribute cAttrDescription = this.m_xmlDoc.CreateAttribute("Desc");
                cAttrDescription.Value = data.m_strDescription;
                pNode.Attributes.Append(cAttrDescription);

                pClsNode.AppendChild(pNode);
                return true;
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Reads the CheckResult children of the matching DocName node as ReportData. Ids are
        /// matched as decimal text and Rvt is matched case-sensitively; stored names are
        /// upper-cased by RvtName, so strRvtName must be upper-case to match. A child lacking Desc,
        /// ElemName or DocName, or one without attributes, throws inside the loop, and the outer
        /// catch returns only the items read before it.
        /// </summary>
        public List<ReportData> GetCheckReportItems(ushort nID, ushort nSubID, string strRvtName)
        {
            List<ReportData> arChkRprtData = new List<ReportData>();
            try
            {
                string strXPath = string.Format("rootnode/CheckType[@TypeId='{0}']/CheckItem[@ItemId='{1}']/DocName[@Rvt={2}]",
                        nID, nSubID, ToXPathLiteral(strRvtName));
                XmlNodeList xmlNodeCollect = this.m_xmlDoc.SelectNodes(strXPath);
                foreach (XmlNode node in xmlNodeCollect)
                {
                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        // 对获取的每个XmlNode生成一个ChkCategoryResult
                        ReportData ccr = new ReportData();
                        ccr.m_nCheckItemID = nID;
                        ccr.m_nSubCheckItemID = nSubID;
                        // Get Desc
                        ccr.m_strDescription = node2.Attributes["Desc"].Value;
                        // Get EleID
                        ElementId idElem = ElementId.InvalidElementId;
                        try
                        {
                            // An EleId that is missing or not a 32-bit integer leaves the id as
                            // InvalidElementId.
                            int liID = Convert.ToInt32(node2.Attributes["EleId"].Value);
                            idElem = new ElementId(liID);
                        }
                        catch
                        { }
                        ccr.m_idElem = idElem;
                        // Get EleName
                        ccr.m_EleName = node2.Attributes["ElemName"].Value;
                        // Get DocName
                        ccr.m_strElemResidentFilePathName = node2.Attributes["DocName"].Value;
                        arChkRprtData.Add(ccr);
                    }
                }
            }
            catch
            {}
            return arChkRprtData;
        }

        /// <summary>
        /// Works like the overload above but reads the results under every DocName of the item,
        /// merging findings from all documents in document order; the DocName attribute of each
        /// result lets callers tell them apart.
        /// </summary>
        public List<ReportData> GetCheckReportItems(ushort nID, ushort nSubID)
        {
            List<ReportData> arChkRprtData = new List<ReportData>();
            try
            {
                string strXPath = string.Format("rootnode/CheckType[@TypeId='{0}']/CheckItem[@ItemId='{1}']",nID, nSubID);
                XmlNodeList xmlNodeCollect = this.m_xmlDoc.SelectNodes(strXPath);
                foreach (XmlNode node in xmlNodeCollect)
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            // 对获取的每个XmlNode生成一个ChkCategoryResult
                            ReportData ccr = new ReportData();
                            ccr.m_nCheckItemID = nID;
                            ccr.m_nSubCheckItemID = nSubID;
                            // Get Desc
                            ccr.m_strDescription = node2.Attributes["Desc"].Value;
                            // Get EleID
                            ElementId idElem = ElementId.InvalidElementId;
                            try
                            {
                            int liID = Convert.ToInt32(node2.Attributes["EleId"].Value);
                            idElem = new ElementId(liID);
                            }
                            catch
                            { }
                            ccr.m_idElem = idElem;
                            // Get EleName
                            ccr.m_EleName = node2.Attributes["ElemName"].Value;
                            // Get DocName
                            ccr.m_strElemResidentFilePathName = node2.Attributes["DocName"].Value;
                            arChkRprtData.Add(ccr);
                        }
                    }
                }
            }
            catch
            { }
            return arChkRprtData;
        }

        /// <summary>
        /// Overwrites the report file with the in-memory document; results added since the last
        /// save are lost if this is not called. Not caught, so a write failure throws.
        /// </summary>
        public void FinishReport()
        {
            this.m_xmlDoc.Save(GetReportDataFilePathName());
        }

        /// <summary>
        /// Deletes the file, recreates an empty one and reloads it into this instance's document.
        /// </summary>
        public bool RemoveAllReportData()
        {
            // Unsaved additions are dropped because the reload replaces the in-memory document;
            // any failure returns false.
            try
            {
                string strDataFilePathName = GetReportDataFilePathName();
                File.Delete(strDataFilePathName);
                this.m_xmlDoc.Load(InitReportDataFile());
                return true;
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Returns the first CheckType with TypeId nID or appends a new one to rootnode. Returns
        /// null when rootnode is missing, since AppendChild on the null root throws and is caught.
        /// </summary>
        private XmlNode AddNote(ushort nID)
        {
            try
            {
                string strXPath = string.Format("rootnode/CheckType[@TypeId='{0}']", nID);
                XmlNodeList cXmlNodeCollect = this.m_xmlDoc.SelectNodes(strXPath);
                if (cXmlNodeCollect.Count > 0)
                {
                    return cXmlNodeCollect.Item(0);
                }

                XmlNode newNode = this.m_xmlDoc.CreateElement("CheckType");
                // Set TypeId
                XmlAttribute attrTypeId = this.m_xmlDoc.CreateAttribute("TypeId");
                attrTypeId.Value = nID.ToString();
                newNode.Attributes.Append(attrTypeId);

                XmlNode root = this.m_xmlDoc.SelectNodes("rootnode").Item(0);
                root.AppendChild(newNode);
                return newNode;

            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Gets or creates the CheckItem with ItemId nSubID under that type; a null type node from
        /// AddNote makes AppendChild throw, and the method returns null.
        /// </summary>
        private XmlNode AddSubNote(ushort nID, ushort nSubID)
        {
            try
            {
                XmlNode pTypeNode = AddNote(nID);
                XmlNode cNewNode = null;

                string strXPath = string.Format("rootnode/CheckType[@TypeId='{0}']/CheckItem[@ItemId='{1}']", nID, nSubID);
                XmlNodeList xmlSubTypeNodeCollect = this.m_xmlDoc.SelectNodes(strXPath);
                if (xmlSubTypeNodeCollect.Count > 0)
                {
                    cNewNode = xmlSubTypeNodeCollect.Item(0);
                }
                else
                {
                    cNewNode = this.m_xmlDoc.CreateElement("CheckItem");
                    // Set ItemId
                    XmlAttribute attrSubTypeId = this.m_xmlDoc.CreateAttribute("ItemId");
                    attrSubTypeId.Value = nSubID.ToString();
                    cNewNode.Attributes.Append(attrSubTypeId);

                    pTypeNode.AppendChild(cNewNode);
                }
                return cNewNode;
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Gets or creates the DocName node whose Rvt equals strRvtName under that item, returning
        /// null on any failure in the chain.
        /// </summary>
        private XmlNode AddSubSubNote(ushort nID, ushort nSubID, string strRvtName)
        {
            try
            {
                XmlNode cParentNode = AddSubNote(nID, nSubID);
                XmlNode cNewNode = null;

                string strXPath = string.Format("rootnode/CheckType[@TypeId='{0}']/CheckItem[@ItemId='{1}']/DocName[@Rvt={2}]",
                    nID, nSubID, ToXPathLiteral(strRvtName));
                XmlNodeList xmlSubSubTypeCollect = this.m_xmlDoc.SelectNodes(strXPath);
                if (xmlSubSubTypeCollect.Count > 0)
                {
                    cNewNode = xmlSubSubTypeCollect.Item(0);
                }
                else
                {
                    cNewNode = this.m_xmlDoc.CreateElement("DocName");
                    // Set Rvt
                    XmlAttribute cAttr = this.m_xmlDoc.CreateAttribute("Rvt");
                    cAttr.Value = strRvtName;
                    cNewNode.Attributes.Append(cAttr);

                    cParentNode.AppendChild(cNewNode);
                }
                return cNewNode;
            }
            catch
            { }
            return null;
        }

        // 生成XPath字符串字面量，避免文件名中的引号破坏查询
        private static string ToXPathLiteral(string value)
        {
            // XPath 1.0 string literals have no escape syntax, so the delimiter is chosen to avoid
            // quotes inside the value. A value holding both kinds is split around each apostrophe
            // and rebuilt with concat: O'Brien"x becomes concat('O',"'",'Brien"x'). Null is
            // treated as an empty string.
            if (value == null)
                value = string.Empty;
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Data folder joined with a backslash and ReportData.xml.
        /// </summary>
        private string GetReportDataFilePathName()
        {
            string fileDir = WelviVio.LIB.Product.DataLocation;
            string fileName = fileDir + "\\" + m_strFileName;
            return fileName;
        }
        /// <summary>
        /// Creates a document with a single empty rootnode element and saves it only when no file
        /// exists; an existing file is kept as it is.
        /// </summary>
        private string InitReportDataFile()
        {
            try
            {
                string strChkItemFile = GetReportDataFilePathName();
                if (!File.Exists(strChkItemFile))
                {
                    XmlDocument cReportData = new XmlDocument();
                    cReportData.CreateXmlDeclaration("1.0", "utf-8", "yes");
                    XmlNode rootNode = cReportData.CreateElement("rootnode");
                    cReportData.AppendChild(rootNode);
                    cReportData.Save(strChkItemFile);
                }
                return strChkItemFile;
            }
            catch
            { }
            // An empty return makes the Load in the constructor and in RemoveAllReportData fail.
            return string.Empty;
        }

    }
}
