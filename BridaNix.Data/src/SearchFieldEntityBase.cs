/*
 * Maps rows of the SearchFields table to objects that track which columns were edited, and reads
 * and writes them against either SQL Server or MySQL, chosen at run time from
 * DataLayerGenerator_Settings. Property setters raise a change flag whenever a value differs, and
 * Clear, FillRow, Load and Save lower those flags. IsNewRow decides whether Save inserts or
 * updates. Single rows arrive through Get, which calls Load and a backend-specific loader, while
 * every list query ends in GetListFromQuery_SQL or GetListFromQuery_MySQLDirect, which build one
 * SearchFieldEntity per result row through FillRow. Paging builds on those list queries, either
 * through a ranged query from DataLayerShortcut or by slicing a full result in memory.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Collections.Generic;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Web;
using System.Text;

namespace BridaNix.Data
{
	/// <summary>
	/// Marked serializable, so any values stored with AddCustomField travel with the object and
	/// must themselves be serializable when it is serialized.
	/// </summary>
	[Serializable]
	public class SearchFieldEntityBase : EntityBase
	{
        /// <summary>
        /// Equal to the default of the ID field and to what Clear writes back, so an ID equal to
        /// DBNOKEY matches a fresh or cleared entity.
        /// </summary>
        public const int DBNOKEY = 0;
        /// <summary>
        /// Backing field for the primary key; the save methods send it as a column value on insert
        /// and use it in the update's where clause to find the row.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _SearchFieldID = 0;
        /// <summary>
        /// Each changeFlag_ field is raised by its property setter when a new value differs from
        /// the stored one, and is lowered only by ClearChangedFlags, which Clear, FillRow, Load and
        /// Save call; the saves themselves write every column whatever the flags say.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SearchFieldID = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_EnglishName = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isKBField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_isKBField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isTicketField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_isTicketField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isTicketCommentField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_isTicketCommentField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isChatField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_isChatField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isChatCommentField = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_isChatCommentField = false;
		
		#region Class-static members

        /// <summary>
        /// Static so queries can name the table without an instance. Under SQL Server the prefixed
        /// name is bracketed and qualified with the dbo schema; otherwise it is the bare prefix
        /// followed by SearchFields.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "SearchFields]";
                }
                else
                {
                    return Constants.DBPrefix + "SearchFields";
                }
            }
        }
		#endregion Class-static members

		#region Public Properties
		/// <summary>
		/// Assigning the current value again leaves the change flag as it was, and only a differing
		/// value raises it. The backing field is written either way.
		/// </summary>
		public int SearchFieldID
		{
			[DebuggerStepThrough]  
			get
			{
				return _SearchFieldID;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (value != _SearchFieldID)
				{
					changeFlag_SearchFieldID = true;
				}
				_SearchFieldID = value;
			}
		}
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _EnglishName = string.Empty;
		public string EnglishName
		{
			[DebuggerStepThrough]  
			get
			{
				return _EnglishName;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				// Because the flag is tested first, once raised it stays raised, even if the name
				// is later set back to its loaded value; the bool properties below reach the same
				// result through a single comparison.
				if (!changeFlag_EnglishName && value != _EnglishName)
				{
					changeFlag_EnglishName = true;
				}
				_EnglishName = value;
			}
		}
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _DisplayName = string.Empty;
		public string DisplayName
		{
			[DebuggerStepThrough]  
			get
			{
				return _DisplayName;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (!changeFlag_DisplayName && value != _DisplayName)
				{
					changeFlag_DisplayName = true;
				}
				_DisplayName = value;
			}
		}
		/// <summary>
		/// Like the four flags that follow, this bool is written as 1 or 0 on MySQL, passed as a
		/// bool parameter on SQL Server, and read back with Convert.ToBoolean.
		/// </summary>
		public bool isKBField
		{
			[DebuggerStepThrough]  
			get
			{
				return _isKBField;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (value != _isKBField)
				{
					changeFlag_isKBField = true;
				}
				_isKBField = value;
			}
		}
		public bool isTicketField
		{
			[DebuggerStepThrough]  
			get
			{
				return _isTicketField;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (value != _isTicketField)
				{
					changeFlag_isTicketField = true;
				}
				_isTicketField = value;
			}
		}
		public bool isTicketCommentField
		{
			[DebuggerStepThrough]  
			get
			{
				return _isTicketCommentField;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (value != _isTicketCommentField)
				{
					changeFlag_isTicketCommentField = true;
				}
				_isTicketCommentField = value;
			}
		}
		public bool isChatField
		{
			[DebuggerStepThrough]  
			get
			{
				return _isChatField;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (value != _isChatField)
				{
					changeFlag_isChatField = true;
				}
				_isChatField = value;
			}
		}
		public bool isChatCommentField
		{
			[DebuggerStepThrough]  
			get
			{
				return _isChatCommentField;
			}
			[DebuggerStepThrough]  
			set 
			{ 
				if (value != _isChatCommentField)
				{
					changeFlag_isChatCommentField = true;
				}
				_isChatCommentField = value;
			}
		}
		#endregion Public Properties
		
        #region Static Utility Methods
        /// <summary>
        /// Builds the bracketed column list for this table, optionally qualified. With "t" the
        /// result starts "t.[SearchFieldID],t.[EnglishName]"; with null or an empty string the
        /// names are bare, as in "[SearchFieldID],[EnglishName]". The order matches the insert
        /// column order in the save methods.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return String.Format("{0}[SearchFieldID],{0}[EnglishName],{0}[DisplayName],{0}[isKBField],{0}[isTicketField],{0}[isTicketCommentField],{0}[isChatField],{0}[isChatCommentField]", String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
        #endregion

        #region Public Instance Methods

        #region CustomFields
        /// <summary>
        /// Holds extra result columns beyond the mapped ones, keyed case-insensitively so "Score"
        /// and "score" name the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// A missing key makes TryGetValue leave val at null, so an absent field and one stored as
		/// null look the same to callers. A null fieldName throws ArgumentNullException from the
		/// dictionary.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
            object val;
            htExtras.TryGetValue(fieldName, out val);
            return val;
		}
		/// <summary>
		/// Uses the indexer, so adding a name that is already present replaces its value rather
		/// than throwing. Entries here raise no change flag and are not written by either save
		/// method.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}
        #endregion

        #region Misc Methods
        /// <summary>
        /// Resets every column to its default by writing the backing fields directly, so no setter
        /// raises a flag. It then lowers all flags and marks the row as new, which makes the next
        /// Save an insert.
        /// </summary>
        public void Clear()
        {
            _SearchFieldID = 0;
            _EnglishName = string.Empty;
            _DisplayName = string.Empty;
            _isKBField = false;
            _isTicketField = false;
            _isTicketCommentField = false;
            _isChatField = false;
            _isChatCommentField = false;
            ClearChangedFlags();
            IsNewRow = true;
        }

        /// <summary>
        /// Run after each load and save, so a raised flag means the property was changed since the
        /// last of those.
        /// </summary>
        public void ClearChangedFlags()
		{
			changeFlag_SearchFieldID = false;
            changeFlag_EnglishName = false;
            changeFlag_DisplayName = false;
            changeFlag_isKBField = false;
            changeFlag_isTicketField = false;
            changeFlag_isTicketCommentField = false;
            changeFlag_isChatField = false;
            changeFlag_isChatCommentField = false;
        }
        #endregion

        #endregion

		#region Non-Public / Private Members

        /// <summary>
        /// Chooses insert over update in both save paths. True for a fresh or cleared object; set
        /// false once an insert returns or FillRow copies a row in.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        #region MySql Utility Methods
        /// <summary>
        /// Copies each parameter onto the command; a null array adds nothing instead of throwing.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps != null)
            {
                foreach (MySqlParameter p in ps)
                {
                    cmd.Parameters.Add(p);
                }
            }
        }       
        #endregion
        #region Static Helper Methods
        /// <summary>
        /// Delete this entity from the database.  Provide SearchFieldID_In to specify which row to delete.
        /// </summary>
        protected static void Delete(int SearchFieldID_In)
        {
            // Static and keyed only by the passed ID, so it leaves any loaded instance, its
            // IsNewRow and its flags untouched; the statement carries one SqlParameter and runs
            // through DataLayerShortcut.
            DataLayerShortcut.ExecuteNonQuery(
            	  "delete from " + TableName + " where SearchFieldID=@searchfieldid", new SqlParameter("@searchfieldid", SearchFieldID_In));
        }
        /// <summary>
        /// Attempt to save. If new row then insert, else update.
        /// </summary>
        public virtual void Save()
        {
        	// The backend branch and the flag reset both run inside the impersonation scope. Flags
        	// are lowered only when the chosen save returns; an exception from the database skips
        	// ClearChangedFlags and leaves them raised.
        	using(new DataLayerImpersonate()) {
        		if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
		            Save_SQL();
				} else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					Save_MySQLDirect();
				}
                ClearChangedFlags();
        	}
        }


        /// <summary>
        /// The insert sends SearchFieldID from the object, so the caller supplies the key, and it
        /// runs through ExecuteReader followed by a single Read. The update sets every column
        /// except SearchFieldID from the current properties, whether flagged or not, and matches
        /// the row by that ID. Changing SearchFieldID on a loaded entity therefore makes the update
        /// target a different row.
        /// </summary>
        protected void Save_SQL()
        {
            // insert or update based on whether or not this is a new row (if the key was set or not)
            if (IsNewRow)
            {
                // do insert
                using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + TableName + " ([SearchFieldID], [EnglishName], [DisplayName], [isKBField], [isTicketField], [isTicketCommentField], [isChatField], [isChatCommentField]) values (@SearchFieldID, @EnglishName, @DisplayName, @isKBField, @isTicketField, @isTicketCommentField, @isChatField, @isChatCommentField)", 
                    new SqlParameter("@SearchFieldID", this.SearchFieldID), 
                    new SqlParameter("@EnglishName", this.EnglishName), 
                    new SqlParameter("@DisplayName", this.DisplayName), 
                    new SqlParameter("@isKBField", this.isKBField), 
                    new SqlParameter("@isTicketField", this.isTicketField), 
                    new SqlParameter("@isTicketCommentField", this.isTicketCommentField), 
                    new SqlParameter("@isChatField", this.isChatField), 
                    new SqlParameter("@isChatCommentField", this.isChatCommentField)))
                {
                    // The reader is advanced once and disposed by the using block; none of its
                    // data is used.
                    reader.Read();
                }
                // Set only after the statement completes, so a failed insert leaves the row marked
                // new and a retry will insert again.
                IsNewRow = false;
            }
            else
            {
                // do update
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName, [isKBField]=@isKBField, [isTicketField]=@isTicketField, [isTicketCommentField]=@isTicketCommentField, [isChatField]=@isChatField, [isChatCommentField]=@isChatCommentField where [SearchFieldID] = @SearchFieldID", 
                    new SqlParameter("@SearchFieldID", this.SearchFieldID), 
                    new SqlParameter("@EnglishName", this.EnglishName), 
                    new SqlParameter("@DisplayName", this.DisplayName), 
                    new SqlParameter("@isKBField", this.isKBField), 
                    new SqlParameter("@isTicketField", this.isTicketField), 
                    new SqlParameter("@isTicketCommentField", this.isTicketCommentField), 
                    new SqlParameter("@isChatField", this.isChatField), 
                    new SqlParameter("@isChatCommentField", this.isChatCommentField));
            }
        }

        /// <summary>
        /// Mirrors Save_SQL for MySQL with explicit connection handling, sending bool properties as
        /// 1 or 0. Only the insert runs under the lock on
        /// DataLayerGenerator_Settings.ensureNoOtherSaves, so inserts that take it run one at a
        /// time, while updates run without it. The finally block disposes the command and closes
        /// the connection on both paths, even when opening or executing throws.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try 
            {
                 // insert or update based on whether or not this is a new row (if the key was set or not)
                if (IsNewRow)
                {
                    // do insert
                    lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING); 
                        conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (SearchFieldID, EnglishName, DisplayName, isKBField, isTicketField, isTicketCommentField, isChatField, isChatCommentField) values (@SearchFieldID, @EnglishName, @DisplayName, @isKBField, @isTicketField, @isTicketCommentField, @isChatField, @isChatCommentField)", conn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.Add("@SearchFieldID", this.SearchFieldID);
                        cmd.Parameters.Add("@EnglishName", this.EnglishName);
                        cmd.Parameters.Add("@DisplayName", this.DisplayName);
                        cmd.Parameters.Add("@isKBField", this.isKBField ? 1 : 0);
                        cmd.Parameters.Add("@isTicketField", this.isTicketField ? 1 : 0);
                        cmd.Parameters.Add("@isTicketCommentField", this.isTicketCommentField ? 1 : 0);
                        cmd.Parameters.Add("@isChatField", this.isChatField ? 1 : 0);
                        cmd.Parameters.Add("@isChatCommentField", this.isChatCommentField ? 1 : 0);
                        cmd.ExecuteNonQuery();
                    }
                    // As in Save_SQL, reached only when the insert did not throw.
                    IsNewRow = false;
                }
                else
                {
                    // do update
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING); 
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName + " set EnglishName=@EnglishName, DisplayName=@DisplayName, isKBField=@isKBField, isTicketField=@isTicketField, isTicketCommentField=@isTicketCommentField, isChatField=@isChatField, isChatCommentField=@isChatCommentField where SearchFieldID = @SearchFieldID", conn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.Add("@SearchFieldID", this.SearchFieldID);
                    cmd.Parameters.Add("@EnglishName", this.EnglishName);
                    cmd.Parameters.Add("@DisplayName", this.DisplayName);
                    cmd.Parameters.Add("@isKBField", this.isKBField ? 1 : 0);
                    cmd.Parameters.Add("@isTicketField", this.isTicketField ? 1 : 0);
                    cmd.Parameters.Add("@isTicketCommentField", this.isTicketCommentField ? 1 : 0);
                    cmd.Parameters.Add("@isChatField", this.isChatField ? 1 : 0);
                    cmd.Parameters.Add("@isChatCommentField", this.isChatCommentField ? 1 : 0);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns whether a row with the given ID was found. On a miss the loaders return before
        /// Clear, so the object keeps its earlier values. ClearChangedFlags still runs afterwards,
        /// outside the impersonation scope. For a database type other than the two handled here the
        /// result is false.
        /// </summary>
        private bool Load(int SearchFieldID_In)
        {
            bool returnValue = false;
        	using(new DataLayerImpersonate()) {
                
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    returnValue = Load_SQL(SearchFieldID_In);
                }
                else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    returnValue = Load_MySQLDirect(SearchFieldID_In);
                }
        	}
            ClearChangedFlags();
            return returnValue;
        }
        /// <summary>
        /// Reads only the first row of select *, and FillRow needs the table's column names to be
        /// present in that result.
        /// </summary>
        private bool Load_SQL(int SearchFieldID_In)
        {
            using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [SearchFieldID] = @SearchFieldID", new SqlParameter("@SearchFieldID", SearchFieldID_In)))
            {
                if (!reader.Read())
                    return false;

                // Clear sets IsNewRow back to true and lowers the flags; FillRow then overwrites
                // every mapped column and marks the row as existing.
                this.Clear();
                FillRow(reader);                
            }
            return true;
        }
        /// <summary>
        /// Same contract as Load_SQL. Returning false from inside try still runs finally, so the
        /// reader, command and connection are released on a miss as well as on a hit.
        /// </summary>
        private bool Load_MySQLDirect(int SearchFieldID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try 
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING); 
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where SearchFieldID = @SearchFieldID", conn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@SearchFieldID", SearchFieldID_In));
                reader = cmd.ExecuteReader();
                if (reader == null || !reader.Read())
                    return false;

                this.Clear();                
                FillRow(reader); 
            }
            finally
            {
                // The reader is closed before the command and connection, since an open data
                // reader keeps its connection busy.
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a new SearchFieldEntity filled from the row, or null when no row has that ID, so
        /// callers must check for null.
        /// </summary>
        public static SearchFieldEntity Get(int SearchFieldID_In)
        {
            SearchFieldEntity e = new SearchFieldEntity();
            if (!e.Load(SearchFieldID_In))
                e = null;
            return e;
        }

        /// <summary>
        /// Copies one row from any IDataReader into the properties through their setters, then
        /// lowers the flags those setters raised and marks the row existing, so a filled entity
        /// saves as an update. Under MySQL a DBNull column falls back to 0, an empty string or
        /// false. Otherwise the casts and Convert.ToBoolean need non-null values of the expected
        /// types and throw InvalidCastException on DBNull.
        /// </summary>
        public void FillRow(System.Data.IDataReader reader)
        {
			if(DataLayerGenerator_Settings.IsMySQLDirect){
				
                object val;
                
                val = reader["SearchFieldID"];
                if (val == DBNull.Value) SearchFieldID = 0;
                else SearchFieldID = Convert.ToInt32(val);

                val = reader["EnglishName"];
                if (val == DBNull.Value) EnglishName = String.Empty;
                else EnglishName = val.ToString();

                val = reader["DisplayName"];
                if (val == DBNull.Value) DisplayName = String.Empty;
                else DisplayName = val.ToString();

                // Convert.ToBoolean maps a numeric value, such as the 1 or 0 written by
                // Save_MySQLDirect, to a bool; any non-zero number gives true.
                val = reader["isKBField"];
                if (val == DBNull.Value) isKBField = false;
                else isKBField = Convert.ToBoolean(val);

                val = reader["isTicketField"];
                if (val == DBNull.Value) isTicketField = false;
                else isTicketField = Convert.ToBoolean(val);

                val = reader["isTicketCommentField"];
                if (val == DBNull.Value) isTicketCommentField = false;
                else isTicketCommentField = Convert.ToBoolean(val);

                val = reader["isChatField"];
                if (val == DBNull.Value) isChatField = false;
                else isChatField = Convert.ToBoolean(val);

                val = reader["isChatCommentField"];
                if (val == DBNull.Value) isChatCommentField = false;
                else isChatCommentField = Convert.ToBoolean(val);

			} else {
                // Direct unboxing needs an int column here; a bigint or null value throws rather
                // than converting.
                this.SearchFieldID = (int)reader["SearchFieldID"];
                this.EnglishName = (string)reader["EnglishName"];
                this.DisplayName = (string)reader["DisplayName"];
                this.isKBField = Convert.ToBoolean(reader["isKBField"]);
                this.isTicketField = Convert.ToBoolean(reader["isTicketField"]);
                this.isTicketCommentField = Convert.ToBoolean(reader["isTicketCommentField"]);
                this.isChatField = Convert.ToBoolean(reader["isChatField"]);
                this.isChatCommentField = Convert.ToBoolean(reader["isChatCommentField"]);
			}
            IsNewRow = false;
            ClearChangedFlags();
        }
                
        /// <summary>
        /// Runs a caller-written query whose rows must carry all eight mapped columns. Parameters
        /// are always SqlParameter, any type other than MySQLDirect takes the SQL Server path, and
        /// no custom fields are copied.
        /// </summary>
        public static List<SearchFieldEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchFieldEntity> returnList;           
        	
        	using(new DataLayerImpersonate()) {   
              
                if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) 
                {
                	returnList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
                }
                else
                {
	                returnList = GetListFromQuery_SQL(query, new string[]{}, parameters);
		        }
        	
            }            
            return returnList;
        }

        /// <summary>
        /// Builds one entity per row in reader order. Each name in extras is read from the same row
        /// and stored in htExtras after FillRow, so a name missing from the result makes the
        /// reader's indexer throw. An empty result gives an empty list, never null.
        /// </summary>
        public static List<SearchFieldEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchFieldEntity> returnList = new List<SearchFieldEntity>();
			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters)){
				while (reader.Read())
				{
				    SearchFieldEntity e = new SearchFieldEntity();
				    e.FillRow(reader);
				    foreach(string extra in extras)
				    {
				        e.htExtras[extra] = reader[extra];
				    }
				    returnList.Add(e);
				}
		   }
           return returnList;
        }
        /// <summary>
        /// Rewrites the SQL Server style query and parameters through
        /// DataLayerGenerator_Settings.ConvertParametersToMySQLDirect and runs the result. Rows are
        /// then read as in GetListFromQuery_SQL. The conversion runs before any connection opens,
        /// so a failure there leaves nothing to release.
        /// </summary>
        public static List<SearchFieldEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchFieldEntity> returnList = new List<SearchFieldEntity>();
            
            DataLayerGenerator_Settings.ConvertedMySqlDirectData info = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try 
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING); 
                conn.Open();
                cmd = new MySqlCommand(info.query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, info.parameters);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    SearchFieldEntity e = new SearchFieldEntity();
                    e.FillRow(reader);
                    foreach(string extra in extras)
                    {
                        e.htExtras[extra] = reader[extra];
                    }
                    returnList.Add(e);
                }
            }
            finally
            {
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return returnList;
        }
    
        /// <summary>
        /// Same as GetListFromQuery, but copies the named extras into each entity so they can be
        /// read back with GetCustomField. An unrecognised database type falls to the SQL Server
        /// path through the default label.
        /// </summary>
        public static List<SearchFieldEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchFieldEntity> returnList;
        	using(new DataLayerImpersonate()) {   
                switch(DataLayerGenerator_Settings.type) 
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);                        
                        break;
                    case DataLayerGenerator_DatabaseType.SqlServer:
                    default:
                        returnList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }            
            return returnList;
        }
        /// <summary>
        /// Loads every matching row and returns the first, or null when there are none, so which
        /// row comes back depends on the query's own ordering. For a type that is neither SqlServer
        /// nor MySQLDirect the list stays empty and null is returned.
        /// </summary>
        public static SearchFieldEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<SearchFieldEntity> returnList = new List<SearchFieldEntity>();
            
            using(new DataLayerImpersonate()) {   
                switch(DataLayerGenerator_Settings.type) 
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnList = GetListFromQuery_SQL(query, new string[] {}, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                        break;
                }
            }

            if (returnList.Count == 0)
                return null;
            else
                return returnList[0];
        }

        /// <summary>
        /// Get all records from the table
        /// </summary>
        /// <returns></returns>
        public static List<SearchFieldEntity> GetAll()
        {
            // Passing null skips the order by clause in the overload below.
            return GetAll(null);
        }        
        /// <summary>
        /// Get all records from the table, ordered by the specified SQL clause (orderby)
        /// Example, to order by the LastName of a table in desc order, pass in "LastName desc"
        /// </summary>
        /// <returns></returns>
        public static List<SearchFieldEntity> GetAll(string orderby)
        {
            // The orderby text is appended as given, so it must be valid SQL for the active
            // backend.
            string orderbyClause = "";
            if (!String.IsNullOrEmpty(orderby))
            {
                orderbyClause = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + orderbyClause);
        }

        /// <summary>
        /// Get all records from the table and puts them into a dictionary keyed by SearchFieldID
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, SearchFieldEntity> GetDictionary()
        {
            // Keys by SearchFieldID; if two rows share an ID, the later one in the result replaces
            // the earlier.
            Dictionary<int, SearchFieldEntity> returnDictionary = new Dictionary<int,SearchFieldEntity>();
            List<SearchFieldEntity> list = GetAll();
            foreach (SearchFieldEntity value in list)
            {
                returnDictionary[value.SearchFieldID] = value;
            }
            return returnDictionary;
        }

		/// <summary>
		/// Perform a paged query and get a list of items
		/// </summary>
		/// <param name="pageindex">Zero-based page index (first page is 0, second page is 1, etc.)</param>
		/// <param name="pagesize">Size of each page (number of items to return on a given page)</param>
		/// <param name="select">The SELECT clause of the SQL query</param>
		/// <param name="from">The FROM clause of the SQL query</param>
		/// <param name="orderby">The ORBERBY clause of the SQL query</param>
		/// <param name="where">The WHERE clause of the SQL query</param>
        /// <param name="totalItems">This value will be updated to reflect the total number of items that matched the specified WHERE clause if the query could be performed successfully</param>
		/// <param name="parms">Parameters to put into the WHERE clause</param>
		/// <returns></returns>
		public static List<SearchFieldEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out  int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
		    // zero based index conversion into 'skip' row number
		    int skip = pageindex * pagesize;

		    // default total items
		    totalItems = 0;

		    // The skip is pageindex times pagesize, so page 2 with a pagesize of 10 skips 20 rows
		    // and asks for rows 20 to 29. GetListByRange assigns totalItems itself, replacing the
		    // zero written above.
		    return GetListByRange(skip, pagesize, select, from, orderby, where, out totalItems, parms);
	    }
        
		/// <summary>
		/// Perform a ranged query and get a list of items
		/// </summary>
        /// <param name="skip">Desired starting row number (zero-based)</param>
        /// <param name="take">Desired number of rows to retrieve (must be > 0)</param>
		/// <param name="select">The SELECT clause of the SQL query</param>
		/// <param name="from">The FROM clause of the SQL query</param>
		/// <param name="orderby">The ORBERBY clause of the SQL query</param>
		/// <param name="where">The WHERE clause of the SQL query</param>
        /// <param name="totalItems">This value will be updated to reflect the total number of items that matched the specified WHERE clause if the query could be performed successfully</param>
		/// <param name="parms">Parameters to put into the WHERE clause</param>
		/// <returns></returns>
        public static List<SearchFieldEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
        {
            // totalItems stays 0 if an exception escapes, and on the in-memory path when skip
            // reaches past the end of the result.
            totalItems = 0;

            if (String.IsNullOrEmpty(orderby))
            {
                // this is needed for ordering against duplicates (while paging and sorting by duplicate fields)
                throw new ArgumentException("orderby is required");
            }

            // Copies the parameters so the count query and the range query get the same set; a
            // parms array passed explicitly as null makes this constructor throw
            // ArgumentNullException.
            List<SqlParameter> allParms = new List<SqlParameter>(parms);
            
            // determine if we can run our "optimized" where query
            StringBuilder cmdText = new StringBuilder();
            // The format arguments are swapped on purpose: {0} is from and {1} is select, giving
            // "select <select> from <from> ".
            cmdText.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where))
            {
                cmdText.AppendFormat("where {0} ", where);
            }
                        
            // The unordered base query goes to DataLayerShortcut.ConvertToRangedQuery together
            // with orderby, skip and take. A non-empty result selects the path that runs the count
            // and the range as separate queries; an empty one selects the in-memory path.
            string pagedQuery = DataLayerShortcut.ConvertToRangedQuery(cmdText.ToString(), orderby, skip, take);
            
            if (!String.IsNullOrEmpty(pagedQuery))
            {
                // perform a smarter query where we grab the total count and the current range
                // compute the total count of items                
                cmdText.Length = 0;
                cmdText.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where))
                {
                    cmdText.AppendFormat("where {0} ", where);
                }        
                // The count uses the same from and where text and the same parameters as the
                // range, so totalItems counts all matches regardless of skip and take.
                totalItems = DataLayerShortcut.ExecuteScalar(cmdText.ToString(), allParms.ToArray());

                // load the range we want to load
                return GetListFromQuery(pagedQuery, allParms.ToArray());
            }
            else
            {
                cmdText.Length = 0;
                // cannot run the "smart" query, so do the query the dumb way and then compyute the range manually
                cmdText.AppendFormat("select {1} from {0} ", from, select);
                if (!String.IsNullOrEmpty(where))
                {
                    cmdText.AppendFormat("where {0} ", where);
                }
                if (!String.IsNullOrEmpty(orderby))
                {
                    cmdText.AppendFormat("order by {0} ", orderby);
                }

                // This path reads every matching row, ordered, before slicing, so its cost grows
                // with the whole result rather than with take.
                List<SearchFieldEntity> sourceItems = new List<SearchFieldEntity>(GetListFromQuery(cmdText.ToString(), allParms.ToArray()));

                int i = skip;
                // For example, with 25 matching rows a skip of 30 returns an empty list here, and
                // totalItems remains 0 rather than 25.
                if (i >= sourceItems.Count)
                {
                    // we're trying to go beyond the boundary of the actual items (no items left to pull out of the source)
                    return new List<SearchFieldEntity>();
                }

                // make sure the count does not go beyond the end of the source list
                int count = Math.Min(take, sourceItems.Count - i);

                // populate the range
                List<SearchFieldEntity> rangedItems = new List<SearchFieldEntity>();
                // With 25 rows, a skip of 20 and a take of 10, count is Math.Min(10, 5) = 5, so
                // rows 20 to 24 are returned and totalItems becomes 25. A take of 0 yields an
                // empty list, while a negative skip or take makes GetRange throw
                // ArgumentOutOfRangeException.
                rangedItems.AddRange(sourceItems.GetRange(i, count));

				totalItems = sourceItems.Count;
                return rangedItems;
            }
        }
        #endregion

        #endregion
    }
}
