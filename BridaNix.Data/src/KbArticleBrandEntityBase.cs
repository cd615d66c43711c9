/*
 * Base entity for one row of the article-to-brand mapping table, keyed by the pair KbArticleID and
 * BrandID. Each instance keeps per-column change flags and an IsNewRow flag: Save inserts while
 * IsNewRow is true and updates afterwards, and FillRow, used by every read path, marks a loaded
 * row as already existing. Reads and writes go either to SQL Server through SqlHelper or to MySQL
 * through direct MySqlConnection code, chosen by DataLayerGenerator_Settings.type. List queries
 * can also copy extra result columns into a per-instance dictionary, and paging runs in the
 * database when DataLayerShortcut can rewrite the query, otherwise in memory.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

using CoreLab.MySql;

namespace BridaNix.Data 
{
	/// <summary>
	/// For internal use only.
	/// </summary>
	[System.Serializable()]
	public class KbArticleBrandEntityBase : EntityBase
	{ 
		#region New/Old Values

		public const int DBNOKEY = 0;

		/// <summary>
		/// Decides whether Save inserts (true) or updates (false). It starts true, is set false
		/// after a successful insert or by FillRow, and Clear sets it back to true.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Holds extra column values by name, matched case-insensitively, so "Total" and "total"
		/// are the same key. It is filled by AddCustomField and by the GetListFromQuery_* readers
		/// when extras are passed.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#endregion
		#region Property Data

		#region KbArticleID
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _KbArticleID;
		/// <summary>
		/// Set only when the setter receives a value different from the current one; writing the
		/// same value leaves the flag as it was. Nothing but ClearChangedFlags resets it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbArticleID;
		public Int32 KbArticleID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _KbArticleID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// A change is flagged only on a different value; the field itself is assigned
				// either way.
				if ( value != _KbArticleID )
				{
					changeFlag_KbArticleID = true;
				}
				_KbArticleID = value;
			}
		}
		#endregion
		#region BrandID
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32 _BrandID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_BrandID;
		public Int32 BrandID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get {return _BrandID;}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Same rule as KbArticleID: the flag is raised only when the new value differs.
				if ( value != _BrandID )
				{
					changeFlag_BrandID = true;
				}
				_BrandID = value;
			}
		}
		#endregion

		#endregion
		#region Property Meta Data

		public static string TableName { get {

			// SQL Server gets a schema-qualified, bracketed name, and any other database type gets
			// the bare prefixed name.
			if (DataLayerGenerator_Settings.IsSqlServer) return "[dbo].[" + Constants.DBPrefix + "KbArticlesBrands]";
			else return Constants.DBPrefix + "KbArticlesBrands";

		}}
		/// <summary>
		/// With "kbab" this yields "kbab.[KbArticleID],kbab.[BrandID]"; with null or "" it yields
		/// "[KbArticleID],[BrandID]".
		/// </summary>
		public static string GetColumnNames(string tableNameToUse) { return string.Format("{0}[KbArticleID],{0}[BrandID]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."); }

		#endregion

		#region GetSetCustomFields

		public object GetCustomField(string fieldName)
		{
			object o;
			// TryGetValue leaves o null when the key is absent, so a missing field reads as null
			// rather than throwing.
			htExtras.TryGetValue(fieldName, out o);
			return o;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Indexer assignment overwrites an existing key instead of throwing on duplicates.
			htExtras[fieldName] = fieldValue;
		}

		#endregion

		public void Clear()
		{
			#region nulls

			// Writing through the setters can raise the change flags, which is why
			// ClearChangedFlags runs afterwards.
			this.KbArticleID = 0;
			this.BrandID = 0;
			
			#endregion
			
			this.ClearChangedFlags();
			this.IsNewRow = true;
		}
		
		public void ClearChangedFlags()
		{
			changeFlag_KbArticleID = false;
			changeFlag_BrandID = false;
		}

		// fill the mysqlpara parms from array
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds no parameters, and the command runs unparameterised.
			if (ps == null) return;
			foreach (MySqlParameter p in ps) cmd.Parameters.Add(p);
		}

		protected static void Delete(int KbArticleID_In, int BrandID_In)
		{
			// Removes the single mapping identified by the composite key; no entity instance is
			// involved.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where KbArticleID=@kbarticleid and BrandID=@brandid",
				new SqlParameter("@kbarticleid", KbArticleID_In),
				new SqlParameter("@brandid", BrandID_In));
		}

		public virtual void Save()
		{
			// The database work runs inside a DataLayerImpersonate scope, which is disposed when
			// the block ends.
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
				// Flags are cleared even when the type matches neither branch and no write
				// happened.
				this.ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if ( IsNewRow == true )
			{
				// The insert runs through ExecuteReader followed by one Read, and the reader is
				// disposed before IsNewRow flips to false. A second Save on the same instance
				// therefore takes the update path.
				using (IDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"insert into " + TableName + " ([KbArticleID], [BrandID]) values (@KbArticleID, @BrandID)",
					new SqlParameter("@KbArticleID", KbArticleID),
					new SqlParameter("@BrandID", BrandID)))
				{
					reader.Read();
				}
				IsNewRow = false;
				return;
			}
			
			SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,  CommandType.Text,
				"update " + TableName + " set [KbArticleID] = @KbArticleID where [KbArticleID] = @KbArticleID and [BrandID] = @BrandID",
				new SqlParameter("@KbArticleID", KbArticleID),
				new SqlParameter("@BrandID", BrandID));
		}

		// save using MySQL DIRECT code
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				
				if (IsNewRow == true)
				{
					// Inserts are serialised on the shared ensureNoOtherSaves lock, so only one
					// thread in this process runs this insert block at a time; the update path
					// below takes no lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (KbArticleID, BrandID) values (@KbArticleID, @BrandID)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@KbArticleID", KbArticleID);
						cmd.Parameters.Add("@BrandID", BrandID);
						cmd.ExecuteNonQuery();
					}
					IsNewRow = false;
					return;
				}

				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("update " + TableName + " set KbArticleID = @KbArticleID where KbArticleID = @KbArticleID and BrandID = @BrandID", conn);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Add("@KbArticleID", KbArticleID);
				cmd.Parameters.Add("@BrandID", BrandID);
				cmd.ExecuteNonQuery();
			}
			finally
			{
				// Command and connection are disposed in the finally block whether the statement
				// succeeded or threw; on the insert path this also runs after the early return.
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
		}

		private bool Load(int KbArticleID_In, int BrandID_In)
		{
			bool ret = false;
			// Load dispatches on the same database type as Save. If the type matches neither
			// branch, ret stays false.
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					ret = Load_SQL(KbArticleID_In, BrandID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					ret = Load_MySQLDirect(KbArticleID_In, BrandID_In);
				}
			}
			
			// Flags are cleared after every load attempt, including a failed one.
			this.ClearChangedFlags();	
			return ret;
		}

		private bool Load_SQL(int KbArticleID_In, int BrandID_In)
		{
			using (IDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				"select * from " + TableName + " where [KbArticleID] = @KbArticleID and [BrandID] = @BrandID",
				new SqlParameter("@KbArticleID", KbArticleID_In),
				new SqlParameter("@BrandID", BrandID_In)))
			{
				// When no row matches, the method returns before Clear, so the instance's current
				// values are left untouched.
				if (!reader.Read()) return false;

				// Clear resets fields and IsNewRow before FillRow overwrites them and marks the
				// row as existing.
				this.Clear();
				FillRow(reader);
			}
        
			return true;
		}

		private bool Load_MySQLDirect(int KbArticleID_In, int BrandID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);

				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where KbArticleID = @KbArticleID and BrandID = @BrandID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@KbArticleID", KbArticleID_In), new MySqlParameter("@BrandID", BrandID_In));

				reader = cmd.ExecuteReader();

				// A null reader and an empty result both count as not found; the finally block
				// still closes everything.
				if (reader == null || reader.Read() == false) return false;

				this.Clear();
				FillRow(reader);

			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return true;
		}

		public static KbArticleBrandEntity Get(int KbArticleID_In, int BrandID_In)
		{
			KbArticleBrandEntity retVal = new KbArticleBrandEntity();	
			// Returns null instead of an empty entity when no row has both ids.
			if (!retVal.Load(KbArticleID_In, BrandID_In))
				retVal = null;

			return retVal;
		}

		public void FillRow(IDataReader reader)
		{
			// On MySQL a DBNull column becomes 0, and Convert.ToInt32 accepts a numeric string
			// such as "42" as well as integer types.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				// MySQL sometimes returns all columns as a string type, so we need to convert

				if (reader["KbArticleID"] == System.DBNull.Value) this.KbArticleID = 0;
				else this.KbArticleID = Convert.ToInt32(reader["KbArticleID"]);
				
				if (reader["BrandID"] == System.DBNull.Value) this.BrandID = 0;
				else this.BrandID = Convert.ToInt32(reader["BrandID"]);
				
			}
			else
			{
				// The SQL Server path unboxes directly, so a DBNull or a non-Int32 column value
				// throws InvalidCastException.
				this.KbArticleID = (Int32)reader["KbArticleID"];
				this.BrandID = (Int32)reader["BrandID"];
			}

			// A filled row is treated as existing, so a later Save updates it.
			this.IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<KbArticleBrandEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbArticleBrandEntity> retVal;
			using (new DataLayerImpersonate())
			{
				// Any type other than MySQLDirect takes the SQL Server path here. GetItemFromQuery
				// below differs: it returns null for an unrecognised type.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					retVal = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				}
				else
				{
					retVal = GetListFromQuery_SQL(query, new string[] { }, parameters);
				}
			}
			return retVal;
		}

		public static List<KbArticleBrandEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbArticleBrandEntity> metaObjList = new List<KbArticleBrandEntity>();

			using (IDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					KbArticleBrandEntity metaObj = new KbArticleBrandEntity();
					metaObj.FillRow(reader);
					foreach (string extra in extras)
					{
						// Each requested extra column is read by name from the current row, so the
						// query must return a column with that name.
						metaObj.htExtras[extra] = ((IDataRecord)reader)[extra];
					}
					metaObjList.Add(metaObj);
				}
			} // using

			return metaObjList;
		}

		public static List<KbArticleBrandEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbArticleBrandEntity> metaObjList = new List<KbArticleBrandEntity>();
			// The MySQL command is built from the query text and parameters returned by
			// ConvertParametersToMySQLDirect, not from the originals passed in.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{

				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				// The converted parameter array can be null, which FillMySQLParams tolerates.
				FillMySQLParams(cmd, convertedData.parameters);

				reader = cmd.ExecuteReader();
				while (reader.Read() == true)
				{
					KbArticleBrandEntity metaObj = new KbArticleBrandEntity();
					metaObj.FillRow(reader);
					foreach (string extra in extras)
					{
						metaObj.htExtras[extra] = ((IDataRecord)reader)[extra];
					}
					metaObjList.Add(metaObj);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return metaObjList;
		}

		public static List<KbArticleBrandEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbArticleBrandEntity> retVal;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					retVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					retVal = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return retVal;
		}

		public static KbArticleBrandEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbArticleBrandEntity> metaObjList = new List<KbArticleBrandEntity>();
			using (new DataLayerImpersonate())
			{
				// Only the two listed types run a query; for any other type the list stays empty
				// and the method returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						metaObjList = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						metaObjList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}
			// Only the first row is returned, and any further rows the query produced are
			// discarded.
			if (metaObjList.Count == 0) return null;
			return metaObjList[0];
		}

		public static List<KbArticleBrandEntity> GetAll()
		{
			return GetAll(null);
		}

		public static List<KbArticleBrandEntity> GetAll(string orderby)
		{
			string extraOrderBy = "";
			// The order-by text is appended as given, and a null or empty value means no ordering.
			if (!string.IsNullOrEmpty(orderby)) extraOrderBy = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + extraOrderBy);
		}

		public static List<KbArticleBrandEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: page 2 with pagesize 10 becomes skip 20, take 10.
			return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<KbArticleBrandEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// The check runs before any query, and totalItems has already been set to 0.
			if (string.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");
			// One parameter list serves both the count query and the page query, since they share
			// the same where clause.
			List<SqlParameter> newparms = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			
			// If DataLayerShortcut returns a ranged query, the database does the paging, and a
			// separate count query with the same from and where supplies totalItems.
			string qry = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

			if (!string.IsNullOrEmpty(qry))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), newparms.ToArray());
				return GetListFromQuery(qry, newparms.ToArray());
			}
			else
			{
				// default method
				sb.Length = 0;
				// Fallback path: every matching row is fetched in order and the requested range is
				// cut out in memory.
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);
				List<KbArticleBrandEntity> objs = new List<KbArticleBrandEntity>(GetListFromQuery(sb.ToString(), newparms.ToArray()));
				int startRow = skip;
				// When skip is at or past the row count, an empty list comes back and totalItems
				// stays 0, not the real count.
				if (startRow >= objs.Count) return new List <KbArticleBrandEntity>();
				// Example: 25 rows, skip 20, take 10 gives range min(10, 5) = 5 rows, with
				// totalItems 25.
				int range = Math.Min(take, objs.Count - startRow);

				List<KbArticleBrandEntity> objsPaged = new List<KbArticleBrandEntity>();
				objsPaged.AddRange(objs.GetRange(startRow, range));
				totalItems = objs.Count;
				return objsPaged;
			}
		}

		public static List<KbArticleBrandEntity> GetByBrandID(int BrandID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id",
				new SqlParameter("@id", BrandID_In));
		}

		public static List<KbArticleBrandEntity> GetByBrandID(int BrandID_In, string orderBy)
		{
			// The orderBy text is appended directly after the where clause.
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy,
				new SqlParameter("@id", BrandID_In));
		}

		public static List<KbArticleBrandEntity> GetByKbArticleID(int KbArticleID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where KbArticleID = @id",
				new SqlParameter("@id", KbArticleID_In));
		}

		public static List<KbArticleBrandEntity> GetByKbArticleID(int KbArticleID_In, string orderBy)
		{
			// Same as the BrandID overload: orderBy is concatenated into the statement text as
			// given.
			return GetListFromQuery("select * from " + TableName + " where KbArticleID = @id order by " + orderBy,
				new SqlParameter("@id", KbArticleID_In));
		}

	}
} // namespace
