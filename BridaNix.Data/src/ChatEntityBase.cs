/*
 * Maps one row of the Chats table to an object and moves it between that object and either SQL
 * Server or MySQL, choosing the path from DataLayerGenerator_Settings on every call. Property
 * setters raise a change flag for each column, and Clear, the loaders and Save all lower those
 * flags again. Every loader and list query fills objects through FillRow, which marks the object
 * as an existing row, so a later Save updates by ChatID instead of inserting. Save inserts while
 * IsNewRow is true, stores the generated ChatID and then flips IsNewRow. Nullable numeric, date
 * and text columns use 0, DateTime.MinValue and the empty string to stand for NULL, both when
 * writing and when reading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// This is the Entity Base class for generated data entity classes.
	/// </summary>
	[Serializable]
	public class ChatEntityBase : EntityBase
	{
		
		#region Constants
		
		/// <summary>
		/// The DBNOKEY constant represents the value assigned to a numeric type when the database value is NULL.
		/// </summary>
		public const int DBNOKEY = 0;
		
		#endregion

		#region Class Properties
		
		/// <summary>
		/// Column names of the table, for building queries against it
		/// </summary>
		public static class _FieldNames
		{
			/// <summary>
			/// ChatID is the only column listed here. Every other column name appears as a literal
			/// inside the query strings and reader lookups below, so renaming a column means
			/// editing all of those strings by hand.
			/// </summary>
			public const string ChatID = "ChatID";
		}

		/// <summary>
		/// Returns the bracketed, schema-qualified name for SQL Server and the bare prefixed name
		/// otherwise. For example, a prefix of app_ gives [dbo].[app_Chats] or app_Chats. Every
		/// query in this class concatenates this value, and it is recomputed from the current
		/// settings on each access.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "Chats]";
				}
				else
				{
					return Constants.DBPrefix + "Chats";
				}
			}
		}

		#endregion

		#region Members and accessor/mutators
		
		/// <summary>
		/// Backing field for the key column. Its default of 0 is also the value Clear restores.
		/// After an insert, Save_SQL or Save_MySQLDirect overwrites it with the key the database
		/// generated.
		/// </summary>
		private int _ChatID;
		/// Argument ChatID is of type int and is mapped to database field Chats.ChatID
		/// Allows nulls? False
		public int ChatID
		{
			get
			{
				return this._ChatID;
			}
			set
			{
				// The flag is raised only when the new value differs from the stored one, and
				// nothing in the setter lowers it again. Setting 5 and then restoring the original
				// value therefore leaves the flag true until ClearChangedFlags runs. The
				// assignment below happens either way.
				if (value != this._ChatID)
				{
					changeFlag_ChatID = true;
				}
				this._ChatID = value;
			}
		}
		/// <summary>
		/// Hidden from the debugger's variable view. Each column has one such flag, and it is
		/// protected so derived classes can see which columns were assigned a different value since
		/// the last load, save or clear.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatID = false;


		/// <summary>
		/// Non-nullable column, so both save paths send the actual value and a 0 is stored as 0,
		/// not as NULL. GroupID follows the same rule.
		/// </summary>
		private int _DepartmentID;
		/// Argument DepartmentID is of type int and is mapped to database field Chats.DepartmentID
		/// Allows nulls? False
		public int DepartmentID
		{
			get
			{
				return this._DepartmentID;
			}
			set
			{
				if (value != this._DepartmentID)
				{
					changeFlag_DepartmentID = true;
				}
				this._DepartmentID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID = false;


		private int _GroupID;
		/// Argument GroupID is of type int and is mapped to database field Chats.GroupID
		/// Allows nulls? False
		public int GroupID
		{
			get
			{
				return this._GroupID;
			}
			set
			{
				if (value != this._GroupID)
				{
					changeFlag_GroupID = true;
				}
				this._GroupID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID = false;


		/// <summary>
		/// Nullable in the table but held as a plain int, so 0 stands for NULL. Saving sends DBNull
		/// when the value is 0, and FillRow turns a NULL back into 0, so a stored 0 and a missing
		/// user read back the same.
		/// </summary>
		private int _UserID;
		/// Argument UserID is of type int and is mapped to database field Chats.UserID
		/// Allows nulls? True
		public int UserID
		{
			get
			{
				return this._UserID;
			}
			set
			{
				if (value != this._UserID)
				{
					changeFlag_UserID = true;
				}
				this._UserID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;


		/// <summary>
		/// Follows the same rule as UserID: 0 is written as DBNull by both save paths, and NULL is
		/// read back as 0.
		/// </summary>
		private int _CustomerUserID;
		/// Argument CustomerUserID is of type int and is mapped to database field Chats.CustomerUserID
		/// Allows nulls? True
		public int CustomerUserID
		{
			get
			{
				return this._CustomerUserID;
			}
			set
			{
				if (value != this._CustomerUserID)
				{
					changeFlag_CustomerUserID = true;
				}
				this._CustomerUserID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomerUserID = false;


		/// <summary>
		/// Starts as the empty string rather than null. The column is non-nullable, so both save
		/// paths send the string unchanged, including an empty one, with no conversion to NULL.
		/// ChatNumber behaves the same way.
		/// </summary>
		private string _ChatGuid = string.Empty;
		/// Argument ChatGuid is of type string and is mapped to database field Chats.ChatGuid
		/// Allows nulls? False
		/// Null value is String.Empty.
		public string ChatGuid
		{
			get
			{
				return this._ChatGuid;
			}
			set
			{
				if (value != this._ChatGuid)
				{
					changeFlag_ChatGuid = true;
				}
				this._ChatGuid = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatGuid = false;


		private string _ChatNumber = string.Empty;
		/// Argument ChatNumber is of type string and is mapped to database field Chats.ChatNumber
		/// Allows nulls? False
		/// Null value is String.Empty.
		public string ChatNumber
		{
			get
			{
				return this._ChatNumber;
			}
			set
			{
				if (value != this._ChatNumber)
				{
					changeFlag_ChatNumber = true;
				}
				this._ChatNumber = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatNumber = false;


		/// <summary>
		/// Non-nullable date, saved unchanged. DateTime.MinValue here is sent to the database as
		/// that literal value, not as NULL.
		/// </summary>
		private DateTime _DateStartedUTC = DateTime.MinValue;
		/// Argument DateStartedUTC is of type DateTime and is mapped to database field Chats.DateStartedUTC
		/// Allows nulls? False
		public DateTime DateStartedUTC
		{
			get
			{
				return this._DateStartedUTC;
			}
			set
			{
				if (value != this._DateStartedUTC)
				{
					changeFlag_DateStartedUTC = true;
				}
				this._DateStartedUTC = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateStartedUTC = false;


		/// <summary>
		/// DateTime.MinValue marks NULL. Both save paths send DBNull for it, and FillRow maps a
		/// NULL back to MinValue. DateEndedUTC and DateDeletedUTC follow the same rule.
		/// </summary>
		private DateTime _DateQueuedUTC = DateTime.MinValue;
		/// Argument DateQueuedUTC is of type DateTime and is mapped to database field Chats.DateQueuedUTC
		/// Allows nulls? True
		public DateTime DateQueuedUTC
		{
			get
			{
				return this._DateQueuedUTC;
			}
			set
			{
				if (value != this._DateQueuedUTC)
				{
					changeFlag_DateQueuedUTC = true;
				}
				this._DateQueuedUTC = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateQueuedUTC = false;


		private DateTime _DateEndedUTC = DateTime.MinValue;
		/// Argument DateEndedUTC is of type DateTime and is mapped to database field Chats.DateEndedUTC
		/// Allows nulls? True
		public DateTime DateEndedUTC
		{
			get
			{
				return this._DateEndedUTC;
			}
			set
			{
				if (value != this._DateEndedUTC)
				{
					changeFlag_DateEndedUTC = true;
				}
				this._DateEndedUTC = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateEndedUTC = false;


		private DateTime _DateDeletedUTC = DateTime.MinValue;
		/// Argument DateDeletedUTC is of type DateTime and is mapped to database field Chats.DateDeletedUTC
		/// Allows nulls? True
		public DateTime DateDeletedUTC
		{
			get
			{
				return this._DateDeletedUTC;
			}
			set
			{
				if (value != this._DateDeletedUTC)
				{
					changeFlag_DateDeletedUTC = true;
				}
				this._DateDeletedUTC = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateDeletedUTC = false;


		/// <summary>
		/// Zero means NULL when saving, and NULL reads back as zero, so a session that really
		/// lasted 0 seconds is stored as NULL. AverageIdleSeconds, LongestIdleSeconds and
		/// InitialResponseSeconds share this rule.
		/// </summary>
		private int _SessionLengthInSeconds;
		/// Argument SessionLengthInSeconds is of type int and is mapped to database field Chats.SessionLengthInSeconds
		/// Allows nulls? True
		public int SessionLengthInSeconds
		{
			get
			{
				return this._SessionLengthInSeconds;
			}
			set
			{
				if (value != this._SessionLengthInSeconds)
				{
					changeFlag_SessionLengthInSeconds = true;
				}
				this._SessionLengthInSeconds = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SessionLengthInSeconds = false;


		private int _AverageIdleSeconds;
		/// Argument AverageIdleSeconds is of type int and is mapped to database field Chats.AverageIdleSeconds
		/// Allows nulls? True
		public int AverageIdleSeconds
		{
			get
			{
				return this._AverageIdleSeconds;
			}
			set
			{
				if (value != this._AverageIdleSeconds)
				{
					changeFlag_AverageIdleSeconds = true;
				}
				this._AverageIdleSeconds = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_AverageIdleSeconds = false;


		private int _LongestIdleSeconds;
		/// Argument LongestIdleSeconds is of type int and is mapped to database field Chats.LongestIdleSeconds
		/// Allows nulls? True
		public int LongestIdleSeconds
		{
			get
			{
				return this._LongestIdleSeconds;
			}
			set
			{
				if (value != this._LongestIdleSeconds)
				{
					changeFlag_LongestIdleSeconds = true;
				}
				this._LongestIdleSeconds = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LongestIdleSeconds = false;


		private int _InitialResponseSeconds;
		/// Argument InitialResponseSeconds is of type int and is mapped to database field Chats.InitialResponseSeconds
		/// Allows nulls? True
		public int InitialResponseSeconds
		{
			get
			{
				return this._InitialResponseSeconds;
			}
			set
			{
				if (value != this._InitialResponseSeconds)
				{
					changeFlag_InitialResponseSeconds = true;
				}
				this._InitialResponseSeconds = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_InitialResponseSeconds = false;


		/// <summary>
		/// Unlike the other second counts, this column is non-nullable, so 0 is sent as 0 and
		/// FillRow's SQL Server branch casts it directly.
		/// </summary>
		private int _QueueWaitSeconds;
		/// Argument QueueWaitSeconds is of type int and is mapped to database field Chats.QueueWaitSeconds
		/// Allows nulls? False
		public int QueueWaitSeconds
		{
			get
			{
				return this._QueueWaitSeconds;
			}
			set
			{
				if (value != this._QueueWaitSeconds)
				{
					changeFlag_QueueWaitSeconds = true;
				}
				this._QueueWaitSeconds = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_QueueWaitSeconds = false;


		/// <summary>
		/// Non-nullable text, saved exactly as given. An empty string stays an empty string in the
		/// database.
		/// </summary>
		private string _CustomerIP = string.Empty;
		/// Argument CustomerIP is of type string and is mapped to database field Chats.CustomerIP
		/// Allows nulls? False
		/// Null value is String.Empty.
		public string CustomerIP
		{
			get
			{
				return this._CustomerIP;
			}
			set
			{
				if (value != this._CustomerIP)
				{
					changeFlag_CustomerIP = true;
				}
				this._CustomerIP = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomerIP = false;


		/// <summary>
		/// Nullable text. A null or empty string is saved as DBNull, and a NULL reads back as the
		/// empty string. CustomerEmailAddress and CustomerLanguage follow the same rule.
		/// </summary>
		private string _CustomerDisplayName = string.Empty;
		/// Argument CustomerDisplayName is of type string and is mapped to database field Chats.CustomerDisplayName
		/// Allows nulls? True
		/// Null value is String.Empty.
		public string CustomerDisplayName
		{
			get
			{
				return this._CustomerDisplayName;
			}
			set
			{
				if (value != this._CustomerDisplayName)
				{
					changeFlag_CustomerDisplayName = true;
				}
				this._CustomerDisplayName = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomerDisplayName = false;


		/// <summary>
		/// Booleans go to SQL Server as bool parameters but to MySQL as 1 or 0. FillRow reads
		/// either form back with Convert.ToBoolean. IsIndexed and IsFromAgentInvite are handled the
		/// same way.
		/// </summary>
		private bool _IsDeleted;
		/// Argument IsDeleted is of type bool and is mapped to database field Chats.IsDeleted
		/// Allows nulls? False
		public bool IsDeleted
		{
			get
			{
				return this._IsDeleted;
			}
			set
			{
				if (value != this._IsDeleted)
				{
					changeFlag_IsDeleted = true;
				}
				this._IsDeleted = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDeleted = false;


		private bool _IsIndexed;
		/// Argument IsIndexed is of type bool and is mapped to database field Chats.IsIndexed
		/// Allows nulls? False
		public bool IsIndexed
		{
			get
			{
				return this._IsIndexed;
			}
			set
			{
				if (value != this._IsIndexed)
				{
					changeFlag_IsIndexed = true;
				}
				this._IsIndexed = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsIndexed = false;


		/// <summary>
		/// The message counters are non-nullable, so they are saved as given and a 0 stays 0.
		/// </summary>
		private int _MessageCountIn;
		/// Argument MessageCountIn is of type int and is mapped to database field Chats.MessageCountIn
		/// Allows nulls? False
		public int MessageCountIn
		{
			get
			{
				return this._MessageCountIn;
			}
			set
			{
				if (value != this._MessageCountIn)
				{
					changeFlag_MessageCountIn = true;
				}
				this._MessageCountIn = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_MessageCountIn = false;


		private int _MessageCountOut;
		/// Argument MessageCountOut is of type int and is mapped to database field Chats.MessageCountOut
		/// Allows nulls? False
		public int MessageCountOut
		{
			get
			{
				return this._MessageCountOut;
			}
			set
			{
				if (value != this._MessageCountOut)
				{
					changeFlag_MessageCountOut = true;
				}
				this._MessageCountOut = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_MessageCountOut = false;


		private string _CustomerEmailAddress = string.Empty;
		/// Argument CustomerEmailAddress is of type string and is mapped to database field Chats.CustomerEmailAddress
		/// Allows nulls? True
		/// Null value is String.Empty.
		public string CustomerEmailAddress
		{
			get
			{
				return this._CustomerEmailAddress;
			}
			set
			{
				if (value != this._CustomerEmailAddress)
				{
					changeFlag_CustomerEmailAddress = true;
				}
				this._CustomerEmailAddress = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomerEmailAddress = false;


		private string _CustomerLanguage = string.Empty;
		/// Argument CustomerLanguage is of type string and is mapped to database field Chats.CustomerLanguage
		/// Allows nulls? True
		/// Null value is String.Empty.
		public string CustomerLanguage
		{
			get
			{
				return this._CustomerLanguage;
			}
			set
			{
				if (value != this._CustomerLanguage)
				{
					changeFlag_CustomerLanguage = true;
				}
				this._CustomerLanguage = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_CustomerLanguage = false;


		/// <summary>
		/// The only 64-bit column. When saving, 0 means NULL. FillRow reads it with Convert.ToInt64
		/// on MySQL and with a direct long unbox on SQL Server.
		/// </summary>
		private long _UserTrackingCookieID;
		/// Argument UserTrackingCookieID is of type long and is mapped to database field Chats.UserTrackingCookieID
		/// Allows nulls? True
		public long UserTrackingCookieID
		{
			get
			{
				return this._UserTrackingCookieID;
			}
			set
			{
				if (value != this._UserTrackingCookieID)
				{
					changeFlag_UserTrackingCookieID = true;
				}
				this._UserTrackingCookieID = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserTrackingCookieID = false;


		private bool _IsFromAgentInvite;
		/// Argument IsFromAgentInvite is of type bool and is mapped to database field Chats.IsFromAgentInvite
		/// Allows nulls? False
		public bool IsFromAgentInvite
		{
			get
			{
				return this._IsFromAgentInvite;
			}
			set
			{
				if (value != this._IsFromAgentInvite)
				{
					changeFlag_IsFromAgentInvite = true;
				}
				this._IsFromAgentInvite = value;
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsFromAgentInvite = false;


		#endregion
		#region Additional Members
		/// <summary>
		/// True until a load or a successful insert. Save branches on it to choose between insert
		/// and update, and Clear sets it back to true, so saving after Clear inserts a new row
		/// rather than overwriting the old one.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// This keeps track of extra fields from custom queries
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);		
		#endregion
		#region Static Methods
		/// Gets the list of columns for this table.
		/// Useful when selecting all columns to put into a DataManager or query.
		/// 
		/// The name of the table to prefix the column names with (runs faster).
		/// Defaults to no table name
		public static String GetColumnNames(String tableNameToUse)
		{
			// Builds the list of all 26 columns in table order and prefixes each with the table
			// name and a dot when one is given. GetColumnNames("c") gives
			// c.[ChatID],c.[DepartmentID],... while null or empty gives
			// [ChatID],[DepartmentID],... The square brackets are SQL Server identifier quoting.
			return string.Format("{0}[ChatID],{0}[DepartmentID],{0}[GroupID],{0}[UserID],{0}[CustomerUserID],{0}[ChatGuid],{0}[ChatNumber],{0}[DateStartedUTC],{0}[DateQueuedUTC],{0}[DateEndedUTC],{0}[DateDeletedUTC],{0}[SessionLengthInSeconds],{0}[AverageIdleSeconds],{0}[LongestIdleSeconds],{0}[InitialResponseSeconds],{0}[QueueWaitSeconds],{0}[CustomerIP],{0}[CustomerDisplayName],{0}[IsDeleted],{0}[IsIndexed],{0}[MessageCountIn],{0}[MessageCountOut],{0}[CustomerEmailAddress],{0}[CustomerLanguage],{0}[UserTrackingCookieID],{0}[IsFromAgentInvite]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}
		#endregion
		
		#region Methods
		
		/// Returns the value of the specified extra field
		public object GetCustomField(String fieldName)
		{
			object ret;
			// TryGetValue leaves ret as null when the key is absent, so an unknown field name
			// returns null instead of throwing. htExtras uses an ordinal case-insensitive
			// comparer, so "Total" and "total" reach the same entry.
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}

		/// Sets the value of the specified extra field. If the key is not found, it will be added to the extra fields dictionary.
		public void AddCustomField(String fieldName, object fieldValue)
		{
			// Indexer assignment adds a missing key and overwrites an existing one, so setting the
			// same field twice keeps only the last value. Field names that differ only in case
			// share one entry.
			htExtras[fieldName] = fieldValue;
		}

		/// Clears all set field members
		public void Clear()
		{
			// Values are reset through the property setters, which raise the change flag of every
			// field that was not already at its default. The ClearChangedFlags call below lowers
			// them all again. The extra fields in htExtras are not emptied here.
			this.ChatID = 0;
			this.DepartmentID = 0;
			this.GroupID = 0;
			this.UserID = 0;
			this.CustomerUserID = 0;
			this.ChatGuid = String.Empty;
			this.ChatNumber = String.Empty;
			this.DateStartedUTC = DateTime.MinValue;
			this.DateQueuedUTC = DateTime.MinValue;
			this.DateEndedUTC = DateTime.MinValue;
			this.DateDeletedUTC = DateTime.MinValue;
			this.SessionLengthInSeconds = 0;
			this.AverageIdleSeconds = 0;
			this.LongestIdleSeconds = 0;
			this.InitialResponseSeconds = 0;
			this.QueueWaitSeconds = 0;
			this.CustomerIP = String.Empty;
			this.CustomerDisplayName = String.Empty;
			this.IsDeleted = false;
			this.IsIndexed = false;
			this.MessageCountIn = 0;
			this.MessageCountOut = 0;
			this.CustomerEmailAddress = String.Empty;
			this.CustomerLanguage = String.Empty;
			this.UserTrackingCookieID = 0;
			this.IsFromAgentInvite = false;
			// Flags are cleared only after the setters above have raised them. IsNewRow is set
			// last, so the next Save inserts a new row.
			ClearChangedFlags();
			this.IsNewRow = true;
		}

		/// Clears the changed status of the fields.
		public void ClearChangedFlags()
		{
			// Lowers every column's flag without touching any value. Save, Load and FillRow all
			// call this after they finish writing fields.
			changeFlag_ChatID = false ;
			changeFlag_DepartmentID = false ;
			changeFlag_GroupID = false ;
			changeFlag_UserID = false ;
			changeFlag_CustomerUserID = false ;
			changeFlag_ChatGuid = false ;
			changeFlag_ChatNumber = false ;
			changeFlag_DateStartedUTC = false ;
			changeFlag_DateQueuedUTC = false ;
			changeFlag_DateEndedUTC = false ;
			changeFlag_DateDeletedUTC = false ;
			changeFlag_SessionLengthInSeconds = false ;
			changeFlag_AverageIdleSeconds = false ;
			changeFlag_LongestIdleSeconds = false ;
			changeFlag_InitialResponseSeconds = false ;
			changeFlag_QueueWaitSeconds = false ;
			changeFlag_CustomerIP = false ;
			changeFlag_CustomerDisplayName = false ;
			changeFlag_IsDeleted = false ;
			changeFlag_IsIndexed = false ;
			changeFlag_MessageCountIn = false ;
			changeFlag_MessageCountOut = false ;
			changeFlag_CustomerEmailAddress = false ;
			changeFlag_CustomerLanguage = false ;
			changeFlag_UserTrackingCookieID = false ;
			changeFlag_IsFromAgentInvite = false ;
		}


        #endregion

		#region Private methods

		#region Static/Shared methods
		/// <summary>
		/// Adds prebuilt CoreLab parameters to a command. A null params array is allowed and adds
		/// nothing; otherwise parameters are appended in the order given.
		/// </summary>
		protected static void FillMySQLParams (MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps != null)
			{
				foreach (MySqlParameter p in ps)
				{
					cmd.Parameters.Add(p);
				}
			}
		}
		
		#endregion
		
		#region Deletion methods

		/// Deletes a Chats record from the database by ChatID
		protected static void Delete(int ChatID_In)
		{
			// The key is bound as the named parameter @chatid instead of being concatenated into
			// the text. Only the table name is built into the string.
			DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + @" where ChatID=@chatid",
				new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@chatid", ChatID_In) }
			);
		}
		

		#endregion

		#region Item Save

		/// This method the inserts or updates the database based on if it is a new row. Use IsNewRow to find out if it is new.
		public virtual void Save()
		{
			// The impersonation scope wraps the whole save and is disposed when the using block
			// ends, including when an exception leaves it.
			using (new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect are handled. For any other configured type
				// nothing is written, yet the change flags below are still cleared.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}

				// Reached only when the chosen save method returns normally. An exception from
				// either path skips this call and leaves the flags raised.
				ClearChangedFlags();
			}
		}
		
		/// <summary>
		/// Saves the changes to the SQL Database
		/// </summary>
		protected void Save_SQL()
		{
			// Save code
			if (IsNewRow)
			{
				// Inserts every column except ChatID. The select Scope_Identity() in the same
				// batch returns the identity generated by this insert as a one-row result named
				// ChatID, which is why ExecuteReader is used here instead of ExecuteNonQuery.
				using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + " ([DepartmentID], [GroupID], [UserID], [CustomerUserID], [ChatGuid], [ChatNumber], [DateStartedUTC], [DateQueuedUTC], [DateEndedUTC], [DateDeletedUTC], [SessionLengthInSeconds], [AverageIdleSeconds], [LongestIdleSeconds], [InitialResponseSeconds], [QueueWaitSeconds], [CustomerIP], [CustomerDisplayName], [IsDeleted], [IsIndexed], [MessageCountIn], [MessageCountOut], [CustomerEmailAddress], [CustomerLanguage], [UserTrackingCookieID], [IsFromAgentInvite]) values (@DepartmentID, @GroupID, @UserID, @CustomerUserID, @ChatGuid, @ChatNumber, @DateStartedUTC, @DateQueuedUTC, @DateEndedUTC, @DateDeletedUTC, @SessionLengthInSeconds, @AverageIdleSeconds, @LongestIdleSeconds, @InitialResponseSeconds, @QueueWaitSeconds, @CustomerIP, @CustomerDisplayName, @IsDeleted, @IsIndexed, @MessageCountIn, @MessageCountOut, @CustomerEmailAddress, @CustomerLanguage, @UserTrackingCookieID, @IsFromAgentInvite);  select Scope_Identity() as ChatID;",
						new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID),
						new System.Data.SqlClient.SqlParameter("@GroupID", GroupID),
						(UserID == 0) ? new System.Data.SqlClient.SqlParameter("@UserID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserID", UserID),
						(CustomerUserID == 0) ? new System.Data.SqlClient.SqlParameter("@CustomerUserID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerUserID", CustomerUserID),
						new System.Data.SqlClient.SqlParameter("@ChatGuid", ChatGuid),
						new System.Data.SqlClient.SqlParameter("@ChatNumber", ChatNumber),
						new System.Data.SqlClient.SqlParameter("@DateStartedUTC", DateStartedUTC),
						(DateQueuedUTC == DateTime.MinValue)? new System.Data.SqlClient.SqlParameter("@DateQueuedUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DateQueuedUTC", DateQueuedUTC),
						(DateEndedUTC == DateTime.MinValue)? new System.Data.SqlClient.SqlParameter("@DateEndedUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DateEndedUTC", DateEndedUTC),
						(DateDeletedUTC == DateTime.MinValue)? new System.Data.SqlClient.SqlParameter("@DateDeletedUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DateDeletedUTC", DateDeletedUTC),
						(SessionLengthInSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@SessionLengthInSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@SessionLengthInSeconds", SessionLengthInSeconds),
						(AverageIdleSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@AverageIdleSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@AverageIdleSeconds", AverageIdleSeconds),
						(LongestIdleSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@LongestIdleSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@LongestIdleSeconds", LongestIdleSeconds),
						(InitialResponseSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@InitialResponseSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@InitialResponseSeconds", InitialResponseSeconds),
						new System.Data.SqlClient.SqlParameter("@QueueWaitSeconds", QueueWaitSeconds),
						new System.Data.SqlClient.SqlParameter("@CustomerIP", CustomerIP),
						(string.IsNullOrEmpty(CustomerDisplayName)) ? new System.Data.SqlClient.SqlParameter("@CustomerDisplayName", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerDisplayName", CustomerDisplayName),
						new System.Data.SqlClient.SqlParameter("@IsDeleted", IsDeleted),
						new System.Data.SqlClient.SqlParameter("@IsIndexed", IsIndexed),
						new System.Data.SqlClient.SqlParameter("@MessageCountIn", MessageCountIn),
						new System.Data.SqlClient.SqlParameter("@MessageCountOut", MessageCountOut),
						(string.IsNullOrEmpty(CustomerEmailAddress)) ? new System.Data.SqlClient.SqlParameter("@CustomerEmailAddress", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerEmailAddress", CustomerEmailAddress),
						(string.IsNullOrEmpty(CustomerLanguage)) ? new System.Data.SqlClient.SqlParameter("@CustomerLanguage", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerLanguage", CustomerLanguage),
						(UserTrackingCookieID == 0) ? new System.Data.SqlClient.SqlParameter("@UserTrackingCookieID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserTrackingCookieID", UserTrackingCookieID),
						new System.Data.SqlClient.SqlParameter("@IsFromAgentInvite", IsFromAgentInvite)))
				{
					// Scope_Identity returns a decimal, so the value is turned into text and
					// parsed. An identity of 42 reads as "42" and becomes 42.
					reader.Read();
					this.ChatID = int.Parse(reader["ChatID"].ToString());
				}
				// Set only after the new key has been read, so if the insert throws, the object
				// stays new and a later Save tries the insert again.
				IsNewRow = false;
			}
			else
			{
				// Writes every column, not only the flagged ones, and matches the row on the
				// current ChatID. The affected-row count is discarded, so an ID with no matching
				// row changes nothing and raises nothing here.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + " set [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [UserID]=@UserID, [CustomerUserID]=@CustomerUserID, [ChatGuid]=@ChatGuid, [ChatNumber]=@ChatNumber, [DateStartedUTC]=@DateStartedUTC, [DateQueuedUTC]=@DateQueuedUTC, [DateEndedUTC]=@DateEndedUTC, [DateDeletedUTC]=@DateDeletedUTC, [SessionLengthInSeconds]=@SessionLengthInSeconds, [AverageIdleSeconds]=@AverageIdleSeconds, [LongestIdleSeconds]=@LongestIdleSeconds, [InitialResponseSeconds]=@InitialResponseSeconds, [QueueWaitSeconds]=@QueueWaitSeconds, [CustomerIP]=@CustomerIP, [CustomerDisplayName]=@CustomerDisplayName, [IsDeleted]=@IsDeleted, [IsIndexed]=@IsIndexed, [MessageCountIn]=@MessageCountIn, [MessageCountOut]=@MessageCountOut, [CustomerEmailAddress]=@CustomerEmailAddress, [CustomerLanguage]=@CustomerLanguage, [UserTrackingCookieID]=@UserTrackingCookieID, [IsFromAgentInvite]=@IsFromAgentInvite where [ChatID] = @ChatID",
						new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID),
						new System.Data.SqlClient.SqlParameter("@GroupID", GroupID),
						(UserID == 0) ? new System.Data.SqlClient.SqlParameter("@UserID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserID", UserID),
						(CustomerUserID == 0) ? new System.Data.SqlClient.SqlParameter("@CustomerUserID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerUserID", CustomerUserID),
						new System.Data.SqlClient.SqlParameter("@ChatGuid", ChatGuid),
						new System.Data.SqlClient.SqlParameter("@ChatNumber", ChatNumber),
						new System.Data.SqlClient.SqlParameter("@DateStartedUTC", DateStartedUTC),
						(DateQueuedUTC == DateTime.MinValue)? new System.Data.SqlClient.SqlParameter("@DateQueuedUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DateQueuedUTC", DateQueuedUTC),
						(DateEndedUTC == DateTime.MinValue)? new System.Data.SqlClient.SqlParameter("@DateEndedUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DateEndedUTC", DateEndedUTC),
						(DateDeletedUTC == DateTime.MinValue)? new System.Data.SqlClient.SqlParameter("@DateDeletedUTC", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DateDeletedUTC", DateDeletedUTC),
						(SessionLengthInSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@SessionLengthInSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@SessionLengthInSeconds", SessionLengthInSeconds),
						(AverageIdleSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@AverageIdleSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@AverageIdleSeconds", AverageIdleSeconds),
						(LongestIdleSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@LongestIdleSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@LongestIdleSeconds", LongestIdleSeconds),
						(InitialResponseSeconds == 0) ? new System.Data.SqlClient.SqlParameter("@InitialResponseSeconds", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@InitialResponseSeconds", InitialResponseSeconds),
						new System.Data.SqlClient.SqlParameter("@QueueWaitSeconds", QueueWaitSeconds),
						new System.Data.SqlClient.SqlParameter("@CustomerIP", CustomerIP),
						(string.IsNullOrEmpty(CustomerDisplayName)) ? new System.Data.SqlClient.SqlParameter("@CustomerDisplayName", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerDisplayName", CustomerDisplayName),
						new System.Data.SqlClient.SqlParameter("@IsDeleted", IsDeleted),
						new System.Data.SqlClient.SqlParameter("@IsIndexed", IsIndexed),
						new System.Data.SqlClient.SqlParameter("@MessageCountIn", MessageCountIn),
						new System.Data.SqlClient.SqlParameter("@MessageCountOut", MessageCountOut),
						(string.IsNullOrEmpty(CustomerEmailAddress)) ? new System.Data.SqlClient.SqlParameter("@CustomerEmailAddress", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerEmailAddress", CustomerEmailAddress),
						(string.IsNullOrEmpty(CustomerLanguage)) ? new System.Data.SqlClient.SqlParameter("@CustomerLanguage", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@CustomerLanguage", CustomerLanguage),
						(UserTrackingCookieID == 0) ? new System.Data.SqlClient.SqlParameter("@UserTrackingCookieID", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserTrackingCookieID", UserTrackingCookieID),
						new System.Data.SqlClient.SqlParameter("@IsFromAgentInvite", IsFromAgentInvite),
						new System.Data.SqlClient.SqlParameter("@ChatID", ChatID)

				);
			}
		}
		
		/// <summary>
		/// Saves the changes to the MySQL database directly
		/// </summary>
		protected void Save_MySQLDirect()
		{
			// Declared outside the try block so the finally block can dispose whichever of them
			// was created before a failure.
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;

			try
			{

			// Save code
			if (IsNewRow)
			{
				// Holds the shared ensureNoOtherSaves lock from opening the connection through
				// reading the new key. No other code in this process that locks the same object
				// can run in between.
				lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
				{

				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				// The column list leaves out ChatID, which the database generates. Names are
				// unquoted here because this text runs on MySQL.
				cmd = new CoreLab.MySql.MySqlCommand(@"insert into " + TableName + " (DepartmentID, GroupID, UserID, CustomerUserID, ChatGuid, ChatNumber, DateStartedUTC, DateQueuedUTC, DateEndedUTC, DateDeletedUTC, SessionLengthInSeconds, AverageIdleSeconds, LongestIdleSeconds, InitialResponseSeconds, QueueWaitSeconds, CustomerIP, CustomerDisplayName, IsDeleted, IsIndexed, MessageCountIn, MessageCountOut, CustomerEmailAddress, CustomerLanguage, UserTrackingCookieID, IsFromAgentInvite) values (@DepartmentID, @GroupID, @UserID, @CustomerUserID, @ChatGuid, @ChatNumber, @DateStartedUTC, @DateQueuedUTC, @DateEndedUTC, @DateDeletedUTC, @SessionLengthInSeconds, @AverageIdleSeconds, @LongestIdleSeconds, @InitialResponseSeconds, @QueueWaitSeconds, @CustomerIP, @CustomerDisplayName, @IsDeleted, @IsIndexed, @MessageCountIn, @MessageCountOut, @CustomerEmailAddress, @CustomerLanguage, @UserTrackingCookieID, @IsFromAgentInvite)", conn);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Add("@DepartmentID", DepartmentID);
				cmd.Parameters.Add("@GroupID", GroupID);
				// Each optional column chooses DBNull or its value under the same rules as
				// Save_SQL. The choices are written out as if/else because parameters are added
				// one at a time.
				if (UserID == 0)
				{
					cmd.Parameters.Add("@UserID", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@UserID", UserID);
				}
				if (CustomerUserID == 0)
				{
					cmd.Parameters.Add("@CustomerUserID", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerUserID", CustomerUserID);
				}
				cmd.Parameters.Add("@ChatGuid", ChatGuid);
				cmd.Parameters.Add("@ChatNumber", ChatNumber);
				cmd.Parameters.Add("@DateStartedUTC", DateStartedUTC);
				if (DateQueuedUTC == DateTime.MinValue)
				{
					cmd.Parameters.Add("@DateQueuedUTC", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@DateQueuedUTC", DateQueuedUTC);
				}
				if (DateEndedUTC == DateTime.MinValue)
				{
					cmd.Parameters.Add("@DateEndedUTC", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@DateEndedUTC", DateEndedUTC);
				}
				if (DateDeletedUTC == DateTime.MinValue)
				{
					cmd.Parameters.Add("@DateDeletedUTC", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@DateDeletedUTC", DateDeletedUTC);
				}
				if (SessionLengthInSeconds == 0)
				{
					cmd.Parameters.Add("@SessionLengthInSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@SessionLengthInSeconds", SessionLengthInSeconds);
				}
				if (AverageIdleSeconds == 0)
				{
					cmd.Parameters.Add("@AverageIdleSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@AverageIdleSeconds", AverageIdleSeconds);
				}
				if (LongestIdleSeconds == 0)
				{
					cmd.Parameters.Add("@LongestIdleSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@LongestIdleSeconds", LongestIdleSeconds);
				}
				if (InitialResponseSeconds == 0)
				{
					cmd.Parameters.Add("@InitialResponseSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@InitialResponseSeconds", InitialResponseSeconds);
				}
				cmd.Parameters.Add("@QueueWaitSeconds", QueueWaitSeconds);
				cmd.Parameters.Add("@CustomerIP", CustomerIP);
				if (CustomerDisplayName == null || CustomerDisplayName.Length == 0)
				{
					cmd.Parameters.Add("@CustomerDisplayName", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerDisplayName", CustomerDisplayName);
				}
				// MySQL receives booleans as the integers 1 and 0.
				cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
				cmd.Parameters.Add("@IsIndexed", IsIndexed ? 1 : 0);
				cmd.Parameters.Add("@MessageCountIn", MessageCountIn);
				cmd.Parameters.Add("@MessageCountOut", MessageCountOut);
				if (CustomerEmailAddress == null || CustomerEmailAddress.Length == 0)
				{
					cmd.Parameters.Add("@CustomerEmailAddress", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerEmailAddress", CustomerEmailAddress);
				}
				if (CustomerLanguage == null || CustomerLanguage.Length == 0)
				{
					cmd.Parameters.Add("@CustomerLanguage", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerLanguage", CustomerLanguage);
				}
				if (UserTrackingCookieID == 0)
				{
					cmd.Parameters.Add("@UserTrackingCookieID", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
				}
				cmd.Parameters.Add("@IsFromAgentInvite", IsFromAgentInvite ? 1 : 0);
	
				// The statement runs inside the lock, on the connection opened just above.
				cmd.ExecuteNonQuery();
				
				// InsertId is read from the same command that ran the insert. Convert.ToInt32
				// narrows it and throws OverflowException if it exceeds Int32.MaxValue.
				this.ChatID = Convert.ToInt32(cmd.InsertId);

				}
				// Sits outside the lock but inside the try block, so it is reached only when the
				// insert and the key read both succeeded.
				IsNewRow = false;
			}
			else
			{
				// Updates open their own connection and do not take the ensureNoOtherSaves lock.
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand(@"update " + TableName + " set DepartmentID=@DepartmentID, GroupID=@GroupID, UserID=@UserID, CustomerUserID=@CustomerUserID, ChatGuid=@ChatGuid, ChatNumber=@ChatNumber, DateStartedUTC=@DateStartedUTC, DateQueuedUTC=@DateQueuedUTC, DateEndedUTC=@DateEndedUTC, DateDeletedUTC=@DateDeletedUTC, SessionLengthInSeconds=@SessionLengthInSeconds, AverageIdleSeconds=@AverageIdleSeconds, LongestIdleSeconds=@LongestIdleSeconds, InitialResponseSeconds=@InitialResponseSeconds, QueueWaitSeconds=@QueueWaitSeconds, CustomerIP=@CustomerIP, CustomerDisplayName=@CustomerDisplayName, IsDeleted=@IsDeleted, IsIndexed=@IsIndexed, MessageCountIn=@MessageCountIn, MessageCountOut=@MessageCountOut, CustomerEmailAddress=@CustomerEmailAddress, CustomerLanguage=@CustomerLanguage, UserTrackingCookieID=@UserTrackingCookieID, IsFromAgentInvite=@IsFromAgentInvite where ChatID = @ChatID", conn);
				cmd.CommandType = CommandType.Text;
				// The where clause uses the in-memory ChatID, so the object must have been loaded
				// or inserted first for the update to reach its row.
				cmd.Parameters.Add("@ChatID", ChatID);
				cmd.Parameters.Add("@DepartmentID", DepartmentID);
				cmd.Parameters.Add("@GroupID", GroupID);
				if (UserID == 0)
				{
					cmd.Parameters.Add("@UserID", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@UserID", UserID);
				}
				if (CustomerUserID == 0)
				{
					cmd.Parameters.Add("@CustomerUserID", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerUserID", CustomerUserID);
				}
				cmd.Parameters.Add("@ChatGuid", ChatGuid);
				cmd.Parameters.Add("@ChatNumber", ChatNumber);
				cmd.Parameters.Add("@DateStartedUTC", DateStartedUTC);
				if (DateQueuedUTC == DateTime.MinValue)
				{
					cmd.Parameters.Add("@DateQueuedUTC", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@DateQueuedUTC", DateQueuedUTC);
				}
				if (DateEndedUTC == DateTime.MinValue)
				{
					cmd.Parameters.Add("@DateEndedUTC", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@DateEndedUTC", DateEndedUTC);
				}
				if (DateDeletedUTC == DateTime.MinValue)
				{
					cmd.Parameters.Add("@DateDeletedUTC", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@DateDeletedUTC", DateDeletedUTC);
				}
				if (SessionLengthInSeconds == 0)
				{
					cmd.Parameters.Add("@SessionLengthInSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@SessionLengthInSeconds", SessionLengthInSeconds);
				}
				if (AverageIdleSeconds == 0)
				{
					cmd.Parameters.Add("@AverageIdleSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@AverageIdleSeconds", AverageIdleSeconds);
				}
				if (LongestIdleSeconds == 0)
				{
					cmd.Parameters.Add("@LongestIdleSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@LongestIdleSeconds", LongestIdleSeconds);
				}
				if (InitialResponseSeconds == 0)
				{
					cmd.Parameters.Add("@InitialResponseSeconds", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@InitialResponseSeconds", InitialResponseSeconds);
				}
				cmd.Parameters.Add("@QueueWaitSeconds", QueueWaitSeconds);
				cmd.Parameters.Add("@CustomerIP", CustomerIP);
				if (CustomerDisplayName == null || CustomerDisplayName.Length == 0)
				{
					cmd.Parameters.Add("@CustomerDisplayName", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerDisplayName", CustomerDisplayName);
				}
				cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
				cmd.Parameters.Add("@IsIndexed", IsIndexed ? 1 : 0);
				cmd.Parameters.Add("@MessageCountIn", MessageCountIn);
				cmd.Parameters.Add("@MessageCountOut", MessageCountOut);
				if (CustomerEmailAddress == null || CustomerEmailAddress.Length == 0)
				{
					cmd.Parameters.Add("@CustomerEmailAddress", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerEmailAddress", CustomerEmailAddress);
				}
				if (CustomerLanguage == null || CustomerLanguage.Length == 0)
				{
					cmd.Parameters.Add("@CustomerLanguage", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@CustomerLanguage", CustomerLanguage);
				}
				if (UserTrackingCookieID == 0)
				{
					cmd.Parameters.Add("@UserTrackingCookieID", DBNull.Value);
				}
				else
				{
					cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
				}
				cmd.Parameters.Add("@IsFromAgentInvite", IsFromAgentInvite ? 1 : 0);
	
				// The affected-row count is discarded, as in the SQL Server path.
				cmd.ExecuteNonQuery();
			}

			}
			finally
			{
				// Runs on every exit, including after exceptions. The command is released before
				// its connection is closed.
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

		}

        #endregion
		
		#region Item Load

		/// Loads an instance of ChatEntity from the database
		/// True if it loaded the Entity properly
		private bool Load(int ChatID_In)
		{
			// Stays false when the configured type is neither SqlServer nor MySQLDirect, which
			// makes Get return null in that case.
			bool retVal = false;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    // Returns false when no row matches. In that case the object's existing values
                    // are left untouched.
                    retVal = Load_SQL(ChatID_In);
                }
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    retVal = Load_MySQLDirect(ChatID_In);
                }
            }

			// Changed flags must be cleared after loading
			ClearChangedFlags();
			return retVal;
		}
		
		/// <summary>
		/// Loads by key on SQL Server and reports whether a row was found.
		/// </summary>
		private bool Load_SQL(int ChatID_In)
		{
			// Selects every column so that FillRow finds each name it reads. The ID is bound as
			// @ChatID.
			using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"select * from " + TableName + @" where [ChatID] = @ChatID", new System.Data.SqlClient.SqlParameter("@ChatID", ChatID_In)))
			{
				// No matching row returns false before Clear runs, so the object keeps whatever
				// values it already had.
				if (!reader.Read())
				{
					return false;
				}

				// Clear resets fields and flags and marks the row as new. FillRow then overwrites
				// every column and sets IsNewRow back to false. Only the first row the reader
				// returns is used.
				Clear();

				FillRow(reader);
			}
			return true;
		}

		/// <summary>
		/// The MySQL counterpart of Load_SQL, opening and closing its own connection.
		/// </summary>
		private bool Load_MySQLDirect(int ChatID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			// All three start as null so the finally block can release only what was actually
			// created.
			CoreLab.MySql.MySqlDataReader reader = null;

			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand(@"select * from " + TableName + @" where ChatID = @ChatID", conn);
				cmd.CommandType = CommandType.Text;
				// Passes a single CoreLab parameter built directly, without the SqlParameter
				// conversion that the list queries use.
				FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@ChatID", ChatID_In));
				reader = cmd.ExecuteReader();
				// A null reader is treated like an empty result. The early return still passes
				// through the finally block, which closes the reader, command and connection.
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
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}


		/// Loads an instance of ChatEntity from the database
		public static ChatEntity Get(int ChatID_In)
		{
			// Creates a fresh entity and loads it through the private Load method.
			ChatEntity retVal = new ChatEntity();
			bool bSuccess = retVal.Load(ChatID_In);

			// When no row matches, or the database type is unsupported, null is returned instead
			// of a blank entity.
			if (bSuccess == false)
			{
				retVal = null;
			}
			return retVal;
		}
		
		/// Gets a ChatEntity based on the table Primary Key
		public static ChatEntity GetByChatID(int ChatID_In)
		{
			// Unlike Get, this goes through GetItemFromQuery. On MySQL the @id SqlParameter is
			// converted by ConvertParametersToMySQLDirect, and if several rows come back, the
			// first one is returned.
			return GetItemFromQuery(@"select * from " + TableName + @" where ChatID = @id", new System.Data.SqlClient.SqlParameter("@id", ChatID_In));
		}
	
		/// <summary>
		/// Fills in the row pulled from the data store.
		/// </summary>
		public void FillRow(System.Data.IDataReader reader)
		{
			object o;

			// The MySQL branch reads every column through Convert and accepts NULL in all of them.
			// The SQL Server branch casts the non-nullable columns directly, so there the reader
			// must return exactly int, string, DateTime or long.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				o = reader["ChatID"];
				if (o == DBNull.Value)
				{
					this.ChatID = 0;
				}
				else
				{
					// Convert.ToInt32 accepts whatever numeric type the driver returns, such as a
					// long. It throws OverflowException if the value does not fit in an int.
					this.ChatID = Convert.ToInt32(o);
				}

				o = reader["DepartmentID"];
				if (o == DBNull.Value)
				{
					this.DepartmentID = 0;
				}
				else
				{
					this.DepartmentID = Convert.ToInt32(o);
				}

				o = reader["GroupID"];
				if (o == DBNull.Value)
				{
					this.GroupID = 0;
				}
				else
				{
					this.GroupID = Convert.ToInt32(o);
				}

				o = reader["UserID"];
				if (o == DBNull.Value)
				{
					this.UserID = 0;
				}
				else
				{
					this.UserID = Convert.ToInt32(o);
				}

				o = reader["CustomerUserID"];
				if (o == DBNull.Value)
				{
					this.CustomerUserID = 0;
				}
				else
				{
					this.CustomerUserID = Convert.ToInt32(o);
				}

				o = reader["ChatGuid"];
				if (o == DBNull.Value)
				{
					this.ChatGuid = String.Empty;
				}
				else
				{
					// Any non-null value becomes text through ToString.
					this.ChatGuid = o.ToString();
				}

				o = reader["ChatNumber"];
				if (o == DBNull.Value)
				{
					this.ChatNumber = String.Empty;
				}
				else
				{
					this.ChatNumber = o.ToString();
				}

				o = reader["DateStartedUTC"];
				if (o == DBNull.Value)
				{
					this.DateStartedUTC = DateTime.MinValue;
				}
				else
				{
					// Dates are cast, not converted, so the driver must return a DateTime here, or
					// the cast throws InvalidCastException.
					this.DateStartedUTC = (DateTime)o;
				}

				o = reader["DateQueuedUTC"];
				if (o == DBNull.Value)
				{
					this.DateQueuedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateQueuedUTC = (DateTime)o;
				}

				o = reader["DateEndedUTC"];
				if (o == DBNull.Value)
				{
					this.DateEndedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateEndedUTC = (DateTime)o;
				}

				o = reader["DateDeletedUTC"];
				if (o == DBNull.Value)
				{
					this.DateDeletedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateDeletedUTC = (DateTime)o;
				}

				o = reader["SessionLengthInSeconds"];
				if (o == DBNull.Value)
				{
					this.SessionLengthInSeconds = 0;
				}
				else
				{
					this.SessionLengthInSeconds = Convert.ToInt32(o);
				}

				o = reader["AverageIdleSeconds"];
				if (o == DBNull.Value)
				{
					this.AverageIdleSeconds = 0;
				}
				else
				{
					this.AverageIdleSeconds = Convert.ToInt32(o);
				}

				o = reader["LongestIdleSeconds"];
				if (o == DBNull.Value)
				{
					this.LongestIdleSeconds = 0;
				}
				else
				{
					this.LongestIdleSeconds = Convert.ToInt32(o);
				}

				o = reader["InitialResponseSeconds"];
				if (o == DBNull.Value)
				{
					this.InitialResponseSeconds = 0;
				}
				else
				{
					this.InitialResponseSeconds = Convert.ToInt32(o);
				}

				o = reader["QueueWaitSeconds"];
				if (o == DBNull.Value)
				{
					this.QueueWaitSeconds = 0;
				}
				else
				{
					this.QueueWaitSeconds = Convert.ToInt32(o);
				}

				o = reader["CustomerIP"];
				if (o == DBNull.Value)
				{
					this.CustomerIP = String.Empty;
				}
				else
				{
					this.CustomerIP = o.ToString();
				}

				o = reader["CustomerDisplayName"];
				if (o == DBNull.Value)
				{
					this.CustomerDisplayName = String.Empty;
				}
				else
				{
					this.CustomerDisplayName = o.ToString();
				}

				o = reader["IsDeleted"];
				if (o == DBNull.Value)
				{
					this.IsDeleted = false;
				}
				else
				{
					// Convert.ToBoolean maps a numeric 0 to false and any other number to true, so
					// a stored 1 reads as true.
					this.IsDeleted = Convert.ToBoolean(o);
				}

				o = reader["IsIndexed"];
				if (o == DBNull.Value)
				{
					this.IsIndexed = false;
				}
				else
				{
					this.IsIndexed = Convert.ToBoolean(o);
				}

				o = reader["MessageCountIn"];
				if (o == DBNull.Value)
				{
					this.MessageCountIn = 0;
				}
				else
				{
					this.MessageCountIn = Convert.ToInt32(o);
				}

				o = reader["MessageCountOut"];
				if (o == DBNull.Value)
				{
					this.MessageCountOut = 0;
				}
				else
				{
					this.MessageCountOut = Convert.ToInt32(o);
				}

				o = reader["CustomerEmailAddress"];
				if (o == DBNull.Value)
				{
					this.CustomerEmailAddress = String.Empty;
				}
				else
				{
					this.CustomerEmailAddress = o.ToString();
				}

				o = reader["CustomerLanguage"];
				if (o == DBNull.Value)
				{
					this.CustomerLanguage = String.Empty;
				}
				else
				{
					this.CustomerLanguage = o.ToString();
				}

				o = reader["UserTrackingCookieID"];
				if (o == DBNull.Value)
				{
					this.UserTrackingCookieID = 0;
				}
				else
				{
					this.UserTrackingCookieID = Convert.ToInt64(o);
				}

				o = reader["IsFromAgentInvite"];
				if (o == DBNull.Value)
				{
					this.IsFromAgentInvite = false;
				}
				else
				{
					this.IsFromAgentInvite = Convert.ToBoolean(o);
				}
	
			}
			else
			{
				// These columns are non-nullable, so they are unboxed straight from the reader. A
				// DBNull here would raise InvalidCastException.
				this.ChatID = (int)reader["ChatID"];
				this.DepartmentID = (int)reader["DepartmentID"];
				this.GroupID = (int)reader["GroupID"];
				o = reader["UserID"];
				if (o == DBNull.Value)
				{
					this.UserID = 0;
				}
				else
				{
					this.UserID = (int)o;
				}

				o = reader["CustomerUserID"];
				if (o == DBNull.Value)
				{
					this.CustomerUserID = 0;
				}
				else
				{
					this.CustomerUserID = (int)o;
				}

				// Strings are cast directly, so a NULL in ChatGuid, ChatNumber or CustomerIP would
				// throw instead of becoming empty.
				this.ChatGuid = (string)reader["ChatGuid"];
				this.ChatNumber = (string)reader["ChatNumber"];
				this.DateStartedUTC = (DateTime)reader["DateStartedUTC"];
				o = reader["DateQueuedUTC"];
				if (o == DBNull.Value)
				{
					this.DateQueuedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateQueuedUTC = (DateTime)o;
				}

				o = reader["DateEndedUTC"];
				if (o == DBNull.Value)
				{
					this.DateEndedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateEndedUTC = (DateTime)o;
				}

				o = reader["DateDeletedUTC"];
				if (o == DBNull.Value)
				{
					this.DateDeletedUTC = DateTime.MinValue;
				}
				else
				{
					this.DateDeletedUTC = (DateTime)o;
				}

				o = reader["SessionLengthInSeconds"];
				if (o == DBNull.Value)
				{
					this.SessionLengthInSeconds = 0;
				}
				else
				{
					this.SessionLengthInSeconds = (int)o;
				}

				o = reader["AverageIdleSeconds"];
				if (o == DBNull.Value)
				{
					this.AverageIdleSeconds = 0;
				}
				else
				{
					this.AverageIdleSeconds = (int)o;
				}

				o = reader["LongestIdleSeconds"];
				if (o == DBNull.Value)
				{
					this.LongestIdleSeconds = 0;
				}
				else
				{
					this.LongestIdleSeconds = (int)o;
				}

				o = reader["InitialResponseSeconds"];
				if (o == DBNull.Value)
				{
					this.InitialResponseSeconds = 0;
				}
				else
				{
					this.InitialResponseSeconds = (int)o;
				}

				this.QueueWaitSeconds = (int)reader["QueueWaitSeconds"];
				this.CustomerIP = (string)reader["CustomerIP"];
				o = reader["CustomerDisplayName"];
				if (o == DBNull.Value)
				{
					this.CustomerDisplayName = String.Empty;
				}
				else
				{
					this.CustomerDisplayName = (string)o;
				}

				// Booleans go through Convert.ToBoolean even on SQL Server, so both a bit column
				// and a numeric column read correctly.
				this.IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
				this.IsIndexed = Convert.ToBoolean(reader["IsIndexed"]);
				this.MessageCountIn = (int)reader["MessageCountIn"];
				this.MessageCountOut = (int)reader["MessageCountOut"];
				o = reader["CustomerEmailAddress"];
				if (o == DBNull.Value)
				{
					this.CustomerEmailAddress = String.Empty;
				}
				else
				{
					this.CustomerEmailAddress = (string)o;
				}

				o = reader["CustomerLanguage"];
				if (o == DBNull.Value)
				{
					this.CustomerLanguage = String.Empty;
				}
				else
				{
					this.CustomerLanguage = (string)o;
				}

				o = reader["UserTrackingCookieID"];
				if (o == DBNull.Value)
				{
					this.UserTrackingCookieID = 0;
				}
				else
				{
					// The unbox needs the column to come back as a long. An int value would throw
					// InvalidCastException.
					this.UserTrackingCookieID = (long)o;
				}

				this.IsFromAgentInvite = Convert.ToBoolean(reader["IsFromAgentInvite"]);
			}

			// Marking the row as existing makes the next Save update by ChatID. Clearing the flags
			// afterwards discards the ones the setters raised while filling.
			IsNewRow = false;
			// Changed flags must be cleared be after loading
			ClearChangedFlags();
		}

		/// Returns a list of ChatEntities from the database via custom query.
		/// Query requirements: Need to return all rows as full ChatEntities
		public static List<ChatEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			List<ChatEntity> retList = new List<ChatEntity>();
			using (new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect falls through to the SQL Server reader.
				// GetItemFromQuery differs here: it runs no query for unknown types.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					// An empty extras array means no custom fields are copied into the entities.
					retList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					retList = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return retList;
		}
		/// <summary>
		/// Runs the query on SQL Server and builds one entity per row. The caller is expected to
		/// have set up impersonation, as the public wrappers do.
		/// </summary>
		public static List<ChatEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			List<ChatEntity> retList = new List<ChatEntity>();
			// The reader is disposed by the using block. Each row becomes a new ChatEntity filled
			// by FillRow.
			using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					ChatEntity obj = new ChatEntity();
					obj.FillRow(reader);
					// Each name in extras is read from the current row and stored in htExtras,
					// where GetCustomField can read it. SqlDataReader throws
					// IndexOutOfRangeException when a name is not in the result set.
					foreach (string extra in extras)
					{
						obj.htExtras[extra] = reader[extra];
					}
					retList.Add(obj);
				}
			}
			return retList;
		}
		/// <summary>
		/// The MySQL counterpart of GetListFromQuery_SQL. It accepts SqlParameters so callers can
		/// pass the same arguments on either database.
		/// </summary>
		public static List<ChatEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			List<ChatEntity> retList = new List<ChatEntity>();
			// The query text and SqlParameters are converted into a MySQL query and CoreLab
			// parameters before any connection opens. The converted query is what runs.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData cnv = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;
			try
            {
                // Follows the open, run and finally-dispose pattern of Load_MySQLDirect, but reads
                // every row instead of only the first.
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new CoreLab.MySql.MySqlCommand(cnv.query, conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, cnv.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
					// Built and filled the same way as in the SQL Server path, including the
					// copying of extra columns into htExtras.
					ChatEntity obj = new ChatEntity();
					obj.FillRow(reader);
					foreach (string extra in extras)
					{
						obj.htExtras[extra] = reader[extra];
					}
					retList.Add(obj);
				}
            }
            finally
            {
                // The reader is closed before the command and connection, on both normal and
                // exceptional exits.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        	return retList;
		}
		/// <summary>
		/// Uses the same dispatch as GetListFromQuery but forwards the extras names, so custom
		/// columns such as joined or aggregated values end up in each entity's htExtras.
		/// </summary>
		public static List<ChatEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			List<ChatEntity> retList = new List<ChatEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retList = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						retList = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return retList;
		}

		/// Gets a single instance of ChatEntity from the database via custom query.
		public static ChatEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			// Only the two known types run a query. Any other type leaves the list empty, and null
			// is returned.
			List<ChatEntity> objList = new List<ChatEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						objList = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						objList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			// The whole result is read into memory before the first row is taken, so a query that
			// matches many rows still loads all of them.
			if (objList.Count == 0)
			{
				return null;
			}
			return objList[0];
		}
		
		/// Gets a list of ChatEntity objects from the data store
		public static List<ChatEntity> GetAll()
		{
			// The cast selects the string overload. A null orderby adds no order by clause.
			return GetAll((string)null);
		}

		/// Gets a list of ChatEntity objects from the data store
		public static List<ChatEntity> GetAll(string orderby)
		{
			string orderByText = "";
			if(!string.IsNullOrEmpty(orderby))
			{
				// orderby is appended as raw text, so it must be valid SQL for the target
				// database, for example "DateStartedUTC desc".
				orderByText = " order by " + orderby;
			}
			return GetListFromQuery(@"select * from " + TableName + orderByText);
		}

		/// Gets a dictionary of ChatEntity objects from the data store
		public static Dictionary<int, ChatEntity> GetDictionary() 
		{ 
			Dictionary<int, ChatEntity> retDic = new Dictionary<int, ChatEntity>(); 
			List<ChatEntity> theList = GetAll(); 
			foreach (ChatEntity obj in theList) 
			{ 
				// Keyed by ChatID. If two rows share an ID, the later one in the list replaces the
				// earlier one.
				retDic[obj.ChatID] = obj; 
			} 
			return retDic; 
		}

		#region Paged by index version

		/// Gets a paged list of ChatEntity objects from the data store
		/// 
		/// The zero-index page number to get
		/// The number of items in a page
		/// Columns to return
		/// Table name and possibly joins or filters
		/// Ordering
		/// Where clause
		/// The total number of items in the query without paging
		/// Parameters for the query
		public static List<ChatEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			// Turns a page into a range: pageindex 2 with pagesize 25 skips 50 items and takes 25.
			return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
		}

		#endregion

		#region Paged by range version

		/// Gets a paged list of ChatEntity objects from the data store
		/// 
		/// The zero-index first item number to get from the database
		/// The number of items to return
		/// Columns to return
		/// Table name and possibly joins or filters
		/// Ordering
		/// Where clause
		/// The total number of items in the query without paging
		/// Parameters for the query
		public static List<ChatEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			// Assigned first so the out parameter has a value on every return path, including the
			// early empty-list return below.
			totalItems = 0;

			if(string.IsNullOrEmpty(orderby))
			{
				// Offset paging needs a defined row order, so an empty or null orderby is rejected
				// before any query runs.
				throw new ArgumentException("orderby is required");
			}


			// Wrap the source query
			System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> paramList = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(parms);
			StringBuilder sbQuery = new StringBuilder();
			// from and select are inserted as raw text. For example, select "*", from "Chats" and
			// where "IsDeleted=0" build select * from Chats where IsDeleted=0.
			sbQuery.AppendFormat(@"select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
			{
				sbQuery.AppendFormat(@"where {0} ", where);
			}

            
			// ConvertToRangedQuery receives the unordered query plus orderby, skip and take. A
			// null or empty result means no ranged form was built, and the code falls back to
			// slicing in memory.
			string customQuery = DataLayerShortcut.ConvertToRangedQuery(sbQuery.ToString(), orderby, skip, take);

			// Use the ranged query if one could be built
			if(!string.IsNullOrEmpty(customQuery))
			{
				// The builder is reused for the count query, which repeats from and where but
				// leaves out the ordering.
				sbQuery.Length = 0;
				sbQuery.AppendFormat(@"select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where))
				{
					sbQuery.AppendFormat(@"where {0} ", where);
				}
				
				// The count and the data query receive the same parameters, because the where
				// clause they share may refer to them.
				totalItems = DataLayerShortcut.ExecuteScalar(sbQuery.ToString(), paramList.ToArray());

				return GetListFromQuery(customQuery, paramList.ToArray());
			}
			else
			{
				// Just run a simple query and skip the records not wanted :(
				
				sbQuery.Length = 0;
				// Rebuilds the full query with its ordering, then loads every matching row and
				// slices the requested window out of memory.
				sbQuery.AppendFormat(@"select {1} from {0} ", from, select); 
				if(!string.IsNullOrEmpty(where))
				{
					sbQuery.AppendFormat(@"where {0} ", where);
				}
				if(!string.IsNullOrEmpty(orderby))
				{
					sbQuery.AppendFormat(@"order by {0} ", orderby);
				}
				
				// Every matching row is materialised here, so the cost grows with the whole
				// result, not with the page size.
				System.Collections.Generic.List<ChatEntity> retList = new System.Collections.Generic.List<ChatEntity>(GetListFromQuery(sbQuery.ToString(), paramList.ToArray()));
				int startRange = skip;
				// A skip at or past the end of the rows returns an empty list, and totalItems
				// stays 0 on this path.
				if(startRange >= retList.Count)
				{
					return new System.Collections.Generic.List<ChatEntity>();
				}
				// With 120 rows, skip 100 and take 25, numberOfItems is min(25, 20) = 20, so items
				// 100 to 119 are returned and totalItems becomes 120.
				int numberOfItems = Math.Min(take, retList.Count - startRange);
				System.Collections.Generic.List<ChatEntity> actualRetList = new System.Collections.Generic.List<ChatEntity>();
				actualRetList.AddRange(retList.GetRange(startRange,  numberOfItems));

				// On the fallback path, the total is the number of rows the unpaged query
				// returned.
				totalItems = retList.Count;

				return actualRetList;
			}
		}

		#endregion


		/// Gets a list of ChatEntity list from the data store
		public static List<ChatEntity> GetByUserID(int UserID_In)
		{
			// UserID is compared with =, so rows whose UserID is NULL never match. That includes
			// rows saved with UserID 0, because Save writes 0 as NULL.
			return GetListFromQuery(@"select * from " + TableName + @" where UserID = @id", new System.Data.SqlClient.SqlParameter("@id", UserID_In));
		}

		/// Gets a list of ChatEntity list from the data store
		public static List<ChatEntity> GetByUserID(int UserID_In, String orderBy)
		{
			// orderBy is appended as raw SQL text after the filter and must not be empty, or the
			// statement ends in a bare order by.
			return GetListFromQuery(@"select * from " + TableName + @" where UserID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", UserID_In));
		}
	
		/// Gets a list of ChatEntity list from the data store
		public static List<ChatEntity> GetByUserTrackingCookieID(long UserTrackingCookieID_In)
		{
			// Passing 0 cannot find rows saved with a zero cookie ID, because Save stored those as
			// NULL.
			return GetListFromQuery(@"select * from " + TableName + @" where UserTrackingCookieID = @id", new System.Data.SqlClient.SqlParameter("@id", UserTrackingCookieID_In));
		}

		/// Gets a list of ChatEntity list from the data store
		public static List<ChatEntity> GetByUserTrackingCookieID(long UserTrackingCookieID_In, String orderBy)
		{
			// orderBy is appended as raw text after the filter, as in the GetByUserID overload.
			return GetListFromQuery(@"select * from " + TableName + @" where UserTrackingCookieID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", UserTrackingCookieID_In));
		}
	

		#endregion

		#endregion

	}
}
