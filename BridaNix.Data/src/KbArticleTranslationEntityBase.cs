using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using EvbeDex.Events;


namespace BridaNix.Data
{
    /// <summary>
    /// Object to connect KB Articles together when using Kb Article translations
    /// </summary>
    [Serializable]
    public class KbArticleTranslationEntityBase : EntityBase
    {
        #region Variables
        //Dictionary to store any items loaded via custom field
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
        
        //Used to determine if this is a new Row
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Boolean IsNewRow = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32 _KbArticleTranslationID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Boolean changeFlag_KbArticleTranslationID;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32 _KbArticleID_Primary;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Boolean changeFlag_KbArticleID_Primary;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32 _KbArticleID_Secondary;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Boolean changeFlag_KbArticleID_Secondary;
        #endregion
        #region Properties
        /// <summary>
        /// The name of the table that this object connects to
        /// </summary>
        public static string TableName
        {
            get
            {
                // SQL Server gets the bracketed dbo-qualified name, while MySQL gets the bare
                // prefixed name, since brackets are not MySQL syntax.
                if (DataLayerGenerator_Settings.IsSqlServer == true)
                {
                    return "[dbo].[" + Constants.DBPrefix + "KbArticleTranslations]";
                }
                else
                {
                    return Constants.DBPrefix + "KbArticleTranslations";
                }
            }
        }
        /// <summary>
        ///     Indicator for NULL value for type System.Int32
        /// </summary>
        public const Int32 DBNOKEY = 0;

