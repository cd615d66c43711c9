using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using CoreLab.MySql;

namespace BridaNix.Data
{
    /// <summary>
    /// Class representing the SQL Table SearchTokensInChats
    /// </summary>
    [Serializable]
    public class SearchTokenInChatEntityBase : EntityBase
    {
        /// <summary>
        /// Bracketed and schema-qualified on SQL Server, plain prefixed name on MySQL, since MySQL
        /// does not accept square-bracket identifiers.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "SearchTokensInChats]";
                else
                    return Constants.DBPrefix + "SearchTokensInChats";
            }
        }

        /// <summary>
        /// Key value written into the entity when a MySQL key column comes back as DBNull.
        /// </summary>
        public const int DBNOKEY = 0;

        #region Private Members
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _SearchTokenID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_SearchTokenID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _SearchFieldID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_SearchFieldID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _ChatID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _TokenCount;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_TokenCount;

        #endregion

        #region Public Properties
        public int SearchTokenID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _SearchTokenID; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The change flag is raised only when the value differs, and it stays raised until
                // ClearChangedFlags runs, even if the old value is set back later.
                if (value != _SearchTokenID)
                {
                    changeFlag_SearchTokenID = true;
                }
                _SearchTokenID = value;
            }
        }
        public int SearchFieldID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _SearchFieldID; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (value != _SearchFieldID)
                {
                    changeFlag_SearchFieldID = true;
                }
                _SearchFieldID = value;
            }
        }
        public int ChatID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _ChatID; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (value != _ChatID)
                {
                    changeFlag_ChatID = true;
                }
                _ChatID = value;
            }
        }
        public int TokenCount
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _TokenCount; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (value != _TokenCount)
                {
                    changeFlag_TokenCount = true;
                }
                _TokenCount = value;
            }
        }

        /// <summary>
        /// Static helper function to get the column names for queries
        /// </summary>
        /// <param name="tableNameToUse">Table name to append to the front of the columns. If blank, no table will be appended</param>
        /// <returns>Column names suitable for use in a select query</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // Brackets are SQL Server quoting, so this list suits SQL Server queries only. With
            // "t" the result begins "t.[SearchTokenID],t.[SearchFieldID]"; with null or empty
            // there is no prefix.
            return string.Format("{0}[SearchTokenID],{0}[SearchFieldID],{0}[ChatID],{0}[TokenCount]",(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }

        /// <summary>
        /// If extra data was set in the Entity, used to retrieve the value
        /// </summary>
        /// <param name="fieldName">Name of the field to get the value for</param>
        /// <returns>Value of the field, or null if it does not exist in the extras</returns>
        public object GetCustomField(string fieldName)
        {
            object o;
            // A missing field leaves o as null, so null is returned rather than an exception being
            // thrown.
            htExtras.TryGetValue(fieldName, out o);
            return o;
        }
        /// <summary>
        /// If extra data was set in the Entity, used to add a value
        /// </summary>
        /// <param name="fieldName">Name of the field to add</param>
        /// <param name="fieldValue">Value to add</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reset this entity to blank
        /// </summary>
        public void Clear()
        {
		    SearchTokenID = 0;
		    SearchFieldID = 0;
		    ChatID = 0;
		    TokenCount = 0;
            // The property setters above raise change flags, so the flags are cleared afterwards
            // to leave a blank entity with nothing marked as changed.
            ClearChangedFlags();
            IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            changeFlag_SearchTokenID = false;
		    changeFlag_SearchFieldID = false;
		    changeFlag_ChatID = false;
		    changeFlag_TokenCount = false;
        }


		#region Helper Methods
        /// <summary>
        /// Helper method to fill MySQL parameters and set them up against a MySqlCommand
        /// Helpful for converting SQL queries back and forth
        /// </summary>
        /// <param name="cmd">MySqlCommand instance to fill parameters with</param>
        /// <param name="ps">Array of MySqlParameters to add</param>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null params array is skipped, leaving the command with no parameters.
            if (ps == null) return;
            foreach (MySqlParameter param in ps)
                cmd.Parameters.Add(param);
        }
        #endregion
        #endregion

		#region Database Methods

        #region Delete
        /// <summary>
        /// Delete a row from the database from the key
        /// </summary>
        protected static void Delete(int SearchTokenID_In , int SearchFieldID_In , int ChatID_In)
    {
        // All three key columns are needed because together they identify one row; matching on
        // fewer columns would delete a whole group.
        DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SearchTokenID=@searchtokenid and SearchFieldID=@searchfieldid and ChatID=@chatid",
            new SqlParameter("@searchtokenid", SearchTokenID_In),
            new SqlParameter("@searchfieldid", SearchFieldID_In),
            new SqlParameter("@chatid", ChatID_In));
    }
        #endregion

        #region Save
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {

                // Any other database type saves nothing, yet the change flags are still cleared
                // below.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();

                ClearChangedFlags();
            }
        }
        protected void Save_SQL()
        {
            string sql1;
            if (IsNewRow)
            {
                // All four columns are supplied by the caller, so a row with the same three key
                // values must not already exist.
                sql1 = "insert into " + TableName + " ([SearchTokenID], [SearchFieldID], [ChatID], [TokenCount]) values (@SearchTokenID, @SearchFieldID, @ChatID, @TokenCount)";

                using (SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sql1,
                    new SqlParameter("@SearchTokenID", SearchTokenID),
                    new SqlParameter("@SearchFieldID", SearchFieldID),
                    new SqlParameter("@ChatID", ChatID),
                    new SqlParameter("@TokenCount", TokenCount)))
                {
                    // Reading forces the insert to run before the reader is disposed; no result
                    // row is expected.
                    dr.Read();
                }
                // Set only after the insert returns, so a failed insert leaves the entity new and
                // a later Save tries the insert again.
                IsNewRow = false;
            }
            else
            {
                // Only TokenCount is written; the three IDs act as the key, so changing them on a
                // loaded entity points the update at a different row, or at none.
                sql1 = "update " + TableName + " set [TokenCount]=@TokenCount where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [ChatID] = @ChatID";

                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sql1,
                    new SqlParameter("@SearchTokenID", SearchTokenID),
                    new SqlParameter("@SearchFieldID", SearchFieldID),
                    new SqlParameter("@ChatID", ChatID),
                    new SqlParameter("@TokenCount", TokenCount));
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

                    string sql1;

                    // Inserts are serialized through a lock shared by the whole process; updates
                    // below run without it.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();

                        sql1 = "insert into " + TableName + " (SearchTokenID, SearchFieldID, ChatID, TokenCount) values (@SearchTokenID, @SearchFieldID, @ChatID, @TokenCount)";
                        cmd = new MySqlCommand(sql1, conn);
                        cmd.CommandType = CommandType.Text; 
                        cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
                        cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                        cmd.Parameters.Add("@ChatID", ChatID);
                        cmd.Parameters.Add("@TokenCount", TokenCount);
                        cmd.ExecuteNonQuery();
                    }
                                        
                    IsNewRow = false;
                }
                else
                {
                    string sql1;

                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();

                    sql1 = "update " + TableName + " set TokenCount=@TokenCount where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and ChatID = @ChatID";

                    cmd = new MySqlCommand(sql1, conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
                    cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                    cmd.Parameters.Add("@ChatID", ChatID);
                    cmd.Parameters.Add("@TokenCount", TokenCount);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        #endregion

        #region Load
        private bool Load(int SearchTokenID_In, int SearchFieldID_In, int ChatID_In)
        {
            bool ret = false;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    ret = Load_SQL(SearchTokenID_In, SearchFieldID_In, ChatID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    ret = Load_MySQLDirect(SearchTokenID_In, SearchFieldID_In, ChatID_In);
            }

            // Runs even when no row was found, and after FillRow, which has already cleared the
            // flags.
            ClearChangedFlags();
            return ret;
        }
        private bool Load_SQL(int SearchTokenID_In , int SearchFieldID_In , int ChatID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [ChatID] = @ChatID",
                new SqlParameter("@SearchTokenID", SearchTokenID_In),
                new SqlParameter("@SearchFieldID", SearchFieldID_In),
                new SqlParameter("@ChatID", ChatID_In))) 
            {
                // The entity is cleared only when a row exists, so a failed lookup leaves the
                // earlier values untouched.
                if (reader.Read())
                {
                    Clear();
                    FillRow(reader);
                }
                else
                    return false;
            }
            return true;
        }

        private bool Load_MySQLDirect(int SearchTokenID_In, int SearchFieldID_In, int ChatID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand("select * from " + TableName + " where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and ChatID = @ChatID", conn);
                cmd.CommandType = CommandType.Text; 
                FillMySQLParams(cmd,
                    new MySqlParameter("@SearchTokenID", SearchTokenID_In),
                    new MySqlParameter("@SearchFieldID", SearchFieldID_In),
                    new MySqlParameter("@ChatID", ChatID_In));

                reader = cmd.ExecuteReader();
                // A missing row returns false, and the finally block still releases the reader,
                // command and connection.
                if (reader != null && reader.Read())
                {
                    Clear();
                    FillRow(reader);
                }
                else
                    return false;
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
        /// Static constructor to generate a strongly typed object
        /// </summary>
        /// <param name="SearchTokenID_In">Primary Key Column [SearchTokenID]</param>
        /// <param name="SearchFieldID_In">Primary Key Column [SearchFieldID]</param>
        /// <param name="ChatID_In">Primary Key Column [ChatID]</param>
        public static SearchTokenInChatEntity Get(int SearchTokenID_In , int SearchFieldID_In , int ChatID_In)
    {
        SearchTokenInChatEntity temp = new SearchTokenInChatEntity();
        // Returns null rather than an empty entity when the key is not present.
        if (!temp.Load(SearchTokenID_In , SearchFieldID_In , ChatID_In))
            temp = null;
        return temp;
    }
        #endregion

        public void FillRow(IDataReader reader)
        {
            // MySQL values are converted with Convert.ToInt32 and DBNull is mapped to defaults.
            // SQL Server uses direct casts instead, which throw on DBNull or on a non-int column
            // type.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object dbTestValue = reader["SearchTokenID"];
                if (dbTestValue == DBNull.Value)
                    SearchTokenID = DBNOKEY;
                else
                    SearchTokenID = Convert.ToInt32(dbTestValue);
                dbTestValue = reader["SearchFieldID"];
                if (dbTestValue == DBNull.Value)
                    SearchFieldID = DBNOKEY;
                else
                    SearchFieldID = Convert.ToInt32(dbTestValue);
                dbTestValue = reader["ChatID"];
                if (dbTestValue == DBNull.Value)
                    ChatID = DBNOKEY;
                else
                    ChatID = Convert.ToInt32(dbTestValue);
                dbTestValue = reader["TokenCount"];
                if (dbTestValue == DBNull.Value)
                    TokenCount = 0;
                else
                    TokenCount = Convert.ToInt32(dbTestValue);
            }
            else
            {
                SearchTokenID = (int)reader["SearchTokenID"];
                SearchFieldID = (int)reader["SearchFieldID"];
                ChatID = (int)reader["ChatID"];
                TokenCount = (int)reader["TokenCount"];
            }
            // A filled entity is treated as existing, so its next Save issues an update, not an
            // insert.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #region LoadCollection

        /// <summary>
	    /// Generates a List of SearchTokenInChatEntity
		/// </summary>
		/// <param name="query">SQL to be run, parameters should be by ordinal not name</param>
		/// <param name="parameters">Ordinal based parameters for the SQL passed in</param>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
            List<SearchTokenInChatEntity> ret;

            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect runs against SQL Server.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    ret = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    ret = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
            return ret;
        }

        public static List<SearchTokenInChatEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchTokenInChatEntity> coll = new List<SearchTokenInChatEntity>();
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (rdr.Read())
                {
                    SearchTokenInChatEntity temp = new SearchTokenInChatEntity();
                    temp.FillRow(rdr);
                    // Every name in extras must be a column of the result set, or reading it
                    // throws.
                    foreach (string extra in extras)
                        temp.htExtras[extra] = rdr[extra];
                    coll.Add(temp);
                }
            }
            return coll;
        }

        public static List<SearchTokenInChatEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchTokenInChatEntity> coll = new List<SearchTokenInChatEntity>();
            // SQL Server style parameters and query text are converted to MySQL form before
            // execution.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData dataConvert = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand(dataConvert.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, dataConvert.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    SearchTokenInChatEntity temp = new SearchTokenInChatEntity();
                    temp.FillRow(reader);
                    foreach (string extra in extras)
                        temp.htExtras[extra] = reader[extra];
                    coll.Add(temp);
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
            return coll;
        }

		/// <summary>
	    /// Generates a List of SearchTokenInChatEntity where the query builder can add fields / extra data to the collection.  Extra field info
        /// can be retrieved via the GetCustomField command.
		/// </summary>
		/// <param name="query">SQL to be run, parameters should be by ordinal not name</param>
		/// <param name="extras">Alias (unqualified) of the extra fields that will be added not in the standard SearchTokenInChatEntity fields.</param>
		/// <param name="parameters">Ordinal based parameters for the SQL passed in</param>
		/// <returns>A list of SearchTokenInChatEntity</returns>
		public static List<SearchTokenInChatEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
            List<SearchTokenInChatEntity> coll;

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        coll = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    // Anything that is not MySQLDirect falls back to SQL Server here, unlike
                    // GetItemFromQuery.
                    default:
                        coll = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return coll;
        }

		/// <summary>
	    /// Get a single item using a custom query
		/// </summary>
		/// <param name="query">SQL to be run, parameters should be by ordinal not name</param>
		/// <param name="parameters">Ordinal based parameters for the SQL passed in</param>
		/// <returns>An object filled with data, or null if not in DB</returns>
        public static SearchTokenInChatEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchTokenInChatEntity> coll = new List<SearchTokenInChatEntity>();

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    // With any other database type no query runs, the list stays empty and null is
                    // returned.
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        coll = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        coll = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            if (coll.Count == 0)
                return null;
            // Extra rows after the first are read and then discarded.
            return coll[0];
        }
		#endregion

        #region Static LoadCollection Helper Functions

		#region GetAll
		/// <summary>
	    /// Generates a List with all SearchTokenInChatEntities
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetAll()
		{
            return GetAll(null);
        }

        /// <summary>
	    /// Generates a List with all SearchTokenInChatEntities
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetAll(string orderby)
		{
            string extra = "";
            // The order-by text is appended verbatim.
            if (!string.IsNullOrEmpty(orderby))
                extra = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + extra);
		}
		#endregion

        #region GetListByPage/Range
        /// <summary>
        /// Gets a page of items.
        /// </summary>
        /// <param name="pageindex">Page index to retrieve</param>
        /// <param name="pagesize">Page size of a single page</param>
        /// <param name="select">Select portion of the SQL, i.e. select username, password, firstname, lastname</param>
        /// <param name="from">From portion of the SQL, i.e. from cust_users</param>
        /// <param name="orderby">Column to order by, i.e. firstname</param>
        /// <param name="where">Where clause, i.e. client_id = 1</param>
        /// <param name="parms">SQL Parameters for the where clause</param>
        /// <returns>List of the SearchTokenInChatEntity</returns>
        public static List<SearchTokenInChatEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Zero-based: page 2 with size 25 skips 50 items and takes 25.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Gets a range of items.
        /// </summary>
        /// <param name="skip">Skip # of items first</param>
        /// <param name="take">Take this # of items</param>
        /// <param name="select">Select portion of the SQL, i.e. select username, password, firstname, lastname</param>
        /// <param name="from">From portion of the SQL, i.e. from cust_users</param>
        /// <param name="orderby">Column to order by, i.e. firstname</param>
        /// <param name="where">Where clause, i.e. client_id = 1</param>
        /// <param name="totalItems">Total number of records that are in big list before paging was taken out</param>
        /// <param name="parms">SQL Parameters for the where clause</param>
        /// <returns>List of the SearchTokenInChatEntity</returns>
        public static List<SearchTokenInChatEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            // Ranged queries need a stable order, so a blank orderby is rejected even in the
            // fallback path.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // Built SQL Parameters from what was passed in
            List<SqlParameter> newParms = new List<SqlParameter>(parms);

            // Build SQL Statement
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sql.AppendFormat("where {0} ", where);

            // Determine if range queries work
            string sql2 = DataLayerShortcut.ConvertToRangedQuery(sql.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(sql2))
            {
                // build the total items sql statement
                sql.Length = 0;
                // The count repeats the same from and where text so that totalItems matches the
                // list before paging.
                sql.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sql.AppendFormat("where {0} ", where);

                // get total items
                totalItems = DataLayerShortcut.ExecuteScalar(sql.ToString(), newParms.ToArray());

                // execute sql
                return GetListFromQuery(sql2, newParms.ToArray());
            }
            else
            {
                // since range is not supported, just return a larger list and cut off the first X and end after Y

                // build the SQL for the larger list
                sql.Length = 0;
                sql.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sql.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    sql.AppendFormat("order by {0} ", orderby);

                List<SearchTokenInChatEntity> coll = new List<SearchTokenInChatEntity>(GetListFromQuery(sql.ToString(), newParms.ToArray()));

                int start = skip;
                // A skip past the end returns an empty list, and totalItems stays 0 rather than
                // the real count.
                if (start >= coll.Count)
                    return new List<SearchTokenInChatEntity>();

                // Clips the final page: 23 rows, skip 20 and take 10 gives 3 items.
                int items = Math.Min(take, (coll.Count - start));
                List<SearchTokenInChatEntity> retSet = new List<SearchTokenInChatEntity>();
                retSet.AddRange(coll.GetRange(start, items));
                // Set only here in the fallback, after the full list has been loaded.
                totalItems = coll.Count;
                return retSet;
            }
        }
        #endregion

        #region GetByChatID
        /// <summary>
	    /// Retrieve a SearchTokenInChatEntity by ChatID
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetByChatID(int ChatID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where ChatID = @id", new SqlParameter("@id", ChatID_In));
		}

        /// <summary>
	    /// Retrieve a SearchTokenInChatEntity by ChatID with order by
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetByChatID(int ChatID_In, string orderBy)
		{
			// orderBy is concatenated as raw SQL text.
			return GetListFromQuery("select * from " + TableName + " where ChatID = @id order by " + orderBy, new SqlParameter("@id", ChatID_In));
		}
		#endregion

        #region GetBySearchFieldID
        /// <summary>
	    /// Retrieve a SearchTokenInChatEntity by SearchFieldID
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetBySearchFieldID(int SearchFieldID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
		}

        /// <summary>
	    /// Retrieve a SearchTokenInChatEntity by SearchFieldID with order by
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
		}
		#endregion

        #region GetBySearchTokenID
        /// <summary>
	    /// Retrieve a SearchTokenInChatEntity by SearchTokenID
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetBySearchTokenID(int SearchTokenID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id", new SqlParameter("@id", SearchTokenID_In));
		}

        /// <summary>
	    /// Retrieve a SearchTokenInChatEntity by SearchTokenID with order by
		/// </summary>
		/// <returns></returns>
        public static List<SearchTokenInChatEntity> GetBySearchTokenID(int SearchTokenID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id order by " + orderBy, new SqlParameter("@id", SearchTokenID_In));
		}
		#endregion
		#endregion

		#endregion
    }
}
