using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
namespace BridaNix.Data
{
	/// <summary>
	/// This is the Entity class that lies at the heart of the entire architecture.
	/// </summary>
	[Serializable()]
	public class UserInRoleEntityBase : EntityBase
	{
		#region Constructor
		public UserInRoleEntityBase ()
		{
		}
		#endregion

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object> (StringComparer.OrdinalIgnoreCase);
		public const int DBNOKEY = 0;

		public static string TableName
		{
			get
			{
				// SQL Server takes the bracketed dbo-qualified name. MySQL takes the plain
				// prefixed name, because it does not accept brackets.
				if (DataLayerGenerator_Settings.IsSqlServer) {
					return "[dbo].[" + Constants.DBPrefix + "UsersInRoles]";
				} else {
					return Constants.DBPrefix + "UsersInRoles";
				}
			}
		}

		
		/// <summary>
        /// Properties I, UserID
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _UserID;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;
		
		/// <summary>
        /// This is a kab property
		/// </summary>
        /// <example>This sample shows how to call the <see cref="UserID"/> property.
		/// <code>
        /// UserID = kab.UserID; 
		/// </code>
		/// </example>
        /// <seealso cref="FillRow"/>
		public int UserID
		{
            [System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _UserID;
			}
            [System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// A flag is set only when the value really changes, and setting a value back does
				// not clear it. Only ClearChangedFlags resets it.
				if(value != _UserID)
				{
					changeFlag_UserID = true;
				}
				_UserID = value;
			}
		}

		
		/// <summary>
        /// Properties I, RoleID
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private short _RoleID;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RoleID;
		
		/// <summary>
        /// This is a kab property
		/// </summary>
        /// <example>This sample shows how to call the <see cref="RoleID"/> property.
		/// <code>
        /// RoleID = kab.RoleID; 
		/// </code>
		/// </example>
        /// <seealso cref="FillRow"/>
		public short RoleID
		{
            [System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _RoleID;
			}
            [System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if(value != _RoleID)
				{
					changeFlag_RoleID = true;
				}
				_RoleID = value;
			}
		}

		
		/// <summary>
        /// Properties I, DateAddedUTC
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateAddedUTC = DateTime.MinValue;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateAddedUTC;
		
		/// <summary>
        /// This is a kab property
		/// </summary>
        /// <example>This sample shows how to call the <see cref="DateAddedUTC"/> property.
		/// <code>
        /// DateAddedUTC = kab.DateAddedUTC; 
		/// </code>
		/// </example>
        /// <seealso cref="FillRow"/>
		public DateTime DateAddedUTC
		{
            [System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _DateAddedUTC;
			}
            [System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if(value != _DateAddedUTC)
				{
					changeFlag_DateAddedUTC = true;
				}
				_DateAddedUTC = value;
			}
		}

		// returns a list like "[UserID],[RoleID],..." for use in the SELECT statement (only).
		public static string GetColumnNames(string tableNameToUse)
		{
			// With "t" this yields "t.[UserID],t.[RoleID],t.[DateAddedUTC]". With null or an empty
			// string the names are left unqualified.
			return string.Format("{0}[UserID],{0}[RoleID],{0}[DateAddedUTC]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}

		public object GetCustomField(string fieldName)
		{
			object retval;
			// A missing name gives null, with no exception. A field stored as DBNull comes back as
			// DBNull, not null.
			htExtras.TryGetValue(fieldName, out retval);
			return retval;
		}
		
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Adding a field under an existing name overwrites its value.
			htExtras[fieldName] = fieldValue;
		}

		#region Utility functions
		public void Clear()
		{
			UserID = 0;
			RoleID = 0;
			// The setters above raise change flags, so the flags must be cleared after them, not
			// before. htExtras is not emptied here.
			DateAddedUTC = DateTime.MinValue;
			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_UserID = false;
			changeFlag_RoleID = false;
			changeFlag_DateAddedUTC = false;
		}

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array adds nothing, leaving the command with no parameters.
			if (ps == null) {
				return;
			}
			foreach (MySqlParameter p in ps) {
				cmd.Parameters.Add(p);
			}
		}

