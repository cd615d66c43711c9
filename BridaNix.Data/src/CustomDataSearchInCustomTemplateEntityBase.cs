/*
 * Maps rows of a table that pairs a custom template ID with a custom data search ID, along with a
 * display name, a visibility flag and a sort order, onto entity objects. Every read and write goes
 * to either SQL Server or MySQL, depending on DataLayerGenerator_Settings. Property setters raise
 * per-column change flags. FillRow and Load copy a row in, mark the object as an existing row and
 * clear those flags. Save inserts while IsNewRow is true, otherwise updates by the two-ID key,
 * then clears the flags. The list helpers take SqlParameter objects, and the MySQL path rewrites
 * both the query and its parameters through ConvertParametersToMySQLDirect before running.
 */
using System;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Collections.Generic;
using System.Data.Common;

namespace BridaNix.Data
{
	[System.Serializable()]
	public class CustomDataSearchInCustomTemplateEntityBase : EntityBase
	{
		/// <summary>
		/// Chooses between insert and update in Save. It starts true, becomes false after a
		/// successful insert or after FillRow, and Clear sets it back to true.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Boolean IsNewRow = true;
		
		/// <summary>
		///    No record has been loaded. A reference to a nonexstent row.
		/// </summary>
        public const Int32 DBNOKEY = 0;

		
		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, otherwise it is the bare
		/// prefixed name; if DBPrefix were "bn_", SQL Server would get
		/// "[dbo].[bn_CustomDataSearchesInCustomTemplates]".
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "CustomDataSearchesInCustomTemplates]";
				
