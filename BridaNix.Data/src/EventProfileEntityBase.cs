/*
 * Maps one row of the EventProfiles table to an object and back, for SQL Server or for a direct
 * MySQL connection, chosen at run time by DataLayerGenerator_Settings. Property setters raise
 * per-column change flags, and IsNewRow decides whether Save inserts the row and reads back its
 * generated ID or updates it by EventProfileID. Every load path, single or list, ends in FillRow,
 * which copies the current reader row into the properties, marks the object as existing and clears
 * the change flags. The static query helpers pick the SQL Server or MySQL path, call FillRow once
 * per returned row, and can also copy extra named columns into a case-insensitive dictionary.
 */
namespace BridaNix.Data
{
	using System;
	using System.Text;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Data;
	using System.Data.SqlClient;
	using CoreLab.MySql;
	using Microsoft.ApplicationBlocks.Data;
	using System.Web;
	using System.Web.Security;

	/// <summary>
	/// This is a base class for the EventProfileEntity class.
	/// It contains all basic methods and properties.
	/// </summary>
	[Serializable]
	public class EventProfileEntityBase : EntityBase
	{
		/// <summary>
		/// Zero key. It is the same value Clear assigns to EventProfileID and that FillRow's MySQL
		/// branch uses when the ID column is NULL.
		/// </summary>
		public const int DBNOKEY = 0;

		#region Constructors
		/// <summary>
		/// Leaves every field at its initializer. A fresh instance therefore has IsNewRow true and
		/// no change flags set, so its first Save inserts a row.
		/// </summary>
		public EventProfileEntityBase()
		{

		}
		#endregion

		#region Private members

		/// <summary>
		/// Column EventProfileID of type int
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		int		_EventProfileID;

		/// <summary>
		/// Set by the EventProfileID setter only when the value differs, and reset only by
		/// ClearChangedFlags. The other changeFlag_ fields follow the same pattern for their
		/// columns. Save writes every column whether or not its flag is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_EventProfileID;

		/// <summary>
		/// Column UserID of type Nullable&lt;int&gt;
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		Nullable<int>		_UserID;

		/// <summary>
		/// Raised by the UserID setter when the value or its presence changes, so going from null
		/// to 0 counts as a change.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_UserID;

		/// <summary>
		/// Column Name of type string
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		string		_Name = String.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_Name;

		/// <summary>
		/// Column DoPopup of type bool
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		bool		_DoPopup;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_DoPopup;

		/// <summary>
		/// Column DoEmail of type bool
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		bool		_DoEmail;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_DoEmail;

		/// <summary>
		/// Column DoSms of type bool
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		bool		_DoSms;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_DoSms;

		/// <summary>
		/// Column DoMsn of type bool
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		bool		_DoMsn;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_DoMsn;

		/// <summary>
		/// Column EmailAddress of type string
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		string		_EmailAddress;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_EmailAddress;

		/// <summary>
		/// Column SmsAddress of type string
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		string		_SmsAddress;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_SmsAddress;

		/// <summary>
		/// Column MsnAddress of type string
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		string		_MsnAddress;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_MsnAddress;

		/// <summary>
		/// Column IsDefaultProfile of type bool
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private		bool		_IsDefaultProfile;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	changeFlag_IsDefaultProfile;

		/// <summary>
		/// Chooses insert or update in Save_SQL and Save_MySQLDirect. It stays true until FillRow
		/// runs or an insert succeeds. Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected	bool	IsNewRow = true;

		/// <summary>
		/// Holds extra columns copied from custom queries, keyed without regard to case, so "Total"
		/// and "total" name the same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Public Properties

		/// <summary>
		/// Returns the tablename used for DB operations.
		/// </summary>
		public static string TableName
		{
			// Builds the name fresh on each read from the current database setting and
			// Constants.DBPrefix. With a prefix of "app_", SQL Server gets
			// "[dbo].[app_EventProfiles]" and MySQL gets "app_EventProfiles".
			get
			{

				if(DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "EventProfiles]";
				}

				else
				{
					return Constants.DBPrefix + "EventProfiles";

				}
			}
		}

		/// <summary>
		/// Column name: [EventProfileID]  Type: int
		/// </summary>
		public int EventProfileID
		{
			[DebuggerStepThrough]
			get{ return _EventProfileID; }
			[DebuggerStepThrough]
			set
			{
				// Assigning the current value leaves the flag untouched. The setter never clears
				// the flag; only ClearChangedFlags does.
				if( value != this._EventProfileID ){ changeFlag_EventProfileID = true; }
				_EventProfileID = value;
			}
		}


