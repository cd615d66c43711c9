/*
 * Maps one row of the WhosOnFilter table onto an entity object and moves it between that object
 * and either SQL Server or MySQL, choosing the path from DataLayerGenerator_Settings at every
 * call. Loaders (Get, GetAll, GetByBrandID, the query helpers and the paging methods) all end in
 * FillRow, which copies a reader row into the properties, marks the object as already stored and
 * resets its change flags. Save then uses the IsNewRow state to choose between an insert that
 * reads back the generated FilterID and an update keyed on FilterID. Property setters record which
 * columns changed, and Save, Load, Clear and FillRow each reset those records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Xml.Serialization;
using System.Text;
using CoreLab.MySql;
using EvbeDex;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    [System.SerializableAttribute()]
    public class WhosOnFilterEntityBase : EntityBase
    {
        #region Table name
        /// <summary>
        /// SQL Server gets the schema-qualified, bracketed form, while every other backend gets the
        /// bare prefixed name; all queries in this class splice this string in directly.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix +"WhosOnFilter]";
                
                return Constants.DBPrefix + "WhosOnFilter";
            }
        }
        #endregion

        #region Field declaration
        
        public const int DBNOKEY = 0;

        /// <summary>
        /// Starts true so a freshly constructed object is inserted on its first Save. FillRow and a
        /// successful insert set it to false, and Clear sets it back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Holds extra result columns that are not part of the table mapping, keyed by column name
        /// with case ignored, so "Total" and "total" refer to the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        
        /// <summary>
        /// Set from the database by FillRow or from the generated key after an insert. The update
        /// statement uses it in its where clause.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Int32 _FilterID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FilterID;
        
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.Int32> _BrandID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_BrandID;
        
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _FilterName = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FilterName;
        
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Boolean _IsEnabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsEnabled;
        
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Boolean _IsDefault;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsDefault;
        
        #endregion

        #region Properties
        
        public int FilterID
        {
            [DebuggerStepThrough]
            get { return _FilterID; }
            
            [DebuggerStepThrough]
            set
            {
                // Once a flag is set it stays set, even if the value later goes back to what it
                // was, until ClearChangedFlags runs.
                if (value != _FilterID)
                {
                    changeFlag_FilterID = true;
                }
                _FilterID = value;
            }
        }
        
        
        public System.Nullable<Int32> BrandID
        {
            [DebuggerStepThrough]
            get { return _BrandID; }
            
            [DebuggerStepThrough]
            set
            {
                // Uses the lifted nullable comparison, so going from null to 5 or from 5 to null
                // counts as a change, and null to null does not.
                if (value != _BrandID)
                {
                    changeFlag_BrandID = true;
                }
                _BrandID = value;
            }
        }
        
        
        public string FilterName
        {
            [DebuggerStepThrough]
            get { return _FilterName; }
            
            [DebuggerStepThrough]
            set
            {
                // Checking the flag first skips the string comparison once the field is already
                // marked, and it ends in the same flag state as the other setters.
                if (!changeFlag_FilterName && value != _FilterName)
                {
                    changeFlag_FilterName = true;
                }
                _FilterName = value;
            }
        }
        
        
        public bool IsEnabled
        {
            [DebuggerStepThrough]
            get { return _IsEnabled; }
            
            [DebuggerStepThrough]
            set
            {
                if (value != _IsEnabled)
                {
                    changeFlag_IsEnabled = true;
                }
                _IsEnabled = value;
            }
        }
        
        
        public bool IsDefault
        {
            [DebuggerStepThrough]
            get { return _IsDefault; }
            
            [DebuggerStepThrough]
            set
            {
                if (value != _IsDefault)
                {
                    changeFlag_IsDefault = true;
                }
                _IsDefault = value;
            }
        }
        
        #endregion

        #region Convenience methods
        public static string GetColumnNames(string tableNameToUse)
        {
            // Builds a column list with an optional table qualifier. For example "f" gives
            // "f.[FilterID],f.[BrandID],f.[FilterName],f.[IsEnabled],f.[IsDefault]", and null or
            // "" gives the bare bracketed names.
            return String.Format("{0}[FilterID],{0}[BrandID],{0}[FilterName],{0}[IsEnabled],{0}[IsDefault]",
                (String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }
        #endregion

        #region IVettable
        public object GetCustomField(string fieldName)
        {
            object value;
            // TryGetValue leaves value as null when the key is absent, so a missing field and a
            // field stored as null both return null.
            htExtras.TryGetValue(fieldName, out value);
            return value;
        }
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer adds the entry or overwrites it, so a repeated name keeps only the
            // latest value.
            htExtras[fieldName] = fieldValue;
        }
        #endregion

        #region Clear & ClearChangedFlags
        public void Clear()
        {
            // These assignments go through the setters and can raise change flags, which is why
            // ClearChangedFlags has to run afterwards.
            FilterID = 0;
            BrandID = null;
            FilterName = String.Empty;
            IsEnabled = false;
            IsDefault = false;

            ClearChangedFlags();
            // Marks the object as unsaved again, so the next Save inserts a new row rather than
            // updating the old FilterID.
            IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            changeFlag_FilterID = false;
            changeFlag_BrandID = false;
            changeFlag_FilterName = false;
            changeFlag_IsEnabled = false;
            changeFlag_IsDefault = false;
        }
        #endregion

        #region MySql helpers
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null array is allowed and adds nothing to the command.
            if (ps == null)
                return;

            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
        #endregion

        #region Delete & Save
        
        protected static void Delete(int FilterID_In)
        {
            // Removes at most the row whose key matches. This is a static helper and does not
            // touch any instance state.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where FilterID=@filterid",
                                              new SqlParameter("@filterid", FilterID_In));
        }
        
        public virtual void Save()
        {
            // The impersonation scope covers only the database write plus the flag reset. It is
            // disposed even when the save throws.
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                // Reached only if the write did not throw, so a failed save leaves the change
                // flags as they were. If the configured type matches neither branch, nothing is
                // written but the flags are still cleared.
                ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert and the identity select run as one batch on one connection, so
                // Scope_Identity returns the key generated by this insert and not one from another
                // session's insert.
                using (SqlDataReader reader = SqlHelper.ExecuteReader(
                    DataLayerGenerator_Settings.DBSTRING,
                    System.Data.CommandType.Text,
                    "insert into " + TableName + " ([BrandID], [FilterName], [IsEnabled], [IsDefault]) values (@BrandID, @FilterName, @IsEnabled, @IsDefault);  select Scope_Identity() as FilterID;",
                    (BrandID == null ? new SqlParameter("@BrandID", System.DBNull.Value) : new SqlParameter("@BrandID", BrandID)),
                    new SqlParameter("@FilterName", FilterName),
                    new SqlParameter("@IsEnabled", IsEnabled),
                    new SqlParameter("@IsDefault", IsDefault)
                    ))                {
                    // The identity arrives as a numeric value rather than an int, so it is turned
                    // into text and parsed. The FilterID setter raises its flag here, and Save
                    // clears it afterwards.
                    reader.Read();
                  FilterID = int.Parse(reader["FilterID"].ToString());
                }
                // From here on, saving the same object updates the row it just created.
                IsNewRow = false;
            }
            else
            {
                // Every column is written no matter which change flags are set. BrandID null is
                // sent as DBNull, because a parameter whose value is null is treated as not
                // supplied.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,
                        System.Data.CommandType.Text,
                        "update " + TableName + " set [BrandID]=@BrandID, [FilterName]=@FilterName, [IsEnabled]=@IsEnabled, [IsDefault]=@IsDefault where [FilterID] = @FilterID",
                        (BrandID == null ? new SqlParameter("@BrandID", System.DBNull.Value) : new SqlParameter("@BrandID", BrandID)),
                        new SqlParameter("@FilterName", FilterName),
                        new SqlParameter("@IsEnabled", IsEnabled),
                        new SqlParameter("@IsDefault", IsDefault),
                        new SqlParameter("@FilterID", FilterID));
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
                    // The insert and the read of InsertId run under a shared lock object, so saves
                    // made through that lock cannot interleave their inserts. The update branch
                    // below does not take this lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (BrandID, FilterName, IsEnabled, IsDefault) values (@BrandID, @FilterName, @IsEnabled, @IsDefault)", conn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        if (BrandID == null) cmd.Parameters.Add("@BrandID", DBNull.Value);
                        else cmd.Parameters.Add("@BrandID", BrandID);
                        cmd.Parameters.Add("@FilterName", FilterName);
                        // Booleans are sent as 1 or 0 rather than as bool values, and FillRow
                        // turns them back with Convert.ToBoolean.
                        cmd.Parameters.Add("@IsEnabled", (IsEnabled ? 1 : 0));
                        cmd.Parameters.Add("@IsDefault", (IsDefault ? 1 : 0));

                        cmd.ExecuteNonQuery();
                        // InsertId is the key that the driver reports for this command's insert,
                        // and it is converted to int for FilterID.
                        FilterID = Convert.ToInt32(cmd.InsertId);
                    }
                    // Set only after the locked block completes. If the insert throws, IsNewRow
                    // stays true and a retry inserts again.
                    IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand("update " + TableName + " set BrandID=@BrandID, FilterName=@FilterName, IsEnabled=@IsEnabled, IsDefault=@IsDefault where FilterID = @FilterID", conn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    
                    cmd.Parameters.Add("@FilterID", FilterID);
                    if (BrandID == null) cmd.Parameters.Add("@BrandID", DBNull.Value);
                    else cmd.Parameters.Add("@BrandID", BrandID);
                    cmd.Parameters.Add("@FilterName", FilterName);
                    cmd.Parameters.Add("@IsEnabled", (IsEnabled ? 1 : 0));
                    cmd.Parameters.Add("@IsDefault", (IsDefault ? 1 : 0));

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs on success and on failure alike. Each object is released only if it was
                // created before any exception.
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        
        #endregion

        #region Load
        /// <summary>
        /// Returns false when no row has that key, and in that case the object's current values are
        /// left as they were. The change flags are reset whether or not a row was found.
        /// </summary>
        bool Load(int FilterID_In)
        {
            bool ret = false;

            
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    ret = Load_SQL(FilterID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = Load_MySQLDirect(FilterID_In);
                }
            }

            ClearChangedFlags();
            return ret;
        }

        bool Load_SQL(int FilterID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(
                DataLayerGenerator_Settings.DBSTRING,
                System.Data.CommandType.Text,
                "select * from " + TableName + " where [FilterID] = @FilterID",
                new SqlParameter("@FilterID", FilterID_In)))
            {
                // An empty result returns before Clear, so a failed lookup does not wipe existing
                // values.
                if (!reader.Read())
                {
                    return false;
                }

                // Clear runs before FillRow, which resets IsNewRow and any extras-independent
                // fields before the row's values are copied in.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        bool Load_MySQLDirect(int FilterID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where FilterID = @FilterID", conn);
                cmd.CommandType = System.Data.CommandType.Text;

                FillMySQLParams(cmd, new MySqlParameter("@FilterID", FilterID_In));

                reader = cmd.ExecuteReader();
                // Treats a null reader the same as an empty result.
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
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return true;
        }
        #endregion

        #region Get
        public static WhosOnFilterEntity Get(int FilterID_In)
        {
            WhosOnFilterEntity to = new WhosOnFilterEntity();

            // Null means no row has this key. Otherwise the entity comes back filled and marked as
            // already stored.
            if (!to.Load(FilterID_In)) to = null;
            return to;
        }

        #region GetByFilterID
        public static WhosOnFilterEntity GetByFilterID(int FilterID_In)
        {
            // Goes through GetItemFromQuery, so it returns the first matching row or null. It
            // relies on ConvertParametersToMySQLDirect to adapt the SqlParameter when MySQL is
            // configured.
            return GetItemFromQuery("select * from " + TableName + " where FilterID = @id", new SqlParameter("@id", FilterID_In));
        }
        #endregion
        #endregion

        #region FillRow
        public void FillRow(IDataReader reader)
        {
            object tempVal;
            // The MySQL branch reads every column as an object and converts it, so values that
            // arrive as strings or numbers both work. Each DBNull becomes the same default that
            // Clear uses.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // Using IDataReader and this method to assign everything because MySQL returns
                // everything as strings to GetString()
                tempVal = reader["FilterID"];
                if (tempVal == DBNull.Value) FilterID = 0;
                else FilterID = Convert.ToInt32(tempVal);
                tempVal = reader["BrandID"];
                if (tempVal == DBNull.Value) BrandID = null;
                else BrandID = Convert.ToInt32(tempVal);
                tempVal = reader["FilterName"];
                if (tempVal == DBNull.Value) FilterName = String.Empty;
                else FilterName = tempVal.ToString();
                tempVal = reader["IsEnabled"];
                if (tempVal == DBNull.Value) IsEnabled = false;
                else IsEnabled = Convert.ToBoolean(tempVal);
                tempVal = reader["IsDefault"];
                if (tempVal == DBNull.Value) IsDefault = false;
                else IsDefault = Convert.ToBoolean(tempVal);
            }
            else
            {
                // The SQL Server branch casts directly, so FilterID and FilterName must be
                // non-null and of the mapped types, or the cast throws. Only BrandID is checked
                // for DBNull.
                FilterID = (int) reader["FilterID"];
               tempVal = reader["BrandID"];
                if (tempVal == DBNull.Value) BrandID = null;
                else BrandID = (Int32?) tempVal;
                FilterName = (string) reader["FilterName"];
                IsEnabled =  Convert.ToBoolean(reader["IsEnabled"]);
                IsDefault = Convert.ToBoolean(reader["IsDefault"]);
            }

            // Any filled entity counts as an existing row, so its next Save updates instead of
            // inserting. The flags raised by the assignments above are then cleared.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion        

        #region GetListFromQuery
        public static List<WhosOnFilterEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<WhosOnFilterEntity> toReturn;
            using (new DataLayerImpersonate())
            {
                // Only MySQLDirect is routed to MySQL; every other configured type, including
                // unknown ones, falls to the SQL Server path.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    toReturn = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                }
                else
                {
                    toReturn = GetListFromQuery_SQL(query, new string[] {}, parameters);
                }
            }
            return toReturn;
        }

        public static List<WhosOnFilterEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<WhosOnFilterEntity> toReturn = new List<WhosOnFilterEntity>();

            // The caller's query text runs as given, and only the values in parameters are bound.
            // The reader is disposed when the loop ends or throws.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    WhosOnFilterEntity to = new WhosOnFilterEntity();
                    to.FillRow(reader);
                    // Every name in extras must be a column in the result set, and the value is
                    // stored as-is, including DBNull, for GetCustomField to return.
                    foreach (string extra in extras) to.htExtras[extra] = reader[extra];
                    toReturn.Add(to);
                }
            }

            return toReturn;
        }
        public static List<WhosOnFilterEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<WhosOnFilterEntity> toReturn = new List<WhosOnFilterEntity>();

            // The SQL Server style query and parameters are rewritten for MySQL before any
            // connection is opened, so a conversion failure never leaves a connection open.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(
               query,
               parameters
               );

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(converted.query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, converted.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    WhosOnFilterEntity to = new WhosOnFilterEntity();
                    to.FillRow(reader);
                    foreach (string extra in extras) to.htExtras[extra] = reader[extra];
                    toReturn.Add(to);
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

            return toReturn;
        }


        /// <summary>
        /// Same backend dispatch as GetListFromQuery, but it passes extras through, so the extra
        /// columns can be read back with GetCustomField.
        /// </summary>
        public static List<WhosOnFilterEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            
            List<WhosOnFilterEntity> toReturn;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        toReturn = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        toReturn = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return toReturn;
        }
        #endregion
        
        #region GetItemFromQuery
        public static WhosOnFilterEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<WhosOnFilterEntity> toReturn = new List<WhosOnFilterEntity>();

            using (new DataLayerImpersonate())
            {
                // Unlike the list methods, this switch handles only the two named types. Any other
                // setting leaves the list empty, and the method returns null.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        toReturn = GetListFromQuery_SQL(query, new string[] {}, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        toReturn = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                        break;
                }
            }
            // All matching rows are loaded and only the first one is returned. For example, three
            // matches give back the first as ordered by the query.
            if (toReturn.Count == 0) return null;
            return toReturn[0];
        }
        #endregion

        #region GetAll
        public static List<WhosOnFilterEntity> GetAll()
        {
            return GetAll(null);
        }
        
        public static List<WhosOnFilterEntity> GetAll(string orderby)
        {
            // Despite its name, this variable holds only an optional order by clause, and orderby
            // is appended as raw SQL text. Null or empty leaves the row order up to the database.
            string wherestring = "";
            if (!String.IsNullOrEmpty(orderby))
                wherestring = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + wherestring);

        }
        #endregion

        #region GetDictionary
        public static Dictionary<int, WhosOnFilterEntity> GetDictionary()
        {
            Dictionary<int, WhosOnFilterEntity> dic = new Dictionary<int, WhosOnFilterEntity>();
            List<WhosOnFilterEntity> lst = GetAll();

            // Keys are FilterID. If a key appeared twice, the later row would replace the earlier
            // one.
            foreach (WhosOnFilterEntity obj in lst)
                dic[obj.FilterID] = obj;

            return dic;
        }
        #endregion
        
        #region GetListByPage
        public static List<WhosOnFilterEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex is zero-based. For example, pageindex 2 with pagesize 10 becomes skip 20
            // and take 10, which is rows 21 to 30.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        #endregion

        #region GetListByRange
        public static List<WhosOnFilterEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // orderby is checked first, because both the ranged query and the fallback need a
            // stable order for skip and take to mean anything.
            if (String.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");
            
            // Copying the parameters lets the count query and the list query each be given their
            // own array built from the same parameter objects.
            List<SqlParameter> parmslist = new List<SqlParameter>(parms);

            StringBuilder sb = new StringBuilder();

            // select and from are spliced in as raw SQL text, select into {1} and from into {0}.
            // The where text is optional.
            sb.AppendFormat("select {1} from {0} ", from, select);
            
            if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
            
            // An empty result from this conversion means no ranged form is available, and control
            // drops through to the in-memory fallback below.
            string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!String.IsNullOrEmpty(query))
            {
                sb.Length = 0;
                // The count uses the same from and where as the ranged query, so totalItems counts
                // all matching rows and not just the returned page.
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parmslist.ToArray());
                return WhosOnFilterEntity.GetListFromQuery(query, parmslist.ToArray());
            }
            
            // Fallback path that loads every matching row in order and slices the requested range
            // in memory.
            StringBuilder fallbackquery = new StringBuilder();
            fallbackquery.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where)) fallbackquery.AppendFormat("where {0} ", where);
            if (!String.IsNullOrEmpty(orderby)) fallbackquery.AppendFormat("order by {0} ", orderby);
            List<WhosOnFilterEntity> arr = new List<WhosOnFilterEntity>(
                WhosOnFilterEntity.GetListFromQuery(fallbackquery.ToString(), parmslist.ToArray()));

            int start = skip;
            // A skip past the end returns an empty list and leaves totalItems at 0, not at the
            // real row count.
            if (start >= arr.Count) return new List<WhosOnFilterEntity>();
            // Clamps the take to what remains. For example, with 25 rows, skip 20 and take 10 give
            // start 20 and count Math.Min(10, 5) = 5, so rows 21 to 25 come back with totalItems
            // 25.
            int count = Math.Min(take, arr.Count - start);

            List<WhosOnFilterEntity> toreturn = new List<WhosOnFilterEntity>();
            toreturn.AddRange(arr.GetRange(start, count));
            totalItems = arr.Count;
            return toreturn;
        }
        #endregion
        

        #region GetByBrandID
        public static List<WhosOnFilterEntity> GetByBrandID(System.Nullable<Int32> BrandID_In)
        {
            // Returns every row for the brand, in the order the database chooses.
            return GetListFromQuery("select * from " + TableName + " where BrandID = @id", new SqlParameter("@id", BrandID_In));
        }
        #endregion
        
        #region GetByBrandID With OrderBy
        public static List<WhosOnFilterEntity> GetByBrandID(System.Nullable<Int32> BrandID_In, string orderBy)
        {
            // orderBy is appended as raw SQL text after the where clause, so it must be a valid
            // order by expression for the configured database.
            return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy, new SqlParameter("@id", BrandID_In));
        }
        #endregion

        /// <summary>
        /// Does nothing by itself. The field initializers supply the new-object state: IsNewRow is
        /// true, FilterName is empty and no change flags are set.
        /// </summary>
        public WhosOnFilterEntityBase()
        {
        }
    }
}
