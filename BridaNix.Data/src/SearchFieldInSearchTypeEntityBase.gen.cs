using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;

namespace BridaNix.Data
{
	#region SearchFieldInSearchTypeEntityBase
	
	/// <summary>
	/// Class SearchFieldInSearchTypeEntityBase
	/// </summary>
	[Serializable()]
	public class SearchFieldInSearchTypeEntityBase : EntityBase
	{
		/// <summary>
		/// Constant of the invalid no key
		/// </summary>
		public const int DBNOKEY = 0;
		
		/// <summary>
		/// Gets the name of the table in the database
		/// </summary>
		/// <value>The name of the table.</value>
		public static string TableName
		{
			get
			{
                // SQL Server gets a schema-qualified, bracketed name. With a prefix of "st_" that
                // is [dbo].[st_SearchFieldsInSearchTypes]; MySQL gets the bare
                // st_SearchFieldsInSearchTypes.
                if(DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo]." + "[" + Constants.DBPrefix + "SearchFieldsInSearchTypes]";
				
				return Constants.DBPrefix + "SearchFieldsInSearchTypes";
			}
		}
		#region SearchTypeID
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
 		private int _SearchTypeID;
		
		/// <summary>
		/// Gets or sets the value for SearchTypeID
		/// </summary>
		/// <value>Type: int</value>
		public int SearchTypeID
		{
			[DebuggerStepThrough()]
			get { return _SearchTypeID; }
			[DebuggerStepThrough()]
			set 
            { 
                // The flag is only ever set by the setter, never cleared here. Setting a value
                // back to its original still leaves the flag true until ClearChangedFlags runs.
                if(value != _SearchTypeID)
                {
                    changeFlag_SearchTypeID = true;
                }
                _SearchTypeID = value; 
            }
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SearchTypeID;
		#endregion
		#region SearchFieldID
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
 		private int _SearchFieldID;
		
		/// <summary>
		/// Gets or sets the value for SearchFieldID
		/// </summary>
		/// <value>Type: int</value>
		public int SearchFieldID
		{
			[DebuggerStepThrough()]
			get { return _SearchFieldID; }
			[DebuggerStepThrough()]
			set 
            { 
                if(value != _SearchFieldID)
                {
                    changeFlag_SearchFieldID = true;
                }
                _SearchFieldID = value; 
            }
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SearchFieldID;
		#endregion
		#region Weight
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
 		private double _Weight;
		
		/// <summary>
		/// Gets or sets the value for Weight
		/// </summary>
		/// <value>Type: double</value>
		public double Weight
		{
			[DebuggerStepThrough()]
			get { return _Weight; }
			[DebuggerStepThrough()]
			set 
            { 
                // Doubles are compared exactly. A NaN weight never equals itself, so assigning NaN
                // always raises the flag.
                if(value != _Weight)
                {
                    changeFlag_Weight = true;
                }
                _Weight = value; 
            }
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_Weight;
		#endregion
		
		/// <summary>
		/// Gets the column names seperated by a comma.
		/// </summary>
		/// <param name="tableNameToUse">Table to prefix (can be null).</param>
		/// <returns>System.String.</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// A table name becomes a prefix on each column. For example, "t" gives
			// t.[SearchTypeID],t.[SearchFieldID],t.[Weight], while null or empty gives bare
			// bracketed names.
			return string.Format("{0}[SearchTypeID],{0}[SearchFieldID],{0}[Weight]", 
				(string.IsNullOrEmpty(tableNameToUse))?"":tableNameToUse + ".");
		}

        /// <summary>
        /// Gets a custom field from the entity
        /// </summary>
        /// <param name="fieldName">Name of the field to grab</param>
        /// <returns>The object value</returns>
        public object GetCustomField(string fieldName)
        {
            object value;
            // TryGetValue leaves value null when the name is absent, so a missing field reads as
            // null. Lookup ignores case.
            htExtras.TryGetValue(fieldName, out value);
            return value;
        }

        /// <summary>
        /// Adds a custom field to the entity, it will not be saved with the entity, but is used to store extended properties
        /// </summary>
        /// <param name="fieldName">Name of the field to save</param>
        /// <param name="fieldValue">The value of the field</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer overwrites an existing field of the same name (case-insensitive) instead
            // of throwing.
            htExtras[fieldName] = fieldValue;
        }
		
		/// <summary>
		/// Resets all fields to their default values.
		/// </summary>
		public void Clear()
		{
			// Going through the setters raises the change flags, so they must be cleared
			// afterwards. IsNewRow is then set so the next Save inserts rather than updates.
			SearchTypeID = DBNOKEY;
			SearchFieldID = 0;
			Weight = 0.0;
            ClearChangedFlags();
			IsNewRow = true;
		}
		
		/// <summary>
		/// Clears the change flags for every property
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_SearchTypeID = false;
			changeFlag_SearchFieldID = false;
			changeFlag_Weight = false;
		}

