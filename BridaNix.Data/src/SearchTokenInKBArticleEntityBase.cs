/*
 * Maps rows of the SearchTokensInKBArticles table to objects and reads and writes them on SQL
 * Server or MySQL. A row is identified by three ids, SearchTokenID, SearchFieldID and ArticleID,
 * and the object also holds TokenCount. Most entry points run inside a DataLayerImpersonate scope
 * and check DataLayerGenerator_Settings to choose the SQL Server or MySQL path. The property
 * setters raise change flags, which loading, filling, saving and Clear reset. IsNewRow decides
 * whether Save inserts or updates; it becomes false after an insert succeeds or after FillRow
 * fills the object from a reader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
   /// <summary> 
   /// Base class representing an entity in the SearchTokensInKBArticles table.
   /// </summary>
   [Serializable]
   public class SearchTokenInKBArticleEntityBase : EntityBase
   {
      /// <summary>
      /// SQL Server gets a bracketed dbo-qualified name and other types get a bare one. Both carry
      /// Constants.DBPrefix in front of SearchTokensInKBArticles.
      /// </summary>
      public static string TableName
      {
         get
         {
            if (DataLayerGenerator_Settings.IsSqlServer)
                return "[dbo].[" + Constants.DBPrefix + "SearchTokensInKBArticles]";
            else
                return Constants.DBPrefix + "SearchTokensInKBArticles";
         }
      }

      #region Base Class Property Declarations
      public const int DBNOKEY = 0;
      /// <summary>
      /// All columns in this table
      /// </summary>
      #region AllColumns

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _SearchTokenID;
      /// <summary>
      /// Each changeFlag_ field is set by its property setter and is set back to false only by
      /// ClearChangedFlags. Clear, Save, Load and FillRow all call ClearChangedFlags.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_SearchTokenID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _SearchFieldID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_SearchFieldID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _ArticleID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_ArticleID;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int _TokenCount;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool changeFlag_TokenCount;
      #endregion

      /// <summary>
      /// SearchTokenID property.  
      /// </summary>
      /// <value>type: int</value>
      public int SearchTokenID
      {
         [DebuggerStepThrough()]
         get
         {                        
            return _SearchTokenID;
         }         
         [DebuggerStepThrough()] 
         set
         {
            // Assigning the value the field already holds leaves the flag untouched, so writing 5
            // over 5 does not mark the column as changed. The field is assigned either way; the
            // other three setters follow the same rule.
            if (value != _SearchTokenID)
               changeFlag_SearchTokenID = true;         
            _SearchTokenID = value;
         }
      } // end property SearchTokenID
      /// <summary>
      /// SearchFieldID property.  
      /// </summary>
      /// <value>type: int</value>
      public int SearchFieldID
      {
         [DebuggerStepThrough()]
         get
         {                        
            return _SearchFieldID;
         }         
         [DebuggerStepThrough()] 
         set
         {
            if (value != _SearchFieldID)
               changeFlag_SearchFieldID = true;         
            _SearchFieldID = value;
         }
      } // end property SearchFieldID
      /// <summary>
      /// ArticleID property.  
      /// </summary>
      /// <value>type: int</value>
      public int ArticleID
      {
         [DebuggerStepThrough()]
         get
         {                        
            return _ArticleID;
         }         
         [DebuggerStepThrough()] 
         set
         {
            if (value != _ArticleID)
               changeFlag_ArticleID = true;         
            _ArticleID = value;
         }
      } // end property ArticleID
      /// <summary>
      /// TokenCount property.  
      /// </summary>
      /// <value>type: int</value>
      public int TokenCount
      {
         [DebuggerStepThrough()]
         get
         {                        
            return _TokenCount;
         }         
         [DebuggerStepThrough()] 
         set
         {
            if (value != _TokenCount)
               changeFlag_TokenCount = true;         
            _TokenCount = value;
         }
      } // end property TokenCount
      #endregion

      #region Base Class Public Static methods
      /// <summary>
      /// Returns a comma separated string of column names for the select statement.  The tableNameToUse parameter
      /// can be passed in with a value like 't' or 'TableName' to prefix the column names.  If passed in, can not end in a '.'
      /// </summary>
      public static string GetColumnNames(string tableNameToUse)
      {

         // The prefix is worked out again for each column. With "t" the result is
         // "t.[SearchTokenID],t.[SearchFieldID],t.[ArticleID],t.[TokenCount]", and with null or ""
         // the names stay bare. The square brackets are SQL Server quoting.
         return (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") +
"[SearchTokenID],"+(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") +
"[SearchFieldID],"+(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") +
"[ArticleID],"+(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") +
"[TokenCount]";

      }

      /// <summary>
      /// Returns the value of a custom field stored on this object, or null if it is not present.
      /// </summary>
      public object GetCustomField(string fieldName)
      {
         object value = null;
         // TryGetValue leaves value null when the name is absent, so a missing field returns null.
         // Names match regardless of letter case because htExtras uses OrdinalIgnoreCase.
         htExtras.TryGetValue(fieldName, out value);
         return value;
      }

      /// <summary>
      /// An extra field that can be added to the object to hold additional custom information
      /// This is not used when querying.
      /// </summary>
      public void AddCustomField(string fieldName, object fieldValue)
      {
         // The indexer adds the name or overwrites it, so storing "Score" after "score" replaces
         // the earlier value.
         htExtras[fieldName] = fieldValue;
      }

      /// <summary>
      /// Resets object back to default state
      /// </summary>
      public void Clear()
      {
         // Assigning through the properties raises the flag for any column that was nonzero, which
         // is why ClearChangedFlags runs afterwards.
         SearchTokenID = 0;
         SearchFieldID = 0;
         ArticleID = 0;
         TokenCount = 0;

         ClearChangedFlags();

         // The next Save inserts a new row. Custom fields in htExtras are left as they are.
         IsNewRow = true;
      }

      #endregion // public base static methods

      #region Base MySQL Helper use functions

      /// <summary>
      /// Resets only the four flags; it does not touch column values, IsNewRow or htExtras.
      /// </summary>
      public void ClearChangedFlags()
      {
         changeFlag_SearchTokenID = false;
         changeFlag_SearchFieldID = false;
         changeFlag_ArticleID = false;
         changeFlag_TokenCount = false;
      }

      /// <summary>
      /// A null array adds nothing. Otherwise each parameter is added to the command in array
      /// order.
      /// </summary>
      protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
      {
         if (ps == null)
            return;
         foreach (MySqlParameter p in ps)
            cmd.Parameters.Add(p);
      }
      #endregion

      /// <summary>
      /// Class variable to store custom fields in
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

      /// <summary>
      /// Indicator whether this record is already in the database, or needs to be inserted.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      protected bool IsNewRow = true;

      #region Delete Method(s)
      protected static void Delete(int SearchTokenID_In, int SearchFieldID_In, int ArticleID_In)
      {
         // Removes every row that matches all three ids at once. It goes through DataLayerShortcut
         // directly, with no DataLayerImpersonate scope, and only this class and its subclasses
         // can call it.
         DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where SearchTokenID=@searchtokenid and SearchFieldID=@searchfieldid and ArticleID=@articleid",
            new SqlParameter("@searchtokenid", SearchTokenID_In),
               new SqlParameter("@searchfieldid", SearchFieldID_In),
               new SqlParameter("@articleid", ArticleID_In));
      }
      #endregion
      #region Save Method(s)
      public virtual void Save()
      {
         using (new DataLayerImpersonate())
         {
            // Only SqlServer and MySQLDirect write anything. For any other configured type, no
            // statement runs and the change flags are still cleared.
            if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
               Save_SQL();
            else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
               Save_MySQLDirect();
            // Runs only after the write returns. If either path throws, the exception leaves the
            // method before this line, so the flags keep their values.
            ClearChangedFlags();
         }
      }

      /// <summary>
      /// Saves data To the database using T-SQL.
      /// </summary>
      protected void Save_SQL()
      {
         if (IsNewRow)
         {
            // The insert runs through ExecuteReader followed by a single Read. The reader is
            // disposed when the using block ends.
            using (IDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
            "insert into " + TableName + " ([SearchTokenID], [SearchFieldID], [ArticleID], [TokenCount]) values (@SearchTokenID, @SearchFieldID, @ArticleID, @TokenCount)",
               new SqlParameter("@SearchTokenID", SearchTokenID),
               new SqlParameter("@SearchFieldID", SearchFieldID),
               new SqlParameter("@ArticleID", ArticleID),
               new SqlParameter("@TokenCount", TokenCount)))
           {
            reader.Read();
           }
            // Any later Save on this object takes the update branch.
            IsNewRow = false;
         }
         else
         {
            #region Update query
            // Only TokenCount is written, and the row is found by the three ids. Changing an id on
            // a loaded object therefore makes Save aim at whichever row has the new ids, if any,
            // and the row it was loaded from stays as it was.
            SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
            "update " + TableName + " set [TokenCount]=@TokenCount where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [ArticleID] = @ArticleID",
               new SqlParameter("@SearchTokenID", SearchTokenID),
               new SqlParameter("@SearchFieldID", SearchFieldID),
               new SqlParameter("@ArticleID", ArticleID),
               new SqlParameter("@TokenCount", TokenCount));
            #endregion
         }
      }

      /// <summary>
      /// Saves data To the database using MySQL syntax.
      /// </summary>
      protected void Save_MySQLDirect()
      {
          MySqlConnection conn = null;
          MySqlCommand cmd = null;
          try
          {
                if (IsNewRow)
                {
                    #region Insert Query
                    // Inserts hold the shared ensureNoOtherSaves lock from opening the connection
                    // through executing, so inserts made through this method run one at a time.
                    // Updates below do not take the lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand(
                        "insert into " + TableName + " (SearchTokenID, SearchFieldID, ArticleID, TokenCount) values (@SearchTokenID, @SearchFieldID, @ArticleID, @TokenCount)", conn);
                        cmd.CommandType = CommandType.Text;
                        
                        cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
                        cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                        cmd.Parameters.Add("@ArticleID", ArticleID);
                        cmd.Parameters.Add("@TokenCount", TokenCount);
                        
                        cmd.ExecuteNonQuery();                  
                    }
                    // Reached only when ExecuteNonQuery returned without an exception, and set
                    // after the lock has been released.
                    IsNewRow = false;			   
                    #endregion
                }
                else
                {
                    #region Update Query
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand(
                    "update " + TableName + " set TokenCount=@TokenCount where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and ArticleID = @ArticleID", conn);
                    cmd.CommandType = CommandType.Text;
                    
                    cmd.Parameters.Add("@SearchTokenID", SearchTokenID);
                    cmd.Parameters.Add("@SearchFieldID", SearchFieldID);
                    cmd.Parameters.Add("@ArticleID", ArticleID);
                    cmd.Parameters.Add("@TokenCount", TokenCount);
                    
                    cmd.ExecuteNonQuery();
                    #endregion
                }
      }
       finally {
                // The finally block releases what was created even after an exception. The null
                // checks cover a failure that happens before the command or connection exists.
                if (cmd != null) cmd.Dispose();
                if (conn != null) { conn.Close(); conn.Dispose(); }
       }

      }
      #endregion
      #region Load Method(s)
      /// <summary>
      /// Returns false when no row matches, or when the type is neither SqlServer nor MySQLDirect.
      /// Whenever the method returns normally, the flags are cleared, even if nothing was loaded.
      /// </summary>
      private bool Load(int SearchTokenID_In, int SearchFieldID_In, int ArticleID_In)
      {
         bool returnVal = false;

         using (new DataLayerImpersonate())
         {
            if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
               returnVal = Load_SQL(SearchTokenID_In, SearchFieldID_In, ArticleID_In);
            else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
               returnVal = Load_MySQLDirect(SearchTokenID_In, SearchFieldID_In, ArticleID_In);
         }
         
         ClearChangedFlags();

         return returnVal;
      }

      private bool Load_SQL(int SearchTokenID_In, int SearchFieldID_In, int ArticleID_In)
      {
        // select * returns every column, and FillRow reads the four it needs by name.
        using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
         "select * from " + TableName + " where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [ArticleID] = @ArticleID",
            new SqlParameter("@SearchTokenID", SearchTokenID_In),
            new SqlParameter("@SearchFieldID", SearchFieldID_In),
            new SqlParameter("@ArticleID", ArticleID_In)))
        {

            // Only the first matching row is used. Clear runs before FillRow, so the object ends
            // up as that row with no change flags and IsNewRow false.
            if (reader.Read())
            {
               Clear();
               FillRow(reader);
               return true;
            }
            else
              return false;
        }
      }

      private bool Load_MySQLDirect(int SearchTokenID_In, int SearchFieldID_In, int ArticleID_In)
      {
          MySqlConnection conn = null;
          MySqlCommand cmd = null;
          MySqlDataReader reader = null;
          try
          {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(
                "select * from " + TableName + " where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and ArticleID = @ArticleID", conn);
                cmd.CommandType = CommandType.Text;
                // Parameters are added as MySqlParameter objects through FillMySQLParams.
                // Save_MySQLDirect instead uses Parameters.Add with a name and a value.
                FillMySQLParams(cmd,  
                 new MySqlParameter("@SearchTokenID", SearchTokenID_In),
                       new MySqlParameter("@SearchFieldID", SearchFieldID_In),
                       new MySqlParameter("@ArticleID", ArticleID_In));
                reader = cmd.ExecuteReader();

                // A null or empty reader returns false, and the finally block still closes the
                // reader, command and connection.
                if (reader == null || !reader.Read())
                {
                    return false;
                }
                else
                {
                    Clear();
                    FillRow(reader);
                }
          }
          finally
          {
              if (reader != null) { reader.Close(); reader.Dispose(); }
              if (cmd != null) cmd.Dispose();
              if (conn != null) { conn.Close(); conn.Dispose(); }
          }
          // Reached only after a row was read and copied into the object.
          return true;
      }

      /// <summary>
      /// Returns a new entity when Load finds the row and null otherwise, so callers must check for
      /// null. Because Load is private, this method is how outside code loads a single row by its
      /// key.
      /// </summary>
      public static SearchTokenInKBArticleEntity Get(int SearchTokenID_In, int SearchFieldID_In, int ArticleID_In)
            {
               SearchTokenInKBArticleEntity entity = new SearchTokenInKBArticleEntity();
               if (!entity.Load(SearchTokenID_In, SearchFieldID_In, ArticleID_In))
               {
                  entity = null;
               }
               return entity;
            }
      public void FillRow(IDataReader reader)
      {
         // The MySQL branch turns DBNull into 0 and converts any numeric type with
         // Convert.ToInt32, so a long 42 becomes 42. The SQL Server branch casts straight to int,
         // which throws on DBNull or on a column that is not int.
         if (DataLayerGenerator_Settings.IsMySQLDirect)
         {
            object value = reader["SearchTokenID"];
            if (value == DBNull.Value)
               this.SearchTokenID = 0;
            else
               this.SearchTokenID = Convert.ToInt32(value);
            value = reader["SearchFieldID"];
            if (value == DBNull.Value)
               this.SearchFieldID = 0;
            else
               this.SearchFieldID = Convert.ToInt32(value);
            value = reader["ArticleID"];
            if (value == DBNull.Value)
               this.ArticleID = 0;
            else
               this.ArticleID = Convert.ToInt32(value);
            value = reader["TokenCount"];
            if (value == DBNull.Value)
               this.TokenCount = 0;
            else
               this.TokenCount = Convert.ToInt32(value);
         }
         else
         {
            this.SearchTokenID = (int)reader["SearchTokenID"];
            this.SearchFieldID = (int)reader["SearchFieldID"];
            this.ArticleID = (int)reader["ArticleID"];
            this.TokenCount = (int)reader["TokenCount"];
         }

         // A filled object counts as stored, so calling Save on it updates. The flags are cleared
         // because the setters above raised them.
         IsNewRow = false;
         ClearChangedFlags();
      }

      #endregion

      public static List<SearchTokenInKBArticleEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
      {
         List<SearchTokenInKBArticleEntity> list = null;

         using (new DataLayerImpersonate())
         {

            // Any type other than MySQLDirect takes the SQL Server path here, whereas Save and
            // Load write or read nothing for other types. No extra columns are copied into
            // htExtras.
            if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
               list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
            else
               list = GetListFromQuery_SQL(query, new string[] { }, parameters);
         }

         return list;
      }
      
      public static List<SearchTokenInKBArticleEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
      {
         List<SearchTokenInKBArticleEntity> list = new List<SearchTokenInKBArticleEntity>();
         
         // Each row becomes a new entity. Each name in extras is read with reader[extra] and
         // stored under that name in htExtras, so a name that is not a column of the result makes
         // the reader throw.
         using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
         query, parameters))
         {
            while (reader.Read())
            {
               SearchTokenInKBArticleEntity entity = new SearchTokenInKBArticleEntity();
               entity.FillRow(reader);

               foreach (string extra in extras)
                  entity.htExtras[extra] = reader[extra];
                  list.Add(entity);
            }
         }
         
         return list;
      }

      public static List<SearchTokenInKBArticleEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
      {
          List<SearchTokenInKBArticleEntity> list = new List<SearchTokenInKBArticleEntity>();
          
          // The query text and the SQL Server parameters pass through
          // ConvertParametersToMySQLDirect first. The command then uses the query and parameters
          // it returns.
          DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
          
          MySqlConnection conn = null;
          MySqlCommand cmd = null;
          MySqlDataReader reader = null;
          try
          {
                  conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                  conn.Open();
                  cmd = new MySqlCommand(data.query, conn);
                  cmd.CommandType = CommandType.Text;
                  FillMySQLParams(cmd, data.parameters);
                  reader = cmd.ExecuteReader();
                  // Works the same way as the SQL Server loop, filling each entity and then
                  // copying the extra columns.
                  while (reader.Read()) {
                     SearchTokenInKBArticleEntity entity = new SearchTokenInKBArticleEntity();
                     entity.FillRow(reader);
                     foreach (string extra in extras)
                        entity.htExtras[extra] = reader[extra];
                     list.Add(entity);
                  }
          }
          finally
          {
              if (reader != null) { reader.Close(); reader.Dispose(); }
              if (cmd != null) cmd.Dispose();
              if (conn != null) { conn.Close(); conn.Dispose(); }
          }

         return list;
      }

      public static List<SearchTokenInKBArticleEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
      {
         List<SearchTokenInKBArticleEntity> list;
         using (new DataLayerImpersonate())
         {

            // Uses the same dispatch as GetListFromQuery, but passes the caller's extras so those
            // columns land in htExtras.
            switch (DataLayerGenerator_Settings.type)
            {
                case DataLayerGenerator_DatabaseType.MySQLDirect:
                    list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                    break;
                default:
                    list = GetListFromQuery_SQL(query, extras, parameters);
                    break;
            }
         }
         return list;
      }

      public static SearchTokenInKBArticleEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
      {
         // The list starts empty, so a type that matches neither case returns null instead of
         // failing at Count.
         List<SearchTokenInKBArticleEntity> list = new List<SearchTokenInKBArticleEntity>();
         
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

         // The whole result is read, and only the first entity is returned. The query's own order
         // therefore decides which row comes back.
         if (list.Count == 0)
            return null;
         else
         {
            return list[0];
         }
      }

      public static List<SearchTokenInKBArticleEntity> GetAll()
      {
         // Passing null means no order by clause is added.
         return GetAll(null);
      }

      public static List<SearchTokenInKBArticleEntity> GetAll(string @orderby)
      {
         string orderbySqlText = "";
         // orderby is appended as raw SQL text, so it can be a list such as "ArticleID, TokenCount
         // desc".
         if (!string.IsNullOrEmpty(@orderby))
            orderbySqlText = " order by " + @orderby;
         return GetListFromQuery("select * from " + TableName + orderbySqlText);
      }

      #region GetList(Range, Page) Base Class methods
      /// <summary>
      /// Gets a collection of SearchTokenInKBArticleEntity by paging parameters
      /// </summary>
      /// <param name="pageindex">Current page index</param>
      /// <param name="pagesize">Size of the page</param>
      /// <param name="select">Select columns after the select keyword</param>
      /// <param name="from">Table and join syntax after the from keyword</param>
      /// <param name="orderby">Required query order by syntax</param>
      /// <param name="where">Optional where clause</param>
      /// <param name="totalItems">out total number of items found in the query</param>
      /// <param name="parms">Optional sql parameters for parameterized queries</param>
      /// <returns>Paged collection of SearchTokenInKBArticleEntity</returns>
      public static List<SearchTokenInKBArticleEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
      {
         // Page indexes start at zero: page 2 with size 10 skips 20 rows and takes 10.
         return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
      }
      
      /// <summary>
      /// Gets a collection of SearchTokenInKBArticleEntity by range
      /// </summary>
      /// <param name="skip">Number of items to skip before getting the list</param>
      /// <param name="take">Max number of items to return</param>
      /// <param name="select">Select columns after the select keyword</param>
      /// <param name="from">Table and join syntax after the from keyword</param>
      /// <param name="orderby">Required query order by syntax</param>
      /// <param name="where">Optional where clause</param>
      /// <param name="totalItems">out total number of items found in the query</param>
      /// <param name="parms">Optional sql parameters for parameterized queries</param>
      /// <returns>Paged collection of SearchTokenInKBArticleEntity</returns>
      public static List<SearchTokenInKBArticleEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
      {
         totalItems = 0;
         
         // Throws before any query runs if orderby is null or empty. Both the ranged and the
         // fallback queries depend on a fixed order.
         if (string.IsNullOrEmpty(orderby))
             throw new ArgumentException("orderby is required");

         // The caller's parameters are copied into a list, and that list is turned back into a
         // fresh array for each query that uses it.
         List<SqlParameter> unused = new List<SqlParameter>(parms);
         StringBuilder mySqlBuilder = new StringBuilder();
         mySqlBuilder.AppendFormat("select {1} from {0} ", from, select);
         if (!string.IsNullOrEmpty(where))
            mySqlBuilder.AppendFormat("where {0} ", where);
         
         // ConvertToRangedQuery receives the select text, the order and the range. A null or empty
         // result means no ranged form was produced, so the else branch loads everything instead.
         string rangedSqlQuery = DataLayerShortcut.ConvertToRangedQuery(mySqlBuilder.ToString(), orderby, skip, take);
         if (!string.IsNullOrEmpty(rangedSqlQuery)) {
            //can use the optimized sql version
            mySqlBuilder.Length = 0;
            mySqlBuilder.AppendFormat("select count(*) as num from {0} ", from);
            if (!string.IsNullOrEmpty(where))
               mySqlBuilder.AppendFormat("where {0} ", where);
            // totalItems counts every row that matches from and where, not just the rows in the
            // page. The count and the ranged query share the same parameters.
            totalItems = DataLayerShortcut.ExecuteScalar(mySqlBuilder.ToString(), unused.ToArray());
            return GetListFromQuery(rangedSqlQuery, unused.ToArray());
         }
         else {
            //could not use optimized query, use full query and trim after pulling back all the items
            mySqlBuilder.Length = 0;
            mySqlBuilder.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
               mySqlBuilder.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
               mySqlBuilder.AppendFormat("order by {0} ", orderby);
            // The fallback loads every matching row in order and slices the wanted range in
            // memory.
            List<SearchTokenInKBArticleEntity> fullResults = new List<SearchTokenInKBArticleEntity>(GetListFromQuery(mySqlBuilder.ToString(), unused.ToArray()));

            //start trimming for range
            int startIndex = skip;
            // With 25 results, a skip of 30 returns an empty list, and totalItems stays 0 because
            // it is set only further down.
            if (startIndex >= fullResults.Count)
               //return nothing if start is past the range of results
               return new List<SearchTokenInKBArticleEntity>();

            // With 25 results, skip 20 and take 10, the range is min(10, 5) = 5, so items 20 to 24
            // come back and totalItems is 25.
            int range = Math.Min(take, fullResults.Count-startIndex);
            List<SearchTokenInKBArticleEntity> finalListToReturn = new List<SearchTokenInKBArticleEntity>();
            finalListToReturn.AddRange(fullResults.GetRange(startIndex, range)); //pull back the range being requested
            totalItems = fullResults.Count;
            return finalListToReturn;
         }
      }

      #endregion // GetList(Range, Page) Base Class methods
      
      #region Methods for each search/sort combination in Select list


      public static List<SearchTokenInKBArticleEntity> GetByArticleID(int ArticleID_In)
      {
         return GetListFromQuery("select * from " + TableName + " where ArticleID = @id", new SqlParameter("@id", ArticleID_In));
      }
      
      public static List<SearchTokenInKBArticleEntity> GetByArticleID(int ArticleID_In, string orderBy)
      {
         return GetListFromQuery("select * from " + TableName + " where ArticleID = @id order by " + orderBy, new SqlParameter("@id", ArticleID_In));
      }
      
      public static List<SearchTokenInKBArticleEntity> GetBySearchFieldID(int SearchFieldID_In)
      {
         return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
      }
      
      public static List<SearchTokenInKBArticleEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
      {
         return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
      }
      
      public static List<SearchTokenInKBArticleEntity> GetBySearchTokenID(int SearchTokenID_In)
      {
         return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id", new SqlParameter("@id", SearchTokenID_In));
      }
      
      public static List<SearchTokenInKBArticleEntity> GetBySearchTokenID(int SearchTokenID_In, string orderBy)
      {
         return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id order by " + orderBy, new SqlParameter("@id", SearchTokenID_In));
      }
      #endregion // end of Select Get methods

   }
}
