using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;


namespace BridaNix.Data
{
    /// <summary>
    /// Entity base for database table UserSettings.
    /// </summary>
    [Serializable]
    public class UserSettingEntityBase : EntityBase
    {
		
        #region Class Properties
		#region Constants
        public const Int32 DBNOKEY = 0;
		#endregion // Constants
		
        #region TableField Strings
		/// <summary>
		/// Get the name of the actual table in the database.
		/// </summary>
		public static string TableName
		{
			get 
			{
				return DataLayerGenerator_Settings.IsSqlServer ? "[dbo].[" + Constants.DBPrefix + "UserSettings]" : Constants.DBPrefix + "UserSettings";
			}
		}
		#endregion // TableField Strings
		
		#region Members
		
		/// <summary>
		/// [PK] Get/Set UserID (UserID). Table: UserSettings Primary Key Column Name: UserID
        /// </summary>
		#if !MSSQL2000
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#endif
		private Int32 _UserID;
		#if !MSSQL2000
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#endif
		protected Boolean changeFlag_UserID = false;
		public Int32 UserID {
			[DebuggerStepThrough]
			get { return _UserID; }
			[DebuggerStepThrough]
			set {
				if (value != _UserID)
					changeFlag_UserID = true;
				_UserID = value;
			}
		}

        /// <summary>
		/// [PK] Get/Set SettingName (SettingName). Table: UserSettings Primary Key Column Name: SettingName
        /// </summary>
		#if !MSSQL2000
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#endif
		private String _SettingName = string.Empty;
		#if !MSSQL2000
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#endif
		protected Boolean changeFlag_SettingName = false;
		public String SettingName {
			[DebuggerStepThrough]
			get { return _SettingName; }
			[DebuggerStepThrough]
			set {
				if (changeFlag_SettingName == false && value != _SettingName)
					changeFlag_SettingName = true;
				_SettingName = value;
			}
		}

        /// <summary>
        /// Get/Set SettingValue (SettingValue). Table: UserSettings
        /// </summary>
		#if !MSSQL2000
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#endif
		private String _SettingValue = string.Empty;
		#if !MSSQL2000
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		#endif
		protected Boolean changeFlag_SettingValue = false;
		public String SettingValue {
			[DebuggerStepThrough]
			get { return _SettingValue; }
			[DebuggerStepThrough]
			set {
				if (changeFlag_SettingValue == false && value != _SettingValue)
					changeFlag_SettingValue = true;
				_SettingValue = value;
			}
		}

		#endregion // Members
        #endregion // Class Properties
		
		#region Helper Functions
	
