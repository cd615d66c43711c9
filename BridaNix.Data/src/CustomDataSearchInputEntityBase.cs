using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using CoreLab.MySql;
using System.Data.Common;

namespace BridaNix.Data
{
    /// <summary>
    /// An object representation of the 'dbo.CustomDataSearchInputs' table. [CustomDataSearchInputs]
    /// This table contains the posible variable inputs that a query will ask for
    /// </summary>
    [Serializable]
    public class CustomDataSearchInputEntityBase : EntityBase
    {
        #region Public Constants

        //-- CONSTANTS - DBNULL KEYS -----------
		public const int DBNOKEY = 0;
        
        #endregion Public Constants

        #region Public Statics

        /// <summary>
        /// Gets the name of the database table associated with this object.
        /// </summary>
        /// <value>The name of the database table.</value>
        public static string TableName
        {
            get
            {
                // SQL Server gets the schema-qualified, bracket-quoted name. MySQL gets the bare
                // prefixed name, because it does not accept brackets.
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "CustomDataSearchInputs]";
                }
                else
                {
                    return Constants.DBPrefix + "CustomDataSearchInputs";
                }
            }
        }
        #endregion Public Statics

        #region Member Variables

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CustomDataSearchInputID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomDataSearchInputID;        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CustomDataSearchID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomDataSearchID;        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _FieldFriendlyName = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FieldFriendlyName;        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _QueryParameterName = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_QueryParameterName;        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _SortOrder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SortOrder;        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _IsPassword;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsPassword;        
        #endregion

        #region Public Properties
		/// <summary>
		/// 
		/// </summary>
		public int CustomDataSearchInputID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _CustomDataSearchInputID; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{ 
			    if (value != _CustomDataSearchInputID)
			    {
			        changeFlag_CustomDataSearchInputID = true;
            	}
				_CustomDataSearchInputID = value; 
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public int CustomDataSearchID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _CustomDataSearchID; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{ 
			    if (value != _CustomDataSearchID)
			    {
			        changeFlag_CustomDataSearchID = true;
            	}
				_CustomDataSearchID = value; 
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public string FieldFriendlyName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _FieldFriendlyName; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{ 
                // Once the flag is set, later assignments skip the comparison. The result matches
                // the other setters, where the flag stays true until ClearChangedFlags runs.
                if (!changeFlag_FieldFriendlyName && value != _FieldFriendlyName)
                {
                    changeFlag_FieldFriendlyName = true;
                }
				_FieldFriendlyName = value; 
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public string QueryParameterName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _QueryParameterName; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{ 
                if (!changeFlag_QueryParameterName && value != _QueryParameterName)
                {
                    changeFlag_QueryParameterName = true;
                }
				_QueryParameterName = value; 
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public int SortOrder
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _SortOrder; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{ 
			    if (value != _SortOrder)
			    {
			        changeFlag_SortOrder = true;
            	}
				_SortOrder = value; 
			}
		}
		/// <summary>
		/// Determines whether or not this input is a password. If so when displaying in the UI it will obfuscate the input
		/// </summary>
		public bool IsPassword
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _IsPassword; }
			[System.Diagnostics.DebuggerStepThrough]
			set
			{ 
			    if (value != _IsPassword)
			    {
			        changeFlag_IsPassword = true;
            	}
				_IsPassword = value; 
			}
		}
        
        #endregion Public Properties
        
        #region Public Static Methods
        /// <summary>Returns column names delimited by commas</summary>
        /// <param name="tableNameToUse">null, use the SQL name of the object, otherwise, prefixes each column with the table name</param>
        public static string GetColumnNames(string tableNameToUse)
        {
            // The names are bracket-quoted, which is SQL Server syntax. A non-empty tableNameToUse
            // becomes a prefix, so "t" gives "t.[CustomDataSearchInputID],…".
            return string.Format("{0}[CustomDataSearchInputID],{0}[CustomDataSearchID],{0}[FieldFriendlyName],{0}[QueryParameterName],{0}[SortOrder],{0}[IsPassword]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

		/// <summary>
		/// Gets the value of the custom field as an object that has been stored for this instance of CustomDataSearchInput.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object val;
			// A missing field yields null rather than an exception. Names match case-insensitively
			// because htExtras uses OrdinalIgnoreCase.
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}

		/// <summary>
		/// Adds or replaces the value of a custom field.
		/// </summary>
		/// <param name="fieldName">name of the field</param>
		/// <param name="fieldValue">value of the field</param>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// An existing entry with the same name, ignoring case, is replaced.
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Clears all values and sets it as a new row.
		/// </summary>
		public void Clear()
		{
			// Going through the setters can raise change flags. That is why ClearChangedFlags must
			// run after these assignments and not before them.
			CustomDataSearchInputID = 0;
			CustomDataSearchID = 0;
			FieldFriendlyName = string.Empty;
			QueryParameterName = string.Empty;
			SortOrder = 0;
			IsPassword = false;

			ClearChangedFlags();

            // The next Save on this instance inserts a new row instead of updating one.
            IsNewRow = true;
		}

		/// <summary>
		/// This method flips all the change flags to false.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_CustomDataSearchInputID = false;
			changeFlag_CustomDataSearchID = false;
			changeFlag_FieldFriendlyName = false;
			changeFlag_QueryParameterName = false;
			changeFlag_SortOrder = false;
			changeFlag_IsPassword = false;
		}
		#endregion Public Statics

		#region MySQL Database Related

        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            //-- Get the argument names as an array
            if (ps == null) return;

            // A null array adds nothing. Parameters are added in the order given.
            foreach (MySqlParameter p in ps) cmd.Parameters.Add(p);
        }
        #endregion

