using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using CoreLab.MySql;

namespace BridaNix.Data
{
	#region RolePermissionEntityBase Unversioned
	/// <summary>
	/// This is the row entity for the RolePermissions table, working against either SQL Server or
	/// MySQLDirect. IsNewRow decides whether Save inserts or updates, and the changeFlag_ fields
	/// record which setters changed a value.
	/// </summary>
	[Serializable()]
	public class RolePermissionEntityBase : EntityBase
	{
		public static string TableName
		{
			get
			{
				// SQL Server gets a bracketed, dbo-qualified name. Other backends get the bare
				// prefixed name, for example "[dbo].[bn_RolePermissions]" against
				// "bn_RolePermissions" when the prefix is "bn_".
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "RolePermissions]";
				}
 
				return Constants.DBPrefix + "RolePermissions";
			}
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
 
		#region RolePermissionEntityBase constructors
 
		public RolePermissionEntityBase()
		{
			// A new instance has no key yet, so its first Save inserts.
			IsNewRow = true;
		}
		#endregion
 
		#region Public Properties
		
		#region RolePermissionID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RolePermissionID;
		/// <summary>
		/// This equals the RolePermissionID of a row that has not been inserted yet, and the value
		/// Clear sets.
		/// </summary>
		public const int DBNOKEY = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_RolePermissionID = false;
		public int RolePermissionID
		{
			[DebuggerStepThrough()]
			get { return _RolePermissionID; }
			[DebuggerStepThrough()]
            set 
            {
                // A flag is set only by a real change and never reset here. Assigning the same
                // value again leaves it unset.
                if (value != _RolePermissionID)
                    changeFlag_RolePermissionID = true;
                _RolePermissionID = value; 
            }
		}
		#endregion 
 
		#region RoleID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private short _RoleID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_RoleID = false;
		public short RoleID
		{
			[DebuggerStepThrough()]
			get { return _RoleID; }
			[DebuggerStepThrough()]
            set 
            {
                if (value != _RoleID)
                    changeFlag_RoleID = true;
                _RoleID = value; 
            }
		}
		#endregion 
 
		#region RolePageActionPermissionTypeID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RolePageActionPermissionTypeID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_RolePageActionPermissionTypeID = false;
		public int RolePageActionPermissionTypeID
		{
			[DebuggerStepThrough()]
			get { return _RolePageActionPermissionTypeID; }
			[DebuggerStepThrough()]
            set 
            {
                if (value != _RolePageActionPermissionTypeID)
                    changeFlag_RolePageActionPermissionTypeID = true;
                _RolePageActionPermissionTypeID = value; 
            }
		}
		#endregion 
 
		#region IsAllowed
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsAllowed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsAllowed = false;
		public bool IsAllowed
		{
			[DebuggerStepThrough()]
			get { return _IsAllowed; }
			[DebuggerStepThrough()]
            set 
            {
                if (value != _IsAllowed)
                    changeFlag_IsAllowed = true;
                _IsAllowed = value; 
            }
		}
		#endregion 
 
		#region KbCategoryID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _KbCategoryID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_KbCategoryID = false;
		public int KbCategoryID
		{
			[DebuggerStepThrough()]
			get { return _KbCategoryID; }
			[DebuggerStepThrough()]
            set 
            {
                if (value != _KbCategoryID)
                    changeFlag_KbCategoryID = true;
                _KbCategoryID = value; 
            }
		}
		#endregion 
 
		#region ReportItemGuid
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ReportItemGuid = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ReportItemGuid = false;
		public string ReportItemGuid
		{
			[DebuggerStepThrough()]
			get { return _ReportItemGuid; }
			[DebuggerStepThrough()]
            set 
            {
                // Once the flag is set, the comparison is skipped. Strings are compared by ordinal
                // value, so a change of case alone counts as a change.
                if (! changeFlag_ReportItemGuid && value != _ReportItemGuid)
                    changeFlag_ReportItemGuid = true;
                _ReportItemGuid = value; 
            }
		}
		#endregion 
		
		#region RoleAreaPermissionsID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RoleAreaPermissionsID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_RoleAreaPermissionsID = false;
		public int RoleAreaPermissionsID
		{
			[DebuggerStepThrough()]
			get { return _RoleAreaPermissionsID; }
			[DebuggerStepThrough()]
            set 
            {
                if (value != _RoleAreaPermissionsID)
                    changeFlag_RoleAreaPermissionsID = true;
                _RoleAreaPermissionsID = value; 
            }
		}
		#endregion 
		
