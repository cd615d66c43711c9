/*
 * Maps rows of the Languages table to entity objects and back, sending every load, save and query
 * to either SQL Server or MySQL Direct code depending on DataLayerGenerator_Settings.type.
 * Property setters raise per-column change flags, which Load, Save, FillRow and Clear lower again
 * through ClearChangedFlags. IsNewRow decides whether Save inserts or updates; it stays true until
 * FillRow runs or an insert succeeds. All list and single-row queries build entities through
 * FillRow and may copy extra result columns into htExtras. Paging is done either by a ranged query
 * from DataLayerShortcut or by fetching every row and slicing in memory.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace BridaNix.Data
{
	/// <summary>
	/// This data class is responsible for loading and saving the data transmitted between the client and the database.
	/// There should be no sensitive data or function calls in here.
	/// </summary>
	[Serializable]
	public class LanguageEntityBase: EntityBase
	{
		#region Static Methods / Properties
		/// <summary>
		/// Key value meaning no row; Clear puts LanguageID back to this, and
		/// LanguageEntity.DisplayName treats 0 as every language.
		/// </summary>
		public const int DBNOKEY = 0;
		public static string TableName
		{
			get
			{
				// SQL Server gets a bracketed, dbo-qualified name, so a prefix p gives
				// [dbo].[pLanguages]; any other store gets the bare pLanguages.
				if (DataLayerGenerator_Settings.IsSqlServer)
				{return "[dbo].[" + Constants.DBPrefix + "Languages]";}
				else
				{return Constants.DBPrefix + "Languages";}
			}
		}


		#endregion
		#region Properties

		/// <summary>
		/// Each column has a backing field and a changeFlag_ field; a flag is raised only by a
		/// setter that changes the value and is lowered only by ClearChangedFlags, so setting a
		/// value back to its old content leaves the flag raised.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _LanguageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LanguageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _LCID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LCID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CultureName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LanguageName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDefault;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDefault;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsVisible;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsVisible;


		/// <summary>
		/// Get/Set the value of _LanguageID.
		/// DBNOKEY = 0
		/// </summary>
		public int LanguageID
		{
			[DebuggerStepThrough]
			get { return _LanguageID; }
			[DebuggerStepThrough]
			set
			{
				// Assigning the same value leaves the flag as it is; the field is written either
				// way.
				if (value != _LanguageID)
					changeFlag_LanguageID = true;
				_LanguageID = value;
			}
		}
		/// <summary>
		/// Get/Set the value of _LCID.
		/// DBNOKEY = 0
		/// </summary>
		public int LCID
		{
			[DebuggerStepThrough]
			get { return _LCID; }
			[DebuggerStepThrough]
			set
			{
				if (value != _LCID)
					changeFlag_LCID = true;
				_LCID = value;
			}
		}
		/// <summary>
		/// Starts as an empty string rather than null, so a fresh entity can be concatenated and
		/// compared without null checks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _CultureName = string.Empty;

		/// <summary>
		/// Get/Set the value of _CultureName.
		/// </summary>
		public string CultureName
		{
			[DebuggerStepThrough]
			get { return _CultureName; }
			[DebuggerStepThrough]
			set
			{
				// The leading flag test only skips the comparison once the flag is up; the outcome
				// matches the integer setters.
				if (!changeFlag_CultureName && value != _CultureName)
					changeFlag_CultureName = true;
				_CultureName = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LanguageName = string.Empty;

		/// <summary>
		/// Get/Set the value of _LanguageName.
		/// </summary>
		public string LanguageName
		{
			[DebuggerStepThrough]
			get { return _LanguageName; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_LanguageName && value != _LanguageName)
					changeFlag_LanguageName = true;
				_LanguageName = value;
			}
		}
		/// <summary>
		/// Get/Set the value of _IsDefault.
		/// </summary>
		public bool IsDefault
		{
			[DebuggerStepThrough]
			get { return _IsDefault; }
			[DebuggerStepThrough]
			set
			{
				if (value != _IsDefault)
					changeFlag_IsDefault = true;
				_IsDefault = value;
			}
		}
		/// <summary>
		/// Get/Set the value of _IsVisible.
		/// </summary>
		public bool IsVisible
		{
			[DebuggerStepThrough]
			get { return _IsVisible; }
			[DebuggerStepThrough]
			set
			{
				if (value != _IsVisible)
					changeFlag_IsVisible = true;
				_IsVisible = value;
			}
		}

		/// <summary>
		/// Save inserts while this is true and updates once it is false; FillRow and a successful
		/// insert lower it, Clear raises it again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Case-insensitive store for result columns that are not mapped to properties, filled by
		/// the list methods and AddCustomField.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Methods
		
		/// <summary>
		/// Returns the column names comma separated (without [])
		/// </summary>
		/// <param name="tableNameToUse">If not empty string or null, then this produces tableName.[columnName]</param>
		/// <returns>Column names separated by commas</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Passing "L" gives "L.[LanguageID],L.[LCID],..."; null or "" gives
			// "[LanguageID],[LCID],...". Columns are always bracketed.
			return string.Format("{0}[LanguageID],{0}[LCID],{0}[CultureName],{0}[LanguageName],{0}[IsDefault],{0}[IsVisible]", 
				string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		
		/// <summary>
		/// Get a custom field from within the entity.
		/// Any fields that are returned in a query that is not mapped to this entity can be retrieved using this method.
		/// </summary>
		/// <param name="fieldName">Name of the custom field</param>
		/// <returns>Object representing the custom column</returns>
		public object GetCustomField(string fieldName)
		{
			object val;
			// TryGetValue leaves val null for an unknown name, so a missing field and a stored
			// null both return null.
			htExtras.TryGetValue(fieldName,out val);
			return val;
		}
		/// <summary>
		/// This can be used to add a custom field to the entity that wasn't generated as part of the fields returned
		/// from the query ran to fetch this entity.
		/// </summary>
		/// <param name="fieldName">Name of the custom field</param>
		/// <param name="fieldValue">Object value representing the custom field</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites any earlier value under the same name, including one copied
			// from a query result.
			htExtras[fieldName] = fieldValue;
		}
		

		#region CRUD Methods
		
		/// <summary>
		/// Resets every column to its empty value and marks the entity as new, so the next Save
		/// inserts a fresh row.
		/// </summary>
		public void Clear()
		{
			LanguageID = 0;
			LCID = 0;
			CultureName = string.Empty;
			LanguageName = string.Empty;
			IsDefault = false;
			IsVisible = false;
			// Must come after the assignments, whose setters raise flags for every value that was
			// not already empty.
			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_LanguageID = false;
			changeFlag_LCID = false;
			changeFlag_CultureName = false;
			changeFlag_LanguageName = false;
			changeFlag_IsDefault = false;
			changeFlag_IsVisible = false;
		}
		
		#region MySQL Methods
		
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			// A null params array adds nothing and leaves the command untouched.
			if (ps == null)
			{return;}
			
			foreach (CoreLab.MySql.MySqlParameter param in ps)
			{
				cmd.Parameters.Add(param);
			}
		}		
		
		#endregion

		/// <summary>
		/// Removes the row by key through DataLayerShortcut; LanguageEntity.Delete wraps this and
		/// also clears the language cache.
		/// </summary>
		protected static void Delete(int LanguageID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where LanguageID=@languageid"
				, new SqlParameter("@languageid", LanguageID_In)
				);
			
		}

		public virtual void Save()
		{

			// Runs the store-specific save inside a DataLayerImpersonate scope; a database type
			// other than the two handled writes nothing but still clears the flags.
			using (DataLayerImpersonate dli = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();
				
				// Reached only when the save did not throw, so a failed save keeps its change
				// flags raised.
				ClearChangedFlags();
			}
		}
		
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// LanguageID is left out of the insert; the same batch selects Scope_Identity() so
				// the generated key comes back in one round trip.
				using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"insert into " + TableName + " ([LCID], [CultureName], [LanguageName], [IsDefault], [IsVisible]) values (@LCID, @CultureName, @LanguageName, @IsDefault, @IsVisible);  select Scope_Identity() as LanguageID;"
					, new SqlParameter("@LCID", LCID)
						, new SqlParameter("@CultureName", CultureName)
						, string.IsNullOrEmpty(LanguageName) ? new SqlParameter("@LanguageName", DBNull.Value) : new SqlParameter("@LanguageName", LanguageName)
						, new SqlParameter("@IsDefault", IsDefault)
						, new SqlParameter("@IsVisible", IsVisible)
						))
				{
					reader.Read();
					// Scope_Identity() comes back as a numeric value, not an int, so it is
					// converted through its text form.
					LanguageID = Int32.Parse(reader["LanguageID"].ToString());
				}
				
				// From here on the entity has a key and later saves take the update branch.
				IsNewRow = false;
			}
			else
			{
				// Writes every column whatever the change flags say, matching the row by
				// LanguageID.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"update " + TableName + " set [LCID]=@LCID, [CultureName]=@CultureName, [LanguageName]=@LanguageName, [IsDefault]=@IsDefault, [IsVisible]=@IsVisible where [LanguageID] = @LanguageID"
					, new SqlParameter("@LCID", LCID)
						, new SqlParameter("@CultureName", CultureName)
						, string.IsNullOrEmpty(LanguageName) ? new SqlParameter("@LanguageName", DBNull.Value) : new SqlParameter("@LanguageName", LanguageName)
						, new SqlParameter("@IsDefault", IsDefault)
						, new SqlParameter("@IsVisible", IsVisible)
						, new SqlParameter("@LanguageID", LanguageID)
						);
			}
		}
		
		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// The connection, the insert and the read of InsertId all happen while the
					// shared ensureNoOtherSaves lock is held.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (LCID, CultureName, LanguageName, IsDefault, IsVisible) values (@LCID, @CultureName, @LanguageName, @IsDefault, @IsVisible)", conn);
						cmd.CommandType = CommandType.Text;
						
						cmd.Parameters.Add("@LCID", LCID);
						cmd.Parameters.Add("@CultureName", CultureName);
						if (LanguageName == null || LanguageName.Length == 0)
						{cmd.Parameters.Add("@LanguageName", DBNull.Value);}
						else
						{cmd.Parameters.Add("@LanguageName", LanguageName);}
						// Booleans are sent as 1 or 0 rather than as bool values.
						cmd.Parameters.Add("@IsDefault", IsDefault ? 1 : 0);
						cmd.Parameters.Add("@IsVisible", IsVisible ? 1 : 0);
						
						
						cmd.ExecuteNonQuery();
						
						// InsertId is the key generated by this command's insert; it is converted
						// to int for LanguageID.
						LanguageID = Convert.ToInt32(cmd.InsertId);
					}
					
					IsNewRow = false;
				}
				else
				{
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set LCID=@LCID, CultureName=@CultureName, LanguageName=@LanguageName, IsDefault=@IsDefault, IsVisible=@IsVisible where LanguageID = @LanguageID", conn);
					cmd.CommandType = CommandType.Text;
					
					// Parameters are added by name, so their order here need not follow the order
					// in the SQL text.
					cmd.Parameters.Add("@LanguageID", LanguageID);
					cmd.Parameters.Add("@LCID", LCID);
					cmd.Parameters.Add("@CultureName", CultureName);
					if (LanguageName == null || LanguageName.Length == 0)
					{cmd.Parameters.Add("@LanguageName", DBNull.Value);}
					else
					{cmd.Parameters.Add("@LanguageName", LanguageName);}
					cmd.Parameters.Add("@IsDefault", IsDefault ? 1 : 0);
					cmd.Parameters.Add("@IsVisible", IsVisible ? 1 : 0);

					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs on success and on failure, disposing the command before closing the
				// connection.
				if (cmd != null)
				{cmd.Dispose();}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns false when no row has the key or the database type is neither supported one;
		/// flags are cleared in every case where no exception escapes.
		/// </summary>
		private bool Load(int LanguageID_In)
		{
			bool ret = false;
			
			using (DataLayerImpersonate dli = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					ret = Load_SQL(LanguageID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = Load_MySQLDirect(LanguageID_In);
			}
			
			ClearChangedFlags();
			return ret;
		}
		
		private bool Load_SQL(int LanguageID_In)
		{
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [LanguageID] = @LanguageID"
				, new SqlParameter("@LanguageID", LanguageID_In)
					))
			{
				// With no matching row the entity is left as it was and false is returned.
				if (!reader.Read())
				{
					return false;
				}
				
				// Clear runs before FillRow so nothing from an earlier state survives the reload.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		
		private bool Load_MySQLDirect(int LanguageID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where LanguageID = @LanguageID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd
					, new CoreLab.MySql.MySqlParameter("@LanguageID", LanguageID_In)
					);
				
				reader = cmd.ExecuteReader();
				// A null reader is treated the same as an empty result.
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
				if (cmd != null)
				{cmd.Dispose();}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Returns null rather than an empty entity when the key is not found.
		/// </summary>
		public static LanguageEntity Get(int LanguageID_In)
		{
			LanguageEntity entity = new LanguageEntity();
			if (!entity.Load(LanguageID_In))
			{
				entity = null;
			}
			
			return entity;
		}
		
		#region Constraint-based Loaders

		/// <summary>
		/// Reaches the row through GetItemFromQuery rather than Load, so it yields null when the
		/// database type is neither supported one.
		/// </summary>
		public static LanguageEntity GetByLanguageID(int LanguageID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where LanguageID = @id", new SqlParameter("@id", LanguageID_In));
		}

		#endregion
		#endregion
		
		#region List Methods
		/// <summary>
		/// The MySQL branch accepts DBNull in any column through Convert; the SQL Server branch
		/// casts directly, so only LanguageName may be NULL there and NULL in another column throws
		/// InvalidCastException. Either branch ends with a loaded, unflagged, existing row.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object val;
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				val = reader["LanguageID"];
				if (val == DBNull.Value)
				{LanguageID = 0;}
				else
				{LanguageID = Convert.ToInt32(val);}
				
				val = reader["LCID"];
				if (val == DBNull.Value)
				{LCID = 0;}
				else
				{LCID = Convert.ToInt32(val);}
				
				val = reader["CultureName"];
				if (val == DBNull.Value)
				{CultureName = String.Empty;}
				else
				{CultureName = val.ToString();}
				
				val = reader["LanguageName"];
				if (val == DBNull.Value)
				{LanguageName = String.Empty;}
				else
				{LanguageName = val.ToString();}
				
				val = reader["IsDefault"];
				if (val == DBNull.Value)
				{IsDefault = false;}
				else
				{IsDefault = Convert.ToBoolean(val);}
				
				val = reader["IsVisible"];
				if (val == DBNull.Value)
				{IsVisible = false;}
				else
				{IsVisible = Convert.ToBoolean(val);}
			}
			else
			{
				LanguageID = (int)reader["LanguageID"];
				LCID = (int)reader["LCID"];
				CultureName = (string)reader["CultureName"];
				val = reader["LanguageName"];
				if (val == DBNull.Value)
				{LanguageName = String.Empty;}
				else
				{LanguageName = (String)val;}
				IsDefault = Convert.ToBoolean(reader["IsDefault"]);
				IsVisible = Convert.ToBoolean(reader["IsVisible"]);
			}
			// Marks the row as existing so a following Save updates rather than inserting a
			// duplicate.
			IsNewRow = false;
			ClearChangedFlags();
		}


		#region GetList Methods
		public static List<LanguageEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<LanguageEntity> ret;
			using (DataLayerImpersonate dli = new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect takes the SQL Server path, unlike
				// GetItemFromQuery, which returns nothing for unknown types.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				else
					ret = GetListFromQuery_SQL(query, new string[]{}, parameters);
			}
			return ret;
		}
		
		public static List<LanguageEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<LanguageEntity> retList = new List<LanguageEntity>();
			using(SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					LanguageEntity e = new LanguageEntity();
					e.FillRow(reader);
					foreach (string extra in extras)
					{
						// Every name in extras must be a column of the result, or the reader's
						// indexer throws.
						e.htExtras[extra] = reader[extra];
					}
					retList.Add(e);
				}
			}
			return retList;
		}
		

		public static List<LanguageEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<LanguageEntity> retList = new List<LanguageEntity>();
			
			
			// Turns the SQL Server style query and SqlParameters into the form the MySQL command
			// is built from.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new CoreLab.MySql.MySqlCommand(data.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd
				 	, data.parameters
					);
				
				reader = cmd.ExecuteReader();

				// One new entity is built for each row, in the order the database returns them.
				while (reader.Read())
				{
					LanguageEntity e = new LanguageEntity();
					e.FillRow(reader);
					foreach (string extra in extras)
					{
						e.htExtras[extra] = reader[extra];
					}
					retList.Add(e);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null)
				{cmd.Dispose();}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
						
			return retList;
		}
		
		/// <summary>
		/// This takes a query (with parameters specified as @name or ?name depending on data store) and converts your results into
		/// entities and then will fill the custom fields.
		/// </summary>
		/// <param name="query">Query to run</param>
		/// <param name="extras">Fields that will be found on each DataRow that are not part of the LanguageEntity structure that
		/// need to be added to the HashTable for retrieval. Parameter in the format of new string[]{"field1","field2",...}</param>
		/// <param name="parameters">Parameters to the query specified by a 'new SqlParameter(paramName, paramValue)' separated by commas</param>
		/// <returns>List of LanguageEntity filled with the results of the query</returns>
		public static List<LanguageEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<LanguageEntity> ret;
			using (DataLayerImpersonate dli = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					ret = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return ret;
		}

		/// <summary>
		/// Runs the full list query and returns the first row only, or null when there are none or
		/// the database type is neither supported one.
		/// </summary>
		public static LanguageEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<LanguageEntity> retList = new List<LanguageEntity>();
			using (DataLayerImpersonate dli = new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
						case DataLayerGenerator_DatabaseType.SqlServer:
						retList = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
						case DataLayerGenerator_DatabaseType.MySQLDirect:
						retList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}
			if (retList.Count == 0)
			{
				return null;
			}
			
			return retList[0];
		}
		
		public static List<LanguageEntity> GetAll()
		{
			// Without an order by clause the rows come back in whatever order the database
			// chooses.
			return GetAll(null);
		}
		
		/// <summary>
		/// Gets all rows in a particular table ordered by a parameter.
		/// </summary>
		/// <param name="orderby">Order by clause (without the "order by" verbage) or null</param>
		/// <returns>All rows from the database</returns>
		public static List<LanguageEntity> GetAll(string orderby)
		{
			string orderbySql = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				// The orderby text is placed in the SQL verbatim after " order by ".
				orderbySql = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + orderbySql);
		}
		/// <summary>
		/// Returns a dictionary where the keys are the primary keys of the objects.
		/// </summary>
		/// <returns>Dictionary where keys are primary keys and the values are the corresponding entity.</returns>
		public static Dictionary<int, LanguageEntity> GetDictionary()
		{
			Dictionary<int, LanguageEntity> dictionary = new Dictionary<int, LanguageEntity>();
			List<LanguageEntity> retList = GetAll();
			foreach (LanguageEntity entity in retList)
			{
				// Keyed by LanguageID; if two rows had the same key the later one would win.
				dictionary[entity.LanguageID] = entity;
			}
			return dictionary;
		}

		public static List<LanguageEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: page 2 with size 10 becomes skip 20, take 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		public static List<LanguageEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems,  params SqlParameter[] parms)
		{
			totalItems = 0;
			// Ordering is required because both the ranged query and the in-memory slice depend on
			// a stable row order.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			
			List<SqlParameter> SqlParms = new List<SqlParameter>(parms);
			System.Text.StringBuilder sql = new System.Text.StringBuilder();
			
			sql.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sql.AppendFormat("where {0} ", where);
			
			// A null or empty result means no ranged form was produced, and the method falls back
			// to fetching everything.
			string rangeOptimized = DataLayerShortcut.ConvertToRangedQuery(sql.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangeOptimized))
			{
				sql.Length = 0;
				sql.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sql.AppendFormat("where {0} ", where);
				
				// The count uses the same from and where text and parameters as the ranged query,
				// so totalItems counts every matching row, not only the page.
				totalItems = DataLayerShortcut.ExecuteScalar(sql.ToString(), SqlParms.ToArray());
				
				return GetListFromQuery(rangeOptimized, SqlParms.ToArray());
			}
			
			// Default to old way
			sql.Length = 0;
			sql.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sql.AppendFormat("where {0} ", where);
			
			if (!string.IsNullOrEmpty(orderby))
				sql.AppendFormat("order by {0} ", orderby);
			
			List<LanguageEntity> list = new List<LanguageEntity>(GetListFromQuery(sql.ToString(), SqlParms.ToArray()));
			
			#region Simulated select
			// With 25 rows, skip 20 and take 10 give count Min(10, 5) = 5, so rows 20 to 24 come
			// back with totalItems 25.
			int start = skip;
			
			// A skip at or past the end returns an empty list, and totalItems keeps the 0 set at
			// the start.
			if (start >= list.Count)
			{
				return new List<LanguageEntity>();
			}
			
			int count = Math.Min(take, list.Count - start);
			
			List<LanguageEntity> retval = new List<LanguageEntity>();
			retval.AddRange(list.GetRange(start, count));
			
			totalItems = list.Count;
			
			return retval;
			#endregion
		}

		#endregion

		#endregion
		#endregion

	}
}