        /// <summary>
        ///     Unique identifier
        /// </summary>
        public Int32 KbArticleTranslationID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _KbArticleTranslationID; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The change flag is raised only when the value really differs. Setting the same
                // value again leaves the flag as it was.
                if (value != _KbArticleTranslationID)
                {
                    changeFlag_KbArticleTranslationID = true;
                }
                _KbArticleTranslationID = value;
            }
        }

        /// <summary>
        ///     ID of primary KbArticle
        /// </summary>
        public Int32 KbArticleID_Primary
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _KbArticleID_Primary; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (value != _KbArticleID_Primary)
                {
                    changeFlag_KbArticleID_Primary = true;
                }
                _KbArticleID_Primary = value;
            }
        }

        /// <summary>
        ///     ID of linked KbArticle
        /// </summary>
        public Int32 KbArticleID_Secondary
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _KbArticleID_Secondary; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (value != _KbArticleID_Secondary)
                {
                    changeFlag_KbArticleID_Secondary = true;
                }
                _KbArticleID_Secondary = value;
            }
        }

        #endregion

        /// <summary>
        ///     Access the list of column names for this table
        /// </summary>
        /// <param name="tableNameToUse">Optional name of table to prepend to all column names</param>
        /// <returns>The constant string containing all column names</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // Example: with "t" this gives
            // "t.[KbArticleTranslationID],t.[KbArticleID_Primary],t.[KbArticleID_Secondary]". With
            // null or empty there is no prefix. The square brackets are SQL Server quoting.
            return string.Format("{0}[KbArticleTranslationID],{0}[KbArticleID_Primary],{0}[KbArticleID_Secondary]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        /// <summary>
        ///     Gets a custom field
        /// </summary>
        /// <param name="fieldName">The name of the custom field</param>
        /// <returns>The value of the custom field (null if it doesn't exist)</returns>
        public object GetCustomField(string fieldName)
        {
            object temp;
            // The dictionary ignores case, so "Name" and "name" are the same field. A missing
            // field returns null and does not throw.
            htExtras.TryGetValue(fieldName, out temp);
            return temp;
        }

        /// <summary>
        ///     Adds a custom field to the collection (call data layer save explicitly to save data to DB)
        /// </summary> 
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // This indexer overwrites an existing value of the same name and does not throw on
            // duplicates.
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        ///     Clears the current row (resets to default values)
        /// </summary>
        public void Clear()
        {
            // The setters raise change flags here, so ClearChangedFlags must come after them to
            // leave the cleared row unmarked.
            KbArticleTranslationID = DBNOKEY;
            KbArticleID_Primary = (int)DBNOKEY;
            KbArticleID_Secondary = (int)DBNOKEY;
            ClearChangedFlags();
            // After Clear, the next Save inserts a new row rather than updating the old one.
            IsNewRow = true;

        }
        /// <summary>
        ///     Clears the change flags for the columns in the database
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_KbArticleTranslationID = false;
            changeFlag_KbArticleID_Primary = false;
            changeFlag_KbArticleID_Secondary = false;
        }
        /// <summary>
        ///     Fills a database command with the provided MySqlParameters
        /// </summary>
        /// <param name="cmd">Command to fill</param>
        /// <param name="ps">Parameters to add</param>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // A null params array is treated as no parameters.
            if (ps == null)
                return;
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Removes the row with the supplied key from the database.
        /// </summary>
        protected static void Delete(int KbArticleTranslationID_In)
        {
            // This runs a single parameterized delete through DataLayerShortcut, outside the
            // impersonation scope that Save uses.
            DataLayerShortcut.ExecuteNonQuery("delete from " + KbArticleTranslationEntity.TableName + " where KbArticleTranslationID=@kbarticletranslationid",
                new SqlParameter("@kbarticletranslationid", KbArticleTranslationID_In)
                );
        }

        /// <summary>
        /// This method will either save the data to the DB as a new record/row or will call the update stored procedure.
        /// This is usually called after changes have been made to any of the exposed object properties.
        /// </summary>
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                // A database type other than these two writes nothing, yet the change flags are
                // still cleared below.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }
                // Flags are cleared only after a save that did not throw, so a failed save keeps
                // them raised.
                ClearChangedFlags();
            }
        }

        /// <summary>
        /// This method will save the data to the DB as SQL using the specified database connection if
        /// IsNewRow is true. Otherwise, this method will call the update method using the same parameters.
        /// </summary>
        protected void Save_SQL()
        {
            // The insert and the SCOPE_IDENTITY select run in one batch, so the new identity comes
            // from this insert. A trigger inserting into another table would not change it.
            if (IsNewRow)
            {
                //Insert New Row
                using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([KbArticleID_Primary], [KbArticleID_Secondary]) values (@KbArticleID_Primary, @KbArticleID_Secondary);  select Scope_Identity() as KbArticleTranslationID;", new SqlParameter("@KbArticleID_Primary", KbArticleID_Primary), new SqlParameter("@KbArticleID_Secondary", KbArticleID_Secondary)))
                {
                    rdr.Read();
                    // The reader is read once and the identity is parsed from its text form. The
                    // setter marks the ID as changed, and Save clears it afterwards.
                    KbArticleTranslationID = int.Parse(rdr["KbArticleTranslationID"].ToString());
                }
                // The row now exists, so the next Save on this object runs the update below.
                IsNewRow = false;
                return;
            }
            //Update Existing Row
            SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [KbArticleID_Primary]=@KbArticleID_Primary, [KbArticleID_Secondary]=@KbArticleID_Secondary where [KbArticleTranslationID] = @KbArticleTranslationID", new SqlParameter("@KbArticleID_Primary", KbArticleID_Primary), new SqlParameter("@KbArticleID_Secondary", KbArticleID_Secondary), new SqlParameter("@KbArticleTranslationID", KbArticleTranslationID));

        }
        /// <summary>
        /// This method will save the data to the DB as MySQLDirect if IsNewRow is true.
        /// Otherwise, this method will call the update method using the same parameters.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection cnn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // A shared lock serializes MySQL inserts across all entities that use
                    // ensureNoOtherSaves, one at a time per process.
                    lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        //Insert New Row
                        cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        cnn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + " (KbArticleID_Primary, KbArticleID_Secondary) values (@KbArticleID_Primary, @KbArticleID_Secondary)", cnn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@KbArticleID_Primary", KbArticleID_Primary);
                        cmd.Parameters.Add("@KbArticleID_Secondary", KbArticleID_Secondary);
                        cmd.ExecuteNonQuery();
                        // InsertId is read on the same connection and command that did the insert,
                        // which gives the generated key.
                        KbArticleTranslationID = Convert.ToInt32(cmd.InsertId);
                    }
                    // The flag is set only after the insert succeeds. If the insert throws, the
                    // row stays new.
                    IsNewRow = false;
                    return;
                }
                //Update Existing Row
                cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cnn.Open();
                cmd = new MySqlCommand("update " + TableName + " set KbArticleID_Primary=@KbArticleID_Primary, KbArticleID_Secondary=@KbArticleID_Secondary where KbArticleTranslationID = @KbArticleTranslationID", cnn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@KbArticleTranslationID", KbArticleTranslationID);
                cmd.Parameters.Add("@KbArticleID_Primary", KbArticleID_Primary);
                cmd.Parameters.Add("@KbArticleID_Secondary", KbArticleID_Secondary);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // The command and connection are disposed even when the insert or update throws.
                if (cmd != null) cmd.Dispose();
                if (cnn != null)
                {
                    cnn.Close();
                    cnn.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns false when no row matches. The object's fields are then left as they were, and
        /// only the change flags are cleared.
        /// </summary>
        private bool Load(Int32 KbArticleTranslationID_In)
        {
            bool successful = false;

            using (new DataLayerImpersonate())
            {
                // A database type other than these two leaves successful false, so the load
                // reports not found.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        successful = (Load_SQL(KbArticleTranslationID_In));
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        successful = (Load_MySQLDirect(KbArticleTranslationID_In));
                        break;
                }
            }

            ClearChangedFlags();
            return (successful);
        }

        private bool Load_SQL(Int32 KbArticleTranslationID_In)
        {
            SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [KbArticleTranslationID] = @KbArticleTranslationID", new SqlParameter("@KbArticleTranslationID", KbArticleTranslationID_In));
            using (rdr)
            {
                // No row means no Clear, so a failed load does not wipe values already in the
                // object.
                if (!rdr.Read())
                    return false;
                //We found one; fill the object.
                Clear();
                FillRow(rdr);
            }
            return true;
        }
        private bool Load_MySQLDirect(Int32 KbArticleTranslationID_In)
        {
            MySqlConnection cnn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;
            try
            {
                cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cnn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where KbArticleTranslationID = @KbArticleTranslationID", cnn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@KbArticleTranslationID", KbArticleTranslationID_In));
                rdr = cmd.ExecuteReader();
                // Returning from inside the try still runs the finally, so the reader, command and
                // connection are closed.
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
                if (cnn != null)
                {
                    cnn.Close();
                    cnn.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Gets an instance of KbArticleTranslationEntity using the supplied key.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static KbArticleTranslationEntity Get(Int32 KbArticleTranslationID_In)
        {
            KbArticleTranslationEntity rtnInstance = new KbArticleTranslationEntity();
            // A missing key returns null rather than an empty entity, so callers must check for
            // null.
            if (!rtnInstance.Load(KbArticleTranslationID_In))
                rtnInstance = null;
            return rtnInstance;
        }
        /// <summary>
        /// Gets an instance of KbArticleTranslationEntity using the supplied key.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static KbArticleTranslationEntity GetByKbArticleTranslationID(Int32 KbArticleTranslationID_In)
        {
            // Unlike Get, this goes through GetItemFromQuery, so the query is converted for MySQL
            // as well.
            return GetItemFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleTranslationID = @id", new SqlParameter("@id", KbArticleTranslationID_In));
        }
        /// <summary>
        ///     This is used to manually fill the object (used with MySQL data providers)
        /// </summary>
        /// <param name="reader">Row to get the data from</param>
        public void FillRow(IDataReader reader)
        {
            // In MySQL mode, columns are converted with Convert and DBNull becomes 0, the DBNOKEY
            // value. In SQL Server mode a direct cast is used, which throws on DBNull or on a
            // column that is not Int32.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object temp = reader["KbArticleTranslationID"];
                if (temp == System.DBNull.Value)
                {
                    KbArticleTranslationID = 0;
                }
                else
                {
                    KbArticleTranslationID = System.Convert.ToInt32(temp);
                }

                temp = reader["KbArticleID_Primary"];
                if (temp == System.DBNull.Value)
                {
                    KbArticleID_Primary = 0;
                }
                else
                {
                    KbArticleID_Primary = System.Convert.ToInt32(temp);
                }

                temp = reader["KbArticleID_Secondary"];
                if (temp == System.DBNull.Value)
                {
                    KbArticleID_Secondary = 0;
                }
                else
                {
                    KbArticleID_Secondary = System.Convert.ToInt32(temp);
                }
            }
            else
            {
                KbArticleTranslationID = (Int32)reader["KbArticleTranslationID"];
                KbArticleID_Primary = (Int32)reader["KbArticleID_Primary"];
                KbArticleID_Secondary = (Int32)reader["KbArticleID_Secondary"];

            }
            // A filled row counts as existing, so the next Save runs an update. The flags are
            // cleared because the setters above raised them.
            IsNewRow = false;
            ClearChangedFlags();
        }

        /// <summary>
        /// Gets an instance of KbArticleTranslationEntity from a custom query.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        // No extra columns are copied here. Use GetListFromQueryWithCustomFields
                        // to fill htExtras.
                        return (GetListFromQuery_MySQLDirect(query, new string[] { }, parameters));
                    default:
                        // Every type other than MySQLDirect falls through to SQL Server.
                        return (GetListFromQuery_SQL(query, new string[] { }, parameters));
                }
            }
        }
        /// <summary>
        /// Gets an instance of KbArticleTranslationEntity from a custom query - SQL SERVER Supported
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<KbArticleTranslationEntity> results = new List<KbArticleTranslationEntity>();
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (rdr.Read())
                {
                    KbArticleTranslationEntity newObj = new KbArticleTranslationEntity();
                    newObj.FillRow(rdr);
                    // Each extra name must be a column in the result set. Otherwise reading it
                    // from the reader fails.
                    foreach (string fieldName in extras)
                    {
                        newObj.htExtras[fieldName] = rdr[fieldName];
                    }
                    results.Add(newObj);
                }
            }
            return results;

        }
        /// <summary>
        /// Gets a List of KbArticleTranslationEntity from a custom query - MySQLDirect Version
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<KbArticleTranslationEntity> results = new List<KbArticleTranslationEntity>();

            // The query and SqlParameters are rewritten into MySQL form before running, so callers
            // can write one query for both databases.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection cnn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;
            try
            {
                cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cnn.Open();
                cmd = new MySqlCommand(convertedData.query, cnn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, convertedData.parameters);

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    KbArticleTranslationEntity newObj = new KbArticleTranslationEntity();
                    newObj.FillRow(rdr);

                    foreach (string fieldName in extras)
                    {
                        newObj.htExtras[fieldName] = rdr[fieldName];
                    }
                    results.Add(newObj);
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
                if (cnn != null)
                {
                    cnn.Close();
                    cnn.Dispose();
                }
            }

            return results;

        }
       
        /// <summary>
        /// Gets an instance of KbArticleTranslationEntity from a custom query.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        return (GetListFromQuery_MySQLDirect(query, extras, parameters));
                    default:
                        return (GetListFromQuery_SQL(query, extras, parameters));
                }
            }
        }

        /// <summary>
        /// Gets an instance of KbArticleTranslationEntity from a custom query.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static KbArticleTranslationEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<KbArticleTranslationEntity> allItems = new List<KbArticleTranslationEntity>();
            using (new DataLayerImpersonate())
            {
                // Unlike GetListFromQuery there is no default case, so any other database type
                // gives an empty list and a null result.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        allItems = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        allItems = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            // An empty result gives null. With several rows only the first is returned, in
            // whatever order the query gives.
            if (allItems.Count == 0)
                return null;
            return allItems[0];
        }

        /// <summary>
        /// Gets a collection of all instances of KbArticleTranslationEntity.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// Gets a collection of all instances of KbArticleTranslationEntity.
        /// </summary>
        /// <param name="orderby">Optional ORDER BY clause</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetAll(string orderby)
        {
            string orderbyclause = "";
            if (!String.IsNullOrEmpty(orderby))
            {
                // The order by text is put into the SQL as-is.
                orderbyclause = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + orderbyclause);
        }


        /// <summary>
        /// Gets a Dictionary of all instances of KbArticleTranslationEntity with the KbArticleTranslationID as the key.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static Dictionary<int, KbArticleTranslationEntity> GetDictionary()
        {
            Dictionary<int, KbArticleTranslationEntity> dict = new Dictionary<int, KbArticleTranslationEntity>();
            List<KbArticleTranslationEntity> allItems = GetAll();
            foreach (KbArticleTranslationEntity currentItem in allItems)
            {
                // The indexer keeps the last row for a duplicate ID rather than throwing.
                dict[currentItem.KbArticleTranslationID] = currentItem;
            }
            return dict;
        }

        /// <summary>
        /// Gets a collection of objects from a paged list. You must pass the pageIndex (0-based)
        /// and pageSize parameters to retrieve the objects; totalItems will be updated after the
        /// list is retrieved.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Example: pageindex 2 with pagesize 50 gives skip 100 and take 50. The product is not
            // checked for overflow.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Gets a collection of objects from a paged list. You will pass in the starting index (skip) and number of items (take) to retrieve.
        /// The totalItems is updated after the list is retrieved.  Please note that skip and take refer to the count and not the index value, so
        /// retrieving the first 50 records would have a skip of 0 and a take of 50.  Retrieving the next 50 records would be a skip of 50 and a take of 50.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // An order is required because paging without one has no stable order.
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }
            List<SqlParameter> parameters = new List<SqlParameter>(parms);
            StringBuilder query = new StringBuilder();
            // Select, from and where are caller-supplied SQL text placed straight into the query.
            // Only the values in parms are sent as parameters.
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                query.AppendFormat("where {0} ", where);
            }

            // First just try to do this via query rewriting to take advantage of
            // DB level paging if available (example: MySQL)
            string ssiQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            // An empty rewrite result means DataLayerShortcut cannot page on this database, so the
            // whole list is loaded and sliced below.
            if (!string.IsNullOrEmpty(ssiQuery))
            {
                // If we are able to rewrite the query for ranging, then we have to
                // do a second query to get the total count
                query.Length = 0;
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    query.AppendFormat("where {0} ", where);
                }

                // The count query reuses the same parameters, so the where text may use the same
                // names.
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parameters.ToArray());
                return GetListFromQuery(ssiQuery, parameters.ToArray());
            }
            else
            {
                // We are not able to rewrite the query to take advantage of this DB, so
                // we have to do it the local / not so efficient way
                query.Length = 0;
                query.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                {
                    query.AppendFormat("where {0} ", where);
                }

                if (!string.IsNullOrEmpty(orderby))
                {
                    query.AppendFormat("order by {0} ", orderby);
                }
                // This fallback loads every matching row into memory before taking the requested
                // range.
                var results = new List<KbArticleTranslationEntity>(GetListFromQuery(query.ToString(), parameters.ToArray()));
                int startIndex = skip;
                // A skip at or past the end returns an empty list and leaves totalItems at 0, not
                // the real count.
                if (startIndex >= results.Count)
                {
                    return new List<KbArticleTranslationEntity>();
                }
                // Example: with 120 rows, skip 100 and take 50, this gives Min(50, 20), which is
                // 20 rows.
                int removeCount = Math.Min(take, results.Count - startIndex);
                var toReturn = new List<KbArticleTranslationEntity>();
                toReturn.AddRange(results.GetRange(startIndex, removeCount));
                totalItems = results.Count;
                return toReturn;
            }
        }


        /// <summary>
        /// Gets a collection of KbArticleTranslationEntity. Conditions are: =.
        /// </summary>
        /// <param name="KbArticleID_Primary_In">.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetByKbArticleID_Primary(Int32 KbArticleID_Primary_In)
        {
            return GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Primary = @id", new SqlParameter("@id", KbArticleID_Primary_In));
        }

        /// <summary>
        /// Gets a collection of KbArticleTranslationEntity using orderBy. Conditions are: =.
        /// Order will be applied as specified in the string.
        /// </summary>
        /// <param name="KbArticleID_Primary_In">.</param>
        /// <param name="orderBy">Expression to use in the ORDER BY</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetByKbArticleID_Primary(Int32 KbArticleID_Primary_In, string orderBy)
        {
            // orderBy is put into the SQL as-is, with no check for empty, so an empty value leaves
            // a dangling "order by".
            return GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Primary = @id order by " + orderBy, new SqlParameter("@id", KbArticleID_Primary_In));
        }

        /// <summary>
        /// Gets a collection of KbArticleTranslationEntity. Conditions are: =.
        /// </summary>
        /// <param name="KbArticleID_Secondary_In">.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetByKbArticleID_Secondary(Int32 KbArticleID_Secondary_In)
        {
            return GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Secondary = @id", new SqlParameter("@id", KbArticleID_Secondary_In));
        }

        /// <summary>
        /// Gets a collection of KbArticleTranslationEntity using orderBy. Conditions are: =.
        /// Order will be applied as specified in the string.
        /// </summary>
        /// <param name="KbArticleID_Secondary_In">.</param>
        /// <param name="orderBy">Expression to use in the ORDER BY</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static List<KbArticleTranslationEntity> GetByKbArticleID_Secondary(Int32 KbArticleID_Secondary_In, string orderBy)
        {
            return GetListFromQuery("select * from " + KbArticleTranslationEntity.TableName + " where KbArticleID_Secondary = @id order by " + orderBy, new SqlParameter("@id", KbArticleID_Secondary_In));
        }
    }
}
