/*
 * Maps rows of the SearchTypes table to an entity with three columns (SearchTypeID, EnglishName,
 * DisplayName), and runs loads, saves, deletes and list queries against either SQL Server or
 * MySQL. The backend is chosen from DataLayerGenerator_Settings on each call. Reads go from a
 * query through FillRow, which copies a reader row into the properties, marks the object as an
 * existing row and clears its change flags. IsNewRow decides whether Save issues an insert or an
 * update, and the change flags record which properties were set to a different value since the
 * last load, save or clear. List methods build one SearchTypeEntity per result row and can attach
 * extra result columns through a case-insensitive dictionary.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// The factory and list methods below all construct SearchTypeEntity, so every object they
	/// return is of that type rather than this base class.
	/// </summary>
	[Serializable()]
	public class SearchTypeEntityBase : EntityBase
	{
		#region Constructors
		
		public SearchTypeEntityBase()
		{
		}
		
		#endregion
		#region Properties
		
		/// <summary>
		/// SQL Server gets a bracketed, dbo-qualified name; any other backend gets the plain
		/// prefixed name, which every SQL string in this class concatenates in.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "SearchTypes]";
				return Constants.DBPrefix + "SearchTypes";
			}
		}
		
		
		#endregion Properties
		
		
		#region Fields
		
		// This integer is here to tell the difference between 0 and NULL
		public const int DBNOKEY = 0;
		
		// These fields make it easy to know if any properties have been edited
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchTypeID = false;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EnglishName = false;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName = false;
		
		// Declarations
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SearchTypeID;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _EnglishName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;
		/// <summary>
		/// Holds extra result columns keyed by name; OrdinalIgnoreCase makes "Score" and "score"
		/// the same key.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Stays true until the object is filled from a row or inserted; Save uses it to choose
		/// insert over update, and Clear sets it back.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		#endregion
		
		#region Public static Properties
		
		public int SearchTypeID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _SearchTypeID;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The flag is set only when the value really differs, so assigning the current
				// value leaves it unchanged.
				if (value != _SearchTypeID)
					changeFlag_SearchTypeID = true;
				
				_SearchTypeID = value;
			}
		}
		
		public string EnglishName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _EnglishName;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Once set, the flag stays set until ClearChangedFlags, even if the original value
				// is assigned back.
				if (!changeFlag_EnglishName && value != _EnglishName)
					changeFlag_EnglishName = true;
				
				_EnglishName = value;
			}
		}
		
		public string DisplayName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _DisplayName;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (!changeFlag_DisplayName && value != _DisplayName)
					changeFlag_DisplayName = true;
				
				_DisplayName = value;
			}
		}
		
		#endregion Public static Properties
		
		#region Public static Methods
		
		public static string GetColumnNames(string tableNameToUse)
		{
			// Passing "st" gives "st.[SearchTypeID],st.[EnglishName],st.[DisplayName]"; null or
			// empty gives the bracketed names with no prefix.
			return string.Format("{0}[SearchTypeID],{0}[EnglishName],{0}[DisplayName]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		
		#endregion
		
		#region Public Methods
		
		public object GetCustomField(string fieldName)
		{
			object retVal;
			// TryGetValue leaves retVal null when the name is absent, so a missing field and a
			// field stored as null both return null.
			htExtras.TryGetValue(fieldName, out retVal);
			return retVal;
		}
		
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer adds or overwrites, so repeating a name keeps only the last value.
			htExtras[fieldName] = fieldValue;
		}
		
		
		/// <summary>
		/// The setters raise change flags while resetting, so ClearChangedFlags must follow them;
		/// IsNewRow true makes the next Save an insert.
		/// </summary>
		public void Clear()
		{
			SearchTypeID = DBNOKEY;
			EnglishName = string.Empty;
			DisplayName = string.Empty;
			ClearChangedFlags();
			IsNewRow = true;
		}
		
		public void ClearChangedFlags()
		{
			changeFlag_SearchTypeID = false;
			changeFlag_EnglishName = false;
			changeFlag_DisplayName = false;
		}
		
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// Lets callers pass a null array without a check; each parameter is then added in
			// order.
			if (ps == null)
				return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		
		// Static Methods (Delete)
		protected static void Delete(int SearchTypeID_In)
		{
			// Runs through DataLayerShortcut with a SqlParameter named @searchtypeid, independent
			// of the instance state of any loaded object.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SearchTypeID=@searchtypeid", new SqlParameter("@searchtypeid", SearchTypeID_In));
		}
		
		// Instance Methods (Save)
		public virtual void Save()
		{
			// The database work runs inside the DataLayerImpersonate scope, which is disposed when
			// the using block ends.
			using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect have a case; for any other type nothing is
				// written, yet the flags are still cleared below.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
					{
						Save_SQL();
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect:
					{
						Save_MySQLDirect();
						break;
					}
				}
				// Runs only if the save did not throw, so a failed save keeps its change flags.
				ClearChangedFlags();
			}
		}
		
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// The insert writes SearchTypeID from the property, so the caller must set the key
				// before saving a new row; reader.Read() consumes the command's result.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([SearchTypeID], [EnglishName], [DisplayName]) values (@SearchTypeID, @EnglishName, @DisplayName)", new SqlParameter("@SearchTypeID", SearchTypeID), new SqlParameter("@EnglishName", EnglishName), new SqlParameter("@DisplayName", DisplayName)))
					reader.Read();
				// Setting this after the insert turns a second Save on the same object into an
				// update.
				IsNewRow = false;
			}
			else
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName where [SearchTypeID] = @SearchTypeID", new SqlParameter("@SearchTypeID", SearchTypeID), new SqlParameter("@EnglishName", EnglishName), new SqlParameter("@DisplayName", DisplayName));
		}
		
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand comm = null;
			try
			{
				if (IsNewRow)
				{
					// Inserts are serialized within this process with all other code that locks
					// the same ensureNoOtherSaves object; updates below run without this lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						// Instantiate the command
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						comm = new MySqlCommand("insert into " + TableName + " (SearchTypeID, EnglishName, DisplayName) values (@SearchTypeID, @EnglishName, @DisplayName)", conn);
						comm.CommandType = CommandType.Text;
						comm.Parameters.Add("@SearchTypeID", SearchTypeID);
						comm.Parameters.Add("@EnglishName", EnglishName);
						comm.Parameters.Add("@DisplayName", DisplayName);
						comm.ExecuteNonQuery();
					}
					// Reached only if ExecuteNonQuery returned without throwing, so a failed
					// insert leaves the object marked as new.
					IsNewRow = false;
				}
				else
				{
					// Instantiate the command
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					comm = new MySqlCommand("update " + TableName + " set EnglishName=@EnglishName, DisplayName=@DisplayName where SearchTypeID = @SearchTypeID", conn);
					comm.CommandType = CommandType.Text;
					comm.Parameters.Add("@SearchTypeID", SearchTypeID);
					comm.Parameters.Add("@EnglishName", EnglishName);
					comm.Parameters.Add("@DisplayName", DisplayName);
					// Execute the command
					comm.ExecuteNonQuery();
				}
			}
			finally
			{
				// Command and connection are released whether the insert or update succeeded or
				// threw; the null checks cover a failure before either was created.
				if (comm != null)
					comm.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}
		
		// Instance Methods (Load)
		private bool Load(int SearchTypeID_In)
		{
			// Stays false when the configured type matches neither case, so Get then returns null.
			bool retVal = false;
			
			using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
					{
						retVal = Load_SQL(SearchTypeID_In);
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect:
					{
						retVal = Load_MySQLDirect(SearchTypeID_In);
						break;
					}
				}
			}
			// Called outside the impersonation scope and even when no row was found, so the object
			// always leaves Load with clean flags.
			ClearChangedFlags();
			
			return retVal;
		}
		
		private bool Load_SQL(int SearchTypeID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SearchTypeID] = @SearchTypeID", new SqlParameter("@SearchTypeID", SearchTypeID_In)))
			{
				// On no match the object is left untouched and false is returned; Get turns that
				// into null.
				if (!reader.Read())
					return false;
				// Clear resets all fields first so FillRow starts from a blank state.
				Clear();
				FillRow(reader);
			}
			
			return true;
		}
		
		private bool Load_MySQLDirect(int SearchTypeID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand comm = null;
			MySqlDataReader reader = null;
			try
			{
				// Instantiate the command
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				comm = new MySqlCommand("select * from " + TableName + " where SearchTypeID = @SearchTypeID", conn);
				comm.CommandType = CommandType.Text;
				
				FillMySQLParams(comm, new MySqlParameter("@SearchTypeID", SearchTypeID_In));
				
				// Execute the command
				reader = comm.ExecuteReader();
				
				// The null check and the Read call both lead to false; the finally block still
				// disposes what was opened.
				if (reader == null || !reader.Read())
					return false;
				
				Clear();
				// FillRow also sets IsNewRow false, so a later Save on this object updates the row
				// instead of inserting it.
				FillRow(reader);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (comm != null)
					comm.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			
			return true;
		}
		
		// Static Methods (Factory)
		public static SearchTypeEntity Get(int SearchTypeID_In)
		{
			// Returns a loaded entity or null; callers should test for null rather than for a zero
			// key.
			SearchTypeEntity retVal = new SearchTypeEntity();
			if (!retVal.Load(SearchTypeID_In))
				retVal = null;
			
			return retVal;
		}
		
		
		// Instance Methods (Fill)
		public void FillRow(IDataReader reader)
		{
            // On MySQL each column is read as object, DBNull maps to 0 or string.Empty, and other
            // values go through Convert.ToInt32 or ToString.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object o = reader["SearchTypeID"];
                if (o == DBNull.Value)
                    SearchTypeID = 0;
                else
                    SearchTypeID = Convert.ToInt32(o);
                o = reader["EnglishName"];
                if (o == DBNull.Value)
                    EnglishName = string.Empty;
                else
                    EnglishName = o.ToString();
                o = reader["DisplayName"];
                if (o == DBNull.Value)
                    DisplayName = string.Empty;
                else
                    DisplayName = o.ToString();
            }
            else
            {
				// On SQL Server the values are cast directly, so a DBNull in any column raises
				// InvalidCastException instead of becoming a default.
				SearchTypeID = (int)reader["SearchTypeID"];
				EnglishName = (string)reader["EnglishName"];
				DisplayName = (string)reader["DisplayName"];
            }
			
			// Assigning through the setters above raised change flags; clearing them here makes a
			// freshly read row count as unchanged.
			IsNewRow = false;
			ClearChangedFlags();
		}
		
		public static List<SearchTypeEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect uses the SQL Server path, unlike Save and Load,
				// which do nothing for an unmatched type.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
					{
						return GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
					}
					default:
					{
						return GetListFromQuery_SQL(query, new string[] { }, parameters);
					}
				}
			}
		}
		
		public static List<SearchTypeEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SearchTypeEntity> list = new List<SearchTypeEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					SearchTypeEntity tempSearchTypeEntity = new SearchTypeEntity();
					tempSearchTypeEntity.FillRow(reader);
					// Each extra name must be a column in the result set; its raw value, including
					// DBNull, is stored in the object's custom fields.
					foreach (string extra in extras)
						tempSearchTypeEntity.htExtras[extra] = reader[extra];
					list.Add(tempSearchTypeEntity);
				}
			}
			return list;
		}
		
		public static List<SearchTypeEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SearchTypeEntity> list = new List<SearchTypeEntity>();
			// The query and SqlParameters are passed through ConvertParametersToMySQLDirect, and
			// only the returned query text and parameters are executed.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedQuery = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand comm = null;
			MySqlDataReader reader = null;
			try
			{
				// Instantiate the command
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				comm = new MySqlCommand(convertedQuery.query, conn);
				comm.CommandType = CommandType.Text;
				
				FillMySQLParams(comm, convertedQuery.parameters);
				
				// Execute the command
				reader = comm.ExecuteReader();
				
				while (reader.Read())
				{
					SearchTypeEntity tempSearchTypeEntity = new SearchTypeEntity();
					tempSearchTypeEntity.FillRow(reader);
					foreach (string extra in extras)
						tempSearchTypeEntity.htExtras[extra] = reader[extra];
					list.Add(tempSearchTypeEntity);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (comm != null)
					comm.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return list;
		}
		
		/// <summary>
		/// Same dispatch as GetListFromQuery, but the caller's extras are copied into each entity
		/// for reading back with GetCustomField.
		/// </summary>
		public static List<SearchTypeEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return GetListFromQuery_MySQLDirect(query, extras, parameters);
					default:
						return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}
		
		public static SearchTypeEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts empty so an unmatched database type still reaches the Count check and yields
			// null.
			List<SearchTypeEntity> ds = new List<SearchTypeEntity>();
			using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ds = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ds = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}
			
			// Every matching row is materialized, but only the first is returned; with no rows the
			// result is null.
			if (ds.Count == 0)
				return null;
			return ds[0];
		}
		
		
		// Static Methods (List)
		public static List<SearchTypeEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<SearchTypeEntity> GetAll(string orderby)
		{
			string orderbyClause = "";
			// The order by text is appended unchanged, so it must be valid SQL for the active
			// backend.
			if (!string.IsNullOrEmpty(orderby))
				orderbyClause = " order by " + orderby;
			
			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}
		
		public static Dictionary<int, SearchTypeEntity> GetDictionary()
		{
			Dictionary<int, SearchTypeEntity> retVal = new Dictionary<int, SearchTypeEntity>();
			List<SearchTypeEntity> lst = GetAll();
			foreach (SearchTypeEntity tempSearchTypeEntity in lst)
				retVal[tempSearchTypeEntity.SearchTypeID] = tempSearchTypeEntity;
			return retVal;
		}
		
		/// <summary>
		/// A paged way to get these objects
		/// </summary>
		/// <param name="pageindex">Index of the page, starting with 0</param>
		/// <param name="pagesize">Items to display per page</param>
		/// <param name="orderby">SQL clause defining the ordering (e.g. "COLUMNNAME ASC, COLUMNNAME3 DESC")</param>
		/// <param name="select">SQL clause defining the columns to select (e.g. "CONTAINERNAME.COLUMNNAME, TABLENAME2.COLUMNNAME2")</param>
		/// <param name="from">SQL clause defining the tables involved (e.g. "CONTAINERNAME JOIN TABLENAME2 ON TABLENAME2.COLUMNNAME3=CONTAINERNAME.COLUMNNAME")</param>
		/// <param name="where">Optional SQL where clause (e.g. "CONTAINERNAME.COLUMNNAME = 'VALUE'")</param>
		/// <param name="totalItems">Integer that will hold the count of everything that would be returned</param>
		public static List<SearchTypeEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Converts a zero-based page to a skip count: page 2 with size 10 skips 20 items and
			// takes 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		/// <summary>
		/// A paged way to get these objects
		/// </summary>
		/// <param name="skip">Number of items to skip over</param>
		/// <param name="take">Number of items to take</param>
		/// <param name="orderby">SQL clause defining the ordering (e.g. "COLUMNNAME ASC, COLUMNNAME3 DESC")</param>
		/// <param name="select">SQL clause defining the columns to select (e.g. "CONTAINERNAME.COLUMNNAME, TABLENAME2.COLUMNNAME2")</param>
		/// <param name="from">SQL clause defining the tables involved (e.g. "CONTAINERNAME JOIN TABLENAME2 ON TABLENAME2.COLUMNNAME3=CONTAINERNAME.COLUMNNAME")</param>
		/// <param name="where">Optional SQL where clause (e.g. "CONTAINERNAME.COLUMNNAME = 'VALUE'")</param>
		/// <param name="totalItems">Integer that will hold the count of everything that would be returned</param>
		public static List<SearchTypeEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Assigned up front because an out parameter must be set before the exception below
			// can be thrown.
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			
			// Copied once so the count query and the list query each get their own array from the
			// same parameter set.
			List<SqlParameter> lst = new List<SqlParameter>(parms);
			
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			
			// DataLayerShortcut is asked for a backend-specific ranged query; an empty result
			// makes this method fall back to paging in memory.
			string rangedquery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			
			if (!string.IsNullOrEmpty(rangedquery))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// The count uses the same from and where clauses as the ranged query, so
				// totalItems reflects all matching rows, not just this page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), lst.ToArray());
				
				return GetListFromQuery(rangedquery, lst.ToArray());
			}
			
			// Fallback path: loads every matching row in order and slices the requested range out
			// of it.
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);
			
			List<SearchTypeEntity> fulllist = new List<SearchTypeEntity>(GetListFromQuery(sb.ToString(), lst.ToArray()));
			
			int start = skip;
			// Skipping past the end returns an empty list before totalItems is set, so it stays 0
			// here.
			if (start >= fulllist.Count)
				return new List<SearchTypeEntity>();
			
			// With 25 rows, skip 20 and take 10, takeCount is min(10, 5) = 5, giving items 20
			// through 24 and totalItems 25.
			int takeCount = Math.Min(take, fulllist.Count - start);
			List<SearchTypeEntity> retVal = new List<SearchTypeEntity>();
			retVal.AddRange(fulllist.GetRange(start, takeCount));
			totalItems = fulllist.Count;
			
			return retVal;
		}
		#endregion // Static Fill Methods
	}
}
