using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Linq;


namespace BridaNix.Data
{
	///<summary>
	///Entity Class providing a base for a the <see cref="CustomReport" /> Table.
	///</summary>
	[Serializable]
	public class CustomReportEntityBase : EntityBase
	{
		#region Constructors
		/// <summary>
		/// Creates an empty entity
        /// </summary>
		public CustomReportEntityBase()
		{
		}
		#endregion //Constructors
	#region Constants
	///<summary> 
		///This is just here to make life easier when calling methods that accept a CustomReportID key, and in the case
		///that the database you're working with has no keys or can have no records.
		///</summary>
		public const int DBNOKEY = 0;
	#endregion //Constants
	#region Fields
		///<summary>
		///Whether this object has not yet been persisted to the database
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected bool IsNewRow = true;
		///<summary>
		///Extra columns retrieved with a query
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		private int _CustomReportID = 0;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected bool changeFlag_CustomReportID = false;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		private int _UserID = 0;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected bool changeFlag_UserID = false;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		private string _DisplayName = string.Empty;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected bool changeFlag_DisplayName = false;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		private string _DateRange = string.Empty;
		///<summary>
		///Database cached backing field
		///</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
		protected bool changeFlag_DateRange = false;
	#endregion //Fields
	#region Properties
		#region TableName
        ///<summary>
		///Convenient access to the name of the table backed by this class
		///</summary>
		public static string TableName { 
            get
            {
                // SQL Server gets a schema-qualified, bracketed name; MySQL gets the bare prefixed
                // name, since brackets are not valid MySQL quoting.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CustomReports]";
                return Constants.DBPrefix+"CustomReports";
            }
        }
		#endregion //TableName
		///<summary>
		///The underlying database table row for this field, usually the primary key of the row
		///</summary>
		public int CustomReportID{ 
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this._CustomReportID;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The flag is raised only when the value actually differs, so assigning the
                // current value does not mark the field as changed.
                if(value != _CustomReportID)
                    changeFlag_CustomReportID = true;
                _CustomReportID = value;
            }
        }
		
