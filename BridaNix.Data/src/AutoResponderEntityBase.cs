/*
 * Maps one row of the AutoResponders table to an object and back, running reads and writes against
 * SQL Server or MySQL as DataLayerGenerator_Settings.type selects. Each property setter raises a
 * per-column change flag, and Load, FillRow, Clear and Save reset those flags. IsNewRow decides
 * whether Save inserts or updates. Every read ends in FillRow, which copies one reader row into an
 * instance and marks it as an existing row. The static query helpers take SQL written with
 * SqlParameter objects and build lists of AutoResponderEntity from it, converting the parameters
 * on the MySQL path. Paging runs in the database when a ranged query can be built, and in memory
 * otherwise.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	[Serializable]
	public class AutoResponderEntityBase : EntityBase
	{
		/// <summary>
		/// True until the instance is filled from a row or inserted. Clear sets it back to true, so
		/// a later Save inserts a new row instead of updating.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Holds extra columns copied from query results by name. The case-insensitive comparer
		/// makes "Total" and "total" the same key.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _AutoResponderID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_AutoResponderID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsHtml;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsHtml;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Subject = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Subject;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Body = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Body;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _KbSearchCategoryID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbSearchCategoryID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _KbSearchMaxResults;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbSearchMaxResults;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ViewOnlineLinkText = string.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ViewOnlineLinkText;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _ViewOnlineLinkEnabled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ViewOnlineLinkEnabled;

		/// <summary>
		/// On SQL Server the name is bracketed and qualified with the dbo schema. Other databases
		/// get the bare prefixed name, which fits the unbracketed column names in the MySQL
		/// statements.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "AutoResponders]";
				}
				return Constants.DBPrefix + "AutoResponders";
			}
		}

		public const int DBNOKEY = 0;

		public int AutoResponderID
		{
			[DebuggerStepThrough]
			get { return _AutoResponderID; }
			[DebuggerStepThrough]
			set
			{
				// The flag is raised only when the value really differs, and it stays raised if
				// the value is later set back. Only ClearChangedFlags lowers it.
				if (value != this._AutoResponderID)
				{
					changeFlag_AutoResponderID = true;
				}
				this._AutoResponderID = value;
			}
		}
		public string DisplayName
		{
			[DebuggerStepThrough]
			get { return _DisplayName; }
			[DebuggerStepThrough]
			set
			{
				// For the string properties the flag is tested first, so the comparison is skipped
				// once the flag is already set. The outcome is the same as in the other setters.
				if (!changeFlag_DisplayName && value != this._DisplayName)
				{
					changeFlag_DisplayName = true;
				}
				this._DisplayName = value;
			}
		}
		public bool IsHtml
		{
			[DebuggerStepThrough]
			get { return _IsHtml; }
			[DebuggerStepThrough]
			set
			{
				if (value != this._IsHtml)
				{
					changeFlag_IsHtml = true;
				}
				this._IsHtml = value;
			}
		}
		public string Subject
		{
			[DebuggerStepThrough]
			get { return _Subject; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_Subject && value != this._Subject)
				{
					changeFlag_Subject = true;
				}
				this._Subject = value;
			}
		}
		public string Body
		{
			[DebuggerStepThrough]
			get { return _Body; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_Body && value != this._Body)
				{
					changeFlag_Body = true;
				}
				this._Body = value;
			}
		}
		public int KbSearchCategoryID
		{
			[DebuggerStepThrough]
			get { return _KbSearchCategoryID; }
			[DebuggerStepThrough]
			set
			{
				if (value != this._KbSearchCategoryID)
				{
					changeFlag_KbSearchCategoryID = true;
				}
				this._KbSearchCategoryID = value;
			}
		}
		public int KbSearchMaxResults
		{
			[DebuggerStepThrough]
			get { return _KbSearchMaxResults; }
			[DebuggerStepThrough]
			set
			{
				if (value != this._KbSearchMaxResults)
				{
					changeFlag_KbSearchMaxResults = true;
				}
				this._KbSearchMaxResults = value;
			}
		}
		public string ViewOnlineLinkText
		{
			[DebuggerStepThrough]
			get { return _ViewOnlineLinkText; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_ViewOnlineLinkText && value != this._ViewOnlineLinkText)
				{
					changeFlag_ViewOnlineLinkText = true;
				}
				this._ViewOnlineLinkText = value;
			}
		}
		public bool ViewOnlineLinkEnabled
		{
			[DebuggerStepThrough]
			get { return _ViewOnlineLinkEnabled; }
			[DebuggerStepThrough]
			set
			{
				if (value != this._ViewOnlineLinkEnabled)
				{
					changeFlag_ViewOnlineLinkEnabled = true;
				}
				this._ViewOnlineLinkEnabled = value;
			}
		}

		/// <summary>
		/// Builds the column list in table order, with an optional qualifier. With "a" each column
		/// comes out as "a.[AutoResponderID]" and so on; with null or "" no qualifier or dot is
		/// added.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[AutoResponderID],{0}[DisplayName],{0}[IsHtml],{0}[Subject],{0}[Body],{0}[KbSearchCategoryID],{0}[KbSearchMaxResults],{0}[ViewOnlineLinkText],{0}[ViewOnlineLinkEnabled]",
				string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		/// <summary>
		/// Returns null when the name was never added or read as an extra. TryGetValue leaves
		/// outVal at its default in that case.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object outVal;
			htExtras.TryGetValue(fieldName, out outVal);
			return outVal;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Indexer assignment replaces any earlier value under the same case-insensitive name
			// instead of throwing.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Resets only the mapped columns, not htExtras. The setters may raise change flags along
		/// the way, which is why the flags are cleared afterwards.
		/// </summary>
		public void Clear()
		{
			AutoResponderID = 0;
			DisplayName = string.Empty;
			IsHtml = false;
			Subject = string.Empty;
			Body = string.Empty;
			KbSearchCategoryID = 0;
			KbSearchMaxResults = 0;
			ViewOnlineLinkText = string.Empty;
			ViewOnlineLinkEnabled = false;

			// Must run after the assignments above, otherwise the flags they raised would stay
			// set.
			ClearChangedFlags();
			IsNewRow = true;
		}
		public void ClearChangedFlags()
		{
			changeFlag_AutoResponderID =
				changeFlag_DisplayName =
				changeFlag_IsHtml =
				changeFlag_Subject =
				changeFlag_Body =
				changeFlag_KbSearchCategoryID =
				changeFlag_KbSearchMaxResults =
				changeFlag_ViewOnlineLinkText =
				changeFlag_ViewOnlineLinkEnabled = false;
		}
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array is treated as "no parameters" rather than an error.
			if (ps == null)
			{
				return;
			}
			foreach (MySqlParameter param in ps)
			{
				cmd.Parameters.Add(param);
			}
		}


		/// <summary>
		/// Runs through DataLayerShortcut with a SqlParameter whatever database is configured,
		/// unlike Save and Load, which switch on the database type.
		/// </summary>
		protected static void Delete(int AutoResponderID_In)
		{
			DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where AutoResponderID=@autoresponderid",
				new SqlParameter("@autoresponderid", AutoResponderID_In)
				);
		}


		/// <summary>
		/// Inserts the record if it is new, placing the identity value of the table into the
		/// AutoResponderID property; otherwise updates the existing record.
		/// </summary>
		public virtual void Save()
		{
			// The impersonation scope covers whichever save branch runs, so both connections are
			// opened under it.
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
				// Runs after either branch and also when neither type matches. After a save every
				// change flag is false, including the one raised by assigning the new identity to
				// AutoResponderID.
				ClearChangedFlags();
			}
		}
		protected void Save_SQL()
		{
			// Both statements send every column; the change flags are not consulted when building
			// them.
			if (IsNewRow)
			{
				// The insert and the identity select run as one batch, so Scope_Identity returns
				// the key generated by this insert.
				using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					@"insert into " + TableName + @" ([DisplayName], [IsHtml], [Subject], [Body], [KbSearchCategoryID], [KbSearchMaxResults], [ViewOnlineLinkText], [ViewOnlineLinkEnabled]) values (@DisplayName, @IsHtml, @Subject, @Body, @KbSearchCategoryID, @KbSearchMaxResults, @ViewOnlineLinkText, @ViewOnlineLinkEnabled);  select Scope_Identity() as AutoResponderID;",
					new SqlParameter("@DisplayName", DisplayName),
					new SqlParameter("@IsHtml", IsHtml),
					new SqlParameter("@Subject", Subject),
					new SqlParameter("@Body", Body),
					KbSearchCategoryID == 0 ? new SqlParameter("@KbSearchCategoryID", DBNull.Value) : new SqlParameter("@KbSearchCategoryID", KbSearchCategoryID),
					new SqlParameter("@KbSearchMaxResults", KbSearchMaxResults),
						(String.IsNullOrEmpty(ViewOnlineLinkText) ? new SqlParameter("@ViewOnlineLinkText", DBNull.Value) : new SqlParameter("@ViewOnlineLinkText", ViewOnlineLinkText)),
					new SqlParameter("@ViewOnlineLinkEnabled", ViewOnlineLinkEnabled)
					))
				{
					// The single result row holds the new key. Scope_Identity returns a numeric
					// value, so it is turned to text and parsed: for example 42 becomes "42" and
					// then 42.
					rdr.Read();
					AutoResponderID = int.Parse(rdr["AutoResponderID"].ToString());
				}
				// Cleared only after the key is read, so a failed insert leaves the row marked as
				// new.
				IsNewRow = false;
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					@"update " + TableName + @" set [DisplayName]=@DisplayName, [IsHtml]=@IsHtml, [Subject]=@Subject, [Body]=@Body, [KbSearchCategoryID]=@KbSearchCategoryID, [KbSearchMaxResults]=@KbSearchMaxResults, [ViewOnlineLinkText]=@ViewOnlineLinkText, [ViewOnlineLinkEnabled]=@ViewOnlineLinkEnabled where [AutoResponderID] = @AutoResponderID",
					new SqlParameter("@DisplayName", DisplayName),
					new SqlParameter("@IsHtml", IsHtml),
					new SqlParameter("@Subject", Subject),
					new SqlParameter("@Body", Body),
					KbSearchCategoryID == 0 ? new SqlParameter("@KbSearchCategoryID", DBNull.Value) : new SqlParameter("@KbSearchCategoryID", KbSearchCategoryID),
					new SqlParameter("@KbSearchMaxResults", KbSearchMaxResults),
						(String.IsNullOrEmpty(ViewOnlineLinkText) ? new SqlParameter("@ViewOnlineLinkText", DBNull.Value) : new SqlParameter("@ViewOnlineLinkText", ViewOnlineLinkText)),
					new SqlParameter("@ViewOnlineLinkEnabled", ViewOnlineLinkEnabled),
					new SqlParameter("@AutoResponderID", AutoResponderID)
					);
			}
		}
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				// Opens and closes its own connection on every call. The finally block releases
				// the command and the connection on both paths and when an exception is thrown.
				if (IsNewRow)
				{
					// The insert and the read of InsertId share one lock object from the settings
					// class, so saves that use it do not run their inserts at the same time.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand(@"insert into " + TableName + @" (DisplayName, IsHtml, Subject, Body, KbSearchCategoryID, KbSearchMaxResults, ViewOnlineLinkText, ViewOnlineLinkEnabled) values (@DisplayName, @IsHtml, @Subject, @Body, @KbSearchCategoryID, @KbSearchMaxResults, @ViewOnlineLinkText, @ViewOnlineLinkEnabled)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@DisplayName", DisplayName);
						// Booleans are sent as 1 or 0 rather than as bool parameters.
						cmd.Parameters.Add("@IsHtml", (IsHtml ? 1 : 0));
						cmd.Parameters.Add("@Subject", Subject);
						cmd.Parameters.Add("@Body", Body);
						
							// Same rule as the SQL Server path: category 0 goes in as NULL.
							if (KbSearchCategoryID == 0)
							{
								cmd.Parameters.Add("@KbSearchCategoryID", DBNull.Value);
							}
							else
							{
								cmd.Parameters.Add("@KbSearchCategoryID", KbSearchCategoryID);
							}
						
						cmd.Parameters.Add("@KbSearchMaxResults", KbSearchMaxResults);
						
							if (this.ViewOnlineLinkText == null || this.ViewOnlineLinkText.Length == 0)
							{
								cmd.Parameters.Add("@ViewOnlineLinkText", DBNull.Value);
							}
							else
							{
								cmd.Parameters.Add("@ViewOnlineLinkText", ViewOnlineLinkText);
							}
						
						cmd.Parameters.Add("@ViewOnlineLinkEnabled", (ViewOnlineLinkEnabled ? 1 : 0));
												// InsertId is read from the same command straight
												// after it executes. Convert.ToInt32 narrows the
												// value to the int key.
												cmd.ExecuteNonQuery();
												// Retrieve value of autonum
												AutoResponderID = Convert.ToInt32(cmd.InsertId);
											}
					// Set outside the lock and only after the insert succeeded; an exception skips
					// it.
					IsNewRow = false;
				}
				else
				{
					// The update path takes no lock and sends AutoResponderID as the key of the
					// row to change.
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand(@"update " + TableName + @" set DisplayName=@DisplayName, IsHtml=@IsHtml, Subject=@Subject, Body=@Body, KbSearchCategoryID=@KbSearchCategoryID, KbSearchMaxResults=@KbSearchMaxResults, ViewOnlineLinkText=@ViewOnlineLinkText, ViewOnlineLinkEnabled=@ViewOnlineLinkEnabled where AutoResponderID = @AutoResponderID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@AutoResponderID", AutoResponderID);
					cmd.Parameters.Add("@DisplayName", DisplayName);
					cmd.Parameters.Add("@IsHtml", (IsHtml ? 1 : 0));
					cmd.Parameters.Add("@Subject", Subject);
					cmd.Parameters.Add("@Body", Body);
					
						if (KbSearchCategoryID == 0)
						{
							cmd.Parameters.Add("@KbSearchCategoryID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@KbSearchCategoryID", KbSearchCategoryID);
						}
					
					cmd.Parameters.Add("@KbSearchMaxResults", KbSearchMaxResults);
					
						if (this.ViewOnlineLinkText == null || this.ViewOnlineLinkText.Length == 0)
						{
							cmd.Parameters.Add("@ViewOnlineLinkText", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@ViewOnlineLinkText", ViewOnlineLinkText);
						}
					
					cmd.Parameters.Add("@ViewOnlineLinkEnabled", (ViewOnlineLinkEnabled ? 1 : 0));
										cmd.ExecuteNonQuery();
									}
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}
		/// <summary>
		/// Private; the public route to it is Get. Returns false when no row has the key, leaving
		/// the instance untouched apart from its flags.
		/// </summary>
		private bool Load(int AutoResponderID_In)
		{
			bool blRetVal = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					blRetVal = Load_SQL(AutoResponderID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					blRetVal = Load_MySQLDirect(AutoResponderID_In);
				}
			}
			// Cleared after the impersonation scope ends, on both the found and the not-found
			// outcomes.
			ClearChangedFlags();
			return blRetVal;
		}
		
		private bool Load_SQL(int AutoResponderID_In)
		{
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				@"select * from " + TableName + " where [AutoResponderID] = @AutoResponderID",
				new SqlParameter("@AutoResponderID", AutoResponderID_In)
				))
			{
				// No row means no Clear, so the instance keeps its previous values.
				if (!rdr.Read())
				{
					return false;
				}

				// Clear marks the row as new and FillRow then marks it as existing again. Together
				// they reset every mapped column before the row is copied in.
				Clear();
				FillRow(rdr);
			}

			return true;
		}
		private bool Load_MySQLDirect(int AutoResponderID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(@"select * from " + TableName + @" where AutoResponderID = @AutoResponderID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@AutoResponderID", AutoResponderID_In));
				rdr = cmd.ExecuteReader();
				// The early return still runs the finally block, so the reader, command and
				// connection are released.
				if (rdr == null || !rdr.Read())
				{
					return false;
				}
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
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a new AutoResponderEntity filled from the row, or null when the key is not
		/// found.
		/// </summary>
		public static AutoResponderEntity Get(int AutoResponderID_In)
		{
			AutoResponderEntity retVal = new AutoResponderEntity();
			bool found = retVal.Load(AutoResponderID_In);
			if (!found)
				retVal = null;

			return retVal;
		}
		/// <summary>
		/// Gives the same result as Get but goes through GetItemFromQuery, so the query is
		/// converted for MySQL there.
		/// </summary>
		public static AutoResponderEntity GetByAutoResponderID(int AutoResponderID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where AutoResponderID = @id",
				 new SqlParameter("@id", AutoResponderID_In)
				);
        }
		/// <summary>
		/// Copies one reader row into this instance. The reader must already be positioned on a row
		/// and contain every mapped column by name.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			// MySQL can return tinyint, long or NULL values. Each column is therefore checked for
			// DBNull and converted, not cast.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				// Fix up possible tinyints, longs, and dbnulls...
				object dbval;
				dbval = reader["AutoResponderID"];
				if (dbval == DBNull.Value)
					AutoResponderID = 0;
				else
					AutoResponderID = Convert.ToInt32(dbval);
				dbval = reader["DisplayName"];
				if (dbval == DBNull.Value)
					DisplayName = string.Empty;
				else
					DisplayName = dbval.ToString();
				dbval = reader["IsHtml"];
				if (dbval == DBNull.Value)
					IsHtml = false;
				else
					IsHtml = Convert.ToBoolean(dbval);
				dbval = reader["Subject"];
				if (dbval == DBNull.Value)
					Subject = string.Empty;
				else
					Subject = dbval.ToString();
				dbval = reader["Body"];
				if (dbval == DBNull.Value)
					Body = string.Empty;
				else
					Body = dbval.ToString();
				dbval = reader["KbSearchCategoryID"];
				if (dbval == DBNull.Value)
					KbSearchCategoryID = 0;
				else
					KbSearchCategoryID = Convert.ToInt32(dbval);
				dbval = reader["KbSearchMaxResults"];
				if (dbval == DBNull.Value)
					KbSearchMaxResults = 0;
				else
					KbSearchMaxResults = Convert.ToInt32(dbval);
				dbval = reader["ViewOnlineLinkText"];
				if (dbval == DBNull.Value)
					ViewOnlineLinkText = string.Empty;
				else
					ViewOnlineLinkText = dbval.ToString();
				dbval = reader["ViewOnlineLinkEnabled"];
				if (dbval == DBNull.Value)
					ViewOnlineLinkEnabled = false;
				else
					ViewOnlineLinkEnabled = Convert.ToBoolean(dbval);
			}
			else
			{
				// The direct casts expect SQL Server to return exact types. Only
				// KbSearchCategoryID and ViewOnlineLinkText are treated as nullable in this
				// branch.
				AutoResponderID = (int)reader["AutoResponderID"];
				DisplayName = (string)reader["DisplayName"];
				IsHtml = Convert.ToBoolean(reader["IsHtml"]);
				Subject = (string)reader["Subject"];
				Body = (string)reader["Body"];
				object dbval;
				dbval = reader["KbSearchCategoryID"];
				if (dbval == DBNull.Value)
					KbSearchCategoryID = 0;
				else
					KbSearchCategoryID = (int)dbval;
				KbSearchMaxResults = (int)reader["KbSearchMaxResults"];
				dbval = reader["ViewOnlineLinkText"];
				if (dbval == DBNull.Value)
					ViewOnlineLinkText = string.Empty;
				else
					ViewOnlineLinkText = (string)dbval;
				ViewOnlineLinkEnabled = Convert.ToBoolean(reader["ViewOnlineLinkEnabled"]);
			}
			// A filled instance counts as existing, so its next Save issues an update. The flags
			// raised by the setters above are then cleared.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Any type other than MySQLDirect goes to the SQL Server path here.
		/// </summary>
		public static List<AutoResponderEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				return (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect ?
					GetListFromQuery_MySQLDirect(query, new string[] { }, parameters) :
					GetListFromQuery_SQL(query, new string[] { }, parameters));
			}
		}
		/// <summary>
		/// For each row, every name in extras is read as a column from the same reader and stored
		/// in htExtras. A missing column makes the reader throw.
		/// </summary>
		public static List<AutoResponderEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<AutoResponderEntity> retVal = new List<AutoResponderEntity>();
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				query,
				parameters))
			{
				while (rdr.Read())
				{
					AutoResponderEntity inst = new AutoResponderEntity();
					inst.FillRow(rdr);
					foreach (string s in extras)
					{
						inst.htExtras[s] = rdr[s];
					}
					retVal.Add(inst);
				}
			}
			return retVal;
		}
		public static List<AutoResponderEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<AutoResponderEntity> retVal = new List<AutoResponderEntity>();

			// convert to MySQL parameters
			DataLayerGenerator_Settings.ConvertedMySqlDirectData connData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(connData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, connData.parameters);
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					AutoResponderEntity inst = new AutoResponderEntity();
					inst.FillRow(rdr);
					foreach (string s in extras)
					{
						inst.htExtras[s] = rdr[s];
					}
					retVal.Add(inst);
				}
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return retVal;
		}
		/// <summary>
		/// Like GetListFromQuery, but also copies the columns named in extras, which GetCustomField
		/// can then return.
		/// </summary>
		public static List<AutoResponderEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return GetListFromQuery_MySQLDirect(query, extras, parameters);
					default:
						return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}
		/// <summary>
		/// Returns the first row, or null when there are none. Any further rows are read but
		/// dropped.
		/// </summary>
		public static AutoResponderEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<AutoResponderEntity> list = new List<AutoResponderEntity>();
			using (new DataLayerImpersonate())
			{
				// Only the two named types run a query; any other type leaves the list empty and
				// the method returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						list = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}

			if (list.Count == 0)
				return null;

			return list[0];
		}

		/// <summary>
		/// Gets all items from the table
		/// </summary>
		public static List<AutoResponderEntity> GetAll()
		{
			return GetAll(null);
		}
		/// <summary>
		/// Gets all items from the table
		/// </summary>
        public static List<AutoResponderEntity> GetAll(string orderby)
        {
			string qryOrderBy = "";
			if (!string.IsNullOrEmpty(orderby))
			{
				qryOrderBy = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + qryOrderBy);
        }

		/// <summary>
		/// Keys are AutoResponderID. If two rows had the same key, the later one would replace the
		/// earlier.
		/// </summary>
		public static Dictionary<Int32, AutoResponderEntity> GetDictionary()
		{
			Dictionary<Int32, AutoResponderEntity> myDictionary = new Dictionary<Int32, AutoResponderEntity>();

			List<AutoResponderEntity> myList = GetAll();
			foreach (AutoResponderEntity inst in myList)
			{
				myDictionary[inst.AutoResponderID] = inst;
			}

			return myDictionary;
		}


		/// <summary>
		/// pageindex is zero-based: page 2 with a size of 10 skips 20 rows.
		/// </summary>
		public static List<AutoResponderEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}


		/// <summary>
		/// select, from, where and orderby are pasted into the SQL text as given; only parms are
		/// bound as parameters.
		/// </summary>
		public static List<AutoResponderEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
			{
				// This is required to find the "row" to get from
				throw new ArgumentException("orderby is required");
			}

			// The parameter list is copied once, and its array is passed to both the count query
			// and the row query.
			List<SqlParameter> newparms = new List<SqlParameter>(parms);
			StringBuilder qry = new StringBuilder();
			qry.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
			{
				qry.AppendFormat("where {0} ", where);
			}
			// An empty result means no ranged form was built, and the in-memory branch below is
			// taken instead.
			string rangedQueryStr = DataLayerShortcut.ConvertToRangedQuery(qry.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQueryStr))
			{
				qry.Length = 0;
				qry.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
				{
					qry.AppendFormat("where {0} ", where);
				}
				// The count uses the same from and where clauses, so totalItems counts all
				// matching rows, not just the current page.
				totalItems = DataLayerShortcut.ExecuteScalar(qry.ToString(), newparms.ToArray());
				return GetListFromQuery(rangedQueryStr, newparms.ToArray());
			}
			else
			{
				// no ranged query available, so page through the full result in memory
				qry.Length = 0;
				qry.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
				{
					qry.AppendFormat("where {0} ", where);
				}
				if (!string.IsNullOrEmpty(orderby))
				{
					qry.AppendFormat("order by {0} ", orderby);
				}
				// Loads every matching row in order, then slices it. With 25 rows, skip 20 and
				// take 10: useTake is min(10, 5) = 5, so rows 20 to 24 are returned and totalItems
				// is 25.
				List<AutoResponderEntity> all = new List<AutoResponderEntity>(GetListFromQuery(qry.ToString(), newparms.ToArray()));
				int useSkip = skip;
				// When skip reaches the end, an empty list is returned before totalItems is set,
				// so it stays 0.
				if (useSkip >= all.Count)
				{
					return new List<AutoResponderEntity>();
				}
				int useTake = System.Math.Min(take, all.Count - useSkip);
				List<AutoResponderEntity> retVal = new List<AutoResponderEntity>();
				retVal.AddRange(all.GetRange(useSkip, useTake));
				totalItems = all.Count;
				return retVal;
			}
		}

		/// <summary>
		/// Matches with "=", so rows whose category is stored as NULL, including those saved with
		/// 0, do not match an argument of 0.
		/// </summary>
		public static List<AutoResponderEntity> GetByKbSearchCategoryID(int KbSearchCategoryID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where KbSearchCategoryID = @id",
				 new SqlParameter("@id", KbSearchCategoryID_In)
				);
		}
		/// <summary>
		/// orderBy is appended to the SQL text as given and must be a valid order-by expression.
		/// </summary>
		public static List<AutoResponderEntity> GetByKbSearchCategoryID(int KbSearchCategoryID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where KbSearchCategoryID = @id order by " + orderBy,
				 new SqlParameter("@id", KbSearchCategoryID_In)
				);
        }
	}
}
