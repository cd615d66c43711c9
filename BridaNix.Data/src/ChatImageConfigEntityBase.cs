/*
 * Maps one row of a chat image configuration table to an object and reads and writes it against
 * either SQL Server or MySQL, chosen at run time by DataLayerGenerator_Settings.type. Each
 * property setter raises its own change flag when the value differs. Save, Load and FillRow reset
 * those flags afterwards, and IsNewRow decides whether Save inserts or updates. Every row read
 * goes through FillRow, which turns a reader row into an entity; extra columns named by the caller
 * land in a case-insensitive custom-field dictionary. The static query helpers build SQL text from
 * TableName plus caller-supplied clauses, then dispatch on the database type inside a
 * DataLayerImpersonate scope.
 */
namespace BridaNix.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;
	using System.Data.SqlTypes;
	using System.Data.SqlClient;
	using Microsoft.ApplicationBlocks.Data;
	using System.Text;	
	using CoreLab.MySql;
	
	/// <summary>
	/// Marked serializable, so the change flags, IsNewRow and htExtras travel with the column
	/// values when an instance is serialized.
	/// </summary>
	[Serializable]
	public class ChatImageConfigEntityBase : EntityBase
	{
		/// <summary>
		/// Zero is also the initial value of _ChatImageConfigID and the value Clear assigns, so an
		/// unsaved entity reads as key 0 until an insert replaces it.
		/// </summary>
		public const int DBNOKEY=0;
		
		/// <summary>
		/// SQL Server gets a schema-qualified, bracket-quoted name, while MySQL gets the bare
		/// prefixed name, because brackets are not MySQL quoting. With a prefix of "app_", the
		/// results would be "[dbo].[app_ChatImageConfigs]" and "app_ChatImageConfigs". The name is
		/// rebuilt on every read, so a change to the settings takes effect at once.
		/// </summary>
		public static string TableName { 
			get { 
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "ChatImageConfigs]";
				}
				else
				{
					return Constants.DBPrefix + "ChatImageConfigs";
				}
			} 
		}
		
		#region Properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_ChatImageConfigID=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _ChatImageConfigID=0;
		public int ChatImageConfigID
		{
			[DebuggerStepThrough]
			get { return _ChatImageConfigID; }
			[DebuggerStepThrough]
			set
			{
				// The flag is raised only on a real change, but the value is stored either way.
				// Assigning the same key again therefore leaves the flag as it was.
				if (value!=_ChatImageConfigID)
				{
					changeFlag_ChatImageConfigID=true;
				}
				_ChatImageConfigID=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_FileID_OnlineImage=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _FileID_OnlineImage=default(int?);
		public int? FileID_OnlineImage
		{
			[DebuggerStepThrough]
			get { return _FileID_OnlineImage; }
			[DebuggerStepThrough]
			set
			{
				// The three clauses together mean "the two nullable values differ". Traced: null
				// to 5 matches the first clause, 5 to null matches the second, 5 to 7 matches the
				// third, and 5 to 5 or null to null matches none, so the flag is left alone.
				if ((value!=null && _FileID_OnlineImage==null)||(value==null && _FileID_OnlineImage!=null)||(value!=null && _FileID_OnlineImage!=null && value!=_FileID_OnlineImage))
				{
					changeFlag_FileID_OnlineImage=true;
				}
				_FileID_OnlineImage=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_FileID_OfflineImage=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _FileID_OfflineImage=default(int?);
		public int? FileID_OfflineImage
		{
			[DebuggerStepThrough]
			get { return _FileID_OfflineImage; }
			[DebuggerStepThrough]
			set
			{
				if ((value!=null && _FileID_OfflineImage==null)||(value==null && _FileID_OfflineImage!=null)||(value!=null && _FileID_OfflineImage!=null && value!=_FileID_OfflineImage))
				{
					changeFlag_FileID_OfflineImage=true;
				}
				_FileID_OfflineImage=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Title=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Title=string.Empty;
		public string Title
		{
			[DebuggerStepThrough]
			get { return _Title; }
			[DebuggerStepThrough]
			set
			{
				// Once raised, the flag stays raised even if the title is later set back to its
				// loaded value; the first test only skips the comparison. Only ClearChangedFlags
				// lowers it. String != compares contents, so assigning an equal but separate
				// string does not raise it.
				if (!changeFlag_Title && value!=_Title)
				{
					changeFlag_Title=true;
				}
				_Title=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OnlineCssTag=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OnlineCssTag;
		public string OnlineCssTag
		{
			[DebuggerStepThrough]
			get { return _OnlineCssTag; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OnlineCssTag && value!=_OnlineCssTag)
				{
					changeFlag_OnlineCssTag=true;
				}
				_OnlineCssTag=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OnlineImageHref=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OnlineImageHref;
		public string OnlineImageHref
		{
			[DebuggerStepThrough]
			get { return _OnlineImageHref; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OnlineImageHref && value!=_OnlineImageHref)
				{
					changeFlag_OnlineImageHref=true;
				}
				_OnlineImageHref=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OnlineText=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OnlineText=string.Empty;
		/// <summary>
		/// Starts empty rather than null. Save passes it as-is, so an empty text is stored as an
		/// empty string, not NULL.
		/// </summary>
		public string OnlineText
		{
			[DebuggerStepThrough]
			get { return _OnlineText; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OnlineText && value!=_OnlineText)
				{
					changeFlag_OnlineText=true;
				}
				_OnlineText=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OnlineUrl=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OnlineUrl;
		public string OnlineUrl
		{
			[DebuggerStepThrough]
			get { return _OnlineUrl; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OnlineUrl && value!=_OnlineUrl)
				{
					changeFlag_OnlineUrl=true;
				}
				_OnlineUrl=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OnlineTarget=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OnlineTarget=string.Empty;
		public string OnlineTarget
		{
			[DebuggerStepThrough]
			get { return _OnlineTarget; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OnlineTarget && value!=_OnlineTarget)
				{
					changeFlag_OnlineTarget=true;
				}
				_OnlineTarget=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OnlineIsPlainText=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _OnlineIsPlainText=false;
		/// <summary>
		/// Compared directly, since a bool has no null state. The MySQL save sends it as 0 or 1,
		/// while SQL Server receives the bool itself.
		/// </summary>
		public bool OnlineIsPlainText
		{
			[DebuggerStepThrough]
			get { return _OnlineIsPlainText; }
			[DebuggerStepThrough]
			set
			{
				if (value!=_OnlineIsPlainText)
				{
					changeFlag_OnlineIsPlainText=true;
				}
				_OnlineIsPlainText=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfflineCssTag=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OfflineCssTag;
		public string OfflineCssTag
		{
			[DebuggerStepThrough]
			get { return _OfflineCssTag; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OfflineCssTag && value!=_OfflineCssTag)
				{
					changeFlag_OfflineCssTag=true;
				}
				_OfflineCssTag=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfflineImageHref=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OfflineImageHref;
		public string OfflineImageHref
		{
			[DebuggerStepThrough]
			get { return _OfflineImageHref; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OfflineImageHref && value!=_OfflineImageHref)
				{
					changeFlag_OfflineImageHref=true;
				}
				_OfflineImageHref=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfflineText=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OfflineText=string.Empty;
		public string OfflineText
		{
			[DebuggerStepThrough]
			get { return _OfflineText; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OfflineText && value!=_OfflineText)
				{
					changeFlag_OfflineText=true;
				}
				_OfflineText=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfflineUrl=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OfflineUrl;
		public string OfflineUrl
		{
			[DebuggerStepThrough]
			get { return _OfflineUrl; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OfflineUrl && value!=_OfflineUrl)
				{
					changeFlag_OfflineUrl=true;
				}
				_OfflineUrl=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfflineTarget=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _OfflineTarget=string.Empty;
		public string OfflineTarget
		{
			[DebuggerStepThrough]
			get { return _OfflineTarget; }
			[DebuggerStepThrough]
			set
			{
				if (!changeFlag_OfflineTarget && value!=_OfflineTarget)
				{
					changeFlag_OfflineTarget=true;
				}
				_OfflineTarget=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_OfflineIsPlainText=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _OfflineIsPlainText=false;
		public bool OfflineIsPlainText
		{
			[DebuggerStepThrough]
			get { return _OfflineIsPlainText; }
			[DebuggerStepThrough]
			set
			{
				if (value!=_OfflineIsPlainText)
				{
					changeFlag_OfflineIsPlainText=true;
				}
				_OfflineIsPlainText=value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RefreshSeconds=false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _RefreshSeconds=default(int?);
		/// <summary>
		/// Same three-way difference test as the file id properties. Null is kept as null and
		/// written as database NULL by both Save paths.
		/// </summary>
		public int? RefreshSeconds
		{
			[DebuggerStepThrough]
			get { return _RefreshSeconds; }
			[DebuggerStepThrough]
			set
			{
				if ((value!=null && _RefreshSeconds==null)||(value==null && _RefreshSeconds!=null)||(value!=null && _RefreshSeconds!=null && value!=_RefreshSeconds))
				{
					changeFlag_RefreshSeconds=true;
				}
				_RefreshSeconds=value;
			}
		}
		#endregion
		/// <summary>
		/// Lists all 17 columns in property order, each prefixed by an optional table alias and a
		/// dot. With "c", the text starts "c.[ChatImageConfigID],c.[FileID_OnlineImage]"; with null
		/// or "", it starts "[ChatImageConfigID],[FileID_OnlineImage]". The brackets are SQL Server
		/// quoting.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[ChatImageConfigID],{0}[FileID_OnlineImage],{0}[FileID_OfflineImage],{0}[Title],{0}[OnlineCssTag],{0}[OnlineImageHref],{0}[OnlineText],{0}[OnlineUrl],{0}[OnlineTarget],{0}[OnlineIsPlainText],{0}[OfflineCssTag],{0}[OfflineImageHref],{0}[OfflineText],{0}[OfflineUrl],{0}[OfflineTarget],{0}[OfflineIsPlainText],{0}[RefreshSeconds]",
				string.IsNullOrEmpty(tableNameToUse)?"":tableNameToUse+".");
		}
		#region Custom Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string,object> htExtras=new Dictionary<string,object>(StringComparer.OrdinalIgnoreCase);
		public object GetCustomField(string fieldName)
		{
			object retVal;
			// TryGetValue sets retVal to null when the key is absent, so a missing field returns
			// null rather than throwing.
			htExtras.TryGetValue(fieldName,out retVal);
			return retVal;
		}
		public void AddCustomField(string fieldName,object fieldValue)
		{
			// The indexer overwrites any existing entry whose key matches case-insensitively, so
			// adding "Count" and then "count" leaves one entry holding the second value.
			htExtras[fieldName]=fieldValue;
		}
		#endregion
		
		/// <summary>
		/// Resets every column through its setter, which raises flags for values that change.
		/// ClearChangedFlags must come after those assignments; called first, it would leave the
		/// flags raised. IsNewRow becomes true, so a later Save inserts a new row instead of
		/// updating the old key.
		/// </summary>
		public void Clear()
		{
			ChatImageConfigID = 0;
			FileID_OnlineImage = default(int?);
			FileID_OfflineImage = default(int?);
			Title = string.Empty;
			OnlineCssTag = null;
			OnlineImageHref = null;
			OnlineText = string.Empty;
			OnlineUrl = null;
			OnlineTarget = string.Empty;
			OnlineIsPlainText = false;
			OfflineCssTag = null;
			OfflineImageHref = null;
			OfflineText = string.Empty;
			OfflineUrl = null;
			OfflineTarget = string.Empty;
			OfflineIsPlainText = false;
			RefreshSeconds = default(int?);
			ClearChangedFlags();
			IsNewRow = true;
		}

        /// <summary>
        /// Lowers all 17 flags. Save, Load, FillRow and Clear each call it as their last step on
        /// the flags.
        /// </summary>
        public void ClearChangedFlags()
        {
            changeFlag_ChatImageConfigID = false;
            changeFlag_FileID_OnlineImage = false;
            changeFlag_FileID_OfflineImage = false;
            changeFlag_Title = false;
            changeFlag_OnlineCssTag = false;
            changeFlag_OnlineImageHref = false;
            changeFlag_OnlineText = false;
            changeFlag_OnlineUrl = false;
            changeFlag_OnlineTarget = false;
            changeFlag_OnlineIsPlainText = false;
            changeFlag_OfflineCssTag = false;
            changeFlag_OfflineImageHref = false;
            changeFlag_OfflineText = false;
            changeFlag_OfflineUrl = false;
            changeFlag_OfflineTarget = false;
            changeFlag_OfflineIsPlainText = false;
            changeFlag_RefreshSeconds = false;
        }

		
		protected static void FillMySQLParams(MySqlCommand cmd,params MySqlParameter[] ps)
		{
			// A null array is accepted and adds nothing. Otherwise the parameters are appended in
			// array order to the command's existing collection.
			if (ps==null) return;
			foreach (MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		
		#region Delete Methods
		protected static void Delete(int ChatImageConfigID_In)
		{
            // Static, so it changes no instance. An entity still holding the deleted key keeps
            // IsNewRow false, and its next Save runs an update that matches no row. The statement
            // goes through DataLayerShortcut with a SqlParameter whatever the configured database
            // type.
            DataLayerShortcut.ExecuteNonQuery("delete from "+TableName+" where ChatImageConfigID=@chatimageconfigid", new SqlParameter("@chatimageconfigid", ChatImageConfigID_In));
		}
		#endregion
		
		#region Save
        /// <summary>
        /// The database work and the flag reset both run inside one impersonation scope. If the
        /// save throws, ClearChangedFlags is skipped and the flags keep showing pending changes.
        /// For a type value matching neither case, no statement runs, but the flags are still
        /// cleared.
        /// </summary>
        public virtual void Save()
        {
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
				ClearChangedFlags();				
			}
		}

   		protected void Save_SQL()
    	{
			// Insert path: the key column is left out so the database assigns it, and the same
			// batch selects Scope_Identity() to hand the new key back in one round trip.
			if (IsNewRow)
			{
			    // Null handling differs by column. The nullable ints become DBNull when null.
			    // CssTag, ImageHref and Url become DBNull when null or empty. Title, Text and
			    // Target are passed as they stand. So an OnlineUrl of "" is stored as NULL, but an
			    // OnlineText of "" is stored as an empty string.
			    SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,
															  CommandType.Text,
			                                                "insert into " + TableName + " ([FileID_OnlineImage], [FileID_OfflineImage], [Title], [OnlineCssTag], [OnlineImageHref], [OnlineText], [OnlineUrl], [OnlineTarget], [OnlineIsPlainText], [OfflineCssTag], [OfflineImageHref], [OfflineText], [OfflineUrl], [OfflineTarget], [OfflineIsPlainText], [RefreshSeconds]) values (@FileID_OnlineImage, @FileID_OfflineImage, @Title, @OnlineCssTag, @OnlineImageHref, @OnlineText, @OnlineUrl, @OnlineTarget, @OnlineIsPlainText, @OfflineCssTag, @OfflineImageHref, @OfflineText, @OfflineUrl, @OfflineTarget, @OfflineIsPlainText, @RefreshSeconds);  select Scope_Identity() as ChatImageConfigID;",
			                                                FileID_OnlineImage == null ? new SqlParameter("@FileID_OnlineImage", DBNull.Value) : new SqlParameter("@FileID_OnlineImage", FileID_OnlineImage), FileID_OfflineImage == null ? new SqlParameter("@FileID_OfflineImage", DBNull.Value) : new SqlParameter("@FileID_OfflineImage", FileID_OfflineImage), new SqlParameter("@Title", Title), string.IsNullOrEmpty(OnlineCssTag) ? new SqlParameter("@OnlineCssTag", DBNull.Value) : new SqlParameter("@OnlineCssTag", OnlineCssTag), string.IsNullOrEmpty(OnlineImageHref) ? new SqlParameter("@OnlineImageHref", DBNull.Value) : new SqlParameter("@OnlineImageHref", OnlineImageHref), new SqlParameter("@OnlineText", OnlineText), string.IsNullOrEmpty(OnlineUrl) ? new SqlParameter("@OnlineUrl", DBNull.Value) : new SqlParameter("@OnlineUrl", OnlineUrl), new SqlParameter("@OnlineTarget", OnlineTarget), new SqlParameter("@OnlineIsPlainText", OnlineIsPlainText), string.IsNullOrEmpty(OfflineCssTag) ? new SqlParameter("@OfflineCssTag", DBNull.Value) : new SqlParameter("@OfflineCssTag", OfflineCssTag), string.IsNullOrEmpty(OfflineImageHref) ? new SqlParameter("@OfflineImageHref", DBNull.Value) : new SqlParameter("@OfflineImageHref", OfflineImageHref), new SqlParameter("@OfflineText", OfflineText), string.IsNullOrEmpty(OfflineUrl) ? new SqlParameter("@OfflineUrl", DBNull.Value) : new SqlParameter("@OfflineUrl", OfflineUrl), new SqlParameter("@OfflineTarget", OfflineTarget), new SqlParameter("@OfflineIsPlainText", OfflineIsPlainText), RefreshSeconds == null ? new SqlParameter("@RefreshSeconds", DBNull.Value) : new SqlParameter("@RefreshSeconds", RefreshSeconds) );
			    try
			    {
			        // Scope_Identity() returns a numeric value rather than an int, so the value is
			        // parsed from its text. A returned 42 becomes "42" and then 42. The finally
			        // disposes the reader even if parsing throws.
			        reader.Read();
			        ChatImageConfigID = int.Parse(reader["ChatImageConfigID"].ToString());
			    }
			    finally
			    {
			        reader.Dispose();
			    }
			    // Cleared only after the new key has been read, so a failed insert leaves the
			    // entity marked new, and the next Save attempts another insert.
			    IsNewRow=false;
			}
			else
			{
				// Every column is written on each update, not only those whose flags are raised.
				// The row is matched by key; when no row has that key, the statement changes
				// nothing and this method raises no error.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [FileID_OnlineImage]=@FileID_OnlineImage, [FileID_OfflineImage]=@FileID_OfflineImage, [Title]=@Title, [OnlineCssTag]=@OnlineCssTag, [OnlineImageHref]=@OnlineImageHref, [OnlineText]=@OnlineText, [OnlineUrl]=@OnlineUrl, [OnlineTarget]=@OnlineTarget, [OnlineIsPlainText]=@OnlineIsPlainText, [OfflineCssTag]=@OfflineCssTag, [OfflineImageHref]=@OfflineImageHref, [OfflineText]=@OfflineText, [OfflineUrl]=@OfflineUrl, [OfflineTarget]=@OfflineTarget, [OfflineIsPlainText]=@OfflineIsPlainText, [RefreshSeconds]=@RefreshSeconds where [ChatImageConfigID] = @ChatImageConfigID",FileID_OnlineImage==null?new SqlParameter("@FileID_OnlineImage", DBNull.Value):new SqlParameter("@FileID_OnlineImage", FileID_OnlineImage), FileID_OfflineImage==null?new SqlParameter("@FileID_OfflineImage", DBNull.Value):new SqlParameter("@FileID_OfflineImage", FileID_OfflineImage), new SqlParameter("@Title", Title), string.IsNullOrEmpty(OnlineCssTag) ? new SqlParameter("@OnlineCssTag", DBNull.Value) : new SqlParameter("@OnlineCssTag", OnlineCssTag), string.IsNullOrEmpty(OnlineImageHref) ? new SqlParameter("@OnlineImageHref", DBNull.Value) : new SqlParameter("@OnlineImageHref", OnlineImageHref), new SqlParameter("@OnlineText", OnlineText), string.IsNullOrEmpty(OnlineUrl) ? new SqlParameter("@OnlineUrl", DBNull.Value) : new SqlParameter("@OnlineUrl", OnlineUrl), new SqlParameter("@OnlineTarget", OnlineTarget), new SqlParameter("@OnlineIsPlainText", OnlineIsPlainText), string.IsNullOrEmpty(OfflineCssTag) ? new SqlParameter("@OfflineCssTag", DBNull.Value) : new SqlParameter("@OfflineCssTag", OfflineCssTag), string.IsNullOrEmpty(OfflineImageHref) ? new SqlParameter("@OfflineImageHref", DBNull.Value) : new SqlParameter("@OfflineImageHref", OfflineImageHref), new SqlParameter("@OfflineText", OfflineText), string.IsNullOrEmpty(OfflineUrl) ? new SqlParameter("@OfflineUrl", DBNull.Value) : new SqlParameter("@OfflineUrl", OfflineUrl), new SqlParameter("@OfflineTarget", OfflineTarget), new SqlParameter("@OfflineIsPlainText", OfflineIsPlainText), RefreshSeconds==null?new SqlParameter("@RefreshSeconds", DBNull.Value):new SqlParameter("@RefreshSeconds", RefreshSeconds), new SqlParameter("@ChatImageConfigID", ChatImageConfigID));
			}
		}
		
		/// <summary>
		/// Opens its own connection per call and releases the command and connection in the
		/// finally, whichever branch ran or threw.
		/// </summary>
		protected void Save_MySQLDirect()
		{
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
            try
            {
			    if (IsNewRow)
			    {
			        // Enforce a single newRow save at a time to prevent duplicates with no native identity support
			        lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
			        {
			            // The connection is opened inside the lock, so the insert and the read of
			            // its id both finish before another insert waiting on the same lock object
			            // in this process begins.
			            conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			            conn.Open();
			            cmd = new MySqlCommand("insert into "+TableName+" (FileID_OnlineImage, FileID_OfflineImage, Title, OnlineCssTag, OnlineImageHref, OnlineText, OnlineUrl, OnlineTarget, OnlineIsPlainText, OfflineCssTag, OfflineImageHref, OfflineText, OfflineUrl, OfflineTarget, OfflineIsPlainText, RefreshSeconds) values (@FileID_OnlineImage, @FileID_OfflineImage, @Title, @OnlineCssTag, @OnlineImageHref, @OnlineText, @OnlineUrl, @OnlineTarget, @OnlineIsPlainText, @OfflineCssTag, @OfflineImageHref, @OfflineText, @OfflineUrl, @OfflineTarget, @OfflineIsPlainText, @RefreshSeconds)", conn);
			            cmd.CommandType=CommandType.Text;
			            if (FileID_OnlineImage == null) { cmd.Parameters.Add("@FileID_OnlineImage", DBNull.Value); } else { cmd.Parameters.Add("@FileID_OnlineImage", FileID_OnlineImage); }
			            if (FileID_OfflineImage == null) { cmd.Parameters.Add("@FileID_OfflineImage", DBNull.Value); } else { cmd.Parameters.Add("@FileID_OfflineImage", FileID_OfflineImage); }
			            cmd.Parameters.Add("@Title", Title);
			            if (OnlineCssTag==null || OnlineCssTag.Length==0) { cmd.Parameters.Add("@OnlineCssTag", DBNull.Value); } else { cmd.Parameters.Add("@OnlineCssTag", OnlineCssTag); }
			            if (OnlineImageHref==null || OnlineImageHref.Length==0) { cmd.Parameters.Add("@OnlineImageHref", DBNull.Value); } else { cmd.Parameters.Add("@OnlineImageHref", OnlineImageHref); }
			            cmd.Parameters.Add("@OnlineText", OnlineText);
			            if (OnlineUrl==null || OnlineUrl.Length==0) { cmd.Parameters.Add("@OnlineUrl", DBNull.Value); } else { cmd.Parameters.Add("@OnlineUrl", OnlineUrl); }
			            cmd.Parameters.Add("@OnlineTarget", OnlineTarget);
			            // MySQL receives the flag as the integer 0 or 1; FillRow turns it back
			            // with Convert.ToBoolean.
			            cmd.Parameters.Add("@OnlineIsPlainText", OnlineIsPlainText==false?0:1);
			            if (OfflineCssTag==null || OfflineCssTag.Length==0) { cmd.Parameters.Add("@OfflineCssTag", DBNull.Value); } else { cmd.Parameters.Add("@OfflineCssTag", OfflineCssTag); }
			            if (OfflineImageHref==null || OfflineImageHref.Length==0) { cmd.Parameters.Add("@OfflineImageHref", DBNull.Value); } else { cmd.Parameters.Add("@OfflineImageHref", OfflineImageHref); }
			            cmd.Parameters.Add("@OfflineText", OfflineText);
			            if (OfflineUrl==null || OfflineUrl.Length==0) { cmd.Parameters.Add("@OfflineUrl", DBNull.Value); } else { cmd.Parameters.Add("@OfflineUrl", OfflineUrl); }
			            cmd.Parameters.Add("@OfflineTarget", OfflineTarget);
			            cmd.Parameters.Add("@OfflineIsPlainText", OfflineIsPlainText==false?0:1);
			            if (RefreshSeconds == null) { cmd.Parameters.Add("@RefreshSeconds", DBNull.Value); } else { cmd.Parameters.Add("@RefreshSeconds", RefreshSeconds); }
			            cmd.ExecuteNonQuery();
			            // InsertId is read from the same command immediately after its insert.
			            // Convert.ToInt32 narrows it to int and throws OverflowException for an id
			            // above int.MaxValue.
			            ChatImageConfigID = Convert.ToInt32(cmd.InsertId);
			        }
			        // Set after the lock is released and only when the insert did not throw,
			        // matching the SQL Server path.
			        IsNewRow=false;
			    }
			    else
			    {
			        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
			        conn.Open();
			        cmd = new MySqlCommand("update "+TableName+" set FileID_OnlineImage=@FileID_OnlineImage, FileID_OfflineImage=@FileID_OfflineImage, Title=@Title, OnlineCssTag=@OnlineCssTag, OnlineImageHref=@OnlineImageHref, OnlineText=@OnlineText, OnlineUrl=@OnlineUrl, OnlineTarget=@OnlineTarget, OnlineIsPlainText=@OnlineIsPlainText, OfflineCssTag=@OfflineCssTag, OfflineImageHref=@OfflineImageHref, OfflineText=@OfflineText, OfflineUrl=@OfflineUrl, OfflineTarget=@OfflineTarget, OfflineIsPlainText=@OfflineIsPlainText, RefreshSeconds=@RefreshSeconds where ChatImageConfigID = @ChatImageConfigID", conn);
			        cmd.CommandType=CommandType.Text;
			        // The key is added first although it appears last in the statement text. Each
			        // parameter carries the name used in the text.
			        cmd.Parameters.Add("@ChatImageConfigID", ChatImageConfigID);
			        if (FileID_OnlineImage == null) { cmd.Parameters.Add("@FileID_OnlineImage", DBNull.Value); } else { cmd.Parameters.Add("@FileID_OnlineImage", FileID_OnlineImage); }
			        if (FileID_OfflineImage == null) { cmd.Parameters.Add("@FileID_OfflineImage", DBNull.Value); } else { cmd.Parameters.Add("@FileID_OfflineImage", FileID_OfflineImage); }
			        cmd.Parameters.Add("@Title", Title);
			        if (OnlineCssTag==null || OnlineCssTag.Length==0) { cmd.Parameters.Add("@OnlineCssTag", DBNull.Value); } else { cmd.Parameters.Add("@OnlineCssTag", OnlineCssTag); }
			        if (OnlineImageHref==null || OnlineImageHref.Length==0) { cmd.Parameters.Add("@OnlineImageHref", DBNull.Value); } else { cmd.Parameters.Add("@OnlineImageHref", OnlineImageHref); }
			        cmd.Parameters.Add("@OnlineText", OnlineText);
			        if (OnlineUrl==null || OnlineUrl.Length==0) { cmd.Parameters.Add("@OnlineUrl", DBNull.Value); } else { cmd.Parameters.Add("@OnlineUrl", OnlineUrl); }
			        cmd.Parameters.Add("@OnlineTarget", OnlineTarget);
			        cmd.Parameters.Add("@OnlineIsPlainText", OnlineIsPlainText==false?0:1);
			        if (OfflineCssTag==null || OfflineCssTag.Length==0) { cmd.Parameters.Add("@OfflineCssTag", DBNull.Value); } else { cmd.Parameters.Add("@OfflineCssTag", OfflineCssTag); }
			        if (OfflineImageHref==null || OfflineImageHref.Length==0) { cmd.Parameters.Add("@OfflineImageHref", DBNull.Value); } else { cmd.Parameters.Add("@OfflineImageHref", OfflineImageHref); }
			        cmd.Parameters.Add("@OfflineText", OfflineText);
			        if (OfflineUrl==null || OfflineUrl.Length==0) { cmd.Parameters.Add("@OfflineUrl", DBNull.Value); } else { cmd.Parameters.Add("@OfflineUrl", OfflineUrl); }
			        cmd.Parameters.Add("@OfflineTarget", OfflineTarget);
			        cmd.Parameters.Add("@OfflineIsPlainText", OfflineIsPlainText==false?0:1);
			        if (RefreshSeconds == null) { cmd.Parameters.Add("@RefreshSeconds", DBNull.Value); } else { cmd.Parameters.Add("@RefreshSeconds", RefreshSeconds); }
			        cmd.ExecuteNonQuery();
			    }
            }
            finally
            {
                // conn and cmd may still be null here if the failure came before they were
                // created, hence the null checks. Close and then Dispose return the connection
                // whether the command succeeded or threw.
                if (cmd!=null) cmd.Dispose();
                if (conn!=null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }

        }
		#endregion

		#region Load Methods
		/// <summary>
		/// Returns false when no row has the key, and also when the type matches neither case,
		/// since retVal then stays false. The flags are cleared either way, after the impersonation
		/// scope has ended.
		/// </summary>
		private bool Load(int ChatImageConfigID_In) 
		{
			bool retVal=false;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer: 
						retVal=Load_SQL(ChatImageConfigID_In);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect: 
						retVal=Load_MySQLDirect(ChatImageConfigID_In);
						break;				
				}
			}
			ClearChangedFlags();
			return retVal;			
		}
		
		private bool Load_SQL(int ChatImageConfigID_In)
        {
            SqlDataReader reader=SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from "+TableName+" where [ChatImageConfigID] = @ChatImageConfigID",new SqlParameter("@ChatImageConfigID", ChatImageConfigID_In));
            try
            {
                // A miss returns before Clear, so the instance keeps its previous values. The
                // finally still disposes the reader on this early return.
                if (!(reader.Read()))
                    return false;
                // Clear runs before FillRow so the entity starts from defaults and IsNewRow.
                // FillRow then overwrites every column and marks the row as stored.
                Clear();
                FillRow(reader);
            }
            finally
            {
                reader.Dispose();
            }
            return true;
        }

		private bool Load_MySQLDirect(int ChatImageConfigID_In)
		{
            MySqlConnection conn = null;
            MySqlCommand cmd = null;
          	MySqlDataReader reader=null;
            try
            {
	            conn=new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

	            cmd=new MySqlCommand("select * from "+TableName+" where ChatImageConfigID = @ChatImageConfigID",conn);
				cmd.CommandType=System.Data.CommandType.Text;
				// The single key parameter goes through the shared helper; this path uses a
				// MySqlParameter directly and does not need the SqlParameter conversion.
				FillMySQLParams(cmd,new []{new MySqlParameter("@ChatImageConfigID", ChatImageConfigID_In)});
				reader=cmd.ExecuteReader();
				// The null check covers a reader that was never produced. A miss returns false,
				// and the finally still closes the reader, command and connection.
				if (reader==null || !reader.Read())
					return false;

                Clear();
                FillRow(reader);
	        }
	        finally
	        {
	            if (reader!=null)
	            {
	                reader.Close();
	                reader.Dispose();
	                reader=null;
	            }
	            if (cmd!=null) cmd.Dispose();
	            if (conn!=null)
	            {
		            conn.Close();
		            conn.Dispose();
	            }
	        }
	        return true;
		}
		
		/// <summary>
		/// Load an entitiy based upon the ChatImageConfigID Primary Key.
		/// </summary>
        public static ChatImageConfigEntity Get(int ChatImageConfigID_In)
        {
            // The entity loads itself in place. When Load reports no row, the half-built object is
            // dropped and null is returned, so callers must check for null.
            ChatImageConfigEntity retVal=new ChatImageConfigEntity();
            if (!retVal.Load(ChatImageConfigID_In))
                retVal=null;
            return retVal;
        }
        
		/// <summary>
		/// Gets an entity record using a ChatImageConfigID
		/// </summary>
		/// <param name="ChatImageConfigID_In">System.Int32</param>
		public static ChatImageConfigEntity GetByChatImageConfigID(int ChatImageConfigID_In)
		{
			// Reaches the same row as Get, but through GetItemFromQuery, so on MySQL the
			// SqlParameter is first converted by ConvertParametersToMySQLDirect. Both return null
			// when no row matches.
			return GetItemFromQuery("select * from " + TableName + " where ChatImageConfigID = @id", new SqlParameter("@id",ChatImageConfigID_In));				
		}
		#endregion
		
		#region Load Queries
		
		/// <summary>
		/// Columns are read by name, so the query must return all 17 columns or the reader throws;
		/// custom select lists passed to GetListByRange must include them. The MySQL branch
		/// converts each value and maps every DBNull to a default. The SQL Server branch casts
		/// directly and checks DBNull only for the nullable columns, so it expects the key, Title,
		/// both Text and Target columns and both booleans to be non-null; a DBNull there makes the
		/// cast or Convert.ToBoolean throw.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object obj;
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				obj=reader["ChatImageConfigID"];
				if (obj == DBNull.Value)
				{
					// A NULL key becomes 0, the same value an unsaved entity carries.
					ChatImageConfigID=0;
				}
				else
				{
					ChatImageConfigID = Convert.ToInt32(obj);
				}
				obj=reader["FileID_OnlineImage"];
				if (obj == DBNull.Value)
				{
					FileID_OnlineImage=default(int?);
				}
				else
				{
					FileID_OnlineImage = Convert.ToInt32(obj);
				}
				obj=reader["FileID_OfflineImage"];
				if (obj == DBNull.Value)
				{
					FileID_OfflineImage=default(int?);
				}
				else
				{
					FileID_OfflineImage = Convert.ToInt32(obj);
				}
				obj=reader["Title"];
				if (obj == DBNull.Value)
				{
					// A NULL Title becomes an empty string rather than null, matching the initial
					// value of the field.
					Title = string.Empty;
				}
				else
				{
					Title = obj.ToString();
				}
				obj=reader["OnlineCssTag"];
				if (obj == DBNull.Value)
				{
					// Unlike Title, a NULL here becomes null, matching the field's initial value
					// and how Save writes empty values for this column.
					OnlineCssTag = default(string);
				}
				else
				{
					OnlineCssTag = obj.ToString();
				}
				obj=reader["OnlineImageHref"];
				if (obj == DBNull.Value)
				{
					OnlineImageHref = default(string);
				}
				else
				{
					OnlineImageHref = obj.ToString();
				}
				obj=reader["OnlineText"];
				if (obj == DBNull.Value)
				{
					OnlineText = string.Empty;
				}
				else
				{
					OnlineText = obj.ToString();
				}
				obj=reader["OnlineUrl"];
				if (obj == DBNull.Value)
				{
					OnlineUrl = default(string);
				}
				else
				{
					OnlineUrl = obj.ToString();
				}
				obj=reader["OnlineTarget"];
				if (obj == DBNull.Value)
				{
					OnlineTarget = string.Empty;
				}
				else
				{
					OnlineTarget = obj.ToString();
				}
				obj=reader["OnlineIsPlainText"];
				if (obj == DBNull.Value)
				{
					OnlineIsPlainText = false;
				}
				else
				{
					// Convert.ToBoolean accepts the stored integer: 0 becomes false and any other
					// number becomes true, so a stored 1 or 2 both read as true.
					OnlineIsPlainText = Convert.ToBoolean(obj);
				}
				obj=reader["OfflineCssTag"];
				if (obj == DBNull.Value)
				{
					OfflineCssTag = default(string);
				}
				else
				{
					OfflineCssTag = obj.ToString();
				}
				obj=reader["OfflineImageHref"];
				if (obj == DBNull.Value)
				{
					OfflineImageHref = default(string);
				}
				else
				{
					OfflineImageHref = obj.ToString();
				}
				obj=reader["OfflineText"];
				if (obj == DBNull.Value)
				{
					OfflineText = string.Empty;
				}
				else
				{
					OfflineText = obj.ToString();
				}
				obj=reader["OfflineUrl"];
				if (obj == DBNull.Value)
				{
					OfflineUrl = default(string);
				}
				else
				{
					OfflineUrl = obj.ToString();
				}
				obj=reader["OfflineTarget"];
				if (obj == DBNull.Value)
				{
					OfflineTarget = string.Empty;
				}
				else
				{
					OfflineTarget = obj.ToString();
				}
				obj=reader["OfflineIsPlainText"];
				if (obj == DBNull.Value)
				{
					OfflineIsPlainText = false;
				}
				else
				{
					OfflineIsPlainText = Convert.ToBoolean(obj);
				}
				obj=reader["RefreshSeconds"];
				if (obj == DBNull.Value)
				{
					RefreshSeconds=default(int?);
				}
				else
				{
					RefreshSeconds = Convert.ToInt32(obj);
				}
			}
			else // MS SQL
			{
				// Unboxing with (int) requires the column to arrive as exactly an int; a value of
				// a different numeric type would throw InvalidCastException.
				ChatImageConfigID = (int)reader["ChatImageConfigID"];
				obj=reader["FileID_OnlineImage"];
				if (obj == DBNull.Value)
				{
					FileID_OnlineImage=default(int?);
				}
				else
				{
					// A boxed int unboxes directly to int?, so 17 becomes a nullable 17.
					FileID_OnlineImage = (int?)obj;
				}
				obj=reader["FileID_OfflineImage"];
				if (obj == DBNull.Value)
				{
					FileID_OfflineImage=default(int?);
				}
				else
				{
					FileID_OfflineImage = (int?)obj;
				}
				Title = (string)reader["Title"];
				obj=reader["OnlineCssTag"];
				if (obj == DBNull.Value)
				{
					OnlineCssTag = default(string);
				}
				else
				{
					OnlineCssTag = (string)obj;
				}
				obj=reader["OnlineImageHref"];
				if (obj == DBNull.Value)
				{
					OnlineImageHref = default(string);
				}
				else
				{
					OnlineImageHref = (string)obj;
				}
				OnlineText = (string)reader["OnlineText"];
				obj=reader["OnlineUrl"];
				if (obj == DBNull.Value)
				{
					OnlineUrl = default(string);
				}
				else
				{
					OnlineUrl = (string)obj;
				}
				OnlineTarget = (string)reader["OnlineTarget"];
				// A SQL Server bit arrives as a bool, so Convert.ToBoolean returns it unchanged.
				OnlineIsPlainText = Convert.ToBoolean(reader["OnlineIsPlainText"]);
				obj=reader["OfflineCssTag"];
				if (obj == DBNull.Value)
				{
					OfflineCssTag = default(string);
				}
				else
				{
					OfflineCssTag = (string)obj;
				}
				obj=reader["OfflineImageHref"];
				if (obj == DBNull.Value)
				{
					OfflineImageHref = default(string);
				}
				else
				{
					OfflineImageHref = (string)obj;
				}
				OfflineText = (string)reader["OfflineText"];
				obj=reader["OfflineUrl"];
				if (obj == DBNull.Value)
				{
					OfflineUrl = default(string);
				}
				else
				{
					OfflineUrl = (string)obj;
				}
				OfflineTarget = (string)reader["OfflineTarget"];
				OfflineIsPlainText = Convert.ToBoolean(reader["OfflineIsPlainText"]);
				obj=reader["RefreshSeconds"];
				if (obj == DBNull.Value)
				{
					RefreshSeconds=default(int?);
				}
				else
				{
					RefreshSeconds = (int?)obj;
				}
			}
			// The setters above raised flags for every changed column, so the reset comes last;
			// the entity then counts as stored and unchanged, and its next Save updates by the
			// loaded key.
			IsNewRow = false;
			ClearChangedFlags();
		}

		/// <summary>
		/// Unlike Save, Load and GetItemFromQuery, any type other than MySQLDirect falls to the SQL
		/// Server path, so this always runs some query. No extra columns are requested.
		/// </summary>
		public static List<ChatImageConfigEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<ChatImageConfigEntity> retVal;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect: 
						retVal=GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
					default: // SqlServer
						retVal=GetListFromQuery_SQL(query, new string[0], parameters);
						break;
				}
			}
			return retVal;
		}
		
		public static List<ChatImageConfigEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatImageConfigEntity> retVal=new List<ChatImageConfigEntity>();
			// The using block disposes the reader even when FillRow throws midway, and the
			// entities built so far are discarded with the exception.
			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
			    while (reader.Read())
				{
					ChatImageConfigEntity tmp=new ChatImageConfigEntity();
					tmp.FillRow(reader);
					foreach (string extra in extras)
					{
						// Each name in extras must be a column of the result, or the reader
						// throws. For example, extras {"Total"} stores reader["Total"] under
						// "Total" for each row.
						tmp.htExtras[extra]=reader[extra];
					}
					retVal.Add(tmp);
				}
			}
		    return retVal;		
		}

		public static List<ChatImageConfigEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<ChatImageConfigEntity> retVal=new List<ChatImageConfigEntity>();
			// The caller's SQL Server style query and parameters are turned into the text and
			// MySqlParameter array that are actually run below; the original query string is not
			// executed.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData c=DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query,parameters);
            MySqlConnection conn=null;
            MySqlCommand cmd=null;
            MySqlDataReader reader=null;
            try
            {
                conn=new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                conn.Open();
                cmd=new MySqlCommand(c.query,conn);
                cmd.CommandType=System.Data.CommandType.Text;
                FillMySQLParams(cmd,c.parameters);
                reader=cmd.ExecuteReader();
                // Each row becomes a new entity through FillRow, so every entity returned has
                // IsNewRow false and no raised flags.
                while (reader.Read())
                {
                    ChatImageConfigEntity tmp=new ChatImageConfigEntity();
                    tmp.FillRow(reader);
                    foreach (string extra in extras)
                    {
                        tmp.htExtras[extra]=reader[extra];
                    }
                    retVal.Add(tmp);
                }
            }
            finally
            {
                // Closing and disposing in the finally releases the reader, command and connection
                // even if a row fails to convert.
                if (reader!=null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd!=null) cmd.Dispose();
                if (conn!=null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
		    return retVal;		
		}


		/// <summary>
		/// Constructs list from query (allows for extra columns added, which are added to extras dictionary)
		/// </summary>
		public static List<ChatImageConfigEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			// Same dispatch as GetListFromQuery, but it passes the extras through. A query
			// selecting an extra count column, called with extras {"Total"}, lets each entity
			// return that value from GetCustomField("total").
			List<ChatImageConfigEntity> retVal;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect: 
						retVal=GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					default: // SqlServer
						retVal=GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Return first entity from query.  Supports SQL/MySQL
		/// </summary>
		/// <param name="query">If using sql, specify any number of targeted fields</param>
		public static ChatImageConfigEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Every matching row is read and turned into an entity before all but the first are
			// dropped, so narrowing the query in the SQL text is up to the caller. A type matching
			// neither case leaves the list empty, and null is returned.
			List<ChatImageConfigEntity> list=new List<ChatImageConfigEntity>();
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
			if (list.Count==0)
			{
				return null;
			}
			return list[0];
		}

		/// <summary>
		/// Returns all records in table
		/// </summary>
		public static List<ChatImageConfigEntity> GetAll()
		{
			// Null ordering means GetAll(string) adds no order by clause, so rows come back in
			// whatever order the database returns them.
			return GetAll(null);
		}
		
		/// <summary>
		/// Returns all records in table, sorted by supplied field
		/// </summary>
		public static List<ChatImageConfigEntity> GetAll(string orderby)
		{
			string sortClause = "";
			// The sort text is appended verbatim: GetAll("Title desc") runs "select * from " plus
			// TableName plus " order by Title desc".
			if (!string.IsNullOrEmpty(orderby))
			{
				sortClause = " order by " + orderby;
			}

			return GetListFromQuery("select * from " + TableName + sortClause, new SqlParameter[0]);
		}
		
		/// <summary>
		/// Gets dictionary of all entities in table, with primary key as key
		/// </summary>
		/// <returns>Dictionary of ChatImageConfigEntity, keyed by ChatImageConfigID</returns>
		public static Dictionary<int,ChatImageConfigEntity> GetDictionary()
		{
			Dictionary<int,ChatImageConfigEntity> retVal=new Dictionary<int,ChatImageConfigEntity>();
			// Loads the whole table and keys each entity by its ID. If two rows carried the same
			// key, the one read later would replace the earlier one.
			List<ChatImageConfigEntity> list=GetAll();
			foreach (ChatImageConfigEntity b in list)
			{
				retVal[b.ChatImageConfigID] = b;
			}
			return retVal;
		}
		
		/// <summary>
		/// Gets a page of records
		/// </summary>
		/// <param name="pageindex">Index of the page to return (0 based)</param>
		/// <param name="pagesize">Number of records per page</param>
		/// <param name="select">fields to select, command delimited</param>
        /// <param name="from">from clause (table name and joins, if any)</param>
        /// <param name="orderby">fields for order by</param>
		/// <param name="where">where clause</param>
        /// <param name="totalItems">out parameter, populated with total results if passed</param>
        /// <param name="parms">parameters to use in query</param>
		public static List<ChatImageConfigEntity> GetListByPage(int pageindex,int pagesize,string select,string from,string orderby,string where,out int totalItems,params SqlParameter[] parms)
		{
			// A page becomes a skip count: pageindex 2 with pagesize 10 gives skip 20 and take 10,
			// the 21st through 30th rows.
			return GetListByRange(pageindex*pagesize,pagesize,select,from,orderby,where,out totalItems,parms);
		}

		/// <summary>
		/// Gets a record range (indexed from 0)
		/// </summary>
		/// <param name="skip">Index of first item to return</param>
		/// <param name="take">Number of items to return</param>
		/// <param name="select">fields to select, command delimited</param>
        /// <param name="from">from clause (table name and joins, if any)</param>
        /// <param name="orderby">fields for order by</param>
		/// <param name="where">where clause</param>
        /// <param name="totalItems">out parameter, populated with total results if passed</param>
        /// <param name="parms">parameters to use in query</param>
		public static List<ChatImageConfigEntity> GetListByRange(int skip,int take,string select,string from,string orderby,string where,out int totalItems,params SqlParameter[] parms)		
		{
			totalItems=0;
			// The parameters are copied into a list and later passed as fresh arrays to each
			// query. A null parms array makes this constructor throw ArgumentNullException.
			List<SqlParameter> pl=new List<SqlParameter>(parms);
			// An order is required here because both the ranged query and the in-memory slice
			// depend on a stable row order.
			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");
			StringBuilder sb=new StringBuilder();
			sb.AppendFormat("select {1} from {0} ",from,select);
			if (!string.IsNullOrEmpty(where))
			{
				sb.AppendFormat("where {0} ",where);
			}
			// DataLayerShortcut may rewrite the base select into a query that returns only the
			// requested range; an empty result means no such rewrite was produced, and the
			// in-memory branch below is used instead.
			string fastQuery=DataLayerShortcut.ConvertToRangedQuery(sb.ToString(),orderby,skip,take);
			if (!string.IsNullOrEmpty(fastQuery))
			{
				sb.Length=0;
				// The count uses the same from and where clauses and parameters as the range
				// query, but not the select list, so totalItems counts all matching rows, not just
				// those on this page.
				sb.AppendFormat("select count(*) as num from {0} ",from);
				if (!string.IsNullOrEmpty(where))
				{
					sb.AppendFormat("where {0} ",where);
				}
				totalItems=DataLayerShortcut.ExecuteScalar(sb.ToString(),pl.ToArray());
				return GetListFromQuery(fastQuery,pl.ToArray());
			}
			else
			{
	            // Fallback: every matching row is loaded in order and the range is cut out in
	            // memory.
	            sb.Length=0;
				sb.AppendFormat("select {1} from {0} ",from,select);
				if (!string.IsNullOrEmpty(where))
				{
					sb.AppendFormat("where {0} ",where);
				}
				if (!string.IsNullOrEmpty(orderby))
				{
					sb.AppendFormat("order by {0} ",orderby);
				}			
				List<ChatImageConfigEntity> all=new List<ChatImageConfigEntity>(GetListFromQuery(sb.ToString(),pl.ToArray()));
			    int start=skip;
			    // A skip beyond the end returns an empty list, and totalItems stays at the 0 set
			    // at the top rather than the real count.
			    if (start >= all.Count)
			    {
					return new List<ChatImageConfigEntity>();
			    }
			    // Take is clamped to the rows left. With 25 rows, skip 20 and take 10, count is
			    // min(10, 5) = 5, the result holds rows 21 to 25, and totalItems is 25.
			    int count=Math.Min(take,all.Count-start);
			    List<ChatImageConfigEntity> retVal=new List<ChatImageConfigEntity>();
			    retVal.AddRange(all.GetRange(start, count));
			    totalItems=all.Count;
			    return retVal;			
			}
		}
		
							
	
		/// <summary>
		/// Gets all items matching given FileID_OnlineImage (Integer)
		/// </summary>
		public static List<ChatImageConfigEntity> GetByFileID_OnlineImage(int? FileID_OnlineImage_In)
		{
			// The match is an equality test, so rows with that file id are returned; under
			// standard SQL null comparison, rows whose column is NULL never satisfy it.
			string query=@"select * from " + TableName + " where FileID_OnlineImage = @id";
			return GetListFromQuery(query,new SqlParameter("@id", FileID_OnlineImage_In));
		}

		/// <summary>
		/// Gets all items matching given FileID_OnlineImage (Integer)
		/// </summary>
		public static List<ChatImageConfigEntity> GetByFileID_OnlineImage(int? FileID_OnlineImage_In, string orderBy)
		{
			// The orderBy text is appended unconditionally, unlike GetAll, so it must be a
			// non-empty sort clause for the statement to be valid.
			string query=@"select * from " + TableName + " where FileID_OnlineImage = @id order by " + orderBy;
			return GetListFromQuery(query,new SqlParameter("@id", FileID_OnlineImage_In));
		}

						
	
		/// <summary>
		/// Gets all items matching given FileID_OfflineImage (Integer)
		/// </summary>
		public static List<ChatImageConfigEntity> GetByFileID_OfflineImage(int? FileID_OfflineImage_In)
		{
			// Same equality match as the online image lookup, applied to the offline image column.
			string query=@"select * from " + TableName + " where FileID_OfflineImage = @id";
			return GetListFromQuery(query,new SqlParameter("@id", FileID_OfflineImage_In));
		}

		/// <summary>
		/// Gets all items matching given FileID_OfflineImage (Integer)
		/// </summary>
		public static List<ChatImageConfigEntity> GetByFileID_OfflineImage(int? FileID_OfflineImage_In, string orderBy)
		{
			// As with the online variant, orderBy is appended verbatim after the where clause and
			// must not be empty.
			string query=@"select * from " + TableName + " where FileID_OfflineImage = @id order by " + orderBy;
			return GetListFromQuery(query,new SqlParameter("@id", FileID_OfflineImage_In));
		}

						
		#endregion
	}
}
