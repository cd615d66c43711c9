using System;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data;         // For entire file, in case we are on MySQL Direct
using System.Diagnostics;
using System.Data.SqlClient;

namespace BridaNix.Data
{
	/// <summary>
	/// Represents an entity class that is an in-memory object equivalent of a database row.
	/// The <c>TicketEventLogEntityBase</c> class is designed to be a base class to the <see cref="TicketEventLogEntity"/> class
	/// which must be in the project.
	/// 
	/// Database Table/View: <c>[dbo].[tblTicketEventLogs]</c>
	/// </summary>
	/// <remarks>
	/// This contains the base code for working with non-view database entities. It is generated so that all
	/// of the save/load/etc can be done very quickly, and you can build extra revision-safe capabilities into the subclass.
	/// Instead of modifying this file, modify the sub-class.
	/// </remarks>
	[Serializable]
	public class TicketEventLogEntityBase : EntityBase
	{
		/// <summary>
		/// Key value that is stored as null in the database.
		/// </summary>
		public const int DBNOKEY = 0;

		#region Loadable Fields
		/// <summary>
		/// Returns false when one of the read methods has not been called. Clear also makes it return false.
		/// True when one of the read methods are called that succeeds.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Non-defined fields returned from a LoadBySql call, in a case-insensitive collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Table name for object, decorated with escape sequence
		/// </summary>
		public static string TableName
		{
			// The SQL Server name is bracketed and schema-qualified; the MySQL name is bare,
			// because MySQL does not accept square-bracket quoting. Both carry the same prefix, so
			// every query built from this property follows the configured database.
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "TicketEventLogs]";
				else
					return Constants.DBPrefix + "TicketEventLogs";
			}
		}



		/// <summary>
		/// Private member variable holding EventDateUTC instance. <seealso cref="EventDateUTC"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC = DateTime.MinValue;
		/// <summary>
		/// Specifies whether the value for the EventDateUTC field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC = false;
		/// <summary>
		/// EventDateUTC.
		/// - Part of the [dbo].[tblTicketEventLogs] (Primary Key).
		/// </summary>
		public DateTime EventDateUTC
		{
			[DebuggerStepThrough()]
			get { return _EventDateUTC; }
			[DebuggerStepThrough()]
			set
			{
				// The change flag is raised only when the value really differs. Assigning the
				// current value again leaves the flag as it was, so repeated identical sets do not
				// mark the field dirty.
				if (value != _EventDateUTC) 
					changeFlag_EventDateUTC = true;
				_EventDateUTC = value;
			}
		}

		/// <summary>
		/// Private member variable holding Uniquifier instance. <seealso cref="Uniquifier"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private short _Uniquifier = 0;
		/// <summary>
		/// Specifies whether the value for the Uniquifier field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Uniquifier = false;
		/// <summary>
		/// Uniquifier. This exists to make sure the table can handle entries that are logged very near to the same time
		/// every single time, without fail.
		/// - Part of the [dbo].[tblTicketEventLogs] (Primary Key).
		/// </summary>
		public short Uniquifier
		{
			[DebuggerStepThrough()]
			get { return _Uniquifier; }
			[DebuggerStepThrough()]
			set
			{
				// Uniquifier is one of four key parts. Two events with the same date, type and
				// ticket are told apart only by this value, so callers must give them different
				// uniquifiers.
				if (value != _Uniquifier) 
					changeFlag_Uniquifier = true;
				_Uniquifier = value;
			}
		}

