namespace BridaNix.Data {
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Data.SqlClient;
    using CoreLab.MySql;
    using System.Collections.Generic;
    
    /// <summary>
    /// Represents a record of the '[dbo].[TranslatedStrings]' table
    /// </summary>
    /// <remarks>
    /// This class is a POCO (Plain Old CLR Object), and is the base class for TranslatedStringEntity  class.
    /// Please perform any customizations in the TranslatedStringEntity  class, so that they are not overwritten
    /// </remarks>
    [Serializable()]
    public class TranslatedStringEntityBase : EntityBase  {
        
        #region Constants
        
        /// <summary>
        /// Matches the 0 that Clear and the MySQL fill path leave in id fields that have no value.
        /// </summary>
        public const int DBNOKEY = 0;
        #endregion
        
        #region Declarations

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _TranslatedStringID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TranslatedStringID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _TranslatableStringID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TranslatableStringID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _LanguageID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_LanguageID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _TranslatedValue = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TranslatedValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        
        #endregion
        
		#region Shared Code

        #region Methods 

        #region TableName
        /// <summary>
        /// Returns the name of the table in the database that stores the objects of this type
        /// </summary>
        public static string TableName
        {
            get
            {
				// The SQL Server form is schema-qualified and bracket-quoted; the other form is
				// the bare prefixed name, which the MySQL queries concatenate as is.
				if (DataLayerGenerator_Settings.IsSqlServer) {
					return "[dbo].[" + Constants.DBPrefix + "TranslatedStrings]";
				} else {
					return Constants.DBPrefix + "TranslatedStrings";
				}
            }
        }
        #endregion 

        #region Properties
        /// <summary>
        /// Gets/sets the TranslatedStringID property
        /// </summary>
        public int TranslatedStringID
        {
            [DebuggerStepThrough()]
            get { return _TranslatedStringID; }
            [DebuggerStepThrough()]
            set
            {
                // The flag is raised only on a real change but never lowered here, so setting the
                // old value back still leaves the column marked as changed.
                if (value != _TranslatedStringID)
                    changeFlag_TranslatedStringID = true;
                _TranslatedStringID = value;
            }
        }

        /// <summary>
        /// Gets/sets the TranslatableStringID property
        /// </summary>
        public int TranslatableStringID
        {
            [DebuggerStepThrough()]
            get { return _TranslatableStringID; }
            [DebuggerStepThrough()]
            set
            {
                if (value != _TranslatableStringID)
                    changeFlag_TranslatableStringID = true;
                _TranslatableStringID = value;
            }
        }

        /// <summary>
        /// Gets/sets the LanguageID property
        /// </summary>
        public int LanguageID
        {
            [DebuggerStepThrough()]
            get { return _LanguageID; }
            [DebuggerStepThrough()]
            set
            {
                if (value != _LanguageID)
                    changeFlag_LanguageID = true;
                _LanguageID = value;
            }
        }

        /// <summary>
        /// Gets/sets the TranslatedValue property
        /// </summary>
        public string TranslatedValue
        {
            [DebuggerStepThrough()]
            get { return _TranslatedValue; }
            [DebuggerStepThrough()]
            set
            {
                // Once the flag is set, the comparison is skipped; the flag stays true until
                // ClearChangedFlags, even if the original text is set back.
                if (!changeFlag_TranslatedValue && value != _TranslatedValue)
                    changeFlag_TranslatedValue = true;
                _TranslatedValue = value;
            }
        }

        #endregion
        