		#endregion
 
		#region Static convenience column names
		public static string GetColumnNames(string tableNameToUse)
		{
			// An empty or null table name gives bare column names. "rp" gives
			// "rp.[RolePermissionID],rp.[RoleID],..." and so on. The square brackets are SQL
			// Server syntax.
			return string .Format("{0}[RolePermissionID],{0}[RoleID],{0}[RolePageActionPermissionTypeID],{0}[IsAllowed],{0}[KbCategoryID],{0}[ReportItemGuid],{0}[RoleAreaPermissionsID]" 
			, string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		#endregion
		
		#region Methods
 
		#region Custom fields methods
		/// <summary>
		/// Gets a custom field by name
		/// </summary>
		/// <param name="fieldName">custom field name</param>
		/// <returns>custom field object or null if field doesn't exist</returns>
		public object GetCustomField(string fieldName)
		{
			object val = null;
			// On a miss, TryGetValue leaves val null. A null fieldName throws
			// ArgumentNullException.
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}
 
		/// <summary>
		/// Adds a custom field.
		/// </summary>
		/// <param name="fieldName">Field name</param>
		/// <param name="fieldValue">field value</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// An existing key that differs only in case is overwritten rather than added.
			htExtras[fieldName] = fieldValue;
		}
		#endregion
		
		#region Clear()
		/// <summary>
		/// Clears the current instance property values and embedded entities.
		/// </summary>
		public void Clear()
		{
			RolePermissionID = 0;
			RoleID = 0;
			RolePageActionPermissionTypeID = 0;
			IsAllowed = false;
			KbCategoryID = 0;
			ReportItemGuid = string.Empty;
			RoleAreaPermissionsID = 0;
			// The setters above set change flags, so they are cleared afterward. Otherwise a reset
			// would look like an edit.
			ClearChangedFlags();
			// always set to true as this method resets all properties to defaults
			IsNewRow = true;
		}
		#endregion
 
		#region ClearChangedFlags()
		/// <summary>
		/// Clear all modification state flags.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_RolePermissionID = false;
			changeFlag_RoleID = false;
			changeFlag_RolePageActionPermissionTypeID = false;
			changeFlag_IsAllowed = false;
			changeFlag_KbCategoryID = false;
			changeFlag_ReportItemGuid = false;
			changeFlag_RoleAreaPermissionsID = false;
		}
		#endregion
 
		#region FillMySQLParams
		/// <summary>
		/// Add array of MySqlParameter items to MySqlCommmand
		/// </summary>
		/// <param name="cmd">MySqlCommand</param>
		/// <param name="ps">MySqlParameter array</param>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
            // Calling with no parameters passes an empty array, not null. Only an explicit null
            // reaches this return.
            if (ps == null)
            {
				return;
            }
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		#endregion
 
		#region Delete()
		/// <summary>
		/// Delete this instance.
		/// </summary>
		/// <param name="RolePermissionID_In">Original RolePermissionID.</param>
		protected static void Delete(int RolePermissionID_In)
		{			
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where RolePermissionID=@rolepermissionid",
				new SqlParameter("@rolepermissionid", RolePermissionID_In));
			
		}
		#endregion 
		
		#region Save()
		/// <summary>
		/// Saves the current instance
		/// </summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				// Any other database type matches no case, and nothing is saved.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
 
							Save_SQL();
 
						break;
					//autogenerate queries in code for all entities
					case DataLayerGenerator_DatabaseType.MySQLDirect:
 
