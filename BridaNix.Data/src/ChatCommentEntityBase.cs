using System;
using System.Data;
using System.Data.SqlClient;
using CoreLab.MySql;
using System.Text;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;

namespace BridaNix.Data
{
	/// <summary>
	/// Table ST_ChatComments - this is ChatComment DTO entity base layer
	/// </summary>
	/// <remarks>
	/// For each table in the database, there is a DTO entity base that provides property access to the database
	/// fields, has some functions that can fill itself from the database, or persist itself if necessary.
	/// To make use of this class, see the class ChatCommentEntity, which provides an easy, standard, instantiable
	/// entity that inherits from this class.
	/// </remarks>
	[Serializable]
	public class ChatCommentEntityBase : EntityBase
	{

		/// <summary>
		/// Constant that can be used in comparing the PK of uninitialized entities, or for setting the PK to a DB-null value
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// Get the table name
		/// </summary>
		public static string TableName
		{
			get
			{
				// SQL Server gets a schema-qualified, bracketed name, and other backends get the
				// bare prefixed name. Every statement in this class splices this text into its
				// SQL, so the form must suit the backend that runs the statement.
				if (DataLayerGenerator_Settings.IsSqlServer) return "[dbo].[" + Constants.DBPrefix + "ChatComments]"; else return Constants.DBPrefix + "ChatComments";
			}
		}

		#region Entity Instance Field Variables
		/// <summary>
		/// field qualifying if the comment is a new row
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Contains Custom Field Information
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Internal representation of the ChatCommentID property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatCommentID;
		/// <summary>
		/// Internal flag helping to determine that the ChatCommentID property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatCommentID = false;
		/// <summary>
		/// Internal representation of the CommentTypeID property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CommentTypeID;
		/// <summary>
		/// Internal flag helping to determine that the CommentTypeID property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CommentTypeID = false;
		/// <summary>
		/// Internal representation of the ChatID property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatID;
		/// <summary>
		/// Internal flag helping to determine that the ChatID property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatID = false;
		/// <summary>
		/// Internal representation of the UserID property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID;
		/// <summary>
		/// Internal flag helping to determine that the UserID property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID = false;
		/// <summary>
		/// Internal representation of the DateEnteredUTC property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateEnteredUTC = DateTime.MinValue;
		/// <summary>
		/// Internal flag helping to determine that the DateEnteredUTC property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateEnteredUTC = false;
		/// <summary>
		/// Internal representation of the CommentText property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _CommentText = String.Empty;
		/// <summary>
		/// Internal flag helping to determine that the CommentText property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_CommentText = false;
		/// <summary>
		/// Internal representation of the IsIndexed property
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsIndexed;
		/// <summary>
		/// Internal flag helping to determine that the IsIndexed property changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsIndexed = false;
		#endregion


		/// <summary>
		/// The ChatCommentID property is the entity identifier
		/// </summary>
		public int ChatCommentID { 
			[DebuggerStepThrough]
			get
			{
				return _ChatCommentID;
			}
			[DebuggerStepThrough]
			set
			{
				// The flag is set only when the value differs, and nothing here resets it.
				// Changing a value and then changing it back still leaves it flagged until
				// ClearChangedFlags runs.
				if (value != this._ChatCommentID) changeFlag_ChatCommentID = true;
				_ChatCommentID = value;
			}
		}


		/// <summary>
		/// The CommentTypeID property maps to the database column CommentTypeID
		/// </summary>
		public int CommentTypeID
		{ 
			[DebuggerStepThrough]
			get
			{
				return _CommentTypeID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._CommentTypeID) changeFlag_CommentTypeID = true;
				_CommentTypeID = value;
			}
		}


