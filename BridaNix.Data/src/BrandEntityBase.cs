using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// Base entity for one row of the Brands table, in the generated pattern of the other entity
	/// bases: a change flag per column, and Get/Save/Delete on both database paths.
	/// </summary>
	[Serializable]
	public class BrandEntityBase : EntityBase
	{
		#region Public Properties
		
		public static string TableName
		{
			get 
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
				{
					return "[dbo].[" + Constants.DBPrefix + "Brands]";
				}
				else
				{
					return Constants.DBPrefix + "Brands";
				}
			}
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _BrandID;
		public int BrandID
		{
			[DebuggerStepThrough]
			get { return this._BrandID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._BrandID)
				{
					changeFlag_BrandID = true;
				}
				this._BrandID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_BrandID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _BrandName = string.Empty;
		public string BrandName
		{
			[DebuggerStepThrough]
			get { return this._BrandName; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_BrandName && value != this._BrandName)
				{
					changeFlag_BrandName = true;
				}
				this._BrandName = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_BrandName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _HostHeaderValue = string.Empty;
		public string HostHeaderValue
		{
			[DebuggerStepThrough]
			get { return this._HostHeaderValue; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_HostHeaderValue && value != this._HostHeaderValue)
				{
					changeFlag_HostHeaderValue = true;
				}
				this._HostHeaderValue = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_HostHeaderValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDefaultBrand;
		public bool IsDefaultBrand
		{
			[DebuggerStepThrough]
			get { return this._IsDefaultBrand; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._IsDefaultBrand)
				{
					changeFlag_IsDefaultBrand = true;
				}
				this._IsDefaultBrand = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDefaultBrand;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _PublicSiteTitle = string.Empty;
		public string PublicSiteTitle
		{
			[DebuggerStepThrough]
			get { return this._PublicSiteTitle; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_PublicSiteTitle && value != this._PublicSiteTitle)
				{
					changeFlag_PublicSiteTitle = true;
				}
				this._PublicSiteTitle = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_PublicSiteTitle;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _PublicSiteLogoFileID;
		public int? PublicSiteLogoFileID
		{
			[DebuggerStepThrough]
			get { return this._PublicSiteLogoFileID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._PublicSiteLogoFileID)
				{
					changeFlag_PublicSiteLogoFileID = true;
				}
				this._PublicSiteLogoFileID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_PublicSiteLogoFileID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _PublicSiteLogoNavigateUrl = string.Empty;
		public string PublicSiteLogoNavigateUrl
		{
			[DebuggerStepThrough]
			get { return this._PublicSiteLogoNavigateUrl; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_PublicSiteLogoNavigateUrl && value != this._PublicSiteLogoNavigateUrl)
				{
					changeFlag_PublicSiteLogoNavigateUrl = true;
				}
				this._PublicSiteLogoNavigateUrl = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_PublicSiteLogoNavigateUrl;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _PublicSiteLogoEnabled;
		public bool PublicSiteLogoEnabled
		{
			[DebuggerStepThrough]
			get { return this._PublicSiteLogoEnabled; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._PublicSiteLogoEnabled)
				{
					changeFlag_PublicSiteLogoEnabled = true;
				}
				this._PublicSiteLogoEnabled = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_PublicSiteLogoEnabled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _SmtpAccountID;
		public int? SmtpAccountID
		{
			[DebuggerStepThrough]
			get { return this._SmtpAccountID; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._SmtpAccountID)
				{
					changeFlag_SmtpAccountID = true;
				}
				this._SmtpAccountID = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SmtpAccountID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _DisplayPortalTrafficForWhosOn;
		public bool DisplayPortalTrafficForWhosOn
		{
			[DebuggerStepThrough]
			get { return this._DisplayPortalTrafficForWhosOn; }
			[DebuggerStepThrough]
			set 
			{
				if (value != this._DisplayPortalTrafficForWhosOn)
				{
					changeFlag_DisplayPortalTrafficForWhosOn = true;
				}
				this._DisplayPortalTrafficForWhosOn = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayPortalTrafficForWhosOn;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _RelatedURLs = string.Empty;
		public string RelatedURLs
		{
			[DebuggerStepThrough]
			get { return this._RelatedURLs; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_RelatedURLs && value != this._RelatedURLs)
				{
					changeFlag_RelatedURLs = true;
				}
				this._RelatedURLs = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_RelatedURLs;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _PublicPortalTabText = string.Empty;
		/// <summary>
		/// The text of the portal's own tab on the public site; a leading "@" names a resource text
		/// </summary>
		public string PublicPortalTabText
		{
			[DebuggerStepThrough]
			get { return this._PublicPortalTabText; }
			[DebuggerStepThrough]
			set 
			{
				if (!changeFlag_PublicPortalTabText && value != this._PublicPortalTabText)
				{
					changeFlag_PublicPortalTabText = true;
				}
				this._PublicPortalTabText = value; 
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_PublicPortalTabText;

		#endregion
		
		#region Public Helper Methods
		
		public void Clear()
		{
			this.BrandID = 0;
			this.BrandName = string.Empty;
			this.HostHeaderValue = string.Empty;
			this.IsDefaultBrand = false;
			this.PublicSiteTitle = string.Empty;
			this.PublicSiteLogoFileID = null;
			this.PublicSiteLogoNavigateUrl = string.Empty;
			this.PublicSiteLogoEnabled = false;
			this.SmtpAccountID = null;
			this.DisplayPortalTrafficForWhosOn = false;
			this.RelatedURLs = string.Empty;
			this.PublicPortalTabText = string.Empty;
			this.ClearChangedFlags();
			this.IsNewRow = true;
		}
		
		public void ClearChangedFlags()
		{
			changeFlag_BrandID = false;
			changeFlag_BrandName = false;
			changeFlag_HostHeaderValue = false;
			changeFlag_IsDefaultBrand = false;
			changeFlag_PublicSiteTitle = false;
			changeFlag_PublicSiteLogoFileID = false;
			changeFlag_PublicSiteLogoNavigateUrl = false;
			changeFlag_PublicSiteLogoEnabled = false;
			changeFlag_SmtpAccountID = false;
			changeFlag_DisplayPortalTrafficForWhosOn = false;
			changeFlag_RelatedURLs = false;
			changeFlag_PublicPortalTabText = false;
		}

		/// <summary>
		/// Fills the parameter collection of a MySqlCommand from CoreLab's 
		/// data provider with the passed MySqlParameter objects.
		/// </summary>
		protected static void FillMySQLParams(CoreLab.MySql.MySqlCommand cmd, params CoreLab.MySql.MySqlParameter[] ps)
		{
			if (ps == null) return;
			foreach (CoreLab.MySql.MySqlParameter p in ps)
			{
				cmd.Parameters.Add(p);
			}
		}
		
		#endregion
		
		#region Public Static Methods

		protected static void Delete(int BrandID_In)
		{
			DataLayerShortcut.ExecuteNonQuery(
				"delete from " + TableName +
				" where BrandID=@brandid",
				new SqlParameter("@brandid", BrandID_In)
				);
		}


		#endregion

		#region SaveAndLoad

		virtual public void Save()
		{
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					Save_SQL();
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					Save_MySQLDirect();
				}
				ClearChangedFlags();
			}
		}

		protected void Save_SQL()
		{
			if (this.IsNewRow)
			{
				SqlDataReader reader = 
					Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"insert into " + TableName + " ([BrandName], [HostHeaderValue], [IsDefaultBrand], [PublicSiteTitle], [PublicSiteLogoFileID], [PublicSiteLogoNavigateUrl], [PublicSiteLogoEnabled], [SmtpAccountID], [DisplayPortalTrafficForWhosOn], [RelatedURLs], [PublicPortalTabText]) values (@BrandName, @HostHeaderValue, @IsDefaultBrand, @PublicSiteTitle, @PublicSiteLogoFileID, @PublicSiteLogoNavigateUrl, @PublicSiteLogoEnabled, @SmtpAccountID, @DisplayPortalTrafficForWhosOn, @RelatedURLs, @PublicPortalTabText); " + 
					" select Scope_Identity() as BrandID;",
					new SqlParameter("@BrandName", BrandName),
					new SqlParameter("@HostHeaderValue", HostHeaderValue),
					new SqlParameter("@IsDefaultBrand", IsDefaultBrand),
					new SqlParameter("@PublicSiteTitle", PublicSiteTitle),
					PublicSiteLogoFileID == null ? new SqlParameter("@PublicSiteLogoFileID", DBNull.Value) : new SqlParameter("@PublicSiteLogoFileID", PublicSiteLogoFileID.Value),
					new SqlParameter("@PublicSiteLogoNavigateUrl", PublicSiteLogoNavigateUrl),
					new SqlParameter("@PublicSiteLogoEnabled", PublicSiteLogoEnabled),
					SmtpAccountID == null ? new SqlParameter("@SmtpAccountID", DBNull.Value) : new SqlParameter("@SmtpAccountID", SmtpAccountID.Value),
					new SqlParameter("@DisplayPortalTrafficForWhosOn", DisplayPortalTrafficForWhosOn),
					new SqlParameter("@RelatedURLs", RelatedURLs),
					new SqlParameter("@PublicPortalTabText", PublicPortalTabText));

				try
				{
					reader.Read();
					this.BrandID = int.Parse(reader["BrandID"].ToString());
				}
				finally 
				{
						if (reader != null) reader.Dispose();
				}

				this.IsNewRow = false;
			}
			else
			{
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, 
					"update " + TableName + " set [BrandName]=@BrandName, [HostHeaderValue]=@HostHeaderValue, [IsDefaultBrand]=@IsDefaultBrand, [PublicSiteTitle]=@PublicSiteTitle, [PublicSiteLogoFileID]=@PublicSiteLogoFileID, [PublicSiteLogoNavigateUrl]=@PublicSiteLogoNavigateUrl, [PublicSiteLogoEnabled]=@PublicSiteLogoEnabled, [SmtpAccountID]=@SmtpAccountID, [DisplayPortalTrafficForWhosOn]=@DisplayPortalTrafficForWhosOn, [RelatedURLs]=@RelatedURLs, [PublicPortalTabText]=@PublicPortalTabText where [BrandID] = @BrandID", 
					new SqlParameter("@BrandName", BrandName),
					new SqlParameter("@HostHeaderValue", HostHeaderValue),
					new SqlParameter("@IsDefaultBrand", IsDefaultBrand),
					new SqlParameter("@PublicSiteTitle", PublicSiteTitle),
					PublicSiteLogoFileID == null ? new SqlParameter("@PublicSiteLogoFileID", DBNull.Value) : new SqlParameter("@PublicSiteLogoFileID", PublicSiteLogoFileID.Value),
					new SqlParameter("@PublicSiteLogoNavigateUrl", PublicSiteLogoNavigateUrl),
					new SqlParameter("@PublicSiteLogoEnabled", PublicSiteLogoEnabled),
					SmtpAccountID == null ? new SqlParameter("@SmtpAccountID", DBNull.Value) : new SqlParameter("@SmtpAccountID", SmtpAccountID.Value),
					new SqlParameter("@DisplayPortalTrafficForWhosOn", DisplayPortalTrafficForWhosOn),
					new SqlParameter("@RelatedURLs", RelatedURLs),
					new SqlParameter("@PublicPortalTabText", PublicPortalTabText),
					new SqlParameter("@BrandID", BrandID));
			}
		}

		protected void Save_MySQLDirect()
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			try 
			{
				if (this.IsNewRow)
				{
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();

						cmd = new CoreLab.MySql.MySqlCommand("insert into " + TableName + " (BrandName, HostHeaderValue, IsDefaultBrand, PublicSiteTitle, PublicSiteLogoFileID, PublicSiteLogoNavigateUrl, PublicSiteLogoEnabled, SmtpAccountID, DisplayPortalTrafficForWhosOn, RelatedURLs, PublicPortalTabText) values (@BrandName, @HostHeaderValue, @IsDefaultBrand, @PublicSiteTitle, @PublicSiteLogoFileID, @PublicSiteLogoNavigateUrl, @PublicSiteLogoEnabled, @SmtpAccountID, @DisplayPortalTrafficForWhosOn, @RelatedURLs, @PublicPortalTabText)", conn);
						cmd.CommandType = CommandType.Text;

						cmd.Parameters.Add("@BrandName", BrandName);
						cmd.Parameters.Add("@HostHeaderValue", HostHeaderValue);
						cmd.Parameters.Add("@IsDefaultBrand", IsDefaultBrand == true ? 1 : 0);
						cmd.Parameters.Add("@PublicSiteTitle", PublicSiteTitle);
						if (PublicSiteLogoFileID == null) cmd.Parameters.Add("@PublicSiteLogoFileID", DBNull.Value); else cmd.Parameters.Add("@PublicSiteLogoFileID", PublicSiteLogoFileID.Value);
						cmd.Parameters.Add("@PublicSiteLogoNavigateUrl", PublicSiteLogoNavigateUrl);
						cmd.Parameters.Add("@PublicSiteLogoEnabled", PublicSiteLogoEnabled == true ? 1 : 0);
						if (SmtpAccountID == null) cmd.Parameters.Add("@SmtpAccountID", DBNull.Value); else cmd.Parameters.Add("@SmtpAccountID", SmtpAccountID.Value);
						cmd.Parameters.Add("@DisplayPortalTrafficForWhosOn", DisplayPortalTrafficForWhosOn == true ? 1 : 0);
						cmd.Parameters.Add("@RelatedURLs", RelatedURLs);
						cmd.Parameters.Add("@PublicPortalTabText", PublicPortalTabText);
						cmd.ExecuteNonQuery();
						this.BrandID = Convert.ToInt32(cmd.InsertId);
					}

					this.IsNewRow = false;
				}
				else
				{
					conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();

					cmd = new CoreLab.MySql.MySqlCommand("update " + TableName + " set BrandName=@BrandName, HostHeaderValue=@HostHeaderValue, IsDefaultBrand=@IsDefaultBrand, PublicSiteTitle=@PublicSiteTitle, PublicSiteLogoFileID=@PublicSiteLogoFileID, PublicSiteLogoNavigateUrl=@PublicSiteLogoNavigateUrl, PublicSiteLogoEnabled=@PublicSiteLogoEnabled, SmtpAccountID=@SmtpAccountID, DisplayPortalTrafficForWhosOn=@DisplayPortalTrafficForWhosOn, RelatedURLs=@RelatedURLs, PublicPortalTabText=@PublicPortalTabText where BrandID = @BrandID", conn);
					cmd.CommandType = CommandType.Text;


					cmd.Parameters.Add("@BrandID", BrandID);
					cmd.Parameters.Add("@BrandName", BrandName);
					cmd.Parameters.Add("@HostHeaderValue", HostHeaderValue);
					cmd.Parameters.Add("@IsDefaultBrand", IsDefaultBrand == true ? 1 : 0);
					cmd.Parameters.Add("@PublicSiteTitle", PublicSiteTitle);
					if (PublicSiteLogoFileID == null) cmd.Parameters.Add("@PublicSiteLogoFileID", DBNull.Value); else cmd.Parameters.Add("@PublicSiteLogoFileID", PublicSiteLogoFileID.Value);
					cmd.Parameters.Add("@PublicSiteLogoNavigateUrl", PublicSiteLogoNavigateUrl);
					cmd.Parameters.Add("@PublicSiteLogoEnabled", PublicSiteLogoEnabled == true ? 1 : 0);
					if (SmtpAccountID == null) cmd.Parameters.Add("@SmtpAccountID", DBNull.Value); else cmd.Parameters.Add("@SmtpAccountID", SmtpAccountID.Value);
					cmd.Parameters.Add("@DisplayPortalTrafficForWhosOn", DisplayPortalTrafficForWhosOn == true ? 1 : 0);
					cmd.Parameters.Add("@RelatedURLs", RelatedURLs);
					cmd.Parameters.Add("@PublicPortalTabText", PublicPortalTabText);
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
		}

		private bool Load(int BrandID_In)
		{
			bool rval = false;
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					rval = Load_SQL(BrandID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					rval = Load_MySQLDirect(BrandID_In);
				}
			}

			ClearChangedFlags();
			return rval;
		}

		private bool Load_SQL(int BrandID_In)
		{
			SqlDataReader reader =
				Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text,
				"select * from " + TableName + " where [BrandID] = @BrandID", new SqlParameter("@BrandID", BrandID_In));
			try
			{
				if (!reader.Read())
				{
					return false;
				}

				this.Clear();
				this.FillRow(reader);
			}
			finally
			{
				if (reader != null) reader.Dispose();
			}

			return true;
		}
		
		private bool Load_MySQLDirect(int BrandID_In)
		{
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;
			try 
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand("select * from " + TableName + " where BrandID = @BrandID", conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams(cmd,
					new CoreLab.MySql.MySqlParameter("@BrandID", BrandID_In));

				reader = cmd.ExecuteReader();

				if (reader == null)
				{
					return false;
				}
		
				if (!reader.Read())
				{
					return false;
				}

				this.Clear();
				this.FillRow(reader);
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}

			return true;
		}
		
		public static BrandEntity Get(int BrandID_In)
		{
			BrandEntity rtnObj = new BrandEntity();
			if (!rtnObj.Load(BrandID_In)) rtnObj = null;
			return rtnObj;
		}
		
		public void FillRow(IDataReader reader)
		{
			object oValue;
			oValue = reader["BrandID"];
			if (oValue == DBNull.Value)
			{
				this.BrandID = 0;
			}
			else
			{
				this.BrandID = Convert.ToInt32(oValue);
			}
			oValue = reader["BrandName"];
			if (oValue == DBNull.Value)
			{
				this.BrandName = string.Empty;
			}
			else
			{
				this.BrandName = oValue.ToString();
			}
			oValue = reader["HostHeaderValue"];
			if (oValue == DBNull.Value)
			{
				this.HostHeaderValue = string.Empty;
			}
			else
			{
				this.HostHeaderValue = oValue.ToString();
			}
			oValue = reader["IsDefaultBrand"];
			if (oValue == DBNull.Value)
			{
				this.IsDefaultBrand = false;
			}
			else
			{
				this.IsDefaultBrand = Convert.ToBoolean(oValue);
			}
			oValue = reader["PublicSiteTitle"];
			if (oValue == DBNull.Value)
			{
				this.PublicSiteTitle = string.Empty;
			}
			else
			{
				this.PublicSiteTitle = oValue.ToString();
			}
			oValue = reader["PublicSiteLogoFileID"];
			if (oValue == DBNull.Value)
			{
				this.PublicSiteLogoFileID = null;
			}
			else
			{
				this.PublicSiteLogoFileID = Convert.ToInt32(oValue);
			}
			oValue = reader["PublicSiteLogoNavigateUrl"];
			if (oValue == DBNull.Value)
			{
				this.PublicSiteLogoNavigateUrl = string.Empty;
			}
			else
			{
				this.PublicSiteLogoNavigateUrl = oValue.ToString();
			}
			oValue = reader["PublicSiteLogoEnabled"];
			if (oValue == DBNull.Value)
			{
				this.PublicSiteLogoEnabled = false;
			}
			else
			{
				this.PublicSiteLogoEnabled = Convert.ToBoolean(oValue);
			}
			oValue = reader["SmtpAccountID"];
			if (oValue == DBNull.Value)
			{
				this.SmtpAccountID = null;
			}
			else
			{
				this.SmtpAccountID = Convert.ToInt32(oValue);
			}
			oValue = reader["DisplayPortalTrafficForWhosOn"];
			if (oValue == DBNull.Value)
			{
				this.DisplayPortalTrafficForWhosOn = false;
			}
			else
			{
				this.DisplayPortalTrafficForWhosOn = Convert.ToBoolean(oValue);
			}
			oValue = reader["RelatedURLs"];
			if (oValue == DBNull.Value)
			{
				this.RelatedURLs = string.Empty;
			}
			else
			{
				this.RelatedURLs = oValue.ToString();
			}
			oValue = reader["PublicPortalTabText"];
			if (oValue == DBNull.Value)
			{
				this.PublicPortalTabText = string.Empty;
			}
			else
			{
				this.PublicPortalTabText = oValue.ToString();
			}

			this.IsNewRow = false;
			this.ClearChangedFlags();
		}

		#endregion

		#region Get Methods
		
		#region Get List Methods
		
		public static List<BrandEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<BrandEntity> outList;
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate()) 
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					outList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
				}
				else
				{
					outList = GetListFromQuery_SQL(query, new string[]{}, parameters);
				}
			}
			return outList;
		}
		
		public static List<BrandEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<BrandEntity> rtnList = new List<BrandEntity>();

			using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					BrandEntity temp = new BrandEntity();
					temp.FillRow(reader);
					foreach(string ex in extras)
					{
						temp.htExtras[ex] = reader[ex];
					}
					rtnList.Add(temp);
				}
			}
			return rtnList;
		}
		
		public static List<BrandEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<BrandEntity> rtnList = new List<BrandEntity>();

			// convert SQL params to MySQL params and convert query to MySQL syntax
			DataLayerGenerator_Settings.ConvertedMySqlDirectData converted = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
				
			CoreLab.MySql.MySqlConnection conn = null;
			CoreLab.MySql.MySqlCommand cmd = null;
			CoreLab.MySql.MySqlDataReader reader = null;

			try 
			{
				conn = new CoreLab.MySql.MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new CoreLab.MySql.MySqlCommand(converted.query, conn);
				cmd.CommandType = CommandType.Text;

				FillMySQLParams(cmd, converted.parameters);

				reader = cmd.ExecuteReader();

				while (reader.Read())
				{
					BrandEntity temp = new BrandEntity();
					temp.FillRow(reader);
					foreach(string ex in extras)
					{
						temp.htExtras[ex] = reader[ex];
					}
					rtnList.Add(temp);
				}
			}
			finally
			{
				if (reader != null) { reader.Close(); reader.Dispose(); }
				if (cmd != null) cmd.Dispose();
				if (conn != null) { conn.Close(); conn.Dispose(); }
			}
			return rtnList;
		}
		
		#endregion
		
		#region Get Item Methods
		
		public static BrandEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			List<BrandEntity> tempList = new List<BrandEntity>();
			using (DataLayerImpersonate tempObject = new DataLayerImpersonate()) 
			{
				switch(DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						tempList = GetListFromQuery_SQL(query, new string[]{}, parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						tempList = GetListFromQuery_MySQLDirect(query, new string[]{}, parameters);
						break;
				}
			}
			if (tempList.Count == 0) return null;
			return tempList[0];
		}
		#endregion
		#region Get All
		
		public static List<BrandEntity> GetAll()
		{
			return GetListFromQuery("select * from " + TableName);
		}
		
		#endregion
		
		#endregion

		#region Protected Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		#endregion
	}
}
