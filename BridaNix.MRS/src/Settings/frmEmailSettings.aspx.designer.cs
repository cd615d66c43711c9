namespace BridaNix.MRS.Settings
{
    public partial class frmEmailSettings
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SmtpTestAdminIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabAdminEmails;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::BridaNix.MRS.UserControls.SMTPForm SMTPFormAdmin;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlEmailErrorReporting;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtAutoResponderExclusions;
        protected global::EvbeDex.HyperControls.NumberSetting txtDeliveryDelay;
    }
}
