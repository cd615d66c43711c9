/*
 * Maps one row of the time-estimate table, identified by DepartmentID, GroupID and EventTypeID
 * together, to an object. It reads and writes that row on SQL Server or, when
 * DataLayerGenerator_Settings selects it, on MySQL through the CoreLab client. Each property
 * setter raises a change flag, and Load, FillRow, Save and Clear reset the flags afterwards.
 * IsNewRow decides whether Save inserts or updates: it starts true and becomes false once FillRow
 * reads a row or an insert succeeds. The list helpers run a query, build one entity per row
 * through FillRow, and can copy extra columns into a case-insensitive custom-field dictionary.
 */
namespace BridaNix.Data
{
    using System;
    using System.Data;
    using System.Text;
    using System.Collections.Generic;
    using System.Security.Permissions;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Formatters;
    using System.Diagnostics;
    using System.ComponentModel.Design.Serialization;
    using System.Resources;
    using System.Data.SqlClient;
    using CoreLab.MySql;
    using Microsoft.ApplicationBlocks.Data;
    /// <summary>
    /// Base for TimeEstimateEntity. The static helpers create and return TimeEstimateEntity
    /// instances, so callers of Get and the list methods receive the derived type.
    /// </summary>
    [Serializable()]
    public class TimeEstimateEntityBase : EntityBase
    {
        /// <summary>
        /// Database NO key Setting
        /// </summary>
        public const int DBNOKEY = 0;

        #region [ CLASS MEMBERS ]
                
        /// <summary>
        /// Every column has a backing field plus a protected change flag. The flag is raised only
        /// by the property setter and lowered only by ClearChangedFlags.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _DepartmentID;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DepartmentID;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _GroupID;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_GroupID;
    
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _EventTypeID;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_EventTypeID;
    
        /// <summary>
        /// Cost in minutes for the event type; GetGroupWeights in the derived class returns these
        /// values keyed by event type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _MinuteCost;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_MinuteCost;
    
        /// <summary>
        /// Not part of the key, so every update overwrites it together with MinuteCost.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _DefaultHourlyPayRate;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DefaultHourlyPayRate;
    #endregion

        #region [ PROPERTY ACCESSORS ]

        #region TableName
        /// <summary>
        /// TableName Property
        /// </summary>
        public static string TableName
        {
            get 
            {
                // SQL Server gets the schema-qualified, bracketed form; any other setting gets the
                // prefixed name alone, which the MySQL statements use unquoted.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "TimeEstimates]";
                else
                    return Constants.DBPrefix + "TimeEstimates";
            }
        }
        #endregion
                
        #region [DepartmentID]
            
        /// <summary>
        /// DepartmentID Property
        /// </summary>
        public int DepartmentID 
        {
            [DebuggerStepThrough()]
            get { return this._DepartmentID; }
            [DebuggerStepThrough()]
            set 
            {
                // The flag only goes up when the value differs: setting 4 over 4 leaves it as it
                // was, and setting back an earlier value does not lower it.
                if( value != _DepartmentID) changeFlag_DepartmentID = true;
                _DepartmentID = value; 
            }
        }
        #endregion
            
        #region [GroupID]
            
        /// <summary>
        /// GroupID Property
        /// </summary>
        public int GroupID 
        {
            [DebuggerStepThrough()]
            get { return this._GroupID; }
            [DebuggerStepThrough()]
            set 
            {
                if( value != _GroupID) changeFlag_GroupID = true;
                _GroupID = value; 
            }
        }
        #endregion
            
        #region [EventTypeID]
            
        /// <summary>
        /// EventTypeID Property
        /// </summary>
        public int EventTypeID 
        {
            [DebuggerStepThrough()]
            get { return this._EventTypeID; }
            [DebuggerStepThrough()]
            set 
            {
                if( value != _EventTypeID) changeFlag_EventTypeID = true;
                _EventTypeID = value; 
            }
        }
        #endregion
            
        #region [MinuteCost]
            
        /// <summary>
        /// MinuteCost Property
        /// </summary>
        public double MinuteCost 
        {
            [DebuggerStepThrough()]
            get { return this._MinuteCost; }
            [DebuggerStepThrough()]
            set 
            {
                if( value != _MinuteCost) changeFlag_MinuteCost = true;
                _MinuteCost = value; 
            }
        }
        #endregion
            
        #region [DefaultHourlyPayRate]
            
