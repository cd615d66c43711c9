/*
 * Maps rows of the TicketTimings table to an entity with one change flag per column, and reads and
 * writes those rows on SQL Server or MySQL according to DataLayerGenerator_Settings. A row is
 * found by TimingStartUTC and TicketID together, which every load, update and delete uses in its
 * WHERE clause. The static query methods build SQL and send it to a provider-specific list loader,
 * which builds one entity per row through FillRow; FillRow sets IsNewRow to false and clears the
 * change flags. Save then inserts while IsNewRow is true and updates afterwards. On the way to the
 * database, DateTime.MinValue and 0 stand for NULL in TimingEndUTC, ElapsedSeconds and UserID, and
 * FillRow maps NULL back to them.
 */
namespace BridaNix.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using CoreLab.MySql;
	using System.Diagnostics;
	using Microsoft.ApplicationBlocks.Data;
	using System.Text;

	[Serializable()]
	public class TicketTimingEntityBase : EntityBase
	{	
		/// <summary>
		/// The SQL Server name is schema-qualified and bracketed while the other form is bare, so
		/// with a prefix P the results are "[dbo].[PTicketTimings]" and "PTicketTimings"; every
		/// query in this class splices this string in directly.
		/// </summary>
		public static string TableName {
			get {
				if(DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "TicketTimings]";
				else
					return Constants.DBPrefix + "TicketTimings";
			}
		}
 
		public const int DBNOKEY = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TimingStartUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _TimingStartUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TimingEndUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _TimingEndUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ElapsedSeconds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _ElapsedSeconds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketStatusID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketStatusID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketPriorityID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketPriorityID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CountInResponseTime;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _CountInResponseTime;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CountInInitialResponseTime;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _CountInInitialResponseTime;
	
		/// <summary>
		/// Key column together with TicketID. An update matches on both, so changing either on a
		/// loaded entity makes Save update whichever row has the new key, not move the old row.
		/// </summary>
		public DateTime TimingStartUTC {
			[DebuggerStepThrough]
			get {
				return this._TimingStartUTC;
			}	
			[DebuggerStepThrough]
			set {		
				// Assigning the current value leaves the flag as it was; a setter can raise a flag
				// but never lowers one.
				if(value != this._TimingStartUTC) 
					changeFlag_TimingStartUTC = true;
				this._TimingStartUTC = value;
			}
		}
		public int TicketID {
			[DebuggerStepThrough]
			get {
				return this._TicketID;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._TicketID) 
					changeFlag_TicketID = true;
				this._TicketID = value;
			}
		}
		/// <summary>
		/// DateTime.MinValue means no end time: Save writes it as NULL, and FillRow reads NULL back
		/// as MinValue.
		/// </summary>
		public DateTime TimingEndUTC {
			[DebuggerStepThrough]
			get {
				return this._TimingEndUTC;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._TimingEndUTC) 
					changeFlag_TimingEndUTC = true;
				this._TimingEndUTC = value;
			}
		}
		/// <summary>
		/// Zero is written as NULL, and NULL is read back as 0, so a stored duration of zero and a
		/// missing one look the same here.
		/// </summary>
		public long ElapsedSeconds {
			[DebuggerStepThrough]
			get {
				return this._ElapsedSeconds;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._ElapsedSeconds) 
					changeFlag_ElapsedSeconds = true;
				this._ElapsedSeconds = value;
			}
		}
		public int DepartmentID {
			[DebuggerStepThrough]
			get {
				return this._DepartmentID;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._DepartmentID) 
					changeFlag_DepartmentID = true;
				this._DepartmentID = value;
			}
		}
		public int GroupID {
			[DebuggerStepThrough]
			get {
				return this._GroupID;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._GroupID) 
					changeFlag_GroupID = true;
				this._GroupID = value;
			}
		}
		/// <summary>
		/// Zero is written as NULL on both providers, and a NULL column reads back as 0.
		/// </summary>
		public int UserID {
			[DebuggerStepThrough]
			get {
				return this._UserID;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._UserID) 
					changeFlag_UserID = true;
				this._UserID = value;
			}
		}
		public int TicketStatusID {
			[DebuggerStepThrough]
			get {
				return this._TicketStatusID;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._TicketStatusID) 
					changeFlag_TicketStatusID = true;
				this._TicketStatusID = value;
			}
		}
		public int TicketPriorityID {
			[DebuggerStepThrough]
			get {
				return this._TicketPriorityID;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._TicketPriorityID) 
					changeFlag_TicketPriorityID = true;
				this._TicketPriorityID = value;
			}
		}
		/// <summary>
		/// SQL Server receives the bool directly, while the MySQL save sends 1 or 0.
		/// </summary>
		public bool CountInResponseTime {
			[DebuggerStepThrough]
			get {
				return this._CountInResponseTime;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._CountInResponseTime) 
					changeFlag_CountInResponseTime = true;
				this._CountInResponseTime = value;
			}
		}
		public bool CountInInitialResponseTime {
			[DebuggerStepThrough]
			get {
				return this._CountInInitialResponseTime;
			}	
			[DebuggerStepThrough]
			set {		
				if(value != this._CountInInitialResponseTime) 
					changeFlag_CountInInitialResponseTime = true;
				this._CountInInitialResponseTime = value;
			}
		}
		
		/// <summary>
		/// Builds the column list in the order the insert statements use. GetColumnNames("t") gives
		/// "t.[TimingStartUTC],t.[TicketID],...", and null or "" gives the bracketed names without
		/// a qualifier.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse) {
			return string.Format("{0}[TimingStartUTC],{0}[TicketID],{0}[TimingEndUTC],{0}[ElapsedSeconds],{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[TicketStatusID],{0}[TicketPriorityID],{0}[CountInResponseTime],{0}[CountInInitialResponseTime]", (string.IsNullOrEmpty(tableNameToUse)? "" : tableNameToUse + "."));
		}


		/// <summary>
		/// TryGetValue leaves fieldValue at its default when the key is absent, so a missing field
		/// returns null; a null fieldName makes the Dictionary throw ArgumentNullException.
		/// </summary>
		public object GetCustomField(string fieldName){
			object fieldValue;
			htExtras.TryGetValue(fieldName,out fieldValue);
			return fieldValue;
		}
		public void AddCustomField(string fieldName, object fieldValue){
			// The indexer adds the key or overwrites an existing one that differs only in case.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Resets every column through its setter, which can raise change flags, so
		/// ClearChangedFlags has to run after the resets to leave them all false. IsNewRow becomes
		/// true, so the next Save inserts unless FillRow runs first, as it does in the load
		/// methods.
		/// </summary>
		public void Clear()
		{
			this.TimingStartUTC = System.DateTime.MinValue;
			this.TicketID = 0;
			this.TimingEndUTC = System.DateTime.MinValue;
			this.ElapsedSeconds = 0;
			this.DepartmentID = 0;
			this.GroupID = 0;
			this.UserID = 0;
			this.TicketStatusID = 0;
			this.TicketPriorityID = 0;
			this.CountInResponseTime = false;
			this.CountInInitialResponseTime = false;

			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags() 
		{
			this.changeFlag_TimingStartUTC = false;
			this.changeFlag_TicketID = false;
			this.changeFlag_TimingEndUTC = false;
			this.changeFlag_ElapsedSeconds = false;
			this.changeFlag_DepartmentID = false;
			this.changeFlag_GroupID = false;
			this.changeFlag_UserID = false;
			this.changeFlag_TicketStatusID = false;
			this.changeFlag_TicketPriorityID = false;
			this.changeFlag_CountInResponseTime = false;
			this.changeFlag_CountInInitialResponseTime = false;
		}
		
		#region SQLHelpers
		/// <summary>
		/// A null array adds nothing; otherwise the parameters are added in the order given.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps) {
			if(ps == null)
				return;
			foreach(CoreLab.MySql.MySqlParameter p in ps) {
				cmd.Parameters.Add(p);
			}
		}	
		#endregion	
	 	/// <summary>
	 	/// Returns null when no row has this key pair; otherwise it returns an entity filled by
	 	/// FillRow, whose next Save updates.
	 	/// </summary>
	 	public static TicketTimingEntity Get(DateTime TimingStartUTC_In, int TicketID_In){
			TicketTimingEntity _TicketTiming = new TicketTimingEntity();
			if(!_TicketTiming.Load(TimingStartUTC_In, TicketID_In))
				_TicketTiming = null;

			return _TicketTiming;
		}

		#region DBOps


		/// <summary>
		/// A light-weight, very quick delete
		/// if you really want to delete data, use this!
		/// </summary>
		protected static void Delete(DateTime TimingStartUTC_In, int TicketID_In)
		{
			// Static: it runs straight against the table and changes no entity in memory. Both key
			// columns must match for a row to be removed.
			DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where TimingStartUTC=@timingstartutc and TicketID=@ticketid", 
				new SqlParameter("@timingstartutc", TimingStartUTC_In),
				new SqlParameter("@ticketid", TicketID_In)
			);
			
		}

		
		/// <summary>
		/// Saves the object to the database
		/// Calls the appropriate private Save_* method depending on the Type of database chosen
		/// </summary>
		public virtual void Save()
		{
			// The switch and the flag reset both run inside the DataLayerImpersonate scope, which
			// is disposed when the using block ends.
			using(new DataLayerImpersonate()) {
				// A provider type other than these two writes nothing, yet the change flags are
				// still cleared.
				switch(DataLayerGenerator_Settings.type){
					case DataLayerGenerator_DatabaseType.SqlServer: Save_SQL(); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: Save_MySQLDirect(); break;
				}
				// Runs only after a save that did not throw, so a failed save leaves the flags as
				// they were.
				ClearChangedFlags();
			}
		}


		/// <summary>
		/// Saves the object to SQL Server
		/// </summary>
		protected void Save_SQL()
		{
			// The insert runs through ExecuteReader, and the using block disposes the reader. The
			// three sentinel values become DBNull, and every other column is written as it stands.
			if(this.IsNewRow) {
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + " ([TimingStartUTC], [TicketID], [TimingEndUTC], [ElapsedSeconds], [DepartmentID], [GroupID], [UserID], [TicketStatusID], [TicketPriorityID], [CountInResponseTime], [CountInInitialResponseTime]) values (@TimingStartUTC, @TicketID, @TimingEndUTC, @ElapsedSeconds, @DepartmentID, @GroupID, @UserID, @TicketStatusID, @TicketPriorityID, @CountInResponseTime, @CountInInitialResponseTime)", 
                			new SqlParameter("@TimingStartUTC", this.TimingStartUTC), 
			new SqlParameter("@TicketID", this.TicketID), 
			(this.TimingEndUTC == DateTime.MinValue ? new SqlParameter("@TimingEndUTC", DBNull.Value) : new SqlParameter("@TimingEndUTC", this.TimingEndUTC)), 
			(this.ElapsedSeconds == 0 ? new SqlParameter("@ElapsedSeconds", DBNull.Value) : new SqlParameter("@ElapsedSeconds", this.ElapsedSeconds)), 
			new SqlParameter("@DepartmentID", this.DepartmentID), 
			new SqlParameter("@GroupID", this.GroupID), 
			(this.UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", this.UserID)), 
			new SqlParameter("@TicketStatusID", this.TicketStatusID), 
			new SqlParameter("@TicketPriorityID", this.TicketPriorityID), 
			new SqlParameter("@CountInResponseTime", this.CountInResponseTime), 
			new SqlParameter("@CountInInitialResponseTime", this.CountInInitialResponseTime)
                )) {
                    reader.Read();
                }
				// Set only after the insert succeeded, so an exception leaves the entity marked
				// new and the next Save tries the insert again.
				IsNewRow = false;
			} else {
				// Writes every non-key column. The key columns appear only in the WHERE clause, so
				// if no row has this key, nothing changes and this code raises no error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + " set [TimingEndUTC]=@TimingEndUTC, [ElapsedSeconds]=@ElapsedSeconds, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [UserID]=@UserID, [TicketStatusID]=@TicketStatusID, [TicketPriorityID]=@TicketPriorityID, [CountInResponseTime]=@CountInResponseTime, [CountInInitialResponseTime]=@CountInInitialResponseTime where [TimingStartUTC] = @TimingStartUTC and [TicketID] = @TicketID", 
                			new SqlParameter("@TimingStartUTC", this.TimingStartUTC), 
			new SqlParameter("@TicketID", this.TicketID), 
			(this.TimingEndUTC == DateTime.MinValue ? new SqlParameter("@TimingEndUTC", DBNull.Value) : new SqlParameter("@TimingEndUTC", this.TimingEndUTC)), 
			(this.ElapsedSeconds == 0 ? new SqlParameter("@ElapsedSeconds", DBNull.Value) : new SqlParameter("@ElapsedSeconds", this.ElapsedSeconds)), 
			new SqlParameter("@DepartmentID", this.DepartmentID), 
			new SqlParameter("@GroupID", this.GroupID), 
			(this.UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", this.UserID)), 
			new SqlParameter("@TicketStatusID", this.TicketStatusID), 
			new SqlParameter("@TicketPriorityID", this.TicketPriorityID), 
			new SqlParameter("@CountInResponseTime", this.CountInResponseTime), 
			new SqlParameter("@CountInInitialResponseTime", this.CountInInitialResponseTime)
                );
		      }
		}
		
		
		/// <summary>
		/// Saves the object to MySql
		/// </summary>
		protected void Save_MySQLDirect()
		{
			// Both are declared outside the try so the finally block can dispose whatever was
			// created, even when Open throws.
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			try {
			if(this.IsNewRow) {
				// New-row inserts take the shared ensureNoOtherSaves lock, so inserts from this
				// process run one at a time; the update branch does not take it.
				lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();
					cmd = new MySqlCommand(@"insert into " + TableName + " (TimingStartUTC, TicketID, TimingEndUTC, ElapsedSeconds, DepartmentID, GroupID, UserID, TicketStatusID, TicketPriorityID, CountInResponseTime, CountInInitialResponseTime) values (@TimingStartUTC, @TicketID, @TimingEndUTC, @ElapsedSeconds, @DepartmentID, @GroupID, @UserID, @TicketStatusID, @TicketPriorityID, @CountInResponseTime, @CountInInitialResponseTime)", cn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@TimingStartUTC", this.TimingStartUTC);
			cmd.Parameters.Add("@TicketID", this.TicketID);
			// The same sentinel-to-NULL mapping as the SQL Server path: MinValue here, and 0 for
			// ElapsedSeconds and UserID below.
			if(this.TimingEndUTC == DateTime.MinValue)
				cmd.Parameters.Add("@TimingEndUTC", DBNull.Value);
			else
				cmd.Parameters.Add("@TimingEndUTC", this.TimingEndUTC);
			if(this.ElapsedSeconds == 0)
				cmd.Parameters.Add("@ElapsedSeconds", DBNull.Value);
			else
				cmd.Parameters.Add("@ElapsedSeconds", this.ElapsedSeconds);
			cmd.Parameters.Add("@DepartmentID", this.DepartmentID);
			cmd.Parameters.Add("@GroupID", this.GroupID);
			if(this.UserID == 0)
				cmd.Parameters.Add("@UserID", DBNull.Value);
			else
				cmd.Parameters.Add("@UserID", this.UserID);
			cmd.Parameters.Add("@TicketStatusID", this.TicketStatusID);
			cmd.Parameters.Add("@TicketPriorityID", this.TicketPriorityID);
			// The bools are sent as the integers 1 and 0.
			cmd.Parameters.Add("@CountInResponseTime", this.CountInResponseTime?1:0);
			cmd.Parameters.Add("@CountInInitialResponseTime", this.CountInInitialResponseTime?1:0);
				cmd.ExecuteNonQuery();
					}
				// Set after the lock is released, and only when the insert did not throw.
				IsNewRow = false;
            		} else {
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(@"update " + TableName + " set TimingEndUTC=@TimingEndUTC, ElapsedSeconds=@ElapsedSeconds, DepartmentID=@DepartmentID, GroupID=@GroupID, UserID=@UserID, TicketStatusID=@TicketStatusID, TicketPriorityID=@TicketPriorityID, CountInResponseTime=@CountInResponseTime, CountInInitialResponseTime=@CountInInitialResponseTime where TimingStartUTC = @TimingStartUTC and TicketID = @TicketID", cn);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Add("@TimingStartUTC", this.TimingStartUTC);
			cmd.Parameters.Add("@TicketID", this.TicketID);
			if(this.TimingEndUTC == DateTime.MinValue)
				cmd.Parameters.Add("@TimingEndUTC", DBNull.Value);
			else
				cmd.Parameters.Add("@TimingEndUTC", this.TimingEndUTC);
			if(this.ElapsedSeconds == 0)
				cmd.Parameters.Add("@ElapsedSeconds", DBNull.Value);
			else
				cmd.Parameters.Add("@ElapsedSeconds", this.ElapsedSeconds);
			cmd.Parameters.Add("@DepartmentID", this.DepartmentID);
			cmd.Parameters.Add("@GroupID", this.GroupID);
			if(this.UserID == 0)
				cmd.Parameters.Add("@UserID", DBNull.Value);
			else
				cmd.Parameters.Add("@UserID", this.UserID);
			cmd.Parameters.Add("@TicketStatusID", this.TicketStatusID);
			cmd.Parameters.Add("@TicketPriorityID", this.TicketPriorityID);
			cmd.Parameters.Add("@CountInResponseTime", this.CountInResponseTime?1:0);
			cmd.Parameters.Add("@CountInInitialResponseTime", this.CountInInitialResponseTime?1:0);
				cmd.ExecuteNonQuery();
			}
			}
			finally { 
				// The command is disposed first, then the connection is closed and disposed; null
				// checks cover failures before either was created.
				if(cmd != null) cmd.Dispose(); 
				if(cn != null) { cn.Close(); cn.Dispose(); }
			}
		}

		/// <summary>
		/// Returns true only when a row was found. Without a match, or with a provider type other
		/// than these two, the fields stay as they were, and the change flags are cleared either
		/// way.
		/// </summary>
		private bool Load(DateTime TimingStartUTC_In, int TicketID_In)
		{
			bool returnValue = false;
			
			using(new DataLayerImpersonate()) {
				switch(DataLayerGenerator_Settings.type){
					case DataLayerGenerator_DatabaseType.SqlServer: returnValue = Load_SQL(TimingStartUTC_In, TicketID_In); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: returnValue = Load_MySQLDirect(TimingStartUTC_In, TicketID_In); break;
				}
			}
			ClearChangedFlags();
			return returnValue;
		}		
		
		
		/// <summary>
		/// Loads from SQL Server
		/// </summary>
		private bool Load_SQL(DateTime TimingStartUTC_In, int TicketID_In)
		{
			// select * is safe against column order because FillRow reads columns by name; only
			// the first row returned is used.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"select * from " + TableName + " where [TimingStartUTC] = @TimingStartUTC and [TicketID] = @TicketID", new SqlParameter("@TimingStartUTC", TimingStartUTC_In), new SqlParameter("@TicketID", TicketID_In))) {
				if(!reader.Read())
					return false;
				// Clear runs before FillRow so every column is reset first, and FillRow then sets
				// IsNewRow back to false.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		
		/// <summary>
		/// Loads from MySQL
		/// </summary>
		private bool Load_MySQLDirect(DateTime TimingStartUTC_In, int TicketID_In)
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(@"select * from " + TableName + " where TimingStartUTC = @TimingStartUTC and TicketID = @TicketID", cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, 	new MySqlParameter("@TimingStartUTC", TimingStartUTC_In), new MySqlParameter("@TicketID", TicketID_In)
				);
				
				reader = cmd.ExecuteReader();
				// An early return false still goes through the finally block, which releases the
				// reader, command and connection.
				if(reader == null || !reader.Read())
					return false;
				Clear();
				FillRow(reader);
			}
			finally { 
				if(reader != null) { reader.Close(); reader.Dispose(); }
				if(cmd != null) cmd.Dispose(); 
				if(cn != null) { cn.Close(); cn.Dispose(); }
			}
			return true;
		}
	
		#endregion
	
		#region FillerHelpers
		/// <summary>
		/// Fills the current object with the data from the current, non-null row of reader
		/// </summary>
		/// <param name="reader">IDataReader with a row of Data</param>
		public void FillRow(IDataReader reader)
		{
    			// Copies one row into the entity. The MySQL branch checks every column for NULL
    			// and converts with Convert, so an integer column of another width is accepted.
    			// The SQL Server branch checks only TimingEndUTC, ElapsedSeconds and UserID and
    			// casts the rest directly, so those columns must be non-NULL and of the exact CLR
    			// type. The setters may raise flags, which are cleared at the end.
    			object value;
			if(DataLayerGenerator_Settings.IsMySQLDirect) {
				value = reader["TimingStartUTC"];
        			if (value == System.DBNull.Value)
            				this.TimingStartUTC = System.DateTime.MinValue;
        			else
            				this.TimingStartUTC = (System.DateTime)value;
				value = reader["TicketID"];
        			if (value == System.DBNull.Value)
            				this.TicketID = 0;
        			else
            				this.TicketID = Convert.ToInt32(value);
				value = reader["TimingEndUTC"];
        			if (value == System.DBNull.Value)
            				this.TimingEndUTC = System.DateTime.MinValue;
        			else
            				this.TimingEndUTC = (System.DateTime)value;
				value = reader["ElapsedSeconds"];
        			if (value == System.DBNull.Value)
            				this.ElapsedSeconds = 0;
        			else
            				this.ElapsedSeconds = Convert.ToInt64(value);
				value = reader["DepartmentID"];
        			if (value == System.DBNull.Value)
            				this.DepartmentID = 0;
        			else
            				this.DepartmentID = Convert.ToInt32(value);
				value = reader["GroupID"];
        			if (value == System.DBNull.Value)
            				this.GroupID = 0;
        			else
            				this.GroupID = Convert.ToInt32(value);
				value = reader["UserID"];
        			if (value == System.DBNull.Value)
            				this.UserID = 0;
        			else
            				this.UserID = Convert.ToInt32(value);
				value = reader["TicketStatusID"];
        			if (value == System.DBNull.Value)
            				this.TicketStatusID = 0;
        			else
            				this.TicketStatusID = Convert.ToInt32(value);
				value = reader["TicketPriorityID"];
        			if (value == System.DBNull.Value)
            				this.TicketPriorityID = 0;
        			else
            				this.TicketPriorityID = Convert.ToInt32(value);
				value = reader["CountInResponseTime"];
        			if (value == System.DBNull.Value)
            				this.CountInResponseTime = false;
        			else
            				this.CountInResponseTime = Convert.ToBoolean(value);
				value = reader["CountInInitialResponseTime"];
        			if (value == System.DBNull.Value)
            				this.CountInInitialResponseTime = false;
        			else
            				this.CountInInitialResponseTime = Convert.ToBoolean(value);
			} else {
        			// A direct unboxing cast throws InvalidCastException on DBNull or on any type
        			// other than DateTime; the Int32 casts below behave the same way.
        			this.TimingStartUTC = (System.DateTime)reader["TimingStartUTC"];
        			this.TicketID = (System.Int32)reader["TicketID"];
				value = reader["TimingEndUTC"];
        			if (value == System.DBNull.Value)
            				this.TimingEndUTC = System.DateTime.MinValue;
        			else
            				this.TimingEndUTC = (System.DateTime)value;
				value = reader["ElapsedSeconds"];
        			if (value == System.DBNull.Value)
            				this.ElapsedSeconds = 0;
        			else
            				this.ElapsedSeconds = (System.Int64)value;
        			this.DepartmentID = (System.Int32)reader["DepartmentID"];
        			this.GroupID = (System.Int32)reader["GroupID"];
				value = reader["UserID"];
        			if (value == System.DBNull.Value)
            				this.UserID = 0;
        			else
            				this.UserID = (System.Int32)value;
        			this.TicketStatusID = (System.Int32)reader["TicketStatusID"];
        			this.TicketPriorityID = (System.Int32)reader["TicketPriorityID"];
        			// Convert.ToBoolean accepts a bit value (bool) or a number, where non-zero
        			// becomes true, but throws on DBNull.
        			this.CountInResponseTime = System.Convert.ToBoolean(reader["CountInResponseTime"]);
        			this.CountInInitialResponseTime = System.Convert.ToBoolean(reader["CountInInitialResponseTime"]);
			}
            		// The row now counts as stored, so the next Save updates it by its key.
            		IsNewRow = false;
			ClearChangedFlags();
		}

		#endregion

		#region CreateFromQuery

		/// <summary>
		/// Every provider type other than MySQLDirect goes to the SQL Server loader, and no extra
		/// columns are copied.
		/// </summary>
		public static List<TicketTimingEntity> GetListFromQuery(string query, params SqlParameter[] parameters){
			List<TicketTimingEntity> items;
			using(new DataLayerImpersonate()) {
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					items = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				else
					items = GetListFromQuery_SQL(query, new string[]{}, parameters);
			}	
			return items;
		}  

		/// <summary>
		/// Creates a List populated with objects using the passed in query
		/// NOTE: If you add additional members to the query, include them in the extra field. (Case-insensitivity is forced)
		/// </summary>
		/// <param name="query">Query to use</param>
		/// <param name="extras">values to add in as custom fields</param>
		/// <param name="parameters">Query parameters</param>
		/// <returns>List populated with the given objecttype</returns>
		public static List<TicketTimingEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Each row becomes a new entity through FillRow; the reader is disposed by the using
			// block even when FillRow throws partway.
			List<TicketTimingEntity> items = new List<TicketTimingEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					TicketTimingEntity t = new TicketTimingEntity();
					t.FillRow(reader);

					// Each name in extras must be a column of the result, or the reader throws
					// IndexOutOfRangeException; a null extras array throws NullReferenceException
					// on the first row.
					foreach(string s in extras)
						t.htExtras[s] = reader[s];

					items.Add(t);
				}
			}
			return items;
		}
		/// <summary>
		/// Creates a List populated with objects using the passed in query
		/// NOTE: If you add additional members to the query, include them in the extra field. (Case-insensitivity is forced)
		/// </summary>
		/// <param name="query">Query to use</param>
		/// <param name="extras">values to add in as custom fields</param>
		/// <param name="parameters">Query parameters</param>
		/// <returns>List populated with the given objecttype</returns>
		public static List<TicketTimingEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{	
			List<TicketTimingEntity> items = new List<TicketTimingEntity>();
			// The settings helper returns a query and MySqlParameters converted from the
			// SqlParameter array, and both replace the originals for the rest of the method.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData cparams = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			query = cparams.query;
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try{
			cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			cn.Open();
			cmd = new MySqlCommand(query, cn);
			cmd.CommandType = CommandType.Text;
			FillMySQLParams(cmd, cparams.parameters);
			reader = cmd.ExecuteReader();
				
			// Each row goes through FillRow and the same extras copy as the SQL Server path.
			while(reader.Read()) {
					TicketTimingEntity t = new TicketTimingEntity();
					t.FillRow(reader);

					foreach(string extra in extras)
						t.htExtras[extra] = reader[extra];

					items.Add(t);
            			}
			}
			finally {
				// Closes the reader before disposing the command and the connection, the reverse
				// of the order they were opened.
				if(reader != null) { reader.Close(); reader.Dispose(); }
				if(cmd != null) cmd.Dispose(); 
				if(cn != null) { cn.Close(); cn.Dispose(); }
			}
			return items;

		}

		/// <summary>
		/// Creates a List populated with objects using the passed in query, but with extra values
		/// </summary>
		/// <param name="query">Query to use</param>
		/// <param name="extras">values to add in as custom fields</param>
		/// <param name="parameters">Query parameters</param>
		/// <returns>List populated with the given objecttype</returns>
		public static List<TicketTimingEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Like GetListFromQuery, but the caller's extras are copied into htExtras on each
			// entity.
			List<TicketTimingEntity> items;
			using(new DataLayerImpersonate()) {	
				switch(DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.MySQLDirect: items = GetListFromQuery_MySQLDirect(query, extras, parameters); break;
					default: items = GetListFromQuery_SQL(query, extras, parameters); break;
				}
			}	
			return items;
		}	

		/// <summary>
		/// Returns the first Entity it can find with the given query
		/// </summary>
		/// <param name="query">query to run</param>
		/// <returns>TicketTimingEntity with queried data</returns>
		public static TicketTimingEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Every row the query returns is loaded and only the first is kept, so the query's own
			// order picks the result; an unknown provider type leaves the list empty and returns
			// null.
			List<TicketTimingEntity> items = new List<TicketTimingEntity>();
			using(new DataLayerImpersonate()) {
				switch(DataLayerGenerator_Settings.type){
					case DataLayerGenerator_DatabaseType.SqlServer: items = GetListFromQuery_SQL(query, new string[]{}, parameters); break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: items = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters); break;
				}
			}
			if(items.Count == 0)
			{
				return null;
			}
			return items[0];
		}

		#endregion
 
		#region GetAll

		/// <summary>
		/// Passes null, so no order clause is added.
		/// </summary>
		public static List<TicketTimingEntity> GetAll() {
			return GetAll(null);
		} 
		
		
		/// <summary>
		/// orderby is appended verbatim after " order by ", so it must be valid SQL for the current
		/// provider.
		/// </summary>
		public static List<TicketTimingEntity> GetAll(string orderby) {
			string orderstring = "";

			if(!string.IsNullOrEmpty(orderby))
				orderstring = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + orderstring);
		}

		#endregion

		#region GetByRange

		/// <summary>
		/// pageindex starts at 0: with pageindex 2 and pagesize 10 the call becomes skip 20, take
		/// 10.
		/// </summary>
		public static List<TicketTimingEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Throws before touching the database when orderby is missing. If DataLayerShortcut can
		/// turn the base query into a ranged one, it runs a count query and the ranged query;
		/// otherwise it loads every matching row and slices them in memory.
		/// </summary>
		public static List<TicketTimingEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			if(string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// The array is copied into a list; an explicit null for parms throws
			// ArgumentNullException here.
			List<SqlParameter> parameters = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			// The placeholders are swapped: {1} takes the select list and {0} the from clause, so
			// select "*" with from "T" gives "select * from T ".
			sb.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			string subsetQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

			if(!string.IsNullOrEmpty(subsetQuery))
			{
				// Resetting Length reuses the same builder for the count query.
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// The count uses the same where clause and parameters as the ranged query, so
				// totalItems reflects all matching rows, not just the page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
				

				return GetListFromQuery(subsetQuery, parameters.ToArray());
			}
			else
			{
				// Fallback: the whole ordered result is loaded, and skip and take are applied
				// below.
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if(!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				if(!string.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);

				List<TicketTimingEntity> items = new List<TicketTimingEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));
				// Example: with 25 rows, skip 20 and take 10 give endRow = min(10, 5) = 5, so rows
				// 20 to 24 come back with totalItems 25. With skip 30 an empty list comes back and
				// totalItems stays 0.
				int startRow = skip;
				if(startRow >= items.Count)
				{
					return new List<TicketTimingEntity>();
				}
				else
				{
					// Despite its name this is a count, which is what GetRange expects as its
					// second argument.
					int endRow = Math.Min(take, items.Count - startRow);
					List<TicketTimingEntity> itemRange = new List<TicketTimingEntity>();
					itemRange.AddRange(items.GetRange(startRow, endRow));
					totalItems = items.Count;
					return itemRange;
				}
			}
		}

		/// <summary>
		/// Returns every row with this priority id in the order the database gives; the overload
		/// below appends orderBy verbatim.
		/// </summary>
		public static List<TicketTimingEntity> GetByTicketPriorityID(int TicketPriorityID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketPriorityID = @id", 
				new SqlParameter("@id", TicketPriorityID_In));
		}
		public static List<TicketTimingEntity> GetByTicketPriorityID(int TicketPriorityID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketPriorityID = @id order by " + orderBy, 
				new SqlParameter("@id", TicketPriorityID_In));
		}
		/// <summary>
		/// Returns every timing row for one ticket, which can be several since TimingStartUTC is
		/// the other key column.
		/// </summary>
		public static List<TicketTimingEntity> GetByTicketID(int TicketID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id", 
				new SqlParameter("@id", TicketID_In));
		}
		public static List<TicketTimingEntity> GetByTicketID(int TicketID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, 
				new SqlParameter("@id", TicketID_In));
		}
		/// <summary>
		/// Returns every row with this status id; the overload below appends orderBy unchanged.
		/// </summary>
		public static List<TicketTimingEntity> GetByTicketStatusID(int TicketStatusID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketStatusID = @id", 
				new SqlParameter("@id", TicketStatusID_In));
		}
		public static List<TicketTimingEntity> GetByTicketStatusID(int TicketStatusID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketStatusID = @id order by " + orderBy, 
				new SqlParameter("@id", TicketStatusID_In));
		}
		/// <summary>
		/// Rows saved with UserID 0 hold NULL, so passing 0 here does not match them.
		/// </summary>
		public static List<TicketTimingEntity> GetByUserID(int UserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", 
				new SqlParameter("@id", UserID_In));
		}
		public static List<TicketTimingEntity> GetByUserID(int UserID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, 
				new SqlParameter("@id", UserID_In));
		}

		#endregion
	}
}
