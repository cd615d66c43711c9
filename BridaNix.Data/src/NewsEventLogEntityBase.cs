/*
 * Maps rows of the NewsEventLogs table to objects and reads and writes them on SQL Server (through
 * SqlHelper and DataLayerShortcut) or on MySQL (through the CoreLab driver), choosing the path
 * from DataLayerGenerator_Settings.type on each call. A row has no separate key: Get, Load and
 * Delete match on all five columns together. Each property setter raises a change flag when the
 * value differs, and FillRow, Load and Save reset those flags. IsNewRow starts true, so the first
 * Save inserts; after a successful insert or a FillRow it is false, so later saves run the update
 * statement. The list and item readers build each entity with FillRow and can copy extra result
 * columns into a case-insensitive dictionary.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using CoreLab.MySql;
using System.Text;
using System.IO.Compression;

namespace BridaNix.Data
{
	/// <summary>
	/// Serializable, so the change flags, IsNewRow and the custom-field dictionary travel with the
	/// column values.
	/// </summary>
	[Serializable]
	public class NewsEventLogEntityBase : EntityBase
	{
		#region TableName
		/// <summary>
		/// Computed on every read, so a change to the database type setting shows up in statements
		/// built afterwards. SQL Server gets the bracketed dbo-qualified name, and MySQL gets the
		/// plain prefixed name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "NewsEventLogs]";
				}
				else
				{
					return Constants.DBPrefix + "NewsEventLogs";
				}
			}
		}
		#endregion

		#region EventDateUTC
		/// <summary>
		/// Set by the setter only when the assigned value differs from the stored one. It is reset
		/// by ClearChangedFlags, which Clear, FillRow, Load and Save call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC = System.DateTime.MinValue;

		public DateTime EventDateUTC
		{
			[DebuggerStepThrough]
			get 
			{
				return _EventDateUTC;
			}
			[DebuggerStepThrough]
			set
			{
				// Assigning the value that is already stored leaves the flag as it was, so it can
				// only be raised and never lowered here.
				if (value != _EventDateUTC)
				{
					changeFlag_EventDateUTC = true;
				}
				
				_EventDateUTC = value;
			}
		}
		#endregion

		#region Uniquifier
		/// <summary>
		/// Int16, matching the explicit (Int16) cast FillRow uses on SQL Server, where the column
		/// must come back as a 16-bit value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int16 _Uniquifier = 0;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Uniquifier = false;

		public Int16 Uniquifier
		{
			[DebuggerStepThrough]
			get 
			{
				return _Uniquifier;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _Uniquifier)
				{
					changeFlag_Uniquifier = true;
				}
				
				_Uniquifier = value;
			}
		}
		#endregion

		#region EventTypeID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _EventTypeID = 0;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventTypeID = false;

		public int EventTypeID
		{
			[DebuggerStepThrough]
			get 
			{
				return _EventTypeID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _EventTypeID)
				{
					changeFlag_EventTypeID = true;
				}
				
				_EventTypeID = value;
			}
		}
		#endregion

		#region NewsItemID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsItemID = 0;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemID = false;

		public int NewsItemID
		{
			[DebuggerStepThrough]
			get 
			{
				return _NewsItemID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _NewsItemID)
				{
					changeFlag_NewsItemID = true;
				}
				
				_NewsItemID = value;
			}
		}
		#endregion

		#region UserIDTakingAction
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserIDTakingAction = 0;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserIDTakingAction = false;

		public int UserIDTakingAction
		{
			[DebuggerStepThrough]
			get 
			{
				return _UserIDTakingAction;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _UserIDTakingAction)
				{
					changeFlag_UserIDTakingAction = true;
				}
				
				_UserIDTakingAction = value;
			}
		}
		#endregion
		
		/// <summary>
		/// The prefix is the given name plus a dot, or nothing when the name is null or empty. For
		/// example, "n" yields "n.[EventDateUTC],n.[Uniquifier],…", and null yields
		/// "[EventDateUTC],[Uniquifier],…". Brackets are always used, whatever the database type.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
        {
			return string.Format("{0}[EventDateUTC],{0}[Uniquifier],{0}[EventTypeID],{0}[NewsItemID],{0}[UserIDTakingAction]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }

		#region Custom Fields
		/// <summary>
		/// Keys compare case-insensitively, so "Total" and "total" refer to the same entry. The
		/// list readers fill it from the extra column names they are given.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		/// <summary>
		/// Returns null both for a missing name and for a stored null, so callers cannot tell those
		/// two cases apart.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object result;
			htExtras.TryGetValue(fieldName, out result);
			return result;
		}

		/// <summary>
		/// Overwrites any existing entry with the same name, ignoring case.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}
		#endregion

		#region Clear
		/// <summary>
		/// Chooses insert (true) or update (false) in Save_SQL and Save_MySQLDirect.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		/// <summary>
		/// Going through the setters raises change flags for any non-default values.
		/// ClearChangedFlags then drops them, leaving a default row that the next Save would
		/// insert.
		/// </summary>
		public void Clear()
		{
			EventDateUTC = System.DateTime.MinValue;
			Uniquifier = 0;
			EventTypeID = 0;
			NewsItemID = 0;
			UserIDTakingAction = 0;
			
			ClearChangedFlags();
			IsNewRow = true;
		}
		#endregion

		#region ClearChangedFlags
		public void ClearChangedFlags()
		{
			changeFlag_EventDateUTC = false;
			changeFlag_Uniquifier = false;
			changeFlag_EventTypeID = false;
			changeFlag_NewsItemID = false;
			changeFlag_UserIDTakingAction = false;
		}
		#endregion

		#region FillMySQLParams
		/// <summary>
		/// A null array adds nothing. Each parameter is added to the command in array order.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null)
				return;
				
			foreach (MySqlParameter parm in ps)
			{
				cmd.Parameters.Add(parm);
			}
		}
		#endregion

		#region Delete
		/// <summary>
		/// Removes only rows whose five columns all equal the arguments. The SqlParameter objects
		/// go to DataLayerShortcut.ExecuteNonQuery, which decides how they reach the active
		/// database.
		/// </summary>
		protected static void Delete(System.DateTime EventDateUTC_In, Int16 Uniquifier_In, int EventTypeID_In, int NewsItemID_In, int UserIDTakingAction_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and NewsItemID=@newsitemid and UserIDTakingAction=@useridtakingaction",
				new SqlParameter("@eventdateutc", EventDateUTC_In),
				new SqlParameter("@uniquifier", Uniquifier_In),
				new SqlParameter("@eventtypeid", EventTypeID_In),
				new SqlParameter("@newsitemid", NewsItemID_In),
				new SqlParameter("@useridtakingaction", UserIDTakingAction_In));
		}
		#endregion

		#region Save
		/// <summary>
		/// The whole save runs inside a DataLayerImpersonate scope. If the type is neither
		/// SqlServer nor MySQLDirect, nothing is written, yet the change flags are still cleared.
		/// </summary>
		public virtual void Save()
		{
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
 					Save_MySQLDirect();
				}

				// Runs only if the chosen save did not throw, so a failed save keeps its flags.
				ClearChangedFlags();
			}
		}
		
		#region Save_SQL
		/// <summary>
		/// Uses the current property values. After an insert, the row is matched on those same five
		/// values by the update branch and by Load.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"insert into " + TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [NewsItemID], [UserIDTakingAction]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @NewsItemID, @UserIDTakingAction)",
					new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Uniquifier", Uniquifier), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@NewsItemID", NewsItemID), new SqlParameter("@UserIDTakingAction", UserIDTakingAction)))
				{
					// Advances the reader once over the insert's result before the using block
					// disposes it.
					reader.Read();
				}
				
				// Reached only after the insert succeeded. An exception leaves IsNewRow true, so a
				// retry inserts again.
				IsNewRow = false;
			}
			else
			{
				// The where clause uses all five current property values, so it touches only a row
				// that already holds exactly these values.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"update " + TableName + " set [EventDateUTC] = @EventDateUTC where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [NewsItemID] = @NewsItemID and [UserIDTakingAction] = @UserIDTakingAction",
					new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Uniquifier", Uniquifier), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@NewsItemID", NewsItemID), new SqlParameter("@UserIDTakingAction", UserIDTakingAction));
			}
		}
		#endregion Save_SQL
		
		#region Save_MySQLDirect
		/// <summary>
		/// Opens its own connection for each call, and the finally block disposes the command and
		/// then closes and disposes the connection, whichever branch ran or threw.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			
			try
			{
				if (IsNewRow)
				{
					// Inserts are serialized across every caller locking the shared
					// ensureNoOtherSaves object; the update branch below takes no lock.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						
						cmd = new MySqlCommand("insert into " + TableName + " (EventDateUTC, Uniquifier, EventTypeID, NewsItemID, UserIDTakingAction) values (@EventDateUTC, @Uniquifier, @EventTypeID, @NewsItemID, @UserIDTakingAction)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
						cmd.Parameters.Add("@Uniquifier", Uniquifier);
						cmd.Parameters.Add("@EventTypeID", EventTypeID);
						cmd.Parameters.Add("@NewsItemID", NewsItemID);
						cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
						
						cmd.ExecuteNonQuery();
					}
					
					// Set outside the lock and only after ExecuteNonQuery returns without
					// throwing.
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					
					cmd = new MySqlCommand("update " + TableName + " set EventDateUTC = @EventDateUTC where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and NewsItemID = @NewsItemID and UserIDTakingAction = @UserIDTakingAction", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
					cmd.Parameters.Add("@Uniquifier", Uniquifier);
					cmd.Parameters.Add("@EventTypeID", EventTypeID);
					cmd.Parameters.Add("@NewsItemID", NewsItemID);
					cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
					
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
		#endregion Save
		
		#region Load
		/// <summary>
		/// Returns false when no row matches or the database type is neither option.
		/// ClearChangedFlags runs in every case, after the impersonation scope ends.
		/// </summary>
		private bool Load(System.DateTime EventDateUTC_In, Int16 Uniquifier_In, int EventTypeID_In, int NewsItemID_In, int UserIDTakingAction_In)
		{
			bool bSuccess = false;
			
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					bSuccess = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, NewsItemID_In, UserIDTakingAction_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					bSuccess = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, NewsItemID_In, UserIDTakingAction_In);
				}
			}
			
			ClearChangedFlags();
			
			return bSuccess;
		}
		
		#region Load_SQL
		private bool Load_SQL(System.DateTime EventDateUTC_In, Int16 Uniquifier_In, int EventTypeID_In, int NewsItemID_In, int UserIDTakingAction_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [NewsItemID] = @NewsItemID and [UserIDTakingAction] = @UserIDTakingAction", new SqlParameter("@EventDateUTC", EventDateUTC_In), new SqlParameter("@Uniquifier", Uniquifier_In), new SqlParameter("@EventTypeID", EventTypeID_In), new SqlParameter("@NewsItemID", NewsItemID_In), new SqlParameter("@UserIDTakingAction", UserIDTakingAction_In)))
			{												
				// Returns before Clear when there is no row, so a failed load leaves the object's
				// current values untouched. Only the first matching row is used.
				if (!reader.Read())
					return false;
					
				Clear();
				FillRow(reader);					
			}
			
			return true;
		}
		#endregion
		
		#region Load_MySQLDirect
		/// <summary>
		/// Same matching as Load_SQL, but the reader, command and connection are released in the
		/// finally block, which also runs on the early false return.
		/// </summary>
		private bool Load_MySQLDirect(System.DateTime EventDateUTC_In, Int16 Uniquifier_In, int EventTypeID_In, int NewsItemID_In, int UserIDTakingAction_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand("select * from " + TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and NewsItemID = @NewsItemID and UserIDTakingAction = @UserIDTakingAction", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@EventDateUTC", EventDateUTC_In), new MySqlParameter("@Uniquifier", Uniquifier_In), new MySqlParameter("@EventTypeID", EventTypeID_In), new MySqlParameter("@NewsItemID", NewsItemID_In), new MySqlParameter("@UserIDTakingAction", UserIDTakingAction_In));
				
				reader = cmd.ExecuteReader();
				
				// A null reader or an empty result both count as "not found".
				if (reader == null || reader.Read() == false)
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
		/// <summary>
		/// Returns a NewsEventLogEntity, the derived type, so this base type's static readers
		/// always produce that class. Null means no row matched all five values.
		/// </summary>
		public static NewsEventLogEntity Get(System.DateTime EventDateUTC_In, Int16 Uniquifier_In, int EventTypeID_In, int NewsItemID_In, int UserIDTakingAction_In)
		{
			NewsEventLogEntity newNewsEventLog = new NewsEventLogEntity();
			
			if (!newNewsEventLog.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, NewsItemID_In, UserIDTakingAction_In))
				newNewsEventLog = null;
			
			return newNewsEventLog;
		}
		#endregion
		#region FillRow
		/// <summary>
		/// Fills the columns by name and then marks the object as loaded. It works with any
		/// IDataReader positioned on a row.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			// On MySQL, DBNull maps to MinValue or 0, and Convert narrows or widens whatever
			// numeric type the driver returns. For example, a 64-bit 5 becomes Int16 5, and a
			// value beyond Int16's range throws OverflowException.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object val = null;
				
				val = reader["EventDateUTC"];
				if (val == System.DBNull.Value)
					EventDateUTC = System.DateTime.MinValue;
				else
				{
					EventDateUTC = (System.DateTime)val;
				}
				val = reader["Uniquifier"];
				if (val == System.DBNull.Value)
					Uniquifier = 0;
				else
				{
					Uniquifier = Convert.ToInt16(val);
				}
				val = reader["EventTypeID"];
				if (val == System.DBNull.Value)
					EventTypeID = 0;
				else
				{
					EventTypeID = Convert.ToInt32(val);
				}
				val = reader["NewsItemID"];
				if (val == System.DBNull.Value)
					NewsItemID = 0;
				else
				{
					NewsItemID = Convert.ToInt32(val);
				}
				val = reader["UserIDTakingAction"];
				if (val == System.DBNull.Value)
					UserIDTakingAction = 0;
				else
				{
					UserIDTakingAction = Convert.ToInt32(val);
				}
			}
			else
			{
				// On SQL Server, the casts need the exact CLR types (DateTime, Int16, Int32). A
				// DBNull or a differently typed column throws InvalidCastException.
				EventDateUTC = (System.DateTime)reader["EventDateUTC"];
				Uniquifier = (Int16)reader["Uniquifier"];
				EventTypeID = (int)reader["EventTypeID"];
				NewsItemID = (int)reader["NewsItemID"];
				UserIDTakingAction = (int)reader["UserIDTakingAction"];
			}

			// Marking the row as existing makes a later Save update instead of insert. Clearing
			// the flags undoes the ones the setters above just raised.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		#region GetListFromQuery
		/// <summary>
		/// Any type other than MySQLDirect, including unknown ones, takes the SQL Server path. No
		/// extra columns are copied.
		/// </summary>
		public static List<NewsEventLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<NewsEventLogEntity> list;
			
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
				}
				else
				{
					list = GetListFromQuery_SQL(query, new string[] {}, parameters);
				}
			}
			
			return list;
		}
		
		#region GetListFromQuery_SQL
		/// <summary>
		/// Runs the query text as given, with no impersonation scope of its own. Every name in
		/// extras must be a column of the result set, and its raw value, including DBNull, is
		/// stored in htExtras.
		/// </summary>
		public static List<NewsEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsEventLogEntity> list = new List<NewsEventLogEntity>();
			
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					NewsEventLogEntity dto = new NewsEventLogEntity();
					dto.FillRow(reader);
					
					foreach (string extra in extras)
					{
						dto.htExtras[extra] = reader[extra];
					}
					
					list.Add(dto);
				}
			}
	
			return list;
		}
		#endregion GetListFromQuery_SQL

		#region GetListFromQuery_MySQLDirect
		public static List<NewsEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsEventLogEntity> list = new List<NewsEventLogEntity>();
			
			// The query text and SqlParameters are converted into MySQL form before a connection
			// is opened. The command uses the converted text and parameters, not the originals.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand(data.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, data.parameters);
				
				reader = cmd.ExecuteReader();

				// Every row becomes a new entity, so a query returning no rows gives an empty
				// list, never null.
				while (reader.Read())
				{
					NewsEventLogEntity dto = new NewsEventLogEntity();
					dto.FillRow(reader);
					
					foreach (string extra in extras)
					{
						dto.htExtras[extra] = reader[extra];
					}
					
					list.Add(dto);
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
		#endregion
		/// <summary>
		/// The same as GetListFromQuery, except that extras are copied into each entity's custom
		/// fields. The default case sends unknown types to SQL Server.
		/// </summary>
		public static List<NewsEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsEventLogEntity> list;
			
			using(new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.SqlServer:
					default:
						list = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			
			return list;						
		}
		#endregion GetListFromQuery
		
		#region GetItemFromQuery
		/// <summary>
		/// Materializes every row the query returns, then keeps only the first. An unknown database
		/// type matches no case, so the list stays empty and the result is null.
		/// </summary>
		public static NewsEventLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<NewsEventLogEntity> list = new List<NewsEventLogEntity>();
			
			using(new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						{
							list = GetListFromQuery_SQL(query, new string[] {}, parameters);
						}
						break;
	
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						{
							list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
						}
						break;
				}
			}
			
			if (list.Count == 0)
				return null;
				
			return list[0];
		}
		#endregion GetItemFromQuery

		#region GetAll
		public static List<NewsEventLogEntity> GetAll()
		{
			// The cast picks the string overload. A null orderby adds no order clause.
			return GetAll((string)null);
		}
		
		/// <summary>
		/// A non-empty orderby is appended to the SQL text as it stands.
		/// </summary>
		public static List<NewsEventLogEntity> GetAll(string orderby)
		{
			string orderbysql = "";
			
			if (!string.IsNullOrEmpty(orderby))
				orderbysql = " order by " + orderby;
			
			return GetListFromQuery("select * from " + TableName + orderbysql);
		}
		#endregion
		#region GetList Range/Page
		/// <summary>
		/// Converts a zero-based page into a skip count. For example, pageindex 2 with pagesize 10
		/// skips 20 rows and takes 10.
		/// </summary>
		public static List<NewsEventLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}		

		/// <summary>
		/// The select, from, where and orderby arguments are raw SQL fragments, joined into one
		/// statement. parms supplies the values for any placeholders in them. totalItems is the row
		/// count before paging.
		/// </summary>
		public static List<NewsEventLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			
			// An order is required because both the ranged query and the in-memory slice depend on
			// a stable row order.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");			
			
			List<SqlParameter> parmList = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			
			// See if we can do it by range
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				// Yes
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
									
				// The count uses the same from and where text and parameters as the ranged query,
				// so totalItems counts every matching row, not just the page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parmList.ToArray());
				
				return GetListFromQuery(rangedQuery, parmList.ToArray());
			}
			else
			{
				// Want to get count, and results
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);				
				
				// Fallback path: loads all matching rows in order, then slices in memory.
				List<NewsEventLogEntity> list = new List<NewsEventLogEntity>(GetListFromQuery(sb.ToString(), parmList.ToArray()));
				
				int true_skip = skip;
				// A skip at or past the end returns an empty list before totalItems is assigned,
				// so it stays 0. For example, with 25 rows and skip 30, the result is empty and
				// totalItems is 0.
				if (true_skip >= list.Count)
					return new List<NewsEventLogEntity>();
				
				// Shortens the last page. With 25 rows, skip 20 and take 10, it takes min(10, 5) =
				// 5 rows (indexes 20 to 24), and totalItems is set to 25.
				int true_take = Math.Min(take, list.Count - true_skip);
				
				List<NewsEventLogEntity> relist = new List<NewsEventLogEntity>();
				relist.AddRange(list.GetRange(true_skip, true_take));			
				
				totalItems = list.Count;
				
				return relist;
			}
		}
		#endregion
		#region GetByEventTypeID
		/// <summary>
		/// Returns every row with this event type in database order. An empty list means none
		/// matched.
		/// </summary>
		public static List<NewsEventLogEntity> GetByEventTypeID(int EventTypeID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id",
				new SqlParameter("@id", EventTypeID_In));
		}

		public static List<NewsEventLogEntity> GetByEventTypeID(int EventTypeID_In, string orderBy)
		{
			// orderBy is appended as raw SQL text, and it must not be null or empty, or the
			// statement ends in "order by".
			return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id order by " + orderBy,
				new SqlParameter("@id", EventTypeID_In));
		}
		#endregion
		#region GetByNewsItemID
		/// <summary>
		/// Returns every row with this news item in database order. An empty list means none
		/// matched.
		/// </summary>
		public static List<NewsEventLogEntity> GetByNewsItemID(int NewsItemID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where NewsItemID = @id",
				new SqlParameter("@id", NewsItemID_In));
		}

		public static List<NewsEventLogEntity> GetByNewsItemID(int NewsItemID_In, string orderBy)
		{
			// orderBy is appended as raw SQL text after the parameterized filter.
			return GetListFromQuery("select * from " + TableName + " where NewsItemID = @id order by " + orderBy,
				new SqlParameter("@id", NewsItemID_In));
		}
		#endregion
		#region GetByUserIDTakingAction
		/// <summary>
		/// Returns every row with this user value in database order. An empty list means none
		/// matched.
		/// </summary>
		public static List<NewsEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id",
				new SqlParameter("@id", UserIDTakingAction_In));
		}

		public static List<NewsEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In, string orderBy)
		{
			// orderBy is appended as raw SQL text after the parameterized filter.
			return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id order by " + orderBy,
				new SqlParameter("@id", UserIDTakingAction_In));
		}
		#endregion


		#region Constants
		public const int DBNOKEY = 0;
		#endregion

	}
}
