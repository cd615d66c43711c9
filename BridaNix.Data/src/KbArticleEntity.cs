using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data.Caching;
using System.Data.SqlClient;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
	#region KBArticleEntity...
	[Serializable]
	public class KbArticleEntity : KbArticleEntityBase
	{
		#region Constructors...
		/// <summary>
		/// Default constructor
		/// </summary>
		public KbArticleEntity()
			: base()
		{
            // New articles show in every brand by default. GetAllByBrand includes such articles
            // even without a brand link row.
            DisplayInAllBrands = true;
		}

        #endregion
        #region Convenient Helpers...
        /// <summary>
        /// Convenience property that returns the display name of the article's language
        /// </summary>
        public string LanguageDisplayName
        {
            get
            {
                var language = LanguageCache.Get(this.LanguageID);
                return language.DisplayName;
            }
        }

        /// <summary>
        /// Returns the name of the person who created this article
        /// </summary>
        public string CreatedBy
        {
            get
            {
                var log = KbEventLogEntity.GetMostRecentEventByKbArticleID(this.KbArticleID, EventTypeEntity.EventTypes.KbArticle_Created);
                if (log == null)
                    return "";
                // Actions taken under the queue user show the system name rather than a user
                // lookup.
                if (log.UserIDTakingAction == UserEntity.User_Queue)
                    return GlobalStrings.System;

                var user = UserCache.GetByUserID(log.UserIDTakingAction);
                if (user == null)
                    return "";
                else
                    return user.DisplayName;
            }
        }

        /// <summary>
        /// Returns the name of the person who modified this article, or if the article has not been updated since its creation, the name of the creator.
        /// </summary>
        public string ModifiedBy
        {
            get
            {
                var log = KbEventLogEntity.GetMostRecentEventByKbArticleID(this.KbArticleID, EventTypeEntity.EventTypes.KbArticle_Modified);
                // With no Modified entry, the creator's name is shown instead.
                if (log == null)
                    return this.CreatedBy;
                if (log.UserIDTakingAction == UserEntity.User_Queue)
                    return GlobalStrings.System;

                var user = UserCache.GetByUserID(log.UserIDTakingAction);
                if (user == null)
                    return "";
                else
                    return user.DisplayName;
            }
        }

        /// <summary>
        /// Returns the name of the person who last reviewed this article
        /// </summary>
        public string ReviewedBy
        {
            get
            {
                var log = KbEventLogEntity.GetMostRecentEventByKbArticleID(this.KbArticleID, EventTypeEntity.EventTypes.KbArticle_Reviewed);
                if (log == null)
                    return "";

                var user = UserCache.GetByUserID(log.UserIDTakingAction);
                if (user == null)
                    return "";
                else
                    return user.DisplayName;
            }
        }

        #endregion

		#region Persistence Methods...
		#region SAVE...
		/// <summary>
		/// Marking it as an error makes any call to the parameterless Save fail to compile, so
		/// callers must pass the saving user.
		/// </summary>
		[Obsolete("Use Save(UserEntity SavingUser)", true)]
		new public void Save()
		{
		}

		/// <summary>
		/// Saves the latest incarnation of the object to the database
		/// </summary>
		public void Save(int SavingUser)
		{
            // These values are taken before base.Save, so the log and event steps below see the
            // state as it was when Save was called.
            bool isNew = (this.KbArticleID == 0);

            // A review-flag change counts as "now needs review" only for an existing article. A
            // new article saved already flagged stores no FlaggedForReview log entry and fires no
            // flag event.
            bool statusChangedToNeedsReview = this.changeFlag_IsFlaggedForReview && !isNew && this.IsFlaggedForReview;

            // A change to body, keywords or subject clears IsIndexed so the indexer picks the
            // article up again. Changes to the summary, flags or category leave the index state
            // alone.
            bool significantDataChanged = this.changeFlag_Body || this.changeFlag_OtherKeywords || this.changeFlag_Subject;

            bool articleDeleted = this.changeFlag_IsDeleted && this.IsDeleted;

            bool statusChangedToDoesNotNeedReview = this.changeFlag_IsFlaggedForReview && !isNew && !this.IsFlaggedForReview;

            bool statusChangePerformedForSubjectOrBodyChanges = this.changeFlag_Body || this.changeFlag_Subject;

            DateTime nowUTC = DateTimeProxy.UtcNow;
            // Only unset dates are filled in, so a new article starts with created, modified and
            // last-reviewed all equal to now. It therefore cannot count as stale until the stale
            // period has passed since creation. Later saves do not move DateModifiedUTC here.
            if (this.DateCreatedUTC == DateTime.MinValue)
                this.DateCreatedUTC = nowUTC;
            if (this.DateModifiedUTC == DateTime.MinValue)
                this.DateModifiedUTC = nowUTC;
            if (this.DateLastReviewedUTC == DateTime.MinValue)
                this.DateLastReviewedUTC = nowUTC;

			if (significantDataChanged)
				this.IsIndexed = false;


            // Save object
			base.Save();

            // Clear cache
            KBArticleCache.Clear();

            // Log event
            if (isNew)
                KbEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.KbArticle_Created, this.KbArticleID, SavingUser);
            else
            {
                KbEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.KbArticle_Modified, this.KbArticleID, SavingUser);
                if (statusChangedToNeedsReview)
                    KbEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.KbArticle_FlaggedForReview, this.KbArticleID, SavingUser);
            }

            // Fire events
            try
            {
                // Argument building sits inside the try, so a failure while gathering arguments,
                // such as the category lookup, is swallowed along with event errors.
                List<EvbeDex.Events.EventArgument> arguments = this.GetStandardEventSystemArguments(SavingUser);
                // Created and Modified are exclusive. Modified fires only for subject or body
                // changes, although a Modified log entry is stored on every save of an existing
                // article. Deleted and review events can fire alongside either one.
                if (isNew)
                    Events.EventRoot.FireEvent(KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_Created, "", arguments);
                else if (statusChangePerformedForSubjectOrBodyChanges)
                    Events.EventRoot.FireEvent(KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_Modified, "", arguments);
                if (articleDeleted)
                    Events.EventRoot.FireEvent(KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_Deleted, "", arguments);
                if (statusChangedToNeedsReview)
                    Events.EventRoot.FireEvent(this.KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_FlaggedForReview, this.IsFlaggedForReview.ToString(), arguments);
                // Clearing the flag through Save fires MarkedAsReviewed but leaves
                // DateLastReviewedUTC unchanged and stores no Reviewed log entry, unlike
                // MarkReviewed.
                if (statusChangedToDoesNotNeedReview && !isNew)
                    Events.EventRoot.FireEvent(this.KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_MarkedAsReviewed, this.IsFlaggedForReview.ToString(), arguments);
            }
            catch
            {
                //Not allowed to break on errors that occur from invoking the events
            }
		}

        public List<EvbeDex.Events.EventArgument> GetStandardEventSystemArguments(int SavingUser)
        {
            return new List<EvbeDex.Events.EventArgument>(){
                new EvbeDex.Events.EventArgumentInt("agentid", SavingUser),
                new EvbeDex.Events.EventArgumentInt("kbfolderid", KbCategoryID),
                new EvbeDex.Events.EventArgumentString("kbtitle", Subject),
                new EvbeDex.Events.EventArgumentString("kbkeywords", OtherKeywords),
                new EvbeDex.Events.EventArgumentString("kbsummary", ShortSummary),
                new EvbeDex.Events.EventArgumentString("kbbody", Body),
                new EvbeDex.Events.EventArgumentBool("isdraft", IsDraft),
                new EvbeDex.Events.EventArgumentBool("isprivate", IsPrivate),
                new EvbeDex.Events.EventArgumentBool("needsreview", IsFlaggedForReview),
                new EvbeDex.Events.EventArgumentInt("kbarticleid", KbArticleID),
                new EvbeDex.Events.EventArgumentString("agent", SavingUser.ToString()),
                new EvbeDex.Events.EventArgumentString("kbfolder", KbCategoryEntityBase.Get(KbCategoryID).CategoryName)
            };
        }

        /// <summary>
        /// Marks an article as reviewed
        /// </summary>
        public void MarkReviewed(UserEntity SavingUser)
        {
            this.DateLastReviewedUTC = DateTimeProxy.UtcNow;
            this.IsFlaggedForReview = false;
            // The save happens before the log entry and the event, so listeners receive
            // IsFlaggedForReview as "False".
            base.Save();
            KBArticleCache.Clear();
            KbEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.KbArticle_Reviewed, this.KbArticleID, SavingUser.UserID);

            // Fire events
            List<EvbeDex.Events.EventArgument> arguments = this.GetStandardEventSystemArguments(SavingUser.UserID);
            Events.EventRoot.FireEvent(this.KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_MarkedAsReviewed, this.IsFlaggedForReview.ToString(), arguments);
        }

        public void MarkDeleted(UserEntity SavingUser, bool Deleted)
        {
            this.IsDeleted = Deleted;
            base.Save();
            KBArticleCache.Clear();

            // Restoring an article (Deleted false) saves it and clears the cache, but logs and
            // fires nothing.
            if (!Deleted)
                return;

            KbEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.KbArticle_Deleted, this.KbArticleID, SavingUser.UserID);

            // Fire events
            List<EvbeDex.Events.EventArgument> arguments = this.GetStandardEventSystemArguments(SavingUser.UserID);
            Events.EventRoot.FireEvent(this.KbArticleID, EvbeDex.Events.EvreRaEventTypes.KbArticle_Deleted, "", arguments);
        }
		#endregion

        #region DELETE...
        /// <summary>
        /// WARNING: This deletes the article permanently.  In most cases you should use the MarkDeleted() method 
        /// to mark this as an archived article so that you maintain a permanent history of action rather than
        /// completely removing this object.
        /// </summary>
        /// <param name="KbArticleID">Unique record id</param>
        public static void PurgeFromDatabase(int KbArticleID)
        {
            // This removes the row and clears the cache only; no log entry or event is recorded.
            Delete(KbArticleID);
            // Clear cache
            KBArticleCache.Clear();
        }
        #endregion

        #region RETRIEVAL...
        #region GetByStale()...
        /// <summary>
        /// Get all objects that are older than the specified number of days from the current UTC time
        /// </summary>
        /// <param name="StaleDays">Number of days</param>
        /// <param name="StaleSinceUTC">A date in UTC time that articles must have been created or last reviewed on or after.</param>
        /// <returns>List of objects</returns>
        public static List<KbArticleEntity> GetArticlesWithinStalePeriod(int StaleDays, DateTime? StaleSinceUTC)
        {
            int staleDays = StaleDays;
            // Capping the days keeps AddDays inside the DateTime range; 99999 days is about 274
            // years back from now.
            const int MaxValue = 99999;
            if (staleDays > MaxValue)
                staleDays = MaxValue;

            var nowUTC = DateTimeProxy.UtcNow;
            var threshold = nowUTC.AddDays(-1 * staleDays);

            // returns all articles where the creation date is older than the stale threshold days, and the last reviewed date is older than the stale threshold days.
            string strQuery = "select * from " + TableName + " where DateCreatedUTC < @dtstale  and DateLastReviewedUTC < @dtstale ";
            // The optional start date adds a lower bound, so both dates must fall in
            // [StaleSinceUTC, threshold). A start date after the threshold returns nothing.
            if (StaleSinceUTC.HasValue)
            {
                strQuery = strQuery + " and DateCreatedUTC >= @dtstalestart  and DateLastReviewedUTC >= @dtstalestart ";
                return GetListFromQuery(strQuery,
                    new SqlParameter("@dtstale", threshold),
                    new SqlParameter("@dtstalestart", StaleSinceUTC.Value)
                    );
            }
            else
            {
                return GetListFromQuery(strQuery,
                    new SqlParameter("@dtstale", threshold)
                    );
            }
        }
        #endregion

        #region GetAllNeedingReview()...
        /// <summary>
        /// Retrieves all non-deleted articles created before the cutoff that have never been reviewed or were last reviewed before the cutoff.
        /// </summary>
        /// <param name="lastreviewcutoff">The date to use as a cut off for when a document was last reviewed</param>
        /// <returns>List of KB Articles</returns>
        public static List<KbArticleEntity> GetAllNeedingReview(DateTime lastreviewcutoff)
        {
            // Rows that were never reviewed have a null date, which SQL Server sorts first, so
            // they head the list.
            return GetListFromQuery("select * from " + TableName + " where (DateLastReviewedUTC is null or DateLastReviewedUTC < @dt) and DateCreatedUTC < @dt and IsDeleted = 0 order by DateLastReviewedUTC",
                new SqlParameter("@dt", lastreviewcutoff)
                );
        }
        #endregion

        public bool IsStale(int StaleDays)
        {
            if (this.IsDeleted)
                return false;
            // Zero switches staleness off. Otherwise, with 30 days, an article is stale only when
            // both its creation and its last review are more than 30 days before now.
            if (StaleDays == 0)
                return false;

            DateTime threshold = DateTimeProxy.UtcNow.AddDays(-1 * StaleDays);
            return this.DateLastReviewedUTC < threshold && this.DateCreatedUTC < threshold;
        }

        #region GetAll()...
        /// <summary>
        /// This gets all articles regardless of whether or not they are private.  This is intended for agent use.
        /// </summary>
        public static List<KbArticleEntity> GetAll(bool includePrivate)
        {
            // Excluding private articles also excludes drafts.
            return GetListFromQuery(String.Format(@"select * from "
                + TableName + @" {0} order by Subject",
                includePrivate ? "" : "where IsPrivate=0 and IsDraft=0"
                ));
        }

        public static List<KbArticleEntity> GetAllByBrand(int CategoryID, bool includePrivate, int brandId)
        {
            String sql = String.Format(@"select * from {0} kba
						left outer join {1} kbab on kba.KbArticleID = kbab.KbArticleID
						where kba.KbCategoryID=@categoryid and (kbab.BrandID = {2} or kba.DisplayInAllBrands = 1) {3} order by Subject",
                TableName,
                KbArticleBrandEntityBase.TableName,
                brandId,
                includePrivate ? "" : "and IsPrivate=0 and IsDraft=0");
            return GetListFromQuery(sql,
                    new SqlParameter("@categoryid", CategoryID)
                    );
        }
        #endregion

        #region GetAllDrafts()...
        public static IEnumerable<KbArticleEntity> GetAllDrafts()
        {
            // Any non-zero IsDraft value counts as a draft.
            return GetListFromQuery(@"select * from "
                + TableName + @" where (IsDraft != 0 and IsDeleted = 0) order by Subject",
                    new SqlParameter[] {}
                    );
        }
        #endregion
        #endregion
        #endregion

        #region INDEXING...
        public static int CountOfUnindexedItems()
        {
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " where IsIndexed = 0");
        }

        public static int CountOfIndexedItems()
        {
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " where IsIndexed != 0");
        }

        /// <summary>
        /// This returns any articles which have not been indexed
        /// </summary>
        public static List<KbArticleEntity> GetNextUnindexed(int count)
        {
            // The query has no order, so which unindexed rows come back within the count limit is
            // not fixed.
            string strQuery = QueryTools.Limit("select * from " + TableName + " where IsIndexed = 0", count);
            return GetListFromQuery(strQuery
                );
        }
        #endregion

        #region CATEGORY-BRAND RELATIONSHIP...
        public static List<KbArticleEntity> GetBrandedKbArticlesNotDisplayInAllBrands(BrandEntity brand)
        {
            // Filtering on b.BrandID makes both outer joins act as inner joins. Only articles with
            // a link row to this brand that are not shown in all brands are returned.
            String sql = String.Format(@"select kb.* from {0} kb
								left outer join {1} kbab on kb.KbArticleID = kbab.KbArticleID
								left outer join {2} b on kbab.BrandID = b.BrandID
								where b.BrandID = @brandId and kb.DisplayInAllBrands = 0", TableName, KbArticleBrandEntityBase.TableName, BrandEntityBase.TableName);
            return GetListFromQuery(sql, new SqlParameter("@brandId", brand.BrandID));
        }
        #endregion
    }
    #endregion
}
