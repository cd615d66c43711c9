using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
    /// <summary>
    /// This object represents the properties and methods of an EventType.
    /// </summary>
    [Serializable]
    public class EventTypeEntityBase : EntityBase
    {
        /// <summary>
        /// Marks whether Save issues an insert or an update. It starts true, Clear sets it back to
        /// true, and it becomes false only after FillRow or a successful insert.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// SQL Server gets the bracketed dbo-qualified name and MySQL gets the bare prefixed name,
        /// because the two databases use different quoting rules.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "EventTypes]";
                else
                    return Constants.DBPrefix + "EventTypes";
            }
        }
        public const int DBNOKEY = 0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _EventTypeID;
        public int EventTypeID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _EventTypeID; }
            [System.Diagnostics.DebuggerStepThrough]
            set { if (value != this._EventTypeID) changeFlag_EventTypeID = true; this._EventTypeID = value; }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_EventTypeID = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _EnglishName = String.Empty;
        public string EnglishName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _EnglishName; }
            [System.Diagnostics.DebuggerStepThrough]
            set { if (changeFlag_EnglishName || value != this._EnglishName) changeFlag_EnglishName = true; this._EnglishName = value; }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_EnglishName = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DisplayName = String.Empty;
        public string DisplayName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _DisplayName; }
            [System.Diagnostics.DebuggerStepThrough]
            set { if (changeFlag_DisplayName || value != this._DisplayName) changeFlag_DisplayName = true; this._DisplayName = value; }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName = false;
        /// <summary>
        /// With "t" this returns t.[EventTypeID],t.[EnglishName],t.[DisplayName]. Null or empty
        /// gives the three bracketed names with no qualifier. The brackets are SQL Server quoting.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") + @"[EventTypeID]," + (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") + @"[EnglishName]," + (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".") + @"[DisplayName]";
        }
        public object GetCustomField(string fieldName)
        {
            object toReturn = null;
            htExtras.TryGetValue(fieldName, out toReturn);
            return toReturn;
        }
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
        /// <summary>
        /// The setters below raise change flags, so the flags are cleared afterwards. Clearing them
        /// first would leave them set.
        /// </summary>
        public void Clear()
        {
            EventTypeID = 0;
            EnglishName = String.Empty;
            DisplayName = String.Empty;
            this.ClearChangedFlags();
            this.IsNewRow = true;
        }
        public void ClearChangedFlags()
        {
            changeFlag_EventTypeID = false;
            changeFlag_EnglishName = false;
            changeFlag_DisplayName = false;
        }
        /// <summary>
        /// A null array adds nothing. Parameters are added in array order.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null) return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
        protected static void Delete(int EventTypeID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where EventTypeID=@eventtypeid", new SqlParameter("@eventtypeid", EventTypeID_In));
        }

        /// <summary>
        /// The database type chooses the save path. Flags are cleared only when the save returns
        /// without throwing, so after a failure they still show the pending changes. If the type is
        /// neither SqlServer nor MySQLDirect, nothing is written but the flags are still cleared.
        /// </summary>
        public virtual void Save() 
        {
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();
                this.ClearChangedFlags();
            }
        }
        protected void Save_SQL()
        {
            // IsNewRow alone decides between insert and update. An entity built by hand with an
            // existing EventTypeID still takes the insert path until it has been saved or loaded.
            if (IsNewRow)
            {
                // EventTypeID is supplied explicitly in the insert and is not read back from the
                // database.
                SqlDataReader tmpreader = SqlHelper.ExecuteReader((string)DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + " ([EventTypeID], [EnglishName], [DisplayName]) values (@EventTypeID, @EnglishName, @DisplayName)", 
					new SqlParameter("@EventTypeID", EventTypeID), 
					new SqlParameter("@EnglishName", EnglishName), 
					new SqlParameter("@DisplayName", DisplayName));
                using (tmpreader)
                {
                    tmpreader.Read();
                }
                // Set only after the insert returns, so a failed insert leaves the entity marked
                // as new and a retry inserts again.
                IsNewRow = false;
            }
            else
            {
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + " set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName where [EventTypeID] = @EventTypeID", 
					new SqlParameter("@EventTypeID", EventTypeID), 
					new SqlParameter("@EnglishName", EnglishName), 
					new SqlParameter("@DisplayName", DisplayName));
            }
        }
        protected void Save_MySQLDirect()
        {
            MySqlConnection tmpconn = null;
            MySqlCommand tmpcmd = null;
            try
            {
                if (IsNewRow)
                {
                    // The lock object is shared through DataLayerGenerator_Settings, so inserts
                    // from every entity that locks on it run one at a time within the process. The
                    // connection is opened inside the lock, so waiting threads hold no connection.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        tmpconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        tmpconn.Open();
                        tmpcmd = new MySqlCommand("insert into " + TableName + " (EventTypeID, EnglishName, DisplayName) values (@EventTypeID, @EnglishName, @DisplayName)", tmpconn);
                        tmpcmd.CommandType = CommandType.Text;
                        tmpcmd.Parameters.Add("@EventTypeID", EventTypeID);
                        tmpcmd.Parameters.Add("@EnglishName", EnglishName);
                        tmpcmd.Parameters.Add("@DisplayName", DisplayName);
                        tmpcmd.ExecuteNonQuery();
                    }
                    IsNewRow = false;
                }
                else
                {
                    // Updates take no lock and can run alongside inserts.
                    tmpconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    tmpconn.Open();
                    tmpcmd = new MySqlCommand("update " + TableName + " set EnglishName=@EnglishName, DisplayName=@DisplayName where EventTypeID = @EventTypeID", tmpconn);
                    tmpcmd.CommandType = CommandType.Text;
                    tmpcmd.Parameters.Add("@EventTypeID", EventTypeID);
                    tmpcmd.Parameters.Add("@EnglishName", EnglishName);
                    tmpcmd.Parameters.Add("@DisplayName", DisplayName);
                    tmpcmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // The finally block runs on both the normal and the exception path. The command is
                // released before the connection, and either may still be null if construction
                // failed.
                if (tmpcmd != null)
                    tmpcmd.Dispose();
                if (tmpconn != null)
                {
                    tmpconn.Close();
                    tmpconn.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns false when no row matches. Flags are cleared in every case.
        /// </summary>
        private bool Load(int EventTypeID_In)
        {
            bool foundIt = false;
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    foundIt = Load_SQL(EventTypeID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    foundIt = Load_MySQLDirect(EventTypeID_In);
            }
            this.ClearChangedFlags();
            return foundIt;
        }
        private bool Load_SQL(int EventTypeID_In)
        {
            bool loadStatus = true;
            SqlDataReader tmpreader = null;
            try
            {
                tmpreader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"select * from " + TableName + " where [EventTypeID] = @EventTypeID", 
					new SqlParameter("@EventTypeID", EventTypeID_In));
                // Clear runs only after a row is found, so a miss leaves the entity's previous
                // values in place.
                if (!tmpreader.Read())
                {
                    return false;
                }
                this.Clear();
                FillRow(tmpreader);
            }
            finally
            {
                if (tmpreader != null)
                    ((IDisposable)tmpreader).Dispose();
            }

            return loadStatus;
        }

        private bool Load_MySQLDirect(int EventTypeID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where EventTypeID = @EventTypeID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@EventTypeID", EventTypeID_In));
                rdr = cmd.ExecuteReader();
                // The null check covers a provider that returns no reader. Returning from here
                // still runs the finally cleanup.
                if (rdr == null || !rdr.Read())
                    return false;
                this.Clear();
                FillRow(rdr);
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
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
        /// Returns a populated entity if it exists, otherwise null
        /// </summary>
        /// <param name="EventTypeID_In">T:System.Int32</param>
        /// <returns>EventTypeEntity</returns>
        public static EventTypeEntity Get(int EventTypeID_In)
        {
            EventTypeEntity retVal = new EventTypeEntity();
            bool retBool = retVal.Load(EventTypeID_In);
            if (retBool == false)
            {
                retVal = null;
            }
            return retVal;
        }
        /// <summary>
        /// The reader must expose columns named EventTypeID, EnglishName and DisplayName, or the
        /// indexer throws.
        /// </summary>
        public void FillRow(System.Data.IDataReader reader)
        {
            // The MySQL path maps NULL to 0 or String.Empty. The SQL Server path casts directly,
            // so a NULL in any of the three columns throws InvalidCastException there.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object tmpobj = reader["EventTypeID"];
                if (tmpobj == DBNull.Value) EventTypeID = 0;
                else EventTypeID = Convert.ToInt32(tmpobj);
                tmpobj = reader["EnglishName"];
                if (tmpobj == DBNull.Value) EnglishName = String.Empty;
                else EnglishName = tmpobj.ToString();
                tmpobj = reader["DisplayName"];
                if (tmpobj == DBNull.Value) DisplayName = String.Empty;
                else DisplayName = tmpobj.ToString();
            }
            else
            {
                EventTypeID = (int)reader["EventTypeID"];
                EnglishName = (string)reader["EnglishName"];
                DisplayName = (string)reader["DisplayName"];
            }

            // The values came from the database, so the row counts as existing and unchanged. The
            // next Save will update it.
            this.IsNewRow = false;
            this.ClearChangedFlags();

        }
        /// <summary>
        /// Runs a custom query and returns the resulting Entity Collection
        /// </summary>
        /// <param name="query">The custom query to run</param>
        /// <param name="parameters">SQLParameters to pass to the query</param>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<EventTypeEntity> retVal;
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect, including an unknown one, goes through the SQL
                // Server path.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    retVal = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return retVal;
        }
        /// <summary>
        /// Runs a custom query and returns the resulting Entity Collection, also getting the values in the query and
        /// adding them to the entity's htExtras hashtable, so the extra data is available using the
        /// entity's GetCustomField method. This is useful if you want to add columns for each
        /// entity like "UsageCount" that is a count of how often the entity is used.
        /// </summary>
        /// <param name="query">The custom query to run</param>
        /// <param name="extras">The string array containing the names of the fields</param>
        /// <param name="parameters">SQLParameters to pass to the query</param>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<EventTypeEntity> collection = new List<EventTypeEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    EventTypeEntity tmp = new EventTypeEntity();
                    tmp.FillRow(reader);
                    // Each name in extras must be a column in the result set, or reader[s] throws.
                    // An empty array stores nothing.
                    foreach (string s in extras)
                    {
                        tmp.htExtras[s] = reader[s];
                    }
                    collection.Add(tmp);
                }
            }
            return collection;
        }
        /// <summary>
        /// Runs a custom query and returns the resulting Entity Collection, also getting the values in the query and
        /// adding them to the entity's htExtras hashtable, so the extra data is available using the
        /// entity's GetCustomField method. This is useful if you want to add columns for each
        /// entity like "UsageCount" that is a count of how often the entity is used.
        /// </summary>
        /// <param name="query">The custom query to run</param>
        /// <param name="extras">The string array containing the names of the fields</param>
        /// <param name="parameters">SQLParameters to pass to the query</param>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<EventTypeEntity> collection = new List<EventTypeEntity>();
            // The SqlParameter list and query text are converted into MySQL form before the
            // command is built. The converted query text is the one that runs.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData parms = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(parms.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, parms.parameters);
                rdr = cmd.ExecuteReader();
                // Rows are read into the list in result order. Any exception still closes the
                // reader, command and connection in the finally block.
                while (rdr.Read())
                {
                    EventTypeEntity tmp = new EventTypeEntity();
                    tmp.FillRow(rdr);
                    foreach (string s in extras)
                    {
                        tmp.htExtras[s] = rdr[s];
                    }
                    collection.Add(tmp);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return collection;
        }
        /// <summary>
        /// Runs a custom query and returns the resulting Entity Collection, also getting the values in the query and
        /// adding them to the entity's htExtras hashtable, so the extra data is available using the
        /// entity's GetCustomField method. This is useful if you want to add columns for each
        /// entity like "UsageCount" that is a count of how often the entity is used.
        /// </summary>
        /// <param name="query">The custom query to run</param>
        /// <param name="extras">The string array containing the names of the fields</param>
        /// <param name="parameters">SQLParameters to pass to the query</param>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<EventTypeEntity> retVal;
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    // default is placed with the SqlServer case, so any unrecognised type uses the
                    // SQL Server path.
                    default:
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        retVal = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Runs a custom query and returns the first found result
        /// </summary>
        /// <param name="query">The custom query to run</param>
        /// <param name="parameters">SQLParameters to pass to the query</param>
        /// <returns>EventTypeEntity</returns>
        public static EventTypeEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // Starts as an empty list, so an unrecognised database type returns null instead of
            // throwing.
            List<EventTypeEntity> retVal = new List<EventTypeEntity>();
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer: retVal = GetListFromQuery_SQL(query, new string[0], parameters); break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect: retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters); break;
                }
            }
            // Every row of the query is loaded, and only the first is returned. Add an ORDER BY to
            // the query to control which row that is.
            if (retVal.Count > 0)
                return retVal[0];
            return null;
        }
        /// <summary>
        /// Returns a Collection with all records in the EventTypes table
        /// </summary>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetAll()
        {
            // Null means no order by clause, so row order is whatever the database returns.
            return GetAll(null);
        }
        /// <summary>
        /// Returns a Collection with all records in the EventTypes table
        /// </summary>
        /// <param name="orderby">name and direction of column(s) to order by, like "FieldName ASC"</param>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetAll(string orderby)
        {
            string orderbyStr = "";
            // orderby is appended to the query text as given and is not passed as a parameter.
            if (!String.IsNullOrEmpty(orderby))
                orderbyStr = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + orderbyStr, new SqlParameter[0]);
        }
        public static Dictionary<int, EventTypeEntity> GetDictionary()
        {
            Dictionary<int, EventTypeEntity> retVal = new Dictionary<int, EventTypeEntity>();
            // If EventTypeIDs repeat, the last row read replaces the earlier ones.
            List<EventTypeEntity> col = GetAll();
            foreach (EventTypeEntity typ in col)
                retVal[typ.EventTypeID] = typ;
            return retVal;
        }


        /// <summary>
        /// Returns a Collection with requested page of records
        /// </summary>
        /// <param name="pageindex">the 0-based page index</param>
        /// <param name="pagesize">the record size of a page</param>
        /// <param name="select">the items to select such as 'itemname, item2name' - optional - pass null for all</param>
        /// <param name="from">the tables to select from such as 'table1, table2' - required</param>
        /// <param name="orderby">name and direction of column(s) to order by, like "FieldName ASC" - required</param>
        /// <param name="where">the optional WHERE clause of the query, specifying conditions for the query to satisfy - optional</param>
        /// <param name="totalItems">an out parameter containing the total number of items (through all pages) that match the select -- useful for UI page counts</param>
        /// <param name="parms">The sql parameters</param>
        /// <returns>List<EventTypeEntity></returns>
        public static List<EventTypeEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Page 2 with size 10 skips 20 rows and takes 10. The product is not range-checked.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        /// <summary>
        /// select, from and where are placed into the query text as given. parms supplies only the
        /// values referenced inside them. totalItems is 0 unless one of the branches below sets it.
        /// </summary>
        public static List<EventTypeEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Required because a ranged query needs a stable order to page over.
            if (String.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");
            // The same parameter values serve both the count query and the row query, so both must
            // use only the names in where.
            List<SqlParameter> skipTakeParams = new List<SqlParameter>(parms);
            if (String.IsNullOrEmpty(select))
                select = "*";
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);
            // An empty result means no ranged form was produced, and the code falls back to
            // in-memory paging below.
            string resquery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!String.IsNullOrEmpty(resquery))
            {
                sb.Length = 0;
                // The count uses the same from and where, so it counts rows across all pages and
                // not only the ones returned.
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), skipTakeParams.ToArray());
                return GetListFromQuery(resquery, skipTakeParams.ToArray());
            }
            else
            {
                sb.Length = 0;
                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!String.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                // orderby is already known to be non-empty here, so this clause is always
                // appended.
                if (!String.IsNullOrEmpty(orderby))
                    sb.AppendFormat("order by {0} ", orderby);
                // The fallback loads every matching row and slices the page in memory.
                List<EventTypeEntity> tmp = new List<EventTypeEntity>(GetListFromQuery(sb.ToString(), skipTakeParams.ToArray()));
                int r = skip;
                // When the skip is past the end, an empty list is returned and totalItems stays 0,
                // not the real count.
                if (r >= tmp.Count)
                    return new List<EventTypeEntity>();
                // With 25 rows, skip 20 and take 10, this gives min(10, 5) = 5 rows, which are the
                // last five.
                int requested = Math.Min(take, tmp.Count - r);
                List<EventTypeEntity> parsedCollection = new List<EventTypeEntity>();
                parsedCollection.AddRange(tmp.GetRange(r, requested));
                totalItems = tmp.Count;
                return parsedCollection;
            }
        }
    }
}
