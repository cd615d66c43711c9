namespace BridaNix.MRS.Mobile
{
    public partial class Logout
    {
        protected global::System.Web.UI.WebControls.Button btnLogout;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStopReceivingTickets;
        protected global::System.Web.UI.WebControls.Label lblStopReceivingTicketsLabel;
        protected global::System.Web.UI.WebControls.CheckBox chkStopReceivingTickets;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liStopReceivingChats;
        protected global::System.Web.UI.WebControls.Label lblStopReceivingChatsLabel;
        protected global::System.Web.UI.WebControls.CheckBox chkStopReceivingChats;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liHandOffTickets;
        protected global::System.Web.UI.WebControls.Label lblHandOffTicketsLabel;
        protected global::System.Web.UI.WebControls.CheckBox chkHandOffTickets;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl liHandOffChats;
        protected global::System.Web.UI.WebControls.Label lblHandOffChatsLabel;
        protected global::System.Web.UI.WebControls.CheckBox chkHandOffChats;
    }
}
