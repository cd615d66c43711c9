namespace BridaNix.MRS.Chat
{
	public partial class frmAgentChat
	{
		protected global::System.Web.UI.UpdatePanel UpdatePanel3;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon EndChatIcon;
		protected global::System.Web.UI.UpdatePanel UpdatePanel5;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon TakeOwnershipIcon;
		protected global::System.Web.UI.UpdatePanel UpdatePanel10;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon TransferIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon AddNoteIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon PushPageIcon;
		protected global::System.Web.UI.UpdatePanel UpdatePanel9;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGetAssistance;
		protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
		protected global::Telerik.Web.UI.RadWindow GenericWindow;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon PrintIcon;
		protected global::System.Web.UI.UpdatePanel UpdatePanel11;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon CloseWindowIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon PostChatCloseIcon;
		protected global::Telerik.Web.UI.RadTabStrip TabStrip;
		protected global::Telerik.Web.UI.RadTab tabConversation;
		protected global::Telerik.Web.UI.RadTab tabCustomData;
		protected global::Telerik.Web.UI.RadTab tabNotes;
		protected global::Telerik.Web.UI.RadTab tabDetails;
		protected global::Telerik.Web.UI.RadTab tabTickets;
		protected global::Telerik.Web.UI.RadTab tabSearchKB;
		protected global::Telerik.Web.UI.RadTab tabMap;
		protected global::Telerik.Web.UI.RadMultiPage MP1;
		protected global::Telerik.Web.UI.RadPageView PVConversation;
		protected global::BridaNix.MRS.UserControls.ChatControls.ChatInterface ChatInterface1;
		protected global::Telerik.Web.UI.RadPageView PVCustomData;
		protected global::System.Web.UI.UpdatePanel UpdatePanel6;
		protected global::BridaNix.MRS.UserControls.CustomFields ChatCustomFields1;
		protected global::System.Web.UI.WebControls.LinkButton ChatCustomDataLinkButton;
		protected global::Telerik.Web.UI.RadPageView PVNotes;
		protected global::System.Web.UI.UpdatePanel UpdatePanel4;
		protected global::BridaNix.MRS.UserControls.ChatControls.ChatViewer ChatViewerNotes1;
		protected global::System.Web.UI.WebControls.LinkButton NotesLinkButton;
		protected global::Telerik.Web.UI.RadPageView PVDetails;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::BridaNix.MRS.UserControls.ChatControls.ChatDetailsPanel ChatDetailsPanel1;
		protected global::System.Web.UI.WebControls.LinkButton ChatDetailsLinkButton;
		protected global::Telerik.Web.UI.RadPageView PVTickets;
		protected global::BridaNix.MRS.UserControls.ChatControls.ChatRelatedTickets ChatRelatedTickets1;
		protected global::Telerik.Web.UI.RadPageView PVSearchKB;
		protected global::System.Web.UI.UpdatePanel UpdatePanel7;
		protected global::BridaNix.MRS.UserControls.KBSearch ChatKBSearch1;
		protected global::System.Web.UI.WebControls.LinkButton ChatSearchKBLinkButton;
		protected global::Telerik.Web.UI.RadPageView PVMap;
		protected global::System.Web.UI.UpdatePanel UpdatePanel8;
		protected global::BridaNix.MRS.UserControls.MapControl Map;
		protected global::System.Web.UI.WebControls.LinkButton MapLinkButton;
		protected global::System.Web.UI.UpdatePanel UpdatePanel2;
		protected global::System.Web.UI.WebControls.LinkButton FullRefreshLinkButton;
	}
}
