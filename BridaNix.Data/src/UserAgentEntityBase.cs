/*
 * Maps rows of the user agent table to an entity holding platform, browser, bot and mobile fields,
 * and reads and writes them against SQL Server or a direct MySQL connection, chosen at run time
 * from DataLayerGenerator_Settings.type. Property setters raise per-field change flags, and
 * IsNewRow decides whether Save inserts or updates; Save, Load and FillRow all reset the flags
 * when they finish. Every loader and query helper builds entities row by row through FillRow, and
 * the list helpers add single-item and paged lookups on top. Save, Load and the query dispatchers
 * run their database work inside a DataLayerImpersonate scope.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Text;
using System.Security.Principal;
using CoreLab.MySql;

namespace BridaNix.Data
{
    [Serializable]
    public class UserAgentEntityBase : EntityBase
    {
        /// <summary>
        /// Key value that means no row; Clear resets UserAgentID to this same 0, and real keys come
        /// back from the database on insert.
        /// </summary>
        public const int DBNOKEY = 0;
    
        public static string TableName
        {
            get
            {
                // SQL Server gets a schema-qualified, bracketed name, so prefix "bn_" gives
                // "[dbo].[bn_UserAgents]", while the other engine gets the bare "bn_UserAgents",
                // since MySQL does not accept square-bracket quoting.
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "UserAgents]";
                }
                else
                {
                    return Constants.DBPrefix + "UserAgents";
                }
            }
        }
        
    		/// <summary>
    		/// Each backing field pairs with a changeFlag_ field that turns true when its property
    		/// is given a different value and stays true until ClearChangedFlags runs; the flags
    		/// are protected so derived classes can read them.
    		/// </summary>
    		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _UserAgentID;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserAgentID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _PlatformName;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_PlatformName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _PlatformVersion;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_PlatformVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _BrowserName;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_BrowserName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _BrowserVersion;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_BrowserVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsBot;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsBot;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsMobileDevice;        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsMobileDevice;        
        /// <summary>
        /// Decides whether Save issues an insert or an update; true for a new object and after
        /// Clear, false once FillRow has read a row or Save has inserted one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        /// <summary>
        /// Holds extra columns copied in by the list queries or added through AddCustomField; keys
        /// compare case-insensitively, so "OsFamily" and "osfamily" reach the same entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        
        /// <summary>
        /// Setting the key raises its flag, but Save and the loaders clear it afterward; the update
        /// statements use the current value in their where clause, so changing it on a loaded
        /// object makes the next Save update the row with the new key.
        /// </summary>
        public int UserAgentID
        {
            [DebuggerStepThrough]
            get { return _UserAgentID; }
            [DebuggerStepThrough]
            set { if (value != _UserAgentID) { changeFlag_UserAgentID = true; } _UserAgentID = value; }
        }
				/// <summary>
				/// Gets or sets the PlatformName for the User Agent
				/// </summary>
				
        public string PlatformName
        {
            [DebuggerStepThrough]
            get { return _PlatformName; }
            // Strings compare by value, so assigning "Chrome" over "Chrome" leaves the flag false;
            // once the flag is set the comparison is skipped, and the new value is stored in every
            // case.
            [DebuggerStepThrough]
            set { if (!changeFlag_PlatformName && value != _PlatformName) { changeFlag_PlatformName = true; } _PlatformName = value; }
        }
				/// <summary>
				/// Gets or sets the PlatformVersion for the User Agent
				/// </summary>
				
        public string PlatformVersion
        {
            [DebuggerStepThrough]
            get { return _PlatformVersion; }
            [DebuggerStepThrough]
            set { if (!changeFlag_PlatformVersion && value != _PlatformVersion) { changeFlag_PlatformVersion = true; } _PlatformVersion = value; }
        }
				/// <summary>
				/// Gets or sets the BrowserName for the User Agent
				/// </summary>
				
        public string BrowserName
        {
            [DebuggerStepThrough]
            get { return _BrowserName; }
            [DebuggerStepThrough]
            set { if (!changeFlag_BrowserName && value != _BrowserName) { changeFlag_BrowserName = true; } _BrowserName = value; }
        }
				/// <summary>
				/// Gets or sets the BrowserVersion for the User Agent
				/// </summary>
				
        public string BrowserVersion
        {
            [DebuggerStepThrough]
            get { return _BrowserVersion; }
            [DebuggerStepThrough]
            set { if (!changeFlag_BrowserVersion && value != _BrowserVersion) { changeFlag_BrowserVersion = true; } _BrowserVersion = value; }
        }
				/// <summary>
				/// Gets or sets the IsBot flag for the User Agent
				/// </summary>
				
        public bool IsBot
        {
            // The bool setters raise the flag only when the value actually flips, for example from
            // false to true.
            [DebuggerStepThrough]
            get { return _IsBot; }
            [DebuggerStepThrough]
            set { if (value != _IsBot) { changeFlag_IsBot = true; } _IsBot = value; }
        }
				/// <summary>
				/// Gets or sets the IsMobileDevice flag for the User Agent
				/// </summary>
				
        public bool IsMobileDevice
        {
            [DebuggerStepThrough]
            get { return _IsMobileDevice; }
            [DebuggerStepThrough]
            set { if (value != _IsMobileDevice) { changeFlag_IsMobileDevice = true; } _IsMobileDevice = value; }
        }
        
        /// <summary>
        /// Returns the column list for select statements, each prefixed by the given table name or
        /// alias and a dot: "ua" gives "ua.[UserAgentID],ua.[PlatformName],..." while null or empty
        /// gives the bare bracketed names.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[UserAgentID],{0}[PlatformName],{0}[PlatformVersion],{0}[BrowserName],{0}[BrowserVersion],{0}[IsBot],{0}[IsMobileDevice]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
        
        /// <summary>
        /// Returns null when the field is absent, since TryGetValue leaves the out value at its
        /// default; a null fieldName makes the dictionary throw ArgumentNullException.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object val;
            htExtras.TryGetValue(fieldName, out val);
            return val;
        }
        
        /// <summary>
        /// Overwrites any value already stored under the same case-insensitive name instead of
        /// throwing on a duplicate.
        /// </summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

				#region Clear and ChangeFlags

				/// <summary>
        /// Resets all values and change flags, makes the object look like a new row
        /// </summary>
        public void Clear()
        {
        		// These go through the property setters, which raise flags for every value that
        		// differed, so ClearChangedFlags has to run after them.
        		UserAgentID = 0;
            PlatformName = null;
            PlatformVersion = null;
            BrowserName = null;
            BrowserVersion = null;
            IsBot = false;
            IsMobileDevice = false;
            ClearChangedFlags();
            // Set last so a cleared object is inserted, not updated, by the next Save.
            IsNewRow = true;
        }
				/// <summary>
				/// Clears only the changed flags, keeps the values intact
				/// </summary>
        public void ClearChangedFlags()
        {
        		// Values stay as they are; afterward the object reports no changes, which Save,
        		// Load and FillRow use to mark a just-written or just-read state.
        		changeFlag_UserAgentID = false;
            changeFlag_PlatformName = false;
            changeFlag_PlatformVersion = false;
            changeFlag_BrowserName = false;
            changeFlag_BrowserVersion = false;
            changeFlag_IsBot = false;
            changeFlag_IsMobileDevice = false;
        }
        
        #endregion

        
        /// <summary>
        /// Adds each given parameter to the command in order; a null array adds nothing and leaves
        /// the command as it was.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            // allow null params
            if(ps == null) return;
            foreach(MySqlParameter p in ps)
                cmd.Parameters.Add(p);
        }
        
        
    		#region Delete
    		/// <summary>
    		/// Removes the row by key through DataLayerShortcut with a SQL Server parameter type,
    		/// with no branch on the engine setting; the entity objects in memory are not touched.
    		/// </summary>
    		protected static void Delete(int UserAgentID_In)
    		{
    			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where UserAgentID=@useragentid", new System.Data.SqlClient.SqlParameter("@useragentid", UserAgentID_In));
    		}
    		#endregion
    		
    		#region Save
    	
            /// <summary>
            /// Picks the engine from DataLayerGenerator_Settings.type; a type other than SqlServer
            /// or MySQLDirect writes nothing, yet the change flags are still cleared.
            /// </summary>
            public virtual void Save()
            {
                using (new DataLayerImpersonate())
                {
                    switch (DataLayerGenerator_Settings.type)
                    {
                        case DataLayerGenerator_DatabaseType.SqlServer:
                            Save_SQL();
                            break;
                        case DataLayerGenerator_DatabaseType.MySQLDirect:
                            Save_MySQLDirect();
                            break;
                        
                    }
                    // Reached only when the write did not throw, so after a failed save the flags
                    // still show which fields were modified.
                    ClearChangedFlags();
                }
            }
    	
        		/// <summary>
        		/// Inserts when IsNewRow, otherwise updates every data column by key regardless of
        		/// change flags; null or empty strings are written as NULL, so a value of "" is
        		/// read back later as null.
        		/// </summary>
        		protected void Save_SQL()
        		{
        			if (IsNewRow)
        			{
        				// The insert and a trailing Scope_Identity select run as one batch, so the
        				// reader's single row carries the identity generated by this insert.
        				using (System.Data.SqlClient.SqlDataReader re = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + TableName + " ([PlatformName], [PlatformVersion], [BrowserName], [BrowserVersion], [IsBot], [IsMobileDevice]) values (@PlatformName, @PlatformVersion, @BrowserName, @BrowserVersion, @IsBot, @IsMobileDevice);  select Scope_Identity() as UserAgentID;",
                                        string.IsNullOrEmpty(PlatformName) ? new System.Data.SqlClient.SqlParameter("@PlatformName", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@PlatformName", PlatformName),
                                        string.IsNullOrEmpty(PlatformVersion) ? new System.Data.SqlClient.SqlParameter("@PlatformVersion", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@PlatformVersion", PlatformVersion),
                                        string.IsNullOrEmpty(BrowserName) ? new System.Data.SqlClient.SqlParameter("@BrowserName", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@BrowserName", BrowserName),
                                        string.IsNullOrEmpty(BrowserVersion) ? new System.Data.SqlClient.SqlParameter("@BrowserVersion", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@BrowserVersion", BrowserVersion),
                                        new System.Data.SqlClient.SqlParameter("@IsBot", IsBot),
                                        new System.Data.SqlClient.SqlParameter("@IsMobileDevice", IsMobileDevice)))
                        {
                            // Read positions the reader on that one row before its column can be
                            // read.
                            re.Read();
                            // Scope_Identity comes back as a decimal, so the value goes through
                            // its string form before parsing to int; this assignment raises
                            // changeFlag_UserAgentID, which Save clears afterward.
                            UserAgentID = int.Parse(re["UserAgentID"].ToString());
                            IsNewRow = false;
                        }
        			}
        			else
        			{
        				// Writes every data column, not only the flagged ones, and changes no row
        				// when the key does not exist.
        				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [PlatformName]=@PlatformName, [PlatformVersion]=@PlatformVersion, [BrowserName]=@BrowserName, [BrowserVersion]=@BrowserVersion, [IsBot]=@IsBot, [IsMobileDevice]=@IsMobileDevice where [UserAgentID] = @UserAgentID",
                                        string.IsNullOrEmpty(PlatformName) ? new System.Data.SqlClient.SqlParameter("@PlatformName", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@PlatformName", PlatformName),
                                        string.IsNullOrEmpty(PlatformVersion) ? new System.Data.SqlClient.SqlParameter("@PlatformVersion", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@PlatformVersion", PlatformVersion),
                                        string.IsNullOrEmpty(BrowserName) ? new System.Data.SqlClient.SqlParameter("@BrowserName", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@BrowserName", BrowserName),
                                        string.IsNullOrEmpty(BrowserVersion) ? new System.Data.SqlClient.SqlParameter("@BrowserVersion", DBNull.Value) : new System.Data.SqlClient.SqlParameter("@BrowserVersion", BrowserVersion),
                                        new System.Data.SqlClient.SqlParameter("@IsBot", IsBot),
                                        new System.Data.SqlClient.SqlParameter("@IsMobileDevice", IsMobileDevice),
        new System.Data.SqlClient.SqlParameter("@UserAgentID", UserAgentID));
        			}
        		}
    			/// <summary>
    			/// Opens its own connection for each call and closes it in the finally block even
    			/// when the command throws; null or empty strings go out as NULL and booleans as 1
    			/// or 0.
    			/// </summary>
    			protected void Save_MySQLDirect()
    			{
    				MySqlConnection mcon = null;
    				MySqlCommand cmd = null;
    				try
    				{
    					if (IsNewRow)
    					{
    						// Opening the connection, running the insert and reading InsertId all
    						// happen under the shared ensureNoOtherSaves lock, so any other save
    						// taking that lock waits until the new id has been read.
    						lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
    						{
    							mcon = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    							mcon.Open();
    							cmd = new MySqlCommand("insert into " + TableName + " (PlatformName, PlatformVersion, BrowserName, BrowserVersion, IsBot, IsMobileDevice) values (@PlatformName, @PlatformVersion, @BrowserName, @BrowserVersion, @IsBot, @IsMobileDevice)", mcon);
    							cmd.CommandType = CommandType.Text;
    							if (PlatformName == null || PlatformName.Length == 0)
    							    cmd.Parameters.Add("@PlatformName", DBNull.Value);
    							else
    	 							cmd.Parameters.Add("@PlatformName", PlatformName);
    							if (PlatformVersion == null || PlatformVersion.Length == 0)
    							    cmd.Parameters.Add("@PlatformVersion", DBNull.Value);
    							else
    	 							cmd.Parameters.Add("@PlatformVersion", PlatformVersion);
    							if (BrowserName == null || BrowserName.Length == 0)
    							    cmd.Parameters.Add("@BrowserName", DBNull.Value);
    							else
    	 							cmd.Parameters.Add("@BrowserName", BrowserName);
    							if (BrowserVersion == null || BrowserVersion.Length == 0)
    							    cmd.Parameters.Add("@BrowserVersion", DBNull.Value);
    							else
    	 							cmd.Parameters.Add("@BrowserVersion", BrowserVersion);
    							cmd.Parameters.Add("@IsBot", (IsBot == true) ? 1 : 0);
    							cmd.Parameters.Add("@IsMobileDevice", (IsMobileDevice == true) ? 1 : 0);
    						    cmd.ExecuteNonQuery();
    						    // InsertId holds the auto-increment value generated by this
    						    // command's insert and is converted to int here.
    						    UserAgentID = Convert.ToInt32(cmd.InsertId);
    						}
    						// Outside the lock and skipped if anything above throws, so a failed
    						// insert leaves the object still marked new.
    						IsNewRow = false;
    					}
    					else
    					{
    						mcon = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    						mcon.Open();
    						cmd = new MySqlCommand("update " + TableName + " set PlatformName=@PlatformName, PlatformVersion=@PlatformVersion, BrowserName=@BrowserName, BrowserVersion=@BrowserVersion, IsBot=@IsBot, IsMobileDevice=@IsMobileDevice where UserAgentID = @UserAgentID", mcon);
    						cmd.CommandType = CommandType.Text;
    						// Parameters bind by name, so adding @UserAgentID before the others
    						// does not affect the where clause.
    						cmd.Parameters.Add("@UserAgentID", UserAgentID);
    						if (PlatformName == null || PlatformName.Length == 0)
    						    cmd.Parameters.Add("@PlatformName", DBNull.Value);
    						else
    	 							cmd.Parameters.Add("@PlatformName", PlatformName);
    						if (PlatformVersion == null || PlatformVersion.Length == 0)
    						    cmd.Parameters.Add("@PlatformVersion", DBNull.Value);
    						else
    	 							cmd.Parameters.Add("@PlatformVersion", PlatformVersion);
    						if (BrowserName == null || BrowserName.Length == 0)
    						    cmd.Parameters.Add("@BrowserName", DBNull.Value);
    						else
    	 							cmd.Parameters.Add("@BrowserName", BrowserName);
    						if (BrowserVersion == null || BrowserVersion.Length == 0)
    						    cmd.Parameters.Add("@BrowserVersion", DBNull.Value);
    						else
    	 							cmd.Parameters.Add("@BrowserVersion", BrowserVersion);
    						cmd.Parameters.Add("@IsBot", (IsBot == true) ? 1 : 0);
    						cmd.Parameters.Add("@IsMobileDevice", (IsMobileDevice == true) ? 1 : 0);
    					    cmd.ExecuteNonQuery();
    					}
    				}
    				finally
    				{
    					// Command then connection are disposed, each guarded by a null check
    					// because an exception can come before either was created.
    					if (cmd != null)
    						cmd.Dispose();
    					if (mcon != null)
    					{
    						mcon.Close();
    						mcon.Dispose();
    					}
    				}
    			}
        		#endregion
    
    		#region Load
    		
        		/// <summary>
        		/// Returns whether a row with the key was found; flags are cleared either way, and
        		/// on a miss the object keeps the values it had before.
        		/// </summary>
        		private bool Load(int UserAgentID_In)
        		{
                    bool success = false;
                    using (new DataLayerImpersonate())
                    {
                        switch (DataLayerGenerator_Settings.type)
                        {
                            case DataLayerGenerator_DatabaseType.SqlServer:
                                success = Load_SQL(UserAgentID_In);
                                break;
                            case DataLayerGenerator_DatabaseType.MySQLDirect:
                                success = Load_MySQLDirect(UserAgentID_In);
                                break;
                            
                        }
        			}
                    ClearChangedFlags();
                    return success;
                }
                
                /// <summary>
                /// Clear runs only after a row is confirmed, so a missing key leaves the object
                /// unchanged; FillRow then sets every column and marks the object as an existing
                /// row.
                /// </summary>
                private bool Load_SQL(int UserAgentID_In)
        		{
        			using(System.Data.SqlClient.SqlDataReader re = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [UserAgentID] = @UserAgentID", new System.Data.SqlClient.SqlParameter("@UserAgentID", UserAgentID_In)))
        				{
        					if (!re.Read())
        					{
        						return false;
        					}
        
        					Clear();
        					FillRow(re);
    					}
        			return true;
                }
    			/// <summary>
    			/// Same flow as Load_SQL over a dedicated MySQL connection; the early return false
    			/// still runs the finally block, so reader, command and connection are closed on a
    			/// miss.
    			/// </summary>
    			private bool Load_MySQLDirect(int UserAgentID_In)
    			{
    				MySqlConnection mcon = null;
    				MySqlCommand cmd = null;
    				MySqlDataReader dr = null;
    				try
    				{
    					mcon = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
    					mcon.Open();
    					cmd = new MySqlCommand("select * from " + TableName + " where UserAgentID = @UserAgentID", mcon);
    					cmd.CommandType = CommandType.Text;
							FillMySQLParams(cmd, 
								new MySqlParameter("@UserAgentID", UserAgentID_In));
    					dr = cmd.ExecuteReader();
    					if (dr == null || !dr.Read())
    					{
    						return false;
    					}
    
    					Clear();
    					FillRow(dr);
    				}
    				finally
    				{
    					if (dr != null)
    					{
    						dr.Close();
    						dr.Dispose();
    					}
    					if (cmd != null)
    						cmd.Dispose();
    					if (mcon != null)
    					{
    						mcon.Close();
    						mcon.Dispose();
    					}
    				}
    				return true;
    			}
        		#endregion
    		
        /// <summary>
        /// Returns a fresh UserAgentEntity filled from the row, or null when no row has that key.
        /// </summary>
        public static UserAgentEntity Get(int UserAgentID_In)
        {
        	UserAgentEntity o = new UserAgentEntity();
            if (!o.Load(UserAgentID_In)) o = null;
            return o;
        }
        
        /// <summary>
        /// Same lookup as Get but through GetItemFromQuery, so under MySQLDirect the SQL Server
        /// parameter passes through the MySQL conversion first.
        /// </summary>
        public static UserAgentEntity GetByUserAgentID(int UserAgentID_In)
        {
            return UserAgentEntity.GetItemFromQuery("select * from " + TableName + " where UserAgentID = @id", new System.Data.SqlClient.SqlParameter("@id", UserAgentID_In));
        }
        
        #region FillRow

        /// <summary>
        /// Sets every column through the property setters, then clears the flags, so a freshly read
        /// object reports no changes and has IsNewRow false.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            object val;
            // The MySQL branch converts loosely, since Convert accepts whatever numeric type the
            // provider returns for the id or a flag column, and maps DBNull to 0, null or false.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                val = reader["UserAgentID"];
                if (val == DBNull.Value)
                    UserAgentID = 0;
                else
                    UserAgentID = Convert.ToInt32(val);
                val = reader["PlatformName"];
                if (val == DBNull.Value)
                    PlatformName = null;
                else
                    PlatformName = val.ToString();
                val = reader["PlatformVersion"];
                if (val == DBNull.Value)
                    PlatformVersion = null;
                else
                    PlatformVersion = val.ToString();
                val = reader["BrowserName"];
                if (val == DBNull.Value)
                    BrowserName = null;
                else
                    BrowserName = val.ToString();
                val = reader["BrowserVersion"];
                if (val == DBNull.Value)
                    BrowserVersion = null;
                else
                    BrowserVersion = val.ToString();
                val = reader["IsBot"];
                if (val == DBNull.Value)
                    IsBot = false;
                else
                    IsBot = Convert.ToBoolean(val);
                val = reader["IsMobileDevice"];
                if (val == DBNull.Value)
                    IsMobileDevice = false;
                else
                    IsMobileDevice = Convert.ToBoolean(val);
            }
            else
            {
                // The SQL Server branch casts directly, so UserAgentID must be a non-null int and
                // IsBot and IsMobileDevice non-null, as Convert.ToBoolean throws
                // InvalidCastException on DBNull.
                UserAgentID = (int)reader["UserAgentID"];
                val = reader["PlatformName"];
                if (val == DBNull.Value)
                    PlatformName = null;
                else
                    PlatformName = (string)val;
                val = reader["PlatformVersion"];
                if (val == DBNull.Value)
                    PlatformVersion = null;
                else
                    PlatformVersion = (string)val;
                val = reader["BrowserName"];
                if (val == DBNull.Value)
                    BrowserName = null;
                else
                    BrowserName = (string)val;
                val = reader["BrowserVersion"];
                if (val == DBNull.Value)
                    BrowserVersion = null;
                else
                    BrowserVersion = (string)val;
                IsBot = Convert.ToBoolean(reader["IsBot"]);
                IsMobileDevice = Convert.ToBoolean(reader["IsMobileDevice"]);
            }
            
            // Placed after the setters above so the flags they raised are wiped.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion
        
        #region Queries
        
        /// <summary>
        /// Runs a query with no extra columns, using the MySQL path only for MySQLDirect and the
        /// SQL Server path for every other type.
        /// </summary>
        public static List<UserAgentEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
        	List<UserAgentEntity> theList;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                	theList = GetListFromQuery_MySQLDirect(query, new String[]{},parameters);
                }
                else
                {
                    theList = GetListFromQuery_SQL(query, new String[]{},parameters);
                }
            }
        	return theList;
        }
		/// <summary>
		/// Builds one entity per row through FillRow, then copies each name in extras from the same
		/// row into htExtras; a name missing from the result set makes the reader throw.
		/// </summary>
		public static List<UserAgentEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
			List<UserAgentEntity> theList = new List<UserAgentEntity>();

			using (System.Data.SqlClient.SqlDataReader re = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
			{
				while (re.Read())
				{
					UserAgentEntity o = new UserAgentEntity();
					o.FillRow(re);
					foreach (string s in extras)
					    o.htExtras[s] = re[s];
					theList.Add(o);
				}
			}

			return theList;
        }
		/// <summary>
		/// Same as GetListFromQuery_SQL, but first passes the query and SqlParameters to
		/// ConvertParametersToMySQLDirect and runs the returned query text with the returned MySQL
		/// parameters on its own connection, closed in finally.
		/// </summary>
		public static List<UserAgentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			List<UserAgentEntity> theList = new List<UserAgentEntity>();
			var converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection mcon = null;
			MySqlCommand cmd = null;
			MySqlDataReader dr = null;
			try
			{
				mcon = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				mcon.Open();
				cmd = new MySqlCommand(converted.query, mcon);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);
				dr = cmd.ExecuteReader();
				while (dr.Read())
				{
					UserAgentEntity o = new UserAgentEntity();
					o.FillRow(dr);
					foreach (string s in extras)
					    o.htExtras[s] = dr[s];
					theList.Add(o);
				}
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (mcon != null)
				{
					mcon.Close();
					mcon.Dispose();
				}
			}
			return theList;
		}
        /// <summary>
        /// Like GetListFromQuery but keeps the extras list, so GetCustomField on each result can
        /// return those columns; any type other than MySQLDirect takes the SQL Server path.
        /// </summary>
        public static List<UserAgentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
        {
        	List<UserAgentEntity> theList;
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        theList = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        theList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
        	return theList;
        }

        /// <summary>
        /// Returns the first row's entity or null; every matching row is still read into the list
        /// first, and a type other than the two handled leaves the list empty and gives null.
        /// </summary>
        public static UserAgentEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
        {
        	List<UserAgentEntity> theList = new List<UserAgentEntity>();
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        theList = GetListFromQuery_SQL(query, new String[]{},parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        theList = GetListFromQuery_MySQLDirect(query, new String[]{},parameters);
                        break;
                }
            }
        	if (theList.Count > 0)
        		return theList[0];
        	else
        		return null;
        }

        #endregion

        #region GetAll
        
        public static List<UserAgentEntity> GetAll()
        {
            return GetAll(null);
        }
        /// <summary>
        /// orderby is appended verbatim after " order by ", such as "BrowserName desc"; null or
        /// empty gives an unordered select of every row.
        /// </summary>
        public static List<UserAgentEntity> GetAll(string orderby)
        {
            string orderbyClause = "";
            if (!string.IsNullOrEmpty(orderby))
                orderbyClause = " order by " + orderby;
            return UserAgentEntity.GetListFromQuery("select * from " + TableName + orderbyClause);
        }

        /// <summary>
        /// Keys each item by UserAgentID; if two items shared an id, the later one in the list
        /// replaces the earlier.
        /// </summary>
        public static Dictionary<int, UserAgentEntity> GetDictionary()
        {
            Dictionary<int, UserAgentEntity> dict = new Dictionary<int, UserAgentEntity>();
            List<UserAgentEntity> theList = UserAgentEntity.GetAll();
            foreach (UserAgentEntity theItem in theList)
                dict[theItem.UserAgentID] = theItem;
            return dict;
        }
        #endregion
        #region GetListByPage/Range
        
        /// <summary>
        /// Turns a zero-based page into a skip count: page 2 with size 10 gives skip 20, so the
        /// 21st through 30th rows in order.
        /// </summary>
        public static List<UserAgentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            int rangeStart = pageindex * pagesize;
            return GetListByRange(rangeStart, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Builds "select {select} from {from} where {where}" and asks
        /// DataLayerShortcut.ConvertToRangedQuery for a ranged form; when one comes back it runs
        /// that plus a count query, otherwise it loads every matching row and slices in memory.
        /// </summary>
        public static List<UserAgentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Checked first because both the ranged query and the in-memory slice depend on a
            // fixed row order.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");
            List<SqlParameter> parameters = new List<SqlParameter>(parms);
            StringBuilder qScript = new StringBuilder();
            qScript.AppendFormat(@"select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                qScript.AppendFormat("where {0} ", where);
            string rangedScript = DataLayerShortcut.ConvertToRangedQuery(qScript.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedScript))
            {
                qScript.Length = 0;
                qScript.AppendFormat(@"select count(*) as num from {0} ", @from);
                if (!string.IsNullOrEmpty(@where))
                    qScript.AppendFormat("where {0} ", @where);
                // The count uses the same from, where and parameters, so totalItems is the full
                // number of matches, not the size of the page.
                totalItems = DataLayerShortcut.ExecuteScalar(qScript.ToString(), parameters.ToArray());
                return GetListFromQuery(rangedScript, parameters.ToArray());
            }
            // Fallback path: fetch all matching rows sorted by orderby, then cut out the requested
            // range.
            qScript.Length = 0;
            qScript.AppendFormat(@"select {1} from {0} ", @from, select);
            if (!string.IsNullOrEmpty(where))
                qScript.AppendFormat("where {0} ", @where);
            if (!string.IsNullOrEmpty(orderby))
                qScript.AppendFormat("order by {0} ", orderby);
            List<UserAgentEntity> workingList = new List<UserAgentEntity>(UserAgentEntity.GetListFromQuery(qScript.ToString(), parameters.ToArray()));
            int start = skip;
            // A skip at or past the end returns an empty list and leaves totalItems at the 0 set
            // above.
            if (start >= workingList.Count)
                return new List<UserAgentEntity>();
            // Clamps the count to what remains: with 25 rows, skip 20 and take 10 gives min(10, 5)
            // = 5 rows, indices 20 through 24.
            int end = Math.Min(take, workingList.Count - start);
            List<UserAgentEntity> returnList = new List<UserAgentEntity>();
            returnList.AddRange(workingList.GetRange(start, end));
            // Here totalItems is the number of rows fetched before slicing, 25 in the example
            // above.
            totalItems = workingList.Count;
            return returnList;
        }
        #endregion
  }
}
