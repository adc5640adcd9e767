/*
 * Stores check results in a SQLite report file. ActiveReportDatabase binds a ReportDataDb to a
 * path. Every operation goes through Use, which opens a new unpooled connection that refuses a
 * missing file, runs the work and closes it. Command binds values to the positional parameters
 * @p0, @p1 and so on. ExportReportData inserts rows in one transaction, GetReportData maps rows
 * back into ReportDataBase, and RemoveReportData deletes them. Each of these matches a document
 * path case-insensitively through UPPER.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using System.Data.SQLite;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 检查报告数据库（SQLite）：模板 Data\NanJingCheckReport.db3 在每次检查前复制为工作库 ReportDatabasePath。
    /// 表 ErrorOutput 每行一条检查结果；表 CurrentCheckInfomation 记录各检查项的检查次数与错误数。
    /// </summary>
    public static class ReportDataSqliteDbManage
    {
        /// <summary>
        /// 工作库：Windows 上为 C:\Data\CheckReport_v2.0.db3；没有 C 盘的系统（Mono/Linux）为临时目录下的 Data/CheckReport_v2.0.db3
        /// </summary>
        public static readonly string ReportDatabasePath = Path.DirectorySeparatorChar == '\\'
            ? "C:\\Data\\CheckReport_v2.0.db3"
            : Path.Combine(Path.GetTempPath(), "Data", "CheckReport_v2.0.db3");

        /// <summary>
        /// 打开报告数据库；路径为空时为工作库。每次操作时连接、操作完即关闭，因此工作库可在两次操作之间被替换。
        /// </summary>
        public static ReportDataDb ActiveReportDatabase(string dbPath)
        {
            // Both null and "" select the working database.
            return new ReportDataDb(string.IsNullOrEmpty(dbPath) ? ReportDatabasePath : dbPath);
        }
    }

    /// <summary>
    /// 报告数据库的操作。连接不带密码（CommonMethod 的 SQLiteDatabaseAssist 带的密码，这里的 SQLite 无法使用），每次操作后关闭。
    /// </summary>
    public class ReportDataDb
    {
        private readonly string m_dbPath;

        public ReportDataDb(string dbPath)
        {
            m_dbPath = dbPath;
        }

        /// <summary>
        /// No values are bound, so sql must be complete as given.
        /// </summary>
        public DataTable ExecuteQuery(string sql)
        {
            return Query(sql);
        }

        /// <summary>该文档（路径不区分大小写）的检查结果条数</summary>
        public int GetReportCheckErrorCount(string docPathName)
        {
            // Convert is needed because count(*) comes back from SQLite as a long.
            return Use(conn => Convert.ToInt32(Command(conn, "select count(*) from ErrorOutput where UPPER(DocPathName)=UPPER(@p0)", docPathName).ExecuteScalar()));
        }

        /// <summary>
        /// 写入检查结果，一次事务；没有文档路径的结果记为 doc 的路径
        /// </summary>
        public bool ExportReportData(Document doc, List<ReportDataBase> datas)
        {
            // Nothing to write returns true without opening the file, so a missing database goes
            // unnoticed in this case.
            if (datas == null || datas.Count == 0)
            {
                return true;
            }
            return Use(conn =>
            {
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    foreach (ReportDataBase data in datas)
                    {
                        // A result without its own path takes doc's path. If doc is null too,
                        // Command binds "" in its place.
                        string docPath = string.IsNullOrEmpty(data.DocPathName) && doc != null ? doc.PathName : data.DocPathName;
                        // A null ElemID is stored as the integer of InvalidElementId, and
                        // secondary ids are joined as "12,34". The dates are written as text that
                        // GetReportData parses back with Convert.ToDateTime.
                        Command(conn, "insert into ErrorOutput (CheckType,CheckSubType,WarningName,WarningDescription,ElementName,ElemID,ElemIDSec,Major," +
                            "FileDateTime,CheckDateTime,DocPathName,Axis,SpecialWarningName,LevelName) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)",
                            data.CheckTypeID, data.CheckSubTypeID, data.WarningName, data.WarningDescription, data.ElemName,
                            (data.ElemID ?? ElementId.InvalidElementId).IntegerValue,
                            data.ElemIdSec == null ? "" : string.Join(",", data.ElemIdSec.Select(id => id.IntegerValue)), data.Major,
                            data.FileDateTime.ToString("yyyy-MM-dd HH:mm:ss"), data.CheckDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            docPath, data.Axis, data.SpecialWarningName, data.LevelName).ExecuteNonQuery();
                    }
                    // If any insert throws, the transaction is disposed without this commit and
                    // none of the rows are kept.
                    trans.Commit();
                }
                return true;
            });
        }

        /// <summary>删除该文档某检查项的结果</summary>
        public void RemoveReportData(ushort checkTypeId, ushort checkSubTypeId, string docPathName)
        {
            // The count of deleted rows is discarded.
            Use(conn => Command(conn, "delete from ErrorOutput where CheckType=@p0 and CheckSubType=@p1 and UPPER(DocPathName)=UPPER(@p2)",
                checkTypeId, checkSubTypeId, docPathName).ExecuteNonQuery());
        }

        /// <summary>
        /// 读出该文档某检查项的结果；bReadElemIds 为 false 时不读构件ID（ElemID 为 InvalidElementId）
        /// </summary>
        public List<ReportDataBase> GetReportData(ushort checkTypeId, ushort checkSubTypeId, string docPathName, bool bReadElemIds)
        {
            // The UPPER comparison lets "c:\a.rvt" match a stored "C:\A.RVT".
            DataTable dt = Query("select * from ErrorOutput where CheckType=@p0 and CheckSubType=@p1 and UPPER(DocPathName)=UPPER(@p2)",
                checkTypeId, checkSubTypeId, docPathName);
            List<ReportDataBase> datas = new List<ReportDataBase>();
            foreach (DataRow row in dt.Rows)
            {
                ReportDataBase data = new ReportDataBase(row["DocPathName"].ToString());
                data.CheckTypeID = Convert.ToUInt16(row["CheckType"]);
                data.CheckSubTypeID = Convert.ToUInt16(row["CheckSubType"]);
                data.WarningName = row["WarningName"].ToString();
                data.WarningDescription = row["WarningDescription"].ToString();
                data.ElemName = row["ElementName"].ToString();
                if (bReadElemIds)
                {
                    data.ElemID = new ElementId(Convert.ToInt32(row["ElemID"]));
                    string elemIdsSec = row["ElemIDSec"].ToString();
                    // A null list was stored as "", which leaves ElemIdSec as constructed; "12,34"
                    // yields two ids.
                    if (elemIdsSec.Length > 0)
                    {
                        data.ElemIdSec = elemIdsSec.Split(',').Select(id => new ElementId(Convert.ToInt32(id))).ToList();
                    }
                }
                data.Major = row["Major"].ToString();
                data.FileDateTime = Convert.ToDateTime(row["FileDateTime"].ToString());
                data.CheckDateTime = Convert.ToDateTime(row["CheckDateTime"].ToString());
                data.Axis = row["Axis"].ToString();
                data.SpecialWarningName = row["SpecialWarningName"].ToString();
                data.LevelName = row["LevelName"].ToString();
                datas.Add(data);
            }
            return datas;
        }

        private DataTable Query(string sql, params object[] values)
        {
            return Use(conn =>
            {
                using (IDataReader reader = Command(conn, sql, values).ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    // Load copies the rows into the table, so it stays usable after Use closes the
                    // connection.
                    dt.Load(reader);
                    return dt;
                }
            });
        }

        /// <summary>打开连接（库文件须已存在）做完 work 即关闭</summary>
        private T Use<T>(Func<SQLiteConnection, T> work)
        {
            // With Pooling=false, closing releases the file so it can be replaced between calls.
            // FailIfMissing makes Open throw instead of creating an empty file.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + m_dbPath + ";Pooling=false;FailIfMissing=True;"))
            {
                conn.Open();
                return work(conn);
            }
        }

        /// <summary>命令，参数 @p0、@p1…… 依次取 values</summary>
        private static SQLiteCommand Command(SQLiteConnection conn, string sql, params object[] values)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // Value i binds to "@p"+i, so the third value fills @p2. A null value is stored as
                // "" rather than NULL.
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? "");
            }
            return cmd;
        }
    }
}
