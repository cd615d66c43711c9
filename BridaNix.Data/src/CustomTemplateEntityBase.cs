/*
 * Maps one row of the CustomTemplates table (an integer key and a display name) to an entity, and
 * reads and writes it on SQL Server or MySQL depending on DataLayerGenerator_Settings. Save
 * inserts or updates according to IsNewRow, and loading marks the instance as an existing row.
 * Every load and list query passes each row through FillRow. The static getters take SQL
 * Server-style queries and SqlParameter arrays, which the MySQL path converts before running.
 * Paging first tries a database-side ranged query and otherwise slices a full result in memory.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{ 
	[Serializable()]
	public class CustomTemplateEntityBase : EntityBase
	{
        public const int DBNOKEY = 0;
        /// <summary>
        /// Every statement below concatenates this name into its SQL text. On SQL Server it is
        /// schema-qualified and bracket-quoted; on other backends it is the bare prefixed name.
        /// </summary>
        public static string TableName
        {
            get { 
                if(DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].["+Constants.DBPrefix+"CustomTemplates]";
                else
                    return Constants.DBPrefix+"CustomTemplates";
            }
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CustomTemplateID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;

		#region Public Properties

		public int CustomTemplateID
		{
			[DebuggerStepThrough()]
			get { return _CustomTemplateID; }

			[DebuggerStepThrough()]

			set
			{
				// Raises the change flag only when the value actually differs. Only
				// ClearChangedFlags lowers it again.
				if (value != _CustomTemplateID) { changeFlag_CustomTemplateID = true; }
				_CustomTemplateID = value;
			}
		}

		public string DisplayName
		{
			[DebuggerStepThrough()]
			get { return _DisplayName; }

			[DebuggerStepThrough()]

			set
			{
				// Same rule as CustomTemplateID: an assignment of an equal string leaves the flag
				// as it was.
				if (!changeFlag_DisplayName && value != _DisplayName) { changeFlag_DisplayName = true; }
				_DisplayName = value;
			}
		}

		#endregion

		#region Misc Functions

	    /// <summary>
	    /// Builds a SQL Server-quoted column list. For example, "t" gives
	    /// "t.[CustomTemplateID],t.[DisplayName]", and null or empty gives the columns with no
	    /// prefix.
	    /// </summary>
	    public static string GetColumnNames(string tableNameToUse)
	    {
		    return (string.Format("{0}[CustomTemplateID],{0}[DisplayName]",string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
	    }

        #region Custom Fields

        /// <summary>
        /// Keys are compared case-insensitively, so "Foo" and "foo" share one entry. The list
        /// queries fill it from the extra column names they are given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object GetCustomField(string fieldName)
        {
            object value;
            // A missing name leaves value at its default, so the method returns null rather than
            // throwing.
            htExtras.TryGetValue(fieldName, out value);
            return value;
        }

        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer assignment overwrites any existing entry with the same name.
            htExtras[fieldName] = fieldValue;
        }

        #endregion

        /// <summary>
        /// The property setters raise change flags here, so ClearChangedFlags has to run after
        /// them. Setting IsNewRow makes the next Save insert instead of update.
        /// </summary>
        public void Clear()
	    {
            CustomTemplateID = 0; 
            DisplayName = string.Empty; 
            ClearChangedFlags();
            IsNewRow = true;
	    }	    

	    public void ClearChangedFlags()
	    {
            changeFlag_CustomTemplateID = false; 
            changeFlag_DisplayName = false; 
	    }	    

	    #region Private Helper Functions

	    protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
	    {
		    // A null parameter array adds nothing to the command.
		    if(ps == null)
			    return;
		    foreach(MySqlParameter p in ps)
			    cmd.Parameters.Add(p);
	    }

		#endregion
	    #region Delete function

	    /// <summary>
	    /// Removes the row by key through DataLayerShortcut without touching any loaded instance.
	    /// An ID with no matching row deletes nothing.
	    /// </summary>
	    protected static void Delete(
    int CustomTemplateID_In)
	    {
		    SqlParameter[] parms = {
				    new SqlParameter("@customtemplateid",(object)CustomTemplateID_In)
			    };

		    DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomTemplateID=@customtemplateid",parms);
	    }

	    #endregion
	    #region Save Function
        /// <summary>
        /// Each flag is set by its property setter and cleared by Clear, FillRow, Load and Save.
        /// Both save paths write DisplayName whatever these flags hold.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomTemplateID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName;

        /// <summary>
        /// Stays true until an insert succeeds or FillRow copies in a database row. Save uses it to
        /// choose between insert and update.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Runs inside a DataLayerImpersonate scope and dispatches on the configured backend. For
        /// any other backend nothing is written, but the flags are still cleared. If the write
        /// throws, ClearChangedFlags is skipped and the flags keep their values.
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

        protected void Save_SQL()
	    {
		    if(IsNewRow)
		    {
			    SqlParameter[] parms = {
					    new SqlParameter("@DisplayName",(object)DisplayName),
			    };

			    // The insert and Scope_Identity run in one batch, so the key returned is the one
			    // generated by this insert.
			    SqlDataReader reader =
				    SqlHelper.ExecuteReader(
					    DataLayerGenerator_Settings.DBSTRING,
					    CommandType.Text,
					    "insert into " + TableName + " ([DisplayName]) values (@DisplayName);  select Scope_Identity() as CustomTemplateID;",parms);
                using(reader)
                {
                    // Scope_Identity returns a numeric, not an int, so the value is parsed through
                    // its string form. For example, 42 becomes "42" and then 42. Assigning the key
                    // raises its change flag, which Save clears afterwards.
                    reader.Read();
                    CustomTemplateID = Int32.Parse(reader["CustomTemplateID"].ToString());
                };

                // From here on, Save on this instance issues updates.
                IsNewRow = false;
	    	    return;
		    }
		    else
		    {
			    // The update is keyed on CustomTemplateID. If no row has that key, nothing changes
			    // and no error is raised.
			    SqlParameter[] parms = {
					    new SqlParameter("@DisplayName",(object)DisplayName),
					    new SqlParameter("@CustomTemplateID",(object)CustomTemplateID)
			    };

			    SqlHelper.ExecuteNonQuery(
				    DataLayerGenerator_Settings.DBSTRING,
				    CommandType.Text,
				    "update " + TableName + " set [DisplayName]=@DisplayName where [CustomTemplateID] = @CustomTemplateID",parms);
			    return;
		    }
	    }
        
	    protected void Save_MySQLDirect()
	    {
		    MySqlConnection conn = null;
		    MySqlCommand cmd = null;

		    try
		    {
			    if(IsNewRow)
			    {
				    // Serializes inserts in this process on a shared lock, so the open, the insert
				    // and the read of InsertId happen together. InsertId is read from this same
				    // command straight after the insert.
				    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
				    {
					    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					    conn.Open();
					    cmd =
						    new MySqlCommand(
							    "insert into " + TableName + " (DisplayName) values (@DisplayName)",
							    conn);
					    cmd.CommandType = CommandType.Text;
					    cmd.Parameters.Add("@DisplayName",(object)DisplayName);
					    cmd.ExecuteNonQuery();
					    CustomTemplateID = Convert.ToInt32(cmd.InsertId);
				    }

				    IsNewRow = false;
				    return;
			    }
			    else
			    {
				    // Updates need no new key, so they run outside the lock.
				    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				    conn.Open();
				    cmd =
					    new MySqlCommand(
						    "update " + TableName + " set DisplayName=@DisplayName where CustomTemplateID = @CustomTemplateID",
						    conn);
				    cmd.CommandType = CommandType.Text;
				    cmd.Parameters.Add("@CustomTemplateID",(object)CustomTemplateID);
				    cmd.Parameters.Add("@DisplayName",(object)DisplayName);
				    cmd.ExecuteNonQuery();
				    return;
			    }
		    }
		    finally
		    {
			    // Runs after both the early returns and any exception, so the command and
			    // connection are always released.
			    if(cmd != null)
				    cmd.Dispose();
			    if(conn != null)
			    {
				    conn.Close();
				    conn.Dispose();
			    }
		    }
	    }

        #endregion

        #region Load Functions

        /// <summary>
        /// Picks the backend the same way Save does. It returns false when no row matches or the
        /// backend is neither type. The change flags are cleared in every case.
        /// </summary>
        private bool Load(int CustomTemplateID_In)
	    {
            bool loadResult = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    loadResult = Load_SQL(CustomTemplateID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    loadResult = Load_MySQLDirect(CustomTemplateID_In);
            }
	        ClearChangedFlags();
            return loadResult;
	    }

        private bool Load_SQL(int CustomTemplateID_In)
	    {
		    SqlParameter[] parms = {
				    new SqlParameter("@CustomTemplateID",(object)CustomTemplateID_In)
		    };

		    SqlDataReader reader =
			    SqlHelper.ExecuteReader(
				    DataLayerGenerator_Settings.DBSTRING,
				    CommandType.Text,
				    "select * from " + TableName + " where [CustomTemplateID] = @CustomTemplateID",parms);

	        using (reader)
	        {
	            // When no row matches, it returns before Clear, so the instance keeps its previous
	            // values.
	            if(!reader.Read())
	                return false;

	            // Resetting first means FillRow starts from default values.
	            Clear();
	            FillRow(reader);
	        }

	        return true;
        }

        private bool Load_MySQLDirect(int CustomTemplateID_In)
	    {
		    MySqlConnection conn = null;
		    MySqlCommand cmd = null;
		    MySqlDataReader reader = null;

		    try
		    {
			    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			    conn.Open();
			    cmd =
				    new MySqlCommand(
					    "select * from " + TableName + " where CustomTemplateID = @CustomTemplateID",
					    conn);
			    cmd.CommandType = CommandType.Text;
			    FillMySQLParams(cmd, new MySqlParameter("@CustomTemplateID",CustomTemplateID_In));
			    reader = cmd.ExecuteReader();
			    // The finally block below still closes the reader, command and connection on this
			    // early return.
			    if(reader == null || !reader.Read())
				    return false;

			    Clear();
			    FillRow(reader);
		    }
		    finally
		    {
			    if(reader != null)
			    {
				    reader.Close();
				    reader.Dispose();
			    }
			    if(cmd != null)
				    cmd.Dispose();
			    if(conn != null)
			    {
				    conn.Close();
				    conn.Dispose();
			    }
		    }
	        // Reached only after FillRow has filled the instance.
	        return true;
	    }

        #endregion	    
	    #region Static constructors

	    /// <summary>
	    /// Returns null instead of an empty entity when the key has no row.
	    /// </summary>
	    public static CustomTemplateEntity Get(int CustomTemplateID_In)
	    {
		    CustomTemplateEntity ret = new CustomTemplateEntity();

		    if(!ret.Load(CustomTemplateID_In))
			    ret = null;
		    return ret;
	    }

	    public static CustomTemplateEntity GetByCustomTemplateID(
			    int CustomTemplateID_In)
	    {
		    SqlParameter[] parms = {
				    new SqlParameter("@id",(object)CustomTemplateID_In)
		    };

		    return GetItemFromQuery("select * from " + TableName + " where CustomTemplateID = @id",parms);
	    }


	    #endregion

        #region List constructors (for property-like constructors)

	    /// <summary>
	    /// On MySQL, DBNull columns become 0 or an empty string. On SQL Server the columns are cast
	    /// directly, so a NULL in either column throws InvalidCastException. Either way the
	    /// instance ends up marked as an existing row with its flags cleared.
	    /// </summary>
	    public void FillRow(IDataReader reader)
	    {
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val = reader["CustomTemplateID"];
                if (val == DBNull.Value)
                    CustomTemplateID = 0;
                else
                    CustomTemplateID = Convert.ToInt32(val);
                val = reader["DisplayName"];
                if (val == DBNull.Value)
                    DisplayName = string.Empty;
                else
                    DisplayName = val.ToString();
            }
            else
            {
                CustomTemplateID = (int)reader["CustomTemplateID"];
                DisplayName = (string)reader["DisplayName"];
            }

		    // This runs after the setters above, so the flags they raised do not survive.
		    IsNewRow = false;
            ClearChangedFlags();
	    }

	    #region query funcs (for non-property getters)


        /// <summary>
        /// Same as GetListFromQueryWithCustomFields, but with no extra columns.
        /// </summary>
        public static List<CustomTemplateEntity> GetListFromQuery(
	        string query,
		    params SqlParameter[] parameters)
        {
            List<CustomTemplateEntity> result;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    result = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    result = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return result;
        }

        /// <summary>
        /// Each name in extras is copied from the current row into the item's htExtras. A name not
        /// in the result set makes reader[s] throw.
        /// </summary>
        public static List<CustomTemplateEntity> GetListFromQuery_SQL(
	        string query,
            string[] extras,
		    params SqlParameter[] parameters)
	    {
		    List<CustomTemplateEntity> ret = new List<CustomTemplateEntity>();
		    using (SqlDataReader reader = SqlHelper.ExecuteReader(
				    DataLayerGenerator_Settings.DBSTRING,
				    CommandType.Text, query, parameters))
		    {
			    while (reader.Read())
			    {
				    CustomTemplateEntity item = new CustomTemplateEntity();
				    item.FillRow(reader);
                    foreach (string s in extras)
                        item.htExtras[s] = reader[s];
				    ret.Add(item);
			    }

		    }
		    return ret;
	    }
        
	    public static List<CustomTemplateEntity> GetListFromQuery_MySQLDirect(
	        string query,
            string[] extras,
		    params SqlParameter[] parameters)
	    {
		    List<CustomTemplateEntity> ret = new List<CustomTemplateEntity>();
		    // The converted query and parameters are used instead of the ones passed in.
		    DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData =
			    DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query,parameters);
		    MySqlConnection conn = null;
		    MySqlCommand cmd = null;
		    MySqlDataReader reader = null;

		    try
		    {
			    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			    conn.Open();
			    cmd =
				    new MySqlCommand(
					    convertedData.query, conn);
			    cmd.CommandType = CommandType.Text;
			    FillMySQLParams(cmd,convertedData.parameters);
			    reader = cmd.ExecuteReader();
			    while (reader.Read())
			    {
				    CustomTemplateEntity item = new CustomTemplateEntity();
				    item.FillRow(reader);
                    foreach (string s in extras)
                        item.htExtras[s] = reader[s];
				    ret.Add(item);
			    }
		    }
		    finally
		    {
			    if(reader != null)
			    {
				    reader.Close();
				    reader.Dispose();
			    }
			    if(cmd != null)
				    cmd.Dispose();
			    if(conn != null)
			    {
				    conn.Close();
				    conn.Dispose();
			    }
		    }

		    return ret;
	    }


        /// <summary>
        /// Use this when the query selects columns beyond the two mapped ones and callers read them
        /// through GetCustomField.
        /// </summary>
        public static List<CustomTemplateEntity> GetListFromQueryWithCustomFields(
	        string query,
            string[] extras,
		    params SqlParameter[] parameters)
        {
            List<CustomTemplateEntity> list;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                else
                    list = GetListFromQuery_SQL(query, extras, parameters);
            }
            return list;
        }


        /// <summary>
        /// Reads every matching row but returns only the first, so callers should make the query
        /// select at most one row. Returns null when there are no rows or the backend is neither
        /// type, since the list then stays empty.
        /// </summary>
        public static CustomTemplateEntity GetItemFromQuery(
            string query,
            params SqlParameter[] parameters)
	    {
		    List< CustomTemplateEntity > retList = new List<CustomTemplateEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        retList = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
                if (retList.Count == 0)
                    return null;
            }
		    return retList[0];
	    }

        #endregion

        public static List<CustomTemplateEntity> GetAll()
		    { return GetAll(null); }

	    /// <summary>
	    /// orderby is appended to the SQL as-is; null or empty leaves the order to the database.
	    /// </summary>
	    public static List<CustomTemplateEntity> GetAll(string orderby)
	    {
		    string extra = "";
		    if(!string.IsNullOrEmpty(orderby))
			    extra = " order by " + orderby;

		    return GetListFromQuery("select * from " + TableName + extra);
	    }

	    /// <summary>
	    /// Keyed by CustomTemplateID; if two items had the same key, the later one would replace
	    /// the earlier.
	    /// </summary>
	    public static Dictionary<int, CustomTemplateEntity> GetDictionary()
	    {
		    Dictionary< int, CustomTemplateEntity > dict = new Dictionary<int, CustomTemplateEntity>();

		    List<CustomTemplateEntity> allItems = GetAll();
		    foreach(CustomTemplateEntity item in allItems)
		    {
			    dict[item.CustomTemplateID] = item;
		    }

		    return dict;
	    }

	    /// <summary>
	    /// pageindex counts from zero. For example, page 2 with pagesize 10 skips 20 rows.
	    /// </summary>
	    public static List<CustomTemplateEntity> GetListByPage(
			    int pageindex,
			    int pagesize,
			    string select,
			    string from,
			    string orderby,
			    string where,
			    out int totalItems,
			    params SqlParameter[] parms
			    )
	    {
		    return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
	    }

	    /// <summary>
	    /// orderby is required because both the ranged query and the fallback depend on it.
	    /// totalItems is the number of matching rows, not the number returned.
	    /// </summary>
	    public static List<CustomTemplateEntity> GetListByRange(
			    int skip,
			    int take,
			    string select,
			    string from,
			    string orderby,
			    string where,
			    out int totalItems,
			    params SqlParameter[] parms
			    )
        {
		    totalItems = 0;
		    if(string.IsNullOrEmpty(orderby))
			    throw new ArgumentException("orderby is required");

		    List<SqlParameter> newparms = new List<SqlParameter>(parms);
		    StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select {1} from {0} ", from, select);
		    if(!string.IsNullOrEmpty(where))
			    sb.AppendFormat("where {0} ",where);

		    // A non-empty result means the backend can page on the server. Only then are a
		    // separate count query and the ranged query run, both with the same where text and
		    // parameters.
		    string ranged = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(),orderby,skip,take);
		    if(!string.IsNullOrEmpty(ranged))
		    {
			    sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
	            if(!string.IsNullOrEmpty(where))
		            sb.AppendFormat("where {0} ",where);
			    totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), newparms.ToArray());
			    return GetListFromQuery(ranged, newparms.ToArray());
		    }

		    sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
	        if(!string.IsNullOrEmpty(where))
		        sb.AppendFormat("where {0} ",where);
	        if(!string.IsNullOrEmpty(orderby))
		        sb.AppendFormat("order by {0} ",orderby);
		    // Fallback: loads every matching row and slices it in memory. For example, with 25
		    // rows, skip 20 and take 10 give Min(10, 5) = 5 items and totalItems 25.
		    List<CustomTemplateEntity> fullList = new List<CustomTemplateEntity>(GetListFromQuery(sb.ToString(), newparms.ToArray()));
		    int startRow = skip;
		    // A skip past the end returns an empty list and leaves totalItems at 0, not the real
		    // count.
		    if (startRow >= fullList.Count)
			    return new List<CustomTemplateEntity>();

		    int numRows = Math.Min(take, fullList.Count - startRow);
		    List<CustomTemplateEntity> retList = new List<CustomTemplateEntity>();
		    retList.AddRange(fullList.GetRange(startRow,numRows));
		    totalItems = fullList.Count;

		    return retList;
	    }

	    #endregion
	    #endregion
    }
}
