namespace BridaNix.MRS.Mobile
{
    public partial class TicketDelete
    {
        protected global::System.Web.UI.WebControls.Button btnDelete;

        protected global::System.Web.UI.WebControls.Label lblCustomerName;

        protected global::System.Web.UI.WebControls.Label lblTicketNumber;

        protected global::System.Web.UI.WebControls.Label lblSubject;

        protected global::System.Web.UI.WebControls.Label lblConfirmation;
    }
}
