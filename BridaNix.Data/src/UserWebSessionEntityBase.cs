using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using CoreLab.MySql;
#pragma warning disable 618
namespace BridaNix.Data
{
	/// <summary>
	/// A base class for the UserWebSessionEntity object.
	/// 
	/// The following properties are available in this object:
	///			UserWebSessionID - 
	///			UserID - 
	///			SessionIdentifier - 
	///			DateStartedUTC - 
	///			DateLastActionUTC - 
	/// </summary>
	[Serializable()]
	public class UserWebSessionEntityBase : EntityBase
	{
        public const int DBNOKEY = 0;

		#region Class Property Declarations
public static string TableName
			{
				get 
				{ 
					if (DataLayerGenerator_Settings.IsSqlServer)
					{
						return "[dbo].[" + Constants.DBPrefix + "UserWebSessions]";
					}

					return Constants.DBPrefix + "UserWebSessions"; 
				}
			}
			
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected bool IsNewRow = true;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected Dictionary<string, object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
        				
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _UserWebSessionID;
        public int UserWebSessionID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return _UserWebSessionID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set {if (value != _UserWebSessionID) { changeFlag_UserWebSessionID = true; } _UserWebSessionID = value;  }
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserWebSessionID = false;
				
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _UserID;
        public int UserID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return _UserID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set {if (value != _UserID) { changeFlag_UserID = true; } _UserID = value;  }
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID = false;
				
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _SessionIdentifier = string.Empty;
        public string SessionIdentifier
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return _SessionIdentifier; }
			[System.Diagnostics.DebuggerStepThrough()]
			set {if (!changeFlag_SessionIdentifier && value != _SessionIdentifier) { changeFlag_SessionIdentifier = true; } _SessionIdentifier = value;  }
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_SessionIdentifier = false;
				
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private DateTime _DateStartedUTC = DateTime.MinValue;
        public DateTime DateStartedUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return _DateStartedUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set {if (value != _DateStartedUTC) { changeFlag_DateStartedUTC = true; } _DateStartedUTC = value;  }
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateStartedUTC = false;
				
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private DateTime _DateLastActionUTC = DateTime.MinValue;
        public DateTime DateLastActionUTC
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return _DateLastActionUTC; }
			[System.Diagnostics.DebuggerStepThrough()]
			set {if (value != _DateLastActionUTC) { changeFlag_DateLastActionUTC = true; } _DateLastActionUTC = value;  }
		}
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateLastActionUTC = false;
		
        /// <summary>
        /// Gets entity's Columns names without the long [tablename].[colname] syntax (which is what the
        /// other GetColumnNames has), but with each column surrounded in [].
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return (string.Format("{0}[UserWebSessionID],{0}[UserID],{0}[SessionIdentifier],{0}[DateStartedUTC],{0}[DateLastActionUTC]", (string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".")));
        }
        
        /// <summary>
        /// Gets a variable from the entity's htExtras dictionary, which contains all fields which are not natively mapped within the entity itself.
        /// </summary>
        /// <param name="fieldName">The key of the field</param>
        public object GetCustomField(string fieldName)
        {
            object o;
            htExtras.TryGetValue(fieldName, out o);
            return (o);
        }

        /// <summary>
        /// Adds a variable to the entity's htExtras dictionary, which contains all fields which are not natively mapped within the entity itself.
        /// </summary>
        /// <param name="fieldName">The key of the field</param>
        /// <param name="fieldValue">The value of the field</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }
		
		public void Clear()
		{
						UserWebSessionID = 0;
						UserID = 0;
						SessionIdentifier = String.Empty;
						DateStartedUTC = DateTime.MinValue;
						DateLastActionUTC = DateTime.MinValue;
          
            ClearChangedFlags();
            IsNewRow = true;
		}

	
		#endregion
		
		#region Methods
        public void ClearChangedFlags()
		{		
			
        					changeFlag_UserWebSessionID = false;
						changeFlag_UserID = false;
				
					changeFlag_SessionIdentifier = false;
						changeFlag_DateStartedUTC = false;
						changeFlag_DateLastActionUTC = false;
					}
			
		/// <summary>
		/// This is a cleaner method that will fill out a query object for a MySQLDirect command.
		/// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if(ps == null)
				return;
				
			foreach(MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		

		
			/// <summary>
			/// Deletes a row from the UserWebSessions table by a foreign key.
			/// </summary>		
			protected static void Delete(int UserWebSessionID_In)
			{
				DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where UserWebSessionID=@userwebsessionid", new SqlParameter("@userwebsessionid", UserWebSessionID_In));
			}
		    /// <summary>
            /// Saves the current entity.
            /// </summary>
            public virtual void Save()
            {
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
                    ClearChangedFlags();
                }

						
            }
        
            /// <summary>
            /// Saves the current entity for SqlServer.
            /// </summary>
            protected void Save_SQL()
            {
				if (IsNewRow)
				{
					using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([UserID], [SessionIdentifier], [DateStartedUTC], [DateLastActionUTC]) values (@UserID, @SessionIdentifier, @DateStartedUTC, @DateLastActionUTC);  select Scope_Identity() as UserWebSessionID;", 
						((UserID == 0) ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)),
						(string.IsNullOrEmpty(SessionIdentifier) ? new SqlParameter("@SessionIdentifier", DBNull.Value) : new SqlParameter("@SessionIdentifier", SessionIdentifier)),
						new SqlParameter("@DateStartedUTC", DateStartedUTC),
						new SqlParameter("@DateLastActionUTC", DateLastActionUTC)
					))
					{
						reader.Read();
						UserWebSessionID = Int32.Parse(reader["UserWebSessionID"].ToString());
					}
					IsNewRow = false;
				}
				else
				{
					Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [UserID]=@UserID, [SessionIdentifier]=@SessionIdentifier, [DateStartedUTC]=@DateStartedUTC, [DateLastActionUTC]=@DateLastActionUTC where [UserWebSessionID] = @UserWebSessionID",
						((UserID == 0) ? new SqlParameter("@UserID", DBNull.Value) : new SqlParameter("@UserID", UserID)),
						(string.IsNullOrEmpty(SessionIdentifier) ? new SqlParameter("@SessionIdentifier", DBNull.Value) : new SqlParameter("@SessionIdentifier", SessionIdentifier)),
						new SqlParameter("@DateStartedUTC", DateStartedUTC),
						new SqlParameter("@DateLastActionUTC", DateLastActionUTC),
						new SqlParameter("@UserWebSessionID", UserWebSessionID)
					);
				}
            }
            
            /// <summary>
            /// Saves the current entity for MySQLDirect.
            /// </summary>
            protected void Save_MySQLDirect()
            {
                MySqlConnection cnn = null;
                MySqlCommand cmd = null;
                try
                {
					if (IsNewRow)
					{
						lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
						{
                            cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                            cnn.Open();

                        cmd = new MySqlCommand("insert into " + TableName + " (UserID, SessionIdentifier, DateStartedUTC, DateLastActionUTC) values (@UserID, @SessionIdentifier, @DateStartedUTC, @DateLastActionUTC)", cnn);
                        cmd.CommandType = CommandType.Text;
						
					if (UserID == 0)
                        cmd.Parameters.Add("@UserID", DBNull.Value);
                    else
						cmd.Parameters.Add("@UserID", UserID);
						
					if (SessionIdentifier == null || SessionIdentifier.Length == 0) 
                        cmd.Parameters.Add("@SessionIdentifier", DBNull.Value);
                    else
						cmd.Parameters.Add("@SessionIdentifier", SessionIdentifier);
						
						cmd.Parameters.Add("@DateStartedUTC", DateStartedUTC);
						
						cmd.Parameters.Add("@DateLastActionUTC", DateLastActionUTC);

                        cmd.ExecuteNonQuery();

						UserWebSessionID = Convert.ToInt32(cmd.InsertId);
					}
					IsNewRow = false;
                }
					else
					{
                        cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        cnn.Open();

                        cmd = new MySqlCommand("update " + TableName + " set UserID=@UserID, SessionIdentifier=@SessionIdentifier, DateStartedUTC=@DateStartedUTC, DateLastActionUTC=@DateLastActionUTC where UserWebSessionID = @UserWebSessionID", cnn);
						cmd.CommandType = CommandType.Text;
						
						cmd.Parameters.Add("@UserWebSessionID", UserWebSessionID);
						
					if (UserID == 0)
                        cmd.Parameters.Add("@UserID", DBNull.Value);
                    else
						cmd.Parameters.Add("@UserID", UserID);
						
					if (SessionIdentifier == null || SessionIdentifier.Length == 0) 
                        cmd.Parameters.Add("@SessionIdentifier", DBNull.Value);
                    else
						cmd.Parameters.Add("@SessionIdentifier", SessionIdentifier);
						
						cmd.Parameters.Add("@DateStartedUTC", DateStartedUTC);
						
						cmd.Parameters.Add("@DateLastActionUTC", DateLastActionUTC);

                        cmd.ExecuteNonQuery();
					}
				
					
				}
				finally
				{
                    if (cmd != null)
                        cmd.Dispose();
                    if (cnn != null)
                    {
                        cnn.Close();
                        cnn.Dispose();
                    }
				}
            }
		    /// <summary>
		    /// Loads an instance of the UserWebSessionEntity class.
		    /// </summary>
		    /// <returns>A boolean value. True if load succeeded, false if it failed.</returns>
            private bool Load(int UserWebSessionID_In)
            {
                bool retVal = false;
                                using (new DataLayerImpersonate())
                                {
                                    switch (DataLayerGenerator_Settings.type)
                                    {
                                        case DataLayerGenerator_DatabaseType.SqlServer:
                                            retVal = Load_SQL(UserWebSessionID_In);
                                            break;
                                        case DataLayerGenerator_DatabaseType.MySQLDirect:
                                            retVal = Load_MySQLDirect(UserWebSessionID_In);
                                            break;
                                    }
                                }
			    ClearChangedFlags();
                return retVal;
            }
            
            /// <summary>
		    /// Loads an instance of the UserWebSessionEntity class using SqlServer.
		    /// </summary>
		    /// <returns>A boolean value. True if load succeeded, false if it failed.</returns>
            private bool Load_SQL(int UserWebSessionID_In)
            {
				using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [UserWebSessionID] = @UserWebSessionID", new SqlParameter("@UserWebSessionID", UserWebSessionID_In)))
				{
					if (!reader.Read())
						return (false);
						
	            	Clear();
					FillRow(reader);
					return (true);
				}
            }
            
            /// <summary>
		    /// Loads an instance of the UserWebSessionEntity class using MYSQLDirect.
		    /// </summary>
		    /// <returns>A boolean value. True if load succeeded, false if it failed.</returns>
            private bool Load_MySQLDirect(int UserWebSessionID_In)
            {
				MySqlConnection cnn = null;
				MySqlCommand cmd = null;
				MySqlDataReader reader = null;
				try
				{
                    cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    cnn.Open();

                    cmd = new MySqlCommand("select * from " + TableName + " where UserWebSessionID = @UserWebSessionID", cnn);
                    cmd.CommandType = CommandType.Text;

                    FillMySQLParams(cmd, new MySqlParameter("@UserWebSessionID", UserWebSessionID_In));

                    reader = cmd.ExecuteReader();
					if (reader == null || reader.Read() == false)
						return (false);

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
                    if (cmd != null)
                        cmd.Dispose();
                    if (cnn != null)
                    {
                        cnn.Close();
                        cnn.Dispose();
                    }
				}
				return (true);
            }
		    /// <summary>
			/// Returns a single entity by primary key
            /// Associated with Table: UserWebSessions; Primary Keys: (Primary Key)UserWebSessionID .
			/// </summary>		
            public static UserWebSessionEntity Get(int UserWebSessionID_In)
            {
                UserWebSessionEntity ret = new UserWebSessionEntity();
                if (ret.Load(UserWebSessionID_In) == false)
                    ret = null;

                return (ret);
            }
            		
				
