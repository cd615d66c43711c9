/*
 * Maps one row of the UserTrackingCookies table to an object and moves it to and from SQL Server
 * or MySQL, choosing the path from DataLayerGenerator_Settings.type on each call. Property setters
 * raise a per-column change flag when the value differs, and Save, Load, FillRow and Clear reset
 * those flags. IsNewRow decides whether Save inserts and reads back the generated key, or updates
 * by key. FillRow and a successful insert set it false, and Clear sets it true. The static query
 * helpers run a query, build one entity per row through FillRow, and can copy extra result columns
 * into a case-insensitive custom-field dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	[Serializable()]
    public class UserTrackingCookieEntityBase : EntityBase
	{
		/// <summary>
		/// Zero is also the key value that Clear assigns, so a cleared entity carries this key
		/// until an insert replaces it.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, giving
		/// [dbo].[&lt;prefix&gt;UserTrackingCookies]; otherwise it is the bare prefixed name,
		/// because brackets are SQL Server quoting.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "UserTrackingCookies]";
				else
					return Constants.DBPrefix + "UserTrackingCookies";
			}
		}

		#region Fields and Properties
		/// <summary>
		/// Stays true until the row is known to exist in the database; Save reads it to choose
		/// between insert and update.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserTrackingCookieID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _UserTrackingCookieID;
		public long UserTrackingCookieID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserTrackingCookieID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The flag is raised only on a real change, so setting the same value leaves it
				// alone; once raised it stays true until ClearChangedFlags, even if the old value
				// is set back.
				if(value != _UserTrackingCookieID)
				{
					changeFlag_UserTrackingCookieID = true;
				}
				_UserTrackingCookieID = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Nullable<int> _UserID;
		public Nullable<int> UserID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Lifted comparison on Nullable: null to 5 or 5 to null counts as a change, while
				// null to null does not.
				if(value != _UserID)
				{
					changeFlag_UserID = true;
				}
				_UserID = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateFirstVisitUTC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateFirstVisitUTC = DateTime.MinValue;
		public DateTime DateFirstVisitUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DateFirstVisitUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if(value != _DateFirstVisitUTC)
				{
					changeFlag_DateFirstVisitUTC = true;
				}
				_DateFirstVisitUTC = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateLastVisitUTC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateLastVisitUTC = DateTime.MinValue;
		public DateTime DateLastVisitUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DateLastVisitUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if(value != _DateLastVisitUTC)
				{
					changeFlag_DateLastVisitUTC = true;
				}
				_DateLastVisitUTC = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserAgentID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Nullable<int> _UserAgentID;
		public Nullable<int> UserAgentID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserAgentID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if(value != _UserAgentID)
				{
					changeFlag_UserAgentID = true;
				}
				_UserAgentID = value;
			}
		}
		#endregion

		/// <summary>
		/// Holds extra result columns copied in by the query helpers. Keys ignore case, so "Score"
		/// and "score" name one entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		#region Public Actions
		/// <summary>
		/// With tableNameToUse "t" this yields "t.[UserTrackingCookieID],t.[UserID],…"; null or
		/// empty yields the bare bracketed names. The bracket quoting is SQL Server syntax.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format
			(
				@"{0}[UserTrackingCookieID],{0}[UserID],{0}[DateFirstVisitUTC],{0}[DateLastVisitUTC],{0}[UserAgentID]",
				string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."
			);
		}
		
		/// <summary>
		/// TryGetValue leaves ret as null when the name is absent, so a missing field and a field
		/// stored as null both return null.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object ret;
			htExtras.TryGetValue(fieldName, out ret);
            return ret;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing entry, where Dictionary.Add would throw on a
			// duplicate name.
			htExtras[fieldName] = fieldValue;
		}

		public void Clear()
		{
			UserTrackingCookieID = 0;
			UserID = default(Nullable<int>);
			DateFirstVisitUTC = DateTime.MinValue;
			DateLastVisitUTC = DateTime.MinValue;
			UserAgentID = default(Nullable<int>);

			// Setters raised flags for every field that changed above, so the flags must be
			// cleared afterwards, not before.
			ClearChangedFlags();
			// A later Save on a cleared entity therefore inserts a new row rather than updating.
			IsNewRow = true;
		}
		
		public void ClearChangedFlags()
		{
			changeFlag_UserTrackingCookieID = false;
			changeFlag_UserID = false;
			changeFlag_DateFirstVisitUTC = false;
			changeFlag_DateLastVisitUTC = false;
			changeFlag_UserAgentID = false;
		}

		#region Internal and Private Convenience functions
		
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
            // A null array adds nothing; otherwise the parameters are added in array order.
            if (ps == null)
                return;

			foreach (MySqlParameter param in ps)
			{
                cmd.Parameters.Add(param);
			}
		}

		#endregion

		protected static void Delete(long UserTrackingCookieID_In)
		{
			// Builds a SqlParameter whatever the configured database type; DataLayerShortcut
			// decides how the statement runs. Instances already loaded keep IsNewRow false.
			string sqlcmd = "delete from " + TableName + " where UserTrackingCookieID=@usertrackingcookieid";
			SqlParameter[] ps = new SqlParameter[1];
			ps[0] = new SqlParameter("@usertrackingcookieid", UserTrackingCookieID_In);
			DataLayerShortcut.ExecuteNonQuery(sqlcmd, ps);
		}

		public virtual void Save()
		{
			// The impersonation scope is disposed when the using block ends, after the change
			// flags are cleared.
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Save_MySQLDirect();
						break;
				}
				// Runs after either branch; if the type matches neither case, nothing is written
				// but the flags are still cleared.
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if(IsNewRow)
			{
                SqlDataReader reader = null;

				string connectionString = DataLayerGenerator_Settings.DBSTRING;
				CommandType commandType = CommandType.Text;
				// The insert and Scope_Identity run in one batch, so the identity read back is the
				// one generated by this insert in this scope.
				string query = "insert into " + TableName + " ([UserID], [DateFirstVisitUTC], [DateLastVisitUTC], [UserAgentID]) values (@UserID, @DateFirstVisitUTC, @DateLastVisitUTC, @UserAgentID);  select Scope_Identity() as UserTrackingCookieID;";
				SqlParameter[] ps = new SqlParameter[4];
				// A SqlParameter whose value is a CLR null is not sent as a value, so a null
				// nullable is mapped to DBNull.Value explicitly.
				ps[0] = UserID == null ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID);
				ps[1] = new SqlParameter("@DateFirstVisitUTC", DateFirstVisitUTC);
				ps[2] = new SqlParameter("@DateLastVisitUTC", DateLastVisitUTC);
				ps[3] = UserAgentID == null ? new SqlParameter("@UserAgentID", DBNull.Value) : new SqlParameter("@UserAgentID", UserAgentID);

				using(reader = SqlHelper.ExecuteReader(connectionString, commandType, query, ps))
				{
					reader.Read();
					// Scope_Identity returns a numeric value, not a bigint, so it is turned into
					// text and parsed into a long.
					UserTrackingCookieID = Int64.Parse(reader["UserTrackingCookieID"].ToString());
                }

				// Set only after the key is stored, so the next Save updates this row instead of
				// inserting again.
				IsNewRow = false;
			}
			else
			{
				string connectionString = DataLayerGenerator_Settings.DBSTRING;
				CommandType commandType = CommandType.Text;
				// Every non-key column is written whatever the change flags say; the key appears
				// only in the where clause.
				string query = "update " + TableName + " set [UserID]=@UserID, [DateFirstVisitUTC]=@DateFirstVisitUTC, [DateLastVisitUTC]=@DateLastVisitUTC, [UserAgentID]=@UserAgentID where [UserTrackingCookieID] = @UserTrackingCookieID";
				SqlParameter[] ps = new SqlParameter[5];
				ps[0] = UserID == null ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID);
				ps[1] = new SqlParameter("@DateFirstVisitUTC", DateFirstVisitUTC);
				ps[2] = new SqlParameter("@DateLastVisitUTC", DateLastVisitUTC);
				ps[3] = UserAgentID == null ? new SqlParameter("@UserAgentID", DBNull.Value) : new SqlParameter("@UserAgentID", UserAgentID);
				ps[4] = new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID);

				SqlHelper.ExecuteNonQuery(connectionString, commandType, query, ps);
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection dbConn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// The lock covers only the insert path; updates do not take it.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves) // Make sure not to mix up connection's insert id with another one
					{
						dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						dbConn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (UserID, DateFirstVisitUTC, DateLastVisitUTC, UserAgentID) values (@UserID, @DateFirstVisitUTC, @DateLastVisitUTC, @UserAgentID)", dbConn);
						cmd.CommandType = CommandType.Text;
						if (UserID == null)
						{
							cmd.Parameters.Add("@UserID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@UserID", UserID);
						}
						cmd.Parameters.Add("@DateFirstVisitUTC", DateFirstVisitUTC);
						cmd.Parameters.Add("@DateLastVisitUTC", DateLastVisitUTC);
						if (UserAgentID == null)
						{
							cmd.Parameters.Add("@UserAgentID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@UserAgentID", UserAgentID);
						}
						cmd.ExecuteNonQuery();
						// InsertId is the auto-increment value produced by this command's insert,
						// read while the shared lock is still held.
						UserTrackingCookieID = Convert.ToInt64(cmd.InsertId);
					}
					// Set outside the lock, once the generated key is stored.
					IsNewRow = false;
				}
				else
				{
					dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					dbConn.Open();
					cmd = new MySqlCommand("update " + TableName + " set UserID=@UserID, DateFirstVisitUTC=@DateFirstVisitUTC, DateLastVisitUTC=@DateLastVisitUTC, UserAgentID=@UserAgentID where UserTrackingCookieID = @UserTrackingCookieID", dbConn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);

					if (UserID == null)
					{
						cmd.Parameters.Add("@UserID", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@UserID", UserID);
					}
					cmd.Parameters.Add("@DateFirstVisitUTC", DateFirstVisitUTC);
					cmd.Parameters.Add("@DateLastVisitUTC", DateLastVisitUTC);
					if (UserAgentID == null)
					{
						cmd.Parameters.Add("@UserAgentID", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@UserAgentID", UserAgentID);
					}
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs whether the statement succeeded or threw; any exception still propagates
				// after the command and connection are released.
				if(cmd != null)
					cmd.Dispose();
				if(dbConn != null)
				{
					dbConn.Close();
                    dbConn.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns false when no row matches, or when the type matches neither case. The flags are
		/// cleared after the impersonation scope in both outcomes.
		/// </summary>
		private bool Load(long UserTrackingCookieID_In)
		{
			bool retbool = false;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						retbool = Load_SQL(UserTrackingCookieID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retbool = Load_MySQLDirect(UserTrackingCookieID_In);
						break;
				}
			}
			ClearChangedFlags();
			return retbool;
		}

		private bool Load_SQL(long UserTrackingCookieID_In)
		{
			// The using on the next line disposes the reader even on the early return when no row
			// is found.
			SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [UserTrackingCookieID] = @UserTrackingCookieID", new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID_In));
			using (rdr)
			{
				// With no row the entity is left as it was and false is returned.
				if (!rdr.Read())
					return false;
                	
                // Clear resets fields and flags first; FillRow then overwrites every column and
                // sets IsNewRow false.
                Clear();
				FillRow(rdr);
			}
			return true;
		}

		private bool Load_MySQLDirect(long UserTrackingCookieID_In)
		{
			MySqlConnection dbConn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				dbConn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where UserTrackingCookieID = @UserTrackingCookieID", dbConn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams
				(
					cmd,
					new MySqlParameter("@UserTrackingCookieID", UserTrackingCookieID_In)
				);
				rdr = cmd.ExecuteReader();
				// A null reader is treated the same as an empty result.
				if(rdr == null || (!rdr.Read()))
					return false;

				Clear();
				FillRow(rdr);
			}
			finally
			{
				if(rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if(cmd != null)
					cmd.Dispose();
				if(dbConn != null)
				{
					dbConn.Close();
                    dbConn.Dispose();
				}
			}
			return true;
		}
		
		/// <summary>
		/// Creates the derived entity type and returns null instead of an empty entity when the key
		/// has no row.
		/// </summary>
		public static UserTrackingCookieEntity Get(long UserTrackingCookieID_In)
		{
			UserTrackingCookieEntity ei = new UserTrackingCookieEntity();
			if(!ei.Load(UserTrackingCookieID_In))
				ei = null;
			return ei;
		}
		#endregion

		#region Datalayer GetBy Methods
		public static UserTrackingCookieEntity GetByUserTrackingCookieID(long UserTrackingCookieID_In)
		{
			// Goes through GetItemFromQuery, so it returns the first matching row or null. The
			// unbracketed column name is usable on both databases.
			return GetItemFromQuery("select * from " + TableName + " where UserTrackingCookieID = @id", new SqlParameter("@id", UserTrackingCookieID_In));
		}
		#endregion
		
		#region Data retrieval from IDataReader
		/// <summary>
		/// The MySQL branch uses Convert because the provider's numeric types may differ from the
		/// property types. The SQL Server branch unboxes directly, so it requires a bigint key, int
		/// foreign keys and non-null dates.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
		    object myObj;
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                myObj = reader["UserTrackingCookieID"];
                if (myObj == DBNull.Value)
                    UserTrackingCookieID = 0;
                else
                    UserTrackingCookieID = Convert.ToInt64(myObj);
                myObj = reader["UserID"];
                if (myObj == DBNull.Value)
                    UserID = default(Nullable<int>);
                else
                    UserID = Convert.ToInt32(myObj);
                myObj = reader["DateFirstVisitUTC"];
                if (myObj == DBNull.Value)
                    DateFirstVisitUTC = DateTime.MinValue;
                else
                    DateFirstVisitUTC = (DateTime)myObj;
                myObj = reader["DateLastVisitUTC"];
                if (myObj == DBNull.Value)
                    DateLastVisitUTC = DateTime.MinValue;
                else
                    DateLastVisitUTC = (DateTime)myObj;
                myObj = reader["UserAgentID"];
                if (myObj == DBNull.Value)
                    UserAgentID = default(Nullable<int>);
                else
                    UserAgentID = Convert.ToInt32(myObj);
            }
            else
			{
				// A direct unbox: the column must arrive as a long, since a boxed int would fail
				// this cast.
				UserTrackingCookieID = (long)reader["UserTrackingCookieID"];
                myObj = reader["UserID"];
                if (myObj == DBNull.Value)
                    UserID = default(Nullable<int>);
                else
                    UserID = (Nullable<int>)myObj;
                DateFirstVisitUTC = (DateTime)reader["DateFirstVisitUTC"];
                DateLastVisitUTC = (DateTime)reader["DateLastVisitUTC"];
                myObj = reader["UserAgentID"];
                if (myObj == DBNull.Value)
                    UserAgentID = default(Nullable<int>);
                else
                    UserAgentID = (Nullable<int>)myObj;
            }
			
			// A filled row already exists in the database, so Save will update it. The setters
			// above raised flags, so they are cleared last.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion

		#region Query retrieval functions
		public static List<UserTrackingCookieEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<UserTrackingCookieEntity> c;
			
			using (new DataLayerImpersonate())
			{
                // Any type other than MySQLDirect takes the SQL Server path, and no extra columns
                // are captured.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    c = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    c = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			return c;
        }

		public static List<UserTrackingCookieEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserTrackingCookieEntity> c = new List<UserTrackingCookieEntity>();
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					UserTrackingCookieEntity ei = new UserTrackingCookieEntity();
					ei.FillRow(rdr);
					// Each name in extras must be a column in the result set, because the reader
					// indexer throws for an unknown name.
					foreach (string extraname in extras)
					{
						ei.htExtras[extraname] = rdr[extraname];
					}
					c.Add(ei);
				}
			}
			return c;
		}

		public static List<UserTrackingCookieEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserTrackingCookieEntity> c = new List<UserTrackingCookieEntity>();

            // Callers pass SqlParameters on both databases; the converter supplies the query text
            // and the MySqlParameters that are actually run.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData data
                = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection dbConn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				dbConn.Open();
                cmd = new MySqlCommand(data.query, dbConn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, data.parameters);
				
                rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					UserTrackingCookieEntity ei = new UserTrackingCookieEntity();
					ei.FillRow(rdr);
					foreach (string extraname in extras)
					{
						ei.htExtras[extraname] = rdr[extraname];
					}
					c.Add(ei);
				}
			}
			finally
			{
				if(rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if(cmd != null)
					cmd.Dispose();
				if(dbConn != null)
				{
					dbConn.Close();
                    dbConn.Dispose();
				}
			}
			return c;
		}

		/// <summary>
		/// Same dispatch as GetListFromQuery, but the named extra columns are copied into each
		/// entity for GetCustomField to read.
		/// </summary>
		public static List<UserTrackingCookieEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserTrackingCookieEntity> c;
			using (new DataLayerImpersonate())
			{
                switch (DataLayerGenerator_Settings.type)
				{
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
						c = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
						c = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
			}
			return c;
		}

		public static UserTrackingCookieEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts as an empty list, so a type matching neither case returns null rather than
			// failing on Count.
			List<UserTrackingCookieEntity> c = new List<UserTrackingCookieEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						c = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						c = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			// The whole result is built even when many rows match; only the first is returned.
			if (c.Count == 0)
				return null;
			else
				return c[0];
		}

		public static List<UserTrackingCookieEntity> GetAll()
		{
			return GetAll(null);
		}

		public static List<UserTrackingCookieEntity> GetAll(string orderby)
		{
			string orderclause = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				// orderby is appended as raw SQL text, for example "DateLastVisitUTC desc".
				orderclause = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + orderclause, new SqlParameter[0]);
		}

		public static Dictionary<long, UserTrackingCookieEntity> GetDictionary()
		{
			Dictionary<long, UserTrackingCookieEntity> dict = new Dictionary<long, UserTrackingCookieEntity>();
			List<UserTrackingCookieEntity> allitems = GetAll();
			foreach (UserTrackingCookieEntity item in allitems)
			{
				// The indexer is used, so a repeated key would keep the later item instead of
				// throwing.
				dict[item.UserTrackingCookieID] = item;
			}
			return dict;
		}

		public static List<UserTrackingCookieEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: page 2 with size 20 gives skip 40 and take 20.
			return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<UserTrackingCookieEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// Checked before any query runs; totalItems is already 0 when this throws.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// Each query receives its own array, but both share the same SqlParameter objects.
			List<SqlParameter> parmsList = new List<SqlParameter>(parms);
			
			StringBuilder query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);

			// An empty result from the converter means no ranged form is available, and the else
			// branch slices in memory instead.
			string pagedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			// If we have a paged query using ranged logic
			if (!string.IsNullOrEmpty(pagedQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);

				// The count uses the same from and where clauses, so totalItems counts every
				// matching row, not just the returned page.
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parmsList.ToArray());
				return GetListFromQuery(pagedQuery, parmsList.ToArray());
			}
			else
			{
				query.Length = 0;
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where)) 
					query.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					query.AppendFormat("order by {0} ", orderby);

				// Fallback example: 45 rows with skip 40 and take 20 gives range min(20, 5) = 5,
				// returning rows 40–44 with totalItems 45.
				List<UserTrackingCookieEntity> items = new List<UserTrackingCookieEntity>(GetListFromQuery(query.ToString(), parmsList.ToArray()));
				int startIndex = skip;
				// Skip at or past the end, for example skip 50 of 45, returns an empty list and
				// leaves totalItems at 0.
				if (startIndex >= items.Count)
					return new List<UserTrackingCookieEntity>();

				int range = System.Math.Min(take, items.Count - startIndex);
				List<UserTrackingCookieEntity> rangedItems = new List<UserTrackingCookieEntity>();

				rangedItems.AddRange(items.GetRange(startIndex, range));
				totalItems = items.Count;
				return rangedItems;
			}
		}

		#region Foreign Key Gets
		public static List<UserTrackingCookieEntity> GetByUserAgentID(Nullable<int> UserAgentID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserAgentID = @id", new SqlParameter("@id", UserAgentID_In ));
		}

		public static List<UserTrackingCookieEntity> GetByUserAgentID(Nullable<int> UserAgentID_In, string orderBy)
		{
			// orderBy is concatenated as raw text after the parameterised filter.
			return  GetListFromQuery( "select * from " + TableName + " where UserAgentID = @id order by " + orderBy , new SqlParameter("@id", UserAgentID_In) );
		}

		public static List<UserTrackingCookieEntity> GetByUserID(Nullable<int> UserID_In)
		{
			// Same pattern as the UserAgentID lookups, filtering on UserID.
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In ));
		}

		public static List<UserTrackingCookieEntity> GetByUserID(Nullable<int> UserID_In, string orderBy)
		{
			// orderBy is concatenated as raw text, as in the UserAgentID overload.
			return  GetListFromQuery( "select * from " + TableName + " where UserID = @id order by " + orderBy , new SqlParameter("@id", UserID_In) );
		}
		#endregion
		#endregion
	}
}
