using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
    /// This is the base class for NewsViewLogEntity. Do not modify this class since it might get overwritten if the data model changes.
	/// </summary>
	[Serializable()]
	public class NewsViewLogEntityBase : EntityBase
	{
		#region Constants
		/// <summary>
		/// The SQL database TableName
		/// </summary>
		public static string TableName
		{
			get
			{
                // Only SQL Server gets the schema and bracket quoting. MySQL uses the prefixed
                // name as is.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "NewsViewLogs]";
                else
                    return Constants.DBPrefix + "NewsViewLogs";
			}
		}

		/// <summary>
		/// Represents the no key value.
		/// </summary>
		public const int DBNOKEY = 0;

		#endregion

		#region Instance Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsViewLogID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsViewLogID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsItemID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _UserTrackingCookieID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserTrackingCookieID;

		/// <summary>
		/// DateTime.MinValue stands for "no date" and is also the value Clear restores.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _DateClickUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateClickUTC;


		#endregion

		#region Public Properties

		public int NewsViewLogID
		{
			[DebuggerStepThrough]
			get { return _NewsViewLogID; }
			[DebuggerStepThrough]
			set { 	if( value != _NewsViewLogID) changeFlag_NewsViewLogID = true; 
						_NewsViewLogID = value; }
		}

		public int NewsItemID
		{
			[DebuggerStepThrough]
			get { return _NewsItemID; }
			[DebuggerStepThrough]
			set { 	if( value != _NewsItemID) changeFlag_NewsItemID = true; 
						_NewsItemID = value; }
		}

		public long UserTrackingCookieID
		{
			[DebuggerStepThrough]
			get { return _UserTrackingCookieID; }
			[DebuggerStepThrough]
			set { 	if( value != _UserTrackingCookieID) changeFlag_UserTrackingCookieID = true; 
						_UserTrackingCookieID = value; }
		}

		public DateTime DateClickUTC
		{
			[DebuggerStepThrough]
			get { return _DateClickUTC; }
			[DebuggerStepThrough]
			set { 	if( value != _DateClickUTC) changeFlag_DateClickUTC = true; 
						_DateClickUTC = value; }
		}



		#endregion

		#region Public Static Methods

		///<summary>
		///Creates a comma-delimited string of field names wrapped in the specified database syntax and prefixes by the provided table name.
		///Example: GetColumnNames("mytable") = "[mytable].[Field1], [mytable].[Field2], [mytable].[Field3]"
		///</summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			// For example, "t" gives "t.[NewsViewLogID],t.[NewsItemID],...". A null or empty name
			// gives the bare bracketed names.
			return String.Format("{0}[NewsViewLogID],"
                + "{0}[NewsItemID],"
                + "{0}[UserTrackingCookieID],"
                + "{0}[DateClickUTC]",
                string.IsNullOrEmpty(tableNameToUse)?"":tableNameToUse + ".");
		}

        ///<summary>
        ///Returns the custom field by name if it exists; otherwise, returns null.
        ///</summary>
        public object GetCustomField(string fieldName)
        {
            object value;
            // When the field is missing, TryGetValue leaves value null, and null is returned.
            htExtras.TryGetValue(fieldName, out value);
            return value;
        }

        ///<summary>
        ///Adds the custom field to the collection.
        ///</summary>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
	
        #endregion

		#region Public Instance Methods

        ///<summary>
        /// Clears all the properties in this row.
        ///</summary>
        public void Clear()
		{
			// The assignments go through the setters and can raise change flags, which the next
			// call then resets.
			NewsViewLogID = DBNOKEY;
			NewsItemID = 0;
			UserTrackingCookieID = 0L;
			DateClickUTC = DateTime.MinValue;
			
			ClearChangedFlags();
	
			// A cleared entity is treated as unsaved, so Save will insert it.
			IsNewRow = true;
		}

        ///<summary>
        /// Clears the flags that signal a property has been changed for ALL properties.
        ///</summary>
        public void ClearChangedFlags()
		{
			changeFlag_NewsViewLogID = false;
			changeFlag_NewsItemID = false;
			changeFlag_UserTrackingCookieID = false;
			changeFlag_DateClickUTC = false;
		}

		#endregion

		#region MySql Command Helpers
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null parameter array adds nothing and leaves the command unchanged.
			if (ps == null)
				return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		#endregion

		#region Save/Delete/Load
		
		/// <summary>
		/// Delete method that accepts the fields and provides a bit more speed and eliminates the restriction to not be able to invoke with a null entity base.
		/// </summary>
		protected static void Delete(int NewsViewLogID_In)
		{

			// The key is passed as a parameter, and DataLayerShortcut runs the delete.
			SqlParameter[] parms = { new SqlParameter("@newsviewlogid", NewsViewLogID_In) };

			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where NewsViewLogID=@newsviewlogid", parms);
		}

		/// <summary>
		/// Calls the Proper save method based on the type
		/// </summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();

                // Clearing the flags after the save marks the in-memory values as matching the
                // stored row.
                ClearChangedFlags();
			}
		}

		/// <summary>
		/// Save method that uses Microsoft.ApplicationBlocks.Data functionality.
		/// </summary>
		protected void Save_SQL()
		{
			if(IsNewRow)
			{
				// The insert and the Scope_Identity select run as one batch, so the reader's
				// single row holds the key generated by this insert. A NewsItemID or
				// UserTrackingCookieID of zero is stored as NULL.
				System.Data.SqlClient.SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([NewsItemID], [UserTrackingCookieID], [DateClickUTC]) values (@NewsItemID, @UserTrackingCookieID, @DateClickUTC);  select Scope_Identity() as NewsViewLogID;", 
					NewsItemID == 0 ? new SqlParameter("@NewsItemID", DBNull.Value) : new SqlParameter("@NewsItemID", NewsItemID), 
					UserTrackingCookieID == 0L ? new SqlParameter("@UserTrackingCookieID", DBNull.Value) : new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID), 
					new SqlParameter("@DateClickUTC", DateClickUTC));
				// The using block closes the reader once the generated key has been read.
				using (dr)
				{
					dr.Read();
					NewsViewLogID = int.Parse(dr["NewsViewLogID"].ToString());
				}
				IsNewRow = false;
				
                return;
			}
			//Standard save; just all fields
			SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [NewsItemID]=@NewsItemID, [UserTrackingCookieID]=@UserTrackingCookieID, [DateClickUTC]=@DateClickUTC where [NewsViewLogID] = @NewsViewLogID", 
				NewsItemID == 0 ? new SqlParameter("@NewsItemID", DBNull.Value) : new SqlParameter("@NewsItemID", NewsItemID), 
				UserTrackingCookieID == 0L ? new SqlParameter("@UserTrackingCookieID", DBNull.Value) : new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID), 
				new SqlParameter("@DateClickUTC", DateClickUTC),
				new SqlParameter("@NewsViewLogID", NewsViewLogID));

		}		
		
		/// <summary>
		/// Save method that uses MySql direct functionality.
		/// </summary>
		protected void Save_MySQLDirect()
		{
            MySqlConnection dbConn = null;
            MySqlCommand cmd = null;

            try
            {
                if (IsNewRow)
                {
					// Inserts that take this shared lock run one at a time, so the connection,
					// command and key read below belong to a single insert.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						dbConn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (NewsItemID, UserTrackingCookieID, DateClickUTC) values (@NewsItemID, @UserTrackingCookieID, @DateClickUTC)", dbConn);
						cmd.CommandType = CommandType.Text;
						if (NewsItemID == 0)
							cmd.Parameters.Add("@NewsItemID", DBNull.Value);
						else
							cmd.Parameters.Add("@NewsItemID", NewsItemID);
						if (UserTrackingCookieID == 0L)
							cmd.Parameters.Add("@UserTrackingCookieID", DBNull.Value);
						else
							cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
						cmd.Parameters.Add("@DateClickUTC", DateClickUTC);
						
						cmd.ExecuteNonQuery();
						NewsViewLogID = Convert.ToInt32(cmd.InsertId);
					}
                    // The row now exists in the table, so the next Save runs the update branch.
                    IsNewRow = false;
                }
                else
                {
                    dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    dbConn.Open();
                    cmd = new MySqlCommand("update " + TableName + " set NewsItemID=@NewsItemID, UserTrackingCookieID=@UserTrackingCookieID, DateClickUTC=@DateClickUTC where NewsViewLogID = @NewsViewLogID", dbConn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@NewsViewLogID", NewsViewLogID);
                    if (NewsItemID == 0)
                        cmd.Parameters.Add("@NewsItemID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@NewsItemID", NewsItemID);
                    if (UserTrackingCookieID == 0L)
                        cmd.Parameters.Add("@UserTrackingCookieID", DBNull.Value);
                    else
                        cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
                    cmd.Parameters.Add("@DateClickUTC", DateClickUTC);
                    
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Cleanup runs even if opening the connection or running the command throws. Each
                // object is disposed only if it was created.
                if (cmd != null)
                    cmd.Dispose();
                if(dbConn != null)
                {
                    dbConn.Close();
                    dbConn.Dispose();
                }
			}
		}

		/// <summary>
		/// This method loads the object from the row that has the matching  keys. If no row is found, return false.
		/// </summary>
		private bool Load(int NewsViewLogID_In)
		{
            bool row = false;

			using (new DataLayerImpersonate())
			{
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                    row = Load_SQL(NewsViewLogID_In);
                else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    row = Load_MySQLDirect(NewsViewLogID_In);
            }
            
            // The flags are cleared even when no row was found.
            ClearChangedFlags();

            return row;
		}
		
		/// <summary>
		/// This method loads the object from the row that has the matching  keys, using  datalayer (MS Block) functionality. If no row is found, return false.
		/// </summary>
		private bool Load_SQL(int NewsViewLogID_In)
		{
    		// select * returns every column, which FillRow reads by name.
    		using (System.Data.SqlClient.SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [NewsViewLogID] = @NewsViewLogID", 
												new SqlParameter("@NewsViewLogID", NewsViewLogID_In)))
			{
			    if(!dr.Read()) return false;
			    // Clear resets every field and flag before FillRow, so a reused entity keeps no
			    // stale values.
			    Clear();
			    FillRow(dr);
			}
			
            return true;
		}
		
		/// <summary>
		/// This method loads the object from the row that has the matching  keys, using mysql functionality. If no row is found, return false.
		/// </summary>
		private bool Load_MySQLDirect(int NewsViewLogID_In)
		{
            MySqlConnection dbConn = null;
            MySqlCommand cmd = null;
            MySqlDataReader dr = null;
            try
            {
                dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                dbConn.Open();
                cmd = new MySqlCommand("select * from " + TableName + " where NewsViewLogID = @NewsViewLogID", dbConn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@NewsViewLogID", NewsViewLogID_In));
 				
                dr = cmd.ExecuteReader();
                // A missing reader or an empty result both count as "row not found".
                if(dr == null || !dr.Read()) return false;

                Clear();
                FillRow(dr);
            }
            finally
            {
                // The reader is closed before its command and connection are disposed.
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (dbConn != null)
                {
                    dbConn.Close();
                    dbConn.Dispose();
                }
            }

			return true;
		}
		
		/// <summary>
		/// This method loads a class from the database, given it's keys.
		/// </summary>
		public static NewsViewLogEntity Get(int NewsViewLogID_In)
		{
			NewsViewLogEntity entity = new NewsViewLogEntity();
			// A missing row gives null instead of an empty entity.
			if(!entity.Load(NewsViewLogID_In))
				entity = null;

			return entity;
		}
		
		/// <summary>
		///This method loads a class from the database, filtering by NewsViewLogID
		/// </summary>
		public static NewsViewLogEntity GetByNewsViewLogID(int NewsViewLogID_In)
        {
            SqlParameter[] parms = { new SqlParameter("@id", NewsViewLogID_In) };
            return GetItemFromQuery("select * from " + TableName + " where NewsViewLogID = @id", parms);
        }

        ///<summary>
		///Fills a row
		///</summary>
        public void FillRow(IDataReader reader)
        {
            object o;
			// The MySQL path converts each value and treats NULL as a default. The other path
			// casts directly and takes NewsViewLogID and DateClickUTC as never NULL, so a NULL
			// there makes the cast throw.
			if(DataLayerGenerator_Settings.IsMySQLDirect)
			{
				o = reader["NewsViewLogID"];
				if (o == DBNull.Value)
					NewsViewLogID = DBNOKEY;
				else
					NewsViewLogID = Convert.ToInt32(o);
				o = reader["NewsItemID"];
				if (o == DBNull.Value)
					NewsItemID = 0;
				else
					NewsItemID = Convert.ToInt32(o);
				o = reader["UserTrackingCookieID"];
				if (o == DBNull.Value)
					UserTrackingCookieID = 0L;
				else
					UserTrackingCookieID = Convert.ToInt64(o);
				o = reader["DateClickUTC"];
				if (o == DBNull.Value)
					DateClickUTC = DateTime.MinValue;
				else
					DateClickUTC = (DateTime)o;
			}
			else
			{
				NewsViewLogID = (int)reader["NewsViewLogID"];
				o = reader["NewsItemID"];
				if (o == DBNull.Value)
					NewsItemID = 0;
				else
					NewsItemID = (int)o;
				o = reader["UserTrackingCookieID"];
				if (o == DBNull.Value)
					UserTrackingCookieID = 0L;
				else
					UserTrackingCookieID = (long)o;
				DateClickUTC = (DateTime)reader["DateClickUTC"];
			}
    		// A filled entity maps to an existing row, so a later Save updates it instead of
    		// inserting.
    		IsNewRow = false;
            ClearChangedFlags();
        }

        ///<summary>
        ///Returns a List of NewsViewLogEntitys from the database using a supplied query and parameters.
        ///</summary>
        public static List<NewsViewLogEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<NewsViewLogEntity> entityList;

            using (new DataLayerImpersonate())
            {
                // Any database type other than MySQLDirect uses the SQL Server path.
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    entityList = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                else
                    entityList = GetListFromQuery_SQL(query, new string[] { }, parameters);
            }
            
            return entityList;
        }

        ///<summary>
        ///Returns a List of NewsViewLogEntitys from the database using a supplied query and parameters, using datalayer (MS Block) functionality.
        ///</summary>
        public static List<NewsViewLogEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<NewsViewLogEntity> entityList = new List<NewsViewLogEntity>();
            
			using (System.Data.SqlClient.SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
			    while (dr.Read())
			    {
			        NewsViewLogEntity entity = new NewsViewLogEntity();
    			    entity.FillRow(dr);
    			    foreach (string extra in extras)
    			        entity.htExtras[extra] = dr[extra];
			        entityList.Add(entity);
			    }
			}

            return entityList;
        }

        ///<summary>
        ///Returns a List of NewsViewLogEntitys from the database using a supplied query and parameters, using mysql functionality.
        ///</summary>
        public static List<NewsViewLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<NewsViewLogEntity> entityList = new List<NewsViewLogEntity>();
            
            // The SqlParameter set and its query text are converted into MySQL form before the
            // command is built.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertResults = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection dbConn = null;
            MySqlCommand cmd = null;
            MySqlDataReader dr = null;
            try
            {
                dbConn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                dbConn.Open();
                cmd = new MySqlCommand(convertResults.query, dbConn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, convertResults.parameters);
				
				dr = cmd.ExecuteReader();
				while(dr.Read())
				{
			        NewsViewLogEntity entity = new NewsViewLogEntity();
    			    entity.FillRow(dr);
    			    foreach (string extra in extras)
    			        entity.htExtras[extra] = dr[extra];
			        entityList.Add(entity);
				}
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (dbConn != null)
                {
                    dbConn.Close();
                    dbConn.Dispose();
                }
            }

            return entityList;
        }
        
        ///<summary>
        ///Returns a List of NewsViewLogEntitys from the database using a supplied query and parameters, allowing extra custom fields to be returned.
        ///Custom fields must be in the returned fields.
        ///</summary>
        public static List<NewsViewLogEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<NewsViewLogEntity> entityList;
            
            using (new DataLayerImpersonate())
            {
                switch(DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        entityList = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        entityList = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                 }
            }
            
            return entityList;
        }

        ///<summary>
        ///Gets one of this entity from the database using a supplied query and parameters.
        ///</summary>
        public static NewsViewLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<NewsViewLogEntity> list = new List<NewsViewLogEntity>();
            
            using (new DataLayerImpersonate())
            {
                switch(DataLayerGenerator_Settings.type)
                {
                    // Only these two types are handled. Any other leaves the list empty, so the
                    // result is null.
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                 }
            }
            // A query with no matching rows gives null. Only the first row is returned when
            // several match.
            if(list.Count == 0) return null;
			return list[0];
        }

        ///<summary>  
        /// This method returns all of the rows in the object's table, interpreted as an array of this object
        /// </summary>
        public static List<NewsViewLogEntity> GetAll()
        {
            return GetAll((string)null);
        }

        ///<summary>
        /// This method returns all of the rows in the object's table ordered by specified value (passed as a string), interpreted as an array of this object
        ///</summary>
        public static List<NewsViewLogEntity> GetAll(string orderby)
        {
            string optionalOrderCommand = "";
            // A null or empty orderby leaves the rows in whatever order the database returns them.
            if (!string.IsNullOrEmpty(orderby))
                optionalOrderCommand = " order by " + orderby;

            return GetListFromQuery("select * from " + TableName + optionalOrderCommand);
        }

        /// <summary>
        /// This method returns all the records in the table.
        /// </summary>
        public static Dictionary<int, NewsViewLogEntity> GetDictionary()
        {
            Dictionary<int, NewsViewLogEntity> dictEntityBase = new Dictionary<int, NewsViewLogEntity>();
            List<NewsViewLogEntity> listReturn = GetAll();
            foreach (NewsViewLogEntity newsviewlogBase in listReturn)
                dictEntityBase[newsviewlogBase.NewsViewLogID] = newsviewlogBase;
            return dictEntityBase;
        }

        ///<summary>
        ///This method returns all paged entity records. Parameters pageindex and pagesize is for paging whereas the where filter is a filter to the view. Pass "1" as a filter if no filter is wanted.
        ///</summary>
        public static List<NewsViewLogEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // For example, pageindex 2 and pagesize 25 give skip 50, which makes page indexes
            // zero-based.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        ///<summary>
        ///This method returns all paged entity records. Parameters pageindex and pagesize is for paging whereas the where filter is a filter to the view. Pass "1" as a filter if no filter is wanted.
        ///
        ///This method is like GetListByPage but substitutes "skip" for pagesize * pageindex.
        ///</summary>
        public static List<NewsViewLogEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // Paging needs a fixed order, so a missing orderby is rejected before any query runs.
            if (string.IsNullOrEmpty(orderby))
                throw new ArgumentException("orderby is required");

            // The parameters are copied once so the same set can serve both the count query and
            // the list query.
            List<SqlParameter> parameters = new List<SqlParameter>(parms);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);
            // An empty result means the database could not page the query. The code below then
            // loads every matching row and slices the list in memory.
            string tryRangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(tryRangedQuery))
            {
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                // The count uses the same from and where clauses and parameters as the paged
                // query, so totalItems covers all matches, not just one page.
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
                return NewsViewLogEntity.GetListFromQuery(tryRangedQuery, parameters.ToArray());
            }

            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
                sb.AppendFormat("where {0} ", where);
            if (!string.IsNullOrEmpty(orderby))
                sb.AppendFormat("order by {0} ", orderby);
            List<NewsViewLogEntity> items = new List<NewsViewLogEntity>(NewsViewLogEntity.GetListFromQuery(sb.ToString(), parameters.ToArray()));
            int startIndex = skip;
            // A skip at or past the end returns an empty list, and totalItems stays 0 here.
            if (startIndex >= items.Count)
                return new List<NewsViewLogEntity>();
            // For example, with 60 rows, skip 50 and take 25, this returns 10 items.
            int returnCount = Math.Min(take, items.Count - startIndex);
            List<NewsViewLogEntity> results = new List<NewsViewLogEntity>();
            results.AddRange(items.GetRange(startIndex, returnCount));
            totalItems = items.Count;
            return results;
        }

        /// <summary>
        /// This method returns all rows that match the given parameter value.
        /// </summary>
		public static List<NewsViewLogEntity> GetByNewsItemID(int NewsItemID_In)
		{
			SqlParameter[] parms = { new SqlParameter("@id", NewsItemID_In) };
			return GetListFromQuery("select * from " + TableName + " where NewsItemID = @id", parms);		
		}	

        /// <summary>
        /// This method returns all rows that match the given parameter value, sorted according to a specified field.
        /// </summary>
		public static List<NewsViewLogEntity> GetByNewsItemID(int NewsItemID_In, string orderBy)
		{
			SqlParameter[] parms = { new SqlParameter("@id", NewsItemID_In) };
			// orderBy is added to the query text as given.
			return GetListFromQuery("select * from " + TableName + " where NewsItemID = @id order by " + orderBy, parms);		
		}	

        /// <summary>
        /// This method returns all rows that match the given parameter value.
        /// </summary>
		public static List<NewsViewLogEntity> GetByUserTrackingCookieID(long UserTrackingCookieID_In)
		{
			SqlParameter[] parms = { new SqlParameter("@id", UserTrackingCookieID_In) };
			return GetListFromQuery("select * from " + TableName + " where UserTrackingCookieID = @id", parms);		
		}	

        /// <summary>
        /// This method returns all rows that match the given parameter value, sorted according to a specified field.
        /// </summary>
		public static List<NewsViewLogEntity> GetByUserTrackingCookieID(long UserTrackingCookieID_In, string orderBy)
		{
			SqlParameter[] parms = { new SqlParameter("@id", UserTrackingCookieID_In) };
			// orderBy is added to the query text as given.
			return GetListFromQuery("select * from " + TableName + " where UserTrackingCookieID = @id order by " + orderBy, parms);		
		}	

        #endregion

		#region Instance Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// New entities start as unsaved rows, so their first Save inserts.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;

        #endregion

    }
}
