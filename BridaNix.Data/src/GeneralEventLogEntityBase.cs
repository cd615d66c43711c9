/*
 * Maps rows of the general event log table to an object with per-column change tracking, working
 * against SQL Server or a direct MySQL connection as chosen by DataLayerGenerator_Settings.
 * Property setters raise a change flag when a value differs, and Save, Load and FillRow clear
 * those flags after touching the database. IsNewRow decides whether Save issues an insert or an
 * update keyed on EventDateUTC, Uniquifier and EventTypeID; filling from a reader turns it off.
 * The static query helpers run SQL text, build one entity per result row through FillRow, and can
 * copy named extra columns into a case-insensitive side dictionary.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	#region GeneralEventLogEntityBase class
	/// <summary>
	/// Entity class with support for
	/// strong types and change tracking.
	/// </summary>
	[Serializable]
	public class GeneralEventLogEntityBase : EntityBase
	{
		#region "Constants"
		public const int DBNOKEY = 0;
		#endregion

		#region "Static table information"
		/// <summary>
		/// SQL Server gets a bracketed, dbo-qualified name and other back-ends get the bare name,
		/// both carrying Constants.DBPrefix in front. Every query string in this class concatenates
		/// this value, so a change here moves all of them at once.
		/// </summary>
		public static string TableName {
			get {
				if (DataLayerGenerator_Settings.IsSqlServer) {
					return String.Concat("[dbo].[", Constants.DBPrefix, "GeneralEventLogs]");
				}
				else {
					return String.Concat(Constants.DBPrefix, "GeneralEventLogs");
				}
			}
		}
		#endregion

		#region "Private members"


		
		//A boolean to indicate whether this is a completely new row
		//that doesn't have any data in the database yet.
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		//This holds any values that were found in the database
		//in the generated query that don't match any declared
		//fields.  This is useful for queries with sub-selects or
		//anything where there are extra columns being retrieved.
		//The keys in this table are all CaseInsensitive
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string,object> htExtras
		    = new Dictionary<string,object>(System.StringComparer.OrdinalIgnoreCase);


		/// <summary>
		/// Each change flag pairs with the backing field below it. Setters only ever set a flag to
		/// true, and only ClearChangedFlags sets it back to false. Save writes every column
		/// whatever the flags say.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC;

		/// <summary>
		/// DateTime.MinValue is also what Clear assigns, and what FillRow assigns on the MySQL path
		/// when the column is DBNull.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC = DateTime.MinValue;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Uniquifier;

		/// <summary>
		/// Together with EventDateUTC and EventTypeID, this value forms the key that Delete, Load
		/// and the update's where clause match on.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private short _Uniquifier = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventTypeID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _EventTypeID = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserIDTakingAction;

		/// <summary>
		/// A null here is sent to the database as DBNull.Value by both save paths, and DBNull read
		/// back becomes null again in FillRow.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Nullable<int> _UserIDTakingAction = null;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_InterfaceUsed;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _InterfaceUsed = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _DepartmentID = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _GroupID = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Nullable<int> _UserID = null;
		#endregion

		#region "Public Properties"
		
		// BEGIN: EventDateUTC
		
		/// <value>System.DateTime</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: EventDateUTC
		/// </remarks>
		public DateTime EventDateUTC {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _EventDateUTC;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    // The flag is raised only when the new value differs, but the field is assigned either
		    // way. For example, setting a value equal to the current one leaves the flag as it
		    // was, while any real change sets it and keeps it set until the flags are cleared.
		    if (value != _EventDateUTC) {
		        changeFlag_EventDateUTC = true;
		    }
			_EventDateUTC = value;
		}
		}
		

		// END: EventDateUTC
		
		// BEGIN: Uniquifier
		
		/// <value>System.Int16</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: Uniquifier
		/// </remarks>
		public short Uniquifier {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _Uniquifier;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    // The comparison is between two shorts, so assigning the current value again does not
		    // mark the column as changed.
		    if (value != _Uniquifier) {
		        changeFlag_Uniquifier = true;
		    }
			_Uniquifier = value;
		}
		}
		

		// END: Uniquifier
		
		// BEGIN: EventTypeID
		
		/// <value>System.Int32</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: EventTypeID
		/// </remarks>
		public int EventTypeID {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _EventTypeID;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    if (value != _EventTypeID) {
		        changeFlag_EventTypeID = true;
		    }
			_EventTypeID = value;
		}
		}
		

		// END: EventTypeID
		
		// BEGIN: UserIDTakingAction
		
		/// <value>System.NullableInt32</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: UserIDTakingAction
		/// </remarks>
		public Nullable<int> UserIDTakingAction {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _UserIDTakingAction;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    // This uses lifted comparison on Nullable<int>: null against 3 counts as different and
		    // raises the flag, while null against null counts as equal and does not.
		    if (value != _UserIDTakingAction) {
		        changeFlag_UserIDTakingAction = true;
		    }
			_UserIDTakingAction = value;
		}
		}
		

		// END: UserIDTakingAction
		
		// BEGIN: InterfaceUsed
		
		/// <value>System.Int32</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: InterfaceUsed
		/// </remarks>
		public int InterfaceUsed {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _InterfaceUsed;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    if (value != _InterfaceUsed) {
		        changeFlag_InterfaceUsed = true;
		    }
			_InterfaceUsed = value;
		}
		}
		

		// END: InterfaceUsed
		
		// BEGIN: DepartmentID
		
		/// <value>System.Int32</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: DepartmentID
		/// </remarks>
		public int DepartmentID {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _DepartmentID;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    if (value != _DepartmentID) {
		        changeFlag_DepartmentID = true;
		    }
			_DepartmentID = value;
		}
		}
		

		// END: DepartmentID
		
		// BEGIN: GroupID
		
		/// <value>System.Int32</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: GroupID
		/// </remarks>
		public int GroupID {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _GroupID;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    if (value != _GroupID) {
		        changeFlag_GroupID = true;
		    }
			_GroupID = value;
		}
		}
		

		// END: GroupID
		
		// BEGIN: UserID
		
		/// <value>System.NullableInt32</value>
		/// <remarks>
		///  Table: GeneralEventLog
		///  Column: UserID
		/// </remarks>
		public Nullable<int> UserID {
		[System.Diagnostics.DebuggerStepThrough]
		get {
			return _UserID;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set {
		    // As with UserIDTakingAction, moving between null and a number counts as a change, but
		    // null to null does not.
		    if (value != _UserID) {
		        changeFlag_UserID = true;
		    }
			_UserID = value;
		}
		}
		

		// END: UserID
		
		#endregion

		#region "Public static functions for convenience"
		

		// Returns a comma delimited list of all the column names
		// in this table.  There is an optional parameter tableNameToUse
		// which, if set to something, causes the column names returned
		// to be qualified, like this: tableNameToUse.ColumnName
		public static string GetColumnNames(string tableNameToUse)
		{
			// The prefix is the table name plus a dot, or nothing at all. For example, "t" yields
			// "t.[EventDateUTC],t.[Uniquifier],...,t.[UserID]", while null or "" yields
			// "[EventDateUTC],...,[UserID]". Column names always keep their square brackets.
			return 
				String.Format(
					  "{0}[EventDateUTC],"
					+ "{0}[Uniquifier],"
					+ "{0}[EventTypeID],"
					+ "{0}[UserIDTakingAction],"
					+ "{0}[InterfaceUsed],"
					+ "{0}[DepartmentID],"
					+ "{0}[GroupID],"
					+ "{0}[UserID]",
					(String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")
				);
		}
		
		/// <summary>
		/// Returns a particular extra field value.  Returns null if extra field
		/// doesn't exist (or possibly if a null is in it).
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			// TryGetValue leaves ret as null when the key is absent, so a missing field and a
			// stored null return the same thing. The lookup ignores case because of the
			// dictionary's comparer.
			object ret;
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}
		
		/// <summary>
		/// Adds a custom field to be stored as custom data and available at runtime only in this object.
		/// Any value previously stored there is overwritten.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Indexer assignment adds a new entry or replaces an existing one. Names that differ
			// only by case share one entry.
			htExtras[fieldName] = fieldValue;
		}
		#endregion

		#region "Public Methods"
		/// <summary>
		/// Resets every field to its default value,
		/// marks objects as being new rows,
		/// clears all changed flags.
		/// </summary>
		public void Clear()
		{
			// The resets go through the property setters, so any field that was not already at its
			// default raises its flag here. The htExtras dictionary is not emptied.
			EventDateUTC = DateTime.MinValue;
			Uniquifier = (short)0;
			EventTypeID = 0;
			UserIDTakingAction = null;
			InterfaceUsed = 0;
			DepartmentID = 0;
			GroupID = 0;
			UserID = null;

			// This has to run after the resets above; otherwise the flags those resets raised
			// would survive. Setting IsNewRow makes the next Save insert rather than update.
			ClearChangedFlags();
			IsNewRow = true;
		}

		/// <summary>
		/// Clears the changed flags.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_EventDateUTC = false;
			changeFlag_Uniquifier = false;
			changeFlag_EventTypeID = false;
			changeFlag_UserIDTakingAction = false;
			changeFlag_InterfaceUsed = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_UserID = false;
		}

		
		//Helper function for READER functions filling in parameters
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array just adds nothing; each element is added in the order given.
			if (ps == null)
				return;

			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		/// <summary>
		/// Removes every row whose three key columns all equal the given values. The statement and
		/// its SqlParameter objects are handed to DataLayerShortcut.ExecuteNonQuery.
		/// </summary>
		protected static void Delete(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In)
		{
			DataLayerShortcut.ExecuteNonQuery(
				"delete from " + TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid",
				new SqlParameter("@eventdateutc", EventDateUTC_In),
				new SqlParameter("@uniquifier", Uniquifier_In),
				new SqlParameter("@eventtypeid", EventTypeID_In));
		}

		public virtual void Save()
		{
			// The impersonation object lives for the whole save and is disposed even when a save
			// throws. If the database type matches neither branch, nothing is written, but the
			// flags are still cleared.
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					Save_SQL();
				} else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					Save_MySQLDirect();
				}

				// This is reached only when the chosen save path did not throw, so a failed save
				// keeps its change flags.
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			// The insert writes all eight columns. The reader is read once and then disposed in
			// the finally block. IsNewRow is turned off only after both steps succeed, so an
			// insert that throws will be tried again as an insert on the next Save.
			if (IsNewRow) {
				SqlDataReader __re = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(
					 DataLayerGenerator_Settings.DBSTRING,
					 CommandType.Text,

@"insert into " + TableName
+ " ([EventDateUTC], [Uniquifier], [EventTypeID], [UserIDTakingAction], [InterfaceUsed], [DepartmentID], [GroupID], [UserID]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @UserIDTakingAction, @InterfaceUsed, @DepartmentID, @GroupID, @UserID)",
					 new SqlParameter("@EventDateUTC", EventDateUTC),
					 new SqlParameter("@Uniquifier", Uniquifier),
					 new SqlParameter("@EventTypeID", EventTypeID),
					 UserIDTakingAction == null ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction),
					 new SqlParameter("@InterfaceUsed", InterfaceUsed),
					 new SqlParameter("@DepartmentID", DepartmentID),
					 new SqlParameter("@GroupID", GroupID),
					 UserID == null ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)
					 );
				try {
					__re.Read();
				} finally {
					if (__re != null)
						__re.Dispose();
				}
				IsNewRow = false;
			}
			else {
				// The update sets only the five non-key columns and finds its row through the
				// current EventDateUTC, Uniquifier and EventTypeID values. Key columns cannot be
				// changed this way: altering one of them on a loaded entity makes the update
				// target whatever row has the new key values.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(
					 DataLayerGenerator_Settings.DBSTRING,
					 CommandType.Text,

@"update " + TableName
+ " set [UserIDTakingAction]=@UserIDTakingAction, [InterfaceUsed]=@InterfaceUsed, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [UserID]=@UserID where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID",
					 new SqlParameter("@EventDateUTC", EventDateUTC),
					 new SqlParameter("@Uniquifier", Uniquifier),
					 new SqlParameter("@EventTypeID", EventTypeID),
					 UserIDTakingAction == null ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction),
					 new SqlParameter("@InterfaceUsed", InterfaceUsed),
					 new SqlParameter("@DepartmentID", DepartmentID),
					 new SqlParameter("@GroupID", GroupID),
					 UserID == null ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)
					 );
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection __cn = null; MySqlCommand cmd = null;
			try {
				if (IsNewRow) {
					// The lock on DataLayerGenerator_Settings.ensureNoOtherSaves lets only one
					// thread in this process run a MySQL insert at a time. The update branch does
					// not take it.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
						__cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						__cn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (EventDateUTC, Uniquifier, EventTypeID, UserIDTakingAction, InterfaceUsed, DepartmentID, GroupID, UserID) values (@EventDateUTC, @Uniquifier, @EventTypeID, @UserIDTakingAction, @InterfaceUsed, @DepartmentID, @GroupID, @UserID)", __cn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@EventDateUTC", (object)EventDateUTC);
						cmd.Parameters.Add("@Uniquifier", (object)Uniquifier);
						cmd.Parameters.Add("@EventTypeID", (object)EventTypeID);
						if (UserIDTakingAction == null) {
							cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value);
						} else {
							cmd.Parameters.Add("@UserIDTakingAction", (object)UserIDTakingAction);
						}
						cmd.Parameters.Add("@InterfaceUsed", (object)InterfaceUsed);
						cmd.Parameters.Add("@DepartmentID", (object)DepartmentID);
						cmd.Parameters.Add("@GroupID", (object)GroupID);
						if (UserID == null) {
							cmd.Parameters.Add("@UserID", DBNull.Value);
						} else {
							cmd.Parameters.Add("@UserID", (object)UserID);
						}
						cmd.ExecuteNonQuery();
					}
					// This is set outside the lock and only once ExecuteNonQuery has returned.
					IsNewRow = false;
				} else {
					__cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					__cn.Open();
					cmd = new MySqlCommand("update " + TableName + " set UserIDTakingAction=@UserIDTakingAction, InterfaceUsed=@InterfaceUsed, DepartmentID=@DepartmentID, GroupID=@GroupID, UserID=@UserID where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID", __cn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@EventDateUTC", (object)EventDateUTC);
					cmd.Parameters.Add("@Uniquifier", (object)Uniquifier);
					cmd.Parameters.Add("@EventTypeID", (object)EventTypeID);
					if (UserIDTakingAction == null) {
						cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value);
					} else {
						cmd.Parameters.Add("@UserIDTakingAction", (object)UserIDTakingAction);
					}
					cmd.Parameters.Add("@InterfaceUsed", (object)InterfaceUsed);
					cmd.Parameters.Add("@DepartmentID", (object)DepartmentID);
					cmd.Parameters.Add("@GroupID", (object)GroupID);
					if (UserID == null) {
						cmd.Parameters.Add("@UserID", DBNull.Value);
					} else {
						cmd.Parameters.Add("@UserID", (object)UserID);
					}
					cmd.ExecuteNonQuery();
				}
			} finally {
				// Cleanup runs on both success and failure: the command is disposed first, then
				// the connection is closed and disposed. The null checks cover a failure before
				// either object was created.
				if (cmd != null)
					cmd.Dispose();
				if (__cn != null) {
					__cn.Close();
					__cn.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns true only when a row was found and copied into this object. It returns false
		/// when no row matches or when the database type fits neither branch. The flags are cleared
		/// in both cases.
		/// </summary>
		private bool Load(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In)
		{
			bool ret = false;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					ret = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In);
				} else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					ret = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In);
				}
			}
			ClearChangedFlags();
			return ret;
		}

		private bool Load_SQL(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In)
		{
			SqlDataReader __re = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(
				 DataLayerGenerator_Settings.DBSTRING,
				 CommandType.Text,
				 				 "select * from " + TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID",
				 new SqlParameter("@EventDateUTC", EventDateUTC_In),new SqlParameter("@Uniquifier", Uniquifier_In),new SqlParameter("@EventTypeID", EventTypeID_In));
			// When no row comes back, the method returns false before Clear, so the object keeps
			// its current field values. The finally block still disposes the reader.
			try {
				if (!__re.Read())
					return false;

				// Clear resets the fields and sets IsNewRow, and FillRow then overwrites every
				// column and sets IsNewRow back to false.
				Clear();
				FillRow( __re );
			} finally {
				if (__re != null)
					__re.Dispose();
			}
			return true;
		}
		
		private bool Load_MySQLDirect(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In)
		{
			MySqlConnection __cn = null; MySqlCommand cmd = null; MySqlDataReader __re = null;
			try {
				__cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				__cn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID", __cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@EventDateUTC", EventDateUTC_In),new MySqlParameter("@Uniquifier", Uniquifier_In),new MySqlParameter("@EventTypeID", EventTypeID_In));
				  __re = cmd.ExecuteReader();
				// The null check means an absent reader is treated the same as an empty result.
				if (__re == null || !__re.Read())
					return false;
				
				Clear();
				FillRow( __re );
			} finally {
				if (__re != null) {
					__re.Close();
					__re.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (__cn != null) {
					__cn.Close();
					__cn.Dispose();
				}
			}
			return true;
		}
		
		/// <summary>
		/// Returns a new GeneralEventLogEntity filled from the row with these three key values, or
		/// null when Load finds nothing.
		/// </summary>
		public static GeneralEventLogEntity Get(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In)
		{
			GeneralEventLogEntity ret = new GeneralEventLogEntity();
			if (!ret.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In)) {
				ret = null;
			}

			return ret;
		}

		public void FillRow(System.Data.IDataReader reader)
		{	object o;
		    // The MySQL branch accepts DBNull in every column, substituting MinValue, 0 or null.
		    // It also goes through Convert, so provider values of other numeric widths fit the
		    // property type. A number outside the target range, such as 40000 for Uniquifier,
		    // throws OverflowException.
		    if (DataLayerGenerator_Settings.IsMySQLDirect) {
		    	o = reader["EventDateUTC"];
				if (o == DBNull.Value)
					EventDateUTC = DateTime.MinValue;
				else
					EventDateUTC = (DateTime)o;
		    	o = reader["Uniquifier"];
				if (o == DBNull.Value)
					Uniquifier = (short)0;
				else
					Uniquifier = Convert.ToInt16(o);
		    	o = reader["EventTypeID"];
				if (o == DBNull.Value)
					EventTypeID = 0;
				else
					EventTypeID = Convert.ToInt32(o);
		    	o = reader["UserIDTakingAction"];
				if (o == DBNull.Value)
					UserIDTakingAction = null;
				else
					UserIDTakingAction = Convert.ToInt32(o);
		    	o = reader["InterfaceUsed"];
				if (o == DBNull.Value)
					InterfaceUsed = 0;
				else
					InterfaceUsed = Convert.ToInt32(o);
		    	o = reader["DepartmentID"];
				if (o == DBNull.Value)
					DepartmentID = 0;
				else
					DepartmentID = Convert.ToInt32(o);
		    	o = reader["GroupID"];
				if (o == DBNull.Value)
					GroupID = 0;
				else
					GroupID = Convert.ToInt32(o);
		    	o = reader["UserID"];
				if (o == DBNull.Value)
					UserID = null;
				else
					UserID = Convert.ToInt32(o);
			} else {
				// The SQL Server branch unboxes directly. The non-nullable columns must therefore
				// come back as exactly DateTime, short and int, and a DBNull or a different
				// numeric type there throws InvalidCastException.
				EventDateUTC = (DateTime)reader["EventDateUTC"];
				Uniquifier = (short)reader["Uniquifier"];
				EventTypeID = (int)reader["EventTypeID"];
				o = reader["UserIDTakingAction"];
				if (o == DBNull.Value)
					UserIDTakingAction = null;
				else
					UserIDTakingAction = (int)o;
				InterfaceUsed = (int)reader["InterfaceUsed"];
				DepartmentID = (int)reader["DepartmentID"];
				GroupID = (int)reader["GroupID"];
				o = reader["UserID"];
				if (o == DBNull.Value)
					UserID = null;
				else
					UserID = (int)o;
			}
			// Marking the row as existing makes the next Save an update. Clearing the flags
			// discards the changes the setters above recorded while the row was being copied in.
			IsNewRow = false;
			ClearChangedFlags();
		}

	
		#endregion

		#region "Static query functions"
		/// <summary>
		/// Every database type other than MySQLDirect takes the SQL Server path here. No extra
		/// columns are kept.
		/// </summary>
		public static List<GeneralEventLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<GeneralEventLogEntity> __gens;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					__gens = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				} else {
					__gens = GetListFromQuery_SQL(query, new string[] { }, parameters);
				}
			}

			return __gens;
		}

		public static List<GeneralEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<GeneralEventLogEntity> ret = new List<GeneralEventLogEntity>();
			using (SqlDataReader __re = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(
				DataLayerGenerator_Settings.DBSTRING,
				CommandType.Text,
				query,
				parameters)) {
				// Each row becomes its own entity through FillRow, so the query must return every
				// entity column by name. Each name in extras is then read from the same row into
				// htExtras. A name not present in the result makes the reader's indexer throw.
				while (__re.Read()) {
					GeneralEventLogEntity m = new GeneralEventLogEntity();
					m.FillRow(__re);
					foreach (string key in extras) {
						m.htExtras[key] = __re[key];
					}
					ret.Add(m);
				}
			}

			return ret;
		}

		public static List<GeneralEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<GeneralEventLogEntity> ret = new List<GeneralEventLogEntity>();
			// The query text and SqlParameter objects are converted into their MySQL form first,
			// and the converted query and parameters are what run below.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData dat = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection __cn = null; MySqlCommand cmd = null; MySqlDataReader __re = null;
			try {
				__cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				__cn.Open();
				cmd = new MySqlCommand(dat.query, __cn);
				cmd.CommandType = CommandType.Text;
				// Converted parameters go through the same helper as Load_MySQLDirect, so a null
				// parameter set adds nothing.
				FillMySQLParams(cmd, dat.parameters);
				__re = cmd.ExecuteReader();				while (__re.Read()) {
					GeneralEventLogEntity m = new GeneralEventLogEntity();
					m.FillRow(__re);
					foreach (string key in extras) {
						m.htExtras[key] = __re[key];
					}
					ret.Add(m);
				}
			} finally {
				if (__re != null) {
					__re.Close();
					__re.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (__cn != null) {
					__cn.Close();
					__cn.Dispose();
				}
			}

			return ret;
		}

		/// <summary>
		/// Runs any arbitrary query and turns it into entities.
		/// The columns named in extras are stored as custom fields on each entity.
		/// </summary>
		/// <param name="query">any SQL query.</param>
		/// <param name="extras">names of extra columns to keep as custom fields.</param>
		/// <param name="parameters">any SQL Parameters.</param>
		public static List<GeneralEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Unlike GetListFromQuery, this passes the caller's extras through, so those columns
			// become readable through GetCustomField on each returned entity.
			List<GeneralEventLogEntity> __gens;
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					__gens = GetListFromQuery_MySQLDirect(query, extras, parameters);
					break;
				default:
					__gens = GetListFromQuery_SQL(query, extras, parameters);
					break;
				}
			}

			return __gens;
		}

		public static GeneralEventLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starting with an empty list means an unmatched database type ends up returning null,
			// the same as an empty result.
			List<GeneralEventLogEntity> __gens = new List<GeneralEventLogEntity>();
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
				case DataLayerGenerator_DatabaseType.SqlServer:
					__gens = GetListFromQuery_SQL(query, new string[] { }, parameters);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					__gens = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
					break;
				}
			}

			// Every matching row is read and turned into an entity, but only the first is
			// returned.
			if (__gens.Count == 0) {
				return null;
			} else {
				return __gens[0];
			}
		}
		#endregion
		
		#region "GET ALL"
		public static List<GeneralEventLogEntity> GetAll()
		{
			return GetAll(null);
		}

		public static List<GeneralEventLogEntity> GetAll(string orderby)
		{
			// The orderby text is appended as given. For example, "EventDateUTC desc" produces
			// "select * from <table> order by EventDateUTC desc", while null or "" gives unordered
			// results.
			string __orderby = "";
			if (!String.IsNullOrEmpty(orderby))
				__orderby = " order by " + orderby;

			return GetListFromQuery("select * from " + 
					TableName  + __orderby);
		}
        
        #endregion            			
		
		#region "GET BY PAGE"
		//Gets the listing,but performs it without the server
		//taking all the data in initially.  This makes for
		//smaller transfers in most datasets.
		public static List<GeneralEventLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where,
				out int totalItems, params SqlParameter[] parms)
		{
			// Page indices start at zero. For example, page 2 with a page size of 20 becomes skip
			// 40, take 20.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		//This does not take page indices.  It simply takes a range of records.
		public static List<GeneralEventLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where,
				out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// Ordering is needed by both the database-ranged path and the in-memory slice, so it
			// is checked up front.
			if (String.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}

			// Working copies of the parameters are taken as fresh arrays for each query, so the
			// count query and the row query each get their own array.
			List<SqlParameter> parmList = new List<SqlParameter>(parms);

			//First, try it in DB specific query.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			// A non-empty result from ConvertToRangedQuery means the database can page the query
			// itself. totalItems then comes from a count over the same from and where text, using
			// the same parameters.
			string derivedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!String.IsNullOrEmpty(derivedQuery)) {
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
					
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parmList.ToArray());
				return GetListFromQuery(derivedQuery, parmList.ToArray());
			}

			//Otherwise, do it with plain SQL.

			sb.Length = 0;
			// In this branch every matching row is fetched, then sliced in memory. The select text
			// must still include all entity columns, because FillRow reads each of them by name.
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			if (!String.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);

			List<GeneralEventLogEntity> rows = new List<GeneralEventLogEntity>(GetListFromQuery(sb.ToString(), parmList.ToArray()));

			int firstRow = skip;
			if (firstRow >= rows.Count) //past the end
				return new List<GeneralEventLogEntity>();
			// Despite its name, lastRow is a count of rows to take. For example, with 45 rows,
			// skip 40 and take 20 give Math.Min(20, 5) = 5, so rows 40 to 44 are returned and
			// totalItems is 45.
			int lastRow = Math.Min(take, rows.Count - firstRow);

			List<GeneralEventLogEntity> page = new List<GeneralEventLogEntity>();
			page.AddRange(rows.GetRange(firstRow, lastRow));
			totalItems = rows.Count;
			return page;
		}
		#endregion
		
		#region "GETS BY"
		//Auto generated on the basis of a non-primary key column
		//with an index on it:  [EventTypeID] on table GeneralEventLog
		public static List<GeneralEventLogEntity> GetByEventTypeID(int EventTypeID_In)
		{
			// The value is passed as parameter @id rather than placed in the text.
			// GetListFromQuery picks the back-end, so this works on both.
			string query = "select * from " + 
						TableName +
						" where EventTypeID = @id";
			return GetListFromQuery(query
			    
			    
                , new SqlParameter("@id", EventTypeID_In)
			    
			    
			    
			    );
		}

		//Auto generated on the basis of a non-primary key column
		//with an index on it:  [EventTypeID] on table GeneralEventLog
		public static List<GeneralEventLogEntity> GetByEventTypeID(int EventTypeID_In, string orderBy)
		{
			// orderBy is appended after " order by " exactly as given.
			string query = "select * from " + 
						TableName +
						" where EventTypeID = @id" + " order by " + orderBy;
			return GetListFromQuery(query
			    
			    
                , new SqlParameter("@id", EventTypeID_In)
			    
			    
			    
			    );
		}

		//Auto generated on the basis of a non-primary key column
		//with an index on it:  [UserID] on table GeneralEventLog
		public static List<GeneralEventLogEntity> GetByUserID(int? UserID_In)
		{
			// Filters on UserID through the @id parameter, with the same query path as the other
			// lookups.
			string query = "select * from " + 
						TableName +
						" where UserID = @id";
			return GetListFromQuery(query
			    
			    
                , new SqlParameter("@id", UserID_In)
			    
			    
			    
			    );
		}

		//Auto generated on the basis of a non-primary key column
		//with an index on it:  [UserID] on table GeneralEventLog
		public static List<GeneralEventLogEntity> GetByUserID(int? UserID_In, string orderBy)
		{
			string query = "select * from " + 
						TableName +
						" where UserID = @id" + " order by " + orderBy;
			return GetListFromQuery(query
			    
			    
                , new SqlParameter("@id", UserID_In)
			    
			    
			    
			    );
		}

		//Auto generated on the basis of a non-primary key column
		//with an index on it:  [UserIDTakingAction] on table GeneralEventLog
		public static List<GeneralEventLogEntity> GetByUserIDTakingAction(int? UserIDTakingAction_In)
		{
			// Filters on UserIDTakingAction through @id, using the same query path as the lookups
			// above.
			string query = "select * from " + 
						TableName +
						" where UserIDTakingAction = @id";
			return GetListFromQuery(query
			    
			    
                , new SqlParameter("@id", UserIDTakingAction_In)
			    
			    
			    
			    );
		}

		//Auto generated on the basis of a non-primary key column
		//with an index on it:  [UserIDTakingAction] on table GeneralEventLog
		public static List<GeneralEventLogEntity> GetByUserIDTakingAction(int? UserIDTakingAction_In, string orderBy)
		{
			// This is the same filter as above, with orderBy appended as given.
			string query = "select * from " + 
						TableName +
						" where UserIDTakingAction = @id" + " order by " + orderBy;
			return GetListFromQuery(query
			    
			    
                , new SqlParameter("@id", UserIDTakingAction_In)
			    
			    
			    
			    );
		}
		#endregion
	}
	#endregion
}
