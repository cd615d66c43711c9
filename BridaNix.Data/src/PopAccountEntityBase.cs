#pragma warning disable 1591

namespace BridaNix.Data
{
	using System;
	using System.Text;
	using System.Data;
	using System.Data.SqlClient;
	using System.Diagnostics;
	using System.Collections.Generic;	
	using System.Xml.Serialization;
	using CoreLab.MySql;
	using Microsoft.ApplicationBlocks.Data;

	/// <summary>
	/// The base class for <see cref="PopAccountEntity"/> that 
	/// represents the Business Entity for PopAccounts.
	/// </summary>
	[Serializable]
	public class PopAccountEntityBase : EntityBase
	{
		/// <summary>
		/// Value used when no key has been assigned.
		/// </summary>
		public const int DBNOKEY = 0;

		#region Class Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PopAccountEntityBase"/> class.
		/// </summary>						
		public PopAccountEntityBase()
		{
		}
		#endregion
		
		#region Class Property Declarations
		
		/// <summary>
		/// Gets the Name of the Database table.
		/// </summary>
		/// <value>The name of the database table.</value>
		public static string TableName
		{
			get
			{				
				// SQL Server names are schema-qualified and bracketed, while MySQL receives the
				// prefixed name bare. Both carry Constants.DBPrefix.
				if (DataLayerGenerator_Settings.IsSqlServer) {
					return "[dbo].[" + Constants.DBPrefix + "PopAccounts]";
				} else {
					return Constants.DBPrefix + "PopAccounts";
				}
			}
		}
		

