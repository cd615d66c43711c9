/*
 * Maps rows of the KbArticles table to an entity that records which columns changed, and reads and
 * writes those rows on either SQL Server or MySQL, chosen at run time by
 * DataLayerGenerator_Settings. Property setters raise per-column change flags. Load and FillRow
 * fill the fields and then clear those flags, and so does Save, which inserts or updates depending
 * on IsNewRow. Every list-returning static helper funnels into GetListFromQuery_SQL or
 * GetListFromQuery_MySQLDirect, which build one KbArticleEntity per row through FillRow. Callers
 * write queries with SqlParameter objects, and the MySQL path converts them before running. Paging
 * uses a ranged query when DataLayerShortcut can build one and otherwise slices the full result in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Web;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using BridaNix.Data;
namespace BridaNix.Data
{
	/// <summary>
	/// Entity base holding one KbArticles row: sixteen column fields, each paired with a change
	/// flag, plus a case-insensitive bag of extra values read from custom queries.
	/// </summary>
	[Serializable]
	public class KbArticleEntityBase : EntityBase
	{
		/// <summary>
		/// Column names of the table, for building queries against it
		/// </summary>
		public static class _FieldNames
		{
			/// <summary>
			/// Only three of the sixteen columns have name constants here; the queries below spell
			/// every column name as a literal string.
			/// </summary>
			public const string KbArticleID = "KbArticleID";
			public const string KbCategoryID = "KbCategoryID";
			public const string LanguageID = "LanguageID";
		}

		/// <summary>
		/// On SQL Server the name is schema-qualified and bracketed, giving [dbo].[ followed by the
		/// prefix, KbArticles and ]. Any other setting gives the bare prefixed name, which MySQL
		/// accepts unquoted.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (DataLayerGenerator_Settings.IsSqlServer)
					return "[dbo].[" + Constants.DBPrefix + "KbArticles]";
				return Constants.DBPrefix + "KbArticles";
			}
		}
		/// <summary>
		/// Decides whether Save inserts or updates. It starts true, is set true again by Clear, and
		/// is set false by FillRow and by a successful insert in either Save path, so an entity
		/// that has been loaded or saved once is updated from then on.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool IsNewRow = true;

		/// <summary>
		/// Holds values keyed by column name, with case ignored, so GetCustomField("Foo") finds a
		/// value stored as "foo". It is filled by AddCustomField and by the list queries that take
		/// an extras array. Save never writes these values back, and Clear leaves them in place.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Dictionary<string, object> htExtras = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _KbArticleID;
		/// <summary>
		/// Each changeFlag_ field is set by its property setter when a different value is assigned
		/// and reset only by ClearChangedFlags. Within this class Save writes every column whatever
		/// the flags say.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_KbArticleID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _KbCategoryID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_KbCategoryID;

		public const int DBNOKEY = 0;

		/// <summary>
		/// String columns start as empty rather than null, and Clear and FillRow also use empty for
		/// a missing value. A null therefore appears only if a caller assigns one.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _Subject = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_Subject;

		/// <summary>
		/// DateTime.MinValue stands for an unset date here. Clear resets to it, and the MySQL
		/// branch of FillRow stores it for a NULL column. Save still sends it to the database as an
		/// ordinary date value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime _DateCreatedUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_DateCreatedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime _DateModifiedUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_DateModifiedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime _DateLastReviewedUTC = DateTime.MinValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_DateLastReviewedUTC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _IsPrivate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_IsPrivate;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _IsDraft;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_IsDraft;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _IsIndexed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_IsIndexed;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _IsFlaggedForReview;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_IsFlaggedForReview;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _IsDeleted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_IsDeleted;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _Body = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_Body;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _OtherKeywords = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_OtherKeywords;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _ShortSummary = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_ShortSummary;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _DisplayInAllBrands;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_DisplayInAllBrands;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _LanguageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected bool changeFlag_LanguageID;

	#region "Properties"
		public int KbArticleID
		{
			[DebuggerStepThrough] get { return _KbArticleID; }
			// The flag is raised only when the new value differs and is never lowered here.
			// Setting 5 and then back to the original value leaves the flag true until
			// ClearChangedFlags runs.
			[DebuggerStepThrough] set
			{
				if (value != _KbArticleID)
				{
					changeFlag_KbArticleID = true;
				}
				_KbArticleID = value;
			}
		}

		public int KbCategoryID
		{
			[DebuggerStepThrough] get { return _KbCategoryID; }
			[DebuggerStepThrough] set
			{
				if (value != _KbCategoryID)
				{
					changeFlag_KbCategoryID = true;
				}
				_KbCategoryID = value;
			}
		}

		public string Subject
		{
			[DebuggerStepThrough] get { return _Subject; }
			[DebuggerStepThrough] set
			{
				// The string setters test the flag first, so once it is set the comparison is
				// skipped. The string != operator compares contents, so assigning an equal but
				// separate string instance does not raise the flag.
				if (!changeFlag_Subject && value != _Subject)
				{
					changeFlag_Subject = true;
				}
				_Subject = value;
			}
		}

		public DateTime DateCreatedUTC
		{
			[DebuggerStepThrough] get { return _DateCreatedUTC; }
			[DebuggerStepThrough] set
			{
				if (value != _DateCreatedUTC)
				{
					changeFlag_DateCreatedUTC = true;
				}
				_DateCreatedUTC = value;
			}
		}

		public DateTime DateModifiedUTC
		{
			[DebuggerStepThrough] get { return _DateModifiedUTC; }
			[DebuggerStepThrough] set
			{
				if (value != _DateModifiedUTC)
				{
					changeFlag_DateModifiedUTC = true;
				}
				_DateModifiedUTC = value;
			}
		}

		public DateTime DateLastReviewedUTC
		{
			[DebuggerStepThrough] get { return _DateLastReviewedUTC; }
			[DebuggerStepThrough] set
			{
				if (value != _DateLastReviewedUTC)
				{
					changeFlag_DateLastReviewedUTC = true;
				}
				_DateLastReviewedUTC = value;
			}
		}

		public bool IsPrivate
		{
			[DebuggerStepThrough] get { return _IsPrivate; }
			[DebuggerStepThrough] set
			{
				if (value != _IsPrivate)
				{
					changeFlag_IsPrivate = true;
				}
				_IsPrivate = value;
			}
		}

		public bool IsDraft
		{
			[DebuggerStepThrough] get { return _IsDraft; }
			[DebuggerStepThrough] set
			{
				if (value != _IsDraft)
				{
					changeFlag_IsDraft = true;
				}
				_IsDraft = value;
			}
		}

		public bool IsIndexed
		{
			[DebuggerStepThrough] get { return _IsIndexed; }
			[DebuggerStepThrough] set
			{
				if (value != _IsIndexed)
				{
					changeFlag_IsIndexed = true;
				}
				_IsIndexed = value;
			}
		}

		public bool IsFlaggedForReview
		{
			[DebuggerStepThrough] get { return _IsFlaggedForReview; }
			[DebuggerStepThrough] set
			{
				if (value != _IsFlaggedForReview)
				{
					changeFlag_IsFlaggedForReview = true;
				}
				_IsFlaggedForReview = value;
			}
		}

		public bool IsDeleted
		{
			[DebuggerStepThrough] get { return _IsDeleted; }
			[DebuggerStepThrough] set
			{
				if (value != _IsDeleted)
				{
					changeFlag_IsDeleted = true;
				}
				_IsDeleted = value;
			}
		}

		public string Body
		{
			[DebuggerStepThrough] get { return _Body; }
			[DebuggerStepThrough] set
			{
				// Follows the same flag-first test as Subject. The Body text is compared by value
				// only until the flag is first raised.
				if (!changeFlag_Body && value != _Body)
				{
					changeFlag_Body = true;
				}
				_Body = value;
			}
		}

		public string OtherKeywords
		{
			[DebuggerStepThrough] get { return _OtherKeywords; }
			[DebuggerStepThrough] set
			{
				if (!changeFlag_OtherKeywords && value != _OtherKeywords)
				{
					changeFlag_OtherKeywords = true;
				}
				_OtherKeywords = value;
			}
		}

		public string ShortSummary
		{
			[DebuggerStepThrough] get { return _ShortSummary; }
			[DebuggerStepThrough] set
			{
				if (!changeFlag_ShortSummary && value != _ShortSummary)
				{
					changeFlag_ShortSummary = true;
				}
				_ShortSummary = value;
			}
		}

		public bool DisplayInAllBrands
		{
			[DebuggerStepThrough] get { return _DisplayInAllBrands; }
			[DebuggerStepThrough] set
			{
				if (value != _DisplayInAllBrands)
				{
					changeFlag_DisplayInAllBrands = true;
				}
				_DisplayInAllBrands = value;
			}
		}

		public int LanguageID
		{
			[DebuggerStepThrough] get { return _LanguageID; }
			[DebuggerStepThrough] set
			{
				if (value != _LanguageID)
				{
					changeFlag_LanguageID = true;
				}
				_LanguageID = value;
			}
		}

		/// <summary>
		/// Returns the sixteen columns in bracket-quoted form, each prefixed with the given table
		/// name or alias plus a dot. For example, "a" yields "a.[KbArticleID],a.[KbCategoryID],…",
		/// and null or empty yields the bare bracketed names. The brackets are SQL Server syntax.
		/// </summary>
		public static string GetColumnNames(string tableNameToUse)
		{
			return string.Format("{0}[KbArticleID],{0}[KbCategoryID],{0}[Subject],{0}[DateCreatedUTC],{0}[DateModifiedUTC],{0}[DateLastReviewedUTC],{0}[IsPrivate],{0}[IsDraft],{0}[IsIndexed],{0}[IsFlaggedForReview],{0}[IsDeleted],{0}[Body],{0}[OtherKeywords],{0}[ShortSummary],{0}[DisplayInAllBrands],{0}[LanguageID]",
				(String.IsNullOrEmpty(tableNameToUse) ? "" : (tableNameToUse + '.')));
		}
		#endregion
	#region "Exists, Delete, Load, and Save methods"
		/// <summary>
		/// TryGetValue leaves retVal at null when the key is absent, so a missing field and a field
		/// stored as null both return null. The lookup ignores case.
		/// </summary>
		public object GetCustomField(string fieldName)
		{
			object retVal;

			htExtras.TryGetValue(fieldName, out retVal);

			return retVal;
		}

		/// <summary>
		/// Assigning through the indexer replaces any existing value under the same name (ignoring
		/// case) instead of throwing as Add would.
		/// </summary>
		public void AddCustomField(string fieldName, object fieldValue)
		{
			htExtras[fieldName] = fieldValue;
		}

		/// <summary>
		/// Resets every field through its property setter, so each field that differed from its
		/// default raises its flag. ClearChangedFlags then lowers them all. That order matters,
		/// because clearing the flags first would leave them raised after the reset. IsNewRow
		/// becomes true, so the next Save inserts a new row, and htExtras is left untouched.
		/// </summary>
		public void Clear()
		{
			KbArticleID = 0;
			KbCategoryID = 0;
			Subject = string.Empty;
			DateCreatedUTC = DateTime.MinValue;
			DateModifiedUTC = DateTime.MinValue;
			DateLastReviewedUTC = DateTime.MinValue;
			IsPrivate = false;
			IsDraft = false;
			IsIndexed = false;
			IsFlaggedForReview = false;
			IsDeleted = false;
			Body = string.Empty;
			OtherKeywords = string.Empty;
			ShortSummary = string.Empty;
			DisplayInAllBrands = false;
			LanguageID = 0;
			ClearChangedFlags();

			IsNewRow = true;
		}

		/// <summary>
		/// Lowers all sixteen change flags at once. It is called after every load, fill, clear and
		/// completed save, so the flags only reflect edits made since the last database round trip.
		/// </summary>
		public void ClearChangedFlags()
		{
			changeFlag_KbArticleID = false;
			changeFlag_KbCategoryID = false;
			changeFlag_Subject = false;
			changeFlag_DateCreatedUTC = false;
			changeFlag_DateModifiedUTC = false;
			changeFlag_DateLastReviewedUTC = false;
			changeFlag_IsPrivate = false;
			changeFlag_IsDraft = false;
			changeFlag_IsIndexed = false;
			changeFlag_IsFlaggedForReview = false;
			changeFlag_IsDeleted = false;
			changeFlag_Body = false;
			changeFlag_OtherKeywords = false;
			changeFlag_ShortSummary = false;
			changeFlag_DisplayInAllBrands = false;
			changeFlag_LanguageID = false;
		}

		/// <summary>
		/// A null array adds nothing and an empty array adds nothing, so callers can pass the
		/// converted parameter list without checking it.
		/// </summary>
		protected static void FillMySQLParams(MySqlCommand cmd, params MySqlParameter[] ps)
		{
			if (ps == null) return;
			foreach (MySqlParameter p in ps)
				cmd.Parameters.Add(p);
		}

		///<summary>
		///	Deletes the current item, given its primary key.
		///</summary>
		protected static void Delete(int KbArticleID_In)
		{
			DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where KbArticleID=@kbarticleid",
				new SqlParameter("@kbarticleid", KbArticleID_In));
		}

		///<summary>
		///	Saves the current item into the database. It will
		///  handle updating if it already exists.
		///</summary>
		public virtual void Save()
		{
			// All database work runs inside a DataLayerImpersonate scope that is disposed when the
			// block ends. If the configured type is neither SqlServer nor MySQLDirect, nothing is
			// written but the change flags are still cleared. An exception from either save path
			// skips ClearChangedFlags and leaves the flags raised.
			using (new DataLayerImpersonate())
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

		///<summary>
		///	This method handles inserting or updating for SqlServer. You can
		///  alter this method if you wish to customize how saving takes place.
		///</summary>
		protected void Save_SQL()
		{
			// In both branches, KbCategoryID 0, LanguageID 0 and an empty or null ShortSummary are
			// sent as NULL. Subject, Body and OtherKeywords are sent as they are.
			if (IsNewRow)
			{
				// The insert and a select of Scope_Identity() run as one batch on one command, so
				// the reader's single row holds the identity generated by this insert, for example
				// 42. That value is passed through ToString and Int32.Parse into KbArticleID.
				using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "insert into " + TableName + " ([KbCategoryID], [Subject], [DateCreatedUTC], [DateModifiedUTC], [DateLastReviewedUTC], [IsPrivate], [IsDraft], [IsIndexed], [IsFlaggedForReview], [IsDeleted], [Body], [OtherKeywords], [ShortSummary], [DisplayInAllBrands], [LanguageID]) values (@KbCategoryID, @Subject, @DateCreatedUTC, @DateModifiedUTC, @DateLastReviewedUTC, @IsPrivate, @IsDraft, @IsIndexed, @IsFlaggedForReview, @IsDeleted, @Body, @OtherKeywords, @ShortSummary, @DisplayInAllBrands, @LanguageID);  select Scope_Identity() as KbArticleID;", (KbCategoryID == 0) ? new SqlParameter("@KbCategoryID", DBNull.Value) : new SqlParameter("@KbCategoryID", KbCategoryID), new SqlParameter("@Subject", Subject), new SqlParameter("@DateCreatedUTC", DateCreatedUTC), new SqlParameter("@DateModifiedUTC", DateModifiedUTC), new SqlParameter("@DateLastReviewedUTC", DateLastReviewedUTC), new SqlParameter("@IsPrivate", IsPrivate), new SqlParameter("@IsDraft", IsDraft), new SqlParameter("@IsIndexed", IsIndexed), new SqlParameter("@IsFlaggedForReview", IsFlaggedForReview), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@Body", Body), new SqlParameter("@OtherKeywords", OtherKeywords), String.IsNullOrEmpty(ShortSummary) ? new SqlParameter("@ShortSummary", DBNull.Value) : new SqlParameter("@ShortSummary", ShortSummary), new SqlParameter("@DisplayInAllBrands", DisplayInAllBrands), (LanguageID == 0) ? new SqlParameter("@LanguageID", DBNull.Value) : new SqlParameter("@LanguageID", LanguageID)))
				try
				{
					reader.Read();
				// Assigning through the property raises changeFlag_KbArticleID, and Save clears it
				// right after this method returns.
				KbArticleID = Int32.Parse(reader["KbArticleID"].ToString());
				} finally { if (reader != null) ((IDisposable)reader).Dispose(); }
				// From here on the entity is treated as stored, so a second Save runs the update
				// branch with the new key.
				IsNewRow = false;
			}
			else
			{
				// The update writes all fifteen non-key columns on every call, whatever the change
				// flags say, and matches the row on KbArticleID. If no row has that key, nothing
				// is changed and no error is raised.
				SqlHelper.ExecuteNonQuery(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "update " + TableName + " set [KbCategoryID]=@KbCategoryID, [Subject]=@Subject, [DateCreatedUTC]=@DateCreatedUTC, [DateModifiedUTC]=@DateModifiedUTC, [DateLastReviewedUTC]=@DateLastReviewedUTC, [IsPrivate]=@IsPrivate, [IsDraft]=@IsDraft, [IsIndexed]=@IsIndexed, [IsFlaggedForReview]=@IsFlaggedForReview, [IsDeleted]=@IsDeleted, [Body]=@Body, [OtherKeywords]=@OtherKeywords, [ShortSummary]=@ShortSummary, [DisplayInAllBrands]=@DisplayInAllBrands, [LanguageID]=@LanguageID where [KbArticleID] = @KbArticleID", (KbCategoryID == 0) ? new SqlParameter("@KbCategoryID", DBNull.Value) : new SqlParameter("@KbCategoryID", KbCategoryID), new SqlParameter("@Subject", Subject), new SqlParameter("@DateCreatedUTC", DateCreatedUTC), new SqlParameter("@DateModifiedUTC", DateModifiedUTC), new SqlParameter("@DateLastReviewedUTC", DateLastReviewedUTC), new SqlParameter("@IsPrivate", IsPrivate), new SqlParameter("@IsDraft", IsDraft), new SqlParameter("@IsIndexed", IsIndexed), new SqlParameter("@IsFlaggedForReview", IsFlaggedForReview), new SqlParameter("@IsDeleted", IsDeleted), new SqlParameter("@Body", Body), new SqlParameter("@OtherKeywords", OtherKeywords), String.IsNullOrEmpty(ShortSummary) ? new SqlParameter("@ShortSummary", DBNull.Value) : new SqlParameter("@ShortSummary", ShortSummary), new SqlParameter("@DisplayInAllBrands", DisplayInAllBrands), (LanguageID == 0) ? new SqlParameter("@LanguageID", DBNull.Value) : new SqlParameter("@LanguageID", LanguageID), new SqlParameter("@KbArticleID", KbArticleID));
			}

		}
		
		/// <summary>
		/// Mirrors Save_SQL for MySQL. Booleans are sent as 1 or 0, and the same zero and empty
		/// values become NULL. The connection and command are always disposed in the finally block,
		/// even when an exception is thrown.
		/// </summary>
		protected void Save_MySQLDirect()
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			try
			{
				if (IsNewRow)
				{
					// New-row inserts hold a lock on ensureNoOtherSaves from opening the
					// connection until InsertId has been read. This serializes every insert in
					// this process that locks the same object. Updates do not take the lock.
					lock(DataLayerGenerator_Settings.ensureNoOtherSaves)
					{		
						conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
						conn.Open();
						cmd = new MySqlCommand("insert into " + TableName + " (KbCategoryID, Subject, DateCreatedUTC, DateModifiedUTC, DateLastReviewedUTC, IsPrivate, IsDraft, IsIndexed, IsFlaggedForReview, IsDeleted, Body, OtherKeywords, ShortSummary, DisplayInAllBrands, LanguageID) values (@KbCategoryID, @Subject, @DateCreatedUTC, @DateModifiedUTC, @DateLastReviewedUTC, @IsPrivate, @IsDraft, @IsIndexed, @IsFlaggedForReview, @IsDeleted, @Body, @OtherKeywords, @ShortSummary, @DisplayInAllBrands, @LanguageID)", conn);
						cmd.CommandType = CommandType.Text;
						if (KbCategoryID == 0)
						{
							cmd.Parameters.Add("@KbCategoryID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@KbCategoryID", KbCategoryID);
						}
						cmd.Parameters.Add("@Subject", Subject);
						cmd.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
						cmd.Parameters.Add("@DateModifiedUTC", DateModifiedUTC);
						cmd.Parameters.Add("@DateLastReviewedUTC", DateLastReviewedUTC);
						cmd.Parameters.Add("@IsPrivate", (IsPrivate ? 1 : 0));
						cmd.Parameters.Add("@IsDraft", (IsDraft ? 1 : 0));
						cmd.Parameters.Add("@IsIndexed", (IsIndexed ? 1 : 0));
						cmd.Parameters.Add("@IsFlaggedForReview", (IsFlaggedForReview ? 1 : 0));
						cmd.Parameters.Add("@IsDeleted", (IsDeleted ? 1 : 0));
						cmd.Parameters.Add("@Body", Body);
						cmd.Parameters.Add("@OtherKeywords", OtherKeywords);
						if (ShortSummary == null || ShortSummary.Length == 0)
						{
							cmd.Parameters.Add("@ShortSummary", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@ShortSummary", ShortSummary);
						}
						cmd.Parameters.Add("@DisplayInAllBrands", (DisplayInAllBrands ? 1 : 0));
						if (LanguageID == 0)
						{
							cmd.Parameters.Add("@LanguageID", DBNull.Value);
						}
						else
						{
							cmd.Parameters.Add("@LanguageID", LanguageID);
						}
						cmd.ExecuteNonQuery();
						// InsertId comes from the command that just ran the insert.
						// Convert.ToInt32 narrows it to the int key and throws OverflowException
						// if it exceeds Int32.MaxValue.
						KbArticleID = Convert.ToInt32(cmd.InsertId);

					}	
					// Set only after the lock is released and the key is known. If the insert
					// throws, IsNewRow stays true and a retry inserts again.
					IsNewRow = false;
				}
				else
				{
					conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
					conn.Open();
					cmd = new MySqlCommand("update " + TableName + " set KbCategoryID=@KbCategoryID, Subject=@Subject, DateCreatedUTC=@DateCreatedUTC, DateModifiedUTC=@DateModifiedUTC, DateLastReviewedUTC=@DateLastReviewedUTC, IsPrivate=@IsPrivate, IsDraft=@IsDraft, IsIndexed=@IsIndexed, IsFlaggedForReview=@IsFlaggedForReview, IsDeleted=@IsDeleted, Body=@Body, OtherKeywords=@OtherKeywords, ShortSummary=@ShortSummary, DisplayInAllBrands=@DisplayInAllBrands, LanguageID=@LanguageID where KbArticleID = @KbArticleID", conn);
					cmd.CommandType = CommandType.Text;
					cmd.Parameters.Add("@KbArticleID", KbArticleID);
					if (KbCategoryID == 0)
					{
						cmd.Parameters.Add("@KbCategoryID", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@KbCategoryID", KbCategoryID);
					}
					cmd.Parameters.Add("@Subject", Subject);
					cmd.Parameters.Add("@DateCreatedUTC", DateCreatedUTC);
					cmd.Parameters.Add("@DateModifiedUTC", DateModifiedUTC);
					cmd.Parameters.Add("@DateLastReviewedUTC", DateLastReviewedUTC);
					cmd.Parameters.Add("@IsPrivate", (IsPrivate ? 1 : 0));
					cmd.Parameters.Add("@IsDraft", (IsDraft ? 1 : 0));
					cmd.Parameters.Add("@IsIndexed", (IsIndexed ? 1 : 0));
					cmd.Parameters.Add("@IsFlaggedForReview", (IsFlaggedForReview ? 1 : 0));
					cmd.Parameters.Add("@IsDeleted", (IsDeleted ? 1 : 0));
					cmd.Parameters.Add("@Body", Body);
					cmd.Parameters.Add("@OtherKeywords", OtherKeywords);
					if (ShortSummary == null || ShortSummary.Length == 0)
					{
						cmd.Parameters.Add("@ShortSummary", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@ShortSummary", ShortSummary);
					}
					cmd.Parameters.Add("@DisplayInAllBrands", (DisplayInAllBrands ? 1 : 0));
					if (LanguageID == 0)
					{
						cmd.Parameters.Add("@LanguageID", DBNull.Value);
					}
					else
					{
						cmd.Parameters.Add("@LanguageID", LanguageID);
					}
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		///<summary>
		///	Loads an instance of the KbArticleEntityBase class, given its primary key.
		///</summary>
		///<returns>True if successful; False if the row for the item isn't found in the database.</returns>
		private bool Load(int KbArticleID_In)
		{
			bool returnBool = false;

			using (new DataLayerImpersonate())
			{
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
				{
					returnBool = Load_SQL(KbArticleID_In);
				}
				else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
				{
					returnBool = Load_MySQLDirect(KbArticleID_In);
				}
			}

			ClearChangedFlags();
			return returnBool;
		}

		private bool Load_SQL(int KbArticleID_In)
		{
			using (SqlDataReader rdr = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, "select * from " + TableName + " where [KbArticleID] = @KbArticleID", new SqlParameter("@KbArticleID", KbArticleID_In)))
			{
				// Clear runs only after a row is found, so a miss leaves the current field values
				// as they were.
				if (!rdr.Read()) return false;
				Clear();
				FillRow(rdr);
			}
			return true;
		}
		
		private bool Load_MySQLDirect(int KbArticleID_In)
		{
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader rdr = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand("select * from " + TableName + " where KbArticleID = @KbArticleID", conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, 
					new MySqlParameter("@KbArticleID", KbArticleID_In));
				rdr = cmd.ExecuteReader();
				// Either a null reader or no row counts as not found. The finally block still
				// closes the reader, command and connection before false is returned.
				if (rdr == null || !rdr.Read()) return false;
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
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Builds a KbArticleEntity and fills it through the private Load, so this path goes
		/// through DataLayerImpersonate. It returns null rather than an empty entity when the key
		/// is absent.
		/// </summary>
		public static KbArticleEntity Get(int KbArticleID_In)
		{
			KbArticleEntity temp = new KbArticleEntity();
			if (!temp.Load(KbArticleID_In))
				temp = null;
			return temp;
		}
		#endregion
		///<summary>
		///	Gets the KbArticleEntity with the given primary key, or null if none is found.
		///</summary>
		public static KbArticleEntity GetByKbArticleID(int KbArticleID_In)
		{
			string sql = "select * from " + TableName + " where KbArticleID = @id";
			return GetItemFromQuery(sql, new SqlParameter("@id", KbArticleID_In));
		}


		#region "Convenience methods to get data from an IDataReader"
		///<summary>
		/// 	Loads this instance from an open IDataReader. The reader
		///	must be positioned on a valid row before you call this method.
		///</summary>
		public void FillRow(IDataReader reader)
		{
            object tempvar;
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                tempvar = reader["KbArticleID"];
                if (tempvar == DBNull.Value)
                {
                    KbArticleID = 0;
                }
                else
                {
                    KbArticleID = Convert.ToInt32(tempvar);
                }
                tempvar = reader["KbCategoryID"];
                if (tempvar == DBNull.Value)
                {
                    KbCategoryID = 0;
                }
                else
                {
                    KbCategoryID = Convert.ToInt32(tempvar);
                }
                tempvar = reader["Subject"];
                if (tempvar == DBNull.Value)
                {
                    Subject = String.Empty;
                }
                else
                {
                    Subject = tempvar.ToString();
                }
                tempvar = reader["DateCreatedUTC"];
                if (tempvar == DBNull.Value)
                {
                    DateCreatedUTC = DateTime.MinValue;
                }
                else
                {
                    DateCreatedUTC = (DateTime)tempvar;
                }
                tempvar = reader["DateModifiedUTC"];
                if (tempvar == DBNull.Value)
                {
                    DateModifiedUTC = DateTime.MinValue;
                }
                else
                {
                    DateModifiedUTC = (DateTime)tempvar;
                }
                tempvar = reader["DateLastReviewedUTC"];
                if (tempvar == DBNull.Value)
                {
                    DateLastReviewedUTC = DateTime.MinValue;
                }
                else
                {
                    DateLastReviewedUTC = (DateTime)tempvar;
                }
                tempvar = reader["IsPrivate"];
                if (tempvar == DBNull.Value)
                {
                    IsPrivate = false;
                }
                else
                {
                    // Convert.ToBoolean accepts the numeric 1 or 0 the MySQL path writes, mapping
                    // any nonzero number to true.
                    IsPrivate = Convert.ToBoolean(tempvar);
                }
                tempvar = reader["IsDraft"];
                if (tempvar == DBNull.Value)
                {
                    IsDraft = false;
                }
                else
                {
                    IsDraft = Convert.ToBoolean(tempvar);
                }
                tempvar = reader["IsIndexed"];
                if (tempvar == DBNull.Value)
                {
                    IsIndexed = false;
                }
                else
                {
                    IsIndexed = Convert.ToBoolean(tempvar);
                }
                tempvar = reader["IsFlaggedForReview"];
                if (tempvar == DBNull.Value)
                {
                    IsFlaggedForReview = false;
                }
                else
                {
                    IsFlaggedForReview = Convert.ToBoolean(tempvar);
                }
                tempvar = reader["IsDeleted"];
                if (tempvar == DBNull.Value)
                {
                    IsDeleted = false;
                }
                else
                {
                    IsDeleted = Convert.ToBoolean(tempvar);
                }
                tempvar = reader["Body"];
                if (tempvar == DBNull.Value)
                {
                    Body = String.Empty;
                }
                else
                {
                    Body = tempvar.ToString();
                }
                tempvar = reader["OtherKeywords"];
                if (tempvar == DBNull.Value)
                {
                    OtherKeywords = String.Empty;
                }
                else
                {
                    OtherKeywords = tempvar.ToString();
                }
                tempvar = reader["ShortSummary"];
                if (tempvar == DBNull.Value)
                {
                    ShortSummary = String.Empty;
                }
                else
                {
                    ShortSummary = tempvar.ToString();
                }
                tempvar = reader["DisplayInAllBrands"];
                if (tempvar == DBNull.Value)
                {
                    DisplayInAllBrands = false;
                }
                else
                {
                    DisplayInAllBrands = Convert.ToBoolean(tempvar);
                }
                tempvar = reader["LanguageID"];
                if (tempvar == DBNull.Value)
                {
                    LanguageID = 0;
                }
                else
                {
                    LanguageID = Convert.ToInt32(tempvar);
                }
            }
            else
            {
			// This branch is taken for every type that is not MySQLDirect, not only SqlServer.
			KbArticleID = (int)reader["KbArticleID"];
            tempvar = reader["KbCategoryID"];
            if (tempvar == DBNull.Value)
            {
                KbCategoryID = 0;
            }
            else
            {
                KbCategoryID = (int)tempvar;
            }
			Subject = (string)reader["Subject"];
			DateCreatedUTC = (DateTime)reader["DateCreatedUTC"];
			DateModifiedUTC = (DateTime)reader["DateModifiedUTC"];
			DateLastReviewedUTC = (DateTime)reader["DateLastReviewedUTC"];
			IsPrivate = Convert.ToBoolean(reader["IsPrivate"]);
			IsDraft = Convert.ToBoolean(reader["IsDraft"]);
			IsIndexed = Convert.ToBoolean(reader["IsIndexed"]);
			IsFlaggedForReview = Convert.ToBoolean(reader["IsFlaggedForReview"]);
			IsDeleted = Convert.ToBoolean(reader["IsDeleted"]);
			Body = (string)reader["Body"];
			OtherKeywords = (string)reader["OtherKeywords"];
            tempvar = reader["ShortSummary"];
            if (tempvar == DBNull.Value)
            {
                ShortSummary = String.Empty;
            }
            else
            {
                ShortSummary = (string)tempvar;
            }
			DisplayInAllBrands = Convert.ToBoolean(reader["DisplayInAllBrands"]);
            tempvar = reader["LanguageID"];
            if (tempvar == DBNull.Value)
            {
                LanguageID = 0;
            }
            else
            {
                LanguageID = (int)tempvar;
            }
            }

			// Marking the row as existing and clearing the flags makes a freshly filled entity
			// look unmodified, so Save updates it instead of inserting a duplicate.
			IsNewRow = false;
			ClearChangedFlags();
		}
		#endregion
		#region "Standard single-row static methods: GetListFromQuery, GetItemFromQuery, GetAll, GetByPage"
		///<summary>
		///	Runs the given query and returns the matching KbArticleEntity instances.
		///</summary>
		public static List<KbArticleEntity> GetListFromQuery(string query, params SqlParameter[] parameters)
		{
			List<KbArticleEntity> loadedVals;
			using (new DataLayerImpersonate())
			{
                if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    loadedVals = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
                }
                else
                {
                    loadedVals = GetListFromQuery_SQL(query, new string[0], parameters);
                }
			}

			return loadedVals;
		}

		/// <summary>
		/// Each extras name is copied raw from the current row into htExtras, including DBNull. A
		/// name missing from the result set makes the reader's indexer throw, so the column must
		/// appear in the select list.
		/// </summary>
		public static List<KbArticleEntity> GetListFromQuery_SQL(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbArticleEntity> ret = new List<KbArticleEntity>();

			using (SqlDataReader reader = SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
			{
				while (reader.Read())
				{
					// A new entity is created per row, and FillRow marks it as an existing row
					// with cleared flags.
					KbArticleEntity t = new KbArticleEntity();
					t.FillRow(reader);
					foreach (string extra in extras)
					{
						t.htExtras[extra] = reader[extra];
					}
					ret.Add(t);
				}
			}
			return ret;
		}

		public static List<KbArticleEntity> GetListFromQuery_MySQLDirect(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbArticleEntity> ret = new List<KbArticleEntity>();
			// The query text and SqlParameter list are rewritten into MySQL form by
			// ConvertParametersToMySQLDirect before the connection is opened, and only the
			// converted pair is used after this.
			DataLayerGenerator_Settings.ConvertedMySqlDirectData convertedData = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
			MySqlConnection conn = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			try
			{
				conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
				conn.Open();
				cmd = new MySqlCommand(convertedData.query, conn);
				cmd.CommandType = CommandType.Text;
				FillMySQLParams(cmd, convertedData.parameters);
				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					KbArticleEntity t = new KbArticleEntity();
					t.FillRow(reader);
					foreach (string extra in extras)
					{
						t.htExtras[extra] = reader[extra];
					}
					ret.Add(t);
				}
			}
			finally
			{
				// The reader is closed before the command and connection are disposed. This runs
				// whether the loop finishes or throws, and the list built so far is returned only
				// on success.
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null) cmd.Dispose();
				if (conn != null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return ret;
		}

		/// <summary>
		/// Same as GetListFromQuery but keeps the named extra columns. Both SqlServer and any
		/// unrecognized type use the SQL Server path.
		/// </summary>
		public static List<KbArticleEntity> GetListFromQueryWithCustomFields(string query, string[] extras, params SqlParameter[] parameters)
		{
			List<KbArticleEntity> loadedVals;
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						loadedVals = GetListFromQuery_MySQLDirect(query, extras, parameters);
						break;
					case DataLayerGenerator_DatabaseType.SqlServer:
					default:
						loadedVals = GetListFromQuery_SQL(query, extras, parameters);
						break;
				}
			}

			return loadedVals;
		}

		///<summary>
		/// Similar to the GetListFromQuery method, but gets only the first entity found in the database.
		///</summary>
		public static KbArticleEntity GetItemFromQuery(string query, params SqlParameter[] parameters)
		{
			// The switch has no default case, so for an unrecognized type the list stays empty and
			// the method returns null instead of querying.
			List<KbArticleEntity> loadedVals = new List<KbArticleEntity>();
			using (new DataLayerImpersonate())
			{
				switch (DataLayerGenerator_Settings.type)
				{
					case DataLayerGenerator_DatabaseType.SqlServer:
						loadedVals = GetListFromQuery_SQL(query, new string[0], parameters);
						break;
					case DataLayerGenerator_DatabaseType.MySQLDirect:
						loadedVals = GetListFromQuery_MySQLDirect(query, new string[0], parameters);
						break;
				}
			}

			// The whole result is still materialized. Only the first entity is returned, so
			// callers should narrow or order the query when several rows can match.
			if (loadedVals.Count == 0) return null;
			return loadedVals[0];
		}

		/// <summary>
		///		Gets all KbArticleEntity instances from the database and returns a List of KbArticleEntity entities
		/// </summary>
		public static List<KbArticleEntity> GetAll()
		{
			return GetAll(null);
		}
		
		/// <summary>
		/// orderby is appended raw after "order by", so it is SQL text and not a parameter. Null or
		/// empty omits the clause, leaving row order to the database.
		/// </summary>
		public static List<KbArticleEntity> GetAll(string orderby)
		{
			string stmt = "";
			if (!String.IsNullOrEmpty(orderby))
			{
				stmt = @" order by "+orderby;
			}
			return GetListFromQuery("select * from " + TableName + stmt);
		}

		/// <summary>
		/// Keyed by KbArticleID. Assigning through the indexer means a repeated key would keep the
		/// last entity read instead of throwing.
		/// </summary>
		public static Dictionary<int, KbArticleEntity> GetDictionary()
		{
			Dictionary<int, KbArticleEntity> ht = new Dictionary<int, KbArticleEntity>();
			List<KbArticleEntity> values = GetAll();
			foreach (KbArticleEntity val in values)
			{
				ht[val.KbArticleID] =val;
			}
			return ht;
		}

		/// <summary>
		/// Performs a query with pagesize and pageindex limits.
		/// </summary>
		/// <param name="pageindex">Page number to retrieve, starting with page 0</param>
		/// <param name="pagesize">Number of rows per page to retrieve</param>
		/// <param name="select">Fields to select</param>
		/// <param name="from">FROM clause of query (required)</param>
		/// <param name="orderby">ORDER BY clause (if blank, an exception will be thrown)</param>
		/// <param name="where">Criteria for WHERE clause (optional)</param>
		/// <param name="totalItems">Returns an output parameter with the total number of records available. Share this with the number of items per page and you can calculate the number of pages for the query.</param>
		/// <param name="parms">SqlParameter list to use in the prepared statement, so you can avoid SQL injection attacks on your query. Pass null or no parameters to avoid using them.</param>
		/// <returns>A List of KbArticleEntity entities. Will return an empty list (count 0) if no data is found</returns>
		public static List<KbArticleEntity> GetListByPage(int pageindex, int pagesize, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// Converts the page to a row offset. For example, page 2 with a size of 10 skips 20
			// rows and takes 10, that is rows 20 to 29 counting from zero.
			return GetListByRange(pageindex * pagesize, pagesize, select, from, orderby, where, out totalItems, parms);
		}

		/// <summary>
		/// Performs a query with a range of rows (rows equal "skiprows" and "rows" parameters are returned).
		/// </summary>
		/// <param name="skip">Number of rows to skip before starting data retrieval (row offset)</param>
		/// <param name="take">Number of rows to retrieve</param>
		/// <param name="select">Fields to select</param>
		/// <param name="from">FROM clause of query (required)</param>
		/// <param name="orderby">ORDER BY clause (if blank, an exception will be thrown)</param>
		/// <param name="where">Criteria for WHERE clause (optional)</param>
		/// <param name="totalItems">Returns an output parameter with the total number of records available. Share this with the number of items per page and you can calculate the number of pages for the query.</param>
		/// <param name="parms">SqlParameter list to use in the prepared statement, so you can avoid SQL injection attacks on your query. Pass null or no parameters to avoid using them.</param>
		/// <returns>A List of KbArticleEntity entities. Will return an empty list (count 0) if no data is found</returns>
		public static List<KbArticleEntity> GetListByRange(int skip, int take, string select, string from, string orderby, string where, out int totalItems, params SqlParameter[] parms)
		{
			// totalItems is set to 0 first, so it has a value on every return path. The
			// missing-orderby check throws before any query runs.
			totalItems = 0;
			if (String.IsNullOrEmpty(orderby)) throw new ArgumentException("orderby is required");

			// Copies the caller's parameters, or none when parms is null. The same array is then
			// used for the count query and the data query.
			List<SqlParameter> paramList = new List<SqlParameter>(parms ?? new SqlParameter[0]);

			System.Text.StringBuilder query = new System.Text.StringBuilder();
			// Build query with 'request' data range included
			query.AppendFormat("select {1} from {0} ", from, select);
			// select, from, where and orderby are inserted as raw SQL text. Only values supplied
			// in parms are sent as parameters.
			if (!String.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
			// DataLayerShortcut builds the database-specific ranged form of the query from the
			// base query, ordering and range. The existing comment notes that an empty result
			// means the conversion is unsupported.
			string modded = DataLayerShortcut.ConvertToRangedQuery(query.ToString(), orderby, skip, take);
			// Query will be null if the conversion isn't supported/implemented
			if (!String.IsNullOrEmpty(modded))
			{
				query.Length = 0; // clear
				// The count uses the same from and where clauses as the data query, so totalItems
				// counts every matching row, not just the returned page.
				query.AppendFormat("select count(*) as num from {0} ", from);
				if (!String.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
				totalItems = DataLayerShortcut.ExecuteScalar(query.ToString(), paramList.ToArray());
				return GetListFromQuery(modded, paramList.ToArray());
			}
			else //ranged query not supported; page in memory
			{
                query.Length = 0; // clear
				query.AppendFormat("select {1} from {0} ", from, select);
				if (!String.IsNullOrEmpty(where)) query.AppendFormat("where {0} ", where);
				if (!String.IsNullOrEmpty(orderby)) query.AppendFormat("order by {0} ", orderby);
				// Fallback that loads every matching row in the given order and slices the range
				// in memory. For example, with 25 rows, skip 20 and take 10, itemCount is min(10,
				// 5) = 5, so rows 20 to 24 are returned and totalItems is 25.
				List<KbArticleEntity> retList = new List<KbArticleEntity>(GetListFromQuery(query.ToString(), paramList.ToArray()));
				int startIndex = skip;
				// When skip is at or past the end, an empty list is returned before totalItems is
				// assigned, so the caller sees 0 there. A negative skip passes this check and
				// GetRange throws ArgumentOutOfRangeException.
				if (startIndex >= retList.Count) return new List<KbArticleEntity>();
				int itemCount = Math.Min(take, retList.Count - startIndex);
				List<KbArticleEntity> retVal = new List<KbArticleEntity>();
				retVal.AddRange(retList.GetRange(startIndex, itemCount));
				totalItems = retList.Count;
				return retVal;
			}
		}
		#endregion
		#region "GetBy methods for all columns"
		///<summary>
		///	Loads a list of KbArticleEntity entities, based on the KbCategoryID.
		///</summary>
		///<returns>
		///	A list of KbArticleEntity entity instances
		///</returns>
		public static List<KbArticleEntity> GetByKbCategoryID(int KbCategoryID_In)
		{
			// The key is matched with plain equality. Save stores a KbCategoryID of 0 as NULL, so
			// passing 0 finds none of those rows.
			return GetListFromQuery("select * from " + TableName + " where KbCategoryID = @id", new SqlParameter("@id", KbCategoryID_In));
		}
		///<summary>
		///	Loads a list of KbArticleEntity entities, based on the KbCategoryID. Presents a parameter
		///  that lets you choose the sort order for the returned list.
		///</summary>
		///<returns>
		///	A list of KbArticleEntity entity instances
		///</returns>
		public static List<KbArticleEntity> GetByKbCategoryID(int KbCategoryID_In, string orderBy)
		{
			// orderBy is appended raw and, unlike GetAll, is not checked. It must be valid,
			// non-empty SQL ordering text, or the query text becomes invalid.
			return GetListFromQuery("select * from " + TableName + " where KbCategoryID = @id order by " + orderBy, new SqlParameter("@id", KbCategoryID_In));
		}
		///<summary>
		///	Loads a list of KbArticleEntity entities, based on the LanguageID.
		///</summary>
		///<returns>
		///	A list of KbArticleEntity entity instances
		///</returns>
		public static List<KbArticleEntity> GetByLanguageID(int LanguageID_In)
		{
			// As with categories, Save stores a LanguageID of 0 as NULL, and equality with 0 does
			// not match NULL, so such rows are not returned.
			return GetListFromQuery("select * from " + TableName + " where LanguageID = @id", new SqlParameter("@id", LanguageID_In));
		}
		///<summary>
		///	Loads a list of KbArticleEntity entities, based on the LanguageID. Presents a parameter
		///  that lets you choose the sort order for the returned list.
		///</summary>
		///<returns>
		///	A list of KbArticleEntity entity instances
		///</returns>
		public static List<KbArticleEntity> GetByLanguageID(int LanguageID_In, string orderBy)
		{
			// orderBy is concatenated as SQL text without any check, so it must be a valid,
			// non-empty ordering clause.
			return GetListFromQuery("select * from " + TableName + " where LanguageID = @id order by " + orderBy, new SqlParameter("@id", LanguageID_In));
		}
		#endregion
	}
	// end of class
}
// end of namespace