		// Table: UserSettings
		/// <summary>
		/// Gets a comma-delimited list of columns. Used as a shortcut when typing select statements, 
		/// to make sure every field is in the correct order, useful if the table structure is changed, 
		/// or to avoid using "select *".
		/// </summary>
		/// <param name="tableNameToUse">If provided, will prefix all the column names with "tableName."</param>
		/// <returns>String containing the column information</returns>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[UserID],{0}[SettingName],{0}[SettingValue]",
				string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."
			);
		}
        #endregion // Helper Functions

        // For getting/setting dynamic custom fields (from custom queries)
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        // Public function to get a custom field (if it exists) from an ad-hoc query
        public object GetCustomField(string fieldName)
        {
            object ret;
            htExtras.TryGetValue(fieldName, out ret);
            return ret;
        }

        // Public function to add a custom field to look for on this object
        public void AddCustomField(string fieldName, object fieldValue)
        {
            htExtras[fieldName] = fieldValue;
        }

		#region Clear
		/// <summary>
		/// Clears all current data from the object
		/// </summary>
		public void Clear()
		{
			UserID = DBNOKEY;
			SettingName = string.Empty;
			SettingValue = string.Empty;
			ClearChangedFlags();
			IsNewRow = true;
		}
		#endregion // Clear

		#region ClearChangedFlags
		/// <summary>
		/// Clears the changed flags
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_UserID = false;
			changeFlag_SettingName = false;
			changeFlag_SettingValue = false;
		}
		#endregion // ClearChangedFlags

		#region MySQL Helpers

		protected static void FillMySQLParams(MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps) {
			if (ps != null)
				foreach (CoreLab.MySql.MySqlParameter p in ps)
					cmd.Parameters.Add(p);
		}

		#endregion // MySQL Helpers

		#region Delete methods

		protected static void Delete(Int32 UserID_In, String SettingName_In) {
			DataLayerShortcut.ExecuteNonQuery(string.Format("delete from {0} where UserID={1} and SettingName={2}", TableName, "@userid", "@settingname"),
				new System.Data.SqlClient.SqlParameter("@userid", UserID_In),
				new System.Data.SqlClient.SqlParameter("@settingname", SettingName_In)
			);
		}

		
        #endregion // Delete methods

		
		#region Save
		public virtual void Save()
		{
            using (new DataLayerImpersonate())
            {
                // NOTE: make sure changes here also go into the QueueEntity save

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

		protected void Save_SQL()
		{
			if (IsNewRow)
			{
                using(SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, string.Format(
					"insert into {0} ([UserID], [SettingName], [SettingValue]) values (@UserID, @SettingName, @SettingValue)", 
					TableName),
					new System.Data.SqlClient.SqlParameter("@UserID", UserID),
					new System.Data.SqlClient.SqlParameter("@SettingName", SettingName),
					new System.Data.SqlClient.SqlParameter("@SettingValue", SettingValue))) { reader.Read(); }

                IsNewRow = false;
			}
			else
			{
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, string.Format(
					"update {0} set [SettingValue]=@SettingValue where [UserID] = @UserID and [SettingName] = @SettingName", 
					TableName),
					new System.Data.SqlClient.SqlParameter("@UserID", UserID),
					new System.Data.SqlClient.SqlParameter("@SettingName", SettingName),
					new System.Data.SqlClient.SqlParameter("@SettingValue", SettingValue));
			}
		}

        protected void Save_MySQLDirect() {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;

            try {
                if (IsNewRow) {
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand(string.Format("insert into {0} (UserID, SettingName, SettingValue) values (@UserID, @SettingName, @SettingValue)", TableName), conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@UserID", UserID);
                        cmd.Parameters.Add("@SettingName", SettingName);
                        cmd.Parameters.Add("@SettingValue", SettingValue);
                        cmd.ExecuteNonQuery();
                    }
                    IsNewRow = false;
                }
                else {
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand(string.Format(
                        "update {0} set SettingValue=@SettingValue where UserID = @UserID and SettingName = @SettingName", TableName), conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@UserID", UserID);
                    cmd.Parameters.Add("@SettingName", SettingName);
                    cmd.Parameters.Add("@SettingValue", SettingValue);
                    cmd.ExecuteNonQuery();
                }
            }
            finally {
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null) {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }
		#endregion // Save

		#region Load
		/// <summary>
		/// NOTE: does an impersonation
		/// </summary>
		private bool Load(Int32 UserID_In, String SettingName_In) {
			bool ret = false;
            using(new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        ret = Load_SQL(UserID_In, SettingName_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = Load_MySQLDirect(UserID_In, SettingName_In);
                        break;
                }
            }

            ClearChangedFlags();
			return ret;
        }

		private bool Load_SQL(Int32 UserID_In, String SettingName_In)
		{
			// Go out and populate our instance here
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, string.Format(
				"select * from {0} where [UserID] = @UserID and [SettingName] = @SettingName", 
					TableName),
			new System.Data.SqlClient.SqlParameter("@UserID", UserID_In),
			new System.Data.SqlClient.SqlParameter("@SettingName", SettingName_In)))
			{
				if (!reader.Read())
					return false;
				
				Clear();

				FillRow(reader);				
			}
			
			return true;
		}

        private bool Load_MySQLDirect(int UserID_In, string SettingName_In) {
			
			MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(string.Format("select * from {0} where UserID = @UserID and SettingName = @SettingName", TableName), conn);
                cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@UserID", UserID_In), new CoreLab.MySql.MySqlParameter("@SettingName", SettingName_In));
                
				// Go out and populate our instance here
                reader = cmd.ExecuteReader();
                if (reader == null || !reader.Read())
                    return false;
                
				Clear();

				FillRow(reader);
            }
            finally {
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
                if (conn != null) {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return true;
        }
		#endregion

		#region Get Entity

		/// <summary>
		/// Returns an Entity object with the specified values
		/// </summary>
		public static UserSettingEntity Get(Int32 UserID_In, String SettingName_In)
		{
			UserSettingEntity rtn = new UserSettingEntity();
			if (!rtn.Load(UserID_In, SettingName_In))
				rtn = null;
			
			return rtn;
		}
		#endregion

		/// <summary>
		/// NOTE: needs to be safe to use on both SQLServer and MySQLDirect
		/// </summary>
		/// <param name="reader"></param>
		public void FillRow(IDataReader reader)
		{
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val = reader["UserID"];
                if (val == DBNull.Value)
                    UserID = 0;
                else
                    UserID = Convert.ToInt32(val);

                val = reader["SettingName"];
                if (val == DBNull.Value)
                    SettingName = string.Empty;
                else
                    SettingName = val.ToString();

                val = reader["SettingValue"];
                if (val == DBNull.Value)
                    SettingValue = string.Empty;
                else
                    SettingValue = val.ToString();
            }
            else
            {
                UserID = (Int32)reader["UserID"];
                SettingName = (String)reader["SettingName"];
                SettingValue = (String)reader["SettingValue"];
            }
			
			// Tell our system we're in sync with the database and that
			// we're existing already
			IsNewRow = false;

			// No changes have been made since the object was created or loaded
			ClearChangedFlags();
		}

		#region GetListFrom___ methods
		
		/// <summary>
		/// NOTE: Does an impersonation
		/// 
		/// Performs a query on an entity and hydrates a strongly-typed list of the entity
		/// </summary>
		/// <param name="query">Can have parameters in it (e.g. @param1)</param>
		/// <returns></returns>
		public static List<UserSettingEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
            List<UserSettingEntity> list;
            using (new DataLayerImpersonate())
            {
                // Check the type of query
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                    list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                else
                    // Default to SQL Server
                    list = GetListFromQuery_SQL(query, new string[] {}, parameters);
            }
			return list;
		}

		/// <summary>
		/// Performs a query on an entity and hydrates a strongly-typed list of the entity
		/// </summary>
		public static List<UserSettingEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserSettingEntity> list = new List<UserSettingEntity>();

			// Go out and populate our instance here
            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (reader.Read())
                {
                    UserSettingEntity entity = new UserSettingEntity();
                    entity.FillRow(reader);

                    foreach (string extra in extras)
                        entity.htExtras[extra] = reader[extra];

                    list.Add(entity);
                }
            }
			
			return list;
		}

        public static List<UserSettingEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<UserSettingEntity> list = new List<UserSettingEntity>();
            
            // Convert what we can since we don't have the wrapper auto-converting
            DataLayerGenerator_Settings.ConvertedMySqlDirectData conv = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new MySqlCommand(conv.query, conn);
                cmd.CommandType = CommandType.Text;
                
                FillMySQLParams(cmd, conv.parameters);

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    UserSettingEntity entity = new UserSettingEntity();
                    entity.FillRow(reader);

                    foreach (string extra in extras)
                        entity.htExtras[extra] = reader[extra];

                    list.Add(entity);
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
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

            return list;
        }

		/// <summary>
		/// NOTE: Does an impersonation
		/// 
		/// Performs a query on an entity and hydrates a strongly-typed list of the entity
		/// </summary>
		/// <returns></returns>
		public static List<UserSettingEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<UserSettingEntity> list;
            using (new DataLayerImpersonate())
            {
                // Check the type of query
                switch (DataLayerGenerator_Settings.type)
                {
                    default:        // default to SQL server
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                }
            }
			return list;
		}

		/// <summary>
		/// NOTE: Does an impersonation
		/// 
		/// Performs a query on an entity and hydrates an entity, if it exists
		/// </summary>
		/// <returns></returns>
		public static UserSettingEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<UserSettingEntity> list = new List<UserSettingEntity>();
            
			// Go out and populate our instance here
            using(new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[] {}, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
                        break;
                }
            }
			
			if (list.Count == 0)
				return null;
			else
				return list[0];	// return the only one
		}

		#endregion // GetListFrom___ methods

		#region GetAll
		public static List<UserSettingEntity> GetAll()
		{
			return GetAll(null);
		}
		public static List<UserSettingEntity> GetAll(string orderby)
		{
			string sorting = "";
			if (!string.IsNullOrEmpty(orderby))
				sorting = " order by " + orderby;

            return GetListFromQuery(string.Format("select * from {0}{1}", TableName, sorting));
        }
        #endregion // GetAll

		#region GetListByPage
		/// <summary>
		/// NOTE: Does an impersonation
		/// 
		/// Returns a paged list of entities. Note that the query is expected to order by, 
		/// since different database types do that differently
		/// 
		/// parms should use "@name"
		/// where is a snippet like "admin=1" and does NOT include word where
		/// Example: GetListByPage(0, 10, "id, name", "users", "name ASC", "admin=1", out total);
		/// </summary>
		/// <param name="pageindex"></param>
		/// <param name="pagesize"></param>
		/// <returns></returns>
		public static List<UserSettingEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
		/// <summary>
		/// NOTE: Does an impersonation
		/// 
		/// Returns a range of entities between the ranges given. Note that the query is expected to order by, 
		/// since different database types do that differently
		/// 
		/// parms should use "@name"
		/// where is a snippet like "admin=1" and does NOT include word where
		/// Example: GetListByRange(0, 10, "id, name", "users", "name ASC", "admin=1", out total);
		/// </summary>
		/// <param name="skip"></param>
		/// <param name="take"></param>
		/// <returns></returns>
		public static List<UserSettingEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> listParms = new List<SqlParameter>(parms);
			
            // Build our base query
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			// And try to construct our range; will return null if it's a MySQL query and
			// needs to be handled the hard way.
            string rangeQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangeQuery))
            {
                // Simple SQL or MySQL path
                sb.Length = 0;
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                    sb.AppendFormat("where {0} ", where);
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), listParms.ToArray());
                return GetListFromQuery(rangeQuery, listParms.ToArray());
            }

            // We need to do problem SQL and have to do it the hard way
            // Mainly this path is done because earlier versions of MySQL don't support LIMIT in queries.

            // Do the main query
            sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);

			List<UserSettingEntity> entities = new List<UserSettingEntity>(GetListFromQuery(sb.ToString(), listParms.ToArray()));

			int index = skip;
			if (index >= entities.Count)
				return new List<UserSettingEntity>();

			int count = Math.Min(take, entities.Count - index);
			
			List<UserSettingEntity> ret = new List<UserSettingEntity>();
			ret.AddRange(entities.GetRange(index, count));
			totalItems = entities.Count;
			
			return ret;
		}
		#endregion // GetListByPage

		#region Generated Code - GetBy___
		
		public static List<UserSettingEntity> GetByUserID(Int32 UserID_In) {
			return GetListFromQuery("select * from " + TableName + " where UserID = @id", new System.Data.SqlClient.SqlParameter("@id", UserID_In));
		}
		public static List<UserSettingEntity> GetByUserID(Int32 UserID_In, string orderBy) {
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy, new System.Data.SqlClient.SqlParameter("@id", UserID_In));
		}
		#endregion // GetBy___

	}
}
