using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using EvbeDex.Common;
using EvbeDex;
using CoreLab.MySql;

namespace BridaNix.Data
{
  /// <summary>
  /// This is the base class for BridaNix.RoleAreaPermission, contains all
  /// the database fields.
  /// </summary>
  [Serializable]
  public class RoleAreaPermissionEntityBase : EntityBase
  {
  
    #region Member Variables
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _RoleAreaPermissionsID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_RoleAreaPermissionsID;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private short _RoleID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_RoleID;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _RolePermissionsArea;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_RolePermissionsArea;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _PagePermissionType;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_PagePermissionType;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool IsNewRow = true;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    #endregion 
    
    #region Public Properties

    public static string TableName
    {
        get
        {
            // SQL Server names are wrapped in the dbo schema and brackets; MySQL gets the bare
            // prefixed name because it does not accept bracket quoting.
            if (DataLayerGenerator_Settings.IsSqlServer)
                return "[dbo].[" + BridaNix.Data.Constants.DBPrefix + "RoleAreaPermissions]";
            else
                return BridaNix.Data.Constants.DBPrefix + "RoleAreaPermissions";
        }
    }
      
      public int RoleAreaPermissionsID
      {
          [DebuggerStepThrough]
          get
          {
            return _RoleAreaPermissionsID;
          }
          [DebuggerStepThrough]
          set
          {
            // A flag is raised only when the value differs, and once raised it stays set until
            // ClearChangedFlags, even if the old value is set back.
            if (value != this._RoleAreaPermissionsID) changeFlag_RoleAreaPermissionsID = true;
            this._RoleAreaPermissionsID = value;
          }
          
      }
      
      public short RoleID
      {
          [DebuggerStepThrough]
          get
          {
            return _RoleID;
          }
          [DebuggerStepThrough]
          set
          {
            if (value != this._RoleID) changeFlag_RoleID = true;
            this._RoleID = value;
          }
          
      }
      
      public int RolePermissionsArea
      {
          [DebuggerStepThrough]
          get
          {
            return _RolePermissionsArea;
          }
          [DebuggerStepThrough]
          set
          {
            if (value != this._RolePermissionsArea) changeFlag_RolePermissionsArea = true;
            this._RolePermissionsArea = value;
          }
          
      }
      
      public int PagePermissionType
      {
          [DebuggerStepThrough]
          get
          {
            return _PagePermissionType;
          }
          [DebuggerStepThrough]
          set
          {
            if (value != this._PagePermissionType) changeFlag_PagePermissionType = true;
            this._PagePermissionType = value;
          }
          
      }
      
      public const int DBNOKEY = 0;
      
    #endregion

