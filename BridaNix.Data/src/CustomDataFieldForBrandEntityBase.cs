/*
 * Maps rows of a table keyed by the pair BrandID and CustomFieldID onto entity objects, and reads
 * and writes them on SQL Server or MySQL, chosen at run time from
 * DataLayerGenerator_Settings.type. Save and Load each run inside a DataLayerImpersonate scope and
 * hand off to a per-database method that builds its own connection and command. IsNewRow decides
 * whether Save inserts or updates, and the per-column change flags are raised by the setters and
 * reset after saves and loads. The query helpers build each entity through FillRow and can copy
 * extra result columns into a case-insensitive dictionary read back through GetCustomField.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;

namespace BridaNix.Data {

	/// <summary>
	/// An object representation of the '{2}CustomDataFieldsForBrands' table.
	/// </summary>
	[Serializable()]
	public class CustomDataFieldForBrandEntityBase : EntityBase 	{

		public const Int32 DBNOKEY = 0;
		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed as [dbo].[prefix +
		/// CustomDataFieldsForBrands]; on any other database it is the bare prefixed name, with no
		/// brackets.
		/// </summary>
		public static string TableName {
			get {
				if (DataLayerGenerator_Settings.IsSqlServer) {
					return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsForBrands]";
				}
				else {
					return Constants.DBPrefix + "CustomDataFieldsForBrands";
				}
			}
		}
		
		#region " Members "

		/// <summary>
		/// Starts true and becomes false once FillRow runs or an insert completes; both save paths
		/// read it to choose between insert and update, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		/// <summary>
		/// Keys compare case-insensitively, so "Total" and "total" refer to the same entry; it is
		/// filled by AddCustomField and by the list queries from their extras column names.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _BrandID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_BrandID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _CustomFieldID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_CustomFieldID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _DataContent = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_DataContent;

		#endregion

		#region " Public Properties "

		public Int32 BrandID { 
			[DebuggerStepThrough]
			get {
				return _BrandID;
			}
			[DebuggerStepThrough]
			set {
				// The flag is raised only when the value actually differs, and nothing here lowers
				// it, so setting the original value back leaves it raised until ClearChangedFlags
				// runs.
				if (value != _BrandID) 
				{
					changeFlag_BrandID = true;
				}
				_BrandID = value; 
			} 
		}
		
		public Int32 CustomFieldID { 
			[DebuggerStepThrough]
			get {
				return _CustomFieldID;
			}
			[DebuggerStepThrough]
			set {
				if (value != _CustomFieldID) 
				{
					changeFlag_CustomFieldID = true;
				}
				_CustomFieldID = value; 
			} 
		}
		
		public String DataContent { 
			[DebuggerStepThrough]
			get {
				return _DataContent;
			}
			[DebuggerStepThrough]
			set {
				// The extra test on the flag only skips the string comparison once the flag is
				// already raised; the outcome matches the other setters.
				if (changeFlag_DataContent == false && value != _DataContent) 
				{
					changeFlag_DataContent = true;
				}
				_DataContent = value; 
			} 
		}
		
		#endregion

		/// <summary>
		/// Will return the list of columns to be used in a select statement, allowing for a specific table to be specified.
		/// <para>Example:</para>
		/// <para>'select {GetColumnNames("table")} from table'</para>
		/// <para>will return</para>
		/// <para>'select table.[Column1], table.[Column2]' etc.</para>
		/// </summary>
		/// <param name="tableNameToUse">The table name to be appended before each column.</param>
		public static String GetColumnNames(String tableNameToUse)
		{
			// GetColumnNames("t") gives "t.[BrandID],t.[CustomFieldID],t.[DataContent]", while
			// null or "" gives "[BrandID],[CustomFieldID],[DataContent]" with no prefix.
			return string.Format("{0}[BrandID],{0}[CustomFieldID],{0}[DataContent]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		public object GetCustomField(string fieldName)
		{
			object val;
			// TryGetValue leaves val null when the key is absent, so a missing field and a field
			// stored as null both return null.
			htExtras.TryGetValue(fieldName, out val);
			return val;
		}

		public void AddCustomField(string fieldName, object fieldValue)
		{
			// Assigning through the indexer overwrites an existing key instead of throwing, as
			// Dictionary.Add would.
			htExtras[fieldName] = fieldValue;
		}

		public void Clear() 
		{	
			// These assignments go through the property setters, which can raise change flags, so
			// ClearChangedFlags has to run after them.
			BrandID = 0;
			CustomFieldID = 0;
			DataContent = string.Empty;
			
			ClearChangedFlags();
			IsNewRow = true;
		}

		public void ClearChangedFlags() 
		{ 
			changeFlag_BrandID = false;
			changeFlag_CustomFieldID = false;
			changeFlag_DataContent = false;
		}

		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			// A null parameter array adds nothing, leaving the command with no parameters.
			if (ps == null)
				return;

			foreach (CoreLab.MySql.MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		protected static void Delete(Int32 BrandID_In, Int32 CustomFieldID_In) 
		{
            // Removes rows matching both key values through DataLayerShortcut; it is static, so no
            // loaded instance has its IsNewRow or fields changed.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where BrandID=@brandid and CustomFieldID=@customfieldid"
			    , new SqlParameter("@brandid", BrandID_In)
			    , new SqlParameter("@customfieldid", CustomFieldID_In)
			);
		}

		/// <summary>
		/// If the configured type is neither SqlServer nor MySQLDirect, nothing is written, but the
		/// change flags are still cleared.
		/// </summary>
		public virtual void Save() {
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					Save_SQL();
				} else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					Save_MySQLDirect();
				}
				ClearChangedFlags();
			}
		}

		protected void Save_SQL() {
			if (IsNewRow) {
				// The insert is sent through ExecuteReader and the single Read result is not used.
				// If the call throws, IsNewRow stays true, so a retried Save inserts again.
				using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
					"insert into " + TableName + " ([BrandID], [CustomFieldID], [DataContent]) values (@BrandID, @CustomFieldID, @DataContent)", 
					new SqlParameter("@BrandID", BrandID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@DataContent", DataContent))) {
					reader.Read();
				}
				IsNewRow = false;
			} else {
			
			// Only DataContent is updated, and the key columns serve as the WHERE filter. So
			// changing BrandID from 5 to 6 on a loaded entity makes Save update the row for brand
			// 6 instead of moving this row.
			Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				"update " + TableName + " set [DataContent]=@DataContent where [BrandID] = @BrandID and [CustomFieldID] = @CustomFieldID", 
				new SqlParameter("@BrandID", BrandID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@DataContent", DataContent));
			}
		}
		
		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection connection = null;
			CoreLab.MySql.MySqlCommand cmd = null;

			try {
				if (IsNewRow) {
					// Inserts are serialized within this process on the shared ensureNoOtherSaves
					// object; the update branch below does not take the lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves) {
						connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						connection.Open();
						cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " "
								+ "(BrandID, CustomFieldID, DataContent) "
								+ "values (@BrandID, @CustomFieldID, @DataContent)", connection);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@BrandID", BrandID);
						cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
						cmd.Parameters.Add("@DataContent", DataContent);
						cmd.ExecuteNonQuery();
					}
					// Set only after ExecuteNonQuery returns, so a failed insert leaves the entity
					// still marked as new.
					IsNewRow = false;
				} else {
					connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					connection.Open();
					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " "
						+ "set "
							+ "DataContent=@DataContent "
						+ "where "
							+ "BrandID = @BrandID and CustomFieldID = @CustomFieldID", connection);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@BrandID", BrandID);
					cmd.Parameters.Add("@CustomFieldID", CustomFieldID);
					cmd.Parameters.Add("@DataContent", DataContent);
					cmd.ExecuteNonQuery();
				}
			} finally {
				// The command and connection are released whether or not the statement threw; the
				// exception itself still propagates to the caller.
				if (cmd != null) {
					cmd.Dispose();
				}
				if (connection != null) {
					connection.Close();
					connection.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Returns false when no row matches or the database type is unrecognised. The change flags
		/// are cleared in both cases, outside the impersonation scope.
		/// </summary>
		private Boolean Load(Int32 BrandID_In, Int32 CustomFieldID_In) 
		{
			Boolean returnValue = false;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer) {
					returnValue = Load_SQL(BrandID_In, CustomFieldID_In);
				} else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					returnValue = Load_MySQLDirect(BrandID_In, CustomFieldID_In);
				}
			}
            ClearChangedFlags();

			return returnValue;
		}
		
		private Boolean Load_SQL(Int32 BrandID_In, Int32 CustomFieldID_In) 
		{
			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [BrandID] = @BrandID and [CustomFieldID] = @CustomFieldID",
					new SqlParameter("@BrandID", BrandID_In), new SqlParameter("@CustomFieldID", CustomFieldID_In)
				)) {
				// With no matching row the method returns before Clear, so the entity keeps
				// whatever values it had.
				if (reader.Read() == false) {
					return false;
				}
				// Clear resets the fields and marks the entity new, then FillRow overwrites the
				// fields and marks it loaded again.
				Clear();
				FillRow(reader);
			}
			return true;
		}
		
		private Boolean Load_MySQLDirect(Int32 BrandID_In, Int32 CustomFieldID_In)
		{
			CoreLab.MySql.MySqlConnection connection = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;

			try {
				connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connection.Open();
				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where BrandID = @BrandID and CustomFieldID = @CustomFieldID", connection);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@BrandID", BrandID_In), new CoreLab.MySql.MySqlParameter("@CustomFieldID", CustomFieldID_In));
				reader = cmd.ExecuteReader();
				// The null check comes first so that Read is never called on a missing reader;
				// both cases count as "not found".
				if (reader == null || reader.Read() == false) {
					return false;
				}
				Clear();
				FillRow(reader);
			} finally {
				if (reader != null) {
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null) {
					cmd.Dispose();
				}
				if (connection != null) {
					connection.Close();
					connection.Dispose();
				}
			}
			return true;
		}
		

		/// <summary>
		/// Returns null rather than an empty entity when no row has this key pair.
		/// </summary>
		public static CustomDataFieldForBrandEntity Get(Int32 BrandID_In, Int32 CustomFieldID_In) 
		{
			var instance = new CustomDataFieldForBrandEntity();
			if (instance.Load(BrandID_In, CustomFieldID_In) == false) {
				instance = null;
			}
			return instance;
		}

		public void FillRow(IDataReader reader) 
		{
			// MySQL values are converted with Convert and DBNull becomes 0 or an empty string. The
			// SQL Server branch casts directly, which requires the columns to come back as
			// non-null int and string values.
			if (DataLayerGenerator_Settings.IsMySQLDirect) {
				var tempObject = reader["BrandID"];
				if (tempObject == DBNull.Value) {
					BrandID = 0;
				} else {
					BrandID = Convert.ToInt32(tempObject);
				}
				tempObject = reader["CustomFieldID"];
				if (tempObject == DBNull.Value) {
					CustomFieldID = 0;
				} else {
					CustomFieldID = Convert.ToInt32(tempObject);
				}
				tempObject = reader["DataContent"];
				if (tempObject == DBNull.Value) {
					DataContent = string.Empty;
				} else {
					DataContent = tempObject.ToString();
				}

			} else {
				BrandID = (Int32)reader["BrandID"];
				CustomFieldID = (Int32)reader["CustomFieldID"];
				DataContent = (String)reader["DataContent"];
			}
			// Marking the row as loaded makes a later Save update it; the flags are cleared
			// because the setters above may have raised them.
			IsNewRow = false;
			ClearChangedFlags();
		}

		public static List<CustomDataFieldForBrandEntity> GetListFromQuery(String query, params SqlParameter[] parameters) 
		{
			List<CustomDataFieldForBrandEntity> resultList;
			using (new DataLayerImpersonate()) {
				// Any type other than MySQLDirect, including an unrecognised one, goes to the SQL
				// Server path here.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					resultList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
				} else {
					resultList = GetListFromQuery_SQL(query, new string[0], parameters);
				}
			}
			return resultList;
		}

		public static List<CustomDataFieldForBrandEntity> GetListFromQuery_SQL(String query, String[] extras, params SqlParameter[] parameters) 
		{
			List<CustomDataFieldForBrandEntity> returnValue = new List<CustomDataFieldForBrandEntity>();

			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) 
			{
				while (reader.Read()) 
				{
					var tempItem = new CustomDataFieldForBrandEntity();
					tempItem.FillRow(reader);
					foreach (string extra in extras) {
						// Each extras name is read from the current row by column name, so every
						// name must appear in the query's result columns.
						tempItem.htExtras[extra] = reader[extra];
					}
					returnValue.Add(tempItem);
				}
			}
			return returnValue;
		}

		public static List<CustomDataFieldForBrandEntity> GetListFromQuery_MySQLDirect(String query, String[] extras, params SqlParameter[] parameters) 
		{
			List<CustomDataFieldForBrandEntity> returnValue = new List<CustomDataFieldForBrandEntity>();
			// The helper rewrites both the query text and the SqlParameters for MySQL, and its
			// rewritten query replaces the one passed in.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedInfo = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			query = convertedInfo.query;
			CoreLab.MySql.MySqlConnection connection = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;

			try {
				connection = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				connection.Open();
				cmd = new CoreLab.MySql.MySqlCommand(query, connection);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedInfo.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read()) {
					var tempItem = new CustomDataFieldForBrandEntity();
					tempItem.FillRow(reader);
					foreach (string extra in extras) {
						tempItem.htExtras[extra] = reader[extra];
					}
					returnValue.Add(tempItem);
				}
			} finally {
				if (reader != null) {
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null) {
					cmd.Dispose();
				}
				if (connection != null) {
					connection.Close();
					connection.Dispose();
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Works like GetListFromQuery, but copies each named extra column into the entity's
		/// custom-field dictionary.
		/// </summary>
		public static List<CustomDataFieldForBrandEntity> GetListFromQueryWithCustomFields(String query, String[] extras, params SqlParameter[] parameters) 
		{
			List<CustomDataFieldForBrandEntity> returnValue = null;
			using (new DataLayerImpersonate()) {
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect) {
					returnValue = GetListFromQuery_MySQLDirect(query, extras, parameters);
				} else {
					returnValue = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Every matching row is read, and only the first is returned. For an unrecognised database
		/// type the list stays empty, so the method returns null.
		/// </summary>
		public static CustomDataFieldForBrandEntity GetItemFromQuery(String query, params SqlParameter[] parameters) 
		{
			List<CustomDataFieldForBrandEntity> returnValue = new List<CustomDataFieldForBrandEntity>();
			using (new DataLayerImpersonate()) {
				switch (DataLayerGenerator_Settings.type) {
					case DataLayerGenerator_DatabaseType.SqlServer:
						returnValue = GetListFromQuery_SQL(query, new string[0], parameters);
						break;

					case DataLayerGenerator_DatabaseType.MySQLDirect:
						returnValue = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}
			if (returnValue.Count == 0) {
				return null;
			}
			return returnValue[0];
		}

		public static List<CustomDataFieldForBrandEntity> GetAll() 
		{
			return GetAll(null);
		}

		public static List<CustomDataFieldForBrandEntity> GetAll(String orderby) 
		{
			string extra = "";
			// The orderby text is appended as given, so GetAll(null) or GetAll("") returns rows in
			// no specified order.
			if (string.IsNullOrEmpty(orderby) == false) {
				extra = " order by " + orderby;
			}
			return GetListFromQuery("select * from " + TableName + extra, new SqlParameter[] {});
		}

		public static List<CustomDataFieldForBrandEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) {
			// Page indexes are zero-based: pageindex 2 with pagesize 10 becomes skip 20, take 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<CustomDataFieldForBrandEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) 
		{
			totalItems = 0;
			// Both the server-side ranged query and the in-memory fallback need a stable order, so
			// the method refuses to run without one.
			if (string.IsNullOrEmpty(orderby)) {
				throw new ArgumentException("orderby is required");
			}
			// Copied into a list so that the count query and the data query can each get their own
			// array of the same parameters.
			var parameters = new List<SqlParameter>(parms);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) {
				sb.AppendFormat("where {0} ", where);
			}

			// The text passed has no ORDER BY, because the order is supplied separately. A
			// non-empty result means the database can page the rows itself.
			string tempQuery = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(tempQuery)) {
				// It knows how to convert to ranged query, meaning it is better to do so and 
				// return that value than do it in memory
				sb.Length = 0;
				// The count uses the same FROM and WHERE, and the same parameters, as the paged
				// query, so totalItems covers every matching row rather than just this page.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where)) {
					sb.AppendFormat("where {0} ", where);
				}
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parameters.ToArray());
				return GetListFromQuery(tempQuery, parameters.ToArray());
			} else {
				// Cannot convert to ranged query, do it another way
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where)) {
					sb.AppendFormat("where {0} ", where);
				}
				if (!string.IsNullOrEmpty(orderby)) {
					sb.AppendFormat("order by {0} ", orderby);
				}
				// Fallback: all ordered rows are loaded, then sliced in memory.
				List<CustomDataFieldForBrandEntity> returnAllResults = new List<CustomDataFieldForBrandEntity>(GetListFromQuery(sb.ToString(), parameters.ToArray()));
				int firstIndex = skip;
				// When skip is past the end, an empty list comes back and totalItems stays 0.
				if (firstIndex >= returnAllResults.Count) return new List<CustomDataFieldForBrandEntity>();
				// With 25 rows, skip 20 and take 10, count is Math.Min(10, 5) = 5, giving rows 20
				// to 24, and totalItems is 25.
				int count = Math.Min(take, returnAllResults.Count - firstIndex);
				var tempList = new List<CustomDataFieldForBrandEntity>();
				tempList.AddRange(returnAllResults.GetRange(firstIndex, count));
				totalItems = returnAllResults.Count;
				return tempList;
			}
		}
		
		public static List<CustomDataFieldForBrandEntity> GetByBrandID(Int32 BrandID_In) {
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id",
				new SqlParameter("@id", BrandID_In));
		}
		
		public static List<CustomDataFieldForBrandEntity> GetByBrandID(Int32 BrandID_In, string orderBy) {
			// The orderBy text follows the WHERE clause as given, so it must be a valid ORDER BY
			// expression for the configured database.
			return GetListFromQuery("select * from " + TableName + " where BrandID = @id order by " + orderBy,
				new SqlParameter("@id", BrandID_In));
		}
				
		public static List<CustomDataFieldForBrandEntity> GetByCustomFieldID(Int32 CustomFieldID_In) {
			// Returns every row for one custom field across all brands, in no specified order.
			return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id",
				new SqlParameter("@id", CustomFieldID_In));
		}
		
		public static List<CustomDataFieldForBrandEntity> GetByCustomFieldID(Int32 CustomFieldID_In, string orderBy) {
			return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id order by " + orderBy,
				new SqlParameter("@id", CustomFieldID_In));
		}
	} // End of class CustomDataFieldForBrandEntityBase

} // End of namespace