		/// <summary>
		/// Private member variable holding EventTypeID instance. <seealso cref="EventTypeID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _EventTypeID = 0;
		/// <summary>
		/// Specifies whether the value for the EventTypeID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventTypeID = false;
		/// <summary>
		/// EventTypeID.
		/// - Part of the [dbo].[tblTicketEventLogs] (Primary Key).
		/// </summary>
		public int EventTypeID
		{
			[DebuggerStepThrough()]
			get { return _EventTypeID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _EventTypeID) 
					changeFlag_EventTypeID = true;
				_EventTypeID = value;
			}
		}

		/// <summary>
		/// Private member variable holding TicketID instance. <seealso cref="TicketID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID = 0;
		/// <summary>
		/// Specifies whether the value for the TicketID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID = false;
		/// <summary>
		/// TicketID.
		/// - Part of the [dbo].[tblTicketEventLogs] (Primary Key).
		/// </summary>
		public int TicketID
		{
			[DebuggerStepThrough()]
			get { return _TicketID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _TicketID) 
					changeFlag_TicketID = true;
				_TicketID = value;
			}
		}

		/// <summary>
		/// Private member variable holding UserIDTakingAction instance. <seealso cref="UserIDTakingAction"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserIDTakingAction = 0;
		/// <summary>
		/// Specifies whether the value for the UserIDTakingAction field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserIDTakingAction = false;
		/// <summary>
		/// UserIDTakingAction. UserID of the user taking the event action. (CAN BE NULL)
		/// </summary>
		public int UserIDTakingAction
		{
			[DebuggerStepThrough()]
			get { return _UserIDTakingAction; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _UserIDTakingAction) 
					changeFlag_UserIDTakingAction = true;
				_UserIDTakingAction = value;
			}
		}

		/// <summary>
		/// Private member variable holding InterfaceUsed instance. <seealso cref="InterfaceUsed"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _InterfaceUsed = 0;
		/// <summary>
		/// Specifies whether the value for the InterfaceUsed field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_InterfaceUsed = false;
		/// <summary>
		/// InterfaceUsed.
		/// </summary>
		public int InterfaceUsed
		{
			[DebuggerStepThrough()]
			get { return _InterfaceUsed; }
			[DebuggerStepThrough()]
			set
			{
				// InterfaceUsed, DepartmentID and GroupID have no zero-to-NULL mapping. A 0 here
				// is written to the database as the number 0.
				if (value != _InterfaceUsed) 
					changeFlag_InterfaceUsed = true;
				_InterfaceUsed = value;
			}
		}

		/// <summary>
		/// Private member variable holding DepartmentID instance. <seealso cref="DepartmentID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID = 0;
		/// <summary>
		/// Specifies whether the value for the DepartmentID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID = false;
		/// <summary>
		/// DepartmentID.
		/// </summary>
		public int DepartmentID
		{
			[DebuggerStepThrough()]
			get { return _DepartmentID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _DepartmentID) 
					changeFlag_DepartmentID = true;
				_DepartmentID = value;
			}
		}

		/// <summary>
		/// Private member variable holding GroupID instance. <seealso cref="GroupID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID = 0;
		/// <summary>
		/// Specifies whether the value for the GroupID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID = false;
		/// <summary>
		/// GroupID.
		/// </summary>
		public int GroupID
		{
			[DebuggerStepThrough()]
			get { return _GroupID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _GroupID) 
					changeFlag_GroupID = true;
				_GroupID = value;
			}
		}

		/// <summary>
		/// Private member variable holding UserID instance. <seealso cref="UserID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID = 0;
		/// <summary>
		/// Specifies whether the value for the UserID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;
		/// <summary>
		/// UserID. ID of the current assigned user in the event. (CAN BE NULL)
		/// </summary>
		public int UserID
		{
			[DebuggerStepThrough()]
			get { return _UserID; }
			[DebuggerStepThrough()]
			set
			{
				// Like UserIDTakingAction, a 0 in UserID is saved as NULL and read back as 0.
				if (value != _UserID) 
					changeFlag_UserID = true;
				_UserID = value;
			}
		}

		/// <summary>
		/// Private member variable holding TicketStatusID instance. <seealso cref="TicketStatusID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketStatusID = 0;
		/// <summary>
		/// Specifies whether the value for the TicketStatusID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketStatusID = false;
		/// <summary>
		/// TicketStatusID. Integer-based status ID (Open, Closed, etc)
		/// </summary>
		public int TicketStatusID
		{
			[DebuggerStepThrough()]
			get { return _TicketStatusID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _TicketStatusID) 
					changeFlag_TicketStatusID = true;
				_TicketStatusID = value;
			}
		}

		/// <summary>
		/// Private member variable holding TicketPriorityID instance. <seealso cref="TicketPriorityID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketPriorityID = 0;
		/// <summary>
		/// Specifies whether the value for the TicketPriorityID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketPriorityID = false;
		/// <summary>
		/// TicketPriorityID.
		/// </summary>
		public int TicketPriorityID
		{
			[DebuggerStepThrough()]
			get { return _TicketPriorityID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _TicketPriorityID) 
					changeFlag_TicketPriorityID = true;
				_TicketPriorityID = value;
			}
		}

		/// <summary>
		/// Private member variable holding TicketMessageID instance. <seealso cref="TicketMessageID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _TicketMessageID = 0;
		/// <summary>
		/// Specifies whether the value for the TicketMessageID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketMessageID = false;
		/// <summary>
		/// TicketMessageID. Used very specifically with the email processor for force-update relations between a message (sent) and its EventHistory). (CAN BE NULL)
		/// </summary>
		public long TicketMessageID
		{
			[DebuggerStepThrough()]
			get { return _TicketMessageID; }
			[DebuggerStepThrough()]
			set
			{
				// TicketMessageID is a long, unlike the other ids. The SQL Server read path casts
				// it with (long), so the column must come back as a 64-bit integer there.
				if (value != _TicketMessageID) 
					changeFlag_TicketMessageID = true;
				_TicketMessageID = value;
			}
		}

		/// <summary>
		/// Private member variable holding EmailAddressID instance. <seealso cref="EmailAddressID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _EmailAddressID = 0;
		/// <summary>
		/// Specifies whether the value for the EmailAddressID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EmailAddressID = false;
		/// <summary>
		/// EmailAddressID. ID of the email address to use when sending emails related to this EventHistory.
		/// </summary>
		public int EmailAddressID
		{
			[DebuggerStepThrough()]
			get { return _EmailAddressID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _EmailAddressID) 
					changeFlag_EmailAddressID = true;
				_EmailAddressID = value;
			}
		}

		/// <summary>
		/// Private member variable holding OldDepartmentID instance. <seealso cref="OldDepartmentID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _OldDepartmentID = 0;
		/// <summary>
		/// Specifies whether the value for the OldDepartmentID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldDepartmentID = false;
		/// <summary>
		/// OldDepartmentID.
		/// </summary>
		public int OldDepartmentID
		{
			[DebuggerStepThrough()]
			get { return _OldDepartmentID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _OldDepartmentID) 
					changeFlag_OldDepartmentID = true;
				_OldDepartmentID = value;
			}
		}

		/// <summary>
		/// Private member variable holding OldGroupID instance. <seealso cref="OldGroupID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _OldGroupID = 0;
		/// <summary>
		/// Specifies whether the value for the OldGroupID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldGroupID = false;
		/// <summary>
		/// OldGroupID.
		/// </summary>
		public int OldGroupID
		{
			[DebuggerStepThrough()]
			get { return _OldGroupID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _OldGroupID) 
					changeFlag_OldGroupID = true;
				_OldGroupID = value;
			}
		}

		/// <summary>
		/// Private member variable holding OldUserID instance. <seealso cref="OldUserID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _OldUserID = 0;
		/// <summary>
		/// Specifies whether the value for the OldUserID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldUserID = false;
		/// <summary>
		/// OldUserID. Previously assigned user in this event. (CAN BE NULL)
		/// </summary>
		public int OldUserID
		{
			[DebuggerStepThrough()]
			get { return _OldUserID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _OldUserID) 
					changeFlag_OldUserID = true;
				_OldUserID = value;
			}
		}

		/// <summary>
		/// Private member variable holding OldTicketStatusID instance. <seealso cref="OldTicketStatusID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _OldTicketStatusID = 0;
		/// <summary>
		/// Specifies whether the value for the OldTicketStatusID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldTicketStatusID = false;
		/// <summary>
		/// OldTicketStatusID.
		/// </summary>
		public int OldTicketStatusID
		{
			[DebuggerStepThrough()]
			get { return _OldTicketStatusID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _OldTicketStatusID) 
					changeFlag_OldTicketStatusID = true;
				_OldTicketStatusID = value;
			}
		}

		/// <summary>
		/// Private member variable holding OldTicketPriorityID instance. <seealso cref="OldTicketPriorityID"/>
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _OldTicketPriorityID = 0;
		/// <summary>
		/// Specifies whether the value for the OldTicketPriorityID field has changed sinced the last <see cref="Save"/> call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OldTicketPriorityID = false;
		/// <summary>
		/// OldTicketPriorityID.
		/// </summary>
		public int OldTicketPriorityID
		{
			[DebuggerStepThrough()]
			get { return _OldTicketPriorityID; }
			[DebuggerStepThrough()]
			set
			{
				if (value != _OldTicketPriorityID) 
					changeFlag_OldTicketPriorityID = true;
				_OldTicketPriorityID = value;
			}
		}
		#endregion
		
		#region Public Support Methods
    	// Get Column Names
        public static string GetColumnNames(string tableNameToUse)
        {
        	// Format to apply to each column in the table. We need to escape these so that we don't end up conflicting if a column
        	// has the same name as a protected keyword, or a database-reserved word.
            return string.Format("{0}[EventDateUTC],{0}[Uniquifier],{0}[EventTypeID],{0}[TicketID],{0}[UserIDTakingAction],{0}[InterfaceUsed],{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[TicketStatusID],{0}[TicketPriorityID],{0}[TicketMessageID],{0}[EmailAddressID],{0}[OldDepartmentID],{0}[OldGroupID],{0}[OldUserID],{0}[OldTicketStatusID],{0}[OldTicketPriorityID]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}
		
		// Custom Field
		/// <summary>
		/// Returns a custom field from a LoadFromSql() call. 
		/// </summary>
		/// <param name="fieldName">Name of the field</param>
		/// <returns>Object if found, or null.</returns>
		/// <remarks>Performed by making the field name case insensitive.</remarks>
		public object GetCustomField(string fieldName)
		{
			// The dictionary ignores case, so "Total" and "total" find the same entry. A missing
			// name gives null, which looks the same as a stored null.
			object oRV;
			htExtras.TryGetValue(fieldName, out oRV);
			return oRV;
		}

		/// <summary>
		/// Adds a custom field
		/// </summary>
		/// <param name="fieldName">Name of the field</param>
		/// <param name="fieldValue">Value of the field</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// An existing entry with the same name, in any letter case, is overwritten rather than
			// duplicated.
			htExtras[fieldName] = fieldValue;
		}

		// Clear
		/// <summary>
		/// Sets the <c>TicketEventLogEntityBase</c> object to default values defined by the schema
		/// or manually overridden in the subclass.  This does not affect the database in any way unless you call
		/// <see cref="Save"/>.
		/// </summary>
		public void Clear()
		{
			// Each reset goes through its property setter, which can raise change flags.
			// ClearChangedFlags runs afterwards so that a cleared object does not look dirty.
			EventDateUTC = DateTime.MinValue;
			Uniquifier = 0;
			EventTypeID = 0;
			TicketID = 0;
			UserIDTakingAction = 0;
			InterfaceUsed = 0;
			DepartmentID = 0;
			GroupID = 0;
			UserID = 0;
			TicketStatusID = 0;
			TicketPriorityID = 0;
			TicketMessageID = 0;
			EmailAddressID = 0;
			OldDepartmentID = 0;
			OldGroupID = 0;
			OldUserID = 0;
			OldTicketStatusID = 0;
			OldTicketPriorityID = 0;
			ClearChangedFlags();
			// Marking the row new means the next Save inserts instead of updating.
			IsNewRow = true;
		}
		
		// Clear Changed Flags
		/// <summary>
		/// This will clear all the <c>changeFlag</c> variables, and make them be false. 
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_EventDateUTC = false;
			changeFlag_Uniquifier = false;
			changeFlag_EventTypeID = false;
			changeFlag_TicketID = false;
			changeFlag_UserIDTakingAction = false;
			changeFlag_InterfaceUsed = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_UserID = false;
			changeFlag_TicketStatusID = false;
			changeFlag_TicketPriorityID = false;
			changeFlag_TicketMessageID = false;
			changeFlag_EmailAddressID = false;
			changeFlag_OldDepartmentID = false;
			changeFlag_OldGroupID = false;
			changeFlag_OldUserID = false;
			changeFlag_OldTicketStatusID = false;
			changeFlag_OldTicketPriorityID = false;
		}

        /// <summary>
        /// A null array adds nothing. Parameters are added in array order, so the caller's names
        /// must match the placeholders in the command text.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
			if (ps == null)
				return;

			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
        }
		#endregion
		
		#region Public SQLDelete
        /// <summary>
        /// Deletes the entity based on primary key.
        /// </summary>
        /// <remarks>This will also remove it from the database.</remarks>
        protected static void Delete(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int TicketID_In)
        {
     		// All four key columns must match for a row to be deleted. A key that matches no row
     		// deletes nothing and raises no error.
     		DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where EventDateUTC=@eventdateutc and Uniquifier=@uniquifier and EventTypeID=@eventtypeid and TicketID=@ticketid", 
     			new SqlParameter("@eventdateutc", EventDateUTC_In),
     			new SqlParameter("@uniquifier", Uniquifier_In),
     			new SqlParameter("@eventtypeid", EventTypeID_In),
     			new SqlParameter("@ticketid", TicketID_In));
        }
        #endregion
		
		#region Public Save
		/// <summary>
		/// Saves the object to the database.  Performs an insert or an update, and updates the database as applicable
		/// to match the entity.
		/// </summary>
		public virtual void Save()
        {
        	// The database call runs inside the impersonation scope, which is disposed when the
        	// block ends even if the save throws.
        	using (new DataLayerImpersonate())
        	{
	            if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
	            	Save_SQL();
	            else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
	            	Save_MySQLDirect();
	            
	        	// Flags are cleared only after the write returns. If the write throws, this line
	        	// is skipped and every flag keeps its value.
	        	ClearChangedFlags();
	        }
        }
        
		/// <summary>
		/// Saves the object to the database.  Performs an insert or an update, and updates the database as applicable
		/// to match the entity.
		/// </summary>
		protected void Save_SQL()
        {
        	// IsNewRow decides between insert and update. It is true after construction or Clear,
        	// and false after a successful load, FillRow or insert.
        	if (IsNewRow)
        	{
	        	// do insert
	            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([EventDateUTC], [Uniquifier], [EventTypeID], [TicketID], [UserIDTakingAction], [InterfaceUsed], [DepartmentID], [GroupID], [UserID], [TicketStatusID], [TicketPriorityID], [TicketMessageID], [EmailAddressID], [OldDepartmentID], [OldGroupID], [OldUserID], [OldTicketStatusID], [OldTicketPriorityID]) values (@EventDateUTC, @Uniquifier, @EventTypeID, @TicketID, @UserIDTakingAction, @InterfaceUsed, @DepartmentID, @GroupID, @UserID, @TicketStatusID, @TicketPriorityID, @TicketMessageID, @EmailAddressID, @OldDepartmentID, @OldGroupID, @OldUserID, @OldTicketStatusID, @OldTicketPriorityID)", 
	            	new SqlParameter("@EventDateUTC", EventDateUTC), 
					new SqlParameter("@Uniquifier", Uniquifier), 
					new SqlParameter("@EventTypeID", EventTypeID), 
					new SqlParameter("@TicketID", TicketID), 
					UserIDTakingAction == 0 ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction), 
					new SqlParameter("@InterfaceUsed", InterfaceUsed), 
					new SqlParameter("@DepartmentID", DepartmentID), 
					new SqlParameter("@GroupID", GroupID), 
					UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID), 
					TicketStatusID == 0 ? new SqlParameter("@TicketStatusID", DBNull.Value) : new SqlParameter("@TicketStatusID", TicketStatusID), 
					TicketPriorityID == 0 ? new SqlParameter("@TicketPriorityID", DBNull.Value) : new SqlParameter("@TicketPriorityID", TicketPriorityID), 
					TicketMessageID == 0 ? new SqlParameter("@TicketMessageID", DBNull.Value) : new SqlParameter("@TicketMessageID", TicketMessageID), 
					EmailAddressID == 0 ? new SqlParameter("@EmailAddressID", DBNull.Value) : new SqlParameter("@EmailAddressID", EmailAddressID), 
					OldDepartmentID == 0 ? new SqlParameter("@OldDepartmentID", DBNull.Value) : new SqlParameter("@OldDepartmentID", OldDepartmentID), 
					OldGroupID == 0 ? new SqlParameter("@OldGroupID", DBNull.Value) : new SqlParameter("@OldGroupID", OldGroupID), 
					OldUserID == 0 ? new SqlParameter("@OldUserID", DBNull.Value) : new SqlParameter("@OldUserID", OldUserID), 
					OldTicketStatusID == 0 ? new SqlParameter("@OldTicketStatusID", DBNull.Value) : new SqlParameter("@OldTicketStatusID", OldTicketStatusID), 
					OldTicketPriorityID == 0 ? new SqlParameter("@OldTicketPriorityID", DBNull.Value) : new SqlParameter("@OldTicketPriorityID", OldTicketPriorityID)
					);
	            // One Read is done and the reader is disposed in the finally block, which releases
	            // the connection the helper opened.
	            try { reader.Read(); } 
            	finally { if (reader != null) reader.Dispose(); }
            	
				// This is reached only if the insert did not throw. After a failed insert the row
				// stays new, so the next Save tries the insert again.
				IsNewRow = false;
        	}
            else
            {
	        	// do update
	            SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [UserIDTakingAction]=@UserIDTakingAction, [InterfaceUsed]=@InterfaceUsed, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [UserID]=@UserID, [TicketStatusID]=@TicketStatusID, [TicketPriorityID]=@TicketPriorityID, [TicketMessageID]=@TicketMessageID, [EmailAddressID]=@EmailAddressID, [OldDepartmentID]=@OldDepartmentID, [OldGroupID]=@OldGroupID, [OldUserID]=@OldUserID, [OldTicketStatusID]=@OldTicketStatusID, [OldTicketPriorityID]=@OldTicketPriorityID where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [TicketID] = @TicketID", 
					new SqlParameter("@EventDateUTC", EventDateUTC), 
					new SqlParameter("@Uniquifier", Uniquifier), 
					new SqlParameter("@EventTypeID", EventTypeID), 
					new SqlParameter("@TicketID", TicketID), 
					UserIDTakingAction == 0 ? new SqlParameter("@UserIDTakingAction", DBNull.Value) : new SqlParameter("@UserIDTakingAction", UserIDTakingAction), 
					new SqlParameter("@InterfaceUsed", InterfaceUsed), 
					new SqlParameter("@DepartmentID", DepartmentID), 
					new SqlParameter("@GroupID", GroupID), 
					UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID), 
					TicketStatusID == 0 ? new SqlParameter("@TicketStatusID", DBNull.Value) : new SqlParameter("@TicketStatusID", TicketStatusID), 
					TicketPriorityID == 0 ? new SqlParameter("@TicketPriorityID", DBNull.Value) : new SqlParameter("@TicketPriorityID", TicketPriorityID), 
					TicketMessageID == 0 ? new SqlParameter("@TicketMessageID", DBNull.Value) : new SqlParameter("@TicketMessageID", TicketMessageID), 
					EmailAddressID == 0 ? new SqlParameter("@EmailAddressID", DBNull.Value) : new SqlParameter("@EmailAddressID", EmailAddressID), 
					OldDepartmentID == 0 ? new SqlParameter("@OldDepartmentID", DBNull.Value) : new SqlParameter("@OldDepartmentID", OldDepartmentID), 
					OldGroupID == 0 ? new SqlParameter("@OldGroupID", DBNull.Value) : new SqlParameter("@OldGroupID", OldGroupID), 
					OldUserID == 0 ? new SqlParameter("@OldUserID", DBNull.Value) : new SqlParameter("@OldUserID", OldUserID), 
					OldTicketStatusID == 0 ? new SqlParameter("@OldTicketStatusID", DBNull.Value) : new SqlParameter("@OldTicketStatusID", OldTicketStatusID), 
					OldTicketPriorityID == 0 ? new SqlParameter("@OldTicketPriorityID", DBNull.Value) : new SqlParameter("@OldTicketPriorityID", OldTicketPriorityID));
            }
        }
        
		/// <summary>
		/// Saves the object to the database.  Performs an insert or an update, and updates the database as applicable
		/// to match the entity.
		/// </summary>
		protected void Save_MySQLDirect()
        {
        	// Both objects start as null, so the finally block disposes only what was actually
        	// created.
        	MySqlConnection conn = null;
        	MySqlCommand cmd = null;
        	try
        	{
	        	if (IsNewRow)
	        	{
					// Inserts through this path hold a process-wide lock for the whole time the
					// connection is open and the command runs. Updates do not take this lock.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
	
		        		cmd = new MySqlCommand("insert into " + TableName + " (EventDateUTC, Uniquifier, EventTypeID, TicketID, UserIDTakingAction, InterfaceUsed, DepartmentID, GroupID, UserID, TicketStatusID, TicketPriorityID, TicketMessageID, EmailAddressID, OldDepartmentID, OldGroupID, OldUserID, OldTicketStatusID, OldTicketPriorityID) values (@EventDateUTC, @Uniquifier, @EventTypeID, @TicketID, @UserIDTakingAction, @InterfaceUsed, @DepartmentID, @GroupID, @UserID, @TicketStatusID, @TicketPriorityID, @TicketMessageID, @EmailAddressID, @OldDepartmentID, @OldGroupID, @OldUserID, @OldTicketStatusID, @OldTicketPriorityID)", conn);
		            	cmd.CommandType = CommandType.Text;

						cmd.Parameters.Add("@EventDateUTC", EventDateUTC); 
						cmd.Parameters.Add("@Uniquifier", Uniquifier); 
						cmd.Parameters.Add("@EventTypeID", EventTypeID); 
						cmd.Parameters.Add("@TicketID", TicketID); 
						// The zero-to-DBNull choices mirror Save_SQL, so both databases store the
						// same NULLs for the same entity.
						if (UserIDTakingAction == 0) { cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value); } else { cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction); } 
						cmd.Parameters.Add("@InterfaceUsed", InterfaceUsed); 
						cmd.Parameters.Add("@DepartmentID", DepartmentID); 
						cmd.Parameters.Add("@GroupID", GroupID); 
						if (UserID == 0) { cmd.Parameters.Add("@UserID", DBNull.Value); } else { cmd.Parameters.Add("@UserID", UserID); } 
						if (TicketStatusID == 0) { cmd.Parameters.Add("@TicketStatusID", DBNull.Value); } else { cmd.Parameters.Add("@TicketStatusID", TicketStatusID); } 
						if (TicketPriorityID == 0) { cmd.Parameters.Add("@TicketPriorityID", DBNull.Value); } else { cmd.Parameters.Add("@TicketPriorityID", TicketPriorityID); } 
						if (TicketMessageID == 0) { cmd.Parameters.Add("@TicketMessageID", DBNull.Value); } else { cmd.Parameters.Add("@TicketMessageID", TicketMessageID); } 
						if (EmailAddressID == 0) { cmd.Parameters.Add("@EmailAddressID", DBNull.Value); } else { cmd.Parameters.Add("@EmailAddressID", EmailAddressID); } 
						if (OldDepartmentID == 0) { cmd.Parameters.Add("@OldDepartmentID", DBNull.Value); } else { cmd.Parameters.Add("@OldDepartmentID", OldDepartmentID); } 
						if (OldGroupID == 0) { cmd.Parameters.Add("@OldGroupID", DBNull.Value); } else { cmd.Parameters.Add("@OldGroupID", OldGroupID); } 
						if (OldUserID == 0) { cmd.Parameters.Add("@OldUserID", DBNull.Value); } else { cmd.Parameters.Add("@OldUserID", OldUserID); } 
						if (OldTicketStatusID == 0) { cmd.Parameters.Add("@OldTicketStatusID", DBNull.Value); } else { cmd.Parameters.Add("@OldTicketStatusID", OldTicketStatusID); } 
						if (OldTicketPriorityID == 0) { cmd.Parameters.Add("@OldTicketPriorityID", DBNull.Value); } else { cmd.Parameters.Add("@OldTicketPriorityID", OldTicketPriorityID); } 
						cmd.ExecuteNonQuery();
					}

					// Set outside the lock and only after ExecuteNonQuery returns without
					// throwing.
					IsNewRow = false;
				}
	            else
	            {
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
								
					cmd = new MySqlCommand("update " + TableName + " set UserIDTakingAction=@UserIDTakingAction, InterfaceUsed=@InterfaceUsed, DepartmentID=@DepartmentID, GroupID=@GroupID, UserID=@UserID, TicketStatusID=@TicketStatusID, TicketPriorityID=@TicketPriorityID, TicketMessageID=@TicketMessageID, EmailAddressID=@EmailAddressID, OldDepartmentID=@OldDepartmentID, OldGroupID=@OldGroupID, OldUserID=@OldUserID, OldTicketStatusID=@OldTicketStatusID, OldTicketPriorityID=@OldTicketPriorityID where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and TicketID = @TicketID", conn);
	            	cmd.CommandType = CommandType.Text;
					

					cmd.Parameters.Add("@EventDateUTC", EventDateUTC); 
					cmd.Parameters.Add("@Uniquifier", Uniquifier); 
					cmd.Parameters.Add("@EventTypeID", EventTypeID); 
					cmd.Parameters.Add("@TicketID", TicketID); 
					if (UserIDTakingAction == 0) { cmd.Parameters.Add("@UserIDTakingAction", DBNull.Value); } else { cmd.Parameters.Add("@UserIDTakingAction", UserIDTakingAction); } 
					cmd.Parameters.Add("@InterfaceUsed", InterfaceUsed); 
					cmd.Parameters.Add("@DepartmentID", DepartmentID); 
					cmd.Parameters.Add("@GroupID", GroupID); 
					if (UserID == 0) { cmd.Parameters.Add("@UserID", DBNull.Value); } else { cmd.Parameters.Add("@UserID", UserID); } 
					if (TicketStatusID == 0) { cmd.Parameters.Add("@TicketStatusID", DBNull.Value); } else { cmd.Parameters.Add("@TicketStatusID", TicketStatusID); } 
					if (TicketPriorityID == 0) { cmd.Parameters.Add("@TicketPriorityID", DBNull.Value); } else { cmd.Parameters.Add("@TicketPriorityID", TicketPriorityID); } 
					if (TicketMessageID == 0) { cmd.Parameters.Add("@TicketMessageID", DBNull.Value); } else { cmd.Parameters.Add("@TicketMessageID", TicketMessageID); } 
					if (EmailAddressID == 0) { cmd.Parameters.Add("@EmailAddressID", DBNull.Value); } else { cmd.Parameters.Add("@EmailAddressID", EmailAddressID); } 
					if (OldDepartmentID == 0) { cmd.Parameters.Add("@OldDepartmentID", DBNull.Value); } else { cmd.Parameters.Add("@OldDepartmentID", OldDepartmentID); } 
					if (OldGroupID == 0) { cmd.Parameters.Add("@OldGroupID", DBNull.Value); } else { cmd.Parameters.Add("@OldGroupID", OldGroupID); } 
					if (OldUserID == 0) { cmd.Parameters.Add("@OldUserID", DBNull.Value); } else { cmd.Parameters.Add("@OldUserID", OldUserID); } 
					if (OldTicketStatusID == 0) { cmd.Parameters.Add("@OldTicketStatusID", DBNull.Value); } else { cmd.Parameters.Add("@OldTicketStatusID", OldTicketStatusID); } 
					if (OldTicketPriorityID == 0) { cmd.Parameters.Add("@OldTicketPriorityID", DBNull.Value); } else { cmd.Parameters.Add("@OldTicketPriorityID", OldTicketPriorityID); } 
					cmd.ExecuteNonQuery();
	            }
			}
			finally
			{
				// Cleanup runs on both the insert and update paths and when they fail: the command
				// is disposed first, then the connection is closed and disposed.
				if (cmd != null)
					cmd.Dispose();

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
        }
        #endregion
        
        #region Public Load
		/// <summary>
		/// Loads the entity from the database.  
		/// </summary>
		/// <returns>true for success, false for failure</returns>
		private bool Load(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int TicketID_In)
       	{
       		// Stays false if the configured type is neither SqlServer nor MySQLDirect, so Get then
       		// returns null.
       		bool bRV = false;
        	using (new DataLayerImpersonate())
        	{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					bRV = Load_SQL(EventDateUTC_In, Uniquifier_In, EventTypeID_In, TicketID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					bRV = Load_MySQLDirect(EventDateUTC_In, Uniquifier_In, EventTypeID_In, TicketID_In);
			}

			// Change flags are cleared whether or not a row was found. On a miss the field values
			// are left as they were before the call.
			ClearChangedFlags();
			return bRV;
        }

		/// <summary>
		/// Loads the entity from the database.  
		/// </summary>
		/// <returns>true for success, false for failure</returns>
        private bool Load_SQL(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int TicketID_In)
        {
            SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [EventDateUTC] = @EventDateUTC and [Uniquifier] = @Uniquifier and [EventTypeID] = @EventTypeID and [TicketID] = @TicketID",
				new SqlParameter("@EventDateUTC", EventDateUTC_In), 
				new SqlParameter("@Uniquifier", Uniquifier_In), 
				new SqlParameter("@EventTypeID", EventTypeID_In), 
				new SqlParameter("@TicketID", TicketID_In));

			try 
			{
				// No matching row means the entity is left unchanged and false is returned.
				if (!reader.Read())
					return false;

				// Clear, in case more than one row is returned erroneously
				Clear();

				// fill all fields
				FillRow(reader);
			}
			finally
			{
				if (reader != null)
					reader.Dispose();
			}
			
			return true;
        }

		/// <summary>
		/// Loads the entity from the database.  
		/// </summary>
		/// <returns>true for success, false for failure</returns>
        private bool Load_MySQLDirect(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int TicketID_In)
{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				
				cmd = new MySqlCommand("select * from " + TableName + " where EventDateUTC = @EventDateUTC and Uniquifier = @Uniquifier and EventTypeID = @EventTypeID and TicketID = @TicketID", conn);
            	cmd.CommandType = CommandType.Text;
					
				FillMySQLParams(cmd,
					new MySqlParameter("@EventDateUTC", EventDateUTC_In),
					new MySqlParameter("@Uniquifier", Uniquifier_In),
					new MySqlParameter("@EventTypeID", EventTypeID_In),
					new MySqlParameter("@TicketID", TicketID_In));

				reader = cmd.ExecuteReader();
				// A null reader counts as not found, the same as an empty result.
				if (reader == null || !reader.Read())
					return false;
				
				// Clear, in case more than one row is returned erroneously
				Clear();

				// fill all fields
				FillRow(reader);
			}
			finally
			{
				// Cleanup order is reader, then command, then connection, because the reader needs
				// the open connection until it is closed.
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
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
        #endregion
        
        #region Public Load Methods
		/// <summary>
		/// Retrieves a TicketEventLogEntity by primary key.
		/// </summary>
		/// <param name="EventDateUTC_In">EventDateUTC</param>
		/// <param name="Uniquifier_In">Uniquifier</param>
		/// <param name="EventTypeID_In">EventTypeID</param>
		/// <param name="TicketID_In">TicketID</param>
		/// <returns>filled instance, or null if it does not exist</returns>
		public static TicketEventLogEntity Get(DateTime EventDateUTC_In, short Uniquifier_In, int EventTypeID_In, int TicketID_In)
		{
			// A fresh entity loads itself. On a miss the caller gets null, never an empty entity.
			TicketEventLogEntity Item = new TicketEventLogEntity();
			bool bRV = Item.Load(EventDateUTC_In, Uniquifier_In, EventTypeID_In, TicketID_In);
			if (!bRV)
				Item = null;
			
			return Item;
		}

		/// <summary>
		/// Fills all the values on this row/object with the contents of a SqlDataReader.
		/// </summary>
		/// <param name="reader">reader from an SP that returns rows from our table.</param>
		public void FillRow(IDataReader reader)
		{
			// On MySQL every column allows DBNull and goes through Convert, so the provider may
			// return a different numeric width, such as a long for an int column, and still
			// convert. The SQL Server branch below uses exact casts instead.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object RReader;
				RReader = reader["EventDateUTC"];
				if (RReader == DBNull.Value)
					EventDateUTC = DateTime.MinValue;
				else
					EventDateUTC = (DateTime)RReader;

				RReader = reader["Uniquifier"];
				if (RReader == DBNull.Value)
					Uniquifier = 0;
				else
					Uniquifier = Convert.ToInt16(RReader);

				RReader = reader["EventTypeID"];
				if (RReader == DBNull.Value)
					EventTypeID = 0;
				else
					EventTypeID = Convert.ToInt32(RReader);

				RReader = reader["TicketID"];
				if (RReader == DBNull.Value)
					TicketID = 0;
				else
					TicketID = Convert.ToInt32(RReader);

				RReader = reader["UserIDTakingAction"];
				if (RReader == DBNull.Value)
					UserIDTakingAction = 0;
				else
					UserIDTakingAction = Convert.ToInt32(RReader);

				RReader = reader["InterfaceUsed"];
				if (RReader == DBNull.Value)
					InterfaceUsed = 0;
				else
					InterfaceUsed = Convert.ToInt32(RReader);

				RReader = reader["DepartmentID"];
				if (RReader == DBNull.Value)
					DepartmentID = 0;
				else
					DepartmentID = Convert.ToInt32(RReader);

				RReader = reader["GroupID"];
				if (RReader == DBNull.Value)
					GroupID = 0;
				else
					GroupID = Convert.ToInt32(RReader);

				RReader = reader["UserID"];
				if (RReader == DBNull.Value)
					UserID = 0;
				else
					UserID = Convert.ToInt32(RReader);

				RReader = reader["TicketStatusID"];
				if (RReader == DBNull.Value)
					TicketStatusID = 0;
				else
					TicketStatusID = Convert.ToInt32(RReader);

				RReader = reader["TicketPriorityID"];
				if (RReader == DBNull.Value)
					TicketPriorityID = 0;
				else
					TicketPriorityID = Convert.ToInt32(RReader);

				RReader = reader["TicketMessageID"];
				if (RReader == DBNull.Value)
					TicketMessageID = 0;
				else
					TicketMessageID = Convert.ToInt64(RReader);

				RReader = reader["EmailAddressID"];
				if (RReader == DBNull.Value)
					EmailAddressID = 0;
				else
					EmailAddressID = Convert.ToInt32(RReader);

				RReader = reader["OldDepartmentID"];
				if (RReader == DBNull.Value)
					OldDepartmentID = 0;
				else
					OldDepartmentID = Convert.ToInt32(RReader);

				RReader = reader["OldGroupID"];
				if (RReader == DBNull.Value)
					OldGroupID = 0;
				else
					OldGroupID = Convert.ToInt32(RReader);

				RReader = reader["OldUserID"];
				if (RReader == DBNull.Value)
					OldUserID = 0;
				else
					OldUserID = Convert.ToInt32(RReader);

				RReader = reader["OldTicketStatusID"];
				if (RReader == DBNull.Value)
					OldTicketStatusID = 0;
				else
					OldTicketStatusID = Convert.ToInt32(RReader);

				RReader = reader["OldTicketPriorityID"];
				if (RReader == DBNull.Value)
					OldTicketPriorityID = 0;
				else
					OldTicketPriorityID = Convert.ToInt32(RReader);
			}
			else	// MS SQL
			{
				// These casts need the SQL Server column types to match exactly: datetime,
				// smallint, int. They have no DBNull check, so a NULL or a differently typed value
				// in a key column throws InvalidCastException.
				EventDateUTC = (DateTime)reader["EventDateUTC"];
				Uniquifier = (short)reader["Uniquifier"];
				EventTypeID = (int)reader["EventTypeID"];
				TicketID = (int)reader["TicketID"];
				object RReader;
				RReader = reader["UserIDTakingAction"];
				if (RReader == DBNull.Value)
					UserIDTakingAction = 0;
				else
					UserIDTakingAction = (int)RReader;

				// InterfaceUsed, DepartmentID and GroupID are read without a DBNull check on SQL
				// Server, so these columns must not be NULL there.
				InterfaceUsed = (int)reader["InterfaceUsed"];
				DepartmentID = (int)reader["DepartmentID"];
				GroupID = (int)reader["GroupID"];
				RReader = reader["UserID"];
				if (RReader == DBNull.Value)
					UserID = 0;
				else
					UserID = (int)RReader;

				RReader = reader["TicketStatusID"];
				if (RReader == DBNull.Value)
					TicketStatusID = 0;
				else
					TicketStatusID = (int)RReader;

				RReader = reader["TicketPriorityID"];
				if (RReader == DBNull.Value)
					TicketPriorityID = 0;
				else
					TicketPriorityID = (int)RReader;

				RReader = reader["TicketMessageID"];
				if (RReader == DBNull.Value)
					TicketMessageID = 0;
				else
					TicketMessageID = (long)RReader;

				RReader = reader["EmailAddressID"];
				if (RReader == DBNull.Value)
					EmailAddressID = 0;
				else
					EmailAddressID = (int)RReader;

				RReader = reader["OldDepartmentID"];
				if (RReader == DBNull.Value)
					OldDepartmentID = 0;
				else
					OldDepartmentID = (int)RReader;

				RReader = reader["OldGroupID"];
				if (RReader == DBNull.Value)
					OldGroupID = 0;
				else
					OldGroupID = (int)RReader;

				RReader = reader["OldUserID"];
				if (RReader == DBNull.Value)
					OldUserID = 0;
				else
					OldUserID = (int)RReader;

				RReader = reader["OldTicketStatusID"];
				if (RReader == DBNull.Value)
					OldTicketStatusID = 0;
				else
					OldTicketStatusID = (int)RReader;

				RReader = reader["OldTicketPriorityID"];
				if (RReader == DBNull.Value)
					OldTicketPriorityID = 0;
				else
					OldTicketPriorityID = (int)RReader;
			}

			// Setup
			IsNewRow = false;
			// A filled row counts as already stored and unchanged. Saving it without edits runs an
			// update with the same values.
			ClearChangedFlags();
		}
		#endregion
		
		#region Extended Data Getters

		#region GetListFromQuery
		/// <summary>
		/// Gets a list of TicketEventLogEntity objects.
		/// </summary>
		/// <param name="query">The query to run to populate the data.</param>
		/// <param name="parameters">The parameters to the query.</param>
		/// <returns>Populated list</returns>
		public new static List<TicketEventLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketEventLogEntity> myReturn;
			
			using (new DataLayerImpersonate())
			{
				// Anything other than MySQLDirect goes to the SQL Server path. No extras are
				// requested, so htExtras stays empty for these items.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					myReturn = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
					myReturn = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			
			return myReturn;
		}

		/// <summary>
		/// Gets a list of TicketEventLogEntity objects <b>using SqlDataReader.</b>
		/// </summary>
		/// <param name="query">The query to run to populate the data.</param>
		/// <param name="extras">Array of strings specifying extra columns selected in a query that don't match the members</param>
		/// <param name="parameters">The parameters to the query.</param>
		/// <returns>Populated list</returns>
		/// <remarks>If the query returns a member column, that member will be set, rather than 
		/// added to the custom <c>htExtras</c> container.</remarks>
		public static List<TicketEventLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketEventLogEntity> Items = new List<TicketEventLogEntity>();
			// The using block disposes the reader even if FillRow or an extras lookup throws. In
			// that case the list built so far is discarded.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					TicketEventLogEntity Item = new TicketEventLogEntity();
					// FillRow reads every member column by name, so the query must return all of
					// them, for example with select *. A missing column makes the reader indexer
					// throw.
					Item.FillRow(reader);

					//Handle Extras
					foreach (string extra in extras)
						Item.htExtras[extra] = reader[extra];

					Items.Add(Item);
				}
			}
			
			return Items;
		}

		/// <summary>
		/// Gets a list of TicketEventLogEntity objects <b>using MySQL.</b>
		/// </summary>
		/// <param name="query">The query to run to populate the data.</param>
		/// <param name="extras">Array of strings specifying extra columns selected in a query that don't match the members</param>
		/// <param name="parameters">The parameters to the query.</param>
		/// <returns>Populated list</returns>
		/// <remarks>If the query returns a member column, that member will be set, rather than 
		/// added to the custom <c>htExtras</c> container.</remarks>
		public static List<TicketEventLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketEventLogEntity> Items = new List<TicketEventLogEntity>();

			// The query and the SqlParameters are converted to their MySQL form before execution.
			// Callers always pass SqlParameter, whichever database is in use.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData prep = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				
				cmd = new MySqlCommand(prep.query, conn);
            	cmd.CommandType = CommandType.Text;
					
				FillMySQLParams(cmd, prep.parameters);

				reader = cmd.ExecuteReader();
				
				// Rows are handled in the order the query returns them. Without an order by clause
				// in the query, that order is not fixed.
				while (reader.Read())
				{
					TicketEventLogEntity Item = new TicketEventLogEntity();
					Item.FillRow(reader);

					//Handle Extras
					foreach (string extra in extras)
						Item.htExtras[extra] = reader[extra];

					Items.Add(Item);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				
				if (cmd != null)
					cmd.Dispose();

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			
			return Items;
		}
		#endregion
		
		#region GetListFromQueryWithCustomFields
		/// <summary>
		/// Gets a list of TicketEventLogEntity objects.
		/// </summary>
		/// <param name="query">The query to run to populate the data.</param>
		/// <param name="parameters">The parameters to the query.</param>
		/// <param name="extras">Array of strings specifying extra columns selected in a query that don't match the members</param>
		/// <returns>Populated list</returns>
		/// <remarks>If the query returns a member column, that member will be set, rather than 
		/// added to the custom <c>htExtras</c> container.</remarks>
		public static List<TicketEventLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				// Dispatch matches GetListFromQuery: only MySQLDirect is special-cased, and every
				// other type uses SQL Server.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return GetListFromQuery_MySQLDirect(query, extras, parameters);
					default:
						return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}
		#endregion

		#region GetItemFromQuery
		/// <summary>
		/// Gets a single TicketEventLogEntity instance, returning only the first item, if returned.
		/// </summary>
		/// <param name="query">The query to run to grab an item.</param>
		/// <param name="parameters">The parameters to the query</param>
		/// <returns>TicketEventLogEntity object, or null if none is found.</returns>
		public new static TicketEventLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts empty, so for a database type matching neither case the method returns null
			// rather than failing.
			List<TicketEventLogEntity> items = new List<TicketEventLogEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						// The whole result is loaded and only the first item is kept, so the query
						// should limit its own rows when it could return many.
						items = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			
			if (items.Count == 0)
				return null;
			
			// Without an order by clause in the query, which row comes first is not defined.
			return items[0];
		}
		#endregion

		#region Get All / ByPage
		/// <summary>
		/// Gets all entries in this class, in an IEnumerable for working with
		/// </summary>
		/// <returns>IEnumerable with the results</returns>
		public new static List<TicketEventLogEntity> GetAll()
		{
			// A null order clause means no order by is added at all.
			return GetAll(null);
		}

		/// <summary>
		/// Gets all entries in this class, in an IEnumerable for working with, ordered by
		/// a given column
		/// </summary>
		/// <param name="orderby">Column to order by (asc)</param>
		/// <returns>IList with the results</returns>
		public new static List<TicketEventLogEntity> GetAll(string orderby)
		{
			string sOrderBy = "";
			// orderby is appended verbatim after "order by", so it must be a valid order-clause
			// fragment, such as "TicketID desc".
			if (!string.IsNullOrEmpty(orderby))
				sOrderBy = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + sOrderBy);
		}
		
		/// <summary>
		/// <b>Warning, for SPECIALIZED use only, use GetListFromRange or GetListFromSkip instead.</b>
		/// <para/>
		/// Performs paging by using a select/from/orderby/where and a page and pagesize. The return list is always ordered, always
		/// has a total ROW_NUMBER column added to it, and only the appropriate rows are returned.  This differs from Range and Skip because
		/// Range only returns a range of items, but you don't get the total number of items in the database, too.
		/// </summary>
		/// <param name="pageindex">Page Index (zero based)</param>
		/// <param name="pagesize">Number of entries per page</param>
		/// <param name="select">Select columns list, such as "col1, col2, col3"</param>
		/// <param name="from">From/join clause, such as "Table1 inner join table2 on Table1.Table1ID=table2.ID"</param>
		/// <param name="orderby">Column to order by.  This column must exist in the query results, and is required or an exception is thrown</param>
		/// <param name="where">Optional where clause, can be empty for none.</param>
		/// <param name="totalItems">The total number of items in the query across all pages</param>
		/// <param name="parms">Optional SQL Params to add for parameterized queries</param>
		public static List<TicketEventLogEntity> GetListByPage(int pageindex, int pagesize, 
			string select, string from, string orderby, string where, out int totalItems,
			params SqlParameter[] parms)
		{
			// The page index becomes a row offset. Example: pageindex 2 with pagesize 10 gives
			// skip 20 and take 10, which is rows 21 to 30. The product must fit in an int.
			return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// <b>Warning, for SPECIALIZED use only, use GetListFromRange or GetListFromSkip instead.</b>
		/// <para/>
		/// Performs paging by using a select/from/orderby/where and a range.  The return list is always ordered, always
		/// has a total ROW_NUMBER column added to it, and only the appropriate rows are returned.  This differs from Range and Skip because
		/// Range only returns a range of items, but you don't get the total number of items in the database, too.
		/// <para/>
		/// Note that skip in this case is the number of rows to skip (not the page number).  So, to get a page with 5 pages at
		/// 10 per page, you want to use skip of 40 (ski'ing 40 items), and take 10.  
		/// </summary>
		/// <param name="skip">Number of rows to skip (skip 40 for 5th page at 10 per page)</param>
		/// <param name="take">Number of entries to return (10 per page)</param>
		/// <param name="select">Select columns list, such as "col1, col2, col3"</param>
		/// <param name="from">From/join clause, such as "Table1 inner join table2 on Table1.Table1ID=table2.ID"</param>
		/// <param name="orderby">Column to order by.  This column must exist in the query results, and is required or an exception is thrown</param>
		/// <param name="where">Optional where clause, can be empty for none.</param>
		/// <param name="totalItems">The total number of items in the query across all pages</param>
		/// <param name="parms">Optional SQL Params to add for parameterized queries</param>
		public static List<TicketEventLogEntity> GetListByRange(int skip, int take,
			string select, string from, string orderby, string where, out int totalItems,
			params SqlParameter[] parms)
		{
			// totalItems is set to 0 first so that every return, including the early empty one
			// below, leaves it assigned.
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// The caller's parameters are copied once and reused by both the count query and the
			// data query, so both must accept the same parameter set.
			List<SqlParameter> ps = new List<SqlParameter>(parms);

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// from and select are inserted as raw SQL. The where text, when given, is added after
			// "where".
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			
			// Convert the query to a ranged version if we know how for this database
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			// An empty result means the database has no ranged form, and the code falls back to
			// paging in memory below.
			if (!string.IsNullOrEmpty(query))
			{
				// Get total item count
				sb.Length = 0;
				// The count uses the same from and where as the page query, so totalItems counts
				// all matching rows, not just the rows in this page.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);

				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), ps.ToArray());
				return GetListFromQuery(query, ps.ToArray());
			}
	
			// Doesn't support ranged query, so use our in-memory conversion engine
			// Build query, get list by executing it
			sb.Length = 0;
			// Fallback path: every matching row is loaded in full, then cut in memory. On large
			// tables this costs a full read.
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);

			List<TicketEventLogEntity> q = new List<TicketEventLogEntity>(GetListFromQuery(sb.ToString(), ps.ToArray()));

			// If invalid requested range, return empty list
			int skipIndex = skip;
			// An offset at or past the end gives an empty list, and totalItems stays 0 in this
			// case even when rows exist.
			if (skipIndex >= q.Count)
				return new List<TicketEventLogEntity>();

			// Clamp take to take only remainder, not full amount
			int takeClamped = Math.Min(take, (q.Count - skipIndex));

			// Add selected range to return list
			List<TicketEventLogEntity> subq = new List<TicketEventLogEntity>();
			// A negative take would make GetRange throw, so take must be zero or more.
			subq.AddRange(q.GetRange(skipIndex, takeClamped));

			// Here totalItems is the full row count before slicing, 25 in the example above.
			totalItems = q.Count;
			return subq;
		}
		#endregion

		#region GetByEmailAddressID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its EmailAddressID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByEmailAddressID(int EmailAddressID_In)
		{
			// Passing 0 matches only stored zeros, never NULL. A property value of 0 was saved as
			// NULL, so those rows are not found by id 0.
			return GetListFromQuery("select * from " + TableName + " where EmailAddressID = @id", new SqlParameter("@id", EmailAddressID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its EmailAddressID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByEmailAddressID(int EmailAddressID_In, string orderBy)
		{
			// orderBy is appended verbatim, and an empty value leaves "order by" with nothing
			// after it. Callers must pass a real column expression.
			return GetListFromQuery("select * from " + TableName + " where EmailAddressID = @id order by " + orderBy, new SqlParameter("@id", EmailAddressID_In));
		}
		#endregion

		#region GetByEventTypeID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its EventTypeID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByEventTypeID(int EventTypeID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id", new SqlParameter("@id", EventTypeID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its EventTypeID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByEventTypeID(int EventTypeID_In, string orderBy)
		{
			// The same verbatim order-by rule applies to every two-argument GetBy overload in this
			// file.
			return GetListFromQuery("select * from " + TableName + " where EventTypeID = @id order by " + orderBy, new SqlParameter("@id", EventTypeID_In));
		}
		#endregion

		#region GetByTicketMessageID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketMessageID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketMessageID(long TicketMessageID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketMessageID = @id", new SqlParameter("@id", TicketMessageID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketMessageID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketMessageID(long TicketMessageID_In, string orderBy)
		{
			// TicketMessageID is bound as a long, which matches the column's 64-bit type.
			return GetListFromQuery("select * from " + TableName + " where TicketMessageID = @id order by " + orderBy, new SqlParameter("@id", TicketMessageID_In));
		}
		#endregion

		#region GetByTicketPriorityID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketPriorityID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketPriorityID(int TicketPriorityID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketPriorityID = @id", new SqlParameter("@id", TicketPriorityID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketPriorityID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketPriorityID(int TicketPriorityID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketPriorityID = @id order by " + orderBy, new SqlParameter("@id", TicketPriorityID_In));
		}
		#endregion

		#region GetByOldTicketPriorityID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its OldTicketPriorityID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByOldTicketPriorityID(int OldTicketPriorityID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where OldTicketPriorityID = @id", new SqlParameter("@id", OldTicketPriorityID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its OldTicketPriorityID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByOldTicketPriorityID(int OldTicketPriorityID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where OldTicketPriorityID = @id order by " + orderBy, new SqlParameter("@id", OldTicketPriorityID_In));
		}
		#endregion

		#region GetByTicketID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketID(int TicketID_In)
		{
			// TicketID is only part of the key, so this returns every event for the ticket.
			// Results are unordered unless the overload with orderBy is used.
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketID(int TicketID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));
		}
		#endregion

		#region GetByTicketStatusID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketStatusID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketStatusID(int TicketStatusID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketStatusID = @id", new SqlParameter("@id", TicketStatusID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its TicketStatusID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByTicketStatusID(int TicketStatusID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketStatusID = @id order by " + orderBy, new SqlParameter("@id", TicketStatusID_In));
		}
		#endregion

		#region GetByOldTicketStatusID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its OldTicketStatusID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByOldTicketStatusID(int OldTicketStatusID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where OldTicketStatusID = @id", new SqlParameter("@id", OldTicketStatusID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its OldTicketStatusID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByOldTicketStatusID(int OldTicketStatusID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where OldTicketStatusID = @id order by " + orderBy, new SqlParameter("@id", OldTicketStatusID_In));
		}
		#endregion

		#region GetByUserIDTakingAction
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its UserIDTakingAction.
		/// </summary>
		public static List<TicketEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In)
		{
			// Rows saved with UserIDTakingAction 0 hold NULL, so they cannot be found through this
			// method with id 0.
			return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id", new SqlParameter("@id", UserIDTakingAction_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its UserIDTakingAction.
		/// </summary>
		public static List<TicketEventLogEntity> GetByUserIDTakingAction(int UserIDTakingAction_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserIDTakingAction = @id order by " + orderBy, new SqlParameter("@id", UserIDTakingAction_In));
		}
		#endregion

		#region GetByUserID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its UserID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByUserID(int UserID_In)
		{
			// The same holds for UserID: a value of 0 was saved as NULL and will not match.
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its UserID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByUserID(int UserID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
		}
		#endregion

		#region GetByOldUserID
		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its OldUserID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByOldUserID(int OldUserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where OldUserID = @id", new SqlParameter("@id", OldUserID_In));
		}

		/// <summary>
		/// Gets a list of <see cref="TicketEventLogEntity"/> items for its OldUserID.
		/// </summary>
		public static List<TicketEventLogEntity> GetByOldUserID(int OldUserID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where OldUserID = @id order by " + orderBy, new SqlParameter("@id", OldUserID_In));
		}
		#endregion		
		#endregion
	}
}