		public static string GetColumnNames(string tableNameToUse)
		{
			// A null or empty table name gives unqualified columns; otherwise each column is
			// prefixed with "name.", so "t" yields "t.[RoleAreaPermissionsID],t.[RoleID],...".
			return string.Format("{0}[RoleAreaPermissionsID],{0}[RoleID],{0}[RolePermissionsArea],{0}[PagePermissionType]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
      
      #region Custom Field Functions
      
      /// <summary>
      /// This returns a custom field that was added to the RoleAreaPermission
      /// entity.  Remember, any field name comparisons done in the database
      /// will be case insensitive.
      /// </summary>
      /// <param name="fieldName">Name of the custom field to find.</param>
      public object GetCustomField(string fieldName)
      {
          object retVal;
          // TryGetValue leaves retVal null when the field is missing, so an absent field and a
          // field stored as null both return null. Lookups ignore case because of the dictionary's
          // comparer.
          htExtras.TryGetValue(fieldName, out retVal);
          return retVal;
      }
      
      /// <summary>
      /// This adds a custom field to the RoleAreaPermission entity.
      /// </summary>
      /// <param name="fieldName">Name of the custom field to add.</param>
      /// <param name="fieldValue">Value of the custom field to add.</param>
      public void AddCustomField(string fieldName, object fieldValue)
      {
          // The indexer overwrites an existing field of the same name (case-insensitive) rather
          // than throwing on a duplicate.
          htExtras[fieldName] = fieldValue;
      }
      
      #endregion

    #region Clear and ClearChangedFlags
    
    /// <summary>
    /// This will clear all of the current values, sets the object as a new row,
    /// clears all errors and clears all changed flags.  Basically resets the object.
    /// </summary>
    public void Clear()
	{
	    // Setting through the properties raises change flags, which is why ClearChangedFlags must
	    // run after these assignments and not before them.
	    this.RoleAreaPermissionsID = DBNOKEY;
        this.RoleID = 0;
        this.RolePermissionsArea = 0;
        this.PagePermissionType = 0;
        ClearChangedFlags();
        IsNewRow = true;
	}

    public void ClearChangedFlags()
    {
        changeFlag_RoleAreaPermissionsID = false;
        changeFlag_RoleID = false;
        changeFlag_RolePermissionsArea = false;
        changeFlag_PagePermissionType = false;
    }
    #endregion
    
    #region Database Access Functions
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null array adds nothing, so the command runs with no parameters.
            if (ps == null)
                return;

            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
    
        protected static void Delete(int RoleAreaPermissionsID_In)
        { 
            // Deletes by key only; a key with no row is not an error and deletes nothing.
            BridaNix.Data.DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where RoleAreaPermissionsID=@roleareapermissionsid", new SqlParameter("@roleareapermissionsid", RoleAreaPermissionsID_In));
        }
        
        public virtual void Save()
        {
            // The impersonation scope covers the database call and the flag reset, so both run
            // under the same identity.
            using (new DataLayerImpersonate())
            {
                // Any database type other than these two saves nothing, yet the change flags are
                // still cleared below.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();
                
                // Runs only when the save did not throw; on failure the flags keep showing what
                // was unsaved.
                ClearChangedFlags();
            }
        }
        
        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert and the identity query go in one batch so Scope_Identity returns the
                // key made by this insert and not one from a trigger or another session.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text,
                    "insert into " + TableName + " ([RoleID], [RolePermissionsArea], [PagePermissionType]) values (@RoleID, @RolePermissionsArea, @PagePermissionType);  select Scope_Identity() as RoleAreaPermissionsID;",
	                new SqlParameter("@RoleID", this.RoleID), new SqlParameter("@RolePermissionsArea", this.RolePermissionsArea), new SqlParameter("@PagePermissionType", this.PagePermissionType)))
                {
                    reader.Read();
                    // Scope_Identity comes back as a decimal, so it is read through its string
                    // form to get an int.
                    RoleAreaPermissionsID = int.Parse(reader["RoleAreaPermissionsID"].ToString());
                }
	
                // Set only after the key is read, so a failed insert leaves the entity marked new
                // and a later Save tries to insert again.
                IsNewRow = false;
            }
            else
            {
                // The update writes every column whatever the change flags say; a key with no row
                // updates nothing and raises no error.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                    "update " + TableName + " set [RoleID]=@RoleID, [RolePermissionsArea]=@RolePermissionsArea, [PagePermissionType]=@PagePermissionType where [RoleAreaPermissionsID] = @RoleAreaPermissionsID",
		            new SqlParameter("@RoleID", this.RoleID), new SqlParameter("@RolePermissionsArea", this.RolePermissionsArea), new SqlParameter("@PagePermissionType", this.PagePermissionType), new SqlParameter("@RoleAreaPermissionsID", this.RoleAreaPermissionsID));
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
                    // The shared lock serializes inserts across all entities that use this lock
                    // while the new key is read from the command.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                    
                        cmd = new MySqlCommand("insert into " + TableName + " (RoleID, RolePermissionsArea, PagePermissionType) values (@RoleID, @RolePermissionsArea, @PagePermissionType)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@RoleID", this.RoleID);
	                    cmd.Parameters.Add("@RolePermissionsArea", this.RolePermissionsArea);
	                    cmd.Parameters.Add("@PagePermissionType", this.PagePermissionType);

