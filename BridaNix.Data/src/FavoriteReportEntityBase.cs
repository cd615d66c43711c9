/*
 * Maps one row of the FavoriteReports table to an object and gives static helpers that read rows
 * into lists, dictionaries, pages or single items. The instance can insert or update its own row.
 * Every database call branches on DataLayerGenerator_Settings: the SQL Server path uses SqlHelper
 * with SqlParameter, and the MySQL path uses CoreLab MySqlCommand. Both read paths end in FillRow,
 * which copies columns into the properties and marks the object as an existing row. IsNewRow
 * decides whether Save inserts or updates. Property setters raise per-column change flags, and
 * Clear, Save, Load and FillRow reset them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;

using Microsoft.ApplicationBlocks.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace BridaNix.Data 
{
	/// <summary>
	/// Base for FavoriteReportEntity, which the static readers instantiate with its parameterless
	/// constructor. Because the class is marked Serializable, binary serialization also covers
	/// htExtras, so any value put there must itself be serializable.
	/// </summary>
	[Serializable]
	public class FavoriteReportEntityBase : EntityBase
	{
		 
		// = = = = = = = = = = = 
		//  shared by all entities
		public const int DBNOKEY = 0;
		/// <summary>
		/// True means the next Save runs an INSERT and takes the generated key. False means Save
		/// runs an UPDATE keyed on FavoriteReportID. A successful insert or FillRow sets it to
		/// false, and Clear sets it back to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		/// <summary>
		/// Keys ignore case, so "Rank" and "rank" name one entry. It is filled by AddCustomField
		/// and by the list loaders' extras, and Clear leaves it untouched.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		 
		   
		/// <summary>
		/// Recomputed on every read from the current settings. With a prefix such as "app_", SQL
		/// Server gets "[dbo].[app_FavoriteReports]" and any other database type gets
		/// "app_FavoriteReports".
		/// </summary>
		public static string TableName
		{
            get 
			{ 
                if(DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "FavoriteReports]";
                else
                    return Constants.DBPrefix + "FavoriteReports";
			}
		}
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : FavoriteReportID
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _FavoriteReportID;
		/// <summary>
		/// Raised by the setter when the value changes and lowered only by ClearChangedFlags. The
		/// other changeFlag_ fields follow the same rule for their columns.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FavoriteReportID;
		public int FavoriteReportID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _FavoriteReportID; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  // The flag is raised only on a real change and then stays raised. For example,
			  // setting 5 to 7 raises it, and setting it back to 5 does not lower it.
			  if (value != this._FavoriteReportID){
			     changeFlag_FavoriteReportID = true;
			  }
			  _FavoriteReportID = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : UserID
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _UserID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_UserID;
		public int UserID
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _UserID; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (value != this._UserID){
			     changeFlag_UserID = true;
			  }
			  _UserID = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : ReportItemGuid
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid _ReportItemGuid = Guid.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ReportItemGuid;
		public Guid ReportItemGuid
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ReportItemGuid; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  // Once the flag is set, the extra check skips the comparison. The outcome is the
			  // same as the plain comparison used for the int columns.
			  if (!changeFlag_ReportItemGuid && value != this._ReportItemGuid){
			     changeFlag_ReportItemGuid = true;
			  }
			  _ReportItemGuid = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : DisplayName
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DisplayName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName;
		public string DisplayName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DisplayName; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  // String != compares contents, so assigning an equal string does not raise the flag.
			  // Null and "" count as different, so setting "" over null raises it.
			  if (!changeFlag_DisplayName && value != this._DisplayName){
			     changeFlag_DisplayName = true;
			  }
			  _DisplayName = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : DateRange
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DateRange;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateRange;
		public string DateRange
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _DateRange; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (!changeFlag_DateRange && value != this._DateRange){
			     changeFlag_DateRange = true;
			  }
			  _DateRange = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : MaxRows
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _MaxRows;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_MaxRows;
		public int? MaxRows
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _MaxRows; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  // The lifted comparison treats null and 0 as different, so changing null to 0 raises
			  // the flag.
			  if (value != this._MaxRows){
			     changeFlag_MaxRows = true;
			  }
			  _MaxRows = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : SortBy
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _SortBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_SortBy;
		public string SortBy
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _SortBy; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (!changeFlag_SortBy && value != this._SortBy){
			     changeFlag_SortBy = true;
			  }
			  _SortBy = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : ChartType
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ChartType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChartType;
		public string ChartType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ChartType; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (!changeFlag_ChartType && value != this._ChartType){
			     changeFlag_ChartType = true;
			  }
			  _ChartType = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : ChartColumns
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ChartColumns;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChartColumns;
		public string ChartColumns
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ChartColumns; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (!changeFlag_ChartColumns && value != this._ChartColumns){
			     changeFlag_ChartColumns = true;
			  }
			  _ChartColumns = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : GroupBy
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _GroupBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_GroupBy;
		public string GroupBy
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _GroupBy; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (!changeFlag_GroupBy && value != this._GroupBy){
			     changeFlag_GroupBy = true;
			  }
			  _GroupBy = value;
			}
		}			
		 
		 
		// = = = = = = = = = = = 
		// = = = = = = = = = = = 
		//		Column : FilterBy
		// = = = = = = = = = = = 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _FilterBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool changeFlag_FilterBy;
		public string FilterBy
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _FilterBy; }		
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{
			  if (!changeFlag_FilterBy && value != this._FilterBy){
			     changeFlag_FilterBy = true;
			  }
			  _FilterBy = value;
			}
		}		
 
		 
		/// <summary>
		/// Builds a bracketed column list for all eleven columns, optionally qualified. For
		/// example, "f" gives "f.[FavoriteReportID],f.[UserID],...". Null or empty gives bare names
		/// such as "[FavoriteReportID]".
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
		   return string.Format("{0}[FavoriteReportID],{0}[UserID],{0}[ReportItemGuid],{0}[DisplayName],{0}[DateRange],{0}[MaxRows],{0}[SortBy],{0}[ChartType],{0}[ChartColumns],{0}[GroupBy],{0}[FilterBy]", string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
		}
				
		// allow user to add/remove name-value pairs when columns are not enough
		// these pairs only "sit in RAM"; nothing is written to database
		public object GetCustomField(string fieldName)
		{
			// TryGetValue leaves val null when the key is missing. A missing field and a field
			// stored as null therefore both return null.
			object val;
			this.htExtras.TryGetValue(fieldName, out val);
			return val;
		}
		public void AddCustomField(string fieldName, object fieldValue)
		{
			// The indexer adds a new key or overwrites an existing one, so repeating a name never
			// throws.
			this.htExtras[fieldName] = fieldValue;
		}
		   
		/// <summary>
		/// Resets every column to its default. The setters raise flags for the values that changed,
		/// and the call below lowers them again.
		/// </summary>
		public void Clear()
		{			
			FavoriteReportID = 0;
			UserID = 0;
			ReportItemGuid = Guid.Empty;
			DisplayName = null;
			DateRange = null;
			MaxRows = null;
			SortBy = null;
			ChartType = null;
			ChartColumns = null;
			GroupBy = null;
			FilterBy = null;
			
			this.ClearChangedFlags();
			// After this the object counts as unsaved, so the next Save inserts a fresh row even
			// if this instance was loaded before.
			this.IsNewRow = true;
		}
		
		// clears changed-flags only;
		// typically not needed to call by users in manual code!
		public void ClearChangedFlags()
		{
			changeFlag_FavoriteReportID = false;
			changeFlag_UserID = false;
			changeFlag_ReportItemGuid = false;
			changeFlag_DisplayName = false;
			changeFlag_DateRange = false;
			changeFlag_MaxRows = false;
			changeFlag_SortBy = false;
			changeFlag_ChartType = false;
			changeFlag_ChartColumns = false;
			changeFlag_GroupBy = false;
			changeFlag_FilterBy = false;
		}
		
		// = = = = = = = = =  = = = = = = = = = = = = =
		//   MySQL only -- this is done here to make all the code in one file

		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			// A null array is ignored. The params form with no arguments passes an empty array,
			// which adds nothing.
			if(ps == null) return;
			
			foreach(CoreLab.MySql.MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}
		
		/// <summary>
		/// Deletes data from the DB based on the primary key
		/// </summary>
		protected static void Delete(int FavoriteReportID_In)
		{
			// Deletes by key without touching any instance, so an object already in memory keeps
			// its values and IsNewRow state.
			string query = "delete from " + TableName + " where FavoriteReportID=@favoritereportid";
			DataLayerShortcut.ExecuteNonQuery(query,new SqlParameter("@favoritereportid", FavoriteReportID_In));
		}
   
		 
		/// <summary>
 		/// Saves the object upon the presence of changes by calling "INSERT" or "UPDATE" SQL statements
		/// </summary>
		public virtual void Save()
		{
            // The impersonation object is disposed when the using block ends, including on an
            // exception.
            using (new DataLayerImpersonate())
            {
                // If the type is neither SqlServer nor MySQLDirect, nothing is written but the
                // flags are still cleared below.
                if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    Save_SQL();
                }
                else if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    Save_MySQLDirect();
                }

                // This is reached only when the write did not throw. A failed save leaves the
                // flags as they were.
                this.ClearChangedFlags();
            }
		}
		
		protected void Save_SQL()
		{
  		   string connectionString = DataLayerGenerator_Settings.DBSTRING;
		   if (IsNewRow){
		      // FavoriteReportID is left out because the database generates it. The batch's second
		      // statement returns that key as a one-row result named FavoriteReportID.
		      string myIdentityQuery = "insert into " + TableName + " ([UserID], [ReportItemGuid], [DisplayName], [DateRange], [MaxRows], [SortBy], [ChartType], [ChartColumns], [GroupBy], [FilterBy]) values (@UserID, @ReportItemGuid, @DisplayName, @DateRange, @MaxRows, @SortBy, @ChartType, @ChartColumns, @GroupBy, @FilterBy);  select Scope_Identity() as FavoriteReportID;";
		      using (SqlDataReader reader = SqlHelper.ExecuteReader(connectionString, CommandType.Text, myIdentityQuery
		         
		    	    , new SqlParameter("@UserID", UserID)
				    , new SqlParameter("@ReportItemGuid", ReportItemGuid)
				    , string.IsNullOrEmpty(DisplayName) ? new SqlParameter("@DisplayName", DBNull.Value) : new SqlParameter("@DisplayName", DisplayName)
				    , string.IsNullOrEmpty(DateRange) ? new SqlParameter("@DateRange", DBNull.Value) : new SqlParameter("@DateRange", DateRange)
				    , MaxRows == null ? new SqlParameter("@MaxRows", DBNull.Value) : new SqlParameter("@MaxRows", MaxRows)
				    , string.IsNullOrEmpty(SortBy) ? new SqlParameter("@SortBy", DBNull.Value) : new SqlParameter("@SortBy", SortBy)
				    , string.IsNullOrEmpty(ChartType) ? new SqlParameter("@ChartType", DBNull.Value) : new SqlParameter("@ChartType", ChartType)
				    , string.IsNullOrEmpty(ChartColumns) ? new SqlParameter("@ChartColumns", DBNull.Value) : new SqlParameter("@ChartColumns", ChartColumns)
				    , string.IsNullOrEmpty(GroupBy) ? new SqlParameter("@GroupBy", DBNull.Value) : new SqlParameter("@GroupBy", GroupBy)
				    , string.IsNullOrEmpty(FilterBy) ? new SqlParameter("@FilterBy", DBNull.Value) : new SqlParameter("@FilterBy", FilterBy)
		       )){
		           reader.Read();
		           // Scope_Identity yields a numeric value, so it goes through text. For example,
		           // 42 becomes "42" and then 42. The setter raises the key's flag, which Save
		           // clears afterwards.
		           FavoriteReportID = int.Parse(reader["FavoriteReportID"].ToString());
		       }	



		      // From now on, Save on this instance updates the row it just created.
		      this.IsNewRow = false;
		   }else{

		      // Every column is written whatever the change flags say. The row is chosen by the
		      // current FavoriteReportID.
		      string myExecuteQuery = "update " + TableName + " set [UserID]=@UserID, [ReportItemGuid]=@ReportItemGuid, [DisplayName]=@DisplayName, [DateRange]=@DateRange, [MaxRows]=@MaxRows, [SortBy]=@SortBy, [ChartType]=@ChartType, [ChartColumns]=@ChartColumns, [GroupBy]=@GroupBy, [FilterBy]=@FilterBy where [FavoriteReportID] = @FavoriteReportID";
		          SqlHelper.ExecuteNonQuery(connectionString, System.Data.CommandType.Text, myExecuteQuery
		        , new SqlParameter("@UserID", UserID)
				, new SqlParameter("@ReportItemGuid", ReportItemGuid)
				, string.IsNullOrEmpty(DisplayName) ? new SqlParameter("@DisplayName", DBNull.Value) : new SqlParameter("@DisplayName", DisplayName)
				, string.IsNullOrEmpty(DateRange) ? new SqlParameter("@DateRange", DBNull.Value) : new SqlParameter("@DateRange", DateRange)
				, !MaxRows.HasValue ? new SqlParameter("@MaxRows", DBNull.Value) : new SqlParameter("@MaxRows", MaxRows)
				, string.IsNullOrEmpty(SortBy) ? new SqlParameter("@SortBy", DBNull.Value) : new SqlParameter("@SortBy", SortBy)
				, string.IsNullOrEmpty(ChartType) ? new SqlParameter("@ChartType", DBNull.Value) : new SqlParameter("@ChartType", ChartType)
				, string.IsNullOrEmpty(ChartColumns) ? new SqlParameter("@ChartColumns", DBNull.Value) : new SqlParameter("@ChartColumns", ChartColumns)
				, string.IsNullOrEmpty(GroupBy) ? new SqlParameter("@GroupBy", DBNull.Value) : new SqlParameter("@GroupBy", GroupBy)
				, string.IsNullOrEmpty(FilterBy) ? new SqlParameter("@FilterBy", DBNull.Value) : new SqlParameter("@FilterBy", FilterBy)
				
				, new SqlParameter("@FavoriteReportID", FavoriteReportID));

		   }

		}
		
		protected void Save_MySQLDirect()
		{
		   CoreLab.MySql.MySqlConnection conn = null;
		   CoreLab.MySql.MySqlCommand cmd = null;
		   try{
		      if (IsNewRow){
		          // The shared lock covers opening the connection, running the insert and reading
		          // InsertId. Inserts from this process therefore run one at a time, while updates
		          // take no lock.
		          lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
		          {
		              conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
		              conn.Open();
		              cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (UserID, ReportItemGuid, DisplayName, DateRange, MaxRows, SortBy, ChartType, ChartColumns, GroupBy, FilterBy) values (@UserID, @ReportItemGuid, @DisplayName, @DateRange, @MaxRows, @SortBy, @ChartType, @ChartColumns, @GroupBy, @FilterBy)", conn);
		              cmd.CommandType = CommandType.Text;
		              
		              cmd.Parameters.Add("@UserID", UserID);
		              // The MySQL path stores the Guid as its 36-character hyphenated string.
		              // FillRow's MySQL branch parses it back with new Guid(string).
		              cmd.Parameters.Add("@ReportItemGuid", ReportItemGuid.ToString());
		              if(DisplayName == null || DisplayName.Length == 0)
		                  cmd.Parameters.Add("@DisplayName", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@DisplayName", DisplayName);
		              if(DateRange == null || DateRange.Length == 0)
		                  cmd.Parameters.Add("@DateRange", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@DateRange", DateRange);
		              if(MaxRows == null)
		                  cmd.Parameters.Add("@MaxRows", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@MaxRows", MaxRows);
		              if(SortBy == null || SortBy.Length == 0)
		                  cmd.Parameters.Add("@SortBy", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@SortBy", SortBy);
		              if(ChartType == null || ChartType.Length == 0)
		                  cmd.Parameters.Add("@ChartType", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@ChartType", ChartType);
		              if(ChartColumns == null || ChartColumns.Length == 0)
		                  cmd.Parameters.Add("@ChartColumns", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@ChartColumns", ChartColumns);
		              if(GroupBy == null || GroupBy.Length == 0)
		                  cmd.Parameters.Add("@GroupBy", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@GroupBy", GroupBy);
		              if(FilterBy == null || FilterBy.Length == 0)
		                  cmd.Parameters.Add("@FilterBy", DBNull.Value);
		              else
		                  cmd.Parameters.Add("@FilterBy", FilterBy);
		              
		              cmd.ExecuteNonQuery();
		              
		              // InsertId holds the key generated by this command's insert and is converted
		              // to int for the property.
		              FavoriteReportID = Convert.ToInt32(cmd.InsertId);
		          }
		
		
		          this.IsNewRow = false;
		      }else{
		          // The update path opens its own connection with no lock. The finally block below
		          // releases it on both paths.
		          conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
		          conn.Open();
		          cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set UserID=@UserID, ReportItemGuid=@ReportItemGuid, DisplayName=@DisplayName, DateRange=@DateRange, MaxRows=@MaxRows, SortBy=@SortBy, ChartType=@ChartType, ChartColumns=@ChartColumns, GroupBy=@GroupBy, FilterBy=@FilterBy where FavoriteReportID = @FavoriteReportID" , conn);
		          cmd.CommandType = CommandType.Text;
		          
		          // Adds the key first, matching the where clause, and then the same column values
		          // as the insert.
		          cmd.Parameters.Add("@FavoriteReportID", FavoriteReportID);
		          cmd.Parameters.Add("@UserID", UserID);
		          cmd.Parameters.Add("@ReportItemGuid", ReportItemGuid.ToString());
		          if(DisplayName == null || DisplayName.Length == 0)
		              cmd.Parameters.Add("@DisplayName", DBNull.Value);
		          else
		              cmd.Parameters.Add("@DisplayName", DisplayName);
		          if(DateRange == null || DateRange.Length == 0)
		              cmd.Parameters.Add("@DateRange", DBNull.Value);
		          else
		              cmd.Parameters.Add("@DateRange", DateRange);
		          if(MaxRows == null)
		              cmd.Parameters.Add("@MaxRows", DBNull.Value);
		          else
		              cmd.Parameters.Add("@MaxRows", MaxRows);
		          if(SortBy == null || SortBy.Length == 0)
		              cmd.Parameters.Add("@SortBy", DBNull.Value);
		          else
		              cmd.Parameters.Add("@SortBy", SortBy);
		          if(ChartType == null || ChartType.Length == 0)
		              cmd.Parameters.Add("@ChartType", DBNull.Value);
		          else
		              cmd.Parameters.Add("@ChartType", ChartType);
		          if(ChartColumns == null || ChartColumns.Length == 0)
		              cmd.Parameters.Add("@ChartColumns", DBNull.Value);
		          else
		              cmd.Parameters.Add("@ChartColumns", ChartColumns);
		          if(GroupBy == null || GroupBy.Length == 0)
		              cmd.Parameters.Add("@GroupBy", DBNull.Value);
		          else
		              cmd.Parameters.Add("@GroupBy", GroupBy);
		          if(FilterBy == null || FilterBy.Length == 0)
		              cmd.Parameters.Add("@FilterBy", DBNull.Value);
		          else
		              cmd.Parameters.Add("@FilterBy", FilterBy);
		          
		          cmd.ExecuteNonQuery();	      }
		   }finally{
		       // The finally block runs after a normal finish or an exception. It disposes the
		       // command, then closes and disposes the connection.
		       if (cmd != null)
				 cmd.Dispose();
		       if (conn != null){
		         conn.Close();
		         conn.Dispose();
		       }
		   }

		}
		/// <summary> 
		/// Loads this instance from the database.
		/// </summary>
		/// <returns>Boolean indicating if object was successfully loaded</returns>
		private bool Load(int FavoriteReportID_In)
		{
		   // Stays false when the database type matches neither branch, so Get then returns null.
		   bool returnVal = false;
           using (new DataLayerImpersonate())
           {
               if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
                   returnVal = Load_SQL(FavoriteReportID_In);
               else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                   returnVal = Load_MySQLDirect(FavoriteReportID_In);
           }
		   // Runs even when no row was found. It lowers flags left raised by any setter calls made
		   // before loading.
		   this.ClearChangedFlags();
           return returnVal;
		}
		
		private bool Load_SQL(int FavoriteReportID_In)
		{
        // The reader is opened before the using block, and the using disposes it on every exit,
        // including the early return.
        System.Data.SqlClient.SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + TableName + " where [FavoriteReportID] = @FavoriteReportID" , new SqlParameter("@FavoriteReportID", FavoriteReportID_In));
            using(reader)
            {
                    // With no matching row the object is left unchanged and false is returned.
                    if(!reader.Read())
                        return false; // jump out of this method
                    
                    // Clear runs first so the object starts from defaults. FillRow then overwrites
                    // every column and marks the row as existing.
                    Clear();
                    FillRow(reader);
            }		
				return true;
		}
		
		private bool Load_MySQLDirect(int FavoriteReportID_In)
		{
		   CoreLab.MySql.MySqlConnection conn = null;
		   CoreLab.MySql.MySqlCommand cmd = null;
		   CoreLab.MySql.MySqlDataReader reader = null;
		   try{
		      conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
		      conn.Open();
		      
		      cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where FavoriteReportID = @FavoriteReportID" , conn);
		      cmd.CommandType = CommandType.Text;
		      
		      // Passes the key as a MySQL parameter named like the one in the query text.
		      FillMySQLParams(cmd, new CoreLab.MySql.MySqlParameter("@FavoriteReportID", FavoriteReportID_In));

		      reader = cmd.ExecuteReader();
		      // The early return still runs the finally block, which closes the reader, command
		      // and connection.
		      if(reader == null || !reader.Read())
		        return false; // jump out of this method

		    Clear();
		    FillRow(reader);

		   }finally{
		       if (reader != null){
		         reader.Close();
		         reader.Dispose();
		       }
		       if (cmd != null)
		         cmd.Dispose();
		       if (conn != null){
		         conn.Close();
		         conn.Dispose();
		       }
		   }
		
				return true;
		}
		
		/// <summary>
		/// Returns a loaded entity, or null when no row has that key or the database type matches
		/// no branch.
		/// </summary>
		public static FavoriteReportEntity Get(int FavoriteReportID_In)
		{	
            FavoriteReportEntity tmp = new FavoriteReportEntity();
			if(!tmp.Load(FavoriteReportID_In))
                tmp = null;
            return tmp;
		}
		
		
		
		/// <summary>
		/// Goes through GetItemFromQuery, so it returns the first matching row or null.
		/// </summary>
		public static FavoriteReportEntity GetByFavoriteReportID(int FavoriteReportID_In)
		{
			return GetItemFromQuery("select * from " + TableName + " where FavoriteReportID = @id", new SqlParameter("@id", FavoriteReportID_In));
		}
				
				/// <summary>
				/// Every column named below must be in the reader's result set, or the indexer
				/// throws. A query therefore needs "select *" or the full GetColumnNames list.
				/// </summary>
				public void FillRow(IDataReader reader)
		{		
			object tempObj;
			// The MySQL values are converted loosely with Convert and ToString. NULL in the key or
			// UserID becomes 0.
			if(DataLayerGenerator_Settings.IsMySQLDirect)
			{
			   tempObj = reader["FavoriteReportID"];
			   if(tempObj == DBNull.Value)
			      FavoriteReportID = 0;
			   else
			      FavoriteReportID = Convert.ToInt32(tempObj);
			   tempObj = reader["UserID"];
			   if(tempObj == DBNull.Value)
			      UserID = 0;
			   else
			      UserID = Convert.ToInt32(tempObj);
			   tempObj = reader["ReportItemGuid"];
			   // NULL or an empty string becomes Guid.Empty. Any other text must parse as a Guid,
			   // or the constructor throws FormatException.
			   if(tempObj == DBNull.Value || string.IsNullOrEmpty(tempObj.ToString()))
			      ReportItemGuid = Guid.Empty;
			   else
			      ReportItemGuid = new Guid(tempObj.ToString());
			   tempObj = reader["DisplayName"];
			   if(tempObj == DBNull.Value)
			      DisplayName = null;
			   else
			      DisplayName = (tempObj.ToString());
			   tempObj = reader["DateRange"];
			   if(tempObj == DBNull.Value)
			      DateRange = null;
			   else
			      DateRange = (tempObj.ToString());
			   tempObj = reader["MaxRows"];
			   if(tempObj == DBNull.Value)
			      MaxRows = null;
			   else
			      MaxRows = Convert.ToInt32(tempObj);
			   tempObj = reader["SortBy"];
			   if(tempObj == DBNull.Value)
			      SortBy = null;
			   else
			      SortBy = (tempObj.ToString());
			   tempObj = reader["ChartType"];
			   if(tempObj == DBNull.Value)
			      ChartType = null;
			   else
			      ChartType = (tempObj.ToString());
			   tempObj = reader["ChartColumns"];
			   if(tempObj == DBNull.Value)
			      ChartColumns = null;
			   else
			      ChartColumns = (tempObj.ToString());
			   tempObj = reader["GroupBy"];
			   if(tempObj == DBNull.Value)
			      GroupBy = null;
			   else
			      GroupBy = (tempObj.ToString());
			   tempObj = reader["FilterBy"];
			   if(tempObj == DBNull.Value)
			      FilterBy = null;
			   else
			      FilterBy = (tempObj.ToString());
			}
			else
			{
			   // The SQL Server branch unboxes directly, so the column types must match exactly. A
			   // NULL in these three columns throws InvalidCastException because they are not
			   // checked for DBNull.
			   FavoriteReportID = (int)reader["FavoriteReportID"];
			   UserID = (int)reader["UserID"];
			   ReportItemGuid = (Guid)reader["ReportItemGuid"];
			   tempObj = reader["DisplayName"];
			   if(tempObj == DBNull.Value)
			      DisplayName = null;
			   else
			      DisplayName = (string)tempObj;
			   tempObj = reader["DateRange"];
			   if(tempObj == DBNull.Value)
			      DateRange = null;
			   else
			      DateRange = (string)tempObj;
			   tempObj = reader["MaxRows"];
			   if(tempObj == DBNull.Value)
			      MaxRows = null;
			   else
			      MaxRows = (int?)tempObj;
			   tempObj = reader["SortBy"];
			   if(tempObj == DBNull.Value)
			      SortBy = null;
			   else
			      SortBy = (string)tempObj;
			   tempObj = reader["ChartType"];
			   if(tempObj == DBNull.Value)
			      ChartType = null;
			   else
			      ChartType = (string)tempObj;
			   tempObj = reader["ChartColumns"];
			   if(tempObj == DBNull.Value)
			      ChartColumns = null;
			   else
			      ChartColumns = (string)tempObj;
			   tempObj = reader["GroupBy"];
			   if(tempObj == DBNull.Value)
			      GroupBy = null;
			   else
			      GroupBy = (string)tempObj;
			   tempObj = reader["FilterBy"];
			   if(tempObj == DBNull.Value)
			      FilterBy = null;
			   else
			      FilterBy = (string)tempObj;
			}
			// Reading through the setters raised change flags, so they are cleared here. The
			// object now counts as a saved row.
			this.IsNewRow = false;
			this.ClearChangedFlags();
		}
		
		/// <summary>
		/// Any type other than MySQLDirect takes the SQL Server path here, whereas Save and Load do
		/// nothing for an unknown type.
		/// </summary>
		public static List<FavoriteReportEntity> GetListFromQuery(string query, params SqlParameter[] parameters) {
		    List<FavoriteReportEntity> ret;
            using (new DataLayerImpersonate())
            {
                if(DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                   ret = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                else
                   ret = GetListFromQuery_SQL(query, new string[0], parameters);
            }
		    return ret;
		}
		
		public static List<FavoriteReportEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
		   List<FavoriteReportEntity> retList = new List<FavoriteReportEntity>();
		   // The caller supplies the full query text and its parameters. Rows are turned into
		   // entities one by one while the reader stays open.
		   using(System.Data.SqlClient.SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters)){
		   while(reader.Read()) {
   		
		      FavoriteReportEntity newEntity = new FavoriteReportEntity();
		      newEntity.FillRow(reader);
		      // Each extra name must be a column in the result set. Its raw value, which may be
		      // DBNull, is kept in htExtras.
		      foreach(string s in extras)
		         newEntity.htExtras[s] = reader[s];
   		
		      retList.Add(newEntity);
		   }
		   }
		   return retList;
		}
		
		public static List<FavoriteReportEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
		   List<FavoriteReportEntity> retList = new List<FavoriteReportEntity>();
		   
		   // Supplies the query text and the MySQL parameters used below, taken from the SQL
		   // Server-style query and parameters.
		   DataLayerGenerator_Settings.ConvertedMySqlDirectData dt = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
		   
		   CoreLab.MySql.MySqlConnection conn = null;
		   CoreLab.MySql.MySqlCommand cmd = null;
		   CoreLab.MySql.MySqlDataReader reader = null;
		   try{
		      conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
		      conn.Open();
		      
		      cmd = new CoreLab.MySql.MySqlCommand(dt.query, conn);
		      cmd.CommandType = CommandType.Text;
		      
		      FillMySQLParams(cmd, dt.parameters);
		      
		      reader = cmd.ExecuteReader();
		      while(reader.Read()){
		         FavoriteReportEntity newEntity = new FavoriteReportEntity();
		         newEntity.FillRow(reader);
		         // Copies extra columns just like the SQL Server path, so both paths fill htExtras
		         // the same way.
		         foreach(string s in extras)
		             {newEntity.htExtras[s] = reader[s];}

		         retList.Add(newEntity);
		      }
		
		   }finally{
		       if (reader != null){
		         reader.Close();
		         reader.Dispose();
		       }
		       if (cmd != null)
		         cmd.Dispose();
		       if (conn != null){
		         conn.Close();
		         conn.Dispose();
		       }
		   }
		   
		   return retList;
		}
		
		/// <summary>
		/// Lets callers select extra columns beyond the table's own. Those values are reachable
		/// afterwards through GetCustomField.
		/// </summary>
		public static List<FavoriteReportEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
		   List<FavoriteReportEntity> ret;
            using (new DataLayerImpersonate())
            {
                switch(DataLayerGenerator_Settings.type)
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

		public static FavoriteReportEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
		   // Starts as an empty list, so an unknown database type yields null rather than an
		   // exception.
		   List<FavoriteReportEntity> retList = new List<FavoriteReportEntity>();
            using (new DataLayerImpersonate())
            {
                switch(DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        retList = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        retList = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
				// Only the first row is returned. Any other rows the query matched are still read
				// and turned into entities.
				if(retList.Count == 0)
				 return null;
				else
				 return retList[0];
		}
		
		public static List<FavoriteReportEntity> GetAll()
		{
			// Passing null adds no order by clause, so row order is left to the database.
			return GetAll(null);
		}
		
		public static List<FavoriteReportEntity> GetAll(string orderby)
		{
			string qry = "";
			// The text is appended as is, so it must be valid SQL for the active database.
			if(!string.IsNullOrEmpty(orderby))
				qry = " order by " + orderby;
			return GetListFromQuery("select * from " + TableName + qry);
		}
	
		public static Dictionary<int, FavoriteReportEntity> GetDictionary()
		{
			// A key seen twice keeps the later row, because the indexer overwrites instead of
			// throwing.
			Dictionary<int, FavoriteReportEntity> dic = new Dictionary<int, FavoriteReportEntity>();
			
			List<FavoriteReportEntity> uList = GetAll();
			foreach(FavoriteReportEntity u in uList)
				dic[u.FavoriteReportID] = u;
			return dic;
		}
		
		public static List<FavoriteReportEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
    	   // pageindex is zero-based. For example, page 2 with size 10 skips 20 rows.
    	   return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, @where, out totalItems, parms);
		}
		
		public static List<FavoriteReportEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
				// Stays 0 when the in-memory branch is asked for rows past the end.
				totalItems = 0;
				
				// The ranged query needs an ordering to choose rows, so a missing one is rejected
				// before any database call.
				if(string.IsNullOrEmpty(orderby))
	        	 throw new ArgumentException("orderby is required");

				// Copies the caller's parameters so the same set can be passed to both the count
				// and the page query.
				List<SqlParameter> ps = new List<SqlParameter>(parms);
				StringBuilder sb = new StringBuilder();
				// Argument {0} is from and {1} is select. For example, select "*", from "T" and
				// where "UserID=@u" give "select * from T where UserID=@u ".
				sb.AppendFormat("select {1} from {0} ", from, select);
				if(!string.IsNullOrEmpty(@where))
	        		sb.AppendFormat("where {0} ", @where);

				// A non-empty result is a query limited to the requested range. Null or empty
				// sends control to the in-memory branch below.
				string query = DataLayerShortcut.ConvertToRangedQuery(sb.ToString(), orderby, skip, take);
				
				if(!string.IsNullOrEmpty(query)) // below approach preferred, but...
				{
				  sb.Length = 0;
				  sb.AppendFormat("select count(*) as num from {0} ", from);
				  if(!string.IsNullOrEmpty(@where))
					sb.AppendFormat("where {0} ", @where);
				  // The count uses the same from and where but ignores skip and take, so it is the
				  // total number of matching rows.
				  totalItems = DataLayerShortcut.ExecuteScalar(sb.ToString(), ps.ToArray());
				  
				  return GetListFromQuery(query, ps.ToArray());
				}
				else // ...but this alternative approach still needed for RowNumber functions
				{
				   sb.Length = 0;
				   sb.AppendFormat("select {1} from {0} ", from, select);
				   if(!string.IsNullOrEmpty(@where))
					  sb.AppendFormat("where {0} ", @where);
				   // orderby is already known to be non-empty here because of the check at the
				   // top.
				   if(!string.IsNullOrEmpty(orderby))
		        	 sb.AppendFormat("order by {0} ", orderby);

          		   // Loads every matching row and then slices the list in memory, so cost grows
          		   // with the whole result, not the page.
          		   List<FavoriteReportEntity> allData = new List<FavoriteReportEntity>(GetListFromQuery(sb.ToString(), ps.ToArray()));
				   int start = skip;
				   
				   if(start >= allData.Count)
					  return new List<FavoriteReportEntity>();
				   else
				   {
					  // For example, with 25 rows, skip 20 and take 10: start is 20, the length is
					  // min(10, 5) = 5, rows 20–24 are returned and totalItems is 25.
					  int effectiveLength = Math.Min(take, allData.Count - start);

					  List<FavoriteReportEntity> rangeData = new List<FavoriteReportEntity>();
					  rangeData.AddRange(allData.GetRange(start, effectiveLength));
					  totalItems = allData.Count;
					  return rangeData;
				   }
				}

		}
		
		public static List<FavoriteReportEntity> GetByUserID(int UserID_In)
		{
			// Returns every favorite of that user, in an order left to the database.
			return GetListFromQuery("select * from " + TableName + " where UserID = @id",  new SqlParameter("@id", UserID_In));	
		}  

		public static List<FavoriteReportEntity> GetByUserID(int UserID_In, string orderBy)
		{
			// orderBy is appended as is and must be a non-empty ordering clause, or the statement
			// ends in a bare "order by".
			return GetListFromQuery("select * from " + TableName + " where UserID = @id order by " + orderBy,  new SqlParameter("@id", UserID_In));	
		}  
		
	}
	
}
