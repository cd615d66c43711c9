/*
 * Maps rows of the group custom-data table to objects and loads, saves, deletes and lists them
 * against SQL Server or MySQL, choosing the path from DataLayerGenerator_Settings.type at each
 * call. Each instance tracks whether it is a new row, which decides insert or update, and keeps
 * per-property change flags that loads, fills and saves clear. Every read path ends in FillRow,
 * which copies one reader row into the properties. List getters go through GetListFromQuery_SQL or
 * GetListFromQuery_MySQLDirect, which can also copy extra result columns into a case-insensitive
 * dictionary. Save, Load and the query dispatchers run inside a DataLayerImpersonate scope.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.ApplicationBlocks.Data;

using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// Entity <see cref="CustomDataFieldForGroupEntityBase"/> (<see cref="CustomDataFieldsForGroups"/>) is the mapping to the database table that maintains a row-by-row relationship to the fields in the database.
	/// </summary>
	[Serializable]
	public class CustomDataFieldForGroupEntityBase : EntityBase
	{		
		#region Class Member Declarations		
		public const int DBNOKEY = 0;

		/// <summary>
		/// Starts true so a freshly constructed instance inserts on its first Save; FillRow and a
		/// successful insert set it to false, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected bool IsNewRow = true;
	    /// <summary>
	    /// Backing fields for the four columns: GroupID, DepartmentID and CustomFieldID together
	    /// identify a row in the update, delete and load statements, and DataContent is the only
	    /// column an update writes.
	    /// </summary>
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int _GroupID;
	    /// <summary>
	    /// Each change flag is set by its property setter only when the new value differs from the
	    /// stored one, and it stays set until ClearChangedFlags runs.
	    /// </summary>
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected bool changeFlag_GroupID;
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int _DepartmentID;
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected bool changeFlag_DepartmentID;
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int _CustomFieldID;
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected bool changeFlag_CustomFieldID;
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private string _DataContent = string.Empty;
	    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected bool changeFlag_DataContent;
        /// <summary>
        /// Holds extra result columns copied in by the list getters, plus any values added through
        /// AddCustomField; keys compare ordinal and case-insensitive, so "Total" and "total"
        /// address the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion  
        
		#region Class Property Declarations
		/// <summary>
		/// Builds the table name from Constants.DBPrefix; for SQL Server it is schema-qualified and
		/// bracketed, and for any other setting it is the bare prefixed name, which matches the
		/// unbracketed column names in the MySQL statements.
		/// </summary>
		public static string TableName
		{
            get
            {
                // Evaluated on every access, so the queries built from it follow the current
                // database setting rather than the one in force when the class was loaded.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsForGroups]";
                else
                    return Constants.DBPrefix + "CustomDataFieldsForGroups";
            }
        }

		public int GroupID
		{
		[DebuggerStepThrough]
		get { return _GroupID; }
		[DebuggerStepThrough]
		set	{ if( value != _GroupID) changeFlag_GroupID = true;  _GroupID = value; }
		}

		public int DepartmentID
		{
		[DebuggerStepThrough]
		get { return _DepartmentID; }
		[DebuggerStepThrough]
		set	{ if( value != _DepartmentID) changeFlag_DepartmentID = true;  _DepartmentID = value; }
		}

		public int CustomFieldID
		{
		[DebuggerStepThrough]
		get { return _CustomFieldID; }
		[DebuggerStepThrough]
		set	{ if( value != _CustomFieldID) changeFlag_CustomFieldID = true;  _CustomFieldID = value; }
		}

		public string DataContent
		{
		[DebuggerStepThrough]
		get { return _DataContent; }
		[DebuggerStepThrough]
		set	{ if( value != _DataContent) changeFlag_DataContent = true;  _DataContent = value; }
		}

        /// <summary>
        /// Generates a list of column names for use in generate select statements
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            // With tableNameToUse "g" this returns
            // "g.[GroupID],g.[DepartmentID],g.[CustomFieldID],g.[DataContent]"; with null or empty
            // the columns carry no prefix.
            return string.Format("{0}[GroupID],{0}[DepartmentID],{0}[CustomFieldID],{0}[DataContent]",(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }
		#endregion  

        /// <summary>
        /// Gets the custom field.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        public Object GetCustomField(string fieldName) {
            // TryGetValue leaves ret null when the key is absent, so an unknown field name yields
            // null rather than an exception.
            object ret;
            htExtras.TryGetValue(fieldName, out ret);
            return ret;
        }

        public void AddCustomField(string fieldName, Object fieldValue) {
            // Indexer assignment adds the key or overwrites an existing value, with the
            // case-insensitive comparison, so duplicate names replace each other.
            htExtras[fieldName] = fieldValue;
        }

		/// <summary>
		/// Resets the instance so that it will insert on its next Save.
		/// </summary>
		public void Clear()
		{
			// These assignments go through the setters, so they can raise change flags; that is
			// why ClearChangedFlags runs after them rather than before.
			GroupID = 0;
			DepartmentID = 0;
			CustomFieldID = 0;
			DataContent = string.Empty;

            ClearChangedFlags();
			IsNewRow = true;
		}

        public void ClearChangedFlags()
        {
 		    changeFlag_GroupID = false;
		    changeFlag_DepartmentID = false;
		    changeFlag_CustomFieldID = false;
		    changeFlag_DataContent = false;
       }

        /// <summary>
        /// A null params array is skipped, so callers may pass null when a query has no parameters.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

		#region Save and Delete Functions

		/// <summary>
        /// Helper function to delete an entry
        /// </summary>
        protected static void Delete(int GroupID_In, int DepartmentID_In, int CustomFieldID_In)
        {
            // Runs through DataLayerShortcut with SqlParameter objects, and it removes only the
            // row whose three IDs all match the arguments.
            DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where GroupID=@groupid and DepartmentID=@departmentid and CustomFieldID=@customfieldid", new SqlParameter("@groupid", GroupID_In), new SqlParameter("@departmentid", DepartmentID_In), new SqlParameter("@customfieldid", CustomFieldID_In));
        }

		/// <summary>
		/// Saves the current instance. This method CAN be overridden.
		/// </summary>  
        public virtual void Save()
		{
			// Both the insert and update paths run inside this impersonation scope.
			using(new DataLayerImpersonate())
			{
				// If the type is neither SqlServer nor MySQLDirect, no statement runs, but the
				// change flags are still cleared.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();
				// Flags are cleared only when the save branch returns normally; if it throws, the
				// flags and IsNewRow keep their previous values.
				ClearChangedFlags();
			}
		}

        /// <summary>
        /// Saves using a SqlConnection
        /// </summary>
        protected void Save_SQL() {
			if(IsNewRow) {
				// The insert is sent through ExecuteReader, and the single Read call advances the
				// reader once before it is disposed.
				using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,CommandType.Text,"insert into " + TableName + " ([GroupID], [DepartmentID], [CustomFieldID], [DataContent]) values (@GroupID, @DepartmentID, @CustomFieldID, @DataContent)",new SqlParameter("@GroupID",GroupID),new SqlParameter("@DepartmentID",DepartmentID),new SqlParameter("@CustomFieldID",CustomFieldID),new SqlParameter("@DataContent",DataContent))) {
					reader.Read();
				}
			    // Set only after the insert returns, so a failed insert leaves the instance marked
			    // new and the next Save tries the insert again.
			    IsNewRow = false;
			} else {
				// The three IDs form the WHERE clause and only DataContent is written, so changing
				// an ID on a loaded instance makes this update target the row holding the new IDs.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,CommandType.Text,"update " + TableName + " set [DataContent]=@DataContent where [GroupID] = @GroupID and [DepartmentID] = @DepartmentID and [CustomFieldID] = @CustomFieldID",new SqlParameter("@GroupID",GroupID),new SqlParameter("@DepartmentID",DepartmentID),new SqlParameter("@CustomFieldID",CustomFieldID),new SqlParameter("@DataContent",DataContent));
			}
        }

		/// <summary>
        /// Saves using a direct MySqlConnection
		/// </summary>
        protected void Save_MySQLDirect()
        {
            // Declared outside the try so the finally block can dispose whatever was created
            // before a failure.
            MySqlConnection conn = null; MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // Inserts are serialized on the shared ensureNoOtherSaves object, so only one
                    // thread at a time runs the insert while holding that lock; updates below do
                    // not take the lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand(@"insert into " + TableName + " (GroupID, DepartmentID, CustomFieldID, DataContent) values (@GroupID, @DepartmentID, @CustomFieldID, @DataContent)", conn);
                        cmd.CommandType = CommandType.Text;
                        // Parameters here are added by name and value with the MySQL provider,
                        // rather than being converted from SqlParameter objects as in the list
                        // getters.
                        cmd.Parameters.Add("@GroupID", GroupID);
                        cmd.Parameters.Add("@DepartmentID", DepartmentID);
                        cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                        cmd.Parameters.Add("@DataContent", DataContent);
                        cmd.ExecuteNonQuery();
                    }
					// Runs after the lock is released and only if the insert did not throw.
					IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand(@"update " + TableName + " set DataContent=@DataContent where GroupID = @GroupID and DepartmentID = @DepartmentID and CustomFieldID = @CustomFieldID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@GroupID", GroupID);
                    cmd.Parameters.Add("@DepartmentID", DepartmentID);
                    cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                    cmd.Parameters.Add("@DataContent", DataContent);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Disposes the command and then closes and disposes the connection, on both
                // success and failure.
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

		#endregion
		
		#region Load and Get Functions
		
		/// <summary>
		/// Loads an object into memory provided the primary key. Calls the FillRow method. All the data is loaded into this single object.
		/// </summary>
		/// <returns>True on success, false on fail.</returns>
		private Boolean Load(int GroupID_In, int DepartmentID_In, int CustomFieldID_In)
		{
		    // Stays false if the database type matches neither branch, so Get then returns null.
		    bool returnValue = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
	                returnValue = Load_SQL(GroupID_In, DepartmentID_In, CustomFieldID_In);
	            else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
	                returnValue = Load_MySQLDirect(GroupID_In, DepartmentID_In, CustomFieldID_In);
			}
            // Runs outside the impersonation scope and also on a failed load; a successful load
            // has already cleared the flags in FillRow.
            ClearChangedFlags();
			return returnValue;
		}

        /// <summary>
        /// Loads using a SqlConnection
        /// </summary>
        private bool Load_SQL(int GroupID_In, int DepartmentID_In, int CustomFieldID_In)
        {
			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,CommandType.Text,"select * from " + TableName + " where [GroupID] = @GroupID and [DepartmentID] = @DepartmentID and [CustomFieldID] = @CustomFieldID",new SqlParameter("@GroupID",GroupID_In),new SqlParameter("@DepartmentID",DepartmentID_In),new SqlParameter("@CustomFieldID",CustomFieldID_In))) {
				// When no row matches, the method returns before Clear, so the instance keeps its
				// earlier values.
				if(!reader.Read()) return false;
				// Clear runs before FillRow so any extras-free fields start from defaults; FillRow
				// then overwrites all four columns and marks the row as existing.
				Clear();
		    	FillRow(reader);
			}
			return true;
        }

		/// <summary>
        /// Loads using a direct MySqlConnection
		/// </summary>
        private bool Load_MySQLDirect(int GroupID_In, int DepartmentID_In, int CustomFieldID_In)
        {
            // Declared outside the try so the finally block can release each of them, including on
            // the early false return.
            MySqlConnection conn = null; MySqlCommand cmd = null; MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(@"select * from " + TableName + " where GroupID = @GroupID and DepartmentID = @DepartmentID and CustomFieldID = @CustomFieldID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@GroupID", GroupID_In), new MySqlParameter("@DepartmentID", DepartmentID_In), new MySqlParameter("@CustomFieldID", CustomFieldID_In));
                reader = cmd.ExecuteReader();
                // Returning from inside the try still runs the finally block, which closes the
                // reader, command and connection.
                if (reader == null || !reader.Read()) return false;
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
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
			return true;
        }

        /// <summary>
        /// Static method to get an existing entry
        /// </summary>
        public static CustomDataFieldForGroupEntity Get(int GroupID_In, int DepartmentID_In, int CustomFieldID_In)
		{
		    // Creates a throwaway instance and loads it; the caller gets null instead of an empty
		    // entity when no row matches the three IDs.
		    CustomDataFieldForGroupEntity entity = new CustomDataFieldForGroupEntity();
            if (!entity.Load(GroupID_In, DepartmentID_In, CustomFieldID_In))
                entity = null;
             return entity;
        }

		/// <summary>
		/// Fills this instance with data from a datarow.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
            // The MySQL data provider doesn't always return the exact types, so they are converted here
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // Each column goes through Convert or ToString, so numeric types other than Int32
                // from the provider are accepted, and DBNull becomes 0 or an empty string.
                object val;
                val = reader["GroupID"];
                if (val == DBNull.Value) GroupID = 0; else GroupID = Convert.ToInt32(val);

                val = reader["DepartmentID"];
                if (val == DBNull.Value) DepartmentID = 0; else DepartmentID = Convert.ToInt32(val);

                val = reader["CustomFieldID"];
                if (val == DBNull.Value) CustomFieldID = 0; else CustomFieldID = Convert.ToInt32(val);

                val = reader["DataContent"];
                if (val == DBNull.Value) DataContent = string.Empty; else DataContent = val.ToString();

            }
            else
            {
                // On the SQL Server path the values are unboxed with direct casts, which expect
                // non-null int and string values in these columns.
                GroupID = (int)reader["GroupID"];
                DepartmentID = (int)reader["DepartmentID"];
                CustomFieldID = (int)reader["CustomFieldID"];
                DataContent = (string)reader["DataContent"];
            }
            // After filling, the instance counts as an existing row and has no pending changes, so
            // its next Save issues an update.
            IsNewRow = false;
            ClearChangedFlags();
		}

        #endregion

        #region Generalized List Getters

        public static List<CustomDataFieldForGroupEntity> GetListFromQuery(string query, params SqlParameter[] parameters) {
            using (new DataLayerImpersonate()) {
                // Any type other than MySQLDirect falls through to the SQL Server reader, and no
                // extra columns are requested.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) return GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                return GetListFromQuery_SQL(query, new string[0], parameters);
            }
        }

        public static List<CustomDataFieldForGroupEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters) {
            List<CustomDataFieldForGroupEntity> returnValue = new List<CustomDataFieldForGroupEntity>();
            // Each row produces a new entity; after FillRow, every name in extras is read from the
            // same reader row, so each name must be a column in the result set.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
                while (reader.Read()) {
                    CustomDataFieldForGroupEntity t = new CustomDataFieldForGroupEntity();
                    t.FillRow(reader);
                    foreach (string s in extras) {
                        t.htExtras[s] = reader[s];
                    }
                    returnValue.Add(t);
                }
            }
            return returnValue;
		}

        public static List<CustomDataFieldForGroupEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters) {
            List<CustomDataFieldForGroupEntity> returnValue = new List<CustomDataFieldForGroupEntity>();
            // The SqlParameter objects are passed to ConvertParametersToMySQLDirect, and the query
            // text and parameters it returns are the ones that get executed.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData link = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null; MySqlCommand cmd = null; MySqlDataReader reader = null;
            try {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(link.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, link.parameters);
                reader = cmd.ExecuteReader();
                // Rows are materialized in reader order, so the list keeps whatever ordering the
                // query specifies.
                while (reader.Read()) {
                    CustomDataFieldForGroupEntity t = new CustomDataFieldForGroupEntity();
                    t.FillRow(reader);
                    foreach (string s in extras) {
                        t.htExtras[s] = reader[s];
                    }
                    returnValue.Add(t);
                }
            }
            finally {
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null) {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Executes a SQL query and returns the results as a list of objects. This method also fills in any non-standard fields
        /// as passed in by the extras param. Should be used by advanced queries that pull additional fields into the results that
        /// are not part of the generated class
        /// </summary>
        public static List<CustomDataFieldForGroupEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters) {
            using (new DataLayerImpersonate()) {
                // Same dispatch as GetListFromQuery, but it passes the caller's extras names so
                // that each entity's extras dictionary gets those columns.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    return GetListFromQuery_MySQLDirect(query, extras, parameters);
                return GetListFromQuery_SQL(query, extras, parameters);
            }
        }

        /// <summary>
        /// Executes a SQL query and returns the first result as a single entity
        /// </summary>
        public static CustomDataFieldForGroupEntity GetItemFromQuery(string query, params SqlParameter[] parameters) {
            // Starts as an empty list, so a database type matched by neither case yields null just
            // like a query with no rows.
            List<CustomDataFieldForGroupEntity> ts = new List<CustomDataFieldForGroupEntity>();
            using (new DataLayerImpersonate()) {
                switch (DataLayerGenerator_Settings.type) {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        ts = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ts = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            // All matching rows are read into memory first; only the first one is returned and the
            // rest are discarded.
            if (ts.Count == 0) {
                return null;
            }
            return ts[0];
        }

        /// <summary>
        /// Gets all of the CustomDataFieldForGroupEntities. Note: this can be a very slow method if there are a lot of rows in the table!
        /// </summary>
        public static List<CustomDataFieldForGroupEntity> GetAll() {
            // Passing null skips the ORDER BY, so the row order is left to the database.
            return GetAll(null);
        }

        /// <summary>
        /// Gets all of the CustomDataFieldForGroupEntities, allowing for control over the sorting. Note: this can be a very slow method if there are a lot of rows in the table!
        /// </summary>
        public static List<CustomDataFieldForGroupEntity> GetAll(string orderby) {
            string sqlOrderBy = "";

            if (!string.IsNullOrEmpty(orderby)) {
                // The orderby text is appended as written, for example "GroupID desc" gives "
                // order by GroupID desc".
                sqlOrderBy = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + sqlOrderBy);
        }

        public static List<CustomDataFieldForGroupEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
            // Page indexes are zero-based: page 2 with size 10 becomes skip 20, take 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<CustomDataFieldForGroupEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
            // totalItems stays 0 when the in-memory fallback finds skip at or beyond the row
            // count.
            totalItems = 0;

            if (string.IsNullOrEmpty(orderby)) {
                throw new ArgumentException("orderby is required");
            }

            List<SqlParameter> newParms = new List<SqlParameter>(parms);
            System.Text.StringBuilder query = new System.Text.StringBuilder();
            // The caller's select list and from clause are placed as given, for example select "*"
            // and from TableName give "select * from <table> ".
            query.AppendFormat("select {1} from {0} ", from, select);

            if (!string.IsNullOrEmpty(where)) {
                query.AppendFormat("where {0} ", where);
            }

            // An empty result from ConvertToRangedQuery selects the in-memory fallback below; a
            // non-empty one is run as the paged query.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedQuery)) {
                query.Length = 0;
                // The count reuses the same from and where text and the same parameters, so
                // totalItems counts every matching row, not just the page.
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where)) {
                    query.AppendFormat("where {0} ", where);
                }

                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), newParms.ToArray());
                return GetListFromQuery(rangedQuery, newParms.ToArray());
            }
            else {
                query.Length = 0;
                query.AppendFormat("select {1} from {0} ", from, select);

                if (!string.IsNullOrEmpty(where)) {
                    query.AppendFormat("where {0} ", where);
                }

                if (!string.IsNullOrEmpty(orderby)) {
                    query.AppendFormat("order by {0} ", orderby);
                }

                // The fallback reads every matching row, already ordered, and then slices the
                // requested window out of the list.
                List<CustomDataFieldForGroupEntity> everything = new List<CustomDataFieldForGroupEntity>(GetListFromQuery(query.ToString(), newParms.ToArray()));
                int start = skip;

                if (start >= everything.Count) {
                    return new List<CustomDataFieldForGroupEntity>();
                }

                // Example: skip 20, take 10 and 25 rows give start 20 and min(10, 5) = 5, so rows
                // 20 to 24 are returned and totalItems is 25.
                int numberOfItemsToList = Math.Min(take, everything.Count - start);
                List<CustomDataFieldForGroupEntity> returnValue = new List<CustomDataFieldForGroupEntity>();
                returnValue.AddRange(everything.GetRange(start, numberOfItemsToList));
                totalItems = everything.Count;
                return returnValue;
            }
        }

        /// <summary>
        /// Gets all entries for the given custom field
        /// </summary>
        public static List<CustomDataFieldForGroupEntity> GetByCustomFieldID(int CustomFieldID_In) {
            // Matches every group and department that holds a value for this custom field.
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id", new SqlParameter("@id", CustomFieldID_In));
        }

        /// <summary>
        /// Gets all entries for the given custom field, sorted by the given order
        /// </summary>
        public static List<CustomDataFieldForGroupEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy) {
            // The orderBy text is appended directly after "order by" as written.
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id order by " + orderBy, new SqlParameter("@id", CustomFieldID_In));
        }
        
        #endregion
    }
}