		protected static void Delete(int UserID_In, short RoleID_In)
		{
			// The delete matches on both key columns, so it removes at most the one pairing of
			// user and role.
			DataLayerShortcut.ExecuteNonQuery(("delete from " + TableName + " where UserID=@userid and RoleID=@roleid"), new SqlParameter("@userid", UserID_In), new SqlParameter("@roleid", RoleID_In));
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the data to the database for this entity. Insert if the is the first time (IsNewRow) else Update.
		/// </summary>
		public virtual void Save()
		{
			// Both database paths run inside the DataLayerImpersonate scope, which is disposed
			// when the save finishes or throws.
			using (new DataLayerImpersonate()) {
				// There is no default case, so any other database type makes Save do nothing.
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						this.Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						this.Save_MySQLDirect();
						break;
				}
				// The flags are cleared after every Save, even when the database type matches
				// neither case and nothing was written.
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				using (SqlDataReader r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, ("insert into " + UserInRoleEntity.TableName + " ([UserID], [RoleID], [DateAddedUTC]) values (@UserID, @RoleID, @DateAddedUTC)"), new SqlParameter("@UserID", UserID), new SqlParameter("@RoleID", RoleID), new SqlParameter("@DateAddedUTC", DateAddedUTC))) {
					r.Read();
				}
				// The entity is marked as existing only after the insert reader closes without an
				// exception.
				this.IsNewRow = false;
			} else {
				// UserID and RoleID together pick the row, so the only column an update can change
				// is DateAddedUTC.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, ("update " + UserInRoleEntity.TableName + " set [DateAddedUTC]=@DateAddedUTC where [UserID] = @UserID and [RoleID] = @RoleID"), new SqlParameter("@UserID", UserID), new SqlParameter("@RoleID", RoleID), new SqlParameter("@DateAddedUTC", DateAddedUTC));
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try {
				if (this.IsNewRow) {
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {//Need this lock to avoid an auto-increment race between concurrent inserts
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand(("insert into " + UserInRoleEntity.TableName + " (UserID, RoleID, DateAddedUTC) values (@UserID, @RoleID, @DateAddedUTC)"), conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@UserID", UserID);
						cmd.Parameters.Add("@RoleID", RoleID);
						cmd.Parameters.Add("@DateAddedUTC", DateAddedUTC);
						cmd.ExecuteNonQuery();
					}
					// This line is reached only if the insert did not throw, so a failed insert
					// leaves the entity marked new and a retry inserts again.
					IsNewRow = false;
				} else {
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand(("update " + UserInRoleEntity.TableName + " set DateAddedUTC=@DateAddedUTC where UserID = @UserID and RoleID = @RoleID"), conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@UserID", UserID);
					cmd.Parameters.Add("@RoleID", RoleID);
					cmd.Parameters.Add("@DateAddedUTC", DateAddedUTC);
					cmd.ExecuteNonQuery();
				}
			}
			finally {
				// The command is disposed before the connection is closed, and each is handled
				// only if it was created before a failure.
				if ((cmd != null)) {
					cmd.Dispose();
				}
				if ((conn != null)) {
					conn.Close();
					conn.Dispose();
				}
			}
		}
		#endregion

		#region Load
		/// <summary>
        /// Loads from database
		/// </summary>
        /// <param name="UserID_In">The UserID of the Entity to load.</param>
        /// <param name="RoleID_In">The RoleID of the Entity to load.</param>
        bool Load(int UserID_In, short RoleID_In)
		{
			bool retval = false;
			
			using (new DataLayerImpersonate()) {
				// For any other database type retval stays false, and Get returns null.
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						retval = this.Load_SQL(UserID_In, RoleID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retval = this.Load_MySQLDirect(UserID_In, RoleID_In);
						break;
				}
			}

			// The flags are cleared even when no row was found, so the blank entity reports no
			// changes.
			ClearChangedFlags();

			return retval;
		}

		bool Load_SQL(int UserID_In, short RoleID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, ("select * from " + UserInRoleEntity.TableName + " where [UserID] = @UserID and [RoleID] = @RoleID"), new SqlParameter("@UserID", UserID_In), new SqlParameter("@RoleID", RoleID_In))) {
				if (!reader.Read()) {
					return false;
				}
				// Clear runs only after a row is known to exist, so a failed lookup leaves the
				// entity untouched.
				Clear();
				FillRow(reader);
			}

			return true;
		}

