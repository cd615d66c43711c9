/*
 * Maps rows of the SearchTokensInTickets table to objects and back, for either SQL Server or MySQL
 * as chosen at run time by DataLayerGenerator_Settings. Each instance holds four integer columns,
 * three of which (SearchTokenID, SearchFieldID, TicketID) together identify a row, while
 * TokenCount is the only column an update writes. Property setters raise per-column change flags,
 * and IsNewRow decides whether Save inserts or updates. Single-row loads and list queries all pass
 * through FillRow, which copies a reader row into an entity and marks it as stored. The paging
 * helpers either let the database apply the range or load everything and slice the list in memory.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml.Serialization;
using System.Text;
using System.Diagnostics;

using CoreLab.MySql;

using Microsoft.ApplicationBlocks.Data;
#endregion

namespace BridaNix.Data
{
	/// <summary>
	/// An instance starts as a new row; FillRow or a successful insert turns it into a stored row,
	/// and Clear turns it back into a new one.
	/// </summary>
	[Serializable]
	public class SearchTokenInTicketEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;
		

		#region Local entity variables
		/// <summary>
		/// Each column has a private value field plus a change flag; only the property setter
		/// raises the flag and only ClearChangedFlags lowers it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SearchTokenID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchTokenID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _SearchFieldID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SearchFieldID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TicketID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TokenCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TokenCount;

		#endregion

		#region Table Property
		/// <summary>
		/// Recomputed on every access, so a change to the database type or to Constants.DBPrefix
		/// shows up in the next statement built. SQL Server gets a bracketed, dbo-qualified name;
		/// any other type gets the bare prefixed name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "SearchTokensInTickets]";
                return Constants.DBPrefix + "SearchTokensInTickets";
			}
		}
		#endregion

		#region Public properties
		
		public int SearchTokenID
		{
			[DebuggerStepThrough()]
			get
			{
				return _SearchTokenID;
			}
			[DebuggerStepThrough()]
			set
			{
				
				// The flag goes up only when the value actually differs; assigning the same value
				// leaves it as it was, and setting a value back to its original does not lower it.
				if (value != _SearchTokenID)
				{
					changeFlag_SearchTokenID = true;
				}
				_SearchTokenID = value;

			}
		}

		
		public int SearchFieldID
		{
			[DebuggerStepThrough()]
			get
			{
				return _SearchFieldID;
			}
			[DebuggerStepThrough()]
			set
			{
				
				if (value != _SearchFieldID)
				{
					changeFlag_SearchFieldID = true;
				}
				_SearchFieldID = value;

			}
		}

		
		/// <summary>
		/// Same pattern as the other columns: the value is always stored, and the flag only records
		/// that a different value was assigned since the last clear.
		/// </summary>
		public int TicketID
		{
			[DebuggerStepThrough()]
			get
			{
				return _TicketID;
			}
			[DebuggerStepThrough()]
			set
			{
				
				if (value != _TicketID)
				{
					changeFlag_TicketID = true;
				}
				_TicketID = value;

			}
		}

		
		public int TokenCount
		{
			[DebuggerStepThrough()]
			get
			{
				return _TokenCount;
			}
			[DebuggerStepThrough()]
			set
			{
				
				if (value != _TokenCount)
				{
					changeFlag_TokenCount = true;
				}
				_TokenCount = value;

			}
		}

		
		#endregion

		/// <summary>
		/// Chooses between INSERT and UPDATE in Save_SQL and Save_MySQLDirect; it is set to false
		/// by FillRow and by a completed insert, and back to true by Clear.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		/// <summary>
		/// Gets the basic column names as a comma delimited string. This can be used in SELECT clauses (qualifies all columns with a table name prefix).
		/// </summary>
		/// <returns>Comma delimited list of all the column names.</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			// With tableNameToUse "t" this yields
			// "t.[SearchTokenID],t.[SearchFieldID],t.[TicketID],t.[TokenCount]"; with null or
			// empty it yields the bracketed names with no prefix. The brackets are SQL Server
			// quoting.
			return string.Format("{0}[SearchTokenID],{0}[SearchFieldID],{0}[TicketID],{0}[TokenCount]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));
		}

        /// <summary>
        /// Holds extra result columns copied in by the list queries; keys compare ordinally and
        /// ignore case, so "Score" and "score" are one entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<String, object> htExtras = new Dictionary<String, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// This function allows for the retrieval of any data in a custom field (one that was not defined in the original data layer).
		/// </summary>
		/// <param name="fieldName">The name of the data field.</param>
		/// <returns>An object that should be type cast to the appropriate data type.</returns>
		public object GetCustomField(string fieldName)
		{
			object val = null;
			// TryGetValue leaves val null when the key is missing, so an unknown field name
			// returns null rather than throwing.
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}

		/// <summary>
		/// This function allows for the addition of any entity object value in a custom field (one that was not defined in the original data layer).
		/// </summary>
		/// <param name="fieldName">The name of the custom field.</param>
		/// <param name="fieldValue">The value of the custom field.</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer adds or overwrites, so adding a name twice keeps only the last value.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Used to clear the entity object.
		/// </summary>
		public void Clear()
		{

				// These go through the property setters, which raise change flags for any column
				// that was non-zero, so the flags must be cleared afterwards.
				SearchTokenID = 0;
				
				SearchFieldID = 0;
				
				TicketID = 0;
				
				TokenCount = 0;
				

			// Runs after the resets so the entity ends up holding zeros with no columns marked as
			// changed.
			ClearChangedFlags();
			this.IsNewRow = true;
		}

		public void ClearChangedFlags()
		{

			changeFlag_SearchTokenID = false;

			changeFlag_SearchFieldID = false;

			changeFlag_TicketID = false;

			changeFlag_TokenCount = false;

		}

		/// <summary>
		/// Helper method to fill the parameters to the Database call.
		/// </summary>
		/// <param name="cmd">Command object to append the parameters to</param>
		/// <param name="ps">Variable number of type MySqlParameter</param>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null array adds nothing; otherwise each parameter is appended in the order given.
			if (ps == null)
				return;

			foreach (var p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}

		
		protected static void Delete(int SearchTokenID_In, int SearchFieldID_In, int TicketID_In)
		{
			// Matches the row on all three id columns, so at most the rows with that exact
			// combination are removed; the statement and SqlParameter objects are handed to
			// DataLayerShortcut.ExecuteNonQuery as is.
			DataLayerShortcut.ExecuteNonQuery(
				"delete from " + TableName + " where SearchTokenID=@searchtokenid and SearchFieldID=@searchfieldid and TicketID=@ticketid",
				new SqlParameter("@searchtokenid", SearchTokenID_In),
				new SqlParameter("@searchfieldid", SearchFieldID_In),
				new SqlParameter("@ticketid", TicketID_In));
		}

		public virtual void Save()
		{
			// The impersonation scope is disposed when the using block ends, after the flags are
			// cleared.
			using (new DataLayerImpersonate())
			{
				// Only SqlServer and MySQLDirect have a branch; for any other type no statement
				// runs, yet the flags below are still cleared.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						this.Save_SQL();
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						this.Save_MySQLDirect();
						break;
				}
				// Reached only when the save did not throw, so a failed save keeps the flags that
				// were raised.
				this.ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			

			// A new row inserts all four columns; a stored row updates only TokenCount.
			if (this.IsNewRow)
			{
				var reader =
				SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + @" ([SearchTokenID], [SearchFieldID], [TicketID], [TokenCount]) values (@SearchTokenID, @SearchFieldID, @TicketID, @TokenCount)",
					new SqlParameter("@SearchTokenID", SearchTokenID),
					new SqlParameter("@SearchFieldID", SearchFieldID),
					new SqlParameter("@TicketID", TicketID),
					new SqlParameter("@TokenCount", TokenCount)
					);
				try
				{
					{
						// Advances the reader once; nothing is read from it before it is disposed
						// in the finally block.
						reader.Read();
					}
				}
				finally
				{
					if (reader != null)
						reader.Dispose();
				}
				
				// Set only after the insert and the read completed, so a thrown exception leaves
				// the entity still marked as new.
				this.IsNewRow = false;
			}
			else
			{
    

                // The three ids are used only in the WHERE clause, so if an id was changed on a
                // stored entity, the update targets whatever row has the new combination.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + @" set [TokenCount]=@TokenCount where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [TicketID] = @TicketID",
					new SqlParameter("@SearchTokenID", SearchTokenID),
					new SqlParameter("@SearchFieldID", SearchFieldID),
					new SqlParameter("@TicketID", TicketID),
					new SqlParameter("@TokenCount", TokenCount)
					);
            }

		}

        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand comm = null;

            try
            {
                if(this.IsNewRow)
                {
                    // Inserts from every caller that locks
                    // DataLayerGenerator_Settings.ensureNoOtherSaves run one at a time; the update
                    // branch below takes no lock.
                    lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        comm = new MySqlCommand("insert into " + TableName + @" (SearchTokenID, SearchFieldID, TicketID, TokenCount) values (@SearchTokenID, @SearchFieldID, @TicketID, @TokenCount)", conn);
                        comm.CommandType = CommandType.Text;
                        comm.Parameters.Add("@SearchTokenID", SearchTokenID);
                        comm.Parameters.Add("@SearchFieldID", SearchFieldID);
                        comm.Parameters.Add("@TicketID", TicketID);
                        comm.Parameters.Add("@TokenCount", TokenCount);
                        comm.ExecuteNonQuery();
                        
                    }
                    // Outside the lock but after ExecuteNonQuery, so it flips only when the insert
                    // returned without throwing.
                    this.IsNewRow = false;
                }
                else
                {
                    

                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    comm = new MySqlCommand("update " + TableName + @" set TokenCount=@TokenCount where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and TicketID = @TicketID", conn);
                    comm.CommandType = CommandType.Text;
                    comm.Parameters.Add("@SearchTokenID", SearchTokenID);
                    comm.Parameters.Add("@SearchFieldID", SearchFieldID);
                    comm.Parameters.Add("@TicketID", TicketID);
                    comm.Parameters.Add("@TokenCount", TokenCount);
                    comm.ExecuteNonQuery();
                }
            }
            finally
            {
                // The command is disposed before the connection is closed; either may still be
                // null if construction or Open failed.
                if(comm != null) comm.Dispose();
                if(conn != null) { conn.Close(); conn.Dispose(); }
            }
        }


		private bool Load(int SearchTokenID_In, int SearchFieldID_In, int TicketID_In)
		{
			bool ret = false;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						ret = Load_SQL(SearchTokenID_In, SearchFieldID_In, TicketID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						ret = Load_MySQLDirect(SearchTokenID_In, SearchFieldID_In, TicketID_In);
						break;
				}
			}
			// Runs even when no row was found, so the entity never leaves Load with raised flags.
			this.ClearChangedFlags();
			return ret;
		}

		private bool Load_SQL(int SearchTokenID_In, int SearchFieldID_In, int TicketID_In)
		{
			
			var reader =
				SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + @" where [SearchTokenID] = @SearchTokenID and [SearchFieldID] = @SearchFieldID and [TicketID] = @TicketID",
					new SqlParameter("@SearchTokenID", SearchTokenID_In),
					new SqlParameter("@SearchFieldID", SearchFieldID_In),
					new SqlParameter("@TicketID", TicketID_In)
					);

			try
			{
				// Clear first resets every column and IsNewRow, then FillRow overwrites the
				// columns and marks the entity as stored. On no match the method returns false
				// from inside the try, and the finally block still disposes the reader.
				if (reader.Read())
				{
					Clear();
					FillRow(reader);
				}
				else
					return false;
			}
			finally
			{
				if (reader != null)
					reader.Dispose();
			}

			return true;
		}

		private bool Load_MySQLDirect(int SearchTokenID_In, int SearchFieldID_In, int TicketID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand comm = null;
			MySqlDataReader reader = null;
			
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                comm = new MySqlCommand("select * from " + TableName + @" where SearchTokenID = @SearchTokenID and SearchFieldID = @SearchFieldID and TicketID = @TicketID", conn);
                comm.CommandType = CommandType.Text;
                FillMySQLParams(comm, new MySqlParameter("@SearchTokenID", SearchTokenID_In), new MySqlParameter("@SearchFieldID", SearchFieldID_In), new MySqlParameter("@TicketID", TicketID_In));
                reader = comm.ExecuteReader();

                // When no row matches, the entity keeps its prior state and false is returned; the
                // finally block closes the reader, command and connection on both paths.
                if (reader != null && reader.Read())
                {
					Clear();
					FillRow(reader);
                }
                else
                    return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if(comm != null) comm.Dispose();
                if(conn != null) { conn.Close(); conn.Dispose(); }
            }

            return true;
        }

		public static SearchTokenInTicketEntity Get(int SearchTokenID_In, int SearchFieldID_In, int TicketID_In)
		{
			SearchTokenInTicketEntity retEntity = new SearchTokenInTicketEntity();
			// A failed lookup returns null instead of an empty entity, so callers must check the
			// result.
			if (!retEntity.Load(SearchTokenID_In, SearchFieldID_In, TicketID_In))
				retEntity = null;
			return retEntity;
		}

		public void FillRow(IDataReader reader)
		{
			// The branch follows the global IsMySQLDirect setting, not the type of the reader
			// passed in.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				var rdr = reader;
				object val;
				
				val = rdr["SearchTokenID"];
				if (val == DBNull.Value)
				{
					SearchTokenID = 0;
				}
				else
				{
					// Convert.ToInt32 accepts any numeric type the driver returns, and a DBNull
					// column becomes 0.
					SearchTokenID = Convert.ToInt32(val);
				}
				
				val = rdr["SearchFieldID"];
				if (val == DBNull.Value)
				{
					SearchFieldID = 0;
				}
				else
				{
					SearchFieldID = Convert.ToInt32(val);
				}
				
				val = rdr["TicketID"];
				if (val == DBNull.Value)
				{
					TicketID = 0;
				}
				else
				{
					TicketID = Convert.ToInt32(val);
				}
				
				val = rdr["TokenCount"];
				if (val == DBNull.Value)
				{
					TokenCount = 0;
				}
				else
				{
					TokenCount = Convert.ToInt32(val);
				}
				
			}
			else
			{
				

				// A direct cast expects each column to come back as an int; a DBNull value throws
				// here instead of becoming 0.
				SearchTokenID = (int)reader["SearchTokenID"];
				

				SearchFieldID = (int)reader["SearchFieldID"];
				

				TicketID = (int)reader["TicketID"];
				

				TokenCount = (int)reader["TokenCount"];
				
			}

			// After this, Save on the entity runs an UPDATE rather than an INSERT.
			this.IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<SearchTokenInTicketEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SearchTokenInTicketEntity> retList;

			using (new DataLayerImpersonate())
			{
				// MySQLDirect takes the MySQL path and every other type takes the SQL Server path;
				// no extra columns are requested.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					retList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
				else
					retList = GetListFromQuery_SQL(query, new string[] { }, parameters);
			}

			return retList;
		}

		public static List<SearchTokenInTicketEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SearchTokenInTicketEntity> retList = new List<SearchTokenInTicketEntity>();

			using (var reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					SearchTokenInTicketEntity entity = new SearchTokenInTicketEntity();
					entity.FillRow(reader);

					// Each name in extras must be a column of the result set; its raw value,
					// DBNull included, is stored in htExtras under that name.
					foreach (string extra in extras)
						entity.htExtras[extra] = reader[extra];

					retList.Add(entity);
				}
			}

			return retList;
		}

		public static List<SearchTokenInTicketEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SearchTokenInTicketEntity> retList = new List<SearchTokenInTicketEntity>();

			// The query text and SqlParameters are converted into a MySQL form, and the command is
			// built from the returned query and parameters.
			var convertedValues = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
            MySqlCommand comm = null;
			MySqlDataReader reader = null;
			
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                comm = new MySqlCommand(convertedValues.query, conn);
				comm.CommandType = CommandType.Text;
				FillMySQLParams(comm, convertedValues.parameters);
                reader = comm.ExecuteReader();

                while (reader.Read())
                {
					SearchTokenInTicketEntity entity = new SearchTokenInTicketEntity();
					entity.FillRow(reader);

					foreach (string extra in extras)
						entity.htExtras[extra] = reader[extra];

					retList.Add(entity);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if(comm != null) comm.Dispose();
                if(conn != null) { conn.Close(); conn.Dispose();
}
            }

			return retList;
		}

		public static List<SearchTokenInTicketEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<SearchTokenInTicketEntity> retList;

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retList = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;

					default:
						retList = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}

			return retList;
		}

		public static SearchTokenInTicketEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<SearchTokenInTicketEntity> infoList = new List<SearchTokenInTicketEntity>();

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						infoList = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;

					case DataLayerGenerator_DatabaseType.MySQLDirect:
						infoList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}

			// Only SqlServer and MySQLDirect run the query; for any other type the list stays
			// empty and null is returned. When several rows match, the first one in result order
			// is returned.
			if (infoList.Count == 0)
				return null;
			else
				return infoList[0];
		}

		/// <summary>
		/// Grab every item from the table
		/// </summary>
		public static List<SearchTokenInTicketEntity> GetAll()
		{
			// Passing null means no ORDER BY clause is added.
			return SearchTokenInTicketEntity.GetAll(null);
		}

		/// <summary>
		/// Grab every item from the table with the specified ORDER BY clause
		/// </summary>
		public static List<SearchTokenInTicketEntity> GetAll(string orderby)
		{
			string orderbyclause = string.Empty;
			// An empty or null orderby adds nothing; any other text is appended as given after "
			// order by ".
			if (!string.IsNullOrEmpty(orderby))
				orderbyclause = " order by " + orderby;

			return SearchTokenInTicketEntity.GetListFromQuery("select * from " + TableName + orderbyclause);
		}

		public static List<SearchTokenInTicketEntity> GetListByPage(int pageindex, int pagesize, string select, string from,
			string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// The page index is zero-based: pageindex 2 with pagesize 10 gives skip 20, so rows 20
			// to 29 of the ordered result.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

        public static List<SearchTokenInTicketEntity> GetListByRange(int skip, int take, string select, string from,
			string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;

			// Checked first, before any query is built, so a missing orderby throws
			// ArgumentException even when the database could not use the range form.
			if (String.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> plist = new List<SqlParameter>(parms);

			StringBuilder query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);

			// Then see if we can convert the query to a range query
			string newQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			// A non-empty result means the database can apply the range itself; the row count is
			// then fetched with a separate COUNT(*) query sharing the same parameters and WHERE
			// text.
			if (!String.IsNullOrEmpty(newQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);

				// totalItems is the full count matching the WHERE clause, not the number of rows
				// on this page.
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), plist.ToArray());

				return GetListFromQuery(newQuery, plist.ToArray());
			}

			// The query doesn't support the ranged style, do this manually
			query.Length = 0;
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);
			if (!String.IsNullOrEmpty(orderby))
				query.AppendFormat("order by {0} ", orderby);

			// Grab everything
			List<SearchTokenInTicketEntity> rawList = new List<SearchTokenInTicketEntity>(GetListFromQuery(query.ToString(), plist.ToArray()));

			// Figure out if we have enough to warrant the range query
			int offsetIndex = skip;
			// With 25 rows and skip 30 this returns an empty list, and totalItems stays 0 because
			// it is assigned only after the slice. With skip 20 and take 10, numToRetrieve is
			// Math.Min(10, 5) = 5, giving rows 20 to 24 and totalItems 25.
			if (offsetIndex >= rawList.Count)
				return new List<SearchTokenInTicketEntity>();

			// Figure out the max number of records to actually retrieve
			int numToRetrieve = Math.Min(take, rawList.Count - offsetIndex);

			// Return the resulting page of records
			List<SearchTokenInTicketEntity> retList = new List<SearchTokenInTicketEntity>();
			// GetRange throws ArgumentOutOfRangeException when skip or numToRetrieve is negative,
			// which happens for a negative skip or take.
			retList.AddRange(rawList.GetRange(offsetIndex, numToRetrieve));
			totalItems = rawList.Count;
			return retList;
		}

		
		/// <summary>
		/// Get a list of entities from the database associated to the field in the parameter name
		/// </summary>
		/// <param name="SearchFieldID_In">The value of SearchFieldID from the database</param>
		public static List<SearchTokenInTicketEntity> GetBySearchFieldID(int SearchFieldID_In)
		{
			// The id is passed as a parameter, and GetListFromQuery picks the database path and
			// returns an empty list when nothing matches.
			return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id", new SqlParameter("@id", SearchFieldID_In));
		}

		
		/// <summary>
		/// Get a list of entities from the database associated to the field in the parameter name
		/// </summary>
		/// <param name="SearchFieldID_In">The value of SearchFieldID from the database</param>
		/// <param name="orderBy">How to order the results (ie, "name DESC, value")</param>
		public static List<SearchTokenInTicketEntity> GetBySearchFieldID(int SearchFieldID_In, string orderBy)
		{
			// orderBy is concatenated into the statement text as given, so it must be valid ORDER
			// BY syntax; an empty string leaves a bare "order by" at the end.
			return GetListFromQuery("select * from " + TableName + " where SearchFieldID = @id order by " + orderBy, new SqlParameter("@id", SearchFieldID_In));
		}
		
		/// <summary>
		/// Get a list of entities from the database associated to the field in the parameter name
		/// </summary>
		/// <param name="SearchTokenID_In">The value of SearchTokenID from the database</param>
		public static List<SearchTokenInTicketEntity> GetBySearchTokenID(int SearchTokenID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id", new SqlParameter("@id", SearchTokenID_In));
		}

		
		/// <summary>
		/// Get a list of entities from the database associated to the field in the parameter name
		/// </summary>
		/// <param name="SearchTokenID_In">The value of SearchTokenID from the database</param>
		/// <param name="orderBy">How to order the results (ie, "name DESC, value")</param>
		public static List<SearchTokenInTicketEntity> GetBySearchTokenID(int SearchTokenID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where SearchTokenID = @id order by " + orderBy, new SqlParameter("@id", SearchTokenID_In));
		}
		
		/// <summary>
		/// Get a list of entities from the database associated to the field in the parameter name
		/// </summary>
		/// <param name="TicketID_In">The value of TicketID from the database</param>
		public static List<SearchTokenInTicketEntity> GetByTicketID(int TicketID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));
		}

		
		/// <summary>
		/// Get a list of entities from the database associated to the field in the parameter name
		/// </summary>
		/// <param name="TicketID_In">The value of TicketID from the database</param>
		/// <param name="orderBy">How to order the results (ie, "name DESC, value")</param>
		public static List<SearchTokenInTicketEntity> GetByTicketID(int TicketID_In, string orderBy)
		{
			// Same shape as the other ordered lookups: TicketID is parameterised, while orderBy is
			// inserted as raw text after the WHERE clause.
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));
		}
	}
}
