namespace BridaNix.MRS.WhosOn
{
    public partial class frmWhosOnPrint
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.Timer tmr1;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
        protected global::System.Web.UI.WebControls.Label lblIPAddress;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel5;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.MultiView mvDataViews;
        protected global::System.Web.UI.WebControls.View viewDataExists;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected global::BridaNix.MRS.UserControls.WhosOnControls.WhosOnVisitor pgeVisitor;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected global::BridaNix.MRS.UserControls.WhosOnControls.WhosOnPageHistory pgePageHistory;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
        protected global::BridaNix.MRS.UserControls.WhosOnControls.WhosOnPageSummary pgePageSummary;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel7;
        protected global::BridaNix.MRS.UserControls.WhosOnControls.WhosOnInvitationHistory pgeInvitationHistory;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel8;
        protected global::BridaNix.MRS.UserControls.WhosOnControls.WhosOnInvitationSummary pgeInvitationSummary;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel9;
        protected global::BridaNix.MRS.UserControls.WhosOnControls.WhosOnCustomVariables pgeCustomVariables;
        protected global::System.Web.UI.WebControls.View viewNoData;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel6;
    }
}
