/*
 * Maps one row of the SurveyOfferedUserContext table to an object and moves it to and from either
 * SQL Server or MySQL. Each call picks its path from DataLayerGenerator_Settings.type. Property
 * setters raise a per-column change flag, and Load, FillRow, Clear and Save reset those flags once
 * the object matches a row or is blank. IsNewRow decides whether Save inserts and reads back the
 * new key, or updates by key; FillRow and a successful insert set it false. The static query
 * helpers all turn rows into entities through FillRow, optionally copying extra columns into the
 * case-insensitive htExtras dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using CoreLab.MySql;
namespace BridaNix.Data
{
	/// <summary>
	/// Represents a Entity for table: SurveyOfferedUserContext. Stores info about a user context for some surveys
	/// </summary>
	[Serializable]
	public class SurveyOfferedUserContextEntityBase : EntityBase
	{
		#region Public Constants
		/// <summary>
		/// Same value that Clear assigns to SurveyOfferedUserContextID and that FillRow's MySQL
		/// branch uses when the id column is null.
		/// </summary>
		public const int DBNOKEY = 0;
		#endregion
		#region Private Fields
		/// <summary>
		/// The backing fields are hidden from the debugger's variable windows, so a debugger shows
		/// the properties below instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SurveyOfferedUserContextID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _VisitorID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _UserID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _EmailAddress;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _TicketID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _ChatID;
		#endregion

		#region Always Generated Properties
		/// <summary>
		/// Table Name in database. This can be used to double check the proper table is being used.
		/// </summary>
		public static string TableName
		{
			// Computed on every read, so a change to the database type setting or to
			// Constants.DBPrefix shows up in every statement built afterwards.
			get
			{
				// SQL Server gets a schema-qualified, bracket-quoted name, e.g. prefix p_ gives
				// [dbo].[p_SurveyOfferedUserContext]; other back ends get the bare prefixed name
				// p_SurveyOfferedUserContext, which the MySQL statements below use unquoted.
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "SurveyOfferedUserContext]";
				else
					return Constants.DBPrefix + "SurveyOfferedUserContext";
			}
  		}

		/// <summary>
		/// Set by the setter when the value differs and reset only by ClearChangedFlags; none of
		/// the save paths here read the flags, and the update writes every column regardless.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyOfferedUserContextID;
		public int SurveyOfferedUserContextID
		{
			[DebuggerStepThrough]
			get { return _SurveyOfferedUserContextID; }
			[DebuggerStepThrough]
			set 
			{
				// Once set, the flag stays true even if the original value is assigned back,
				// because only ClearChangedFlags sets it to false.
				if (value != _SurveyOfferedUserContextID)
				{
					changeFlag_SurveyOfferedUserContextID = true;
				}
				_SurveyOfferedUserContextID = value; 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_VisitorID;
		public string VisitorID
		{
			[DebuggerStepThrough]
			get { return _VisitorID; }
			[DebuggerStepThrough]
			set 
			{
				// The flag test only skips the comparison once a change is recorded; string !=
				// compares contents, so assigning an equal string does not mark a change.
				if (changeFlag_VisitorID == false && ((value != _VisitorID)))
				{
					changeFlag_VisitorID = true;
				}
				_VisitorID = value; 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;
		public Nullable<int> UserID
		{
			[DebuggerStepThrough]
			get { return _UserID; }
			[DebuggerStepThrough]
			set 
			{
				// Comparing both the default value and HasValue makes null versus 0 count as a
				// change: with _UserID null and value 0, both defaults are 0 but HasValue differs,
				// so the flag is set.
				if ((value.GetValueOrDefault() != _UserID.GetValueOrDefault()) || (value.HasValue!=_UserID.HasValue))
				{
					changeFlag_UserID = true;
				}
				_UserID = value; 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EmailAddress;
		public string EmailAddress
		{
			[DebuggerStepThrough]
			get { return _EmailAddress; }
			[DebuggerStepThrough]
			set 
			{
				if (changeFlag_EmailAddress == false && ((value != _EmailAddress)))
				{
					changeFlag_EmailAddress = true;
				}
				_EmailAddress = value; 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID;
		public Nullable<int> TicketID
		{
			[DebuggerStepThrough]
			get { return _TicketID; }
			[DebuggerStepThrough]
			set 
			{
				// Same null-versus-zero rule as UserID: null to 0 and 0 to null both raise the
				// flag.
				if ((value.GetValueOrDefault() != _TicketID.GetValueOrDefault()) || (value.HasValue!=_TicketID.HasValue))
				{
					changeFlag_TicketID = true;
				}
				_TicketID = value; 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatID;
		public Nullable<int> ChatID
		{
			[DebuggerStepThrough]
			get { return _ChatID; }
			[DebuggerStepThrough]
			set 
			{
				// Same null-versus-zero rule as UserID.
				if ((value.GetValueOrDefault() != _ChatID.GetValueOrDefault()) || (value.HasValue!=_ChatID.HasValue))
				{
					changeFlag_ChatID = true;
				}
				_ChatID = value; 
			}
		}
		#endregion


		#region Public Methods


		/// <summary>
		/// Returns the list of column names that this Entity represents from the database. This can be used for easily creating SELECT statements.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			// With tableNameToUse "s" this yields s.[SurveyOfferedUserContextID],s.[VisitorID] and
			// so on for all six columns; null or empty gives the bare bracketed names, which is
			// SQL Server quoting.
			return string.Format("{0}[SurveyOfferedUserContextID],{0}[VisitorID],{0}[UserID],{0}[EmailAddress],{0}[TicketID],{0}[ChatID]"
				, string.IsNullOrEmpty(tableNameToUse) ? "" : (tableNameToUse + "."));
		}

		/// <summary>
		/// Returns the value of the field by field name. This was created for custom extras that can be used in ListView controls for bindings.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object value;
			// TryGetValue leaves value null when the name is absent, so a missing field reads as
			// null instead of throwing; lookup ignores case because of the htExtras comparer.
			htExtras.TryGetValue(fieldName, out value);

			return value;
		}

		/// <summary>
		/// Adds a custom field to the entity
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Indexer assignment adds or overwrites, so a repeated name keeps the last value.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Clears out the data
		/// </summary>
		public void Clear()
		{
			// The setters below raise change flags, which the following ClearChangedFlags call
			// wipes, leaving a blank object that reports no changes.
			this.SurveyOfferedUserContextID = 0;
			this.VisitorID = null;
			this.UserID = null;
			this.EmailAddress = null;
			this.TicketID = null;
			this.ChatID = null;
			ClearChangedFlags();
			// Marks the object as unsaved so the next Save inserts a new row instead of updating
			// the old key.
			IsNewRow = true;
		}

		/// <summary>
		/// Resets the changed flags on all the properties
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_SurveyOfferedUserContextID = false;
			changeFlag_VisitorID = false;
			changeFlag_UserID = false;
			changeFlag_EmailAddress = false;
			changeFlag_TicketID = false;
			changeFlag_ChatID = false;
		}

		/// <summary>
		/// The data used in this query is passed in and if the parameters requested are found, they are filled into the cmd object specified.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing; otherwise parameters are added in array order.
			if (ps == null) return;
			foreach (MySqlParameter parm in ps)
			{
				cmd.Parameters.Add(parm);
			}
		}
		
		/// <summary>
		/// Deletes the row with the given id from the database
		/// </summary>
		protected static void Delete(int SurveyOfferedUserContextID_In)
		{
			// Runs through DataLayerShortcut with the id bound as a parameter; TableName supplies
			// the table name for whichever back end is configured.
			DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where SurveyOfferedUserContextID=@surveyofferedusercontextid"
				, new SqlParameter("@surveyofferedusercontextid" , SurveyOfferedUserContextID_In)
				);
		}

		/// <summary>
		/// Saves this instance to the database, inserting it when it is a new row and updating it otherwise.
		/// </summary>
		public virtual void Save()
		{
			// The impersonation scope lasts until the end of the using block, so both the database
			// work and ClearChangedFlags run inside it.
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}

				// Flags are cleared only after the insert or update returns; if either throws, the
				// flags stay set and IsNewRow keeps its old value.
				ClearChangedFlags();
			}
		}



		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// Insert and Scope_Identity run as one batch, so the key read back is the identity
				// made by this insert in this scope. Empty strings and missing nullable values are
				// sent as DBNull, so an empty VisitorID is stored as NULL and later loads back as
				// null.
				using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([VisitorID], [UserID], [EmailAddress], [TicketID], [ChatID]) values (@VisitorID, @UserID, @EmailAddress, @TicketID, @ChatID);  select Scope_Identity() as SurveyOfferedUserContextID;"
					, (string.IsNullOrEmpty(VisitorID) ? (new SqlParameter("@VisitorID" , DBNull.Value)) : (new SqlParameter("@VisitorID" , VisitorID)))
					, ((!this.UserID.HasValue) ? (new SqlParameter("@UserID" , DBNull.Value)) : (new SqlParameter("@UserID" , UserID)))
					, (string.IsNullOrEmpty(EmailAddress) ? (new SqlParameter("@EmailAddress" , DBNull.Value)) : (new SqlParameter("@EmailAddress" , EmailAddress)))
					, ((!this.TicketID.HasValue) ? (new SqlParameter("@TicketID" , DBNull.Value)) : (new SqlParameter("@TicketID" , TicketID)))
					, ((!this.ChatID.HasValue) ? (new SqlParameter("@ChatID" , DBNull.Value)) : (new SqlParameter("@ChatID" , ChatID)))
					))
				{
					reader.Read();
					// Scope_Identity returns a decimal, hence the trip through ToString and
					// int.Parse; e.g. 42 becomes the string 42 and then the int 42.
					SurveyOfferedUserContextID = int.Parse(reader["SurveyOfferedUserContextID"].ToString());
				}
					
					// From here on Save updates by SurveyOfferedUserContextID instead of inserting
					// again.
					IsNewRow = false;
			}
			else
			{
				
				// Writes every column whatever the change flags say, matched on the current
				// SurveyOfferedUserContextID; the affected-row count is not checked, so an id with
				// no row changes nothing and raises no error.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [VisitorID]=@VisitorID, [UserID]=@UserID, [EmailAddress]=@EmailAddress, [TicketID]=@TicketID, [ChatID]=@ChatID where [SurveyOfferedUserContextID] = @SurveyOfferedUserContextID"
					, (string.IsNullOrEmpty(VisitorID) ? (new SqlParameter("@VisitorID" , DBNull.Value)) : (new SqlParameter("@VisitorID" , VisitorID)))
					, ((!this.UserID.HasValue) ? (new SqlParameter("@UserID" , DBNull.Value)) : (new SqlParameter("@UserID" , UserID)))
					, (string.IsNullOrEmpty(EmailAddress) ? (new SqlParameter("@EmailAddress" , DBNull.Value)) : (new SqlParameter("@EmailAddress" , EmailAddress)))
					, ((!this.TicketID.HasValue) ? (new SqlParameter("@TicketID" , DBNull.Value)) : (new SqlParameter("@TicketID" , TicketID)))
					, ((!this.ChatID.HasValue) ? (new SqlParameter("@ChatID" , DBNull.Value)) : (new SqlParameter("@ChatID" , ChatID)))
					, new SqlParameter("@SurveyOfferedUserContextID" , SurveyOfferedUserContextID)
					);
			}
		}
		/// <summary>
		/// Opens a fresh connection for each call and closes it in the finally block, whether the
		/// statement succeeds or throws.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;

			try
			{
				if (IsNewRow)
				{
					// The shared ensureNoOtherSaves object serializes the insert and the read of
					// InsertId across all callers that take this lock; updates below run without
					// it.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (VisitorID, UserID, EmailAddress, TicketID, ChatID)"
						+ " values (@VisitorID, @UserID, @EmailAddress, @TicketID, @ChatID)", conn);
						cmd.CommandType = CommandType.Text;
					
						// Null or empty strings become DBNull, matching the SQL Server path.
						if (this.VisitorID == null || this.VisitorID.Length == 0)
							cmd.Parameters.Add("@VisitorID" , DBNull.Value);
						else
							cmd.Parameters.Add("@VisitorID" , this.VisitorID);
					
						if (!this.UserID.HasValue)
							cmd.Parameters.Add("@UserID" , DBNull.Value);
						else
							cmd.Parameters.Add("@UserID" , this.UserID);
					
						if (this.EmailAddress == null || this.EmailAddress.Length == 0)
							cmd.Parameters.Add("@EmailAddress" , DBNull.Value);
						else
							cmd.Parameters.Add("@EmailAddress" , this.EmailAddress);
					
						if (!this.TicketID.HasValue)
							cmd.Parameters.Add("@TicketID" , DBNull.Value);
						else
							cmd.Parameters.Add("@TicketID" , this.TicketID);
					
						if (!this.ChatID.HasValue)
							cmd.Parameters.Add("@ChatID" , DBNull.Value);
						else
							cmd.Parameters.Add("@ChatID" , this.ChatID);
					

						cmd.ExecuteNonQuery();
					
						// InsertId holds the key the database generated for the row just inserted;
						// Convert.ToInt32 turns it into the int key.
						this.SurveyOfferedUserContextID = Convert.ToInt32(cmd.InsertId);
					}

					// From here on Save updates by key instead of inserting again.
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set VisitorID=@VisitorID, UserID=@UserID, EmailAddress=@EmailAddress, TicketID=@TicketID, ChatID=@ChatID where SurveyOfferedUserContextID = @SurveyOfferedUserContextID", conn);
					cmd.CommandType = CommandType.Text;
					
					// The key is bound first here, but parameters are matched by name, and the
					// statement text fixes where each one is used.
					cmd.Parameters.Add("@SurveyOfferedUserContextID" , SurveyOfferedUserContextID);

					if (this.VisitorID == null || this.VisitorID.Length == 0)
						cmd.Parameters.Add("@VisitorID" , DBNull.Value);
					else
						cmd.Parameters.Add("@VisitorID" , this.VisitorID);
					
					if (!this.UserID.HasValue)
						cmd.Parameters.Add("@UserID" , DBNull.Value);
					else
						cmd.Parameters.Add("@UserID" , this.UserID);
					
					if (this.EmailAddress == null || this.EmailAddress.Length == 0)
						cmd.Parameters.Add("@EmailAddress" , DBNull.Value);
					else
						cmd.Parameters.Add("@EmailAddress" , this.EmailAddress);
					
					if (!this.TicketID.HasValue)
						cmd.Parameters.Add("@TicketID" , DBNull.Value);
					else
						cmd.Parameters.Add("@TicketID" , this.TicketID);
					
					if (!this.ChatID.HasValue)
						cmd.Parameters.Add("@ChatID" , DBNull.Value);
					else
						cmd.Parameters.Add("@ChatID" , this.ChatID);
					

					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
				// Close and Dispose run even if Open or ExecuteNonQuery threw, so no connection is
				// left open by this method.
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
		}

		
		/// <summary>
		/// Loads the specified SurveyOfferedUserContext row.
		/// </summary>
		private bool Load(int SurveyOfferedUserContextID_In)
		{
			// Stays false when the row is missing, and also when the configured type is neither
			// SqlServer nor MySQLDirect.
			bool returnVal = false;
			
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					returnVal = Load_SQL(SurveyOfferedUserContextID_In);
				}
				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					returnVal = Load_MySQLDirect(SurveyOfferedUserContextID_In);
				}
			}

			// Runs even when no row was found, so a failed load also clears any pending change
			// flags.
			ClearChangedFlags();
			return returnVal;
		}

		private bool Load_SQL(int SurveyOfferedUserContextID_In)
		{
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SurveyOfferedUserContextID] = @SurveyOfferedUserContextID"
		, new SqlParameter("@SurveyOfferedUserContextID", SurveyOfferedUserContextID_In)))
			{
				// Returning before Clear leaves the object's fields as they were when no row
				// matches.
				if (reader.Read() == false)
					return false;

				// Clear sets IsNewRow to true, but FillRow sets it back to false, so a loaded
				// object saves as an update.
				Clear();
				FillRow(reader);
			}

			return true;
		}

		private bool Load_MySQLDirect(int SurveyOfferedUserContextID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where SurveyOfferedUserContextID = @SurveyOfferedUserContextID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd
		, new MySqlParameter("@SurveyOfferedUserContextID", SurveyOfferedUserContextID_In));
				reader = cmd.ExecuteReader();
				// A null reader is treated like an empty result, so the method returns false.
				if (reader == null || reader.Read() == false)
					return false;

				Clear();
				FillRow(reader);
			}
			finally
			{
				// Disposal runs in reverse order of creation: reader, then command, then
				// connection.
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return true;
		}

		/// <summary>
		/// Gets the SurveyOfferedUserContextEntity for the given id.
		/// </summary>
		public static SurveyOfferedUserContextEntity Get(int SurveyOfferedUserContextID_In)
		{
			SurveyOfferedUserContextEntity entity = new SurveyOfferedUserContextEntity();
			// A missing row yields null rather than an empty entity.
			if (entity.Load(SurveyOfferedUserContextID_In) == false)
				entity = null;

			return entity;
		}

		/// <summary>
		/// Gets the SurveyOfferedUserContextEntity for the given id.
		/// </summary>
		public static SurveyOfferedUserContextEntity GetBySurveyOfferedUserContextID(int SurveyOfferedUserContextID_In)
		{
			// Unlike Get, this goes through GetItemFromQuery, so under MySQL the SqlParameter is
			// rewritten by ConvertParametersToMySQLDirect before it is used.
			return GetItemFromQuery("select * from " + TableName + " where SurveyOfferedUserContextID = @id", new SqlParameter("@id", SurveyOfferedUserContextID_In));
		}

		/// <summary>
		/// Fills a SurveyOfferedUserContextEntity from the given data reader.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object val;

			
			// If MySQLDirect, then convert and put into the proper integers if needed
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				// Convert.ToInt32 accepts whatever numeric type the provider returns, e.g. a long
				// 7 becomes the int 7; DBNull maps to 0 for the key and to null for every other
				// column.
				val = reader["SurveyOfferedUserContextID"];
				if (val == DBNull.Value)
					this.SurveyOfferedUserContextID = 0;
				else
					this.SurveyOfferedUserContextID = Convert.ToInt32(val);
				val = reader["VisitorID"];
				if (val == DBNull.Value)
					this.VisitorID = null;
				else
					this.VisitorID = val.ToString();
				val = reader["UserID"];
				if (val == DBNull.Value)
					this.UserID = null;
				else
					this.UserID = Convert.ToInt32(val);
				val = reader["EmailAddress"];
				if (val == DBNull.Value)
					this.EmailAddress = null;
				else
					this.EmailAddress = val.ToString();
				val = reader["TicketID"];
				if (val == DBNull.Value)
					this.TicketID = null;
				else
					this.TicketID = Convert.ToInt32(val);
				val = reader["ChatID"];
				if (val == DBNull.Value)
					this.ChatID = null;
				else
					this.ChatID = Convert.ToInt32(val);
			}
			else
			{
				
					// Direct casts need exact types: the key must be a non-null int, and (int?)
					// only unboxes an int, so a column of another numeric type throws
					// InvalidCastException.
					this.SurveyOfferedUserContextID = (int)reader["SurveyOfferedUserContextID"];
					val = reader["VisitorID"];
					if (val == DBNull.Value)
						this.VisitorID = null;
					else
						this.VisitorID = (string)val;
					val = reader["UserID"];
					if (val == DBNull.Value)
						this.UserID = null;
					else
						this.UserID = (int?)val;
					val = reader["EmailAddress"];
					if (val == DBNull.Value)
						this.EmailAddress = null;
					else
						this.EmailAddress = (string)val;
					val = reader["TicketID"];
					if (val == DBNull.Value)
						this.TicketID = null;
					else
						this.TicketID = (int?)val;
					val = reader["ChatID"];
					if (val == DBNull.Value)
						this.ChatID = null;
					else
						this.ChatID = (int?)val;
				
			}
				
			// The assignments above raised change flags, so they are cleared last; the entity now
			// counts as an existing row for Save.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Any type other than MySQLDirect falls through to the SQL Server reader.
		/// </summary>
		public static List<SurveyOfferedUserContextEntity> GetListFromQuery(string query , params SqlParameter[] parameters)
		{
			List<SurveyOfferedUserContextEntity> entityList;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					entityList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				}
				else
				{
					entityList = GetListFromQuery_SQL(query, new string[] { }, parameters);
				}
			}

			return entityList;
		}
		public static List<SurveyOfferedUserContextEntity> GetListFromQuery_SQL(string query, string[] extras , params SqlParameter[] parameters)
		{
			List<SurveyOfferedUserContextEntity> entityList = new List<SurveyOfferedUserContextEntity>();
			// The reader is disposed when the using block ends, including when FillRow throws
			// partway through.
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					SurveyOfferedUserContextEntity entity = new SurveyOfferedUserContextEntity();
					entity.FillRow(reader);
					// Each named extra column is copied into htExtras under its name, where
					// GetCustomField can read it; a name missing from the result set makes the
					// reader indexer throw.
					foreach(string extra in extras)
					{
						entity.htExtras[extra] = reader[extra];
					}

					entityList.Add(entity);
				}
			}

			return entityList;
		}
		public static List<SurveyOfferedUserContextEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyOfferedUserContextEntity> entityList = new List<SurveyOfferedUserContextEntity>();
			// The query and SqlParameters are rewritten for MySQL by
			// ConvertParametersToMySQLDirect before the command is built, and the rewritten
			// parameters are what get bound.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);
				reader = cmd.ExecuteReader();
				// Every row becomes a new entity, so the list holds one object per row in result
				// order.
				while (reader.Read())
				{
					SurveyOfferedUserContextEntity entity = new SurveyOfferedUserContextEntity();
					entity.FillRow(reader);
					foreach (string extra in extras)
					{
						entity.htExtras[extra] = reader[extra];
					}

					entityList.Add(entity);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return entityList;
		}

		public static List<SurveyOfferedUserContextEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyOfferedUserContextEntity> entityList;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						entityList = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					// default shares the SqlServer case, so an unrecognized type is read through
					// SQL Server here.
					default:
					case DataLayerGenerator_DatabaseType.SqlServer:
						entityList = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}

			return entityList;
		}

		public static SurveyOfferedUserContextEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SurveyOfferedUserContextEntity> entityList = new List<SurveyOfferedUserContextEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					// This switch has no default, so for any other type the list stays empty and
					// null is returned.
					case DataLayerGenerator_DatabaseType.SqlServer:
						entityList = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						entityList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}

			// The whole result is read and only the first row is kept, so a query matching many
			// rows still loads them all; which row is first depends on the query's ordering.
			if (entityList.Count == 0)
				return null;

			return entityList[0];
		}

		public static List<SurveyOfferedUserContextEntity> GetAll()
		{
			// A null orderby adds no order clause.
			return GetAll(null);
		}

		public static List<SurveyOfferedUserContextEntity> GetAll(string orderby)
		{
			string query = "";
			// orderby is appended as written, e.g. VisitorID desc gives select * from the table
			// followed by order by VisitorID desc.
			if (!string.IsNullOrEmpty(orderby))
				query = " order by " + orderby;
				
			return GetListFromQuery("select * from " + TableName + query);
		}

		public static Dictionary<int, SurveyOfferedUserContextEntity> GetDictionary()
		{
			Dictionary<int, SurveyOfferedUserContextEntity> myDictionary = new Dictionary<int, SurveyOfferedUserContextEntity>();
			// Loads the whole table, so the dictionary holds every row.
			List<SurveyOfferedUserContextEntity> entityList = GetAll();
			foreach (SurveyOfferedUserContextEntity entity in entityList)
			{
				// Indexer assignment means a duplicate id keeps the last row read.
				myDictionary[entity.SurveyOfferedUserContextID] = entity;
			}
			
			return myDictionary;
		}

		public static List<SurveyOfferedUserContextEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex counts from zero: page 2 with size 10 skips 20 rows.
			return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
		}
		public static List<SurveyOfferedUserContextEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Stays 0 unless the count query or the full fallback runs; an out-of-range skip in
			// the fallback returns with it still 0.
			totalItems = 0;
			// A fixed order is needed both for the ranged query and for the in-memory slice.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> LOParms = new List<SqlParameter>(parms);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			// An empty result from ConvertToRangedQuery selects the full-read fallback below.
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			// will it support ranged rows
			if (!string.IsNullOrEmpty(query))
			{
				sb.Length = 0;
				// The count uses the same from and where text and parameters but ignores select,
				// so totalItems is the unpaged match count.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);

				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), LOParms.ToArray());
				return GetListFromQuery(query, LOParms.ToArray());
			}
			else// do a full pull then page the results
			{
				// build a query that does not page the results
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);

				// now after we have the query, get the whole list
				List<SurveyOfferedUserContextEntity> rv = new List<SurveyOfferedUserContextEntity>(GetListFromQuery(sb.ToString(), LOParms.ToArray()));
				// need to make sure the skip item is in range
				int start = skip;
				// A skip at or past the end returns an empty list, e.g. skip 30 when 25 rows
				// match.
				if (start >= rv.Count)
					return new List<SurveyOfferedUserContextEntity>();

				// With 25 rows, skip 20 and take 10, range is min(10, 5) = 5, so rows 20 to 24 are
				// returned and totalItems is 25.
				int range = Math.Min(take, rv.Count - start);
				List<SurveyOfferedUserContextEntity> rvrange = new List<SurveyOfferedUserContextEntity>();
				rvrange.AddRange(rv.GetRange(start, range));
				totalItems = rv.Count;
				return rvrange;
			}
		}

		
		public static List<SurveyOfferedUserContextEntity> GetByChatID(Nullable<int> ChatID_In)
		{
			// Rows are matched by equality with the parameter and come back in no specified order.
			return GetListFromQuery("select * from " + TableName + " where ChatID = @id", new SqlParameter("@id", ChatID_In));
		}
		public static List<SurveyOfferedUserContextEntity> GetByChatID(Nullable<int> ChatID_In, string orderBy)
		{
			// orderBy is appended as written after the filter.
			return GetListFromQuery("select * from " + TableName + " where ChatID = @id order by " + orderBy, new SqlParameter("@id", ChatID_In));
		}
		
		public static List<SurveyOfferedUserContextEntity> GetByTicketID(Nullable<int> TicketID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));
		}
		public static List<SurveyOfferedUserContextEntity> GetByTicketID(Nullable<int> TicketID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));
		}
		
		public static List<SurveyOfferedUserContextEntity> GetByUserID(Nullable<int> UserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
		}
		public static List<SurveyOfferedUserContextEntity> GetByUserID(Nullable<int> UserID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
		}
		
		
		
		#endregion
		#region Protected Fields
		
		/// <summary>
		/// Starts true so a newly constructed entity inserts on its first Save; FillRow and a
		/// successful insert set it false, and Clear sets it true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Keys ignore case, so Name and NAME address the same custom field; filled by
		/// AddCustomField and by the extras argument of the list readers.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		#endregion
	}
}
