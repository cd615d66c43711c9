/*
 * Maps one row of the ChatChannels table to an object and back, for either SQL Server or a direct
 * MySQL connection, choosing the path from DataLayerGenerator_Settings on every call. Property
 * setters raise per-column change flags, and loading or saving clears them again. IsNewRow decides
 * whether Save inserts a row and reads back the generated ChatChannelID, or updates the existing
 * row by that ID. Static readers run a query and turn each result row into a ChatChannelEntity
 * through FillRow, optionally copying extra columns into a case-insensitive custom-field map.
 * Paging either uses a ranged query from DataLayerShortcut or reads every row and slices the list
 * in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;
using CoreLab.MySql;
using System.Diagnostics;

namespace BridaNix.Data
{
    /// <summary>
    /// Holds one chat channel row: ten column fields, a change flag per column, a new-row marker
    /// that steers Save, and a bag of extra query columns that don't map to properties.
    /// </summary>
    [Serializable]
    public class ChatChannelEntityBase : EntityBase
    {
        #region private properties
        /// <summary>
        /// True until the object has been filled from the database or inserted; Save_SQL and
        /// Save_MySQLDirect insert while it is true and update once it is false, and Clear sets it
        /// back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        /// <summary>
        /// Extra columns copied from a query by name, looked up ignoring case, so "Rank" and "RANK"
        /// reach the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ChatChannelID;
        /// <summary>
        /// Each changeFlag_ field is set by its property setter when a different value is assigned,
        /// and no setter resets it; only ClearChangedFlags does, so a value changed and then
        /// changed back still reads as changed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatChannelID = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ChatChannelName = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatChannelName = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DateCreatedUTC = DateTime.MinValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateCreatedUTC = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DateModifiedUTC = DateTime.MinValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateModifiedUTC = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _DateEndedUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateEndedUTC = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _DateDeletedUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateDeletedUTC = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _DateInactiveUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateInactiveUTC = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean _IsEnabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsEnabled = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean _IsShortLivedChannel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsShortLivedChannel = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _StartedBy = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_StartedBy = false;
        #endregion

        #region properties
        /// <summary>
        /// SQL Server gets the schema-qualified, bracketed name "[dbo].[" + prefix +
        /// "ChatChannels]", while other databases get the bare prefix + "ChatChannels"; every query
        /// in this class concatenates this value.
        /// </summary>
        public static string TableName
        {
            get { return (DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" + Constants.DBPrefix + "ChatChannels]" : Constants.DBPrefix + "ChatChannels"); }
        }
        /// <summary>
        /// Zero is also the ID that Clear assigns, so a freshly cleared object carries this value
        /// until a load or insert sets a real ID.
        /// </summary>
        public const int DBNOKEY = 0;

        public int ChatChannelID { [DebuggerStepThrough] get { return _ChatChannelID; } [DebuggerStepThrough] set { if (value != _ChatChannelID) { changeFlag_ChatChannelID = true; } _ChatChannelID = value; } }

        /// <summary>
        /// Once the flag is set, the comparison is skipped and the value is simply stored;
        /// StartedBy follows the same pattern.
        /// </summary>
        public String ChatChannelName { [DebuggerStepThrough] get { return _ChatChannelName; } [DebuggerStepThrough] set { if (!changeFlag_ChatChannelName && value != _ChatChannelName) { changeFlag_ChatChannelName = true; } _ChatChannelName = value; } }

        public DateTime DateCreatedUTC { [DebuggerStepThrough] get { return _DateCreatedUTC; } [DebuggerStepThrough] set { if (value != _DateCreatedUTC) { changeFlag_DateCreatedUTC = true; } _DateCreatedUTC = value; } }

        public DateTime DateModifiedUTC { [DebuggerStepThrough] get { return _DateModifiedUTC; } [DebuggerStepThrough] set { if (value != _DateModifiedUTC) { changeFlag_DateModifiedUTC = true; } _DateModifiedUTC = value; } }

        public DateTime? DateEndedUTC { [DebuggerStepThrough] get { return _DateEndedUTC; } [DebuggerStepThrough] set { if (value != _DateEndedUTC) { changeFlag_DateEndedUTC = true; } _DateEndedUTC = value; } }

        public DateTime? DateDeletedUTC { [DebuggerStepThrough] get { return _DateDeletedUTC; } [DebuggerStepThrough] set { if (value != _DateDeletedUTC) { changeFlag_DateDeletedUTC = true; } _DateDeletedUTC = value; } }

        public DateTime? DateInactiveUTC { [DebuggerStepThrough] get { return _DateInactiveUTC; } [DebuggerStepThrough] set { if (value != _DateInactiveUTC) { changeFlag_DateInactiveUTC = true; } _DateInactiveUTC = value; } }

        public Boolean IsEnabled { [DebuggerStepThrough] get { return _IsEnabled; } [DebuggerStepThrough] set { if (value != _IsEnabled) { changeFlag_IsEnabled = true; } _IsEnabled = value; } }

        public Boolean IsShortLivedChannel { [DebuggerStepThrough] get { return _IsShortLivedChannel; } [DebuggerStepThrough] set { if (value != _IsShortLivedChannel) { changeFlag_IsShortLivedChannel = true; } _IsShortLivedChannel = value; } }

        public String StartedBy { [DebuggerStepThrough] get { return _StartedBy; } [DebuggerStepThrough] set { if (!changeFlag_StartedBy && value != _StartedBy) { changeFlag_StartedBy = true; } _StartedBy = value; } }
        #endregion

        #region GetColumnNames
        /// <summary>
        /// Prefixes every column with the given table name and a dot, or with nothing when it is
        /// null or empty; for example GetColumnNames("c") yields
        /// "c.[ChatChannelID],c.[ChatChannelName],..." and GetColumnNames(null) yields
        /// "[ChatChannelID],[ChatChannelName],...". The square brackets are always emitted,
        /// whatever the database type.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[ChatChannelID],{0}[ChatChannelName],{0}[DateCreatedUTC],{0}[DateModifiedUTC],{0}[DateEndedUTC],{0}[DateDeletedUTC],{0}[DateInactiveUTC],{0}[IsEnabled],{0}[IsShortLivedChannel],{0}[StartedBy]", (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }
        #endregion

        #region get/add custom fields
        /// <summary>
        /// Returns null both when the name was never stored and when a stored value was itself
        /// null, so callers cannot tell those cases apart.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object o = null;
            htExtras.TryGetValue(fieldName, out o);
            return o;
        }

        /// <summary>
        /// Overwrites any existing entry with the same name under a case-insensitive match, instead
        /// of throwing as Dictionary.Add would.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
        #endregion

        #region Clear
        /// <summary>
        /// Resets every column to its default through the setters, which raises change flags for
        /// the fields that differed; ClearChangedFlags then wipes those flags, and IsNewRow is
        /// restored so the next Save inserts instead of updating. htExtras is left as it is.
        /// </summary>
        public void Clear()
        {
            ChatChannelID = 0;
            ChatChannelName = String.Empty;
            DateCreatedUTC = DateTime.MinValue;
            DateModifiedUTC = DateTime.MinValue;
            DateEndedUTC = null;
            DateDeletedUTC = null;
            DateInactiveUTC = null;
            IsEnabled = false;
            IsShortLivedChannel = false;
            StartedBy = String.Empty;

            // Must come after the assignments above, because those setter calls are what raised
            // the flags.
            ClearChangedFlags();
            IsNewRow = true;
        }

        #endregion

        #region ClearChangedFlags
        /// <summary>
        /// Resets all ten column flags; Save, Load and FillRow each call it once the object matches
        /// the database row.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_ChatChannelID = false;
            changeFlag_ChatChannelName = false;
            changeFlag_DateCreatedUTC = false;
            changeFlag_DateModifiedUTC = false;
            changeFlag_DateEndedUTC = false;
            changeFlag_DateDeletedUTC = false;
            changeFlag_DateInactiveUTC = false;
            changeFlag_IsEnabled = false;
            changeFlag_IsShortLivedChannel = false;
            changeFlag_StartedBy = false;
        }

        #endregion

        #region FillMySQLParams (static)
        /// <summary>
        /// A null params array adds nothing; otherwise each parameter is appended in order to the
        /// command's collection.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
        #endregion

        #region static Delete
        /// <summary>
        /// Removes the row with the given ID through DataLayerShortcut; no entity instance is
        /// touched, so an object loaded with that ID keeps IsNewRow false.
        /// </summary>
        protected static void Delete(int ChatChannelID_In)
{

            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ChatChannelID=@chatchannelid", new SqlParameter("@chatchannelid", ChatChannelID_In));
        }
        #endregion

        #region Save
        /// <summary>
        /// Writes every column, whatever the change flags say, through the branch matching the
        /// configured database type; for any other type nothing is written, but the flags are still
        /// cleared. Everything runs inside a DataLayerImpersonate scope that is disposed when the
        /// block ends.
        /// </summary>
        public virtual void Save()
        {
            //fix impersonation problem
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
                // Runs only after the chosen save method returns; if it throws, the flags keep
                // showing the unsaved changes.
                ClearChangedFlags();
            }
        }

        /// <summary>
        /// Insert sends all columns except the ID and reads the new identity in the same batch;
        /// update writes all columns and matches on ChatChannelID.
        /// </summary>
        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // Null nullable dates go as DBNull.Value so the column is stored as NULL; the
                // trailing "select Scope_Identity()" returns the ID generated by this insert's
                // scope as a one-row result.
                System.Data.SqlClient.SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + TableName + " ([ChatChannelName], [DateCreatedUTC], [DateModifiedUTC], [DateEndedUTC], [DateDeletedUTC], [DateInactiveUTC], [IsEnabled], [IsShortLivedChannel], [StartedBy]) values (@ChatChannelName, @DateCreatedUTC, @DateModifiedUTC, @DateEndedUTC, @DateDeletedUTC, @DateInactiveUTC, @IsEnabled, @IsShortLivedChannel, @StartedBy);  select Scope_Identity() as ChatChannelID;",
                    new SqlParameter("@ChatChannelName", ChatChannelName)
                    , new SqlParameter("@DateCreatedUTC", DateCreatedUTC)
                    , new SqlParameter("@DateModifiedUTC", DateModifiedUTC)
                    , (DateEndedUTC.HasValue ? new SqlParameter("@DateEndedUTC", DateEndedUTC) : new SqlParameter("@DateEndedUTC", DBNull.Value))
                    , (DateDeletedUTC.HasValue ? new SqlParameter("@DateDeletedUTC", DateDeletedUTC) : new SqlParameter("@DateDeletedUTC", DBNull.Value))
                    , (DateInactiveUTC.HasValue ? new SqlParameter("@DateInactiveUTC", DateInactiveUTC) : new SqlParameter("@DateInactiveUTC", DBNull.Value))
                    , new SqlParameter("@IsEnabled", IsEnabled)
                    , new SqlParameter("@IsShortLivedChannel", IsShortLivedChannel)
                    , new SqlParameter("@StartedBy", StartedBy)
                    );
                using (reader)
                {
                    // The batch yields exactly one row, so one Read positions the reader on the
                    // new ID; it is parsed through ToString because Scope_Identity returns a
                    // decimal, not an int.
                    reader.Read();
                    ChatChannelID = Int32.Parse(reader["ChatChannelID"].ToString());
                }
                // From here on, a second Save on this object becomes an update of the row just
                // inserted.
                IsNewRow = false;
            }
            else
            {
                // ChatChannelID is used only in the where clause, so the row's key is never
                // rewritten; if no row has that ID, nothing changes and no error is raised.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [ChatChannelName]=@ChatChannelName, [DateCreatedUTC]=@DateCreatedUTC, [DateModifiedUTC]=@DateModifiedUTC, [DateEndedUTC]=@DateEndedUTC, [DateDeletedUTC]=@DateDeletedUTC, [DateInactiveUTC]=@DateInactiveUTC, [IsEnabled]=@IsEnabled, [IsShortLivedChannel]=@IsShortLivedChannel, [StartedBy]=@StartedBy where [ChatChannelID] = @ChatChannelID",
                    new SqlParameter("@ChatChannelName", ChatChannelName)
                    , new SqlParameter("@DateCreatedUTC", DateCreatedUTC)
                    , new SqlParameter("@DateModifiedUTC", DateModifiedUTC)
                    , (DateEndedUTC.HasValue ? new SqlParameter("@DateEndedUTC", DateEndedUTC) : new SqlParameter("@DateEndedUTC", DBNull.Value))
                    , (DateDeletedUTC.HasValue ? new SqlParameter("@DateDeletedUTC", DateDeletedUTC) : new SqlParameter("@DateDeletedUTC", DBNull.Value))
                    , (DateInactiveUTC.HasValue ? new SqlParameter("@DateInactiveUTC", DateInactiveUTC) : new SqlParameter("@DateInactiveUTC", DBNull.Value))
                    , new SqlParameter("@IsEnabled", IsEnabled)
                    , new SqlParameter("@IsShortLivedChannel", IsShortLivedChannel)
                    , new SqlParameter("@StartedBy", StartedBy)
                    , new SqlParameter("@ChatChannelID", ChatChannelID));
            }
        }

        /// <summary>
        /// Opens its own connection for each call and always disposes the command and closes the
        /// connection in the finally block, whichever branch ran or threw.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection MyConn = null;
            MySqlCommand MyComm = null;
            try
            {

                if (IsNewRow)
                {
// The insert and the read of MyComm.InsertId run while holding the shared ensureNoOtherSaves lock,
// so any other code locking the same object waits until the new ID has been captured.
lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
{
                    //Insert
                    MyConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    MyConn.Open();
                    MyComm = new MySqlCommand("insert into " + TableName + " (ChatChannelName, DateCreatedUTC, DateModifiedUTC, DateEndedUTC, DateDeletedUTC, DateInactiveUTC, IsEnabled, IsShortLivedChannel, StartedBy) values (@ChatChannelName, @DateCreatedUTC, @DateModifiedUTC, @DateEndedUTC, @DateDeletedUTC, @DateInactiveUTC, @IsEnabled, @IsShortLivedChannel, @StartedBy)", MyConn);

                    MyComm.CommandType = CommandType.Text;
                    MyComm.Parameters.Add("@ChatChannelName", ChatChannelName);
                    MyComm.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
                    MyComm.Parameters.Add("@DateModifiedUTC", DateModifiedUTC);
                    // A null nullable date becomes DBNull.Value so MySQL stores NULL rather than a
                    // default date; the same pattern follows for the deleted and inactive dates.
                    if (DateEndedUTC == null)
                        MyComm.Parameters.Add("@DateEndedUTC", DBNull.Value);
                    else
                        MyComm.Parameters.Add("@DateEndedUTC", DateEndedUTC);
                    if (DateDeletedUTC == null)
                        MyComm.Parameters.Add("@DateDeletedUTC", DBNull.Value);
                    else
                        MyComm.Parameters.Add("@DateDeletedUTC", DateDeletedUTC);
                    if (DateInactiveUTC == null)
                        MyComm.Parameters.Add("@DateInactiveUTC", DBNull.Value);
                    else
                        MyComm.Parameters.Add("@DateInactiveUTC", DateInactiveUTC);
                    // Booleans are sent as 1 or 0 instead of true or false; for example IsEnabled
                    // true becomes 1.
                    MyComm.Parameters.Add("@IsEnabled", (IsEnabled == true ? 1 : 0));
                    MyComm.Parameters.Add("@IsShortLivedChannel", (IsShortLivedChannel == true ? 1 : 0));
                    MyComm.Parameters.Add("@StartedBy", StartedBy);
                    MyComm.ExecuteNonQuery();

                    // InsertId is the auto-increment value generated by the insert just executed
                    // on this command's connection, converted to int.
                    ChatChannelID = Convert.ToInt32(MyComm.InsertId);
					}
                    // Set outside the lock, and only when no exception was thrown above, so a
                    // failed insert leaves the object marked as new.
                    IsNewRow = false;
                }
                else
                {
                    // The update path takes no lock; it builds its own connection and writes every
                    // column matched by ChatChannelID.
                    MyConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    MyConn.Open();
                    MyComm = new MySqlCommand("update " + TableName + " set ChatChannelName=@ChatChannelName, DateCreatedUTC=@DateCreatedUTC, DateModifiedUTC=@DateModifiedUTC, DateEndedUTC=@DateEndedUTC, DateDeletedUTC=@DateDeletedUTC, DateInactiveUTC=@DateInactiveUTC, IsEnabled=@IsEnabled, IsShortLivedChannel=@IsShortLivedChannel, StartedBy=@StartedBy where ChatChannelID = @ChatChannelID", MyConn);

                    MyComm.CommandType = CommandType.Text;
                    MyComm.Parameters.Add("@ChatChannelID", ChatChannelID);
                    MyComm.Parameters.Add("@ChatChannelName", ChatChannelName);
                    MyComm.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
                    MyComm.Parameters.Add("@DateModifiedUTC", DateModifiedUTC);
                    if (DateEndedUTC == null)
                        MyComm.Parameters.Add("@DateEndedUTC", DBNull.Value);
                    else
                        MyComm.Parameters.Add("@DateEndedUTC", DateEndedUTC);
                    if (DateDeletedUTC == null)
                        MyComm.Parameters.Add("@DateDeletedUTC", DBNull.Value);
                    else
                        MyComm.Parameters.Add("@DateDeletedUTC", DateDeletedUTC);
                    if (DateInactiveUTC == null)
                        MyComm.Parameters.Add("@DateInactiveUTC", DBNull.Value);
                    else
                        MyComm.Parameters.Add("@DateInactiveUTC", DateInactiveUTC);
                    MyComm.Parameters.Add("@IsEnabled", (IsEnabled == true ? 1 : 0));
                    MyComm.Parameters.Add("@IsShortLivedChannel", (IsShortLivedChannel == true ? 1 : 0));
                    MyComm.Parameters.Add("@StartedBy", StartedBy);
                    MyComm.ExecuteNonQuery();
                }
            }
            finally
            {
                // The command is disposed before the connection is closed; either may still be
                // null if the failure came before it was created.
                if (MyComm != null)
                {
                    MyComm.Dispose();
                }
                if (MyConn != null)
                {
                    MyConn.Close();
                    MyConn.Dispose();
                }
            }

        }
        #endregion

        #region Load
        /// <summary>
        /// Returns true only when a row with that ID was found and copied in; false leaves the
        /// object untouched, as well as when the database type matches neither branch. Flags are
        /// cleared on both outcomes.
        /// </summary>
        private bool Load(int ChatChannelID_In)
        {
            bool res = false;
            //fix impersonation problem
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    res = Load_SQL(ChatChannelID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    res = Load_MySQLDirect(ChatChannelID_In);
                }
            }

            ClearChangedFlags();
            return res;
        }

        /// <summary>
        /// Clear runs only after a row is known to exist, so a missing ID does not wipe values
        /// already on the object.
        /// </summary>
        private bool Load_SQL(int ChatChannelID_In)
        {
            System.Data.SqlClient.SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [ChatChannelID] = @ChatChannelID", new SqlParameter("@ChatChannelID", ChatChannelID_In));
            using (reader)
            {
                if (!reader.Read())
                {
                    // Returning from inside the using block still disposes the reader.
                    return false;
                }
                Clear();

                // FillRow sets IsNewRow back to false after Clear set it to true, so a later Save
                // updates this row.
                FillRow(reader);
            }
            return true;
        }

        /// <summary>
        /// Same flow as Load_SQL over a direct MySQL connection; the finally block closes the
        /// reader, command and connection on every path, including the early false return.
        /// </summary>
        private bool Load_MySQLDirect(int ChatChannelID_In)
        {
            MySqlConnection MyConn = null;
            MySqlCommand MyComm = null;
            MySqlDataReader reader = null;
            try
            {
                MyConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                MyConn.Open();
                MyComm = new MySqlCommand("select * from " + TableName + " where ChatChannelID = @ChatChannelID", MyConn);
                MyComm.CommandType = CommandType.Text;
                FillMySQLParams(MyComm, new MySqlParameter("@ChatChannelID", ChatChannelID_In));
                reader = MyComm.ExecuteReader();
                // The null check keeps a missing reader from throwing here; with no row found,
                // nothing on the object is changed.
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
                if (MyComm != null)
                {
                    MyComm.Dispose();
                }
                if (MyConn != null)
                {
                    MyConn.Close();
                    MyConn.Dispose();
                }
            }

            return true;
        }
        #endregion

        #region static Get methods

        /// <summary>
        /// Builds a fresh ChatChannelEntity and loads it through the database-specific Load path; a
        /// missing ID gives null instead of an empty object.
        /// </summary>
        public static ChatChannelEntity Get(int ChatChannelID_In)
        {
            ChatChannelEntity retVal = new ChatChannelEntity();
            bool bSuccess = retVal.Load(ChatChannelID_In);
            if (!bSuccess)
            {
                retVal = null;
            }
            return retVal;
        }

        public static ChatChannelEntity GetByChatChannelID(int ChatChannelID_In)
        {
            return GetItemFromQuery("select * from " + TableName + " where ChatChannelID = @id", new SqlParameter("@id", ChatChannelID_In));
        }

        #endregion

        #region FillDataRow
        /// <summary>
        /// Copies the reader's current row into the properties, then marks the object as existing
        /// and clears the flags that the setter calls raised. The MySQL branch maps DBNull to the
        /// default values Clear uses; the SQL Server branch casts ID, name, created and modified
        /// dates and StartedBy directly, so a DBNull in one of those columns throws
        /// InvalidCastException.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object o;
                o = reader["ChatChannelID"];
                if (o == System.DBNull.Value)
                {
                    ChatChannelID = 0;
                }
                else
                {
                    // Convert.ToInt32 accepts whatever numeric type the MySQL provider returns,
                    // such as long or uint, where a direct (int) cast of the boxed value would
                    // throw.
                    ChatChannelID = Convert.ToInt32(o);
                }

                o = reader["ChatChannelName"];
                if (o == System.DBNull.Value)
                {
                    ChatChannelName = String.Empty;
                }
                else
                {
                    ChatChannelName = o.ToString();
                }

                o = reader["DateCreatedUTC"];
                if (o == System.DBNull.Value)
                {
                    DateCreatedUTC = DateTime.MinValue;
                }
                else
                {
                    DateCreatedUTC = (DateTime)o;
                }
                o = reader["DateModifiedUTC"];
                if (o == System.DBNull.Value)
                {
                    DateModifiedUTC = DateTime.MinValue;
                }
                else
                {
                    DateModifiedUTC = (DateTime)o;
                }
                o = reader["DateEndedUTC"];
                if (o == System.DBNull.Value)
                {
                    DateEndedUTC = null;
                }
                else
                {
                    DateEndedUTC = (DateTime)o;
                }
                o = reader["DateDeletedUTC"];
                if (o == System.DBNull.Value)
                {
                    DateDeletedUTC = null;
                }
                else
                {
                    DateDeletedUTC = (DateTime)o;
                }
                o = reader["DateInactiveUTC"];
                if (o == System.DBNull.Value)
                {
                    DateInactiveUTC = null;
                }
                else
                {
                    DateInactiveUTC = (DateTime)o;
                }
                o = reader["IsEnabled"];
                if (o == System.DBNull.Value)
                {
                    IsEnabled = false;
                }
                else
                {
                    // Convert.ToBoolean turns the numeric form MySQL may return into a bool, so a
                    // stored 1 reads back as true and 0 as false.
                    IsEnabled = Convert.ToBoolean(o);
                }

                o = reader["IsShortLivedChannel"];
                if (o == System.DBNull.Value)
                {
                    IsShortLivedChannel = false;
                }
                else
                {
                    IsShortLivedChannel = Convert.ToBoolean(o);
                }

                o = reader["StartedBy"];
                if (o == System.DBNull.Value)
                {
                    StartedBy = String.Empty;
                }
                else
                {
                    StartedBy = o.ToString();
                }

            }
            else
            {
                // A direct unboxing cast requires the column to come back as exactly int; a
                // different numeric type or DBNull throws.
                ChatChannelID = (int)(reader["ChatChannelID"]);
                ChatChannelName = (String)(reader["ChatChannelName"]);
                DateCreatedUTC = (DateTime)(reader["DateCreatedUTC"]);
                DateModifiedUTC = (DateTime)(reader["DateModifiedUTC"]);
                // Only the three nullable dates are checked for DBNull on this path; each becomes
                // null when the column is NULL.
                object odEnded = reader["DateEndedUTC"];
                if (odEnded == System.DBNull.Value)
                {
                    DateEndedUTC = null;
                }
                else
                {
                    DateEndedUTC = (DateTime)odEnded;
                }

                object odDeleted = reader["DateDeletedUTC"];
                if (odDeleted == System.DBNull.Value)
                {
                    DateDeletedUTC = null;
                }
                else
                {
                    DateDeletedUTC = (DateTime)odDeleted;
                }

                object odInactive = reader["DateInactiveUTC"];
                if (odInactive == System.DBNull.Value)
                {
                    DateInactiveUTC = null;
                }
                else
                {
                    DateInactiveUTC = (DateTime)odInactive;
                }

                // Convert.ToBoolean accepts either a bit column returned as bool or a numeric 0/1
                // value.
                IsEnabled = Convert.ToBoolean(reader["IsEnabled"]);
                IsShortLivedChannel = Convert.ToBoolean(reader["IsShortLivedChannel"]);
                StartedBy = (String)(reader["StartedBy"]);
            }
            // FillRow is the point where a row becomes "existing", which is why Load_SQL can call
            // Clear before it.
            IsNewRow = false;
            ClearChangedFlags();
        }

        /// <summary>
        /// Runs a caller-supplied query with no extra columns: MySQL gets the converted path, and
        /// every other database type, not only SqlServer, takes the SQL Server path.
        /// </summary>
        public static List<ChatChannelEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<ChatChannelEntity> ret;
            //fix impersonation problem
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                }
                else
                {
                    ret = GetListFromQuery_SQL(query, new string[] { }, parameters);
                }
            }
            return ret;
        }

        /// <summary>
        /// Each row becomes a new ChatChannelEntity through FillRow, so the query must return all
        /// ten columns under these names; each name in extras is also copied from the row into
        /// htExtras, and a name missing from the result makes the reader's indexer throw.
        /// </summary>
        public static List<ChatChannelEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<ChatChannelEntity> retVal = new List<ChatChannelEntity>();
            using (System.Data.SqlClient.SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    ChatChannelEntity newChatChannel = new ChatChannelEntity();
                    newChatChannel.FillRow(reader);

                    //any extra columns to add into each row?
                    foreach (string s in extras)
                    {
                        newChatChannel.htExtras[s] = reader[s];
                    }


                    retVal.Add(newChatChannel);
                }
            }
            return retVal;
        }

        public static List<ChatChannelEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<ChatChannelEntity> retVal = new List<ChatChannelEntity>();
            // ConvertParametersToMySQLDirect turns the query text and SqlParameters into the MySQL
            // form, and the query and parameters used below both come from its result, not from
            // the caller's arguments.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);


            MySqlConnection MyConn = null;
            MySqlCommand MyComm = null;
            MySqlDataReader reader = null;
            try
            {


                MyConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                MyConn.Open();
                MyComm = new MySqlCommand(data.query, MyConn);
                MyComm.CommandType = CommandType.Text;
                FillMySQLParams(MyComm, data.parameters);
                reader = MyComm.ExecuteReader();

                // The reader is used without a null check here, unlike in Load_MySQLDirect.
                while (reader.Read())
                {
                    ChatChannelEntity newChatChannel = new ChatChannelEntity();
                    newChatChannel.FillRow(reader);

                    //any extra columns to add into each row?
                    foreach (string s in extras)
                    {
                        // Extras are read by the caller's names on the same row as FillRow, before
                        // the reader moves on.
                        newChatChannel.htExtras[s] = reader[s];
                    }

                    retVal.Add(newChatChannel);
                }

            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (MyComm != null)
                {
                    MyComm.Dispose();
                }
                if (MyConn != null)
                {
                    MyConn.Close();
                    MyConn.Dispose();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same dispatch as GetListFromQuery, but passes the caller's extra column names so they
        /// show up in each entity's htExtras, readable through GetCustomField.
        /// </summary>
        public static List<ChatChannelEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<ChatChannelEntity> ret;
            //fix impersonation problem
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        ret = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Only SqlServer and MySQLDirect run the query; any other type leaves the list empty and
        /// gives null. Every matching row is still materialised, and only the first one is
        /// returned.
        /// </summary>
        public static ChatChannelEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<ChatChannelEntity> ret = new List<ChatChannelEntity>();
            //fix impersonation problem
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        ret = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            if (ret.Count == 0)
                return null;
            return ret[0];
        }

        /// <summary>
        /// Equivalent to GetAll with no ordering, so the row order is whatever the database
        /// returns.
        /// </summary>
        public static List<ChatChannelEntity> GetAll()
        {
            return GetAll(null);
        }
        /// <summary>
        /// The orderby text is appended as written, so for example "ChatChannelName desc" gives
        /// "select * from &lt;table&gt; order by ChatChannelName desc"; null or empty adds no order
        /// by clause.
        /// </summary>
        public static List<ChatChannelEntity> GetAll(string orderby)
        {
            string strOrderBy = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                strOrderBy = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + strOrderBy);
        }

        /// <summary>
        /// Indexes every row by ChatChannelID; if two rows share an ID, the later one in the list
        /// overwrites the earlier instead of Add throwing.
        /// </summary>
        public static Dictionary<int, ChatChannelEntity> GetDictionary()
        {
            Dictionary<int, ChatChannelEntity> retVal = new Dictionary<int, ChatChannelEntity>();
            List<ChatChannelEntity> itemList = GetAll();
            foreach (ChatChannelEntity item in itemList)
            {
                //ignore duplicates
                retVal[item.ChatChannelID] = item;
            }
            return retVal;
        }

        /// <summary>
        /// Turns a zero-based page into a skip count; for example pageindex 2 with pagesize 10
        /// gives skip 20 and take 10, meaning rows 21 to 30.
        /// </summary>
        public static List<ChatChannelEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        /// <summary>
        /// Requires orderby so the paging is stable. When DataLayerShortcut can build a ranged
        /// query, a separate count query fills totalItems and one ranged query fetches the page.
        /// Otherwise every matching row is read and the page is cut in memory.
        /// </summary>
        public static List<ChatChannelEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            //require order by
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            //convert to params list that we can add
            List<SqlParameter> originalParameters = new List<SqlParameter>(parms);

            //get query/count query
            StringBuilder sbQuery = new StringBuilder();

            //first, try converting to a ranged query
            sbQuery.AppendFormat("select {1} from {0} ", from, select);
            // The where text is inserted as given, and the same parameter array serves both the
            // count query and the data query.
            if (!string.IsNullOrEmpty(where))
                sbQuery.AppendFormat("where {0} ", where);
            // An empty or null result means no ranged form could be built, which sends control to
            // the in-memory branch below.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);

            if (!string.IsNullOrEmpty(rangedQuery))
            {
                // The builder is reused: its length is reset so the count query starts empty.
                sbQuery.Length = 0;
                sbQuery.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sbQuery.AppendFormat("where {0} ", where);
                // Runs the count with the same from and where text and the same parameters, so
                // totalItems counts all matches and not just this page.
                totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), originalParameters.ToArray());

                //convertion sucessful, so we can do this all in one query
                return GetListFromQuery(rangedQuery, originalParameters.ToArray());
            }
            else
            {
                //convertion NOT possible, do it manually

                sbQuery.Length = 0;
                // Rebuilds the full query, this time with the order by, so the in-memory slice
                // follows the requested order.
                sbQuery.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sbQuery.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    sbQuery.AppendFormat("order by {0} ", orderby);

                //execute query -- note, this does not use the range attributes
                List<ChatChannelEntity> entireResult = new List<ChatChannelEntity>(GetListFromQuery(sbQuery.ToString(), originalParameters.ToArray()));

                //Get Items based on range
                int start = skip;
                // If skip lies past the last row, an empty list is returned before totalItems is
                // set, so it stays 0; for example 25 rows with skip 30 gives an empty list and
                // totalItems 0.
                if (start >= entireResult.Count)
                {
                    return new List<ChatChannelEntity>();
                }
                // Takes at most the rows left after start; for example 25 rows with skip 20 and
                // take 10 gives Math.Min(10, 5) = 5 rows, and totalItems 25.
                int copyAmount = Math.Min(take, entireResult.Count - start);
                List<ChatChannelEntity> actualResult = new List<ChatChannelEntity>();
                actualResult.AddRange(entireResult.GetRange(start, copyAmount));
                totalItems = entireResult.Count;

                return actualResult;
            }
        }
#endregion
}
}