		/// <summary>
		/// The ChatID property maps to the database column ChatID
		/// </summary>
		public int ChatID
		{ 
			[DebuggerStepThrough]
			get
			{
				return _ChatID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._ChatID) changeFlag_ChatID = true;
				_ChatID = value;
			}
		}


		/// <summary>
		/// The UserID property maps to the database column UserID
		/// </summary>
		public int UserID
		{ 
			[DebuggerStepThrough]
			get
			{
				return _UserID;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._UserID) changeFlag_UserID = true;
				_UserID = value;
			}
		}


		/// <summary>
		/// The DateEnteredUTC property maps to the database column DateEnteredUTC
		/// </summary>
		public DateTime DateEnteredUTC
		{ 
			[DebuggerStepThrough]
			get
			{
				return _DateEnteredUTC;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._DateEnteredUTC) changeFlag_DateEnteredUTC = true;
				_DateEnteredUTC = value;
			}
		}


		/// <summary>
		/// The CommentText property maps to the database column CommentText
		/// </summary>
		public string CommentText
		{ 
			[DebuggerStepThrough]
			get
			{
				return _CommentText;
			}
			[DebuggerStepThrough]
			set
			{
				// String != compares by value. Once the flag is set, the comparison is skipped.
				// Assigning null while the field holds String.Empty counts as a change.
				if (!changeFlag_CommentText && value != this._CommentText) changeFlag_CommentText = true;
				_CommentText = value;
			}
		}


		/// <summary>
		/// The IsIndexed property maps to the database column IsIndexed
		/// </summary>
		public bool IsIndexed
		{ 
			[DebuggerStepThrough]
			get
			{
				return _IsIndexed;
			}
			[DebuggerStepThrough]
			set
			{
				if (value != this._IsIndexed) changeFlag_IsIndexed = true;
				_IsIndexed = value;
			}
		}


		#region Methods

		/// <summary>
		/// Gets formatted column names
		/// </summary>
		/// <example>.Name, .RoleType</example>
		/// <param name="tableNameToUse">Table name to use</param>
		/// <returns>A generated string</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// get prefix
			string prefix = string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".";
			// Column order follows the property order. For example, "c" yields
			// "c.[ChatCommentID],c.[CommentTypeID],..." and null or "" yields the bare bracketed
			// names. Brackets are SQL Server quoting.
			return string.Format("{0}[ChatCommentID],{0}[CommentTypeID],{0}[ChatID],{0}[UserID],{0}[DateEnteredUTC],{0}[CommentText],{0}[IsIndexed]", prefix);
		}

		/// <summary>
		/// Supports the enity framework. No need to invoke this method.
		/// </summary>
		/// <example>MyEntity ent = ...  Object extraField = ent.GetCustomField("extraField");</example>
		/// <param name="fieldName">Custom field name</param>
		/// <returns>Value for custom field name requested</returns>
		public object GetCustomField(string fieldName)
		{
			object fieldValue;
			// An unknown name leaves fieldValue null, so the method returns null instead of
			// throwing. Lookup ignores case because htExtras uses an OrdinalIgnoreCase comparer.
			htExtras.TryGetValue(fieldName, out fieldValue);
			return fieldValue;
		}

		/// <summary>
		/// Supports the entity framework. No need to invoke this method.
		/// </summary>
		/// <example>MyEntity ent = ...  ent.AddCustomField("extraField", "sweet stuff");</example>
		/// <param name="fieldName">Custom field name</param>
		/// <param name="fieldValue">Custom field value</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites any existing entry. Names that differ only in case address
			// the same entry.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Will set the class to it's original uninitialized state.
		/// </summary>
		public void Clear()
		{

			// These assignments go through the setters, which can raise change flags. That is why
			// the flags are cleared only after all of them.
			this.ChatCommentID = 0;
			this.CommentTypeID = 0;
			this.ChatID = 0;
			this.UserID = 0;
			this.DateEnteredUTC = System.DateTime.MinValue;
			this.CommentText = String.Empty;
			this.IsIndexed = false;
			ClearChangedFlags();
			// Resetting to a new row makes the next Save insert instead of update.
			IsNewRow = true;
		}

		/// <summary>
		/// Will clear the flags that track which properties have been changed.
		/// </summary>
		public void ClearChangedFlags()
		{
			this.changeFlag_ChatCommentID = false;
			this.changeFlag_CommentTypeID = false;
			this.changeFlag_ChatID = false;
			this.changeFlag_UserID = false;
			this.changeFlag_DateEnteredUTC = false;
			this.changeFlag_CommentText = false;
			this.changeFlag_IsIndexed = false;
		}

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array adds no parameters.
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		/// <summary>
		/// This method deletes the specified ChatComment from the database.
		/// </summary>
		/// <param name="ChatCommentID_In">The primary key field value</param>
		protected static void Delete(int ChatCommentID_In)
		{
			SqlParameter[] parms = new SqlParameter[] { 
					new SqlParameter("@chatcommentid", ChatCommentID_In)};
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + @" where ChatCommentID=@chatcommentid", parms);
		}

		/// <summary>
		/// This method saves any changes to this instance to te database. If the ChatCommentID field is
		/// null, then a new row is inserted into the database.
		/// </summary>
		public virtual void Save()
		{
            // The backend-specific save runs inside the impersonation scope. Flags are cleared
            // only if it returns without throwing, so a failed save keeps them. If the type
            // matches neither case, no statement runs and the flags are still cleared.
            using (var datalayerimpersonate = new DataLayerImpersonate())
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
                ClearChangedFlags();
            }
		}

		protected void Save_SQL()
		{
			// IsNewRow alone decides between insert and update, not ChatCommentID. An entity with
			// an ID set but IsNewRow true is inserted again.
			if (IsNewRow)
			{
				SqlParameter[] parms = new SqlParameter[] { 
					new SqlParameter("@CommentTypeID", CommentTypeID),
					new SqlParameter("@ChatID", ChatID),
					new SqlParameter("@UserID", UserID),
					new SqlParameter("@DateEnteredUTC", DateEnteredUTC),
					new SqlParameter("@CommentText", CommentText),
					new SqlParameter("@IsIndexed", IsIndexed)};
				// The insert and Scope_Identity() run in one batch, so the identity read belongs
				// to this insert. Scope_Identity() returns a numeric, not an int, so the value is
				// parsed from its text.
				using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + @" ([CommentTypeID], [ChatID], [UserID], [DateEnteredUTC], [CommentText], [IsIndexed]) values (@CommentTypeID, @ChatID, @UserID, @DateEnteredUTC, @CommentText, @IsIndexed);  select Scope_Identity() as ChatCommentID;", parms))
				{
					rdr.Read();
					ChatCommentID = Int32.Parse(rdr["ChatCommentID"].ToString());
				}
				// IsNewRow flips only after the new ID is stored. An exception above leaves the
				// entity marked as new.
				this.IsNewRow = false;
			}
			else
			{
				SqlParameter[] parms = new SqlParameter[] { 
					new SqlParameter("@CommentTypeID", CommentTypeID),
					new SqlParameter("@ChatID", ChatID),
					new SqlParameter("@UserID", UserID),
					new SqlParameter("@DateEnteredUTC", DateEnteredUTC),
					new SqlParameter("@CommentText", CommentText),
					new SqlParameter("@IsIndexed", IsIndexed),
					new SqlParameter("@ChatCommentID", ChatCommentID)};
				// Every column is written from the current values, whatever the change flags say.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + @" set [CommentTypeID]=@CommentTypeID, [ChatID]=@ChatID, [UserID]=@UserID, [DateEnteredUTC]=@DateEnteredUTC, [CommentText]=@CommentText, [IsIndexed]=@IsIndexed where [ChatCommentID] = @ChatCommentID", parms);
			}
		}
		protected void Save_MySQLDirect()
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// The insert and the InsertId read share one connection, and the lock keeps
					// other saves in this process from running between them.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						
						cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						cn.Open();
						cmd = new MySqlCommand(@"insert into " + TableName + @" (CommentTypeID, ChatID, UserID, DateEnteredUTC, CommentText, IsIndexed) values (@CommentTypeID, @ChatID, @UserID, @DateEnteredUTC, @CommentText, @IsIndexed)", cn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@CommentTypeID", this.CommentTypeID);
						cmd.Parameters.Add("@ChatID", this.ChatID);
						cmd.Parameters.Add("@UserID", this.UserID);
						cmd.Parameters.Add("@DateEnteredUTC", this.DateEnteredUTC);
						cmd.Parameters.Add("@CommentText", this.CommentText);
						// The bool is sent as 1 or 0.
						cmd.Parameters.Add("@IsIndexed", (this.IsIndexed) ? 1 : 0);
						cmd.ExecuteNonQuery();
						ChatCommentID = Convert.ToInt32(cmd.InsertId);
					}
                    // This is reached only if the insert and the ID read succeeded.
                    IsNewRow = false;
				}
				else
				{
					
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();
					cmd = new MySqlCommand(@"update " + TableName + @" set CommentTypeID=@CommentTypeID, ChatID=@ChatID, UserID=@UserID, DateEnteredUTC=@DateEnteredUTC, CommentText=@CommentText, IsIndexed=@IsIndexed where ChatCommentID = @ChatCommentID", cn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@ChatCommentID", this.ChatCommentID);
					cmd.Parameters.Add("@CommentTypeID", this.CommentTypeID);
					cmd.Parameters.Add("@ChatID", this.ChatID);
					cmd.Parameters.Add("@UserID", this.UserID);
					cmd.Parameters.Add("@DateEnteredUTC", this.DateEnteredUTC);
					cmd.Parameters.Add("@CommentText", this.CommentText);
					cmd.Parameters.Add("@IsIndexed", (this.IsIndexed) ? 1 : 0);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs on success, on an early return and on an exception. The command is disposed
				// before its connection is closed.
				if (cmd != null) cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}
		}


		/// <summary>
		/// This method loads an instance's data based on the primary key(s)
		/// It will return true if load is successful or false if no data found.
		/// </summary>
		/// <param name="ChatCommentID_In">The primary key</param>
		/// <returns>A value indicating if load was successful or not</returns>
		private bool Load(int ChatCommentID_In)
		{
			bool returnValue = false;
            using (var datalayerimpersonate = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        returnValue = Load_SQL(ChatCommentID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        returnValue = Load_MySQLDirect(ChatCommentID_In);
                        break;
                }
            }
			// Flags are cleared even when no row was found. In that case the fields keep their
			// earlier values, because Clear was never reached.
			ClearChangedFlags();
			return returnValue;
		}
		private bool Load_SQL(int ChatCommentID_In)
		{
			SqlParameter[] parms = new SqlParameter[] { 
					new SqlParameter("@ChatCommentID", ChatCommentID_In)};
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"select * from " + TableName + " where [ChatCommentID] = @ChatCommentID", parms))
			{
				// With no matching row, the method returns before Clear, so the entity is left
				// untouched.
				if (!reader.Read()) return (false);
				// Clear sets IsNewRow back to true, and FillRow then sets it to false, so the
				// entity ends as an existing row.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		private bool Load_MySQLDirect(int ChatCommentID_In)
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(@"select * from " + TableName + @" where ChatCommentID = @ChatCommentID", cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@ChatCommentID", ChatCommentID_In));
				rdr = cmd.ExecuteReader();
				// Returning here still runs the finally block, which closes the reader and the
				// connection.
				if (rdr == null || !rdr.Read()) return false;
				Clear();
				FillRow(rdr);
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}

			return true;
		}

		/// <summary>
		/// Loads the entity from the database by the PK of the table
		/// </summary>
		/// <param name="ChatCommentID_In">The primary key</param>
		/// <returns>A new ChatCommentEntity item</returns>
		public static ChatCommentEntity Get(int ChatCommentID_In)
		{
			// Load is private, so this is how callers load by key. A missing row yields null, not
			// an empty entity.
			ChatCommentEntity rval = new ChatCommentEntity();
			if (!rval.Load(ChatCommentID_In))
				rval = null;
			return rval;
		}
		/// <summary>
		/// Returns the ChatComment object matching the ChatCommentID field
		/// </summary>
		public static ChatCommentEntity GetByChatCommentID(int ChatCommentID_In)
		{
			string s;
			s = "select * from " + TableName + " where ChatCommentID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = ChatCommentID_In;

			// A SqlParameter is used on both backends. The MySQL path rewrites query and
			// parameters before running them. Only the first matching row is returned, or null.
			return GetItemFromQuery(s, new SqlParameter[] { p });
		}

		/// <summary>
		/// Fills the current entity from a data reader
		/// </summary>
		/// <param name="reader">A data reader pointing to a valid record from the database</param>
		public void FillRow(IDataReader reader)
		{
			// The MySQL branch maps DB nulls to 0, MinValue, empty or false, and uses Convert so
			// any integer type the provider returns is accepted. The SQL Server branch casts
			// directly, so a NULL column throws InvalidCastException there.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object tmp = (reader)["ChatCommentID"];
				if (tmp == DBNull.Value) ChatCommentID = DBNOKEY;
				else ChatCommentID = Convert.ToInt32(tmp);
				tmp = (reader)["CommentTypeID"];
				if (tmp == DBNull.Value) CommentTypeID = DBNOKEY;
				else CommentTypeID = Convert.ToInt32(tmp);
				tmp = (reader)["ChatID"];
				if (tmp == DBNull.Value) ChatID = DBNOKEY;
				else ChatID = Convert.ToInt32(tmp);
				tmp = (reader)["UserID"];
				if (tmp == DBNull.Value) UserID = DBNOKEY;
				else UserID = Convert.ToInt32(tmp);
				tmp = (reader)["DateEnteredUTC"];
				if (tmp == DBNull.Value) DateEnteredUTC = DateTime.MinValue;
				else DateEnteredUTC = (DateTime)tmp;
				tmp = (reader)["CommentText"];
				if (tmp == DBNull.Value) CommentText = String.Empty;
				else CommentText = tmp.ToString();
				tmp = (reader)["IsIndexed"];
				if (tmp == DBNull.Value) IsIndexed = false;
				else IsIndexed = Convert.ToBoolean(tmp);
			}
			else
			{
				ChatCommentID = (int)(reader)["ChatCommentID"];
				CommentTypeID = (int)(reader)["CommentTypeID"];
				ChatID = (int)(reader)["ChatID"];
				UserID = (int)(reader)["UserID"];
				DateEnteredUTC = (DateTime)(reader)["DateEnteredUTC"];
				CommentText = (string)(reader)["CommentText"];
				IsIndexed = Convert.ToBoolean((reader)["IsIndexed"]);
			}

			// A row read from the database is an existing row, so the next Save updates it. The
			// setters above raised flags, and those are cleared here.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Returns a collection of ChatCommentEntity objects matching on the specified query and parameters
		/// </summary>
		/// <param name="query">SQL filter</param>
		/// <param name="parameters">SqlParameter array</param>
		/// <returns>A generic list of ChatCommentEntity objects</returns>
		public static List<ChatCommentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<ChatCommentEntity> rval;
            using (var datalayerimpersonate = new DataLayerImpersonate())
            {
                // Any setting other than MySQLDirect takes the SQL Server path.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    rval = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    rval = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
			return rval;
		}
		/// <summary>
		/// Returns a collection of ChatCommentEntity objects matching on the specified query and parameters
		/// </summary>
		/// <param name="query">SQL filter</param>
		/// <param name="extras">Fields in the reader to add to the item as a custom value</param>
		/// <param name="parameters">SqlParameter array</param>
		/// <returns>A generic list of ChatCommentEntity objects</returns>
		public static List<ChatCommentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatCommentEntity> ary = new List<ChatCommentEntity>();

			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					ChatCommentEntity ent = new ChatCommentEntity();
					ent.FillRow(reader);
					// Extra columns are copied after FillRow. Each name must exist in the result
					// set, or the reader indexer throws.
					foreach (string extraVar in extras)
						ent.htExtras[extraVar] = reader[extraVar];
					ary.Add(ent);
				}
			}
			return ary;
		}
		/// <summary>
		/// Returns a collection of ChatCommentEntity objects matching on the specified query and parameters
		/// </summary>
		/// <param name="query">SQL filter</param>
		/// <param name="extras">Fields in the reader to add to the item as a custom value</param>
		/// <param name="parameters">SqlParameter array</param>
		/// <returns>A generic list of ChatCommentEntity objects</returns>
		public static List<ChatCommentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatCommentEntity> ary = new List<ChatCommentEntity>();
			// Callers always pass SqlParameter objects. They are converted, together with the
			// query text, into the MySQL form before the connection opens.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(convertedData.query, cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					ChatCommentEntity ent = new ChatCommentEntity();
					ent.FillRow(rdr);
					foreach (string extraVar in extras)
						ent.htExtras[extraVar] = rdr[extraVar];
					ary.Add(ent);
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
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}

			return ary;
		}

		/// <summary>
		/// Returns a collection of ChatCommentEntity objects matching on the query and parameters supplied
		/// This method also places any extra fields into your given objects into the htExtras collection
		/// </summary>
		/// <param name="query">SQL filter</param>
		/// <param name="extras">Fields in the reader to add to the item as a custom value</param>
		/// <param name="parameters">SqlParameter array</param>
		/// <returns>A generic list of ChatCommentEntity objects</returns>
		public static List<ChatCommentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatCommentEntity> rval;
            using (var datalayerimpersonate = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        rval = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        rval = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
			}
			return rval;
		}

		/// <summary>
		/// Returns an item matching on the specified query and parameters
		/// </summary>
		/// <param name="query">SQL filter</param>
		/// <param name="parameters">SqlParameter array</param>
		/// <returns>A new ChatCommentEntity object</returns>
		public static ChatCommentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<ChatCommentEntity> items = new List<ChatCommentEntity>();
            using (var datalayerimpersonate = new DataLayerImpersonate())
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
			// All matching rows are materialised. An empty result returns null.
			return (items.Count == 0) ? null : items[0];
		}
		/// <summary>
		/// Gets every data row. Equal to GetAll(null)
		/// </summary>
		/// <returns>Generic list containing a Data layer entity for each row in the table.</returns>
		public static List<ChatCommentEntity> GetAll()
		{
			return GetAll(null);
		}
		/// <summary>
		/// Gets every row sorted by orderby
		/// </summary>
		/// <example>orderby: LastName ASC, FirstName DESC</example>
		/// <returns>Generic list containing a Data layer entity for each row in the table.</returns>
		public static List<ChatCommentEntity> GetAll(string orderby)
		{
			string orderByString = "";
			if (!String.IsNullOrEmpty(orderby))
				orderByString = " order by " + orderby;
			// orderby is appended as written. Null or empty adds no ordering.
			return GetListFromQuery("select * from " + TableName + orderByString);
		}

		/// <summary>
		/// Returns a dictionary of all of the rows in the underlying table.
		/// </summary>
		/// <returns>A generic dictionary of ChatCommentEntity objects</returns>
		public static Dictionary<int, ChatCommentEntity> GetDictionary()
		{
			Dictionary<int, ChatCommentEntity> dct = new Dictionary<int, ChatCommentEntity>();
			List<ChatCommentEntity> lst = GetAll();
			foreach (ChatCommentEntity itm in lst)
				dct[itm.ChatCommentID] = itm;
			return dct;
		}

		public static List<ChatCommentEntity> GetListByPage(int pageindex, int pagesize,
			string select, string from, string orderby, string where, out int totalItems,
			params SqlParameter[] parms)
		{
			// pageindex is zero-based. For example, pageindex 2 with pagesize 25 gives skip 50 and
			// take 25.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		public static List<ChatCommentEntity> GetListByRange(int skip, int take,
			string select, string from, string orderby, string where, out int totalItems,
			params SqlParameter[] parms)
		{
			totalItems = 0;
			// A ranged query needs a stable ordering, so orderby is mandatory. totalItems is
			// already 0 if this throws.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// Passing a null parms array throws ArgumentNullException here.
			List<SqlParameter> pararmsList = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			// An empty result means no ranged form is available. The code then falls back to
			// loading every matching row and slicing in memory.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// The count uses the same from and where, so totalItems is the filtered total, not
				// the page size.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), pararmsList.ToArray());
				return GetListFromQuery(rangedQuery, pararmsList.ToArray());
			}

			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);
			// For example, 120 rows with skip 100 and take 50 give range = min(50, 20) = 20, which
			// returns rows 100–119 with totalItems 120.
			List<ChatCommentEntity> allItems = new List<ChatCommentEntity>(GetListFromQuery(sb.ToString(), pararmsList.ToArray()));
			int index = skip;
			// When skip is at or past the end, an empty list is returned and totalItems stays 0. A
			// negative skip makes GetRange throw.
			if (index >= allItems.Count)
				return new List<ChatCommentEntity>();
			int range = Math.Min(take, allItems.Count - index);
			List<ChatCommentEntity> items = new List<ChatCommentEntity>();
			items.AddRange(allItems.GetRange(index, range));
			totalItems = allItems.Count;
			return items;
		}

		/// <summary>
		/// Returns a collection of ChatComment objects based on the ChatID field
		/// </summary>
		public static List<ChatCommentEntity> GetByChatID(int ChatID_In)
		{
			string s;
			s = "select * from " + TableName + " where ChatID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = ChatID_In;

			return GetListFromQuery(s, new SqlParameter[] { p });
		}

		/// <summary>
		/// Returns a collection of ChatComment objects based on the ChatID field
		/// </summary>
		public static List<ChatCommentEntity> GetByChatID(int ChatID_In, string orderBy)
		{
			string s;
			s = "select * from " + TableName + " where ChatID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = ChatID_In;

			// orderBy is appended as written and must not be empty for the statement to be valid.
			s += " order by " + orderBy;

			return GetListFromQuery(s, new SqlParameter[] { p });
		}

		/// <summary>
		/// Returns a collection of ChatComment objects based on the CommentTypeID field
		/// </summary>
		public static List<ChatCommentEntity> GetByCommentTypeID(int CommentTypeID_In)
		{
			string s;
			s = "select * from " + TableName + " where CommentTypeID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = CommentTypeID_In;

			return GetListFromQuery(s, new SqlParameter[] { p });
		}

		/// <summary>
		/// Returns a collection of ChatComment objects based on the CommentTypeID field
		/// </summary>
		public static List<ChatCommentEntity> GetByCommentTypeID(int CommentTypeID_In, string orderBy)
		{
			string s;
			s = "select * from " + TableName + " where CommentTypeID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = CommentTypeID_In;

			s += " order by " + orderBy;

			return GetListFromQuery(s, new SqlParameter[] { p });
		}

		/// <summary>
		/// Returns a collection of ChatComment objects based on the UserID field
		/// </summary>
		public static List<ChatCommentEntity> GetByUserID(int UserID_In)
		{
			string s;
			s = "select * from " + TableName + " where UserID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = UserID_In;

			return GetListFromQuery(s, new SqlParameter[] { p });
		}

		/// <summary>
		/// Returns a collection of ChatComment objects based on the UserID field
		/// </summary>
		public static List<ChatCommentEntity> GetByUserID(int UserID_In, string orderBy)
		{
			string s;
			s = "select * from " + TableName + " where UserID = @id";
			SqlParameter p = new SqlParameter("@id", System.Data.SqlDbType.Int);
			p.Value = UserID_In;

			s += " order by " + orderBy;

			return GetListFromQuery(s, new SqlParameter[] { p });
		}
		#endregion
	}
}