		bool Load_MySQLDirect(int UserID_In, short RoleID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(("select * from " + UserInRoleEntity.TableName + " where UserID = @UserID and RoleID = @RoleID"), conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@UserID", UserID_In), new MySqlParameter("@RoleID", RoleID_In));
				reader = cmd.ExecuteReader();
				// Both a null reader and an empty result count as "not found".
				if (reader == null || !reader.Read() ) {
					return false;
				}
				Clear();
				FillRow(reader);
			}
			finally {
				// The reader is released first, then the command, then the connection, reversing
				// the order they were opened.
				if ((reader != null)) {
					reader.Close();
					reader.Dispose();
				}
				if ((cmd != null)) {
					cmd.Dispose();
				}
				if ((conn != null)) {
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}
		#endregion

		#region Get Methods
		/// <summary>
        /// Get a single UserInRoleEntity
		/// </summary>
        /// <param name="UserID_In">The UserID of the Entity to Get.</param>
        /// <param name="RoleID_In">The RoleID of the Entity to Get.</param>
        /// <returns>An Entity Object, or null if no row was found.</returns>
        public static UserInRoleEntity Get(int UserID_In, short RoleID_In)
		{
			// The lookup reuses a fresh entity, which becomes the result only if Load finds the
			// row.
			UserInRoleEntity retEntity = new UserInRoleEntity();
			bool retval = retEntity.Load(UserID_In, RoleID_In);
			if (retval == false)
			{
				return null;
			}
			else
			{
				return retEntity;
			}			
		}

		#region FillRow
		/// <summary>
		/// Fills the entity item with values from the data reader.
		/// </summary>
		/// <example>This sample shows how to call the <see cref="FillRow"/> Method.
		/// <code>
		/// FillRow(reader);
		/// </code>
		/// </example>
		/// <param name="reader">IDataReader</param>
        /// <seealso cref="UserID"/>
        /// <seealso cref="RoleID"/>
		public void FillRow(System.Data.IDataReader reader)
		{
			// The MySQL reader may return NULL or a different numeric type, so each column is
			// null-checked and converted. NULL maps to 0 or DateTime.MinValue, the same values
			// Clear uses.
			if (DataLayerGenerator_Settings.IsMySQLDirect) {
				object o = reader["UserID"]; 
				if (o == DBNull.Value) {
					this.UserID = 0;
				}
				else {
					this.UserID = Convert.ToInt32(o);
				}
				o = reader["RoleID"]; 
				if (o == DBNull.Value) {
					this.RoleID = 0;
				}
				else {
					this.RoleID = Convert.ToInt16(o);
				}
				o = reader["DateAddedUTC"]; 
				if (o == DBNull.Value) {
					this.DateAddedUTC = DateTime.MinValue;
				}
				else {
					this.DateAddedUTC = ((DateTime)(o));
				}
			} else {
				// The SQL Server branch casts directly. It expects non-null int, smallint and
				// datetime columns, and any other type or DBNull throws InvalidCastException.
				this.UserID = ((int)(reader["UserID"]));
				this.RoleID = ((short)(reader["RoleID"]));
				this.DateAddedUTC = ((DateTime)(reader["DateAddedUTC"]));
			}
			// A filled entity counts as an existing row, so a later Save issues an update, not an
			// insert. The setters above raised change flags, so those are cleared here.
			this.IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion

		#region GetListFromQuery
		/// <summary>
		/// This function retrieves a List&lt;<see cref="UserInRoleEntity"/>&gt; that consist of all rows that matches the query.
		/// </summary>
		/// <param name="query">This is the query used to fetch the data</param>
		/// <param name="parameters">SqlParameters to use for parameterized queries</param>
		/// <returns>An List&lt;<see cref="UserInRoleEntity"/>&gt; with all rows from the database</returns>
		public static List<UserInRoleEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<UserInRoleEntity> retList;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					retList = UserInRoleEntity.GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				} else {
					retList = UserInRoleEntity.GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
			}
			return retList;
		}

		/// <summary>
		/// This function retrieves a List&lt;<see cref="UserInRoleEntity"/>&gt; that consist of all rows that matches the query.
		/// </summary>
		/// <param name="query">This is the query used to fetch the data</param>
		/// <param name="extras">Additional column names to store as custom fields</param>
		/// <param name="parameters">SqlParameters to use for parameterized queries</param>
		/// <returns>An List&lt;<see cref="UserInRoleEntity"/>&gt; with all rows from the database</returns>
		public static List<UserInRoleEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserInRoleEntity> objList = new List<UserInRoleEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
				while (reader.Read()) {
					UserInRoleEntity b = new UserInRoleEntity();
					b.FillRow(reader);
					// Each extra name must be a column in the query's result, or the reader lookup
					// throws. Values are stored as raw objects, DBNull included.
					foreach (string s in extras) {
						b.htExtras[s] = reader[s];
					}
					objList.Add(b);
				}
			}
			return objList;
		}

