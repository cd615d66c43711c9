namespace BridaNix.Data
{
	using System;
	using System.Data.SqlClient;
	using System.Data;
	using System.Web;
	using System.Web.Security;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Microsoft.ApplicationBlocks.Data;
	
	
	/// <summary>
	/// Auto generated entity base class.
	/// This file provides static methods for the table that auto generated this class.
	/// <para>This file has been auto generated. Do not change this file!</para>
	/// </summary>
	[Serializable()]
	public class RolePageActionPermissionTypeEntityBase : EntityBase
	{
		// DataTable [RolePageActionPermissionTypes] - Base class
		/// <summary>
		/// Null value for ints on the database
		/// </summary>
		public const int DBNOKEY = 0;
		
		#region Static Methods
		/// <summary>
		/// Name of the table this entity represents
		/// </summary>
		public static string TableName
		{
			// SQL Server gets the name wrapped as [dbo].[...] and MySQL gets it bare, both after
			// Constants.DBPrefix. Every query in this class builds on this, so keep it valid for
			// both engines.
			get { return (DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" : "") + Constants.DBPrefix +
			"RolePageActionPermissionTypes" + (DataLayerGenerator_Settings.IsSqlServer ? "]" : ""); }
		}
		/// <summary>
		/// Returns a comma delimitted list of columm names.
		/// </summary>
		/// <param name="tableNameToUse">Name of the table you would like to use in the format.</param>
		/// <returns>Returns a comma delimitted list of columm names.</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			string tablenamewithdot = string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".";
			// With "t" this gives "t.[RolePageActionPermissionTypeID],t.[EnglishName],...". With
			// null or empty there is no prefix and no dot. The square brackets are SQL Server
			// quoting.
			return string.Format("{0}[RolePageActionPermissionTypeID],{0}[EnglishName],{0}[DisplayName],{0}[RolePermissionsArea]", tablenamewithdot);
		}
		#endregion
		
		#region Constructors
		/// <summary>
		/// Default constructor. 
		/// </summary>
		public RolePageActionPermissionTypeEntityBase(){}
		#endregion
		
		#region Extra fields for custom stored procedures
		
		/// <summary>
		/// This dictionary is used to store custom fields returned from the custom stored procedures used for select
		/// statements.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); 
		
		/// <summary>
		/// Gets a custom field that was added to the list from one of the custom stored procedures used for select
		/// statements.
		/// </summary>
		/// <param name="fieldName">Name of the custom field.</param>
		/// <returns>Custom data.</returns>
		public object GetCustomField(string fieldName)
		{
			object returnValue;
			// TryGetValue gives null for a missing name. Names match case-insensitively, so a
			// stored null and a missing field both return null.
			htExtras.TryGetValue(fieldName, out returnValue);
			return returnValue;
		}
		
		/// <summary>
		/// Adds a custom field to this entity.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="fieldValue">Value of the field.</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The value is set by index, so adding a name that already exists replaces its value
			// instead of throwing.
			htExtras[fieldName] = fieldValue;
		}
		#endregion
		
		#region Private Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RolePageActionPermissionTypeID;		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RolePageActionPermissionTypeID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _EnglishName = string.Empty;		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EnglishName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RolePermissionsArea;		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RolePermissionsArea;

		#endregion // Private Fields
		
		#region Public Members
		// NOTE: Pkey needs set and Identity needs set

		/// <summary>
		/// True while this entity has not yet been stored in or loaded from the database
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// (PK) Primary Key for [RolePageActionPermissionTypes] == True, Identity == False
		/// </summary>
		public int RolePageActionPermissionTypeID
		{
			[DebuggerStepThrough()]
			get{ return _RolePageActionPermissionTypeID; }
			[DebuggerStepThrough()]
			set
			{
				// The ID and area flags are raised whenever the new value differs. Setting the
				// same value back does not lower a flag; only ClearChangedFlags does that.
				if(value != _RolePageActionPermissionTypeID) changeFlag_RolePageActionPermissionTypeID = true;
				_RolePageActionPermissionTypeID = value; 
			}
		}
		
		public string EnglishName
		{
			[DebuggerStepThrough()]
			get{ return _EnglishName; }
			[DebuggerStepThrough()]
			set
			{
				// For the string fields the flag is tested first, so once raised it stays raised
				// until ClearChangedFlags. The comparison is ordinal string equality, so a change
				// of case counts as a change.
				if(!changeFlag_EnglishName && value != _EnglishName) changeFlag_EnglishName = true;
				_EnglishName = value; 
			}
		}
		
		public string DisplayName
		{
			[DebuggerStepThrough()]
			get{ return _DisplayName; }
			[DebuggerStepThrough()]
			set
			{
				if(!changeFlag_DisplayName && value != _DisplayName) changeFlag_DisplayName = true;
				_DisplayName = value; 
			}
		}
		
		public int RolePermissionsArea
		{
			[DebuggerStepThrough()]
			get{ return _RolePermissionsArea; }
			[DebuggerStepThrough()]
			set
			{
				if(value != _RolePermissionsArea) changeFlag_RolePermissionsArea = true;
				_RolePermissionsArea = value; 
			}
		}
		
		/// <summary>
		/// Method to set all fields to empty (undefined)
		/// </summary>
		public void Clear()
		{
			// These setters can raise change flags, and the ClearChangedFlags call below lowers
			// them again. Keep that call after the assignments.
			RolePageActionPermissionTypeID = 0;
			EnglishName = string.Empty;
			DisplayName = string.Empty;
			RolePermissionsArea = 0;
			// Clear all changed flags
			ClearChangedFlags();
			// With IsNewRow true, the next Save takes the insert path, not the update path.
			IsNewRow = true;
		}
		
		/// <summary>
		/// Method to clear only the changed field flags.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_RolePageActionPermissionTypeID = false;
			changeFlag_EnglishName = false;
			changeFlag_DisplayName = false;
			changeFlag_RolePermissionsArea = false;
		}
		
		#region Load

		/// <summary>
		/// Deletes the passed in item from the datasource.
		/// </summary>	
		protected static void Delete(int RolePageActionPermissionTypeID_In)
		{
			// The row is matched on the key only. If no row has that key, nothing is deleted and
			// no error comes from this code.
			DataLayerShortcut.ExecuteNonQuery(
			"delete from " + TableName + " where RolePageActionPermissionTypeID=@rolepageactionpermissiontypeid" 
, new SqlParameter[] { new SqlParameter("@rolepageactionpermissiontypeid", RolePageActionPermissionTypeID_In) });
		}


		
		#endregion
		#region Save
        /// <summary>
	    /// Saves this entity to the [RolePageActionPermissionTypes] table.
		/// </summary>	
		public virtual void Save()
		{
			// The engine is chosen on each call from DataLayerGenerator_Settings.type. If the type
			// is neither SQL Server nor MySQLDirect, nothing is written, yet the change flags are
			// still cleared.
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					Save_MySQLDirect();
				}
				// Save writes every column whatever the flags say. The flags are only reset here,
				// after a write that did not throw.
				ClearChangedFlags();
			}
		}

		/// <summary>
		/// Saves this entity to the [RolePageActionPermissionTypes] table.
		/// </summary>	
		protected void Save_SQL()
		{
			// The key is not an identity column, so RolePageActionPermissionTypeID must be set
			// before the first Save. An insert with a key that already exists fails in the
			// database, and IsNewRow then stays true.
			if (IsNewRow)
			{
				// The insert runs through ExecuteReader, and the reader is read once and disposed
				// at once. The statement has completed by the time IsNewRow is flipped.
				SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(
				DataLayerGenerator_Settings.DBSTRING, 
				System.Data.CommandType.Text, 
				"insert into " + TableName + " ([RolePageActionPermissionTypeID], [EnglishName], [DisplayName], [RolePermissionsArea]) " +  
"values (" + 
"@RolePageActionPermissionTypeID, " +
 
"@EnglishName, " +
 
"@DisplayName, " +
 
"@RolePermissionsArea" +

")",
				new SqlParameter("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID)
				 , 
				new SqlParameter("@EnglishName", EnglishName)
				 , 
				new SqlParameter("@DisplayName", DisplayName)
				 , 
				new SqlParameter("@RolePermissionsArea", RolePermissionsArea)
);using (reader) { reader.Read(); }
				IsNewRow = false;
			}
			else 
			{
				// The update matches on the key. If no row has that key, no row changes and no
				// error is raised here.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(
				DataLayerGenerator_Settings.DBSTRING, 
				System.Data.CommandType.Text, 
				"update " + TableName + " set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName, [RolePermissionsArea]=@RolePermissionsArea where " +			
				"[RolePageActionPermissionTypeID] = @RolePageActionPermissionTypeID"
				, 
				new SqlParameter("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID)
				 , 
				new SqlParameter("@EnglishName", EnglishName)
				 , 
				new SqlParameter("@DisplayName", DisplayName)
				 , 
				new SqlParameter("@RolePermissionsArea", RolePermissionsArea)
);			}
		}
		/// <summary>
		/// Saves this entity to the [RolePageActionPermissionTypes] table for MySQLDirect.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection connection = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					object o = null;
					// Every MySQL insert in the process takes the shared ensureNoOtherSaves lock.
					// Inserts are serialised, and the connection is opened while the lock is held.
					lock (o = DataLayerGenerator_Settings.ensureNoOtherSaves) {
					connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					connection.Open();
					cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (RolePageActionPermissionTypeID, EnglishName, DisplayName, RolePermissionsArea) " +  
					"values (" + 
					"@RolePageActionPermissionTypeID, " +
					 
					"@EnglishName, " +
					 
					"@DisplayName, " +
					 
					"@RolePermissionsArea" +
					
					")", connection);
					cmd.CommandType = System.Data.CommandType.Text;
				cmd.Parameters.Add("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID);					cmd.Parameters.Add("@EnglishName", EnglishName);					cmd.Parameters.Add("@DisplayName", DisplayName);					cmd.Parameters.Add("@RolePermissionsArea", RolePermissionsArea);					
					cmd.ExecuteNonQuery();
					}
					// This is set only after the insert completed without throwing. A failed
					// insert leaves the entity marked new.
					IsNewRow = false;
				}
				else 
				{
					connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					connection.Open();
					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set EnglishName=@EnglishName, DisplayName=@DisplayName, RolePermissionsArea=@RolePermissionsArea where " +			
					"RolePageActionPermissionTypeID = @RolePageActionPermissionTypeID"
					, connection);
					cmd.CommandType = System.Data.CommandType.Text;
				cmd.Parameters.Add("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID);					cmd.Parameters.Add("@EnglishName", EnglishName);					cmd.Parameters.Add("@DisplayName", DisplayName);					cmd.Parameters.Add("@RolePermissionsArea", RolePermissionsArea);					
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command is disposed before its connection, on both the success and the
				// failure paths.
				if (cmd != null) cmd.Dispose();
				if (connection != null) { connection.Close(); connection.Dispose(); }
			}
		}

		#endregion
		#region Load



		/// <summary>
		/// Loads this entity by its primary key.
		/// </summary>
		/// <param name="RolePageActionPermissionTypeID_In"></param>
		/// <returns></returns>
		private bool Load(int RolePageActionPermissionTypeID_In)
		{
			// The method returns false when the engine type matches neither branch, the same as
			// when no row is found.
			bool returnVal = false;
			using(new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					returnVal = Load_SQL(RolePageActionPermissionTypeID_In);
				}else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					returnVal = Load_MySQLDirect(RolePageActionPermissionTypeID_In);
				}
			}
			// This runs outside the impersonation scope and after the load, whether a row was
			// found or not.
			ClearChangedFlags();
			return returnVal;
		}

		/// <summary>
		/// Loads this entity by its primary key from SQL Server.
		/// </summary>
		/// <param name="RolePageActionPermissionTypeID_In"></param>
		/// <returns></returns>
		private bool Load_SQL(int RolePageActionPermissionTypeID_In)
		{
			SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(
			DataLayerGenerator_Settings.DBSTRING, 
			System.Data.CommandType.Text, 
			"select * from " + TableName + " where [RolePageActionPermissionTypeID] = @RolePageActionPermissionTypeID"			
, new SqlParameter("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID_In));
			using(reader)
			{
				// When there is no row, the method returns before Clear, so the entity keeps its
				// current values.
				if(!reader.Read()) return false;

				// Clear resets every field and flag first, so nothing from a previous state leaks
				// into the loaded row.
				Clear();
				FillRow(reader);
			}
			return true;
		}

		/// <summary>
		/// Loads this entity by its primary key from MySQL.
		/// </summary>
		/// <param name="RolePageActionPermissionTypeID_In"></param>
		/// <returns></returns>
		private bool Load_MySQLDirect(int RolePageActionPermissionTypeID_In)
		{
			CoreLab.MySql.MySqlConnection connection = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connection.Open();
				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where RolePageActionPermissionTypeID = @RolePageActionPermissionTypeID"
				, connection);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, 
				new CoreLab.MySql.MySqlParameter("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID_In)
				);
				reader = cmd.ExecuteReader();
				// A null reader is treated like an empty result. The finally block still closes
				// whatever was opened.
				if(reader == null || !reader.Read()) return false;

				Clear();
				FillRow(reader);
			}
			finally
			{
				if(reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (connection != null) { connection.Close(); connection.Dispose(); }
			}
			return true;
		}
		/// <summary>
		/// Returns the result of a simple query as an entity.
		/// </summary>
		/// <param name="RolePageActionPermissionTypeID_In"></param>
		/// <returns>Entity or NULL when doesn't exist</returns>
		public static RolePageActionPermissionTypeEntity Get(int RolePageActionPermissionTypeID_In)
		{
			// A fresh entity is used for each call. A missing row gives null, not an empty entity.
			RolePageActionPermissionTypeEntity entity = new RolePageActionPermissionTypeEntity();
			if(!entity.Load(RolePageActionPermissionTypeID_In)) 
			{
				entity = null;
			}
			return entity;
		}

		#endregion
		#region Entity Creation
		/// <summary>
		/// Fills this entity with data from the database.
		/// </summary>
		/// <param name="reader">IDataReader</param>
		public void FillRow(IDataReader reader)
		{
			// Columns are read by name, so their position in the result does not matter. Extra
			// columns are ignored, but a missing one throws.
			if(DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object val = reader["RolePageActionPermissionTypeID"];
				// On MySQL, DBNull becomes 0 or an empty string, and other values go through
				// Convert. A numeric string such as "7" therefore loads as 7.
				if (val == DBNull.Value) RolePageActionPermissionTypeID = 0;
				else RolePageActionPermissionTypeID = Convert.ToInt32(val);
				val = reader["EnglishName"];
				if (val == DBNull.Value) EnglishName = string.Empty;
				else EnglishName = val.ToString();
				val = reader["DisplayName"];
				if (val == DBNull.Value) DisplayName = string.Empty;
				else DisplayName = val.ToString();
				val = reader["RolePermissionsArea"];
				if (val == DBNull.Value) RolePermissionsArea = 0;
				else RolePermissionsArea = Convert.ToInt32(val);
			}
			else
			{
				// On SQL Server the casts are direct. A DBNull or a column of another type throws
				// InvalidCastException instead of defaulting.
				RolePageActionPermissionTypeID = (int) reader["RolePageActionPermissionTypeID"];
				EnglishName = (string) reader["EnglishName"];
				DisplayName = (string) reader["DisplayName"];
				RolePermissionsArea = (int) reader["RolePermissionsArea"];
			}

			// After filling, the entity counts as stored, so Save updates it, and the setter flags
			// raised above are discarded.
			IsNewRow = false;
			ClearChangedFlags();
		}
		/// <summary>
		/// Get Multiple Entities. WARNING: this method expects the 
		/// query to return the columns in the same order as the select statment.
		/// </summary>
		/// <param name="query">Query (not stored procedure) or Select statement.</param>
		/// <param name="parameters">Parameter list.</param>
		/// <returns>List[RolePageActionPermissionTypeEntity]</returns>
		public static List<RolePageActionPermissionTypeEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<RolePageActionPermissionTypeEntity> meList = new List<RolePageActionPermissionTypeEntity>();
			using(new DataLayerImpersonate())
			{
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					// The empty extras array means no custom fields are copied.
					meList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					meList = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
		return meList;
		}
		/// <summary>
		/// Get Multiple Entities. WARNING: this method expects the 
		/// query to return the columns in the same order as the select statment.
		/// </summary>
		/// <param name="query">Query (not stored procedure) or Select statement.</param>
		/// <param name="extras">Names of the custom fields returned from a custom stored procedure used 
		/// to fill the object. </param>
		/// <param name="parameters">Parameter list.</param>
		/// <returns>List[RolePageActionPermissionTypeEntity]</returns>
		public static List<RolePageActionPermissionTypeEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RolePageActionPermissionTypeEntity> meList = new List<RolePageActionPermissionTypeEntity>();
			using(SqlDataReader Reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(
			DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
			{
				while(Reader.Read())
				{
					RolePageActionPermissionTypeEntity entity = new RolePageActionPermissionTypeEntity();
					entity.FillRow(Reader);
					// Every name in extras must exist as a column in the result, or the indexer
					// throws. The values are stored under the case-insensitive keys of htExtras.
					foreach(string extraField in extras)
						entity.htExtras[extraField] = Reader[extraField];
					meList.Add(entity);
				}
			}
			return meList;
		}
		/// <summary>
		/// Get Multiple Entities. WARNING: this method expects the 
		/// query to return the columns in the same order as the select statment.
		/// </summary>
		/// <param name="query">Query (not stored procedure) or Select statement.</param>
		/// <param name="extras">Names of the custom fields returned from a custom stored procedure used 
		/// to fill the object. </param>
		/// <param name="parameters">Parameter list.</param>
		/// <returns>List[RolePageActionPermissionTypeEntity]</returns>
		public static List<RolePageActionPermissionTypeEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RolePageActionPermissionTypeEntity> meList = new List<RolePageActionPermissionTypeEntity>();
			// The query text and SqlParameters are converted for MySQLDirect before use, so
			// callers write SQL Server style parameters for both engines.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData mysqlData =
			 DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			CoreLab.MySql.MySqlConnection connection = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader Reader = null;
			try
			{
				connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connection.Open();
				cmd = new CoreLab.MySql.MySqlCommand(mysqlData.query, connection);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, mysqlData.parameters);
				Reader = cmd.ExecuteReader();
				// The reader is assumed non-null here, unlike in Load_MySQLDirect.
				while(Reader.Read())
				{
					RolePageActionPermissionTypeEntity entity = new RolePageActionPermissionTypeEntity();
					entity.FillRow(Reader);
					foreach(string extraField in extras)
						entity.htExtras[extraField] = Reader[extraField];
					meList.Add(entity);
				}
			}
			finally
			{
				if(Reader != null) { Reader.Close(); Reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (connection != null) { connection.Close(); connection.Dispose(); }
			}
			return meList;
		}
		/// <summary>
		/// Get Multiple Entities. WARNING: this method expects the 
		/// query to return the columns in the same order as the select statment.
		/// </summary>
		/// <param name="query">Query (not stored procedure) or Select statement.</param>
		/// <param name="extras">Names of the custom fields returned from a custom stored procedure used 
		/// to fill the object. </param>
		/// <param name="parameters">Parameter list.</param>
		/// <returns>List[RolePageActionPermissionTypeEntity]</returns>
		public static List<RolePageActionPermissionTypeEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RolePageActionPermissionTypeEntity> meList = new List<RolePageActionPermissionTypeEntity>();

			using(new DataLayerImpersonate())
			{
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					meList = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					meList = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return meList;
		}
		/// <summary>
		/// Returns a single filled Entity from the first row of a DataSet.
		/// </summary>
		/// <param name="query">SQL Query</param>
		/// <param name="parameters">Parameter list.</param>
		/// <returns>RolePageActionPermissionTypeEntity from the first row of the DataSet.</returns>
		public static RolePageActionPermissionTypeEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// If the engine type matches neither case, the list stays empty and null is returned.
			List<RolePageActionPermissionTypeEntity> item = new List<RolePageActionPermissionTypeEntity>();
			using(new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						item = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						item = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			// The whole result is read and only the first row is kept. Restrict the query itself
			// when many rows could match.
			if (item.Count == 0)
				return null;
			return item[0];			
		}
		#endregion
		#region Passthroughs
		/// <summary>
		/// Returns a filled list of RolePageActionPermissionTypeEntity with all entities in the table.
		/// </summary>
		/// <returns>List[RolePageActionPermissionTypeEntity] of RolePageActionPermissionTypeEntity</returns>
		public static List<RolePageActionPermissionTypeEntity> GetAll()
		{
			return GetAll(null);
		}
		/// <summary>
		/// Returns a filled list of RolePageActionPermissionTypeEntity with all entities in the table.
		/// </summary>
		/// <param name="orderby">Extra SQL code for Order By</param>
		/// <returns>List[RolePageActionPermissionTypeEntity]</returns>		
		public static List<RolePageActionPermissionTypeEntity> GetAll(string orderby)
		{
			string orderByCriteria = "";
			if(!string.IsNullOrEmpty(orderby)) 
				orderByCriteria = " order by " + orderby;
			// orderby is appended to the SQL as given, not passed as a parameter. Null or empty
			// means no ordering.
			return GetListFromQuery("select * from " + TableName + orderByCriteria);
		}
		/// <summary>
		/// Returns a filled dictionary of RolePageActionPermissionTypeEntity with all entities in the table keyed by the primary key.
		/// </summary>
		/// <returns>Dictionary[int, RolePageActionPermissionTypeEntity]</returns>		
		public static Dictionary<int, RolePageActionPermissionTypeEntity> GetDictionary()
		{
			Dictionary<int, RolePageActionPermissionTypeEntity> htem = new Dictionary<int, RolePageActionPermissionTypeEntity>();
			List<RolePageActionPermissionTypeEntity> meList = GetAll();
			foreach(RolePageActionPermissionTypeEntity entity in meList)
			{
				// Keying by the primary key means a repeated ID would keep the last entity read.
				htem[entity.RolePageActionPermissionTypeID] = entity;			}
			return htem;
		}		
		#endregion
		#region MySql Direct helper methods
		/// <summary>
		/// Adds the given parameters to a MySQL command.
		/// </summary>
		/// <param name="cmd">Command to fill.</param>
		/// <param name="ps">Parameter list.</param>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, 
		params CoreLab.MySql.MySqlParameter[] ps) 
		{
			// Null is allowed and adds nothing. Single parameters are passed through the params
			// array.
			if(ps == null)
				return;
			foreach(CoreLab.MySql.MySqlParameter param in ps)
			{
				cmd.Parameters.Add(param);
			}
		}
		#endregion
		#region Page Info Methods
		/// <summary>
		/// Returns one page of RolePageActionPermissionTypeEntity items.
		/// </summary>
		/// <returns>List[RolePageActionPermissionTypeEntity] of RolePageActionPermissionTypeEntity</returns>
		public static List<RolePageActionPermissionTypeEntity> GetListByPage(int pageindex, int pagesize,
		string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based. For example, page 2 with a page size of 25 skips 50 items
			// and takes 25.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		/// <summary>
		/// Returns a range of RolePageActionPermissionTypeEntity items.
		/// </summary>
		/// <returns>List[RolePageActionPermissionTypeEntity] of RolePageActionPermissionTypeEntity</returns>
		public static List<RolePageActionPermissionTypeEntity> GetListByRange(int skip, int take,
		string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// An order is required because ranged queries need a stable order to skip rows.
			if(string.IsNullOrEmpty(orderby)) 
				throw new ArgumentException("orderby is required");
			// The same parameter list is reused for both the count query and the data query, so
			// the where clause may only use names present in parms.
			List<SqlParameter> SqlParameters = new List<SqlParameter>(parms);
			System.Text.StringBuilder sql = new System.Text.StringBuilder();
			sql.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where)) 
				sql.AppendFormat("where {0} ", where);
			// An empty result here means no ranged form is available for this engine, and the
			// in-memory fallback below is used.
			string ranged = DataLayerShortcut.ConvertToRangedQuery(sql.ToString(), orderby, skip, take);
			if(!string.IsNullOrEmpty(ranged))
			{
				sql.Length = 0;
				// The count uses the same from and where clauses, so totalItems covers every
				// matching row, not just this page.
				sql.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where)) 
					sql.AppendFormat("where {0} ", where);				
				totalItems = DataLayerShortcut.ExecuteScalar(sql.ToString(), SqlParameters.ToArray()); 
				return GetListFromQuery(ranged, SqlParameters.ToArray());
			}
			else
			{
				sql.Length = 0;
				sql.AppendFormat("select {1} from {0} ", from, select);
				if(!string.IsNullOrEmpty(where)) 
					sql.AppendFormat("where {0} ", where);
				if(!string.IsNullOrEmpty(orderby)) 
					sql.AppendFormat("order by {0} ", orderby);
				// The fallback loads every matching row and slices the list in memory.
				List<RolePageActionPermissionTypeEntity> meList = new List<RolePageActionPermissionTypeEntity>(GetListFromQuery(sql.ToString(), SqlParameters.ToArray()));
				int start = skip;
				if(start >= meList.Count)
					return new List<RolePageActionPermissionTypeEntity>();				
				// For example, with 60 rows, skip 50 and take 25 give take2 = 10, so rows 50 to 59
				// are returned.
				int take2 = Math.Min(take, meList.Count - start);
				List<RolePageActionPermissionTypeEntity> ret = new List<RolePageActionPermissionTypeEntity>();
				ret.AddRange(
					meList.GetRange(start, take2));
				// Here totalItems is the full count of matching rows, the same meaning as in the
				// ranged branch.
				totalItems = meList.Count;
				return ret;
			}
		}
		#endregion
		#endregion
	}
}
