/*
 * Maps rows of the search-tokens-in-ticket-comments table to objects holding five integer columns,
 * each with a change flag, and reads and writes them through either SQL Server (via SqlHelper) or
 * MySQL (via CoreLab.MySql). The back end is picked from DataLayerGenerator_Settings on each call.
 * A row is identified by its four ID columns together, and TokenCount is the only column an update
 * writes. Single loads, list queries and paging all pass each reader row through FillRow, which
 * marks the object as an existing row and clears its flags, so a later Save updates instead of
 * inserting. Save, Load and the list dispatchers run inside a DataLayerImpersonate scope.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Diagnostics;
using System.Text;

namespace BridaNix.Data
{
	/// <summary>
	/// This object represents the properties and methods of a SearchTokenInTicketComment.
	/// </summary>
	[Serializable()]
	public class SearchTokenInTicketCommentEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;

		#region Variables

        /// <summary>
        /// Backing field for SearchTokenID; the other four columns follow the same field-plus-flag
        /// pattern.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SearchTokenID;
        /// <summary>
        /// Set by the property setter when the value really changes, and reset by
        /// ClearChangedFlags. Save does not read any flag: the insert sends all five values and the
        /// update always writes TokenCount.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchTokenID;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SearchFieldID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchFieldID;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketCommentID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketCommentID;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TokenCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TokenCount;
    
        /// <summary>
        /// Chooses insert or update in Save_SQL and Save_MySQLDirect. It starts true for a new
        /// object. FillRow and a completed insert set it false, and Clear sets it back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Holds extra columns copied from a list query that names them, plus values from
        /// AddCustomField. Keys compare case-insensitively, so "Score" and "score" are one entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion

		#region Properties

        /// <summary>
        /// Built on every read from Constants.DBPrefix. With a prefix of "px_", SQL Server gets
        /// "[dbo].[px_SearchTokensInTicketComments]" and the other branch gets the bare
        /// "px_SearchTokensInTicketComments".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "SearchTokensInTicketComments]";
                else
                    return Constants.DBPrefix + "SearchTokensInTicketComments";
            }
        }

		/// <summary>
		/// Part of the four-column key. The update in Save matches by the current values of all
		/// four, so changing a key on a loaded object makes the update target the row with the new
		/// key, not the one it was loaded from.
		/// </summary>
		public int SearchTokenID
		{
            [DebuggerStepThrough()]
			get { return _SearchTokenID; }
            [DebuggerStepThrough()]
			set 
			{ 
				// Comparing before assigning means writing an equal value, such as FillRow putting
				// 5 over 5, leaves the flag as it was.
				if (value != this._SearchTokenID)
					changeFlag_SearchTokenID = true;

				_SearchTokenID = value; 
			}
		}
    
		/// <summary>
		/// Second key column; changing it shifts which row Save's update matches, as with
		/// SearchTokenID.
		/// </summary>
		public int SearchFieldID
		{
            [DebuggerStepThrough()]
			get { return _SearchFieldID; }
            [DebuggerStepThrough()]
			set 
			{ 
				if (value != this._SearchFieldID)
					changeFlag_SearchFieldID = true;

				_SearchFieldID = value; 
			}
		}
    
		/// <summary>
		/// Third key column, with the same update-matching rule as the other keys.
		/// </summary>
		public int TicketCommentID
		{
            [DebuggerStepThrough()]
			get { return _TicketCommentID; }
            [DebuggerStepThrough()]
			set 
			{ 
				if (value != this._TicketCommentID)
					changeFlag_TicketCommentID = true;

				_TicketCommentID = value; 
			}
		}
    
		/// <summary>
		/// Fourth key column; Delete, Load and the update all require it to match along with the
		/// other three.
		/// </summary>
		public int TicketID
		{
            [DebuggerStepThrough()]
			get { return _TicketID; }
            [DebuggerStepThrough()]
			set 
			{ 
				if (value != this._TicketID)
					changeFlag_TicketID = true;

				_TicketID = value; 
			}
		}
    
		/// <summary>
		/// The only non-key column, and the only one the update statements set.
		/// </summary>
		public int TokenCount
		{
            [DebuggerStepThrough()]
			get { return _TokenCount; }
            [DebuggerStepThrough()]
			set 
			{ 
				if (value != this._TokenCount)
					changeFlag_TokenCount = true;

				_TokenCount = value; 
			}
		}
    
		#endregion

		#region Methods

        /// <summary>
        /// Helper function to keep column names in sync between queries
        /// </summary>
        /// <param name="tableNameToUse">(Optional) Table name to prefix column names with.  This can be null.</param>
        /// <returns>Sql formatted list of column names</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // With "t", the result starts "t.[SearchTokenID],t.[SearchFieldID],..."; with null or
            // "", the names carry no prefix.
            return string.Format("{0}[SearchTokenID],{0}[SearchFieldID],{0}[TicketCommentID],{0}[TicketID],{0}[TokenCount]", (string.IsNullOrEmpty(tableNameToUse) == true ? "" : tableNameToUse + "."));
        }        

        public object GetCustomField(string fieldName)
        {
            object value;
            // TryGetValue leaves value null when the key is absent, so a missing field and a field
            // stored as null both return null. A column read as database NULL comes back as
            // DBNull.Value instead.
            htExtras.TryGetValue(fieldName, out value);
            return value;
        }

        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Indexer assignment adds or overwrites, so reusing a name replaces the earlier value.
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        /// Resets the five columns to zero and returns the object to the unsaved state; htExtras
        /// entries are kept.
        /// </summary>
        public void Clear()
        {
            SearchTokenID = 0;
			SearchFieldID = 0;
			TicketCommentID = 0;
			TicketID = 0;
			TokenCount = 0;

            // The property setters above raise a flag for each field that was nonzero, so the
            // flags are wiped afterwards to leave a reset object with no pending changes.
            ClearChangedFlags();
            // Marking the object new means the next Save inserts, even if the object was loaded
            // from an existing row.
            this.IsNewRow = true;
        }

        /// <summary>
        /// Clears all changed flags.
        /// </summary>
        public void ClearChangedFlags()
        {
            this.changeFlag_SearchTokenID = false;
            this.changeFlag_SearchFieldID = false;
            this.changeFlag_TicketCommentID = false;
            this.changeFlag_TicketID = false;
            this.changeFlag_TokenCount = false;
        }

        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // Calling with no parameters gives an empty array, so the loop runs zero times; null
            // arises only from an explicit null argument.
            if (ps == null) return;

            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        #region Delete
        /// <summary>
        /// Removes the row whose four key columns all match; TokenCount plays no part. It hands
        /// SqlParameter objects to DataLayerShortcut.ExecuteNonQuery and does not branch on
        /// database type itself.
        /// </summary>
        protected static void Delete(int SearchTokenID_In, int SearchFieldID_In, int TicketCommentID_In, int TicketID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SearchTokenID=@searchtokenid and SearchFieldID=@searchfieldid and TicketCommentID=@ticketcommentid and TicketID=@ticketid", new SqlParameter("@searchtokenid", SearchTokenID_In), new SqlParameter("@searchfieldid", SearchFieldID_In), new SqlParameter("@ticketcommentid", TicketCommentID_In), new SqlParameter("@ticketid", TicketID_In));
        }
        #endregion

        #region Save
        /// <summary>
        /// Dispatches on DataLayerGenerator_Settings.type. For a type matching neither branch,
        /// nothing is written, yet the flags are still cleared and IsNewRow keeps its value.
        /// </summary>
        public virtual void Save()
        {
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

                // Reached only if the write did not throw, so after a failed save the flags still
                // show the unsaved edits.
                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            // An object just constructed or reset by Clear inserts all five columns. One filled by
            // FillRow, or already inserted, updates TokenCount by matching all four keys.
            if (this.IsNewRow == true)
            {
                // The insert runs through ExecuteReader. The reader is read once and then disposed
                // in the finally block whether or not Read throws.
                SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				 					"insert into " + TableName + " ([SearchTokenID], [SearchFieldID], [TicketCommentID], [TicketID], [TokenCount]) values (@SearchTokenID, @SearchFieldID, @TicketCommentID, @TicketID, @TokenCount)",
									new SqlParameter[] { new SqlParameter("@SearchTokenID", _SearchTokenID), new SqlParameter("@SearchFieldID", _SearchFieldID), new SqlParameter("@TicketCommentID", _TicketCommentID), new SqlParameter("@TicketID", _TicketID), new SqlParameter("@TokenCount", _TokenCount)
									});
                try
                {
                    reader.Read();
                }
                finally
                {
                    if (reader != null)
                        reader.Dispose();
                }

                // Set only after the insert returns; if the insert throws, IsNewRow stays true and
                // a retry inserts again.
                this.IsNewRow = false;
            }
            else
            {
                // Affects zero rows when no row has this key combination, and the affected count
                // is not checked.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				 					"update " + TableName + " set [TokenCount]=@TokenCount where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [TicketCommentID] = @TicketCommentID and [TicketID] = @TicketID",
									new SqlParameter[] { new SqlParameter("@SearchTokenID", _SearchTokenID), new SqlParameter("@SearchFieldID", _SearchFieldID), new SqlParameter("@TicketCommentID", _TicketCommentID), new SqlParameter("@TicketID", _TicketID), new SqlParameter("@TokenCount", _TokenCount)
									});
            }
        }

        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            
            try
            {
                if (this.IsNewRow == true)
                {
                    // Locking the shared ensureNoOtherSaves object serializes MySQL inserts across
                    // all code that locks it. The update branch below runs without the lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();

                        cmd = new MySqlCommand("insert into " + TableName + " (SearchTokenID, SearchFieldID, TicketCommentID, TicketID, TokenCount) values (@SearchTokenID, @SearchFieldID, @TicketCommentID, @TicketID, @TokenCount)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@SearchTokenID", _SearchTokenID);
						cmd.Parameters.Add("@SearchFieldID", _SearchFieldID);
						cmd.Parameters.Add("@TicketCommentID", _TicketCommentID);
						cmd.Parameters.Add("@TicketID", _TicketID);
						cmd.Parameters.Add("@TokenCount", _TokenCount);

                        cmd.ExecuteNonQuery();
                    }

                    // As in Save_SQL, the flag flips only after the insert completes without an
                    // exception.
                    this.IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();

                    cmd = new MySqlCommand("update " + TableName + " set TokenCount=@TokenCount where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and TicketCommentID = @TicketCommentID and TicketID = @TicketID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@SearchTokenID", _SearchTokenID);
					cmd.Parameters.Add("@SearchFieldID", _SearchFieldID);
					cmd.Parameters.Add("@TicketCommentID", _TicketCommentID);
					cmd.Parameters.Add("@TicketID", _TicketID);
					cmd.Parameters.Add("@TokenCount", _TokenCount);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs on success and on exceptions. The null checks cover failures that happen
                // before an object exists; for example, conn.Open throwing leaves cmd null.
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
        /// <summary>
        /// Fills this object from the row matching all four keys and reports whether one was found.
        /// A database type matching neither branch leaves _success false. On a miss the fields keep
        /// their earlier values, and the flags are cleared either way.
        /// </summary>
        private bool Load(int SearchTokenID_In, int SearchFieldID_In, int TicketCommentID_In, int TicketID_In)
        {
            bool _success = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    _success = Load_SQL(SearchTokenID_In, SearchFieldID_In, TicketCommentID_In, TicketID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    _success = Load_MySQLDirect(SearchTokenID_In, SearchFieldID_In, TicketCommentID_In, TicketID_In);
                }
            }
			
			ClearChangedFlags();
			return _success;
        }

        private bool Load_SQL(int SearchTokenID_In, int SearchFieldID_In, int TicketCommentID_In, int TicketID_In)
        {
            // select * returns every column, so FillRow finds the five column names it reads by
            // name.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [TicketCommentID] = @TicketCommentID and [TicketID] = @TicketID", new SqlParameter("@SearchTokenID", SearchTokenID_In), new SqlParameter("@SearchFieldID", SearchFieldID_In), new SqlParameter("@TicketCommentID", TicketCommentID_In), new SqlParameter("@TicketID", TicketID_In)))
            {
                // should only be one...
                if (!reader.Read()) return false;

                // Clear runs only once a row exists, so a failed lookup leaves the object
                // untouched. Clear also sets IsNewRow to true, which FillRow then turns back to
                // false.
                Clear();
                FillRow(reader);
            }
            
            return true;
        }

        private bool Load_MySQLDirect(int SearchTokenID_In, int SearchFieldID_In, int TicketCommentID_In, int TicketID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand("select * from " + TableName + " where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and TicketCommentID = @TicketCommentID and TicketID = @TicketID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@SearchTokenID", SearchTokenID_In), new MySqlParameter("@SearchFieldID", SearchFieldID_In), new MySqlParameter("@TicketCommentID", TicketCommentID_In), new MySqlParameter("@TicketID", TicketID_In));

                // A return false after this still passes through finally, so the reader, command
                // and connection are closed on a miss too.
                reader = cmd.ExecuteReader();

                // should only be one...
                if (reader == null || !reader.Read()) return false;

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
        /// Creates the derived SearchTokenInTicketCommentEntity and loads it. Get(1, 2, 3, 4) with
        /// no such key combination returns null rather than an empty object.
        /// </summary>
        public static SearchTokenInTicketCommentEntity Get(int SearchTokenID_In, int SearchFieldID_In, int TicketCommentID_In, int TicketID_In)
        {
            SearchTokenInTicketCommentEntity obj = new SearchTokenInTicketCommentEntity();
            if (obj.Load(SearchTokenID_In, SearchFieldID_In, TicketCommentID_In, TicketID_In) == false)
                obj = null;

            return obj;	
        }
  
		#endregion

        #region Search
		/// <summary>
		/// Copies the reader's current row into the five properties, so the caller must already
		/// have called Read. The MySQL branch turns database NULL into 0 and converts whatever
		/// numeric type the provider returns. The SQL Server branch unboxes straight to int, which
		/// throws InvalidCastException for NULL or a non-int column type.
		/// </summary>
		public void FillRow(IDataReader reader)
        {
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val = reader["SearchTokenID"];
                if (val == System.DBNull.Value)
                {
                    this.SearchTokenID = 0;
                }
                else
                {
                    // Convert.ToInt32 accepts other numeric types; for example, a long 7 becomes
                    // 7, while a value outside int range throws OverflowException.
                    this.SearchTokenID = Convert.ToInt32(val);
                }

                val = reader["SearchFieldID"];
                if (val == System.DBNull.Value)
                {
                    this.SearchFieldID = 0;
                }
                else
                {
                    this.SearchFieldID = Convert.ToInt32(val);
                }

                val = reader["TicketCommentID"];
                if (val == System.DBNull.Value)
                {
                    this.TicketCommentID = 0;
                }
                else
                {
                    this.TicketCommentID = Convert.ToInt32(val);
                }

                val = reader["TicketID"];
                if (val == System.DBNull.Value)
                {
                    this.TicketID = 0;
                }
                else
                {
                    this.TicketID = Convert.ToInt32(val);
                }

                val = reader["TokenCount"];
                if (val == System.DBNull.Value)
                {
                    this.TokenCount = 0;
                }
                else
                {
                    this.TokenCount = Convert.ToInt32(val);
                }

            }
            else
            {
                this.SearchTokenID = (int)reader["SearchTokenID"];
                this.SearchFieldID = (int)reader["SearchFieldID"];
                this.TicketCommentID = (int)reader["TicketCommentID"];
                this.TicketID = (int)reader["TicketID"];
                this.TokenCount = (int)reader["TokenCount"];
            }
			
			// Marks the object as an existing row and drops the flags raised by the setters above,
			// so a Save right after a load updates instead of inserting.
			IsNewRow = false;

			ClearChangedFlags();
		}

        /// <summary>
        /// Runs a caller-supplied query without extra columns. Any type other than MySQLDirect,
        /// including unknown ones, takes the SQL Server path.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SearchTokenInTicketCommentEntity> list;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    // An empty extras array means no columns are copied into htExtras.
                    list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    list = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
			
			return list;
        }

        public static List<SearchTokenInTicketCommentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
			List<SearchTokenInTicketCommentEntity> list = new List<SearchTokenInTicketCommentEntity>();
    
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                // Each row gets its own new entity. Every name in extras must be a column of the
                // result set, because reader[key] is read on every row and an unknown name makes
                // the indexer throw.
                while (reader.Read())
                {
                    // create a new object, fill it from the reader and stick it into the list.
                    SearchTokenInTicketCommentEntity obj = new SearchTokenInTicketCommentEntity();
					obj.FillRow(reader);

                    // fill up the extras
                    foreach (string key in extras)
                    {
                        obj.htExtras[key] = reader[key];
                    }

					list.Add(obj);
                }
            }

			return list;
		}

        public static List<SearchTokenInTicketCommentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
			List<SearchTokenInTicketCommentEntity> list = new List<SearchTokenInTicketCommentEntity>();
			// The query text and SqlParameter array go through ConvertParametersToMySQLDirect, and
			// the command runs the converted query and MySqlParameters it returns.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
            MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);

				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					// create a new object, fill it from the reader and stick it into the list.
					SearchTokenInTicketCommentEntity obj = new SearchTokenInTicketCommentEntity();
					obj.FillRow(reader);

					// fill up the extras
					foreach (string key in extras)
					{
                        // Values are stored as the reader returns them, so a NULL column is kept
                        // as DBNull.Value.
                        obj.htExtras[key] = reader[key];
					}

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
        /// Same dispatch as GetListFromQuery, but it copies the named extra columns into each
        /// object. The default case uses the SQL Server path, so SqlServer and unknown types behave
        /// alike.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SearchTokenInTicketCommentEntity> list;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                    default:
                        list = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return list;
        }
        #endregion

		#region Get Item From Query
		/// <summary>
		/// Reads the whole result into a list and returns its first entry, or null when the list is
		/// empty. For a database type matching neither case, the initial empty list also yields
		/// null. Which row counts as first depends on any order by in the query.
		/// </summary>
		public static SearchTokenInTicketCommentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SearchTokenInTicketCommentEntity> list = new List<SearchTokenInTicketCommentEntity>();
			using (new DataLayerImpersonate())
			{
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
            return list[0];
        }
		#endregion

        #region Get All
        public static List<SearchTokenInTicketCommentEntity> GetAll()
        {
            // Passing null means no order by clause is added.
            return GetAll(null);
        }

        /// <summary>
        /// The orderby text is appended verbatim after "order by", for example "TokenCount desc".
        /// Null or empty leaves the clause out.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetAll(string orderby)
        {
            string orderClause = "";
            if (!string.IsNullOrEmpty(orderby))
                orderClause = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + orderClause);
        }
        #endregion

        #region Paging
        /// <summary>
        /// Page indexes start at 0: pageindex 2 with pagesize 25 skips 50 rows and takes 25.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Builds "select &lt;select&gt; from &lt;from&gt; [where &lt;where&gt;]" and asks
        /// DataLayerShortcut.ConvertToRangedQuery for a ranged form. If it returns one, a count
        /// query with the same from and where fills totalItems, then the ranged query is run.
        /// Otherwise the full ordered result is fetched and sliced in memory.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Checked before any query runs; orderby feeds both ConvertToRangedQuery and the
            // fallback's order by clause.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // The same parameter values go to the count query and the row query, so the where text
            // can use them in both.
            List<SqlParameter> parameterList = new List<SqlParameter>(parms);
            StringBuilder query = new StringBuilder();
            // Argument {0} is from and {1} is select, so the text reads "select <columns> from
            // <source>".
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                query.Length = 0;
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    query.AppendFormat("where {0} ", where);

                // totalItems counts every matching row, not just those on the requested page.
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parameterList.ToArray());
                return GetListFromQuery(rangedQuery, parameterList.ToArray());
            }

            // the database can't page the query itself, so page the full result in memory
            query.Length = 0;
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                query.AppendFormat("order by {0} ", orderby);

            List<SearchTokenInTicketCommentEntity> allItems = new List<SearchTokenInTicketCommentEntity>(GetListFromQuery(query.ToString(), parameterList.ToArray()));
            // With 30 matches, skip 25 and take 10, count = min(10, 30 - 25) = 5, and items 25 to
            // 29 are returned with totalItems 30. A skip of 30 or more returns an empty list and
            // leaves totalItems at 0.
            if (skip >= allItems.Count)
                return new List<SearchTokenInTicketCommentEntity>();

            int count = Math.Min(take, allItems.Count - skip);
            List<SearchTokenInTicketCommentEntity> page = new List<SearchTokenInTicketCommentEntity>();
            page.AddRange(allItems.GetRange(skip, count));
            totalItems = allItems.Count;
            return page;
        }
        #endregion

        #region Get By Column
        /// <summary>
        /// Returns every row with this SearchFieldID, possibly none. The query runs through
        /// GetListFromQuery, so either back end applies.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetBySearchFieldID(int SearchFieldID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
        }

        /// <summary>
        /// orderBy is placed into the SQL text as given after "order by", for example "TicketID
        /// desc".
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
        }

        /// <summary>
        /// Lists every row for one search token, across all fields, comments and tickets.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetBySearchTokenID(int SearchTokenID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id", new SqlParameter("@id", SearchTokenID_In));
        }

        public static List<SearchTokenInTicketCommentEntity> GetBySearchTokenID(int SearchTokenID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id order by " + orderBy, new SqlParameter("@id", SearchTokenID_In));
        }

        /// <summary>
        /// Lists every row for one ticket comment; each row has a distinct token and field
        /// combination.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetByTicketCommentID(int TicketCommentID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where TicketCommentID = @id", new SqlParameter("@id", TicketCommentID_In));
        }

        public static List<SearchTokenInTicketCommentEntity> GetByTicketCommentID(int TicketCommentID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where TicketCommentID = @id order by " + orderBy, new SqlParameter("@id", TicketCommentID_In));
        }

        /// <summary>
        /// Lists every row for one ticket, across all of its comments.
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetByTicketID(int TicketID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));
        }

        /// <summary>
        /// Like the overload above, with orderBy appended as SQL text after "order by".
        /// </summary>
        public static List<SearchTokenInTicketCommentEntity> GetByTicketID(int TicketID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));
        }
        #endregion
        #endregion
    }
}
