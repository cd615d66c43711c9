/*
 * Maps one row of the canned-reply event log table to an object and moves it between memory and
 * either SQL Server or MySQL, chosen at run time by DataLayerGenerator_Settings.type. The row has
 * no single key: Load, Get, Delete and the update branch of Save match on all seven columns
 * together. Every read path ends in FillRow, which copies a reader's current row into the
 * properties, clears the change flags and marks the object as existing, so a later Save updates
 * instead of inserting. Save, Load and the list entry points open a DataLayerImpersonate scope;
 * the per-database helpers and Delete do not open one themselves.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using CoreLab.MySql;
using System.Text;

#endregion

namespace BridaNix.Data
{
    /// <summary>
    /// Base for CannedReplyEventLogEntity: the static methods here construct that derived type and
    /// read its TableName, so every loaded object is a CannedReplyEventLogEntity.
    /// </summary>
    [System.Serializable]
    public class CannedReplyEventLogEntityBase : EntityBase
    {
        #region constructorts
        /// <summary>
        /// Fields start at their declared defaults with IsNewRow true, so the first Save on a fresh
        /// object inserts.
        /// </summary>
        public CannedReplyEventLogEntityBase()
		{
        }
        #endregion // constructorts

        #region Properties

        /// <summary>
        /// Chooses between insert and update in Save. It is true for a new object and after Clear,
        /// and false after FillRow or after an insert that did not throw.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Holds extra result columns keyed by column name, compared ordinal ignoring case, so
        /// "Total" and "TOTAL" reach the same entry. Clear and FillRow leave it untouched.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    protected Dictionary<string, object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
 
        // extensions to the database data layer that allow tacking on non database columns as part of the loaded
        // object

        public const int DBNOKEY = 0;

        /// <summary>
        /// Retrieval of the database table name
        /// </summary>
        public static string TableName
        {
            get
            {
                // SQL Server gets a schema-qualified, bracketed name; with a prefix of X_ that is
                // [dbo].[X_CannedReplyEventLogs], while other databases get X_CannedReplyEventLogs
                // with no quoting.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CannedReplyEventLogs]";

                else
                    return Constants.DBPrefix + "CannedReplyEventLogs";
            }
        }

		/// <summary>
		/// MinValue here matches what Clear writes and what FillRow puts back for a NULL column on
		/// MySQL.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC = DateTime.MinValue;
        /// <summary>
        /// Property for EventDateUTC
        /// </summary>
        public DateTime EventDateUTC
		{
			[DebuggerStepThrough]
			get { return this._EventDateUTC; }
			[DebuggerStepThrough]
			set
			{
                // The flag is raised only when the value really changes, and it stays raised even
                // if the old value is assigned back later; only ClearChangedFlags lowers it.
                if (value != this._EventDateUTC)
				{
					this.changeFlag_EventDateUTC = true;
				}
				this._EventDateUTC = value;
				
			}
		}

		/// <summary>
		/// Raised by the EventDateUTC setter; Save, Load, Clear and FillRow all lower it again
		/// through ClearChangedFlags.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_EventDateUTC = false;

		/// <summary>
		/// Held as a 16-bit value, so FillRow uses Convert.ToInt16 on MySQL and unboxes an Int16 on
		/// SQL Server.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private short _Uniquifier = 0;
        /// <summary>
        /// Property for Uniquifier
        /// </summary>
        public short Uniquifier
		{
			[DebuggerStepThrough]
			get { return this._Uniquifier; }
			[DebuggerStepThrough]
			set
			{
                if (value != this._Uniquifier)
				{
					this.changeFlag_Uniquifier = true;
				}
				this._Uniquifier = value;
				
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_Uniquifier = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _EventTypeID = 0;
        /// <summary>
        /// Property for EventTypeID
        /// </summary>
        public int EventTypeID
		{
			[DebuggerStepThrough]
			get { return this._EventTypeID; }
			[DebuggerStepThrough]
			set
			{
                if (value != this._EventTypeID)
				{
					this.changeFlag_EventTypeID = true;
				}
				this._EventTypeID = value;
				
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_EventTypeID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CannedReplyID = 0;
        /// <summary>
        /// Property for CannedReplyID
        /// </summary>
        public int CannedReplyID
		{
			[DebuggerStepThrough]
			get { return this._CannedReplyID; }
			[DebuggerStepThrough]
			set
			{
                if (value != this._CannedReplyID)
				{
					this.changeFlag_CannedReplyID = true;
				}
				this._CannedReplyID = value;
				
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CannedReplyID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID = 0;
        /// <summary>
        /// Property for DepartmentID
        /// </summary>
        public int DepartmentID
		{
			[DebuggerStepThrough]
			get { return this._DepartmentID; }
			[DebuggerStepThrough]
			set
			{
                if (value != this._DepartmentID)
				{
					this.changeFlag_DepartmentID = true;
				}
				this._DepartmentID = value;
				
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DepartmentID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID = 0;
        /// <summary>
        /// Property for GroupID
        /// </summary>
        public int GroupID
		{
			[DebuggerStepThrough]
			get { return this._GroupID; }
			[DebuggerStepThrough]
			set
			{
                if (value != this._GroupID)
				{
					this.changeFlag_GroupID = true;
				}
				this._GroupID = value;
				
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_GroupID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserIDTakingAction = 0;
        /// <summary>
        /// Property for UserIDTakingAction
        /// </summary>
        public int UserIDTakingAction
		{
			[DebuggerStepThrough]
			get { return this._UserIDTakingAction; }
			[DebuggerStepThrough]
			set
			{
                if (value != this._UserIDTakingAction)
				{
					this.changeFlag_UserIDTakingAction = true;
				}
				this._UserIDTakingAction = value;
				
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserIDTakingAction = false;

		#endregion

		#region Methods
        // GetColumnNames - For convenience and easier maintainability.
        public static string GetColumnNames(string tableNameToUse)
        {
            // Square brackets are added in every case. An empty or null argument gives bare names,
            // while "t" gives t.[EventDateUTC],t.[Uniquifier] and so on through
            // t.[UserIDTakingAction].
            return string.Format("{0}[EventDateUTC],{0}[Uniquifier],{0}[EventTypeID],{0}[CannedReplyID],{0}[DepartmentID],{0}[GroupID],{0}[UserIDTakingAction]",
                string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        public object GetCustomField(string fieldName)
        {
            object val = null;
            // TryGetValue leaves val null when the name is absent, so a missing field and a stored
            // null both come back as null.
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }

        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Indexer assignment adds or overwrites, so a repeated name keeps only the last value.
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        /// Clears all the columns and resets all the changed flags as well as marks this as a new row.  But nothing is
        /// persisted until Save() is called.
        /// </summary>
        public void Clear()
        {
			// Assigning through the setters raises the flag of each column that actually changes.
			// For example, EventTypeID 5 becoming 0 raises changeFlag_EventTypeID, which is why
			// ClearChangedFlags must run after these assignments.
			EventDateUTC = System.DateTime.MinValue;
			Uniquifier = (short)0;
			EventTypeID = 0;
			CannedReplyID = 0;
			DepartmentID = 0;
			GroupID = 0;
			UserIDTakingAction = 0;

            ClearChangedFlags();
            // Makes the next Save insert instead of update; the custom fields in htExtras are
            // kept.
            IsNewRow = true;
        }


        /// <summary>
        /// Called after each Save, Load and FillRow, so the flags reflect only edits made since the
        /// last database round trip.
        /// </summary>
        public void ClearChangedFlags()
        {
			changeFlag_EventDateUTC = false;
			changeFlag_Uniquifier = false;
			changeFlag_EventTypeID = false;
			changeFlag_CannedReplyID = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_UserIDTakingAction = false;

        }

        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null array adds nothing. Parameters are appended in the given order, and their
            // names must match the @ placeholders in the command text.
            if (ps == null) return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        /// <summary>
        /// This will delete a single row from the database based on the primary key.
        /// </summary>
		protected static void Delete(System.DateTime EventDateUTC_In, System.Int16 Uniquifier_In, System.Int32 EventTypeID_In, System.Int32 CannedReplyID_In, System.Int32 DepartmentID_In, System.Int32 GroupID_In, System.Int32 UserIDTakingAction_In)
		{
			// A row is removed only when all seven columns match, and the table name comes from
			// the derived CannedReplyEventLogEntity.
			string sql = "delete from " + CannedReplyEventLogEntity.TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and CannedReplyID=@cannedreplyid and DepartmentID=@departmentid and GroupID=@groupid and UserIDTakingAction=@useridtakingaction";
            // SqlClient parameters are handed to DataLayerShortcut whichever database type is
            // configured, and no impersonation scope is opened here.
            DataLayerShortcut.ExecuteNonQuery(sql, new System.Data.SqlClient.SqlParameter("@eventdateutc", EventDateUTC_In),new System.Data.SqlClient.SqlParameter("@uniquifier", Uniquifier_In),new System.Data.SqlClient.SqlParameter("@eventtypeid", EventTypeID_In),new System.Data.SqlClient.SqlParameter("@cannedreplyid", CannedReplyID_In),new System.Data.SqlClient.SqlParameter("@departmentid", DepartmentID_In),new System.Data.SqlClient.SqlParameter("@groupid", GroupID_In),new System.Data.SqlClient.SqlParameter("@useridtakingaction", UserIDTakingAction_In));
		

		}

		public virtual void Save()
		{
            // The database work runs under impersonation. For a type other than SqlServer or
            // MySQLDirect nothing is written, but the flags below are still cleared.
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
                // Reached only when the save did not throw, so after a failure the change flags
                // and IsNewRow stay as they were.
                ClearChangedFlags();
            }
		}

        protected void Save_SQL()
        {
            // New rows are inserted with all seven values. Existing rows go to the update branch,
            // which finds the row by every column.
            if (IsNewRow)
            {

                string commandText = "insert into " + CannedReplyEventLogEntity.TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [CannedReplyID], [DepartmentID], [GroupID], [UserIDTakingAction]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @CannedReplyID, @DepartmentID, @GroupID, @UserIDTakingAction)";

                // Disposing the reader at the end of the using block also closes the connection
                // SqlHelper opened for it.
                SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, commandText, new System.Data.SqlClient.SqlParameter("@EventDateUTC", EventDateUTC), new System.Data.SqlClient.SqlParameter("@Uniquifier", Uniquifier), new System.Data.SqlClient.SqlParameter("@EventTypeID", EventTypeID), new System.Data.SqlClient.SqlParameter("@CannedReplyID", CannedReplyID), new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID), new System.Data.SqlClient.SqlParameter("@GroupID", GroupID), new System.Data.SqlClient.SqlParameter("@UserIDTakingAction", UserIDTakingAction));
                using (reader)
                {
                    reader.Read();

                }

                // Set only after the insert has run, so the next Save on this object takes the
                // update branch.
                IsNewRow = false;
            }
            else
            {
                // The SET and the WHERE both use the current property values, and the row is
                // matched on all seven columns together.
                string commandText = "update " + CannedReplyEventLogEntity.TableName + " set [EventDateUTC] = @EventDateUTC where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [CannedReplyID] = @CannedReplyID and [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserIDTakingAction] = @UserIDTakingAction";
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, commandText, new System.Data.SqlClient.SqlParameter("@EventDateUTC", EventDateUTC), new System.Data.SqlClient.SqlParameter("@Uniquifier", Uniquifier), new System.Data.SqlClient.SqlParameter("@EventTypeID", EventTypeID), new System.Data.SqlClient.SqlParameter("@CannedReplyID", CannedReplyID), new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID), new System.Data.SqlClient.SqlParameter("@GroupID", GroupID), new System.Data.SqlClient.SqlParameter("@UserIDTakingAction", UserIDTakingAction));

            }

        }

        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {

                    object lockobject;
                    // This insert runs one at a time with any other code in this process that
                    // locks DataLayerGenerator_Settings.ensureNoOtherSaves. The connection is
                    // opened inside the lock, so a waiting thread holds no connection, and the
                    // update branch takes no lock.
                    lock (lockobject = DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();

                        string commandText = "insert into " + CannedReplyEventLogEntity.TableName + " (EventDateUTC, Uniquifier, EventTypeID, CannedReplyID, DepartmentID, GroupID, UserIDTakingAction) values (@EventDateUTC, @Uniquifier, @EventTypeID, @CannedReplyID, @DepartmentID, @GroupID, @UserIDTakingAction)";

                        cmd = new MySqlCommand(commandText, conn);
                        cmd.CommandType = CommandType.Text;
                        // Values are bound by name from the current properties and must match the
                        // @ names in the command text.
                        cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
                        cmd.Parameters.Add("@Uniquifier", Uniquifier);
                        cmd.Parameters.Add("@EventTypeID", EventTypeID);
                        cmd.Parameters.Add("@CannedReplyID", CannedReplyID);
                        cmd.Parameters.Add("@DepartmentID", DepartmentID);
                        cmd.Parameters.Add("@GroupID", GroupID);
                        cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
                        cmd.ExecuteNonQuery();

                    }
                    // Left true if the insert throws, because the exception skips this line and
                    // the lock is released by the lock statement.
                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    string commandText = "update " + CannedReplyEventLogEntity.TableName + " set EventDateUTC = @EventDateUTC where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and CannedReplyID = @CannedReplyID and DepartmentID = @DepartmentID and GroupID = @GroupID and UserIDTakingAction = @UserIDTakingAction";
                    cmd = new MySqlCommand(commandText, conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
                    cmd.Parameters.Add("@Uniquifier", Uniquifier);
                    cmd.Parameters.Add("@EventTypeID", EventTypeID);
                    cmd.Parameters.Add("@CannedReplyID", CannedReplyID);
                    cmd.Parameters.Add("@DepartmentID", DepartmentID);
                    cmd.Parameters.Add("@GroupID", GroupID);
                    cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);
                    cmd.ExecuteNonQuery();

                }
            }
            finally
            {
                // Runs on success and on failure. Each object is null-checked because construction
                // or Open may have thrown before it was assigned.
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close(); conn.Dispose();
                }
            }
        }


        private bool Load(System.DateTime EventDateUTC_In, System.Int16 Uniquifier_In, System.Int32 EventTypeID_In, System.Int32 CannedReplyID_In, System.Int32 DepartmentID_In, System.Int32 GroupID_In, System.Int32 UserIDTakingAction_In)
        {
            // Dispatches to the matching loader under impersonation; any other database type
            // leaves val false, so Get returns null.
            bool val = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    val = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, CannedReplyID_In, DepartmentID_In, GroupID_In, UserIDTakingAction_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    val = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, CannedReplyID_In, DepartmentID_In, GroupID_In, UserIDTakingAction_In);
            }
            // Runs whether or not a row was found, so a failed load keeps the field values but
            // drops any pending change flags.
            ClearChangedFlags();
            return val;
        }

        /// <summary>
        /// This will load a single row from the database based on the primary key.  If a row cannot be found
        /// data remains unchanged and returns FALSE.
        /// </summary>
		private bool Load_SQL(System.DateTime EventDateUTC_In, System.Int16 Uniquifier_In, System.Int32 EventTypeID_In, System.Int32 CannedReplyID_In, System.Int32 DepartmentID_In, System.Int32 GroupID_In, System.Int32 UserIDTakingAction_In)
		{
			
			// The query uses select *, so FillRow needs each of the seven columns present under
			// its exact name.
			string commandText = "select * from " + CannedReplyEventLogEntity.TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [CannedReplyID] = @CannedReplyID and [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserIDTakingAction] = @UserIDTakingAction";
			SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, commandText, new System.Data.SqlClient.SqlParameter("@EventDateUTC", EventDateUTC_In),new System.Data.SqlClient.SqlParameter("@Uniquifier", Uniquifier_In),new System.Data.SqlClient.SqlParameter("@EventTypeID", EventTypeID_In),new System.Data.SqlClient.SqlParameter("@CannedReplyID", CannedReplyID_In),new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID_In),new System.Data.SqlClient.SqlParameter("@GroupID", GroupID_In),new System.Data.SqlClient.SqlParameter("@UserIDTakingAction", UserIDTakingAction_In));
            using (reader)
            {
                // When nothing matches, false is returned before Clear, leaving the object as it
                // was; when something matches, only the first row is read.
                if (!reader.Read())
                {
                    return false;
                }
                // Clear sets IsNewRow to true, but FillRow then sets it false, so a loaded object
                // updates on its next Save.
                Clear();

                FillRow(reader);
            }

			return true;
		}

        private bool Load_MySQLDirect(System.DateTime EventDateUTC_In, System.Int16 Uniquifier_In, System.Int32 EventTypeID_In, System.Int32 CannedReplyID_In, System.Int32 DepartmentID_In, System.Int32 GroupID_In, System.Int32 UserIDTakingAction_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            bool returnRow = false;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                string commandText = "select * from " + CannedReplyEventLogEntity.TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and CannedReplyID = @CannedReplyID and DepartmentID = @DepartmentID and GroupID = @GroupID and UserIDTakingAction = @UserIDTakingAction";
                cmd = new MySqlCommand(commandText, conn);
                cmd.CommandType = CommandType.Text;
                // The CoreLab parameters are added in order through FillMySQLParams and carry the
                // caller's seven key values.
                FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@EventDateUTC", EventDateUTC_In), new CoreLab.MySql.MySqlParameter("@Uniquifier", Uniquifier_In), new CoreLab.MySql.MySqlParameter("@EventTypeID", EventTypeID_In), new CoreLab.MySql.MySqlParameter("@CannedReplyID", CannedReplyID_In), new CoreLab.MySql.MySqlParameter("@DepartmentID", DepartmentID_In), new CoreLab.MySql.MySqlParameter("@GroupID", GroupID_In), new CoreLab.MySql.MySqlParameter("@UserIDTakingAction", UserIDTakingAction_In));
                reader = cmd.ExecuteReader();

                // A null reader and an empty result both count as not found. Clear and FillRow run
                // only after a row was read, so a miss leaves the fields unchanged.
                if (reader == null || !reader.Read())
                {
                    returnRow = false;
                }
                else
                {
                    returnRow = true;
                }
                if (returnRow)
                {
                    Clear();
                    FillRow(reader);
                }
            }
            finally
            {
                if (reader != null)
                {
                    // The reader is closed first, then the command and connection it depends on,
                    // even when the query throws.
                    reader.Close(); reader.Dispose();
                }
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close(); conn.Dispose();
                }
            }
            return returnRow;
        }
		#endregion

		#region Static Methods

        /// <summary>
        /// This will load a single object based on the primary key.  If no row is found, it will return null.
        /// </summary>
		public static CannedReplyEventLogEntity Get(System.DateTime EventDateUTC_In, System.Int16 Uniquifier_In, System.Int32 EventTypeID_In, System.Int32 CannedReplyID_In, System.Int32 DepartmentID_In, System.Int32 GroupID_In, System.Int32 UserIDTakingAction_In)
		{
			// The derived type is built and loaded by all seven values. Load's false result is the
			// only not-found signal, and the half-built object is then dropped.
			CannedReplyEventLogEntity obj = new CannedReplyEventLogEntity();
			if (!obj.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, CannedReplyID_In, DepartmentID_In, GroupID_In, UserIDTakingAction_In))
	         	obj = null;  // sets to null if unsuccessful
	
			return obj;

		}
		#endregion
		
		#region datalayer static hookup
		
        /// <summary>
        /// This method will hook up the columns retrieved from the datalayer to this object
        /// </summary>
        /// <param name="reader">The IDataReader that represents a single row from the database</param>
		public void FillRow(IDataReader reader)
		{
            // On MySQL each value goes through a DBNull check and Convert, so NULL becomes
            // MinValue or 0. A wider integer column still fits the property, but values outside
            // the Int16 or Int32 range throw OverflowException.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object temp = reader["EventDateUTC"];
                if (temp == DBNull.Value)
                    EventDateUTC = System.DateTime.MinValue;
                else
                    EventDateUTC = (System.DateTime)temp;
                temp = reader["Uniquifier"];
                if (temp == DBNull.Value)
                    Uniquifier = (System.Int16)0;
                else
                    Uniquifier = (System.Int16)Convert.ToInt16(temp);
                temp = reader["EventTypeID"];
                if (temp == DBNull.Value)
                    EventTypeID = (System.Int32)0;
                else
                    EventTypeID = (System.Int32)Convert.ToInt32(temp);
                temp = reader["CannedReplyID"];
                if (temp == DBNull.Value)
                    CannedReplyID = (System.Int32)0;
                else
                    CannedReplyID = (System.Int32)Convert.ToInt32(temp);
                temp = reader["DepartmentID"];
                if (temp == DBNull.Value)
                    DepartmentID = (System.Int32)0;
                else
                    DepartmentID = (System.Int32)Convert.ToInt32(temp);
                temp = reader["GroupID"];
                if (temp == DBNull.Value)
                    GroupID = (System.Int32)0;
                else
                    GroupID = (System.Int32)Convert.ToInt32(temp);
                temp = reader["UserIDTakingAction"];
                if (temp == DBNull.Value)
                    UserIDTakingAction = (System.Int32)0;
                else
                    UserIDTakingAction = (System.Int32)Convert.ToInt32(temp);


            }
            else
            {
                // This branch unboxes directly, so the columns must come back exactly as DateTime,
                // Int16 (smallint) and Int32 (int); a NULL or any other type throws
                // InvalidCastException.
                EventDateUTC = (System.DateTime)reader["EventDateUTC"];
                Uniquifier = (System.Int16)reader["Uniquifier"];
                EventTypeID = (System.Int32)reader["EventTypeID"];
                CannedReplyID = (System.Int32)reader["CannedReplyID"];
                DepartmentID = (System.Int32)reader["DepartmentID"];
                GroupID = (System.Int32)reader["GroupID"];
                UserIDTakingAction = (System.Int32)reader["UserIDTakingAction"];
            }
            // The setters above raise change flags, so the flags are cleared last. IsNewRow false
            // makes a later Save update this row.
            IsNewRow = false;
            ClearChangedFlags();
        }
        public static List<CannedReplyEventLogEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEventLogEntity> retObjs;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect takes the SQL Server path here, unlike Save and
                // Load, and no extra columns are copied.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    retObjs = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    retObjs = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
            return retObjs;
        }
		
        public static List<CannedReplyEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEventLogEntity> collection = new List<CannedReplyEventLogEntity>();
            // The caller's query text runs as given and only the parameters are bound. Each row
            // read becomes its own entity through FillRow.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    CannedReplyEventLogEntity res = new CannedReplyEventLogEntity();
                    res.FillRow(reader);
                    // Each name in extras must be a column of the result, since the reader is
                    // indexed by it. The value is stored in htExtras as read, DBNull included.
                    foreach (string s in extras)
                        res.htExtras[s] = reader[s];
                    collection.Add(res);
                }
            }
            return collection;
        }

        public static List<CannedReplyEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEventLogEntity> collection = new List<CannedReplyEventLogEntity>();
            // ConvertParametersToMySQLDirect rewrites the SqlClient query and parameters, and the
            // converted query and parameter list in temp are what run here.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData temp = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(temp.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, temp.parameters);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    CannedReplyEventLogEntity res = new CannedReplyEventLogEntity();
                    res.FillRow(reader);
                    foreach (string s in extras)
                        res.htExtras[s] = reader[s];
                    collection.Add(res);
                }
            }
            finally
            {
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) cmd.Dispose();
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }
            return collection;
        }

        public static List<CannedReplyEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEventLogEntity> retObjs;
            using (new DataLayerImpersonate())
            {
                // Same dispatch as GetListFromQuery but passes extras through, so callers can
                // select computed columns beside the seven mapped ones and read them back with
                // GetCustomField.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retObjs = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        retObjs = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return retObjs;
        }

        /// <summary>
        /// This will return the first object produced by the query passed to it.  If
        /// the query does not produce any results, it will return null.
        /// </summary>
        public static CannedReplyEventLogEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEventLogEntity> collection = new List<CannedReplyEventLogEntity>();
            using (new DataLayerImpersonate())
            {
                // Only SqlServer and MySQLDirect are handled; any other type leaves the list
                // empty, so null is returned. The whole result is read before the first item is
                // taken.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        collection = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        collection = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }

            if (collection.Count == 0)
                return null;
            
            return collection[0];
        }

        public static List<CannedReplyEventLogEntity> GetAll()
        {

            // Null means no order by clause is added.
            return GetAll(null);
        }

        public static List<CannedReplyEventLogEntity> GetAll(string orderby)
        {
            string orderClause = "";
            // orderby is appended as SQL text, not bound as a parameter.
            if (!string.IsNullOrEmpty(orderby))
                orderClause = " order by " + orderby;
            string query = "select * from " + TableName + orderClause;
            return GetListFromQuery(query);
        }

        public static List<CannedReplyEventLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
        {
            // pageindex counts from zero. Page 2 with pagesize 25 gives skip 50 and take 25, which
            // is the 51st through 75th rows.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<CannedReplyEventLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
        {
            totalItems = 0;
            // orderby is passed to ConvertToRangedQuery and used by the in-memory path. A null or
            // empty value throws ArgumentException before any database call and leaves totalItems
            // at 0.
            if (string.IsNullOrEmpty(orderby))
                throw new System.ArgumentException("orderby is required");
            // The copy lets the same parameters go to both the count query and the data query; a
            // null parms array throws here.
            List<System.Data.SqlClient.SqlParameter> plist = new List<System.Data.SqlClient.SqlParameter>(parms);

            StringBuilder sb = new StringBuilder();
            // select, from and where are spliced in as SQL text. select must name all seven
            // columns, because FillRow reads each one.
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);
            // The base query and the range are handed to DataLayerShortcut. A null or empty result
            // sends the code to the slower path that slices in memory.
            string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(query))
            {
                // the fast way
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                // The count uses the same from, where and parameters, so totalItems is the size of
                // the whole filtered set, not the page.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), plist.ToArray());
                return GetListFromQuery(query, plist.ToArray());
            }
            else
            {
                // the slow way
                sb.Length = 0;
                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    sb.AppendFormat("order by {0} ", orderby);
                // Every matching row is loaded in order and then sliced in memory.
                List<CannedReplyEventLogEntity> allrows = new List<CannedReplyEventLogEntity>(GetListFromQuery(sb.ToString(), plist.ToArray()));
                int startRow = skip;
                // If skip is at or beyond the row count, an empty list is returned before
                // totalItems is set, so it stays 0.
                if (startRow >= allrows.Count)
                    return new List<CannedReplyEventLogEntity>();
                // For example, 60 rows with skip 50 and take 25 gives numRows = min(25, 60 - 50) =
                // 10. Rows 50 to 59 are returned and totalItems is 60.
                int numRows = Math.Min(take, allrows.Count - startRow);
                List<CannedReplyEventLogEntity> ret = new List<CannedReplyEventLogEntity>();
                ret.AddRange(allrows.GetRange(startRow, numRows));
                totalItems = allrows.Count;
                return ret;
            }
        }
        
        
				public static List<CannedReplyEventLogEntity> GetByCannedReplyID(System.Int32 CannedReplyID_In)
				{

				    // Filters on this one column, so many log rows can match; the value is bound
				    // as @id.
				    string query = "select * from " + CannedReplyEventLogEntity.TableName + " where CannedReplyID = @id";
					return GetListFromQuery(query, new System.Data.SqlClient.SqlParameter("@id", CannedReplyID_In));
				}


				public static List<CannedReplyEventLogEntity> GetByCannedReplyID(System.Int32 CannedReplyID_In, string orderBy)
				{
				    string query = "select * from " + CannedReplyEventLogEntity.TableName + " where CannedReplyID = @id";
				    // orderBy is appended as SQL text and not checked.
				    query += " order by " + orderBy;
					return GetListFromQuery(query, new System.Data.SqlClient.SqlParameter("@id", CannedReplyID_In));
				}
		

				public static List<CannedReplyEventLogEntity> GetByEventTypeID(System.Int32 EventTypeID_In)
				{

				    // The same one-column pattern for EventTypeID. GetListFromQuery handles the
				    // database dispatch and impersonation.
				    string query = "select * from " + CannedReplyEventLogEntity.TableName + " where EventTypeID = @id";
					return GetListFromQuery(query, new System.Data.SqlClient.SqlParameter("@id", EventTypeID_In));
				}


				public static List<CannedReplyEventLogEntity> GetByEventTypeID(System.Int32 EventTypeID_In, string orderBy)
				{
				    string query = "select * from " + CannedReplyEventLogEntity.TableName + " where EventTypeID = @id";
				    // orderBy is appended as SQL text after the parameterized filter.
				    query += " order by " + orderBy;
					return GetListFromQuery(query, new System.Data.SqlClient.SqlParameter("@id", EventTypeID_In));
				}
		

				public static List<CannedReplyEventLogEntity> GetByUserIDTakingAction(System.Int32 UserIDTakingAction_In)
				{

				    // Returns every log row whose UserIDTakingAction equals the given value, in
				    // database order.
				    string query = "select * from " + CannedReplyEventLogEntity.TableName + " where UserIDTakingAction = @id";
					return GetListFromQuery(query, new System.Data.SqlClient.SqlParameter("@id", UserIDTakingAction_In));
				}


				public static List<CannedReplyEventLogEntity> GetByUserIDTakingAction(System.Int32 UserIDTakingAction_In, string orderBy)
				{
				    string query = "select * from " + CannedReplyEventLogEntity.TableName + " where UserIDTakingAction = @id";
				    // orderBy is appended as SQL text, while the id stays a bound parameter.
				    query += " order by " + orderBy;
					return GetListFromQuery(query, new System.Data.SqlClient.SqlParameter("@id", UserIDTakingAction_In));
				}
		


		#endregion
		
	} // end class
} // end namespace
