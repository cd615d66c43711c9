using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Diagnostics;

using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
    /// <summary>Information about a survey</summary>
    [Serializable]
    public class SurveyDefinitionEntityBase : EntityBase
    {
        #region Constants

        /// <summary>SurveyDefinitionID for rows that are not saved to the database</summary>
        public const int DBNOKEY = 0;

        #endregion Constants

        #region Public Data

        #region Table structure

        /// <summary>The table name as it is found in the database. If using SQL Server, the name is properly formatted with [] already.</summary>
        public static string TableName
        {
            get
            {
                // SQL Server names come back already bracketed, so callers must not add brackets
                // of their own.
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "SurveyDefinitions]";
                }
                else
                {
                    return Constants.DBPrefix + "SurveyDefinitions";
                }
            }
        }

        /// <summary>Enumeration of all table fields in their natural order and cast as strings</summary>
        /// <param name="tableNameToUse">Optional parameter that will alias all the column names with the specified table name or alias. If omitted, columns are just returned.</param>
        /// <returns>String of field names</returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // With alias "S" this gives
            // "S.[SurveyDefinitionID],S.[HeaderText],S.[ThankYouText],S.[SurveyName]". Without an
            // alias the leading prefix is simply dropped. The brackets are always added, whatever
            // the database type.
            return string.Format("{0}[SurveyDefinitionID],{0}[HeaderText],{0}[ThankYouText],{0}[SurveyName]",
                (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
        }
        #endregion Table structure

        #region EC support

        /// <summary>When adding new columns from entity core, this will pull the value from dynamic data, or return null if not found</summary>
        /// <param name="fieldName">The name of the column from the query to pull</param>
        /// <returns>Item that was returned from the database query</returns>
        public object GetCustomField(string fieldName)
        {
            object ret;
            // Returns null when the field is absent. Lookups ignore case because htExtras uses
            // OrdinalIgnoreCase.
            htExtras.TryGetValue(fieldName, out ret);
            return ret;
        }

        /// <summary>Adds custom information to this object</summary>
        /// <param name="fieldName">Field name to add</param>
        /// <param name="fieldValue">Field value to add</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
        #endregion EC support

        #region Field variables and properties

        #region SurveyDefinitionID field

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int _SurveyDefinitionID;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SurveyDefinitionID;

        /// <summary>SurveyDefinitionID: This field represents the column "SurveyDefinitionID" - Primary key</summary>
        public int SurveyDefinitionID
        {
            [DebuggerStepThrough]
            get { return _SurveyDefinitionID; }
            [DebuggerStepThrough]
            set
            {
                // The flag is set whenever the ID actually changes. Assigning the same value
                // leaves the flag as it is.
                if(value != _SurveyDefinitionID)
                {
                    changeFlag_SurveyDefinitionID = true;
                }

                _SurveyDefinitionID = value;
            }
        }
        #endregion

        #region HeaderText field

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string _HeaderText = string.Empty;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected bool changeFlag_HeaderText;

        /// <summary>HeaderText: This field represents the column "HeaderText"</summary>
        public string HeaderText
        {
            [DebuggerStepThrough]
            get { return _HeaderText; }
            [DebuggerStepThrough]
            set
            {
                // Once set, the flag stays set even if the text is later changed back. Only
                // ClearChangedFlags resets it.
                if(!changeFlag_HeaderText && value != _HeaderText)
                {
                    changeFlag_HeaderText = true;
                }

                _HeaderText = value;
            }
        }
        #endregion

        #region ThankYouText field

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string _ThankYouText = string.Empty;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ThankYouText;

        /// <summary>ThankYouText: This field represents the column "ThankYouText"</summary>
        public string ThankYouText
        {
            [DebuggerStepThrough]
            get { return _ThankYouText; }
            [DebuggerStepThrough]
            set
            {
                if(!changeFlag_ThankYouText && value != _ThankYouText)
                {
                    changeFlag_ThankYouText = true;
                }

                _ThankYouText = value;
            }
        }
        #endregion

        #region SurveyName field

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string _SurveyName = string.Empty;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SurveyName;

        /// <summary>SurveyName: This field represents the column "SurveyName"</summary>
        public string SurveyName
        {
            [DebuggerStepThrough]
            get { return _SurveyName; }
            [DebuggerStepThrough]
            set
            {
                if(!changeFlag_SurveyName && value != _SurveyName)
                {
                    changeFlag_SurveyName = true;
                }

                _SurveyName = value;
            }
        }
        #endregion

        #endregion Field variables and properties

        #endregion Public Data

        #region Misc

        /// <summary>This checks if this is a new row that isn't in the database yet</summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>Holds custom dynamic data</summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion Misc

        #region Public Functions

        /// <summary>Clears all fields and resets the state of this object</summary>
        public void Clear()
        {
            // These setters raise change flags, so ClearChangedFlags must come after them to leave
            // a clean state.
            SurveyDefinitionID = 0;
            HeaderText = string.Empty;
            ThankYouText = string.Empty;
            SurveyName = string.Empty;

            ClearChangedFlags();
            
            // Marks the object for insert, so the next Save creates a new row instead of updating
            // ID 0.
            IsNewRow = true;
        }

        /// <summary>Clears all of the changed flags, setting this structure to reflect the current data</summary>
        public void ClearChangedFlags()
        {
            changeFlag_SurveyDefinitionID = false;
            changeFlag_HeaderText = false;
            changeFlag_ThankYouText = false;
            changeFlag_SurveyName = false;
        }

        #endregion Public Functions

        #region Query functionality

        /// <summary>Adds the given parameters to a MySQL command</summary>
        /// <param name="cmd">The command to fill</param>
        /// <param name="ps">The parameters to add</param>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
            {
                return;
            }
            foreach (MySqlParameter p in ps)
            {
                cmd.Parameters.Add(p);
            }
        }

        /// <summary>Deletes the row by primary keys from the database - SurveyDefinitionID_In</summary>
        protected static void Delete(int SurveyDefinitionID_In)
        {
            SqlParameter[] parms = new SqlParameter[] {new SqlParameter("@surveydefinitionid", SurveyDefinitionID_In)};
            string query = String.Format("delete from {0} where SurveyDefinitionID=@surveydefinitionid", TableName);
            DataLayerShortcut.ExecuteNonQuery(query, parms);
        }

        /// <summary>If the row inside the entity exists in the database, it is Updated, otherwise a new row is Inserted.</summary>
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
                // The flags are cleared after either branch. For a database type not listed here,
                // nothing is written, yet the flags are still cleared.
                ClearChangedFlags();
            }
        }

        /// <summary>Inserts or updates this SurveyDefinition in the database. For internal use only, use Save instead.</summary>
        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                // The insert and Scope_Identity run in one batch so that the new ID comes from
                // this statement's scope.
                string query = "insert into " +
                    TableName +
                    " ([HeaderText], [ThankYouText], [SurveyName]) values (@HeaderText, @ThankYouText, @SurveyName);  select Scope_Identity() as SurveyDefinitionID;";

                SqlParameter[] parameters = new SqlParameter[] 
                {new SqlParameter("@HeaderText", HeaderText),
new SqlParameter("@ThankYouText", ThankYouText),
new SqlParameter("@SurveyName", SurveyName)
};

                using (SqlDataReader r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
                {
                    r.Read();
                    // Scope_Identity returns a numeric value rather than an int, so the value is
                    // parsed from its string form.
                    SurveyDefinitionID = int.Parse(r["SurveyDefinitionID"].ToString());
                }
                // From now on Save issues updates for this object.
                IsNewRow = false;
            }
            else
            {
                string query = "update " +
                    TableName +
                    " set [HeaderText]=@HeaderText, [ThankYouText]=@ThankYouText, [SurveyName]=@SurveyName where [SurveyDefinitionID] = @SurveyDefinitionID";

                SqlParameter[] parameters = new SqlParameter[] 
                {new SqlParameter("@HeaderText", HeaderText),
new SqlParameter("@ThankYouText", ThankYouText),
new SqlParameter("@SurveyName", SurveyName),
new SqlParameter("@SurveyDefinitionID", SurveyDefinitionID)
};

                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters);
            }
        }

        /// <summary>Inserts or updates this SurveyDefinition in the database. For internal use only, use Save instead.</summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection hConn = null;
            MySqlCommand myCommand = null;
            try
            {
                if(IsNewRow)
                {
                    // The lock covers both the insert and the InsertId read on this connection, so
                    // concurrent new-row saves in this process are serialised.
                    lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        hConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        hConn.Open();
                        string procName = "insert into " +
                            TableName +
                            " (HeaderText, ThankYouText, SurveyName) values (@HeaderText, @ThankYouText, @SurveyName)";
                        myCommand = new MySqlCommand(procName, hConn);
                        myCommand.CommandType = CommandType.Text;
                        myCommand.Parameters.Add("@HeaderText", HeaderText);
                        myCommand.Parameters.Add("@ThankYouText", ThankYouText);
                        myCommand.Parameters.Add("@SurveyName", SurveyName);
                        myCommand.ExecuteNonQuery();
                        // InsertId is the value generated on this connection by the insert just
                        // executed.
                        SurveyDefinitionID = Convert.ToInt32(myCommand.InsertId);
                    }
                    IsNewRow = false;
                }
                else
                {
                    hConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    hConn.Open();
                    string procName = "update " +
                        TableName +
                        " set HeaderText=@HeaderText, ThankYouText=@ThankYouText, SurveyName=@SurveyName where SurveyDefinitionID = @SurveyDefinitionID";
                    myCommand = new MySqlCommand(procName, hConn);
                    myCommand.CommandType = CommandType.Text;
                    myCommand.Parameters.Add("@SurveyDefinitionID", SurveyDefinitionID);
                    myCommand.Parameters.Add("@HeaderText", HeaderText);
                    myCommand.Parameters.Add("@ThankYouText", ThankYouText);
                    myCommand.Parameters.Add("@SurveyName", SurveyName);
                    myCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                if (myCommand != null)
                {
                    myCommand.Dispose();
                }
                if (hConn != null)
                {
                    hConn.Close();
                    hConn.Dispose();
                }
            }
        }

        /// <summary>Fills the current structure by a given SurveyDefinitionID_In.</summary>
        /// <returns>Returns true if successful, false if the row does not exist in the database.</returns>
        private bool Load(int SurveyDefinitionID_In)
        {
            bool rtVal = false;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        rtVal = Load_SQL(SurveyDefinitionID_In);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        rtVal = Load_MySQLDirect(SurveyDefinitionID_In);
                        break;
                }
            }
            // Runs even when no row was found, so any pending change flags are lost in that case.
            ClearChangedFlags();
            return rtVal;
        }

        /// <summary>Gets the SurveyDefinitionEntity from a SurveyDefinitionID_In</summary>
        private bool Load_SQL(int SurveyDefinitionID_In)
        {
            using (SqlDataReader r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SurveyDefinitionID] = @SurveyDefinitionID", new SqlParameter[] {new SqlParameter("@SurveyDefinitionID", SurveyDefinitionID_In)}))
            {
                // When no row matches, the object is left untouched, because Clear runs only after
                // a row is found.
                if (!r.Read())
                {
                    return false;
                }

                // Clear runs before FillRow so that IsNewRow and the change flags start from a
                // reset state.
                Clear();
                FillRow(r);
            }
            return true;
        }

        /// <summary>MySQL version if the Load function</summary>
        private bool Load_MySQLDirect(int SurveyDefinitionID_In)
        {
            MySqlConnection hConn = null;
            MySqlCommand myCommand = null;
            MySqlDataReader r = null;
            try
            {
                hConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    			hConn.Open();
                string procName = "select * from " + TableName + " where SurveyDefinitionID = @SurveyDefinitionID";
    			myCommand = new MySqlCommand(procName, hConn);
    			myCommand.CommandType = CommandType.Text;
                FillMySQLParams(myCommand, new MySqlParameter("@SurveyDefinitionID", SurveyDefinitionID_In));
    			r = myCommand.ExecuteReader();
                if (r == null || r.Read() == false)
        		{
                    return false;
        		}
				Clear();
     			FillRow(r);
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                    r.Dispose();
                }
                if (myCommand != null)
                {
                    myCommand.Dispose();
                }
                if (hConn != null)
                {
                    hConn.Close();
                    hConn.Dispose();
                }
            }
            return true;
        }

        #endregion Query functionality

        #region Shortcuts

        /// <summary>Gets the SurveyDefinitionEntity from a SurveyDefinitionID_In</summary>
        public static SurveyDefinitionEntity Get(int SurveyDefinitionID_In)
        {
            SurveyDefinitionEntity rtNew = new SurveyDefinitionEntity();
            if (rtNew.Load(SurveyDefinitionID_In) == false)
            {
                // Callers get null, not an empty entity, when the ID does not exist.
                rtNew = null;
            }
            return rtNew;
        }

        /// <summary>Returns a SurveyDefinitionEntity based on a SurveyDefinitionID. Helper wrapper for GetItemFromQuery.</summary>
        /// <returns>The generated entity.</returns>
        public static SurveyDefinitionEntity GetBySurveyDefinitionID(int SurveyDefinitionID_In)
        {
            // Goes through the query path, so it also works with the parameter conversion used for
            // MySQL.
            return GetItemFromQuery("select * from " + TableName + " where SurveyDefinitionID = @id", new SqlParameter[] {new SqlParameter("@id", SurveyDefinitionID_In)});
        }
        #endregion Shortcuts

        #region Base Functions

        /// <summary>Fills data from a datafield into the current structure.</summary>
        /// <param name="reader">This is an IDataReader object that will be used to fill the datafields.</param>
        public void FillRow(IDataReader reader)
        {
            // The MySQL branch maps DBNull to 0 or to an empty string. The SQL Server branch casts
            // directly, so a NULL in any column throws there.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object tempobj;
                tempobj = reader["SurveyDefinitionID"];
                if(tempobj == DBNull.Value)
                {
                    SurveyDefinitionID = 0;
                }
                else
                {
                    SurveyDefinitionID = Convert.ToInt32(tempobj);
                }
                tempobj = reader["HeaderText"];
                if(tempobj == DBNull.Value)
                {
                    HeaderText = string.Empty;
                }
                else
                {
                    HeaderText = tempobj.ToString();
                }
                tempobj = reader["ThankYouText"];
                if(tempobj == DBNull.Value)
                {
                    ThankYouText = string.Empty;
                }
                else
                {
                    ThankYouText = tempobj.ToString();
                }
                tempobj = reader["SurveyName"];
                if(tempobj == DBNull.Value)
                {
                    SurveyName = string.Empty;
                }
                else
                {
                    SurveyName = tempobj.ToString();
                }
            }
            else
            {
                SurveyDefinitionID = (int)reader["SurveyDefinitionID"];
                HeaderText = (string)reader["HeaderText"];
                ThankYouText = (string)reader["ThankYouText"];
                SurveyName = (string)reader["SurveyName"];
            }
            // A filled entity counts as stored, so a later Save updates this row.
            IsNewRow = false;
            ClearChangedFlags();
        }

        /// <summary>Returns a List of entities based on the query you pass to it.</summary>
        /// <param name="query">Query to execute</param>
        /// <param name="parameters">List of optional parameters if you are utilizing a parameterized query</param>
        public static List<SurveyDefinitionEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SurveyDefinitionEntity> rt;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    rt = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    rt = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
            return rt;
        }

        /// <summary>MS-SQL offline version of the GetListFromQuery function. You should call GetListFromQuery instead.</summary>
        public static List<SurveyDefinitionEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SurveyDefinitionEntity> rtList = new List<SurveyDefinitionEntity>();
            using (SqlDataReader r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (r.Read())
                {
                    SurveyDefinitionEntity temp = new SurveyDefinitionEntity();
                    temp.FillRow(r);
                    foreach (string s in extras)
                    {
                        // Every name in extras must exist as a column in the result set, or the
                        // indexer throws.
                        temp.htExtras[s] = r[s];
                    }
                    rtList.Add(temp);
                }
            }
            return rtList;
        }

        /// <summary>MySQL version of the GetListFromQuery function. You should call GetListFromQuery instead.</summary>
        public static List<SurveyDefinitionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SurveyDefinitionEntity> rtList = new List<SurveyDefinitionEntity>();
            // The query and its SqlParameters are rewritten into MySQL form before the command is
            // built.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData d = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection hConn = null;
            MySqlCommand myCommand = null;
            MySqlDataReader r = null;
          	try
			{
				hConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    			hConn.Open();
    			myCommand = new MySqlCommand(d.query, hConn);
    			myCommand.CommandType = CommandType.Text;
    			FillMySQLParams(myCommand, d.parameters);
    			r = myCommand.ExecuteReader();
    			while (r.Read() == true)
    			{
    				SurveyDefinitionEntity temp = new SurveyDefinitionEntity();
    				temp.FillRow(r);
                    foreach (string s in extras)
                    {
                        temp.htExtras[s] = r[s];
                    }
    				rtList.Add(temp);
    			}
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                    r.Dispose();
                }
                if (myCommand != null)
                {
                    myCommand.Dispose();
                }
                if (hConn != null)
                {
                    hConn.Close();
                    hConn.Dispose();
                }
            }
            return rtList;
       }

       /// <summary>Same as the regular GetListFromQuery, but it can also fill additional fields in the entity. Extra fields names should be wrapped in {} in the query.</summary>
       public static List<SurveyDefinitionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
       {
           List<SurveyDefinitionEntity> rt;
           using (new DataLayerImpersonate())
           {
            switch (DataLayerGenerator_Settings.type)
            {
            case DataLayerGenerator_DatabaseType.MySQLDirect:
                rt = GetListFromQuery_MySQLDirect(query, extras, parameters);
                break;
            default:
                rt = GetListFromQuery_SQL(query, extras, parameters);
                break;
            }
           }
           return rt;
       }

        /// <summary>Returns a single entity based on a query. Missing features in this DataLayer? Try GetListFromQuery instead.</summary>
        /// <returns>The generated object. This will return null if the query finds nothing.</returns>
        public static SurveyDefinitionEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SurveyDefinitionEntity> rt = new List<SurveyDefinitionEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        rt = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        rt = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
            // Only the first row is used. Any other rows are read and discarded, and a database
            // type not listed here also yields null.
            if (rt.Count == 0)
            {
                return null;
            }
            return rt[0];
        }

        /// <summary>Returns a List of all SurveyDefinitionEntity entities. If no records are found, it returns an empty List.</summary>
        /// <returns>List of all entities, or an empty List.</returns>
        public static List<SurveyDefinitionEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>Returns a List of all SurveyDefinitionEntity entities. If no records are found, it returns an empty List.</summary>
        /// <param name="orderby">A fully formed order by clause.</param>
        /// <returns>List of all entities ordered by the parameter, or an empty List.</returns>
        public static List<SurveyDefinitionEntity> GetAll(string orderby)
        {
            string query = String.Format("select * from {0}", TableName);
            if (!string.IsNullOrEmpty(orderby))
            {
                query += string.Format(" order by {0}", orderby);
            }
            return GetListFromQuery(query);
        }

        /// <summary>Returns a Dictionary of all SurveyDefinitionEntity entities. If no records are found, it returns an empty Dictionary.</summary>
        /// <returns>Dictionary of all entities, or an empty Dictionary.</returns>
        public static Dictionary<int, SurveyDefinitionEntity> GetDictionary()
        {
            Dictionary<int, SurveyDefinitionEntity> rtDict = new Dictionary<int, SurveyDefinitionEntity>();
            List<SurveyDefinitionEntity> temp = GetAll();
            foreach (SurveyDefinitionEntity i in temp)
            {
                // If an ID appeared twice, the later entity would replace the earlier one.
                rtDict[i.SurveyDefinitionID] = i;
            }
            return rtDict;
        }

        /// <summary>Returns a list by a page index and size added mostly legacy; please consider using GetListFromRange instead</summary>
        /// <param name="pageindex">Pageindex for the results</param>
        /// <param name="pagesize">Pagesize for the results</param>
        /// <param name="select">The select clause</param>
        /// <param name="from">The from clause</param>
        /// <param name="orderby">The optional orderby clause</param>
        /// <param name="where">The optional where clause</param>
        /// <param name="totalItems">The number of results that match this query</param>
        /// <param name="parms">Any parameters</param>
        /// <returns>List of the resulting entities</returns>
        public static List<SurveyDefinitionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // The page index counts from zero. For example, pageindex 2 with pagesize 10 skips 20
            // rows.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>Returns a list by a range of entities</summary>
        /// <param name="skip">Items to skip</param>
        /// <param name="take">Items to take</param>
        /// <param name="select">The select clause</param>
        /// <param name="from">The from clause</param>
        /// <param name="orderby">The mandatory orderby clause</param>
        /// <param name="where">The optional where clause</param>
        /// <param name="totalItems">The number of results that match this query</param>
        /// <param name="parms">Any parameters</param>
        /// <returns>List of the resulting entities</returns>
        public static List<SurveyDefinitionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            // The order is required because a ranged query needs a stable order to skip rows.
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }

            List<SqlParameter> tempParms = new List<SqlParameter>(parms);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", @where);
            }
            // An empty result means no ranged form is available. In that case the code below
            // fetches every row and slices them in memory.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

            if (!string.IsNullOrEmpty(rangedQuery))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    sb.AppendFormat("where {0} ", where);
                }

                // The count query uses the same where clause and parameters, so totalItems matches
                // the filter and ignores skip and take.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), tempParms.ToArray());

                return GetListFromQuery(rangedQuery, tempParms.ToArray());
            }
            else
            {
                sb.Length = 0;

                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                {
                    sb.AppendFormat("where {0} ", where);
                }
                if (!string.IsNullOrEmpty(orderby))
                {
                    sb.AppendFormat("order by {0} ", orderby);
                }

                List<SurveyDefinitionEntity> allResults = new List<SurveyDefinitionEntity>(GetListFromQuery(sb.ToString(), tempParms.ToArray()));

                // For example, with 25 rows, skip 20 and take 10 yield rows 20 to 24, which is 5
                // items.
                int first = skip;
                if (first >= allResults.Count)
                {
                    return new List<SurveyDefinitionEntity>();
                }

                int count = Math.Min(take, allResults.Count - first);
                List<SurveyDefinitionEntity> results = new List<SurveyDefinitionEntity>();
                results.AddRange(allResults.GetRange(first, count));

                totalItems = allResults.Count;
                return results;
            }
        }
        #endregion Base Functions
    }
}
