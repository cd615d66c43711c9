/*
 * Maps one row of the departments table onto typed properties and moves it between the object and
 * the database, using either SQL Server through SqlHelper or a direct MySQL connection, chosen at
 * run time from DataLayerGenerator_Settings. Loading goes through Load or FillRow, which convert
 * each column, map NULL to zero, false or empty, then set IsNewRow to false and clear the change
 * flags. Save reads IsNewRow to choose between insert and update, and writes zero IDs as NULL. The
 * static query helpers build DepartmentEntity lists by running a query and calling FillRow once
 * per result row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;
using System.Text;
using CoreLab.MySql;
using System.Diagnostics;

namespace BridaNix.Data
{
/// <summary>
/// Each instance holds one row's values, one change flag per column, an IsNewRow marker that picks
/// insert or update, and a case-insensitive bag of extra query columns. Instances are not
/// synchronized, so one instance should not be saved or loaded from two threads at once.
/// </summary>
[Serializable]
public class DepartmentEntityBase : EntityBase
{
	/// <summary>
	/// The literal name of this class's corresponding table in the database. Useful for subclassing while keeping the data layer
	///  referring to the original as a constant. 
	/// </summary>
	public static string TableName
	{
		// The name is rebuilt on every read, so a change to the database type or prefix in the
		// settings takes effect on the next query built here.
		get
		{
			if (DataLayerGenerator_Settings.IsSqlServer)
			{
				// SQL Server gets the schema-qualified, bracketed form; with a prefix of App_ the
				// result would be [dbo].[App_Departments].
				return "[dbo].[" + Constants.DBPrefix + "Departments]";
			}
			// Every other database type gets the bare prefixed name, which matches the MySQL
			// statements below that put no brackets around column or table names.
			return Constants.DBPrefix + "Departments";
		}
	}
    
    // For DBNULL mapping
    public const Int32 DBNOKEY = 0;

	#region Variables
		
	/// <summary>
	/// Holds extra result columns that are not mapped to properties, filled by the list queries
	/// from their extras argument and read back through GetCustomField. OrdinalIgnoreCase makes
	/// "Total" and "total" the same key.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected System.Collections.Generic.Dictionary<string, object> htExtras = new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Starts true so that the first Save of a newly built instance inserts; FillRow and a
	/// successful insert set it to false, and Clear sets it back to true.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsNewRow = true; 
    
    /// <summary>
    /// Member variable for the DepartmentID value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _DepartmentID;
	/// <summary>
	/// Each change flag turns true when its setter receives a value different from the current one,
	/// and only ClearChangedFlags turns it false again. For example, setting DepartmentID from 5 to
	/// 5 leaves the flag false, from 5 to 7 sets it true.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_DepartmentID = false;
	/// <summary>
    /// Member variable for the DisplayName value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _DisplayName= string.Empty;
	/// <summary>
	/// The string flags are guarded by a check on the flag itself, so once true they stay true even
	/// if the text is later set back to its first value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_DisplayName = false;
	/// <summary>
    /// Member variable for the FileDirectoryID value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _FileDirectoryID;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_FileDirectoryID = false;
	/// <summary>
    /// Member variable for the SmtpAccountID value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _SmtpAccountID;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_SmtpAccountID = false;
	/// <summary>
    /// Member variable for the IsDeleted value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsDeleted;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_IsDeleted = false;
	/// <summary>
    /// Member variable for the IsInternal value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsInternal;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_IsInternal = false;
	/// <summary>
    /// Member variable for the IsRestrictedToMemberAgents value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsRestrictedToMemberAgents;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_IsRestrictedToMemberAgents = false;
	/// <summary>
    /// Member variable for the IsAutoResponderEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsAutoResponderEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_IsAutoResponderEnabled = false;
	/// <summary>
    /// Member variable for the AutoResponderID value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _AutoResponderID;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoResponderID = false;
	/// <summary>
    /// Member variable for the ChatEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _ChatEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_ChatEnabled = false;
	/// <summary>
    /// Member variable for the ChatWaitMessage value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _ChatWaitMessage= string.Empty;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_ChatWaitMessage = false;
	/// <summary>
    /// Member variable for the NextInQueueMessage value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _NextInQueueMessage= string.Empty;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_NextInQueueMessage = false;
	/// <summary>
    /// Member variable for the ChatAverageQueueWaitSeconds value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _ChatAverageQueueWaitSeconds;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_ChatAverageQueueWaitSeconds = false;
	/// <summary>
    /// Member variable for the ChatNoAgentsMessage value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _ChatNoAgentsMessage= string.Empty;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_ChatNoAgentsMessage = false;
	/// <summary>
    /// Member variable for the TicketsEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _TicketsEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_TicketsEnabled = false;
	/// <summary>
    /// Member variable for the TicketsRequireEmailVerification value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _TicketsRequireEmailVerification;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_TicketsRequireEmailVerification = false;
	/// <summary>
    /// Member variable for the AutoCloseEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoCloseEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoCloseEnabled = false;
	/// <summary>
    /// Member variable for the AutoCloseHours value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _AutoCloseHours;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoCloseHours = false;
	/// <summary>
    /// Member variable for the AutoCloseSendEmailToClient value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoCloseSendEmailToClient;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoCloseSendEmailToClient = false;
	/// <summary>
    /// Member variable for the AutoDeleteEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoDeleteEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoDeleteEnabled = false;
	/// <summary>
    /// Member variable for the AutoDeleteDays value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _AutoDeleteDays;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoDeleteDays = false;
	/// <summary>
    /// Member variable for the AutoDeleteIncludeResolvedTickets value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoDeleteIncludeResolvedTickets;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoDeleteIncludeResolvedTickets = false;
	/// <summary>
    /// Member variable for the AutoPurgeEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoPurgeEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoPurgeEnabled = false;
	/// <summary>
    /// Member variable for the BrandID value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _BrandID;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_BrandID = false;
	/// <summary>
    /// Member variable for the AutoPurgeDays value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _AutoPurgeDays;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoPurgeDays = false;
	/// <summary>
    /// Member variable for the AutoPurgeSpamEnabled value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _AutoPurgeSpamEnabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoPurgeSpamEnabled = false;
	/// <summary>
    /// Member variable for the AutoPurgeSpamDays value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _AutoPurgeSpamDays;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_AutoPurgeSpamDays = false;
	/// <summary>
    /// Member variable for the CustomTemplateID_Chat value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _CustomTemplateID_Chat;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_CustomTemplateID_Chat = false;
	/// <summary>
    /// Member variable for the CustomTemplateID_Ticket value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _CustomTemplateID_Ticket;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_CustomTemplateID_Ticket = false;
	/// <summary>
    /// Member variable for the TicketsRequireRole value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int16 _TicketsRequireRole;
	/// <summary>
	/// TicketsRequireRole is the only Int16 column; its flag works like the Int32 ones.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_TicketsRequireRole = false;
	/// <summary>
    /// Member variable for the LanguageID value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _LanguageID;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_LanguageID = false;
	/// <summary>
    /// Member variable for the TicketRequireResolution value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _TicketRequireResolution;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_TicketRequireResolution = false;
	/// <summary>
    /// Member variable for the SurveyDefinitionIDAfterChat value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _SurveyDefinitionIDAfterChat;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_SurveyDefinitionIDAfterChat = false;
	/// <summary>
    /// Member variable for the SurveyDefinitionIDAfterTicket value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Int32 _SurveyDefinitionIDAfterTicket;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_SurveyDefinitionIDAfterTicket = false;
	/// <summary>
    /// Member variable for the ForceSurveyAfterChat value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _ForceSurveyAfterChat;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_ForceSurveyAfterChat = false;
	/// <summary>
    /// Member variable for the PostChatText value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _PostChatText= string.Empty;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool changeFlag_PostChatText = false;
	#endregion

	#region Properties
	
	/// <summary>
    /// Represents the mapping of the DepartmentID property to the corresponding database table's column
    /// </summary>
    public  Int32 DepartmentID
    {
        [DebuggerStepThrough]
		get{ return _DepartmentID; }
        [DebuggerStepThrough]
		set
        {
			// DepartmentID is the key in the update's WHERE clause and is never in its SET list,
			// so changing it on a loaded instance makes the next Save update the row with the new
			// ID instead of renaming the old one.
			if(value != _DepartmentID)
				changeFlag_DepartmentID = true;
            _DepartmentID = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the DisplayName property to the corresponding database table's column
    /// </summary>
    public  string DisplayName
    {
        [DebuggerStepThrough]
		get{ return _DisplayName; }
        [DebuggerStepThrough]
		set
        {
			// The != test on strings compares by value, ordinal and case-sensitive, so "Sales" to
			// "sales" raises the flag, and assigning null when the field holds an empty string
			// also raises it.
			if(!changeFlag_DisplayName && value != _DisplayName)
				changeFlag_DisplayName = true;
            _DisplayName = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the FileDirectoryID property to the corresponding database table's column
    /// </summary>
    public  Int32 FileDirectoryID
    {
        [DebuggerStepThrough]
		get{ return _FileDirectoryID; }
        [DebuggerStepThrough]
		set
        {
			// Zero means no directory: both save paths write 0 as NULL and FillRow reads NULL back
			// as 0.
			if(value != _FileDirectoryID)
				changeFlag_FileDirectoryID = true;
            _FileDirectoryID = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the SmtpAccountID property to the corresponding database table's column
    /// </summary>
    public  Int32 SmtpAccountID
    {
        [DebuggerStepThrough]
		get{ return _SmtpAccountID; }
        [DebuggerStepThrough]
		set
        {
			// Zero is written as NULL here as well, so a department saved with no SMTP account has
			// a NULL column, not 0.
			if(value != _SmtpAccountID)
				changeFlag_SmtpAccountID = true;
            _SmtpAccountID = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the IsDeleted property to the corresponding database table's column
    /// </summary>
    public  bool IsDeleted
    {
        [DebuggerStepThrough]
		get{ return _IsDeleted; }
        [DebuggerStepThrough]
		set
        {
			// This is only a stored column; Delete removes the row outright, and GetAll and the
			// GetBy queries here do not filter on IsDeleted, so callers must check it.
			if(value != _IsDeleted)
				changeFlag_IsDeleted = true;
            _IsDeleted = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the IsInternal property to the corresponding database table's column
    /// </summary>
    public  bool IsInternal
    {
        [DebuggerStepThrough]
		get{ return _IsInternal; }
        [DebuggerStepThrough]
		set
        {
			// The MySQL path sends booleans such as this one as the integers 1 and 0, while SQL
			// Server receives the bool itself as the parameter value.
			if(value != _IsInternal)
				changeFlag_IsInternal = true;
            _IsInternal = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the IsRestrictedToMemberAgents property to the corresponding database table's column
    /// </summary>
    public  bool IsRestrictedToMemberAgents
    {
        [DebuggerStepThrough]
		get{ return _IsRestrictedToMemberAgents; }
        [DebuggerStepThrough]
		set
        {
			if(value != _IsRestrictedToMemberAgents)
				changeFlag_IsRestrictedToMemberAgents = true;
            _IsRestrictedToMemberAgents = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the IsAutoResponderEnabled property to the corresponding database table's column
    /// </summary>
    public  bool IsAutoResponderEnabled
    {
        [DebuggerStepThrough]
		get{ return _IsAutoResponderEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _IsAutoResponderEnabled)
				changeFlag_IsAutoResponderEnabled = true;
            _IsAutoResponderEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoResponderID property to the corresponding database table's column
    /// </summary>
    public  Int32 AutoResponderID
    {
        [DebuggerStepThrough]
		get{ return _AutoResponderID; }
        [DebuggerStepThrough]
		set
        {
			// Zero maps to NULL on save and NULL to zero on load, as for the other ID columns.
			if(value != _AutoResponderID)
				changeFlag_AutoResponderID = true;
            _AutoResponderID = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the ChatEnabled property to the corresponding database table's column
    /// </summary>
    public  bool ChatEnabled
    {
        [DebuggerStepThrough]
		get{ return _ChatEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _ChatEnabled)
				changeFlag_ChatEnabled = true;
            _ChatEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the ChatWaitMessage property to the corresponding database table's column
    /// </summary>
    public  string ChatWaitMessage
    {
        [DebuggerStepThrough]
		get{ return _ChatWaitMessage; }
        [DebuggerStepThrough]
		set
        {
			// Unlike PostChatText, an empty message is written as an empty string, not NULL. On
			// SQL Server, FillRow casts this column straight to string, so it must hold a non-null
			// value there.
			if(!changeFlag_ChatWaitMessage && value != _ChatWaitMessage)
				changeFlag_ChatWaitMessage = true;
            _ChatWaitMessage = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the NextInQueueMessage property to the corresponding database table's column
    /// </summary>
    public  string NextInQueueMessage
    {
        [DebuggerStepThrough]
		get{ return _NextInQueueMessage; }
        [DebuggerStepThrough]
		set
        {
			if(!changeFlag_NextInQueueMessage && value != _NextInQueueMessage)
				changeFlag_NextInQueueMessage = true;
            _NextInQueueMessage = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the ChatAverageQueueWaitSeconds property to the corresponding database table's column
    /// </summary>
    public  Int32 ChatAverageQueueWaitSeconds
    {
        [DebuggerStepThrough]
		get{ return _ChatAverageQueueWaitSeconds; }
        [DebuggerStepThrough]
		set
        {
			// A count, not a key, so zero is written as 0 rather than NULL.
			if(value != _ChatAverageQueueWaitSeconds)
				changeFlag_ChatAverageQueueWaitSeconds = true;
            _ChatAverageQueueWaitSeconds = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the ChatNoAgentsMessage property to the corresponding database table's column
    /// </summary>
    public  string ChatNoAgentsMessage
    {
        [DebuggerStepThrough]
		get{ return _ChatNoAgentsMessage; }
        [DebuggerStepThrough]
		set
        {
			if(!changeFlag_ChatNoAgentsMessage && value != _ChatNoAgentsMessage)
				changeFlag_ChatNoAgentsMessage = true;
            _ChatNoAgentsMessage = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the TicketsEnabled property to the corresponding database table's column
    /// </summary>
    public  bool TicketsEnabled
    {
        [DebuggerStepThrough]
		get{ return _TicketsEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _TicketsEnabled)
				changeFlag_TicketsEnabled = true;
            _TicketsEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the TicketsRequireEmailVerification property to the corresponding database table's column
    /// </summary>
    public  bool TicketsRequireEmailVerification
    {
        [DebuggerStepThrough]
		get{ return _TicketsRequireEmailVerification; }
        [DebuggerStepThrough]
		set
        {
			if(value != _TicketsRequireEmailVerification)
				changeFlag_TicketsRequireEmailVerification = true;
            _TicketsRequireEmailVerification = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoCloseEnabled property to the corresponding database table's column
    /// </summary>
    public  bool AutoCloseEnabled
    {
        [DebuggerStepThrough]
		get{ return _AutoCloseEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoCloseEnabled)
				changeFlag_AutoCloseEnabled = true;
            _AutoCloseEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoCloseHours property to the corresponding database table's column
    /// </summary>
    public  Int32 AutoCloseHours
    {
        [DebuggerStepThrough]
		get{ return _AutoCloseHours; }
        [DebuggerStepThrough]
		set
        {
			// Written as-is on both paths; zero stays 0 in the column.
			if(value != _AutoCloseHours)
				changeFlag_AutoCloseHours = true;
            _AutoCloseHours = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoCloseSendEmailToClient property to the corresponding database table's column
    /// </summary>
    public  bool AutoCloseSendEmailToClient
    {
        [DebuggerStepThrough]
		get{ return _AutoCloseSendEmailToClient; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoCloseSendEmailToClient)
				changeFlag_AutoCloseSendEmailToClient = true;
            _AutoCloseSendEmailToClient = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoDeleteEnabled property to the corresponding database table's column
    /// </summary>
    public  bool AutoDeleteEnabled
    {
        [DebuggerStepThrough]
		get{ return _AutoDeleteEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoDeleteEnabled)
				changeFlag_AutoDeleteEnabled = true;
            _AutoDeleteEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoDeleteDays property to the corresponding database table's column
    /// </summary>
    public  Int32 AutoDeleteDays
    {
        [DebuggerStepThrough]
		get{ return _AutoDeleteDays; }
        [DebuggerStepThrough]
		set
        {
			// Written as-is; no zero-to-NULL mapping applies to this day count.
			if(value != _AutoDeleteDays)
				changeFlag_AutoDeleteDays = true;
            _AutoDeleteDays = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoDeleteIncludeResolvedTickets property to the corresponding database table's column
    /// </summary>
    public  bool AutoDeleteIncludeResolvedTickets
    {
        [DebuggerStepThrough]
		get{ return _AutoDeleteIncludeResolvedTickets; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoDeleteIncludeResolvedTickets)
				changeFlag_AutoDeleteIncludeResolvedTickets = true;
            _AutoDeleteIncludeResolvedTickets = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoPurgeEnabled property to the corresponding database table's column
    /// </summary>
    public  bool AutoPurgeEnabled
    {
        [DebuggerStepThrough]
		get{ return _AutoPurgeEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoPurgeEnabled)
				changeFlag_AutoPurgeEnabled = true;
            _AutoPurgeEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the BrandID property to the corresponding database table's column
    /// </summary>
    public  Int32 BrandID
    {
        [DebuggerStepThrough]
		get{ return _BrandID; }
        [DebuggerStepThrough]
		set
        {
			// Zero maps to NULL on save, so GetByBrandID(0) finds none of those rows: the column
			// holds NULL, and NULL = 0 is not true in SQL.
			if(value != _BrandID)
				changeFlag_BrandID = true;
            _BrandID = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoPurgeDays property to the corresponding database table's column
    /// </summary>
    public  Int32 AutoPurgeDays
    {
        [DebuggerStepThrough]
		get{ return _AutoPurgeDays; }
        [DebuggerStepThrough]
		set
        {
			// A plain count written as-is, unlike BrandID declared just above it.
			if(value != _AutoPurgeDays)
				changeFlag_AutoPurgeDays = true;
            _AutoPurgeDays = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoPurgeSpamEnabled property to the corresponding database table's column
    /// </summary>
    public  bool AutoPurgeSpamEnabled
    {
        [DebuggerStepThrough]
		get{ return _AutoPurgeSpamEnabled; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoPurgeSpamEnabled)
				changeFlag_AutoPurgeSpamEnabled = true;
            _AutoPurgeSpamEnabled = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the AutoPurgeSpamDays property to the corresponding database table's column
    /// </summary>
    public  Int32 AutoPurgeSpamDays
    {
        [DebuggerStepThrough]
		get{ return _AutoPurgeSpamDays; }
        [DebuggerStepThrough]
		set
        {
			if(value != _AutoPurgeSpamDays)
				changeFlag_AutoPurgeSpamDays = true;
            _AutoPurgeSpamDays = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the CustomTemplateID_Chat property to the corresponding database table's column
    /// </summary>
    public  Int32 CustomTemplateID_Chat
    {
        [DebuggerStepThrough]
		get{ return _CustomTemplateID_Chat; }
        [DebuggerStepThrough]
		set
        {
			// Zero is stored as NULL and read back as zero, so zero means no chat template.
			if(value != _CustomTemplateID_Chat)
				changeFlag_CustomTemplateID_Chat = true;
            _CustomTemplateID_Chat = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the CustomTemplateID_Ticket property to the corresponding database table's column
    /// </summary>
    public  Int32 CustomTemplateID_Ticket
    {
        [DebuggerStepThrough]
		get{ return _CustomTemplateID_Ticket; }
        [DebuggerStepThrough]
		set
        {
			// Same zero-to-NULL mapping as CustomTemplateID_Chat.
			if(value != _CustomTemplateID_Ticket)
				changeFlag_CustomTemplateID_Ticket = true;
            _CustomTemplateID_Ticket = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the TicketsRequireRole property to the corresponding database table's column
    /// </summary>
    public  Int16 TicketsRequireRole
    {
        [DebuggerStepThrough]
		get{ return _TicketsRequireRole; }
        [DebuggerStepThrough]
		set
        {
			// Zero is written as NULL. FillRow reads this column with Convert.ToInt16 on MySQL and
			// an (Int16) cast on SQL Server, so the SQL Server column must return exactly a 16-bit
			// integer.
			if(value != _TicketsRequireRole)
				changeFlag_TicketsRequireRole = true;
            _TicketsRequireRole = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the LanguageID property to the corresponding database table's column
    /// </summary>
    public  Int32 LanguageID
    {
        [DebuggerStepThrough]
		get{ return _LanguageID; }
        [DebuggerStepThrough]
		set
        {
			// Zero maps to NULL on save and back to zero on load.
			if(value != _LanguageID)
				changeFlag_LanguageID = true;
            _LanguageID = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the TicketRequireResolution property to the corresponding database table's column
    /// </summary>
    public  bool TicketRequireResolution
    {
        [DebuggerStepThrough]
		get{ return _TicketRequireResolution; }
        [DebuggerStepThrough]
		set
        {
			if(value != _TicketRequireResolution)
				changeFlag_TicketRequireResolution = true;
            _TicketRequireResolution = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the SurveyDefinitionIDAfterChat property to the corresponding database table's column
    /// </summary>
    public  Int32 SurveyDefinitionIDAfterChat
    {
        [DebuggerStepThrough]
		get{ return _SurveyDefinitionIDAfterChat; }
        [DebuggerStepThrough]
		set
        {
			// Zero is stored as NULL, so zero means no survey after chat.
			if(value != _SurveyDefinitionIDAfterChat)
				changeFlag_SurveyDefinitionIDAfterChat = true;
            _SurveyDefinitionIDAfterChat = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the SurveyDefinitionIDAfterTicket property to the corresponding database table's column
    /// </summary>
    public  Int32 SurveyDefinitionIDAfterTicket
    {
        [DebuggerStepThrough]
		get{ return _SurveyDefinitionIDAfterTicket; }
        [DebuggerStepThrough]
		set
        {
			// Zero is stored as NULL, matching SurveyDefinitionIDAfterChat.
			if(value != _SurveyDefinitionIDAfterTicket)
				changeFlag_SurveyDefinitionIDAfterTicket = true;
            _SurveyDefinitionIDAfterTicket = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the ForceSurveyAfterChat property to the corresponding database table's column
    /// </summary>
    public  bool ForceSurveyAfterChat
    {
        [DebuggerStepThrough]
		get{ return _ForceSurveyAfterChat; }
        [DebuggerStepThrough]
		set
        {
			if(value != _ForceSurveyAfterChat)
				changeFlag_ForceSurveyAfterChat = true;
            _ForceSurveyAfterChat = value;
        }
    }
    /// <summary>
    /// Represents the mapping of the PostChatText property to the corresponding database table's column
    /// </summary>
    public  string PostChatText
    {
        [DebuggerStepThrough]
		get{ return _PostChatText; }
        [DebuggerStepThrough]
		set
        {
			// The only string column mapped to NULL: both save paths write null or empty text as
			// NULL, and FillRow turns NULL back into an empty string, so "" round-trips as "".
			if(!changeFlag_PostChatText && value != _PostChatText)
				changeFlag_PostChatText = true;
            _PostChatText = value;
        }
    }
    #endregion

	#region Methods

	// Returns a comma delimited list of column names, prefixed by a passed in table name
	// Useful for queries on multiple tables
	public static string GetColumnNames ( string tableNameToUse )
	{
		// With tableNameToUse "d" the result starts "d.[DepartmentID],d.[DisplayName],..."; null
		// or "" gives "[DepartmentID],[DisplayName],...". The list follows the same column order
		// as the insert, and the brackets are SQL Server quoting.
		return String.Format("{0}[DepartmentID],{0}[DisplayName],{0}[FileDirectoryID],{0}[SmtpAccountID],{0}[IsDeleted],{0}[IsInternal],{0}[IsRestrictedToMemberAgents],{0}[IsAutoResponderEnabled],{0}[AutoResponderID],{0}[ChatEnabled],{0}[ChatWaitMessage],{0}[NextInQueueMessage],{0}[ChatAverageQueueWaitSeconds],{0}[ChatNoAgentsMessage],{0}[TicketsEnabled],{0}[TicketsRequireEmailVerification],{0}[AutoCloseEnabled],{0}[AutoCloseHours],{0}[AutoCloseSendEmailToClient],{0}[AutoDeleteEnabled],{0}[AutoDeleteDays],{0}[AutoDeleteIncludeResolvedTickets],{0}[AutoPurgeEnabled],{0}[BrandID],{0}[AutoPurgeDays],{0}[AutoPurgeSpamEnabled],{0}[AutoPurgeSpamDays],{0}[CustomTemplateID_Chat],{0}[CustomTemplateID_Ticket],{0}[TicketsRequireRole],{0}[LanguageID],{0}[TicketRequireResolution],{0}[SurveyDefinitionIDAfterChat],{0}[SurveyDefinitionIDAfterTicket],{0}[ForceSurveyAfterChat],{0}[PostChatText]", String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "." );
	}

    /// <summary>
    /// TryGetValue leaves o null when the key is missing, so an absent field and a field stored as
    /// null both return null. Keys are matched without regard to case.
    /// </summary>
    public object GetCustomField(string fieldName)
    {
        object o;
        htExtras.TryGetValue(fieldName, out o);
        return o;
    }

    /// <summary>
    /// The indexer adds or overwrites, so a second call with "Total" or "TOTAL" replaces the first
    /// value. A null fieldName throws from the dictionary.
    /// </summary>
    public void AddCustomField(string fieldName, object fieldValue)
    {
        htExtras[fieldName] = fieldValue;          
    }

    // Clears each property value for reinitialization
    public void Clear()
    {
        // Values are assigned through the setters, so flags go up for every property that held a
        // non-default value; ClearChangedFlags below then wipes them.
        this.DepartmentID = 0;
        this.DisplayName = string.Empty;
        this.FileDirectoryID = 0;
        this.SmtpAccountID = 0;
        this.IsDeleted = false;
        this.IsInternal = false;
        this.IsRestrictedToMemberAgents = false;
        this.IsAutoResponderEnabled = false;
        this.AutoResponderID = 0;
        this.ChatEnabled = false;
        this.ChatWaitMessage = string.Empty;
        this.NextInQueueMessage = string.Empty;
        this.ChatAverageQueueWaitSeconds = 0;
        this.ChatNoAgentsMessage = string.Empty;
        this.TicketsEnabled = false;
        this.TicketsRequireEmailVerification = false;
        this.AutoCloseEnabled = false;
        this.AutoCloseHours = 0;
        this.AutoCloseSendEmailToClient = false;
        this.AutoDeleteEnabled = false;
        this.AutoDeleteDays = 0;
        this.AutoDeleteIncludeResolvedTickets = false;
        this.AutoPurgeEnabled = false;
        this.BrandID = 0;
        this.AutoPurgeDays = 0;
        this.AutoPurgeSpamEnabled = false;
        this.AutoPurgeSpamDays = 0;
        this.CustomTemplateID_Chat = 0;
        this.CustomTemplateID_Ticket = 0;
        this.TicketsRequireRole = 0;
        this.LanguageID = 0;
        this.TicketRequireResolution = false;
        this.SurveyDefinitionIDAfterChat = 0;
        this.SurveyDefinitionIDAfterTicket = 0;
        this.ForceSurveyAfterChat = false;
        this.PostChatText = string.Empty;

        
        // Clearing the flags after the assignments, and setting IsNewRow last, leaves an instance
        // that looks new and unchanged, so its next Save inserts. htExtras is left as it was.
        this.ClearChangedFlags();
        IsNewRow=true;
    }
	
	/// <summary>
	/// Called by Clear, Save, Load and FillRow; after any of them every flag reads false whatever
	/// the values are.
	/// </summary>
	public void ClearChangedFlags()
    {
		changeFlag_DepartmentID = false;
		changeFlag_DisplayName = false;
		changeFlag_FileDirectoryID = false;
		changeFlag_SmtpAccountID = false;
		changeFlag_IsDeleted = false;
		changeFlag_IsInternal = false;
		changeFlag_IsRestrictedToMemberAgents = false;
		changeFlag_IsAutoResponderEnabled = false;
		changeFlag_AutoResponderID = false;
		changeFlag_ChatEnabled = false;
		changeFlag_ChatWaitMessage = false;
		changeFlag_NextInQueueMessage = false;
		changeFlag_ChatAverageQueueWaitSeconds = false;
		changeFlag_ChatNoAgentsMessage = false;
		changeFlag_TicketsEnabled = false;
		changeFlag_TicketsRequireEmailVerification = false;
		changeFlag_AutoCloseEnabled = false;
		changeFlag_AutoCloseHours = false;
		changeFlag_AutoCloseSendEmailToClient = false;
		changeFlag_AutoDeleteEnabled = false;
		changeFlag_AutoDeleteDays = false;
		changeFlag_AutoDeleteIncludeResolvedTickets = false;
		changeFlag_AutoPurgeEnabled = false;
		changeFlag_BrandID = false;
		changeFlag_AutoPurgeDays = false;
		changeFlag_AutoPurgeSpamEnabled = false;
		changeFlag_AutoPurgeSpamDays = false;
		changeFlag_CustomTemplateID_Chat = false;
		changeFlag_CustomTemplateID_Ticket = false;
		changeFlag_TicketsRequireRole = false;
		changeFlag_LanguageID = false;
		changeFlag_TicketRequireResolution = false;
		changeFlag_SurveyDefinitionIDAfterChat = false;
		changeFlag_SurveyDefinitionIDAfterTicket = false;
		changeFlag_ForceSurveyAfterChat = false;
		changeFlag_PostChatText = false;
    }

        /// <summary>
        /// A null array adds nothing; otherwise each parameter is added to the command in order.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;

            foreach (MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }




        /// <summary>
        /// Removes the row by key through DataLayerShortcut with a SqlParameter. No instance is
        /// touched, so an entity already in memory keeps IsNewRow false and its next Save would run
        /// an update that matches no row.
        /// </summary>
        protected static void Delete(Int32 DepartmentID_In)
        {

            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where DepartmentID=@departmentid", new SqlParameter("@departmentid", DepartmentID_In));
        }

                /// <summary>
                /// The entry point for persisting; a subclass may override it, and a caller that
                /// overrides it must keep the final ClearChangedFlags step or the flags will stay
                /// raised.
                /// </summary>
                public virtual void Save()
      {
          // All database work runs inside this DataLayerImpersonate scope, which the using
          // statement disposes when the block ends, even on exception.
          using (DataLayerImpersonate imp = new DataLayerImpersonate())
          {

        // Only SqlServer and MySQLDirect write anything; for any other type nothing is saved, yet
        // the flags below are still cleared.
        if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
         {
             Save_SQL();      
         }
        else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
         {
             Save_MySQLDirect();      
         }

        
        // Runs only when the chosen save returned normally; if the insert or update throws, the
        // flags stay as they were.
        ClearChangedFlags();
          }
      }

/// <summary>
/// Runs the insert or update through SqlHelper, with one parameter per column, all built the same
/// way on both branches.
/// </summary>
protected void Save_SQL()
    {
        if (IsNewRow)
        {
            // DepartmentID is sent explicitly, so it must be set before the first Save. Each ID
            // column that holds zero is sent as DBNull, as is a null or empty PostChatText;
            // everything else goes through unchanged.
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([DepartmentID], [DisplayName], [FileDirectoryID], [SmtpAccountID], [IsDeleted], [IsInternal], [IsRestrictedToMemberAgents], [IsAutoResponderEnabled], [AutoResponderID], [ChatEnabled], [ChatWaitMessage], [NextInQueueMessage], [ChatAverageQueueWaitSeconds], [ChatNoAgentsMessage], [TicketsEnabled], [TicketsRequireEmailVerification], [AutoCloseEnabled], [AutoCloseHours], [AutoCloseSendEmailToClient], [AutoDeleteEnabled], [AutoDeleteDays], [AutoDeleteIncludeResolvedTickets], [AutoPurgeEnabled], [BrandID], [AutoPurgeDays], [AutoPurgeSpamEnabled], [AutoPurgeSpamDays], [CustomTemplateID_Chat], [CustomTemplateID_Ticket], [TicketsRequireRole], [LanguageID], [TicketRequireResolution], [SurveyDefinitionIDAfterChat], [SurveyDefinitionIDAfterTicket], [ForceSurveyAfterChat], [PostChatText]) values (@DepartmentID, @DisplayName, @FileDirectoryID, @SmtpAccountID, @IsDeleted, @IsInternal, @IsRestrictedToMemberAgents, @IsAutoResponderEnabled, @AutoResponderID, @ChatEnabled, @ChatWaitMessage, @NextInQueueMessage, @ChatAverageQueueWaitSeconds, @ChatNoAgentsMessage, @TicketsEnabled, @TicketsRequireEmailVerification, @AutoCloseEnabled, @AutoCloseHours, @AutoCloseSendEmailToClient, @AutoDeleteEnabled, @AutoDeleteDays, @AutoDeleteIncludeResolvedTickets, @AutoPurgeEnabled, @BrandID, @AutoPurgeDays, @AutoPurgeSpamEnabled, @AutoPurgeSpamDays, @CustomTemplateID_Chat, @CustomTemplateID_Ticket, @TicketsRequireRole, @LanguageID, @TicketRequireResolution, @SurveyDefinitionIDAfterChat, @SurveyDefinitionIDAfterTicket, @ForceSurveyAfterChat, @PostChatText)", new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@DisplayName", DisplayName), FileDirectoryID == 0 ? new SqlParameter("@FileDirectoryID", DBNull.Value) : new SqlParameter("@FileDirectoryID", FileDirectoryID), SmtpAccountID == 0 ? new SqlParameter("@SmtpAccountID", DBNull.Value) : new SqlParameter("@SmtpAccountID", SmtpAccountID), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@IsInternal", IsInternal), new SqlParameter("@IsRestrictedToMemberAgents", IsRestrictedToMemberAgents), new SqlParameter("@IsAutoResponderEnabled", IsAutoResponderEnabled), AutoResponderID == 0 ? new SqlParameter("@AutoResponderID", DBNull.Value) : new SqlParameter("@AutoResponderID", AutoResponderID), new SqlParameter("@ChatEnabled", ChatEnabled), new SqlParameter("@ChatWaitMessage", ChatWaitMessage), new SqlParameter("@NextInQueueMessage", NextInQueueMessage), new SqlParameter("@ChatAverageQueueWaitSeconds", ChatAverageQueueWaitSeconds), new SqlParameter("@ChatNoAgentsMessage", ChatNoAgentsMessage), new SqlParameter("@TicketsEnabled", TicketsEnabled), new SqlParameter("@TicketsRequireEmailVerification", TicketsRequireEmailVerification), new SqlParameter("@AutoCloseEnabled", AutoCloseEnabled), new SqlParameter("@AutoCloseHours", AutoCloseHours), new SqlParameter("@AutoCloseSendEmailToClient", AutoCloseSendEmailToClient), new SqlParameter("@AutoDeleteEnabled", AutoDeleteEnabled), new SqlParameter("@AutoDeleteDays", AutoDeleteDays), new SqlParameter("@AutoDeleteIncludeResolvedTickets", AutoDeleteIncludeResolvedTickets), new SqlParameter("@AutoPurgeEnabled", AutoPurgeEnabled), BrandID == 0 ? new SqlParameter("@BrandID", DBNull.Value) : new SqlParameter("@BrandID", BrandID), new SqlParameter("@AutoPurgeDays", AutoPurgeDays), new SqlParameter("@AutoPurgeSpamEnabled", AutoPurgeSpamEnabled), new SqlParameter("@AutoPurgeSpamDays", AutoPurgeSpamDays), CustomTemplateID_Chat == 0 ? new SqlParameter("@CustomTemplateID_Chat", DBNull.Value) : new SqlParameter("@CustomTemplateID_Chat", CustomTemplateID_Chat), CustomTemplateID_Ticket == 0 ? new SqlParameter("@CustomTemplateID_Ticket", DBNull.Value) : new SqlParameter("@CustomTemplateID_Ticket", CustomTemplateID_Ticket), TicketsRequireRole == 0 ? new SqlParameter("@TicketsRequireRole", DBNull.Value) : new SqlParameter("@TicketsRequireRole", TicketsRequireRole), LanguageID == 0 ? new SqlParameter("@LanguageID", DBNull.Value) : new SqlParameter("@LanguageID", LanguageID), new SqlParameter("@TicketRequireResolution", TicketRequireResolution), SurveyDefinitionIDAfterChat == 0 ? new SqlParameter("@SurveyDefinitionIDAfterChat", DBNull.Value) : new SqlParameter("@SurveyDefinitionIDAfterChat", SurveyDefinitionIDAfterChat), SurveyDefinitionIDAfterTicket == 0 ? new SqlParameter("@SurveyDefinitionIDAfterTicket", DBNull.Value) : new SqlParameter("@SurveyDefinitionIDAfterTicket", SurveyDefinitionIDAfterTicket), new SqlParameter("@ForceSurveyAfterChat", ForceSurveyAfterChat), string.IsNullOrEmpty(PostChatText) ? new SqlParameter("@PostChatText", DBNull.Value) : new SqlParameter("@PostChatText", PostChatText));
            try
            {
                // One Read is made on the insert's reader before it is disposed; the finally block
                // disposes it even if Read throws.
                reader.Read();
            }
            finally
            {
				if(reader != null) (reader as System.IDisposable).Dispose();
            }
            // Set only after the insert returned without an exception, so a failed insert leaves
            // the instance marked new and the next Save tries to insert again.
            IsNewRow = false;
            return;
        }
        // Updates every column except DepartmentID, matched on DepartmentID, using the same
        // zero-to-NULL parameter rules as the insert. If no row has that ID, the statement changes
        // nothing and no error is raised here.
        SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [DisplayName]=@DisplayName, [FileDirectoryID]=@FileDirectoryID, [SmtpAccountID]=@SmtpAccountID, [IsDeleted]=@IsDeleted, [IsInternal]=@IsInternal, [IsRestrictedToMemberAgents]=@IsRestrictedToMemberAgents, [IsAutoResponderEnabled]=@IsAutoResponderEnabled, [AutoResponderID]=@AutoResponderID, [ChatEnabled]=@ChatEnabled, [ChatWaitMessage]=@ChatWaitMessage, [NextInQueueMessage]=@NextInQueueMessage, [ChatAverageQueueWaitSeconds]=@ChatAverageQueueWaitSeconds, [ChatNoAgentsMessage]=@ChatNoAgentsMessage, [TicketsEnabled]=@TicketsEnabled, [TicketsRequireEmailVerification]=@TicketsRequireEmailVerification, [AutoCloseEnabled]=@AutoCloseEnabled, [AutoCloseHours]=@AutoCloseHours, [AutoCloseSendEmailToClient]=@AutoCloseSendEmailToClient, [AutoDeleteEnabled]=@AutoDeleteEnabled, [AutoDeleteDays]=@AutoDeleteDays, [AutoDeleteIncludeResolvedTickets]=@AutoDeleteIncludeResolvedTickets, [AutoPurgeEnabled]=@AutoPurgeEnabled, [BrandID]=@BrandID, [AutoPurgeDays]=@AutoPurgeDays, [AutoPurgeSpamEnabled]=@AutoPurgeSpamEnabled, [AutoPurgeSpamDays]=@AutoPurgeSpamDays, [CustomTemplateID_Chat]=@CustomTemplateID_Chat, [CustomTemplateID_Ticket]=@CustomTemplateID_Ticket, [TicketsRequireRole]=@TicketsRequireRole, [LanguageID]=@LanguageID, [TicketRequireResolution]=@TicketRequireResolution, [SurveyDefinitionIDAfterChat]=@SurveyDefinitionIDAfterChat, [SurveyDefinitionIDAfterTicket]=@SurveyDefinitionIDAfterTicket, [ForceSurveyAfterChat]=@ForceSurveyAfterChat, [PostChatText]=@PostChatText where [DepartmentID] = @DepartmentID", new SqlParameter("@DepartmentID", DepartmentID), new SqlParameter("@DisplayName", DisplayName), FileDirectoryID == 0 ? new SqlParameter("@FileDirectoryID", DBNull.Value) : new SqlParameter("@FileDirectoryID", FileDirectoryID), SmtpAccountID == 0 ? new SqlParameter("@SmtpAccountID", DBNull.Value) : new SqlParameter("@SmtpAccountID", SmtpAccountID), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@IsInternal", IsInternal), new SqlParameter("@IsRestrictedToMemberAgents", IsRestrictedToMemberAgents), new SqlParameter("@IsAutoResponderEnabled", IsAutoResponderEnabled), AutoResponderID == 0 ? new SqlParameter("@AutoResponderID", DBNull.Value) : new SqlParameter("@AutoResponderID", AutoResponderID), new SqlParameter("@ChatEnabled", ChatEnabled), new SqlParameter("@ChatWaitMessage", ChatWaitMessage), new SqlParameter("@NextInQueueMessage", NextInQueueMessage), new SqlParameter("@ChatAverageQueueWaitSeconds", ChatAverageQueueWaitSeconds), new SqlParameter("@ChatNoAgentsMessage", ChatNoAgentsMessage), new SqlParameter("@TicketsEnabled", TicketsEnabled), new SqlParameter("@TicketsRequireEmailVerification", TicketsRequireEmailVerification), new SqlParameter("@AutoCloseEnabled", AutoCloseEnabled), new SqlParameter("@AutoCloseHours", AutoCloseHours), new SqlParameter("@AutoCloseSendEmailToClient", AutoCloseSendEmailToClient), new SqlParameter("@AutoDeleteEnabled", AutoDeleteEnabled), new SqlParameter("@AutoDeleteDays", AutoDeleteDays), new SqlParameter("@AutoDeleteIncludeResolvedTickets", AutoDeleteIncludeResolvedTickets), new SqlParameter("@AutoPurgeEnabled", AutoPurgeEnabled), BrandID == 0 ? new SqlParameter("@BrandID", DBNull.Value) : new SqlParameter("@BrandID", BrandID), new SqlParameter("@AutoPurgeDays", AutoPurgeDays), new SqlParameter("@AutoPurgeSpamEnabled", AutoPurgeSpamEnabled), new SqlParameter("@AutoPurgeSpamDays", AutoPurgeSpamDays), CustomTemplateID_Chat == 0 ? new SqlParameter("@CustomTemplateID_Chat", DBNull.Value) : new SqlParameter("@CustomTemplateID_Chat", CustomTemplateID_Chat), CustomTemplateID_Ticket == 0 ? new SqlParameter("@CustomTemplateID_Ticket", DBNull.Value) : new SqlParameter("@CustomTemplateID_Ticket", CustomTemplateID_Ticket), TicketsRequireRole == 0 ? new SqlParameter("@TicketsRequireRole", DBNull.Value) : new SqlParameter("@TicketsRequireRole", TicketsRequireRole), LanguageID == 0 ? new SqlParameter("@LanguageID", DBNull.Value) : new SqlParameter("@LanguageID", LanguageID), new SqlParameter("@TicketRequireResolution", TicketRequireResolution), SurveyDefinitionIDAfterChat == 0 ? new SqlParameter("@SurveyDefinitionIDAfterChat", DBNull.Value) : new SqlParameter("@SurveyDefinitionIDAfterChat", SurveyDefinitionIDAfterChat), SurveyDefinitionIDAfterTicket == 0 ? new SqlParameter("@SurveyDefinitionIDAfterTicket", DBNull.Value) : new SqlParameter("@SurveyDefinitionIDAfterTicket", SurveyDefinitionIDAfterTicket), new SqlParameter("@ForceSurveyAfterChat", ForceSurveyAfterChat), string.IsNullOrEmpty(PostChatText) ? new SqlParameter("@PostChatText", DBNull.Value) : new SqlParameter("@PostChatText", PostChatText));
    }

    /// <summary>
    /// Opens its own MySqlConnection for each call and releases it in the finally block, whichever
    /// branch ran or threw.
    /// </summary>
    protected void Save_MySQLDirect()
    {
        MySqlConnection mconn = null;
        MySqlCommand mcmd = null;
        try
        {
    
            
    if (IsNewRow)
    {
    
     // Inserts take a lock on the shared ensureNoOtherSaves object, so two inserts of this class
     // in one process never run at the same time; updates below do not take it.
     lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
        {

     mconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
     mconn.Open();


     // Column names are left unbracketed here, unlike the SQL Server statement, and the parameter
     // names match those added below one by one.
     mcmd = new MySqlCommand("insert into " + TableName + " (DepartmentID, DisplayName, FileDirectoryID, SmtpAccountID, IsDeleted, IsInternal, IsRestrictedToMemberAgents, IsAutoResponderEnabled, AutoResponderID, ChatEnabled, ChatWaitMessage, NextInQueueMessage, ChatAverageQueueWaitSeconds, ChatNoAgentsMessage, TicketsEnabled, TicketsRequireEmailVerification, AutoCloseEnabled, AutoCloseHours, AutoCloseSendEmailToClient, AutoDeleteEnabled, AutoDeleteDays, AutoDeleteIncludeResolvedTickets, AutoPurgeEnabled, BrandID, AutoPurgeDays, AutoPurgeSpamEnabled, AutoPurgeSpamDays, CustomTemplateID_Chat, CustomTemplateID_Ticket, TicketsRequireRole, LanguageID, TicketRequireResolution, SurveyDefinitionIDAfterChat, SurveyDefinitionIDAfterTicket, ForceSurveyAfterChat, PostChatText) values (@DepartmentID, @DisplayName, @FileDirectoryID, @SmtpAccountID, @IsDeleted, @IsInternal, @IsRestrictedToMemberAgents, @IsAutoResponderEnabled, @AutoResponderID, @ChatEnabled, @ChatWaitMessage, @NextInQueueMessage, @ChatAverageQueueWaitSeconds, @ChatNoAgentsMessage, @TicketsEnabled, @TicketsRequireEmailVerification, @AutoCloseEnabled, @AutoCloseHours, @AutoCloseSendEmailToClient, @AutoDeleteEnabled, @AutoDeleteDays, @AutoDeleteIncludeResolvedTickets, @AutoPurgeEnabled, @BrandID, @AutoPurgeDays, @AutoPurgeSpamEnabled, @AutoPurgeSpamDays, @CustomTemplateID_Chat, @CustomTemplateID_Ticket, @TicketsRequireRole, @LanguageID, @TicketRequireResolution, @SurveyDefinitionIDAfterChat, @SurveyDefinitionIDAfterTicket, @ForceSurveyAfterChat, @PostChatText)", mconn);
     mcmd.CommandType = CommandType.Text;

     // As on SQL Server, the key is written explicitly, so the caller must set DepartmentID before
     // inserting.
     mcmd.Parameters.Add( "@DepartmentID", DepartmentID );
     mcmd.Parameters.Add( "@DisplayName", DisplayName );
      // Each ID column gets DBNull when it holds zero; for example, FileDirectoryID 0 stores NULL
      // and FileDirectoryID 12 stores 12.
      if (FileDirectoryID == 0)
      {
          mcmd.Parameters.Add("@FileDirectoryID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@FileDirectoryID", FileDirectoryID);
      } 
      if (SmtpAccountID == 0)
      {
          mcmd.Parameters.Add("@SmtpAccountID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@SmtpAccountID", SmtpAccountID);
      } 
     // Booleans are converted to 1 or 0 integers before being sent; FillRow reads them back with
     // Convert.ToBoolean.
     mcmd.Parameters.Add( "@IsDeleted", (IsDeleted ? 1 : 0 ));
     mcmd.Parameters.Add( "@IsInternal", (IsInternal ? 1 : 0 ));
     mcmd.Parameters.Add( "@IsRestrictedToMemberAgents", (IsRestrictedToMemberAgents ? 1 : 0 ));
     mcmd.Parameters.Add( "@IsAutoResponderEnabled", (IsAutoResponderEnabled ? 1 : 0 ));
      if (AutoResponderID == 0)
      {
          mcmd.Parameters.Add("@AutoResponderID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@AutoResponderID", AutoResponderID);
      } 
     mcmd.Parameters.Add( "@ChatEnabled", (ChatEnabled ? 1 : 0 ));
     // The message strings are passed unchanged, so an empty string is stored as an empty string.
     mcmd.Parameters.Add( "@ChatWaitMessage", ChatWaitMessage );
     mcmd.Parameters.Add( "@NextInQueueMessage", NextInQueueMessage );
     mcmd.Parameters.Add( "@ChatAverageQueueWaitSeconds", ChatAverageQueueWaitSeconds );
     mcmd.Parameters.Add( "@ChatNoAgentsMessage", ChatNoAgentsMessage );
     mcmd.Parameters.Add( "@TicketsEnabled", (TicketsEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@TicketsRequireEmailVerification", (TicketsRequireEmailVerification ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoCloseEnabled", (AutoCloseEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoCloseHours", AutoCloseHours );
     mcmd.Parameters.Add( "@AutoCloseSendEmailToClient", (AutoCloseSendEmailToClient ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoDeleteEnabled", (AutoDeleteEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoDeleteDays", AutoDeleteDays );
     mcmd.Parameters.Add( "@AutoDeleteIncludeResolvedTickets", (AutoDeleteIncludeResolvedTickets ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoPurgeEnabled", (AutoPurgeEnabled ? 1 : 0 ));
      if (BrandID == 0)
      {
          mcmd.Parameters.Add("@BrandID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@BrandID", BrandID);
      } 
     mcmd.Parameters.Add( "@AutoPurgeDays", AutoPurgeDays );
     mcmd.Parameters.Add( "@AutoPurgeSpamEnabled", (AutoPurgeSpamEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoPurgeSpamDays", AutoPurgeSpamDays );
      if (CustomTemplateID_Chat == 0)
      {
          mcmd.Parameters.Add("@CustomTemplateID_Chat", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@CustomTemplateID_Chat", CustomTemplateID_Chat);
      } 
      if (CustomTemplateID_Ticket == 0)
      {
          mcmd.Parameters.Add("@CustomTemplateID_Ticket", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@CustomTemplateID_Ticket", CustomTemplateID_Ticket);
      } 
      // TicketsRequireRole is compared against the Int16 zero; any other value is sent as an
      // Int16.
      if (TicketsRequireRole == 0)
      {
          mcmd.Parameters.Add("@TicketsRequireRole", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@TicketsRequireRole", TicketsRequireRole);
      } 
      if (LanguageID == 0)
      {
          mcmd.Parameters.Add("@LanguageID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@LanguageID", LanguageID);
      } 
     mcmd.Parameters.Add( "@TicketRequireResolution", (TicketRequireResolution ? 1 : 0 ));
      if (SurveyDefinitionIDAfterChat == 0)
      {
          mcmd.Parameters.Add("@SurveyDefinitionIDAfterChat", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@SurveyDefinitionIDAfterChat", SurveyDefinitionIDAfterChat);
      } 
      if (SurveyDefinitionIDAfterTicket == 0)
      {
          mcmd.Parameters.Add("@SurveyDefinitionIDAfterTicket", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@SurveyDefinitionIDAfterTicket", SurveyDefinitionIDAfterTicket);
      } 
     mcmd.Parameters.Add( "@ForceSurveyAfterChat", (ForceSurveyAfterChat ? 1 : 0 ));
     // null and "" both become NULL here; any non-empty text is sent unchanged.
     if (PostChatText == null || PostChatText.Length == 0)
     {
         mcmd.Parameters.Add("@PostChatText", DBNull.Value);
     }
     else
     {
         mcmd.Parameters.Add("@PostChatText", PostChatText);
     }
     // The insert runs while the lock is still held; if it throws, the lock is released and
     // IsNewRow stays true.
     mcmd.ExecuteNonQuery();

        }
        // Reached only after a successful insert, so the next Save on this instance takes the
        // update branch.
        IsNewRow=false;
    }
    else
    {
    
     // The update path opens its connection the same way but without the insert lock.
     mconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
     mconn.Open();


     // All columns but DepartmentID are overwritten with the current values, whether or not their
     // change flags are set.
     mcmd = new MySqlCommand("update " + TableName + " set DisplayName=@DisplayName, FileDirectoryID=@FileDirectoryID, SmtpAccountID=@SmtpAccountID, IsDeleted=@IsDeleted, IsInternal=@IsInternal, IsRestrictedToMemberAgents=@IsRestrictedToMemberAgents, IsAutoResponderEnabled=@IsAutoResponderEnabled, AutoResponderID=@AutoResponderID, ChatEnabled=@ChatEnabled, ChatWaitMessage=@ChatWaitMessage, NextInQueueMessage=@NextInQueueMessage, ChatAverageQueueWaitSeconds=@ChatAverageQueueWaitSeconds, ChatNoAgentsMessage=@ChatNoAgentsMessage, TicketsEnabled=@TicketsEnabled, TicketsRequireEmailVerification=@TicketsRequireEmailVerification, AutoCloseEnabled=@AutoCloseEnabled, AutoCloseHours=@AutoCloseHours, AutoCloseSendEmailToClient=@AutoCloseSendEmailToClient, AutoDeleteEnabled=@AutoDeleteEnabled, AutoDeleteDays=@AutoDeleteDays, AutoDeleteIncludeResolvedTickets=@AutoDeleteIncludeResolvedTickets, AutoPurgeEnabled=@AutoPurgeEnabled, BrandID=@BrandID, AutoPurgeDays=@AutoPurgeDays, AutoPurgeSpamEnabled=@AutoPurgeSpamEnabled, AutoPurgeSpamDays=@AutoPurgeSpamDays, CustomTemplateID_Chat=@CustomTemplateID_Chat, CustomTemplateID_Ticket=@CustomTemplateID_Ticket, TicketsRequireRole=@TicketsRequireRole, LanguageID=@LanguageID, TicketRequireResolution=@TicketRequireResolution, SurveyDefinitionIDAfterChat=@SurveyDefinitionIDAfterChat, SurveyDefinitionIDAfterTicket=@SurveyDefinitionIDAfterTicket, ForceSurveyAfterChat=@ForceSurveyAfterChat, PostChatText=@PostChatText where DepartmentID = @DepartmentID", mconn);    
     mcmd.CommandType = CommandType.Text;

     mcmd.Parameters.Add( "@DepartmentID", DepartmentID );
     mcmd.Parameters.Add( "@DisplayName", DisplayName );
      if (FileDirectoryID == 0)
      {
          mcmd.Parameters.Add("@FileDirectoryID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@FileDirectoryID", FileDirectoryID);
      } 
      if (SmtpAccountID == 0)
      {
          mcmd.Parameters.Add("@SmtpAccountID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@SmtpAccountID", SmtpAccountID);
      } 
     mcmd.Parameters.Add( "@IsDeleted", (IsDeleted ? 1 : 0 ));
     mcmd.Parameters.Add( "@IsInternal", (IsInternal ? 1 : 0 ));
     mcmd.Parameters.Add( "@IsRestrictedToMemberAgents", (IsRestrictedToMemberAgents ? 1 : 0 ));
     mcmd.Parameters.Add( "@IsAutoResponderEnabled", (IsAutoResponderEnabled ? 1 : 0 ));
      if (AutoResponderID == 0)
      {
          mcmd.Parameters.Add("@AutoResponderID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@AutoResponderID", AutoResponderID);
      } 
     mcmd.Parameters.Add( "@ChatEnabled", (ChatEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@ChatWaitMessage", ChatWaitMessage );
     mcmd.Parameters.Add( "@NextInQueueMessage", NextInQueueMessage );
     mcmd.Parameters.Add( "@ChatAverageQueueWaitSeconds", ChatAverageQueueWaitSeconds );
     mcmd.Parameters.Add( "@ChatNoAgentsMessage", ChatNoAgentsMessage );
     mcmd.Parameters.Add( "@TicketsEnabled", (TicketsEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@TicketsRequireEmailVerification", (TicketsRequireEmailVerification ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoCloseEnabled", (AutoCloseEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoCloseHours", AutoCloseHours );
     mcmd.Parameters.Add( "@AutoCloseSendEmailToClient", (AutoCloseSendEmailToClient ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoDeleteEnabled", (AutoDeleteEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoDeleteDays", AutoDeleteDays );
     mcmd.Parameters.Add( "@AutoDeleteIncludeResolvedTickets", (AutoDeleteIncludeResolvedTickets ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoPurgeEnabled", (AutoPurgeEnabled ? 1 : 0 ));
      if (BrandID == 0)
      {
          mcmd.Parameters.Add("@BrandID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@BrandID", BrandID);
      } 
     mcmd.Parameters.Add( "@AutoPurgeDays", AutoPurgeDays );
     mcmd.Parameters.Add( "@AutoPurgeSpamEnabled", (AutoPurgeSpamEnabled ? 1 : 0 ));
     mcmd.Parameters.Add( "@AutoPurgeSpamDays", AutoPurgeSpamDays );
      if (CustomTemplateID_Chat == 0)
      {
          mcmd.Parameters.Add("@CustomTemplateID_Chat", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@CustomTemplateID_Chat", CustomTemplateID_Chat);
      } 
      if (CustomTemplateID_Ticket == 0)
      {
          mcmd.Parameters.Add("@CustomTemplateID_Ticket", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@CustomTemplateID_Ticket", CustomTemplateID_Ticket);
      } 
      if (TicketsRequireRole == 0)
      {
          mcmd.Parameters.Add("@TicketsRequireRole", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@TicketsRequireRole", TicketsRequireRole);
      } 
      if (LanguageID == 0)
      {
          mcmd.Parameters.Add("@LanguageID", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@LanguageID", LanguageID);
      } 
     mcmd.Parameters.Add( "@TicketRequireResolution", (TicketRequireResolution ? 1 : 0 ));
      if (SurveyDefinitionIDAfterChat == 0)
      {
          mcmd.Parameters.Add("@SurveyDefinitionIDAfterChat", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@SurveyDefinitionIDAfterChat", SurveyDefinitionIDAfterChat);
      } 
      if (SurveyDefinitionIDAfterTicket == 0)
      {
          mcmd.Parameters.Add("@SurveyDefinitionIDAfterTicket", DBNull.Value);
      }
      else
      {
        mcmd.Parameters.Add("@SurveyDefinitionIDAfterTicket", SurveyDefinitionIDAfterTicket);
      } 
     mcmd.Parameters.Add( "@ForceSurveyAfterChat", (ForceSurveyAfterChat ? 1 : 0 ));
     if (PostChatText == null || PostChatText.Length == 0)
     {
         mcmd.Parameters.Add("@PostChatText", DBNull.Value);
     }
     else
     {
         mcmd.Parameters.Add("@PostChatText", PostChatText);
     }

     // A DepartmentID with no matching row updates nothing; the row count from ExecuteNonQuery is
     // not checked.
     mcmd.ExecuteNonQuery();
    }



}
finally
{
    // The command is disposed before its connection, and each step is skipped when its object was
    // never created, for example when Open threw.
    if (mcmd != null)
        mcmd.Dispose();

    if (mconn != null)
    {
        mconn.Close();
        mconn.Dispose();    
    }    
}
}




        /// <summary>
        /// Returns true only when a row with the ID was found and copied in; with an unmatched
        /// database type ret stays false.
        /// </summary>
        private bool Load(Int32 DepartmentID_In)
        {
            bool ret = false;

            // Reads run inside the same DataLayerImpersonate scope as Save, released when the
            // block ends.
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {

            if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
        {
            ret = Load_SQL(DepartmentID_In);
        }
        else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
        {
            ret = Load_MySQLDirect(DepartmentID_In);
        }
            }
        
			// This runs after both a hit and a miss, so a failed Load still clears any pending
			// change flags while leaving the property values as they were.
			ClearChangedFlags();

            return ret;
		}

        /// <summary>
        /// Selects every column of the row with the given key and copies it in through FillRow.
        /// </summary>
        private bool Load_SQL(Int32 DepartmentID_In)
        {
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [DepartmentID] = @DepartmentID", new SqlParameter("@DepartmentID", DepartmentID_In));
            try
            {
                // With no row, false is returned before Clear, so the instance keeps its old
                // values; the finally block still disposes the reader.
                if (!reader.Read())
                    return false;

                // Clear first resets every property and IsNewRow, then FillRow overwrites them all
                // from the row and sets IsNewRow to false.
                Clear();
    
                FillRow(reader);
            }
            finally
            {
				// Disposes the reader on every exit, including the early return and any exception
				// from FillRow.
				if(reader != null) (reader as System.IDisposable).Dispose();
            }
            return true;
        }

        /// <summary>
        /// Builds its own connection, command and reader and releases all three in the finally
        /// block.
        /// </summary>
        private bool Load_MySQLDirect(Int32 DepartmentID_In)
        {
            MySqlConnection mconn = null;
            MySqlCommand mcmd = null;
            MySqlDataReader reader = null;
            try
            {

            mconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
            mconn.Open();

            mcmd = new MySqlCommand("select * from " + TableName + " where DepartmentID = @DepartmentID", mconn);
            mcmd.CommandType = CommandType.Text;


            // The key goes in as a MySqlParameter named to match @DepartmentID in the statement
            // text.
            FillMySQLParams(mcmd, new MySqlParameter("@DepartmentID", DepartmentID_In));


            reader = mcmd.ExecuteReader();


            // A null reader or an empty result both count as not found, leaving the instance
            // unchanged.
            if (reader == null || !reader.Read())
            {
            return false;
            } 

            Clear();
    
            FillRow(reader);

            }
            finally
            {
                 // The reader is closed before the command and connection are disposed, and the
                 // return value set earlier is kept.
                 if (reader != null)
                 {
                     reader.Close();
                     reader.Dispose();
                 }

                if (mcmd != null)
                    mcmd.Dispose();

                if (mconn != null)
                {
                    mconn.Close();
                    mconn.Dispose();    
                 }    
            }
            return true;
        }


        /// <summary>
        /// Returns a new DepartmentEntity if a record is found, otherwise returns null
        /// </summary>
		public static DepartmentEntity Get(Int32 DepartmentID_In)
		{
		    // A fresh DepartmentEntity is made and loaded; if no row matches, null is returned, so
		    // callers must check for null before use.
		    DepartmentEntity entity = new DepartmentEntity();
            if (!entity.Load(DepartmentID_In))
				entity = null;
			return entity;		
		}


        // Fills an existing class instance
        public void FillRow(IDataReader reader)
        {
            // Reads each column by name, so the reader must be positioned on a row and its result
            // must contain every mapped column, such as from "select *" or GetColumnNames; other
            // columns are ignored.
            object val;

            // The MySQL branch converts every column and allows NULL in all of them; the SQL
            // Server branch uses direct casts and allows NULL only in the ID columns and
            // PostChatText.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // NULL becomes the default for the type (0, false or empty), and anything else
                // goes through Convert, so a wider integer such as a long 42 becomes the Int32 42.
                val = reader["DepartmentID"];
                if(val == DBNull.Value)
                {
                    DepartmentID = 0;
                }
                else
                {
                    DepartmentID = Convert.ToInt32(val);
                }
                val = reader["DisplayName"];
                if(val == DBNull.Value)
                {
                    DisplayName = string.Empty;
                }
                else
                {
                    DisplayName = val.ToString();
                }
                val = reader["FileDirectoryID"];
                if(val == DBNull.Value)
                {
                    FileDirectoryID = 0;
                }
                else
                {
                    FileDirectoryID = Convert.ToInt32(val);
                }
                val = reader["SmtpAccountID"];
                if(val == DBNull.Value)
                {
                    SmtpAccountID = 0;
                }
                else
                {
                    SmtpAccountID = Convert.ToInt32(val);
                }
                val = reader["IsDeleted"];
                if(val == DBNull.Value)
                {
                    IsDeleted = false;
                }
                else
                {
                    // Convert.ToBoolean accepts numeric values, so the 1 and 0 written by
                    // Save_MySQLDirect read back as true and false.
                    IsDeleted = Convert.ToBoolean(val);
                }
                val = reader["IsInternal"];
                if(val == DBNull.Value)
                {
                    IsInternal = false;
                }
                else
                {
                    IsInternal = Convert.ToBoolean(val);
                }
                val = reader["IsRestrictedToMemberAgents"];
                if(val == DBNull.Value)
                {
                    IsRestrictedToMemberAgents = false;
                }
                else
                {
                    IsRestrictedToMemberAgents = Convert.ToBoolean(val);
                }
                val = reader["IsAutoResponderEnabled"];
                if(val == DBNull.Value)
                {
                    IsAutoResponderEnabled = false;
                }
                else
                {
                    IsAutoResponderEnabled = Convert.ToBoolean(val);
                }
                val = reader["AutoResponderID"];
                if(val == DBNull.Value)
                {
                    AutoResponderID = 0;
                }
                else
                {
                    AutoResponderID = Convert.ToInt32(val);
                }
                val = reader["ChatEnabled"];
                if(val == DBNull.Value)
                {
                    ChatEnabled = false;
                }
                else
                {
                    ChatEnabled = Convert.ToBoolean(val);
                }
                val = reader["ChatWaitMessage"];
                if(val == DBNull.Value)
                {
                    ChatWaitMessage = string.Empty;
                }
                else
                {
                    ChatWaitMessage = val.ToString();
                }
                val = reader["NextInQueueMessage"];
                if(val == DBNull.Value)
                {
                    NextInQueueMessage = string.Empty;
                }
                else
                {
                    NextInQueueMessage = val.ToString();
                }
                val = reader["ChatAverageQueueWaitSeconds"];
                if(val == DBNull.Value)
                {
                    ChatAverageQueueWaitSeconds = 0;
                }
                else
                {
                    ChatAverageQueueWaitSeconds = Convert.ToInt32(val);
                }
                val = reader["ChatNoAgentsMessage"];
                if(val == DBNull.Value)
                {
                    ChatNoAgentsMessage = string.Empty;
                }
                else
                {
                    ChatNoAgentsMessage = val.ToString();
                }
                val = reader["TicketsEnabled"];
                if(val == DBNull.Value)
                {
                    TicketsEnabled = false;
                }
                else
                {
                    TicketsEnabled = Convert.ToBoolean(val);
                }
                val = reader["TicketsRequireEmailVerification"];
                if(val == DBNull.Value)
                {
                    TicketsRequireEmailVerification = false;
                }
                else
                {
                    TicketsRequireEmailVerification = Convert.ToBoolean(val);
                }
                val = reader["AutoCloseEnabled"];
                if(val == DBNull.Value)
                {
                    AutoCloseEnabled = false;
                }
                else
                {
                    AutoCloseEnabled = Convert.ToBoolean(val);
                }
                val = reader["AutoCloseHours"];
                if(val == DBNull.Value)
                {
                    AutoCloseHours = 0;
                }
                else
                {
                    AutoCloseHours = Convert.ToInt32(val);
                }
                val = reader["AutoCloseSendEmailToClient"];
                if(val == DBNull.Value)
                {
                    AutoCloseSendEmailToClient = false;
                }
                else
                {
                    AutoCloseSendEmailToClient = Convert.ToBoolean(val);
                }
                val = reader["AutoDeleteEnabled"];
                if(val == DBNull.Value)
                {
                    AutoDeleteEnabled = false;
                }
                else
                {
                    AutoDeleteEnabled = Convert.ToBoolean(val);
                }
                val = reader["AutoDeleteDays"];
                if(val == DBNull.Value)
                {
                    AutoDeleteDays = 0;
                }
                else
                {
                    AutoDeleteDays = Convert.ToInt32(val);
                }
                val = reader["AutoDeleteIncludeResolvedTickets"];
                if(val == DBNull.Value)
                {
                    AutoDeleteIncludeResolvedTickets = false;
                }
                else
                {
                    AutoDeleteIncludeResolvedTickets = Convert.ToBoolean(val);
                }
                val = reader["AutoPurgeEnabled"];
                if(val == DBNull.Value)
                {
                    AutoPurgeEnabled = false;
                }
                else
                {
                    AutoPurgeEnabled = Convert.ToBoolean(val);
                }
                val = reader["BrandID"];
                if(val == DBNull.Value)
                {
                    BrandID = 0;
                }
                else
                {
                    BrandID = Convert.ToInt32(val);
                }
                val = reader["AutoPurgeDays"];
                if(val == DBNull.Value)
                {
                    AutoPurgeDays = 0;
                }
                else
                {
                    AutoPurgeDays = Convert.ToInt32(val);
                }
                val = reader["AutoPurgeSpamEnabled"];
                if(val == DBNull.Value)
                {
                    AutoPurgeSpamEnabled = false;
                }
                else
                {
                    AutoPurgeSpamEnabled = Convert.ToBoolean(val);
                }
                val = reader["AutoPurgeSpamDays"];
                if(val == DBNull.Value)
                {
                    AutoPurgeSpamDays = 0;
                }
                else
                {
                    AutoPurgeSpamDays = Convert.ToInt32(val);
                }
                val = reader["CustomTemplateID_Chat"];
                if(val == DBNull.Value)
                {
                    CustomTemplateID_Chat = 0;
                }
                else
                {
                    CustomTemplateID_Chat = Convert.ToInt32(val);
                }
                val = reader["CustomTemplateID_Ticket"];
                if(val == DBNull.Value)
                {
                    CustomTemplateID_Ticket = 0;
                }
                else
                {
                    CustomTemplateID_Ticket = Convert.ToInt32(val);
                }
                val = reader["TicketsRequireRole"];
                if(val == DBNull.Value)
                {
                    TicketsRequireRole = 0;
                }
                else
                {
                    // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
                    TicketsRequireRole = Convert.ToInt16(val);
                }
                val = reader["LanguageID"];
                if(val == DBNull.Value)
                {
                    LanguageID = 0;
                }
                else
                {
                    LanguageID = Convert.ToInt32(val);
                }
                val = reader["TicketRequireResolution"];
                if(val == DBNull.Value)
                {
                    TicketRequireResolution = false;
                }
                else
                {
                    TicketRequireResolution = Convert.ToBoolean(val);
                }
                val = reader["SurveyDefinitionIDAfterChat"];
                if(val == DBNull.Value)
                {
                    SurveyDefinitionIDAfterChat = 0;
                }
                else
                {
                    SurveyDefinitionIDAfterChat = Convert.ToInt32(val);
                }
                val = reader["SurveyDefinitionIDAfterTicket"];
                if(val == DBNull.Value)
                {
                    SurveyDefinitionIDAfterTicket = 0;
                }
                else
                {
                    SurveyDefinitionIDAfterTicket = Convert.ToInt32(val);
                }
                val = reader["ForceSurveyAfterChat"];
                if(val == DBNull.Value)
                {
                    ForceSurveyAfterChat = false;
                }
                else
                {
                    ForceSurveyAfterChat = Convert.ToBoolean(val);
                }
                val = reader["PostChatText"];
                if(val == DBNull.Value)
                {
                    PostChatText = string.Empty;
                }
                else
                {
                    PostChatText = val.ToString();
                }
            }
            else
            {
// Unboxing casts need a non-null value of exactly that type: an Int32 column must come back as
// Int32, and DisplayName must not be NULL.
DepartmentID = (Int32)reader["DepartmentID"];
DisplayName = (string)reader["DisplayName"];
        // The ID columns are the nullable ones on SQL Server: NULL becomes 0, matching the way
        // Save_SQL writes 0 as NULL.
        val = reader["FileDirectoryID"];
            if (val == DBNull.Value)
            {
                FileDirectoryID = 0;
            }
            else
            {
                FileDirectoryID = (Int32)val;
            }
        val = reader["SmtpAccountID"];
            if (val == DBNull.Value)
            {
                SmtpAccountID = 0;
            }
            else
            {
                SmtpAccountID = (Int32)val;
            }
// Booleans go through Convert.ToBoolean rather than a cast, so a bit column and a numeric column
// both work here.
IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
IsInternal = Convert.ToBoolean(reader["IsInternal"]);
IsRestrictedToMemberAgents = Convert.ToBoolean(reader["IsRestrictedToMemberAgents"]);
IsAutoResponderEnabled = Convert.ToBoolean(reader["IsAutoResponderEnabled"]);
        val = reader["AutoResponderID"];
            if (val == DBNull.Value)
            {
                AutoResponderID = 0;
            }
            else
            {
                AutoResponderID = (Int32)val;
            }
ChatEnabled = Convert.ToBoolean(reader["ChatEnabled"]);
ChatWaitMessage = (string)reader["ChatWaitMessage"];
NextInQueueMessage = (string)reader["NextInQueueMessage"];
ChatAverageQueueWaitSeconds = (Int32)reader["ChatAverageQueueWaitSeconds"];
ChatNoAgentsMessage = (string)reader["ChatNoAgentsMessage"];
TicketsEnabled = Convert.ToBoolean(reader["TicketsEnabled"]);
TicketsRequireEmailVerification = Convert.ToBoolean(reader["TicketsRequireEmailVerification"]);
AutoCloseEnabled = Convert.ToBoolean(reader["AutoCloseEnabled"]);
AutoCloseHours = (Int32)reader["AutoCloseHours"];
AutoCloseSendEmailToClient = Convert.ToBoolean(reader["AutoCloseSendEmailToClient"]);
AutoDeleteEnabled = Convert.ToBoolean(reader["AutoDeleteEnabled"]);
AutoDeleteDays = (Int32)reader["AutoDeleteDays"];
AutoDeleteIncludeResolvedTickets = Convert.ToBoolean(reader["AutoDeleteIncludeResolvedTickets"]);
AutoPurgeEnabled = Convert.ToBoolean(reader["AutoPurgeEnabled"]);
        val = reader["BrandID"];
            if (val == DBNull.Value)
            {
                BrandID = 0;
            }
            else
            {
                BrandID = (Int32)val;
            }
AutoPurgeDays = (Int32)reader["AutoPurgeDays"];
AutoPurgeSpamEnabled = Convert.ToBoolean(reader["AutoPurgeSpamEnabled"]);
AutoPurgeSpamDays = (Int32)reader["AutoPurgeSpamDays"];
        val = reader["CustomTemplateID_Chat"];
            if (val == DBNull.Value)
            {
                CustomTemplateID_Chat = 0;
            }
            else
            {
                CustomTemplateID_Chat = (Int32)val;
            }
        val = reader["CustomTemplateID_Ticket"];
            if (val == DBNull.Value)
            {
                CustomTemplateID_Ticket = 0;
            }
            else
            {
                CustomTemplateID_Ticket = (Int32)val;
            }
        val = reader["TicketsRequireRole"];
            if (val == DBNull.Value)
            {
                TicketsRequireRole = 0;
            }
            else
            {
                // The unbox needs exactly an Int16; an Int32 value here would throw
                // InvalidCastException.
                TicketsRequireRole = (Int16)val;
            }
        val = reader["LanguageID"];
            if (val == DBNull.Value)
            {
                LanguageID = 0;
            }
            else
            {
                LanguageID = (Int32)val;
            }
TicketRequireResolution = Convert.ToBoolean(reader["TicketRequireResolution"]);
        val = reader["SurveyDefinitionIDAfterChat"];
            if (val == DBNull.Value)
            {
                SurveyDefinitionIDAfterChat = 0;
            }
            else
            {
                SurveyDefinitionIDAfterChat = (Int32)val;
            }
        val = reader["SurveyDefinitionIDAfterTicket"];
            if (val == DBNull.Value)
            {
                SurveyDefinitionIDAfterTicket = 0;
            }
            else
            {
                SurveyDefinitionIDAfterTicket = (Int32)val;
            }
ForceSurveyAfterChat = Convert.ToBoolean(reader["ForceSurveyAfterChat"]);
        val = reader["PostChatText"];
            if (val == DBNull.Value)
            {
                PostChatText = string.Empty;
            }
            else
            {
                // NULL reads back as an empty string, the reverse of Save_SQL writing empty text
                // as NULL.
                PostChatText = (string)val;
            }
            }
            // The setters above raised flags for every value that differed; clearing them and
            // setting IsNewRow to false marks the instance as an unchanged, existing row whose
            // next Save updates it.
            IsNewRow = false;
            ClearChangedFlags();
        }		

		// Returns a collection of DepartmentEntity objects
		public static List<DepartmentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
            // Runs the given SQL with SqlParameter values and no extra columns; MySQLDirect goes
            // through the MySQL path, and every other type falls to SQL Server.
            List<DepartmentEntity> col;
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                
                // basically a load rigmarole
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    col = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {   // default to SQL Server
                    col = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
			return col;
		}


        // Returns a collection of DepartmentEntity objects
		public static List<DepartmentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
            // The caller's query must select every column FillRow reads; one new DepartmentEntity
            // is built per row in result order.
            List<DepartmentEntity> col = new List<DepartmentEntity>();

            // create and open a connection object
			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while(reader.Read()) // for each row in the results
				{
                    DepartmentEntity obj = new DepartmentEntity();
                    obj.FillRow(reader);
                    // Each extra column named in extras is copied into htExtras under that name; a
                    // name missing from the result throws from the reader indexer.
                    foreach (string column in extras)
                        obj.htExtras[column] = reader[column];
					col.Add(obj);
				}
			}

			return col;
		}

        // Returns a collection of DepartmentEntity objects
		public static List<DepartmentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
            List<DepartmentEntity> col = new List<DepartmentEntity>();


     // The SQL Server-style query and SqlParameter values are handed to
     // ConvertParametersToMySQLDirect, and its query and parameters are what run below.
     DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);


            MySqlConnection mconn = null;
            MySqlCommand mcmd = null;
            MySqlDataReader reader = null;
            try
            {

            mconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
            mconn.Open();

            mcmd = new MySqlCommand(converted.query, mconn);
            mcmd.CommandType = CommandType.Text;



            // The converted parameters are added in order; a null array adds none.
            FillMySQLParams(mcmd, converted.parameters);




            reader = mcmd.ExecuteReader();


				// Rows are mapped exactly as on SQL Server, including the copy of extra columns
				// into htExtras.
				while(reader.Read()) // for each row in the results
				{
                    DepartmentEntity obj = new DepartmentEntity();
                    obj.FillRow(reader);
                    foreach (string column in extras)
                        obj.htExtras[column] = reader[column];
					col.Add(obj);
				}
			}
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (mcmd != null)
                    mcmd.Dispose();

                if (mconn != null)
                {
                    mconn.Close();
                    mconn.Dispose();    
                }    
            }

			return col;
		}

        // Returns a collection of DepartmentEntity objects
		public static List<DepartmentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
            // Same dispatch as GetListFromQuery, but the named extras are kept on each entity and
            // read back with GetCustomField.
            List<DepartmentEntity> col;
            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                // basically a load rigmarole
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    col = GetListFromQuery_MySQLDirect(query, extras, parameters);
                }
                else
                {   // default to SQL Server
                    col = GetListFromQuery_SQL(query, extras, parameters);
                }
            }
			return col;
		}

        // Returns a DepartmentEntity object from first record
		public static DepartmentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{

            List<DepartmentEntity> col = new List<DepartmentEntity>();

            using (DataLayerImpersonate imp = new DataLayerImpersonate())
            {
                // Unlike GetListFromQuery, there is no default here: for any type other than
                // SqlServer or MySQLDirect the list stays empty and null is returned.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        col = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        col = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }

			// Every matching row is read and built before the first is taken, so a query that
			// returns many rows costs the same as GetListFromQuery.
			if (col.Count == 0) return null;

            return col[0];
		}
		
		// Returns a DepartmentEntity objects for all records in the table
        public static List<DepartmentEntity> GetAll()
		{
            // Passing null skips the order clause, so row order is whatever the database returns.
            return GetAll(null);
		}

        // Returns a DepartmentEntity objects for all records in the table sorted by order
        public static List<DepartmentEntity> GetAll(string orderby)
        {
            string SQL = "";
            // orderby is appended as raw SQL text, for example "DisplayName desc" gives "select *
            // from <table> order by DisplayName desc".
            if (!string.IsNullOrEmpty(orderby)) SQL = " order by " + orderby;
            return GetListFromQuery("select * from " + TableName + SQL);
        }

        public static Dictionary<int,DepartmentEntity> GetDictionary()
        {
			// Builds a map from DepartmentID to entity over every row in the table.
			Dictionary<int,DepartmentEntity> dic = new Dictionary<int,DepartmentEntity>();

            List<DepartmentEntity> objs = GetAll();

            // loop through them
            foreach (DepartmentEntity obj in objs)
            {
                // The indexer overwrites, so if two rows shared an ID the later one in the result
                // would win instead of throwing.
                dic[obj.DepartmentID] = obj;
            }
			return dic;
        }
		
		// Returns a collection of DepartmentEntity objects with a where clause
        public static List<DepartmentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex is zero-based: page 2 with a page size of 20 becomes skip 40, take 20.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        #region GetListByRange
        /// <summary>orderby is _required_</summary>
        public static List<DepartmentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // totalItems is set to 0 first so that every exit, including the empty-page return
            // below, leaves it assigned.
            totalItems = 0;

            // A ranged query needs a stable order, so a missing orderby is rejected before any SQL
            // runs.
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }

            // The parameters are copied once and handed out as new arrays to both the count and
            // the row query; a null parms throws here.
            List<SqlParameter> list = new List<SqlParameter>(parms);

            #region First execute using row number (full featured fast way
            StringBuilder query = new StringBuilder();
            // The format arguments are swapped: {1} takes select and {0} takes from, giving for
            // example "select * from Departments where IsDeleted=0 ". The select list must include
            // every column FillRow reads.
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            // DataLayerShortcut is given the base query, order, skip and take; an empty or null
            // result sends control to the in-memory fallback below.
            string convertedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);

            if (!string.IsNullOrEmpty(convertedQuery))
            {
                // total items
                query.Length = 0;
                // The count reuses from and where but ignores select and orderby, so totalItems is
                // the number of matching rows, not the page size.
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    query.AppendFormat("where {0} ", where);

                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), list.ToArray());

                // The ranged query runs through GetListFromQuery, so it follows the same database
                // dispatch as every other list query.
                return GetListFromQuery(convertedQuery, list.ToArray());
            }

            #endregion

            #region That didn't work, so execute manually

            // fallback behavior if ranged query empty

            query.Length=0;
            // The fallback repeats the base query with an order by clause and no row limit.
            query.AppendFormat("select {1} from {0} ", from, select);

            if (!string.IsNullOrEmpty(where))
                query.AppendFormat("where {0} ", where);

            if (!string.IsNullOrEmpty(orderby))
                query.AppendFormat("order by {0} ", orderby);

            // Every matching row is loaded and built before slicing, so this path's cost grows
            // with the full result size, not the page size.
            List<DepartmentEntity> allRows = new List<DepartmentEntity>(GetListFromQuery(query.ToString(), list.ToArray()));

            int startindex = skip;
            // A skip at or past the end returns an empty page; for example skip 50 over 45 rows
            // returns nothing and totalItems stays 0.
            if (startindex >= allRows.Count)
            {
                return new List<DepartmentEntity>();
            }

            // With 45 rows, skip 40 and take 20, count is Math.Min(20, 5) = 5, so rows 40 to 44
            // are returned.
            int count = Math.Min(take, allRows.Count - startindex);

            List<DepartmentEntity> page = new List<DepartmentEntity>();
            page.AddRange(allRows.GetRange(startindex, count));

            // Here totalItems is the full row count, 45 in the example above, not the page length.
            totalItems = allRows.Count;

            return page;

            #endregion

        }
        #endregion
		
        // Returns a collection of DepartmentEntity objects based on its relation to a AutoResponderEntity
        public static List<DepartmentEntity> GetByAutoResponderID(Int32 AutoResponderID_In)
        {
            // Filters on a single column through the @id parameter; rows whose AutoResponderID was
            // saved as 0 hold NULL and are not matched by 0.
            return GetListFromQuery("select * from " + TableName + " where AutoResponderID = @id", new SqlParameter("@id", AutoResponderID_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a AutoResponderEntity
        public static List<DepartmentEntity> GetByAutoResponderID(Int32 AutoResponderID_In, string orderBy)
        {
            // orderBy is appended unquoted after the filter, so it must be valid SQL for the
            // current database, such as "DisplayName".
            return GetListFromQuery("select * from " + TableName + " where AutoResponderID = @id order by " + orderBy, new SqlParameter("@id", AutoResponderID_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a BrandEntity
        public static List<DepartmentEntity> GetByBrandID(Int32 BrandID_In)

        {
            // Matches the BrandID column to the parameter; a BrandID of 0 matches none of the rows
            // saved with zero, because those hold NULL.
            return GetListFromQuery("select * from " + TableName + " where BrandID = @id", new SqlParameter("@id", BrandID_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a BrandEntity
        public static List<DepartmentEntity> GetByBrandID(Int32 BrandID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy, new SqlParameter("@id", BrandID_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a CustomTemplateEntity
        public static List<DepartmentEntity> GetByCustomTemplateID_Chat(Int32 CustomTemplateID_Chat_In)
        {
            // The same one-column filter on CustomTemplateID_Chat, with the same NULL-for-zero
            // limit.
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID_Chat = @id", new SqlParameter("@id", CustomTemplateID_Chat_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a CustomTemplateEntity
        public static List<DepartmentEntity> GetByCustomTemplateID_Chat(Int32 CustomTemplateID_Chat_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID_Chat = @id order by " + orderBy, new SqlParameter("@id", CustomTemplateID_Chat_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a CustomTemplateEntity
        public static List<DepartmentEntity> GetByCustomTemplateID_Ticket(Int32 CustomTemplateID_Ticket_In)
        {
            // Filters on CustomTemplateID_Ticket; rows saved with zero hold NULL and are not
            // returned for 0.
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID_Ticket = @id", new SqlParameter("@id", CustomTemplateID_Ticket_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a CustomTemplateEntity
        public static List<DepartmentEntity> GetByCustomTemplateID_Ticket(Int32 CustomTemplateID_Ticket_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID_Ticket = @id order by " + orderBy, new SqlParameter("@id", CustomTemplateID_Ticket_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a FileDirectoryEntity
        public static List<DepartmentEntity> GetByFileDirectoryID(Int32 FileDirectoryID_In)

        {
            // Filters on FileDirectoryID through the shared GetListFromQuery dispatch.
            return GetListFromQuery("select * from " + TableName + " where FileDirectoryID = @id", new SqlParameter("@id", FileDirectoryID_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a FileDirectoryEntity
        public static List<DepartmentEntity> GetByFileDirectoryID(Int32 FileDirectoryID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where FileDirectoryID = @id order by " + orderBy, new SqlParameter("@id", FileDirectoryID_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a LanguageEntity
        public static List<DepartmentEntity> GetByLanguageID(Int32 LanguageID_In)

        {
            // Filters on LanguageID; zero was written as NULL and so never matches.
            return GetListFromQuery("select * from " + TableName + " where LanguageID = @id", new SqlParameter("@id", LanguageID_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a LanguageEntity
        public static List<DepartmentEntity> GetByLanguageID(Int32 LanguageID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where LanguageID = @id order by " + orderBy, new SqlParameter("@id", LanguageID_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a RoleEntity
        public static List<DepartmentEntity> GetByTicketsRequireRole(Int16 TicketsRequireRole_In)

        {
            // Takes an Int16 to match the column's type; the value goes through a SqlParameter
            // like the other filters.
            return GetListFromQuery("select * from " + TableName + " where TicketsRequireRole = @id", new SqlParameter("@id", TicketsRequireRole_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a RoleEntity
        public static List<DepartmentEntity> GetByTicketsRequireRole(Int16 TicketsRequireRole_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where TicketsRequireRole = @id order by " + orderBy, new SqlParameter("@id", TicketsRequireRole_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a SmtpAccountEntity
        public static List<DepartmentEntity> GetBySmtpAccountID(Int32 SmtpAccountID_In)

        {
            // Filters on SmtpAccountID through the same query path as the other GetBy methods.
            return GetListFromQuery("select * from " + TableName + " where SmtpAccountID = @id", new SqlParameter("@id", SmtpAccountID_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a SmtpAccountEntity
        public static List<DepartmentEntity> GetBySmtpAccountID(Int32 SmtpAccountID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SmtpAccountID = @id order by " + orderBy, new SqlParameter("@id", SmtpAccountID_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a SurveyDefinitionEntity
        public static List<DepartmentEntity> GetBySurveyDefinitionIDAfterChat(Int32 SurveyDefinitionIDAfterChat_In)
        {
            // Filters on SurveyDefinitionIDAfterChat; a zero argument finds no rows, since zero
            // was stored as NULL.
            return GetListFromQuery("select * from " + TableName + " where SurveyDefinitionIDAfterChat = @id", new SqlParameter("@id", SurveyDefinitionIDAfterChat_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a SurveyDefinitionEntity
        public static List<DepartmentEntity> GetBySurveyDefinitionIDAfterChat(Int32 SurveyDefinitionIDAfterChat_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SurveyDefinitionIDAfterChat = @id order by " + orderBy, new SqlParameter("@id", SurveyDefinitionIDAfterChat_In));
        }			
        // Returns a collection of DepartmentEntity objects based on its relation to a SurveyDefinitionEntity
        public static List<DepartmentEntity> GetBySurveyDefinitionIDAfterTicket(Int32 SurveyDefinitionIDAfterTicket_In)
        {
            // Filters on SurveyDefinitionIDAfterTicket with the same rules as the chat survey
            // filter.
            return GetListFromQuery("select * from " + TableName + " where SurveyDefinitionIDAfterTicket = @id", new SqlParameter("@id", SurveyDefinitionIDAfterTicket_In));
        }
        // Returns a collection of DepartmentEntity objects based on its relation to a SurveyDefinitionEntity
        public static List<DepartmentEntity> GetBySurveyDefinitionIDAfterTicket(Int32 SurveyDefinitionIDAfterTicket_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where SurveyDefinitionIDAfterTicket = @id order by " + orderBy, new SqlParameter("@id", SurveyDefinitionIDAfterTicket_In));
        }			
        #endregion
    }
}
