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
	/// Base entity class which provides code for a single database table.
	/// </summary>
	[Serializable()]
	public class TicketAttachmentEntityBase:EntityBase
	{
		public TicketAttachmentEntityBase()
		{
		}
	#region Null Values

	/// <summary>
	/// Database Null Value for TicketMessageID
	/// </summary>
	public const int DBNOKEY = 0;

	#endregion

	#region Constants

	/// <summary>
	/// Database Table/View name with schema
	/// </summary>
	public static String TableName
	{
		get
		{
			// SQL Server gets the dbo schema and bracket quoting, while MySQL gets the bare
			// prefixed name.
			if ( DataLayerGenerator_Settings.IsSqlServer == true )
			{
				return "[dbo].[" + Constants.DBPrefix + "TicketAttachments]";
			}
            else
			{
				return Constants.DBPrefix + "TicketAttachments";
			}
		}
	}

	#endregion
	
	#region Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Dictionary of custom user fields for the entity
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string,object> htExtras = new Dictionary<string,object>( StringComparer.OrdinalIgnoreCase );
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int64 _TicketMessageID;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_TicketMessageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _TicketID;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_TicketID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _TicketAttachmentID;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_TicketAttachmentID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _FileNameOriginal = string.Empty;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_FileNameOriginal;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _FileNameOnDisk = string.Empty;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_FileNameOnDisk;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _CidTagName = string.Empty;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_CidTagName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _Length;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_Length;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int64 _CRC;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_CRC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _CreationDateUTC = DateTime.MinValue;
		/// <summary>
		/// Check value to show when field was changed
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Boolean changeFlag_CreationDateUTC;
		
	#endregion

	#region Properties

	///<summary>
	///Value of the TicketMessageID column
	///</summary>
		public Int64 TicketMessageID
		{
			[DebuggerStepThrough()]
			get { return this._TicketMessageID; }
			[DebuggerStepThrough()]
			set
			{
				// The change flag is set only when the value actually differs, so assigning the
				// same value doesn't mark the field as changed.
				if( value != _TicketMessageID)
					this.changeFlag_TicketMessageID = true;
				_TicketMessageID = value;
			}
		}

	///<summary>
	///Value of the TicketID column
	///</summary>
		public Int32 TicketID
		{
			[DebuggerStepThrough()]
			get { return this._TicketID; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _TicketID)
					this.changeFlag_TicketID = true;
				_TicketID = value;
			}
		}

	///<summary>
	///Value of the TicketAttachmentID column
	///</summary>
		public Int32 TicketAttachmentID
		{
			[DebuggerStepThrough()]
			get { return this._TicketAttachmentID; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _TicketAttachmentID)
					this.changeFlag_TicketAttachmentID = true;
				_TicketAttachmentID = value;
			}
		}

	///<summary>
	///Value of the FileNameOriginal column
	///</summary>
		public String FileNameOriginal
		{
			[DebuggerStepThrough()]
			get { return this._FileNameOriginal; }
			[DebuggerStepThrough()]
			set
			{
				// Strings are compared by value, so assigning an equal string doesn't set the
				// flag.
				if( value != _FileNameOriginal)
					this.changeFlag_FileNameOriginal = true;
				_FileNameOriginal = value;
			}
		}

	///<summary>
	///Value of the FileNameOnDisk column
	///</summary>
		public String FileNameOnDisk
		{
			[DebuggerStepThrough()]
			get { return this._FileNameOnDisk; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _FileNameOnDisk)
					this.changeFlag_FileNameOnDisk = true;
				_FileNameOnDisk = value;
			}
		}

	///<summary>
	///Value of the CidTagName column
	///</summary>
		public String CidTagName
		{
			[DebuggerStepThrough()]
			get { return this._CidTagName; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _CidTagName)
					this.changeFlag_CidTagName = true;
				_CidTagName = value;
			}
		}

	///<summary>
	///Value of the Length column
	///</summary>
		public Int32 Length
		{
			[DebuggerStepThrough()]
			get { return this._Length; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _Length)
					this.changeFlag_Length = true;
				_Length = value;
			}
		}

	///<summary>
	///Value of the CRC column
	///</summary>
		public Int64 CRC
		{
			[DebuggerStepThrough()]
			get { return this._CRC; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _CRC)
					this.changeFlag_CRC = true;
				_CRC = value;
			}
		}

	///<summary>
	///Value of the CreationDateUTC column
	///</summary>
		public DateTime CreationDateUTC
		{
			[DebuggerStepThrough()]
			get { return this._CreationDateUTC; }
			[DebuggerStepThrough()]
			set
			{
				if( value != _CreationDateUTC)
					this.changeFlag_CreationDateUTC = true;
				_CreationDateUTC = value;
			}
		}

	#endregion

	#region Column Names

	/// <summary>
	/// Return a formatted string of all the table column names.
	/// </summary>
	/// <param name="tableNameToUse">Name of the table</param>
	/// <returns>String of all the table column names with an optional table name prefix</returns>
	public static String GetColumnNames(String tableNameToUse)
	{
		// Column names are wrapped in square brackets, which is SQL Server syntax. A non-empty
		// prefix gets a dot added, for example "t" gives "t.[TicketID]".
		return string.Format("{0}[TicketMessageID],{0}[TicketID],{0}[TicketAttachmentID],{0}[FileNameOriginal],{0}[FileNameOnDisk],{0}[CidTagName],{0}[Length],{0}[CRC],{0}[CreationDateUTC]", (string.IsNullOrEmpty( tableNameToUse) ? "" : tableNameToUse + ".") );
	}

	#endregion
	
	#region Custom Fields

	/// <summary>
	/// Returns the value of the requested custom field
	/// </summary>
	/// <param name="fieldName">Name of the custom field</param>
	/// <returns></returns>
	public Object GetCustomField(string fieldName)
	{
	  object val;
	  // A missing field name returns null. Lookup ignores case.
	  htExtras.TryGetValue(fieldName, out val);
	  return val;
	}

	/// <summary>
	/// Adds or replaces a custom field value
	/// </summary>
	/// <param name="fieldName">Name of the custom field</param>
	/// <param name="fieldValue">Value of the custom field</param>
	public void AddCustomField(string fieldName, object fieldValue)
	{
	  htExtras[fieldName] = fieldValue;
	}

	#endregion

	#region Odds and Ends

	/// <summary>
	/// Resets the entity to a clean state
	/// </summary>
		public void Clear()
		{
			this.TicketMessageID      = 0;
			this.TicketID             = 0;
			this.TicketAttachmentID   = 0;
			this.FileNameOriginal     = String.Empty;
			this.FileNameOnDisk       = String.Empty;
			this.CidTagName           = String.Empty;
			this.Length               = 0;
			this.CRC                  = 0;
			this.CreationDateUTC      = DateTime.MinValue;
			// Clear goes through the property setters, which set the change flags, so the flags
			// have to be reset afterwards. IsNewRow is set back to true so the next Save inserts a
			// row.
			ClearChangedFlags();
			IsNewRow = true;
		}
	/// <summary>
	/// Clear out all the flags for which fields have been changed since last save
	/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_TicketMessageID = false;
			changeFlag_TicketID = false;
			changeFlag_TicketAttachmentID = false;
			changeFlag_FileNameOriginal = false;
			changeFlag_FileNameOnDisk = false;
			changeFlag_CidTagName = false;
			changeFlag_Length = false;
			changeFlag_CRC = false;
			changeFlag_CreationDateUTC = false;
		}
	/// <summary>
	/// Adds parameters to a command
	/// </summary>
	/// <param name="cmd">Command object to add parameters to</param>
	/// <param name="ps">Parameters to add</param>
	protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
	{
		// A null params array adds nothing instead of throwing.
		if (ps == null)
			return;
		foreach (MySqlParameter param in ps)
			cmd.Parameters.Add(param);
	}
	#endregion

	#region Static Methods

	/// <summary>
	/// Delete a row in the database
	/// </summary>
	/// <param name="TicketAttachmentID_In">TicketAttachmentID of the row to delete</param>
	protected static void Delete(Int32 TicketAttachmentID_In)
	{
		// This delete runs through DataLayerShortcut with a SqlParameter and returns nothing, so
		// deleting an ID that doesn't exist is not reported.
		string sql = "delete from " + TableName + " where TicketAttachmentID=@ticketattachmentid";
		DataLayerShortcut.ExecuteNonQuery(sql, new SqlParameter("@ticketattachmentid", TicketAttachmentID_In));
	}
	#endregion
	
	#region Instance Methods

	/// <summary>
	/// Saves the current object to the database. Determines if this is a new row or updates the object in the database.
	/// </summary>
	public virtual void Save()
	{
		using(new DataLayerImpersonate())
		{
			// Any database type other than SqlServer or MySQLDirect falls through without saving,
			// but the changed flags are still cleared.
			switch (DataLayerGenerator_Settings.type)
			{
				case DataLayerGenerator_DatabaseType.SqlServer:
					Save_SQL();
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					Save_MySQLDirect();
					break;
					
			}
			// The changed flags are cleared only after the save call returns. If the save throws,
			// the flags stay set.
			ClearChangedFlags();
		}
	}
	/// <summary>
	/// Insert or update the current object to the database using SQL Server.
	/// </summary>
	protected void Save_SQL()
	{
			if ( IsNewRow )
			{
				// Insert row into database and retrieve the ID
					SqlDataReader dr = SqlHelper.ExecuteReader(
									DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([TicketMessageID], [TicketID], [FileNameOriginal], [FileNameOnDisk], [CidTagName], [Length], [CRC], [CreationDateUTC]) values (@TicketMessageID, @TicketID, @FileNameOriginal, @FileNameOnDisk, @CidTagName, @Length, @CRC, @CreationDateUTC);  select Scope_Identity() as TicketAttachmentID;"
									, new SqlParameter("@TicketMessageID", TicketMessageID), new SqlParameter("@TicketID", TicketID), new SqlParameter("@FileNameOriginal", FileNameOriginal), new SqlParameter("@FileNameOnDisk", FileNameOnDisk), string.IsNullOrEmpty(CidTagName) ? new SqlParameter("@CidTagName", DBNull.Value) : new SqlParameter("@CidTagName", CidTagName), new SqlParameter("@Length", Length), new SqlParameter("@CRC", CRC), new SqlParameter("@CreationDateUTC", CreationDateUTC));
					try
					{
						dr.Read();
						// The identity comes back as a numeric value, and its text form is parsed
						// into Int32, so an identity above Int32.MaxValue would throw here.
						this.TicketAttachmentID = Int32.Parse(dr["TicketAttachmentID"].ToString()) ;
					}
					finally
					{
						if (dr != null) dr.Dispose();
					}

				// After a successful insert the object switches to update mode, so calling Save
				// again updates the same row instead of inserting a duplicate.
				IsNewRow = false;
			}
			else
			{
				// existing row so update it
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [TicketMessageID]=@TicketMessageID, [TicketID]=@TicketID, [FileNameOriginal]=@FileNameOriginal, [FileNameOnDisk]=@FileNameOnDisk, [CidTagName]=@CidTagName, [Length]=@Length, [CRC]=@CRC, [CreationDateUTC]=@CreationDateUTC where [TicketAttachmentID] = @TicketAttachmentID"
								, new SqlParameter("@TicketMessageID", TicketMessageID), new SqlParameter("@TicketID", TicketID), new SqlParameter("@FileNameOriginal", FileNameOriginal), new SqlParameter("@FileNameOnDisk", FileNameOnDisk), string.IsNullOrEmpty(CidTagName) ? new SqlParameter("@CidTagName", DBNull.Value) : new SqlParameter("@CidTagName", CidTagName), new SqlParameter("@Length", Length), new SqlParameter("@CRC", CRC), new SqlParameter("@CreationDateUTC", CreationDateUTC), new SqlParameter("@TicketAttachmentID", TicketAttachmentID));
			}
	}

	/// <summary>
	/// Insert or update the current object to the database.
	/// </summary>
	protected void Save_MySQLDirect()
	{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;

			try
			{
				if ( IsNewRow )
				{
					// The insert and the read of InsertId run under a shared lock, so new MySQL
					// rows are saved one at a time across every entity that uses this lock object.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (TicketMessageID, TicketID, FileNameOriginal, FileNameOnDisk, CidTagName, Length, CRC, CreationDateUTC) values (@TicketMessageID, @TicketID, @FileNameOriginal, @FileNameOnDisk, @CidTagName, @Length, @CRC, @CreationDateUTC)", conn);
						cmd.CommandType = CommandType.Text;
						cmd.Parameters.Add("@TicketMessageID", this.TicketMessageID);
						cmd.Parameters.Add("@TicketID", this.TicketID);
						cmd.Parameters.Add("@FileNameOriginal", this.FileNameOriginal);
						cmd.Parameters.Add("@FileNameOnDisk", this.FileNameOnDisk);
						// This matches the SQL Server path: an empty tag is saved as NULL.
						if (CidTagName == null || CidTagName.Length == 0)
							cmd.Parameters.Add("@CidTagName", DBNull.Value);
						else
							cmd.Parameters.Add("@CidTagName", this.CidTagName);
						cmd.Parameters.Add("@Length", this.Length);
						cmd.Parameters.Add("@CRC", this.CRC);
						cmd.Parameters.Add("@CreationDateUTC", this.CreationDateUTC);
						cmd.ExecuteNonQuery();
						// InsertId is read from the same command that ran the insert, which is why
						// the connection must stay open until after this line.
						this.TicketAttachmentID = Convert.ToInt32(cmd.InsertId);
					}
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set TicketMessageID=@TicketMessageID, TicketID=@TicketID, FileNameOriginal=@FileNameOriginal, FileNameOnDisk=@FileNameOnDisk, CidTagName=@CidTagName, Length=@Length, CRC=@CRC, CreationDateUTC=@CreationDateUTC where TicketAttachmentID = @TicketAttachmentID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@TicketMessageID", this.TicketMessageID);
					cmd.Parameters.Add("@TicketID", this.TicketID);
					cmd.Parameters.Add("@TicketAttachmentID", this.TicketAttachmentID);
					cmd.Parameters.Add("@FileNameOriginal", this.FileNameOriginal);
					cmd.Parameters.Add("@FileNameOnDisk", this.FileNameOnDisk);
					if (CidTagName == null || CidTagName.Length == 0)
						cmd.Parameters.Add("@CidTagName", DBNull.Value);
					else
						cmd.Parameters.Add("@CidTagName", this.CidTagName);
					cmd.Parameters.Add("@Length", this.Length);
					cmd.Parameters.Add("@CRC", this.CRC);
					cmd.Parameters.Add("@CreationDateUTC", this.CreationDateUTC);
					cmd.ExecuteNonQuery();
				}
			}
			finally 
			{
				// The command and connection are released even when the insert or update throws,
				// and anything not yet created is skipped.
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
	/// Load the current object from the database for the given TicketAttachmentID
	/// </summary>
	/// <returns>True if the load was successful, false otherwise</returns>
		bool Load(Int32 TicketAttachmentID_In)
		{
			bool retVal = false;
			using(new DataLayerImpersonate())
			{
				// Any other database type leaves retVal false, so Get returns null.
				switch (DataLayerGenerator_Settings.type)
				{
				case DataLayerGenerator_DatabaseType.SqlServer:
					retVal = Load_SQL(TicketAttachmentID_In);
					break;
				case DataLayerGenerator_DatabaseType.MySQLDirect:
					retVal = Load_MySQLDirect(TicketAttachmentID_In);
					break;
				}
			}
			ClearChangedFlags();
			return retVal;
		}
		/// <summary>
		/// Load the current object from the database for the given TicketAttachmentID using SQL Server
		/// </summary>
		/// <returns>True if the load was successful, false otherwise</returns>
		bool Load_SQL(Int32 TicketAttachmentID_In)
		{
			SqlDataReader dr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [TicketAttachmentID] = @TicketAttachmentID", new SqlParameter("@TicketAttachmentID", TicketAttachmentID_In));
			try
			{
				if (dr.Read())
				{
					// Clear runs before FillRow so the object starts from default values. When no
					// row is found the object is left unchanged and false is returned.
					Clear();
					FillRow(dr);
				}
				else
					return false;
			}
			finally
			{
				if (dr != null) dr.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Load the current object from the database for the given TicketAttachmentID using MySQL
		/// </summary>
		/// <returns>True if the load was successful, false otherwise</returns>
		bool Load_MySQLDirect(Int32 TicketAttachmentID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader dr = null;
			try
			{
				conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where TicketAttachmentID = @TicketAttachmentID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@TicketAttachmentID", TicketAttachmentID_In));
				dr = cmd.ExecuteReader();
				if (dr != null && dr.Read())
				{
					Clear();
					FillRow(dr);
				}
				else
					return false;
			}
			finally 
			{
				// The reader is closed before the command and the connection are released.
				if (dr != null)
				{
					dr.Close();
					dr.Dispose();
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
		#endregion

		#region Public Static Get

		/// <summary>
		/// Retrieve a single row into a new object.
		/// </summary>
		/// <param name="TicketAttachmentID_In">TicketAttachmentID of the row to retrieve</param>
		/// <returns>A populated entity, if not found a null object is returned</returns>
		public static TicketAttachmentEntity Get(Int32 TicketAttachmentID_In)
		{
			TicketAttachmentEntity retVal = new TicketAttachmentEntity();
			// Get returns null both when no row exists and when the database type is not handled.
			if (false == retVal.Load(TicketAttachmentID_In))
				retVal = null;
			return retVal;
		}
		
		/// <summary>
		/// Retrieve a row into an object by TicketAttachmentID
		/// </summary>
		/// <param name="TicketAttachmentID_In">TicketAttachmentID of the row to retrieve</param>
		/// <returns>A populated entity, if not found a null object is returned</returns>
		public static TicketAttachmentEntity GetByTicketAttachmentID(Int32 TicketAttachmentID_In)
		{
			// This returns the same result as Get, but it goes through the generic query path,
			// which converts the parameters for MySQL.
			return TicketAttachmentEntity.GetItemFromQuery("select * from " + TableName + " where TicketAttachmentID = @id", new SqlParameter("@id", TicketAttachmentID_In));
		}

		/// <summary>
		/// Populate the entity from a reader
		/// </summary>
		/// <param name="reader">Reader to read from</param>
		public void FillRow(IDataReader reader)
		{
			object o;

			// MySQL can hand back column values as types other than the ones declared here, so
			// each value goes through Convert and NULL is mapped to the field's default value.
			if (DataLayerGenerator_Settings.IsMySQLDirect == true)
			{
				// special code for MySQL because it does a bunch of type conversion when pulling it out of the database
				o = reader["TicketMessageID"];
				if (o == DBNull.Value)
					this.TicketMessageID = 0;
				else
					this.TicketMessageID = Convert.ToInt64(o);
				o = reader["TicketID"];
				if (o == DBNull.Value)
					this.TicketID = 0;
				else
					this.TicketID = Convert.ToInt32(o);
				o = reader["TicketAttachmentID"];
				if (o == DBNull.Value)
					this.TicketAttachmentID = 0;
				else
					this.TicketAttachmentID = Convert.ToInt32(o);
				o = reader["FileNameOriginal"];
				if (o == DBNull.Value)
					this.FileNameOriginal = String.Empty;
				else
					this.FileNameOriginal = o.ToString();
				o = reader["FileNameOnDisk"];
				if (o == DBNull.Value)
					this.FileNameOnDisk = String.Empty;
				else
					this.FileNameOnDisk = o.ToString();
				o = reader["CidTagName"];
				if (o == DBNull.Value)
					this.CidTagName = String.Empty;
				else
					this.CidTagName = o.ToString();
				o = reader["Length"];
				if (o == DBNull.Value)
					this.Length = 0;
				else
					this.Length = Convert.ToInt32(o);
				o = reader["CRC"];
				if (o == DBNull.Value)
					this.CRC = 0;
				else
					this.CRC = Convert.ToInt64(o);
				o = reader["CreationDateUTC"];
				if (o == DBNull.Value)
					this.CreationDateUTC = DateTime.MinValue;
				else
					this.CreationDateUTC = (DateTime) o;
			}
			else
			{
				// On SQL Server the columns are cast directly, so only CidTagName may be NULL. A
				// NULL in any other column, or a column type that doesn't match the cast, throws
				// InvalidCastException.
				this.TicketMessageID      = (Int64) reader["TicketMessageID"];
				this.TicketID             = (Int32) reader["TicketID"];
				this.TicketAttachmentID   = (Int32) reader["TicketAttachmentID"];
				this.FileNameOriginal     = (String) reader["FileNameOriginal"];
				this.FileNameOnDisk       = (String) reader["FileNameOnDisk"];
				o = reader["CidTagName"];
				if (o == DBNull.Value)
					this.CidTagName = String.Empty;
				else
					this.CidTagName           = (String) o;
				this.Length               = (Int32) reader["Length"];
				this.CRC                  = (Int64) reader["CRC"];
				this.CreationDateUTC      = (DateTime) reader["CreationDateUTC"];
			}
			// A row that was read from the database is marked as existing, so a later Save updates
			// it instead of inserting it.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		#endregion
		
		#region List Helper Methods

		/// <summary>
		/// Returns the results of the query
		/// </summary>
		/// <param name="query">SQL query</param>
		/// <param name="parameters">Array of SqlParameters, they will automatically be converted for MySQL if needed</param>
		/// <returns>A list of entities.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketAttachmentEntity> entities;

			using(new DataLayerImpersonate())
			{
				// Every type other than MySQLDirect is treated as SQL Server here.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					entities = TicketAttachmentEntity.GetListFromQuery_MySQLDirect(query, new string[0] , parameters);
				else
					entities = TicketAttachmentEntity.GetListFromQuery_SQL(query, new string[0] , parameters);
			}

			return entities;
		}

		/// <summary>
		/// Return a list of this object type using the query given. Use SQL Server.
		/// </summary>
		/// <param name="query">SQL query to get a list of this object type from.</param>
		/// <param name="extras">string array of extra fields to retrieve</param>
		/// <param name="parameters">SqlParameters to pass into the database</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketAttachmentEntity> entities = new List<TicketAttachmentEntity>();
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
				while (reader.Read())
				{
					// Load each given object type with the data from the reader
					TicketAttachmentEntity entity = new TicketAttachmentEntity();
					entity.FillRow(reader);
					// Each extra name must be a column in the query's result, otherwise reading it
					// from the reader fails. Extras are stored by name without regard to case.
					foreach (string str in extras)
						entity.htExtras[str] = reader[str];
					entities.Add(entity);
				}
			return entities;
		}

		/// <summary>
		/// Return a list of this object type using the query given. Use MySQL.
		/// </summary>
		/// <param name="query">SQL query to get a list of this object type from.</param>
		/// <param name="extras">string array of extra fields to retrieve</param>
		/// <param name="parameters">SqlParameters to pass into the database (auto converted for MySQL)</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketAttachmentEntity> entities = new List<TicketAttachmentEntity>();

			// quick convert of query, SqlParameters to their MySQL counterparts
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection( DataLayerGenerator_Settings.DBSTRING );
				conn.Open();
				cmd = new MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, converted.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					// Load each given object type with the data from the reader
					TicketAttachmentEntity entity = new TicketAttachmentEntity();
					entity.FillRow(reader);
					foreach (string str in extras)
						entity.htExtras[str] = reader[str];
					entities.Add(entity);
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
			return entities;			
		}

		/// <summary>
		/// Return a list of objects using the query given.  
		/// Extra field names must be specified along with SqlParameters.
		/// Extra fields can be accessed by using the htExtras dictionary and the extra field name.
		/// </summary>
		/// <param name="query">SQL query</param>
		/// <param name="extras">string array of extra fields to retrieve</param>
		/// <param name="parameters">Array of SqlParameters, they will automatically be converted for MySQL if needed</param>
		/// <returns>A list of entities.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<TicketAttachmentEntity> entities;

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						entities = TicketAttachmentEntity.GetListFromQuery_SQL(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						entities = TicketAttachmentEntity.GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					// Unknown database types fall back to SQL Server, unlike Save and Load, which
					// do nothing for them.
					default:
                        entities = TicketAttachmentEntity.GetListFromQuery_SQL(query, extras, parameters);
                        break;
				}
			}
			
			return entities;
		}

		/// <summary>
		/// Get a single entity from a given query
		/// </summary>
		/// <param name="query">SQL query</param>
		/// <param name="parameters">Array of SqlParameters, they will automatically be converted for MySQL if needed</param>
		/// <returns>A populated entity. If not found, null is returned</returns>
		public static TicketAttachmentEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<TicketAttachmentEntity> list = new List<TicketAttachmentEntity>();

			using(new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						list = TicketAttachmentEntity.GetListFromQuery_SQL(query, new string[0] , parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = TicketAttachmentEntity.GetListFromQuery_MySQLDirect(query, new string[0] , parameters);
						break;
				}
			}
			// When a query matches several rows, only the first row is returned, in whatever order
			// the query produces.
			if (list.Count == 0)
				return null;
			else
				return list[0];
		}
		#endregion
		
		#region List Generation Static Methods
		
		/// <summary>
		/// Retrieve all records from the TicketAttachmentEntity table.
		/// </summary>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetAll()
		{
			return GetAll(null);
		}
		
		/// <summary>
		///  Retrieve all records from the TicketAttachmentEntity table.
		/// </summary>
		/// <param name="orderby">A comma delimited set of SQL conditions for sorting. Specify "DESC" after a condition to reverse sort.</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetAll(string orderby)
		{
			string orderByClause = "";
			
			// A null or empty orderby leaves the rows in the order the database returns them.
			if(!string.IsNullOrEmpty (orderby))
			{
				orderByClause = " order by " + orderby;
			}

			List<TicketAttachmentEntity> entities = TicketAttachmentEntity.GetListFromQuery("select * from " + TableName + orderByClause);

			return entities;
		}	

		/// <summary>
		/// Retrieve all records from the TicketAttachmentEntity table as a dictionary.
		/// </summary>
		/// <returns>A dictionary of TicketAttachmentEntity objects</returns>
		public static Dictionary<int, TicketAttachmentEntity> GetDictionary()
		{
			var retVal = new Dictionary<int, TicketAttachmentEntity>();
			var entities = GetAll();
			foreach(var entity in entities)
				retVal[entity.TicketAttachmentID] = entity;
			return retVal;
		}

		/// <summary>
		/// Retrieve a list of TicketAttachmentEntity objects by a paged result.
		/// </summary>
		/// <param name="pageindex">0-based index of page to retrieve</param>
		/// <param name="pagesize">Number of items per page</param>
		/// <param name="select">Select part of the query (i.e. "*", "TicketAttachmentID, Name", etc.)</param>
		/// <param name="from">From part of the query. Can be just the table name or an inner/outer join</param>
		/// <param name="orderby">Order by part of the query (i.e. "TicketAttachmentID desc", etc.)</param>
		/// <param name="where">Where part of the query</param>
		/// <param name="totalItems">Out paramater containing the total number of records that would be retrieved without page limiting</param>
		/// <param name="parms">Array of SqlParameters, they will automatically be converted for MySQL if needed</param>
		/// <returns>Strongly typed generic list of TicketAttachmentEntity</returns>
		public static List<TicketAttachmentEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// The page index is turned into a row offset. Example: pageindex 2 with pagesize 10
			// skips 20 rows and takes rows 21 to 30. A large index times a large size can overflow
			// int.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Retrieve a list of TicketAttachmentEntity objects by a range.
		/// </summary>
		/// <param name="skip">Number of records to skip</param>
		/// <param name="take">Number of records to take</param>
		/// <param name="select">Select part of the query (i.e. "*", "TicketAttachmentID, Name", etc.)</param>
		/// <param name="from">From part of the query. Can be just the table name or an inner/outer join</param>
		/// <param name="orderby">Order by part of the query (i.e. "TicketAttachmentID desc", etc.)</param>
		/// <param name="where">Where part of the query</param>
		/// <param name="totalItems">Out paramater containing the total number of records that would be retrieved without page limiting</param>
		/// <param name="parms">Array of SqlParameters, they will automatically be converted for MySQL if needed</param>
		/// <returns>Strongly typed generic list of TicketAttachmentEntity</returns>
		public static List<TicketAttachmentEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			totalItems = 0;
			// Ranged queries need a stable order, since without one the rows in a given page could
			// change between calls, so orderby is required on both paths.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			// The same parameter array is used by both the count query and the data query, so
			// every parameter named in the where text has to be supplied here.
			var parameters = new List<SqlParameter>(parms);
			var query = new StringBuilder();
			query.AppendFormat("select {1} from {0} ", from, select);
			if(!string.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);

			// Attempt to convert to native SQL syntax, if not available returns null, otherwise if null then a manual range is required
			var convertedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			if (!string.IsNullOrEmpty(convertedQuery))
			{
				query.Length = 0;
				query.AppendFormat("select count(*) as num from {0} ", from);
				// The count query reuses the same filter and parameters as the ranged query, so
				// totalItems counts every matching row, not just the rows of the requested page.
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);

				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parameters.ToArray());
				return TicketAttachmentEntity.GetListFromQuery(convertedQuery, parameters.ToArray());
			}
			else
			{
				// Native ranged query can't be constructed for this database type
				// So we need to do a manual range
				query.Length = 0;
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);
				if (!string.IsNullOrEmpty(orderby))
					query.AppendFormat("order by {0} ", orderby);
				var entities = new List<TicketAttachmentEntity>(TicketAttachmentEntity.GetListFromQuery(query.ToString(), parameters.ToArray()));
				var skipCount = skip;
				// A skip at or past the end returns an empty list and leaves totalItems at 0, not
				// the real row count. Example: 25 rows with skip 30 gives an empty list and
				// totalItems 0.
				if (skipCount >= entities.Count)
					return new List<TicketAttachmentEntity>();
				// takeCount is trimmed so the last page may be short. Example: 25 rows, skip 20,
				// take 10 gives 5 rows, and totalItems is 25.
				var takeCount = Math.Min(take, entities.Count - skipCount);
				var retVal = new List<TicketAttachmentEntity>();
				retVal.AddRange(entities.GetRange(skipCount, takeCount));
				totalItems = entities.Count;
				return retVal;
			}
		}

		/// <summary>
		/// Retrieve a list of TicketAttachmentEntity objects by TicketMessageID
		/// </summary>
		/// <param name="TicketMessageID_In">Search parameter</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetByTicketMessageID(Int64 TicketMessageID_In)
		{
			return TicketAttachmentEntity.GetListFromQuery("select * from " + TableName + " where TicketMessageID = @id", new SqlParameter("@id", TicketMessageID_In));
		}
		
		/// <summary>
		/// Retrieve a list of TicketAttachmentEntity objects by TicketMessageID
		/// </summary>
		/// <param name="TicketMessageID_In">Search parameter</param>
		/// <param name="orderBy">Column to order the results by</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetByTicketMessageID(Int64 TicketMessageID_In, string orderBy)
		{
			// orderBy is joined into the query text as is, so it must be trusted column text, and
			// it cannot be empty.
			return TicketAttachmentEntity.GetListFromQuery("select * from " + TableName + " where TicketMessageID = @id order by " + orderBy, new SqlParameter("@id", TicketMessageID_In));
		}
		
		/// <summary>
		/// Retrieve a list of TicketAttachmentEntity objects by TicketID
		/// </summary>
		/// <param name="TicketID_In">Search parameter</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetByTicketID(Int32 TicketID_In)
		{
			return TicketAttachmentEntity.GetListFromQuery("select * from " + TableName + " where TicketID = @id", new SqlParameter("@id", TicketID_In));
		}
		
		/// <summary>
		/// Retrieve a list of TicketAttachmentEntity objects by TicketID
		/// </summary>
		/// <param name="TicketID_In">Search parameter</param>
		/// <param name="orderBy">Column to order the results by</param>
		/// <returns>Strongly typed Generic List of TicketAttachmentEntity.  If no entities are found the list is empty</returns>
		public static List<TicketAttachmentEntity> GetByTicketID(Int32 TicketID_In, string orderBy)
		{
			return TicketAttachmentEntity.GetListFromQuery("select * from " + TableName + " where TicketID = @id order by " + orderBy, new SqlParameter("@id", TicketID_In));
		}
		
		#endregion
	}
}
