/*
 * Maps one row of the SurveysOffered table to an object and moves it to and from SQL Server or
 * MySQL, with the back end chosen from DataLayerGenerator_Settings on each call. Each property
 * setter raises a per-column change flag, and IsNewRow decides whether Save inserts or updates.
 * Save, Load and FillRow clear the flags afterwards, and an insert or a fill turns IsNewRow off.
 * Static query helpers take SQL written with SqlParameter objects, send it to the SQL Server
 * reader or through a MySQL conversion step, and build entities row by row with FillRow. Paging
 * either asks a shared helper for a ranged query plus a count, or loads the ordered rows and
 * slices them in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web;
using System.Text;

namespace BridaNix.Data
{
	/// <summary>
	/// Holds the column values, their change flags, an insert-or-update marker and a bag of extra
	/// named values read with the row. The static members create and fill SurveyOfferedEntity
	/// objects.
	/// </summary>
	[Serializable()]
	public class SurveyOfferedEntityBase : EntityBase
	{
		/// <summary>
		/// True until the row is known to exist in the database: the save paths insert while it is
		/// true and update once it is false. Inserts and FillRow set it to false, and Clear sets it
		/// back to true.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Boolean IsNewRow = true;
		/// <summary>
		/// Extra values keyed by name without regard to case, so "Total" and "total" hit the same
		/// entry. The list queries fill it when extras are named, and AddCustomField fills it
		/// directly.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase );

		#region Constants
		/// <summary>
		/// Zero is also the value Clear gives SurveyOfferedID before the row has an identity.
		/// </summary>
		public const int DBNOKEY = 0;
		#endregion

		#region Data Properties
		/// <summary>
		/// Identity of the row. Inserts never send it and read it back from the database
		/// afterwards, and updates use it only in the where clause.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SurveyOfferedID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyOfferedID;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SurveyDefinitionID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyDefinitionID;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SurveyOfferedUserContextID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyOfferedUserContextID;
		
		/// <summary>
		/// Guid.Empty marks an unset value. The MySQL path stores the Guid as text and reads NULL
		/// or an empty string back as Guid.Empty.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Guid _SurveyGuid = Guid.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyGuid;
		
		/// <summary>
		/// DateTime.MinValue stands for no value, because this property is not nullable. Clear
		/// gives it, and so does a DBNull read on the MySQL path.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _OfferedAt = DateTime.MinValue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfferedAt;
		
		/// <summary>
		/// A null here is written as DBNull, so the column is saved as SQL NULL. The same holds for
		/// AnsweredAt and Rating.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime? _ViewedAt;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ViewedAt;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime? _AnsweredAt;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_AnsweredAt;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double? _Rating;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Rating;
		#endregion
		#region Table Name
		/// <summary>
		/// Full name of the table this entity is for
		/// </summary>
		public static string TableName
		{
			get 
			{
				// On SQL Server the name is bracketed and given the dbo schema. Other back ends
				// get the bare prefixed name, which the MySQL statements use as is.
				if(DataLayerGenerator_Settings.IsSqlServer == true) return "[dbo].[" + Constants.DBPrefix + "SurveysOffered]";
				else return Constants.DBPrefix + "SurveysOffered";
			}
		}
		#endregion

		#region Property Accessors
		/// <summary>
		/// Each setter raises its change flag only when the new value differs, so assigning the
		/// same value keeps a clean flag clean. The flag is never lowered here, only by
		/// ClearChangedFlags.
		/// </summary>
		public int SurveyOfferedID { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SurveyOfferedID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _SurveyOfferedID) changeFlag_SurveyOfferedID = true; _SurveyOfferedID = value; } 
		}

		public int SurveyDefinitionID { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SurveyDefinitionID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _SurveyDefinitionID) changeFlag_SurveyDefinitionID = true; _SurveyDefinitionID = value; } 
		}

		public int SurveyOfferedUserContextID { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SurveyOfferedUserContextID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _SurveyOfferedUserContextID) changeFlag_SurveyOfferedUserContextID = true; _SurveyOfferedUserContextID = value; } 
		}

		public Guid SurveyGuid { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SurveyGuid; }
			// The extra check on the flag gives the same result as the other setters: once raised,
			// the flag stays raised until it is cleared.
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (!changeFlag_SurveyGuid && value != _SurveyGuid) changeFlag_SurveyGuid = true; _SurveyGuid = value; } 
		}

		public DateTime OfferedAt { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _OfferedAt; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _OfferedAt) changeFlag_OfferedAt = true; _OfferedAt = value; } 
		}

		/// <summary>
		/// In the nullable comparison, null against null counts as equal and null against a date
		/// counts as different, so setting null on a null value leaves the flag alone.
		/// </summary>
		public DateTime? ViewedAt { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _ViewedAt; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _ViewedAt) changeFlag_ViewedAt = true; _ViewedAt = value; } 
		}

		public DateTime? AnsweredAt { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _AnsweredAt; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _AnsweredAt) changeFlag_AnsweredAt = true; _AnsweredAt = value; } 
		}

		public double? Rating { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Rating; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (value != _Rating) changeFlag_Rating = true; _Rating = value; } 
		}
		#endregion

		/// <summary>
		/// Builds a column list for a select. With tableNameToUse "s", each column comes out as
		/// s.[SurveyOfferedID] and so on, while null or empty gives bare bracketed names.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[SurveyOfferedID],{0}[SurveyDefinitionID],{0}[SurveyOfferedUserContextID],{0}[SurveyGuid],{0}[OfferedAt],{0}[ViewedAt],{0}[AnsweredAt],{0}[Rating]", (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}

		/// <summary>
		/// Returns null both for a missing name and for a stored null, because TryGetValue leaves
		/// the out value at its default when the key is absent.
		/// </summary>
		public object GetCustomField(string fieldName) {
			object fieldValue = null;
			htExtras.TryGetValue(fieldName, out fieldValue);
			return fieldValue;
		}

		/// <summary>
		/// Adds or overwrites the value. A name that differs only in case replaces the earlier
		/// value.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue) {
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Clear all member information in this entity
		/// </summary>
		public void Clear()
		{
			// These setters raise change flags for every value that differs from its reset value,
			// which is why the flags are cleared only after all the assignments.
			SurveyOfferedID = 0;
			SurveyDefinitionID = 0;
			SurveyOfferedUserContextID = 0;
			SurveyGuid = Guid.Empty;
			OfferedAt = DateTime.MinValue;
			ViewedAt = null;
			AnsweredAt = null;
			Rating = null;
			ClearChangedFlags();
			// Marks the entity as unsaved, so the next Save inserts a new row even if this object
			// was loaded from one.
			IsNewRow = true;
		}
		/// <summary>
		/// Lowers every change flag. The save paths shown write all columns whatever these flags
		/// say.
		/// </summary>
		public void ClearChangedFlags() {
			changeFlag_SurveyOfferedID = false;
			changeFlag_SurveyDefinitionID = false;
			changeFlag_SurveyOfferedUserContextID = false;
			changeFlag_SurveyGuid = false;
			changeFlag_OfferedAt = false;
			changeFlag_ViewedAt = false;
			changeFlag_AnsweredAt = false;
			changeFlag_Rating = false;
		}
		#region Data_Access_Functions
		/// <summary>
		/// Adds each parameter to the command in array order. A null array adds nothing.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps) {
			if(ps == null) return;
			foreach(MySqlParameter p in ps) {
				cmd.Parameters.Add(p);
			}
		}
		/// <summary>
		/// Deletes the specified seg from db
		/// </summary>
		/// <param name="SurveyOfferedID_In"></param>
		protected static void Delete(
			int SurveyOfferedID_In)
		{
			// Removes the rows whose SurveyOfferedID matches. An id that is not found affects no
			// rows and raises no error.
			string deleteCommand = "delete from " + TableName + " where SurveyOfferedID=@surveyofferedid";
			DataLayerShortcut.ExecuteNonQuery(deleteCommand, new SqlParameter("@surveyofferedid", SurveyOfferedID_In));
		}

		/// <summary>
		/// Saves the existing entity to the database. Either does an update or insert
		/// </summary>
		public virtual void Save()
		{
			// The database work runs inside a DataLayerImpersonate scope, which is disposed when
			// the block ends, even if the save throws.
			using(new DataLayerImpersonate()) {
				// If the configured type is neither SqlServer nor MySQLDirect, nothing is written,
				// but the flags below are still cleared.
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) Save_SQL();
				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) Save_MySQLDirect();
				// Runs only when the save returned normally. An exception leaves the flags as they
				// were.
				ClearChangedFlags();
			}
		}
		protected void Save_SQL()
		{
			if(IsNewRow == true) {
				// The insert and select Scope_Identity() go in one batch, so the identity read
				// back is the one this statement created in the same scope. The identity column is
				// left out of the column list.
				string command = @"insert into " + TableName + @" ([SurveyDefinitionID], [SurveyOfferedUserContextID], [SurveyGuid], [OfferedAt], [ViewedAt], [AnsweredAt], [Rating]) values (@SurveyDefinitionID, @SurveyOfferedUserContextID, @SurveyGuid, @OfferedAt, @ViewedAt, @AnsweredAt, @Rating);  select Scope_Identity() as SurveyOfferedID;";
				// Each nullable value is mapped to DBNull.Value when it is null, so the parameter
				// is sent as SQL NULL.
				using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, command,
						new SqlParameter("@SurveyDefinitionID", SurveyDefinitionID), new SqlParameter("@SurveyOfferedUserContextID", SurveyOfferedUserContextID), new SqlParameter("@SurveyGuid", SurveyGuid), new SqlParameter("@OfferedAt", OfferedAt), (ViewedAt == null ? 
						new SqlParameter("@ViewedAt", DBNull.Value) : 
						new SqlParameter("@ViewedAt", ViewedAt)), (AnsweredAt == null ? 
						new SqlParameter("@AnsweredAt", DBNull.Value) : 
						new SqlParameter("@AnsweredAt", AnsweredAt)), (Rating == null ? 
						new SqlParameter("@Rating", DBNull.Value) : 
						new SqlParameter("@Rating", Rating))					)) {
					// The batch yields one row holding the new identity. Its value is parsed
					// through its string form, so 42 becomes the int 42. The setter raises the
					// ID's change flag, which Save then clears.
					reader.Read();
					SurveyOfferedID = Int32.Parse(reader["SurveyOfferedID"].ToString());
				}
				// From here on this object maps to the inserted row, so a second Save updates it.
				IsNewRow = false;
			}
			else {
				// Writes every column, changed or not, and uses SurveyOfferedID only to select the
				// row. If no row has that id, nothing changes and no error is raised.
				string command = @"update " + TableName + " set [SurveyDefinitionID]=@SurveyDefinitionID, [SurveyOfferedUserContextID]=@SurveyOfferedUserContextID, [SurveyGuid]=@SurveyGuid, [OfferedAt]=@OfferedAt, [ViewedAt]=@ViewedAt, [AnsweredAt]=@AnsweredAt, [Rating]=@Rating where [SurveyOfferedID] = @SurveyOfferedID";
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, command,
						new SqlParameter("@SurveyDefinitionID", SurveyDefinitionID), new SqlParameter("@SurveyOfferedUserContextID", SurveyOfferedUserContextID), new SqlParameter("@SurveyGuid", SurveyGuid), new SqlParameter("@OfferedAt", OfferedAt), (ViewedAt == null ? 
						new SqlParameter("@ViewedAt", DBNull.Value) : 
						new SqlParameter("@ViewedAt", ViewedAt)), (AnsweredAt == null ? 
						new SqlParameter("@AnsweredAt", DBNull.Value) : 
						new SqlParameter("@AnsweredAt", AnsweredAt)), (Rating == null ? 
						new SqlParameter("@Rating", DBNull.Value) : 
						new SqlParameter("@Rating", Rating)), 
						new SqlParameter("@SurveyOfferedID", SurveyOfferedID));
			}
		}
		/// <summary>
		/// MySQL counterpart of Save_SQL, using the CoreLab provider. It opens a connection on each
		/// call and closes it in the finally block.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try {
				if(IsNewRow == true) {
					// The insert and the read of InsertId both run while holding the shared
					// ensureNoOtherSaves lock, so saves on other threads that take the same lock
					// cannot run between them.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						string command = @"insert into " + TableName + @" (SurveyDefinitionID, SurveyOfferedUserContextID, SurveyGuid, OfferedAt, ViewedAt, AnsweredAt, Rating) values (@SurveyDefinitionID, @SurveyOfferedUserContextID, @SurveyGuid, @OfferedAt, @ViewedAt, @AnsweredAt, @Rating)";
						cmd = new MySqlCommand(command, conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@SurveyDefinitionID", SurveyDefinitionID);
						cmd.Parameters.Add("@SurveyOfferedUserContextID", SurveyOfferedUserContextID);
						// The Guid is sent as its string form, which FillRow parses back with new
						// Guid on this back end.
						cmd.Parameters.Add("@SurveyGuid", SurveyGuid.ToString());
						cmd.Parameters.Add("@OfferedAt", OfferedAt);
						if(ViewedAt == null) cmd.Parameters.Add("@ViewedAt", DBNull.Value);
						else cmd.Parameters.Add("@ViewedAt", ViewedAt);
						if(AnsweredAt == null) cmd.Parameters.Add("@AnsweredAt", DBNull.Value);
						else cmd.Parameters.Add("@AnsweredAt", AnsweredAt);
						if(Rating == null) cmd.Parameters.Add("@Rating", DBNull.Value);
						else cmd.Parameters.Add("@Rating", Rating);
						cmd.ExecuteNonQuery();
						// InsertId holds the id generated by the insert just run on this
						// connection. Convert.ToInt32 narrows it to the entity's int key.
						SurveyOfferedID = Convert.ToInt32(cmd.InsertId);
					}
					IsNewRow = false;
				}
				else {
                    // Updates open their own connection without taking the lock, because no
                    // generated id is read back.
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					string command = @"update " + TableName + @" set SurveyDefinitionID=@SurveyDefinitionID, SurveyOfferedUserContextID=@SurveyOfferedUserContextID, SurveyGuid=@SurveyGuid, OfferedAt=@OfferedAt, ViewedAt=@ViewedAt, AnsweredAt=@AnsweredAt, Rating=@Rating where SurveyOfferedID = @SurveyOfferedID";
					cmd = new MySqlCommand(command, conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@SurveyOfferedID", SurveyOfferedID);
					cmd.Parameters.Add("@SurveyDefinitionID", SurveyDefinitionID);
					cmd.Parameters.Add("@SurveyOfferedUserContextID", SurveyOfferedUserContextID);
					cmd.Parameters.Add("@SurveyGuid", SurveyGuid.ToString());
					cmd.Parameters.Add("@OfferedAt", OfferedAt);
					if(ViewedAt == null) cmd.Parameters.Add("@ViewedAt", DBNull.Value);
					else cmd.Parameters.Add("@ViewedAt", ViewedAt);
					if(AnsweredAt == null) cmd.Parameters.Add("@AnsweredAt", DBNull.Value);
					else cmd.Parameters.Add("@AnsweredAt", AnsweredAt);
					if(Rating == null) cmd.Parameters.Add("@Rating", DBNull.Value);
					else cmd.Parameters.Add("@Rating", Rating);
					cmd.ExecuteNonQuery();
				}
			}
			finally {
				// Runs whether the command succeeded or threw, so the connection is closed on
				// every path. Each object is checked for null because an exception may occur
				// before it is created.
				if(cmd != null) cmd.Dispose();
				if(conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
		}
		#endregion
		#region Select_Functions
		/// <summary>
		/// Selects a single record from the database based on the specified row id
		/// </summary>
		/// <returns></returns>
		private bool Load(int SurveyOfferedID_In)
		{
			// Stays false when the row is missing or when the configured type matches neither back
			// end.
			bool returnValue = false;
			using(new DataLayerImpersonate()) {
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) returnValue = Load_SQL(SurveyOfferedID_In);
				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) returnValue = Load_MySQLDirect(SurveyOfferedID_In);
			}
			// Clears the flags again after the load, even though FillRow already did. On a miss
			// this also clears flags left over from earlier edits.
			ClearChangedFlags();
			return returnValue;
		}
		private bool Load_SQL(int SurveyOfferedID_In)
		{
			#region Standard_Select_SQL
			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SurveyOfferedID] = @SurveyOfferedID", 
					new SqlParameter("@SurveyOfferedID", SurveyOfferedID_In)
				)) {
				// With no matching row the method returns before Clear, so the entity's current
				// values stay untouched.
				if(reader.Read() == false) return false;
				// Clear resets everything first, including IsNewRow. FillRow then sets the loaded
				// values and marks the row as existing.
				Clear();
				FillRow(reader);
			}
			#endregion
			return true;
		}
		private bool Load_MySQLDirect(int SurveyOfferedID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				#region Standard_Select_MySQLDirect
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where SurveyOfferedID = @SurveyOfferedID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd,
					new MySqlParameter("@SurveyOfferedID", SurveyOfferedID_In)
				);
				reader = cmd.ExecuteReader();
				// A null reader is treated like an empty result. The early return still passes
				// through the finally block, which closes the connection.
				if(reader == null || reader.Read() == false) return false;
				Clear();
				FillRow(reader);
				#endregion
			}
			finally {
				if(reader != null) {
					reader.Close();
					reader.Dispose();
				}
				if(cmd != null) cmd.Dispose();
				if(conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		#endregion
		#region Shortcut_Functions
		/// <summary>
		/// Get a row from the database for the specified row id. Returns null if row id is not found.
		/// </summary>
		/// <returns>SurveyOfferedEntity or null</returns>
		public static SurveyOfferedEntity Get(int SurveyOfferedID_In)
		{
            // Builds an empty entity and fills it by id through Load, which picks the back end. A
            // missing id gives null instead of an empty entity.
            SurveyOfferedEntity surveyOfferedEntity = new SurveyOfferedEntity();
			if(surveyOfferedEntity.Load(SurveyOfferedID_In) == true) return surveyOfferedEntity;
			else return null;
		}
		/// <summary>
		/// Get a row from the database for the specified row id. Returns null if row id is not found
		/// </summary>
		/// <returns>SurveyOfferedEntity or null</returns>
		public static SurveyOfferedEntity GetBySurveyOfferedID(int SurveyOfferedID_In)
		{
			// Does the same lookup as Get, but through GetItemFromQuery. That routes the
			// SqlParameter query through the MySQL conversion when that back end is active, and
			// returns null when the type matches neither back end.
			string command = "select * from " + TableName + " where SurveyOfferedID = @id";
			return GetItemFromQuery(command, new SqlParameter("@id", SurveyOfferedID_In));
		}
		#endregion
		#region FillRow_Function
		/// <summary>
		/// Fills all in memory members with data loaded from a data reader
		/// </summary>
		public void FillRow(System.Data.IDataReader reader)
		{
			object val;
			// There are two read paths. The MySQL one checks each column for DBNull and converts
			// the value, while the SQL Server one casts the non-nullable columns directly. The
			// branch follows IsMySQLDirect, not the type that callers test.
			if(DataLayerGenerator_Settings.IsMySQLDirect == true) {
				#region MySQLDirect_FillRow
				val = reader["SurveyOfferedID"];
				// A NULL id reads as 0. Convert.ToInt32 accepts wider integer values such as a
				// long, but throws if the value does not fit in an int.
				if(val == System.DBNull.Value) SurveyOfferedID = 0;
				else SurveyOfferedID = Convert.ToInt32(val);
				val = reader["SurveyDefinitionID"];
				if(val == System.DBNull.Value) SurveyDefinitionID = 0;
				else SurveyDefinitionID = Convert.ToInt32(val);
				val = reader["SurveyOfferedUserContextID"];
				if(val == System.DBNull.Value) SurveyOfferedUserContextID = 0;
				else SurveyOfferedUserContextID = Convert.ToInt32(val);
				val = reader["SurveyGuid"];
				// The Guid comes back as text. NULL or an empty string both become Guid.Empty, and
				// any other text must be in a valid Guid format or the constructor throws.
				if(val == System.DBNull.Value || String.IsNullOrEmpty(val.ToString()) == true) SurveyGuid = Guid.Empty;
				else SurveyGuid = new Guid(val.ToString());
				val = reader["OfferedAt"];
				if(val == System.DBNull.Value) OfferedAt = DateTime.MinValue;
				else OfferedAt = (DateTime)val;
				// The unboxing cast needs the reader to return a DateTime. The same holds for
				// AnsweredAt, and Rating needs a double.
				val = reader["ViewedAt"];
				if(val == System.DBNull.Value) ViewedAt = null;
				else ViewedAt = (DateTime?)val;
				val = reader["AnsweredAt"];
				if(val == System.DBNull.Value) AnsweredAt = null;
				else AnsweredAt = (DateTime?)val;
				val = reader["Rating"];
				if(val == System.DBNull.Value) Rating = null;
				else Rating = (double?)val;
				#endregion
			}
			else {
				#region SQL_FillRow
				// These five columns must not be NULL on SQL Server, because casting DBNull to
				// int, Guid or DateTime throws InvalidCastException.
				SurveyOfferedID = (int)reader["SurveyOfferedID"];
				SurveyDefinitionID = (int)reader["SurveyDefinitionID"];
				SurveyOfferedUserContextID = (int)reader["SurveyOfferedUserContextID"];
				SurveyGuid = (Guid)reader["SurveyGuid"];
				OfferedAt = (DateTime)reader["OfferedAt"];
				val = reader["ViewedAt"];
				if(val == System.DBNull.Value) ViewedAt = null;
				else ViewedAt = (DateTime?)val;
				val = reader["AnsweredAt"];
				if(val == System.DBNull.Value) AnsweredAt = null;
				else AnsweredAt = (DateTime?)val;
				// Unboxing to double? works only when the column comes back as a double. A NULL is
				// handled before the cast is reached.
				val = reader["Rating"];
				if(val == System.DBNull.Value) Rating = null;
				else Rating = (double?)val;
				#endregion
			}
			// After filling, the entity counts as an existing row and its flags are clear. The
			// setter calls above therefore leave no changes pending, and a later Save updates.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		#region GetListFromQuery_Functions
		/// <summary>
		/// Run a SQL query and return the results as a generic List
		/// </summary>
		/// <param name="query"></param>
		/// <param name="parameters"></param>
		/// <returns>List<SurveyOfferedEntity></returns>
		public static List<SurveyOfferedEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SurveyOfferedEntity> returnList;
			using(new DataLayerImpersonate()) {
				// Any type other than MySQLDirect goes to the SQL Server path here.
				// GetItemFromQuery, by contrast, runs nothing for an unknown type. No extra
				// columns are read.
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) returnList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				else returnList = GetListFromQuery_SQL(query, new string[]{}, parameters);
			}
			return returnList;
		}
		public static List<SurveyOfferedEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyOfferedEntity> returnList = new List<SurveyOfferedEntity>();
			// All rows are read into memory before the list is returned, and the using block
			// closes the reader afterwards.
			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
				while(reader.Read() == true) {
					SurveyOfferedEntity arow = new SurveyOfferedEntity();
					arow.FillRow(reader);
					foreach(string extra in extras)
					{
						// Each named extra column must exist in the result set, or the reader's
						// indexer throws. Its raw value, DBNull included, is stored under that
						// name.
						arow.htExtras[extra] = reader[extra];
					}
					returnList.Add(arow);
				}
			}
			return returnList;
		}
		public static List<SurveyOfferedEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyOfferedEntity> returnList = new List<SurveyOfferedEntity>();
			// The query text and SqlParameter list are converted first, because the MySQL command
			// takes MySqlParameter objects.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				#region MySQLDirect_Read
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				reader = cmd.ExecuteReader();
				// Each row becomes a new entity filled through FillRow. Extra columns are copied
				// the same way as on the SQL Server path.
				while(reader.Read() == true) {
					SurveyOfferedEntity arow = new SurveyOfferedEntity();
					arow.FillRow(reader);
					foreach(string extra in extras)
					{
						arow.htExtras[extra] = reader[extra];
					}
					returnList.Add(arow);
				}
				#endregion
			}
			finally {
				if(reader != null) {
					reader.Close();
					reader.Dispose();
				}
				if(cmd != null) cmd.Dispose();
				if(conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
			return returnList;
		}
		/// <summary>
		/// Uses the same routing as GetListFromQuery and also copies the named extra columns into
		/// each entity's custom fields, which GetCustomField can read later.
		/// </summary>
		public static List<SurveyOfferedEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyOfferedEntity> returnList;
			using(new DataLayerImpersonate()) {
				switch(DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						returnList = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return returnList;
		}
		#endregion
		#region GetItemFromQuery_Functions
		/// <summary>
		/// Run a SQL query and return the first result as a SurveyOfferedEntity. If no results were returned, null is returned.
		/// </summary>
		public static SurveyOfferedEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts as an empty list, so a type that matches neither case falls through to the
			// null result below.
			List<SurveyOfferedEntity> manyResults = new List<SurveyOfferedEntity>();
			using(new DataLayerImpersonate()) {
				switch(DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						// Reads the whole result and keeps only the first row. No row limit is
						// added to the query, so a query matching many rows reads them all.
						manyResults = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						manyResults = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}
			// Returns null for no rows. With several rows, the first in reader order is returned.
			if(manyResults.Count == 0) return null;
			return manyResults[0];
		}
		#endregion
		#region GetAll_Functions
		/// <summary>
		/// Select all rows from the database, sorted by the suggested orderby. This can return a lot of data if your table is large.
		/// </summary>
		/// <returns>List<SurveyOfferedEntity></returns>
		public static List<SurveyOfferedEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<SurveyOfferedEntity> GetAll(string orderby)
		{
			string op = "";
			// orderby is inserted into the SQL text as given. For example, "OfferedAt desc" gives
			// "select * from ... order by OfferedAt desc".
			if(String.IsNullOrEmpty(orderby) == false) {
				op = " order by " + orderby;
			}
			string query = "select * from " + TableName + op;
			return GetListFromQuery(query);
		}

		public static Dictionary<int, SurveyOfferedEntity> GetDictionary()
		{
			Dictionary<int, SurveyOfferedEntity> entityDictionary = new Dictionary<int, SurveyOfferedEntity>();
			List<SurveyOfferedEntity> entityList = GetAll();
			foreach (SurveyOfferedEntity entity in entityList)
			{
				// Keys on the identity. If two rows had the same id, the later one in the list
				// would replace the earlier.
				entityDictionary[entity.SurveyOfferedID] = entity;
			}
			return entityDictionary;
		}
		#endregion
		#region Paging_Functions
		public static List<SurveyOfferedEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Page numbers start at 0: pageindex 2 with pagesize 20 skips 40 rows and takes the
			// next 20.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		public static List<SurveyOfferedEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// The check runs after totalItems is set to 0. Both the ranged query and the fallback
			// sort by orderby.
			if(String.IsNullOrEmpty(orderby) == true) throw new ArgumentException("orderby is required");
			// The same parameter list is passed to the count query and to the row query, each time
			// as a fresh array.
			List<SqlParameter> args = new List<SqlParameter>(parms);
			StringBuilder query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if(String.IsNullOrEmpty(where) == false) query.AppendFormat("where {0} ", where);
			// select, from, where and orderby go into the SQL text as given. The helper turns the
			// base query into one that returns only the requested slice, and an empty result sends
			// the code to the in-memory fallback.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			if(String.IsNullOrEmpty(rangedQuery) == false) {
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if(String.IsNullOrEmpty(where) == false) query.AppendFormat("where {0} ", where);
				// The count uses the same from and where clauses, so totalItems is the number of
				// matching rows before skip and take are applied.
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), args.ToArray());
				return GetListFromQuery(rangedQuery, args.ToArray());
			}
			else {
				// Fallback: reads every matching row in order and slices the list here.
				query.Length = 0;
				query.AppendFormat("select {1} from {0} ", from, select);
				if(String.IsNullOrEmpty(where) == false) query.AppendFormat("where {0} ", where);
				if(String.IsNullOrEmpty(orderby) == false) query.AppendFormat("order by {0} ", orderby);
				List<SurveyOfferedEntity> records = new List<SurveyOfferedEntity>(GetListFromQuery(query.ToString(), args.ToArray()));
				int start = skip;
				// A skip at or past the end yields an empty list, and totalItems stays 0 on this
				// return.
				if(start >= records.Count) return new List<SurveyOfferedEntity>();
				// This limits the slice to the rows that remain. For example, with 60 records,
				// skip 50 and take 25, count is 10.
				int count = Math.Min(take, records.Count - start);
				List<SurveyOfferedEntity> resultRecords = new List<SurveyOfferedEntity>();
				resultRecords.AddRange(records.GetRange(start, count));
				// totalItems is the full count of matching rows, not the size of the slice; in the
				// example above it is 60.
				totalItems = records.Count;
				return resultRecords;
			}
		}
		#endregion
		#region Get_by_Functions
		/// <summary>
		/// Select records from the database that match the specified SurveyDefinitionID.
		/// </summary>
		/// <param name="SurveyDefinitionID_In"></param>
		/// <returns>List<SurveyOfferedEntity></returns>
		public static List<SurveyOfferedEntity> GetBySurveyDefinitionID(int SurveyDefinitionID_In)
		{
			// Filters on SurveyDefinitionID through a parameter. Rows come back in whatever order
			// the database returns.
			return GetListFromQuery("select * from " + TableName + " where SurveyDefinitionID = @id", new SqlParameter("@id", SurveyDefinitionID_In));
		}
		public static List<SurveyOfferedEntity> GetBySurveyDefinitionID(int SurveyDefinitionID_In, string orderBy)
		{
			// orderBy is appended after "order by" as raw SQL text, so it must be a valid order
			// clause such as "OfferedAt desc".
			return GetListFromQuery("select * from " + TableName + " where SurveyDefinitionID = @id order by " + orderBy, new SqlParameter("@id", SurveyDefinitionID_In));
		}
		/// <summary>
		/// Select records from the database that match the specified SurveyOfferedUserContextID.
		/// </summary>
		/// <param name="SurveyOfferedUserContextID_In"></param>
		/// <returns>List<SurveyOfferedEntity></returns>
		public static List<SurveyOfferedEntity> GetBySurveyOfferedUserContextID(int SurveyOfferedUserContextID_In)
		{
			// Works like the definition lookup but filters on SurveyOfferedUserContextID.
			return GetListFromQuery("select * from " + TableName + " where SurveyOfferedUserContextID = @id", new SqlParameter("@id", SurveyOfferedUserContextID_In));
		}
		public static List<SurveyOfferedEntity> GetBySurveyOfferedUserContextID(int SurveyOfferedUserContextID_In, string orderBy)
		{
			// As with the definition lookup, orderBy must be a valid raw order clause, because it
			// is appended to the SQL text unchanged.
			return GetListFromQuery("select * from " + TableName + " where SurveyOfferedUserContextID = @id order by " + orderBy, new SqlParameter("@id", SurveyOfferedUserContextID_In));
		}
		#endregion
	}

}
