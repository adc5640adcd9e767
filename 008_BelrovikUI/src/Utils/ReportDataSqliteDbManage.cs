using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using CommonMethod;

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
            return new ReportDataDb(string.IsNullOrEmpty(dbPath) ? ReportDatabasePath : dbPath);
        }
    }

    public class ReportDataDb
    {
        private readonly SQLiteDatabaseAssist m_db;

        public ReportDataDb(string dbPath)
        {
            m_db = SQLiteDatabaseAssist.GetInstance(dbPath);
        }

        public string DatabasePath
        {
            get { return m_db.DataSource; }
        }

        public DataTable ExecuteQuery(string sql)
        {
            try
            {
                return m_db.ExecuteQuery(sql);
            }
            finally
            {
                m_db.Close();
            }
        }

        /// <summary>该文档（路径不区分大小写）的检查结果条数</summary>
        public int GetReportCheckErrorCount(string docPathName)
        {
            DataTable dt = ExecuteQuery("select count(*) from ErrorOutput where " + DocCondition(docPathName));
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>
        /// 写入检查结果，一次事务；没有文档路径的结果记为 doc 的路径
        /// </summary>
        public bool ExportReportData(Document doc, List<ReportDataBase> datas)
        {
            if (datas == null || datas.Count == 0)
            {
                return true;
            }
            try
            {
                m_db.BeginTransaction();
                foreach (ReportDataBase data in datas)
                {
                    string docPath = string.IsNullOrEmpty(data.DocPathName) && doc != null ? doc.PathName : data.DocPathName;
                    string elemIdsSec = data.ElemIdSec == null ? "" : string.Join(",", data.ElemIdSec.Select(id => id.IntegerValue));
                    m_db.ExecuteCommandEx(string.Format(
                        "insert into ErrorOutput (CheckType,CheckSubType,WarningName,WarningDescription,ElementName,ElemID,ElemIDSec,Major,FileDateTime,CheckDateTime,DocPathName,Axis,SpecialWarningName,LevelName) " +
                        "values ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13})",
                        data.CheckTypeID, data.CheckSubTypeID, Text(data.WarningName), Text(data.WarningDescription), Text(data.ElemName),
                        data.ElemID == null ? ElementId.InvalidElementId.IntegerValue : data.ElemID.IntegerValue, Text(elemIdsSec), Text(data.Major),
                        Text(data.FileDateTime.ToString("yyyy-MM-dd HH:mm:ss")), Text(data.CheckDateTime.ToString("yyyy-MM-dd HH:mm:ss")),
                        Text(docPath), Text(data.Axis), Text(data.SpecialWarningName), Text(data.LevelName)));
                }
                m_db.CommitTransaction();
                return true;
            }
            catch (Exception)
            {
                m_db.RollbackTransaction();
                return false;
            }
            finally
            {
                m_db.Close();
            }
        }

        /// <summary>删除该文档某检查项的结果</summary>
        public void RemoveReportData(ushort checkTypeId, ushort checkSubTypeId, string docPathName)
        {
            try
            {
                m_db.ExecuteCommand(string.Format("delete from ErrorOutput where CheckType={0} and CheckSubType={1} and {2}",
                    checkTypeId, checkSubTypeId, DocCondition(docPathName)));
            }
            finally
            {
                m_db.Close();
            }
        }

        /// <summary>
        /// 读出该文档某检查项的结果；bReadElemIds 为 false 时不读构件ID（ElemID 为 InvalidElementId）
        /// </summary>
        public List<ReportDataBase> GetReportData(ushort checkTypeId, ushort checkSubTypeId, string docPathName, bool bReadElemIds)
        {
            DataTable dt = ExecuteQuery(string.Format("select * from ErrorOutput where CheckType={0} and CheckSubType={1} and {2}",
                checkTypeId, checkSubTypeId, DocCondition(docPathName)));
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

        private static string DocCondition(string docPathName)
        {
            return "UPPER(DocPathName)=" + Text((docPathName ?? "").ToUpper());
        }

        /// <summary>SQL 文本常量</summary>
        private static string Text(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }
    }
}
