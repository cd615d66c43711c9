/*
 * Maps rows of the GlobalSettings table, keyed by the SettingCategory and SettingName pair, onto
 * an entity with a string value, and loads, saves, deletes and lists them on either SQL Server or
 * MySQL. Each public entry point reads DataLayerGenerator_Settings.type, wraps its work in a
 * DataLayerImpersonate scope and hands off to an SQL or MySQLDirect variant. Those variants all
 * fill entities through FillRow. Every load and list path clears the change flags and marks the
 * row as existing, so a later Save issues an update. A fresh or cleared entity saves as an insert.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;


#region using directives

using System.Collections.Generic;
using CoreLab.MySql;
using System.Text;

#endregion

namespace BridaNix.Data
{
	[Serializable()]
	public class GlobalSettingEntityBase : EntityBase
	{
		/// <summary>
		/// Built on each read, so it follows the current database type. With a DBPrefix of "bn_",
		/// SQL Server gets "[dbo].[bn_GlobalSettings]" and other engines get "bn_GlobalSettings".
		/// </summary>
		public static string TableName
		{
			 get 
			 {
			    if (DataLayerGenerator_Settings.IsSqlServer)
			            return "[dbo].["+ Constants.DBPrefix + "GlobalSettings]";
			    else
			    return Constants.DBPrefix + "GlobalSettings";
			 }
		}



		#region Private Instance Fields

		/// <summary>
		/// Chooses insert over update in both Save variants. It starts true and Clear sets it back
		/// to true. FillRow and a successful insert set it to false.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;



		/// <summary>
		/// Holds extra columns copied from query results, plus values added through AddCustomField.
		/// Keys are compared ordinal and case-insensitively, so "Total" and "TOTAL" name the same
		/// entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, Object> htExtras = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		
		
		// flags for changed fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SettingCategory;
		/// <summary>
		/// Each flag turns true the first time its property receives a different value. It stays
		/// true even if the old value is later put back, until ClearChangedFlags runs.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SettingName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SettingValue;
		
		/// <summary>
		/// The backing fields start as empty strings rather than null, so a new entity saved
		/// without assignments writes empty strings.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _SettingCategory = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _SettingName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _SettingValue = string.Empty;

		#endregion


		#region Public Instance Properties

		/// <summary>
		/// The setter compares with the ordinal string != operator, so a change of case alone
		/// raises the flag.
		/// </summary>
		public string SettingCategory
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SettingCategory; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (changeFlag_SettingCategory == false && value != _SettingCategory) changeFlag_SettingCategory = true; _SettingCategory = value; }
		}		

		public string SettingName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SettingName; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (changeFlag_SettingName == false && value != _SettingName) changeFlag_SettingName = true; _SettingName = value; }
		}		

		public string SettingValue
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SettingValue; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if (changeFlag_SettingValue == false && value != _SettingValue) changeFlag_SettingValue = true; _SettingValue = value; }
		}		

		#endregion

		#region Helpers

		/// <summary>
		/// Public constant; nothing in this class reads it.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// With "t" this returns "t.[SettingCategory],t.[SettingName],t.[SettingValue]". With null
		/// or empty it returns the bare bracketed names.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format( "{0}[SettingCategory],{0}[SettingName],{0}[SettingValue]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "." );
		}

		#endregion
		

		#region Custom field functionality

		/// <summary>
		/// TryGetValue sets val to null when the key is missing. An absent field and one stored as
		/// null therefore both return null.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
		    object val;
		    htExtras.TryGetValue(fieldName, out val);
		    return val;
		}

		/// <summary>
		/// The indexer assignment overwrites any earlier value under the same case-insensitive name
		/// instead of throwing on a duplicate.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
		    htExtras[fieldName] = fieldValue;
		}

		#endregion
		
		#region Clear and ClearChangedFlags

		/// <summary>
		/// The assignments go through the setters and may raise change flags. ClearChangedFlags
		/// must therefore run after them, so the entity ends with no pending changes and is treated
		/// as new.
		/// </summary>
		public void Clear()
		{
			SettingCategory = string.Empty;
			SettingName = string.Empty;
			SettingValue = string.Empty;
	
			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_SettingCategory = false;
			changeFlag_SettingName = false;
			changeFlag_SettingValue = false;
		}

		#endregion

		#region MySQL helper methods

		/// <summary>
		/// A null params array is allowed and adds nothing. Each parameter is attached to cmd in
		/// the order given.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
		    if (ps == null)
		        return;
		    
		    foreach (MySqlParameter parm in ps)
		    {
		        cmd.Parameters.Add(parm);
		    }
		}

		#endregion


		#region Delete

		/// <summary>
		/// Removes the row matching both key parts. It always goes through DataLayerShortcut with
		/// SqlParameter objects, whatever the configured database type.
		/// </summary>
		protected static void Delete(string SettingCategory_In, string SettingName_In)
		{
			DataLayerShortcut.ExecuteNonQuery( "delete from " + TableName + " where SettingCategory=@settingcategory and SettingName=@settingname" ,
					new SqlParameter("@settingcategory", SettingCategory_In),
					new SqlParameter("@settingname", SettingName_In));

		}
		#endregion


		#region Save
		/// <summary>
		/// Database types other than SqlServer and MySQLDirect write nothing, yet still clear the
		/// change flags. If the chosen save throws, ClearChangedFlags is skipped and the flags
		/// survive.
		/// </summary>
		public virtual void Save()
		{
			using (DataLayerImpersonate imp = new DataLayerImpersonate())
			{
			    if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
			    {
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}
				ClearChangedFlags();				
			}
		}
		
		/// <summary>
		/// The update writes only SettingValue and finds the row by the current SettingCategory and
		/// SettingName. Changing either key on a loaded entity points the update at a different
		/// row, or at none.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				using (SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([SettingCategory], [SettingName], [SettingValue]) values (@SettingCategory, @SettingName, @SettingValue)" ,
					new SqlParameter("@SettingCategory", SettingCategory),
					new SqlParameter("@SettingName", SettingName),
					new SqlParameter("@SettingValue", SettingValue)))
				{
					// The insert is run through a reader; reading it once drives the statement
					// before the reader is disposed.
					dr.Read();
				}
				// Set only after the insert returns. A failed insert leaves the entity new, so the
				// next Save tries to insert again.
				IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [SettingValue]=@SettingValue where [SettingCategory] = @SettingCategory and [SettingName] = @SettingName" ,
					new SqlParameter("@SettingCategory", SettingCategory),
					new SqlParameter("@SettingName", SettingName),
					new SqlParameter("@SettingValue", SettingValue));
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

					// Inserts hold a lock on the shared ensureNoOtherSaves object, so inserts made
					// through this lock within the process run one at a time. Updates take no
					// lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{

						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (SettingCategory, SettingName, SettingValue) values (@SettingCategory, @SettingName, @SettingValue)",conn);
						cmd.CommandType = CommandType.Text;
						
						cmd.Parameters.Add("@SettingCategory",SettingCategory);
						cmd.Parameters.Add("@SettingName",SettingName);
						cmd.Parameters.Add("@SettingValue",SettingValue);

						cmd.ExecuteNonQuery();

					}
				
					// Reached only after ExecuteNonQuery succeeds inside the lock.
					IsNewRow = false;
				}
				else
				{
				
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set SettingValue=@SettingValue where SettingCategory = @SettingCategory and SettingName = @SettingName",conn);
					cmd.CommandType = CommandType.Text;

					cmd.Parameters.Add("@SettingCategory",SettingCategory);
					cmd.Parameters.Add("@SettingName",SettingName);
					cmd.Parameters.Add("@SettingValue",SettingValue);

					cmd.ExecuteNonQuery();

				}
				
			}
			finally
			{
				// Runs on both success and exception, so the command and connection opened in
				// either branch are always released.
				if (cmd != null)
					cmd.Dispose();

				if (conn!=null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

		}
	

		#endregion


		#region Load

		/// <summary>
		/// Both variants return false when no row matches. Any database type not listed also
		/// returns false. The flags are cleared after the impersonation scope ends, whichever way
		/// the load went.
		/// </summary>
		private bool Load(string SettingCategory_In, string SettingName_In)
		{
			bool retVal = false;
			using (DataLayerImpersonate imp = new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						retVal = Load_SQL(SettingCategory_In, SettingName_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retVal = Load_MySQLDirect(SettingCategory_In, SettingName_In);
						break;
				}
			}
			ClearChangedFlags();
			return retVal;
		}
		
		private bool Load_SQL(string SettingCategory_In, string SettingName_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SettingCategory] = @SettingCategory and [SettingName] = @SettingName" ,
					new SqlParameter("@SettingCategory", SettingCategory_In),
					new SqlParameter("@SettingName", SettingName_In)))
			{
				// Only the first matching row is used. On no match the entity is left exactly as
				// it was.
				if (!reader.Read())
					return false;
				// Clear runs before FillRow so the entity is reset from any earlier state, and it
				// is then marked as loaded.
				Clear();
				FillRow(reader);
				return true;
			}
		}
		
		private bool Load_MySQLDirect(string SettingCategory_In, string SettingName_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where SettingCategory = @SettingCategory and SettingName = @SettingName" ,conn);
				cmd.CommandType = CommandType.Text;
				
				// Parameters are added here through FillMySQLParams rather than by name and value,
				// as Save_MySQLDirect does.
				FillMySQLParams( cmd, new MySqlParameter("@SettingCategory",SettingCategory_In),new MySqlParameter("@SettingName",SettingName_In) );
				
				reader = cmd.ExecuteReader();
				// Returning from inside try still runs the finally block, so the reader, command
				// and connection are released on a miss too.
				if (reader==null||!reader.Read())
					return false;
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
					cmd.Dispose();

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			// Reached only after a row was read and copied in the try block.
			return true;

		}
		
		/// <summary>
		/// Builds a GlobalSettingEntity and tries to load it by key. Callers get null rather than
		/// an empty entity when no row matches.
		/// </summary>
		public static GlobalSettingEntity Get(string SettingCategory_In, string SettingName_In)
		{
			GlobalSettingEntity retVal = new GlobalSettingEntity();
			if (!retVal.Load(SettingCategory_In, SettingName_In))
				retVal = null;
			return retVal;
		}

		#endregion

		#region FillRow

		/// <summary>
		/// Columns are read by name, so any result set passed in must contain SettingCategory,
		/// SettingName and SettingValue. Extra columns are ignored.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
		    
			// On MySQL each column is read as an object. DBNull becomes an empty string and
			// anything else becomes its ToString().
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object o;
				
				o = reader["SettingCategory"];
				if (o == System.DBNull.Value)
					SettingCategory = string.Empty;
				else
					SettingCategory = o.ToString();

				o = reader["SettingName"];
				if (o == System.DBNull.Value)
					SettingName = string.Empty;
				else
					SettingName = o.ToString();

				o = reader["SettingValue"];
				if (o == System.DBNull.Value)
					SettingValue = string.Empty;
				else
					SettingValue = o.ToString();

			}
			else
			{
				
				// The direct casts expect non-null string values. DBNull.Value cannot be cast to
				// string and would throw InvalidCastException.
				SettingCategory = (string) reader[ "SettingCategory" ];
				SettingName = (string) reader[ "SettingName" ];
				SettingValue = (string) reader[ "SettingValue" ];
				
			}
			// Marks the entity as existing, so Save updates. It clears the flags raised by the
			// setters above.
			IsNewRow = false;
			ClearChangedFlags();
		}

		#endregion

		#region GetListFromQuery

		/// <summary>
		/// Any type other than MySQLDirect, including unrecognised ones, uses the SQL Server path.
		/// No extra columns are captured.
		/// </summary>
		public static List<GlobalSettingEntity> GetListFromQuery(string query, params SqlParameter[] parameters )
		{
		    List<GlobalSettingEntity> retVal;
		    
			using (DataLayerImpersonate imp = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					retVal = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Runs the query as given with its SqlParameters and yields one new entity per row, or an
		/// empty list when none match.
		/// </summary>
		public static List<GlobalSettingEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<GlobalSettingEntity> retVal = new List<GlobalSettingEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					GlobalSettingEntity c = new GlobalSettingEntity();
					c.FillRow(reader);
					
                    // Each name in extras must be a column of the result set. The raw reader
                    // value, possibly DBNull.Value, is stored in htExtras under that name.
                    foreach(string extra in extras)
					    c.htExtras[extra] = reader[extra];
					    
					retVal.Add(c);
				}
			}
			return retVal;
		}

		public static List<GlobalSettingEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<GlobalSettingEntity> retVal = new List<GlobalSettingEntity>();

            // The query text and SqlParameters are passed through ConvertParametersToMySQLDirect,
            // and its converted query and parameters are what actually run.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null; 
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams( cmd, convertedData.parameters);

				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					GlobalSettingEntity c = new GlobalSettingEntity();
					c.FillRow(reader);

                    foreach(string extra in extras)
					    c.htExtras[extra] = reader[extra];

					retVal.Add(c);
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
					cmd.Dispose();

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return retVal;
		}
        /// <summary>
        /// Like GetListFromQuery, but also copies the named extra columns into each entity's custom
        /// fields.
        /// </summary>
        public static List<GlobalSettingEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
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

		/// <summary>
		/// Reads every matching row and keeps only the first. With no rows, or with a database type
		/// that matches neither case, the list stays empty and null is returned.
		/// </summary>
		public static GlobalSettingEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<GlobalSettingEntity> retVal = new List<GlobalSettingEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						retVal = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
            if (retVal.Count == 0)
                return null;
            else
    			return retVal[0];
		}

		#endregion

		public static List<GlobalSettingEntity> GetAll()
		{
            return GetAll(null);
		}

		/// <summary>
		/// A non-empty orderby is appended verbatim after " order by ". Null or empty leaves the
		/// order to the database.
		/// </summary>
		public static List<GlobalSettingEntity> GetAll(string orderby)
		{
		    string orderbyclause = "";
		    if (!string.IsNullOrEmpty(orderby))
		        orderbyclause = " order by "+orderby;
		    return GetListFromQuery("select * from " + TableName + orderbyclause);
		}

        #region GetListByPage / GetListByRange

		/// <summary>
		/// Gets one page of records; the page starts at pageindex * pagesize.
		/// </summary>
		public static List<GlobalSettingEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Page indexes start at zero. For example, pageindex 2 with pagesize 10 gives skip 20,
			// that is rows 20 to 29.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Gets a range of records from the database based upon pre-built query information. If the database engine
		/// can produce a ranged query, only the specified rows are retrieved; otherwise all matching rows are
		/// retrieved and the range is taken from them.
		/// </summary>
		/// <param name="skip">The first item in the range of records to return.</param>
		/// <param name="take">The number of items from the range to return.</param>
		/// <param name="select">Everything after the 'select' keyword and before the 'from' keyword, i.e. "[ID], [FirstName], [LastName]"</param>
		/// <param name="from">Everything after the 'from' keyword, i.e. "[dbo].[Employees]"</param>
		/// <param name="orderby">Everything after the 'order by' keywords, i.e. "[LastName], [FirstName]"</param>
		/// <param name="where">Everything after the 'where' keyword, i.e. "[EmployeeID]=@EmployeeID or [ManagerID]=@EmployeeID"</param>
		/// <param name="totalItems">The count of the number of records in the query (ignoring the skip/take parameters)</param>
		/// <param name="parms">The parameters for the query (to prevent SQL injection).</param>
		public static List<GlobalSettingEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Zero is the value left in totalItems when the fallback path returns early for a skip
			// beyond the end.
			totalItems = 0;
		    
            // An ordering is required because both the ranged query and the fallback slice depend
            // on a stable row order.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

			// The same parameter list serves both the count query and the data query, since both
			// use the same where text.
			List<SqlParameter> listParms = new List<SqlParameter>(parms);
			StringBuilder query = new StringBuilder();

			query.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(@where))
				query.AppendFormat("where {0} ", where);
			// A null or empty result from ConvertToRangedQuery means no ranged form was produced,
			// which selects the fallback branch below.
			string rangQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			
			if (!string.IsNullOrEmpty(rangQuery))
			{
                // If we got a ranged query, great! Just use that and get out!
		        query.Length = 0;
		        // The count reuses the from and where text without skip, take or ordering, so
		        // totalItems is the full number of matching rows.
		        query.AppendFormat("select count(*) as num from {0} ", from);
		        if (!string.IsNullOrEmpty(@where))
			        query.AppendFormat("where {0} ", where);
			    totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), listParms.ToArray());
			    
			    return GetListFromQuery(rangQuery, listParms.ToArray());
			}
			else
			{
			    // Fallback: rebuilds the plain query with its ordering, loads every matching row,
			    // and cuts the range out in memory.
			    query.Length = 0;
			    query.AppendFormat("select {1} from {0} ", from, select);
			    if(!String.IsNullOrEmpty(where))
			        query.AppendFormat("where {0} ", where);
    			if (!string.IsNullOrEmpty(orderby))
    	            query.AppendFormat("order by {0} ", orderby);
			    
			    List<GlobalSettingEntity> allItems = new List<GlobalSettingEntity>(GetListFromQuery(query.ToString(), listParms.ToArray()));
			    
			    int start = skip;
			    // A skip at or past the end returns an empty list before totalItems is set.
			    if (start >= allItems.Count)
			        return new List<GlobalSettingEntity>();
			    // The count is clamped to the rows that remain. With 25 rows, skip 20 and take 10
			    // give count min(10, 5) = 5, so rows 20 to 24 are returned and totalItems is 25.
			    int count = Math.Min(take, allItems.Count-start);
			    
			    List<GlobalSettingEntity> retVal = new List<GlobalSettingEntity>();
			    retVal.AddRange(allItems.GetRange(start, count));
                totalItems = allItems.Count;
			    return retVal;
			}
		}

        #endregion
        }
}
