using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

using CL_MySql = CoreLab.MySql;

namespace BridaNix.Data
{
    /// <summary>
    /// The data access layer for the SearchTokenStat table
    /// </summary>
    [Serializable]
    public class SearchTokenStatEntityBase : EntityBase
    {
		public const int DBNOKEY = 0;
		
		/// <summary>
		/// This will tell if the data is already in the database (i.e. save will update) or not
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

        /// <summary>
        /// This dictionary will be filled if requested fields are not part of the entity.
        /// <para>I.E. if doing one of the custom methods to return a certain set of fields that
        /// do not go along with the entity.</para>
        /// <para>Case insensitive is required for MySQL</para>
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string,object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Retrieves the table name
        /// </summary>
        public static string TableName
        {
            get
            {
                // SQL Server gets a schema-qualified bracketed name, while MySQL gets the plain
                // prefixed name. Both share Constants.DBPrefix.
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "SearchTokenStats]";
                }
				return Constants.DBPrefix + "SearchTokenStats";
            }
        }
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SearchTokenID;
		/// <summary>
		/// Get/Set for the SearchTokenID column.
		/// </summary>
		public int SearchTokenID 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				return _SearchTokenID; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				// A flag is set only when the value really changes, so setting the same value
				// leaves the column marked unchanged.
				if (value != _SearchTokenID)
				{
					changeFlag_SearchTokenID = true;
				}
				_SearchTokenID = value;
			} 
		}
		///<Summary>
		/// Value used to flag changes when the Set is used.
		/// </Summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchTokenID;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SearchFieldID;
		/// <summary>
		/// Get/Set for the SearchFieldID column.
		/// </summary>
		public int SearchFieldID 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				return _SearchFieldID; 
			} 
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
		///<Summary>
		/// Value used to flag changes when the Set is used.
		/// </Summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchFieldID;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateCalculatedUTC = DateTime.MinValue;
		/// <summary>
		/// Get/Set for the DateCalculatedUTC column.
		/// </summary>
		public DateTime DateCalculatedUTC 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				return _DateCalculatedUTC; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				if (value != _DateCalculatedUTC)
				{
					changeFlag_DateCalculatedUTC = true;
				}
				_DateCalculatedUTC = value;
			} 
		}
		///<Summary>
		/// Value used to flag changes when the Set is used.
		/// </Summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateCalculatedUTC;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double _WeightFactor;
		/// <summary>
		/// Get/Set for the WeightFactor column.
		/// </summary>
		public double WeightFactor 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				return _WeightFactor; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				if (value != _WeightFactor)
				{
					changeFlag_WeightFactor = true;
				}
				_WeightFactor = value;
			} 
		}
		///<Summary>
		/// Value used to flag changes when the Set is used.
		/// </Summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_WeightFactor;
		

        /// <summary>
        /// Used to support code generation with the [BAD] MySQL driver.
        /// <para>This retrieves a list of columns that we care about.
        /// Often times, this is because MySQL has columns coming back that were not asked for (i.e. calculations
        /// returning a longlong even though the column returns an int)</para>
        /// </summary>
        /// <param name="tableNameToUse">Name of the table the columns will appear under</param>
        /// <returns>Comma separated list of the table columns</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[SearchTokenID]," +
					"{0}[SearchFieldID]," +
					"{0}[DateCalculatedUTC]," +
					"{0}[WeightFactor]",
					string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        /// <summary>
        /// Gets the string field out of htExtras if it is there
        /// </summary>
        /// <param name="fieldName">Field to retrieve</param>
        public object GetCustomField(string fieldName)
        {
            object o;
            // A missing field yields null rather than an exception.
            htExtras.TryGetValue(fieldName, out o);
            return o;
        }

        /// <summary>
        /// Sets a custom field in the extras hashtable.
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <param name="fieldValue">Value of the field</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        /// Clears the data in the object
        /// </summary>
		public void Clear()
		{
			SearchTokenID = 0;
			SearchFieldID = 0;
			DateCalculatedUTC = DateTime.MinValue;
			WeightFactor = 0.0;
			ClearChangedFlags();
			IsNewRow = true;
		}
		
		/// <summary>
		/// This sets all change flags to false
		/// </summary>
        public void ClearChangedFlags()
        {
			changeFlag_SearchTokenID = false;
			changeFlag_SearchFieldID = false;
			changeFlag_DateCalculatedUTC = false;
			changeFlag_WeightFactor = false;
        }

        /// <summary>
        /// Used to fill MySqlParams from parameters passed in
        /// </summary>
        /// <param name="cmd">MySqlCommand to load with the parameters</param>
        /// <param name="ps">Array of parameters to copy from (NULL is ok)</param>
        protected static void FillMySQLParams(CL_MySql.MySqlCommand cmd, params CL_MySql.MySqlParameter[] ps)
        {
            // A null params array is allowed and simply adds nothing.
            if (ps == null)
                return;

            foreach (CL_MySql.MySqlParameter param in ps)
            {
                cmd.Parameters.Add(param);
            }
        }

		protected static void Delete(int SearchTokenID_In,int SearchFieldID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SearchTokenID=@searchtokenid and SearchFieldID=@searchfieldid", new SqlParameter("@searchtokenid", SearchTokenID_In), new SqlParameter("@searchfieldid", SearchFieldID_In));
		}

        /// <summary>
        /// Save (insert if new, update if existing)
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
					default:
						break;
				}
				
				// Change flags are cleared after every Save, including when the database type
				// matches no case and nothing is written.
				ClearChangedFlags();
			}
		}
		
        /// <summary>
        /// Save (insert if new, update if existing) for SQL
        /// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow == true)
			{
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
					CommandType.Text,
					"insert into " + TableName + " ([SearchTokenID], [SearchFieldID], [DateCalculatedUTC], [WeightFactor]) values (@SearchTokenID, @SearchFieldID, @DateCalculatedUTC, @WeightFactor)", 
					new SqlParameter("@SearchTokenID", SearchTokenID),
					new SqlParameter("@SearchFieldID", SearchFieldID),
					(DateCalculatedUTC == DateTime.MinValue) ? new SqlParameter("@DateCalculatedUTC", DBNull.Value) : new SqlParameter("@DateCalculatedUTC", DateCalculatedUTC),
					new SqlParameter("@WeightFactor", WeightFactor)
				))
                {
                    reader.Read();
                }

				// After the first insert the row counts as existing, so a second Save issues an
				// update instead of a duplicate insert on the same key pair.
				IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,
					CommandType.Text,
					"update " + TableName + " set [DateCalculatedUTC]=@DateCalculatedUTC, [WeightFactor]=@WeightFactor where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID",
					new SqlParameter("@SearchTokenID", SearchTokenID),
					new SqlParameter("@SearchFieldID", SearchFieldID),
					(DateCalculatedUTC == DateTime.MinValue) ? new SqlParameter("@DateCalculatedUTC", DBNull.Value) : new SqlParameter("@DateCalculatedUTC", DateCalculatedUTC),
					new SqlParameter("@WeightFactor", WeightFactor)
				);
			}
		}

        /// <summary>
        /// Save (insert if new, update if existing) for MySQL
        /// </summary>
		protected void Save_MySQLDirect()
		{
			CL_MySql.MySqlConnection conn = null;
			CL_MySql.MySqlCommand cmd = null;
			try
			{
				if (IsNewRow == true)
				{
                    // The shared lock serialises MySQL inserts with other saves that take the same
                    // lock object. Updates do not take it.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new CL_MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();

                        cmd = new CL_MySql.MySqlCommand("insert into " + TableName + " (SearchTokenID, SearchFieldID, DateCalculatedUTC, WeightFactor) values (@SearchTokenID, @SearchFieldID, @DateCalculatedUTC, @WeightFactor)", conn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
                        cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                        if (DateCalculatedUTC == DateTime.MinValue)
                        {
                            cmd.Parameters.Add("@DateCalculatedUTC", DBNull.Value);
                        }
                        else
                        {
                            cmd.Parameters.Add("@DateCalculatedUTC", DateCalculatedUTC);
                        }
                        cmd.Parameters.Add("@WeightFactor", WeightFactor);

                        cmd.ExecuteNonQuery();
                    }
					// IsNewRow only flips after ExecuteNonQuery returns. A failed insert throws
					// first, so the next Save tries the insert again.
					IsNewRow = false;
				}
				else
				{
					conn = new CL_MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					
					cmd = new CL_MySql.MySqlCommand("update " + TableName + " set DateCalculatedUTC=@DateCalculatedUTC, WeightFactor=@WeightFactor where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID", conn);
					cmd.CommandType = CommandType.Text;

					cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
					cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
					if (DateCalculatedUTC == DateTime.MinValue)
					{
						cmd.Parameters.Add("@DateCalculatedUTC", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@DateCalculatedUTC", DateCalculatedUTC);
					}
					cmd.Parameters.Add("@WeightFactor", WeightFactor);

					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) { cmd.Dispose(); }
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

        private bool Load(int SearchTokenID_In,int SearchFieldID_In)
		{
			bool returnValue = false;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						returnValue = Load_SQL(SearchTokenID_In,SearchFieldID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						returnValue = Load_MySQLDirect(SearchTokenID_In,SearchFieldID_In);
						break;
					default:
						break;
				}
			}
			
			// Flags are cleared even when no row was found, so a failed load still leaves the
			// entity with no pending changes.
			ClearChangedFlags();
			return returnValue;
		}

        /// <summary>
        /// Loads the data from the database
        /// </summary>
		/// <param name="SearchTokenID_In">SearchTokenID to find</param>
		/// <param name="SearchFieldID_In">SearchFieldID to find</param>
        /// <returns>True if record exists</returns>
        private bool Load_SQL(int SearchTokenID_In,int SearchFieldID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID", new SqlParameter("@SearchTokenID", SearchTokenID_In), new SqlParameter("@SearchFieldID", SearchFieldID_In)))
            {
                if (reader.Read() == false)
                {
                    return false; // No rows
                }

                // Clear runs only after a row is confirmed. A missing key leaves the entity's
                // current values untouched.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        /// <summary>
        /// Loads the data from the database
        /// </summary>
		/// <param name="SearchTokenID_In">SearchTokenID to find</param>
		/// <param name="SearchFieldID_In">SearchFieldID to find</param>
        /// <returns>True if record exists</returns>
        private bool Load_MySQLDirect(int SearchTokenID_In,int SearchFieldID_In)
        {
            CL_MySql.MySqlConnection conn = null;
            CL_MySql.MySqlCommand cmd = null;
            CL_MySql.MySqlDataReader reader = null;
            try
            {
                conn = new CL_MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new CL_MySql.MySqlCommand("select * from " + TableName + " where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID", conn);
                cmd.CommandType = CommandType.Text;

                FillMySQLParams(cmd, new CL_MySql.MySqlParameter("@SearchTokenID", SearchTokenID_In), new CL_MySql.MySqlParameter("@SearchFieldID", SearchFieldID_In));

                reader = cmd.ExecuteReader();
                // A null reader is treated the same as no rows, so the method returns false
                // instead of throwing.
                if (reader == null || reader.Read() == false)
                {
                    return false; // No rows
                }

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
                if (cmd != null) { cmd.Dispose(); }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return true;
        }


		/// <summary>
		///	This will return an Entity of the current type.  Note that Load must return success for this item to be loaded. GetEntity will load with key values automatically.
  		/// </summary>
		/// <param name="SearchTokenID_In">SearchTokenID to find</param>
		/// <param name="SearchFieldID_In">SearchFieldID to find</param>
        /// <returns>New SearchTokenStatEntity, or null if no record exists</returns>
		public static SearchTokenStatEntity Get(int SearchTokenID_In,int SearchFieldID_In)
		{
			// Load is private, so Get is the way callers obtain an entity by its key pair. A
			// missing row gives null, not an empty entity.
			SearchTokenStatEntity retSearchTokenStatEntity = new SearchTokenStatEntity();
			if (retSearchTokenStatEntity.Load(SearchTokenID_In,SearchFieldID_In) == false)
			{
				retSearchTokenStatEntity = null;
			}

            return retSearchTokenStatEntity;
		}

        /// <summary>
        /// Fills this entity from the specified reader record.
        /// <para>Note: Entity must be Clear()ed first if empty data fields are to be defaulted</para>
        /// <para>Clear() is NOT called automatically in this method</para>
        /// </summary>
        /// <param name="reader">Database reader to retrieve field data from</param>
        public void FillRow(IDataReader reader)
        {
			object o;

			// The MySQL driver can return column types that differ from the declared ones, so the
			// ID values go through Convert and NULL becomes a default. The SQL Server branch casts
			// directly and expects non-null IDs and WeightFactor.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				o = reader["SearchTokenID"];
				if (o == DBNull.Value) { SearchTokenID = 0; } else { SearchTokenID = Convert.ToInt32(o); }
				o = reader["SearchFieldID"];
				if (o == DBNull.Value) { SearchFieldID = 0; } else { SearchFieldID = Convert.ToInt32(o); }
				o = reader["DateCalculatedUTC"];
				if (o == DBNull.Value) { DateCalculatedUTC = DateTime.MinValue; } else { DateCalculatedUTC = (DateTime)o; }
				o = reader["WeightFactor"];
				if (o == DBNull.Value) { WeightFactor = 0.0; } else { WeightFactor = (double)o; }
			}
			else
			{
				SearchTokenID = (int)reader["SearchTokenID"];
				SearchFieldID = (int)reader["SearchFieldID"];
				o = reader["DateCalculatedUTC"];
				if (o == DBNull.Value) { DateCalculatedUTC = DateTime.MinValue; } else { DateCalculatedUTC = (DateTime)o; }
				WeightFactor = (double)reader["WeightFactor"];
			}
			// A filled entity counts as existing with no pending changes, so a later Save updates
			// it in place.
			IsNewRow = false;
			ClearChangedFlags();
		}

        /// <summary>
        /// Gets a List of business entities for the matching WHERE clause and parameters
        /// </summary>
        /// <param name="query">The query that follows the where clause, including any ORDER BY commands and LIMIT clauses.</param>
        /// <param name="parameters">REQUIRED: Parameters to attach to the command</param>
        /// <returns>List of SearchTokenStat Entities</returns>
        /// <example>List myList = SearchTokenStat.GetListFromQuery("where usr = @user", new MySqlParameter("@user", user));</example>
        public static List<SearchTokenStatEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SearchTokenStatEntity> retVal;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    retVal = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                }
                else
                {
                    retVal = GetListFromQuery_SQL(query, new string[] { }, parameters);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets a List of business entities for the matching WHERE clause and parameters.
        /// <para>SQL Server version</para>
        /// </summary>
        /// <param name="query">The query that follows the where clause, including any ORDER BY commands and LIMIT clauses.</param>
        /// <param name="extras">Extra fields to retrieve, ok if null or empty</param>
        /// <param name="parameters">REQUIRED: Parameters to attach to the command</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchTokenStatEntity> result = new List<SearchTokenStatEntity>();

            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    SearchTokenStatEntity row = new SearchTokenStatEntity();
                    row.FillRow(reader);
                    // Each extra must be a column in the result set, because reader[extra] is read
                    // for every row. A null extras array is treated as empty.
                    foreach (string extra in extras ?? new string[0])
                    {
                        row.htExtras[extra] = reader[extra];
                    }

                    result.Add(row);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a List of business entities for the matching WHERE clause and parameters
        /// <para>MySQL version</para>
        /// </summary>
        /// <param name="query">The query that follows the where clause, including any ORDER BY commands and LIMIT clauses.</param>
        /// <param name="extras">Extra fields to retrieve, ok if null or empty</param>
        /// <param name="parameters">REQUIRED: Parameters to attach to the command</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchTokenStatEntity> result = new List<SearchTokenStatEntity>();
			
			// The SQL Server style query and parameters are converted for the MySQL driver before
			// the command is built.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            CL_MySql.MySqlConnection conn = null;
            CL_MySql.MySqlCommand cmd = null;
            CL_MySql.MySqlDataReader reader = null;
            try
            {
                conn = new CL_MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new CL_MySql.MySqlCommand(converted.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, converted.parameters);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    SearchTokenStatEntity row = new SearchTokenStatEntity();
                    row.FillRow(reader);
                    foreach (string extra in extras ?? new string[0])
                    {
                        row.htExtras[extra] = reader[extra];
                    }

                    result.Add(row);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null) { cmd.Dispose(); }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a List of business entities for the matching WHERE clause and parameters
        /// </summary>
        /// <param name="query">The query that follows the where clause, including any ORDER BY commands and LIMIT clauses.</param>
        /// <param name="extras">Extra fields to retrieve, ok if null or empty</param>
        /// <param name="parameters">REQUIRED: Parameters to attach to the command</param>
        /// <returns>List of SearchTokenStat Entities</returns>
        public static List<SearchTokenStatEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchTokenStatEntity> retVal;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect falls back to SQL Server here, whereas
                // GetItemFromQuery returns null for an unknown type.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        retVal = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets a business entity for the matching WHERE clause and parameters; null if no match
        /// </summary>
        /// <param name="query">The query that follows the where clause, including any ORDER BY commands and LIMIT clauses.</param>
        /// <param name="parameters">REQUIRED: Parameters to attach to the command</param>
        /// <returns>SearchTokenStat Entity</returns>
        /// <example>SearchTokenStat myList = QueryUtils.GetItemFromQuery("where usr = @user", new MySqlParameter("@user", user));</example>
        public static SearchTokenStatEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SearchTokenStatEntity> itemList = new List<SearchTokenStatEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        itemList = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        itemList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }

            // Only the first row is used. The query still reads every match, so callers can add a
            // limit themselves.
            if (itemList.Count == 0)
            {
                return null; // No rows
            }

            return itemList[0];
        }

		/// <summary>
		/// Returns a complete List of SearchTokenStat.
		/// </summary>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// Returns a complete List of SearchTokenStat based on the sort expression
		/// </summary>
        /// <param name="orderby">String orderby code (i.e. "ORDER BY UserName, FirstName")</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetAll(string orderby)
		{
			string orderbyClause = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				// The order expression is appended as given, with "order by" added in front.
				// Callers pass the column list only.
				orderbyClause = " order by " + orderby;
			}

			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}

		/// <summary>
		/// Returns a List of SearchTokenStat, limits to the pagesize parameter amount
		/// </summary>
		/// <param name="pageindex">Zero index of the page to get</param>
		/// <param name="pagesize">Number of records per page</param>
		/// <param name="select">The select code for the tables, as an example: "ID, Firstname, Lastname, UserName" (SELECT is inserted prior to this string)</param>
		/// <param name="from">Name of the database table (or tables and joins), as an example: "dbo.config LEFT OUTER JOIN dbo.otherconfig ON dbo.otherconfig.userid = dbo.config.userid" (FROM is inserted prior to this string)</param>
		/// <param name="orderby">ORDER BY is required for database paging.  This is the fields that specify the ordering +ese "ORDER BY Username ASC, FirstName ASC" (include ORDER BY)</param>
		/// <param name="where">Filtering for records to be pulled from the view as well as any application lock code</param>
		/// <param name="totalItems">This is an out variable that tells total rows fit the where criteria</param>
		/// <param name="parms">Any parameters for the where clause (substitutions)</param>
		/// <returns>List of SearchTokenStat</returns>
		/// <example>
		/// int totalItems = 0;
		/// List<UserConfig> myList = UserConfig.GetListByPage(0, 30, "ID, Firstname, Lastname, UserName", "dbo.config", "Username", "", out totalItems);
		/// </example>
		public static List<SearchTokenStatEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// The page index is turned into a row offset. For example, pageindex 2 with pagesize
			// 30 skips 60 rows. A large product can overflow int.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Returns a List of SearchTokenStat, limits to the range of records specified
		/// </summary>
		/// <param name="skip">Number of records to skip</param>
		/// <param name="take">Number of records to take following the skip</param>
		/// <param name="select">The select code for the tables, as an example: "ID, Firstname, Lastname, UserName" (SELECT is inserted prior to this string)</param>
		/// <param name="from">Name of the database table (or tables and joins), as an example: "dbo.config LEFT OUTER JOIN dbo.otherconfig ON dbo.otherconfig.userid = dbo.config.userid" (FROM is inserted prior to this string)</param>
		/// <param name="orderby">ORDER BY is required for database paging.  This is the fields that specify the ordering +ese "ORDER BY Username ASC, FirstName ASC" (include ORDER BY)</param>
		/// <param name="where">Filtering for records to be pulled from the view as well as any application lock code</param>
		/// <param name="totalItems">This is an out variable that tells total rows fit the where criteria</param>
		/// <param name="parms">Any parameters for the where clause (substitutions)</param>
		/// <returns>List of SearchTokenStat</returns>
		/// <example>
		/// int totalItems = 0;
		/// List<UserConfig> myList = UserConfig.GetListByRange(0, 30, "ID, Firstname, Lastname, UserName", "dbo.config", "Username", "", out totalItems);
		/// </example>
		public static List<SearchTokenStatEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// totalItems is set before the argument check, so the out value is always assigned
			// even when the method throws.
			totalItems = 0;
			
			if (string.IsNullOrEmpty(orderby))
			{
				throw new ArgumentException("orderby is required");
			}
			
			List<SqlParameter> parameters = new List<SqlParameter>(parms);

			StringBuilder sb = new StringBuilder();
			
			// Potential ranged-query approach...
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
			{
				sb.AppendFormat("where {0} ", where);
			}

			// An empty result from ConvertToRangedQuery means the database cannot page here. The
			// code then falls through to the default approach, which reads every matching row and
			// slices the list in memory.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				// We can use this rangedQuery string
				
				// We need the totalItems
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
				{
					sb.AppendFormat("where {0} ", where);
				}
				// The count query reuses the same where clause and parameter list as the ranged
				// query, so totalItems and the returned page describe the same filter.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
				
				// Now we can create the actual return result
				return GetListFromQuery(rangedQuery, parameters.ToArray());
			}

			// Default approach
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
			{
				sb.AppendFormat("where {0} ", where);
			}
			if (!string.IsNullOrEmpty(orderby))
			{
				sb.AppendFormat("order by {0} ", orderby);
			}
			// The default approach loads the full result set, so memory and time grow with the
			// whole match count, not the page size.
			List<SearchTokenStatEntity> fullResult = new List<SearchTokenStatEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));
			int startRow = skip;

			// A skip at or past the end returns an empty list. In that case totalItems stays 0
			// even when rows matched.
			if (startRow >= fullResult.Count)
			{
				return new List<SearchTokenStatEntity>(); // if no records or request past end, return empty list
			}

			// For example, with skip 20, take 30 and 35 rows found, numRows is min(30, 15) = 15,
			// so rows 20 to 34 are returned.
			int numRows = Math.Min(take, fullResult.Count - startRow); // up to take, stopping at end of list

			List<SearchTokenStatEntity> newResult = new List<SearchTokenStatEntity>();
			newResult.AddRange(fullResult.GetRange(startRow, numRows));
			totalItems = fullResult.Count;

			return newResult;
		}
		
		
		/// <summary>
		/// Returns a List of SearchTokenStat by SearchFieldID
		/// </summary>
		/// <param name="SearchFieldID">SearchFieldID to look for</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetBySearchFieldID(int SearchFieldID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
		}

		/// <summary>
		/// Returns a List of SearchTokenStat by SearchFieldID with custom ORDER BY
		/// </summary>
		/// <param name="SearchFieldID">SearchFieldID to look for</param>
		/// <param name="orderBy">ORDER BY clause - do not include "ORDER BY"</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
		{
			// orderBy is concatenated into the SQL text as is, and the keyword is already
			// supplied.
			return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
		}

		/// <summary>
		/// Returns a List of SearchTokenStat by SearchTokenID
		/// </summary>
		/// <param name="SearchTokenID">SearchTokenID to look for</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetBySearchTokenID(int SearchTokenID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id", new SqlParameter("@id", SearchTokenID_In));
		}

		/// <summary>
		/// Returns a List of SearchTokenStat by SearchTokenID with custom ORDER BY
		/// </summary>
		/// <param name="SearchTokenID">SearchTokenID to look for</param>
		/// <param name="orderBy">ORDER BY clause - do not include "ORDER BY"</param>
        /// <returns>List of SearchTokenStat Entities</returns>
		public static List<SearchTokenStatEntity> GetBySearchTokenID(int SearchTokenID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id order by " + orderBy, new SqlParameter("@id", SearchTokenID_In));
		}

    }
}
