/*
 * Maps one row of the KbViewLogs table to an object and back, and offers static queries that
 * return rows as KbViewLogEntity instances. Each property setter raises a per-column change flag,
 * and Save, Load and FillRow clear those flags once the object matches the database. IsNewRow
 * picks insert or update: it starts true, and a completed insert or a FillRow sets it false. Save,
 * Load, GetListFromQuery, GetListFromQueryWithCustomFields and GetItemFromQuery wrap their work in
 * DataLayerImpersonate and branch on DataLayerGenerator_Settings.type, sending SQL Server work
 * through SqlHelper and MySQLDirect work through CoreLab connections opened and disposed within
 * each call.
 */
using System;
using System.Data;
using System.Data.SqlClient; 
using System.Security.Principal;
using System.Collections.Generic;
using System.Text;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
    /// This class is used to pass a KbViewLog entity back and forth to the database.
	/// </summary>
    [Serializable()]
    public class KbViewLogEntityBase : EntityBase 
	{ 
		// Acess to the database table name
        public static string TableName
        {
            // The name is built on each read, so a change to DataLayerGenerator_Settings takes
            // effect on the next query; SQL Server gets the bracketed dbo-qualified form, every
            // other type gets the prefixed name with no schema or brackets.
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "KbViewLogs]";
                else
                    return Constants.DBPrefix + "KbViewLogs";
            }
        }

		// valid DBNoKey constant that can be used for the Key
		public const int DBNOKEY = 0;

		#region Instance Fields
		
		/// <summary>
		/// Database key, filled by the insert in Save_SQL or Save_MySQLDirect or by FillRow; 0
		/// (DBNOKEY) is what Clear leaves on an unsaved object.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _KbViewLogID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbViewLogID;
		
		/// <summary>
		/// Both save paths write 0 as DBNull, so 0 here stands for a NULL column, and FillRow reads
		/// NULL back as 0.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _UserTrackingCookieID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_UserTrackingCookieID;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _KbArticleID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbArticleID;
		
		/// <summary>
		/// Like UserTrackingCookieID, 0 is stored as NULL and NULL is loaded as 0.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _KbSearchLogID;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_KbSearchLogID;
		
		/// <summary>
		/// Starts at DateTime.MinValue, the same value Clear and the MySQL branch of FillRow use
		/// when there is no date.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime _DateClickUTC = DateTime.MinValue;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected bool changeFlag_DateClickUTC;
		
		/// <summary>
		/// True means the next Save inserts; false means it updates the row whose key is
		/// KbViewLogID.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Boolean IsNewRow = true;

        /// <summary>
        /// Holds extra result columns copied in by the list queries; the OrdinalIgnoreCase comparer
        /// makes "Total" and "total" the same key.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<String, Object> htExtras = new Dictionary<String , Object>(StringComparer.OrdinalIgnoreCase);
        #endregion
 
		#region Public Properties
        
		/// <summary>
  		/// This property must be unique for the entire table.
		/// </summary>
		public int KbViewLogID 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _KbViewLogID; }
			// The flag is raised only when the value really changes, so setting the current value
			// again leaves it false; once raised it stays true until ClearChangedFlags runs.
			[System.Diagnostics.DebuggerStepThrough]
			set { if(value != _KbViewLogID){changeFlag_KbViewLogID = true;} _KbViewLogID = value; }
		}
        
		/// <summary>
  		/// No description provided for this field in the database.
		/// </summary>
		public long UserTrackingCookieID 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _UserTrackingCookieID; }
			[System.Diagnostics.DebuggerStepThrough]
			set { if(value != _UserTrackingCookieID){changeFlag_UserTrackingCookieID = true;} _UserTrackingCookieID = value; }
		}
        
		/// <summary>
  		/// No description provided for this field in the database.
		/// </summary>
		public int KbArticleID 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _KbArticleID; }
			[System.Diagnostics.DebuggerStepThrough]
			set { if(value != _KbArticleID){changeFlag_KbArticleID = true;} _KbArticleID = value; }
		}
        
		/// <summary>
  		/// No description provided for this field in the database.
		/// </summary>
		public int KbSearchLogID 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _KbSearchLogID; }
			[System.Diagnostics.DebuggerStepThrough]
			set { if(value != _KbSearchLogID){changeFlag_KbSearchLogID = true;} _KbSearchLogID = value; }
		}
        
		/// <summary>
  		/// No description provided for this field in the database.
		/// </summary>
		public DateTime DateClickUTC 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DateClickUTC; }
			[System.Diagnostics.DebuggerStepThrough]
			set { if(value != _DateClickUTC){changeFlag_DateClickUTC = true;} _DateClickUTC = value; }
		}
        
		#endregion 
        
        
		#region Public Methods

        /// <summary>
        /// Get DB Column string to pass to select queries
        /// </summary>
        /// <param name="tableNameToUse"></param>
        /// <returns></returns>
        public static string GetColumnNames(string tableNameToUse)
        {
            // A null or empty prefix yields bare bracketed names; passing "v" yields
            // "v.[KbViewLogID],v.[UserTrackingCookieID],v.[KbArticleID],v.[KbSearchLogID],v.[DateClickUTC]",
            // ready for a select list that joins other tables.
            return (string.Format("{0}[KbViewLogID],{0}[UserTrackingCookieID],{0}[KbArticleID],{0}[KbSearchLogID],{0}[DateClickUTC]", String.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + "."));

        }

        /// <summary>
        /// Returns a custom field value from SELECT statement
        /// </summary>
        /// <param name="fieldName"></param>
        public Object GetCustomField(string fieldName)
        {
            // TryGetValue leaves theValue null when the name is absent, so a missing field and a
            // stored null both come back as null.
            Object theValue = null;
            htExtras.TryGetValue(fieldName, out theValue);
            return theValue;
        }

        /// <summary>
        /// Adds a custom field
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        public void AddCustomField(string fieldName, Object fieldValue)
        {
            // The indexer adds or replaces, so a second call with the same name, in any letter
            // case, overwrites the first value.
            htExtras[(string)fieldName] = fieldValue;
        }


		/// <summary>
		/// 	Forces the object back to it's default state. 
		/// </summary>
		/// <remarks>
		///	<para>
		/// 	The class cannot be "deleted" only reset
		/// </para>
        /// </remarks>
        public void Clear()
        {
			// Each reset goes through its property setter, which can raise change flags;
			// ClearChangedFlags must follow these assignments or the reset object would look
			// edited.
			KbViewLogID = 0; 
			UserTrackingCookieID = 0; 
			KbArticleID = 0; 
			KbSearchLogID = 0; 
			DateClickUTC = DateTime.MinValue; 
            ClearChangedFlags();
			// Marks the object as unsaved, so a later Save inserts a new row rather than updating
			// the old key.
			IsNewRow = true;
		   
        }
        

		/// <summary>
		/// 	Resets all change tracking flags. 
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_KbViewLogID = false;
			changeFlag_UserTrackingCookieID = false;
			changeFlag_KbArticleID = false;
			changeFlag_KbSearchLogID = false;
			changeFlag_DateClickUTC = false;
		}

		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			// A null params array adds nothing, and the command then runs with no parameters.
			if (ps == null)
				return;

			foreach (CoreLab.MySql.MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		/// <summary>
		/// Removes the row with the given key by running one delete through DataLayerShortcut; a
		/// key that matches no row deletes nothing.
		/// </summary>
		protected static void Delete(int KbViewLogID_In)
         {
             SqlParameter[] sqlParams = new SqlParameter[]{
				new SqlParameter("@kbviewlogid", KbViewLogID_In),
			};
            DataLayerShortcut.ExecuteNonQuery(@"delete from " + TableName + " where KbViewLogID=@kbviewlogid", sqlParams);
		}



		/// <summary>
		/// This will update the database with the current object or create it if the object
		/// is a new row.
		/// </summary>
		public virtual void Save()
		{
            // The impersonation scope covers both the write and the flag reset below.
            using (new DataLayerImpersonate())   //Impersonate to desired DB if needed
            {

              // Only the SqlServer and MySQLDirect types write anything; any other type skips the
              // write, yet the flags below are still cleared.
              switch (DataLayerGenerator_Settings.type)
              {

                case DataLayerGenerator_DatabaseType.SqlServer:
                    Save_SQL();
                    break;
                case DataLayerGenerator_DatabaseType.MySQLDirect:
                    Save_MySQLDirect();
                    break;

              }

              // Runs only after the write returned without an exception, so the flags are cleared
              // only once the object and its row agree.
              ClearChangedFlags();
            }
        }


		protected void Save_SQL()
		{
			// New rows are inserted and the generated key is read back; existing rows are updated
			// in full, with every column written whatever its change flag.
			if(IsNewRow)
			{
				// The insert and "select Scope_Identity()" go in one batch, so the key read back
				// is the identity produced by this insert; KbViewLogID is left out of the column
				// list because the database assigns it.
				using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([UserTrackingCookieID], [KbArticleID], [KbSearchLogID], [DateClickUTC]) values (@UserTrackingCookieID, @KbArticleID, @KbSearchLogID, @DateClickUTC);  select Scope_Identity() as KbViewLogID;", 
					UserTrackingCookieID == 0 ? new SqlParameter("@UserTrackingCookieID", System.DBNull.Value) : new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID),
					new SqlParameter("@KbArticleID", KbArticleID),
					KbSearchLogID == 0 ? new SqlParameter("@KbSearchLogID", System.DBNull.Value) : new SqlParameter("@KbSearchLogID", KbSearchLogID),
					new SqlParameter("@DateClickUTC", DateClickUTC))) 
					{
						// The batch returns one row holding the new key; it is parsed from its
						// string form, so a generated value of 42 becomes the int 42.
						reader.Read();
						KbViewLogID = int.Parse(reader["KbViewLogID"].ToString());
					}
				// Set only after the key is stored, so a failing insert leaves the object marked
				// new and the next Save tries the insert again.
				IsNewRow = false;
			}
			else
			{
				// The update matches on KbViewLogID and writes the same NULL-for-zero mapping as
				// the insert, so a row saved twice keeps the same stored values.
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [UserTrackingCookieID]=@UserTrackingCookieID, [KbArticleID]=@KbArticleID, [KbSearchLogID]=@KbSearchLogID, [DateClickUTC]=@DateClickUTC where [KbViewLogID] = @KbViewLogID", 
					UserTrackingCookieID == 0 ? new SqlParameter("@UserTrackingCookieID", System.DBNull.Value) : new SqlParameter("@UserTrackingCookieID", UserTrackingCookieID),
					new SqlParameter("@KbArticleID", KbArticleID),
					KbSearchLogID == 0 ? new SqlParameter("@KbSearchLogID", System.DBNull.Value) : new SqlParameter("@KbSearchLogID", KbSearchLogID),
					new SqlParameter("@DateClickUTC", DateClickUTC),
					new SqlParameter("@KbViewLogID", KbViewLogID));
			}
		}

		protected void Save_MySQLDirect()
		{
			// Both are declared outside try so the finally block can dispose whatever was created
			// before any failure.
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			try
			{
				if(IsNewRow)
				{
					//Workaround for MySQL issue - MySqlCommand.LastInsertedId can pick up value from wrong command
					//Locking inside single app server, but may need DB method if used with webfarm 
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						// Same column set as the SQL Server insert, without brackets; the key
						// comes from cmd.InsertId rather than a second select.
						cmd = new CoreLab.MySql.MySqlCommand(@"insert into " + TableName + @" (UserTrackingCookieID, KbArticleID, KbSearchLogID, DateClickUTC) values (@UserTrackingCookieID, @KbArticleID, @KbSearchLogID, @DateClickUTC)", conn);
						cmd.CommandType = CommandType.Text;
						if (UserTrackingCookieID == 0)
						{
							cmd.Parameters.Add("@UserTrackingCookieID", System.DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
						}
						
						cmd.Parameters.Add("@KbArticleID", KbArticleID);
						
						if (KbSearchLogID == 0)
						{
							cmd.Parameters.Add("@KbSearchLogID", System.DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@KbSearchLogID", KbSearchLogID);
						}
						
						cmd.Parameters.Add("@DateClickUTC", DateClickUTC);
						cmd.ExecuteNonQuery();
						// Read inside the lock, right after the insert on this connection, so no
						// other save in this process can run an insert in between.
						KbViewLogID = Convert.ToInt32(cmd.InsertId);
					}
					// Set after the lock is released and only if the insert and key read
					// succeeded.
					IsNewRow = false;
				}
				else
				{
					// The update needs no lock since it reads nothing back and the key is already
					// known.
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new CoreLab.MySql.MySqlCommand(@"update " + TableName + @" set UserTrackingCookieID=@UserTrackingCookieID, KbArticleID=@KbArticleID, KbSearchLogID=@KbSearchLogID, DateClickUTC=@DateClickUTC where KbViewLogID = @KbViewLogID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@KbViewLogID", KbViewLogID);
					if (UserTrackingCookieID == 0)
					{
						cmd.Parameters.Add("@UserTrackingCookieID", System.DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@UserTrackingCookieID", UserTrackingCookieID);
					}
					
					cmd.Parameters.Add("@KbArticleID", KbArticleID);
					
					if (KbSearchLogID == 0)
					{
						cmd.Parameters.Add("@KbSearchLogID", System.DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@KbSearchLogID", KbSearchLogID);
					}
					
					cmd.Parameters.Add("@DateClickUTC", DateClickUTC);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The command is disposed before its connection is closed, and each is skipped
				// when its creation never happened.
				if (cmd != null)
					cmd.Dispose();
	
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}




        /// <summary>
		/// This will load a the object with the values of the row from a query
        /// </summary>
        /// <param name="KbViewLogID_In"></param>
        /// <returns></returns>
        private bool Load(int KbViewLogID_In)
        {
            // Stays false when the type is neither SqlServer nor MySQLDirect, so Load then reports
            // no record.
            bool recordExists = false;
            using (new DataLayerImpersonate())   //Impersonate to desired DB if needed
            {

                switch (DataLayerGenerator_Settings.type)
                {

                    case DataLayerGenerator_DatabaseType.SqlServer:
                        recordExists = Load_SQL(KbViewLogID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        recordExists = Load_MySQLDirect(KbViewLogID_In);
                        break;

                }
            }
            // Runs outside the impersonation scope and also after a miss; FillRow has already
            // cleared the flags on a hit.
            ClearChangedFlags();

            return recordExists;
        }

        private bool Load_SQL(int KbViewLogID_In)
        {
            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [KbViewLogID] = @KbViewLogID",
					new SqlParameter("@KbViewLogID", KbViewLogID_In)))
			{
				// A miss returns before Clear, so the object keeps whatever values it had.
				if (!reader.Read())
					return false;

                // Clear runs first so that the object resets to the unsaved defaults before
                // FillRow copies the row in and marks it as saved.
                Clear();
                FillRow(reader);
            }
            return true;
        }

        private bool Load_MySQLDirect(int KbViewLogID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where KbViewLogID = @KbViewLogID", conn);
				cmd.CommandType = CommandType.Text;
                FillMySQLParams(cmd,
					new CoreLab.MySql.MySqlParameter("@KbViewLogID", KbViewLogID_In));
				// The reader null check and the false return both pass through the finally block,
				// which still releases reader, command and connection.
				reader = cmd.ExecuteReader();
				if (reader == null || !reader.Read())
					return false;

                // Same order as Load_SQL: reset, then copy the row, then FillRow sets IsNewRow
                // false.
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
	
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

        /// <summary>
        /// Returns the entity with the given key, or null if no such row exists
        /// </summary>
        /// <param name="KbViewLogID_In"></param>
        public static KbViewLogEntity Get(int KbViewLogID_In)
        {
            // Builds a fresh instance and loads it through Load; when no row has this key the
            // instance is discarded and null is returned.
            KbViewLogEntity retVal = new KbViewLogEntity();
            if (!retVal.Load(KbViewLogID_In)) retVal = null;
            return retVal;
        }

		public static KbViewLogEntity GetByKbViewLogID(int KbViewLogID_In)
		{
			// Reaches the row through GetItemFromQuery rather than Load, so on MySQLDirect the @id
			// parameter goes through ConvertParametersToMySQLDirect; it returns null when no row
			// matches.
			return GetItemFromQuery("select * from " + TableName + " where KbViewLogID = @id", new SqlParameter("@id", KbViewLogID_In));
		}

        /// <summary>
        /// This will fill current object instance from a reader. This exists so inheritors don't have to essentially copy 
		/// the GetList function and just overwrite the fill values part.
		/// This is also used so that there is only one place that fills the object.
        /// </summary>
        /// <param name="reader">A data reader that is returned from the database engine directly. This should not be closed.</param>
        public void FillRow(IDataReader reader)
        {
			object val;
            // The MySQL branch accepts DBNull in every column and converts with Convert, which
            // tolerates other numeric types from the provider; the SQL Server branch casts
            // directly and expects the exact column types.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
			   //Modeled for MySQL
			   val = reader["KbViewLogID"];
			   // A NULL key becomes 0, the DBNOKEY value.
			   if (val == System.DBNull.Value)
			   {
					KbViewLogID = 0;
				}
				else
				{
					KbViewLogID = Convert.ToInt32(val);	
				}
			   val = reader["UserTrackingCookieID"];
			   if (val == System.DBNull.Value)
			   {
					UserTrackingCookieID = 0;
				}
				else
				{
					// Convert.ToInt64 accepts any numeric column type the provider returns, for
					// example an int 7 becomes 7L.
					UserTrackingCookieID = Convert.ToInt64(val);	
				}
			   val = reader["KbArticleID"];
			   if (val == System.DBNull.Value)
			   {
					KbArticleID = 0;
				}
				else
				{
					KbArticleID = Convert.ToInt32(val);	
				}
			   val = reader["KbSearchLogID"];
			   if (val == System.DBNull.Value)
			   {
					KbSearchLogID = 0;
				}
				else
				{
					KbSearchLogID = Convert.ToInt32(val);	
				}
			   val = reader["DateClickUTC"];
			   if (val == System.DBNull.Value)
			   {
					DateClickUTC = DateTime.MinValue;
				}
				else
				{
					// A non-NULL date must already be a DateTime; the direct cast does no
					// conversion.
					DateClickUTC = (DateTime)val;	
				}
			}
			else
			{
			   //Modeled for SQL Server
			   KbViewLogID = (int)reader["KbViewLogID"];
			   // Only UserTrackingCookieID and KbSearchLogID are checked for DBNull here;
			   // KbViewLogID, KbArticleID and DateClickUTC are cast directly and must be non-NULL.
			   val = reader["UserTrackingCookieID"];
			   if (val == System.DBNull.Value)
			   {
					UserTrackingCookieID = 0;
				}
				else
				{
					UserTrackingCookieID = (Int64)val;	
				}
			   // The cast needs an int column value; a column of another numeric type would not
			   // unbox to int.
			   KbArticleID = (int)reader["KbArticleID"];
			   val = reader["KbSearchLogID"];
			   if (val == System.DBNull.Value)
			   {
					KbSearchLogID = 0;
				}
				else
				{
					KbSearchLogID = (int)val;	
				}
			   DateClickUTC = (DateTime)reader["DateClickUTC"];
			}		   		
			// A filled object is treated as an existing row, so the next Save updates it by
			// KbViewLogID.
			IsNewRow = false;
			// The setters above raised flags for every changed value; clearing them here makes a
			// freshly loaded object look unedited.
			ClearChangedFlags();
		}

		/// <summary>
		/// This will return a list of KbViewLogEntity for the ResultSet.
		/// It will use all the fields returned from the query.
		/// All the fields in the entity should be a sub-set of the fields returned in the query.
		/// </summary>
		public static List<KbViewLogEntity> GetListFromQuery (string query, params SqlParameter[] parameters) 
		{
            // Assigned on both branches below, so any type other than MySQLDirect takes the SQL
            // Server path.
            List<KbViewLogEntity> retVal;

            using (new DataLayerImpersonate())   //Impersonate to desired DB if needed
            {

                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {

                    // An empty extras array means no custom fields are copied for these rows.
                    retVal = GetListFromQuery_MySQLDirect(query, new string[0], parameters);

                }
                else
                {

                    retVal = GetListFromQuery_SQL(query, new string[0], parameters);

                }

            }

            return retVal;
        }

        public static List<KbViewLogEntity> GetListFromQuery_SQL (string query, string[] extras, params SqlParameter[] parameters) 
		{
			List<KbViewLogEntity> retVal = new List<KbViewLogEntity>();
            // The query text is run as given, so it must return every column FillRow reads, by
            // name.
            using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read()) 
				{
					KbViewLogEntity toAdd = new KbViewLogEntity();
					toAdd.FillRow(reader);

                    // Each name in extras must be a column of the result; its value, DBNull
                    // included, is stored for GetCustomField to return.
                    foreach (string extra in extras)
                    {
                        toAdd.htExtras[extra] = reader[extra];
                    }

					retVal.Add(toAdd);
				}
			}
			return retVal;
		}

        public static List<KbViewLogEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbViewLogEntity> retVal = new List<KbViewLogEntity>();

            // The query text and SqlParameters are rewritten before use, so callers can pass SQL
            // Server style parameters on either database.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            CoreLab.MySql.MySqlConnection conn = null;
            CoreLab.MySql.MySqlCommand cmd = null;
            CoreLab.MySql.MySqlDataReader reader = null;
            try
            {
                conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd = new CoreLab.MySql.MySqlCommand(convertedData.query, conn);
                cmd.CommandType = CommandType.Text;

                // convertedData.parameters may be null; FillMySQLParams then adds nothing.
                FillMySQLParams(cmd, convertedData.parameters);
                reader = cmd.ExecuteReader();

                // Rows are read one by one into new instances; an empty result gives an empty
                // list, never null.
                while (reader.Read())
                {
                    KbViewLogEntity toAdd = new KbViewLogEntity();
                    toAdd.FillRow(reader);

                    foreach (string extra in extras)
                    {
                        toAdd.htExtras[extra] = reader[extra];
                    }

                    retVal.Add(toAdd);
                }
            }
            finally
            {
                // Reader, then command, then connection are released, in the reverse of the order
                // they were created.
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

			return retVal;
		}

		/// <summary>
		/// This will return a list of KbViewLogEntity for the ResultSet.
		/// It will use all the fields returned from the query.
		/// All the fields in the entity should be a sub-set of the fields returned in the query.
		/// </summary>
		public static List<KbViewLogEntity> GetListFromQueryWithCustomFields (string query, string[] extras, params SqlParameter[] parameters) 
		{
            List<KbViewLogEntity> retVal;

            using (new DataLayerImpersonate())   //Impersonate to desired DB if needed
            {

                // Unlike GetListFromQuery, the switch names SqlServer explicitly; MySQLDirect is
                // the only type that takes the MySQL path.
                switch (DataLayerGenerator_Settings.type)
                {

                    case DataLayerGenerator_DatabaseType.SqlServer:
                        retVal = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retVal = GetListFromQuery_MySQLDirect(query, extras, parameters);
                        break;
                    default: // Covers Unexpected result, No DB Type Specified unknown types.
                        retVal = GetListFromQuery_SQL(query, extras, parameters);
                        break;
                }

            }

            return retVal;
		}

		public static KbViewLogEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts as an empty list so that an unknown database type falls through to the null
			// return below.
			List<KbViewLogEntity> list = new List<KbViewLogEntity>();

            using (new DataLayerImpersonate())   //Impersonate to desired DB if needed
            {

                switch (DataLayerGenerator_Settings.type)
                {

                    case DataLayerGenerator_DatabaseType.SqlServer:
                        list = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        list = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;

                }

            }
            // Every row of the result is read and built, and only the first is returned, so the
            // query's ordering decides which row that is.
            if (list.Count == 0)
				return null;
			return list[0];
		}

		public static List<KbViewLogEntity> GetAll()
        {
            // Null means no order by clause, so the rows come back in whatever order the database
            // returns them.
            return GetAll(null);
        }

        public static List<KbViewLogEntity> GetAll(string orderby)
		{
			string orderby2 = "";
			if (!String.IsNullOrEmpty(orderby))
			{
				// orderby is appended as SQL text, so it must be a complete ordering expression
				// such as "DateClickUTC desc".
				orderby2 = " order by " + orderby;
			}
			// With no parameters the query goes through GetListFromQuery, which picks the database
			// path.
			return GetListFromQuery(@"select * from " + TableName + orderby2);
		}

		public static Dictionary<int, KbViewLogEntity> GetDictionary()
		{
            // Keyed by KbViewLogID; if two rows ever share a key, the later row in the list
            // replaces the earlier one.
            Dictionary<int, KbViewLogEntity> dic = new Dictionary<int, KbViewLogEntity>();
			List<KbViewLogEntity> items = GetAll();
			foreach (KbViewLogEntity item in items)
			{
				dic[item.KbViewLogID] = item;
			}
			return dic;
		}

		public static List<KbViewLogEntity> GetListByPage(int pageindex, int pagesize, string select,
												string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// pageindex is zero-based: pageindex 2 with pagesize 10 skips 20 rows and takes the
			// next 10.
			return GetListByRange(pageindex*pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		public static List<KbViewLogEntity> GetListByRange(int skip, int take, string select,
												string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// totalItems starts at 0 so it has a value on every return path, the throw included.
			totalItems = 0;
			if(String.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// The parameters are copied into a list, and each query below gets its own array from
			// ToArray.
			List<SqlParameter> parms2 = new List<SqlParameter>(parms);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select {1} from {0} ", from, select);
			if(!String.IsNullOrEmpty(where))
				sb.AppendFormat("where {0} ", where);
			// An empty result from ConvertToRangedQuery sends the work to the fallback branch
			// below, which pages in memory.
			string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
			if(!String.IsNullOrEmpty(query))
			{
				sb.Length = 0;
				// The count reuses the same from and where text and the same parameters, so
				// totalItems counts every matching row, not only the page.
				sb.AppendFormat("select count(*) as num from {0} ", from);
				if(!String.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), parms2.ToArray());
				return GetListFromQuery(query, parms2.ToArray());
			}
			else
			{
				// Fallback: the whole filtered and ordered result is loaded, then sliced in
				// memory.
				sb.Length = 0;
				sb.AppendFormat("select {1} from {0} ", from, select);
				if(!String.IsNullOrEmpty(where))
					sb.AppendFormat("where {0} ", where);
				// Always true here, since an empty orderby already threw above.
				if(!String.IsNullOrEmpty(orderby))
					sb.AppendFormat("order by {0} ", orderby);
				List<KbViewLogEntity> results = new List<KbViewLogEntity>(GetListFromQuery(sb.ToString(), parms2.ToArray()));
				int s = skip;
				// A skip at or past the end returns an empty page and leaves totalItems at 0, even
				// when rows matched.
				if(s >= results.Count)
					return new List<KbViewLogEntity>();
				// The take is cut to what remains: with 25 rows, skip 20 and take 10, e is min(10,
				// 5) = 5, so rows 20 to 24 come back and totalItems is 25.
				int e = Math.Min(take, results.Count - s);
				List<KbViewLogEntity> page = new List<KbViewLogEntity>();
				page.AddRange(results.GetRange(s, e));
				totalItems = results.Count;
				return page;
			}
		}

	


		public static List<KbViewLogEntity> GetByKbArticleID(int KbArticleID_In)
		{
			// Returns every log row for the article, with no defined order; an article with no
			// views gives an empty list.
			return GetListFromQuery(@"select * from " + TableName + " where KbArticleID = @id",
				new SqlParameter("@id", KbArticleID_In));
		}

		public static List<KbViewLogEntity> GetByKbArticleID(int KbArticleID_In, string orderBy)
		{
			// orderBy is placed after "order by" as SQL text, so it must be a valid ordering
			// expression; an empty string would leave "order by" with nothing after it.
			return GetListFromQuery(@"select * from " + TableName + " where KbArticleID = @id order by " + orderBy,
				new SqlParameter("@id", KbArticleID_In));
		}	
		
		public static List<KbViewLogEntity> GetByKbSearchLogID(int KbSearchLogID_In)
		{
			// KbSearchLogID 0 is stored as NULL by Save, so passing 0 here matches no rows, since
			// NULL never equals 0.
			return GetListFromQuery(@"select * from " + TableName + " where KbSearchLogID = @id",
				new SqlParameter("@id", KbSearchLogID_In));
		}

		public static List<KbViewLogEntity> GetByKbSearchLogID(int KbSearchLogID_In, string orderBy)
		{
			return GetListFromQuery(@"select * from " + TableName + " where KbSearchLogID = @id order by " + orderBy,
				new SqlParameter("@id", KbSearchLogID_In));
		}	
		
		public static List<KbViewLogEntity> GetByUserTrackingCookieID(Int64 UserTrackingCookieID_In)
		{
			// The key is passed as Int64 to match the long column; as with KbSearchLogID, 0 is
			// stored as NULL and matches nothing.
			return GetListFromQuery(@"select * from " + TableName + " where UserTrackingCookieID = @id",
				new SqlParameter("@id", UserTrackingCookieID_In));
		}

		public static List<KbViewLogEntity> GetByUserTrackingCookieID(Int64 UserTrackingCookieID_In, string orderBy)
		{
			// orderBy is appended the same way as in the other ordered overloads and must be a
			// complete ordering expression.
			return GetListFromQuery(@"select * from " + TableName + " where UserTrackingCookieID = @id order by " + orderBy,
				new SqlParameter("@id", UserTrackingCookieID_In));
		}	

		#endregion
	}
}
