/*
 * Maps one row of the ticket read-flag table, keyed by the pair TicketID and UserID, and reads and
 * writes it through either SQL Server or a direct MySQL connection, chosen per call from
 * DataLayerGenerator_Settings. Every read path sends rows through FillRow, which copies the
 * columns into the properties, marks the object as stored and clears the change flags. Save picks
 * insert or update from IsNewRow, which starts true and becomes false after a load, a fill or a
 * first save. Save, Load and the list and item dispatchers wrap their database work in a
 * DataLayerImpersonate scope.
 */
namespace BridaNix.Data
{
    using CoreLab.MySql;
    using Microsoft.ApplicationBlocks.Data;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;

    [Serializable]
    public class TicketReadFlagEntityBase : EntityBase
    {
        #region Map Class/DB
        public const int DBNOKEY = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _TicketID;
        /// <summary>
        /// A change flag is raised when a setter receives a value different from the stored one.
        /// ClearChangedFlags, FillRow, Load and Save reset the flags.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TicketID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _UserID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID;
        #endregion

        #region TableName Property

        public static string TableName
        {
            get
            {
                // On SQL Server the name is schema-qualified and bracketed; otherwise it is the
                // bare name. Example: a prefix P gives [dbo].[PTicketReadFlags] in the first case
                // and PTicketReadFlags in the second.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "TicketReadFlags]";

                return Constants.DBPrefix + "TicketReadFlags";
            }
        }

        #endregion

        #region Field properties

        public int TicketID
        {
            [DebuggerStepThrough]
            get { return this._TicketID; }
            [DebuggerStepThrough]
            set
            {
                // Setting the same value leaves the flag alone. The setter never lowers the flag,
                // so a change followed by a change back still counts as changed.
                if (value != this._TicketID)
                    this.changeFlag_TicketID = true;
                this._TicketID = value;
            }
        }


        public int UserID
        {
            [DebuggerStepThrough]
            get { return this._UserID; }
            [DebuggerStepThrough]
            set
            {
                if (value != this._UserID)
                    this.changeFlag_UserID = true;
                this._UserID = value;
            }
        }



        #endregion

        #region GetColumnNames

        public static string GetColumnNames(string tableNameToUse)
        {
            // A non-empty table name is followed by a dot, so "t" yields t.[TicketID],t.[UserID].
            // A null or empty name yields [TicketID],[UserID].
            return string.Format("{0}[TicketID],{0}[UserID]", string.IsNullOrEmpty(tableNameToUse) ? "" : (tableNameToUse + "."));
        }

        #endregion

        #region additional fields and methods

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets a single custom field object that was previously set.
        /// Does NOT load the custom field from the database
        /// </summary>
        /// <param name="fieldName">Name of the custom field to get</param>
        /// <returns>The object that was previously set, or null if it doesn't exist.</returns>
        public object GetCustomField(string fieldName)
        {
            object val;
            // TryGetValue leaves val null for a missing name, so an absent field and a field set
            // to null look the same to callers.
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }

        /// <summary>
        /// Add a custom field to the entity to be used temporarily.
        /// </summary>
        /// <param name="fieldName">Name of the field to save in the dictionary</param>
        /// <param name="fieldValue">Object value to save in the dictionary</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer replaces any existing entry with the same name instead of throwing.
            htExtras[fieldName] = fieldValue;
        }

        #endregion

        #region Clear

        /// <summary>
        /// Clear the current class properties
        /// </summary>
        public void Clear()
        {
            // The reset goes through the property setters, which can raise change flags when the
            // old values were non-zero. ClearChangedFlags below drops those flags, and IsNewRow
            // goes back to true so the next Save inserts.
            this.TicketID = 0;
            this.UserID = 0;

            this.ClearChangedFlags();

            this.IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            this.changeFlag_TicketID = false;
            this.changeFlag_UserID = false;
        }

        #endregion

        #region FillMySQLParams

        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null params array adds nothing; otherwise each parameter is attached to the
            // command in order.
            if (ps == null)
                return;

            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        #endregion

