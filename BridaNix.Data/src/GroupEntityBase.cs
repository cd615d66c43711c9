/*
 * Maps one row of the prefixed Groups table, keyed by DepartmentID and GroupID together, to an
 * object, and loads, saves, deletes and lists such rows on SQL Server or MySQL. Each public entry
 * point reads DataLayerGenerator_Settings on every call to pick the database path, and most wrap
 * the work in a DataLayerImpersonate scope. Property setters raise per-column change flags.
 * FillRow copies a reader row into the properties and then clears those flags. IsNewRow decides
 * whether Save inserts or updates. The list methods build one GroupEntity per result row through
 * FillRow and can copy extra columns into a case-insensitive dictionary of custom fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// Keeps column values in private fields, each paired with a protected change flag that its
	/// setter raises. The flags are only reset by ClearChangedFlags, which Clear, Save, Load and
	/// FillRow call.
	/// </summary>
	[Serializable] 
	public class GroupEntityBase : EntityBase
	{
		#region Private Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _GroupName = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupName = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _GroupDescription = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupDescription = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDeleted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDeleted = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsFrontLine;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsFrontLine = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsInternal;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsInternal = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private short _AlertOption;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_AlertOption = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _AlertAddress = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_AlertAddress = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketDistributionMethod;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketDistributionMethod = false;
		#endregion

		#region Public Properties
		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, for example "[dbo].[" + prefix
		/// + "Groups]". Otherwise it is the bare prefixed name, because MySQL does not accept
		/// square brackets. Every query in this class is built from this value.
		/// </summary>
		public static string TableName
		{
			get
            {
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "Groups]";
				}
				else
				{
					return Constants.DBPrefix + "Groups";
				}
			}
		}

		
		public int DepartmentID
		{
			[DebuggerStepThrough]
			get
			{ 
					return _DepartmentID;
			}
			[DebuggerStepThrough]
			set
			{
				// The flag is raised only when the value really differs, so assigning the current
				// value leaves an unchanged column unmarked.
				if (value != _DepartmentID) changeFlag_DepartmentID = true;
				_DepartmentID = value;
			}
		}
		
		public int GroupID
		{
			[DebuggerStepThrough]
			get
			{ 
					return _GroupID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _GroupID) changeFlag_GroupID = true;
				_GroupID = value;
			}
		}
		
		
		public string GroupName
		{
			[DebuggerStepThrough]
			get
			{ 
					return _GroupName;
			}
			[DebuggerStepThrough]
			set
			{
				// The flag test comes first, so once the flag is set the string comparison is
				// skipped. C# string != compares by value, so an equal but separate string does
				// not mark the column.
				if ((!changeFlag_GroupName) && (value != _GroupName)) changeFlag_GroupName = true;
				_GroupName = value;
			}
		}
		
		
		public string GroupDescription
		{
			[DebuggerStepThrough]
			get
			{ 
					return _GroupDescription;
			}
			[DebuggerStepThrough]
			set
			{
				if ((!changeFlag_GroupDescription) && (value != _GroupDescription)) changeFlag_GroupDescription = true;
				_GroupDescription = value;
			}
		}
		
		
		public bool IsDeleted
		{
			[DebuggerStepThrough]
			get
			{ 
					return _IsDeleted;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _IsDeleted) changeFlag_IsDeleted = true;
				_IsDeleted = value;
			}
		}
		
		
		public bool IsFrontLine
		{
			[DebuggerStepThrough]
			get
			{ 
					return _IsFrontLine;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _IsFrontLine) changeFlag_IsFrontLine = true;
				_IsFrontLine = value;
			}
		}
		
		
		public bool IsInternal
		{
			[DebuggerStepThrough]
			get
			{ 
					return _IsInternal;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _IsInternal) changeFlag_IsInternal = true;
				_IsInternal = value;
			}
		}
		
		
		public short AlertOption
		{
			[DebuggerStepThrough]
			get
			{ 
					return _AlertOption;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _AlertOption) changeFlag_AlertOption = true;
				_AlertOption = value;
			}
		}
		
		
		public string AlertAddress
		{
			[DebuggerStepThrough]
			get
			{ 
					return _AlertAddress;
			}
			[DebuggerStepThrough]
			set
			{
				if ((!changeFlag_AlertAddress) && (value != _AlertAddress)) changeFlag_AlertAddress = true;
				_AlertAddress = value;
			}
		}
		
		
		public int TicketDistributionMethod
		{
			[DebuggerStepThrough]
			get
			{ 
					return _TicketDistributionMethod;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != _TicketDistributionMethod) changeFlag_TicketDistributionMethod = true;
				_TicketDistributionMethod = value;
			}
		}
		
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the column names from the Table Groups that are mapped to the members of this entity
		/// </summary>
		/// <returns>Column names</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Adds the given table name or alias and a dot before each bracketed column. For "g"
			// the result starts "g.[DepartmentID],g.[GroupID],...". For null or empty the names
			// are left bare. The brackets are added whatever the database type.
			return string.Format("{0}[DepartmentID]," +
			                                 "{0}[GroupID]," +
			                                 "{0}[GroupName]," +
			                                 "{0}[GroupDescription]," +
			                                 "{0}[IsDeleted]," +
			                                 "{0}[IsFrontLine]," +
			                                 "{0}[IsInternal]," +
			                                 "{0}[AlertOption]," +
			                                 "{0}[AlertAddress]," +
			                                 "{0}[TicketDistributionMethod]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
			
		/// <summary>
		/// Gets the value of a custom field with the specified name.
		/// </summary>
		/// <param name="fieldName">Custom field name.</param>
		/// <returns>Value of custom field.</returns>
		public object GetCustomField(string fieldName)
		{
			object o;
			// A missing name leaves o at its default, so an unknown field gives null rather than
			// an exception. A null name makes the Dictionary throw ArgumentNullException.
			htExtras.TryGetValue(fieldName, out o);
			return o;
		}

		/// <summary>
		/// Adds a custom field with the specified value.
		/// </summary>
		/// <param name="fieldName">Custom field name - used to reference the value.</param>
		/// <param name="fieldValue">Custom field value.</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Indexer assignment adds a new name or overwrites an existing one, so a duplicate
			// name keeps only the last value.
			htExtras[fieldName] = fieldValue;
		}	
			
		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			// Resets each column through its setter, which raises change flags for every value
			// that was not already the default. The flags are then cleared, so a cleared object
			// reports no changes.
			DepartmentID = 0;
			GroupID = 0;
			GroupName = string.Empty;
			GroupDescription = string.Empty;
			IsDeleted = false;
			IsFrontLine = false;
			IsInternal = false;
			AlertOption = 0;
			AlertAddress = string.Empty;
			TicketDistributionMethod = 0;
			
			ClearChangedFlags();
		
			// Marks the object as unsaved, so the next Save inserts instead of updating.
			IsNewRow = true;
		}
		
		/// <summary>
		/// Clears the changed flags for each field.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_GroupName = false;
			changeFlag_GroupDescription = false;
			changeFlag_IsDeleted = false;
			changeFlag_IsFrontLine = false;
			changeFlag_IsInternal = false;
			changeFlag_AlertOption = false;
			changeFlag_AlertAddress = false;
			changeFlag_TicketDistributionMethod = false;
		}
		#endregion
		
		#region Protected Methods
		
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing and leaves the command with no parameters.
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		#endregion

		public GroupEntityBase()
		{
		}


	
		public const int DBNOKEY = 0;
		
		#region Data Access Methods

		#region Delete
		
		protected static void Delete(int DepartmentID_In, int GroupID_In)
		{
			// Deletes by the composite key through DataLayerShortcut, without a
			// DataLayerImpersonate scope, and does not touch any object in memory.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where DepartmentID=@departmentid and GroupID=@groupid", 
            	new SqlParameter("@departmentid", DepartmentID_In),
                new SqlParameter("@groupid", GroupID_In));
		}
		#endregion

		#region Save
		
		/// <summary>
		/// Saves this instance
		/// </summary>
		public virtual void Save()
		{
		    // Writes every column whatever the change flags say. If the configured type is neither
		    // SqlServer nor MySQLDirect, no statement runs, but the flags are still cleared below.
		    using (new DataLayerImpersonate())
		    {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
		        {
		            Save_SQL();
		        }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

		        // Runs only if the save did not throw, so after a failed save the flags still show
		        // which columns were changed.
		        ClearChangedFlags();
		    }
		}
		
		protected void Save_SQL()
		{            
			// A new row is inserted with all ten columns, so the caller must already have set both
			// key values. The database does not supply them.
			if (IsNewRow)
			{
			    using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
			        "insert into " + TableName + " ([DepartmentID], [GroupID], [GroupName], [GroupDescription], [IsDeleted], [IsFrontLine], [IsInternal], [AlertOption], [AlertAddress], [TicketDistributionMethod]) values (@DepartmentID, @GroupID, @GroupName, @GroupDescription, @IsDeleted, @IsFrontLine, @IsInternal, @AlertOption, @AlertAddress, @TicketDistributionMethod)",
			        new SqlParameter("@DepartmentID", DepartmentID), 
			        new SqlParameter("@GroupID", GroupID), 
			        new SqlParameter("@GroupName", GroupName), 
			        new SqlParameter("@GroupDescription", GroupDescription), 
			        new SqlParameter("@IsDeleted", IsDeleted), 
			        new SqlParameter("@IsFrontLine", IsFrontLine), 
			        new SqlParameter("@IsInternal", IsInternal), 
			        new SqlParameter("@AlertOption", AlertOption), 
			        new SqlParameter("@AlertAddress", AlertAddress), 
			        new SqlParameter("@TicketDistributionMethod", TicketDistributionMethod))) {
			        reader.Read();                    
			    }
			    // Reached only after the insert succeeded. From now on Save on this object issues
			    // an update.
			    IsNewRow = false;
			}
			else
			{
			    // DepartmentID and GroupID appear only in the where clause. Changing either one on
			    // a loaded object sends the update to the row with the new key, not the row that
			    // was loaded.
			    SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
			        "update " + TableName + " set [GroupName]=@GroupName, [GroupDescription]=@GroupDescription, [IsDeleted]=@IsDeleted, [IsFrontLine]=@IsFrontLine, [IsInternal]=@IsInternal, [AlertOption]=@AlertOption, [AlertAddress]=@AlertAddress, [TicketDistributionMethod]=@TicketDistributionMethod where [DepartmentID] = @DepartmentID and [GroupID] = @GroupID",
			        new SqlParameter("@DepartmentID", DepartmentID), 
			        new SqlParameter("@GroupID", GroupID), 
			        new SqlParameter("@GroupName", GroupName), 
			        new SqlParameter("@GroupDescription", GroupDescription), 
			        new SqlParameter("@IsDeleted", IsDeleted), 
			        new SqlParameter("@IsFrontLine", IsFrontLine), 
			        new SqlParameter("@IsInternal", IsInternal), 
			        new SqlParameter("@AlertOption", AlertOption), 
			        new SqlParameter("@AlertAddress", AlertAddress), 
			        new SqlParameter("@TicketDistributionMethod", TicketDistributionMethod));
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
	                // Only inserts take this shared lock, so within this process no two MySQL
	                // inserts run at the same time. Updates below run without it.
	                lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
	                {
	                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	                    conn.Open();
	                    cmd = new MySqlCommand("insert into " + TableName + " (DepartmentID, GroupID, GroupName, GroupDescription, IsDeleted, IsFrontLine, IsInternal, AlertOption, AlertAddress, TicketDistributionMethod) values (@DepartmentID, @GroupID, @GroupName, @GroupDescription, @IsDeleted, @IsFrontLine, @IsInternal, @AlertOption, @AlertAddress, @TicketDistributionMethod)", conn);
	                    cmd.CommandType = CommandType.Text;
	                    cmd.Parameters.Add("@DepartmentID", DepartmentID);
	                    cmd.Parameters.Add("@GroupID", GroupID);
	                    cmd.Parameters.Add("@GroupName", GroupName);
	                    cmd.Parameters.Add("@GroupDescription", GroupDescription);
	                    // Booleans are sent to MySQL as 1 or 0, not as bool values.
	                    cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
	                    cmd.Parameters.Add("@IsFrontLine", IsFrontLine ? 1 : 0);
	                    cmd.Parameters.Add("@IsInternal", IsInternal ? 1 : 0);
	                    cmd.Parameters.Add("@AlertOption", AlertOption);
	                    cmd.Parameters.Add("@AlertAddress", AlertAddress);
	                    cmd.Parameters.Add("@TicketDistributionMethod", TicketDistributionMethod);
	                    cmd.ExecuteNonQuery();
	                }
	                // Set outside the lock and only after ExecuteNonQuery returned. An exception
	                // skips this line, so the object still counts as new.
	                IsNewRow = false;
	            }
	            else
	            {
	                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	                conn.Open();
	                cmd = new MySqlCommand("update " + TableName + " set GroupName=@GroupName, GroupDescription=@GroupDescription, IsDeleted=@IsDeleted, IsFrontLine=@IsFrontLine, IsInternal=@IsInternal, AlertOption=@AlertOption, AlertAddress=@AlertAddress, TicketDistributionMethod=@TicketDistributionMethod where DepartmentID = @DepartmentID and GroupID = @GroupID", conn);
	                cmd.CommandType = CommandType.Text;
	                cmd.Parameters.Add("@DepartmentID", DepartmentID);
	                cmd.Parameters.Add("@GroupID", GroupID);
	                cmd.Parameters.Add("@GroupName", GroupName);
	                cmd.Parameters.Add("@GroupDescription", GroupDescription);
	                cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
	                cmd.Parameters.Add("@IsFrontLine", IsFrontLine ? 1 : 0);
	                cmd.Parameters.Add("@IsInternal", IsInternal ? 1 : 0);
	                cmd.Parameters.Add("@AlertOption", AlertOption);
	                cmd.Parameters.Add("@AlertAddress", AlertAddress);
	                cmd.Parameters.Add("@TicketDistributionMethod", TicketDistributionMethod);
	                cmd.ExecuteNonQuery();
	            }
	        }
	        finally
	        {
	            // Runs on success and on failure, releasing the command and connection opened on
	            // either branch.
	            if (cmd != null) cmd.Dispose();
	            if (conn != null)
	            {
	                conn.Close();
	                conn.Dispose();
	            }
	        }
	    }
		#endregion

		#region Load
		
		/// <summary>
		/// Loads field values into this class instance.
		/// </summary>
		/// <returns>'True' if the key query returned a matching record, 'False' otherwise</returns>
		private bool Load(int DepartmentID_In, int GroupID_In)
		{
		    bool success = false;
		    // Dispatches on the configured database type. For any other type neither loader runs
		    // and success stays false.
		    using (new DataLayerImpersonate()) {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
		        {
		            success = Load_SQL(DepartmentID_In, GroupID_In);
		        }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    success = Load_MySQLDirect(DepartmentID_In, GroupID_In);
                }
		    }
		    // Clears flags even when no row was found, so a failed load also wipes any pending
		    // change marks.
		    ClearChangedFlags();
		    return success;
		}
		
		private bool Load_SQL(int DepartmentID_In, int GroupID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, 
				CommandType.Text, "select * from " + TableName + " where [DepartmentID] = @DepartmentID and [GroupID] = @GroupID", 
				new SqlParameter("@DepartmentID", DepartmentID_In), 
				new SqlParameter("@GroupID", GroupID_In)))
			{            
				// No matching row leaves every property and IsNewRow as they were and reports
				// false.
				if(!reader.Read())   
				{
				    return false;
				}

                // Clear runs first so that anything FillRow does not set starts from defaults.
                // FillRow then sets IsNewRow back to false.
                Clear();
				
				FillRow(reader);
				
				reader.Close();
			}
			
		    return true;
		}

	    private bool Load_MySQLDirect(int DepartmentID_In, int GroupID_In)
	    {
	        MySqlConnection conn = null;
	        MySqlCommand cmd = null;
	        MySqlDataReader reader = null;

	        try
	        {
	            conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	            conn.Open();
	            cmd = new MySqlCommand("select * from " + TableName + " where DepartmentID = @DepartmentID and GroupID = @GroupID", conn);
	            cmd.CommandType = CommandType.Text;
	            FillMySQLParams(cmd,
	                new MySqlParameter("@DepartmentID", DepartmentID_In), 
	                new MySqlParameter("@GroupID", GroupID_In)
	            );
	            reader = cmd.ExecuteReader();
	            // The finally block still closes the reader, command and connection when this
	            // early return is taken.
	            if (reader == null || !reader.Read())
	            {
	                return false;
	            }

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
	            if (cmd != null) cmd.Dispose();
	            if (conn != null)
	            {
	                conn.Close();
	                conn.Dispose();
	            }
	        }
	        return true;
	    }
		
        /// <summary>
        /// Gets an entity populated by the specified key
        /// </summary>
        /// <returns>Entity or null if not found</returns>
		public static GroupEntity Get(int DepartmentID_In, int GroupID_In)
		{
			// Builds a new GroupEntity and keeps it only if Load found the row. Otherwise the
			// caller gets null, not an empty object.
			GroupEntity tmp = new GroupEntity();
		    if (!tmp.Load(DepartmentID_In, GroupID_In))
		        tmp = null;
            return tmp;
		}
		#endregion

        #region Fill From IDataReader
		/// <summary>
		/// Fills current entity instance with values in reader
		/// </summary>
		/// <param name="reader">Source of the values</param>
		public void FillRow(IDataReader reader)
		{
		    // The MySQL path turns DBNull into the default value (0, false or an empty string) and
		    // converts each value with Convert. This also accepts numeric column types other than
		    // the exact .NET type, such as a tinyint for a bool.
		    if (DataLayerGenerator_Settings.IsMySQLDirect)
		    {
		        object o = reader["DepartmentID"];
		        if (o == DBNull.Value) DepartmentID = default(int);
		        else DepartmentID = Convert.ToInt32(o);
		        o = reader["GroupID"];
		        if (o == DBNull.Value) GroupID = default(int);
		        else GroupID = Convert.ToInt32(o);
		        o = reader["GroupName"];
		        if (o == DBNull.Value) GroupName = string.Empty;
		        else GroupName = Convert.ToString(o);
		        o = reader["GroupDescription"];
		        if (o == DBNull.Value) GroupDescription = string.Empty;
		        else GroupDescription = Convert.ToString(o);
		        o = reader["IsDeleted"];
		        if (o == DBNull.Value) IsDeleted = default(bool);
		        else IsDeleted = Convert.ToBoolean(o);
		        o = reader["IsFrontLine"];
		        if (o == DBNull.Value) IsFrontLine = default(bool);
		        else IsFrontLine = Convert.ToBoolean(o);
		        o = reader["IsInternal"];
		        if (o == DBNull.Value) IsInternal = default(bool);
		        else IsInternal = Convert.ToBoolean(o);
		        o = reader["AlertOption"];
		        if (o == DBNull.Value) AlertOption = default(short);
		        else AlertOption = Convert.ToInt16(o);
		        o = reader["AlertAddress"];
		        if (o == DBNull.Value) AlertAddress = string.Empty;
		        else AlertAddress = Convert.ToString(o);
		        o = reader["TicketDistributionMethod"];
		        if (o == DBNull.Value) TicketDistributionMethod = default(int);
		        else TicketDistributionMethod = Convert.ToInt32(o);
		    }
		    else
		    {
		        // The SQL Server path uses direct casts, so each column must come back as exactly
		        // int, string or short. A DBNull or any other type raises InvalidCastException.
		        // The flag columns go through Convert.ToBoolean instead.
		        DepartmentID = (int) reader["DepartmentID"];
		        GroupID = (int) reader["GroupID"];
		        GroupName = (string) reader["GroupName"];
		        GroupDescription = (string) reader["GroupDescription"];
		        IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
		        IsFrontLine = Convert.ToBoolean(reader["IsFrontLine"]);
		        IsInternal = Convert.ToBoolean(reader["IsInternal"]);
		        AlertOption = (short) reader["AlertOption"];
		        AlertAddress = (string) reader["AlertAddress"];
		        TicketDistributionMethod = (int) reader["TicketDistributionMethod"];
		    }
		    // The values now match the stored row, so the object is marked as existing and the
		    // change flags raised by the setters above are cleared.
		    IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		#region Get List from query
		public static List<GroupEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
		    List<GroupEntity> list;
		    using (new DataLayerImpersonate()) {
                // Any type other than MySQLDirect, including unknown ones, goes through the SQL
                // Server path. No extra columns are captured.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
		        {
                    list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
		        }
                else
                {
                    list = GetListFromQuery_SQL(query, new string[] { }, parameters);
                }
		    }
            return list;
		}

        public static List<GroupEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<GroupEntity> list = new List<GroupEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    GroupEntity tmp = new GroupEntity();
                    tmp.FillRow(reader);
                    // Each name in extras must be a column in the result set, because
                    // reader[extra] throws for an unknown name. The value is stored as returned,
                    // DBNull included.
                    foreach (var extra in extras)
                        tmp.htExtras[extra] = reader[extra];
                    list.Add(tmp);
                }
            }
            return list;
        }

        public static List<GroupEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<GroupEntity> list = new List<GroupEntity>();
		    // The SqlParameter array and the query are first turned into MySQL form by the
		    // settings helper. The command uses the returned query and parameters, not the
		    // originals.
		    var convertedParameters = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
	        MySqlConnection conn = null;
	        MySqlCommand cmd = null;
	        MySqlDataReader reader = null;

	        try
	        {
	            conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	            conn.Open();
	            cmd = new MySqlCommand(convertedParameters.query, conn);
	            cmd.CommandType = CommandType.Text;
	            FillMySQLParams(cmd, convertedParameters.parameters);
	            reader = cmd.ExecuteReader();
	            // Each row gets its own GroupEntity filled through FillRow, so every item is
	            // marked as existing with no changed flags.
	            while (reader.Read())
            {
                GroupEntity tmp = new GroupEntity();
                tmp.FillRow(reader);
                foreach (var extra in extras)
                    tmp.htExtras[extra] = reader[extra];
                list.Add(tmp);
            }
        }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return list;
        }

        public static List<GroupEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<GroupEntity> list;
            using (new DataLayerImpersonate()) {
                // Same dispatch as GetListFromQuery, except that the named extra columns are
                // copied into each item's custom fields.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        list = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
			
            return list;
        }

        public static GroupEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<GroupEntity> list = new List<GroupEntity>();
            using (new DataLayerImpersonate())
	        {
	            // Only SqlServer and MySQLDirect are handled here. For any other type the list
	            // stays empty and the method returns null.
	            switch (DataLayerGenerator_Settings.type)
	            {
	                case DataLayerGenerator_DatabaseType.SqlServer:
	                    list = GetListFromQuery_SQL(query, new string[] { }, parameters);
	                    break;
	                case DataLayerGenerator_DatabaseType.MySQLDirect:
	                    list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
	                    break;
	            }
	        }
            // The whole result is read into the list and only the first row is returned, so the
            // query's order decides which row that is.
            if (list.Count == 0) return null;
            return list[0];
        }
		#endregion
		#region List From All
		public static List<GroupEntity> GetAll()
		{
			// A null order leaves the query without an order by clause, so the row order is
			// whatever the database returns.
			return GetAll(null);
	    }
        public static List<GroupEntity> GetAll(string orderby)
        {
            string orderByClause = "";
            // The order text is appended exactly as given, so it must be a valid SQL order by
            // expression.
            if (!string.IsNullOrEmpty(orderby))
                orderByClause = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + orderByClause);
        }
		
		#endregion
	    #region List by Page
	    public static List<GroupEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
	    {
	        // Page index counts from zero. For pageindex 2 and pagesize 10 the range skips 20 rows
	        // and takes 10.
	        return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
	    }
	    #endregion
      
	    #region List by Range
        public static List<GroupEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // An order is required because a range of rows only has a defined meaning over a fixed
            // order.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");
            List<SqlParameter> allParameters = new List<SqlParameter>(parms);
		    var sb = new StringBuilder();
		    sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);
            // The base query is handed to DataLayerShortcut to build a ranged form. A non-empty
            // result means the database itself can select the range.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                // The total count reuses the same from and where text and the same parameters as
                // the ranged query.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), allParameters.ToArray());
                return GetListFromQuery(rangedQuery, allParameters.ToArray());
            }
            
            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                sb.AppendFormat("order by {0} ", orderby);
            // Fallback when no ranged query was produced: every matching row is loaded in order
            // and the range is cut out in memory.
            List<GroupEntity> temp = new List<GroupEntity>(GetListFromQuery(sb.ToString(), allParameters.ToArray()));
            int startat = skip;
            // When skip is past the end, an empty list is returned and totalItems stays 0, not the
            // real row count.
            if (startat >= temp.Count)
                return new List<GroupEntity>();
            // With 25 rows, skip 20 and take 10, realtake is Math.Min(10, 5) = 5, so rows 20 to 24
            // are returned and totalItems becomes 25.
            int realtake = Math.Min(take, (temp.Count - startat));
            List<GroupEntity> ret = new List<GroupEntity>();
            ret.AddRange(temp.GetRange(startat, realtake));
            totalItems = temp.Count;
            return ret;
        }
        #endregion
		#region List By FK
		#region DepartmentID
		public static List<GroupEntity> GetByDepartmentID(int DepartmentID_In)
		{
	        // Returns every group whose DepartmentID matches the value, in no set order, through
	        // the configured database path.
	        return GetListFromQuery("select * from " + TableName + " where DepartmentID = @id",
	              new SqlParameter("@id", DepartmentID_In));
		}
		public static List<GroupEntity> GetByDepartmentID(int DepartmentID_In, string orderBy)
		{
	        // The orderBy text is added after "order by" exactly as written. A null or empty value
	        // leaves a bare "order by" at the end of the query.
	        return GetListFromQuery("select * from " + TableName + " where DepartmentID = @id order by " + orderBy,
	              new SqlParameter("@id", DepartmentID_In));
		}
		#endregion
		#endregion
		#endregion
    }
}
