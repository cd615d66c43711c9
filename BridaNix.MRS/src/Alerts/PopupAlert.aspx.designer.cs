namespace BridaNix.MRS.Alerts
{
    public partial class frmAlertPopup
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSnooze;
        protected global::System.Web.UI.WebControls.DropDownList ddSnooze;
        protected global::EvbeDex.Web.Controls.GlobalizedCheckbox chkShowSnooze;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClose;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnDismiss;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnDismissAll;
        protected global::System.Web.UI.UpdatePanel UpdatePanel4;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabUser;
        protected global::Telerik.Web.UI.RadTab tabSystem;
        protected global::BridaNix.MRS.UserControls.FlashSoundControl flashSoundPlayer;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenuUser;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenuSystem;
        protected global::System.Web.UI.Timer tmrRefresh;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView UsersTab;
        protected global::System.Web.UI.UpdatePanel UP1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGridUser;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Label lblInfoUser;
        protected global::System.Web.UI.WebControls.LinkButton lnkItemSelectedUser;
        protected global::Telerik.Web.UI.RadPageView SystemTab;
        protected global::System.Web.UI.UpdatePanel Up3;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGridSystem;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::System.Web.UI.WebControls.Label lblInfoSystem;
        protected global::System.Web.UI.WebControls.LinkButton lnkItemSelectedSystem;
    }
}
