namespace BridaNix.Data
{
    using Microsoft.ApplicationBlocks.Data;
    using CoreLab.MySql;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Text;

    /// <summary>
    /// This class is used to represent rows in the CustomDataSearchOutputs database table.
    /// </summary>
    [Serializable]
    public class CustomDataSearchOutputEntityBase : EntityBase
    {
        #region Fields

        public const int DBNOKEY = 0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructor

        /// <summary>
        /// Standard constructor
        /// </summary>
        public CustomDataSearchOutputEntityBase()
            : base()
        {
        }

        #endregion

        #region Public static table name property

        /// <summary>
        /// Gets the database table name.
        /// </summary>
        /// <value>The name of the table.</value>
        public static string TableName
        {
            get
            {
                return DataLayerGenerator_Settings.IsSqlServer ?
                    "[dbo].[" + Constants.DBPrefix + "CustomDataSearchOutputs]"
                    : Constants.DBPrefix + "CustomDataSearchOutputs";
            }
        }

        #endregion

        #region Properties

        #region CustomDataSearchID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CustomDataSearchID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomDataSearchID = false;

        /// <summary>
        /// This attribute represents a property stored in the CustomDataSearchID column of the CustomDataSearchOutputs table in the database.
        /// </summary>
        public int CustomDataSearchID
        {
            [DebuggerStepThrough()]
            get { return _CustomDataSearchID; }
            [DebuggerStepThrough()]
            set
            {
                // The flag is set only when the value actually differs; assigning the same value
                // leaves the row unchanged.
                if (value != _CustomDataSearchID) changeFlag_CustomDataSearchID = true;
                _CustomDataSearchID = value;
            }
        }

        #endregion
        #region CustomFieldID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CustomFieldID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomFieldID = false;

        /// <summary>
        /// This attribute represents a property stored in the CustomFieldID column of the CustomDataSearchOutputs table in the database.
        /// </summary>
        public int CustomFieldID
        {
            [DebuggerStepThrough()]
            get { return _CustomFieldID; }
            [DebuggerStepThrough()]
            set
            {

                if (value != _CustomFieldID) changeFlag_CustomFieldID = true;
                _CustomFieldID = value;
            }
        }

        #endregion
        #region QueryResultFieldName

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _QueryResultFieldName = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_QueryResultFieldName = false;

        /// <summary>
        /// This attribute represents a property stored in the QueryResultFieldName column of the CustomDataSearchOutputs table in the database.
        /// </summary>
        public string QueryResultFieldName
        {
            [DebuggerStepThrough()]
            get { return _QueryResultFieldName; }
            [DebuggerStepThrough()]
            set
            {
                // Unlike the int setters, this one stops comparing once the flag is set, so the
                // flag stays set even if the value is later changed back.
                if (changeFlag_QueryResultFieldName == false && value != _QueryResultFieldName) changeFlag_QueryResultFieldName = true;
                _QueryResultFieldName = value;
            }
        }

        #endregion

        #endregion

        #region GetColumnNames

        /// <summary>
        /// Gets all of the columns in the database table.
        /// </summary>
        /// <param name="tableNameToUse">The table name to use.</param>
        /// <returns>[CustomDataSearchID],[CustomFieldID],[QueryResultFieldName]</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // A non-empty table name becomes a qualifier, so "t" gives
            // "t.[CustomDataSearchID],t.[CustomFieldID],t.[QueryResultFieldName]"; null or empty
            // gives the bare bracketed names.
            return string.Format("{0}[CustomDataSearchID],{0}[CustomFieldID],{0}[QueryResultFieldName]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }
        #endregion

        #region Get/Add CustomField

        #region GetCustomField
        /// <summary>
        /// Gets the custom field value for the specified database column.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns></returns>
        public object GetCustomField(string fieldName)
        {
            object retVal;
            // A missing name leaves retVal as null, so callers cannot tell an absent field from
            // one stored as null.
            htExtras.TryGetValue(fieldName, out retVal);
            return retVal;
        }
        #endregion

        #region AddCustomField
        /// <summary>
        /// This function allows the developer to add custom fields before saving. The
        /// values will be saved to the database in the order that you add them so it is 
        /// recommended that you call this function in the same order as they are defined.
        /// </summary>
        /// <example>
        /// Company.Data.ClientEntity client = new Company.Data.ClientEntity();
        /// client.AddCustomField("Database_Column_Name", "Database_Column_Value");
        /// client.AddCustomField("Database_Column_Blob", blobObject);
        /// client.Save();
        /// </example>
        /// <param name="fieldName">The name of the database column where the values are saved to</param>
        /// <param name="fieldValue">The value to save in the database. This is usually the value that was passed in through a FormData object.</param>
        /// <returns>None.</returns>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer overwrites an existing entry, so adding the same name twice keeps only
            // the last value; names match case-insensitively.
            this.htExtras[fieldName] = fieldValue;
        }
        #endregion