        #region Delete Related

        /// <summary>
        /// Deletes the record with the specified id.
        /// </summary>
        /// <param name="CustomDataSearchInputID_In">ID mapped to the int column: CustomDataSearchInputID</param>
        protected static void Delete(int CustomDataSearchInputID_In)
        {
            // This removes at most the one row whose primary key matches. The id is always sent as
            // a parameter.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomDataSearchInputID=@customdatasearchinputid", new SqlParameter("@customdatasearchinputid", CustomDataSearchInputID_In));
        }

        #endregion Delete Related

        #region Save Related

        /// <summary>
        /// Sets up all the changed fields based on what type of database it is and execute and then resets the flags.
        /// <example>Calling this method will save all the fields to the database irregardlesss of what the state of their flags.
        /// <code>
        /// CustomDataSearchInputEntity obj = CustomDataSearchInput.Get(myID);
        /// obj.Save();
        /// </code>
        /// </example>
        /// </summary>
        public virtual void Save()
        {
            // Save writes every column whatever the change flags say. The flags are only reset
            // afterwards.
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                // Any database type other than these two saves nothing, but the flags below are
                // still cleared.
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }

            }
            ClearChangedFlags();
        }

        /// <summary>
        /// Provides the saving mechanism for SQL Server.
        /// </summary>
        protected void Save_SQL()
        {
            //-- If this is a new row, insert it and grab the Scope_Identity()
            if (IsNewRow)
            {
                // The insert and Scope_Identity run in one batch, so the identity returned is the
                // one from this insert. Scope_Identity returns a decimal, which is why the value
                // is read through ToString and int.Parse.
                SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + @" ([CustomDataSearchID], [FieldFriendlyName], [QueryParameterName], [SortOrder], [IsPassword]) values (@CustomDataSearchID, @FieldFriendlyName, @QueryParameterName, @SortOrder, @IsPassword);  select Scope_Identity() as CustomDataSearchInputID;"
                    , new SqlParameter("@CustomDataSearchID", CustomDataSearchID)
                    , new SqlParameter("@FieldFriendlyName", FieldFriendlyName)
                    , new SqlParameter("@QueryParameterName", QueryParameterName)
                    , new SqlParameter("@SortOrder", SortOrder)
                    , new SqlParameter("@IsPassword", IsPassword));
                try
                {
                    reader.Read();
                    CustomDataSearchInputID = int.Parse(reader["CustomDataSearchInputID"].ToString());
                }
                finally
                {
                    reader?.Dispose();
                }
                // From now on Save takes the update branch, keyed by the id just read.
                IsNewRow = false;
            }
            else
            {
                // The update sets every column and matches on CustomDataSearchInputID, so the id
                // must hold the row's key.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + @" set [CustomDataSearchID]=@CustomDataSearchID, [FieldFriendlyName]=@FieldFriendlyName, [QueryParameterName]=@QueryParameterName, [SortOrder]=@SortOrder, [IsPassword]=@IsPassword where [CustomDataSearchInputID] = @CustomDataSearchInputID"
                    , new SqlParameter("@CustomDataSearchID", CustomDataSearchID)
                    , new SqlParameter("@FieldFriendlyName", FieldFriendlyName)
                    , new SqlParameter("@QueryParameterName", QueryParameterName)
                    , new SqlParameter("@SortOrder", SortOrder)
                    , new SqlParameter("@IsPassword", IsPassword)
                    , new SqlParameter("@CustomDataSearchInputID", CustomDataSearchInputID)
                    );
            }
        }

        /// <summary>
        /// Provides the saving mechanism for the MySQL Direct Connector.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection cn = null;
            MySqlCommand cmd = null;

            try
            {
                //-- If this is a new row, insert it and grab the Last_Insert_ID()
                if (IsNewRow)
                {
                    //-- Added for MySQL Direct Connection
                    //-- Make sure we don't bunch up on ourselves!
                    //-- Since MySQL inadvertently updates the property InsertID after
                    //   saving a row to where if you try to read the IsNewRow right after
                    //   inserting, then you will ger an incorrect value which is bad!
                    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        cn.Open();
                        cmd = new MySqlCommand("insert into " + TableName + @" (CustomDataSearchID, FieldFriendlyName, QueryParameterName, SortOrder, IsPassword) values (@CustomDataSearchID, @FieldFriendlyName, @QueryParameterName, @SortOrder, @IsPassword)", cn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
                        cmd.Parameters.Add("@FieldFriendlyName", FieldFriendlyName);
                        cmd.Parameters.Add("@QueryParameterName", QueryParameterName);
                        cmd.Parameters.Add("@SortOrder", SortOrder);
                        // The bool is sent as 1 or 0 for the MySQL column.
                        cmd.Parameters.Add("@IsPassword", (IsPassword ? 1 : 0));
                        cmd.ExecuteNonQuery();
                        // InsertId comes from the command that just ran inside the lock.
                        CustomDataSearchInputID = Convert.ToInt32(cmd.InsertId);
                    }

                    IsNewRow = false;
                }
                else
                {
                    cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    cn.Open();
                    cmd = new MySqlCommand("update " + TableName + @" set CustomDataSearchID=@CustomDataSearchID, FieldFriendlyName=@FieldFriendlyName, QueryParameterName=@QueryParameterName, SortOrder=@SortOrder, IsPassword=@IsPassword where CustomDataSearchInputID = @CustomDataSearchInputID", cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.Add("@CustomDataSearchInputID", CustomDataSearchInputID);
                    cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
                    cmd.Parameters.Add("@FieldFriendlyName", FieldFriendlyName);
                    cmd.Parameters.Add("@QueryParameterName", QueryParameterName);
                    cmd.Parameters.Add("@SortOrder", SortOrder);
                    cmd.Parameters.Add("@IsPassword", (IsPassword ? 1 : 0));
                    cmd.ExecuteNonQuery();
                }

            }
            finally
            {
                // Cleanup runs even when open, insert or update throws. Each object is released
                // only if it was created.
                cmd?.Dispose();
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }

            }
        }

        #endregion Save Related

        #region Load Related

        private bool Load(int CustomDataSearchInputID_In)
        {
            bool ret = false;
            // As in Save, a database type other than these two leaves ret false, so Get returns
            // null.
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        ret = Load_SQL(CustomDataSearchInputID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = Load_MySQLDirect(CustomDataSearchInputID_In);
                        break;
                }
            }
            ClearChangedFlags();
            return ret;
        }

        private bool Load_SQL(int CustomDataSearchInputID_In)
        {
            using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"select * from " + TableName + @" where [CustomDataSearchInputID] = @CustomDataSearchInputID", new SqlParameter("@CustomDataSearchInputID", CustomDataSearchInputID_In)))
            {
                // When no row matches, the object is left untouched and false is returned.
                if (!reader.Read()) return false;
                // Clearing before the fill resets any value the reader does not overwrite.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        private bool Load_MySQLDirect(int CustomDataSearchInputID_In)
        {
            MySqlConnection cn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;

            try
            {
                cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                cn.Open();
                cmd = new MySqlCommand(@"select * from " + TableName + @" where CustomDataSearchInputID = @CustomDataSearchInputID", cn);
                cmd.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(cmd, new MySqlParameter("@CustomDataSearchInputID", CustomDataSearchInputID_In));
                reader = cmd.ExecuteReader();

        		// A null reader and an empty result are both treated as not found.
        		if (reader == null || !reader.Read()) return false;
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

                cmd?.Dispose();

                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
            return true;
        }

        #endregion Load Related

        #region GET* Methods

        /// <summary>
        /// Get (select) the object with the specified id
        /// </summary>
        /// <param name="CustomDataSearchInputID_In">ID mapped to the int column: CustomDataSearchInputID</param>
        /// <returns>By Value</returns>
        public static CustomDataSearchInputEntity Get(int CustomDataSearchInputID_In)
        {
            CustomDataSearchInputEntity rtn = new CustomDataSearchInputEntity();
            // Get returns null rather than an empty object when no row has this id.
            if (!rtn.Load(CustomDataSearchInputID_In)) rtn = null;
            return rtn;
        }

		public static CustomDataSearchInputEntity GetByCustomDataSearchInputID(int CustomDataSearchInputID_In)
		{
			string query = @"select * from " + TableName + @" where CustomDataSearchInputID = @id";
			// This reads the same row as Get, through the list query path, and returns null when
			// there is no match.
			return CustomDataSearchInputEntity.GetItemFromQuery(query, new SqlParameter("@id", CustomDataSearchInputID_In));
		}
        #endregion GET* Methods

		#region Misc Public Filling Methods

        /// <summary>
        /// Fills the object with the
        /// values inside this reader
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            // The MySQL branch maps DBNull to 0, an empty string or false. The SQL Server branch
            // casts directly, so a NULL column there throws InvalidCastException.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                object val = reader["CustomDataSearchInputID"];
                if (val == DBNull.Value) CustomDataSearchInputID = 0;
                else CustomDataSearchInputID = Convert.ToInt32(val);
                val = reader["CustomDataSearchID"];
                if (val == DBNull.Value) CustomDataSearchID = 0;
                else CustomDataSearchID = Convert.ToInt32(val);
                val = reader["FieldFriendlyName"];
                if (val == DBNull.Value) FieldFriendlyName = string.Empty;
                else FieldFriendlyName = val.ToString();
                val = reader["QueryParameterName"];
                if (val == DBNull.Value) QueryParameterName = string.Empty;
                else QueryParameterName = val.ToString();
                val = reader["SortOrder"];
                if (val == DBNull.Value) SortOrder = 0;
                else SortOrder = Convert.ToInt32(val);
                val = reader["IsPassword"];
                if (val == DBNull.Value) IsPassword = false;
                else IsPassword = Convert.ToBoolean(val);
            }
            else
            {
                CustomDataSearchInputID = (Int32)reader["CustomDataSearchInputID"];
                CustomDataSearchID = (Int32)reader["CustomDataSearchID"];
                FieldFriendlyName = (string)reader["FieldFriendlyName"];
                QueryParameterName = (string)reader["QueryParameterName"];
                SortOrder = (Int32)reader["SortOrder"];
                // Convert.ToBoolean accepts both a bit value and a numeric 0 or 1.
                IsPassword = Convert.ToBoolean(reader["IsPassword"]);
            }


            // A filled object counts as an existing row, so Save on it updates instead of
            // inserting.
            IsNewRow = false;
            ClearChangedFlags();
        }
        #endregion


		#region Private Generic GetFromQuery methods

		/// <summary>
        /// Gets the first object from a list that is created from a query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>First item of the list generated by the query</returns>
        public static CustomDataSearchInputEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CustomDataSearchInputEntity> list = new List<CustomDataSearchInputEntity>();

            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        // No extra columns are requested, so only the mapped fields are filled.
                        list = GetListFromQuery_SQL(query, new string[] { }, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                        break;
                }
            }
            // Only the first row is kept, even when the query matches several. An empty result
            // gives null.
            if (list.Count == 0) return null;
            return list[0];
        }
        #endregion Generic GetFromQuery methods

		/// <summary>
        /// Returns all the records from the database.
        /// </summary>
        public static List<CustomDataSearchInputEntity> GetAll()
        {
            // The cast picks the string overload. A null order means no order by clause is added.
            return GetAll((string)null);
        }

        /// <summary>
        /// Returns all the records from the database.
        /// </summary>
        public static List<CustomDataSearchInputEntity> GetAll(string orderby)
        {
            string ord = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                // orderby is joined into the SQL as raw text.
                ord = " order by " + orderby;
            }
            return GetListFromQuery(@"select * from " + TableName + ord);
        }

        /// <summary>
        /// Returns a dictionary of objects with the primary key of the objects as the key to the dictionary.<br />
        /// Essentially transposes the entire table using the primary key as the lookup.
		/// <example>
		/// <code>
		/// Dictionary&lt;int, CustomDataSearchInputEntity&gt; dict = CustomDataSearchInput.GetDictionary();
		/// foreach (CustomDataSearchInputEntity cnt in dict.Values)
		/// {
		///		Console.WriteLine(cnt.Description);
		/// }
		/// </code>
		/// </example>
        /// </summary>
        public static Dictionary<int, CustomDataSearchInputEntity> GetDictionary()
        {
            Dictionary<int, CustomDataSearchInputEntity> rtn = new Dictionary<int, CustomDataSearchInputEntity>();
            List<CustomDataSearchInputEntity> results = GetAll();
            foreach (CustomDataSearchInputEntity obj in results)
            {
                // Keys are primary keys, so each row has its own entry. If a key repeated, the
                // last row would win.
                rtn[obj.CustomDataSearchInputID] = obj;
            }
            return rtn;
        }

        /// <summary>
		/// Returns all the records from the database.
		/// </summary>
		public static List<CustomDataSearchInputEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            List<CustomDataSearchInputEntity> list;
            using (new DataLayerImpersonate())
            {
                // Any type other than MySQLDirect runs the SQL Server path.
                if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    list = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
                }
                else
                {
                    list = GetListFromQuery_SQL(query, new string[] { }, parameters);
                }
            }
		    return list;
		}

        /// <summary>
		/// Returns all the records from the database.
		/// </summary>
		public static List<CustomDataSearchInputEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInputEntity> output = new List<CustomDataSearchInputEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					CustomDataSearchInputEntity item = new CustomDataSearchInputEntity();
					item.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        // Each extra is read by column name, so a name missing from the result set
                        // throws. The value is stored as returned, DBNull included.
                        item.htExtras[extra] = reader[extra];
                    }
					output.Add(item);
				}
			}
			return output;
		}

		/// <summary>
		/// Returns all the records from the database.
		/// </summary>
		public static List<CustomDataSearchInputEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInputEntity> output = new List<CustomDataSearchInputEntity>();
			// The SqlParameters and query are converted to MySQL form before the command is built.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				cmd = new MySqlCommand(converted.query, cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					CustomDataSearchInputEntity item = new CustomDataSearchInputEntity();
					item.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        item.htExtras[extra] = reader[extra];
                    }
					output.Add(item);
				}
			}
			finally
			{
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                cmd?.Dispose();
                if (cn != null)
                {
                    cn.Close();
                    cn.Dispose();
                }

            }
			return output;
		}

        /// <summary>
        /// Returns the list of objects from a query.
        /// Includes the extra fields as part of the objects and will populate the values.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="extras">The extras.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public static List<CustomDataSearchInputEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataSearchInputEntity> list = new List<CustomDataSearchInputEntity>();
            using (new DataLayerImpersonate())
            {
                switch(DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default:
                        list = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// Gets a page of CustomDataSearchInputEntity based on the page index and page size
        /// </summary>
        /// <param name="pageindex">zero based index of the page</param>
        /// <param name="pagesize">number of items per page</param>
        /// <param name="select">string delimited column names to select from</param>
        /// <param name="from">table name for all select columns or join statements</param>
        /// <param name="orderby">query to sort by</param>
        /// <param name="where">select where clause</param>
        /// <param name="totalItems">total items available matching the where clause</param>
        /// <param name="parms">parameters to be passed to the query</param>
        /// <returns>total items in the out parameter</returns>
        public static List<CustomDataSearchInputEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Pages are zero-based. Example: pageindex 2 and pagesize 25 give skip 50 and take 25.
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        /// <summary>
        /// Gets a list of CustomDataSearchInputEntity based on the range query parameters
        /// </summary>        
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="select">string delimited column names to select from</param>
        /// <param name="from">table name for all select columns or join statements</param>
        /// <param name="orderby">query to sort by</param>
        /// <param name="where">select where clause</param>
        /// <param name="totalItems">total items available matching the where clause</param>
        /// <param name="parms">parameters to be passed to the query</param>
        /// <returns>total items in the out parameter</returns>
        public static List<CustomDataSearchInputEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            totalItems = 0;
            // An order is required because a ranged query needs a fixed order for skip and take to
            // mean anything.
            if (string.IsNullOrEmpty(orderby)) { throw new System.ArgumentException("orderby is required"); }
            List<SqlParameter> paramList = new List<SqlParameter>(parms);
            StringBuilder query = new StringBuilder();
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                query.AppendFormat("where {0} ", where);
            }
            //-- Attempt to modify the query
            string query2 = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            //-- Modification is supported
            if (!string.IsNullOrEmpty(query2))
            {
                //-- Get Count of all records
                query.Length = 0;
                // The count uses the same from and where clauses and the same parameters as the
                // ranged query, so totalItems matches the filter.
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    query.AppendFormat("where {0} ", where);
                }
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), paramList.ToArray());
                return GetListFromQuery(query2, paramList.ToArray());
            }
            //-- Modification is NOT supported, do it in code
            else
            {
                query.Length = 0;
                query.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                {
                    query.AppendFormat("where {0} ", where);
                }
                if (!string.IsNullOrEmpty(orderby))
                {
                    query.AppendFormat("order by {0} ", orderby);
                }
                // The fallback loads every matching row and then slices the list in memory.
                List<CustomDataSearchInputEntity> list = new List<CustomDataSearchInputEntity>(GetListFromQuery(query.ToString(), paramList.ToArray()));
                //-- Set Start Position
                int startPos = skip;
                // A skip at or past the end returns an empty list.
                if (startPos >= list.Count) { return new List<CustomDataSearchInputEntity>(); }
                
                //-- Sanity check for count
                int count = Math.Min(take, list.Count - startPos);
                
                //-- Put range into list to return
                List<CustomDataSearchInputEntity> listarg = new List<CustomDataSearchInputEntity>();
                listarg.AddRange(list.GetRange(startPos, count));
                
                //-- Return result
                totalItems = list.Count;
                return listarg;
            }


        }

		/// <summary>
		/// Returns all the records with the matching id.
		/// </summary>
		public static List<CustomDataSearchInputEntity> GetByCustomDataSearchID(int CustomDataSearchID_In)
		{
			// Rows come back in no set order.
			return GetListFromQuery(@"select * from " + TableName + @" where CustomDataSearchID = @id", new SqlParameter("@id", CustomDataSearchID_In));
		}

		/// <summary>
		/// Returns all the records with the matching id.
		/// </summary>
		public static List<CustomDataSearchInputEntity> GetByCustomDataSearchID(int CustomDataSearchID_In, string orderBy)
		{
			// orderBy is joined into the SQL as raw text, and it must not be empty or the
			// statement ends in "order by".
			return GetListFromQuery(@"select * from " + TableName + @" where CustomDataSearchID = @id order by " + orderBy, new SqlParameter("@id", CustomDataSearchID_In));
		}

    }
}
