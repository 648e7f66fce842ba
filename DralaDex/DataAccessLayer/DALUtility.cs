using MainSolution;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace DataAccessLayer
{
    /// <summary>
    /// Access to OCTA's SQLite databases: every method gets the database file path; the connection
    /// to each file is opened on first use and closed by Dispose, so one using block shares it.
    /// </summary>
    public class DALUtility : IDisposable
    {
        #region TYPES
        /// <summary>
        /// Type of the scalar returned by GetScalarFromDbSQLite.
        /// </summary>
        public enum eTipoParam
        {
            Integer = 0,
            INTEGER = Integer,
            String_ = 1,
            STRING = String_,
        }
        #endregion

        #region CONNECTIONS
        // open connections by file path
        private readonly Dictionary<string, SQLiteConnection> _connections = new Dictionary<string, SQLiteConnection>();

        /// <summary>
        /// Opens the connection to the file once.
        /// FailIfMissing: a missing file is an error, not a new empty database.
        /// </summary>
        private SQLiteConnection GetConnection(string path)
        {
            SQLiteConnection conn;
            if (!_connections.TryGetValue(path, out conn))
            {
                conn = new SQLiteConnection("Data Source=" + path + ";FailIfMissing=True");
                conn.Open();
                _connections.Add(path, conn);
            }
            return conn;
        }

        public void Dispose()
        {
            foreach (SQLiteConnection conn in _connections.Values)
            {
                conn.Dispose();
            }
            _connections.Clear();
        }
        #endregion

        #region READ
        /// <summary>
        /// First column of the first row; null when no row or NULL.
        /// </summary>
        public object GetScalarFromDbSQLite(string path, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, GetConnection(path)))
            {
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// As above, converted to the type asked for (Integer: long, String_: string). With a
        /// connection the query runs on it (inside the transaction, if given) and the connection
        /// stays open; without one it runs on this object's connection to path.
        /// </summary>
        public object GetScalarFromDbSQLite(string path, string sql, eTipoParam tipo, SQLiteTransaction transaction = null, SQLiteConnection connection = null)
        {
            object value;
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection ?? GetConnection(path), transaction))
            {
                value = cmd.ExecuteScalar();
            }
            if (value == null || value == DBNull.Value)
                return null;
            if (tipo == eTipoParam.Integer)
                return Convert.ToInt64(value);
            return Convert.ToString(value);
        }

        /// <summary>
        /// Runs sql and returns its rows; a statement without rows (UPDATE) is executed as well.
        /// </summary>
        public DataTable GetTbl_From_StringSQLite(string path, string sql)
        {
            DataTable dt = new DataTable();
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(sql, GetConnection(path)))
            {
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Loads the rows into GlobalVar.DSocta as table 'name', replacing a table of that name.
        /// </summary>
        public void SetDataTable(string name, string path, string sql)
        {
            DataTable dt = GetTbl_From_StringSQLite(path, sql);
            dt.TableName = name;
            if (GlobalVar.DSocta.Tables.Contains(name))
                GlobalVar.DSocta.Tables.Remove(name);
            GlobalVar.DSocta.Tables.Add(dt);
        }

        /// <summary>
        /// Values for a ComboBox: columns ID and value (GlobalVar.SetMembersCombo) from the first and
        /// second column of the query; with addBlank a first row (ID -1, blankText).
        /// </summary>
        public DataTable GetValuesForComboSQLite(string path, string sql, bool addBlank, string blankText)
        {
            DataTable src = GetTbl_From_StringSQLite(path, sql);
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(long));
            dt.Columns.Add("value", typeof(string));
            if (addBlank)
                dt.Rows.Add(-1L, blankText);
            foreach (DataRow row in src.Rows)
            {
                dt.Rows.Add(Convert.ToInt64(row[0]), Convert.ToString(row[1]));
            }
            return dt;
        }
        #endregion

        #region WRITE
        /// <summary>
        /// Runs INSERT/UPDATE/DELETE. Returns the rowid of the last INSERT on this connection
        /// (the new id; 0 when nothing was inserted yet), -1 when the statement fails.
        /// </summary>
        public long SaveDataToDbSQLite(string path, string sql)
        {
            try
            {
                SQLiteConnection conn = GetConnection(path);
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
                return conn.LastInsertRowId;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// As SaveDataToDbSQLite, with the image bound to the parameter @img (NULL when missing).
        /// </summary>
        public long SaveImageDataSQLite(string path, string sql, byte[] image)
        {
            try
            {
                SQLiteConnection conn = GetConnection(path);
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.Add("@img", DbType.Binary).Value = (object)image ?? DBNull.Value;
                    cmd.ExecuteNonQuery();
                }
                return conn.LastInsertRowId;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion
    }
}
