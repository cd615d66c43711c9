namespace BridaNix.MRS.Main
{
    public partial class frmTicket
    {
        protected global::BridaNix.MRS.Main.WebParts.BreadcrumbsPanel BreadcrumbsPanel1;
        protected global::BridaNix.MRS.Main.TicketPanels.TicketInfoPanel TicketInfoPanel1;
        protected global::BridaNix.MRS.Main.TicketPanels.TicketActionsPanel TicketActionsPanel1;
        protected global::BridaNix.MRS.Main.WebParts.TipTextPanel TipTextPanel1;
        protected global::BridaNix.MRS.Main.TicketPanels.TicketReplyForm TicketReplyForm1;
        protected global::BridaNix.MRS.Main.TicketPanels.TicketCloseForm TicketCloseForm2;
        protected global::BridaNix.MRS.Main.TicketPanels.TicketConversationWindow TicketConversationWindow1;
    }
}
