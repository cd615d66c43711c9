/*
 * Maps one row of the SmtpAccounts table onto an object whose property setters record per-column
 * change flags, and moves it to and from either SQL Server (through SqlHelper) or MySQL (through
 * CoreLab's MySqlConnection). Save picks insert or update from IsNewRow and the configured
 * database type, then clears the flags. Loading runs a keyed select and copies the row in through
 * FillRow, which marks the object as existing and clears the flags. The static loaders run
 * arbitrary SQL, build SmtpAccountEntity objects one row at a time, and can copy extra named
 * columns into a case-insensitive dictionary. GetListByPage and GetListByRange page results in the
 * database when a ranged query can be built, and otherwise slice the full result in memory.
 */
#pragma warning disable 1591

namespace BridaNix.Data
{
	#region SmtpAccountEntityBase

	using System;
	using System.Data;
	using System.Linq;
	using System.Text;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using Microsoft.ApplicationBlocks.Data;
	using CoreLab.MySql;
	
	/// <summary>
	/// This class is the base SmtpAccountEntityBase object class that is related to the BridaNix.SmtpAccounts table.
	/// </summary>
	[Serializable]
	public class SmtpAccountEntityBase : EntityBase
	{
		/// <summary>
		/// SmtpAccounts DB No Key Constant
		/// </summary>
		public const int DBNOKEY = 0;
		
