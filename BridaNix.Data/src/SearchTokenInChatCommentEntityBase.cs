/*
 * Maps rows of a table linking search tokens to chat comments onto entity objects, and reads and
 * writes them through SQL Server or MySQL depending on DataLayerGenerator_Settings. A row is
 * identified by its four ID columns together, and TokenCount is the only column an update writes.
 * Property setters raise per-column change flags, and IsNewRow chooses between insert and update
 * when Save runs. FillRow turns each reader row into an entity, marks it as not new and clears the
 * flags. Load, Get and every static query method build their results through FillRow, and the list
 * queries can also copy extra result columns into the case-insensitive htExtras dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;

namespace BridaNix.Data
{
 [Serializable]
 public class SearchTokenInChatCommentEntityBase : EntityBase
 {
  public const int DBNOKEY = 0;

  #region Table Name
  /// <summary>
  /// On SQL Server the name is schema-qualified and bracketed; otherwise it is the bare name. In
  /// both cases it carries Constants.DBPrefix, and it is pasted straight into every SQL string in
  /// this class.
  /// </summary>
  static public string TableName
  {
   get 
   {
    if (DataLayerGenerator_Settings.IsSqlServer)
     return "[dbo].[" + Constants.DBPrefix + "SearchTokensInChatComments]";
    else
     return Constants.DBPrefix + "SearchTokensInChatComments";
   }
  }
  #endregion

  /// <summary>
  /// True for a new object and after Clear; FillRow and a successful insert set it to false. Save
  /// reads it to decide between insert and update.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  protected bool IsNewRow = true;
  #region Private Members
  /// <summary>
  /// Each column has a backing field and a change flag. The setter raises the flag only when the
  /// new value differs, and never lowers it; only ClearChangedFlags resets the flags.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  private int _SearchTokenID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  protected bool changeFlag_SearchTokenID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  private int _SearchFieldID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  protected bool changeFlag_SearchFieldID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  private int _ChatCommentID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  protected bool changeFlag_ChatCommentID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  private int _ChatID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  protected bool changeFlag_ChatID;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  private int _TokenCount;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
  protected bool changeFlag_TokenCount;

  /// <summary>
  /// Keys are compared with OrdinalIgnoreCase, so "Rank" and "rank" name the same custom field.
  /// Entries come from AddCustomField or from the extras columns in the list queries, and Clear
  /// leaves them untouched.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
  #endregion

  #region Public Properties
  public int SearchTokenID
  {
   [DebuggerStepThrough]
   get{return _SearchTokenID;}
   [DebuggerStepThrough]
   set
   {
    // Setting the current value again leaves the flag as it was. Setting a value and then setting
    // the old one back still leaves the flag raised.
    if (value != _SearchTokenID)
     changeFlag_SearchTokenID = true;
    _SearchTokenID = value;
   }
  }
  public int SearchFieldID
  {
   [DebuggerStepThrough]
   get{return _SearchFieldID;}
   [DebuggerStepThrough]
   set
   {
    if (value != _SearchFieldID)
     changeFlag_SearchFieldID = true;
    _SearchFieldID = value;
   }
  }
  public int ChatCommentID
  {
   [DebuggerStepThrough]
   get{return _ChatCommentID;}
   [DebuggerStepThrough]
   set
   {
    if (value != _ChatCommentID)
     changeFlag_ChatCommentID = true;
    _ChatCommentID = value;
   }
  }
  public int ChatID
  {
   [DebuggerStepThrough]
   get{return _ChatID;}
   [DebuggerStepThrough]
   set
   {
    if (value != _ChatID)
     changeFlag_ChatID = true;
    _ChatID = value;
   }
  }
  public int TokenCount
  {
   [DebuggerStepThrough]
   get{return _TokenCount;}
   [DebuggerStepThrough]
   set
   {
    if (value != _TokenCount)
     changeFlag_TokenCount = true;
    _TokenCount = value;
   }
  }
  #endregion
  #region Methods
  /// <summary>
  /// Each column gets the table name and a dot in front when one is given. For example, "t" yields
  /// "t.[SearchTokenID],t.[SearchFieldID],t.[ChatCommentID],t.[ChatID],t.[TokenCount]", while null
  /// or empty yields the bracketed names alone.
  /// </summary>
  public static string GetColumnNames(string tableNameToUse)
  {
   return string.Format("{0}{1}", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[SearchTokenID],"+string.Format("{0}{1}", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[SearchFieldID],")+string.Format("{0}{1}", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[ChatCommentID],")+string.Format("{0}{1}", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[ChatID],")+string.Format("{0}{1}", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[TokenCount]")+"");
  }

  #region Custom Fields 
  public object GetCustomField(string fieldName)
  {
   object value;
   // TryGetValue leaves value null when the name was never added, so missing fields come back as
   // null rather than throwing.
   htExtras.TryGetValue(fieldName, out value);
   return value;
  }

  public void AddCustomField(string fieldName, object fieldValue)
  {
   // The indexer overwrites an existing entry under the same name, ignoring case, instead of
   // throwing on duplicates.
   htExtras[fieldName] = fieldValue;
  }
  #endregion
  
  /// <summary>
  /// The setters may raise flags for fields that were nonzero, so ClearChangedFlags runs after
  /// them. IsNewRow is reset last, so the next Save inserts.
  /// </summary>
  public void Clear()
  {
   this.SearchTokenID = 0;
   this.SearchFieldID = 0;
   this.ChatCommentID = 0;
   this.ChatID = 0;
   this.TokenCount = 0;
   ClearChangedFlags();
   IsNewRow = true;
  }

  public void ClearChangedFlags()
  {
   changeFlag_SearchTokenID = false;
   changeFlag_SearchFieldID = false;
   changeFlag_ChatCommentID = false;
   changeFlag_ChatID = false;
   changeFlag_TokenCount = false;
  }

  protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
  {
   // A null params array adds nothing, and the command runs with no parameters.
   if (ps == null) 
    return;
   foreach (MySqlParameter p in ps)
    cmd.Parameters.Add(p);
  }

  /// <summary>
  /// All four IDs must match, so at most one logical row is targeted. TokenCount is not part of the
  /// match.
  /// </summary>
  protected static void Delete(int SearchTokenID_In, int SearchFieldID_In, int ChatCommentID_In, int ChatID_In)
  {
   DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SearchTokenID=@searchtokenid and SearchFieldID=@searchfieldid and ChatCommentID=@chatcommentid and ChatID=@chatid", new SqlParameter[] { new SqlParameter("@searchtokenid", SearchTokenID_In), new SqlParameter("@searchfieldid", SearchFieldID_In), new SqlParameter("@chatcommentid", ChatCommentID_In), new SqlParameter("@chatid", ChatID_In)});
  }
 
  /// <summary>
  /// The write runs inside the DataLayerImpersonate scope. If Save_SQL or Save_MySQLDirect throws,
  /// ClearChangedFlags is skipped and the flags keep their values.
  /// </summary>
  public virtual void Save()
  {
   using (new DataLayerImpersonate())
   {
    if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
     Save_SQL();
    else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
     Save_MySQLDirect();
    ClearChangedFlags();  
   }
  }

  /// <summary>
  /// The insert sends all five columns. The update sets only TokenCount and matches on the four ID
  /// properties as they are now, so changing an ID on a loaded entity makes the update target the
  /// row with the new IDs.
  /// </summary>
  protected void Save_SQL()
  {
   if (IsNewRow)
   {
    #region Insert

    using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
     "insert into " + TableName + " ([SearchTokenID], [SearchFieldID], [ChatCommentID], [ChatID], [TokenCount]) values (@SearchTokenID, @SearchFieldID, @ChatCommentID, @ChatID, @TokenCount)",
     new SqlParameter("@SearchTokenID", SearchTokenID),
     new SqlParameter("@SearchFieldID", SearchFieldID),
     new SqlParameter("@ChatCommentID", ChatCommentID),
     new SqlParameter("@ChatID", ChatID),
     new SqlParameter("@TokenCount", TokenCount)))
     reader.Read();

    // This is reached only when the insert did not throw. A second Save on the same object
    // therefore becomes an update rather than a repeated insert.
    IsNewRow = false;
    #endregion
   }
   else
   {
    #region Update
    SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
     "update " + TableName + " set " + "[TokenCount]=@TokenCount"  + " where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [ChatCommentID] = @ChatCommentID and [ChatID] = @ChatID",
     new SqlParameter("@SearchTokenID", SearchTokenID),
     new SqlParameter("@SearchFieldID", SearchFieldID),
     new SqlParameter("@ChatCommentID", ChatCommentID),
     new SqlParameter("@ChatID", ChatID),
     new SqlParameter("@TokenCount", TokenCount));
    #endregion
   }
  }

  /// <summary>
  /// Follows the same insert and update split as Save_SQL but with unbracketed column names and
  /// MySqlCommand. The finally block disposes the command and closes the connection whether or not
  /// the statement succeeds.
  /// </summary>
  protected void Save_MySQLDirect()
  {
   MySqlConnection conn = null;
   MySqlCommand cmd = null;
   try
   {
    if (IsNewRow)
    {
     // Inserts from every entity that locks the shared ensureNoOtherSaves object run one at a time
     // within this process. Updates below take no lock.
     lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
     {
      conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
      conn.Open();
      cmd = new MySqlCommand("insert into " + TableName + " (SearchTokenID, SearchFieldID, ChatCommentID, ChatID, TokenCount) values (@SearchTokenID, @SearchFieldID, @ChatCommentID, @ChatID, @TokenCount)", conn);
      cmd.CommandType = CommandType.Text; 
      cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
      cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
      cmd.Parameters.Add("@ChatCommentID", ChatCommentID);
      cmd.Parameters.Add("@ChatID", ChatID);
      cmd.Parameters.Add("@TokenCount", TokenCount);
      cmd.ExecuteNonQuery();
     }
     IsNewRow = false;
    }
    else
    {
     conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
     conn.Open();
     cmd = new MySqlCommand("update " + TableName + " set TokenCount=@TokenCount" + " where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and ChatCommentID = @ChatCommentID and ChatID = @ChatID", conn);
     cmd.CommandType = CommandType.Text; 
     cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
     cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
     cmd.Parameters.Add("@ChatCommentID", ChatCommentID);
     cmd.Parameters.Add("@ChatID", ChatID);
     cmd.Parameters.Add("@TokenCount", TokenCount);
     cmd.ExecuteNonQuery();
    }
   }
   finally 
   {
    if (cmd != null) cmd.Dispose();
    if (conn != null) { conn.Close(); conn.Dispose(); }
   }
  }

  //insta-Load
  private bool Load(int SearchTokenID_In, int SearchFieldID_In, int ChatCommentID_In, int ChatID_In)
  {
   // Returns whether a row matched. The flags are cleared even on a miss, and a miss leaves the
   // fields as they were, which are all zero for the fresh entity Get creates. A database type
   // other than the two handled gives false.
   bool dataReaderHasRows = false;
   using (new DataLayerImpersonate())
   {
    if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
     dataReaderHasRows = Load_SQL(SearchTokenID_In, SearchFieldID_In, ChatCommentID_In, ChatID_In);
    else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
     dataReaderHasRows = Load_MySQLDirect(SearchTokenID_In, SearchFieldID_In, ChatCommentID_In, ChatID_In);
   }
   
   ClearChangedFlags();
   return dataReaderHasRows;
  }
  
  /// <summary>
  /// Only the first row read is used. Clear runs before FillRow so no earlier state survives, and
  /// FillRow then marks the entity as not new.
  /// </summary>
  private bool Load_SQL(int SearchTokenID_In, int SearchFieldID_In, int ChatCommentID_In, int ChatID_In)
  {
   using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [ChatCommentID] = @ChatCommentID and [ChatID] = @ChatID", new SqlParameter("@SearchTokenID", SearchTokenID_In),new SqlParameter("@SearchFieldID", SearchFieldID_In),new SqlParameter("@ChatCommentID", ChatCommentID_In),new SqlParameter("@ChatID", ChatID_In)))
   {
    if (!reader.Read())
     return false;
    Clear();
    FillRow(reader);
   }
   return true;
  }
  
  /// <summary>
  /// The early return false still runs the finally block, so the reader, command and connection are
  /// released on a miss as well.
  /// </summary>
  private bool Load_MySQLDirect(int SearchTokenID_In, int SearchFieldID_In, int ChatCommentID_In, int ChatID_In)
  {
   MySqlConnection conn = null;
   MySqlCommand command = null;
   MySqlDataReader reader = null;
   try
   {
    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    conn.Open();
    command = new MySqlCommand("select * from " + TableName + " where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and ChatCommentID = @ChatCommentID and ChatID = @ChatID", conn);
    command.CommandType = CommandType.Text; 
    FillMySQLParams(command, new MySqlParameter("@SearchTokenID", SearchTokenID_In),new MySqlParameter("@SearchFieldID", SearchFieldID_In),new MySqlParameter("@ChatCommentID", ChatCommentID_In),new MySqlParameter("@ChatID", ChatID_In));
    reader = command.ExecuteReader();
    if (reader == null || !reader.Read())
     return false;
    Clear();
    FillRow(reader);
   }
   finally
   {
    if (reader != null) { reader.Close(); reader.Dispose(); }
    if (command != null) command.Dispose();
    if (conn != null) { conn.Close(); conn.Dispose(); }
   }
   return true;      
  }

  /// <summary>
  /// Returns null when no row matches all four IDs. For example, Get(3, 1, 40, 7) returns the row
  /// with SearchTokenID 3, SearchFieldID 1, ChatCommentID 40 and ChatID 7, or null if there is
  /// none.
  /// </summary>
  public static SearchTokenInChatCommentEntity Get(int SearchTokenID_In, int SearchFieldID_In, int ChatCommentID_In, int ChatID_In)
  {
   SearchTokenInChatCommentEntity entity = new SearchTokenInChatCommentEntity();
   if (!entity.Load(SearchTokenID_In, SearchFieldID_In, ChatCommentID_In, ChatID_In))
    entity = null;
   return entity;
  }

  /// <summary>
  /// Columns are read by name, so any query passed in must return all five. The MySQL branch maps
  /// DBNull to 0 and converts other numeric types through Convert.ToInt32, so a long of 5 becomes
  /// 5. The SQL Server branch casts directly, so a null or a non-int column throws
  /// InvalidCastException.
  /// </summary>
  public void FillRow(System.Data.IDataReader reader)
  {
   if (DataLayerGenerator_Settings.IsMySQLDirect)
   {
    object temp = reader["SearchTokenID"];
    if (temp == DBNull.Value)
     SearchTokenID = 0;
    else 
     SearchTokenID = Convert.ToInt32(temp);
    temp = reader["SearchFieldID"];
    if (temp == DBNull.Value)
     SearchFieldID = 0;
    else 
     SearchFieldID = Convert.ToInt32(temp);
    temp = reader["ChatCommentID"];
    if (temp == DBNull.Value)
     ChatCommentID = 0;
    else 
     ChatCommentID = Convert.ToInt32(temp);
    temp = reader["ChatID"];
    if (temp == DBNull.Value)
     ChatID = 0;
    else 
     ChatID = Convert.ToInt32(temp);
    temp = reader["TokenCount"];
    if (temp == DBNull.Value)
     TokenCount = 0;
    else 
     TokenCount = Convert.ToInt32(temp);
   }
   else
   {
    SearchTokenID = (int)reader["SearchTokenID"];
    SearchFieldID = (int)reader["SearchFieldID"];
    ChatCommentID = (int)reader["ChatCommentID"];
    ChatID = (int)reader["ChatID"];
    TokenCount = (int)reader["TokenCount"];
   }
   // Marking the row as loaded and clearing the flags afterwards means the values just read count
   // as unchanged, and the next Save updates instead of inserting.
   IsNewRow = false;
   ClearChangedFlags();
  }
  
  public static List<SearchTokenInChatCommentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
  {
   List<SearchTokenInChatCommentEntity> list;
   using (new DataLayerImpersonate())
   {
    // Every type other than MySQLDirect takes the SQL Server path. The query is always written
    // with SqlParameter objects.
    if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
     list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
    else
     list = GetListFromQuery_SQL(query, new string[] { }, parameters);
   }
   return list;
  }

  /// <summary>
  /// Each name in extras must be a column of the result. Its raw value, which may be DBNull.Value,
  /// is stored in htExtras after FillRow has run.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
  {
   List<SearchTokenInChatCommentEntity> list = new List<SearchTokenInChatCommentEntity>();
   using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
    while (reader.Read())
    {
     SearchTokenInChatCommentEntity entity = new SearchTokenInChatCommentEntity();
     entity.FillRow(reader);
     foreach (string extra in extras)
      entity.htExtras[extra] = reader[extra];
     list.Add(entity);
    }
   return list;
  }

  public static List<SearchTokenInChatCommentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
  {
   List<SearchTokenInChatCommentEntity> list = new List<SearchTokenInChatCommentEntity>();
   // The query and its SqlParameters pass through ConvertParametersToMySQLDirect, and the returned
   // query text and parameters are what execute.
   DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
   MySqlConnection conn = null;
   MySqlCommand command = null;
   MySqlDataReader reader = null;
   try
   {
    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    conn.Open();
    command = new MySqlCommand(convertedData.query, conn);
    command.CommandType = CommandType.Text; 
    FillMySQLParams(command, convertedData.parameters);
    reader = command.ExecuteReader();
    while (reader.Read())
    {
     SearchTokenInChatCommentEntity entity = new SearchTokenInChatCommentEntity();
     entity.FillRow(reader);
     foreach (string extra in extras)
      entity.htExtras[extra] = reader[extra];
     list.Add(entity);
    }
   }
   finally
   {
    if (reader != null) { reader.Close(); reader.Dispose(); }
    if (command != null) command.Dispose();
    if (conn != null) { conn.Close(); conn.Dispose(); }
   }
   return list; 
  }

  /// <summary>
  /// Works like GetListFromQuery but passes extras through. Returning from inside the using block
  /// still disposes the impersonation scope.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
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
  /// Fetches the full result and keeps only the first entity, so the query should limit its own
  /// rows. It returns null for an empty result, and also for a database type matching neither case,
  /// because list then stays empty.
  /// </summary>
  public static SearchTokenInChatCommentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
  {
   List<SearchTokenInChatCommentEntity> list = new List<SearchTokenInChatCommentEntity>();
   using (new DataLayerImpersonate())
   {
    switch (DataLayerGenerator_Settings.type)
    {
     case DataLayerGenerator_DatabaseType.SqlServer:
      list = GetListFromQuery_SQL(query, new string[] { }, parameters);
      break;
     case DataLayerGenerator_DatabaseType.MySQLDirect:
      list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
      break;
    }
   }
   if (list.Count == 0)
    return null;
   return list[0];
  }

  public static List<SearchTokenInChatCommentEntity> GetAll()
  {
   return GetAll(null);
  }

  /// <summary>
  /// orderby is appended as raw SQL text. When it is null or empty, no ordering is added.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetAll(string orderby)
  {
   string orderstatement = "";
   if (!string.IsNullOrEmpty(orderby)) orderstatement = " order by " + orderby;
   return GetListFromQuery("select * from " + TableName + orderstatement);
  }
  
  /// <summary>
  /// pageindex counts from zero. For example, pageindex 2 and pagesize 10 skip 20 rows and take 10.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
  {
   return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
  }
  
  /// <summary>
  /// select, from, where and orderby are pasted into the SQL text, and only parms are bound. When
  /// ConvertToRangedQuery returns a query, a separate count query sets totalItems and the database
  /// does the slicing. Otherwise every ordered row is loaded and sliced in memory.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
  {
   totalItems = 0;
   if (string.IsNullOrEmpty(orderby))
    throw new ArgumentException("orderby is required");
   // Copying parms into a list lets each call below get its own array from ToArray.
   List<SqlParameter> sqlParameters = new List<SqlParameter>(parms);
   StringBuilder sb = new StringBuilder();
   // The format indices are swapped on purpose: {1} is select and {0} is from, giving "select
   // <select> from <from> ".
   sb.AppendFormat("select {1} from {0} ", from, select);
   if (!string.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
   string queryToUse = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
   if (!string.IsNullOrEmpty(queryToUse))
   {
    sb.Length = 0;
    sb.AppendFormat("select count(*) as num from {0} ", from);
    if (!string.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
    totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), sqlParameters.ToArray());
    return SearchTokenInChatCommentEntity.GetListFromQuery(queryToUse, sqlParameters.ToArray());
   }
   else
   {
    sb.Length = 0;
    sb.AppendFormat("select {1} from {0} ", from, select);
    if (!string.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
    if (!string.IsNullOrEmpty(orderby)) sb.AppendFormat("order by {0} ", orderby);
    List<SearchTokenInChatCommentEntity> list = new List<SearchTokenInChatCommentEntity>(SearchTokenInChatCommentEntity.GetListFromQuery(sb.ToString(), sqlParameters.ToArray()));
    // For example, with 25 rows, a skip of 20 and a take of 10, itemCount is Math.Min(10, 5) = 5,
    // so rows 20 to 24 come back and totalItems is 25.
    int startIndex = skip;
    // When skip is at or past the row count, the empty list comes back with totalItems still 0
    // from the start of the method.
    if (startIndex >= list.Count) return new List<SearchTokenInChatCommentEntity>();
    int itemCount = Math.Min(take, list.Count - startIndex);
    List<SearchTokenInChatCommentEntity> finalList = new List<SearchTokenInChatCommentEntity>();
    finalList.AddRange(list.GetRange(startIndex, itemCount));
    totalItems = list.Count;
    return finalList;
   }
  }
  /// <summary>
  /// Only one column of the four-part key is matched, so many rows can come back. The overload
  /// below appends orderBy as raw SQL text.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetByChatCommentID(int ChatCommentID_In)
  {
   return GetListFromQuery("select * from " + TableName + " where ChatCommentID = @id", new SqlParameter("@id", ChatCommentID_In));
  }

  public static List<SearchTokenInChatCommentEntity> GetByChatCommentID(int ChatCommentID_In, string orderBy)
  {
   return GetListFromQuery("select * from " + TableName + " where ChatCommentID = @id" + " order by " + orderBy, new SqlParameter("@id", ChatCommentID_In));
  }

  /// <summary>
  /// Returns every row for one search field, in whatever order the database gives without the
  /// orderBy overload.
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetBySearchFieldID(int SearchFieldID_In)
  {
   return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
  }

  public static List<SearchTokenInChatCommentEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
  {
   return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id" + " order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
  }

  /// <summary>
  /// Returns every chat comment row holding the given token. The orderBy overload appends its text
  /// unchecked after "order by".
  /// </summary>
  public static List<SearchTokenInChatCommentEntity> GetBySearchTokenID(int SearchTokenID_In)
  {
   return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id", new SqlParameter("@id", SearchTokenID_In));
  }

  public static List<SearchTokenInChatCommentEntity> GetBySearchTokenID(int SearchTokenID_In, string orderBy)
  {
   return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id" + " order by " + orderBy, new SqlParameter("@id", SearchTokenID_In));
  }
  #endregion
 }
}
