using MainSolution;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace DataAccessLayer
{
    /// <summary>
    /// Accesso ai database SQLite di OCTA (progetto e dbSettings.db).
    /// Access to OCTA's SQLite databases: every method gets the database file path; the connection
    /// to each file is opened on first use and closed by Dispose, so one using block shares it.
    /// </summary>
    public class DALUtility : IDisposable
    {
        #region TIPI
        /// <summary>
        /// tipo del valore restituito da GetScalarFromDbSQLite / type of the scalar returned
        /// </summary>
        public enum eTipoParam
        {
            Integer = 0,
            INTEGER = Integer,
            String_ = 1,
            STRING = String_,
        }
        #endregion

        #region CONNESSIONI
        // connessioni aperte da questo oggetto, per percorso del file / open connections by file path
        private readonly Dictionary<string, SQLiteConnection> _connections = new Dictionary<string, SQLiteConnection>();

        /// <summary>
        /// Apre (una volta) la connessione al file / opens the connection to the file once.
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

        #region LETTURA
        /// <summary>
        /// Primo valore della prima riga / first column of the first row; null when no row or NULL.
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
        /// Come sopra, convertito nel tipo richiesto (Integer: long, String_: string). With a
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
        /// Esegue la query e restituisce la tabella dei risultati (vuota per UPDATE/DELETE).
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
        /// Carica la tabella nel DataSet comune GlobalVar.DSocta con il nome dato (sostituisce
        /// quella con lo stesso nome). Loads the rows into GlobalVar.DSocta as table 'name'.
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
        /// Valori per una ComboBox: colonne ID e value (GlobalVar.SetMembersCombo) dalla prima e
        /// dalla seconda colonna della query; con addBlank una prima riga (ID -1, blankText).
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

        #region SCRITTURA
        /// <summary>
        /// Esegue INSERT/UPDATE/DELETE. Returns the rowid of the last INSERT on this connection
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
        /// Come SaveDataToDbSQLite, con l'immagine legata al parametro @img (NULL se manca).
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
