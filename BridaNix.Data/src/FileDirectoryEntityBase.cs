/*
 * Maps rows of the FileDirectories table to objects holding an id, a parent id and a display name,
 * and reads and writes them through either SQL Server or a MySQL provider, chosen by
 * DataLayerGenerator_Settings.type. Load and the GetListFromQuery family pass each row they read
 * through FillRow, which marks the object as an existing row and clears its change flags. Save
 * then uses IsNewRow to choose between an INSERT, which stores the generated key back into
 * FileDirectoryID, and an UPDATE by that key. A parent id of 0 is written as database NULL, and
 * NULL is read back as 0. Save, Load and the list wrappers run their database work inside a
 * DataLayerImpersonate scope.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using CoreLab.MySql;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    /// <summary>
    /// Entity class that represents the table 'FileDirectories'.
    /// </summary>
    [Serializable]
	public class FileDirectoryEntityBase : EntityBase
    {
        public const int DBNOKEY = 0;

		#region Class Member Declarations
        /// <summary>
        /// Decides whether Save inserts or updates: it starts true, is set to true again by Clear,
        /// and is set to false after a successful insert or by FillRow.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        /// <summary>
        /// Holds extra columns copied from query results, keyed by column name; the
        /// OrdinalIgnoreCase comparer means "Total" and "total" refer to the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Int32 _FileDirectoryID;
        /// <summary>
        /// Each change flag is raised by its property setter when the new value differs from the
        /// stored one, and is lowered only by ClearChangedFlags, which Clear, Save, Load and
        /// FillRow call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FileDirectoryID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Int32 _FileDirectoryID_Parent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FileDirectoryID_Parent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.String _DisplayName = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName;
		#endregion // Class Member Declarations

		#region Tablename routine
        /// <summary>Returns the tablename the class represents.</summary>
        /// <value>The tablename the class represents.</value>
        public static string TableName
        {
            // SQL Server gets a bracketed name under the dbo schema, e.g. [dbo].[xFileDirectories]
            // for prefix "x", while the MySQL provider gets the plain prefixed name
            // xFileDirectories.
            get 
            {
                if(DataLayerGenerator_Settings.IsSqlServer) {
                    return "[dbo].[" + Constants.DBPrefix + "FileDirectories]"; 
                } else {
                    return Constants.DBPrefix + "FileDirectories"; 
                }
            }
        }
		#endregion



        /// <summary>
        /// Public accessor for private property: _FileDirectoryID
        /// </summary>
        public System.Int32 FileDirectoryID
		{
			[DebuggerStepThrough]
			get
			{
				return this._FileDirectoryID;
			}
			[DebuggerStepThrough]
			set
			{
                // The flag is raised only on a real change, so assigning the value the field
                // already holds leaves it unchanged.
                if(value != this._FileDirectoryID) {
                    this.changeFlag_FileDirectoryID = true;
                }

                this._FileDirectoryID = value;
			}
		}


        /// <summary>
        /// Public accessor for private property: _FileDirectoryID_Parent
        /// </summary>
        public System.Int32 FileDirectoryID_Parent
		{
			[DebuggerStepThrough]
			get
			{
				return this._FileDirectoryID_Parent;
			}
			[DebuggerStepThrough]
			set
			{
                // Same rule as FileDirectoryID: once raised, the flag stays raised until
                // ClearChangedFlags, even if the old value is assigned back later.
                if(value != this._FileDirectoryID_Parent) {
                    this.changeFlag_FileDirectoryID_Parent = true;
                }

                this._FileDirectoryID_Parent = value;
			}
		}


        /// <summary>
        /// Public accessor for private property: _DisplayName
        /// </summary>
        public System.String DisplayName
		{
			[DebuggerStepThrough]
			get
			{
				return this._DisplayName;
			}
			[DebuggerStepThrough]
			set
			{
                // Uses ordinal string comparison; once the flag is raised, the comparison is
                // skipped and the flag stays true until cleared.
                if(!this.changeFlag_DisplayName && value != this._DisplayName) {
                    this.changeFlag_DisplayName = true;
                }

                this._DisplayName = value;
			}
		}



        /// <summary>
        /// Builds the three column names with an optional table qualifier, e.g. "d" gives
        /// "d.[FileDirectoryID],d.[FileDirectoryID_Parent],d.[DisplayName]", and null or empty
        /// gives the bare bracketed names.
        /// </summary>
        public static string GetColumnNames( string tableNameToUse )
        {
            string tbUse = string.IsNullOrEmpty( tableNameToUse ) ? "" : tableNameToUse + ".";
            return string.Format( "{0}[FileDirectoryID],{0}[FileDirectoryID_Parent],{0}[DisplayName]", tbUse );
        }


        /// <summary>
        /// Returns the value stored under fieldName, or null when no such key exists, because
        /// TryGetValue leaves ret at its default on a miss.
        /// </summary>
        public object GetCustomField( string fieldName )
        {
            object ret = null;
            htExtras.TryGetValue( fieldName, out ret );
            return ret;
        }

        /// <summary>
        /// Adds the entry or overwrites an existing one with the same case-insensitive key.
        /// </summary>
        public void AddCustomField( string fieldName, object fieldValue )
        {
            htExtras[ fieldName ] = fieldValue;
        }

        
        /// <summary>
        /// Resets the object to a blank new row, so a following Save performs an INSERT rather than
        /// an UPDATE.
        /// </summary>
        public void Clear()
        {
            this.FileDirectoryID = 0;
            this.FileDirectoryID_Parent = 0;
            this.DisplayName = string.Empty;

            // The assignments above go through the setters and may raise change flags, so the
            // flags are lowered afterwards to leave a blank object unchanged.
            ClearChangedFlags();
            IsNewRow = true;
        }
        
        /// <summary>
        /// Lowers every change flag; Save, Load and FillRow call this so a freshly saved or loaded
        /// object starts with no pending changes.
        /// </summary>
        public void ClearChangedFlags()
        {
            this.changeFlag_FileDirectoryID = false;
            this.changeFlag_FileDirectoryID_Parent = false;
            this.changeFlag_DisplayName = false;
        }



        protected static void FillMySQLParams( MySqlCommand cmd, params MySqlParameter[] ps )
        {
            // A null array adds nothing and leaves the command's existing parameters as they are.
            if( ps == null ) return;

            foreach( MySqlParameter p in ps ) {
                cmd.Parameters.Add( p );
            }
        }

		#region Delete Methods

		/// <summary>
        /// Deletes an existing Entity record of type 'FileDirectory'.<br/>
		/// Because the PK (Primary Key) field(s) aren't present in the field list of this Entity's structure, 
		/// you'll have to provide the value for each PK field.
		/// </summary>
        protected static void Delete(System.Int32 FileDirectoryID_In)
		{
            // Removes the row whose key matches through DataLayerShortcut with an @filedirectoryid
            // parameter; unlike Save and Load it does not branch on the database type or open an
            // impersonation scope.
            DataLayerShortcut.ExecuteNonQuery( String.Format( "delete from {0} where FileDirectoryID=@filedirectoryid", TableName), 
                new SqlParameter( "@filedirectoryid", FileDirectoryID_In ) );
		}


		#endregion


		#region Save Method

        /// <summary>
        /// Saves the Entity to the corresponding database;<br />
        /// If the primary key field or fields are 0, or empty, the entity is INSERTed, otherwise it's UPDATEd.<br />
        /// </summary>
        public virtual void Save() 
        {
            // The impersonation scope covers both the provider-specific save and the flag reset,
            // and is disposed even if a save throws.
            using( DataLayerImpersonate dli = new DataLayerImpersonate() )
            {
                // A type matching neither case writes nothing, yet the flags are still cleared
                // below.
                switch( DataLayerGenerator_Settings.type ) {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }

                // clear flags
                ClearChangedFlags();
            }
        }

        /// <summary>
        /// Runs an INSERT or UPDATE through SqlHelper, depending on IsNewRow.
        /// </summary>
        protected void Save_SQL()
        {
            if( IsNewRow ) {
                // The insert and the Scope_Identity select run as one batch, so the reader's first
                // row carries the identity generated by this insert on this connection.
                SqlDataReader reader = SqlHelper.ExecuteReader( DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                    "insert into " + TableName + " ([FileDirectoryID_Parent], [DisplayName]) " +
                    "values (@FileDirectoryID_Parent, @DisplayName); " +
                    " select Scope_Identity() as FileDirectoryID;",
                    
                    FileDirectoryID_Parent == 0 ? new SqlParameter("@FileDirectoryID_Parent", DBNull.Value) : new SqlParameter("@FileDirectoryID_Parent", FileDirectoryID_Parent), new SqlParameter("@DisplayName", DisplayName)
                 );
                // Scope_Identity returns a numeric value rather than an int, so it is converted
                // through its string form, e.g. 42 becomes "42" and then 42.
                try {
                    reader.Read();
                    this.FileDirectoryID = int.Parse(reader["FileDirectoryID"].ToString());
                    
                    
                } finally {
                    if (reader != null) reader.Dispose();
                }
                
                // Reached only after the key has been read, so a failed insert leaves IsNewRow
                // true and a later Save tries an INSERT again.
                this.IsNewRow = false;
            } else {
                // Updates by the current FileDirectoryID; a parent of 0 is sent as NULL, as in the
                // insert.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
                    "update " + TableName + " set [FileDirectoryID_Parent]=@FileDirectoryID_Parent, [DisplayName]=@DisplayName " +
                    "where [FileDirectoryID] = @FileDirectoryID",
                    
                    FileDirectoryID_Parent == 0 ? new SqlParameter("@FileDirectoryID_Parent", DBNull.Value) : new SqlParameter("@FileDirectoryID_Parent", FileDirectoryID_Parent), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@FileDirectoryID", FileDirectoryID)
                );
            }
        }

        /// <summary>
        /// Opens its own connection for each call and closes it in the finally block, whichever
        /// branch runs or throws.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try {
                if( this.IsNewRow ) {
                    // The insert and the read of InsertId happen while ensureNoOtherSaves is held,
                    // so inserts that lock the same object run one at a time.
                    lock( DataLayerGenerator_Settings.ensureNoOtherSaves ) {
                        conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
                        conn.Open();
                        cmd = new MySqlCommand(
                            "insert into " + TableName + " (FileDirectoryID_Parent, DisplayName) " +
                            "values (@FileDirectoryID_Parent, @DisplayName)",
                            conn);
                        cmd.CommandType = CommandType.Text;
                        
                        // Zero parent means no parent, so NULL is stored instead of 0.
                        if( this.FileDirectoryID_Parent == 0 ) {
                            cmd.Parameters.Add( "@FileDirectoryID_Parent", DBNull.Value );
                        } else {
                            cmd.Parameters.Add( "@FileDirectoryID_Parent", this.FileDirectoryID_Parent );
                        }
                        cmd.Parameters.Add( "@DisplayName", this.DisplayName );
                        

                        cmd.ExecuteNonQuery();

                        // InsertId is read from the same command right after execution and
                        // converted to int, e.g. an InsertId of 17 sets FileDirectoryID to 17.
                        this.FileDirectoryID = Convert.ToInt32( cmd.InsertId );
                        
                        
                    }
                    // Set after the lock is released and only if no exception occurred, so a
                    // failed insert keeps the object marked as new.
                    this.IsNewRow = false;
                } else {
                    conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
                    conn.Open();
                    cmd = new MySqlCommand(
                        "update " + TableName + " set FileDirectoryID_Parent=@FileDirectoryID_Parent, DisplayName=@DisplayName " +
                        "where FileDirectoryID = @FileDirectoryID",
                        conn);
                    cmd.CommandType = CommandType.Text;
                    // Parameters are bound by name, so adding @FileDirectoryID before the others
                    // does not change how they match the SQL text.
                    cmd.Parameters.Add( "@FileDirectoryID", this.FileDirectoryID );
                    if( this.FileDirectoryID_Parent == 0 ) {
                        cmd.Parameters.Add( "@FileDirectoryID_Parent", DBNull.Value );
                    } else {
                        cmd.Parameters.Add( "@FileDirectoryID_Parent", this.FileDirectoryID_Parent );
                    }
                    cmd.Parameters.Add( "@DisplayName", this.DisplayName );
                    

                    cmd.ExecuteNonQuery();
                }
            } finally {
                // Disposes the command before the connection; each may be null if an earlier step
                // threw.
                if( cmd != null ) cmd.Dispose();
                if( conn != null ) {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

		#endregion


        #region Load Method

        /// <summary>
        /// loads an entity from the database<br />
        /// </summary>
        private bool Load(System.Int32 FileDirectoryID_In)
        {
            // Stays false when the database type matches neither case, so Get then returns null.
            bool success = false;
            using( DataLayerImpersonate dli = new DataLayerImpersonate() )
            {
                switch( DataLayerGenerator_Settings.type ) {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        success = Load_SQL(FileDirectoryID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        success = Load_MySQLDirect(FileDirectoryID_In);
                        break;
                }
            }
            // Runs outside the impersonation scope and on both success and failure, so the flags
            // are lowered even when no row was found.
            ClearChangedFlags();
            return success;
        }

        /// <summary>
        /// Returns false without touching the entity when no row matches; otherwise clears and
        /// refills it from the first row.
        /// </summary>
        private bool Load_SQL(System.Int32 FileDirectoryID_In)
        {
            
      		SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				  "select * from " + TableName + " where [FileDirectoryID] = @FileDirectoryID",
                  new SqlParameter("@FileDirectoryID", FileDirectoryID_In));
    		
        	try
			{
				// An early return here still passes through the finally block, so the reader is
				// disposed on the not-found path too.
				if(!reader.Read())
				{
					return false;
				}
				// Clear runs before FillRow so the object starts blank; FillRow then sets IsNewRow
				// back to false.
				this.Clear();
				this.FillRow(reader);
			}
			finally
			{
				if (reader != null) reader.Dispose();
			}
		
			return true;
        }

        /// <summary>
        /// Same contract as Load_SQL, but it creates and closes its own MySQL connection, command
        /// and reader.
        /// </summary>
        private bool Load_MySQLDirect(System.Int32 FileDirectoryID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try {
                conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
                conn.Open();
                cmd = new MySqlCommand(
                      "select * from " + TableName + " where FileDirectoryID = @FileDirectoryID",
                      conn);
                cmd.CommandType = CommandType.Text;

                // Goes through FillMySQLParams, which adds the one parameter to the command.
                FillMySQLParams(cmd, new MySqlParameter("@FileDirectoryID", FileDirectoryID_In));
                             
                reader = cmd.ExecuteReader();
                // A null reader or an empty result returns false; the finally block still closes
                // whatever was opened.
                if ( reader == null || !reader.Read() ) return false;
                Clear();
                FillRow(reader);
                
            } finally {
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }
                if( cmd != null ) cmd.Dispose();
                if( conn != null ) {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return true;

        }

		/// <summary>
        /// loads an entity from the database<br />
        /// </summary>
        public static FileDirectoryEntity Get(System.Int32 FileDirectoryID_In)
        {
            // FileDirectoryEntity is constructed here with no arguments, and Load is called on
            // that instance.
            FileDirectoryEntity entity = new FileDirectoryEntity();
            bool success = entity.Load(FileDirectoryID_In);
            // Returns null rather than a blank object when no row has the id.
            if (!success) entity = null;
            return entity;
        }
        public static FileDirectoryEntity GetByFileDirectoryID(System.Int32 FileDirectoryID_In)
        {
            // Goes through GetItemFromQuery, so it also returns null on no match and uses the list
            // readers, including the MySQL parameter conversion.
            return GetItemFromQuery("select * from " + TableName + " where FileDirectoryID = @id", new SqlParameter( "@id", FileDirectoryID_In ));
        }
        #endregion


        #region FillRow

        /// <summary>
        /// Copies the three columns from the reader's current row into the properties and then
        /// marks the object as an existing row with no pending changes.
        /// </summary>
        public void FillRow( System.Data.IDataReader reader )
        {
            object o;
            
            // For the MySQL provider each column is read by name and NULLs become 0 or an empty
            // string; Convert.ToInt32 accepts whatever numeric type the provider returns.
            if (Data.DataLayerGenerator_Settings.IsMySQLDirect) {
                // MySQL Direct provider does not return proper indexes, sadly, so we use column names
                o = reader["FileDirectoryID"];
                if ( o == DBNull.Value )
                    this.FileDirectoryID = 0;
                else 
                    this.FileDirectoryID = Convert.ToInt32( o );
                o = reader["FileDirectoryID_Parent"];
                if ( o == DBNull.Value )
                    this.FileDirectoryID_Parent = 0;
                else 
                    this.FileDirectoryID_Parent = Convert.ToInt32( o );
                o = reader["DisplayName"];
                if ( o == DBNull.Value )
                    this.DisplayName = string.Empty;
                else 
                    this.DisplayName = o.ToString();
            } else {
                // The SQL Server path uses direct casts, so FileDirectoryID and DisplayName must
                // come back as int and string; only the parent column is checked for NULL.
                this.FileDirectoryID = (System.Int32)reader["FileDirectoryID"];
                o = reader["FileDirectoryID_Parent"];
                if ( o == DBNull.Value )
                    this.FileDirectoryID_Parent = 0;
                else
                    this.FileDirectoryID_Parent = (System.Int32)o;
                this.DisplayName = (System.String)reader["DisplayName"];
            }

            // Marks the object as an existing row, so a later Save updates by FileDirectoryID
            // instead of inserting a copy.
            IsNewRow = false;
            ClearChangedFlags();
        }

        #endregion

        /// <summary>
        /// Runs a caller-written query with no extra columns and returns one entity for each result
        /// row.
        /// </summary>
        public static List<FileDirectoryEntity> GetListFromQuery( string query, params SqlParameter[] parameters )
        {
            using( DataLayerImpersonate dli = new DataLayerImpersonate() )
            {
                if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect ) {
                    return GetListFromQuery_MySQLDirect( query, new string[]{}, parameters );
                }

                return GetListFromQuery_SQL( query, new string[]{}, parameters );
            }
        }
        
        /// <summary>
        /// Each result row must contain the three columns FillRow reads; every name in extras must
        /// also be a column of the result, and its value is stored in htExtras.
        /// </summary>
        public static List<FileDirectoryEntity> GetListFromQuery_SQL( string query, string[] extras, params SqlParameter[] parameters )
        {
            List<FileDirectoryEntity> items = new List<FileDirectoryEntity>();
            // The using block disposes the reader after the loop or on an exception thrown inside
            // it.
            using( SqlDataReader reader = SqlHelper.ExecuteReader( DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters ) )
            {
                while( reader.Read() )
                {
                    FileDirectoryEntity newEntity = new FileDirectoryEntity();
                    newEntity.FillRow( reader );
                    // Copies the raw value, which may be DBNull.Value, so GetCustomField can
                    // return DBNull rather than null.
                    foreach( string s in extras ) newEntity.htExtras[ s ] = reader[ s ];
                    items.Add( newEntity );
                }
            }

            return items;
        }
        /// <summary>
        /// Accepts SqlParameter values like the SQL Server path, so the same query text and
        /// parameters can be passed whatever the configured database.
        /// </summary>
        public static List<FileDirectoryEntity> GetListFromQuery_MySQLDirect( string query, string[] extras, params SqlParameter[] parameters )
        {
            List<FileDirectoryEntity> items = new List<FileDirectoryEntity>();
            // ConvertParametersToMySQLDirect turns the SQL text and SqlParameters into a query and
            // MySqlParameter array, and those converted values are what run below.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect( query, parameters );
            
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try {
                conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
                conn.Open();
                cmd = new MySqlCommand( converted.query, conn );
                cmd.CommandType = CommandType.Text;
                FillMySQLParams( cmd, converted.parameters );
                
                reader = cmd.ExecuteReader();
                while( reader.Read() )
                {
                    FileDirectoryEntity newEntity = new FileDirectoryEntity();
                    newEntity.FillRow( reader );
                    // Same copying of extra columns as the SQL Server path, read by name from the
                    // MySQL reader.
                    foreach( string s in extras ) newEntity.htExtras[ s ] = reader[ s ];
                    items.Add( newEntity );
                }

            } finally {
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }
                if( cmd != null ) cmd.Dispose();
                if( conn != null ) {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return items;
        }
        /// <summary>
        /// Same as GetListFromQuery, but passes the caller's extras through, so each entity also
        /// carries those columns readable by GetCustomField.
        /// </summary>
        public static List<FileDirectoryEntity> GetListFromQueryWithCustomFields( string query, string[] extras, params SqlParameter[] parameters )
        {
            using( DataLayerImpersonate dli = new DataLayerImpersonate() )
            {
                if( DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect ) {
                    return GetListFromQuery_MySQLDirect( query, extras, parameters );
                }

                return GetListFromQuery_SQL( query, extras, parameters );
            }
        }

        /// <summary>
        /// Reads every matching row into a list and returns only the first, or null when there are
        /// none or the database type matches neither case.
        /// </summary>
        public static FileDirectoryEntity GetItemFromQuery( string query, params SqlParameter[] parameters )
        {
            List<FileDirectoryEntity> lst = new List<FileDirectoryEntity>();
            using( DataLayerImpersonate dli = new DataLayerImpersonate() )
            {
                switch( DataLayerGenerator_Settings.type ) {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        lst = GetListFromQuery_SQL( query, new string[]{}, parameters );
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        lst = GetListFromQuery_MySQLDirect( query, new string[]{}, parameters );
                        break;
                }
            }

            if( lst.Count == 0 ) return null;
            return lst[ 0 ];
        }
        public static List<FileDirectoryEntity> GetAll()
        {
            // A null order passes the IsNullOrEmpty check as empty, so no order by clause is
            // added.
            return GetAll( null );
        }

        /// <summary>Retrieves all entities and returns them in a list.</summary>
        /// <returns>A list of entities.</returns>
        public static List<FileDirectoryEntity> GetAll(string orderby)
        {
            string sql = "";
            // The text is appended as it is, e.g. "DisplayName desc" gives "select * from <table>
            // order by DisplayName desc".
            if( !String.IsNullOrEmpty( orderby ) ) {
                sql = " order by " + orderby;
            }
            return GetListFromQuery( "select * from " + TableName + sql );
		}

        /// <summary>
        /// Keys each entity by FileDirectoryID; if two rows share an id, the later one in the list
        /// overwrites the earlier.
        /// </summary>
        public static Dictionary<int, FileDirectoryEntity> GetDictionary()
		{
            Dictionary<int, FileDirectoryEntity> entities = new Dictionary<int,FileDirectoryEntity>();
            List<FileDirectoryEntity> tempList = GetAll();
            foreach ( FileDirectoryEntity entity in tempList ) {
                entities[ entity.FileDirectoryID ] = entity;
            }
            return entities;
        }

		/// <summary>
		/// Retrieves a page of entities using paging.
		/// </summary>
		/// <param name="pageindex">Index of the page. (0 based)</param>
		/// <param name="pagesize">Size of the page.</param>
		/// <param name="select">Fields that should be returned, i.e "FieldA, FieldB"</param>
		/// <param name="from">FROM clause, i.e.: users LEFT JOIN departments on users.depID = departments.depID"</param>
		/// <param name="orderby">Order by, i.e.: FieldA, FieldB DESC.</param>
		/// <param name="where">WHERE clause, without the keyword "WHERE" i.e.: "FieldA = 1"</param>
		/// <param name="totalItems">[OUT]: Total available items.</param>
		/// <param name="params">Parameters to pass on to the database.</param>
		/// <returns>A listing of entities. The collection will be empty, and totalItems will be 0 if the desired page is out of range.</returns>
		/// <exception cref="ArgumentException">Thrown when orderby is empty</exception>
        public static List<FileDirectoryEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms )
        {
            // Turns a zero-based page into a skip count, e.g. page 2 with size 10 skips 20 rows
            // and takes 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

		/// <summary>
		/// Retrieves a page (or as close to a page as possible) of entities by skipping the specified amount of entities.
		/// </summary>
		/// <param name="skip">Amount of entities to skip.</param>
		/// <param name="take">Size of the page.</param>
		/// <param name="select">Fields that should be returned, i.e "FieldA, FieldB"</param>
		/// <param name="from">FROM clause, i.e.: users LEFT JOIN departments on users.depID = departments.depID"</param>
		/// <param name="orderby">Order by, i.e.: FieldA, FieldB DESC if you have multiple fields that may have like values, include your PK in your sort to have an absolute sort, i.e.: FieldA, userid. Otherwise your skip may not be exact</param>
		/// <param name="where">WHERE clause, without the keyword "WHERE" i.e.: "FieldA = 1"</param>
		/// <param name="totalItems">[OUT]: Total available items.</param>
		/// <param name="params">Parameters to pass on to the database.</param>
		/// <returns>A listing of entities. The collection will be empty, and totalItems will be 0 if the desired page is out of range.</returns>
		/// <exception cref="ArgumentException">Thrown when orderby is empty</exception>
		public static List<FileDirectoryEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
            // Assigned first because an out parameter must be set before the ArgumentException
            // below can leave the method.
            totalItems = 0;
            if( String.IsNullOrEmpty( orderby ) ) throw new ArgumentException( "orderby is required" );

            // Both the count query and the list query below receive the same parameters, each
            // through its own ToArray call.
            List<SqlParameter> plist = new List<SqlParameter>( parms );
		    StringBuilder sb = new StringBuilder();
		    // The arguments are swapped in the format string, so {1} is select and {0} is from,
		    // e.g. "select * from t where x = 1 ".
		    sb.AppendFormat( "select {1} from {0} ", from, select );
		    if( !String.IsNullOrEmpty( where ) ) sb.AppendFormat( "where {0} ", where );

		    // When ConvertToRangedQuery returns non-empty text, the database does the paging; an
		    // empty result selects the in-memory fallback below.
		    string rangedQuery = DataLayerShortcut.ConvertToRangedQuery( sb.ToString(), orderby, skip, take );
            
		    if( !String.IsNullOrEmpty( rangedQuery ) ) {
                sb.Length = 0;
		        // Counts rows under the same from and where clauses, so totalItems reports all
		        // matches, not just the page returned.
		        sb.AppendFormat( "select count(*) as num from {0} ", from );
                if( !String.IsNullOrEmpty( where ) ) sb.AppendFormat( "where {0} ", where );
		        totalItems = DataLayerShortcut.ExecuteScalar( sb.ToString(), plist.ToArray() );
                // Rows go through FillRow, so select must return at least FileDirectoryID,
                // FileDirectoryID_Parent and DisplayName.
                return GetListFromQuery( rangedQuery, plist.ToArray() );
            }
		    // Fallback: reads every matching row in order and slices the page out of the full
		    // list.
		    sb.Length = 0;
            sb.AppendFormat( "select {1} from {0} ", from, select );
		    if( !String.IsNullOrEmpty( where ) ) sb.AppendFormat( "where {0} ", where );
            if( !String.IsNullOrEmpty( orderby ) ) sb.AppendFormat( "order by {0} ", orderby );
		    List<FileDirectoryEntity> rawList = new List<FileDirectoryEntity>( GetListFromQuery( sb.ToString(), plist.ToArray() ) );
		    int startIndex = skip;
		    // A skip at or past the end returns an empty list with totalItems still 0, as the
		    // summary states.
		    if( startIndex >= rawList.Count ) return new List<FileDirectoryEntity>();
		    // Takes what remains when fewer than take rows are left, e.g. 25 rows with skip 20 and
		    // take 10 gives count 5, so rows 20 to 24 are returned with totalItems 25.
		    int count = Math.Min( take, rawList.Count - startIndex );
            List<FileDirectoryEntity> retList = new List<FileDirectoryEntity>();
		    retList.AddRange( rawList.GetRange( startIndex, count ) );
            totalItems = rawList.Count;
		    return retList;
		}
        
        /// <summary>
        /// Returns the direct children of the given directory; an argument of 0 matches no row
        /// whose parent is stored as NULL, because = never matches NULL.
        /// </summary>
        public static List<FileDirectoryEntity> GetByFileDirectoryID_Parent(System.Int32 FileDirectoryID_Parent_In)
        {
            return GetListFromQuery( "select * from " + TableName + " where FileDirectoryID_Parent = @id", new SqlParameter( "@id", FileDirectoryID_Parent_In ) );
        }
      
        public static List<FileDirectoryEntity> GetByFileDirectoryID_Parent(System.Int32 FileDirectoryID_Parent_In, string orderBy)
        {
            // orderBy is appended to the SQL as it is, after the where clause.
            return GetListFromQuery( "select * from " + TableName + " where FileDirectoryID_Parent = @id order by " + orderBy, new SqlParameter( "@id", FileDirectoryID_Parent_In ) );
        }
    }
}
