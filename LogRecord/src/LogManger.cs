/*
 * Collects numbered, timestamped log entries in an in-memory buffer and writes that buffer to a
 * file on request. Callers get an instance from GetLogManger, either the shared static instance or
 * a new independent one. Each entry goes into the buffer as three lines: a line of '=' characters,
 * the entry text, and another '=' line of the same length. OutPutLog adds one more entry and then
 * writes the whole buffer, but does not empty it.
 */
using System;
using System.Text;
using System.IO;
namespace LogRecord
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public class LogManger
    {
        /// <summary>
        /// 类型构造
        /// </summary>
        private LogManger()
        {
            // Every new instance records this as entry number 0.
            AddOneString("创建日志记录");
        }

        /// <summary>
        /// The shared instance is created on the first call with ifUseSingeTag true and is never
        /// replaced.
        /// </summary>
        private static LogManger m_singleTag = null ;
        
        /// <summary>
        /// 自己的日志字符串堆
        /// </summary>
        private StringBuilder m_thisStringBuilder = new StringBuilder();
        /// <summary>
        /// 自己的日志字符串计数
        /// </summary>
        private int m_nThisCount = 0;
        /// <summary>
        /// 获取日志记录器
        /// </summary>
        /// <param name="ifUseSingeTag">是否加入单例模式</param>
        public static LogManger GetLogManger( bool ifUseSingeTag = true )
        {
            LogManger tempData = null ;
            // False returns a fresh instance with its own buffer and counter; it is not stored.
            if ( ifUseSingeTag == false )
            {
                tempData = new LogManger();
            }
            else
            {
                if ( m_singleTag == null )
                {
                    m_singleTag = new LogManger() ;
                }
                tempData = m_singleTag ;
                // Each request for the shared instance adds an entry, so the first request
                // produces entries 0 and 1.
                tempData.AddOneString( "获取单例日志记录器" ) ;
            }
            return tempData;
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        public void Clear()
        {
            m_thisStringBuilder.Clear() ;
            m_nThisCount = 0;
        }
        /// <summary>
        /// 添加一段日志信息
        /// </summary>
        /// <param name="input">输入信息</param>
        public void AddOneString( string input )
        {
            if ( input == null )
            {
                input = string.Empty;
            }

            // The timestamp is always 23 characters, so count 3 with message "abc" gives
            // 1+4+23+3+3 = 34 characters.
            string tempData = string.Format( "{0} :  {1} : {2}" , m_nThisCount , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") , input) ;
            
            string tempMark = string.Empty ;
            
            // The marker has one '=' per character of the entry text, so the example above gets
            // 34.
            for (int i = 0; i < tempData.Length; i++)
            {
                tempMark += "=" ;
            }

            try
            {
                m_thisStringBuilder.AppendLine(tempMark) ;
                m_thisStringBuilder.AppendLine(tempData) ;
                m_thisStringBuilder.AppendLine(tempMark) ;
            }
            catch ( Exception )
            {
                
            }
            // The counter advances even when appending failed.
            m_nThisCount++;
        }
        /// <summary>
        /// 输出日志
        /// </summary>
        /// <param name="fullPath">完整文件路径</param>
        /// <param name="ifAppend">是否添加,默认为true</param>
        /// <returns>是否输出成功</returns>
        public bool OutPutLog( string fullPath , bool ifAppend = true )
        {
            try
            {
                // An existing file is appended to only when ifAppend is true; otherwise it is
                // deleted and recreated. A missing file is always created new.
                if ( File.Exists(fullPath) )
                {
                    if ( ifAppend )
                    {
                        CreatOutPutLog( fullPath , true ) ;
                    }
                    else
                    {
                        File.Delete( fullPath ) ;
                        CreatOutPutLog( fullPath , false ) ;
                    }
                }
                else
                {
                    CreatOutPutLog( fullPath , false );
                }
                return true;
            }
            catch ( Exception )
            {
                // Any exception, from deleting or writing, is reported as false.
                return false;
            }
        }

        private void CreatOutPutLog( string fullPath , bool ifAppend )
        {
            // This entry goes into the buffer before writing, so it appears in the file. Because
            // the buffer is kept, a later append writes earlier entries again.
            AddOneString("生成报告");
            using (StreamWriter sw = new StreamWriter(fullPath , ifAppend))
            {
                sw.WriteLine(m_thisStringBuilder);
            }
        }
        
    }
}
