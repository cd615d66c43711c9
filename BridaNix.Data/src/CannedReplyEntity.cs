/*
 * Records a canned reply's lifecycle: Save, MarkReviewed and MarkDeleted each call the inherited
 * base.Save and then log an event through CannedReplyEventLogEntity. CreatedBy, ModifiedBy and
 * ReviewedBy query those events to name the acting user. Undelete and PurgeFromDatabase act by ID
 * and log nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
	[System.Serializable]
    public class CannedReplyEntity : CannedReplyEntityBase
    {
        public string CreatedBy
        {
            get
            {
                // Queries the event log on every read. It returns empty when there is no creation
                // event or no cached user, and the system label for the queue user.
                var cannedRepResult = CannedReplyEventLogEntity.GetMostRecentEventByCannedReplyID(CannedReplyID, EventTypeEntity.EventTypes.CannedReply_Created);
                if (cannedRepResult == null) return "";

                if (cannedRepResult.UserIDTakingAction == UserEntity.User_Queue) return GlobalStrings.System;

                var user = UserCache.GetByUserID(cannedRepResult.UserIDTakingAction);

                return (user != null) ? user.DisplayName : "";
            }
        }

        public string ModifiedBy
        {
            get
            {
                var cannedRepResult = CannedReplyEventLogEntity.GetMostRecentEventByCannedReplyID(CannedReplyID, EventTypeEntity.EventTypes.CannedReply_Modified);
                // A reply that was never modified reports its creator instead.
                if (cannedRepResult == null) return CreatedBy;

                if (cannedRepResult.UserIDTakingAction == UserEntity.User_Queue) return GlobalStrings.System;

                var user = UserCache.GetByUserID(cannedRepResult.UserIDTakingAction);
                
                return (user != null) ? user.DisplayName : "";
            }
        }

        public string ReviewedBy
        {
            get
            {
                var cannedRepResult = CannedReplyEventLogEntity.GetMostRecentEventByCannedReplyID(CannedReplyID, EventTypeEntity.EventTypes.CannedReply_Reviewed);
                if (cannedRepResult == null) return "";

                // The queue user is looked up in UserCache like any other ID, with no system
                // label.
                var user = UserCache.GetByUserID(cannedRepResult.UserIDTakingAction);
                return (user != null) ? user.DisplayName : "";
            }
        }

        public void Save(int savingUserId)
        {
            // Both flags are taken before base.Save, so they describe the record as loaded.
            // FlaggedForReview is logged only for an existing reply whose review flag changed and
            // is now set.
            var isNew = (CannedReplyID == 0);
            var markedForReview = changeFlag_IsFlaggedForReview && !isNew && IsFlaggedForReview;

            var now = DateTimeProxy.UtcNow;
            // Only unset dates (DateTime.MinValue) are filled. A new reply gets one timestamp in
            // all three, and existing values are kept.
            if (DateCreatedUTC == DateTime.MinValue)
                DateCreatedUTC = now;

            if (DateModifiedUTC == DateTime.MinValue)
                DateModifiedUTC = now;

            if (DateLastReviewedUTC == DateTime.MinValue)
                DateLastReviewedUTC = now;

            base.Save();

            // A new reply logs only Created, while an existing one logs Modified and possibly
            // FlaggedForReview.
            if (isNew)
                CannedReplyEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.CannedReply_Created, CannedReplyID, savingUserId);
            else
            {
                CannedReplyEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.CannedReply_Modified, CannedReplyID, savingUserId);
                if (markedForReview)
                    CannedReplyEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.CannedReply_FlaggedForReview, CannedReplyID, savingUserId);
            }
        }

        public void MarkReviewed(int savingUserId)
        {
            DateLastReviewedUTC = DateTimeProxy.UtcNow;
            IsFlaggedForReview = false;
            // Logs Reviewed but not Modified, so a review leaves ModifiedBy unchanged.
            base.Save();

            CannedReplyEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.CannedReply_Reviewed, CannedReplyID, savingUserId);
        }

        public void MarkDeleted(int savingUserId, bool newDeletedStatus)
        {
            IsDeleted = newDeletedStatus;
            base.Save();

            // Restoring with false saves the flag but writes no event.
            if (newDeletedStatus)
                CannedReplyEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.CannedReply_Deleted, CannedReplyID, savingUserId);
        }

        public static void PurgeFromDatabase(int cannedReplyId)
        {
            // Calls the inherited Delete, whereas MarkDeleted only sets IsDeleted.
            Delete(cannedReplyId);
        }

        public static void Undelete(int cannedReplyId)
        {
            // Clears IsDeleted with a direct parameterised update, so no event is logged and no
            // date changes.
            DataLayerShortcut.ExecuteNonQuery("update " + CannedReplyEntity.TableName + " set IsDeleted = 0 where CannedReplyID=@id", new SqlParameter[] { new SqlParameter("@id", cannedReplyId) });
        }

        public static List<CannedReplyEntity> GetAll()
        {
            return CannedReplyEntityBase.GetAll("Subject");
        }

        public static List<CannedReplyEntity> GetByUser(int userId, bool includeForDepartment)
        {
            var all = new List<CannedReplyEntity>();
            var departments = DepartmentCache.GetByUser(userId).Select(p => p.DepartmentID);
            foreach (var item in GetAll())
            {
                // For user 5, a reply with UserID 0 and DepartmentID 0 is always kept, and UserID
                // 5 is kept. A reply with UserID 0 and DepartmentID 3 is kept only when
                // includeForDepartment is true and the user is in department 3.
                if ((item.UserID == 0 && item.DepartmentID == 0) || item.UserID == userId)
                    all.Add(item);
                else if (includeForDepartment && departments.Contains(item.DepartmentID))
                    all.Add(item);
            }

            return new List<CannedReplyEntity>(all.OrderBy(p => p.Subject));
        }

        public bool IsStale(int staleDays)
        {
            // Zero disables staleness. With 30, a reply created 40 days ago and last reviewed 35
            // days ago is stale, but one reviewed 10 days ago is not.
            if (staleDays == 0) return false;
            var thresholdDate = DateTimeProxy.UtcNow.AddDays(-1 * staleDays);
            return DateLastReviewedUTC < thresholdDate && DateCreatedUTC < thresholdDate;
        }
    }
}