        #region GetColumnNames
        /// <summary>
        /// Gets a string containing the column names of this table, with the specified param as the table name prefixed to each one
        /// </summary>
        /// <param name="tableNameToUse">the table name to use to prefix the column names</param>
        public static string GetColumnNames(string tableNameToUse)
        {
            // Column names are always bracket-quoted. Example: "t" gives
            // "t.[TranslatedStringID],t.[TranslatableStringID],t.[LanguageID],t.[TranslatedValue]";
            // null or empty gives the names with no prefix.
            return string.Format("{0}[TranslatedStringID],{0}[TranslatableStringID],{0}[LanguageID],{0}[TranslatedValue]",(String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }
        #endregion
        
		#region GetCustomField
        /// <summary>
        /// Gets the value from the htExtras hashtable with the specified key (null if not found)
        /// </summary>
        /// <param name="fieldName">the name of the custom field to fetch</param>
        public object GetCustomField(string fieldName)
        {
			object oVal;
			// TryGetValue leaves oVal null when the key is missing, so a missing field and a
			// stored null look the same; a null fieldName throws.
			htExtras.TryGetValue(fieldName, out oVal);
			return oVal;
        }
		#endregion

        #region CustomField
        /// <summary>
        /// Adds a custom field to the the htExtras hashtable
        /// </summary>
        /// <param name="fieldName">the name of the field</param>
        /// <param name="fieldValue">the value of the field</param>
        public void AddCustomField(string fieldName, object fieldValue) {
			// Assigning through the indexer overwrites an existing value, and keys differing only
			// in case refer to the same field.
			htExtras[fieldName] = fieldValue;
        }
        #endregion

        #region Clear
        /// <summary>
        /// Clears the data of this instance, and marks this object instance as a "New" row
        /// </summary>
        public void Clear()
        {
            // These go through the property setters, which raise change flags, so
            // ClearChangedFlags has to run after them.
            TranslatedStringID = 0;
            TranslatableStringID = 0;
            LanguageID = 0;
            TranslatedValue = string.Empty;
            ClearChangedFlags();
            // Marks the instance as unsaved so the next Save inserts a new row.
            IsNewRow = true;
        }
        #endregion

        #region ClearChangedFlags
        /// <summary>
        /// Set change flag to false on all columns
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_TranslatedStringID = false;
            changeFlag_TranslatableStringID = false;
            changeFlag_LanguageID = false;
            changeFlag_TranslatedValue = false;
        }
        #endregion


        
        #region FillMySQLParams
        /// <summary>
        /// Fills the specified params to an existing MySQL command
        /// </summary>
        /// <param name="cmd">the MySQL command that must have its CommandText and CommandType already initialized </param>
        /// <param name="ps">the params array to fill the query with</param>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null params array adds nothing; each element is added as given.
            if (ps == null) return;
            foreach (MySqlParameter p in ps)
            {
                cmd.Parameters.Add(p);
            }
        }
        #endregion

        #region Save
        
		#region Delete
		/// <summary>
        /// Deletes the row from the database represented by this object instance
        /// </summary>
        protected static void Delete(int TranslatedStringID_In)
        {
            DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where TranslatedStringID=@translatedstringid", new SqlParameter("@translatedstringid", TranslatedStringID_In));
        }
		#endregion
		
		#region Save()
        /// <summary>
        /// Determines whether the object should be inserted or updated in the database, and handles it automatically (MUST BE CALLED EXPLICITLY by calling owner)
        /// </summary>
        public virtual void Save() {
        	// The impersonation scope covers both the database call and the flag reset.
        	using (new DataLayerImpersonate()){
				// With any other database type, neither branch runs, yet the change flags below
				// are still cleared.
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer: {
						Save_SQL();
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect: {
						Save_MySQLDirect();
						break;
					}
				}
				// clear changed flags to prepare for any additional changes
				ClearChangedFlags();	
			}
        }
        #endregion
        
