using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Panel;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using System;
using System.Linq;
using System.Text;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Marked serializable, so any field added to this class must be serializable too.
    /// </summary>
    [Serializable]
    public class TicketNodeContext : NodeContextBase
    {
        /// <summary>
        ///     Gets or sets the ID of this node.
        /// </summary>
        public string NodeID { get; set; }

        /// <summary>
        ///     Gets or sets whether this node is for the company or user queue.
        /// </summary>
        public bool Queue { get; set; }

        /// <summary>
        ///     Gets or sets whether this node is for the global queue.
        /// </summary>
        public bool Global { get; set; }

        /// <summary>
        ///     Gets or sets the brand ID if this node filters for a brand.
        /// </summary>
        /// <remarks>When null, no brand will be used in the filter.</remarks>
        public int? BrandID { get; set; }

        /// <summary>
        ///     Gets or sets the department ID if this node is filters for a department.
        /// </summary>
        /// <remarks>When null, no department will be used in the filter.</remarks>
        public int? DepartmentID { get; set; }

        /// <summary>
        ///     Gets or sets the group ID if this node is filters for a group.
        /// </summary>
        /// <remarks>When null, no group will be used in the filter.</remarks>
        public int? GroupID { get; set; }

        /// <summary>
        ///     Gets or sets the agent ID if this node is filters for an agent.
        /// </summary>
        /// <remarks>When null, no agent will be used in the filter.</remarks>
        public int? AgentID { get; set; }

        /// <summary>
        ///     Gets or sets whether this node is for the advanced ticket search.
        /// </summary>
        public bool AdvancedSearch { get; set; }

        /// <summary> The ticket status to filter by. </summary>
        public TicketStatus? TicketStatus { get; set; }

        /// <summary>
        ///     Gets or sets whether only deleted tickets should be shown.
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        ///     Gets or sets whether only SPAM tickets should be shown.
        /// </summary>
        public bool Spam { get; set; }

        /// <summary> The text inside parenthesis next to the node text. </summary>
        public string NoCountText { get; set; }

        /// <summary>
        ///     This node should only be shown for the agent it is indicated for.
        /// </summary>
        public bool AgentSpecificNode { get; set; }

        /// <param name="noCountText">The text to display between parentheses when no ticket count is to be shown next to the node</param>
        /// <param name="brandID">The ID of the brand related to this node. Use null when not applicable.</param>
        /// <param name="departmentID">The ID of the department related to this node. Use null when not applicable.</param>
        /// <param name="groupID">The ID of the group related to this node. Use null when not applicable.</param>
        /// <param name="agentID">The ID of the agent related to this node. Use null when not applicable.</param>
        /// <param name="ticketStatus">Which set of tickets to display.</param>
        /// <param name="agentSpecificNode">Whether this node is for a specific agent.</param>
        /// <param name="nodeID">The ID of this node.</param>
        public TicketNodeContext(string noCountText, int? brandID, int? departmentID, int? groupID, int? agentID,
                                 TicketStatus? ticketStatus, bool agentSpecificNode, string nodeID)
            : this(noCountText, agentSpecificNode, nodeID)
        {
            BrandID = brandID;
            DepartmentID = departmentID;
            GroupID = groupID;
            AgentID = agentID;
            TicketStatus = ticketStatus;
        }

        /// <param name="noCountText">The text to display between parentheses when no ticket count is to be shown next to the node</param>
        /// <param name="agentSpecificNode">Whether this node is for a specific agent.</param>
        public TicketNodeContext(string noCountText, bool agentSpecificNode, string nodeID)
        {
            // Every flag starts false; callers set Queue, Global, AdvancedSearch, Deleted or Spam
            // after construction when needed.
            AgentSpecificNode = agentSpecificNode;
            NoCountText = noCountText;
            Global = false;
            Queue = false;
            AdvancedSearch = false;
            Deleted = false;
            Spam = false;
            NodeID = nodeID;
        }

        /// <summary>
        /// Copies only the filter scope (queue, global, brand, department, group and agent);
        /// status, Deleted, Spam, NoCountText, NodeID and AgentSpecificNode keep this instance's
        /// values.
        /// </summary>
        public void CopyFrom(TicketNodeContext context)
        {
            Queue = context.Queue;
            Global = context.Global;
            BrandID = context.BrandID;
            DepartmentID = context.DepartmentID;
            GroupID = context.GroupID;
            AgentID = context.AgentID;
        }

        public string GetStatusImage()
        {
            // No icon unless the node is both tied to an agent and marked agent-specific.
            if (AgentID == null || !AgentSpecificNode)
            {
                return string.Empty;
            }
            var agentStatusIndicators = UserInGroupCache.GetActiveStatusIndicators(UserInGroupCache.ActiveStatusFilterType.Global);
            UserInGroupCache.ActiveStatuses retVal;
            // An agent absent from the global status indicators is shown as offline rather than
            // with no icon.
            if (!agentStatusIndicators.TryGetValue(AgentID.Value, out retVal))
            {
                retVal = UserInGroupCache.ActiveStatuses.Offline;
            }

            return UserInGroupCache.IconForActiveStatus(retVal);
        }

        public override string GetUrl()
        {
            // Advanced search goes to the search page, and none of the filters below are added to
            // its link.
            if (AdvancedSearch)
            {
                // Special case for advanced search
                return string.Format("{0}Tickets/frmTicketSearch.aspx?pagesrc=frmGlobalTicketSearch&source=m", WebPath.VirtualAppPath);
            }

            var url = new StringBuilder();

            url.Append(WebPath.VirtualAppPath);
            url.AppendFormat("Tickets/frmTickets.aspx?mode={0}&source=m", AdvancedSearch ? "1" : "0");

            if (AgentID != null)
            {
                url.AppendFormat("&UserID={0}", AgentID.Value);
            }

            // Ticket set
            switch (TicketStatus)
            {
                case BridaNix.HelperClasses.Panel.TicketStatus.Active:
                    url.Append("&IsOpen=1");
                    url.Append("&IsActive=1");
                    break;
                case BridaNix.HelperClasses.Panel.TicketStatus.Waiting:
                    url.Append("&IsOpen=1");
                    url.Append("&IsActive=0");
                    break;
                case BridaNix.HelperClasses.Panel.TicketStatus.Closed:
                    url.Append("&IsOpen=0");
                    url.Append("&IsActive=0");

                    break;
                case BridaNix.HelperClasses.Panel.TicketStatus.All:
                    url.Append("&IsOpen=1");
                    break;
            }

            if (Deleted)
            {
                // Only reached when true, so the bool formats as "&IsDeleted=True"; the same holds
                // for IsSpam and IsGlobal below.
                url.AppendFormat("&IsDeleted={0}", Deleted);
            }

            if (Spam)
            {
                url.AppendFormat("&IsSpam={0}", Spam);
            }

            if (BrandID != null)
            {
                url.AppendFormat("&BrandID={0}", BrandID.Value);
            }

            if (DepartmentID != null)
            {
                url.AppendFormat("&DeptID={0}", DepartmentID.Value);
            }

            if (GroupID != null)
            {
                url.AppendFormat("&GroupID={0}", GroupID.Value);
            }

            if (Global)
            {
                url.AppendFormat("&IsGlobal={0}", Global);
            }

            // The node ID is passed as ctrl only when it has a value.
            if (NodeID.HasValue())
            {
                url.AppendFormat("&ctrl={0}", NodeID);
            }

            return url.ToString();
        }

        public int GetCount()
        {
            var counts = TicketCountCache.Instance.GetAll();

            // Filter by brand
            var countFilters = new System.Collections.Generic.List<Func<TicketCountCacheItem, bool>>();
            // This assigns the AgentID property itself, so the queue user stays on this context
            // and a later GetUrl call adds UserID for it.
            if (Queue)
            {
                AgentID = UserEntity.User_Queue;
            }
            if (BrandID != null)
            {
                // Each filter reads the nullable properties when the list is filtered, and null
                // properties add no filter, so they match every cached row.
                countFilters.Add(t => t.BrandID == BrandID);
            }

            // Filter by department
            if (DepartmentID != null)
            {
                countFilters.Add(t => t.DepartmentID == DepartmentID);
            }

            // Filter by group
            if (GroupID != null)
            {
                countFilters.Add(t => t.GroupID == GroupID);
            }

            // Filter by user
            if (AgentID != null)
            {
                countFilters.Add(t => t.UserID == AgentID);
            }

            foreach (var countFilter in countFilters)
            {
                // Materialising after each filter narrows the previous result; with no filters the
                // full cached list is summed.
                counts = counts.Where(countFilter).ToList();
            }

            // Waiting tickets count only when the signed-in management user has turned this
            // setting on; it defaults to false.
            bool showWaitingCounts = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID,
                                                                              UserSettingEntity.Keys.ShowWaitingTicketCounters,
                                                                              false);

            // Sum the counts
            if (TicketStatus == BridaNix.HelperClasses.Panel.TicketStatus.Waiting)
            {
                // With the setting off, a Waiting node always counts 0.
                return counts.Sum(t => showWaitingCounts ? t.WaitingTickets : 0);
            }
            else if (TicketStatus == BridaNix.HelperClasses.Panel.TicketStatus.All)
            {
                // For rows (Active 3, Waiting 2) and (Active 1, Waiting 0), All gives 6 with the
                // setting on and 4 with it off.
                return counts.Sum(t => t.ActiveTickets + (showWaitingCounts ? t.WaitingTickets : 0));
            }
            else if (TicketStatus == BridaNix.HelperClasses.Panel.TicketStatus.Active)
            {
                return counts.Sum(t => t.ActiveTickets);
            }

            // Closed or no status shows no count.
            return 0;
        }
    }
}
