/*
 * Times check runs and appends their results to SubItemLog.dat in the temp directory. GetStartTime
 * stores the start in a static field that GetTimeSpan measures from. CreateSubitemLogFile empties
 * the log, and each write method appends one line, looking names up through CheckItemXmlReader.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.LIB;

namespace CommonMethod
{
    public class LogManager
    {
        /// <summary>
        /// The field stays DateTime.MinValue until GetStartTime runs, so before that GetTimeSpan
        /// measures from year 1.
        /// </summary>
        private static DateTime m_startTime;

        public static void GetStartTime()
        {
            m_startTime = DateTime.Now;
        }

        public static string GetTimeSpan()
        {
            DateTime endTime = DateTime.Now;
            TimeSpan span = endTime - m_startTime;
            // Hours, minutes, seconds and milliseconds are the parts left after whole days, so
            // 65.02 seconds reads 0天0时1分5秒20毫秒.
            return "耗时： " + (span.Days).ToString() + "天" + (span.Hours).ToString() + "时" + (span.Minutes).ToString() + "分" + (span.Seconds).ToString() + "秒" + (span.Milliseconds).ToString() + "毫秒";
        }

        /// <summary>
        /// 写检查子项日志文件
        /// </summary>
        /// <param name="nMainId">大类编号</param>
        /// <param name="nSubId">子项编号</param>
        public static void WriteSubItemLogReport(UInt16 nMainId, UInt16 nSubId)
        {
            FileStream fs = OpenSubItemLogFile();
            // OpenSubItemLogFile returns null when the file cannot be opened, and then nothing is
            // written.
            if (fs != null)
            {
                StreamWriter writer = new StreamWriter(fs);

                //  大类名称
                string strTypeName = CheckItemXmlReader.GetTypeNameByTypeId(nMainId);

                //  小类名称
                string strSubItemName = CheckItemXmlReader.GetItemNameById(nMainId, nSubId);

                // The start time is not reset here, so each line shows the time since the last
                // GetStartTime, not since the previous line.
                string strTimeSpan = GetTimeSpan();
                string strStatus = strTypeName + strSubItemName + strTimeSpan;
                writer.WriteLine(strStatus);
                
                writer.Flush();
                writer.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// 写检查子项日志文件
        /// </summary>
        /// <param name="strRvt">模型文件名</param>
        public static void WrtieSubItemRvtNameLogReport(string strRvt)
        {
            FileStream fs = OpenSubItemLogFile();
            if (fs != null)
            {
                StreamWriter writer = new StreamWriter(fs);

                writer.WriteLine(strRvt);
                
                writer.Flush();
                writer.Close();
                fs.Close();
            }
        }

        public static void CreateSubitemLogFile()
        {
            FileStream fs = null;
            string strSubItemPath = GetSubItemLogPath();
            try
            {
                // FileMode.Create truncates an existing log to empty, and any exception is
                // swallowed.
                fs = new FileStream(strSubItemPath, FileMode.Create);
                fs.Flush();
                fs.Close();
            }
            catch
            { }
        }


        private static FileStream OpenSubItemLogFile()
        {
            FileStream fs = null;
            string strSubItemPath = GetSubItemLogPath();
            try
            {
                // Append mode creates the file if needed and writes after any existing content.
                fs = new FileStream(strSubItemPath, FileMode.Append, FileAccess.Write);
            }
            catch
            {
                return null;
            }
            return fs;
        }

        private static string GetSubItemLogPath()
        {
            string strFileFullPath = "";

            //  获取临时目录
            string strTemp = System.IO.Path.GetTempPath();
            strFileFullPath = strTemp + "SubItemLog.dat";
            return strFileFullPath;
        }
    }
}
