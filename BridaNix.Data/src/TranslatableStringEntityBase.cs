/*
 * Maps rows of the TranslatableStrings table to entities for either SQL Server or MySQL, picked at
 * run time from DataLayerGenerator_Settings. Each public entry point (Save, Load via Get, the list
 * and item queries) opens a DataLayerImpersonate scope and then dispatches to a SQL Server or
 * MySQL twin method. IsNewRow decides whether Save inserts or updates: it starts true, and FillRow
 * or a successful insert turns it false. Every row read goes through FillRow, which also clears
 * the per-field change flags that the property setters raise. The paging helpers build SELECT text
 * from caller-supplied fragments and either let the database range the rows or slice a fully
 * loaded list in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics;
using System.Web;
using CoreLab.MySql;

namespace BridaNix.Data
{
	[Serializable()]
	public class TranslatableStringEntityBase : EntityBase
	{
		public const int DBNOKEY = 0;

		#region Static Properties

		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed; on MySQL it is the bare
		/// prefixed name, so queries using it stay valid on both.
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "TranslatableStrings]";
				else
					return Constants.DBPrefix + "TranslatableStrings";
			}
		}
		
		#endregion // Static Properties

		#region Protected Variables

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _TranslatableStringID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _TranslatableString = String.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _TranslatableDescription = String.Empty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TranslatableStringID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TranslatableString;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_TranslatableDescription;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected System.Collections.Generic.Dictionary<String, object> htExtras = new System.Collections.Generic.Dictionary<String, object>(StringComparer.OrdinalIgnoreCase);

		#endregion // Protected Variables

		#region  Public Properties

		public int TranslatableStringID 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				return this._TranslatableStringID;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				// Raising the flag before the assignment means setting the same value again leaves
				// the flag unchanged.
				if ( value != this._TranslatableStringID ) changeFlag_TranslatableStringID = true;
				this._TranslatableStringID = value;
			}
		}
		public string TranslatableString 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				return this._TranslatableString;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if ( value != this._TranslatableString ) changeFlag_TranslatableString = true;
				this._TranslatableString = value;
			}
		}
		public string TranslatableDescription 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				return this._TranslatableDescription;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set 
			{
				if ( value != this._TranslatableDescription ) changeFlag_TranslatableDescription = true;
				this._TranslatableDescription = value;
			}
		}

		public static string GetColumnNames(string tableNameToUse)
		{
			// For "t" this yields
			// "t.[TranslatableStringID],t.[TranslatableString],t.[TranslatableDescription]"; null
			// or empty gives the bare bracketed names.
			return String.Format(@"{0}[TranslatableStringID],{0}[TranslatableString],{0}[TranslatableDescription]", String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}

		#endregion // Public Properties

		#region  Public Methods

		/// <summary>
		/// This returns values for extra columns inserted to result sets that are outside of the base columns for an entity.
		/// </summary>
		public object GetCustomField(String fieldName)
		{
			object val;
			// TryGetValue leaves val null when the field was never added, so unknown names return
			// null instead of throwing.
			this.htExtras.TryGetValue(fieldName, out val);
			return val;
		}
		
		/// <summary>
		/// This sets values for extra columns that may be inserted to result sets that are outside of the base columns for an entity. 
		/// Nothing is stored with this entity when saved.  It's only used for access to things like paging.
		/// </summary>
		public void AddCustomField(String fieldName, object fieldValue)
		{
			this.htExtras[fieldName] = fieldValue;
		}
		
		/// <summary>
		///  Clears the entity back to empty, also setting the changed flags to false.
		/// </summary>
		public void Clear()
		{
			// These assignments go through the setters and raise change flags, which is why
			// ClearChangedFlags must follow.
			this.TranslatableStringID = 0;
			this.TranslatableString = String.Empty;
			this.TranslatableDescription = String.Empty;

			this.ClearChangedFlags();

			// Marks the object for INSERT on the next Save, even if it was loaded from a row
			// before.
			IsNewRow = true;
		}

		/// <summary>
		///  Clears all of the changed flags for this entity, setting the current values as the defaults.
		/// </summary>
		public void ClearChangedFlags()
		{
			this.changeFlag_TranslatableStringID = false;
			this.changeFlag_TranslatableString = false;
			this.changeFlag_TranslatableDescription = false;
		}

		#endregion // Public Methods

		#region Private Methods
		/// <summary>
		/// This fills the parameters for an Entity query that may vary in the number of 
		/// search parameter arguments.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// A null params array is allowed and adds nothing.
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		#endregion //Private Methods

		#region Public Static Methods

		/// <summary>
		/// This deletes the corresponding row from the database based on the key passed in to the function.
		/// </summary>
		protected static void Delete(int TranslatableStringID_In)
		{
			// Removes at most the row with this key; an unknown ID deletes nothing.
			DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + @" where TranslatableStringID=@translatablestringid", new SqlParameter("@translatablestringid", TranslatableStringID_In));
		}

		#endregion // Class Methods

		#region Save

		/// <summary>
		/// This saves the entity.  If it's a new row (determined based on if this object was originally loaded from a load call or has a new instance, intializd by a new or a clear), it 
		/// will do an INSERT, otherwise, it will do an UPDATE.
		/// </summary>
		public virtual void Save()
		{
			// The impersonation scope wraps both the database write and the flag reset.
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

				// Runs after whichever save path ran, so a saved entity reports no pending
				// changes.
				this.ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (IsNewRow) 
			{
				// Do the insert
				SqlDataReader r = null;

				try
				{
					// The insert and SCOPE_IDENTITY() run in one batch so the new key comes back
					// on the same reader; the value is parsed through ToString because SQL Server
					// returns it as a decimal, not an int.
					r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"insert into " + TableName + " ([TranslatableString], [TranslatableDescription]) values (@TranslatableString, @TranslatableDescription); " + " select Scope_Identity() as TranslatableStringID;", 
													new SqlParameter("@TranslatableString", this.TranslatableString), new SqlParameter("@TranslatableDescription", this.TranslatableDescription));
					r.Read();
					this.TranslatableStringID = int.Parse(r["TranslatableStringID"].ToString());
				}
				finally
				{
					if (r != null)
						r.Dispose();
				}

				// Only set after the key was read, so a second Save of the same object updates
				// instead of inserting again.
				IsNewRow = false;
			} 
			else 
			{
				// The update writes both text columns whether or not their change flags are set,
				// keyed by the current ID.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, @"update " + TableName + " set [TranslatableString]=@TranslatableString, [TranslatableDescription]=@TranslatableDescription where [TranslatableStringID] = @TranslatableStringID",
					new SqlParameter("@TranslatableString", this.TranslatableString), new SqlParameter("@TranslatableDescription", this.TranslatableDescription), new SqlParameter("@TranslatableStringID", this.TranslatableStringID));
			}
		}

		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try 
			{
				if (IsNewRow) 
				{
					// Insert and InsertId readback run while holding the shared ensureNoOtherSaves
					// lock, so no other save holding that lock runs between them.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand(@"insert into " + TableName + " (TranslatableString, TranslatableDescription) values (@TranslatableString, @TranslatableDescription)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@TranslatableString", this.TranslatableString);
						cmd.Parameters.Add("@TranslatableDescription", this.TranslatableDescription);
						cmd.ExecuteNonQuery();

						// InsertId holds the auto-increment key generated by the insert on this
						// connection.
						this.TranslatableStringID = Convert.ToInt32(cmd.InsertId);
					}

					IsNewRow = false;
				} 
				else 
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand(@"update " + TableName + " set TranslatableString=@TranslatableString, TranslatableDescription=@TranslatableDescription where TranslatableStringID = @TranslatableStringID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@TranslatableStringID", this.TranslatableStringID);
					cmd.Parameters.Add("@TranslatableString", this.TranslatableString);
					cmd.Parameters.Add("@TranslatableDescription", this.TranslatableDescription);
					cmd.ExecuteNonQuery();
				}
			} 
			finally 
			{
				// Command and connection are released here on success and on exceptions alike.
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		#endregion // Save

		#region Get

		/// <summary>
		/// Fills this object from the row with the given key and reports whether such a row
		/// existed; flags are cleared in either case.
		/// </summary>
		private bool Load(int TranslatableStringID_In)
		{
			bool retval = false;

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						retval = Load_SQL(TranslatableStringID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						retval = Load_MySQLDirect(TranslatableStringID_In);
						break;
				}
			}

			// Reset the flags since we just loaded new data
			ClearChangedFlags();

			return retval;
		}

		private bool Load_SQL(int TranslatableStringID_In)
		{
			SqlDataReader r = null;
			try 
			{
				r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [TranslatableStringID] = @TranslatableStringID",
					new SqlParameter("@TranslatableStringID", TranslatableStringID_In));

				// With no matching row the method returns before Clear, so the object keeps its
				// previous values.
				if (!r.Read())
					return false;

				// Clear the object out and prep to load
				Clear(); 

				FillRow(r);
			}
			finally
			{
				if (r != null)
					r.Dispose();
			}
			return true;
		}

		private bool Load_MySQLDirect(int TranslatableStringID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader r = null;
			try 
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where TranslatableStringID = @TranslatableStringID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@TranslatableStringID", TranslatableStringID_In));
				r = cmd.ExecuteReader();
				// A null reader or an empty result both count as no match.
				if (r == null || !r.Read())
					return false;

				// Clear the object out and prep to load
				Clear(); 

				FillRow(r);
			}
			finally 
			{
				if (r != null)
				{
					r.Close();
					r.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// This gets the data from the database based on the key(s) and returns the single entity for those fields if there is a match.  It will return null if there is no match.
		/// </summary>
		public static TranslatableStringEntity Get(int TranslatableStringID_In)
		{
			// A fresh entity is loaded and dropped when no row matches, so callers get null rather
			// than an empty object.
			TranslatableStringEntity item = new TranslatableStringEntity();
			if (!item.Load(TranslatableStringID_In))
				item = null;
			return item;
		}

		#endregion // Get

		#region GetByColumns
		
		public static TranslatableStringEntity GetByTranslatableStringID(int TranslatableStringID_In)
		{
			// Unlike Get, this goes through GetItemFromQuery, so on MySQL the SqlParameter is
			// converted by ConvertParametersToMySQLDirect.
			return GetItemFromQuery(@"select * from " + TableName + @" where TranslatableStringID = @id", new SqlParameter("@id", TranslatableStringID_In));
		}

		#endregion //GetByColumns

		#region DynamicGets

		public void FillRow(IDataReader reader) 
		{ 
			// The MySQL branch converts values and maps DBNull to 0 or an empty string; the SQL
			// Server branch casts directly and expects the columns as non-null int and string.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				object val;
				
				val = reader["TranslatableStringID"];
				if (val == DBNull.Value)
					this.TranslatableStringID = 0;
				else
					this.TranslatableStringID = Convert.ToInt32(val);

				val = reader["TranslatableString"];
				if (val == DBNull.Value)
					this.TranslatableString = String.Empty;
				else
					this.TranslatableString = val.ToString();

				val = reader["TranslatableDescription"];
				if (val == DBNull.Value)
					this.TranslatableDescription = String.Empty;
				else
					this.TranslatableDescription = val.ToString();
			}
			else
			{
				this.TranslatableStringID = (int)reader["TranslatableStringID"];
				this.TranslatableString = (string)reader["TranslatableString"];
				this.TranslatableDescription = (string)reader["TranslatableDescription"];
			}

			// The setter calls above raised change flags; clearing them here makes the loaded row
			// the baseline, and IsNewRow false makes the next Save an UPDATE.
			IsNewRow = false;
			ClearChangedFlags();
		}
		public static System.Collections.Generic.List<TranslatableStringEntity> GetListFromQuery(String query, params SqlParameter[] parameters)
		{
			System.Collections.Generic.List<TranslatableStringEntity> retValue;
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					// An empty extras array means no custom fields are copied into htExtras.
					retValue = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				}
				else
				{
					retValue = GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
			}
			return retValue;
		}
		public static System.Collections.Generic.List<TranslatableStringEntity> GetListFromQuery_SQL(String query, String[] extras, params SqlParameter[] parameters)
		{
			System.Collections.Generic.List<TranslatableStringEntity> results = new System.Collections.Generic.List<TranslatableStringEntity>();

			using (SqlDataReader r = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters)) 
			{
				while (r.Read()) 
				{
					TranslatableStringEntity item = new TranslatableStringEntity();
					item.FillRow(r);
					foreach (String extra in extras)
					{
						// Each extra column is read by name from the current row, so the query
						// must return every listed column or the lookup fails.
						item.htExtras[extra] = r[extra];
					}
					results.Add(item);
				}
			}
			return results;
		}
		public static System.Collections.Generic.List<TranslatableStringEntity> GetListFromQuery_MySQLDirect(String query, String[] extras, params SqlParameter[] parameters)
		{
			System.Collections.Generic.List<TranslatableStringEntity> results = new System.Collections.Generic.List<TranslatableStringEntity>();
			
			// The SQL Server style query text and SqlParameters are converted once, and the
			// converted query and parameters are used for the MySQL command.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedMySqlDirectData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader r = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedMySqlDirectData.query, conn);
				cmd.CommandType = CommandType.Text;
				TranslatableStringEntity.FillMySQLParams(cmd, convertedMySqlDirectData.parameters);
				r = cmd.ExecuteReader();
				while (r.Read()) 
				{
					TranslatableStringEntity item = new TranslatableStringEntity();
					item.FillRow(r);
					foreach (String extra in extras)
					{
						item.htExtras[extra] = r[extra];
					}
					results.Add(item);
				}
			}
			finally 
			{
				if (r != null)
				{
					r.Close();
					r.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return results;
		}
		/// <summary>
		/// Same dispatch as GetListFromQuery but passes the extras names through, so values such as
		/// row numbers become readable via GetCustomField.
		/// </summary>
		public static System.Collections.Generic.List<TranslatableStringEntity> GetListFromQueryWithCustomFields(String query, String[] extras, params SqlParameter[] parameters)
		{
			System.Collections.Generic.List<TranslatableStringEntity> retValue;
            using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					retValue = GetListFromQuery_MySQLDirect(query, extras, parameters);
				}
				else
				{
					retValue = GetListFromQuery_SQL(query, extras, parameters);
				}
			}
			return retValue;
		}
		/// <summary>
		/// Runs the full list query and keeps only the first row; the other rows are read and
		/// discarded.
		/// </summary>
		public static TranslatableStringEntity GetItemFromQuery(String query, params SqlParameter[] parameters)
		{
			System.Collections.Generic.List<TranslatableStringEntity> Entities = new System.Collections.Generic.List<TranslatableStringEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						Entities = GetListFromQuery_SQL(query, new String[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						Entities = GetListFromQuery_MySQLDirect(query, new String[]{}, parameters);
						break;
				}
			}
			// Entities starts empty, so a database type matching neither case also ends in null.
			if (Entities.Count == 0)
				return null;
			else
				return Entities[0];
		}

		public static System.Collections.Generic.List<TranslatableStringEntity> GetAll()
		{
			return GetAll(null);
		}

		/// <summary>
		/// A non-empty orderby is appended as raw SQL text after " order by "; null or empty leaves
		/// the rows unordered.
		/// </summary>
		public static System.Collections.Generic.List<TranslatableStringEntity> GetAll(string orderby)
		{
			string sqlOrderBy = "";
			if (!String.IsNullOrEmpty(orderby))
				sqlOrderBy = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + sqlOrderBy);
		}

		#endregion // DynamicGets

		#region Dictionary

		public static System.Collections.Generic.Dictionary<int, TranslatableStringEntity> GetDictionary()
		{
			System.Collections.Generic.Dictionary<int, TranslatableStringEntity> data = new System.Collections.Generic.Dictionary<int, TranslatableStringEntity>();
			System.Collections.Generic.List<TranslatableStringEntity> entities = GetAll();
			foreach (TranslatableStringEntity entity in entities)
			{
				// Assigning by index means a repeated ID keeps the last entity seen instead of
				// throwing.
				data[entity.TranslatableStringID] = entity;
			}

			return data;
		}

		#endregion // Dictionary

		#region ListByPage

		public static System.Collections.Generic.List<TranslatableStringEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) 
		{
			// pageindex is zero-based: page 2 with pagesize 10 becomes skip 20, take 10.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static System.Collections.Generic.List<TranslatableStringEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms) 
		{
			// Preset so that every return path leaves the out value assigned.
			totalItems = 0;

			// Both the ranged query and the in-memory slice depend on a stable order, so a missing
			// orderby is rejected up front.
			if (String.IsNullOrEmpty(orderby))
				throw(new System.ArgumentException("orderby is required"));

			// Copied into a list so the same parameters can be reused for the count query and the
			// data query.
			System.Collections.Generic.List<SqlParameter> listOfParms = new System.Collections.Generic.List<SqlParameter>(parms);

			System.Text.StringBuilder query = new System.Text.StringBuilder();
			// The select text must include the three entity columns, because each row goes through
			// FillRow.
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) 
				query.AppendFormat("where {0} ", where);

			
			// First try to let the database build the ranged query
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			// A non-empty ranged query means the database does the skipping; the total then comes
			// from a separate count(*) over the same from and where.
			if (!String.IsNullOrEmpty(rangedQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);

				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), listOfParms.ToArray()) ;
				return TranslatableStringEntity.GetListFromQuery(rangedQuery, listOfParms.ToArray());
			}

			// Unsupported sort order by type - Do this the old way
			query.Length = 0;
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where)) 
				query.AppendFormat("where {0} ", where);

			if (!string.IsNullOrEmpty(orderby))
				query.AppendFormat("order by {0} ", orderby);

			// Fallback loads every matching row, ordered, and slices the page out of memory.
			System.Collections.Generic.List<TranslatableStringEntity> tempList = new System.Collections.Generic.List<TranslatableStringEntity>(   TranslatableStringEntity.GetListFromQuery(query.ToString(), listOfParms.ToArray() )  );

			int startRange = skip;
			// When skip is past the end, an empty list returns and totalItems stays 0 rather than
			// the real row count.
			if (startRange >= tempList.Count)  // No records here...
				return new System.Collections.Generic.List<TranslatableStringEntity>();

			// Example: 25 rows, skip 20, take 10 gives Math.Min(10, 5) = 5 rows, the last partial
			// page.
			int countToMove = Math.Min(take, tempList.Count - startRange);

			System.Collections.Generic.List<TranslatableStringEntity> retData = new System.Collections.Generic.List<TranslatableStringEntity>();
            retData.AddRange(tempList.GetRange(startRange, countToMove));
			// Here the total is the full list length, the same count the database path gets from
			// count(*).
			totalItems = tempList.Count;
			return retData;
		}
		#endregion // ListByPage

	}
}