		/// <summary>
		/// Every statement built in this class concatenates this name. On SQL Server it is
		/// schema-qualified and bracketed, so a prefix of "bn_" gives "[dbo].[bn_SmtpAccounts]",
		/// while MySQL gets the bare "bn_SmtpAccounts". The choice follows IsSqlServer, whereas
		/// Save and Load branch on DataLayerGenerator_Settings.type.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "SmtpAccounts]";
				}
				else
				{
					return Constants.DBPrefix + "SmtpAccounts";
				}
			}
		}
        
		/// <summary>
		/// Decides whether Save inserts or updates. It starts true, becomes false after FillRow or
		/// a successful insert, and Clear sets it back to true.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Holds extra values keyed by name, ignoring case, so "Total" and "total" address the same
		/// entry. It is filled by AddCustomField and by the list loaders from their extras names.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		// member variables
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _SmtpAccountID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _ServerName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ServerPort;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoginName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoginPassword = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _FromAddress = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _FromFriendlyName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _UseAuthentication;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _UseSSL;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoginPasswordEncrypted = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _LoginPasswordSalt = string.Empty;
		
		// change flags		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_SmtpAccountID;
		/// <summary>
		/// Each flag becomes true the first time its setter receives a value that differs from the
		/// stored one, and stays true until ClearChangedFlags. Clear, Save, Load and FillRow all
		/// end by clearing them, so every flag is false right after a load or save.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ServerName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ServerPort;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginPassword;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_FromAddress;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_FromFriendlyName;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UseAuthentication;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UseSSL;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginPasswordEncrypted;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_LoginPasswordSalt;


		/// <summary>
		/// Constructor for SmtpAccounts
		/// </summary>      
		public SmtpAccountEntityBase()
		{
		}

		#region Variables And Their Properties

		/// <summary>
		/// Primary key. It is filled from the database on insert (Scope_Identity or InsertId) and
		/// used as the where key for updates, so it must be set before saving an object whose
		/// IsNewRow is false.
		/// </summary>
		public int SmtpAccountID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _SmtpAccountID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The flag moves only on a real change: assigning 7 over a stored 7 leaves it
				// false.
				if (value != _SmtpAccountID)
				{
					changeFlag_SmtpAccountID = true;
				}
				_SmtpAccountID = value;
			}
		}
		
		public string ServerName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _ServerName;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                // Once the flag is set, the comparison is skipped. String != compares contents, so
                // assigning an equal string held in another instance does not mark a change, but
                // assigning null over "" does.
                if (!changeFlag_ServerName && value != _ServerName)
				{
					changeFlag_ServerName = true;
				}
				 _ServerName = value;
			}
		}
		
		public int ServerPort
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _ServerPort;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _ServerPort)
				{
					changeFlag_ServerPort = true;
				}
				_ServerPort = value;
			}
		}
		
		/// <summary>
		/// When null or empty, this is written as DBNull on both database paths, and FillRow reads
		/// a DBNull back as an empty string.
		/// </summary>
		public string LoginName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _LoginName;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                if (!changeFlag_LoginName && value != _LoginName)
				{
					changeFlag_LoginName = true;
				}
				 _LoginName = value;
			}
		}
		
		/// <summary>
		/// Like LoginName, null or empty is saved as DBNull and read back as empty, so null and ""
		/// look the same after a round trip.
		/// </summary>
		public string LoginPassword
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _LoginPassword;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                if (!changeFlag_LoginPassword && value != _LoginPassword)
				{
					changeFlag_LoginPassword = true;
				}
				 _LoginPassword = value;
			}
		}
		
		public string FromAddress
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _FromAddress;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                if (!changeFlag_FromAddress && value != _FromAddress)
				{
					changeFlag_FromAddress = true;
				}
				 _FromAddress = value;
			}
		}
		
		public string FromFriendlyName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _FromFriendlyName;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                if (!changeFlag_FromFriendlyName && value != _FromFriendlyName)
				{
					changeFlag_FromFriendlyName = true;
				}
				 _FromFriendlyName = value;
			}
		}
		
		public bool UseAuthentication
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _UseAuthentication;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _UseAuthentication)
				{
					changeFlag_UseAuthentication = true;
				}
				_UseAuthentication = value;
			}
		}
		
		public bool UseSSL
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _UseSSL;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _UseSSL)
				{
					changeFlag_UseSSL = true;
				}
				_UseSSL = value;
			}
		}
		
		/// <summary>
		/// Always written as given. On the SQL Server read path it is cast straight to string, so a
		/// DBNull in this column throws InvalidCastException there.
		/// </summary>
		public string LoginPasswordEncrypted
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _LoginPasswordEncrypted;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                if (!changeFlag_LoginPasswordEncrypted && value != _LoginPasswordEncrypted)
				{
					changeFlag_LoginPasswordEncrypted = true;
				}
				 _LoginPasswordEncrypted = value;
			}
		}
		
		/// <summary>
		/// Stored and read like LoginPasswordEncrypted: written as given, with only the MySQL read
		/// path mapping DBNull to an empty string.
		/// </summary>
		public string LoginPasswordSalt
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _LoginPasswordSalt;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
                if (!changeFlag_LoginPasswordSalt && value != _LoginPasswordSalt)
				{
					changeFlag_LoginPasswordSalt = true;
				}
				 _LoginPasswordSalt = value;
			}
		}
		#endregion
		
        #region Column Names
        /// <summary>
        /// Prefixes each bracketed column with the given table or alias: GetColumnNames("s") gives
        /// "s.[SmtpAccountID],s.[ServerName],..." while null or "" gives the bare bracketed names.
        /// Square-bracket quoting is SQL Server syntax.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
    		return string.Format("{0}[SmtpAccountID],{0}[ServerName],{0}[ServerPort],{0}[LoginName],{0}[LoginPassword],{0}[FromAddress],{0}[FromFriendlyName],{0}[UseAuthentication],{0}[UseSSL],{0}[LoginPasswordEncrypted],{0}[LoginPasswordSalt]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
		#endregion

		//===============================================================================================================
		#region Custom Table Fields

		/// <summary>
		/// The following methods are used for custom fields.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
            // TryGetValue leaves value at null when the name is absent, so a missing field and a
            // field stored as null both come back as null.
            object value;
            htExtras.TryGetValue(fieldName, out value);
            return value;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
            // The indexer overwrites an existing entry under the same name (in any case) instead
            // of throwing, as Add would.
            htExtras[fieldName] = fieldValue;
		}

		#endregion

		//===============================================================================================================
		#region Methods

		/// <summary>
		/// This method clears out the current object.
		/// </summary>	
		public void Clear()
		{

			// The reset goes through the setters, so it can raise change flags; ClearChangedFlags
			// below must run after these assignments to leave them all false.
			SmtpAccountID = 0;
			ServerName = string.Empty;
			ServerPort = 0;
			LoginName = string.Empty;
			LoginPassword = string.Empty;
			FromAddress = string.Empty;
			FromFriendlyName = string.Empty;
			UseAuthentication = false;
			UseSSL = false;
			LoginPasswordEncrypted = string.Empty;
			LoginPasswordSalt = string.Empty;
			ClearChangedFlags();
			// Marks the object as new, so a Save after Clear inserts a fresh row rather than
			// updating the old key.
			IsNewRow = true;
		}

		/// <summary>
		/// This method sets the change flags to false.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_SmtpAccountID = false;
			changeFlag_ServerName = false;
			changeFlag_ServerPort = false;
			changeFlag_LoginName = false;
			changeFlag_LoginPassword = false;
			changeFlag_FromAddress = false;
			changeFlag_FromFriendlyName = false;
			changeFlag_UseAuthentication = false;
			changeFlag_UseSSL = false;
			changeFlag_LoginPasswordEncrypted = false;
			changeFlag_LoginPasswordSalt = false;
		}

		/// <summary>
		/// This is a shortcut method for adding the command parameters passed into the method.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// Covers a caller passing an explicit null for the params array; nothing is added
			// then.
			if (ps == null)
			{
				return;
			}
			foreach (MySqlParameter p in ps)
			{
                cmd.Parameters.Add(p);
			}
		}

        //******************************************************************************
        /// <summary>
        /// This deletes the record with the passed in key from the table.
        /// </summary>
        protected static void Delete(int SmtpAccountID_In)
        {
            // Deletes by key through DataLayerShortcut. Any instance already loaded with this key
            // keeps IsNewRow false, so a later Save on it runs an update that matches no row.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where SmtpAccountID=@smtpaccountid", 
				new SqlParameter("@smtpaccountid", SmtpAccountID_In)
            );
        }

		//===============================================================================================================

		//******************************************************************************
		//	Save()
		/// <summary>
		/// This method saves the values for the current object into its associated
		/// table in the database.
		/// </summary>
		public virtual void Save()
		{
			// The whole database call runs inside a DataLayerImpersonate scope that the using
			// block disposes, even when the save throws.
			using (new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect are handled; for any other type nothing is
				// written, but the flags are still cleared.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
				    Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}

				// Reached only when the save returns normally; if it throws, the change flags keep
				// their values.
				ClearChangedFlags();
			}
		}
        
		//------------------------------------------
		protected void Save_SQL()
		{
			
			// The insert omits SmtpAccountID, so the key comes from the database and any value set
			// beforehand is replaced.
			if (IsNewRow)
			{
				// The insert and the select of Scope_Identity run as one batch, so the reader's
				// single row carries the key generated by this insert in this scope.
				using (SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([ServerName], [ServerPort], [LoginName], [LoginPassword], [FromAddress], [FromFriendlyName], [UseAuthentication], [UseSSL], [LoginPasswordEncrypted], [LoginPasswordSalt]) values (@ServerName, @ServerPort, @LoginName, @LoginPassword, @FromAddress, @FromFriendlyName, @UseAuthentication, @UseSSL, @LoginPasswordEncrypted, @LoginPasswordSalt);  select Scope_Identity() as SmtpAccountID;", 
					new SqlParameter("@ServerName", ServerName),
					new SqlParameter("@ServerPort", ServerPort),
					(string.IsNullOrEmpty(LoginName) ? new SqlParameter("@LoginName", System.DBNull.Value) : new SqlParameter("@LoginName", LoginName)),
					(string.IsNullOrEmpty(LoginPassword) ? new SqlParameter("@LoginPassword", System.DBNull.Value) : new SqlParameter("@LoginPassword", LoginPassword)),
					new SqlParameter("@FromAddress", FromAddress),
					new SqlParameter("@FromFriendlyName", FromFriendlyName),
					new SqlParameter("@UseAuthentication", UseAuthentication),
					new SqlParameter("@UseSSL", UseSSL),
					new SqlParameter("@LoginPasswordEncrypted", LoginPasswordEncrypted),
					new SqlParameter("@LoginPasswordSalt", LoginPasswordSalt)
				))
				{
					dr.Read();
					// Scope_Identity comes back as a decimal, so it goes through text: 42 becomes
					// "42" and then 42. This raises the key's change flag, which Save clears
					// afterwards.
					SmtpAccountID = int.Parse(dr["SmtpAccountID"].ToString());
				}
				IsNewRow = false;
			}
			else
			{
				// Writes every column whatever the change flags say. If no row has this
				// SmtpAccountID, the statement affects nothing and raises no error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [ServerName]=@ServerName, [ServerPort]=@ServerPort, [LoginName]=@LoginName, [LoginPassword]=@LoginPassword, [FromAddress]=@FromAddress, [FromFriendlyName]=@FromFriendlyName, [UseAuthentication]=@UseAuthentication, [UseSSL]=@UseSSL, [LoginPasswordEncrypted]=@LoginPasswordEncrypted, [LoginPasswordSalt]=@LoginPasswordSalt where [SmtpAccountID] = @SmtpAccountID", 
					new SqlParameter("@ServerName", ServerName),
					new SqlParameter("@ServerPort", ServerPort),
					(string.IsNullOrEmpty(LoginName) ? new SqlParameter("@LoginName", System.DBNull.Value) : new SqlParameter("@LoginName", LoginName)),
					(string.IsNullOrEmpty(LoginPassword) ? new SqlParameter("@LoginPassword", System.DBNull.Value) : new SqlParameter("@LoginPassword", LoginPassword)),
					new SqlParameter("@FromAddress", FromAddress),
					new SqlParameter("@FromFriendlyName", FromFriendlyName),
					new SqlParameter("@UseAuthentication", UseAuthentication),
					new SqlParameter("@UseSSL", UseSSL),
					new SqlParameter("@LoginPasswordEncrypted", LoginPasswordEncrypted),
					new SqlParameter("@LoginPasswordSalt", LoginPasswordSalt),
					new SqlParameter("@SmtpAccountID", SmtpAccountID)
					);
			}
		}
		//------------------------------------------
        
		/// <summary>
		/// Save using the MySQLDirect classes.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			// Each call opens its own connection; the finally block disposes the command and
			// closes the connection on every exit path.
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// The shared lock is held from opening the connection until InsertId is read,
					// so inserts from other threads that use the same lock object cannot
					// interleave with this one.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
															   cmd = new MySqlCommand("insert into " + TableName + " (ServerName, ServerPort, LoginName, LoginPassword, FromAddress, FromFriendlyName, UseAuthentication, UseSSL, LoginPasswordEncrypted, LoginPasswordSalt) values (@ServerName, @ServerPort, @LoginName, @LoginPassword, @FromAddress, @FromFriendlyName, @UseAuthentication, @UseSSL, @LoginPasswordEncrypted, @LoginPasswordSalt)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@ServerName", ServerName);
						cmd.Parameters.Add("@ServerPort", ServerPort);
						if (LoginName != null && LoginName.Length > 0)
						{
							cmd.Parameters.Add("@LoginName", LoginName);
						}
						else
						{
							cmd.Parameters.Add("@LoginName", System.DBNull.Value);
						}
						if (LoginPassword != null && LoginPassword.Length > 0)
						{
							cmd.Parameters.Add("@LoginPassword", LoginPassword);
						}
						else
						{
							cmd.Parameters.Add("@LoginPassword", System.DBNull.Value);
						}
						cmd.Parameters.Add("@FromAddress", FromAddress);
						cmd.Parameters.Add("@FromFriendlyName", FromFriendlyName);
						// Booleans go to MySQL as 1 or 0; FillRow turns them back with
						// Convert.ToBoolean, so 1 reads as true.
						cmd.Parameters.Add("@UseAuthentication", UseAuthentication ? 1 : 0);
						cmd.Parameters.Add("@UseSSL", UseSSL ? 1 : 0);
						cmd.Parameters.Add("@LoginPasswordEncrypted", LoginPasswordEncrypted);
						cmd.Parameters.Add("@LoginPasswordSalt", LoginPasswordSalt);
						cmd.ExecuteNonQuery();
						// InsertId belongs to the command that just ran the insert;
						// Convert.ToInt32 narrows it to the int key.
						SmtpAccountID = Convert.ToInt32(cmd.InsertId);
					}
					// Set only after the insert and key read succeed, so a failed insert leaves
					// the object new and a retry inserts again.
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
										   // The key parameter is added first although it appears
										   // last in the SQL; MySQL parameters here bind by name,
										   // so the order of Add calls does not matter.
										   cmd = new MySqlCommand("update " + TableName + " set ServerName=@ServerName, ServerPort=@ServerPort, LoginName=@LoginName, LoginPassword=@LoginPassword, FromAddress=@FromAddress, FromFriendlyName=@FromFriendlyName, UseAuthentication=@UseAuthentication, UseSSL=@UseSSL, LoginPasswordEncrypted=@LoginPasswordEncrypted, LoginPasswordSalt=@LoginPasswordSalt where SmtpAccountID = @SmtpAccountID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@SmtpAccountID", SmtpAccountID);
					cmd.Parameters.Add("@ServerName", ServerName);
					cmd.Parameters.Add("@ServerPort", ServerPort);
					if (LoginName != null && LoginName.Length > 0)
					{
						cmd.Parameters.Add("@LoginName", LoginName);
					}
					else
					{
						cmd.Parameters.Add("@LoginName", System.DBNull.Value);
					}
					if (LoginPassword != null && LoginPassword.Length > 0)
					{
						cmd.Parameters.Add("@LoginPassword", LoginPassword);
					}
					else
					{
						cmd.Parameters.Add("@LoginPassword", System.DBNull.Value);
					}
					cmd.Parameters.Add("@FromAddress", FromAddress);
					cmd.Parameters.Add("@FromFriendlyName", FromFriendlyName);
					cmd.Parameters.Add("@UseAuthentication", UseAuthentication ? 1 : 0);
					cmd.Parameters.Add("@UseSSL", UseSSL ? 1 : 0);
					cmd.Parameters.Add("@LoginPasswordEncrypted", LoginPasswordEncrypted);
					cmd.Parameters.Add("@LoginPasswordSalt", LoginPasswordSalt);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs after both the insert and update branches, including when ExecuteNonQuery
				// throws.
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		//******************************************************************************
		//	Load()
		/// <summary>
		/// This method loads the current object by looking up the tables primarykey key in the database.
		/// </summary>
		private bool Load(int SmtpAccountID_In)
		{
			// Called only from Get. It returns false when no row has the key or when the
			// configured type is neither SqlServer nor MySQLDirect.
			bool bReturn = false;
			
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
				    bReturn = Load_SQL(SmtpAccountID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					bReturn = Load_MySQLDirect(SmtpAccountID_In);
				}
			}

			// Runs whether or not a row was found, so even a failed lookup leaves all change flags
			// false.
			ClearChangedFlags();
			return bReturn;
		}
        
		//------------------------------------------
		/// <summary>
		/// Loads the current object (using SQL Server).
		/// </summary>
		private bool Load_SQL(int SmtpAccountID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [SmtpAccountID] = @SmtpAccountID", 
					new SqlParameter("@SmtpAccountID", SmtpAccountID_In)
					))
			{
				// When no row matches, it returns before Clear, so the object keeps whatever
				// values it had.
				if (!reader.Read())
					return false;
				
				// Clear resets every field and sets IsNewRow true, so no value from an earlier
				// state survives; FillRow then sets IsNewRow back to false.
				Clear();
				
				FillRow(reader);
			}
			return true;
		}
		//------------------------------------------
        
		/// <summary>
		/// Loads the current object (using MySQL Direct).
		/// </summary>
		private bool Load_MySQLDirect(int SmtpAccountID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader=null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where SmtpAccountID = @SmtpAccountID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, 
									new MySqlParameter("@SmtpAccountID", SmtpAccountID_In));
				reader = cmd.ExecuteReader();
				
				// A missing reader or an empty result both count as not found and return false;
				// the finally block still releases the reader, command and connection.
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
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		//******************************************************************************
		#region Get
		/// <summary>
		/// This method loads and returns the current object from the database.
		/// </summary>
		public static SmtpAccountEntity Get(int SmtpAccountID_In)
		{
			// Builds the concrete SmtpAccountEntity and lets it load itself; the caller gets null
			// instead of an empty object when the key is not found.
			SmtpAccountEntity theSmtpAccountEntity = new SmtpAccountEntity();
			
			if (!theSmtpAccountEntity.Load(SmtpAccountID_In))
				theSmtpAccountEntity = null;

			return theSmtpAccountEntity;
		}
		
        /// <summary>
		/// This method loads and returns the current object from the database.
		/// </summary>
		public static SmtpAccountEntity GetBySmtpAccountID(int SmtpAccountID_In)
		{
			// Reaches the same row as Get but through GetItemFromQuery, so a SqlParameter named
			// @id is used even on MySQL, where ConvertParametersToMySQLDirect rewrites it.
			return GetItemFromQuery("select * from " + TableName + " where SmtpAccountID = @id", new SqlParameter("@id", SmtpAccountID_In));
		}
		#endregion

        //******************************************************************************
        #region FillRow
		/// <summary>
		/// This method instantiates the current object with data from the passed in reader.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			// Two read paths. The MySQL branch checks every column for DBNull and converts
			// loosely; the SQL Server branch unboxes directly and allows DBNull only for LoginName
			// and LoginPassword.
			object oDBNull = null;
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				// Convert.ToInt32 accepts any numeric column type the MySQL provider returns, for
				// example a long 42 becomes the int 42, where a direct (int) unbox would throw.
				object oTemp = reader["SmtpAccountID"];
				if (oTemp == System.DBNull.Value)
					SmtpAccountID = 0;
				else
					SmtpAccountID = Convert.ToInt32(oTemp);

				oTemp = reader["ServerName"];
				if (oTemp == System.DBNull.Value)
					ServerName = string.Empty;
				else
					ServerName = oTemp.ToString();

				oTemp = reader["ServerPort"];
				if (oTemp == System.DBNull.Value)
					ServerPort = 0;
				else
					ServerPort = Convert.ToInt32(oTemp);

				oTemp = reader["LoginName"];
				if (oTemp == System.DBNull.Value)
					LoginName = string.Empty;
				else
					LoginName = oTemp.ToString();

				oTemp = reader["LoginPassword"];
				if (oTemp == System.DBNull.Value)
					LoginPassword = string.Empty;
				else
					LoginPassword = oTemp.ToString();

				oTemp = reader["FromAddress"];
				if (oTemp == System.DBNull.Value)
					FromAddress = string.Empty;
				else
					FromAddress = oTemp.ToString();

				oTemp = reader["FromFriendlyName"];
				if (oTemp == System.DBNull.Value)
					FromFriendlyName = string.Empty;
				else
					FromFriendlyName = oTemp.ToString();

				// Convert.ToBoolean turns a stored 1 into true and 0 into false, matching the 1/0
				// written by Save_MySQLDirect.
				oTemp = reader["UseAuthentication"];
				if (oTemp == System.DBNull.Value)
					UseAuthentication = false;
				else
					UseAuthentication = Convert.ToBoolean(oTemp);

				oTemp = reader["UseSSL"];
				if (oTemp == System.DBNull.Value)
					UseSSL = false;
				else
					UseSSL = Convert.ToBoolean(oTemp);

				oTemp = reader["LoginPasswordEncrypted"];
				if (oTemp == System.DBNull.Value)
					LoginPasswordEncrypted = string.Empty;
				else
					LoginPasswordEncrypted = oTemp.ToString();

				oTemp = reader["LoginPasswordSalt"];
				if (oTemp == System.DBNull.Value)
					LoginPasswordSalt = string.Empty;
				else
					LoginPasswordSalt = oTemp.ToString();
			}
			else
			{
				// These unboxing casts need the exact CLR type: an int column for the key and
				// port, string for text. A different column type, or DBNull in any column other
				// than LoginName and LoginPassword, throws InvalidCastException.
				SmtpAccountID = (int)reader["SmtpAccountID"];
					ServerName = (string)reader["ServerName"];
					ServerPort = (int)reader["ServerPort"];
						oDBNull = reader["LoginName"];
						if (oDBNull == System.DBNull.Value)
							LoginName = string.Empty;
						else
							LoginName = (string)oDBNull;
						oDBNull = reader["LoginPassword"];
						if (oDBNull == System.DBNull.Value)
							LoginPassword = string.Empty;
						else
							LoginPassword = (string)oDBNull;
					FromAddress = (string)reader["FromAddress"];
					FromFriendlyName = (string)reader["FromFriendlyName"];
					// Convert.ToBoolean is used rather than a cast, so both bit columns (bool) and
					// numeric 0/1 values are accepted.
					UseAuthentication = Convert.ToBoolean(reader["UseAuthentication"]);
					UseSSL = Convert.ToBoolean(reader["UseSSL"]);
					LoginPasswordEncrypted = (string)reader["LoginPasswordEncrypted"];
					LoginPasswordSalt = (string)reader["LoginPasswordSalt"];
			}
			// The setters above raised change flags while copying values in; clearing them here,
			// together with marking the row as existing, makes a freshly read object look
			// unchanged.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion

		//===============================================================================================================
		#region Getting Objects From Query

		/// <summary>
		/// Get List From Query
		/// </summary>
		public static List<SmtpAccountEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
            // Any type other than MySQLDirect, SqlServer included, takes the SQL Server path. No
            // extra columns are copied.
            List<SmtpAccountEntity> coll;
            
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					coll = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				}
				else
				{
    				coll = GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
			}
			return coll;
		}
        
		/// <summary>
		/// Get List From Query, in the SQL Server Way
		/// </summary>
		public static List<SmtpAccountEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
            List<SmtpAccountEntity> coll = new List<SmtpAccountEntity>();

			// The query text and parameters are passed through unchanged; the using block closes
			// the reader after the last row.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					SmtpAccountEntity u = new SmtpAccountEntity();
					u.FillRow(reader);
					// Each extras name must be a column in the result set, or reader[s] throws
					// IndexOutOfRangeException. A null value arrives as DBNull.Value rather than
					// null.
					foreach (string s in extras)
					{
                        u.htExtras[s] = reader[s];
					}
					coll.Add(u);
				}
			}

			return coll;
		}
		
		/// <summary>
		/// Get List From Query, in the MySQLDirect way.
		/// </summary>
		public static List<SmtpAccountEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SmtpAccountEntity> coll = new List<SmtpAccountEntity>();

			// The SQL Server style query and parameters are converted once before the connection
			// opens, and only the converted query and parameters are sent to MySQL.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData o = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(o.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, o.parameters);
				reader = cmd.ExecuteReader();
				// Each row gets a new entity filled by FillRow, so the rows must include every
				// column FillRow reads by name, which select * over this table provides.
				while(reader.Read())
				{
					SmtpAccountEntity u = new SmtpAccountEntity();
					u.FillRow(reader);
					foreach (string s in extras)
					{
                        u.htExtras[s] = reader[s];
					}
					coll.Add(u);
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
			return coll;
		}

		/// <summary>
		/// This version adds in the ability to fill in custom fields.
		/// </summary>
        public static List<SmtpAccountEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
            List<SmtpAccountEntity> list;
            
			using (new DataLayerImpersonate())
			{
                // Matches GetListFromQuery, but passes the caller's extras so those columns land
                // in each object's htExtras.
                switch(DataLayerGenerator_Settings.type)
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
        
		/// <summary>
		/// Get Item From Query
		/// </summary>
        public static SmtpAccountEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // Unlike GetListFromQuery, a type other than SqlServer or MySQLDirect runs no query
            // and leaves this list empty, so null is returned.
            List<SmtpAccountEntity> coll  = new List<SmtpAccountEntity>();

			using (new DataLayerImpersonate())
			{
                switch(DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        coll = GetListFromQuery_SQL(query, new string[]{}, parameters);
                        break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						coll = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}

			// Every row of the result is still read and built; only the first is returned, and its
			// position depends on the query's ordering.
			if (coll.Count == 0)
				return null;

			return coll[0];
        }
		#endregion
		
		//===============================================================================================================
		#region Collection Loaders

		/// <summary>
		/// Get All (no order by)
		/// </summary>
		public static List<SmtpAccountEntity> GetAll()
		{
			// A null order means no order by clause, so the database decides the row order.
			return GetAll(null);
		}
		/// <summary>
		/// Get All (with an optional order by)
		/// </summary>
		public static List<SmtpAccountEntity> GetAll(string orderby)
		{
			string orderByClause = "";

			if (!string.IsNullOrEmpty(orderby))
			{
				// The text is appended as written: "ServerName desc" gives "select * from <table>
				// order by ServerName desc".
				orderByClause = " order by " + orderby;
			}

			return GetListFromQuery("select * from " + TableName + orderByClause);
		}
		/// <summary>
		/// Get All and Return As Dictionary
		/// </summary>
		public static Dictionary<int, SmtpAccountEntity> GetDictionary()
		{
			Dictionary<int, SmtpAccountEntity> ht = new Dictionary<int, SmtpAccountEntity>();
			
			List<SmtpAccountEntity> coll = GetAll();
            
			foreach (SmtpAccountEntity u in coll)
			{
				// The indexer is used instead of Add, so if two rows shared a key the later one
				// would win rather than throw.
				ht[u.SmtpAccountID] = u;
			}
			
			return ht;
		}
        
		/// <summary>
		/// Select a page from the table.  orderby is required to return a partial list
		/// </summary>
        public static List<SmtpAccountEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // pageindex counts from zero: page 2 with a size of 10 becomes a skip of 20 and a take
            // of 10.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
        
        /// <summary>
        /// Select a range from the table.  orderby is required to return a partial list
        /// </summary>
        public static List<SmtpAccountEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Given a value first because it is an out parameter; the in-memory path below can
            // return before setting it again.
            totalItems = 0;

			// Both the ranged query and the fallback ordering rely on orderby, so it is checked
			// before any SQL is built.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

            // The caller's parameters are copied, and each command below gets its own array from
            // ToArray.
            List<SqlParameter> parms1 = new List<SqlParameter>(parms);
            StringBuilder sb = new StringBuilder();

            // Format slot 1 is the select list and slot 0 the from clause: select "*", from
            // "SmtpAccounts s" and where "ServerPort = @p" give "select * from SmtpAccounts s
            // where ServerPort = @p ".
            sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

            // DataLayerShortcut turns the plain query into one that returns only rows skip to
            // skip+take in orderby order. A non-empty result means the database does the paging;
            // an empty one falls through to the in-memory slice below.
            string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            
            if (!string.IsNullOrEmpty(query))
            {
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// The count reuses the same from and where clauses without ordering, so totalItems
				// counts every matching row, not just the returned page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parms1.ToArray());
                
                return GetListFromQuery(query, parms1.ToArray());
            }

            // Fallback: rebuilds the query with its order by clause and loads every matching row
            // so the page can be cut out in memory.
            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);

            List<SmtpAccountEntity> list = new List<SmtpAccountEntity>(GetListFromQuery(sb.ToString(), parms1.ToArray()));

            int start = skip;

            // An offset at or past the end returns an empty list, with totalItems still 0 from the
            // start of the method.
            if (start >= list.Count)
            {
                return new List<SmtpAccountEntity>();
            }

            // Trims the last page: with 25 rows, a skip of 20 and a take of 10 give min(10, 5) =
            // 5, so rows 20 to 24 are returned and totalItems becomes 25.
            int take2 = Math.Min(take, list.Count - start);

            List<SmtpAccountEntity> returnList = new List<SmtpAccountEntity>();
            returnList.AddRange(list.GetRange(start, take2));
            totalItems = list.Count;
            return returnList;
        }
		#endregion
		#endregion
	}
	#endregion

}
#pragma warning restore 1591
