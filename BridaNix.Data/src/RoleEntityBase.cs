/*
 * Maps one row of the Roles table to an object and moves it to and from either SQL Server or
 * MySQL, choosing the provider on each call from DataLayerGenerator_Settings. Each property setter
 * raises a per-column change flag, which stays set until ClearChangedFlags runs. IsNewRow decides
 * whether Save inserts or updates: it starts true, and FillRow or a successful insert turns it
 * false. Loading runs Get, then Load, then Load_SQL or Load_MySQLDirect, then Clear, then FillRow.
 * The list and paging methods build one entity per reader row through FillRow and may copy extra
 * columns into htExtras.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Microsoft.ApplicationBlocks.Data;

using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// This is a base entity class which supports the entity class.
	/// </summary>
	[Serializable]
	public class RoleEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;

		//Table name
		public static string TableName
		{
			// The name is rebuilt on every get. Under SQL Server it is schema-qualified and
			// bracketed; otherwise it is the bare prefixed name, which the MySQL statements use as
			// it stands.
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "Roles]";
				}
				else
				{
					return Constants.DBPrefix + "Roles";
				}
			}
		}
		/// <summary>
		/// Internal storage for property RoleID
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private short _RoleID;

		/// <summary>
		/// Property: RoleID
		/// DB type: smallint, null:False, primarykey:True, identity:False, readonly:False
		/// </summary>
		public short RoleID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _RoleID; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The flag is only ever raised here, never lowered. Setting the old value back
				// after a change still leaves the column marked as changed; only ClearChangedFlags
				// resets it.
				if (value != _RoleID) changeFlag_RoleID = true;
				_RoleID = value;
			}
		}

		/// <summary>
		/// Changeflag: RoleID
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RoleID;

		/// <summary>
		/// Internal storage for property RoleName
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _RoleName = string.Empty;

		/// <summary>
		/// Property: RoleName
		/// DB type: nvarchar(100), null:False, primarykey:False, identity:False, readonly:False
		/// </summary>
		public string RoleName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _RoleName; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Strings compare by value, and once the flag is true the comparison is skipped.
				// Example: "Admin" to "Editor" raises the flag, and going back to "Admin" keeps it
				// raised.
				if (!changeFlag_RoleName && (value != _RoleName)) changeFlag_RoleName = true;
				_RoleName = value;
			}
		}

		/// <summary>
		/// Changeflag: RoleName
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RoleName;

		/// <summary>
		/// Internal storage for property LoweredRoleName
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoweredRoleName = string.Empty;

		/// <summary>
		/// Property: LoweredRoleName
		/// DB type: nvarchar(100), null:False, primarykey:False, identity:False, readonly:False
		/// </summary>
		public string LoweredRoleName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _LoweredRoleName; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (!changeFlag_LoweredRoleName && (value != _LoweredRoleName)) changeFlag_LoweredRoleName = true;
				_LoweredRoleName = value;
			}
		}

		/// <summary>
		/// Changeflag: LoweredRoleName
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoweredRoleName;

		/// <summary>
		/// Internal storage for property RoleCategory
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _RoleCategory;

		/// <summary>
		/// Property: RoleCategory
		/// DB type: int, null:False, primarykey:False, identity:False, readonly:False
		/// </summary>
		public int RoleCategory
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _RoleCategory; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _RoleCategory) changeFlag_RoleCategory = true;
				_RoleCategory = value;
			}
		}

		/// <summary>
		/// Changeflag: RoleCategory
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RoleCategory;

		/// <summary>
		/// Internal storage for property Description
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Description = string.Empty;

		/// <summary>
		/// Property: Description
		/// DB type: nvarchar(255), null:True, primarykey:False, identity:False, readonly:False
		/// </summary>
		public string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Description; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Both save paths write an empty Description as NULL, and both load paths read
				// NULL back as an empty string, so storage does not tell empty and null apart.
				if (!changeFlag_Description && (value != _Description)) changeFlag_Description = true;
				_Description = value;
			}
		}

		/// <summary>
		/// Changeflag: Description
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Description;

		/// <summary>
		/// Internal storage for property DisplayOrder
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _DisplayOrder;

		/// <summary>
		/// Property: DisplayOrder
		/// DB type: int, null:False, primarykey:False, identity:False, readonly:False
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
		/// Changeflag: DisplayOrder
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayOrder;

		/// <summary>
		/// Internal storage for property IsCustomRole
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsCustomRole;

		/// <summary>
		/// Property: IsCustomRole
		/// DB type: bit, null:False, primarykey:False, identity:False, readonly:False
		/// </summary>
		public bool IsCustomRole
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsCustomRole; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _IsCustomRole) changeFlag_IsCustomRole = true;
				_IsCustomRole = value;
			}
		}

		/// <summary>
		/// Changeflag: IsCustomRole
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsCustomRole;

		/// <summary>
		/// Internal storage for property ApplyParentKbCategoryPermissions
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _ApplyParentKbCategoryPermissions;

		/// <summary>
		/// Property: ApplyParentKbCategoryPermissions
		/// DB type: bit, null:False, primarykey:False, identity:False, readonly:False
		/// </summary>
		public bool ApplyParentKbCategoryPermissions
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ApplyParentKbCategoryPermissions; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _ApplyParentKbCategoryPermissions) changeFlag_ApplyParentKbCategoryPermissions = true;
				_ApplyParentKbCategoryPermissions = value;
			}
		}

		/// <summary>
		/// Changeflag: ApplyParentKbCategoryPermissions
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ApplyParentKbCategoryPermissions;

		/// <summary>
		/// Return a list of all the columns prefixed with tableNameToUse + '.'
		/// </summary>
		/// <param name="tableNameToUse">Prefix, pass empty to not prefix the column names</param>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Example: "r" yields "r.[RoleID],r.[RoleName]," and so on up to
			// "r.[ApplyParentKbCategoryPermissions]". Null or empty yields the bracketed names
			// alone, and the brackets are used whatever the provider setting.
			return string.Format("{0}[RoleID],{0}[RoleName],{0}[LoweredRoleName],{0}[RoleCategory],{0}[Description],{0}[DisplayOrder],{0}[IsCustomRole],{0}[ApplyParentKbCategoryPermissions]", ((!string.IsNullOrEmpty(tableNameToUse) ? tableNameToUse + "." : "")));
		}

		/// <summary>
		/// True while the row has not yet been stored in the database
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Extra fields created by joins
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Returns null when the name was never added, because TryGetValue leaves value at its
		/// default. Names match case-insensitively, so "Total" and "TOTAL" reach the same entry.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object value;
			htExtras.TryGetValue(fieldName, out value);
			return value;
		}

		/// <summary>
		/// Overwrites any earlier value under the same case-insensitive name instead of throwing on
		/// a duplicate.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Every column is reset through its setter, which can raise change flags, so
		/// ClearChangedFlags must run after the assignments. IsNewRow becomes true, so a later Save
		/// inserts rather than updates; htExtras is left as it is.
		/// </summary>
		public void Clear()
		{
			RoleID = 0;
			RoleName = string.Empty;
			LoweredRoleName = string.Empty;
			RoleCategory = 0;
			Description = string.Empty;
			DisplayOrder = 0;
			IsCustomRole = false;
			ApplyParentKbCategoryPermissions = false;
			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_RoleID = false;
			changeFlag_RoleName = false;
			changeFlag_LoweredRoleName = false;
			changeFlag_RoleCategory = false;
			changeFlag_Description = false;
			changeFlag_DisplayOrder = false;
			changeFlag_IsCustomRole = false;
			changeFlag_ApplyParentKbCategoryPermissions = false;
		}

		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			// A null array adds nothing; otherwise the parameters are added in array order.
			if (ps == null) return;
			foreach (CoreLab.MySql.MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}

		protected static void Delete(
			short RoleID_In)
		{	
			string query = "delete from " + "" + "" + TableName + "" + " where RoleID=@roleid";
			SqlParameter[] p = new SqlParameter[]
			{
				new SqlParameter("@roleid", RoleID_In)
			};
			DataLayerShortcut.ExecuteNonQuery(query, p);
		}

		public virtual void Save()
		{
			// Both save paths run inside this scope. A provider type other than the two listed
			// matches no case, so nothing is written, yet the flags are still cleared.
			using (new DataLayerImpersonate())
			{
				switch (BridaNix.Data.DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer: Save_SQL(); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: Save_MySQLDirect(); break;
				}

			// Reached only when the save returns normally. An exception leaves the change flags
			// set, and after a failed insert it also leaves IsNewRow true.
			ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			//if new row then insert, else update
			if (IsNewRow)
			{
				// RoleID is among the written columns rather than generated by the table, so it
				// must be assigned before the first Save.
				string query = 
"insert into " + "" + "" + TableName + "" + " ([RoleID], [RoleName], [LoweredRoleName], [RoleCategory], [Description], [DisplayOrder], [IsCustomRole], [ApplyParentKbCategoryPermissions]) values (@RoleID, @RoleName, @LoweredRoleName, @RoleCategory, @Description, @DisplayOrder, @IsCustomRole, @ApplyParentKbCategoryPermissions)";
				SqlParameter[] p = new SqlParameter[]
				{
				new SqlParameter("@RoleID", RoleID),
				new SqlParameter("@RoleName", RoleName),
				new SqlParameter("@LoweredRoleName", LoweredRoleName),
				new SqlParameter("@RoleCategory", RoleCategory),
				string.IsNullOrEmpty(Description) ? new SqlParameter("@Description", DBNull.Value) : new SqlParameter("@Description", Description),
				new SqlParameter("@DisplayOrder", DisplayOrder),
				new SqlParameter("@IsCustomRole", IsCustomRole),
				new SqlParameter("@ApplyParentKbCategoryPermissions", ApplyParentKbCategoryPermissions)
				};
				// The insert runs through ExecuteReader; Read is called once, and the reader is
				// disposed before IsNewRow changes.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, p))
				{
					reader.Read();
				}
				// Set only after the command has returned, so a failed insert leaves the entity
				// marked new and the next Save tries the insert again.
				IsNewRow = false;

			}
			else
			{
				// RoleID appears only in the WHERE clause. Changing RoleID on a loaded entity
				// therefore aims the update at a different row instead of rewriting the key.
				string query =
"update " + "" + "" + TableName + "" + " set [RoleName]=@RoleName, [LoweredRoleName]=@LoweredRoleName, [RoleCategory]=@RoleCategory, [Description]=@Description, [DisplayOrder]=@DisplayOrder, [IsCustomRole]=@IsCustomRole, [ApplyParentKbCategoryPermissions]=@ApplyParentKbCategoryPermissions where [RoleID] = @RoleID";
				SqlParameter[] p = new SqlParameter[]
				{
				new SqlParameter("@RoleID", RoleID),
				new SqlParameter("@RoleName", RoleName),
				new SqlParameter("@LoweredRoleName", LoweredRoleName),
				new SqlParameter("@RoleCategory", RoleCategory),
				string.IsNullOrEmpty(Description) ? new SqlParameter("@Description", DBNull.Value) : new SqlParameter("@Description", Description),
				new SqlParameter("@DisplayOrder", DisplayOrder),
				new SqlParameter("@IsCustomRole", IsCustomRole),
				new SqlParameter("@ApplyParentKbCategoryPermissions", ApplyParentKbCategoryPermissions)
				};
				// No affected-row count is read, so an update whose RoleID matches no row
				// completes without error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, p);

			}
		}


		protected void Save_MySQLDirect()
		{
			// Both start null so the finally block can tell which objects were created before any
			// failure.
			MySqlConnection conn = null;
			MySqlCommand command = null;
			try
			{
				//if new row then insert, else update
				if (IsNewRow)
				{
					// MySQL inserts are serialised on the shared ensureNoOtherSaves lock, which
					// covers opening the connection and executing; the update branch below takes
					// no lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						command = new MySqlCommand("insert into " + "" + "" + TableName + "" + " (RoleID, RoleName, LoweredRoleName, RoleCategory, Description, DisplayOrder, IsCustomRole, ApplyParentKbCategoryPermissions) values (@RoleID, @RoleName, @LoweredRoleName, @RoleCategory, @Description, @DisplayOrder, @IsCustomRole, @ApplyParentKbCategoryPermissions)", conn);
						command.CommandType = System.Data.CommandType.Text;
						command.Parameters.Add("@RoleID", RoleID);
						command.Parameters.Add("@RoleName", RoleName);
						command.Parameters.Add("@LoweredRoleName", LoweredRoleName);
						command.Parameters.Add("@RoleCategory", RoleCategory);
						// A null or empty Description is bound as DBNull, as on the SQL Server
						// path.
						if (Description == null || Description.Length == 0) { command.Parameters.Add("@Description", DBNull.Value); }
						else { command.Parameters.Add("@Description", Description); }
						command.Parameters.Add("@DisplayOrder", DisplayOrder);
						// Booleans are bound as the integers 1 or 0 rather than as bool values.
						command.Parameters.Add("@IsCustomRole", (IsCustomRole ? 1 : 0));
						command.Parameters.Add("@ApplyParentKbCategoryPermissions", (ApplyParentKbCategoryPermissions ? 1 : 0));
						command.ExecuteNonQuery();
					}
					// Outside the lock but still inside try, so it is reached only after
					// ExecuteNonQuery succeeds.
					IsNewRow = false;
				}
				else
				{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						command = new MySqlCommand("update " + "" + "" + TableName + "" + " set RoleName=@RoleName, LoweredRoleName=@LoweredRoleName, RoleCategory=@RoleCategory, Description=@Description, DisplayOrder=@DisplayOrder, IsCustomRole=@IsCustomRole, ApplyParentKbCategoryPermissions=@ApplyParentKbCategoryPermissions where RoleID = @RoleID", conn);
						command.CommandType = System.Data.CommandType.Text;
						command.Parameters.Add("@RoleID", RoleID);
						command.Parameters.Add("@RoleName", RoleName);
						command.Parameters.Add("@LoweredRoleName", LoweredRoleName);
						command.Parameters.Add("@RoleCategory", RoleCategory);
						if (Description == null || Description.Length == 0) { command.Parameters.Add("@Description", DBNull.Value); }
						else { command.Parameters.Add("@Description", Description); }
						command.Parameters.Add("@DisplayOrder", DisplayOrder);
						command.Parameters.Add("@IsCustomRole", (IsCustomRole ? 1 : 0));
						command.Parameters.Add("@ApplyParentKbCategoryPermissions", (ApplyParentKbCategoryPermissions ? 1 : 0));
						command.ExecuteNonQuery();

				}
			}
			finally
			{
				// Runs on success and on failure; the command is disposed before its connection is
				// closed.
				if (command != null)
					command.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns false when no row matches or when the provider type matches neither case. Change
		/// flags are cleared afterwards either way.
		/// </summary>
		private bool Load(
			short RoleID_In)
		{
			bool ret = false;
			using (new DataLayerImpersonate())
			{
				switch (BridaNix.Data.DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer: ret = Load_SQL(RoleID_In); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: ret = Load_MySQLDirect(RoleID_In); break;
				}
			}

			ClearChangedFlags();
			return ret;
		}

		private bool Load_SQL(
			short RoleID_In)
		{
			// select * works because FillRow finds each column by name, so the table's column
			// order does not matter.
			string query = "select * from " + "" + "" + TableName + "" + " where [RoleID] = @RoleID";
			SqlParameter[] p = new SqlParameter[]
			{
				new SqlParameter("@RoleID", RoleID_In)
			};
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, p))
			{
				// When no row matches, the entity is returned untouched rather than cleared.
				if (!reader.Read()) return false;

				// Clear runs first so IsNewRow and the flags start from their defaults. FillRow
				// then sets every column and marks the row as stored.
				Clear();
				FillRow(reader);
			}

			return true;
		}

		private bool Load_MySQLDirect(
			short RoleID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand command = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				// MySQL gets unbracketed names; the key is bound through FillMySQLParams as a
				// single parameter.
				command = new MySqlCommand("select * from " + "" + "" + TableName + "" + " where RoleID = @RoleID", conn);
				command.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(command
				,new CoreLab.MySql.MySqlParameter("@RoleID", RoleID_In));

				reader = command.ExecuteReader();
				// The early return still passes through finally, so the reader, command and
				// connection are released on the no-row path too.
				if (reader == null || reader.Read() == false) return false;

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
				if (command != null)
					command.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Returns an instance of a fully loaded Role
		/// </summary>
		public static RoleEntity Get(
			short RoleID_In)
		{
			// Null means either no row matched or the configured provider matched neither case in
			// Load.
			RoleEntity ret = new RoleEntity();
			if (!ret.Load(RoleID_In)) ret = null;
			return ret;
		}

		/// <summary>
		/// Fill with data from DataReader.
		/// <param name="reader">Active DataReader from which to fill this object</param>
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			System.Object val;
			// This branch accepts DBNull in every column and converts with Convert, so a bit
			// stored as 1 becomes true. The other branch uses direct casts.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
                val = reader["RoleID"];
                if (val == DBNull.Value)
                {
                    RoleID = 0;
                }
                else
                {
                    RoleID = Convert.ToInt16(val);
                }
                val = reader["RoleName"];
                if (val == DBNull.Value)
                {
                    RoleName = string.Empty;
                }
                else
                {
                    RoleName = val.ToString();
                }
                val = reader["LoweredRoleName"];
                if (val == DBNull.Value)
                {
                    LoweredRoleName = string.Empty;
                }
                else
                {
                    LoweredRoleName = val.ToString();
                }
                val = reader["RoleCategory"];
                if (val == DBNull.Value)
                {
                    RoleCategory = 0;
                }
                else
                {
                    RoleCategory = Convert.ToInt32(val);
                }
                val = reader["Description"];
                if (val == DBNull.Value)
                {
                    Description = string.Empty;
                }
                else
                {
                    Description = val.ToString();
                }
                val = reader["DisplayOrder"];
                if (val == DBNull.Value)
                {
                    DisplayOrder = 0;
                }
                else
                {
                    DisplayOrder = Convert.ToInt32(val);
                }
                val = reader["IsCustomRole"];
                if (val == DBNull.Value)
                {
                    IsCustomRole = false;
                }
                else
                {
                    IsCustomRole = Convert.ToBoolean(val);
                }
                val = reader["ApplyParentKbCategoryPermissions"];
                if (val == DBNull.Value)
                {
                    ApplyParentKbCategoryPermissions = false;
                }
                else
                {
                    ApplyParentKbCategoryPermissions = Convert.ToBoolean(val);
                }

			}
			else
			{
				// These unboxing casts need the exact CLR type, short for smallint and int for
				// int, and throw InvalidCastException on DBNull. Only Description is checked for
				// NULL.
				RoleID = (short) reader["RoleID"];
				
				RoleName = (string) reader["RoleName"];
				
				LoweredRoleName = (string) reader["LoweredRoleName"];
				
				RoleCategory = (int) reader["RoleCategory"];
				
                                        val = reader["Description"];
                        if (val == DBNull.Value)
                        {
                            Description = string.Empty;
                        }
                        else
                        {
							Description = (string)val;
			                                        }
				
				DisplayOrder = (int) reader["DisplayOrder"];
				
				// Convert.ToBoolean accepts a bool or a numeric value here.
				IsCustomRole = Convert.ToBoolean(reader["IsCustomRole"]);
				
				ApplyParentKbCategoryPermissions = Convert.ToBoolean(reader["ApplyParentKbCategoryPermissions"]);
				
			}
			// The setters above raised change flags, so the flags are cleared last. With IsNewRow
			// false, the next Save issues an update.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Get a List of Role for the passed in parameters.
		/// </summary>
		public static List<RoleEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			// Every provider type other than MySQLDirect takes the SQL Server path. Save and Load
			// differ here: for an unlisted type they do nothing.
			List<RoleEntity> ret;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					ret = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return ret;
		}
		/// <summary>
		/// Get a List of Role for the passed in parameters.
		/// </summary>
		public static List<RoleEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RoleEntity> ret = new List<RoleEntity>();
            // Each row becomes a new entity. The query must return every column FillRow reads,
            // because indexing a missing column throws.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					RoleEntity entity = new RoleEntity();
					entity.FillRow(reader);
					// Each extras name must also be a column of the result. Its raw value, DBNull
					// included, is stored in htExtras under that name.
					foreach (string key in extras)
					{
						entity.htExtras[key] = reader[key];
					}
					ret.Add(entity);
				}
			}
			return ret;
		}

		/// <summary>
		/// Get a List of Role for the passed in parameters.
		/// </summary>
		public static List<RoleEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RoleEntity> ret = new List<RoleEntity>();

			// Turns the SQL Server-style query and SqlParameters into the query text and parameter
			// array used below.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData conv = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand command = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				command = new MySqlCommand(conv.query, conn);
				command.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(command, conv.parameters);
				reader = command.ExecuteReader();
				while (reader.Read())
				{
					RoleEntity entity = new RoleEntity();
					entity.FillRow(reader);
					foreach (string key in extras)
					{
						// Same extras handling as the SQL Server path, so GetCustomField behaves
						// the same for either provider.
						entity.htExtras[key] = reader[key];
					}
					ret.Add(entity);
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
					command.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return ret;
		}

		/// <summary>
		/// Dispatches like GetListFromQuery but passes the caller's extras through, so each entity
		/// also carries those columns for GetCustomField.
		/// </summary>
		public static List<RoleEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RoleEntity> ret;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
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
		/// Get a RoleEntity for the passed in parameters.
		/// </summary>
		public static RoleEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Every matching row is read and built, and only the first is kept. An unlisted
			// provider type leaves the list empty, which yields null.
			List<RoleEntity> list = new List<RoleEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						list = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}


			if (list.Count == 0) return null;

			return list[0];
		}

		public static List<RoleEntity> GetAll()
		{
			// The cast picks the string overload; with null, no ORDER BY is added.
			return GetAll((string)null);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="orderby">String to use in ORDER BY part of query. For instance "Modified DESC, Created DESC"</param>
		public static List<RoleEntity> GetAll(string orderby)
		{
			string _orderby = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				// Appended as given; for example, "DisplayOrder, RoleName" gives " order by
				// DisplayOrder, RoleName".
				_orderby = " order by " + orderby;
			}
			string query = "select * from " + "" + "" + TableName + "" + _orderby;
			return GetListFromQuery(query);
		}

		/// <summary>
        /// DataSource friendly method
        /// Returns a Dictionary of Role where the Key is RoleID
        /// </summary>
		public static Dictionary<short, RoleEntity> GetDictionary()
		{
			Dictionary<short, RoleEntity> dic = new Dictionary<short, RoleEntity>();
			List<RoleEntity> list = GetAll();
			foreach (RoleEntity item in list)
			{
				// Because this assigns through the indexer, a duplicate RoleID keeps the last row
				// read instead of throwing.
				dic[item.RoleID] = item;
			}
			return dic;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="totalItems">The total number of items that matched the instance criteria (not just this page)</param>
		public static List<RoleEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Pages are zero-based: pageindex 2 with pagesize 10 gives skip 20 and take 10, which
			// is rows 20 to 29.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<RoleEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;

			// Thrown before any query runs, with totalItems already set to 0.
			if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

			// Copied into a list so the same parameters can go to both the count query and the row
			// query.
			List<SqlParameter> sqlParams = new List<SqlParameter>(parms);

			System.Text.StringBuilder queryBuilder = new System.Text.StringBuilder();
			// The format arguments are swapped: {1} is select and {0} is from, so the text reads
			// "select <select> from <from>".
			queryBuilder.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) queryBuilder.AppendFormat("where {0} ", where);

			// A non-empty result is used as the query for the requested range. The total then
			// comes from a separate count over the same from and where parts.
			string sqlRangeQuery = DataLayerShortcut.ConvertToRangedQuery(queryBuilder.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(sqlRangeQuery))
			{
				queryBuilder.Length = 0;
				queryBuilder.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where)) queryBuilder.AppendFormat("where {0} ", where);

				totalItems = DataLayerShortcut.ExecuteScalar(queryBuilder.ToString(), sqlParams.ToArray());
				return GetListFromQuery(sqlRangeQuery, sqlParams.ToArray());
			}

			// When no ranged query comes back, every matching row is loaded and then sliced in
			// memory.
			queryBuilder.Length = 0;
			queryBuilder.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) queryBuilder.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby)) queryBuilder.AppendFormat("order by {0} ", orderby);

			List<RoleEntity> fullList = new List<RoleEntity>(GetListFromQuery(queryBuilder.ToString(), sqlParams.ToArray()));
			int start = skip;
			// A skip at or past the end returns an empty list and leaves totalItems at 0, even
			// when rows matched.
			if (start >= fullList.Count) return new List<RoleEntity>();
			// itemsToSkip holds how many rows are taken. Example: skip 20, take 10 over 25 rows
			// gives min(10, 5) = 5, so rows 20 to 24.
			int itemsToSkip = System.Math.Min(take, fullList.Count - start);
			List<RoleEntity> rangedList = new List<RoleEntity>();
			rangedList.AddRange(fullList.GetRange(start, itemsToSkip));
			// On this path the total is the full match count, 25 in that example.
			totalItems = fullList.Count;
			return rangedList;
		}
	}
}
