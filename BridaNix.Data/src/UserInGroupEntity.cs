/*
 * Each row links one user to one group and stores a RecentTicketAssignments counter for that
 * membership. The counter goes up when a ticket is assigned and down on removal, never below zero.
 * It can also be rebuilt from TicketCountCache, where it is set to the user's active tickets in
 * the group. Name properties resolve the user through UserCache and show "-" when the user is not
 * cached. Save and every delete method here clear UserInGroupCache afterwards, so cached
 * memberships are reloaded after a change.
 */
using System;
using System.Data.SqlClient;
using BridaNix.Data.Caching;
using System.Collections.Generic;

namespace BridaNix.Data
{
    [Serializable()]
    public class UserInGroupEntity : UserInGroupEntityBase
    {
        /// <summary>
        /// Shows "-" when UserCache has no user for UserID; RealName below follows the same rule
        /// with DisplayName.
        /// </summary>
        public string UserName
        {
            get
            {
                UserEntity user = UserCache.GetByUserID(UserID);

                if (user != null)
                {
                    return user.UserName;
                }
                else
                {
                    return "-";
                }
            }
        }

        public string RealName
        {
            get
            {
                UserEntity user = UserCache.GetByUserID(UserID);

                if (user != null)
                {
                    return user.DisplayName;
                }
                else
                {
                    return "-";
                }
            }
        }

        /// <summary>
        /// Group admins get the red icon; all other members get the green one.
        /// </summary>
        public string SmallIcon
        {
            get
            {
                if (IsGroupAdmin)
                {
                    return "userRed.gif";
                }
                else
                {
                    return "userGreen.gif";
                }
            }
        }

        #region GetMethods

        /// <summary>
        /// Reads straight from the table, not from UserInGroupCache.
        /// </summary>
        public static new List<UserInGroupEntity> GetByGroupID(int groupId_in)
        {
            return GetListFromQuery("select * from " + TableName + " where GroupID = @gid",
                                    new SqlParameter[] { new SqlParameter("@gid", groupId_in) });
        }

        public static UserInGroupEntity GetByGroupAndUserID(int groupID_in, int UserID_In)
        {
            return GetItemFromQuery("select * from " + TableName + " where UserID = @id and GroupID = @gid", new SqlParameter[] { new SqlParameter("@id", UserID_In), new SqlParameter("@gid", groupID_in) });
        }
        #endregion

        #region Ticket Assignment Counting Methods

        /// <summary>
        /// Does nothing when the user has no membership in the group; otherwise stamps the
        /// assignment time and adds one to the counter.
        /// </summary>
        public static void CountTicketAssigned(int groupID, int userID)
        {
            UserInGroupEntity ugr = GetByGroupAndUserID(groupID, userID);
            if (ugr == null)
                return;

            ugr.DateLastTicketAssignedUTC = System.DateTime.UtcNow;
            ugr.RecentTicketAssignments++;
            ugr.Save();
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// The counter stops at zero: a membership already at 0 is not saved, though the cache is
        /// still cleared.
        /// </summary>
        public static void CountTicketRemoved(int groupID, int userID)
        {
            UserInGroupEntity ugr = GetByGroupAndUserID(groupID, userID);
            if (ugr == null)
                return;

            if(ugr.RecentTicketAssignments > 0)
            {
                ugr.RecentTicketAssignments--;
                ugr.Save();
            }
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Every member of the group is reset to 0 and then given ActiveTickets from the cache item
        /// that matches both the group and their user ID. For example, a member with a matching
        /// item of 3 ends at 3, and a member without one ends at 0. If several items match, the
        /// last one wins. Each membership is saved even when its value is unchanged.
        /// </summary>
        public static void RecalculateTicketAssignmentCounts(int groupID)
        {
            List<TicketCountCacheItem> tickets = TicketCountCache.Instance.GetByGroup(groupID);
            List<UserInGroupEntity> ugs = UserInGroupCache.GetByGroupID(groupID);

            foreach (UserInGroupEntity ugr in ugs)
            {
                ugr.RecentTicketAssignments = 0;

                foreach (TicketCountCacheItem itm in tickets)
                {
                    if (itm.GroupID == groupID && itm.UserID == ugr.UserID)
                    {
                        ugr.RecentTicketAssignments = itm.ActiveTickets;
                    }
                }

                ugr.Save();
            }

            UserInGroupCache.Clear();
        }

        #endregion

        public static List<UserInGroupEntity> ActiveChatAgents()
        {
            // Ordered by GroupID; a user active in several groups appears once per group.
            // ActiveTicketAgents below does the same for the ticket flag.
            return GetListFromQuery("select * from " + TableName + " where IsActiveForChats = 1 order by GroupID",
                                    new SqlParameter[] { });
        }

        public static List<UserInGroupEntity> ActiveTicketAgents()
        {
            return GetListFromQuery("select * from " + TableName + " where IsActiveForTickets = 1 order by GroupID",
                                    new SqlParameter[] { });
        }


        /// <summary>
        /// Save this instance
        /// </summary>
        public new void Save()
        {
            base.Save();
            // Cleared after the write so later cache reads pick up the changed row.
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Delete a relationship
        /// </summary>
        public static new void DeleteRelation(int groupID, int userID)
        {
            // Removes the single membership row and then drops the cached memberships.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where GroupID = @groupid and UserID = @userid", new SqlParameter[] { new SqlParameter("@groupid", groupID), new SqlParameter("@userID", userID) });
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Delete all relations of a group
        /// </summary>
        public static new void DeleteRelationByGroup(int groupID)
        {
            // Removes every membership of the group in one statement; the next helper does the
            // same for one user.
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where GroupID = @groupid", new SqlParameter[] { new SqlParameter("@groupid", groupID) });
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Delete all relations of a user
        /// </summary>
        public static new void DeleteRelationByUser(int UserID)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where UserID = @userid", new SqlParameter[] { new SqlParameter("@userID", UserID) });
            UserInGroupCache.Clear();
        }
    }
}
