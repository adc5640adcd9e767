/*
 * Stores and reads string values in an INI file through the Windows profile-string API, addressed
 * by section and key. Values longer than GetCfgStringMaxLen are written to a new temporary file,
 * and the INI entry holds the string-file marker followed by that file's path. ReadValue
 * recognises the marker and returns the first line of the referenced file instead. Both
 * temporary-file paths use the system default encoding.
 */
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System;

namespace GarveVo
{
    /// <summary>
    /// Ini文件操作类
    /// </summary>
    public class IniFile
    {
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// 文件路径
        /// </summary>
        private string sPath = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="path">文件路径</param>
        public IniFile(string path)
        {
            sPath = path;
        }

        /// <summary>
        /// 获取ini文件路径
        /// </summary>
        /// <returns></returns>
        public string GetFileName()
        {
            return (sPath);
        }

        /// <summary>
        /// 写操作
        /// </summary>
        /// <param name="section">节的名称</param>
        /// <param name="key">键的名称</param>
        /// <param name="value">键的值</param>
        public void WriteValue(string section, string key, string value)
        {
            string valueToWrite = value;
            // The limit is 256 characters. A 300-character value goes to a temporary file, while a
            // value of exactly 256 characters is written inline.
            if (value.Length > GetCfgStringMaxLen())
            {
                string tempFilePath = System.IO.Path.GetTempFileName();
                using (StreamWriter stream = new StreamWriter(tempFilePath, false, System.Text.Encoding.Default))
                {
                    // ReadValue reads back only the first line, so this round trip keeps a value
                    // only if it has no line breaks.
                    stream.WriteLine(value);
                }
                // The marker is followed directly by the path with no separator, because ReadValue
                // strips it by the marker's length.
                valueToWrite = GetStringFileFlag() + tempFilePath;
            }

            WritePrivateProfileString(section, key, valueToWrite, sPath);
            // Passing null for every argument makes Windows flush its cached copy of the profile
            // file to disk.
            WritePrivateProfileString(null, null, null, null);
        }

        /// <summary>
        /// 读操作
        /// </summary>
        /// <param name="section">节的名称</param>
        /// <param name="key">键的名称</param>
        /// <returns>键的值</returns>
        public string ReadValue(string section, string key)
        {
            StringBuilder stringBuilder = new StringBuilder(255);

            // The buffer holds 255 characters, so a longer inline value comes back cut short. A
            // missing key yields the empty default.
            int number = GetPrivateProfileString(section, key, "", stringBuilder, 255, sPath);

            string value = stringBuilder.ToString();
            if (value.StartsWith(GetStringFileFlag()))
            {
                string tempFile = value.Substring(GetStringFileFlag().Length);
                using (StreamReader stream = new StreamReader(tempFile, System.Text.Encoding.Default))
                {
                    // Only the first line is taken, which drops the newline that WriteValue
                    // appended.
                    string stringLine = stream.ReadLine();
                    value = stringLine;
                }
            }
            return value;
        }

        /// <summary>
        /// 字符串最大长度
        /// </summary>
        /// <returns></returns>
        public int GetCfgStringMaxLen()
        {
            return 256;
        }

        /// <summary>
        /// 配置文件存储 不存在的标志
        /// </summary>
        /// <returns></returns>
        public string GetUnexistFlag()
        {
            return ("<UnexistFlag!>");
        }

        /// <summary>
        /// 配置文件存储 存储字符串的文件的标志
        /// </summary>
        /// <returns></returns>
        public string GetStringFileFlag()
        {
            return ("<StringFileFlag!>");
        }
    }
}
