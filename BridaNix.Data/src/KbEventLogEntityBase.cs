/*
 * Maps one row of the KbEventLogs table to an entity that can be loaded, saved and queried against
 * either SQL Server or MySQL, with the choice made at run time from DataLayerGenerator_Settings.
 * Property setters raise per-column change flags, and IsNewRow decides whether Save inserts or
 * updates. FillRow marks an instance as existing and resets the flags, so anything read from the
 * database later saves through the update path. Load, Get and Delete match a row on all five
 * columns together. The static getters run a query and build one KbEventLogEntity per row through
 * FillRow. They can also copy extra result columns into a case-insensitive dictionary that
 * GetCustomField reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Data;

namespace BridaNix.Data
{
	#region KbEventLogEntityBase
	[Serializable()]
	public class KbEventLogEntityBase : EntityBase
	{

		#region Constants
		public const int DBNOKEY = 0;
		#endregion

		#region Members

		/// <summary>
		/// True until the row is known to exist in the database. Save inserts while it is true and
		/// sets it false afterwards, FillRow sets it false, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _EventDateUTC = DateTime.MinValue;
		/// <summary>
		/// Like every changeFlag_ field, it is set by its property setter only when a different
		/// value is assigned. Only ClearChangedFlags resets it, and Save, Load, FillRow and Clear
		/// all call that.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC = false;


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short _Uniquifier;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Uniquifier = false;


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _EventTypeID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventTypeID = false;


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _KbArticleID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbArticleID = false;


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _UserIDTakingAction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserIDTakingAction = false;

		/// <summary>
		/// Holds extra result columns copied in by the list getters and values stored through
		/// AddCustomField. Keys compare ordinally and ignore case, so "Total" and "total" name the
		/// same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Public Properties
        /// <summary>
        /// Rebuilt on each read from the DBPrefix constant. With a prefix of "x_", SQL Server gets
        /// "[dbo].[x_KbEventLogs]" and MySQL gets "x_KbEventLogs"; every query here concatenates
        /// this value, so it follows IsSqlServer at call time.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)  {
                    return "[dbo].[" + BridaNix.Data.Constants.DBPrefix + "KbEventLogs]";
                }
                else  {
                    return BridaNix.Data.Constants.DBPrefix + "KbEventLogs";
                }
            }
        }



		public DateTime EventDateUTC {
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _EventDateUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Comparing before assigning keeps the flag clear when a caller writes back the
				// value already held, for example reassigning the date that FillRow just loaded.
				if (value != _EventDateUTC)
				{
					this.changeFlag_EventDateUTC = true;
				}
				_EventDateUTC = value;
			}
		}

		public short Uniquifier {
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Uniquifier; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != _Uniquifier)
				{
					this.changeFlag_Uniquifier = true;
				}
				_Uniquifier = value;
			}
		}

		public int EventTypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _EventTypeID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != _EventTypeID)
				{
					this.changeFlag_EventTypeID = true;
				}
				_EventTypeID = value;
			}
		}

		public int KbArticleID {
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _KbArticleID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != _KbArticleID)
				{
					this.changeFlag_KbArticleID = true;
				}
				_KbArticleID = value;
			}
		}

		public int UserIDTakingAction {
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserIDTakingAction; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != _UserIDTakingAction)
				{
					this.changeFlag_UserIDTakingAction = true;
				}
				_UserIDTakingAction = value;
			}
		}
		#endregion
		#region Sql Methods
		/// <summary>
		/// With "t" the result is "t.[EventDateUTC],t.[Uniquifier],..." and so on for all five
		/// columns. With null or empty the names are unprefixed, and the square brackets are
		/// emitted whatever the database type.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			string sqlCommand = String.Format(@"{0}[EventDateUTC],{0}[Uniquifier],{0}[EventTypeID],{0}[KbArticleID],{0}[UserIDTakingAction]",
				String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
			return sqlCommand;
		}


		/// <summary>
		/// Returns null when the name was never stored, because TryGetValue leaves the out value at
		/// its default. The lookup ignores case.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object o;
			htExtras.TryGetValue(fieldName, out o);

			return o;
		}

		/// <summary>
		/// A later call with the same name, in any letter case, overwrites the earlier value.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue) {
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// The property setters raise change flags whenever the reset values differ from the
		/// current ones, so ClearChangedFlags must run afterwards. IsNewRow is set to true so that
		/// the next Save inserts rather than updates.
		/// </summary>
		public void Clear()
		{
			EventDateUTC = DateTime.MinValue;
			Uniquifier = 0;
			EventTypeID = 0;
			KbArticleID = 0;
			UserIDTakingAction = 0;
			this.ClearChangedFlags();
			this.IsNewRow = true;
		}


		public void ClearChangedFlags()
		{
			this.changeFlag_EventDateUTC = false;
			this.changeFlag_Uniquifier = false;
			this.changeFlag_EventTypeID = false;
			this.changeFlag_KbArticleID = false;
			this.changeFlag_UserIDTakingAction = false;
		}


		/// <summary>
		/// Adds the parameters in the order given. A null array adds nothing, and a call with no
		/// arguments passes an empty array, which also adds nothing.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps) {
			if (ps == null) return;

			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}


		/// <summary>
		/// Removes rows that match all five column values at once; a row differing in any one of
		/// them is left in place.
		/// </summary>
		protected static void Delete(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int KbArticleID_In, int UserIDTakingAction_In)
		{
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and KbArticleID=@kbarticleid and UserIDTakingAction=@useridtakingaction", new SqlParameter("@eventdateutc", EventDateUTC_In), new SqlParameter("@uniquifier", Uniquifier_In), new SqlParameter("@eventtypeid", EventTypeID_In), new SqlParameter("@kbarticleid", KbArticleID_In), new SqlParameter("@useridtakingaction", UserIDTakingAction_In));
		}
 

		/// <summary>
		/// Runs inside a DataLayerImpersonate scope that is disposed when the save ends. A database
		/// type other than the two handled writes nothing but still clears the change flags. If the
		/// write throws, the flags are left set.
		/// </summary>
		public virtual void Save()
		{
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        this.Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        this.Save_MySQLDirect();
                        break;
                }

                this.ClearChangedFlags();
            }
		}

		protected void Save_SQL()
		{
            // IsNewRow is cleared only after the insert returns, so a failing insert leaves the
            // entity marked new and a retry inserts again.
            if (IsNewRow)
            {
                using (SqlDataReader dr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [KbArticleID], [UserIDTakingAction]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @KbArticleID, @UserIDTakingAction)", 
                    new SqlParameter("@EventDateUTC", EventDateUTC), 
                    new SqlParameter("@Uniquifier", Uniquifier), 
                    new SqlParameter("@EventTypeID", EventTypeID), 
                    new SqlParameter("@KbArticleID", KbArticleID), 
                    new SqlParameter("@UserIDTakingAction", UserIDTakingAction)
                    ))
                {
                    dr.Read();
                }

                IsNewRow = false;
            }
			else {
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + " set [EventDateUTC] = @EventDateUTC where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [KbArticleID] = @KbArticleID and [UserIDTakingAction] = @UserIDTakingAction",
					  new SqlParameter("@EventDateUTC", EventDateUTC), 
					  new SqlParameter("@Uniquifier", Uniquifier), 
					  new SqlParameter("@EventTypeID", EventTypeID), 
					  new SqlParameter("@KbArticleID", KbArticleID), 
					  new SqlParameter("@UserIDTakingAction", UserIDTakingAction));
			}
		}

		/// <summary>
		/// Opens its own connection on every call and closes it in the finally block, whether the
		/// command succeeds or throws.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					//To protect against race conditions between concurrent inserts, we
					//lock against a shared static object here.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						// The connection is opened inside the lock, so inserts in this process
						// that lock the same object wait through the whole open-and-insert
						// sequence. The update branch below takes no lock.
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();

						cmd = new MySqlCommand(@"insert into " + TableName + " (EventDateUTC, Uniquifier, EventTypeID, KbArticleID, UserIDTakingAction) values (@EventDateUTC, @Uniquifier, @EventTypeID, @KbArticleID, @UserIDTakingAction)", conn);
						cmd.CommandType = CommandType.Text;

						cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
						cmd.Parameters.Add("@Uniquifier", Uniquifier);
						cmd.Parameters.Add("@EventTypeID", EventTypeID);
						cmd.Parameters.Add("@KbArticleID", KbArticleID);
						cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);

						cmd.ExecuteNonQuery();
					}//end lock

					// Set outside the lock and only after ExecuteNonQuery returns, so an exception
					// leaves the entity marked new.
					IsNewRow = false;
				}
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();

                    cmd = new MySqlCommand(@"update " + TableName + " set EventDateUTC = @EventDateUTC where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and KbArticleID = @KbArticleID and UserIDTakingAction = @UserIDTakingAction", conn);
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
                    cmd.Parameters.Add("@Uniquifier", Uniquifier);
                    cmd.Parameters.Add("@EventTypeID", EventTypeID);
                    cmd.Parameters.Add("@KbArticleID", KbArticleID);
                    cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction);

                    cmd.ExecuteNonQuery();
                }
			}
			finally
			{
				// cmd and conn start as null, so this block disposes only what was created before
				// a failure. For example, an exception in Open leaves cmd null and only the
				// connection is closed.
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}
		/// <summary>
		/// Returns false when no row matches or when the database type is neither handled value.
		/// The change flags are cleared after the impersonation scope ends, in every case that does
		/// not throw.
		/// </summary>
		private bool Load(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int KbArticleID_In, int UserIDTakingAction_In)
		{
            bool retVal = false;

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        retVal = this.Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, KbArticleID_In, UserIDTakingAction_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retVal = this.Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, KbArticleID_In, UserIDTakingAction_In);
                        break;
                }
            }

			this.ClearChangedFlags();
			return retVal;
		}


		/// <summary>
		/// Uses only the first matching row and returns false without touching the instance when
		/// there is none.
		/// </summary>
		private bool Load_SQL(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int KbArticleID_In, int UserIDTakingAction_In)
		{
			using (SqlDataReader dr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"select * from " + TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [KbArticleID] = @KbArticleID and [UserIDTakingAction] = @UserIDTakingAction",
					new SqlParameter("@EventDateUTC", EventDateUTC_In), 
					new SqlParameter("@Uniquifier", Uniquifier_In), 
					new SqlParameter("@EventTypeID", EventTypeID_In), 
					new SqlParameter("@KbArticleID", KbArticleID_In), 
					new SqlParameter("@UserIDTakingAction", UserIDTakingAction_In)
					))
            {
                if (dr.Read())
                {
                    // Clear first resets every column to its default and sets IsNewRow true.
                    // FillRow then overwrites all five columns and sets IsNewRow false.
                    this.Clear();
                    this.FillRow(dr);
                }
                else
                {
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Same lookup as Load_SQL. The early return on a null reader or an empty result still runs
		/// the finally block, which closes the reader, the command and the connection in that
		/// order.
		/// </summary>
		private bool Load_MySQLDirect(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int KbArticleID_In, int UserIDTakingAction_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader dr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand(@"select * from " + TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and KbArticleID = @KbArticleID and UserIDTakingAction = @UserIDTakingAction", conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams(cmd, 
					new MySqlParameter("@EventDateUTC", EventDateUTC_In), 
					new MySqlParameter("@Uniquifier", Uniquifier_In), 
					new MySqlParameter("@EventTypeID", EventTypeID_In), 
					new MySqlParameter("@KbArticleID", KbArticleID_In), 
					new MySqlParameter("@UserIDTakingAction", UserIDTakingAction_In)
					);

				dr = cmd.ExecuteReader();
				if (dr == null || dr.Read() == false) return false;

				this.Clear();
				this.FillRow(dr);
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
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

		/// <summary>
		/// Returns null rather than an empty entity when no row matches, so callers must check the
		/// result.
		/// </summary>
		public static KbEventLogEntity Get(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int KbArticleID_In, int UserIDTakingAction_In)
		{
			KbEventLogEntity retVal = new KbEventLogEntity();
			if (!retVal.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, KbArticleID_In, UserIDTakingAction_In))
			{
				retVal = null;
			}
			return retVal;
		}

		/// <summary>
		/// The MySQL branch maps DBNull to defaults (DateTime.MinValue or zero) and converts
		/// through Convert, so a long 5 becomes the short 5 while a value outside the short range
		/// throws OverflowException. The SQL Server branch unboxes directly, so the reader must
		/// return exactly DateTime, Int16 and Int32 values, and a NULL column throws
		/// InvalidCastException.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object temp;

				temp = reader["EventDateUTC"];
				if (temp == DBNull.Value)
				{
					this.EventDateUTC = DateTime.MinValue;
				}
				else
				{
                    this.EventDateUTC = (DateTime)temp;
				}
			
				temp = reader["Uniquifier"];
				if (temp == DBNull.Value)
				{
					this.Uniquifier = (short)0;
				}
				else
				{
                    this.Uniquifier = Convert.ToInt16(temp);
				}
			
				temp = reader["EventTypeID"];
				if (temp == DBNull.Value)
				{
					this.EventTypeID = 0;
				}
				else
				{
                    this.EventTypeID = Convert.ToInt32(temp);
				}
			
				temp = reader["KbArticleID"];
				if (temp == DBNull.Value)
				{
					this.KbArticleID = 0;
				}
				else
				{
                    this.KbArticleID = Convert.ToInt32(temp);
				}
			
				temp = reader["UserIDTakingAction"];
				if (temp == DBNull.Value)
				{
					this.UserIDTakingAction = 0;
				}
				else
				{
                    this.UserIDTakingAction = Convert.ToInt32(temp);
				}
			}
			else
			{
				this.EventDateUTC = (DateTime)reader["EventDateUTC"];
				this.Uniquifier = (short)reader["Uniquifier"];
				this.EventTypeID = (int)reader["EventTypeID"];
				this.KbArticleID = (int)reader["KbArticleID"];
				this.UserIDTakingAction = (int)reader["UserIDTakingAction"];
			}

			// Done last so that it undoes the flags the property setters raised above and makes
			// the next Save take the update path.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}
		#endregion

		#region Static Collection Getter Methods
		/// <summary>
		/// The default branch sends SqlServer and every other type to the SQL Server reader, so
		/// only MySQLDirect is handled separately. No extra columns are copied.
		/// </summary>
		public static List<KbEventLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbEventLogEntity> retList;

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                    default:
                        retList = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                }
            }

			return retList;
		}

		/// <summary>
		/// Builds one entity per row in reader order. Each name in extras must be a column of the
		/// result set, because the reader's indexer throws IndexOutOfRangeException for an unknown
		/// name. Unlike the wrappers, it opens no DataLayerImpersonate scope of its own.
		/// </summary>
		public static List<KbEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbEventLogEntity> retList = new List<KbEventLogEntity>();

			using (SqlDataReader dr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (dr.Read())
				{
					KbEventLogEntity newKbEventLog = new KbEventLogEntity();
					newKbEventLog.FillRow(dr);

					foreach (string extra in extras)
						newKbEventLog.htExtras[extra] = dr[extra];

					retList.Add(newKbEventLog);
				}
			}

			return retList;
		}

		/// <summary>
		/// The query and SqlParameter values go to ConvertParametersToMySQLDirect first, and the
		/// query text and MySqlParameter array it returns are what actually run.
		/// </summary>
		public static List<KbEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbEventLogEntity> retList = new List<KbEventLogEntity>();
			
			DataLayerGenerator_Settings.ConvertedMySqlDirectData mysqlData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader dr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand(mysqlData.query, conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams(cmd, mysqlData.parameters);

				dr = cmd.ExecuteReader();

				while (dr.Read())
				{
					KbEventLogEntity newKbEventLog = new KbEventLogEntity();
					newKbEventLog.FillRow(dr);

					foreach (string extra in extras)
						newKbEventLog.htExtras[extra] = dr[extra];

					retList.Add(newKbEventLog);
				}
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

			return retList;
		}

		/// <summary>
		/// Same dispatch as GetListFromQuery, but it copies each named extra column into every
		/// entity for GetCustomField to read. For example, extras {"num"} stores each row's num
		/// value under "num". The query must still return the five entity columns, since FillRow
		/// reads each of them by name.
		/// </summary>
		public static List<KbEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
            List<KbEventLogEntity> retList;

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retList = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        retList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }

			return retList;
		}

        /// <summary>
        /// Materializes the whole result list and returns its first element, or null when the list
        /// is empty. Unlike GetListFromQuery, a database type other than the two handled leaves the
        /// list empty and so returns null.
        /// </summary>
        public static KbEventLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<KbEventLogEntity> retList = new List<KbEventLogEntity>();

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
            }

            if (retList.Count == 0) return null;
            return retList[0];
        }

        /// <summary>
        /// Gets all items using the default order
        /// </summary>
        /// <returns></returns>
        public static List<KbEventLogEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// Gets all items using the specified order
        /// </summary>
        /// <returns></returns>
        public static List<KbEventLogEntity> GetAll(string orderby)
        {
            string andOrderBy = String.Empty;

            // A null or empty orderby adds no order by clause, which leaves row order to the
            // database. Otherwise the text is appended as given.
            if (!String.IsNullOrEmpty(orderby)) andOrderBy = " order by " + orderby;

            return KbEventLogEntity.GetListFromQuery("select * from " + TableName + andOrderBy);
        }

        /// <summary>
        /// pageindex is zero-based: pageindex 2 with pagesize 10 becomes skip 20 and take 10, that
        /// is, rows 21 to 30 in the given order.
        /// </summary>
        public static List<KbEventLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Tries a database-side range first. It falls back to fetching every matching row and
        /// slicing in memory when ConvertToRangedQuery returns null or empty. select, from, where
        /// and orderby are inserted into the SQL text as given.
        /// </summary>
        public static List<KbEventLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
            totalItems = 0;

            // Thrown before any query runs, because both the ranged query and the in-memory slice
            // depend on a defined order.
            if (String.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");
            
            // Copying into a list throws ArgumentNullException if parms is null. The later ToArray
            // calls give each query its own array.
            List<SqlParameter> shiftedParms = new List<SqlParameter>(parms);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);

            string convertedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!String.IsNullOrEmpty(convertedQuery)) {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);

                // The count uses the same from and where clauses and parameters, so totalItems is
                // the full match count, not the size of the returned page.
                totalItems = Convert.ToInt32(DataLayerShortcut.ExecuteScalar(sb.ToString(), shiftedParms.ToArray()));

                return KbEventLogEntity.GetListFromQuery(convertedQuery, shiftedParms.ToArray());
            }
            else {
                sb.Length = 0;
                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
                // The order by is appended here so that the in-memory slice below follows the
                // requested order.
                if (!String.IsNullOrEmpty(orderby)) sb.AppendFormat("order by {0} ", orderby);

                List<KbEventLogEntity> listRet = new List<KbEventLogEntity>(KbEventLogEntity.GetListFromQuery(sb.ToString(), shiftedParms.ToArray()));

                // With 25 rows, skip 20 and take 10: 20 is below 25, so Min(10, 25 - 20) = 5 rows
                // at indices 20 to 24 are returned, with totalItems set to 25. A skip of 25 or
                // more returns an empty list.
                int startRowIndex = skip;
                if (startRowIndex >= listRet.Count)
                {
                    //"Past the end"
                    return new List<KbEventLogEntity>();
                }

                // Despite its name, endRowIndex is the number of rows to take, which is what
                // GetRange expects as its second argument.
                int endRowIndex = Math.Min(take, listRet.Count - startRowIndex);
                List<KbEventLogEntity> retList = new List<KbEventLogEntity>();

                retList.AddRange(listRet.GetRange(startRowIndex, endRowIndex));
                totalItems = listRet.Count;

                return retList;
            }
                
        }

		/// <summary>
		/// The id travels as a parameter, and with no order by clause the row order is left to the
		/// database.
		/// </summary>
		public static List<KbEventLogEntity> GetByEventTypeID(int EventTypeID_In)
		{
			return GetListFromQuery(@"select * from " + TableName + @" where EventTypeID = @id", new SqlParameter("@id", EventTypeID_In));
		}

		/// <summary>
		/// orderBy is appended verbatim after "order by", so it must be valid SQL for the active
		/// database.
		/// </summary>
		public static List<KbEventLogEntity> GetByEventTypeID(int EventTypeID_In, string orderBy)
		{
			return GetListFromQuery(@"select * from " + TableName + @" where EventTypeID = @id order by " + orderBy, new SqlParameter("@id", EventTypeID_In));
		}

		public static List<KbEventLogEntity> GetByKbArticleID(int KbArticleID_In)
		{
			return GetListFromQuery(@"select * from " + TableName + @" where KbArticleID = @id", new SqlParameter("@id", KbArticleID_In));
		}

		public static List<KbEventLogEntity> GetByKbArticleID(int KbArticleID_In, string orderBy)
		{
			return GetListFromQuery(@"select * from " + TableName + @" where KbArticleID = @id order by " + orderBy, new SqlParameter("@id", KbArticleID_In));
		}

		public static List<KbEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In)
		{
			return GetListFromQuery(@"select * from " + TableName + @" where UserIDTakingAction = @id", new SqlParameter("@id", UserIDTakingAction_In));
		}

		public static List<KbEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In, string orderBy)
		{
			return GetListFromQuery(@"select * from " + TableName + @" where UserIDTakingAction = @id order by " + orderBy, new SqlParameter("@id", UserIDTakingAction_In));
		}
		#endregion
	}//end class KbEventLogEntityBase

	#endregion//end KbEventLogEntityBase
}
