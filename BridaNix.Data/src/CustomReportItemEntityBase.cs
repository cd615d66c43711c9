/*
 * Loads and saves rows of the CustomReportItems table on SQL Server or MySQL, picking the provider
 * at run time from DataLayerGenerator_Settings. Each of the twelve column properties has a change
 * flag that its setter raises and that Save, Load and FillRow lower again. IsNewRow decides
 * whether Save inserts or updates; an insert or any FillRow turns it off. Every read ends in
 * FillRow, which copies the reader's current row into the properties with conversions suited to
 * each provider. The static query helpers run a query and call FillRow once per row to build
 * single items, lists, dictionaries or pages, and can keep extra result columns per entity in a
 * case-insensitive dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
/// <summary>
/// Holds one row's values plus the row state kept in IsNewRow (true until an insert succeeds or a
/// row is filled in) and the per-column change flags. The static helpers create
/// CustomReportItemEntity instances and fill them through this class's FillRow and htExtras.
/// </summary>
[Serializable]
public class CustomReportItemEntityBase : EntityBase
{
    // INTERNAL STATE
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected bool IsNewRow = true;
    /// <summary>
    /// Holds extra named values beside the table columns, filled from chosen result columns by the
    /// list loaders or set by AddCustomField. Names are matched case-insensitively, and Clear
    /// leaves this dictionary as it is.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Dictionary<string,object> htExtras = new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
    public const int DBNOKEY = 0;
    
    // FIELD DECLARATIONS
    #region Field Declarations
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CustomReportID;
        /// <summary>
        /// Each column has a flag like this one, raised by its setter when a different value is
        /// assigned and lowered only by ClearChangedFlags. Save writes every column whatever the
        /// flags say.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomReportID = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _CustomReportItemID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_CustomReportItemID = false;
    
        /// <summary>
        /// Guid.Empty stands for no value here; the MySQL branch of FillRow also maps NULL or an
        /// empty string to it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Guid _ReportItemGuid = Guid.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_ReportItemGuid = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DisplayName = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayName = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _DisplayOrder;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DisplayOrder = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DateRange = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_DateRange = false;
    
        /// <summary>
        /// Nullable, so no limit can be stored; Save sends a null value as DBNull.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? _MaxRows = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_MaxRows = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _SortBy = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_SortBy = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _ChartType = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChartType = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _ChartColumns = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_ChartColumns = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _GroupBy = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_GroupBy = false;
    
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _FilterBy = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected bool changeFlag_FilterBy = false;
    
        
    #endregion
    
    // DATABASE INFORMATION
    #region Database Information
        
        public static string TableName
        {
            // Recomputed on every access from the current provider setting, so it follows a switch
            // of provider made after startup.
            get
            {
                // SQL Server gets a schema-qualified, bracketed name: a prefix of "app_" gives
                // [dbo].[app_CustomReportItems]. MySQL gets the bare name app_CustomReportItems,
                // because square brackets are not MySQL identifier quotes.
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "CustomReportItems]";
                else
                    return Constants.DBPrefix + "CustomReportItems";
            }
        }        		

    #endregion
    
    // PROPERTIES
    #region Properties
    
	    public int CustomReportID
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _CustomReportID; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        // The flag rises only when the new value differs. Once raised it stays up even if
		        // the old value is assigned back, so a flag means the property was assigned a
		        // different value at some point, not that it still differs.
		        if (value != _CustomReportID)
		            changeFlag_CustomReportID = true;
		            
		        _CustomReportID = value; 
		    }
	    } 
	    public int CustomReportItemID
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _CustomReportItemID; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (value != _CustomReportItemID)
		            changeFlag_CustomReportItemID = true;
		            
		        _CustomReportItemID = value; 
		    }
	    } 
	    public Guid ReportItemGuid
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _ReportItemGuid; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        // Once the flag is up, this setter skips the comparison. The outcome matches the
		        // unguarded setters. String != compares contents, so replacing null with "" counts
		        // as a change.
		        if (!changeFlag_ReportItemGuid)
			        if (value != _ReportItemGuid)
			            changeFlag_ReportItemGuid = true;
		        _ReportItemGuid = value; 
		    }
	    } 
	    public string DisplayName
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _DisplayName; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_DisplayName)
			        if (value != _DisplayName)
			            changeFlag_DisplayName = true;
		        _DisplayName = value; 
		    }
	    } 
	    public int DisplayOrder
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _DisplayOrder; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (value != _DisplayOrder)
		            changeFlag_DisplayOrder = true;
		            
		        _DisplayOrder = value; 
		    }
	    } 
	    public string DateRange
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _DateRange; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_DateRange)
			        if (value != _DateRange)
			            changeFlag_DateRange = true;
		        _DateRange = value; 
		    }
	    } 
	    public int? MaxRows
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _MaxRows; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        // Nullable comparison: null against 5 differs, null against null does not, and 5
		        // against 5 does not.
		        if (value != _MaxRows)
		            changeFlag_MaxRows = true;
		            
		        _MaxRows = value; 
		    }
	    } 
	    public string SortBy
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _SortBy; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_SortBy)
			        if (value != _SortBy)
			            changeFlag_SortBy = true;
		        _SortBy = value; 
		    }
	    } 
	    public string ChartType
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _ChartType; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_ChartType)
			        if (value != _ChartType)
			            changeFlag_ChartType = true;
		        _ChartType = value; 
		    }
	    } 
	    public string ChartColumns
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _ChartColumns; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_ChartColumns)
			        if (value != _ChartColumns)
			            changeFlag_ChartColumns = true;
		        _ChartColumns = value; 
		    }
	    } 
	    public string GroupBy
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _GroupBy; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_GroupBy)
			        if (value != _GroupBy)
			            changeFlag_GroupBy = true;
		        _GroupBy = value; 
		    }
	    } 
	    public string FilterBy
	    {
		    [System.Diagnostics.DebuggerStepThrough]
		    get { return _FilterBy; }
		    [System.Diagnostics.DebuggerStepThrough]
		    set 
		    { 
		        if (!changeFlag_FilterBy)
			        if (value != _FilterBy)
			            changeFlag_FilterBy = true;
		        _FilterBy = value; 
		    }
	    } 
	    
	    
    #endregion
    
    // METHODS
    #region Methods
        public static string GetColumnNames(string tableNameToUse)
        {
            // The prefix goes before every column. Passing "t" gives
            // "t.[CustomReportID],t.[CustomReportItemID],...", while null or "" gives the bare
            // bracketed names. The order matches the properties, and the brackets are SQL Server
            // quoting.
            string colNames = string.Format("{0}[CustomReportID],{0}[CustomReportItemID],{0}[ReportItemGuid],{0}[DisplayName],{0}[DisplayOrder],{0}[DateRange],{0}[MaxRows],{0}[SortBy],{0}[ChartType],{0}[ChartColumns],{0}[GroupBy],{0}[FilterBy]",
                string.IsNullOrEmpty(tableNameToUse) ? "" : tableNameToUse + ".");
            return colNames;
        }
    
    
        /// <summary>
        /// TryGetValue leaves o null when the name is absent, so a missing name and a stored null
        /// look the same to the caller.
        /// </summary>
        public object GetCustomField(string fieldName)
        {
            object o;
            htExtras.TryGetValue(fieldName, out o);
            return o;
        }
        
        public void AddCustomField(string fieldName, object fieldValue)
        {
            // The indexer adds the value or replaces an existing one; names that differ only in
            // case share one entry.
            htExtras[fieldName] = fieldValue;
        }
        
        public void Clear()
        {
            // These assignments go through the setters, so any field holding a non-default value
            // raises its flag. For example, a loaded DisplayName of "Sales" set to null raises
            // changeFlag_DisplayName.
            CustomReportID = 0;
            CustomReportItemID = 0;
            ReportItemGuid = Guid.Empty;
            DisplayName = null;
            DisplayOrder = 0;
            DateRange = null;
            MaxRows = null;
            SortBy = null;
            ChartType = null;
            ChartColumns = null;
            GroupBy = null;
            FilterBy = null;
            
            // Must come after the assignments above, or the flags raised while resetting would
            // remain and make the empty entity look edited.
            ClearChangedFlags();
            // Makes the next Save issue an insert. Load relies on this, and FillRow sets it back
            // to false.
            IsNewRow = true;
        }
        
        /// <summary>
        /// Lowers every change flag without touching values. Save, Load, Clear and FillRow call it
        /// so that flags only reflect assignments made after those calls.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_CustomReportID = false;
            changeFlag_CustomReportItemID = false;
            changeFlag_ReportItemGuid = false;
            changeFlag_DisplayName = false;
            changeFlag_DisplayOrder = false;
            changeFlag_DateRange = false;
            changeFlag_MaxRows = false;
            changeFlag_SortBy = false;
            changeFlag_ChartType = false;
            changeFlag_ChartColumns = false;
            changeFlag_GroupBy = false;
            changeFlag_FilterBy = false;
        }
        
        /// <summary>
        /// A null array is ignored; otherwise each parameter is added to the command in the order
        /// given.
        /// </summary>
        protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
        {
            if (ps == null)
                return;
            foreach(MySqlParameter param in ps)
                cmd.Parameters.Add(param);
        }
        

        
        /// <summary>
        /// Removes the row with the given key by building the statement from TableName and passing
        /// the key to DataLayerShortcut as a SqlParameter. It takes a key rather than an entity, so
        /// no instance state such as IsNewRow is changed.
        /// </summary>
        protected static void Delete(int CustomReportItemID_In)
        {   
            string sql = @"delete from " + TableName + " where CustomReportItemID=@customreportitemid";
            DataLayerShortcut.ExecuteNonQuery(sql, new SqlParameter("@customreportitemid", CustomReportItemID_In));
        }

        /// <summary>
        /// Dispatches to the provider's save inside a DataLayerImpersonate scope that is disposed
        /// when the block ends. Virtual, so a subclass can add work around the write.
        /// </summary>
        public virtual void Save()
        {
            using (new DataLayerImpersonate())
            {
                // Only SqlServer and MySQLDirect are handled. Any other type runs no statement,
                // but the flags are still cleared below.
                switch(DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        Save_SQL();
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        Save_MySQLDirect();
                        break;
                }
                // Runs after the insert or update has returned. If the write throws, this line is
                // skipped and the flags stay up.
                ClearChangedFlags();
            }
        }
        
        protected void Save_SQL()
        {
            // True for a fresh entity, after Clear, or after a failed insert. The insert leaves
            // out CustomReportItemID because the database generates that key.
            if (IsNewRow)
            {
                // The insert and the select of Scope_Identity run as one batch, so the value read
                // back is the identity made by this insert in this scope. Empty strings go out as
                // NULL, so a DisplayName of "" reads back as null.
                SqlDataReader reader = SqlHelper.ExecuteReader(
                    DataLayerGenerator_Settings.DBSTRING, 
                    CommandType.Text, 
                    @"insert into " + TableName + " ([CustomReportID], [ReportItemGuid], [DisplayName], [DisplayOrder], [DateRange], [MaxRows], [SortBy], [ChartType], [ChartColumns], [GroupBy], [FilterBy]) values (@CustomReportID, @ReportItemGuid, @DisplayName, @DisplayOrder, @DateRange, @MaxRows, @SortBy, @ChartType, @ChartColumns, @GroupBy, @FilterBy);  select Scope_Identity() as CustomReportItemID;", 
                    new SqlParameter("@CustomReportID", CustomReportID)
                    , new SqlParameter("@ReportItemGuid", ReportItemGuid)
                    , string.IsNullOrEmpty(DisplayName) ? new SqlParameter("@DisplayName", DBNull.Value) : new SqlParameter("@DisplayName", DisplayName)
                    , new SqlParameter("@DisplayOrder", DisplayOrder)
                    , string.IsNullOrEmpty(DateRange) ? new SqlParameter("@DateRange", DBNull.Value) : new SqlParameter("@DateRange", DateRange)
                    , !MaxRows.HasValue ? new SqlParameter("@MaxRows", DBNull.Value) : new SqlParameter("@MaxRows", MaxRows)
                    , string.IsNullOrEmpty(SortBy) ? new SqlParameter("@SortBy", DBNull.Value) : new SqlParameter("@SortBy", SortBy)
                    , string.IsNullOrEmpty(ChartType) ? new SqlParameter("@ChartType", DBNull.Value) : new SqlParameter("@ChartType", ChartType)
                    , string.IsNullOrEmpty(ChartColumns) ? new SqlParameter("@ChartColumns", DBNull.Value) : new SqlParameter("@ChartColumns", ChartColumns)
                    , string.IsNullOrEmpty(GroupBy) ? new SqlParameter("@GroupBy", DBNull.Value) : new SqlParameter("@GroupBy", GroupBy)
                    , string.IsNullOrEmpty(FilterBy) ? new SqlParameter("@FilterBy", DBNull.Value) : new SqlParameter("@FilterBy", FilterBy));
                using(reader)
                {
                    // The batch returns one row holding the new key, so Read is called once
                    // without checking its result.
                    reader.Read();
                    // Scope_Identity returns a numeric (decimal) value rather than an int, so it
                    // is turned into text and parsed; for example, 42 becomes "42" and then 42.
                    CustomReportItemID = int.Parse(reader["CustomReportItemID"].ToString());
                }
                // Set only after the new key is stored. If anything before this throws, the entity
                // stays marked new and the next Save tries another insert.
                IsNewRow = false;
            }
            else
            {
                // Every column is written, and the row is chosen by CustomReportItemID. Changing
                // that property before Save therefore updates a different row instead of
                // renumbering this one.
                SqlHelper.ExecuteNonQuery(
                    DataLayerGenerator_Settings.DBSTRING, 
                    CommandType.Text, 
                    "update " + TableName + " set [CustomReportID]=@CustomReportID, [ReportItemGuid]=@ReportItemGuid, [DisplayName]=@DisplayName, [DisplayOrder]=@DisplayOrder, [DateRange]=@DateRange, [MaxRows]=@MaxRows, [SortBy]=@SortBy, [ChartType]=@ChartType, [ChartColumns]=@ChartColumns, [GroupBy]=@GroupBy, [FilterBy]=@FilterBy where [CustomReportItemID] = @CustomReportItemID", 
                    new SqlParameter("@CustomReportID", CustomReportID)
                    , new SqlParameter("@ReportItemGuid", ReportItemGuid)
                    , string.IsNullOrEmpty(DisplayName) ? new SqlParameter("@DisplayName", DBNull.Value) : new SqlParameter("@DisplayName", DisplayName)
                    , new SqlParameter("@DisplayOrder", DisplayOrder)
                    , string.IsNullOrEmpty(DateRange) ? new SqlParameter("@DateRange", DBNull.Value) : new SqlParameter("@DateRange", DateRange)
                    , !MaxRows.HasValue ? new SqlParameter("@MaxRows", DBNull.Value) : new SqlParameter("@MaxRows", MaxRows)
                    , string.IsNullOrEmpty(SortBy) ? new SqlParameter("@SortBy", DBNull.Value) : new SqlParameter("@SortBy", SortBy)
                    , string.IsNullOrEmpty(ChartType) ? new SqlParameter("@ChartType", DBNull.Value) : new SqlParameter("@ChartType", ChartType)
                    , string.IsNullOrEmpty(ChartColumns) ? new SqlParameter("@ChartColumns", DBNull.Value) : new SqlParameter("@ChartColumns", ChartColumns)
                    , string.IsNullOrEmpty(GroupBy) ? new SqlParameter("@GroupBy", DBNull.Value) : new SqlParameter("@GroupBy", GroupBy)
                    , string.IsNullOrEmpty(FilterBy) ? new SqlParameter("@FilterBy", DBNull.Value) : new SqlParameter("@FilterBy", FilterBy)
                    , new SqlParameter("@CustomReportItemID", CustomReportItemID));
            }
        }
        
        /// <summary>
        /// A MySQL version of Save_SQL that opens its own connection and command and releases both
        /// in the finally block.
        /// </summary>
        protected void Save_MySQLDirect()
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
                if (IsNewRow)
                {
                    // Inserts are serialized on a shared lock object, so this insert, the read of
                    // InsertId and any other code locking the same object do not interleave.
                    lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        cmd = new MySqlCommand(@"insert into " + TableName + " (CustomReportID, ReportItemGuid, DisplayName, DisplayOrder, DateRange, MaxRows, SortBy, ChartType, ChartColumns, GroupBy, FilterBy) values (@CustomReportID, @ReportItemGuid, @DisplayName, @DisplayOrder, @DateRange, @MaxRows, @SortBy, @ChartType, @ChartColumns, @GroupBy, @FilterBy)", conn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("@CustomReportID", CustomReportID);
                        // The Guid is stored as its default hyphenated string form; the MySQL
                        // branch of FillRow parses it back from text.
                        cmd.Parameters.Add("@ReportItemGuid", ReportItemGuid.ToString());
                        // A null or empty string is sent as NULL, the same rule as
                        // string.IsNullOrEmpty on the SQL Server path.
                        if (DisplayName == null || DisplayName.Length == 0)
                            cmd.Parameters.Add("@DisplayName", DBNull.Value);
                        else
                            cmd.Parameters.Add("@DisplayName", DisplayName);
                        cmd.Parameters.Add("@DisplayOrder", DisplayOrder);
                        if (DateRange == null || DateRange.Length == 0)
                            cmd.Parameters.Add("@DateRange", DBNull.Value);
                        else
                            cmd.Parameters.Add("@DateRange", DateRange);
                        if (!MaxRows.HasValue)
                            cmd.Parameters.Add("@MaxRows", DBNull.Value);
                        else
                            cmd.Parameters.Add("@MaxRows", MaxRows);
                        if (SortBy == null || SortBy.Length == 0)
                            cmd.Parameters.Add("@SortBy", DBNull.Value);
                        else
                            cmd.Parameters.Add("@SortBy", SortBy);
                        if (ChartType == null || ChartType.Length == 0)
                            cmd.Parameters.Add("@ChartType", DBNull.Value);
                        else
                            cmd.Parameters.Add("@ChartType", ChartType);
                        if (ChartColumns == null || ChartColumns.Length == 0)
                            cmd.Parameters.Add("@ChartColumns", DBNull.Value);
                        else
                            cmd.Parameters.Add("@ChartColumns", ChartColumns);
                        if (GroupBy == null || GroupBy.Length == 0)
                            cmd.Parameters.Add("@GroupBy", DBNull.Value);
                        else
                            cmd.Parameters.Add("@GroupBy", GroupBy);
                        if (FilterBy == null || FilterBy.Length == 0)
                            cmd.Parameters.Add("@FilterBy", DBNull.Value);
                        else
                            cmd.Parameters.Add("@FilterBy", FilterBy);
                        cmd.ExecuteNonQuery();
                        // InsertId holds the key generated by the command's insert and is
                        // converted to the int key, matching what Scope_Identity supplies on SQL
                        // Server.
                        CustomReportItemID = Convert.ToInt32(cmd.InsertId);
                    }
                    // Outside the lock, and reached only if the insert and key read did not throw.
                    IsNewRow = false;
                }
                else
                {
                    // Updates take no lock, since no generated key has to be read back.
                    conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                    conn.Open();
                    cmd = new MySqlCommand(@"update " + TableName + " set CustomReportID=@CustomReportID, ReportItemGuid=@ReportItemGuid, DisplayName=@DisplayName, DisplayOrder=@DisplayOrder, DateRange=@DateRange, MaxRows=@MaxRows, SortBy=@SortBy, ChartType=@ChartType, ChartColumns=@ChartColumns, GroupBy=@GroupBy, FilterBy=@FilterBy where CustomReportItemID = @CustomReportItemID", conn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.Add("@CustomReportID", CustomReportID);
                    // The parameters are matched by name, so adding the key before the SET values
                    // does not matter.
                    cmd.Parameters.Add("@CustomReportItemID", CustomReportItemID);
                    cmd.Parameters.Add("@ReportItemGuid", ReportItemGuid.ToString());
                    if (DisplayName == null || DisplayName.Length == 0)
                        cmd.Parameters.Add("@DisplayName", DBNull.Value);
                    else
                        cmd.Parameters.Add("@DisplayName", DisplayName);
                    cmd.Parameters.Add("@DisplayOrder", DisplayOrder);
                    if (DateRange == null || DateRange.Length == 0)
                        cmd.Parameters.Add("@DateRange", DBNull.Value);
                    else
                        cmd.Parameters.Add("@DateRange", DateRange);
                    if (!MaxRows.HasValue)
                        cmd.Parameters.Add("@MaxRows", DBNull.Value);
                    else
                        cmd.Parameters.Add("@MaxRows", MaxRows);
                    if (SortBy == null || SortBy.Length == 0)
                        cmd.Parameters.Add("@SortBy", DBNull.Value);
                    else
                        cmd.Parameters.Add("@SortBy", SortBy);
                    if (ChartType == null || ChartType.Length == 0)
                        cmd.Parameters.Add("@ChartType", DBNull.Value);
                    else
                        cmd.Parameters.Add("@ChartType", ChartType);
                    if (ChartColumns == null || ChartColumns.Length == 0)
                        cmd.Parameters.Add("@ChartColumns", DBNull.Value);
                    else
                        cmd.Parameters.Add("@ChartColumns", ChartColumns);
                    if (GroupBy == null || GroupBy.Length == 0)
                        cmd.Parameters.Add("@GroupBy", DBNull.Value);
                    else
                        cmd.Parameters.Add("@GroupBy", GroupBy);
                    if (FilterBy == null || FilterBy.Length == 0)
                        cmd.Parameters.Add("@FilterBy", DBNull.Value);
                    else
                        cmd.Parameters.Add("@FilterBy", FilterBy);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                // Runs on both success and failure. The command is disposed first, then the
                // connection is closed and disposed.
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
        /// Private; Get is the entry point. Returns false when no row has the key, and also for a
        /// database type other than the two handled, since ret then stays false.
        /// </summary>
        private bool Load(int CustomReportItemID_In)
        {
            bool ret = false;
            
            using (new DataLayerImpersonate())
            {
                switch(DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        ret = Load_SQL(CustomReportItemID_In);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        ret = Load_MySQLDirect(CustomReportItemID_In);
                        break;
                }
            }
            // Runs after the impersonation scope has ended. On success FillRow has already cleared
            // the flags; on a miss this lowers any flags raised before the call.
            ClearChangedFlags();
            
            return ret;
        }
        
        private bool Load_SQL(int CustomReportItemID_In)
        {
            // Looks the row up by key with select *, so FillRow finds every column by name.
            SqlDataReader reader = SqlHelper.ExecuteReader(
                DataLayerGenerator_Settings.DBSTRING, 
                CommandType.Text, 
                "select * from " + TableName + " where [CustomReportItemID] = @CustomReportItemID", 
                new SqlParameter("@CustomReportItemID", CustomReportItemID_In));
            using(reader) 
            {
                // On a miss it returns before Clear, so the entity keeps its previous values and
                // IsNewRow.
                if (!reader.Read()) return false;
                
                // Clear resets all fields so none survive from earlier; FillRow then sets every
                // column and sets IsNewRow to false.
                Clear();
                FillRow(reader);
            }
            return true;
        }
        
        private bool Load_MySQLDirect(int CustomReportItemID_In)
        {
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader myReader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                
                cmd = new MySqlCommand("select * from " + TableName + " where CustomReportItemID = @CustomReportItemID", conn);
                cmd.CommandType = CommandType.Text;
                // The key goes in as a MySqlParameter named like the placeholder in the text.
                FillMySQLParams(cmd, new MySqlParameter("@CustomReportItemID", CustomReportItemID_In));

                myReader = cmd.ExecuteReader();
                // Returning here still passes through the finally block, which closes the reader,
                // command and connection.
                if (myReader == null || !myReader.Read()) return false;
                
                Clear();
                FillRow(myReader);
            }
            finally
            {
                if (myReader != null)
                {
                    // The reader is closed before its command and connection are released.
                    myReader.Close();
                    myReader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            // Reached only after a row was read and copied; every miss returns false earlier.
            return true;
        }        
        
        /// <summary>
        /// Creates a new entity and loads it by key; returns null instead of an empty entity when
        /// no row matches.
        /// </summary>
        public static CustomReportItemEntity Get(int CustomReportItemID_In)
        {
            CustomReportItemEntity tc = new CustomReportItemEntity();
            if (!tc.Load(CustomReportItemID_In))
                tc = null;
            return tc;
        }
        
        public static CustomReportItemEntity GetByCustomReportItemID(int CustomReportItemID_In)
        {
            // Same lookup as Get, but through GetItemFromQuery, which converts the SqlParameter
            // for MySQL. The result is null on no match.
            return GetItemFromQuery("select * from " + TableName + " where CustomReportItemID = @id", new SqlParameter("@id", CustomReportItemID_In));
        }

    
        /// <summary>
        /// The caller must have moved the reader onto a row. Columns are found by name, so the
        /// result set needs all twelve, as select * provides. Values go through the setters and
        /// raise flags, which is why the method ends by clearing them.
        /// </summary>
        public void FillRow(IDataReader reader)
        {
            object dbValue;
    
            // The MySQL branch converts with Convert and ToString, so numbers returned as another
            // numeric type or as text still load. NULL becomes 0, Guid.Empty or null, depending on
            // the property.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                
                dbValue = reader["CustomReportID"];
                if (dbValue == DBNull.Value)
                    CustomReportID = 0;
                else
                    CustomReportID = Convert.ToInt32(dbValue);
        
                
                dbValue = reader["CustomReportItemID"];
                if (dbValue == DBNull.Value)
                    CustomReportItemID = 0;
                else
                    CustomReportItemID = Convert.ToInt32(dbValue);
        
                
                dbValue = reader["ReportItemGuid"];
                // The Guid arrives as text. An empty string is handled like NULL and yields
                // Guid.Empty, so new Guid is never given "".
                if (dbValue == DBNull.Value || string.IsNullOrEmpty(dbValue.ToString()))
                    ReportItemGuid = Guid.Empty;
                else
                    ReportItemGuid = new Guid(dbValue.ToString());
        
                
                dbValue = reader["DisplayName"];
                if (dbValue == DBNull.Value)
                    DisplayName = null;
                else
                    DisplayName = dbValue.ToString();
        
                
                dbValue = reader["DisplayOrder"];
                if (dbValue == DBNull.Value)
                    DisplayOrder = 0;
                else
                    DisplayOrder = Convert.ToInt32(dbValue);
        
                
                dbValue = reader["DateRange"];
                if (dbValue == DBNull.Value)
                    DateRange = null;
                else
                    DateRange = dbValue.ToString();
        
                
                // Convert.ToInt32 accepts any numeric or numeric-text value; for example, a long
                // 100 or the text "100" both give 100.
                dbValue = reader["MaxRows"];
                if (dbValue == DBNull.Value)
                    MaxRows = null;
                else
                    MaxRows = Convert.ToInt32(dbValue);
        
                
                dbValue = reader["SortBy"];
                if (dbValue == DBNull.Value)
                    SortBy = null;
                else
                    SortBy = dbValue.ToString();
        
                
                dbValue = reader["ChartType"];
                if (dbValue == DBNull.Value)
                    ChartType = null;
                else
                    ChartType = dbValue.ToString();
        
                
                dbValue = reader["ChartColumns"];
                if (dbValue == DBNull.Value)
                    ChartColumns = null;
                else
                    ChartColumns = dbValue.ToString();
        
                
                dbValue = reader["GroupBy"];
                if (dbValue == DBNull.Value)
                    GroupBy = null;
                else
                    GroupBy = dbValue.ToString();
        
                
                dbValue = reader["FilterBy"];
                if (dbValue == DBNull.Value)
                    FilterBy = null;
                else
                    FilterBy = dbValue.ToString();
        
            }
            else
            {
                
                // The SQL Server branch unboxes directly, so the column must come back exactly as
                // int or Guid. Only the nullable columns are checked for DBNull, so NULL in a
                // non-checked column fails the cast.
                CustomReportID = (int) reader["CustomReportID"];
        
                
                CustomReportItemID = (int) reader["CustomReportItemID"];
        
                
                ReportItemGuid = (Guid) reader["ReportItemGuid"];
        
                
                dbValue = reader["DisplayName"];
                if (dbValue == DBNull.Value)
                    DisplayName = null;
                else
                    DisplayName = (string) dbValue;
        
                
                DisplayOrder = (int) reader["DisplayOrder"];
        
                
                dbValue = reader["DateRange"];
                if (dbValue == DBNull.Value)
                    DateRange = null;
                else
                    DateRange = (string) dbValue;
        
                
                // Unboxing needs an int column; a value typed as smallint or bigint would throw
                // here rather than convert.
                dbValue = reader["MaxRows"];
                if (dbValue == DBNull.Value)
                    MaxRows = null;
                else
                    MaxRows = (int) dbValue;
        
                
                dbValue = reader["SortBy"];
                if (dbValue == DBNull.Value)
                    SortBy = null;
                else
                    SortBy = (string) dbValue;
        
                
                dbValue = reader["ChartType"];
                if (dbValue == DBNull.Value)
                    ChartType = null;
                else
                    ChartType = (string) dbValue;
        
                
                dbValue = reader["ChartColumns"];
                if (dbValue == DBNull.Value)
                    ChartColumns = null;
                else
                    ChartColumns = (string) dbValue;
        
                
                dbValue = reader["GroupBy"];
                if (dbValue == DBNull.Value)
                    GroupBy = null;
                else
                    GroupBy = (string) dbValue;
        
                
                dbValue = reader["FilterBy"];
                if (dbValue == DBNull.Value)
                    FilterBy = null;
                else
                    FilterBy = (string) dbValue;
        
            }
            // A filled entity counts as an existing row, so the next Save updates by
            // CustomReportItemID.
            IsNewRow = false;
            // Clears the flags raised by the assignments above, so a freshly read entity reports
            // no changes.
            ClearChangedFlags();
        }
        
        
        /// <summary>
        /// Dispatches on provider inside a DataLayerImpersonate scope. Any type other than
        /// MySQLDirect takes the SQL Server path here, while GetItemFromQuery returns null for
        /// types it does not list.
        /// </summary>
        public static List<CustomReportItemEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        // An empty extras array means no additional columns are copied into
                        // htExtras.
                        return GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                    default:
                        return GetListFromQuery_SQL(query, new string[0], parameters);
                }
            }
        }
        
        /// <summary>
        /// Public, and runs without the DataLayerImpersonate scope that the dispatching wrappers
        /// add. The reader is disposed by the using block even if FillRow throws.
        /// </summary>
        public static List<CustomReportItemEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomReportItemEntity> coll = new List<CustomReportItemEntity>();
            
            using (SqlDataReader reader = SqlHelper.ExecuteReader(
                DataLayerGenerator_Settings.DBSTRING,
                CommandType.Text, 
                query, 
                parameters))
            {
                // Each row gets its own new entity, so no values carry over between rows.
                while (reader.Read()) 
                {
                     CustomReportItemEntity t = new CustomReportItemEntity();
                    t.FillRow(reader);

                    // Each name must be a column in the result set, because the reader's indexer
                    // looks it up by name. Its value, including DBNull, is stored under that name
                    // in htExtras.
                    foreach(string extra in extras)
                    {
                        t.htExtras[extra] = reader[extra];
                    }
                    coll.Add(t);
                }                
            }
            return coll;
        }
        
        public static List<CustomReportItemEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
        {
            List<CustomReportItemEntity> coll = new List<CustomReportItemEntity>();
            
            // Converts the SqlParameter-based query into a query text and MySqlParameter array for
            // MySQL, so callers can write one query for both providers.
            DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedMySqlDirectData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                
                cmd = new MySqlCommand(convertedMySqlDirectData.query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                // The converted parameters are attached; a null array leaves the command without
                // parameters.
                FillMySQLParams(cmd, convertedMySqlDirectData.parameters);

                reader = cmd.ExecuteReader();
                while (reader.Read()) 
                {
                     CustomReportItemEntity t = new CustomReportItemEntity();
                    t.FillRow(reader);
                    
                    // Same extras copying as on the SQL Server path, so htExtras has the same
                    // content on both providers.
                    foreach(string extra in extras)
                    {
                        t.htExtras[extra] = reader[extra];
                    }
                    coll.Add(t);
                }
            }
            finally
            {
                // The reader is released before the command and connection, the same order as
                // Load_MySQLDirect.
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
                
            return coll;
        }
        
     
        /// <summary>
        /// Same dispatch as GetListFromQuery but passes extras through, so each entity also gets
        /// the named extra columns in htExtras, readable with GetCustomField.
        /// </summary>
        public static List<CustomReportItemEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        return GetListFromQuery_MySQLDirect(query, extras, parameters);
                    default:
                        return GetListFromQuery_SQL(query, extras, parameters);
                }
            }
        }
            
        /// <summary>
        /// Loads every matching row and returns only the first, so the query should narrow the
        /// result, for example by key.
        /// </summary>
        public static CustomReportItemEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
        {
            // Starts empty, so a database type not listed below leaves the list empty and the
            // method returns null.
            List<CustomReportItemEntity> coll = new List<CustomReportItemEntity>();
            
            using (new DataLayerImpersonate())
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        coll = GetListFromQuery_SQL(query, new string[0], parameters);
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        coll = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                        break;
                }
            }
                
            // With no rows the result is null. Otherwise the first row in the query's order is
            // returned and any others are dropped.
            if (coll.Count == 0) return null;
            return coll[0];    
        }
        public static List<CustomReportItemEntity> GetAll()
        {
            // Passing null adds no order by, so rows come in whatever order the database returns.
            return GetAll(null);
        }

        public static List<CustomReportItemEntity> GetAll(string orderby)
        {
            string query = "";

            if (!string.IsNullOrEmpty(orderby))
            {
                // orderby is inserted as written: "DisplayOrder desc" gives "select * from <table>
                // order by DisplayOrder desc".
                query = " order by " + orderby;
            }

            return GetListFromQuery("select * from " + TableName + query);
        }

        /// <summary>
        /// Keyed by CustomReportItemID. If two rows share a key, the one later in GetAll's order
        /// replaces the earlier one.
        /// </summary>
        public static Dictionary<int, CustomReportItemEntity> GetDictionary()
        {
            Dictionary<int, CustomReportItemEntity> coll = new Dictionary<int,CustomReportItemEntity>();
            List<CustomReportItemEntity> collColl = GetAll();
            foreach (CustomReportItemEntity coll1 in collColl)
            {
                coll[coll1.CustomReportItemID] = coll1;
            }
            return coll;
        }

            
        /// <summary>
        /// pageindex is zero-based: pageindex 2 with pagesize 10 becomes skip 20 and take 10.
        /// </summary>
        public static List<CustomReportItemEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
        }

        public static List<CustomReportItemEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
        {
            // Assigned first because it is an out parameter that must be set on every path,
            // including the exception below.
            totalItems = 0;
            if (string.IsNullOrEmpty(orderby))
            {
                // don't know how to get rows in order
                throw new ArgumentException("orderby is required");
            }

            List<SqlParameter> slParams = new List<SqlParameter>();
            StringBuilder query = new StringBuilder();

            // The same parameters serve the ranged query, the count query and the fallback query.
            slParams.AddRange(parms);
            // The arguments are swapped, so from fills {0} and select fills {1}: select "*" and
            // from "T" give "select * from T ".
            query.AppendFormat("select {1} from {0} ", from, select);
            if (!string.IsNullOrEmpty(where))
            {
                query.AppendFormat("where {0} ", where);
            }
            // DataLayerShortcut turns the base query into one that returns only the requested
            // range in the given order. A null or empty result sends control to the in-memory
            // fallback below.
            string rangedquery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
            if (!string.IsNullOrEmpty(rangedquery))
            {
                // Setting Length to 0 empties the builder so it can hold the count query.
                query.Length = 0;
                // The count reuses the same from and where with the same parameters, so totalItems
                // counts all matches, not just this range.
                query.AppendFormat("select count(*) as num from {0} ", from);
                if (!string.IsNullOrEmpty(where))
                {
                    query.AppendFormat("where {0} ", where);
                }
                totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), slParams.ToArray());

                // The ranged rows still go through FillRow, so select must include every table
                // column, for example "*".
                return CustomReportItemEntity.GetListFromQuery(rangedquery, slParams.ToArray());
            }
            else
            {
                // don't know how to page - get into memory and do paging
                query.Length = 0;
                // The fallback loads every matching row in order and slices the list in memory, so
                // its cost grows with the whole result rather than the page.
                query.AppendFormat("select {1} from {0} ", from, select);
                if (!string.IsNullOrEmpty(where))
                {
                    query.AppendFormat("where {0} ", where);
                }
                if (!string.IsNullOrEmpty(orderby))
                {
                    query.AppendFormat("order by {0} ", orderby);
                }

                List<CustomReportItemEntity> listResults = new List<CustomReportItemEntity>(CustomReportItemEntity.GetListFromQuery(query.ToString(), slParams.ToArray()));

                int startIndex = skip;
                // Past the end the method returns an empty list and leaves totalItems at 0. For
                // example, 25 matches with skip 30 give an empty list and a total of 0, not 25.
                if (startIndex >= listResults.Count)
                {
                    // nothing to provide - requested starting record is too high
                    return new List<CustomReportItemEntity>();
                }

                // Limits the page to the rows that are left: 25 matches, skip 20 and take 10 give
                // min(10, 5) = 5, so the last five rows are returned.
                int range = Math.Min(take, listResults.Count - startIndex);

                List<CustomReportItemEntity> listPagedResults = new List<CustomReportItemEntity>();
                listPagedResults.AddRange(listResults.GetRange(startIndex, range));

                // Set to the full number of matches, matching what the count query gives on the
                // ranged path.
                totalItems = listResults.Count;
                return listPagedResults;
            }
        }
    
        public static List<CustomReportItemEntity> GetByCustomReportID(int CustomReportID_In)
        {
            // Returns every item of one report in database order; the result is an empty list, not
            // null, when the report has none.
            return GetListFromQuery("select * from " + TableName + " where CustomReportID = @id", new SqlParameter("@id", CustomReportID_In));
        }
        public static List<CustomReportItemEntity> GetByCustomReportID(int CustomReportID_In, string orderBy)
        {
            // orderBy is placed after the filter as written, for example "DisplayOrder" to list
            // the items in display order.
            return GetListFromQuery("select * from " + TableName + " where CustomReportID = @id order by " + orderBy, new SqlParameter("@id", CustomReportID_In));
        }
        
    #endregion
}
}
