/*
 * Keeps small settings as one-line files in the user's temp directory and maps a model path to its
 * project folder. GetFileDocment and the import-folder pair read or write the first line of their
 * files. GetDalteLorProjFolder cuts a path at the first folder name listed in AllFiles.xml.
 */
using System;
using System.IO;
using WelviVio.LIB;
using System.Xml;
using System.Windows.Forms;

namespace CommonMethod
{
    public class FormCheckMainDataUtil
    {
        #region 外部访问
        /// <summary>
        /// The flag is static, so every caller in the process shares it, and it starts false.
        /// </summary>
        public static bool MainDlgQuitState
        {
            get;
            set;
        }

        public static string GetFileDocment()
        {
            string strDocment ="";

            //  获取临时目录
            string strPath = System.IO.Path.GetTempPath();
            string strFileName = strPath + "FormFileSelect.dat";

            if (File.Exists(strFileName))
            {
                FileStream fs = new FileStream(strFileName, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                // Only the first line is read; an empty file makes ReadLine return null, and a
                // missing file leaves the empty string.
                strDocment = sr.ReadLine();

                sr.Close();
                fs.Close();
            }

            return strDocment;
        }

        /// <summary>
        /// 获取导入EXCEL目录
        /// </summary>
        public static string GetImportExcelDocment()
        {
            // C:\ is returned whenever no stored file exists.
            string strDocment = "C:\\";

            //  获取临时目录
            string strPath = System.IO.Path.GetTempPath();
            string strFileName = strPath + "DalteLorImportExcel.dat";

            if (File.Exists(strFileName))
            {
                FileStream fs = new FileStream(strFileName, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                strDocment = sr.ReadLine();

                sr.Close();
                fs.Close();
            }

            return strDocment;
        }

        /// <summary>
        /// 设置导入目录
        /// </summary>
        public static void SetImportExcelDocment(string strDocument)
        {
            // A null or empty folder is ignored, so the last stored folder stays; otherwise
            // FileMode.Create replaces the file with a single line.
            if (string.IsNullOrEmpty(strDocument))
            {
                return;
            }

            //  获取临时目录
            string strPath = System.IO.Path.GetTempPath();
            string strFileName = strPath + "DalteLorImportExcel.dat";

            FileStream fs = new FileStream(strFileName, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(strDocument);
            sw.Close();
            fs.Close();
        }

        public static string GetDalteLorProjFolder()
        {
            string strKeyPath = GetFileDocment();
            return GetDalteLorProjFolder(strKeyPath);
        }

        public static string GetDalteLorProjFolder(string strPath)
        {
            string strKeyPath = strPath;
            // The path and each listed name are uppercased, so matching ignores case, and the
            // returned prefix is uppercased too.
            strKeyPath = strKeyPath.ToUpper();

            XmlDocument xmlDoc = new XmlDocument();

            string strXmlFile = Product.DataLocation + "\\AllFiles.xml";
            xmlDoc.Load(strXmlFile);

            XmlElement xmlRoot = xmlDoc.DocumentElement;

            XmlNodeList xmlFlyOrFcu = xmlRoot.SelectNodes("FolderName");
            foreach (XmlNode xmlN in xmlFlyOrFcu)
            {
                XmlElement xE = xmlN as XmlElement;
                string strFlyName = xE.GetAttribute("Name");
                // Each $ in a Name is matched as &. For example, path d:\work\abc\m.rvt with Name
                // abc gives D:\WORK\, and the first matching FolderName in file order wins.
                strFlyName = strFlyName.Replace("$", "&");

                int nIndex = strKeyPath.IndexOf(strFlyName.ToUpper());
                if (nIndex > -1)
                {
                    return strKeyPath.Substring(0, nIndex);
                }
            }

            // This default is returned when no listed folder name occurs in the path.
            return "C:\\Data\\";
        }
        #endregion
    }
}
