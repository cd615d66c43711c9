/*
 * Maps rows of the WebCustomActions table to objects with eleven typed properties, and loads,
 * lists, pages, saves and deletes those rows on either SQL Server or a direct MySQL connection,
 * picking the path from DataLayerGenerator_Settings.type. Reads go through Load or the
 * GetListFromQuery family, which run a query and hand each row to FillRow; FillRow copies the
 * columns into properties, marks the object as existing and clears its change flags. Save chooses
 * INSERT or UPDATE from IsNewRow, which starts true and turns false after FillRow or a successful
 * insert. Each property setter raises its own change flag when the value differs, and Clear resets
 * values and flags together. Save, Load, GetListFromQuery, GetListFromQueryWithCustomFields and
 * GetItemFromQuery open a DataLayerImpersonate scope around their database calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.Data;
namespace BridaNix.Data
{
	/// <summary>
	/// The WebCustomAction object maps to the database table WebCustomActions.
	/// </summary>
	[Serializable]
	public class WebCustomActionEntityBase : EntityBase
	{
	    /// <summary>
	    /// On SQL Server the name is schema-qualified and bracketed; other databases get the bare
	    /// prefixed name, since brackets are SQL Server syntax. Every query built in this class
	    /// starts from this value.
	    /// </summary>
	    public static string TableName
	    {
	        get
	        {
	    if (DataLayerGenerator_Settings.IsSqlServer)
		    {
                return "[dbo].[" + Constants.DBPrefix + "WebCustomActions]";
		    }
			
            return Constants.DBPrefix + "WebCustomActions";
	        }
	    }

		/// <summary>
		/// Decides between INSERT and UPDATE in Save. It is true for a fresh object and after
		/// Clear; FillRow and a successful insert set it to false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    protected bool IsNewRow = true;

		/// <summary>
		/// Has the same value that Clear gives WebCustomActionID before a row is loaded or
		/// inserted.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// Holds extra columns read by GetListFromQueryWithCustomFields and values set through
		/// AddCustomField. Keys compare with OrdinalIgnoreCase, so "Total" and "total" name the
		/// same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#region Private Members

		/// <summary>
		/// Key column. The database assigns it on insert, and both save paths write the generated
		/// value back here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _WebCustomActionID;

		/// <summary>
		/// Each changeFlag_ field is raised by its property's setter when a different value is
		/// assigned. It is lowered only by ClearChangedFlags, which Clear, FillRow, Load and Save
		/// all call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_WebCustomActionID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private short? _RoleID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RoleID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _FileID_Icon;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_FileID_Icon = false;
		/// <summary>
		/// String fields start as empty strings. This matches what Clear assigns, and what the
		/// MySQL branch of FillRow assigns for a NULL column.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Title = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Title = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Description = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Description = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsEnabled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsEnabled = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DisplayOrder;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayOrder = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LinkUrl = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LinkUrl = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _DisplayInAllBrands;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayInAllBrands = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LinkTarget = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LinkTarget = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _DisplayAsTab;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayAsTab = false;
		#endregion

		#region Public Properties

		/// <summary>
		/// Primary Key: WebCustomActionID, type: int
		/// </summary>
		public int WebCustomActionID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _WebCustomActionID; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The flag is raised only when the new value differs, so assigning the current
				// value leaves it as it was. The field is written either way.
				if (value != _WebCustomActionID)
					changeFlag_WebCustomActionID = true;
				_WebCustomActionID = value;
			}
		}

		/// <summary>
		/// Property: RoleID, type: Nullable of short
		/// </summary>
		public short? RoleID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _RoleID; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Nullable comparison: null against null counts as equal, while null against 5
				// counts as different and raises the flag.
				if (value != _RoleID) changeFlag_RoleID = true;
				_RoleID = value;
			}
		}

		/// <summary>
		/// Property: FileID_Icon, type: Nullable of int
		/// </summary>
		public int? FileID_Icon
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _FileID_Icon; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _FileID_Icon) changeFlag_FileID_Icon = true;
				_FileID_Icon = value;
			}
		}

		/// <summary>
		/// Property: Title, type: string
		/// </summary>
		public string Title
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Title; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// String setters skip the comparison once the flag is already up. The != operator
				// on strings compares text, so a different instance holding the same text does not
				// raise the flag.
				if (!changeFlag_Title && value != _Title) changeFlag_Title = true;
				_Title = value;
			}
		}

		/// <summary>
		/// Property: Description, type: string
		/// </summary>
		public string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Description; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (!changeFlag_Description && value != _Description) changeFlag_Description = true;
				_Description = value;
			}
		}

		/// <summary>
		/// Property: IsEnabled, type: bool
		/// </summary>
		public bool IsEnabled
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsEnabled; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _IsEnabled) changeFlag_IsEnabled = true;
				_IsEnabled = value;
			}
		}

		/// <summary>
		/// Property: DisplayOrder, type: int
		/// </summary>
		public int DisplayOrder
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DisplayOrder; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _DisplayOrder) changeFlag_DisplayOrder = true;
				_DisplayOrder = value;
			}
		}

		/// <summary>
		/// Property: LinkUrl, type: string
		/// </summary>
		public string LinkUrl
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _LinkUrl; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (!changeFlag_LinkUrl && value != _LinkUrl) changeFlag_LinkUrl = true;
				_LinkUrl = value;
			}
		}

		/// <summary>
		/// Property: DisplayInAllBrands, type: bool
		/// </summary>
		public bool DisplayInAllBrands
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DisplayInAllBrands; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _DisplayInAllBrands) changeFlag_DisplayInAllBrands = true;
				_DisplayInAllBrands = value;
			}
		}

		/// <summary>
		/// Property: LinkTarget, type: string
		/// </summary>
		public string LinkTarget
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _LinkTarget; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (!changeFlag_LinkTarget && value != _LinkTarget) changeFlag_LinkTarget = true;
				_LinkTarget = value;
			}
		}

		/// <summary>
		/// Property: DisplayAsTab, type: bool
		/// </summary>
		public bool DisplayAsTab
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DisplayAsTab; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _DisplayAsTab) changeFlag_DisplayAsTab = true;
				_DisplayAsTab = value;
			}
		}

		#endregion

		// ------------------------------------------------------------------
		#region Utility Methods

		public static string GetColumnNames(string tableNameToUse)
		{
			// Example: "w" gives "w.[WebCustomActionID],w.[RoleID],..." and null or empty gives
			// the bracketed names alone. The list names the same eleven columns that FillRow
			// reads.
			return (string.Format("{0}[WebCustomActionID],{0}[RoleID],{0}[FileID_Icon],{0}[Title],{0}[Description],{0}[IsEnabled],{0}[DisplayOrder],{0}[LinkUrl],{0}[DisplayInAllBrands],{0}[LinkTarget],{0}[DisplayAsTab]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}

/// <summary>
///   Gets the value of the specified custom field.
/// </summary>
///   <param name="fieldName">The field to lookup.</param>
///   <returns> The value; null if the field does not exist.</returns>
public object GetCustomField(string fieldName)
{
		object retVal;
		// TryGetValue leaves retVal null when the key is absent, so a missing field and a field
		// stored as null both return null.
		htExtras.TryGetValue(fieldName, out retVal);
	return retVal;
}

/// <summary>
///   Sets a custom field to the specified value.
/// </summary>
///   <param name="fieldName">The field where the value will be stored.</param>
///   <param name="fieldValue">The value of the field.</param>
public void AddCustomField(string fieldName, object fieldValue)
{
	// Indexer assignment adds or overwrites, so setting the same name twice keeps the last value.
	// Clear does not empty htExtras.
	htExtras[fieldName] = fieldValue;
}

		/// <summary>
		/// Sets all object properties to their default values.
		/// Clears all changed flags.
		/// </summary>
		public void Clear()
		{
		// These assignments go through the setters, which raise change flags for any value that
		// differs.
		WebCustomActionID = 0;
		RoleID = null;
		FileID_Icon = null;
		Title = string.Empty;
		Description = string.Empty;
		IsEnabled = false;
		DisplayOrder = 0;
		LinkUrl = string.Empty;
		DisplayInAllBrands = false;
		LinkTarget = string.Empty;
		DisplayAsTab = false;

			// Must come after the assignments above, or the flags they raised would stay set.
			ClearChangedFlags();
			// A cleared object counts as unsaved, so the next Save inserts a new row rather than
			// updating ID 0.
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_WebCustomActionID = false;
			changeFlag_RoleID = false;
			changeFlag_FileID_Icon = false;
			changeFlag_Title = false;
			changeFlag_Description = false;
			changeFlag_IsEnabled = false;
			changeFlag_DisplayOrder = false;
			changeFlag_LinkUrl = false;
			changeFlag_DisplayInAllBrands = false;
			changeFlag_LinkTarget = false;
			changeFlag_DisplayAsTab = false;
		}

		/// <summary>
		/// Adds each parameter to cmd in array order; a null array adds nothing.
		/// </summary>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			if (ps == null)
				return;
			foreach (CoreLab.MySql.MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		#endregion

		// ------------------------------------------------------------------
		#region Delete Methods

		protected static void Delete(int WebCustomActionID_In)
		{
			// Static and keyed on the ID alone, so objects already in memory are not changed. It
			// runs through DataLayerShortcut with a SqlParameter rather than branching on the
			// database type as Save does.
			var query = "delete from " + TableName + " where WebCustomActionID=@webcustomactionid";
            DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@webcustomactionid", WebCustomActionID_In));
		}

		#endregion

		// ------------------------------------------------------------------
		#region Datalayer Save Method

		public virtual void Save()
		{
			// The impersonation scope ends when the using block disposes it, even if the save
			// throws.
			using (new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect are handled. For any other type nothing is
				// written, yet the flags below are still cleared.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}
				// Reached only if the save did not throw, so a failed save leaves the flags as
				// they were.
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			// True sends an INSERT that omits the key column; false sends an UPDATE keyed on
			// WebCustomActionID.
			if (IsNewRow)
			{
				// INSERT
				SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([RoleID], [FileID_Icon], [Title], [Description], [IsEnabled], [DisplayOrder], [LinkUrl], [DisplayInAllBrands], [LinkTarget], [DisplayAsTab]) values (@RoleID, @FileID_Icon, @Title, @Description, @IsEnabled, @DisplayOrder, @LinkUrl, @DisplayInAllBrands, @LinkTarget, @DisplayAsTab);  select Scope_Identity() as WebCustomActionID;",
					new SqlParameter("@RoleID", RoleID == null ? (object)(System.DBNull.Value) : RoleID),
					new SqlParameter("@FileID_Icon", FileID_Icon == null ? (object)(System.DBNull.Value) : FileID_Icon),
					new SqlParameter("@Title", Title),
					new SqlParameter("@Description", Description),
					new SqlParameter("@IsEnabled", IsEnabled),
					new SqlParameter("@DisplayOrder", DisplayOrder),
					new SqlParameter("@LinkUrl", LinkUrl),
					new SqlParameter("@DisplayInAllBrands", DisplayInAllBrands),
					new SqlParameter("@LinkTarget", LinkTarget),
					new SqlParameter("@DisplayAsTab", DisplayAsTab));
				// The INSERT is batched with SELECT Scope_Identity(), so the reader's single row
				// carries the key generated in the same scope. Null nullable properties were sent
				// as DBNull.Value because a SqlParameter whose Value is null is not passed as SQL
				// NULL.
				try
				{
					reader.Read();
		// Scope_Identity returns a numeric value, so it is converted through its text form: 42
		// becomes "42" and then int 42.
		WebCustomActionID = int.Parse(reader["WebCustomActionID"].ToString());
				}
				finally
				{
					// Disposing the reader in finally releases it even when Read or the parse
					// throws.
					if (reader != null)
					{
						reader.Dispose();
					}
				}
				// Set only after the key is read. If the insert or the parse throws, the object
				// stays new and the next Save tries another insert.
				IsNewRow = false;
			}
			else
			{
				// UPDATE
				string query = "update " + TableName + " set [RoleID]=@RoleID, [FileID_Icon]=@FileID_Icon, [Title]=@Title, [Description]=@Description, [IsEnabled]=@IsEnabled, [DisplayOrder]=@DisplayOrder, [LinkUrl]=@LinkUrl, [DisplayInAllBrands]=@DisplayInAllBrands, [LinkTarget]=@LinkTarget, [DisplayAsTab]=@DisplayAsTab where [WebCustomActionID] = @WebCustomActionID";
				// Writes every column, not only the flagged ones. The WHERE uses the in-memory
				// WebCustomActionID, so the row updated is whichever one has that ID.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query,
					new SqlParameter("@RoleID", RoleID == null ? (object)(System.DBNull.Value) : RoleID),
					new SqlParameter("@FileID_Icon", FileID_Icon == null ? (object)(System.DBNull.Value) : FileID_Icon),
					new SqlParameter("@Title", Title),
					new SqlParameter("@Description", Description),
					new SqlParameter("@IsEnabled", IsEnabled),
					new SqlParameter("@DisplayOrder", DisplayOrder),
					new SqlParameter("@LinkUrl", LinkUrl),
					new SqlParameter("@DisplayInAllBrands", DisplayInAllBrands),
					new SqlParameter("@LinkTarget", LinkTarget),
					new SqlParameter("@DisplayAsTab", DisplayAsTab),
					new SqlParameter("@WebCustomActionID", WebCustomActionID));
			}
		}

		/// <summary>
		/// Save the data from this object to the database.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			// Declared outside try so that finally can dispose whichever of them was created
			// before a failure.
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand command = null;
			try
			{
				if (IsNewRow)
				{
					// INSERT
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						// Runs under a lock on DataLayerGenerator_Settings.ensureNoOtherSaves, so
						// code holding the same lock cannot run while this insert executes and its
						// InsertId is read.
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						command = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (RoleID, FileID_Icon, Title, Description, IsEnabled, DisplayOrder, LinkUrl, DisplayInAllBrands, LinkTarget, DisplayAsTab) values (@RoleID, @FileID_Icon, @Title, @Description, @IsEnabled, @DisplayOrder, @LinkUrl, @DisplayInAllBrands, @LinkTarget, @DisplayAsTab)", conn);
						command.CommandType = CommandType.Text;
						// A null RoleID or FileID_Icon is sent as DBNull.Value rather than as a
						// null value.
						if (RoleID == null)
							command.Parameters.Add("@RoleID", System.DBNull.Value);
						else
							command.Parameters.Add("@RoleID", RoleID);
						if (FileID_Icon == null)
							command.Parameters.Add("@FileID_Icon", System.DBNull.Value);
						else
							command.Parameters.Add("@FileID_Icon", FileID_Icon);
						command.Parameters.Add("@Title", Title);
						command.Parameters.Add("@Description", Description);
						// Booleans are sent as 1 or 0, and FillRow's MySQL branch turns them back
						// into bool.
						command.Parameters.Add("@IsEnabled", IsEnabled ? 1 : 0);
						command.Parameters.Add("@DisplayOrder", DisplayOrder);
						command.Parameters.Add("@LinkUrl", LinkUrl);
						command.Parameters.Add("@DisplayInAllBrands", DisplayInAllBrands ? 1 : 0);
						command.Parameters.Add("@LinkTarget", LinkTarget);
						command.Parameters.Add("@DisplayAsTab", DisplayAsTab ? 1 : 0);
						command.ExecuteNonQuery();
		// InsertId is read from the command that ran the insert. Convert.ToInt32 throws
		// OverflowException if the value exceeds int.MaxValue.
		WebCustomActionID = Convert.ToInt32(command.InsertId);
					}
					// This is outside the lock but still inside try, so it is skipped if anything
					// above throws.
					IsNewRow = false;
				}
				else
				{
					// UPDATE
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					command = new CoreLab.MySql.MySqlCommand("update " + TableName + " set RoleID=@RoleID, FileID_Icon=@FileID_Icon, Title=@Title, Description=@Description, IsEnabled=@IsEnabled, DisplayOrder=@DisplayOrder, LinkUrl=@LinkUrl, DisplayInAllBrands=@DisplayInAllBrands, LinkTarget=@LinkTarget, DisplayAsTab=@DisplayAsTab where WebCustomActionID = @WebCustomActionID", conn);
					command.CommandType = CommandType.Text;
					// The update path takes no lock. It binds the key along with all ten data
					// columns.
					command.Parameters.Add("@WebCustomActionID", WebCustomActionID);
					if (RoleID == null)
						command.Parameters.Add("@RoleID", System.DBNull.Value);
					else
						command.Parameters.Add("@RoleID", RoleID);
					if (FileID_Icon == null)
						command.Parameters.Add("@FileID_Icon", System.DBNull.Value);
					else
						command.Parameters.Add("@FileID_Icon", FileID_Icon);
					command.Parameters.Add("@Title", Title);
					command.Parameters.Add("@Description", Description);
					command.Parameters.Add("@IsEnabled", IsEnabled ? 1 : 0);
					command.Parameters.Add("@DisplayOrder", DisplayOrder);
					command.Parameters.Add("@LinkUrl", LinkUrl);
					command.Parameters.Add("@DisplayInAllBrands", DisplayInAllBrands ? 1 : 0);
					command.Parameters.Add("@LinkTarget", LinkTarget);
					command.Parameters.Add("@DisplayAsTab", DisplayAsTab ? 1 : 0);
					command.ExecuteNonQuery();
				}
			}
			finally
			{
				// Disposes the command first and then the connection, each behind a null check
				// because a failure may leave either unassigned.
				if (command != null)
				{
					command.Dispose();
				}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

		}

		#endregion

		// ------------------------------------------------------------------
		#region Datalayer Load Method

		private bool Load(int WebCustomActionID_In)
		{
			// Stays false when the database type is neither SqlServer nor MySQLDirect.
			bool retVal = false;

			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					retVal = Load_SQL(WebCustomActionID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					retVal = Load_MySQLDirect(WebCustomActionID_In);
				}
			}
			// Runs after the impersonation scope ends, including when no row was found.
			ClearChangedFlags();
			return retVal;
		}

		private bool Load_SQL(int WebCustomActionID_In)
		{
			// Uses select * so that FillRow can read every column by name.
			string sql = "select * from " + TableName + " where [WebCustomActionID] = @WebCustomActionID";

			SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sql,
				new SqlParameter("@WebCustomActionID", WebCustomActionID_In));

			try
			{
				// With no row it returns false before Clear, leaving the object's values
				// untouched; finally still disposes the reader.
				if (!reader.Read()) return false;
				// Clear resets everything first; FillRow then overwrites all eleven properties,
				// sets IsNewRow to false and clears the flags.
				Clear();

				FillRow(reader);

			}
			finally
			{
				if (reader != null) reader.Dispose();
			}

			return true;
		}

		private bool Load_MySQLDirect(int WebCustomActionID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand command = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				command = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where WebCustomActionID = @WebCustomActionID", conn);
				command.CommandType = CommandType.Text;
				// The key is bound as a MySQL parameter through FillMySQLParams.
				FillMySQLParams(command, new CoreLab.MySql.MySqlParameter("@WebCustomActionID", WebCustomActionID_In));

				reader = command.ExecuteReader();
				// A null reader or an empty result returns false, and the finally block still
				// runs.
				if (reader == null || !reader.Read()) return false;
				Clear();

				FillRow(reader);
			}
			finally
			{
				// The reader is closed before its command and connection are released.
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (command != null)
				{
					command.Dispose();
				}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Loads into a new WebCustomActionEntity and returns null when no row has that key, so
		/// callers must check for null.
		/// </summary>
		public static WebCustomActionEntity Get(int WebCustomActionID_In)
		{
			var retVal = new WebCustomActionEntity();
			if (!retVal.Load(WebCustomActionID_In))
				retVal = null;

			return retVal;
		}
		#endregion

		#region Gets By Foreign Key Methods

		/// <summary>
		/// Gets the WebCustomAction object with WebCustomActionID == WebCustomActionID_In.
		/// </summary>
		/// <param name="WebCustomActionID_In">WebCustomActionID</param>
		/// <returns>WebCustomActionEntity, or null if no such parent item exists.</returns>
		public static WebCustomActionEntity GetByWebCustomActionID(int WebCustomActionID_In)
		{
			// Gives the same result as Get but goes through GetItemFromQuery, which loads every
			// matching row and keeps the first.
			return (WebCustomActionEntity.GetItemFromQuery("select * from " + TableName + " where WebCustomActionID = @id", new SqlParameter("@id", WebCustomActionID_In)));
		}

		/// <summary>
		/// Gets the WebCustomAction objects with FileID_Icon == FileID_Icon_In.
		/// </summary>
		/// <param name="FileID_Icon_In">FileID_Icon</param>
		/// <returns>List of WebCustomActionEntity objects.</returns>
		public static List<WebCustomActionEntity> GetByFileID_Icon(int? FileID_Icon_In)
		{
			// Returns an empty list when no rows match.
			return GetListFromQuery("select * from " + TableName + " where FileID_Icon = @id", new SqlParameter("@id", FileID_Icon_In));
		}

		/// <summary>
		/// Gets the WebCustomAction objects with FileID_Icon == FileID_Icon_In, sorted by orderBy.
		/// </summary>
		/// <param name="FileID_Icon_In">FileID_Icon</param>
		/// <param name="orderBy">Order By part of the select statement</param>
		/// <returns>List of WebCustomActionEntity objects.</returns>
		public static List<WebCustomActionEntity> GetByFileID_Icon(int? FileID_Icon_In, string orderBy)
		{
			// orderBy is appended as raw SQL text after "order by", not as a parameter. It must
			// therefore be valid SQL for this table, such as "DisplayOrder desc".
			return GetListFromQuery("select * from " + TableName + " where FileID_Icon = @id order by " + orderBy, new SqlParameter("@id", FileID_Icon_In));
		}

		/// <summary>
		/// Gets the WebCustomAction objects with RoleID == RoleID_In.
		/// </summary>
		/// <param name="RoleID_In">RoleID</param>
		/// <returns>List of WebCustomActionEntity objects.</returns>
		public static List<WebCustomActionEntity> GetByRoleID(short? RoleID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where RoleID = @id", new SqlParameter("@id", RoleID_In));
		}

		/// <summary>
		/// Gets the WebCustomAction objects with RoleID == RoleID_In, sorted by orderBy.
		/// </summary>
		/// <param name="RoleID_In">RoleID</param>
		/// <param name="orderBy">Order By part of the select statement</param>
		/// <returns>List of WebCustomActionEntity objects.</returns>
		public static List<WebCustomActionEntity> GetByRoleID(short? RoleID_In, string orderBy)
		{
			// As with GetByFileID_Icon, orderBy is raw SQL text placed after "order by".
			return GetListFromQuery("select * from " + TableName + " where RoleID = @id order by " + orderBy, new SqlParameter("@id", RoleID_In));
		}

		/// <summary>
		/// Reads the reader's current row by column name into all eleven properties. The caller
		/// must already have advanced the reader with Read.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object o;
			// Fields are read by column name.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				// The MySQL branch passes every column through Convert and falls back on DBNull: 0
				// for numbers, null for the nullable IDs, an empty string for text, and false for
				// flags.
				o = reader["WebCustomActionID"];
				if (o == System.DBNull.Value)
				{
					WebCustomActionID = 0;
				}
				else
				{
					WebCustomActionID = Convert.ToInt32(o);
				}
				o = reader["RoleID"];
				if (o == System.DBNull.Value)
				{
					RoleID = null;
				}
				else
				{
					RoleID = Convert.ToInt16(o);
				}
				o = reader["FileID_Icon"];
				if (o == System.DBNull.Value)
				{
					FileID_Icon = null;
				}
				else
				{
					FileID_Icon = Convert.ToInt32(o);
				}
				o = reader["Title"];
				if (o == System.DBNull.Value)
				{
					Title = string.Empty;
				}
				else
				{
					Title = o.ToString();
				}
				o = reader["Description"];
				if (o == System.DBNull.Value)
				{
					Description = string.Empty;
				}
				else
				{
					Description = o.ToString();
				}
				o = reader["IsEnabled"];
				if (o == System.DBNull.Value)
				{
					IsEnabled = false;
				}
				else
				{
					// Convert.ToBoolean turns a numeric value into true when it is nonzero, which
					// matches the 1 or 0 that Save_MySQLDirect writes.
					IsEnabled = Convert.ToBoolean(o);
				}
				o = reader["DisplayOrder"];
				if (o == System.DBNull.Value)
				{
					DisplayOrder = 0;
				}
				else
				{
					DisplayOrder = Convert.ToInt32(o);
				}
				o = reader["LinkUrl"];
				if (o == System.DBNull.Value)
				{
					LinkUrl = string.Empty;
				}
				else
				{
					LinkUrl = o.ToString();
				}
				o = reader["DisplayInAllBrands"];
				if (o == System.DBNull.Value)
				{
					DisplayInAllBrands = false;
				}
				else
				{
					DisplayInAllBrands = Convert.ToBoolean(o);
				}
				o = reader["LinkTarget"];
				if (o == System.DBNull.Value)
				{
					LinkTarget = string.Empty;
				}
				else
				{
					LinkTarget = o.ToString();
				}
				o = reader["DisplayAsTab"];
				if (o == System.DBNull.Value)
				{
					DisplayAsTab = false;
				}
				else
				{
					DisplayAsTab = Convert.ToBoolean(o);
				}
			}
			else
			{
		// The SQL Server branch uses direct casts. The key, Title, Description, DisplayOrder,
		// LinkUrl and LinkTarget must be non-NULL and of the exact .NET type, or the cast throws
		// InvalidCastException.
		WebCustomActionID = (int)reader["WebCustomActionID"];
				o = reader["RoleID"];
				if (o == System.DBNull.Value)
				{
					RoleID = null;
				}
				else
				{
					// Unboxing a boxed short into short? works; a boxed value of any other integer
					// type throws.
					RoleID = (short?)o;
				}
				o = reader["FileID_Icon"];
				if (o == System.DBNull.Value)
				{
					FileID_Icon = null;
				}
				else
				{
					FileID_Icon = (int?)o;
				}
		Title = (string)reader["Title"];
		Description = (string)reader["Description"];
		IsEnabled = Convert.ToBoolean(reader["IsEnabled"]);
		DisplayOrder = (int)reader["DisplayOrder"];
		LinkUrl = (string)reader["LinkUrl"];
		DisplayInAllBrands = Convert.ToBoolean(reader["DisplayInAllBrands"]);
		LinkTarget = (string)reader["LinkTarget"];
		DisplayAsTab = Convert.ToBoolean(reader["DisplayAsTab"]);
			}

            // The setters above raised flags, but loaded values count as unchanged. The flags are
            // therefore cleared last, and the object is marked as existing so that Save updates
            // it.
            IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion

		// ------------------------------------------------------------------
		#region GetList From Query

		public static List<WebCustomActionEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			// Every type other than MySQLDirect, SqlServer included, takes the SQL Server path. No
			// extra columns are read here.
			using (new DataLayerImpersonate())
			{
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					return (GetListFromQuery_MySQLDirect(query, new string[0], parameters));
				}
				return (GetListFromQuery_SQL(query, new string[0], parameters));
			}
		}

		public static List<WebCustomActionEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			var retVal = new List<WebCustomActionEntity>();
			// The using block disposes the reader even if FillRow throws partway; rows read up to
			// that point are lost with the exception.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
     		// Each row gets a fresh object, which stays new until FillRow marks it as existing.
     		var f = new WebCustomActionEntity();
					f.FillRow(reader);
					foreach (var extra in extras)
					{
						// Each name in extras must be a column of the result. The value is stored
						// raw, DBNull included.
						f.htExtras[extra] = reader[extra];
					}
					retVal.Add(f);
				}
			}
			return retVal;

		}

		public static List<WebCustomActionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			var retVal = new List<WebCustomActionEntity>();

			// The query and SqlParameters are rewritten into MySQL form by
			// ConvertParametersToMySQLDirect before they run.
			var convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand command = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				command = new CoreLab.MySql.MySqlCommand(convertedData.query, conn);
				command.CommandType = CommandType.Text;
				FillMySQLParams(command, convertedData.parameters);
				reader = command.ExecuteReader();
				while (reader.Read())
				{
     		var f = new WebCustomActionEntity();
					f.FillRow(reader);
					foreach (var extra in extras)
					{
						f.htExtras[extra] = reader[extra];
					}
					retVal.Add(f);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (command != null)
				{
					command.Dispose();
				}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

			return retVal;
		}

		/// <summary>
		/// extras names columns beyond the eleven mapped ones. A computed column "Total", for
		/// example, becomes readable through GetCustomField("Total") on every returned object.
		/// </summary>
		public static List<WebCustomActionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return (GetListFromQuery_MySQLDirect(query, extras, parameters));
					default:
						return (GetListFromQuery_SQL(query, extras, parameters));
				}
			}
		}

		/// <summary>
		/// Gets an object from the datalayer.
		/// </summary>
		/// <param name="query">parameterized query that returns all columns from a single table.</param>
		/// <param name="parameters">parameters to the query.</param>
		/// <returns>WebCustomActionEntity object; null if the object is not found.</returns>
		public static WebCustomActionEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			var retList = new List<WebCustomActionEntity>();
			using (new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect run a query. Any other type leaves the list
				// empty, and the method returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						retList = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			// An empty result gives null. When several rows match, all are loaded but only the
			// first, in the query's order, is returned.
			if (retList.Count == 0) return null;
			return retList[0];
		}

		#endregion

		// ------------------------------------------------------------------

		#region GetAll Methods

		public static List<WebCustomActionEntity> GetAll()
		{
			// The cast selects the string overload; a null orderby means no ordering.
			return GetAll((string)null);
		}

		public static List<WebCustomActionEntity> GetAll(string orderby)
		{
			string orderbystr = "";
			// An empty or null orderby adds no clause, so rows come back in whatever order the
			// database returns them.
			if (!string.IsNullOrEmpty(orderby)) orderbystr = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + orderbystr);
		}

		#endregion

		// ------------------------------------------------------------------
		#region GetDictionary

		public static Dictionary<int, WebCustomActionEntity> GetDictionary()
		{
			// Built from GetAll. Indexer assignment means a repeated key keeps the last row
			// instead of throwing.
			Dictionary<int, WebCustomActionEntity> dict = new Dictionary<int, WebCustomActionEntity>();
			List<WebCustomActionEntity> dbList = GetAll();
			foreach (WebCustomActionEntity entity in dbList)
			{
				dict[entity.WebCustomActionID] = entity;
			}

			return dict;
		}

		#endregion
		
		#region Get By Page/Range

		/// <summary>
		/// Get by page index with grid sorting
		/// </summary>
		/// <param name="pageindex">Zero-Based page index</param>
		/// <param name="pagesize">Size of an individual page</param>
		/// <param name="select">List of columns to include in the select statement</param>
		/// <param name="from">From part of the select statement</param>
		/// <param name="orderby">Order By part of the select statement</param>
		/// <param name="where">Where part of the select statement</param>
		/// <param name="totalItems">returns the total number of items in the dataset that match the corresponding query without paging</param>
		/// <param name="parms">list of parameters to send along to SQL.</param>
		/// <returns></returns>
		public static List<WebCustomActionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			// Converts a page to an offset: pageindex 2 with pagesize 25 gives skip 50, which
			// covers rows 50 through 74.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		/// <summary>
		/// Get by zero-based range
		/// </summary>
		/// <param name="skip">Start row, zero based</param>
		/// <param name="take">Number of rows to return</param>
		/// <param name="select">List of columns to include in the select statement</param>
		/// <param name="from">From part of the select statement</param>
		/// <param name="orderby">Order By part of the select statement</param>
		/// <param name="where">Where part of the select statement</param>
		/// <param name="totalItems">returns the total number of items in the dataset that match the corresponding query without paging</param>
		/// <param name="parms">list of parameters to send along to SQL.</param>
		/// <returns></returns>
		public static List<WebCustomActionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			// Set to 0 first so that it has a value on every return path, the throwing one
			// included.
			totalItems = 0;
			// An empty orderby throws ArgumentException before any query runs.
			if(string.IsNullOrEmpty(orderby))
			{
				throw new ArgumentException("orderby is required");
			}
			// Copies parms into a list; the same parameters serve both the count query and the
			// data query.
			List<SqlParameter> parameters = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			// select and from are raw text. FillRow reads all eleven columns by name, so select
			// must include them, for example as built by GetColumnNames.
			sb.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
			{
				sb.AppendFormat("where {0} ",where);
			}
			// DataLayerShortcut.ConvertToRangedQuery combines the base query, orderby, skip and
			// take. A non-empty result means the database does the paging.
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if(!string.IsNullOrEmpty(query))
			{
				sb.Length = 0;
				// The count uses the same from and where, with no order or range, so totalItems is
				// the number of matching rows before paging.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where))
				{
					sb.AppendFormat("where {0} ",where);
				}
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
				return GetListFromQuery(query, parameters.ToArray());
			}			
			// Fallback for when no ranged query comes back: fetch every matching row in order and
			// slice the list in memory.
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
			{
				sb.AppendFormat("where {0} ",where);
			}
			if(!string.IsNullOrEmpty(orderby))
			{
				sb.AppendFormat("order by {0} ", orderby);
			}
			List<WebCustomActionEntity> items = new List<WebCustomActionEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));
			int start = skip;
			// A skip at or beyond the end returns an empty list, and totalItems stays 0.
			if(start >= items.Count)
			{
				return new List<WebCustomActionEntity>();
			}
			// Example: with 23 rows, skip 20 and take 5 give count min(5, 3) = 3, so rows 20 to 22
			// are returned with totalItems 23.
			int count = Math.Min(take, items.Count - start);
			List<WebCustomActionEntity> retVal = new List<WebCustomActionEntity>();
			retVal.AddRange(items.GetRange(start, count));	
			// Here totalItems counts every row fetched before slicing.
			totalItems = items.Count;
			return retVal;
		}

		#endregion

		// ------------------------------------------------------------------
	}//end class
}//end namespace
