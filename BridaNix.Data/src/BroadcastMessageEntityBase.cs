/*
 * Maps rows of the BroadcastMessages table to an entity object and back, on SQL Server or MySQL
 * depending on DataLayerGenerator_Settings. Property setters raise per-column change flags, and
 * Clear, FillRow, Load and Save reset them. IsNewRow decides whether Save inserts, then stores the
 * generated key and flips to update mode, or updates by BroadcastMessageID. Reads go through Load
 * for one row, or through the GetListFromQuery family, which runs caller-supplied SQL, builds one
 * entity per row with FillRow and can copy extra columns into a case-insensitive side dictionary.
 * The dispatching methods wrap database work in a DataLayerImpersonate scope, and each MySQL path
 * opens and closes its own connection per call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
 /// <summary>
 /// This object represents the properties and methods of a BroadcastMessage.
 /// </summary>
    [Serializable]
 public class BroadcastMessageEntityBase: EntityBase
 {
  
  
    /// <summary>
    /// Builds the table name per engine on every read. On SQL Server it is schema-qualified and
    /// bracketed, so a prefix of "abc_" gives "[dbo].[abc_BroadcastMessages]". On MySQL it is the
    /// bare "abc_BroadcastMessages", because brackets are not MySQL syntax.
    /// </summary>
    public static string TableName
    {
      get{
 		if (DataLayerGenerator_Settings.IsSqlServer) return "[dbo].[" + Constants.DBPrefix +"BroadcastMessages]";
			  else return Constants.DBPrefix +"BroadcastMessages";
      }
	}



        /// <summary>
        /// True until the row exists in the database. Save inserts while it is true and updates
        /// once it is false. An insert or FillRow sets it to false, and Clear sets it back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        public const int DBNOKEY = 0;

  /// <summary>
  /// Holds extra columns that list queries copy per row when given an extras array, plus values
  /// added through AddCustomField. The ignore-case comparer lets "Total" and "total" reach the same
  /// entry.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);








        /// <summary>
        /// Identity key of the row. Inserts never send it; the insert paths write back the value
        /// the database generates. It stays 0 on a new, unsaved entity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _BroadcastMessageID;

        /// <summary>
        /// Each changeFlag_ field is raised by its property setter when a different value is
        /// assigned. It is lowered only by ClearChangedFlags, so assigning the old value back
        /// leaves it raised.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_BroadcastMessageID;







        /// <summary>
        /// Null here stands for a database NULL; the save paths send it as DBNull.Value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _BrandID = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_BrandID;







        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _WhosOnFilterID = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_WhosOnFilterID;







        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsForAgents;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsForAgents;







        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsForUsers;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsForUsers;







        /// <summary>
        /// Starts as an empty string rather than null, matching what Clear and the MySQL FillRow
        /// branch store when the column is NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Message = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_Message;







        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Name = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_Name;




  /// <summary>
  /// The flag is raised before the assignment and only on a real change. Setting 5 over 5 leaves
  /// the flag as it was.
  /// </summary>
  public int BroadcastMessageID
  {
   [DebuggerStepThrough]
   get { return _BroadcastMessageID; }
   [DebuggerStepThrough]
   set
   {
    if(value != _BroadcastMessageID)
    {
     changeFlag_BroadcastMessageID = true;
    }
    _BroadcastMessageID = value;
   }
  }


  /// <summary>
  /// The comparison is lifted to Nullable, so null versus 3 counts as a change and null versus null
  /// does not.
  /// </summary>
  public int? BrandID
  {
   [DebuggerStepThrough]
   get { return _BrandID; }
   [DebuggerStepThrough]
   set
   {
    if(value != _BrandID)
    {
     changeFlag_BrandID = true;
    }
    _BrandID = value;
   }
  }


  public int? WhosOnFilterID
  {
   [DebuggerStepThrough]
   get { return _WhosOnFilterID; }
   [DebuggerStepThrough]
   set
   {
    if(value != _WhosOnFilterID)
    {
     changeFlag_WhosOnFilterID = true;
    }
    _WhosOnFilterID = value;
   }
  }



  public bool IsForAgents
  {
   [DebuggerStepThrough]
   get { return _IsForAgents; }
   [DebuggerStepThrough]
   set
   {
    if(value != _IsForAgents)
    {
     changeFlag_IsForAgents = true;
    }
    _IsForAgents = value;
   }
  }

  public bool IsForUsers
  {
   [DebuggerStepThrough]
   get { return _IsForUsers; }
   [DebuggerStepThrough]
   set
   {
    if(value != _IsForUsers)
    {
     changeFlag_IsForUsers = true;
    }
    _IsForUsers = value;
   }
  }

  public string Message
  {
   [DebuggerStepThrough]
   get { return _Message; }
   [DebuggerStepThrough]
   set
   {
    // The extra !changeFlag_Message test only skips the string comparison once the flag is already
    // raised. The outcome matches the other setters.
    if(!changeFlag_Message && value != _Message)
    {
     changeFlag_Message = true;
    }
    _Message = value;
   }
  }

  public string Name
  {
   [DebuggerStepThrough]
   get { return _Name; }
   [DebuggerStepThrough]
   set
   {
    if(!changeFlag_Name && value != _Name)
    {
     changeFlag_Name = true;
    }
    _Name = value;
   }
  }


	/// <summary>
	/// Produces the column list in table order for use in a select. Given "b", it returns
	/// "b.[BroadcastMessageID],b.[BrandID],…,b.[Name]". Null or empty gives the bare bracketed
	/// names.
	/// </summary>
	public static string GetColumnNames(string tableNameToUse) {
		return string.Format("{0}[BroadcastMessageID],{0}[BrandID],{0}[WhosOnFilterID],{0}[IsForAgents],{0}[IsForUsers],{0}[Message],{0}[Name]" , string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "." );
	}

	/// <summary>
	/// TryGetValue leaves val at null when the key is absent, so an unknown field reads as null
	/// rather than throwing.
	/// </summary>
	public object GetCustomField(string fieldName)
	{
	  object val;
	  htExtras.TryGetValue(fieldName, out val);
	  return val;
	}
	/// <summary>
	/// The indexer overwrites an existing entry of the same name (ignoring case) instead of
	/// throwing on duplicates.
	/// </summary>
	public void AddCustomField(string fieldName, object fieldValue)
	{
	  htExtras[fieldName] = fieldValue;
	}
        /// <summary>
        /// Resets every column through its setter, which raises flags. ClearChangedFlags must
        /// therefore run after the setters, and IsNewRow is set last so a later Save inserts.
        /// htExtras is left untouched.
        /// </summary>
        public void Clear() {
            this.BroadcastMessageID = 0;
            this.BrandID = null;
            this.WhosOnFilterID = null;
            this.IsForAgents = false;
            this.IsForUsers = false;
            this.Message = string.Empty;
            this.Name = string.Empty;
            ClearChangedFlags();
            IsNewRow = true;
        }

        public void ClearChangedFlags() {
            this.changeFlag_BroadcastMessageID = false;
            this.changeFlag_BrandID = false;
            this.changeFlag_WhosOnFilterID = false;
            this.changeFlag_IsForAgents = false;
            this.changeFlag_IsForUsers = false;
            this.changeFlag_Message = false;
            this.changeFlag_Name = false;
        }

        /// <summary>
        /// Tolerates a null array by adding nothing. Each parameter is attached in the order given.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps) {
            if (ps == null) return;

            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Removes the row by key through DataLayerShortcut, using a SQL Server parameter object,
        /// without any impersonation scope of its own.
        /// </summary>
        protected static void Delete(int BroadcastMessageID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where BroadcastMessageID=@broadcastmessageid", new System.Data.SqlClient.SqlParameter("@broadcastmessageid", BroadcastMessageID_In));
        }

        /// <summary>
        /// Chooses the engine from the configured type. For any other type, nothing is written, but
        /// the flags below are still cleared.
        /// </summary>
        public virtual void Save() {
            using (new DataLayerImpersonate()) {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }
                // Flags are cleared only after the write returns. If the write throws, they stay
                // raised.
                this.ClearChangedFlags();
            }
        }

        protected void Save_SQL() {
            // Inserts when IsNewRow is true, otherwise updates. If the insert throws, IsNewRow
            // stays true, so a repeat Save tries another insert.
            if (IsNewRow)
            {

                string spName = DataLayerGenerator_Settings.DBSTRING;
                CommandType cmdType = CommandType.Text;
                // Both statements run as one batch so Scope_Identity returns the key made by this
                // insert in this scope. That key is read back as a one-row result.
                string sqlStatement = "insert into " + TableName + " ([BrandID], [WhosOnFilterID], [IsForAgents], [IsForUsers], [Message], [Name]) values (@BrandID, @WhosOnFilterID, @IsForAgents, @IsForUsers, @Message, @Name);  select Scope_Identity() as BroadcastMessageID;";
                // Null nullable columns become DBNull.Value because ADO.NET treats a parameter
                // whose Value is null as not supplied.
                SqlParameter[] parameters = new SqlParameter[] {
                    (BrandID == null ? new SqlParameter("@BrandID", System.DBNull.Value) : new SqlParameter("@BrandID", BrandID)), 
                    (WhosOnFilterID == null ? new SqlParameter("@WhosOnFilterID", System.DBNull.Value) : new SqlParameter("@WhosOnFilterID", WhosOnFilterID)), 
                    new SqlParameter("@IsForAgents", IsForAgents), 
                    new SqlParameter("@IsForUsers", IsForUsers), 
                    new SqlParameter("@Message", Message),
	                new SqlParameter("@Name", Name),
                    };

                SqlDataReader reader = SqlHelper.ExecuteReader(spName, cmdType, sqlStatement, parameters);

                try {
                    reader.Read();
                    // Scope_Identity returns a numeric value, not an int, so it goes through its
                    // string form and int.Parse. Assigning through the property raises
                    // changeFlag_BroadcastMessageID until Save clears it.
                    this.BroadcastMessageID = int.Parse(reader["BroadcastMessageID"].ToString());
                } finally {
                    if (reader != null) reader.Dispose();
                }

                // From here on, Save issues updates against the key just stored.
                this.IsNewRow = false;
            } else {
                string spName = DataLayerGenerator_Settings.DBSTRING;
                CommandType cmdType = CommandType.Text;
                // Writes every column regardless of the change flags, keyed by BroadcastMessageID.
                string sqlStatement = "update " + TableName + " set [BrandID]=@BrandID, [WhosOnFilterID]=@WhosOnFilterID, [IsForAgents]=@IsForAgents, [IsForUsers]=@IsForUsers, [Message]=@Message, [Name]=@Name where [BroadcastMessageID] = @BroadcastMessageID";
                SqlParameter[] parameters = new SqlParameter[] { 
                    (BrandID == null ? new SqlParameter("@BrandID", System.DBNull.Value) : new SqlParameter("@BrandID", BrandID)), 
                    (WhosOnFilterID == null ? new SqlParameter("@WhosOnFilterID", System.DBNull.Value) : new SqlParameter("@WhosOnFilterID", WhosOnFilterID)), 
                    new SqlParameter("@IsForAgents", IsForAgents), 
                    new SqlParameter("@IsForUsers", IsForUsers), 
                    new SqlParameter("@Message", Message),
	                new SqlParameter("@Name", Name),
                    new SqlParameter("@BroadcastMessageID", BroadcastMessageID),
	                };

                SqlHelper.ExecuteNonQuery(spName, cmdType, sqlStatement, parameters);

            }
        }
        
        /// <summary>
        /// Opens a fresh connection per call; the finally block disposes the command and closes the
        /// connection whether or not the statements succeed.
        /// </summary>
        protected void Save_MySQLDirect() {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;

            try {
                if (IsNewRow)
                {
                    // The insert and the read of its generated id happen while holding the shared
                    // ensureNoOtherSaves lock, so no other locked save in this process runs
                    // between them.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
    
                        cmd = new MySqlCommand("insert into " + TableName + " (BrandID, WhosOnFilterID, IsForAgents, IsForUsers, Message, Name) values (@BrandID, @WhosOnFilterID, @IsForAgents, @IsForUsers, @Message, @Name)", conn);
                        cmd.CommandType=CommandType.Text;

                        if (BrandID == null)
                            cmd.Parameters.Add("@BrandID", System.DBNull.Value);
                        else
                            cmd.Parameters.Add("@BrandID", BrandID);

                        if (WhosOnFilterID == null)
                            cmd.Parameters.Add("@WhosOnFilterID", System.DBNull.Value);
                        else
                            cmd.Parameters.Add("@WhosOnFilterID", WhosOnFilterID);

                        // Booleans are sent as 1 and 0 instead of bool values.
                        cmd.Parameters.Add("@IsForAgents", IsForAgents ? 1 : 0);

                        cmd.Parameters.Add("@IsForUsers", IsForUsers ? 1 : 0);

                        cmd.Parameters.Add("@Message", Message);

                        cmd.Parameters.Add("@Name", Name);

                        cmd.ExecuteNonQuery();
                        // InsertId comes from the command that just ran the insert and is narrowed
                        // to int with Convert.ToInt32.
                        this.BroadcastMessageID = Convert.ToInt32(cmd.InsertId);
                    }
                    // Set outside the lock but only after the id was stored. An exception before
                    // this point leaves the entity marked new.
                    this.IsNewRow = false;
                } else {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();

                    cmd = new MySqlCommand("update " + TableName + " set BrandID=@BrandID, WhosOnFilterID=@WhosOnFilterID, IsForAgents=@IsForAgents, IsForUsers=@IsForUsers, Message=@Message, Name=@Name where BroadcastMessageID = @BroadcastMessageID", conn);
                    cmd.CommandType=CommandType.Text;
                    // Parameters are bound by name, so adding the key first does not have to match
                    // the order in which they appear in the statement.
                    cmd.Parameters.Add("@BroadcastMessageID", BroadcastMessageID);

                    if (BrandID == null)
                        cmd.Parameters.Add("@BrandID", System.DBNull.Value);
                    else
                        cmd.Parameters.Add("@BrandID", BrandID);

                    if (WhosOnFilterID == null)
                        cmd.Parameters.Add("@WhosOnFilterID", System.DBNull.Value);
                    else
                        cmd.Parameters.Add("@WhosOnFilterID", WhosOnFilterID);

                    cmd.Parameters.Add("@IsForAgents", IsForAgents ? 1 : 0);

                    cmd.Parameters.Add("@IsForUsers", IsForUsers ? 1 : 0);

                    cmd.Parameters.Add("@Message", Message);

                    cmd.Parameters.Add("@Name", Name);

                    cmd.ExecuteNonQuery();

                };
            } finally {
                if (cmd != null) { cmd.Dispose(); }
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }
        }

        /// <summary>
        /// Returns false when no row matches or the configured type is neither engine. In those
        /// cases the entity keeps its previous values, but the flags are still cleared afterwards.
        /// </summary>
        private bool Load(int BroadcastMessageID_In) {
            bool returnVal = false;
            using (new DataLayerImpersonate()) {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    returnVal = Load_SQL(BroadcastMessageID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    returnVal = Load_MySQLDirect(BroadcastMessageID_In);
                }
            }
            this.ClearChangedFlags();
            return returnVal;
        }

        private bool Load_SQL(int BroadcastMessageID_In) {
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [BroadcastMessageID] = @BroadcastMessageID", new SqlParameter("@BroadcastMessageID", BroadcastMessageID_In));

            try {
                // A miss returns before Clear, so the current values survive. The finally block
                // still disposes the reader.
                if (!reader.Read()) return false;

		  // Clear runs only when a row exists; FillRow then overwrites every column and marks the
		  // entity as stored.
		  this.Clear();
		  FillRow(reader);
            } finally {
                if (reader != null) reader.Dispose();
            }

            return true;
        }
        private bool Load_MySQLDirect(int BroadcastMessageID_In) {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand("select * from " + TableName + " where BroadcastMessageID = @BroadcastMessageID", conn);
                cmd.CommandType=CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@BroadcastMessageID", BroadcastMessageID_In));

                reader = cmd.ExecuteReader();

                // A null reader or an empty result both count as not found.
                if (reader == null || !reader.Read()) return false;

                this.Clear();
                FillRow(reader);
            } finally {
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) { cmd.Dispose(); }
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }

            return true;
        }

        /// <summary>
        /// Returns null rather than an empty entity when no row has this key.
        /// </summary>
        public static BroadcastMessageEntity Get(int BroadcastMessageID_In) {
            BroadcastMessageEntity tmp = new BroadcastMessageEntity();
            if (!tmp.Load(BroadcastMessageID_In))
                tmp = null;
            return tmp;
        }

        public static BroadcastMessageEntity GetByBroadcastMessageID(int BroadcastMessageID_In)
        {
          return GetItemFromQuery("select * from " + TableName + " where BroadcastMessageID = @id", new System.Data.SqlClient.SqlParameter("@id", BroadcastMessageID_In));
        }

        /// <summary>
        /// Copies one row from an open reader into the properties by column name. The reader must
        /// already be positioned on a row and expose all seven columns.
        /// </summary>
        public void FillRow(IDataReader reader) {
            Object temp;

            // The MySQL branch converts each value and maps NULL to a default: 0, null, false or
            // an empty string. The SQL Server branch casts directly.
            if (DataLayerGenerator_Settings.IsMySQLDirect) {



                temp = reader["BroadcastMessageID"];
                if (temp == DBNull.Value)
                    BroadcastMessageID = 0;
                else
                    BroadcastMessageID = Convert.ToInt32(temp);





                // Convert.ToInt32 accepts any numeric provider type, not only a boxed int.
                temp = reader["BrandID"];
                if (temp == DBNull.Value)
                    BrandID = null;
                else
                    BrandID = Convert.ToInt32(temp);




                temp = reader["WhosOnFilterID"];
                if (temp == DBNull.Value)
                    WhosOnFilterID = null;
                else
                    WhosOnFilterID = Convert.ToInt32(temp);




                temp = reader["IsForAgents"];
                if (temp == DBNull.Value)
                    IsForAgents = false;
                else
                    IsForAgents = Convert.ToBoolean(temp);



                temp = reader["IsForUsers"];
                if (temp == DBNull.Value)
                    IsForUsers = false;
                else
                    IsForUsers = Convert.ToBoolean(temp);



                temp = reader["Message"];
                if (temp == DBNull.Value)
                    Message = string.Empty;
                else
                    Message = temp.ToString();




                temp = reader["Name"];
                if (temp == DBNull.Value)
                    Name = string.Empty;
                else
                    Name = temp.ToString();



        } else {



                // Direct casts need the provider to return exactly a boxed int or string. A NULL
                // in this column, or in IsForAgents, IsForUsers, Message or Name below, throws
                // InvalidCastException in this branch.
                BroadcastMessageID = (int) reader["BroadcastMessageID"];






                // Only the two nullable key columns check for DBNull on SQL Server; the cast to
                // int? also needs a boxed int.
                temp = reader["BrandID"];
                if (temp == DBNull.Value)
                    BrandID = null;
                else
                    BrandID = (int?) temp;




                temp = reader["WhosOnFilterID"];
                if (temp == DBNull.Value)
                    WhosOnFilterID = null;
                else
                    WhosOnFilterID = (int?) temp;




                IsForAgents = Convert.ToBoolean(reader["IsForAgents"]);



                IsForUsers = Convert.ToBoolean(reader["IsForUsers"]);



                Message = (string) reader["Message"];




                Name = (string) reader["Name"];



            }

            // The setters above raised flags, so they are cleared here, and the entity is now
            // treated as stored so Save will update.
            IsNewRow = false;
            this.ClearChangedFlags();
        }

        /// <summary>
        /// Runs the query with no extra columns. Any type other than MySQLDirect goes to SQL
        /// Server, including unrecognised types.
        /// </summary>
        public static List<BroadcastMessageEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters) {
            List<BroadcastMessageEntity> returnList;

            using (new DataLayerImpersonate()) {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    returnList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    returnList = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
            return returnList;
        }

        /// <summary>
        /// Reads rows until the reader is exhausted, building one new entity per row. An empty
        /// result gives an empty list, never null.
        /// </summary>
        public static List<BroadcastMessageEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters) {
            List<BroadcastMessageEntity> returnList = new List<BroadcastMessageEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
                while (reader.Read()) {
                    BroadcastMessageEntity item = new BroadcastMessageEntity();
                    item.FillRow(reader);
                    // Each named extra is read by column name from the current row. A name that is
                    // not in the result makes the reader indexer throw.
                    foreach (string field in extras)
                        item.htExtras[field] = reader[field];

                    returnList.Add(item);
                }
            }
            return returnList;
        }

        public static List<BroadcastMessageEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters) {
            List<BroadcastMessageEntity> returnList = new List<BroadcastMessageEntity>();

            // The query text and SqlParameter array are handed to DataLayerGenerator_Settings, and
            // the converted query and MySqlParameters it returns are what actually run.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand(convertedData.query, conn);
                cmd.CommandType=CommandType.Text;
                BroadcastMessageEntity.FillMySQLParams(cmd, convertedData.parameters);

                reader = cmd.ExecuteReader();

                while (reader.Read()) {
                    BroadcastMessageEntity item = new BroadcastMessageEntity();
                    item.FillRow(reader);
                    foreach (string field in extras)
                        item.htExtras[field] = reader[field];

                    returnList.Add(item);
                }
            } finally {
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) { cmd.Dispose(); }
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }
            return returnList;
        }

        /// <summary>
        /// Same dispatch as GetListFromQuery, but passes the caller's extras through. The default
        /// case covers SqlServer and any unrecognised type.
        /// </summary>
        public static List<BroadcastMessageEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters) {
            List<BroadcastMessageEntity> returnList;
            using (new DataLayerImpersonate()) {
                switch (DataLayerGenerator_Settings.type) {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.SqlServer:
                    default:
                        returnList = GetListFromQuery_SQL(query, extras, parameters);
                        break;

                }
            }
            return returnList;
        }
        
        /// <summary>
        /// Unlike GetListFromQuery, an unrecognised type matches no case. The list stays empty and
        /// the method returns null.
        /// </summary>
        public static BroadcastMessageEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters) {
            List<BroadcastMessageEntity> returnList = new List<BroadcastMessageEntity>();

            using (new DataLayerImpersonate()) {
                switch (DataLayerGenerator_Settings.type) {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnList = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }

            // The whole result is materialised and only the first row is returned. A query
            // matching no rows gives null.
            return returnList.Count == 0 ? null : returnList[0];
        }

        public static List<BroadcastMessageEntity> GetAll()
        {
          return GetAll(null);
        }

        /// <summary>
        /// orderby is appended as raw SQL text, for example "Name desc". Null or empty leaves the
        /// rows in database order.
        /// </summary>
        public static List<BroadcastMessageEntity> GetAll(string orderby)
        {
          string orderbySql = "";
          if(!string.IsNullOrEmpty(orderby)) { orderbySql = " order by " + orderby; }
          return GetListFromQuery("select * from " + TableName + orderbySql);
        }

        /// <summary>
        /// Keys each entity by BroadcastMessageID. If two rows share an id, the later one
        /// overwrites the earlier.
        /// </summary>
        public static Dictionary<int, BroadcastMessageEntity> GetDictionary() {
            Dictionary<int, BroadcastMessageEntity> returnValue = new Dictionary<int, BroadcastMessageEntity>();
            var objs = GetAll();
            foreach (BroadcastMessageEntity o in objs)
                returnValue[o.BroadcastMessageID] = o;

            return returnValue;
        }

        /// <summary>
        /// pageindex is zero-based: page 2 with pagesize 10 becomes skip 20, take 10.
        /// </summary>
        public static List<BroadcastMessageEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms) {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Needs orderby because ranged queries must have a stable order. The select, from and
        /// where arguments are inserted as raw text, with parms bound to any placeholders in them.
        /// </summary>
        public static List<BroadcastMessageEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms) {
          totalItems = 0;
          if (string.IsNullOrEmpty(orderby))
            throw new ArgumentException("orderby is required");

          // Copies the parameters into a list, so an explicit null for parms throws
          // ArgumentNullException here.
          List<SqlParameter> sqlparms = new List<SqlParameter>(parms);

          StringBuilder sb = new StringBuilder();
          sb.AppendFormat("select {1} from {0} ", from, select);
          if(!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }

          string orignalquery = sb.ToString();

          // DataLayerShortcut turns the plain query into a ranged one. An empty result means it
          // could not, and the in-memory fallback below is used.
          string query = DataLayerShortcut.ConvertToRangedQuery(orignalquery, orderby, skip, take);

          if (!string.IsNullOrEmpty(query))
          {
            sb.Length = 0;
            sb.AppendFormat("select count(*) as num from {0} ", from);
            if (!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }

            // Counts matching rows with the same from and where and the same parameters, so
            // totalItems reflects the whole result and not just the page.
            totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), sqlparms.ToArray());

            return GetListFromQuery(query, sqlparms.ToArray());
          }
          else
          {
            // Fallback: loads every matching row in order, then slices the list in memory.
            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }
            if (!string.IsNullOrEmpty(orderby)) { sb.AppendFormat("order by {0} ", orderby); }


            List<BroadcastMessageEntity> objs = new List<BroadcastMessageEntity>(GetListFromQuery(sb.ToString(), sqlparms.ToArray()));
            // When skip is at or past the end, the method returns early with an empty list, and
            // totalItems keeps the 0 set at the top.
            if (skip >= objs.Count)
              return new List<BroadcastMessageEntity>();
            // With 25 rows, skip 20 and take 10, takeActual is Math.Min(10, 5) = 5. Rows 20 to 24
            // are returned and totalItems becomes 25.
            int takeActual = Math.Min(take, objs.Count - skip);
            List<BroadcastMessageEntity> objActual = new List<BroadcastMessageEntity>();
            objActual.AddRange(objs.GetRange(skip, takeActual));
            totalItems = objs.Count;
            return objActual;
          }
        }




        /// <summary>
        /// Returns every row whose BrandID equals the argument, as a list through GetListFromQuery.
        /// </summary>
        public static List<BroadcastMessageEntity> GetByBrandID(int? BrandID_In)
        {
          return BroadcastMessageEntity.GetListFromQuery(@"select * from " + TableName + " where BrandID = @id", new System.Data.SqlClient.SqlParameter("@id", BrandID_In));
        }

        /// <summary>
        /// orderBy is appended after the where clause as raw text, so it must be a valid order-by
        /// expression for the active engine.
        /// </summary>
        public static List<BroadcastMessageEntity> GetByBrandID(int? BrandID_In, string orderBy)
        {
          return BroadcastMessageEntity.GetListFromQuery(@"select * from " + TableName + " where BrandID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", BrandID_In));
        }


        /// <summary>
        /// Returns every row whose WhosOnFilterID equals the argument, as a list through
        /// GetListFromQuery.
        /// </summary>
        public static List<BroadcastMessageEntity> GetByWhosOnFilterID(int? WhosOnFilterID_In)
        {
          return BroadcastMessageEntity.GetListFromQuery(@"select * from " + TableName + " where WhosOnFilterID = @id", new System.Data.SqlClient.SqlParameter("@id", WhosOnFilterID_In));
        }

        /// <summary>
        /// Same as the overload above, with orderBy appended as raw text after the where clause.
        /// </summary>
        public static List<BroadcastMessageEntity> GetByWhosOnFilterID(int? WhosOnFilterID_In, string orderBy)
        {
          return BroadcastMessageEntity.GetListFromQuery(@"select * from " + TableName + " where WhosOnFilterID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", WhosOnFilterID_In));
        }

  }

}
