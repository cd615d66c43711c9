/*
 * Maps a row of the department settings table, keyed by the pair DepartmentID and SettingName, to
 * an object and back. Each load and save path branches on the configured database type: a
 * SqlServer path using SqlHelper and a MySQLDirect path using CoreLab connections, with list
 * queries first converting SqlParameters for MySQL. IsNewRow decides whether Save inserts or
 * updates; it starts true, and FillRow and a successful insert set it false, so a loaded or
 * already-saved object is updated in place. Setters raise per-column change flags, which FillRow,
 * Clear and Save reset. Extra columns named by callers are copied into a case-insensitive
 * custom-field dictionary.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using Microsoft.ApplicationBlocks.Data;

#endregion

namespace BridaNix.Data
{
    /// <summary>
    ///     Summary:     Class for the DepartmentSetting schema object
    /// </summary>
    [Serializable()]
    public class DepartmentSettingEntityBase : EntityBase
    {
        #region Construction/destruction

        /// <summary>
        /// Starts with IsNewRow true and empty strings, so saving a fresh object issues an insert.
        /// </summary>
        public DepartmentSettingEntityBase()
        {
        }

        #endregion

        #region Public properties

        public static string TableName
        {
            get
            {
                // On SQL Server the name is schema-qualified and bracketed; other database types
                // get the prefixed name with no schema or brackets.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return @"[dbo].[" + Constants.DBPrefix + "DepartmentSettings]";
                return Constants.DBPrefix + "DepartmentSettings";
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public const int DBNOKEY = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DepartmentID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SettingName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SettingValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _DepartmentID;

        public int DepartmentID
        {
            [DebuggerStepThrough]
            get { return _DepartmentID; }
            [DebuggerStepThrough]
            set
            {
                // The flag is raised only when the value actually changes, and stays raised until
                // ClearChangedFlags.
                if (value != _DepartmentID)
                    changeFlag_DepartmentID = true;
                _DepartmentID = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _SettingName = string.Empty;

        public string SettingName
        {
            [DebuggerStepThrough]
            get { return _SettingName; }
            [DebuggerStepThrough]
            set
            {
                // Once raised, the flag is not rechecked; assigning the old value back does not
                // lower it.
                if (!changeFlag_SettingName && value != _SettingName)
                    changeFlag_SettingName = true;
                _SettingName = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _SettingValue = string.Empty;

        public string SettingValue
        {
            [DebuggerStepThrough]
            get { return _SettingValue; }
            [DebuggerStepThrough]
            set
            {
                if (!changeFlag_SettingValue && value != _SettingValue)
                    changeFlag_SettingValue = true;
                _SettingValue = value;
            }
        }

        #endregion

        #region Column Names Methods

        /// <summary>
        /// With "ds" this yields "ds.[DepartmentID],ds.[SettingName],ds.[SettingValue]"; with null
        /// or empty the columns have no prefix.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[DepartmentID],{0}[SettingName],{0}[SettingValue]",
                                 (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }

        #endregion

        #region Custom Methods

        public object GetCustomField(string fieldName)
        {
            object rv;
            // TryGetValue leaves rv null when the name is absent, so a missing field returns null
            // rather than throwing.
            htExtras.TryGetValue(fieldName, out rv);
            return rv;
        }

        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Overwrites any existing value under the same name, matched without regard to case.
            htExtras[fieldName] = fieldValue;
        }

        #endregion

        #region Clear Methods

        public void Clear()
        {
            // Assigning through the setters can raise change flags, which the following call
            // resets.
            DepartmentID = 0;
            SettingName = string.Empty;
            SettingValue = string.Empty;
            ClearChangedFlags();
            // Marks the object as new, so the next Save inserts a row instead of updating one.
            IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            changeFlag_DepartmentID = false;
            changeFlag_SettingName = false;
            changeFlag_SettingValue = false;
        }

        #endregion

        #region Data access methods

        protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
        {
            // A null params array adds no parameters.
            if (ps == null)
                return;
            foreach (CoreLab.MySql.MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        protected static void Delete(int DepartmentID_In, string SettingName_In)
        {
            // Removes at most the one row matching both key columns.
            DataLayerShortcut.ExecuteNonQuery(
                "delete from " + TableName + " where DepartmentID=@departmentid and SettingName=@settingname",
                new System.Data.SqlClient.SqlParameter("@departmentid", DepartmentID_In),
                new System.Data.SqlClient.SqlParameter("@settingname", SettingName_In));
        }

        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                // Types other than SqlServer and MySQLDirect write nothing, yet the change flags
                // are still cleared.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();
                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            // An update only rewrites SettingValue, matched by the current DepartmentID and
            // SettingName; changing either key on a loaded object makes the update target the row
            // with the new key.
            if (IsNewRow)
            {
                using (
                    SqlDataReader reader =
                        (SqlDataReader)
                        SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                                                "insert into " + TableName +
                                                " ([DepartmentID], [SettingName], [SettingValue]) values (@DepartmentID, @SettingName, @SettingValue)"
                                                , new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID),
                                                new System.Data.SqlClient.SqlParameter("@SettingName", SettingName),
                                                new System.Data.SqlClient.SqlParameter("@SettingValue", SettingValue)))
                {
                    reader.Read(); // make sure we get an exception if there are any errors
                }
                // Set only after the insert succeeds, so a failed insert leaves the object marked
                // new and a later Save retries the insert.
                IsNewRow = false;
            }
            else
            {
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                                          "update " + TableName +
                                          " set [SettingValue]=@SettingValue where [DepartmentID] = @DepartmentID and [SettingName] = @SettingName"
                                          , new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID),
                                          new System.Data.SqlClient.SqlParameter("@SettingName", SettingName),
                                          new System.Data.SqlClient.SqlParameter("@SettingValue", SettingValue));
            }
        }

        protected void Save_MySQLDirect()
        {
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;

            try
            {
                if (IsNewRow)
                {
                    // Only the insert runs under the shared lock; updates below proceed without
                    // it.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves) // only one thread should be able to save at a given time
                    {
                        conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd =
                            new CoreLab.MySql.MySqlCommand(
                                @"insert into " + TableName +
                                " (DepartmentID, SettingName, SettingValue) values (@DepartmentID, @SettingName, @SettingValue)",
                                conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@DepartmentID", DepartmentID);
                        cmd.Parameters.Add("@SettingName", SettingName);
                        cmd.Parameters.Add("@SettingValue", SettingValue);
                        cmd.ExecuteNonQuery();
                    }
                    IsNewRow = false;
                }
                else
                {
                    conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd =
                        new CoreLab.MySql.MySqlCommand(
                            @"update " + TableName +
                            " set SettingValue=@SettingValue where DepartmentID = @DepartmentID and SettingName = @SettingName",
                            conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@DepartmentID", DepartmentID);
                    cmd.Parameters.Add("@SettingName", SettingName);
                    cmd.Parameters.Add("@SettingValue", SettingValue);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs on success and on exception, so the command and connection are disposed
                // even when the insert or update throws.
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }


        /// <summary>
        /// On a miss this object is left as it was, since Clear and FillRow run only after a row is
        /// read.
        /// </summary>
        private bool Load(int DepartmentID_In, string SettingName_In)
        {
            bool success = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    success = Load_SQL(DepartmentID_In, SettingName_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    success = Load_MySQLDirect(DepartmentID_In, SettingName_In);
            }
            // Flags are cleared even when no row was found.
            ClearChangedFlags();
            return success;
        }

        private bool Load_SQL(int DepartmentID_In, string SettingName_In)
        {
            using (
                SqlDataReader reader =
                    SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                                            "select * from " + TableName +
                                            " where [DepartmentID] = @DepartmentID and [SettingName] = @SettingName"
                                            , new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID_In),
                                            new System.Data.SqlClient.SqlParameter("@SettingName", SettingName_In)))
            {
                // Only the first matching row is used; the key pair should identify at most one.
                if (!reader.Read())
                    return false;

                // Clear resets every field before FillRow so nothing from earlier state survives.
                Clear();
                FillRow(reader);
            }

            return true;
        }

        private bool Load_MySQLDirect(int DepartmentID_In, string SettingName_In)
        {
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;
            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd =
                    new CoreLab.MySql.MySqlCommand(
                        @"select * from " + TableName +
                        @" where DepartmentID = @DepartmentID and SettingName = @SettingName",
                        conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@DepartmentID", DepartmentID_In),
                                new CoreLab.MySql.MySqlParameter("@SettingName", SettingName_In));
                reader = cmd.ExecuteReader();

                // A null reader or an empty result both report not found; the finally block still
                // closes everything.
                if (reader == null || !reader.Read())
                    return false;

                Clear();
                FillRow(reader);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        ///     Gets a DepartmentSettingEntity by ID
        /// </summary>
        public static DepartmentSettingEntity Get(int DepartmentID_In, string SettingName_In)
        {
            // A new DepartmentSettingEntity is loaded in place; null is returned when no row
            // matches the key pair.
            DepartmentSettingEntity obj = new DepartmentSettingEntity();
            if (!obj.Load(DepartmentID_In, SettingName_In))
                obj = null;
            return obj;
        }

        public void FillRow(IDataReader reader)
        {
            // wierd MySQL issue requires conversions and string/numeric comparisons
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                Object o = reader["DepartmentID"];
                if (o == DBNull.Value)
                    DepartmentID = 0;
                else
                    DepartmentID = Convert.ToInt32(o);
                o = reader["SettingName"];
                if (o == DBNull.Value)
                    SettingName = string.Empty;
                else
                    SettingName = o.ToString();
                o = reader["SettingValue"];
                if (o == DBNull.Value)
                    SettingValue = string.Empty;
                else
                    SettingValue = o.ToString();
            }
            else
            {
                // The SQL Server branch casts directly, so a NULL column or unexpected type throws
                // InvalidCastException.
                DepartmentID = (int)reader["DepartmentID"];
                SettingName = (string)reader["SettingName"];
                SettingValue = (string)reader["SettingValue"];
            }
            // A filled object counts as an existing row, so its next Save updates rather than
            // inserts.
            IsNewRow = false;
            ClearChangedFlags();
        }

        public static List<DepartmentSettingEntity> GetListFromQuery(String query,
                                                                     params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<DepartmentSettingEntity> list;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect goes to the SQL Server path; no extra columns
                // are copied.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    list = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return list;
        }

        public static List<DepartmentSettingEntity> GetListFromQuery_SQL(String query, String[] extras,
                                                                         params System.Data.SqlClient.SqlParameter[]
                                                                             parameters)
        {
            List<DepartmentSettingEntity> coll = new List<DepartmentSettingEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
                                                                  CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    DepartmentSettingEntity obj = new DepartmentSettingEntity();
                    obj.FillRow(reader);
                    // Each name in extras must be a column in the query result; its value,
                    // possibly DBNull, is stored in htExtras.
                    foreach (string s in extras)
                        obj.htExtras[s] = reader[s];
                    coll.Add(obj);
                }
                return coll;
            }
        }

        public static List<DepartmentSettingEntity> GetListFromQuery_MySQLDirect(String query, string[] extras,
                                                                                 params
                                                                                     System.Data.SqlClient.SqlParameter
                                                                                     [] parameters)
        {
            List<DepartmentSettingEntity> list = new List<DepartmentSettingEntity>();

            // convert to MySQLDirect
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertResult =
                DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new CoreLab.MySql.MySqlCommand(convertResult.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, convertResult.parameters);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    DepartmentSettingEntity obj = new DepartmentSettingEntity();
                    obj.FillRow(reader);
                    foreach (string s in extras)
                        obj.htExtras[s] = reader[s];
                    list.Add(obj);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return list;
        }

        /// <summary>
        /// Like GetListFromQuery, but copies the named extra columns into each object's custom
        /// fields.
        /// </summary>
        public static List<DepartmentSettingEntity> GetListFromQueryWithCustomFields(String query, string[] extras,
                                                                                     params
                                                                                         System.Data.SqlClient.
                                                                                         SqlParameter[] parameters)
        {
            List<DepartmentSettingEntity> coll;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    coll = GetListFromQuery_MySQLDirect(query, extras, parameters);
                else
                    coll = GetListFromQuery_SQL(query, extras, parameters);
            }
            return coll;
        }

        public static DepartmentSettingEntity GetItemFromQuery(String query,
                                                               params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<DepartmentSettingEntity> list = new List<DepartmentSettingEntity>();
            using (new DataLayerImpersonate())
            {
                // Only SqlServer and MySQLDirect are handled; any other type leaves the list empty
                // and the method returns null.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            if (list.Count == 0)
                return null;
            // Only the first row is returned; further rows are read and discarded.
            return list[0];
        }

        public static List<DepartmentSettingEntity> GetAll()
        {
            return GetAll(null);
        }

        public static List<DepartmentSettingEntity> GetAll(string orderby)
        {
            string o = "";
            // A null or empty orderby leaves the rows in whatever order the database returns.
            if (!string.IsNullOrEmpty(orderby))
                o = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + o);
        }

        public static List<DepartmentSettingEntity> GetListByPage(int pageindex, int pagesize, string select, string from,
                                                                  string orderby, string where, out int totalItems,
                                                                  params System.Data.SqlClient.SqlParameter[] parms)
        {
            // pageindex is zero-based: page 2 with size 10 skips 20 rows and takes 10.
            return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<DepartmentSettingEntity> GetListByRange(int skip, int take, String select, String from,
                                                                   string orderby, string where, out int totalItems,
                                                                   params System.Data.SqlClient.SqlParameter[] parms)
        {
            totalItems = 0;
            // An order is required because range selection depends on a stable ordering.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");
            List<System.Data.SqlClient.SqlParameter> paramList =
                new List<System.Data.SqlClient.SqlParameter>(parms);
            StringBuilder rangesql = new StringBuilder();
            rangesql.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                rangesql.AppendFormat("where {0} ", where);
            // The base select is handed to DataLayerShortcut to produce a database-side ranged
            // query; an empty result selects the in-memory fallback below.
            string q = DataLayerShortcut.ConvertToRangedQuery(rangesql.ToString(), orderby, skip, take);

            if (!string.IsNullOrEmpty(q))
            {
                rangesql.Length = 0;
                // The count uses the same from and where as the range query, so totalItems is the
                // unpaged total.
                rangesql.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    rangesql.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(rangesql.ToString(), paramList.ToArray());
                return GetListFromQuery(q, paramList.ToArray());
            }
            else
            {
                rangesql.Length = 0;
                rangesql.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    rangesql.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    rangesql.AppendFormat("order by {0} ", orderby);
                // Fallback: every matching row is loaded in order and the range is cut out in
                // memory.
                List<DepartmentSettingEntity> all =
                    new List<DepartmentSettingEntity>(GetListFromQuery(rangesql.ToString(), paramList.ToArray()));
                int start = skip;
                // When skip is at or past the end, an empty list is returned and totalItems stays
                // 0.
                if (start >= all.Count)
                    return new List<DepartmentSettingEntity>();
                int count;
                // With 25 rows, skip 20 and take 10 gives count = min(10, 5) = 5, so the last five
                // rows are returned and totalItems becomes 25.
                count = Math.Min(take, all.Count - start);
                List<DepartmentSettingEntity> rv = new List<DepartmentSettingEntity>();
                rv.AddRange(all.GetRange(start, count));
                totalItems = all.Count;
                return rv;
            }
        }

        public static List<DepartmentSettingEntity> GetByDepartmentID(int DepartmentID_In)
        {
            // Returns every setting of the department in database order, or an empty list if it
            // has none.
            return
                GetListFromQuery(
                    "select * from " + TableName + " where DepartmentID = @id",
                    new System.Data.SqlClient.SqlParameter("@id", DepartmentID_In));
        }

        public static List<DepartmentSettingEntity> GetByDepartmentID(int DepartmentID_In, string orderBy)
        {
            // orderBy is inserted into the SQL text as given rather than bound as a parameter, so
            // it must be a valid order-by expression.
            return
                GetListFromQuery(
                    "select * from " + TableName + " where DepartmentID = @id order by " + orderBy,
                    new System.Data.SqlClient.SqlParameter("@id", DepartmentID_In));
        }

        #endregion
    }
}
