/*
 * Maps one row of the predefined-answers table to an object and moves it to and from either SQL
 * Server or a MySQL database, choosing the path from DataLayerGenerator_Settings on each call.
 * Property setters raise per-column change flags, which Load, FillRow, Save and Clear reset.
 * IsNewRow decides whether Save inserts, reading back the generated AnswerID, or updates by
 * AnswerID; a loaded, filled or inserted row is marked not new. Static helpers run caller SQL,
 * build one entity per result row through FillRow, and layer single-item, dictionary, paging and
 * by-question lookups on top of that.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
#endregion


namespace BridaNix.Data
{
	[Serializable]
	public class SurveyQuestionPredefinedAnswerEntityBase : EntityBase
	{
		/// <summary>
		/// Zero used as a key value; Clear likewise resets AnswerID to 0.
		/// </summary>
		public const Int32 DBNOKEY = 0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, e.g. a prefix "x_" gives
		/// [dbo].[x_SurveyQuestionPredefinedAnswers]; otherwise it is the bare prefixed name. Every
		/// statement in this class is built on it.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "SurveyQuestionPredefinedAnswers]";
				}
				else
				{
					return Constants.DBPrefix + "SurveyQuestionPredefinedAnswers";
				}
			}

		}


		#region Properties

	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 _AnswerID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_AnswerID = false;
        public Int32 AnswerID
        {
            [DebuggerStepThrough]
            get { return _AnswerID; }
            [DebuggerStepThrough]
            set
            {
                // Assigning an equal value leaves the flag as it was, though the field is still
                // written.
                if (value != this._AnswerID)
                {
                    changeFlag_AnswerID = true;
                }
                this._AnswerID = value;
            }
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 _SurveyQuestionID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SurveyQuestionID = false;
        public Int32 SurveyQuestionID
        {
            [DebuggerStepThrough]
            get { return _SurveyQuestionID; }
            [DebuggerStepThrough]
            set
            {
                if (value != this._SurveyQuestionID)
                {
                    changeFlag_SurveyQuestionID = true;
                }
                this._SurveyQuestionID = value;
            }
        }

	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _AnswerText = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_AnswerText = false;
        public String AnswerText
        {
            [DebuggerStepThrough]
            get { return _AnswerText; }
            [DebuggerStepThrough]
            set
            {
                // Strings compare by value; once the flag is set, later assignments skip the
                // comparison.
                if (!changeFlag_AnswerText && value != this._AnswerText)
                {
                    changeFlag_AnswerText = true;
                }
                this._AnswerText = value;
            }
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Double _AnswerValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_AnswerValue = false;
        public Double AnswerValue
        {
            [DebuggerStepThrough]
            get { return _AnswerValue; }
            [DebuggerStepThrough]
            set
            {
                // Exact double comparison: NaN never equals itself, so assigning NaN raises the
                // flag every time.
                if (value != this._AnswerValue)
                {
                    changeFlag_AnswerValue = true;
                }
                this._AnswerValue = value;
            }
        }




		#endregion




		#region Helper methods
		/// <summary>
		/// Prefixes each column with the given name and a dot, e.g. "a" yields
		/// a.[AnswerID],a.[SurveyQuestionID],a.[AnswerText],a.[AnswerValue]; null or empty gives
		/// the bare bracketed list.
		/// </summary>
		public static String GetColumnNames(String tableNameToUse)
		{
			return String.Format(
                "{0}[AnswerID],{0}[SurveyQuestionID],{0}[AnswerText],{0}[AnswerValue]",
                String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
        #endregion


        #region Custom Fields
        /// <summary>
        /// Returns null when the name is absent, since TryGetValue leaves val at its default;
        /// lookup ignores case.
        /// </summary>
        public Object GetCustomField(string fieldName)
        {
            Object val;
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }
        /// <summary>
        /// Overwrites any existing value stored under the same name, ignoring case.
        /// </summary>
        public void AddCustomField(string fieldName, Object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
        #endregion


		#region Data functions


		/// <summary>
		/// Resets every column to its default and marks the object new, so a following Save
		/// inserts. Flags are cleared after the assignments because those setters may have raised
		/// them.
		/// </summary>
		public void Clear()
		{
			AnswerID = 0;
			SurveyQuestionID = 0;
			AnswerText = String.Empty;
			AnswerValue = 0;

			ClearChangedFlags();
			this.IsNewRow = true;
		}

		/// <summary>
		/// Called after every load, fill and save, so the flags reflect only edits made since then.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_AnswerID = false;
			changeFlag_SurveyQuestionID = false;
			changeFlag_AnswerText = false;
			changeFlag_AnswerValue = false;
		}


		/// <summary>
		/// A null parameter array is accepted and adds nothing.
		/// </summary>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			if (ps == null) return;
			foreach (CoreLab.MySql.MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}

		/// <summary>
		/// Runs one parameterized delete keyed on AnswerID through DataLayerShortcut.
		/// </summary>
		protected static void Delete(int AnswerID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where AnswerID=@answerid", new SqlParameter("@answerid", AnswerID_In));
		}

		/// <summary>
		/// Runs inside a DataLayerImpersonate scope and dispatches on the configured database type;
		/// only the two listed types write anything.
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

                // All columns are written on every save, so flags are reset only after the write
                // returns; an exception from either path skips this reset.
                ClearChangedFlags();
            }
		}

        #region internals

        /// <summary>
        /// The insert path sends the three non-key columns and, in the same batch, selects
        /// Scope_Identity() so the new key comes back on the reader; the update path writes all
        /// three columns for the current AnswerID.
        /// </summary>
        protected void Save_SQL()
        {
            if (IsNewRow)
            {
                SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
                                                                   CommandType.Text,
                                                                   "insert into " + TableName + " ([SurveyQuestionID], [AnswerText], [AnswerValue]) values (@SurveyQuestionID, @AnswerText, @AnswerValue);  select Scope_Identity() as AnswerID;",
                                                                   new SqlParameter("@SurveyQuestionID", SurveyQuestionID),
                                                                   new SqlParameter("@AnswerText", AnswerText),
                                                                   new SqlParameter("@AnswerValue", AnswerValue)
                                                    );
                using (reader)
                {
                    // The batch yields one row holding the new identity, which Scope_Identity
                    // returns as a decimal; it is parsed through its string form to reach an
                    // Int32.
                    reader.Read();
                    this.AnswerID = int.Parse(reader["AnswerID"].ToString());
                }
                // Marking the row as existing makes the next Save update it instead of inserting a
                // second row.
                this.IsNewRow = false;

            }
            else
            {
                Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,
                                                   CommandType.Text,
                                                   "update " + TableName + " set [SurveyQuestionID]=@SurveyQuestionID, [AnswerText]=@AnswerText, [AnswerValue]=@AnswerValue where [AnswerID] = @AnswerID",
                                                   new SqlParameter("@SurveyQuestionID", SurveyQuestionID),
                                                   new SqlParameter("@AnswerText", AnswerText),
                                                   new SqlParameter("@AnswerValue", AnswerValue),
                                                   new SqlParameter("@AnswerID", AnswerID)
                                    );
            }
        }

        /// <summary>
        /// Opens its own connection per call and, in finally, disposes the command and closes and
        /// disposes the connection whether the statement succeeds or throws.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // Inserts from this process run one at a time under the shared lock object,
                    // and the new key is read from the command before the lock is released.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
			
                        cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (SurveyQuestionID, AnswerText, AnswerValue) values (@SurveyQuestionID, @AnswerText, @AnswerValue)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@SurveyQuestionID", SurveyQuestionID);
                        cmd.Parameters.Add("@AnswerText", AnswerText);
                        cmd.Parameters.Add("@AnswerValue", AnswerValue);
                        cmd.ExecuteNonQuery();
				
				        // InsertId holds the key generated by the insert just run; Convert narrows
				        // it to Int32.
				        this.AnswerID = Convert.ToInt32(cmd.InsertId);
                    }
                    this.IsNewRow = false;
			
                }
                else
                {
                    conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();

                    cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set SurveyQuestionID=@SurveyQuestionID, AnswerText=@AnswerText, AnswerValue=@AnswerValue where AnswerID = @AnswerID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@AnswerID", AnswerID);
                    cmd.Parameters.Add("@SurveyQuestionID", SurveyQuestionID);
                    cmd.Parameters.Add("@AnswerText", AnswerText);
                    cmd.Parameters.Add("@AnswerValue", AnswerValue);
                    cmd.ExecuteNonQuery();
			
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
        #endregion 


        /// <summary>
        /// Fills this object from the row with the given key and reports whether it existed; only
        /// Get reaches it. Flags are cleared even when no row was found.
        /// </summary>
        private bool Load(int AnswerID_In)
		{
            bool loaded = false;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        loaded = Load_SQL(AnswerID_In);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        loaded = Load_MySQLDirect(AnswerID_In);
                        break;

                }
            }

            ClearChangedFlags();
            return loaded;
        }

        #region internals

        /// <summary>
        /// Returns false without touching any field when no row matches; otherwise Clear resets the
        /// object before FillRow copies the row and marks it not new.
        /// </summary>
        private bool Load_SQL(int AnswerID_In)
        {
            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
                                                                                                   CommandType.Text, "select * from " + TableName + " where [AnswerID] = @AnswerID",
                                                                                                   new SqlParameter("@AnswerID", AnswerID_In)))
            {
                if (!reader.Read()) return false;

                Clear();

                FillRow(reader);
            }
            return true;
        }

        /// <summary>
        /// Same contract as Load_SQL over a MySQL connection; the early return false still runs
        /// finally, so reader, command and connection are released on every path.
        /// </summary>
        private bool Load_MySQLDirect(int AnswerID_In)
        {
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where AnswerID = @AnswerID", conn);
                cmd.CommandType = CommandType.Text;
                // The key is bound as a MySQL parameter matching @AnswerID in the statement.
                FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@AnswerID", AnswerID_In));
                reader = cmd.ExecuteReader();

                if (!(reader != null && reader.Read()))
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

        /// <summary>
        /// Returns null rather than an empty entity when no row has the key, so callers must check
        /// the result before use.
        /// </summary>
        public static SurveyQuestionPredefinedAnswerEntity Get(int AnswerID_In)
        {
            SurveyQuestionPredefinedAnswerEntity sqpa = new SurveyQuestionPredefinedAnswerEntity();
            if (!sqpa.Load(AnswerID_In)) sqpa = null;
            return sqpa;
        }

        /// <summary>
        /// Same lookup as Get but through GetItemFromQuery, which yields the first matching row or
        /// null when there is none.
        /// </summary>
        public static SurveyQuestionPredefinedAnswerEntity GetByAnswerID(Int32 AnswerID_In)
        {
            return SurveyQuestionPredefinedAnswerEntity.GetItemFromQuery(
									"select * from " + TableName + " where AnswerID = @id",
									new SqlParameter("@id", AnswerID_In)
									);
        }

		/// <summary>
		/// Copies the four columns from the reader's current row, then marks the object as existing
		/// and clears the flags that the setters raised while copying.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
            // On MySQL each column is checked for DBNull and mapped to 0 or an empty string; on
            // SQL Server values are cast directly, so a NULL column there throws
            // InvalidCastException.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object oAnswerID = reader["AnswerID"];
                if (oAnswerID == DBNull.Value)
                {
                    this.AnswerID = Convert.ToInt32(0);
                }
                else
                {
                    this.AnswerID = Convert.ToInt32(oAnswerID);
                }
                object oSurveyQuestionID = reader["SurveyQuestionID"];
                if (oSurveyQuestionID == DBNull.Value)
                {
                    this.SurveyQuestionID = Convert.ToInt32(0);
                }
                else
                {
                    this.SurveyQuestionID = Convert.ToInt32(oSurveyQuestionID);
                }
                object oAnswerText = reader["AnswerText"];
                if (oAnswerText == DBNull.Value)
                {
                    this.AnswerText = Convert.ToString(String.Empty);
                }
                else
                {
                    this.AnswerText = Convert.ToString(oAnswerText);
                }
                object oAnswerValue = reader["AnswerValue"];
                if (oAnswerValue == DBNull.Value)
                {
                    this.AnswerValue = Convert.ToDouble(0);
                }
                else
                {
                    // Unboxed directly, so the provider must return a boxed Double here; the other
                    // MySQL columns go through Convert.
                    this.AnswerValue = (Double)oAnswerValue;
                }
            }
            else
            {
                this.AnswerID = (Int32)reader["AnswerID"];
                this.SurveyQuestionID = (Int32)reader["SurveyQuestionID"];
                this.AnswerText = (String)reader["AnswerText"];
                this.AnswerValue = (Double)reader["AnswerValue"];
            }				
			
	
			this.IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion




		#region queryhelpers

        /// <summary>
        /// Runs caller SQL written with SqlParameter objects on either database, without extra
        /// columns; an empty result gives an empty list, never null.
        /// </summary>
        public static List<SurveyQuestionPredefinedAnswerEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {

            List<SurveyQuestionPredefinedAnswerEntity> ret;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                }
                else
                {
                    ret = GetListFromQuery_SQL(query, new string[] { }, parameters);
                }
            }

            return ret;
        }
		
		/// <summary>
		/// Each row becomes a new entity through FillRow. Every name in extras must be a column of
		/// the result, and its raw value, DBNull included, is stored in htExtras.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyQuestionPredefinedAnswerEntity> entities = new List<SurveyQuestionPredefinedAnswerEntity>();

            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					SurveyQuestionPredefinedAnswerEntity entity = new SurveyQuestionPredefinedAnswerEntity();
                    entity.FillRow(reader);

                    // Extras are copied after FillRow, which does not touch htExtras.
                    foreach (string s in extras)
                    {
                        entity.htExtras[s] = reader[s];
                    }

					entities.Add(entity);
				}
			}
			
			return entities;
		}
		
		/// <summary>
		/// The SQL Server-style query and parameters are first rewritten by
		/// ConvertParametersToMySQLDirect, and the converted text and parameters are what run;
		/// reader, command and connection are released in finally.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyQuestionPredefinedAnswerEntity> entities = new List<SurveyQuestionPredefinedAnswerEntity>();

            DataLayerGenerator_Settings.ConvertedMySqlDirectData ret = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            
            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;

            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new CoreLab.MySql.MySqlCommand(ret.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, ret.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read())
				{
					SurveyQuestionPredefinedAnswerEntity entity = new SurveyQuestionPredefinedAnswerEntity();
                    entity.FillRow(reader);

                    foreach (string s in extras)
                    {
                        entity.htExtras[s] = reader[s];
                    }

					entities.Add(entity);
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
			
			return entities;
		}
		
		/// <summary>
		/// Like GetListFromQuery, but also copies the named extra columns into each entity; any
		/// type other than MySQLDirect takes the SQL Server path.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetListFromQueryWithCustomFields(string query, String[] extras, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        return GetListFromQuery_MySQLDirect(query, extras, parameters);

                    case DataLayerGenerator_DatabaseType.SqlServer:
                    default:
                        return GetListFromQuery_SQL(query, extras, parameters);
                }
            }
        }

        /// <summary>
        /// Materializes the whole result and returns its first entity, or null when there are none;
        /// a database type outside the two cases leaves the list empty and so also yields null.
        /// </summary>
        public static SurveyQuestionPredefinedAnswerEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<SurveyQuestionPredefinedAnswerEntity> list = new List<SurveyQuestionPredefinedAnswerEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;

                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            if (list.Count == 0) return null;
            return list[0];
        }

		/// <summary>
		/// Returns every row in the order the database yields, with no order by clause.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetAll()
		{
            return GetAll((string)null);
		}

        /// <summary>
        /// orderby is appended verbatim after "order by"; null or empty means no ordering clause.
        /// </summary>
        public static List<SurveyQuestionPredefinedAnswerEntity> GetAll(string orderby)
        {
            string orderbystmt = "";
            if (!string.IsNullOrEmpty(orderby)) orderbystmt = " order by " + orderby;
            return SurveyQuestionPredefinedAnswerEntity.GetListFromQuery("select * from " + TableName + orderbystmt);
        }

        /// <summary>
        /// Keys entities by AnswerID; the indexer is used rather than Add, so a repeated key
        /// replaces the earlier entity instead of throwing.
        /// </summary>
        public static Dictionary<int, SurveyQuestionPredefinedAnswerEntity> GetDictionary()
        {
            Dictionary<int, SurveyQuestionPredefinedAnswerEntity> ht = new Dictionary<int, SurveyQuestionPredefinedAnswerEntity>();

            List<SurveyQuestionPredefinedAnswerEntity> entities = SurveyQuestionPredefinedAnswerEntity.GetAll();

            foreach (SurveyQuestionPredefinedAnswerEntity entity in entities)
            {
                ht[entity.AnswerID] = entity;
            }

            return ht;
        }

        
		/// <summary>
		/// Pages are zero-based: pageindex 2 with pagesize 10 skips 20 rows and takes 10.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

        /// <summary>
        /// Builds select, from and where out of caller text fragments and asks DataLayerShortcut
        /// for a ranged query; totalItems stays 0 unless one of the branches below sets it.
        /// </summary>
        public static List<SurveyQuestionPredefinedAnswerEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;

            // orderby is mandatory here, since it feeds both ConvertToRangedQuery and the fallback
            // order by clause.
            if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

            // One parameter list backs both the count and the data query, so both must use the
            // same placeholders.
            List<SqlParameter> plist = new List<SqlParameter>(parms);

            System.Text.StringBuilder q = new System.Text.StringBuilder();

            q.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where)) q.AppendFormat("where {0} ", where);

            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(q.ToString(), orderby, skip, take);
            
            // A non-empty ranged query means the database pages itself: a count over the same from
            // and where gives totalItems, then only the requested slice is fetched.
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                q.Length = 0;

                q.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where)) q.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(q.ToString(), plist.ToArray());

                return SurveyQuestionPredefinedAnswerEntity.GetListFromQuery(rangedQuery, plist.ToArray());
            }
            else
            {
                // Otherwise every matching row is fetched in order and the slice is cut in memory.
                q.Length = 0;
                q.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where)) q.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby)) q.AppendFormat("order by {0} ", orderby);
                var entities = new List<SurveyQuestionPredefinedAnswerEntity>(SurveyQuestionPredefinedAnswerEntity.GetListFromQuery(q.ToString(), plist.ToArray()));

                int start = skip;
                // Skipping past the end returns an empty list and leaves totalItems at 0.
                if (start >= entities.Count) return new List<SurveyQuestionPredefinedAnswerEntity>();

                // E.g. 25 rows, skip 20, take 10: count = min(10, 25 - 20) = 5, returning rows 20
                // to 24 with totalItems 25.
                int count = Math.Min(take, entities.Count - start);

                List<SurveyQuestionPredefinedAnswerEntity> ret = new List<SurveyQuestionPredefinedAnswerEntity>();
                ret.AddRange(entities.GetRange(start, count));
                totalItems = entities.Count;
                return ret;
            }
        }

		/// <summary>
		/// Lists every answer for one question with no ordering; an unknown id yields an empty
		/// list.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetBySurveyQuestionID(Int32 SurveyQuestionID_In)
		{
            return SurveyQuestionPredefinedAnswerEntity.GetListFromQuery(
									"select * from " + TableName + " where SurveyQuestionID = @id",
									new SqlParameter("@id", SurveyQuestionID_In)
									);
		}

		/// <summary>
		/// orderBy is appended verbatim after "order by", so it must be a non-empty clause fragment
		/// such as a column name.
		/// </summary>
		public static List<SurveyQuestionPredefinedAnswerEntity> GetBySurveyQuestionID(Int32 SurveyQuestionID_In, string orderBy)
		{
			return SurveyQuestionPredefinedAnswerEntity.GetListFromQuery(
									"select * from " + TableName + " where SurveyQuestionID = @id order by " + orderBy,
									new SqlParameter("@id", SurveyQuestionID_In)
									);
		}

        #endregion
	}
}
