/*
 * Maps one row of the KbSearchLogs table to an object with per-column change flags, and loads,
 * saves, deletes and queries those rows on SQL Server or MySQL, chosen through
 * DataLayerGenerator_Settings. Save and Load dispatch on the configured database type inside a
 * DataLayerImpersonate scope, and IsNewRow decides between insert and update. Every read path ends
 * in FillRow, which copies a reader row into the properties, marks the object as existing and
 * clears the change flags. List queries take SqlParameter arrays even for MySQL, where they are
 * converted before execution.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// This object represents the properties and methods of a KbSearchLog.
	/// </summary>
	[Serializable]
	public class KbSearchLogEntityBase : EntityBase
	{
		public const int DBNOKEY =  0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _KbSearchLogID;
		/// <summary>
		/// Each changeFlag_ field is set by its property setter when a different value is assigned
		/// and reset only by ClearChangedFlags. Save writes every column whatever the flags say,
		/// then clears them all.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbSearchLogID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _UserTrackingCookieID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserTrackingCookieID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateSearchUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ArticleResultCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ArticleResultCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ArticleViewCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ArticleViewCount;

		/// <summary>
		/// True selects an insert in Save_SQL and Save_MySQLDirect and false selects an update. A
		/// new object starts true, Clear sets it back to true, and a successful insert or FillRow
		/// sets it to false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Extra column values keyed case-insensitively, so a value stored as "foo" is found by
		/// GetCustomField("Foo"). They are filled by AddCustomField and by the list queries that
		/// take an extras array.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Table name for a KbSearchLog
		/// </summary>
		public static string TableName
		{
			get
			{
				// On SQL Server the name is bracket-quoted under the dbo schema, for example
				// "[dbo].[x_KbSearchLogs]" for a prefix of "x_"; otherwise it is the bare
				// "x_KbSearchLogs" used in MySQL statements.
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "KbSearchLogs]";
				}
				return Constants.DBPrefix + "KbSearchLogs";
			}
		}

		/// <summary>
		/// Property KbSearchLogID. 
		/// Holds property data for KbSearchLogID
		/// </summary>
		public int KbSearchLogID
		{
			[DebuggerStepThrough()]
			get
			{
				return _KbSearchLogID;
			}
			[DebuggerStepThrough()]
			set
			{
				// The flag is only ever raised here: assigning the value already held leaves the
				// flag as it was, so it cannot be cleared through the setter.
				if(value != _KbSearchLogID)
				{
					changeFlag_KbSearchLogID = true;
				}
				_KbSearchLogID = value;
			}
		}

		/// <summary>
		/// Property UserTrackingCookieID. 
		/// Holds property data for UserTrackingCookieID
		/// </summary>
		public long UserTrackingCookieID
		{
			[DebuggerStepThrough()]
			get
			{
				return _UserTrackingCookieID;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _UserTrackingCookieID)
				{
					changeFlag_UserTrackingCookieID = true;
				}
				_UserTrackingCookieID = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateSearchUTC = DateTime.MinValue;
		/// <summary>
		/// Property DateSearchUTC. 
		/// Holds property data for DateSearchUTC
		/// </summary>
		public DateTime DateSearchUTC
		{
			[DebuggerStepThrough()]
			get
			{
				return _DateSearchUTC;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _DateSearchUTC)
				{
					changeFlag_DateSearchUTC = true;
				}
				_DateSearchUTC = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _SearchText = string.Empty;
		/// <summary>
		/// Property SearchText. 
		/// Holds property data for SearchText
		/// </summary>
		public string SearchText
		{
			[DebuggerStepThrough()]
			get
			{
				return _SearchText;
			}
			[DebuggerStepThrough()]
			set
			{
				// Once the flag is raised, the comparison is skipped; string inequality compares
				// contents, so assigning an equal string does not flag a change.
				if(!changeFlag_SearchText && value != _SearchText)
				{
					changeFlag_SearchText = true;
				}
				_SearchText = value;
			}
		}

		/// <summary>
		/// Property ArticleResultCount. 
		/// Holds property data for ArticleResultCount
		/// </summary>
		public int ArticleResultCount
		{
			[DebuggerStepThrough()]
			get
			{
				return _ArticleResultCount;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _ArticleResultCount)
				{
					changeFlag_ArticleResultCount = true;
				}
				_ArticleResultCount = value;
			}
		}

		/// <summary>
		/// Property ArticleViewCount. 
		/// Holds property data for ArticleViewCount
		/// </summary>
		public int ArticleViewCount
		{
			[DebuggerStepThrough()]
			get
			{
				return _ArticleViewCount;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _ArticleViewCount)
				{
					changeFlag_ArticleViewCount = true;
				}
				_ArticleViewCount = value;
			}
		}

		/// <summary>
		/// Get a comma separated list of KbSearchLog column names.
		/// </summary>
		/// <param name='tableNameToUse'>String value that will be used to prepend a table name prefix to each column</param>
		/// <returns>A String with comma seperated list of KbSearchLog columns</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// With "k" the result is "k.[KbSearchLogID],k.[UserTrackingCookieID],..." and with
			// null or "" the bracketed names appear without any prefix.
			return string.Format("{0}[KbSearchLogID],{0}[UserTrackingCookieID],{0}[DateSearchUTC],{0}[SearchText],{0}[ArticleResultCount],{0}[ArticleViewCount]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}
				
		/// <summary>
		/// Gets property current value using the string name of the poperty.
		/// </summary>
		/// <param name="fieldName">Property name</param>
		/// <returns>Property current value</returns>
		public object GetCustomField(string fieldName)
		{
			object o;
			// TryGetValue leaves o null when the key is absent, so a missing field and a field
			// stored as null both return null.
			htExtras.TryGetValue(fieldName, out o);
			return o;
		}

		/// <summary>
		/// Adds a string-based field/property to this object
		/// </summary>
		/// <param name="fieldName">Name of the field to add</param>
		/// <param name="fieldValue">Value of the field to add</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer replaces an existing value under the same key, compared
			// case-insensitively, instead of throwing as Add would.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Clears the object's properties
		/// </summary>
		public void Clear()
		{
			// These assignments go through the setters and raise change flags, which is why
			// ClearChangedFlags follows. Custom fields in htExtras are kept.
			KbSearchLogID = 0;
			UserTrackingCookieID = 0;
			DateSearchUTC = DateTime.MinValue;
			SearchText = string.Empty;
			ArticleResultCount = 0;
			ArticleViewCount = 0;

			ClearChangedFlags();
			// Marks the object as new so its next Save inserts a row instead of updating one.
			IsNewRow = true;
		}

		/// <summary>
		/// Clears all changed flags on properties
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_KbSearchLogID = false;
			changeFlag_UserTrackingCookieID = false;
			changeFlag_DateSearchUTC = false;
			changeFlag_SearchText = false;
			changeFlag_ArticleResultCount = false;
			changeFlag_ArticleViewCount = false;

		}

		protected static void Delete(int KbSearchLogID_In)
		{
			// Removes the row by key with a single statement; it changes no in-memory entity, so
			// an instance for that row still has IsNewRow false.
			string s = "delete from " + TableName + " where KbSearchLogID=@kbsearchlogid";
			SqlParameter[] parameters = new SqlParameter[]{new SqlParameter("@kbsearchlogid", KbSearchLogID_In)};
			DataLayerShortcut.ExecuteNonQuery(s, parameters);
		}


		/// <summary>
		/// Saves the object to the database
		/// </summary>
		public virtual void Save()
		{
			// The impersonation scope covers the whole write and ends when the using block exits.
			// If the configured type is neither SqlServer nor MySQLDirect, nothing is written but
			// the flags are still cleared. If a save throws, the flags stay set.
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
				ClearChangedFlags();
			}
		}

	    // Tightly coupled to SQL Server since this is for SQL Server calls where MySQL is direct
	    protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// The insert and Scope_Identity run in one batch, so the reader returns the
				// identity generated by this insert. A UserTrackingCookieID of 0 is written as
				// NULL, and FillRow reads NULL back as 0.
				SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([UserTrackingCookieID], [DateSearchUTC], [SearchText], [ArticleResultCount], [ArticleViewCount]) values (@UserTrackingCookieID, @DateSearchUTC, @SearchText, @ArticleResultCount, @ArticleViewCount);  select Scope_Identity() as KbSearchLogID;", 
					(UserTrackingCookieID == 0) ? new SqlParameter("@UserTrackingCookieID", DBNull.Value) : new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID),
					new SqlParameter("@DateSearchUTC", DateSearchUTC),
					new SqlParameter("@SearchText", SearchText),
					new SqlParameter("@ArticleResultCount", ArticleResultCount),
					new SqlParameter("@ArticleViewCount", ArticleViewCount));
				try
				{
					reader.Read();
					// The identity comes back as a decimal value, so it is turned into text and
					// parsed, for example "42" becomes 42.
					KbSearchLogID = int.Parse(reader["KbSearchLogID"].ToString());
				}
				finally
				{
					if (reader != null) reader.Dispose();
				}
				// Reached only after the key was read; if Read or parsing throws, IsNewRow stays
				// true and a later Save inserts again.
				IsNewRow = false;
				return;
			}
			else
			{
				// The update writes all five data columns, not only those with change flags, and
				// matches the row by KbSearchLogID.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [UserTrackingCookieID]=@UserTrackingCookieID, [DateSearchUTC]=@DateSearchUTC, [SearchText]=@SearchText, [ArticleResultCount]=@ArticleResultCount, [ArticleViewCount]=@ArticleViewCount where [KbSearchLogID] = @KbSearchLogID", 
					(UserTrackingCookieID == 0) ? new SqlParameter("@UserTrackingCookieID", DBNull.Value) : new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID),
					new SqlParameter("@DateSearchUTC", DateSearchUTC),
					new SqlParameter("@SearchText", SearchText),
					new SqlParameter("@ArticleResultCount", ArticleResultCount),
					new SqlParameter("@ArticleViewCount", ArticleViewCount),
					new SqlParameter("@KbSearchLogID", KbSearchLogID));
			}
		}

	    protected void Save_MySQLDirect()
		{
			MySqlConnection connection = null;
			MySqlCommand command = null;

			try
			{
				if (IsNewRow)
				{
					// Holding the shared lock means no other save that takes the same object can
					// run between this insert and reading InsertId from the command.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						connection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						connection.Open();
						command = new MySqlCommand("insert into " + TableName + " (UserTrackingCookieID, DateSearchUTC, SearchText, ArticleResultCount, ArticleViewCount) values (@UserTrackingCookieID, @DateSearchUTC, @SearchText, @ArticleResultCount, @ArticleViewCount)", connection);
						command.CommandType = CommandType.Text;
						if (UserTrackingCookieID == 0) command.Parameters.Add("@UserTrackingCookieID", DBNull.Value); else command.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
						command.Parameters.Add("@DateSearchUTC", DateSearchUTC);
						command.Parameters.Add("@SearchText", SearchText);
						command.Parameters.Add("@ArticleResultCount", ArticleResultCount);
						command.Parameters.Add("@ArticleViewCount", ArticleViewCount);

						command.ExecuteNonQuery();
						// InsertId is the key generated by this command's insert; Convert.ToInt32
						// throws OverflowException if it exceeds int.MaxValue.
						KbSearchLogID = Convert.ToInt32(command.InsertId);
					}
					// Set only after the insert and key read succeed; the finally block still
					// disposes the command and connection on this return.
					IsNewRow = false;
					return;
				}
				else
				{
					connection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					connection.Open();
					command = new MySqlCommand("update " + TableName + " set UserTrackingCookieID=@UserTrackingCookieID, DateSearchUTC=@DateSearchUTC, SearchText=@SearchText, ArticleResultCount=@ArticleResultCount, ArticleViewCount=@ArticleViewCount where KbSearchLogID = @KbSearchLogID", connection);
					command.CommandType = CommandType.Text;
					command.Parameters.Add("@KbSearchLogID", KbSearchLogID);
					if (UserTrackingCookieID == 0) command.Parameters.Add("@UserTrackingCookieID", DBNull.Value); else command.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
					command.Parameters.Add("@DateSearchUTC", DateSearchUTC);
					command.Parameters.Add("@SearchText", SearchText);
					command.Parameters.Add("@ArticleResultCount", ArticleResultCount);
					command.Parameters.Add("@ArticleViewCount", ArticleViewCount);

					command.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs on both paths, including the early return after an insert and any exception
				// from Open or ExecuteNonQuery.
				if (command != null) command.Dispose();
				if (connection != null)
				{
					connection.Close();
					connection.Dispose();
				}
			}
		}

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing; calling with no parameters passes an empty array, which
			// also adds nothing.
			if (ps == null) return;
			foreach (MySqlParameter p in ps) cmd.Parameters.Add(p);
		}

		/// <summary>
		/// Returns false when no row matches or the database type is unrecognized. In that case the
		/// fields keep their earlier values, and only the change flags are cleared.
		/// </summary>
		private bool Load(int KbSearchLogID_In)
		{
			bool ret = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					ret = Load_SQL(KbSearchLogID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					ret = Load_MySQLDirect(KbSearchLogID_In);
				}
			}
			// Runs after the impersonation scope has ended, and on both success and failure.
			ClearChangedFlags();
			return ret;
		}

		private bool Load_SQL(int KbSearchLogID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [KbSearchLogID] = @KbSearchLogID", new SqlParameter("@KbSearchLogID", KbSearchLogID_In)))
			{
				// Clear runs only after a row is found, so a miss leaves the object unchanged.
				// Clear sets IsNewRow to true and FillRow sets it back to false.
				if (!reader.Read()) return false;
				Clear();
				FillRow(reader);
			}
			return true;
		}

		private bool Load_MySQLDirect(int KbSearchLogID_In)
		{
			MySqlConnection connection = null;
			MySqlCommand command = null;
			MySqlDataReader reader = null;

			try
			{
				connection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connection.Open();
				command = new MySqlCommand("select * from " + TableName + " where KbSearchLogID = @KbSearchLogID", connection);
				command.CommandType = CommandType.Text;
				FillMySQLParams(command, new MySqlParameter("@KbSearchLogID", KbSearchLogID_In));
				reader = command.ExecuteReader();
				// Returning inside try still runs the finally block, which closes the reader,
				// command and connection.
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
				if (command != null) command.Dispose();
				if (connection != null)
				{
					connection.Close();
					connection.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the derived KbSearchLogEntity so its SearchText rules apply to callers, and
		/// returns null rather than an empty object when no row has this key.
		/// </summary>
		public static KbSearchLogEntity Get(int KbSearchLogID_In)
		{
			KbSearchLogEntity rtn = new KbSearchLogEntity();
			bool isLoaded = rtn.Load(KbSearchLogID_In);
			if (!isLoaded) rtn = null;
			return rtn;
		}

		public static KbSearchLogEntity GetByKbSearchLogID(int KbSearchLogID_In)
		{
			// Same result as Get for an existing key, but through the general query path: the
			// MySQL branch converts the @id parameter, and an unrecognized database type yields
			// null.
			return GetItemFromQuery("select * from " + TableName + " where KbSearchLogID = @id", new SqlParameter("@id", KbSearchLogID_In));
		}

		public void FillRow(IDataReader reader)
		{
			object readerValue;
			
			// The MySQL branch accepts DBNull in every column and converts numbers with Convert,
			// since provider types can differ. The SQL Server branch casts directly and
			// null-checks only UserTrackingCookieID, so the other columns must come back as
			// non-null int, datetime and string.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				readerValue = reader["KbSearchLogID"];
				if (readerValue == DBNull.Value) KbSearchLogID = 0; else KbSearchLogID = Convert.ToInt32(readerValue);
				readerValue = reader["UserTrackingCookieID"];
				if (readerValue == DBNull.Value) UserTrackingCookieID = 0; else UserTrackingCookieID = Convert.ToInt64(readerValue);
				readerValue = reader["DateSearchUTC"];
				if (readerValue == DBNull.Value) DateSearchUTC = DateTime.MinValue; else DateSearchUTC = (DateTime)readerValue;
				readerValue = reader["SearchText"];
				if (readerValue == DBNull.Value) SearchText = string.Empty; else SearchText = readerValue.ToString();
				readerValue = reader["ArticleResultCount"];
				if (readerValue == DBNull.Value) ArticleResultCount = 0; else ArticleResultCount = Convert.ToInt32(readerValue);
				readerValue = reader["ArticleViewCount"];
				if (readerValue == DBNull.Value) ArticleViewCount = 0; else ArticleViewCount = Convert.ToInt32(readerValue);
			}
			else
			{
				KbSearchLogID = (int)reader["KbSearchLogID"];
				readerValue = reader["UserTrackingCookieID"];
				if (readerValue == DBNull.Value) UserTrackingCookieID = 0; else UserTrackingCookieID = (long)readerValue;
				DateSearchUTC = (DateTime)reader["DateSearchUTC"];
				SearchText = (string)reader["SearchText"];
				ArticleResultCount = (int)reader["ArticleResultCount"];
				ArticleViewCount = (int)reader["ArticleViewCount"];
			}
			// Setting through the properties raised every change flag, so they are cleared here;
			// IsNewRow false makes the next Save an update.
			IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<KbSearchLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbSearchLogEntity> ecol;
			using (new DataLayerImpersonate())
			{
				// Unlike Save and Load, every type other than MySQLDirect goes to the SQL Server
				// path. No extra columns are captured.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					ecol = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					ecol = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return ecol;
		}

		public static List<KbSearchLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbSearchLogEntity> rtn = new List<KbSearchLogEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
				while (reader.Read())
				{
					KbSearchLogEntity e = new KbSearchLogEntity();
					e.FillRow(reader);
					// Each named extra column is copied from the current row into htExtras; a name
					// missing from the result set makes the reader indexer throw.
					foreach (string s in extras) e.htExtras[s] = reader[s];
					rtn.Add(e);
				}
			return rtn;
		}

		public static List<KbSearchLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbSearchLogEntity> rtn = new List<KbSearchLogEntity>();

			// The query text and SqlParameters are turned into MySQL query text and parameters
			// before any connection is opened.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection connection = null;
			MySqlCommand command = null;
			MySqlDataReader reader = null;

			try
			{
				connection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connection.Open();
				command = new MySqlCommand(convertedData.query, connection);
				command.CommandType = CommandType.Text;
				FillMySQLParams(command, convertedData.parameters);
				reader = command.ExecuteReader();
				while (reader.Read())
				{
					KbSearchLogEntity e = new KbSearchLogEntity();
					e.FillRow(reader);
					foreach (string s in extras) e.htExtras[s] = reader[s];
					rtn.Add(e);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (command != null) command.Dispose();
				if (connection != null)
				{
					connection.Close();
					connection.Dispose();
				}
			}
			return rtn;
		}

		public static List<KbSearchLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbSearchLogEntity> ecol;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ecol = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						ecol = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return ecol;
		}

		/// <summary>
		/// Reads every matching row and returns the first, in the order the query produces. It
		/// returns null when there are no rows or the database type is neither SqlServer nor
		/// MySQLDirect.
		/// </summary>
		public static KbSearchLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbSearchLogEntity> ecol = new List<KbSearchLogEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ecol = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ecol = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}

			if (ecol.Count == 0) 
				return null;
			return ecol[0];
		}

		public static List<KbSearchLogEntity> GetAll()
		{
			// A null order skips the order by clause, so rows come back in the database's own
			// order.
			return GetAll(null);
		}

		public static List<KbSearchLogEntity> GetAll(string orderby)
		{
			string orderbyClause = "";
			// The text is appended as raw SQL, for example GetAll("DateSearchUTC desc") runs
			// "select * from <table> order by DateSearchUTC desc".
			if (!string.IsNullOrEmpty(orderby)) orderbyClause = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}

		public static Dictionary<int, KbSearchLogEntity> GetDictionary()
		{
			Dictionary<int, KbSearchLogEntity> htSet = new Dictionary<int, KbSearchLogEntity>();
			List<KbSearchLogEntity> ecol = GetAll();
			foreach (KbSearchLogEntity e in ecol)
			{
				// The indexer keeps the last entity for any repeated key instead of throwing.
				htSet[e.KbSearchLogID] = e;
			}
			return htSet;
		}

		/// <summary>
		/// Gets a page of entities in codebehind without using any database-specific pagination techniques
		/// </summary>
		/// <param name="pageindex">0-based index of the page to get</param>
		/// <param name="pagesize">Number of items in the page</param>
		/// <param name="select">The columns to select</param>
		/// <param name="from">The table or tables to pull from</param>
		/// <param name="orderby">The column clauses to order by</param>
		/// <param name="where">The conditional statement (optional)</param>
		/// <param name="totalItems">OUT - The total number of items for query</param>
		/// <param name="parms">Any parameters that are used in the where clause</param>
		/// <returns>List of KbSearchLogs</returns>
		public static List<KbSearchLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// For example pageindex 2 and pagesize 10 become skip 20 and take 10, which is rows 20
			// to 29.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Gets a range of entities in codebehind without using any database-specific pagination techniques
		/// NOTE: This supports SQL Server 2012 OFFSET/FETCH
		/// </summary>
		/// <param name="skip">0-based number of items to skip</param>
		/// <param name="take">0-based number of items to take</param>
		/// <param name="select">The columns to select</param>
		/// <param name="from">The table or tables to pull from</param>
		/// <param name="orderby">The column clauses to order by (REQUIRED FOR RANGE)</param>
		/// <param name="where">The conditional statement (optional)</param>
		/// <param name="totalItems">OUT - The total number of items for query</param>
		/// <param name="parms">Any parameters that are used in the where clause</param>
		/// <returns>List of KbSearchLogs</returns>
		public static List<KbSearchLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// Throws before any query runs. totalItems is set to 0 first because an out parameter
			// must be assigned.
			if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");
			// Copies the caller's parameters into a list. A call with no parameters gives an empty
			// array, but an explicit null throws here.
			List<SqlParameter> paramColl = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			// {1} is the column list and {0} the source, so select "*" from "T" builds "select *
			// from T ".
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			// A non-empty ranged query means DataLayerShortcut could page in SQL. The count then
			// comes from a separate query with the same where clause and parameters.
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), paramColl.ToArray());
				return GetListFromQuery(rangedQuery, paramColl.ToArray());
			}
			// Fallback: load every matching row in order and slice in memory. For 25 rows, skip 20
			// and take 10, count is Math.Min(10, 5) = 5, giving rows 20 to 24 with totalItems 25.
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby)) sb.AppendFormat("order by {0} ", orderby);
			List<KbSearchLogEntity> coll = new List<KbSearchLogEntity>(GetListFromQuery(sb.ToString(), paramColl.ToArray()));
			int startRange = skip;
			// A skip at or beyond the row count returns an empty list before totalItems is
			// assigned, so it stays 0.
			if (startRange >= coll.Count) return new List<KbSearchLogEntity>();
			int count = Math.Min(take, coll.Count - startRange);
			List<KbSearchLogEntity> pagedColl = new List<KbSearchLogEntity>();
			pagedColl.AddRange(coll.GetRange(startRange, count));
			totalItems = coll.Count;
			return pagedColl;
		}

        /// <summary>
        /// Get a list of KbSearchLogs using the KbSearchLog based logic
        /// </summary>
		public static List<KbSearchLogEntity> GetByUserTrackingCookieID(long UserTrackingCookieID_In)
		{
			// Save stores a cookie ID of 0 as NULL, and "= @id" never matches NULL, so passing 0
			// finds no rows saved that way.
			return GetListFromQuery("select * from " + TableName + " where UserTrackingCookieID = @id", new SqlParameter("@id",UserTrackingCookieID_In));
		}

        /// <summary>
        /// Get a list of KbSearchLogs using the KbSearchLog based logic
        /// </summary>
		public static List<KbSearchLogEntity> GetByUserTrackingCookieID(long UserTrackingCookieID_In, string orderBy)
		{
			// orderBy is appended as raw SQL and must be a non-empty clause; an empty string
			// leaves "order by" with nothing after it.
			return GetListFromQuery("select * from " + TableName + " where UserTrackingCookieID = @id order by " + orderBy, new SqlParameter("@id",UserTrackingCookieID_In));
		}
	}
}
