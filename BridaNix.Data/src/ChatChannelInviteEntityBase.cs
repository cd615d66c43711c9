/*
 * Maps rows of the ChatChannelInvites table to an entity object and moves them to and from either
 * SQL Server or MySQL, choosing the path on each call from DataLayerGenerator_Settings. Property
 * setters raise a change flag for their column. Clear, FillRow, Load and Save reset those flags.
 * IsNewRow decides whether Save inserts the row and reads back the generated key, or updates it by
 * ChatChannelInviteID. Every read funnels through FillRow, which converts each column from either
 * provider's reader, and the static query helpers wrap it to build single items, lists,
 * dictionaries and pages, optionally with extra named values kept in a case-insensitive
 * dictionary.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

using System.Collections.Generic;

using CoreLab.MySql;

namespace BridaNix.Data
{
	#region ChatChannelInviteEntityBase Class
	/// <summary>
	/// ChatChannelInviteEntityBase is the base class for the ChatChannelInviteEntity class which represents a data entity in the ChatChannelInvites table using typical n-tier application methodology principals. 
	/// <para>Encapsulates common attributes and methods for working with data.</para>
	/// </summary>
	[Serializable()]
	public class ChatChannelInviteEntityBase : EntityBase
	{
		#region Declarations
		// Constants
		public const int DBNOKEY = 0;
		// Internal members for or columns and database information

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatChannelInviteID;
        /// <summary>
        /// Set by the ChatChannelInviteID setter only when a different value is assigned, and reset
        /// by ClearChangedFlags; it is protected, so derived classes can test it. Each changeFlag_
        /// field below follows the same pattern for its own column.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelInviteID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatChannelID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID_From;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID_From;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID_To;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID_To;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _RelatedChatNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RelatedChatNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _RelatedTicketNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RelatedTicketNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _InviteStatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_InviteStatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _InviteType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_InviteType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateIssuedUTC = DateTime.MinValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateIssuedUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<DateTime> _DateRespondedUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateRespondedUTC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _InvitationMessage = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_InvitationMessage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsAutoPopup;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsAutoPopup;
		
		/// <summary>
		/// True until an insert succeeds or FillRow loads a row; Save_SQL and Save_MySQLDirect use
		/// it to choose between insert and update, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Holds extra named values read alongside the mapped columns and values added through
		/// AddCustomField. OrdinalIgnoreCase makes "Score" and "score" the same entry, so a later
		/// write under either spelling replaces the earlier one.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		#endregion
		
		#region Constructors / Destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ChatChannelInviteEntityBase"/> class.
		/// </summary>
		public ChatChannelInviteEntityBase() {}
		#endregion

		#region Public Verify Load Properties
		
		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed; elsewhere it is the bare
		/// prefixed name. For example, a prefix of "app_" yields "[dbo].[app_ChatChannelInvites]"
		/// or "app_ChatChannelInvites". Every query in this class concatenates this value, so it is
		/// computed again on each access from the current settings.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "ChatChannelInvites]";
				}
				else
				{
					return Constants.DBPrefix + "ChatChannelInvites";
				}
			}
		}
		#endregion
		#region Public Properties
		
        /// <summary>
		/// ChatChannelInviteID (Primary key)
		/// </summary>
		/// <returns>Int32</returns>
		public int ChatChannelInviteID
		{
			// DebuggerStepThrough makes the debugger step over these accessors; it has no effect
			// on behaviour.
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _ChatChannelInviteID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The flag is raised only on a real change, and once raised it stays raised until
				// ClearChangedFlags, even if the original value is restored: setting 5 to 7 and
				// back to 5 leaves the flag true. Assigning the current value leaves the flag
				// untouched.
				if (value != this._ChatChannelInviteID)
				{
					changeFlag_ChatChannelInviteID = true;
				}
				this._ChatChannelInviteID = value;
			}
		}
        /// <summary>
		/// ChatChannelID
		/// </summary>
		/// <returns>Int32</returns>
		public int ChatChannelID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _ChatChannelID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._ChatChannelID)
				{
					changeFlag_ChatChannelID = true;
				}
				this._ChatChannelID = value;
			}
		}
        /// <summary>
		/// UserID_From
		/// </summary>
		/// <returns>Int32</returns>
		public int UserID_From
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _UserID_From;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._UserID_From)
				{
					changeFlag_UserID_From = true;
				}
				this._UserID_From = value;
			}
		}
        /// <summary>
		/// UserID_To
		/// </summary>
		/// <returns>Int32</returns>
		public int UserID_To
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _UserID_To;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._UserID_To)
				{
					changeFlag_UserID_To = true;
				}
				this._UserID_To = value;
			}
		}
        /// <summary>
		/// RelatedChatNumber
		/// </summary>
		/// <returns>String</returns>
		public string RelatedChatNumber
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _RelatedChatNumber;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// The string setters skip the comparison once the flag is already true, which
				// gives the same result as the int setters. The != operator compares string
				// contents, so null and "" count as different values and raise the flag.
				if (!changeFlag_RelatedChatNumber)
				{
					if (value != this._RelatedChatNumber) 
					{
						changeFlag_RelatedChatNumber = true;
					}
				}
				this._RelatedChatNumber = value;
			}
		}
        /// <summary>
		/// RelatedTicketNumber
		/// </summary>
		/// <returns>String</returns>
		public string RelatedTicketNumber
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _RelatedTicketNumber;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (!changeFlag_RelatedTicketNumber)
				{
					if (value != this._RelatedTicketNumber) 
					{
						changeFlag_RelatedTicketNumber = true;
					}
				}
				this._RelatedTicketNumber = value;
			}
		}
        /// <summary>
		/// InviteStatus
		/// </summary>
		/// <returns>Int32</returns>
		public int InviteStatus
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _InviteStatus;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._InviteStatus)
				{
					changeFlag_InviteStatus = true;
				}
				this._InviteStatus = value;
			}
		}
        /// <summary>
		/// InviteType
		/// </summary>
		/// <returns>Int32</returns>
		public int InviteType
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _InviteType;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._InviteType)
				{
					changeFlag_InviteType = true;
				}
				this._InviteType = value;
			}
		}
        /// <summary>
		/// Indicates the date/time in utc when the invite was sent.
		/// </summary>
		/// <returns>DateTime</returns>
		public DateTime DateIssuedUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _DateIssuedUTC;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != this._DateIssuedUTC)
				{
					changeFlag_DateIssuedUTC = true;
				}
				this._DateIssuedUTC = value;
			}
		}
        /// <summary>
		/// Indicates the date/time in utc when the invite was responded.
		/// </summary>
		/// <returns>Nullable&lt;DateTime&gt;</returns>
		public Nullable<DateTime> DateRespondedUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DateRespondedUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Nullable comparison treats null and any date as different and two nulls as
				// equal, so clearing a null date to null raises no flag.
				if (value != this._DateRespondedUTC)
				{
					changeFlag_DateRespondedUTC = true;
				}
				this._DateRespondedUTC = value;
			}
		}
        /// <summary>
		/// Invitation Message
		/// </summary>
		/// <returns>String</returns>
		public string InvitationMessage
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _InvitationMessage;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (!changeFlag_InvitationMessage)
				{
					if (value != this._InvitationMessage) 
					{
						changeFlag_InvitationMessage = true;
					}
				}
				this._InvitationMessage = value;
			}
		}
        /// <summary>
		/// IsAutoPopup
		/// </summary>
		/// <returns>Boolean</returns>
		public bool IsAutoPopup
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _IsAutoPopup;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Also assigned by FillRow and Clear; those callers reset the flag afterwards, so
				// only caller assignments between loads and saves stay flagged.
				if (value != this._IsAutoPopup)
				{
					changeFlag_IsAutoPopup = true;
				}
				this._IsAutoPopup = value;
			}
		}
		#endregion
		
		#region Public Static Functions
		/// <param name="tableNameToUse">Override the table name for use in the column list.</param>
		/// <returns>String</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Builds a comma-separated list of the twelve columns in declaration order, each
			// bracket-quoted and optionally qualified. With tableNameToUse "i" the result starts
			// "i.[ChatChannelInviteID],i.[ChatChannelID],…"; with null or "" the columns are
			// unqualified.
			return string.Format("{0}[ChatChannelInviteID],{0}[ChatChannelID],{0}[UserID_From],{0}[UserID_To],{0}[RelatedChatNumber],{0}[RelatedTicketNumber],{0}[InviteStatus],{0}[InviteType],{0}[DateIssuedUTC],{0}[DateRespondedUTC],{0}[InvitationMessage],{0}[IsAutoPopup]", (string.IsNullOrEmpty(tableNameToUse)) ? "" : tableNameToUse + ".");
		}

		/// <summary>
		/// Returns null when no entry exists, because TryGetValue leaves the out value at its
		/// default. The lookup ignores case. A stored DBNull from a query comes back as DBNull, not
		/// null.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object o;
			htExtras.TryGetValue(fieldName, out o);
			return o;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer adds or overwrites, so repeating a name replaces the earlier value
			// instead of throwing as Dictionary.Add would.
			htExtras[fieldName] = fieldValue;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Fills the object properties with default values.
		/// </summary>
		public void Clear()
		{
			// Assignments go through the setters, so they raise flags. ClearChangedFlags must run
			// after them, not before, or the entity would look modified after a reset. htExtras is
			// not emptied here.
			ChatChannelInviteID = 0;
			ChatChannelID = 0;
			UserID_From = 0;
			UserID_To = 0;
			RelatedChatNumber = null;
			RelatedTicketNumber = null;
			InviteStatus = 0;
			InviteType = 0;
			DateIssuedUTC = DateTime.MinValue;
			DateRespondedUTC = null;
			InvitationMessage = string.Empty;
			IsAutoPopup = false;
			// Called after every assignment so the reset values count as unchanged.
			ClearChangedFlags();
			// Marks the entity as unsaved, so the next Save inserts a new row rather than updating
			// the previous key.
			IsNewRow = true;
		}
		
        /// <summary>
		/// Clears the changed flags.
		/// </summary>
		public void ClearChangedFlags()
		{
			// Runs at the end of Clear, Load, FillRow and a completed Save; after it every column
			// reads as unchanged until a setter sees a new value.
			changeFlag_ChatChannelInviteID = false;
			changeFlag_ChatChannelID = false;
			changeFlag_UserID_From = false;
			changeFlag_UserID_To = false;
			changeFlag_RelatedChatNumber = false;
			changeFlag_RelatedTicketNumber = false;
			changeFlag_InviteStatus = false;
			changeFlag_InviteType = false;
			changeFlag_DateIssuedUTC = false;
			changeFlag_DateRespondedUTC = false;
			changeFlag_InvitationMessage = false;
			changeFlag_IsAutoPopup = false;
		}

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array is tolerated and adds nothing; each element that is present is
			// added to the command in array order.
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}

		protected static void Delete(int ChatChannelInviteID_In)
		{
			// Removes the row whose key matches, passing the key as a parameter rather than as
			// text. It is static and does not touch any entity instance, so an object already
			// loaded for that key keeps its values and IsNewRow false.
			DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where ChatChannelInviteID=@chatchannelinviteid", new SqlParameter("@chatchannelinviteid", ChatChannelInviteID_In));

		}
		
		/// <summary>
		/// Dispatches on the configured database type inside a DataLayerImpersonate scope that is
		/// disposed when the block ends. For any type other than the two listed nothing is written,
		/// yet the flags are still cleared. Both paths write every column, not just flagged ones.
		/// </summary>
		public virtual void Save()
		{
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                // Clear flags
                ClearChangedFlags();
            }    
		}

        protected void Save_SQL()
        {
            // A new row takes the insert branch; an existing one takes the update branch by its
            // key.
            if (IsNewRow)
            {

                string sql = DataLayerGenerator_Settings.DBSTRING;
                // CommandType.Text has the numeric value 1, so this cast selects a plain text
                // command.
                int sqltype = 1; // text
                // The key column is omitted so the database generates it; the same batch then
                // returns SCOPE_IDENTITY(), the identity created by this insert's scope, under the
                // column name read below.
                string query = "insert into " + TableName + " ([ChatChannelID], [UserID_From], [UserID_To], [RelatedChatNumber], [RelatedTicketNumber], [InviteStatus], [InviteType], [DateIssuedUTC], [DateRespondedUTC], [InvitationMessage], [IsAutoPopup]) values (@ChatChannelID, @UserID_From, @UserID_To, @RelatedChatNumber, @RelatedTicketNumber, @InviteStatus, @InviteType, @DateIssuedUTC, @DateRespondedUTC, @InvitationMessage, @IsAutoPopup);  select Scope_Identity() as ChatChannelInviteID;";
                SqlDataReader reader;
                // Null and empty Related… strings both become DBNull, so saving "" and reloading
                // yields null. DateRespondedUTC without a value is sent as DBNull, while
                // InvitationMessage is sent as is.
                SqlParameter[] parms = new SqlParameter[] {
                                                              new SqlParameter("@ChatChannelID", ChatChannelID),
                                                              new SqlParameter("@UserID_From", UserID_From),
                                                              new SqlParameter("@UserID_To", UserID_To),
                                                              string.IsNullOrEmpty(RelatedChatNumber) ? new SqlParameter("@RelatedChatNumber",DBNull.Value) : new SqlParameter("@RelatedChatNumber",RelatedChatNumber),
                                                              string.IsNullOrEmpty(RelatedTicketNumber) ? new SqlParameter("@RelatedTicketNumber",DBNull.Value) : new SqlParameter("@RelatedTicketNumber",RelatedTicketNumber),
                                                              new SqlParameter("@InviteStatus", InviteStatus),
                                                              new SqlParameter("@InviteType", InviteType),
                                                              new SqlParameter("@DateIssuedUTC", DateIssuedUTC),
                                                              !DateRespondedUTC.HasValue ? new SqlParameter("@DateRespondedUTC",DBNull.Value) : new SqlParameter("@DateRespondedUTC",DateRespondedUTC),
                                                              new SqlParameter("@InvitationMessage", InvitationMessage),
                                                              new SqlParameter("@IsAutoPopup", IsAutoPopup),
                                                          };
                // The reader's single row carries the generated key from the trailing select.
                reader = SqlHelper.ExecuteReader(sql, (CommandType)sqltype, query, parms);
                try
                {
                    reader.Read();
                    // SCOPE_IDENTITY() is returned as a decimal, so it is converted through its
                    // text form: a value of 42 becomes "42" and then int 42. The setter flags the
                    // key, and Save clears it afterwards.
                    ChatChannelInviteID = int.Parse(reader["ChatChannelInviteID"].ToString());
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                }
                // Set only after the key is read; if the insert or the read throws, the entity
                // stays new and the next Save tries another insert.
                IsNewRow = false;
            }
            else
            {    // update
                // Overwrites all eleven data columns of the row matching ChatChannelInviteID. The
                // affected-row count is discarded, so a key with no matching row changes nothing
                // and raises no error here.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + " set [ChatChannelID]=@ChatChannelID, [UserID_From]=@UserID_From, [UserID_To]=@UserID_To, [RelatedChatNumber]=@RelatedChatNumber, [RelatedTicketNumber]=@RelatedTicketNumber, [InviteStatus]=@InviteStatus, [InviteType]=@InviteType, [DateIssuedUTC]=@DateIssuedUTC, [DateRespondedUTC]=@DateRespondedUTC, [InvitationMessage]=@InvitationMessage, [IsAutoPopup]=@IsAutoPopup where [ChatChannelInviteID] = @ChatChannelInviteID",
                                                    new SqlParameter("@ChatChannelID", ChatChannelID),
                                                    new SqlParameter("@UserID_From", UserID_From),
                                                    new SqlParameter("@UserID_To", UserID_To),
                                                    string.IsNullOrEmpty(RelatedChatNumber) ? new SqlParameter("@RelatedChatNumber",DBNull.Value) : new SqlParameter("@RelatedChatNumber",RelatedChatNumber),
                                                    string.IsNullOrEmpty(RelatedTicketNumber) ? new SqlParameter("@RelatedTicketNumber",DBNull.Value) : new SqlParameter("@RelatedTicketNumber",RelatedTicketNumber),
                                                    new SqlParameter("@InviteStatus", InviteStatus),
                                                    new SqlParameter("@InviteType", InviteType),
                                                    new SqlParameter("@DateIssuedUTC", DateIssuedUTC),
                                                    !DateRespondedUTC.HasValue ? new SqlParameter("@DateRespondedUTC",DBNull.Value) : new SqlParameter("@DateRespondedUTC",DateRespondedUTC),
                                                    new SqlParameter("@InvitationMessage", InvitationMessage),
                                                    new SqlParameter("@IsAutoPopup", IsAutoPopup),
							                        new SqlParameter("@ChatChannelInviteID", ChatChannelInviteID));
            }
        }

        protected void Save_MySQLDirect()
        {
            // Both start as null so the finally block disposes only what was actually created.
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // Holds a shared lock from opening the connection through reading InsertId, so
                    // inserts in this process that lock the same object run one at a time.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        // Unlike the SQL Server insert, this statement returns no key; the
                        // generated value is read from cmd.InsertId after execution.
                        cmd = new MySqlCommand(@"insert into " + TableName + " (ChatChannelID, UserID_From, UserID_To, RelatedChatNumber, RelatedTicketNumber, InviteStatus, InviteType, DateIssuedUTC, DateRespondedUTC, InvitationMessage, IsAutoPopup) values (@ChatChannelID, @UserID_From, @UserID_To, @RelatedChatNumber, @RelatedTicketNumber, @InviteStatus, @InviteType, @DateIssuedUTC, @DateRespondedUTC, @InvitationMessage, @IsAutoPopup)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@ChatChannelID", ChatChannelID);
                        cmd.Parameters.Add("@UserID_From", UserID_From);
                        cmd.Parameters.Add("@UserID_To", UserID_To);
                        // Same rule as the SQL Server path: null or zero-length strings are stored
                        // as NULL.
                        if (RelatedChatNumber == null || RelatedChatNumber.Length == 0)
                        {
                            cmd.Parameters.Add("@RelatedChatNumber", DBNull.Value);
                        }
                        else
                        {
                            cmd.Parameters.Add("@RelatedChatNumber", RelatedChatNumber);
                        }
                        if (RelatedTicketNumber == null || RelatedTicketNumber.Length == 0)
                        {
                            cmd.Parameters.Add("@RelatedTicketNumber", DBNull.Value);
                        }
                        else
                        {
                            cmd.Parameters.Add("@RelatedTicketNumber", RelatedTicketNumber);
                        }
                        cmd.Parameters.Add("@InviteStatus", InviteStatus);
                        cmd.Parameters.Add("@InviteType", InviteType);
                        cmd.Parameters.Add("@DateIssuedUTC", DateIssuedUTC);
                        if (!DateRespondedUTC.HasValue)
                        {
                            cmd.Parameters.Add("@DateRespondedUTC", DBNull.Value);
                        }
                        else
                        {
                            cmd.Parameters.Add("@DateRespondedUTC", DateRespondedUTC);
                        }
                        cmd.Parameters.Add("@InvitationMessage", InvitationMessage);
                        // The flag is sent as the integer 1 or 0 rather than as a bool.
                        cmd.Parameters.Add("@IsAutoPopup", IsAutoPopup ? 1 : 0);
                        // Runs the insert; an exception here skips the key assignment and leaves
                        // IsNewRow true, while the finally block still closes the connection.
                        cmd.ExecuteNonQuery();

                        // Convert.ToInt32 throws OverflowException if the generated key exceeds
                        // the Int32 range.
                        ChatChannelInviteID = Convert.ToInt32(cmd.InsertId);
                    }
                    // Set after the lock is released, once the key has been stored.
                    IsNewRow = false;
                }
                else
                {    // update
                    // Updates take no lock and open their own connection.
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand(@"update " + TableName + " set ChatChannelID=@ChatChannelID, UserID_From=@UserID_From, UserID_To=@UserID_To, RelatedChatNumber=@RelatedChatNumber, RelatedTicketNumber=@RelatedTicketNumber, InviteStatus=@InviteStatus, InviteType=@InviteType, DateIssuedUTC=@DateIssuedUTC, DateRespondedUTC=@DateRespondedUTC, InvitationMessage=@InvitationMessage, IsAutoPopup=@IsAutoPopup where ChatChannelInviteID = @ChatChannelInviteID", conn);
                    cmd.CommandType = CommandType.Text;
                    // The key parameter drives the where clause; every data column is overwritten
                    // regardless of its change flag.
                    cmd.Parameters.Add("@ChatChannelInviteID", ChatChannelInviteID);
                    cmd.Parameters.Add("@ChatChannelID", ChatChannelID);
                    cmd.Parameters.Add("@UserID_From", UserID_From);
                    cmd.Parameters.Add("@UserID_To", UserID_To);
                    if (RelatedChatNumber == null || RelatedChatNumber.Length == 0)
                    {
                        cmd.Parameters.Add("@RelatedChatNumber", DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.Add("@RelatedChatNumber", RelatedChatNumber);
                    }
                    if (RelatedTicketNumber == null || RelatedTicketNumber.Length == 0)
                    {
                        cmd.Parameters.Add("@RelatedTicketNumber", DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.Add("@RelatedTicketNumber", RelatedTicketNumber);
                    }
                    cmd.Parameters.Add("@InviteStatus", InviteStatus);
                    cmd.Parameters.Add("@InviteType", InviteType);
                    cmd.Parameters.Add("@DateIssuedUTC", DateIssuedUTC);
                    if (!DateRespondedUTC.HasValue)
                    {
                        cmd.Parameters.Add("@DateRespondedUTC", DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.Add("@DateRespondedUTC", DateRespondedUTC);
                    }
                    cmd.Parameters.Add("@InvitationMessage", InvitationMessage);
                    // Same 1/0 encoding as the insert.
                    cmd.Parameters.Add("@IsAutoPopup", IsAutoPopup ? 1 : 0);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs on success and on exceptions: the command is disposed first, then the
                // connection is closed and disposed.
                if (cmd != null) cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
		#endregion
        #region Static Get Methods

        /// <summary>
        /// Private and called on a fresh entity by Get. Returns false when the row is missing or
        /// the configured type is neither SQL Server nor MySQLDirect. The flags are cleared in
        /// every case, including a miss.
        /// </summary>
        private bool Load(int ChatChannelInviteID_In)
        {
            bool result = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    result = Load_SQL(ChatChannelInviteID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    result = Load_MySQLDirect(ChatChannelInviteID_In);
                }
            }

            ClearChangedFlags();

            return result;
        }

        private bool Load_SQL(int ChatChannelInviteID_In)
        {
            // select * lets FillRow read every column by name.
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [ChatChannelInviteID] = @ChatChannelInviteID", new SqlParameter("@ChatChannelInviteID", ChatChannelInviteID_In));
            try
            {
                // With no row the method returns false without calling Clear, so the entity keeps
                // its prior values; the finally block still disposes the reader.
                if (!reader.Read())
                {
                    return false;
                }
                // Clear sets IsNewRow back to true, and FillRow then sets it to false, so a loaded
                // entity always ends up marked as existing.
                Clear();
                FillRow(reader);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            return true;
        }

        private bool Load_MySQLDirect(int ChatChannelInviteID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where ChatChannelInviteID = @ChatChannelInviteID", conn);
                cmd.CommandType = CommandType.Text;
                // Routed through FillMySQLParams so the single parameter is added the same way as
                // in list queries.
                FillMySQLParams(cmd, new MySqlParameter("@ChatChannelInviteID", ChatChannelInviteID_In));

                reader = cmd.ExecuteReader();
                // A null reader is treated like an empty result.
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
                    // The reader is closed before the command and connection are released.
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

		/// <summary>
		/// Get an instance of ChatChannelInviteEntity based on its key.
		/// </summary>
		/// <returns>ChatChannelInviteEntity</returns>
		public static ChatChannelInviteEntity Get(int ChatChannelInviteID_In)
		{
			// Builds the derived entity type and fills it through the private Load; null signals
			// that no row has this key.
			ChatChannelInviteEntity entity = new ChatChannelInviteEntity();
			if (!entity.Load(ChatChannelInviteID_In))
			{
				return null;
			}
			return entity;

		}

		public static ChatChannelInviteEntity GetByChatChannelInviteID(int ChatChannelInviteID_In)
		{
			// Equivalent lookup through GetItemFromQuery: the SqlParameter is used as is on SQL
			// Server and converted on MySQLDirect, and the first matching row or null is returned.
			return GetItemFromQuery("select * from " + TableName + " where ChatChannelInviteID = @id", new SqlParameter("@id", ChatChannelInviteID_In));

		}

        #endregion
        #region Static Fill From Reader
        /// <summary>
        /// Copies the current row of either provider's reader into this entity by column name.
        /// Callers must have called Read first, because the method reads whatever row the reader is
        /// positioned on.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            object o;
            // The MySQL branch checks every column for DBNull and uses Convert, so provider types
            // such as long or unsigned integers are accepted as long as the values fit an Int32.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                o = reader["ChatChannelInviteID"];
                if (o == DBNull.Value)
                {
                    ChatChannelInviteID = 0;
                }
                else
                {
                    ChatChannelInviteID = Convert.ToInt32(o);
                }

                o = reader["ChatChannelID"];
                if (o == DBNull.Value)
                {
                    ChatChannelID = 0;
                }
                else
                {
                    ChatChannelID = Convert.ToInt32(o);
                }

                o = reader["UserID_From"];
                if (o == DBNull.Value)
                {
                    UserID_From = 0;
                }
                else
                {
                    UserID_From = Convert.ToInt32(o);
                }

                o = reader["UserID_To"];
                if (o == DBNull.Value)
                {
                    UserID_To = 0;
                }
                else
                {
                    UserID_To = Convert.ToInt32(o);
                }

                o = reader["RelatedChatNumber"];
                if (o == DBNull.Value)
                {
                    RelatedChatNumber = null;
                }
                else
                {
                    RelatedChatNumber = o.ToString();
                }

                o = reader["RelatedTicketNumber"];
                if (o == DBNull.Value)
                {
                    RelatedTicketNumber = null;
                }
                else
                {
                    RelatedTicketNumber = o.ToString();
                }

                o = reader["InviteStatus"];
                if (o == DBNull.Value)
                {
                    InviteStatus = 0;
                }
                else
                {
                    InviteStatus = Convert.ToInt32(o);
                }

                o = reader["InviteType"];
                if (o == DBNull.Value)
                {
                    InviteType = 0;
                }
                else
                {
                    InviteType = Convert.ToInt32(o);
                }

                o = reader["DateIssuedUTC"];
                if (o == DBNull.Value)
                {
                    DateIssuedUTC = DateTime.MinValue;
                }
                else
                {
                    // A direct unboxing cast; a value not boxed as DateTime throws
                    // InvalidCastException.
                    DateIssuedUTC = (DateTime)o;
                }

                o = reader["DateRespondedUTC"];
                if (o == DBNull.Value)
                {
                    DateRespondedUTC = null;
                }
                else
                {
                    DateRespondedUTC = (DateTime)o;
                }

                o = reader["InvitationMessage"];
                if (o == DBNull.Value)
                {
                    InvitationMessage = string.Empty;
                }
                else
                {
                    InvitationMessage = o.ToString();
                }

                o = reader["IsAutoPopup"];
                if (o == DBNull.Value)
                {
                    IsAutoPopup = false;
                }
                else
                {
                    // Convert.ToBoolean maps numeric values as nonzero true, zero false: 1 gives
                    // true and 0 gives false.
                    IsAutoPopup = Convert.ToBoolean(o);
                }
            }
            else
            {
                // The SQL Server branch casts directly, so a NULL or non-int value in these
                // columns throws InvalidCastException rather than defaulting to 0.
                ChatChannelInviteID = (int)reader["ChatChannelInviteID"];
                ChatChannelID = (int)reader["ChatChannelID"];
                UserID_From = (int)reader["UserID_From"];
                UserID_To = (int)reader["UserID_To"];

                // Only the nullable columns are tested for DBNull on this branch.
                o = reader["RelatedChatNumber"];
                if (o == DBNull.Value)
                {
                    RelatedChatNumber = null;
                }
                else
                {
                    RelatedChatNumber = (string)o;
                }

                o = reader["RelatedTicketNumber"];
                if (o == DBNull.Value)
                {
                    RelatedTicketNumber = null;
                }
                else
                {
                    RelatedTicketNumber = (string)o;
                }

                InviteStatus = (int)reader["InviteStatus"];
                InviteType = (int)reader["InviteType"];
                // Unboxed directly; a NULL here throws instead of falling back to MinValue.
                DateIssuedUTC = (DateTime)reader["DateIssuedUTC"];

                o = reader["DateRespondedUTC"];
                if (o == DBNull.Value)
                {
                    DateRespondedUTC = null;
                }
                else
                {
                    DateRespondedUTC = (DateTime)o;
                }

                // A NULL message makes this cast throw, because DBNull cannot be cast to string.
                InvitationMessage = (string)reader["InvitationMessage"];
                // Accepts a bit column's bool, or a number with nonzero meaning true.
                IsAutoPopup = Convert.ToBoolean(reader["IsAutoPopup"]);
            }


            // The setters above flagged every column that differed, so the flags are cleared and
            // the row marked as existing, making a later Save an update.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion

        /// <summary>
        /// Any type other than MySQLDirect falls to the SQL Server path, and no extra fields are
        /// read. The query is run exactly as passed.
        /// </summary>
        public static List<ChatChannelInviteEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<ChatChannelInviteEntity> list;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                }
                else
                {
                    list = GetListFromQuery_SQL(query, new string[] {}, parameters);
                }
            }
            return list;
        }

        public static List<ChatChannelInviteEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<ChatChannelInviteEntity> list = new List<ChatChannelInviteEntity>();
            // The using block disposes the reader even when FillRow or an extra lookup throws.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    ChatChannelInviteEntity entity = new ChatChannelInviteEntity();
                    entity.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        // Each extra name must be a column in the result set, or the reader's
                        // indexer throws; its value, DBNull included, is stored under that name
                        // for GetCustomField.
                        entity.htExtras[extra] = reader[extra];
                    }
                    list.Add(entity);
                }
            }
            return list;
        }

        public static List<ChatChannelInviteEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<ChatChannelInviteEntity> list = new List<ChatChannelInviteEntity>();
            // The SQL Server-style query and parameters are first converted, and the command uses
            // the converted query text and parameter array.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(convertedData.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, convertedData.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    ChatChannelInviteEntity entity = new ChatChannelInviteEntity();
                    // Each row becomes a new entity, so entities in the list share no state.
                    entity.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        entity.htExtras[extra] = reader[extra];
                    }
                    list.Add(entity);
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

            return list;

        }

        /// <summary>
        /// Same dispatch as GetListFromQuery, but passes the extra column names through so each
        /// entity carries them as custom fields.
        /// </summary>
        public static List<ChatChannelInviteEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<ChatChannelInviteEntity> list;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        list = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return list;
        }

        public static ChatChannelInviteEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // Starts empty so an unrecognised database type, which matches no case, produces null
            // below.
            List<ChatChannelInviteEntity> list = new List<ChatChannelInviteEntity>();

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[] {}, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }


            // Only the first row is returned; any further rows are still read and built, then
            // dropped.
            if (list.Count == 0)
            {
                return (null);
            }
            else
            {
                return (list[0]);
            }
        }


        #region Get List Methods

        public static List<ChatChannelInviteEntity> GetAll()
        {
            // A null order leaves the query unordered.
            return GetAll(null);
        }

        public static List<ChatChannelInviteEntity> GetAll(string orderby)
        {
            string order = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                // The ordering text is appended exactly as given.
                order = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + order);
        }

        public static Dictionary<int, ChatChannelInviteEntity> GetDictionary()
        {
            Dictionary<int, ChatChannelInviteEntity> dictionary = new Dictionary<int, ChatChannelInviteEntity>();
            List<ChatChannelInviteEntity> list = GetAll();
            foreach (ChatChannelInviteEntity entity in list)
            {
                // The indexer overwrites, so if two rows shared a key the later one in the list
                // would win instead of throwing.
                dictionary[entity.ChatChannelInviteID] = entity;
            }
            return dictionary;
        }

        public static List<ChatChannelInviteEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Page indexes are zero-based: page 2 with size 10 becomes skip 20, take 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<ChatChannelInviteEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Both the ranged path and the in-memory fallback need a defined order for a skip
            // count to be meaningful.
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }
            List<SqlParameter> parmsList = new List<SqlParameter>(parms);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Argument {0} is the from clause and {1} the select list, giving "select <select>
            // from <from> where <where> ".
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }

            // The base query, ordering and range are passed on; a non-empty result is used as the
            // ready ranged query, while empty or null makes the method take the in-memory path
            // below.
            string rangeQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangeQuery))
            {
                sb.Length = 0;
                // The count uses the same from and where clauses without ordering, so it counts
                // every matching row, not just the requested range.
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    sb.AppendFormat("where {0} ", where);
                }
                // The same parameter objects are supplied to both the count and the ranged query.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parmsList.ToArray());

                return GetListFromQuery(rangeQuery, parmsList.ToArray());
            }

            // The fallback reads every matching row in order and slices the list in memory.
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

            // Slow way

            List<ChatChannelInviteEntity> tempList = new List<ChatChannelInviteEntity>(GetListFromQuery(sb.ToString(), parmsList.ToArray()));
            int start = skip;
            // A skip at or past the end returns an empty list, and totalItems keeps the 0 assigned
            // at the start.
            if (start >= tempList.Count)
            {
                return (new List<ChatChannelInviteEntity>());
            }

            // This is the number of items to copy, not an end index: with 25 rows, skip 20 and
            // take 10 it is min(10, 5) = 5, covering rows 20 to 24. A negative skip or take makes
            // GetRange throw ArgumentOutOfRangeException.
            int end = Math.Min(take, tempList.Count - start);

            List<ChatChannelInviteEntity> returnList = new List<ChatChannelInviteEntity>();
            returnList.AddRange(tempList.GetRange(start, end));
            // On this path totalItems is the full count of matching rows, taken from the list that
            // was read.
            totalItems = tempList.Count;
            return returnList;
        }

        public static List<ChatChannelInviteEntity> GetByChatChannelID(int ChatChannelID_In)
        {
            // Returns every invite with the given channel id, unordered, as a possibly empty list.
            return GetListFromQuery("select * from " + TableName + " where ChatChannelID = @id", new SqlParameter("@id", ChatChannelID_In));
        }

        public static List<ChatChannelInviteEntity> GetByChatChannelID(int ChatChannelID_In, string orderBy)
        {
            // orderBy is appended as given, so an empty value leaves a bare "order by" that the
            // database rejects.
            return GetListFromQuery("select * from " + TableName + " where ChatChannelID = @id order by " + orderBy, new SqlParameter("@id", ChatChannelID_In));
        }

        public static List<ChatChannelInviteEntity> GetByUserID_From(int UserID_From_In)
        {
            // Returns the invites whose UserID_From matches, unordered.
            return GetListFromQuery("select * from " + TableName + " where UserID_From = @id", new SqlParameter("@id", UserID_From_In));
        }

        public static List<ChatChannelInviteEntity> GetByUserID_From(int UserID_From_In, string orderBy)
        {
            // Same as the overload above, with orderBy appended as given.
            return GetListFromQuery("select * from " + TableName + " where UserID_From = @id order by " + orderBy, new SqlParameter("@id", UserID_From_In));
        }

        public static List<ChatChannelInviteEntity> GetByUserID_To(int UserID_To_In)
        {
            // Returns the invites whose UserID_To matches, unordered.
            return GetListFromQuery("select * from " + TableName + " where UserID_To = @id", new SqlParameter("@id", UserID_To_In));
        }

        public static List<ChatChannelInviteEntity> GetByUserID_To(int UserID_To_In, string orderBy)
        {
            // Same as the overload above, with orderBy appended as given.
            return GetListFromQuery("select * from " + TableName + " where UserID_To = @id order by " + orderBy, new SqlParameter("@id", UserID_To_In));
        }

        #endregion
    }
	#endregion
}
