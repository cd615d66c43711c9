namespace BridaNix.MRS.Mobile
{
    public partial class TicketStatus
    {
        protected global::System.Web.UI.WebControls.Label lblCustomerName;
        protected global::System.Web.UI.WebControls.Label lblTicketNumber;
        protected global::System.Web.UI.WebControls.Label lblSubject;
        protected global::System.Web.UI.WebControls.RadioButton rdoActive;
        protected global::System.Web.UI.WebControls.Label lblActiveLabel;
        protected global::System.Web.UI.WebControls.RadioButton rdoWaiting;
        protected global::System.Web.UI.WebControls.Label lblWaitingLabel;
        protected global::System.Web.UI.WebControls.RadioButton rdoClosed;
        protected global::System.Web.UI.WebControls.Label lblClosedLabel;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