				return Constants.DBPrefix + "CustomDataSearchesInCustomTemplates";
			}
		}
		
		/// <summary>
		/// Each column has a backing field and a change flag; the setter raises the flag when the
		/// value differs, and only ClearChangedFlags lowers it again.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private Int32 _CustomTemplateID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected Boolean changeFlag_CustomTemplateID = false;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private Int32 _CustomDataSearchID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected Boolean changeFlag_CustomDataSearchID = false;
		
		/// <summary>
		/// The backing field for DisplayName is declared at the bottom of the class with an initial
		/// value of String.Empty.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected Boolean changeFlag_DisplayName = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private Boolean _IsVisible;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected Boolean changeFlag_IsVisible = false;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private Int32 _SortOrder;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			protected Boolean changeFlag_SortOrder = false;
		

		
		#region Properties
		
		/// <summary>
		/// Assigning the value already held leaves the flag as it was, so setting a column back to
		/// its original value does not clear a flag raised earlier.
		/// </summary>
		public Int32 CustomTemplateID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _CustomTemplateID; }
			[System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (value != _CustomTemplateID)
                {
                    changeFlag_CustomTemplateID = true;
                }

                _CustomTemplateID = value;
            }
		}

		public Int32 CustomDataSearchID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _CustomDataSearchID; }
			[System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (value != _CustomDataSearchID)
                {
                    changeFlag_CustomDataSearchID = true;
                }

                _CustomDataSearchID = value;
            }
		}

		public String DisplayName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _DisplayName; }
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// Once the flag is raised the comparison is skipped, which gives the same result
				// as the other setters: the flag stays true until ClearChangedFlags.
				if (!this.changeFlag_DisplayName && value != _DisplayName)
				{
					changeFlag_DisplayName = true;
				}

				_DisplayName = value;
			}
		}

		public Boolean IsVisible
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _IsVisible; }
			[System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (value != _IsVisible)
                {
                    changeFlag_IsVisible = true;
                }

                _IsVisible = value;
            }
		}

		public Int32 SortOrder
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return _SortOrder; }
			[System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (value != _SortOrder)
                {
                    changeFlag_SortOrder = true;
                }

                _SortOrder = value;
            }
		}


		#endregion

        /// <summary>
        /// Returns a comma-separated list of column names suitable for sql statements.
        /// If tableNameToUse is null or empty string, the table name will be not be part of the columns.
        /// Ex: if tableNameToUse = "t", columns will be "t.[CustomTemplateID], t.[CustomDataSearchID], t.[DisplayName], t.[IsVisible], t.[SortOrder]"
        /// </summary>
        public static String GetColumnNames(String tableNameToUse)
        {
            // With null or "" the prefix is dropped, giving
            // "[CustomTemplateID],[CustomDataSearchID],..."; the square brackets are SQL Server
            // identifier quoting.
            return string.Format("{0}[CustomTemplateID],{0}[CustomDataSearchID],{0}[DisplayName],{0}[IsVisible],{0}[SortOrder]", 
                string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }
		
		/// <summary>
		/// Returns null when the key is absent; lookup ignores case because htExtras is built with
		/// StringComparer.OrdinalIgnoreCase, and a null fieldName makes TryGetValue throw
		/// ArgumentNullException.
		/// </summary>
		public Object GetCustomField(string fieldName)
		{
			object fieldValue = null;
			htExtras.TryGetValue(fieldName, out fieldValue);
			return fieldValue;
		}
        		
		/// <summary>
		/// Overwrites any value already stored under a key that matches fieldName ignoring case.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}
		
		/// <summary>
		/// The assignments go through the setters and may raise change flags, so ClearChangedFlags
		/// must run after them; IsNewRow is reset so the next Save inserts.
		/// </summary>
		public void Clear()
		{
			CustomTemplateID = 0;
			CustomDataSearchID = 0;
			DisplayName = String.Empty;
			IsVisible = false;
			SortOrder = 0;

			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags()
		{
			changeFlag_CustomTemplateID = false;
			changeFlag_CustomDataSearchID = false;
			changeFlag_DisplayName = false;
			changeFlag_IsVisible = false;
			changeFlag_SortOrder = false;
		}
		
		/// <summary>
		/// A null array is ignored, and calling with no parameters passes an empty array, so
		/// nothing is added.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null) return;
			
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		/// <summary>
		/// Removes the row that matches both IDs; it works only on the database and leaves every
		/// in-memory entity, including its IsNewRow, unchanged.
		/// </summary>
		protected static void Delete(Int32 CustomTemplateID_In, Int32 CustomDataSearchID_In)
		{
			String querystring = "delete from " + TableName + " where CustomTemplateID=@customtemplateid and CustomDataSearchID=@customdatasearchid";
			DataLayerShortcut.ExecuteNonQuery(querystring, new SqlParameter("@customtemplateid", CustomTemplateID_In), new SqlParameter("@customdatasearchid", CustomDataSearchID_In));
		}
	
		/// <summary>
		/// Runs under a DataLayerImpersonate scope. If the configured type is neither SqlServer nor
		/// MySQLDirect, nothing is written, yet the change flags are still cleared and IsNewRow
		/// keeps its value.
		/// </summary>
		public virtual void Save()
		{
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					Save_SQL();
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					Save_MySQLDirect();
					
				ClearChangedFlags();
			}
		}
		
		/// <summary>
		/// The insert runs through ExecuteReader and the reader is read once and disposed. IsNewRow
		/// turns false only when the insert returns without an exception, so a failed insert is
		/// attempted again on the next Save.
		/// </summary>
		protected void Save_SQL()
		{
			if (IsNewRow)
			{
				String insertstring = "insert into " + TableName + " ([CustomTemplateID], [CustomDataSearchID], [DisplayName], [IsVisible], [SortOrder]) values (@CustomTemplateID, @CustomDataSearchID, @DisplayName, @IsVisible, @SortOrder)";

				SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, insertstring, new SqlParameter("@CustomTemplateID", CustomTemplateID), new SqlParameter("@CustomDataSearchID", CustomDataSearchID), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@IsVisible", IsVisible), new SqlParameter("@SortOrder", SortOrder));
				try {
                  rdr.Read();
				}
                finally {
                  if (rdr != null) ((IDisposable)rdr).Dispose();
                }
			
				IsNewRow = false;
			}
			else
			{
				// The WHERE clause uses the current ID properties, so after either ID is changed
				// on a loaded row the update targets the row carrying the new IDs, and only the
				// three non-key columns are written.
				String updatestring = "update " + TableName + " set [DisplayName]=@DisplayName, [IsVisible]=@IsVisible, [SortOrder]=@SortOrder where [CustomTemplateID] = @CustomTemplateID and [CustomDataSearchID] = @CustomDataSearchID";

				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, updatestring, new SqlParameter("@CustomTemplateID", CustomTemplateID), new SqlParameter("@CustomDataSearchID", CustomDataSearchID), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@IsVisible", IsVisible), new SqlParameter("@SortOrder", SortOrder));
			}
		}
		
		/// <summary>
		/// Opens a new connection for each call and closes and disposes it in the finally block,
		/// whichever branch ran.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			
			try
			{
				if (IsNewRow)
				{
				    // Inserts are serialized on the shared ensureNoOtherSaves object, so two saves
				    // of new rows in the same process never run at once; updates take no lock.
				    lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
				    {
				        cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				        cn.Open();
				        
						String insertstring = "insert into " + TableName + " (CustomTemplateID, CustomDataSearchID, DisplayName, IsVisible, SortOrder) values (@CustomTemplateID, @CustomDataSearchID, @DisplayName, @IsVisible, @SortOrder)";

						cmd = new MySqlCommand(insertstring, cn);
						cmd.CommandType = CommandType.Text;
						
						cmd.Parameters.Add("@CustomTemplateID", CustomTemplateID);
						cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
						cmd.Parameters.Add("@DisplayName", DisplayName);
						// The boolean is sent as 1 or 0 rather than as a Boolean value; FillRow
						// turns it back with Convert.ToBoolean.
						cmd.Parameters.Add("@IsVisible", IsVisible ? 1 : 0);
						cmd.Parameters.Add("@SortOrder", SortOrder);

						cmd.ExecuteNonQuery();
                    }
					
					IsNewRow = false;
				}
				else
				{
					cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					cn.Open();
					
					String updatestring = "update " + TableName + " set DisplayName=@DisplayName, IsVisible=@IsVisible, SortOrder=@SortOrder where CustomTemplateID = @CustomTemplateID and CustomDataSearchID = @CustomDataSearchID";

					cmd = new MySqlCommand(updatestring, cn);
					cmd.CommandType = CommandType.Text;
					
					cmd.Parameters.Add("@CustomTemplateID", CustomTemplateID);
					cmd.Parameters.Add("@CustomDataSearchID", CustomDataSearchID);
					cmd.Parameters.Add("@DisplayName", DisplayName);
					cmd.Parameters.Add("@IsVisible", IsVisible ? 1 : 0);
					cmd.Parameters.Add("@SortOrder", SortOrder);

					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
				if (cn != null) { cn.Close(); cn.Dispose(); }
			}
		}
		
		/// <summary>
		/// Change flags are cleared even when no row was found. In that case the entity keeps
		/// whatever it held before, because Clear runs only after a row is read.
		/// </summary>
		private Boolean Load(Int32 CustomTemplateID_In, Int32 CustomDataSearchID_In)
		{
			Boolean loaded = false;

			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
					loaded = Load_SQL(CustomTemplateID_In, CustomDataSearchID_In);
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					loaded = Load_MySQLDirect(CustomTemplateID_In, CustomDataSearchID_In);
			}

			ClearChangedFlags();
			return loaded;
		}
		
		/// <summary>
		/// Returns false before Clear runs when no row matches. With select *, FillRow then reads
		/// the columns by name.
		/// </summary>
		private Boolean Load_SQL(Int32 CustomTemplateID_In, Int32 CustomDataSearchID_In)
		{
			String querystring = "select * from " + TableName + " where [CustomTemplateID] = @CustomTemplateID and [CustomDataSearchID] = @CustomDataSearchID";

			SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, querystring, new SqlParameter("@CustomTemplateID", CustomTemplateID_In), new SqlParameter("@CustomDataSearchID", CustomDataSearchID_In));
			try
			{
				// Only the first row is used; both IDs together select at most the row with that
				// key.
				if (!rdr.Read())
					return false;
					
				Clear();
				FillRow(rdr);
			}
			finally
			{
                if (rdr != null) ((IDisposable)rdr).Dispose();
			}
					
			return true;
		}
		
		/// <summary>
		/// Same flow as Load_SQL, but the connection, command and reader are all created here and
		/// released in the finally block, including on the early false return.
		/// </summary>
		private Boolean Load_MySQLDirect(Int32 CustomTemplateID_In, Int32 CustomDataSearchID_In)
		{
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			
			try
			{
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				
				String querystring = "select * from " + TableName + " where CustomTemplateID = @CustomTemplateID and CustomDataSearchID = @CustomDataSearchID";

				cmd = new MySqlCommand(querystring, cn);
				cmd.CommandType = CommandType.Text;
				
				FillMySQLParams(cmd, new MySqlParameter("@CustomTemplateID", CustomTemplateID_In), new MySqlParameter("@CustomDataSearchID", CustomDataSearchID_In));

				rdr = cmd.ExecuteReader();
				if (rdr == null || !rdr.Read()) // no rows found
					return false;

				Clear();
				FillRow(rdr);
			}
			finally
			{
				if (rdr != null) { rdr.Close(); rdr.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (cn != null) { cn.Close(); cn.Dispose(); }
			}

			return true;
		}

		/// <summary>
		/// Returns null when no row matches, and also when the database type is neither of the two
		/// supported ones, because Load then returns false.
		/// </summary>
		public static CustomDataSearchInCustomTemplateEntity Get(Int32 CustomTemplateID_In, Int32 CustomDataSearchID_In)
		{
			CustomDataSearchInCustomTemplateEntity entity = new CustomDataSearchInCustomTemplateEntity();
			
			if (!entity.Load(CustomTemplateID_In, CustomDataSearchID_In))
				entity = null;

			return entity;
		}

		
		/// <summary>
		/// Copies one reader row into the properties, reading each column by name, then marks the
		/// object as an existing row with no pending changes.
		/// </summary>
		public void FillRow(System.Data.IDataReader reader)
		{
			// The MySQL branch turns DBNull into 0, String.Empty or false and converts the numeric
			// types loosely, so a tinyint 1 becomes IsVisible true.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				Object val;
				
				val = reader["CustomTemplateID"];
				if (val == DBNull.Value)
					CustomTemplateID = 0; // integer dbnull
				else
					CustomTemplateID = Convert.ToInt32(val);
				
				val = reader["CustomDataSearchID"];
				if (val == DBNull.Value)
					CustomDataSearchID = 0; // integer dbnull
				else
					CustomDataSearchID = Convert.ToInt32(val);
				
				val = reader["DisplayName"];
				if (val == DBNull.Value)
					DisplayName = String.Empty; // string dbnull
				else
					DisplayName = val.ToString();
				
				val = reader["IsVisible"];
				if (val == DBNull.Value)
					IsVisible = false; // boolean dbnull
				else
					IsVisible = Convert.ToBoolean(val);
				
				val = reader["SortOrder"];
				if (val == DBNull.Value)
					SortOrder = 0; // integer dbnull
				else
					SortOrder = Convert.ToInt32(val);
				
			}
			else
			{
                // The SQL Server branch casts directly, so a DBNull or a column of another numeric
                // type throws InvalidCastException; only IsVisible goes through Convert.
                CustomTemplateID = (Int32)reader["CustomTemplateID"];
                CustomDataSearchID = (Int32)reader["CustomDataSearchID"];
                DisplayName = (String)reader["DisplayName"];
                IsVisible = Convert.ToBoolean(reader["IsVisible"]);
                SortOrder = (Int32)reader["SortOrder"];
				
			}
			
			// Without this, a later Save of a loaded entity would try to insert a duplicate key
			// instead of updating.
			IsNewRow = false;
			ClearChangedFlags();
		}
		
		/// <summary>
		/// No extra columns are captured. Any database type other than MySQLDirect falls through to
		/// the SQL Server path.
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetListFromQuery(String query, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInCustomTemplateEntity> templist = null;

			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					templist = GetListFromQuery_MySQLDirect(query, new String[] {  }, parameters);
				else
					templist = GetListFromQuery_SQL(query, new String[] {  }, parameters);
			}

			return templist;
		}
		
		/// <summary>
		/// Builds one new entity for each row. Each name in extras is copied from the same row into
		/// htExtras, and a name that is not a column of the result makes the reader indexer throw.
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetListFromQuery_SQL(String query, String[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInCustomTemplateEntity> templist = new List<CustomDataSearchInCustomTemplateEntity>();
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					CustomDataSearchInCustomTemplateEntity entity = new CustomDataSearchInCustomTemplateEntity();
					entity.FillRow(rdr);

					foreach (string s in extras)
						entity.htExtras[s] = rdr[s];

					templist.Add(entity);
				}
			}
			return templist;
		}

		/// <summary>
		/// The converted query replaces the caller's query, so the SQL text and the SqlParameter
		/// names are first rewritten into MySQL form before they run.
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetListFromQuery_MySQLDirect(String query, String[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInCustomTemplateEntity> templist = new List<CustomDataSearchInCustomTemplateEntity>();
			
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = 
							DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
							
			query = converted.query;
			MySqlParameter[] mysqlparams = converted.parameters;
				
				
			MySqlConnection cn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			
			try
			{
				cn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				cn.Open();
				
				cmd = new MySqlCommand(query, cn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, mysqlparams);

				rdr = cmd.ExecuteReader();

				while (rdr.Read())
				{
					CustomDataSearchInCustomTemplateEntity entity = new CustomDataSearchInCustomTemplateEntity();
					entity.FillRow(rdr);

					foreach (string s in extras)
						entity.htExtras[s] = rdr[s];

					templist.Add(entity);
				}
			}
			finally
			{
				if (rdr != null) { rdr.Close(); rdr.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (cn != null) { cn.Close(); cn.Dispose(); }
			}

			return templist;
		}
			
		/// <summary>
		/// Same dispatch as GetListFromQuery, except that the caller's extra column names are also
		/// stored on each entity and can be read back through GetCustomField.
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetListFromQueryWithCustomFields(String query, String[] extras, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInCustomTemplateEntity> templist = null;

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						templist = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default:
						templist = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}

			return templist;
		}
		
		/// <summary>
		/// Reads every row the query returns and keeps only the first. The result is null when
		/// there are no rows, or when the type is neither supported database and the list stays
		/// empty.
		/// </summary>
		public static CustomDataSearchInCustomTemplateEntity GetItemFromQuery(String query, params SqlParameter[] parameters)
		{
			List<CustomDataSearchInCustomTemplateEntity> templist = new List<CustomDataSearchInCustomTemplateEntity>();

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						templist = GetListFromQuery_SQL(query, new String[] {  }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						templist = GetListFromQuery_MySQLDirect(query, new String[] {  }, parameters);
						break;
				}
			}

			if (templist.Count == 0)
				return null;

			return templist[0];
		}

		
		/// <summary>
		/// Passing null leaves out the ORDER BY clause entirely.
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetAll()
		{
			return GetAll(null);
		}
	
		/// <summary>
		/// The orderby text is appended verbatim after " order by ", so it must be valid SQL for
		/// the active database.
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetAll(string orderby)
		{
			String orderbystmt = "";
			if (!String.IsNullOrEmpty(orderby))
				orderbystmt = " order by " + orderby;
				
			return GetListFromQuery("select * from " + TableName + orderbystmt);
		}
	
		/// <summary>
		/// Return a paginated list.
		/// Example custom select = "*"
		/// Example custom from = "Invoices"
		/// Example custom where = "status='Normal' and yearcreated=@yearcreated" 
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetListByPage(Int32 pageindex, Int32 pagesize, String select, String from, String orderby, String where, out Int32 totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: page 2 with pagesize 20 becomes skip 40, take 20.
			return GetListByRange( (pageindex * pagesize), pagesize, @select, @from, @orderby, @where, out totalItems, parms);
		}
	
		/// <summary>
		/// Example custom select = "*"
		/// Example custom from = "Invoices"
		/// Example custom where = "status='Normal' and yearcreated=@yearcreated" 
		/// </summary>
		public static List<CustomDataSearchInCustomTemplateEntity> GetListByRange(Int32 skip, Int32 take, String select, String from, String orderby, String where, out Int32 totalItems, params SqlParameter[] parms)
		{
			// totalItems is set to 0 first so that the out parameter is assigned on every return
			// path, including the empty one.
			totalItems = 0;
			
			if (String.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
				
			// Copies the caller's parameters. The same list is turned into a fresh array for both
			// the count query and the data query.
			List<SqlParameter> sqlparameters = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			
			// The format indexes are swapped, so {1} takes the select list and {0} the from
			// clause.
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			// If ConvertToRangedQuery returns a non-empty query, the database does the paging and
			// a separate count(*) with the same WHERE text and parameters fills totalItems.
			String rangedQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			
			if (!String.IsNullOrEmpty(rangedQuery))
			{
				// Clears the builder so that it can be reused for the count query.
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);				
					
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), sqlparameters.ToArray());

				return GetListFromQuery(rangedQuery, sqlparameters.ToArray());
			}

			// Fallback path: load every matching row in order and slice the page in memory.
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			// orderby cannot be empty at this point because of the check above, so ORDER BY is
			// always appended.
			if (!String.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);
				
			List<CustomDataSearchInCustomTemplateEntity> unrangedTempList = 
				new List<CustomDataSearchInCustomTemplateEntity>(
					GetListFromQuery(sb.ToString(), sqlparameters.ToArray()));
					
			Int32 startIndex = skip;
			// When skip is past the end, an empty list comes back and totalItems stays 0; for
			// example, 45 rows with skip 50 return an empty list.
			if (startIndex >= unrangedTempList.Count)
				return new List<CustomDataSearchInCustomTemplateEntity>();
				
			// With 45 rows, skip 40 and take 20: numRowsLeft is 5, so 5 entities come back and
			// totalItems is 45.
			Int32 numRowsLeft = unrangedTempList.Count - startIndex;
			Int32 resultSetRowCount = Math.Min(take, numRowsLeft);
			List<CustomDataSearchInCustomTemplateEntity> rangedTempList = new List<CustomDataSearchInCustomTemplateEntity>();
			rangedTempList.AddRange(unrangedTempList.GetRange(startIndex, resultSetRowCount));
			
			totalItems = unrangedTempList.Count;
			
			return rangedTempList;
		}

        /// <summary>
        /// Every row of the table that carries the given search ID, whatever its template ID, in no
        /// defined order.
        /// </summary>
        public static List<CustomDataSearchInCustomTemplateEntity> GetByCustomDataSearchID(Int32 CustomDataSearchID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomDataSearchID = @id", new SqlParameter("@id",CustomDataSearchID_In));
        }
        /// <summary>
        /// orderBy is appended without a check, so a null or empty value leaves a bare "order by"
        /// in the SQL.
        /// </summary>
        public static List<CustomDataSearchInCustomTemplateEntity> GetByCustomDataSearchID(Int32 CustomDataSearchID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomDataSearchID = @id order by " + orderBy, new SqlParameter("@id", CustomDataSearchID_In));
        }
        /// <summary>
        /// Every row of the table that carries the given template ID, whatever its search ID.
        /// </summary>
        public static List<CustomDataSearchInCustomTemplateEntity> GetByCustomTemplateID(Int32 CustomTemplateID_In)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID = @id", new SqlParameter("@id",CustomTemplateID_In));
        }
        /// <summary>
        /// orderBy is appended verbatim here too; an empty value leaves the statement ending in
        /// "order by ".
        /// </summary>
        public static List<CustomDataSearchInCustomTemplateEntity> GetByCustomTemplateID(Int32 CustomTemplateID_In, string orderBy)
        {
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID = @id order by " + orderBy, new SqlParameter("@id", CustomTemplateID_In));
        }
#region Data Members with default values

        /// <summary>
        /// Holds the extra column values captured by the list queries and by AddCustomField. Keys
        /// are compared ignoring case.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected System.Collections.Generic.Dictionary<string, object> htExtras = new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Starts as String.Empty so that a new entity's DisplayName is never null unless it is
        /// assigned one.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.String _DisplayName = String.Empty;
#endregion
	}
}
