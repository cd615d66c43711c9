/*
 * Maps one row of the ChatChannelMessages table onto an object and reads and writes it through SQL
 * Server or MySQL, picking the backend from DataLayerGenerator_Settings on each call. Each
 * property setter raises a per-column change flag, and Save, Load and FillRow lower all the flags
 * again. A fresh instance counts as a new row, so its first Save inserts and stores the generated
 * key, and later Saves update by ChatChannelMessageID. The static query helpers run a query and
 * build one ChatChannelMessageEntity per row through FillRow. They can also copy extra named
 * columns into a case-insensitive dictionary that GetCustomField reads back, and paging uses a
 * ranged query when one can be built or else slices the full result in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using Microsoft.ApplicationBlocks.Data;

using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// This is the Entity Base class generated for table [ChatChannelMessages].
	/// </summary>
	[global::System.Serializable]
	public class ChatChannelMessageEntityBase : EntityBase
	{
		// For strongly typed results
		public const int DBNOKEY = 0;
		
		#region Public static methods
		/// <summary>
		/// This method gets the name of the database table
		/// </summary>
		public static string TableName
		{
			get
			{
				// SQL Server gets a bracketed, schema-qualified name, and any other backend gets
				// the bare prefixed name. For example, with a prefix of "x_" this returns
				// "[dbo].[x_ChatChannelMessages]" on SQL Server and "x_ChatChannelMessages"
				// otherwise.
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "ChatChannelMessages]";
				}
				else
				{
					return Constants.DBPrefix + "ChatChannelMessages";
				}
			}
		}
		
		#endregion
		
		#region Private Variables
		/// <summary>
		/// Each column has a private backing field paired with a protected change flag. Only the
		/// setter raises the flag, and only ClearChangedFlags lowers it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatChannelMessageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelMessageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatChannelID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatChannelID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _UserID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatSenderType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatSenderType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateSubmittedUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateSubmittedUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _TextSubmitted = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TextSubmitted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsHTML;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsHTML;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ViewRestriction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ViewRestriction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Extra column values keyed by name, ignoring case, so "Total" and "total" share one
		/// entry. The list helpers fill it when extra column names are given, and AddCustomField
		/// writes to it directly.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		
		#endregion
			
		#region Public Properties
		public int ChatChannelMessageID
		{
			[DebuggerStepThrough]
			get {return _ChatChannelMessageID;}
			[DebuggerStepThrough]
			set
			{
				// The flag is raised only when the value really changes, so assigning the current
				// value leaves the column unflagged. Once raised, the flag stays set even if the
				// old value is put back.
				if (value != this._ChatChannelMessageID)
				{
					this.changeFlag_ChatChannelMessageID = true;
				}
				this._ChatChannelMessageID = value;
			}
		}
		public int ChatChannelID
		{
			[DebuggerStepThrough]
			get {return _ChatChannelID;}
			[DebuggerStepThrough]
			set
			{
				if (value != this._ChatChannelID)
				{
					this.changeFlag_ChatChannelID = true;
				}
				this._ChatChannelID = value;
			}
		}
		public int? UserID
		{
			[DebuggerStepThrough]
			get {return _UserID;}
			[DebuggerStepThrough]
			set
			{
				// Lifted int? comparison treats two nulls as equal and null against a number as
				// unequal. Setting 5 to null, or null to 5, therefore raises the flag.
				if (value != this._UserID)
				{
					this.changeFlag_UserID = true;
				}
				this._UserID = value;
			}
		}
		public int ChatSenderType
		{
			[DebuggerStepThrough]
			get {return _ChatSenderType;}
			[DebuggerStepThrough]
			set
			{
				if (value != this._ChatSenderType)
				{
					this.changeFlag_ChatSenderType = true;
				}
				this._ChatSenderType = value;
			}
		}
		public DateTime DateSubmittedUTC
		{
			[DebuggerStepThrough]
			get {return _DateSubmittedUTC;}
			[DebuggerStepThrough]
			set
			{
				if (value != this._DateSubmittedUTC)
				{
					this.changeFlag_DateSubmittedUTC = true;
				}
				this._DateSubmittedUTC = value;
			}
		}
		public string TextSubmitted
		{
			[DebuggerStepThrough]
			get {return _TextSubmitted;}
			[DebuggerStepThrough]
			set
			{
				// The flag is tested first, so the string comparison is skipped once the column is
				// marked. The != operator compares string contents ordinally, not references.
				if (!this.changeFlag_TextSubmitted && value != this._TextSubmitted)
				{
					this.changeFlag_TextSubmitted = true;
				}
				this._TextSubmitted = value;
			}
		}
		public bool IsHTML
		{
			[DebuggerStepThrough]
			get {return _IsHTML;}
			[DebuggerStepThrough]
			set
			{
				if (value != this._IsHTML)
				{
					this.changeFlag_IsHTML = true;
				}
				this._IsHTML = value;
			}
		}
		public int ViewRestriction
		{
			[DebuggerStepThrough]
			get {return _ViewRestriction;}
			[DebuggerStepThrough]
			set
			{
				if (value != this._ViewRestriction)
				{
					this.changeFlag_ViewRestriction = true;
				}
				this._ViewRestriction = value;
			}
		}
		#endregion
		
		#region GetColumnNames
		public static string GetColumnNames(string tableNameToUse)
		{
			// The qualifier is prefixed to every column. GetColumnNames("m") yields
			// "m.[ChatChannelMessageID],m.[ChatChannelID],...", while null or "" yields the
			// bracketed names with no prefix.
			return string.Format("{0}[ChatChannelMessageID],{0}[ChatChannelID],{0}[UserID],{0}[ChatSenderType],{0}[DateSubmittedUTC],{0}[TextSubmitted],{0}[IsHTML],{0}[ViewRestriction]", string.IsNullOrEmpty(tableNameToUse) ? "" : (tableNameToUse + "."));
		}
		#endregion
		
		#region GetCustomField
		public object GetCustomField(string fieldName)
		{
			object fieldValue;
			// TryGetValue leaves fieldValue null when the name is absent, so a missing field and a
			// stored null both return null. A null fieldName makes the dictionary throw
			// ArgumentNullException.
			htExtras.TryGetValue(fieldName, out fieldValue);
			return fieldValue;
		}
		#endregion
		
		#region AddCustomField
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer adds the entry or overwrites one whose name differs only by letter case.
			htExtras[fieldName] = fieldValue;
		}
		#endregion

		#region Clear Method
		public void Clear()
		{
			// Resetting goes through the setters, which may raise flags. The ClearChangedFlags
			// call below then lowers them all, leaving default values, no flags and a new row.
			this.ChatChannelMessageID = 0;
			this.ChatChannelID = 0;
			this.UserID = null;
			this.ChatSenderType = 0;
			this.DateSubmittedUTC = DateTime.MinValue;
			this.TextSubmitted = string.Empty;
			this.IsHTML = false;
			this.ViewRestriction = 0;
			ClearChangedFlags();
			this.IsNewRow = true;
		}
		#endregion

		#region ClearChangedFlags Method
		/// <summary>
		/// Lowers every column flag at once. Save calls it after writing, and Load and FillRow call
		/// it after reading, so a saved or loaded entity starts with no columns marked as changed.
		/// </summary>
		public void ClearChangedFlags()
		{
			this.changeFlag_ChatChannelMessageID = false;
			this.changeFlag_ChatChannelID = false;
			this.changeFlag_UserID = false;
			this.changeFlag_ChatSenderType = false;
			this.changeFlag_DateSubmittedUTC = false;
			this.changeFlag_TextSubmitted = false;
			this.changeFlag_IsHTML = false;
			this.changeFlag_ViewRestriction = false;
		}
		#endregion
		
		#region FillMySQLParams Helper Function
		/// <summary>
		/// A null array adds nothing. Otherwise the parameters are appended in the order given.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps != null)
				foreach (MySqlParameter p in ps)
					cmd.Parameters.Add(p);
		}
		#endregion
		
		#region Delete Method
		/// <summary>
		/// 	Deletes a row from the DB using the passed arguments (ChatChannelMessageID_In).
		/// </summary>
		/// <param name="ChatChannelMessageID_In">This is a reference to the ChatChannelMessageID field.</param>
		protected static void Delete(int ChatChannelMessageID_In)
		{
			// Create the Parameters
			SqlParameter p1 = new SqlParameter("@chatchannelmessageid", ChatChannelMessageID_In);

#pragma warning disable 612, 618
			// This static delete builds an SqlParameter and sends it through DataLayerShortcut
			// whatever the backend type, and it does not open a DataLayerImpersonate scope. It
			// affects no instance, so no flags change.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where ChatChannelMessageID=@chatchannelmessageid", p1);
#pragma warning restore 612, 618
			// There is no need to clear changed flags, as this isn't instance-based
		}
		#endregion

		#region Save Method
		public virtual void Save()
		{
			// The write runs inside a DataLayerImpersonate scope that is disposed when the block
			// exits. Backend types other than SqlServer and MySQLDirect write nothing, yet still
			// fall through to ClearChangedFlags.
			using (DataLayerImpersonate im = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}
				// The flags are lowered only after a successful write. If either save method
				// throws, this line is skipped and the flags keep their values.
				ClearChangedFlags();
			}
		}
		
		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				// The insert leaves out ChatChannelMessageID and batches Scope_Identity(), so the
				// same reader returns the identity generated in this scope. A null UserID is sent
				// as DBNull so that the column stores NULL.
				SqlDataReader odr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "insert into " + ChatChannelMessageEntity.TableName + " ([ChatChannelID], [UserID], [ChatSenderType], [DateSubmittedUTC], [TextSubmitted], [IsHTML], [ViewRestriction]) values (@ChatChannelID, @UserID, @ChatSenderType, @DateSubmittedUTC, @TextSubmitted, @IsHTML, @ViewRestriction);  select Scope_Identity() as ChatChannelMessageID;", 
					new SqlParameter("@ChatChannelID", this.ChatChannelID),
					this.UserID == null ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", this.UserID),
					new SqlParameter("@ChatSenderType", this.ChatSenderType),
					new SqlParameter("@DateSubmittedUTC", this.DateSubmittedUTC),
					new SqlParameter("@TextSubmitted", this.TextSubmitted),
					new SqlParameter("@IsHTML", this.IsHTML),
					new SqlParameter("@ViewRestriction", this.ViewRestriction));
				using (odr)
				{
					odr.Read();
					// Scope_Identity() returns a decimal, so the value is read as text and parsed;
					// an identity of 42 becomes "42" and then 42. Setting it through the property
					// raises a flag, which Save lowers afterwards.
					this.ChatChannelMessageID = Int32.Parse(odr["ChatChannelMessageID"].ToString());
				}
				
				// From now on Save takes the update branch for this instance.
				this.IsNewRow = false;
			}
			else
			{
				// Every column is written no matter which flags are set, and the row is matched by
				// ChatChannelMessageID.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "update " + ChatChannelMessageEntity.TableName + " set [ChatChannelID]=@ChatChannelID, [UserID]=@UserID, [ChatSenderType]=@ChatSenderType, [DateSubmittedUTC]=@DateSubmittedUTC, [TextSubmitted]=@TextSubmitted, [IsHTML]=@IsHTML, [ViewRestriction]=@ViewRestriction where [ChatChannelMessageID] = @ChatChannelMessageID", 
					new SqlParameter("@ChatChannelID", this.ChatChannelID),
					this.UserID == null ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", this.UserID),
					new SqlParameter("@ChatSenderType", this.ChatSenderType),
					new SqlParameter("@DateSubmittedUTC", this.DateSubmittedUTC),
					new SqlParameter("@TextSubmitted", this.TextSubmitted),
					new SqlParameter("@IsHTML", this.IsHTML),
					new SqlParameter("@ViewRestriction", this.ViewRestriction),
					new SqlParameter("@ChatChannelMessageID", this.ChatChannelMessageID));
			}
		}
		
		protected void Save_MySQLDirect()
		{
			MySqlConnection MyConnection = null;
			MySqlCommand cmd = null;
			try
			{
				if (this.IsNewRow)
				{
					// The insert and the InsertId read happen under the shared ensureNoOtherSaves
					// lock. Inserts on this path are therefore serialized for every caller that
					// locks the same object.
					object toLock = DataLayerGenerator_Settings.ensureNoOtherSaves;
					lock (toLock)
					{
						MyConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						MyConnection.Open();
						cmd = new MySqlCommand("insert into " + ChatChannelMessageEntity.TableName + " (ChatChannelID, UserID, ChatSenderType, DateSubmittedUTC, TextSubmitted, IsHTML, ViewRestriction) values (@ChatChannelID, @UserID, @ChatSenderType, @DateSubmittedUTC, @TextSubmitted, @IsHTML, @ViewRestriction)", MyConnection);
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.Parameters.Add("@ChatChannelID", this.ChatChannelID);
						if(this.UserID == null)
							cmd.Parameters.Add("@UserID", DBNull.Value);
						else
							cmd.Parameters.Add("@UserID", this.UserID);
						cmd.Parameters.Add("@ChatSenderType", this.ChatSenderType);
						cmd.Parameters.Add("@DateSubmittedUTC", this.DateSubmittedUTC);
						cmd.Parameters.Add("@TextSubmitted", this.TextSubmitted);
						// IsHTML is sent as the integer 1 or 0 rather than as a bool.
						cmd.Parameters.Add("@IsHTML", this.IsHTML == true ? 1 : 0);
						cmd.Parameters.Add("@ViewRestriction", this.ViewRestriction);
						cmd.ExecuteNonQuery();
						// InsertId is read from the command right after it executes, while the
						// lock is still held, and converted to int.
						this.ChatChannelMessageID = Convert.ToInt32(cmd.InsertId);
					}
					
					this.IsNewRow = false;
				}
				else
				{
					MyConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					MyConnection.Open();
					cmd = new MySqlCommand("update " + ChatChannelMessageEntity.TableName + " set ChatChannelID=@ChatChannelID, UserID=@UserID, ChatSenderType=@ChatSenderType, DateSubmittedUTC=@DateSubmittedUTC, TextSubmitted=@TextSubmitted, IsHTML=@IsHTML, ViewRestriction=@ViewRestriction where ChatChannelMessageID = @ChatChannelMessageID", MyConnection);
					cmd.CommandType = System.Data.CommandType.Text;
					// The key is added first, unlike in the SQL text, but the parameters are
					// matched by name, so their order does not matter.
					cmd.Parameters.Add("@ChatChannelMessageID", this.ChatChannelMessageID);
					cmd.Parameters.Add("@ChatChannelID", this.ChatChannelID);
					if(this.UserID == null)
						cmd.Parameters.Add("@UserID", DBNull.Value);
					else
						cmd.Parameters.Add("@UserID", this.UserID);
					cmd.Parameters.Add("@ChatSenderType", this.ChatSenderType);
					cmd.Parameters.Add("@DateSubmittedUTC", this.DateSubmittedUTC);
					cmd.Parameters.Add("@TextSubmitted", this.TextSubmitted);
					cmd.Parameters.Add("@IsHTML", this.IsHTML == true ? 1 : 0);
					cmd.Parameters.Add("@ViewRestriction", this.ViewRestriction);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The finally block runs on every path, including exceptions, and disposes the
				// command before closing and disposing the connection.
				if (cmd != null)
					cmd.Dispose();
				if (MyConnection != null)
				{
					MyConnection.Close();
					MyConnection.Dispose();
				}
			}
		}
		
		#endregion

		#region Load Method
		/// <summary>
		/// Returns true only when a row was found. A missing row, or a backend type that matches
		/// neither case, returns false, and the flags are cleared in both cases after the scope has
		/// closed.
		/// </summary>
		private bool Load(int ChatChannelMessageID_In)
		{
			bool blnReturn = false;
			using (DataLayerImpersonate im = new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
				case DataLayerGenerator_DatabaseType.SqlServer:
					blnReturn = Load_SQL(ChatChannelMessageID_In);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					blnReturn = Load_MySQLDirect(ChatChannelMessageID_In);
					break;
				}
			}
			ClearChangedFlags();
			return blnReturn;
		}
		
		private bool Load_SQL(int ChatChannelMessageID_In)
		{
			var odr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + ChatChannelMessageEntity.TableName + " where [ChatChannelMessageID] = @ChatChannelMessageID", 
				new SqlParameter("@ChatChannelMessageID", ChatChannelMessageID_In));
			using (odr)
			{
				// Returning before Clear means a miss leaves the instance's current field values
				// untouched.
				if(!odr.Read())
					return false;
				
				// Clear runs before FillRow so that IsNewRow and the flags start from a reset
				// state. FillRow then overwrites every column.
				Clear();
				FillRow(odr);
			}
			return true;
		}

		private bool Load_MySQLDirect(int ChatChannelMessageID_In)
		{
			MySqlConnection MyConnection = null;
			MySqlCommand cmd = null;
			MySqlDataReader odr = null;
			try
			{
				MyConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				MyConnection.Open();
				cmd = new MySqlCommand("select * from " + ChatChannelMessageEntity.TableName + " where ChatChannelMessageID = @ChatChannelMessageID", MyConnection);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@ChatChannelMessageID", ChatChannelMessageID_In));
				odr = cmd.ExecuteReader();
				// A missing reader or an empty result returns false. The finally block still
				// releases the resources.
				if (odr == null || !odr.Read())
					return false;
					
				Clear();
				FillRow(odr);
			}
			finally
			{
				if (odr != null)
				{
					odr.Close();
					odr.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (MyConnection != null)
				{
					MyConnection.Close();
					MyConnection.Dispose();
				}
			}
			
			return true;
		}
		
		
		#endregion
			
		#region Static Get(s) Methods

		/// <summary>
		/// 	Retrieves a row in the specified database into a ChatChannelMessageEntity object given the ChatChannelMessageID_In.
		/// </summary>
		/// <param name="ChatChannelMessageID_In">This is a reference to the ChatChannelMessageID field.</param>
		/// <returns>Returns a ChatChannelMessageEntity object.</returns>
		public static ChatChannelMessageEntity Get(int ChatChannelMessageID_In)
		{
			// Builds a fresh entity and loads it by key, returning null when no row matches.
			ChatChannelMessageEntity eReturned = new ChatChannelMessageEntity();
			if (!eReturned.Load(ChatChannelMessageID_In))
			{
				eReturned = null;
			}
			return eReturned;
		}
		
		/// <summary>
		/// 	Returns an entity object given the ChatChannelMessageIDValue
		/// </summary>
		public static ChatChannelMessageEntity GetByChatChannelMessageID(int ChatChannelMessageID_In)
		{
			// The lookup goes through GetItemFromQuery with an SqlParameter. On MySQL, that
			// parameter is converted on the way through GetListFromQuery_MySQLDirect.
			return ChatChannelMessageEntity.GetItemFromQuery("select * from " + ChatChannelMessageEntity.TableName + " where ChatChannelMessageID = @id", new SqlParameter("@id", ChatChannelMessageID_In));
		}

		#endregion
		
		#region FillRow Method
		public void FillRow(IDataReader reader)
		{
			Object stringValueOfField;
			// The MySQL branch converts each column with Convert and maps DBNull to the same
			// defaults that Clear uses. The SQL Server branch unboxes directly, so NULL in any
			// column except UserID, or a column of an unexpected type, throws
			// InvalidCastException.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				stringValueOfField = reader["ChatChannelMessageID"];
				if(stringValueOfField == System.DBNull.Value)
				{
					ChatChannelMessageID = 0;
				}
				else
				{
					ChatChannelMessageID = Convert.ToInt32(stringValueOfField);
				}
				stringValueOfField = reader["ChatChannelID"];
				if(stringValueOfField == System.DBNull.Value)
				{
					ChatChannelID = 0;
				}
				else
				{
					ChatChannelID = Convert.ToInt32(stringValueOfField);
				}
				stringValueOfField = reader["UserID"];
				if(stringValueOfField == System.DBNull.Value)
				{
					UserID = null;
				}
				else
				{
					UserID = Convert.ToInt32(stringValueOfField);
				}
				stringValueOfField = reader["ChatSenderType"];
				if(stringValueOfField == System.DBNull.Value)
				{
					ChatSenderType = 0;
				}
				else
				{
					ChatSenderType = Convert.ToInt32(stringValueOfField);
				}
				stringValueOfField = reader["DateSubmittedUTC"];
				if(stringValueOfField == System.DBNull.Value)
				{
					DateSubmittedUTC = DateTime.MinValue;
				}
				else
				{
					DateSubmittedUTC = (DateTime)stringValueOfField;
				}
				stringValueOfField = reader["TextSubmitted"];
				if(stringValueOfField == System.DBNull.Value)
				{
					TextSubmitted = string.Empty;
				}
				else
				{
					TextSubmitted = stringValueOfField.ToString();
				}
				stringValueOfField = reader["IsHTML"];
				if(stringValueOfField == System.DBNull.Value)
				{
					IsHTML = false;
				}
				else
				{
					// Convert.ToBoolean accepts a boxed bool or a number, so a stored 1 becomes
					// true and 0 becomes false.
					IsHTML = Convert.ToBoolean(stringValueOfField);
				}
				stringValueOfField = reader["ViewRestriction"];
				if(stringValueOfField == System.DBNull.Value)
				{
					ViewRestriction = 0;
				}
				else
				{
					ViewRestriction = Convert.ToInt32(stringValueOfField);
				}
			}
			else
			{
				// Unboxing with (int) succeeds only when the reader returns a boxed Int32. A
				// bigint or smallint column would throw.
				ChatChannelMessageID = (int)reader["ChatChannelMessageID"];
				ChatChannelID = (int)reader["ChatChannelID"];
				stringValueOfField = reader["UserID"];
				if (stringValueOfField == System.DBNull.Value)
				{
					UserID = null;
				}
				else
				{
					UserID = (int?)stringValueOfField;
				}
				ChatSenderType = (int)reader["ChatSenderType"];
				DateSubmittedUTC = (DateTime)reader["DateSubmittedUTC"];
				TextSubmitted = (string)reader["TextSubmitted"];
				// Convert.ToBoolean is used here as well, so both a bit column and a numeric
				// column load.
				IsHTML = Convert.ToBoolean(reader["IsHTML"]);
				ViewRestriction = (int)reader["ViewRestriction"];
			}
			// A filled row already exists in the database, so the next Save updates it. The flags
			// raised by the setters during the fill are lowered here.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		
		#region Fill List Helper Functions
		#region GetListFromQuery (Without Custom Values)
		/// <summary>
		/// Runs the query with no extra columns. Both list helpers accept SqlParameter, and the
		/// MySQL path converts them.
		/// </summary>
		public static List<ChatChannelMessageEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<ChatChannelMessageEntity> retrievedList;
			using (DataLayerImpersonate im = new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect takes the SQL Server path here. Save, Load and
				// GetItemFromQuery, by contrast, require SqlServer explicitly.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					retrievedList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					retrievedList = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return retrievedList;
		}

		public static List<ChatChannelMessageEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatChannelMessageEntity> retrievedList = new List<ChatChannelMessageEntity>();
			using (SqlDataReader odr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (odr.Read())
				{
					ChatChannelMessageEntity cent = new ChatChannelMessageEntity();
					cent.FillRow(odr);
					// Each extra name must be a column in the result, or the reader indexer throws
					// IndexOutOfRangeException. Values are stored exactly as returned, DBNull
					// included.
					foreach(string extraColumn in extras)
						cent.htExtras[extraColumn] = odr[extraColumn];
					retrievedList.Add(cent);
				}
			}
			return retrievedList;
		}
		
		public static List<ChatChannelMessageEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatChannelMessageEntity> retrievedList = new List<ChatChannelMessageEntity>();
			// ConvertParametersToMySQLDirect converts both the query text and the SqlParameters.
			// The command then uses converted.query and converted.parameters.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection MyConnection = null;
			MySqlCommand cmd = null;
			MySqlDataReader odr = null;
			try
			{
				MyConnection = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				MyConnection.Open();
				cmd = new MySqlCommand(converted.query, MyConnection);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);
				odr = cmd.ExecuteReader();
				while (odr.Read())
				{
					ChatChannelMessageEntity cent = new ChatChannelMessageEntity();
					cent.FillRow(odr);
					foreach(string extraColumn in extras)
						cent.htExtras[extraColumn] = odr[extraColumn];
					retrievedList.Add(cent);
				}
			}
			finally
			{
				if (odr != null)
				{
					odr.Close();
					odr.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (MyConnection != null)
				{
					MyConnection.Close();
					MyConnection.Dispose();
				}
			}
			return retrievedList;
		}
		
		#endregion
		#region GetListFromQuery (With Custom Values)
		/// <summary>
		/// Same dispatch as GetListFromQuery, except the caller's extras array names the columns to
		/// copy into htExtras.
		/// </summary>
		public static List<ChatChannelMessageEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatChannelMessageEntity> retrievedList;
			using (DataLayerImpersonate im = new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					retrievedList = GetListFromQuery_MySQLDirect(query, extras, parameters);
					break;
				default:
					retrievedList = GetListFromQuery_SQL(query, extras, parameters);
					break;
				}
			}
			return retrievedList;
		}
		#endregion
		#region GetItemFromQuery
		/// <summary>
		/// Reads the whole result and returns its first row. It returns null when there are no rows
		/// or the backend type matches neither case.
		/// </summary>
		public static ChatChannelMessageEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<ChatChannelMessageEntity> retrievedList = new List<ChatChannelMessageEntity>();
			using (DataLayerImpersonate im = new DataLayerImpersonate())
			{
				switch(DataLayerGenerator_Settings.type)
				{
				case DataLayerGenerator_DatabaseType.SqlServer:
					retrievedList = GetListFromQuery_SQL(query, new string[0], parameters);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					retrievedList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
					break;
				}
			}
			if(retrievedList.Count == 0)
			{
				return null;
			}
			
			return retrievedList[0];
		}
		#endregion
		
		#region GetAll Method

		/// <summary>
		/// 	Used to retrieve all rows from the ChatChannelMessages table.
		/// </summary>
		/// <returns>Returns a List of ChatChannelMessageEntity objects.</returns>
		public static List<ChatChannelMessageEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// The orderby text is appended as given. For example, "DateSubmittedUTC desc" produces
		/// "select * from &lt;table&gt; order by DateSubmittedUTC desc", while null or "" adds no
		/// ordering.
		/// </summary>
		public static List<ChatChannelMessageEntity> GetAll(string orderby)
		{
			string orderTerm = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				orderTerm = " order by " + orderby;
			}
			
			return ChatChannelMessageEntity.GetListFromQuery("select * from " + ChatChannelMessageEntity.TableName + orderTerm);
		}
		
		/// <summary>
		/// Rows are keyed by ChatChannelMessageID. If two rows share an ID, the later one replaces
		/// the earlier.
		/// </summary>
		public static Dictionary<int, ChatChannelMessageEntity> GetDictionary()
		{
			Dictionary<int, ChatChannelMessageEntity> retval = new Dictionary<int, ChatChannelMessageEntity>();
			List<ChatChannelMessageEntity> items = ChatChannelMessageEntity.GetAll();
			foreach(ChatChannelMessageEntity item in items)
			{
				retval[item.ChatChannelMessageID] = item;
			}
			return retval;
		}
		
		#endregion
		#region GetListByPage/Range
		public static List<ChatChannelMessageEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based. Page 2 with a page size of 10 becomes skip 20, take 10.
			return ChatChannelMessageEntity.GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		/// <summary>
		/// The select, from, where and orderby strings are inserted into the SQL as given. orderby
		/// is mandatory because the ranged query needs an ordering.
		/// </summary>
		public static List<ChatChannelMessageEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
			{
				throw new ArgumentException("orderby is required");
			}
			// The parameters are copied into a list, so a null parms array throws
			// ArgumentNullException here.
			List<SqlParameter> parmlist = new List<SqlParameter>(parms);
			StringBuilder query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
			{
				query.AppendFormat("where {0} ", where);
			}
			
			// When DataLayerShortcut returns a ranged query, a separate count query with the same
			// from, where and parameters supplies totalItems. Otherwise the code falls back to
			// in-memory slicing.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
				{
					query.AppendFormat("where {0} ", where);
				}
#pragma warning disable 612, 618
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parmlist.ToArray());
#pragma warning restore 612, 618
				return ChatChannelMessageEntity.GetListFromQuery(rangedQuery, parmlist.ToArray());
			}
			else
			{
				query.Length = 0;
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
				{
					query.AppendFormat("where {0} ", where);
				}
				if (!string.IsNullOrEmpty(orderby))
				{
					query.AppendFormat("order by {0} ", orderby);
				}
				
				List<ChatChannelMessageEntity> all = new List<ChatChannelMessageEntity>(ChatChannelMessageEntity.GetListFromQuery(query.ToString(), parmlist.ToArray()));
				
				// With 25 rows, skip 20 and take 10, itemcount is Math.Min(10, 5) = 5, so rows
				// 20–24 are returned and totalItems is 25. With skip 30 the method returns an
				// empty list and totalItems stays 0.
				int startIndex = skip;
				if (startIndex >= all.Count)
				{
					return new List<ChatChannelMessageEntity>();
				}
				int itemcount = Math.Min(take, all.Count - startIndex);
				List<ChatChannelMessageEntity> range = new List<ChatChannelMessageEntity>();
				range.AddRange(all.GetRange(startIndex, itemcount));
				totalItems = all.Count;
				return range;
			}
		}
		#endregion		
		#region GetBy_ChatChannelID
		/// <summary>
		/// 	Gets ChatChannelMessages using the ChatChannelID
		/// </summary>
		/// <param name="ChatChannelID_In">This is the ChatChannelID value to search for.</param>
		/// <returns>Returns a generic Listing of the ChatChannelMessageEntity Entity Object type.</returns>
		public static List<ChatChannelMessageEntity> GetByChatChannelID(int ChatChannelID_In)
		{
			return ChatChannelMessageEntity.GetListFromQuery("select * from " + ChatChannelMessageEntity.TableName + " where ChatChannelID = @id", 
				
				new SqlParameter("@id", ChatChannelID_In));
		}

		public static List<ChatChannelMessageEntity> GetByChatChannelID(int ChatChannelID_In, string orderBy)
		{
			// The orderBy text is appended verbatim after "order by".
			return ChatChannelMessageEntity.GetListFromQuery("select * from " + ChatChannelMessageEntity.TableName + " where ChatChannelID = @id order by " + orderBy, 
				
				new SqlParameter("@id", ChatChannelID_In));
		}

		#endregion
		#region GetBy_UserID
		/// <summary>
		/// 	Gets ChatChannelMessages using the UserID
		/// </summary>
		/// <param name="UserID_In">This is the UserID value to search for.</param>
		/// <returns>Returns a generic Listing of the ChatChannelMessageEntity Entity Object type.</returns>
		public static List<ChatChannelMessageEntity> GetByUserID(int? UserID_In)
		{
			// A null argument selects "is null", because "= @id" with NULL matches no rows. The
			// parameter is still supplied, with the value DBNull.
			return ChatChannelMessageEntity.GetListFromQuery("select * from " + ChatChannelMessageEntity.TableName + (UserID_In == null ? " where UserID is null" : " where UserID = @id"), 
				new SqlParameter("@id", (object)UserID_In ?? DBNull.Value));
		}

		public static List<ChatChannelMessageEntity> GetByUserID(int? UserID_In, string orderBy)
		{
			// Same null handling as the overload above, with orderBy appended verbatim.
			return ChatChannelMessageEntity.GetListFromQuery("select * from " + ChatChannelMessageEntity.TableName + (UserID_In == null ? " where UserID is null" : " where UserID = @id") + " order by " + orderBy, 
				new SqlParameter("@id", (object)UserID_In ?? DBNull.Value));
		}

		#endregion

		#endregion
	}
}
