namespace BridaNix.Data
{

	/// <summary>
	/// This object represents the properties and methods of a ChatChannelPermission.
	/// </summary>
	[System.Serializable]
	public class ChatChannelPermissionEntityBase : EntityBase
	{
		#region Table & Primary Key Information 

		/// <summary>
		/// Use this to determine whether or not the item exists.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// Returns the name of the table in the database that the object maps to.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "ChatChannelPermissions]";
				}
				else
				{
					return Constants.DBPrefix + "ChatChannelPermissions";
				}
			}
		}

		#endregion
		#region Private Members

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ChatChannelPermissionID ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelPermissionID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ChatChannelID ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? _UserID ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? _GroupID ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? _DepartmentID ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? _RoleID ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_RoleID = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsAllowed ;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsAllowed = false;

		#endregion
		#region Public Properties 
		public int ChatChannelPermissionID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _ChatChannelPermissionID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._ChatChannelPermissionID)
				{
					changeFlag_ChatChannelPermissionID = true;
				}
				this._ChatChannelPermissionID = value;
			}
		}
		public int ChatChannelID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _ChatChannelID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._ChatChannelID)
				{
					changeFlag_ChatChannelID = true;
				}
				this._ChatChannelID = value;
			}
		}
		public int? UserID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _UserID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._UserID)
				{
					changeFlag_UserID = true;
				}
				this._UserID = value;
			}
		}
		public int? GroupID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _GroupID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._GroupID)
				{
					changeFlag_GroupID = true;
				}
				this._GroupID = value;
			}
		}
		public int? DepartmentID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _DepartmentID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._DepartmentID)
				{
					changeFlag_DepartmentID = true;
				}
				this._DepartmentID = value;
			}
		}
		public int? RoleID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _RoleID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._RoleID)
				{
					changeFlag_RoleID = true;
				}
				this._RoleID = value;
			}
		}
		public bool IsAllowed
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _IsAllowed;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != this._IsAllowed)
				{
					changeFlag_IsAllowed = true;
				}
				this._IsAllowed = value;
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Get a formatted string of all the column names for this entity.
		/// </summary>
		/// <param name="tableNameToUse">Put into front of each column (tablename or alias). Use "" for nothing.</param>
		/// <returns></returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[ChatChannelPermissionID],{0}[ChatChannelID],{0}[UserID],{0}[GroupID],{0}[DepartmentID],{0}[RoleID],{0}[IsAllowed]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		/// <summary>
		/// Returns the value of a custom field.
		/// </summary>
		/// <param name="fieldName">Alias name of custom field.</param>
		/// <returns>Value of custom fielld is exists, null if custom field isn't found.</returns>
		public object GetCustomField(string fieldName)
		{
			object ht;
			htExtras.TryGetValue(fieldName, out ht);
			return ht;
		}
		/// <summary>
		/// Add a custom field
		/// </summary>
		/// <param name="fieldName">Alias name of custom field</param>
		/// <param name="fieldValue">Its value</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}
		/// <summary>
		/// Clear all fields.
		/// </summary>
		public void Clear()
		{
			ChatChannelPermissionID = 0;
			ChatChannelID = 0;
			UserID = default(int?);
			GroupID = default(int?);
			DepartmentID = default(int?);
			RoleID = default(int?);
			IsAllowed = false;
			ClearChangedFlags();
			this.IsNewRow = true;		
		}
		/// <summary>
		/// Clear all 'changed' flags. This is useful during load.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_ChatChannelPermissionID = false;
			changeFlag_ChatChannelID = false;
			changeFlag_UserID = false;
			changeFlag_GroupID = false;
			changeFlag_DepartmentID = false;
			changeFlag_RoleID = false;
			changeFlag_IsAllowed = false;
		}
		/// <summary>
		/// Adds an array of MySqlParameters into a command.
		/// </summary>
		/// <param name="cmd">MySql Command</param>
		/// <param name="ps">Array of MySql parameters</param>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			if (ps == null) { return; }
			foreach (CoreLab.MySql.MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		/// <summary>
		/// Deletes a ChatChannelPermission record from the database by ChatChannelPermissionID
		/// </summary>
		protected static void Delete(int ChatChannelPermissionID_In)
		{
			DataLayerShortcut.ExecuteNonQuery(
				"delete from " + TableName + " where ChatChannelPermissionID=@chatchannelpermissionid",
				new System.Data.SqlClient.SqlParameter("@chatchannelpermissionid", ChatChannelPermissionID_In));
		}
		/// <summary>
		/// Saves the object to the database.
		/// </summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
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

		/// <summary>
		/// Saves the object to the database.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				string sproc = DataLayerGenerator_Settings.DBSTRING;
				System.Data.CommandType ct = System.Data.CommandType.Text;
				string query = "insert into " + TableName + " ([ChatChannelID], [UserID], [GroupID], [DepartmentID], [RoleID], [IsAllowed]) values (@ChatChannelID, @UserID, @GroupID, @DepartmentID, @RoleID, @IsAllowed);  select Scope_Identity() as ChatChannelPermissionID;";
				System.Data.SqlClient.SqlParameter[] prams = new System.Data.SqlClient.SqlParameter[]{
					new System.Data.SqlClient.SqlParameter("@ChatChannelID", ChatChannelID),
(!UserID.HasValue) ? new System.Data.SqlClient.SqlParameter("@UserID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserID", UserID),
(!GroupID.HasValue) ? new System.Data.SqlClient.SqlParameter("@GroupID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@GroupID", GroupID),
(!DepartmentID.HasValue) ? new System.Data.SqlClient.SqlParameter("@DepartmentID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID),
(!RoleID.HasValue) ? new System.Data.SqlClient.SqlParameter("@RoleID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@RoleID", RoleID),
new System.Data.SqlClient.SqlParameter("@IsAllowed", IsAllowed)
				};
				using (var reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(sproc, ct, query, prams))
				{
					reader.Read();
					ChatChannelPermissionID = int.Parse(reader["ChatChannelPermissionID"].ToString());
				}
				IsNewRow = false;
			}
			else
			{
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + TableName + " set [ChatChannelID]=@ChatChannelID, [UserID]=@UserID, [GroupID]=@GroupID, [DepartmentID]=@DepartmentID, [RoleID]=@RoleID, [IsAllowed]=@IsAllowed where [ChatChannelPermissionID] = @ChatChannelPermissionID"
					, new System.Data.SqlClient.SqlParameter("@ChatChannelID", ChatChannelID)
, (!UserID.HasValue) ? new System.Data.SqlClient.SqlParameter("@UserID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@UserID", UserID)
, (!GroupID.HasValue) ? new System.Data.SqlClient.SqlParameter("@GroupID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@GroupID", GroupID)
, (!DepartmentID.HasValue) ? new System.Data.SqlClient.SqlParameter("@DepartmentID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@DepartmentID", DepartmentID)
, (!RoleID.HasValue) ? new System.Data.SqlClient.SqlParameter("@RoleID", System.DBNull.Value) : new System.Data.SqlClient.SqlParameter("@RoleID", RoleID)
					, new System.Data.SqlClient.SqlParameter("@IsAllowed", IsAllowed)
					, new System.Data.SqlClient.SqlParameter("@ChatChannelPermissionID", ChatChannelPermissionID));
			}
		}
		/// <summary>
		/// Saves the object to the database with MySql syntax
		/// </summary>
		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection newConn = null;
			CoreLab.MySql.MySqlCommand newCmd = null;
			try
			{
				if (IsNewRow)
				{
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						newConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						newConn.Open();

						// build the query
						newCmd = new CoreLab.MySql.MySqlCommand
							(
							"insert into " + TableName + " (ChatChannelID, UserID, GroupID, DepartmentID, RoleID, IsAllowed) values (@ChatChannelID, @UserID, @GroupID, @DepartmentID, @RoleID, @IsAllowed)"
							, newConn
							);
						newCmd.CommandType = System.Data.CommandType.Text;
						newCmd.Parameters.Add("@ChatChannelID", ChatChannelID);
	if (!UserID.HasValue) { newCmd.Parameters.Add("@UserID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@UserID", UserID); }
	if (!GroupID.HasValue) { newCmd.Parameters.Add("@GroupID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@GroupID", GroupID); }
	if (!DepartmentID.HasValue) { newCmd.Parameters.Add("@DepartmentID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@DepartmentID", DepartmentID); }
	if (!RoleID.HasValue) { newCmd.Parameters.Add("@RoleID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@RoleID", RoleID); }
						newCmd.Parameters.Add("@IsAllowed", IsAllowed ? 1 : 0);

						newCmd.ExecuteNonQuery();

						// get the identity and set it back
						ChatChannelPermissionID = System.Convert.ToInt32(newCmd.InsertId);

					}//lock

					IsNewRow = false;
				}
				else
				{
					newConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					newConn.Open();

					// build the query
					newCmd = new CoreLab.MySql.MySqlCommand(
						"update " + TableName + " set ChatChannelID=@ChatChannelID, UserID=@UserID, GroupID=@GroupID, DepartmentID=@DepartmentID, RoleID=@RoleID, IsAllowed=@IsAllowed where ChatChannelPermissionID = @ChatChannelPermissionID"
						, newConn);
					newCmd.CommandType = System.Data.CommandType.Text;
					newCmd.Parameters.Add("@ChatChannelPermissionID", ChatChannelPermissionID);
					newCmd.Parameters.Add("@ChatChannelID", ChatChannelID);
	if (!UserID.HasValue) { newCmd.Parameters.Add("@UserID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@UserID", UserID); }
	if (!GroupID.HasValue) { newCmd.Parameters.Add("@GroupID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@GroupID", GroupID); }
	if (!DepartmentID.HasValue) { newCmd.Parameters.Add("@DepartmentID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@DepartmentID", DepartmentID); }
	if (!RoleID.HasValue) { newCmd.Parameters.Add("@RoleID", System.DBNull.Value); }
	else { newCmd.Parameters.Add("@RoleID", RoleID); }
					newCmd.Parameters.Add("@IsAllowed", IsAllowed ? 1 : 0);

					newCmd.ExecuteNonQuery();
				}

			}
			finally
			{
				if (newCmd != null) { newCmd.Dispose(); }
				if (newConn != null) { newConn.Close(); newConn.Dispose(); }
			}
		}
		/// <summary>
		/// Loads an instance of ChatChannelPermission from the database by ChatChannelPermissionID.
		/// </summary>
		/// <returns>True if the record was found in the database, false if it wasn't.</returns>
		private bool Load(int ChatChannelPermissionID_In)
		{
			bool returnValue = false;

			using (new DataLayerImpersonate())
			{
				if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					returnValue = Load_SQL(ChatChannelPermissionID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					returnValue = Load_MySQLDirect(ChatChannelPermissionID_In);
				}
			}

			ClearChangedFlags();

			return returnValue;
		}
		/// <summary>
		/// Load with SQL syntax
		/// </summary>
		private bool Load_SQL(int ChatChannelPermissionID_In)
		{
			using (System.Data.SqlClient.SqlDataReader reader =  Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [ChatChannelPermissionID] = @ChatChannelPermissionID" , new System.Data.SqlClient.SqlParameter("@ChatChannelPermissionID", ChatChannelPermissionID_In)))
			{
				if (!reader.Read())
				{
					return false;
				}

				Clear();
            
				FillRow(reader);

			}//using using

			return true;
		}
		/// <summary>
		/// Load with MySql syntax
		/// </summary>
		private bool Load_MySQLDirect(int ChatChannelPermissionID_In)
		{
			CoreLab.MySql.MySqlConnection newConn = null;
			CoreLab.MySql.MySqlCommand newCmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				newConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				newConn.Open();

				newCmd = new CoreLab.MySql.MySqlCommand(
					"select * from " + TableName + " where ChatChannelPermissionID = @ChatChannelPermissionID"
					, newConn);
				newCmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(newCmd,
					new CoreLab.MySql.MySqlParameter("@ChatChannelPermissionID", ChatChannelPermissionID_In));

				reader = newCmd.ExecuteReader();
				if (reader == null || !reader.Read()) { return false; }

				Clear();

				FillRow(reader);

			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (newCmd != null) { newCmd.Dispose(); }
				if (newConn != null) { newConn.Close(); newConn.Dispose(); }
			}

			return true;
		}
		/// <summary>
		/// Gets an instance of ChatChannelPermissionEntity from the database by ChatChannelPermissionID.
		/// </summary>
		/// <returns>Null if entry not found in database.</returns>
		public static ChatChannelPermissionEntity Get(int ChatChannelPermissionID_In)
		{
			ChatChannelPermissionEntity newChatChannelPermissionEntity = new ChatChannelPermissionEntity();
			bool success = newChatChannelPermissionEntity.Load(ChatChannelPermissionID_In);
            
			if (!success)
			{
                newChatChannelPermissionEntity = null;
			}
			return newChatChannelPermissionEntity;
		}
		/// <summary>
		/// Gets an instance of ChatChannelPermissionEntity from the database by ChatChannelPermissionID.
		/// </summary>
		/// <returns>Null if entry not found in database.</returns>	
		public static ChatChannelPermissionEntity GetByChatChannelPermissionID(int ChatChannelPermissionID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where ChatChannelPermissionID = @id", 
				new System.Data.SqlClient.SqlParameter("@id", ChatChannelPermissionID_In));
		}
		/// <summary>
		/// Loads this object from a System.Data.IDataReader object.
		/// </summary>
		public void FillRow(System.Data.IDataReader reader)
		{
			object oValue = null;
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				// dealing with reader from MySQL...need to convert all data to correct format where necessary
				// Boolean's come from MySQL as 1 or 0, int? and decimal? come back as System.DBNull.Value, etc

				// set ChatChannelPermissionID
				oValue = reader["ChatChannelPermissionID"];
				if (oValue == System.DBNull.Value) { ChatChannelPermissionID = 0; }
				else { ChatChannelPermissionID = System.Convert.ToInt32(oValue); } 
				// set ChatChannelID
				oValue = reader["ChatChannelID"];
				if (oValue == System.DBNull.Value) { ChatChannelID = 0; }
				else { ChatChannelID = System.Convert.ToInt32(oValue); } 
				// set UserID
				oValue = reader["UserID"];
				if (oValue == System.DBNull.Value) { UserID = default(int?); }
				else { UserID = System.Convert.ToInt32(oValue); }
				// set GroupID
				oValue = reader["GroupID"];
				if (oValue == System.DBNull.Value) { GroupID = default(int?); }
				else { GroupID = System.Convert.ToInt32(oValue); }
				// set DepartmentID
				oValue = reader["DepartmentID"];
				if (oValue == System.DBNull.Value) { DepartmentID = default(int?); }
				else { DepartmentID = System.Convert.ToInt32(oValue); }
				// set RoleID
				oValue = reader["RoleID"];
				if (oValue == System.DBNull.Value) { RoleID = default(int?); }
				else { RoleID = System.Convert.ToInt32(oValue); }
				// set IsAllowed
				oValue = reader["IsAllowed"];
				if (oValue == System.DBNull.Value) { IsAllowed = false; }
				else { IsAllowed = System.Convert.ToBoolean(oValue); }
				
			}
			else
			{
				// set ChatChannelPermissionID
				ChatChannelPermissionID = (int) reader["ChatChannelPermissionID"];
				// set ChatChannelID
				ChatChannelID = (int) reader["ChatChannelID"];
				// set UserID
				oValue = reader["UserID"];
				if (oValue == System.DBNull.Value) { UserID = default(int?); }
				else { UserID = (int?) oValue; }
				// set GroupID
				oValue = reader["GroupID"];
				if (oValue == System.DBNull.Value) { GroupID = default(int?); }
				else { GroupID = (int?) oValue; }
				// set DepartmentID
				oValue = reader["DepartmentID"];
				if (oValue == System.DBNull.Value) { DepartmentID = default(int?); }
				else { DepartmentID = (int?) oValue; }
				// set RoleID
				oValue = reader["RoleID"];
				if (oValue == System.DBNull.Value) { RoleID = default(int?); }
				else { RoleID = (int?) oValue; }
				// set IsAllowed
				IsAllowed = System.Convert.ToBoolean(reader["IsAllowed"]);
			}
			IsNewRow = false;
            ClearChangedFlags();
		}
		/// <summary>
		/// Gets an instance of ChatChannelPermissionEntity objects from the database by using
		/// the passed-in query. The fields must be provided in the order that the entity
		/// stores them for Load to function properly.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetListFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			System.Collections.Generic.List<ChatChannelPermissionEntity>  returnList = null;
			
			using (new DataLayerImpersonate())
			{
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					returnList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				}
				else
				{
					returnList = GetListFromQuery_SQL(query, new string[] { }, parameters);
				}
			}

			return returnList;
		}
		/// <summary>
		/// GetListFromQuery method with SQL
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetListFromQuery_SQL(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			System.Collections.Generic.List<ChatChannelPermissionEntity> returnList = new System.Collections.Generic.List<ChatChannelPermissionEntity>();
			using (System.Data.SqlClient.SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,  System.Data.CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
                    ChatChannelPermissionEntity newChatChannelPermissionEntity = new ChatChannelPermissionEntity();
					newChatChannelPermissionEntity.FillRow(reader);

					foreach (string e in extras)
					{
						newChatChannelPermissionEntity.htExtras[e] = reader[e];
					}

					returnList.Add(newChatChannelPermissionEntity);
				}
			}

			return returnList;
		}
		/// <summary>
		/// GetListFromQuery method with MySql
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			System.Collections.Generic.List<ChatChannelPermissionEntity> returnList = new System.Collections.Generic.List<ChatChannelPermissionEntity>();

			// convert to MySql syntax
			DataLayerGenerator_Settings.ConvertedMySqlDirectData DQ = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			CoreLab.MySql.MySqlConnection newConn = null;
			CoreLab.MySql.MySqlCommand newCmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				newConn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				newConn.Open();

				newCmd = new CoreLab.MySql.MySqlCommand(
					DQ.query
					, newConn);
				newCmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(newCmd, DQ.parameters);

				reader = newCmd.ExecuteReader();

				while (reader.Read())
				{
                    ChatChannelPermissionEntity newChatChannelPermissionEntity = new ChatChannelPermissionEntity();
					newChatChannelPermissionEntity.FillRow(reader);

					foreach (string e in extras)
					{
						newChatChannelPermissionEntity.htExtras[e] = reader[e];
					}

					returnList.Add(newChatChannelPermissionEntity);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (newCmd != null) { newCmd.Dispose(); }
				if (newConn != null) { newConn.Close(); newConn.Dispose(); }
			}

			return returnList;
		}
		/// <summary>
		/// Gets a List of ChatChannelPermissionEntity objects from the database by using
		/// the passed-in query. The fields must be provided in the order that the entity
		/// stores them for Load to function properly, however, additional fields can be appended to the
		/// query by specifying their names in the extras string array. These extra fields
		/// are added as custom fields.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			System.Collections.Generic.List<ChatChannelPermissionEntity>  returnList = null;
			
			using (new DataLayerImpersonate())
			{
				
				DataLayerGenerator_DatabaseType type;
				type = DataLayerGenerator_Settings.type;

				switch (type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnList = ChatChannelPermissionEntity.GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
                        returnList = ChatChannelPermissionEntity.GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			
			return returnList;
		}
		/// <summary>
		/// This function is just like GetListFromQuery with the exception that it returns
		/// the first item in the list instead of the whole list. Useful for queries that will
		/// return only a single row.
		/// </summary>
		public static ChatChannelPermissionEntity GetItemFromQuery(string query, params System.Data.SqlClient.SqlParameter[] parameters)
		{
			System.Collections.Generic.List<ChatChannelPermissionEntity> items = new System.Collections.Generic.List<ChatChannelPermissionEntity>();

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						items = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						items = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}

			if (items.Count == 0) { return null; }
			return items[0];
		}
		/// <summary>
		/// Gets a list of ChatChannelPermissionEntity objects from the database
		/// by using a default query of "select * from TableName".
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetAll()
		{
			return GetAll(null);
		}
		/// <summary>
		/// Gets a list of ChatChannelPermissionEntity objects from the database
		/// using a default query of "select * from TableName" and orders the rows with
		/// the passed in order by.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetAll(string orderby)
		{
			string orderbystring = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				orderbystring = " order by " + orderby;
			}

			return GetListFromQuery("select * from " + TableName + orderbystring);
		}
		/// <summary>
		/// Gets a dictionary of entities with the key being the value of a integer field in the database.
		/// </summary>
		public static System.Collections.Generic.Dictionary<int, ChatChannelPermissionEntity> GetDictionary()
		{
			System.Collections.Generic.Dictionary<int, ChatChannelPermissionEntity> returnDict = new System.Collections.Generic.Dictionary<int, ChatChannelPermissionEntity>();
			
			System.Collections.Generic.List<ChatChannelPermissionEntity> items = GetAll();
			foreach (ChatChannelPermissionEntity item in items)
			{
				returnDict[item.ChatChannelPermissionID] = item;
			}

			return returnDict;
		}
		/// <summary>
		/// This is a generic method.  Pass in the select fields, where, and order by, and
		/// this returns the proper number of entities per the pagination settings.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
		}
		/// <summary>
		/// Gets a list of ChatChannelPermission entities by pagination settings.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby)) { throw new System.ArgumentException("orderby is required"); }

			System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> parameters = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(parms);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(query))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
				return GetListFromQuery(query, parameters.ToArray());
			}
			else
			{
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where)) { sb.AppendFormat("where {0} ", where); }
				if (!string.IsNullOrEmpty(orderby)) { sb.AppendFormat("order by {0} ", orderby); }

				System.Collections.Generic.List<ChatChannelPermissionEntity> entities = new System.Collections.Generic.List<ChatChannelPermissionEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));
				int low = skip;
				if (low >= entities.Count) { return new System.Collections.Generic.List<ChatChannelPermissionEntity>(); } // the low index is higher than our item count, so return empty list
				int count = System.Math.Min(take, entities.Count - low);

				System.Collections.Generic.List<ChatChannelPermissionEntity> returnEntities = new System.Collections.Generic.List<ChatChannelPermissionEntity>();
				returnEntities.AddRange(entities.GetRange(low, count));

				totalItems = entities.Count;
				return returnEntities;
			}

		}
		/// <summary>
		/// Gets a list of ChatChannelPermissionEntity objects from the database by ChatChannelID.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetByChatChannelID(int ChatChannelID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where ChatChannelID = @id", new System.Data.SqlClient.SqlParameter("@id", ChatChannelID_In));

		}
		/// <summary>
		/// Gets a list of ChatChannelPermissionEntity objects from the database by ChatChannelID.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetByChatChannelID(int ChatChannelID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where ChatChannelID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", ChatChannelID_In));

		}
		/// <summary>
		/// Gets a list of ChatChannelPermissionEntity objects from the database by UserID.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetByUserID(int? UserID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", new System.Data.SqlClient.SqlParameter("@id", UserID_In));

		}
		/// <summary>
		/// Gets a list of ChatChannelPermissionEntity objects from the database by UserID.
		/// </summary>
		public static System.Collections.Generic.List<ChatChannelPermissionEntity> GetByUserID(int? UserID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", UserID_In));

		}
		#endregion
		#region Constructors

		#region New mode

		/// <summary>
		/// This property is used by the load from functions. It determines what property sets
		/// are called during the setting of each property when a row is loaded.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		#endregion
		#endregion
		#region Custom Fields
		/// <summary>
		/// This holds custom-added fields.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected System.Collections.Generic.Dictionary<string, object> htExtras = new System.Collections.Generic.Dictionary<string,object>(System.StringComparer.OrdinalIgnoreCase);
		#endregion
	}//End of class
}//end of namespace
