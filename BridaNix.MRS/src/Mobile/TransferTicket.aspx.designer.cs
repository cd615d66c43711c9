namespace BridaNix.MRS.Mobile
{
    public partial class TransferTicket
    {
        protected global::System.Web.UI.WebControls.Button btnDoTransfer;
        protected global::System.Web.UI.WebControls.Label lblCustomerName;
        protected global::System.Web.UI.WebControls.Label lblTicketNumberHeader;
        protected global::System.Web.UI.WebControls.Label lblSubject;
        protected global::System.Web.UI.WebControls.Label lblTicketNumberLabel;
        protected global::System.Web.UI.WebControls.Label lblTicketNumber;
        protected global::System.Web.UI.WebControls.Label lblDepartmentLabel;
        protected global::System.Web.UI.WebControls.Label lblDepartment;
        protected global::System.Web.UI.WebControls.Label lblGroupLabel;
        protected global::System.Web.UI.WebControls.Label lblGroup;
        protected global::System.Web.UI.WebControls.DropDownList lstAgents;
        protected global::System.Web.UI.WebControls.DropDownList lstStatus;
        protected global::System.Web.UI.WebControls.Label lblPinTicketLabel;
        protected global::System.Web.UI.WebControls.CheckBox chkPinTicket;
        protected global::System.Web.UI.WebControls.Label lblCommentLabel;
        protected global::System.Web.UI.WebControls.TextBox txtComment;
    }
}
