using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Tree
{
    public class GlobalTicketsNode : CountablePanelTreeNodeBase
    {
        private readonly TicketCountCache _TicketCountCacheInstance;

        public GlobalTicketsNode(TicketCountCache ticketCountCacheInstance) {
            this._TicketCountCacheInstance = ticketCountCacheInstance;
        }

        /// <summary>
        /// Get the context for this node
        /// </summary>
        /// <returns>The context of the node</returns>
        public override NodeContextBase GetContext() {
            // Per-user setting, default false; when it is off, global tickets show only active
            // statuses.
            bool showAllTicketStatuses = UserSettingsCache.GetBoolSetting(MRS.HelperClasses.UserHelper.ManagementUser.UserID,
                              UserSettingEntity.Keys.Ticket_GlobalSearchAllStatus, false);
            // No level, department, user or parent filter is applied, and with Global set the
            // count and URL cover all tickets.
            return new TicketNodeContext(Text,
                                         null, null, null, null,
                                         showAllTicketStatuses ? HelperClasses.Panel.TicketStatus.All : HelperClasses.Panel.TicketStatus.Active,
                                         false, this.ID)
            {
                Global = true
            };
        }

        /// <summary>
        /// This returns the count for the node. Handles all logic to get the count from the server.
        /// </summary>
        /// <returns>The ticket count.</returns>
        public override int GetCount() {
            // A new context is built on each call, so the user setting is read again for every
            // count.
            return ((TicketNodeContext) GetContext()).GetCount();
        }

        /// <summary>
        /// The text node
        /// </summary>
        public override string Text
        {
            get { return GetString("@GlobalTickets"); }
        }

        /// <summary>
        /// The URL of this node's image
        /// </summary>
        public override string ImageUrl
        {
            get { return this.ImagePath("GlobalTickets.gif"); }
        }
    }
}
