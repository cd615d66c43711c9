using System;
using BridaNix.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.Linq;


using BridaNix.Data.HelperClasses;

namespace BridaNix.Data
{
	[Serializable]
	public class ChatEntity : ChatEntityBase
	{
        /// <summary>
        /// The username of the customer user attached to this chat session
        /// </summary>
        public string CustomerUserName
        {
            get
            {
                // An unset customer (ID 0) or a user missing from the cache both give an empty
                // string, never null.
                string un = string.Empty;

                UserEntity u = null;
                if (CustomerUserID != 0)
                    u = BridaNix.Data.Caching.UserCache.GetByUserID(CustomerUserID);
                if (u != null)
                    un = u.UserName;

                return un;
            }
        }

        /// <summary>
        /// NEVER USE THIS.  Use the Save(int useractiontype) instead.
        /// </summary>
        [Obsolete("Use Save(int userDoingAction) instead", true)]
        new public void Save()
        {
        }


        public static void PurgeFromDatabase(int chatID)
        {
            // The count cache entry is removed before the row, so the cache never counts a chat
            // that is already gone.
            BridaNix.Data.Caching.ChatCountCache.Instance.RemoveChat(chatID);
            Delete(chatID);
        }

        /// <summary>
        /// Saves the changes made in this entity to the database and performs the customized action.
        /// </summary>
        /// <param name="userDoingAction">What user made the change.</param>
        public void Save(int userDoingAction,
                            InterfaceUsedTypes interfaceType)
        {
            // The end flag is read before base.Save(), because the event logic below still needs
            // to know what changed once the row is written.
            bool isEnding = changeFlag_DateEndedUTC;
            // A zero ChatID means the row has not been inserted yet; base.Save() assigns the ID,
            // so this must be captured first.
            bool isNew = ChatID == 0;
            // Only a change to true counts as a deletion, not clearing the flag.
            bool isDeleting = changeFlag_IsDeleted && IsDeleted;

            // Length is stored only when an end time is set, and is kept at least 1 so an ended
            // chat never shows zero seconds. For example, a start of 10:00:00.2 and an end of
            // 10:00:00.9 gives 0, which is stored as 1.
            if (isEnding && DateEndedUTC != DateTime.MinValue)
            {
                SessionLengthInSeconds = (int)((DateEndedUTC - DateStartedUTC).TotalSeconds);
                if (SessionLengthInSeconds < 1)
                    SessionLengthInSeconds = 1;
            }

            // Runs after the length is set so that it gets persisted, and before the cache and
            // events, which need the assigned ChatID.
            base.Save();

            //update the cache if nobody left
            if (0 == DateEndedUTC.CompareTo(DateTime.MinValue) && 
                IsDeleted == false)
            {
                // An open, undeleted chat is added or refreshed in the count cache. Any ended or
                // deleted chat is dropped from it, so every save keeps the cache in step.
                Caching.ChatCountCache.Instance.UpdateChat(ChatID, DepartmentID, GroupID, UserID);
            }
            else
            {
                Caching.ChatCountCache.Instance.RemoveChat(ChatID);
            }
            

            // A new chat logs only its start event, even if it was saved already ended or deleted.
            if (isNew)
            {
                ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_Started, this, userDoingAction, interfaceType);
                return;
            }

