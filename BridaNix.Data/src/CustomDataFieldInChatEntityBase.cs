#region Using statements...
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
#endregion

namespace BridaNix.Data
{
    /// <summary>
    /// This is the EntityBase object for the CustomDataFieldInChats table.  
    /// </summary>
    [Serializable()]
    public class CustomDataFieldInChatEntityBase : EntityBase
    {
        /// <summary>
        /// Key value 0 stands for "no key"; Clear resets both key fields to it.
        /// </summary>
        public const int DBNOKEY = 0;

        /// <summary>
        /// Gets the name of the database table that the class maps to.
        /// </summary>
        public static string TableName
        {
            // SQL Server gets a schema-qualified, bracketed name, while MySQL gets the bare
            // prefixed name, so the value can be pasted straight into queries for the current
            // provider.
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsInChats]";
                else
                    return Constants.DBPrefix + "CustomDataFieldsInChats";
            }
        }

        #region Private Variables
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ChatID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CustomFieldID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _DataContent = string.Empty;
        #endregion

        #region Changed Flags
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomFieldID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DataContent;
        #endregion
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Boolean IsNewRow = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #region Properties

        public int ChatID
        {
            [DebuggerStepThrough]
            get { return _ChatID; }
            [DebuggerStepThrough]
            set
            {
                // The flag is set only when the value really changes, so assigning the same ID
                // again does not mark the row dirty.
                if (value != _ChatID)
                {
                    changeFlag_ChatID = true;
                }
                _ChatID = value;
            }
        }
        
        public int CustomFieldID
        {
            [DebuggerStepThrough]
            get { return _CustomFieldID; }
            [DebuggerStepThrough]
            set
            {
                if (value != _CustomFieldID)
                {
                    changeFlag_CustomFieldID = true;
                }
                _CustomFieldID = value;
            }
        }
        
        public string DataContent
        {
            [DebuggerStepThrough]
            get { return _DataContent; }
            [DebuggerStepThrough]
            set
            {
                // Once set, the flag stays set until ClearChangedFlags runs, even if the value is
                // later put back to the original text.
                if (!changeFlag_DataContent)
                {
                    if (value != _DataContent)
                    {
                        changeFlag_DataContent = true;
                    }
                }
                _DataContent = value;
            }
        }
        
        #endregion

        #region Static Methods

        public static string GetColumnNames(string tableNameToUse)
        {
            // Each column is prefixed with "table." only when a table name is given. For example,
            // "c" yields c.[ChatID],c.[CustomFieldID],c.[DataContent]; null or empty yields the
            // bare bracketed names.
            return string.Concat(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".",
                @"[ChatID]" +   
                "," + (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") + 
                 @"[CustomFieldID]" +   
                "," + (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") + 
                 @"[DataContent]" + (string.IsNullOrEmpty(tableNameToUse) ? "" : ""));
        }

        #endregion

        #region Extra Fields
        /// <summary>
        /// Gets an extra field that was returned by the sql query. This is only used for custom query results.
        /// </summary>
        /// <param name="fieldName">Name of the field to get, this should be as it was returned in the sql query.</param>
        /// <returns>Returns the value from the record as an object.</returns>
        public object GetCustomField(string fieldName)
        {
            object val;
            // A field name that was never added returns null rather than throwing. Lookups ignore
            // case because of the dictionary's comparer.
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }

        /// <summary>
        /// Adds a custom field that can be accessed later via the GetCustomField method.
        /// </summary>
        /// <param name="fieldName">Name of the custom field to be added</param>
        /// <param name="fieldValue">Value of the custom field to be added</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Adding a field with an existing name (ignoring case) overwrites the earlier value.
            htExtras[fieldName] = fieldValue;
        }
        #endregion        

        #region Clear Method
        /// <summary>
        /// Sets all the fields to default values and resets the changed flags  (this does not delete data).  Generally, don't expect to use this method.
        /// </summary>
        public void Clear()
        {
            ChatID = 0;
            CustomFieldID = 0;
            DataContent = string.Empty;
            // The property setters above raise the change flags, so the flags must be cleared
            // after them, or a cleared entity would look dirty.
            ClearChangedFlags();
            // After Clear, the next Save inserts a new row instead of updating one.
            IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            changeFlag_ChatID = false;
            changeFlag_CustomFieldID = false;
            changeFlag_DataContent = false;
        }
        #endregion

        #region Helper Methods for MySQLDirect
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null params array adds nothing. A null element inside it is still passed to
            // Parameters.Add.
            if (ps == null) return;
            foreach (MySqlParameter x in ps)
                cmd.Parameters.Add(x);
        }

        #endregion

        #region Delete Method
        protected static void Delete(int ChatID_In, int CustomFieldID_In)
        {
            // Removes the single row matching the composite key (ChatID, CustomFieldID).
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ChatID=@chatid and CustomFieldID=@customfieldid", new SqlParameter("@chatid", ChatID_In), new SqlParameter("@customfieldid", CustomFieldID_In));
        }
        #endregion

        #region Save Method
        /// <summary>
        /// Attempts to save the object.  If IsNewRow is true, inserts a new record otherwise attempts to update, depending on what has changed.
        /// </summary>
        public virtual void Save()
        {
            // Dispatches on the configured provider. For any other provider type nothing is
            // written, but the change flags are still cleared.
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                // Clearing after either branch means a later Save with no edits still rewrites
                // DataContent, since the update path does not check the flags.
                ClearChangedFlags();
            }
        }
        protected void Save_SQL()
        {
            // The insert relies on IsNewRow. A second insert with the same key is left to the
            // database to accept or reject.
            if (IsNewRow)
            {
                SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
                    CommandType.Text, "insert into " + TableName + @" ([ChatID], [CustomFieldID], [DataContent])" +
                    " values (@ChatID, @CustomFieldID, @DataContent)",
                    new SqlParameter("@ChatID", ChatID),
                    new SqlParameter("@CustomFieldID", CustomFieldID),
                    new SqlParameter("@DataContent", DataContent)
                    );
                // The reader is read once and disposed so that the command completes and the
                // connection from ExecuteReader is released.
                using(rdr)
                    rdr.Read();

                // Later saves of this object become updates keyed on ChatID and CustomFieldID.
                IsNewRow = false;
            }
            else
            {
                // The update sets only DataContent. Changing ChatID or CustomFieldID on a loaded
                // entity retargets the WHERE clause to a different row instead of renaming the
                // keys.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                    "update " + TableName + @" set [DataContent]=@DataContent where " +
                    "[ChatID] = @ChatID and [CustomFieldID] = @CustomFieldID",
                    new SqlParameter("@ChatID", ChatID),
                    new SqlParameter("@CustomFieldID", CustomFieldID),
                    new SqlParameter("@DataContent", DataContent));
            }
        }
        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // MySQL inserts are serialized across the process through the shared lock.
                    // Updates below run without it.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand(@"insert into " + TableName + @" (ChatID, CustomFieldID, DataContent)" +
                            " values (@ChatID, @CustomFieldID, @DataContent)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@ChatID", ChatID);
                        cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                        cmd.Parameters.Add("@DataContent", DataContent);
                        cmd.ExecuteNonQuery();
                    }
                    // This is set only after ExecuteNonQuery returns, so a failed insert leaves
                    // the entity marked new for a retry.
                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName + @" set DataContent=@DataContent where " +
                        "ChatID = @ChatID and CustomFieldID = @CustomFieldID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@ChatID", ChatID);
                    cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                    cmd.Parameters.Add("@DataContent", DataContent);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // The command and connection are disposed whether the statement succeeded or
                // threw.
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

        }
        #endregion

        #region Load Method

        /// <summary>
        /// Returns false when no row matches, and the entity's fields are then left unchanged. The
        /// flags are cleared either way.
        /// </summary>
        private Boolean Load(int ChatID_In, int CustomFieldID_In)
        {
            Boolean ReturnBool = false;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    ReturnBool = Load_SQL(ChatID_In, CustomFieldID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ReturnBool = Load_MySQLDirect(ChatID_In, CustomFieldID_In);
                }
            }

            ClearChangedFlags();
            return ReturnBool;

        }
        private Boolean Load_SQL(int ChatID_In, int CustomFieldID_In)
        {
            SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
                CommandType.Text, "select * from " + TableName + " where [ChatID] = @ChatID and [CustomFieldID] = @CustomFieldID",
                new SqlParameter("@ChatID", ChatID_In),
                new SqlParameter("@CustomFieldID", CustomFieldID_In)
                );

            using(rdr) {
            // No matching row: return false before Clear, so the current field values survive.
            if (!rdr.Read())
                return false;

            // Clear resets the extras-independent fields and flags before FillRow overwrites them
            // from the row.
            Clear();
            FillRow(rdr);
            }

            return true;
        }
        private Boolean Load_MySQLDirect(int ChatID_In, int CustomFieldID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(@"select * from " + TableName + @" where ChatID = @ChatID and CustomFieldID = @CustomFieldID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd,
                    new MySqlParameter("@ChatID", ChatID_In),
                    new MySqlParameter("@CustomFieldID", CustomFieldID_In)
                    );
                rdr = cmd.ExecuteReader();
                // A null reader is treated the same as an empty result.
                if (rdr == null || !rdr.Read())
                    return false;

                Clear();
                FillRow(rdr);
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return true;
        }

        #endregion

        #region GetByPrimaryKey Methods

        /// <summary>
        /// Returns null instead of an empty entity when the composite key has no row.
        /// </summary>
        public static CustomDataFieldInChatEntity Get(int ChatID_In, int CustomFieldID_In)
        {
            CustomDataFieldInChatEntity Item = new CustomDataFieldInChatEntity();
            if (!Item.Load(ChatID_In, CustomFieldID_In))
                Item = null;
            return Item;
        }
        #endregion
        #region FillRow methods
        public void FillRow(IDataReader reader)
        {
            // The MySQL path converts each value and maps DBNull to 0 or an empty string. The SQL
            // Server path uses direct casts, which throw on DBNull or on a column type other than
            // int or string.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val;

                val = reader["ChatID"];
                if (val == DBNull.Value)
                    ChatID = 0;
                else
                    ChatID = Convert.ToInt32(val);

                val = reader["CustomFieldID"];
                if (val == DBNull.Value)
                    CustomFieldID = 0;
                else
                    CustomFieldID = Convert.ToInt32(val);



                val = reader["DataContent"];
                if (val == DBNull.Value)
                    DataContent = string.Empty;
                else
                    DataContent = val.ToString();

            }
            else
            {


                ChatID = (Int32)reader["ChatID"];

                CustomFieldID = (Int32)reader["CustomFieldID"];

                DataContent = (String)reader["DataContent"];

            }
            // A filled entity counts as existing, so Save will update it instead of inserting it.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion

        #region GetByQuery Methods (list)


        /// <summary>
        /// This method uses the full query you supply.  It is expected that the full set of fields are returned in exactly the right naming and order.  
        /// This query uses little to no validation, so be sure to avoid possible sql injection by specifying your own parameters.
        /// </summary>
        /// <param name="query">The full query</param>
        /// <param name="parameters">Beware that if you use non-sqlparameters in the query, this may cause problems.  Specify parameters instead.</param>
        /// <returns></returns>
        public static List<CustomDataFieldInChatEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInChatEntity> _entities;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    // Passing no extra column names means only the three mapped columns are read
                    // from each row.
                    _entities = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                }
                else
                {
                    _entities = GetListFromQuery_SQL(query, new string[] { }, parameters);
                }
            }

            return _entities;
        }
        public static List<CustomDataFieldInChatEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInChatEntity> _entities = new List<CustomDataFieldInChatEntity>();
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
                query, parameters))
            {
                while (rdr.Read())
                {
                    CustomDataFieldInChatEntity item = new CustomDataFieldInChatEntity();
                    item.FillRow(rdr);
                    // Each extra column is copied as its raw object, so DBNull stays DBNull. A
                    // missing column name throws from the reader.
                    foreach (string extra in extras)
                        item.htExtras[extra] = rdr[extra];
                    _entities.Add(item);
                }
            }
            return _entities;
        }
        public static List<CustomDataFieldInChatEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInChatEntity> _entities = new List<CustomDataFieldInChatEntity>();
            // The SqlParameter set is rewritten into MySQL form, and the query text is converted
            // along with it, before execution.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convQuery = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(convQuery.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, convQuery.parameters);
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    CustomDataFieldInChatEntity item = new CustomDataFieldInChatEntity();
                    item.FillRow(rdr);
                    foreach (string extra in extras)
                        item.htExtras[extra] = rdr[extra];
                    _entities.Add(item);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return _entities;
        }
        public static List<CustomDataFieldInChatEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInChatEntity> _entities;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        _entities = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        _entities = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return _entities;
        }
        #endregion

        #region GetByQuery Methods (single item)

        /// <summary>
        /// This method uses the full query you supply.  It is expected that the full set of fields are returned in exactly the right naming and order.  
        /// If more than one item is returned by the query, only the first item is returned.
        /// This query uses little to no validation, so be sure to avoid possible sql injection by specifying your own parameters.        
        /// </summary>
        /// <param name="query">The full query</param>
        /// <param name="parameters">Beware that if you use non-sqlparameters in the query, this may cause problems.  Specify parameters instead.</param>
        /// <returns></returns>
        public static CustomDataFieldInChatEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // This starts as an empty list, so a provider type matching neither case returns null
            // rather than throwing.
            List<CustomDataFieldInChatEntity> _entities = new List<CustomDataFieldInChatEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        _entities = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        _entities = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            // The whole result set is materialized; only the first row is kept.
            if (_entities.Count == 0)
                return null;
            return _entities[0];
        }

        #endregion
        #region GetAll / Paged / Range methods
        /// <summary>
        /// This retrieves all records in the table (by a select * query)
        /// </summary>
        /// <returns>A filled list of all items</returns>
        public static List<CustomDataFieldInChatEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// This retrieves all records in the table (by a select * query)
        /// </summary>
        /// <returns>A filled list of all items</returns>
        public static List<CustomDataFieldInChatEntity> GetAll(string orderby)
        {
            string orderClause = "";
            if (!string.IsNullOrEmpty(orderby))
                    orderClause = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + orderClause);
        }

        /// <summary>
        /// This retrieves all records given a paging scheme
        /// </summary>
        /// <param name="pageindex">The current page (zero based)</param>
        /// <param name="pagesize">The number of items per page to retrieve</param>
        /// <param name="select">The select query, which should not include a 'top' constraint</param>
        /// <param name="from">The from query, including inner join statements as needed</param>
        /// <param name="orderby">Required for paging, this is the order by statement without the "order by"</param>
        /// <param name="where">Any where clause to be appended, without the "where"</param>
        /// <param name="totalItems">An output integer with the total items available in the database</param>
        /// <param name="parms">Sql parameters to be used in the where clause</param>
        /// <returns>A filled list of items</returns>
        public static List<CustomDataFieldInChatEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex is zero-based. For example, page 2 with size 25 skips 50 rows and takes
            // 25.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// This retrieves all records given a ranged scheme
        /// </summary>
        /// <param name="skip">The number of records to skip, zero based</param>
        /// <param name="take">The number of records to take</param>
        /// <param name="select">The select query, which should not include a 'top' constraint</param>
        /// <param name="from">The from query, including inner join statements as needed</param>
        /// <param name="orderby">Required for paging, this is the order by statement without the "order by"</param>
        /// <param name="where">Any where clause to be appended, without the "where"</param>
        /// <param name="totalItems">An output integer with the total items available in the database</param>
        /// <param name="parms">Sql parameters to be used in the where clause</param>
        /// <returns>A filled list of items</returns>
        public static List<CustomDataFieldInChatEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Ranged queries need a stable order, so an empty orderby is rejected before any SQL
            // runs.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // The parameters are copied once so the same set can be passed to both the count query
            // and the row query.
            List<SqlParameter> sqlParms = new List<SqlParameter>(parms);

            StringBuilder baseQuery = new StringBuilder();

            baseQuery.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                baseQuery.AppendFormat("where {0} " ,where);

            // An empty result from the conversion means the provider cannot page in SQL, so the
            // fallback below pages in memory.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(baseQuery.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                baseQuery.Length = 0;       //reuse the existing base query with count(*) rather than re-create another for totalItems
                baseQuery.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    baseQuery.AppendFormat("where {0} ", where);
                // The count uses the same FROM and WHERE clause and parameters as the ranged
                // query, so totalItems matches the filtered set.
                totalItems = DataLayerShortcut.ExecuteScalar(baseQuery.ToString(), sqlParms.ToArray());

                return GetListFromQuery(rangedQuery, sqlParms.ToArray());
            }

            // Fallback path: every matching row is loaded and the requested slice is cut out
            // locally.
            baseQuery.Length = 0;
            baseQuery.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                baseQuery.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                baseQuery.AppendFormat("order by {0} ", orderby);

            List<CustomDataFieldInChatEntity> entities = new List<CustomDataFieldInChatEntity>(GetListFromQuery(baseQuery.ToString(), sqlParms.ToArray()));
            int skipIndex = skip;
            // When skip is at or past the end, an empty list is returned and totalItems stays 0,
            // not the real count.
            if (skipIndex >= entities.Count)
                return new List<CustomDataFieldInChatEntity>();
            // This clips take to the rows that remain. For example, 30 rows with skip 25 and take
            // 10 gives length 5.
            int length = Math.Min(take, entities.Count - skipIndex);
            List<CustomDataFieldInChatEntity> retItems = new List<CustomDataFieldInChatEntity>();
            retItems.AddRange(entities.GetRange(skipIndex, length));
            totalItems = entities.Count;
            return retItems;
        }
        #endregion

        #region GetByFK Methods
        public static List<CustomDataFieldInChatEntity> GetByChatID(int ChatID_In)
        {
            return GetListFromQuery("select * from " + TableName + @" where ChatID = @id",
                new SqlParameter("@id", ChatID_In));
        }

        public static List<CustomDataFieldInChatEntity> GetByChatID(int ChatID_In, string orderBy)
        {
            // orderBy is concatenated into the SQL unquoted and must be a valid ORDER BY
            // expression.
            return GetListFromQuery("select * from " + TableName + @" where ChatID = @id order by " + orderBy,
                new SqlParameter("@id", ChatID_In));
        }

        public static List<CustomDataFieldInChatEntity> GetByCustomFieldID(int CustomFieldID_In)
        {
            return GetListFromQuery("select * from " + TableName + @" where CustomFieldID = @id",
                new SqlParameter("@id", CustomFieldID_In));
        }

        public static List<CustomDataFieldInChatEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + @" where CustomFieldID = @id order by " + orderBy,
                new SqlParameter("@id", CustomFieldID_In));
        }

        #endregion
    }
}
