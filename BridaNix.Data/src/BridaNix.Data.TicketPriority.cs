/*
 * Stores and reads ticket-priority rows in SQL Server or MySQL, picking the path on each call from
 * DataLayerGenerator_Settings and running it inside a DataLayerImpersonate scope. Each entity
 * keeps per-field change flags and an IsNewRow flag, and Save uses that flag to choose between
 * insert and update. Every load path ends in FillRow, which marks the object as an existing row
 * and clears its flags. Static helpers build lists, single items, dictionaries and paged ranges
 * from queries. The concrete class adds an icon name derived from SortOrder, a cache clear after
 * saving, and seeding of four default priorities.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using BridaNix.Data;
//------------------------------------------------------------------------------
// The entity file is broken into Base and Concrete classes.  The concrete is
// where customizations go.  The Base is simply a holder for standard CRUD methods.
// This abstraction is done to prevent regenerations from affecting critical code.
//------------------------------------------------------------------------------

namespace BridaNix.Data
{
	/// <summary>
	/// This object represents the properties and methods of a TicketPriority.
	/// </summary>
	[Serializable]
	public class TicketPriorityEntityBase : EntityBase
	{
		#region Static Methods

		/// <summary>
		/// Equals the TicketPriorityID value that Clear resets an entity to, and the default for a
		/// new entity.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// Gets the name of the Table in the database that the data for this
		/// entity is stored.
		/// </summary>
		/// <value>A String holding the name of the Table in the database.</value>
		public static string TableName
		{
			get
			{
				// SQL Server gets a bracketed, dbo-qualified name, and MySQL gets the plain
				// prefixed name. With a prefix of "x_", for example, SQL Server uses
				// "[dbo].[x_TicketPriorities]" and MySQL uses "x_TicketPriorities".
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "TicketPriorities]";
				return Constants.DBPrefix + "TicketPriorities";
			}
		}
		#endregion

		#region Private Members
        /// <summary>
        /// Chooses insert or update in Save. It starts true, and FillRow or a successful insert
        /// sets it to false. Clear sets it back to true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        /// <summary>
        /// Extra columns copied from query results and values added through AddCustomField. Keys
        /// are compared case-insensitively, so "Total" and "total" are the same entry.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _TicketPriorityID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_TicketPriorityID = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _EnglishName = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_EnglishName = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DisplayName = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _SortOrder;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_SortOrder = false;
		#endregion

		#region Public Properties
		/// <summary>
		/// Each setter sets its change flag only when the value really differs. The flag stays set
		/// until ClearChangedFlags runs, even if the original value is assigned again later.
		/// </summary>
		public int TicketPriorityID
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return _TicketPriorityID; }
            [System.Diagnostics.DebuggerStepThrough]
			set { if (value != _TicketPriorityID) changeFlag_TicketPriorityID = true; _TicketPriorityID = value; }
		}
		public string EnglishName
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return _EnglishName; }
            [System.Diagnostics.DebuggerStepThrough]
			set { if (!changeFlag_EnglishName && value != _EnglishName) changeFlag_EnglishName = true; _EnglishName = value; }
		}
		public string DisplayName
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return _DisplayName; }
            [System.Diagnostics.DebuggerStepThrough]
			set { if (!changeFlag_DisplayName && value != _DisplayName) changeFlag_DisplayName = true; _DisplayName = value; }
		}
		public int SortOrder
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return _SortOrder; }
            [System.Diagnostics.DebuggerStepThrough]
			set { if (value != _SortOrder) changeFlag_SortOrder = true; _SortOrder = value; }
		}
		#endregion

		#region Public Methods (Base)
		/// <summary>
		/// Converts a string to a valid SQL list of columns to include in a select clause
		/// </summary>
		/// <param name="tableNameToUse">String containing the name of the table to use for the columns</param>
		/// <returns>A String of columns for the select statement</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// With "t" the result is "t.[TicketPriorityID],t.[EnglishName],..."; with null or ""
			// the columns have no table prefix. The brackets are SQL Server syntax.
			return string.Format("{0}[TicketPriorityID],{0}[EnglishName],{0}[DisplayName],{0}[SortOrder]", 
			        (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}
        
		public object GetCustomField(string fieldName)
		{
			object res = null;
			// Returns null when the name is absent, because TryGetValue leaves res at its default.
			// Lookup ignores case.
			htExtras.TryGetValue(fieldName, out res);
			return res;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Overwrites any existing value under the same name, ignoring case, and never throws
			// on a duplicate.
			htExtras[fieldName] = fieldValue;
		}

		public void Clear()
		{
			// These setters raise change flags, so the flags are cleared afterwards. The object
			// ends with default values, no pending changes, and the state of a new row.
			this.TicketPriorityID = 0;
			this.EnglishName = string.Empty;
			this.DisplayName = string.Empty;
			this.SortOrder = 0;

			this.ClearChangedFlags();

			IsNewRow = true;
		}
		public void ClearChangedFlags()
		{
			// Called after every Save, Load and FillRow, so the flags only ever reflect edits made
			// since the last database round trip.
			changeFlag_TicketPriorityID = false;
			changeFlag_EnglishName = false;
			changeFlag_DisplayName = false;
			changeFlag_SortOrder = false;
		}
		#endregion

#region Data Methods
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing, and the command keeps whatever parameters it already had.
			if (ps == null)
				return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
        
		protected static void Delete(int TicketPriorityID_In)
		{
			// Deletes by key with a single parameterised statement. A key with no matching row
			// deletes nothing.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketPriorityID=@ticketpriorityid", new SqlParameter("@ticketpriorityid", TicketPriorityID_In));
		}

		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				// A database type that is neither SqlServer nor MySQLDirect writes nothing, but
				// the change flags below are still cleared.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();
                // Runs only if the chosen save path did not throw. After an exception the flags
                // keep showing the unsaved edits.
                ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				// The insert passes TicketPriorityID explicitly, so the caller must set a key that
				// is not already in use. The reader is read once and disposed, and no generated id
				// is read back.
				SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"insert into " + TableName + " ([TicketPriorityID], [EnglishName], [DisplayName], [SortOrder]) values (@TicketPriorityID, @EnglishName, @DisplayName, @SortOrder)", 
					new SqlParameter("@TicketPriorityID", this.TicketPriorityID), 
					new SqlParameter("@EnglishName", this.EnglishName), 
					new SqlParameter("@DisplayName", this.DisplayName), 
					new SqlParameter("@SortOrder", this.SortOrder));
				try
				{
					rdr.Read();
				}
				finally
				{
					if (rdr != null) rdr.Dispose();
				}
				// Set only after the insert returns, so a failed insert leaves the object marked
				// new and the next Save tries the insert again.
				IsNewRow = false;
			}
			else
			{
				// The update is keyed on the current TicketPriorityID and writes every non-key
				// column, whatever the change flags say. If no row has that key, nothing changes.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"update " + TableName + " set [EnglishName]=@EnglishName, [DisplayName]=@DisplayName, [SortOrder]=@SortOrder where [TicketPriorityID] = @TicketPriorityID",
					new SqlParameter("@TicketPriorityID", this.TicketPriorityID), 
					new SqlParameter("@EnglishName", this.EnglishName), 
					new SqlParameter("@DisplayName", this.DisplayName), 
					new SqlParameter("@SortOrder", this.SortOrder));
			}

		}

		// For MySQL Direct .net, all system inserts get locked to sequence the insert_id so we dont lose row data
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if (this.IsNewRow)
				{
					// Inserts from every entity that lock this shared object run one at a time
					// within the process. Updates below do not take the lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (TicketPriorityID, EnglishName, DisplayName, SortOrder) values (@TicketPriorityID, @EnglishName, @DisplayName, @SortOrder)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@TicketPriorityID", this.TicketPriorityID);
						cmd.Parameters.Add("@EnglishName", this.EnglishName);
						cmd.Parameters.Add("@DisplayName", this.DisplayName);
						cmd.Parameters.Add("@SortOrder", this.SortOrder);
						cmd.ExecuteNonQuery();

					} // lock
					// Reached only after ExecuteNonQuery succeeds. An exception skips this line
					// and leaves the row marked new.
					IsNewRow = false;
				} // if (IsNewRow)
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set EnglishName=@EnglishName, DisplayName=@DisplayName, SortOrder=@SortOrder where TicketPriorityID = @TicketPriorityID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@TicketPriorityID", this.TicketPriorityID);
					cmd.Parameters.Add("@EnglishName", this.EnglishName);
					cmd.Parameters.Add("@DisplayName", this.DisplayName);
					cmd.Parameters.Add("@SortOrder", this.SortOrder);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command and connection are disposed whether the statement succeeded or
				// threw. Each save opens and closes its own connection.
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		private bool Load(int TicketPriorityID_In)
		{
			bool res = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					res = Load_SQL(TicketPriorityID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					res = Load_MySQLDirect(TicketPriorityID_In);
			}
			// Clears the flags even when no row was found or the database type matched neither
			// branch.
			ClearChangedFlags();
			return res;
		}

		private bool Load_SQL(int TicketPriorityID_In)
		{
			// Selects all columns, and FillRow then reads the four named columns. An empty result
			// returns false and leaves the object untouched.
			SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [TicketPriorityID] = @TicketPriorityID", new SqlParameter("@TicketPriorityID", TicketPriorityID_In));
			try
			{
				if (!rdr.Read())
					return false;

				// Clear resets IsNewRow and the flags before FillRow overwrites the fields with
				// the row's values.
				Clear();
				FillRow(rdr);
			}
			finally
			{
				if (rdr != null) rdr.Dispose();
			}
			return true;
		}

		private bool Load_MySQLDirect(int TicketPriorityID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where TicketPriorityID = @TicketPriorityID", conn);
				cmd.CommandType = CommandType.Text;
				MySqlParameter idParam = new MySqlParameter("@TicketPriorityID", TicketPriorityID_In);
				FillMySQLParams(cmd, idParam);

				rdr = cmd.ExecuteReader();
				// Also treats a null reader as "not found", returning false without changing the
				// entity.
				if (rdr == null || !rdr.Read())
					return false;

				Clear();
				FillRow(rdr);
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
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
		/// Loads a TicketPriorityEntity by its key, or returns null if no row exists
		/// </summary>
		public static TicketPriorityEntity Get(int TicketPriorityID_In)
		{
			TicketPriorityEntity tmp = new TicketPriorityEntity();
			if (!tmp.Load(TicketPriorityID_In))
				tmp = null;
			return tmp;
		}

		/// <summary>
		/// Fills this object from the current row of a data reader
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			// On MySQL, DBNull becomes 0 or an empty string, and values go through Convert, so any
			// numeric type is accepted.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				Object o;
				o = reader["TicketPriorityID"];
				if (o == DBNull.Value)
					this.TicketPriorityID = 0;
				else
					this.TicketPriorityID = Convert.ToInt32(o);
				o = reader["EnglishName"];
				if (o == DBNull.Value)
					this.EnglishName = string.Empty;
				else
					this.EnglishName = o.ToString();
				o = reader["DisplayName"];
				if (o == DBNull.Value)
					this.DisplayName = string.Empty;
				else
					this.DisplayName = o.ToString();
				o = reader["SortOrder"];
				if (o == DBNull.Value)
					this.SortOrder = 0;
				else
					this.SortOrder = Convert.ToInt32(o);
			}
			else
			{
				// On SQL Server the values are cast directly, so each column must be non-null and
				// hold exactly an int or a string.
				this.TicketPriorityID = (int) reader["TicketPriorityID"];
				this.EnglishName = (string) reader["EnglishName"];
				this.DisplayName = (string) reader["DisplayName"];
				this.SortOrder = (int) reader["SortOrder"];
			}
			// Assigning the properties above raises change flags, so they are cleared here. The
			// entity then matches the loaded row and its next Save is an update.
			IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<TicketPriorityEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketPriorityEntity> res;
			using (new DataLayerImpersonate())
			{
				// Any database type other than MySQLDirect, including unknown ones, falls through
				// to the SQL Server reader.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					res = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				else 
					res = GetListFromQuery_SQL(query, new string[] { }, parameters);
			}
			return res;
		}
		/// <summary>
		/// Builds one entity per row. Each name in extras must be a column of the result, and its
		/// value is copied into htExtras under that name. An empty result gives an empty list,
		/// never null.
		/// </summary>
		public static List<TicketPriorityEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketPriorityEntity> res = new List<TicketPriorityEntity>();
			TicketPriorityEntity tmp;
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					tmp = new TicketPriorityEntity();
					tmp.FillRow(rdr);
					foreach (String s in extras)
						tmp.htExtras[s] = rdr[s];
					res.Add(tmp);
				}
			}
			return res;
		}
		public static List<TicketPriorityEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketPriorityEntity> res = new List<TicketPriorityEntity>();
			// Rewrites the SqlParameter-style query and parameters into MySQL form through the
			// shared settings helper, then uses the converted query and parameters in place of the
			// originals.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			TicketPriorityEntity tmp;
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					tmp = new TicketPriorityEntity();
					tmp.FillRow(rdr);
					// Copies each extra column by name, just as the SQL Server path does.
					foreach (String s in extras)
						tmp.htExtras[s] = rdr[s];
					res.Add(tmp);
				}
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return res;
		}

		/// <summary>
		/// Creates a list of TicketPriorityEntity objects from all of the rows with default ordering and any custom fields that can be mapped
		/// </summary>
		/// <param name="query">The sql query</param>
		/// <param name="extras">The custom fields from the query to map in</param>
		/// <param name="parameters">The SQL parameters</param>
		/// <returns>A list of TicketPriorityEntity objects from the database</returns>
		public static List<TicketPriorityEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketPriorityEntity> res;
			using (new DataLayerImpersonate())
			{
				// Like GetListFromQuery, but also passes extras through. Unknown types use the SQL
				// Server path.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						res = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.SqlServer:
					default:
						res = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return res;
		}
		
		/// <summary>
		/// Creates a single TicketPriorityEntity from the first row of a query
		/// </summary>
		/// <param name="query">The sql query</param>
		/// <param name="parameters">The SQL parameters</param>
		/// <returns>A TicketPriorityEntity object from the database</returns>
		public static TicketPriorityEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketPriorityEntity> res = new List<TicketPriorityEntity>();
			using (new DataLayerImpersonate())
			{
				// Unlike the list methods, this switch has no default. An unknown database type
				// leaves res empty, and the method returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						res = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						res = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}
			// Every matching row is loaded, and all but the first are discarded. The query itself
			// decides which row comes first.
			if (res.Count == 0)
				return null;
			return res[0];
		}
		
		/// <summary>
		/// Gets all rows from the database for this entity.
		/// </summary>
		/// <returns>A List of TicketPriorityEntity objects</returns>
		public static List<TicketPriorityEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// Gets all rows from the database for this entity with an order by string (without ORDER BY) (ie: "DESC, Name ASC")
		/// </summary>
		/// <param name="orderby">A string of items to order by without 'ORDER BY' (ie: "DESC, Name ASC")</param>
		/// <returns>A List of TicketPriorityEntity objects</returns>
		public static List<TicketPriorityEntity> GetAll(string orderby)
		{
			// A null or empty orderby adds no clause, so rows come back in whatever order the
			// database returns them. The orderby text is appended verbatim.
			string orderbyClause = "";
			if (!string.IsNullOrEmpty(orderby))
				orderbyClause = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}
		
		/// <summary>
		/// Gets all rows from the database for this entity as a dictionary.
		/// </summary>
		/// <returns>A dictionary of TicketPriorityEntity objects</returns>
		public static Dictionary<int, TicketPriorityEntity> GetDictionary()
		{
			// Keys the entities by TicketPriorityID. If two rows share an id, the one read later
			// replaces the earlier one.
			Dictionary<int, TicketPriorityEntity> items = new Dictionary<int, TicketPriorityEntity>();
			List<TicketPriorityEntity> entities = GetAll();
			foreach (TicketPriorityEntity entity in entities)
				items[entity.TicketPriorityID] = entity;
			return items;
		}
		
		public static List<TicketPriorityEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Converts a zero-based page to a row offset: page 2 with size 10 skips 20 rows and
			// takes 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		public static List<TicketPriorityEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Stays 0 if the slow path finds skip at or past the end. Otherwise it is set to the
			// full match count.
			totalItems = 0;
			
			if (String.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> parameters = new List<SqlParameter>(parms); 

			// In the format string {0} is the from text, {1} the select list and {2} the where
			// text. All three are inserted as written, and values must be passed in parms.
			string query = "select {1} from {0} ";
			if (!String.IsNullOrEmpty(where))
				query += "where {2} ";
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(query, from, select, where);

			// DataLayerShortcut returns a ranged form of the query, or an empty string when it
			// cannot build one. An empty result falls back to the slower path.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!String.IsNullOrEmpty(rangedQuery))
			{ // Found it, so we have it easy
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// The count uses the same from, where and parameters, so totalItems counts every
				// match, not just the page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
				return GetListFromQuery(rangedQuery, parameters.ToArray());
			}

			// Unoptimized Retrieval
			// Very very very slow
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!String.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);
			// Loads every matching row in order, then slices the page in memory.
			List<TicketPriorityEntity> full = new List<TicketPriorityEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));

			int start = skip;
			if (start >= full.Count)
				return new List<TicketPriorityEntity>();
			// Example: 25 rows, skip 20, take 10 gives start 20 and count Math.Min(10, 5) = 5, so
			// 5 rows come back with totalItems set to 25.
			int count = Math.Min(take, full.Count - start);

			List<TicketPriorityEntity> ret = new List<TicketPriorityEntity>();
			ret.AddRange(full.GetRange(start, count));
			totalItems = full.Count;
			return ret;
		}
		
		#endregion
	}
	
	#region Data_Concrete
	/// <summary>
	/// This object represents the properties and methods of a TicketPriority.
	/// </summary>
	[Serializable]
	public class TicketPriorityEntity : TicketPriorityEntityBase
	{
		public string IconFileName
		{
			get
			{
				// The thresholds match the seeded values: 40 gives Urgent, 21 to 30 (such as 30)
				// give High, exactly 20 gives Normal, and 10 or any value below 20, including 0,
				// gives Low.
				if (SortOrder > 30)
				{
					return "Priority_Urgent.gif";
				}
				else if (SortOrder > 20)
				{
					return "Priority_High.gif";
				}
				else if (SortOrder == 20)
				{
					return "Priority_Normal.gif";
				}
				else
				{
					return "Priority_Low.gif";
				}
			}
		}
        
        /// <summary>
        /// Hides the base Save rather than overriding it. A call through a TicketPriorityEntityBase
        /// reference runs only the base save and leaves the cache as it is.
        /// </summary>
        public new void Save()
        {
            // The cache is cleared only after the base save returns. If the save throws, the cache
            // is not cleared.
            base.Save();

			// Clear cache
			Caching.TicketPriorityCache.Clear();
        }

        /// <summary>
        /// Each value is the TicketPriorityID of a seeded row, from Low = 1 to Urgent = 4.
        /// </summary>
        public enum TicketPriorityTypes
        {
            Low = 1,
            Normal = 2,
            High = 3,
            Urgent = 4
        }

        /// <summary>
        /// Holds the column values for one seeded row. The constructor takes the key from the enum
        /// value.
        /// </summary>
        private struct typeData
        {
            public readonly string DisplayName;
            public readonly string EnglishName;
            public readonly int SortOrder;
            public readonly int TicketPriorityID;
            public string IconFileName;

            public typeData(TicketPriorityTypes searchType, string englishName, string displayName, int sortorder, string iconfilename)
            {
                this.TicketPriorityID = (Int32)searchType;
                this.EnglishName = englishName;
                this.DisplayName = displayName;
                this.SortOrder = sortorder;
                this.IconFileName = iconfilename;
            }
        }

        /// <summary>
        /// Seeds ids 1 to 4 with sort orders 10, 20, 30 and 40, so IconFileName maps them to Low,
        /// Normal, High and Urgent. It can be called repeatedly, because existing ids are skipped.
        /// </summary>
        public static void EnsureTypesCreated()
        {
            CreateTypesFromList(new List<typeData>() {
                new typeData(TicketPriorityTypes.Low,       "Low",          "~TicketPriority_Low",      10, ""),
                new typeData(TicketPriorityTypes.Normal,    "Normal",       "~TicketPriority_Normal",   20, ""),
                new typeData(TicketPriorityTypes.High,      "High",         "~TicketPriority_High",     30, ""),
                new typeData(TicketPriorityTypes.Urgent,    "Urgent",       "~TicketPriority_Urgent",   40, "")
            });
        }

        private static void CreateTypesFromList(List<typeData> searchTypes)
        {
            // Reads all existing rows once and indexes them by id. Each seed id is then checked
            // against that snapshot.
            List<TicketPriorityEntity> existingList = GetAll();
            Dictionary<int, TicketPriorityEntity> existingTypeLookup = new Dictionary<int, TicketPriorityEntity>();
            foreach (TicketPriorityEntity existingType in existingList)
                existingTypeLookup[existingType.TicketPriorityID] = existingType;

            TicketPriorityEntity newType;
            foreach (typeData newTypeData in searchTypes)
            {
                // An id that already exists is left exactly as stored. Its names and sort order
                // are not brought back to the seed values.
                if (!existingTypeLookup.ContainsKey(newTypeData.TicketPriorityID))
                {
                    // Each missing id is saved through the concrete Save, which clears the
                    // priority cache. Any exception from one insert is swallowed, and the loop
                    // moves on to the next seed.
                    try
                    {
                        newType = new TicketPriorityEntity();
                        newType.TicketPriorityID = newTypeData.TicketPriorityID;
                        newType.DisplayName = newTypeData.DisplayName;
                        newType.EnglishName = newTypeData.EnglishName;
                        newType.SortOrder = newTypeData.SortOrder;
                        newType.Save();
                    }
                    catch { } // If the key already exists
                }
            }
        }
	}	
	#endregion

}
