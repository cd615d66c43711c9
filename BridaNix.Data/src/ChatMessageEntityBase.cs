/*
 * Maps rows of the chat-message table to objects and back, for either SQL Server or MySQL as
 * chosen by DataLayerGenerator_Settings.type. Each property setter raises a change flag when the
 * new value differs from the old one, and Load, Save and FillRow clear those flags. IsNewRow
 * decides whether Save inserts the row and reads back its generated key, or updates the existing
 * row. The static query helpers run a query through GetListFromQuery_SQL or
 * GetListFromQuery_MySQLDirect, build one ChatMessageEntity per row with FillRow, and can copy
 * extra named columns into htExtras. Most entry points run their database work inside a
 * DataLayerImpersonate scope.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using CoreLab.MySql;

namespace BridaNix.Data
{
    #pragma warning disable 1591,0168,0219

	/// <summary>
	/// Entity base class for the 'ChatMessage' table.
	/// </summary>
	[Serializable]
    public class ChatMessageEntityBase : EntityBase
    {
        public const int DBNOKEY = 0;


        /// <summary>
        /// The Table name in the Database
        /// </summary>
        public static string TableName
        {
            // Every query in this class is built by concatenating this name. On SQL Server the
            // name is schema-qualified and bracketed. On other types it is the bare prefixed name.
            // For example, a prefix of "x_" gives "[dbo].[x_ChatMessages]" on SQL Server and
            // "x_ChatMessages" otherwise.
            get
            {
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "ChatMessages]";
				}
				else
				{
					return Constants.DBPrefix + "ChatMessages";
				}
            }
        }

		/// <summary>
		/// Starts true and becomes false once FillRow runs or an insert succeeds. Clear sets it
		/// back to true. Save reads it to choose between insert and update.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Holds values of extra columns read alongside the standard ones. Keys compare
		/// case-insensitively, so "Total" and "total" refer to the same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, Object> htExtras = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		#region Fields
		#region ChatMessageID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _ChatMessageID;
		public long ChatMessageID
		{
			[DebuggerStepThrough]
			get { return _ChatMessageID; }
			[DebuggerStepThrough]
			set
			{
				// The flag is set only when the value actually changes, so assigning the current
				// value leaves it alone. Once set, it stays true until ClearChangedFlags runs,
				// even if the old value is later assigned back. Save writes every column
				// regardless of these flags.
				if (value != _ChatMessageID) changeFlag_ChatMessageID = true;
				_ChatMessageID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatMessageID;
		#endregion

		#region ChatID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatID;
		public int ChatID
		{
			[DebuggerStepThrough]
			get { return _ChatID; }
			[DebuggerStepThrough]
			set
			{
				if (value != _ChatID) changeFlag_ChatID = true;
				_ChatID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatID;
		#endregion

		#region UserID
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID;
		public int UserID
		{
			[DebuggerStepThrough]
			get { return _UserID; }
			[DebuggerStepThrough]
			set
			{
				if (value != _UserID) changeFlag_UserID = true;
				_UserID = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;
		#endregion

		#region DateSubmittedUTC
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DateSubmittedUTC = DateTime.MinValue;
		public DateTime DateSubmittedUTC
		{
			[DebuggerStepThrough]
			get { return _DateSubmittedUTC; }
			[DebuggerStepThrough]
			set
			{
				if (value != _DateSubmittedUTC) changeFlag_DateSubmittedUTC = true;
				_DateSubmittedUTC = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateSubmittedUTC;
		#endregion

		#region ChatSenderType
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatSenderType;
		public int ChatSenderType
		{
			[DebuggerStepThrough]
			get { return _ChatSenderType; }
			[DebuggerStepThrough]
			set
			{
				if (value != _ChatSenderType) changeFlag_ChatSenderType = true;
				_ChatSenderType = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatSenderType;
		#endregion

		#region TextSubmitted
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _TextSubmitted = string.Empty;
		public string TextSubmitted
		{
			[DebuggerStepThrough]
			get { return _TextSubmitted; }
			[DebuggerStepThrough]
			set
			{
                // The extra check on the flag only skips the string comparison once the flag is
                // already set. The outcome matches the other setters.
                if (!changeFlag_TextSubmitted && value != _TextSubmitted) changeFlag_TextSubmitted = true;
				_TextSubmitted = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TextSubmitted;
		#endregion

		#region ViewRestriction
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ViewRestriction;
		public int ViewRestriction
		{
			[DebuggerStepThrough]
			get { return _ViewRestriction; }
			[DebuggerStepThrough]
			set
			{
				if (value != _ViewRestriction) changeFlag_ViewRestriction = true;
				_ViewRestriction = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ViewRestriction;
		#endregion

		#region IsHTML
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsHTML;
		public bool IsHTML
		{
			[DebuggerStepThrough]
			get { return _IsHTML; }
			[DebuggerStepThrough]
			set
			{
				if (value != _IsHTML) changeFlag_IsHTML = true;
				_IsHTML = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsHTML;
		#endregion

		#endregion

        #region GetColumnNames

        #region GetColumnNames (static)
        /// <summary>
        /// Return a comma-separated string of this table's column names.
        /// Useful for building dynamic queries. 
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
			// Each column name is prefixed with the given table name or alias plus a dot. For
			// example, "m" gives "m.[ChatMessageID],m.[ChatID],...", while null or empty gives the
			// bare bracketed names. The brackets are SQL Server quoting.
			return string.Format("{0}[ChatMessageID],{0}[ChatID],{0}[UserID],{0}[DateSubmittedUTC],{0}[ChatSenderType],{0}[TextSubmitted],{0}[ViewRestriction],{0}[IsHTML]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
        #endregion

        #endregion

        #region Custom Fields

		public object GetCustomField(string fieldName)
		{
			object ret;
			// TryGetValue leaves ret at null when the name is absent, so a missing field and a
			// field stored as null both return null.
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites any existing entry whose name matches case-insensitively.
			htExtras[fieldName] = fieldValue;
		}

		#endregion

        #region Clear

		/// <summary>
		/// Resets the value of all local variables.
		/// </summary>
		public void Clear()
		{
			// These assignments go through the setters and so may raise change flags. That is why
			// ClearChangedFlags runs afterwards, leaving the object looking freshly created.
			ChatMessageID = 0;
			ChatID = 0;
			UserID = 0;
			DateSubmittedUTC = DateTime.MinValue;
			ChatSenderType = 0;
			TextSubmitted = string.Empty;
			ViewRestriction = 0;
			IsHTML = false;


			ClearChangedFlags();
			// Marks the object as new, so the next Save inserts a fresh row instead of updating
			// the old one.
			IsNewRow = true;
		}

		/// <summary>
		/// Resets all change flags for the fields on this object.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_ChatMessageID = false;
			changeFlag_ChatID = false;
			changeFlag_UserID = false;
			changeFlag_DateSubmittedUTC = false;
			changeFlag_ChatSenderType = false;
			changeFlag_TextSubmitted = false;
			changeFlag_ViewRestriction = false;
			changeFlag_IsHTML = false;
		}

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds no parameters. Otherwise each parameter is added to the command in
			// the order given.
			if (ps == null) return;

			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}

		#endregion

        #region Delete

		/// <summary>
		/// Deletes the ChatMessage with the given ID from the database.
		/// </summary>
		protected static void Delete(long ChatMessageID_In)
        {
            // The delete runs through DataLayerShortcut with a SqlParameter, whatever the
            // configured database type. Unlike Save and Load, it runs outside a
            // DataLayerImpersonate scope.
            var args = new[]{new SqlParameter("@chatmessageid", ChatMessageID_In)};
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ChatMessageID=@chatmessageid", args);
		}

        #endregion

		#region Save

		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				// If the type is neither SqlServer nor MySQLDirect, nothing is written, but the
				// change flags below are still cleared.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Save_MySQLDirect();
						break;
				}
				// This runs only after the chosen save returns. If the save throws, the flags and
				// IsNewRow keep their earlier values.
				ClearChangedFlags();
			}
		}

		/// <summary>
		/// Saves this instance back to the database.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				// The insert and the Scope_Identity select run in one batch, so the reader returns
				// the key generated by this insert. Scope_Identity returns a decimal, which is why
				// the value is parsed from its string form. A UserID of 0 is written as NULL,
				// matching FillRow, which reads NULL back as 0.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([ChatID], [UserID], [DateSubmittedUTC], [ChatSenderType], [TextSubmitted], [ViewRestriction], [IsHTML]) values (@ChatID, @UserID, @DateSubmittedUTC, @ChatSenderType, @TextSubmitted, @ViewRestriction, @IsHTML);  select Scope_Identity() as ChatMessageID;", new SqlParameter("@ChatID", ChatID), (UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)), new SqlParameter("@DateSubmittedUTC", DateSubmittedUTC), new SqlParameter("@ChatSenderType", ChatSenderType), new SqlParameter("@TextSubmitted", TextSubmitted), new SqlParameter("@ViewRestriction", ViewRestriction), new SqlParameter("@IsHTML", IsHTML)))
				{
					reader.Read();
					ChatMessageID = long.Parse(reader["ChatMessageID"].ToString());
				}
				// From now on, Save on this object issues an update against the new ChatMessageID.
				IsNewRow = false;
				return;
			}
			// Every column is rewritten, keyed by ChatMessageID. The number of affected rows is
			// not checked, so an ID that matches no row saves nothing without raising an error.
			SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [ChatID]=@ChatID, [UserID]=@UserID, [DateSubmittedUTC]=@DateSubmittedUTC, [ChatSenderType]=@ChatSenderType, [TextSubmitted]=@TextSubmitted, [ViewRestriction]=@ViewRestriction, [IsHTML]=@IsHTML where [ChatMessageID] = @ChatMessageID", new SqlParameter("@ChatID", ChatID), (UserID == 0 ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)), new SqlParameter("@DateSubmittedUTC", DateSubmittedUTC), new SqlParameter("@ChatSenderType", ChatSenderType), new SqlParameter("@TextSubmitted", TextSubmitted), new SqlParameter("@ViewRestriction", ViewRestriction), new SqlParameter("@IsHTML", IsHTML), new SqlParameter("@ChatMessageID", ChatMessageID));
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// The lock on the shared settings object lets only one insert at a time in
					// this process run this block, covering both the insert and the InsertId read
					// that follows.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (ChatID, UserID, DateSubmittedUTC, ChatSenderType, TextSubmitted, ViewRestriction, IsHTML) values (@ChatID, @UserID, @DateSubmittedUTC, @ChatSenderType, @TextSubmitted, @ViewRestriction, @IsHTML)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@ChatID", ChatID);
                        if (UserID == 0) cmd.Parameters.Add("@UserID", DBNull.Value); else cmd.Parameters.Add("@UserID", UserID);
						cmd.Parameters.Add("@DateSubmittedUTC", DateSubmittedUTC);
						cmd.Parameters.Add("@ChatSenderType", ChatSenderType);
						cmd.Parameters.Add("@TextSubmitted", TextSubmitted);
						cmd.Parameters.Add("@ViewRestriction", ViewRestriction);
						// The boolean is sent as 1 or 0.
						cmd.Parameters.Add("@IsHTML", IsHTML ? 1 : 0);
						cmd.ExecuteNonQuery();
						// InsertId is read from the same command that ran the insert, so it
						// belongs to this row.
						ChatMessageID = Convert.ToInt64(cmd.InsertId);
					}
					// This is reached only when the insert succeeded. An exception skips it, so
					// IsNewRow stays true.
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set ChatID=@ChatID, UserID=@UserID, DateSubmittedUTC=@DateSubmittedUTC, ChatSenderType=@ChatSenderType, TextSubmitted=@TextSubmitted, ViewRestriction=@ViewRestriction, IsHTML=@IsHTML where ChatMessageID = @ChatMessageID", conn);
					cmd.CommandType = CommandType.Text;
					// Parameters are matched by name, so their order differing from the statement
					// text does not matter.
					cmd.Parameters.Add("@ChatMessageID", ChatMessageID);
					cmd.Parameters.Add("@ChatID", ChatID);
                    if (UserID == 0) cmd.Parameters.Add("@UserID", DBNull.Value); else cmd.Parameters.Add("@UserID", UserID);
					cmd.Parameters.Add("@DateSubmittedUTC", DateSubmittedUTC);
					cmd.Parameters.Add("@ChatSenderType", ChatSenderType);
					cmd.Parameters.Add("@TextSubmitted", TextSubmitted);
					cmd.Parameters.Add("@ViewRestriction", ViewRestriction);
					cmd.Parameters.Add("@IsHTML", IsHTML ? 1 : 0);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The finally block disposes the command and closes the connection whether the
				// statement succeeds or throws.
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
		}

		#endregion

		#region Load

		/// <summary>
		/// Returns false when no row has the ID or the database type matches neither case. Change
		/// flags are cleared in every case.
		/// </summary>
		private bool Load(long ChatMessageID_In)
		{
			bool ret = false;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = Load_SQL(ChatMessageID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = Load_MySQLDirect(ChatMessageID_In);
						break;
				}
			}
			ClearChangedFlags();
			return ret;
		}

		/// <summary>
		/// Loads an instance of the ChatMessage class from the database.
		/// </summary>
		private bool Load_SQL(long ChatMessageID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [ChatMessageID] = @ChatMessageID", new SqlParameter("@ChatMessageID", ChatMessageID_In)))
			{
				// When no row is found the method returns before Clear, so a miss leaves the
				// object's current values untouched.
				if (!reader.Read()) return false;
				Clear();
				FillRow(reader);
			}
			return true;
		}

		private bool Load_MySQLDirect(long ChatMessageID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where ChatMessageID = @ChatMessageID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@ChatMessageID", ChatMessageID_In));
				reader = cmd.ExecuteReader();

				// An early return here still runs the finally block, which releases the reader,
				// command and connection.
				if (reader == null || !reader.Read()) return false;
				Clear();
				FillRow(reader);
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) { cmd.Dispose(); }
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
			return true;
		}

		#region GetByChatMessageID
		/// <summary>
		/// Gets an instance of the ChatMessage class.
		/// </summary>
		public static ChatMessageEntity Get(long ChatMessageID_In)
		{
			ChatMessageEntity retItem = new ChatMessageEntity();
			// Null tells the caller that no row has the given ID.
			if (!retItem.Load(ChatMessageID_In)) retItem = null;
			return retItem;
		}

		/// <summary>
		/// Gets the ChatMessage instance with the given ID.
		/// </summary>
		public static ChatMessageEntity GetByChatMessageID(long ChatMessageID_In) 
		{
			// Goes through GetItemFromQuery, so on MySQL the query and SqlParameter are converted.
			// It returns the first matching row, or null.
			return ChatMessageEntity.GetItemFromQuery("select * from " + TableName + " where ChatMessageID = @id", new SqlParameter("@id", ChatMessageID_In));
		}

		#endregion

		/// <summary>
		/// Workhorse method for filling this object's member variables.
		/// </summary>
		public void FillRow(IDataReader reader)
        {
			// The MySQL branch maps each NULL to the field's default. It uses Convert so that any
			// numeric type the provider returns is accepted.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object objValue;

				objValue = reader["ChatMessageID"];
				if (objValue == DBNull.Value)
					ChatMessageID = 0;
				else
					ChatMessageID = Convert.ToInt64(objValue);

				objValue = reader["ChatID"];
				if (objValue == DBNull.Value)
					ChatID = 0;
				else
					ChatID = Convert.ToInt32(objValue);

				objValue = reader["UserID"];
				if (objValue == DBNull.Value)
					UserID = 0;
				else
					UserID = Convert.ToInt32(objValue);

				objValue = reader["DateSubmittedUTC"];
				if (objValue == DBNull.Value)
					DateSubmittedUTC = DateTime.MinValue;
				else
					DateSubmittedUTC = (DateTime)objValue;

				objValue = reader["ChatSenderType"];
				if (objValue == DBNull.Value)
					ChatSenderType = 0;
				else
					ChatSenderType = Convert.ToInt32(objValue);

				objValue = reader["TextSubmitted"];
				if (objValue == DBNull.Value)
					TextSubmitted = string.Empty;
				else
					TextSubmitted = objValue.ToString();

				objValue = reader["ViewRestriction"];
				if (objValue == DBNull.Value)
					ViewRestriction = 0;
				else
					ViewRestriction = Convert.ToInt32(objValue);

				objValue = reader["IsHTML"];
				if (objValue == DBNull.Value)
					IsHTML = false;
				else
					IsHTML = Convert.ToBoolean(objValue);
			}
			else
			{
				// The SQL Server branch uses unboxing casts. These need the column's exact CLR
				// type, for example Int64 for ChatMessageID, and they throw on DBNull. UserID is
				// the only column here that tolerates NULL.
				ChatMessageID = (long)reader["ChatMessageID"];
				ChatID = (int)reader["ChatID"];
			
				object objValue;
				objValue = reader["UserID"];
				if (objValue == DBNull.Value)
					UserID = 0;
				else
					UserID = (int)objValue;
				
					DateSubmittedUTC = (DateTime)reader["DateSubmittedUTC"];
				ChatSenderType = (int)reader["ChatSenderType"];
				TextSubmitted = (string)reader["TextSubmitted"];
				ViewRestriction = (int)reader["ViewRestriction"];
				IsHTML = Convert.ToBoolean(reader["IsHTML"]);
			}

			// A filled object counts as existing, so Save will update it. Flags are cleared
			// because the setters above just raised them.
			IsNewRow = false;
			ClearChangedFlags();
		}

		#region GetList*
		public static List<ChatMessageEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<ChatMessageEntity> result;
			using (new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect, including unrecognised ones, uses the SQL
				// Server path.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) result = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else result = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			return result;
		}

		public static List<ChatMessageEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatMessageEntity> tmp = new List<ChatMessageEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					ChatMessageEntity item = new ChatMessageEntity();
					item.FillRow(reader);
					foreach (string s in extras)
					{
						// The indexer throws if the query did not return a column named s. A NULL
						// column value is stored as DBNull.Value, not as null.
						item.htExtras[s] = reader[s];
					}
					tmp.Add(item);
				}
			}
			return tmp;
		}

		public static List<ChatMessageEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatMessageEntity> result = new List<ChatMessageEntity>();

			// Produces the MySQL query text and MySqlParameters used below from the SQL
			// Server-style query and parameters.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(data.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, data.parameters);
				reader = cmd.ExecuteReader();

				// One new entity is filled per row, so an empty result yields an empty list, never
				// null.
				while (reader.Read())
				{
						ChatMessageEntity item = new ChatMessageEntity();
						item.FillRow(reader);
						foreach (string s in extras)
						{
							item.htExtras[s] = reader[s];
						}
						result.Add(item);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) { cmd.Dispose(); }
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return result;
		}

		public static List<ChatMessageEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatMessageEntity> result;
			using (new DataLayerImpersonate())
			{
				// Unknown types fall back to the SQL Server path, matching GetListFromQuery.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						result = GetListFromQuery_SQL(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						result = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						result = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return result;
		}

		public static ChatMessageEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Every matching row is materialised and only the first is returned. An unknown type
			// leaves the list empty, so the method returns null.
			List<ChatMessageEntity> list = new List<ChatMessageEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						list = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			if (list.Count == 0) return null;
			return list[0];
		}

		/// <summary>
		/// Gets all ChatMessage instances.
		/// </summary>
		public static List<ChatMessageEntity> GetAll() 
		{
			// Passing null means no order by clause is added.
			return ChatMessageEntity.GetAll(null);
		}

        public static List<ChatMessageEntity> GetAll(string orderby)
        {
            string orderbyClause = "";
            // The orderby text is appended to the query exactly as given.
            if (!string.IsNullOrEmpty(orderby)) orderbyClause = " order by " + orderby;
            return ChatMessageEntity.GetListFromQuery("select * from " + TableName + orderbyClause);
        }

        #region GetDictionary
        public static Dictionary<Int64, ChatMessageEntity> GetDictionary()
        {
            Dictionary<Int64, ChatMessageEntity> dict = new Dictionary<Int64, ChatMessageEntity>();
            List<ChatMessageEntity> all = GetAll();
            foreach (ChatMessageEntity r in all)
            {
                // If two rows share an ID, the later one replaces the earlier one.
                dict[r.ChatMessageID] = r;
            }
            return dict;
        }
        #endregion

		public static List<ChatMessageEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based. For example, pageindex 2 with pagesize 10 gives skip 20 and
			// take 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<ChatMessageEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
			{
				// An ordering is required, both for the ranged query and for the in-memory
				// fallback to slice a stable sequence.
				throw new ArgumentException("orderby is required");
			}

			List<SqlParameter> listOfParms = new List<SqlParameter>(parms);
			StringBuilder query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);

			// A non-empty result means the database pages the rows itself. A separate count query
			// with the same where clause and parameters then fills totalItems. An empty result
			// falls through to fetching every row and slicing in memory.
			string newQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(newQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), listOfParms.ToArray());
				return GetListFromQuery(newQuery, listOfParms.ToArray());
			}

			query.Length = 0;
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby)) query.AppendFormat("order by {0} ", orderby);

			List<ChatMessageEntity> list = new List<ChatMessageEntity>(GetListFromQuery(query.ToString(), listOfParms.ToArray()));
			int start_index = skip;
			// For example, with 25 rows, skip 20 and take 10 give items_to_get = min(10, 5) = 5
			// and totalItems = 25. A skip of 30 returns an empty list and leaves totalItems at 0.
			if (start_index >= list.Count) return new List<ChatMessageEntity>();
			int items_to_get = Math.Min(take, list.Count - start_index);
			List<ChatMessageEntity> realList = new List<ChatMessageEntity>();
			realList.AddRange(list.GetRange(start_index, items_to_get));
			totalItems = list.Count;
			return realList;
		}

		#region GetByChatID
		/// <summary>
		/// Gets a collection of ChatMessage instances for the given chat.
		/// </summary>
		public static List<ChatMessageEntity> GetByChatID(int ChatID_In) 
		{
			// The chat ID is bound as a parameter named @id. On MySQL it is converted in
			// GetListFromQuery_MySQLDirect.
			return ChatMessageEntity.GetListFromQuery("select * from " + TableName + " where ChatID = @id", new SqlParameter("@id", ChatID_In));
		}

		/// <summary>
		/// Gets a collection of ChatMessage instances for the given chat.
		/// </summary>
		public static List<ChatMessageEntity> GetByChatID(int ChatID_In, string orderBy) 
		{
			// orderBy is appended verbatim after "order by", so it must be a valid ordering clause
			// for the configured database.
			return ChatMessageEntity.GetListFromQuery("select * from " + TableName + " where ChatID = @id order by " + orderBy, new SqlParameter("@id", ChatID_In));
		}

		#endregion

		#region GetByUserID
		/// <summary>
		/// Gets a collection of ChatMessage instances for the given user.
		/// </summary>
		public static List<ChatMessageEntity> GetByUserID(int UserID_In) 
		{
			// The user ID is bound as @id. Rows whose UserID column is NULL never match, including
			// a lookup for 0.
			return ChatMessageEntity.GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
		}

		/// <summary>
		/// Gets a collection of ChatMessage instances for the given user.
		/// </summary>
		public static List<ChatMessageEntity> GetByUserID(int UserID_In, string orderBy) 
		{
			// orderBy is appended verbatim, as in the ChatID overload.
			return ChatMessageEntity.GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
		}

		#endregion

        #endregion

		#endregion
	}

	#pragma warning restore 1591,0168,0219
}
