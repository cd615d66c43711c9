#region Imports
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CoreLab.MySql;

using Microsoft.ApplicationBlocks.Data;

#endregion

namespace BridaNix.Data
{
	#region EntityBase
	/// <summary>
	/// Handles CRUD operations on table [dbo].[stTrack_WebCustomActionsBrands]
	/// </summary>
	[Serializable]
	public class WebCustomActionBrandEntityBase : EntityBase
	{
		public const Int32 DBNOKEY = 0;
		#region ctor

		public WebCustomActionBrandEntityBase()
		{
			}
		#endregion



		/// <summary>
		/// Gets the name of the table used to store this object
		/// </summary>
		static public string TableName
		{
			// SQL Server gets the bracketed, schema-qualified name; MySQL gets the bare prefixed
			// name because square brackets are not MySQL identifier quoting.
			get { 
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "WebCustomActionsBrands]";
				}
				else
				{
					return Constants.DBPrefix + "WebCustomActionsBrands";
				}
			}
		}


		#region Properties
		/// <summary>
		/// Decides whether Save inserts or updates. It becomes false only after a successful insert
		/// or after FillRow reads an existing row.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		#region Public properties

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Int32 _WebCustomActionID;

			/// <summary>Data accessor for WebCustomActionID in db table 'stTrack_WebCustomActionsBrands'</summary>
			public Int32 WebCustomActionID
			{
				[DebuggerStepThrough]
				get { return _WebCustomActionID; }
				[DebuggerStepThrough]
				set { if (value != _WebCustomActionID) { changeFlag_WebCustomActionID = true; };
						_WebCustomActionID = value; }
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Int32 _BrandID;

			/// <summary>Data accessor for BrandID in db table 'stTrack_WebCustomActionsBrands'</summary>
			public Int32 BrandID
			{
				[DebuggerStepThrough]
				get { return _BrandID; }
				[DebuggerStepThrough]
				set { if (value != _BrandID) { changeFlag_BrandID = true; };
						_BrandID = value; }
			}

		#endregion

		#region Get Column Names
		/// <summary>
		/// Gets the bracketed names of the database columns of this table,
		/// optionally prefixed with the given table name
		/// </summary>
		/// <returns></returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// GetColumnNames("t") gives "t.[WebCustomActionID],t.[BrandID]". A null or empty name
			// gives the columns with no prefix.
			return String.Format("{0}[WebCustomActionID],{0}[BrandID]",
			                     String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		#endregion
		#endregion

		public object GetCustomField(string fieldName)
		{
			object val;
			// An absent name leaves val null, so this returns null instead of throwing. Lookup
			// ignores case because of the dictionary's comparer.
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Setting a name that already exists, in any letter case, overwrites the earlier
			// value.
			htExtras[fieldName] = fieldValue;
		}

		#region Clear/Flags 

		/// <summary>
		/// Resets this item to a blank slate
		/// </summary>
		public void Clear()
		{
			WebCustomActionID = 0;

			BrandID = 0;

			// The setters above raise flags when the old values were non-zero, so flags are
			// cleared afterwards to leave a blank object with no pending changes.
			ClearChangedFlags();

			IsNewRow = true;
		}

		/// <summary>
		/// This resets the changed-flags of this row of the database allowing us to cherry pick fields
		/// to update in the database instead of just updating every field.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_WebCustomActionID = false;
			changeFlag_BrandID = false;
		}

			/// <summary>Has this value been updated locally and not set to SQL yet?</summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected bool changeFlag_WebCustomActionID = false;

			/// <summary>Has this value been updated locally and not set to SQL yet?</summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected bool changeFlag_BrandID = false;

		#endregion

		#region Database functions

		/// <summary>
		/// This function deletes a specified row from the database with the values specified.
		/// </summary>
		protected static void Delete(Int32 WebCustomActionID_In, Int32 BrandID_In)
		{
		
			// Both ids together identify a row, so only rows matching the exact pair are removed.
			DataLayerShortcut.ExecuteNonQuery(
				"delete from " + TableName + " where WebCustomActionID=@webcustomactionid and BrandID=@brandid",
				new SqlParameter("@webcustomactionid", WebCustomActionID_In),
				new SqlParameter("@brandid", BrandID_In)
			);
		}
		/// <summary>
		/// This function will save the data to the database.  It determines whether the value has to be insert or update
		/// and assembles the proper string to do such
		/// </summary>
	public virtual void Save()
	{
		// Impersonation covers the whole save. A database type other than these two runs neither
		// branch, yet the flags are still cleared.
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


			// Reached only when the save did not throw, so a failed save keeps its change flags.
			ClearChangedFlags();
		}
	}
protected void Save_SQL()
{
		if (IsNewRow) 
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, 
				CommandType.Text, "insert into " + TableName + " ([WebCustomActionID], [BrandID]) values (@WebCustomActionID, @BrandID)",
				new SqlParameter("@WebCustomActionID", WebCustomActionID),
				new SqlParameter("@BrandID", BrandID)))
			{	
				reader.Read();
			}

			// Set only after the insert returns, so a failed insert leaves the object new and a
			// retry inserts again.
			IsNewRow = false;
		}
		else
		{
			SqlHelper.ExecuteNonQuery(
				DataLayerGenerator_Settings.DBSTRING,
				CommandType.Text, 
				"update " + TableName + " set [WebCustomActionID] = @WebCustomActionID where [WebCustomActionID] = @WebCustomActionID and [BrandID] = @BrandID",
				new SqlParameter("@WebCustomActionID", WebCustomActionID),
				new SqlParameter("@BrandID", BrandID));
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
				// Only inserts are serialized, through the shared lock object. Updates run without
				// it.
				lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("insert into " + TableName + " (WebCustomActionID, BrandID) values (@WebCustomActionID, @BrandID)", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@WebCustomActionID", WebCustomActionID);
					cmd.Parameters.Add("@BrandID", BrandID);
					cmd.ExecuteNonQuery();
				}
				// Set outside the lock and only after ExecuteNonQuery succeeded.
				IsNewRow = false;
			}
			else
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("update " + TableName + " set WebCustomActionID = @WebCustomActionID where WebCustomActionID = @WebCustomActionID and BrandID = @BrandID", conn);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Add("@WebCustomActionID", WebCustomActionID);
				cmd.Parameters.Add("@BrandID", BrandID);
				cmd.ExecuteNonQuery();
			}
		}
		finally
		{
			// Disposes whatever was created, even when Open or the command threw partway.
			if (cmd != null) cmd.Dispose();
			if (conn != null)
			{
				conn.Close();
				conn.Dispose();
			}
		}

		
}
			protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
			{
				// A null array means the command gets no parameters.
				if (ps == null) return;

				foreach (MySqlParameter param in ps)
					cmd.Parameters.Add(param);
			}

		#region Load

        /// <summary>
        /// This loads a single row via an index or primary key.  Note, if no entry is found,
        /// the function will return false and any values currently in the object will be 
        /// cleared
        /// </summary>
        bool Load(Int32 WebCustomActionID_In, Int32 BrandID_In)
		{
			// Stays false when the database type is neither SQL Server nor MySQL.
			var result = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					result = Load_SQL(WebCustomActionID_In, BrandID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					result = Load_MySQLDirect(WebCustomActionID_In, BrandID_In);
				}

			}

			// Flags are cleared even when no row was found.
			ClearChangedFlags();
			return result;
		}

        bool Load_SQL(Int32 WebCustomActionID_In, Int32 BrandID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, 
                CommandType.Text, "select * from " + TableName + " where [WebCustomActionID] = @WebCustomActionID and [BrandID] = @BrandID",
                new SqlParameter("@WebCustomActionID", WebCustomActionID_In),
                new SqlParameter("@BrandID", BrandID_In)))
                {
                    // When no row matches, this returns before Clear, so the values already in the
                    // object are left as they are.
                    if (reader.Read() == false) return false;
                    // Clear runs first so that any field FillRow does not set starts from zero.
                    Clear();
                    FillRow(reader);
                }
            
            return true;
        }

        bool Load_MySQLDirect(Int32 WebCustomActionID_In, Int32 BrandID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where WebCustomActionID = @WebCustomActionID and BrandID = @BrandID", conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@WebCustomActionID", WebCustomActionID_In), new MySqlParameter("@BrandID", BrandID_In));
                reader = cmd.ExecuteReader();
                // A null reader is treated the same as an empty result.
                if (reader == null || reader.Read() == false)
                {
                    return false;
                }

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
		/// Returns a new object filled with the values of the row at the specified
		/// primary key, or null if no such row exists.
		/// </summary>
		public static WebCustomActionBrandEntity Get(
			Int32 WebCustomActionID_In, Int32 BrandID_In
		)
		{
			WebCustomActionBrandEntity val = new WebCustomActionBrandEntity();
			// Load is private, so Get is the public way to fetch by key. It returns null rather
			// than an empty object when the pair is absent.
			if (val.Load(WebCustomActionID_In, BrandID_In) == false)
				val = null;
			return val;
		}

		/// <summary>
		/// This will fill *this* object with the values from the data reader
		/// </summary>
		/// <param name="reader">Data reader to return values from</param>
		public void FillRow(IDataReader reader)
		{
			// The MySQL path converts loosely and maps DBNull to 0. The SQL Server path casts
			// directly, so a NULL or non-Int32 column throws InvalidCastException.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object _WebCustomActionID = reader["WebCustomActionID"];
				if (_WebCustomActionID == DBNull.Value) WebCustomActionID = 0;
				else WebCustomActionID = Convert.ToInt32(_WebCustomActionID);

				object _BrandID = reader["BrandID"];
				if (_BrandID == DBNull.Value) BrandID = 0;
				else BrandID = Convert.ToInt32(_BrandID);

			}
			else // SQL server here
			{
				WebCustomActionID = (Int32)reader["WebCustomActionID"];

				BrandID = (Int32)reader["BrandID"];

			}

			// A row read from the database counts as existing, so the next Save updates instead of
			// inserting.
			IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<WebCustomActionBrandEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<WebCustomActionBrandEntity> results;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					// Plain list queries read no extra columns.
					results = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				}
				else
				{
					results = GetListFromQuery_SQL(query,  new string[0], parameters);
				}
			}
			return results;
		}


        public static List<WebCustomActionBrandEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<WebCustomActionBrandEntity> ret = new List<WebCustomActionBrandEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    WebCustomActionBrandEntity val = new WebCustomActionBrandEntity();
                    val.FillRow(reader);
					foreach (string extra in extras)
					{
						// Each extra name must be a column in the query's result, or the reader
						// indexer throws. Values are stored as read, including DBNull.
						val.htExtras[extra] = reader[extra];
					}
                    ret.Add(val);
                }
            }

            return ret;
        }
        public static List<WebCustomActionBrandEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<WebCustomActionBrandEntity> ret = new List<WebCustomActionBrandEntity>();
            // Converts the SQL Server-style query and parameters into MySQL form before running.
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
                FillMySQLParams(cmd, convertedData.parameters);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    WebCustomActionBrandEntity val = new WebCustomActionBrandEntity();
                    val.FillRow(reader);
					foreach (string extra in extras)
					{
						val.htExtras[extra] = reader[extra];
					}
                    ret.Add(val);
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

		public static List<WebCustomActionBrandEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return GetListFromQuery_MySQLDirect(query, extras, parameters);
					// Any type other than MySQLDirect takes the SQL Server path.
					default:
						return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}
		public static WebCustomActionBrandEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			var ret = new List<WebCustomActionBrandEntity>();

			using (new DataLayerImpersonate())
			{
				// Here an unknown database type runs no query, leaving the list empty, so the
				// method returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}

			// Only the first row is returned, but every row of the query is still read and built.
			if (ret.Count == 0)
				return null;
			return ret[0];
		}


		#endregion

        #endregion

        #region Static Get Multiple Functions

		/// <summary>
		/// Gets all WebCustomActionBrandEntity
		/// </summary>
		public static List<WebCustomActionBrandEntity> GetAll()
		{
			return GetAll(null);
		}

		public static List<WebCustomActionBrandEntity> GetAll(string orderby)
		{
			string strOrderBy = "";
			// orderby is appended to the SQL as given. Null or empty means no order by clause.
			if (!String.IsNullOrEmpty(orderby))
				strOrderBy = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + strOrderBy, new SqlParameter[] { });
		}

		/// <summary>
		/// Returns a subset of the total rows.  
		/// </summary>
		/// <param name="pageindex">Zero based index of the requested page.</param>
		/// <param name="pagesize">The size of a page.</param>
		/// <param name="select">The portion after the "SELECT " including the fields with "[" and "]" around them</param>
		/// <param name="from">The portion after the "FROM " including the table names with "[" and "]" around them</param>
		/// <param name="orderby">A value for order by but without la ORDER BY</param>
		/// <param name="where">The WHERE clause.  Gets put into a "Where 1=1 AND (where)"</param>
		/// <param name="totalItems">The total number of items in the query without paging</param>
		static public List<WebCustomActionBrandEntity> GetListByPage(
			int pageindex,
			int pagesize,
			string select,
			string from,
			string orderby,
			string where,
			out int totalItems,
			params SqlParameter[] parms
		)
		{
			// pageindex 2 with pagesize 20 gives skip 40.
			return GetListByRange((pageindex * pagesize), pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Returns a subset of the total rows.
		/// </summary>
		/// <param name="skip">The number of records to skip before pulling records.</param>
		/// <param name="take">The number of records to take after skipping.</param>
		/// <param name="select">The portion after the "SELECT " including the fields with "[" and "]" around them</param>
		/// <param name="from">The portion after the "FROM " including the table names with "[" and "]" around them</param>
		/// <param name="orderby">A value for order by but without la ORDER BY</param>
		/// <param name="where">The WHERE clause.  Gets put into a "Where 1=1 AND (where)"</param>
		/// <param name="totalItems">The total number of items in the query without paging</param>
		static public List<WebCustomActionBrandEntity> GetListByRange(
			int skip,
			int take,
			string select,
			string from,
			string orderby,
			string where,
			out int totalItems,
			params SqlParameter[] parms
		)
		{
			// Stays 0 if the orderby check throws or the requested range starts past the end.
			totalItems = 0;

			/* Throw an exception if there's no orderby value */
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			/* Copy our parameters out */
			List<SqlParameter> ParameterList = new List<SqlParameter>(parms);
			StringBuilder QueryToUse = new StringBuilder();
			QueryToUse.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				QueryToUse.AppendFormat("where {0} ", where);

			// A null or empty result means the database has no native ranged query, so the
			// in-memory fallback below is used.
			string rangeQuery = DataLayerShortcut.ConvertToRangedQuery(QueryToUse.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(rangeQuery))
			{
				/* The database supports this type of query natively */

				/* Get the total number of results */
				QueryToUse.Length = 0;
				QueryToUse.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					QueryToUse.AppendFormat("where {0} ", where);
				// The count uses the same from, where and parameters as the data query, so
				// totalItems matches the unpaged result.
				totalItems = DataLayerShortcut.ExecuteScalar(QueryToUse.ToString(), ParameterList.ToArray());

				/* Get the reduced range of data */

				return GetListFromQuery(rangeQuery, ParameterList.ToArray());
			}
			else
			{
				/* The database doesn't support this type of query natively so we need to pull
				* all of the query and then filter in the DAL */

				QueryToUse.Length = 0;
				QueryToUse.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					QueryToUse.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					QueryToUse.AppendFormat("order by {0} ", orderby);

				// The fallback loads every matching row and slices it in memory, so its cost grows
				// with the full result, not the page.
				List<WebCustomActionBrandEntity> allvalues = new List<WebCustomActionBrandEntity>(GetListFromQuery(QueryToUse.ToString(), ParameterList.ToArray()));

				// When startat is at or past the row count, an empty list returns before
				// totalItems is set, so it reports 0.
				int startat = skip; // 0 * 20 = 0, 1 * 20 = 20

				/* See if we're asking for data beyond the end of the list */
				if (startat >= allvalues.Count)
					return new List<WebCustomActionBrandEntity>();

				/* See if we're asking for too much data */
				int numresults = Math.Min(take, allvalues.Count - startat);

				// With 50 rows, skip 40 and take 20, numresults is min(20, 10) = 10, and
				// totalItems is 50.
				List<WebCustomActionBrandEntity> ret = new List<WebCustomActionBrandEntity>();
				ret.AddRange(allvalues.GetRange(startat, numresults));

				totalItems = allvalues.Count;
				return ret;
			}
		}

		#region Select Functions

		public static List<WebCustomActionBrandEntity> GetByBrandID(Int32 BrandID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id", new SqlParameter("@id", BrandID_In));
		}

		public static List<WebCustomActionBrandEntity> GetByBrandID(Int32 BrandID_In, string orderBy)
		{
			// orderBy is concatenated into the SQL text unchanged.
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy, new SqlParameter("@id", BrandID_In));
		}

		public static List<WebCustomActionBrandEntity> GetByWebCustomActionID(Int32 WebCustomActionID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where WebCustomActionID = @id", new SqlParameter("@id", WebCustomActionID_In));
		}

		public static List<WebCustomActionBrandEntity> GetByWebCustomActionID(Int32 WebCustomActionID_In, string orderBy)
		{
			// orderBy is concatenated into the SQL text unchanged.
			return GetListFromQuery("select * from " + TableName + " where WebCustomActionID = @id order by " + orderBy, new SqlParameter("@id", WebCustomActionID_In));
		}

		#endregion
		#endregion

	}
	#endregion
}
