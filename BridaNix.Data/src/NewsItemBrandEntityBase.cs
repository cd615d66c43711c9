using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Common;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// The NewsItemBrand entity class which is used to represent entities in the NewsItemsBrands table.
	/// </summary>
	[Serializable]
	public class NewsItemBrandEntityBase : EntityBase
	{
		/// <summary>
		/// Zero marks an unset key; Clear resets both IDs to it.
		/// </summary>
		public const int DBNOKEY = 0;

		/// <summary>
		/// Name of the table in the associated database
		/// </summary>
		public static string TableName
		{
			get
			{
				// SQL Server gets a bracketed, schema-qualified name; MySQL gets the bare prefixed
				// name.
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "NewsItemsBrands]";
				else
					return Constants.DBPrefix + "NewsItemsBrands";
			}
		}

		#region Column data and Change Flags
		
		/// <summary>
		/// This attribute is Required and Key
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _NewsItemID;
		/// <summary>
		/// This the change flag attribute for the NewsItemID attribute
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemID;
		
		/// <summary>
		/// This attribute is Required and Key
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _BrandID;
		/// <summary>
		/// This the change flag attribute for the BrandID attribute
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_BrandID;
		
		#endregion

		#region Column Properties

		/// <summary>
		/// This attribute maps to the column NewsItemID in the NewsItemsBrands table.
		/// </summary>
		public int NewsItemID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _NewsItemID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The change flag is raised only when the value actually differs, so assigning the
				// same value leaves it untouched.
				if (value != _NewsItemID)
				{
					changeFlag_NewsItemID = true;
				}
				
				_NewsItemID = value;
			}
		}

		/// <summary>
		/// This attribute maps to the column BrandID in the NewsItemsBrands table.
		/// </summary>
		public int BrandID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _BrandID;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				if (value != _BrandID)
				{
					changeFlag_BrandID = true;
				}
				
				_BrandID = value;
			}
		}

		#endregion

		#region Methods
	
		/// <summary>
		/// Returns a comma-delimited string of column names for the NewsItemBrand table
		/// </summary>
		/// <param name="tableNameToUse">Table name to use.  If passed in null or empty, no dot syntax will be used to reference the column names:  column instead of Table.column.</param>
		/// <returns>A comma-delimited string of column names for the NewsItemBrand table</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// With "nib" this gives "nib.[NewsItemID],nib.[BrandID]"; with null or empty it gives
			// "[NewsItemID],[BrandID]". The brackets are SQL Server syntax.
			return string.Format("{0}[NewsItemID],{0}[BrandID]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		public object GetCustomField(string fieldName)
		{
			// Returns null when the field was never filled; the lookup ignores case.
			object value; htExtras.TryGetValue(fieldName, out value);
			return value;
		}
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Also marks the object as new, so the next Save inserts rather than updates.
		/// </summary>
		public void Clear()
		{
			NewsItemID = DBNOKEY;
			BrandID = DBNOKEY;
			ClearChangedFlags();
			IsNewRow = true;
		}
		
		public void ClearChangedFlags()
		{
			changeFlag_NewsItemID = false;
			changeFlag_BrandID = false;
		}
		
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array adds nothing instead of throwing.
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		
		
		protected static void Delete(int NewsItemID_In, int BrandID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where NewsItemID=@newsitemid and BrandID=@brandid", new SqlParameter("@newsitemid", NewsItemID_In), new SqlParameter("@brandid", BrandID_In));
		}
		#region Saves

		/// <summary>
		/// Persists the data to the database depending on the state, calls UpdateData or InsertData
		/// </summary>
		public virtual void Save()
		{ using (new DataLayerImpersonate())
			{
			// Only SqlServer and MySQLDirect are handled; for any other database type nothing is
			// written, but the change flags are still cleared.
			if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				Save_SQL();
			else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				Save_MySQLDirect();
			ClearChangedFlags();
			} }

		
		protected void Save_SQL()
		{
			// The first save inserts and then flips the object to update mode. Both columns are
			// the key, so an update matches on the same values it would set.
			if (IsNewRow)
			{
				using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([NewsItemID], [BrandID]) values (@NewsItemID, @BrandID)", new SqlParameter("@NewsItemID", NewsItemID), new SqlParameter("@BrandID", BrandID)))
				{ rdr.Read();}
				IsNewRow = false;
			}
			else
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [NewsItemID] = @NewsItemID where [NewsItemID] = @NewsItemID and [BrandID] = @BrandID", new SqlParameter("@NewsItemID", NewsItemID), new SqlParameter("@BrandID", BrandID));
		}
		
		protected void Save_MySQLDirect()
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			try
			{
				// Inserts are serialized across threads through a shared lock; updates are not.
				if (IsNewRow)
				{ lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
				{
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();		
					cmd = new MySqlCommand("insert into " + TableName + " (NewsItemID, BrandID) values (@NewsItemID, @BrandID)", cn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@NewsItemID", NewsItemID);
					cmd.Parameters.Add("@BrandID", BrandID);
					cmd.ExecuteNonQuery();
				
				}
					// Set only after the insert ran without throwing, so a failed insert leaves
					// the row marked as new.
					IsNewRow = false;
				}
				else
				{
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();		
					cmd = new MySqlCommand("update " + TableName + " set NewsItemID = @NewsItemID where NewsItemID = @NewsItemID and BrandID = @BrandID", cn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@NewsItemID", NewsItemID);
					cmd.Parameters.Add("@BrandID", BrandID);
					cmd.ExecuteNonQuery();
				
				}
			}
			finally
			{
				// Disposes in reverse order of creation; each step is skipped if the object was
				// never created because Open or the constructor failed.
				if (cmd != null)
					cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}
		}
		
		#endregion
		#region Load

		private bool Load(int NewsItemID_In, int BrandID_In)
		{
			bool success = false;

			// Reading happens under impersonation, but clearing the flags afterwards does not need
			// it.
			using (new DataLayerImpersonate())
			{
			if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				success = Load_SQL(NewsItemID_In, BrandID_In);
			else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				success = Load_MySQLDirect(NewsItemID_In, BrandID_In);
			}
			
			ClearChangedFlags();
			return success;
		}
		
		private bool Load_SQL(int NewsItemID_In, int BrandID_In)
		{
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [NewsItemID] = @NewsItemID and [BrandID] = @BrandID", new SqlParameter("@NewsItemID", NewsItemID_In), new SqlParameter("@BrandID", BrandID_In)))
			{
				// A missing row returns false and leaves this object untouched.
				if (!rdr.Read())
					return false;
				
				// Clear runs before FillRow so no state from earlier use leaks into the loaded
				// row.
				Clear();
				FillRow(rdr);
			}
			
			return true;
		}
		
		private bool Load_MySQLDirect(int NewsItemID_In, int BrandID_In)
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();		
				cmd = new MySqlCommand("select * from " + TableName + " where NewsItemID = @NewsItemID and BrandID = @BrandID", cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@NewsItemID", NewsItemID_In), new MySqlParameter("@BrandID", BrandID_In));
				rdr = cmd.ExecuteReader();
				// The finally block still runs on this early return, so the connection is
				// released.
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
				if (cmd != null)
					cmd.Dispose();
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}
			
			return true;
		}
		
		#endregion
		
		/// <summary>
		/// Returns null rather than an empty entity when no row matches both IDs.
		/// </summary>
		public static NewsItemBrandEntity Get(int NewsItemID_In, int BrandID_In)
		{
			NewsItemBrandEntity retVal = new NewsItemBrandEntity();
			bool success = retVal.Load(NewsItemID_In, BrandID_In);
			if (!success)
				retVal = null;
			return retVal;
		}
		public void FillRow(IDataReader reader)
		{
			// The MySQL provider may return other integer types or DBNull, so values are converted
			// and DBNull maps to 0. SQL Server values are cast directly and must be non-null
			// Int32.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object val = reader["NewsItemID"];
				if (val == DBNull.Value)
					NewsItemID = 0;
				else
					NewsItemID = Convert.ToInt32(val);
				val = reader["BrandID"];
				if (val == DBNull.Value)
					BrandID = 0;
				else
					BrandID = Convert.ToInt32(val);
			}
			else
			{
				NewsItemID = (Int32)reader["NewsItemID"];
				BrandID = (Int32)reader["BrandID"];
			}
			
			// A filled row counts as already stored, so a later Save updates instead of inserting.
			IsNewRow = false;
			ClearChangedFlags();
		}
	
		public static List<NewsItemBrandEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{ using (new DataLayerImpersonate())
			{
			if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				return GetListFromQuery_MySQLDirect(query, new string[0], parameters);
			else
				return GetListFromQuery_SQL(query, new string[0], parameters);
			} }
		
		public static List<NewsItemBrandEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsItemBrandEntity> retList = new List<NewsItemBrandEntity>();
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					NewsItemBrandEntity newNewsItemBrand = new NewsItemBrandEntity();
					newNewsItemBrand.FillRow(rdr);
					// Each extra column name must exist in the result set; its raw value is stored
					// under that name in the case-insensitive extras map.
					foreach (string extra in extras)
						newNewsItemBrand.htExtras[extra] = rdr[extra];
					retList.Add(newNewsItemBrand);
				}
			}
			return retList;
		}
		
		public static List<NewsItemBrandEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsItemBrandEntity> retList = new List<NewsItemBrandEntity>();
			// Queries and parameters are written in SQL Server form and converted here, so callers
			// can pass the same text for both databases.
			var convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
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
					NewsItemBrandEntity newNewsItemBrand = new NewsItemBrandEntity();
					newNewsItemBrand.FillRow(rdr);
					foreach (string extra in extras)
						newNewsItemBrand.htExtras[extra] = rdr[extra];
					retList.Add(newNewsItemBrand);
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
				if (cn != null)
				{
					cn.Close();
					cn.Dispose();
				}
			}
			return retList;
		}
		
		/// <summary>
		/// Gets a List of NewsItemBrands with extra columns filled in from the NewsItemBrand table that match the query and parameters passed in.
		/// </summary>
		public static List<NewsItemBrandEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{ using (new DataLayerImpersonate())
			{
			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.MySQLDirect: return GetListFromQuery_MySQLDirect(query, extras, parameters);
				default: return GetListFromQuery_SQL(query, extras, parameters);
			}
			} }

		
		/// <summary>
		/// Gets a NewsItemBrand from the NewsItemBrand table that matches the query and parameters passed in.
		/// </summary>
		public static NewsItemBrandEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<NewsItemBrandEntity> list = new List<NewsItemBrandEntity>();
			using (new DataLayerImpersonate())
			{
			// For any type other than these two, the list stays empty and the result is null.
			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.SqlServer: list = GetListFromQuery_SQL(query, new string[] {}, parameters); break;
				case DataLayerGenerator_DatabaseType.MySQLDirect: list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters); break;
			}
			}
			// Only the first row is returned; any others are dropped.
			return list.Count == 0 ? null : list[0];
		}
		/// <summary>
		/// Gets a List of all the NewsItemBrands in the database.
		/// </summary>
		public static List<NewsItemBrandEntity> GetAll()
		{
			return GetAll((string)null);
		}
		
		/// <summary>
		/// Gets a List of all the NewsItemBrands in the database, sorted by a specified order by clause.
		/// </summary>
		public static List<NewsItemBrandEntity> GetAll(string orderby)
		{
			// The order-by text is appended as raw SQL, so it must come from code, not user input.
			string extra = "";
			if (!string.IsNullOrEmpty(orderby))
				extra = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + extra);
		}
		
		/// <summary>
		/// Gets the specified page of rows from the database, with an order by clause built from the skip/take col names ({0}, and sort by {1} to use your own order by format codes)
		/// </summary>
		/// <param name="pageindex">Page to retrieve, zero based</param>
		/// <param name="pagesize">How many rows per page</param>
		/// <param name="select">What columns to retrieve.  Can either be column names or sql clauses like Count(*).</param>
		/// <param name="from">What tables the data comes from.  This can be multiple tables joined together, i.e. Articles join Comments on Articles.ArticleID = Comments.ArticleID</param>
		/// <param name="orderby">Can either contain "{0}" and "{1}" where the skip and take columns should go, or can be a fully qualified order by</param>
		/// <param name="where">Criteria for the query (where part of the sql).  Specify it without the actual "where".  "Where" is added by the method.</param>
		/// <param name="totalItems">Total number of items that satisfy the condition (if select returns a single row, this is the value of that row)</param>
		/// <param name="parms">Any parameters that are fed to the condition</param>
		/// <returns></returns>
		public static List<NewsItemBrandEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Pages are zero-based: page 2 with a page size of 25 skips 50 rows and takes 25.
			return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		
		/// <summary>
		/// Gets a specified number of rows from the database, with an order by clause built from the skip/take col names ({0}, and sort by {1} to use your own order by format codes)
		/// </summary>
		/// <param name="skip">How many rows to skip before returning what would be in "take" rows</param>
		/// <param name="take">How many rows to return after skipping "skip" rows</param>
		/// <param name="select">What columns to retrieve.  Can either be column names or sql clauses like Count(*).</param>
		/// <param name="from">What tables the data comes from.  This can be multiple tables joined together, i.e. Articles join Comments on Articles.ArticleID = Comments.ArticleID</param>
		/// <param name="orderby">Can either contain "{0}" and "{1}" where the skip and take columns should go, or can be a fully qualified order by</param>
		/// <param name="where">Criteria for the query (where part of the sql).  Specify it without the actual "where".  "Where" is added by the method.</param>
		/// <param name="totalItems">Total number of items that satisfy the condition (if select returns a single row, this is the value of that row)</param>
		/// <param name="parms">Any parameters that are fed to the condition</param>
		/// <returns></returns>
		public static List<NewsItemBrandEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// Ranged queries need a stable order, so the check runs before any SQL is built.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			List<SqlParameter> parmList = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			// When the database supports ranged queries, the count and the page are fetched
			// separately. An empty result falls through to paging in memory.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangedQuery))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				
				// The same parameter array is reused for both the count and the page, so both see
				// identical filters.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parmList.ToArray());
				return GetListFromQuery(rangedQuery, parmList.ToArray());
			}
			// Fallback path: every matching row is loaded, then sliced in memory, which costs
			// memory proportional to the full result.
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);
			List<NewsItemBrandEntity> itemList = new List<NewsItemBrandEntity>(GetListFromQuery(sb.ToString(), parmList.ToArray()));
			int startIndex = skip;
			// A skip past the end returns an empty list, and totalItems stays 0 rather than the
			// real count.
			if (startIndex >= itemList.Count)
				return new List<NewsItemBrandEntity>();
			// Holds the number of rows to take, not an index. For example, with 10 rows, a skip of
			// 8 and a take of 5, it is min(5, 2) = 2.
			int endIndex = Math.Min(take, itemList.Count - startIndex);
			List<NewsItemBrandEntity> retList = new List<NewsItemBrandEntity>();
			retList.AddRange(itemList.GetRange(startIndex, endIndex));
			totalItems = itemList.Count;
			return retList;
		}
		
		/// <summary>
		/// Gets a List of all the NewsItemBrands from the database that have BrandID equal to the parameter.
		/// </summary>
		public static List<NewsItemBrandEntity> GetByBrandID(int BrandID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id", new SqlParameter("@id", BrandID_In));
		}
		
		/// <summary>
		/// Gets a List of all the NewsItemBrands from the database that have BrandID equal to the parameter, sorted by a specified order by clause.
		/// </summary>
		public static List<NewsItemBrandEntity> GetByBrandID(int BrandID_In, string orderBy)
		{
			// orderBy is concatenated into the SQL without checks and must not be empty.
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy, new SqlParameter("@id", BrandID_In));
		}
		
		/// <summary>
		/// Gets a List of all the NewsItemBrands from the database that have NewsItemID equal to the parameter.
		/// </summary>
		public static List<NewsItemBrandEntity> GetByNewsItemID(int NewsItemID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where NewsItemID = @id", new SqlParameter("@id", NewsItemID_In));
		}
		
		/// <summary>
		/// Gets a List of all the NewsItemBrands from the database that have NewsItemID equal to the parameter, sorted by a specified order by clause.
		/// </summary>
		public static List<NewsItemBrandEntity> GetByNewsItemID(int NewsItemID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where NewsItemID = @id order by " + orderBy, new SqlParameter("@id", NewsItemID_In));
		}
		#region isNewRow/custom fields
		/// <summary>
		/// Identifies whether this object represents an existing data row or not.  Will be true only if created by manually calling Clear() or because row came from the database
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Extra columns keyed case-insensitively, so "Name" and "name" refer to the same entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #endregion
		#endregion
	}
}
