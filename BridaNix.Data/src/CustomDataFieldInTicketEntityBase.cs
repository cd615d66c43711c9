/*
 * Maps rows of the custom-data-fields-in-tickets table, keyed by TicketID plus CustomFieldID, onto
 * an entity and back. It works with SQL Server or MySQL, chosen at runtime through
 * DataLayerGenerator_Settings. Property setters raise change flags, and IsNewRow decides whether
 * Save inserts or updates; FillRow, Load and Clear reset both. Static queries funnel through the
 * GetListFromQuery variants, which pick the back end's reader path, build one entity per row via
 * FillRow and can copy extra columns into htExtras. Paging uses
 * DataLayerShortcut.ConvertToRangedQuery when it yields a query, and otherwise slices a full
 * ordered result in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;

namespace BridaNix.Data
{
	/// <summary>
	/// This class is the EntityBase class for the CustomDataFieldInTicket table.
	/// </summary>
	[System.SerializableAttribute()]
	public class CustomDataFieldInTicketEntityBase : EntityBase {
		
		//data field variables
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _TicketID;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_TicketID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CustomFieldID;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomFieldID;
		/// <summary>
		/// Stays true until a row is loaded or saved; Save reads it to choose between insert and
		/// update.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DataContent = string.Empty;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DataContent;
		
		//db
		/// <summary>
		/// The name of the CustomDataFieldInTicket table in the database
		/// </summary>
		public static string TableName {
			get {
					// SQL Server gets a schema-qualified, bracketed name; any other back end gets
					// the bare prefixed name.
					if(DataLayerGenerator_Settings.IsSqlServer) return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsInTickets]";
				return Constants.DBPrefix + "CustomDataFieldsInTickets";
			}
		}

		public const int DBNOKEY = 0;
    

		#region Public Properties
		public int TicketID {
			[System.Diagnostics.DebuggerStepThrough()]
            get { return _TicketID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if(value != _TicketID) changeFlag_TicketID = true; _TicketID = value; }
		}

		public int CustomFieldID {
			[System.Diagnostics.DebuggerStepThrough()]
            get { return _CustomFieldID; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if(value != _CustomFieldID) changeFlag_CustomFieldID = true; _CustomFieldID = value; }
		}

		public string DataContent {
			[System.Diagnostics.DebuggerStepThrough()]
            get { return _DataContent; }
			[System.Diagnostics.DebuggerStepThrough()]
			set { if(!changeFlag_DataContent && value != _DataContent) changeFlag_DataContent = true; _DataContent = value; }
		}
		#endregion
	
		#region Methods
			
		/// <summary>
		/// Gets a string that contains column names for the CustomDataFieldInTickets table, in the form {0}Field1, {0}Field2, {0}Field3, {0}Field4 ...
		/// 
		/// This function is used so that we can enforce the order of columns in base insert, update and select methods (because <c>Select * from ...</c> style queries and <c>Insert</c> queries without fieldnames are very bad practice)
		/// 
		/// Note: the placeholder is referred to as {0}, so that any querytext you add to the returned text must use <c>String.Format</c> to fill in the placeholder
		/// </summary>
		/// <param name="tableNameToUse">Leave null or empty if you have no need to prepend a tablename</param>
		public static string GetColumnNames(string tableNameToUse) {
			// Example: GetColumnNames("T") gives "T.[TicketID],T.[CustomFieldID],T.[DataContent]",
			// and null or "" gives the same list without a prefix; the square brackets are SQL
			// Server identifier quoting.
			return string.Format("{0}" + "[TicketID]," + "{0}" + "[CustomFieldID]," + "{0}" + "[DataContent]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
		#endregion
		#region custom lib additions for extending the generated methods
		/// <summary>
		/// this function can be used to store custom extended fields that aren't regularly
		/// queried but need to be debugged from time to time
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object ret;
			// TryGetValue leaves ret null when the key is absent, so an unknown field returns null
			// instead of throwing; lookups ignore case because htExtras uses OrdinalIgnoreCase.
			htExtras.TryGetValue(fieldName, out ret);
			return ret;
		}
		
		/// <summary>
		/// this function can be used to fill a dictionary of non essential fields
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer overwrites an existing key instead of throwing on duplicates.
			htExtras[fieldName] = fieldValue;
		}
		
		#endregion
		#region Virtual Methods
		
		/// <summary>
		/// Clears all data from the CustomDataFieldInTicket object.
		/// </summary>
		public void Clear() {
						// These setters may raise change flags, so ClearChangedFlags must come
						// afterwards; IsNewRow set to true makes the next Save insert.
						TicketID = 0;
			CustomFieldID = 0;
			DataContent = string.Empty;

			ClearChangedFlags();
			IsNewRow = true;
		}
		
		public void ClearChangedFlags()
		{
			changeFlag_TicketID = false;
			changeFlag_CustomFieldID = false;
			changeFlag_DataContent = false;

		}
		
		#endregion
		#region Data Layer methods
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array simply adds nothing to the command.
			if (ps == null)
				return;
			
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		
		protected static void Delete(int TicketID_In, int CustomFieldID_In){
		// Matches on both key columns, so at most one row per ticket and field is removed.
		DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID=@ticketid and CustomFieldID=@customfieldid",
		new SqlParameter("@ticketid",TicketID_In), new SqlParameter("@customfieldid",CustomFieldID_In));
		}
		

		/// <summary>
		/// Performs an insert or update of the row in the CustomDataFieldInTicket table, depending on if the row is new.
		/// </summary>
		public virtual void Save() {
		// The database work runs inside a DataLayerImpersonate scope that is disposed when the
		// save finishes; a database type other than the two cases saves nothing.
		using (new DataLayerImpersonate()) {
		switch (DataLayerGenerator_Settings.type) {
		case DataLayerGenerator_DatabaseType.SqlServer:
		Save_SQL();
		break;

		case DataLayerGenerator_DatabaseType.MySQLDirect:
		Save_MySQLDirect();
		break;
		}}
		// Flags are cleared after any successful save, whichever back end ran.
		ClearChangedFlags();
		}

		protected void Save_SQL() {
		if(IsNewRow) {
		// The insert is sent through ExecuteReader; the reader is read once and disposed only to
		// release the command.
		SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
		System.Data.CommandType.Text,
		"insert into " + TableName + "(" + GetColumnNames(string.Empty) + ") values " +
		"(@TicketID," + "@CustomFieldID," + "@DataContent)",
		new SqlParameter("@TicketID",TicketID),
		new SqlParameter("@CustomFieldID",CustomFieldID),
		new SqlParameter("@DataContent",DataContent));
		try {
		reader.Read();} finally {if (reader != null) reader.Dispose();}
		// Only after a successful insert does the entity switch to update mode for later saves.
		IsNewRow = false;
		}
		else {
		SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING,
		System.Data.CommandType.Text,
		"update " + TableName + " set " +
		"[DataContent]=@DataContent " + "where " + "[TicketID] = @TicketID and " + "[CustomFieldID] = @CustomFieldID",
		new SqlParameter("@TicketID",TicketID),
		new SqlParameter("@CustomFieldID",CustomFieldID),
		new SqlParameter("@DataContent",DataContent));
		}
		}

		protected void Save_MySQLDirect() {
        MySqlConnection conn = null;
		MySqlCommand cmd = null;
		try {
		if(IsNewRow) 
		{
			// Inserts are serialized across threads on the shared ensureNoOtherSaves lock object,
			// while the update branch below runs without it.
			lock(DataLayerGenerator_Settings.ensureNoOtherSaves) {
			conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			conn.Open();
			
			cmd = new MySqlCommand("insert into " + TableName + " (TicketID, CustomFieldID, DataContent) values " +
			"(@TicketID, " + "@CustomFieldID, " + "@DataContent)",conn);
			cmd.CommandType = System.Data.CommandType.Text;
						cmd.Parameters.Add("@TicketID",TicketID);
            cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
			cmd.Parameters.Add("@DataContent",DataContent);
			cmd.ExecuteNonQuery();
			}
			// This is reached only if ExecuteNonQuery did not throw, so a failed insert leaves the
			// entity marked as new.
			IsNewRow = false;
		} 
		else 
		{
			conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			conn.Open();
			
            cmd = new MySqlCommand("update " + TableName + " set " + "DataContent=@DataContent " + "where " + "TicketID = @TicketID and " + "CustomFieldID = @CustomFieldID", conn);
			cmd.CommandType = System.Data.CommandType.Text;
						cmd.Parameters.Add("@TicketID",TicketID);
            cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
			cmd.Parameters.Add("@DataContent",DataContent);
			cmd.ExecuteNonQuery();
			}
		} finally {
		// The command is disposed before the connection is closed, and each is guarded because an
		// exception may have left either of them null.
		if (cmd != null)
		cmd.Dispose();
		if (conn != null)
		{
		conn.Close();
		conn.Dispose();
		}}}

		/// <summary>
		/// Loads a CustomDataFieldInTicket object from the database, based on its Primary Keys.
		/// 
		/// Returns whether or not the row was successfully loaded from the database.
		/// </summary>
		private bool Load(int TicketID_In, int CustomFieldID_In) {
			// Stays false when the configured type matches neither case, which makes Get return
			// null.
			bool ret = false;
			using (new DataLayerImpersonate()) {
			switch (DataLayerGenerator_Settings.type) {
			case DataLayerGenerator_DatabaseType.SqlServer:
			ret = Load_SQL(TicketID_In, CustomFieldID_In);
			break;

			case DataLayerGenerator_DatabaseType.MySQLDirect:
			ret = Load_MySQLDirect(TicketID_In, CustomFieldID_In);
			break;
			}}

		// Flags are cleared whether or not a row was found.
		ClearChangedFlags();
		return ret;
		}

		private bool Load_SQL(int TicketID_In, int CustomFieldID_In) {
		SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,System.Data.CommandType.Text, 
		"select * from " + TableName + " where " +
		"[TicketID] = @TicketID and " + "[CustomFieldID] = @CustomFieldID",
		new SqlParameter("@TicketID",TicketID_In),
		new SqlParameter("@CustomFieldID",CustomFieldID_In));
		try {
		// When no row matches, the method returns before Clear, so the entity's current values are
		// left untouched.
		if (!reader.Read())
		return false;
		// Clear resets any previous state first; FillRow then copies the columns and marks the row
		// as existing.
		Clear();
		FillRow(reader);}
		 finally {if (reader != null) reader.Dispose();}
		return true;
		}

		private bool Load_MySQLDirect(int TicketID_In, int CustomFieldID_In) {
        MySqlConnection conn = null;
		MySqlCommand cmd = null;
		MySqlDataReader reader = null;

		try {
		conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
		conn.Open();
		
        cmd = new MySqlCommand("select * from " + TableName + " where " + "TicketID = @TicketID and " + "CustomFieldID = @CustomFieldID", conn);
		cmd.CommandType = System.Data.CommandType.Text;
		FillMySQLParams(cmd, new MySqlParameter("@TicketID",TicketID_In),new MySqlParameter("@CustomFieldID",CustomFieldID_In));
		reader = cmd.ExecuteReader();
		// A null reader or an empty result both count as "not found".
		if (reader == null || !reader.Read())
		return false;
		Clear();
		FillRow(reader);}
		 finally {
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
		}}
		return true;
					}

		/// <summary>
		/// Factory method that loads a CustomDataFieldInTicket object from the database, based on its Primary Keys.
		/// </summary>
		public static CustomDataFieldInTicketEntity Get(int TicketID_In, int CustomFieldID_In) {
			CustomDataFieldInTicketEntity temp = new CustomDataFieldInTicketEntity();
			// The factory returns null on a miss, so callers must check before use.
			if (!temp.Load(TicketID_In, CustomFieldID_In))
				temp = null; //factory returns null if not found

			return temp;
		}

		/// <summary>
		/// Fills the fields of this CustomDataFieldInTicket object from a SqlDataReader.
		/// </summary>
		public void FillRow (IDataReader reader) {
		// The MySQL path converts every column and maps DBNull to 0 or an empty string, while the
		// SQL Server path below casts directly and expects non-null values of exactly those types.
		if (DataLayerGenerator_Settings.IsMySQLDirect) {
		object o;
		o = reader["TicketID"];
		if (o == System.DBNull.Value)
		TicketID = 0;
		else
		TicketID = Convert.ToInt32(o);
		o = reader["CustomFieldID"];
		if (o == System.DBNull.Value)
		CustomFieldID = 0;
		else
		CustomFieldID = Convert.ToInt32(o);
		o = reader["DataContent"];
		if (o == System.DBNull.Value)
		DataContent = string.Empty;
		else
		DataContent = (o.ToString());
		} else {
		TicketID=(int)reader["TicketID"];
		CustomFieldID=(int)reader["CustomFieldID"];
		DataContent=(string)reader["DataContent"];}
		// Marks the entity as existing so a later Save issues an update rather than an insert.
		IsNewRow = false;
		ClearChangedFlags();
		}

		public static List<CustomDataFieldInTicketEntity> GetListFromQuery(string query, params SqlParameter[] parameters) {
		List<CustomDataFieldInTicketEntity> coll;
		using (new DataLayerImpersonate()) {
		if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
		// Passes no extra column names, so htExtras stays empty for these results.
		coll = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
		} else {
		coll = GetListFromQuery_SQL(query, new string[]{}, parameters);
		}}
		return coll;
		}

		public static List<CustomDataFieldInTicketEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters) {
		List<CustomDataFieldInTicketEntity> coll = new List<CustomDataFieldInTicketEntity>();
		using(SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) {
		while (reader.Read()) {
		CustomDataFieldInTicketEntity c = new CustomDataFieldInTicketEntity();
		c.FillRow(reader);
		// Each extra name must be a column of the result set; the raw value, DBNull included, is
		// stored without conversion.
		foreach (string extra in extras)
		c.htExtras[extra] = reader[extra];
		coll.Add(c);
		}}
		return coll;
		}

		public static List<CustomDataFieldInTicketEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters) 
		{
			List<CustomDataFieldInTicketEntity> coll = new List<CustomDataFieldInTicketEntity>();
			
			// The conversion returns the query text and parameters that the MySQL command below
			// actually runs, in place of the caller's SqlParameters.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;

			try {
			conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			conn.Open();
			
			cmd = new MySqlCommand(convData.query, conn);
			cmd.CommandType = System.Data.CommandType.Text;
			FillMySQLParams(cmd,convData.parameters);
			
			reader = cmd.ExecuteReader();
			
			while (reader.Read()) 
			{
				CustomDataFieldInTicketEntity c = new CustomDataFieldInTicketEntity();
				c.FillRow(reader);
				foreach (string extra in extras)
					c.htExtras[extra] = reader[extra];
				coll.Add(c);
			}
			} finally {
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
			}}
			return coll;
		}
		public static List<CustomDataFieldInTicketEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters) {
		List<CustomDataFieldInTicketEntity> coll;
		using (new DataLayerImpersonate()) {
		// Any type other than MySQLDirect falls through to the SQL Server path.
		switch (DataLayerGenerator_Settings.type) {
		case DataLayerGenerator_DatabaseType.MySQLDirect:
		coll = GetListFromQuery_MySQLDirect(query,extras, parameters);
		break;

		default:
		coll = GetListFromQuery_SQL(query, extras, parameters);break;}}
		return coll;
		}
		
		public static CustomDataFieldInTicketEntity GetItemFromQuery(string query, params SqlParameter[] parameters) {
		List<CustomDataFieldInTicketEntity> coll = new List<CustomDataFieldInTicketEntity>();
		using (new DataLayerImpersonate()) {
		// An unrecognized database type leaves coll empty and the method returns null; otherwise
		// every row is read but only the first is returned.
		switch (DataLayerGenerator_Settings.type) {
        case DataLayerGenerator_DatabaseType.SqlServer:
            coll = GetListFromQuery_SQL(query, new string[] { }, parameters);
		break;

        case DataLayerGenerator_DatabaseType.MySQLDirect:
            coll = GetListFromQuery_MySQLDirect(query, new string[] { }, parameters);
		break;
		}}
		if (coll.Count == 0)
		return null;

		return coll[0];
		}

		public static List<CustomDataFieldInTicketEntity> GetAll() {
		return GetAll(null);
		}
		public static List<CustomDataFieldInTicketEntity> GetAll(string orderby) {
		string sqlorderby = "";
		// The orderby text is appended verbatim, and null or empty means no ordering.
		if (!string.IsNullOrEmpty(orderby))
		sqlorderby = " order by " + orderby;
		return GetListFromQuery("select * from " + TableName + sqlorderby);
		}

		public static List<CustomDataFieldInTicketEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
			// Example: pageindex 2 with pagesize 10 skips 20 rows, so it returns items 20 to 29.
			int skip = pageindex * pagesize;
			return GetListByRange(skip, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<CustomDataFieldInTicketEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
			totalItems = 0;
			// An ordering is required because both the ranged query and the in-memory slice depend
			// on a stable row order.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> lst = new List<SqlParameter>(parms);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);

			// A non-empty ranged query means the database does the paging, and the total comes
			// from a separate count query.
			string ranged = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);

			if (!string.IsNullOrEmpty(ranged)) {
				sb.Length = 0;
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
					// The count reuses the same where clause and parameters, so totalItems
					// reflects all matching rows, not just one page.
					totalItems = Convert.ToInt32(DataLayerShortcut.ExecuteScalar(sb.ToString(), lst.ToArray()));

				return GetListFromQuery(ranged, lst.ToArray());
			}

			// Fallback path: fetch every matching row in order and slice it here.
			sb.Length = 0;
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			if (!string.IsNullOrEmpty(orderby))
				sb.AppendFormat("order by {0} ", orderby);

			List<CustomDataFieldInTicketEntity> list = new List<CustomDataFieldInTicketEntity>(GetListFromQuery(sb.ToString(), lst.ToArray()));
			int start = skip;

			// start record is higher than retrieved record count, return empty list and stop
			if (start >= list.Count)
				return new List<CustomDataFieldInTicketEntity>();


			// Example: 25 rows, skip 20 and take 10 give min(10, 5) = 5, so rows 20 to 24 are
			// returned and totalItems is 25.
			int count = Math.Min(take, list.Count - start);
			List<CustomDataFieldInTicketEntity> results = new List<CustomDataFieldInTicketEntity>();
			results.AddRange(list.GetRange(start, count));
			totalItems = list.Count;
			return results;
		}
		
		
		public static List<CustomDataFieldInTicketEntity> GetByCustomFieldID(int CustomFieldID_In) {
		// Returns every ticket row for this custom field, or an empty list if none exist.
		return GetListFromQuery("select * from " + TableName + " where " +
			"CustomFieldID = @id", 
			new SqlParameter ("@id",CustomFieldID_In));
		}

		public static List<CustomDataFieldInTicketEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy) {
		return GetListFromQuery("select * from " + TableName + " where " +
			"CustomFieldID = @id" + " order by " + orderBy,
			new SqlParameter ("@id",CustomFieldID_In));
		}

		public static List<CustomDataFieldInTicketEntity> GetByTicketID(int TicketID_In) {
		// Returns all custom field values stored for one ticket.
		return GetListFromQuery("select * from " + TableName + " where " +
			"TicketID = @id", 
			new SqlParameter ("@id",TicketID_In));
		}

		public static List<CustomDataFieldInTicketEntity> GetByTicketID(int TicketID_In, string orderBy) {
		return GetListFromQuery("select * from " + TableName + " where " +
			"TicketID = @id" + " order by " + orderBy,
			new SqlParameter ("@id",TicketID_In));
		}
		
		#endregion
	}
}