        /// <summary>
        /// DefaultHourlyPayRate Property
        /// </summary>
        public double DefaultHourlyPayRate 
        {
            [DebuggerStepThrough()]
            get { return this._DefaultHourlyPayRate; }
            [DebuggerStepThrough()]
            set 
            {
                if( value != _DefaultHourlyPayRate) changeFlag_DefaultHourlyPayRate = true;
                _DefaultHourlyPayRate = value; 
            }
        }
        #endregion
        
        #endregion

        #region [ HELPERS ]

        #region GetColumnNames
        /// <summary>
        /// Gets a string of comma seperated field names with prefixed table name.
        /// </summary>
        /// <param name="tableNameToUse">Table name to add to all field names</param>
        public static string GetColumnNames(string tableNameToUse)
        {
            // With "t" this yields "t.[DepartmentID],t.[GroupID],..." for all five columns; null
            // or empty gives the bare bracketed names. The brackets are SQL Server quoting.
            return String.Format("{0}[DepartmentID],{0}[GroupID],{0}[EventTypeID],{0}[MinuteCost],{0}[DefaultHourlyPayRate]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
        #endregion

        #region GetCustomField
        /// <summary>
        /// Gets the custom field 
        /// </summary>
        /// <param name="fieldName">field name to get</param>
        /// <returns>custom field</returns>
        public object GetCustomField(string fieldName)
        {
            object retVal;
            // TryGetValue leaves retVal null when the name is absent, so a missing field and one
            // stored as null look the same; names match without regard to case.
            htExtras.TryGetValue(fieldName, out retVal);
            return retVal;
        }
        #endregion

        #region AddCustomField
        /// <summary>
        /// Adds a custom field
        /// </summary>
        /// <param name="fieldName">Field name to add</param>
        /// <param name="fieldValue">Value to add</param>
        public void AddCustomField(String fieldName, object fieldValue)
        {
            // The indexer adds or replaces, so a repeated name keeps the last value.
            htExtras[fieldName] = fieldValue;
        }
        #endregion

        #region Clear
        /// <summary>
        /// Clears object values to default values
        /// </summary>
        public void Clear()
        {
            // Values go through the setters, which may raise flags. ClearChangedFlags must follow,
            // or a cleared object would report changes, and IsNewRow true makes the next Save
            // insert.
            DepartmentID = 0;
            GroupID = 0;
            EventTypeID = 0;
            MinuteCost = 0;
            DefaultHourlyPayRate = 0;
            ClearChangedFlags();
            IsNewRow = true;
        }
        #endregion

        #region ClearChangedFlags
        /// <summary>
        /// Clears object change flags
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_DepartmentID = false;
            changeFlag_GroupID = false;
            changeFlag_EventTypeID = false;
            changeFlag_MinuteCost = false;
            changeFlag_DefaultHourlyPayRate = false;
        }
        #endregion

        #region FillMySQLParams
        /// <summary>
        /// Adds each given parameter to the MySQL command in order.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null array adds nothing; an empty one loops zero times.
            if (ps == null) return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
        #endregion

        #region DELETE

        protected static void Delete(int DepartmentID_In, int GroupID_In, int EventTypeID_In)
        {
            // Removes the rows matching all three key values, going through DataLayerShortcut
            // whatever the database type.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where DepartmentID=@departmentid and GroupID=@groupid and EventTypeID=@eventtypeid", new SqlParameter("@departmentid", DepartmentID_In), new SqlParameter("@groupid", GroupID_In), new SqlParameter("@eventtypeid", EventTypeID_In));
        }
        #endregion
        
        #region SAVE
        /// <summary>
        /// Saves object to database. Insert or update is based on key value.
        /// </summary>
        public virtual void Save()
        {
            // Database work runs inside the DataLayerImpersonate scope, which is disposed when the
            // block ends even if the save throws.
            using (new DataLayerImpersonate())
            {
                // Only these two types write. For any other value the switch does nothing, and the
                // change flags are still cleared.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }
                // The flags are cleared only after the write; if the write throws, this line is
                // skipped and the flags stay set.
                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            // IsNewRow picks the statement: an insert of all five columns for a new object,
            // otherwise an update by key.
            if (IsNewRow)
            {
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([DepartmentID], [GroupID], [EventTypeID], [MinuteCost], [DefaultHourlyPayRate]) values (@DepartmentID, @GroupID, @EventTypeID, @MinuteCost, @DefaultHourlyPayRate)", new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@MinuteCost", MinuteCost), new SqlParameter("@DefaultHourlyPayRate", DefaultHourlyPayRate)))
                {
                    reader.Read();
                }
                // After the insert the object is no longer new, so a second Save on it runs the
                // update below.
                this.IsNewRow = false;
                return;
            }
            // Only the two value columns are set, and the key columns sit in the where clause.
            // Changing DepartmentID, GroupID or EventTypeID on a loaded object therefore makes the
            // update target the row with the new key, not the loaded one.
            SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [MinuteCost]=@MinuteCost, [DefaultHourlyPayRate]=@DefaultHourlyPayRate where [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [EventTypeID] = @EventTypeID", new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@GroupID", GroupID), new SqlParameter("@EventTypeID", EventTypeID), new SqlParameter("@MinuteCost", MinuteCost), new SqlParameter("@DefaultHourlyPayRate", DefaultHourlyPayRate));
        }

        /// <summary>
        /// Same insert-or-update choice as Save_SQL, using a MySQL connection opened for this call.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // Inserts from every instance are serialized on the shared settings lock; the
                    // update path below takes no lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        {
            // Connection and command are stored in the outer variables so the finally block
            // disposes them on both paths, including the early return after the insert.
            conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
            conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (DepartmentID, GroupID, EventTypeID, MinuteCost, DefaultHourlyPayRate) values (@DepartmentID, @GroupID, @EventTypeID, @MinuteCost, @DefaultHourlyPayRate)", conn);
             cmd.CommandType = CommandType.Text;
              cmd.Parameters.Add("@DepartmentID", DepartmentID);
              cmd.Parameters.Add("@GroupID", GroupID);
              cmd.Parameters.Add("@EventTypeID", EventTypeID);
              cmd.Parameters.Add("@MinuteCost", MinuteCost);
              cmd.Parameters.Add("@DefaultHourlyPayRate", DefaultHourlyPayRate);
            cmd.ExecuteNonQuery();
                        }
                    }
                    this.IsNewRow = false;
                    return;
                }
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("update " + TableName + " set MinuteCost=@MinuteCost, DefaultHourlyPayRate=@DefaultHourlyPayRate where DepartmentID = @DepartmentID and GroupID = @GroupID and EventTypeID = @EventTypeID", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@DepartmentID", DepartmentID);
                cmd.Parameters.Add("@GroupID", GroupID);
                cmd.Parameters.Add("@EventTypeID", EventTypeID);
                cmd.Parameters.Add("@MinuteCost", MinuteCost);
                cmd.Parameters.Add("@DefaultHourlyPayRate", DefaultHourlyPayRate);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Runs after either branch or an exception; the command is disposed before its
                // connection is closed.
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

        #endregion

        #region LOAD
        /// <summary>
        /// Fills the object from the database
        /// </summary>
        private bool Load(int DepartmentID_In, int GroupID_In, int EventTypeID_In)
        {
            // Returns false when no row matches, or when the database type is neither SQL Server
            // nor MySQL; the object then keeps its previous values.
            bool returnValue = false;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnValue = this.Load_SQL(DepartmentID_In, GroupID_In, EventTypeID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnValue = this.Load_MySQLDirect(DepartmentID_In, GroupID_In, EventTypeID_In);
                        break;
                }
            }
            // Runs outside the impersonation scope and on misses as well, so a failed load also
            // resets the flags.
            ClearChangedFlags();
            return returnValue;
        }

        private bool Load_SQL(int DepartmentID_In, int GroupID_In, int EventTypeID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [EventTypeID] = @EventTypeID", new SqlParameter("@DepartmentID", DepartmentID_In), new SqlParameter("@GroupID", GroupID_In), new SqlParameter("@EventTypeID", EventTypeID_In)))
            {
                // On no match the using block disposes the reader and the object is left
                // unmodified.
                if (!reader.Read())
                {
                    return false;
                }
                // Clear resets the values and sets IsNewRow true; FillRow then overwrites every
                // column and sets IsNewRow false, leaving a loaded, unchanged object.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        /// <summary>
        /// Opens its own connection, reads at most the first matching row, and releases reader,
        /// command and connection in the finally block.
        /// </summary>
        private bool Load_MySQLDirect(int DepartmentID_In, int GroupID_In, int EventTypeID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                            conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
            conn.Open();
            cmd = new MySqlCommand("select * from " + TableName + " where DepartmentID = @DepartmentID and GroupID = @GroupID and EventTypeID = @EventTypeID", conn);
            cmd.CommandType = CommandType.Text;
            FillMySQLParams(cmd, new MySqlParameter("@DepartmentID", DepartmentID_In), new MySqlParameter("@GroupID", GroupID_In), new MySqlParameter("@EventTypeID", EventTypeID_In));
            reader = cmd.ExecuteReader();
                // A null reader is treated the same as an empty result.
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

        #endregion

        #region Get
        public static TimeEstimateEntity Get(int DepartmentID_In, int GroupID_In, int EventTypeID_In)
        {
            TimeEstimateEntity retVal = new TimeEstimateEntity();
            // Null signals no matching row; AddOrUpdate relies on this to choose between building
            // a new entity and updating the loaded one.
            if (!retVal.Load(DepartmentID_In, GroupID_In, EventTypeID_In)) retVal = null;
            return retVal;
        }
        #endregion

        #region FillRow
        /// <summary>
        /// Fills the object with values from a datarow
        /// </summary>
        /// <param name="reader">IDataReader to load object values from</param>
        public void FillRow(IDataReader reader)
        {
            // The MySQL branch maps DBNull to 0 and converts the integer columns with
            // Convert.ToInt32, which accepts other integral types. The double columns are unboxed
            // directly, so they must come back as double, and a stored NULL cost becomes 0.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val;
                val = reader["DepartmentID"];
                DepartmentID = (val == DBNull.Value) ? DepartmentID = 0 :Convert.ToInt32(val);

                val = reader["GroupID"];
                GroupID = (val == DBNull.Value) ? GroupID = 0 :Convert.ToInt32(val);

                val = reader["EventTypeID"];
                EventTypeID = (val == DBNull.Value) ? EventTypeID = 0 :Convert.ToInt32(val);

                val = reader["MinuteCost"];
                MinuteCost = (val == DBNull.Value) ? MinuteCost = 0 :(double)val;

                val = reader["DefaultHourlyPayRate"];
                DefaultHourlyPayRate = (val == DBNull.Value) ? DefaultHourlyPayRate = 0 :(double)val;

            }
            else
            {
                // Direct unboxing requires the exact column types, int and double; a DBNull or a
                // different numeric type here throws InvalidCastException.
                DepartmentID = (int)reader["DepartmentID"];
                GroupID = (int)reader["GroupID"];
                EventTypeID = (int)reader["EventTypeID"];
                MinuteCost = (double)reader["MinuteCost"];
                DefaultHourlyPayRate = (double)reader["DefaultHourlyPayRate"];
            }
            // A filled object represents an existing row, so a later Save updates rather than
            // inserts.
            IsNewRow= false;
            ClearChangedFlags();
        }
        #endregion
        #endregion

        #region GetListFromQuery
        public static List<TimeEstimateEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<TimeEstimateEntity> retVal;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect falls to the SQL Server path, and no extra
                // columns are requested.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    retVal = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return retVal;
        }

        public static List<TimeEstimateEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<TimeEstimateEntity> retVal = new List<TimeEstimateEntity>();
            // Rows are read one at a time while the reader is open. Each new entity is filled
            // through FillRow, so it arrives marked as existing and unchanged.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    TimeEstimateEntity retItem = new TimeEstimateEntity();
                    retItem.FillRow(reader);
                    // Each requested extra column is copied by name into the custom-field
                    // dictionary, where GetCustomField reads it; a name absent from the result set
                    // makes the reader throw.
                    foreach (string name in extras)
                        retItem.htExtras[name] = reader[name];
                    retVal.Add(retItem);
                }
            }

            return retVal;
        }

        public static List<TimeEstimateEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<TimeEstimateEntity> retVal = new List<TimeEstimateEntity>();
            // The query written with SqlParameters is converted first, and the converted text and
            // parameters are what the MySQL command runs.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
            conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
            conn.Open();
            cmd = new MySqlCommand(convData.query, conn);
            cmd.CommandType = CommandType.Text;
            FillMySQLParams(cmd, convData.parameters);
            reader = cmd.ExecuteReader();
            while (reader.Read())
                {
                    TimeEstimateEntity retItem = new TimeEstimateEntity();
                    retItem.FillRow(reader);
                    foreach (string name in extras)
                        retItem.htExtras[name] = reader[name];
                    retVal.Add(retItem);
                }
            }
            finally
            {
                // Runs on success or exception, closing and disposing the reader before the
                // command and the connection.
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
            return retVal;
        }
        #endregion

        #region GetListFromQueryWithCustomFields
        public static List<TimeEstimateEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<TimeEstimateEntity> retVal;
            using (new DataLayerImpersonate())
            {
                // Same dispatch as GetListFromQuery, but passes the caller's extra column names
                // through to the row loop.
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
        #endregion

        #region GetItemFromQuery
        public static TimeEstimateEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<TimeEstimateEntity> items = new List<TimeEstimateEntity>();
            using (new DataLayerImpersonate())
            {
                // Unlike the list methods, this switch has no default case, so for another
                // database type items stays empty and null is returned.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        items = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            // Every matching row is read into the list, but only the first is returned; an empty
            // result gives null.
            if (items.Count == 0) return null;
            return items[0];
        }
        #endregion

        #region GetAll
        public static List<TimeEstimateEntity> GetAll()
        {
            // Null means no order by clause is added.
            return GetAll(null);
        }

        public static List<TimeEstimateEntity> GetAll(string orderby)
        {
            string orderbyString = "";
            if (!string.IsNullOrEmpty(orderby))
                orderbyString = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + orderbyString);
        }
        #endregion

        #region GetListByPage
        public static List<TimeEstimateEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // The page index is zero-based: page 2 with size 10 gives skip 20 and take 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<TimeEstimateEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // orderby is required on both paths, because skipping rows needs a defined order.
            if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

            // Parameters are copied into a list so a fresh array can be passed to the count query
            // and to the select.
            List<SqlParameter> parameters = new List<SqlParameter>(parms);

            StringBuilder query = new StringBuilder();

            // The format slots are swapped: {0} is from and {1} is select. For select "*", from
            // "T" and where "A = @a" the text is "select * from T where A = @a ".
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            // A non-empty result means DataLayerShortcut built a ranged query; an empty one sends
            // control to the in-memory fallback below.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);

            if (!string.IsNullOrEmpty(rangedQuery))
            {
                // Build the count query
                query.Length = 0;
                // The count uses the same from and where clauses with the same parameters, so
                // totalItems counts every match, not only the page.
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    query.AppendFormat("where {0} ", where);

                // Run the count query
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parameters.ToArray());

                // Build the select query
                return GetListFromQuery(rangedQuery, parameters.ToArray());
            }
            else
            {
                // The fallback reads every ordered row, then slices. With 25 rows, skip 20 and
                // take 10, r = min(10, 5) = 5, rows 20 to 24 are returned, and totalItems is 25.
                query.Length = 0;
                query.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    query.AppendFormat("where {0} ", where);
                // Always true here, since an empty orderby was rejected at the start.
                if (!string.IsNullOrEmpty(orderby))
                    query.AppendFormat("order by {0} ", orderby);

                List<TimeEstimateEntity> items = new List<TimeEstimateEntity>(GetListFromQuery(query.ToString(), parameters.ToArray()));
                int s = skip;
                // When skip reaches past the end, an empty list is returned before totalItems is
                // set, so it stays 0.
                if (s >= items.Count) return new List<TimeEstimateEntity>();

                int r = Math.Min(take, (items.Count - s));

                List<TimeEstimateEntity> retVal = new List<TimeEstimateEntity>();
                retVal.AddRange(items.GetRange(s, r));
                totalItems = items.Count;
                return retVal;
            }
        }
        #endregion

        #region Getters
        public static List<TimeEstimateEntity> GetByEventTypeID(int EventTypeID_In)
        {
            // Returns every row for the event type, across all departments and groups.
            return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id", new SqlParameter("@id", EventTypeID_In));            
        }

        public static List<TimeEstimateEntity> GetByEventTypeID(int EventTypeID_In, string orderBy)
        {
            // orderBy is appended verbatim after the parameterized filter.
            return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id order by " + orderBy, new SqlParameter("@id", EventTypeID_In));
        }
        #endregion

        /// <summary>
        /// Starts true so that a newly constructed entity is inserted by its first Save.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Boolean IsNewRow = true;
        /// <summary>
        /// Extra columns from GetListFromQueryWithCustomFields are stored here; the ordinal
        /// ignore-case comparer makes lookups case-insensitive.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }
}
