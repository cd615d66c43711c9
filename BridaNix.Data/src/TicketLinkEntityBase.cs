namespace BridaNix.Data
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Data.Common;
	using Microsoft.ApplicationBlocks.Data;
	using System.Collections.Generic;
	using CoreLab.MySql;
	using MySqlParameter = CoreLab.MySql.MySqlParameter;

	using BridaNix.Data;


	/// <summary>
	/// This object represents the properties and methods of a TicketLink.
	/// </summary>



	[Serializable()]
	public class TicketLinkEntityBase : BridaNix.Data.EntityBase
	{


		public static string TableName
		{
			get
			{

				// SQL Server gets the dbo schema and bracket quoting, while MySQL gets the bare
				// prefixed name.
				if (DataLayerGenerator_Settings.IsSqlServer == true)
				{
					return "[dbo].[" + Constants.DBPrefix + "TicketLinks]";
				}
				else
				{
					return Constants.DBPrefix + "TicketLinks";
				}

			}
		}
		
		/// <summary>
		/// A key of zero means the row has not been stored yet, which matches the value Clear sets.
		/// </summary>
		public const int DBNOKEY = 0;
		
		
		#region Private Members

		/// <summary>
		/// A new instance starts as unsaved, so its first Save inserts a row. Load and FillRow set
		/// this to false.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected bool IsNewRow = true;
		/// <summary>
		/// Custom field names are looked up without regard to case, so "Extra" and "extra" refer to
		/// the same entry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected Dictionary<string,object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
		
		#endregion // Private Members

		
		/// <summary>
		/// This method retrieves the SQL column names for this table, optionally qualifying each
		/// column name with the provided table name.
		/// 
		/// You can use the return column names following a SELECT statement, or in an INSERT or UPDATE
		/// statement.
		/// 
		/// Example:
		/// cmMyCommand.CommandText = "SELECT " + [Namespace].ColumnNames("T") + 
		///    " FROM [Namespace] T WHERE ... ";
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			// The brackets are SQL Server quoting, so this column list suits SQL Server
			// statements.
			return string.Format("{0}[TicketLinkID],{0}[TicketID],{0}[TicketID_Secondary],{0}[ChatID]", 
				string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		
		public object GetCustomField(string fieldName)
		{
			object ret;

			// An unknown field name gives null instead of throwing.
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}				
		
		#region Public Properties

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _TicketLinkID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketLinkID = false;

		public int TicketLinkID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _TicketLinkID; }
			
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				// The flag is set only when the value really changes, and it is never reset here;
				// only ClearChangedFlags resets it. Setting the same value twice leaves the flag
				// as it was.
				if(value != this._TicketLinkID)
					this.changeFlag_TicketLinkID = true; 

				this._TicketLinkID = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _TicketID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID = false;

		public int TicketID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _TicketID; }
			
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				if(value != this._TicketID)
					this.changeFlag_TicketID = true; 

				this._TicketID = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _TicketID_Secondary;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_TicketID_Secondary = false;

		public int TicketID_Secondary
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _TicketID_Secondary; }
			
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				if(value != this._TicketID_Secondary)
					this.changeFlag_TicketID_Secondary = true; 

				this._TicketID_Secondary = value; 
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ChatID;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatID = false;

		public int ChatID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ChatID; }
			
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 
				if(value != this._ChatID)
					this.changeFlag_ChatID = true; 

				this._ChatID = value; 
			}
		}
		#endregion // Public Properties
		


		/// <summary>
		/// 
		/// This method sets all of the fields in this instance equal to their "empty" value.
		/// 
		/// All properties will be set to 0, and the IsNewRow property will be set to true.
		/// 
		/// </summary>
		public void Clear() 
		{		
			
		
			this.TicketLinkID = 0;
			
		
			this.TicketID = 0;
			
		
			this.TicketID_Secondary = 0;
			
		
			this.ChatID = 0;
			

			
			// Clear goes through the property setters, which mark fields as changed, so the flags
			// have to be reset afterwards for the instance to look like a fresh, unmodified row.
			this.ClearChangedFlags();	
			this.IsNewRow = true;
		}

		/// <summary>
		/// Clears the changed flags on all the properties, without changing their values.
		/// </summary>
		public void ClearChangedFlags() 
		{
			this.changeFlag_TicketLinkID = false;
			
			this.changeFlag_TicketID = false;
			
			this.changeFlag_TicketID_Secondary = false;
			
			this.changeFlag_ChatID = false;
			
		}
		
		protected static void FillMySQLParams(MySqlCommand cmd,
															 params MySqlParameter[] ps)
		{
			// A null params array adds nothing.
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		

		
		/// <summary>
		/// Delete the associated TicketLink row from the database.
		/// TicketLinkID field is required to be valid.
		/// </summary>
		protected static void Delete(int TicketLinkID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketLinkID=@ticketlinkid",
				new SqlParameter("@ticketlinkid", TicketLinkID_In));
		}

		/// <summary>
		/// This saves the entire row to the database.  If the IsNewRow property is true, the row will
		/// be inserted, otherwise, it will be updated.
		/// </summary>
		public virtual void Save()
		{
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

				// Changed flags are cleared after either save path runs. If the configured type is
				// neither SqlServer nor MySQLDirect, nothing is written but the flags are still
				// cleared.
				this.ClearChangedFlags();
			}
		}


		protected void Save_SQL()
		{
			
			if (this.IsNewRow)
			{
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,  "insert into " + TableName + " ([TicketID], [TicketID_Secondary], [ChatID]) values (@TicketID, @TicketID_Secondary, @ChatID);  select Scope_Identity() as TicketLinkID;" ,
					
						new SqlParameter("@TicketID", this.TicketID), this.TicketID_Secondary == 0 ? new SqlParameter("@TicketID_Secondary", DBNull.Value) : new SqlParameter("@TicketID_Secondary", this.TicketID_Secondary), this.ChatID == 0 ? new SqlParameter("@ChatID", DBNull.Value) : new SqlParameter("@ChatID", this.ChatID)
						))
				{
					reader.Read();
					this.TicketLinkID = int.Parse( reader["TicketLinkID"].ToString() );
				}
				
				// IsNewRow turns false only after the key has been read back, so a later Save on
				// the same instance runs the update branch keyed on that TicketLinkID instead of
				// inserting a second row.
				this.IsNewRow = false;
				
			}
			else
			{
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [TicketID]=@TicketID, [TicketID_Secondary]=@TicketID_Secondary, [ChatID]=@ChatID where [TicketLinkID] = @TicketLinkID" ,
				
					new SqlParameter("@TicketID", this.TicketID), this.TicketID_Secondary == 0 ? new SqlParameter("@TicketID_Secondary", DBNull.Value) : new SqlParameter("@TicketID_Secondary", this.TicketID_Secondary), this.ChatID == 0 ? new SqlParameter("@ChatID", DBNull.Value) : new SqlParameter("@ChatID", this.ChatID), 
					
					new SqlParameter("@TicketLinkID", this.TicketLinkID) );

			}
			

			
		}


		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand comm = null;
			try
			{
				
				if (this.IsNewRow)
				{
					// The insert and the read of InsertId happen inside one lock shared by all
					// saves, so no other save made through this lock can run between the insert
					// and the read of the new key.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();

						comm = new MySqlCommand("insert into " + TableName + " (TicketID, TicketID_Secondary, ChatID) values (@TicketID, @TicketID_Secondary, @ChatID)", conn);
						comm.CommandType = CommandType.Text;

						comm.Parameters.Add("@TicketID", this.TicketID);
						// Zero maps to NULL here just as it does on the SQL Server path, so a row
						// saved through either path reads back the same way.
						if (this.TicketID_Secondary == 0) comm.Parameters.Add("@TicketID_Secondary", DBNull.Value); else comm.Parameters.Add("@TicketID_Secondary", this.TicketID_Secondary);
						if (this.ChatID == 0) comm.Parameters.Add("@ChatID", DBNull.Value); else comm.Parameters.Add("@ChatID", this.ChatID);

						comm.ExecuteNonQuery();
						// InsertId belongs to this command's connection, so it must be read before
						// the connection is closed in the finally block.
						this.TicketLinkID = Convert.ToInt32(comm.InsertId);
					}

					
					this.IsNewRow = false;
					
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();

					comm = new MySqlCommand("update " + TableName + " set TicketID=@TicketID, TicketID_Secondary=@TicketID_Secondary, ChatID=@ChatID where TicketLinkID = @TicketLinkID", conn);
					comm.CommandType = CommandType.Text;

					// The parameters are added by name, so their order here does not need to match
					// their order in the statement.
					comm.Parameters.Add("@TicketLinkID", this.TicketLinkID);
					comm.Parameters.Add("@TicketID", this.TicketID);
					if (this.TicketID_Secondary == 0) comm.Parameters.Add("@TicketID_Secondary", DBNull.Value); else comm.Parameters.Add("@TicketID_Secondary", this.TicketID_Secondary);
					if (this.ChatID == 0) comm.Parameters.Add("@ChatID", DBNull.Value); else comm.Parameters.Add("@ChatID", this.ChatID);

					comm.ExecuteNonQuery();

				}
			

				
			}
			finally
			{
				if (comm != null)
				{
					comm.Dispose();
				}

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}


		

		
		/// <summary>
		/// Loads all of the properties of this instance with the TicketLinkID field, as specified in the parameter.
		/// </summary>
		/// <param name="TicketLinkID_In">Database TicketLinkID field to use to select with.</param>
		/// <returns>True if row found, false otherwise</returns>
		private bool Load(int TicketLinkID_In)
		{
			bool success = false;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					success = Load_SQL(TicketLinkID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					success = Load_MySQLDirect(TicketLinkID_In);
				}
			}
			
			this.ClearChangedFlags();
			return success;
		}


		private bool Load_SQL(int TicketLinkID_In)
		{
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
				"select * from " + TableName + " where [TicketLinkID] = @TicketLinkID",
				
					new SqlParameter("@TicketLinkID", TicketLinkID_In))
				)
			{

				if (!reader.Read()) return false;

				// Clear runs only once a row has been found, so a failed load leaves the
				// instance's current values as they were.
				this.Clear();
				this.FillRow(reader);
			}

			return true;

		}

		private bool Load_MySQLDirect(int TicketLinkID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand comm = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				comm = new MySqlCommand("select * from " + TableName + " where TicketLinkID = @TicketLinkID", conn);
				comm.CommandType = CommandType.Text;

				
				FillMySQLParams(comm,
					new MySqlParameter("@TicketLinkID", TicketLinkID_In)
				);
				
				reader = comm.ExecuteReader();
				// Returning from inside the try still runs the finally block, so the reader,
				// command and connection are closed on a miss as well.
				if (reader == null || reader.Read() == false) return false;
				this.Clear();
				this.FillRow(reader);

			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}

				if (comm != null)
				{
					comm.Dispose();
				}

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}


			return true;
		}

		
		/// <summary>
		/// Returns a populated instance of the TicketLink with the TicketLinkID field, as specified in the parameter.
		/// </summary>
		/// <param name="TicketLinkID_In">Database TicketLinkID field to use to select with.</param>
		/// <returns>Matching TicketLink, or null if not found.</returns>
		public static TicketLinkEntity Get(int TicketLinkID_In)
		{
			TicketLinkEntity rtn = new TicketLinkEntity();
			
			if (!rtn.Load( TicketLinkID_In)) 
			{	
				rtn = null;
			}
			
			return rtn;			

		}
		
		public static TicketLinkEntity GetByTicketLinkID(int TicketLinkID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where TicketLinkID = @id", new SqlParameter("@id", TicketLinkID_In));
		}
		

		

		/// <summary>
		/// This method fills the properties of this instance with data from the current row of the Data Reader.
		/// 
		/// This method is used when you select specific columns for better performance.
		/// 
		/// This method is used internally by the class, mostly, but can be used externally if you find some
		/// reason to not use any of these provided Query methods, and instead use execute stored procedure
		/// methods generated by the library.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object valread;
			// MySQL can hand back column types other than Int32, such as unsigned or 64-bit
			// values, so Convert.ToInt32 is used there. The SQL Server branch casts directly and
			// expects the primary key and TicketID columns to be non-null ints.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				valread = reader["TicketLinkID"];
				if (valread == DBNull.Value) this.TicketLinkID = 0;
				else this.TicketLinkID = Convert.ToInt32(valread);
				
				valread = reader["TicketID"];
				if (valread == DBNull.Value) this.TicketID = 0;
				else this.TicketID = Convert.ToInt32(valread);
				
				valread = reader["TicketID_Secondary"];
				if (valread == DBNull.Value) this.TicketID_Secondary = 0;
				else this.TicketID_Secondary = Convert.ToInt32(valread);
				
				valread = reader["ChatID"];
				if (valread == DBNull.Value) this.ChatID = 0;
				else this.ChatID = Convert.ToInt32(valread);
				

			}
			else
			{
				this.TicketLinkID = (int)reader["TicketLinkID"];
				
				this.TicketID = (int)reader["TicketID"];
				
				valread = reader["TicketID_Secondary"];
					if (valread == DBNull.Value) this.TicketID_Secondary = 0;
					else this.TicketID_Secondary = (int)valread;
				
				valread = reader["ChatID"];
					if (valread == DBNull.Value) this.ChatID = 0;
					else this.ChatID = (int)valread;
				
			}
			
			// A filled row counts as already stored, so a later Save updates it instead of
			// inserting it again.
			this.IsNewRow = false;
			ClearChangedFlags();
		}
		
		public static List<TicketLinkEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketLinkEntity> ret;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					ret = GetListFromQuery_MySQLDirect(query, new string[] {}, parameters);
				}
				else
				{
					ret = GetListFromQuery_SQL(query, new string[] {}, parameters);
				}
			}

			return ret;
		}

		
		public static List<TicketLinkEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketLinkEntity> rtn = new List<TicketLinkEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					TicketLinkEntity entity = new TicketLinkEntity();
					entity.FillRow(reader);

					foreach (string extra in extras)
					{
						// Every extra column name must be present in the query's result set,
						// because the reader indexer is read for each one on every row.
						entity.htExtras[extra] = reader[extra];
					}

					rtn.Add(entity);
				}
			}
			return rtn;
		}

		public static List<TicketLinkEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketLinkEntity> rtn = new List<TicketLinkEntity>();
			// The parameters come in as SqlParameter and are converted, together with the query
			// text, into a form that the MySQL command accepts.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand comm = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				comm = new MySqlCommand(converted.query, conn);
				comm.CommandType = CommandType.Text;
				FillMySQLParams(comm, converted.parameters);

				reader = comm.ExecuteReader();
				while (reader.Read())
				{
					TicketLinkEntity entity = new TicketLinkEntity();
					entity.FillRow(reader);

					foreach (string extra in extras)
					{
						entity.htExtras[extra] = reader[extra];
					}

					rtn.Add(entity);
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}

				if (comm != null)
				{
					comm.Dispose();
				}

				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

			return rtn;
		}

		public static List<TicketLinkEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					return GetListFromQuery_MySQLDirect(query, extras, parameters);
				}

				return GetListFromQuery_SQL(query, extras, parameters);
			}
		}
		

		

		/// <summary>
		/// Gets a TicketLink object from the database.  This could return null if no
		/// record matches the results from the query. If the query returns more than one result,
		/// only the first will be provided.
		/// </summary>
		/// <param name="query">The query with parameters</param>
		/// <param name="parameters">Parameters for the db command</param>
		/// <returns>instance of the object, or null if it doesn't exist</returns>
		public static TicketLinkEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketLinkEntity> items = new List<TicketLinkEntity>();
			using (new DataLayerImpersonate())
			{ 
				// Any database type other than the two listed leaves the list empty, so the method
				// returns null.
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						items = GetListFromQuery_SQL(query, new string[] { }, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						items = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
						break;
				}
			}
			// When several rows match, only the first is kept, and which one that is depends on
			// the query's own ordering.
			if (items.Count == 0) return null;
			return items[0];
		}
		

		
		/// <summary>
		/// Returns a typed list of TicketLink objects which make up the TicketLink table.
		/// </summary>
		/// <returns>A typed list of TicketLink objects.</returns>
		public static List<TicketLinkEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// Returns a typed list of TicketLink objects which make up the TicketLink table.
		/// </summary>
		/// <returns>A typed list of TicketLink objects.</returns>
		public static List<TicketLinkEntity> GetAll(string orderby)
		{
			string orderByClause = "";
			if( !string.IsNullOrEmpty(orderby))
			{
				orderByClause = " order by " + orderby;
			}

			return GetListFromQuery("select * from " + TableName + orderByClause );
		}
		

		/// <summary>
		/// Gets a dictionary of all of the records in the TicketLink table.  Do not use this
		/// method if the database is too large to get all data at one time - use
		/// GetListByRange instead.  Do not use orderby if using this method - it will have no
		/// effect.
		/// </summary>
		/// <remarks>
		/// Dictionary key values are the primary key values (only) to each matching record.
		/// </remarks>
		/// <returns>A Dictionary with TicketLink objects in it</returns>
		public static Dictionary<int, TicketLinkEntity> GetDictionary()
		{
			Dictionary<int, TicketLinkEntity> rtn = new Dictionary<int,TicketLinkEntity>();
			List<TicketLinkEntity> items = GetAll();
			foreach (TicketLinkEntity item in items)
			{
				// only get primary key here.
				rtn[item.TicketLinkID] = item;
			}

			return rtn;
		}

		
		

		/// <summary>
		/// Returns a typed list of TicketLink objects which are represented by the range of
		/// data in the TicketLink table.  This method will get the items based on the
		/// skip (pageindex), take (pagesize), orderby, and where parameters.
		/// </summary>
		/// <param name="pageindex">Zero-based index into the results of the query to get records</param>
		/// <param name="pagesize">Number of records to get</param>
		/// <param name="select">Comma-separated string of column names to get from the query</param>
		/// <param name="from">From string (which tables to select from).  All tables must be schema-prefixed</param>
		/// <param name="orderby">Order By clause to include. This is required.</param>
		/// <param name="where">Optional where clause to include</param>
		/// <param name="totalItems">Outputs total number of items from the query</param>
		/// <param name="parms">Params for the SqlCommand</param>
		/// <returns>List of items specified</returns>
		public static List<TicketLinkEntity> GetListByPage(int pageindex, int pagesize,
			string select, string from, string orderby, string where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			// The page index is zero-based, so pageindex 2 with pagesize 25 skips 50 rows and
			// takes the next 25.
			return GetListByRange(pageindex * pagesize, pagesize, select,
				from, orderby, where, out totalItems, parms);
		}
		
		public static List<TicketLinkEntity> GetListByRange(int skip, int take,
			string select, string from, string orderby, string @where, out int totalItems, params System.Data.SqlClient.SqlParameter[] parms)
		{
			totalItems = 0;
			if (string.IsNullOrEmpty(orderby)) { throw new ArgumentException("orderby is required"); }

			// The parameter list is copied once and turned into an array for each command, so the
			// count query and the page query are built from the same values. A null parms array
			// throws here.
			List<System.Data.SqlClient.SqlParameter> parameters = new List<System.Data.SqlClient.SqlParameter>(parms);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(@where)) { sb.AppendFormat("where {0} ", @where); }

			// An empty result from ConvertToRangedQuery means the database could not page on its
			// own. The code then falls back to loading every matching row and slicing the list in
			// memory.
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(query))
			{
				sb.Length = 0;

				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(@where)) { sb.AppendFormat("where {0} ", @where); }
				// The count uses the same from and where text as the page query, so totalItems
				// reflects the whole filtered set rather than the page that comes back.
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());

				return GetListFromQuery(query, parameters.ToArray());
			}
			
			
			sb.Length = 0;

			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(@where)) { sb.AppendFormat("where {0} ", @where); }
			if (!string.IsNullOrEmpty(orderby)) { sb.AppendFormat("order by {0} ", orderby); }
			
			
			List<TicketLinkEntity> rtn = new List<TicketLinkEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));
			int min = skip;
			// When skip is at or past the end, an empty list comes back and totalItems stays 0
			// instead of holding the real row count.
			if (min >= rtn.Count)
			{
				return new List<TicketLinkEntity>();
			}

			// The amount is clamped to the rows that are left. For example, 30 rows with skip 25
			// and take 10 gives 5 items.
			int takeAmount = Math.Min(take, rtn.Count - min);

			List<TicketLinkEntity> finalRtn = new List<TicketLinkEntity>();
			finalRtn.AddRange(rtn.GetRange(min, takeAmount));

			totalItems = rtn.Count;
			return finalRtn;
		}
		

		

		
		/// <summary>
		/// Gets a List of all of the records in the TicketLink table
		/// which match the ChatID field as specified in the parameter ChatID_In.
		/// </summary>
		/// <param name="ChatID_In">Database ChatID field to use to select by</param>
		/// <returns>Strongly-typed list of TicketLink items.</returns>
		public static List<TicketLinkEntity> GetByChatID(int ChatID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where ChatID = @id", new SqlParameter("@id", ChatID_In));

		}

		/// <summary>
		/// Gets a List of all of the records in the TicketLink table
		/// which match the ChatID field as specified in the parameter ChatID_In.
		/// </summary>
		/// <param name="ChatID_In">Database ChatID field to use to select by</param>
		/// <returns>Strongly-typed list of TicketLink items.</returns>
		public static List<TicketLinkEntity> GetByChatID(int ChatID_In, string orderBy)
		{
			// orderBy is pasted into the statement text as it is and must be a valid order-by
			// expression. Null or empty leaves a bare "order by" in the query.
			return GetListFromQuery("select * from " + TableName + " where ChatID = @id order by " + orderBy, new SqlParameter("@id", ChatID_In));

		}
		

		/// <summary>
		/// Gets a List of all of the records in the TicketLink table
		/// which match the TicketID field as specified in the parameter TicketID_In.
		/// </summary>
		/// <param name="TicketID_In">Database TicketID field to use to select by</param>
		/// <returns>Strongly-typed list of TicketLink items.</returns>
		public static List<TicketLinkEntity> GetByTicketID(int TicketID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));

		}

		/// <summary>
		/// Gets a List of all of the records in the TicketLink table
		/// which match the TicketID field as specified in the parameter TicketID_In.
		/// </summary>
		/// <param name="TicketID_In">Database TicketID field to use to select by</param>
		/// <returns>Strongly-typed list of TicketLink items.</returns>
		public static List<TicketLinkEntity> GetByTicketID(int TicketID_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));

		}
		

		/// <summary>
		/// Gets a List of all of the records in the TicketLink table
		/// which match the TicketID_Secondary field as specified in the parameter TicketID_Secondary_In.
		/// </summary>
		/// <param name="TicketID_Secondary_In">Database TicketID_Secondary field to use to select by</param>
		/// <returns>Strongly-typed list of TicketLink items.</returns>
		public static List<TicketLinkEntity> GetByTicketID_Secondary(int TicketID_Secondary_In)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID_Secondary = @id", new SqlParameter("@id", TicketID_Secondary_In));

		}

		/// <summary>
		/// Gets a List of all of the records in the TicketLink table
		/// which match the TicketID_Secondary field as specified in the parameter TicketID_Secondary_In.
		/// </summary>
		/// <param name="TicketID_Secondary_In">Database TicketID_Secondary field to use to select by</param>
		/// <returns>Strongly-typed list of TicketLink items.</returns>
		public static List<TicketLinkEntity> GetByTicketID_Secondary(int TicketID_Secondary_In, string orderBy)
		{
			return GetListFromQuery("select * from " + TableName + " where TicketID_Secondary = @id order by " + orderBy, new SqlParameter("@id", TicketID_Secondary_In));

		}		

	}
	
			
}