		/// <summary>
		/// Column name: [UserID]  Type: Nullable<int>
		/// </summary>
		public Nullable<int> UserID
		{
			[DebuggerStepThrough]
			get{ return _UserID; }
			[DebuggerStepThrough]
			set
			{
				// Compares both the values and whether each side has one. For null to 0,
				// GetValueOrDefault gives 0 on both sides, but the HasValue test differs, so the
				// flag is set. For null to null, neither test fires.
				if( 
										value.GetValueOrDefault() != this._UserID.GetValueOrDefault() || 
										(value.HasValue && !this._UserID.HasValue) || 
										(!value.HasValue && this._UserID.HasValue) 
				)
				{ changeFlag_UserID = true; }
				_UserID = value;
			}
		}


		/// <summary>
		/// Column name: [Name]  Type: string
		/// </summary>
		public string Name
		{
			[DebuggerStepThrough]
			get{ return _Name; }
			[DebuggerStepThrough]
			set
			{
				// Compares the strings by value with the string != operator, and skips the
				// comparison once the flag is already set. Setting "" over a null value counts as
				// a change.
				if( !changeFlag_Name && value != this._Name ){ changeFlag_Name = true; }
				_Name = value;
			}
		}


		/// <summary>
		/// Column name: [DoPopup]  Type: bool
		/// </summary>
		public bool DoPopup
		{
			[DebuggerStepThrough]
			get{ return _DoPopup; }
			[DebuggerStepThrough]
			set
			{
				if( value != this._DoPopup ){ changeFlag_DoPopup = true; }
				_DoPopup = value;
			}
		}


		/// <summary>
		/// Column name: [DoEmail]  Type: bool
		/// </summary>
		public bool DoEmail
		{
			[DebuggerStepThrough]
			get{ return _DoEmail; }
			[DebuggerStepThrough]
			set
			{
				if( value != this._DoEmail ){ changeFlag_DoEmail = true; }
				_DoEmail = value;
			}
		}


		/// <summary>
		/// Column name: [DoSms]  Type: bool
		/// </summary>
		public bool DoSms
		{
			[DebuggerStepThrough]
			get{ return _DoSms; }
			[DebuggerStepThrough]
			set
			{
				if( value != this._DoSms ){ changeFlag_DoSms = true; }
				_DoSms = value;
			}
		}


		/// <summary>
		/// Column name: [DoMsn]  Type: bool
		/// </summary>
		public bool DoMsn
		{
			[DebuggerStepThrough]
			get{ return _DoMsn; }
			[DebuggerStepThrough]
			set
			{
				if( value != this._DoMsn ){ changeFlag_DoMsn = true; }
				_DoMsn = value;
			}
		}


		/// <summary>
		/// Column name: [EmailAddress]  Type: string
		/// </summary>
		public string EmailAddress
		{
			[DebuggerStepThrough]
			get{ return _EmailAddress; }
			[DebuggerStepThrough]
			set
			{
				// Like Name, but the field starts as null rather than empty. Assigning null to a
				// fresh instance is therefore not a change.
				if( !changeFlag_EmailAddress && value != this._EmailAddress ){ changeFlag_EmailAddress = true; }
				_EmailAddress = value;
			}
		}


		/// <summary>
		/// Column name: [SmsAddress]  Type: string
		/// </summary>
		public string SmsAddress
		{
			[DebuggerStepThrough]
			get{ return _SmsAddress; }
			[DebuggerStepThrough]
			set
			{
				if( !changeFlag_SmsAddress && value != this._SmsAddress ){ changeFlag_SmsAddress = true; }
				_SmsAddress = value;
			}
		}


		/// <summary>
		/// Column name: [MsnAddress]  Type: string
		/// </summary>
		public string MsnAddress
		{
			[DebuggerStepThrough]
			get{ return _MsnAddress; }
			[DebuggerStepThrough]
			set
			{
				if( !changeFlag_MsnAddress && value != this._MsnAddress ){ changeFlag_MsnAddress = true; }
				_MsnAddress = value;
			}
		}


		/// <summary>
		/// Column name: [IsDefaultProfile]  Type: bool
		/// </summary>
		public bool IsDefaultProfile
		{
			[DebuggerStepThrough]
			get{ return _IsDefaultProfile; }
			[DebuggerStepThrough]
			set
			{
				if( value != this._IsDefaultProfile ){ changeFlag_IsDefaultProfile = true; }
				_IsDefaultProfile = value;
			}
		}

