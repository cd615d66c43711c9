namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmEmailReport
    {
        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon SendEmailButton;
        protected EmailReport EmailForm;
    }
}
