using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// The context for a chat node
    /// </summary>
    [Serializable]
    public class ChatNodeContext : NodeContextBase
    {
        /// <summary>
        /// True if the node is for the queue
        /// </summary>
        public bool Queue { get; set; }

        /// <summary>
        /// True if the node is for global chats
        /// </summary>
        public bool Global { get; set; }

        /// <summary>
        /// The brand id
        /// </summary>
        public int? BrandID { get; set; }

        /// <summary>
        /// The department id
        /// </summary>
        public int? DepartmentID { get; set; }

        /// <summary>
        /// The group id
        /// </summary>
        public int? GroupID { get; set; }

        /// <summary>
        /// The agent id
        /// </summary>
        public int? AgentID { get; set; }

        /// <summary>
        /// Indicates this is an imadmin advanced search page
        /// </summary>
        public bool AdvancedSearch { get; set; }

        /// <summary>
        /// Indicates this is the ChatStatus for the chat
        /// </summary>
        public ChatStatus? ChatStatus { get; set; }

        /// <summary>
        /// Indicates if these are for deleted chats
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// The text to show when node has no notifications
        /// </summary>
        public string NoCountText { get; set; }

        /// <summary>
        /// Indicates if we want to show status indicator for this node
        /// </summary>
        public bool AgentSpecificNode { get; set; }

        /// <summary>
        /// Copies the list of criteria from another channel context
        /// </summary>
        public void CopyFrom(ChatNodeContext context)
        {
            // Copies only the filter criteria. AdvancedSearch, ChatStatus, Deleted, NoCountText
            // and AgentSpecificNode keep this instance's values.
            this.Queue = context.Queue;
            this.Global = context.Global;
            this.BrandID = context.BrandID;
            this.DepartmentID = context.DepartmentID;
            this.GroupID = context.GroupID;
            this.AgentID = context.AgentID;

        }

        /// <summary>
        /// The chat node context constructor
        /// </summary>
        /// <param name="noCountText">The localized text to display when node has no notifications</param>
        /// <param name="agentSpecificNode">True if this node is for a specific agent node so retrieve an indicator</param>
        public ChatNodeContext(string noCountText, bool agentSpecificNode)
        {
            NoCountText = noCountText;
            AgentSpecificNode = agentSpecificNode;
        }

        /// <summary>
        /// Returns the status image
        /// </summary>
        public string GetStatusImage()
        {
            // An icon is shown only when an agent is set and the node is agent-specific. An agent
            // missing from the status map gets the Unknown icon.
            if (!AgentID.HasValue || !AgentSpecificNode)
                return string.Empty;
            Dictionary<int, UserInGroupCache.ActiveStatuses> activerStatiuses = UserInGroupCache.GetActiveStatusIndicators(UserInGroupCache.ActiveStatusFilterType.DateLoggedOut);
            UserInGroupCache.ActiveStatuses status;
            if (!activerStatiuses.TryGetValue(AgentID.Value, out status)) status = UserInGroupCache.ActiveStatuses.Unknown;
            return UserInGroupCache.IconForActiveStatus(status);
        }

        /// <summary>
        /// Builds the URL string for the node
        /// </summary>
        public override string GetUrl()
        {
            // Advanced search ignores every other criterion and always returns the fixed search
            // page.
            if (AdvancedSearch)
                return string.Format("{0}Chat/frmChatSearch.aspx?pagesrc=frmGlobalChatSearch&source=m", WebPath.VirtualAppPath);

            //Build the URL
            StringBuilder builder = new StringBuilder();
            builder.Append(WebPath.VirtualAppPath);
            // The advanced search case has already returned, so mode is always "0" here.
            builder.AppendFormat("Chat/frmChats.aspx?mode={0}&source=m", AdvancedSearch ? "1" : "0");
            if (AgentID != null)
                builder.AppendFormat("&UserID={0}", AgentID.Value);
            if (ChatStatus != null)
            {
                // Any status other than Active or Inactive adds no IsActive parameter.
                switch (ChatStatus)
                {
                    case BridaNix.HelperClasses.Tree.ChatStatus.Active:
                        builder.Append("&IsActive=1");
                        break;
                    case BridaNix.HelperClasses.Tree.ChatStatus.Inactive:
                        builder.Append("&IsActive=0");
                        break;
                }
            }

            // Flags are added only when true and print as "True". Example with agent 5, Active
            // status and brand 2:
            // "Chat/frmChats.aspx?mode=0&source=m&UserID=5&IsActive=1&BrandID=2".
            if (Deleted)
                builder.AppendFormat("&IsDeleted={0}", Deleted);

            if (BrandID != null)
                builder.AppendFormat("&BrandID={0}", BrandID.Value);
            if (DepartmentID != null)
                builder.AppendFormat("&DeptID={0}", DepartmentID.Value);
            if (GroupID != null)
                builder.AppendFormat("&GroupID={0}", GroupID.Value);
            if (Global)
                builder.AppendFormat("&IsGlobal={0}", Global);

            return builder.ToString();
        }

        /// <summary>
        /// Gets the new message count for the context
        /// </summary>
        public int GetCount()
        {
            // Queue counts come from searches for active, non-deleted chats with UserID null and
            // InsertNullUserID set. Global runs one search with no department or group. Otherwise
            // there is one search per group membership of the management user, and the counts are
            // summed, so a user in no groups gets 0.
            if (Queue)
            {
                int count = 0;

                int itemCount;
                ChatSearchParameters param = new ChatSearchParameters();
                if (Global)
                {
                    param.DepartmentID = null;
                    param.GroupID = null;
                    param.UserID = null;
                    param.InsertNullUserID = true;
                    param.IsActive = true;
                    param.IsDeleted = false;
                    SearchResults(param, out itemCount);
                    count = itemCount;
                }
                else
                {
                    foreach (UserInGroupEntity userInGroup in UserInGroupCache.GetByUserID(UserHelper.ManagementUser.UserID)) 
                    {
                        // A fresh parameter object is needed for each search because SearchResults
                        // changes the object it is given.
                        param = new ChatSearchParameters();
                        param.DepartmentID = userInGroup.DepartmentID;
                        param.GroupID = userInGroup.GroupID;
                        param.UserID = null;
                        param.InsertNullUserID = true;
                        param.IsActive = true;
                        param.IsDeleted = false;
                        SearchResults(param, out itemCount);
                        count += itemCount;
                    }
                }

                return count;
            }
            else
            {
                // Non-queue counts sum ActiveChats over the cache snapshot after applying each set
                // criterion in turn. With no criteria every entry counts, and an empty snapshot
                // gives 0.
                var snapshot = ChatCountCache.Instance.GetAll();

                var filters = new List<Func<ChatCountCacheItem, bool>>();
                if (BrandID.HasValue)
                    filters.Add(t => t.BrandId == BrandID);

                if (DepartmentID.HasValue)
                    filters.Add(t => t.DepartmentId == DepartmentID);

                if (GroupID.HasValue)
                    filters.Add(t => t.GroupId == GroupID);

                if (AgentID.HasValue)
                    filters.Add(t => t.UserId == AgentID);

                foreach (var filter in filters)
                {
                    snapshot = snapshot.Where(filter).ToList();
                }

                return snapshot.Sum(t => t.ActiveChats);
            }
        }

        public List<ChatEntity> SearchResults(ChatSearchParameters search, out int itemCount)
        {
            itemCount = 0;

            // Forces active-or-recent and a range of 200 years either side of now, so dates never
            // narrow the result. There is no cap, and the page runs from 0 to int.MaxValue.
            // itemCount is the total the search reports for the management user.
            search.IsActiveOrRecent = true;

            DateTime start = DateTime.UtcNow.AddYears(-200);
            DateTime end = DateTime.UtcNow.AddYears(200);
            search.DateStartUTC = start;
            search.DateEndUTC = end;
            search.MaxResults = null;

            List<ChatEntity> chats = BridaNix.Data.SpecialQueries.ChatLists.AdvancedSearch(search, 0, int.MaxValue, out itemCount, UserHelper.ManagementUser.UserID);

            return chats;
        }
    }
}
