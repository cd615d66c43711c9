using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Xml.Serialization;
using CoreLab.MySql;
using System.Data.Common;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// ENTITY class:  EventGroupEntityBase
	/// </summary>
    [Serializable]
    public class EventGroupEntityBase : EntityBase
	{
		/// <summary>
		/// Same value that Clear gives EventGroupID, and the value an entity carries before its
		/// first insert assigns a real key.
		/// </summary>
		public const int DBNOKEY = 0;
		
		#region Variables

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		#region Variables related to mapping to database fields
		
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 _EventGroupID;
		
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_EventGroupID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int32> _UserID;
		
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _EventGroupName = string.Empty;
		
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_EventGroupName;

		#endregion

        /// <summary>
        /// Dictionary associated with this instance to store the custom fields and values (like joined fields from other tables).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                
		#endregion

		#region Properties
		
		/// <summary>
		/// Return the SQL table name that this entity maps to.
		/// </summary>
        public static string TableName
		{
			get
			{
				// SQL Server gets a bracketed, dbo-qualified name and MySQL gets the bare prefixed
				// name. With a prefix p that is "[dbo].[pEventGroups]" against "pEventGroups".
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "EventGroups]";
				return Constants.DBPrefix + "EventGroups";
			}
		}
		
		#region Database field properties
		
        /// <summary>
		/// Database column System.Int32 EventGroupID
		/// </summary>
        public Int32 EventGroupID
		{
		    [DebuggerStepThrough]
			get { return this._EventGroupID; }
		    [DebuggerStepThrough]
			set { if (value != this._EventGroupID) { this.changeFlag_EventGroupID = true; } this._EventGroupID = value; }
		}
		/// <summary>
		/// Database column System.Nullable`1[System.Int32] UserID
		/// </summary>
        public Nullable<Int32> UserID
		{
		    [DebuggerStepThrough]
			get { return this._UserID; }
		    [DebuggerStepThrough]
		    set
		    {
		        Nullable<Int32> nv = value;
		        Nullable<Int32> ov = this._UserID;
		        // Both checks are needed. Null and 0 share GetValueOrDefault() == 0, so only the
		        // HasValue comparison flags a change from null to 0 or from 0 to null.
		        if ((nv.GetValueOrDefault() != ov.GetValueOrDefault()) || (nv.HasValue != ov.HasValue)) { this.changeFlag_UserID = true; }
		        this._UserID = value;
		    }
		}
		/// <summary>
		/// Database column System.String EventGroupName
		/// </summary>
        public string EventGroupName
		{
		    [DebuggerStepThrough]
			get { return this._EventGroupName; }
		    [DebuggerStepThrough]
			set { if (!this.changeFlag_EventGroupName && value != this._EventGroupName) { this.changeFlag_EventGroupName = true; } this._EventGroupName = value; }
		}

		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// Returns the SQL column names delimited with commas and placing the table names given as prefixes
		/// on each field.  If the table name is to not to be used (no table prefix desired), then just
		/// send in an empty string or null.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
        {
            // Brackets are SQL Server quoting. With "e" the result is
            // "e.[EventGroupID],e.[UserID],e.[EventGroupName]", and with null or "" the columns
            // have no prefix.
            return String.Format("{0}[EventGroupID],{0}[UserID],{0}[EventGroupName]",
                (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }

        /// <summary>
        /// Gets a field value in the underlying custom fields Dictionary object.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object fval;
            // An unknown name returns null rather than throwing. Names are matched
            // case-insensitively, because the dictionary uses OrdinalIgnoreCase.
            htExtras.TryGetValue(fieldName, out fval);
            return fval;
        }

        /// <summary>
        /// Sets a field value in the underlying custom fields Dictionary object.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Overwrites any earlier value, and names that differ only by case share one entry.
            htExtras[fieldName] = fieldValue;
        }
        		
        /// <summary>
        /// Clears out this instance of all of its values (back to default/empty) and resets the state of the object to "IsNewRow = true".
        /// </summary>
        public void Clear()
		{
			// These setters raise change flags, so ClearChangedFlags has to run after them.
			this.EventGroupID = 0;
            this.UserID = null;
			this.EventGroupName = string.Empty;
			this.ClearChangedFlags();
            this.IsNewRow = true;
		}
				
		/// <summary>
		/// Clear all the flags that indicate if a field's value has changed.  Useful when overriding and taking care of loading/saving in a custom manner.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_EventGroupID = false;
			changeFlag_UserID = false;
			changeFlag_EventGroupName = false;
		}
		
		/// <summary>
		/// Helper method for adding the given MySQL parameters to a command.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds no parameters.
			if (ps == null) return;
			for (int i = 0; i < ps.Length; i++)
				cmd.Parameters.Add(ps[i]);
		}
		
		#region Convenience methods to call static entity methods
				
		/// <summary>
		/// A convenience method for the static <see cref="Delete(System.Int32)"/> method.
		/// </summary>
		public void Delete()
		{
			// Deletes by the current EventGroupID, so an instance that was never saved matches on
			// 0.
			EventGroupEntityBase.Delete(this.EventGroupID);
		}		
				
		#endregion

		#region Static methods related to this entity and database
		
		/// <summary>
		/// Static method for deleting this entity by passing in the EventGroupID
		/// </summary>
		/// <remarks>Use the instance's Delete method instead if you've already loaded one.</remarks>
		protected static void Delete(Int32 EventGroupID_In)
		{
			// Delete the row
            DataLayerShortcut.ExecuteNonQuery("delete from " + EventGroupEntity.TableName + " where " +
                            "EventGroupID=@eventgroupid", 
                            new System.Data.SqlClient.SqlParameter("@eventgroupid", EventGroupID_In));                                
		}
		
		#endregion
				
		#region Save methods
		
        /// <summary>
        /// Save the object to the database.
        /// </summary>
        public virtual void Save()
        {
            // The impersonation scope covers the whole database call.
            using (DataLayerImpersonate dummy = new DataLayerImpersonate())
            {
                // With any other database type nothing is written, yet the change flags are still
                // cleared below.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }

                // Runs only if the save did not throw, so a failed save keeps its change flags.
                ClearChangedFlags();
            }			
        }
		
		/// <summary>
		/// Save the object to the database (uses the SQL server .NET class to make the call).
		/// </summary>
        protected void Save_SQL()
        {
            if (this.IsNewRow)
            {
                // The insert and Scope_Identity() run in one batch, so the new key comes back in
                // the same round trip and from the same scope.
                using (SqlDataReader rdr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text,
                    "insert into " + TableName + " "
                    + "([UserID], [EventGroupName]) values (@UserID, @EventGroupName);  select Scope_Identity() as EventGroupID;",
                    new System.Data.SqlClient.SqlParameter("@UserID", (object)this.UserID ?? System.DBNull.Value),
                    new System.Data.SqlClient.SqlParameter("@EventGroupName", this.EventGroupName)
                    ))
                {
                    // Scope_Identity() returns a numeric, not an int, so the value goes through
                    // ToString and Int32.Parse.
                    rdr.Read();
                    this.EventGroupID = Int32.Parse(rdr["EventGroupID"].ToString());
                }
                // Later saves of this instance take the update branch.
                this.IsNewRow = false;
            }
            else
            {
                Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text,
                    "update " + TableName + " set "
                    + "[UserID]=@UserID, [EventGroupName]=@EventGroupName where "
                    + "[EventGroupID] = @EventGroupID",
                    new System.Data.SqlClient.SqlParameter("@UserID", (object)this.UserID ?? System.DBNull.Value),
                    new System.Data.SqlClient.SqlParameter("@EventGroupName", this.EventGroupName),
                    new System.Data.SqlClient.SqlParameter("@EventGroupID", this.EventGroupID)
                    );
            }
        }

		/// <summary>
		/// Save the object to the database (uses the MySql CoreLab .NET classes to make the call).
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection con = null;
			MySqlCommand cmd = null;
			try
			{
				if (this.IsNewRow)
				{
					// Inserts from this process are serialized while the new id is read back.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						con.Open();
						cmd = new MySqlCommand("insert into " + TableName + " "  
                            + "(UserID, EventGroupName) values (@UserID, @EventGroupName)", con);
						cmd.CommandType  = CommandType.Text;
                        if (!this.UserID.HasValue)
                            cmd.Parameters.Add("@UserID", DBNull.Value);
                        else
                            cmd.Parameters.Add("@UserID", UserID);
                        cmd.Parameters.Add("@EventGroupName", EventGroupName);
						cmd.ExecuteNonQuery();
                        // InsertId is the auto-increment key that this insert produced on this
                        // connection.
                        this.EventGroupID = Convert.ToInt32(cmd.InsertId);
					}
					this.IsNewRow = false;
				}
				else
				{
					con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					con.Open();
					cmd = new MySqlCommand("update " + TableName + " set "
                            + "UserID=@UserID, EventGroupName=@EventGroupName where "
                            + "EventGroupID = @EventGroupID"
                            , con);
					cmd.CommandType  = CommandType.Text;
                    // Parameters bind by name, so the order they are added in does not matter.
                    cmd.Parameters.Add("@EventGroupID", EventGroupID);
                    if (!this.UserID.HasValue)
                        cmd.Parameters.Add("@UserID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@UserID", UserID);
                    cmd.Parameters.Add("@EventGroupName", EventGroupName);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The finally block disposes the command and closes the connection even when the
				// statement throws.
				if (cmd != null) cmd.Dispose();
				if (con != null)
				{
					con.Close();
					con.Dispose();
				}
			}
		}
		
		#endregion
		
		#region Load methods
		
		/// <summary>
		/// Load this row by the identity primary key columns for an existing row.
		/// </summary>
		private bool Load(Int32 EventGroupID_In)
		{
            bool loaded = false;
            using (DataLayerImpersonate dummy = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        loaded = Load_SQL(EventGroupID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        loaded = Load_MySQLDirect(EventGroupID_In);
                        break;
                }
            }
            // Flags are cleared even when no row was found. A missing row leaves the field values
            // as they were.
            this.ClearChangedFlags();
            return loaded;
		}
		
		/// <summary>
		/// Load an entity via the embedded SQL calls to support .NET.
		/// </summary>
		private bool Load_SQL(Int32 EventGroupID_In)
		{
            using (SqlDataReader rdr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
                                "select * from " + TableName + " where [EventGroupID] = @EventGroupID",
                                new System.Data.SqlClient.SqlParameter("@EventGroupID", EventGroupID_In)))
            {

			    // Returns before Clear, so a missing row does not wipe the instance.
			    if (!rdr.Read())
				    return false;
                Clear();
                this.FillRow(rdr);
            }
			
			return true;			
		}
		
		/// <summary>
		/// Load an entity via the embedded SQL calls to support MySQL (via CoreLab implementation).
		/// </summary>
		private bool Load_MySQLDirect(Int32 EventGroupID_In)
		{
			MySqlConnection con = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				con.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where EventGroupID = @EventGroupID", con);
				cmd.CommandType  = CommandType.Text;
				FillMySQLParams(cmd,
					new MySqlParameter("@EventGroupID", EventGroupID_In)
					);
				rdr = cmd.ExecuteReader();
				
				// A null reader is treated like an empty result.
				if (rdr == null || !rdr.Read())
					return false;

                Clear();
                this.FillRow(rdr);
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (con != null)
				{
					con.Close();
					con.Dispose();
				}
			}
			return true;
		}
		
		#endregion

		#region Constructors
						
		#endregion

		#region Static methods for filling out entities from the database

		/// <summary>
		/// Static method for retrieving an entity by passing in the EventGroupID
		/// </summary>
		/// <param name="EventGroupID_In">The EventGroupID.</param>
		/// <returns>If successful, an EventGroupEntity instance, otherwise returns null.</returns>
		public static EventGroupEntity Get(Int32 EventGroupID_In)
		{
			// Null when no row has this key.
			EventGroupEntity rm = new EventGroupEntity();
			if(!rm.Load(EventGroupID_In))
				rm = null;
			return rm;
		}

		/// <summary>
		/// Static method for retrieving an entity by its EventGroupID through a query.  Returns null if none is found.
		/// </summary>
		public static EventGroupEntity GetByEventGroupID(Int32 EventGroupID_In)
		{
			// Same lookup as Get, but through the generic query path. Any further matching rows
			// would be ignored.
			return GetItemFromQuery("select * from " + TableName + " where EventGroupID = @id",
								new SqlParameter("@id", EventGroupID_In));
		}
		
		/// <summary>
		/// Takes a returned SQL row and puts it into this entity's instance variables.
		/// Is public due to it being used between business objects sometimes (used for cross-object communication).
		/// </summary>
		public void FillRow(System.Data.IDataReader reader)
		{
            object val;

            // The MySQL path converts values loosely and maps DBNull to defaults. The SQL Server
            // path casts directly, so EventGroupID must come back as a non-null int and
            // EventGroupName as a non-null string there, or the cast throws.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
			    val = reader["EventGroupID"];
			    if (val == System.DBNull.Value)
			    {
				    this.EventGroupID = 0;
			    }
			    else
			    {
				    this.EventGroupID = System.Convert.ToInt32(val);
			    }
			    val = reader["UserID"];
			    if (val == System.DBNull.Value)
			    {
				    this.UserID = null;
			    }
			    else
			    {
				    this.UserID = System.Convert.ToInt32(val);
			    }
			    val = reader["EventGroupName"];
			    if (val == System.DBNull.Value)
			    {
				    this.EventGroupName = string.Empty;
			    }
			    else
			    {
				    this.EventGroupName = val.ToString();
			    }
            }
            else
            {
			    this.EventGroupID = (System.Int32)reader["EventGroupID"];
			    val = reader["UserID"];
			    if (val == System.DBNull.Value)
			    {
				    this.UserID = null;
			    }
			    else
			    {
				    this.UserID = (System.Nullable<System.Int32>)val;
			    }
			    this.EventGroupName = (System.String)reader["EventGroupName"];
            }
            // Loaded rows count as existing, so the next Save updates. Flags are cleared so the
            // setter calls above are not taken as edits.
            this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		/// <summary>
        /// Static method that returns a list of EventGroupEntity objects given a dynamic SQL query and matching SQL parameters.
		/// </summary>
        public static List<EventGroupEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<EventGroupEntity> infos;
            using (DataLayerImpersonate dummy = new DataLayerImpersonate())
            {
                // Every type other than MySQLDirect goes to SQL Server here.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    infos = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    infos = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
			return infos;
		}

        /// <summary>
        /// Helper method for getting via SQL directly.
        /// </summary>
        public static List<EventGroupEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<EventGroupEntity> infos = new List<EventGroupEntity>();
            using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    EventGroupEntity info = new EventGroupEntity();
                    info.FillRow(reader);
                    // Each extra name must be a column of the result set, since the reader indexer
                    // throws otherwise. DBNull values are stored as DBNull.
                    foreach (string extraCol in extras)
                        info.htExtras[extraCol] = reader[extraCol];
                    infos.Add(info);
                }
            }
            return infos;
        }

        /// <summary>
        /// Helper method for getting via MySQL directly.
        /// </summary>
        public static List<EventGroupEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<EventGroupEntity> infos = new List<EventGroupEntity>();
            // Rewrites the query and its SqlParameters into MySQL form before running.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection con = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                con = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                con.Open();
                cmd = new MySqlCommand(converted.query, con);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, converted.parameters);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    EventGroupEntity info = new EventGroupEntity();
                    info.FillRow(reader);
                    foreach (string extraCol in extras)
                        info.htExtras[extraCol] = reader[extraCol];
                    infos.Add(info);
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
                if (con != null)
                {
                    con.Close();
                    con.Dispose();
                }
            }
            return infos;
        }

        /// <summary>
        /// Static method that returns a list of EventGroupEntity objects given a dynamic SQL query and matching SQL parameters,
        /// and will fill the extra requested columns into the custom fields dictionary.
        /// </summary>
        public static List<EventGroupEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<EventGroupEntity> infos;
            using (DataLayerImpersonate dummy = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        infos = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        infos = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        infos = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return infos;
        }

        /// <summary>
        /// Returns the first 'record'/object of a list generated by GetListFromQuery.  Can return null if none is found.
        /// </summary>
        public static EventGroupEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<EventGroupEntity> infos = new List<EventGroupEntity>();
            // With any other database type the list stays empty and null is returned.
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        infos = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        infos = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            // Only the first row is returned, although every row was read.
            if (infos.Count == 0) return null;
            return infos[0];
        }

        /// <summary>
        /// Gets all records in a table.  
        /// </summary>
        public static List<EventGroupEntity> GetAll() { return GetAll(null); }
        
        /// <summary>
        /// Gets all records in a table, optionally ordered.  
        /// </summary>
        public static List<EventGroupEntity> GetAll(string orderby)
        {
            string orderbysql = "";
            // orderby goes into the SQL text verbatim.
            if (!String.IsNullOrEmpty(orderby))
                orderbysql = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + orderbysql);
        }

        /// <summary>
        /// Returns a Dictionary with the PrimaryKey for a key and Entity as the Value.
        /// </summary>
        public static Dictionary<int, EventGroupEntity> GetDictionary()
        {
            Dictionary<int, EventGroupEntity> dict = new Dictionary<int, EventGroupEntity>();
            List<EventGroupEntity> items = GetAll();
            foreach (EventGroupEntity item in items)
                dict[item.EventGroupID] = item;
            return dict;
        }

        /// <summary>
        /// Get an IList by reading a page's-worth from a table.
        /// </summary>
        public static List<EventGroupEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex starts at zero. Page 2 with size 20 skips 40 rows.
            return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Get an IList by reading a range.
        /// </summary>
        /// <remarks>Does not work very well for queries with joins and more than one of the same named field (i.e. 'select * from tableA a join tableB b on a.ID=b.ID').</remarks>
        public static List<EventGroupEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Required because both the ranged query and the in-memory slicing rely on a stable
            // order.
            if (string.IsNullOrEmpty(orderby))
                throw new System.ArgumentException("orderby is required");

            // Each query gets its own parameter array built from this list.
            List<SqlParameter> newParms = new List<SqlParameter>(parms);
            System.Text.StringBuilder sql = new System.Text.StringBuilder();

            // Do range query if we can
            sql.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sql.AppendFormat("where {0} ", where);

            // An empty result means no ranged form is available. The code then falls back to
            // loading every matching row and slicing in memory.
            string rangeSql = DataLayerShortcut.ConvertToRangedQuery(sql.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangeSql))
            {
                sql.Length = 0;
                // Uses the same from and where clauses, so totalItems counts every match, not just
                // this page.
                sql.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sql.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(sql.ToString(), newParms.ToArray());
                return GetListFromQuery(rangeSql, newParms.ToArray());
            }

            // Query the headers
            sql.Length = 0;
            sql.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sql.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                sql.AppendFormat("order by {0} ", orderby);
            List<EventGroupEntity> result = new List<EventGroupEntity>(GetListFromQuery(sql.ToString(), newParms.ToArray()));

            // Paginate here if we couldn't before
            int top = skip;
            // A skip past the end returns an empty list, with totalItems still 0.
            if (top >= result.Count)
                return new List<EventGroupEntity>();
            // With 45 rows, a skip of 40 and a take of 20, this yields 5 items.
            int resultCount = System.Math.Min(take, result.Count - top);

            List<EventGroupEntity> list = new List<EventGroupEntity>();
            list.AddRange(result.GetRange(top, resultCount));

            // In the fallback, the total is the number of rows loaded.
            totalItems = result.Count;
            return list;
        }
		
		#region GetByUserID
		
		/// <summary>
		/// Gets a list of EventGroupEntity instance objects pulling them from the database table by searching on the UserID column's value.
		/// </summary>
        public static List<EventGroupEntity> GetByUserID(Nullable<Int32> UserID_In)
		{
            // Compares with "=", so only a non-null UserID_In can match rows.
            return GetListFromQuery("select * from " + EventGroupEntity.TableName + " where UserID = @id",
                                new SqlParameter("@id",UserID_In));
		}

        /// <summary>
        /// Gets a list of EventGroupEntity instance objects pulling them from the database table by searching on the UserID column's value.
        /// </summary>
        public static List<EventGroupEntity> GetByUserID(Nullable<Int32> UserID_In, string orderBy)
        {
            // orderBy goes into the SQL text verbatim.
            return GetListFromQuery("select * from " + EventGroupEntity.TableName + " where UserID = @id order by " + orderBy,
                                new SqlParameter("@id", UserID_In));
        }

		#endregion

		#endregion

		#endregion
	}
}
