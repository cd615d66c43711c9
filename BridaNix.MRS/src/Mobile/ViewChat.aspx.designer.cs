namespace BridaNix.MRS.Mobile
{
    public partial class ViewChat
    {
        protected global::System.Web.UI.WebControls.Label lblCustomerName;
        protected global::System.Web.UI.WebControls.Label lblChatNumber;
        protected global::System.Web.UI.WebControls.Label lblAssignedTo;
        protected global::System.Web.UI.WebControls.Label lblStartDate;
        protected global::System.Web.UI.WebControls.Label lblDuration;
        protected global::System.Web.UI.WebControls.Literal ltrlChatConversation;
        protected global::System.Web.UI.WebControls.Literal lblViewsHeader;
        protected global::System.Web.UI.WebControls.Literal ltrlViews;
    }
}