						Save_MySQLDirect();
						break;
				}
 
				// This is reached only when the save did not throw, so a failed save keeps its
				// change flags. It also runs when the database type matches no case above, even
				// though nothing was written.
				ClearChangedFlags();
			}
		}
 
		#endregion
 
		#region Save_SQL()
        /// <summary>
        /// Save method for SQL Server
        /// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// RolePermissionID is left out of the insert because the database assigns it. The
				// second statement in the batch returns that key.
				using (SqlDataReader __info = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"insert into " + TableName + " ([RoleID], [RolePageActionPermissionTypeID], [IsAllowed], [KbCategoryID], [ReportItemGuid], [RoleAreaPermissionsID]) values (@RoleID, @RolePageActionPermissionTypeID, @IsAllowed, @KbCategoryID, @ReportItemGuid, @RoleAreaPermissionsID);  select Scope_Identity() as RolePermissionID;"
            ,new SqlParameter("@RoleID", RoleID)
            ,new SqlParameter("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID)
            ,new SqlParameter("@IsAllowed", IsAllowed)
            ,KbCategoryID == 0 ? new SqlParameter("@KbCategoryID", System.DBNull.Value) : new SqlParameter("@KbCategoryID", KbCategoryID)
            ,(ReportItemGuid == null || ReportItemGuid.Length == 0 ) ? new SqlParameter("@ReportItemGuid", System.DBNull.Value) : new SqlParameter("@ReportItemGuid", ReportItemGuid)
            ,new SqlParameter("@RoleAreaPermissionsID", RoleAreaPermissionsID)
            ))
				{
 
					__info.Read();
					// Scope_Identity() comes back as a decimal, not an int, so the value is turned
					// into text and parsed. For example, a decimal 42 gives "42", which parses to
					// 42.
					RolePermissionID = int.Parse(__info["RolePermissionID"].ToString());
				}
 
				// This is set after the key is read back, so the next Save updates that row.
				IsNewRow = false;
			}
			else
			{
				// Every column is written whatever the change flags say. The row is matched by the
				// current RolePermissionID.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"update " + TableName + " set [RoleID]=@RoleID, [RolePageActionPermissionTypeID]=@RolePageActionPermissionTypeID, [IsAllowed]=@IsAllowed, [KbCategoryID]=@KbCategoryID, [ReportItemGuid]=@ReportItemGuid, [RoleAreaPermissionsID]=@RoleAreaPermissionsID where [RolePermissionID] = @RolePermissionID"
            ,new SqlParameter("@RoleID", RoleID)
            ,new SqlParameter("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID)
            ,new SqlParameter("@IsAllowed", IsAllowed)
            ,KbCategoryID == 0 ? new SqlParameter("@KbCategoryID", System.DBNull.Value) : new SqlParameter("@KbCategoryID", KbCategoryID)
            ,(ReportItemGuid == null || ReportItemGuid.Length == 0 ) ? new SqlParameter("@ReportItemGuid", System.DBNull.Value) : new SqlParameter("@ReportItemGuid", ReportItemGuid)
            ,new SqlParameter("@RoleAreaPermissionsID", RoleAreaPermissionsID)
            ,new SqlParameter("@RolePermissionID", RolePermissionID)
            );
			}
		}
		#endregion
 
		#region Save_MySQLDirect()
        /// <summary>
		/// Save method for MySQLDirect
        /// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection myconn = null;
			MySqlCommand mycmd = null;
			try
			{
				if (IsNewRow)
				{
					//lock on this static object to ensure no other saves are happening
					//this is done only for new rows so that we can retrieve the ID key
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						myconn.Open();
						mycmd = new MySqlCommand("insert into " + TableName + " (RoleID, RolePageActionPermissionTypeID, IsAllowed, KbCategoryID, ReportItemGuid, RoleAreaPermissionsID) values (@RoleID, @RolePageActionPermissionTypeID, @IsAllowed, @KbCategoryID, @ReportItemGuid, @RoleAreaPermissionsID)", myconn);
						mycmd.CommandType = CommandType.Text;
						mycmd.Parameters.Add("@RoleID", RoleID);
						mycmd.Parameters.Add("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID);
						// IsAllowed is sent as 1 or 0 here. FillRow reads it back with
						// Convert.ToBoolean, which treats any nonzero number as true.
						mycmd.Parameters.Add("@IsAllowed", IsAllowed ? 1 : 0);
                        if (KbCategoryID == 0)
                        {
						    mycmd.Parameters.Add("@KbCategoryID", System.DBNull.Value);
                        }
                        else
                        {
                            mycmd.Parameters.Add("@KbCategoryID", KbCategoryID);
                        }

                        if (ReportItemGuid == null || ReportItemGuid.Length == 0)
                        {
							mycmd.Parameters.Add("@ReportItemGuid", System.DBNull.Value);
                        }
                        else
                        {
                            mycmd.Parameters.Add("@ReportItemGuid", ReportItemGuid);
                        }

						mycmd.Parameters.Add("@RoleAreaPermissionsID", RoleAreaPermissionsID);
 
						mycmd.ExecuteNonQuery();
						// InsertId is a long. Convert.ToInt32 throws OverflowException if the new
						// key is above int.MaxValue.
						RolePermissionID = Convert.ToInt32(mycmd.InsertId);
					} //leave this lock after the insert id is obtained
					// This is set only after the lock is released and the new key is stored.
					IsNewRow = false;
				}
				else
				{
					myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					myconn.Open();
					mycmd = new MySqlCommand("update " + TableName + " set RoleID=@RoleID, RolePageActionPermissionTypeID=@RolePageActionPermissionTypeID, IsAllowed=@IsAllowed, KbCategoryID=@KbCategoryID, ReportItemGuid=@ReportItemGuid, RoleAreaPermissionsID=@RoleAreaPermissionsID where RolePermissionID = @RolePermissionID", myconn);
					mycmd.CommandType = CommandType.Text;
					mycmd.Parameters.Add("@RolePermissionID", RolePermissionID);
 
					mycmd.Parameters.Add("@RoleID", RoleID);
					mycmd.Parameters.Add("@RolePageActionPermissionTypeID", RolePageActionPermissionTypeID);
					mycmd.Parameters.Add("@IsAllowed", IsAllowed ? 1 : 0);
                    if (KbCategoryID == 0)
                    {
					    mycmd.Parameters.Add("@KbCategoryID", System.DBNull.Value);
                    }
                    else
                    {
                        mycmd.Parameters.Add("@KbCategoryID", KbCategoryID);
                    }

                    if (ReportItemGuid == null || ReportItemGuid.Length == 0)
                    {
						mycmd.Parameters.Add("@ReportItemGuid", System.DBNull.Value);
                    }
                    else
                    {
                        mycmd.Parameters.Add("@ReportItemGuid", ReportItemGuid);
                    }

					mycmd.Parameters.Add("@RoleAreaPermissionsID", RoleAreaPermissionsID);
 
					mycmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command and connection may still be null if opening the connection threw.
				// The command is disposed before its connection.
				if (mycmd != null)
				{
					mycmd.Dispose();
				}
 
				if (myconn != null)
				{
					myconn.Close();
					myconn.Dispose();
				}
			}
		}
		#endregion
 
		#endregion
		
		#region Get/Load methods
		/// <summary>
		/// Load record by primary key
		/// </summary>
		/// <param name="RolePermissionID_In">Original RolePermissionID. Note that to change a primary key, 
		/// one would load by primary key, make the change, then save.</param>
		/// <returns>True if record exists, false otherwise.</returns>
		private bool Load(int RolePermissionID_In)
		{
			bool b = false;
			using (new DataLayerImpersonate())
			{
				// For a database type matching neither case, b stays false and the load reports no
				// row.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
 
							b = Load_SQL(RolePermissionID_In)
 
						; break;
					//autogenerate queries in code for all entities
					case DataLayerGenerator_DatabaseType.MySQLDirect:
 
						b = Load_MySQLDirect(RolePermissionID_In)
 
						; break;
				}
 
			}
 
			// This also runs when no row was found. The entity's values are then left as they
			// were.
			ClearChangedFlags();
			return b;
		}
 
		#region Load_SQL(int)
		/// <summary>
		/// Load method for SQL Server
		/// </summary>
		/// <param name="RolePermissionID_In">RolePermissionID_In</param>
		/// <returns>true if row was loaded, false otherwise</returns>
		private bool Load_SQL(int RolePermissionID_In)
		{
			using (SqlDataReader __data = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [RolePermissionID] = @RolePermissionID", new SqlParameter("@RolePermissionID", RolePermissionID_In)))
			{
 
				// When no row is found, the method returns before Clear, so the instance keeps its
				// prior values.
				if (!__data.Read())
				{
					return false;
				}
 
				// Clear sets IsNewRow to true, and FillRow below sets it back to false for the
				// loaded row.
				Clear();
				FillRow(__data);
			}
 
			return true;
		}
		#endregion
 
		#region Load_MySQLDirect(int)
		/// <summary>
		/// Load method for MySQLDirect
		/// </summary>
		/// <param name="RolePermissionID_In">RolePermissionID_In</param>
		/// <returns>true if row was loaded, false otherwise</returns>
		private bool Load_MySQLDirect(int RolePermissionID_In)
		{
			MySqlConnection myconn = null;
			MySqlCommand mycmd = null;
			MySqlDataReader __data = null;
			try
			{
				myconn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				myconn.Open();
				mycmd = new MySqlCommand("select * from " + TableName + " where RolePermissionID = @RolePermissionID", myconn);
				mycmd.CommandType = CommandType.Text;
				FillMySQLParams(mycmd, new MySqlParameter("@RolePermissionID", RolePermissionID_In));
				__data = mycmd.ExecuteReader();
 
				if (__data == null || !__data.Read())
				{
					return false;
				}
 
				Clear();
				FillRow(__data);
			}
			finally
			{
				//guaranteed closing of reader
				if (__data != null)
				{
					__data.Close();
					__data.Dispose();
				}
				//guaranteed closing of connection and command
				if (mycmd != null)
				{
					mycmd.Dispose();
				}
 
				if (myconn != null)
				{
					myconn.Close();
					myconn.Dispose();
				}
			}
 
			return true;
		}
		#endregion
		
		#region Get(int)
		/// <summary>
		/// Loads and returns entity
		/// </summary>
		/// <param name="RolePermissionID_In">RolePermissionID_In</param>
		public static RolePermissionEntity Get(int RolePermissionID_In)
		{
			RolePermissionEntity __entity = new RolePermissionEntity();
			// Get returns null rather than an empty entity when no row has that key.
			if (!__entity.Load(RolePermissionID_In))
			{
				__entity = null;
			}
 
			return __entity;
		}
		#endregion
		
		#region GetByRolePermissionID(int)
		/// <summary>
		/// Gets a RolePermission object by RolePermissionID.
		/// </summary>
		/// <param name="RolePermissionID_In">RolePermissionID_In</param>
		public static RolePermissionEntity GetByRolePermissionID(int RolePermissionID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where RolePermissionID = @id", new SqlParameter("@id", RolePermissionID_In));
		}
		#endregion 
		
		#region FillRow()
		/// <summary>
		/// Loads current instance properties from the current row of a data reader
		/// </summary>
		/// <param name="reader">reader</param>
		public void FillRow(IDataReader reader)
		{
            Object val;
			// The MySQL reader may return numeric CLR types other than the property types, so
			// Convert is used instead of a cast, and every column maps DBNull to the property
			// default. A value outside the range of short makes Convert.ToInt16 throw
			// OverflowException.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				val = reader["RolePermissionID"];
				if (val == System.DBNull.Value)
				{
					RolePermissionID = 0;
				} 
				else 
				{
					RolePermissionID = Convert.ToInt32(val);
				}
				val = reader["RoleID"];
				if (val == System.DBNull.Value)
				{
					RoleID = 0;
				} 
				else 
				{
					RoleID = Convert.ToInt16(val);
				}
				val = reader["RolePageActionPermissionTypeID"];
				if (val == System.DBNull.Value)
				{
					RolePageActionPermissionTypeID = 0;
				} 
				else 
				{
					RolePageActionPermissionTypeID = Convert.ToInt32(val);
				}
				val = reader["IsAllowed"];
				if (val == System.DBNull.Value)
				{
					IsAllowed = false;
				} 
				else 
				{
					IsAllowed = Convert.ToBoolean(val);
				}
				val = reader["KbCategoryID"];
				if (val == System.DBNull.Value)
				{
					KbCategoryID = 0;
				} 
				else 
				{
					KbCategoryID = Convert.ToInt32(val);
				}
				val = reader["ReportItemGuid"];
				if (val == System.DBNull.Value)
				{
					ReportItemGuid = string.Empty;
				} 
				else 
				{
					ReportItemGuid = val.ToString();
				}
				val = reader["RoleAreaPermissionsID"];
				if (val == System.DBNull.Value)
				{
					RoleAreaPermissionsID = 0;
				} 
				else 
				{
					RoleAreaPermissionsID = Convert.ToInt32(val);
				}
			}
			else
			{
						// This branch unboxes the values directly, so each column must come back
						// as exactly that CLR type, and it must not be NULL. Only KbCategoryID and
						// ReportItemGuid are checked for DBNull here, matching the two columns
						// Save writes as NULL.
						RolePermissionID = (int) reader["RolePermissionID"];
						RoleID = (short) reader["RoleID"];
						RolePageActionPermissionTypeID = (int) reader["RolePageActionPermissionTypeID"];
						IsAllowed = Convert.ToBoolean(reader["IsAllowed"]);
						val = reader["KbCategoryID"];
						if (val == System.DBNull.Value)
						{
							KbCategoryID = 0;
						}
						else
						{
						KbCategoryID = (int) val;
						}
						val = reader["ReportItemGuid"];
						if (val == System.DBNull.Value)
						{
							ReportItemGuid = string.Empty;
						}
						else
						{
						ReportItemGuid = (string) val;
						}
						RoleAreaPermissionsID = (int) reader["RoleAreaPermissionsID"];
			}
 
			// Rows read from a reader already exist, so the next Save updates them. The setters
			// above set flags, which are cleared here.
			IsNewRow = false;
			ClearChangedFlags();
		}
 
		#region GetListFromReader()
		/// <summary>
		/// Converts a data reader to a list
		/// </summary>
		/// <param name="reader">Reader</param>
		/// <returns>A list containing objects from the data reader</returns>
		public static List<RolePermissionEntity> GetListFromReader(IDataReader reader)
		{
			List<RolePermissionEntity> __list = new List<RolePermissionEntity>();
			// The caller owns the reader. It is read to the end here but not closed.
			while (reader.Read())
			{
				RolePermissionEntity __entity = new RolePermissionEntity();
				__entity.FillRow(reader);
				__list.Add(__entity);
			}
 
			return __list;
		}
		#endregion
		#endregion 
 
		#region GetListFromQuery_()
		/// <summary>
		/// Gets a list of objects from a query that returns a full row from the main table
		/// </summary>
		/// <param name="query">Full query (same database)</param>
		/// <returns>List containing the results of the query.</returns>
		public static List<RolePermissionEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<RolePermissionEntity> GetListResults;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
 
							GetListResults = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
 
							GetListResults = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
					default:
 
							// Any other database type falls back to the SQL Server path.
							GetListResults = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
				}
			}
			return GetListResults;
		}
		#endregion
 
		#region GetListFromQuery_SQL()
		/// <summary>
		/// Gets a list of objects from a query that returns a full row from the main table
		/// </summary>
		/// <param name="query">Full query (same database)</param>
		/// <returns>List containing the results of the query.</returns>
		public static List<RolePermissionEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RolePermissionEntity> list = new List<RolePermissionEntity>();
 
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					RolePermissionEntity __entity = new RolePermissionEntity();
					__entity.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        // Each extra must be a column name in the query's result. Its raw value,
                        // DBNull included, is stored under that name.
                        __entity.htExtras[extra] = reader[extra];
                    }
					list.Add(__entity);
				}
			}
			return list;
		}
		#endregion
 
		#region GetListFromQuery_MySQLDirect()
		/// <summary>
		/// Gets a list of objects from a query that returns a full row from the main table
		/// </summary>
		/// <param name="query">Full query (same database)</param>
		/// <returns>List containing the results of the query.</returns>
		public static List<RolePermissionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<RolePermissionEntity> list = new List<RolePermissionEntity>();
			// Callers always pass SQL Server parameters. They and the query are converted to MySQL
			// form before running.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData cv = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect((query), parameters);
			MySqlConnection myconn = null;
			MySqlCommand mycmd = null;
			MySqlDataReader __data = null;
			try
			{
				myconn = new MySqlConnection (DataLayerGenerator_Settings.DBSTRING);
				myconn.Open();
				mycmd = new MySqlCommand((cv.query), myconn);
				mycmd.CommandType = CommandType.Text;
				FillMySQLParams(mycmd, cv.parameters);
				__data = mycmd.ExecuteReader();
				while (__data.Read())
				{
					RolePermissionEntity __entity = new RolePermissionEntity();
					__entity.FillRow(__data);
					foreach (string extra in extras)
                    {
                        __entity.htExtras[extra] = __data[extra];
                    }
					list.Add(__entity);
				}
			}
			finally
			{
				if (__data != null)
				{
					__data.Close();
					__data.Dispose();
				}
				if (mycmd != null)
				{
					mycmd.Dispose();
				}
				if (myconn != null)
				{
					myconn.Close();
					myconn.Dispose();
				}
			}
			return list;
		}
		#endregion
 
        #region GetListFromQueryWithCustomFields()
        /// <summary>
        /// Gets a list of objects from a query that returns all fields from the main table, plus specified custom fields
        /// </summary>
        /// <param name="query">Full query (same database)</param>
        /// <param name="extras">List of custom fields to add to result</param>
        /// <returns>List containing the results of the query.</returns>
        public static List<RolePermissionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
			List<RolePermissionEntity> results;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
 
					case DataLayerGenerator_DatabaseType.MySQLDirect:
 						results = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
 
					default:
 						results = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
 
			return results;
        }
        #endregion

        #region GetItemFromQuery()
        /// <summary>
        /// Gets the first item returned by a query.
        /// </summary>
        /// <param name="query">Full query (same database)</param>
        /// <returns>First item of the results, or null if the query returned no rows</returns>
        public static RolePermissionEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
			List<RolePermissionEntity> __list = new List<RolePermissionEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
                        __list = GetListFromQuery_SQL(query, new string[] {}, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        __list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                        break;
				}
			}
 
            // Every matching row is still read, but only the first is returned.
            return __list.Count == 0 ? null : __list[0];
		}
		#endregion
		
		#region GetAll()
		/// <summary>
		/// Gets a list from query without a where clause
		/// </summary>
		public static List<RolePermissionEntity> GetAll()
		{
			// A null orderby adds no order by clause, so row order is up to the database.
			return GetAll(null);
		}
		#endregion
 
		#region GetAll(string orderby)
		/// <summary>
		/// Gets a all records, with order by string. It does not include the word 'order by'.  For example:  GetAll("FirstName, LastName DESC")
		/// </summary>
		/// <param name="orderby">order by clause string</param>
		/// <returns>List containing the results of the query</returns>
		public static List<RolePermissionEntity> GetAll(string orderby)
		{
            string orderbystr = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                orderbystr = " order by " + orderby;
            }
 
            return GetListFromQuery("select * from " + TableName + orderbystr);
		}
		#endregion
		
		#region GetDictionary()
		/// <summary>
        /// Gets a dictionary containing ALL rows in the table
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int,RolePermissionEntity> GetDictionary()
        {
           Dictionary<int,RolePermissionEntity> dict = new Dictionary<int,RolePermissionEntity>();
 
            List<RolePermissionEntity> all = GetAll();
            foreach (RolePermissionEntity info in all)
            {
                // The key is RolePermissionID, so two rows with the same key would leave only the
                // later one.
                dict[info.RolePermissionID] = info;
            }
            return dict;
        }
		#endregion
		
		#region Paging
		#region GetByPage
		/// <summary>
        /// Get results by page (page size and number started at 0)
        /// </summary>
        /// <param name="pagesize">Number of rows in a page</param>
        /// <param name="pageindex">Page number desired</param>
        /// <param name="totalItems">total rows that matched filter</param>
        /// <returns></returns>
        public static List<RolePermissionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Pages start at 0. For example, pageindex 2 with pagesize 25 gives skip 50, so rows
            // 50 to 74 are asked for.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }
		#endregion
 
		#region GetByRange
		/// <summary>
        /// Get results by range: pull the data from skip to skip+take in a cross-database paged manner.
        /// </summary>
        /// <param name="skip">number of rows to jump over for paging</param>
        /// <param name="take">number of rows to take</param>
        /// <param name="totalItems">total rows that matched filter</param>
        /// <returns>Out parameter is total number of rows that match query</returns>
        public static List<RolePermissionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
            {
                // The ranged query needs a stable row order, so orderby must be given, and it is
                // inserted as SQL text without the words "order by".
                throw new ArgumentException("orderby is required");
            }
            // An explicit null parms throws ArgumentNullException here.
            List<SqlParameter> lstParms = new List<SqlParameter>(parms);
            StringBuilder sb = new StringBuilder();
 
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }
 
            // If the ranged query comes back null or empty, the code below loads every matching
            // row and slices the page in memory.
            string rangedBasicSql = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedBasicSql))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    sb.AppendFormat("where {0} ", where);
                }
 
                // The count query reuses the same parameters, so any placeholders in the where
                // text must be ones both queries can bind.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), lstParms.ToArray());
                return GetListFromQuery(rangedBasicSql, lstParms.ToArray());
            }
            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }
 
            if (!string.IsNullOrEmpty(orderby))
            {
                sb.AppendFormat("order by {0} ", orderby);
            }
 
            List<RolePermissionEntity> lstItemsFirstSet = new List<RolePermissionEntity>(GetListFromQuery(sb.ToString(), lstParms.ToArray()));
            int start = skip;
            // A skip at or past the row count returns an empty list, and totalItems is still 0
            // from the start of the method in that case.
            if (start >= lstItemsFirstSet.Count)
                return new List<RolePermissionEntity>();
            // With 60 matching rows, skip 50 and take 25, length is min(25, 60 - 50) = 10, so rows
            // 50 to 59 are returned.
            int length = Math.Min(take, lstItemsFirstSet.Count-start);
            List<RolePermissionEntity> lstItemsInRange = new List<RolePermissionEntity>();
            lstItemsInRange.AddRange(lstItemsFirstSet.GetRange(start, length));
            totalItems = lstItemsFirstSet.Count;
            return lstItemsInRange;
        }
		#endregion
		#endregion 
		
		
		
		#region GetByKbCategoryID(int)
		/// <summary>
		/// Gets a list of RolePermission objects by KbCategoryID.
		/// </summary>
		/// <param name="KbCategoryID_In">KbCategoryID_In</param>
		public static List<RolePermissionEntity> GetByKbCategoryID(int KbCategoryID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where KbCategoryID = @id", new SqlParameter("@id", KbCategoryID_In));
		}
		#endregion 
		
		#region GetByKbCategoryID(int,string)
		/// <summary>
		/// Gets a list of RolePermission objects by KbCategoryID.
		/// </summary>
		/// <param name="KbCategoryID_In">KbCategoryID_In</param>
		/// <param name="orderBy">SQL Order By clause (excluding ORDER BY)</param>
		public static List<RolePermissionEntity> GetByKbCategoryID(int KbCategoryID_In, string orderBy)
		{
			// orderBy is appended as given and must be non-empty column text. Null or empty leaves
			// a bare "order by".
			return GetListFromQuery("select * from " + TableName + " where KbCategoryID = @id order by " + orderBy, new SqlParameter("@id", KbCategoryID_In));
		}
		#endregion 
		
		#region GetByRoleAreaPermissionsID(int)
		/// <summary>
		/// Gets a list of RolePermission objects by RoleAreaPermissionsID.
		/// </summary>
		/// <param name="RoleAreaPermissionsID_In">RoleAreaPermissionsID_In</param>
		public static List<RolePermissionEntity> GetByRoleAreaPermissionsID(int RoleAreaPermissionsID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where RoleAreaPermissionsID = @id", new SqlParameter("@id", RoleAreaPermissionsID_In));
		}
		#endregion 
		
		#region GetByRoleAreaPermissionsID(int,string)
		/// <summary>
		/// Gets a list of RolePermission objects by RoleAreaPermissionsID.
		/// </summary>
		/// <param name="RoleAreaPermissionsID_In">RoleAreaPermissionsID_In</param>
		/// <param name="orderBy">SQL Order By clause (excluding ORDER BY)</param>
		public static List<RolePermissionEntity> GetByRoleAreaPermissionsID(int RoleAreaPermissionsID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where RoleAreaPermissionsID = @id order by " + orderBy, new SqlParameter("@id", RoleAreaPermissionsID_In));
		}
		#endregion 
		
		#region GetByRolePageActionPermissionTypeID(int)
		/// <summary>
		/// Gets a list of RolePermission objects by RolePageActionPermissionTypeID.
		/// </summary>
		/// <param name="RolePageActionPermissionTypeID_In">RolePageActionPermissionTypeID_In</param>
		public static List<RolePermissionEntity> GetByRolePageActionPermissionTypeID(int RolePageActionPermissionTypeID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where RolePageActionPermissionTypeID = @id", new SqlParameter("@id", RolePageActionPermissionTypeID_In));
		}
		#endregion 
		
		#region GetByRolePageActionPermissionTypeID(int,string)
		/// <summary>
		/// Gets a list of RolePermission objects by RolePageActionPermissionTypeID.
		/// </summary>
		/// <param name="RolePageActionPermissionTypeID_In">RolePageActionPermissionTypeID_In</param>
		/// <param name="orderBy">SQL Order By clause (excluding ORDER BY)</param>
		public static List<RolePermissionEntity> GetByRolePageActionPermissionTypeID(int RolePageActionPermissionTypeID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where RolePageActionPermissionTypeID = @id order by " + orderBy, new SqlParameter("@id", RolePageActionPermissionTypeID_In));
		}
		#endregion 
		
		#region GetByRoleID(short)
		/// <summary>
		/// Gets a list of RolePermission objects by RoleID.
		/// </summary>
		/// <param name="RoleID_In">RoleID_In</param>
		public static List<RolePermissionEntity> GetByRoleID(short RoleID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where RoleID = @id", new SqlParameter("@id", RoleID_In));
		}
		#endregion 
		
		#region GetByRoleID(short,string)
		/// <summary>
		/// Gets a list of RolePermission objects by RoleID.
		/// </summary>
		/// <param name="RoleID_In">RoleID_In</param>
		/// <param name="orderBy">SQL Order By clause (excluding ORDER BY)</param>
		public static List<RolePermissionEntity> GetByRoleID(short RoleID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where RoleID = @id order by " + orderBy, new SqlParameter("@id", RoleID_In));
		}
		#endregion 
		
		#endregion 
	}
	#endregion 
}
