/*
 * Maps one row of the NewsItems table onto an object and reads, inserts, updates and deletes such
 * rows on SQL Server or MySQL. DataLayerGenerator_Settings chooses the database at run time. Each
 * property setter raises a per-column change flag when the value differs, and Save, Load and
 * FillRow reset these flags. IsNewRow decides whether Save inserts and reads back the generated
 * NewsItemID, or updates by NewsItemID. Every query helper builds objects through FillRow and can
 * copy extra result columns into a case-insensitive dictionary that GetCustomField reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using System.Linq;
using System.Diagnostics;
using System.Xml.Serialization;
using EvbeDex.Web;

namespace BridaNix.Data
{
	/// <summary>
	/// Serializable entity base holding one value field and one change flag per column, plus the
	/// shared persistence and query logic for news items.
	/// </summary>
	[System.SerializableAttribute()]
	public class NewsItemEntityBase: EntityBase
	{
		public const int DBNOKEY = 0;

		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, so a prefix "x_" yields
		/// "[dbo].[x_NewsItems]". Every other setting gets the bare "x_NewsItems", which MySQL
		/// accepts.
		/// </summary>
		public static string TableName
		{
			get
			{
#pragma warning disable 652
				if (DataLayerGenerator_Settings.IsSqlServer)
#pragma warning restore 652
					return "[dbo].[" + Constants.DBPrefix + "NewsItems]";

				return Constants.DBPrefix + "NewsItems";
			
			}
		}

		#region Private Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool IsNewRow = true;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NewsItemID;
		/// <summary>
		/// Each column has a flag like this one, set by its property setter and reset only by
		/// ClearChangedFlags; Save writes every column whatever the flags say.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Guid _NewsItemGuid = Guid.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_NewsItemGuid;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _EventDateUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_EventDateUTC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Subject = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Subject;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _SummaryShort = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SummaryShort;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _SummaryLong = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_SummaryLong;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Body = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_Body;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsPrivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsPrivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDraft;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDraft;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsFlaggedForReview;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsFlaggedForReview;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsDeleted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_IsDeleted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _DisplayInAllBrands;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_DisplayInAllBrands;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _LanguageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool changeFlag_LanguageID;


		#endregion

		#region Public Properties

		
		/// <summary>
		/// The setter flags a change only when the new value differs, and the flag then stays true
		/// even if the old value is later restored, e.g. 5 to 7 and back to 5 still leaves it
		/// raised.
		/// </summary>
		public int NewsItemID
		{
			[DebuggerStepThrough()]
			get { return _NewsItemID; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _NewsItemID )
						changeFlag_NewsItemID = true;

					
					_NewsItemID = value;
				}
		}
		
		public Guid NewsItemGuid
		{
			[DebuggerStepThrough()]
			get { return _NewsItemGuid; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _NewsItemGuid )
						changeFlag_NewsItemGuid = true;

					
					_NewsItemGuid = value;
				}
		}
		
		public DateTime EventDateUTC
		{
			[DebuggerStepThrough()]
			get { return _EventDateUTC; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _EventDateUTC )
						changeFlag_EventDateUTC = true;

					
					_EventDateUTC = value;
				}
		}
		
		/// <summary>
		/// String != compares by value, so assigning an equal string raises no flag, but null
		/// against string.Empty counts as a change.
		/// </summary>
		public string Subject
		{
			[DebuggerStepThrough()]
			get { return _Subject; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _Subject )
						changeFlag_Subject = true;

					
					_Subject = value;
				}
		}
		
		public string SummaryShort
		{
			[DebuggerStepThrough()]
			get { return _SummaryShort; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _SummaryShort )
						changeFlag_SummaryShort = true;

					
					_SummaryShort = value;
				}
		}
		
		public string SummaryLong
		{
			[DebuggerStepThrough()]
			get { return _SummaryLong; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _SummaryLong )
						changeFlag_SummaryLong = true;

					
					_SummaryLong = value;
				}
		}
		
		public string Body
		{
			[DebuggerStepThrough()]
			get { return _Body; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _Body )
						changeFlag_Body = true;

					
					_Body = value;
				}
		}
		
		public bool IsPrivate
		{
			[DebuggerStepThrough()]
			get { return _IsPrivate; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _IsPrivate )
						changeFlag_IsPrivate = true;

					
					_IsPrivate = value;
				}
		}
		
		public bool IsDraft
		{
			[DebuggerStepThrough()]
			get { return _IsDraft; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _IsDraft )
						changeFlag_IsDraft = true;

					
					_IsDraft = value;
				}
		}
		
		public bool IsFlaggedForReview
		{
			[DebuggerStepThrough()]
			get { return _IsFlaggedForReview; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _IsFlaggedForReview )
						changeFlag_IsFlaggedForReview = true;

					
					_IsFlaggedForReview = value;
				}
		}
		
		public bool IsDeleted
		{
			[DebuggerStepThrough()]
			get { return _IsDeleted; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _IsDeleted )
						changeFlag_IsDeleted = true;

					
					_IsDeleted = value;
				}
		}
		
		public bool DisplayInAllBrands
		{
			[DebuggerStepThrough()]
			get { return _DisplayInAllBrands; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _DisplayInAllBrands )
						changeFlag_DisplayInAllBrands = true;

					
					_DisplayInAllBrands = value;
				}
		}
		
		public int LanguageID
		{
			[DebuggerStepThrough()]
			get { return _LanguageID; }
			[DebuggerStepThrough()]
			set
				{
					if ( value != _LanguageID )
						changeFlag_LanguageID = true;

					
					_LanguageID = value;
				}
		}
		
		#endregion

		#region Column Names
		/// <summary>
		/// Prefixes each bracketed column with the given alias and a dot, e.g. "n" gives
		/// "n.[NewsItemID],n.[NewsItemGuid],..."; null or empty gives the bare bracketed list.
		/// </summary>
		public static string GetColumnNames( string tableNameToUse )
		{
			return string.Format( "{0}[NewsItemID],{0}[NewsItemGuid],{0}[EventDateUTC],{0}[Subject],{0}[SummaryShort],{0}[SummaryLong],{0}[Body],{0}[IsPrivate],{0}[IsDraft],{0}[IsFlaggedForReview],{0}[IsDeleted],{0}[DisplayInAllBrands],{0}[LanguageID]", string.IsNullOrEmpty( tableNameToUse ) ? "" : tableNameToUse + "." );
		}

		#endregion
	
		#region Custom Fields
		/// <summary>
		/// TryGetValue leaves t at its default when the key is missing, so an unknown field name
		/// returns null rather than throwing.
		/// </summary>
		public object GetCustomField( string fieldName )
		{
			object t;
			htExtras.TryGetValue( fieldName, out t );
			return t;
		}

		public void AddCustomField( string fieldName, object fieldValue )
		{
			// The indexer adds or overwrites, so adding the same name twice (in any letter case)
			// keeps only the last value.
			htExtras[fieldName] = fieldValue;
		}

		#endregion
	
		/// <summary>
		/// Assigning through the properties raises change flags, which is why ClearChangedFlags
		/// must follow; custom fields in htExtras are kept.
		/// </summary>
		public void Clear()
		{
			NewsItemID = 0;
			NewsItemGuid = Guid.Empty;
			EventDateUTC = DateTime.MinValue;
			Subject = string.Empty;
			SummaryShort = string.Empty;
			SummaryLong = string.Empty;
			Body = string.Empty;
			IsPrivate = false;
			IsDraft = false;
			IsFlaggedForReview = false;
			IsDeleted = false;
			DisplayInAllBrands = false;
			LanguageID = 0;
			
		    ClearChangedFlags();
		    // Marks the object as unsaved so the next Save inserts a new row instead of updating.
		    IsNewRow = true;
		}

		public void ClearChangedFlags()
		{

			changeFlag_NewsItemID = false;
			changeFlag_NewsItemGuid = false;
			changeFlag_EventDateUTC = false;
			changeFlag_Subject = false;
			changeFlag_SummaryShort = false;
			changeFlag_SummaryLong = false;
			changeFlag_Body = false;
			changeFlag_IsPrivate = false;
			changeFlag_IsDraft = false;
			changeFlag_IsFlaggedForReview = false;
			changeFlag_IsDeleted = false;
			changeFlag_DisplayInAllBrands = false;
			changeFlag_LanguageID = false;
		}

		/// <summary>
		/// A null parameter array adds nothing; otherwise each parameter is appended in order.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null)
				return;

			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		#region Saving, Loading, Deleting

		protected static void Delete(int NewsItemID_In)
		{
			// Removes the row whose NewsItemID matches, passing the ID as a parameter rather than
			// splicing it into the SQL text.
			DataLayerShortcut.ExecuteNonQuery("delete from " + NewsItemEntity.TableName + " where NewsItemID=@newsitemid", new SqlParameter("@newsitemid", NewsItemID_In));
		}

		// Save
		public virtual void Save()
		{
			// The impersonation object is disposed when the using block ends, so it covers only
			// the database work of this save.
			using (new DataLayerImpersonate())
			{
				// If the setting names neither supported database, nothing is written, yet the
				// change flags are still cleared below.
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
			// if pk column is DB generated, need to update this object with the generated value...
			
			if(IsNewRow)
			{
				// NewsItemID is left out of the column list because the database generates it; the
				// same batch returns the new key through Scope_Identity, aliased as NewsItemID so
				// it can be read by name.
				using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING,	System.Data.CommandType.Text, @"insert into " + NewsItemEntity.TableName + " ([NewsItemGuid], [EventDateUTC], [Subject], [SummaryShort], [SummaryLong], [Body], [IsPrivate], [IsDraft], [IsFlaggedForReview], [IsDeleted], [DisplayInAllBrands], [LanguageID]) values (@NewsItemGuid, @EventDateUTC, @Subject, @SummaryShort, @SummaryLong, @Body, @IsPrivate, @IsDraft, @IsFlaggedForReview, @IsDeleted, @DisplayInAllBrands, @LanguageID);  select Scope_Identity() as " + "NewsItemID" + ";", new SqlParameter("@NewsItemGuid", NewsItemGuid), EventDateUTC == DateTime.MinValue ? new SqlParameter("@EventDateUTC", DBNull.Value): new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Subject", Subject), new SqlParameter("@SummaryShort", SummaryShort), new SqlParameter("@SummaryLong", SummaryLong), new SqlParameter("@Body", Body), new SqlParameter("@IsPrivate", IsPrivate), new SqlParameter("@IsDraft", IsDraft), new SqlParameter("@IsFlaggedForReview", IsFlaggedForReview), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@DisplayInAllBrands", DisplayInAllBrands), LanguageID == 0 ? new SqlParameter("@LanguageID", DBNull.Value): new SqlParameter("@LanguageID", LanguageID)))
				{
					rdr.Read();
		
					// Scope_Identity comes back as a decimal, so the value is parsed from its
					// text; setting the property raises a flag that Save clears afterwards.
					this.NewsItemID = int.Parse(rdr["NewsItemID"].ToString());

				}
				// From now on this object updates its row rather than inserting a duplicate.
				IsNewRow = false;
			}
			else
			{
				// Writes every non-key column to the row with this NewsItemID; the affected-row
				// count is discarded, so a missing row passes silently.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + NewsItemEntity.TableName + " set [NewsItemGuid]=@NewsItemGuid, [EventDateUTC]=@EventDateUTC, [Subject]=@Subject, [SummaryShort]=@SummaryShort, [SummaryLong]=@SummaryLong, [Body]=@Body, [IsPrivate]=@IsPrivate, [IsDraft]=@IsDraft, [IsFlaggedForReview]=@IsFlaggedForReview, [IsDeleted]=@IsDeleted, [DisplayInAllBrands]=@DisplayInAllBrands, [LanguageID]=@LanguageID where [NewsItemID] = @NewsItemID", new SqlParameter("@NewsItemGuid", NewsItemGuid), EventDateUTC == DateTime.MinValue ? new SqlParameter("@EventDateUTC", DBNull.Value): new SqlParameter("@EventDateUTC", EventDateUTC), new SqlParameter("@Subject", Subject), new SqlParameter("@SummaryShort", SummaryShort), new SqlParameter("@SummaryLong", SummaryLong), new SqlParameter("@Body", Body), new SqlParameter("@IsPrivate", IsPrivate), new SqlParameter("@IsDraft", IsDraft), new SqlParameter("@IsFlaggedForReview", IsFlaggedForReview), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@DisplayInAllBrands", DisplayInAllBrands), LanguageID == 0 ? new SqlParameter("@LanguageID", DBNull.Value): new SqlParameter("@LanguageID", LanguageID), new SqlParameter("@NewsItemID", NewsItemID));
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
					// The shared lock covers opening the connection, the insert and reading
					// InsertId, so inserts made through this lock run one at a time.
					lock (DataLayerGenerator_Settings.ensureNoOtherSaves)
					{
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();

						cmd = new MySqlCommand("insert into " + NewsItemEntity.TableName + " (NewsItemGuid, EventDateUTC, Subject, SummaryShort, SummaryLong, Body, IsPrivate, IsDraft, IsFlaggedForReview, IsDeleted, DisplayInAllBrands, LanguageID) values (@NewsItemGuid, @EventDateUTC, @Subject, @SummaryShort, @SummaryLong, @Body, @IsPrivate, @IsDraft, @IsFlaggedForReview, @IsDeleted, @DisplayInAllBrands, @LanguageID)", conn);
						cmd.CommandType = CommandType.Text;
						// MySQL receives the Guid as its string form; FillRow's MySQL branch
						// parses that text back.
						cmd.Parameters.Add("@NewsItemGuid", NewsItemGuid.ToString());
						if (EventDateUTC == DateTime.MinValue)
							cmd.Parameters.Add("@EventDateUTC", DBNull.Value);
						else
							cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
						cmd.Parameters.Add("@Subject", Subject);
						cmd.Parameters.Add("@SummaryShort", SummaryShort);
						cmd.Parameters.Add("@SummaryLong", SummaryLong);
						cmd.Parameters.Add("@Body", Body);
						// Booleans are sent as 1 or 0; FillRow turns them back with
						// Convert.ToBoolean, where any nonzero value is true.
						cmd.Parameters.Add("@IsPrivate", IsPrivate ? 1 : 0);
						cmd.Parameters.Add("@IsDraft", IsDraft ? 1 : 0);
						cmd.Parameters.Add("@IsFlaggedForReview", IsFlaggedForReview ? 1 : 0);
						cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
						cmd.Parameters.Add("@DisplayInAllBrands", DisplayInAllBrands ? 1 : 0);
						if (LanguageID == 0)
							cmd.Parameters.Add("@LanguageID", DBNull.Value);
						else
							cmd.Parameters.Add("@LanguageID", LanguageID);

						cmd.ExecuteNonQuery();
						// InsertId holds the key generated by the insert just executed on this
						// command.
						this.NewsItemID = Convert.ToInt32(cmd.InsertId);
					}
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();

					cmd = new MySqlCommand("update " + NewsItemEntity.TableName + " set NewsItemGuid=@NewsItemGuid, EventDateUTC=@EventDateUTC, Subject=@Subject, SummaryShort=@SummaryShort, SummaryLong=@SummaryLong, Body=@Body, IsPrivate=@IsPrivate, IsDraft=@IsDraft, IsFlaggedForReview=@IsFlaggedForReview, IsDeleted=@IsDeleted, DisplayInAllBrands=@DisplayInAllBrands, LanguageID=@LanguageID where NewsItemID = @NewsItemID", conn);
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Parameters.Add("@NewsItemID", NewsItemID);
					cmd.Parameters.Add("@NewsItemGuid", NewsItemGuid.ToString());
					if (EventDateUTC == DateTime.MinValue)
						cmd.Parameters.Add("@EventDateUTC", DBNull.Value);
					else
						cmd.Parameters.Add("@EventDateUTC", EventDateUTC);
					cmd.Parameters.Add("@Subject", Subject);
					cmd.Parameters.Add("@SummaryShort", SummaryShort);
					cmd.Parameters.Add("@SummaryLong", SummaryLong);
					cmd.Parameters.Add("@Body", Body);
					cmd.Parameters.Add("@IsPrivate", IsPrivate ? 1 : 0);
					cmd.Parameters.Add("@IsDraft", IsDraft ? 1 : 0);
					cmd.Parameters.Add("@IsFlaggedForReview", IsFlaggedForReview ? 1 : 0);
					cmd.Parameters.Add("@IsDeleted", IsDeleted ? 1 : 0);
					cmd.Parameters.Add("@DisplayInAllBrands", DisplayInAllBrands ? 1 : 0);
					if (LanguageID == 0)
						cmd.Parameters.Add("@LanguageID", DBNull.Value);
					else
						cmd.Parameters.Add("@LanguageID", LanguageID);
					

					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// Runs even when opening or executing throws, so the command and connection are
				// always released.
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		// Load
		private bool Load(int NewsItemID_In)
		{
			// Stays false when no row matches or the configured database type is neither supported
			// one.
			bool returnVal = false;

			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					returnVal = Load_SQL( NewsItemID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					returnVal = Load_MySQLDirect( NewsItemID_In);
				}
			}
			// Runs after both the found and not-found cases, so even a failed load leaves no
			// change flags raised.
			ClearChangedFlags();

			return returnVal;
		}

		private bool Load_SQL(int NewsItemID_In)
		{
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, "select * from " + NewsItemEntity.TableName + " where [NewsItemID] = @NewsItemID", new SqlParameter("@NewsItemID", NewsItemID_In)))
			{
				// When no row matches, the method returns before Clear, leaving the object's
				// current values as they were.
				if (!rdr.Read())
					return false;
				// Clear runs first, then FillRow overwrites each column and marks the row as
				// existing.
				Clear();
				
				FillRow(rdr);
				
			}
			return true;
		}

		private bool Load_MySQLDirect(int NewsItemID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand("select * from " + NewsItemEntity.TableName + " where NewsItemID = @NewsItemID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, new MySqlParameter("@NewsItemID", NewsItemID_In));

				rdr = cmd.ExecuteReader();
				// A null reader or an empty result both count as not found.
				if (rdr == null || !rdr.Read())
					return false;

				Clear();
				FillRow(rdr);
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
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

		// Static Get methods. -- Wraps Load
		public static NewsItemEntity Get(int NewsItemID_In)
		{
			// Returns null instead of an empty object when the ID has no row.
			NewsItemEntity newsItemEntity = new NewsItemEntity();
			if ( newsItemEntity.Load( NewsItemID_In ) == false )
				newsItemEntity = null;

			return newsItemEntity;
		}

		/* Get by pks */
		public static NewsItemEntity GetByNewsItemID(int NewsItemID_In)
		{
			// Goes through the generic query path and returns only the first matching row, or null
			// if there is none.
			return GetItemFromQuery("select * from " + TableName + " where NewsItemID = @id", new SqlParameter("@id", NewsItemID_In ));
		}

		#endregion

		#region Fill row from db

		/// <summary>
		/// Copies the current reader row into the properties, then marks the object as existing and
		/// clears its change flags.
		/// </summary>
		public void FillRow(IDataReader reader)
		{
			object o = null;

			// The MySQL branch maps NULL in any column to the default value, while the SQL Server
			// branch below accepts NULL only for EventDateUTC and LanguageID.
			if (DataLayerGenerator_Settings.IsMySQLDirect)
			{
				o = reader["NewsItemID"];
				if (o == DBNull.Value) this.NewsItemID = 0;
				else this.NewsItemID = Convert.ToInt32(o);
				o = reader["NewsItemGuid"];
				// Both NULL and an empty string become Guid.Empty; any other text goes to the Guid
				// constructor, which throws FormatException if the text cannot be parsed.
				if (o == DBNull.Value || string.IsNullOrEmpty(o.ToString())) this.NewsItemGuid = Guid.Empty;
				else this.NewsItemGuid = new Guid(o.ToString());
				o = reader["EventDateUTC"];
				if (o == DBNull.Value) this.EventDateUTC = DateTime.MinValue;
				else this.EventDateUTC = (DateTime)o;
				o = reader["Subject"];
				if (o == DBNull.Value) this.Subject = string.Empty;
				else this.Subject = o.ToString();
				o = reader["SummaryShort"];
				if (o == DBNull.Value) this.SummaryShort = string.Empty;
				else this.SummaryShort = o.ToString();
				o = reader["SummaryLong"];
				if (o == DBNull.Value) this.SummaryLong = string.Empty;
				else this.SummaryLong = o.ToString();
				o = reader["Body"];
				if (o == DBNull.Value) this.Body = string.Empty;
				else this.Body = o.ToString();
				o = reader["IsPrivate"];
				// Convert.ToBoolean(0) is false, so NULL flags read as false.
				if (o == DBNull.Value) this.IsPrivate = Convert.ToBoolean(0);
				else this.IsPrivate = Convert.ToBoolean(o);
				o = reader["IsDraft"];
				if (o == DBNull.Value) this.IsDraft = Convert.ToBoolean(0);
				else this.IsDraft = Convert.ToBoolean(o);
				o = reader["IsFlaggedForReview"];
				if (o == DBNull.Value) this.IsFlaggedForReview = Convert.ToBoolean(0);
				else this.IsFlaggedForReview = Convert.ToBoolean(o);
				o = reader["IsDeleted"];
				if (o == DBNull.Value) this.IsDeleted = Convert.ToBoolean(0);
				else this.IsDeleted = Convert.ToBoolean(o);
				o = reader["DisplayInAllBrands"];
				if (o == DBNull.Value) this.DisplayInAllBrands = Convert.ToBoolean(0);
				else this.DisplayInAllBrands = Convert.ToBoolean(o);
				o = reader["LanguageID"];
				if (o == DBNull.Value) this.LanguageID = 0;
				else this.LanguageID = Convert.ToInt32(o);
			}
			else
			{
				// Direct casts require the reader to return exactly these types; a NULL in any of
				// these columns throws InvalidCastException.
				this.NewsItemID = (int)reader["NewsItemID"];
				this.NewsItemGuid = (Guid)reader["NewsItemGuid"];
				o = reader["EventDateUTC"];
				if (o == DBNull.Value) this.EventDateUTC = DateTime.MinValue;
				else this.EventDateUTC = (DateTime)o;
				this.Subject = (string)reader["Subject"];
				this.SummaryShort = (string)reader["SummaryShort"];
				this.SummaryLong = (string)reader["SummaryLong"];
				this.Body = (string)reader["Body"];
				this.IsPrivate = Convert.ToBoolean(reader["IsPrivate"]);
				this.IsDraft = Convert.ToBoolean(reader["IsDraft"]);
				this.IsFlaggedForReview = Convert.ToBoolean(reader["IsFlaggedForReview"]);
				this.IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
				this.DisplayInAllBrands = Convert.ToBoolean(reader["DisplayInAllBrands"]);
				o = reader["LanguageID"];
				if (o == DBNull.Value) this.LanguageID = 0;
				else this.LanguageID = (int)o;
			}
			// Filled objects count as existing, so a later Save issues an update on this
			// NewsItemID.
			IsNewRow = false;
			ClearChangedFlags();
		}

		#endregion

		#region Get From Queries (public, return list & item...)

		// Standard method to return a list
		public static List<NewsItemEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					return GetListFromQuery_MySQLDirect(query, new string[0] /* extras */, parameters);
				else
					return GetListFromQuery_SQL(query, new string[0] /* extras */, parameters);
			}
		}

		public static List<NewsItemEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsItemEntity> newsItemEntityList = new List<NewsItemEntity>();

			// Parameters pass straight to SqlHelper; the query text runs as given, so callers must
			// put values in parameters.
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters))
			{
				while (rdr.Read())
				{
					NewsItemEntity newsItemEntity = new NewsItemEntity();
					newsItemEntity.FillRow(rdr);
					// Each extra name must be a column of the result set, otherwise the reader's
					// indexer throws; values are stored as returned, including DBNull.
					foreach (string s in extras)
						newsItemEntity.htExtras[s] = rdr[s];
					newsItemEntityList.Add(newsItemEntity);
				}
			}

			return newsItemEntityList;
		}

		public static List<NewsItemEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<NewsItemEntity> newsItemEntityList = new List<NewsItemEntity>();

			// The caller's SQL Server query and SqlParameters are converted into the MySQL query
			// text and parameter list used below.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData cd = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);

			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;

			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();

				cmd = new MySqlCommand(cd.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, cd.parameters);

				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					NewsItemEntity newsItemEntity = new NewsItemEntity();
					// FillRow takes its MySQL branch here, which tolerates NULL in every mapped
					// column.
					newsItemEntity.FillRow(rdr);
					foreach (string s in extras)
						newsItemEntity.htExtras[s] = rdr[s];
					newsItemEntityList.Add(newsItemEntity);
				}
			}
			finally
			{
				if (rdr != null)
				{
					rdr.Close();
					rdr.Dispose();
				}
				if (cmd != null)
					cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}

			return newsItemEntityList;
		}

		//method to return list and can specify custom fields - they are returned by each returned object's GetCustomField method
		public static List<NewsItemEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						return GetListFromQuery_MySQLDirect(query, extras, parameters);
					case DataLayerGenerator_DatabaseType.SqlServer:
					default:
						return GetListFromQuery_SQL(query, extras, parameters);
				}
			}
		}


		// Standard form to get single item... 
		public static NewsItemEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// Starts empty so an unrecognised database type ends with a null result instead of a
			// null list.
			List<NewsItemEntity> list = new List<NewsItemEntity>();

			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						list = GetListFromQuery_SQL(query, new string[0] /* extras */, parameters);
						break;

					case DataLayerGenerator_DatabaseType.MySQLDirect:
						list = GetListFromQuery_MySQLDirect(query, new string[0] /* extras */, parameters);
						break;
				}
			}

			// Only the first row is returned; any further rows from the query are dropped.
			if (list.Count == 0) return null;
			return list[0];
		}

		#endregion

		#region Get Generic Lists from calls

		/* NO PAGING */
		public static List<NewsItemEntity> GetAll()
		{
			// The cast picks the string overload, which then adds no order by clause.
			return GetAll( (string) null);
		}

		public static List<NewsItemEntity> GetAll(string orderby)
		{
			string strQuery = "";

			// Null or empty leaves the rows in whatever order the database returns them.
			if (!string.IsNullOrEmpty(orderby))
				strQuery = " order by " + orderby;

			return GetListFromQuery("select * from " + TableName + strQuery);
		}

		/* Returns a dictionary for mass entities retrieval */
		public static Dictionary<int, NewsItemEntity> GetDictionary()
		{
			// Keys rows by NewsItemID; if two rows shared an ID, the later one would replace the
			// earlier.
			Dictionary<int,NewsItemEntity> _dict = new Dictionary<int,NewsItemEntity>();
			List<NewsItemEntity> _list = GetAll();
			foreach (NewsItemEntity o in _list)
				_dict[o.NewsItemID] = o;
			return _dict;
		}
		#endregion

		#region Get Generic Lists By Page

		public static List<NewsItemEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string @where, out int totalItems, params SqlParameter[] parms)
		{
			// Pages are zero-based: pageindex 2 with pagesize 10 gives skip 20, i.e. rows 21 to
			// 30.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, @where, out totalItems, parms );
		} 

		#endregion

		#region Get Generic Lists By Range (as most efficiently as possible)

		/* 
		Very quickly grabs a subset (a range of rows) from tables out of SqlServer and MySql, while also grabbing the count...

		Requirements: 
		1) orderby must be set, to something besides NULL
		*/
		public static List<NewsItemEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// select, from, where and orderby are inserted as raw SQL text, and the same
			// parameters serve both the count query and the data query.
			totalItems = 0;

			if (string.IsNullOrEmpty(orderby))
				throw new ArgumentException("orderby is required");

			List<SqlParameter> parmslist = new List<SqlParameter>(parms);

			StringBuilder query = new StringBuilder();

			// First query makes use of DataLayerShortcut.ConvertToRangedQuery... 
			query.AppendFormat("select {1} from {0} ", from, select);
			if (!string.IsNullOrEmpty(where))
				query.AppendFormat("where {0} ", where);

			// A non-empty result means the database can return just the requested range; an empty
			// one sends control to the in-memory fallback.
			string rangedQuery = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);

			if (!string.IsNullOrEmpty(rangedQuery))
			{
				// Sql ... so we can return rangedQuery list (before or after)
				query.Length = 0;

				// We have to compose new query because we already reused the above
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);

				// The count uses the same from and where as the ranged query, so totalItems counts
				// all matches, not just the returned page.
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), parmslist.ToArray() );
				return GetListFromQuery(rangedQuery, parmslist.ToArray() );
			}
			else
			{
				// MySql ... fetch all rows and take the range in memory
				query.Length = 0;

				// Loads every matching row in order and cuts out the requested range in memory.
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!string.IsNullOrEmpty(where))
					query.AppendFormat("where {0} ", where);

				if (!string.IsNullOrEmpty(orderby))
					query.AppendFormat("order by {0} ", orderby);

				List<NewsItemEntity> _list = new List<NewsItemEntity>( NewsItemEntity.GetListFromQuery(query.ToString(), parmslist.ToArray() ));

				// Some kind of base for us
				int iBase = skip;

				// First determine we even have parts of our list worth returning...
				if (iBase >= _list.Count) return new List<NewsItemEntity>();

				// Ok, so now determine our count...
				int iCount = Math.Min(take, _list.Count - iBase);

				// This is the best shot at returning it out now...
				List<NewsItemEntity> _output = new List<NewsItemEntity>();
				// With 25 rows, skip 20 and take 10, iCount is min(10, 25 - 20) = 5, so rows 20 to
				// 24 come back.
				_output.AddRange( _list.GetRange(iBase, iCount) );

				// Set only when the range is not empty; the early return for skip past the end
				// leaves totalItems at 0.
				totalItems = _list.Count;
				return _output;
			}
		}

		#endregion

		#region Get Lists

		/// <summary>
		/// Uses the query path, so the order is whatever the database returns.
		/// </summary>
		public static List<NewsItemEntity> GetByLanguageID(int LanguageID_In)
		{
			return GetListFromQuery("select * from " + TableName + " where LanguageID = @id", new SqlParameter("@id", LanguageID_In));
		}
		public static List<NewsItemEntity> GetByLanguageID(int LanguageID_In, string orderBy)
		{
			// orderBy is appended as raw SQL after the where clause and must be a valid ordering
			// expression.
			return GetListFromQuery("select * from " + TableName + " where LanguageID = @id order by " + orderBy, new SqlParameter("@id", LanguageID_In));
		}
		#endregion

	}
}
