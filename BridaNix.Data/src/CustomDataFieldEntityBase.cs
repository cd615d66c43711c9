using System;
using System.Data;
using System.Data.SqlClient;
using CoreLab.MySql;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// The class is marked Serializable so that instances can be serialized along with their change
	/// flags and extra values.
	/// </summary>
	[Serializable]
	public class CustomDataFieldEntityBase : EntityBase
	{
		#region Constants

		/// <summary>
		/// This constant is meant to be used when doing inserts, updates, and deletes.
		/// It will match any key.  This constant is useful when dealing with tables
		/// that have no primary key.
		/// </summary>
		public const int DBNOKEY = 0;

		#endregion

		#region Row State

		/// <summary>
		/// A new instance is treated as a new row, so its first Save inserts it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// The extra values are keyed case-insensitively, so "Total" and "total" refer to the same
		/// entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#endregion


		#region Table Name

		/// <summary>
		/// Gets either the fully qualified or non-qualified table name.
		/// </summary>
		/// <returns>Table name.</returns>
		public static string TableName
		{
			get
			{
				// SQL Server gets the schema-qualified bracketed name, and MySQL gets the prefixed
				// name with no brackets.
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "CustomDataFields" + "]";
				else
					return Constants.DBPrefix + "CustomDataFields";
			}
		}

		#endregion

		//
		// Fields
		//
		#region CustomFieldID

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CustomFieldID = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomFieldID = false;

		/// <summary>
		/// Gets or sets CustomFieldID
		/// </summary>
		public int CustomFieldID
		{
			[DebuggerStepThrough]
			get
			{
				return _CustomFieldID;
			}
			[DebuggerStepThrough]
			set
			{
				// Unlike the string fields, this flag is re-evaluated on every assignment, but it
				// is still only ever raised here, never lowered.
				if (value != this._CustomFieldID)
					this.changeFlag_CustomFieldID = true;

				this._CustomFieldID = value;
			}
		}

		#endregion

		#region DisplayName

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName = false;

		/// <summary>
		/// Gets or sets DisplayName
		/// </summary>
		public string DisplayName
		{
			[DebuggerStepThrough]
			get
			{
				return _DisplayName;
			}
			[DebuggerStepThrough]
			set
			{
				// Once this flag is set it stays set until ClearChangedFlags runs, so setting the
				// value back to what was loaded still counts as a change.
				if (!changeFlag_DisplayName && value != this._DisplayName)
					this.changeFlag_DisplayName = true;

				this._DisplayName = value;
			}
		}

		#endregion

		#region DataType

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DataType = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DataType = false;

		/// <summary>
		/// Gets or sets DataType
		/// </summary>
		public int DataType
		{
			[DebuggerStepThrough]
			get
			{
				return _DataType;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._DataType)
					this.changeFlag_DataType = true;

				this._DataType = value;
			}
		}

		#endregion

		#region DefaultValue

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DefaultValue = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DefaultValue = false;

		/// <summary>
		/// Gets or sets DefaultValue
		/// </summary>
		public string DefaultValue
		{
			[DebuggerStepThrough]
			get
			{
				return _DefaultValue;
			}
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_DefaultValue && value != this._DefaultValue)
					this.changeFlag_DefaultValue = true;

				this._DefaultValue = value;
			}
		}

		#endregion

		#region SpecialMapping

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _SpecialMapping = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SpecialMapping = false;

		/// <summary>
		/// Gets or sets SpecialMapping
		/// </summary>
		public string SpecialMapping
		{
			[DebuggerStepThrough]
			get
			{
				return _SpecialMapping;
			}
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_SpecialMapping && value != this._SpecialMapping)
					this.changeFlag_SpecialMapping = true;

				this._SpecialMapping = value;
			}
		}

		#endregion

		#region Options

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Options = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Options = false;

		/// <summary>
		/// Gets or sets Options
		/// </summary>
		public string Options
		{
			[DebuggerStepThrough]
			get
			{
				return _Options;
			}
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_Options && value != this._Options)
					this.changeFlag_Options = true;

				this._Options = value;
			}
		}

		#endregion

		#region IsGlobal

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsGlobal = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsGlobal = false;

		/// <summary>
		/// Gets or sets IsGlobal
		/// </summary>
		public bool IsGlobal
		{
			[DebuggerStepThrough]
			get
			{
				return _IsGlobal;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._IsGlobal)
					this.changeFlag_IsGlobal = true;

				this._IsGlobal = value;
			}
		}

		#endregion


		//
		// Methods
		//

		/// <summary>
		/// Creates a comma delimited  list of the column names.
		/// </summary>
		/// <param name="tableNameToUse">Table name to use in the select statement</param>
		/// <returns>Comma delimited list of column names in the table</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// With "t" as the table name this gives "t.[CustomFieldID],t.[DisplayName],...", and
			// with null or empty it gives the bare bracketed names.
			return String.Format("{0}[CustomFieldID],{0}[DisplayName],{0}[DataType],{0}[DefaultValue],{0}[SpecialMapping],{0}[Options],{0}[IsGlobal]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}
		
		#region Dynamic Field Routines
		/// <summary>
		/// <para>Get a dynamic field from the CustomFields table. Custom Fields are defined in the CustomFields table and are </para>
		/// <para>basically columns in a row. They are known at run-time, whereas most data layer fields are always known.</para>
		/// </summary>
		/// <param name="fieldName">Name of the field to retrieve from the database.</param>
		/// <returns>Value of the field</returns>
		public object GetCustomField(string fieldName)
		{
			object returnVal = null;

			// A missing name returns null, so a stored null and an absent field look the same to
			// the caller.
			htExtras.TryGetValue(fieldName, out returnVal);

			return returnVal;
		}
        
		/// <summary>
		/// Add a dynamic field that contains info from the CustomFields table
		/// </summary>
		/// <param name="fieldName">Field name to add</param>
		/// <param name="fieldValue">Value of the field to add</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Adding an existing name replaces its value.
			htExtras[fieldName] = fieldValue;
		}
		#endregion
        
		#region Clear/ClearChangedFlags
		/// <summary>
		/// Initializes all the variables in the object to default values.
		/// </summary>
		public void Clear()
		{
			// The fields are set through their properties, which can raise change flags;
			// ClearChangedFlags below lowers them again.
			this.CustomFieldID = 0;
			this.DisplayName = string.Empty;
			this.DataType = 0;
			this.DefaultValue = string.Empty;
			this.SpecialMapping = string.Empty;
			this.Options = string.Empty;
			this.IsGlobal = false;

			this.ClearChangedFlags();
			this.IsNewRow = true;
		}

		/// <summary>
		/// Clears the changed variable flags.  This is used within the Save() method and typically
		/// not used in client code.
		/// </summary>
		public void ClearChangedFlags()
		{
			this.changeFlag_CustomFieldID = false;
			this.changeFlag_DisplayName = false;
			this.changeFlag_DataType = false;
			this.changeFlag_DefaultValue = false;
			this.changeFlag_SpecialMapping = false;
			this.changeFlag_Options = false;
			this.changeFlag_IsGlobal = false;
		}
		#endregion
        
		#region Parameter Fill Functions

		#region Internal SQL Direct Functions
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// Passing a null array adds no parameters.
			if (ps == null)
				return;

			foreach (MySqlParameter param in ps)
				cmd.Parameters.Add(param);
		}
		#endregion
		#endregion
        
		#region Delete

		/// <summary>
		/// Deletes the CustomDataFieldEntity with the given CustomFieldID from the database
		/// </summary>
		protected static void Delete(Int32 CustomFieldID_In)
		{
			SqlParameter[] parameters = new SqlParameter[]{
						new SqlParameter("@customfieldid", CustomFieldID_In)
					};

			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomFieldID=@customfieldid", parameters);
		}
		#endregion


		#region Save
		/// <summary>
		/// Saves this instance to the database.  This handles both new rows
		/// which imply inserts to the database and existing rows which imply updating
		/// an existing row in the database.  If this instance is a new row, CustomFieldID will contain the value that is
		/// the primary key in the database after the save.
		/// </summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();

				// The change flags are cleared after the save runs, so a second Save with no edits
				// sends the same values again.
				this.ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				// The insert and the Scope_Identity select run as one batch on one command, so the
				// identity read back belongs to this insert. The value comes back as a numeric
				// type, so it is parsed through its string form rather than cast to int.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([DisplayName], [DataType], [DefaultValue], [SpecialMapping], [Options], [IsGlobal]) values (@DisplayName, @DataType, @DefaultValue, @SpecialMapping, @Options, @IsGlobal);  select Scope_Identity() as CustomFieldID;"