		/// <summary>
		/// Gets a string containing all columns separated by commas
		/// </summary>
		/// <param name="tableNameToUse">If specified, the columns will be returned in tablename.columnname format</param>
		/// <returns>A string containing the column names, in tablename.columnname format if a tablename is given</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// Always lists the same eleven columns in table order. With "p" the result starts
			// "p.[EventProfileID],p.[UserID]". With null or "" the names are bare and bracketed,
			// which suits SQL Server quoting.
			return string.Format("{0}[EventProfileID],{0}[UserID],{0}[Name],{0}[DoPopup],{0}[DoEmail],{0}[DoSms],{0}[DoMsn],{0}[EmailAddress],{0}[SmsAddress],{0}[MsnAddress],{0}[IsDefaultProfile]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}

		/// <summary>
		/// Returns a custom field, which must be set and retrieved via queries that contain custom fields
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object obj;
			// When the key is missing, TryGetValue leaves obj as null, so an unknown field returns
			// null instead of throwing. A column stored as DBNull comes back as DBNull.Value, not
			// null.
			htExtras.TryGetValue(fieldName,out obj);
			return obj;
		}

		/// <summary>
		/// Adds a custom field to the value collection.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing entry with the same name, ignoring case, instead
			// of throwing on a duplicate.
			htExtras[fieldName] = fieldValue;
		}


		/// <summary>
		/// Clears the current instance and sets all fields to emptystring, 0, false or null where neccessary.
		/// </summary>
		public void Clear()
		{
			// Resets the values through the property setters. Any value that actually changes
			// raises its flag here, which the ClearChangedFlags call below then undoes.
			EventProfileID = 0;
			UserID = null;
			Name = String.Empty;
			DoPopup = false;
			DoEmail = false;
			DoSms = false;
			DoMsn = false;
			EmailAddress = null;
			SmsAddress = null;
			MsnAddress = null;
			IsDefaultProfile = false;

			ClearChangedFlags();
			// Marks the object as new, so a Save after Clear inserts a fresh row instead of
			// updating the old ID.
			IsNewRow = true;
		}


		/// <summary>
		/// Clears change flags for all properties
		/// </summary>
		public void ClearChangedFlags()
		{
			this.changeFlag_EventProfileID = false;
			this.changeFlag_UserID = false;
			this.changeFlag_Name = false;
			this.changeFlag_DoPopup = false;
			this.changeFlag_DoEmail = false;
			this.changeFlag_DoSms = false;
			this.changeFlag_DoMsn = false;
			this.changeFlag_EmailAddress = false;
			this.changeFlag_SmsAddress = false;
			this.changeFlag_MsnAddress = false;
			this.changeFlag_IsDefaultProfile = false;
		}


		/// <summary>
		/// Adds the given parameters to the parameter collection of a command
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null parameter array adds nothing. Each parameter is added in the order given.
			if(ps == null) return;
			foreach(MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}

		/// <summary>
		/// Deletes the given EventProfile from the database
		/// </summary>
		protected static void Delete(int EventProfileID_In)
		{
			// Removes the row whose key matches, through DataLayerShortcut with a SQL Server
			// parameter. Unlike Save and Load, it opens no DataLayerImpersonate scope itself.
			string sql = "delete from " + TableName + " where EventProfileID=@eventprofileid";
			SqlParameter[] parameters = 
			{
				new SqlParameter("@eventprofileid", EventProfileID_In) 			};
			
			DataLayerShortcut.ExecuteNonQuery(sql, parameters);

		}

		/// <summary>
		/// Saves the EventProfile to the database
		/// </summary>
		public virtual void Save()
		{
			// All database work in Save runs inside this disposable scope. The scope ends when the
			// using block exits, including on an exception.
			using (new DataLayerImpersonate())
			{

				// Compares the setting against the enum's zero value. A setting that matches
				// neither branch writes nothing, but the change flags are still cleared below.
				if(DataLayerGenerator_Settings.type == 0)
				{

					Save_SQL();					

				}

				else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{

					Save_MySQLDirect();

				}
				// Runs only when the chosen save path returns without throwing. After a successful
				// save, every flag, including the one raised by assigning the new ID, reads false.
				ClearChangedFlags();
			}
		}


