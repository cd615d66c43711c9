/*
 * Maps rows of the chat channel event log table to objects and back, for either SQL Server or
 * MySQL depending on DataLayerGenerator_Settings. A row is identified by four key columns:
 * EventDateUTC, Uniquifier, EventTypeID and ChatChannelID. Loads and queries fill an instance
 * through FillRow, which marks it as an existing row. Save then chooses between insert and update
 * from that IsNewRow state, and clears the per-column change flags that the property setters
 * raise. The static query helpers run inside a DataLayerImpersonate scope and dispatch on the
 * configured database type. Rows become new ChatChannelEventLogEntity instances, optionally
 * carrying extra named columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	[Serializable]
	public class ChatChannelEventLogEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string,object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);

		#region Standard Constructor

		public ChatChannelEventLogEntityBase()
		{
		}

		#endregion

		#region Standard Properties

		/// <summary>
		/// Built on every read. With a prefix of "x_", SQL Server gets
		/// "[dbo].[x_ChatChannelEventLogs]" and any other database gets "x_ChatChannelEventLogs".
		/// </summary>
		public static string TableName
		{
			get
			{
				if(DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].["+Constants.DBPrefix+"ChatChannelEventLogs]";
				}
				return Constants.DBPrefix+"ChatChannelEventLogs";
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC=DateTime.MinValue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC = false;
		public DateTime EventDateUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._EventDateUTC;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The flag is only raised when the value really changes. Assigning the current
				// value again leaves it false, and nothing here lowers it except
				// ClearChangedFlags.
				if (value != this._EventDateUTC) changeFlag_EventDateUTC = true;
				this._EventDateUTC = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private short _Uniquifier=0;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Uniquifier = false;
		public short Uniquifier
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._Uniquifier;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._Uniquifier) changeFlag_Uniquifier = true;
				this._Uniquifier = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _EventTypeID=0;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventTypeID = false;
		public int EventTypeID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._EventTypeID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._EventTypeID) changeFlag_EventTypeID = true;
				this._EventTypeID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ChatChannelID=0;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelID = false;
		public int ChatChannelID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._ChatChannelID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._ChatChannelID) changeFlag_ChatChannelID = true;
				this._ChatChannelID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? _UserID=null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;
		public int? UserID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._UserID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Comparing two int? values treats null as equal to null and unequal to any
				// number, so going from null to 5, or from 5 to null, raises the flag.
				if (value != this._UserID) changeFlag_UserID = true;
				this._UserID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? _UserIDTakingAction=null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserIDTakingAction = false;
		public int? UserIDTakingAction
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._UserIDTakingAction;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._UserIDTakingAction) changeFlag_UserIDTakingAction = true;
				this._UserIDTakingAction = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _InterfaceUsed=0;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_InterfaceUsed = false;
		public int InterfaceUsed
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{return this._InterfaceUsed;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._InterfaceUsed) changeFlag_InterfaceUsed = true;
				this._InterfaceUsed = value;
			}
		}
		#endregion
		#region Column Names
		/// <summary>
		/// Passing "t" yields "t.[EventDateUTC],t.[Uniquifier],..." for all seven columns, while
		/// null or empty drops the qualifier. The square brackets are added whatever the database
		/// type is.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[EventDateUTC],{0}[Uniquifier],{0}[EventTypeID],{0}[ChatChannelID],{0}[UserID],{0}[UserIDTakingAction],{0}[InterfaceUsed]",(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse+".")); 
		}
		#endregion
		#region Custom Fields
		public object GetCustomField(string fieldName)
		{
			// TryGetValue leaves o as null when the name is absent, so a missing field and a field
			// stored as null both return null.
			object o;
			this.htExtras.TryGetValue(fieldName,out o);
			return o;
		}
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing entry, so adding the same name twice keeps only
			// the last value.
			this.htExtras[fieldName] = fieldValue;
		}
		#endregion

		#region clearentity
		/// <summary>
		/// Resetting through the setters raises change flags whenever a value differed. That is why
		/// ClearChangedFlags must run after them, leaving a blank entity with no pending changes
		/// that will insert on its next Save.
		/// </summary>
		public void Clear()
		{
			EventDateUTC = DateTime.MinValue;
			Uniquifier = 0;
			EventTypeID = 0;
			ChatChannelID = 0;
			UserID = null;
			UserIDTakingAction = null;
			InterfaceUsed = 0;
			ClearChangedFlags();
			IsNewRow = true;
		}
		public void ClearChangedFlags()
		{
			changeFlag_EventDateUTC = false;
			changeFlag_Uniquifier = false;
			changeFlag_EventTypeID = false;
			changeFlag_ChatChannelID = false;
			changeFlag_UserID = false;
			changeFlag_UserIDTakingAction = false;
			changeFlag_InterfaceUsed = false;
		}
		#endregion
		
		#region Parameter handler.
		/// <summary>
		/// A null array adds nothing. Otherwise the parameters are added in the order given.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if(ps == null){return;}
			foreach(MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		#endregion

		#region Delete
		protected static void Delete (DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int ChatChannelID_In)
		{
			// All four key columns must match, so at most the row with exactly this composite key
			// is removed.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and ChatChannelID=@chatchannelid",new SqlParameter("@eventdateutc", EventDateUTC_In),new SqlParameter("@uniquifier", Uniquifier_In),new SqlParameter("@eventtypeid", EventTypeID_In),new SqlParameter("@chatchannelid", ChatChannelID_In));
		}

		#endregion
		#region Save

		/// <summary>
		/// Runs the database work under a DataLayerImpersonate scope. Only SqlServer and
		/// MySQLDirect write anything, but the change flags are cleared on the way out for any
		/// type, as long as no exception escaped.
		/// </summary>
		public virtual void Save()
		{
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();

				ClearChangedFlags();
			}
		}

		/// <summary>
		/// Key columns appear only in the insert and in the update's where clause. The update never
		/// changes them, so it targets whichever row matches the entity's current key values.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				using (SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [ChatChannelID], [UserID], [UserIDTakingAction], [InterfaceUsed]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @ChatChannelID, @UserID, @UserIDTakingAction, @InterfaceUsed)"
			,new SqlParameter("@EventDateUTC", EventDateUTC)
			,new SqlParameter("@Uniquifier", Uniquifier)
			,new SqlParameter("@EventTypeID", EventTypeID)
			,new SqlParameter("@ChatChannelID", ChatChannelID)
			,(UserID == null) ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)
			,(UserIDTakingAction == null) ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction)
			,new SqlParameter("@InterfaceUsed", InterfaceUsed)
			))
				{
					// The insert runs through a reader that is read once and then disposed.
					dr.Read();
				}
				// Reached only when the insert did not throw. After a failure the entity stays
				// new, so the next Save tries the insert again.
				IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [UserID]=@UserID, [UserIDTakingAction]=@UserIDTakingAction, [InterfaceUsed]=@InterfaceUsed where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [ChatChannelID] = @ChatChannelID"
				,new SqlParameter("@EventDateUTC", EventDateUTC)
				,new SqlParameter("@Uniquifier", Uniquifier)
				,new SqlParameter("@EventTypeID", EventTypeID)
				,new SqlParameter("@ChatChannelID", ChatChannelID)
				,(UserID == null) ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)
				,(UserIDTakingAction == null) ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction)
				,new SqlParameter("@InterfaceUsed", InterfaceUsed)
				);
			}
		}
		
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// Inserts take a lock on the shared ensureNoOtherSaves object, so inserts from
					// all instances in this process run one at a time. Updates below take no lock.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (EventDateUTC, Uniquifier, EventTypeID, ChatChannelID, UserID, UserIDTakingAction, InterfaceUsed) values (@EventDateUTC, @Uniquifier, @EventTypeID, @ChatChannelID, @UserID, @UserIDTakingAction, @InterfaceUsed)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
						cmd.Parameters.Add("@Uniquifier", Uniquifier);
						cmd.Parameters.Add("@EventTypeID", EventTypeID);
						cmd.Parameters.Add("@ChatChannelID", ChatChannelID);
						if(UserID == null)
						{
							cmd.Parameters.Add("@UserID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@UserID", UserID);
						}
						if(UserIDTakingAction == null)
						{
							cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
						}
						cmd.Parameters.Add("@InterfaceUsed", InterfaceUsed);
						// The connection opened above is used only for this command and is closed
						// in the finally block, even if the insert throws.
						cmd.ExecuteNonQuery();
					}
					// Set after the lock is released and only if ExecuteNonQuery returned
					// normally.
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set UserID=@UserID, UserIDTakingAction=@UserIDTakingAction, InterfaceUsed=@InterfaceUsed where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and ChatChannelID = @ChatChannelID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
					cmd.Parameters.Add("@Uniquifier", Uniquifier);
					cmd.Parameters.Add("@EventTypeID", EventTypeID);
					cmd.Parameters.Add("@ChatChannelID", ChatChannelID);
					if(UserID == null)
					{
						cmd.Parameters.Add("@UserID", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@UserID", UserID);
					}
					if(UserIDTakingAction == null)
					{
						cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
					}
					cmd.Parameters.Add("@InterfaceUsed", InterfaceUsed);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
				// Each object is disposed only if it was created, so a failure in the constructor
				// or in Open still reaches this cleanup.
				if (conn != null) { conn.Close(); conn.Dispose();}
			}
		}

		#endregion

		#region Load
		/// <summary>
		/// Returns true only when a row with all four key values was found and copied in.
		/// ClearChangedFlags runs after the impersonation scope even on a miss, so a failed load
		/// also drops any pending change flags.
		/// </summary>
		private bool Load (DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int ChatChannelID_In)
		{
			bool returnVal = false;
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					returnVal = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, ChatChannelID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					returnVal = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, ChatChannelID_In);
			}
			ClearChangedFlags();
			return returnVal;
		}

		private bool Load_SQL (DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int ChatChannelID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [ChatChannelID] = @ChatChannelID",new SqlParameter("@EventDateUTC", EventDateUTC_In),new SqlParameter("@Uniquifier", Uniquifier_In),new SqlParameter("@EventTypeID", EventTypeID_In),new SqlParameter("@ChatChannelID", ChatChannelID_In)))
			{
				// A miss returns before Clear, so the entity's current values stay as they were.
				if (!reader.Read())
					return false;
				// Clearing first resets every field and flag before the row is copied, so nothing
				// from an earlier state survives.
				Clear();
				FillRow(reader);
			}
			return true;
		}

		private bool Load_MySQLDirect (DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int ChatChannelID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and ChatChannelID = @ChatChannelID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@EventDateUTC", EventDateUTC_In), new MySqlParameter("@Uniquifier", Uniquifier_In), new MySqlParameter("@EventTypeID", EventTypeID_In), new MySqlParameter("@ChatChannelID", ChatChannelID_In));
				reader = cmd.ExecuteReader();
				// Both a null reader and an empty result count as not found. The return still
				// passes through the finally block, which closes reader, command and connection.
				if(reader == null || reader.Read() == false)
				{
					return false;
				}
				Clear();
				FillRow(reader);
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
			return true;
		}

		#endregion

		#region GetByPrimaryKey
		/// <summary>
		/// Returns a freshly loaded ChatChannelEventLogEntity, or null when no row has that
		/// composite key.
		/// </summary>
		public static ChatChannelEventLogEntity Get(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int ChatChannelID_In)
		{
			ChatChannelEventLogEntity returnInstance = new ChatChannelEventLogEntity();
			if(!returnInstance.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, ChatChannelID_In)) { returnInstance = null; }
			return returnInstance;
		}

		#endregion

		#region FillRow
		public void FillRow (IDataReader reader)
		{
			// The MySQL branch converts every column with Convert, so a provider value of another
			// numeric type still fits. For example, a long 7 for Uniquifier becomes short 7, while
			// anything above 32767 makes Convert.ToInt16 throw OverflowException. DBNull maps to
			// MinValue, 0 or null.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object val = null;
				val = reader["EventDateUTC"];
				if(val == DBNull.Value)
				{
					EventDateUTC = DateTime.MinValue;
				}
				else
				{
					EventDateUTC = (DateTime)val;
				}
				val = reader["Uniquifier"];
				if(val == DBNull.Value)
				{
					Uniquifier = 0;
				}
				else
				{
					Uniquifier = Convert.ToInt16(val);
				}
				val = reader["EventTypeID"];
				if(val == DBNull.Value)
				{
					EventTypeID = 0;
				}
				else
				{
					EventTypeID = Convert.ToInt32(val);
				}
				val = reader["ChatChannelID"];
				if(val == DBNull.Value)
				{
					ChatChannelID = 0;
				}
				else
				{
					ChatChannelID = Convert.ToInt32(val);
				}
				val = reader["UserID"];
				if(val == DBNull.Value)
				{
					UserID = null;
				}
				else
				{
					UserID = Convert.ToInt32(val);
				}
				val = reader["UserIDTakingAction"];
				if(val == DBNull.Value)
				{
					UserIDTakingAction = null;
				}
				else
				{
					UserIDTakingAction = Convert.ToInt32(val);
				}
				val = reader["InterfaceUsed"];
				if(val == DBNull.Value)
				{
					InterfaceUsed = 0;
				}
				else
				{
					InterfaceUsed = Convert.ToInt32(val);
				}
			}
			else
			{
				// The SQL Server branch unboxes directly, so each column must arrive as exactly
				// DateTime, short or int. A DBNull or a differently typed value in these four
				// columns or in InterfaceUsed throws InvalidCastException.
				EventDateUTC = (DateTime) reader["EventDateUTC"];
				Uniquifier = (short) reader["Uniquifier"];
				EventTypeID = (int) reader["EventTypeID"];
				ChatChannelID = (int) reader["ChatChannelID"];
				object val = null;
				val = reader["UserID"];
				if(val == DBNull.Value)
				{
					UserID = null;
				}
				else
				{
					// Unboxing a boxed int to int? works directly. DBNull was already turned into
					// null above.
					UserID = (int?) val;
				}
				val = reader["UserIDTakingAction"];
				if(val == DBNull.Value)
				{
					UserIDTakingAction = null;
				}
				else
				{
					UserIDTakingAction = (int?) val;
				}
				InterfaceUsed = (int) reader["InterfaceUsed"];
			}
			// Loaded values went through the setters and raised flags, so they are reset here. The
			// entity now counts as stored, and the next Save updates instead of inserting.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		#region GetListFromQuery

		public static List<ChatChannelEventLogEntity> GetListFromQuery (string query, params SqlParameter[] parameters)
		{
			List <ChatChannelEventLogEntity> returnList = null;
			using(new DataLayerImpersonate())
			{
				// Only MySQLDirect takes the MySQL path. Every other type, SqlServer included,
				// goes to the SQL Server path with no extra columns.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					returnList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
					returnList = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			return returnList;
		}
		public static List <ChatChannelEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List <ChatChannelEventLogEntity> returnList = new List <ChatChannelEventLogEntity>();
			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					ChatChannelEventLogEntity tmp = new ChatChannelEventLogEntity();
					tmp.FillRow(reader);
					// Each name in extras must be a column of the result. The value is copied as
					// returned by the reader, DBNull included, and stays reachable through
					// GetCustomField.
					foreach(string e in extras)
					{
						tmp.htExtras[e] = reader[e];
					}
					returnList.Add(tmp);
				}
			}
			return returnList;
		}


		public static List<ChatChannelEventLogEntity> GetListFromQuery_MySQLDirect (string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatChannelEventLogEntity> returnList = new List<ChatChannelEventLogEntity>();
			// The caller's query and SqlParameter array go through ConvertParametersToMySQLDirect,
			// and the query and parameters it returns are what actually run.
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
				while(reader.Read())
				{
					ChatChannelEventLogEntity tmp = new ChatChannelEventLogEntity();
					tmp.FillRow(reader);
					foreach(string e in extras)
					{
						tmp.htExtras[e] = reader[e];
					}
					returnList.Add(tmp);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
			return returnList;
		}



		#endregion
		#region GetByDynamicQuery

		/// <summary>
		/// Same as GetListFromQuery except that the named extras columns are copied into each
		/// entity's custom fields.
		/// </summary>
		public static List <ChatChannelEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List <ChatChannelEventLogEntity> returnList = null;
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);
				else
					returnList = GetListFromQuery_SQL(query, extras, parameters);
			}
			return returnList;
		}
		#endregion
		#region GetItemFromQuery
		public static ChatChannelEventLogEntity GetItemFromQuery (string query, params SqlParameter[] parameters)
		{
			// Starts as an empty list, so a type other than the two handled leaves Count at 0 and
			// the method returns null.
			List<ChatChannelEventLogEntity> items = new List<ChatChannelEventLogEntity>();
			using(new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
				case DataLayerGenerator_DatabaseType.SqlServer:
					items = GetListFromQuery_SQL(query, new string[0], parameters);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
					break;
				}
			}
			// Every matching row is read, but only the first one is returned. Which row that is
			// depends on the query's own ordering.
			if(items.Count == 0){return null;}
			return items[0];
		}
		#endregion
		#region GetAll
		public static List<ChatChannelEventLogEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<ChatChannelEventLogEntity> GetAll(string orderby)
		{
			string orderbyClause = "";
			if(!string.IsNullOrEmpty(orderby))
			{
				// The orderby text is appended to the statement exactly as given.
				orderbyClause = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}
		#endregion
		#region Pagers
		public static List<ChatChannelEventLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// A page index starting at zero turns into a skip count. For example, page 2 with a
			// page size of 10 skips 20 rows and takes 10.
			return GetListByRange((pageindex*pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
		}
		public static List<ChatChannelEventLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0; 
			// orderby is required because both the ranged query and the in-memory fallback need a
			// stable order to slice.
			if(string.IsNullOrEmpty(orderby)) { throw new ArgumentException("orderby is required"); }
			List<SqlParameter> sqlParameters = new List<SqlParameter>(parms);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }
			// An empty or null result from ConvertToRangedQuery makes the method fall back to
			// loading every matching row and slicing them here.
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if(!string.IsNullOrEmpty(query))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }
				// The total comes from a separate count over the same from and where, run with the
				// same parameters as the page query.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), sqlParameters.ToArray());
				return GetListFromQuery(query, sqlParameters.ToArray());
			}
			else
			{
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if(!string.IsNullOrEmpty(where)) {  sb.AppendFormat("where {0} ", where); }
				if(!string.IsNullOrEmpty(orderby)) { sb.AppendFormat("order by {0} ", orderby); }
				List<ChatChannelEventLogEntity> tmpList = new List<ChatChannelEventLogEntity>(GetListFromQuery(sb.ToString(), sqlParameters.ToArray()));
				// When skip reaches past the last row, an empty list comes back and totalItems
				// keeps the 0 set at the start.
				if(skip >= tmpList.Count) { return new List<ChatChannelEventLogEntity>(); }
				// For example, with 25 rows, skip 20 and take 10, rangeSize is min(10, 5) = 5.
				// Rows 20 to 24 are returned and totalItems is 25.
				int rangeSize = Math.Min(take, (tmpList.Count - skip));
				List<ChatChannelEventLogEntity> returnList = new List<ChatChannelEventLogEntity>();
				returnList.AddRange(tmpList.GetRange(skip, rangeSize));
				totalItems = tmpList.Count;
				return returnList;
			}
		}

		#endregion
		#region Custom

		public static List<ChatChannelEventLogEntity> GetByChatChannelID (int ChatChannelID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where ChatChannelID = @id",new SqlParameter("@id", ChatChannelID_In));
		}
		public static List<ChatChannelEventLogEntity> GetByChatChannelID (int ChatChannelID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where ChatChannelID = @id order by " + orderBy,new SqlParameter("@id", ChatChannelID_In));
		}
		public static List<ChatChannelEventLogEntity> GetByUserIDTakingAction (int? UserIDTakingAction_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id",new SqlParameter("@id", UserIDTakingAction_In));
		}
		public static List<ChatChannelEventLogEntity> GetByUserIDTakingAction (int? UserIDTakingAction_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id order by " + orderBy,new SqlParameter("@id", UserIDTakingAction_In));
		}
		public static List<ChatChannelEventLogEntity> GetByUserID (int? UserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id",new SqlParameter("@id", UserID_In));
		}
		public static List<ChatChannelEventLogEntity> GetByUserID (int? UserID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy,new SqlParameter("@id", UserID_In));
		}

		#endregion
	}
}