            // Ending and deleting in the same save logs both events, end first.
            if (isEnding && DateEndedUTC != DateTime.MinValue)
            {
                ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_Ended, this, userDoingAction, interfaceType);
            }
            if (isDeleting)
            {
                ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_Deleted, this, userDoingAction, interfaceType);
            }
        }

        /// <summary>
        /// Gets the entity by the chatnumber column
        /// </summary>
        /// <param name="chatNumber">The key</param>
        /// <returns>The entity, or null.</returns>
        public static ChatEntity GetFromNumber(string chatNumber)
        {
            List<ChatEntity> eList;
            // Only the first match is returned when several chats share a number.
            eList = GetListFromQuery("SELECT * FROM " + TableName + " WHERE ChatNumber = @chatNumber",
                new SqlParameter[] { new SqlParameter("@chatNumber", chatNumber) }
                );
            if (eList.Count > 0)
            {
                return eList[0];
            }
            return null;
        }

        /// <summary>
        /// Searches for records that match the chat number search string provided, could be the start	
        /// </summary>
        /// <param name="chatNumber">Search for records matching this string.</param>
        public static List<ChatEntity> SearchByNumber(string chatNumber)
        {
            List<ChatEntity> eList;
            // The same contains-search is written in each dialect's string concatenation syntax.
            // An empty search string matches every chat.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
                eList = GetListFromQuery("SELECT * FROM " + TableName + " WHERE ChatNumber like CONCAT('%', @cn, '%') ORDER BY DateStartedUTC DESC",
                    new SqlParameter[] { new SqlParameter("@cn", chatNumber) });
            else
                eList = GetListFromQuery("SELECT * FROM " + TableName + " WHERE ChatNumber like '%'+@cn+'%' ORDER BY DateStartedUTC DESC",
                    new SqlParameter[] { new SqlParameter("@cn", chatNumber) });
            return eList;
        }


        public static List<ChatEntity> GetAttachedToTicket(int ticketId)
        {
            // Only chats linked to the ticket through the link table are returned, newest first.
            string query = "SELECT C.* FROM "+TableName+" C INNER JOIN "+TicketLinkEntityBase.TableName+" TC ON C.ChatID = TC.ChatID WHERE TC.TicketID = @ticketId ORDER BY C.DateStartedUTC DESC";
            return GetListFromQuery(query, new SqlParameter("@ticketId", ticketId));
        }

        /// <summary>
        /// Gets a list of chat sessions that are still going.
        /// </summary>
        /// <returns>The list.</returns>
        public static List<ChatEntity> GetUnfinishedChats()
        {

            return GetListFromQuery("SELECT * FROM " + TableName + " WHERE DateEndedUTC IS NULL ORDER BY DateStartedUTC DESC");
        }

        public static int CountOfUnindexedItems()
        {
            // Only ended chats are counted as waiting for indexing, which matches
            // GetNextUnindexed.
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " where IsIndexed = 0 and DateEndedUTC is not null");
        }

        /// <summary>
        /// Gets finished chats that still need to be indexed in the search engine index
        /// </summary>
        /// <returns>Up to count chats that still need to be indexed.</returns>
        public static List<ChatEntity> GetNextUnindexed(int count)
        {
            string query = Utilities.QueryTools.Limit("select * from " + TableName + " where IsIndexed = 0 and DateEndedUTC is not null", count);
            return GetListFromQuery(query);
        }

        /// <summary>
        /// Gets a list of chat sessions whose start time is after the provided date.
        /// </summary>
        /// <param name="startDate">The time to compare to the start time by</param>
        /// <returns>The list.</returns>
        public static List<ChatEntity> GetRecent(DateTime startDate)
        {
            return GetListFromQuery("SELECT * FROM " + TableName + " WHERE DateStartedUTC > @dateCuttoff AND DateEndedUTC IS NOT NULL ORDER BY DateStartedUTC DESC",
                new SqlParameter("@dateCuttoff", startDate));
        }

        #region agents chat list page

        /// <summary>
        /// Gets a list of all ended chat sessions started by the specified user
        /// </summary>
        /// <param name="startDate">The time to compare to the start time by</param>
        /// <param name="UserID">the user to get chat sessions for</param>
        /// <returns>The list.</returns>
        public static List<ChatEntity> GetRecentByUser(DateTime startDate, int UserID)
        {
            return GetListFromQuery("SELECT * FROM " + TableName + " WHERE DateStartedUTC > @dateCuttoff AND DateEndedUTC IS NOT NULL AND UserID = @userid ORDER BY DateStartedUTC DESC",
                new SqlParameter("@userid", UserID), new SqlParameter("@dateCuttoff", startDate));
        }

        /// <summary>
        /// Gets a list of all active chat sessions started by the specified user
        /// </summary>
        /// <param name="userId">The internalkeyid of the user</param>
        /// <returns>The list.</returns>
        public static List<ChatEntity> GetActiveByUser(int userId)
        {
            return GetListFromQuery("SELECT * FROM "+TableName+" WHERE DateEndedUTC IS NULL AND UserID = @userid ORDER BY DateStartedUTC DESC",
                new SqlParameter("@userid", userId));
        }

        /// <summary>
        /// Removes any unfinished chats from the unassigned user.
        /// </summary>
        /// <param name="userId">The ID of the unassigned user</param>
        public static void UnassignActiveChatsByUser(int userId)
        {
            // Only open chats are released. Ended chats keep their agent for history.
            string query = string.Format("UPDATE {0} SET UserID = NULL WHERE UserID = @userid AND DateEndedUTC IS NULL", TableName);
            DataLayerShortcut.ExecuteNonQuery(query,
                new SqlParameter("@userid", userId));
        }

        /// <summary>
        /// Gets a list of chats, filtering according to the parameters
        /// </summary>
        /// <param name="runningUserID">The id of the user the page is running on behalf of.</param>
        /// <param name="userID">The id of the user we're listing them for.  This parameter is used in all of the views of this software, while the runningUserID is only used for the Search views.</param>
        /// <param name="startDate">date the list items must have come after</param>
        /// <param name="endDate">date the list items must have come before</param>
        /// <returns>Matching chats.  It just thought you oughta know.</returns>
        public static List<ChatEntity> GetByUser(int runningUserID, int userID, ChatListViewType viewType,
            DateTime startDate, DateTime endDate, int maxRows, string searchString)
        {
            // Zero group and department means no restriction by either.
            return GetByAgent(runningUserID, userID, viewType, startDate, endDate, maxRows, searchString, 0, 0);
        }

        /// <summary>
        /// Gets a list of chats, filtering according to the parameters
        /// </summary>
        /// <param name="runningUserID">The id of the user the page is running on behalf of.</param>
        /// <param name="userID">The id of the user we're listing them for.  This parameter is used in all of the views of this software, while the runningUserID is only used for the Search views.</param>
        /// <param name="groupId">if not 0, restricts search to this group</param>
        /// <param name="deptID">if not 0, restricts search to this department</param>
        /// <param name="startDate">date the list items must have come after</param>
        /// <param name="endDate">date the list items must have come before</param>
        /// <returns>Matching chats.  It just thought you oughta know.</returns>
        public static List<ChatEntity> GetByAgent(int runningUserID, int UserID, ChatListViewType viewType,
            DateTime startDate, DateTime endDate, int maxRows, string searchString,
            int groupId, int deptID)
        {
            StringBuilder query = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            UserEntity thisUser = null;
            //security
            if (startDate < Constants.SqlMinTime)
                startDate = Constants.SqlMinTime;
            if (endDate > Constants.SqlMaxTime)
                endDate = Constants.SqlMaxTime;
            // A zero runningUserID skips the visibility filter below entirely.
            if (runningUserID != 0)
                thisUser = BridaNix.Data.Caching.UserCache.GetByUserID(runningUserID);

            parameters.Add(new SqlParameter("@startdate", startDate));
            parameters.Add(new SqlParameter("@enddate", endDate));

            //build wheres
            List<string> whereSection = new List<string>();
            if (deptID != 0)
            {
                whereSection.Add("GRP.DepartmentID = @deptid");
                parameters.Add(new SqlParameter("@deptid", deptID));
            }
            if (groupId != 0)
            {
                whereSection.Add("CHAT.GroupID = @groupid");
                parameters.Add(new SqlParameter("@groupid", groupId));
            }
            if (UserID != 0)
            {
                whereSection.Add("CHAT.UserID = @userid");
                parameters.Add(new SqlParameter("@userid", UserID));
            }
            // Users who are not system administrators see only chats in groups visible to them, or
            // chats they own. Each section is wrapped in parentheses when it is appended, so the
            // OR does not escape the AND chain.
            if (thisUser != null &&
                !BridaNix.Data.Caching.UserInRoleCache.IsUserInRole(runningUserID, RoleEntity.Role_SystemAdministrator))
            {
                StringBuilder visibleGrouplist = new StringBuilder();
                // Visibility is looked up for the running user, not for the listed UserID.
                foreach (GroupEntity group in GroupEntity.GetVisibleByUser(runningUserID))
                {
                    if (visibleGrouplist.Length > 0)
                        visibleGrouplist.Append(",");
                    // Group IDs are integers, so they are joined straight into an IN list, for
                    // example "3,7,12".
                    visibleGrouplist.Append(group.GroupID);
                }
                if (visibleGrouplist.Length > 0)
                    whereSection.Add(String.Format("CHAT.GroupID in ({0}) or CHAT.UserID = @thisuserid", visibleGrouplist));
                else
                    whereSection.Add("CHAT.UserID = @thisuserid");
                parameters.Add(new SqlParameter("@thisuserid", runningUserID));
            }
            // Any view type other than Active or Completed adds no end-date filter.
            switch (viewType)
            {
                case ChatListViewType.Active:
                    whereSection.Add("CHAT.DateEndedUTC IS NULL");
                    break;
                case ChatListViewType.Completed:
                    whereSection.Add("CHAT.DateEndedUTC IS NOT NULL");
                    break;
            }

            #region query
            query.Append(
            @"
                SELECT CHAT.*, GRP.GroupName, USERS.UserName, <<<GETDATE>>> as curdate
                FROM " + TableName + @" CHAT 
		        INNER JOIN " + GroupEntityBase.TableName + @" GRP ON CHAT.GroupID = GRP.GroupID
		        LEFT JOIN " + UserEntityBase.TableName + @" USERS ON CHAT.UserID = USERS.UserID 
                WHERE CHAT.DateStartedUTC >= @startdate AND	CHAT.DateStartedUTC <= @enddate"
            );
            #endregion
            foreach (string section in whereSection)
                query.AppendFormat(
@"
AND ({0})",
                        section
                        );


            query.Append(
@"
ORDER BY CHAT.DateStartedUTC DESC");

            // The placeholder lets one query text serve both database dialects.
            query = query.Replace("<<<GETDATE>>>", DataLayerGenerator_Settings.IsMySQLDirect ? "Now()" : "GetDate()");

            // Results are always capped at 500 rows, whatever maxRows is.
            return GetListFromQueryWithCustomFields(Utilities.QueryTools.Limit(query.ToString(), 500), new string[] { "GroupName", "GroupID", "UserName", "curdate" }, parameters.ToArray());
        }

        public static class CountsByUser
        {
            /// <summary>
            /// Gets the count of active chat sessions that a user has open
            /// </summary>
            /// <param name="userId"></param>
            /// <returns>Number of open sessions</returns>
            public static int ActiveChatSessions(int userId)
            {
                return DataLayerShortcut.ExecuteScalar("SELECT count(*) FROM " + TableName + " WHERE DateEndedUTC IS NULL AND UserID = @userid",
                    new SqlParameter("@userid", userId));
            }

            public static Dictionary<int, int> ActiveChatSessionsByGroup(int userId)
            {
                Dictionary<int, int> returnData = new Dictionary<int, int>();
                BridaNix.Data.SpecialQueries.QueryRunner.ExecuteReader(ActiveChatSessionByGroup_Row, returnData,
                    "SELECT DepartmentID, GroupID, count(*) as n FROM " + TableName + " WHERE DateEndedUTC IS NULL AND UserID = @userid group by DepartmentID, GroupID",
                    new SqlParameter("@userid", userId));
                return returnData;
            }
            /// <summary>
            /// Keyed by GroupID only, so rows for the same group under different departments
            /// overwrite each other and the last one read wins.
            /// </summary>
            private static void ActiveChatSessionByGroup_Row(IDataReader reader, object data)
            {
                Dictionary<int, int> returnData = data as Dictionary<int, int>;
                int groupId = (int)reader["GroupID"];
                // MySQL gives count(*) as a 64-bit number.
                int count = Convert.ToInt32(reader["n"]);
                returnData[groupId] = count;
            }
        }

        #endregion
    }
}
