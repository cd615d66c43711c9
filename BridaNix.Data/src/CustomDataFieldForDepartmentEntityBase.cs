/*
 * Maps one row of the CustomDataFieldsForDepartments table to an entity. The row is identified by
 * the pair DepartmentID and CustomFieldID and holds a DataContent string. Every load, save and
 * list call checks DataLayerGenerator_Settings.type and takes either a SQL Server path through
 * SqlHelper or a direct MySQL path that opens its own connection. FillRow is the shared step that
 * copies a reader row into an entity and marks it as already stored. IsNewRow then decides whether
 * Save inserts or updates. Extra result columns named by the caller are kept in a case-insensitive
 * dictionary. The paging helpers prefer a ranged query from DataLayerShortcut and fall back to
 * slicing the full result in memory.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using Microsoft.ApplicationBlocks.Data;

using System.Diagnostics;

using CoreLab.MySql;


namespace BridaNix.Data
{
    [Serializable]
    public class CustomDataFieldForDepartmentEntityBase : EntityBase
    {
        #region DataMembers
        /// <summary>
        /// Zero is also what Clear sets both key columns to.
        /// </summary>
        public const int DBNOKEY = 0;
        #region DepartmentID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _DepartmentID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DepartmentID;
        #endregion
        #region CustomFieldID

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CustomFieldID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomFieldID;
        #endregion
        #region DataContent

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _DataContent = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DataContent;
        #endregion
        #endregion
        /// <summary>
        /// True after construction and after Clear. It becomes false once FillRow runs or an insert
        /// completes, and it makes Save choose between insert and update.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// SQL Server gets a bracketed, dbo-qualified name. Every other database type, MySQLDirect
        /// included, gets the bare prefixed name.
        /// </summary>
        public static string TableName
        {
            get
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    default:
                        {
                            return Constants.DBPrefix + "CustomDataFieldsForDepartments";
                        }
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        {
                            return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsForDepartments" + "]";
                        }
                }
            }
        }

        /// <summary>
        /// Holds extra result columns by name, ignoring case, so "Foo" and "foo" are the same
        /// entry. Save writes only the three table columns, so nothing stored here is persisted.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);


        #region Column Properties
        public int DepartmentID
        {
            [DebuggerStepThrough()]
            get { return _DepartmentID; }
            [DebuggerStepThrough()]
            set
            {
                // A flag is raised only when the value actually changes. It stays raised until
                // ClearChangedFlags, even if the original value is set back.
                if (value != _DepartmentID)
                    changeFlag_DepartmentID = true;
                _DepartmentID = value;
            }
        }
        public int CustomFieldID
        {
            [DebuggerStepThrough()]
            get { return _CustomFieldID; }
            [DebuggerStepThrough()]
            set
            {
                if (value != _CustomFieldID)
                    changeFlag_CustomFieldID = true;
                _CustomFieldID = value;
            }
        }
        public string DataContent
        {
            [DebuggerStepThrough()]
            get { return _DataContent; }
            [DebuggerStepThrough()]
            set
            {
                // Works like the other setters. The leading flag check only skips the string
                // comparison once the flag is already raised.
                if (!changeFlag_DataContent && value != _DataContent)
                    changeFlag_DataContent = true;
                _DataContent = value;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// With "t" this gives "t.[DepartmentID],t.[CustomFieldID],t.[DataContent]". With null or
        /// "" it gives the bracketed names with no prefix.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Concat(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[DepartmentID],", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[CustomFieldID],", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".", "[DataContent]");
        }

        /// <summary>
        /// Returns null when the name is absent, because TryGetValue leaves the out value at its
        /// default.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object obj;
            htExtras.TryGetValue(fieldName, out obj);
            return obj;
        }

        /// <summary>
        /// Overwrites any earlier value stored under the same name, ignoring case.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        /// The property setters raise change flags, so ClearChangedFlags has to run after them.
        /// Resetting IsNewRow makes the next Save insert.
        /// </summary>
        public void Clear()
        {
            DepartmentID = 0;
            CustomFieldID = 0;
            DataContent = string.Empty;
            ClearChangedFlags();

            IsNewRow = true;
        }
        /// <summary>
        /// Save writes all three columns whatever these flags say. Save, Load and FillRow each
        /// reset them afterwards.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_DepartmentID = false;
            changeFlag_CustomFieldID = false;
            changeFlag_DataContent = false;
        }
        /// <summary>
        /// A null parameter array adds nothing and is not an error.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
        /// <summary>
        /// The parameters are SqlParameter objects handed to DataLayerShortcut, whatever backend is
        /// configured.
        /// </summary>
        protected static void Delete(int DepartmentID_In, int CustomFieldID_In)
        {
            string query = "delete from " + TableName + " where DepartmentID=@departmentid and CustomFieldID=@customfieldid";
            DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@departmentid", DepartmentID_In), new SqlParameter("@customfieldid", CustomFieldID_In));
        }

        /// <summary>
        /// The impersonation object stays in scope for the whole write and is disposed at the end.
        /// For a database type other than the two handled, no statement runs, but the flags are
        /// still cleared.
        /// </summary>
        public virtual void Save()
        {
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
                ClearChangedFlags();
            }
        }
        protected void Save_SQL()
        {
            SqlDataReader reader;
            // On SQL Server the insert runs through a reader that is read once and disposed.
            if (IsNewRow)
            {
                // perform insert
                reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([DepartmentID], [CustomFieldID], [DataContent]) values (@DepartmentID, @CustomFieldID, @DataContent)", new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@DataContent", DataContent));
                try
                {
                    reader.Read();
                }
                finally
                {
                    if (reader != null)
                        reader.Dispose();
                }
                // This is reached only if the insert did not throw, so a failed insert leaves
                // IsNewRow true and a retry inserts again.
                IsNewRow = false;
            }
            else
            {
                // perform UPDATE query
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [DataContent]=@DataContent where [DepartmentID] = @DepartmentID and [CustomFieldID] = @CustomFieldID", new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@DataContent", DataContent));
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
                    // Inserts are serialized within this process on a shared lock object. Updates
                    // below take no lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (DepartmentID, CustomFieldID, DataContent) values (@DepartmentID, @CustomFieldID, @DataContent)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@DepartmentID", DepartmentID);
                        cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                        cmd.Parameters.Add("@DataContent", DataContent);
                        cmd.ExecuteNonQuery();
                    }

                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName + " set DataContent=@DataContent where DepartmentID = @DepartmentID and CustomFieldID = @CustomFieldID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@DepartmentID", DepartmentID);
                    cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
                    cmd.Parameters.Add("@DataContent", DataContent);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs on both success and exception. The command is disposed before its
                // connection is closed.
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns false when no row matches or when the database type is neither backend. Change
        /// flags are cleared in every case.
        /// </summary>
        private bool Load(int DepartmentID_In, int CustomFieldID_In)
        {
            bool result = false;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        result = Load_SQL(DepartmentID_In, CustomFieldID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        result = Load_MySQLDirect(DepartmentID_In, CustomFieldID_In);
                        break;
                }
            }
            ClearChangedFlags();
            return result;
        }
        private bool Load_SQL(int DepartmentID_In, int CustomFieldID_In)
        {
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [DepartmentID] = @DepartmentID and [CustomFieldID] = @CustomFieldID", new SqlParameter("@DepartmentID", DepartmentID_In), new SqlParameter("@CustomFieldID", CustomFieldID_In));
            try
            {
                // Returning inside the try still runs the finally block, so the reader is disposed
                // either way.
                if (!reader.Read())
                    return false;

                // Clear first resets every field and IsNewRow, and FillRow then overwrites them
                // from the row and marks it as stored.
                Clear();
                FillRow(reader);
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
            return true;
        }
        private bool Load_MySQLDirect(int DepartmentID_In, int CustomFieldID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where DepartmentID = @DepartmentID and CustomFieldID = @CustomFieldID", conn);
                cmd.CommandType = CommandType.Text;
                CustomDataFieldForDepartmentEntityBase.FillMySQLParams(cmd, new MySqlParameter("@DepartmentID", DepartmentID_In), new MySqlParameter("@CustomFieldID", CustomFieldID_In));
                reader = cmd.ExecuteReader();
                // When there is no reader or no row the method returns false before Clear runs, so
                // the entity keeps its prior values.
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
        /// Returns null instead of an empty entity when Load finds nothing. The object built is the
        /// derived entity type.
        /// </summary>
        public static CustomDataFieldForDepartmentEntity Get(int DepartmentID_In, int CustomFieldID_In)
        {
            CustomDataFieldForDepartmentEntity item = new CustomDataFieldForDepartmentEntity();
            if (!item.Load(DepartmentID_In, CustomFieldID_In))
                item = null;
            return item;
        }
        /// <summary>
        /// The MySQL branch uses Convert and maps DBNull to 0 or an empty string. The SQL Server
        /// branch casts directly, so it needs non-null int and string values in all three columns.
        /// </summary>
        public void FillRow(System.Data.IDataReader reader)
        {
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object obj;
                obj = reader["DepartmentID"];
                if (obj == DBNull.Value)
                    this.DepartmentID = 0;
                else
                    this.DepartmentID = Convert.ToInt32(obj);
                obj = reader["CustomFieldID"];
                if (obj == DBNull.Value)
                    this.CustomFieldID = 0;
                else
                    this.CustomFieldID = Convert.ToInt32(obj);
                obj = reader["DataContent"];
                if (obj == DBNull.Value)
                    this.DataContent = string.Empty;
                else
                    this.DataContent = obj.ToString();
            }
            else
            {
                this.DepartmentID = (int)reader["DepartmentID"];
                this.CustomFieldID = (int)reader["CustomFieldID"];
                this.DataContent = (string)reader["DataContent"];
            }
            // The setters above raised change flags. After marking the row as stored, they are
            // cleared so a freshly read entity shows no changes.
            IsNewRow = false;
            ClearChangedFlags();
        }
        /// <summary>
        /// Get a list of CustomDataFieldForDepartmentEntity objects based on the query sent in. This is for any queries. Typically you will want to just generate your own query in your Entity class
        /// </summary>
        /// <param name="query">The non-empty query to use</param>
        public static List<CustomDataFieldForDepartmentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CustomDataFieldForDepartmentEntity> items;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect takes the SQL Server path. No extra columns are
                // captured.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                    items = GetListFromQuery_SQL(query, new string[0], parameters);
            }
            return items;
        }

        /// <summary>
        /// Get a list of CustomDataFieldForDepartmentEntity objects based on the query sent in. This is for any queries. Typically you will want to just generate your own query in your Entity class. This version assumes SQL Server.
        /// </summary>
        /// <param name="query">The non-empty query to use</param>
        public static List<CustomDataFieldForDepartmentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldForDepartmentEntity> items = new List<CustomDataFieldForDepartmentEntity>();
            // The using block disposes the reader even if FillRow or an extra column read throws.
            // Every name in extras has to exist as a column in the result.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    CustomDataFieldForDepartmentEntity item = new CustomDataFieldForDepartmentEntity();
                    item.FillRow(reader);
                    foreach (string e in extras)
                        item.htExtras[e] = reader[e];
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Get a list of CustomDataFieldForDepartmentEntity objects based on the query sent in. This is for any queries. Typically you will want to just generate your own query in your Entity class. This version assumes MySQLDirect.
        /// </summary>
        /// <param name="query">The non-empty query to use</param>
        public static List<CustomDataFieldForDepartmentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldForDepartmentEntity> items = new List<CustomDataFieldForDepartmentEntity>();
            // Builds the MySQL form of the query text and parameters from the SqlParameter list.
            // The returned query and parameters are the ones used below.
            var data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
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
                    CustomDataFieldForDepartmentEntity item = new CustomDataFieldForDepartmentEntity();
                    item.FillRow(reader);
                    // Extra column values are copied as the reader returns them, DBNull included.
                    foreach (string e in extras)
                        item.htExtras[e] = reader[e];
                    items.Add(item);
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
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return items;
        }

        /// <summary>
        /// Get a list of CustomDataFieldForDepartmentEntity objects based on the query sent in.
        /// </summary>
        /// <param name="query">The non-empty query to use</param>
        public static List<CustomDataFieldForDepartmentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            // Works like GetListFromQuery but copies the named extra columns into each entity,
            // where GetCustomField can read them.
            List<CustomDataFieldForDepartmentEntity> items;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    items = GetListFromQuery_MySQLDirect(query, extras, parameters);
                else
                    items = GetListFromQuery_SQL(query, extras, parameters);
            }
            return items;
        }
        /// <summary>
        /// Get a single CustomDataFieldForDepartmentEntity based on the query sent in. Will return null if the query returns no rows.
        /// </summary>
        /// <param name="query">The non-empty query to use</param>
        public static CustomDataFieldForDepartmentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // Reads every matching row and returns only the first. For a database type that is
            // neither backend, the list stays empty and null is returned.
            List<CustomDataFieldForDepartmentEntity> list = new List<CustomDataFieldForDepartmentEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            if (list.Count == 0)
                return null;
            return list[0];
        }
        public static List<CustomDataFieldForDepartmentEntity> GetAll()
        {
            // The cast picks the string overload. A null order means no order clause.
            return GetAll((string)null);
        }
        public static List<CustomDataFieldForDepartmentEntity> GetAll(string orderby)
        {
            string ob = "";
            if (!string.IsNullOrEmpty(orderby))
                ob = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + ob);
        }

        /// <summary>
        /// Get a given number of pages using the inputted where clause based on the inputted pageindex and pagesize
        /// </summary>
        /// <param name="pageindex">The index of the page you are on</param>
        /// <param name="pagesize">The number of items per page</param>
        /// <param name="select">What you would like to be selected on (i.e. ActiveTicket_id,StatusId,CreatedDate)</param>
        /// <param name="from">What would you like to select from (i.e. TableName or QueueView)</param>
        /// <param name="orderby">What would you like to order by (i.e. ActiveTicket_id)</param>
        /// <param name="where">What would you like the where to contain (i.e. StatusID = @statusid)</param>
        /// <param name="parms">SqlParameter objects that you must pass inline if you use any @ variables in the previous statements, such as new SqlParameter('@statusid',Entity.Constants.STATUSID_OPEN)</param>
        /// <returns>List of CustomDataFieldForDepartmentEntity objects</returns>
        public static List<CustomDataFieldForDepartmentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex starts at zero. Page 2 with pagesize 10 skips 20 rows and takes the next
            // 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Get a given range from a custom query.
        /// </summary>
        public static List<CustomDataFieldForDepartmentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // totalItems is set before any exit, so a throw or an early empty return still leaves
            // it at 0.
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }

            // One copy of the caller's parameters feeds both the count query and the data query,
            // so both must use the same @ names.
            List<SqlParameter> tempParams = new List<SqlParameter>(parms);
            System.Text.StringBuilder query = new System.Text.StringBuilder();
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
            // A non-empty result means the database can return just the range. The total then
            // comes from a separate count query using the same from and where text.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            if (!String.IsNullOrEmpty(rangedQuery))
            {
                query.Length = 0;
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), tempParams.ToArray());
                return GetListFromQuery(rangedQuery, tempParams.ToArray());
            }
            else
            {
                // Otherwise every matching row is loaded in order and sliced in memory.
                query.Length = 0;
                query.AppendFormat("select {1} from {0} ", from, select);
                if (!String.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby)) query.AppendFormat("order by {0} ", orderby);

                List<CustomDataFieldForDepartmentEntity> fullList = new List<CustomDataFieldForDepartmentEntity>(GetListFromQuery(query.ToString(), tempParams.ToArray()));
                int indexToStartRange = skip;
                // When skip is past the end, an empty list comes back and totalItems stays 0.
                if (indexToStartRange >= fullList.Count) return new List<CustomDataFieldForDepartmentEntity>();
                // With 25 rows, skip 20 and take 10, this returns min(10, 25 - 20) = 5 items, and
                // totalItems becomes 25.
                int itemsToReturn = Math.Min(take, fullList.Count - indexToStartRange);
                List<CustomDataFieldForDepartmentEntity> toReturn = new List<CustomDataFieldForDepartmentEntity>();
                toReturn.AddRange(fullList.GetRange(indexToStartRange, itemsToReturn));
                totalItems = fullList.Count;
                return toReturn;
            }
        }



        #region AutoGen Accessors
        /// <summary>
        /// The filter value goes in as a parameter. The overloads below append orderBy as raw text,
        /// so it has to be non-empty or the query ends in "order by ".
        /// </summary>
        public static List<CustomDataFieldForDepartmentEntity> GetByCustomFieldID(int CustomFieldID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id", new SqlParameter("@id", CustomFieldID_In));
        }
        public static List<CustomDataFieldForDepartmentEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id order by " + orderBy, new SqlParameter("@id", CustomFieldID_In));
        }
        public static List<CustomDataFieldForDepartmentEntity> GetByDepartmentID(int DepartmentID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where DepartmentID = @id", new SqlParameter("@id", DepartmentID_In));
        }
        public static List<CustomDataFieldForDepartmentEntity> GetByDepartmentID(int DepartmentID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where DepartmentID = @id order by " + orderBy, new SqlParameter("@id", DepartmentID_In));
        }


        #endregion
        #endregion
    }
}
