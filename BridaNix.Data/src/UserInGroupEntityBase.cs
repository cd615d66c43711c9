/*
 * Maps one row of the UsersInGroups table, keyed by DepartmentID, GroupID and UserID, onto an
 * object whose setters raise per-column change flags, and reads or writes it on SQL Server or
 * MySQL as DataLayerGenerator_Settings selects. Get calls Load, which picks Load_SQL or
 * Load_MySQLDirect; on a hit they call Clear and then FillRow, which copies the columns, marks the
 * object as not new and resets the flags. Save inserts while IsNewRow is true and otherwise
 * updates every non-key column by the three keys, then clears the flags. List methods build one
 * UserInGroupEntity per reader row through FillRow, and GetListByRange pages them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using Microsoft.ApplicationBlocks.Data;

using CoreLab.MySql;
using System.Data.Common;

namespace BridaNix.Data
{
    /// <summary>
    /// There are no comments for UserInGroupEntity in the schema.
    /// </summary>
    [Serializable]
    public class UserInGroupEntityBase : EntityBase
    {
        #region Constants

        /// <summary>
        /// Holds 0, which is also the value Clear assigns to DepartmentID, GroupID and UserID, and
        /// the value FillRow's MySQL branch uses when one of them reads as NULL.
        /// </summary>
        public const int DBNOKEY = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Chooses between insert and update in both save routines. It is true for a fresh or
        /// cleared object, and it is set false by FillRow and after a successful insert. If it
        /// stays true for a row that already exists, the next Save issues another insert rather
        /// than an update.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Built on every read, so a change to the back-end choice takes effect on the next
        /// statement. With a prefix of p_, SQL Server gets [dbo].[p_UsersInGroups] and MySQL gets
        /// p_UsersInGroups, because MySQL does not use bracket quoting.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Tests IsSqlServer rather than the type field that Save, Load and the list
                // methods switch on; any other back end gets the unbracketed name.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "UsersInGroups]";
                else
                    return Constants.DBPrefix + "UsersInGroups";
            }
        }

        /// <summary>
        /// First of the three key columns. Like every property here, the setter raises its change
        /// flag only when the new value differs from the stored one. A later equal assignment never
        /// lowers the flag; ClearChangedFlags does that.
        /// </summary>
        public int DepartmentID
        {
            [DebuggerStepThrough]
            get { return _DepartmentID; }
            [DebuggerStepThrough]
            set
            {
                // Example: a stored 5 set to 5 leaves the flag untouched, and set to 7 raises it;
                // setting it back to 5 afterwards keeps it raised.
                if (value != _DepartmentID) changeFlag_DepartmentID = true;
                _DepartmentID = value;
            }
        }

        /// <summary>
        /// Key column. Both save routines put the current key values in the update's where clause.
        /// Changing GroupID on a loaded object therefore makes Save target the row with the new
        /// key, not the one it was loaded from, and no insert happens because IsNewRow is already
        /// false.
        /// </summary>
        public int GroupID
        {
            [DebuggerStepThrough]
            get { return _GroupID; }
            [DebuggerStepThrough]
            set
            {
                if (value != _GroupID) changeFlag_GroupID = true;
                _GroupID = value;
            }
        }

        /// <summary>
        /// Key column, and the filter used by both GetByUserID overloads.
        /// </summary>
        public int UserID
        {
            [DebuggerStepThrough]
            get { return _UserID; }
            [DebuggerStepThrough]
            set
            {
                if (value != _UserID) changeFlag_UserID = true;
                _UserID = value;
            }
        }

        /// <summary>
        /// Plain int column. FillRow's MySQL branch turns NULL into 0, while its SQL Server branch
        /// unboxes the value with an int cast.
        /// </summary>
        public int TicketWeight
        {
            [DebuggerStepThrough]
            get { return _TicketWeight; }
            [DebuggerStepThrough]
            set
            {
                if (value != _TicketWeight) changeFlag_TicketWeight = true;
                _TicketWeight = value;
            }
        }

        /// <summary>
        /// Handled like TicketWeight in every read and write path.
        /// </summary>
        public int ChatWeight
        {
            [DebuggerStepThrough]
            get { return _ChatWeight; }
            [DebuggerStepThrough]
            set
            {
                if (value != _ChatWeight) changeFlag_ChatWeight = true;
                _ChatWeight = value;
            }
        }

        /// <summary>
        /// Boolean column. The MySQL save paths send 1 or 0, SQL Server receives the bool itself,
        /// and FillRow reads either form through Convert.ToBoolean.
        /// </summary>
        public bool IsActiveForTickets
        {
            [DebuggerStepThrough]
            get { return _IsActiveForTickets; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsActiveForTickets) changeFlag_IsActiveForTickets = true;
                _IsActiveForTickets = value;
            }
        }

        /// <summary>
        /// Same storage rules as IsActiveForTickets.
        /// </summary>
        public bool IsActiveForChats
        {
            [DebuggerStepThrough]
            get { return _IsActiveForChats; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsActiveForChats) changeFlag_IsActiveForChats = true;
                _IsActiveForChats = value;
            }
        }

        /// <summary>
        /// Same storage rules as IsActiveForTickets; nothing in this class reads it to grant or
        /// check anything.
        /// </summary>
        public bool IsGroupAdmin
        {
            [DebuggerStepThrough]
            get { return _IsGroupAdmin; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsGroupAdmin) changeFlag_IsGroupAdmin = true;
                _IsGroupAdmin = value;
            }
        }

        /// <summary>
        /// Same storage rules as the other boolean columns.
        /// </summary>
        public bool IdleShouldHandoff
        {
            [DebuggerStepThrough]
            get { return _IdleShouldHandoff; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IdleShouldHandoff) changeFlag_IdleShouldHandoff = true;
                _IdleShouldHandoff = value;
            }
        }

        public bool IdleShouldAlertAdmin
        {
            [DebuggerStepThrough]
            get { return _IdleShouldAlertAdmin; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IdleShouldAlertAdmin) changeFlag_IdleShouldAlertAdmin = true;
                _IdleShouldAlertAdmin = value;
            }
        }

        public bool ChatIdleShouldHandoff
        {
            [DebuggerStepThrough]
            get { return _ChatIdleShouldHandoff; }
            [DebuggerStepThrough]
            set
            {
                if (value != _ChatIdleShouldHandoff) changeFlag_ChatIdleShouldHandoff = true;
                _ChatIdleShouldHandoff = value;
            }
        }

        public bool ChatIdleShouldAlertAdmin
        {
            [DebuggerStepThrough]
            get { return _ChatIdleShouldAlertAdmin; }
            [DebuggerStepThrough]
            set
            {
                if (value != _ChatIdleShouldAlertAdmin) changeFlag_ChatIdleShouldAlertAdmin = true;
                _ChatIdleShouldAlertAdmin = value;
            }
        }

        /// <summary>
        /// Int column like TicketWeight. No range is enforced here, so zero or negative values are
        /// stored as given.
        /// </summary>
        public int IdleLogoffMinutes
        {
            [DebuggerStepThrough]
            get { return _IdleLogoffMinutes; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IdleLogoffMinutes) changeFlag_IdleLogoffMinutes = true;
                _IdleLogoffMinutes = value;
            }
        }

        public int ChatIdleLogoffMinutes
        {
            [DebuggerStepThrough]
            get { return _ChatIdleLogoffMinutes; }
            [DebuggerStepThrough]
            set
            {
                if (value != _ChatIdleLogoffMinutes) changeFlag_ChatIdleLogoffMinutes = true;
                _ChatIdleLogoffMinutes = value;
            }
        }

        /// <summary>
        /// Stored as 1 or 0 on MySQL. Setting it does not touch DateAfkStartedUTC; the two columns
        /// are written independently.
        /// </summary>
        public bool IsAfk
        {
            [DebuggerStepThrough]
            get { return _IsAfk; }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsAfk) changeFlag_IsAfk = true;
                _IsAfk = value;
            }
        }

        /// <summary>
        /// Nullable column. Null is saved as DBNull.Value on both back ends, and a NULL read back
        /// becomes null.
        /// </summary>
        public DateTime? DateAfkStartedUTC
        {
            [DebuggerStepThrough]
            get { return _DateAfkStartedUTC; }
            [DebuggerStepThrough]
            set
            {
                // The lifted != treats two nulls as equal, so assigning null over null raises no
                // flag. Going from null to any date, or from a date to null, does raise it.
                if (value != _DateAfkStartedUTC) changeFlag_DateAfkStartedUTC = true;
                _DateAfkStartedUTC = value;
            }
        }

        /// <summary>
        /// Nullable like DateAfkStartedUTC. FillRow casts a non-NULL value straight to DateTime, so
        /// the provider must return a DateTime for this column.
        /// </summary>
        public DateTime? DateLastTicketAssignedUTC
        {
            [DebuggerStepThrough]
            get { return _DateLastTicketAssignedUTC; }
            [DebuggerStepThrough]
            set
            {
                if (value != _DateLastTicketAssignedUTC) changeFlag_DateLastTicketAssignedUTC = true;
                _DateLastTicketAssignedUTC = value;
            }
        }

        /// <summary>
        /// Int column written exactly as assigned; this class does no counting of its own.
        /// </summary>
        public int RecentTicketAssignments
        {
            [DebuggerStepThrough]
            get { return _RecentTicketAssignments; }
            [DebuggerStepThrough]
            set
            {
                if (value != _RecentTicketAssignments) changeFlag_RecentTicketAssignments = true;
                _RecentTicketAssignments = value;
            }
        }

        /// <summary>
        /// Int column; Clear, and a NULL read on MySQL, both leave it at 0.
        /// </summary>
        public int MaxNewTickets
        {
            [DebuggerStepThrough]
            get { return _MaxNewTickets; }
            [DebuggerStepThrough]
            set
            {
                if (value != _MaxNewTickets) changeFlag_MaxNewTickets = true;
                _MaxNewTickets = value;
            }
        }

        #endregion

        #region Fields

        // DepartmentID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _DepartmentID;

        /// <summary>
        /// Protected so derived classes can read the dirty state. It is set by the DepartmentID
        /// setter and reset by ClearChangedFlags. The save routines write every column whatever
        /// these flags say.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DepartmentID;

        

        // GroupID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _GroupID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_GroupID;

        

        // UserID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _UserID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID;

        

        // TicketWeight
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _TicketWeight;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TicketWeight;


        // ChatWeight
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ChatWeight;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatWeight;

        // IsActiveForTickets
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsActiveForTickets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsActiveForTickets;


        // IsActiveForChats
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsActiveForChats;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsActiveForChats;


        // IsGroupAdmin
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsGroupAdmin;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsGroupAdmin;


        // IdleShouldHandoff
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IdleShouldHandoff;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IdleShouldHandoff;


        // IdleShouldAlertAdmin
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IdleShouldAlertAdmin;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IdleShouldAlertAdmin;


        // ChatIdleShouldHandoff
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ChatIdleShouldHandoff;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatIdleShouldHandoff;


        // ChatIdleShouldAlertAdmin
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ChatIdleShouldAlertAdmin;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatIdleShouldAlertAdmin;


        // IdleLogoffMinutes
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdleLogoffMinutes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IdleLogoffMinutes;


        // ChatIdleLogoffMinutes
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ChatIdleLogoffMinutes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChatIdleLogoffMinutes;


        // IsAfk
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsAfk;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsAfk;


        // DateAfkStartedUTC
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _DateAfkStartedUTC;

        /// <summary>
        /// Flag for the nullable date; see the DateAfkStartedUTC setter for which null transitions
        /// raise it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateAfkStartedUTC;


        // DateLastTicketAssignedUTC
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _DateLastTicketAssignedUTC;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateLastTicketAssignedUTC;


        // RecentTicketAssignments
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _RecentTicketAssignments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_RecentTicketAssignments;


        // MaxNewTickets
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _MaxNewTickets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_MaxNewTickets;

        /// <summary>
        /// Holds values that are not table columns. AddCustomField writes here, and the list
        /// readers copy each requested extra column into it. The OrdinalIgnoreCase comparer makes
        /// Total and TOTAL the same key. Save never writes these values, and neither Clear nor
        /// FillRow empties the dictionary, so they survive a reset or reload of the same object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Public Methods

        #region GetColumnNames

        /// <summary>
        /// The list of fields that you want to return when doing Select statements.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            // Each column gets the prefix: with u it yields u.[DepartmentID],u.[GroupID],...
            // through u.[MaxNewTickets], and null or empty gives the bare bracketed names. The
            // list matches the 19 columns FillRow reads, but the bracket quoting is SQL Server
            // style.
            return string.Format("{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[TicketWeight],{0}[ChatWeight],{0}[IsActiveForTickets],{0}[IsActiveForChats],{0}[IsGroupAdmin],{0}[IdleShouldHandoff],{0}[IdleShouldAlertAdmin],{0}[ChatIdleShouldHandoff],{0}[ChatIdleShouldAlertAdmin],{0}[IdleLogoffMinutes],{0}[ChatIdleLogoffMinutes],{0}[IsAfk],{0}[DateAfkStartedUTC],{0}[DateLastTicketAssignedUTC],{0}[RecentTicketAssignments],{0}[MaxNewTickets]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }

        #endregion

        #region Custom Field stuff
        /// <summary>
        /// There are no comments for GetCustomField in the schema.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object obj;
            // TryGetValue leaves obj null on a miss, so a missing field and a field stored as null
            // both return null; the lookup ignores case.
            htExtras.TryGetValue(fieldName, out obj);
            return obj;
        }

        /// <summary>
        /// There are no comments for AddCustomField in the schema.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer replaces an existing value under the same name, ignoring case, instead
            // of throwing as Dictionary.Add would.
            htExtras[fieldName] = fieldValue;
        }
        #endregion Custom Field stuff

        #region Clear

        /// <summary>
        /// Clears the current object.
        /// </summary>
        public void Clear()
        {
            // Assignments go through the setters, so any property not already at its default
            // raises its flag here. The ClearChangedFlags call below drops them all. htExtras is
            // left as it is.
            this.DepartmentID = 0;
            this.GroupID = 0;
            this.UserID = 0;
            
            this.TicketWeight = 0;
            this.ChatWeight = 0;
            this.IsActiveForTickets = false;
            this.IsActiveForChats = false;
            this.IsGroupAdmin = false;
            this.IdleShouldHandoff = false;
            this.IdleShouldAlertAdmin = false;
            this.ChatIdleShouldHandoff = false;
            this.ChatIdleShouldAlertAdmin = false;
            this.IdleLogoffMinutes = 0;
            this.ChatIdleLogoffMinutes = 0;
            this.IsAfk = false;
            this.DateAfkStartedUTC = null;
            this.DateLastTicketAssignedUTC = null;
            this.RecentTicketAssignments = 0;
            this.MaxNewTickets = 0;

            // Must run after the assignments; called earlier, the flags raised above would survive
            // and the reset object would look edited.
            ClearChangedFlags();
            // Marks the object new, so a Save after Clear inserts a row rather than updating one.
            IsNewRow = true;
        }

        /// <summary>
        /// There are no comments for ClearChangedFlags in the schema.
        /// </summary>
        public void ClearChangedFlags()
        {
            // Resets all 19 flags. Save, Load, FillRow and Clear call it, so after any of them the
            // object reports no edits.
            changeFlag_DepartmentID = false;
            changeFlag_GroupID = false;
            changeFlag_UserID = false;
            changeFlag_TicketWeight = false;
            changeFlag_ChatWeight = false;
            changeFlag_IsActiveForTickets = false;
            changeFlag_IsActiveForChats = false;
            changeFlag_IsGroupAdmin = false;
            changeFlag_IdleShouldHandoff = false;
            changeFlag_IdleShouldAlertAdmin = false;
            changeFlag_ChatIdleShouldHandoff = false;
            changeFlag_ChatIdleShouldAlertAdmin = false;
            changeFlag_IdleLogoffMinutes = false;
            changeFlag_ChatIdleLogoffMinutes = false;
            changeFlag_IsAfk = false;
            changeFlag_DateAfkStartedUTC = false;
            changeFlag_DateLastTicketAssignedUTC = false;
            changeFlag_RecentTicketAssignments = false;
            changeFlag_MaxNewTickets = false;
        }
        #endregion

        /// <summary>
        /// Adds each given parameter to the command in order. A null array is ignored, and a call
        /// with no parameters passes an empty array, so the loop does nothing.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        #region Delete

        /// <summary>
        /// Removes rows matching all three values. The statement runs through DataLayerShortcut
        /// rather than the per-back-end branches that Save and Load use, and no impersonation scope
        /// is opened here.
        /// </summary>
        protected static void Delete(int DepartmentID_In, int GroupID_In, int UserID_In)
        {
            // The lowercase names differ from the ones Save and Load use; they only need to match
            // the placeholders in this statement.
            SqlParameter[] parameters =
            {
                new SqlParameter("@departmentid", DepartmentID_In),
                new SqlParameter("@groupid", GroupID_In),
                new SqlParameter("@userid", UserID_In)
            };
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where DepartmentID=@departmentid and GroupID=@groupid and UserID=@userid", parameters);
        }
        #endregion
        #endregion

        #region Save methods

        /// <summary>
        /// Virtual so derived entities can extend it. The write runs inside a DataLayerImpersonate
        /// scope, which the using statement disposes on exit, whether or not an exception occurred.
        /// </summary>
        public virtual void Save()
        {

            using (new DataLayerImpersonate())
            {
                // Only SqlServer and MySQLDirect do any work. For any other type no statement
                // runs, yet the flags below are still cleared.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();
                // Reached only when the write returned normally; on an exception the flags keep
                // their values.
                ClearChangedFlags();
            }
        }

        /// <summary>
        /// Sends all 19 columns on insert and the 16 non-key columns on update, each as a named
        /// parameter, regardless of the change flags.
        /// </summary>
        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert goes through ExecuteReader, so a reader is opened and then disposed
                // by the using block.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([DepartmentID], [GroupID], [UserID], [TicketWeight], [ChatWeight], [IsActiveForTickets], [IsActiveForChats], [IsGroupAdmin], [IdleShouldHandoff], [IdleShouldAlertAdmin], [ChatIdleShouldHandoff], [ChatIdleShouldAlertAdmin], [IdleLogoffMinutes], [ChatIdleLogoffMinutes], [IsAfk], [DateAfkStartedUTC], [DateLastTicketAssignedUTC], [RecentTicketAssignments], [MaxNewTickets]) values (@DepartmentID, @GroupID, @UserID, @TicketWeight, @ChatWeight, @IsActiveForTickets, @IsActiveForChats, @IsGroupAdmin, @IdleShouldHandoff, @IdleShouldAlertAdmin, @ChatIdleShouldHandoff, @ChatIdleShouldAlertAdmin, @IdleLogoffMinutes, @ChatIdleLogoffMinutes, @IsAfk, @DateAfkStartedUTC, @DateLastTicketAssignedUTC, @RecentTicketAssignments, @MaxNewTickets)",
                    new SqlParameter("@DepartmentID", this.DepartmentID),
                    new SqlParameter("@GroupID", this.GroupID),
                    new SqlParameter("@UserID", this.UserID),
                    new SqlParameter("@TicketWeight", this.TicketWeight),
                    new SqlParameter("@ChatWeight", this.ChatWeight),
                    new SqlParameter("@IsActiveForTickets", this.IsActiveForTickets),
                    new SqlParameter("@IsActiveForChats", this.IsActiveForChats),
                    new SqlParameter("@IsGroupAdmin", this.IsGroupAdmin),
                    new SqlParameter("@IdleShouldHandoff", this.IdleShouldHandoff),
                    new SqlParameter("@IdleShouldAlertAdmin", this.IdleShouldAlertAdmin),
                    new SqlParameter("@ChatIdleShouldHandoff", this.ChatIdleShouldHandoff),
                    new SqlParameter("@ChatIdleShouldAlertAdmin", this.ChatIdleShouldAlertAdmin),
                    new SqlParameter("@IdleLogoffMinutes", this.IdleLogoffMinutes),
                    new SqlParameter("@ChatIdleLogoffMinutes", this.ChatIdleLogoffMinutes),
                    new SqlParameter("@IsAfk", this.IsAfk),
                    this.DateAfkStartedUTC == null ? new SqlParameter("@DateAfkStartedUTC", DBNull.Value) : new SqlParameter("@DateAfkStartedUTC", this.DateAfkStartedUTC),
                    this.DateLastTicketAssignedUTC == null ? new SqlParameter("@DateLastTicketAssignedUTC", DBNull.Value) : new SqlParameter("@DateLastTicketAssignedUTC", this.DateLastTicketAssignedUTC),
                    new SqlParameter("@RecentTicketAssignments", this.RecentTicketAssignments),
                    new SqlParameter("@MaxNewTickets", this.MaxNewTickets)
)
)
                {
                    // The result of Read is not used; the call only advances the reader before it
                    // is disposed.
                    reader.Read();
                }
                // Set only after the insert returns without throwing. If the insert throws, the
                // object stays new and the next Save tries the insert again.
                IsNewRow = false;
            }
            else
            {
                // Key columns appear only in the where clause. The affected-row count is
                // discarded, so an update that matches no row ends without error and Save still
                // clears the flags.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [TicketWeight]=@TicketWeight, [ChatWeight]=@ChatWeight, [IsActiveForTickets]=@IsActiveForTickets, [IsActiveForChats]=@IsActiveForChats, [IsGroupAdmin]=@IsGroupAdmin, [IdleShouldHandoff]=@IdleShouldHandoff, [IdleShouldAlertAdmin]=@IdleShouldAlertAdmin, [ChatIdleShouldHandoff]=@ChatIdleShouldHandoff, [ChatIdleShouldAlertAdmin]=@ChatIdleShouldAlertAdmin, [IdleLogoffMinutes]=@IdleLogoffMinutes, [ChatIdleLogoffMinutes]=@ChatIdleLogoffMinutes, [IsAfk]=@IsAfk, [DateAfkStartedUTC]=@DateAfkStartedUTC, [DateLastTicketAssignedUTC]=@DateLastTicketAssignedUTC, [RecentTicketAssignments]=@RecentTicketAssignments, [MaxNewTickets]=@MaxNewTickets where [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserID] = @UserID",
                    new SqlParameter("@DepartmentID", this.DepartmentID),
                    new SqlParameter("@GroupID", this.GroupID),
                    new SqlParameter("@UserID", this.UserID),
                    new SqlParameter("@TicketWeight", this.TicketWeight),
                    new SqlParameter("@ChatWeight", this.ChatWeight),
                    new SqlParameter("@IsActiveForTickets", this.IsActiveForTickets),
                    new SqlParameter("@IsActiveForChats", this.IsActiveForChats),
                    new SqlParameter("@IsGroupAdmin", this.IsGroupAdmin),
                    new SqlParameter("@IdleShouldHandoff", this.IdleShouldHandoff),
                    new SqlParameter("@IdleShouldAlertAdmin", this.IdleShouldAlertAdmin),
                    new SqlParameter("@ChatIdleShouldHandoff", this.ChatIdleShouldHandoff),
                    new SqlParameter("@ChatIdleShouldAlertAdmin", this.ChatIdleShouldAlertAdmin),
                    new SqlParameter("@IdleLogoffMinutes", this.IdleLogoffMinutes),
                    new SqlParameter("@ChatIdleLogoffMinutes", this.ChatIdleLogoffMinutes),
                    new SqlParameter("@IsAfk", this.IsAfk),
                    this.DateAfkStartedUTC == null ? new SqlParameter("@DateAfkStartedUTC", DBNull.Value) : new SqlParameter("@DateAfkStartedUTC", this.DateAfkStartedUTC),
                    this.DateLastTicketAssignedUTC == null ? new SqlParameter("@DateLastTicketAssignedUTC", DBNull.Value) : new SqlParameter("@DateLastTicketAssignedUTC", this.DateLastTicketAssignedUTC),
                    new SqlParameter("@RecentTicketAssignments", this.RecentTicketAssignments),
                    new SqlParameter("@MaxNewTickets", this.MaxNewTickets)
);
            }
        }

        /// <summary>
        /// Opens its own connection for the one statement and releases it in the finally block.
        /// Booleans go over as 1 or 0 and null dates as DBNull.Value, which matches what FillRow's
        /// MySQL branch converts back.
        /// </summary>
        protected void Save_MySQLDirect()
        {

            MySqlConnection conn = null;
            MySqlCommand cmd = null;

            try
            {
                if (IsNewRow)
                {
                    // only allow one instance save at a time with MySQL since entity ids are generated on the fly (best solution for MySQL <= 4.0.x)
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        // Opening the connection inside the lock means the lock is held for the
                        // connect as well as the insert.
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (DepartmentID, GroupID, UserID, TicketWeight, ChatWeight, IsActiveForTickets, IsActiveForChats, IsGroupAdmin, IdleShouldHandoff, IdleShouldAlertAdmin, ChatIdleShouldHandoff, ChatIdleShouldAlertAdmin, IdleLogoffMinutes, ChatIdleLogoffMinutes, IsAfk, DateAfkStartedUTC, DateLastTicketAssignedUTC, RecentTicketAssignments, MaxNewTickets) values (@DepartmentID, @GroupID, @UserID, @TicketWeight, @ChatWeight, @IsActiveForTickets, @IsActiveForChats, @IsGroupAdmin, @IdleShouldHandoff, @IdleShouldAlertAdmin, @ChatIdleShouldHandoff, @ChatIdleShouldAlertAdmin, @IdleLogoffMinutes, @ChatIdleLogoffMinutes, @IsAfk, @DateAfkStartedUTC, @DateLastTicketAssignedUTC, @RecentTicketAssignments, @MaxNewTickets)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@DepartmentID", this.DepartmentID);
                        cmd.Parameters.Add("@GroupID", this.GroupID);
                        cmd.Parameters.Add("@UserID", this.UserID);
                        cmd.Parameters.Add("@TicketWeight", this.TicketWeight);
                        cmd.Parameters.Add("@ChatWeight", this.ChatWeight);
                        // Bools are sent as the integers 1 and 0 on this back end.
                        cmd.Parameters.Add("@IsActiveForTickets", this.IsActiveForTickets ? 1 : 0);
                        cmd.Parameters.Add("@IsActiveForChats", this.IsActiveForChats ? 1 : 0);
                        cmd.Parameters.Add("@IsGroupAdmin", this.IsGroupAdmin ? 1 : 0);
                        cmd.Parameters.Add("@IdleShouldHandoff", this.IdleShouldHandoff ? 1 : 0);
                        cmd.Parameters.Add("@IdleShouldAlertAdmin", this.IdleShouldAlertAdmin ? 1 : 0);
                        cmd.Parameters.Add("@ChatIdleShouldHandoff", this.ChatIdleShouldHandoff ? 1 : 0);
                        cmd.Parameters.Add("@ChatIdleShouldAlertAdmin", this.ChatIdleShouldAlertAdmin ? 1 : 0);
                        cmd.Parameters.Add("@IdleLogoffMinutes", this.IdleLogoffMinutes);
                        cmd.Parameters.Add("@ChatIdleLogoffMinutes", this.ChatIdleLogoffMinutes);
                        cmd.Parameters.Add("@IsAfk", this.IsAfk ? 1 : 0);

                        // A null date becomes DBNull.Value, so the column is written as NULL.
                        if (this.DateAfkStartedUTC == null)
                            cmd.Parameters.Add("@DateAfkStartedUTC", DBNull.Value);
                        else
                            cmd.Parameters.Add("@DateAfkStartedUTC", this.DateAfkStartedUTC);
                        if (this.DateLastTicketAssignedUTC == null)
                            cmd.Parameters.Add("@DateLastTicketAssignedUTC", DBNull.Value);
                        else
                            cmd.Parameters.Add("@DateLastTicketAssignedUTC", this.DateLastTicketAssignedUTC);

                        cmd.Parameters.Add("@RecentTicketAssignments", this.RecentTicketAssignments);
                        cmd.Parameters.Add("@MaxNewTickets", this.MaxNewTickets);

                        // An exception here leaves the lock through the lock statement and skips
                        // the IsNewRow change below, so the object stays new.
                        cmd.ExecuteNonQuery();
                    }
                    // Set after the lock is released, but only once the insert has returned.
                    IsNewRow = false;
                }
                else
                {
                    // Updates take no lock; they touch an existing row located by the three key
                    // values.
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName + " set TicketWeight=@TicketWeight, ChatWeight=@ChatWeight, IsActiveForTickets=@IsActiveForTickets, IsActiveForChats=@IsActiveForChats, IsGroupAdmin=@IsGroupAdmin, IdleShouldHandoff=@IdleShouldHandoff, IdleShouldAlertAdmin=@IdleShouldAlertAdmin, ChatIdleShouldHandoff=@ChatIdleShouldHandoff, ChatIdleShouldAlertAdmin=@ChatIdleShouldAlertAdmin, IdleLogoffMinutes=@IdleLogoffMinutes, ChatIdleLogoffMinutes=@ChatIdleLogoffMinutes, IsAfk=@IsAfk, DateAfkStartedUTC=@DateAfkStartedUTC, DateLastTicketAssignedUTC=@DateLastTicketAssignedUTC, RecentTicketAssignments=@RecentTicketAssignments, MaxNewTickets=@MaxNewTickets where DepartmentID = @DepartmentID and GroupID = @GroupID and UserID = @UserID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@DepartmentID", this.DepartmentID);
                    cmd.Parameters.Add("@GroupID", this.GroupID);
                    cmd.Parameters.Add("@UserID", this.UserID);
                    cmd.Parameters.Add("@TicketWeight", this.TicketWeight);
                    cmd.Parameters.Add("@ChatWeight", this.ChatWeight);
                    cmd.Parameters.Add("@IsActiveForTickets", this.IsActiveForTickets ? 1 : 0);
                    cmd.Parameters.Add("@IsActiveForChats", this.IsActiveForChats ? 1 : 0);
                    cmd.Parameters.Add("@IsGroupAdmin", this.IsGroupAdmin ? 1 : 0);
                    cmd.Parameters.Add("@IdleShouldHandoff", this.IdleShouldHandoff ? 1 : 0);
                    cmd.Parameters.Add("@IdleShouldAlertAdmin", this.IdleShouldAlertAdmin ? 1 : 0);
                    cmd.Parameters.Add("@ChatIdleShouldHandoff", this.ChatIdleShouldHandoff ? 1 : 0);
                    cmd.Parameters.Add("@ChatIdleShouldAlertAdmin", this.ChatIdleShouldAlertAdmin ? 1 : 0);
                    cmd.Parameters.Add("@IdleLogoffMinutes", this.IdleLogoffMinutes);
                    cmd.Parameters.Add("@ChatIdleLogoffMinutes", this.ChatIdleLogoffMinutes);
                    cmd.Parameters.Add("@IsAfk", this.IsAfk ? 1 : 0);

                    if (this.DateAfkStartedUTC == null)
                        cmd.Parameters.Add("@DateAfkStartedUTC", DBNull.Value);
                    else
                        cmd.Parameters.Add("@DateAfkStartedUTC", this.DateAfkStartedUTC);
                    if (this.DateLastTicketAssignedUTC == null)
                        cmd.Parameters.Add("@DateLastTicketAssignedUTC", DBNull.Value);
                    else
                        cmd.Parameters.Add("@DateLastTicketAssignedUTC", this.DateLastTicketAssignedUTC);

                    cmd.Parameters.Add("@RecentTicketAssignments", this.RecentTicketAssignments);
                    cmd.Parameters.Add("@MaxNewTickets", this.MaxNewTickets);

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {

                // The null checks cover a failure before an object was created; for example, if
                // Open throws, cmd is still null and only the connection is closed and disposed.
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        #endregion

        #region Load Methods

        #region Load by PK

        /// <summary>
        /// Loads the current object by primary key.
        /// </summary>
        /// <param name="DepartmentID_In">The DepartmentID primary key value used to load the row.</param>
        /// <param name="GroupID_In">The GroupID primary key value used to load the row.</param>
        /// <param name="UserID_In">The UserID primary key value used to load the row.</param>

        /// <returns>A value indicating if the row was found in the database.</returns>
        private bool Load(int DepartmentID_In, int GroupID_In, int UserID_In)
        {
            // Private, and called only by Get.
            bool returnVal = false;

            using (new DataLayerImpersonate())
            {
                // For a back end other than SqlServer or MySQLDirect, nothing is read and false is
                // returned.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    returnVal = Load_SQL(DepartmentID_In, GroupID_In, UserID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    returnVal = Load_MySQLDirect(DepartmentID_In, GroupID_In, UserID_In);
            }
            // Runs after the impersonation scope closes and even when no row was found. In that
            // case the properties keep whatever values they had, because Clear is only called on a
            // hit.
            ClearChangedFlags();
            return returnVal;
        }

        /// <summary>
        /// Runs select * filtered on all three keys and uses only the first row the reader returns.
        /// </summary>
        private bool Load_SQL(int DepartmentID_In, int GroupID_In, int UserID_In)
        {
            using (SqlDataReader myDataReader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserID] = @UserID", new SqlParameter("@DepartmentID", DepartmentID_In), new SqlParameter("@GroupID", GroupID_In), new SqlParameter("@UserID", UserID_In)))
            {
                // On a miss it returns false before Clear, leaving the object untouched.
                if (!myDataReader.Read())
                    return false;
                // Clear must come before FillRow; run after it, Clear would zero the loaded values
                // and mark the object new again.
                Clear();
                FillRow(myDataReader);
            }
            return true;
        }

        /// <summary>
        /// Same steps as Load_SQL on a dedicated MySQL connection. The early return false still
        /// passes through the finally block, so the reader, command and connection are released
        /// either way.
        /// </summary>
        private bool Load_MySQLDirect(int DepartmentID_In, int GroupID_In, int UserID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where DepartmentID = @DepartmentID and GroupID = @GroupID and UserID = @UserID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@DepartmentID", DepartmentID_In), new MySqlParameter("@GroupID", GroupID_In), new MySqlParameter("@UserID", UserID_In));
                reader = cmd.ExecuteReader();

                // The null test guards the reader before Read is called; a null reader and an
                // empty result both mean not found.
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
                    reader.Dispose(); // Some say .Close() will .Dispose(0, others say it won't.  Keeping it to be safe.
                }
                if (cmd != null) cmd.Dispose();

                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose(); // Some say .Close() will .Dispose(0, others say it won't.  Keeping it to be safe.
                }
            }

            return true;
        }

        /// <summary>
        /// Creates a new object on each call. It returns that entity fully loaded with IsNewRow
        /// false, or null when no row matches the three keys, so callers must test for null before
        /// use.
        /// </summary>
        public static UserInGroupEntity Get(int DepartmentID_In, int GroupID_In, int UserID_In)
        {
            UserInGroupEntity retVal = new UserInGroupEntity();
            if (!retVal.Load(DepartmentID_In, GroupID_In, UserID_In))
                retVal = null;
            return retVal;
        }
        #endregion

        #region FillRow

        /// <summary>
        /// Copies one reader row into the properties by column name, so the row must carry all 19
        /// columns or the lookup fails. The MySQL branch tolerates NULL in every column and
        /// converts whatever numeric type the provider returns. The SQL Server branch unboxes ints
        /// directly, so there a NULL or a non-int type in an int column makes the cast throw.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            object dbojb;

            // Example on MySQL: a tinyint 1 in IsGroupAdmin passes through Convert.ToBoolean as
            // true, and a NULL MaxNewTickets becomes 0.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                dbojb = reader["DepartmentID"];
                if (dbojb == DBNull.Value) this.DepartmentID = 0;
                else this.DepartmentID = Convert.ToInt32(dbojb);
                dbojb = reader["GroupID"];
                if (dbojb == DBNull.Value) this.GroupID = 0;
                else this.GroupID = Convert.ToInt32(dbojb);
                dbojb = reader["UserID"];
                if (dbojb == DBNull.Value) this.UserID = 0;
                else this.UserID = Convert.ToInt32(dbojb);
                dbojb = reader["TicketWeight"];
                if (dbojb == DBNull.Value) this.TicketWeight = 0;
                else this.TicketWeight = Convert.ToInt32(dbojb);
                dbojb = reader["ChatWeight"];
                if (dbojb == DBNull.Value) this.ChatWeight = 0;
                else this.ChatWeight = Convert.ToInt32(dbojb);
                dbojb = reader["IsActiveForTickets"];
                if (dbojb == DBNull.Value) this.IsActiveForTickets = false;
                else this.IsActiveForTickets = Convert.ToBoolean(dbojb);
                dbojb = reader["IsActiveForChats"];
                if (dbojb == DBNull.Value) this.IsActiveForChats = false;
                else this.IsActiveForChats = Convert.ToBoolean(dbojb);
                dbojb = reader["IsGroupAdmin"];
                if (dbojb == DBNull.Value) this.IsGroupAdmin = false;
                else this.IsGroupAdmin = Convert.ToBoolean(dbojb);
                dbojb = reader["IdleShouldHandoff"];
                if (dbojb == DBNull.Value) this.IdleShouldHandoff = false;
                else this.IdleShouldHandoff = Convert.ToBoolean(dbojb);
                dbojb = reader["IdleShouldAlertAdmin"];
                if (dbojb == DBNull.Value) this.IdleShouldAlertAdmin = false;
                else this.IdleShouldAlertAdmin = Convert.ToBoolean(dbojb);
                dbojb = reader["ChatIdleShouldHandoff"];
                if (dbojb == DBNull.Value) this.ChatIdleShouldHandoff = false;
                else this.ChatIdleShouldHandoff = Convert.ToBoolean(dbojb);
                dbojb = reader["ChatIdleShouldAlertAdmin"];
                if (dbojb == DBNull.Value) this.ChatIdleShouldAlertAdmin = false;
                else this.ChatIdleShouldAlertAdmin = Convert.ToBoolean(dbojb);
                dbojb = reader["IdleLogoffMinutes"];
                if (dbojb == DBNull.Value) this.IdleLogoffMinutes = 0;
                else this.IdleLogoffMinutes = Convert.ToInt32(dbojb);
                dbojb = reader["ChatIdleLogoffMinutes"];
                if (dbojb == DBNull.Value) this.ChatIdleLogoffMinutes = 0;
                else this.ChatIdleLogoffMinutes = Convert.ToInt32(dbojb);
                dbojb = reader["IsAfk"];
                if (dbojb == DBNull.Value) this.IsAfk = false;
                else this.IsAfk = Convert.ToBoolean(dbojb);
                // Dates are cast, not converted, so the provider must hand back a DateTime for
                // non-NULL values.
                dbojb = reader["DateAfkStartedUTC"];
                if (dbojb == DBNull.Value) this.DateAfkStartedUTC = null;
                else this.DateAfkStartedUTC = (DateTime)dbojb;
                dbojb = reader["DateLastTicketAssignedUTC"];
                if (dbojb == DBNull.Value) this.DateLastTicketAssignedUTC = null;
                else this.DateLastTicketAssignedUTC = (DateTime)dbojb;
                dbojb = reader["RecentTicketAssignments"];
                if (dbojb == DBNull.Value) this.RecentTicketAssignments = 0;
                else this.RecentTicketAssignments = Convert.ToInt32(dbojb);
                dbojb = reader["MaxNewTickets"];
                if (dbojb == DBNull.Value) this.MaxNewTickets = 0;
                else this.MaxNewTickets = Convert.ToInt32(dbojb);
            }
            else
            {
                // Direct unboxing: these columns must come back as SQL int, and NULL is not
                // accepted except in the two date columns handled below.
                this.DepartmentID = (int)reader["DepartmentID"];
                this.GroupID = (int)reader["GroupID"];
                this.UserID = (int)reader["UserID"];
                this.TicketWeight = (int)reader["TicketWeight"];
                this.ChatWeight = (int)reader["ChatWeight"];
                // Convert.ToBoolean accepts the bool a bit column yields; a NULL here makes the
                // conversion throw as well.
                this.IsActiveForTickets = Convert.ToBoolean(reader["IsActiveForTickets"]);
                this.IsActiveForChats = Convert.ToBoolean(reader["IsActiveForChats"]);
                this.IsGroupAdmin = Convert.ToBoolean(reader["IsGroupAdmin"]);
                this.IdleShouldHandoff = Convert.ToBoolean(reader["IdleShouldHandoff"]);
                this.IdleShouldAlertAdmin = Convert.ToBoolean(reader["IdleShouldAlertAdmin"]);
                this.ChatIdleShouldHandoff = Convert.ToBoolean(reader["ChatIdleShouldHandoff"]);
                this.ChatIdleShouldAlertAdmin = Convert.ToBoolean(reader["ChatIdleShouldAlertAdmin"]);
                this.IdleLogoffMinutes = (int)reader["IdleLogoffMinutes"];
                this.ChatIdleLogoffMinutes = (int)reader["ChatIdleLogoffMinutes"];
                this.IsAfk = Convert.ToBoolean(reader["IsAfk"]);
                dbojb = reader["DateAfkStartedUTC"];
                if (dbojb == DBNull.Value) this.DateAfkStartedUTC = null;
                else this.DateAfkStartedUTC = (DateTime)dbojb;
                dbojb = reader["DateLastTicketAssignedUTC"];
                if (dbojb == DBNull.Value) this.DateLastTicketAssignedUTC = null;
                else this.DateLastTicketAssignedUTC = (DateTime)dbojb;
                this.RecentTicketAssignments = (int)reader["RecentTicketAssignments"];
                this.MaxNewTickets = (int)reader["MaxNewTickets"];
            }
            // The setters above raised flags for every value that differed from the old one, so
            // FillRow marks the object as stored and clears them. A Save right after FillRow
            // therefore updates rather than inserts.
            IsNewRow = false;
            ClearChangedFlags();
        }

        #endregion

        #region GetListFromQuery

        /// <summary>
        /// Any type other than MySQLDirect takes the SQL Server path here, unlike Save and Load,
        /// which do nothing for an unrecognized type. No extra columns are collected.
        /// </summary>
        public static List<UserInGroupEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<UserInGroupEntity> retVal;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    retVal = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    retVal = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
            return retVal;
        }

        /// <summary>
        /// Public, and opens no impersonation scope itself; the dispatching methods wrap it in one.
        /// Each row becomes a new entity filled by FillRow.
        /// </summary>
        public static List<UserInGroupEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<UserInGroupEntity> returnVal = new List<UserInGroupEntity>();

            using (SqlDataReader myDataReader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (myDataReader.Read())
                {
                    UserInGroupEntity myEntity = new UserInGroupEntity();
                    myEntity.FillRow(myDataReader);
                    // Extras are copied after FillRow under their column names. A name missing
                    // from the result set makes the reader lookup fail and ends the whole call.
                    foreach (string s in extras) myEntity.htExtras[s] = myDataReader[s];
                    returnVal.Add(myEntity);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// The SQL Server style query and parameters are passed to ConvertParametersToMySQLDirect.
        /// Its query and parameters are what execute, on a dedicated connection released in the
        /// finally block.
        /// </summary>
        public static List<UserInGroupEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<UserInGroupEntity> returnVal = new List<UserInGroupEntity>();

            DataLayerGenerator_Settings.ConvertedMySqlDirectData conv = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(conv.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, conv.parameters);
                reader = cmd.ExecuteReader();
                // The reader is read to the end before the connection closes, so every entity is
                // filled while the connection is open.
                while (reader.Read())
                {
                    UserInGroupEntity myEntity = new UserInGroupEntity();
                    myEntity.FillRow(reader);
                    foreach (string s in extras) myEntity.htExtras[s] = reader[s];
                    returnVal.Add(myEntity);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose(); // Some say .Close() will .Dispose(0, others say it won't.  Keeping it to be safe.
                }
                if (cmd != null) cmd.Dispose();

                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose(); // Some say .Close() will .Dispose(0, others say it won't.  Keeping it to be safe.
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Will not work with MySQL (3.x and prior) because they don't support multiple readers open per connection/command.
        /// </summary>
        public static List<UserInGroupEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            // Same dispatch as GetListFromQuery, with extras forwarded so each entity's htExtras
            // receives those columns.
            List<UserInGroupEntity> returnVal;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        returnVal = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Returns the first entity or null. Every matching row is read and built before the first
        /// is taken, so a query that can match many rows costs a full read.
        /// </summary>
        public static UserInGroupEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<UserInGroupEntity> items = new List<UserInGroupEntity>();

            using (new DataLayerImpersonate())
            {
                // There is no default case: for another back-end type the list stays empty and
                // null is returned.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        items = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        items = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }

            }

            if (items.Count == 0) return null;
            return items[0];
        }
        #endregion

        public static List<UserInGroupEntity> GetAll()
        {
            // Reads the whole table with no order by clause.
            return GetAll(null);
        }

        public static List<UserInGroupEntity> GetAll(string orderby)
        {
            // orderby is appended as raw SQL: GroupID desc gives select * from the table order by
            // GroupID desc, and null or empty adds nothing.
            string orderbystr = "";
            if (!string.IsNullOrEmpty(orderby))
                orderbystr = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + orderbystr);
        }

        public static List<UserInGroupEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Pages are zero-based: pageindex 2 with pagesize 10 becomes skip 20, take 10, which
            // is the 21st through 30th rows.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<UserInGroupEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Pages a query in one of two ways. When DataLayerShortcut.ConvertToRangedQuery
            // returns text, the database does the ranging and a separate count(*) over the same
            // from and where fills totalItems. Otherwise every row is fetched in order and sliced
            // in memory. select, from, where and orderby go in as raw SQL text; only parms are
            // bound.
            totalItems = 0;

            // Thrown before any query runs; both the ranged conversion and the in-memory fallback
            // take orderby.
            if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");
            // Copies parms into a list; the same parameter objects are passed to both the count
            // query and the data query.
            List<SqlParameter> newparms = new List<SqlParameter>(parms);
            StringBuilder query = new StringBuilder();

            #region Get Results (and totalItem count is possible)

            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            // A null or empty result means no ranged form is available, which sends control to the
            // in-memory path below.
            string query_r = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);

            if (!string.IsNullOrEmpty(query_r))
            {
                // Resets the builder for the count query, which keeps the from and where clauses
                // but drops select and order by.
                query.Length = 0;
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    query.AppendFormat("where {0} ", where);

                // totalItems counts all matching rows, not just the slice returned.
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), newparms.ToArray());

                return GetListFromQuery(query_r, newparms.ToArray());
            }

            // Fallback: rebuild the plain query with its order by and read every row.
            query.Length = 0;
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                query.AppendFormat("order by {0} ", orderby);

            List<UserInGroupEntity> items = new List<UserInGroupEntity>(GetListFromQuery(query.ToString(), newparms.ToArray()));
            int offset = skip;
            // Example: with 25 rows, skip 30 returns an empty list here, and totalItems stays 0
            // because the return comes before it is set.
            if (offset >= items.Count) return new List<UserInGroupEntity>();
            // Example: with 25 rows, skip 20 and take 10 gives count = Math.Min(10, 5) = 5, so
            // rows 21 to 25 come back with totalItems 25. A negative skip or take reaches
            // GetRange, which throws.
            int count = Math.Min(take, items.Count - offset);
            List<UserInGroupEntity> myreturn = new List<UserInGroupEntity>();
            myreturn.AddRange(items.GetRange(offset, count));

            totalItems = items.Count;
            return myreturn;

            #endregion
        }

        public static List<UserInGroupEntity> GetByUserID(int UserID_In)
        {
            // Returns every row for the user, across all departments and groups, with no order by
            // clause.
            return GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
        }

        public static List<UserInGroupEntity> GetByUserID(int UserID_In, string orderBy)
        {
            // orderBy is concatenated without a check, unlike GetAll, so callers must pass a
            // non-empty clause.
            return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
        }


        #endregion
    }
}
