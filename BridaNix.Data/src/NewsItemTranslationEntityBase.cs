using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// This is the base class for the NewsItemTranslationEntity
	/// </summary>
	[Serializable]
	public class NewsItemTranslationEntityBase : EntityBase
	{
		#region Constants
		public const int DBNOKEY=0;
		#endregion
				
		#region Declarations
						
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsItemTranslationID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemTranslationID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsItemID_Primary;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemID_Primary;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsItemID_Secondary;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemID_Secondary;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

		#endregion
		
		#region Constructor
		public NewsItemTranslationEntityBase() {}
		#endregion
        
        #region TableName
		/// <summary>
		/// SQL Server needs the schema and bracket quoting; MySQL gets the plain prefixed name.
		/// </summary>
		public static string TableName {
			get{ 
			    if (DataLayerGenerator_Settings.IsSqlServer) {
			        return "[dbo].[" + Constants.DBPrefix + "NewsItemTranslations]";
			    } else {
			        return Constants.DBPrefix + "NewsItemTranslations";
			    }
			}
		}
		#endregion
        
		#region Public Properties
		
		public int NewsItemTranslationID
		{
			[DebuggerStepThrough]
			get { return _NewsItemTranslationID; }
			[DebuggerStepThrough]
			set { if (value != _NewsItemTranslationID) { changeFlag_NewsItemTranslationID = true; } _NewsItemTranslationID = value; }
		}
		public int NewsItemID_Primary
		{
			[DebuggerStepThrough]
			get { return _NewsItemID_Primary; }
			[DebuggerStepThrough]
			set { if (value != _NewsItemID_Primary) { changeFlag_NewsItemID_Primary = true; } _NewsItemID_Primary = value; }
		}
		public int NewsItemID_Secondary
		{
			[DebuggerStepThrough]
			get { return _NewsItemID_Secondary; }
			[DebuggerStepThrough]
			set { if (value != _NewsItemID_Secondary) { changeFlag_NewsItemID_Secondary = true; } _NewsItemID_Secondary = value; }
		}

        #endregion

        #region GetColumnNames()
		/// <summary>
		/// Get a string of the columns that match up with what the Filll method needs when mapping to the entity
		/// </summary>
		/// <returns></returns>
		public static string GetColumnNames(string tableNameToUse)
		{
		    // The prefix, when given, must already be a valid table name or alias; a dot is added,
		    // so "t" gives t.[NewsItemTranslationID]. The brackets are SQL Server quoting.
		    return string.Format("{0}[NewsItemTranslationID],{0}[NewsItemID_Primary],{0}[NewsItemID_Secondary]",
		        string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		#endregion
		
        #region Custom Fields
        /// <summary>
        /// Returns the value of an attached custom field that was retrieved within the FillRow (list).
        /// </summary>
        /// <param name="fieldName">String value of the name of the field to retrieve</param>
        /// <returns></returns>
        public object GetCustomField(String fieldName)
        {
            object objToReturn = null;
            // Returns null when the field is absent; lookups ignore case because of the comparer
            // set on htExtras.
            htExtras.TryGetValue(fieldName, out objToReturn);
            return objToReturn;
        }

        /// <summary>
        /// Allows for additional fields to be manually added to the instance of this entity.  For example, COUNT(*)
        /// or other custom aggregates.  This is not typically used, but it is available for custom needs.
        /// </summary>
        /// <param name="fieldName">String name of the field - enclosed in square brackets</param>
        /// <param name="fieldValue">Object name of the value - dates, strings and numbers are auto-parsed.</param>
        public void AddCustomField(String fieldName, Object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

        /// <summary>
        /// Storage location for extra data retrieved when this object was filled
        /// Allows for custom attributes or select field (count(*)) data to be stored
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Clear()
		/// <summary>
		/// Resets the entity to be ready for a new record
		/// </summary>
		public void Clear()
		{
			NewsItemTranslationID = 0;
			NewsItemID_Primary = 0;
			NewsItemID_Secondary = 0;
			// Setting the fields above raises change flags, so they are cleared after, leaving a
			// new blank row with no pending changes.
			ClearChangedFlags();
			IsNewRow = true;
		}
		#endregion
		
		#region ClearChangedFlags()
		public void ClearChangedFlags()
		{
			changeFlag_NewsItemTranslationID = false;
			changeFlag_NewsItemID_Primary = false;
			changeFlag_NewsItemID_Secondary = false;
		}
		#endregion
        
		#region FillMySQLParams
	    protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
	    {
	        // A null array adds nothing; each parameter can belong to only one command's
	        // collection.
	        if (ps == null) return;

	        foreach (MySqlParameter p in ps)
	        {
	            cmd.Parameters.Add(p);
	        }
	    }
		#endregion
		
		#region Delete()
		protected static void Delete(int NewsItemTranslationID_In)
		{
			// The delete runs without the impersonation scope that Save and Load use; an unknown
			// key deletes no rows and does not throw.
			DataLayerShortcut.ExecuteNonQuery("delete from " + NewsItemTranslationEntityBase.TableName + " where NewsItemTranslationID=@newsitemtranslationid", new SqlParameter("@newsitemtranslationid", NewsItemTranslationID_In));
		}
		#endregion

		#region Save
		/// <summary>
		/// Updates if it's not new, otherwise inserts and sets Primary Key
		/// </summary>
		public virtual void Save()
		{
		    using (new DataLayerImpersonate())
		    {
		        // Only SqlServer and MySQLDirect are handled; any other type falls through with
		        // nothing saved.
		        switch (DataLayerGenerator_Settings.type)
		        {
		            case DataLayerGenerator_DatabaseType.SqlServer:
		                Save_SQL();
		                break;
		            case DataLayerGenerator_DatabaseType.MySQLDirect:
		                Save_MySQLDirect();
		                break;
		        }
            
		        // Flags are cleared after either branch, so a type that matches neither case still
		        // clears them although nothing is written.
		        ClearChangedFlags();
		    }
		}
	
		#region Save_SQL
		protected void Save_SQL()
		{
			string strQuery;
			List<SqlParameter> lstParms = new List<SqlParameter>();
		
			if (IsNewRow)
			{
				// Inserts and reads the new key in one batch; Scope_Identity returns the identity
				// made in this scope, so a trigger inserting into another table does not change
				// the key read back here.
				strQuery = "insert into " + NewsItemTranslationEntityBase.TableName + " ([NewsItemID_Primary], [NewsItemID_Secondary]) values (@NewsItemID_Primary, @NewsItemID_Secondary);" +
					"  select Scope_Identity() as NewsItemTranslationID;";
			}
			else
			{
				strQuery = "update " + NewsItemTranslationEntityBase.TableName + " set [NewsItemID_Primary]=@NewsItemID_Primary, [NewsItemID_Secondary]=@NewsItemID_Secondary where [NewsItemTranslationID] = @NewsItemTranslationID";
			}
			
			lstParms.Add(new SqlParameter("@NewsItemID_Primary", NewsItemID_Primary));
lstParms.Add(new SqlParameter("@NewsItemID_Secondary", NewsItemID_Secondary));
			
			
			if (IsNewRow)
			{
				// Only the insert uses a reader, because the key comes back as a result row; the
				// update needs no result and runs as a non-query.
				using (SqlDataReader objReader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, strQuery, lstParms.ToArray()))
	            {
					// The insert batch always yields one row, so Read is not checked; int.Parse on
					// the text form handles Scope_Identity coming back as a decimal rather than an
					// int.
					objReader.Read();
					NewsItemTranslationID = int.Parse(objReader["NewsItemTranslationID"].ToString());
	            }
				// Cleared only after the key is read, so a failed insert leaves the entity new and
				// a retry inserts again instead of updating key 0.
				IsNewRow = false;
			}
			else
			{
				// The key parameter is added only for the update, since the insert text has no
				// @NewsItemTranslationID placeholder.
				lstParms.Add(new SqlParameter("@NewsItemTranslationID", NewsItemTranslationID));

				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, strQuery, lstParms.ToArray());
			}
		}
		#endregion

		#region Save_MySQLDirect
		protected void Save_MySQLDirect()
	    {
	        MySqlConnection cn = null;
	        MySqlCommand cmd = null;
	        try
	        {
	            if (IsNewRow)
	            {
                    // Holds the shared save lock across the insert and the InsertId read, so saves
                    // from this process run one at a time while the key is taken.
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
	                cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	                cn.Open();
			cmd = new MySqlCommand("insert into " + NewsItemTranslationEntityBase.TableName + " (NewsItemID_Primary, NewsItemID_Secondary) values (@NewsItemID_Primary, @NewsItemID_Secondary)", cn);
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Add("@NewsItemID_Primary", NewsItemID_Primary);
cmd.Parameters.Add("@NewsItemID_Secondary", NewsItemID_Secondary);
	                cmd.ExecuteNonQuery();
	               
	                // InsertId is read from the same command and connection that ran the insert,
	                // so it is the key this insert produced.
	                NewsItemTranslationID = Convert.ToInt32(cmd.InsertId);
	                    }
	                // Set outside the lock; it belongs to this instance only and needs no shared
	                // guard.
	                IsNewRow = false;
	            }
	            else
	            {
	                cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	                cn.Open();
			cmd = new MySqlCommand("update " + NewsItemTranslationEntityBase.TableName + " set NewsItemID_Primary=@NewsItemID_Primary, NewsItemID_Secondary=@NewsItemID_Secondary where NewsItemTranslationID = @NewsItemTranslationID", cn);
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Add("@NewsItemTranslationID", NewsItemTranslationID);
			cmd.Parameters.Add("@NewsItemID_Primary", NewsItemID_Primary);
cmd.Parameters.Add("@NewsItemID_Secondary", NewsItemID_Secondary);
	                cmd.ExecuteNonQuery();
	                
	            }
	        }
	        finally
	        {
	            if (cmd != null) cmd.Dispose();
	            if (cn != null)
	            {
	                cn.Close();
	                cn.Dispose();
	            }
	        }
	    }
		#endregion

		#endregion

		#region Load
		/// <summary>
		/// Loads the object by PK, including all fields. returns true if success, false if not found.		 
		/// </summary>
		/// <param name="NewsItemTranslationID_In"></param>
		private bool Load(int NewsItemTranslationID_In)
		{
		    bool blnToReturn = false;
		    using (new DataLayerImpersonate())
		    {
                switch (DataLayerGenerator_Settings.type)
		        {
		            case DataLayerGenerator_DatabaseType.SqlServer:
		                blnToReturn = Load_SQL(NewsItemTranslationID_In);
		                break;
		            case DataLayerGenerator_DatabaseType.MySQLDirect:
		                blnToReturn = Load_MySQLDirect(NewsItemTranslationID_In);
		                break;
		        }
		   }

            // Flags are cleared even when nothing was found, so a failed load also resets change
            // tracking.
            ClearChangedFlags();
		    return blnToReturn;
		}
		#region Load_SQL
	    private bool Load_SQL(int NewsItemTranslationID_In)
        {
			// The key is passed as a parameter; only the table name is joined into the text, and
			// it comes from TableName, not from input.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + NewsItemTranslationEntityBase.TableName + " where [NewsItemTranslationID] = @NewsItemTranslationID", new SqlParameter("@NewsItemTranslationID", NewsItemTranslationID_In)))
			{
				if (!reader.Read()) {
					// record not found
					return false;
				}
				
				// Clear runs only after a row is found, so a failed load leaves the current values
				// unchanged; FillRow then sets every field and marks the row as not new.
				Clear();
				FillRow(reader);
			}
					
			return true;
		}
		#endregion
		#region Load_MySQLDirect
	    private bool Load_MySQLDirect(int NewsItemTranslationID_In)
	    {
	        MySqlConnection cn = null;
	        MySqlCommand cmd = null;
	        MySqlDataReader reader = null;
	        try
	        {
	            cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
	            cn.Open();
		cmd = new MySqlCommand("select * from " + NewsItemTranslationEntityBase.TableName + " where NewsItemTranslationID = @NewsItemTranslationID", cn);
		cmd.CommandType = CommandType.Text;
		FillMySQLParams(cmd, new MySqlParameter("@NewsItemTranslationID", NewsItemTranslationID_In));
	            reader = cmd.ExecuteReader();
		// A null reader is treated like an empty result, so Load returns false instead of
		// throwing.
		if (reader == null || !reader.Read())
		    {
		        // record not found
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
	            if (cn != null)
	            {
	                cn.Close();
	                cn.Dispose();
	            }
	        }
		// Reached only after a row was filled; the early return above still passes through the
		// finally block, which closes the reader before the connection.
		return true;
		}
		#endregion
		#endregion
		
		#region Static Methods

		#region Get
		/// <summary>
        /// Static method to get by PK.
		/// returns null if not found, otherwise 
		/// returns the object.
		/// </summary>
		/// <param name="NewsItemTranslationID_In"></param>
		public static NewsItemTranslationEntity Get(int NewsItemTranslationID_In)
		{
			// Load is private, so Get is the way to load by key; the empty instance is dropped and
			// null is returned when no row matches.
			NewsItemTranslationEntity objItem = new NewsItemTranslationEntity();
			if (!objItem.Load(NewsItemTranslationID_In))
				objItem = null;
			return objItem;
		}
                
		/// <summary>
		/// Get using select * from table where NewsItemTranslationID = @NewsItemTranslationID_In
		/// </summary>
		/// <param name="NewsItemTranslationID_In"></param>
		public static NewsItemTranslationEntity GetByNewsItemTranslationID(int NewsItemTranslationID_In)
		{
			// Gives the same result as Get by another path: it goes through the list query and
			// returns the first row or null.
			return GetItemFromQuery("select * from " + NewsItemTranslationEntityBase.TableName + " where NewsItemTranslationID = @id", new SqlParameter("@id", NewsItemTranslationID_In));
		}
		
		#endregion
		
		#region FillRow()
	    /// <summary>
		/// Takes a SqlDataReader that's been queued to the next row, and fills this class's properties
		/// </summary>
		/// <param name="reader">IDataReader - must be not null and queued to next (Read() already called)</param>
		public void FillRow(IDataReader reader)
		{
            // The MySQL provider may return columns as wider integer types or DBNull, so each one
            // is converted and DBNull becomes 0. The SQL Server branch casts directly and expects
            // non-null int columns; a null or other type there throws InvalidCastException.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object temp;
                temp = reader["NewsItemTranslationID"];
                if (temp == DBNull.Value)
                {
                    NewsItemTranslationID = 0;
                }
                else
                {
                    NewsItemTranslationID = Convert.ToInt32(temp);
                }
                temp = reader["NewsItemID_Primary"];
                if (temp == DBNull.Value)
                {
                    NewsItemID_Primary = 0;
                }
                else
                {
                    NewsItemID_Primary = Convert.ToInt32(temp);
                }
                temp = reader["NewsItemID_Secondary"];
                if (temp == DBNull.Value)
                {
                    NewsItemID_Secondary = 0;
                }
                else
                {
                    NewsItemID_Secondary = Convert.ToInt32(temp);
                }
            }
            else
            {
                NewsItemTranslationID = (int)reader["NewsItemTranslationID"];
                NewsItemID_Primary = (int)reader["NewsItemID_Primary"];
                NewsItemID_Secondary = (int)reader["NewsItemID_Secondary"];
            }
			// Any filled row counts as existing, so a later Save updates it instead of inserting.
			IsNewRow = false;
            ClearChangedFlags();
		}
		#endregion
       
		#region List Methods
		public static List<NewsItemTranslationEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
		    List<NewsItemTranslationEntity> lstToReturn;
		    using (new DataLayerImpersonate())
		    {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					// An empty extras array means no custom fields are copied into htExtras.
					lstToReturn = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				}
				else
				{
		            lstToReturn = GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
		    }
		    return lstToReturn;
		}
		public static List<NewsItemTranslationEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsItemTranslationEntity> lst = new List<NewsItemTranslationEntity>();

			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read()) {
					NewsItemTranslationEntity obj = new NewsItemTranslationEntity();
					obj.FillRow(reader);
					// Each name in extras must be a column in the result set, or the reader
					// indexer throws; values are stored under that name, and lookups ignore case.
					foreach (string extra in extras)
                    {
                        obj.htExtras[extra] = reader[extra];
                    }
					
					lst.Add(obj);
				}
			}
			return lst;
		}
                
		public static List<NewsItemTranslationEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
		    List<NewsItemTranslationEntity> lst = new List<NewsItemTranslationEntity>();
            // Queries and parameters are written in SQL Server form and rewritten here for MySQL,
            // so callers pass SqlParameter on both databases.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData info = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
		    MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
	        try
	        {
	            cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cn.Open();
                cmd = new MySqlCommand(info.query, cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, info.parameters);
		        reader = cmd.ExecuteReader();
	            while (reader.Read())
	            {
		            NewsItemTranslationEntity obj = new NewsItemTranslationEntity();
                    obj.FillRow(reader);
					foreach (string extra in extras)
                    {
                        obj.htExtras[extra] = reader[extra];
                    }
	                lst.Add(obj);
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
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }
	        }
			return lst;
		}
        
        public static List<NewsItemTranslationEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<NewsItemTranslationEntity> lst;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    lst = GetListFromQuery_MySQLDirect(query, extras, parameters);
                }
                else
                {
                    lst = GetListFromQuery_SQL(query, extras, parameters);
                }
            }
            return lst;
        }
        public static NewsItemTranslationEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<NewsItemTranslationEntity> lst = new List<NewsItemTranslationEntity>();
		    using (new DataLayerImpersonate())
		    {
			    switch (DataLayerGenerator_Settings.type) {
				    case DataLayerGenerator_DatabaseType.SqlServer:
					    lst = GetListFromQuery_SQL(query, new string[]{}, parameters);
					    break;
				    case DataLayerGenerator_DatabaseType.MySQLDirect:
					    lst = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
					    break;
			    }
			}
			// Every matching row is still read and built; only the first is returned, or null when
			// none match.
			if (lst.Count == 0) return null;
			else return lst[0];
		}
		public static List<NewsItemTranslationEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<NewsItemTranslationEntity> GetAll(string orderby)
		{
			string strOrder = "";
			if (!string.IsNullOrEmpty(orderby))
				strOrder = " order by " + orderby;
			return NewsItemTranslationEntity.GetListFromQuery("select * from " + NewsItemTranslationEntityBase.TableName + strOrder);
		}
		
		public static Dictionary<Int32, NewsItemTranslationEntity> GetDictionary()
		{
			Dictionary<Int32, NewsItemTranslationEntity> htToReturn = new Dictionary<Int32, NewsItemTranslationEntity>();
			List<NewsItemTranslationEntity> lst = NewsItemTranslationEntity.GetAll();
			foreach (NewsItemTranslationEntity item in lst)
			{
				// Keyed by primary key; a later duplicate key would replace the earlier entry.
				htToReturn[item.NewsItemTranslationID] = item;
			}
			return htToReturn;
		}
		#endregion
				
		#region GetListByPage
		public static List<NewsItemTranslationEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex counts from zero: page 2 with size 10 skips 20 rows and takes rows 21 to
			// 30.
			return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		#endregion
		
		#region GetListByRange
        /// <summary>
        /// This is designed to provide a list object to get a specific range within the full returned results.
        /// </summary>
        /// <param name="skip">
        /// int value of record to skip before each record gathered - e.g. if you want to get records 10-20, then you
        /// want to skip the first 9, and take the next 10.
        /// </param>
        /// <param name="take">
        /// int number of records to gather in this list (used with the skip)
        /// </param>
        /// <param name="select">string - select clause without the word select - e.g. "*" or "TableName.*"</param>
        /// <param name="from">string - from clause without the word from - e.g. "TableName" - note that a join statement is acceptable.</param>
        /// <param name="orderby">string - orderby clause without the words - order by - e.g. "FirstName"</param>
        /// <param name="where">
        /// String value of where clause to use - this must not include the word "where", it should only be the clause.
        /// </param>
        /// <param name="totalItems">output - int - total number of items returned after where clause is applied.</param>
        /// <param name="parms">SqlParameter array of parameters that are included in the select or where clauses.</param>
        /// <returns>Strongly-typed List of the requested entities.</returns>
		public static List<NewsItemTranslationEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// Checked before either path because the ranged query needs a stable order to page by.
			if (string.IsNullOrEmpty(orderby))
			{
				throw new ArgumentException("orderby is required");
			}
			// One copy of the parameters is shared by the count query and the page query, so both
			// get the same values.
			List<SqlParameter> lstParms = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
				
			string strQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			// An empty result means no ranged query could be built; the code then loads every row
			// and pages in memory.
			if (!string.IsNullOrEmpty(strQuery))
			{
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
					
				// The count uses the same from and where as the page, so totalItems is the total
				// across all pages, not the size of this page.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), lstParms.ToArray());
				return NewsItemTranslationEntity.GetListFromQuery(strQuery, lstParms.ToArray());
			}

			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby)) 
				sb.AppendFormat("order by {0} ", orderby);
				
			List<NewsItemTranslationEntity> lstAll = new List<NewsItemTranslationEntity>(NewsItemTranslationEntity.GetListFromQuery(sb.ToString(), lstParms.ToArray()));
			int iStart = skip;
			// A skip past the end returns an empty list; totalItems stays 0 on this path, not the
			// real count.
			if (iStart >= lstAll.Count)
			{
			    return new List<NewsItemTranslationEntity>();
			}
			// Limits take to what is left: with 25 rows, skip 20 and take 10 gives 5 rows.
			int iStop = Math.Min(take, lstAll.Count - iStart);
            List<NewsItemTranslationEntity> lstToReturn = new List<NewsItemTranslationEntity>();
            lstToReturn.AddRange(lstAll.GetRange(iStart, iStop));
            // On the in-memory path totalItems is the full count of rows after the where clause.
            totalItems = lstAll.Count;
			return lstToReturn;
		}
		#endregion

		#region GetByNewsItemID_Primary
		public static List<NewsItemTranslationEntity> GetByNewsItemID_Primary(int NewsItemID_Primary_In)
		{
			return NewsItemTranslationEntity.GetListFromQuery("select * from " + TableName + " where NewsItemID_Primary = @id", new SqlParameter("@id", NewsItemID_Primary_In));
		}
		
		/// <summary>
		/// Uses orderBy parameter that is placed in when selecting the list.
		/// </summary>
		/// <param name="NewsItemID_Primary_In"></param>
		/// <param name="orderBy"></param>
		public static List<NewsItemTranslationEntity> GetByNewsItemID_Primary(int NewsItemID_Primary_In, string orderBy)
		{
			// orderBy is joined after the where clause without a check, so it must not be empty or
			// the query text is invalid.
			return NewsItemTranslationEntity.GetListFromQuery("select * from " + TableName + " where NewsItemID_Primary = @id order by " + orderBy, new SqlParameter("@id", NewsItemID_Primary_In));
		}
		#endregion

		#region GetByNewsItemID_Secondary
		public static List<NewsItemTranslationEntity> GetByNewsItemID_Secondary(int NewsItemID_Secondary_In)
		{
			return NewsItemTranslationEntity.GetListFromQuery("select * from " + TableName + " where NewsItemID_Secondary = @id", new SqlParameter("@id", NewsItemID_Secondary_In));
		}
		
		/// <summary>
		/// Uses orderBy parameter that is placed in when selecting the list.
		/// </summary>
		/// <param name="NewsItemID_Secondary_In"></param>
		/// <param name="orderBy"></param>
		public static List<NewsItemTranslationEntity> GetByNewsItemID_Secondary(int NewsItemID_Secondary_In, string orderBy)
		{
			return NewsItemTranslationEntity.GetListFromQuery("select * from " + TableName + " where NewsItemID_Secondary = @id order by " + orderBy, new SqlParameter("@id", NewsItemID_Secondary_In));
		}
		#endregion

		#endregion
	} // end class
} // end namespace
