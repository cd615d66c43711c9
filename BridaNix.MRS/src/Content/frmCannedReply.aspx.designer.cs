namespace BridaNix.MRS.Content
{
    public partial class frmCannedReply
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon DeleteIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon MarkReviewedIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabCompose;
        protected global::Telerik.Web.UI.RadTab tabOptions;
        protected global::Telerik.Web.UI.RadTab tabStats;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PageViewCompose;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected global::EvbeDex.Web.ValidatedControls.VTextBox txtResponseName;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected global::System.Web.UI.WebControls.DropDownList lstCategory;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
        protected global::System.Web.UI.WebControls.DropDownList lstAssignTo;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
        protected global::System.Web.UI.WebControls.DropDownList lstLanguage;
        protected global::System.Web.UI.WebControls.TextBox txtResponseBodyPlain;
        protected global::Telerik.Web.UI.RadEditor RadText;
        protected global::Telerik.Web.UI.RadPageView PageViewOptions;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlCannedReplyType;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkDraft;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkNeedsReview;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkStale;
        protected global::EvbeDex.HyperControls.TextSetting txtNeedsAttentionNote;
        protected global::Telerik.Web.UI.RadPageView PageViewStats;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::BridaNix.MRS.Content.Controls.CannedReplyStatisticsPanel CannedReplyStatisticsPanel1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow GenericWindow;
    }
}