        #endregion

        #region Clear
        /// <summary>
        /// This method clears all values and initializes all values to their defaults.
        /// </summary>
        public void Clear()
        {
            CustomDataSearchID = 0;
            CustomFieldID = 0;
            QueryResultFieldName = string.Empty;
            // The setters above raise change flags, so they are cleared afterwards to leave a
            // freshly reset row with nothing pending.
            ClearChangedFlags();
            // A cleared entity is treated as new, so the next Save inserts instead of updating.
            IsNewRow = true;

        }
        #endregion

        #region ClearChangedFlags
        /// <summary>
        /// Clears the changed flags.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_CustomDataSearchID = false;
            changeFlag_CustomFieldID = false;
            changeFlag_QueryResultFieldName = false;
        }
        #endregion

        #region Delete
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null params array is accepted and simply adds no parameters.
            if (ps == null)
                return;
            for (int i = 0; i < ps.Length; i++)
                cmd.Parameters.Add(ps[i]);
        }

        /// <summary>
        /// This method deletes the item from the database.
        /// </summary>
        /// <param name="CustomDataSearchID_In">CustomDataSearchID value for the row</param>
        /// <param name="CustomFieldID_In">CustomFieldID value for the row</param>
        protected static void Delete(int CustomDataSearchID_In, int CustomFieldID_In)
        {
            SqlParameter[] parameters =
			{				
				new SqlParameter("@customdatasearchid", CustomDataSearchID_In),
				new SqlParameter("@customfieldid", CustomFieldID_In)
									  };

            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomDataSearchID=@customdatasearchid and CustomFieldID=@customfieldid", parameters);
        }
        #endregion

        #region Save

        #region Save()
        /// <summary>
        /// This is the public method of the same name. Depending upon the database selection
        /// it will call into the appropriate save method and perform the save operation.
        /// <para>
        /// This particular method is for inserting or updating a CustomDataSearchOutputEntity record.
        /// </para>
        /// </summary>
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }
                // Flags are cleared after the save even when the configured database type matches
                // neither case and nothing was written.
                ClearChangedFlags();
            }
        }
        #endregion

        #region Save_SQL
        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert is run through a reader, which is read once and disposed so the
                // connection is released.
                SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + TableName + " ([CustomDataSearchID], [CustomFieldID], [QueryResultFieldName]) values (@CustomDataSearchID, @CustomFieldID, @QueryResultFieldName)", new SqlParameter("@CustomDataSearchID", CustomDataSearchID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@QueryResultFieldName", QueryResultFieldName));
                try
                {
                    reader.Read();
                }
                finally
                {
                    reader.Dispose();
                }

                // Only after a successful insert does the row switch to update mode; if the insert
                // throws, a later Save tries to insert again.
                IsNewRow = false;
            }
            else
            {
                // The update changes only QueryResultFieldName; the two ID columns form the key,
                // so changing either ID on a loaded row updates whichever row has the new IDs, not
                // the original.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [QueryResultFieldName]=@QueryResultFieldName where [CustomDataSearchID] = @CustomDataSearchID and [CustomFieldID] = @CustomFieldID", new SqlParameter("@CustomDataSearchID", CustomDataSearchID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@QueryResultFieldName", QueryResultFieldName));
            }
        }
        #endregion

        #region Save_MySQLDirect
        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // New-row inserts on MySQL are serialised across the process by this shared
                    // lock; updates are not.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (CustomDataSearchID, CustomFieldID, QueryResultFieldName) values (@CustomDataSearchID, @CustomFieldID, @QueryResultFieldName)", conn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
                        cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                        cmd.Parameters.Add("@QueryResultFieldName", QueryResultFieldName);
                        cmd.ExecuteNonQuery();
                    }

                    // Set outside the lock and only reached if the insert did not throw.
                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName + " set QueryResultFieldName=@QueryResultFieldName where CustomDataSearchID = @CustomDataSearchID and CustomFieldID = @CustomFieldID", conn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
                    cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                    cmd.Parameters.Add("@QueryResultFieldName", QueryResultFieldName);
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

        #endregion

        #region Load

        private bool Load(int CustomDataSearchID_In, int CustomFieldID_In)
        {
            bool success = false;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        success = Load_SQL(CustomDataSearchID_In, CustomFieldID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        success = Load_MySQLDirect(CustomDataSearchID_In, CustomFieldID_In);
                        break;
                }
            }
            // Runs whether or not a row was found, so a failed load still leaves no pending change
            // flags.
            ClearChangedFlags();
            return success;
        }

        #region Load_SQL
        private bool Load_SQL(int CustomDataSearchID_In, int CustomFieldID_In)
        {
            SqlParameter[] parameters =
										 {
											 new SqlParameter("@CustomDataSearchID", CustomDataSearchID_In),
											 new SqlParameter("@CustomFieldID", CustomFieldID_In)
										 };
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [CustomDataSearchID] = @CustomDataSearchID and [CustomFieldID] = @CustomFieldID", parameters);
            try
            {
                // When no row matches, the entity keeps its earlier values and IsNewRow stays as
                // it was.
                if (!reader.Read())
                {
                    return false;
                }
                // Clear runs before FillRow so every field is reset before the stored values are
                // applied.
                Clear();
                FillRow(reader);
            }
            finally
            {
                if (reader != null) reader.Dispose();
            }
            return true;
        }
        #endregion

        #region Load_MySQLDirect
        private bool Load_MySQLDirect(int CustomDataSearchID_In, int CustomFieldID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand("select * from " + TableName + " where CustomDataSearchID = @CustomDataSearchID and CustomFieldID = @CustomFieldID", conn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@CustomDataSearchID", CustomDataSearchID_In), new MySqlParameter("@CustomFieldID", CustomFieldID_In));
                reader = cmd.ExecuteReader();

                // A null reader is treated the same as an empty result.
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

        #endregion

        #endregion

        #region Get

        #region Get (static)
        /// <summary>
        /// This static method returns an instance of CustomDataSearchOutputEntity based on its key.
        /// </summary>
        /// <param name="CustomDataSearchID_In">CustomDataSearchID value for the row</param>
        /// <param name="CustomFieldID_In">CustomFieldID value for the row</param>
        /// <returns>An instance of the CustomDataSearchOutputEntity clas</returns>
        public static CustomDataSearchOutputEntity Get(int CustomDataSearchID_In, int CustomFieldID_In)
        {
            CustomDataSearchOutputEntity retVal = new CustomDataSearchOutputEntity();
            if (!retVal.Load(CustomDataSearchID_In, CustomFieldID_In))
            {
                // A missing row gives null instead of an empty entity, so callers must check for
                // null.
                retVal = null;
            }
            return retVal;
        }
        #endregion

        #region FillRow
        /// <summary>
        /// This method reads in a row from a data reader and sets the values in the
        /// corresponding properties in this class. 
        /// </summary>
        /// <param name="reader">Factory generated datareader</param>
        public void FillRow(System.Data.IDataReader reader)
        {
            // MySQL values are converted and DBNull mapped to 0 or an empty string; the SQL Server
            // branch casts directly and throws on DBNull or a column of another type.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object o;

                o = reader["CustomDataSearchID"];
                if (o == DBNull.Value)
                {
                    CustomDataSearchID = 0;
                }
                else
                {
                    CustomDataSearchID = Convert.ToInt32(o);
                }

                o = reader["CustomFieldID"];
                if (o == DBNull.Value)
                {
                    CustomFieldID = 0;
                }
                else
                {
                    CustomFieldID = Convert.ToInt32(o);
                }

                o = reader["QueryResultFieldName"];
                if (o == DBNull.Value)
                {
                    QueryResultFieldName = string.Empty;
                }
                else
                {
                    QueryResultFieldName = o.ToString();
                }
            }
            else
            {
                CustomDataSearchID = (int)reader["CustomDataSearchID"];
                CustomFieldID = (int)reader["CustomFieldID"];
                QueryResultFieldName = (string)reader["QueryResultFieldName"];
            }

            // A filled row is treated as existing, so the next Save updates it.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion

        #region GetListFromQuery
        /// <summary>
        /// Returns a list of CustomDataSearchOutputEntity objects based upon a passed in query
        /// </summary>
        /// <returns>A filled list of CustomDataSearchOutputEntity objects</returns>
        public static List<CustomDataSearchOutputEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CustomDataSearchOutputEntity> returnList;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    // An empty extras array means only the three table columns are read from each
                    // row.
                    returnList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    returnList = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
            return returnList;
        }
        #endregion

        #region GetListFromQuery_SQL
        /// <summary>
        /// Returns a list of CustomDataSearchOutputEntity objects based upon a passed in query
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="extras">The extras.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        /// A filled list of CustomDataSearchOutputEntity objects
        /// </returns>
        public static List<CustomDataSearchOutputEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataSearchOutputEntity> returnList = new List<CustomDataSearchOutputEntity>();
            using (SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
            {
                while (dr.Read())
                {
                    CustomDataSearchOutputEntity newObject = new CustomDataSearchOutputEntity();
                    newObject.FillRow(dr);
                    foreach (string extra in extras)
                    {
                        // Each extra name must be a column in the query result, or reading it from
                        // the reader throws.
                        newObject.htExtras[extra] = dr[extra];
                    }
                    returnList.Add(newObject);
                }
            }
            return returnList;
        }
        #endregion

        #region GetListFromQuery_MySQLDirect
        /// <summary>
        /// Returns a list of CustomDataSearchOutputEntity objects based upon a passed in query
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="extras">The extras.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        /// A filled list of CustomDataSearchOutputEntity objects
        /// </returns>
        public static List<CustomDataSearchOutputEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataSearchOutputEntity> returnList = new List<CustomDataSearchOutputEntity>();

            // The SQL Server parameters and query text are converted for MySQL before running.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand(data.query, conn);
                cmd.CommandType = System.Data.CommandType.Text;

                FillMySQLParams(cmd, data.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {

                    CustomDataSearchOutputEntity newObject = new CustomDataSearchOutputEntity();
                    newObject.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        newObject.htExtras[extra] = reader[extra];
                    }
                    returnList.Add(newObject);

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
            return returnList;
        }
        #endregion

        #region GetListFromQueryWithCustomFields
        /// <summary>
        /// Returns a list of CustomDataSearchOutputEntity objects based upon a passed in query that returns tmpCustomFields as well.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="extras">The extras.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        /// A filled list of CustomDataSearchOutputEntity objects
        /// </returns>
        public static List<CustomDataSearchOutputEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataSearchOutputEntity> returnList;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        returnList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return returnList;
        }
        #endregion

        #region GetItemFromQuery
        /// <summary>
        /// Gets the first row from the query specified
        /// </summary>
        /// <returns>Null if there are no rows.</returns>
        public static CustomDataSearchOutputEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // If the database type matches neither case the list stays empty and null is returned.
            List<CustomDataSearchOutputEntity> returnList = new List<CustomDataSearchOutputEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnList = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            // Only the first row is kept; the query still reads every matching row.
            if (returnList.Count == 0)
                return null;
            return returnList[0];
        }
        #endregion

        #region GetAll
        /// <summary>
        /// Returns a List of all items in this table
        /// </summary>
        /// <returns>List of CustomDataSearchOutputEntity</returns>
        public static List<CustomDataSearchOutputEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// Returns a List of all items in this table
        /// </summary>
        /// <param name="orderby">'Select * from Table [orderby]'</param>
        /// <returns>List of CustomDataSearchOutputEntity</returns>
        public static List<CustomDataSearchOutputEntity> GetAll(string orderby)
        {
            string query = null;
            if (!string.IsNullOrEmpty(orderby))
            {
                // A null query leaves just "select * from" and the table name, since appending
                // null adds nothing.
                query = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + query);
        }
        #endregion

        #region GetListByPage
        /// <summary>
        /// Returns a List filtered by page
        /// </summary>
        /// <param name="pageindex">zero based index of current page</param>
        /// <param name="pagesize">size of page</param>
        /// <param name="select">Columns to select, or * for all</param>
        /// <param name="from">Table names and join statements, or just the name of one table</param>
        /// <param name="orderby">Columns to order by</param>
        /// <param name="where">null or text, optional</param>
        /// <param name="totalItems">total items that match (without sorting)</param>
        /// <param name="parms">sqlparameters for where</param>
        /// <returns>List of CustomDataSearchOutputEntity</returns>
        public static List<CustomDataSearchOutputEntity> GetListByPage(int pageindex, int pagesize,
            string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Example: page index 2 with page size 25 skips 50 rows and takes 25.
            return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
        }
        #endregion

        #region GetListByRange
        /// <summary>
        /// Returns a List filtered by page
        /// </summary>
        /// <param name="skip">zero based start index of first row</param>
        /// <param name="take">maximum number of rows to retrieve</param>
        /// <param name="select">Columns to select, or * for all</param>
        /// <param name="from">Table names and join statements, or just the name of one table</param>
        /// <param name="orderby">Columns to order by</param>
        /// <param name="where">null or text, optional</param>
        /// <param name="totalItems">total items that match (without sorting)</param>
        /// <param name="parms">sqlparameters for where</param>
        /// <returns>List of CustomDataSearchOutputEntity</returns>
        public static List<CustomDataSearchOutputEntity> GetListByRange(int skip, int take,
            string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
            {
                // Ordering is required because a ranged query needs a stable row order.
                throw new ArgumentException("orderby is required");
            }
            List<SqlParameter> parameters = new List<SqlParameter>(parms);
            StringBuilder sw = new StringBuilder();
            sw.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sw.AppendFormat("where {0} ", where);
            // An empty result from the conversion means no ranged form is available, and paging
            // falls back to loading everything in memory.
            string ranged = DataLayerShortcut.ConvertToRangedQuery(sw.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(ranged))
            {
                sw.Length = 0;
                // The count ignores the select list and order, counting every row the from and
                // where clauses yield.
                sw.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sw.AppendFormat("where {0} ", where);
                // The count uses the same where clause and parameters as the ranged select, so the
                // total matches the filter without the range.
                totalItems = DataLayerShortcut.ExecuteScalar(sw.ToString(), parameters.ToArray());

                return GetListFromQuery(ranged, parameters.ToArray());
            }
            else
            {
                sw.Length = 0;
                sw.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sw.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                {
                    sw.AppendFormat("order by {0} ", orderby);
                }

                List<CustomDataSearchOutputEntity> fullList = new List<CustomDataSearchOutputEntity>(GetListFromQuery(sw.ToString(), parameters.ToArray()));
                int startIndex = skip;
                // A skip past the end returns an empty list, and totalItems is left at 0 instead
                // of the real count.
                if (startIndex >= fullList.Count)
                {
                    return new List<CustomDataSearchOutputEntity>(); //nothing left
                }
                // Example: 30 rows, skip 20, take 25 copies 10 rows.
                int copyCount = Math.Min(take, fullList.Count - startIndex);

                List<CustomDataSearchOutputEntity> filteredList = new List<CustomDataSearchOutputEntity>();
                filteredList.AddRange(fullList.GetRange(startIndex, copyCount));
                // Here the total comes from the loaded list instead of a count query.
                totalItems = fullList.Count;
                return filteredList;
            }
        }
        #endregion

        #region GetByCustomFieldID
        public static List<CustomDataSearchOutputEntity> GetByCustomFieldID(int CustomFieldID_In)
        {
            SqlParameter[] parameters = { new SqlParameter("@id", CustomFieldID_In) };

            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id", parameters);
        }

        public static List<CustomDataSearchOutputEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy)
        {
            SqlParameter[] parameters = { new SqlParameter("@id", CustomFieldID_In) };

            // The order text is appended as given, so it must be a valid order-by list.
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id order by " + orderBy, parameters);
        }
        #endregion

        #region GetByCustomDataSearchID
        public static List<CustomDataSearchOutputEntity> GetByCustomDataSearchID(int CustomDataSearchID_In)
        {
            SqlParameter[] parameters = { new SqlParameter("@id", CustomDataSearchID_In) };

            return GetListFromQuery("select * from " + TableName + " where CustomDataSearchID = @id", parameters);
        }

        public static List<CustomDataSearchOutputEntity> GetByCustomDataSearchID(int CustomDataSearchID_In, string orderBy)
        {
            SqlParameter[] parameters = { new SqlParameter("@id", CustomDataSearchID_In) };

            return GetListFromQuery("select * from " + TableName + " where CustomDataSearchID = @id order by " + orderBy, parameters);
        }
        #endregion

        #endregion
    }
}
