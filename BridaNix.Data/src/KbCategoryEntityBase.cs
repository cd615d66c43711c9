/*
 * Maps rows of the KbCategories table over two database paths: SQL Server through SqlHelper, and
 * direct MySQL through CoreLab.MySql, chosen on each call from DataLayerGenerator_Settings.type.
 * Every query path builds objects with FillRow, which marks them as loaded so a later Save issues
 * an update instead of an insert. Save and Load run inside a DataLayerImpersonate scope and reset
 * the per-property change flags afterwards. Paging uses a ranged query from DataLayerShortcut when
 * one is produced, otherwise it slices the full ordered result in memory. A parent id of 0 is
 * written as NULL and read back as 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data 
{
	/// <summary>
	/// Business class for table: KbCategories
	/// </summary>
	[Serializable]
	public class KbCategoryEntityBase: EntityBase
	{
		/// <summary>
		/// On SQL Server the name is bracketed and dbo-qualified; on the other path the prefixed
		/// name is used bare.
		/// </summary>
		public static string TableName
		{
			get { return DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" + Constants.DBPrefix + "KbCategories]" : Constants.DBPrefix + "KbCategories"; }
		}
		public const int DBNOKEY = 0;

		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _KbCategoryID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbCategoryID;
		/// <summary>
		/// Each setter raises its change flag only when the value actually differs. Flags are reset
		/// only through ClearChangedFlags, so a value changed and then changed back still counts as
		/// changed.
		/// </summary>
		public int KbCategoryID
		{
			get { return _KbCategoryID; }
			set
			{
				if (value != _KbCategoryID)
					changeFlag_KbCategoryID = true;
				_KbCategoryID = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _KbCategoryID_Parent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbCategoryID_Parent;
		public int KbCategoryID_Parent
		{
			get { return _KbCategoryID_Parent; }
			set
			{
				if (value != _KbCategoryID_Parent)
					changeFlag_KbCategoryID_Parent = true;
				_KbCategoryID_Parent = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _CategoryName = string.Empty;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_CategoryName;
		public string CategoryName
		{
			get { return _CategoryName; }
			set
			{
				if (!changeFlag_CategoryName && value != _CategoryName)
					changeFlag_CategoryName = true;
				_CategoryName = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsPrivate;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsPrivate;
		public bool IsPrivate
		{
			get { return _IsPrivate; }
			set
			{
				if (value != _IsPrivate)
					changeFlag_IsPrivate = true;
				_IsPrivate = value;
			}
		}




		#region GetColumnNames

		/// <summary>
		/// The qualifier is prefixed when given: "t" yields
		/// "t.[KbCategoryID],t.[KbCategoryID_Parent],t.[CategoryName],t.[IsPrivate]". The square
		/// brackets are SQL Server syntax.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format("{0}[KbCategoryID],", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
			sb.Append(string.Format("{0}[KbCategoryID_Parent],", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
			sb.Append(string.Format("{0}[CategoryName],", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
			sb.Append(string.Format("{0}[IsPrivate]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
			return sb.ToString();
		}	

		#endregion
		#region Custom Fields

		/// <summary>
		/// Holds extra result columns requested through GetListFromQueryWithCustomFields; keys are
		/// case-insensitive.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		public object GetCustomField(string fieldName)
		{
			object _temp;
			// Returns null for a name that was never added.
			htExtras.TryGetValue(fieldName, out _temp);
			return _temp;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		#endregion
		/// <summary>
		/// Decides between insert and update in Save. It is true on a new object, cleared by
		/// FillRow and by a successful insert, and set again by Clear.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Assigning through the properties raises flags, so they are cleared afterwards; the
		/// object then looks brand new, and the next Save inserts.
		/// </summary>
		public void Clear()
		{
			KbCategoryID = 0;
			KbCategoryID_Parent = 0;
			CategoryName = string.Empty;
			IsPrivate = false;
			this.ClearChangedFlags();
			this.IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_KbCategoryID = false;
			changeFlag_KbCategoryID_Parent = false;
			changeFlag_CategoryName = false;
			changeFlag_IsPrivate = false;
		}


		#region MySql helpers

		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing.
			if (ps == null)
			{
				return;
			}
			foreach (MySqlParameter param in ps)
			{
				cmd.Parameters.Add(param);
			}
		}

		#endregion

		protected static void Delete(int KbCategoryID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where KbCategoryID=@kbcategoryid", new SqlParameter("@kbcategoryid", KbCategoryID_In));
		}


		/// <summary>
		/// All columns are written regardless of the change flags. If the type matches neither
		/// database, nothing is written, but the flags are still cleared.
		/// </summary>
		public virtual void Save()
		{
			using (new Data.DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					this.Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					this.Save_MySQLDirect();

				this.ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				// The insert and Scope_Identity run in one batch, so the returned id is this
				// row's. Scope_Identity yields a decimal, hence the parse through its string form.
				// A parent of 0 is sent as NULL.
				using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([KbCategoryID_Parent], [CategoryName], [IsPrivate]) values (@KbCategoryID_Parent, @CategoryName, @IsPrivate);  select Scope_Identity() as KbCategoryID;", KbCategoryID_Parent == 0 ? new SqlParameter("@KbCategoryID_Parent", DBNull.Value) : new SqlParameter("@KbCategoryID_Parent", KbCategoryID_Parent), new SqlParameter("@CategoryName", CategoryName), new SqlParameter("@IsPrivate", IsPrivate)))
				{
					rdr.Read();
					KbCategoryID = int.Parse(rdr["KbCategoryID"].ToString());
				}
				this.IsNewRow = false;
			}
			else
			{
				// Rewrites all three data columns, keyed by id.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [KbCategoryID_Parent]=@KbCategoryID_Parent, [CategoryName]=@CategoryName, [IsPrivate]=@IsPrivate where [KbCategoryID] = @KbCategoryID", KbCategoryID_Parent == 0 ? new SqlParameter("@KbCategoryID_Parent", DBNull.Value) : new SqlParameter("@KbCategoryID_Parent", KbCategoryID_Parent), new SqlParameter("@CategoryName", CategoryName), new SqlParameter("@IsPrivate", IsPrivate), new SqlParameter("@KbCategoryID", KbCategoryID));
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				
				if (this.IsNewRow)
				{
					// The lock keeps concurrent saves in this process from interleaving between
					// the insert and the read of InsertId.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(Data.DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (KbCategoryID_Parent, CategoryName, IsPrivate) values (@KbCategoryID_Parent, @CategoryName, @IsPrivate)", conn);
						cmd.CommandType = System.Data.CommandType.Text;
						if (KbCategoryID_Parent == 0)
							cmd.Parameters.Add("@KbCategoryID_Parent", DBNull.Value);
						else
							cmd.Parameters.Add("@KbCategoryID_Parent", KbCategoryID_Parent);
						cmd.Parameters.Add("@CategoryName", CategoryName);
						// The boolean is stored as 1 or 0.
						cmd.Parameters.Add("@IsPrivate", IsPrivate ? 1 : 0);
						cmd.ExecuteNonQuery();
						KbCategoryID = Convert.ToInt32(cmd.InsertId);
					}

                    // Set only after the id is read; if the insert throws, the object stays new.
                    this.IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(Data.DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set KbCategoryID_Parent=@KbCategoryID_Parent, CategoryName=@CategoryName, IsPrivate=@IsPrivate where KbCategoryID = @KbCategoryID", conn);
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Parameters.Add("@KbCategoryID", KbCategoryID);
					if (KbCategoryID_Parent == 0)
						cmd.Parameters.Add("@KbCategoryID_Parent", DBNull.Value);
					else
						cmd.Parameters.Add("@KbCategoryID_Parent", KbCategoryID_Parent);
					cmd.Parameters.Add("@CategoryName", CategoryName);
					cmd.Parameters.Add("@IsPrivate", IsPrivate ? 1 : 0);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs on both success and failure, closing whatever was opened.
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
		/// Returns false when no row has the id; the object then keeps its prior field values, and
		/// its change flags are still cleared.
		/// </summary>
		private bool Load(int KbCategoryID_In)
		{
			bool ret_bool = false;
			using (new Data.DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					ret_bool = Load_SQL(KbCategoryID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret_bool = Load_MySQLDirect(KbCategoryID_In);
			}
			this.ClearChangedFlags();
			return ret_bool;
		}

		private bool Load_SQL(int KbCategoryID_In)
		{
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [KbCategoryID] = @KbCategoryID", new SqlParameter("@KbCategoryID", KbCategoryID_In)))
			{
				if (!rdr.Read())
					return false;
				// Clear runs only after a row is found, so a miss leaves the object untouched.
				this.Clear();
				this.FillRow(rdr);
			}
			return true;
		}

		private bool Load_MySQLDirect(int KbCategoryID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(Data.DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where KbCategoryID = @KbCategoryID", conn);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@KbCategoryID", KbCategoryID_In));
				rdr = cmd.ExecuteReader();
				// Returning here still runs the finally block that closes the reader, command and
				// connection.
				if (rdr == null || !rdr.Read())
					return false;
				this.Clear();
				this.FillRow(rdr);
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
		/// Returns null rather than an empty object when the id is not found.
		/// </summary>
		public static KbCategoryEntity Get(int KbCategoryID_In)
		{
			KbCategoryEntity kbCategoryEntity = new KbCategoryEntity();
			if (!kbCategoryEntity.Load(KbCategoryID_In))
				kbCategoryEntity = null;			
			return kbCategoryEntity;
		}
	
		public static KbCategoryEntity GetByKbCategoryID(int KbCategoryID_In)
		{
			// Gives the same result as Get, but goes through the shared list query and takes its
			// first row.
			return KbCategoryEntity.GetItemFromQuery("select * from " + TableName + " where KbCategoryID = @id", new SqlParameter("@id", KbCategoryID_In));
		}

		/// <summary>
		/// Copies one reader row onto this object, then marks it as loaded with no pending changes.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object _temp;

			// note that if the database is mysql, retrieving data sometimes requires a left cast to the correct data type
			// This is because the execution sometimes forwards to CoreLab.MySql - which will not cast to the desired data
			// type.  (For example, if a field is a tinyint, corelab will only retrieve a byte even if we want an int.)
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				_temp = reader["KbCategoryID"];
				if (_temp == DBNull.Value)
					KbCategoryID = 0;
				else
					KbCategoryID = Convert.ToInt32(_temp);
				_temp = reader["KbCategoryID_Parent"];
				if (_temp == DBNull.Value)
					KbCategoryID_Parent = 0;
				else
					KbCategoryID_Parent = Convert.ToInt32(_temp);
				_temp = reader["CategoryName"];
				if (_temp == DBNull.Value)
					CategoryName = string.Empty;
				else
					CategoryName = _temp.ToString();
				_temp = reader["IsPrivate"];
				if (_temp == DBNull.Value)
					IsPrivate = false;
				else
					IsPrivate = Convert.ToBoolean(_temp);
			}
			else
			{
				// This branch casts directly and maps only a NULL parent, turning it into 0 to
				// match the NULL that Save writes for parent 0.
				KbCategoryID = (int)reader["KbCategoryID"];
				_temp = reader["KbCategoryID_Parent"];
				if (_temp == DBNull.Value)
					KbCategoryID_Parent = 0;
				else
					KbCategoryID_Parent = (int)_temp;
				CategoryName = (string)reader["CategoryName"];
				IsPrivate = Convert.ToBoolean(reader["IsPrivate"]);
			}	
				
			// From here on, Save updates this row instead of inserting it.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		
		public static List<KbCategoryEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbCategoryEntity> ret = null;
			using (new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect takes the SQL Server path.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				else
					ret = GetListFromQuery_SQL(query, new string[0], parameters);
			}
			return ret;
		}
		public static List<KbCategoryEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbCategoryEntity> ret = new List<KbCategoryEntity>();
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					KbCategoryEntity item = new KbCategoryEntity();
					item.FillRow(rdr);
					// Each extras name must be a column in the result set; its raw value is stored
					// under that name for GetCustomField.
					foreach (string s in extras)
						item.htExtras[s] = rdr[s];
					ret.Add(item);
				}
			}
			return ret;
		}	
		
		public static List<KbCategoryEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbCategoryEntity> ret = new List<KbCategoryEntity>();
			// The query text and parameters are converted before use, so callers pass SqlParameter
			// objects on both paths.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(Data.DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = System.Data.CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				rdr = cmd.ExecuteReader();

				while (rdr.Read())
				{
					KbCategoryEntity item = new KbCategoryEntity();
					item.FillRow(rdr);
					foreach (string s in extras)
						item.htExtras[s] = rdr[s];
					ret.Add(item);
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
			return ret;
		}	
		public static List<KbCategoryEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbCategoryEntity> ret = null;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
				else
					ret = GetListFromQuery_SQL(query, extras, parameters);
			}
			return ret;
		}
		 
		/// <summary>
		/// Unlike GetListFromQuery, a type that matches neither case leaves the list empty, so the
		/// result is null. When several rows match, only the first is returned.
		/// </summary>
		public static KbCategoryEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbCategoryEntity> list = new List<KbCategoryEntity>();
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
			
			if (list.Count == 0)
				return null;
			else
				return list[0];

		}

		#region Basic Queries

		public static List<KbCategoryEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// orderby is appended as raw SQL text; null or empty means no order clause.
		/// </summary>
		public static List<KbCategoryEntity> GetAll(string orderby)
		{
			string ordersql = "";
			if (!string.IsNullOrEmpty(orderby))
				ordersql = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + ordersql);
		}

		#endregion

		#region Paging Queries

		/// <summary>
		/// Keyed by id; a duplicate id keeps the last row read.
		/// </summary>
		public static Dictionary<int, KbCategoryEntity> GetDictionary()
		{
			Dictionary<int, KbCategoryEntity> dict = new Dictionary<int, KbCategoryEntity>();
			List<KbCategoryEntity> cats = GetAll();
			foreach (KbCategoryEntity cat in cats)
				dict[cat.KbCategoryID] = cat;
			return dict;
		}
	
		
		public static List<KbCategoryEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: page 2 with size 10 skips 20 rows.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}


		/// <summary>
		/// Builds select, from and where from the given fragments, which are inserted as raw text.
		/// ConvertToRangedQuery gets the first chance to produce a server-side range; an empty
		/// result falls back to loading every row.
		/// </summary>
		public static List<KbCategoryEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

			List<SqlParameter> lstParms = new List<SqlParameter>();
			StringBuilder query = new StringBuilder();
			lstParms.AddRange(parms);
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);

			string newQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);

			if (!string.IsNullOrEmpty(newQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);
				// The count uses the same where clause and parameters, so totalItems reflects the
				// filtered set rather than the whole table.
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), lstParms.ToArray());
				return GetListFromQuery(newQuery, lstParms.ToArray());
			}
			else
			{
				query.Length = 0;
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    query.AppendFormat("order by {0} ", orderby);


				List<KbCategoryEntity> all = new List<KbCategoryEntity>(GetListFromQuery(query.ToString(), lstParms.ToArray()));

				// Example: with 25 rows, skip 20 and take 10 give items = min(10, 25-20) = 5,
				// returning rows 20 to 24 with totalItems 25.
				int index = skip;
				// When skip is past the end, an empty list comes back and totalItems stays 0.
				if (index >= all.Count)
					return new List<KbCategoryEntity>();
				int items = Math.Min(take, all.Count - index);

				List<KbCategoryEntity> range = new List<KbCategoryEntity>();
				range.AddRange(all.GetRange(index, items));

				totalItems = all.Count;
				return range;


			}
		}


#endregion


		#region Queries based on KbCategoryEntity
		public static List<KbCategoryEntity> GetByKbCategoryID_Parent(int KbCategoryID_Parent_In)
		{
			// Matches only rows whose stored parent column equals the given id.
			return GetListFromQuery("select * from " + TableName + " where KbCategoryID_Parent = @id", new SqlParameter("@id", KbCategoryID_Parent_In));
		}
		public static List<KbCategoryEntity> GetByKbCategoryID_Parent(int KbCategoryID_Parent_In, string orderBy)
		{
			// orderBy is appended as raw SQL text after the parent filter.
			return GetListFromQuery("select * from " + TableName + " where KbCategoryID_Parent = @id order by " + orderBy, new SqlParameter("@id", KbCategoryID_Parent_In));
		}

		#endregion
	}
}
