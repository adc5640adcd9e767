/*
 * Stores and restores lists of element update records in an XML file, and applies VRV manifold and
 * pipe sizes to Revit elements inside a transaction. AddRootAndFileListNodes must run first: it
 * writes a MajorSystemType node carrying the system type and a LinkedFilesList of LinkedFile
 * names. AddElementListToXML then appends ElementInfo nodes, with In/Out/Side/Side2 children,
 * under the LinkedFile whose Name matches. LoadXMLToElementList reads them back, choosing the
 * record class from the stored type, and the shared node-name fields keep writer and reader in
 * step. UpdateProcessBar wraps a background worker in a Revit transaction and reports progress.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using WelviVio.LIB;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.BIM;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    #region 自定义枚举
    /// <summary>
    /// 主系统类型
    /// </summary>
    public enum MajorSystemType
    {
        /// <summary>
        /// 给排水系统
        /// </summary>
        PlumbingSystem = 1,
        /// <summary>
        /// 风管系统
        /// </summary>
        DuctOfHVACSystem,
        /// <summary>
        /// 水管系统
        /// </summary>
        PipeOfHVACSystem,
        /// <summary>
        /// 多联机系统
        /// </summary>
        VRVSystem,
        /// <summary>
        /// 未定义系统
        /// </summary>
        UndefinedSystem = 0
    }

    /// <summary>
    /// 图元形状
    /// </summary>
    public enum HYUpdateElementShape
    {
        /// <summary>
        /// 无效类型
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// 圆形
        /// </summary>
        Round = 0,

        /// <summary>
        /// 矩形
        /// </summary>
        Rectangular = 1,

        /// <summary>
        /// 椭圆
        /// </summary>
        Oval = 2,
    }
    /// <summary>
    /// 自定义枚举，系统查找方式
    /// </summary>
    public enum SearchMethod
    {
        /// <summary>
        /// 基于位置查找
        /// </summary>
        ByPosition,
        /// <summary>
        /// 基于连接关系查找
        /// </summary>
        ByConnect
    }

    /// <summary>
    /// 搜索构件结果过滤条件
    /// </summary>
    public enum SearchSystemFilter
    {
        /// <summary>
        /// 未定义
        /// </summary>
        None,
        /// <summary>
        /// 搜索结果构件的名称中包含过滤信息，则记录此构件
        /// </summary>
        ByName,
        /// <summary>
        /// 搜索结果构件的壳名称（对于管件）或族名称（对于管道附件）中包含过滤信息，则记录此构件
        /// </summary>
        ByType
    }
    #endregion

    /// <summary>
    /// 自定义的更新数据XML操作类
    /// </summary>
    public static class HYUpdateLinkedDocXML
    {
        #region 泛型List和XML节点转换
        #region 变量定义
        // 更新构件XML文件的根节点名称
        public static readonly string xmlRootNode = "ElementInfoList";
        // 更新构件XML文件的文件名称列表节点名称
        public static readonly string xmlFileListNode = "LinkedFilesList";
        // 更新构件XML文件的文件名称节点名称
        public static readonly string xmlFileNameName = "LinkedFile";
        // 更新构件XML文件的构件描述信息节点名称
        public static readonly string xmlElementInfo = "ElementInfo";
        // 更新构件XML文件的构件描述信息进水端构件节点名称
        public static readonly string xmlInElementInfo = "InElementInfo";
        // 更新构件XML文件的构件描述信息出水构件节点名称
        public static readonly string xmlOutElementInfo = "OutElementInfo";
        // 更新构件XML文件的构件描述信息侧出水构件节点名称
        public static readonly string xmlSideElementInfo = "SideElementInfo";
        // 更新构件XML文件的构件描述信息另一侧出水构件节点名称
        public static readonly string xmlSide2ElementInfo = "Side2ElementInfo";
        // 更新构件XML文件的构件描述信息所属主系统信息
        public static readonly string xmlMajorSystemType = "MajorSystemType";

        #endregion

        #region 根据文件名称列表组建数据中的文件名称列表节点
        /// <summary>
        /// 根据文件名称列表组建数据中的文件名称列表节点
        /// </summary>
        /// <param name="XMLPath">XML文件保存的路径</param>
        /// <param name="type">管段所属于的系统类型</param>
        /// <param name="fileList">文件名称列表</param>
        /// <returns>是否成功装载到XML文档</returns>
        public static bool AddRootAndFileListNodes(string XMLPath, MajorSystemType type, List<string> fileList)
        {
            // Stays false unless SaveXml reports success; the only other way out of the method is
            // the rethrow in the catch.
            bool AddSucessed = false;
            try
            {
                // The root name is passed to the loader, and the next steps append to the selected
                // root without a null check, so this method depends on the loaded document
                // containing that root.
                XmlDocument xmlDoc = XMLOperating.LoadXml(XMLPath, HYUpdateLinkedDocXML.xmlRootNode);
                // 选择根节点
                XmlNode xmlRoot = xmlDoc.SelectSingleNode(HYUpdateLinkedDocXML.xmlRootNode);
                // 在根节点下添加节点，申明主系统类型
                XmlElement majorSystemTypeNode = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlMajorSystemType);
                // Appended, not replaced: a second call on the same file adds another
                // MajorSystemType node, and the readers below reach only the first one through
                // SelectSingleNode.
                xmlRoot.AppendChild(majorSystemTypeNode);
                // Stored as the enum name, for example PipeOfHVACSystem, which
                // LoadXMLToElementList turns back into the enum with Enum.Parse.
                XMLOperating.AddAttribute(majorSystemTypeNode, "Type", type.ToString());

                // The file list sits inside the system type node, giving the path
                // ElementInfoList/MajorSystemType/LinkedFilesList/LinkedFile that both readers
                // walk.
                XmlElement fileListNode = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlFileListNode);
                // 添加子节点
                majorSystemTypeNode.AppendChild(fileListNode);
                // Duplicate names are written as separate LinkedFile nodes, and an empty list
                // still produces an empty LinkedFilesList node.
                foreach (string fileName in fileList)
                {
                    XmlElement fileNameNode = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlFileNameName);
                    if (fileNameNode != null)
                    {
                        // The Name attribute is the key that AddElementListToXML and
                        // LoadXMLToElementList compare against their fatherNode argument.
                        XMLOperating.AddAttribute(fileNameNode, "Name", fileName);
                        fileListNode.AppendChild(fileNameNode);
                    }
                }
                // The method's result is whatever SaveXml reports for writing the whole document
                // back to XMLPath.
                AddSucessed = XMLOperating.SaveXml(xmlDoc, XMLPath);
            }
            catch (Exception ex)
            {
                // 处理异常
                HYMessageBox.Error(ex.Message);
                // The error is shown to the user and then rethrown, so callers get both the
                // message box and the exception.
                throw ex;
            }
            return AddSucessed;
        }
        #endregion

        #region 添加构件描述信息节点到指定的文件名称节点

        /// <summary>
        /// 根据泛型List组建数据中的构件描述信息，添加到指定的文件名称节点
        /// </summary>
        /// <param name="XMLPath">XML文件保存的路径</param>
        /// <param name="fatherNode">指定的父节点</param>
        /// <param name="nodeData">构件描述信息节点列表</param>
        /// <returns>是否成功装载到XML文档</returns>
        public static bool AddElementListToXML(string XMLPath, string fatherNode, List<HYUpdateElementInfo> nodeData)
        {
            bool AddSucessed = false;
            try
            {
                // Loaded without a root name, unlike AddRootAndFileListNodes, so the expected
                // structure is checked step by step below.
                XmlDocument xmlDoc = XMLOperating.LoadXml(XMLPath);
                // 选择根节点
                XmlNode xmlRoot = xmlDoc.SelectSingleNode(HYUpdateLinkedDocXML.xmlRootNode);
                // A file without the root returns false silently, whereas a missing type node
                // below also shows a message.
                if (xmlRoot == null)
                {
                    return false;
                }
                // 找到节点：MajorSysystemType
                XmlNode typeNode = xmlRoot.SelectSingleNode(HYUpdateLinkedDocXML.xmlMajorSystemType);
                if (typeNode == null)
                {
                    HYMessageBox.Error(string.Format("没有找到节点：{0}",
                        HYUpdateLinkedDocXML.xmlMajorSystemType));
                    return AddSucessed;
                }
                // 找到节点：LinkedFileList
                XmlNode fileListNode = typeNode.SelectSingleNode(HYUpdateLinkedDocXML.xmlFileListNode);
                // If LinkedFilesList is missing, nothing is written and the method returns false
                // without any message.
                if (fileListNode != null)
                {
                    // 找到节点：FileName
                    XmlNodeList fileNameLists = fileListNode.SelectNodes(HYUpdateLinkedDocXML.xmlFileNameName);
                    // 遍历，找到满足Name属性的节点
                    XmlNode fileNode = null;
                    // The loop does not stop on a match, so with duplicate LinkedFile names the
                    // last matching node receives the records; a null or empty fatherNode never
                    // matches because empty names are skipped.
                    foreach (XmlNode node in fileNameLists)
                    {
                        XmlElement xmlElem = node as XmlElement;
                        if (xmlElem != null)
                        {
                            if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Name")))
                            {
                                if (fatherNode == xmlElem.GetAttribute("Name"))
                                    fileNode = node;
                            }
                        }
                    }
                    // 添加构件描述信息节点
                    if (fileNode != null)
                    {
                        // Each record becomes one ElementInfo node in list order; an empty
                        // nodeData list appends nothing but still reaches SaveXml.
                        foreach (HYUpdateElementInfo elemInfo in nodeData)
                        {
                            XmlElement xmlElem = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlElementInfo);
                            // currentNode keeps the ElementInfo node so the neighbour children
                            // attach to it even after xmlElem is reused for them.
                            XmlNode currentNode = fileNode.AppendChild(xmlElem);
                            // elemInfo is typed as the base class, so this picks the overload that
                            // writes only the common attributes, whatever the runtime type of the
                            // record.
                            WriteNodeAttribute(xmlElem, elemInfo);
                            // Only records of the attached type carry the in, out and side
                            // neighbours written below.
                            HYUpdateAttachedEleInfo attachElemInfo = elemInfo as HYUpdateAttachedEleInfo;
                            if (attachElemInfo != null)
                            {
                                // 带有关联连接构件节点信息
                                if (attachElemInfo.InElementInfo != null)
                                {
                                    // An ElementID of int.MinValue marks a neighbour with no
                                    // element, and such neighbours get no child node; on reading,
                                    // a missing child leaves that neighbour unset.
                                    if (attachElemInfo.InElementInfo.ElementID != int.MinValue)
                                    {
                                        xmlElem = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlInElementInfo);
                                        currentNode.AppendChild(xmlElem);
                                        WriteNodeAttribute(xmlElem, attachElemInfo.InElementInfo);
                                    }
                                }
                                if (attachElemInfo.OutElementInfo != null)
                                {
                                    if (attachElemInfo.OutElementInfo.ElementID != int.MinValue)
                                    {
                                        xmlElem = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlOutElementInfo);
                                        currentNode.AppendChild(xmlElem);
                                        WriteNodeAttribute(xmlElem, attachElemInfo.OutElementInfo);
                                    }
                                }
                                if (attachElemInfo.SideElementInfo != null)
                                {
                                    if (attachElemInfo.SideElementInfo.ElementID != int.MinValue)
                                    {
                                        xmlElem = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlSideElementInfo);
                                        currentNode.AppendChild(xmlElem);
                                        WriteNodeAttribute(xmlElem, attachElemInfo.SideElementInfo);
                                    }
                                }
                                // Same rule as the three neighbours above: a null reference or an
                                // ElementID of int.MinValue skips the Side2ElementInfo node.
                                if(attachElemInfo.Side2ElementInfo!=null)
                                {
                                    if(attachElemInfo.Side2ElementInfo.ElementID!=int.MinValue)
                                    {
                                        xmlElem = xmlDoc.CreateElement(HYUpdateLinkedDocXML.xmlSide2ElementInfo);
                                        currentNode.AppendChild(xmlElem);
                                        WriteNodeAttribute(xmlElem, attachElemInfo.Side2ElementInfo);
                                    }
                                }
                            }

                            // Manifold records also take the second overload, which adds the gas
                            // pipe, liquid pipe and model attributes to xmlElem.
                            HYUpdateManiFoldInfo manifoldInfo = elemInfo as HYUpdateManiFoldInfo;
                            if (manifoldInfo != null)
                            {
                                WriteNodeAttribute(xmlElem, manifoldInfo);
                            }
                        }
                        // One save covers all records; an exception from any record skips the save
                        // and goes to the catch.
                        AddSucessed = XMLOperating.SaveXml(xmlDoc, XMLPath);
                    }
                    else
                    {
                        // When no LinkedFile matches, nothing is saved and AddSucessed stays
                        // false.
                        HYMessageBox.Error(string.Format("没有找到节点：{0}",
                        HYUpdateLinkedDocXML.xmlFileNameName + " Name=" + fatherNode));
                    }
                }
            }
            catch (Exception ex)
            {
                // 处理异常
                HYMessageBox.Error(ex.Message);
                // Shown to the user and rethrown, as in AddRootAndFileListNodes.
                throw ex;
            }
            return AddSucessed;
        }

        #endregion

        #region 动态添加XML节点属性
        /// <summary>
        /// 动态添加XML节点属性
        /// </summary>
        /// <param name="xmlElem">需要添加属性的节点</param>
        /// <param name="elemInfo">构件描述信息</param>
        public static void WriteNodeAttribute(XmlElement xmlElem, HYUpdateElementInfo elemInfo)
        {
            // A null element or a null record writes nothing and raises no error.
            if (xmlElem != null && elemInfo != null)
            {
                XMLOperating.AddAttribute(xmlElem, "Document", elemInfo.DocumentTitle);
                XMLOperating.AddAttribute(xmlElem, "ID", elemInfo.ElementID.ToString());
                XMLOperating.AddAttribute(xmlElem, "CategoryName", elemInfo.CategoryName);
                XMLOperating.AddAttribute(xmlElem, "PipeDN", elemInfo.PipeDN.ToString());
                XMLOperating.AddAttribute(xmlElem, "Width", elemInfo.Width.ToString());
                XMLOperating.AddAttribute(xmlElem, "Height", elemInfo.Height.ToString());
                XMLOperating.AddAttribute(xmlElem, "FLow", elemInfo.FLow.ToString("f2"));
                XMLOperating.AddAttribute(xmlElem, "Velocity", elemInfo.Velocity.ToString("f2"));
                XMLOperating.AddAttribute(xmlElem, "Diameter", elemInfo.Diameter.ToString("f2"));

                // Shape is stored as its enum name, such as Rectangular, and Horizontal as True or
                // False; the readers parse both back with Enum.Parse and Convert.ToBoolean.
                XMLOperating.AddAttribute(xmlElem, "Shape", elemInfo.Shape.ToString());
                XMLOperating.AddAttribute(xmlElem, "Horizontal", elemInfo.Horizontal.ToString());
            }
        }
        /// <summary>
        /// 动态添加XML节点属性
        /// </summary>
        /// <param name="xmlElem">需要添加属性的节点</param>
        /// <param name="elemInfo">构件描述信息</param>
        public static void WriteNodeAttribute(XmlElement xmlElem, HYUpdateManiFoldInfo elemInfo)
        {
            // Writes the same attributes as the base overload plus three manifold-only ones, which
            // is the layout ReadNodeVRVSystem expects.
            if (xmlElem != null && elemInfo != null)
            {
                XMLOperating.AddAttribute(xmlElem, "Document", elemInfo.DocumentTitle);
                XMLOperating.AddAttribute(xmlElem, "ID", elemInfo.ElementID.ToString());
                XMLOperating.AddAttribute(xmlElem, "CategoryName", elemInfo.CategoryName);
                XMLOperating.AddAttribute(xmlElem, "PipeDN", elemInfo.PipeDN.ToString());
                XMLOperating.AddAttribute(xmlElem, "Width", elemInfo.Width.ToString());
                XMLOperating.AddAttribute(xmlElem, "Height", elemInfo.Height.ToString());
                XMLOperating.AddAttribute(xmlElem, "FLow", elemInfo.FLow.ToString("f2"));
                XMLOperating.AddAttribute(xmlElem, "Velocity", elemInfo.Velocity.ToString("f2"));
                XMLOperating.AddAttribute(xmlElem, "Diameter", elemInfo.Diameter.ToString("f2"));

                XMLOperating.AddAttribute(xmlElem, "Shape", elemInfo.Shape.ToString());
                XMLOperating.AddAttribute(xmlElem, "Horizontal", elemInfo.Horizontal.ToString());

                // Gas and liquid sizes use plain ToString with no fixed decimals, unlike FLow;
                // ReadNodeVRVSystem parses them as doubles.
                XMLOperating.AddAttribute(xmlElem, "GasPipeDN", elemInfo.GasPipeDN.ToString());
                XMLOperating.AddAttribute(xmlElem, "LiquidPipeDN", elemInfo.LiquidPipeDN.ToString());
                XMLOperating.AddAttribute(xmlElem, "ManiFoldModel", elemInfo.ManiFoldModel);
            }
        }
        #endregion

        #region 从XML节点读取构件描述信息到泛型List
        /// <summary>
        /// 从XML文件中装载文件名称区域到数据集合
        /// </summary>
        /// <param name="XMLPath">XML文件的路径</param>
        /// <param name="fatherNode">父节点</param>
        /// <param name="type">主系统类型</param>
        /// <returns>泛型List数据</returns>
        public static List<HYUpdateElementInfo> LoadXMLToElementList(string XMLPath, string fatherNode, ref MajorSystemType type)
        {
            // 返回的数据
            List<HYUpdateElementInfo> retLstInfo = new List<HYUpdateElementInfo>();

            // The list comes back empty, never null, when the root, the type node or
            // LinkedFilesList is missing, or when no LinkedFile matches.
            try
            {
                XmlDocument xmlDoc = XMLOperating.LoadXml(XMLPath);
                // 选择根节点
                XmlNode xmlRoot = xmlDoc.SelectSingleNode(HYUpdateLinkedDocXML.xmlRootNode);
                // A missing root returns the empty list with no message.
                if (xmlRoot == null)
                {
                    return retLstInfo;
                }
                // 找到节点：MajorSystemType
                XmlNode typeNode = xmlRoot.SelectSingleNode(HYUpdateLinkedDocXML.xmlMajorSystemType);
                if (typeNode == null)
                {
                    HYMessageBox.Error(string.Format("没有找到节点：{0}",
                        HYUpdateLinkedDocXML.xmlMajorSystemType));
                    return retLstInfo;
                }
                else
                {
                    // 获取系统类型
                    XmlElement xmlElem = typeNode as XmlElement;
                    if (xmlElem != null)
                    {
                        // type is overwritten only when the Type attribute is present and
                        // non-empty; otherwise the caller's value decides the branch below.
                        if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Type")))
                        {
                            // Enum.Parse also accepts a numeric string such as "4", giving
                            // VRVSystem; an unknown name throws ArgumentException, which the catch
                            // shows and rethrows.
                            type = (MajorSystemType)Enum.Parse(typeof(MajorSystemType), xmlElem.GetAttribute("Type"));
                        }
                    }
                }
                // 找到节点：LinkedFileList
                XmlNode fileListNode = typeNode.SelectSingleNode(HYUpdateLinkedDocXML.xmlFileListNode);
                if (fileListNode != null)
                {
                    // 找到节点：FileName
                    XmlNodeList fileNameLists = fileListNode.SelectNodes(HYUpdateLinkedDocXML.xmlFileNameName);
                    // 遍历，找到满足Name属性的节点
                    XmlNode fileNode = null;
                    // As in AddElementListToXML, the last LinkedFile with a matching Name wins
                    // when names repeat.
                    foreach (XmlNode node in fileNameLists)
                    {
                        XmlElement xmlElem = node as XmlElement;
                        if (xmlElem != null)
                        {
                            if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Name")))
                            {
                                if (fatherNode == xmlElem.GetAttribute("Name"))
                                    fileNode = node;
                            }
                        }
                    }
                    // 循环访问构件描述信息节点
                    if (fileNode != null)
                    {
                        // Every child node yields one record, including non-element children such
                        // as comments, which add a record with default values because the
                        // attribute readers are skipped.
                        foreach (XmlNode node in fileNode.ChildNodes)
                        {
                            // The system type fixes the record class for the whole file: VRV files
                            // give manifold records with no neighbour children, all others give
                            // attached records.
                            if (type == MajorSystemType.VRVSystem)
                            {
                                HYUpdateManiFoldInfo key = new HYUpdateManiFoldInfo();
                                XmlElement xmlElemParent = node as XmlElement;
                                if (xmlElemParent != null)
                                {
                                    ReadNodeVRVSystem(xmlElemParent, key);
                                }

                                retLstInfo.Add(key);
                            }
                            else
                            {
                                HYUpdateAttachedEleInfo elemInfo = new HYUpdateAttachedEleInfo();
                                XmlElement xmlElemParent = node as XmlElement;
                                if (xmlElemParent != null)
                                {
                                    ReadNodeAttribute(xmlElemParent, elemInfo);
                                }

                                // Child elements are matched by node name; other names are
                                // ignored, and a repeated name replaces the earlier neighbour with
                                // a new object.
                                foreach (XmlNode currentNode in node.ChildNodes)
                                {
                                    XmlElement xmlElem = currentNode as XmlElement;
                                    if (xmlElem != null)
                                    {
                                        if (xmlElem.Name == HYUpdateLinkedDocXML.xmlInElementInfo)
                                        {
                                            elemInfo.InElementInfo = new HYUpdateElementInfo();
                                            ReadNodeAttribute(xmlElem, elemInfo.InElementInfo);
                                        }
                                        else if (xmlElem.Name == HYUpdateLinkedDocXML.xmlOutElementInfo)
                                        {
                                            elemInfo.OutElementInfo = new HYUpdateElementInfo();
                                            ReadNodeAttribute(xmlElem, elemInfo.OutElementInfo);
                                        }
                                        else if (xmlElem.Name == HYUpdateLinkedDocXML.xmlSideElementInfo)
                                        {
                                            elemInfo.SideElementInfo = new HYUpdateElementInfo();
                                            ReadNodeAttribute(xmlElem, elemInfo.SideElementInfo);
                                        }
                                        else if (xmlElem.Name == HYUpdateLinkedDocXML.xmlSide2ElementInfo)
                                        {
                                            elemInfo.Side2ElementInfo = new HYUpdateElementInfo();
                                            ReadNodeAttribute(xmlElem, elemInfo.Side2ElementInfo);
                                        }
                                    }
                                }

                                retLstInfo.Add(elemInfo);
                            }

                        }
                    }
                    else
                    {
                        HYMessageBox.Error(string.Format("没有找到节点：{0}",
                        HYUpdateLinkedDocXML.xmlFileNameName + " Name=" + fatherNode));
                    }
                }
            }
            catch (Exception ex)
            {
                // 处理异常
                HYMessageBox.Error(ex.Message);
                // Shown to the user and rethrown, so a partly read list is never returned.
                throw ex;
            }
            return retLstInfo;
        }
        /// <summary>
        /// 从当前XML节点中读取属性信息
        /// </summary>
        /// <param name="xmlElem">XML节点</param>
        /// <param name="elemInfo">升级后的构件描述信息</param>
        public static void ReadNodeAttribute(XmlElement xmlElem, HYUpdateElementInfo elemInfo)
        {
            // Each attribute is applied only when present and non-empty, so missing ones keep the
            // values the object already had; malformed text throws, for example Convert.ToInt32 on
            // "25.5" raises FormatException.
            if (xmlElem != null && elemInfo != null)
            {
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Document")))
                {
                    elemInfo.DocumentTitle = xmlElem.GetAttribute("Document");
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("ID")))
                {
                    elemInfo.ElementID = Convert.ToInt32(xmlElem.GetAttribute("ID"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("CategoryName")))
                {
                    elemInfo.CategoryName = xmlElem.GetAttribute("CategoryName");
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("PipeDN")))
                {
                    elemInfo.PipeDN = Convert.ToInt32(xmlElem.GetAttribute("PipeDN"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Width")))
                {
                    elemInfo.Width = Convert.ToInt32(xmlElem.GetAttribute("Width"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Height")))
                {
                    elemInfo.Height = Convert.ToInt32(xmlElem.GetAttribute("Height"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("FLow")))
                {
                    elemInfo.FLow = Convert.ToDouble(xmlElem.GetAttribute("FLow"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Velocity")))
                {
                    elemInfo.Velocity = Convert.ToDouble(xmlElem.GetAttribute("Velocity"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Diameter")))
                {
                    elemInfo.Diameter = Convert.ToDouble(xmlElem.GetAttribute("Diameter"));
                }

                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Shape")))
                {
                    elemInfo.Shape = (HYUpdateElementShape)Enum.Parse(typeof(HYUpdateElementShape), xmlElem.GetAttribute("Shape"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Horizontal")))
                {
                    // Convert.ToBoolean accepts True or False in any letter case, matching what
                    // WriteNodeAttribute writes.
                    elemInfo.Horizontal = Convert.ToBoolean(xmlElem.GetAttribute("Horizontal"));
                }

            }
        }
        /// <summary>
        /// 从当前XML节点中读取属性信息到分歧管UpdateManifold
        /// </summary>
        /// <param name="xmlElem">XML节点</param>
        /// <param name="elemInfo">升级后的构件描述信息</param>
        public static void ReadNodeVRVSystem(XmlElement xmlElem, HYUpdateManiFoldInfo elemInfo)
        {
            // Mirrors ReadNodeAttribute but reads PipeDN as a double, so "25.5" is accepted here
            // where ReadNodeAttribute would throw on it.
            if (xmlElem != null && elemInfo != null)
            {
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Document")))
                {
                    elemInfo.DocumentTitle = xmlElem.GetAttribute("Document");
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("ID")))
                {
                    elemInfo.ElementID = Convert.ToInt32(xmlElem.GetAttribute("ID"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("CategoryName")))
                {
                    elemInfo.CategoryName = xmlElem.GetAttribute("CategoryName");
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("PipeDN")))
                {
                    elemInfo.PipeDN = Convert.ToDouble(xmlElem.GetAttribute("PipeDN"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Width")))
                {
                    elemInfo.Width = Convert.ToInt32(xmlElem.GetAttribute("Width"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Height")))
                {
                    elemInfo.Height = Convert.ToInt32(xmlElem.GetAttribute("Height"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("FLow")))
                {
                    elemInfo.FLow = Convert.ToDouble(xmlElem.GetAttribute("FLow"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Velocity")))
                {
                    elemInfo.Velocity = Convert.ToDouble(xmlElem.GetAttribute("Velocity"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Diameter")))
                {
                    elemInfo.Diameter = Convert.ToDouble(xmlElem.GetAttribute("Diameter"));
                }

                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Shape")))
                {
                    elemInfo.Shape = (HYUpdateElementShape)Enum.Parse(typeof(HYUpdateElementShape), xmlElem.GetAttribute("Shape"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("Horizontal")))
                {
                    elemInfo.Horizontal = Convert.ToBoolean(xmlElem.GetAttribute("Horizontal"));
                }

                // These three attributes come only from the manifold overload of
                // WriteNodeAttribute; nodes without them keep the record's existing values.
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("GasPipeDN")))
                {
                    elemInfo.GasPipeDN = Convert.ToDouble(xmlElem.GetAttribute("GasPipeDN"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("LiquidPipeDN")))
                {
                    elemInfo.LiquidPipeDN = Convert.ToDouble(xmlElem.GetAttribute("LiquidPipeDN"));
                }
                if (!string.IsNullOrEmpty(xmlElem.GetAttribute("ManiFoldModel")))
                {
                    elemInfo.ManiFoldModel =xmlElem.GetAttribute("ManiFoldModel");
                }
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// 自定义更新构件信息过程界面类
    /// </summary>
    public class UpdateProcessBar : System.Windows.Forms.Form
    {
        private ProgressBar progressBarCtrl;
        private Label tipText;
        /// <summary>
        /// Wired to its DoWork, ProgressChanged and RunWorkerCompleted handlers in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerUpdate;
        /// <summary>
        /// 装载的数据
        /// </summary>
        protected List<HYUpdateElementInfo> nodesToUpdate = null;
        /// <summary>
        /// Revit模型文档
        /// </summary>
        protected Document document = null;
        /// <summary>
        /// Read by the completed handler to choose between committing and rolling back; it starts
        /// false.
        /// </summary>
        protected bool isUpdateSucceed = false;

        /// <summary>
        /// Supplies FailedString for the failure message shown by the completed handler.
        /// </summary>
        protected ElementsUpdater updateOperation = null;

        /// <summary>
        /// 构造函数，初始化
        /// </summary>
        /// <param name="doc">Revit模型文档</param>
        /// <param name="listNodes">需要更新的构件</param>
        public UpdateProcessBar(Document doc, List<HYUpdateElementInfo> listNodes)
        {
            // The controls must exist before the lines below set the progress maximum and the
            // worker option.
            this.InitializeComponent();

            HYProcessTools toolBase = new HYProcessTools();
            toolBase.ShowInTaskbarChange(this);
            this.nodesToUpdate = listNodes;
            this.document = doc;
            // The maximum is the record count, so progress values are item counts rather than
            // percentages; a null list throws here.
            this.progressBarCtrl.Maximum = listNodes.Count;
            // Without this, a ReportProgress call on the worker would throw
            // InvalidOperationException.
            this.backgroundWorkerUpdate.WorkerReportsProgress = true;
        }
        /// <summary>
        /// Opened in the Shown handler and finished in the completed handler; null when no update
        /// is running.
        /// </summary>
        protected Autodesk.Revit.DB.Transaction tran = null;

        private void UpdateProcessBar_Shown(object sender, EventArgs e)
        {
            // 使用BackGroungdWorker进行异步操作
            tran = new Autodesk.Revit.DB.Transaction(document, "更新数据");
            // Started on the UI thread before the worker runs and left open until
            // RunWorkerCompleted.
            tran.Start();
            // RunWorkerAsync is called from the UI thread, so ProgressChanged and
            // RunWorkerCompleted are raised back on that thread, where the transaction can be
            // finished.
            this.backgroundWorkerUpdate.RunWorkerAsync();
        }

        /// <summary>
        /// 在新线程中更新图元属性
        /// </summary>
        private void backgroundWorkerUpdate_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }
        /// <summary>
        /// 更新完成
        /// </summary>
        private void backgroundWorkerUpdate_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Only a successful run regenerates and commits; a commit returning any status
                // other than Committed counts as failure.
                if (isUpdateSucceed)
                {
                    document.Regenerate();
                    isUpdateSucceed = tran.Commit() == TransactionStatus.Committed;
                }
            }
            catch (Exception e1)
            {
                // The exception text is discarded; only the failure flag is kept.
                e1.ToString();
                isUpdateSucceed = false;
            }
            finally
            {
                // Any transaction left uncommitted, whether from a false flag, a failed commit or
                // an exception, is rolled back so no transaction stays open on the document.
                if (tran != null)
                    if (tran.GetStatus() != TransactionStatus.Committed)
                    {
                        tran.RollBack();
                        isUpdateSucceed = false;
                    }
            }
            // Cleared so that a later run starts with a new transaction.
            tran = null;

            if (isUpdateSucceed)
                HYMessageBox.Information("更新数据成功！");
            else
                HYMessageBox.Error(string.Format("更新数据失败: {0}!",
                    this.updateOperation.FailedString));

            // The form closes itself after the message, whatever the outcome.
            this.Close();
        }

        /// <summary>
        /// 进度更新显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerUpdate_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries the number of items done, which fits the Maximum set to
            // the list count.
            this.progressBarCtrl.Value = e.ProgressPercentage;
            // Integer arithmetic: 3 of 8 items gives 300 / 8 = 37 percent; the list count must be
            // non-zero here.
            int curPercent = e.ProgressPercentage * 100 / this.nodesToUpdate.Count;
            tipText.Text = "正在更新图元:" + Convert.ToString(curPercent) + "%";

        }
        #region 窗体自动生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer-managed components are disposed only on an explicit Dispose, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent never assigns it, so while it stays null Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBarCtrl = new System.Windows.Forms.ProgressBar();
            this.tipText = new System.Windows.Forms.Label();
            this.backgroundWorkerUpdate = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            //
            //  progressBarCtrl
            //
            this.progressBarCtrl.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarCtrl.Location = new System.Drawing.Point(0, 0);
            this.progressBarCtrl.Name = "progressBarCtrl";
            this.progressBarCtrl.Size = new System.Drawing.Size(527, 23);
            this.progressBarCtrl.TabIndex = 0;
            //
            //tipText
            //
            this.tipText.AutoSize = true;
            this.tipText.Location = new System.Drawing.Point(12, 36);
            this.tipText.Name = "tipText";
            this.tipText.Size = new System.Drawing.Size(107, 12);
            this.tipText.TabIndex = 1;
            this.tipText.Text = "正在更新图元.....";
            //
            // backgroundWorkerUpdate
            // 
            this.backgroundWorkerUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerUpdate_DoWork);
            this.backgroundWorkerUpdate.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerUpdate_ProgressChanged);
            this.backgroundWorkerUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerUpdate_RunWorkerCompleted);
            // 
            //  UpdateProcessBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 57);
            this.Controls.Add(this.tipText);
            this.Controls.Add(this.progressBarCtrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateProcessBar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UpdateProcessBar";
            this.Shown += new System.EventHandler(this.UpdateProcessBar_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    #endregion

    #region 多联机更新方法
    /// <summary>
    /// 多联机更新方法
    /// </summary>
    class VRVSystemUpdater : ElementsUpdater
    {
        /// <summary>
        /// Update below works on the document and record list through the inherited document and
        /// nodesToUpdate members.
        /// </summary>
        public VRVSystemUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
            : base(doc, listNodes)
        {

        }

        /// <summary>
        /// Applies every record in one transaction and returns true only if all records belong to
        /// docTitle, every found element had a value written, and the commit succeeded.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            bool updatePipeSucceed = true;
            // Opened here and always finished in this method, either committed or rolled back in
            // finally.
            Transaction tran = new Transaction(document, "更新数据");
            tran.Start();
            try
            {
                foreach (HYUpdateElementInfo node in nodesToUpdate)
                {
                    // The first record from another document sets FailedString and stops the loop,
                    // so no commit is tried and the rollback in finally undoes edits already made.
                    if (node.DocumentTitle == docTitle)
                    {
                        // ElementID is used as a Revit element id; ids with no element in this
                        // document are skipped without affecting the result.
                        Element elem = document.GetElement(new ElementId(node.ElementID));
                        // The &= operator still evaluates UpdateVRVSystem after an earlier false,
                        // so every element is edited, but one false result means no commit and a
                        // rollback.
                        if (elem != null)
                            updatePipeSucceed &= UpdateVRVSystem(elem, node);
                    }
                    else
                    {
                        FailedString = "图元所属文档与当前文档不匹配";
                        updatePipeSucceed = false;
                        break;
                    }
                }
                // Regenerated before the commit so the document reflects the new sizes; this runs
                // even when the loop has already failed.
                document.Regenerate();
                if (updatePipeSucceed)
                    updatePipeSucceed = tran.Commit() == TransactionStatus.Committed;
            }
            catch (Exception e)
            {
                // The full exception text becomes FailedString for the caller's message.
                FailedString = e.ToString();
                updatePipeSucceed = false;
            }
            finally
            {
                // Covers every path that did not commit, including an exception from Commit
                // itself, and forces the result to false.
                if (tran != null && tran.HasStarted() && (tran.GetStatus() != TransactionStatus.Committed))
                {
                    tran.RollBack();
                    updatePipeSucceed = false;
                }
            }
            return updatePipeSucceed;
        }

        /// <summary>
        /// Returns true when at least one value was written; records that are not manifold records
        /// return false, which fails the whole Update.
        /// </summary>
        protected bool UpdateVRVSystem(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool bUpdate = false;
            if (eleInfo is HYUpdateManiFoldInfo)
            {
                HYUpdateManiFoldInfo info = eleInfo as HYUpdateManiFoldInfo;

                // PipeDN is divided by 1000.0 before it goes to SetDistance, so 25 becomes 0.025;
                // a zero or negative size leaves the diameter alone.
                if (info.PipeDN > 0)
                {
                    SetDistance(ele,
                        BuiltInParameter.RBS_PIPE_DIAMETER_PARAM,
                        info.PipeDN / 1000.0);
                    bUpdate = true;
                    // After a pipe's diameter changes, its fittings are updated to match the new
                    // size.
                    if (ele is Pipe)
                    {
                        // 更新管配件
                        HYAssistMEP.UpdateFitByPipe(ele as Pipe);
                    }
                }
                // Gas and liquid sizes are divided by 304.8, the millimetres in a foot, because
                // Revit stores lengths in feet internally: 19.05 becomes 0.0625.
                if (info.GasPipeDN > 0)
                {
                    // Looked up by its Chinese name; an element without this parameter is skipped
                    // and does not count as updated.
                    Parameter gasPipeDnParam = RevitElementExtension.GetParameter(ele, "气管管径");
                    if (gasPipeDnParam != null)
                    {
                        gasPipeDnParam.Set(info.GasPipeDN / 304.8);
                        bUpdate = true;
                    }
                }
                // Same conversion and lookup rule as the gas pipe size above.
                if (info.LiquidPipeDN > 0)
                {
                    Parameter liquidPipeDnParam = RevitElementExtension.GetParameter(ele, "液管管径");
                    if (liquidPipeDnParam != null)
                    {
                        liquidPipeDnParam.Set(info.LiquidPipeDN / 304.8);
                        bUpdate = true;
                    }
                }
                // The model text is written as it is, with no unit conversion, and counts as an
                // update only if the element has the parameter.
                if (info.ManiFoldModel != "")
                {
                    Parameter maniFoldModelParam = RevitElementExtension.GetParameter(ele, "分歧管型号");
                    if (maniFoldModelParam != null)
                    {
                        maniFoldModelParam.Set(info.ManiFoldModel);
                        bUpdate = true;
                    }
                }
            }
            return bUpdate;
        }
    }
    #endregion
}
