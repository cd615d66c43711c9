/*
 * Maps one reminder row to an object and moves it between the object and either SQL Server or
 * MySQL, with each public entry point branching on DataLayerGenerator_Settings.type inside a
 * DataLayerImpersonate scope. Loading and every list query pass each reader row through FillRow,
 * which sets the fields and marks the object as an existing row with no pending changes. Save
 * picks insert or update from IsNewRow, and an insert writes the generated key back into
 * ReminderID so that later saves update that row. Property setters raise per-column change flags,
 * which Save, Load, Clear and FillRow lower again. Paging and ordering helpers build SQL text from
 * caller-supplied fragments and pass only values as parameters.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    /// <summary>
    /// Marked serializable with no fields excluded, so the change flags, IsNewRow and the htExtras
    /// dictionary travel with the column values.
    /// </summary>
    [Serializable]
    public class EventReminderEntityBase : EntityBase
    {
        /// <summary>
        /// The key value that means no row is assigned; Clear also puts 0 into ReminderID, and so
        /// does the MySQL branch of FillRow when the column is DBNull.
        /// </summary>
        public const int DBNOKEY = 0;

        /// <summary>
        /// Chooses insert or update in Save. It starts true, Save turns it off after a successful
        /// insert, FillRow turns it off for rows read from the database, and Clear turns it back
        /// on.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Generated by the database on insert and written back here by Save; the update statements
        /// use it in their where clause to find the row.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ReminderID;
        /// <summary>
        /// Raised by the ReminderID setter when the value changes; Save and FillRow lower it again,
        /// so it only shows edits made since the last save or load.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ReminderID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _UserID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Subject = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_Subject;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _BodyText = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_BodyText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _TimeOccurredUTC = DateTime.MinValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TimeOccurredUTC;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _SnoozeTimeUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SnoozeTimeUTC;

        public static string TableName
        {
            get
            {
                // On SQL Server the name is qualified with the dbo schema and bracketed; on any
                // other type it is the bare prefixed name. Every query in this class builds on
                // this value.
                return DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" + Constants.DBPrefix + "EventReminders" + "]" : Constants.DBPrefix + "EventReminders";
            }
        }

        /// <summary>
        /// Each setter raises its flag only when the new value differs from the stored one;
        /// assigning an equal value leaves the flag unchanged, and no setter ever lowers a flag.
        /// For the nullable properties, null compared with null counts as equal.
        /// </summary>
        public int ReminderID { [DebuggerStepThrough] get => _ReminderID; [DebuggerStepThrough] set { if (value != _ReminderID) { changeFlag_ReminderID = true; } _ReminderID = value; } }
        public int? UserID { [DebuggerStepThrough] get => _UserID; [DebuggerStepThrough] set { if (value != _UserID) { changeFlag_UserID = true; } _UserID = value; } }
        /// <summary>
        /// Once its flag is raised, the setter skips the comparison. String comparison is by value,
        /// so assigning an equal copy of the text does not raise the flag.
        /// </summary>
        public string Subject { [DebuggerStepThrough] get => _Subject; [DebuggerStepThrough] set { if (!changeFlag_Subject) { if (value != _Subject) { changeFlag_Subject = true; } } _Subject = value; } }
        public string BodyText { [DebuggerStepThrough] get => _BodyText; [DebuggerStepThrough] set { if (!changeFlag_BodyText) { if (value != _BodyText) { changeFlag_BodyText = true; } } _BodyText = value; } }
        public System.DateTime TimeOccurredUTC { [DebuggerStepThrough] get => _TimeOccurredUTC; [DebuggerStepThrough] set { if (value != _TimeOccurredUTC) { changeFlag_TimeOccurredUTC = true; } _TimeOccurredUTC = value; } }
        public DateTime? SnoozeTimeUTC { [DebuggerStepThrough] get => _SnoozeTimeUTC; [DebuggerStepThrough] set { if (value != _SnoozeTimeUTC) { changeFlag_SnoozeTimeUTC = true; } _SnoozeTimeUTC = value; } }

        /// <summary>
        /// With "r" the result is "r.[ReminderID],r.[UserID],..." for all six columns; with null or
        /// empty the names are unqualified, as in "[ReminderID],[UserID],...".
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[ReminderID],{0}[UserID],{0}[Subject],{0}[BodyText],{0}[TimeOccurredUTC],{0}[SnoozeTimeUTC]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        #region Helper Functions

        // this helper function handles retrieving custom data that may be present
        // that was brought back from a query
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<String, object> htExtras = new Dictionary<String, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the stored value, or null when the name was never set. Lookups ignore case, so
        /// "Total" and "TOTAL" reach the same entry. The list queries fill these from extra result
        /// columns named by the caller.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object val = null;
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }

        /// <summary>
        /// Overwrites any earlier value stored under a name that matches ignoring case.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        /// The setters may raise flags while resetting, so ClearChangedFlags runs afterwards;
        /// IsNewRow is set last so a following Save inserts a new row. The custom fields in
        /// htExtras are left in place.
        /// </summary>
        public void Clear()
        {
            ReminderID = 0;
            UserID = null;
            Subject = string.Empty;
            BodyText = string.Empty;
            TimeOccurredUTC = System.DateTime.MinValue;
            SnoozeTimeUTC = null;

            ClearChangedFlags();
            IsNewRow = true;
        }

        /// <summary>
        /// Called after Save, Load and FillRow. The flags do not limit what Save writes, because
        /// both update statements set every column.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_ReminderID = false;
            changeFlag_UserID = false;
            changeFlag_Subject = false;
            changeFlag_BodyText = false;
            changeFlag_TimeOccurredUTC = false;
            changeFlag_SnoozeTimeUTC = false;
        }

        /// <summary>
        /// Adds each parameter in order; a null array adds nothing.
        /// </summary>
        protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
        {
            if (ps != null)
            {
                foreach (CoreLab.MySql.MySqlParameter p in ps)
                    cmd.Parameters.Add(p);
            }
        }
        #endregion

        #region Delete Functions

        protected static void Delete(int ReminderID_In)
        {
            // Sends a SqlParameter whatever the database type; the call goes through
            // DataLayerShortcut with the key as its only value.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ReminderID=@reminderid", new System.Data.SqlClient.SqlParameter("@reminderid", ReminderID_In));
        }

        #endregion


        #region Save Functions

        /// <summary>
        /// For a database type other than the two handled, neither branch runs and nothing is
        /// written, yet the flags are still cleared.
        /// </summary>
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert and the Scope_Identity select run as one batch on one connection, so
                // the key read back is the one generated by this insert.
                using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + TableName + " ([UserID], [Subject], [BodyText], [TimeOccurredUTC], [SnoozeTimeUTC]) values (@UserID, @Subject, @BodyText, @TimeOccurredUTC, @SnoozeTimeUTC);  select Scope_Identity() as ReminderID;",
                    UserID == null ? new System.Data.SqlClient.SqlParameter("@UserID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserID", UserID),
                    new System.Data.SqlClient.SqlParameter("@Subject", Subject),
                    new System.Data.SqlClient.SqlParameter("@BodyText", BodyText),
                    new System.Data.SqlClient.SqlParameter("@TimeOccurredUTC", TimeOccurredUTC),
                    SnoozeTimeUTC == null ? new System.Data.SqlClient.SqlParameter("@SnoozeTimeUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@SnoozeTimeUTC", SnoozeTimeUTC)))
                {
                    reader.Read();

                    // Scope_Identity returns a numeric value rather than an int, so it is parsed
                    // through its string form. The setter raises changeFlag_ReminderID here, which
                    // Save clears afterwards.
                    ReminderID = (Int32.Parse(reader["ReminderID"].ToString()));
                }
                // Set only after the key has been read; if the insert throws, IsNewRow stays true
                // and a retry inserts again.
                IsNewRow = false;
            }
            else
                Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [UserID]=@UserID, [Subject]=@Subject, [BodyText]=@BodyText, [TimeOccurredUTC]=@TimeOccurredUTC, [SnoozeTimeUTC]=@SnoozeTimeUTC where [ReminderID] = @ReminderID", UserID == null ? new System.Data.SqlClient.SqlParameter("@UserID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserID", UserID), new System.Data.SqlClient.SqlParameter("@Subject", Subject), new System.Data.SqlClient.SqlParameter("@BodyText", BodyText), new System.Data.SqlClient.SqlParameter("@TimeOccurredUTC", TimeOccurredUTC), SnoozeTimeUTC == null ? new System.Data.SqlClient.SqlParameter("@SnoozeTimeUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@SnoozeTimeUTC", SnoozeTimeUTC), new System.Data.SqlClient.SqlParameter("@ReminderID", ReminderID));
        }

        /// <summary>
        /// Opens a new connection on every call and releases the command and connection in the
        /// finally block, so both are freed even when the insert or update throws.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            CoreLab.MySql.MySqlConnection mysqlConn = null;
            CoreLab.MySql.MySqlCommand cmd = null;

            try
            {
                if (IsNewRow)
                {
                    // The lock object is shared through DataLayerGenerator_Settings, so inserts
                    // from this process, together with their read of InsertId, run one at a time.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        mysqlConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        mysqlConn.Open();

                        cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (UserID, Subject, BodyText, TimeOccurredUTC, SnoozeTimeUTC) values (@UserID, @Subject, @BodyText, @TimeOccurredUTC, @SnoozeTimeUTC)", mysqlConn);
                        cmd.CommandType = System.Data.CommandType.Text;

                        if (UserID == null)
                            cmd.Parameters.Add("@UserID", DBNull.Value);
                        else
                            cmd.Parameters.Add("@UserID", UserID);

                        cmd.Parameters.Add("@Subject", Subject);
                        cmd.Parameters.Add("@BodyText", BodyText);
                        cmd.Parameters.Add("@TimeOccurredUTC", TimeOccurredUTC);

                        if (SnoozeTimeUTC == null)
                            cmd.Parameters.Add("@SnoozeTimeUTC", DBNull.Value);
                        else
                            cmd.Parameters.Add("@SnoozeTimeUTC", SnoozeTimeUTC);

                        cmd.ExecuteNonQuery();
                        // InsertId holds the key generated by the insert just run on this command,
                        // converted to int before it is stored.
                        ReminderID = Convert.ToInt32(cmd.InsertId);
                    }

                    // Set outside the lock, after the key has been stored; an exception before
                    // this point leaves the object marked as new.
                    IsNewRow = false;
                }
                else
                {
                    mysqlConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    mysqlConn.Open();

                    cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set UserID=@UserID, Subject=@Subject, BodyText=@BodyText, TimeOccurredUTC=@TimeOccurredUTC, SnoozeTimeUTC=@SnoozeTimeUTC where ReminderID = @ReminderID", mysqlConn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.Add("@ReminderID", ReminderID);

                    if (UserID == null)
                        cmd.Parameters.Add("@UserID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@UserID", UserID);

                    cmd.Parameters.Add("@Subject", Subject);
                    cmd.Parameters.Add("@BodyText", BodyText);
                    cmd.Parameters.Add("@TimeOccurredUTC", TimeOccurredUTC);

                    if (SnoozeTimeUTC == null)
                        cmd.Parameters.Add("@SnoozeTimeUTC", DBNull.Value);
                    else
                        cmd.Parameters.Add("@SnoozeTimeUTC", SnoozeTimeUTC);

                    // Updates the row whose ReminderID matches; if none matches, nothing changes
                    // and no error is raised here.
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();

                if (mysqlConn != null)
                {
                    mysqlConn.Close();
                    mysqlConn.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns false when no row has that key or the database type is neither of the two
        /// handled. The flags are cleared in every case, after the impersonation scope ends.
        /// </summary>
        private bool Load(int ReminderID_In)
        {
            bool returnValue = false;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    returnValue = Load_SQL(ReminderID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    returnValue = Load_MySQLDirect(ReminderID_In);
                }
            }

            ClearChangedFlags();
            return returnValue;
        }

        private bool Load_SQL(int ReminderID_In)
        {
            using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [ReminderID] = @ReminderID", new System.Data.SqlClient.SqlParameter("@ReminderID", ReminderID_In)))
            {
                // Returning before Clear leaves the object's current values untouched when no row
                // matches.
                if (!reader.Read())
                    return false;
                // Clear runs first so state from an earlier load is reset; FillRow then sets every
                // column and marks the object as an existing row.
                Clear();
                FillRow(reader);
            }

            return true;
        }

        private bool Load_MySQLDirect(int ReminderID_In)
        {
            CoreLab.MySql.MySqlConnection mysqlConn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                mysqlConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                mysqlConn.Open();

                cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where ReminderID = @ReminderID", mysqlConn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@ReminderID", ReminderID_In));

                reader = cmd.ExecuteReader();
                // A return here still runs the finally block, so the reader, command and
                // connection are closed on the not-found path too.
                if (reader == null || !reader.Read())
                    return false;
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

                if (mysqlConn != null)
                {
                    mysqlConn.Close();
                    mysqlConn.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a new entity and loads it, returning null rather than an empty entity when no row
        /// has that key.
        /// </summary>
        public static EventReminderEntity Get(int ReminderID_In)
        {
            EventReminderEntity ent = new EventReminderEntity();
            if (!ent.Load(ReminderID_In))
            {
                ent = null;
            }
            return ent;
        }

        public static EventReminderEntity GetByReminderID(int ReminderID_In)
        {
            // Reaches the same row as Get by another path: GetItemFromQuery converts the
            // SqlParameter for MySQL and keeps only the first row.
            return GetItemFromQuery("select * from " + TableName + " where ReminderID = @id", new System.Data.SqlClient.SqlParameter("@id", ReminderID_In));
        }

        #region Fill Row Functions

        /// <summary>
        /// Reads columns by name, so the reader must supply all six columns; any other columns are
        /// ignored here. Load and each row of the list queries go through this method.
        /// </summary>
        public void FillRow(System.Data.IDataReader reader)
        {
            object temp;

            // MySQL values go through Convert and ToString because the driver's column types may
            // differ from Int32 and string, and every column maps DBNull to the same default Clear
            // uses.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                temp = reader["ReminderID"];
                if (temp == DBNull.Value)
                    ReminderID = 0;
                else
                    ReminderID = Convert.ToInt32(temp);

                temp = reader["UserID"];
                if (temp == DBNull.Value)
                    UserID = null;
                else
                    UserID = Convert.ToInt32(temp);

                temp = reader["Subject"];
                if (temp == DBNull.Value)
                    Subject = string.Empty;
                else
                    Subject = temp.ToString();

                temp = reader["BodyText"];
                if (temp == DBNull.Value)
                    BodyText = string.Empty;
                else
                    BodyText = temp.ToString();

                temp = reader["TimeOccurredUTC"];
                if (temp == DBNull.Value)
                    TimeOccurredUTC = DateTime.MinValue;
                else
                    TimeOccurredUTC = (DateTime)temp;

                temp = reader["SnoozeTimeUTC"];
                if (temp == DBNull.Value)
                    SnoozeTimeUTC = null;
                else
                    SnoozeTimeUTC = (DateTime?)temp;
            }
            else
            {
                // The SQL Server branch casts directly, so ReminderID must come back as an int and
                // Subject, BodyText and TimeOccurredUTC must be non-null; a DBNull in any of them
                // makes the cast throw InvalidCastException.
                ReminderID = (Int32)reader["ReminderID"];

                temp = reader["UserID"];
                if (temp == DBNull.Value)
                    UserID = null;
                else
                    UserID = (Int32?)temp;


                Subject = (string)reader["Subject"];

                BodyText = (string)reader["BodyText"];

                TimeOccurredUTC = (DateTime)reader["TimeOccurredUTC"];

                temp = reader["SnoozeTimeUTC"];
                if (temp == DBNull.Value)
                    SnoozeTimeUTC = null;
                else
                    SnoozeTimeUTC = (DateTime?)temp;
            }

            // Marks the object as loaded so a later Save updates instead of inserting; the flags
            // raised by the setters above are then lowered.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion

        #region Query to List Functions

        #region Query Functions

        /// <summary>
        /// Only MySQLDirect uses the MySQL path; any other type, including one not otherwise
        /// handled, goes to SQL Server. No custom fields are read.
        /// </summary>
        public static List<EventReminderEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<EventReminderEntity> returnList = null;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    returnList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    returnList = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
            return returnList;
        }

        public static List<EventReminderEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            // An empty result gives an empty list, never null.
            List<EventReminderEntity> returnList = new List<EventReminderEntity>();

            using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    var rowEnt = new EventReminderEntity();
                    rowEnt.FillRow(reader);
                    // Each name in extras must be a column in the result, or the reader throws.
                    // The value, DBNull included, is stored as read in htExtras.
                    foreach (var ex in extras)
                    {
                        rowEnt.htExtras[ex] = reader[ex];
                    }

                    returnList.Add(rowEnt);
                }
            }
            return returnList;
        }

        public static List<EventReminderEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<EventReminderEntity> returnList = new List<EventReminderEntity>();
            // The SQL Server-style query and parameters are passed to
            // ConvertParametersToMySQLDirect, and the command below is built only from the query
            // and parameters it returns.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            CoreLab.MySql.MySqlConnection mysqlConn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                mysqlConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                mysqlConn.Open();

                cmd = new CoreLab.MySql.MySqlCommand(converted.query, mysqlConn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, converted.parameters);

                reader = cmd.ExecuteReader();
                // Each row gets a new entity, filled the same way as the SQL Server path, so
                // results from both databases look alike to callers.
                while (reader.Read())
                {
                    var rowEnt = new EventReminderEntity();
                    rowEnt.FillRow(reader);
                    foreach (var ex in extras)
                    {
                        rowEnt.htExtras[ex] = reader[ex];
                    }

                    returnList.Add(rowEnt);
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

                if (mysqlConn != null)
                {
                    mysqlConn.Close();
                    mysqlConn.Dispose();
                }
            }

            return returnList;
        }

        /// <summary>
        /// Like GetListFromQuery but copies the named extra columns into each entity's custom
        /// fields; an unhandled type falls back to SQL Server.
        /// </summary>
        public static List<EventReminderEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<EventReminderEntity> returnList;

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnList = GetListFromQuery_SQL(query, extras, parameters);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;

                    default:
                        returnList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return returnList;
        }

        /// <summary>
        /// Builds the whole result list and keeps only the first row, so with more than one match
        /// the query's order decides which row is returned. For a type other than the two handled,
        /// the list stays empty and null is returned.
        /// </summary>
        public static EventReminderEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<EventReminderEntity> returnList = new List<EventReminderEntity>();

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnList = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            return (returnList.Count == 0) ? null : returnList[0];
        }
        #endregion
        #endregion

        #region GetAll Functions

        public static List<EventReminderEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// orderby is appended as raw SQL text after " order by "; with null or empty no order
        /// clause is added.
        /// </summary>
        public static List<EventReminderEntity> GetAll(string orderby)
        {
            string orderBySql = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                orderBySql = " order by " + orderby;
            }

            return GetListFromQuery("select * from " + TableName + orderBySql);
        }

        /// <summary>
        /// Loads every row through GetAll and keys it by ReminderID; a later row with the same key
        /// replaces the earlier one.
        /// </summary>
        public static Dictionary<int, EventReminderEntity> GetDictionary()
        {
            var dict = new Dictionary<int, EventReminderEntity>();
            var list = GetAll();
            foreach (EventReminderEntity ent in list)
            {
                dict[ent.ReminderID] = ent;
            }

            return dict;
        }
        #endregion

        #region GetListByPage Functions

        public static List<EventReminderEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
        {
            // pageindex is zero-based: page 2 with pagesize 10 skips 20 rows and takes 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// select, from, where and orderby are placed into the SQL as text and only parms are sent
        /// as parameters. totalItems is the full number of matching rows, not the size of the
        /// returned page.
        /// </summary>
        public static List<EventReminderEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
        {
            totalItems = 0;

            // Both paths need the order: it is passed to ConvertToRangedQuery and used in the
            // fallback's order by clause.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // Copied once so the same parameters can be passed as new arrays to both the count
            // query and the data query.
            List<System.Data.SqlClient.SqlParameter> paramList = new List<System.Data.SqlClient.SqlParameter>(parms);


            StringBuilder sbQuery = new StringBuilder();
            sbQuery.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sbQuery.AppendFormat("where {0} ", where);
            }

            // A null or empty result from ConvertToRangedQuery selects the in-memory fallback
            // below.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                sbQuery.Length = 0;
                // The count query reuses from and where but not select or order by, so totalItems
                // counts every matching row.
                sbQuery.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    sbQuery.AppendFormat("where {0} ", where);
                }

                totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), paramList.ToArray());

                return GetListFromQuery(rangedQuery, paramList.ToArray());
            }
            else
            {
                // The fallback fetches every matching row in order and slices the page out in
                // memory.
                sbQuery.Length = 0;
                sbQuery.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                {
                    sbQuery.AppendFormat("where {0} ", where);
                }
                if (!string.IsNullOrEmpty(orderby))
                {
                    sbQuery.AppendFormat("order by {0} ", orderby);
                }

                List<EventReminderEntity> retEntities = new List<EventReminderEntity>(GetListFromQuery(sbQuery.ToString(), paramList.ToArray()));
                int startRow = skip;

                // With skip 30 and 25 matching rows, an empty list is returned and totalItems
                // stays 0.
                if (startRow >= retEntities.Count)
                    return new List<EventReminderEntity>();

                // With 25 matching rows, skip 20 and take 10: rowCount = min(10, 25 - 20) = 5, so
                // rows 20 to 24 are returned with totalItems 25.
                int rowCount = Math.Min(take, retEntities.Count - startRow);
                List<EventReminderEntity> retList = new List<EventReminderEntity>();
                retList.AddRange(retEntities.GetRange(startRow, rowCount));
                totalItems = retEntities.Count;

                return retList;
            }
        }
        #endregion

        // Functions for F_K 
        #region GetByUserID Functions

        public static List<EventReminderEntity> GetByUserID(int? UserID_In)
        {
            // Uses the foreign key column; the result list is empty when no reminder has that
            // user.
            return GetListFromQuery("select * from " + TableName + " where UserID = @id", new System.Data.SqlClient.SqlParameter("@id", UserID_In));
        }

        public static List<EventReminderEntity> GetByUserID(int? UserID_In, string orderBy)
        {
            // orderBy is always appended as raw SQL after the where clause, so unlike GetAll it
            // must not be null or empty.
            return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", UserID_In));
        }
        #endregion

    }
}