		///<summary>
		///The UserID property maps to the UserID column, and the columns type is int.  This property can not be null.
		///</summary>  
		public int UserID{ 
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this._UserID;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if(value != _UserID)
                    changeFlag_UserID = true;
                _UserID = value;
            }
        }
		
		///<summary>
		///The DisplayName property maps to the DisplayName column, and the columns type is string.  This property can not be null.
		///</summary>
		public string DisplayName{ 
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this._DisplayName;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Once set, the flag stays set until ClearChangedFlags, even if the value is later
                // set back to the original.
                if(!changeFlag_DisplayName && value != _DisplayName)
                    changeFlag_DisplayName = true;
                _DisplayName = value;
            }
        }
		
		///<summary>
		///The DateRange property maps to the DateRange column, and the columns type is string.  This property can not be null.
		///</summary>
		public string DateRange{ 
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this._DateRange;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if(!changeFlag_DateRange && value != _DateRange)
                    changeFlag_DateRange = true;
                _DateRange = value;
            }
        }
		#endregion
		
		///<summary>
		///Gets a representation of the columns of the table for use in building sql queries
		///</summary>
		///<param name='tableNameToUse'>An optional parameter which will prefix the column names in the returned string </param>
		///<returns>A string containing the column names</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Columns use square brackets, which only SQL Server accepts, so this string is not
			// suitable for MySQL queries as it stands.
			return string.Format("{0}[CustomReportID],"
				+"{0}[UserID],"
				+"{0}[DisplayName],"
				+"{0}[DateRange]"
				,(string.IsNullOrEmpty(tableNameToUse)?"":tableNameToUse+"."));
		}

		/// <summary>
		/// If the query has extra columns in it, you may access them through the indexer of the data class
		/// </summary>
		/// <param name="fieldName">The name of the extra column</param>
		/// <returns></returns>
		public object GetCustomField(string fieldName)
		{
			object o;
			// A missing field yields null rather than throwing, so callers cannot tell a missing
			// field from one stored as null.
			htExtras.TryGetValue(fieldName, out o);
			return o;
		}

		/// <summary>
		/// Adds a custom field and value to the entity.
		/// </summary>
		/// <param name="fieldName">The custom field name</param>
		/// <param name="fieldValue">The value</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Clears all fields back to default
		/// </summary>
		public void Clear()
		{
			// These setters raise change flags, so ClearChangedFlags must run after them to leave
			// a clean, new-row state.
			CustomReportID = 0;
			UserID = 0;
			DisplayName = string.Empty;
			DateRange = string.Empty;

			ClearChangedFlags();
			IsNewRow = true;
		}
	
		
		///<summary>
		///This will set all the changeFlags to false.  This is useful in the case when you load an object and need to update
		///all your flags based on the original data so that a save will know what data is relevant for an UPDATE and what data
		///needs to be persisted when the save call is issued.
		///</summary>
		public void ClearChangedFlags()
		{
			changeFlag_CustomReportID = false;
			changeFlag_UserID = false;
			changeFlag_DisplayName = false;
			changeFlag_DateRange = false;
		}	
	
		///<summary>
		///Fills in the MySQL parameters that are passed in
		///</summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array is tolerated so callers may pass no parameters at all.
			if( ps == null )
				return;
			foreach( MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);				
			}
		}
		
		
		
		///<summary>
		///This method deletes the row from the table.
		///</summary>
        protected static void Delete(int CustomReportID_In)
        {
            // Runs the same parameterized statement on either database, so this depends on
            // DataLayerShortcut adapting it for MySQL.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName +" where CustomReportID=@customreportid", new SqlParameter("@customreportid", CustomReportID_In));
        }

		///<summary>
		///This is called on a call to Save() when there is a matching row in the database. 
		///It uses an UPDATE statement, otherwise an INSERT call will be issued.
		///</summary>
		public virtual void Save()
		{
			using(new DataLayerImpersonate())
			{
				// An unrecognised database type falls through and saves nothing, yet the change
				// flags are still cleared.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer: Save_SQL(); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: Save_MySQLDirect(); break;
				}
				// Flags are cleared after either an insert or an update, so the next Save writes
				// all columns again regardless of the flags.
				ClearChangedFlags();
			}
		}
		
		protected void Save_SQL()
		{
			// Inserts and updates always write every column; the change flags do not limit which
			// columns are sent.
			if(IsNewRow)
			{
				// The insert and the identity query run as one batch, so Scope_Identity returns
				// the ID created by this insert and not one made by a trigger.
				SqlDataReader reader = 
					SqlHelper.ExecuteReader(
						DataLayerGenerator_Settings.DBSTRING, 
						CommandType.Text, 
						"insert into " + TableName + " ([UserID], [DisplayName], [DateRange])"
						+" values (@UserID, @DisplayName, @DateRange);  select Scope_Identity() as CustomReportID;",
						new SqlParameter("@UserID", UserID), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@DateRange", DateRange)
					);
				using (reader)
				{
					// The batch is expected to always return one row; the result of Read is not
					// checked.
					reader.Read();
					CustomReportID = Int32.Parse(reader["CustomReportID"].ToString());
				}
				IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(
					DataLayerGenerator_Settings.DBSTRING, 
					CommandType.Text, 
					"update " + TableName + " set [UserID]=@UserID, [DisplayName]=@DisplayName, [DateRange]=@DateRange where [CustomReportID] = @CustomReportID",
					new SqlParameter("@UserID", UserID), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@DateRange", DateRange), new SqlParameter("@CustomReportID", CustomReportID)
				);
			}
		}
		
		protected void Save_MySQLDirect()
		{
			MySqlConnection TempConnection = null;
			MySqlCommand cmd = null;
			try
			{
				if(IsNewRow)
				{
					// The shared lock serializes inserts across threads while the new ID is read
					// back from this connection.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						TempConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						TempConnection.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (UserID, DisplayName, DateRange) values (@UserID, @DisplayName, @DateRange)", TempConnection);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@UserID", UserID);
						cmd.Parameters.Add("@DisplayName", DisplayName);
						cmd.Parameters.Add("@DateRange", DateRange);
						cmd.ExecuteNonQuery();
						// InsertId comes from the same command and connection that ran the insert.
						CustomReportID = Convert.ToInt32(cmd.InsertId);
					}
					// Only after this does a later Save update this row instead of inserting a
					// duplicate.
					IsNewRow = false;
				}
				else
				{
					TempConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					TempConnection.Open();
					cmd = new MySqlCommand("update " + TableName + " set UserID=@UserID, DisplayName=@DisplayName, DateRange=@DateRange where CustomReportID = @CustomReportID", TempConnection);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@CustomReportID", CustomReportID);
					cmd.Parameters.Add("@UserID", UserID);
					cmd.Parameters.Add("@DisplayName", DisplayName);
					cmd.Parameters.Add("@DateRange", DateRange);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if( cmd != null )
					cmd.Dispose();
				
				if( TempConnection != null )
				{
					TempConnection.Close();
					TempConnection.Dispose();
				}
			}
		}
		
		private bool Load(int CustomReportID_In)
		{
			bool ret = false;
			using(new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer: ret = Load_SQL(CustomReportID_In); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: ret = Load_MySQLDirect(CustomReportID_In); break;
				}
			}
			// Flags are cleared even when no row was found, leaving the entity in the state set by
			// Clear or by its constructor.
			ClearChangedFlags();
			return ret;
		}
		
		private bool Load_SQL(int CustomReportID_In)
		{
			SqlDataReader reader =
				SqlHelper.ExecuteReader(
					DataLayerGenerator_Settings.DBSTRING, 
					CommandType.Text, 
					"select * from " + TableName + " where [CustomReportID] = @CustomReportID", 
					new SqlParameter("@CustomReportID", CustomReportID_In)
				);
			using(reader)
			{
				// When no row matches, the entity is left untouched and false is returned.
				if (!reader.Read())
					return false;
				// Clear runs before FillRow so extras and state from any earlier load do not carry
				// over.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		
		private bool Load_MySQLDirect(int CustomReportID_In)
		{
			MySqlConnection TempConnection = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				TempConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				TempConnection.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where CustomReportID = @CustomReportID", TempConnection);
				cmd.CommandType = CommandType.Text;
				
				FillMySQLParams(cmd, new MySqlParameter("@CustomReportID", CustomReportID_In));
				reader = cmd.ExecuteReader(); 
				// The null check guards against a provider that returns no reader; either case
				// counts as not found.
				if (reader == null || !reader.Read())
					return false;
					
				Clear();
				FillRow(reader);
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
					reader.Dispose();
				}
				
				if( cmd != null )
					cmd.Dispose();
				
				if( TempConnection != null )
				{
					TempConnection.Close();
					TempConnection.Dispose();
				}
			}
			return true;
		}
        
		///<summary>
		///Gets an object from the database based on the primary key.
		///</summary>

		public static CustomReportEntity Get(int CustomReportID_In)
		{
			CustomReportEntity retVal = new CustomReportEntity();
			// Get returns null, not an empty entity, when the key is absent.
			if(!retVal.Load(CustomReportID_In))
				retVal = null;
			return retVal;
		}

		///<summary>
		///Gets an object from the database based on column CustomReportID.
		///</summary>
		public static CustomReportEntity GetByCustomReportID(int CustomReportID_In)
		{
			return 
				GetItemFromQuery("select * from " + TableName + " where CustomReportID = @id", 
					new SqlParameter("@id", CustomReportID_In)
				);
		}

		///<summary>
		///This will fill the values for this object from a datareader
		///</summary>
		public void FillRow(System.Data.IDataReader reader)
		{
			// The MySQL path converts values and maps DBNull to defaults because provider types
			// can differ, for example long or unsigned values for integer columns.
			if(DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object objValue;
				objValue = reader["CustomReportID"];
				if (objValue == DBNull.Value) 
					CustomReportID = 0;
				else 
					CustomReportID = Convert.ToInt32(objValue);
				
				objValue = reader["UserID"];
				if (objValue == DBNull.Value) 
					UserID = 0;
				else 
					UserID = Convert.ToInt32(objValue);
				
				objValue = reader["DisplayName"];
				if (objValue == DBNull.Value) 
					DisplayName = string.Empty;
				else 
					DisplayName = objValue.ToString();
				
				objValue = reader["DateRange"];
				if (objValue == DBNull.Value) 
					DateRange = string.Empty;
				else 
					DateRange = objValue.ToString();
			}
			else
			{
				// Direct casts assume the SQL Server column types match exactly; a NULL in any
				// column throws here.
				CustomReportID = (int)reader["CustomReportID"];
				UserID = (int)reader["UserID"];
				DisplayName = (string)reader["DisplayName"];
				DateRange = (string)reader["DateRange"];
			}
			// A filled entity counts as an existing row, so Save issues an UPDATE.
			IsNewRow = false;
			ClearChangedFlags();
		}
        
		///<summary>
		///Gets an typed list of objects using the passed in query.
		///<para>You may ask for extra columns to place as a custom item in the Extra hash on the object.</para>
		///	
		///<para>NOTE: This is safe to call for beginners.  It extends a lower level call which will populate 
		///a user impersonation token using the context of the application.  If you want greater control 
		///over the lower level data layer settings, you can call GetListFromQuery_SQL directly, and provide
		///your own extras.</para>
		///</summary>
		///<param name='query'> The query should be of the form "select [...|extras...] from [CustomReports] ..." and can contain any valid predicate after the from clause.</param>
		///<param name='parameters'>You may pass any number of parameters that will be substituted in the @x slots in order</param>
		///<returns>List of CustomReportEntity</returns>
		public static List<CustomReportEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			using(new DataLayerImpersonate())
			{
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					return GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				return GetListFromQuery_SQL(query, new string[]{}, parameters);
			}
		}
		
		///<summary>
		///Gets an object from the database based on a query.
		///</summary>
		public static List<CustomReportEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CustomReportEntity> retVal = new List<CustomReportEntity>();
			using(SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					CustomReportEntity o = new CustomReportEntity();
					o.FillRow(rdr);
					// Every name in extras must be a column in the result set, or the indexer
					// throws.
					foreach (string s in extras)
						o.htExtras[s] = rdr[s];
					retVal.Add(o);
				}
			}
			return retVal;
		}
		
		///<summary>
		///Gets an object from the database based on a query.
		///</summary>
		public static List<CustomReportEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CustomReportEntity> ret = new List<CustomReportEntity>();
			// SQL Server-style parameters and query text are rewritten into a MySQL command before
			// execution.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData myData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection TempConnection = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				TempConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				TempConnection.Open();
				cmd = new MySqlCommand(myData.query, TempConnection);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, myData.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					CustomReportEntity o = new CustomReportEntity();
					o.FillRow(reader);
					foreach (string s in extras)
						o.htExtras[s] = reader[s];
					ret.Add(o);
				}
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
					reader.Dispose();
				}
				
				if( cmd != null )
					cmd.Dispose();
				
				if( TempConnection != null )
				{
					TempConnection.Close();
					TempConnection.Dispose();
				}
			}
			return ret;
		}
		
		
		///<summary>
		///Gets an typed list of objects using the passed in query.
		///<para>This is useful when you are doing a query with extra columns that aren't part of the base declaration</para>
		///</summary>
		///<param name='query'> The query should be of the form "select [...|extras...] from [CustomReports] ..." and can contain any valid predicate after the from clause.</param>
		///<param name='extras'>You must pass in all the extra column names you are retrieving in the query</param>
		///<param name='parameters'>You may pass any number of parameters that will be substituted in the @x slots in order</param>
		///<returns>List of CustomReportEntity</returns>
		///
		public static List<CustomReportEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using(new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect: return GetListFromQuery_MySQLDirect(query, extras, parameters);
					default: return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}

		///<summary>
		///This will return a single object based on the query - useful for extra column retrieval of one single item.
		///</summary>
		///<param name='query'> The query should be of the form "select [....|extras....] from [CustomReports] ..." and can contain any valid predicate after the from clause.</param>
		///<param name='parameters'>You may pass any number of parameters that will be substituted in the @x slots in order</param>
		///<returns>The first matching CustomReportEntity, or null</returns>
		///
		public static CustomReportEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<CustomReportEntity> objs = new List<CustomReportEntity>();
			using(new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer: objs = GetListFromQuery_SQL(query, new string[]{}, parameters); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: objs = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters); break;
				}
			}
			// Every matching row is loaded into memory even though only the first one is returned.
			if (objs.Count == 0)
				return null;
			return objs[0];
		}
		
		
		///<summary>
		///Gets all objects from the database.  Caution, this is not secure - use appropriately.
		///</summary>
		public static List<CustomReportEntity> GetAll() { return GetAll(null); }
		
		
		///<summary>
		///Gets all objects from the database.  Caution, this is not secure - use appropriately.
		///</summary>
		public static List<CustomReportEntity> GetAll(string orderby)
		{
			string basicQuery = "";
			if (!string.IsNullOrEmpty(orderby))
				basicQuery = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + basicQuery, new SqlParameter[]{});
		}

		///<summary>
		///Gets all objects from the database.  Caution, this is not secure - use appropriately.
		///This method returns them across a CustomReportID key based Dictionary for an easy way to look up a particular object by item
		///</summary>
		public static Dictionary<int, CustomReportEntity> GetDictionary()
		{
			Dictionary<int, CustomReportEntity> dict = new Dictionary<int, CustomReportEntity>();
			List<CustomReportEntity> all = GetAll();
			foreach (CustomReportEntity o in all)
				dict[o.CustomReportID] = o;
			return dict;
		}

		///<summary>
		///Gets a range of objects from the database based on a query.  This is a single page.
		///</summary>
		///<param name='select'> The select predicate</param>
        ///<param name='from'> The from predicate</param>
        ///<param name='orderby'> The order by predicate</param>
        ///<param name='where'> Any other predicates</param>
        ///<param name='pageindex'> Page index</param>
        ///<param name='pagesize'> Page size</param>
        ///<param name='totalItems'> Total number of items based on query, not the page</param>
        ///<param name='parms'>The Parameters for the query - match up in order to the @parm #'s in the query starting with @P0</param>
		///<returns>List of CustomReportEntity</returns>
		public static List<CustomReportEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter [] parms)
		{
			// Turns a page into a row offset: page 2 of size 10 skips 20 rows and takes 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		///<summary>
		///Gets a range of objects from the database based on a query.  This is a single page.
		///</summary>
		///<param name='select'> The select predicate</param>
        ///<param name='from'> The from predicate</param>
        ///<param name='orderby'> The order by predicate</param>
        ///<param name='where'> Any other predicates</param>
        ///<param name='skip'> Page index to start at - NOT PAGEINDEX, but item to start retrieving results from (page index * page size)</param>
        ///<param name='take'> Page size</param>
        ///<param name='totalItems'> Total number of items based on query, not the page</param>
        ///<param name='parms'>The Parameters for the query - match up in order to the @parm #'s in the query starting with @P0</param>
		///<returns>List of CustomReportEntity</returns>
		public static List<CustomReportEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter [] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			// The same parameter values are passed to both the count and the page query.
			List<SqlParameter> parmsList = new List<SqlParameter>(parms);
			System.Text.StringBuilder bld = new System.Text.StringBuilder();
			bld.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				bld.AppendFormat("where {0} ", where);			
				
			string rangeQueryToUse = DataLayerShortcut.ConvertToRangedQuery(bld.ToString(), orderby, skip, take);
			// An empty result from ConvertToRangedQuery means no ranged form exists, and the code
			// falls back to paging in memory.
			if (!string.IsNullOrEmpty(rangeQueryToUse))
			{
				bld.Length = 0;
				bld.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					bld.AppendFormat("where {0} ", where);			
				// The count uses the same from and where as the page, so totalItems is the full
				// match count and not the page length.
				totalItems = DataLayerShortcut.ExecuteScalar(bld.ToString(), parmsList.ToArray());
				// Reusing the same SqlParameter objects in two commands relies on
				// DataLayerShortcut and GetListFromQuery not keeping them attached.
				return GetListFromQuery(rangeQueryToUse, parmsList.ToArray());
			}
			else
			{
				bld.Length = 0;
				bld.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					bld.AppendFormat("where {0} ", where);			
				if (!string.IsNullOrEmpty(orderby))
					bld.AppendFormat("order by {0} ", orderby);										
				List<CustomReportEntity> objs = new List<CustomReportEntity>(GetListFromQuery(bld.ToString(), parmsList.ToArray()));					
				// Fallback: the entire result is loaded, then sliced.
				int startRow = skip;
				if (startRow >= objs.Count)
					return new List<CustomReportEntity>();
				
				// This clamps the last page: with 25 rows, skip 20 and take 10 gives 5 rows.
				int count = Math.Min(take, objs.Count - startRow);
				List<CustomReportEntity> ret = new List<CustomReportEntity>();
				ret.AddRange(objs.GetRange(startRow, count));
				totalItems = objs.Count;
				return ret;
			}
		}

		///<summary>
		///Gets a list of objects from the database based on column UserID.
		///</summary>
		public static List<CustomReportEntity> GetByUserID(int UserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", 
				new SqlParameter("@id", UserID_In)
			);
		}

		///<summary>
		///Gets a list of objects from the database based on column UserID.
		///Will call your using a custom orderBy expression.
		///</summary>
		public static List<CustomReportEntity> GetByUserID(int UserID_In, string orderBy)
		{
			// orderBy is appended as raw SQL text and must be a valid expression for the current
			// database.
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by "+orderBy, 
				new SqlParameter("@id", UserID_In)
			);
		}

	}
}
