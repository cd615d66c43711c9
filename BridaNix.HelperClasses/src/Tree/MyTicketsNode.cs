/*
 * Countable tree node listing the tickets of the user ID passed at construction. Both the context
 * it opens and the count it shows come from a TicketNodeContext built by GetContext, so the list
 * and its count use the same status filter.
 */
using BridaNix.Data;
using BridaNix.HelperClasses.Panel;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// 'My Tickets' node with ticket count
    /// </summary>
    public class MyTicketsNode : CountablePanelTreeNodeBase
    {
        public MyTicketsNode(int userId)
        {
            UserID = userId;
        }

        public int UserID { get; private set; }

        public override NodeContextBase GetContext()
        {
            // The show-closed setting is read for the signed-in management user, not for UserID;
            // when it is unset, the default of false limits the list to active tickets.
            bool includeClosed = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.MyRecentTickets_ShowClosed, false);
            return new TicketNodeContext(Text, null, null, null, UserID, (includeClosed ? TicketStatus.All : TicketStatus.Active), false, ID);
        }

        /// <summary>
        /// gets the count of this nodes context
        /// </summary>
        /// <returns></returns>
        public override int GetCount()
        {
            // A new context is built on each call, so the setting is read again for every count.
            return ((TicketNodeContext)GetContext()).GetCount();
        }

        public override string Text
        {
            get { return GetString("@MyTickets"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("MyTickets.gif"); }
        }
    }
}