        /// <summary>
        /// Fills the MySQL command parameters
        /// </summary>
        /// <param name="cmd">Command to fill</param>
        /// <param name="ps">Parameters</param>
        protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
        {
            // A null parameter array adds nothing, so commands without parameters are allowed.
            if (ps == null)
                return;

            foreach (CoreLab.MySql.MySqlParameter p in ps)
            {
                cmd.Parameters.Add(p);
            }
        }
		
		/// <summary>
		/// Method Delete deletes a row from the table based on its primary key
		/// </summary>
		/// <param name="SearchTypeID_In"></param>
		/// <param name="SearchFieldID_In"></param>
		protected static void Delete(int SearchTypeID_In, int SearchFieldID_In)
		{
			
			// Both key columns are matched, so at most the single link between this search type
			// and search field is removed.
			string sqlDELETE = "delete from " + TableName + " where SearchTypeID=@searchtypeid and SearchFieldID=@searchfieldid"; 
			
			Data.DataLayerShortcut.ExecuteNonQuery(sqlDELETE
				, new SqlParameter("@searchtypeid", SearchTypeID_In)
				, new SqlParameter("@searchfieldid", SearchFieldID_In)
			);
		}

        #region Save Methods

        /// <summary>
		/// Method Save saves the current row to the db.  If the row is new (i.e. it wasn't 
		/// loaded as a result of Load(), it does an insert, otherwise, an update statement is
		/// generated.
		/// </summary>
        public virtual void Save()
		{
            // Every database call runs inside the impersonation scope, which is disposed when the
            // save ends.
            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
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
                
                // Flags are cleared after either branch. An unrecognised database type saves
                // nothing but still clears them.
                ClearChangedFlags();
            }
		}

        /// <summary>
        /// Saves the database entry to a SQL database
        /// </summary>
        protected void Save_SQL()
		{
			if (IsNewRow)
			{
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"insert into " + TableName + " ([SearchTypeID], [SearchFieldID], [Weight]) values (@SearchTypeID, @SearchFieldID, @Weight)" ,
					new SqlParameter("@SearchTypeID", SearchTypeID),
					new SqlParameter("@SearchFieldID", SearchFieldID),
					new SqlParameter("@Weight", Weight)
					))
				{
					reader.Read();
				}

