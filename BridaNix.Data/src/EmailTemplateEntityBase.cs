/*
 * Maps one email-template row (ID, display name, HTML flag, subject, body) to an object and reads
 * and writes it against SQL Server or MySQLDirect, choosing the path from
 * DataLayerGenerator_Settings on each call. Property setters raise per-column change flags, which
 * Save, Load, FillRow and Clear reset afterwards. IsNewRow decides whether Save inserts or
 * updates. It starts true and becomes false after an insert or after FillRow loads a row. The
 * query helpers run a query, pass each row through FillRow into a new EmailTemplateEntity, and can
 * copy extra columns into a case-insensitive side dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Diagnostics;

namespace BridaNix.Data
{
    [Serializable]
 	public class EmailTemplateEntityBase : EntityBase
	{
	
    #region construction

    /// <summary>
    /// SQL Server gets the schema-qualified, bracketed name and MySQL the bare name, both carrying
    /// Constants.DBPrefix; every query in this class splices this value directly into its text.
    /// </summary>
    public static string TableName
    {
        get
        {
            if(DataLayerGenerator_Settings.IsSqlServer)
                return "[dbo].[" + Constants.DBPrefix + "EmailTemplates]";
            else return Constants.DBPrefix + "EmailTemplates";
        }
    }

    /// <summary>
    /// Key value meaning no row; it equals the ID that Clear assigns.
    /// </summary>
    public const int DBNOKEY = 0;

	#endregion // construction

    #region properties

    #region EmailTemplateID
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _EmailTemplateID;
    /// <summary>
    /// The setter raises the flag only when the value differs, so assigning the current value
    /// leaves the flag as it was.
    /// </summary>
    public int EmailTemplateID
    {
     [DebuggerStepThrough]
     get { return _EmailTemplateID; }
     [DebuggerStepThrough]
     set
     {
      if (value != _EmailTemplateID)
      {
       changeFlag_EmailTemplateID = true;
      }
        _EmailTemplateID = value;
      }
    }
	/// <summary>
	/// Set by the setter and reset by ClearChangedFlags; Save writes every column whatever these
	/// flags hold.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_EmailTemplateID;
    #endregion // EmailTemplateID

    #region DisplayName
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _DisplayName = string.Empty;
    public string DisplayName
    {
     [DebuggerStepThrough]
     get { return _DisplayName; }
     [DebuggerStepThrough]
     set
     {
      // The flag is only ever raised here, never lowered, so once set it stays set until
      // ClearChangedFlags; the extra test just skips the comparison after that.
      if (!changeFlag_DisplayName && value != _DisplayName)
      {
       changeFlag_DisplayName = true;
      }
        _DisplayName = value;
      }
    }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_DisplayName;
    #endregion // DisplayName

    #region IsHtml
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsHtml;
    public bool IsHtml
    {
     [DebuggerStepThrough]
     get { return _IsHtml; }
     [DebuggerStepThrough]
     set
     {
      if (value != _IsHtml)
      {
       changeFlag_IsHtml = true;
      }
        _IsHtml = value;
      }
    }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_IsHtml;
    #endregion // IsHtml

    #region Subject
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _Subject = string.Empty;
    public string Subject
    {
     [DebuggerStepThrough]
     get { return _Subject; }
     [DebuggerStepThrough]
     set
     {
      // Same rule as DisplayName: once raised, the flag is not recomputed until ClearChangedFlags.
      if (!changeFlag_Subject && value != _Subject)
      {
       changeFlag_Subject = true;
      }
        _Subject = value;
      }
    }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_Subject;
    #endregion // Subject

    #region Body
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _Body = string.Empty;
    public string Body
    {
     [DebuggerStepThrough]
     get { return _Body; }
     [DebuggerStepThrough]
     set
     {
      if (!changeFlag_Body && value != _Body)
      {
       changeFlag_Body = true;
      }
        _Body = value;
      }
    }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_Body;
    #endregion // Body

	#endregion // properties

    #region helpers
    /// <summary>
    /// True means the next Save inserts. It is set false after a successful insert or when FillRow
    /// loads a row, and reset to true by Clear.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsNewRow = true;

    /// <summary>
    /// Extra query columns keyed case-insensitively, so a column read as "Name" is found by
    /// GetCustomField("name"); filled by the GetListFromQuery_* helpers and AddCustomField.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Dictionary<string, Object> htExtras = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Get all of the columns specified ready for a select query
    /// </summary>
    /// <returns>specified column names</returns>
    public static string GetColumnNames(string tableNameToUse)
    {
      // Example: GetColumnNames("t") gives "t.[EmailTemplateID],t.[DisplayName],..." and null or
      // empty gives the bare bracketed names; brackets are used whatever the database type.
      return string.Format("{0}[EmailTemplateID],{0}[DisplayName],{0}[IsHtml],{0}[Subject],{0}[Body]",
                        string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
    }

    /// <summary>
    /// Returns null when the field was never added, since TryGetValue leaves value at its default.
    /// </summary>
    public object GetCustomField(string fieldName)
    {
      Object value;
      htExtras.TryGetValue(fieldName, out value);
      return value;
    }
    /// <summary>
    /// Overwrites any earlier value stored under the same name, compared case-insensitively.
    /// </summary>
    public void AddCustomField(string fieldName, Object fieldValue)
    {
      htExtras[fieldName] = fieldValue;
    }

    /// <summary>
    /// Clear all the objects values, making it a new object
    /// </summary>
    public void Clear()
    {

    // Assigning through the setters raises flags for fields that held other values, so
    // ClearChangedFlags must run after these lines to leave the object looking unchanged.
    EmailTemplateID = 0;
    DisplayName = string.Empty;
    IsHtml = false;
    Subject = string.Empty;
    Body = string.Empty;

    ClearChangedFlags();
    // Marks the object as new, so the next Save inserts rather than updates.
    IsNewRow = true;

    }

    /// <summary>
    /// Resets all five flags; called at the end of Save, Load, FillRow and Clear.
    /// </summary>
    public void ClearChangedFlags()
		{
    changeFlag_EmailTemplateID = false;
    changeFlag_DisplayName = false;
    changeFlag_IsHtml = false;
    changeFlag_Subject = false;
    changeFlag_Body = false;

		}


    /// <summary>
    /// A null array adds nothing; otherwise each parameter is appended in array order.
    /// </summary>
    protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
    {
      if (ps == null) return;
      foreach (MySqlParameter param in ps)
      {
        cmd.Parameters.Add(param);
      }
    }
    #endregion // helpers

    #region delete
    /// <summary>
    /// Delete a row from the database 
    /// </summary>
    /// <param name="EmailTemplateID_In">table primary key</param>
    protected static void Delete(int EmailTemplateID_In)
    {

    // The key is bound as a parameter and the table name comes from TableName; this call goes
    // through DataLayerShortcut rather than the per-database branches used by Save and Load.
    DataLayerShortcut.ExecuteNonQuery(
    @"delete from " + TableName + @" where EmailTemplateID=@emailtemplateid",
    new SqlParameter("@emailtemplateid", EmailTemplateID_In)
    );

    }
    #endregion // delete

	#region save
    public virtual void Save()
    {
      // Both branches run inside the DataLayerImpersonate scope, which is disposed when the block
      // ends.
      using (new DataLayerImpersonate())
      {
        // Database types other than SqlServer and MySQLDirect write nothing, yet the flags are
        // still cleared below.
        if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) Save_SQL();
        else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
          Save_MySQLDirect();
        // Reached only if the save did not throw, so an exception leaves the change flags set.
        ClearChangedFlags();
      }
    }

    /// <summary>
    /// Update the values of the object in the database
    ///   Or, if IsNewRow is true, insert a new row in the table, and get the PK value
    /// </summary>
    protected void Save_SQL()
    {

    // The insert supplies EmailTemplateID explicitly, so the caller sets the key before saving a
    // new row; the object's ID is not updated from the database here.
    if (this.IsNewRow)
    {
        // The command runs through ExecuteReader and the reader is read once; no value from it is
        // copied into the object.
        using (SqlDataReader reader = SqlHelper.ExecuteReader(
          DataLayerGenerator_Settings.DBSTRING,
          CommandType.Text,
          @"insert into " + TableName + @" ([EmailTemplateID], [DisplayName], [IsHtml], [Subject], [Body]) values (@EmailTemplateID, @DisplayName, @IsHtml, @Subject, @Body)",
          new SqlParameter("@EmailTemplateID", EmailTemplateID),
          new SqlParameter("@DisplayName", DisplayName),
          new SqlParameter("@IsHtml", IsHtml),
          new SqlParameter("@Subject", Subject),
          new SqlParameter("@Body", Body)))
        {
          reader.Read();
        }
        // Flipped after the insert, so a second Save on the same object issues an update.
        this.IsNewRow = false;
        return;
    }
    else
    {
      // The update writes all four non-key columns, whatever the change flags say, matching the
      // row by EmailTemplateID.
      SqlHelper.ExecuteNonQuery(
        DataLayerGenerator_Settings.DBSTRING, 
        CommandType.Text, 
        @"update " + TableName + @" set [DisplayName]=@DisplayName, [IsHtml]=@IsHtml, [Subject]=@Subject, [Body]=@Body where [EmailTemplateID] = @EmailTemplateID",
        new SqlParameter("@EmailTemplateID", EmailTemplateID),
        new SqlParameter("@DisplayName", DisplayName),
        new SqlParameter("@IsHtml", IsHtml),
        new SqlParameter("@Subject", Subject),
        new SqlParameter("@Body", Body));
    }

    }
    
    
    protected void Save_MySQLDirect()
    {
      
    // Declared outside try so the finally block can dispose whatever was created before a failure.
    MySqlConnection conn=null;
    MySqlCommand cmd=null;
    try
    {
      if (this.IsNewRow)
      {
        // Inserts hold the shared ensureNoOtherSaves lock while connecting and executing, so
        // inserts using that lock run one at a time within the process; the update branch takes no
        // lock.
        lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
        {
          conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
          conn.Open();

          cmd = new MySqlCommand("insert into " + TableName + " (EmailTemplateID, DisplayName, IsHtml, Subject, Body) values (@EmailTemplateID, @DisplayName, @IsHtml, @Subject, @Body)", conn);
          cmd.CommandType=CommandType.Text;

          cmd.Parameters.Add("@EmailTemplateID", EmailTemplateID);
          cmd.Parameters.Add("@DisplayName", DisplayName);
          // IsHtml goes to MySQL as 1 or 0 rather than as a bool.
          cmd.Parameters.Add("@IsHtml", IsHtml ? 1: 0);
          cmd.Parameters.Add("@Subject", Subject);
          cmd.Parameters.Add("@Body", Body);
          cmd.ExecuteNonQuery();
        }
        // Reached only when ExecuteNonQuery returned, so a failed insert keeps IsNewRow true.
        this.IsNewRow = false;
      }
      else
      {
          conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
          conn.Open();

          cmd = new MySqlCommand("update " + TableName + " set DisplayName=@DisplayName, IsHtml=@IsHtml, Subject=@Subject, Body=@Body where EmailTemplateID = @EmailTemplateID", conn);
          cmd.CommandType = CommandType.Text;

          cmd.Parameters.Add("@EmailTemplateID", EmailTemplateID);
          cmd.Parameters.Add("@DisplayName", DisplayName);
          cmd.Parameters.Add("@IsHtml", IsHtml ? 1 : 0);
          cmd.Parameters.Add("@Subject", Subject);
          cmd.Parameters.Add("@Body", Body);
          cmd.ExecuteNonQuery();
      }
    }
    finally
    {        
      // Runs on success and on exception; the command is disposed before the connection is closed.
      if(cmd!=null) cmd.Dispose();
      if (conn != null)
      {
        conn.Close();
        conn.Dispose();
      }
    }

    }
    #endregion // save

    #region load

    /// <summary> 
    /// returns whether or not the row was found
    /// </summary>
    /// <param name="EmailTemplateID_In">table primary key</param>
    /// <returns>true if row exists in the database 
    ///    , false if it doesn't exist in the database
    /// </returns>
    private bool Load(int EmailTemplateID_In)
    {
    // Stays false for database types other than SqlServer and MySQLDirect, so Get returns null for
    // them.
    bool loaded = false;

      using (new DataLayerImpersonate())
      {
        if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) loaded = Load_SQL(EmailTemplateID_In);
        else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) loaded = Load_MySQLDirect(EmailTemplateID_In);
      }
      // Flags are cleared even when no row was found, after the impersonation scope has ended.
      ClearChangedFlags();

      return loaded;

    }

    /// <summary> 
    /// returns whether or not the row was found
    /// </summary>
    /// <param name="EmailTemplateID_In">table primary key</param>
    /// <returns>true if row exists in the database 
    ///    , false if it doesn't exist in the database
    /// </returns>
    private bool Load_SQL(int EmailTemplateID_In)
    {

    using (SqlDataReader reader = SqlHelper.ExecuteReader(
        DataLayerGenerator_Settings.DBSTRING,
        CommandType.Text,
		@"select * from " + TableName + @" where [EmailTemplateID] = @EmailTemplateID",
        new SqlParameter("@EmailTemplateID", EmailTemplateID_In)))
    {
      // When nothing matches, the object is left untouched and false is returned.
      if (!reader.Read())
      {
        return false;
      }

      // Clear resets the fields and sets IsNewRow true; FillRow then overwrites every field and
      // sets IsNewRow false.
      Clear();
      FillRow(reader);
    }
    return true;
    }

    /// <summary> 
    /// returns whether or not the row was found
    /// </summary>
    /// <param name="EmailTemplateID_In">table primary key</param>
    /// <returns>true if row exists in the database 
    ///    , false if it doesn't exist in the database
    /// </returns>
    private bool Load_MySQLDirect(int EmailTemplateID_In)
    {

      MySqlConnection conn=null;
      MySqlCommand cmd=null;
      MySqlDataReader reader=null;
      try
      {
        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
        conn.Open();

        cmd = new MySqlCommand("select * from " + TableName + " where EmailTemplateID = @EmailTemplateID", conn);
        cmd.CommandType=CommandType.Text;

        // The key is bound as a MySqlParameter, not spliced into the text.
        FillMySQLParams(cmd, new MySqlParameter("@EmailTemplateID", EmailTemplateID_In));

        reader = cmd.ExecuteReader();        
        // Returning false here still runs the finally block, which closes the reader, command and
        // connection.
        if (reader == null || !reader.Read())
        {
          return false;
        }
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
        if (cmd != null) cmd.Dispose();
        if (conn != null)
        {
          conn.Close();
          conn.Dispose();
        }
      }          
      return true;
    }

    #endregion // load

    /// <summary> 
    /// returns an EmailTemplateEntity with the specified data
    /// </summary>
    /// <param name="EmailTemplateID_In">table primary key</param>
    public static EmailTemplateEntity Get(int EmailTemplateID_In)
    {

    // Returns null rather than an empty object when no row has this key; for example, Get(5) with
    // no row 5 gives null.
    EmailTemplateEntity temp = new EmailTemplateEntity();
    if(!temp.Load(EmailTemplateID_In))
    temp = null;
    return temp;

    }

    /// <summary>
    /// Fill the object with values from IDataReader
    /// </summary>
    /// <param name="reader">reader with new values</param>
    public void FillRow(IDataReader reader)
		{
      // The MySQL path maps each DBNull to the type's empty value (0, empty string, false) and
      // converts through Convert. The SQL Server path casts directly and expects non-null values,
      // so a DBNull there throws InvalidCastException.
      if (DataLayerGenerator_Settings.IsMySQLDirect)
      {
        Object temp = reader["EmailTemplateID"];
        if (temp == DBNull.Value) EmailTemplateID = 0;
        else EmailTemplateID = Convert.ToInt32(temp);
        
        temp = reader["DisplayName"];
        if (temp == DBNull.Value) DisplayName = string.Empty;
        else DisplayName = temp.ToString();
        
        temp = reader["IsHtml"];
        if (temp == DBNull.Value) IsHtml = false;
        else IsHtml = Convert.ToBoolean(temp);
        
        temp = reader["Subject"];
        if (temp == DBNull.Value) Subject = string.Empty;
        else Subject = temp.ToString();
        
        temp = reader["Body"];
        if (temp == DBNull.Value) Body = string.Empty;
        else Body = temp.ToString();

      }
      else
      {
        EmailTemplateID = (int)reader["EmailTemplateID"];
        DisplayName = (string)reader["DisplayName"];
        // Convert.ToBoolean accepts a bool or a number, where 0 gives false.
        IsHtml = Convert.ToBoolean(reader["IsHtml"]);
        Subject = (string)reader["Subject"];
        Body = (string)reader["Body"];
      }
    	// A loaded row already exists, so a later Save updates; clearing the flags undoes those
    	// raised by the assignments above.
    	IsNewRow = false;

    	ClearChangedFlags();
		}


    /// <summary>
    /// Any type other than MySQLDirect takes the SQL Server path, and no extra columns are copied.
    /// </summary>
    public static List<EmailTemplateEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
    {
      
      using (new DataLayerImpersonate())
      {
        if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) return GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
        else return GetListFromQuery_SQL(query, new string[]{}, parameters);
      }

    }
    
    /// <summary>
    /// Each row becomes a fresh EmailTemplateEntity through FillRow; every name in extras must be a
    /// column in the result, since reader[extra] is read for each row.
    /// </summary>
    public static List<EmailTemplateEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
    {

      List<EmailTemplateEntity> list = new List<EmailTemplateEntity>();
      using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
                                              CommandType.Text,
                                              query,
                                              parameters))
      {
        while (reader.Read())
        {
          EmailTemplateEntity newel = new EmailTemplateEntity();
          newel.FillRow(reader);
          // extras must not be null; the wrappers pass an empty array when no custom fields are
          // wanted.
          foreach(string extra in extras)
          {
            newel.htExtras[extra] = reader[extra];
          }
          list.Add(newel);
        }

      }
      return list;
    }


    public static List<EmailTemplateEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
    {

      List<EmailTemplateEntity> list = new List<EmailTemplateEntity>();

      // The settings helper translates the SqlParameter-based query and parameters into MySQL
      // command text and MySqlParameter objects before the connection opens.
      DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

      MySqlConnection conn=null;
      MySqlCommand cmd=null;
      MySqlDataReader reader=null;
      try
      {
        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
        conn.Open();

        cmd = new MySqlCommand(converted.query, conn);
        cmd.CommandType=CommandType.Text;

        FillMySQLParams(cmd, converted.parameters);

        reader = cmd.ExecuteReader();        
        while (reader.Read())
        {
          EmailTemplateEntity newel = new EmailTemplateEntity();
          newel.FillRow(reader);
          foreach(string extra in extras)
          {
            newel.htExtras[extra] = reader[extra];
          }
          list.Add(newel);
        }
      }
      finally
      {
        // Cleanup runs whether the loop finishes or throws partway through a row.
        if (reader != null)
        {
          reader.Close();
          reader.Dispose();
        }
        if (cmd != null) cmd.Dispose();
        if (conn != null)
        {
          conn.Close();
          conn.Dispose();
        }
      }          
      return list;
    }

    /// <summary>
    /// Like GetListFromQuery, but copies the named extra columns into each entity's htExtras for
    /// GetCustomField.
    /// </summary>
    public static List<EmailTemplateEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
    {
      using (new DataLayerImpersonate())
      {
        switch (DataLayerGenerator_Settings.type)
        {
          // default covers SqlServer and any other type, sending them to the SQL Server path.
          default: return GetListFromQuery_SQL(query, extras, parameters);          
          case DataLayerGenerator_DatabaseType.MySQLDirect: return GetListFromQuery_MySQLDirect(query, extras, parameters);
        }
      }
    }

    /// <summary> 
    /// returns an EmailTemplateEntity with the specified data
    /// </summary>
    /// <param name="query">the query to run, can use parameters</param>
    /// <param name="parameters">the parameters used in the query</param>
    public static EmailTemplateEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
    {

      // Starts empty, so a database type matched by neither case below yields null.
      List<EmailTemplateEntity> list = new List<EmailTemplateEntity>();

      using (new DataLayerImpersonate())
      {
        switch (DataLayerGenerator_Settings.type)
        {
          case DataLayerGenerator_DatabaseType.SqlServer: list = GetListFromQuery_SQL(query, new string[] { }, parameters); break;
          case DataLayerGenerator_DatabaseType.MySQLDirect: list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters); break;
        }
      }

      // Only the first row is returned; any further rows are still loaded into the list before
      // being dropped.
      if (list.Count == 0)
      {
        return null;
      }
      else
      {
        return list[0];
      }

    }


    /// <summary>
    /// Gets a strongly-typed List of EmailTemplateEntity, starting from a query
    /// </summary>
    public static List<EmailTemplateEntity> GetAll()
    {
    	// A null orderby means no order by clause is added.
    	return GetAll(null);
    }
    /// <summary>
    /// Gets a strongly-typed List of EmailTemplateEntity, starting from a query
    /// </summary>
    public static List<EmailTemplateEntity> GetAll(String orderby)
    {
    string orderbyQuery = "";
    // orderby is appended verbatim, e.g. "DisplayName desc" gives "select * from <table> order by
    // DisplayName desc".
    if (!string.IsNullOrEmpty(orderby))
     orderbyQuery=" order by " + orderby;

    return GetListFromQuery("select * from " + TableName + orderbyQuery);
    }

     public static Dictionary<int, EmailTemplateEntity> GetDictionary()
    {
      Dictionary<int, EmailTemplateEntity> dict = new Dictionary<int, EmailTemplateEntity>();
      List<EmailTemplateEntity> results = GetAll();
      foreach (EmailTemplateEntity result in results)
      {
        // Keyed by EmailTemplateID; if two rows share an ID, the later one in the result replaces
        // the earlier.
        dict[result.EmailTemplateID] = result;
      }
      return dict;
    }

    /// <summary>
    /// Gets a paginated strongly-typed List of EmailTemplateEntity
    /// </summary>
    public static List<EmailTemplateEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
    {
      // pageindex is zero-based: page 2 with pagesize 10 skips 20 rows and takes 10.
      return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
    }

    /// <summary>
    /// Gets a strongly-typed List of EmailTemplateEntity in a given range. totalItems is the total items possible, not within the given range
    /// </summary>
    public static List<EmailTemplateEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
    {
      // Set first because it is an out parameter and one return path below leaves it untouched.
      totalItems = 0;
      if (String.IsNullOrEmpty(orderby))
      {
        // Checked before any query is built, so both the ranged path and the fallback receive a
        // sort order.
        throw new ArgumentException("orderby is required");
      }

      List<SqlParameter> parameters = new List<SqlParameter>(parms);

      StringBuilder qbuilder = new StringBuilder();
      // select, from and where are spliced verbatim into the SQL text; only the values in parms
      // are bound as parameters.
      qbuilder.AppendFormat("select {1} from {0} ", from, select);
      if (!String.IsNullOrEmpty(where))
        qbuilder.AppendFormat("where {0} ", where);

      // When DataLayerShortcut returns a ranged query, the database does the paging and a separate
      // count query supplies totalItems; an empty result sends control to the in-memory fallback
      // below.
      string convquery = DataLayerShortcut.ConvertToRangedQuery(qbuilder.ToString(), orderby, skip, take);
      if (!string.IsNullOrEmpty(convquery))
      {
        qbuilder.Length = 0;
        qbuilder.AppendFormat("select count(*) as num from {0} ", from);
        if (!String.IsNullOrEmpty(where))
          qbuilder.AppendFormat("where {0} ", where);
        // The count uses the same from and where text and the same parameters, so totalItems is
        // the full match count, not the page size.
        totalItems = DataLayerShortcut.ExecuteScalar(qbuilder.ToString(), parameters.ToArray());

        return EmailTemplateEntity.GetListFromQuery(convquery, parameters.ToArray());
      }

      // Fallback: fetch every matching row in order and slice the list in memory.
      qbuilder.Length = 0;

      qbuilder.AppendFormat("select {1} from {0} ", from, select);
      if (!String.IsNullOrEmpty(where))
        qbuilder.AppendFormat("where {0} ", where);
      if (!String.IsNullOrEmpty(orderby))
        qbuilder.AppendFormat("order by {0} ", orderby);

      List<EmailTemplateEntity> results = new List<EmailTemplateEntity>(EmailTemplateEntity.GetListFromQuery(qbuilder.ToString(), parameters.ToArray()));

      int from_i = skip;
      // Example: with 25 rows and skip 30, an empty list is returned and totalItems stays 0,
      // because this return comes before it is set.
      if (from_i >= results.Count) return new List<EmailTemplateEntity>();
      // Example: with 25 rows, skip 20 and take 10, count = min(10, 5) = 5, so rows 20 to 24 are
      // returned and totalItems is 25.
      int count = Math.Min(take, results.Count - from_i);

      List<EmailTemplateEntity> entities = new List<EmailTemplateEntity>();
      entities.AddRange(results.GetRange(from_i, count));
      totalItems = results.Count;
      return entities;
    }

 	}
}
