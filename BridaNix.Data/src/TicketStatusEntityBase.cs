using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using EvbeDex;

using BridaNix.Data.Caching;

/// <summary>
/// Handles all the get/set/update code required for a specific table in the database
/// </summary>
namespace BridaNix.Data
{
	/// <summary>
	/// Base code for the ticket status entity, which represents one record from the table [TicketStatuses].
	/// </summary>
	[Serializable]
	public class TicketStatusEntityBase : EntityBase
	{
		/// <summary>
		/// An empty or null key is represented by this value.
		/// </summary>
		public const int DBNOKEY = 0;
		
		/// <summary>
		/// Allows the consumer of this object to determine if the row is truly new or already exists in the database.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Used internally to store values in columns that don't belong to this entity, like Paging info or custom columns.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#region Private member variables

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int			_TicketStatusID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_TicketStatusID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string		_EnglishName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_EnglishName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string		_DisplayName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_DisplayName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int			_SortOrder;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_SortOrder;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool		_IsOpen;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_IsOpen;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool		_IsActive;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_IsActive;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool		_IsLocked;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool		changeFlag_IsLocked;
		#endregion

		/// <summary>
		/// Gets the name of the database table that this entity is mapped to.
		/// </summary>
		public static string TableName
		{
			get 
			{
				// SQL Server gets a schema-qualified, bracketed name and MySQL gets the bare name;
				// both carry Constants.DBPrefix, so every query built from TableName follows the
				// configured prefix.
				if(DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "TicketStatuses]";
				else
					return Constants.DBPrefix + "TicketStatuses";
			}
		}

		#region Public Field Properties

		/// <summary>
		/// Gets and sets the TicketStatusID property which maps to the database column ticketstatusid
		/// </summary>
		public int TicketStatusID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _TicketStatusID; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The change flag is raised only when the value actually differs, so assigning the
				// current value leaves it unset. Once raised, it stays raised until
				// ClearChangedFlags runs, even if the old value is later restored.
				if(value != _TicketStatusID) { changeFlag_TicketStatusID = true; }
				_TicketStatusID = value;
			}
		}
		/// <summary>
		/// Gets and sets the EnglishName property which maps to the database column englishname
		/// </summary>
		public string EnglishName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _EnglishName; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// After the flag is raised, the comparison is skipped. Setting the name back to
				// its earlier value does not lower the flag.
				if(!changeFlag_EnglishName && value != _EnglishName) { changeFlag_EnglishName = true; }
				_EnglishName = value;
			}
		}
		/// <summary>
		/// Gets and sets the DisplayName property which maps to the database column displayname
		/// </summary>
		public string DisplayName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DisplayName; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if(!changeFlag_DisplayName && value != _DisplayName) { changeFlag_DisplayName = true; }
				_DisplayName = value;
			}
		}
		/// <summary>
		/// Gets and sets the SortOrder property which maps to the database column sortorder
		/// </summary>
		public int SortOrder
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _SortOrder; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if(value != _SortOrder) { changeFlag_SortOrder = true; }
				_SortOrder = value;
			}
		}
		/// <summary>
		/// Gets and sets the IsOpen property which maps to the database column isopen
		/// </summary>
		public bool IsOpen
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsOpen; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if(value != _IsOpen) { changeFlag_IsOpen = true; }
				_IsOpen = value;
			}
		}
		/// <summary>
		/// Gets and sets the IsActive property which maps to the database column isactive
		/// </summary>
		public bool IsActive
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsActive; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if(value != _IsActive) { changeFlag_IsActive = true; }
				_IsActive = value;
			}
		}
		/// <summary>
		/// Gets and sets the IsLocked property which maps to the database column islocked
		/// </summary>
		public bool IsLocked
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsLocked; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if(value != _IsLocked) { changeFlag_IsLocked = true; }
				_IsLocked = value;
			}
		}
		#endregion

		/// <summary>
		/// Gets the column names for this table, prepended with the optional string/table name
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Produces a bracketed column list with an optional prefix. For example, "t" gives
			// "t.[TicketStatusID],t.[EnglishName],...,t.[IsLocked]". A null or empty argument
			// gives the columns with no prefix.
			return 
				string.Format("{0}[TicketStatusID],{0}[EnglishName],{0}[DisplayName],{0}[SortOrder],{0}[IsOpen],{0}[IsActive],{0}[IsLocked]", 
					(string.IsNullOrEmpty(tableNameToUse)) ? "" : tableNameToUse + ".");
		}

		/// <summary>
		/// An easy way to retrieve a column out of the extras (usually used for paged data)
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object val;
			// Lookup ignores case because of the OrdinalIgnoreCase comparer. A name that was never
			// added returns null, not an exception.
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}

		/// <summary>
		/// An easy way to add a value for a paged query (intended for internal use)
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Adding a name that already exists overwrites the previous value.
			htExtras[fieldName] = fieldValue;
		}

		#region Default Constructor, Clear, perhaps Copy?
		/// <summary>
		/// Resets all values for this object to the datatype's defaults
		/// </summary>
		public void Clear()
		{
			// These assignments go through the property setters and can raise change flags, so
			// ClearChangedFlags must come after them.
			TicketStatusID = 0;
			EnglishName = string.Empty;
			DisplayName = string.Empty;
			SortOrder = 0;
			IsOpen = false;
			IsActive = false;
			IsLocked = false;

			ClearChangedFlags();
			// Marks the object as new, so the next Save inserts a row instead of updating one.
			IsNewRow = true;
		}

		/// <summary>
		/// Resets all change-tracking flags for when saving
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_TicketStatusID = false;
			changeFlag_EnglishName = false;
			changeFlag_DisplayName = false;
			changeFlag_SortOrder = false;
			changeFlag_IsOpen = false;
			changeFlag_IsActive = false;
			changeFlag_IsLocked = false;

		}

		#endregion

		/// <summary>
		/// Convenience method for filling MySQL query parameters
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null parameter array leaves the command without parameters.
			if (ps == null) return;

			foreach(MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		#region Static Single Record Delete
		/// <summary>
		/// Removes a record from the TicketStatuses by key
		/// </summary>
		protected static void Delete(int TicketStatusID_In)
		{
			// Removes the row directly. Nothing on this object, such as IsNewRow, is touched.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketStatusID=@ticketstatusid", new SqlParameter("@ticketstatusid", TicketStatusID_In));
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the current object to a new database record, or updates the existing record, depending on if this is a new object or an existing TicketStatus record.
		/// </summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				// If the configured type is neither SQL Server nor MySQLDirect, nothing is
				// written, but the change flags are still cleared below.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Save_MySQLDirect();
						break;
				}
				// Flags are cleared only when the save completes. If the save throws, the flags
				// and IsNewRow keep their earlier values.
				ClearChangedFlags();
			}
		}
        
		/// <summary>
		/// SQL-Server-specific code to construct and execute the query to save the current object to the database.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// The insert supplies TicketStatusID explicitly, so the caller must set a unique
				// key before saving a new row.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + @" ([TicketStatusID], [EnglishName], [DisplayName], [SortOrder], [IsOpen], [IsActive], [IsLocked]) 
												values (@TicketStatusID, @EnglishName, @DisplayName, @SortOrder, @IsOpen, @IsActive, @IsLocked)",
						new SqlParameter("@TicketStatusID", TicketStatusID), new SqlParameter("@EnglishName", EnglishName), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@SortOrder", SortOrder), new SqlParameter("@IsOpen", IsOpen), new SqlParameter("@IsActive", IsActive), new SqlParameter("@IsLocked", IsLocked)))
				{
					// read just the first row (the first returned result)
					reader.Read();
				}

				// Set only after the insert succeeds. A failed insert leaves the row marked new,
				// so a retry inserts again.
				IsNewRow = false;
									   
			}
			else
			{
				// Every column is written regardless of the change flags. If no row has this
				// TicketStatusID, the update affects nothing and raises no error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + @" set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName, [SortOrder]=@SortOrder, [IsOpen]=@IsOpen, [IsActive]=@IsActive, [IsLocked]=@IsLocked where [TicketStatusID] = @TicketStatusID",
						new SqlParameter("@TicketStatusID", TicketStatusID), new SqlParameter("@EnglishName", EnglishName), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@SortOrder", SortOrder), new SqlParameter("@IsOpen", IsOpen), new SqlParameter("@IsActive", IsActive), new SqlParameter("@IsLocked", IsLocked));
			}
		}

		/// <summary>
		/// MySQL-specific code to construct and execute the query to save the current object to the database.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			//uses MySqlDirectProvider code
			using (MySqlConnection DataLayerConnectionProvider = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING))
			using (MySqlCommand DataLayerCommandProvider = new MySqlCommand())
			{
				// Inserts are serialized on a shared lock object, so only one MySQL insert using
				// this lock runs at a time. Updates are not serialized this way.
				if (IsNewRow)
				{
					//lock into a synchronized block so that no other saves run at the same time
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						// The connection is opened inside the lock, so its opening time counts
						// against the serialized section.
						DataLayerConnectionProvider.Open();
						//Create a parse-able command for the provider
						DataLayerCommandProvider.Connection = DataLayerConnectionProvider;
						DataLayerCommandProvider.CommandText = @"insert into " + TableName + @" (TicketStatusID, EnglishName, DisplayName, SortOrder, IsOpen, IsActive, IsLocked) 
												values (@TicketStatusID, @EnglishName, @DisplayName, @SortOrder, @IsOpen, @IsActive, @IsLocked)";
						DataLayerCommandProvider.CommandType = CommandType.Text;
						DataLayerCommandProvider.Parameters.Add("@TicketStatusID", TicketStatusID);
						DataLayerCommandProvider.Parameters.Add("@EnglishName", EnglishName);
						DataLayerCommandProvider.Parameters.Add("@DisplayName", DisplayName);
						DataLayerCommandProvider.Parameters.Add("@SortOrder", SortOrder);
						// Booleans are sent as 1/0 integers for MySQL rather than as bool values.
						DataLayerCommandProvider.Parameters.Add("@IsOpen", (IsOpen) ? 1 : 0);
						DataLayerCommandProvider.Parameters.Add("@IsActive", (IsActive) ? 1 : 0);
						DataLayerCommandProvider.Parameters.Add("@IsLocked", (IsLocked) ? 1 : 0);
						DataLayerCommandProvider.ExecuteNonQuery();
					}
					IsNewRow = false;
				}
				else
				{
					DataLayerConnectionProvider.Open();
					//Create a parse-able command for the provider
					DataLayerCommandProvider.Connection = DataLayerConnectionProvider;
					DataLayerCommandProvider.CommandText = @"update " + TableName + @" set EnglishName=@EnglishName, DisplayName=@DisplayName, SortOrder=@SortOrder, IsOpen=@IsOpen, IsActive=@IsActive, IsLocked=@IsLocked where TicketStatusID = @TicketStatusID";
					DataLayerCommandProvider.CommandType = CommandType.Text;
					DataLayerCommandProvider.Parameters.Add("@TicketStatusID", TicketStatusID);
					DataLayerCommandProvider.Parameters.Add("@EnglishName", EnglishName);
					DataLayerCommandProvider.Parameters.Add("@DisplayName", DisplayName);
					DataLayerCommandProvider.Parameters.Add("@SortOrder", SortOrder);
					DataLayerCommandProvider.Parameters.Add("@IsOpen", (IsOpen) ? 1 : 0);
					DataLayerCommandProvider.Parameters.Add("@IsActive", (IsActive) ? 1 : 0);
					DataLayerCommandProvider.Parameters.Add("@IsLocked", (IsLocked) ? 1 : 0);
					DataLayerCommandProvider.ExecuteNonQuery();
				}
			}
		}
		#endregion

		#region Static Load By Key(s)
		/// <summary>
		/// Loads the current object with new data from the database by querying a record from the TicketStatuses table by key, returning true if successful, and false if the record could not be found.
		/// </summary>
		private bool Load(int TicketStatusID_In)
		{
			bool result = false;

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						result = Load_SQL(TicketStatusID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						result = Load_MySQLDirect(TicketStatusID_In);
						break;
				}
			}

			// Flags are cleared even when no row was found.
			ClearChangedFlags();
			return result;
		}
		/// <summary>
		/// SQL-Server-specific code to construct and execute the query to load the TicketStatus record in this object from the database.
		/// </summary>
		private bool Load_SQL(int TicketStatusID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [TicketStatusID] = @TicketStatusID", new SqlParameter("@TicketStatusID", TicketStatusID_In)))
			{
				// Clear runs only after a row is found, so a missing key leaves the object's
				// current values as they were.
				if (!reader.Read())
					return false;

				Clear();
				FillRow(reader);
				return true;
			}
		}
		/// <summary>
		/// MySQL-specific code to construct and execute the query to load the TicketStatus record in this object from the database.
		/// </summary>
		private bool Load_MySQLDirect(int TicketStatusID_In)
		{
			using (MySqlConnection DataLayerConnectionProvider = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING))
			using (MySqlCommand DataLayerCommandProvider = new MySqlCommand())
			{
				DataLayerConnectionProvider.Open();

				//Create a parse-able command for the provider
				DataLayerCommandProvider.Connection = DataLayerConnectionProvider;
				DataLayerCommandProvider.CommandText = "select * from " + TableName + " where TicketStatusID = @TicketStatusID";
				DataLayerCommandProvider.CommandType = CommandType.Text;

				FillMySQLParams(DataLayerCommandProvider, new MySqlParameter("@TicketStatusID", TicketStatusID_In));

				using (MySqlDataReader reader = DataLayerCommandProvider.ExecuteReader())
				{
					// Both a null reader and an empty result mean "not found".
					if (reader == null || !reader.Read())
						return false;

					Clear();
					FillRow(reader);
					return true;
				}
			}
		}
		#endregion
		
		#region Static Load Method
		/// <summary>
		/// Given a TicketStatusID, returns a newly constructed TicketStatus object from the database populated with data from the table TicketStatuses.
		/// </summary>
		public static TicketStatusEntity Get(int TicketStatusID_In)
		{
			TicketStatusEntity result = new TicketStatusEntity();

			// Load returns false when the key is absent, and in that case Get returns null rather
			// than an empty entity.
			bool bSuccess = result.Load(TicketStatusID_In);
			if (!bSuccess)
				result = null;
			return result;
		}
		#endregion
		
		#region Static Load From Data Readers
		/// <summary>
		/// Uses the data in the current record of the specified data reader to set the field values for this object.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			// The MySQL path maps DBNull to the type's default value. The SQL Server path casts
			// directly, and casting DBNull to int or string throws.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				//null columns come back as DBNull, in which case the default values are assigned
				object val = reader["TicketStatusID"];
				if (val == DBNull.Value)
					this.TicketStatusID = 0;
				else
					this.TicketStatusID = Convert.ToInt32(val);
				val = reader["EnglishName"];
				if (val == DBNull.Value)
					this.EnglishName = string.Empty;
				else
					this.EnglishName = val.ToString();
				val = reader["DisplayName"];
				if (val == DBNull.Value)
					this.DisplayName = string.Empty;
				else
					this.DisplayName = val.ToString();
				val = reader["SortOrder"];
				if (val == DBNull.Value)
					this.SortOrder = 0;
				else
					this.SortOrder = Convert.ToInt32(val);
				val = reader["IsOpen"];
				if (val == DBNull.Value)
					this.IsOpen = false;
				else
					this.IsOpen = Convert.ToBoolean(val);
				val = reader["IsActive"];
				if (val == DBNull.Value)
					this.IsActive = false;
				else
					this.IsActive = Convert.ToBoolean(val);
				val = reader["IsLocked"];
				if (val == DBNull.Value)
					this.IsLocked = false;
				else
					this.IsLocked = Convert.ToBoolean(val);
			}
			else
			{
				this.TicketStatusID = (int) reader["TicketStatusID"];
				this.EnglishName = (string) reader["EnglishName"];
				this.DisplayName = (string) reader["DisplayName"];
				this.SortOrder = (int) reader["SortOrder"];
				this.IsOpen = Convert.ToBoolean(reader["IsOpen"]);
				this.IsActive = Convert.ToBoolean(reader["IsActive"]);
				this.IsLocked = Convert.ToBoolean(reader["IsLocked"]);
			}

			// A filled row counts as existing, so a later Save on this object runs an update.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Populates a list of TicketStatus objects from the specified SQL query
		/// </summary>
		public static List<TicketStatusEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketStatusEntity> result;
			using (new DataLayerImpersonate())
			{
				// Every database type other than MySQLDirect takes the SQL Server path here.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					result = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
					result = GetListFromQuery_SQL(query, new string[0], parameters);
			}

			return result;
		}

		/// <summary>
		/// SQL-specific code to fill a list of TicketStatus objects from the specified SQL query
		/// </summary>
		public static List<TicketStatusEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketStatusEntity> result = new List<TicketStatusEntity>();

			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					TicketStatusEntity temp = new TicketStatusEntity();
					temp.FillRow(reader);
					// Each name in extras must be a column of the result set, because reading a
					// column that is not there throws.
					foreach(string extra in extras)
						temp.htExtras[extra] = reader[extra];
					result.Add(temp);
				}
			}
			return result;
		}

		/// <summary>
		/// MySQL-specific code to fill a list of TicketStatus objects from the specified SQL query
		/// </summary>
		public static List<TicketStatusEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketStatusEntity> result = new List<TicketStatusEntity>();

			// The query text and its SqlParameters are converted into their MySQL forms before
			// execution.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			using (MySqlConnection DataLayerConnectionProvider = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING))
			using (MySqlCommand DataLayerCommandProvider = new MySqlCommand())
			{
				DataLayerConnectionProvider.Open();

				//Create a parse-able command for the provider
				DataLayerCommandProvider.Connection = DataLayerConnectionProvider;
				DataLayerCommandProvider.CommandText = converted.query;
				DataLayerCommandProvider.CommandType = CommandType.Text;

				FillMySQLParams(DataLayerCommandProvider, converted.parameters);

				using (MySqlDataReader reader = DataLayerCommandProvider.ExecuteReader())
				{
					while (reader.Read())
					{
						TicketStatusEntity temp = new TicketStatusEntity();
						temp.FillRow(reader);
						foreach (string extra in extras)
							temp.htExtras[extra] = reader[extra];
						result.Add(temp);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A generic way of filling a list of TicketStatus objects with extra values from the specified SQL query
		/// </summary>
		public static List<TicketStatusEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return GetListFromQuery_MySQLDirect(query, extras, parameters);
					default:
						return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}
		#endregion

		#region Static Get Item from Query and List from Query

		/// <summary>
		/// Given a query with one or zero rows returned, returns a TicketStatus entity with the data from that result, or null.  If multiple rows are returned, only the first is used.
		/// </summary>
		public static TicketStatusEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketStatusEntity> theList = new List<TicketStatusEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						theList = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						theList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}

			// An unrecognized database type leaves the list empty, so it also yields null.
			if (theList.Count == 0)
				return null;

			return theList[0];
		}

		/// <summary>
		/// Gets all the rows in the database for this table
		/// </summary>
		public static List<TicketStatusEntity> GetAll()
		{
			return GetAll(null);
		}
		/// <summary>
		/// Gets all the rows in the database for this table
		/// </summary>
		public static List<TicketStatusEntity> GetAll(string orderby)
		{
			// The orderby text is appended unchanged, so it must be a valid ORDER BY expression
			// without the keywords.
			string endClause = "";
			if (!string.IsNullOrEmpty(orderby))
				endClause = " order by " + orderby;
            
			return GetListFromQuery("select * from " + TableName + endClause);
		}

		/// <summary>
		/// Gets a dictionary pairing of this object for quick lookup by key.
		/// </summary>
		public static Dictionary<int, TicketStatusEntity> GetDictionary()
		{
			Dictionary<int, TicketStatusEntity> result = new Dictionary<int, TicketStatusEntity>();
			List<TicketStatusEntity> allValues = GetAll();
			foreach (TicketStatusEntity e in allValues)
				result[e.TicketStatusID] = e;
			return result;
		}
		
		#endregion

		#region Static Get by Page

		/// <summary>
		/// A three-step paging method that wraps a query using a ranged query based on the resulting data (very efficient for non-MySQL data sources).  Returns a list of TicketStatus objects, and sets the totalItems by reference.
		/// The total items returned (in the "totalItems" field) will be equal to the total number of results in the database for the given query, regardless of the paging parameters.
		/// </summary>
		/// <param name="pageindex"><b>Zero-based</b> index of the current page</param>
		/// <param name="pagesize">How many results to display per page</param>
		/// <param name="totalItems"><b>Output</b> parameter.  Returns how many total results the query would return if all rows were contained in one page.</param>
		/// <param name="select">Columns to query, e.g. date_sent, email_subject</param>
		/// <param name="from">From clause and joins, e.g. Email join BehaviorTracking on Email.Email_Id = BehaviorTracking.Email_Id</param>
		/// <param name="orderby">Order By clause, e.g. Email.Datesent Desc (do not actually put the words ORDER BY in this string)</param>
		/// <param name="where">Where clause, e.g. Email.Datesent Desc (do not actually put the words WHERE in this string)</param>
		public static List<TicketStatusEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
			// Converts a page to a row offset. For example, pageindex 2 with pagesize 10 gives
			// skip 20 and take 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, @where, out totalItems, parms);
		}
		/// <summary>
		/// A three-step paging method that wraps a query using ranged queries based on the resulting data (very efficient for non-MySQL data sources).  Returns a list of TicketStatus objects, and sets the totalItems by reference.
		/// The total items returned (in the "totalItems" field) will be equal to the total number of results in the database for the given query, regardless of the paging parameters.
		/// </summary>
		/// <param name="skip"><b>Zero-based</b> index of the first result to retrieve</param>
		/// <param name="take">How many results to retrieve</param>
		/// <param name="totalItems"><b>Output</b> parameter.  Returns how many total results the query would return if all rows were contained in one range of results.</param>
		/// <param name="select">Columns to query, e.g. date_sent, email_subject</param>
		/// <param name="from">From clause and joins, e.g. Email join BehaviorTracking on Email.Email_Id = BehaviorTracking.Email_Id</param>
		/// <param name="orderby">Order By clause, e.g. Email.Datesent Desc (do not actually put the words ORDER BY in this string)</param>
		/// <param name="where">Where clause, e.g. Email.Datesent Desc (do not actually put the words WHERE in this string)</param>
		public static List<TicketStatusEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// A ranged query needs a defined order, so orderby is mandatory on both paths.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// One copy of the parameters is shared by the count query and the page query.
			List<SqlParameter> totalParms = new List<SqlParameter>(parms);

			//SELECT FOO,BAR FROM FOOS WHERE FOO=BAZ ORDER BY BAR ASC
			StringBuilder query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);

			// An empty result means no ranged form was produced. The fallback below loads every
			// matching row and slices the range in memory.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);
				// The total is counted with the same from and where clauses, so it ignores skip
				// and take.
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), totalParms.ToArray());
				return GetListFromQuery(rangedQuery, totalParms.ToArray());
			}
			else
			{
				query.Length = 0;
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					query.AppendFormat("order by {0} ", orderby);
				List<TicketStatusEntity> allEntries = new List<TicketStatusEntity>(GetListFromQuery(query.ToString(), totalParms.ToArray()));

				int fromIndex = skip;

				if (fromIndex >= allEntries.Count)
					return new List<TicketStatusEntity>(); //the entire range we want is not there

				// Clamps the range to the rows that exist. For example, 25 rows with skip 20 and
				// take 10 give a length of 5.
				int length = Math.Min(take, allEntries.Count - fromIndex);
				List<TicketStatusEntity> result = new List<TicketStatusEntity>();
				result.AddRange(allEntries.GetRange(fromIndex, length));
				totalItems = allEntries.Count;
				return result;
			}
		}

		#endregion
	}
}