/// <summary>
/// Gets an entity based on a foreign key index of UserWebSessionID
/// </summary>

public static UserWebSessionEntity GetByUserWebSessionID(int UserWebSessionID_In)
{
    return GetItemFromQuery("select * from " + TableName + " where UserWebSessionID = @id", new SqlParameter("@id", UserWebSessionID_In));
}

				
			
		    /// <summary>
		    /// Fills the current entity's fields based on the active row of the passed in IDataReader.
		    /// </summary>
		    /// <param name="reader">The reader to read from.</param>
		    public void FillRow(IDataReader reader)
		    {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
				{
					object val = reader["UserWebSessionID"];
					if (val == System.DBNull.Value)
						UserWebSessionID = 0;
					else
						UserWebSessionID = Convert.ToInt32(val);
					val = reader["UserID"];
					if (val == System.DBNull.Value)
						UserID = 0;
					else
						UserID = Convert.ToInt32(val);
					val = reader["SessionIdentifier"];
					if (val == System.DBNull.Value)
						SessionIdentifier = String.Empty;
					else
						SessionIdentifier = val.ToString();
					val = reader["DateStartedUTC"];
					if (val == System.DBNull.Value)
						DateStartedUTC = DateTime.MinValue;
					else
						DateStartedUTC = (DateTime)val;
					val = reader["DateLastActionUTC"];
					if (val == System.DBNull.Value)
						DateLastActionUTC = DateTime.MinValue;
					else
						DateLastActionUTC = (DateTime)val;
				}
				else
				{
					UserWebSessionID = (int) reader["UserWebSessionID"];
					object val = reader["UserID"];
					if (val == System.DBNull.Value)
						UserID = 0;
					else
						UserID = (int) val;
					val = reader["SessionIdentifier"];
					if (val == System.DBNull.Value)
						SessionIdentifier = String.Empty;
					else
						SessionIdentifier = (string) val;    
					    DateStartedUTC = (DateTime) reader["DateStartedUTC"];
				    DateLastActionUTC = (DateTime) reader["DateLastActionUTC"];
				}

            IsNewRow = false;
            ClearChangedFlags();
		    }
		
            /// <summary>
            /// Returns a List of UserWebSessionEntity objects of the current data object automatically generated by stored procedure parameters 
            /// It is recommended that you made your own stored procedures for database access.
            /// Associated with Table: UserWebSessions; Primary Keys: (Primary Key)UserWebSessionID .
            /// </summary>
            public static List<UserWebSessionEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
            {
                List<UserWebSessionEntity> ret;
                                using (new DataLayerImpersonate())
                                {
                                    if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                                        ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                                    else
                                        ret = GetListFromQuery_SQL(query, new string[0], parameters);
                                }
                return ret;
            }

            /// <summary>
            /// Returns a List of UserWebSessionEntity objects of the current data object automatically generated by stored procedure parameters 
            /// Using SqlServer
            /// It is recommended that you made your own stored procedures for database access.
            /// Use this method to get additional fields.  When drilling query objects, it will call this method.
            /// If you have extended non-natively-supported fields via query to your entity, include them in the pipe-delimited <paramref name="extras"/> param.
            /// Then, while retrieving the data (during the while loop for data reading), make the call: private_variable = reader["context_param_kv"] where "context_param_kv" is context_info_type|extra_field_key
            /// </summary>
            public static List<UserWebSessionEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
            {
                List<UserWebSessionEntity> ret = new List<UserWebSessionEntity>();
                using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
                    while (reader.Read())
                    {
                        UserWebSessionEntity d = new UserWebSessionEntity();
                        d.FillRow(reader);
                        foreach (string extra in extras) 
                            d.htExtras[extra] = reader[extra];
                        ret.Add(d);
                    }

                return ret;
            }
            
            
            /// <summary>
            /// Returns a List of UserWebSessionEntity objects of the current data object automatically generated by stored procedure parameters 
            /// Using MySQLDirect
            /// It is recommended that you made your own stored procedures for database access.
            /// Use this method to get additional fields.  When drilling query objects, it will call this method.
            /// If you have extended non-natively-supported fields via query to your entity, include them in the pipe-delimited <paramref name="extras"/> param.
            /// Then, while retrieving the data (during the while loop for data reading), make the call: private_variable = reader["context_param_kv"] where "context_param_kv" is context_info_type|extra_field_key
            /// </summary>
            public static List<UserWebSessionEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
            {
                List<UserWebSessionEntity> ret = new List<UserWebSessionEntity>();
                
                DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
                MySqlConnection cnn = null;
			    MySqlCommand cmd = null;
			    MySqlDataReader reader = null;
			    try
			    {
			        cnn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			        cnn.Open();

			        cmd = new MySqlCommand(converted.query, cnn);
			        cmd.CommandType = CommandType.Text;

			        FillMySQLParams(cmd, converted.parameters);

			        reader = cmd.ExecuteReader();
			        while (reader.Read())
			        {
			            UserWebSessionEntity d = new UserWebSessionEntity();
			            d.FillRow(reader);
			            foreach (string extra in extras) 
			                d.htExtras[extra] = reader[extra];
			            ret.Add(d);
			        }
			    }
			    finally
			    {
			        if (reader != null)
			        {
			            reader.Close();
			            reader.Dispose();
			        }
			        if (cmd != null)
			            cmd.Dispose();
			        if (cnn != null)
			        {
			            cnn.Close();
			            cnn.Dispose();
			        }
			    }
			    return (ret);
            }

            public static List<UserWebSessionEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
            {
                List<UserWebSessionEntity> ret;
                                using (new DataLayerImpersonate())
                                {
                                    switch (DataLayerGenerator_Settings.type)
                                    {
                                        case DataLayerGenerator_DatabaseType.MySQLDirect:
                                            ret = GetListFromQuery_MySQLDirect(query, extras, parameters);
                                            break;
                                        default:
                                            ret = GetListFromQuery_SQL(query, extras, parameters);
                                            break;
                                    }
                                }
                                return ret;
            }
            /// <summary>
            /// Returns a single UserWebSessionEntity object based on a custom, singleton query
            /// It is recommended that you made your own stored procedures for database access.
            /// Associated with Table: UserWebSessions; Primary Keys: (Primary Key)UserWebSessionID .
            /// </summary>
            public static UserWebSessionEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
            {
                List<UserWebSessionEntity> coll = new List<UserWebSessionEntity>();
                                using (new DataLayerImpersonate())
                                {
                                    switch(DataLayerGenerator_Settings.type)
                                    {
                                        case DataLayerGenerator_DatabaseType.SqlServer:
                                            coll = GetListFromQuery_SQL(query, new string[0], parameters);
                                            break;
                                        case DataLayerGenerator_DatabaseType.MySQLDirect:
                                            coll = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                                            break;
                                    }
                                }
                if (coll.Count == 0)
                    return null;
                return coll[0];
            }
				
            /// <summary>
            /// Returns a List of all Entities
            /// Associated with Table: UserWebSessions; Primary Keys: (Primary Key)UserWebSessionID .
            /// </summary>
            public static List<UserWebSessionEntity> GetAll()
            {
                return (GetAll(null));
            }

            /// <summary>
            /// Returns a List of all Entities
            /// Associated with Table: UserWebSessions; Primary Keys: (Primary Key)UserWebSessionID .
            /// </summary>
            public static List<UserWebSessionEntity> GetAll(string orderby)
            {
                string _orderby = "";
                if (!string.IsNullOrEmpty(orderby))
                    _orderby = " order by " + orderby;
                return GetListFromQuery("select * from " + TableName + _orderby);
            }
            
            /// <summary>
            /// Returns a Dictionary of all Entities who have distinct primary keys
            /// Associated with Table: UserWebSessions; Primary Keys: (Primary Key)UserWebSessionID .
            /// </summary>
            public static Dictionary<int, UserWebSessionEntity> GetDictionary()
            {
                Dictionary<int, UserWebSessionEntity> d = new Dictionary<int, UserWebSessionEntity>();
                List<UserWebSessionEntity> ALLVALUES = GetAll();
                foreach (UserWebSessionEntity en in ALLVALUES)
                {
                    d[en.UserWebSessionID] = en;
                }
                
                return (d);
            }
		
            /// <summary>
            /// Gets a range of rows based on a base query.  Returns result and puts the total number of matched rows in totalItems -
            /// </summary>
            public static List<UserWebSessionEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
            {
                return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
            }

            /// <summary>
            /// Gets a range of rows based on a base query.  Returns result and puts the total number of matched rows in totalItems -
            /// </summary>
            public static List<UserWebSessionEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
            {
                totalItems = 0;
                if (string.IsNullOrEmpty(orderby))
                    throw new ArgumentException("orderby is required");
                List<SqlParameter> paramList = new List<SqlParameter>(parms);

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                    
                string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
                if (!string.IsNullOrEmpty(rangedQuery))
                {
                    sb.Length = 0;
                    sb.AppendFormat("select count(*) as num from {0} ", from);
                    if (!string.IsNullOrEmpty(where))
                        sb.AppendFormat("where {0} ", where);

                    totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), paramList.ToArray());
                    return GetListFromQuery(rangedQuery, paramList.ToArray());
                }
                
                sb.Length = 0;
                
                sb.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                if (!string.IsNullOrEmpty(orderby))
                    sb.AppendFormat("order by {0} ", orderby);
                    
                List<UserWebSessionEntity> c = new List<UserWebSessionEntity>(GetListFromQuery(sb.ToString(), paramList.ToArray()));
                int start = skip;
                if (start >= c.Count)
                    return (new List<UserWebSessionEntity>());
                int count = Math.Min(take, c.Count - start);

                List<UserWebSessionEntity> retVal = new List<UserWebSessionEntity>();
                retVal.AddRange(c.GetRange(start, count));
                totalItems = c.Count;
                return retVal;
            }



			
				
				/// <summary>
				/// Returns a List of Entities according to foreign key index UserID
				/// Do not edit this method, it is auto-generated!
				/// </summary>
			public static List<UserWebSessionEntity> GetByUserID(int UserID_In)
			{
				return GetListFromQuery("select * from " + TableName + " where UserID = @id", new SqlParameter("@id", UserID_In));
			}

			
				/// <summary>
				/// Returns a List of Entities according to foreign key index UserID
				/// Do not edit this method, it is auto-generated!
				/// </summary>
			public static List<UserWebSessionEntity> GetByUserID(int UserID_In, string orderBy)
			{
				return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new SqlParameter("@id", UserID_In));
			}

			
            		
            #endregion
	}
}
#pragma warning restore 618
