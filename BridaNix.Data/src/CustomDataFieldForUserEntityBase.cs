/*
 * Maps rows of the per-user custom data field table, keyed by UserID plus CustomFieldID, to
 * objects, and runs the same load, save and query work against SQL Server or a direct MySQL
 * connection. Each entry point checks DataLayerGenerator_Settings to pick a backend: the SQL
 * Server path goes through SqlHelper with SqlParameters, and the MySQL path opens its own
 * connection and command. Loads and queries all finish in FillRow, which copies the columns and
 * marks the object as an existing row. Save later uses that mark to choose insert or update. The
 * per-property change flags are set by the setters and cleared after every load and save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;

namespace BridaNix.Data
{
  [Serializable()]
  public class CustomDataFieldForUserEntityBase : EntityBase
  {
    /// <summary>
    /// Only SQL Server gets the bracketed, schema-qualified name. Other backends get the bare
    /// prefixed name, which keeps the SQL Server brackets out of MySQL statements.
    /// </summary>
    public static  string TableName { get { if (DataLayerGenerator_Settings.IsSqlServer) return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsForUsers]"; return Constants.DBPrefix + "CustomDataFieldsForUsers"; } }
    public const int DBNOKEY = 0;

    #region class properties
    /// <summary>
    /// Set when UserID is assigned a different value. Stays set even if the old value is later
    /// restored, until ClearChangedFlags runs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool changeFlag_UserID;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _UserID;
    public int UserID
    {
      [DebuggerStepThrough()]
      get
      {
        return this._UserID;
      }
      [DebuggerStepThrough()]
      set
      {
        // Assigning the current value leaves the flag as it was, so only real changes mark the
        // property dirty.
        if (value != this._UserID) this.changeFlag_UserID = true;
        this._UserID = value;
      }
    }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool changeFlag_CustomFieldID;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _CustomFieldID;
    public int CustomFieldID
    {
      [DebuggerStepThrough()]
      get
      {
        return this._CustomFieldID;
      }
      [DebuggerStepThrough()]
      set
      {
        if (value != this._CustomFieldID) this.changeFlag_CustomFieldID = true;
        this._CustomFieldID = value;
      }
    }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool changeFlag_DataContent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _DataContent = string.Empty;
    public string DataContent
    {
      [DebuggerStepThrough()]
      get
      {
        return this._DataContent;
      }
      [DebuggerStepThrough()]
      set
      {
        // Skipping the comparison once the flag is set gives the same result as the other setters:
        // the flag is raised on the first differing value and stays up.
        if (!this.changeFlag_DataContent && value != this._DataContent) this.changeFlag_DataContent = true;
        this._DataContent = value;
      }
    }    
    #endregion
    #region class methods
    /// <summary> Returns the column names in the order of the table (or an aliased tablename if useTableNameAlias is set appropriately) </summary>
    /// <param name="tableNameToUse"></param>
    /// <returns></returns>
    public static string GetColumnNames(string tableNameToUse)
    {
      // Columns are always bracketed. A prefix is added only for a non-empty name, so "t" gives
      // "t.[UserID],t.[CustomFieldID],t.[DataContent]", and null or "" gives the bare bracketed
      // list.
      return String.Format("{0}[UserID],{0}[CustomFieldID],{0}[DataContent]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
    }

    /// <summary> Returns a reference to a custom field that has been set on this object. </summary>
    /// <param name="fieldName">The name of the custom field to retrieve.</param>
    /// <returns>The value of the specified field.</returns>
    public object GetCustomField(string fieldName)
    {
      // TryGetValue leaves o null when the key is absent, so a missing field returns null rather
      // than throwing.
      object o;
      htExtras.TryGetValue(fieldName, out o);
      return o;
    }

    /// <summary> Adds a custom field to the dataobject. </summary>
    /// <param name="fieldName">The name of the field to add.</param>
    /// <param name="fieldValue">The value to set on the object.</param>
    public void AddCustomField(string fieldName, object fieldValue)
    {
      // The indexer overwrites any value already stored under the same name (compared
      // case-insensitively), so adding twice keeps the last value.
      htExtras[fieldName] = fieldValue;
    }

    /// <summary>
    /// Decides whether Save inserts or updates. It starts true and turns false after a successful
    /// insert or any FillRow. Clear sets it back to true.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsNewRow = true;
    
    /// <summary>
    /// Holds extra columns copied by the query methods and values added through AddCustomField. The
    /// ordinal ignore-case comparer makes "Total" and "total" the same key.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Dictionary<string,object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The setters may raise change flags while resetting values, so the flags are cleared
    /// afterwards. IsNewRow is set so that the next Save inserts a fresh row.
    /// </summary>
    public void Clear()
    {
      UserID = 0;
      CustomFieldID = 0;
      DataContent = String.Empty;

      ClearChangedFlags();
      IsNewRow = true;
    }

    public void ClearChangedFlags()
    {
      changeFlag_UserID = false;
      changeFlag_CustomFieldID = false;
      changeFlag_DataContent = false;
    }
    /// <summary> Helper method for filling MySQL parameters from an array via a foreach. </summary>
    /// <param name="cmd">The command object to fill with the parameters.</param>
    /// <param name="ps">The array of parameters.</param>
    protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
    {
      // A null array adds nothing. The command keeps whatever parameters it already had.
      if (ps == null) return;
      foreach (MySqlParameter p in ps) cmd.Parameters.Add(p);
    }

    protected static void Delete(int UserID_In, int CustomFieldID_In)
    {      
      // Removes only the row whose two key columns both match. It goes through DataLayerShortcut
      // whatever backend is configured.
      DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where UserID=@userid and CustomFieldID=@customfieldid",
        new SqlParameter("@userid", UserID_In),
        new SqlParameter("@customfieldid", CustomFieldID_In));
    }
    
    /// <summary>
    /// Writes all three columns every time. The change flags are not consulted when choosing what
    /// to write.
    /// </summary>
    public virtual void Save()
    {
      using (new DataLayerImpersonate())
      {
        // A database type other than these two writes nothing, but the flags below are still
        // cleared.
        if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
          Save_SQL();
        else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
          Save_MySQLDirect();
        
        // Runs only when the save returns normally, so an exception from the database leaves the
        // change flags as they were.
        ClearChangedFlags();
      } 
    }
    
    protected void Save_SQL() 
    {         
      // IsNewRow flips to false only after the insert statement completes, so a failed insert
      // leaves the object still marked as new.
      if (IsNewRow)
      {
        using (SqlDataReader reader = SqlHelper.ExecuteReader(
          DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
          "insert into " + TableName + " ([UserID], [CustomFieldID], [DataContent]) values (@UserID, @CustomFieldID, @DataContent)",
          new SqlParameter("@UserID", UserID),
          new SqlParameter("@CustomFieldID", CustomFieldID),
          new SqlParameter("@DataContent", DataContent)
        )) 
          reader.Read();
        IsNewRow = false;
      }
      else
      {
        // The key columns are never written by the update. They only select the row, so the update
        // hits whichever row matches the current UserID and CustomFieldID values.
        SqlHelper.ExecuteNonQuery(
          DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
          "update " + TableName + " set [DataContent]=@DataContent where [UserID] = @UserID and [CustomFieldID] = @CustomFieldID",
          new SqlParameter("@UserID", UserID),
          new SqlParameter("@CustomFieldID", CustomFieldID),
          new SqlParameter("@DataContent", DataContent)
        );
      }
    }
    
    protected void Save_MySQLDirect() 
    {
      MySqlConnection cn = null;
      MySqlCommand cmd = null;
      try
      {
        if (IsNewRow)
        {
          // Inserts take a lock on the shared ensureNoOtherSaves object, so inserts from threads
          // in this process run one at a time. Updates below take no lock.
          lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
          {
            cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
            cn.Open();
            cmd = new MySqlCommand("insert into " + TableName + " (UserID, CustomFieldID, DataContent) values (@UserID, @CustomFieldID, @DataContent)", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add("@UserID", UserID);
            cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
            cmd.Parameters.Add("@DataContent", DataContent);
            cmd.ExecuteNonQuery();
          }
          // Set outside the lock, after ExecuteNonQuery returned without throwing.
          IsNewRow = false;
        }
        else
        {
          cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING); 
          cn.Open(); 
          cmd = new MySqlCommand("update " + TableName + @" set DataContent=@DataContent where UserID = @UserID and CustomFieldID = @CustomFieldID", cn); 
          cmd.CommandType = CommandType.Text; 
          cmd.Parameters.Add("@UserID", UserID);
          cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
          cmd.Parameters.Add("@DataContent", DataContent);
          cmd.ExecuteNonQuery(); 
        }
      }  
      finally
      {
        // Runs on both branches and on exceptions. The command is disposed before its connection
        // is closed.
        if (cmd != null) cmd.Dispose();
        if (cn != null) { cn.Close(); cn.Dispose(); }
      } 
    }

    /// <summary>
    /// Only reached through Get. It returns false when no row matches or when the configured type
    /// is neither backend, and in both cases the object keeps its default values.
    /// </summary>
    private bool Load(int UserID_In, int CustomFieldID_In)
    { 
      bool returnBool = false;
      
      using (new DataLayerImpersonate())
      {
        if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
          returnBool = Load_SQL(UserID_In, CustomFieldID_In);
        else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
          returnBool = Load_MySQLDirect(UserID_In, CustomFieldID_In);
      } 
      
      // FillRow already clears the flags on success. This call also covers the not-found path.
      ClearChangedFlags();

      return returnBool;
    }
    private bool Load_SQL(int UserID_In, int CustomFieldID_In)
    {
      // Only the first matching row is used, since the composite key identifies at most one row.
      using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [UserID] = @UserID and [CustomFieldID] = @CustomFieldID", 
        new SqlParameter("@UserID", UserID_In),
        new SqlParameter("@CustomFieldID", CustomFieldID_In)))
      {
        // On no match the object is left untouched; Clear runs only once a row exists.
        if (!reader.Read()) return false;
        Clear();
        FillRow(reader);
      }
      
      return true;
    }
    private bool Load_MySQLDirect(int UserID_In, int CustomFieldID_In)
    {
      MySqlConnection cn = null;
      MySqlCommand cmd = null;
      MySqlDataReader reader = null;
      try
      {
        cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
        cn.Open();
        cmd = new MySqlCommand("select * from " + TableName + " where UserID = @UserID and CustomFieldID = @CustomFieldID", cn);
        cmd.CommandType = CommandType.Text;
        FillMySQLParams(cmd,
          new MySqlParameter("@UserID", UserID_In),
          new MySqlParameter("@CustomFieldID", CustomFieldID_In)
        );
        reader = cmd.ExecuteReader();
        // Returning here still runs the finally block, so the reader, command and connection are
        // released on the not-found path too.
        if (reader == null || !reader.Read()) return false;
        Clear();
        FillRow(reader);
      }
      finally
      {
        if (reader != null) {reader.Close(); reader.Dispose();}
        if (cmd != null) cmd.Dispose();
        if (cn != null) {cn.Close(); cn.Dispose();}
      }
      return true;
    }    

    /// <summary>
    /// Builds the derived entity type and returns null rather than an empty object when Load finds
    /// no row.
    /// </summary>
    public static CustomDataFieldForUserEntity Get(int UserID_In, int CustomFieldID_In)
    {
      CustomDataFieldForUserEntity ret = new CustomDataFieldForUserEntity();    
      if (!ret.Load(UserID_In, CustomFieldID_In)) ret = null;
      return ret;
    }
    
    public void FillRow(IDataReader reader)
    {
      // The MySQL reader's values are converted and DBNull is mapped, e.g. a NULL DataContent
      // becomes "" and a NULL UserID becomes 0.
      if (DataLayerGenerator_Settings.IsMySQLDirect)
      {
        object o;
        o = reader["UserID"];
        if (o == DBNull.Value) this.UserID = 0;
        else this.UserID = Convert.ToInt32(o);
        o = reader["CustomFieldID"];
        if (o == DBNull.Value) this.CustomFieldID = 0;
        else this.CustomFieldID = Convert.ToInt32(o);
        o = reader["DataContent"];
        if (o == DBNull.Value) this.DataContent = String.Empty;
        else this.DataContent = o.ToString();
      }
      else
      {
        // The SQL Server path casts directly. A DBNull or any non-int/non-string column value
        // makes the cast throw InvalidCastException.
        this.UserID = (int)reader["UserID"];
        this.CustomFieldID = (int)reader["CustomFieldID"];
        this.DataContent = (string)reader["DataContent"];
      }

      // Marks the object as persisted so a later Save issues an update instead of an insert.
      this.IsNewRow = false;
      ClearChangedFlags();
    }
    
    public static List<CustomDataFieldForUserEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
    {
      using (new DataLayerImpersonate())
      {
        // MySQLDirect is the only type sent to the MySQL path. Every other type, including unknown
        // ones, uses the SQL Server path.
        if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
          return GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
        else
          return GetListFromQuery_SQL(query, new string[] { }, parameters);
      } 
    }

    public static List<CustomDataFieldForUserEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
    {
      List<CustomDataFieldForUserEntity> results = new List<CustomDataFieldForUserEntity>();

      using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
      {        
        while (reader.Read())
        {
          CustomDataFieldForUserEntity o = new CustomDataFieldForUserEntity();
          o.FillRow(reader);
          // Each extra name must be a column in the result set, or the reader indexer throws.
          // Values are stored as returned, DBNull included.
          foreach (string extra in extras) o.htExtras[extra] = reader[extra];
          results.Add(o);
        }
      }

      return results;
    }    
    public static List<CustomDataFieldForUserEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
    {
      List<CustomDataFieldForUserEntity> results = new List<CustomDataFieldForUserEntity>();

      // The SQL Server-style query and parameters go through ConvertParametersToMySQLDirect, and
      // its result supplies both the command text and the MySqlParameters used below.
      DataLayerGenerator_Settings.ConvertedMySqlDirectData conversion = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
      MySqlConnection cn = null;
      MySqlCommand cmd = null;
      MySqlDataReader reader = null;
      try
      {
        cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
        cn.Open();
        cmd = new MySqlCommand(conversion.query, cn);
        cmd.CommandType = CommandType.Text;
        FillMySQLParams(cmd, conversion.parameters);
        reader = cmd.ExecuteReader();
        while (reader.Read())
        {
          CustomDataFieldForUserEntity o = new CustomDataFieldForUserEntity();
          o.FillRow(reader);
          foreach (string extra in extras) o.htExtras[extra] = reader[extra];
          results.Add(o);
        }
      }
      finally
      {
        if (reader != null) {reader.Close(); reader.Dispose();}
        if (cmd != null) cmd.Dispose();
        if (cn != null) {cn.Close(); cn.Dispose();}
      }
      return results;      
    }


    public static List<CustomDataFieldForUserEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
    {
      using (new DataLayerImpersonate())
      {
        // Like GetListFromQuery, but it passes the caller's extra column names so each object also
        // carries those values in htExtras.
        switch (DataLayerGenerator_Settings.type)
        {
          case DataLayerGenerator_DatabaseType.MySQLDirect: return GetListFromQuery_MySQLDirect(query, extras, parameters);
          default: return GetListFromQuery_SQL(query, extras, parameters); 
        }
      } 
    }

    public static CustomDataFieldForUserEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
    {
      List<CustomDataFieldForUserEntity> results = new List<CustomDataFieldForUserEntity>();

      using (new DataLayerImpersonate())
      {
        // Unlike the list methods, only the two named types run a query. Any other type leaves the
        // list empty, so null is returned.
        switch (DataLayerGenerator_Settings.type)
        {
          case DataLayerGenerator_DatabaseType.SqlServer: results = GetListFromQuery_SQL(query,  new string[] { }, parameters); break;
          case DataLayerGenerator_DatabaseType.MySQLDirect: results = GetListFromQuery_MySQLDirect(query,  new string[] { }, parameters); break;
        }
      } 

      // All matching rows are materialised, but only the first is returned, in whatever order the
      // query yields.
      if (results.Count == 0) return null;
      else return results[0];
    }    
    #endregion    
    #region Public Static Methods (for stuff not oriented around single instances)
    public static List<CustomDataFieldForUserEntity> GetAll() { return GetAll(null); }
    public static List<CustomDataFieldForUserEntity> GetAll(string orderby)
    {
      string additionalSQL = "";
      // The order-by text is appended verbatim to the statement. A null or empty value gives an
      // unordered select.
      if (!String.IsNullOrEmpty(orderby)) additionalSQL = " order by " + orderby;

      return GetListFromQuery("select * from " + TableName + additionalSQL);
    }
    /// <summary>
    /// Page numbers start at zero: page 2 with size 10 gives skip 20, take 10. The multiplication
    /// is unchecked by default, so very large products wrap around.
    /// </summary>
    public static List<CustomDataFieldForUserEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) { return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms); }
    public static List<CustomDataFieldForUserEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
    {
      totalItems = 0;

      // Required because both the ranged query and the fallback depend on a stable ordering.
      if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

      // The same parameter values feed both the count query and the data query, each getting its
      // own array from this list. A null parms argument makes the List constructor throw.
      List<SqlParameter> l = new List<SqlParameter>(parms);
      StringBuilder sbCommand = new StringBuilder();

      sbCommand.AppendFormat("select {1} from {0} ", from, select);
      if (!string.IsNullOrEmpty(where)) sbCommand.AppendFormat("where {0} ", where);
      // An empty result from ConvertToRangedQuery sends the method to the in-memory fallback
      // below.
      string rangedCommand = DataLayerShortcut.ConvertToRangedQuery(sbCommand.ToString(), orderby, skip, take);

      if (!string.IsNullOrEmpty(rangedCommand))
      {
        sbCommand.Length = 0;
        sbCommand.AppendFormat("select count(*) as num from {0} ", from);
        if (!string.IsNullOrEmpty(where)) sbCommand.AppendFormat("where {0} ", where);
        // totalItems counts every row matching the filter, not just the page returned.
        totalItems = DataLayerShortcut.ExecuteScalar(sbCommand.ToString(), l.ToArray());

        return GetListFromQuery(rangedCommand, l.ToArray());
      }
      else
      {
        sbCommand.Length = 0;
        sbCommand.AppendFormat("select {1} from {0} ", from, select);
        if (!string.IsNullOrEmpty(where)) sbCommand.AppendFormat("where {0} ", where);
        if (!string.IsNullOrEmpty(orderby)) sbCommand.AppendFormat("order by {0} ", orderby);
        // Fallback: loads every matching row in order and slices the page out in memory.
        List<CustomDataFieldForUserEntity> objs = new List<CustomDataFieldForUserEntity>(GetListFromQuery(sbCommand.ToString(), l.ToArray()));

        int startIndex = skip;
        // When skip is at or past the end, an empty list is returned and totalItems stays 0 rather
        // than the row count.
        if (startIndex >= objs.Count) return new List<CustomDataFieldForUserEntity>();

        // Trims the last page: 25 rows with skip 20 and take 10 gives min(10, 5) = 5 items, with
        // totalItems 25.
        int returnCount = Math.Min(take, objs.Count - startIndex);
        List<CustomDataFieldForUserEntity> ret = new List<CustomDataFieldForUserEntity>();
        ret.AddRange(objs.GetRange(startIndex, returnCount));
        totalItems = objs.Count;

        return ret;
      }
    }
	
	
	  /// <summary> Fills a List of objects from the query provided (executes a SqlParameter array query) </summary>
    public static List<CustomDataFieldForUserEntity> GetByCustomFieldID(int CustomFieldID_In)
    {
      // Returns every user's value for one custom field, in no guaranteed order.
      return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id",
        new SqlParameter("@id", CustomFieldID_In));
    }

    /// <summary> Fills a List of objects from the query provided (executes a SqlParameter array query) with order by</summary>
    public static List<CustomDataFieldForUserEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy)
    {
      // orderBy is appended verbatim after the filter, so it must be a valid ORDER BY list for the
      // configured backend.
      return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id order by " + orderBy,
        new SqlParameter("@id", CustomFieldID_In));
    }
	
    /// <summary> Fills a List of objects from the query provided (executes a SqlParameter array query) </summary>
    public static List<CustomDataFieldForUserEntity> GetByUserID(int UserID_In)
    {
      // Returns all custom field values stored for one user.
      return GetListFromQuery("select * from " + TableName + " where UserID = @id",
        new SqlParameter("@id", UserID_In));
    }

    /// <summary> Fills a List of objects from the query provided (executes a SqlParameter array query) with order by</summary>
    public static List<CustomDataFieldForUserEntity> GetByUserID(int UserID_In, string orderBy)
    {
      // Same as the unordered overload, with orderBy appended verbatim to the statement.
      return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy,
        new SqlParameter("@id", UserID_In));
    }
	
    #endregion    
  }
}
