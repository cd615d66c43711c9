/*
 * Extends the news item entity with display helpers, audit lookups and write operations. The
 * CreatedBy, ModifiedBy, ReviewedBy and date properties each read the most recent matching event
 * from NewsEventLogEntity and then resolve the acting user through UserCache, so every access
 * costs a lookup. The write methods persist the change and then clear NewsItemCache so the next
 * read reloads it. Save(int), MarkReviewed and MarkDeleted also record the events that the audit
 * properties later read. CompareTo orders items by draft state and event date.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using BridaNix.Data.Caching;
using BridaNix.Data.Interfaces;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BridaNix.Data
{
    // __LLBLGENPRO_USER_CODE_REGION_START AdditionalNamespaces
    // __LLBLGENPRO_USER_CODE_REGION_END
    /// <summary>Entity class which represents the entity 'NewsItem'.<br/><br/></summary>
	[Serializable]
    public class NewsItemEntity : NewsItemEntityBase, IComparable<NewsItemEntity>
	{
		// __LLBLGENPRO_USER_CODE_REGION_START PrivateMembers
		// __LLBLGENPRO_USER_CODE_REGION_END

		/// <summary> Initializes a new instance of the <see cref="NewsItemEntity"/> class.</summary>
		/// <remarks>For framework usage.</remarks>
		public NewsItemEntity():base()
		{
			// __LLBLGENPRO_USER_CODE_REGION_START DefaultConstructor
            this.DisplayInAllBrands = true;
			// __LLBLGENPRO_USER_CODE_REGION_END
		}
		
		// __LLBLGENPRO_USER_CODE_REGION_START CustomMethods
		public string LanguageDisplayName
		{
			get
			{
				LanguageEntity lang = LanguageCache.Get(LanguageID);
                return lang.DisplayName;
			}
		}

		/// <summary>
		/// Yields an image file name for list displays, or an empty string when the item is public.
		/// </summary>
		public string PrivacyImage
		{
			get
			{
				if (!this.IsPrivate)
					return string.Empty;
				return "private.gif";
			}
		}
		
		/// <summary>
		/// Always yields a file name: the draft icon for drafts and the plain article icon
		/// otherwise.
		/// </summary>
		public string DraftImage
		{
			get
			{
				if (!this.IsDraft)
					return "article.gif";
				return "articledraft.gif";
			}
		}

		public string ReviewImage
		{
			get
			{
				if(!this.IsFlaggedForReview)
					return string.Empty;
				return "MajorReview.gif";
			}
		}

		public bool IsNew
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Forwards to NewsItemEntityBase.Delete without clearing NewsItemCache; PurgeFromDatabase
        /// wraps this call and clears the cache.
        /// </summary>
        public static void Delete(int newsItemId)
        {
            NewsItemEntityBase.Delete(newsItemId);
        }

        public string CreatedBy
        {
            get
            {
                var eventLog
                    = NewsEventLogEntity.GetMostRecentEventByCannedReplyID(this.NewsItemID, EventTypeEntity.EventTypes.News_Created);
                if (eventLog == null)
                    return string.Empty;

                // Events recorded by the queue user are shown as the system rather than looked up
                // as a person.
                if (eventLog.UserIDTakingAction == UserEntity.User_Queue)
                    return GlobalStrings.System;

                UserEntity user
                    = UserCache.GetByUserID(eventLog.UserIDTakingAction);
                // A user missing from UserCache yields an empty name rather than an exception.
                if (user == null)
                    return string.Empty;

                return user.DisplayName;
            }
        }
        
        public string ModifiedBy
        {
            get
            {
                var eventLog
                    = NewsEventLogEntity.GetMostRecentEventByCannedReplyID(this.NewsItemID, EventTypeEntity.EventTypes.News_Modified);
                // An item that was never modified reports its creator, so a new item shows the
                // same name for both.
                if (eventLog == null)
                    return this.CreatedBy;
                
                if (eventLog.UserIDTakingAction == UserEntity.User_Queue)
                    return GlobalStrings.System;

                UserEntity user
                    = UserCache.GetByUserID(eventLog.UserIDTakingAction);
                if (user == null)
                    return string.Empty;

                return user.DisplayName;
            }
        }

        /// <summary>
        /// Unlike CreatedBy and ModifiedBy, the queue user gets no special text here; its ID goes
        /// straight to UserCache.
        /// </summary>
        public string ReviewedBy
        {
            get
            {
                var eventLog
                    = NewsEventLogEntity.GetMostRecentEventByCannedReplyID(this.NewsItemID, EventTypeEntity.EventTypes.News_Reviewed);
                if (eventLog == null)
                    return string.Empty;

                UserEntity user
                    = UserCache.GetByUserID(eventLog.UserIDTakingAction);
                if (user == null)
                    return string.Empty;

                return user.DisplayName;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue both when no review event exists and when the reviewing user
        /// is not in UserCache, so MinValue covers both cases.
        /// </summary>
        public DateTime DateLastReviewedUTC
        {
            get
            {
                var eventLog
                    = NewsEventLogEntity.GetMostRecentEventByCannedReplyID(this.NewsItemID, EventTypeEntity.EventTypes.News_Reviewed);
                if (eventLog == null)
                    return DateTime.MinValue;

                UserEntity user
                    = UserCache.GetByUserID(eventLog.UserIDTakingAction);
                if (user == null)
                    return DateTime.MinValue;

                return eventLog.EventDateUTC;
            }
        }

        public DateTime DateCreatedUTC
        {
            get
            {
                var eventLog
                    = NewsEventLogEntity.GetMostRecentEventByCannedReplyID(this.NewsItemID, EventTypeEntity.EventTypes.News_Created);
                if (eventLog == null)
                    return DateTime.MinValue;

                UserEntity user
                    = UserCache.GetByUserID(eventLog.UserIDTakingAction);
                if (user == null)
                    return DateTime.MinValue;

                return eventLog.EventDateUTC;
            }
        }

        /// <summary>
        /// Unlike ModifiedBy, there is no fallback to the creation event, so an item that was never
        /// modified returns DateTime.MinValue.
        /// </summary>
        public DateTime DateModifiedUTC
        {
            get
            {
                var eventLog
                    = NewsEventLogEntity.GetMostRecentEventByCannedReplyID(this.NewsItemID, EventTypeEntity.EventTypes.News_Modified);
                if (eventLog == null)
                    return DateTime.MinValue;

                UserEntity user
                    = UserCache.GetByUserID(eventLog.UserIDTakingAction);
                if (user == null)
                    return DateTime.MinValue;

                return eventLog.EventDateUTC;
            }
        }

        /// <summary>
        /// Drafts sort after non-drafts. Within the same draft state, the later EventDateUTC comes
        /// first because the date comparison is negated. Example: for two non-drafts dated day 5
        /// and day 1, the day 5 item against the day 1 item gives -1 * 1 = -1, so it precedes.
        /// </summary>
        public int CompareTo(NewsItemEntity other)
        {
            if (this.IsDraft && !other.IsDraft)
                return 1;
            if (!this.IsDraft && other.IsDraft)
                return -1;
            return -1 * this.EventDateUTC.CompareTo(other.EventDateUTC);
        }
		// __LLBLGENPRO_USER_CODE_REGION_END

		#region Included Code

		/// <summary> Saves the entity.</summary>
		public void Save(int SavingUser)
		{
			// Captured before Save() so the events logged below reflect whether this call stored
			// the item for the first time; an ID of 0 means it was never stored.
			bool isNew = (NewsItemID == 0);
			// A review flag is logged only for an existing item whose IsFlaggedForReview was
			// changed and is now true; new items get only the creation event.
			bool flaggedForReview = changeFlag_IsFlaggedForReview && !isNew && IsFlaggedForReview;

			// A GUID is assigned on the first save that finds it empty and is kept on later saves.
			if(this.NewsItemGuid == Guid.Empty)
				this.NewsItemGuid = Guid.NewGuid();

			Save();
			// Cleared after the row is written so the next read reloads the change.
			NewsItemCache.Clear();

			if(isNew)
			{
				// Uses NewsItemID as it stands after Save(), so the creation event refers to the
				// stored row.
				NewsEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.News_Created, NewsItemID, SavingUser);
			}
			else
			{
				NewsEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.News_Modified, NewsItemID, SavingUser);
				if (flaggedForReview)
					NewsEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.News_FlaggedForReview, NewsItemID, SavingUser);
			}
		}

		/// <summary>
		/// Clears the review flag, saves, and logs a News_Reviewed event that ReviewedBy and
		/// DateLastReviewedUTC read later.
		/// </summary>
		public void MarkReviewed(UserEntity SavingUser)
		{
			IsFlaggedForReview = false;
			Save();
			NewsItemCache.Clear();
			NewsEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.News_Reviewed, NewsItemID, SavingUser.UserID);
		}

		/// <summary>
		/// Soft delete: sets IsDeleted instead of removing the row, and logs an event only when
		/// deleting, not when restoring through this method.
		/// </summary>
		public void MarkDeleted(UserEntity SavingUser, bool Deleted)
		{
			IsDeleted = Deleted;
			Save();
			NewsItemCache.Clear();
			if(Deleted)
				NewsEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.News_Deleted, NewsItemID, SavingUser.UserID);
		}

		/// <summary>
		/// Clears IsDeleted with a direct update by ID without loading the entity, then clears the
		/// cache.
		/// </summary>
		public static void Undelete(UserEntity SavingUser, int id)
		{
			DataLayerShortcut.ExecuteNonQuery("update " + NewsItemEntityBase.TableName + " set IsDeleted = 0 where NewsItemID=@id", new SqlParameter("@id",id));
			NewsItemCache.Clear();
		}

		/// <summary>
		/// Removes the row for good, unlike MarkDeleted, and then clears the cache.
		/// </summary>
		public static void PurgeFromDatabase(int newsItemID)
		{
			NewsItemEntity.Delete(newsItemID);
			NewsItemCache.Clear();
		}

		public static List<NewsItemEntity> GetBrandedNewsItemsNotDisplayInAllBrands(BrandEntity brand)
		{
			// The test on b.BrandID keeps only items linked to this brand through the link table,
			// and DisplayInAllBrands = 0 drops items already shown in every brand.
			string query = string.Format(
				@"select ni.* from {0} ni
					left outer join {1} nib on ni.newsitemid = nib.newsitemid
					left outer join {2} b on nib.brandid = b.brandid
					where b.BrandID = @brandId and ni.DisplayInAllBrands = 0",
				NewsItemEntityBase.TableName, NewsItemBrandEntityBase.TableName, BrandEntityBase.TableName);
			return NewsItemEntityBase.GetListFromQuery(query, new SqlParameter("@brandId", brand.BrandID));
			
		}
		#endregion	
	}
}
