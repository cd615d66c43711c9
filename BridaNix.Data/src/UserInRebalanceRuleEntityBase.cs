using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// This is the base class and everything in the class should be changed in the UserInRebalanceRuleEntity.  
	/// There is only one reason to modify this class and that is to request a generator change.
	/// This is an object representation of a row in table UsersInRebalanceRules.
	/// </summary>
	[System.Serializable()]
	public class UserInRebalanceRuleEntityBase : EntityBase
	{
		/// <summary>
		/// The table name carries the configured prefix; on SQL Server it is also schema-qualified
		/// and bracketed, on MySQL it is bare.
		/// </summary>
		public static string TableName { 
			get { 
				if (DataLayerGenerator_Settings.IsSqlServer) 
					return "[dbo].[" + Constants.DBPrefix + "UsersInRebalanceRules]"; 
				else 
					return Constants.DBPrefix + "UsersInRebalanceRules"; 
			} 
		}
		/// <summary>
		/// Key value meaning no key; zero is also what Clear and FillRow store for a missing
		/// column.
		/// </summary>
		public const int DBNOKEY = 0;
		
		// fields		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _RebalanceRuleID;
		/// <summary>
		/// Set only when the setter receives a value different from the current one; Save, Load and
		/// Clear reset it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RebalanceRuleID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _UserID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;

		/// <summary>
		/// Decides between insert and update in Save; FillRow and a successful insert set it to
		/// false, Clear sets it back to true.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Extra columns read alongside the row, keyed case-insensitively, so "Total" and "total"
		/// refer to the same entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		// NOTE:
		// def.DBTypeName: int
		public int RebalanceRuleID
		{
				[System.Diagnostics.DebuggerStepThrough()]
			get { return _RebalanceRuleID; }
				[System.Diagnostics.DebuggerStepThrough()]
			set
				{ 
					// Assigning the same value leaves the change flag untouched.
					if (value != this._RebalanceRuleID) 
					{ 
						changeFlag_RebalanceRuleID = true; 
					}
					this._RebalanceRuleID = value; 
				}
		}
		// NOTE:
		// def.DBTypeName: int
		public int UserID
		{
				[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserID; }
				[System.Diagnostics.DebuggerStepThrough()]
			set
				{ 
					// Assigning the same value leaves the change flag untouched.
					if (value != this._UserID) 
					{ 
						changeFlag_UserID = true; 
					}
					this._UserID = value; 
				}
		}
		//constructor
		public UserInRebalanceRuleEntityBase()
		{
		}




		public static string GetColumnNames(string tableNameToUse)
		{
			// With "t" the result is "t.[RebalanceRuleID],t.[UserID]"; with null or empty the
			// columns have no prefix. The brackets are SQL Server quoting.
			return string.Format("{0}[RebalanceRuleID],{0}[UserID]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		public object GetCustomField(string fieldName)
		{
			object ret = null;
			// A missing field yields null rather than throwing.
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Overwrites any existing value under the same name, compared case-insensitively.
			htExtras[fieldName] = fieldValue;
		}



		/// <summary>
		/// Clears all the fields
		/// </summary>
		public void Clear()
		{
			// The setters raise the change flags here, so flags are cleared only after the fields
			// are reset.
			this.RebalanceRuleID = 0;
			this.UserID = 0;
			ClearChangedFlags();
			IsNewRow = true;
		}

		/// <summary>
		/// Clears all the changed flags
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_RebalanceRuleID = false;
			changeFlag_UserID = false;
		}

		#region Data Layer Methods
	    
		#region SqlHelper/SqlParameter Helpers
		
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			if (null == ps) return;
			foreach (var p in ps) {
				cmd.Parameters.Add(p);
			}
		}
		#endregion
		
		#region Delete methods

		/// <summary>
		/// Deletes this instance of UserInRebalanceRule from the database
		/// </summary>
		protected static void Delete(int RebalanceRuleID_In, int UserID_In)
		{
			// Both key columns are required, so this removes exactly one user-rule pairing.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where RebalanceRuleID=@rebalanceruleid and UserID=@userid", new System.Data.SqlClient.SqlParameter("@rebalanceruleid", RebalanceRuleID_In), new System.Data.SqlClient.SqlParameter("@userid", UserID_In));
		}
		#endregion
		#region Save methods
		/// <summary>
		/// This method figures out if the item is an insert or an update and issues the appropriate statement.
		/// </summary>
		public virtual void Save()
		{
				// Both database paths run under the data-layer impersonation scope.
				using(new DataLayerImpersonate())
				{
					if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					{
						Save_SQL();
					}
					else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					{
						Save_MySQLDirect();
					}
					// Flags are cleared only after the statement ran; if it throws they stay set.
					ClearChangedFlags();
				} // ending impersonation
		}
		protected void Save_SQL()
		{
			if (IsNewRow)
			{

				// The insert runs through a reader that is read once and then disposed.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([RebalanceRuleID], [UserID]) values (@RebalanceRuleID, @UserID)", new SqlParameter("@RebalanceRuleID", this.RebalanceRuleID), new SqlParameter("@UserID", this.UserID)))
				{
					reader.Read();
				}
				// Marked as stored only after the insert succeeded, so a failed insert is tried as
				// an insert again.
				IsNewRow = false;
			}
			else
			{
				// Both columns form the key and there are no other columns, so the set list sets a
				// key column to its own value.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [RebalanceRuleID] = @RebalanceRuleID where [RebalanceRuleID] = @RebalanceRuleID and [UserID] = @UserID", new SqlParameter("@RebalanceRuleID", this.RebalanceRuleID), new SqlParameter("@UserID", this.UserID));
			}
		}
		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand comm = null;
			try
			{
				if (IsNewRow)
				{
					// Inserts are serialized on a shared lock across the process; updates below do
					// not take it.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						comm = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (RebalanceRuleID, UserID) values (@RebalanceRuleID, @UserID)", conn);
						comm.CommandType = CommandType.Text;
						
						comm.Parameters.Add("@RebalanceRuleID", this.RebalanceRuleID);
						comm.Parameters.Add("@UserID", this.UserID);
						comm.ExecuteNonQuery();
					}
					// Set outside the lock, after the insert completed without throwing.
					IsNewRow = false;
				}
				else
				{
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					comm = new CoreLab.MySql.MySqlCommand("update " + TableName + " set RebalanceRuleID = @RebalanceRuleID where RebalanceRuleID = @RebalanceRuleID and UserID = @UserID", conn);
						comm.CommandType = CommandType.Text;
					
					comm.Parameters.Add("@RebalanceRuleID", this.RebalanceRuleID);
					comm.Parameters.Add("@UserID", this.UserID);
					comm.ExecuteNonQuery();
				}
			}
			finally
			{
				if (null != comm) { comm.Dispose(); }
				// The connection is closed and disposed even when Open or the command throws.
				if (null != conn) { conn.Close(); conn.Dispose(); }
			}
		}
		#endregion
		#region Load methods
		/// <summary>
		/// This loads a single instance of the UserInRebalanceRuleEntity class type.
		/// </summary>
		private bool Load(int RebalanceRuleID_In, int UserID_In)
		{
			bool returnValue = false;
				using(new DataLayerImpersonate())
				{
					if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					{
						returnValue = Load_SQL(RebalanceRuleID_In, UserID_In);
					}
					else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					{
						returnValue = Load_MySQLDirect(RebalanceRuleID_In, UserID_In);
					}
				} // ending impersonation
			// Runs even when no row was found, so a failed load also leaves no changed flags.
			ClearChangedFlags();
			return returnValue;
		}
		private bool Load_SQL(int RebalanceRuleID_In, int UserID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [RebalanceRuleID] = @RebalanceRuleID and [UserID] = @UserID", new SqlParameter("@RebalanceRuleID", RebalanceRuleID_In), new SqlParameter("@UserID", UserID_In)))
			{
				// On no match the entity keeps its previous values and returns false.
				if (!reader.Read())
					return false;
				// Clear resets the fields before FillRow copies the row in.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		private bool Load_MySQLDirect(int RebalanceRuleID_In, int UserID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand comm = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				comm = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where RebalanceRuleID = @RebalanceRuleID and UserID = @UserID", conn);
				comm.CommandType = CommandType.Text;
				
				FillMySQLParams(comm, new CoreLab.MySql.MySqlParameter("@RebalanceRuleID", RebalanceRuleID_In), new CoreLab.MySql.MySqlParameter("@UserID", UserID_In));
				reader = comm.ExecuteReader();
					// A null reader is treated the same as an empty result.
					if (null == reader || !reader.Read())
						return false;
					Clear();
				FillRow(reader);
			}
			finally
			{
				// Disposed in order reader, command, connection, each only if created.
				if (null != reader) { reader.Close(); reader.Dispose(); }
				if (null != comm) { comm.Dispose(); }
				if (null != conn) { conn.Close(); conn.Dispose(); }
			}
			return true;
		}
		

		/// <summary>
		/// This loads a single instance of the UserInRebalanceRuleEntity class type.
		/// </summary>
		public static UserInRebalanceRuleEntity Get(int RebalanceRuleID_In, int UserID_In)
		{
			UserInRebalanceRuleEntity newEntity_UserInRebalanceRule = new UserInRebalanceRuleEntity();
			// Null means no row with this key pair.
			if (false == newEntity_UserInRebalanceRule.Load(RebalanceRuleID_In, UserID_In))
				newEntity_UserInRebalanceRule = null;
			return newEntity_UserInRebalanceRule;
		}
		#endregion
		#region LoadByDataReader methods
		
		public void FillRow(IDataReader reader)
		{
			//load the values from the IDataReader
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
					// On MySQL the values may come back as another numeric type or DBNull, so they
					// are converted and nulls become 0.
					object temp;
					temp = reader["RebalanceRuleID"];
					if (temp == DBNull.Value)
						this.RebalanceRuleID = 0;
					else
						this.RebalanceRuleID = Convert.ToInt32(temp);

					temp = reader["UserID"];
					if (temp == DBNull.Value)
						this.UserID = 0;
					else
						this.UserID = Convert.ToInt32(temp);
			}
			else
			{
				// SQL Server returns int columns directly; a DBNull here makes the cast throw.
				this.RebalanceRuleID = (int)reader["RebalanceRuleID"];
				this.UserID = (int)reader["UserID"];
			}
				// A loaded row is treated as existing, so a later Save issues an update.
				IsNewRow = false;
				ClearChangedFlags();
		}
		#endregion
		#region GetList... / Load by query methods

		public static List<UserInRebalanceRuleEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<UserInRebalanceRuleEntity> _entities;
				using(new DataLayerImpersonate())
				{
					if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					// An empty extras array means only the entity columns are read.
					_entities = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					_entities = GetListFromQuery_SQL(query, new string[0], parameters);
				}
				} // ending impersonation
			return _entities;
		}
		public static List<UserInRebalanceRuleEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserInRebalanceRuleEntity> returnList = new List<UserInRebalanceRuleEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while(reader.Read())
				{
					UserInRebalanceRuleEntity newEntity_UserInRebalanceRule = new UserInRebalanceRuleEntity();
					newEntity_UserInRebalanceRule.FillRow(reader);
					foreach (string key in extras) {
						// Each extra column must exist in the result set or the indexer throws.
						newEntity_UserInRebalanceRule.htExtras[key] = reader[key];
					}
					returnList.Add(newEntity_UserInRebalanceRule);
				}
			}
			return returnList;
		}
		public static List<UserInRebalanceRuleEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserInRebalanceRuleEntity> returnList = new List<UserInRebalanceRuleEntity>();
			
				// The SQL Server parameters and query text are translated into a MySQL query and
				// parameter set before running.
				DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);


			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand comm = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				comm = new CoreLab.MySql.MySqlCommand(converted.query, conn);
				comm.CommandType = CommandType.Text;
				

				
				FillMySQLParams(comm, converted.parameters);
				reader = comm.ExecuteReader();
					while (reader.Read()) {
						UserInRebalanceRuleEntity newEntity_UserInRebalanceRule = new UserInRebalanceRuleEntity();
						newEntity_UserInRebalanceRule.FillRow(reader);
						foreach (string key in extras) {
							newEntity_UserInRebalanceRule.htExtras[key] = reader[key];
						}
						returnList.Add(newEntity_UserInRebalanceRule);
					}
			}
			finally
			{
				if (null != reader) { reader.Close(); reader.Dispose(); }
				if (null != comm) { comm.Dispose(); }
				if (null != conn) { conn.Close(); conn.Dispose(); }
			}
			return returnList;
		}
		
		
		public static List<UserInRebalanceRuleEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserInRebalanceRuleEntity> _entities;
				using(new DataLayerImpersonate())
				{
					switch (DataLayerGenerator_Settings.type)
					{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						_entities = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						_entities = GetListFromQuery_SQL(query, extras, parameters);
						break;
					}
				} // ending impersonation
			return _entities;
		}
		/// <summary>
		/// GetItemFromQuery sets only the query/parameters used to find the item
		/// </summary>
		public static UserInRebalanceRuleEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts empty so that an unmatched database type returns null rather than failing.
			List<UserInRebalanceRuleEntity> _entities = new List<UserInRebalanceRuleEntity>();
				using(new DataLayerImpersonate())
				{
					switch (DataLayerGenerator_Settings.type)
					{
						case DataLayerGenerator_DatabaseType.SqlServer:
						_entities = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
						case DataLayerGenerator_DatabaseType.MySQLDirect:
						_entities = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
					}
				} // ending impersonation
			if (_entities.Count == 0)
				return null;
			// Only the first row is returned; any further matches are read and ignored.
			return _entities[0];
		}
		#endregion
		#region GetAll methods

		/// <summary>
		/// Select all entities of type UserInRebalanceRuleEntity without regard to business rules and without any order.
		/// It is recommended that you create a stored procedure for this instead.
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetAll()
		{
			return GetAll(null);
		}
		/// <summary>
		/// This select all entities of type UserInRebalanceRuleEntity ordering by a string.
		/// Only use this if you are sure the parameter passed in is not susceptible to SQL injection.
		/// It is recommended that you create a stored procedure for this instead.
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetAll(string orderby)
		{
			string orderbySql = "";
			if (!string.IsNullOrEmpty(orderby))
				orderbySql = " order by " + orderby;
			// orderby is concatenated into the SQL as written.
			return GetListFromQuery("select * from " + TableName + orderbySql);
		}
		/// <summary>
		/// This select all entities of type UserInRebalanceRuleEntity paged. having same fields as a select *
		/// from the list of tables given in "from" and "where" parameters (all criterias are optional).
		/// Values are ordered as by "order by" parameter, and some values can be given as parametrized ones
		/// with parms object collection.
		/// Only use this if you are sure the parameters passed in are not susceptible to SQL injection.
		/// It is recommended that you create a stored procedure for this instead.
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: page 2 of size 10 skips 20 rows.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// This select all entities of type UserInRebalanceRuleEntity in the specified range.
		/// having same fields as a select ORDERFIELDS from the list of tables given in "from" and "where" parameters (all criterias are optional).
		/// Values are ordered as by "order by" parameter, and some values can be given as parametrized ones
		/// with parms object collection.
		/// Current range is get by using numbering of objects, i.e. take and skip parameters.
		/// Only use this if you do not want to manage paging yourself, but instead getting a list.
		/// rows starting from (skip + 1)th row up to (skip + 1 + take)th row.
		/// Only use this if you are sure the parameters passed in are not susceptible to SQL injection.
		/// It is recommended that you create a stored procedure for this instead.
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}
			// The same parameters serve both the count query and the ranged query.
			List<SqlParameter> allParameters = new List<SqlParameter>(parms);
		
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
		
			// An empty result means the ranged query could not be built, and the fallback below
			// runs.
			string rangeQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangeQuery))
			{
				// get items count
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// The count uses the same from and where clauses, so totalItems covers all
				// matches, not only this page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), allParameters.ToArray());
			
				return GetListFromQuery(rangeQuery, allParameters.ToArray());
			}
			
			// if ranging failed, execute the query and fetch manually only required range
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			// Always true here, because an empty orderby was rejected above.
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);
			var fullResult = new List<BridaNix.Data.UserInRebalanceRuleEntity>(GetListFromQuery(sb.ToString(), allParameters.ToArray()));
			int startRow = skip;
			// With skip beyond the end, the result is empty and totalItems stays 0.
			if (startRow >= fullResult.Count)
				return new List<UserInRebalanceRuleEntity>();
			// With 25 rows, skip 20 and take 10, only 5 rows are taken.
			int resultsToTake = Math.Min(take, fullResult.Count - startRow);
			var result = new List<UserInRebalanceRuleEntity>();
			result.AddRange(fullResult.GetRange(startRow, resultsToTake));
			totalItems = fullResult.Count;
			return result;
		}
		#endregion
		#region GetBy... methods
		/// <summary>
		/// Gets all items from the database that match the RebalanceRuleID column passed in
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetByRebalanceRuleID(int RebalanceRuleID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where RebalanceRuleID = @id",new SqlParameter("@id", RebalanceRuleID_In));
		}
		/// <summary>
		/// Gets all items from the database that match the RebalanceRuleID column passed in having the order specified
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetByRebalanceRuleID(int RebalanceRuleID_In, string orderBy)
		{
			// orderBy is appended to the SQL without quoting.
			return GetListFromQuery("select * from " + TableName + " where RebalanceRuleID = @id order by "+orderBy,new SqlParameter("@id", RebalanceRuleID_In));
		}
		/// <summary>
		/// Gets all items from the database that match the UserID column passed in
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetByUserID(int UserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id",new SqlParameter("@id", UserID_In));
		}
		/// <summary>
		/// Gets all items from the database that match the UserID column passed in having the order specified
		/// </summary>
		public static List<UserInRebalanceRuleEntity> GetByUserID(int UserID_In, string orderBy)
		{
			// orderBy is appended to the SQL without quoting.
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by "+orderBy,new SqlParameter("@id", UserID_In));
		}
		#endregion
		#endregion
	}
}