,new SqlParameter("@DisplayName", DisplayName),
												new SqlParameter("@DataType", DataType),
												(string.IsNullOrEmpty(DefaultValue)) ? new SqlParameter("@DefaultValue", DBNull.Value) : new SqlParameter("@DefaultValue", DefaultValue),
												(string.IsNullOrEmpty(SpecialMapping)) ? new SqlParameter("@SpecialMapping", DBNull.Value) : new SqlParameter("@SpecialMapping", SpecialMapping),
												(string.IsNullOrEmpty(Options)) ? new SqlParameter("@Options", DBNull.Value) : new SqlParameter("@Options", Options),
												new SqlParameter("@IsGlobal", IsGlobal)))
				{
					reader.Read();

					this.CustomFieldID = int.Parse(reader["CustomFieldID"].ToString());
				}
				// The row is marked as existing only after the new key has been read, so a later
				// Save issues an update against that key.
				this.IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [DisplayName]=@DisplayName, [DataType]=@DataType, [DefaultValue]=@DefaultValue, [SpecialMapping]=@SpecialMapping, [Options]=@Options, [IsGlobal]=@IsGlobal where [CustomFieldID] = @CustomFieldID"
,new SqlParameter("@DisplayName", DisplayName),
										new SqlParameter("@DataType", DataType),
										(string.IsNullOrEmpty(DefaultValue)) ? new SqlParameter("@DefaultValue", DBNull.Value) : new SqlParameter("@DefaultValue", DefaultValue),
										(string.IsNullOrEmpty(SpecialMapping)) ? new SqlParameter("@SpecialMapping", DBNull.Value) : new SqlParameter("@SpecialMapping", SpecialMapping),
										(string.IsNullOrEmpty(Options)) ? new SqlParameter("@Options", DBNull.Value) : new SqlParameter("@Options", Options),
										new SqlParameter("@IsGlobal", IsGlobal),
										new SqlParameter("@CustomFieldID", CustomFieldID));
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;

			try
			{

				if (this.IsNewRow)
				{
					bool saveLockTaken = false;
					try
					{
						// New MySQL rows are inserted under a lock that all saves share, and
						// InsertId is read from the same command before the lock is released.
						System.Threading.Monitor.Enter(DataLayerGenerator_Settings.ensureNoOtherSaves, ref saveLockTaken);

						cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						cn.Open();

						cmd = new MySqlCommand("insert into " + TableName + " (DisplayName, DataType, DefaultValue, SpecialMapping, Options, IsGlobal) values (@DisplayName, @DataType, @DefaultValue, @SpecialMapping, @Options, @IsGlobal)", cn);
						cmd.CommandType = System.Data.CommandType.Text;
						MySqlParameter param = null;
						param = cmd.Parameters.Add("@DisplayName", DisplayName);
						param = cmd.Parameters.Add("@DataType", DataType);
						if (this.DefaultValue == null || this.DefaultValue.Length == 0)
							param = cmd.Parameters.Add("@DefaultValue", DBNull.Value);
						else
							param = cmd.Parameters.Add("@DefaultValue", DefaultValue);
						if (this.SpecialMapping == null || this.SpecialMapping.Length == 0)
							param = cmd.Parameters.Add("@SpecialMapping", DBNull.Value);
						else
							param = cmd.Parameters.Add("@SpecialMapping", SpecialMapping);
						if (this.Options == null || this.Options.Length == 0)
							param = cmd.Parameters.Add("@Options", DBNull.Value);
						else
							param = cmd.Parameters.Add("@Options", Options);
						// The flag is sent as 1 or 0 rather than as a bool parameter.
						param = cmd.Parameters.Add("@IsGlobal", (IsGlobal ? 1 : 0));

						cmd.ExecuteNonQuery();
						CustomFieldID = Convert.ToInt32(cmd.InsertId);
					}
					finally
					{
						// The lock is released only if Enter actually took it, which keeps Exit
						// from throwing when Enter failed.
						if (saveLockTaken)
							System.Threading.Monitor.Exit(DataLayerGenerator_Settings.ensureNoOtherSaves);
					}

					this.IsNewRow = false;
				}
				else
				{
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();
					cmd = new MySqlCommand("update " + TableName + " set DisplayName=@DisplayName, DataType=@DataType, DefaultValue=@DefaultValue, SpecialMapping=@SpecialMapping, Options=@Options, IsGlobal=@IsGlobal where CustomFieldID = @CustomFieldID", cn);
					cmd.CommandType = System.Data.CommandType.Text;
					MySqlParameter param = null;
					// MySQL parameters are bound by name, so their order does not have to match
					// the order in the statement.
					param = cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
					param = cmd.Parameters.Add("@DisplayName", DisplayName);
					param = cmd.Parameters.Add("@DataType", DataType);
					if (this.DefaultValue == null || this.DefaultValue.Length == 0)
						param = cmd.Parameters.Add("@DefaultValue", DBNull.Value);
					else
						param = cmd.Parameters.Add("@DefaultValue", DefaultValue);
					if (this.SpecialMapping == null || this.SpecialMapping.Length == 0)
						param = cmd.Parameters.Add("@SpecialMapping", DBNull.Value);
					else
						param = cmd.Parameters.Add("@SpecialMapping", SpecialMapping);
					if (this.Options == null || this.Options.Length == 0)
						param = cmd.Parameters.Add("@Options", DBNull.Value);
					else
						param = cmd.Parameters.Add("@Options", Options);
					param = cmd.Parameters.Add("@IsGlobal", (IsGlobal ? 1 : 0));

					cmd.ExecuteNonQuery();

				}
			}
			finally
			{
				// The command is disposed before its connection is closed, whether or not the save
				// threw.
				if (cmd != null) cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}
		}
		#endregion
		#region Load

		#region Load Overloads
		private bool Load(int CustomFieldID_In)
		{
			bool retVal = false;

			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					retVal = Load_SQL(CustomFieldID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					retVal = Load_MySQLDirect(CustomFieldID_In);
			}

			// Clear and FillRow raise change flags as they assign values, so the flags are cleared
			// here so a freshly loaded object reports no changes.
			this.ClearChangedFlags();

			return retVal;
		}

		#endregion

		#region Load Implementations
		private bool Load_SQL(int CustomFieldID_In)
		{
			using (SqlDataReader _reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [CustomFieldID] = @CustomFieldID"
, new SqlParameter("@CustomFieldID", CustomFieldID_In)
					))
			{
				// When no row matches, the method returns before Clear, so the object keeps its
				// current values and the caller gets false.
				if (!_reader.Read())
					return false;

				// Clear resets the fields and IsNewRow before FillRow overwrites them from the
				// row.
				Clear();

				FillRow(_reader);
			}

			return true;
		}

		private bool Load_MySQLDirect(int CustomFieldID_In)
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader dr = null;

			try
			{
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where CustomFieldID = @CustomFieldID", cn);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@CustomFieldID", CustomFieldID_In));

				dr = cmd.ExecuteReader();

				// A null reader is treated the same as an empty result.
				if (dr == null || !dr.Read())
					return false;

				Clear();

				FillRow(dr);
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}

			return true;
		}
		#endregion
		#endregion
		#region Get

		public static CustomDataFieldEntity Get(int CustomFieldID_In)
		{
			CustomDataFieldEntity _obj = new CustomDataFieldEntity();

			// Get returns null instead of a half-filled object when the key does not exist.
			if (!_obj.Load(CustomFieldID_In))
				_obj = null;

			return (_obj);
		}
		#endregion

		#region GetByCustomFieldID

		public static CustomDataFieldEntity GetByCustomFieldID(int CustomFieldID_In)
		{
			// This lookup goes through GetItemFromQuery rather than Load, so on MySQL the
			// SqlParameter is converted by ConvertParametersToMySQLDirect.
			return GetItemFromQuery("select * from " + TableName + " where CustomFieldID = @id",
													new SqlParameter("@id", CustomFieldID_In));
		}
		#endregion
		#region FillRow

		/// <summary>
		/// Fills all the fields in this CustomDataFieldEntity based on the content of the passed in reader.  It
		/// is expected that the reader will point at a record already - that Read() has been called.
		/// </summary>
		/// <param name="reader">Data reader</param>
		public void FillRow(IDataReader reader)
		{
			object columnValue;

			// The MySQL provider may return different CLR types than SQL Server, so every column
			// is passed through Convert and checked for NULL.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				columnValue = reader["CustomFieldID"];
				if (columnValue == DBNull.Value)
					CustomFieldID = 0;
				else
					CustomFieldID = Convert.ToInt32(columnValue);

				columnValue = reader["DisplayName"];
				if (columnValue == DBNull.Value)
					DisplayName = string.Empty;
				else
					DisplayName = columnValue.ToString();

				columnValue = reader["DataType"];
				if (columnValue == DBNull.Value)
					DataType = 0;
				else
					DataType = Convert.ToInt32(columnValue);

				columnValue = reader["DefaultValue"];
				if (columnValue == DBNull.Value)
					DefaultValue = string.Empty;
				else
					DefaultValue = columnValue.ToString();

				columnValue = reader["SpecialMapping"];
				if (columnValue == DBNull.Value)
					SpecialMapping = string.Empty;
				else
					SpecialMapping = columnValue.ToString();

				columnValue = reader["Options"];
				if (columnValue == DBNull.Value)
					Options = string.Empty;
				else
					Options = columnValue.ToString();

				columnValue = reader["IsGlobal"];
				if (columnValue == DBNull.Value)
					IsGlobal = false;
				else
					IsGlobal = Convert.ToBoolean(columnValue);

			}
			else
			{
				// On SQL Server these three columns are cast directly, so a NULL or a differently
				// typed value in CustomFieldID, DisplayName or DataType throws
				// InvalidCastException.
				CustomFieldID = (int)reader["CustomFieldID"];

				DisplayName = (string)reader["DisplayName"];

				DataType = (int)reader["DataType"];

				columnValue = reader["DefaultValue"];
				if (columnValue == DBNull.Value)
					DefaultValue = string.Empty;
				else
					DefaultValue = (string)columnValue;

				columnValue = reader["SpecialMapping"];
				if (columnValue == DBNull.Value)
					SpecialMapping = string.Empty;
				else
					SpecialMapping = (string)columnValue;

				columnValue = reader["Options"];
				if (columnValue == DBNull.Value)
					Options = string.Empty;
				else
					Options = (string)columnValue;

				// Convert.ToBoolean accepts both a bit column and an integer column holding 0 or
				// 1.
				IsGlobal = Convert.ToBoolean(reader["IsGlobal"]);
			}
			// A row filled from the database counts as existing, so a later Save updates it
			// instead of inserting it.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}
		#endregion

		#region Collection Generation

		#region private helper functions

		#region GetListFromQuery
		public static List<CustomDataFieldEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<CustomDataFieldEntity> list;

			using (new DataLayerImpersonate())
			{
				// Any database type other than MySQLDirect falls through to the SQL Server path.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				else
					list = GetListFromQuery_SQL(query, new string[] { }, parameters);
			}
            
			return list;
		}

		public static List<CustomDataFieldEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataFieldEntity> _list = new List<CustomDataFieldEntity>();

			using (SqlDataReader _reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (_reader.Read())
				{
					CustomDataFieldEntity _obj = new CustomDataFieldEntity();

					_obj.FillRow(_reader);

					// Each name in extras must be a column of the result set, or the reader
					// indexer throws.
					foreach (string s in extras)
						_obj.htExtras[s] = _reader[s];

					_list.Add(_obj);
				}
			}

			return _list;
		}

		public static List<CustomDataFieldEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{

			List<CustomDataFieldEntity> _list = new List<CustomDataFieldEntity>();

			// Queries and parameters are written in SQL Server form and rewritten here for MySQL
			// before they run.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);


			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader dr = null;

			try
			{
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(data.query, cn);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, data.parameters);
				dr = cmd.ExecuteReader();

				while (dr.Read())
				{
					CustomDataFieldEntity _obj = new CustomDataFieldEntity();

					_obj.FillRow(dr);

					foreach (string s in extras)
						_obj.htExtras[s] = dr[s];

					_list.Add(_obj);
				}
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}

			return _list;
		}

		public static List<CustomDataFieldEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataFieldEntity> list;

			using (new DataLayerImpersonate())
			{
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
		#endregion
		#region GetItemFromQuery
		public static CustomDataFieldEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<CustomDataFieldEntity> list = new List<CustomDataFieldEntity>();

			using (new DataLayerImpersonate())
			{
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

			// Only the first row is returned and any others are dropped; an empty result gives
			// null.
			if (list.Count == 0)
				return null;

			return list[0];
		}
		#endregion
		#endregion
		#region GetAll

		public static List<CustomDataFieldEntity> GetAll()
		{
			return GetAll(null);
		}

		public static List<CustomDataFieldEntity> GetAll(string orderby)
		{
			string orderByText = "";
			// The orderby text is appended to the statement exactly as given.
			if (!String.IsNullOrEmpty(orderby))
				orderByText = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + orderByText
															);
		}
		#endregion

		#region GetDictionary
		public static Dictionary<int, CustomDataFieldEntity> GetDictionary()
		{
			Dictionary<int, CustomDataFieldEntity> _objs = new Dictionary<int, CustomDataFieldEntity>();

			List<CustomDataFieldEntity> _list = GetAll();

			// If two rows share a CustomFieldID, the later row replaces the earlier one in the
			// dictionary.
			foreach (CustomDataFieldEntity _obj in _list)
				_objs[_obj.CustomFieldID] = _obj;

			return _objs;
		}
		#endregion

		#region GetListByPage

		/// <summary>
		/// Gets a collection of CustomDataFieldEntity objects given a specified page of the result set, and a specified page size
		/// </summary>
		/// <param name="pageindex">Zero based page index</param>
		/// <param name="pagesize">Number of records per page</param>
		/// <param name="select">Select list such as "[firstname],[lastname],[age]".  Columns should be qualified specified for query performance</param>
		/// <param name="from">From clause such as "[tablename] or should use full join statements such as "[tablename] t1 left join [tablename2] t2 on t1.foo=t2.foo</param>
		/// <param name="orderby">Optional order by clause (ORDER by clause is not specified by the WHERE clause param)</param>
		/// <param name="where">Optional where clause.  Should not include any ORDER BY inside the where clause. This can be entered in the ORDER by clause parameter if an order by is needed</param>
		/// <param name="totalItems">Out parameter of the number of total items in the overall results</param>
		/// <param name="parms">Parameters for the query</param>
		/// <returns>An array of CustomDataFieldEntity objects from the query and database</returns>
		public static List<CustomDataFieldEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// The page index is zero-based, so page 2 with 25 rows per page skips 50 rows.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		#endregion
		#region GetListByRange

		/// <summary>
		/// Gets a collection of CustomDataFieldEntity objects given a range to get (skip, take)
		/// </summary>
		/// <param name="skip">Number of records skip when returning results</param>
		/// <param name="take">Number of records to return in the result set</param>
		/// <param name="select">Select list such as "[firstname],[lastname],[age]".  Columns should be qualified specified for query performance</param>
		/// <param name="from">From clause such as "[tablename] or should use full join statements such as "[tablename] t1 left join [tablename2] t2 on t1.foo=t2.foo</param>
		/// <param name="orderby">Optional order by clause (ORDER by clause is not specified by the WHERE clause param)</param>
		/// <param name="where">Optional where clause.  Should not include any ORDER BY inside the where clause. This can be entered in the ORDER by clause parameter if an order by is needed</param>
		/// <param name="totalItems">Out parameter of the number of total items in the overall results</param>
		/// <param name="parms">Parameters for the query</param>
		/// <returns>An array of CustomDataFieldEntity objects from the query and database</returns>
		public static List<CustomDataFieldEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;

			// An order is required because a page range has no stable meaning without one.
			if (String.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// The same parameter list is used for both the count query and the page query, so any
			// parameter named in where is available to both.
			List<SqlParameter> orderedParams = new List<SqlParameter>(parms);

			System.Text.StringBuilder sqlBuilder = new System.Text.StringBuilder();
			sqlBuilder.AppendFormat("select {1} from {0} ", from, select);

			if (!String.IsNullOrEmpty(where))
				sqlBuilder.AppendFormat("where {0} ", where);

			// ConvertToRangedQuery wraps the base select with the ordering and the skip and take
			// values.
			string sql = DataLayerShortcut.ConvertToRangedQuery(sqlBuilder.ToString(), orderby, skip, take);

			if (!String.IsNullOrEmpty(sql)) //this is null when the flavor doesn't have ranged queries
			{
				sqlBuilder.Length = 0;
				sqlBuilder.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where))
					sqlBuilder.AppendFormat("where {0} ", where);

				// totalItems counts every row matching where, not just the rows on the requested
				// page.
				totalItems = DataLayerShortcut.ExecuteScalar(sqlBuilder.ToString(), orderedParams.ToArray());

				return GetListFromQuery(sql, orderedParams.ToArray());
			}
			else
			{
				// Without ranged queries, every matching row is loaded and the page is cut out in
				// memory.
				sqlBuilder.Length = 0;
				sqlBuilder.AppendFormat("select {1} from {0} ", from, select);

				if (!String.IsNullOrEmpty(where))
					sqlBuilder.AppendFormat("where {0} ", where);

				if (!String.IsNullOrEmpty(orderby))
					sqlBuilder.AppendFormat("order by {0} ", orderby);

				List<CustomDataFieldEntity> _list = new List<CustomDataFieldEntity>(GetListFromQuery(sqlBuilder.ToString(), orderedParams.ToArray()));

				int _start = skip;
				// When skip is past the end, an empty list is returned and totalItems stays 0.
				if (_start >= _list.Count)
					return new List<CustomDataFieldEntity>();

				// With 60 rows, a skip of 50 and a take of 25, only 10 rows remain, so 10 are
				// taken.
				int _take = Math.Min(take, _list.Count - _start);

				List<CustomDataFieldEntity> _listByRange = new List<CustomDataFieldEntity>();
				_listByRange.AddRange(_list.GetRange(_start, _take));

				// In this path totalItems is the full count of rows that were loaded.
				totalItems = _list.Count;

				return _listByRange;
			}
		}
		#endregion
		#endregion
	}
}
