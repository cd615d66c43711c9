/*
 * Maps rows of the survey question answers table to objects, and works on both SQL Server and
 * MySQL: a settings switch picks the SqlHelper path or the MySqlConnection path for every load,
 * save and query. Each property setter raises a change flag when its value differs. IsNewRow
 * decides whether Save inserts or updates. FillRow is the single point where reader columns become
 * property values, and every list, item and load method builds its entities through it. Callers
 * pass SqlParameter objects on both back ends; the MySQL query path converts them through
 * DataLayerGenerator_Settings before it runs the command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using BridaNix;
using CoreLab.MySql;
using System.Diagnostics;

namespace BridaNix.Data
{
    [Serializable]
    public class SurveyQuestionAnswerEntityBase : EntityBase
    {
        public SurveyQuestionAnswerEntityBase()
        {
        }

        /// <summary>
        /// True until a row has been read in or inserted; Save_SQL and Save_MySQLDirect run an
        /// insert while it is true and an update keyed by SurveyQuestionAnswerID once it is false.
        /// Clear sets it back to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;

        /// <summary>
        /// Holds extra columns read by the custom-field queries, keyed case-insensitively, so
        /// "Score" and "score" refer to the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #region Table/delete/save methods
        /// <summary>
        /// The key value of an unsaved row: Clear resets SurveyQuestionAnswerID to 0, and the
        /// insert paths overwrite it with the identity the database generates.
        /// </summary>
        public const int DBNOKEY = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _SurveyQuestionAnswerID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SurveyQuestionAnswerID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _SurveyOfferedID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SurveyOfferedID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _SurveyQuestionID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SurveyQuestionID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _TextAnswerValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_TextAnswerValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _NumericAnswerValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_NumericAnswerValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _QuestionAsAsked = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_QuestionAsAsked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _MaxQuestionValueAsAsked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_MaxQuestionValueAsAsked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _WeightAsAsked;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_WeightAsAsked;

        /// <summary>
        /// On SQL Server the name is bracketed and qualified with the dbo schema; on other back
        /// ends it is the prefixed name alone. Every query in this class is built by concatenating
        /// this value.
        /// </summary>
        public static string TableName { get { return DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" + Constants.DBPrefix + "SurveyQuestionAnswers]" : Constants.DBPrefix + "SurveyQuestionAnswers"; } }

        public int SurveyQuestionAnswerID
        {
            [DebuggerStepThrough]
            get
            {
                return _SurveyQuestionAnswerID;
            }
            [DebuggerStepThrough]
            set
            {
                // The flag is raised only on a real change, so assigning the current value again
                // leaves an unchanged field unflagged. No setter ever lowers a flag; only
                // ClearChangedFlags does.
                if (value != _SurveyQuestionAnswerID)
                    changeFlag_SurveyQuestionAnswerID = true;
                _SurveyQuestionAnswerID = value;
            }
        }
        public int SurveyOfferedID
        {
            [DebuggerStepThrough]
            get
            {
                return _SurveyOfferedID;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _SurveyOfferedID)
                    changeFlag_SurveyOfferedID = true;
                _SurveyOfferedID = value;
            }
        }
        public int? SurveyQuestionID
        {
            [DebuggerStepThrough]
            get
            {
                return _SurveyQuestionID;
            }
            [DebuggerStepThrough]
            set
            {
                // Nullable comparison: going from null to 5, or from 5 to null, counts as a
                // change, and null to null does not.
                if (value != _SurveyQuestionID)
                    changeFlag_SurveyQuestionID = true;
                _SurveyQuestionID = value;
            }
        }
        public string TextAnswerValue
        {
            [DebuggerStepThrough]
            get
            {
                return _TextAnswerValue;
            }
            [DebuggerStepThrough]
            set
            {
                // The flag is already true on the later calls, so the string comparison is
                // skipped. The result is the same as in the other setters: the flag stays raised
                // until it is cleared.
                if (!changeFlag_TextAnswerValue && value != _TextAnswerValue)
                    changeFlag_TextAnswerValue = true;
                _TextAnswerValue = value;
            }
        }
        public double? NumericAnswerValue
        {
            [DebuggerStepThrough]
            get
            {
                return _NumericAnswerValue;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _NumericAnswerValue)
                    changeFlag_NumericAnswerValue = true;
                _NumericAnswerValue = value;
            }
        }
        public string QuestionAsAsked
        {
            [DebuggerStepThrough]
            get
            {
                return _QuestionAsAsked;
            }
            [DebuggerStepThrough]
            set
            {
                if (!changeFlag_QuestionAsAsked && value != _QuestionAsAsked)
                    changeFlag_QuestionAsAsked = true;
                _QuestionAsAsked = value;
            }
        }
        public double MaxQuestionValueAsAsked
        {
            [DebuggerStepThrough]
            get
            {
                return _MaxQuestionValueAsAsked;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _MaxQuestionValueAsAsked)
                    changeFlag_MaxQuestionValueAsAsked = true;
                _MaxQuestionValueAsAsked = value;
            }
        }
        public double WeightAsAsked
        {
            [DebuggerStepThrough]
            get
            {
                return _WeightAsAsked;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _WeightAsAsked)
                    changeFlag_WeightAsAsked = true;
                _WeightAsAsked = value;
            }
        }

        /// <summary>
        /// Puts the table name and a dot in front of each bracketed column when a name is given.
        /// For example, "a" yields "a.[SurveyQuestionAnswerID],a.[SurveyOfferedID],..." across all
        /// eight columns, and null or "" yields the bare bracketed names. The order of the list
        /// matches the declared properties.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return $"{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[SurveyQuestionAnswerID],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[SurveyOfferedID],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[SurveyQuestionID],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[TextAnswerValue],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[NumericAnswerValue],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[QuestionAsAsked],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[MaxQuestionValueAsAsked],{(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")}[WeightAsAsked]";
        }

        /// <summary>
        /// Returns null when the name was never stored, because TryGetValue leaves the out value at
        /// its default. The lookup ignores case.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object objValue;
            htExtras.TryGetValue(fieldName, out objValue);
            return objValue;
        }
        /// <summary>
        /// Adds the value or overwrites it under that name; these values are never written to the
        /// database by Save.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
        /// <summary>
        /// Resets every column to the default FillRow uses for a database null. SurveyQuestionID
        /// and NumericAnswerValue become null rather than 0.
        /// </summary>
        public void Clear()
        {
            SurveyQuestionAnswerID = 0; // int
            SurveyOfferedID = 0; // int
            SurveyQuestionID = null; // int
            TextAnswerValue = null;
            NumericAnswerValue = null; // double
            QuestionAsAsked = String.Empty; // nvarchar
            MaxQuestionValueAsAsked = 0; // float
            WeightAsAsked = 0; // float

            // The assignments above go through the setters and may raise flags, so the flags are
            // cleared afterwards to leave a blank, unchanged object.
            ClearChangedFlags();
            IsNewRow = true;
        }

        /// <summary>
        /// Save, Load and FillRow call this, so after any of them every field reads as unchanged.
        /// The save paths write all columns whatever the flags say.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_SurveyQuestionAnswerID = false;
            changeFlag_SurveyOfferedID = false;
            changeFlag_SurveyQuestionID = false;
            changeFlag_TextAnswerValue = false;
            changeFlag_NumericAnswerValue = false;
            changeFlag_QuestionAsAsked = false;
            changeFlag_MaxQuestionValueAsAsked = false;
            changeFlag_WeightAsAsked = false;
        }
        #endregion

        #region Common
        /// <summary>
        /// Adds the parameters to the command in the order given. A null array adds nothing.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;

            foreach (MySqlParameter param in ps)
            {
                cmd.Parameters.Add(param);
            }
        }
        #endregion

        #region Delete methods
        /// <summary>
        /// Removes the row whose key matches, through the shared DataLayerShortcut helper instead
        /// of the per-database branches used elsewhere.
        /// </summary>
        protected static void Delete(int SurveyQuestionAnswerID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SurveyQuestionAnswerID=@surveyquestionanswerid",
                new SqlParameter("@surveyquestionanswerid", SurveyQuestionAnswerID_In));
        }
        #endregion

        #region Save methods
        /// <summary>
        /// Runs the back-end-specific save inside an impersonation scope. If the configured type is
        /// neither SqlServer nor MySQLDirect, nothing is written, but the flags are still cleared.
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
                // Clearing happens only after the write returns; if the save throws, the flags
                // stay raised.
                this.ClearChangedFlags();
            }
        }

        protected void Save_SQL()
        {
            // Runs the insert and the identity query as one batch, so Scope_Identity returns the
            // key created by this insert. The reader then copies that key into
            // SurveyQuestionAnswerID before IsNewRow turns false.
            if (IsNewRow)
            {
                string connectionString = DataLayerGenerator_Settings.DBSTRING, procname = "insert into " + TableName + " ([SurveyOfferedID], [SurveyQuestionID], [TextAnswerValue], [NumericAnswerValue], [QuestionAsAsked], [MaxQuestionValueAsAsked], [WeightAsAsked]) values (@SurveyOfferedID, @SurveyQuestionID, @TextAnswerValue, @NumericAnswerValue, @QuestionAsAsked, @MaxQuestionValueAsAsked, @WeightAsAsked);  select Scope_Identity() as SurveyQuestionAnswerID;";
                // A null SurveyQuestionID or NumericAnswerValue, and a null or empty
                // TextAnswerValue, are sent as DBNull. An empty answer text therefore comes back
                // as null on the next load.
                System.Data.SqlClient.SqlDataReader sqldatareader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(connectionString, CommandType.Text, procname,
                new SqlParameter("@SurveyOfferedID", SurveyOfferedID),
                (SurveyQuestionID == null) ? new SqlParameter("@SurveyQuestionID", DBNull.Value) : new SqlParameter("@SurveyQuestionID", SurveyQuestionID),
                (String.IsNullOrEmpty(TextAnswerValue)) ? new SqlParameter("@TextAnswerValue", DBNull.Value) : new SqlParameter("@TextAnswerValue", TextAnswerValue),
                (NumericAnswerValue == null) ? new SqlParameter("@NumericAnswerValue", DBNull.Value) : new SqlParameter("@NumericAnswerValue", NumericAnswerValue),
                new SqlParameter("@QuestionAsAsked", QuestionAsAsked),
                new SqlParameter("@MaxQuestionValueAsAsked", MaxQuestionValueAsAsked),
                new SqlParameter("@WeightAsAsked", WeightAsAsked));
                using (sqldatareader)
                {
                    sqldatareader.Read();
                    // The identity arrives as a numeric value that is turned into text and parsed
                    // back into an int.
                    SurveyQuestionAnswerID = int.Parse(sqldatareader["SurveyQuestionAnswerID"].ToString());
                }
                // After this, a second Save on the same object takes the update branch instead of
                // inserting a duplicate row.
                IsNewRow = false;
            }
            else
                Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [SurveyOfferedID]=@SurveyOfferedID, [SurveyQuestionID]=@SurveyQuestionID, [TextAnswerValue]=@TextAnswerValue, [NumericAnswerValue]=@NumericAnswerValue, [QuestionAsAsked]=@QuestionAsAsked, [MaxQuestionValueAsAsked]=@MaxQuestionValueAsAsked, [WeightAsAsked]=@WeightAsAsked where [SurveyQuestionAnswerID] = @SurveyQuestionAnswerID",
                new SqlParameter("@SurveyOfferedID", SurveyOfferedID),
                (SurveyQuestionID == null) ? new SqlParameter("@SurveyQuestionID", DBNull.Value) : new SqlParameter("@SurveyQuestionID", SurveyQuestionID),
                (String.IsNullOrEmpty(TextAnswerValue)) ? new SqlParameter("@TextAnswerValue", DBNull.Value) : new SqlParameter("@TextAnswerValue", TextAnswerValue),
                (NumericAnswerValue == null) ? new SqlParameter("@NumericAnswerValue", DBNull.Value) : new SqlParameter("@NumericAnswerValue", NumericAnswerValue),
                new SqlParameter("@QuestionAsAsked", QuestionAsAsked),
                new SqlParameter("@MaxQuestionValueAsAsked", MaxQuestionValueAsAsked),
                new SqlParameter("@WeightAsAsked", WeightAsAsked),
                new SqlParameter("@SurveyQuestionAnswerID", SurveyQuestionAnswerID));
        }

        /// <summary>
        /// Opens its own connection for each call, and the finally block disposes the command and
        /// closes the connection on success and on failure.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection myconn = null;
            MySqlCommand mycomm = null;
            try
            {
                if (this.IsNewRow)
                {
                    // The insert and the InsertId read run under a lock on an object shared by
                    // every entity type. Saves within this process therefore cannot interleave
                    // between the insert and the read of its generated key. Updates do not take
                    // the lock.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        myconn.Open();
                        mycomm = new MySqlCommand("insert into " + TableName + " (SurveyOfferedID, SurveyQuestionID, TextAnswerValue, NumericAnswerValue, QuestionAsAsked, MaxQuestionValueAsAsked, WeightAsAsked) values (@SurveyOfferedID, @SurveyQuestionID, @TextAnswerValue, @NumericAnswerValue, @QuestionAsAsked, @MaxQuestionValueAsAsked, @WeightAsAsked)", myconn);
                        mycomm.CommandType = CommandType.Text;
                        mycomm.Parameters.Add("@SurveyOfferedID", SurveyOfferedID);
                        if (SurveyQuestionID == null)
                            mycomm.Parameters.Add("@SurveyQuestionID", DBNull.Value);
                        else
                            mycomm.Parameters.Add("@SurveyQuestionID", SurveyQuestionID);
                        // Same mapping as the SQL Server path: null or zero-length text is stored
                        // as DBNull.
                        if ((TextAnswerValue == null) || (TextAnswerValue.Length == 0 ))
                            mycomm.Parameters.Add("@TextAnswerValue", DBNull.Value);
                        else
                            mycomm.Parameters.Add("@TextAnswerValue", TextAnswerValue);
                        if (NumericAnswerValue == null)
                            mycomm.Parameters.Add("@NumericAnswerValue", DBNull.Value);
                        else
                            mycomm.Parameters.Add("@NumericAnswerValue", NumericAnswerValue);
                        mycomm.Parameters.Add("@QuestionAsAsked", QuestionAsAsked);
                        mycomm.Parameters.Add("@MaxQuestionValueAsAsked", MaxQuestionValueAsAsked);
                        mycomm.Parameters.Add("@WeightAsAsked", WeightAsAsked);
                        mycomm.ExecuteNonQuery();
                        // InsertId is the auto-increment key the connection reports for the insert
                        // just executed, narrowed here to int.
                        SurveyQuestionAnswerID = Convert.ToInt32(mycomm.InsertId);
                    }
                    IsNewRow = false;
                }
                else
                {
                    {
                        myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        myconn.Open();
                        mycomm = new MySqlCommand("update " + TableName + " set SurveyOfferedID=@SurveyOfferedID, SurveyQuestionID=@SurveyQuestionID, TextAnswerValue=@TextAnswerValue, NumericAnswerValue=@NumericAnswerValue, QuestionAsAsked=@QuestionAsAsked, MaxQuestionValueAsAsked=@MaxQuestionValueAsAsked, WeightAsAsked=@WeightAsAsked where SurveyQuestionAnswerID = @SurveyQuestionAnswerID", myconn);
                        mycomm.CommandType = CommandType.Text;
                        // Parameters are matched by name, so adding the key first does not change
                        // how the where clause binds.
                        mycomm.Parameters.Add("@SurveyQuestionAnswerID", SurveyQuestionAnswerID);
                        mycomm.Parameters.Add("@SurveyOfferedID", SurveyOfferedID);
                        if (SurveyQuestionID == null)
                            mycomm.Parameters.Add("@SurveyQuestionID", DBNull.Value);
                        else
                            mycomm.Parameters.Add("@SurveyQuestionID", SurveyQuestionID);
                        if ((TextAnswerValue == null) || (TextAnswerValue.Length == 0 ))
                            mycomm.Parameters.Add("@TextAnswerValue", DBNull.Value);
                        else
                            mycomm.Parameters.Add("@TextAnswerValue", TextAnswerValue);
                        if (NumericAnswerValue == null)
                            mycomm.Parameters.Add("@NumericAnswerValue", DBNull.Value);
                        else
                            mycomm.Parameters.Add("@NumericAnswerValue", NumericAnswerValue);
                        mycomm.Parameters.Add("@QuestionAsAsked", QuestionAsAsked);
                        mycomm.Parameters.Add("@MaxQuestionValueAsAsked", MaxQuestionValueAsAsked);
                        mycomm.Parameters.Add("@WeightAsAsked", WeightAsAsked);
                        mycomm.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                if (mycomm != null)
                {
                    mycomm.Dispose();
                }
                if (myconn != null)
                {
                    myconn.Close();
                    myconn.Dispose();
                }
            }
        }
        #endregion

        #region Retrieval methods
        /// <summary>
        /// Fills this object from the row with the given key and returns false if no row matches.
        /// The fields and flags of this instance are then not reloaded, although the flags are
        /// still cleared.
        /// </summary>
        bool Load(int SurveyQuestionAnswerID_In)
        {
            bool ret = false;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        ret = Load_SQL(SurveyQuestionAnswerID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = Load_MySQLDirect(SurveyQuestionAnswerID_In);
                        break;
                }
            }
            // Runs after the impersonation scope closes. It clears the flags whichever back end
            // ran, including when no row was found.
            this.ClearChangedFlags();
            return ret;
        }

        bool Load_SQL(int SurveyQuestionAnswerID_In)
        {
            using (System.Data.SqlClient.SqlDataReader reader =
                   Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SurveyQuestionAnswerID] = @SurveyQuestionAnswerID", new SqlParameter("@SurveyQuestionAnswerID", SurveyQuestionAnswerID_In)))
            {
                // With no matching row, the method returns before Clear, so the object keeps its
                // earlier values.
                if (!reader.Read())
                    return false;

                // Clear runs before FillRow so that no value from an earlier load survives;
                // FillRow then sets IsNewRow to false.
                this.Clear();
                FillRow(reader);
            }

            return true;
        }

        bool Load_MySQLDirect(int SurveyQuestionAnswerID_In)
        {
            MySqlConnection myconn = null;
            MySqlCommand mycomm = null;
            MySqlDataReader reader = null;
            try
            {
                myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                myconn.Open();
                mycomm = new MySqlCommand("select * from " + TableName + " where SurveyQuestionAnswerID = @SurveyQuestionAnswerID", myconn);
                mycomm.CommandType = CommandType.Text;
                SurveyQuestionAnswerEntityBase.FillMySQLParams(mycomm, new MySqlParameter("@SurveyQuestionAnswerID",SurveyQuestionAnswerID_In));
                reader = mycomm.ExecuteReader();
                // The reader is checked for null as well as for an empty result; both cases return
                // false. The finally block still releases the reader, the command and the
                // connection.
                if (reader == null || !reader.Read())
                    return false;

                this.Clear();
                FillRow(reader);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (mycomm != null)
                {
                    mycomm.Dispose();
                }
                if (myconn != null)
                {
                    myconn.Close();
                    myconn.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null instead of an empty entity when no row has the given key.
        /// </summary>
        public static SurveyQuestionAnswerEntity Get(int SurveyQuestionAnswerID_In)
        {
            SurveyQuestionAnswerEntity obj = new SurveyQuestionAnswerEntity();
            if (!obj.Load(SurveyQuestionAnswerID_In))
                obj = null;
            return obj;
        }
        /// <summary>
        /// Reaches the same row as Get, but through GetItemFromQuery, so it also works with a back
        /// end that Load does not switch on.
        /// </summary>
        public static SurveyQuestionAnswerEntity GetBySurveyQuestionAnswerID(int SurveyQuestionAnswerID_In)
        {
            return GetItemFromQuery("select * from " + TableName + " where SurveyQuestionAnswerID = @id", new SqlParameter("@id", SurveyQuestionAnswerID_In));
        }
        #endregion

        #region FillRow methods
        /// <summary>
        /// Reads the columns by name from the current reader row. The SQL Server branch casts the
        /// non-nullable columns directly, while the MySQL branch accepts DBNull in every column.
        /// For example, a null MaxQuestionValueAsAsked becomes 0 there, and a null QuestionAsAsked
        /// becomes String.Empty.
        /// </summary>
        public void FillRow(System.Data.IDataReader reader)
        {
            object readerValue;
            // Convert.ToInt32 accepts whatever integer type the MySQL provider returns for the key
            // columns, where the SQL Server branch relies on an exact int unbox.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                readerValue = reader["SurveyQuestionAnswerID"];
                if (readerValue == DBNull.Value)
                    SurveyQuestionAnswerID = 0;
                else
                    SurveyQuestionAnswerID = (Convert.ToInt32(readerValue));
                readerValue = reader["SurveyOfferedID"];
                if (readerValue == DBNull.Value)
                    SurveyOfferedID = 0;
                else
                    SurveyOfferedID = (Convert.ToInt32(readerValue));
                readerValue = reader["SurveyQuestionID"];
                if (readerValue == DBNull.Value)
                    SurveyQuestionID = null;
                else
                    SurveyQuestionID = (int?)(Convert.ToInt32(readerValue));
                readerValue = reader["TextAnswerValue"];
                if (readerValue == DBNull.Value)
                    TextAnswerValue = null;
                else
                    TextAnswerValue = readerValue.ToString();
                readerValue = reader["NumericAnswerValue"];
                if (readerValue == DBNull.Value)
                    NumericAnswerValue = null;
                else
                    NumericAnswerValue = ((double?)readerValue);
                readerValue = reader["QuestionAsAsked"];
                if (readerValue == DBNull.Value)
                    QuestionAsAsked = String.Empty;
                else
                    QuestionAsAsked = readerValue.ToString();
                readerValue = reader["MaxQuestionValueAsAsked"];
                if (readerValue == DBNull.Value)
                    MaxQuestionValueAsAsked = 0;
                else
                    MaxQuestionValueAsAsked = ((double)readerValue);
                readerValue = reader["WeightAsAsked"];
                if (readerValue == DBNull.Value)
                    WeightAsAsked = 0;
                else
                    WeightAsAsked = ((double)readerValue);
            }
            else
            {
                SurveyQuestionAnswerID = (int)reader["SurveyQuestionAnswerID"];
                SurveyOfferedID = (int)reader["SurveyOfferedID"];
                readerValue = reader["SurveyQuestionID"];
                if (readerValue == DBNull.Value)
                    SurveyQuestionID = null;
                else
                    SurveyQuestionID = (int?)readerValue;
                readerValue = reader["TextAnswerValue"];
                if (readerValue == DBNull.Value)
                    TextAnswerValue = null;
                else
                    TextAnswerValue = (string)readerValue;
                readerValue = reader["NumericAnswerValue"];
                if (readerValue == DBNull.Value)
                    NumericAnswerValue = null;
                else
                    NumericAnswerValue = (double?)readerValue;
                QuestionAsAsked = (string)reader["QuestionAsAsked"];
                MaxQuestionValueAsAsked = (double)reader["MaxQuestionValueAsAsked"];
                WeightAsAsked = (double)reader["WeightAsAsked"];
            }

            // A filled object counts as an existing row with no pending changes, so its next Save
            // performs an update.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion

        #region GetListFromQuery methods
        /// <summary>
        /// Picks MySQLDirect or, for any other setting, SQL Server, and passes no extra columns.
        /// Returns an empty list when nothing matches.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SurveyQuestionAnswerEntity> ret;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = GetListFromQuery_MySQLDirect(query, new String[] { }, parameters);
                }
                else
                {
                    ret = GetListFromQuery_SQL(query, new String[] { }, parameters);
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds one entity per row in reader order. When extras names a column, its value is
        /// copied into htExtras; a name missing from the result set makes the reader throw.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SurveyQuestionAnswerEntity> ret = new List<SurveyQuestionAnswerEntity>();

            // Load answers
            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    SurveyQuestionAnswerEntity obj = new SurveyQuestionAnswerEntity();
                    obj.FillRow(reader);

                    //set any extras on the object
                    foreach (string s in extras)
                    {
                        obj.htExtras[s] = reader[s];
                    }

                    ret.Add(obj);
                }
            }
            return ret;
        }

        /// <summary>
        /// Rewrites the query and the SqlParameter array into their MySQL forms before running it,
        /// and then fills entities the same way as the SQL Server path.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SurveyQuestionAnswerEntity> ret = new List<SurveyQuestionAnswerEntity>();

            // Convert params
            var convertedMySqlDirectData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection myconn = null;
            MySqlCommand mycomm = null;
            MySqlDataReader reader = null;
            try
            {
                myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                myconn.Open();
                mycomm = new MySqlCommand(convertedMySqlDirectData.query, myconn);
                mycomm.CommandType = CommandType.Text;
                SurveyQuestionAnswerEntityBase.FillMySQLParams(mycomm, convertedMySqlDirectData.parameters);
                reader = mycomm.ExecuteReader();
                while (reader.Read())
                {
                    SurveyQuestionAnswerEntity obj = new SurveyQuestionAnswerEntity();
                    obj.FillRow(reader);

                    //set any extras on the object
                    foreach (string s in extras)
                    {
                        obj.htExtras[s] = reader[s];
                    }
                    ret.Add(obj);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (mycomm != null)
                {
                    mycomm.Dispose();
                }
                if (myconn != null)
                {
                    myconn.Close();
                    myconn.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// The same dispatch as GetListFromQuery, but it also keeps the named extra columns so
        /// GetCustomField can read them later.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<SurveyQuestionAnswerEntity> ret;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        ret = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads every matching row and keeps only the first. It returns null when there are no
        /// rows, or when the configured type matches neither case and colRet stays empty.
        /// </summary>
        public static SurveyQuestionAnswerEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SurveyQuestionAnswerEntity> colRet = new List<SurveyQuestionAnswerEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        colRet = GetListFromQuery_SQL(query, new String[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        colRet = GetListFromQuery_MySQLDirect(query, new String[] { }, parameters);
                        break;
                }
            }
            if (colRet.Count == 0)
                return null;
            return colRet[0];

        }
        #endregion

        #region GetAllMethods
        /// <summary>
        /// Unordered: the query has no order by clause, so row order is whatever the database
        /// returns.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetAll()
        {
            return GetAll(null);
        }

        /// <summary>
        /// The orderby text is appended to the query as given, for example "WeightAsAsked desc"
        /// gives "... order by WeightAsAsked desc".
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetAll(string orderby)
        {
            string by = "";
            if (!String.IsNullOrEmpty(orderby))
                by = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + by);
        }

        /// <summary>
        /// Gets a dictionary of items (the whole table)
        /// </summary>
        /// <returns>dictionary SurveyQuestionAnswerID-keyed of SurveyQuestionAnswerEntity objects</returns>
        public static Dictionary<int, SurveyQuestionAnswerEntity> GetDictionary()
        {
            // Loads the whole table and keys it by SurveyQuestionAnswerID; a later item with the
            // same key would replace the earlier one.
            Dictionary<int, SurveyQuestionAnswerEntity> htRet = new Dictionary<int, SurveyQuestionAnswerEntity>();
            var items = GetAll();
            foreach (var item in items)
            {
                htRet[item.SurveyQuestionAnswerID] = item;
            }
            return htRet;
        }
        #endregion

        #region Get methods
        /// <summary>
        /// Turns a zero-based page into a skip count. For example, pageindex 2 with pagesize 10
        /// skips 20 rows and takes 10.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Needs an order by so that ranges are stable. When DataLayerShortcut can turn the query
        /// into a ranged one, a separate count(*) query with the same where clause and parameters
        /// gives totalItems, and the ranged query fetches the rows.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Checked before any query is built, so a missing orderby throws without touching the
            // database.
            if (String.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

            // The parameters are copied into a list and turned back into arrays for each call, so
            // the count query and the row query each get their own array.
            List<SqlParameter> parmList = new List<SqlParameter>(parms);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
            string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

            if (!String.IsNullOrEmpty(query))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parmList.ToArray());

                return GetListFromQuery(query, parmList.ToArray());
            }

            // Fallback when no ranged query is available: the whole ordered result is loaded and
            // the range is cut out in memory.
            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where)) sb.AppendFormat("where {0} ", where);
            if (!String.IsNullOrEmpty(orderby)) sb.AppendFormat("order by {0} ", orderby);

            List<SurveyQuestionAnswerEntity> coll = new List<SurveyQuestionAnswerEntity>(GetListFromQuery(sb.ToString(), parmList.ToArray()));
            int start = skip;
            // Skipping past the end returns an empty list and leaves totalItems at 0.
            if (start >= coll.Count) return new List<SurveyQuestionAnswerEntity>();
            // Takes at most what remains. For example, with 25 rows, skip 20 and take 10 give
            // start 20 and count Math.Min(10, 5) = 5, and totalItems becomes 25.
            int count = Math.Min(take, coll.Count - start);
            List<SurveyQuestionAnswerEntity> ret = new List<SurveyQuestionAnswerEntity>();
            ret.AddRange(coll.GetRange(start, count));
            totalItems = coll.Count;
            return ret;
        }

        public static List<SurveyQuestionAnswerEntity> GetBySurveyQuestionID(int? SurveyQuestionID_In)
        {
            // SQL equality never matches null, so a null id is searched with "is null" instead of
            // a parameter.
            if (SurveyQuestionID_In == null)
                return GetListFromQuery("select * from " + TableName + " where SurveyQuestionID is null");
            return GetListFromQuery("select * from " + TableName + " where SurveyQuestionID = @id", new SqlParameter("@id", SurveyQuestionID_In));
        }
        public static List<SurveyQuestionAnswerEntity> GetBySurveyQuestionID(int? SurveyQuestionID_In, string orderBy)
        {
            // Filters with an equality test on the parameter and appends orderBy unchanged.
            return GetListFromQuery("select * from " + TableName + " where SurveyQuestionID = @id order by " + orderBy, new SqlParameter("@id", SurveyQuestionID_In));
        }

        /// <summary>
        /// Returns every answer row with the given SurveyOfferedID, or an empty list when none
        /// match.
        /// </summary>
        public static List<SurveyQuestionAnswerEntity> GetBySurveyOfferedID(int SurveyOfferedID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where SurveyOfferedID = @id", new SqlParameter("@id", SurveyOfferedID_In));
        }
        public static List<SurveyQuestionAnswerEntity> GetBySurveyOfferedID(int SurveyOfferedID_In, string orderBy)
        {
            // Same filter as the overload above, with orderBy appended to the query unchanged.
            return GetListFromQuery("select * from " + TableName + " where SurveyOfferedID = @id order by " + orderBy, new SqlParameter("@id", SurveyOfferedID_In));
        }
        #endregion
    }
}
