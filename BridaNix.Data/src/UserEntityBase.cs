/*
 * Maps one row of the Users table onto an object with a change flag for each column, and reads and
 * writes that row on SQL Server or through the CoreLab MySQL provider. The provider is picked on
 * each call from DataLayerGenerator_Settings. Static query helpers run SQL, turn each result row
 * into a UserEntity through FillRow, and can copy extra named columns into a case-insensitive
 * dictionary. The IsNewRow field makes Save insert or update; an insert writes the new key back to
 * UserID and sets IsNewRow to false. Save, Load and FillRow each end by clearing the change flags,
 * and every database call runs inside a DataLayerImpersonate using-block.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data {
	
	/// <summary>
	/// Being serializable lets instances be serialized. The static helpers below create and return
	/// UserEntity objects and fill them through FillRow, which this class defines.
	/// </summary>
	[Serializable]
	public class UserEntityBase : EntityBase {
		/// <summary>
		/// Every field starts at its declared default: empty strings, zero numbers,
		/// DateTime.MinValue, false flags, and IsNewRow true. So a new instance that is saved at
		/// once is inserted, not updated.
		/// </summary>
		public UserEntityBase() {}
		
		/// <summary>
		/// Zero is also the key that Clear puts in UserID. The same zero is what an int property
		/// holds before any row is loaded.
		/// </summary>
		public const int DBNOKEY = 0;
		
		/// <summary>
		/// The table name is built on each read from the current settings, so a change of database
		/// type takes effect on the next statement. With a prefix of "p_", SQL Server gets
		/// "[dbo].[p_Users]" and every other type gets "p_Users".
		/// </summary>
		public static string TableName {
			get {
				// The schema-qualified bracket form is only valid SQL Server syntax, so the bare
				// name is used for the MySQL statements.
				if (DataLayerGenerator_Settings.IsSqlServer) {
					return "[dbo].[" + Constants.DBPrefix + "Users]";
				}
				return Constants.DBPrefix + "Users";
			}
		}
		
		#region Db properties
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _UserID;
		/// <summary>
		/// Each property has its own flag. The flag is raised by the setter and lowered only by
		/// ClearChangedFlags. It is protected, so derived classes can see which columns were
		/// assigned a different value.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;
		/// <summary>
		/// The flag goes up whenever a different key is assigned. Save_SQL assigns the identity
		/// here after an insert, which raises this flag until Save clears all flags.
		/// </summary>
		public int UserID { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _UserID) { changeFlag_UserID = true; }
				_UserID = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _UserName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserName = false;
		/// <summary>
		/// String != compares by value, so assigning an equal string leaves the flag down. The flag
		/// stays up even if the original text comes back later. For example, "ann" becomes "bob"
		/// and then "ann" again, and changeFlag_UserName is still true.
		/// </summary>
		public string UserName { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _UserName; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				// The !changeFlag test only skips a redundant assignment. The result is the same
				// as in the int setters: once raised, the flag stays raised.
				if(value != _UserName && !changeFlag_UserName) { changeFlag_UserName = true; }
				_UserName = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoweredUserName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoweredUserName = false;
		public string LoweredUserName { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _LoweredUserName; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _LoweredUserName && !changeFlag_LoweredUserName) { changeFlag_LoweredUserName = true; }
				_LoweredUserName = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Email = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Email = false;
		public string Email { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Email; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _Email && !changeFlag_Email) { changeFlag_Email = true; }
				_Email = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoweredEmail = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoweredEmail = false;
		public string LoweredEmail { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _LoweredEmail; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _LoweredEmail && !changeFlag_LoweredEmail) { changeFlag_LoweredEmail = true; }
				_LoweredEmail = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName = false;
		public string DisplayName { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DisplayName; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _DisplayName && !changeFlag_DisplayName) { changeFlag_DisplayName = true; }
				_DisplayName = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Password = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Password = false;
		/// <summary>
		/// The string goes to the database unchanged. No hashing or encoding happens in this class,
		/// and the saves turn an empty value into NULL.
		/// </summary>
		public string Password { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Password; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _Password && !changeFlag_Password) { changeFlag_Password = true; }
				_Password = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _PasswordFormat;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_PasswordFormat = false;
		/// <summary>
		/// This int is always sent as a value by both save paths, so zero is stored as 0 and not as
		/// NULL.
		/// </summary>
		public int PasswordFormat { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _PasswordFormat; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _PasswordFormat) { changeFlag_PasswordFormat = true; }
				_PasswordFormat = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _PasswordSalt = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_PasswordSalt = false;
		public string PasswordSalt { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _PasswordSalt; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _PasswordSalt && !changeFlag_PasswordSalt) { changeFlag_PasswordSalt = true; }
				_PasswordSalt = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _AuthenticationType;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_AuthenticationType = false;
		public int AuthenticationType { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _AuthenticationType; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _AuthenticationType) { changeFlag_AuthenticationType = true; }
				_AuthenticationType = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _AuthenticationDomain = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_AuthenticationDomain = false;
		public string AuthenticationDomain { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _AuthenticationDomain; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _AuthenticationDomain && !changeFlag_AuthenticationDomain) { changeFlag_AuthenticationDomain = true; }
				_AuthenticationDomain = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Language = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_Language = false;
		public string Language { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _Language; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _Language && !changeFlag_Language) { changeFlag_Language = true; }
				_Language = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _TimeZone;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_TimeZone = false;
		/// <summary>
		/// Zero has a special meaning on save: both save paths write a TimeZone of 0 as NULL.
		/// FillRow turns NULL back into 0, so the value round-trips as 0.
		/// </summary>
		public int TimeZone { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _TimeZone; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _TimeZone) { changeFlag_TimeZone = true; }
				_TimeZone = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _FileID_Avatar;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_FileID_Avatar = false;
		/// <summary>
		/// A value of 0 is saved as NULL and read back as 0, so 0 stands for "no avatar file" at
		/// the database level.
		/// </summary>
		public int FileID_Avatar { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _FileID_Avatar; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _FileID_Avatar) { changeFlag_FileID_Avatar = true; }
				_FileID_Avatar = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateCreatedUTC = DateTime.MinValue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateCreatedUTC = false;
		/// <summary>
		/// The default is DateTime.MinValue, and both save paths send the date without a NULL
		/// check. Whatever value the property holds is written.
		/// </summary>
		public DateTime DateCreatedUTC { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DateCreatedUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _DateCreatedUTC) { changeFlag_DateCreatedUTC = true; }
				_DateCreatedUTC = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateLastLoginUTC = DateTime.MinValue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateLastLoginUTC = false;
		public DateTime DateLastLoginUTC { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DateLastLoginUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _DateLastLoginUTC) { changeFlag_DateLastLoginUTC = true; }
				_DateLastLoginUTC = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _FileDirectoryID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_FileDirectoryID = false;
		/// <summary>
		/// Like the other int keys, 0 is written as NULL. Because NULL never equals 0 in a where
		/// clause, GetByFileDirectoryID(0) does not find rows saved with 0.
		/// </summary>
		public int FileDirectoryID { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _FileDirectoryID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _FileDirectoryID) { changeFlag_FileDirectoryID = true; }
				_FileDirectoryID = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double _HourlyPayRate;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_HourlyPayRate = false;
		/// <summary>
		/// The setter compares doubles exactly, so 0.1 + 0.2 compared with 0.3 counts as a change.
		/// A rate of exactly 0.0 is saved as NULL.
		/// </summary>
		public double HourlyPayRate { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _HourlyPayRate; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _HourlyPayRate) { changeFlag_HourlyPayRate = true; }
				_HourlyPayRate = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsAvatarApproved;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsAvatarApproved = false;
		public bool IsAvatarApproved { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsAvatarApproved; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _IsAvatarApproved) { changeFlag_IsAvatarApproved = true; }
				_IsAvatarApproved = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsDeleted;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDeleted = false;
		/// <summary>
		/// Booleans are written as bool parameters on SQL Server and as 1 or 0 on MySQL. When read,
		/// they are converted with Convert.ToBoolean, so both storage styles load correctly.
		/// </summary>
		public bool IsDeleted { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsDeleted; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _IsDeleted) { changeFlag_IsDeleted = true; }
				_IsDeleted = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsEmailVerified;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsEmailVerified = false;
		public bool IsEmailVerified { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsEmailVerified; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _IsEmailVerified) { changeFlag_IsEmailVerified = true; }
				_IsEmailVerified = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsLockedOut;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsLockedOut = false;
		public bool IsLockedOut { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsLockedOut; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _IsLockedOut) { changeFlag_IsLockedOut = true; }
				_IsLockedOut = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsPrimaryAdmin;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsPrimaryAdmin = false;
		public bool IsPrimaryAdmin { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsPrimaryAdmin; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _IsPrimaryAdmin) { changeFlag_IsPrimaryAdmin = true; }
				_IsPrimaryAdmin = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsQueue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsQueue = false;
		public bool IsQueue { 
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsQueue; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { 
				if(value != _IsQueue) { changeFlag_IsQueue = true; }
				_IsQueue = value; 
			}
		}

		#endregion
		
		#region Extra db properties

		/// <summary>
		/// Holds columns that are not mapped to properties. Keys compare with
		/// StringComparer.OrdinalIgnoreCase, so "Rank" and "rank" are the same entry. Clear and
		/// FillRow never empty this dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		#endregion
		
		#region GetColumnNames

		/// <summary>
		/// Produces the 24 bracketed column names in property order, each with an optional table
		/// prefix. "u" gives "u.[UserID],u.[UserName],..." and null or "" gives
		/// "[UserID],[UserName],...". The square brackets are SQL Server quoting.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse) {
			return string.Format("{0}[UserID],{0}[UserName],{0}[LoweredUserName],{0}[Email],{0}[LoweredEmail],{0}[DisplayName],{0}[Password],{0}[PasswordFormat],{0}[PasswordSalt],{0}[AuthenticationType],{0}[AuthenticationDomain],{0}[Language],{0}[TimeZone],{0}[FileID_Avatar],{0}[DateCreatedUTC],{0}[DateLastLoginUTC],{0}[FileDirectoryID],{0}[HourlyPayRate],{0}[IsAvatarApproved],{0}[IsDeleted],{0}[IsEmailVerified],{0}[IsLockedOut],{0}[IsPrimaryAdmin],{0}[IsQueue]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}

		#endregion
		
		#region Custom field functions

		/// <summary>
		/// TryGetValue leaves value null when the key is missing, so a missing field and a stored
		/// null both return null. Columns copied by the list queries hold DBNull.Value, not null,
		/// when the database value was NULL.
		/// </summary>
		public object GetCustomField(string fieldName) {
			object value;
			htExtras.TryGetValue(fieldName, out value);
			return value;
		}

		public void AddCustomField(string fieldName, object fieldValue) {
			// The indexer adds a new key or overwrites an existing one, matched
			// case-insensitively, so a duplicate name replaces the earlier value without throwing.
			htExtras[fieldName] = fieldValue;
		}
		
		#endregion
		
		#region Other functions

		/// <summary>
		/// Resets every property to its field default by going through the setters. Any property
		/// whose value was different therefore raises its change flag on the way.
		/// </summary>
		public void Clear() {
			UserID = 0;
			UserName = string.Empty;
			LoweredUserName = string.Empty;
			Email = string.Empty;
			LoweredEmail = string.Empty;
			DisplayName = string.Empty;
			Password = string.Empty;
			PasswordFormat = 0;
			PasswordSalt = string.Empty;
			AuthenticationType = 0;
			AuthenticationDomain = string.Empty;
			Language = string.Empty;
			TimeZone = 0;
			FileID_Avatar = 0;
			DateCreatedUTC = DateTime.MinValue;
			DateLastLoginUTC = DateTime.MinValue;
			FileDirectoryID = 0;
			HourlyPayRate = 0;
			IsAvatarApproved = false;
			IsDeleted = false;
			IsEmailVerified = false;
			IsLockedOut = false;
			IsPrimaryAdmin = false;
			IsQueue = false;
			
			// Needed because the assignments above raise flags for every value that changed.
			// Without this call, a cleared object would report most of its columns as changed.
			ClearChangedFlags();
			// A cleared object is treated as unsaved, so the next Save inserts a new row instead
			// of updating the old UserID.
			IsNewRow = true;
		}

		/// <summary>
		/// Lowers all 24 change flags. Values, IsNewRow and the custom-field dictionary stay as
		/// they are.
		/// </summary>
		public void ClearChangedFlags() {
			changeFlag_UserID = false;
			changeFlag_UserName = false;
			changeFlag_LoweredUserName = false;
			changeFlag_Email = false;
			changeFlag_LoweredEmail = false;
			changeFlag_DisplayName = false;
			changeFlag_Password = false;
			changeFlag_PasswordFormat = false;
			changeFlag_PasswordSalt = false;
			changeFlag_AuthenticationType = false;
			changeFlag_AuthenticationDomain = false;
			changeFlag_Language = false;
			changeFlag_TimeZone = false;
			changeFlag_FileID_Avatar = false;
			changeFlag_DateCreatedUTC = false;
			changeFlag_DateLastLoginUTC = false;
			changeFlag_FileDirectoryID = false;
			changeFlag_HourlyPayRate = false;
			changeFlag_IsAvatarApproved = false;
			changeFlag_IsDeleted = false;
			changeFlag_IsEmailVerified = false;
			changeFlag_IsLockedOut = false;
			changeFlag_IsPrimaryAdmin = false;
			changeFlag_IsQueue = false;
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		#endregion
		
		#region Static helper functions
		
		/// <summary>
		/// A null array returns without adding anything. Otherwise the parameters are added to the
		/// command in array order.
		/// </summary>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps) {
			if(ps == null) { return; }
			foreach(CoreLab.MySql.MySqlParameter p in ps) { cmd.Parameters.Add(p); }
		}

		/// <summary>
		/// Deletes the row with this key through DataLayerShortcut in a single parameterized
		/// statement. It is static, so no loaded instance is needed and none is changed.
		/// </summary>
		protected static void Delete(int UserID_In) {
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where UserID=@userid", new SqlParameter("@userid", UserID_In));
		}

		/// <summary>
		/// Writes every column, not only the flagged ones, inside the impersonation scope. If the
		/// configured type is neither SqlServer nor MySQLDirect, nothing is written but the flags
		/// are still cleared. An exception from either save skips ClearChangedFlags, so the flags
		/// survive a failed save.
		/// </summary>
		public virtual void Save() {
			using(DataLayerImpersonate impersonated = new DataLayerImpersonate()) {
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					Save_SQL();
				}
				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					Save_MySQLDirect();
				}
				
				ClearChangedFlags();
			}
		}

		protected void Save_SQL() {
			// The insert branch omits UserID and lets the database generate it.
			if(IsNewRow) {
				//INSERT
				using(SqlDataReader sqlReader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([UserName], [LoweredUserName], [Email], [LoweredEmail], [DisplayName], [Password], [PasswordFormat], [PasswordSalt], [AuthenticationType], [AuthenticationDomain], [Language], [TimeZone], [FileID_Avatar], [DateCreatedUTC], [DateLastLoginUTC], [FileDirectoryID], [HourlyPayRate], [IsAvatarApproved], [IsDeleted], [IsEmailVerified], [IsLockedOut], [IsPrimaryAdmin], [IsQueue]) values (@UserName, @LoweredUserName, @Email, @LoweredEmail, @DisplayName, @Password, @PasswordFormat, @PasswordSalt, @AuthenticationType, @AuthenticationDomain, @Language, @TimeZone, @FileID_Avatar, @DateCreatedUTC, @DateLastLoginUTC, @FileDirectoryID, @HourlyPayRate, @IsAvatarApproved, @IsDeleted, @IsEmailVerified, @IsLockedOut, @IsPrimaryAdmin, @IsQueue);  select Scope_Identity() as UserID;", new SqlParameter("@UserName", UserName), new SqlParameter("@LoweredUserName", LoweredUserName), string.IsNullOrEmpty(Email) ? new SqlParameter("@Email", System.DBNull.Value) : new SqlParameter("@Email", Email), string.IsNullOrEmpty(LoweredEmail) ? new SqlParameter("@LoweredEmail", System.DBNull.Value) : new SqlParameter("@LoweredEmail", LoweredEmail), string.IsNullOrEmpty(DisplayName) ? new SqlParameter("@DisplayName", System.DBNull.Value) : new SqlParameter("@DisplayName", DisplayName), string.IsNullOrEmpty(Password) ? new SqlParameter("@Password", System.DBNull.Value) : new SqlParameter("@Password", Password), new SqlParameter("@PasswordFormat", PasswordFormat), string.IsNullOrEmpty(PasswordSalt) ? new SqlParameter("@PasswordSalt", System.DBNull.Value) : new SqlParameter("@PasswordSalt", PasswordSalt), new SqlParameter("@AuthenticationType", AuthenticationType), string.IsNullOrEmpty(AuthenticationDomain) ? new SqlParameter("@AuthenticationDomain", System.DBNull.Value) : new SqlParameter("@AuthenticationDomain", AuthenticationDomain), string.IsNullOrEmpty(Language) ? new SqlParameter("@Language", System.DBNull.Value) : new SqlParameter("@Language", Language), TimeZone == default(int) ? new SqlParameter("@TimeZone", System.DBNull.Value) : new SqlParameter("@TimeZone", TimeZone), FileID_Avatar == default(int) ? new SqlParameter("@FileID_Avatar", System.DBNull.Value) : new SqlParameter("@FileID_Avatar", FileID_Avatar), new SqlParameter("@DateCreatedUTC", DateCreatedUTC), new SqlParameter("@DateLastLoginUTC", DateLastLoginUTC), FileDirectoryID == default(int) ? new SqlParameter("@FileDirectoryID", System.DBNull.Value) : new SqlParameter("@FileDirectoryID", FileDirectoryID), HourlyPayRate == default(double) ? new SqlParameter("@HourlyPayRate", System.DBNull.Value) : new SqlParameter("@HourlyPayRate", HourlyPayRate), new SqlParameter("@IsAvatarApproved", IsAvatarApproved), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@IsEmailVerified", IsEmailVerified), new SqlParameter("@IsLockedOut", IsLockedOut), new SqlParameter("@IsPrimaryAdmin", IsPrimaryAdmin), new SqlParameter("@IsQueue", IsQueue))) {
					// Moves to the single row produced by the trailing select. Scope_Identity
					// comes back as a decimal, so it is turned into a string and parsed; a decimal
					// 42 becomes "42" and then 42.
					sqlReader.Read();
					UserID = int.Parse(sqlReader["UserID"].ToString());
				}
				// After this, later saves on the same object take the update branch against the
				// new UserID.
				IsNewRow = false;
			}
			else {
				//UPDATE
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [UserName]=@UserName, [LoweredUserName]=@LoweredUserName, [Email]=@Email, [LoweredEmail]=@LoweredEmail, [DisplayName]=@DisplayName, [Password]=@Password, [PasswordFormat]=@PasswordFormat, [PasswordSalt]=@PasswordSalt, [AuthenticationType]=@AuthenticationType, [AuthenticationDomain]=@AuthenticationDomain, [Language]=@Language, [TimeZone]=@TimeZone, [FileID_Avatar]=@FileID_Avatar, [DateCreatedUTC]=@DateCreatedUTC, [DateLastLoginUTC]=@DateLastLoginUTC, [FileDirectoryID]=@FileDirectoryID, [HourlyPayRate]=@HourlyPayRate, [IsAvatarApproved]=@IsAvatarApproved, [IsDeleted]=@IsDeleted, [IsEmailVerified]=@IsEmailVerified, [IsLockedOut]=@IsLockedOut, [IsPrimaryAdmin]=@IsPrimaryAdmin, [IsQueue]=@IsQueue where [UserID] = @UserID", new SqlParameter("@UserName", UserName), new SqlParameter("@LoweredUserName", LoweredUserName), string.IsNullOrEmpty(Email) ? new SqlParameter("@Email", System.DBNull.Value) : new SqlParameter("@Email", Email), string.IsNullOrEmpty(LoweredEmail) ? new SqlParameter("@LoweredEmail", System.DBNull.Value) : new SqlParameter("@LoweredEmail", LoweredEmail), string.IsNullOrEmpty(DisplayName) ? new SqlParameter("@DisplayName", System.DBNull.Value) : new SqlParameter("@DisplayName", DisplayName), string.IsNullOrEmpty(Password) ? new SqlParameter("@Password", System.DBNull.Value) : new SqlParameter("@Password", Password), new SqlParameter("@PasswordFormat", PasswordFormat), string.IsNullOrEmpty(PasswordSalt) ? new SqlParameter("@PasswordSalt", System.DBNull.Value) : new SqlParameter("@PasswordSalt", PasswordSalt), new SqlParameter("@AuthenticationType", AuthenticationType), string.IsNullOrEmpty(AuthenticationDomain) ? new SqlParameter("@AuthenticationDomain", System.DBNull.Value) : new SqlParameter("@AuthenticationDomain", AuthenticationDomain), string.IsNullOrEmpty(Language) ? new SqlParameter("@Language", System.DBNull.Value) : new SqlParameter("@Language", Language), TimeZone == default(int) ? new SqlParameter("@TimeZone", System.DBNull.Value) : new SqlParameter("@TimeZone", TimeZone), FileID_Avatar == default(int) ? new SqlParameter("@FileID_Avatar", System.DBNull.Value) : new SqlParameter("@FileID_Avatar", FileID_Avatar), new SqlParameter("@DateCreatedUTC", DateCreatedUTC), new SqlParameter("@DateLastLoginUTC", DateLastLoginUTC), FileDirectoryID == default(int) ? new SqlParameter("@FileDirectoryID", System.DBNull.Value) : new SqlParameter("@FileDirectoryID", FileDirectoryID), HourlyPayRate == default(double) ? new SqlParameter("@HourlyPayRate", System.DBNull.Value) : new SqlParameter("@HourlyPayRate", HourlyPayRate), new SqlParameter("@IsAvatarApproved", IsAvatarApproved), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@IsEmailVerified", IsEmailVerified), new SqlParameter("@IsLockedOut", IsLockedOut), new SqlParameter("@IsPrimaryAdmin", IsPrimaryAdmin), new SqlParameter("@IsQueue", IsQueue), new SqlParameter("@UserID", UserID));
			}
		}

		/// <summary>
		/// Each call opens its own connection. The finally block disposes the command and closes
		/// the connection whether the statement succeeds, throws, or returns early.
		/// </summary>
		protected void Save_MySQLDirect() {
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			
			try {
				if(IsNewRow) {
					// The connection open, the insert and the InsertId read all happen while
					// holding the shared ensureNoOtherSaves object, so inserts from this process
					// run one at a time.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						
						// Column names are written without brackets here, unlike the SQL Server
						// statements.
						cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (UserName, LoweredUserName, Email, LoweredEmail, DisplayName, Password, PasswordFormat, PasswordSalt, AuthenticationType, AuthenticationDomain, Language, TimeZone, FileID_Avatar, DateCreatedUTC, DateLastLoginUTC, FileDirectoryID, HourlyPayRate, IsAvatarApproved, IsDeleted, IsEmailVerified, IsLockedOut, IsPrimaryAdmin, IsQueue) values (@UserName, @LoweredUserName, @Email, @LoweredEmail, @DisplayName, @Password, @PasswordFormat, @PasswordSalt, @AuthenticationType, @AuthenticationDomain, @Language, @TimeZone, @FileID_Avatar, @DateCreatedUTC, @DateLastLoginUTC, @FileDirectoryID, @HourlyPayRate, @IsAvatarApproved, @IsDeleted, @IsEmailVerified, @IsLockedOut, @IsPrimaryAdmin, @IsQueue)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@UserName", UserName);
						cmd.Parameters.Add("@LoweredUserName", LoweredUserName);
						// The explicit null-or-length test gives the same result as
						// string.IsNullOrEmpty in the SQL Server branch: an empty or null string
						// is stored as NULL.
						if(Email == null || Email.Length == 0) {
							cmd.Parameters.Add("@Email", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@Email", Email);
						}
						if(LoweredEmail == null || LoweredEmail.Length == 0) {
							cmd.Parameters.Add("@LoweredEmail", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@LoweredEmail", LoweredEmail);
						}
						if(DisplayName == null || DisplayName.Length == 0) {
							cmd.Parameters.Add("@DisplayName", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@DisplayName", DisplayName);
						}
						if(Password == null || Password.Length == 0) {
							cmd.Parameters.Add("@Password", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@Password", Password);
						}
						cmd.Parameters.Add("@PasswordFormat", PasswordFormat);
						if(PasswordSalt == null || PasswordSalt.Length == 0) {
							cmd.Parameters.Add("@PasswordSalt", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@PasswordSalt", PasswordSalt);
						}
						cmd.Parameters.Add("@AuthenticationType", AuthenticationType);
						if(AuthenticationDomain == null || AuthenticationDomain.Length == 0) {
							cmd.Parameters.Add("@AuthenticationDomain", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@AuthenticationDomain", AuthenticationDomain);
						}
						if(Language == null || Language.Length == 0) {
							cmd.Parameters.Add("@Language", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@Language", Language);
						}
						// The same zero-to-NULL rule as Save_SQL applies to TimeZone,
						// FileID_Avatar, FileDirectoryID and HourlyPayRate.
						if(TimeZone == default(int)) {
							cmd.Parameters.Add("@TimeZone", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@TimeZone", TimeZone);
						}
						if(FileID_Avatar == default(int)) {
							cmd.Parameters.Add("@FileID_Avatar", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@FileID_Avatar", FileID_Avatar);
						}
						cmd.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
						cmd.Parameters.Add("@DateLastLoginUTC", DateLastLoginUTC);
						if(FileDirectoryID == default(int)) {
							cmd.Parameters.Add("@FileDirectoryID", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@FileDirectoryID", FileDirectoryID);
						}
						if(HourlyPayRate == default(double)) {
							cmd.Parameters.Add("@HourlyPayRate", System.DBNull.Value);
						}
						else {
							cmd.Parameters.Add("@HourlyPayRate", HourlyPayRate);
						}
						// Booleans are sent as the ints 1 and 0 on this path, while the SQL Server
						// path passes bool values.
						cmd.Parameters.Add("@IsAvatarApproved", IsAvatarApproved ? 1 : 0);
						cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
						cmd.Parameters.Add("@IsEmailVerified", IsEmailVerified ? 1 : 0);
						cmd.Parameters.Add("@IsLockedOut", IsLockedOut ? 1 : 0);
						cmd.Parameters.Add("@IsPrimaryAdmin", IsPrimaryAdmin ? 1 : 0);
						cmd.Parameters.Add("@IsQueue", IsQueue ? 1 : 0);
						cmd.ExecuteNonQuery();
						
						// InsertId is converted with Convert.ToInt32, which throws
						// OverflowException if the generated key is above int.MaxValue.
						UserID = Convert.ToInt32(cmd.InsertId);
					}
					
					// This is set outside the lock, after the key has been stored, so a failed
					// insert leaves the object marked as new.
					IsNewRow = false;
				}
				else {
					// Updates do not take the lock; only inserts are serialized.
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					
					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set UserName=@UserName, LoweredUserName=@LoweredUserName, Email=@Email, LoweredEmail=@LoweredEmail, DisplayName=@DisplayName, Password=@Password, PasswordFormat=@PasswordFormat, PasswordSalt=@PasswordSalt, AuthenticationType=@AuthenticationType, AuthenticationDomain=@AuthenticationDomain, Language=@Language, TimeZone=@TimeZone, FileID_Avatar=@FileID_Avatar, DateCreatedUTC=@DateCreatedUTC, DateLastLoginUTC=@DateLastLoginUTC, FileDirectoryID=@FileDirectoryID, HourlyPayRate=@HourlyPayRate, IsAvatarApproved=@IsAvatarApproved, IsDeleted=@IsDeleted, IsEmailVerified=@IsEmailVerified, IsLockedOut=@IsLockedOut, IsPrimaryAdmin=@IsPrimaryAdmin, IsQueue=@IsQueue where UserID = @UserID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@UserID", UserID);
					cmd.Parameters.Add("@UserName", UserName);
					cmd.Parameters.Add("@LoweredUserName", LoweredUserName);
					if(Email == null || Email.Length == 0) {
						cmd.Parameters.Add("@Email", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@Email", Email);
					}
					if(LoweredEmail == null || LoweredEmail.Length == 0) {
						cmd.Parameters.Add("@LoweredEmail", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@LoweredEmail", LoweredEmail);
					}
					if(DisplayName == null || DisplayName.Length == 0) {
						cmd.Parameters.Add("@DisplayName", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@DisplayName", DisplayName);
					}
					if(Password == null || Password.Length == 0) {
						cmd.Parameters.Add("@Password", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@Password", Password);
					}
					cmd.Parameters.Add("@PasswordFormat", PasswordFormat);
					if(PasswordSalt == null || PasswordSalt.Length == 0) {
						cmd.Parameters.Add("@PasswordSalt", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@PasswordSalt", PasswordSalt);
					}
					cmd.Parameters.Add("@AuthenticationType", AuthenticationType);
					if(AuthenticationDomain == null || AuthenticationDomain.Length == 0) {
						cmd.Parameters.Add("@AuthenticationDomain", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@AuthenticationDomain", AuthenticationDomain);
					}
					if(Language == null || Language.Length == 0) {
						cmd.Parameters.Add("@Language", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@Language", Language);
					}
					if(TimeZone == default(int)) {
						cmd.Parameters.Add("@TimeZone", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@TimeZone", TimeZone);
					}
					if(FileID_Avatar == default(int)) {
						cmd.Parameters.Add("@FileID_Avatar", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@FileID_Avatar", FileID_Avatar);
					}
					cmd.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
					cmd.Parameters.Add("@DateLastLoginUTC", DateLastLoginUTC);
					if(FileDirectoryID == default(int)) {
						cmd.Parameters.Add("@FileDirectoryID", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@FileDirectoryID", FileDirectoryID);
					}
					if(HourlyPayRate == default(double)) {
						cmd.Parameters.Add("@HourlyPayRate", System.DBNull.Value);
					}
					else {
						cmd.Parameters.Add("@HourlyPayRate", HourlyPayRate);
					}
					cmd.Parameters.Add("@IsAvatarApproved", IsAvatarApproved ? 1 : 0);
					cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
					cmd.Parameters.Add("@IsEmailVerified", IsEmailVerified ? 1 : 0);
					cmd.Parameters.Add("@IsLockedOut", IsLockedOut ? 1 : 0);
					cmd.Parameters.Add("@IsPrimaryAdmin", IsPrimaryAdmin ? 1 : 0);
					cmd.Parameters.Add("@IsQueue", IsQueue ? 1 : 0);
					cmd.ExecuteNonQuery();
				}
			}
			finally {
				// The command is disposed before its connection is closed.
				if(cmd != null) { cmd.Dispose(); }
				if(conn != null) { conn.Close(); conn.Dispose(); }
			}
		}
		
		#endregion
		
		#region Load function(s)
		
		/// <summary>
		/// Private loader used by Get. It returns false when no row has this key or when the
		/// database type matches neither branch, and then leaves the object's values as they were.
		/// </summary>
		private bool Load(int UserID_In) {
			bool loaded = false;

			using(DataLayerImpersonate impersonated = new DataLayerImpersonate()) {
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					loaded = Load_SQL(UserID_In);
				}
				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					loaded = Load_MySQLDirect(UserID_In);
				}
			}
			
			// Runs after the impersonation block ends, and runs even when nothing was loaded.
			ClearChangedFlags();
			return loaded;
		}

		private bool Load_SQL(int UserID_In) {
			// Selects every column so that FillRow finds all 24 names. Only the first row is read.
			using(SqlDataReader sqlReader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [UserID] = @UserID", new SqlParameter("@UserID", UserID_In))) {
				// Returning before Clear leaves the object's values untouched when the key is not
				// found.
				if(!sqlReader.Read()) { return false; }
				// Clear comes first and FillRow then overwrites every mapped column, marks the row
				// as not new and lowers the flags.
				Clear();
				FillRow(sqlReader);
			}

			return true;
		}

		/// <summary>
		/// A return inside the try block still runs the finally block, so the reader, command and
		/// connection are released on the not-found path as well.
		/// </summary>
		private bool Load_MySQLDirect(int UserID_In) {
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			
			try {
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				
				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where UserID = @UserID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@UserID", UserID_In));
				reader = cmd.ExecuteReader();
				
				// A null reader is treated the same as an empty result.
				if(reader == null || !reader.Read()) { return false; }
				Clear();
				FillRow(reader);
			}
			finally {
				if(reader != null) { reader.Close(); reader.Dispose(); }
				if(cmd != null) { cmd.Dispose(); }
				if(conn != null) { conn.Close(); conn.Dispose(); }
			}

			return true;
		}
		
		#endregion
		
		#region Get one item from query functions

		/// <summary>
		/// Returns null rather than an empty object when no row has the key. For example, Get(5)
		/// with no row 5 gives null.
		/// </summary>
		public static UserEntity Get(int UserID_In) {
			UserEntity tempUserEntity = new UserEntity();
			if(!tempUserEntity.Load(UserID_In)) { tempUserEntity = null; }
			return tempUserEntity;
		}

		public static UserEntity GetByUserID(int UserID_In) {
			return GetItemFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
		}
		
		#endregion

		#region FillRow function(s)

		/// <summary>
		/// Reads a row by column name, so the reader must expose all 24 columns; a missing name
		/// makes the reader throw. The settings, not the reader's type, decide which branch runs.
		/// </summary>
		public void FillRow(IDataReader reader) {
			object tempObj;
			// The MySQL branch checks every column for DBNull and converts with Convert, so
			// columns that the other branch treats as required also become defaults here when they
			// are NULL.
			if(DataLayerGenerator_Settings.IsMySQLDirect) {
				tempObj = reader["UserID"];
				// Convert.ToInt32 accepts any IConvertible number, so a long 7 becomes 7. A value
				// outside int range throws OverflowException.
				if(tempObj != System.DBNull.Value) { UserID = Convert.ToInt32(tempObj); } else { UserID = default(int); }
				tempObj = reader["UserName"];
				if(tempObj != System.DBNull.Value) { UserName = tempObj.ToString(); } else { UserName = string.Empty; }
				tempObj = reader["LoweredUserName"];
				if(tempObj != System.DBNull.Value) { LoweredUserName = tempObj.ToString(); } else { LoweredUserName = string.Empty; }
				tempObj = reader["Email"];
				if(tempObj != System.DBNull.Value) { Email = tempObj.ToString(); } else { Email = string.Empty; }
				tempObj = reader["LoweredEmail"];
				if(tempObj != System.DBNull.Value) { LoweredEmail = tempObj.ToString(); } else { LoweredEmail = string.Empty; }
				tempObj = reader["DisplayName"];
				if(tempObj != System.DBNull.Value) { DisplayName = tempObj.ToString(); } else { DisplayName = string.Empty; }
				tempObj = reader["Password"];
				if(tempObj != System.DBNull.Value) { Password = tempObj.ToString(); } else { Password = string.Empty; }
				tempObj = reader["PasswordFormat"];
				if(tempObj != System.DBNull.Value) { PasswordFormat = Convert.ToInt32(tempObj); } else { PasswordFormat = default(int); }
				tempObj = reader["PasswordSalt"];
				if(tempObj != System.DBNull.Value) { PasswordSalt = tempObj.ToString(); } else { PasswordSalt = string.Empty; }
				tempObj = reader["AuthenticationType"];
				if(tempObj != System.DBNull.Value) { AuthenticationType = Convert.ToInt32(tempObj); } else { AuthenticationType = default(int); }
				tempObj = reader["AuthenticationDomain"];
				if(tempObj != System.DBNull.Value) { AuthenticationDomain = tempObj.ToString(); } else { AuthenticationDomain = string.Empty; }
				tempObj = reader["Language"];
				if(tempObj != System.DBNull.Value) { Language = tempObj.ToString(); } else { Language = string.Empty; }
				tempObj = reader["TimeZone"];
				if(tempObj != System.DBNull.Value) { TimeZone = Convert.ToInt32(tempObj); } else { TimeZone = default(int); }
				tempObj = reader["FileID_Avatar"];
				if(tempObj != System.DBNull.Value) { FileID_Avatar = Convert.ToInt32(tempObj); } else { FileID_Avatar = default(int); }
				tempObj = reader["DateCreatedUTC"];
				// A direct cast requires the provider to return a boxed DateTime. Any other type
				// throws InvalidCastException.
				if(tempObj != System.DBNull.Value) { DateCreatedUTC = (DateTime) tempObj; } else { DateCreatedUTC = DateTime.MinValue; }
				tempObj = reader["DateLastLoginUTC"];
				if(tempObj != System.DBNull.Value) { DateLastLoginUTC = (DateTime) tempObj; } else { DateLastLoginUTC = DateTime.MinValue; }
				tempObj = reader["FileDirectoryID"];
				if(tempObj != System.DBNull.Value) { FileDirectoryID = Convert.ToInt32(tempObj); } else { FileDirectoryID = default(int); }
				tempObj = reader["HourlyPayRate"];
				// Unboxing with (double) needs a boxed double exactly. A float or decimal column
				// value would throw InvalidCastException, unlike the Convert calls used for ints.
				if(tempObj != System.DBNull.Value) { HourlyPayRate = (double) tempObj; } else { HourlyPayRate = default(double); }
				tempObj = reader["IsAvatarApproved"];
				// Convert.ToBoolean maps nonzero numbers to true and zero to false, so a tinyint 1
				// loads as true.
				if(tempObj != System.DBNull.Value) { IsAvatarApproved = Convert.ToBoolean(tempObj); } else { IsAvatarApproved = false; }
				tempObj = reader["IsDeleted"];
				if(tempObj != System.DBNull.Value) { IsDeleted = Convert.ToBoolean(tempObj); } else { IsDeleted = false; }
				tempObj = reader["IsEmailVerified"];
				if(tempObj != System.DBNull.Value) { IsEmailVerified = Convert.ToBoolean(tempObj); } else { IsEmailVerified = false; }
				tempObj = reader["IsLockedOut"];
				if(tempObj != System.DBNull.Value) { IsLockedOut = Convert.ToBoolean(tempObj); } else { IsLockedOut = false; }
				tempObj = reader["IsPrimaryAdmin"];
				if(tempObj != System.DBNull.Value) { IsPrimaryAdmin = Convert.ToBoolean(tempObj); } else { IsPrimaryAdmin = false; }
				tempObj = reader["IsQueue"];
				if(tempObj != System.DBNull.Value) { IsQueue = Convert.ToBoolean(tempObj); } else { IsQueue = false; }
			}
			else {
				// In this branch UserID, UserName, LoweredUserName, PasswordFormat,
				// AuthenticationType, both dates and the booleans are read without a DBNull check.
				// A NULL in any of them throws when cast or converted.
				UserID = (int) reader["UserID"];
				UserName = (string) reader["UserName"];
				LoweredUserName = (string) reader["LoweredUserName"];
				tempObj = reader["Email"];
				if(tempObj != System.DBNull.Value) { Email = (string) tempObj; } else { Email = string.Empty; }
				tempObj = reader["LoweredEmail"];
				if(tempObj != System.DBNull.Value) { LoweredEmail = (string) tempObj; } else { LoweredEmail = string.Empty; }
				tempObj = reader["DisplayName"];
				if(tempObj != System.DBNull.Value) { DisplayName = (string) tempObj; } else { DisplayName = string.Empty; }
				tempObj = reader["Password"];
				if(tempObj != System.DBNull.Value) { Password = (string) tempObj; } else { Password = string.Empty; }
				PasswordFormat = (int) reader["PasswordFormat"];
				tempObj = reader["PasswordSalt"];
				if(tempObj != System.DBNull.Value) { PasswordSalt = (string) tempObj; } else { PasswordSalt = string.Empty; }
				AuthenticationType = (int) reader["AuthenticationType"];
				tempObj = reader["AuthenticationDomain"];
				if(tempObj != System.DBNull.Value) { AuthenticationDomain = (string) tempObj; } else { AuthenticationDomain = string.Empty; }
				tempObj = reader["Language"];
				if(tempObj != System.DBNull.Value) { Language = (string) tempObj; } else { Language = string.Empty; }
				tempObj = reader["TimeZone"];
				if(tempObj != System.DBNull.Value) { TimeZone = (int) tempObj; } else { TimeZone = default(int); }
				tempObj = reader["FileID_Avatar"];
				if(tempObj != System.DBNull.Value) { FileID_Avatar = (int) tempObj; } else { FileID_Avatar = default(int); }
				DateCreatedUTC = (DateTime) reader["DateCreatedUTC"];
				DateLastLoginUTC = (DateTime) reader["DateLastLoginUTC"];
				tempObj = reader["FileDirectoryID"];
				if(tempObj != System.DBNull.Value) { FileDirectoryID = (int) tempObj; } else { FileDirectoryID = default(int); }
				tempObj = reader["HourlyPayRate"];
				if(tempObj != System.DBNull.Value) { HourlyPayRate = (double) tempObj; } else { HourlyPayRate = default(double); }
				// Convert.ToBoolean handles a SQL Server bit, which arrives as bool, and numeric
				// columns alike.
				IsAvatarApproved = Convert.ToBoolean(reader["IsAvatarApproved"]);
				IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
				IsEmailVerified = Convert.ToBoolean(reader["IsEmailVerified"]);
				IsLockedOut = Convert.ToBoolean(reader["IsLockedOut"]);
				IsPrimaryAdmin = Convert.ToBoolean(reader["IsPrimaryAdmin"]);
				IsQueue = Convert.ToBoolean(reader["IsQueue"]);
			}
			
			// The assignments above raise change flags, so the flags are cleared last. A freshly
			// read row then shows no pending changes and saves as an update.
			IsNewRow = false;
			ClearChangedFlags();
		}

		#endregion
		
		#region Get list from query functions

		//utility functions
		public static List<UserEntity> GetListFromQuery(string query, params SqlParameter[] parameters) {
			// Any type other than MySQLDirect goes to the SQL Server path, while Save and Load do
			// nothing for an unknown type. No extra columns are copied.
			List<UserEntity> ret;
			
			using(DataLayerImpersonate impersonated = new DataLayerImpersonate()) {
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					ret = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				}
				else {
					ret = GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Returns an empty list, never null, when there are no rows. This method does not open a
		/// DataLayerImpersonate block itself; the public wrappers above do.
		/// </summary>
		public static List<UserEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters) {
			List<UserEntity> coll = new List<UserEntity>();

			using(SqlDataReader sqlReader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
				while(sqlReader.Read()) {
					UserEntity tempUserEntity = new UserEntity();
					tempUserEntity.FillRow(sqlReader);
					// Each extra column is copied by name into the case-insensitive dictionary. A
					// missing column name throws, and a NULL value is stored as DBNull.Value.
					foreach(string extra in extras) {
						tempUserEntity.htExtras[extra] = sqlReader[extra];
					}
					coll.Add(tempUserEntity);
				}
			}
			
			return coll;
		}

		/// <summary>
		/// Callers pass SQL Server-style text and SqlParameter objects.
		/// ConvertParametersToMySQLDirect turns these into the query and parameters that are
		/// actually run.
		/// </summary>
		public static List<UserEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters) {
			List<UserEntity> coll = new List<UserEntity>();
			
			//convert sqlserver parameters to mysql parameters
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			
			try {
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				
				cmd = new CoreLab.MySql.MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);
				reader = cmd.ExecuteReader();
				// Each row becomes a new entity, so no state is shared between the returned items.
				while(reader.Read()) {
					UserEntity tempUserEntity = new UserEntity();
					tempUserEntity.FillRow(reader);
					foreach(string extra in extras) {
						tempUserEntity.htExtras[extra] = reader[extra];
					}
					coll.Add(tempUserEntity);
				}
			}
			finally {
				if(reader != null) { reader.Close(); reader.Dispose(); }
				if(cmd != null) { cmd.Dispose(); }
				if(conn != null) { conn.Close(); conn.Dispose(); }
			}
			
			return coll;
		}

		/// <summary>
		/// Works like GetListFromQuery but also fills custom fields from the named extra columns,
		/// which the query must return.
		/// </summary>
		public static List<UserEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters) {
			List<UserEntity> ret;
			
			using(DataLayerImpersonate impersonated = new DataLayerImpersonate()) {
				// The default branch covers SqlServer and any other value.
				switch(DataLayerGenerator_Settings.type) {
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


		#endregion

		#region Get one item from query functions

		/// <summary>
		/// Loads the full result list and keeps only the first item, so a query that matches many
		/// rows still reads all of them. For an unknown database type the list stays empty and null
		/// is returned.
		/// </summary>
		public static UserEntity GetItemFromQuery(string query, params SqlParameter[] parameters) {
			List<UserEntity> coll = new List<UserEntity>();
	
			using(DataLayerImpersonate impersonated = new DataLayerImpersonate()) {
				switch(DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						coll = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						coll = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}

			// No matching row yields null, not an empty entity.
			if(coll.Count == 0) { return null; }
			return coll[0];
		}

		#endregion

		#region Get all and dictionary functions

		public static List<UserEntity> GetAll() { return GetAll(null); }
		/// <summary>
		/// The orderby text is appended as written. For example, "UserName desc" produces "select *
		/// from &lt;table&gt; order by UserName desc", and null or "" adds no clause.
		/// </summary>
		public static List<UserEntity> GetAll(string orderby) {
			string orderbyClause = "";
			if(!string.IsNullOrEmpty(orderby)) { orderbyClause = " order by " + orderby; }
			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}

		/// <summary>
		/// Keyed by UserID. If two rows share a UserID, the indexer lets the later row replace the
		/// earlier one instead of throwing.
		/// </summary>
		public static Dictionary<int, UserEntity> GetDictionary() {
			Dictionary<int, UserEntity> collection = new Dictionary<int, UserEntity>();

			List<UserEntity> coll = GetAll();
			foreach(UserEntity item in coll) { collection[item.UserID] = item; }
			
			return collection;
		}

		#endregion
		
		#region Get list by value functions
		
		/// <summary>
		/// Page numbers start at zero. Page 2 with a page size of 10 becomes skip 20 and take 10.
		/// </summary>
		public static List<UserEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		/// <summary>
		/// Requires orderby, because ranged queries need a stable order. If ConvertToRangedQuery
		/// returns text, the database does the paging and a separate count query fills totalItems.
		/// Otherwise every matching row is loaded and sliced in memory.
		/// </summary>
		public static List<UserEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
			totalItems = 0;
			
			if(string.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}
			
			// A null parms array makes the List constructor throw ArgumentNullException. Calling
			// with no parameters passes an empty array, which is fine.
			List<SqlParameter> paramCollection = new List<SqlParameter>(parms);
			System.Text.StringBuilder selectSQL = new System.Text.StringBuilder();
			// Placeholder {1} is the column list and {0} is the source. For example, select "*",
			// from "T" and where "IsDeleted=0" give "select * from T where IsDeleted=0 ".
			selectSQL.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where)) {
				selectSQL.AppendFormat("where {0} ", where);
			}
			// The ordering is passed separately so that ConvertToRangedQuery can place it itself.
			// An empty result sends control to the in-memory branch.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(selectSQL.ToString(), orderby, skip, take);
			
			if(!string.IsNullOrEmpty(rangedQuery)) {
				//Add the count (for paging)
				selectSQL.Length = 0;
				// The count uses the same from and where text with the same parameters, so
				// totalItems counts the filtered rows rather than the returned page.
				selectSQL.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where)) {
					selectSQL.AppendFormat("where {0} ", where);
				}
				totalItems = DataLayerShortcut.ExecuteScalar(selectSQL.ToString(), paramCollection.ToArray());
				
				return GetListFromQuery(rangedQuery, paramCollection.ToArray());
			}
			else {
				//Legacy support (get all and match)
				selectSQL.Length = 0;
				// The builder was emptied, so the full query is rebuilt here with ordering but
				// without any range.
				selectSQL.AppendFormat("select {1} from {0} ", from, select);
				if(!string.IsNullOrEmpty(where)) {
					selectSQL.AppendFormat("where {0} ", where);
				}
				if(!string.IsNullOrEmpty(orderby)) {
					selectSQL.AppendFormat("order by {0} ", orderby);
				}
				List<UserEntity> allItems = new List<UserEntity>(GetListFromQuery(selectSQL.ToString(), paramCollection.ToArray()));
				
				int startIndex = skip;
				// When skip is at or past the end, for example skip 30 with 25 rows, the method
				// returns an empty list with totalItems set to 25.
				if(startIndex >= allItems.Count) { totalItems = allItems.Count; return new List<UserEntity>(); }
				// The count is limited to what remains: 25 rows with skip 20 and take 10 give 5
				// items, indexes 20 to 24.
				int count = Math.Min(take, allItems.Count - startIndex);
	
				List<UserEntity> items = new List<UserEntity>();
				items.AddRange(allItems.GetRange(startIndex, count));
				// This is the number of matching rows, not the number returned in this page.
				totalItems = allItems.Count;
				return items;
			}
		}
		
		/// <summary>
		/// Because Save writes a FileDirectoryID of 0 as NULL, passing 0 here matches none of the
		/// rows saved that way.
		/// </summary>
		public static List<UserEntity> GetByFileDirectoryID(int FileDirectoryID_In) {
			return GetListFromQuery("select * from " + TableName + " where FileDirectoryID = @id", new SqlParameter("@id", FileDirectoryID_In));
		}

		public static List<UserEntity> GetByFileDirectoryID(int FileDirectoryID_In, string orderBy) {
			// The orderBy text is appended as written and must be a valid order-by expression for
			// the active database.
			return GetListFromQuery("select * from " + TableName + " where FileDirectoryID = @id order by "+orderBy+"", new SqlParameter("@id", FileDirectoryID_In));
		}

		/// <summary>
		/// As with the directory lookup, Save stores a 0 avatar ID as NULL, so 0 does not find
		/// those rows.
		/// </summary>
		public static List<UserEntity> GetByFileID_Avatar(int FileID_Avatar_In) {
			return GetListFromQuery("select * from " + TableName + " where FileID_Avatar = @id", new SqlParameter("@id", FileID_Avatar_In));
		}

		public static List<UserEntity> GetByFileID_Avatar(int FileID_Avatar_In, string orderBy) {
			// The orderBy text is placed after the where clause without changes.
			return GetListFromQuery("select * from " + TableName + " where FileID_Avatar = @id order by "+orderBy+"", new SqlParameter("@id", FileID_Avatar_In));
		}
		
		#endregion
	}
}
