/*
 * Maps one row of the prefixed Tickets table onto an object and moves it to and from the database,
 * either on SQL Server through SqlHelper or on MySQL through the CoreLab provider. The backend is
 * picked at each call from DataLayerGenerator_Settings.type. Every property setter raises its own
 * change flag, and Save, Load, FillRow and Clear reset those flags once the object matches its
 * stored or empty state. IsNewRow decides whether Save inserts a row and reads back the generated
 * TicketID, or updates the row that has that TicketID. The static query helpers run caller SQL
 * written with SqlParameter objects, converting them for MySQL, and turn each result row into a
 * TicketEntity through FillRow.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// The instance state is the twenty-three column values, one change flag per column, IsNewRow
	/// and the htExtras bag of extra columns. The static members build SQL against TableName and
	/// hand back TicketEntity objects filled by FillRow.
	/// </summary>
	[Serializable]
	public class TicketEntityBase : EntityBase
	{
		#region Constants

		/// <summary>
		/// Equals the TicketID held after construction or Clear, so a zero id marks an entity that
		/// has no row yet.
		/// </summary>
		public const int DBNOKEY = 0;

		#endregion Constants
		
		#region Public Properties
		
		/// <summary>
		/// Column names of the table, for building queries against it
		/// </summary>
		public static class _FieldNames
		{
			/// <summary>
			/// Only some of the columns have a constant here. GetColumnNames, the insert and update
			/// text in Save_SQL and Save_MySQLDirect, and FillRow each spell out all twenty-three
			/// columns, so renaming or adding a column means editing each of those places.
			/// </summary>
			public const string TicketID = "TicketID";
			public const string DateOpenedUTC = "DateOpenedUTC";
			public const string IdleStartTimeUTC = "IdleStartTimeUTC";
			public const string ReplyCountIn = "ReplyCountIn";
			public const string ReplyCountOut = "ReplyCountOut";
		}

		/// <summary>
		/// Computed on every access, so a change to the backend setting or to Constants.DBPrefix
		/// takes effect on the next query. For example, with prefix "hd_" SQL Server gets
		/// "[dbo].[hd_Tickets]" and any other backend gets "hd_Tickets".
		/// </summary>
		public static string TableName
		{
			get 
			{
				// This reads IsSqlServer, while Save, Load and the list methods branch on
				// DataLayerGenerator_Settings.type, so the two settings must agree for the table
				// name to match the dialect of the query.
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "Tickets]";
				}
				else
				{
					return Constants.DBPrefix + "Tickets";
				}
			}
		}
		
		/// <summary>
		/// Every column follows the same pattern: a private backing field, a property whose setter
		/// raises changeFlag_&lt;column&gt; when the new value differs, and the protected flag
		/// itself, which derived classes can read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID;
		public int TicketID
		{
			[DebuggerStepThrough]
			get { return this._TicketID; }
			[DebuggerStepThrough]
			set 
			{
				// The flag is only ever set here and only cleared by ClearChangedFlags. Setting
				// TicketID from 5 to 7 and back to 5 therefore leaves the flag true even though
				// the value ends where it started.
				if (value != this._TicketID)
				{
					changeFlag_TicketID = true;
				}
				this._TicketID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _TicketNumber = string.Empty;
		public string TicketNumber
		{
			[DebuggerStepThrough]
			get { return this._TicketNumber; }
			[DebuggerStepThrough]
			set 
			{
				// The extra check on the flag gives the same result as the other setters: once the
				// flag is true it stays true until ClearChangedFlags. String comparison is by
				// value, so assigning an equal string raises no flag.
				if (!changeFlag_TicketNumber && value != this._TicketNumber)
				{
					changeFlag_TicketNumber = true;
				}
				this._TicketNumber = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketNumber;

		/// <summary>
		/// Both save paths send DateOpenedUTC exactly as held, with no NULL mapping. The default
		/// MinValue is therefore written as a real date unless a value is set first.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateOpenedUTC = DateTime.MinValue;
		public DateTime DateOpenedUTC
		{
			[DebuggerStepThrough]
			get { return this._DateOpenedUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._DateOpenedUTC)
				{
					changeFlag_DateOpenedUTC = true;
				}
				this._DateOpenedUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateOpenedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketPriorityID;
		public int TicketPriorityID
		{
			[DebuggerStepThrough]
			get { return this._TicketPriorityID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._TicketPriorityID)
				{
					changeFlag_TicketPriorityID = true;
				}
				this._TicketPriorityID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketPriorityID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketStatusID;
		public int TicketStatusID
		{
			[DebuggerStepThrough]
			get { return this._TicketStatusID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._TicketStatusID)
				{
					changeFlag_TicketStatusID = true;
				}
				this._TicketStatusID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketStatusID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID;
		public int DepartmentID
		{
			[DebuggerStepThrough]
			get { return this._DepartmentID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._DepartmentID)
				{
					changeFlag_DepartmentID = true;
				}
				this._DepartmentID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _GroupID;
		public int GroupID
		{
			[DebuggerStepThrough]
			get { return this._GroupID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._GroupID)
				{
					changeFlag_GroupID = true;
				}
				this._GroupID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID;

		/// <summary>
		/// Both save paths write a UserID of 0 as NULL, and FillRow reads NULL back as 0, so 0 is
		/// the in-memory form of "no user". UserID_Customer follows the same rule.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID;
		public int UserID
		{
			[DebuggerStepThrough]
			get { return this._UserID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._UserID)
				{
					changeFlag_UserID = true;
				}
				this._UserID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID_Customer;
		public int UserID_Customer
		{
			[DebuggerStepThrough]
			get { return this._UserID_Customer; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._UserID_Customer)
				{
					changeFlag_UserID_Customer = true;
				}
				this._UserID_Customer = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID_Customer;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Subject = string.Empty;
		public string Subject
		{
			[DebuggerStepThrough]
			get { return this._Subject; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_Subject && value != this._Subject)
				{
					changeFlag_Subject = true;
				}
				this._Subject = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Subject;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _CustomerEmailAddress = string.Empty;
		public string CustomerEmailAddress
		{
			[DebuggerStepThrough]
			get { return this._CustomerEmailAddress; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_CustomerEmailAddress && value != this._CustomerEmailAddress)
				{
					changeFlag_CustomerEmailAddress = true;
				}
				this._CustomerEmailAddress = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomerEmailAddress;

		/// <summary>
		/// Like DateOpenedUTC, this date is never turned into NULL on save. FillRow on SQL Server
		/// casts it directly, so the column must hold a date.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _IdleStartTimeUTC = DateTime.MinValue;
		public DateTime IdleStartTimeUTC
		{
			[DebuggerStepThrough]
			get { return this._IdleStartTimeUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._IdleStartTimeUTC)
				{
					changeFlag_IdleStartTimeUTC = true;
				}
				this._IdleStartTimeUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IdleStartTimeUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ReplyCountIn;
		public int ReplyCountIn
		{
			[DebuggerStepThrough]
			get { return this._ReplyCountIn; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._ReplyCountIn)
				{
					changeFlag_ReplyCountIn = true;
				}
				this._ReplyCountIn = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ReplyCountIn;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ReplyCountOut;
		public int ReplyCountOut
		{
			[DebuggerStepThrough]
			get { return this._ReplyCountOut; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._ReplyCountOut)
				{
					changeFlag_ReplyCountOut = true;
				}
				this._ReplyCountOut = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ReplyCountOut;

		/// <summary>
		/// The four boolean columns are sent to MySQL as 1 or 0 and to SQL Server as bool. FillRow
		/// reads them back with Convert.ToBoolean on both backends, so either stored form
		/// round-trips.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsIndexed;
		public bool IsIndexed
		{
			[DebuggerStepThrough]
			get { return this._IsIndexed; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._IsIndexed)
				{
					changeFlag_IsIndexed = true;
				}
				this._IsIndexed = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsIndexed;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDeleted;
		public bool IsDeleted
		{
			[DebuggerStepThrough]
			get { return this._IsDeleted; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._IsDeleted)
				{
					changeFlag_IsDeleted = true;
				}
				this._IsDeleted = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDeleted;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsSpam;
		public bool IsSpam
		{
			[DebuggerStepThrough]
			get { return this._IsSpam; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._IsSpam)
				{
					changeFlag_IsSpam = true;
				}
				this._IsSpam = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsSpam;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsPinnedToAgent;
		public bool IsPinnedToAgent
		{
			[DebuggerStepThrough]
			get { return this._IsPinnedToAgent; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._IsPinnedToAgent)
				{
					changeFlag_IsPinnedToAgent = true;
				}
				this._IsPinnedToAgent = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsPinnedToAgent;

		/// <summary>
		/// DateDeletedUTC and the four HoldStart dates use DateTime.MinValue to mean "not set". On
		/// save it becomes NULL, and FillRow maps NULL back to MinValue on both backends.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateDeletedUTC = DateTime.MinValue;
		public DateTime DateDeletedUTC
		{
			[DebuggerStepThrough]
			get { return this._DateDeletedUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._DateDeletedUTC)
				{
					changeFlag_DateDeletedUTC = true;
				}
				this._DateDeletedUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateDeletedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _HoldStartAssignedUTC = DateTime.MinValue;
		public DateTime HoldStartAssignedUTC
		{
			[DebuggerStepThrough]
			get { return this._HoldStartAssignedUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._HoldStartAssignedUTC)
				{
					changeFlag_HoldStartAssignedUTC = true;
				}
				this._HoldStartAssignedUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldStartAssignedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _HoldStartComposeUTC = DateTime.MinValue;
		public DateTime HoldStartComposeUTC
		{
			[DebuggerStepThrough]
			get { return this._HoldStartComposeUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._HoldStartComposeUTC)
				{
					changeFlag_HoldStartComposeUTC = true;
				}
				this._HoldStartComposeUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldStartComposeUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _HoldStartPinnedUTC = DateTime.MinValue;
		public DateTime HoldStartPinnedUTC
		{
			[DebuggerStepThrough]
			get { return this._HoldStartPinnedUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._HoldStartPinnedUTC)
				{
					changeFlag_HoldStartPinnedUTC = true;
				}
				this._HoldStartPinnedUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldStartPinnedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _HoldStartReadUTC = DateTime.MinValue;
		public DateTime HoldStartReadUTC
		{
			[DebuggerStepThrough]
			get { return this._HoldStartReadUTC; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._HoldStartReadUTC)
				{
					changeFlag_HoldStartReadUTC = true;
				}
				this._HoldStartReadUTC = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HoldStartReadUTC;


		#endregion
		
		#region Public Helper Methods
		
		/// <summary>
		/// Builds the full column list, optionally qualified. For example, "t" gives
		/// "t.[TicketID],t.[TicketNumber],..." and null or "" gives
		/// "[TicketID],[TicketNumber],...". The brackets are SQL Server quoting.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format(@"{0}[TicketID],{0}[TicketNumber],{0}[DateOpenedUTC],{0}[TicketPriorityID],{0}[TicketStatusID],{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[UserID_Customer],{0}[Subject],{0}[CustomerEmailAddress],{0}[IdleStartTimeUTC],{0}[ReplyCountIn],{0}[ReplyCountOut],{0}[IsIndexed],{0}[IsDeleted],{0}[IsSpam],{0}[IsPinnedToAgent],{0}[DateDeletedUTC],{0}[HoldStartAssignedUTC],{0}[HoldStartComposeUTC],{0}[HoldStartPinnedUTC],{0}[HoldStartReadUTC]",
				string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		
		/// <summary>
		/// Returns null when the name is absent, and also when it was stored with a null value; the
		/// two cases look the same. Lookup ignores case, because htExtras uses OrdinalIgnoreCase.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object value = null;
			this.htExtras.TryGetValue(fieldName, out value);
			return value;
		}
		
		/// <summary>
		/// Add a custom field value to this entity.
		/// fieldName is treated as ordinal insensitive (case is ok)
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Assigning through the indexer replaces any earlier value stored under the same name,
			// in any letter case, instead of throwing on a duplicate.
			this.htExtras[fieldName] = fieldValue;
		}
		
		/// <summary>
		/// Resets every column to the default its field starts with. The setters raise flags for
		/// any column that changes, so ClearChangedFlags must run after them, not before. htExtras
		/// is left as it is.
		/// </summary>
		public void Clear()
		{
			this.TicketID = 0;
			this.TicketNumber = string.Empty;
			this.DateOpenedUTC = DateTime.MinValue;
			this.TicketPriorityID = 0;
			this.TicketStatusID = 0;
			this.DepartmentID = 0;
			this.GroupID = 0;
			this.UserID = 0;
			this.UserID_Customer = 0;
			this.Subject = string.Empty;
			this.CustomerEmailAddress = string.Empty;
			this.IdleStartTimeUTC = DateTime.MinValue;
			this.ReplyCountIn = 0;
			this.ReplyCountOut = 0;
			this.IsIndexed = false;
			this.IsDeleted = false;
			this.IsSpam = false;
			this.IsPinnedToAgent = false;
			this.DateDeletedUTC = DateTime.MinValue;
			this.HoldStartAssignedUTC = DateTime.MinValue;
			this.HoldStartComposeUTC = DateTime.MinValue;
			this.HoldStartPinnedUTC = DateTime.MinValue;
			this.HoldStartReadUTC = DateTime.MinValue;
			// IsNewRow is set to true so that a following Save inserts a new row instead of
			// updating the old TicketID. Load_SQL and Load_MySQLDirect then call FillRow, which
			// sets it back to false.
			this.ClearChangedFlags();
			this.IsNewRow = true;
		}
		
		/// <summary>
		/// Called after Save, Load, FillRow and Clear, so flags only show edits made since the
		/// object last matched its stored or empty state. Save and FillRow do not read the flags,
		/// so they cannot narrow what gets written.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_TicketID = false;
			changeFlag_TicketNumber = false;
			changeFlag_DateOpenedUTC = false;
			changeFlag_TicketPriorityID = false;
			changeFlag_TicketStatusID = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_UserID = false;
			changeFlag_UserID_Customer = false;
			changeFlag_Subject = false;
			changeFlag_CustomerEmailAddress = false;
			changeFlag_IdleStartTimeUTC = false;
			changeFlag_ReplyCountIn = false;
			changeFlag_ReplyCountOut = false;
			changeFlag_IsIndexed = false;
			changeFlag_IsDeleted = false;
			changeFlag_IsSpam = false;
			changeFlag_IsPinnedToAgent = false;
			changeFlag_DateDeletedUTC = false;
			changeFlag_HoldStartAssignedUTC = false;
			changeFlag_HoldStartComposeUTC = false;
			changeFlag_HoldStartPinnedUTC = false;
			changeFlag_HoldStartReadUTC = false;
		}

		/// <summary>
		/// Fills the parameter collection of a MySqlCommand from CoreLab's 
		/// data provider with the passed MySqlParameter objects.
		/// </summary>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			// A null params array is allowed and adds nothing. Otherwise each parameter is added
			// in the order given.
			if (ps == null) return;
			foreach (CoreLab.MySql.MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		
		#endregion
		
		#region Public Static Methods

		/// <summary>
		/// Deletes by key through DataLayerShortcut using a SqlParameter. The table name comes from
		/// TableName for the current backend. The entity's own IsNewRow is not touched, since this
		/// is static.
		/// </summary>
		protected static void Delete(int TicketID_In)
		{
			DataLayerShortcut.ExecuteNonQuery(
				"delete from " + TableName +
				" where TicketID=@ticketid",
				new SqlParameter("@ticketid", TicketID_In)
				);
		}


		#endregion

		#region SaveAndLoad

		/// <summary>
		/// Writes every column, whatever the change flags say. The backend is chosen from
		/// DataLayerGenerator_Settings.type, and for any other type nothing is written but the
		/// flags are still cleared. If the write throws, ClearChangedFlags is skipped and the flags
		/// keep their values.
		/// </summary>
		virtual public void Save()
		{
			// The DataLayerImpersonate object is held for the whole write and disposed when the
			// using block ends, even on an exception.
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			// IsNewRow, not the value of TicketID, picks insert or update. An entity built in code
			// starts with IsNewRow true, and one filled by FillRow has it false.
			if (this.IsNewRow)
			{
				// Insert and identity fetch run as one batch on one connection, so Scope_Identity
				// returns the identity produced by this insert. TicketID is left out of the column
				// list because the database generates it.
				SqlDataReader reader = 
					Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"insert into " + TableName + " ([TicketNumber], [DateOpenedUTC], [TicketPriorityID], [TicketStatusID], [DepartmentID], [GroupID], [UserID], [UserID_Customer], [Subject], [CustomerEmailAddress], [IdleStartTimeUTC], [ReplyCountIn], [ReplyCountOut], [IsIndexed], [IsDeleted], [IsSpam], [IsPinnedToAgent], [DateDeletedUTC], [HoldStartAssignedUTC], [HoldStartComposeUTC], [HoldStartPinnedUTC], [HoldStartReadUTC]) values (@TicketNumber, @DateOpenedUTC, @TicketPriorityID, @TicketStatusID, @DepartmentID, @GroupID, @UserID, @UserID_Customer, @Subject, @CustomerEmailAddress, @IdleStartTimeUTC, @ReplyCountIn, @ReplyCountOut, @IsIndexed, @IsDeleted, @IsSpam, @IsPinnedToAgent, @DateDeletedUTC, @HoldStartAssignedUTC, @HoldStartComposeUTC, @HoldStartPinnedUTC, @HoldStartReadUTC); " + 
					" select Scope_Identity() as TicketID;",
					new SqlParameter("@TicketNumber", TicketNumber),
					new SqlParameter("@DateOpenedUTC", DateOpenedUTC),
					new SqlParameter("@TicketPriorityID", TicketPriorityID),
					new SqlParameter("@TicketStatusID", TicketStatusID),
					new SqlParameter("@DepartmentID", DepartmentID),
					new SqlParameter("@GroupID", GroupID),
					UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID),
					UserID_Customer == 0 ? new SqlParameter("@UserID_Customer", DBNull.Value) : new SqlParameter("@UserID_Customer", UserID_Customer),
					new SqlParameter("@Subject", Subject),
					new SqlParameter("@CustomerEmailAddress", CustomerEmailAddress),
					new SqlParameter("@IdleStartTimeUTC", IdleStartTimeUTC),
					new SqlParameter("@ReplyCountIn", ReplyCountIn),
					new SqlParameter("@ReplyCountOut", ReplyCountOut),
					new SqlParameter("@IsIndexed", IsIndexed),
					new SqlParameter("@IsDeleted", IsDeleted),
					new SqlParameter("@IsSpam", IsSpam),
					new SqlParameter("@IsPinnedToAgent", IsPinnedToAgent),
					DateDeletedUTC == DateTime.MinValue ? new SqlParameter("@DateDeletedUTC", DBNull.Value) : new SqlParameter("@DateDeletedUTC", DateDeletedUTC),
					HoldStartAssignedUTC == DateTime.MinValue ? new SqlParameter("@HoldStartAssignedUTC", DBNull.Value) : new SqlParameter("@HoldStartAssignedUTC", HoldStartAssignedUTC),
					HoldStartComposeUTC == DateTime.MinValue ? new SqlParameter("@HoldStartComposeUTC", DBNull.Value) : new SqlParameter("@HoldStartComposeUTC", HoldStartComposeUTC),
					HoldStartPinnedUTC == DateTime.MinValue ? new SqlParameter("@HoldStartPinnedUTC", DBNull.Value) : new SqlParameter("@HoldStartPinnedUTC", HoldStartPinnedUTC),
					HoldStartReadUTC == DateTime.MinValue ? new SqlParameter("@HoldStartReadUTC", DBNull.Value) : new SqlParameter("@HoldStartReadUTC", HoldStartReadUTC));

				// The read runs inside try so the reader is disposed even when parsing the id
				// throws.
				try
				{
					reader.Read();
					// Scope_Identity comes back as a decimal, so it is turned into text and
					// parsed. For example, 42 becomes "42" and then the int 42.
					this.TicketID = int.Parse(reader["TicketID"].ToString());
				}
				finally 
				{
						if (reader != null) reader.Dispose();
				}

				// Only reached when the insert and read succeed, so a failed insert leaves
				// IsNewRow true and a retry inserts again.
				this.IsNewRow = false;
			}
			else
			{
				// Updates all columns of the row whose TicketID matches. If no row matches,
				// nothing changes and no error is raised. Zero and MinValue values go to NULL
				// exactly as in the insert.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"update " + TableName + " set [TicketNumber]=@TicketNumber, [DateOpenedUTC]=@DateOpenedUTC, [TicketPriorityID]=@TicketPriorityID, [TicketStatusID]=@TicketStatusID, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [UserID]=@UserID, [UserID_Customer]=@UserID_Customer, [Subject]=@Subject, [CustomerEmailAddress]=@CustomerEmailAddress, [IdleStartTimeUTC]=@IdleStartTimeUTC, [ReplyCountIn]=@ReplyCountIn, [ReplyCountOut]=@ReplyCountOut, [IsIndexed]=@IsIndexed, [IsDeleted]=@IsDeleted, [IsSpam]=@IsSpam, [IsPinnedToAgent]=@IsPinnedToAgent, [DateDeletedUTC]=@DateDeletedUTC, [HoldStartAssignedUTC]=@HoldStartAssignedUTC, [HoldStartComposeUTC]=@HoldStartComposeUTC, [HoldStartPinnedUTC]=@HoldStartPinnedUTC, [HoldStartReadUTC]=@HoldStartReadUTC where [TicketID] = @TicketID", 
					new SqlParameter("@TicketNumber", TicketNumber),
					new SqlParameter("@DateOpenedUTC", DateOpenedUTC),
					new SqlParameter("@TicketPriorityID", TicketPriorityID),
					new SqlParameter("@TicketStatusID", TicketStatusID),
					new SqlParameter("@DepartmentID", DepartmentID),
					new SqlParameter("@GroupID", GroupID),
					UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID),
					UserID_Customer == 0 ? new SqlParameter("@UserID_Customer", DBNull.Value) : new SqlParameter("@UserID_Customer", UserID_Customer),
					new SqlParameter("@Subject", Subject),
					new SqlParameter("@CustomerEmailAddress", CustomerEmailAddress),
					new SqlParameter("@IdleStartTimeUTC", IdleStartTimeUTC),
					new SqlParameter("@ReplyCountIn", ReplyCountIn),
					new SqlParameter("@ReplyCountOut", ReplyCountOut),
					new SqlParameter("@IsIndexed", IsIndexed),
					new SqlParameter("@IsDeleted", IsDeleted),
					new SqlParameter("@IsSpam", IsSpam),
					new SqlParameter("@IsPinnedToAgent", IsPinnedToAgent),
					DateDeletedUTC == DateTime.MinValue ? new SqlParameter("@DateDeletedUTC", DBNull.Value) : new SqlParameter("@DateDeletedUTC", DateDeletedUTC),
					HoldStartAssignedUTC == DateTime.MinValue ? new SqlParameter("@HoldStartAssignedUTC", DBNull.Value) : new SqlParameter("@HoldStartAssignedUTC", HoldStartAssignedUTC),
					HoldStartComposeUTC == DateTime.MinValue ? new SqlParameter("@HoldStartComposeUTC", DBNull.Value) : new SqlParameter("@HoldStartComposeUTC", HoldStartComposeUTC),
					HoldStartPinnedUTC == DateTime.MinValue ? new SqlParameter("@HoldStartPinnedUTC", DBNull.Value) : new SqlParameter("@HoldStartPinnedUTC", HoldStartPinnedUTC),
					HoldStartReadUTC == DateTime.MinValue ? new SqlParameter("@HoldStartReadUTC", DBNull.Value) : new SqlParameter("@HoldStartReadUTC", HoldStartReadUTC),
					new SqlParameter("@TicketID", TicketID));
			}
		}

		/// <summary>
		/// The MySQL version of Save_SQL. It opens its own connection, and the finally block
		/// disposes the command and closes the connection on both the insert and update paths,
		/// including on failure.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			try 
			{
				if (this.IsNewRow)
				{
					// Locks the static ensureNoOtherSaves object, so inserts from threads in this
					// process run one at a time, from opening the connection through reading
					// InsertId. Updates do not take the lock.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();

						cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (TicketNumber, DateOpenedUTC, TicketPriorityID, TicketStatusID, DepartmentID, GroupID, UserID, UserID_Customer, Subject, CustomerEmailAddress, IdleStartTimeUTC, ReplyCountIn, ReplyCountOut, IsIndexed, IsDeleted, IsSpam, IsPinnedToAgent, DateDeletedUTC, HoldStartAssignedUTC, HoldStartComposeUTC, HoldStartPinnedUTC, HoldStartReadUTC) values (@TicketNumber, @DateOpenedUTC, @TicketPriorityID, @TicketStatusID, @DepartmentID, @GroupID, @UserID, @UserID_Customer, @Subject, @CustomerEmailAddress, @IdleStartTimeUTC, @ReplyCountIn, @ReplyCountOut, @IsIndexed, @IsDeleted, @IsSpam, @IsPinnedToAgent, @DateDeletedUTC, @HoldStartAssignedUTC, @HoldStartComposeUTC, @HoldStartPinnedUTC, @HoldStartReadUTC)", conn);
						cmd.CommandType = CommandType.Text;

						cmd.Parameters.Add("@TicketNumber", TicketNumber);
						cmd.Parameters.Add("@DateOpenedUTC", DateOpenedUTC);
						cmd.Parameters.Add("@TicketPriorityID", TicketPriorityID);
						cmd.Parameters.Add("@TicketStatusID", TicketStatusID);
						cmd.Parameters.Add("@DepartmentID", DepartmentID);
						cmd.Parameters.Add("@GroupID", GroupID);
						if (UserID == 0) cmd.Parameters.Add("@UserID", DBNull.Value); else cmd.Parameters.Add("@UserID", UserID);
						if (UserID_Customer == 0) cmd.Parameters.Add("@UserID_Customer", DBNull.Value); else cmd.Parameters.Add("@UserID_Customer", UserID_Customer);
						cmd.Parameters.Add("@Subject", Subject);
						cmd.Parameters.Add("@CustomerEmailAddress", CustomerEmailAddress);
						cmd.Parameters.Add("@IdleStartTimeUTC", IdleStartTimeUTC);
						cmd.Parameters.Add("@ReplyCountIn", ReplyCountIn);
						cmd.Parameters.Add("@ReplyCountOut", ReplyCountOut);
						// MySQL receives the booleans as the integers 1 and 0.
						cmd.Parameters.Add("@IsIndexed", IsIndexed == true ? 1 : 0);
						cmd.Parameters.Add("@IsDeleted", IsDeleted == true ? 1 : 0);
						cmd.Parameters.Add("@IsSpam", IsSpam == true ? 1 : 0);
						cmd.Parameters.Add("@IsPinnedToAgent", IsPinnedToAgent == true ? 1 : 0);
						if (DateDeletedUTC == DateTime.MinValue) cmd.Parameters.Add("@DateDeletedUTC", DBNull.Value); else cmd.Parameters.Add("@DateDeletedUTC", DateDeletedUTC);
						if (HoldStartAssignedUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartAssignedUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartAssignedUTC", HoldStartAssignedUTC);
						if (HoldStartComposeUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartComposeUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartComposeUTC", HoldStartComposeUTC);
						if (HoldStartPinnedUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartPinnedUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartPinnedUTC", HoldStartPinnedUTC);
						if (HoldStartReadUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartReadUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartReadUTC", HoldStartReadUTC);
						cmd.ExecuteNonQuery();
						// The new TicketID comes from the command's InsertId, converted to int. It
						// is assigned through the setter, so the TicketID flag is raised until
						// Save clears it.
						this.TicketID = Convert.ToInt32(cmd.InsertId);
					}

					this.IsNewRow = false;
				}
				else
				{
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();

					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set TicketNumber=@TicketNumber, DateOpenedUTC=@DateOpenedUTC, TicketPriorityID=@TicketPriorityID, TicketStatusID=@TicketStatusID, DepartmentID=@DepartmentID, GroupID=@GroupID, UserID=@UserID, UserID_Customer=@UserID_Customer, Subject=@Subject, CustomerEmailAddress=@CustomerEmailAddress, IdleStartTimeUTC=@IdleStartTimeUTC, ReplyCountIn=@ReplyCountIn, ReplyCountOut=@ReplyCountOut, IsIndexed=@IsIndexed, IsDeleted=@IsDeleted, IsSpam=@IsSpam, IsPinnedToAgent=@IsPinnedToAgent, DateDeletedUTC=@DateDeletedUTC, HoldStartAssignedUTC=@HoldStartAssignedUTC, HoldStartComposeUTC=@HoldStartComposeUTC, HoldStartPinnedUTC=@HoldStartPinnedUTC, HoldStartReadUTC=@HoldStartReadUTC where TicketID = @TicketID", conn);
					cmd.CommandType = CommandType.Text;


					// Parameters are matched by name, so adding @TicketID first has no effect on
					// the statement.
					cmd.Parameters.Add("@TicketID", TicketID);
					cmd.Parameters.Add("@TicketNumber", TicketNumber);
					cmd.Parameters.Add("@DateOpenedUTC", DateOpenedUTC);
					cmd.Parameters.Add("@TicketPriorityID", TicketPriorityID);
					cmd.Parameters.Add("@TicketStatusID", TicketStatusID);
					cmd.Parameters.Add("@DepartmentID", DepartmentID);
					cmd.Parameters.Add("@GroupID", GroupID);
					if (UserID == 0) cmd.Parameters.Add("@UserID", DBNull.Value); else cmd.Parameters.Add("@UserID", UserID);
					if (UserID_Customer == 0) cmd.Parameters.Add("@UserID_Customer", DBNull.Value); else cmd.Parameters.Add("@UserID_Customer", UserID_Customer);
					cmd.Parameters.Add("@Subject", Subject);
					cmd.Parameters.Add("@CustomerEmailAddress", CustomerEmailAddress);
					cmd.Parameters.Add("@IdleStartTimeUTC", IdleStartTimeUTC);
					cmd.Parameters.Add("@ReplyCountIn", ReplyCountIn);
					cmd.Parameters.Add("@ReplyCountOut", ReplyCountOut);
					cmd.Parameters.Add("@IsIndexed", IsIndexed == true ? 1 : 0);
					cmd.Parameters.Add("@IsDeleted", IsDeleted == true ? 1 : 0);
					cmd.Parameters.Add("@IsSpam", IsSpam == true ? 1 : 0);
					cmd.Parameters.Add("@IsPinnedToAgent", IsPinnedToAgent == true ? 1 : 0);
					if (DateDeletedUTC == DateTime.MinValue) cmd.Parameters.Add("@DateDeletedUTC", DBNull.Value); else cmd.Parameters.Add("@DateDeletedUTC", DateDeletedUTC);
					if (HoldStartAssignedUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartAssignedUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartAssignedUTC", HoldStartAssignedUTC);
					if (HoldStartComposeUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartComposeUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartComposeUTC", HoldStartComposeUTC);
					if (HoldStartPinnedUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartPinnedUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartPinnedUTC", HoldStartPinnedUTC);
					if (HoldStartReadUTC == DateTime.MinValue) cmd.Parameters.Add("@HoldStartReadUTC", DBNull.Value); else cmd.Parameters.Add("@HoldStartReadUTC", HoldStartReadUTC);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command is disposed before the connection is closed. Each is checked for
				// null because an exception can come before either is created.
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
		}

		/// <summary>
		/// Returns true only when a row with that id was found and copied into this object. When no
		/// row exists, the fields keep their previous values. The flags are cleared in both cases,
		/// and any other backend type returns false.
		/// </summary>
		private bool Load(int TicketID_In)
		{
			bool rval = false;
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					rval = Load_SQL(TicketID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					rval = Load_MySQLDirect(TicketID_In);
				}
			}

			// Runs after the impersonation scope has ended. On success, FillRow has already
			// cleared the flags, so this call matters mainly when no row was found.
			ClearChangedFlags();
			return rval;
		}

		private bool Load_SQL(int TicketID_In)
		{
			SqlDataReader reader =
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				"select * from " + TableName + " where [TicketID] = @TicketID", new SqlParameter("@TicketID", TicketID_In));
			try
			{
				// Returns before Clear, so a missing row leaves the object untouched. The finally
				// block still disposes the reader.
				if (!reader.Read())
				{
					return false;
				}

				// Clear followed by FillRow: Clear sets IsNewRow to true and FillRow sets it back
				// to false, so a loaded entity saves as an update.
				this.Clear();
				this.FillRow(reader);
			}
			finally
			{
				if (reader != null) reader.Dispose();
			}

			return true;
		}
		
		/// <summary>
		/// The MySQL version of Load_SQL. It returns false both when the reader is null and when
		/// there is no row, and closes the reader, command and connection in that order in every
		/// case.
		/// </summary>
		private bool Load_MySQLDirect(int TicketID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try 
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where TicketID = @TicketID", conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams(cmd,
					new CoreLab.MySql.MySqlParameter("@TicketID", TicketID_In));

				reader = cmd.ExecuteReader();

				if (reader == null)
				{
					return false;
				}
		
				if (!reader.Read())
				{
					return false;
				}

				this.Clear();
				this.FillRow(reader);
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return true;
		}
		
		/// <summary>
		/// Returns null when no row has that id. Otherwise it returns an entity whose IsNewRow is
		/// false and whose flags are all clear.
		/// </summary>
		public static TicketEntity Get(int TicketID_In)
		{
			TicketEntity rtnObj = new TicketEntity();
			if (!rtnObj.Load(TicketID_In)) rtnObj = null;
			return rtnObj;
		}
		
		public static TicketEntity GetByTicketID(int TicketID_In)
		{
			return GetItemFromQuery(
				"select * from " + TableName +
				" where TicketID = @id",
				new SqlParameter("@id", TicketID_In));
		}
		
		/// <summary>
		/// Copies the current reader row into this object through the property setters, then clears
		/// the flags and sets IsNewRow to false. The caller must already have called Read and owns
		/// the reader. Columns are looked up by name, so a query must return every column listed
		/// here.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object oValue;
			// For MySQL, every column is checked for NULL, and numbers go through Convert, so any
			// numeric type the provider returns is accepted. For example, a long 42 becomes the
			// int 42.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				oValue = reader["TicketID"];
				if (oValue == DBNull.Value)
				{
					this.TicketID = 0;
				}
				else
				{
					this.TicketID = Convert.ToInt32(oValue);
				}
				oValue = reader["TicketNumber"];
				if (oValue == DBNull.Value)
				{
					this.TicketNumber = string.Empty;
				}
				else
				{
					this.TicketNumber = oValue.ToString();
				}
				// Dates are cast directly, so the provider must return the column as DateTime. A
				// NULL becomes DateTime.MinValue.
				oValue = reader["DateOpenedUTC"];
				if (oValue == DBNull.Value)
				{
					this.DateOpenedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateOpenedUTC = (DateTime)oValue;
				}
				oValue = reader["TicketPriorityID"];
				if (oValue == DBNull.Value)
				{
					this.TicketPriorityID = 0;
				}
				else
				{
					this.TicketPriorityID = Convert.ToInt32(oValue);
				}
				oValue = reader["TicketStatusID"];
				if (oValue == DBNull.Value)
				{
					this.TicketStatusID = 0;
				}
				else
				{
					this.TicketStatusID = Convert.ToInt32(oValue);
				}
				oValue = reader["DepartmentID"];
				if (oValue == DBNull.Value)
				{
					this.DepartmentID = 0;
				}
				else
				{
					this.DepartmentID = Convert.ToInt32(oValue);
				}
				oValue = reader["GroupID"];
				if (oValue == DBNull.Value)
				{
					this.GroupID = 0;
				}
				else
				{
					this.GroupID = Convert.ToInt32(oValue);
				}
				oValue = reader["UserID"];
				if (oValue == DBNull.Value)
				{
					this.UserID = 0;
				}
				else
				{
					this.UserID = Convert.ToInt32(oValue);
				}
				oValue = reader["UserID_Customer"];
				if (oValue == DBNull.Value)
				{
					this.UserID_Customer = 0;
				}
				else
				{
					this.UserID_Customer = Convert.ToInt32(oValue);
				}
				oValue = reader["Subject"];
				if (oValue == DBNull.Value)
				{
					this.Subject = string.Empty;
				}
				else
				{
					this.Subject = oValue.ToString();
				}
				oValue = reader["CustomerEmailAddress"];
				if (oValue == DBNull.Value)
				{
					this.CustomerEmailAddress = string.Empty;
				}
				else
				{
					this.CustomerEmailAddress = oValue.ToString();
				}
				oValue = reader["IdleStartTimeUTC"];
				if (oValue == DBNull.Value)
				{
					this.IdleStartTimeUTC = DateTime.MinValue;
				}
				else
				{
					this.IdleStartTimeUTC = (DateTime)oValue;
				}
				oValue = reader["ReplyCountIn"];
				if (oValue == DBNull.Value)
				{
					this.ReplyCountIn = 0;
				}
				else
				{
					this.ReplyCountIn = Convert.ToInt32(oValue);
				}
				oValue = reader["ReplyCountOut"];
				if (oValue == DBNull.Value)
				{
					this.ReplyCountOut = 0;
				}
				else
				{
					this.ReplyCountOut = Convert.ToInt32(oValue);
				}
				// Save_MySQLDirect writes booleans as 1 or 0, and Convert.ToBoolean turns any
				// nonzero number back into true.
				oValue = reader["IsIndexed"];
				if (oValue == DBNull.Value)
				{
					this.IsIndexed = false;
				}
				else
				{
					this.IsIndexed = Convert.ToBoolean(oValue);
				}
				oValue = reader["IsDeleted"];
				if (oValue == DBNull.Value)
				{
					this.IsDeleted = false;
				}
				else
				{
					this.IsDeleted = Convert.ToBoolean(oValue);
				}
				oValue = reader["IsSpam"];
				if (oValue == DBNull.Value)
				{
					this.IsSpam = false;
				}
				else
				{
					this.IsSpam = Convert.ToBoolean(oValue);
				}
				oValue = reader["IsPinnedToAgent"];
				if (oValue == DBNull.Value)
				{
					this.IsPinnedToAgent = false;
				}
				else
				{
					this.IsPinnedToAgent = Convert.ToBoolean(oValue);
				}
				oValue = reader["DateDeletedUTC"];
				if (oValue == DBNull.Value)
				{
					this.DateDeletedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateDeletedUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartAssignedUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartAssignedUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartAssignedUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartComposeUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartComposeUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartComposeUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartPinnedUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartPinnedUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartPinnedUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartReadUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartReadUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartReadUTC = (DateTime)oValue;
				}
			}
			else
			{
				// On SQL Server, only UserID, UserID_Customer and the five optional dates are
				// checked for NULL, matching the columns Save writes NULL into. The other columns
				// are cast directly, and a NULL in any of them throws InvalidCastException.
				this.TicketID = (int)reader["TicketID"];
				this.TicketNumber = (string)reader["TicketNumber"];
				this.DateOpenedUTC = (DateTime)reader["DateOpenedUTC"];
				this.TicketPriorityID = (int)reader["TicketPriorityID"];
				this.TicketStatusID = (int)reader["TicketStatusID"];
				this.DepartmentID = (int)reader["DepartmentID"];
				this.GroupID = (int)reader["GroupID"];
				oValue = reader["UserID"];
				if (oValue == DBNull.Value)
				{
					this.UserID = 0;
				}
				else
				{
					this.UserID = (int)oValue;
				}
				oValue = reader["UserID_Customer"];
				if (oValue == DBNull.Value)
				{
					this.UserID_Customer = 0;
				}
				else
				{
					this.UserID_Customer = (int)oValue;
				}
				this.Subject = (string)reader["Subject"];
				this.CustomerEmailAddress = (string)reader["CustomerEmailAddress"];
				this.IdleStartTimeUTC = (DateTime)reader["IdleStartTimeUTC"];
				this.ReplyCountIn = (int)reader["ReplyCountIn"];
				this.ReplyCountOut = (int)reader["ReplyCountOut"];
				// Convert.ToBoolean accepts both a bit column, read as bool, and a numeric column.
				this.IsIndexed = Convert.ToBoolean(reader["IsIndexed"]);
				this.IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
				this.IsSpam = Convert.ToBoolean(reader["IsSpam"]);
				this.IsPinnedToAgent = Convert.ToBoolean(reader["IsPinnedToAgent"]);
				oValue = reader["DateDeletedUTC"];
				if (oValue == DBNull.Value)
				{
					this.DateDeletedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateDeletedUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartAssignedUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartAssignedUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartAssignedUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartComposeUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartComposeUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartComposeUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartPinnedUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartPinnedUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartPinnedUTC = (DateTime)oValue;
				}
				oValue = reader["HoldStartReadUTC"];
				if (oValue == DBNull.Value)
				{
					this.HoldStartReadUTC = DateTime.MinValue;
				}
				else
				{
					this.HoldStartReadUTC = (DateTime)oValue;
				}
			}

			// Marks the object as stored, so a later Save issues an update. Clearing the flags
			// last undoes the flags raised by the setters above.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		#endregion

		#region Get Methods
		
		#region Get List Methods
		
		/// <summary>
		/// No extra columns are collected. Any type other than MySQLDirect takes the SQL Server
		/// path, which differs from GetItemFromQuery, where only the two known types run a query.
		/// </summary>
		public static List<TicketEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketEntity> outList;
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate()) 
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					outList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				}
				else
				{
					outList = GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
			}
			return outList;
		}
		
		/// <summary>
		/// One entity per row, in reader order. The using block disposes the reader once all rows
		/// are read or if FillRow throws part way, so no partial list is returned.
		/// </summary>
		public static List<TicketEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketEntity> rtnList = new List<TicketEntity>();

			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					TicketEntity temp = new TicketEntity();
					temp.FillRow(reader);
					// Each extra column is copied into htExtras under the name the caller gave. A
					// name missing from the result set makes the reader indexer throw. These are
					// set after FillRow, which does not touch htExtras.
					foreach(string ex in extras)
					{
						temp.htExtras[ex] = reader[ex];
					}
					rtnList.Add(temp);
				}
			}
			return rtnList;
		}
		
		/// <summary>
		/// The query text and SqlParameter array are first converted into MySQL form, then run on a
		/// new connection. Rows become entities exactly as in GetListFromQuery_SQL.
		/// </summary>
		public static List<TicketEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketEntity> rtnList = new List<TicketEntity>();

			// convert SQL params to MySQL params and convert query to MySQL syntax
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
				
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;

			try 
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;

				// The converted parameters are used, not the caller's SqlParameter objects.
				FillMySQLParams(cmd, converted.parameters);

				reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					TicketEntity temp = new TicketEntity();
					temp.FillRow(reader);
					foreach(string ex in extras)
					{
						temp.htExtras[ex] = reader[ex];
					}
					rtnList.Add(temp);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
			return rtnList;
		}
		
		/// <summary>
		/// Same dispatch as GetListFromQuery, but also copies the named extra columns, which
		/// GetCustomField then reads.
		/// </summary>
		public static List<TicketEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketEntity> outList;
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate()) 
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					outList = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					outList = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return outList;
		}
		
		#endregion
		
		#region Get Item Methods
		
		/// <summary>
		/// Builds the full list and returns only the first entity, so the query should narrow to
		/// one row or order the rows. An empty result, or a backend type that matches neither case,
		/// returns null.
		/// </summary>
		public static TicketEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketEntity> tempList = new List<TicketEntity>();
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate()) 
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						tempList = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						tempList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}
			if (tempList.Count == 0) return null;
			return tempList[0];
		}
		#endregion
		#region Get All, Paged, Dictionary, and Delegate
		
		/// <summary>
		/// Passing null means no order by clause is added, so row order is left to the database.
		/// </summary>
		public static List<TicketEntity> GetAll()
		{
			return GetAll(null);
		}
		
		/// <summary>
		/// orderby is appended verbatim after " order by ". For example, "DateOpenedUTC desc" gives
		/// "select * from &lt;table&gt; order by DateOpenedUTC desc".
		/// </summary>
		public static List<TicketEntity> GetAll(string orderby)
		{
			string orderClause = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				orderClause = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + orderClause);
		}
		
		/// <summary>
		/// Keyed by TicketID. Assigning through the indexer means a repeated key keeps the last row
		/// read instead of throwing.
		/// </summary>
		public static Dictionary<int, TicketEntity> GetDictionary()
		{
			Dictionary<int, TicketEntity> rtn = new Dictionary<int, TicketEntity>();
			List<TicketEntity> list = GetAll();
			foreach (TicketEntity item in list)
			{
				rtn[item.TicketID] = item;
			}
			return rtn;
		}
		
		/// <summary>
		/// pageindex counts from zero. For example, page 2 with pagesize 10 becomes skip 20 and
		/// take 10.
		/// </summary>
		public static List<TicketEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Returns up to take rows after skipping skip rows of the filtered, ordered result, and
		/// sets totalItems to the filtered row count. select, from and where are inserted into the
		/// SQL as given, and parms supplies their parameters.
		/// </summary>
		public static List<TicketEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{ 
			totalItems = 0;

			// Checked first because both the ranged query and the fallback need a stable order.
			// totalItems is already 0 when this throws.
			if (string.IsNullOrEmpty(orderby))
			{
				throw new ArgumentException("orderby is required");
			}

			// The caller's array is copied once, and each query gets its own ToArray copy of it.
			List<SqlParameter> parmList = new List<SqlParameter>(parms);

			System.Text.StringBuilder query = new System.Text.StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
			{
				query.AppendFormat("where {0} ", where);
			}

			// DataLayerShortcut.ConvertToRangedQuery is given the unordered query plus orderby,
			// skip and take. An empty or null result sends control to the fallback, which fetches
			// every row.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);

			if (!string.IsNullOrEmpty(rangedQuery))
			{
				// the query could be converted to a ranged query, so only the requested range is fetched
				query.Length = 0;
				// The count reuses from, where and parms so that totalItems matches the filter,
				// but it ignores select and skip/take.
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
				{
					query.AppendFormat("where {0} ", where);
				}

				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parmList.ToArray());

				return GetListFromQuery(rangedQuery, parmList.ToArray());
			}
			else
			{
				// no conversion, so the full list is fetched and the range is taken from it
				query.Length = 0;
				// Rebuilt with the order by clause here, because the ranged query builder received
				// orderby separately.
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
				{
					query.AppendFormat("where {0} ", where);
				}
				if (!string.IsNullOrEmpty(orderby))
				{
					query.AppendFormat("order by {0} ", orderby);
				}

				List<TicketEntity> fullList = new List<TicketEntity>(GetListFromQuery(query.ToString(), parmList.ToArray()));

				// When skip is at or past the end, an empty list is returned and totalItems stays
				// 0. For example, 25 rows with skip 30 give no items and a total of 0.
				int startOfPage = skip;
				if (startOfPage >= fullList.Count)
				{
					return new List<TicketEntity>();
				}

				// Caps the page at the rows that are left. For example, 25 rows with skip 20 and
				// take 10 give GetRange(20, 5) and totalItems 25.
				int pageSize = Math.Min(take, fullList.Count - startOfPage);

				List<TicketEntity> rtnList = new List<TicketEntity>();
				rtnList.AddRange(fullList.GetRange(startOfPage, pageSize));
				totalItems = fullList.Count;

				return rtnList;
			}
		}
		
		#endregion
		
		#region By TicketPriorityID
		
		/// <summary>
		/// Returns every ticket with that priority id, in database order; an empty list means none.
		/// </summary>
		public static List<TicketEntity> GetByTicketPriorityID(int TicketPriorityID_In)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where TicketPriorityID = @id",
				new SqlParameter("@id", TicketPriorityID_In));
		}
		
		/// <summary>
		/// orderBy is appended verbatim after "order by", so it must be a valid sort clause for the
		/// current backend. The same holds for the other orderBy overloads below.
		/// </summary>
		public static List<TicketEntity> GetByTicketPriorityID(int TicketPriorityID_In, string orderBy)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where TicketPriorityID = @id order by " + orderBy,
				new SqlParameter("@id", TicketPriorityID_In));
		}
		
		
		#endregion 
		
		#region By TicketStatusID
		
		public static List<TicketEntity> GetByTicketStatusID(int TicketStatusID_In)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where TicketStatusID = @id",
				new SqlParameter("@id", TicketStatusID_In));
		}
		
		public static List<TicketEntity> GetByTicketStatusID(int TicketStatusID_In, string orderBy)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where TicketStatusID = @id order by " + orderBy,
				new SqlParameter("@id", TicketStatusID_In));
		}
		
		
		#endregion 
		
		#region By UserID
		
		public static List<TicketEntity> GetByUserID(int UserID_In)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where UserID = @id",
				new SqlParameter("@id", UserID_In));
		}
		
		public static List<TicketEntity> GetByUserID(int UserID_In, string orderBy)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where UserID = @id order by " + orderBy,
				new SqlParameter("@id", UserID_In));
		}
		
		
		#endregion 
		
		#region By UserID_Customer
		
		/// <summary>
		/// The same NULL rule applies: tickets saved with UserID_Customer 0 hold NULL and are not
		/// found with 0.
		/// </summary>
		public static List<TicketEntity> GetByUserID_Customer(int UserID_Customer_In)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where UserID_Customer = @id",
				new SqlParameter("@id", UserID_Customer_In));
		}
		
		public static List<TicketEntity> GetByUserID_Customer(int UserID_Customer_In, string orderBy)
		{
			return GetListFromQuery(
				"select * from " + TableName +
				" where UserID_Customer = @id order by " + orderBy,
				new SqlParameter("@id", UserID_Customer_In));
		}
		
		
		#endregion 
		
		#endregion

		#region Protected Members

		/// <summary>
		/// True from construction and after Clear. FillRow and a successful insert set it to false,
		/// and Save reads it to choose insert or update.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Holds extra result columns by name, ignoring case. The list methods fill it from their
		/// extras argument, and AddCustomField and GetCustomField read and write it. Clear, Save
		/// and FillRow leave it alone.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#endregion
	}
}