		/// <summary>
		/// Indicates that this is a new row.
		/// </summary>
		/// <remarks>This allows calling Save multiple times</remarks>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		/// <summary>
		/// Dictionary containing extra custom fields returned from last query
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for PopAccountID.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_PopAccountID;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Int
		/// Posible Key Field.	
		/// </summary>
		public int PopAccountID
		{
			[DebuggerStepThrough()]
			get { return _PopAccountID; }
			[DebuggerStepThrough()]
			set 
			{ 
				// Assigning an ID does not clear IsNewRow. A new object with an ID set still
				// inserts on Save, and the generated identity then overwrites the assigned value.
				if (value != _PopAccountID)
				{
					changeFlag_PopAccountID = true;
				}
				
				_PopAccountID = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _PopAccountID;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for DepartmentID.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Int.	
		/// </summary>
		public int DepartmentID
		{
			[DebuggerStepThrough()]
			get { return _DepartmentID; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (value != _DepartmentID)
				{
					changeFlag_DepartmentID = true;
				}
				
				_DepartmentID = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _DepartmentID;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for ServerName.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ServerName;

		/// <summary>
		/// This is a DB property to access a SQL Server field of NVarChar.	
		/// </summary>
		public string ServerName
		{
			[DebuggerStepThrough()]
			get { return _ServerName; }
			[DebuggerStepThrough()]
			set 
			{ 
				// Once set, the flag stays true until ClearChangedFlags runs, even if the original
				// value is assigned back. The integer and boolean setters behave the same way.
				if (!changeFlag_ServerName && value != _ServerName)
				{
					changeFlag_ServerName = true;
				}
				
				_ServerName = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ServerName = string.Empty;		// The value of the private member variablem where `ServerName` is stored.


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for ServerPort.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ServerPort;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Int.	
		/// </summary>
		public int ServerPort
		{
			[DebuggerStepThrough()]
			get { return _ServerPort; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (value != _ServerPort)
				{
					changeFlag_ServerPort = true;
				}
				
				_ServerPort = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ServerPort;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for LoginName.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginName;

		/// <summary>
		/// This is a DB property to access a SQL Server field of NVarChar.	
		/// </summary>
		public string LoginName
		{
			[DebuggerStepThrough()]
			get { return _LoginName; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (!changeFlag_LoginName && value != _LoginName)
				{
					changeFlag_LoginName = true;
				}
				
				_LoginName = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LoginName = string.Empty;		// The value of the private member variablem where `LoginName` is stored.


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for LoginPassword.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginPassword;

		/// <summary>
		/// This is a DB property to access a SQL Server field of NVarChar.	
		/// </summary>
		public string LoginPassword
		{
			[DebuggerStepThrough()]
			get { return _LoginPassword; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (!changeFlag_LoginPassword && value != _LoginPassword)
				{
					changeFlag_LoginPassword = true;
				}
				
				_LoginPassword = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LoginPassword = string.Empty;		// The value of the private member variablem where `LoginPassword` is stored.


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for ImportFrequencyMinutes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ImportFrequencyMinutes;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Int.	
		/// </summary>
		public int ImportFrequencyMinutes
		{
			[DebuggerStepThrough()]
			get { return _ImportFrequencyMinutes; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (value != _ImportFrequencyMinutes)
				{
					changeFlag_ImportFrequencyMinutes = true;
				}
				
				_ImportFrequencyMinutes = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ImportFrequencyMinutes;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for IsEnabled.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsEnabled;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Bit.	
		/// </summary>
		public bool IsEnabled
		{
			[DebuggerStepThrough()]
			get { return _IsEnabled; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (value != _IsEnabled)
				{
					changeFlag_IsEnabled = true;
				}
				
				_IsEnabled = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsEnabled;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for AllowNewTickets.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_AllowNewTickets;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Bit.	
		/// </summary>
		public bool AllowNewTickets
		{
			[DebuggerStepThrough()]
			get { return _AllowNewTickets; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (value != _AllowNewTickets)
				{
					changeFlag_AllowNewTickets = true;
				}
				
				_AllowNewTickets = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _AllowNewTickets;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for UseSSL.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UseSSL;

		/// <summary>
		/// This is a DB property to access a SQL Server field of Bit.	
		/// </summary>
		public bool UseSSL
		{
			[DebuggerStepThrough()]
			get { return _UseSSL; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (value != _UseSSL)
				{
					changeFlag_UseSSL = true;
				}
				
				_UseSSL = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _UseSSL;


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for LoginPasswordEncrypted.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginPasswordEncrypted;

		/// <summary>
		/// This is a DB property to access a SQL Server field of NVarChar.	
		/// </summary>
		public string LoginPasswordEncrypted
		{
			[DebuggerStepThrough()]
			get { return _LoginPasswordEncrypted; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (!changeFlag_LoginPasswordEncrypted && value != _LoginPasswordEncrypted)
				{
					changeFlag_LoginPasswordEncrypted = true;
				}
				
				_LoginPasswordEncrypted = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LoginPasswordEncrypted = string.Empty;		// The value of the private member variablem where `LoginPasswordEncrypted` is stored.


		/// <summary>
		/// Private member variable to hold 
		/// the value indicating whether there 
		/// has been a change in the assocaited property for LoginPasswordSalt.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginPasswordSalt;

		/// <summary>
		/// This is a DB property to access a SQL Server field of NVarChar.	
		/// </summary>
		public string LoginPasswordSalt
		{
			[DebuggerStepThrough()]
			get { return _LoginPasswordSalt; }
			[DebuggerStepThrough()]
			set 
			{ 
				if (!changeFlag_LoginPasswordSalt && value != _LoginPasswordSalt)
				{
					changeFlag_LoginPasswordSalt = true;
				}
				
				_LoginPasswordSalt = value; 
				
		
				
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LoginPasswordSalt = string.Empty;		// The value of the private member variablem where `LoginPasswordSalt` is stored.

		#endregion

		#region Column Friendly Names
		/// <summary>
		/// Returns a deliminated list of all the columns for a specific table. OOP Note: this probably should be non-static, but there are various uses where this is currently static, and changing it now could cause a lot of headaches
		/// </summary>
		/// <param name="tableNameToUse">An optional parameter that is pre-pended to each column. Useful when doing joins.</param>
		/// <returns>System.String.</returns>
		public static string GetColumnNames(String tableNameToUse)
		{
			// The prefix is followed by a dot and placed before each bracketed name. "pa" gives
			// "pa.[PopAccountID],pa.[DepartmentID],..." for twelve columns in property order. Null
			// or empty gives bare names.
			return string.Format("{0}[{1}],{0}[{2}],{0}[{3}],{0}[{4}],{0}[{5}],{0}[{6}],{0}[{7}],{0}[{8}],{0}[{9}],{0}[{10}],{0}[{11}],{0}[{12}]",
				(string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."), 
				"PopAccountID", "DepartmentID", "ServerName", "ServerPort", "LoginName", "LoginPassword", "ImportFrequencyMinutes", 
				"IsEnabled", "AllowNewTickets", "UseSSL", "LoginPasswordEncrypted", "LoginPasswordSalt"
			);
		}
		#endregion

		#region Extra Entity Methods

		/// <summary>
		/// Returns the value of specified custom field.  This only applies to custom fields returned in a manual query.
		/// </summary>
		/// <param name="fieldName">The name of the custom field to return</param>
		/// <returns>System.Object.</returns>
		public Object GetCustomField(string fieldName)
		{
			object result;
			// A name never added returns null rather than throwing. A null name throws
			// ArgumentNullException from the dictionary.
			htExtras.TryGetValue(fieldName, out result);
			return result;
		}
		
		/// <summary>
		/// Adds a custom field to the hash of custom fields.  Use for additional arbitrary data that doesn't exist in the table itself.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="fieldValue">Value of the field.</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// An existing name is overwritten, with names compared without regard to case.
			htExtras[fieldName] = fieldValue;
		}


		/// <summary>
		/// Clears all the properties of the class, setting the object to a state as if it had just been created. Marks IsNewRow as true.
		/// </summary>
		public void Clear()
		{
			
			PopAccountID = 0;
			
		
			
			DepartmentID = 0;
			
		
			
			ServerName = String.Empty;
			
		
			
			ServerPort = 0;
			
		
			
			LoginName = String.Empty;
			
		
			
			LoginPassword = String.Empty;
			
		
			
			ImportFrequencyMinutes = 0;
			
		
			
			IsEnabled = false;
			
		
			
			AllowNewTickets = false;
			
		
			
			UseSSL = false;
			
		
			
			LoginPasswordEncrypted = String.Empty;
			
		
			
			LoginPasswordSalt = String.Empty;
			
		
			
			// This must follow the assignments above, because each setter raised its change flag.
			// IsNewRow is set so the next Save inserts. Custom fields in htExtras are kept.
			ClearChangedFlags();
			IsNewRow = true;
			
		}	
		/// <summary>
		/// Clears the changed flags. Generally use this with caution, as it is a rare scenaro that you would need to manually change the changed flags
		/// </summary>
		public void ClearChangedFlags()
		{
			
			changeFlag_PopAccountID = false;
			
			changeFlag_DepartmentID = false;
			
			changeFlag_ServerName = false;
			
			changeFlag_ServerPort = false;
			
			changeFlag_LoginName = false;
			
			changeFlag_LoginPassword = false;
			
			changeFlag_ImportFrequencyMinutes = false;
			
			changeFlag_IsEnabled = false;
			
			changeFlag_AllowNewTickets = false;
			
			changeFlag_UseSSL = false;
			
			changeFlag_LoginPasswordEncrypted = false;
			
			changeFlag_LoginPasswordSalt = false;
			
		}
		#endregion
		
		#region Helper Methods: Deletes, Clear, FillRow, GetItemFromQuery, GetListFromQuery, Delete
		
		
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps) {
			
			// A null array adds nothing. Otherwise the parameters are added in the order given.
			if (ps == null) return;
			
			foreach (MySqlParameter p in ps) {
				cmd.Parameters.Add(p);
			}
			
		}
		

		/// <summary>
		/// Deletes the PopAccount object in the database based on the primary key
		/// </summary>
		/// <param name="PopAccountID_In"></param>
		protected static void Delete(int PopAccountID_In)
		{
			// Deletes by primary key, and an ID that matches no row deletes nothing. No
			// impersonation scope is opened here, unlike Save and Load.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where PopAccountID=@popaccountid", new SqlParameter("@popaccountid", PopAccountID_In));
		}
		
		/// <summary>
		/// Persists object to database.  Will automatically determine whether it's an Insert or Update.
		/// </summary>
		public virtual void Save()
		{												
			using (new DataLayerImpersonate()) {				
				// The engine is chosen per call from the global setting. The choice is made inside
				// an impersonation scope that covers the database work.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					Save_SQL();
				} else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					Save_MySQLDirect();
				}
				
				// This runs after either engine's save. If the save throws, the flags are left as
				// they were.
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if(IsNewRow)
			{							
				// The identity is selected in the same batch as the insert, so Scope_Identity
				// refers to this insert and not to rows added by triggers or other sessions.
				// LoginName and LoginPassword are stored as NULL when empty. FillRow maps NULL
				// back to empty, so an empty value round-trips unchanged.
				using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([DepartmentID], [ServerName], [ServerPort], [LoginName], [LoginPassword], [ImportFrequencyMinutes], [IsEnabled], [AllowNewTickets], [UseSSL], [LoginPasswordEncrypted], [LoginPasswordSalt]) values (@DepartmentID, @ServerName, @ServerPort, @LoginName, @LoginPassword, @ImportFrequencyMinutes, @IsEnabled, @AllowNewTickets, @UseSSL, @LoginPasswordEncrypted, @LoginPasswordSalt);  select Scope_Identity() as PopAccountID;",					
					new SqlParameter("@DepartmentID", DepartmentID),
					new SqlParameter("@ServerName", ServerName),
					new SqlParameter("@ServerPort", ServerPort),
					String.IsNullOrEmpty(LoginName) ? new SqlParameter("@LoginName", DBNull.Value) : new SqlParameter("@LoginName", LoginName),
					String.IsNullOrEmpty(LoginPassword) ? new SqlParameter("@LoginPassword", DBNull.Value) : new SqlParameter("@LoginPassword", LoginPassword),
					new SqlParameter("@ImportFrequencyMinutes", ImportFrequencyMinutes),
					new SqlParameter("@IsEnabled", IsEnabled),
					new SqlParameter("@AllowNewTickets", AllowNewTickets),
					new SqlParameter("@UseSSL", UseSSL),
					new SqlParameter("@LoginPasswordEncrypted", LoginPasswordEncrypted),
					new SqlParameter("@LoginPasswordSalt", LoginPasswordSalt))) {
						rdr.Read();
				
						// Scope_Identity returns a numeric value rather than an int, so a direct
						// (int) cast of the reader value would fail. Going through ToString and
						// int.Parse turns a numeric 42 into the int 42.
						PopAccountID = int.Parse(rdr["PopAccountID"].ToString());
										
				}
				IsNewRow = false;
			}
			else
			{
				// All columns are written from current values, and the change flags are not
				// consulted. An ID that matches no row updates nothing and raises no error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [DepartmentID]=@DepartmentID, [ServerName]=@ServerName, [ServerPort]=@ServerPort, [LoginName]=@LoginName, [LoginPassword]=@LoginPassword, [ImportFrequencyMinutes]=@ImportFrequencyMinutes, [IsEnabled]=@IsEnabled, [AllowNewTickets]=@AllowNewTickets, [UseSSL]=@UseSSL, [LoginPasswordEncrypted]=@LoginPasswordEncrypted, [LoginPasswordSalt]=@LoginPasswordSalt where [PopAccountID] = @PopAccountID",					
					new SqlParameter("@DepartmentID", DepartmentID),
					new SqlParameter("@ServerName", ServerName),
					new SqlParameter("@ServerPort", ServerPort),
					String.IsNullOrEmpty(LoginName) ? new SqlParameter("@LoginName", DBNull.Value) : new SqlParameter("@LoginName", LoginName),
					String.IsNullOrEmpty(LoginPassword) ? new SqlParameter("@LoginPassword", DBNull.Value) : new SqlParameter("@LoginPassword", LoginPassword),
					new SqlParameter("@ImportFrequencyMinutes", ImportFrequencyMinutes),
					new SqlParameter("@IsEnabled", IsEnabled),
					new SqlParameter("@AllowNewTickets", AllowNewTickets),
					new SqlParameter("@UseSSL", UseSSL),
					new SqlParameter("@LoginPasswordEncrypted", LoginPasswordEncrypted),
					new SqlParameter("@LoginPasswordSalt", LoginPasswordSalt),
					new SqlParameter("@PopAccountID", PopAccountID));
			}
		}
		
			
		
		protected void Save_MySQLDirect()
		{
						
			MySqlConnection cn = null;
			MySqlCommand cmd = null; 
			try {
				
				if (IsNewRow) {
					// New-row inserts are serialized within this process for the whole sequence:
					// opening the connection, writing the row and reading InsertId. Each object
					// therefore picks up the auto-increment value of its own insert. Updates below
					// take no lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
						cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						cn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (DepartmentID, ServerName, ServerPort, LoginName, LoginPassword, ImportFrequencyMinutes, IsEnabled, AllowNewTickets, UseSSL, LoginPasswordEncrypted, LoginPasswordSalt) values (@DepartmentID, @ServerName, @ServerPort, @LoginName, @LoginPassword, @ImportFrequencyMinutes, @IsEnabled, @AllowNewTickets, @UseSSL, @LoginPasswordEncrypted, @LoginPasswordSalt)", cn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@DepartmentID", DepartmentID);
						cmd.Parameters.Add("@ServerName", ServerName);
						cmd.Parameters.Add("@ServerPort", ServerPort);
						if (LoginName == null || LoginName.Length == 0) cmd.Parameters.Add("@LoginName", DBNull.Value); else cmd.Parameters.Add("@LoginName", LoginName);
						if (LoginPassword == null || LoginPassword.Length == 0) cmd.Parameters.Add("@LoginPassword", DBNull.Value); else cmd.Parameters.Add("@LoginPassword", LoginPassword);
						cmd.Parameters.Add("@ImportFrequencyMinutes", ImportFrequencyMinutes);
						// Booleans are sent as 1 or 0. FillRow reads them back with
						// Convert.ToBoolean.
						cmd.Parameters.Add("@IsEnabled", IsEnabled == true ? 1 : 0);
						cmd.Parameters.Add("@AllowNewTickets", AllowNewTickets == true ? 1 : 0);
						cmd.Parameters.Add("@UseSSL", UseSSL == true ? 1 : 0);
						cmd.Parameters.Add("@LoginPasswordEncrypted", LoginPasswordEncrypted);
						cmd.Parameters.Add("@LoginPasswordSalt", LoginPasswordSalt);
						cmd.ExecuteNonQuery();
				
						// InsertId is read from the same command and connection that ran the
						// insert, before the finally block closes them.
						PopAccountID = Convert.ToInt32(cmd.InsertId);
					}
					
					IsNewRow = false;
				}
				else
				{
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();
					cmd = new MySqlCommand("update " + TableName + " set DepartmentID=@DepartmentID, ServerName=@ServerName, ServerPort=@ServerPort, LoginName=@LoginName, LoginPassword=@LoginPassword, ImportFrequencyMinutes=@ImportFrequencyMinutes, IsEnabled=@IsEnabled, AllowNewTickets=@AllowNewTickets, UseSSL=@UseSSL, LoginPasswordEncrypted=@LoginPasswordEncrypted, LoginPasswordSalt=@LoginPasswordSalt where PopAccountID = @PopAccountID", cn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@PopAccountID", PopAccountID);
					cmd.Parameters.Add("@DepartmentID", DepartmentID);
					cmd.Parameters.Add("@ServerName", ServerName);
					cmd.Parameters.Add("@ServerPort", ServerPort);
					if (LoginName == null || LoginName.Length == 0) cmd.Parameters.Add("@LoginName", DBNull.Value); else cmd.Parameters.Add("@LoginName", LoginName);
					if (LoginPassword == null || LoginPassword.Length == 0) cmd.Parameters.Add("@LoginPassword", DBNull.Value); else cmd.Parameters.Add("@LoginPassword", LoginPassword);
					cmd.Parameters.Add("@ImportFrequencyMinutes", ImportFrequencyMinutes);
					cmd.Parameters.Add("@IsEnabled", IsEnabled == true ? 1 : 0);
					cmd.Parameters.Add("@AllowNewTickets", AllowNewTickets == true ? 1 : 0);
					cmd.Parameters.Add("@UseSSL", UseSSL == true ? 1 : 0);
					cmd.Parameters.Add("@LoginPasswordEncrypted", LoginPasswordEncrypted);
					cmd.Parameters.Add("@LoginPasswordSalt", LoginPasswordSalt);
					cmd.ExecuteNonQuery();
				}
			} finally {
				// The command and connection are null-checked because construction or Open may
				// have thrown before they were assigned.
				if (cmd != null)
					cmd.Dispose();
					
				if (cn != null) {
					cn.Close();
					cn.Dispose();
				}
			}
				
		}
			
		/// <summary>
		/// Loads object based on PopAccountID_In primary key
		/// </summary>
		/// <param name="PopAccountID_In"></param>
		private bool Load(int PopAccountID_In)
		{
			bool retVal = false;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					retVal = Load_SQL(PopAccountID_In);
				} else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					retVal = Load_MySQLDirect(PopAccountID_In);
				}	
			}
			// On success FillRow has already cleared the flags. This call also covers the case
			// where no row was found.
			ClearChangedFlags();
			return retVal;
		}

		
		private bool Load_SQL(int PopAccountID_In)
		{
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [PopAccountID] = @PopAccountID", new SqlParameter("@PopAccountID", PopAccountID_In))) {
				if (!rdr.Read()) return false;
				
				// Clear runs only after a row is found, so a missing ID leaves the object
				// untouched and the method returns false. Clear sets IsNewRow to true, and FillRow
				// sets it back to false.
				Clear();			
				FillRow(rdr);
			}
				
			return true;
		}
				
		
		private bool Load_MySQLDirect(int PopAccountID_In)
		{
				
			MySqlConnection cn = null;
			MySqlCommand cmd = null; 
			MySqlDataReader rdr = null;
			try {
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where PopAccountID = @PopAccountID", cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@PopAccountID", PopAccountID_In));
				rdr = cmd.ExecuteReader();
				
			
					
				if (rdr == null || !rdr.Read())
					return false;
					
					
				// As in the SQL Server path, the object is reset only once a row has been read.
				Clear();			
				FillRow(rdr);
			} finally {
				if (rdr != null) {
					rdr.Close();
					rdr.Dispose();
				}
					
				if (cmd != null)
					cmd.Dispose();
					
				if (cn != null) {
					cn.Close();
					cn.Dispose();
				}
			}
				
			return true;
		}
				
		/// <summary>
		/// Returns object based on PopAccountID_In primary key
		/// </summary>
		/// <param name="PopAccountID_In"></param>
		public static PopAccountEntity Get(int PopAccountID_In)
		{
			PopAccountEntity retVal = new PopAccountEntity();
			// Returns null rather than an empty object when no row has the given ID.
			if (!retVal.Load(PopAccountID_In))
				retVal = null;
				
			return retVal;
		}	

		/// <summary>
		/// Returns object based on a column that has a unique index (useful for a well named Dictionary<string,PopAccountEntity> hash object)
		/// </summary>
		/// <param name="PopAccountID_In"></param>
		public static PopAccountEntity GetByPopAccountID(int PopAccountID_In)
		{
			string sqlCmd;
			switch (DataLayerGenerator_Settings.type) {
				case DataLayerGenerator_DatabaseType.SqlServer:
				default:
					sqlCmd = "select * from " + TableName + " where PopAccountID = @id";
					break;
					
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					sqlCmd = "select * from " + TableName + " where PopAccountID = @id";
					break;
			}
			// The SqlParameter is passed for both engines, and the MySQL path converts it. Both
			// branches build the same text. Returns null when no row matches.
			return GetItemFromQuery(sqlCmd,
					new SqlParameter("@id", PopAccountID_In));
		}		
		
		
		/// <summary>
		/// Fills the object with the values from the data reader
		/// </summary>
		/// <param name="rdr">rdr.</param>
		public void FillRow(System.Data.IDataReader rdr)
		{
			object tmpVal;
			
			if (DataLayerGenerator_Settings.IsMySQLDirect) {
				
				// Every column is read through Convert, and DBNull falls back to 0, false or
				// empty. This branch therefore tolerates NULLs and provider types that differ from
				// the SQL Server ones.
				tmpVal = rdr["PopAccountID"];
				if (tmpVal == DBNull.Value) {
					PopAccountID = 0;
				} else {
					PopAccountID = Convert.ToInt32(tmpVal);
				}
				
				tmpVal = rdr["DepartmentID"];
				if (tmpVal == DBNull.Value) {
					DepartmentID = 0;
				} else {
					DepartmentID = Convert.ToInt32(tmpVal);
				}
				
				tmpVal = rdr["ServerName"];
				if (tmpVal == DBNull.Value) {
					ServerName = String.Empty;
				} else {
					ServerName = tmpVal.ToString();
				}
				
				tmpVal = rdr["ServerPort"];
				if (tmpVal == DBNull.Value) {
					ServerPort = 0;
				} else {
					ServerPort = Convert.ToInt32(tmpVal);
				}
				
				tmpVal = rdr["LoginName"];
				if (tmpVal == DBNull.Value) {
					LoginName = String.Empty;
				} else {
					LoginName = tmpVal.ToString();
				}
				
				tmpVal = rdr["LoginPassword"];
				if (tmpVal == DBNull.Value) {
					LoginPassword = String.Empty;
				} else {
					LoginPassword = tmpVal.ToString();
				}
				
				tmpVal = rdr["ImportFrequencyMinutes"];
				if (tmpVal == DBNull.Value) {
					ImportFrequencyMinutes = 0;
				} else {
					ImportFrequencyMinutes = Convert.ToInt32(tmpVal);
				}
				
				tmpVal = rdr["IsEnabled"];
				if (tmpVal == DBNull.Value) {
					IsEnabled = false;
				} else {
					IsEnabled = Convert.ToBoolean(tmpVal);
				}
				
				tmpVal = rdr["AllowNewTickets"];
				if (tmpVal == DBNull.Value) {
					AllowNewTickets = false;
				} else {
					AllowNewTickets = Convert.ToBoolean(tmpVal);
				}
				
				tmpVal = rdr["UseSSL"];
				if (tmpVal == DBNull.Value) {
					UseSSL = false;
				} else {
					UseSSL = Convert.ToBoolean(tmpVal);
				}
				
				tmpVal = rdr["LoginPasswordEncrypted"];
				if (tmpVal == DBNull.Value) {
					LoginPasswordEncrypted = String.Empty;
				} else {
					LoginPasswordEncrypted = tmpVal.ToString();
				}
				
				tmpVal = rdr["LoginPasswordSalt"];
				if (tmpVal == DBNull.Value) {
					LoginPasswordSalt = String.Empty;
				} else {
					LoginPasswordSalt = tmpVal.ToString();
				}
				
			} else {
			
				// Direct casts here require non-null columns of the exact CLR type. A NULL in any
				// column other than LoginName or LoginPassword throws InvalidCastException. Those
				// two are the only columns Save writes as NULL.
				PopAccountID = (int)rdr["PopAccountID"];
			
				DepartmentID = (int)rdr["DepartmentID"];
			
				ServerName = (string)rdr["ServerName"];
			
				ServerPort = (int)rdr["ServerPort"];
			
				tmpVal = rdr["LoginName"];
				if (tmpVal == DBNull.Value) {
					LoginName = String.Empty;
				} else {
					LoginName = (string)tmpVal;
				}
			
				tmpVal = rdr["LoginPassword"];
				if (tmpVal == DBNull.Value) {
					LoginPassword = String.Empty;
				} else {
					LoginPassword = (string)tmpVal;
				}
			
				ImportFrequencyMinutes = (int)rdr["ImportFrequencyMinutes"];
			
				IsEnabled = Convert.ToBoolean(rdr["IsEnabled"]);
			
				AllowNewTickets = Convert.ToBoolean(rdr["AllowNewTickets"]);
			
				UseSSL = Convert.ToBoolean(rdr["UseSSL"]);
			
				LoginPasswordEncrypted = (string)rdr["LoginPasswordEncrypted"];
			
				LoginPasswordSalt = (string)rdr["LoginPasswordSalt"];
			
			}
			
			// A loaded row is an existing row, so a later Save updates rather than inserts. Flags
			// are cleared last because every setter call above marked its field as changed.
			IsNewRow = false;

			ClearChangedFlags();
			
		}

		/// <summary>
		/// Returns a collection with all objects based on query.
		/// </summary>
		public static List<PopAccountEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<PopAccountEntity> retVal;
			using (new DataLayerImpersonate()) {
				// Any engine type other than MySQLDirect runs against SQL Server.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				} else {
					retVal = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns a collection with all objects based pn query and arbitrary list of extra columns
		/// </summary>
		public static List<PopAccountEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<PopAccountEntity> col = new List<PopAccountEntity>();
			
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {				
				while (rdr.Read())
				{
					PopAccountEntity c = new PopAccountEntity();
					
					c.FillRow(rdr);
					
					foreach (string extra in extras) {
						// Every name in extras must be a column of the result set, or the reader
						// indexer throws. Names are stored case-insensitively, so later
						// GetCustomField lookups ignore case.
						c.htExtras[extra] = rdr[extra];
					}

					col.Add(c);
				}
			}
			return col;
		}				
		
		
		/// <summary>
		/// Returns a collection with all objects based on query and arbitrary list of extra columns
		/// </summary>
		public static List<PopAccountEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<PopAccountEntity> col = new List<PopAccountEntity>();
			
			// The query text and SqlParameters are rewritten into MySQL form here. This lets the
			// same query and parameter list serve both engines.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData conv = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection cn = null;
			MySqlCommand cmd = null; 
			MySqlDataReader rdr = null;
			try {
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(conv.query, cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, conv.parameters);
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					PopAccountEntity c = new PopAccountEntity();
					
					c.FillRow(rdr);
					
					foreach (string extra in extras) {
						c.htExtras[extra] = rdr[extra];
					}

					col.Add(c);
				}
			} finally {
				// The reader is closed before the command and connection it depends on. Each is
				// null-checked because Open or ExecuteReader may have thrown before it was
				// assigned.
				if (rdr != null) {
					rdr.Close();
					rdr.Dispose();
				}
					
				if (cmd != null)
					cmd.Dispose();
					
				if (cn != null) {
					cn.Close();
					cn.Dispose();
				}
			}
			return col;
		}

		/// <summary>
		/// Returns a collection with all objects based on query and arbitrary list of extra columns
		/// </summary>
		public static List<PopAccountEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<PopAccountEntity> retVal;
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
						
					case DataLayerGenerator_DatabaseType.SqlServer:
					default:
						retVal = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Returns a single object based on a query.  If more than one row is returns, subsequent rows are discarded.  If no rows returns, this returns null.
		/// </summary>
		public static PopAccountEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<PopAccountEntity> items = new List<PopAccountEntity>();
			
			using (new DataLayerImpersonate()) {
				// Unlike the list methods, an engine type matching neither case leaves the list
				// empty here, so the method returns null.
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						items = GetListFromQuery_SQL(query, new string[] {}, parameters);
						break;
						
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						items = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
						break;
				}
			}
			
			// Every matching row is still read and filled; only the first is returned.
			if (items.Count == 0) {
				return null;
			}
			return items[0];
		}
		#endregion 
		
		#region Collection Return Methods
		
		/// <summary>
		/// Gets a collection of all PopAccountEntity objects.
		/// </summary>
		/// <returns>List of PopAccountEntity objects</returns>
		public static List<PopAccountEntity> GetAll() 
		{
			// Passing null means no order by clause is added.
			return GetAll(null);
		}
		
		/// <summary>
		/// Gets a collection of all PopAccountEntity objects in the database.
		/// </summary>
		/// <returns>List of PopAccountEntity objects</returns>
		public static List<PopAccountEntity> GetAll(string orderby) 
		{        
			string orderByStr = "";
			// orderby is appended verbatim, so it must be valid column text. Null or empty leaves
			// the row order to the database.
			if (!String.IsNullOrEmpty(orderby)) {            
				orderByStr = " order by " + orderby;
			}
			            
			return GetListFromQuery("select * from " + TableName + orderByStr);
		}

		/// <summary>
		/// Gets a collection of all PopAccountEntity objects in the database as a dictionary based on PopAccountID.  Please use a well named variable name such as PopAccountEntityByPopAccountIDDictionary
		/// </summary>
		/// <returns>List of PopAccountEntity objects</returns>
		public static Dictionary<int, PopAccountEntity> GetDictionary() 
		{        
			
			Dictionary<int, PopAccountEntity> dic = new Dictionary<int, PopAccountEntity>();
			foreach (PopAccountEntity o in PopAccountEntity.GetAll()) {
				// Keys are primary keys, so each row fills its own entry. An empty table gives an
				// empty dictionary.
				dic[o.PopAccountID] = o;
			}
			return dic;
		}

		/// <summary>
		/// Returns a paged list of objects based on a query.  You can use any valid table or join clauses, as well as any valid column and values in the where clause, pagesize, pageindex, group, orderby values
		/// </summary>
		/// <param name="pageindex">Which record offset to use when returning items, in relation to the currently sorted order; zero based value.</param>
		/// <param name="pagesize">The number of records to return for this page</param>
		/// <param name="select">Which values to select</param>
		/// <param name="from">The tables/join values to select from</param>
		/// <param name="orderby">The orderby column(s); no "order by" required, just the columns</param>
		/// <param name="where">The where clause (no "where" required, just the criteria)</param>
		/// <param name="totalItems">The total records of the query, excluding paging limits</param>
		/// <param name="parms">Any sql parameters required for your query; embed these in your select, from, orderby, and where values.</param>
		/// <returns>List (typed) of PopAccountEntity objects from the paged resultset.</returns>
		public static List<PopAccountEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based. pageindex 2 with pagesize 25 gives skip 50, which is rows
			// 51 to 75. For very large values the product overflows silently in an unchecked
			// context.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}	


		/// <summary>
		/// Returns a ranged list of objects based on a query.  You can use any valid table or join clauses, as well as any valid column and values in the where clause, select, group, orderby values
		/// </summary>
		/// <param name="skip">The starting record (zero being the first) to begin.</param>
		/// <param name="take">The number of records to return for this page</param>
		/// <param name="select">Which values to select</param>
		/// <param name="from">The tables/join values to select from</param>
		/// <param name="orderby">The orderby column(s); no "order by" required, just the columns</param>
		/// <param name="where">The where clause (no "where" required, just the criteria)</param>
		/// <param name="totalItems">The total records of the query, excluding paging limits</param>
		/// <param name="parms">Any sql parameters required for your query; embed these in your select, from, orderby, and where values.</param>
		/// <returns>List (typed) of PopAccountEntity objects from the paged resultset.</returns>
		public static List<PopAccountEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			
			// A ranged query needs a defined order. The check runs before anything touches the
			// database, and totalItems is 0 when it throws.
			if (String.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}

			List<SqlParameter> p = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			// The arguments are passed as from, then select, so {1} is the column list and {0} the
			// table source.
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where)) {
				sb.AppendFormat("where {0} ", where);
			}

			// An empty result means no ranged form was produced. The fallback below then reads the
			// whole ordered result and slices it in memory.
			string newQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

			if (!String.IsNullOrEmpty(newQuery)) {
				sb.Length = 0;
				// The count uses the same from and where clauses with the same parameters. Any
				// parameter referenced in where must therefore be valid in both queries.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where)) {
					sb.AppendFormat("where {0} ", where);
				}
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), p.ToArray());
				return GetListFromQuery(newQuery, p.ToArray());
			} else {
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!String.IsNullOrEmpty(where)) {
					sb.AppendFormat("where {0} ", where);
				}
				if (!String.IsNullOrEmpty(orderby)) {
					sb.AppendFormat("order by {0} ", orderby);
				}
				List<PopAccountEntity> tempList = new List<PopAccountEntity>(GetListFromQuery(sb.ToString(), p.ToArray()));
				int start = skip;
				// When skip is at or past the row count, an empty list is returned and totalItems
				// stays 0. A negative skip or take makes GetRange throw
				// ArgumentOutOfRangeException.
				if (start >= tempList.Count) {
					return new List<PopAccountEntity>();
				} else {
					// end is a count, not an index. With 30 rows, skip 25 and take 10, min(10, 5)
					// gives 5 items, rows 26 to 30, with totalItems 30.
					int end = Math.Min(take, tempList.Count - start);
					List<PopAccountEntity> toReturn = new List<PopAccountEntity>();
					toReturn.AddRange(tempList.GetRange(start, end));
					totalItems = tempList.Count;
					return toReturn;
				}
			}

		}

		/// <summary>
		/// Gets a collection of PopAccountEntity objects from the engine based upon it's DepartmentID
		/// </summary>
		public static List<PopAccountEntity> GetByDepartmentID(int DepartmentID_In) 
		{
			string sqlCmd = "select * from " + TableName + " where DepartmentID = @id";
			return PopAccountEntity.GetListFromQuery(sqlCmd,
					new SqlParameter("@id", DepartmentID_In));
		}

		/// <summary>
		/// Gets a collection of PopAccountEntity objects from the engine based upon it's DepartmentID
		/// </summary>
		public static List<PopAccountEntity> GetByDepartmentID(int DepartmentID_In, string orderBy) 
		{
			// orderBy is appended verbatim and must be non-empty. An empty value leaves a dangling
			// "order by" that the database rejects.
			string sqlCmd = "select * from " + TableName + " where DepartmentID = @id order by " + orderBy;
			return PopAccountEntity.GetListFromQuery(sqlCmd,
					new SqlParameter("@id", DepartmentID_In));
		}

		#endregion		
		
	}
}
#pragma warning restore 1591
