/*
 * Maps rows of the Signatures table to objects and back, for either SQL Server or MySQL, choosing
 * the path at each call from DataLayerGenerator_Settings.type. Loading reads a row through
 * FillRow, which sets the properties, marks the object as an existing row and clears its change
 * flags. Save then inserts or updates depending on IsNewRow, and clears the flags again. The
 * static query helpers run any select text, build one SignatureEntity per row, and can copy extra
 * named columns into a per-object dictionary. Paging first asks DataLayerShortcut for a ranged
 * query and, when none comes back, loads the whole result and slices it in memory.
 */
using System;
using System.Data;
using CoreLab.MySql;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Diagnostics;

namespace BridaNix.Data
{
	/// <summary>
	/// Holds one row's column values plus a change flag per column; the flags are protected, so
	/// subclasses can see which columns were given a different value since the last load, save or
	/// clear.
	/// </summary>
	[Serializable()]
	public class SignatureEntityBase: EntityBase
	{
		/// <summary>
		/// Key value meaning "no row": Clear sets SignatureID to it, and the MySQL branch of
		/// FillRow uses it when the key column is DBNull.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, so a prefix of "x_" yields
		/// "[dbo].[x_Signatures]"; otherwise it is the bare "x_Signatures". The result is spliced
		/// directly into every SQL string below.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "Signatures]";
				else
					return Constants.DBPrefix + "Signatures";
			}
		}

		/// <summary>
		/// Chooses insert versus update in Save. It starts true, becomes false after a successful
		/// insert or after FillRow reads a row, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		#region Public Properties

		public int SignatureID
		{
			[DebuggerStepThrough()]
			get { return _SignatureID; }
			[DebuggerStepThrough()]
			set
			{
				// The flag is raised only on a real change, so assigning the current value again
				// leaves it as it was.
				if (value != _SignatureID)
					changeFlag_SignatureID = true;
				_SignatureID = value;
			}
		}

		public Nullable<int> BrandID
		{
			[DebuggerStepThrough()]
			get { return _BrandID; }
			[DebuggerStepThrough()]
			set
			{
				Nullable<int> valueNotNull = value;
				Nullable<int> _BrandIDNotNull = _BrandID;

				// The lifted == on Nullable<int> treats two nulls as equal and null versus any
				// number as unequal, so null to null raises no flag but null to 5 does.
				if (!(valueNotNull == _BrandIDNotNull))
					changeFlag_BrandID = true;
				_BrandID = value;
			}
		}

		public Nullable<int> DepartmentID
		{
			[DebuggerStepThrough()]
			get { return _DepartmentID; }
			[DebuggerStepThrough()]
			set
			{
				Nullable<int> valueNotNull = value;
				Nullable<int> _DepartmentIDNotNull = _DepartmentID;

				if (!(valueNotNull == _DepartmentIDNotNull))
					changeFlag_DepartmentID = true;
				_DepartmentID = value;
			}
		}

		public Nullable<int> GroupID
		{
			[DebuggerStepThrough()]
			get { return _GroupID; }
			[DebuggerStepThrough()]
			set
			{
				Nullable<int> valueNotNull = value;
				Nullable<int> _GroupIDNotNull = _GroupID;

				if (!(valueNotNull == _GroupIDNotNull))
					changeFlag_GroupID = true;
				_GroupID = value;
			}
		}

		public string Signature
		{
			[DebuggerStepThrough()]
			get { return _Signature; }
			[DebuggerStepThrough()]
			set
			{
				// Once the flag is set the comparison is skipped; the value is still stored, and
				// the flag stays set even if the text is changed back.
				if (!changeFlag_Signature)
				{
					if (value != _Signature )
						changeFlag_Signature = true;
				}
				_Signature = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Prefixes each column with the given table or alias: "s" gives
		/// "s.[SignatureID],s.[BrandID],...", while null or empty gives
		/// "[SignatureID],[BrandID],...".
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format(
					"{0}[SignatureID]," + 
					"{0}[BrandID]," + 
					"{0}[DepartmentID]," + 
					"{0}[GroupID]," + 
					"{0}[Signature]",
					string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."  );
		}

		/// <summary>
		/// Extra columns copied in by the custom-field queries or added by callers; keys ignore
		/// case, so "Total" and "total" are the same entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, Object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Returns null for a name that was never stored, since TryGetValue leaves val at its
		/// default.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object val;
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}

		/// <summary>
		/// Overwrites any entry with the same name, compared case-insensitively, instead of
		/// throwing.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Resets to the state of a fresh object. The setters raise flags that ClearChangedFlags
		/// then drops, and the object counts as new, so the next Save inserts. Custom fields in
		/// htExtras are kept.
		/// </summary>
		public void Clear()
		{
			SignatureID = DBNOKEY;
			BrandID = null;
			DepartmentID = null;
			GroupID = null;
			Signature = string.Empty; //Need to match up with default value to avoid concurrency trouble
			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_SignatureID = false;
			changeFlag_BrandID = false;
			changeFlag_DepartmentID = false;
			changeFlag_GroupID = false;
			changeFlag_Signature = false;
		}

		#region Change Flags

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SignatureID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SignatureID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _BrandID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_BrandID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DepartmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_GroupID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Signature = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Signature;

		#endregion

		#endregion

		#region Protected Methods

		/// <summary>
		/// A null array adds nothing; otherwise each parameter is appended in the order given.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null) return;
			foreach (var p in ps)
				cmd.Parameters.Add(p);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Uses DataLayerShortcut with a SqlParameter whatever the backend; the id is bound as a
		/// parameter while the table name is concatenated.
		/// </summary>
		protected static void Delete(int SignatureID_In)
		{
			DataLayerShortcut.ExecuteNonQuery(
			  "delete from " + TableName + " where SignatureID=@signatureid", 
				new SqlParameter("@signatureid", SignatureID_In));
		}

		/// <summary>
		/// Saves the current object to the database, whether it
		/// is new or not.
		/// </summary>
		public virtual void Save()
		{
			// The impersonation scope covers the write and the flag reset. If the configured type
			// is neither SqlServer nor MySQLDirect, no row is written but the flags are still
			// cleared.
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

				// Reached only if the save did not throw, so a failed save keeps its flags.
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if( IsNewRow )
			{
				string connstr=DataLayerGenerator_Settings.DBSTRING;
				CommandType type=CommandType.Text;
				// The insert and the Scope_Identity select go in one batch, so the new key comes
				// back in the same reader under the name SignatureID.
				string sqlcommand = "insert into " + TableName + " ([BrandID], [DepartmentID], [GroupID], [Signature]) values (@BrandID, @DepartmentID, @GroupID, @Signature);  select Scope_Identity() as SignatureID;";
				
				// Null ids are sent as DBNull.Value so the column gets SQL NULL.
				SqlParameter[] parms = new SqlParameter[]
				{
					BrandID == null ? new SqlParameter("@BrandID", DBNull.Value) : new SqlParameter("@BrandID", BrandID),
					DepartmentID == null ? new SqlParameter("@DepartmentID", DBNull.Value) : new SqlParameter("@DepartmentID", DepartmentID),
					GroupID == null ? new SqlParameter("@GroupID", DBNull.Value) : new SqlParameter("@GroupID", GroupID),
					new SqlParameter("@Signature", Signature)
				};
				
				using(SqlDataReader readerResult = SqlHelper.ExecuteReader(connstr, type, sqlcommand, parms))
				{
					readerResult.Read();
					// Scope_Identity returns a decimal, so the value is turned into text and
					// parsed, e.g. 42 becomes "42" and then the int 42.
					SignatureID = Int32.Parse(readerResult["SignatureID"].ToString());
				}

				// Set only after the key is read, so a failing insert leaves the object marked as
				// new.
				IsNewRow = false;
			}
			else
			{
				// Writes every column, not only the flagged ones, and matches the row by
				// SignatureID.
				SqlHelper.ExecuteNonQuery(
					DataLayerGenerator_Settings.DBSTRING, 
					CommandType.Text, 
					"update " + TableName + 
					" set [BrandID]=@BrandID, [DepartmentID]=@DepartmentID, [GroupID]=@GroupID, [Signature]=@Signature where [SignatureID] = @SignatureID", 
					(BrandID == null ? new SqlParameter("@BrandID", DBNull.Value) : new SqlParameter("@BrandID", BrandID)) , 
					(DepartmentID == null ? new SqlParameter("@DepartmentID", DBNull.Value) : new SqlParameter("@DepartmentID", DepartmentID)) , 
					(GroupID == null ? new SqlParameter("@GroupID", DBNull.Value) : new SqlParameter("@GroupID", GroupID)) , 
					new SqlParameter("@Signature", Signature) , 
					new SqlParameter("@SignatureID", SignatureID)
					);
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;

			try
			{
				if (IsNewRow)
				{
					// The insert and the InsertId read happen under one shared lock, so no other
					// save in this process that takes the same lock can run between them.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (BrandID, DepartmentID, GroupID, Signature) values (@BrandID, @DepartmentID, @GroupID, @Signature)", conn);
						cmd.CommandType = CommandType.Text;
						if (BrandID == null) cmd.Parameters.Add("@BrandID", DBNull.Value);
						else cmd.Parameters.Add("@BrandID", BrandID);
						if (DepartmentID == null) cmd.Parameters.Add("@DepartmentID", DBNull.Value);
						else cmd.Parameters.Add("@DepartmentID", DepartmentID);
						if (GroupID == null) cmd.Parameters.Add("@GroupID", DBNull.Value);
						else cmd.Parameters.Add("@GroupID", GroupID);
						cmd.Parameters.Add("@Signature", Signature);
						cmd.ExecuteNonQuery();
						// InsertId is the auto-increment value MySQL produced for this insert,
						// converted to the int key.
						SignatureID = Convert.ToInt32(cmd.InsertId);
					}
					
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set BrandID=@BrandID, DepartmentID=@DepartmentID, GroupID=@GroupID, Signature=@Signature where SignatureID = @SignatureID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@SignatureID", SignatureID);
					if (BrandID == null) cmd.Parameters.Add("@BrandID", DBNull.Value);
					else cmd.Parameters.Add("@BrandID", BrandID);
					if (DepartmentID == null) cmd.Parameters.Add("@DepartmentID", DBNull.Value);
					else cmd.Parameters.Add("@DepartmentID", DepartmentID);
					if (GroupID == null) cmd.Parameters.Add("@GroupID", DBNull.Value);
					else cmd.Parameters.Add("@GroupID", GroupID);
					cmd.Parameters.Add("@Signature", Signature);
					cmd.ExecuteNonQuery();
				}

			}
			finally
			{
				// Runs on success and on exception. The null checks cover failures that happen
				// before the command or connection exists.
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		#region Load Methods

		/// <summary>
		/// Returns false when no row has the key; in that case the field values are left unchanged.
		/// </summary>
		private bool Load(int SignatureID_In)
		{
			bool ret = false;
			// Without braces this using covers only the switch, so the impersonation ends before
			// ClearChangedFlags runs.
			using (new DataLayerImpersonate())

			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.SqlServer:
					ret = Load_SQL(SignatureID_In);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					ret = Load_MySQLDirect(SignatureID_In);
					break;
			}

			// With an unrecognised database type, nothing is loaded and ret stays false.
			ClearChangedFlags();
			return ret;
		}

		private bool Load_SQL(int SignatureID_In)
		{
			using(SqlDataReader reader = SqlHelper.ExecuteReader(
				DataLayerGenerator_Settings.DBSTRING, 
				CommandType.Text, 
				"select * from " + TableName + " where [SignatureID] = @SignatureID", 
				new SqlParameter("@SignatureID", SignatureID_In)))
			{
				// Returning here, before Clear, leaves the fields untouched when the key is
				// missing.
				if(!reader.Read())
					return false;
		
				// Clear runs first so no value from an earlier load survives; FillRow then sets
				// every column.
				Clear();

				FillRow(reader);
			}

			return true;
		}

		private bool Load_MySQLDirect(int SignatureID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where SignatureID = @SignatureID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@SignatureID", SignatureID_In));

				reader = cmd.ExecuteReader();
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

		/// <summary>
		/// Gives null rather than an empty entity when no row has that key.
		/// </summary>
		public static SignatureEntity Get(int SignatureID_In)
		{
			SignatureEntity ret = new SignatureEntity();
			bool found = ret.Load(SignatureID_In);
			if(!found)
				ret=null;
			return ret;
		}

		public static SignatureEntity GetBySignatureID(int SignatureID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where SignatureID = @id", new SqlParameter("@id", SignatureID_In));
		}
		#endregion Load Methods

		/// <summary>
		/// The MySQL branch converts with Convert.ToInt32, so any numeric column type works, and it
		/// maps a DBNull key to DBNOKEY and DBNull text to empty. The SQL Server branch casts
		/// directly, so SignatureID must be a non-null int and Signature a non-null string, or the
		/// cast throws.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object val;

			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				val = reader["SignatureID"];
				if (val == DBNull.Value)
					this.SignatureID = DBNOKEY;
				else
					this.SignatureID = Convert.ToInt32(val);

				val = reader["BrandID"];
				if (val == DBNull.Value)
					this.BrandID = null;
				else
					this.BrandID = Convert.ToInt32(val);

				val = reader["DepartmentID"];
				if (val == DBNull.Value)
					this.DepartmentID = null;
				else
					this.DepartmentID = Convert.ToInt32(val);

				val = reader["GroupID"];
				if (val == DBNull.Value)
					this.GroupID = null;
				else
					this.GroupID = Convert.ToInt32(val);

				val = reader["Signature"];
				if (val == DBNull.Value)
					this.Signature = string.Empty;
				else
					this.Signature = val.ToString();
			}
			else
			{

SignatureID =           (int)reader["SignatureID"];
				val = reader["BrandID"];
				if (val == DBNull.Value)
					this.BrandID = null;
				else
					this.BrandID =           (int)val;
				val = reader["DepartmentID"];
				if (val == DBNull.Value)
					this.DepartmentID = null;
				else
					this.DepartmentID =           (int)val;
				val = reader["GroupID"];
				if (val == DBNull.Value)
					this.GroupID = null;
				else
					this.GroupID =           (int)val;
Signature =           (string)reader["Signature"];

			}
			// Marks the row as existing and drops the flags the setters above just raised, so a
			// freshly filled object counts as unchanged.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Any type other than MySQLDirect is handled as SQL Server. No extra columns are copied.
		/// </summary>
		public static List<SignatureEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SignatureEntity> ret;
			using (new DataLayerImpersonate())

			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
					break;
				default:
					ret = GetListFromQuery_SQL(query, new string[0], parameters);
					break;
			}

			return ret;
		}

		public static List<SignatureEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SignatureEntity> ret = new List<SignatureEntity>();

			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while(reader.Read())
				{
					SignatureEntity item = new SignatureEntity();
					item.FillRow(reader);

					// Each name in extras must be a column of the result set; its raw value,
					// DBNull included, is stored in htExtras.
					foreach (string extra in extras)
						item.htExtras[extra] = reader[extra];

					ret.Add(item);
				}
			}

			return ret;
		}

		public static List<SignatureEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SignatureEntity> ret = new List<SignatureEntity>();
			// The query text and SqlParameters are rewritten for MySQL before use. In finally the
			// reader is closed before the connection.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);

				reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					SignatureEntity item = new SignatureEntity();
					item.FillRow(reader);

					foreach (string extra in extras)
						item.htExtras[extra] = reader[extra];

					ret.Add(item);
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

			return ret;
		}

		public static List<SignatureEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SignatureEntity> ret;
			using (new DataLayerImpersonate())

			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
					break;
				default:
					ret = GetListFromQuery_SQL(query, extras, parameters);
					break;
			}

			return ret;
		}

		/// <summary>
		/// Only the first row is kept even when several match. With a type other than the two
		/// handled, items stays empty and null is returned.
		/// </summary>
		public static SignatureEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SignatureEntity> items = new List<SignatureEntity>();

			using (new DataLayerImpersonate())

			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.SqlServer:
					items = GetListFromQuery_SQL(query, new string[0], parameters);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					items = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
					break;
			}

			// An empty result gives null rather than throwing on items[0].
			if (items.Count == 0)
				return null;
			return items[0];
		}

		public static List<SignatureEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// orderby is appended as raw text, e.g. "Signature desc" gives "select * from
		/// &lt;table&gt; order by Signature desc"; null or empty adds no clause.
		/// </summary>
		public static List<SignatureEntity> GetAll(string orderby)
		{
			string orderbyClause = "";
			if (!string.IsNullOrEmpty(orderby))
				orderbyClause = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + orderbyClause);
		}

		/// <summary>
		/// If two rows share a SignatureID, the later one replaces the earlier one.
		/// </summary>
		public static Dictionary<int, SignatureEntity> GetDictionary()
		{
			Dictionary<int, SignatureEntity> dict = new Dictionary<int, SignatureEntity>();

			List<SignatureEntity> items = GetAll();

			foreach (SignatureEntity item in items)
			{
				dict[item.SignatureID] = item;
			}

			return dict;
		}

		/// <summary>
		/// pageindex is zero-based: page 2 with size 10 becomes skip 20, take 10.
		/// </summary>
		public static List<SignatureEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// select, from, where and orderby are inserted as raw SQL text; the same parms serve both
		/// the count query and the data query.
		/// </summary>
		public static List<SignatureEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;

			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> p = new List<SqlParameter>(parms);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			// An empty result from ConvertToRangedQuery selects the in-memory path below.
			string rangeSQL = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

			if (!string.IsNullOrEmpty(rangeSQL))
			{
				//we can use a sql query to get number of total items
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);


				// totalItems counts all matching rows, not only the rows of this page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), p.ToArray());

				return GetListFromQuery(rangeSQL, p.ToArray());
			}
			else
			{
				//since we can't use a sql query to get range with mysql.net, we're going to cache the entire result in memory and go from there.
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);

				List<SignatureEntity> items = new List<SignatureEntity>(GetListFromQuery(sb.ToString(), p.ToArray()));

				//this is not very efficient if total items in cache are large
				//which is why we can't use this technique for sql 2000
				int start = skip;
				
				// A start past the end returns an empty list, and totalItems stays 0.
				if (start >= items.Count)
					return new List<SignatureEntity>();

				// Trims take to the rows that are left: with 25 rows, skip 20 and take 10, stop is
				// min(10, 5) = 5, so rows 20 to 24 are returned and totalItems is 25.
				int stop = Math.Min(take, items.Count - start);

				List<SignatureEntity> items2 = new List<SignatureEntity>();

				items2.AddRange(items.GetRange(start, stop));

				totalItems = items.Count;
				return items2;
			}
		}

		public static List<SignatureEntity> GetByBrandID(Nullable<int> BrandID_In)
		{
			// Returns an empty list, not null, when no row matches.
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id", new SqlParameter("@id", BrandID_In));
		}

		public static List<SignatureEntity> GetByBrandID(Nullable<int> BrandID_In, string orderBy)
		{
			// orderBy is concatenated unchecked, so it must be a valid SQL order list.
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy, new SqlParameter("@id", BrandID_In));
		}

		#endregion Data Access
	}
}
