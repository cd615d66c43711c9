/*
 * Maps rows of a chat event log table to objects and back, on SQL Server or MySQL, with the engine
 * picked at run time by DataLayerGenerator_Settings. A row is identified by four columns,
 * EventDateUTC, Uniquifier, EventTypeID and ChatID, and these four form the where clause of every
 * load, update and delete. Each property setter raises a per-column change flag when the value
 * differs, and Load, FillRow, Clear and Save lower those flags again. IsNewRow tells Save whether
 * to insert or update. It starts true, and a completed insert or a FillRow sets it false. All
 * reads go through FillRow, which turns NULL back into 0, matching how Save writes 0 as NULL for
 * the five nullable id columns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Security;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Data.SqlClient;
using EvbeDex;
using System.Linq.Expressions;

namespace BridaNix.Data
{
	[Serializable]
	public class ChatEventLogEntityBase : EntityBase
	{
		public const Int32 DBNOKEY = 0;
		
		#region Exposed Properties
		/// <summary>
		/// Resolves per call from the current engine setting. On SQL Server it gives a
		/// schema-qualified, bracket-quoted name. Otherwise it gives the bare prefixed name,
		/// because brackets are not MySQL quoting.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(DataLayerGenerator_Settings.IsSqlServer) {
					return "[dbo].["+Constants.DBPrefix+"ChatEventLogs]";
				} else {
					return Constants.DBPrefix+"ChatEventLogs";
				}
			}
		}
		
		/// <summary>
		/// Chooses insert (true) or update (false) in Save. It is true for a fresh object or after
		/// Clear. It becomes false once a row has been inserted or read into this object through
		/// FillRow.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Holds extra result columns that are not part of the table, keyed without regard to case.
		/// "Total" and "total" therefore name the same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Every column below repeats this pattern: a change flag, a backing field and a property.
		/// The setter raises the flag only when the new value differs, so assigning an equal value
		/// leaves the flag untouched. The setter never lowers a flag; only ClearChangedFlags does.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC = false;
		/// <summary>
		/// First key column. MinValue is the "unset" value, and the MySQL branch of FillRow maps
		/// NULL back to it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC = DateTime.MinValue;
		public DateTime EventDateUTC {
			[DebuggerStepThrough()]
			get {
				return _EventDateUTC;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _EventDateUTC) {
					changeFlag_EventDateUTC = true;
				}
				_EventDateUTC = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Uniquifier = false;
		/// <summary>
		/// Second key column, kept as Int16. MySQL reads therefore go through Convert.ToInt16,
		/// while SQL Server reads cast the boxed value straight to Int16.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int16 _Uniquifier = 0;
		public Int16 Uniquifier {
			[DebuggerStepThrough()]
			get {
				return _Uniquifier;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _Uniquifier) {
					changeFlag_Uniquifier = true;
				}
				_Uniquifier = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventTypeID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _EventTypeID = 0;
		public Int32 EventTypeID {
			[DebuggerStepThrough()]
			get {
				return _EventTypeID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _EventTypeID) {
					changeFlag_EventTypeID = true;
				}
				_EventTypeID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _ChatID = 0;
		public Int32 ChatID {
			[DebuggerStepThrough()]
			get {
				return _ChatID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _ChatID) {
					changeFlag_ChatID = true;
				}
				_ChatID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserIDTakingAction = false;
		/// <summary>
		/// UserIDTakingAction, UserID, OldDepartmentID, OldGroupID and OldUserID treat 0 as "no
		/// value". Save writes 0 as NULL, and FillRow reads NULL as 0, so a stored 0 and a NULL
		/// cannot be told apart after a load.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _UserIDTakingAction = 0;
		public Int32 UserIDTakingAction {
			[DebuggerStepThrough()]
			get {
				return _UserIDTakingAction;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _UserIDTakingAction) {
					changeFlag_UserIDTakingAction = true;
				}
				_UserIDTakingAction = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_InterfaceUsed = false;
		/// <summary>
		/// InterfaceUsed, DepartmentID and GroupID are written as they stand, 0 included. A NULL in
		/// these columns makes the SQL Server branch of FillRow throw on its direct Int32 cast.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _InterfaceUsed = 0;
		public Int32 InterfaceUsed {
			[DebuggerStepThrough()]
			get {
				return _InterfaceUsed;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _InterfaceUsed) {
					changeFlag_InterfaceUsed = true;
				}
				_InterfaceUsed = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _DepartmentID = 0;
		public Int32 DepartmentID {
			[DebuggerStepThrough()]
			get {
				return _DepartmentID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _DepartmentID) {
					changeFlag_DepartmentID = true;
				}
				_DepartmentID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _GroupID = 0;
		public Int32 GroupID {
			[DebuggerStepThrough()]
			get {
				return _GroupID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _GroupID) {
					changeFlag_GroupID = true;
				}
				_GroupID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _UserID = 0;
		public Int32 UserID {
			[DebuggerStepThrough()]
			get {
				return _UserID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _UserID) {
					changeFlag_UserID = true;
				}
				_UserID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldDepartmentID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _OldDepartmentID = 0;
		public Int32 OldDepartmentID {
			[DebuggerStepThrough()]
			get {
				return _OldDepartmentID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _OldDepartmentID) {
					changeFlag_OldDepartmentID = true;
				}
				_OldDepartmentID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldGroupID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _OldGroupID = 0;
		public Int32 OldGroupID {
			[DebuggerStepThrough()]
			get {
				return _OldGroupID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _OldGroupID) {
					changeFlag_OldGroupID = true;
				}
				_OldGroupID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldUserID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _OldUserID = 0;
		public Int32 OldUserID {
			[DebuggerStepThrough()]
			get {
				return _OldUserID;
			}
			[DebuggerStepThrough()]
			set {
				if (value != _OldUserID) {
					changeFlag_OldUserID = true;
				}
				_OldUserID = value;
			}
		}
		#endregion
		
		#region PK / Helpers
		/// <summary>
		/// Builds a comma-separated column list in table order, each name bracket-quoted. With
		/// tableNameToUse "t", the list reads "t.[EventDateUTC],t.[Uniquifier],…,t.[OldUserID]".
		/// With null or empty, the names carry no prefix.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return String.Format("{0}" + "[EventDateUTC]" + "," + "{0}" + "[Uniquifier]" + "," + "{0}" + "[EventTypeID]" + "," + "{0}" + "[ChatID]" + "," + "{0}" + "[UserIDTakingAction]" + "," + "{0}" + "[InterfaceUsed]" + "," + "{0}" + "[DepartmentID]" + "," + "{0}" + "[GroupID]" + "," + "{0}" + "[UserID]" + "," + "{0}" + "[OldDepartmentID]" + "," + "{0}" + "[OldGroupID]" + "," + "{0}" + "[OldUserID]", String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		
		/// <summary>
		/// Returns null when the name was never stored, because TryGetValue leaves val at its
		/// default.
		/// </summary>
		public object GetCustomField(string fieldName) {
			object val;
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}
		
		/// <summary>
		/// Adds the field, or silently replaces a value already stored under that name (compared
		/// without regard to case).
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue) {
			htExtras[fieldName] = fieldValue;
		}
		
		/// <summary>
		/// Resets every column to its default through the setters, then lowers the flags those
		/// setters raised, and marks the object as new. The custom fields in htExtras are kept.
		/// </summary>
		public void Clear() {
			EventDateUTC = DateTime.MinValue;
			Uniquifier = 0;
			EventTypeID = 0;
			ChatID = 0;
			UserIDTakingAction = 0;
			InterfaceUsed = 0;
			DepartmentID = 0;
			GroupID = 0;
			UserID = 0;
			OldDepartmentID = 0;
			OldGroupID = 0;
			OldUserID = 0;

			// Must come after the assignments above, since each assignment that changed a value
			// has just raised its flag.
			ClearChangedFlags();
			IsNewRow = true;
		}
		
		/// <summary>
		/// Lowers all twelve change flags. Column values are left as they are.
		/// </summary>
		public void ClearChangedFlags() {
			changeFlag_EventDateUTC = false;
			changeFlag_Uniquifier = false;
			changeFlag_EventTypeID = false;
			changeFlag_ChatID = false;
			changeFlag_UserIDTakingAction = false;
			changeFlag_InterfaceUsed = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_UserID = false;
			changeFlag_OldDepartmentID = false;
			changeFlag_OldGroupID = false;
			changeFlag_OldUserID = false;

		}

		/// <summary>
		/// Appends each given parameter to the command in order. A null array adds nothing.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps) {
			if (ps == null) {
				return;
			}
			foreach (MySqlParameter p in ps) {
				cmd.Parameters.Add(p);
			}
		}

		/// <summary>
		/// Accepts one or more comma-separated items. Each item is a run of word characters,
		/// brackets, backticks or dots, optionally followed by asc or desc. For example, "ChatID
		/// desc, t.[EventDateUTC]" matches, while "ChatID)" or anything with a semicolon or quote
		/// does not.
		/// </summary>
		private static readonly Regex safeOrderByPattern = new Regex(@"^\s*[\w\[\]`\.]+(\s+(asc|desc))?(\s*,\s*[\w\[\]`\.]+(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase);

		/// <summary>
		/// Passes null or empty through unchanged. Any other text must match safeOrderByPattern in
		/// full, or an ArgumentException is thrown before any SQL runs.
		/// </summary>
		private static string CheckOrderBy(string orderBy) {
			if (String.IsNullOrEmpty(orderBy)) {
				return orderBy;
			}
			if (!safeOrderByPattern.IsMatch(orderBy)) {
				throw new ArgumentException("orderBy contains invalid characters");
			}
			return orderBy;
		}
		#endregion
		
		#region Save/Delete

		/// <summary>
		/// Removes the single row matching all four key columns. The parameters are SqlParameter
		/// objects passed to DataLayerShortcut.
		/// </summary>
		protected static void Delete(DateTime EventDateUTC_In, Int16 Uniquifier_In, Int32 EventTypeID_In, Int32 ChatID_In) {
			DataLayerShortcut.ExecuteNonQuery("delete from " + ChatEventLogEntity.TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and ChatID=@chatid", new SqlParameter("@eventdateutc", EventDateUTC_In), new SqlParameter("@uniquifier", Uniquifier_In), new SqlParameter("@eventtypeid", EventTypeID_In), new SqlParameter("@chatid", ChatID_In));
		}
		
		/// <summary>
		/// Dispatches on the configured engine. If the setting is neither SqlServer nor
		/// MySQLDirect, nothing is written, yet the flags are still lowered.
		/// </summary>
		public virtual void Save() {
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Save_MySQLDirect();
						break;
				}
				// Runs only if the save above did not throw. After a failed save, the flags stay
				// raised.
				ClearChangedFlags();
			}
		}
		
		/// <summary>
		/// Inserts when IsNewRow is set, and otherwise updates the row addressed by the four key
		/// values held now. Changing a key property on a loaded object therefore updates whichever
		/// row has the new key, if any.
		/// </summary>
		protected void Save_SQL() {
			if (IsNewRow) {
				// The insert is issued through ExecuteReader. The single Read and the using block
				// only consume and dispose that reader. Each of the five nullable ids is sent as
				// DBNull when it is 0.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + ChatEventLogEntity.TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [ChatID], [UserIDTakingAction], [InterfaceUsed], [DepartmentID], [GroupID], [UserID], [OldDepartmentID], [OldGroupID], [OldUserID]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @ChatID, @UserIDTakingAction, @InterfaceUsed, @DepartmentID, @GroupID, @UserID, @OldDepartmentID, @OldGroupID, @OldUserID)", new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Uniquifier", Uniquifier), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@ChatID", ChatID), UserIDTakingAction == 0 ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction), new SqlParameter("@InterfaceUsed", InterfaceUsed), new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID), OldDepartmentID == 0 ? new SqlParameter("@OldDepartmentID", DBNull.Value) : new SqlParameter("@OldDepartmentID", OldDepartmentID), OldGroupID == 0 ? new SqlParameter("@OldGroupID", DBNull.Value) : new SqlParameter("@OldGroupID", OldGroupID), OldUserID == 0 ? new SqlParameter("@OldUserID", DBNull.Value) : new SqlParameter("@OldUserID", OldUserID))) {
					reader.Read();
				}
				// Set only after the insert returns, so a second Save on the same object becomes
				// an update rather than a duplicate insert.
				IsNewRow = false;
			} else {
				// Writes all eight non-key columns whatever the change flags say. The affected-row
				// count is discarded, so a key that matches no row changes nothing without any
				// error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + ChatEventLogEntity.TableName + " set [UserIDTakingAction]=@UserIDTakingAction, [InterfaceUsed]=@InterfaceUsed, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [UserID]=@UserID, [OldDepartmentID]=@OldDepartmentID, [OldGroupID]=@OldGroupID, [OldUserID]=@OldUserID where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [ChatID] = @ChatID", new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Uniquifier", Uniquifier), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@ChatID", ChatID), UserIDTakingAction == 0 ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction), new SqlParameter("@InterfaceUsed", InterfaceUsed), new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID), OldDepartmentID == 0 ? new SqlParameter("@OldDepartmentID", DBNull.Value) : new SqlParameter("@OldDepartmentID", OldDepartmentID), OldGroupID == 0 ? new SqlParameter("@OldGroupID", DBNull.Value) : new SqlParameter("@OldGroupID", OldGroupID), OldUserID == 0 ? new SqlParameter("@OldUserID", DBNull.Value) : new SqlParameter("@OldUserID", OldUserID));
			}
		}
		
		/// <summary>
		/// Mirrors Save_SQL with MySQL commands, using unbracketed column names and the same
		/// 0-to-NULL rule. It opens its own connection per call.
		/// </summary>
		protected void Save_MySQLDirect() {
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try {
				if (IsNewRow) {
					// Inserts are serialized across the process on a shared lock object, which is
					// held while the connection opens and the insert runs. IsNewRow is cleared
					// only after the lock is released and the insert has completed.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + ChatEventLogEntity.TableName + " (EventDateUTC, Uniquifier, EventTypeID, ChatID, UserIDTakingAction, InterfaceUsed, DepartmentID, GroupID, UserID, OldDepartmentID, OldGroupID, OldUserID) values (@EventDateUTC, @Uniquifier, @EventTypeID, @ChatID, @UserIDTakingAction, @InterfaceUsed, @DepartmentID, @GroupID, @UserID, @OldDepartmentID, @OldGroupID, @OldUserID)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@EventDateUTC", (System.DateTime)EventDateUTC);
						cmd.Parameters.Add("@Uniquifier", (System.Int16)Uniquifier);
						cmd.Parameters.Add("@EventTypeID", (System.Int32)EventTypeID);
						cmd.Parameters.Add("@ChatID", (System.Int32)ChatID);
						if (UserIDTakingAction == 0) {
							cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value);
						} else {
							cmd.Parameters.Add("@UserIDTakingAction", (System.Int32)UserIDTakingAction);
						}
						cmd.Parameters.Add("@InterfaceUsed", (System.Int32)InterfaceUsed);
						cmd.Parameters.Add("@DepartmentID", (System.Int32)DepartmentID);
						cmd.Parameters.Add("@GroupID", (System.Int32)GroupID);
						if (UserID == 0) {
							cmd.Parameters.Add("@UserID", DBNull.Value);
						} else {
							cmd.Parameters.Add("@UserID", (System.Int32)UserID);
						}
						if (OldDepartmentID == 0) {
							cmd.Parameters.Add("@OldDepartmentID", DBNull.Value);
						} else {
							cmd.Parameters.Add("@OldDepartmentID", (System.Int32)OldDepartmentID);
						}
						if (OldGroupID == 0) {
							cmd.Parameters.Add("@OldGroupID", DBNull.Value);
						} else {
							cmd.Parameters.Add("@OldGroupID", (System.Int32)OldGroupID);
						}
						if (OldUserID == 0) {
							cmd.Parameters.Add("@OldUserID", DBNull.Value);
						} else {
							cmd.Parameters.Add("@OldUserID", (System.Int32)OldUserID);
						}
						cmd.ExecuteNonQuery();
					}
					IsNewRow = false;
				} else {
					// The update path takes no lock.
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + ChatEventLogEntity.TableName + " set UserIDTakingAction=@UserIDTakingAction, InterfaceUsed=@InterfaceUsed, DepartmentID=@DepartmentID, GroupID=@GroupID, UserID=@UserID, OldDepartmentID=@OldDepartmentID, OldGroupID=@OldGroupID, OldUserID=@OldUserID where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and ChatID = @ChatID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@EventDateUTC", (System.DateTime)EventDateUTC);
					cmd.Parameters.Add("@Uniquifier", (System.Int16)Uniquifier);
					cmd.Parameters.Add("@EventTypeID", (System.Int32)EventTypeID);
					cmd.Parameters.Add("@ChatID", (System.Int32)ChatID);
					if (UserIDTakingAction == 0) {
						cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value);
					} else {
						cmd.Parameters.Add("@UserIDTakingAction", (System.Int32)UserIDTakingAction);
					}
					cmd.Parameters.Add("@InterfaceUsed", (System.Int32)InterfaceUsed);
					cmd.Parameters.Add("@DepartmentID", (System.Int32)DepartmentID);
					cmd.Parameters.Add("@GroupID", (System.Int32)GroupID);
					if (UserID == 0) {
						cmd.Parameters.Add("@UserID", DBNull.Value);
					} else {
						cmd.Parameters.Add("@UserID", (System.Int32)UserID);
					}
					if (OldDepartmentID == 0) {
						cmd.Parameters.Add("@OldDepartmentID", DBNull.Value);
					} else {
						cmd.Parameters.Add("@OldDepartmentID", (System.Int32)OldDepartmentID);
					}
					if (OldGroupID == 0) {
						cmd.Parameters.Add("@OldGroupID", DBNull.Value);
					} else {
						cmd.Parameters.Add("@OldGroupID", (System.Int32)OldGroupID);
					}
					if (OldUserID == 0) {
						cmd.Parameters.Add("@OldUserID", DBNull.Value);
					} else {
						cmd.Parameters.Add("@OldUserID", (System.Int32)OldUserID);
					}
					cmd.ExecuteNonQuery();
				}
			} finally {
				// The command and connection are released whether the save succeeds or throws. A
				// null check guards the case where construction or Open failed first.
				if (cmd != null) {
					cmd.Dispose();
				}
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
		}
		#endregion
		
		#region Loading
		
		/// <summary>
		/// Dispatches the keyed read to the configured engine. It returns false when no row
		/// matches, or when the engine setting is neither supported type.
		/// </summary>
		private bool Load(DateTime EventDateUTC_In, Int16 Uniquifier_In, Int32 EventTypeID_In, Int32 ChatID_In) {
			bool ret = false;
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, ChatID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, ChatID_In);
						break;
				}
			};
			// Flags are lowered even when nothing was found. When a row was found, FillRow has
			// already done this.
			ClearChangedFlags();
			return ret;
		}
		
		/// <summary>
		/// Reads at most the first matching row. When there is none, the object is left untouched
		/// and false is returned.
		/// </summary>
		private bool Load_SQL(DateTime EventDateUTC_In, Int16 Uniquifier_In, Int32 EventTypeID_In, Int32 ChatID_In) {
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + ChatEventLogEntity.TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [ChatID] = @ChatID", new SqlParameter("@EventDateUTC", EventDateUTC_In), new SqlParameter("@Uniquifier", Uniquifier_In), new SqlParameter("@EventTypeID", EventTypeID_In), new SqlParameter("@ChatID", ChatID_In))) {
				if (!reader.Read()) {
					return false;
				}

				// Clear runs only once a row exists, so a miss does not wipe the current values.
				// FillRow then overwrites every column and sets IsNewRow false.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		
		/// <summary>
		/// MySQL counterpart of Load_SQL. The finally block closes the reader, command and
		/// connection in that order, on both the found and not-found paths.
		/// </summary>
		private bool Load_MySQLDirect(DateTime EventDateUTC_In, Int16 Uniquifier_In, Int32 EventTypeID_In, Int32 ChatID_In) {
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + ChatEventLogEntity.TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and ChatID = @ChatID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@EventDateUTC", EventDateUTC_In), new MySqlParameter("@Uniquifier", Uniquifier_In), new MySqlParameter("@EventTypeID", EventTypeID_In), new MySqlParameter("@ChatID", ChatID_In));
				reader = cmd.ExecuteReader();
				// A null reader is treated the same as an empty result.
				if (reader == null || !reader.Read()) {
					return false;
				}

				Clear();
				FillRow(reader);
			} finally {
				if (reader != null) {
					reader.Close();					
					reader.Dispose();
				}
				if (cmd != null) {
					cmd.Dispose();
				}
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}
		
		/// <summary>
		/// Returns a populated ChatEventLogEntity for the four key values, or null when no row
		/// matches.
		/// </summary>
		public static ChatEventLogEntity Get(DateTime EventDateUTC_In, Int16 Uniquifier_In, Int32 EventTypeID_In, Int32 ChatID_In) {
			ChatEventLogEntity ret = new ChatEventLogEntity();
			if (!ret.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, ChatID_In)) {
				ret = null;
			}
			return ret;
		}
		
		/// <summary>
		/// Copies one row from any IDataReader positioned on a row, then marks the object as loaded
		/// with no pending changes. The reader must expose every column by name; a missing column
		/// makes the reader's indexer throw.
		/// </summary>
		public void FillRow(IDataReader reader) {
			object val;
			// On MySQL, every column is checked for NULL and converted with Convert. This absorbs
			// driver type differences such as a smallint arriving as a wider integer.
			if (DataLayerGenerator_Settings.IsMySQLDirect) {
				val = reader["EventDateUTC"];
				if (val == DBNull.Value) {
					EventDateUTC = DateTime.MinValue;
				} else {
					EventDateUTC = (DateTime)val;
				}
				val = reader["Uniquifier"];
				if (val == DBNull.Value) {
					Uniquifier = 0;
				} else {
					Uniquifier = Convert.ToInt16(val);
				}
				val = reader["EventTypeID"];
				if (val == DBNull.Value) {
					EventTypeID = 0;
				} else {
					EventTypeID = Convert.ToInt32(val);
				}
				val = reader["ChatID"];
				if (val == DBNull.Value) {
					ChatID = 0;
				} else {
					ChatID = Convert.ToInt32(val);
				}
				val = reader["UserIDTakingAction"];
				if (val == DBNull.Value) {
					UserIDTakingAction = 0;
				} else {
					UserIDTakingAction = Convert.ToInt32(val);
				}
				val = reader["InterfaceUsed"];
				if (val == DBNull.Value) {
					InterfaceUsed = 0;
				} else {
					InterfaceUsed = Convert.ToInt32(val);
				}
				val = reader["DepartmentID"];
				if (val == DBNull.Value) {
					DepartmentID = 0;
				} else {
					DepartmentID = Convert.ToInt32(val);
				}
				val = reader["GroupID"];
				if (val == DBNull.Value) {
					GroupID = 0;
				} else {
					GroupID = Convert.ToInt32(val);
				}
				val = reader["UserID"];
				if (val == DBNull.Value) {
					UserID = 0;
				} else {
					UserID = Convert.ToInt32(val);
				}
				val = reader["OldDepartmentID"];
				if (val == DBNull.Value) {
					OldDepartmentID = 0;
				} else {
					OldDepartmentID = Convert.ToInt32(val);
				}
				val = reader["OldGroupID"];
				if (val == DBNull.Value) {
					OldGroupID = 0;
				} else {
					OldGroupID = Convert.ToInt32(val);
				}
				val = reader["OldUserID"];
				if (val == DBNull.Value) {
					OldUserID = 0;
				} else {
					OldUserID = Convert.ToInt32(val);
				}
			} else {
				// On SQL Server, the key columns and the three non-nullable ints are cast
				// directly. Their stored types must be exactly datetime, smallint and int, and
				// must not be NULL, or the cast throws InvalidCastException.
				EventDateUTC = (DateTime)reader["EventDateUTC"];
				Uniquifier = (Int16)reader["Uniquifier"];
				EventTypeID = (Int32)reader["EventTypeID"];
				ChatID = (Int32)reader["ChatID"];
				val = reader["UserIDTakingAction"];
				if (val == DBNull.Value) {
					UserIDTakingAction = 0;
				} else {
					UserIDTakingAction = (Int32)val;
				}
				InterfaceUsed = (Int32)reader["InterfaceUsed"];
				DepartmentID = (Int32)reader["DepartmentID"];
				GroupID = (Int32)reader["GroupID"];
				val = reader["UserID"];
				if (val == DBNull.Value) {
					UserID = 0;
				} else {
					UserID = (Int32)val;
				}
				val = reader["OldDepartmentID"];
				if (val == DBNull.Value) {
					OldDepartmentID = 0;
				} else {
					OldDepartmentID = (Int32)val;
				}
				val = reader["OldGroupID"];
				if (val == DBNull.Value) {
					OldGroupID = 0;
				} else {
					OldGroupID = (Int32)val;
				}
				val = reader["OldUserID"];
				if (val == DBNull.Value) {
					OldUserID = 0;
				} else {
					OldUserID = (Int32)val;
				}
			}
			// The setters above raised flags for every changed value, so the flags are lowered
			// here, after the row marker is set.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		
		#region GetListFromXX / GetItemFromXX
		
		/// <summary>
		/// Runs an arbitrary query with no extra columns. MySQLDirect uses the MySQL path, and any
		/// other setting falls to the SQL Server path.
		/// </summary>
		public static List<ChatEventLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters) {
			List<ChatEventLogEntity> ret;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					ret = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
				} else {
					ret = GetListFromQuery_SQL(query, new string[] {}, parameters);
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Builds one entity per result row through FillRow. Each name in extras is then read from
		/// the same row into htExtras. The query must return every table column plus each extra
		/// name.
		/// </summary>
		public static List<ChatEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters) {
			List<ChatEventLogEntity> list = new List<ChatEventLogEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(
				DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
				while (reader.Read()) {
					ChatEventLogEntity item = new ChatEventLogEntity();
					item.FillRow(reader);
					// With extras {"Total"}, each item gets htExtras["Total"] set from that row's
					// Total column, readable later with GetCustomField("total").
					foreach (string extra in extras) {
						item.htExtras[extra] = reader[extra];
					}
					list.Add(item);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Takes SQL Server-style parameters. ConvertParametersToMySQLDirect turns the query and
		/// parameters into the query text and MySqlParameters that are actually executed.
		/// </summary>
		public static List<ChatEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters) {
			List<ChatEventLogEntity> list = new List<ChatEventLogEntity>();
			
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read()) {
					ChatEventLogEntity item = new ChatEventLogEntity();
					item.FillRow(reader);
					foreach (string extra in extras) {
						item.htExtras[extra] = reader[extra];
					}
					list.Add(item);
				}
			} finally {
				if (reader != null) {
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null) {
					cmd.Dispose();
				}
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
			return list;
		}
		
		/// <summary>
		/// Same as GetListFromQuery, but also copies the named extra columns into each item. Any
		/// unrecognised engine setting uses the SQL Server path.
		/// </summary>
		public static List<ChatEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters) {
			List<ChatEventLogEntity> ret;
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = GetListFromQuery_SQL(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						ret = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Materializes the whole result and returns only its first row. Callers should limit the
		/// query themselves when many rows could match.
		/// </summary>
		public static ChatEventLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters) {
			List<ChatEventLogEntity> items = new List<ChatEventLogEntity>();
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						items = GetListFromQuery_SQL(query, new string[] {}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						items = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
						break;
				}
			}
			// Null is returned when no rows match, and also when the engine setting matches
			// neither case, since items then stays empty.
			if (items.Count == 0) {
				return null;
			}
			return items[0];
		}
		#endregion
		
		#region GetAll
		public static List<ChatEventLogEntity> GetAll() {
			return GetAll(null);
		}
		
		/// <summary>
		/// The order text is validated by CheckOrderBy before it is appended. Null or empty returns
		/// rows in whatever order the database gives.
		/// </summary>
		public static List<ChatEventLogEntity> GetAll(string orderby) {
			string myOrderBy = "";
			if (!String.IsNullOrEmpty(orderby)) {
				myOrderBy = " order by " + CheckOrderBy(orderby);
			}
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + myOrderBy);
		}

		/// <summary>
		/// pageindex is zero-based. With pageindex 2 and pagesize 25, the call asks for 25 rows
		/// after skipping 50.
		/// </summary>
		public static List<ChatEventLogEntity> GetListByPage(Int32 pageindex, Int32 pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Requires orderby. select, from, where and orderby are inserted into the SQL text as
		/// given, and values belong in parms. select must yield every table column, because each
		/// row goes through FillRow; GetColumnNames can supply that list.
		/// </summary>
		public static List<ChatEventLogEntity> GetListByRange(Int32 skip, Int32 take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			if (String.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}

			// Copied to a list so that each query below gets its own array of the same parameters.
			List<SqlParameter> p = new List<SqlParameter>(parms);

			StringBuilder sqlQuery = new StringBuilder();
			// Note the argument order: {1} is the select list and {0} is the from clause.
			sqlQuery.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where)) {
				sqlQuery.AppendFormat("where {0} ", where);
			}

			// A non-empty result means the ranged query could be built for the database. The total
			// count then comes from a separate count(*) over the same from and where, with the
			// same parameters.
			string realQuery = DataLayerShortcut.ConvertToRangedQuery(sqlQuery.ToString(), orderby, skip, take);
			if (!String.IsNullOrEmpty(realQuery)) {
				// Method worked, so return data
				sqlQuery.Length = 0;
				sqlQuery.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where)) {
					sqlQuery.AppendFormat("where {0} ", where);
				}
				totalItems = DataLayerShortcut.ExecuteScalar(sqlQuery.ToString(), p.ToArray());

				return GetListFromQuery(realQuery, p.ToArray());
			}

			// Method didn't work, so have to fall back to client side ranging of the data
			sqlQuery.Length = 0;
			// Fallback path: fetch every matching row in order, then slice the requested range in
			// memory.
			sqlQuery.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where)) {
				sqlQuery.AppendFormat("where {0} ", where);
			}
			if (!String.IsNullOrEmpty(orderby)) {
				sqlQuery.AppendFormat("order by {0} ", orderby);
			}

			List<ChatEventLogEntity> allItems = new List<ChatEventLogEntity>(GetListFromQuery(sqlQuery.ToString(), p.ToArray()));
			int offSet = skip;
			// When skip is at or past the end, an empty list is returned, and totalItems keeps the
			// 0 set at the start.
			if (offSet >= allItems.Count) {
				return new List<ChatEventLogEntity>();
			}
			// With 60 rows, skip 50 and take 25, actualTake is min(25, 60 - 50) = 10. Rows 50 to
			// 59 are returned, and totalItems is 60.
			int actualTake = Math.Min(take, allItems.Count - offSet);

			List<ChatEventLogEntity> myItems = new List<ChatEventLogEntity>();
			myItems.AddRange(allItems.GetRange(offSet, actualTake));
			totalItems = allItems.Count;

			return myItems;
		}
		#endregion
		
		#region GetListByXXXX
		public static List<ChatEventLogEntity> GetByChatID(Int32 ChatID_In) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where ChatID = @id", new SqlParameter("@id", ChatID_In));
		}

		/// <summary>
		/// orderBy goes through CheckOrderBy. Null or empty passes the check unchanged but leaves a
		/// bare "order by" in the query text.
		/// </summary>
		public static List<ChatEventLogEntity> GetByChatID(Int32 ChatID_In, string orderBy) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where ChatID = @id order by " + CheckOrderBy(orderBy), new SqlParameter("@id", ChatID_In));
		}
		
		public static List<ChatEventLogEntity> GetByEventTypeID(Int32 EventTypeID_In) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where EventTypeID = @id", new SqlParameter("@id", EventTypeID_In));
		}

		public static List<ChatEventLogEntity> GetByEventTypeID(Int32 EventTypeID_In, string orderBy) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where EventTypeID = @id order by " + CheckOrderBy(orderBy), new SqlParameter("@id", EventTypeID_In));
		}
		
		public static List<ChatEventLogEntity> GetByUserID(Int32 UserID_In) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
		}

		public static List<ChatEventLogEntity> GetByUserID(Int32 UserID_In, string orderBy) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where UserID = @id order by " + CheckOrderBy(orderBy), new SqlParameter("@id", UserID_In));
		}
		
		/// <summary>
		/// Matches rows whose OldUserID equals the argument. Because 0 is stored as NULL, passing 0
		/// finds no rows with an unset OldUserID.
		/// </summary>
		public static List<ChatEventLogEntity> GetByOldUserID(Int32 OldUserID_In) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where OldUserID = @id", new SqlParameter("@id", OldUserID_In));
		}

		public static List<ChatEventLogEntity> GetByOldUserID(Int32 OldUserID_In, string orderBy) {
			return GetListFromQuery("select * from " + ChatEventLogEntity.TableName + " where OldUserID = @id order by " + CheckOrderBy(orderBy), new SqlParameter("@id", OldUserID_In));
		}
		#endregion
	}
}
