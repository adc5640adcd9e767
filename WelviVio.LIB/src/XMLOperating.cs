/*
 * Loads, creates and saves XmlDocuments. The two-argument LoadXml loads an existing file, or else
 * builds a document with a UTF-8 declaration and an empty root and writes it through SaveXml.
 * SaveXml creates missing folders and writes indented UTF-8 without a byte-order mark. LoadXml
 * lets load errors propagate, while SaveXml turns every exception into false.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace WelviVio.LIB
{
    /// <summary>
    /// XML文件操作
    /// </summary>
    public static class XMLOperating
    {
        /// <summary>
        /// 加载XML文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>XML文档</returns>
        public static XmlDocument LoadXml(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            return xmlDoc;
        }

        /// <summary>
        /// 加载XML文件；文件不存在时创建只含指定根节点的文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="rootName">根节点名称</param>
        /// <returns>XML文档</returns>
        public static XmlDocument LoadXml(string path, string rootName)
        {
            if (File.Exists(path))
            {
                return LoadXml(path);
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            xmlDoc.AppendChild(xmlDoc.CreateElement(rootName));
            // SaveXml's result is not checked, so the new in-memory document is returned whether
            // or not the file could be written.
            SaveXml(xmlDoc, path);
            return xmlDoc;
        }

        /// <summary>
        /// 为节点添加（或改写）属性
        /// </summary>
        /// <param name="element">节点</param>
        /// <param name="name">属性名</param>
        /// <param name="value">属性值</param>
        public static void AddAttribute(XmlElement element, string name, string value)
        {
            // SetAttribute replaces the value when the attribute already exists, so repeated calls
            // never duplicate it.
            element.SetAttribute(name, value);
        }

        /// <summary>
        /// 保存XML文件，目录不存在时创建
        /// </summary>
        /// <param name="xmlDoc">XML文档</param>
        /// <param name="path">文件路径</param>
        /// <returns>是否保存成功</returns>
        public static bool SaveXml(XmlDocument xmlDoc, string path)
        {
            try
            {
                // GetFullPath resolves a bare file name against the current directory.
                // GetDirectoryName can return null for a root path, hence the check.
                string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // new UTF8Encoding(false) writes no byte-order mark, and an existing file at path
                // is overwritten.
                using (XmlTextWriter writer = new XmlTextWriter(path, new UTF8Encoding(false)))
                {
                    writer.Formatting = Formatting.Indented;
                    xmlDoc.Save(writer);
                }
                return true;
            }
            catch
            {
                // Any failure, such as an invalid path, denied access or a locked file, is
                // reported only as false.
                return false;
            }
        }
    }
}
