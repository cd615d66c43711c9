/*
 * Maps one row of the TicketComments table to an object and moves it between the database and
 * memory, for either SQL Server or MySQL as chosen by DataLayerGenerator_Settings.type. Every read
 * path (Load, Get, the list, paging and foreign-key queries) ends in FillRow, which copies a
 * reader row into the properties, marks the object as an existing row and clears the per-column
 * change flags. Save then uses IsNewRow to pick an insert, which stores the generated
 * TicketCommentID back, or an update keyed on that ID. Save, Load and the dispatching query
 * methods run inside a DataLayerImpersonate scope, and the MySQL paths open and close their own
 * connection on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data {
	/// <summary>
	/// Marked serializable, so the backing fields, change flags and htExtras travel with the
	/// object; values placed in htExtras must themselves be serializable for that to succeed.
	/// </summary>
	[System.Serializable]
	public class TicketCommentEntityBase : EntityBase 
	{
		/// <summary>
		/// Key value FillRow's MySQL branch assigns when TicketID or TicketCommentID comes back as
		/// NULL.
		/// </summary>
		public const int DBNOKEY = 0;
		
		/// <summary>
		/// True until the object is filled from a row or inserted; Save_SQL and Save_MySQLDirect
		/// read it to choose insert over update, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		/// <summary>
		/// Extra result columns keyed by name, ignoring case, so "Total" and "total" are one entry;
		/// filled by the list queries from their extras array and by AddCustomField.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected System.Collections.Generic.Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID;
		
		/// <summary>
		/// Each changeFlag_ field is reset only by ClearChangedFlags, so setting a value back to
		/// its original leaves the flag raised. Save does not consult these flags and writes every
		/// column.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketCommentID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketCommentID = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CommentTypeID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CommentTypeID = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;
		
		/// <summary>
		/// Defaults to DateTime.MinValue, the same value Clear and FillRow's MySQL branch use when
		/// there is no date.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateEnteredUTC = DateTime.MinValue;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateEnteredUTC = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _CommentText = String.Empty;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CommentText = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsIndexed = false;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsIndexed = false;
		
		/// <summary>
		/// Column names of the table, for building queries against it
		/// </summary>
		public static class _FieldNames
		{
			public const string TicketCommentID = "TicketCommentID";
		}

		/// <summary>
		/// SQL Server gets the schema-qualified, bracketed name, and other database types get the
		/// prefixed name bare; every query in this class builds on it, so the prefix applies to all
		/// of them.
		/// </summary>
		public static string TableName { 
			get { 
				if( DataLayerGenerator_Settings.IsSqlServer ) 
					return "[dbo].[" + Constants.DBPrefix + "TicketComments]"; 
				else
					return Constants.DBPrefix + "TicketComments"; 
			} 
		}
		/// <summary>
		/// Every property follows one pattern: the getter returns the backing field, and the setter
		/// raises that column's change flag when the new value differs before storing it.
		/// </summary>
		public int TicketID { 
			[DebuggerStepThrough]
			get { return _TicketID; }
			[DebuggerStepThrough]
			set { 
				if (value != _TicketID) { 
					changeFlag_TicketID = true; 
				}
				 _TicketID = value; 
			}
		}
		public int TicketCommentID { 
			[DebuggerStepThrough]
			get { return _TicketCommentID; }
			[DebuggerStepThrough]
			set { 
				if (value != _TicketCommentID) { 
					changeFlag_TicketCommentID = true; 
				}
				 _TicketCommentID = value; 
			}
		}
		public int CommentTypeID { 
			[DebuggerStepThrough]
			get { return _CommentTypeID; }
			[DebuggerStepThrough]
			set { 
				if (value != _CommentTypeID) { 
					changeFlag_CommentTypeID = true; 
				}
				 _CommentTypeID = value; 
			}
		}
		public int UserID { 
			[DebuggerStepThrough]
			get { return _UserID; }
			[DebuggerStepThrough]
			set { 
				if (value != _UserID) { 
					changeFlag_UserID = true; 
				}
				 _UserID = value; 
			}
		}
		public DateTime DateEnteredUTC { 
			[DebuggerStepThrough]
			get { return _DateEnteredUTC; }
			[DebuggerStepThrough]
			set { 
				if (value != _DateEnteredUTC) { 
					changeFlag_DateEnteredUTC = true; 
				}
				 _DateEnteredUTC = value; 
			}
		}
		public string CommentText { 
			[DebuggerStepThrough]
			get { return _CommentText; }
			[DebuggerStepThrough]
			set { 
				// The flag is checked first so the string comparison is skipped once it is already
				// raised; the outcome matches the other setters.
				if (!changeFlag_CommentText && value != _CommentText) { 
					changeFlag_CommentText = true; 
				}
				 _CommentText = value; 
			}
		}
		public bool IsIndexed { 
			[DebuggerStepThrough]
			get { return _IsIndexed; }
			[DebuggerStepThrough]
			set { 
				if (value != _IsIndexed) { 
					changeFlag_IsIndexed = true; 
				}
				 _IsIndexed = value; 
			}
		}
					
		#region GetColumnNames
		/// <summary>
		/// Builds the column list for a select, prefixing each bracketed name with the given table
		/// name and a dot. For example "tc" yields "tc.[TicketID],tc.[TicketCommentID],..." and so
		/// on, while null or empty yields the bare bracketed names.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[TicketID],{0}[TicketCommentID],{0}[CommentTypeID],{0}[UserID],{0}[DateEnteredUTC],{0}[CommentText],{0}[IsIndexed]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		#endregion
		#region GetCustomField, AddCustomField
		/// <summary>
		/// Returns null when the name was never added, since TryGetValue leaves outVal at its
		/// default; the lookup ignores case.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object outVal;
			htExtras.TryGetValue(fieldName, out outVal);
			return outVal;
		}
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing entry of the same name instead of throwing as Add
			// would.
			htExtras[fieldName] = fieldValue;
		}
		#endregion

		#region Clear, ClearChangedFlags and Fill
		/// <summary>
		/// Resets every property to its default through the setters, which raises change flags, so
		/// ClearChangedFlags must run afterwards. IsNewRow is set last, so the next Save inserts a
		/// fresh row. Custom fields in htExtras are kept.
		/// </summary>
		public void Clear()
		{
			TicketID = 0; 
			TicketCommentID = 0; 
			CommentTypeID = 0; 
			UserID = 0; 
			DateEnteredUTC = DateTime.MinValue; 
			CommentText = string.Empty; 
			IsIndexed = false; 
			ClearChangedFlags();
			IsNewRow = true;
		}
		public void ClearChangedFlags()
		{
			changeFlag_TicketID = false;
			changeFlag_TicketCommentID = false;
			changeFlag_CommentTypeID = false;
			changeFlag_UserID = false;
			changeFlag_DateEnteredUTC = false;
			changeFlag_CommentText = false;
			changeFlag_IsIndexed = false;
		}
		#endregion
		#region utility functions
		/// <summary>
		/// A null array adds nothing; otherwise each parameter is appended in order.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null) 
				return;
			foreach ( MySqlParameter p in ps ) 
				cmd.Parameters.Add(p); 
		}
		/// <summary>
		/// Removes the row by key through DataLayerShortcut, which takes a SqlParameter; no
		/// in-memory object is touched.
		/// </summary>
		protected static void Delete(int TicketCommentID_In)
		{
			DataLayerShortcut.ExecuteNonQuery( "delete from " + TableName + " where TicketCommentID=@ticketcommentid", new SqlParameter( "@ticketcommentid", TicketCommentID_In ) );
		}
		#endregion
		/// <summary>
		/// Save will either perform an insert or an update, depending on if this is a new or existing object. This allows the object to maintain saved state.
		/// </summary>
		#region Save
		public virtual void Save()
		{
			// Dispatches on the configured database type inside an impersonation scope. Change
			// flags are cleared only after the chosen save returns, so an exception leaves them
			// raised.
			using (new DataLayerImpersonate())
			{
				switch( DataLayerGenerator_Settings.type )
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
				ClearChangedFlags();
			}
		}
		protected void Save_SQL()
		{
			if (IsNewRow) 
			{
				// The insert leaves out TicketCommentID so the database assigns it; the trailing
				// select returns Scope_Identity, the identity value generated in the same scope,
				// as a one-row result.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,CommandType.Text, "insert into " + TableName + " ( " +
					"[TicketID], [CommentTypeID], [UserID], [DateEnteredUTC], [CommentText], [IsIndexed]" +
					") values (" +
					"@TicketID, @CommentTypeID, @UserID, @DateEnteredUTC, @CommentText, @IsIndexed" +
					");  select Scope_Identity() as TicketCommentID;",
					new SqlParameter( "@TicketID",TicketID ), new SqlParameter( "@CommentTypeID",CommentTypeID ), new SqlParameter( "@UserID",UserID ), new SqlParameter( "@DateEnteredUTC",DateEnteredUTC ), new SqlParameter( "@CommentText",CommentText ), new SqlParameter( "@IsIndexed",IsIndexed )
					)) 
				{
					// Scope_Identity comes back as a decimal, so it is converted through its
					// string form: for example 42 becomes "42" and then the int 42.
					reader.Read();
					TicketCommentID = int.Parse(reader["TicketCommentID"].ToString());
				}
				// Flipped only after the new key is stored, so a later Save updates this row
				// instead of inserting it again.
				IsNewRow = false;
			} 
			else 
			{
				// Writes every column, changed or not, and matches the row by TicketCommentID,
				// which is not itself updated.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,CommandType.Text,"update " + TableName + " set " +
					"[TicketID]=@TicketID, [CommentTypeID]=@CommentTypeID, [UserID]=@UserID, [DateEnteredUTC]=@DateEnteredUTC, [CommentText]=@CommentText, [IsIndexed]=@IsIndexed"
					+ " where " +
					"[TicketCommentID] = @TicketCommentID",
					new SqlParameter( "@TicketID",TicketID ), new SqlParameter( "@CommentTypeID",CommentTypeID ), new SqlParameter( "@UserID",UserID ), new SqlParameter( "@DateEnteredUTC",DateEnteredUTC ), new SqlParameter( "@CommentText",CommentText ), new SqlParameter( "@IsIndexed",IsIndexed ), new SqlParameter( "@TicketCommentID",TicketCommentID )
					);
			}
		}
		protected void Save_MySQLDirect()
		{
			// Declared outside the try block so the finally block can release whichever objects
			// were created before a failure.
			MySqlConnection connectionForThisSaveOnly = null;
			MySqlCommand cmd = null;

			try
			{ 
				if (IsNewRow) 
				{
					// The shared lock is held across the insert and the read of InsertId, so no
					// insert by other code locking the same object can run in between.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
						connectionForThisSaveOnly = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						connectionForThisSaveOnly.Open();
						cmd = new MySqlCommand("insert into " + TableName + 
							" ( " +
						"TicketID, CommentTypeID, UserID, DateEnteredUTC, CommentText, IsIndexed" +
							") values (" +
						"@TicketID, @CommentTypeID, @UserID, @DateEnteredUTC, @CommentText, @IsIndexed" +
							")", connectionForThisSaveOnly);

						cmd.CommandType = CommandType.Text;

						cmd.Parameters.Add("@TicketID",TicketID).Direction = ParameterDirection.Input;
						cmd.Parameters.Add("@CommentTypeID",CommentTypeID).Direction = ParameterDirection.Input;
						cmd.Parameters.Add("@UserID",UserID).Direction = ParameterDirection.Input;
						cmd.Parameters.Add("@DateEnteredUTC",DateEnteredUTC).Direction = ParameterDirection.Input;
						cmd.Parameters.Add("@CommentText",CommentText).Direction = ParameterDirection.Input;
						// The boolean is sent as 1 or 0.
						cmd.Parameters.Add("@IsIndexed",(IsIndexed ? 1 : 0)).Direction = ParameterDirection.Input;

						cmd.ExecuteNonQuery();
						TicketCommentID = Convert.ToInt32(cmd.InsertId);
					}
					// Set outside the lock and only when the insert succeeded; an exception skips
					// it and leaves the object marked new.
					IsNewRow = false;
				}
				else
				{
					// Updates run without the lock, on their own connection that the finally block
					// closes.
					connectionForThisSaveOnly = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					connectionForThisSaveOnly.Open();
					cmd = new MySqlCommand("update " + TableName + " set " +
						"TicketID=@TicketID, CommentTypeID=@CommentTypeID, UserID=@UserID, DateEnteredUTC=@DateEnteredUTC, CommentText=@CommentText, IsIndexed=@IsIndexed" 
						+ " where " +
						"TicketCommentID = @TicketCommentID", connectionForThisSaveOnly);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@TicketID",TicketID).Direction = ParameterDirection.Input;
					cmd.Parameters.Add("@TicketCommentID",TicketCommentID).Direction = ParameterDirection.Input;
					cmd.Parameters.Add("@CommentTypeID",CommentTypeID).Direction = ParameterDirection.Input;
					cmd.Parameters.Add("@UserID",UserID).Direction = ParameterDirection.Input;
					cmd.Parameters.Add("@DateEnteredUTC",DateEnteredUTC).Direction = ParameterDirection.Input;
					cmd.Parameters.Add("@CommentText",CommentText).Direction = ParameterDirection.Input;
					cmd.Parameters.Add("@IsIndexed",(IsIndexed ? 1 : 0)).Direction = ParameterDirection.Input;
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs on success or failure, releasing the command and then the connection.
				if( cmd != null )
					cmd.Dispose();
				if( connectionForThisSaveOnly != null )
				{
					connectionForThisSaveOnly.Close();
					connectionForThisSaveOnly.Dispose();
				}
			}
		}
		#endregion
		/// <summary>
		/// Load will populate the instance's properties with information from the database row matching the given TicketCommentID.
		/// </summary>
		#region Load

		private bool Load( int TicketCommentID_In)
		{
			// Stays false unless one of the two database types handled below finds the row.
			bool toReturn = false;
			using (new DataLayerImpersonate()) 
			{
				switch( DataLayerGenerator_Settings.type )
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
					{
						toReturn = Load_SQL(TicketCommentID_In);
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect:
					{
						toReturn = Load_MySQLDirect(TicketCommentID_In);
						break;
					}
				}
			}
			// On success FillRow has already cleared the flags. When no row is found, Clear is
			// never called, so the object keeps its previous values and only the flags are reset.
			ClearChangedFlags();
			return toReturn;
		}
		private bool Load_SQL(int TicketCommentID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where " +
				"[TicketCommentID] = @TicketCommentID",
				new SqlParameter( "@TicketCommentID", TicketCommentID_In ) ))
			{
				// Only the first row is used; with none, false is returned. Clear runs first to
				// reset IsNewRow and the defaults before FillRow overwrites every column.
				if (!reader.Read())
					return false;
				else
				{
					Clear();
					FillRow(reader);
				}
			}
			return true;
		}
		private bool Load_MySQLDirect(int TicketCommentID_In)
		{
			// Same per-call connection pattern as Save_MySQLDirect; returning from inside try
			// still runs the finally block, which closes reader, command and connection.
			MySqlConnection connectionForThisSaveOnly = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{ 
				connectionForThisSaveOnly = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connectionForThisSaveOnly.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where TicketCommentID = @TicketCommentID", connectionForThisSaveOnly);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams( cmd, new MySqlParameter( "@TicketCommentID", TicketCommentID_In ) );
				reader = cmd.ExecuteReader();
				// A null reader is treated like an empty result.
				if( reader == null || !reader.Read() )
					return false;
				else
				{
					Clear();
					FillRow(reader);
				}
				return true;
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
					reader.Dispose();
				}
				if( cmd != null )
					cmd.Dispose();
				if( connectionForThisSaveOnly != null )
				{
					connectionForThisSaveOnly.Close();
					connectionForThisSaveOnly.Dispose();
				}
			}
		}
		/// <summary>
		/// Initiates an internal Load that populates this instance of the TicketCommentEntity class.
		/// </summary>
		/// <remarks>
		/// If no instance could be found, the internal Load returns false, in which case this method returns a null object.
		/// </remarks>
		/// <returns>
		/// An instance of the <see cref="TicketCommentEntity"/> class.
		/// </returns>
		public static TicketCommentEntity Get(int TicketCommentID_In)
		{
			// A fresh entity is loaded in place and discarded when Load finds no row, so callers
			// get null rather than an empty object.
			TicketCommentEntity entity = new TicketCommentEntity();
			if (!entity.Load(TicketCommentID_In))
				entity = null;
			return entity;
		}
		#endregion
		/// <summary>
		/// Reaches the same row as Get, but through GetItemFromQuery and FillRow rather than Load;
		/// both return null when the key does not exist.
		/// </summary>
		public static TicketCommentEntity GetByTicketCommentID(int TicketCommentID_In)
		{
			return GetItemFromQuery( "select * from " + TableName + " where TicketCommentID = @id", new SqlParameter( "@id", TicketCommentID_In ));
		}
		#region FillRow
		public void FillRow(IDataReader reader)
		{
			// The MySQL branch checks each column for DBNull and substitutes the class defaults:
			// DBNOKEY for the two keys, 0 for the other ids, DateTime.MinValue, an empty string
			// and false. Convert.ToInt32 and Convert.ToBoolean accept other numeric column types,
			// such as a 1 or 0 stored for IsIndexed.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object outVal = reader["TicketID"];
				if (outVal == DBNull.Value) TicketID = DBNOKEY;
				else TicketID = Convert.ToInt32(outVal);
				outVal = reader["TicketCommentID"];
				if (outVal == DBNull.Value) TicketCommentID = DBNOKEY;
				else TicketCommentID = Convert.ToInt32(outVal);
				outVal = reader["CommentTypeID"];
				if (outVal == DBNull.Value) CommentTypeID = 0;
				else CommentTypeID = Convert.ToInt32(outVal);
				outVal = reader["UserID"];
				if (outVal == DBNull.Value) UserID = 0;
				else UserID = Convert.ToInt32(outVal);
				outVal = reader["DateEnteredUTC"];
				if (outVal == DBNull.Value) DateEnteredUTC = DateTime.MinValue;
				else DateEnteredUTC = (DateTime)outVal;
				outVal = reader["CommentText"];
				if (outVal == DBNull.Value) CommentText = string.Empty;
				else CommentText = outVal.ToString();
				outVal = reader["IsIndexed"];
				if (outVal == DBNull.Value) IsIndexed = false;
				else IsIndexed = Convert.ToBoolean(outVal);
			}
			else
			{
				// The SQL Server branch expects every column to be non-NULL: the direct casts, and
				// Convert.ToBoolean, throw InvalidCastException on DBNull.
				TicketID = (int)reader["TicketID"]; 
				TicketCommentID = (int)reader["TicketCommentID"]; 
				CommentTypeID = (int)reader["CommentTypeID"]; 
				UserID = (int)reader["UserID"]; 
				DateEnteredUTC = (DateTime)reader["DateEnteredUTC"]; 
				CommentText = (string)reader["CommentText"]; 
				IsIndexed = Convert.ToBoolean(reader["IsIndexed"]); 
			}
			// The setters above raised change flags, so clearing them here makes a freshly read
			// row look unchanged. Setting IsNewRow to false sends the next Save to the update
			// path.
			IsNewRow = false; 
			ClearChangedFlags();
		}
		#endregion
		#region GetListFromQuery

		public static List<TicketCommentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketCommentEntity> results;
			using (new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect is treated as SQL Server here, and no custom
				// fields are collected.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					results = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
					results = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			return results;
		}
		/// <summary>
		/// Builds one entity per row, in reader order. Each name in extras must be a column of the
		/// result; its value is copied into htExtras, so a query can return computed columns
		/// alongside the table's own. This method does not open an impersonation scope itself.
		/// </summary>
		public static List<TicketCommentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketCommentEntity> results = new List<TicketCommentEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters ))
			{
				while (reader.Read())
				{
					TicketCommentEntity all = new TicketCommentEntity();
					all.FillRow(reader);
					foreach (string e in extras)
						all.htExtras[e] = reader[e];
					results.Add(all);
				}
			}
			return results;
		}
		/// <summary>
		/// Same row loop as GetListFromQuery_SQL, but on a MySQL connection opened for this call
		/// only and released in finally, even if reading a row throws.
		/// </summary>
		public static List<TicketCommentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketCommentEntity> results = new List<TicketCommentEntity>();
			// The SQL Server-style query and its SqlParameters are translated into a MySQL query
			// and MySqlParameters before execution.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect( query, parameters );
			MySqlConnection connectionForThisSaveOnly = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				connectionForThisSaveOnly = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connectionForThisSaveOnly.Open();
				cmd = new MySqlCommand(converted.query, connectionForThisSaveOnly);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams( cmd, converted.parameters );
				reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					TicketCommentEntity all = new TicketCommentEntity();
					all.FillRow(reader);
					foreach (string e in extras)
						all.htExtras[e] = reader[e];
					results.Add(all);
				}
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
					reader.Dispose();
				}
				if( cmd != null )
					cmd.Dispose();
				if( connectionForThisSaveOnly != null )
				{
					connectionForThisSaveOnly.Close();
					connectionForThisSaveOnly.Dispose();
				}
			}
			return results;
		}
		/// <summary>
		/// Like GetListFromQuery but passes the extras through, so each entity can later return
		/// those columns from GetCustomField.
		/// </summary>
		public static List<TicketCommentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketCommentEntity> results;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						results = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						results = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return results;
		}
		/// <summary>
		/// Runs a filter-type (select, but not insert) SQL statement against this table and returns the first matching item.
		/// </summary>
		/// <param name="query">Query statement, typically a SELECT.</param>
		/// <param name="parameters">Optional SqlParameter array of parameters to pass to query.</param>
		/// <returns>
		/// The first TicketCommentEntity returned by the query, or null if there is none.
		/// </returns>
		public static TicketCommentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts as an empty list, so a database type matching neither case yields null rather
			// than an exception.
			List<TicketCommentEntity> results = new List<TicketCommentEntity>();
			using (new DataLayerImpersonate())
			{
				switch( DataLayerGenerator_Settings.type )
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
					{
						results = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					}
					case DataLayerGenerator_DatabaseType.MySQLDirect:
					{
						results = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
					}
				}
			}
			// Every matching row is materialized before the first is taken, so a query matching
			// many rows still reads all of them.
			if (results.Count == 0)
				return null;
			return results[0];
		}
		#endregion
		#region GetAll
		/// <summary>
		/// Casting null picks the string overload, which then adds no order clause.
		/// </summary>
		public static List<TicketCommentEntity> GetAll()
		{
			return GetAll((string)null);
		}
		/// <summary>
		/// A null or empty orderby means no order clause; otherwise the text is appended unchanged
		/// after "order by".
		/// </summary>
		public static List<TicketCommentEntity> GetAll(string orderby)
		{
			string orderbyString = "";
			if (!String.IsNullOrEmpty(orderby))
				orderbyString = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + orderbyString );
		}
		#endregion
		#region GetDictionary
		/// <summary>
		/// Gets a Dictionary&lt;int, TicketCommentEntity&gt; of class instances matching TicketCommentID. 
		/// </summary>
		/// <remarks>
		/// Does a GetAll() internally.
		/// </remarks>
		/// <returns>
		/// A fully-populated Dictionary&lt;int, TicketCommentEntity&gt; of class instances.
		/// </returns>
		public static Dictionary<int, TicketCommentEntity> GetDictionary()
		{
			// Rows are keyed by TicketCommentID; if two rows shared an ID, the later one in the
			// list would replace the earlier.
			Dictionary<int, TicketCommentEntity> toReturn = new Dictionary<int, TicketCommentEntity>();
			List<TicketCommentEntity> fullList = GetAll();
			foreach (TicketCommentEntity single in fullList)
				toReturn[single.TicketCommentID] = single;
			return toReturn;
		}
		
		#endregion
		#region GetList By Index
		public static List<TicketCommentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Pages are zero-based: pageindex 2 with pagesize 10 gives skip 20, which means rows
			// 21 to 30.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		public static List<TicketCommentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Set up front so it stays 0 when the in-memory fallback finds skip beyond the end.
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");
			List<SqlParameter> parameters = new List<SqlParameter>(parms);
			
			StringBuilder sSQL = new StringBuilder();
			sSQL.AppendFormat("select {1} from {0} ", from, select );
			if (!string.IsNullOrEmpty(where))
				sSQL.AppendFormat("where {0} ", where);

			// When DataLayerShortcut can express the range in SQL, a separate count query with the
			// same where clause fills totalItems and only the requested rows are fetched. An empty
			// result sends control to the in-memory fallback below.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sSQL.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				sSQL.Length = 0;
				sSQL.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sSQL.AppendFormat("where {0} ", where);
				totalItems = DataLayerShortcut.ExecuteScalar(sSQL.ToString(), parameters.ToArray());
				// The same parameter array feeds both the count and the ranged query, so the
				// parameter names used in where must suit both statements.
				return GetListFromQuery(rangedQuery, parameters.ToArray());
			}
			sSQL.Length = 0;
			sSQL.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sSQL.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sSQL.AppendFormat("order by {0} ", orderby);
			// Fallback: every matching row is loaded in order and the page is cut out in memory.
			// For example, with 25 rows, skip 20 and take 10, readCount is min(10, 5) = 5 and
			// totalItems is 25; with skip 30 an empty list returns and totalItems stays 0.
			List<TicketCommentEntity> ret = new List<TicketCommentEntity>(GetListFromQuery(sSQL.ToString(), parameters.ToArray()));
			int LowerBound = skip;
			if (LowerBound >= ret.Count)
				return new List<TicketCommentEntity>();
			int readCount = Math.Min(take, ret.Count - LowerBound);
			List<TicketCommentEntity> lstPage = new List<TicketCommentEntity>();
			lstPage.AddRange(ret.GetRange(LowerBound, readCount));
			totalItems = ret.Count;
			return lstPage;
		}
		#endregion
		#region GetList By Foreign Keys
		#region CommentTypeID
		/// <summary>
		/// Each foreign-key lookup binds the id as a parameter and returns an empty list when
		/// nothing matches; the orderBy overloads append their text unchanged after "order by".
		/// </summary>
		public static List<TicketCommentEntity> GetByCommentTypeID(int CommentTypeID_In) 
		{
			return GetListFromQuery( "select * from " + TableName + " where CommentTypeID = @id", new SqlParameter( "@id", CommentTypeID_In) );
		}
		public static List<TicketCommentEntity> GetByCommentTypeID( int CommentTypeID_In, string orderBy ) 
		{
			return GetListFromQuery( "select * from " + TableName + " where CommentTypeID = @id order by " + orderBy, new SqlParameter( "@id", CommentTypeID_In) );
		}
		#endregion
		#region TicketID
		/// <summary>
		/// Returns the comments whose TicketID matches, in whatever order the database yields
		/// without an orderBy.
		/// </summary>
		public static List<TicketCommentEntity> GetByTicketID(int TicketID_In) 
		{
			return GetListFromQuery( "select * from " + TableName + " where TicketID = @id", new SqlParameter( "@id", TicketID_In) );
		}
		public static List<TicketCommentEntity> GetByTicketID( int TicketID_In, string orderBy ) 
		{
			return GetListFromQuery( "select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter( "@id", TicketID_In) );
		}
		#endregion
		#region UserID
		/// <summary>
		/// Returns the comments whose UserID matches, through the same GetListFromQuery dispatch as
		/// the other lookups.
		/// </summary>
		public static List<TicketCommentEntity> GetByUserID(int UserID_In) 
		{
			return GetListFromQuery( "select * from " + TableName + " where UserID = @id", new SqlParameter( "@id", UserID_In) );
		}
		public static List<TicketCommentEntity> GetByUserID( int UserID_In, string orderBy ) 
		{
			return GetListFromQuery( "select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter( "@id", UserID_In) );
		}
		#endregion
		#endregion
	}
}
