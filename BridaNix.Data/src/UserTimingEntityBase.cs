/*
 * Maps one row of a timing table, keyed by start time, department, group and user, to an object
 * whose property setters record which columns were changed. Rows come in through Get, the list and
 * item queries, or FillRow, which copies a reader row into the properties and marks the object as
 * loaded with no pending changes. Save inserts when the object is still new and otherwise updates
 * the five non-key columns by the four-part key. Loading, saving and querying branch on the
 * configured database type: SQL Server goes through SqlHelper, while MySQL direct opens its own
 * connection and command and releases them in finally blocks. Save, Load and the public list and
 * item entry points wrap their database work in a DataLayerImpersonate scope.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;


namespace BridaNix.Data
{
	/// <summary>
	/// Serializable base for UserTimingEntity. Its static finders always construct
	/// UserTimingEntity, so the subclass must keep a parameterless constructor.
	/// </summary>
	[Serializable]
	public class UserTimingEntityBase : EntityBase
	{
        public static string TableName
        {
            // SQL Server gets the dbo schema and bracket quoting, and other databases get the bare
            // prefixed name. Every statement in this class builds its text from this value through
            // UserTimingEntity.TableName.
            get { return (DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" + BridaNix.Data.Constants.DBPrefix + "UserTimings]" : BridaNix.Data.Constants.DBPrefix + "UserTimings"); }
        }
        /// <summary>
        /// First of the four key columns. Load, Delete and the update in Save all match rows on it,
        /// and DateTime.MinValue is the unset value. Each setter sets its change flag only when the
        /// value really differs, and no setter ever clears it; only ClearChangedFlags resets the
        /// flags.
        /// </summary>
        public DateTime TimingStartUTC
        {
            [DebuggerStepThrough]
            get { return _TimingStartUTC; }
            [DebuggerStepThrough]
            set { if (value != _TimingStartUTC) { changeFlag_TimingStartUTC = true; } _TimingStartUTC = value; }
        }

        /// <summary>
        /// Zero, the same value Clear and FillRow give an unset or NULL integer column.
        /// </summary>
        public const int DBNOKEY = 0;

        /// <summary>
        /// Part of the row key together with TimingStartUTC, GroupID and UserID. The update in Save
        /// never writes it, so changing it on a loaded object makes the update target a different
        /// row.
        /// </summary>
        public int DepartmentID
        {
            [DebuggerStepThrough]
            get { return _DepartmentID; }
            [DebuggerStepThrough]
            set { if (value != _DepartmentID) { changeFlag_DepartmentID = true; } _DepartmentID = value; }
        }

        public int GroupID
        {
            [DebuggerStepThrough]
            get { return _GroupID; }
            [DebuggerStepThrough]
            set { if (value != _GroupID) { changeFlag_GroupID = true; } _GroupID = value; }
        }

        public int UserID
        {
            [DebuggerStepThrough]
            get { return _UserID; }
            [DebuggerStepThrough]
            set { if (value != _UserID) { changeFlag_UserID = true; } _UserID = value; }
        }

        /// <summary>
        /// DateTime.MinValue means no end time. Save writes it as NULL and FillRow reads NULL back
        /// as MinValue, so the round trip keeps the value.
        /// </summary>
        public DateTime TimingEndUTC
        {
            [DebuggerStepThrough]
            get { return _TimingEndUTC; }
            [DebuggerStepThrough]
            set { if (value != _TimingEndUTC) { changeFlag_TimingEndUTC = true; } _TimingEndUTC = value; }
        }

        /// <summary>
        /// Zero is saved as NULL and NULL is loaded as zero, so a stored 0 and a missing value both
        /// read back as 0.
        /// </summary>
        public int ElapsedSeconds
        {
            [DebuggerStepThrough]
            get { return _ElapsedSeconds; }
            [DebuggerStepThrough]
            set { if (value != _ElapsedSeconds) { changeFlag_ElapsedSeconds = true; } _ElapsedSeconds = value; }
        }

        /// <summary>
        /// On MySQL direct the save writes this flag as the integer 1 or 0, and FillRow turns it
        /// back into a bool with Convert.ToBoolean.
        /// </summary>
        public bool ActiveForTickets
        {
            [DebuggerStepThrough]
            get { return _ActiveForTickets; }
            [DebuggerStepThrough]
            set { if (value != _ActiveForTickets) { changeFlag_ActiveForTickets = true; } _ActiveForTickets = value; }
        }

        public bool ActiveForChats
        {
            [DebuggerStepThrough]
            get { return _ActiveForChats; }
            [DebuggerStepThrough]
            set { if (value != _ActiveForChats) { changeFlag_ActiveForChats = true; } _ActiveForChats = value; }
        }

        public bool IsAfk
        {
            [DebuggerStepThrough]
            get { return _IsAfk; }
            [DebuggerStepThrough]
            set { if (value != _IsAfk) { changeFlag_IsAfk = true; } _IsAfk = value; }
        }

        /// <summary>
        /// Returns the nine columns, always in bracket quoting, each prefixed with the given table
        /// name and a dot. For example "t" gives "t.[TimingStartUTC],t.[DepartmentID],..." and null
        /// or empty gives the bare "[TimingStartUTC],[DepartmentID],...".
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return "" +
             			string.Format("{0}[TimingStartUTC],{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[TimingEndUTC],{0}[ElapsedSeconds],{0}[ActiveForTickets],{0}[ActiveForChats],{0}[IsAfk]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")) 
;
        }

        /// <summary>
        /// Returns null when no value was stored under the name, since TryGetValue leaves val at
        /// its default. The lookup ignores case because htExtras uses an ordinal case-insensitive
        /// comparer.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object val;
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }

        /// <summary>
        /// Overwrites any existing entry, so names that differ only in case share one slot. Custom
        /// fields live only in memory and Save never writes them.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

		/// <summary>
		/// Resets every column through its setter, which can raise change flags. ClearChangedFlags
		/// then wipes those flags, and IsNewRow makes the next Save insert a row. htExtras is left
		/// as it was.
		/// </summary>
		public void Clear()
		{
			TimingStartUTC = DateTime.MinValue;
			DepartmentID = 0;
			GroupID = 0;
			UserID = 0;
			TimingEndUTC = DateTime.MinValue;
			ElapsedSeconds = 0;
			ActiveForTickets = false;
			ActiveForChats = false;
			IsAfk = false;
			ClearChangedFlags();
			IsNewRow = true;
		}
		
		/// <summary>
		/// Called after Clear, FillRow, Load and a completed Save, so each flag only shows edits
		/// made since the object last matched the database.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_TimingStartUTC = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_UserID = false;
			changeFlag_TimingEndUTC = false;
			changeFlag_ElapsedSeconds = false;
			changeFlag_ActiveForTickets = false;
			changeFlag_ActiveForChats = false;
			changeFlag_IsAfk = false;
		}

        /// <summary>
        /// A null array adds nothing. The parameters are added in the order given.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (MySqlParameter mysqlParameter in ps)
                cmd.Parameters.Add(mysqlParameter);
        }
        /// <summary>
        /// Deletes the row that matches all four key values, going through DataLayerShortcut with
        /// SQL Server parameter objects.
        /// </summary>
        protected static void Delete(DateTime TimingStartUTC_In, int DepartmentID_In, int GroupID_In, int UserID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + UserTimingEntity.TableName + " where TimingStartUTC=@timingstartutc and DepartmentID=@departmentid and GroupID=@groupid and UserID=@userid", new SqlParameter("@timingstartutc", TimingStartUTC_In), new SqlParameter("@departmentid", DepartmentID_In), new SqlParameter("@groupid", GroupID_In), new SqlParameter("@userid", UserID_In));
        }
        /// <summary>
        /// A database type other than SqlServer or MySQLDirect writes nothing, but the change flags
        /// are still cleared.
        /// </summary>
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    this.Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    this.Save_MySQLDirect();
                // This only runs when the save returned normally. An exception leaves the using
                // block before this line, so the flags stay set.
                this.ClearChangedFlags();
            }
        }
        /// <summary>
        /// Chooses insert or update from IsNewRow. The update sets only the five non-key columns
        /// and matches on the four key columns; if no row matches, nothing changes and no error is
        /// raised.
        /// </summary>
        protected void Save_SQL()
        {
            if (this.IsNewRow)
            {
                // The insert runs through ExecuteReader, and the using block disposes the reader.
                // An end time of MinValue and an ElapsedSeconds of 0 are sent as DBNull.
                using (SqlDataReader sqlDataReader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + UserTimingEntity.TableName + " ([TimingStartUTC], [DepartmentID], [GroupID], [UserID], [TimingEndUTC], [ElapsedSeconds], [ActiveForTickets], [ActiveForChats], [IsAfk]) values (@TimingStartUTC, @DepartmentID, @GroupID, @UserID, @TimingEndUTC, @ElapsedSeconds, @ActiveForTickets, @ActiveForChats, @IsAfk)", new SqlParameter("@TimingStartUTC", (object)this.TimingStartUTC), new SqlParameter("@DepartmentID", (object)this.DepartmentID), new SqlParameter("@GroupID", (object)this.GroupID), new SqlParameter("@UserID", (object)this.UserID), this.TimingEndUTC == DateTime.MinValue ? new SqlParameter("@TimingEndUTC", DBNull.Value) : new SqlParameter("@TimingEndUTC", (object)this.TimingEndUTC), this.ElapsedSeconds == 0 ? new SqlParameter("@ElapsedSeconds", DBNull.Value) : new SqlParameter("@ElapsedSeconds", (object)this.ElapsedSeconds), new SqlParameter("@ActiveForTickets", (object)this.ActiveForTickets), new SqlParameter("@ActiveForChats", (object)this.ActiveForChats), new SqlParameter("@IsAfk", (object)this.IsAfk)))
                    sqlDataReader.Read();
                // Reached only when the insert did not throw. After a failed insert the object is
                // still new, so the next Save tries the insert again.
                this.IsNewRow = false;
            }
            else
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + UserTimingEntity.TableName + " set [TimingEndUTC]=@TimingEndUTC, [ElapsedSeconds]=@ElapsedSeconds, [ActiveForTickets]=@ActiveForTickets, [ActiveForChats]=@ActiveForChats, [IsAfk]=@IsAfk where [TimingStartUTC] = @TimingStartUTC and [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserID] = @UserID", new SqlParameter("@TimingStartUTC", (object)this.TimingStartUTC), new SqlParameter("@DepartmentID", (object)this.DepartmentID), new SqlParameter("@GroupID", (object)this.GroupID), new SqlParameter("@UserID", (object)this.UserID), this.TimingEndUTC == DateTime.MinValue ? new SqlParameter("@TimingEndUTC", DBNull.Value) : new SqlParameter("@TimingEndUTC", (object)this.TimingEndUTC), this.ElapsedSeconds == 0 ? new SqlParameter("@ElapsedSeconds", DBNull.Value) : new SqlParameter("@ElapsedSeconds", (object)this.ElapsedSeconds), new SqlParameter("@ActiveForTickets", (object)this.ActiveForTickets), new SqlParameter("@ActiveForChats", (object)this.ActiveForChats), new SqlParameter("@IsAfk", (object)this.IsAfk));
        }
        /// <summary>
        /// Opens a new connection for each call. The finally block releases the command and
        /// connection on both the insert and the update path, whether the statement succeeds or
        /// throws.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection sqlConnection = null;
            MySqlCommand mySqlCommand = null;
            try
            {
                if (this.IsNewRow)
                {
                    // ensureNoOtherSaves is a static member of the settings class, so inserts from
                    // any thread in the process run one at a time, from opening the connection
                    // through executing the statement. Updates take no lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        sqlConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        sqlConnection.Open();
                        mySqlCommand = new MySqlCommand("insert into " + UserTimingEntity.TableName + " (TimingStartUTC, DepartmentID, GroupID, UserID, TimingEndUTC, ElapsedSeconds, ActiveForTickets, ActiveForChats, IsAfk) values (@TimingStartUTC, @DepartmentID, @GroupID, @UserID, @TimingEndUTC, @ElapsedSeconds, @ActiveForTickets, @ActiveForChats, @IsAfk)", sqlConnection);
                        mySqlCommand.CommandType = CommandType.Text;
                        mySqlCommand.Parameters.Add("@TimingStartUTC", (object)this.TimingStartUTC);
                        mySqlCommand.Parameters.Add("@DepartmentID", (object)this.DepartmentID);
                        mySqlCommand.Parameters.Add("@GroupID", (object)this.GroupID);
                        mySqlCommand.Parameters.Add("@UserID", (object)this.UserID);
                        // Same NULL conventions as the SQL Server save: MinValue becomes DBNull,
                        // and so does an ElapsedSeconds of 0 further down.
                        if (this.TimingEndUTC == DateTime.MinValue)
                            mySqlCommand.Parameters.Add("@TimingEndUTC", DBNull.Value);
                        else
                            mySqlCommand.Parameters.Add("@TimingEndUTC", (object)this.TimingEndUTC);
                        if (this.ElapsedSeconds == 0)
                            mySqlCommand.Parameters.Add("@ElapsedSeconds", DBNull.Value);
                        else
                            mySqlCommand.Parameters.Add("@ElapsedSeconds", (object)this.ElapsedSeconds);
                        // The three bool columns are sent as the integers 1 and 0 rather than as
                        // bool values.
                        mySqlCommand.Parameters.Add("@ActiveForTickets", (object)(this.ActiveForTickets ? 1 : 0));
                        mySqlCommand.Parameters.Add("@ActiveForChats", (object)(this.ActiveForChats ? 1 : 0));
                        mySqlCommand.Parameters.Add("@IsAfk", (object)(this.IsAfk ? 1 : 0));
                        mySqlCommand.ExecuteNonQuery();
                    }
                    // Set after the lock is released and only when the insert did not throw.
                    this.IsNewRow = false;
                }
                else
                {
                    sqlConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    sqlConnection.Open();
                    mySqlCommand = new MySqlCommand("update " + UserTimingEntity.TableName + " set TimingEndUTC=@TimingEndUTC, ElapsedSeconds=@ElapsedSeconds, ActiveForTickets=@ActiveForTickets, ActiveForChats=@ActiveForChats, IsAfk=@IsAfk where TimingStartUTC = @TimingStartUTC and DepartmentID = @DepartmentID and GroupID = @GroupID and UserID = @UserID", sqlConnection);
                    mySqlCommand.CommandType = CommandType.Text;
                    mySqlCommand.Parameters.Add("@TimingStartUTC", (object)this.TimingStartUTC);
                    mySqlCommand.Parameters.Add("@DepartmentID", (object)this.DepartmentID);
                    mySqlCommand.Parameters.Add("@GroupID", (object)this.GroupID);
                    mySqlCommand.Parameters.Add("@UserID", (object)this.UserID);
                    if (this.TimingEndUTC == DateTime.MinValue)
                        mySqlCommand.Parameters.Add("@TimingEndUTC", DBNull.Value);
                    else
                        mySqlCommand.Parameters.Add("@TimingEndUTC", (object)this.TimingEndUTC);
                    if (this.ElapsedSeconds == 0)
                        mySqlCommand.Parameters.Add("@ElapsedSeconds", DBNull.Value);
                    else
                        mySqlCommand.Parameters.Add("@ElapsedSeconds", (object)this.ElapsedSeconds);
                    mySqlCommand.Parameters.Add("@ActiveForTickets", (object)(this.ActiveForTickets ? 1 : 0));
                    mySqlCommand.Parameters.Add("@ActiveForChats", (object)(this.ActiveForChats ? 1 : 0));
                    mySqlCommand.Parameters.Add("@IsAfk", (object)(this.IsAfk ? 1 : 0));
                    mySqlCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                // The command is disposed before its connection. Either one can still be null if
                // opening the connection or building the command threw.
                if (mySqlCommand != null)
                    mySqlCommand.Dispose();
                if (sqlConnection != null)
                {
                    sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
        }

		/// <summary>
		/// Used only by Get. Returns false when no row matches or when the database type is neither
		/// SqlServer nor MySQLDirect.
		/// </summary>
		private bool Load(DateTime TimingStartUTC_In, int DepartmentID_In, int GroupID_In, int UserID_In)
		{
			bool ret = false;
			using (new DataLayerImpersonate())
			{
	            if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
	            {
	            	ret = Load_SQL(TimingStartUTC_In, DepartmentID_In, GroupID_In, UserID_In);
	            }
	            else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
	            {
	            	ret = Load_MySQLDirect(TimingStartUTC_In, DepartmentID_In, GroupID_In, UserID_In);
	            }
			}
            // Runs even when nothing was loaded, so a failed Load also leaves no change flags set.
            ClearChangedFlags();
			return ret;
		}
		
		/// <summary>
		/// Only the first row is read, so any further matching rows are ignored. When no row
		/// matches, the object is left untouched and still counts as new.
		/// </summary>
		private bool Load_SQL(DateTime TimingStartUTC_In, int DepartmentID_In, int GroupID_In, int UserID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + UserTimingEntity.TableName + " where [TimingStartUTC] = @TimingStartUTC and [DepartmentID] = @DepartmentID and [GroupID] = @GroupID and [UserID] = @UserID", new SqlParameter("@TimingStartUTC", TimingStartUTC_In), new SqlParameter("@DepartmentID", DepartmentID_In), new SqlParameter("@GroupID", GroupID_In), new SqlParameter("@UserID", UserID_In)))
			{
				if (!reader.Read())
				{
					return false;
				}
				// Clear resets IsNewRow to true, and FillRow right after sets it back to false and
				// assigns every column.
				Clear();

				FillRow(reader);
			}
			return true;
		}
		
		/// <summary>
		/// Behaves like Load_SQL over a connection it owns. Returning from inside try still runs
		/// the finally block, so the reader, command and connection are released on every path.
		/// </summary>
		private bool Load_MySQLDirect(DateTime TimingStartUTC_In, int DepartmentID_In, int GroupID_In, int UserID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + UserTimingEntity.TableName + " where TimingStartUTC = @TimingStartUTC and DepartmentID = @DepartmentID and GroupID = @GroupID and UserID = @UserID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@TimingStartUTC", TimingStartUTC_In), new MySqlParameter("@DepartmentID", DepartmentID_In), new MySqlParameter("@GroupID", GroupID_In), new MySqlParameter("@UserID", UserID_In));
				reader = cmd.ExecuteReader();
				// A null reader is treated the same as an empty result.
				if ( reader == null || !reader.Read() )
				{
					return false;
				}
				Clear();

				FillRow(reader);
			}
			finally
			{
				if ( reader != null )
				{
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if ( conn != null )
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}
		
		
		/// <summary>
		/// Returns a new entity filled from the row whose four key values all match, or null when
		/// none does.
		/// </summary>
		public static UserTimingEntity Get(DateTime TimingStartUTC_In, int DepartmentID_In, int GroupID_In, int UserID_In)
		{
			UserTimingEntity ret = new UserTimingEntity();
			
			if ( 	!ret.Load(TimingStartUTC_In, DepartmentID_In, GroupID_In, UserID_In) )
				ret = null;
			
			return ret;
		}

        /// <summary>
        /// Copies one reader row into the properties by column name, so the result set must contain
        /// every table column. The MySQL direct path checks each column for NULL and converts it.
        /// The SQL Server path casts the four key columns directly, so they must be non-NULL and of
        /// exact int or DateTime type. It also passes the bool columns straight to
        /// Convert.ToBoolean with no NULL check, so they must be non-NULL too.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // MySQL direct has to jump through hoops to figure out what data types we're dealing with on each column

                object oTimingStartUTC = reader["TimingStartUTC"];
                if (oTimingStartUTC == DBNull.Value)
                    TimingStartUTC = DateTime.MinValue;
                else
                    TimingStartUTC = (DateTime)oTimingStartUTC;

                // Convert.ToInt32 accepts whatever integer type the provider returns; a 64-bit 42,
                // for example, becomes 42. A value outside the int range throws OverflowException.
                object oDepartmentID = reader["DepartmentID"];
                if (oDepartmentID == DBNull.Value)
                    DepartmentID = 0;
                else
					DepartmentID = Convert.ToInt32( oDepartmentID );

                object oGroupID = reader["GroupID"];
                if (oGroupID == DBNull.Value)
                    GroupID = 0;
                else
					GroupID = Convert.ToInt32( oGroupID );

                object oUserID = reader["UserID"];
                if (oUserID == DBNull.Value)
                    UserID = 0;
                else
					UserID = Convert.ToInt32( oUserID );

                object oTimingEndUTC = reader["TimingEndUTC"];
                if (oTimingEndUTC == DBNull.Value)
                    TimingEndUTC = DateTime.MinValue;
                else
                    TimingEndUTC = (DateTime)oTimingEndUTC;

                object oElapsedSeconds = reader["ElapsedSeconds"];
                if (oElapsedSeconds == DBNull.Value)
                    ElapsedSeconds = 0;
                else
					ElapsedSeconds = Convert.ToInt32( oElapsedSeconds );

                // Convert.ToBoolean turns a numeric column into true for any nonzero value; a
                // stored 1 becomes true and 0 becomes false.
                object oActiveForTickets = reader["ActiveForTickets"];
                if (oActiveForTickets == DBNull.Value)
                    ActiveForTickets = false;
                else
					ActiveForTickets = Convert.ToBoolean( oActiveForTickets );

                object oActiveForChats = reader["ActiveForChats"];
                if (oActiveForChats == DBNull.Value)
                    ActiveForChats = false;
                else
					ActiveForChats = Convert.ToBoolean( oActiveForChats );

                object oIsAfk = reader["IsAfk"];
                if (oIsAfk == DBNull.Value)
                    IsAfk = false;
                else
					IsAfk = Convert.ToBoolean( oIsAfk );

            }
            else
            {
                // Ok, SQL server directly

                TimingStartUTC = (DateTime)reader["TimingStartUTC"];
                // A direct unboxing cast, so the column must arrive as a boxed Int32 and not as
                // any other numeric type.
                DepartmentID = (Int32)reader["DepartmentID"];
                GroupID = (Int32)reader["GroupID"];
                UserID = (Int32)reader["UserID"];

                object oTimingEndUTC = reader["TimingEndUTC"];
                if (oTimingEndUTC == DBNull.Value)
                    TimingEndUTC = DateTime.MinValue;
                else
                    TimingEndUTC = (DateTime)oTimingEndUTC;

                object oElapsedSeconds = reader["ElapsedSeconds"];
                if (oElapsedSeconds == DBNull.Value)
                    ElapsedSeconds = 0;
                else
					ElapsedSeconds = (Int32)oElapsedSeconds;

                ActiveForTickets = Convert.ToBoolean( reader["ActiveForTickets"] );

                ActiveForChats = Convert.ToBoolean( reader["ActiveForChats"] );

                IsAfk = Convert.ToBoolean( reader["IsAfk"] );

            }

            // The row now exists, so the next Save updates it. The setter calls above raised
            // change flags, and this clears them.
            IsNewRow = false;
            ClearChangedFlags();
        }

		/// <summary>
		/// True from construction and after Clear, so Save inserts. FillRow and a successful insert
		/// turn it off.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Values for extra result columns named by the caller, keyed without regard to case. The
		/// list queries fill it from the reader.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The MinValue default matches the no-value convention that Save turns into NULL.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _TimingStartUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TimingStartUTC = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _TimingEndUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TimingEndUTC = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ElapsedSeconds = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ElapsedSeconds = false;

		/// <summary>
		/// Starts false, the same value Clear and a NULL column on the MySQL path give.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ActiveForTickets;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ActiveForTickets = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ActiveForChats;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ActiveForChats = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsAfk;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsAfk = false;

		/// <summary>
		/// Field initializers supply every default, so a new object is empty and marked new.
		/// </summary>
		public UserTimingEntityBase()
		{
			
		}

        /// <summary>
        /// The query and parameters use SQL Server syntax. The MySQL direct path rewrites them
        /// before it runs, and any other database type takes the SQL Server path. No extra columns
        /// are copied into htExtras.
        /// </summary>
        public static List<UserTimingEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<UserTimingEntity> ret;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    ret = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds one entity per result row and returns an empty list when there are none. Each
        /// extra name is read from the reader by column name, so it must be a result column;
        /// otherwise the reader indexer throws. This method opens no impersonation scope of its
        /// own.
        /// </summary>
        public static List<UserTimingEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<UserTimingEntity> coll = new List<UserTimingEntity>();

            using (SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (dr.Read())
                {
                    UserTimingEntity obj = new UserTimingEntity();
                    obj.FillRow(dr);

                    // Add all extras passed in
                    foreach (string extra in extras)
                        obj.htExtras[extra] = dr[extra];

                    coll.Add(obj);
                }
            }

            return coll;
        }

        public static List<UserTimingEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<UserTimingEntity> coll = new List<UserTimingEntity>();

            // ConvertParametersToMySQLDirect turns the SQL Server query and parameters into a
            // MySQL query and parameter set before any connection is opened.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData newParms = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader dr = null;
            try
            {
                conn = new MySqlConnection(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(newParms.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, newParms.parameters);
                dr = cmd.ExecuteReader();

                // Same per-row filling and extras handling as the SQL Server path, over a
                // connection that the finally block releases.
                while (dr.Read())
                {
                    UserTimingEntity obj = new UserTimingEntity();
                    obj.FillRow(dr);

                    // Add all extras passed in
                    foreach (string extra in extras)
                        obj.htExtras[extra] = dr[extra];

                    coll.Add(obj);
                }
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return coll;
        }

        /// <summary>
        /// Like GetListFromQuery, but copies the named extra columns into each entity. For example,
        /// extras {"DeptName"} lets GetCustomField("deptname") return that column's value, since
        /// the keys ignore case.
        /// </summary>
        public static List<UserTimingEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<UserTimingEntity> ret;
            using (new DataLayerImpersonate())
            {
                DataLayerGenerator_DatabaseType type = DataLayerGenerator_Settings.type;
                if (type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
                }
                else
                {
                    ret = GetListFromQuery_SQL(query, extras, parameters);
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads every matching row and returns only the first, or null when there are none. Unlike
        /// GetListFromQuery, a database type that is neither listed case leaves the list empty, so
        /// the result is null.
        /// </summary>
        public static UserTimingEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<UserTimingEntity> coll = new List<UserTimingEntity>();

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        {
                            coll = GetListFromQuery_SQL(query, new string[0], parameters);
                        }
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        {
                            coll = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        }
                        break;
                }
            }

            if (coll.Count == 0)
                return null;

            return coll[0];
        }

        public static List<UserTimingEntity> GetAll()
        {
            return GetAll((string)null);

        }

        /// <summary>
        /// The orderby text is appended as given after " order by ". Null or empty adds no ordering
        /// clause.
        /// </summary>
        public static List<UserTimingEntity> GetAll(string orderby)
        {
            string order = "";

            if (!string.IsNullOrEmpty(orderby))
            {
                order = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + UserTimingEntity.TableName + order);
        }

        /// <summary>
        /// Page indexes start at zero. Page 2 with a page size of 25 becomes skip 50, take 25.
        /// </summary>
        public static List<UserTimingEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return UserTimingEntity.GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// The orderby argument is required. When DataLayerShortcut supplies a ranged query, the
        /// database does the paging and a separate count query fills totalItems. Otherwise every
        /// matching row is loaded in order and sliced in memory.
        /// </summary>
        public static List<UserTimingEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            List<SqlParameter> parameters = new List<SqlParameter>(parms);

            StringBuilder query = new StringBuilder();
            // Argument 1 is the column list and argument 0 the source, so the output reads "select
            // <select> from <from> ".
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            // An empty result here means no ranged form is available, and the in-memory path below
            // is used instead.
            string ranged = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(ranged))
            {
                query.Length = 0;
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    query.AppendFormat("where {0} ", where);
                // The count uses the same from, where and parameters as the page query, so
                // totalItems counts every matching row and not just this page.
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parameters.ToArray());

                return UserTimingEntity.GetListFromQuery(ranged, parameters.ToArray());
            }

            // Rebuilds the query with an order by clause so that the in-memory slice is taken in a
            // stable order.
            query.Length = 0;
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            if (!string.IsNullOrEmpty(orderby))
                query.AppendFormat("order by {0} ", orderby);

            List<UserTimingEntity> all = new List<UserTimingEntity>(UserTimingEntity.GetListFromQuery(query.ToString(), parameters.ToArray()));

            int start_row = skip;
            // A skip at or past the end returns an empty list and leaves totalItems at 0. With 53
            // rows, skip 60 gives an empty list.
            if (start_row >= all.Count)
                return new List<UserTimingEntity>();

            // Caps the slice at the rows left after start_row. With 53 rows, skip 50 and take 25
            // give Min(25, 3) = 3 rows.
            int numReturned = System.Math.Min(take, all.Count - start_row);

            List<UserTimingEntity> coll = new List<UserTimingEntity>();
            coll.AddRange(all.GetRange(start_row, numReturned));
            // totalItems is the full count before slicing, 53 in the example above.
            totalItems = all.Count;

            return coll;
        }

        /// <summary>
        /// Returns every timing row for the user across all departments and groups.
        /// </summary>
        public static List<UserTimingEntity> GetByUserID(Int32 UserID_In)
        {
	        return GetListFromQuery("select * from " + UserTimingEntity.TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
        }

        /// <summary>
        /// orderBy is appended as given and must be a non-empty ordering expression, since the
        /// query text already ends in "order by ".
        /// </summary>
        public static List<UserTimingEntity> GetByUserID(Int32 UserID_In, string orderBy)
        {
	        return GetListFromQuery("select * from " + UserTimingEntity.TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
        }
	}
}
