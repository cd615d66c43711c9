/*
 * Maps rows of the user event log table to objects and back, for either SQL Server or MySQL,
 * picking the path at run time from DataLayerGenerator_Settings. Each public entry point (Save,
 * Get, the list queries) switches on the database type and hands off to a backend method that
 * builds SQL text from TableName, binds parameters and, when reading, passes each row through
 * FillRow. Every instance tracks whether it is a new row and which columns changed. A new row is
 * inserted on its first Save and later Saves update it. Loading or saving resets the change flags,
 * so they only record edits made after the last trip to the database. Rows have no single key, so
 * lookups, deletes and updates match on all seven columns together.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using CoreLab.MySql;
using System.Web;
using EvbeDex.Events;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
namespace BridaNix.Data{
[Serializable]
public class UserEventLogEntityBase: EntityBase {
			/// <summary>
			/// Qualified table name: on SQL Server it is wrapped in [dbo].[...] with the configured
			/// prefix, and on any other backend it is the bare prefix plus UserEventLogs.
			/// </summary>
			public static string TableName
			{
				get { if (DataLayerGenerator_Settings.IsSqlServer) { return "[dbo].[" + Constants.DBPrefix + "UserEventLogs]"; } else { return (string)(Constants.DBPrefix + "UserEventLogs"); } }
			}


	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool IsNewRow = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);


	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DateTime _EventDateUTC=DateTime.MinValue;
	public DateTime EventDateUTC
	{
	    [DebuggerStepThrough] get { return this._EventDateUTC; }
	    // The flag is raised only when the new value differs from the stored one; assigning the
	    // same value leaves the flag as it was, and no setter ever lowers it.
	    [DebuggerStepThrough] set { if (value != this._EventDateUTC) { changeFlag_EventDateUTC = true; } this._EventDateUTC = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_EventDateUTC = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short _Uniquifier=0;
	public short Uniquifier
	{
	    [DebuggerStepThrough] get { return this._Uniquifier; }
	    [DebuggerStepThrough] set { if (value != this._Uniquifier) { changeFlag_Uniquifier = true; } this._Uniquifier = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_Uniquifier = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _EventTypeID=0;
	public int EventTypeID
	{
	    [DebuggerStepThrough] get { return this._EventTypeID; }
	    [DebuggerStepThrough] set { if (value != this._EventTypeID) { changeFlag_EventTypeID = true; } this._EventTypeID = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_EventTypeID = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _DepartmentID=0;
	public int DepartmentID
	{
	    [DebuggerStepThrough] get { return this._DepartmentID; }
	    [DebuggerStepThrough] set { if (value != this._DepartmentID) { changeFlag_DepartmentID = true; } this._DepartmentID = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_DepartmentID = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _GroupID=0;
	public int GroupID
	{
	    [DebuggerStepThrough] get { return this._GroupID; }
	    [DebuggerStepThrough] set { if (value != this._GroupID) { changeFlag_GroupID = true; } this._GroupID = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_GroupID = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _UserID=0;
	public int UserID
	{
	    [DebuggerStepThrough] get { return this._UserID; }
	    [DebuggerStepThrough] set { if (value != this._UserID) { changeFlag_UserID = true; } this._UserID = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_UserID = false;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _UserIDTakingAction=0;
	public int UserIDTakingAction
	{
	    [DebuggerStepThrough] get { return this._UserIDTakingAction; }
	    [DebuggerStepThrough] set { if (value != this._UserIDTakingAction) { changeFlag_UserIDTakingAction = true; } this._UserIDTakingAction = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_UserIDTakingAction = false;

	public const int DBNOKEY=0;
	/// <summary>
	/// Builds the bracketed column list, optionally qualified: "t" gives
	/// "t.[EventDateUTC],t.[Uniquifier],…", while null or "" gives "[EventDateUTC],[Uniquifier],…".
	/// </summary>
	public static string GetColumnNames(string tableNameToUse)
	{
	        return string.Format("{0}[EventDateUTC],{0}[Uniquifier],{0}[EventTypeID],{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[UserIDTakingAction]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
	} 

	public object GetCustomField(string fieldName)
	{
		object result;
		// TryGetValue leaves result null when the key is absent, so a missing field reads as null
		// rather than throwing.
		htExtras.TryGetValue(fieldName, out result);
		return result;

	}

	public void AddCustomField(string fieldName, object fieldValue)
	{
		// The indexer adds or overwrites, so adding the same name twice keeps the last value.
		htExtras[fieldName] = fieldValue;
	}


	/// <summary>
	/// Resets every column to its default through the setters, which raises change flags for any
	/// column that was not already at its default, hence the ClearChangedFlags call afterwards.
	/// </summary>
	public void Clear() {
		EventDateUTC = DateTime.MinValue;

		Uniquifier = 0;

		EventTypeID = 0;

		DepartmentID = 0;

		GroupID = 0;

		UserID = 0;

		UserIDTakingAction = 0;

		ClearChangedFlags();
		// Marks the object as unsaved, so the next Save inserts a new row instead of updating.
		IsNewRow = true;
	}

	public void ClearChangedFlags() {
		changeFlag_EventDateUTC = false;

		changeFlag_Uniquifier = false;

		changeFlag_EventTypeID = false;

		changeFlag_DepartmentID = false;

		changeFlag_GroupID = false;

		changeFlag_UserID = false;

		changeFlag_UserIDTakingAction = false;

	}

	/// <summary>
	/// Adds each given parameter to the command in order; a null array adds nothing.
	/// </summary>
	protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
	{
		if (ps == null) { return; }
		foreach (CoreLab.MySql.MySqlParameter p in ps) { cmd.Parameters.Add(p); }
	}

	protected static void Delete(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int DepartmentID_In, int GroupID_In, int UserID_In, int UserIDTakingAction_In){
		
		// Removes only rows whose seven columns all equal the given values, since the table has no
		// single key column.
		DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and DepartmentID=@departmentid and GroupID=@groupid and UserID=@userid and UserIDTakingAction=@useridtakingaction", new SqlParameter("@eventdateutc", EventDateUTC_In), new SqlParameter("@uniquifier", Uniquifier_In), new SqlParameter("@eventtypeid", EventTypeID_In), new SqlParameter("@departmentid", DepartmentID_In), new SqlParameter("@groupid", GroupID_In), new SqlParameter("@userid", UserID_In), new SqlParameter("@useridtakingaction", UserIDTakingAction_In));
	
	}

	/// <summary>
	/// Runs under DataLayerImpersonate and sends the save to the backend for the configured type;
	/// for any other type nothing is written, but the change flags are still cleared.
	/// </summary>
	public virtual void Save() {
		using (new DataLayerImpersonate()) {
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
			// Only reached if the backend save did not throw, so after a failed save the flags
			// still show the pending edits.
			ClearChangedFlags();
		}
	}

	protected void Save_SQL(){
		if (IsNewRow) {
				// The insert runs through a reader that is read once and then disposed; IsNewRow
				// is cleared only after this succeeds, so a failed insert leaves the object marked
				// as new.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [DepartmentID], [GroupID], [UserID], [UserIDTakingAction]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @DepartmentID, @GroupID, @UserID, @UserIDTakingAction)", new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Uniquifier", Uniquifier), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), new SqlParameter("@UserID", UserID), new SqlParameter("@UserIDTakingAction", UserIDTakingAction))) { reader.Read(); }
				IsNewRow = false;
			} else {
				// Matches the row on the current values of all seven columns and assigns
				// EventDateUTC its own current value.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [EventDateUTC] = @EventDateUTC where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserID] = @UserID and [UserIDTakingAction] = @UserIDTakingAction", new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Uniquifier", Uniquifier), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), new SqlParameter("@UserID", UserID), new SqlParameter("@UserIDTakingAction", UserIDTakingAction));
			}
	} 
	protected void Save_MySQLDirect() {
		MySqlConnection conn = null;
		CoreLab.MySql.MySqlCommand cmd = null;
		try {
			if (IsNewRow) {
				// New-row inserts from this process are serialized on the shared
				// ensureNoOtherSaves lock, with the connection opened and the insert executed
				// inside it.
				lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (EventDateUTC, Uniquifier, EventTypeID, DepartmentID, GroupID, UserID, UserIDTakingAction) values (@EventDateUTC, @Uniquifier, @EventTypeID, @DepartmentID, @GroupID, @UserID, @UserIDTakingAction)", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
					cmd.Parameters.Add("@Uniquifier", Uniquifier);
					cmd.Parameters.Add("@EventTypeID", EventTypeID);
					cmd.Parameters.Add("@DepartmentID", DepartmentID);
					cmd.Parameters.Add("@GroupID", GroupID);
					cmd.Parameters.Add("@UserID", UserID);
					cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
					cmd.ExecuteNonQuery();
				}
				// Set outside the lock and only when ExecuteNonQuery returned without throwing.
				IsNewRow = false;
			} else {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set EventDateUTC = @EventDateUTC where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and DepartmentID = @DepartmentID and GroupID = @GroupID and UserID = @UserID and UserIDTakingAction = @UserIDTakingAction", conn);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
				cmd.Parameters.Add("@Uniquifier", Uniquifier);
				cmd.Parameters.Add("@EventTypeID", EventTypeID);
				cmd.Parameters.Add("@DepartmentID", DepartmentID);
				cmd.Parameters.Add("@GroupID", GroupID);
				cmd.Parameters.Add("@UserID", UserID);
				cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
				cmd.ExecuteNonQuery();
			}
		} finally {
			// Runs on success and on exceptions alike: the command is disposed first, then the
			// connection is closed and disposed, each only if it was created.
			if (cmd != null) { cmd.Dispose(); }
			if (conn != null) { conn.Close(); conn.Dispose(); }
		}
	}

	/// <summary>
	/// Fills this object from the row matching all seven values and reports whether one was found;
	/// for an unknown database type it returns false without querying.
	/// </summary>
	private bool Load(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int DepartmentID_In, int GroupID_In, int UserID_In, int UserIDTakingAction_In) {
		bool returnVal = false;
		using (new DataLayerImpersonate()) {
			switch (DataLayerGenerator_Settings.type) {
				case DataLayerGenerator_DatabaseType.SqlServer: {
					returnVal = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, DepartmentID_In, GroupID_In, UserID_In, UserIDTakingAction_In);
					break;
				}
				case DataLayerGenerator_DatabaseType.MySQLDirect: {
					returnVal = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, DepartmentID_In, GroupID_In, UserID_In, UserIDTakingAction_In);
					break;
				}
			}
		}
		// Runs whether or not a row was found, so an unsuccessful load also wipes any pending
		// change flags.
		ClearChangedFlags();
		return returnVal;
	}

	private bool Load_SQL(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int DepartmentID_In, int GroupID_In, int UserID_In, int UserIDTakingAction_In) {
		using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserID] = @UserID and [UserIDTakingAction] = @UserIDTakingAction", new SqlParameter("@EventDateUTC", EventDateUTC_In), new SqlParameter("@Uniquifier", Uniquifier_In), new SqlParameter("@EventTypeID", EventTypeID_In), new SqlParameter("@DepartmentID", DepartmentID_In), new SqlParameter("@GroupID", GroupID_In), new SqlParameter("@UserID", UserID_In), new SqlParameter("@UserIDTakingAction", UserIDTakingAction_In))) {
			// With no match, the method returns before Clear, so the object keeps its earlier
			// values.
			if (!reader.Read()) { return false; }
			Clear();
			FillRow(reader);
		}
		return true;
	}

	private bool Load_MySQLDirect(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int DepartmentID_In, int GroupID_In, int UserID_In, int UserIDTakingAction_In) {
		MySqlConnection conn = null;
		CoreLab.MySql.MySqlCommand cmd = null;
		CoreLab.MySql.MySqlDataReader reader = null;
		try {
			conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			conn.Open();
			cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and DepartmentID = @DepartmentID and GroupID = @GroupID and UserID = @UserID and UserIDTakingAction = @UserIDTakingAction", conn);
			cmd.CommandType = CommandType.Text;
			FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@EventDateUTC", EventDateUTC_In), new CoreLab.MySql.MySqlParameter("@Uniquifier", Uniquifier_In), new CoreLab.MySql.MySqlParameter("@EventTypeID", EventTypeID_In), new CoreLab.MySql.MySqlParameter("@DepartmentID", DepartmentID_In), new CoreLab.MySql.MySqlParameter("@GroupID", GroupID_In), new CoreLab.MySql.MySqlParameter("@UserID", UserID_In), new CoreLab.MySql.MySqlParameter("@UserIDTakingAction", UserIDTakingAction_In));
			reader = cmd.ExecuteReader();
			// A null reader or an empty result returns false; the finally block still closes the
			// reader, command and connection.
			if (reader == null || !reader.Read()) { return false; }
			Clear();
			FillRow(reader);
		} finally {
			if (reader != null) { reader.Close(); reader.Dispose(); }
			if (cmd != null) { cmd.Dispose(); }
			if (conn != null) { conn.Close(); conn.Dispose(); }
		}
		return true;
	}


	/// <summary>
	/// Returns null when no row matches, so callers must check before using the result.
	/// </summary>
	public static UserEventLogEntity Get(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int DepartmentID_In, int GroupID_In, int UserID_In, int UserIDTakingAction_In) {
		UserEventLogEntity thisUserEventLogEntity = new UserEventLogEntity();
		if (!thisUserEventLogEntity.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, DepartmentID_In, GroupID_In, UserID_In, UserIDTakingAction_In)) { thisUserEventLogEntity = null; }
		return thisUserEventLogEntity;
	}


	/// <summary>
	/// Copies the seven columns from the current reader row into the properties, then marks the
	/// object as loaded with no pending changes.
	/// </summary>
	public void FillRow(System.Data.IDataReader reader) {
		if (DataLayerGenerator_Settings.IsMySQLDirect) {
			object inp = null;
			inp = reader["EventDateUTC"];
			// On MySQL, DBNull becomes DateTime.MinValue or 0, and Convert.ToInt16/ToInt32 widen
			// or narrow whatever numeric type the driver returns.
			if (inp == DBNull.Value) { EventDateUTC = DateTime.MinValue; } else { EventDateUTC = (DateTime)(inp); }
			inp = reader["Uniquifier"];
			if (inp == DBNull.Value) { Uniquifier = 0; } else { Uniquifier = Convert.ToInt16(inp); }
			inp = reader["EventTypeID"];
			if (inp == DBNull.Value) { EventTypeID = 0; } else { EventTypeID = Convert.ToInt32(inp); }
			inp = reader["DepartmentID"];
			if (inp == DBNull.Value) { DepartmentID = 0; } else { DepartmentID = Convert.ToInt32(inp); }
			inp = reader["GroupID"];
			if (inp == DBNull.Value) { GroupID = 0; } else { GroupID = Convert.ToInt32(inp); }
			inp = reader["UserID"];
			if (inp == DBNull.Value) { UserID = 0; } else { UserID = Convert.ToInt32(inp); }
			inp = reader["UserIDTakingAction"];
			if (inp == DBNull.Value) { UserIDTakingAction = 0; } else { UserIDTakingAction = Convert.ToInt32(inp); }
		} else {
			// On SQL Server the values are unboxed directly, so a DBNull column or one whose
			// stored type is not exactly DateTime/short/int makes the cast throw
			// InvalidCastException.
			EventDateUTC = (DateTime)(reader["EventDateUTC"]);
			Uniquifier = (short)(reader["Uniquifier"]);
			EventTypeID = (int)(reader["EventTypeID"]);
			DepartmentID = (int)(reader["DepartmentID"]);
			GroupID = (int)(reader["GroupID"]);
			UserID = (int)(reader["UserID"]);
			UserIDTakingAction = (int)(reader["UserIDTakingAction"]);
		}
		// After a read the row counts as existing, so a later Save takes the update path.
		IsNewRow = false;
		ClearChangedFlags();
	}

	/// <summary>
	/// Runs the query without extra columns; the MySQL path is used only for MySQLDirect, and every
	/// other type goes to the SQL Server path.
	/// </summary>
	public static List<UserEventLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters) {
		List<UserEventLogEntity> returnList;
		using (new DataLayerImpersonate()) {
			if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
				returnList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
			} else {
				returnList = GetListFromQuery_SQL(query, new string[0], parameters);
			}
		}
		return returnList;
	}
	
	public static List<UserEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters) {
		List<UserEventLogEntity> myList = new List<UserEventLogEntity>();
		using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
			while (reader.Read()) {
				UserEventLogEntity thisUserEventLogEntity = new UserEventLogEntity();
				thisUserEventLogEntity.FillRow(reader);
				// Each requested extra column is read from the same row by name and stored in
				// htExtras, overwriting any earlier value under that name.
				foreach (string extra in extras) {
					thisUserEventLogEntity.htExtras[extra] = reader[extra];
				}
				myList.Add(thisUserEventLogEntity);
			}
		}
		return myList;
	}
	
	public static List<UserEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters) {
		List<UserEventLogEntity> myList = new List<UserEventLogEntity>();
		// The query text and SqlParameters are converted into their MySQL form before the command
		// is built; the rest mirrors the SQL Server version.
		DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
		MySqlConnection conn = null;
		CoreLab.MySql.MySqlCommand cmd = null;
		CoreLab.MySql.MySqlDataReader reader = null;
		try {
			conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			conn.Open();
			cmd = new CoreLab.MySql.MySqlCommand(convertedData.query, conn);
			cmd.CommandType = CommandType.Text;
			FillMySQLParams(cmd, convertedData.parameters);
			reader = cmd.ExecuteReader();
			while (reader.Read()) {
				UserEventLogEntity thisUserEventLogEntity = new UserEventLogEntity();
				thisUserEventLogEntity.FillRow(reader);
				foreach (string extra in extras) {
					thisUserEventLogEntity.htExtras[extra] = reader[extra];
				}
				myList.Add(thisUserEventLogEntity);
			}
		} finally {
			if (reader != null) { reader.Close(); reader.Dispose(); }
			if (cmd != null) { cmd.Dispose(); }
			if (conn != null) { conn.Close(); conn.Dispose(); }
		}
		return myList;
	}

	/// <summary>
	/// Same as GetListFromQuery but also copies the named extra columns into each entity, readable
	/// later through GetCustomField.
	/// </summary>
	public static List<UserEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters) {
		List<UserEventLogEntity> returnList;
		using (new DataLayerImpersonate()) {
			switch (DataLayerGenerator_Settings.type) {
				case DataLayerGenerator_DatabaseType.MySQLDirect: {
					returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);
					break;
				}
				default: {
					returnList = GetListFromQuery_SQL(query, extras, parameters);
					break;
				}
			}
		}
		return returnList;
	}

	/// <summary>
	/// Returns the first row of the query's results, or null when there are none; for a database
	/// type that matches neither case, items stays empty and the result is null.
	/// </summary>
	public static UserEventLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters) {
		List<UserEventLogEntity> items = new List<UserEventLogEntity>();
		using (new DataLayerImpersonate()) {
			switch (DataLayerGenerator_Settings.type) {
				case DataLayerGenerator_DatabaseType.SqlServer: {
					items = GetListFromQuery_SQL(query, new string[0], parameters);
					break;
				} 
				case DataLayerGenerator_DatabaseType.MySQLDirect: {
					items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
					break;
				} 
			}
		}
		if (items.Count == 0) { return null; }
		return items[0];
	}

	public static List<UserEventLogEntity> GetAll() {
		// Passes null, so no order by clause is added and the row order is up to the database.
		return GetAll(null);
	}

	public static List<UserEventLogEntity> GetAll(string orderby) {
		
		string orderbyClause = "";
		if (!string.IsNullOrEmpty(orderby)) { orderbyClause = " order by " + orderby; }
		return GetListFromQuery("select * from " + TableName + orderbyClause);
	}

	public static List<UserEventLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
		// Turns a zero-based page into a row offset: page 2 with size 10 skips 20 rows and takes
		// 10.
		return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
	}

	/// <summary>
	/// Returns rows skip through skip+take-1 of the ordered result and reports the unpaged count
	/// through totalItems.
	/// </summary>
	public static List<UserEventLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
	
		totalItems = 0;
		// Throws on an empty orderby before any query runs, so the later orderby check in the
		// fallback branch is always true.
		if (string.IsNullOrEmpty(orderby)) { throw new ArgumentException("orderby is required"); }
		List<SqlParameter> paramsList = new List<SqlParameter>(parms);
		System.Text.StringBuilder myQuery = new System.Text.StringBuilder();
		myQuery.AppendFormat("select {1} from {0} ", from, select);
		if (!string.IsNullOrEmpty(where)) { myQuery.AppendFormat("where {0} ", where); }
		// Asks DataLayerShortcut for a database-side ranged form of the query; a null or empty
		// result selects the in-memory fallback below.
		string convertedQuery = DataLayerShortcut.ConvertToRangedQuery(myQuery.ToString(), orderby, skip, take);
		if (!string.IsNullOrEmpty(convertedQuery)) {
			myQuery.Length = 0;
			myQuery.AppendFormat("select count(*) as num from {0} ", from);
			if (!string.IsNullOrEmpty(where)) { myQuery.AppendFormat("where {0} ", where); }
			// The count query reuses the same FROM and WHERE text and the same parameters, so
			// totalItems counts every match, not just this range.
			totalItems = DataLayerShortcut.ExecuteScalar(myQuery.ToString(), paramsList.ToArray());
			return GetListFromQuery(convertedQuery, paramsList.ToArray());
		} else {
			myQuery.Length = 0;
			myQuery.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) { myQuery.AppendFormat("where {0} ", where); }
			if (!string.IsNullOrEmpty(orderby)) { myQuery.AppendFormat("order by {0} ", orderby); }
			// Fallback: loads the full ordered result and slices it in memory.
			List<UserEventLogEntity> tmp = new List<UserEventLogEntity>(GetListFromQuery(myQuery.ToString(), paramsList.ToArray()));
			int l_bound = (skip);
			// An offset at or past the end gives an empty list and leaves totalItems at 0, even
			// when rows exist.
			if (l_bound >= tmp.Count) { return new List<UserEventLogEntity>(); }
			// Limits the slice to the rows that remain: with 25 rows, skip 20 and take 10 give
			// min(10, 5) = 5 rows (items 20 to 24), and totalItems is 25.
			int r_bound = Math.Min(take, tmp.Count - l_bound);
			List<UserEventLogEntity> returnList = new List<UserEventLogEntity>();
			returnList.AddRange(tmp.GetRange(l_bound, r_bound));
			totalItems = tmp.Count;
			return returnList;
		}
	}

	public static List<UserEventLogEntity> GetByEventTypeID(int EventTypeID_In) {
		// Each GetBy method binds its single value as @id and filters on one column.
		return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id", new SqlParameter("@id", EventTypeID_In));
	}

	public static List<UserEventLogEntity> GetByEventTypeID(int EventTypeID_In, string orderBy) {
		// The orderBy text is appended to the SQL as given, after the WHERE clause.
		return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id order by " + orderBy, new SqlParameter("@id", EventTypeID_In));
	}

	public static List<UserEventLogEntity> GetByUserID(int UserID_In) {
		return GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
	}

	public static List<UserEventLogEntity> GetByUserID(int UserID_In, string orderBy) {
		return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
	}

	public static List<UserEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In) {
		return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id", new SqlParameter("@id", UserIDTakingAction_In));
	}

	public static List<UserEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In, string orderBy) {
		return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id order by " + orderBy, new SqlParameter("@id", UserIDTakingAction_In));
	}
}
}