				// As with MySQL, the row is marked as stored only after the insert statement has
				// run.
				IsNewRow = false;
			}
			else
			{
				// Only Weight is written. The two IDs act as the key in the where clause, so
				// changing an ID on a loaded row makes the update target a different key.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"update " + TableName + " set [Weight]=@Weight where [SearchTypeID] = @SearchTypeID and [SearchFieldID] = @SearchFieldID" ,
					new SqlParameter("@SearchTypeID", SearchTypeID),
					new SqlParameter("@SearchFieldID", SearchFieldID),
					new SqlParameter("@Weight", Weight)
				);
			}	
		}
		

        /// <summary>
        /// Saves the database entry to a MySQL database
        /// </summary>
        protected void Save_MySQLDirect()
        {
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            
            try
            {
                if (IsNewRow)
                {
                    // Inserts are serialised through a process-wide lock, so no two MySQL inserts
                    // from this process run at the same time.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (SearchTypeID, SearchFieldID, Weight) values (@SearchTypeID, @SearchFieldID, @Weight)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@SearchTypeID", SearchTypeID);
                        cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                        cmd.Parameters.Add("@Weight", Weight);
                        cmd.ExecuteNonQuery();
                    }

                    // IsNewRow flips only if the insert did not throw. A failed insert leaves the
                    // entity new, so it can be retried as an insert.
                    IsNewRow = false;
                }
                else
                {
                    conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set Weight=@Weight where SearchTypeID = @SearchTypeID and SearchFieldID = @SearchFieldID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@SearchTypeID", SearchTypeID);
                    cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                    cmd.Parameters.Add("@Weight", Weight);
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

        #region Load Methods
		private bool Load(int SearchTypeID_In, int SearchFieldID_In)
		{
            bool returnBool = false;

            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnBool = Load_SQL(SearchTypeID_In, SearchFieldID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnBool = Load_MySQLDirect(SearchTypeID_In, SearchFieldID_In);
                        break;
                }
            }

            // Flags are cleared even when no row was found. In that case the entity keeps its
            // previous values.
            ClearChangedFlags();

            return returnBool;
		}

        private bool Load_SQL(int SearchTypeID_In, int SearchFieldID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                "select * from " + TableName + " where [SearchTypeID] = @SearchTypeID and [SearchFieldID] = @SearchFieldID"
                , new SqlParameter("@SearchTypeID", SearchTypeID_In)
                , new SqlParameter("@SearchFieldID", SearchFieldID_In)
                ))
            {
                if (!reader.Read()) return false;

                // Fields are reset before filling, so nothing from earlier contents survives the
                // load.
                Clear();
                FillRow(reader);

            }
            return true;
        }

        private bool Load_MySQLDirect(int SearchTypeID_In, int SearchFieldID_In)
        {
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where SearchTypeID = @SearchTypeID and SearchFieldID = @SearchFieldID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd
                    , new CoreLab.MySql.MySqlParameter("@SearchTypeID", SearchTypeID_In)
                    , new CoreLab.MySql.MySqlParameter("@SearchFieldID", SearchFieldID_In)
                );
                reader = cmd.ExecuteReader();
                // Returning from inside try still runs the finally block, which closes the reader,
                // command and connection.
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
        /// Retrieves a single row from the DB given the primary key information and returns
        /// a SearchFieldInSearchTypeEntity object.
        /// </summary>
        public static SearchFieldInSearchTypeEntity Get(int SearchTypeID_In, int SearchFieldID_In)
		{
			SearchFieldInSearchTypeEntity Temp = new SearchFieldInSearchTypeEntity();
			// Get returns null when no row has both keys, never an empty entity.
			if(!Temp.Load(SearchTypeID_In, SearchFieldID_In)) 
				Temp = null;
				
			return Temp;
		}
		
		/// <summary>
		/// Fills the object from an IDataReader row
		/// </summary>
		/// <param name="reader">IDataReader to fill from</param>
		public void FillRow(IDataReader reader)
		{
            // The MySQL branch maps DBNull to 0 and converts the IDs through Convert.ToInt32, so
            // other integral column types are accepted. Weight is still cast directly, so the
            // value must come back as a double.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val = reader["SearchTypeID"];
                if (val == System.DBNull.Value)
                    SearchTypeID = 0;
                else
                    SearchTypeID = Convert.ToInt32(val);

                val = reader["SearchFieldID"];
                if (val == System.DBNull.Value)
                    SearchFieldID = 0;
                else
                    SearchFieldID = Convert.ToInt32(val);

                val = reader["Weight"];
                if (val == System.DBNull.Value)
                    Weight = 0;
                else
                    Weight = (double)val;

            }
            else
            {
                // The SQL Server branch casts directly. A DBNull or a different column type throws
                // here instead of defaulting to 0.
                SearchTypeID = (int)reader["SearchTypeID"];
                SearchFieldID = (int)reader["SearchFieldID"];
                Weight = (double)reader["Weight"];
            }

            // A filled entity counts as stored, so a later Save issues an update and not an
            // insert.
            IsNewRow = false;
            ClearChangedFlags();
		}
		#endregion

        #region Collection-Returning Methods

        /// <summary>
        /// Populates a List(of SearchFieldInSearchTypeEntity) given and SQL query and list of parameters.
        /// </summary>
        /// <param name="query">SQL SELECT statement (with WHERE clause) to populate the collection</param>
        /// <param name="parameters">Filter parameters</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SearchFieldInSearchTypeEntity> results;

            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect is routed to SQL Server here.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    results = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    results = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return results;
        }

        /// <summary>
        /// Populates a List(of SearchFieldInSearchTypeEntity) given an SQL query and a list of parameters from a SQL database
        /// </summary>
        public static List<SearchFieldInSearchTypeEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchFieldInSearchTypeEntity> entityCollection = new List<SearchFieldInSearchTypeEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    SearchFieldInSearchTypeEntity temp = new SearchFieldInSearchTypeEntity();
                    temp.FillRow(reader);
                    foreach (string s in extras)
                    {
                        // Every name in extras must be a column of the result set, otherwise
                        // reading it fails. Values are stored under a key that ignores case.
                        temp.htExtras[s] = reader[s];
                    }
                    entityCollection.Add(temp);
                }
            }
			
            return entityCollection;
        }

        /// <summary>
        /// Populates a List(of SearchFieldInSearchTypeEntity) given and SQL query and list of parameters from a MySQL database.
        /// </summary>
        public static List<SearchFieldInSearchTypeEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchFieldInSearchTypeEntity> entityCollection = new List<SearchFieldInSearchTypeEntity>();
            // The SQL Server style query and its SqlParameters are converted into the MySQL form
            // before the command is built.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new CoreLab.MySql.MySqlCommand(convertedData.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, convertedData.parameters);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    SearchFieldInSearchTypeEntity temp = new SearchFieldInSearchTypeEntity();
                    temp.FillRow(reader);
                    foreach (string s in extras)
                    {
                        temp.htExtras[s] = reader[s];
                    }
                    entityCollection.Add(temp);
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

            return entityCollection;
        }

        /// <summary>
        /// Populates a List(of SearchFieldInSearchTypeEntity) extracting extra values from the data reader as defined in the extras parameter.
        /// <example>
        /// Example call: List<Entity> results = Entity.GetListFromQueryWithCustomFields("select A.*, B.ExtraField1, B.ExtraField2 from TableA A, TableB B where A.ID = B.ID", new string[] { "ExtraField1", "ExtraField2" });
        /// </example>
        /// </summary>
        /// <param name="query">SQL SELECT statement (with WHERE clause) to populate the collection</param>
        /// <param name="extras">Names of extra columns returned in the query</param>
        /// <param name="parameters">Filter parameters</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchFieldInSearchTypeEntity> results;

            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        results = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        results = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        results = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return results;
        }

        /// <summary>
        /// Gets a single SearchFieldInSearchTypeEntity from the passed sql query
        /// </summary>
        /// <param name="query">SQL SELECT statement (with WHERE clause) to populate the collection</param>
        /// <param name="parameters">Filter parameters</param>
        /// <returns>SearchFieldInSearchTypeEntity</returns>
        public static SearchFieldInSearchTypeEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SearchFieldInSearchTypeEntity> entityCollection = new List<SearchFieldInSearchTypeEntity>();

            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        entityCollection = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        entityCollection = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }

            // All matching rows are read, but only the first is kept. No match returns null, and
            // so does a database type not handled by the switch.
            if (entityCollection.Count == 0)
                return null;

            return entityCollection[0];
        }

        /// <summary>
        /// Gets all SearchFieldInSearchTypeEntity's from the database.
        /// </summary>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetAll()
        {
            return GetAll(null);
        }
        
        /// <summary>
        /// Gets all SearchFieldInSearchTypeEntity's from the database ordered by orderby.
        /// </summary>
        /// <param name="orderby">Column to order results by</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetAll(string orderby)
        {
            string orderbystmt = "";
            // A null or empty orderby leaves the rows in whatever order the database returns them.
            if (!string.IsNullOrEmpty(orderby))
                orderbystmt = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + orderbystmt);
        }

        /// <summary>
        /// Gets the paged set of results for SearchFieldInSearchTypeEntity's from the database ordered by orderby.
        /// </summary>
        /// <param name="pageindex">Index of the page to return (0 based).</param>
        /// <param name="pagesize">Size of a page.</param>
        /// <param name="select">Select clause.</param>
        /// <param name="from">From clause.</param>
        /// <param name="orderby">Column to order results by</param>
        /// <param name="where">Where clause.</param>
        /// <param name="totalItems">Total matching items in the database.</param>
        /// <param name="parms">Parameters for the query</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Converts a zero-based page into a row offset. For example, pageindex 2 with pagesize
            // 25 gives skip 50, so rows 50 to 74 are returned.
            return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
        }


        /// <summary>
        /// Gets a sub-set of results for SearchFieldInSearchTypeEntity's from the database ordered by orderby.
        /// </summary>
        /// <param name="skip">Index of the item to start getting results (used for subsetting).</param>
        /// <param name="take">Number of rows to return</param>
        /// <param name="select">Columns to select for results</param>
        /// <param name="from">Database objects to pull the data from</param>
        /// <param name="orderby">Column to order results by</param>
        /// <param name="where">Filter for the query</param>
        /// <param name="totalItems">Total number of items in database matching query</param>
        /// <param name="parms">Parameters matching filter (where) param</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // totalItems is assigned before anything can throw, because C# requires out parameters
            // to be set on every return path.
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // The parameters are copied into a new list. A null parms array throws here, but
            // calling with no parameters passes an empty array, which is fine.
            List<SqlParameter> params2 = new List<SqlParameter>(parms);
            
            System.Text.StringBuilder buff = new System.Text.StringBuilder();
            buff.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                buff.AppendFormat("where {0} ", where);
            
            // ConvertToRangedQuery returns an empty string when the provider cannot page in SQL.
            // In that case the manual branch below loads every matching row and slices the list in
            // memory.
            string rangequery = DataLayerShortcut.ConvertToRangedQuery(buff.ToString(), orderby, skip, take);
            
            // if its not empty it means we are actually using sub-querying from a good SQL provider (sql server)
            // so we construct a count(*) query to get the total items in the DB since we know a sub-range was asked for
            if (!string.IsNullOrEmpty(rangequery))
            {
                buff.Length = 0;
                buff.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    buff.AppendFormat("where {0} ", where);
                // The count query uses the same from and where text and the same parameters as the
                // ranged query, so totalItems matches the filter exactly.
                totalItems = DataLayerShortcut.ExecuteScalar(buff.ToString(), params2.ToArray());

                return GetListFromQuery(rangequery, params2.ToArray());
            }
            else
            {
                // this is the 'manual' method we get the total results and find the subset manually in .NET
                buff.Length = 0;
                buff.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    buff.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    buff.AppendFormat("order by {0} ", orderby);

                List<SearchFieldInSearchTypeEntity> results = new List<SearchFieldInSearchTypeEntity>(GetListFromQuery(buff.ToString(), params2.ToArray()));
                
                int start = skip;
                // A skip at or past the end returns an empty list. totalItems then keeps the 0 set
                // at the top, not the real count.
                if (start >= results.Count)
                    return new List<SearchFieldInSearchTypeEntity>();

                // Trims the last page to the rows that exist. With 120 results, skip 100 and take
                // 25, the length is min(25, 20) = 20.
                int length = Math.Min(take, results.Count - start);

                List<SearchFieldInSearchTypeEntity> returnCollection = new List<SearchFieldInSearchTypeEntity>();
                
                returnCollection.AddRange(results.GetRange(start, length));
                // In the manual branch the total is the size of the full unpaged result.
                totalItems = results.Count;

                return returnCollection;
            }
        }

        /// <summary>
        /// Gets the SearchFieldInSearchTypeEntity's from the database matching SearchFieldID.
        /// </summary>
        /// <param name="SearchFieldID_In">SearchFieldID</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetBySearchFieldID(int SearchFieldID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
        }

        /// <summary>
        /// Gets the SearchFieldInSearchTypeEntity's from the database matching SearchFieldID ordered by orderBy.
        /// </summary>
        /// <param name="SearchFieldID_In">SearchFieldID</param>
        /// <param name="orderBy">Column to order results by</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
        }

        /// <summary>
        /// Gets the SearchFieldInSearchTypeEntity's from the database matching SearchTypeID.
        /// </summary>
        /// <param name="SearchTypeID_In">SearchTypeID_In</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetBySearchTypeID(int SearchTypeID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchTypeID = @id", new SqlParameter("@id", SearchTypeID_In));
        }

        /// <summary>
        /// Gets the SearchFieldInSearchTypeEntity's from the database matching SearchTypeID ordered by orderBy.
        /// </summary>
        /// <param name="SearchTypeID_In">SearchTypeID_In</param>
        /// <param name="orderBy">Column to order results by</param>
        /// <returns>List(of SearchFieldInSearchTypeEntity)</returns>
        public static List<SearchFieldInSearchTypeEntity> GetBySearchTypeID(int SearchTypeID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchTypeID = @id order by " + orderBy, new SqlParameter("@id", SearchTypeID_In));
        }



        #endregion

		/// <summary>
		/// A freshly constructed entity is new, so its first Save inserts.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

		/// <summary>
		/// Custom field names are compared with ordinal, case-insensitive rules, so "Name" and
		/// "name" share one slot.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }
    #endregion
}
