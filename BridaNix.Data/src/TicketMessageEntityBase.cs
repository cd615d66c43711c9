/*
 * Maps rows of the TicketMessages table to objects that hold one property and one change flag per
 * column, and reads and writes those rows against SQL Server or MySQL according to
 * DataLayerGenerator_Settings. Save, Load and the list dispatchers check the configured database
 * type inside a DataLayerImpersonate scope and hand off to a _SQL or _MySQLDirect variant. Each
 * path that builds entities from rows goes through FillRow, which sets IsNewRow to false and
 * clears the change flags, so a fetched entity saves as an update. Save inserts while IsNewRow is
 * true and stores the generated TicketMessageID, then updates on later calls; zero ids and empty
 * optional strings are written as NULL, and FillRow maps NULL back to 0 or an empty string. Keyed,
 * foreign-key, full-table, dictionary and paged lookups all build a query and route it through
 * GetListFromQuery or GetItemFromQuery.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Text;
using CoreLab.MySql;

#endregion

namespace BridaNix.Data
{
	/// <summary>
	/// Entity representation of the database table <c>TicketMessages</c>.
	/// </summary>
	[Serializable()]
	public class TicketMessageEntityBase : EntityBase
	{
		#region Constants

		/// <summary>
		/// The value used to specify that the data entity is a new record
		/// </summary>
		public const int DBNOKEY = 0;

		#endregion

		/// <summary>
		/// The name of the table being accessed (including schema if necessary)
		/// </summary>
		public static string TableName
		{
			// SQL Server gets a bracketed, schema-qualified name and other databases get the bare
			// name; with a prefix P this yields "[dbo].[PTicketMessages]" or "PTicketMessages".
			// Every query in the class is built from this value, so a change here reaches all of
			// them.
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "TicketMessages]";
				return Constants.DBPrefix + "TicketMessages";
			}
		}

		#region Instance members

		#region Instance variables
		
		/// <summary>
		/// Keep track whether this is a newly created row
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;	// flag used to determine whether we should do an insert
		
		/// <summary>
		/// Collection of any extra data that has been attached to this object
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string,object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Holds 0 until an insert writes the generated key back through the TicketMessageID
		/// property; the update statements use this value in their where clause.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _TicketMessageID = 0;
		/// <summary>
		/// Each changeFlag_ field is set by its property setter when a different value arrives and
		/// reset only by ClearChangedFlags; Save_SQL and Save_MySQLDirect write every column
		/// whatever these flags hold.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketMessageID = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID = false;
		/// <summary>
		/// DateTime.MinValue means no date here; Clear resets to it and the MySQL branch of FillRow
		/// uses it for a NULL column.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateReceivedUTC = DateTime.MinValue; // MinValue
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateReceivedUTC = false;
		/// <summary>
		/// A value of 0 is sent to the database as NULL on insert and update, and a NULL read back
		/// becomes 0, so 0 and NULL mean the same thing for this column.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID_From = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID_From = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Subject = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Subject = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _BodyText = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_BodyText = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _BodyHtml = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_BodyHtml = false;
		/// <summary>
		/// Like UserID_From, 0 goes out as NULL and NULL comes back as 0.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _MessageDirection = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_MessageDirection = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _FromAddress = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_FromAddress = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ToAddress = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ToAddress = false;
		/// <summary>
		/// An empty string goes out as NULL, and NULL comes back as an empty string.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _CcAddresses = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CcAddresses = false;
		/// <summary>
		/// Unlike UserID_From, 0 is written as a real 0 rather than NULL; only the MySQL branch of
		/// FillRow accepts a NULL here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DeliveryStatus = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DeliveryStatus = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LastDeliveryError = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LastDeliveryError = false;
		/// <summary>
		/// 0 is written as NULL and read back as 0, so rows saved with 0 hold NULL in the table.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _FileIDRawContent = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_FileIDRawContent = false;
		/// <summary>
		/// Empty is written as NULL and NULL is read back as empty.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _SmtpMessageGuid = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SmtpMessageGuid = false;
		/// <summary>
		/// SQL Server receives these bools directly, while the MySQL save path sends them as the
		/// integers 1 and 0.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsFirstMessageOfTicket = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsFirstMessageOfTicket = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ShowAllMessageContent = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ShowAllMessageContent = false;
		
		#endregion //Instance variables
		
		#region Instance methods

		#region Column Properties
		
		/// <summary>
		/// The setter marks the change only when the new value differs from the stored one; writing
		/// the same value again leaves the flag as it was, and no setter ever turns a flag back to
		/// false.
		/// </summary>
		public long TicketMessageID
		{
			[DebuggerStepThrough()]
			get
			{
				return _TicketMessageID;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _TicketMessageID)
				{
					changeFlag_TicketMessageID = true;
				}
				_TicketMessageID = value;
			}
		}
		public int TicketID
		{
			[DebuggerStepThrough()]
			get
			{
				return _TicketID;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _TicketID)
				{
					changeFlag_TicketID = true;
				}
				_TicketID = value;
			}
		}
		public DateTime DateReceivedUTC
		{
			[DebuggerStepThrough()]
			get
			{
				return _DateReceivedUTC;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _DateReceivedUTC)
				{
					changeFlag_DateReceivedUTC = true;
				}
				_DateReceivedUTC = value;
			}
		}
		public int UserID_From
		{
			[DebuggerStepThrough()]
			get
			{
				return _UserID_From;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _UserID_From)
				{
					changeFlag_UserID_From = true;
				}
				_UserID_From = value;
			}
		}
		/// <summary>
		/// The string setters use C# string equality, which compares content. Setting "a" over "a"
		/// leaves the flag false, "a" to "b" sets it, and a later change back to "a" keeps it true
		/// because only ClearChangedFlags resets it.
		/// </summary>
		public string Subject
		{
			[DebuggerStepThrough()]
			get
			{
				return _Subject;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _Subject && changeFlag_Subject == false)
				{
					changeFlag_Subject = true;
				}
				_Subject = value;
			}
		}
		public string BodyText
		{
			[DebuggerStepThrough()]
			get
			{
				return _BodyText;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _BodyText && changeFlag_BodyText == false)
				{
					changeFlag_BodyText = true;
				}
				_BodyText = value;
			}
		}
		public string BodyHtml
		{
			[DebuggerStepThrough()]
			get
			{
				return _BodyHtml;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _BodyHtml && changeFlag_BodyHtml == false)
				{
					changeFlag_BodyHtml = true;
				}
				_BodyHtml = value;
			}
		}
		/// <summary>
		/// Setting 0 here means the save paths write NULL for this column.
		/// </summary>
		public int MessageDirection
		{
			[DebuggerStepThrough()]
			get
			{
				return _MessageDirection;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _MessageDirection)
				{
					changeFlag_MessageDirection = true;
				}
				_MessageDirection = value;
			}
		}
		public string FromAddress
		{
			[DebuggerStepThrough()]
			get
			{
				return _FromAddress;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _FromAddress && changeFlag_FromAddress == false)
				{
					changeFlag_FromAddress = true;
				}
				_FromAddress = value;
			}
		}
		public string ToAddress
		{
			[DebuggerStepThrough()]
			get
			{
				return _ToAddress;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _ToAddress && changeFlag_ToAddress == false)
				{
					changeFlag_ToAddress = true;
				}
				_ToAddress = value;
			}
		}
		public string CcAddresses
		{
			[DebuggerStepThrough()]
			get
			{
				return _CcAddresses;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _CcAddresses && changeFlag_CcAddresses == false)
				{
					changeFlag_CcAddresses = true;
				}
				_CcAddresses = value;
			}
		}
		/// <summary>
		/// Value 0 is stored as 0; no NULL mapping is applied on save.
		/// </summary>
		public int DeliveryStatus
		{
			[DebuggerStepThrough()]
			get
			{
				return _DeliveryStatus;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _DeliveryStatus)
				{
					changeFlag_DeliveryStatus = true;
				}
				_DeliveryStatus = value;
			}
		}
		public string LastDeliveryError
		{
			[DebuggerStepThrough()]
			get
			{
				return _LastDeliveryError;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _LastDeliveryError && changeFlag_LastDeliveryError == false)
				{
					changeFlag_LastDeliveryError = true;
				}
				_LastDeliveryError = value;
			}
		}
		public int FileIDRawContent
		{
			[DebuggerStepThrough()]
			get
			{
				return _FileIDRawContent;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _FileIDRawContent)
				{
					changeFlag_FileIDRawContent = true;
				}
				_FileIDRawContent = value;
			}
		}
		public string SmtpMessageGuid
		{
			[DebuggerStepThrough()]
			get
			{
				return _SmtpMessageGuid;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _SmtpMessageGuid && changeFlag_SmtpMessageGuid == false)
				{
					changeFlag_SmtpMessageGuid = true;
				}
				_SmtpMessageGuid = value;
			}
		}
		/// <summary>
		/// FillRow reads this with Convert.ToBoolean, so any nonzero stored value loads as true.
		/// </summary>
		public bool IsFirstMessageOfTicket
		{
			[DebuggerStepThrough()]
			get
			{
				return _IsFirstMessageOfTicket;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _IsFirstMessageOfTicket)
				{
					changeFlag_IsFirstMessageOfTicket = true;
				}
				_IsFirstMessageOfTicket = value;
			}
		}
		public bool ShowAllMessageContent
		{
			[DebuggerStepThrough()]
			get
			{
				return _ShowAllMessageContent;
			}
			[DebuggerStepThrough()]
			set
			{
				if(value != _ShowAllMessageContent)
				{
					changeFlag_ShowAllMessageContent = true;
				}
				_ShowAllMessageContent = value;
			}
		}
		
		#endregion //Column Properties
			
		#region Common Methods
		
		/// <summary>
		/// The argument becomes a column prefix: "t" gives "t.[TicketMessageID],t.[TicketID],..."
		/// and null or "" gives "[TicketMessageID],[TicketID],...". The brackets are SQL Server
		/// quoting, and the columns follow the same order as the fields above.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format(@"{0}[TicketMessageID],{0}[TicketID],{0}[DateReceivedUTC],{0}[UserID_From],{0}[Subject],{0}[BodyText],{0}[BodyHtml],{0}[MessageDirection],{0}[FromAddress],{0}[ToAddress],{0}[CcAddresses],{0}[DeliveryStatus],{0}[LastDeliveryError],{0}[FileIDRawContent],{0}[SmtpMessageGuid],{0}[IsFirstMessageOfTicket],{0}[ShowAllMessageContent]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		
		/// <summary>
		/// Return the value associated with the column.
		/// </summary>
		/// <param name="fieldName">string</param>
		/// <returns>object</returns>
		public object GetCustomField(string fieldName)
		{
			// TryGetValue leaves v null when the key is absent, so a missing name and a stored
			// null both return null. Lookup is case-insensitive because htExtras uses
			// OrdinalIgnoreCase, so "subject" finds "Subject".
			object v;
			htExtras.TryGetValue(fieldName, out v);
			return v;
		}        
		
		/// <summary>
		/// Set the value associated with the column.
		/// </summary>
		/// <param name="fieldName">string</param>
		/// <param name="fieldValue">object</param>
		/// <returns>void</returns>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer replaces any existing entry under the same case-insensitive name instead
			// of throwing on a duplicate, as Dictionary.Add would.
			htExtras[fieldName] = fieldValue;
		}
		
		#endregion //Common Methods
		
		#region Database Methods
		
		/// <summary>
		/// Clear all fields to start over
		/// </summary>
		public void Clear()
		{
			// Resets go through the property setters, which raise change flags for every value
			// that was not already the default; ClearChangedFlags runs afterwards to undo that.
			// htExtras is left as it is.
			TicketMessageID = 0;
			TicketID = 0;
			DateReceivedUTC = DateTime.MinValue;
			UserID_From = 0;
			Subject = string.Empty;
			BodyText = string.Empty;
			BodyHtml = string.Empty;
			MessageDirection = 0;
			FromAddress = string.Empty;
			ToAddress = string.Empty;
			CcAddresses = string.Empty;
			DeliveryStatus = 0;
			LastDeliveryError = string.Empty;
			FileIDRawContent = 0;
			SmtpMessageGuid = string.Empty;
			IsFirstMessageOfTicket = false;
			ShowAllMessageContent = false;
			ClearChangedFlags();
			// Marking the object as new makes the next Save run an insert rather than an update.
			IsNewRow = true;
		}


		/// <summary>
		/// Clears the changed flags.
		/// </summary>
		public void ClearChangedFlags()
		{
			// Called at the end of Clear, Save, Load and FillRow so that the flags only reflect
			// changes made after the latest of those calls.
			changeFlag_TicketMessageID = false;
			changeFlag_TicketID = false;
			changeFlag_DateReceivedUTC = false;
			changeFlag_UserID_From = false;
			changeFlag_Subject = false;
			changeFlag_BodyText = false;
			changeFlag_BodyHtml = false;
			changeFlag_MessageDirection = false;
			changeFlag_FromAddress = false;
			changeFlag_ToAddress = false;
			changeFlag_CcAddresses = false;
			changeFlag_DeliveryStatus = false;
			changeFlag_LastDeliveryError = false;
			changeFlag_FileIDRawContent = false;
			changeFlag_SmtpMessageGuid = false;
			changeFlag_IsFirstMessageOfTicket = false;
			changeFlag_ShowAllMessageContent = false;
		}				

		
		#region MySQL Helper
	
		/// <summary>
		/// A null array returns without touching the command; otherwise each parameter is added in
		/// array order.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null)
					return;
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}		
	
		#endregion

		/// <summary>
		/// Delete this row from the database
		/// </summary>
		/// <param name="TicketMessageID_In">long</param>
		protected static void Delete(long TicketMessageID_In)
		{
// Removes the row matching the key through DataLayerShortcut.ExecuteNonQuery; no instance state
// changes, so an entity still in memory keeps its values and IsNewRow setting.
string query = "delete from " + TableName + " where TicketMessageID=@ticketmessageid";
			DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter("@ticketmessageid", TicketMessageID_In));
		}
		
/// <summary>
/// Saves the row.
/// </summary>
/// <returns>void</returns>
public virtual void Save()
{
// The whole save runs inside a DataLayerImpersonate scope that is disposed on exit, including when
// an exception is thrown.
using (new DataLayerImpersonate())
{
		// Only the SqlServer and MySQLDirect settings write anything; for any other type the
		// method skips both branches and still clears the flags.
		if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
		{
			Save_SQL();
		}
		else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
		{
			Save_MySQLDirect();
		}
		// Reached only when the chosen save path returns normally; an exception from the database
		// leaves the flags set.
		ClearChangedFlags();
}
}
/// <summary>
/// Saves the row.
/// </summary>
protected void Save_SQL()
{
	// New rows are inserted without TicketMessageID so the database can generate it; existing rows
	// are updated by key.
	if (IsNewRow)
	{
	// The insert and "select Scope_Identity()" go in one batch, so the reader's single row holds
	// the identity produced by this insert in this scope. Zero ids and empty CcAddresses or
	// SmtpMessageGuid are sent as DBNull.Value.
	using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([TicketID], [DateReceivedUTC], [UserID_From], [Subject], [BodyText], [BodyHtml], [MessageDirection], [FromAddress], [ToAddress], [CcAddresses], [DeliveryStatus], [LastDeliveryError], [FileIDRawContent], [SmtpMessageGuid], [IsFirstMessageOfTicket], [ShowAllMessageContent]) values (@TicketID, @DateReceivedUTC, @UserID_From, @Subject, @BodyText, @BodyHtml, @MessageDirection, @FromAddress, @ToAddress, @CcAddresses, @DeliveryStatus, @LastDeliveryError, @FileIDRawContent, @SmtpMessageGuid, @IsFirstMessageOfTicket, @ShowAllMessageContent);  select Scope_Identity() as TicketMessageID;" ,
			new SqlParameter("@TicketID", TicketID),			
			new SqlParameter("@DateReceivedUTC", DateReceivedUTC),			
			(UserID_From == 0) ? new SqlParameter("@UserID_From", DBNull.Value) : new SqlParameter("@UserID_From", UserID_From),			
			new SqlParameter("@Subject", Subject),			
			new SqlParameter("@BodyText", BodyText),			
			new SqlParameter("@BodyHtml", BodyHtml),			
			(MessageDirection == 0) ? new SqlParameter("@MessageDirection", DBNull.Value) : new SqlParameter("@MessageDirection", MessageDirection),			
			new SqlParameter("@FromAddress", FromAddress),			
			new SqlParameter("@ToAddress", ToAddress),			
			(string.IsNullOrEmpty(CcAddresses)) ? new SqlParameter("@CcAddresses", DBNull.Value) : new SqlParameter("@CcAddresses", CcAddresses),			
			new SqlParameter("@DeliveryStatus", DeliveryStatus),			
			new SqlParameter("@LastDeliveryError", LastDeliveryError),			
			(FileIDRawContent == 0) ? new SqlParameter("@FileIDRawContent", DBNull.Value) : new SqlParameter("@FileIDRawContent", FileIDRawContent),			
			(string.IsNullOrEmpty(SmtpMessageGuid)) ? new SqlParameter("@SmtpMessageGuid", DBNull.Value) : new SqlParameter("@SmtpMessageGuid", SmtpMessageGuid),			
			new SqlParameter("@IsFirstMessageOfTicket", IsFirstMessageOfTicket),			
			new SqlParameter("@ShowAllMessageContent", ShowAllMessageContent)))
		{
			// Moves to the one row returned by the trailing select.
			reader.Read();
			// Scope_Identity returns a numeric value, which is converted through its text, for
			// example 42 becomes "42" and then 42L. The property setter raises its flag here, and
			// Save clears it afterwards.
			TicketMessageID = long.Parse(reader["TicketMessageID"].ToString());
		}
			//Finished Save of row
			IsNewRow = false;
		}
	//update
	else
	{
		// Matches on TicketMessageID and rewrites every column; the affected-row count is not
		// read, so an id with no row completes without any sign of it.
		SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [TicketID]=@TicketID, [DateReceivedUTC]=@DateReceivedUTC, [UserID_From]=@UserID_From, [Subject]=@Subject, [BodyText]=@BodyText, [BodyHtml]=@BodyHtml, [MessageDirection]=@MessageDirection, [FromAddress]=@FromAddress, [ToAddress]=@ToAddress, [CcAddresses]=@CcAddresses, [DeliveryStatus]=@DeliveryStatus, [LastDeliveryError]=@LastDeliveryError, [FileIDRawContent]=@FileIDRawContent, [SmtpMessageGuid]=@SmtpMessageGuid, [IsFirstMessageOfTicket]=@IsFirstMessageOfTicket, [ShowAllMessageContent]=@ShowAllMessageContent where [TicketMessageID] = @TicketMessageID" ,
			new SqlParameter("@TicketID", TicketID),			
			new SqlParameter("@DateReceivedUTC", DateReceivedUTC),			
			(UserID_From == 0) ? new SqlParameter("@UserID_From", DBNull.Value) : new SqlParameter("@UserID_From", UserID_From),			
			new SqlParameter("@Subject", Subject),			
			new SqlParameter("@BodyText", BodyText),			
			new SqlParameter("@BodyHtml", BodyHtml),			
			(MessageDirection == 0) ? new SqlParameter("@MessageDirection", DBNull.Value) : new SqlParameter("@MessageDirection", MessageDirection),			
			new SqlParameter("@FromAddress", FromAddress),			
			new SqlParameter("@ToAddress", ToAddress),			
			(string.IsNullOrEmpty(CcAddresses)) ? new SqlParameter("@CcAddresses", DBNull.Value) : new SqlParameter("@CcAddresses", CcAddresses),			
			new SqlParameter("@DeliveryStatus", DeliveryStatus),			
			new SqlParameter("@LastDeliveryError", LastDeliveryError),			
			(FileIDRawContent == 0) ? new SqlParameter("@FileIDRawContent", DBNull.Value) : new SqlParameter("@FileIDRawContent", FileIDRawContent),			
			(string.IsNullOrEmpty(SmtpMessageGuid)) ? new SqlParameter("@SmtpMessageGuid", DBNull.Value) : new SqlParameter("@SmtpMessageGuid", SmtpMessageGuid),			
			new SqlParameter("@IsFirstMessageOfTicket", IsFirstMessageOfTicket),			
			new SqlParameter("@ShowAllMessageContent", ShowAllMessageContent),
			new SqlParameter("@TicketMessageID", TicketMessageID) );
	}
}
/// <summary>
/// Saves the row.
/// </summary>
protected void Save_MySQLDirect()
{
	// Declared before the try so the finally block can dispose whatever was created before a
	// failure.
	MySqlConnection connMySQL = null;
	MySqlCommand cmdMySQL = null;
	try
	{
		if (IsNewRow)
		{
			// The shared lock covers the whole insert, from opening the connection to reading
			// InsertId, so only one thread at a time runs this block for any code locking the same
			// object.
			lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
			{
				connMySQL = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connMySQL.Open();
				// MySQL gets unbracketed column names; the parameter names match the SQL Server
				// insert.
				cmdMySQL = new MySqlCommand("insert into " + TableName + " (" + "TicketID" + ", " + "DateReceivedUTC" + ", " + "UserID_From" + ", " + "Subject" + ", " + "BodyText" + ", " + "BodyHtml" + ", " + "MessageDirection" + ", " + "FromAddress" + ", " + "ToAddress" + ", " + "CcAddresses" + ", " + "DeliveryStatus" + ", " + "LastDeliveryError" + ", " + "FileIDRawContent" + ", " + "SmtpMessageGuid" + ", " + "IsFirstMessageOfTicket" + ", " + "ShowAllMessageContent" + ") values (@TicketID, @DateReceivedUTC, @UserID_From, @Subject, @BodyText, @BodyHtml, @MessageDirection, @FromAddress, @ToAddress, @CcAddresses, @DeliveryStatus, @LastDeliveryError, @FileIDRawContent, @SmtpMessageGuid, @IsFirstMessageOfTicket, @ShowAllMessageContent)",connMySQL);
				cmdMySQL.CommandType = CommandType.Text;
				
			// Each Parameters.Add(name, value) call creates a parameter for the value; null
			// handling mirrors Save_SQL, with 0 ids and empty optional strings sent as
			// DBNull.Value.
			cmdMySQL.Parameters.Add("@TicketID", TicketID);
			cmdMySQL.Parameters.Add("@DateReceivedUTC", DateReceivedUTC);
			if(UserID_From == 0)
				cmdMySQL.Parameters.Add("@UserID_From", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@UserID_From", UserID_From);

			cmdMySQL.Parameters.Add("@Subject", Subject);
			cmdMySQL.Parameters.Add("@BodyText", BodyText);
			cmdMySQL.Parameters.Add("@BodyHtml", BodyHtml);
			if(MessageDirection == 0)
				cmdMySQL.Parameters.Add("@MessageDirection", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@MessageDirection", MessageDirection);

			cmdMySQL.Parameters.Add("@FromAddress", FromAddress);
			cmdMySQL.Parameters.Add("@ToAddress", ToAddress);
			if(CcAddresses == null || CcAddresses.Length == 0)
				cmdMySQL.Parameters.Add("@CcAddresses", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@CcAddresses", CcAddresses);

			cmdMySQL.Parameters.Add("@DeliveryStatus", DeliveryStatus);
			cmdMySQL.Parameters.Add("@LastDeliveryError", LastDeliveryError);
			if(FileIDRawContent == 0)
				cmdMySQL.Parameters.Add("@FileIDRawContent", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@FileIDRawContent", FileIDRawContent);

			if(SmtpMessageGuid == null || SmtpMessageGuid.Length == 0)
				cmdMySQL.Parameters.Add("@SmtpMessageGuid", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@SmtpMessageGuid", SmtpMessageGuid);

			// The bools are sent as the integers 1 and 0.
			cmdMySQL.Parameters.Add("@IsFirstMessageOfTicket", (IsFirstMessageOfTicket ? 1 : 0));
			cmdMySQL.Parameters.Add("@ShowAllMessageContent", (ShowAllMessageContent ? 1 : 0));

				cmdMySQL.ExecuteNonQuery();
				// InsertId is the key generated by the insert just run on this command, converted
				// to long and stored through the property.
				TicketMessageID = Convert.ToInt64(cmdMySQL.InsertId);

			}
			//Finished Save of row
			IsNewRow = false;
		}
		//update
		else
		{
				// The update path opens its own connection and does not take the save lock.
				connMySQL = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connMySQL.Open();
				cmdMySQL = new MySqlCommand("update " + TableName + " set " + "TicketID=@TicketID" + ", " + "DateReceivedUTC=@DateReceivedUTC" + ", " + "UserID_From=@UserID_From" + ", " + "Subject=@Subject" + ", " + "BodyText=@BodyText" + ", " + "BodyHtml=@BodyHtml" + ", " + "MessageDirection=@MessageDirection" + ", " + "FromAddress=@FromAddress" + ", " + "ToAddress=@ToAddress" + ", " + "CcAddresses=@CcAddresses" + ", " + "DeliveryStatus=@DeliveryStatus" + ", " + "LastDeliveryError=@LastDeliveryError" + ", " + "FileIDRawContent=@FileIDRawContent" + ", " + "SmtpMessageGuid=@SmtpMessageGuid" + ", " + "IsFirstMessageOfTicket=@IsFirstMessageOfTicket" + ", " + "ShowAllMessageContent=@ShowAllMessageContent" + " where " + "TicketMessageID" + " = @TicketMessageID" ,connMySQL);
				cmdMySQL.CommandType = CommandType.Text;
				// The key parameter is added first, but binding goes by name, so the order of
				// additions does not matter.
				cmdMySQL.Parameters.Add("@TicketMessageID", TicketMessageID);
			
			cmdMySQL.Parameters.Add("@TicketID", TicketID);
			cmdMySQL.Parameters.Add("@DateReceivedUTC", DateReceivedUTC);
			if(UserID_From == 0)
				cmdMySQL.Parameters.Add("@UserID_From", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@UserID_From", UserID_From);

			cmdMySQL.Parameters.Add("@Subject", Subject);
			cmdMySQL.Parameters.Add("@BodyText", BodyText);
			cmdMySQL.Parameters.Add("@BodyHtml", BodyHtml);
			if(MessageDirection == 0)
				cmdMySQL.Parameters.Add("@MessageDirection", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@MessageDirection", MessageDirection);

			cmdMySQL.Parameters.Add("@FromAddress", FromAddress);
			cmdMySQL.Parameters.Add("@ToAddress", ToAddress);
			if(CcAddresses == null || CcAddresses.Length == 0)
				cmdMySQL.Parameters.Add("@CcAddresses", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@CcAddresses", CcAddresses);

			cmdMySQL.Parameters.Add("@DeliveryStatus", DeliveryStatus);
			cmdMySQL.Parameters.Add("@LastDeliveryError", LastDeliveryError);
			if(FileIDRawContent == 0)
				cmdMySQL.Parameters.Add("@FileIDRawContent", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@FileIDRawContent", FileIDRawContent);

			if(SmtpMessageGuid == null || SmtpMessageGuid.Length == 0)
				cmdMySQL.Parameters.Add("@SmtpMessageGuid", DBNull.Value);
			else
				cmdMySQL.Parameters.Add("@SmtpMessageGuid", SmtpMessageGuid);

			cmdMySQL.Parameters.Add("@IsFirstMessageOfTicket", (IsFirstMessageOfTicket ? 1 : 0));
			cmdMySQL.Parameters.Add("@ShowAllMessageContent", (ShowAllMessageContent ? 1 : 0));
			cmdMySQL.ExecuteNonQuery();
		}
	}
	finally
	{
			// Runs on success and failure alike: the command is disposed first, then the
			// connection is closed and disposed.
			if(cmdMySQL != null)
				cmdMySQL.Dispose();
			if(connMySQL != null)
			{
				connMySQL.Close();
				connMySQL.Dispose();
			}
	}
}

		/// <summary>
		/// Load this instance from the database based on a key
		/// </summary>
		/// <param name="TicketMessageID_In">long</param>
		private bool Load(long TicketMessageID_In)
		{
			// Starts as false, so an unrecognised database type or a missing row both report
			// false.
			bool blnReturn = false;
using (new DataLayerImpersonate())
{
			if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
			{
				blnReturn = Load_SQL(TicketMessageID_In);
			}
			else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
			{
				blnReturn = Load_MySQLDirect(TicketMessageID_In);
			}
}
			// Runs whether or not a row was found.
			ClearChangedFlags();
			return blnReturn;
		}

		/// <summary>
		/// Load this instance from the database based on a key
		/// </summary>
		private bool Load_SQL(long TicketMessageID_In)
		{
// Selecting every column lets FillRow read each value by name.
string query = "select * from " + TableName + " where [TicketMessageID] = @TicketMessageID";
using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, new SqlParameter("@TicketMessageID", TicketMessageID_In)))
{
			// When no row matches, false is returned before Clear, so the instance keeps its
			// previous values.
			if (!reader.Read())
				return false;
			// Clear resets the fields and sets IsNewRow to true, and FillRow then overwrites every
			// column and sets IsNewRow back to false.
			Clear();
			FillRow(reader);
}
			return true;
		}
		
		/// <summary>
		/// Load this instance from the database based on a key
		/// MySQL version (should that database type get used)
		/// </summary>
		private bool Load_MySQLDirect(long TicketMessageID_In)
		{
			MySqlConnection connMySQL = null;
			MySqlCommand cmdMySQL = null;
			MySqlDataReader reader = null;

			try
			{
				connMySQL = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connMySQL.Open();
				// Same lookup as Load_SQL, with MySQL quoting.
				cmdMySQL = new MySqlCommand("select * from " + TableName + " where " + "TicketMessageID" + " = @TicketMessageID", connMySQL);
				cmdMySQL.CommandType = CommandType.Text;
				// The single key parameter goes through FillMySQLParams as a one-element array.
				TicketMessageEntityBase.FillMySQLParams(cmdMySQL, new MySqlParameter("@TicketMessageID", TicketMessageID_In));
				
				reader = (MySqlDataReader)cmdMySQL.ExecuteReader();
				// Returning from inside the try still runs the finally block, so the reader,
				// command and connection are released.
				if (reader == null || !reader.Read())
					return false;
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
				if(cmdMySQL != null)
					cmdMySQL.Dispose();
				if (connMySQL != null)
				{
					connMySQL.Close();
					connMySQL.Dispose();
				}
			}
			// Only reached after a row was read and filled.
			return true;
		}

		/// <summary>
		/// Return an instance of the class based on a key
		/// </summary>
		/// <param name="TicketMessageID_In">long</param>
		public static TicketMessageEntity Get(long TicketMessageID_In)
		{	
			// Returns null instead of throwing when no row has the key.
			TicketMessageEntity rtnEntity = new TicketMessageEntity();
			if(!rtnEntity.Load(TicketMessageID_In))
				rtnEntity = null;
			return rtnEntity;
		}				

		#region Secondary Loads		
		
		#region GetByTicketMessageID	
		/// <summary>
		/// Returns TicketMessageID
		/// </summary>
		/// <param name="TicketMessageID_In">long</param>
		public static TicketMessageEntity GetByTicketMessageID(long TicketMessageID_In)
		{
		// Gives the same row as Get, but goes through GetItemFromQuery, so under MySQL the
		// SqlParameter is converted by ConvertParametersToMySQLDirect.
		string query = "select * from " + TableName + " where TicketMessageID = @id";
			return TicketMessageEntity.GetItemFromQuery(query, new SqlParameter("@id", TicketMessageID_In));
		}	
		#endregion //GetByTicketMessageID
		
		
		#endregion //Secondary Loads
		
		#region Fill Methods

		/// <summary>
		/// Fill in all properties for this instance from a data reader
		/// </summary>
		/// <param name="reader">IDataReader</param>		
		public void FillRow(IDataReader reader)
		{
			// Both branches set every column property by name; a column missing from the reader
			// makes the indexer throw.
			object ovalue;
			// The MySQL branch checks each column for DBNull and converts through Convert, which
			// accepts any numeric type the provider returns as long as it fits; for example a
			// 64-bit value above Int32.MaxValue throws OverflowException in Convert.ToInt32.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				ovalue = reader["TicketMessageID"];
				if (ovalue == DBNull.Value)
					TicketMessageID = 0;
				else
					TicketMessageID = Convert.ToInt64(ovalue);

				ovalue = reader["TicketID"];
				if (ovalue == DBNull.Value)
					TicketID = 0;
				else
					TicketID = Convert.ToInt32(ovalue);

				// This is a direct unboxing cast, so the provider must return a DateTime object
				// for this column.
				ovalue = reader["DateReceivedUTC"];
				if (ovalue == DBNull.Value)
					DateReceivedUTC = DateTime.MinValue;
				else
					DateReceivedUTC = (DateTime)ovalue;

				ovalue = reader["UserID_From"];
				if (ovalue == DBNull.Value)
					UserID_From = 0;
				else
					UserID_From = Convert.ToInt32(ovalue);

				ovalue = reader["Subject"];
				if (ovalue == DBNull.Value)
					Subject = string.Empty;
				else
					Subject = ovalue.ToString();

				ovalue = reader["BodyText"];
				if (ovalue == DBNull.Value)
					BodyText = string.Empty;
				else
					BodyText = ovalue.ToString();

				ovalue = reader["BodyHtml"];
				if (ovalue == DBNull.Value)
					BodyHtml = string.Empty;
				else
					BodyHtml = ovalue.ToString();

				ovalue = reader["MessageDirection"];
				if (ovalue == DBNull.Value)
					MessageDirection = 0;
				else
					MessageDirection = Convert.ToInt32(ovalue);

				ovalue = reader["FromAddress"];
				if (ovalue == DBNull.Value)
					FromAddress = string.Empty;
				else
					FromAddress = ovalue.ToString();

				ovalue = reader["ToAddress"];
				if (ovalue == DBNull.Value)
					ToAddress = string.Empty;
				else
					ToAddress = ovalue.ToString();

				ovalue = reader["CcAddresses"];
				if (ovalue == DBNull.Value)
					CcAddresses = string.Empty;
				else
					CcAddresses = ovalue.ToString();

				ovalue = reader["DeliveryStatus"];
				if (ovalue == DBNull.Value)
					DeliveryStatus = 0;
				else
					DeliveryStatus = Convert.ToInt32(ovalue);

				ovalue = reader["LastDeliveryError"];
				if (ovalue == DBNull.Value)
					LastDeliveryError = string.Empty;
				else
					LastDeliveryError = ovalue.ToString();

				ovalue = reader["FileIDRawContent"];
				if (ovalue == DBNull.Value)
					FileIDRawContent = 0;
				else
					FileIDRawContent = Convert.ToInt32(ovalue);

				ovalue = reader["SmtpMessageGuid"];
				if (ovalue == DBNull.Value)
					SmtpMessageGuid = string.Empty;
				else
					SmtpMessageGuid = ovalue.ToString();

				// Convert.ToBoolean treats any nonzero number as true, so a stored 1 loads as true
				// and 0 as false.
				ovalue = reader["IsFirstMessageOfTicket"];
				if (ovalue == DBNull.Value)
					IsFirstMessageOfTicket = false;
				else
					IsFirstMessageOfTicket = Convert.ToBoolean(ovalue);

				ovalue = reader["ShowAllMessageContent"];
				if (ovalue == DBNull.Value)
					ShowAllMessageContent = false;
				else
					ShowAllMessageContent = Convert.ToBoolean(ovalue);

			}
			else
			{
// The SQL Server branch unboxes directly, so the column types must match exactly: bigint to long,
// int to int. A NULL in any column read without a DBNull check throws InvalidCastException.
TicketMessageID = (long) reader["TicketMessageID"];
TicketID = (int) reader["TicketID"];
DateReceivedUTC = (DateTime) reader["DateReceivedUTC"];
{
	// NULL is checked only for UserID_From, MessageDirection, CcAddresses, FileIDRawContent and
	// SmtpMessageGuid, the same columns the save paths may write as NULL.
	ovalue = reader["UserID_From"];
	if(ovalue == DBNull.Value)
		UserID_From = 0;
	else
		UserID_From = (int) ovalue;
}
// String columns without a NULL check need a non-NULL value; the save paths send these strings as
// they are.
Subject = (string) reader["Subject"];
BodyText = (string) reader["BodyText"];
BodyHtml = (string) reader["BodyHtml"];
{
	ovalue = reader["MessageDirection"];
	if(ovalue == DBNull.Value)
		MessageDirection = 0;
	else
		MessageDirection = (int) ovalue;
}
FromAddress = (string) reader["FromAddress"];
ToAddress = (string) reader["ToAddress"];
{
	ovalue = reader["CcAddresses"];
	if(ovalue == DBNull.Value)
		CcAddresses = string.Empty;
	else
		CcAddresses = (string) ovalue;
}
// DeliveryStatus has no NULL check in this branch, although the MySQL branch has one.
DeliveryStatus = (int) reader["DeliveryStatus"];
LastDeliveryError = (string) reader["LastDeliveryError"];
{
	ovalue = reader["FileIDRawContent"];
	if(ovalue == DBNull.Value)
		FileIDRawContent = 0;
	else
		FileIDRawContent = (int) ovalue;
}
{
	ovalue = reader["SmtpMessageGuid"];
	if(ovalue == DBNull.Value)
		SmtpMessageGuid = string.Empty;
	else
		SmtpMessageGuid = (string) ovalue;
}
// Convert.ToBoolean accepts the bool that a SQL Server bit column produces.
IsFirstMessageOfTicket = Convert.ToBoolean(reader["IsFirstMessageOfTicket"]);
ShowAllMessageContent = Convert.ToBoolean(reader["ShowAllMessageContent"]);
			}

			//Finished fill row
			IsNewRow = false;
			// The property setters raised change flags while filling, so they are cleared here to
			// leave a freshly loaded entity unchanged.
			ClearChangedFlags();
		}
		#endregion //Fill Methods
		
		#region GetListFromQuery

		/// <summary>
		/// Execute a query that returns a list
		/// </summary>
		/// <param name="query">string</param>
		/// <param name="parameters">array of SqlParameter</param>
		/// <returns>List<TicketMessageEntity></returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
// With no extra columns, MySQLDirect goes to the MySQL reader and every other setting falls
// through to SQL Server.
using (new DataLayerImpersonate())
{
			if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				return GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);

			return GetListFromQuery_SQL(query, new string[] { }, parameters);

}
		}
		
		/// <summary>
		/// Execute a query that returns a list
		/// </summary>
		/// <param name="query">string</param>
		/// <param name="parameters">array of SqlParameter</param>
		/// <returns>List<TicketMessageEntity></returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Each row becomes a new entity through FillRow, and the list keeps the order the
			// reader returns; no rows gives an empty list, not null.
			System.Collections.Generic.List<TicketMessageEntity> rtnList = new System.Collections.Generic.List<TicketMessageEntity>();
using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,query, parameters))
{			
			while(reader.Read())
			{
				TicketMessageEntity newEntity = new TicketMessageEntity();
				newEntity.FillRow(reader);	
				foreach(string s in extras)
				{
					// Extra columns are copied by name into htExtras for GetCustomField to read
					// later; a NULL arrives as DBNull.Value rather than null, and an unknown name
					// makes the reader indexer throw.
					newEntity.htExtras[s] = reader[s];
				}
				rtnList.Add(newEntity);
			}			
}
			return rtnList;

		}

		
		/// <summary>
		/// Execute a query that returns a list
		/// MySQL version (should that database type get used)
		/// </summary>
		/// <param name="query">string</param>
		/// <param name="parameters">array of SqlParameter -- note that the SqlParameter is still used even for MySQL</param>
		/// <returns>List<TicketMessageEntity></returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Before any connection is opened, ConvertParametersToMySQLDirect turns the query and
			// SqlParameters into a MySQL query and parameter set, and everything after that uses
			// only the converted values.
			System.Collections.Generic.List<TicketMessageEntity> rtnList = new System.Collections.Generic.List<TicketMessageEntity>();
			
			//Prep the parameters
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection connMySQL = null;
			MySqlCommand cmdMySQL = null;
			MySqlDataReader reader = null;

			try
			{
				connMySQL = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connMySQL.Open();				
				// The converted query text is what runs, not the original string.
				cmdMySQL = new MySqlCommand(convertedData.query, connMySQL);				
				cmdMySQL.CommandType = CommandType.Text;
				TicketMessageEntityBase.FillMySQLParams(cmdMySQL, convertedData.parameters);					
					
				reader = cmdMySQL.ExecuteReader();
					
				while (reader.Read())
				{
					TicketMessageEntity newEntity = new TicketMessageEntity();
					newEntity.FillRow(reader);	
					
					// Extra columns are copied exactly as in the SQL Server version, including
					// DBNull values.
					foreach(string s in extras)
					{
						newEntity.htExtras[s] = reader[s];
					}
					rtnList.Add(newEntity);
				}			
				
			}
			finally
			{
				// Closing the reader before the connection releases them in the reverse order of
				// creation; this also runs when FillRow throws part way through the rows.
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if(cmdMySQL != null)
					cmdMySQL.Dispose();
				if (connMySQL != null)
				{
					connMySQL.Close();
					connMySQL.Dispose();
				}
			}
			return rtnList;

		}

		#endregion //GetListFromQuery
		
		#region GetListFromQueryWithCustomFields

		/// <summary>
		/// Execute a query that returns a list
		/// </summary>
		/// <param name="query">string</param>
		/// <param name="extras">array of string -- collect extra column data from query results</param>
		/// <param name="parameters">array of SqlParameter</param>
		/// <returns>List<TicketMessageEntity></returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
// Like GetListFromQuery but it passes the caller's extras through, so the named columns reach
// htExtras on each entity.
using (new DataLayerImpersonate())
{
			switch(DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					return GetListFromQuery_MySQLDirect(query, extras, parameters);
				default:
					return GetListFromQuery_SQL(query, extras, parameters);
			}
}
		}
		
		#endregion //GetListFromQueryWithCustomFields
		
		#region GetItemFromQuery
		
		/// <summary>
		/// Execute a query that returns a single item
		/// </summary>
		/// <param name="query">string</param>
		/// <param name="parameters">array of SqlParameter</param>
		/// <returns>TicketMessageEntity</returns>
		public static TicketMessageEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts with an empty list so that an unrecognised database type skips both cases and
			// returns null.
			System.Collections.Generic.List<TicketMessageEntity> results = new System.Collections.Generic.List<TicketMessageEntity>();

using (new DataLayerImpersonate())
{
			switch(DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.SqlServer:
					results = GetListFromQuery_SQL(query, new string[] { }, parameters);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					results = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
					break;
			}
}
			
			// Every row the query returns is materialised and only the first is kept; no row limit
			// is added to the query.
			if (results.Count == 0)
				return null;
			return results[0];
		}
		#endregion //GetItemFromQuery
		
		#region GetAll
		/// <summary>
		/// Return a collection of all the items unsorted
		/// </summary>
		/// <returns>List of TicketMessageEntities</returns>		
		public static System.Collections.Generic.List<TicketMessageEntity> GetAll()
		{
			// Passing null skips the order by clause, so the database decides the order of rows.
			return GetAll(null);
		}
		
		/// <summary>
		/// Return a collection of all the items with optional sorting
		/// </summary>
		/// <param name="orderby">column name[ space ASC|DESC][comma,...]</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetAll(string orderby)
		{
			// A non-empty value is appended as is, for example "DateReceivedUTC desc" gives
			// "select * from T order by DateReceivedUTC desc".
			string orderbystr = "";
			if (!string.IsNullOrEmpty(orderby))
				orderbystr = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + orderbystr);
		}
		#endregion //GetAll
		
		/// <summary>
		/// Returns a Dictionary of requested Entities with the TicketMessageID as the Key
		/// </summary>
		/// <returns>Dictionary<long, TicketMessageEntity></returns>
		public static Dictionary<long, TicketMessageEntity> GetDictionary()
		{
			// Entries are written with the indexer, so if two entities shared a TicketMessageID
			// the later one in the list would replace the earlier one.
			Dictionary<long, TicketMessageEntity> htTicketMessages = new Dictionary<long, TicketMessageEntity>();
			List<TicketMessageEntity> lstTicketMessages = GetAll();
			foreach(TicketMessageEntity TicketMessage in lstTicketMessages)
			{
				htTicketMessages[TicketMessage.TicketMessageID] = TicketMessage;
			}
			return htTicketMessages;
		}

		#region Paging
		/// <summary>
		/// Return a paged collection
		/// </summary>
		/// <param name="pageindex">int</param>
		/// <param name="pagesize">int</param>
		/// <param name="select">column list for the select</param>
		/// <param name="from">Table name(s) plus anything needed for the select IE </param>
		/// <param name="orderby">Required - column name[ space ASC|DESC][comma,...]</param>
		/// <param name="where">how to constrain the query results - Careful: non-parameterize values are succeptible to injection attacks!</param>
		/// <param name="totalItems">out int - total items that would be shown without any paging</param>
		/// <returns>List of TicketMessageEntities</returns>		
		public static System.Collections.Generic.List<TicketMessageEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Pages are zero-based: page 2 of size 20 becomes skip 40 and take 20.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Return a range collection - generally useful enough to replace GetListByPage
		/// </summary>
		/// <param name="skip">int</param>
		/// <param name="take">int</param>
		/// <param name="select">column list for the select</param>
		/// <param name="from">Table name(s) plus anything needed for the select IE </param>
		/// <param name="orderby">Required - column name[ space ASC|DESC][comma,...]</param>
		/// <param name="where">how to constrain the query results - Careful: non-parameterize values are succeptible to injection attacks!</param>
		/// <param name="totalItems">out int - total items that would be shown without any limits</param>
		/// <returns>List of TicketMessageEntities</returns>		
		public static System.Collections.Generic.List<TicketMessageEntity> GetListByRange(int skip, int take, string select, string from, string orderby,
			string where, out int totalItems, params SqlParameter[] parms)
		{	
			// totalItems has to be assigned before the ArgumentException below can be thrown,
			// since it is an out parameter.
			totalItems = 0;

			if(string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
				
			// When no parameters are passed, params gives an empty array, so the list starts
			// empty.
			List<SqlParameter> lstParms = new System.Collections.Generic.List<SqlParameter>(parms);
		
			StringBuilder sbQuery = new StringBuilder();
			// The format arguments are swapped: {1} is the column list and {0} the from clause.
			// For example select "*", from "T" and where "TicketID = @id" give "select * from T
			// where TicketID = @id ".
			sbQuery.AppendFormat("select {1} from {0} ", from, select);

			if (!string.IsNullOrEmpty(where))
				sbQuery.AppendFormat("where {0} ", where);

			// DataLayerShortcut.ConvertToRangedQuery receives the base query with the ordering and
			// range; a non-empty result is taken as a ready ranged query, and an empty or null one
			// switches to the in-memory fallback below.
			string strRangedQuery = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);

			if(!string.IsNullOrEmpty(strRangedQuery))
			{									
				//first query for the total items
				sbQuery.Length = 0;
				// The count uses the same from and where clauses and parameters, but no ordering,
				// so totalItems counts every matching row before any skip or take.
				sbQuery.AppendFormat("select count(*) as num from {0} ", from);				
				if (!string.IsNullOrEmpty(where))	sbQuery.AppendFormat("where {0} ", where);				
				totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), lstParms.ToArray());
				
				//now get the collection
				return GetListFromQuery(strRangedQuery, lstParms.ToArray());
			}
			//the hard way
			else
			{
				// The fallback rebuilds the query with its order by clause, loads every matching
				// row and slices the list in memory.
				sbQuery.Length = 0;
				sbQuery.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					sbQuery.AppendFormat("where {0} ", where);
				if(!string.IsNullOrEmpty(orderby))
					sbQuery.AppendFormat("order by {0} ", orderby);
				
				//we have to get all the records and then return the subset that was requested
				List<TicketMessageEntity> allItems = new System.Collections.Generic.List<TicketMessageEntity>(GetListFromQuery(sbQuery.ToString(), lstParms.ToArray()));

				int startIndex = skip;
				// When skip is past the last row, an empty list is returned and totalItems stays 0
				// on this path.
				if (startIndex >= allItems.Count)
					return new System.Collections.Generic.List<TicketMessageEntity>();

				// With 45 rows, skip 40 and take 20, numItems is Math.Min(20, 5) = 5, so rows 40
				// to 44 come back with totalItems 45. A negative skip or take makes GetRange throw
				// ArgumentOutOfRangeException.
				int numItems = Math.Min(take, allItems.Count - startIndex);
				System.Collections.Generic.List<TicketMessageEntity> foundItems = new System.Collections.Generic.List<TicketMessageEntity>();
				foundItems.AddRange(allItems.GetRange(startIndex, numItems));
				totalItems = allItems.Count;
				return foundItems;
			}
		}

		#endregion //Paging
		

		#region Select By Foreign Keys
					
		/// <summary>
		/// Returns TicketMessages from the FileIDRawContent column
		/// </summary>
		/// <param name="FileIDRawContent_In">int</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetByFileIDRawContent(int FileIDRawContent_In)
		{
		// Rows saved with FileIDRawContent 0 hold NULL, and SQL equality with NULL is not true, so
		// asking for 0 matches none of them.
		string query = "select * from " + TableName + " where FileIDRawContent = @id";
			return GetListFromQuery(query, new SqlParameter("@id", FileIDRawContent_In));
		}
		
		/// <summary>
		/// Returns TicketMessages from the FileIDRawContent column
		/// </summary>
		/// <param name="FileIDRawContent_In">int</param>
		/// <param name="orderBy">string</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetByFileIDRawContent(int FileIDRawContent_In, string orderBy)
		{
		// orderBy is appended as written and must be a non-empty column list for the statement to
		// be valid.
		string query = "select * from " + TableName + " where FileIDRawContent = @id order by " + orderBy;
			return GetListFromQuery(query, new SqlParameter("@id", FileIDRawContent_In));
		}		
					
		/// <summary>
		/// Returns TicketMessages from the TicketID column
		/// </summary>
		/// <param name="TicketID_In">int</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetByTicketID(int TicketID_In)
		{
		// Returns every message for the ticket in whatever order the database produces; use the
		// overload below for a fixed order.
		string query = "select * from " + TableName + " where TicketID = @id";
			return GetListFromQuery(query, new SqlParameter("@id", TicketID_In));
		}
		
		/// <summary>
		/// Returns TicketMessages from the TicketID column
		/// </summary>
		/// <param name="TicketID_In">int</param>
		/// <param name="orderBy">string</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetByTicketID(int TicketID_In, string orderBy)
		{
		// Same query with orderBy appended after the parameterised condition, for example
		// "DateReceivedUTC" to list a ticket's messages by time.
		string query = "select * from " + TableName + " where TicketID = @id order by " + orderBy;
			return GetListFromQuery(query, new SqlParameter("@id", TicketID_In));
		}		
					
		/// <summary>
		/// Returns TicketMessages from the UserID_From column
		/// </summary>
		/// <param name="UserID_From_In">int</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetByUserID_From(int UserID_From_In)
		{
		// As with FileIDRawContent, messages saved with UserID_From 0 hold NULL and never match
		// @id = 0.
		string query = "select * from " + TableName + " where UserID_From = @id";
			return GetListFromQuery(query, new SqlParameter("@id", UserID_From_In));
		}
		
		/// <summary>
		/// Returns TicketMessages from the UserID_From column
		/// </summary>
		/// <param name="UserID_From_In">int</param>
		/// <param name="orderBy">string</param>
		/// <returns>List of TicketMessageEntities</returns>
		public static System.Collections.Generic.List<TicketMessageEntity> GetByUserID_From(int UserID_From_In, string orderBy)
		{
		// Adds the caller's ordering to the UserID_From lookup, with the same non-empty
		// requirement for orderBy.
		string query = "select * from " + TableName + " where UserID_From = @id order by " + orderBy;
			return GetListFromQuery(query, new SqlParameter("@id", UserID_From_In));
		}		
		#endregion //Select By Foreign Keys
		
		#endregion //Database Methods

		#endregion //Instance methods
		#endregion //Instance members
		
	}
}
