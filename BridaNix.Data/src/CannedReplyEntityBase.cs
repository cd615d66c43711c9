/*
 * Maps rows of the canned-replies table to an in-memory entity and back, against either SQL Server
 * or MySQL as chosen by DataLayerGenerator_Settings. Each column is a property with a private
 * backing field and a change flag that its setter raises when the value differs; ClearChangedFlags
 * lowers them after every load and successful save. IsNewRow decides whether Save inserts and
 * reads back the generated CannedReplyID, or updates by that key. Every finder except Get runs
 * through GetListFromQuery_SQL or GetListFromQuery_MySQLDirect, which build one CannedReplyEntity
 * per row with FillRow and copy any requested extra columns into htExtras. A UserID or LanguageID
 * of zero is written as NULL and read back as zero.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;


namespace BridaNix.Data
{

    /// <summary>
	/// This class is the base class for CannedReplyEntity.<br/>
	/// </summary>
	[Serializable]
	public class CannedReplyEntityBase: EntityBase
	{
		/// <summary>
		/// This is the constructor of the class.
		/// </summary>
		public CannedReplyEntityBase()
		{
		}

        /// <summary>
		/// This attribute represents whether the primary key
		/// is for a new row or not.
		/// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

        /// <summary>
        /// Extra per-row values keyed by column name with case-insensitive comparison, so "Score"
        /// and "score" address the same entry. The list methods fill it from the extra columns they
        /// are asked for, and AddCustomField writes to it directly; Clear and FillRow leave it
        /// untouched, so extras survive a reload of the same instance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public const int DBNOKEY = 0;


        /// <summary>
        /// Name of the table that relates to this entity
        /// </summary>
        public static string TableName
        {
            // Computed on every read rather than cached, so the result follows the current value
            // of the settings.
            get
            {
                // Square-bracket quoting and the dbo schema are SQL Server syntax, so only that
                // branch uses them; the other branch returns the bare prefixed name, which the
                // MySQL statements below use as is.
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "CannedReplies]";
                }
                else
                {
                    return Constants.DBPrefix + "CannedReplies";
                }
            }
        }

		#region Fields

		#region Field CannedReplyID

        /// <summary>
        /// Holds the key the update and delete statements match on; zero until a row is loaded or
        /// an insert returns the generated value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CannedReplyID;

        /// <summary>
		/// Description : 
		/// </summary>
        public int CannedReplyID
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _CannedReplyID;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				// The flag is only ever raised here, never lowered. Example: 5 to 7 raises it;
				// setting 5 again leaves it raised, because only ClearChangedFlags resets it;
				// setting 7 when the value is already 7 leaves a lowered flag lowered. The insert
				// path assigns the generated key through this setter, and Save then clears the
				// flag again.
				if ( value != _CannedReplyID ){ 
					changeFlag_CannedReplyID = true; 
				}
				_CannedReplyID=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CannedReplyID;

		#endregion

		#region Field CannedCategoryID

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CannedCategoryID;

        /// <summary>
		/// Description : 
		/// </summary>
        public int CannedCategoryID
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _CannedCategoryID;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				// Same rule as the key: a different value raises the flag, and writing back the
				// old value does not lower it.
				if ( value != _CannedCategoryID ){ 
					changeFlag_CannedCategoryID = true; 
				}
				_CannedCategoryID=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CannedCategoryID;

		#endregion

		#region Field DepartmentID

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _DepartmentID;

        /// <summary>
		/// Description : 
		/// </summary>
        public int DepartmentID
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _DepartmentID;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _DepartmentID ){ 
					changeFlag_DepartmentID = true; 
				}
				_DepartmentID=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DepartmentID;

		#endregion

		#region Field UserID

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _UserID;

        /// <summary>
		/// Description : 
		/// </summary>
        public int UserID
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _UserID;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				// A zero here is not stored as zero: both save paths send DBNull for it, and
				// FillRow turns a NULL back into zero.
				if ( value != _UserID ){ 
					changeFlag_UserID = true; 
				}
				_UserID=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID;

		#endregion

		#region Field Subject

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Subject = string.Empty;

        /// <summary>
		/// Description : 
		/// </summary>
        public string Subject
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _Subject;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				// This setter tests the flag first, so once it is raised the string comparison is
				// skipped. The != operator compares string contents ordinally, so assigning an
				// equal but separate string instance does not raise the flag.
				if ( !changeFlag_Subject && value != _Subject  ){ 
					changeFlag_Subject = true; 
				}
				_Subject=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_Subject;

		#endregion

		#region Field DateCreatedUTC

        /// <summary>
        /// DateTime.MinValue is the default and also what Clear and the MySQL branch of FillRow use
        /// when there is no value; Save sends whatever value is held without any substitution.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _DateCreatedUTC = DateTime.MinValue;

        /// <summary>
		/// Description : 
		/// </summary>
        public DateTime DateCreatedUTC
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _DateCreatedUTC;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _DateCreatedUTC ){ 
					changeFlag_DateCreatedUTC = true; 
				}
				_DateCreatedUTC=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateCreatedUTC;

		#endregion

		#region Field DateModifiedUTC

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _DateModifiedUTC = DateTime.MinValue;

        /// <summary>
		/// Description : 
		/// </summary>
        public DateTime DateModifiedUTC
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _DateModifiedUTC;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _DateModifiedUTC ){ 
					changeFlag_DateModifiedUTC = true; 
				}
				_DateModifiedUTC=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateModifiedUTC;

		#endregion

		#region Field DateLastReviewedUTC

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _DateLastReviewedUTC = DateTime.MinValue;

        /// <summary>
		/// Description : 
		/// </summary>
        public DateTime DateLastReviewedUTC
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _DateLastReviewedUTC;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _DateLastReviewedUTC ){ 
					changeFlag_DateLastReviewedUTC = true; 
				}
				_DateLastReviewedUTC=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateLastReviewedUTC;

		#endregion

		#region Field Body

        /// <summary>
        /// Starts as the empty string, matching what Clear assigns and what FillRow uses for a NULL
        /// column in its MySQL branch.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Body = string.Empty;

        /// <summary>
		/// Description : 
		/// </summary>
        public string Body
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _Body;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( !changeFlag_Body && value != _Body  ){ 
					changeFlag_Body = true; 
				}
				_Body=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_Body;

		#endregion

		#region Field IsDeleted

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsDeleted;

        /// <summary>
		/// Description : 
		/// </summary>
        public bool IsDeleted
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _IsDeleted;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				// This is an ordinary column value; changing it only alters the stored column at
				// the next Save, while the static Delete below removes the row outright.
				if ( value != _IsDeleted ){ 
					changeFlag_IsDeleted = true; 
				}
				_IsDeleted=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsDeleted;

		#endregion

		#region Field IsDraft

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsDraft;

        /// <summary>
		/// Description : 
		/// </summary>
        public bool IsDraft
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _IsDraft;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _IsDraft ){ 
					changeFlag_IsDraft = true; 
				}
				_IsDraft=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsDraft;

		#endregion

		#region Field IsFlaggedForReview

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsFlaggedForReview;

        /// <summary>
		/// Description : 
		/// </summary>
        public bool IsFlaggedForReview
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _IsFlaggedForReview;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _IsFlaggedForReview ){ 
					changeFlag_IsFlaggedForReview = true; 
				}
				_IsFlaggedForReview=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsFlaggedForReview;

		#endregion

		#region Field IsForTickets

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsForTickets;

        /// <summary>
		/// Description : 
		/// </summary>
        public bool IsForTickets
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _IsForTickets;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _IsForTickets ){ 
					changeFlag_IsForTickets = true; 
				}
				_IsForTickets=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsForTickets;

		#endregion

		#region Field IsForChats

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsForChats;

        /// <summary>
		/// Description : 
		/// </summary>
        public bool IsForChats
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _IsForChats;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				if ( value != _IsForChats ){ 
					changeFlag_IsForChats = true; 
				}
				_IsForChats=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsForChats;

		#endregion

		#region Field LanguageID

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _LanguageID;

        /// <summary>
		/// Description : 
		/// </summary>
        public int LanguageID
        {
			[System.Diagnostics.DebuggerStepThrough]
			get{return _LanguageID;}
			[System.Diagnostics.DebuggerStepThrough]
			set	
			{
				// Like UserID, a zero is sent to the database as NULL and a NULL read back becomes
				// zero.
				if ( value != _LanguageID ){ 
					changeFlag_LanguageID = true; 
				}
				_LanguageID=value;
			}
        }

        /// <summary>
        /// Boolean flag indicating if the value has changed since last save.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_LanguageID;

		#endregion

		#endregion

		#region Functions

        /// <summary>
        /// Returns the column names of the CannedReply table, optionally prefixed with a table name.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            // The prefix is the table name plus a dot, put before every bracketed column. Example:
            // "cr" gives "cr.[CannedReplyID],cr.[CannedCategoryID],..." while null or "" gives
            // "[CannedReplyID],[CannedCategoryID],...". The list holds the fifteen columns FillRow
            // reads.
            return string.Format("{0}[CannedReplyID],{0}[CannedCategoryID],{0}[DepartmentID],{0}[UserID],{0}[Subject],{0}[DateCreatedUTC],{0}[DateModifiedUTC],{0}[DateLastReviewedUTC],{0}[Body],{0}[IsDeleted],{0}[IsDraft],{0}[IsFlaggedForReview],{0}[IsForTickets],{0}[IsForChats],{0}[LanguageID]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        /// <summary>
        /// Reads a value stored by AddCustomField or copied from an extra column by the list
        /// methods.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object res;
            // TryGetValue leaves res at null when the name is absent, so a missing field and a
            // stored null both come back as null and cannot be told apart by the caller.
            htExtras.TryGetValue(fieldName, out res);
            return res;
        }

        /// <summary>
        /// Lets callers attach values that are not table columns; these are never written by Save.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer adds or replaces, so a repeated name overwrites the earlier value
            // instead of throwing; a null name throws ArgumentNullException from the dictionary.
            htExtras[fieldName] = fieldValue;
        }


        /// <summary>
		/// This function clears all fields and 
		/// readies this object for possible loading.
		/// </summary>
		public void Clear()
		{
			// Values are assigned through the properties, so any field that held a non-default
			// value raises its flag here; the ClearChangedFlags call below must come after these
			// assignments to leave the object with no pending changes.
			CannedReplyID = 0;
			CannedCategoryID = 0;
			DepartmentID = 0;
			UserID = 0;
			Subject = string.Empty;
			DateCreatedUTC = DateTime.MinValue;
			DateModifiedUTC = DateTime.MinValue;
			DateLastReviewedUTC = DateTime.MinValue;
			Body = string.Empty;
			IsDeleted = false;
			IsDraft = false;
			IsFlaggedForReview = false;
			IsForTickets = false;
			IsForChats = false;
			LanguageID = 0;

			// Runs after the assignments above, which is what makes a cleared object report no
			// changes.
			ClearChangedFlags();
			// Marks the object as not yet stored, so the next Save inserts even if CannedReplyID
			// is set afterwards.
			IsNewRow=true;
		}

        /// <summary>
        /// Clears all the changed flags. Changed flags represent if data has changed since last Save.
        /// </summary>
        public void ClearChangedFlags()
        {
            // Only resets the fifteen flags; field values, IsNewRow and htExtras are untouched.
            this.changeFlag_CannedReplyID = false;
            this.changeFlag_CannedCategoryID = false;
            this.changeFlag_DepartmentID = false;
            this.changeFlag_UserID = false;
            this.changeFlag_Subject = false;
            this.changeFlag_DateCreatedUTC = false;
            this.changeFlag_DateModifiedUTC = false;
            this.changeFlag_DateLastReviewedUTC = false;
            this.changeFlag_Body = false;
            this.changeFlag_IsDeleted = false;
            this.changeFlag_IsDraft = false;
            this.changeFlag_IsFlaggedForReview = false;
            this.changeFlag_IsForTickets = false;
            this.changeFlag_IsForChats = false;
            this.changeFlag_LanguageID = false;
        }

        /// <summary>
        /// Fills the command parameters of the MySqlCommand cmd with the values of the array of MySqlParameter ps
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // Guard for a null array; with no parameters the command runs as built.
            if (ps == null)
                return;
            
            // Adds each parameter object itself to the command's collection in array order.
            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Delete based on CannedReplyID
        /// </summary>
        protected static void Delete(int CannedReplyID_In)
        {
            // The parameter name matches the placeholder in the statement below.
            SqlParameter CannedReplyID_Param = new SqlParameter("@cannedreplyid", CannedReplyID_In);
            
            // TableName is resolved for the current database type when the statement is built.
            string sqlCommand = "delete from " + TableName + " where CannedReplyID=@cannedreplyid";
            // Only the database row is removed; an instance already loaded in memory keeps its
            // values and IsNewRow false, so saving it afterwards issues an update against a key
            // that no longer has a row.
            DataLayerShortcut.ExecuteNonQuery(sqlCommand, new System.Data.SqlClient.SqlParameter[] {CannedReplyID_Param});
        }

		/// <summary>
		/// This function inserts or updates depending on the
		/// primary key data.
		/// </summary>
		public virtual void Save()
		{
            // The whole save, including the flag reset, runs inside a DataLayerImpersonate scope
            // that is disposed when the block exits, also when an exception leaves it.
            using (new DataLayerImpersonate())
            {
                // Only SqlServer and MySQLDirect are handled; for any other type neither branch
                // runs, nothing is written, and the flags are still cleared below.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                // Reached only after the write returned; if Save_SQL or Save_MySQLDirect throws,
                // the flags stay raised and IsNewRow is unchanged, so a retry repeats the same
                // insert or update.
                ClearChangedFlags();
            }
		}

        protected void Save_SQL()
        {
            // IsNewRow, not the value of CannedReplyID, chooses between insert and update.
            if (IsNewRow)
            {
                // CannedReplyID is left out of the column list because the database generates it.
                // The second statement of the batch selects SCOPE_IDENTITY(), which returns the
                // identity produced in this scope, so inserts made elsewhere at the same moment do
                // not change the value read back.
                string sqlInsStr = "insert into " + TableName + " ([CannedCategoryID], [DepartmentID], [UserID], [Subject], [DateCreatedUTC], [DateModifiedUTC], [DateLastReviewedUTC], [Body], [IsDeleted], [IsDraft], [IsFlaggedForReview], [IsForTickets], [IsForChats], [LanguageID]) values (@CannedCategoryID, @DepartmentID, @UserID, @Subject, @DateCreatedUTC, @DateModifiedUTC, @DateLastReviewedUTC, @Body, @IsDeleted, @IsDraft, @IsFlaggedForReview, @IsForTickets, @IsForChats, @LanguageID);  select Scope_Identity() as CannedReplyID;";

                // Parameters are matched by name, not position. UserID and LanguageID of zero
                // become DBNull, so the column holds NULL rather than 0; the reader is disposed at
                // the end of the using block after the key is read.
                using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sqlInsStr, new SqlParameter[] {
                        new SqlParameter("@CannedCategoryID", CannedCategoryID),
                        new SqlParameter("@DepartmentID", DepartmentID),
                        UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID),
                        new SqlParameter("@Subject", Subject),
                        new SqlParameter("@DateCreatedUTC", DateCreatedUTC),
                        new SqlParameter("@DateModifiedUTC", DateModifiedUTC),
                        new SqlParameter("@DateLastReviewedUTC", DateLastReviewedUTC),
                        new SqlParameter("@Body", Body),
                        new SqlParameter("@IsDeleted", IsDeleted),
                        new SqlParameter("@IsDraft", IsDraft),
                        new SqlParameter("@IsFlaggedForReview", IsFlaggedForReview),
                        new SqlParameter("@IsForTickets", IsForTickets),
                        new SqlParameter("@IsForChats", IsForChats),
                        LanguageID == 0 ? new SqlParameter("@LanguageID", DBNull.Value) : new SqlParameter("@LanguageID", LanguageID)}))
				{
					// get newly inserted identity value
					rdr.Read();
					// SCOPE_IDENTITY() returns a numeric value, so it arrives as a decimal rather
					// than an int; going through ToString and int.Parse turns decimal 42 into "42"
					// and then 42.
					CannedReplyID = int.Parse(rdr["CannedReplyID"].ToString());
				}
				
				// Set only after the key came back, so every later Save of this instance becomes
				// an update by that key.
				IsNewRow=false;

			}
			else
			{
                // Every column is written on each update; the change flags are not read when
                // building this statement, so unchanged values are rewritten as well.
                string sqlUpdStr = "update " + TableName + " set [CannedCategoryID]=@CannedCategoryID, [DepartmentID]=@DepartmentID, [UserID]=@UserID, [Subject]=@Subject, [DateCreatedUTC]=@DateCreatedUTC, [DateModifiedUTC]=@DateModifiedUTC, [DateLastReviewedUTC]=@DateLastReviewedUTC, [Body]=@Body, [IsDeleted]=@IsDeleted, [IsDraft]=@IsDraft, [IsFlaggedForReview]=@IsFlaggedForReview, [IsForTickets]=@IsForTickets, [IsForChats]=@IsForChats, [LanguageID]=@LanguageID where [CannedReplyID] = @CannedReplyID";
                

                // Same parameter rules as the insert, plus the key for the where clause; the
                // number of affected rows is not checked, so a key with no row updates nothing
                // without an error.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sqlUpdStr, new SqlParameter[] {
                        new SqlParameter("@CannedCategoryID", CannedCategoryID),
                        new SqlParameter("@DepartmentID", DepartmentID),
                        UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID),
                        new SqlParameter("@Subject", Subject),
                        new SqlParameter("@DateCreatedUTC", DateCreatedUTC),
                        new SqlParameter("@DateModifiedUTC", DateModifiedUTC),
                        new SqlParameter("@DateLastReviewedUTC", DateLastReviewedUTC),
                        new SqlParameter("@Body", Body),
                        new SqlParameter("@IsDeleted", IsDeleted),
                        new SqlParameter("@IsDraft", IsDraft),
                        new SqlParameter("@IsFlaggedForReview", IsFlaggedForReview),
                        new SqlParameter("@IsForTickets", IsForTickets),
                        new SqlParameter("@IsForChats", IsForChats),
                        LanguageID == 0 ? new SqlParameter("@LanguageID", DBNull.Value) : new SqlParameter("@LanguageID", LanguageID),
                        new SqlParameter("@CannedReplyID", CannedReplyID)});

			}

        }

        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                // Connection and command are declared outside the try so the finally block can
                // dispose whichever of them was created before a failure.
                if (IsNewRow)
                {
                    // The shared settings object is locked around opening the connection, running
                    // the insert and reading its generated key, so any inserts that take the same
                    // lock run one at a time.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        // Plain column names here because bracket quoting is SQL Server syntax.
                        string sqlInsStr = "insert into " + TableName + " (CannedCategoryID, DepartmentID, UserID, Subject, DateCreatedUTC, DateModifiedUTC, DateLastReviewedUTC, Body, IsDeleted, IsDraft, IsFlaggedForReview, IsForTickets, IsForChats, LanguageID) values (@CannedCategoryID, @DepartmentID, @UserID, @Subject, @DateCreatedUTC, @DateModifiedUTC, @DateLastReviewedUTC, @Body, @IsDeleted, @IsDraft, @IsFlaggedForReview, @IsForTickets, @IsForChats, @LanguageID)";

                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand(sqlInsStr, conn);
                        cmd.CommandType = CommandType.Text;
                        // Parameters are added by name with their values; the placeholders in the
                        // statement carry the same names.
                        cmd.Parameters.Add("@CannedCategoryID", CannedCategoryID);
                        cmd.Parameters.Add("@DepartmentID", DepartmentID);
                        // Zero stands for "no user" and is stored as NULL, the same rule as the
                        // SQL Server path.
                        if (UserID == 0)
                            cmd.Parameters.Add("@UserID", DBNull.Value);
                        else
                            cmd.Parameters.Add("@UserID", UserID);
                        cmd.Parameters.Add("@Subject", Subject);
                        cmd.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
                        cmd.Parameters.Add("@DateModifiedUTC", DateModifiedUTC);
                        cmd.Parameters.Add("@DateLastReviewedUTC", DateLastReviewedUTC);
                        cmd.Parameters.Add("@Body", Body);
                        // Booleans are sent as the integers 1 and 0; FillRow turns them back with
                        // Convert.ToBoolean.
                        cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
                        cmd.Parameters.Add("@IsDraft", IsDraft ? 1 : 0);
                        cmd.Parameters.Add("@IsFlaggedForReview", IsFlaggedForReview ? 1 : 0);
                        cmd.Parameters.Add("@IsForTickets", IsForTickets ? 1 : 0);
                        cmd.Parameters.Add("@IsForChats", IsForChats ? 1 : 0);
                        if (LanguageID == 0)
                            cmd.Parameters.Add("@LanguageID", DBNull.Value);
                        else
                            cmd.Parameters.Add("@LanguageID", LanguageID);
                        // After this runs, cmd.InsertId holds the auto-increment value the insert
                        // produced, and it is read on the same command while the lock is still
                        // held.
                        cmd.ExecuteNonQuery();

                        // get newly inserted identity value
                        CannedReplyID = Convert.ToInt32(cmd.InsertId);
                    }
                    // Set after the lock is released; only reached if the insert and key read
                    // succeeded.
                    IsNewRow = false;
                }
                else
                {
                    // Unlike the insert, the update runs without the shared lock.
                    string sqlUpdStr = "update " + TableName + " set CannedCategoryID=@CannedCategoryID, DepartmentID=@DepartmentID, UserID=@UserID, Subject=@Subject, DateCreatedUTC=@DateCreatedUTC, DateModifiedUTC=@DateModifiedUTC, DateLastReviewedUTC=@DateLastReviewedUTC, Body=@Body, IsDeleted=@IsDeleted, IsDraft=@IsDraft, IsFlaggedForReview=@IsFlaggedForReview, IsForTickets=@IsForTickets, IsForChats=@IsForChats, LanguageID=@LanguageID where CannedReplyID = @CannedReplyID";

                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand(sqlUpdStr, conn);
                    cmd.CommandType = CommandType.Text;
                    // The key parameter is added first here, but since binding is by name the
                    // order of Add calls does not matter.
                    cmd.Parameters.Add("@CannedReplyID", CannedReplyID);
                    cmd.Parameters.Add("@CannedCategoryID", CannedCategoryID);
                    cmd.Parameters.Add("@DepartmentID", DepartmentID);
                    if (UserID == 0)
                        cmd.Parameters.Add("@UserID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@UserID", UserID);
                    cmd.Parameters.Add("@Subject", Subject);
                    cmd.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
                    cmd.Parameters.Add("@DateModifiedUTC", DateModifiedUTC);
                    cmd.Parameters.Add("@DateLastReviewedUTC", DateLastReviewedUTC);
                    cmd.Parameters.Add("@Body", Body);
                    cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
                    cmd.Parameters.Add("@IsDraft", IsDraft ? 1 : 0);
                    cmd.Parameters.Add("@IsFlaggedForReview", IsFlaggedForReview ? 1 : 0);
                    cmd.Parameters.Add("@IsForTickets", IsForTickets ? 1 : 0);
                    cmd.Parameters.Add("@IsForChats", IsForChats ? 1 : 0);
                    if (LanguageID == 0)
                        cmd.Parameters.Add("@LanguageID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@LanguageID", LanguageID);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs for both branches and on exceptions; the null checks cover a failure before
                // the command or connection was created.
                if (cmd != null)
                    cmd.Dispose();

                // The connection is closed and then disposed; the command was disposed first.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

		/// <summary>
		/// Loads one row from the CannedReplies table.
		/// </summary>
        private bool Load(int CannedReplyID_In)
        {
            // Stays false if the database type is neither of the two handled ones, which makes Get
            // return null.
            bool ret = false;

            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    ret = Load_SQL(CannedReplyID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = Load_MySQLDirect(CannedReplyID_In);
                }
            }

            // Runs whether or not a row was found, so even a failed load leaves no raised flags.
            ClearChangedFlags();
            return ret;
        }

        /// <summary>
		/// Loads one row from the CannedReplies table.
		/// </summary>
        private bool Load_SQL(int CannedReplyID_In)
        {
            // The select by key runs with one named parameter; the reader is disposed when the
            // using block ends, including on the early return.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [CannedReplyID] = @CannedReplyID", new System.Data.SqlClient.SqlParameter[] {
                    new System.Data.SqlClient.SqlParameter("@CannedReplyID", CannedReplyID_In)}))
            {
                // When no row matches, the method returns false without calling Clear, so the
                // instance keeps whatever values it already had.
                if (rdr.Read())
                {
                    // Clear resets every field and sets IsNewRow true before FillRow overwrites
                    // the fields and sets IsNewRow false again.
                    Clear();
                    FillRow(rdr);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
		/// Loads one row from the CannedReplies table.
		/// </summary>
        private bool Load_MySQLDirect(int CannedReplyID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                // Same lookup as Load_SQL with unbracketed names; the parameter is attached
                // through FillMySQLParams.
                cmd = new MySqlCommand("select * from " + TableName + " where CannedReplyID = @CannedReplyID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@CannedReplyID", CannedReplyID_In));

                rdr = cmd.ExecuteReader();
                // Also guards against a null reader before reading; no row gives false, with the
                // finally block still releasing reader, command and connection.
                if (rdr != null && rdr.Read())
                {
                    Clear();
                    FillRow(rdr);
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                // Reader first, then command, then connection: the reader must be closed before
                // its connection is closed.
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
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
        /// Returns a CannedReplyEntity with the specified private key(s)
		/// </summary>
        public static CannedReplyEntity Get(int CannedReplyID_In)
		{
			// A new entity starts with IsNewRow true and default values, so a failed load leaves
			// nothing to clear.
			CannedReplyEntity ret = new CannedReplyEntity();
            // Load returns false when no row matches or the database type is not handled; either
            // way the caller gets null instead of an empty entity.
            if (!ret.Load(CannedReplyID_In))
				ret = null;
			return ret;
		}

		/// <summary>
		/// Loads the object by the CannedReplyID index.
		/// </summary>
        public static CannedReplyEntity GetByCannedReplyID(int CannedReplyID_In)
        {
            
            // Unlike Get, this goes through GetItemFromQuery and the list readers rather than
            // Load; both return null when no row has the key.
            return GetItemFromQuery("select * from " + TableName + " where CannedReplyID = @id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", CannedReplyID_In) });

		}

        /// <summary>
		/// This function fills the class from a DataRow object.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
            //all inherited Entities use this function to fill classes, so it's important.
            //We need to handle instances when database values are null, cause it throws exception when value is null (in this case we insert defaulf (zero) values in the field)
            object reader_val;

		    // The branch follows the configured database type, not the actual type of the reader
		    // passed in.
		    if (DataLayerGenerator_Settings.IsMySQLDirect)
		    {
                // For MySQLDirect, the reader is *SOMETIMES* not typed right, so need to manually convert everything that could potentially be null
                // We do convert all non-nullable values to ensure proper type
                // DateTime values are NOT converted at this time

		        reader_val = reader["CannedReplyID"];
		        if (reader_val == DBNull.Value)
		        {
		            CannedReplyID = 0;
		        }
		        else
		        {
		            // Convert.ToInt32 accepts any numeric type the reader returns, e.g. a long 42
		            // becomes 42; a value outside the int range throws OverflowException.
		            CannedReplyID = Convert.ToInt32(reader_val);
		        }
		        
		        reader_val = reader["CannedCategoryID"];
		        if (reader_val == DBNull.Value)
		        {
		            CannedCategoryID = 0;
		        }
		        else
		        {
		            CannedCategoryID = Convert.ToInt32(reader_val);
		        }
		        
		        reader_val = reader["DepartmentID"];
		        if (reader_val == DBNull.Value)
		        {
		            DepartmentID = 0;
		        }
		        else
		        {
		            DepartmentID = Convert.ToInt32(reader_val);
		        }
		        
		        reader_val = reader["UserID"];
		        if (reader_val == DBNull.Value)
		        {
		            UserID = 0;
		        }
		        else
		        {
		            UserID = Convert.ToInt32(reader_val);
		        }
		        
		        reader_val = reader["Subject"];
		        if (reader_val == DBNull.Value)
		        {
		            Subject = string.Empty;
		        }
		        else
		        {
		            // ToString gives the text of a string value and a textual form of any other
		            // type the reader may return.
		            Subject = reader_val.ToString();
		        }
		        
		        reader_val = reader["DateCreatedUTC"];
		        if (reader_val == DBNull.Value)
		        {
		            DateCreatedUTC = DateTime.MinValue;
		        }
		        else
		        {
		            // Dates are cast directly, so a non-null value must already be a DateTime or
		            // this throws InvalidCastException.
		            DateCreatedUTC = (DateTime)reader_val;
		        }
		        
		        reader_val = reader["DateModifiedUTC"];
		        if (reader_val == DBNull.Value)
		        {
		            DateModifiedUTC = DateTime.MinValue;
		        }
		        else
		        {
		            DateModifiedUTC = (DateTime)reader_val;
		        }
		        
		        reader_val = reader["DateLastReviewedUTC"];
		        if (reader_val == DBNull.Value)
		        {
		            DateLastReviewedUTC = DateTime.MinValue;
		        }
		        else
		        {
		            DateLastReviewedUTC = (DateTime)reader_val;
		        }
		        
		        reader_val = reader["Body"];
		        if (reader_val == DBNull.Value)
		        {
		            Body = string.Empty;
		        }
		        else
		        {
		            Body = reader_val.ToString();
		        }
		        
		        reader_val = reader["IsDeleted"];
		        if (reader_val == DBNull.Value)
		        {
		            IsDeleted = false;
		        }
		        else
		        {
		            // Convert.ToBoolean maps numeric values to false for 0 and true for anything
		            // else, so a tinyint 1 becomes true; a bool passes through unchanged.
		            IsDeleted = Convert.ToBoolean(reader_val);
		        }
		        
		        reader_val = reader["IsDraft"];
		        if (reader_val == DBNull.Value)
		        {
		            IsDraft = false;
		        }
		        else
		        {
		            IsDraft = Convert.ToBoolean(reader_val);
		        }
		        
		        reader_val = reader["IsFlaggedForReview"];
		        if (reader_val == DBNull.Value)
		        {
		            IsFlaggedForReview = false;
		        }
		        else
		        {
		            IsFlaggedForReview = Convert.ToBoolean(reader_val);
		        }
		        
		        reader_val = reader["IsForTickets"];
		        if (reader_val == DBNull.Value)
		        {
		            IsForTickets = false;
		        }
		        else
		        {
		            IsForTickets = Convert.ToBoolean(reader_val);
		        }
		        
		        reader_val = reader["IsForChats"];
		        if (reader_val == DBNull.Value)
		        {
		            IsForChats = false;
		        }
		        else
		        {
		            IsForChats = Convert.ToBoolean(reader_val);
		        }
		        
		        reader_val = reader["LanguageID"];
		        if (reader_val == DBNull.Value)
		        {
		            LanguageID = 0;
		        }
		        else
		        {
		            LanguageID = Convert.ToInt32(reader_val);
		        }
		        
		    }
		    else
		    {
                // Direct casts: these columns must be non-null and of exactly type int, otherwise
                // the cast throws InvalidCastException.
                CannedReplyID = (int)reader["CannedReplyID"];
                CannedCategoryID = (int)reader["CannedCategoryID"];
                DepartmentID = (int)reader["DepartmentID"];
                // UserID and LanguageID are the only columns checked for DBNull in this branch,
                // matching the two columns Save writes as NULL when zero.
                reader_val = reader["UserID"];
		        if (reader_val == DBNull.Value)
		        {
		            UserID = 0;
		        }
		        else
		        {
		            UserID = (int)reader_val;
		        }
                // A NULL in any of the directly cast columns here throws InvalidCastException
                // instead of falling back to a default.
                Subject = (string)reader["Subject"];
                DateCreatedUTC = (DateTime)reader["DateCreatedUTC"];
                DateModifiedUTC = (DateTime)reader["DateModifiedUTC"];
                DateLastReviewedUTC = (DateTime)reader["DateLastReviewedUTC"];
                Body = (string)reader["Body"];
                // Convert.ToBoolean leaves a bit column's bool as is and also accepts a numeric 0
                // or 1.
                IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
                IsDraft = Convert.ToBoolean(reader["IsDraft"]);
                IsFlaggedForReview = Convert.ToBoolean(reader["IsFlaggedForReview"]);
                IsForTickets = Convert.ToBoolean(reader["IsForTickets"]);
                IsForChats = Convert.ToBoolean(reader["IsForChats"]);

                reader_val = reader["LanguageID"];
                if (reader_val == DBNull.Value)
		        {
		            LanguageID = 0;
		        }
		        else
		        {
		            LanguageID = (int)reader_val;
		        }
		    }
		    // Marks the entity as stored, so its next Save updates by CannedReplyID instead of
		    // inserting.
		    IsNewRow = false;

			// The property setters above raised flags for every value that differed from the
			// previous one; clearing them makes a freshly read entity report no pending changes.
			ClearChangedFlags();
		}

		/// <summary>
		/// Takes a query statement and a parameter list and returns a collection of
		/// objects.
		/// </summary>
        public static List<CannedReplyEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect takes the SQL Server path here, unlike
                // GetItemFromQuery, which returns null for an unhandled type.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    // An empty extras array means no extra columns are copied into htExtras.
                    return GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    return GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
		}

        /// <summary>
		/// Takes a query statement and a parameter list and returns a collection of
		/// objects.
		/// </summary>
        public static List<CannedReplyEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEntity> alist = new List<CannedReplyEntity>();

            // The reader is disposed at the end of the using block; an empty result gives an empty
            // list, never null.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (rdr.Read())
                {
                    CannedReplyEntity entity = new CannedReplyEntity();
                    entity.FillRow(rdr);
                    // Each extra name must be a column of the result set; its value from the
                    // current row, DBNull included, is stored under that name and can then be read
                    // with GetCustomField in any letter case.
                    foreach (string extra in extras)
                        entity.htExtras[extra] = rdr[extra];
                    alist.Add(entity);
                }
            }

            return alist;
        }

        /// <summary>
        /// Takes a query statement and a parameter list and returns a collection of
        /// objects.
        /// </summary>
        public static List<CannedReplyEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            List<CannedReplyEntity> alist = new List<CannedReplyEntity>();

            // The SQL Server-style query and parameters are converted once, and the returned query
            // and parameters are used in place of the inputs.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData mySQLDirectData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader rdr = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();

                cmd = new MySqlCommand(mySQLDirectData.query, conn);
                cmd.CommandType = CommandType.Text;
                // Adds the converted parameters, which FillMySQLParams skips when the array is
                // null.
                FillMySQLParams(cmd, mySQLDirectData.parameters);

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    CannedReplyEntity entity = new CannedReplyEntity();
                    entity.FillRow(rdr);
                    // Same extra-column copy as the SQL Server path, so both paths fill htExtras
                    // the same way.
                    foreach (string extra in extras)
                        entity.htExtras[extra] = rdr[extra];
                    alist.Add(entity);
                }
            }
            finally
            {
                // Released in the same order as in Load_MySQLDirect: reader, command, connection.
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return alist;
        }

        /// <summary>
        /// Takes a query statement and a parameter list and returns a collection of
        /// objects.
        /// </summary>
        public static List<CannedReplyEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
            // Same dispatch as GetListFromQuery, but passes the caller's extras through instead of
            // an empty array.
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {                    
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        return GetListFromQuery_MySQLDirect(query, extras, parameters);
                    // Every type other than MySQLDirect falls to the SQL Server reader.
                    default:
                        return GetListFromQuery_SQL(query, extras, parameters);
                }
            }
        }

		/// <summary>
		/// Takes a query statement and a parameter list and returns the first item
		/// in a collection of objects. Returns Null if no results.
		/// </summary>
        public static CannedReplyEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
            // Starts empty so that an unhandled database type ends up returning null below.
            List<CannedReplyEntity> alist = new List<CannedReplyEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        alist = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        alist = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }

			// The whole result is read into the list and only the first row is returned, so a
			// query matching many rows still builds an entity for each of them.
			if (alist.Count == 0)
				return null;

			return alist[0];
        }

		/// <summary>
		/// Gets all canned replies
		/// </summary>
		/// <returns>List of CannedReplyEntity</returns>

        public static List<CannedReplyEntity> GetAll()
        {
            // Passing null means no order by clause is added.
            return GetAll(null);
        }

        public static List<CannedReplyEntity> GetAll(string orderby)
        {
            string orderString = "";
            // A null or empty orderby leaves the query unordered; any other value is appended as
            // written, e.g. "Subject desc" gives "select * from <table> order by Subject desc".
            if(!string.IsNullOrEmpty(orderby))
            {
                orderString = " order by " + orderby;
            }

            // Explicitly call function with no bind parameters
            return GetListFromQuery("select * from " + TableName + orderString, new SqlParameter[0]);
        }

        /// <summary>
        /// Retrieve a dictionary of all items keyed by their identity value. (Performs a SELECT *)
        /// </summary>
        /// <returns>A dictionary of the results</returns>
        public static System.Collections.Generic.Dictionary<int, CannedReplyEntity> GetDictionary()
        {
            System.Collections.Generic.Dictionary<int, CannedReplyEntity> dictionary = new System.Collections.Generic.Dictionary<int, CannedReplyEntity>();
            // Loads every row with GetAll, including rows whose IsDeleted is true, since no filter
            // is applied.
            System.Collections.Generic.List<CannedReplyEntity> list = GetAll();
            foreach (CannedReplyEntity item in list)
            {
                // Keyed by CannedReplyID; if a key repeats, the later row replaces the earlier one
                // instead of throwing.
                dictionary[item.CannedReplyID] = item;
            }
            return dictionary;
        }

        /// <summary>
        /// Retrieve a collection of CannedReply objects from a page range
        /// using pageindex being zero-based
        /// </summary>
        public static List<CannedReplyEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Turns a zero-based page into a row offset. Example: pageindex 2 with pagesize 10
            // gives skip 20 and take 10, rows 20 to 29.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Retrieve a collection of CannedReply objects from a numeric range, 
        /// ranging from skip to skip+take. 
        /// </summary>
        public static List<CannedReplyEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // totalItems is assigned first because an out parameter must be set before the method
            // can throw.
            if (String.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

            List<SqlParameter> sqlParameters = new List<SqlParameter>(parms);
            StringBuilder sqlBuilder = new StringBuilder();
            // Note the swapped indexes: {1} is select and {0} is from, producing "select <select>
            // from <from> ".
            sqlBuilder.AppendFormat("select {1} from {0} ", from, select);
            if (!String.IsNullOrEmpty(where))
            {
                sqlBuilder.AppendFormat("where {0} ", where);
            }

            // The unordered query is handed over together with orderby, skip and take; a non-empty
            // result is a query that fetches only the requested range.
            string query = DataLayerShortcut.ConvertToRangedQuery(sqlBuilder.ToString(), orderby, skip, take);
            // If we can use the optimized range-based query, gogogo
            if (!String.IsNullOrEmpty(query))
            {
                sqlBuilder.Length = 0;
                // The count uses the same from and where as the page query, so totalItems counts
                // every matching row, not just the rows on this page.
                sqlBuilder.AppendFormat("select count(*) as num from {0} ", from);
                if (!String.IsNullOrEmpty(where))
                {
                    sqlBuilder.AppendFormat("where {0} ", where);
                }
                // The same parameter objects serve both the count query and the page query.
                totalItems = DataLayerShortcut.ExecuteScalar(sqlBuilder.ToString(), sqlParameters.ToArray());

                return GetListFromQuery(query, sqlParameters.ToArray());
            }
            // Otherwise, in-memory it is
            else
            {
                // Fallback: every matching row is read in order and the requested range is cut out
                // in memory.
                sqlBuilder.Length = 0;
                sqlBuilder.AppendFormat("select {1} from {0} ", from, select);
                if (!String.IsNullOrEmpty(where))
                {
                    sqlBuilder.AppendFormat("where {0} ", where);
                }
                if (!String.IsNullOrEmpty(orderby))
                {
                    sqlBuilder.AppendFormat("order by {0} ", orderby);
                }

                // The whole ordered result is materialised here before slicing, so this path reads
                // all matching rows.
                List<CannedReplyEntity> results = new List<CannedReplyEntity>(GetListFromQuery(sqlBuilder.ToString(), sqlParameters.ToArray()));

                int startItem = skip;
                // An offset at or beyond the number of rows returns an empty list; totalItems is
                // still 0 when this return is taken.
                if (startItem >= results.Count) return new List<CannedReplyEntity>();

                // Trims the last page. Example: 25 rows with skip 20 and take 10 gives
                // Math.Min(10, 5) = 5, so rows 20 to 24 come back and totalItems becomes 25.
                int itemlength = Math.Min(take, results.Count - startItem);

                List<CannedReplyEntity> rangeItems = new List<CannedReplyEntity>();
                rangeItems.AddRange(results.GetRange(startItem, itemlength));
                // Set only on this path after the slice, to the full number of matching rows.
                totalItems = results.Count;

                return rangeItems;
            }
        }

		/// <summary>
		/// Gets rows from the datasource based on the CannedCategoryID index.
		/// </summary>
        public static List<CannedReplyEntity> GetByCannedCategoryID(int CannedCategoryID_In)
        {
            
            // Every row in the category is returned, with no filter on IsDeleted or IsDraft and no
            // ordering.
            return GetListFromQuery("select * from " + TableName + " where CannedCategoryID = @id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", CannedCategoryID_In) });

		}

        /// <summary>
        /// Gets rows from the datasource based on the CannedCategoryID index.
        /// </summary>
        public static List<CannedReplyEntity> GetByCannedCategoryID(int CannedCategoryID_In, string orderBy)
        {
            
            // orderBy is appended without a check, so it must be non-empty; an empty value leaves
            // a bare "order by" that the database rejects.
            return GetListFromQuery("select * from " + TableName + " where CannedCategoryID = @id" + " order by " + orderBy, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", CannedCategoryID_In) });

        }

		/// <summary>
		/// Gets rows from the datasource based on the DepartmentID index.
		/// </summary>
        public static List<CannedReplyEntity> GetByDepartmentID(int DepartmentID_In)
        {
            
            // Same pattern as the category lookup, filtering on DepartmentID.
            return GetListFromQuery("select * from " + TableName + " where DepartmentID = @id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", DepartmentID_In) });

		}

        /// <summary>
        /// Gets rows from the datasource based on the DepartmentID index.
        /// </summary>
        public static List<CannedReplyEntity> GetByDepartmentID(int DepartmentID_In, string orderBy)
        {
            
            return GetListFromQuery("select * from " + TableName + " where DepartmentID = @id" + " order by " + orderBy, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", DepartmentID_In) });

        }

		/// <summary>
		/// Gets rows from the datasource based on the LanguageID index.
		/// </summary>
        public static List<CannedReplyEntity> GetByLanguageID(int LanguageID_In)
        {
            
            // A LanguageID of zero is stored as NULL, and in SQL a comparison with NULL is never
            // true, so passing 0 here does not return those rows.
            return GetListFromQuery("select * from " + TableName + " where LanguageID = @id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", LanguageID_In) });

		}

        /// <summary>
        /// Gets rows from the datasource based on the LanguageID index.
        /// </summary>
        public static List<CannedReplyEntity> GetByLanguageID(int LanguageID_In, string orderBy)
        {
            
            return GetListFromQuery("select * from " + TableName + " where LanguageID = @id" + " order by " + orderBy, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", LanguageID_In) });

        }

		/// <summary>
		/// Gets rows from the datasource based on the UserID index.
		/// </summary>
        public static List<CannedReplyEntity> GetByUserID(int UserID_In)
        {
            
            // As with LanguageID, rows saved with UserID zero hold NULL, which "UserID = 0" does
            // not match.
            return GetListFromQuery("select * from " + TableName + " where UserID = @id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", UserID_In) });

		}

        /// <summary>
        /// Gets rows from the datasource based on the UserID index.
        /// </summary>
        public static List<CannedReplyEntity> GetByUserID(int UserID_In, string orderBy)
        {
            
            // orderBy is appended as written and must be non-empty, as in the other ordered
            // lookups.
            return GetListFromQuery("select * from " + TableName + " where UserID = @id" + " order by " + orderBy, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", UserID_In) });

        }



        #endregion

    }
}
