/*
 * Maps rows of the CannedCategories table to entity objects and back, for SQL Server or a direct
 * MySQL connection as selected in DataLayerGenerator_Settings. Reads go through GetListFromQuery
 * and its variants, which pick the database-specific reader and fill one CannedCategoryEntity per
 * row with FillRow. GetAll, GetItemFromQuery, the SelectBy methods and the paging methods feed
 * into these, while Get loads one row through Load. Save inserts or updates depending on IsNewRow,
 * which FillRow and a successful insert set to false. A parent ID of 0 is written as NULL and NULL
 * is read back as 0.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using EvbeDex;
using CoreLab.MySql;

namespace BridaNix.Data
{
    //
    // This object is the datalayer encapsulation for the table CannedCategories.
    //
    [Serializable]
    public class CannedCategoryEntityBase : EntityBase
    {
        /// <summary>
        /// Chooses insert or update in Save. It stays true for objects created in code, and only
        /// FillRow, a successful insert or Clear change it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        /// <summary>
        /// Extra values keyed by column name without regard to case, filled by the list queries
        /// from their extras argument and by AddCustomField.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #region Public const fields
        public const int DBNOKEY = 0;
        #endregion
        #region Public static properties
        /// <summary>
        /// SQL Server gets the bracketed name in the dbo schema; other databases get the bare
        /// prefixed name. Every query in this class is built on it.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "CannedCategories]";
                }
                else
                {
                    return Constants.DBPrefix + "CannedCategories";
                }
            }
        }
        #endregion

        #region DB Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CannedCategoryID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CannedCategoryID = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CannedCategoryID_Parent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CannedCategoryID_Parent = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CategoryName = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CategoryName = false;

        ///<summary>
        ///Property for CannedCategoryID
        ///Represents a database column in the CannedCategories table.
        ///</summary>
        public int CannedCategoryID
        {
            [DebuggerStepThrough]
            get { return _CannedCategoryID; }
            [DebuggerStepThrough]
            set
            {
                // The flag is set only when the value really changes, and stays set until
                // ClearChangedFlags runs.
                if (value != _CannedCategoryID)
                {
                    changeFlag_CannedCategoryID = true;
                }
                _CannedCategoryID = value;
            }
        }
        ///<summary>
        ///Property for CannedCategoryID_Parent
        ///Represents a database column in the CannedCategories table.
        ///</summary>
        public int CannedCategoryID_Parent
        {
            [DebuggerStepThrough]
            get { return _CannedCategoryID_Parent; }
            [DebuggerStepThrough]
            set
            {
                if (value != _CannedCategoryID_Parent)
                {
                    changeFlag_CannedCategoryID_Parent = true;
                }
                _CannedCategoryID_Parent = value;
            }
        }
        ///<summary>
        ///Property for CategoryName
        ///Represents a database column in the CannedCategories table.
        ///</summary>
        public string CategoryName
        {
            [DebuggerStepThrough]
            get { return _CategoryName; }
            [DebuggerStepThrough]
            set
            {
                // The flag check comes first, so once the name is marked changed no further string
                // comparison is made.
                if (! changeFlag_CategoryName && value != _CategoryName)
                {
                    changeFlag_CategoryName = true;
                }
                _CategoryName = value;
            }
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// Retrieves a comma-separated list of column names as specified
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            // With "c" this gives
            // "c.[CannedCategoryID],c.[CannedCategoryID_Parent],c.[CategoryName]", and with null
            // or empty the names have no prefix. The brackets are SQL Server syntax.
            return String.Format("{0}[CannedCategoryID],{0}[CannedCategoryID_Parent],{0}[CategoryName]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
        #endregion

        #region Custom Field functionality

        /// <summary>
        /// Retrieves a custom field dynamically set or retrieved through a query as specified
        /// </summary>
        /// <param name="fieldName">The field to retrieve</param>
        public object GetCustomField(string fieldName)
        {
            object val;
            // A name that was never set returns null, because TryGetValue leaves val at its
            // default.
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }

        /// <summary>
        /// Sets a custom field on this Entity
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <param name="fieldValue">Value of the field</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

        #endregion

        #region Public methods
        public void Clear()
        {
            // These assignments go through the setters and may set change flags, which is why the
            // flags are cleared afterwards.
            this.CannedCategoryID = 0;
            this.CannedCategoryID_Parent = 0;
            this.CategoryName = String.Empty;
    
            ClearChangedFlags();
            // After Clear, a Save inserts a new row instead of updating the old one.
            IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            this.changeFlag_CannedCategoryID = false;
            this.changeFlag_CannedCategoryID_Parent = false;
            this.changeFlag_CategoryName = false;
        }

        /// <summary>
        /// Helper method for filling parameters for a MySQLCommand
        /// Verifies that the parameter collection is not null and adds the parameter
        /// so that other "new"s are not needed
        /// </summary>
        /// <param name="cmd">The command to add to</param>
        /// <param name="ps">The parameters to add</param>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null parameter array adds nothing, so callers may pass no parameters at all.
            if (ps != null)
            {
                foreach (MySqlParameter p in ps)
                {
                    cmd.Parameters.Add(p);
                }
            }
        }
        /// <summary>
        ///  This will delete this CannedCategoryEntityBase instance from the datastore.
        /// </summary>
        protected static void Delete(int CannedCategoryID_In)
        {
            // Used by CannedCategoryEntity.DeleteCategory after its children and replies have been
            // moved.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CannedCategoryID=@cannedcategoryid", new SqlParameter("@cannedcategoryid", CannedCategoryID_In));
        }

        /// <summary>
        ///  This will save a CannedCategoryEntityBase instance.
        /// </summary>
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                // A database type other than these two saves nothing, but the change flags below
                // are still cleared.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }
                // Cleared after the save so that the flags only describe edits made since the last
                // write.
                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert and the Scope_Identity select run in one batch, so the reader returns
                // the ID generated by this insert. A parent of 0 goes in as NULL.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([CannedCategoryID_Parent], [CategoryName]) values (@CannedCategoryID_Parent, @CategoryName);  select Scope_Identity() as CannedCategoryID;",
                    CannedCategoryID_Parent == 0 ? new SqlParameter("@CannedCategoryID_Parent", DBNull.Value) : new SqlParameter("@CannedCategoryID_Parent", CannedCategoryID_Parent),
                    new SqlParameter("@CategoryName", CategoryName)))
                {
                    reader.Read();
                    // Scope_Identity comes back as a decimal, so the value is turned into text and
                    // parsed as an int rather than cast.
                    this.CannedCategoryID = int.Parse(reader["CannedCategoryID"].ToString());
                }
                // Later saves of this object become updates of the row just created.
                IsNewRow = false;
            }
            else
            {
                // Every column is written on update, whatever the change flags say. The row is
                // found by CannedCategoryID.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [CannedCategoryID_Parent]=@CannedCategoryID_Parent, [CategoryName]=@CategoryName where [CannedCategoryID] = @CannedCategoryID",
                    CannedCategoryID_Parent == 0 ? new SqlParameter("@CannedCategoryID_Parent", DBNull.Value) : new SqlParameter("@CannedCategoryID_Parent", CannedCategoryID_Parent),
                    new SqlParameter("@CategoryName", CategoryName),
                    new SqlParameter("@CannedCategoryID", CannedCategoryID)
                    );
            }
        }

        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand command = null;
            try
            {
                if (IsNewRow)
                {
                    // The shared lock holds the insert and the read of InsertId together, so
                    // inserts that take this lock cannot interleave with it.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        command = new MySqlCommand("insert into " + TableName + " (CannedCategoryID_Parent, CategoryName) values (@CannedCategoryID_Parent, @CategoryName)", conn);
                        command.CommandType = CommandType.Text;
                        if (CannedCategoryID_Parent == 0)
                        {
                            command.Parameters.Add("@CannedCategoryID_Parent", DBNull.Value);
                        }
                        else
                        {
                            command.Parameters.Add("@CannedCategoryID_Parent", CannedCategoryID_Parent);
                        }
                        command.Parameters.Add("@CategoryName", CategoryName);
                        command.ExecuteNonQuery();

                        // InsertId is the auto-increment value MySQL generated for this command's
                        // insert.
                        CannedCategoryID = Convert.ToInt32(command.InsertId);
                    }
                    IsNewRow = false;
                }
                else
                {
                    // Updates open their own connection without taking the shared lock.
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    command = new MySqlCommand("update " + TableName + " set CannedCategoryID_Parent=@CannedCategoryID_Parent, CategoryName=@CategoryName where CannedCategoryID = @CannedCategoryID", conn);
                    command.CommandType = CommandType.Text;
                    command.Parameters.Add("@CannedCategoryID", CannedCategoryID);
                    if (CannedCategoryID_Parent == 0)
                    {
                        command.Parameters.Add("@CannedCategoryID_Parent", DBNull.Value);
                    }
                    else
                    {
                        command.Parameters.Add("@CannedCategoryID_Parent", CannedCategoryID_Parent);
                    }
                    command.Parameters.Add("@CategoryName", CategoryName);
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                // The finally block disposes the command and the connection whether the save
                // succeeded or threw.
                if (command != null)
                    command.Dispose();

                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
  
        }

        private bool Load(int CannedCategoryID_In)
        {
            bool ret = false;
            using (new DataLayerImpersonate())
            {
                // An unknown database type returns false, so Get then yields null.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    ret = Load_SQL(CannedCategoryID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = Load_MySQLDirect(CannedCategoryID_In);
                }
            }
            // Runs even when no row was found, leaving an untouched object with no change flags
            // set.
            ClearChangedFlags();
            return ret;
        }

        private bool Load_SQL(int CannedCategoryID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [CannedCategoryID] = @CannedCategoryID", new SqlParameter("@CannedCategoryID", CannedCategoryID_In)))
            {
                // When no row matches, the method returns before Clear, so the object keeps its
                // previous values.
                if (!reader.Read())
                {
                    return false;
                }
                // Clear resets any earlier values before FillRow reads the row.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        private bool Load_MySQLDirect(int CannedCategoryID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where CannedCategoryID = @CannedCategoryID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@CannedCategoryID", CannedCategoryID_In));
                reader = cmd.ExecuteReader();
                // A null reader or an empty result both mean no row was found.
                if (reader == null || !reader.Read())
                {
                    return false;
                }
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
                {
                    cmd.Dispose();
                }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Loads a single item by its key
        /// </summary>
        public static CannedCategoryEntity Get(int CannedCategoryID_In)
        {
            // Goes through Load and returns null when no row matches, so callers must check for
            // null.
            CannedCategoryEntity retVal = new CannedCategoryEntity();
            bool success = retVal.Load(CannedCategoryID_In);
            if (! success)
            {
                retVal = null;
            }
            return retVal;
        }

		public static CannedCategoryEntity GetByCannedCategoryID(int CannedCategoryID_In)
		{
			     // Runs through the list query path and returns the first matching row or null.
			     // Unlike Get, it never calls Load.
			     return GetItemFromQuery("select * from " + TableName + " where CannedCategoryID = @id", new SqlParameter("@id", CannedCategoryID_In));
		}

        /// <summary>
        /// Populates the object from the data reader
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            // The MySQL branch converts each value and maps NULL to 0 or an empty string. The SQL
            // Server branch casts directly, so a NULL ID or name there throws an invalid cast
            // exception, and only the parent column is allowed to be NULL.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val;

                val = reader["CannedCategoryID"];
                if (val == DBNull.Value)
                {
                    CannedCategoryID = 0;
                }
                else
                {
                    CannedCategoryID = Convert.ToInt32(val);
                }

                val = reader["CannedCategoryID_Parent"];
                if (val == DBNull.Value)
                {
                    CannedCategoryID_Parent = 0;
                }
                else
                {
                    CannedCategoryID_Parent = Convert.ToInt32(val);
                }

                val = reader["CategoryName"];
                if (val == DBNull.Value)
                {
                    CategoryName = String.Empty;
                }
                else
                {
                    CategoryName = val.ToString();
                }
            }
            else
            {
                CannedCategoryID = (int)reader["CannedCategoryID"];
                {
                    object val = reader["CannedCategoryID_Parent"];
                    if (val == DBNull.Value)
                    {
                        CannedCategoryID_Parent = 0;
                    }
                    else
                    {
                        CannedCategoryID_Parent = (int)val;
                    }
                }
                CategoryName = (string)reader["CategoryName"];
            }

            // A filled object now stands for an existing row, so Save will update it.
            IsNewRow = false;

            // The setters above marked fields as changed, so the flags are cleared to show the
            // object matches the database.
            ClearChangedFlags();
        }

        /// <summary>
        /// Returns a collection of objects
        /// </summary>
        public static List<CannedCategoryEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CannedCategoryEntity> coll;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect, SQL Server included, uses the SQL Server path.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    coll = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                }
                else
                {
                    coll = GetListFromQuery_SQL(query, new string[] {}, parameters);
                }
            }
            return coll;
        }

        /// <summary>
        /// Returns a collection of objects, using SQL Server
        /// </summary>
        public static List<CannedCategoryEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CannedCategoryEntity> coll = new List<CannedCategoryEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                
                while (reader.Read())
                {
                    CannedCategoryEntity obj = new CannedCategoryEntity();
                    obj.FillRow(reader);
                    foreach (string extra in extras)
                        obj.htExtras[extra] = reader[extra];
                    coll.Add(obj);
                }
            }
            return coll;
        }

        /// <summary>
        /// Returns a collection of objects, using MySQL Direct
        /// </summary>
        public static List<CannedCategoryEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CannedCategoryEntity> coll = new List<CannedCategoryEntity>();
            // Rewrites the query and the SqlParameters into a MySQL command text and MySQL
            // parameters before they are executed.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(data.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, data.parameters);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    CannedCategoryEntity obj = new CannedCategoryEntity();
                    obj.FillRow(reader);
                    foreach (string extra in extras)
                        obj.htExtras[extra] = reader[extra];
                    coll.Add(obj);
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
        /// Returns a collection of objects with attached extra data
        /// </summary>
        public static List<CannedCategoryEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CannedCategoryEntity> coll;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    // Same dispatch as GetListFromQuery, but the extras are passed on so their
                    // columns land in htExtras.
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        coll = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        coll = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return coll;
        }

        /// <summary>
        /// Gets an item from a single-row query
        /// </summary>
        /// <param name="query">Query to execute</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>New object or null</returns>
        public static CannedCategoryEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CannedCategoryEntity> coll = new List<CannedCategoryEntity>();
            using (new DataLayerImpersonate())
            {
                // For a database type other than these two, coll stays empty and null is returned.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        coll = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        coll = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            // The whole result is read, and only the first row is returned.
            return coll.Count == 0 ? null : coll[0];
        }

        /// <summary>
        /// Returns a collection of all of the objects
        /// </summary>
        public static List<CannedCategoryEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// Returns a collection of all of the objects with a custom order by
        /// </summary>
        /// <example>GetAll("CannedCategoryID desc");</example>
        public static List<CannedCategoryEntity> GetAll(string orderby)
        {
            string sOrderBy = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                // orderby is appended as raw SQL, for example "CannedCategoryID desc" gives
                // "select * from ... order by CannedCategoryID desc".
                sOrderBy = " order by " + orderby;
            }
            
            return GetListFromQuery("select * from " + TableName + sOrderBy);
        }

        /// <summary>
        ///  This returns a Dictionary of CannedCategoryEntity objects.
        /// </summary>
        /// <returns>Dictionary&lt;int,CannedCategoryEntity&gt;</returns>
        public static Dictionary<int, CannedCategoryEntity> GetDictionary()
        {
            Dictionary<int, CannedCategoryEntity> Dict = new Dictionary<int, CannedCategoryEntity>();
            List<CannedCategoryEntity> entities = CannedCategoryEntity.GetAll();
            foreach (CannedCategoryEntity o in entities)
            {
                // A repeated ID would overwrite the earlier entry, so the later row wins.
                Dict[o.CannedCategoryID] = o;
            }
            return Dict;
        }

        /// <summary>
        /// Gets a page (zero-bound pageindex) of records as a list, a total items can also be specified
        /// </summary>
        public static List<CannedCategoryEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Page indexes start at zero: page 2 with size 10 skips 20 rows and takes 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Gets a range (skip r (or skip index in paging sense), take n) of records as a list, a total items can also be specified
        /// </summary>
        public static List<CannedCategoryEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            // Both the ranged query and the in-memory fallback depend on a fixed order, so orderby
            // is required.
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }

            List<SqlParameter> parameters = new List<SqlParameter>(parms);

            //Build a complete query

            StringBuilder sb = new StringBuilder();
            // select, from and where are inserted as raw SQL; only the parms are passed as
            // parameters.
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }

			// When DataLayerShortcut can turn the query into a database-side range, the count and
			// the page are fetched with two separate queries.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (! String.IsNullOrEmpty(where))
				{
					sb.AppendFormat("where {0} ", where);
				}
				// The count uses the same from and where clauses and the same parameters, so
				// totalItems covers all matching rows, not just this range.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());

				return GetListFromQuery(rangedQuery, parameters.ToArray());
			}

            // Fallback when no ranged query is available: the full ordered result is loaded and
            // sliced in memory.
            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }
            if (!String.IsNullOrEmpty(orderby))
            {
                sb.AppendFormat("order by {0} ", orderby);
            }

            //First get the entire list result set
            List<CannedCategoryEntity> bigList = new List<CannedCategoryEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));

            //Then chop it up to get our page
            int startIndex = skip;

            //Do the paging math
            if (startIndex >= bigList.Count)
            {
                // A skip at or past the end returns an empty list and leaves totalItems at 0.
                return new List<CannedCategoryEntity>();
            }
            // Takes no more rows than remain: with 25 rows, skip 20 and take 10, count is min(10,
            // 5) = 5, which returns rows 20 to 24 with totalItems 25.
            int count = Math.Min(take, bigList.Count - startIndex);
            List<CannedCategoryEntity> smallerList = new List<CannedCategoryEntity>();

            //Get the paged range
            smallerList.AddRange(bigList.GetRange(startIndex, count));

            //Get the total items
            totalItems = bigList.Count;

            return smallerList;
        }
        #endregion
        #region Generated SelectBy* methods
        public static List<CannedCategoryEntity> GetByCannedCategoryID_Parent(int CannedCategoryID_Parent_In)
        {
            // Rows saved through this class with parent 0 hold NULL, and "= @id" never matches
            // NULL, so passing 0 does not return root categories.
            return GetListFromQuery("select * from " + TableName + " where CannedCategoryID_Parent = @id", new SqlParameter("@id", CannedCategoryID_Parent_In));
        }
        public static List<CannedCategoryEntity> GetByCannedCategoryID_Parent(int CannedCategoryID_Parent_In, string orderBy)
        {
            // orderBy is appended as raw SQL after the parameterized filter.
            return GetListFromQuery("select * from " + TableName + " where CannedCategoryID_Parent = @id order by " + orderBy, new SqlParameter("@id", CannedCategoryID_Parent_In));
        }
        #endregion
    }
}
