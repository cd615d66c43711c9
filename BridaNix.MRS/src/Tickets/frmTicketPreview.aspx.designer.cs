namespace BridaNix.MRS.Tickets
{
    public partial class frmTicketPreview
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon TakeOwnershipIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon ReplyIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon ReplyAllIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddNoteIcon;
        protected global::System.Web.UI.UpdatePanel UpdatePanel7;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGetAssistance;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon PrintIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabConversation;
        protected global::Telerik.Web.UI.RadTab tabCustomData;
        protected global::Telerik.Web.UI.RadTab tabDetails;
        protected global::Telerik.Web.UI.RadTab tabChats;
        protected global::Telerik.Web.UI.RadTab tabSearchKB;
        protected global::Telerik.Web.UI.RadTab tabSearchResolutions;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PVConversation;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::BridaNix.MRS.UserControls.TicketControls.TicketViewer TicketViewer1;
        protected global::System.Web.UI.WebControls.LinkButton NotesLinkButton;
        protected global::Telerik.Web.UI.RadPageView PVDetails;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::BridaNix.MRS.UserControls.TicketControls.TicketDetailsPanel TicketDetailsPanel1;
        protected global::System.Web.UI.WebControls.LinkButton TicketDetailsLinkButton;
        protected global::Telerik.Web.UI.RadPageView PVChats;
        protected global::System.Web.UI.UpdatePanel UpdatePanel8;
        protected global::BridaNix.MRS.UserControls.TicketControls.TicketRelatedChats TicketRelatedChats1;
        protected global::Telerik.Web.UI.RadPageView PVCustomData;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::BridaNix.MRS.UserControls.CustomFields TicketCustomFields1;
        protected global::System.Web.UI.WebControls.LinkButton TicketCustomDataLinkButton;
        protected global::Telerik.Web.UI.RadPageView PVSearchKB;
        protected global::System.Web.UI.UpdatePanel UpdatePanel4;
        protected global::BridaNix.MRS.UserControls.KBSearch TicketKBSearch1;
        protected global::System.Web.UI.WebControls.LinkButton TicketSearchKBLinkButton;
        protected global::Telerik.Web.UI.RadPageView PVSearchTickets;
        protected global::System.Web.UI.UpdatePanel UpdatePanel6;
        protected global::BridaNix.MRS.UserControls.TicketSearch TicketSearch1;
        protected global::System.Web.UI.WebControls.LinkButton TicketSearchResolutionsLinkButton;
        protected global::System.Web.UI.UpdatePanel UpdatePanel5;
        protected global::System.Web.UI.WebControls.LinkButton FullRefreshLinkButton;
    }
}