		/// <summary>
		/// This function retrieves a List&lt;<see cref="UserInRoleEntity"/>&gt; that consist of all rows that matches the query.
		/// </summary>
		/// <param name="query">This is the query used to fetch the data</param>
		/// <param name="extras">Additional column names to store as custom fields</param>
		/// <param name="parameters">SqlParameters to use for parameterized queries</param>
		/// <returns>An List&lt;<see cref="UserInRoleEntity"/>&gt; with all rows from the database</returns>
		public static List<UserInRoleEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserInRoleEntity> objList = new List<UserInRoleEntity>();

			// The SqlParameter list is converted into a MySQL query and parameters, because
			// callers always pass SQL Server parameter objects.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData c = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(c.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, c.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read()) {
					UserInRoleEntity b = new UserInRoleEntity();
					b.FillRow(reader);
					// The same rule holds here: every extra name must appear in the result set.
					foreach (string s in extras) {
						b.htExtras[s] = reader[s];
					}
					objList.Add(b);
				}
			}
			finally {
				if ((reader != null)) {
					reader.Close();
					reader.Dispose();
				}
				if ((cmd != null)) {
					cmd.Dispose();
				}
				if ((conn != null)) {
					conn.Close();
					conn.Dispose();
				}
			}
			return objList;
		}

		public static List<UserInRoleEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserInRoleEntity> retList;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					retList = GetListFromQuery_MySQLDirect(query, extras, parameters);
				} else {
					retList = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return retList;
		}


		#endregion

		#region GetItemFromQuery
		/// <summary>
		/// This function retrieves a single <see cref="UserInRoleEntity"/> that consist of the first row that matches the query.
		/// </summary>
		/// <param name="query">This is the query used to fetch the data</param>
		/// <param name="parameters">SqlParameters to use for parameterized queries</param>
		/// <returns>The first matching <see cref="UserInRoleEntity"/>, or null if no row matched</returns>
		public static UserInRoleEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<UserInRoleEntity> objList = new List<UserInRoleEntity>();
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						objList = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						objList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}
			// Only the first row is returned, and any further matches are read and discarded.
			if (objList.Count == 0) {
				return null;
			} else {
				return objList[0];
			}
		}
		#endregion

		#region GetAll

		/// <summary>
		/// Returns all <see cref="UserInRoleEntity"/> rows from database.
		/// </summary>
		/// <returns>A List&lt;<see cref="UserInRoleEntity"/>&gt;</returns>
		public static List<UserInRoleEntity> GetAll()
		{
			return GetAll((string)null);
		}

		/// <summary>
		/// Returns all <see cref="UserInRoleEntity"/> rows from database.
		/// </summary>
		/// <param name="orderby">The column(s) to order the rows by.</param>
		/// <returns>A List&lt;<see cref="UserInRoleEntity"/>&gt;</returns>
		public static List<UserInRoleEntity> GetAll(string orderby)
		{
			var orderby_TEMP = "";
			// The orderby text is appended as given, so it must be valid SQL for the active
			// database.
			if (!string.IsNullOrEmpty(orderby)) {
				orderby_TEMP =  " order by " + orderby;
			}
			// With no parameters, the query converts the same way on both database types.
			return GetListFromQuery("select * from " + UserInRoleEntity.TableName + orderby_TEMP);
		}
		#endregion

		#region GetListByPage

		/// <summary>
		/// This function retrieves a List&lt;<see cref="UserInRoleEntity"/>&gt; that consist of a specific "page" of rows
		/// </summary>
		/// <param name="pageindex">The PageNumber of the data to retrieve, zero-based (0 = first page).</param>
		/// <param name="pagesize">The number of rows per page</param>
		/// <param name="select">The SELECT-portion of the query, consisting of column names for the table, and functions.</param>
		/// <param name="from">The name of one or multiple tables.</param>
		/// <param name="orderby">The column(s) or function(s) to order the rows by.</param>
		/// <param name="where">Any boolean expression that should be used as a filter for the result.</param>
		/// <param name="totalItems">The total number of rows that would be returned if the parameters select/from/orderby/where would be used without paging.</param>
		/// <param name="parms">SqlParameter to use in the query.</param>
		/// <returns>A List&lt;<see cref="UserInRoleEntity"/>&gt;</returns>
		public static List<UserInRoleEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Turns a zero-based page into a row range. For example, pageindex 2 with pagesize 25
			// gives skip 50 and take 25, so rows 50 to 74.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms); 
		}

		/// <summary>
		/// This function retrieves a List&lt;<see cref="UserInRoleEntity"/>&gt; that consist of a specific "range" of rows
		/// </summary>
		/// <param name="skip">The number of rows to skip from the beggining. This could be counted as the OFFSET for the rows to return.</param>
		/// <param name="take">The number of rows to return. This could be counted as the LIMIT or to take (TOP) from the select statement.</param>
		/// <param name="select">The SELECT-portion of the query, consisting of column names for the table, and functions.</param>
		/// <param name="from">The name of one or multiple tables.</param>
		/// <param name="orderby">The column(s) or function(s) to order the rows by.</param>
		/// <param name="where">Any boolean expression that should be used as a filter for the result.</param>
		/// <param name="totalItems">The total number of rows that would be returned if the parameters select/from/orderby/where would be used without paging.</param>
		/// <param name="parms">SqlParameter to use in the query.</param>
		/// <returns>A List&lt;<see cref="UserInRoleEntity"/>&gt;</returns>
		public static List<UserInRoleEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// The ordering is required even on the in-memory path, so that both paths return pages
			// in a stable, repeatable order.
			if (string.IsNullOrEmpty(orderby)) {
				// Paging requires an ordering, and no primary key or unique column is known here.
				throw new ArgumentException("orderby is required");
			}

			// Copies the caller's parameters, so the count query and the page query each get their
			// own array from ToArray.
			List<SqlParameter> paramslist = new List<SqlParameter>(parms);

			System.Text.StringBuilder queryText = new System.Text.StringBuilder();
			// Placeholder {1} is select and {0} is from, so the arguments read in reverse of the
			// SQL.
			queryText.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) {
				queryText.AppendFormat("where {0} ", where);
			}

			// try and find a paging algorithm for the particular database type
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(queryText.ToString(), orderby, skip, take);
			// An empty result means no ranged form was produced for the current database type. The
			// else branch then loads every matching row and slices the page in memory.
			if (!string.IsNullOrEmpty(rangedQuery)) {

				// we found a ranged query for our dbms type.. get the total count and return the query results
				queryText.Length = 0;
				// Counting uses only from and where, because the select list does not affect how
				// many rows match.
				queryText.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where)) {
					queryText.AppendFormat("where {0} ", where);
				}

				// The count reuses the same from, where and parameters as the page query, so
				// totalItems matches the filter rather than the whole table.
				totalItems = DataLayerShortcut.ExecuteScalar(queryText.ToString(), paramslist.ToArray());

				return GetListFromQuery(rangedQuery, paramslist.ToArray());

			} else {

				// do this the manual way
				queryText.Length = 0;
				queryText.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where)) {
					queryText.AppendFormat("where {0} ", where);
				}
				// orderby is known to be non-empty by this point, so the order by clause is always
				// added.
				if (!string.IsNullOrEmpty(orderby)) {
					queryText.AppendFormat("order by {0} ", orderby);
				}
				// Every matching row is loaded here, so the cost grows with the whole filtered
				// result, not just the page.
				List<UserInRoleEntity> itemList = new List<UserInRoleEntity>(GetListFromQuery(queryText.ToString(), paramslist.ToArray()));

				int startRow = skip;
				// A skip at or beyond the row count returns an empty list, and totalItems stays at
				// the 0 set on entry, not the real row count.
				if (startRow >= itemList.Count) {
					// out of range.
					return new List<UserInRoleEntity>();
				}

				// Clamps the last, partial page. For example, 60 matching rows with skip 50 and
				// take 25 gives count 10, so GetRange never runs past the end.
				int count = Math.Min(take, itemList.Count - startRow);

				List<UserInRoleEntity> ret = new List<UserInRoleEntity>();
				ret.AddRange(itemList.GetRange(startRow, count));

				// On this path the total is simply the number of rows loaded before slicing.
				totalItems = itemList.Count;

				return ret;
			}
		}			
		#endregion

		#region GetByRoleID methods

		public static List<UserInRoleEntity> GetByRoleID(short RoleID_In)
		{
			// The role filter is passed as a SqlParameter. On MySQL it is converted by the
			// GetListFromQuery path.
			return GetListFromQuery(("select * from " + UserInRoleEntity.TableName + " where RoleID = @id"), new SqlParameter("@id", RoleID_In));
		}

		public static List<UserInRoleEntity> GetByRoleID(short RoleID_In, string orderBy)
		{
			// orderBy is appended to the query as given, after the parameterised filter.
			return GetListFromQuery(("select * from " + UserInRoleEntity.TableName + " where RoleID = @id order by " + orderBy), new SqlParameter("@id", RoleID_In));
		}

		#endregion

		#region GetByUserID methods

		public static List<UserInRoleEntity> GetByUserID(int UserID_In)
		{
			return GetListFromQuery(("select * from " + UserInRoleEntity.TableName + " where UserID = @id"), new SqlParameter("@id", UserID_In));
		}

		public static List<UserInRoleEntity> GetByUserID(int UserID_In, string orderBy)
		{
			// orderBy is appended to the query as given, after the parameterised filter.
			return GetListFromQuery(("select * from " + UserInRoleEntity.TableName + " where UserID = @id order by " + orderBy), new SqlParameter("@id", UserID_In));
		}

		#endregion

		#endregion
	} 
}