		protected void Save_SQL()
		{
			
			if( this.IsNewRow )
			{
				// Sends the insert and the identity query as one batch, so Scope_Identity returns
				// the ID generated by this insert. EventProfileID is left out of the column list
				// because the database assigns it.
				string sql = "insert into " + TableName + " ([UserID], [Name], [DoPopup], [DoEmail], [DoSms], [DoMsn], [EmailAddress], [SmsAddress], [MsnAddress], [IsDefaultProfile]) values (@UserID, @Name, @DoPopup, @DoEmail, @DoSms, @DoMsn, @EmailAddress, @SmsAddress, @MsnAddress, @IsDefaultProfile);  select Scope_Identity() as EventProfileID;";
				// Empty or null addresses are stored as NULL, while Name is sent as is. An
				// EmailAddress of "" is therefore saved as NULL and reads back as null after a
				// reload.
				SqlParameter[] parameters = 
				{
					 (UserID == null) ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID) ,
					new SqlParameter("@Name", Name) ,
					new SqlParameter("@DoPopup", DoPopup) ,
					new SqlParameter("@DoEmail", DoEmail) ,
					new SqlParameter("@DoSms", DoSms) ,
					new SqlParameter("@DoMsn", DoMsn) ,
					(EmailAddress == null || EmailAddress.Length == 0) ? new SqlParameter("@EmailAddress", DBNull.Value) : new SqlParameter("@EmailAddress", EmailAddress) ,
					(SmsAddress == null || SmsAddress.Length == 0) ? new SqlParameter("@SmsAddress", DBNull.Value) : new SqlParameter("@SmsAddress", SmsAddress) ,
					(MsnAddress == null || MsnAddress.Length == 0) ? new SqlParameter("@MsnAddress", DBNull.Value) : new SqlParameter("@MsnAddress", MsnAddress) ,
					new SqlParameter("@IsDefaultProfile", IsDefaultProfile) 				};
				
				using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sql, parameters))
				{
						// The batch's result set holds the single identity row. The value is
						// parsed through its string form, so an identity value such as 42 becomes
						// the int 42.
						reader.Read();
						this.EventProfileID = Int32.Parse(reader["EventProfileID"].ToString());
				}
				// From here on the object represents a stored row, so the next Save becomes an
				// update.
				this.IsNewRow = false;
			}

			else
			{
				// Overwrites all ten non-key columns of the row with this object's EventProfileID.
				// No row changes if that ID does not exist.
				string sql = "update " + TableName + " set [UserID]=@UserID, [Name]=@Name, [DoPopup]=@DoPopup, [DoEmail]=@DoEmail, [DoSms]=@DoSms, [DoMsn]=@DoMsn, [EmailAddress]=@EmailAddress, [SmsAddress]=@SmsAddress, [MsnAddress]=@MsnAddress, [IsDefaultProfile]=@IsDefaultProfile where [EventProfileID] = @EventProfileID";
				SqlParameter[] parameters = 
				{
					 (UserID == null) ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID) ,
					new SqlParameter("@Name", Name) ,
					new SqlParameter("@DoPopup", DoPopup) ,
					new SqlParameter("@DoEmail", DoEmail) ,
					new SqlParameter("@DoSms", DoSms) ,
					new SqlParameter("@DoMsn", DoMsn) ,
					(EmailAddress == null || EmailAddress.Length == 0) ? new SqlParameter("@EmailAddress", DBNull.Value) : new SqlParameter("@EmailAddress", EmailAddress) ,
					(SmsAddress == null || SmsAddress.Length == 0) ? new SqlParameter("@SmsAddress", DBNull.Value) : new SqlParameter("@SmsAddress", SmsAddress) ,
					(MsnAddress == null || MsnAddress.Length == 0) ? new SqlParameter("@MsnAddress", DBNull.Value) : new SqlParameter("@MsnAddress", MsnAddress) ,
					new SqlParameter("@IsDefaultProfile", IsDefaultProfile) ,
					
					new SqlParameter("@EventProfileID", EventProfileID)				};
				
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sql, parameters);

			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if( this.IsNewRow )
				{
					// Holds a process-wide lock for the whole insert and the reading of InsertId,
					// so inserts from other threads in this process wait their turn.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (UserID, Name, DoPopup, DoEmail, DoSms, DoMsn, EmailAddress, SmsAddress, MsnAddress, IsDefaultProfile) values (@UserID, @Name, @DoPopup, @DoEmail, @DoSms, @DoMsn, @EmailAddress, @SmsAddress, @MsnAddress, @IsDefaultProfile)", conn);
						cmd.CommandType = CommandType.Text;
						if(UserID == null)
						{
							cmd.Parameters.Add("@UserID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@UserID", UserID);
						}
						cmd.Parameters.Add("@Name", Name);
						// Booleans are sent as 1 or 0 instead of bool values. FillRow turns them
						// back with Convert.ToBoolean.
						cmd.Parameters.Add("@DoPopup", DoPopup == true ? 1 : 0);
						cmd.Parameters.Add("@DoEmail", DoEmail == true ? 1 : 0);
						cmd.Parameters.Add("@DoSms", DoSms == true ? 1 : 0);
						cmd.Parameters.Add("@DoMsn", DoMsn == true ? 1 : 0);
						if(EmailAddress == null || EmailAddress.Length == 0)
						{
							cmd.Parameters.Add("@EmailAddress", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@EmailAddress", EmailAddress);
						}
						if(SmsAddress == null || SmsAddress.Length == 0)
						{
							cmd.Parameters.Add("@SmsAddress", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@SmsAddress", SmsAddress);
						}
						if(MsnAddress == null || MsnAddress.Length == 0)
						{
							cmd.Parameters.Add("@MsnAddress", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@MsnAddress", MsnAddress);
						}
						cmd.Parameters.Add("@IsDefaultProfile", IsDefaultProfile == true ? 1 : 0);
						cmd.ExecuteNonQuery();
						// Reads the auto-increment value that MySQL generated for the insert just
						// run on this command.
						this.EventProfileID = Convert.ToInt32(cmd.InsertId);

					}
					// Set only after the insert has run without throwing. If the insert fails, the
					// object stays new and a retry inserts again.
					this.IsNewRow = false;
				}

				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set UserID=@UserID, Name=@Name, DoPopup=@DoPopup, DoEmail=@DoEmail, DoSms=@DoSms, DoMsn=@DoMsn, EmailAddress=@EmailAddress, SmsAddress=@SmsAddress, MsnAddress=@MsnAddress, IsDefaultProfile=@IsDefaultProfile where EventProfileID = @EventProfileID", conn);
					cmd.CommandType = CommandType.Text;
					// The key parameter is added first, but the statement names it with
					// @EventProfileID in its where clause.
					cmd.Parameters.Add("@EventProfileID", EventProfileID);
					if(UserID == null)
					{
						cmd.Parameters.Add("@UserID", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@UserID", UserID);
					}
					cmd.Parameters.Add("@Name", Name);
					cmd.Parameters.Add("@DoPopup", DoPopup == true ? 1 : 0);
					cmd.Parameters.Add("@DoEmail", DoEmail == true ? 1 : 0);
					cmd.Parameters.Add("@DoSms", DoSms == true ? 1 : 0);
					cmd.Parameters.Add("@DoMsn", DoMsn == true ? 1 : 0);
					if(EmailAddress == null || EmailAddress.Length == 0)
					{
						cmd.Parameters.Add("@EmailAddress", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@EmailAddress", EmailAddress);
					}
					if(SmsAddress == null || SmsAddress.Length == 0)
					{
						cmd.Parameters.Add("@SmsAddress", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@SmsAddress", SmsAddress);
					}
					if(MsnAddress == null || MsnAddress.Length == 0)
					{
						cmd.Parameters.Add("@MsnAddress", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@MsnAddress", MsnAddress);
					}
					cmd.Parameters.Add("@IsDefaultProfile", IsDefaultProfile == true ? 1 : 0);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command and connection are released whether the save succeeds or throws.
				// Each Save opens a connection of its own.
				if(cmd != null) cmd.Dispose();
				if(conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}


			
		}

		/// <summary>
		/// Loads the EventProfile from the database.
		/// </summary>
		private bool Load(int EventProfileID_In)
		{
			bool success = false;
			using (new DataLayerImpersonate())
			{
				// The two backend checks are separate ifs. If the setting matches neither, success
				// stays false and Get returns null.
				if (DataLayerGenerator_Settings.type == 0)
				{
					success = this.Load_SQL(EventProfileID_In);
				}

				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					success = this.Load_MySQLDirect(EventProfileID_In);
				}
			}
			// Runs even when no row was found. On success it repeats what FillRow already did.
			this.ClearChangedFlags();
			return success;
		}

		/// <summary>
		/// Loads the EventProfile from a SQL Server database.
		/// </summary>
		private bool Load_SQL(int EventProfileID_In)
		{

			string sql = "select * from " + TableName + " where [EventProfileID] = @EventProfileID";
			SqlParameter[] parameters = 
			{
				new SqlParameter("@EventProfileID", EventProfileID_In) 			};

			using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, sql, parameters))
			{
				// A missing row returns false before Clear, leaving the object's current values as
				// they were.
				if(!reader.Read())
				{
					return false;
				}
				// Clear runs before FillRow so the object starts from defaults. FillRow then sets
				// IsNewRow back to false.
				Clear();
				FillRow(reader);				
			}
			return true;


		}

		private bool Load_MySQLDirect(int EventProfileID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where EventProfileID = @EventProfileID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd,
					new MySqlParameter("@EventProfileID", EventProfileID_In));
				reader = cmd.ExecuteReader();
				// A null reader or an empty result both count as "not found". The finally block
				// still closes whatever was opened.
				if(reader == null || !reader.Read())
				{
					return false;
				}
				Clear();
				FillRow(reader);				
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if(cmd != null) cmd.Dispose();
				if(conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Static method to get a EventProfile object by its primary key
		/// </summary>
		public static EventProfileEntity Get(int EventProfileID_In)
		{
			// Creates the derived entity type and loads into it. The instance is thrown away and
			// null is returned when no row matches.
			EventProfileEntity _EventProfile = new EventProfileEntity();
			if(!_EventProfile.Load(EventProfileID_In))
			{
				_EventProfile = null;
			}
			return _EventProfile;
		}


		/// <summary>
		/// Method to get an object from the database using its primary key
		/// </summary>
		public static EventProfileEntity GetByEventProfileID(int EventProfileID_In)
		{
				string sql = "select * from " + TableName + " where EventProfileID = @id";
				SqlParameter[] parameters = 
				{
					new SqlParameter("@id", EventProfileID_In) 				};
				
				// Unlike Get, this goes through the general query path. On MySQL the SQL Server
				// parameter is converted by GetListFromQuery_MySQLDirect, and only the first
				// matching row is returned.
				return GetItemFromQuery(sql, parameters);
		}

		/// <summary>
		/// Fills the object with values from the current row of an active DataReader.
		/// </summary>
		/// <param name="reader">A valid, active DataReader</param>
		public void FillRow(IDataReader reader)
		{
			// The MySQL branch converts each column with Convert. DBNull becomes 0, an empty Name,
			// false or null, so a NULL in any column loads without throwing.
			if(DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object tempValue;


				// EventProfileID
				tempValue = reader["EventProfileID"];
				// Each column is read by name, so the reader must return every mapped column.
				// Queries that select only a subset fail here.
				if(tempValue == DBNull.Value)
				{
					EventProfileID = 0;
				}
				else
				{
					EventProfileID			= Convert.ToInt32(tempValue);
				}
					
				// UserID
				tempValue = reader["UserID"];
				if (tempValue == DBNull.Value)
				{
						this.UserID = null;
				}
				else
				{
						this.UserID = Convert.ToInt32(tempValue);

				}

				// Name
				tempValue = reader["Name"];
				if(tempValue == DBNull.Value)
				{
					Name = string.Empty;
				}
				else
				{
					Name			= tempValue.ToString();
				}

				// DoPopup
				tempValue = reader["DoPopup"];
				if(tempValue == DBNull.Value)
				{
					DoPopup = false;
				}
				else
				{
					DoPopup			= Convert.ToBoolean(tempValue);
				}

				// DoEmail
				tempValue = reader["DoEmail"];
				if(tempValue == DBNull.Value)
				{
					DoEmail = false;
				}
				else
				{
					DoEmail			= Convert.ToBoolean(tempValue);
				}

				// DoSms
				tempValue = reader["DoSms"];
				if(tempValue == DBNull.Value)
				{
					DoSms = false;
				}
				else
				{
					DoSms			= Convert.ToBoolean(tempValue);
				}

				// DoMsn
				tempValue = reader["DoMsn"];
				if(tempValue == DBNull.Value)
				{
					DoMsn = false;
				}
				else
				{
					DoMsn			= Convert.ToBoolean(tempValue);
				}

				// EmailAddress
				tempValue = reader["EmailAddress"];
				if (tempValue == DBNull.Value)
				{
						this.EmailAddress = null;
				}
				else
				{
						this.EmailAddress = tempValue.ToString();

				}

				// SmsAddress
				tempValue = reader["SmsAddress"];
				if (tempValue == DBNull.Value)
				{
						this.SmsAddress = null;
				}
				else
				{
						this.SmsAddress = tempValue.ToString();

				}

				// MsnAddress
				tempValue = reader["MsnAddress"];
				if (tempValue == DBNull.Value)
				{
						this.MsnAddress = null;
				}
				else
				{
						this.MsnAddress = tempValue.ToString();

				}

				// IsDefaultProfile
				tempValue = reader["IsDefaultProfile"];
				if(tempValue == DBNull.Value)
				{
					IsDefaultProfile = false;
				}
				else
				{
					IsDefaultProfile			= Convert.ToBoolean(tempValue);
				}

			}

			else
			{
				// The SQL Server branch casts directly. EventProfileID and Name must be non-NULL
				// and of the exact types int and string, or the cast throws InvalidCastException.
				// Only UserID and the address columns handle NULL.
				EventProfileID			= (int)reader["EventProfileID"];
					
				// UserID
				object tempValue;
				tempValue = reader["UserID"];
				if (tempValue == DBNull.Value)
				{
						this.UserID = null;
				}
				else
				{
						this.UserID = (int)tempValue;

				}

				Name			= (string)reader["Name"];
				// Convert.ToBoolean accepts both a bit value and a numeric value, so 1 gives true
				// and 0 gives false.
				DoPopup			= Convert.ToBoolean(reader["DoPopup"]);
				DoEmail			= Convert.ToBoolean(reader["DoEmail"]);
				DoSms			= Convert.ToBoolean(reader["DoSms"]);
				DoMsn			= Convert.ToBoolean(reader["DoMsn"]);

				// EmailAddress
				tempValue = reader["EmailAddress"];
				if (tempValue == DBNull.Value)
				{
						this.EmailAddress = null;
				}
				else
				{
						this.EmailAddress = (string)tempValue;

				}

				// SmsAddress
				tempValue = reader["SmsAddress"];
				if (tempValue == DBNull.Value)
				{
						this.SmsAddress = null;
				}
				else
				{
						this.SmsAddress = (string)tempValue;

				}

				// MsnAddress
				tempValue = reader["MsnAddress"];
				if (tempValue == DBNull.Value)
				{
						this.MsnAddress = null;
				}
				else
				{
						this.MsnAddress = (string)tempValue;

				}

				IsDefaultProfile			= Convert.ToBoolean(reader["IsDefaultProfile"]);
			}

			// Any object filled from a reader counts as stored, so its next Save updates by the
			// loaded EventProfileID.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		/// <summary>
		/// Gets a list of objects from the database
		/// </summary>
		public static List<EventProfileEntity> GetListFromQuery(string query, params SqlParameter []parameters)
		{
			List<EventProfileEntity> results;
			using (new DataLayerImpersonate())
			{
				// Any setting other than MySQLDirect takes the SQL Server path here.
				// GetItemFromQuery, by contrast, handles only the two named cases.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					results = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				}
				else
				{
					results = GetListFromQuery_SQL(query, new string[] { }, parameters);
				}
			}
			return results;
		}

		public static List<EventProfileEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<EventProfileEntity> _EventProfileList = new List<EventProfileEntity>();

			// Runs the caller's SQL text as given. The SQL Server path passes the parameters
			// through unchanged.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					EventProfileEntity _EventProfile = new EventProfileEntity();
					_EventProfile.FillRow(reader);
					foreach (string __ExtraItem in extras)
					{
						// Copies each named extra column from the current row. Every name in
						// extras must exist in the result set, or the reader lookup throws.
						_EventProfile.htExtras[__ExtraItem] = reader[__ExtraItem];
					}

					_EventProfileList.Add(_EventProfile);
				}
			}

			return _EventProfileList;
		}

		public static List<EventProfileEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<EventProfileEntity> _EventProfileList = new List<EventProfileEntity>();
			// Rewrites the SQL Server style query and parameters into their MySQL form before
			// anything is opened. The converted parameters are then added to the command.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					EventProfileEntity _EventProfile = new EventProfileEntity();
					_EventProfile.FillRow(rdr);
					foreach (string __ExtraItem in extras)
					{
						_EventProfile.htExtras[__ExtraItem] = rdr[__ExtraItem];
					}

					_EventProfileList.Add(_EventProfile);
				}

			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}

			}
			return _EventProfileList;
		}
		/// <summary>
		/// Same dispatch as GetListFromQuery, but it passes the caller's extras, so each entity
		/// also carries those columns in htExtras.
		/// </summary>
		public static List<EventProfileEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<EventProfileEntity> results;
			using (new DataLayerImpersonate())
			{
				DataLayerGenerator_DatabaseType DBSettingType = DataLayerGenerator_Settings.type;
				if (DBSettingType == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					results = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					results = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return results;
		}
		/// <summary>
		/// Gets a single object from the database, given a query
		/// </summary>
		public static EventProfileEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<EventProfileEntity> _EventProfileList = new List<EventProfileEntity>();
			using (new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect are handled. For any other setting the list stays
				// empty and the method returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						_EventProfileList = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;

					case DataLayerGenerator_DatabaseType.MySQLDirect:
						_EventProfileList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}

			}


			// Returns null for no rows. When several rows match, every row is still loaded, but
			// only the first is returned.
			if (_EventProfileList.Count == 0)
			{
				return null;
			}

			return _EventProfileList[0];

		}

		/// <summary>
		/// Gets a list of all EventProfileEntity objects in database
		/// </summary>
		public static List<EventProfileEntity> GetAll()
		{
			// Passing null skips the order by clause, so the row order is whatever the database
			// returns.
			return GetAll(null);
		}


		/// <summary>
		/// Gets a list of all EventProfileEntity objects in database
		/// </summary>
		public static List<EventProfileEntity> GetAll(string orderby)
		{
			string so = "";
			if(!string.IsNullOrEmpty(orderby))
			{
				// The orderby text is appended to the SQL exactly as given, for example "Name
				// desc".
				so = " order by " + orderby;
			}
			string sql = "select * from " + TableName + so;
			return GetListFromQuery(sql);
		}

		/// <summary>
		/// Gets a dictionary of all EventProfileEntity objects in database
		/// </summary>
		public static Dictionary<int, EventProfileEntity> GetDictionary()
		{
			var _EventProfileDictionary = new Dictionary<int, EventProfileEntity>();
			var _EventProfileList = GetAll();
			foreach(var item in _EventProfileList)
			{
				// Keys by EventProfileID. If the list held the same ID twice, the later item would
				// replace the earlier one.
				_EventProfileDictionary[item.EventProfileID] = item;
			}
			return _EventProfileDictionary;
		}

		/// <summary>
		/// Returns a list of EventProfileEntity objects matching a where condition
		/// </summary>
		public static List<EventProfileEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter [] parms)
		{
			// Turns a zero-based page into a row offset. Page 2 with size 10 skips 20 rows and
			// takes 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		/// <summary>
		/// Returns a list of EventProfileEntity objects matching a where condition
		/// </summary>
		public static List<EventProfileEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter [] parms)
		{
			totalItems = 0;
			// Ordering is required in both paths, because the database-side paging and the
			// in-memory slice both need a stable row order.
			if(String.IsNullOrEmpty(orderby))
			{
				throw new ArgumentException("orderby is required");
			}
			List<SqlParameter> parameters = new List<SqlParameter>(parms);
			StringBuilder tempquery = new StringBuilder();
			tempquery.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
			{
				tempquery.AppendFormat("where {0} ", where);
			}
			// Asks DataLayerShortcut for a database-side ranged query. An empty result means none
			// is available, and the code falls back to slicing in memory below.
			string tempstr = DataLayerShortcut.ConvertToRangedQuery(tempquery.ToString(), orderby, skip, take);
			if(!string.IsNullOrEmpty(tempstr))
			{
				tempquery.Length = 0;
					// The count uses the same from and where text and the same parameters as the
					// page query, but ignores select.
					tempquery.AppendFormat("select count(*) as num from {0} ", from);
				if(!string.IsNullOrEmpty(where))
				{
					tempquery.AppendFormat("where {0} ", where);
				}
				totalItems = DataLayerShortcut.ExecuteScalar(tempquery.ToString(), parameters.ToArray());
				return GetListFromQuery(tempstr, parameters.ToArray());
			}
			// Fallback path: loads every matching row in order and slices the result in memory.
			tempquery.Length = 0;
			tempquery.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
			{
				tempquery.AppendFormat("where {0} ", where);
			}
			if(!string.IsNullOrEmpty(orderby))
			{
				tempquery.AppendFormat("order by {0} ", orderby);
			}
			List<EventProfileEntity> result = new List<EventProfileEntity>(GetListFromQuery(tempquery.ToString(), parameters.ToArray()));
			int starti = skip;
			// When skip is past the end, an empty list is returned and totalItems keeps its
			// initial 0, not the real row count.
			if(starti >= result.Count)
			{
				return new List<EventProfileEntity>();
			}
			// Example with 25 rows, skip 20 and take 10: count is min(10, 5) = 5, so rows 20 to 24
			// are returned and totalItems is 25.
			int count = Math.Min(take, (result.Count - starti));
			List<EventProfileEntity> retval = new List<EventProfileEntity>();
			retval.AddRange(result.GetRange(starti, count));
			totalItems = result.Count;
			return retval;
		}

		public static List<EventProfileEntity> GetByUserID(Nullable<int> UserID_In)
		{
				// Matches with equals against the parameter. Passing null sends a NULL value,
				// which an equals comparison does not match.
				string sql = "select * from " + TableName + " where UserID = @id";
				SqlParameter[] parameters = 
				{
					new SqlParameter("@id", UserID_In) 				};
				
				return GetListFromQuery(sql, parameters);
		}


		public static List<EventProfileEntity> GetByUserID(Nullable<int> UserID_In, string orderBy)
		{
				// Same lookup as the overload above, with orderBy appended to the SQL as given.
				string sql = "select * from " + TableName + " where UserID = @id order by " + orderBy;
				SqlParameter[] parameters = 
				{
					new SqlParameter("@id", UserID_In) 				};
				
				return GetListFromQuery(sql, parameters);
		}

		#endregion

	}
}
