/*
 * Maps one survey question row to an object and moves it between that object and either a SQL
 * Server or a MySQL database, chosen at run time from DataLayerGenerator_Settings. Each column has
 * a backing field, a public property and a change flag that the setter raises when the value
 * differs. Reads go through FillRow, which marks the object as an existing row and clears the
 * flags. Save then issues an update, or an insert for a new row, in which case it stores the
 * generated key back into SurveyQuestionID. Static query helpers build lists or single items by
 * running SQL and calling FillRow on each row, and can copy extra result columns into a
 * case-insensitive custom-field dictionary.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;
using EvbeDex.Common;
using System.Text;
using CoreLab.MySql;

namespace BridaNix.Data
{
	[System.Serializable()]
	public class SurveyQuestionEntityBase : EntityBase
	{
        public const int DBNOKEY = 0;
        /// <summary>
        /// SQL Server gets the schema-qualified, bracketed form
        /// "[dbo].[&lt;prefix&gt;SurveyQuestions]". Every other database type gets the bare
        /// "&lt;prefix&gt;SurveyQuestions". All queries in this class concatenate this value
        /// directly into their SQL text.
        /// </summary>
        public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "SurveyQuestions]";
				return Constants.DBPrefix + "SurveyQuestions";
			}
		}


        #region FIELD: SurveyQuestionID

        /// <summary>
        /// Holds the primary key; it stays 0 until a load fills it or an insert stores the
        /// generated identity.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _SurveyQuestionID;

        /// <summary>
        /// Set by the setter on a real change and only reset by ClearChangedFlags. Save writes
        /// every column whatever the flags say.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyQuestionID;

        public Int32 SurveyQuestionID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SurveyQuestionID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				// Assigning the current value again leaves the flag untouched, so an unchanged
				// value does not count as an edit.
				if (value != _SurveyQuestionID)
					changeFlag_SurveyQuestionID = true;

				_SurveyQuestionID = value;
			}
		}

        #endregion

        #region FIELD: SurveyDefinitionID

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _SurveyDefinitionID;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SurveyDefinitionID;

        public Int32 SurveyDefinitionID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SurveyDefinitionID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if (value != _SurveyDefinitionID)
					changeFlag_SurveyDefinitionID = true;

				_SurveyDefinitionID = value;
			}
		}

        #endregion

        #region FIELD: QuestionType

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _QuestionType;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_QuestionType;

        public Int32 QuestionType
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _QuestionType;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if (value != _QuestionType)
					changeFlag_QuestionType = true;

				_QuestionType = value;
			}
		}

        #endregion

        #region FIELD: Question

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Question = string.Empty;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Question;

        public string Question
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Question;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				// Once the flag is set, the comparison is skipped; the outcome matches the other
				// setters, because flags only ever go from false to true here.
				if ((!changeFlag_Question && value != _Question))
					changeFlag_Question = true;

				_Question = value;
			}
		}

        #endregion

        #region FIELD: Weight

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Double _Weight;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Weight;

        public Double Weight
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Weight;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if (value != _Weight)
					changeFlag_Weight = true;

				_Weight = value;
			}
		}

        #endregion

        #region FIELD: QuestionAdded


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _QuestionAdded = DateTime.MinValue;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_QuestionAdded;

        public DateTime QuestionAdded
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _QuestionAdded;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if (value != _QuestionAdded)
					changeFlag_QuestionAdded = true;

				_QuestionAdded = value;
			}
		}

        #endregion

        #region FIELD: QuestionEdited

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime? _QuestionEdited;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_QuestionEdited;

        public DateTime? QuestionEdited
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _QuestionEdited;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				// Flags a change when exactly one side is null, or when both have values that
				// differ; null to null and equal dates leave the flag alone.
				if (((value != null) != (_QuestionEdited != null))
 || (value != null
 && value.GetValueOrDefault() != _QuestionEdited.GetValueOrDefault()))
					changeFlag_QuestionEdited = true;

				_QuestionEdited = value;
			}
		}

        #endregion

        #region FIELD: IsRequired

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsRequired;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsRequired;

        public bool IsRequired
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsRequired;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if (value != _IsRequired)
					changeFlag_IsRequired = true;

				_IsRequired = value;
			}
		}

        #endregion

        #region FIELD: RenderOption

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32? _RenderOption;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RenderOption;

        public Int32? RenderOption
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _RenderOption;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				// The lifted != on Int32? is already true when only one side is null, so the flag
				// rises on any difference in value or in nullness.
				if ((value != _RenderOption)
 || ((value == null) != (_RenderOption == null)))
					changeFlag_RenderOption = true;

				_RenderOption = value;
			}
		}

        #endregion

        #region FIELD: QuestionNumber

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _QuestionNumber;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_QuestionNumber;

        public Int32 QuestionNumber
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _QuestionNumber;}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if (value != _QuestionNumber)
					changeFlag_QuestionNumber = true;

				_QuestionNumber = value;
			}
		}

        #endregion


        #region GetColumnNames
        /// <summary>
        /// Builds a comma-separated list of all ten bracketed columns, with an optional alias
        /// prefix. For example, "q" gives "q.[SurveyQuestionID],q.[SurveyDefinitionID],…", while
        /// null or "" gives the bare "[SurveyQuestionID],…".
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
			return string.Format(
				"{0}[SurveyQuestionID]," +
				"{0}[SurveyDefinitionID]," +
				"{0}[QuestionType]," +
				"{0}[Question]," +
				"{0}[Weight]," +
				"{0}[QuestionAdded]," +
				"{0}[QuestionEdited]," +
				"{0}[IsRequired]," +
				"{0}[RenderOption]," +
				"{0}[QuestionNumber]",
                (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")

			);
        }
        #endregion

        /// <summary>
        /// Looks up a value stored by AddCustomField or by the query helpers' extras; returns null
        /// when the name is absent, with names matched case-insensitively.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object ret = null;
            htExtras.TryGetValue(fieldName, out ret);
            return ret;
        }
        /// <summary>
        /// Overwrites any existing value under the same name, or under a name that differs only in
        /// case, rather than throwing on a duplicate.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            this.htExtras[fieldName] = fieldValue;
        }
        #region IsNewRow

        /// <summary>
        /// Decides whether the SQL Server and MySQL save paths insert or update. It starts true,
        /// and becomes false after an insert or after FillRow. Clear sets it back to true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;


        #endregion

        #region custom fields

        /// <summary>
        /// The OrdinalIgnoreCase comparer makes "Score" and "score" the same key, so a later extra
        /// column overwrites an earlier one that differs only in case.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Clear & ClearChangedFlags
        /// <summary>
        /// Resets every property to the same defaults as a fresh object. Because the setters raise
        /// change flags, the flags must be cleared afterwards; otherwise a reset object would
        /// report every changed column as dirty. IsNewRow is set last, so the next save inserts.
        /// </summary>
        public void Clear()
		{
			SurveyQuestionID = 0;
			SurveyDefinitionID = 0;
			QuestionType = 0;
			Question = string.Empty;
			Weight = 0;
			QuestionAdded = DateTime.MinValue;
			QuestionEdited = null;
			IsRequired = false;
			RenderOption = null;
			QuestionNumber = 0;
            ClearChangedFlags();
            IsNewRow = true;
        }

		public void ClearChangedFlags()
		{
			changeFlag_SurveyQuestionID = false;
			changeFlag_SurveyDefinitionID = false;
			changeFlag_QuestionType = false;
			changeFlag_Question = false;
			changeFlag_Weight = false;
			changeFlag_QuestionAdded = false;
			changeFlag_QuestionEdited = false;
			changeFlag_IsRequired = false;
			changeFlag_RenderOption = false;
			changeFlag_QuestionNumber = false;
        }
        #endregion


		/// <summary>
		/// Does nothing for a null array; otherwise adds the parameters in order, which lets
		/// callers pass any number of parameters.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null) return;

			foreach (MySqlParameter p in ps) {
				cmd.Parameters.Add(p);
			}   
		}
        /// <summary>
        /// Removes the row with the given key through DataLayerShortcut with a SQL Server-style
        /// parameter; a key that matches no row simply deletes nothing.
        /// </summary>
        protected static void Delete(Int32 SurveyQuestionID_In)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + SurveyQuestionEntity.TableName + " where SurveyQuestionID=@surveyquestionid", new SqlParameter("@surveyquestionid", SurveyQuestionID_In));
        }


		#region Saves

		/// <summary>
		/// Picks the save path from the configured database type inside a DataLayerImpersonate
		/// scope. For any other type, nothing is written, but the change flags are still cleared.
		/// </summary>
		public virtual void Save()
		{
			using (var imp = new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();
				// Runs only after the save call has returned; if the save throws, the flags keep
				// their values.
				ClearChangedFlags();
			}
        }

		protected void Save_SQL()
        {
			// An insert sends every column but the key, and the batched "select Scope_Identity()"
			// returns the new identity in the same round trip.
			if (IsNewRow) {
				var rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"insert into " + TableName + " ([SurveyDefinitionID], [QuestionType], [Question], [Weight], [QuestionAdded], [QuestionEdited], [IsRequired], [RenderOption], [QuestionNumber]) values (@SurveyDefinitionID, @QuestionType, @Question, @Weight, @QuestionAdded, @QuestionEdited, @IsRequired, @RenderOption, @QuestionNumber);  select Scope_Identity() as SurveyQuestionID;",
					new SqlParameter("@SurveyDefinitionID", SurveyDefinitionID), 
					new SqlParameter("@QuestionType", QuestionType), 
					new SqlParameter("@Question", Question), 
					new SqlParameter("@Weight", Weight), 
					new SqlParameter("@QuestionAdded", QuestionAdded), 
					QuestionEdited == null ? (new SqlParameter("@QuestionEdited", DBNull.Value)) : (new SqlParameter("@QuestionEdited", QuestionEdited)), 
					new SqlParameter("@IsRequired", IsRequired), 
					RenderOption == null ? (new SqlParameter("@RenderOption", DBNull.Value)) : (new SqlParameter("@RenderOption", RenderOption)), 
					new SqlParameter("@QuestionNumber", QuestionNumber)
				);
				// Scope_Identity comes back as a numeric value, so it is turned into a string and
				// parsed; a returned 42 becomes "42" and then 42.
				using (rdr) {
					rdr.Read();
					SurveyQuestionID = int.Parse(rdr["SurveyQuestionID"].ToString());
				}
				// After this, a second Save on the same object issues an update against the new
				// key rather than inserting a duplicate row.
				IsNewRow = false;
			} else {
				// The update rewrites all nine non-key columns for the row whose key equals
				// SurveyQuestionID; null QuestionEdited and RenderOption are sent as DBNull.Value.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"update " + TableName + " set [SurveyDefinitionID]=@SurveyDefinitionID, [QuestionType]=@QuestionType, [Question]=@Question, [Weight]=@Weight, [QuestionAdded]=@QuestionAdded, [QuestionEdited]=@QuestionEdited, [IsRequired]=@IsRequired, [RenderOption]=@RenderOption, [QuestionNumber]=@QuestionNumber where [SurveyQuestionID] = @SurveyQuestionID",
					new SqlParameter("@SurveyDefinitionID", SurveyDefinitionID), 
					new SqlParameter("@QuestionType", QuestionType), 
					new SqlParameter("@Question", Question), 
					new SqlParameter("@Weight", Weight), 
					new SqlParameter("@QuestionAdded", QuestionAdded), 
					QuestionEdited == null ? (new SqlParameter("@QuestionEdited", DBNull.Value)) : (new SqlParameter("@QuestionEdited", QuestionEdited)), 
					new SqlParameter("@IsRequired", IsRequired), 
					RenderOption == null ? (new SqlParameter("@RenderOption", DBNull.Value)) : (new SqlParameter("@RenderOption", RenderOption)), 
					new SqlParameter("@QuestionNumber", QuestionNumber), 
					new SqlParameter("@SurveyQuestionID", SurveyQuestionID)
				);
			}
		}
		/// <summary>
		/// Opens its own connection for each call and disposes the command and connection in the
		/// finally block, whether the insert or update succeeds or throws.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			
			try {
				if (IsNewRow) {
					// The insert and the read of cmd.InsertId run inside a lock on a shared
					// settings object, so only one insert through this lock runs at a time in the
					// process. The update path below takes no lock.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (SurveyDefinitionID, QuestionType, Question, Weight, QuestionAdded, QuestionEdited, IsRequired, RenderOption, QuestionNumber) values (@SurveyDefinitionID, @QuestionType, @Question, @Weight, @QuestionAdded, @QuestionEdited, @IsRequired, @RenderOption, @QuestionNumber)", conn);
						cmd.CommandType = CommandType.Text;
					
						
            			cmd.Parameters.Add("@SurveyDefinitionID", SurveyDefinitionID);
            			cmd.Parameters.Add("@QuestionType", QuestionType);
            			cmd.Parameters.Add("@Question", Question);
            			cmd.Parameters.Add("@Weight", Weight);
            			cmd.Parameters.Add("@QuestionAdded", QuestionAdded);
            			if (QuestionEdited == null)
            			{
            			    cmd.Parameters.Add("@QuestionEdited", System.DBNull.Value);
            			} else { 
            			    cmd.Parameters.Add("@QuestionEdited", QuestionEdited);
            			}
            			// The boolean is sent as the integer 1 or 0 for MySQL, while the SQL
            			// Server path passes the bool itself.
            			cmd.Parameters.Add("@IsRequired", (IsRequired ? 1 : 0));
            			if (RenderOption == null)
            			{
            			    cmd.Parameters.Add("@RenderOption", System.DBNull.Value);
            			} else { 
            			    cmd.Parameters.Add("@RenderOption", RenderOption);
            			}
            			cmd.Parameters.Add("@QuestionNumber", QuestionNumber);
                        
						cmd.ExecuteNonQuery();
						// InsertId comes from the command that just ran the insert and is
						// converted to Int32 to become the object's key.
						SurveyQuestionID = Convert.ToInt32(cmd.InsertId);
					}
                    // Only marks the row as stored after the lock is released and the insert has
                    // gone through without throwing.
                    IsNewRow = false;
				} else {
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set SurveyDefinitionID=@SurveyDefinitionID, QuestionType=@QuestionType, Question=@Question, Weight=@Weight, QuestionAdded=@QuestionAdded, QuestionEdited=@QuestionEdited, IsRequired=@IsRequired, RenderOption=@RenderOption, QuestionNumber=@QuestionNumber where SurveyQuestionID = @SurveyQuestionID", conn);
					cmd.CommandType = CommandType.Text;
					
            		// The key parameter is added first here; MySQL matches these parameters by
            		// name, so their order need not follow the SQL text.
            		cmd.Parameters.Add("@SurveyQuestionID", SurveyQuestionID);
            		cmd.Parameters.Add("@SurveyDefinitionID", SurveyDefinitionID);
            		cmd.Parameters.Add("@QuestionType", QuestionType);
            		cmd.Parameters.Add("@Question", Question);
            		cmd.Parameters.Add("@Weight", Weight);
            		cmd.Parameters.Add("@QuestionAdded", QuestionAdded);
            		if (QuestionEdited == null)
            		{
					     cmd.Parameters.Add("@QuestionEdited", System.DBNull.Value);
            		} else { 
					     cmd.Parameters.Add("@QuestionEdited", QuestionEdited);
            		}
            		cmd.Parameters.Add("@IsRequired", (IsRequired ? 1 : 0));
            		if (RenderOption == null)
            		{
					     cmd.Parameters.Add("@RenderOption", System.DBNull.Value);
            		} else { 
					     cmd.Parameters.Add("@RenderOption", RenderOption);
            		}
            		cmd.Parameters.Add("@QuestionNumber", QuestionNumber);
                    
					cmd.ExecuteNonQuery();
				}
			} finally {
				if (cmd != null)
					cmd.Dispose();
			
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
		}
		#endregion


		/// <summary>
		/// Returns true only when a row with the key was found. On false, the object keeps its
		/// earlier values, although its change flags are still cleared.
		/// </summary>
		private bool Load(Int32 SurveyQuestionID_In)
		{
			bool ret = false;
			using (var imp = new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					ret = Load_SQL(SurveyQuestionID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = Load_MySQLDirect(SurveyQuestionID_In);
			}
            // Runs after the impersonation scope ends; a successful FillRow has already cleared
            // the flags, so this mainly matters on the not-found path.
            ClearChangedFlags();
            return ret;
		}
        
		private bool Load_SQL(Int32 SurveyQuestionID_In)
		{
			SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SurveyQuestionID] = @SurveyQuestionID", new SqlParameter("@SurveyQuestionID", SurveyQuestionID_In));
			using (reader) {
				// Returns before Clear when no row matches, so a failed load does not wipe the
				// current values.
				if (!reader.Read()) return false;
				Clear();
				FillRow(reader);
			}
			return true;
		}
        
		private bool Load_MySQLDirect(Int32 SurveyQuestionID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from "
							+ TableName + " where SurveyQuestionID = @SurveyQuestionID", conn);
				cmd.CommandType = CommandType.Text;
                // The key is bound as a MySqlParameter here, unlike the list helpers, which
                // convert SqlParameters through ConvertParametersToMySQLDirect.
                FillMySQLParams(cmd, new MySqlParameter("@SurveyQuestionID", SurveyQuestionID_In));
				
				reader = cmd.ExecuteReader();
				// A null reader or an empty result returns false; the finally block still closes
				// the reader, command and connection.
				if (reader == null || !reader.Read())
                    return false;
                Clear();
				FillRow(reader);
			} finally {
				if (reader != null) {
					reader.Close();
					reader.Dispose();
				}
				
				if (cmd != null)
					cmd.Dispose();
				
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
            return true;
		}
		/// <summary>
		/// Creates the derived SurveyQuestionEntity and loads it by key, giving null instead of an
		/// empty object when no row matches.
		/// </summary>
		public static SurveyQuestionEntity Get(Int32 SurveyQuestionID_In)
		{
            SurveyQuestionEntity retobj = new SurveyQuestionEntity();
            if(!retobj.Load(SurveyQuestionID_In))
                return null;
            else return retobj;
		}


		#region SurveyQuestionEntity GetBYPRIMARYID(params)
		public static SurveyQuestionEntity GetBySurveyQuestionID( Int32 SurveyQuestionID_In )
		{
			return GetItemFromQuery("select * from " + SurveyQuestionEntity.TableName + " where SurveyQuestionID = @id",
				new SqlParameter("@id", SurveyQuestionID_In)
			);
		}
		#endregion


		/// <summary>
		/// The MySQL branch accepts DBNull in every column and converts through Convert, so driver
		/// types such as a tinyint for IsRequired still map. The SQL Server branch uses direct
		/// casts on the non-nullable columns, so those columns must hold exactly Int32, string,
		/// Double and DateTime values and must not be NULL, or the cast throws.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			if (DataLayerGenerator_Settings.IsMySQLDirect) {
				var o = reader["SurveyQuestionID"];
				if (o == DBNull.Value)
					SurveyQuestionID = 0;
				else
					SurveyQuestionID = Convert.ToInt32(o);
				o = reader["SurveyDefinitionID"];
				if (o == DBNull.Value)
					SurveyDefinitionID = 0;
				else
					SurveyDefinitionID = Convert.ToInt32(o);
				o = reader["QuestionType"];
				if (o == DBNull.Value)
					QuestionType = 0;
				else
					QuestionType = Convert.ToInt32(o);
				o = reader["Question"];
				if (o == DBNull.Value)
					Question = string.Empty;
				else
					Question = o.ToString();
				o = reader["Weight"];
				if (o == DBNull.Value)
					Weight = 0;
				else
					Weight = (Double)o;
				o = reader["QuestionAdded"];
				if (o == DBNull.Value)
					QuestionAdded = DateTime.MinValue;
				else
					QuestionAdded = (DateTime)o;
				o = reader["QuestionEdited"];
				if (o == DBNull.Value)
					QuestionEdited = null;
				else
					QuestionEdited = (DateTime?)o;
				o = reader["IsRequired"];
				if (o == DBNull.Value)
					IsRequired = false;
				else
					IsRequired = Convert.ToBoolean(o);
				o = reader["RenderOption"];
				if (o == DBNull.Value)
					RenderOption = null;
				else
					RenderOption = Convert.ToInt32(o);
				o = reader["QuestionNumber"];
				if (o == DBNull.Value)
					QuestionNumber = 0;
				else
					QuestionNumber = Convert.ToInt32(o);
			} else {
				SurveyQuestionID = (Int32)reader["SurveyQuestionID"];
				SurveyDefinitionID = (Int32)reader["SurveyDefinitionID"];
				QuestionType = (Int32)reader["QuestionType"];
				Question = (string)reader["Question"];
				Weight = (Double)reader["Weight"];
				QuestionAdded = (DateTime)reader["QuestionAdded"];
				var o = reader["QuestionEdited"];
				if (o == DBNull.Value)
					QuestionEdited = null;
				else
					QuestionEdited = (DateTime?)o;
				// Uses Convert.ToBoolean rather than a cast, so a bit or integer column value is
				// accepted as well as a bool.
				IsRequired = Convert.ToBoolean(reader["IsRequired"]);
				o = reader["RenderOption"];
				if (o == DBNull.Value)
					RenderOption = null;
				else
					RenderOption = (Int32?)o;
				QuestionNumber = (Int32)reader["QuestionNumber"];
			}
            // Marks the object as an existing row and drops the flags raised by the setters above,
            // so a freshly read object saves as an update with no pending changes.
            IsNewRow = false;
            ClearChangedFlags();
        }

		/// <summary>
		/// Any configured type other than MySQLDirect falls through to the SQL Server path, and no
		/// extra columns are copied.
		/// </summary>
		public static List<SurveyQuestionEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
            List<SurveyQuestionEntity> retlist;
			using (var imp = new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					retlist = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
                    retlist = GetListFromQuery_SQL(query, new string[0], parameters);
            }
			return retlist;
		}

		
		/// <summary>
		/// Creates one entity per result row through FillRow. The result set must contain all ten
		/// column names that FillRow reads, plus each name in extras.
		/// </summary>
		public static List<SurveyQuestionEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyQuestionEntity> retlist = new List<SurveyQuestionEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
				while (reader.Read()) {
                    SurveyQuestionEntity obj = new SurveyQuestionEntity();
					obj.FillRow(reader);
					// Each extra column is copied into the custom-field dictionary under the
					// caller's name, where it can be read later through GetCustomField.
					foreach (string s in extras)
						obj.htExtras[s] = reader[s];
					retlist.Add(obj);
                }
			}
			return retlist;
		}
		
		/// <summary>
		/// Takes SQL Server-style parameters and has ConvertParametersToMySQLDirect rewrite the
		/// query and parameters for MySQL, so callers can pass the same arguments on either
		/// database.
		/// </summary>
		public static List<SurveyQuestionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyQuestionEntity> retlist = new List<SurveyQuestionEntity>();


			var convertedInfo = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try {
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedInfo.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedInfo.parameters);
				
				reader = cmd.ExecuteReader();
				while (reader.Read()) {
                    SurveyQuestionEntity obj = new SurveyQuestionEntity();
					obj.FillRow(reader);
					foreach (string s in extras)
						obj.htExtras[s] = reader[s];
					retlist.Add(obj);
                }
			} finally {
				if (reader != null) {
					reader.Close();
					reader.Dispose();
				}
				
				if (cmd != null)
					cmd.Dispose();
				
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
			return retlist;
		}

		/// <summary>
		/// Same dispatch as GetListFromQuery, but passes the caller's extras through so extra
		/// result columns land in each entity's custom fields.
		/// </summary>
		public static List<SurveyQuestionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SurveyQuestionEntity> retlist;
			using (var imp = new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retlist = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						retlist = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return retlist;
		}
		/// <summary>
		/// The switch handles only SqlServer and MySQLDirect; for any other type, the list stays
		/// empty and null is returned. When several rows match, only the first one read is
		/// returned.
		/// </summary>
		public static SurveyQuestionEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SurveyQuestionEntity> retlist = new List<SurveyQuestionEntity>();
			using (var imp = new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						retlist = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retlist = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			if (retlist.Count == 0)
				return null;
			return retlist[0];
		}

		public static List<SurveyQuestionEntity> GetAll()
		{
			return GetAll(null);
		}

        /// <summary>
        /// A non-empty orderby is appended as raw SQL text after " order by "; a null or empty
        /// value leaves the rows in the order the database returns them.
        /// </summary>
        public static List<SurveyQuestionEntity> GetAll(string orderby)
        {
            var orderbyString = "";
            if (!string.IsNullOrEmpty(orderby))
                orderbyString = " order by " + orderby;
            return GetListFromQuery("select * from " + SurveyQuestionEntity.TableName + orderbyString);
        }
        /// <summary>
        /// Keys the entities by SurveyQuestionID; if two rows share an ID, the later one in the
        /// list replaces the earlier.
        /// </summary>
        public static Dictionary<int, SurveyQuestionEntity> GetDictionary()
        {
            Dictionary<int, SurveyQuestionEntity> retdic = new Dictionary<int, SurveyQuestionEntity>();
            List<SurveyQuestionEntity> tmplist = GetAll();
            foreach (SurveyQuestionEntity v in tmplist)
                retdic[v.SurveyQuestionID] = v;
            return retdic;
        }


        /// <summary>
        /// Turns a zero-based page into a skip count; for example, page 2 with pagesize 10 skips 20
        /// rows and takes 10.
        /// </summary>
        public static List<SurveyQuestionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        /// <summary>
        /// The select list must include all ten columns that FillRow reads, because the results go
        /// through GetListFromQuery. The from, where and orderby values are inserted into the SQL
        /// as raw text.
        /// </summary>
        public static List<SurveyQuestionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");
            // A single copy of the caller's parameters is reused for both the count query and the
            // page query, since both carry the same where clause.
            List<SqlParameter> paramList = new List<SqlParameter>(parms);

            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                queryBuilder.AppendFormat("where {0} ", where);

            // When DataLayerShortcut returns a ranged query, the database does the paging, and a
            // separate count(*) over the same from and where fills totalItems.
            string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(queryBuilder.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedQuery))
            {
                queryBuilder.Length = 0;
                queryBuilder.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    queryBuilder.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(queryBuilder.ToString(), paramList.ToArray());

                return GetListFromQuery(rangedQuery, paramList.ToArray());
            }

            // If no ranged query is returned, the full ordered result is loaded and sliced in
            // memory.
            queryBuilder.Length = 0;
            queryBuilder.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                queryBuilder.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                queryBuilder.AppendFormat("order by {0} ", orderby);

            List<SurveyQuestionEntity> tmpList = new List<SurveyQuestionEntity>(GetListFromQuery(queryBuilder.ToString(), paramList.ToArray()));
            int start = skip;
            // A skip past the end returns an empty list and leaves totalItems at 0 instead of the
            // row count.
            if (start >= tmpList.Count)
                return new List<SurveyQuestionEntity>();
            // The take is limited to the rows that remain; with 25 rows, skip 20 and take 10, the
            // count is min(10, 5) = 5, rows 20 to 24 are returned and totalItems is 25.
            int count = Math.Min(take, tmpList.Count - start);
            List<SurveyQuestionEntity> ret = new List<SurveyQuestionEntity>();
            ret.AddRange(tmpList.GetRange(start, count));
            totalItems = tmpList.Count;
            return ret;
        }

		#region GetTOFOREIGNKEYEntity_ListFromQuery(params)
		/// <summary>
		/// Lists every question whose SurveyDefinitionID matches, in the order the database returns
		/// them.
		/// </summary>
		public static List<SurveyQuestionEntity> GetBySurveyDefinitionID(Int32 SurveyDefinitionID_In)
		{
			return GetListFromQuery("select * from " + SurveyQuestionEntity.TableName + " where SurveyDefinitionID = @id",
				new SqlParameter("@id", SurveyDefinitionID_In)
			);
		}

		/// <summary>
		/// Same filter as above, with orderBy appended as raw SQL after "order by"; unlike GetAll,
		/// this overload does not check for an empty value.
		/// </summary>
		public static List<SurveyQuestionEntity> GetBySurveyDefinitionID( Int32 SurveyDefinitionID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + SurveyQuestionEntity.TableName + " where SurveyDefinitionID = @id order by " + orderBy,
				new SqlParameter("@id", SurveyDefinitionID_In)
			);
		}

		#endregion


    }

}
