/*
 * Maps one row of the CustomDataFieldsInCustomTemplates table to an entity object and back. The
 * row is keyed by the pair CustomTemplateID and CustomFieldID, and the data goes to either SQL
 * Server or a direct MySQL connection, as DataLayerGenerator_Settings chooses. Property setters
 * raise per-column change flags, and FillRow, Load, Save and Clear reset them. IsNewRow is true on
 * a fresh or cleared instance and false once a row has been read or inserted, and it decides
 * whether Save issues an insert or an update. Every entity the read methods return, from Get by
 * key to paged lists, is filled by FillRow. Extra result columns the caller names go into a
 * case-insensitive dictionary read through GetCustomField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using CoreLab.MySql;
using System.Data.SqlClient;
using System.Security;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    /// <summary>
	/// Base class for CustomDataFieldInCustomTemplateEntity which implements basic table functionality and data saving and loading
	/// </summary>
	[Serializable]
    public class CustomDataFieldInCustomTemplateEntityBase : EntityBase
    {
        #region DBNOKEY constant
        /// <summary>
        /// Zero is also the value Clear and the DBNull branches of FillRow give both key
        /// properties, so a cleared instance holds this value in each key.
        /// </summary>
        public const int DBNOKEY = 0;
        #endregion

        #region Table Name
        /// <summary>
        /// Every SQL text in this class is built by concatenating this name. For SQL Server it is
        /// wrapped as [dbo].[prefix + CustomDataFieldsInCustomTemplates] so it works as a
        /// bracket-quoted, schema-qualified name. For the other database types the same prefixed
        /// name is returned without brackets or schema. With a prefix of "bn_", SQL Server gets
        /// [dbo].[bn_CustomDataFieldsInCustomTemplates] and MySQL gets
        /// bn_CustomDataFieldsInCustomTemplates.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    return "[dbo].[" + Constants.DBPrefix + "CustomDataFieldsInCustomTemplates" + "]";
                }
                else
                {
                    
                    return "" + Constants.DBPrefix + "CustomDataFieldsInCustomTemplates" + "";
                }
            }
        }
        #endregion

        #region Accessors
        #region CustomTemplateID
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CustomTemplateID;

        /// <summary>
        /// The flag is raised by the setter and lowered only by ClearChangedFlags. It is protected
        /// so subclasses can read it. Save writes every column whatever the flags say and only
        /// resets them afterwards.
        /// </summary>
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomTemplateID;

        /// <summary>
        /// First half of the composite key used in the where clauses of load, update and delete.
        /// Neither key column appears in an update's set list. Changing a key on a loaded instance
        /// therefore makes the next Save target the row with the new key pair, not the one it was
        /// read from.
        /// </summary>
        public int CustomTemplateID
        {
            [DebuggerStepThrough]
            get
            {
                return _CustomTemplateID;
            }
            [DebuggerStepThrough]
            set
            {
                // The flag is set only when the value actually changes, and it is never lowered
                // here. Setting 5 to 7 raises it; setting it back from 7 to 5 leaves it raised
                // until the next ClearChangedFlags.
                if (value != _CustomTemplateID)
                {
                    changeFlag_CustomTemplateID = true;
                }

                _CustomTemplateID = value;
            }
        }
        #endregion

        #region CustomFieldID
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CustomFieldID;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomFieldID;

        /// <summary>
        /// Second half of the composite key. It is matched together with CustomTemplateID;
        /// GetByCustomFieldID is the one method that queries on it alone.
        /// </summary>
        public int CustomFieldID
        {
            [DebuggerStepThrough]
            get
            {
                return _CustomFieldID;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _CustomFieldID)
                {
                    changeFlag_CustomFieldID = true;
                }

                _CustomFieldID = value;
            }
        }
        #endregion

        #region DisplayName
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DisplayName = string.Empty;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName;

        /// <summary>
        /// Starts as string.Empty, not null. Clear and the MySQL DBNull branch of FillRow restore
        /// that empty value.
        /// </summary>
        public string DisplayName
        {
            [DebuggerStepThrough]
            get
            {
                return _DisplayName;
            }
            [DebuggerStepThrough]
            set
            {
                // Once the flag is already set, the short-circuit skips the string comparison; the
                // outcome matches the other setters. Assigning null to a non-null name counts as a
                // change.
                if (!changeFlag_DisplayName && value != _DisplayName)
                {
                    changeFlag_DisplayName = true;
                }

                _DisplayName = value;
            }
        }
        #endregion

        #region IsVisible
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsVisible;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsVisible;

        /// <summary>
        /// The boolean columns are sent as bool SqlParameters on SQL Server and as 1 or 0 on MySQL.
        /// FillRow reads them back through Convert.ToBoolean, which turns any non-zero number into
        /// true.
        /// </summary>
        public bool IsVisible
        {
            [DebuggerStepThrough]
            get
            {
                return _IsVisible;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsVisible)
                {
                    changeFlag_IsVisible = true;
                }

                _IsVisible = value;
            }
        }
        #endregion

        #region IsVisibleToAgents
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsVisibleToAgents;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsVisibleToAgents;

        public bool IsVisibleToAgents
        {
            [DebuggerStepThrough]
            get
            {
                return _IsVisibleToAgents;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsVisibleToAgents)
                {
                    changeFlag_IsVisibleToAgents = true;
                }

                _IsVisibleToAgents = value;
            }
        }
        #endregion

        #region IsRequired
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsRequired;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsRequired;

        public bool IsRequired
        {
            [DebuggerStepThrough]
            get
            {
                return _IsRequired;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsRequired)
                {
                    changeFlag_IsRequired = true;
                }

                _IsRequired = value;
            }
        }
        #endregion

        #region IsRequiredToAgentRespondTicket
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsRequiredToAgentRespondTicket;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsRequiredToAgentRespondTicket;

        /// <summary>
        /// Same change-tracking pattern as the other boolean columns: raised on a real change,
        /// lowered only by ClearChangedFlags.
        /// </summary>
        public bool IsRequiredToAgentRespondTicket
        {
            [DebuggerStepThrough]
            get
            {
                return _IsRequiredToAgentRespondTicket;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsRequiredToAgentRespondTicket)
                {
                    changeFlag_IsRequiredToAgentRespondTicket = true;
                }

                _IsRequiredToAgentRespondTicket = value;
            }
        }
        #endregion

        #region IsRequiredToAgentCloseTicket
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsRequiredToAgentCloseTicket;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_IsRequiredToAgentCloseTicket;

        public bool IsRequiredToAgentCloseTicket
        {
            [DebuggerStepThrough]
            get
            {
                return _IsRequiredToAgentCloseTicket;
            }
            [DebuggerStepThrough]
            set
            {
                if (value != _IsRequiredToAgentCloseTicket)
                {
                    changeFlag_IsRequiredToAgentCloseTicket = true;
                }

                _IsRequiredToAgentCloseTicket = value;
            }
        }
        #endregion

        #region SortOrder
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _SortOrder;

        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_SortOrder;

        /// <summary>
        /// No range check is made; any int is stored. The SQL Server branch of FillRow casts it
        /// straight back with (int).
        /// </summary>
        public int SortOrder
        {
            [DebuggerStepThrough]
            get
            {
                return _SortOrder;
            }
            [DebuggerStepThrough]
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

        #endregion

        #region IsNewRow flag
        /// <summary>
        /// Flag for if this data record is new and needs to be inserted
        /// </summary>
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool IsNewRow = true;
        #endregion

        #region Custom Fields
        /// <summary>
        /// Holds query columns beyond the nine table columns. Keys compare case-insensitively, so
        /// "Total" and "total" name the same entry. Values are stored exactly as the reader returns
        /// them, so a null column arrives as DBNull.Value, not null. Clear does not empty this
        /// dictionary.
        /// </summary>
        [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region GetColumnNames

        /// <summary>
        /// The prefix is the given name plus a dot, or nothing when the name is null or empty. "t"
        /// gives "t.[CustomTemplateID],t.[CustomFieldID],..." ending in "t.[SortOrder]", and null
        /// gives "[CustomTemplateID],...". The brackets are SQL Server quoting.
        /// </summary>
        public static string GetColumnNames(string tableNameToUse)
        {
            return string.Format("{0}[CustomTemplateID],{0}[CustomFieldID],{0}[DisplayName],{0}[IsVisible],{0}[IsVisibleToAgents],{0}[IsRequired],{0}[IsRequiredToAgentRespondTicket],{0}[IsRequiredToAgentCloseTicket],{0}[SortOrder]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
        }

        #endregion

        #region Custom Property Get/Set

        /// <summary>
        /// Get a custom field that is contained in the query results
        /// </summary>
        /// <param name="fieldName">Name of the custom field to get</param>
        /// <returns>The object for the value assigned to the field, or null</returns>
        public object GetCustomField(string fieldName)
        {
            object value;
            // TryGetValue leaves value null when the key is absent. A missing field and a field
            // stored as null therefore both return null, while a database null returns
            // DBNull.Value.
            this.htExtras.TryGetValue(fieldName, out value);
            return value;
        }

        /// <summary>
        /// Used by the data layer to add custom fields that are included by queries
        /// </summary>
        /// <param name="fieldName">Name of the custom field to add</param>
        /// <param name="fieldValue">Value of the custom field</param>
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer overwrites an existing entry with the same case-insensitive name instead
            // of throwing as Dictionary.Add would.
            this.htExtras[fieldName] = fieldValue;
        }

        #endregion
    
    #region Clear
        /// <summary>
        /// Resets the data contained in this instance to be just like a new instance created with default constructor
        /// </summary>
        public void Clear()
        {
            // Values are assigned through the setters, which raise change flags for every field
            // that differed. The ClearChangedFlags call after them must stay last so the cleared
            // instance ends with no flags set.
            CustomTemplateID = 0;
            CustomFieldID = 0;
            DisplayName = string.Empty;
            IsVisible = false;
            IsVisibleToAgents = false;
            IsRequired = false;
            IsRequiredToAgentRespondTicket = false;
            IsRequiredToAgentCloseTicket = false;
            SortOrder = 0;

            ClearChangedFlags();
            // Marks the instance as new again, so the next Save inserts rather than updates.
            IsNewRow = true;
        }
		#endregion
		
		#region ClearChangeFlags
		/// <summary>
		/// Lowers all nine column flags. Clear, FillRow, Load and Save call it, and a subclass
		/// adding columns would have to add its flags here too.
		/// </summary>
		public void ClearChangedFlags()
        {
            changeFlag_CustomTemplateID = false;
            changeFlag_CustomFieldID = false;
            changeFlag_DisplayName = false;
            changeFlag_IsVisible = false;
            changeFlag_IsVisibleToAgents = false;
            changeFlag_IsRequired = false;
            changeFlag_IsRequiredToAgentRespondTicket = false;
            changeFlag_IsRequiredToAgentCloseTicket = false;
            changeFlag_SortOrder = false;
        }
		#endregion

        #region FillMySqlParams
        /// <summary>
		/// Helper for mysql direct connections to add parameters to the command
		/// </summary>
		/// <param name="cmd">Command to add parameters to</param>
		/// <param name="ps">Parameters to add</param>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			// With the params keyword a caller passing nothing still gets an empty array. Null
			// arrives only when passed explicitly, and then no parameters are added.
			if (ps == null) return;

			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
        #endregion

        #region Delete
        /// <summary>
		/// Deletes the row with the key values passed from the table
		/// </summary>
		protected static void Delete(int CustomTemplateID_In, int CustomFieldID_In)
        {
            // Deletes by both key values together, so only the row matching the pair is removed.
            // Unlike Save and Load, this method opens no DataLayerImpersonate scope of its own and
            // always builds SqlParameter objects.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where CustomTemplateID=@customtemplateid and CustomFieldID=@customfieldid" ,
                new SqlParameter("@customtemplateid", CustomTemplateID_In), new SqlParameter("@customfieldid", CustomFieldID_In));
        }
		#endregion
		
        #region Save
        /// <summary>
        /// Virtual method to allow subclasses to override the saving mechanism
        /// </summary>
        public virtual void Save() 
        {
            // The database work of both branches runs inside this using block, so the scope object
            // is disposed even when a save throws.
            using (new DataLayerImpersonate())
            {
                DataLayerGenerator_DatabaseType type = DataLayerGenerator_Settings.type;
                // If the configured type is neither SqlServer nor MySQLDirect, neither branch runs
                // and nothing is written, yet the flags below are still cleared.
                if (type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if (type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                // Reached only when the chosen Save_ method returns normally. If it throws, the
                // change flags keep their values.
                this.ClearChangedFlags();
            }
        }
        #endregion

        #region Save_SQL
        /// <summary>
        /// Saves the data using SQL
        /// </summary>
        protected void Save_SQL()
        {
            // IsNewRow chooses between insert and update. It is lowered only after the insert
            // statement returns, so an insert that throws leaves it true, and the next Save tries
            // the insert again.
            if (IsNewRow)
            {
                using (SqlDataReader _tmp_rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                        "insert into " + TableName + " ([CustomTemplateID], [CustomFieldID], [DisplayName], [IsVisible], [IsVisibleToAgents], [IsRequired], [IsRequiredToAgentRespondTicket], [IsRequiredToAgentCloseTicket], [SortOrder]) values (@CustomTemplateID, @CustomFieldID, @DisplayName, @IsVisible, @IsVisibleToAgents, @IsRequired, @IsRequiredToAgentRespondTicket, @IsRequiredToAgentCloseTicket, @SortOrder)",
                        new SqlParameter("@CustomTemplateID", CustomTemplateID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@IsVisible", IsVisible), new SqlParameter("@IsVisibleToAgents", IsVisibleToAgents), new SqlParameter("@IsRequired", IsRequired), new SqlParameter("@IsRequiredToAgentRespondTicket", IsRequiredToAgentRespondTicket), new SqlParameter("@IsRequiredToAgentCloseTicket", IsRequiredToAgentCloseTicket), new SqlParameter("@SortOrder", SortOrder)
					))
                {
                    // Advances over any result the insert produces; nothing is read from it.
                    _tmp_rdr.Read();
                }
                IsNewRow = false;
            }
            else
            {
                // Every non-key column is written, changed or not. The affected-row count is not
                // checked, so an update whose key pair matches no row completes without error and
                // changes nothing.
                SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
                        "update " + TableName + " set [DisplayName]=@DisplayName, [IsVisible]=@IsVisible, [IsVisibleToAgents]=@IsVisibleToAgents, [IsRequired]=@IsRequired, [IsRequiredToAgentRespondTicket]=@IsRequiredToAgentRespondTicket, [IsRequiredToAgentCloseTicket]=@IsRequiredToAgentCloseTicket, [SortOrder]=@SortOrder where [CustomTemplateID] = @CustomTemplateID and [CustomFieldID] = @CustomFieldID",
                        new SqlParameter("@CustomTemplateID", CustomTemplateID), new SqlParameter("@CustomFieldID", CustomFieldID), new SqlParameter("@DisplayName", DisplayName), new SqlParameter("@IsVisible", IsVisible), new SqlParameter("@IsVisibleToAgents", IsVisibleToAgents), new SqlParameter("@IsRequired", IsRequired), new SqlParameter("@IsRequiredToAgentRespondTicket", IsRequiredToAgentRespondTicket), new SqlParameter("@IsRequiredToAgentCloseTicket", IsRequiredToAgentCloseTicket), new SqlParameter("@SortOrder", SortOrder)
					);
            }
        }
        #endregion

        #region Save_MySQLDirect
        /// <summary>
        /// Saves the data using the MySQL direct connection
        /// </summary>
        protected void Save_MySQLDirect()
        {
			MySqlConnection conn = null;
			MySqlCommand command = null;

			try
			{
				if (IsNewRow)
				{
					// Inserts from every instance in the process are serialized on the shared
					// ensureNoOtherSaves object. The update branch below opens its connection
					// without this lock.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        command = new MySqlCommand("insert into " + TableName + " (CustomTemplateID, CustomFieldID, DisplayName, IsVisible, IsVisibleToAgents, IsRequired, IsRequiredToAgentRespondTicket, IsRequiredToAgentCloseTicket, SortOrder) values (@CustomTemplateID, @CustomFieldID, @DisplayName, @IsVisible, @IsVisibleToAgents, @IsRequired, @IsRequiredToAgentRespondTicket, @IsRequiredToAgentCloseTicket, @SortOrder)", conn);
                        command.CommandType = System.Data.CommandType.Text;
                        command.Parameters.Add("@CustomTemplateID", CustomTemplateID);
                        command.Parameters.Add("@CustomFieldID", CustomFieldID);
                        command.Parameters.Add("@DisplayName", DisplayName);
                        // MySQL receives the booleans as the integers 1 and 0 rather than as bool
                        // values.
                        command.Parameters.Add("@IsVisible", (IsVisible ? 1 : 0));
                        command.Parameters.Add("@IsVisibleToAgents", (IsVisibleToAgents ? 1 : 0));
                        command.Parameters.Add("@IsRequired", (IsRequired ? 1 : 0));
                        command.Parameters.Add("@IsRequiredToAgentRespondTicket", (IsRequiredToAgentRespondTicket ? 1 : 0));
                        command.Parameters.Add("@IsRequiredToAgentCloseTicket", (IsRequiredToAgentCloseTicket ? 1 : 0));
                        command.Parameters.Add("@SortOrder", SortOrder);

                        command.ExecuteNonQuery();
					}
                    // Set after the lock is released and only once ExecuteNonQuery has returned,
                    // so a failed insert leaves the instance still marked as new.
                    IsNewRow = false;
				}
				else
				{
					// no lock required
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    command = new MySqlCommand("update " + TableName + " set DisplayName=@DisplayName, IsVisible=@IsVisible, IsVisibleToAgents=@IsVisibleToAgents, IsRequired=@IsRequired, IsRequiredToAgentRespondTicket=@IsRequiredToAgentRespondTicket, IsRequiredToAgentCloseTicket=@IsRequiredToAgentCloseTicket, SortOrder=@SortOrder where CustomTemplateID = @CustomTemplateID and CustomFieldID = @CustomFieldID", conn);
                    command.CommandType = System.Data.CommandType.Text;
                    command.Parameters.Add("@CustomTemplateID", CustomTemplateID);
                    command.Parameters.Add("@CustomFieldID", CustomFieldID);
                    command.Parameters.Add("@DisplayName", DisplayName);
                    command.Parameters.Add("@IsVisible", (IsVisible ? 1 : 0));
                    command.Parameters.Add("@IsVisibleToAgents", (IsVisibleToAgents ? 1 : 0));
                    command.Parameters.Add("@IsRequired", (IsRequired ? 1 : 0));
                    command.Parameters.Add("@IsRequiredToAgentRespondTicket", (IsRequiredToAgentRespondTicket ? 1 : 0));
                    command.Parameters.Add("@IsRequiredToAgentCloseTicket", (IsRequiredToAgentCloseTicket ? 1 : 0));
                    command.Parameters.Add("@SortOrder", SortOrder);

                    command.ExecuteNonQuery();
				}
			}
			finally
			{
				// The null checks cover failures before an object was created; a throwing
				// connection constructor, for example, leaves both null. The command is disposed
				// before the connection is closed and disposed.
				if (command != null) command.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
        }
		#endregion

        #region Load
        /// <summary>
        /// Used by Get to read the row for the key pair. It returns false when no row matches or
        /// when the database type is neither of the two handled. The flags are cleared after the
        /// scope in every case, including the not-found case where the instance stays untouched.
        /// </summary>
        private bool Load(int CustomTemplateID_In, int CustomFieldID_In)
        {
            bool ret = false;
            using (new DataLayerImpersonate())
            {
                DataLayerGenerator_DatabaseType type = DataLayerGenerator_Settings.type;
                if (type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    ret = Load_SQL(CustomTemplateID_In, CustomFieldID_In);
                }
                else if (type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = Load_MySQLDirect(CustomTemplateID_In, CustomFieldID_In);
                }
            }
            ClearChangedFlags();
            return ret;
        }
        #endregion

        #region Load_SQL
        /// <summary>
        /// Loads a data row from the table based on the key values passed in using SQL
        /// </summary>
        private bool Load_SQL(int CustomTemplateID_In, int CustomFieldID_In)
        {
            // select * is enough because FillRow looks columns up by name, so column order in the
            // table does not matter.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [CustomTemplateID] = @CustomTemplateID and [CustomFieldID] = @CustomFieldID" ,
                new SqlParameter("@CustomTemplateID", CustomTemplateID_In), new SqlParameter("@CustomFieldID", CustomFieldID_In)
					))
            {
                // With no matching row the method returns before Clear, leaving the instance as it
                // was. Only the first row is read; any further rows are ignored.
                if (!rdr.Read())
                {
                    return false;
                }
                // Clear resets IsNewRow and the flags before FillRow overwrites all nine columns.
                // It leaves the custom-field dictionary as it is.
                Clear();
                FillRow(rdr);
            }

            return true;
        }
        #endregion

        #region Load_MySQLDirect
        /// <summary>
        /// Loads a data row from the table based on the key values passed in using the MySQL direct connection
        /// </summary>
        private bool Load_MySQLDirect(int CustomTemplateID_In, int CustomFieldID_In)
        {
			MySqlConnection conn = null;
			MySqlCommand command = null;
			MySqlDataReader reader = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                command = new MySqlCommand("select * from " + TableName + " where CustomTemplateID = @CustomTemplateID and CustomFieldID = @CustomFieldID", conn);
                command.CommandType = System.Data.CommandType.Text;
				// Uses MySqlParameter objects directly here instead of SqlParameters passed
				// through the converter that the list methods use.
				FillMySQLParams(command, new MySqlParameter("@CustomTemplateID", CustomTemplateID_In), new MySqlParameter("@CustomFieldID", CustomFieldID_In));

				reader = command.ExecuteReader();
                // A null reader is treated like an empty result, so the method reports not found
                // instead of throwing.
                if (reader == null || !reader.Read())
				{
					return false;
				}
				Clear();
				FillRow(reader);
			}
			finally
			{
				// The reader is closed first, then the command disposed, then the connection
				// closed, so every object opened above is released even on early return or
				// exception.
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (command != null) command.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

			return true;
        }
        #endregion

        #region Get
        /// <summary>
		/// Gets a data row from the table based on the key values passed in
		/// </summary>
		public static CustomDataFieldInCustomTemplateEntity Get(int CustomTemplateID_In, int CustomFieldID_In)
        {
            // Creates the derived entity type, so callers receive
            // CustomDataFieldInCustomTemplateEntity and never a bare base instance. When Load
            // finds no row the result is null, never a half-filled object.
            CustomDataFieldInCustomTemplateEntity retData = new CustomDataFieldInCustomTemplateEntity();
            if (!retData.Load(CustomTemplateID_In, CustomFieldID_In))
            {
                retData = null;
            }
            return retData;
        }
        #endregion

        #region FillRow
        /// <summary>
        /// Takes a raw data row from an executed data reader and fills the fields of the current instance
        /// </summary>
        /// <param name="reader">IDataReader instance that is reading the SQL results</param>
        public void FillRow(IDataReader reader)
        {
            // In the MySQL branch each column is read by name. A DBNull becomes the same default
            // Clear uses: 0, string.Empty or false. Convert accepts whatever numeric type the
            // provider returns, so a TINYINT 1 in IsVisible becomes true and a BIGINT 7 in
            // SortOrder becomes 7.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // remember a mysql datareader doesn't know ordinals
                object o = reader["CustomTemplateID"];
                if (o == DBNull.Value)
                {
                    CustomTemplateID = 0;
                }
                else
                {
                    CustomTemplateID = Convert.ToInt32(o);
                }
                
                o = reader["CustomFieldID"];
                if (o == DBNull.Value)
                {
                    CustomFieldID = 0;
                }
                else
                {
                    CustomFieldID = Convert.ToInt32(o);
                }
                
                o = reader["DisplayName"];
                if (o == DBNull.Value)
                {
                    DisplayName = string.Empty;
                }
                else
                {
                    DisplayName = o.ToString();
                }
                
                o = reader["IsVisible"];
                if (o == DBNull.Value)
                {
                    IsVisible = false;
                }
                else
                {
                    IsVisible = Convert.ToBoolean(o);
                }
                
                o = reader["IsVisibleToAgents"];
                if (o == DBNull.Value)
                {
                    IsVisibleToAgents = false;
                }
                else
                {
                    IsVisibleToAgents = Convert.ToBoolean(o);
                }
                
                o = reader["IsRequired"];
                if (o == DBNull.Value)
                {
                    IsRequired = false;
                }
                else
                {
                    IsRequired = Convert.ToBoolean(o);
                }
                
                o = reader["IsRequiredToAgentRespondTicket"];
                if (o == DBNull.Value)
                {
                    IsRequiredToAgentRespondTicket = false;
                }
                else
                {
                    IsRequiredToAgentRespondTicket = Convert.ToBoolean(o);
                }
                
                o = reader["IsRequiredToAgentCloseTicket"];
                if (o == DBNull.Value)
                {
                    IsRequiredToAgentCloseTicket = false;
                }
                else
                {
                    IsRequiredToAgentCloseTicket = Convert.ToBoolean(o);
                }
                
                o = reader["SortOrder"];
                if (o == DBNull.Value)
                {
                    SortOrder = 0;
                }
                else
                {
                    SortOrder = Convert.ToInt32(o);
                }
                
            }
            else
            {
                //If we are using a SQL data reader, then we can get the fields by their names
                CustomTemplateID = (int)reader["CustomTemplateID"];
                // The SQL Server branch casts directly, so the int and string columns must come
                // back non-null with exactly those types. A DBNull here throws
                // InvalidCastException instead of falling back to a default.
                CustomFieldID = (int)reader["CustomFieldID"];
                DisplayName = (string)reader["DisplayName"];
                IsVisible = Convert.ToBoolean(reader["IsVisible"]);
                IsVisibleToAgents = Convert.ToBoolean(reader["IsVisibleToAgents"]);
                IsRequired = Convert.ToBoolean(reader["IsRequired"]);
                IsRequiredToAgentRespondTicket = Convert.ToBoolean(reader["IsRequiredToAgentRespondTicket"]);
                IsRequiredToAgentCloseTicket = Convert.ToBoolean(reader["IsRequiredToAgentCloseTicket"]);
                SortOrder = (int)reader["SortOrder"];
            }

            // The row now exists in the database, so a later Save updates it. The setters above
            // raised flags for every column that differed from the previous values, and
            // ClearChangedFlags lowers them so the filled instance starts unchanged.
            this.IsNewRow = false;
            this.ClearChangedFlags();
        }
        #endregion

        #region GetListFromQuery
        /// <summary>
        /// Gets a list of entities based on a SQL query, expecting all columns of this table to be returned
        /// </summary>
        /// <param name="query">SQL query to run</param>
        /// <param name="parameters">Variable amount of SQL parameters to pass in (or none)</param>
        public static List<CustomDataFieldInCustomTemplateEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            // Runs without extra columns. Any type other than MySQLDirect takes the SQL Server
            // path here, unlike Save and Load, which do nothing for an unknown type.
            List<CustomDataFieldInCustomTemplateEntity> ret;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    ret = GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
            return ret;
        }
        #endregion

        #region GetListFromQuery_SQL
        /// <summary>
        /// Gets a list of entities based on a SQL query, expecting all columns of this table to be returned using the Microsoft SQL Server data layer
        /// </summary>
        /// <param name="query">SQL query to run</param>
        /// <param name="extras">List of custom columns in the query</param>
        /// <param name="parameters">Variable amount of SQL parameters to pass in (or none)</param>
        public static List<CustomDataFieldInCustomTemplateEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInCustomTemplateEntity> list = new List<CustomDataFieldInCustomTemplateEntity>();
            // The caller's SqlParameters are passed as given. Each row becomes a new entity
            // through FillRow, then every name in extras is copied from the current row, so each
            // extra name must be a column of the result set. The extras array must not be null;
            // the callers in this class pass an empty array.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
            {
                while (rdr.Read())
                {
                    CustomDataFieldInCustomTemplateEntity newItem = new CustomDataFieldInCustomTemplateEntity();
                    newItem.FillRow(rdr);
                    foreach (string s in extras)
                        newItem.htExtras[s] = rdr[s];
                    list.Add(newItem);
                }
            }
            return list;
        }
        #endregion

        #region GetListFromQuery_MySQLDirect
        /// <summary>
        /// Gets a list of entities based on a SQL query, expecting all columns of this table to be returned using the MySQL direct connection
        /// </summary>
        /// <param name="query">SQL query to run</param>
        /// <param name="extras">List of custom columns in the query</param>
        /// <param name="parameters">Variable amount of SQL parameters to pass in (or none)</param>
        public static List<CustomDataFieldInCustomTemplateEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInCustomTemplateEntity> list = new List<CustomDataFieldInCustomTemplateEntity>();
            // The query text and SqlParameters are first translated by
            // ConvertParametersToMySQLDirect. The command is built from the returned data.query
            // and data.parameters, not from the originals.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
            MySqlConnection conn = null;
            MySqlCommand command = null;
            MySqlDataReader reader = null;
            try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                command = new MySqlCommand(data.query, conn);
                command.CommandType = System.Data.CommandType.Text;
                FillMySQLParams(command, data.parameters);
				reader = command.ExecuteReader();
				// Each row is filled and collected exactly as in the SQL Server version, including
				// the copy of extra columns into the dictionary.
				while (reader.Read())
				{
					CustomDataFieldInCustomTemplateEntity newItem = new CustomDataFieldInCustomTemplateEntity();
					newItem.FillRow(reader);
                    foreach (string s in extras)
                        newItem.htExtras[s] = reader[s];
					list.Add(newItem);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (command != null) command.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

			return list;
        }
        #endregion

        #region GetListFromQueryWithCustomFields
        /// <summary>
        /// Gets a list of entities based on a SQL query, expecting all columns of this table to be returned
        /// </summary>
        /// <param name="query">SQL query to run</param>
        /// <param name="extras">List of custom columns in the query</param>
        /// <param name="parameters">Variable amount of SQL parameters to pass in (or none)</param>
        public static List<CustomDataFieldInCustomTemplateEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomDataFieldInCustomTemplateEntity> ret;
            using (new DataLayerImpersonate())
            {
                // MySQLDirect goes to the MySQL path, and every other type, including unknown
                // ones, uses the SQL Server path.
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
        #endregion

        #region GetItemFromQuery
        /// <summary>
        /// Gets a single entity based on a SQL query, expecting all columns of this table to be returned
        /// </summary>
        /// <param name="query">SQL query to run</param>
        /// <param name="parameters">Variable amount of SQL parameters to pass in (or none)</param>
        public static CustomDataFieldInCustomTemplateEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // The list starts empty, so an unknown database type yields null instead of throwing.
            // The whole result is read before the first entity is taken: a query returning three
            // rows builds three entities and discards two.
            List<CustomDataFieldInCustomTemplateEntity> list = new List<CustomDataFieldInCustomTemplateEntity>();
            using (new DataLayerImpersonate())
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
            if (list.Count == 0)
            {
                return null;
            }
            return list[0];
        }
        #endregion

        #region GetAll
        /// <summary>
		/// Gets all rows
		/// </summary>
        public static List<CustomDataFieldInCustomTemplateEntity> GetAll()
        {
            // Passing null skips the order by clause, so rows come back in whatever order the
            // database returns them.
            return GetAll(null);
        }

        public static List<CustomDataFieldInCustomTemplateEntity> GetAll(string orderby)
        {
            string whereString = "";
            if (!string.IsNullOrEmpty(orderby))
            {
                // The text is appended as is and must be a valid SQL ordering clause. "SortOrder
                // desc" gives "select * from <table> order by SortOrder desc".
                whereString = " order by " + orderby;
            }
            return GetListFromQuery("select * from " + TableName + whereString);
        }
        #endregion

        #region GetListByPage
        /// <summary>
		/// Gets a list of items by page index
		/// </summary>
		/// <param name="pageindex">0-indexed page to get</param>
		/// <param name="pagesize">size of the pages being queried</param>
		/// <param name="select">Select clause for query</param>
		/// <param name="from">from clause for query</param>
		/// <param name="orderby">Orderby clause for query (required)</param>
		/// <param name="where">Where clause for query, or null for none</param>
		/// <param name="totalItems">During return, populated with the total number of items in the query, ignoring paging</param>
		/// <returns></returns>
		public static List<CustomDataFieldInCustomTemplateEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Converts a zero-based page to a row offset. Page 2 with size 20 gives skip 40 and
			// take 20, which are rows 41 to 60.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}
        #endregion

        #region GetListByRange
        /// <summary>
		/// Gets a list of items by range of rows
		/// </summary>
		/// <param name="skip">Number of rows to skip (0-indexed) to get to the desired data</param>
		/// <param name="take">Number of rows to take in the page</param>
		/// <param name="select">Select clause for query</param>
		/// <param name="from">from clause for query</param>
		/// <param name="orderby">Orderby clause for query (required)</param>
		/// <param name="where">Where clause for query, or null for none</param>
		/// <param name="totalItems">During return, populated with the total number of items in the query, ignoring paging</param>
		/// <param name="parms">Parameters to pass to sql with the query</param>
		/// <returns></returns>
		public static List<CustomDataFieldInCustomTemplateEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // totalItems is set before the check, so the out value is 0 even when an
            // ArgumentException is thrown for a missing orderby.
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
            {
                throw new ArgumentException("orderby is required");
            }
			// Each query below gets its own array from ToArray, but the arrays hold the same
			// parameter objects.
			List<SqlParameter> list = new List<SqlParameter>(parms);
			StringBuilder sb = new StringBuilder();
			// In the format, {0} is the from clause and {1} the select list. select "*", from "T"
			// and where "a = 1" give "select * from T where a = 1 ".
			sb.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
			{
				sb.AppendFormat("where {0} ", where);
			}
            // A non-empty string from ConvertToRangedQuery means paging can run in the database.
            // The method then counts matching rows and runs the ranged query. An empty result
            // falls through to loading everything and slicing in memory.
            string outstr = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(outstr))
            {
                sb.Length = 0;
                // The count reuses the from and where clauses but not the select list or ordering,
                // so totalItems counts matching rows regardless of paging.
                sb.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    sb.AppendFormat("where {0} ", where);
                }
                totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), list.ToArray());
				return GetListFromQuery(outstr, list.ToArray());
            }

            sb.Length = 0;
            sb.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                sb.AppendFormat("where {0} ", where);
            }
            if (!string.IsNullOrEmpty(orderby))
            {
                sb.AppendFormat("order by {0} ", orderby);
            }
			// The fallback reads every matching row in order, then slices. With 45 rows, skip 40
			// and take 20, safeTake is min(20, 45 - 40) = 5, so rows 41 to 45 are returned and
			// totalItems is 45.
			List<CustomDataFieldInCustomTemplateEntity> fullResults = new List<CustomDataFieldInCustomTemplateEntity>(GetListFromQuery(sb.ToString(), list.ToArray()));
			int safeSkip = skip;
            // When the offset lies past the last row, an empty list is returned before totalItems
            // is assigned, so the caller sees 0 here. Skip 50 on 45 rows returns no rows and a
            // total of 0.
            if (safeSkip >= fullResults.Count)
            {
                return new List<CustomDataFieldInCustomTemplateEntity>();
            }
			int safeTake = Math.Min(take, fullResults.Count - safeSkip);
            List<CustomDataFieldInCustomTemplateEntity> rangedResults = new List<CustomDataFieldInCustomTemplateEntity>();
            rangedResults.AddRange(fullResults.GetRange(safeSkip, safeTake));
            totalItems = fullResults.Count;
            return rangedResults;
        }
        #endregion

        #region GetByCustomFieldID
        /// <summary>
		/// Gets all rows from the CustomFieldID key provided
		/// </summary>
		public static List<CustomDataFieldInCustomTemplateEntity> GetByCustomFieldID(int CustomFieldID_In)
        {
            // Returns every template entry that uses the given custom field. Without an ordering
            // clause the row order is up to the database.
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id", 
                new SqlParameter("@id", CustomFieldID_In));
        }

        /// <summary>
        /// Gets all rows from the CustomFieldID key provided
        /// </summary>
        public static List<CustomDataFieldInCustomTemplateEntity> GetByCustomFieldID(int CustomFieldID_In, string orderBy)
        {
            // orderBy is appended as raw SQL. Unlike GetAll, this overload does not check for an
            // empty value, so the caller must always supply a clause.
            return GetListFromQuery("select * from " + TableName + " where CustomFieldID = @id order by " + orderBy,
                new SqlParameter("@id", CustomFieldID_In));
        }
        
        #endregion

        #region GetByCustomTemplateID
        /// <summary>
		/// Gets all rows from the CustomTemplateID key provided
		/// </summary>
		public static List<CustomDataFieldInCustomTemplateEntity> GetByCustomTemplateID(int CustomTemplateID_In)
        {
            // Returns all field entries of one template. Callers wanting them in display order can
            // use the overload with an ordering clause, such as "SortOrder".
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID = @id", 
                new SqlParameter("@id", CustomTemplateID_In));
        }

        /// <summary>
        /// Gets all rows from the CustomTemplateID key provided
        /// </summary>
        public static List<CustomDataFieldInCustomTemplateEntity> GetByCustomTemplateID(int CustomTemplateID_In, string orderBy)
        {
            // Same raw append as the CustomFieldID overload: the ordering text becomes part of the
            // query unchanged, and an empty value is not checked for.
            return GetListFromQuery("select * from " + TableName + " where CustomTemplateID = @id order by " + orderBy,
                new SqlParameter("@id", CustomTemplateID_In));
        }
        
        #endregion

	}
}
