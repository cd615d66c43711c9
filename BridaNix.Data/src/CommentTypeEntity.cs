/*
 * Maps rows of the comment-type table to objects and back, choosing between SQL Server helpers and
 * a direct MySQL connection on each call from shared settings. Property setters raise per-field
 * change flags, and IsNewRow decides whether Save inserts or updates; loading, FillRow, Clear and
 * Save reset the flags afterwards. Static query methods run SQL, turn each result row into an
 * entity through FillRow, and can copy extra columns into a case-insensitive dictionary. Paging
 * either runs a ranged query built by a shortcut helper plus a count, or loads the ordered result
 * and slices it in memory. The derived class seeds three fixed comment types, inserting only ids
 * that are missing and clearing a cache after each insert.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using System.Data.SqlClient;
using CoreLab.MySql;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
	/// <summary>
	/// The base class that must be derived from in order to implement a special DAL Entity class.  Do not make modifications to this
	/// class as modifications will be lost the next time the template is run.  If you need to modify this file, inherit from this class
	/// and make the changes to the derived class.
	/// </summary>
	[Serializable]
	public class CommentTypeEntityBase : EntityBase
	{
        
        #region Class Property Declarations

		public const int DBNOKEY = 0;

        /// <summary>
        /// On SQL Server the name is schema-qualified and bracketed, otherwise it is bare; both
        /// carry the configured prefix, so a prefix "x_" gives "[dbo].[x_CommentTypes]" or
        /// "x_CommentTypes".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CommentTypes]";
                else
                    return Constants.DBPrefix + "CommentTypes";
            }
        }

		/// <summary>
		/// Starts true so a fresh object inserts on its first Save; FillRow and a completed insert
		/// set it false, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Filled by the list queries' extra columns and by AddCustomField; keys compare ignoring
		/// case, so "Total" and "total" name the same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Property for managing the CommentTypeID property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CommentTypeID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CommentTypeID = false;
		public int CommentTypeID
		{
			[DebuggerStepThrough()]
			get { return _CommentTypeID; }
			[DebuggerStepThrough()]
			set
			{
				// The flag is raised only when the value really differs and then stays raised
				// until ClearChangedFlags runs, even if the old value is later restored.
				if (value != _CommentTypeID)
					changeFlag_CommentTypeID = true;
				_CommentTypeID = value;
			}
		}
		/// <summary>
		/// Property for managing the EnglishName property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _EnglishName = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EnglishName = false;
		public string EnglishName
		{
			[DebuggerStepThrough()]
			get { return _EnglishName; }
			[DebuggerStepThrough()]
			set
			{
				// Once the flag is set the string comparison is skipped; the outcome matches the
				// other setters, which compare every time.
				if (!changeFlag_EnglishName && value != _EnglishName)
					changeFlag_EnglishName = true;
				_EnglishName = value;
			}
		}
		/// <summary>
		/// Property for managing the DisplayName property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName = false;
		public string DisplayName
		{
			[DebuggerStepThrough()]
			get { return _DisplayName; }
			[DebuggerStepThrough()]
			set
			{
				if (!changeFlag_DisplayName && value != _DisplayName)
					changeFlag_DisplayName = true;
				_DisplayName = value;
			}
		}
		/// <summary>
		/// Property for managing the IncludeInSearchIndex property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IncludeInSearchIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IncludeInSearchIndex = false;
		public bool IncludeInSearchIndex
		{
			[DebuggerStepThrough()]
			get { return _IncludeInSearchIndex; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _IncludeInSearchIndex)
					changeFlag_IncludeInSearchIndex = true;
				_IncludeInSearchIndex = value;
			}
		}
		/// <summary>
		/// Property for managing the ShowInlineWithEmails property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ShowInlineWithEmails;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ShowInlineWithEmails = false;
		public bool ShowInlineWithEmails
		{
			[DebuggerStepThrough()]
			get { return _ShowInlineWithEmails; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _ShowInlineWithEmails)
					changeFlag_ShowInlineWithEmails = true;
				_ShowInlineWithEmails = value;
			}
		}

		#endregion

		#region Extra Methods

		/// <summary>
		/// Retrieves the columns as string, optionally using a specified table prefix
		/// </summary>
		/// <param name="tableNameToUse">The table name to prefix; use null for no-prefix</param>
		/// <returns>A string of columns</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // With "c" the result is
            // "c.[CommentTypeID],c.[EnglishName],c.[DisplayName],c.[IncludeInSearchIndex],c.[ShowInlineWithEmails]";
            // null or empty gives the bracketed names with no prefix.
            return string.Format("{0}[CommentTypeID],{0}[EnglishName],{0}[DisplayName],{0}[IncludeInSearchIndex],{0}[ShowInlineWithEmails]",
                                 string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

		/// <summary>
		/// Retrieves the value of a custom field
		/// </summary>
		/// <param name="fieldName">The custom field alias</param>
		/// <returns>The custom value</returns>
		public object GetCustomField(string fieldName)
		{
			object ret;
			// A missing key leaves ret null, so an absent field and a field stored as null both
			// come back as null.
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}

		/// <summary>
		/// Sets a custom field value
		/// </summary>
		/// <param name="fieldName">The custom field alias</param>
		/// <param name="fieldValue">The field value</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing entry, matched ignoring case, instead of throwing
			// as Dictionary.Add would.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Will clear a row
		/// </summary>
		public void Clear()
		{
			
			// Clear assigns through the setters, which raise flags for fields that differ, so
			// ClearChangedFlags must run afterwards; custom fields in htExtras are not removed.
			CommentTypeID = 0;
			EnglishName = string.Empty;
			DisplayName = string.Empty;
			IncludeInSearchIndex = false;
			ShowInlineWithEmails = false;
			ClearChangedFlags();
			// Resetting to new makes the next Save insert rather than update.
			IsNewRow = true;
		}

		/// <summary>
		/// This will reset the change flags
		/// </summary>
		public void ClearChangedFlags()
		{
			
			// Called after Save, Load and FillRow so the flags reflect only edits made since the
			// object last matched the database.
			changeFlag_CommentTypeID = false;
			changeFlag_EnglishName = false;
			changeFlag_DisplayName = false;
			changeFlag_IncludeInSearchIndex = false;
			changeFlag_ShowInlineWithEmails = false;
		}

		/// <summary>
		/// This will let you set all the null array parameters quickly
		/// </summary>
		/// <param name="ps"></param>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing; each non-null parameter is added to the command in order.
			if (ps == null)
				return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		#endregion

		#region Class Methods
		/// <summary>
		/// Will delete the row
		/// </summary>
		/// <param name="CommentTypeID_In">The primary key field</param>
		/// <returns>void</returns>
		protected static void Delete(int CommentTypeID_In)
		{
		    // The key is bound as the parameter @commenttypeid and the statement text is handed to
		    // DataLayerShortcut together with it.
		    DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CommentTypeID=@commenttypeid", 
		            new SqlParameter("@commenttypeid", CommentTypeID_In));
		}

		/// <summary>
		/// Will save the row
		/// </summary>
		public virtual void Save()
		{
			// The impersonation scope is disposed when the using block ends; if the configured
			// type is neither SQL Server nor MySQLDirect nothing is written but the flags are
			// still cleared.
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();
				// Reached only when the save method did not throw, so a failed save keeps the
				// change flags raised.
				ClearChangedFlags();
			}
		}
		protected void Save_SQL()
		{
			// When IsNewRow is false the update writes every non-key column regardless of the
			// change flags and matches on CommentTypeID, so changing CommentTypeID on a loaded
			// entity makes Save aim at a different row.
			if (IsNewRow)
			{
				IDataReader rdr;
				 // The insert runs through ExecuteReader; the single Read inside the using block
				 // completes the statement before the reader is disposed.
				 rdr =  SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([CommentTypeID], [EnglishName], [DisplayName], [IncludeInSearchIndex], [ShowInlineWithEmails]) values (@CommentTypeID, @EnglishName, @DisplayName, @IncludeInSearchIndex, @ShowInlineWithEmails)", new SqlParameter("@CommentTypeID", CommentTypeID), new SqlParameter("@EnglishName", EnglishName), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@IncludeInSearchIndex", IncludeInSearchIndex), new SqlParameter("@ShowInlineWithEmails", ShowInlineWithEmails));
				 // if no error, then we need to set the IsNewRow flag to false
				 using (rdr)
				 {
					 rdr.Read();
				 }

				// Reached only if the insert did not throw, so a failed insert leaves the entity
				// marked new and the next Save tries the insert again.
				IsNewRow = false;
			}
			else
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName, [IncludeInSearchIndex]=@IncludeInSearchIndex, [ShowInlineWithEmails]=@ShowInlineWithEmails where [CommentTypeID] = @CommentTypeID", new SqlParameter("@CommentTypeID", CommentTypeID), new SqlParameter("@EnglishName", EnglishName), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@IncludeInSearchIndex", IncludeInSearchIndex), new SqlParameter("@ShowInlineWithEmails", ShowInlineWithEmails));
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				// Inserts run while holding the shared ensureNoOtherSaves lock, so within this
				// process they run one at a time with any other code using that lock; updates take
				// no lock.
				if (IsNewRow)
				{
					// This may be a problem is someone were to create this object through some other means
					// than calling Save.  They might cause an insert through this method on the other
					// object.  It would require some reflection to find the other instances
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						// we need to create a new connection if we don't already have one
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						// A new connection is opened for each call and closed in the finally
						// block, on success or on exception.
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (CommentTypeID, EnglishName, DisplayName, IncludeInSearchIndex, ShowInlineWithEmails) values (@CommentTypeID, @EnglishName, @DisplayName, @IncludeInSearchIndex, @ShowInlineWithEmails)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@CommentTypeID", CommentTypeID);
						cmd.Parameters.Add("@EnglishName", EnglishName);
						cmd.Parameters.Add("@DisplayName", DisplayName);
						// Booleans are sent as 1 or 0; FillRow reads them back with
						// Convert.ToBoolean, so any nonzero stored value loads as true.
						cmd.Parameters.Add("@IncludeInSearchIndex", (IncludeInSearchIndex ? 1 : 0));
						cmd.Parameters.Add("@ShowInlineWithEmails", (ShowInlineWithEmails ? 1 : 0));
						cmd.ExecuteNonQuery();
					}

					// Set after the lock is released and only if ExecuteNonQuery returned without
					// throwing.
					IsNewRow = false;
				}
				else
				{
					// we need to create a new connection if we don't already have one
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set EnglishName=@EnglishName, DisplayName=@DisplayName, IncludeInSearchIndex=@IncludeInSearchIndex, ShowInlineWithEmails=@ShowInlineWithEmails where CommentTypeID = @CommentTypeID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@CommentTypeID", CommentTypeID);
					cmd.Parameters.Add("@EnglishName", EnglishName);
					cmd.Parameters.Add("@DisplayName", DisplayName);
					cmd.Parameters.Add("@IncludeInSearchIndex", (IncludeInSearchIndex ? 1 : 0));
					cmd.Parameters.Add("@ShowInlineWithEmails", (ShowInlineWithEmails ? 1 : 0));
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command is disposed before the connection is closed, and both steps are
				// skipped for objects that were never created.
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
		/// Will load a row from the database
		/// </summary>
		/// <param name="CommentTypeID_In">The primary key field</param>
		/// <returns></returns>
		private bool Load(int CommentTypeID_In)
		{
			// Returns false when no row matches or the database type is neither supported value;
			// flags are cleared in both cases, outside the impersonation scope.
			bool ret = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					ret = Load_SQL(CommentTypeID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = Load_MySQLDirect(CommentTypeID_In);
			}
			ClearChangedFlags();
			return ret;
		}
		private bool Load_SQL(int CommentTypeID_In)
		{
			using (IDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [CommentTypeID] = @CommentTypeID", new SqlParameter("@CommentTypeID", CommentTypeID_In)))
			{
				// Returning here before Clear leaves the current field values and IsNewRow
				// untouched when no row matches.
				if (!rdr.Read())
					return false;

				// this will clear all fields and set the IsNewRow flag
				Clear();
				// FillRow overwrites all five fields and sets IsNewRow false, overriding the true
				// set by Clear just above.
				FillRow(rdr);
			}

			return true;
		}
		private bool Load_MySQLDirect(int CommentTypeID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				// we need to create a new connection if we don't already have one
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where CommentTypeID = @CommentTypeID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@CommentTypeID", CommentTypeID_In));
				rdr = cmd.ExecuteReader();
				// A null reader and an empty result are both treated as not found.
				if (rdr == null || rdr.Read() == false)
					return false;

				// this will clear all fields and set the IsNewRow flag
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
		/// will return an entity with the requested data
		/// </summary>
		public static CommentTypeEntity Get(int CommentTypeID_In)
		{
			// Builds the derived type so callers get a CommentTypeEntity; for example Get(7) with
			// no row 7 makes Load return false and this returns null.
			CommentTypeEntity usingEntity = new CommentTypeEntity();
			if (!usingEntity.Load(CommentTypeID_In))
				usingEntity = null;
			return usingEntity;
		}

		/// <summary>
		/// This will take a datareader (presumably from a stored procedure)
		/// and fill it into a DataBase object
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			// The MySQL branch maps DBNull to 0, an empty string or false, whereas the other
			// branch casts directly, so a DBNull there makes the cast or Convert.ToBoolean throw
			// InvalidCastException.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object tmp;
				tmp = reader["CommentTypeID"];
				if (tmp == DBNull.Value)	CommentTypeID = 0;
				else						CommentTypeID = Convert.ToInt32(tmp);
				tmp = reader["EnglishName"];
				if (tmp == DBNull.Value)	EnglishName = string.Empty;
				else						EnglishName = tmp.ToString();
				tmp = reader["DisplayName"];
				if (tmp == DBNull.Value)	DisplayName = string.Empty;
				else						DisplayName = tmp.ToString();
				tmp = reader["IncludeInSearchIndex"];
				if (tmp == DBNull.Value)	IncludeInSearchIndex = false;
				else						IncludeInSearchIndex = Convert.ToBoolean(tmp);
				tmp = reader["ShowInlineWithEmails"];
				if (tmp == DBNull.Value)	ShowInlineWithEmails = false;
				else						ShowInlineWithEmails = Convert.ToBoolean(tmp);
			}
			else
			{
				CommentTypeID = (int)reader["CommentTypeID"];
				EnglishName = (string)reader["EnglishName"];
				DisplayName = (string)reader["DisplayName"];
				IncludeInSearchIndex = Convert.ToBoolean(reader["IncludeInSearchIndex"]);
				ShowInlineWithEmails = Convert.ToBoolean(reader["ShowInlineWithEmails"]);
			}
			// Marking the row as existing makes a later Save update it; flags are cleared last
			// because the assignments above raised them.
			IsNewRow = false;
			ClearChangedFlags();
		}
		public static List<CommentTypeEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<CommentTypeEntity> col;
			using (new DataLayerImpersonate())
			{
				// Every type other than MySQLDirect, including unknown ones, goes to the SQL
				// Server path; no extra columns are copied.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					col = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
					col = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			return col;
		}
		public static List<CommentTypeEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CommentTypeEntity> collection = new List<CommentTypeEntity>();
			// The reader must expose all five entity columns for FillRow, plus every name listed
			// in extras.
			using (IDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					CommentTypeEntity newObject = new CommentTypeEntity();
					newObject.FillRow(rdr);
					foreach (string extra in extras)
						newObject.htExtras[extra] = rdr[extra];

					collection.Add(newObject);
				}
			}
			return collection;
		}
		public static List<CommentTypeEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CommentTypeEntity> collection = new List<CommentTypeEntity>();
			// The helper turns the query text and SqlParameters into a MySQL query and parameter
			// array, which are used in place of the originals.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				// we need to create a new connection if we don't already have one
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(data.query, conn);
				cmd.CommandType = CommandType.Text;
				// get the parameters
				FillMySQLParams(cmd, data.parameters);
				// open the data reader
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					CommentTypeEntity newObject = new CommentTypeEntity();
					newObject.FillRow(rdr);
					foreach (string extra in extras)
						newObject.htExtras[extra] = rdr[extra];

					collection.Add(newObject);
				}
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return collection;
		}
		public static List<CommentTypeEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CommentTypeEntity> col;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						col = GetListFromQuery_SQL(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						col = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					// Unknown database types take the SQL Server path, as in GetListFromQuery.
					default:
						col = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return col;
		}
		public static CommentTypeEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// The list starts empty so that for a type matching neither case the method returns
			// null.
			List<CommentTypeEntity> ltbl = new List<CommentTypeEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ltbl = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ltbl = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			// Zero rows gives null; with several rows the first one in the order the query
			// returned is used.
			if (ltbl.Count == 0)
				return null;
			return ltbl[0];
		}

		public static List<CommentTypeEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<CommentTypeEntity> GetAll(string orderby)
		{
			string ordersql = "";
			// The order text is appended verbatim, so "DisplayName desc" yields "select * from
			// <table> order by DisplayName desc".
			if (!string.IsNullOrEmpty(orderby))
				ordersql = " order by " + orderby;			
			return GetListFromQuery("select * from " + TableName + ordersql);
		}

		public static Dictionary<int, CommentTypeEntity> GetDictionary()
		{
			Dictionary<int, CommentTypeEntity> ret = new Dictionary<int, CommentTypeEntity>();
			List<CommentTypeEntity> all = GetAll();
			foreach (CommentTypeEntity el in all)
				ret[el.CommentTypeID] = el;

			return ret;
		}

        public static List<CommentTypeEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
			// Page indexes start at zero: page 2 with size 10 becomes skip 20, take 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
        public static List<CommentTypeEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
			// totalItems is set first so it holds 0 if the method throws or the in-memory path
			// finds skip past the end; select must include all five entity columns because each
			// row goes through FillRow, and GetColumnNames can supply them.
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			// Each query below gets its own array from ToArray, though both arrays hold the same
			// parameter objects.
			List<SqlParameter> lparms = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			// The placeholders are swapped on purpose: {1} takes select and {0} takes from, so
			// select "*", from the table and where "IncludeInSearchIndex = 1" give "select * from
			// <table> where IncludeInSearchIndex = 1 ".
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			// A non-empty result means the helper built a ranged statement; an empty one switches
			// to loading every row and slicing in memory.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				// ranked query is generated, so the count query would be a little more complex than just whole table and where clause
				sb.Length = 0;
				// The count uses the same from and where clauses, without ordering or range, so
				// totalItems is the number of rows before paging.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), lparms.ToArray());
                return GetListFromQuery(rangedQuery, lparms.ToArray());
			}
			else
			{
				// manual item range.  use a simPle counting query
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);

                // With 25 rows, skip 20 and take 10, tot is Math.Min(10, 5) = 5, rows 20 to 24 are
                // returned and totalItems is 25; skip 30 returns an empty list and totalItems
                // stays 0.
                List<CommentTypeEntity> all = new List<CommentTypeEntity>(GetListFromQuery(sb.ToString(), lparms.ToArray()));
				int startIndex = skip;
				if (startIndex >= all.Count)
					return new List<CommentTypeEntity>();
				int tot = Math.Min(take, all.Count - startIndex);
                List<CommentTypeEntity> ret = new List<CommentTypeEntity>();
				ret.AddRange(all.GetRange(startIndex, tot));
				totalItems = all.Count;
				return ret;
			}
		}
		#endregion
	}

    /// <summary>
    /// A comment type.
    /// <para>Table: "CommentTypes"</para>
    /// </summary>
    [Serializable]
    public class CommentTypeEntity : CommentTypeEntityBase
    {
        /// <summary>
        /// The numbers are the CommentTypeID keys that EnsureCommentTypesCreated stores for each
        /// seeded type.
        /// </summary>
        public enum CommentTypes
        {
            Note = 1,
            Resolution = 2,
            TransferNote = 3
        }

        private struct CommentTypeData
        {
            public readonly int CommentTypeID;
            public readonly string DisplayName;
            public readonly string EnglishName;
            public readonly bool IncludeInSearchIndex;
            public readonly bool ShowInlineWithEmails;

            /// <summary>
            /// Every seeded type gets both IncludeInSearchIndex and ShowInlineWithEmails set to
            /// true; only the id and the two names vary.
            /// </summary>
            public CommentTypeData(CommentTypes commentType, string englishName, string displayName)
            {
                CommentTypeID = (int)commentType;
                EnglishName = englishName;
                DisplayName = displayName;
                IncludeInSearchIndex = true;
                ShowInlineWithEmails = true;
            }
        }

        /// <summary>
        /// Makes sure that the appropriate Comment Types are created
        /// </summary>
        public static void EnsureCommentTypesCreated()
        {
            // Once rows with ids 1, 2 and 3 exist, further calls insert nothing and leave those
            // rows as they are.
            CreateCommentTypesFromList(new List<CommentTypeData>()
                                           {
                                               new CommentTypeData(CommentTypes.Note, "Note", "~CommentTypes_Note"),
                                               new CommentTypeData(CommentTypes.Resolution, "Resolution",
                                                                   "~CommentTypes_Resolution"),
                                               new CommentTypeData(CommentTypes.TransferNote, "Transfer Note",
                                                                   "~CommentTypes_TransferNote")
                                           });
        }

        private static void CreateCommentTypesFromList(List<CommentTypeData> commentTypes)
        {
            // All existing rows are read once before the loop and indexed by id for the existence
            // checks.
            List<CommentTypeEntity> existingCommentTypes = CommentTypeEntityBase.GetAll();
            Dictionary<int, CommentTypeEntity> largeCommentTypeDictionary = new Dictionary<int, CommentTypeEntity>();
            foreach (CommentTypeEntity el in existingCommentTypes)
                largeCommentTypeDictionary[el.CommentTypeID] = el;

            foreach (CommentTypeData data in commentTypes)
            {
                // Only missing ids are inserted; an existing row is never updated, even when its
                // names differ from the seed values.
                if (!largeCommentTypeDictionary.ContainsKey(data.CommentTypeID))
                {
                    try
                    {
                        // A new entity starts with IsNewRow true, so Save inserts it.
                        CommentTypeEntity commentType = new CommentTypeEntity()
                                                            {
                                                                CommentTypeID = data.CommentTypeID,
                                                                DisplayName = data.DisplayName,
                                                                EnglishName = data.EnglishName,
                                                                IncludeInSearchIndex = data.IncludeInSearchIndex,
                                                                ShowInlineWithEmails = data.ShowInlineWithEmails
                                                            };
                        commentType.Save();
                        // The cache is cleared after each successful insert; if Save throws, the
                        // clear is skipped, the empty catch drops the exception and the loop moves
                        // on to the next type.
                        BridaNix.Data.Caching.CommentTypeCache.Clear();
                    }
                    catch
                    {
                    }
                }
            }
        }

    }
}
