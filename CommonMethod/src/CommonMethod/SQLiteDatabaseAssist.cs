/*
 * Wraps one SQLite database file behind a single connection, with lazy opening, query and command
 * helpers, and an optional shared transaction. GetInstance builds a new wrapper for a path. Each
 * execute method opens the connection on demand when IsOpened reports it closed, then runs the SQL
 * text on that connection. BeginTransaction stores a transaction in m_Trans, which only
 * ExecuteCommandEx and ExecuteScalarEx attach to their commands, and CommitTransaction or
 * RollbackTransaction end it. Open failures surface as message boxes and a false or null result,
 * while SQL errors are rethrown to the caller.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace CommonMethod
{
    public sealed class SQLiteDatabaseAssist
    {
        private static SQLiteDatabaseAssist sqlliteDBAssist = null;

        public static SQLiteDatabaseAssist GetInstance(string DBPath)
        {
            // Each call creates a fresh instance and replaces the stored one; it does not hand
            // back an existing wrapper for the same path.
            sqlliteDBAssist = new SQLiteDatabaseAssist(DBPath);
            return sqlliteDBAssist;
        }

        #region - 字段/属性 -

        private string m_DataSource = string.Empty;
        private SQLiteConnection m_Connection = null;
        private SQLiteTransaction m_Trans = null;

        #endregion

        private SQLiteDatabaseAssist(string dbFile)
        {
            m_DataSource = dbFile;
        }

        /// <summary>
        /// This attribute lets the method catch AccessViolationException, which .NET Framework
        /// otherwise does not deliver to catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool Open()
        {
            // An earlier connection is closed before any checks, so a failed reopen leaves the
            // wrapper closed.
            if (m_Connection != null)
                m_Connection.Close();

            if (string.IsNullOrWhiteSpace(m_DataSource))
                return false;

            // A missing file gives false, so Open never creates a new database file.
            if (!File.Exists(m_DataSource))
                return false;

            // Pooling is turned off, so closing the connection releases the file rather than
            // returning it to a pool.
            string connStr = string.Format("Data Source={0};Pooling=false;Password=DB_PASSWORD_PLACEHOLDER;", m_DataSource);
            try
            {
                m_Connection = new SQLiteConnection(connStr);
                try
                {
                    m_Connection.Open();

                }
                catch (System.Exception e)
                {
                    // Open errors become a message box rather than an exception; the IsOpened
                    // check afterwards decides the result.
                    MessageBox.Show(e.ToString());
                }


            }
            catch (AccessViolationException e)
            {
                MessageBox.Show("数据库打开失败！" + e.Message, "提示", MessageBoxButtons.RetryCancel);
            }
            // A connection that failed to open (only a message box was shown) gives false.
            return IsOpened();
        }

        public bool IsOpened()
        {
            // Any connection state other than Closed counts as open.
            if (m_Connection != null && m_Connection.State != System.Data.ConnectionState.Closed)
                return true;

            return false;
        }

        public void Close()
        {
            if (IsOpened())
            {
                m_Connection.Close();
            }
            else
            {
            }
        }

        public void ResetDataSource(string dbFile)
        {
            // The same path is a no-op and keeps the current connection; a different path closes
            // it, and the next execute call reopens lazily against the new file.
            if (dbFile == m_DataSource)
            {
                return;
            }

            Close();
            m_DataSource = dbFile;
        }

        #region - 属性 -

        public string DataSource
        {
            get { return m_DataSource; }
        }

        public SQLiteConnection Connection
        {
            get { return m_Connection; }
        }

        #endregion

        [HandleProcessCorruptedStateExceptions]
        public void BeginTransaction()
        {
            if (!IsOpened())
            {
                try
                {
                    // Open reports its own failures, so this catch only handles what escapes it;
                    // the check below covers an ordinary failed open.
                    Open();
                }
                catch (System.Exception e)
                {
                    MessageBox.Show("数据库打开失败！" + e.Message, "提示", MessageBoxButtons.RetryCancel);
                    Close();
                    return;
                }
            }

            if (!IsOpened())
                return;

            // Overwrites any earlier transaction reference; only the Ex execute methods join this
            // transaction.
            m_Trans = m_Connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            // If BeginTransaction never created a transaction, commit and rollback do nothing.
            if (m_Trans == null)
                return;

            // m_Trans still refers to the committed transaction afterwards, until the next
            // BeginTransaction replaces it.
            m_Trans.Commit();
        }

        public void RollbackTransaction()
        {
            if (m_Trans == null)
                return;

            m_Trans.Rollback();
        }

        public DataTable ExecuteQuery(string sqlStr)
        {
            if (!IsOpened())
            {
                try
                {
                    Open();
                }
                catch (System.Exception e)
                {
                    MessageBox.Show("数据库打开失败！" + e.Message, "提示", MessageBoxButtons.RetryCancel);
                    Close();
                    return null;
                }
            }

            // Null means the database could not be opened, which differs from an empty table for a
            // query with no rows.
            if (!IsOpened())
                return null;

            DataTable dt = new DataTable();
            using (SQLiteCommand cmd = m_Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = CommandType.Text;

                    IDataReader reader = cmd.ExecuteReader();
                    // Reads every result row into memory through DataTable.Load.
                    dt.Load(reader);
                    return dt;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        public bool ExecuteCommand(string sqlStr)
        {
            if (!IsOpened())
            {
                if (!Open())
                    return false;
            }

            using (SQLiteCommand cmd = m_Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = CommandType.Text;
                    // True only when at least one row was affected, so a statement that changes no
                    // rows returns false, just like a failed open.
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        public bool ExecuteCommand(string sqlStr, Byte[] byteData)
        {
            if (!IsOpened())
            {
                if (!Open())
                    return false;
            }

            using (SQLiteCommand cmd = m_Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    SQLiteParameter param = cmd.CreateParameter();
                    // The SQL text must reference @byteData for the byte array to be bound.
                    param.ParameterName = "@byteData";
                    param.Value = byteData;
                    cmd.Parameters.Add(param);
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        public bool ExecuteCommandEx(string sqlStr)
        {
            if (!IsOpened())
            {
                if (!Open())
                    return false;
            }

            using (SQLiteCommand cmd = m_Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = CommandType.Text;
                    // Binds to the transaction from BeginTransaction, or to none when m_Trans is
                    // null.
                    cmd.Transaction = m_Trans;
                    return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }


        /// <summary>insert操作返回identity列的值</summary>
        public bool ExecuteScalar(string sqlStr, out int uId)
        {
            uId = -1;
            if (!IsOpened())
            {
                if (!Open())
                    return false;
            }

            using (SQLiteCommand cmd = m_Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = CommandType.Text;
                    // Takes the first column of the first row; e.g. an insert followed by SELECT
                    // last_insert_rowid() returning 7 gives uId 7 and true. No row converts to 0,
                    // and a value outside the int range throws.
                    uId = Convert.ToInt32(cmd.ExecuteScalar());
                    // False only when the value read is -1; a failed open also returns false,
                    // earlier.
                    return uId != -1;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>insert操作返回identity列的值</summary>
        public bool ExecuteScalarEx(string sqlStr, out int uId)
        {
            uId = -1;
            if (!IsOpened())
            {
                if (!Open())
                    return false;
            }

            using (SQLiteCommand cmd = m_Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = CommandType.Text;
                    // Works like ExecuteScalar, but runs inside the current transaction if there
                    // is one.
                    cmd.Transaction = m_Trans;
                    uId = Convert.ToInt32(cmd.ExecuteScalar());
                    return uId != -1;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
    }
}
