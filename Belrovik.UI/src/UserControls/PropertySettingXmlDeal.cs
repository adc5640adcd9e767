/*
 * Keeps per-system property settings in an XML file under Product.DataLocation. A PipingSystems
 * root holds PipingSystem elements keyed by a Name attribute, and each of these holds Property
 * elements whose Value attribute is a comma-joined list. The constructor loads the file, or
 * creates and saves an empty one. GetData and SetData find the system and property through lookups
 * that add any missing element to the in-memory document; only SetData saves, so elements added by
 * a read reach disk on the next write.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using WelviVio.LIB;
using System.IO;

namespace Belrovik.UI.UserControls
{
    public class PropertySettingXmlDeal
    {
        string xmlFile = Product.DataLocation + "\\BelroVikSystemPropertySetting.xml";
        XmlDocument document = new XmlDocument();
        XmlNode xmlRoot = null;
        public PropertySettingXmlDeal()
        {
            GetDocument();

        }

        /// <summary>
        /// An existing file is loaded with its root as is; otherwise a declaration and an empty
        /// PipingSystems root are saved at once, so the file exists afterwards.
        /// </summary>
        private void GetDocument()
        {
            if (File.Exists(xmlFile))
            {
                document.Load(xmlFile);
                xmlRoot = document.DocumentElement;
            }
            else
            {
                XmlNode declaration = document.CreateXmlDeclaration("1.0", "utf-8", "");
                document.AppendChild(declaration);
                xmlRoot = document.CreateElement("PipingSystems");
                document.AppendChild(xmlRoot);
                document.Save(xmlFile);
            }
        }

        /// <summary>
        /// 在节点集合中查找Name属性等于指定名称的元素
        /// </summary>
        XmlElement FindByName(XmlNodeList nodes, string name)
        {
            // A null name is matched as an empty string, so it finds an element whose Name
            // attribute is empty.
            string value = name ?? "";
            foreach (XmlNode node in nodes)
            {
                XmlElement item = node as XmlElement;
                // Non-element nodes and elements without a Name attribute are skipped, and the
                // first match in document order is returned.
                if (item != null && item.HasAttribute("Name") && item.GetAttribute("Name") == value)
                {
                    return item;
                }
            }
            return null;
        }

        XmlElement FindSystemElement(string name)
        {
            XmlElement element = FindByName(document.SelectNodes("PipingSystems/PipingSystem"), name);
            if (element == null)
            {
                element = document.CreateElement("PipingSystem");
                element.SetAttribute("Name", name);
                xmlRoot.AppendChild(element);
            }
            return element;
        }


        XmlElement FindPropertyElement(XmlNode element, string name)
        {
            XmlElement property = FindByName(element.SelectNodes("Property"), name);
            if (property == null)
            {
                property = document.CreateElement("Property");
                property.SetAttribute("Name", name );
                element.AppendChild(property);
            }
            return property;
        }

        /// <summary>
        /// 获取xml中属性设置的参数数据
        /// </summary>
        /// <param name="pName">系统名称</param>
        /// <param name="sName">参数名称</param>
        /// <returns></returns>
        public List<string> GetData(string pName, string sName)
        {
            XmlElement element = FindSystemElement(pName);
            XmlElement property = FindPropertyElement(element, sName);

            if (property.HasAttribute("Value"))
            {
                string str = property.GetAttribute("Value");
                // Empty pieces are dropped, so "a,,b" gives [a, b]. An empty Value gives an empty
                // list, while a missing Value gives null.
                return str.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            return null;
        }
        /// <summary>
        /// 写入参数到文件
        /// </summary>
        /// <param name="pName">系统名称</param>
        /// <param name="sName">参数名称</param>
        /// <param name="datas">参数数据</param>
        public void SetData(string pName, string sName, List<string> datas)
        {
            // Items are joined with commas and not escaped, so an item that holds a comma reads
            // back as separate items.
            var str = string.Join(",", datas.ToArray());
            XmlElement element = FindSystemElement(pName);
            XmlElement property = FindPropertyElement(element, sName);
            property.SetAttribute("Value", str);
            document.Save(xmlFile);
        }


    }
}
