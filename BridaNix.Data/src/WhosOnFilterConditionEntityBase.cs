using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Net.Mail;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Text;

namespace BridaNix.Data
{
	/// <summary>
	/// Data object for one filter condition row, with per-column change flags and a new-row marker
	/// that picks insert or update on save.
	/// </summary>
	[System.Serializable]
	public class WhosOnFilterConditionEntityBase : EntityBase
	{
		/// <summary>
		/// Key value for a row that has no database identity yet; Clear resets ConditionID to this
		/// same zero.
		/// </summary>
		public const int DBNOKEY = 0;

		#region Declarations

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ConditionID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ConditionID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _FilterID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_FilterID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ConditionValue = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ConditionValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Operator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Operator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Field;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Field;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsEnabled;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsEnabled;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDefault;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDefault;

		#endregion Declarations

		#region Table Name

		/// <summary>
		/// SQL Server gets a bracketed, schema-qualified name, while MySQL gets the bare prefixed
		/// name because it does not accept brackets.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "WhosOnFilterCondition]";
				}
				
				return Constants.DBPrefix + "WhosOnFilterCondition";
			}
		}
		#endregion Table Name

		#region Properties

		public int ConditionID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ConditionID;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The change flag is only raised when the value actually differs, so assigning the
				// current value leaves it untouched.
				if (value != _ConditionID)
				{
					changeFlag_ConditionID = true;
				}
				_ConditionID = value;
			 }
		}
		public int FilterID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _FilterID;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _FilterID)
				{
					changeFlag_FilterID = true;
				}
				_FilterID = value;
			 }
		}
		public string ConditionValue
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ConditionValue;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Same rule as the other setters: once raised the flag stays up until
				// ClearChangedFlags, and string comparison here is by value.
				if (!changeFlag_ConditionValue && value != _ConditionValue)
				{
					changeFlag_ConditionValue = true;
				}
				_ConditionValue = value;
			 }
		}
		public int Operator
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Operator;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _Operator)
				{
					changeFlag_Operator = true;
				}
				_Operator = value;
			 }
		}
		public int Field
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Field;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _Field)
				{
					changeFlag_Field = true;
				}
				_Field = value;
			 }
		}
		public bool IsEnabled
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsEnabled;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _IsEnabled)
				{
					changeFlag_IsEnabled = true;
				}
				_IsEnabled = value;
			 }
		}
		public bool IsDefault
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsDefault;}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _IsDefault)
				{
					changeFlag_IsDefault = true;
				}
				_IsDefault = value;
			 }
		}

		#endregion Properties

		#region Non SQL Generation Methods

		/// <summary>
		/// Gives the bracketed column list, e.g. "t." + "[ConditionID]" for a prefix of "t", or no
		/// prefix when it is null or empty. The brackets suit SQL Server syntax.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[ConditionID],{0}[FilterID],{0}[ConditionValue],{0}[Operator],{0}[Field],{0}[IsEnabled],{0}[IsDefault]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		/// <summary>
		/// Returns the value of a hashed custom field, such as for aliased columns or subqueries.
		///
		/// This will only be populated when the row is read from the database using one of the
		/// GetListFromQueryWithCustomFields method variants.
		/// </summary>
		/// <param name="fieldName">The name or alias of the column.</param>
		/// <returns>The value of the field, or null if it is not present.</returns>
		public object GetCustomField(string fieldName)
		{
			object value;
			htExtras.TryGetValue(fieldName, out value);
			return value;
		}

		/// <summary>
		/// Adds a hashed custom field.
		/// </summary>
		/// <param name="fieldName">Name for the field.</param>
		/// <param name="fieldValue">Value for the field.</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// This will reset all of the variables in the entity object.
		/// </summary>
		public void Clear()
		{
			ConditionID = 0;
			FilterID = 0;
			ConditionValue = string.Empty;
			Operator = 0;
			Field = 0;
			IsEnabled = false;
			IsDefault = false;

			// Clearing the flags after the resets is what leaves the object looking unchanged; the
			// order matters because the resets above raise flags themselves.
			ClearChangedFlags();

			IsNewRow = true;
		}

		/// <summary>
		/// This will only reset the changed flags on the object.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_ConditionID = false;
			changeFlag_FilterID = false;
			changeFlag_ConditionValue = false;
			changeFlag_Operator = false;
			changeFlag_Field = false;
			changeFlag_IsEnabled = false;
			changeFlag_IsDefault = false;
		}
		#region MySQL Helper Functions
		/// <summary>
		/// A null array is a no-op, so callers may pass no parameters.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		#endregion MySQL Helper Functions
		#endregion Non SQL Generation Methods
		#region SQL Generation Methods
		/// <summary>Deletes the row with the given key.</summary>
		/// <param name="ConditionID_In"></param>
		protected static void Delete(int ConditionID_In)
		{
			// This always uses the shared SQL Server-style parameter, whatever database type is
			// configured.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ConditionID=@conditionid", new SqlParameter("@conditionid", ConditionID_In));
		}

		/// <summary>Commits changes to the database on a per row basis.</summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Save_MySQLDirect();
						break;
					default:
						break;
				}
				//After saved we need to clear all of the changed flags so that they are
				//ready to be reset on the next edit.
				ClearChangedFlags();
			}
		}
		
		protected void Save_SQL()
		{
			//If this was a new row that is not done with writing to
			//the table we need to insert a new row.
			//else we just update the row.
			if (IsNewRow)
			{
				//Make use of SqlHelper data access layer and end the connection.

				SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + TableName + " ([FilterID], [ConditionValue], [Operator], [Field], [IsEnabled], [IsDefault]) values (@FilterID, @ConditionValue, @Operator, @Field, @IsEnabled, @IsDefault);  select Scope_Identity() as ConditionID;", new SqlParameter("@FilterID", FilterID), new SqlParameter("@ConditionValue", ConditionValue), new SqlParameter("@Operator", Operator), new SqlParameter("@Field", Field), new SqlParameter("@IsEnabled", IsEnabled), new SqlParameter("@IsDefault", IsDefault));
				try
				{
					reader.Read();
					// Scope_Identity comes back as a decimal, so it goes through a string parse
					// rather than a direct int cast.
					ConditionID = int.Parse(reader["ConditionID"].ToString());
				}
				finally
				{
					if(reader != null)
						reader.Dispose();
				}
				// Set only after the key is read, so a failed insert leaves the row marked new and
				// the next Save tries an insert again.
				IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [FilterID]=@FilterID, [ConditionValue]=@ConditionValue, [Operator]=@Operator, [Field]=@Field, [IsEnabled]=@IsEnabled, [IsDefault]=@IsDefault where [ConditionID] = @ConditionID", new SqlParameter("@FilterID", FilterID), new SqlParameter("@ConditionValue", ConditionValue), new SqlParameter("@Operator", Operator), new SqlParameter("@Field", Field), new SqlParameter("@IsEnabled", IsEnabled), new SqlParameter("@IsDefault", IsDefault), new SqlParameter("@ConditionID", ConditionID));
			}
		}
		
		protected void Save_MySQLDirect()
		{
			MySqlConnection con = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					//To be sure this works, we need to ensure that no other saves are done concurrently to this table, for the same database.
					//To do this, we lock on the shared ensureNoOtherSaves object.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						con.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (FilterID, ConditionValue, Operator, Field, IsEnabled, IsDefault) values (@FilterID, @ConditionValue, @Operator, @Field, @IsEnabled, @IsDefault)", con);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@FilterID", FilterID);
						cmd.Parameters.Add("@ConditionValue", ConditionValue);
						cmd.Parameters.Add("@Operator", Operator);
						cmd.Parameters.Add("@Field", Field);
						// Booleans are written as 1/0 integers for MySQL columns.
						cmd.Parameters.Add("@IsEnabled", IsEnabled ? 1 : 0);
						cmd.Parameters.Add("@IsDefault", IsDefault ? 1 : 0);
						cmd.ExecuteNonQuery();
						ConditionID = Convert.ToInt32(cmd.InsertId);
					}
					IsNewRow = false;
				}
				else
				{
					con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					con.Open();
					cmd = new MySqlCommand("update " + TableName + " set FilterID=@FilterID, ConditionValue=@ConditionValue, Operator=@Operator, Field=@Field, IsEnabled=@IsEnabled, IsDefault=@IsDefault where ConditionID = @ConditionID", con);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@ConditionID", ConditionID);
					cmd.Parameters.Add("@FilterID", FilterID);
					cmd.Parameters.Add("@ConditionValue", ConditionValue);
					cmd.Parameters.Add("@Operator", Operator);
					cmd.Parameters.Add("@Field", Field);
					cmd.Parameters.Add("@IsEnabled", IsEnabled ? 1 : 0);
					cmd.Parameters.Add("@IsDefault", IsDefault ? 1 : 0);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (null != cmd)
				{
					cmd.Dispose();
				}
				if (null != con)
				{
					con.Close();
					con.Dispose();
				}
			}
		}

		private bool Load(int ConditionID_In)
		{
			bool result = false;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						result = Load_SQL(ConditionID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						result = Load_MySQLDirect(ConditionID_In);
						break;
					default:
						break;
				}
			}
			// Runs even when no row was found, so an empty result leaves the entity in its
			// constructed state with clean flags.
			ClearChangedFlags();
			return result;
		}

		private bool Load_SQL(int ConditionID_In)
		{
			//Make use of SqlHelper data access layer and end the connection.

			SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [ConditionID] = @ConditionID", new SqlParameter("@ConditionID", ConditionID_In));
			try
			{
				if (false == reader.Read())
				{
					return false;
				}
				

				// Clear goes first so a missing column value cannot carry over from earlier state;
				// FillRow then sets every field.
				Clear();
				
				FillRow(reader);
			}
			finally
			{
				if(reader != null)
					reader.Dispose();
			}

			return true;
		}
		
		private bool Load_MySQLDirect(int ConditionID_In)
		{
			MySqlConnection con = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				con.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where ConditionID = @ConditionID", con);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@ConditionID", ConditionID_In));
				reader = cmd.ExecuteReader();
				// Returns false without touching the entity when no row matches; the connection is
				// still closed in finally.
				if (null == reader || false == reader.Read())
				{
					return false;
				}
				
				Clear();
				
				FillRow(reader);
			}
			finally
			{
				if (null != reader)
				{
					reader.Close();
					reader.Dispose();
				}
				if (null != cmd)
				{
					cmd.Dispose();
				}
				if (null != con)
				{
					con.Close();
					con.Dispose();
				}
			}
			
			return true;
		}
		#endregion SQL Generation Methods


		#region Get/Fill Methods

		/// <summary>
		/// Gets a WhosOnFilterConditionEntity based on its key.
		/// </summary>
		/// <param name="ConditionID_In"></param>
		/// <returns></returns>
		public static WhosOnFilterConditionEntity Get(int ConditionID_In)
		{
			WhosOnFilterConditionEntity entity = new WhosOnFilterConditionEntity();
			// Null, not an empty entity, signals that no row has this key.
			if (false == entity.Load(ConditionID_In))
			{
				entity = null;
			}

			return entity;
		}

		#region GetBy*Methods

		//There are to many combinations to generate only the top ones here..
		//a more custom select can be built by using that in combination with the FillDataRow method.
		//can be used as shortcut to get a result list by executing the select query custom build
		//using the generated stored proc select part.

		/// <summary>
		/// Select the record from the database that matches the specified ConditionID_In.
		/// </summary>
		/// <param name="ConditionID_In"></param>
		///<returns>The matching WhosOnFilterConditionEntity, or null.</returns>
		public static WhosOnFilterConditionEntity GetByConditionID(int ConditionID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where ConditionID = @id", new SqlParameter("@id", ConditionID_In));
		}

		#endregion GetBy*Methods
		/// <summary>
		/// A generated select stored proc generated base method to set all of the members based on the SqlDataReader.
		/// </summary>
		/// <param name="reader">Reader - This allows us to increment to the next row.</param>
		public void FillRow(System.Data.IDataReader reader)
		{
			// MySQL values may come back in other numeric types or as DBNull, so each one is
			// null-checked and converted. The SQL Server branch casts directly and throws on a
			// null column.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object o;
				o = reader["ConditionID"];
				if (o == DBNull.Value)
				{
					ConditionID = 0;
				}
				else
				{
					ConditionID = Convert.ToInt32(o);
				}
				o = reader["FilterID"];
				if (o == DBNull.Value)
				{
					FilterID = 0;
				}
				else
				{
					FilterID = Convert.ToInt32(o);
				}
				o = reader["ConditionValue"];
				if (o == DBNull.Value)
				{
					ConditionValue = string.Empty;
				}
				else
				{
					ConditionValue = o.ToString();
				}
				o = reader["Operator"];
				if (o == DBNull.Value)
				{
					Operator = 0;
				}
				else
				{
					Operator = Convert.ToInt32(o);
				}
				o = reader["Field"];
				if (o == DBNull.Value)
				{
					Field = 0;
				}
				else
				{
					Field = Convert.ToInt32(o);
				}
				o = reader["IsEnabled"];
				if (o == DBNull.Value)
				{
					IsEnabled = false;
				}
				else
				{
					IsEnabled = Convert.ToBoolean(o);
				}
				o = reader["IsDefault"];
				if (o == DBNull.Value)
				{
					IsDefault = false;
				}
				else
				{
					IsDefault = Convert.ToBoolean(o);
				}
			}
			else
			{
				ConditionID = (int)reader["ConditionID"];
				FilterID = (int)reader["FilterID"];
				ConditionValue = (string)reader["ConditionValue"];
				Operator = (int)reader["Operator"];
				Field = (int)reader["Field"];
				IsEnabled = Convert.ToBoolean(reader["IsEnabled"]);
				IsDefault = Convert.ToBoolean(reader["IsDefault"]);
			}
			// A filled entity counts as an existing row with no pending changes, so the next Save
			// updates it.
			IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<WhosOnFilterConditionEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<WhosOnFilterConditionEntity> items;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					items = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return items;
		}
		
		public static List<WhosOnFilterConditionEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<WhosOnFilterConditionEntity> items = new List<WhosOnFilterConditionEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					WhosOnFilterConditionEntity entity = new WhosOnFilterConditionEntity();
					entity.FillRow(reader);
					foreach (string column in extras)
					{
						// Each extra column named must exist in the result set or the reader
						// indexer throws.
						entity.htExtras[column] = reader[column];
					}
					items.Add(entity);
				}
			}
			return items;
		}
		
		public static List<WhosOnFilterConditionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<WhosOnFilterConditionEntity> items = new List<WhosOnFilterConditionEntity>();

			// The query and its SqlParameters are rewritten into MySQL form, so callers can write
			// one SQL Server-style query for both backends.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection con = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			
			try
			{
				con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				con.Open();
				cmd = new MySqlCommand(converted.query, con);
				cmd.CommandType = CommandType.Text;
				
				FillMySQLParams(cmd, converted.parameters);

				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					WhosOnFilterConditionEntity entity = new WhosOnFilterConditionEntity();
					entity.FillRow(reader);
					foreach (string column in extras)
					{
						entity.htExtras[column] = reader[column];
					}
					items.Add(entity);
				}
			}

			finally
			{
				if (null != reader)
				{
					reader.Close();
					reader.Dispose();
				}
				if (null != cmd)
				{
					cmd.Dispose();
				}
				if (null != con)
				{
					con.Close();
					con.Dispose();
				}
			}
			
			return items;
		}
		
		public static List<WhosOnFilterConditionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<WhosOnFilterConditionEntity> items;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					items = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					items = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return items;
		}

		public static WhosOnFilterConditionEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<WhosOnFilterConditionEntity> items = new List<WhosOnFilterConditionEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						items = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			// Only the first row is returned; any other rows from the query are dropped.
			if (items.Count == 0) return null;
			return items[0];
		}
		
		public static List<WhosOnFilterConditionEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<WhosOnFilterConditionEntity> GetAll(string orderby)
		{
			// The orderby text is appended as written, with no quoting.
			string orderBy = "";
			if (false == string.IsNullOrEmpty(orderby))
			{
				orderBy = " order by " + orderby;
			}

			return GetListFromQuery("select * from " + TableName + orderBy);
		}

		public static Dictionary<int, WhosOnFilterConditionEntity> GetDictionary()
		{
			Dictionary<int, WhosOnFilterConditionEntity> items = new Dictionary<int, WhosOnFilterConditionEntity>();

			List<WhosOnFilterConditionEntity> results = WhosOnFilterConditionEntity.GetAll();

			foreach (WhosOnFilterConditionEntity entity in results)
			{
				// A later row with the same ConditionID overwrites an earlier one instead of
				// throwing.
				items[entity.ConditionID] = entity;
			}

			return items;
		}

		public static List<WhosOnFilterConditionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
			// Page index is zero-based: page 2 with size 25 skips 50 rows.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, @where, out totalItems, parms);
		}

		/// <summary>
		/// Gets a list based on a range of rows based on the parameters passed in.
		/// 
		/// You can build any type of select for the "from" string as long as it is still valid SQL.
		/// Example "from" inputs: tableName, tableName a, tableName a left join tableName2 b on a.col=b.col etc.
		///
		/// The select field can either be a * to ignore a potentially over written column, or be the
		/// [TableName].* to get columns escaped properly, or be a comma separated column list using the column
		/// names and mapping them properly inside SQL manager.  As long as all of the output columns match.
		/// </summary>
		public static List<WhosOnFilterConditionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			
			// Paging without a fixed order would give unstable pages, so an order is required up
			// front.
			if (string.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}

			// The parameters are copied so they can be passed to both the count query and the data
			// query.
			List<SqlParameter> args = new List<SqlParameter>(parms);

			StringBuilder queryPartial = new StringBuilder();

			queryPartial.AppendFormat("select {1} from {0} ", from, select);

			if (false == string.IsNullOrEmpty(where))
			{
				queryPartial.AppendFormat("where {0} ", where);
			}

			string query = DataLayerShortcut.ConvertToRangedQuery(queryPartial.ToString(), orderby, skip, take);

			// An empty result from ConvertToRangedQuery means the backend has no ranged form. In
			// that case the code falls back to loading everything and slicing in memory.
			if (false == string.IsNullOrEmpty(query))
			{
				queryPartial.Length = 0;
				queryPartial.AppendFormat("select count(*) as num from {0} ", from);
				if (false == string.IsNullOrEmpty(where))
				{
					queryPartial.AppendFormat("where {0} ", where);
				}
				// The count uses the same from and where clauses, so totalItems reflects the whole
				// match set rather than the page.
				totalItems = DataLayerShortcut.ExecuteScalar(queryPartial.ToString(), args.ToArray());
				
				return GetListFromQuery(query, args.ToArray());
			}
			else
			{
				queryPartial.Length = 0;
				queryPartial.AppendFormat("select {1} from {0} ", from, select);
				if (false == string.IsNullOrEmpty(where))
				{
					queryPartial.AppendFormat("where {0} ", where);
				}
				if (false == string.IsNullOrEmpty(orderby))
				{
					queryPartial.AppendFormat("order by {0} ", orderby);
				}
				
				// Every matching row is loaded here, so the cost grows with the full result rather
				// than the page size.
				List<WhosOnFilterConditionEntity> allItems = new List<WhosOnFilterConditionEntity>(GetListFromQuery(queryPartial.ToString(), args.ToArray()));

				int start = skip;

				// Skipping past the end returns an empty page and leaves totalItems at 0.
				if (start >= allItems.Count)
				{
					return new List<WhosOnFilterConditionEntity>();
				}
					
				// Clamps the last page, e.g. 53 rows, skip 50, take 25 gives 3.
				int count = Math.Min(take, allItems.Count - start);

				List<WhosOnFilterConditionEntity> items = new List<WhosOnFilterConditionEntity>();
				items.AddRange(allItems.GetRange(start, count));

				totalItems = allItems.Count;
				return items;
			}
		}


		#region GetBy*List default list
		public static List<WhosOnFilterConditionEntity> GetByFilterID(int FilterID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where FilterID = @id", new SqlParameter("@id", FilterID_In));
		}
		
		public static List<WhosOnFilterConditionEntity> GetByFilterID(int FilterID_In, string orderBy)
		{
			// orderBy is concatenated unquoted into the SQL, and an empty value leaves a dangling
			// "order by".
			return GetListFromQuery("select * from " + TableName + " where FilterID = @id order by " + orderBy, new SqlParameter("@id", FilterID_In));
		}
		#endregion GetBy*Methods

		#endregion Get/Fill Methods
	}
}
