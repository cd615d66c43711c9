namespace BridaNix.MRS.Tickets
{
    public partial class frmTicketPrint
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.Timer tmr1;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
        protected global::System.Web.UI.WebControls.Label lblTicketNumber;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel5;
        protected global::System.Web.UI.WebControls.Label lblEmail;
        protected global::System.Web.UI.WebControls.MultiView mvDataViews;
        protected global::System.Web.UI.WebControls.View viewDataExists;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected global::BridaNix.MRS.UserControls.TicketControls.TicketViewer TicketViewer1;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected global::BridaNix.MRS.UserControls.TicketControls.TicketDetailsPanel TicketDetailsPanel1;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
        protected global::BridaNix.MRS.UserControls.CustomFields TicketCustomFields1;
        protected global::System.Web.UI.WebControls.View viewNoData;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel6;
    }
}
