/*
 * Maps rows of a two-column link table (ChatImageConfigID, DepartmentID) to entity objects and
 * back, against either SQL Server or a direct MySQL connection chosen at runtime by
 * DataLayerGenerator_Settings. The main entry points, Save, Get, GetListFromQuery and its
 * variants, open a DataLayerImpersonate scope and branch on the configured database type to a _SQL
 * or _MySQLDirect worker. Rows read from either backend pass through FillRow, which marks the
 * object as loaded and resets the per-column change flags. Save then reads that loaded state to
 * choose between an insert and an update. The paging helpers build a select from caller-supplied
 * fragments and either run a ranged query or cut the range out of the full result in memory.
 */
using System;
using System.Data;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// Base entity for one row; both columns together form the key used by Load, Delete and the
	/// update statements, so neither column identifies a row on its own.
	/// </summary>
	[Serializable()]
	public class DepartmentInChatImageConfigEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;

		#region Table setting part

        /// <summary>
        /// SQL Server gets a schema-qualified, bracketed name, e.g. "[dbo].[" + prefix +
        /// "DepartmentsInChatImageConfigs]", while any other backend gets the bare prefixed name,
        /// because MySQL does not accept the bracket quoting.
        /// </summary>
        public static string TableName
        {
            get
            {
                if( DataLayerGenerator_Settings.IsSqlServer )
                {
                    return "[dbo].[" + Constants.DBPrefix + "DepartmentsInChatImageConfigs]";
                }
                return Constants.DBPrefix + "DepartmentsInChatImageConfigs";
            }
        }
		#endregion

		#region structure part
		
		/// <summary>
		/// Starts true so a freshly constructed object inserts on Save; it becomes false after a
		/// successful insert or after FillRow, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		#region DataBase Mappings
		
		//ChatImageConfigID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatImageConfigID;
		/// <summary>
		/// Set only by the setter when the value actually changes and reset by ClearChangedFlags,
		/// so assigning 5 to a property already holding 5 leaves the flag false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatImageConfigID;
		public int ChatImageConfigID
		{
			[DebuggerStepThrough()]
			get{ return this._ChatImageConfigID; }
			// Compares before assigning so the change flag records real changes only; the field is
			// written either way.
			[DebuggerStepThrough()]
			set { if (value != this._ChatImageConfigID) { changeFlag_ChatImageConfigID = true; } this._ChatImageConfigID = value; }
		}
	
		//DepartmentID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;
		public int DepartmentID
		{
			[DebuggerStepThrough()]
			get{ return this._DepartmentID; }
			[DebuggerStepThrough()]
			set { if (value != this._DepartmentID) { changeFlag_DepartmentID = true; } this._DepartmentID = value; }
		}
		#endregion
		
		/// <summary>
		/// Holds extra columns named by callers of the custom-field list queries. Keys are compared
		/// case-insensitively, so "Name" and "NAME" refer to the same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
		
		#endregion
		#region Other Functions
		
		/// <summary>
		/// Returns the column names of the current table as used in SQL queries
		/// </summary>
		/// <param name="tableNameToUse">If specified, the table name that each column will show as being from.  Should only include the table alias, without the column name or a dot.  Do not make it end in a dot, as that will be added automatically.</param>
		/// <returns>
		/// The list of column names:
		/// a, b, c, d 
		/// </returns>
		public static string GetColumnNames( string tableNameToUse )
		{
			// The alias gets the dot appended here, e.g. "t" gives
			// "t.[ChatImageConfigID],t.[DepartmentID]", and null or "" gives the unqualified
			// "[ChatImageConfigID],[DepartmentID]".
			return string.Format( "{0}[ChatImageConfigID],{0}[DepartmentID]", string.IsNullOrEmpty( tableNameToUse ) ? "" : tableNameToUse + "." );
		}

		/// <summary>
		/// Gets a custom field value
		/// </summary>
		/// <param name="fieldName">Field name to retrieve</param>
		/// <returns>The retrieved value</returns>
		public object GetCustomField( string fieldName )
		{
			object returnValue;
			// TryGetValue leaves returnValue null for an unknown key, so a missing field and a
			// field stored as null both come back as null.
			htExtras.TryGetValue( fieldName, out returnValue );
			return returnValue;
		}
		
		/// <summary>
		/// Sets a custom field value
		/// </summary>
		/// <param name="fieldName">Field name to set</param>
		/// <param name="fieldValue">Value to set</param>
		public void AddCustomField( string fieldName, object fieldValue )
		{
			// Indexer assignment adds or overwrites, so setting the same name twice keeps only the
			// last value.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Clears the current object data.
		/// </summary>
		public void Clear()
		{
			// Going through the setters can raise change flags, which is why the flags are cleared
			// right after.
			ChatImageConfigID = 0;
			DepartmentID = 0;
			// Once the object is cleared it counts as new again, so the next Save inserts rather
			// than updates.
			ClearChangedFlags();
			IsNewRow = true;
		}
		
		/// <summary>
		/// Clears all changed flags for the public properties
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_ChatImageConfigID = false;
			changeFlag_DepartmentID = false;
		}

        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null parameter array leaves the command without added parameters instead of
            // failing in the loop.
            if (ps == null)
            {
                return;
            }
            foreach (MySqlParameter p in ps)
            {
                cmd.Parameters.Add(p);
            }
        }
		
		/// <summary>
		/// Primary Key Delete method
		/// </summary>
		protected static void Delete( int ChatImageConfigID_In, int DepartmentID_In )
		{		
			// Both key columns appear in the filter, so only the single row with this exact pair
			// is removed.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName +" where ChatImageConfigID=@chatimageconfigid and DepartmentID=@departmentid", new SqlParameter[]{new SqlParameter("@chatimageconfigid", ChatImageConfigID_In), new SqlParameter("@departmentid", DepartmentID_In)});
		}

		#endregion
	
		#region Save(), Load() and GetItem family of functions
		
		/// <summary>
		/// The insert-or-update choice is made inside the backend worker from IsNewRow. If the
		/// configured type is neither SqlServer nor MySQLDirect, nothing is written, but the flags
		/// are still cleared.
		/// </summary>
		public virtual void Save()
		{
			using( new DataLayerImpersonate() )
			{
				if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer )
				{
					Save_SQL();
				}
				else if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect )
				{
					Save_MySQLDirect();
				}
				
				// Runs after the worker returns, so any change flags set before Save are cleared
				// only when the write did not throw.
				ClearChangedFlags();
			}
		}

		/// <summary>
		/// New rows are inserted with both key values; existing rows go through an update whose
		/// filter uses the same two values.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{

				// The using block disposes the reader and, through it, the command's connection
				// resources before the object is marked as saved.
				using(SqlDataReader reader = SqlHelper.ExecuteReader( DataLayerGenerator_Settings.DBSTRING , CommandType.Text, 

				"insert into " + TableName + " ([ChatImageConfigID], [DepartmentID]) values (@ChatImageConfigID, @DepartmentID)",
new SqlParameter("@ChatImageConfigID", ChatImageConfigID),
new SqlParameter("@DepartmentID", DepartmentID)))
				{
				reader.Read();
				

				}
				// Reached only if the insert did not throw, so a failed insert leaves the object
				// new and a retry inserts again.
				IsNewRow = false;
				return;
			}
			
			SqlHelper.ExecuteNonQuery( DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 

			"update " + TableName + " set [ChatImageConfigID] = @ChatImageConfigID" +
			" where [ChatImageConfigID] = @ChatImageConfigID and [DepartmentID] = @DepartmentID", 
new SqlParameter("@ChatImageConfigID", ChatImageConfigID),
new SqlParameter("@DepartmentID", DepartmentID));
		}
		
		/// <summary>
		/// Opens its own connection for the single statement and releases command and connection in
		/// finally, whether the statement succeeds or throws.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;

			try
			{
				// Only the insert path runs under the shared ensureNoOtherSaves lock; the update
				// path below runs without it.
				if( IsNewRow )
				{
					lock( DataLayerGenerator_Settings.ensureNoOtherSaves ) // Reduces auto key collision
					{
						cn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
						cn.Open();
						
						cmd = new MySqlCommand( "insert into "  + TableName + " (ChatImageConfigID, DepartmentID) values (@ChatImageConfigID, @DepartmentID)" , cn );
						
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add( "@ChatImageConfigID" , ChatImageConfigID );
						cmd.Parameters.Add( "@DepartmentID" , DepartmentID );

						cmd.ExecuteNonQuery();
					}

					// Set after the lock is released and only when ExecuteNonQuery returned
					// normally.
					IsNewRow = false;
					return;
				}
			
				cn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
				cn.Open();
						
				cmd = new MySqlCommand( "update "  + TableName + " set ChatImageConfigID = @ChatImageConfigID" +
			" where ChatImageConfigID = @ChatImageConfigID and DepartmentID = @DepartmentID", cn );
						
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Add( "@ChatImageConfigID" , ChatImageConfigID );
				cmd.Parameters.Add( "@DepartmentID" , DepartmentID );

				cmd.ExecuteNonQuery();
			}
			finally
			{
				// Each object is checked for null because an exception during construction or Open
				// can leave later objects unassigned.
				if( cmd != null )
				{
					cmd.Dispose();
				}
				if( cn != null )
				{
					cn.Close();
					cn.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Returns false both when no row matches and when the configured type is neither backend.
		/// In every case the change flags end up cleared.
		/// </summary>
		private bool Load( int ChatImageConfigID_In, int DepartmentID_In )
		{
			bool returnValue = false;
			using( new DataLayerImpersonate() )
			{
				if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer )
				{
					returnValue = Load_SQL( ChatImageConfigID_In, DepartmentID_In );
				}
				else if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect )
				{
					returnValue = Load_MySQLDirect( ChatImageConfigID_In, DepartmentID_In );
				}
			}
			
			ClearChangedFlags();

			return returnValue;
		}

		/// <summary>
		/// Reads the first matching row only. When the reader is empty, the object is left
		/// untouched and false is returned.
		/// </summary>
		private bool Load_SQL( int ChatImageConfigID_In, int DepartmentID_In )
		{
			using(SqlDataReader reader = SqlHelper.ExecuteReader( DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 

			"select * from " + TableName + " where [ChatImageConfigID] = @ChatImageConfigID and [DepartmentID] = @DepartmentID", 
new SqlParameter("@ChatImageConfigID", ChatImageConfigID_In),
new SqlParameter("@DepartmentID", DepartmentID_In)))
			{
			if( !reader.Read() )
			{
				return false;
			}
			
			// Clearing before filling leaves no stale values behind if a column cannot be read.
			// FillRow then switches IsNewRow back to false.
			Clear();
			
			FillRow( reader );

			}
			return true;
		}
		
		/// <summary>
		/// Same flow as Load_SQL but with manually managed MySQL objects; the finally block closes
		/// the reader before its command and connection.
		/// </summary>
		private bool Load_MySQLDirect( int ChatImageConfigID_In, int DepartmentID_In )
		{			
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				cn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
				cn.Open();
						
				cmd = new MySqlCommand( "select * from "  + TableName + " where ChatImageConfigID = @ChatImageConfigID and DepartmentID = @DepartmentID", cn );
						
				cmd.CommandType = CommandType.Text;

			FillMySQLParams( cmd, new MySqlParameter("@ChatImageConfigID", ChatImageConfigID_In), new MySqlParameter("@DepartmentID", DepartmentID_In) );
			reader = cmd.ExecuteReader();

				// A null reader is treated like an empty result, so the method returns false
				// without touching the object.
				if( reader == null || !reader.Read() )
				{
					return false;
				}
			
				Clear();
			
				FillRow( reader );
			
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
					reader.Dispose();
				}

				if( cmd != null )
				{
					cmd.Dispose();
				}
				if( cn != null )
				{
					cn.Close();
					cn.Dispose();
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Builds a fresh derived entity and returns null rather than an empty object when the key
		/// pair is not found.
		/// </summary>
		public static DepartmentInChatImageConfigEntity Get( int ChatImageConfigID_In, int DepartmentID_In )
		{
			DepartmentInChatImageConfigEntity temp = new DepartmentInChatImageConfigEntity();
			if( !temp.Load( ChatImageConfigID_In, DepartmentID_In ) )
			{
				temp = null;
			}
			return temp;
		}

		/// <summary>
		/// Shared by every load and list path for both backends. It leaves the object marked as
		/// existing with no pending changes, so a following Save updates.
		/// </summary>
		public void FillRow( System.Data.IDataReader reader )
		{
			
			// MySQL values are converted and map DB NULL to 0; the SQL Server branch casts
			// directly and expects non-null int columns.
			if ( DataLayerGenerator_Settings.IsMySQLDirect )
			{
				Object o_ChatImageConfigID = reader["ChatImageConfigID"];
				if( o_ChatImageConfigID == DBNull.Value )
				{
					ChatImageConfigID = 0;
				}
				else
				{
					ChatImageConfigID = Convert.ToInt32( o_ChatImageConfigID );
				}

				Object o_DepartmentID = reader["DepartmentID"];
				if( o_DepartmentID == DBNull.Value )
				{
					DepartmentID = 0;
				}
				else
				{
					DepartmentID = Convert.ToInt32( o_DepartmentID );
				}
			}
			else
			{
				// The direct cast requires the column to come back as a boxed int; a long or
				// decimal column type would throw InvalidCastException.
				ChatImageConfigID = (int)reader["ChatImageConfigID"];

				DepartmentID = (int)reader["DepartmentID"];
			}
			// Placed after the assignments because the setters above have just raised the change
			// flags.
			IsNewRow = false;
			ClearChangedFlags();
		}
		
		// GetListFromQuery
		public static List<DepartmentInChatImageConfigEntity> GetListFromQuery( string query, params SqlParameter[] parameters )
		{
			List<DepartmentInChatImageConfigEntity> returnValue;
			
			// Every type other than MySQLDirect is routed to the SQL Server reader, and no custom
			// fields are collected.
			using( new DataLayerImpersonate() )
			{
				
				if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect )
				{
					returnValue = GetListFromQuery_MySQLDirect( query, new string[0], parameters );
				}
				else
				{
					returnValue = GetListFromQuery_SQL( query, new string[0], parameters );
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Each row becomes a new derived entity; every name in extras must exist as a column in
		/// the result, since it is read by name from the reader.
		/// </summary>
		public static List<DepartmentInChatImageConfigEntity> GetListFromQuery_SQL( string query, string[] extras, params SqlParameter[] parameters )
		{
			List<DepartmentInChatImageConfigEntity> myReturn = new List<DepartmentInChatImageConfigEntity>();

			using(SqlDataReader reader = SqlHelper.ExecuteReader( DataLayerGenerator_Settings.DBSTRING , CommandType.Text, query, parameters ))
			{
				while( reader.Read() )
				{
					DepartmentInChatImageConfigEntity temp = new DepartmentInChatImageConfigEntity();
					temp.FillRow( reader );
					
					// The extras are stored under their column names, so GetCustomField can later
					// fetch them case-insensitively.
					foreach( string thisExtra in extras ) { temp.htExtras[thisExtra] = reader[thisExtra]; }					
					myReturn.Add( temp );
				}
			}

			return myReturn;
		}

		public static List<DepartmentInChatImageConfigEntity> GetListFromQuery_MySQLDirect( string query, string[] extras, params SqlParameter[] parameters )
		{
			List<DepartmentInChatImageConfigEntity> myReturn = new List<DepartmentInChatImageConfigEntity>();
			// The query and SqlParameter values are converted for MySQL by
			// DataLayerGenerator_Settings, and only the converted query and parameters are used
			// below.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedCommand = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect( query, parameters );
			
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			
			try
			{
				cn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
				cn.Open();
						
				cmd = new MySqlCommand( convertedCommand.query , cn );
						
				cmd.CommandType = CommandType.Text;

				// The converted parameter array may be null, which FillMySQLParams tolerates.
				FillMySQLParams( cmd, convertedCommand.parameters );
				reader = cmd.ExecuteReader();

				
				while( reader.Read() )
				{
					DepartmentInChatImageConfigEntity temp = new DepartmentInChatImageConfigEntity();
					temp.FillRow( reader );					
					
					foreach( string thisExtra in extras ) { temp.htExtras[thisExtra] = reader[thisExtra]; }					
					myReturn.Add( temp );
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
				{
					cmd.Dispose();
				}
				if( cn != null )
				{
					cn.Close();
					cn.Dispose();
				}
			}
			return myReturn;
		}

		public static List<DepartmentInChatImageConfigEntity> GetListFromQueryWithCustomFields( string query, string[] extras, params SqlParameter[] parameters )
		{
			List<DepartmentInChatImageConfigEntity> returnValue;
			
			using( new DataLayerImpersonate() )
			{
				// As with GetListFromQuery, any type other than MySQLDirect falls to the SQL
				// Server path.
				switch( DataLayerGenerator_Settings.type )
				{
				
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					returnValue = GetListFromQuery_MySQLDirect( query, extras, parameters );
					break;
				
				default:
					returnValue = GetListFromQuery_SQL( query, extras, parameters );
					break;
				}
			}
			return returnValue;
		}
		
		// GetItemFromQuery
		public static DepartmentInChatImageConfigEntity GetItemFromQuery( string query, params SqlParameter[] parameters )
		{
			// Starts with an empty list so that a type matching neither case returns null below
			// instead of failing.
			List<DepartmentInChatImageConfigEntity> list = new List<DepartmentInChatImageConfigEntity>();
			using( new DataLayerImpersonate() )
			{
				switch( DataLayerGenerator_Settings.type )
				{
				
				case DataLayerGenerator_DatabaseType.SqlServer:
					list = GetListFromQuery_SQL( query, new string[0] , parameters );
					break;
				
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					list = GetListFromQuery_MySQLDirect( query, new string[0] , parameters );
					break;
				}
			}
			// Only the first row is returned; any further rows the query yields are read and then
			// dropped.
			if( list.Count == 0 ) { return null; }
			return list[0];
		}
		
        public static List<DepartmentInChatImageConfigEntity> GetAll()
        {
            // A null order passes the empty check in the overload, so rows come back in whatever
            // order the database returns.
            return GetAll( null );
        }

        public static List<DepartmentInChatImageConfigEntity> GetAll( string orderby )
		{
			// The order text is appended as-is into the SQL, e.g. "DepartmentID desc" gives
			// "select * from <table> order by DepartmentID desc".
			string orderBySql = "";
			if( !string.IsNullOrEmpty( orderby ) )
			{
				orderBySql = " order by " + orderby;
			}
			return GetListFromQuery( "select * from " + TableName + orderBySql );
		}

		public static List<DepartmentInChatImageConfigEntity> GetListByPage( int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms )
		{
		    // Page indexes are zero-based: page 2 with size 10 becomes skip 20, take 10.
		    return DepartmentInChatImageConfigEntityBase.GetListByRange( pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms );	
		}
		
		
		public static List<DepartmentInChatImageConfigEntity> GetListByRange( int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms )
		{				
            totalItems = 0;
		    // A stable order is needed to define a range, so an empty order is rejected before any
		    // query runs.
		    if( string.IsNullOrEmpty( orderby ) )
		    {
		        throw new ArgumentException( "orderby is required" );
		    }
            
            List<SqlParameter> parameters = new List<SqlParameter>( parms );
            
			StringBuilder sb = new StringBuilder();
            sb.AppendFormat( "select {1} from {0} ", from, select );
	        if( !String.IsNullOrEmpty( where ) )
	        {
                sb.AppendFormat( "where {0} ", where );
            }
			// When this returns a non-empty query, the database does the range work; otherwise the
			// method falls back to the in-memory slice below.
			string outerQuery = DataLayerShortcut.ConvertToRangedQuery( sb.ToString(), orderby, skip, take );
			if( !String.IsNullOrEmpty( outerQuery ) )
			{
                // the efficient way
                
                sb.Length = 0;
                // Counts with the same from and where fragments and parameters, so totalItems
                // reflects all matching rows, not just the returned page.
                sb.AppendFormat( "select count(*) as num from {0} ", from );
                if( !String.IsNullOrEmpty( where ) )
                {
                    sb.AppendFormat( "where {0} ", where );
                }
                totalItems = DataLayerShortcut.ExecuteScalar( sb.ToString(), parameters.ToArray() );
                
                return GetListFromQuery( outerQuery, parameters.ToArray() );
            }
            else
            {
                // fallback: loads the whole result set and takes the range in memory
                
                sb.Length = 0;
                // Rebuilds the select with the order applied, so the in-memory slice follows the
                // same order a ranged query would use.
                sb.AppendFormat( "select {1} from {0} ", from, select );
                if( !String.IsNullOrEmpty( where ) )
                {
                    sb.AppendFormat( "where {0} ", where );
                }

                if( !String.IsNullOrEmpty( orderby ) )
                {
                    sb.AppendFormat( "order by {0} ", orderby );
                }
                
                List<DepartmentInChatImageConfigEntity> unlimitedList = new List<DepartmentInChatImageConfigEntity>( GetListFromQuery( sb.ToString(), parameters.ToArray() ) );
            
                int myStart = skip;
                
                // A skip at or beyond the row count returns an empty list right away.
                if( myStart >= unlimitedList.Count )
                {
                    return new List<DepartmentInChatImageConfigEntity>();
                }
                
                // Trims the last page: with 25 rows, skip 20 and take 10 gives Math.Min(10, 5) = 5
                // rows.
                int myNumRows = Math.Min( take, unlimitedList.Count - myStart );
                
                List<DepartmentInChatImageConfigEntity> limitedList = new List<DepartmentInChatImageConfigEntity>();
                
                limitedList.AddRange( unlimitedList.GetRange( myStart, myNumRows ) );
                
                // In this branch the total is taken from the full list already loaded, so no
                // separate count query is sent.
                totalItems = unlimitedList.Count;
                
                return limitedList;
			}
		}



		/// <summary>
		/// Returns every row for this config across all departments, in database order.
		/// </summary>
		public static List<DepartmentInChatImageConfigEntity> GetByChatImageConfigID( int ChatImageConfigID_In )
		{
			return GetListFromQuery( "select * from " + TableName + " where ChatImageConfigID = @id", new SqlParameter("@id", ChatImageConfigID_In) );
		}
		
		/// <summary>
		/// orderBy is concatenated straight into the SQL text, so it must be a valid order
		/// expression for the current backend.
		/// </summary>
		public static List<DepartmentInChatImageConfigEntity> GetByChatImageConfigID( int ChatImageConfigID_In, string orderBy )
		{
			return GetListFromQuery( "select * from " + TableName + " where ChatImageConfigID = @id order by " + orderBy, new SqlParameter("@id", ChatImageConfigID_In) );
		}

		/// <summary>
		/// Returns every config row linked to the given department, in database order.
		/// </summary>
		public static List<DepartmentInChatImageConfigEntity> GetByDepartmentID( int DepartmentID_In )
		{
			return GetListFromQuery( "select * from " + TableName + " where DepartmentID = @id", new SqlParameter("@id", DepartmentID_In) );
		}
		
		public static List<DepartmentInChatImageConfigEntity> GetByDepartmentID( int DepartmentID_In, string orderBy )
		{
			// Same shape as the config lookup: parameterized id filter followed by the caller's
			// raw order text.
			return GetListFromQuery( "select * from " + TableName + " where DepartmentID = @id order by " + orderBy, new SqlParameter("@id", DepartmentID_In) );
		}
		#endregion
	}
}
