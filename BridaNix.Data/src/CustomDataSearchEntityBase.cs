/*
 * Maps rows of the CustomDataSearches table to entity objects and back, on SQL Server or MySQL as
 * chosen by DataLayerGenerator_Settings. Each public entry point checks the configured database
 * type and calls a _SQL or _MySQLDirect variant, mostly inside a DataLayerImpersonate scope.
 * Property setters raise per-column change flags, and IsNewRow decides whether Save inserts or
 * updates. FillRow builds one entity from each reader row, marks it as an existing row and clears
 * its flags. The list queries can also copy extra named columns into a case-insensitive side
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Text;
using System.ComponentModel.Design;

using CoreLab.MySql;

using BridaNix.Data;

namespace BridaNix.Data
{
	[Serializable]
	public class CustomDataSearchEntityBase : EntityBase
	{
        /// <summary>
        /// On SQL Server the name is schema-qualified and bracketed as [dbo].[prefix +
        /// CustomDataSearches]. Other types get the prefixed name unquoted, which matches the
        /// bracketed versus plain column names used by the two Save paths.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CustomDataSearches]";
                else
                    return Constants.DBPrefix + "CustomDataSearches";
            }
        }
        /// <summary>
        /// Zero is also the ID that Clear assigns and that FillRow's MySQL branch uses for a null
        /// ID.
        /// </summary>
        public const int DBNOKEY = 0;

        /// <summary>
        /// True until the entity is filled from a reader or first saved. While it is true, Save
        /// inserts; afterwards Save updates by CustomDataSearchID. Clear sets it back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Holds extra columns beyond the mapped ones, with keys compared case-insensitively, so a
        /// value stored under "total" is found by GetCustomField("Total"). It is filled through the
        /// list queries' extras argument or AddCustomField, and Save never writes it to the
        /// database.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#region Private member variables

        
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CustomDataSearchID;

		/// <summary>
		/// Each changeFlag_ field becomes true when its property is set to a different value and
		/// stays true until ClearChangedFlags runs. The Save paths shown write every column
		/// whatever the flags say.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomDataSearchID = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _QueryType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_QueryType = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _HttpQueryUrl = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HttpQueryUrl = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DatabaseQueryConnection = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DatabaseQueryConnection = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DatabaseQueryText = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DatabaseQueryText = false;

		#endregion		

		#region Public properties

		public int CustomDataSearchID
		{
			[DebuggerStepThrough()]
			get { return _CustomDataSearchID; }
			[DebuggerStepThrough()]
			set
			{
				// The ID and QueryType setters raise the flag on any differing value. The string
				// setters below add a !flag guard, which gives the same result because a flag,
				// once set, stays set.
				if (value != _CustomDataSearchID)
				{
					changeFlag_CustomDataSearchID = true;
				}

				
				_CustomDataSearchID = value;
			}
		}

		public string DisplayName
		{
			[DebuggerStepThrough()]
			get { return _DisplayName; }
			[DebuggerStepThrough()]
			set
			{
				if (!changeFlag_DisplayName && value != _DisplayName)
				{
					changeFlag_DisplayName = true;
				}

				_DisplayName = value;
			}
		}

		public int QueryType
		{
			[DebuggerStepThrough()]
			get { return _QueryType; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _QueryType)
				{
					changeFlag_QueryType = true;
				}

				
				_QueryType = value;
			}
		}

		public string HttpQueryUrl
		{
			[DebuggerStepThrough()]
			get { return _HttpQueryUrl; }
			[DebuggerStepThrough()]
			set
			{
				if (!changeFlag_HttpQueryUrl && value != _HttpQueryUrl)
				{
					changeFlag_HttpQueryUrl = true;
				}

				_HttpQueryUrl = value;
			}
		}

		public string DatabaseQueryConnection
		{
			[DebuggerStepThrough()]
			get { return _DatabaseQueryConnection; }
			[DebuggerStepThrough()]
			set
			{
				if (!changeFlag_DatabaseQueryConnection && value != _DatabaseQueryConnection)
				{
					changeFlag_DatabaseQueryConnection = true;
				}

				_DatabaseQueryConnection = value;
			}
		}

		public string DatabaseQueryText
		{
			[DebuggerStepThrough()]
			get { return _DatabaseQueryText; }
			[DebuggerStepThrough()]
			set
			{
				if (!changeFlag_DatabaseQueryText && value != _DatabaseQueryText)
				{
					changeFlag_DatabaseQueryText = true;
				}

				_DatabaseQueryText = value;
			}
		}

		#endregion                    


        /// <summary>
        /// Prefixes every column with the table name and a dot. For example, "t" gives
        /// "t.[CustomDataSearchID],t.[DisplayName],...", while null or "" gives the bare bracketed
        /// names.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[CustomDataSearchID],{0}[DisplayName],{0}[QueryType],{0}[HttpQueryUrl],{0}[DatabaseQueryConnection],{0}[DatabaseQueryText]",
                        string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        public object GetCustomField(string fieldName)
        {
            // TryGetValue leaves val null for a missing key, so an unknown field returns null
            // rather than throwing; a null fieldName throws ArgumentNullException from the
            // dictionary.
            object val;
            htExtras.TryGetValue(fieldName, out val);
            return val;     
        }

        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Indexer assignment adds a new key or overwrites an existing one, with case ignored.
            htExtras[fieldName] = fieldValue;
        }
        
        public void Clear()
        {
            // Assigning through the setters raises change flags wherever a value differed, so the
            // flags are cleared afterwards. Setting IsNewRow to true makes the next Save insert a
            // new row.
            CustomDataSearchID = 0;            DisplayName = string.Empty;            QueryType = 0;            HttpQueryUrl = string.Empty;            DatabaseQueryConnection = string.Empty;            DatabaseQueryText = string.Empty;
            ClearChangedFlags();

            IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            changeFlag_CustomDataSearchID = false;
            changeFlag_DisplayName = false;
            changeFlag_QueryType = false;
            changeFlag_HttpQueryUrl = false;
            changeFlag_DatabaseQueryConnection = false;
            changeFlag_DatabaseQueryText = false;
        }

        /// <summary>
        /// A null array adds nothing, and so does a params call with no arguments, since that
        /// passes an empty array.
        /// </summary>
        protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (CoreLab.MySql.MySqlParameter p in ps)
            {
                cmd.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Removes the row with this ID through DataLayerShortcut. It touches no entity already in
        /// memory, so such an entity keeps IsNewRow false and a later Save would issue an update
        /// for a row that no longer exists.
        /// </summary>
        protected static void Delete(int CustomDataSearchID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomDataSearchID=@customdatasearchid",
                new SqlParameter("@customdatasearchid", CustomDataSearchID_In));                    
        }

	    
		/// <summary>
		/// Calls the variant for the configured database type inside an impersonation scope, then
		/// clears the change flags. If the variant throws, the flags are not cleared and stay set.
		/// </summary>
		public virtual void Save()
        {
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();

                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {

            // The insert and Scope_Identity() run as one batch, so the select returns the identity
            // value this insert generated.
            if (IsNewRow)
            {
                SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + 
                    " ([DisplayName], [QueryType], [HttpQueryUrl], [DatabaseQueryConnection], [DatabaseQueryText]) values (@DisplayName, @QueryType, @HttpQueryUrl, @DatabaseQueryConnection, @DatabaseQueryText); " + " select Scope_Identity() as CustomDataSearchID;",
                    new SqlParameter("@DisplayName", DisplayName),
                    new SqlParameter("@QueryType", QueryType),
                    new SqlParameter("@HttpQueryUrl", HttpQueryUrl),
                    new SqlParameter("@DatabaseQueryConnection", DatabaseQueryConnection),
                    new SqlParameter("@DatabaseQueryText", DatabaseQueryText));
                try
                {
                    reader.Read();

                    // Scope_Identity comes back as a numeric rather than an int, so it is parsed
                    // from text: an identity of 42 reads as "42" and CustomDataSearchID becomes
                    // 42.
                    CustomDataSearchID = int.Parse(reader["CustomDataSearchID"].ToString());
                }
                finally
                {
					if (reader != null) reader.Dispose();
                }

                // From here on, a second Save on this object takes the update branch.
                IsNewRow = false;
            }
            else
            {
                // Writes every mapped column, keyed by the current CustomDataSearchID.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + 
                    " set [DisplayName]=@DisplayName, [QueryType]=@QueryType, [HttpQueryUrl]=@HttpQueryUrl, [DatabaseQueryConnection]=@DatabaseQueryConnection, [DatabaseQueryText]=@DatabaseQueryText where [CustomDataSearchID] = @CustomDataSearchID", 
                    new SqlParameter("@DisplayName", DisplayName),
                    new SqlParameter("@QueryType", QueryType),
                    new SqlParameter("@HttpQueryUrl", HttpQueryUrl),
                    new SqlParameter("@DatabaseQueryConnection", DatabaseQueryConnection),
                    new SqlParameter("@DatabaseQueryText", DatabaseQueryText),
                    new SqlParameter("@CustomDataSearchID", CustomDataSearchID));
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
                    // Locking the shared ensureNoOtherSaves object makes inserts that take this
                    // lock run one at a time within the process. The new ID is then read from the
                    // same command right after it executes.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName +
                            " (DisplayName, QueryType, HttpQueryUrl, DatabaseQueryConnection, DatabaseQueryText) values (@DisplayName, @QueryType, @HttpQueryUrl, @DatabaseQueryConnection, @DatabaseQueryText)", conn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.Add("@DisplayName", DisplayName);
                        cmd.Parameters.Add("@QueryType", QueryType);
                        cmd.Parameters.Add("@HttpQueryUrl", HttpQueryUrl);
                        cmd.Parameters.Add("@DatabaseQueryConnection", DatabaseQueryConnection);
                        cmd.Parameters.Add("@DatabaseQueryText", DatabaseQueryText); 

                        cmd.ExecuteNonQuery();
                        // InsertId is converted to int, so the generated key must fit in an int.
                        CustomDataSearchID = Convert.ToInt32(cmd.InsertId);
                    }
                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName +
                        " set DisplayName=@DisplayName, QueryType=@QueryType, HttpQueryUrl=@HttpQueryUrl, DatabaseQueryConnection=@DatabaseQueryConnection, DatabaseQueryText=@DatabaseQueryText where CustomDataSearchID = @CustomDataSearchID", conn);
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
                    
                    cmd.Parameters.Add("@DisplayName", DisplayName);
                    cmd.Parameters.Add("@QueryType", QueryType);
                    cmd.Parameters.Add("@HttpQueryUrl", HttpQueryUrl);
                    cmd.Parameters.Add("@DatabaseQueryConnection", DatabaseQueryConnection);
                    cmd.Parameters.Add("@DatabaseQueryText", DatabaseQueryText); 

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Cleanup runs in finally, so the connection is closed even when Open or the query
                // throws.
                if (cmd != null) cmd.Dispose();

                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns false when no row matches or when the configured type is neither SqlServer nor
        /// MySQLDirect; the flags are cleared in every case. Get is the caller in this class.
        /// </summary>
        private bool Load(int CustomDataSearchID_In)
        {
            bool rValue = false;
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    rValue = Load_SQL(CustomDataSearchID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    rValue = Load_MySQLDirect(CustomDataSearchID_In);
            }

            ClearChangedFlags();
            return rValue;
        }

        private bool Load_SQL(int CustomDataSearchID_In)
        {
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [CustomDataSearchID] = @CustomDataSearchID",
                new SqlParameter("@CustomDataSearchID", CustomDataSearchID_In));
            try
            {
                // With no row, it returns before Clear, so the object's current values stay as
                // they were; the finally block still disposes the reader.
                if (!reader.Read())
                    return false;

                // Clear resets every field first; FillRow then overwrites them and marks the row
                // as existing.
                Clear();

                FillRow(reader);

            }
            finally
            {
				if (reader != null) reader.Dispose();
            }


            return true;
        }

        private bool Load_MySQLDirect(int CustomDataSearchID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;


            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where CustomDataSearchID = @CustomDataSearchID", conn);
                cmd.CommandType = CommandType.Text;

                FillMySQLParams(cmd, new MySqlParameter("@CustomDataSearchID", CustomDataSearchID_In));
                reader = cmd.ExecuteReader();
                // With no matching row, it returns false and leaves the fields untouched, as the
                // SQL Server path does.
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
                    reader.Dispose();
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
        /// Returns null, not an empty entity, when no row has this ID.
        /// </summary>
        public static CustomDataSearchEntity Get(int CustomDataSearchID_In)
        {
            CustomDataSearchEntity tmpClass = new CustomDataSearchEntity();
            if (!tmpClass.Load(CustomDataSearchID_In))
                tmpClass = null;

            return tmpClass;
        }

        /// <summary>
        /// Does the same lookup as Get but through GetItemFromQuery, whose MySQL path converts the
        /// SqlParameter. It returns null when no row matches.
        /// </summary>
        public static CustomDataSearchEntity GetByCustomDataSearchID(int CustomDataSearchID_In)
        {
            return GetItemFromQuery("select * from " + TableName + " where CustomDataSearchID = @id", new SqlParameter("@id", CustomDataSearchID_In));
        }
        

        public void FillRow(IDataReader reader)
        {
            // The MySQL branch turns DBNull into 0 or an empty string and converts values through
            // Convert, so an integer column of a different width still loads.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val;
				val = reader["CustomDataSearchID"];
				if (val == DBNull.Value)
				{
					CustomDataSearchID = 0;
				}
				else
				{
                    CustomDataSearchID = Convert.ToInt32(val);
                }
				val = reader["DisplayName"];
				if (val == DBNull.Value)
				{
					DisplayName = string.Empty;
				}
				else
				{
                    DisplayName = val.ToString();
                }
				val = reader["QueryType"];
				if (val == DBNull.Value)
				{
					QueryType = 0;
				}
				else
				{
                    QueryType = Convert.ToInt32(val);
                }
				val = reader["HttpQueryUrl"];
				if (val == DBNull.Value)
				{
					HttpQueryUrl = string.Empty;
				}
				else
				{
                    HttpQueryUrl = val.ToString();
                }
				val = reader["DatabaseQueryConnection"];
				if (val == DBNull.Value)
				{
					DatabaseQueryConnection = string.Empty;
				}
				else
				{
                    DatabaseQueryConnection = val.ToString();
                }
				val = reader["DatabaseQueryText"];
				if (val == DBNull.Value)
				{
					DatabaseQueryText = string.Empty;
				}
				else
				{
                    DatabaseQueryText = val.ToString();
                }
			}
            else //SQL Server
            {
				// SQL Server values are cast directly, so each column must be non-null and hold
				// exactly an int or a string; a DBNull throws InvalidCastException.
				CustomDataSearchID = (int)reader["CustomDataSearchID"];				DisplayName = (string)reader["DisplayName"];				QueryType = (int)reader["QueryType"];				HttpQueryUrl = (string)reader["HttpQueryUrl"];				DatabaseQueryConnection = (string)reader["DatabaseQueryConnection"];				DatabaseQueryText = (string)reader["DatabaseQueryText"];
			}

            // Marks the entity as an existing row so that Save updates it, and clears the flags
            // raised by the setters above.
            IsNewRow = false;

            ClearChangedFlags();
        }
        /// <summary>
        /// Takes SqlParameter even for MySQL, where the MySQL variant converts them. Any type other
        /// than MySQLDirect takes the SQL Server path.
        /// </summary>
        public static List<CustomDataSearchEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    return GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);

                return GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
        }

        public static List<CustomDataSearchEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataSearchEntity> rValue = new List<CustomDataSearchEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    CustomDataSearchEntity tmpATTClass = new CustomDataSearchEntity();
                    tmpATTClass.FillRow(reader);
                    // Each extra name must be a column in the result set; reader[s] copies its raw
                    // value, DBNull included, into htExtras.
                    foreach (string s in extras)
                        tmpATTClass.htExtras[s] = reader[s];
                    rValue.Add(tmpATTClass);
                }
            }
            return rValue;
        }

        public static List<CustomDataSearchEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataSearchEntity> rValue = new List<CustomDataSearchEntity>();

            // convert query and parameters for MySQL
            DataLayerGenerator_Settings.ConvertedMySqlDirectData cd = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                // Both the command text and the parameters come from the converted result, not
                // from the arguments as passed.
                cmd = new MySqlCommand(cd.query, conn);
                cmd.CommandType = CommandType.Text;

                FillMySQLParams(cmd, cd.parameters);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {

                    CustomDataSearchEntity tmpClass = new CustomDataSearchEntity();

                    tmpClass.FillRow(reader);

                    foreach (string s in extras)
                        tmpClass.htExtras[s] = reader[s];

                    rValue.Add(tmpClass);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
					reader.Dispose();
                }

                if (cmd != null) cmd.Dispose();

                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return rValue;
        }

        public static List<CustomDataSearchEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    return GetListFromQuery_MySQLDirect(query, extras, parameters);

                return GetListFromQuery_SQL(query, extras, parameters);
            }
        }

        /// <summary>
        /// Reads every row of the query and keeps only the first, so a query that matches many rows
        /// still loads all of them.
        /// </summary>
        public static CustomDataSearchEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CustomDataSearchEntity> rValues = new List<CustomDataSearchEntity>();
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        rValues = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
                        rValues = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }

			// The list starts empty, so an unhandled database type returns null, just as a query
			// with no rows does.
			if (rValues.Count == 0) return null;

			return rValues[0];
        }

		public static List<CustomDataSearchEntity> GetAll()
		{
			return GetAll(null);
        }

		/// <summary>
		/// orderby is appended to the SQL text as given: "DisplayName desc" yields "select * from
		/// &lt;table&gt; order by DisplayName desc", and null or empty adds no ordering.
		/// </summary>
		public static List<CustomDataSearchEntity> GetAll(string orderby)
		{
            string ob = "";
            if (!string.IsNullOrEmpty(orderby))
                ob = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + ob);
		}

        public static Dictionary<int, CustomDataSearchEntity> GetDictionary()
        {
            Dictionary<int, CustomDataSearchEntity> dat = new Dictionary<int,CustomDataSearchEntity>();
            List<CustomDataSearchEntity> customdatasearchsList = GetAll();
            foreach (CustomDataSearchEntity customdatasearch in customdatasearchsList)
            {
                // Indexer assignment keeps the last entity for a repeated ID instead of throwing.
                dat[customdatasearch.CustomDataSearchID] = customdatasearch;
            }
            return dat;
        }
        /// <summary>
        /// Turns a zero-based page into a row offset: pageindex 2 with pagesize 10 skips 20 rows
        /// and takes 10.
        /// </summary>
        public static List<CustomDataSearchEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// select, from, where and orderby are inserted into the SQL as text, and parms are passed
        /// to both the count query and the row query.
        /// </summary>
        public static List<CustomDataSearchEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            // orderby is required on both paths, because ranged queries and the in-memory cut both
            // depend on a stable order.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            List<SqlParameter> parameters = new List<SqlParameter>(parms);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);

            // When ConvertToRangedQuery returns text, the database does the paging, and a separate
            // count(*) over the same from and where fills totalItems.
            string theQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(theQuery))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);

                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
                return GetListFromQuery(theQuery, parameters.ToArray());
            }
            else
            {

                // Otherwise every matching row is loaded in order and the range is cut from that
                // list in memory.
                sb.Length = 0;
                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    sb.AppendFormat("order by {0} ", orderby);

                List<CustomDataSearchEntity> tmpClassList = new List<CustomDataSearchEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));

                int start = skip;
                // Example: with 25 rows, skip 30 returns an empty list here before totalItems is
                // assigned, so totalItems stays 0.
                if (start >= tmpClassList.Count)
                    return new List<CustomDataSearchEntity>();

                // Example: with 25 rows, skip 20 and take 10, start is 20 and maxnum is
                // Math.Min(10, 5) = 5, so rows 20 to 24 are returned and totalItems is 25.
                int maxnum = Math.Min(take, tmpClassList.Count - start);

                List<CustomDataSearchEntity> rValue = new List<CustomDataSearchEntity>();
                rValue.AddRange(tmpClassList.GetRange(start, maxnum));

                totalItems = tmpClassList.Count;
                return rValue;
            }
        }

	}

}