                        cmd.ExecuteNonQuery();
                        // InsertId is the auto-increment value of this connection's last insert,
                        // read before the connection is closed in the finally block.
                        RoleAreaPermissionsID = Convert.ToInt32(cmd.InsertId);
                    }
                    
                    // Runs only if the insert succeeded; an exception leaves the entity still
                    // marked new.
                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    
                    cmd = new MySqlCommand("update " + TableName + " set RoleID=@RoleID, RolePermissionsArea=@RolePermissionsArea, PagePermissionType=@PagePermissionType where RoleAreaPermissionsID = @RoleAreaPermissionsID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@RoleAreaPermissionsID", this.RoleAreaPermissionsID);
                    cmd.Parameters.Add("@RoleID", this.RoleID);
	                cmd.Parameters.Add("@RolePermissionsArea", this.RolePermissionsArea);
	                cmd.Parameters.Add("@PagePermissionType", this.PagePermissionType);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // The finally block frees the command and connection on both paths, whether or not
                // the statement throws.
                if (cmd != null)
                    cmd.Dispose();
                    
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        
        private bool Load(int RoleAreaPermissionsID_In)
        {
            bool retVal = false;
            // Any database type other than the two handled leaves retVal false, so Get returns
            // null.
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    retVal = Load_SQL(RoleAreaPermissionsID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    retVal = Load_MySQLDirect(RoleAreaPermissionsID_In);
            }
            // Runs even when no row was found, so a failed load still drops pending change flags.
            ClearChangedFlags();
            return retVal;
        }
        
        private bool Load_SQL(int RoleAreaPermissionsID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, 
                "select * from " + TableName + " where [RoleAreaPermissionsID] = @RoleAreaPermissionsID",
                new SqlParameter("@RoleAreaPermissionsID", RoleAreaPermissionsID_In)))
            {
                if (!reader.Read())
                    return false; //No database row found, don't kill datalayer, return false so that we can handle this because the row was blown away.
                // Clear runs only after a row is confirmed, so a missing row leaves the current
                // values untouched.
                Clear();
                FillRow(reader);
            }	    
	        return true;
        }
        
        private bool Load_MySQLDirect(int RoleAreaPermissionsID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
            
                cmd = new MySqlCommand("select * from " + TableName + " where RoleAreaPermissionsID = @RoleAreaPermissionsID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@RoleAreaPermissionsID", RoleAreaPermissionsID_In));
                
                reader = cmd.ExecuteReader();
                // The early return still passes through the finally block, which closes the
                // reader, command and connection.
                if (reader == null || !reader.Read())
                    return false; //No database row found, don't kill datalayer, return false so that we can handle this because the row was blown away.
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
            return true;
        }


        /// <summary>
        /// This method will return a RoleAreaPermissionEntity based on the lookup
        /// of the primary key.
        /// </summary>
        /// <param name="RoleAreaPermissionsID_In">RoleAreaPermissionsID</param>
        public static RoleAreaPermissionEntity Get(int RoleAreaPermissionsID_In)
        {
            RoleAreaPermissionEntity retVal = new RoleAreaPermissionEntity();
            // A missing row gives null rather than an empty entity, so callers must check for
            // null.
            if (! retVal.Load(RoleAreaPermissionsID_In))
                retVal = null;
            return retVal;
        }


        public static RoleAreaPermissionEntity GetByRoleAreaPermissionsID(int RoleAreaPermissionsID_In)
        {
            // Returns the first row of the query result, or null when there is none.
            return GetItemFromQuery("select * from " + TableName + " where RoleAreaPermissionsID = @id",
		        new SqlParameter("@id", RoleAreaPermissionsID_In));
        }


        /// <summary>
        /// Method should really only be called by DataLayer from a reader it created.
        /// </summary>
        /// <param name="reader">Open reader, already pointing to a row.</param>
        public void FillRow(IDataReader reader)
        {
            // The MySQL provider may return other numeric types or DBNull, so each value is
            // converted and null becomes 0. The SQL Server branch casts directly and throws on
            // NULL or a type mismatch, so it expects non-null columns typed int, smallint, int,
            // int.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object valRoleAreaPermissionsID = reader["RoleAreaPermissionsID"];
                if (valRoleAreaPermissionsID == DBNull.Value)
                    this.RoleAreaPermissionsID = 0;
                else
                    this.RoleAreaPermissionsID = Convert.ToInt32(valRoleAreaPermissionsID);
                object valRoleID = reader["RoleID"];
                if (valRoleID == DBNull.Value)
                    this.RoleID = 0;
                else
                    this.RoleID = Convert.ToInt16(valRoleID);
                object valRolePermissionsArea = reader["RolePermissionsArea"];
                if (valRolePermissionsArea == DBNull.Value)
                    this.RolePermissionsArea = 0;
                else
                    this.RolePermissionsArea = Convert.ToInt32(valRolePermissionsArea);
                object valPagePermissionType = reader["PagePermissionType"];
                if (valPagePermissionType == DBNull.Value)
                    this.PagePermissionType = 0;
                else
                    this.PagePermissionType = Convert.ToInt32(valPagePermissionType);
                
            }
            else
            {
	            this.RoleAreaPermissionsID = (int)reader["RoleAreaPermissionsID"];
                this.RoleID = (short)reader["RoleID"];
                this.RolePermissionsArea = (int)reader["RolePermissionsArea"];
                this.PagePermissionType = (int)reader["PagePermissionType"];
            }

	        // A row filled from the database counts as existing, so the next Save updates instead
	        // of inserting.
	        IsNewRow = false;
            ClearChangedFlags();
        }
        /// <summary>
        /// This method returns a list of RoleAreaPermission entities based on a query and parameters passed in.
        /// </summary>
        /// <param name="query">Query to execute.</param>
        /// <param name="parameters">Parameters to pass to the query.</param>
        public static List<RoleAreaPermissionEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<RoleAreaPermissionEntity> retVal;
            using (new DataLayerImpersonate())
            {
                // Every type other than MySQLDirect goes to SQL Server, unlike Save and Load,
                // which do nothing for an unknown type.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    retVal = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return retVal;
        }
        
        public static List<RoleAreaPermissionEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<RoleAreaPermissionEntity> retCol = new List<RoleAreaPermissionEntity>();     
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    RoleAreaPermissionEntity roleareapermission = new RoleAreaPermissionEntity();
                    roleareapermission.FillRow(reader);
                    foreach (string s in extras)
                        roleareapermission.htExtras[s] = reader[s];
                    retCol.Add(roleareapermission);
                }
            }
            return retCol;
        }
        
        public static List<RoleAreaPermissionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<RoleAreaPermissionEntity> retCol = new List<RoleAreaPermissionEntity>();
            
            // Parameters are supplied as SqlParameter for both databases and converted here into a
            // MySQL query and MySQL parameters.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedSql = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
            
                cmd = new MySqlCommand(convertedSql.query, conn);
                cmd.CommandType = CommandType.Text;
            
                FillMySQLParams(cmd, convertedSql.parameters);
        
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    RoleAreaPermissionEntity roleareapermission = new RoleAreaPermissionEntity();
                    roleareapermission.FillRow(reader);
                    foreach (string s in extras)
                        roleareapermission.htExtras[s] = reader[s];
                    retCol.Add(roleareapermission);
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
            return retCol;
        }
        
        public static List<RoleAreaPermissionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<RoleAreaPermissionEntity> retVal;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        retVal = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }    
            }
            return retVal;
        }
        
        public static RoleAreaPermissionEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<RoleAreaPermissionEntity> col = new List<RoleAreaPermissionEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        col = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        col = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            // Only the first row is returned; further matches are ignored. An unknown database
            // type leaves the list empty, so null is returned.
            if (col.Count == 0)
                return null;
            return col[0];
        }


        /// <summary>
        /// This method will return an entity collection with all of the RoleAreaPermissionEntity
        /// objects in the database.
        /// </summary>
        public static List<RoleAreaPermissionEntity> GetAll()
	    {
            return GetAll((string)null);
	    }

        /// <summary>
        /// This method will return an entity collection with all of the RoleAreaPermissionEntity
        /// objects in the database.
        /// </summary>
        /// <param name="orderby">Order by string- Example: "Name DESC, Id ASC".</param>
        public static List<RoleAreaPermissionEntity> GetAll(string orderby)
	    {   
		    string strWhere = "";
		    // The order-by text is added to the query as written, not as a parameter.
		    if (!string.IsNullOrEmpty(orderby))
		        strWhere = " order by " + orderby;
		    return GetListFromQuery("select * from " + TableName + strWhere);
	    }
	    
	    /// <summary>
        /// This method will return an dictionary with all of the RoleAreaPermissionEntity
        /// objects in the database.
        /// </summary>
        public static Dictionary<int, RoleAreaPermissionEntity> GetDictionary()
        {
	        Dictionary<int, RoleAreaPermissionEntity> retVal = new Dictionary<int,RoleAreaPermissionEntity>();
	        List<RoleAreaPermissionEntity> list = GetAll();
	        foreach (RoleAreaPermissionEntity RoleAreaPermission in list)
	            retVal[RoleAreaPermission.RoleAreaPermissionsID] = RoleAreaPermission;
	        return retVal;
        }
        
        /// <summary>
        /// This method performs a database query using the query passed in and returns
        /// an entity collection with the RoleAreaPermissionEntity objects that match the 
        /// clause. 
        /// </summary>
        /// <remarks>
        /// Please use this method wisely, only for cases that are highly related to the
        /// RoleAreaPermissionEntity.  Otherwise, if the logic could be used by multiple
        /// domains, then please put it in a business logic layer.
        ///</remarks>
        /// <param name="pageindex">Zero-based index</param>
        /// <param name="pagesize">Number of items per page</param>
        /// <param name="select">Select clause</param>
        /// <param name="from">From clause</param>
        /// <param name="orderby">Order by clause- Example: "DateModified DESC, Entereddate ASC"</param>
        /// <param name="where">Where clause</param>
        /// <param name="totalItems">The total number of items not paged</param>
        /// <param name="parms">Parameters for the query- Count must match the placeholder count.</param>
        public static List<RoleAreaPermissionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // The page index is zero-based, so page 2 with size 25 skips 50 rows and takes 25.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// This method performs a database query using the query passed in and returns
        /// an entity collection with the RoleAreaPermissionEntity objects that match the 
        /// clause. 
        /// </summary>
        /// <param name="parms">Parameterized queries that match the number of placeholders in the query.</param>
        /// <param name="from">The table to search from - Example: "from " + RoleAreaPermissionEntity.TableName</param>
        /// <param name="where">Where clause - Leave off 'where'</param>
        /// <param name="orderby">Order by clause, leave off 'order by' - Example: "DateModified DESC, Entereddate ASC"</param>
        /// <param name="select">What to select- This along with from makes '%@select%@from%@where%@orderby%'</param>
        /// <param name="skip">The number of items to skip before beginning to take</param>
        /// <param name="take">The number of items to take, page size</param>
        /// <param name="totalItems">Reference to number that upon return will be the total number of items not limited by skip/take</param>
        /// <returns></returns>
        public static List<RoleAreaPermissionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // totalItems is set first so it has a value even when the method throws below.
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // The parameters are copied once so the same array is passed to both the count query
            // and the data query.
            List<SqlParameter> sqlParams = new List<SqlParameter>(parms);
            StringBuilder sbQuery = new StringBuilder();
            sbQuery.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sbQuery.AppendFormat("where {0} ", where);

            // An empty result means the database cannot page in SQL, so the else branch loads
            // every match and pages in memory.
            string query = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(query))
            {
                sbQuery.Length = 0;
                sbQuery.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sbQuery.AppendFormat("where {0} ", where);
                // The count uses the same from and where clauses as the data query, so totalItems
                // counts every match and not just this page.
                totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), sqlParams.ToArray());
                return GetListFromQuery(query, sqlParams.ToArray());
            }
            else
            {
                sbQuery.Length = 0;
                sbQuery.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sbQuery.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    sbQuery.AppendFormat("order by {0} ", orderby);
                List<RoleAreaPermissionEntity> list = new List<RoleAreaPermissionEntity>(GetListFromQuery(sbQuery.ToString(), sqlParams.ToArray()));

                int startRow = skip;
                // A skip at or past the end returns an empty list, and totalItems stays 0 in that
                // case.
                if (startRow >= list.Count)
                    return new List<RoleAreaPermissionEntity>();

                // The last page can be short: with 30 rows, skip 25 and take 10, only 5 are
                // returned.
                int numToReturn = Math.Min(take, list.Count - startRow);
                List<RoleAreaPermissionEntity> retVal = new List<RoleAreaPermissionEntity>();
                retVal.AddRange(list.GetRange(startRow, numToReturn));
                totalItems = list.Count;
                return retVal;
            }
        }
        
        /// <summary>
              /// This method will return a RoleAreaPermissionEntityList with all of the 
        /// RoleAreaPermissionEntity instances that match the passed in parameter(s).
        /// </summary>
        public static List<RoleAreaPermissionEntity> GetByRoleID(short RoleID_In)
        {   
            // RoleID is stored as a short, so the parameter carries a smallint value.
            return GetListFromQuery("select * from " + TableName + " where RoleID = @id",
            new SqlParameter("@id", RoleID_In));
        }

        public static List<RoleAreaPermissionEntity> GetByRoleID(short RoleID_In, string orderBy)
        {
            // orderBy is added to the query as written and must not be empty, or the trailing
            // "order by" makes the SQL invalid.
            return GetListFromQuery("select * from " + TableName + " where RoleID = @id order by " + orderBy,
            new SqlParameter("@id", RoleID_In));
        }


      #endregion
   }

}
