/*
 * Maps rows of the Files table onto entity objects and writes them back, taking the SQL Server or
 * MySQL route on each call from DataLayerGenerator_Settings. Each property setter raises that
 * column's change flag when the value differs, and FillRow, Save, Load and Clear reset the flags.
 * IsNewRow picks insert or update in Save: a successful insert stores the generated FileID and
 * clears it, and FillRow clears it for loaded rows. Every query path builds FileEntity objects
 * through FillRow and copies any named extra columns into a case-insensitive dictionary. Paged
 * reads count the matching rows and slice them, either in SQL or in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using BridaNix.Data;

namespace BridaNix.Data
{
    [Serializable]
    public class FileEntityBase : EntityBase
    {
        #region Constructors

        #endregion

        #region Static Methods

        /// <summary>
        /// SQL Server gets the bracketed, schema-qualified form "[dbo].[&lt;prefix&gt;Files]"; the
        /// other engine gets the bare "&lt;prefix&gt;Files".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "Files]";
                }
                else
                {
                    return Constants.DBPrefix + "Files";
                }
            }
        }


        /// <summary>
        /// Utility function that generates a comma-separated string that represents the names of all columns in the table. Useful for building queries.
        /// </summary>
        /// <param name="tableNameToUse">Optional parameter that allows you to specify the table name to apply to each column (eg "MyTable.Column1")</param>
        /// <returns>A sting that contains all of the column names</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // Example: "f" gives "f.[FileID],f.[FileDirectoryID],...,f.[CRC]", while null or empty
            // gives the six bracketed names with no prefix. The brackets are SQL Server quoting.
            return string.Format("{0}[FileID],{0}[FileDirectoryID],{0}[FileNameOriginal],{0}[FileNameOnDisk],{0}[Length],{0}[CRC]",
                (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }


        /// <summary>
        /// Removes the row with this FileID through DataLayerShortcut; an id with no row matches
        /// nothing and deletes nothing.
        /// </summary>
        protected static void Delete(int FileID_In)
        {
            string query = "delete from " + TableName + " where FileID=@fileid";
            DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@fileid", FileID_In));
        }

        /// <summary>
        /// A null array adds nothing; otherwise every parameter is attached in order.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;

            foreach (MySqlParameter temp in ps)
            {
                cmd.Parameters.Add(temp);
            }
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// Backing field for FileID. Each column has a value field plus a change flag that its
        /// setter raises when the new value differs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _FileID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FileID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _FileDirectoryID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FileDirectoryID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _FileNameOriginal = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FileNameOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _FileNameOnDisk = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FileNameOnDisk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Length;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_Length;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _CRC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CRC;


        /// <summary>
        /// True until the row exists in the database. Construction and Clear set it, and FillRow
        /// and a successful insert reset it; Save uses it to choose between insert and update.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        public const int DBNOKEY = 0;
        /// <summary>
        /// Extra result columns keyed case-insensitively, so "Total" and "total" address the same
        /// entry; filled by the list loaders and by AddCustomField.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Properties

        public int FileID
        {
            [DebuggerStepThrough()]
            get { return _FileID; }
            [DebuggerStepThrough()]
            set
            {
                // The flag is only ever raised here. Setting the old value back does not lower it;
                // only ClearChangedFlags does.
                if (value != _FileID) changeFlag_FileID = true;
                _FileID = value;
            }
        }


        public int FileDirectoryID
        {
            [DebuggerStepThrough()]
            get { return _FileDirectoryID; }
            [DebuggerStepThrough()]
            set
            {
                if (value != _FileDirectoryID) changeFlag_FileDirectoryID = true;
                _FileDirectoryID = value;
            }
        }


        public string FileNameOriginal
        {
            [DebuggerStepThrough()]
            get { return _FileNameOriginal; }
            [DebuggerStepThrough()]
            set
            {
                // Same rule as the numeric setters; the leading flag test skips the string
                // comparison once the flag is already raised.
                if (!changeFlag_FileNameOriginal && value != _FileNameOriginal) changeFlag_FileNameOriginal = true;
                _FileNameOriginal = value;
            }
        }


        public string FileNameOnDisk
        {
            [DebuggerStepThrough()]
            get { return _FileNameOnDisk; }
            [DebuggerStepThrough()]
            set
            {
                if (!changeFlag_FileNameOnDisk && value != _FileNameOnDisk) changeFlag_FileNameOnDisk = true;
                _FileNameOnDisk = value;
            }
        }


        public int Length
        {
            [DebuggerStepThrough()]
            get { return _Length; }
            [DebuggerStepThrough()]
            set
            {
                if (value != _Length) changeFlag_Length = true;
                _Length = value;
            }
        }


        public long CRC
        {
            [DebuggerStepThrough()]
            get { return _CRC; }
            [DebuggerStepThrough()]
            set
            {
                if (value != _CRC) changeFlag_CRC = true;
                _CRC = value;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns the custom field value for the passed in field, or <c>null</c> if no value exists for this field.
        /// Custom fields are fields that appear in the custom dictionary exposed by the object.  These are fields that
        /// explicitly are not defined as columns on the table but are rather selected as part of the result.
        /// </summary>
        /// <param name="fieldName">The name of the custom field</param>
        /// <returns>object</returns>
        public object GetCustomField(string fieldName)
        {
            // TryGetValue leaves result null when the key is absent, so a missing field and one
            // stored as null look the same.
            object result;
            htExtras.TryGetValue(fieldName, out result);
            return result;
        }
        /// <summary>
        /// Adds or sets the value of a custom field for this object.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <param name="fieldValue">The value of the field</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // Overwrites any earlier value stored under a name that differs only in case.
            htExtras[fieldName] = fieldValue;
        }
        public void Clear()
        {
            // Going through the setters raises flags for any non-default values; they are reset
            // just below.
            this.FileID = 0;
            this.FileDirectoryID = 0;
            this.FileNameOriginal = string.Empty;
            this.FileNameOnDisk = string.Empty;
            this.Length = 0;
            this.CRC = 0;

            this.ClearChangedFlags();
            // Marks the object new, so the next Save inserts instead of updating.
            this.IsNewRow = true;
        }

        public void ClearChangedFlags()
        {
            changeFlag_FileID = false;
            changeFlag_FileDirectoryID = false;
            changeFlag_FileNameOriginal = false;
            changeFlag_FileNameOnDisk = false;
            changeFlag_Length = false;
            changeFlag_CRC = false;
        }

        public virtual void Save()
        {
            // The impersonation scope covers both the database write and the flag reset.
            using (new DataLayerImpersonate())
            {
                // If the configured type is neither engine, nothing is written but the flags are
                // still cleared.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }
                this.ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            if (IsNewRow)
            {

                SqlDataReader RDR = null;
                try
                {
                    // The batch inserts, then selects Scope_Identity(), the identity generated in
                    // this scope, so the reader's one row carries the new FileID. A
                    // FileDirectoryID of 0 is stored as NULL, and FillRow maps NULL back to 0.
                    RDR = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                                                  "insert into " + TableName + " ([FileDirectoryID], [FileNameOriginal], [FileNameOnDisk], [Length], [CRC]) values (@FileDirectoryID, @FileNameOriginal, @FileNameOnDisk, @Length, @CRC);  select Scope_Identity() as FileID;",
                                                  FileDirectoryID == 0 ? new SqlParameter("@FileDirectoryID", DBNull.Value) : new SqlParameter("@FileDirectoryID", FileDirectoryID),
                                                  new SqlParameter("@FileNameOriginal", FileNameOriginal),
                                                  new SqlParameter("@FileNameOnDisk", FileNameOnDisk),
                                                  new SqlParameter("@Length", Length),
                                                  new SqlParameter("@CRC", CRC)
                        );
                    RDR.Read();
                    // Scope_Identity comes back as a decimal, so it goes through its text and
                    // int.Parse. The setter raises the FileID flag, which Save clears afterwards.
                    this.FileID = int.Parse(RDR["FileID"].ToString());
                }
                finally
                {
                    if (RDR != null)
                    {
                        RDR.Dispose();
                    }
                }
                // Set only after the id was read. If the insert throws, the object stays new and a
                // retry inserts again.
                this.IsNewRow = false;
            }
            else
            {
                // All five data columns are written, matched on the current FileID; an id with no
                // row updates nothing.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                                          "update " + TableName + " set [FileDirectoryID]=@FileDirectoryID, [FileNameOriginal]=@FileNameOriginal, [FileNameOnDisk]=@FileNameOnDisk, [Length]=@Length, [CRC]=@CRC where [FileID] = @FileID",
                                          FileDirectoryID == 0 ? new SqlParameter("@FileDirectoryID", DBNull.Value) : new SqlParameter("@FileDirectoryID", FileDirectoryID),
                                          new SqlParameter("@FileNameOriginal", FileNameOriginal),
                                          new SqlParameter("@FileNameOnDisk", FileNameOnDisk),
                                          new SqlParameter("@Length", Length),
                                          new SqlParameter("@CRC", CRC),
                                          new SqlParameter("@FileID", this.FileID)
                    );

            }
        }

        protected void Save_MySQLDirect()
        {
            MySqlConnection cn = null;
            MySqlCommand cmd = null;

            try
            {
                if (IsNewRow)
                {
                    // Only one thread in this process at a time runs an insert under the shared
                    // ensureNoOtherSaves lock. cmd.InsertId, the auto-increment id produced by
                    // this command's insert, is read while the lock is still held.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        cn.Open();

                        cmd = new MySqlCommand("insert into " + TableName + " (FileDirectoryID, FileNameOriginal, FileNameOnDisk, Length, CRC) values (@FileDirectoryID, @FileNameOriginal, @FileNameOnDisk, @Length, @CRC)", cn);
                        cmd.CommandType = CommandType.Text;
                        // 0 is written as NULL, mirroring the SQL Server path.
                        if (FileDirectoryID == 0)
                            cmd.Parameters.Add("@FileDirectoryID", DBNull.Value);
                        else
                            cmd.Parameters.Add("@FileDirectoryID", FileDirectoryID);
                        cmd.Parameters.Add("@FileNameOriginal", FileNameOriginal);
                        cmd.Parameters.Add("@FileNameOnDisk", FileNameOnDisk);
                        cmd.Parameters.Add("@Length", Length);
                        cmd.Parameters.Add("@CRC", CRC);

                        cmd.ExecuteNonQuery();

                        this.FileID = Convert.ToInt32(cmd.InsertId);
                    }
                    this.IsNewRow = false;
                }
                else
                {
                    // Updates open their own connection outside the lock.
                    cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    cn.Open();

                    cmd = new MySqlCommand("update " + TableName + " set FileDirectoryID=@FileDirectoryID, FileNameOriginal=@FileNameOriginal, FileNameOnDisk=@FileNameOnDisk, Length=@Length, CRC=@CRC where FileID = @FileID", cn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@FileID", this.FileID);
                    if (FileDirectoryID == 0)
                        cmd.Parameters.Add("@FileDirectoryID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@FileDirectoryID", FileDirectoryID);
                    cmd.Parameters.Add("@FileNameOriginal", FileNameOriginal);
                    cmd.Parameters.Add("@FileNameOnDisk", FileNameOnDisk);
                    cmd.Parameters.Add("@Length", Length);
                    cmd.Parameters.Add("@CRC", CRC);

                    cmd.ExecuteNonQuery();

                }
            }
            finally
            {
                // The command is disposed before its connection is closed, and both run even when
                // the insert or update throws.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills this object from the row with the given id and reports whether one was found; an
        /// unknown database type yields false.
        /// </summary>
        private bool Load(int FileID_In)
        {
            bool success = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    success = Load_SQL(FileID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    success = Load_MySQLDirect(FileID_In);
                }
            }
            // Runs whether or not a row was found, after the impersonation scope has ended.
            ClearChangedFlags();
            return success;
        }

        private bool Load_SQL(int FileID_In)
        {
            SqlDataReader RDR = null;
            try
            {
                RDR = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [FileID] = @FileID", new SqlParameter("@FileID", FileID_In));
                // A missing row returns before Clear, so a failed load leaves the object's values
                // untouched; the finally block still disposes the reader.
                if (!RDR.Read())
                {
                    return false; // no rows to return
                }
                // Clear then FillRow: every column is overwritten and IsNewRow ends false.
                this.Clear();
                FillRow(RDR);
            }
            finally
            {
                if (RDR != null)
                {
                    RDR.Dispose();
                }
            }
            return true;
        }

        private bool Load_MySQLDirect(int FileID_In)
        {
            MySqlConnection cn = null;
            MySqlCommand cmd = null;
            MySqlDataReader RDR = null;

            try
            {
                cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cn.Open();

                cmd = new MySqlCommand("select * from " + TableName + " where FileID = @FileID", cn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@FileID", FileID_In));

                RDR = cmd.ExecuteReader();
                // A null reader is treated like an empty result.
                if (RDR == null || !RDR.Read())
                {
                    return false;
                }
                this.Clear();
                FillRow(RDR);
            }
            finally
            {
                if (RDR != null)
                {
                    RDR.Close();
                    RDR.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
            return true;
        }
        public static FileEntity Get(int FileID_In)
        {
            // Returns null, not an empty entity, when no row has this id.
            FileEntity newFileEntityEntity = new FileEntity();
            if (newFileEntityEntity.Load(FileID_In) == false)
            {
                newFileEntityEntity = null;
            }
            return newFileEntityEntity;
        }
        public static FileEntity GetByFileID(int FileID_In)
        {
            // Same lookup as Get but through GetItemFromQuery, which loads the matching rows and
            // returns the first one or null.
            return GetItemFromQuery("select * from " + TableName + " where FileID = @id", new SqlParameter("@id", FileID_In));
        }
        /// <summary>
        /// Copies the current reader row into the properties. The reader must already be positioned
        /// on a row, and the result must contain all six columns.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            object temp;
            // The MySQL path converts each value with Convert and maps NULL to 0 or an empty
            // string, so any numeric type the provider returns is accepted.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                temp = reader["FileID"];
                if (temp == DBNull.Value)
                {
                    this.FileID = 0;
                }
                else
                {
                    this.FileID = Convert.ToInt32(temp);
                }
                temp = reader["FileDirectoryID"];
                if (temp == DBNull.Value)
                {
                    this.FileDirectoryID = 0;
                }
                else
                {
                    this.FileDirectoryID = Convert.ToInt32(temp);
                }
                temp = reader["FileNameOriginal"];
                if (temp == DBNull.Value)
                {
                    this.FileNameOriginal = string.Empty;
                }
                else
                {
                    this.FileNameOriginal = temp.ToString();
                }
                temp = reader["FileNameOnDisk"];
                if (temp == DBNull.Value)
                {
                    this.FileNameOnDisk = string.Empty;
                }
                else
                {
                    this.FileNameOnDisk = temp.ToString();
                }
                temp = reader["Length"];
                if (temp == DBNull.Value)
                {
                    this.Length = 0;
                }
                else
                {
                    this.Length = Convert.ToInt32(temp);
                }
                temp = reader["CRC"];
                if (temp == DBNull.Value)
                {
                    this.CRC = 0;
                }
                else
                {
                    this.CRC = Convert.ToInt64(temp);
                }
            }
            else
            {
                // The SQL Server path casts directly, so the columns must come back as int, string
                // and bigint. Only FileDirectoryID is checked for NULL, matching Save storing
                // directory 0 as NULL.
                this.FileID = (Int32)reader["FileID"];
                temp = reader["FileDirectoryID"];
                if (temp == DBNull.Value)
                {
                    this.FileDirectoryID = 0;
                }
                else
                {
                    this.FileDirectoryID = (Int32)temp;
                }
                this.FileNameOriginal = (string)reader["FileNameOriginal"];
                this.FileNameOnDisk = (string)reader["FileNameOnDisk"];
                this.Length = (Int32)reader["Length"];
                this.CRC = (Int64)reader["CRC"];
            }
            // A row read from the database is no longer new, so Save will update it; the flags
            // raised by the setters above are dropped.
            IsNewRow = false;
            ClearChangedFlags();
        }
        public static List<FileEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<FileEntity> result;
            using (new DataLayerImpersonate())
            {
                // Only MySQLDirect takes the MySQL path; every other type, SqlServer included,
                // goes to the SQL loader.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    result = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    result = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
            return result;
        }
        public static List<FileEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            var list = new List<FileEntity>();
            // The using block disposes the reader even if FillRow or an extra lookup throws.
            using (SqlDataReader RDR = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (RDR.Read())
                {
                    FileEntity newFileEntity = new FileEntity();

                    newFileEntity.FillRow(RDR);
                    // Each extra name must be a column in the result; its raw value, DBNull
                    // included, goes into htExtras.
                    foreach (string extraProp in extras)
                    {
                        newFileEntity.htExtras[extraProp] = RDR[extraProp];
                    }
                    list.Add(newFileEntity);
                }
            }
            return list;
        }
        public static List<FileEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            var list = new List<FileEntity>();
            // The query text and SqlParameters are passed through ConvertParametersToMySQLDirect,
            // and the query and parameters it returns are what actually run.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData cmsdd = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection cn = null;
            MySqlCommand cmd = null;
            MySqlDataReader RDR = null;
            try
            {
                cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cn.Open();

                cmd = new MySqlCommand(cmsdd.query, cn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, cmsdd.parameters);

                RDR = cmd.ExecuteReader();
                while (RDR.Read())
                {
                    FileEntity newFileEntity = new FileEntity();

                    newFileEntity.FillRow(RDR);
                    foreach (string extraProp in extras)
                    {
                        newFileEntity.htExtras[extraProp] = RDR[extraProp];
                    }

                    list.Add(newFileEntity);
                }

            }
            finally
            {
                // The reader is closed before the command and connection, and all three run even
                // if a row fails to load.
                if (RDR != null)
                {
                    RDR.Close();
                    RDR.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }
            }

            return list;
        }

        /// <summary>
        /// Generally this function is onyl used when you know you are expecting extra fields in your query
        /// </summary>
        /// <param name="query">The full query as a string</param>
        /// <param name="extras">An array of extra field names that will be in the results</param>
        /// <param name="parameters">The parameters that go with the query</param>
        /// <returns>A list of objects</returns>
        public static List<FileEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            // Unlike GetItemFromQuery, an unrecognised type falls back to the SQL Server loader.
            List<FileEntity> result;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        result = GetListFromQuery_SQL(query, extras, parameters);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        result = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;

                    default:
                        result = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return result;
        }
        public static FileEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<FileEntity> list = new List<FileEntity>();
            using (new DataLayerImpersonate())
            {
                // There is no default case: any other type leaves the list empty and the method
                // returns null.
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

            // Every matching row is loaded, but only the first, in the query's order, is returned.
            return list[0];
        }

        public static List<FileEntity> GetAll()
        {
            // A null order adds no order by clause, so rows come back in whatever order the
            // database returns them.
            return GetAll(null);
        }
        public static List<FileEntity> GetAll(string orderby)
        {
            string strorderby = string.Empty;
            if (string.IsNullOrEmpty(orderby) == false)
            {
                // orderby is appended as raw SQL text, e.g. "FileID desc" gives "... order by
                // FileID desc".
                strorderby = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + strorderby);
        }

        public static Dictionary<int, FileEntity> GetDictionary()
        {
            var dict = new Dictionary<int, FileEntity>();

            List<FileEntity> list = GetAll();
            foreach (FileEntity obj in list)
            {
                // Keyed by FileID; if two rows shared an id, the later one would replace the
                // earlier.
                dict[obj.FileID] = obj;
            }
            return dict;
        }

        /// <summary>
        /// Selects data within a 'paged' range of data.  This allows you to do grid paging which is beyond the normal paging of data.
        /// </summary>
        /// <param name="pageindex">Page index to view.  Starts at 0.</param>
        /// <param name="pagesize">The size of each page to grab</param>
        /// <param name="select">Additional select values that you want in the query, or leave empty</param>
        /// <param name="from">From statement</param>
        /// <param name="orderby">Orderby statement, cannot be null or you will get exception</param>
        /// <param name="where">Where portion of sql, or leave empty for entire table</param>
        /// <param name="totalItems">Out param that grabs the total number of items that would be available via the expression without the paging</param>
        /// <param name="parms">Parameters to send in for your sql query</param>
        /// <returns></returns>
        public static List<FileEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // The page index becomes a skip count: page 2 with size 25 skips 50 rows and takes 25.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Selects data within a range of data.  This allows you to do grid paging which is beyond the normal paging of data.
        /// </summary>
        /// <param name="skip">Number of items to skip</param>
        /// <param name="take">Number of items to take after the skip</param>
        /// <param name="select">Additional select values that you want in the query, or leave empty</param>
        /// <param name="from">From statement</param>
        /// <param name="orderby">Orderby statement, cannot be null or you will get exception</param>
        /// <param name="where">Where portion of sql, or leave empty for entire table</param>
        /// <param name="totalItems">Out param that grabs the total number of items that would be available via the expression without the paging</param>
        /// <param name="parms">Parameters to send in for your sql query</param>
        /// <returns></returns>
        public static List<FileEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Set first so the out parameter is assigned even on the paths that return early.
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // Copied into a list so each query gets its own parameter array through ToArray.
            var @params = new List<SqlParameter>(parms);

            var queryBuilder = new StringBuilder();
            // select is used as the whole column list, so it must include every column FillRow
            // reads; the where text is added only when non-empty.
            queryBuilder.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                queryBuilder.AppendFormat("where {0} ", where);
            // When ConvertToRangedQuery returns text, the database applies skip and take. When it
            // returns null or empty, the branch below loads every row and slices in memory.
            string query = DataLayerShortcut.ConvertToRangedQuery(queryBuilder.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(query))
            {
                queryBuilder.Length = 0;
                queryBuilder.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    queryBuilder.AppendFormat("where {0} ", where);
                // The total comes from a separate count over the same from and where text, using
                // the same parameters.
                totalItems = DataLayerShortcut.ExecuteScalar(queryBuilder.ToString(), @params.ToArray());
                return FileEntity.GetListFromQuery(query, @params.ToArray());
            }
            else
            {
                queryBuilder.Length = 0;
                queryBuilder.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    queryBuilder.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    queryBuilder.AppendFormat("order by {0} ", orderby);

                // Do it manually
                var list = new List<FileEntity>(FileEntity.GetListFromQuery(queryBuilder.ToString(), @params.ToArray()));
                int startIndex = skip;
                // If skip is at or past the end, an empty list is returned and totalItems stays 0
                // rather than the row count.
                if (startIndex >= list.Count)
                {
                    // They skipped past the end of the recordset.  Just return an empty recordset.
                    return new List<FileEntity>();
                }

                // Example: with 60 rows, skip 50 and take 25, count is min(25, 10) = 10, so rows
                // 50 to 59 come back and totalItems is 60.
                int count = Math.Min(take, list.Count - startIndex);

                var results = new List<FileEntity>();
                results.AddRange(list.GetRange(startIndex, count));

                totalItems = list.Count;
                return results;
            }
        }
        public static List<FileEntity> GetByFileDirectoryID(int FileDirectoryID_In)
        {
            // A directory id of 0 matches no rows saved through this class, because Save stores 0
            // as NULL and = never matches NULL in SQL.
            return GetListFromQuery("select * from " + TableName + " where FileDirectoryID = @id", new SqlParameter("@id", FileDirectoryID_In));
        }
        public static List<FileEntity> GetByFileDirectoryID(int FileDirectoryID_In, string orderBy)
        {
            // orderBy is appended unchanged after "order by" and must be non-empty, or the
            // statement ends with a bare order by.
            return GetListFromQuery("select * from " + TableName + " where FileDirectoryID = @id order by " + orderBy, new SqlParameter("@id", FileDirectoryID_In));
        }

        #endregion
    }
}