		#region Save_SQL
        /// <summary>
        /// Determines whether the object should be inserted or updated in the database, and handles it automatically (MUST BE CALLED EXPLICITLY by calling owner)
        /// </summary>
		protected void Save_SQL() {
            // Scope_Identity() runs in the same batch as the insert, so it returns the identity
            // made by this insert and not one made in another scope, such as by a trigger.
            if (IsNewRow) {
		        using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([TranslatableStringID], [LanguageID], [TranslatedValue]) values (@TranslatableStringID, @LanguageID, @TranslatedValue);  select Scope_Identity() as TranslatedStringID;", 
                                                    new SqlParameter("@TranslatableStringID", TranslatableStringID), 
                                                    new SqlParameter("@LanguageID", LanguageID), 
                                                    new SqlParameter("@TranslatedValue", TranslatedValue)))
                {
		            // The trailing select always returns one row, so this Read is expected to
		            // succeed; if it did not, the column lookup would throw.
		            reader.Read();
					// Scope_Identity() comes back as a numeric value, not an int, so it is
					// converted through its text form instead of cast directly.
					TranslatedStringID = Int32.Parse(reader["TranslatedStringID"].ToString());
                }
				// set this flag to false (since it is no longer a new row in the database)
				IsNewRow = false;
            }
            else {
                // Every column is written on update whatever the change flags say; the row is
                // matched on TranslatedStringID.
                Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [TranslatableStringID]=@TranslatableStringID, [LanguageID]=@LanguageID, [TranslatedValue]=@TranslatedValue where [TranslatedStringID] = @TranslatedStringID", 
                                                    new SqlParameter("@TranslatableStringID", TranslatableStringID), 
                                                    new SqlParameter("@LanguageID", LanguageID), 
                                                    new SqlParameter("@TranslatedValue", TranslatedValue), 
                                                       new SqlParameter("@TranslatedStringID", TranslatedStringID));
            }
        }
		#endregion
		
		#region Save_MySQLDirect
        /// <summary>
        /// Determines whether the object should be inserted or updated in the database, and handles it automatically (MUST BE CALLED EXPLICITLY by calling owner)
        /// </summary>
		protected void Save_MySQLDirect()
        {
            MySqlConnection cn = null;
            MySqlCommand cmd = null;
        	try
        	{
		        if (IsNewRow)
		        {
		        	// The lock wraps opening the connection, the insert and reading InsertId, so
		        	// inserts made under this shared lock run one at a time within the process.
		        	lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
						cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						cn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (TranslatableStringID, LanguageID, TranslatedValue) values (@TranslatableStringID, @LanguageID, @TranslatedValue)", cn);
			            cmd.CommandType = CommandType.Text;
			            cmd.Parameters.Add("@TranslatableStringID", TranslatableStringID);
			            cmd.Parameters.Add("@LanguageID", LanguageID);
			            cmd.Parameters.Add("@TranslatedValue", TranslatedValue);
			            cmd.ExecuteNonQuery();
						// InsertId is read from the same command that ran the insert, and
						// Convert.ToInt32 throws OverflowException if the generated id does not
						// fit in an int.
						TranslatedStringID = Convert.ToInt32(cmd.InsertId);
		        	}
					// set this flag to false (since it is no longer a new row in the database)
					IsNewRow = false;
		        }
		        else
		        {
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();
					cmd = new MySqlCommand("update " + TableName + " set TranslatableStringID=@TranslatableStringID, LanguageID=@LanguageID, TranslatedValue=@TranslatedValue where TranslatedStringID = @TranslatedStringID", cn);
		            cmd.CommandType = CommandType.Text;
                       cmd.Parameters.Add("@TranslatedStringID", TranslatedStringID);
		            cmd.Parameters.Add("@TranslatableStringID", TranslatableStringID);
		            cmd.Parameters.Add("@LanguageID", LanguageID);
		            cmd.Parameters.Add("@TranslatedValue", TranslatedValue);
		            cmd.ExecuteNonQuery();
		        }
        	}
        	finally
		    {
		        // The null checks cover an exception thrown before the command or connection was
		        // created.
		        if (cmd != null) {
		            cmd.Dispose();
		        }
		        if (cn != null) {
		            cn.Close();
		            cn.Dispose();
		        }
		    }
        }
		#endregion

        #endregion

		#region Load
		/// <summary>
		/// Load an object instance from the database based on its PK.
		/// </summary>
        private bool Load(int TranslatedStringID_In) {
            bool bRetVal = false;
        	using (new DataLayerImpersonate()){
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer: {
						bRetVal = Load_SQL(TranslatedStringID_In);
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect: {
						bRetVal = Load_MySQLDirect(TranslatedStringID_In);
						break;
					}
				}
			}
            // This also runs when no row was found, which discards any change flags set on this
            // instance before the call.
            ClearChangedFlags();
            return bRetVal;
        }
		#endregion

		#region Load_SQL
		/// <summary>
		/// Load an object instance from the database based on its PK.
		/// </summary>
        private bool Load_SQL(int TranslatedStringID_In){
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [TranslatedStringID] = @TranslatedStringID", 
												new SqlParameter("@TranslatedStringID", TranslatedStringID_In)))
            {
                // check to make sure the data reader returned results before being able to read it.
                if (!reader.Read()) // this calls reader.Read()
                    return false;

                // Clear runs only after a row has been read, so a failed lookup leaves the
                // instance's values as they were.
                Clear();
                FillRow(reader);
            }
            return true;
        }
		#endregion

		#region Load_MySQLDirect
		/// <summary>
		/// Load an object instance from the database based on its PK.
		/// </summary>
        private bool Load_MySQLDirect(int TranslatedStringID_In){
        	MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
        	try
        	{
        		cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
        		cn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where TranslatedStringID = @TranslatedStringID", cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@TranslatedStringID", TranslatedStringID_In));
				reader = cmd.ExecuteReader();

                // check to make sure the data reader returned results before being able to read it.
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
		        if (cmd != null) {
		            cmd.Dispose();
		        }
		        if (cn != null) {
		            cn.Close();
		            cn.Dispose();
		        }
		   	}
            // Reached only when a row was read and filled.
            return true;
        }
		#endregion

		#region Get
        /// <summary>
		/// Selects a single row from the database and returns an instance of TranslatedStringEntity 
		/// </summary>
		public static TranslatedStringEntity Get(int TranslatedStringID_In)
		{
			// Get returns null instead of an empty entity when no row has the given id.
			TranslatedStringEntity entity = new TranslatedStringEntity();
			if (!entity.Load(TranslatedStringID_In))
			{
				entity = null;
			}
			return entity;
  		}
		#endregion

        #region Get By TranslatedStringID Load Methods
        /// <summary>
        /// Gets a single row from the datasource based on the TranslatedStringID value
        /// </summary>
        public static TranslatedStringEntity GetByTranslatedStringID(int TranslatedStringID_In)
        {
            // Runs through GetItemFromQuery, so a miss gives null; on MySQL the SqlParameter is
            // converted before execution.
            return GetItemFromQuery("select * from " + TableName + " where TranslatedStringID = @id", new SqlParameter("@id", TranslatedStringID_In));
        }
        #endregion
        #region FillRow
        /// <summary>
        /// Fills the row.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void FillRow(IDataReader reader)
        {
			// The MySQL branch maps DBNull to 0 or an empty string and converts any numeric column
			// type through Convert; the other branch casts directly, which throws
			// InvalidCastException on DBNull or on a column that is not exactly int or string.
			if (DataLayerGenerator_Settings.IsMySQLDirect) {
				object val = reader["TranslatedStringID"];
				if (val == System.DBNull.Value) {
					TranslatedStringID = 0;
				} else {
					TranslatedStringID = System.Convert.ToInt32(val);
				}
				val = reader["TranslatableStringID"];
				if (val == System.DBNull.Value) {
					TranslatableStringID = 0;
				} else {
					TranslatableStringID = System.Convert.ToInt32(val);
				}
				val = reader["LanguageID"];
				if (val == System.DBNull.Value) {
					LanguageID = 0;
				} else {
					LanguageID = System.Convert.ToInt32(val);
				}
				val = reader["TranslatedValue"];
				if (val == System.DBNull.Value) {
					TranslatedValue = string.Empty;
				} else {
					TranslatedValue = val.ToString();
				}
            } else {
                TranslatedStringID = (int)reader["TranslatedStringID"];
                TranslatableStringID = (int)reader["TranslatableStringID"];
                LanguageID = (int)reader["LanguageID"];
                TranslatedValue = (string)reader["TranslatedValue"];
            }
            // The setters above raise change flags, so flags are cleared after filling, and the
            // row is marked as existing so the next Save updates instead of inserting.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion 

        #region GetListFromQuery

        #region GetListFromQuery
        /// <summary>
        /// Gets the list from a SQL query
        /// </summary>
        /// <param name="query">the query to execute</param>
        /// <param name="parameters">the parameters (optional) to be added to the SqlCommand</param>
        public static List<TranslatedStringEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
			List<TranslatedStringEntity> results;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					// An empty extras array makes the custom-field loop do nothing.
					results = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
			    }
			    else
			    {
					results = GetListFromQuery_SQL(query, new string[0], parameters);
			    }
			}
			return results;
        }
        #endregion
    
        #region GetListFromQuery_SQL
        /// <summary>
        /// Gets the list from a SQL query
        /// </summary>
        /// <param name="query">the query to execute</param>
        /// <param name="extras">the extra(custom) columns not belonging to the [TranslatedStrings] table  to return</param>
        /// <param name="parameters">the parameters (optional) to be added to the SqlCommand</param>
		public static List<TranslatedStringEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
		    List<TranslatedStringEntity> toreturn  = new List<TranslatedStringEntity>();
            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    TranslatedStringEntity m = new TranslatedStringEntity();
                    m.FillRow(reader);
					// add any extras to the dictionary, with the column name as the key, for easy retrieval
					foreach (string e in extras) {
						// The reader indexer throws if the query did not return a column with this
						// name; SQL NULL is stored as DBNull.Value, not null.
						m.htExtras[e] = reader[e];
					}
					
                    toreturn .Add(m);
                }
            }
            return toreturn ;
        }
		#endregion
		
		#region GetListFromQuery_MySQLDirect
        /// <summary>
        /// Gets the list from a SQL query
        /// </summary>
        /// <param name="query">the query to execute</param>
        /// <param name="extras">the extra(custom) columns not belonging to the [TranslatedStrings] table  to return</param>
        /// <param name="parameters">the parameters (optional) to be added to the SqlCommand</param>
		public static List<TranslatedStringEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
		    List<TranslatedStringEntity> toreturn  = new List<TranslatedStringEntity>();
			// The query text and SqlParameters are turned into their MySQL form here, so callers
			// can pass SqlParameter to both back ends.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
        	try
        	{
        		cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
        		cn.Open();
				cmd = new MySqlCommand(data.query, cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, data.parameters);
				reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    TranslatedStringEntity m = new TranslatedStringEntity();
                    m.FillRow(reader);
					// add any extras to the dictionary, with the column name as the key, for easy retrieval
					foreach (string e in extras) {
						m.htExtras[e] = reader[e];
					}
					
                    toreturn .Add(m);
                }
            }
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
		        if (cmd != null) {
		            cmd.Dispose();
		        }
		        if (cn != null) {
		            cn.Close();
		            cn.Dispose();
		        }
		   	}
            return toreturn ;
        }
		#endregion

		#region GetListFromQueryWithCustomFields
        /// <summary>
        /// Gets the list from a SQL query, including the extra(custom) fields specified in the extras param
        /// </summary>
        /// <param name="query">the query to execute</param>
        /// <param name="extras">the extra(custom) columns not belonging to the [TranslatedStrings] table  to return</param>
        /// <param name="parameters">the parameters (optional) to be added to the SqlCommand</param>
		public static List<TranslatedStringEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TranslatedStringEntity> results;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					results = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					results = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return results;
        }
		#endregion

		#region GetItemFromQuery
        /// <summary>
        /// Gets a single TranslatedStringEntity  instance from the specified query
        /// </summary>
        public static TranslatedStringEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
			// Starting with an empty list means an unknown database type also returns null.
			List<TranslatedStringEntity> rows = new List<TranslatedStringEntity>();
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer: {
						rows = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect: {
						rows = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
					}
				}
			}
			// No rows gives null; when several rows match, only the first is kept.
			if (rows.Count == 0)
				return null;

			return rows[0];
		}
		#endregion

        #endregion


        #region GetAll
		/// <summary>
		/// Gets all rows from the database.
		/// </summary>
		public static List<TranslatedStringEntity> GetAll()
		{
			// With no ordering, rows come back in whatever order the database returns them.
			return GetAll(null);
		}


		/// <summary>
		/// Gets all rows from the database, using the string specified as the ORDER BY clause
		/// </summary>
		/// <param name="orderby">a valid SQL ORDER BY clause</param>
		public static List<TranslatedStringEntity> GetAll(string orderby)
		{
			string sql = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				// orderby is appended as given, so it must be valid ORDER BY text for the active
				// database.
				sql = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + sql);
		}
		#endregion

        #region GetDictionary
        /// <summary>
        /// Gets a dictionary of all entities, using the TranslatedStringID value as the Dictionary Key
        /// </summary>
        public static Dictionary<int, TranslatedStringEntity> GetDictionary()
        {
            Dictionary<int, TranslatedStringEntity> dict = new Dictionary<int, TranslatedStringEntity>();

            List<TranslatedStringEntity> all = GetAll();
            foreach (TranslatedStringEntity entity in all)
            {
                // The indexer is used instead of Add, so a repeated id keeps the last entity
                // instead of throwing.
                dict[ entity.TranslatedStringID] = entity;
            }
            
            return dict;
        }
        #endregion
        #region GetAll List By Range Methods

        #region GetListByPage
        /// <summary>
        /// Gets the specified page item index and page size.
        /// </summary>
        /// <param name="pageindex">Index of the page.</param>
        /// <param name="pagesize">Size of the page.</param>
        /// <param name="select">The select statement used to retrieve the data</param>
        /// <param name="from">The from statement used to retrieve the data</param>
        /// <param name="orderby">The orderby used to retrieve the data</param>
        /// <param name="where">The where statement used to retrieve the data</param>
        /// <param name="totalItems">Count of the total items.  This is an 'out' parameter used to return the total items when paging.</param>
        /// <param name="parms">the parameters (optional) to be added to the SqlCommand</param>
        public static List<TranslatedStringEntity> GetListByPage(int pageindex , int pagesize , string select , string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex is zero-based: page 2 with a page size of 10 skips 20 rows.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        #endregion

        #region GetListByRange
        /// <summary>
        /// Gets all rows from the database by the range you specify.  For example, to get the first ten entries
        /// you set skip to 0 and take to 10.  To get entries 20-30, you set skip to 20 and take to 10.
        /// </summary>
        /// <param name="skip">The amount of rows to skip</param>
        /// <param name="take">The amount of rows to return from the start of the skipped rows</param>
        /// <param name="select">The select statement used to retrieve the data</param>
        /// <param name="from">The from statement used to retrieve the data</param>
        /// <param name="orderby">The orderby used to retrieve the data</param>
        /// <param name="where">The where statement used to retrieve the data</param>
        /// <param name="totalItems">Count of the total items.  This is an 'out' parameter used to return the total items when paging.</param>
        /// <param name="parms">the parameters (optional) to be added to the SqlCommand</param>
        public static List<TranslatedStringEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
            {
                // Both paths need an ordering: the ranged query is built around it, and the
                // in-memory slice only means something over a sorted list.
                throw new System.ArgumentException("orderby is required");
            }
            List<SqlParameter> lstParams = new List<SqlParameter>(parms);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The format arguments are given as from, then select, so {1} is the select list and
            // {0} the source. Example: select "*", from "T" and where "a=1" give "select * from T
            // where a=1 ".
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }
            // When ConvertToRangedQuery gives back null or an empty string, the else branch loads
            // every matching row and slices the range in memory.
            string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString() , orderby, skip, take);
            if (!string.IsNullOrEmpty(query))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    sb.AppendFormat("where {0} ", where);
                }
                // The count uses the same from, where and parameters as the page query but no
                // ordering, so it counts all matching rows, not only the page.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), lstParams.ToArray());
                return GetListFromQuery(query, lstParams.ToArray());
            }
            else
            {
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
                List<TranslatedStringEntity> fullList = new List<TranslatedStringEntity>(GetListFromQuery(sb.ToString(), lstParams.ToArray()));

                int start = skip;
                // A skip at or past the end returns an empty list instead of throwing.
                if (start >= fullList.Count) return new List<TranslatedStringEntity>();

                // Example: with 25 rows, skip 20 and take 10, size is min(10, 5) = 5 and rows 20
                // to 24 are returned. A negative skip or take makes GetRange throw
                // ArgumentOutOfRangeException.
                int size = Math.Min(take, fullList.Count - start);

                List<TranslatedStringEntity> rangeList = new List<TranslatedStringEntity>();
                rangeList.AddRange(fullList.GetRange(start, size));
                totalItems = fullList.Count;
                return rangeList;
            }


        }
        #endregion

        #endregion

        #region Get By FK Load Methods

        #region GetByLanguageID
        /// <summary>
        /// Gets the records via an index lookup, based on the LanguageID_In value
        /// </summary>
		public static List<TranslatedStringEntity> GetByLanguageID(int LanguageID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where LanguageID = @id", new SqlParameter("@id", LanguageID_In));

        
        }

		/// <summary>
        /// Gets the records via an index lookup, based on the LanguageID_In value
        /// </summary>
		public static List<TranslatedStringEntity> GetByLanguageID(int LanguageID_In, string orderBy)
        {
            // orderBy is appended after the where clause as given; an empty value leaves the query
            // ending in "order by ".
            return GetListFromQuery("select * from " + TableName + " where LanguageID = @id order by " + orderBy, new SqlParameter("@id", LanguageID_In));

        
        }
        #endregion
        #region GetByTranslatableStringID
        /// <summary>
        /// Gets the records via an index lookup, based on the TranslatableStringID_In value
        /// </summary>
		public static List<TranslatedStringEntity> GetByTranslatableStringID(int TranslatableStringID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where TranslatableStringID = @id", new SqlParameter("@id", TranslatableStringID_In));

        
        }

		/// <summary>
        /// Gets the records via an index lookup, based on the TranslatableStringID_In value
        /// </summary>
		public static List<TranslatedStringEntity> GetByTranslatableStringID(int TranslatableStringID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where TranslatableStringID = @id order by " + orderBy, new SqlParameter("@id", TranslatableStringID_In));

        
        }
        #endregion
        #endregion


		#endregion

        #endregion
        
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TranslatedStringEntityBase class.
        /// </summary>
        public TranslatedStringEntityBase() {}

        #endregion
    }
}