        #region Delete
        /// <summary>
        /// Delete a record from the database based on the primary key(s).
        /// </summary>

        protected static void Delete(int TicketID_In, int UserID_In)
        {
            // Removes the rows that match both key values. This call goes through
            // DataLayerShortcut rather than the database-type switch that Save and Load use.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID=@ticketid and UserID=@userid", new SqlParameter("@ticketid", TicketID_In), new SqlParameter("@userid", UserID_In));
        }
        #endregion

        #region Save
        /// <summary>
        /// Save the data into the database. Inserts a new row if IsNewRow is set.
        /// </summary>
        public virtual void Save()
        {
            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                // Only the SqlServer and MySQLDirect types write anything. For any other
                // configured type nothing is saved, but the change flags are still cleared.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    Save_MySQLDirect();

                this.ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            // A new row is inserted with both keys and the reader is read once and disposed.
            // IsNewRow then flips, so a later Save takes the update branch.
            if (this.IsNewRow)
            {
                using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                        "insert into " + TableName + " ([TicketID], [UserID]) values (@TicketID, @UserID)",
                        new SqlParameter("@TicketID", this.TicketID),
                        new SqlParameter("@UserID", this.UserID)))
                {
                    reader.Read();
                }

                this.IsNewRow = false;
                return;
            }

            // Both keys are also the match condition, so the update finds the row with the current
            // TicketID and UserID and assigns TicketID its own value; the row's contents stay as
            // they were.
            SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                    "update " + TableName + " set [TicketID] = @TicketID where [TicketID] = @TicketID and [UserID] = @UserID",
                    new SqlParameter("@TicketID", this.TicketID),
                    new SqlParameter("@UserID", this.UserID));
        }

        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (this.IsNewRow)
                {
                    // The shared ensureNoOtherSaves lock makes inserts take turns across threads;
                    // the update branch below runs without it.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();

                        cmd = new MySqlCommand("insert into " + TableName + " (TicketID, UserID) values (@TicketID, @UserID)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@TicketID", this.TicketID);
                        cmd.Parameters.Add("@UserID", this.UserID);
                        cmd.ExecuteNonQuery();
                    }
                    // IsNewRow flips only when the insert did not throw, since an exception skips
                    // this line.
                    this.IsNewRow = false;
                }
                else
                {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();

                    cmd = new MySqlCommand("update " + TableName + " set TicketID = @TicketID where TicketID = @TicketID and UserID = @UserID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@TicketID", this.TicketID);
                    cmd.Parameters.Add("@UserID", this.UserID);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // The finally block disposes the command and closes the connection even when
                // opening or executing throws; the exception still propagates to the caller.
                if (cmd != null) cmd.Dispose();
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }
        }
        #endregion


        #region Load

        private bool Load(int TicketID_In, int UserID_In)
        {
            bool ret = false;
            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                // Dispatches on database type the same way Save does. For any other type, ret
                // stays false and no query runs.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    ret = Load_SQL(TicketID_In, UserID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    ret = Load_MySQLDirect(TicketID_In, UserID_In);
            }

            // The change flags are cleared whether or not a row was found.
            this.ClearChangedFlags();

            return ret;
        }

        private bool Load_SQL(int TicketID_In, int UserID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [TicketID] = @TicketID and [UserID] = @UserID", new SqlParameter("@TicketID", TicketID_In), new SqlParameter("@UserID", UserID_In)))
            {
                // When no row matches, the method returns false and leaves the object's fields as
                // they were.
                if (!reader.Read())
                    return false;

                // Clear sets IsNewRow to true, but FillRow sets it back to false right after.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        private bool Load_MySQLDirect(int TicketID_In, int UserID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand("select * from " + TableName + " where TicketID = @TicketID and UserID = @UserID", conn);
                cmd.CommandType = CommandType.Text;

                FillMySQLParams(cmd, new MySqlParameter("@TicketID", TicketID_In), new MySqlParameter("@UserID", UserID_In));

                reader = cmd.ExecuteReader();
                // A null reader counts as no row; the finally block still releases the connection
                // and command.
                if (reader == null)
                    return false;

                if (!reader.Read())
                    return false;

                Clear();
                FillRow(reader);
            }
            finally
            {
                // This cleanup also runs on the early false returns above.
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) cmd.Dispose();
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }
            return true;
        }

        /// <summary>
        /// Load a single object from the database based on the primary key(s). If the row does not
        /// exist, null is returned.
        /// </summary>

        public static TicketReadFlagEntity Get(int TicketID_In, int UserID_In)
        {
            // A fresh entity is built and dropped when Load finds no row, so callers get null
            // instead of an empty object.
            TicketReadFlagEntity ret = new TicketReadFlagEntity();
            if (!ret.Load(TicketID_In, UserID_In))
                ret = null;
            return ret;
        }

        #endregion

        #region FillRow

        public void FillRow(IDataReader reader)
        {
            // The MySQL path maps database nulls to 0 and converts any numeric type with
            // Convert.ToInt32. The SQL Server path casts directly, so it needs non-null int
            // columns, or the cast throws.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object o;

                o = reader["TicketID"];
                if (o == DBNull.Value)
                    this.TicketID = 0;
                else
                    this.TicketID = Convert.ToInt32(o);

                o = reader["UserID"];
                if (o == DBNull.Value)
                    this.UserID = 0;
                else
                    this.UserID = Convert.ToInt32(o);


            }
            else
            {
                this.TicketID = (int)reader["TicketID"];


                this.UserID = (int)reader["UserID"];


            }

            // Marks the object as stored so Save updates it, and discards the flags raised by the
            // setters above.
            this.IsNewRow = false;
            ClearChangedFlags();
        }

        #endregion

        #region GetList, GetAll and GetListByPage

        ////////////////////////////////////////////////////////
        //// GetList
        ////////////////////////////////////////////////////////
        public static List<TicketReadFlagEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect, an unknown one included, falls through to the
                // SQL Server path. No extra columns are copied.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    return GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                return GetListFromQuery_SQL(query, new string[0], parameters);
            }
        }

        public static List<TicketReadFlagEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<TicketReadFlagEntity> ls = new List<TicketReadFlagEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                // Builds one entity per row, in the order the query returns them.
                while (reader.Read())
                {
                    TicketReadFlagEntity u = new TicketReadFlagEntity();
                    // FillRow reads TicketID and UserID by name, so the query must return both.
                    // The listed extras are then copied raw, DBNull included, into htExtras.
                    u.FillRow(reader);

                    // fill in any custom fields that were returned, also
                    foreach (string name in extras)
                        u.htExtras[name] = reader[name];

                    ls.Add(u);
                }
            }
            return ls;
        }

        public static List<TicketReadFlagEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<TicketReadFlagEntity> ls = new List<TicketReadFlagEntity>();
            // The SqlParameter set is turned into a MySQL query text and a parameter array, and
            // the command runs those converted values, not the originals.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData newQuery = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand(newQuery.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, newQuery.parameters);

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    TicketReadFlagEntity u = new TicketReadFlagEntity();
                    u.FillRow(reader);

                    // fill in any custom fields that were returned, also
                    foreach (string name in extras)
                        u.htExtras[name] = reader[name];

                    ls.Add(u);
                }
            }
            finally
            {
                if (reader != null) { reader.Close(); reader.Dispose(); }
                if (cmd != null) cmd.Dispose();
                if (conn != null) { conn.Close(); conn.Dispose(); }
            }
            return ls;
        }

        public static List<TicketReadFlagEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                // Only MySQLDirect is singled out; every other type runs the SQL Server path.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect: return GetListFromQuery_MySQLDirect(query, extras, parameters);
                }
                return GetListFromQuery_SQL(query, extras, parameters);
            }
        }

        /// <summary>
        /// Gets a single result
        /// </summary>
        public static TicketReadFlagEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<TicketReadFlagEntity> ls = new List<TicketReadFlagEntity>();
            using (new DataLayerImpersonate())
            {
                // Fetches the whole result list and keeps its first entry. Unlike
                // GetListFromQuery, an unknown database type runs no query, leaves the list empty
                // and so yields null.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer: ls = GetListFromQuery_SQL(query, new string[0], parameters); break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect: ls = GetListFromQuery_MySQLDirect(query, new string[0], parameters); break;
                }
            }
            return ls.Count == 0 ? null : ls[0];
        }

        ////////////////////////////////////////////////////////
        //// GetAll
        ////////////////////////////////////////////////////////


        public static List<TicketReadFlagEntity> GetAll()
        {
            return GetAll(null);
        }


        public static List<TicketReadFlagEntity> GetAll(string orderby)
        {
            string orderbystr = "";
            // orderby is raw SQL text placed after order by. Null or empty adds no order clause,
            // so rows come back in whatever order the database returns.
            if (!string.IsNullOrEmpty(orderby))
                orderbystr = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + orderbystr);
        }

        public static List<TicketReadFlagEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex is zero-based: page 2 with pagesize 10 skips 20 rows and takes 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<TicketReadFlagEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // The ordering is passed to ConvertToRangedQuery, and the slow path sorts by it before
            // slicing.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            List<SqlParameter> plist = new List<SqlParameter>(parms);

            StringBuilder sbQuery = new StringBuilder();
            // select, from and where are raw SQL fragments inserted as given; the where fragment
            // may refer to the supplied parameters.
            sbQuery.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sbQuery.AppendFormat("where {0} ", where);
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);
            // A non-empty ranged query lets the database do the paging. Otherwise the whole result
            // is fetched and sliced in memory.
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                // optimized (fast) path
                sbQuery.Length = 0;
                sbQuery.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sbQuery.AppendFormat("where {0} ", where);
                // The fast path runs two queries with the same parameters: a count over the same
                // from and where clauses for totalItems, then the ranged select.
                totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), plist.ToArray());

                return GetListFromQuery(rangedQuery, plist.ToArray());
            }

            // unoptimized (slow) normal path
            sbQuery.Length = 0;
            sbQuery.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sbQuery.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                sbQuery.AppendFormat("order by {0} ", orderby);
            List<TicketReadFlagEntity> lsAll = new List<TicketReadFlagEntity>(GetListFromQuery(sbQuery.ToString(), plist.ToArray()));
            // skip any and get up to pagesize
            int start = skip;
            // A start at or past the end returns an empty list before totalItems is assigned, so
            // totalItems stays 0 in that case.
            if (start >= lsAll.Count)
                return new List<TicketReadFlagEntity>();
            // Example: 25 rows with skip 20 and take 10 give min(10, 25 - 20) = 5 items, and
            // totalItems becomes 25.
            int retItems = Math.Min(take, lsAll.Count - start);
            List<TicketReadFlagEntity> lsRange = new List<TicketReadFlagEntity>();
            lsRange.AddRange(lsAll.GetRange(start, retItems));
            totalItems = lsAll.Count;
            return lsRange;
        }

        public static List<TicketReadFlagEntity> GetByTicketID(int TicketID_In)
        {
            // Returns every row for the ticket ID, with no order clause.
            return GetListFromQuery(@"select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));
        }

        public static List<TicketReadFlagEntity> GetByTicketID(int TicketID_In, string orderBy)
        {
            // orderBy is appended as raw SQL after order by, so it must be a valid ordering
            // expression for this table.
            return GetListFromQuery(@"select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));
        }

        public static List<TicketReadFlagEntity> GetByUserID(int UserID_In)
        {
            return GetListFromQuery(@"select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
        }

        public static List<TicketReadFlagEntity> GetByUserID(int UserID_In, string orderBy)
        {
            return GetListFromQuery(@"select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
        }

        #endregion
    }
}
