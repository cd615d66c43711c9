namespace BridaNix.MRS.Reports
{
    public partial class ViewReport
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddFavoritesIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon EmailIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon ExportIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon FilterIcon;
        protected global::Telerik.Web.UI.RadSplitter RadSplitter1;
        protected global::Telerik.Web.UI.RadPane ContentLeftPanel;
        protected global::System.Web.UI.UpdatePanel UP1;
        protected global::System.Web.UI.WebControls.Literal litReport;
        protected global::System.Web.UI.Timer Timer1;
        protected global::Telerik.Web.UI.RadSplitBar VertSplit1;
        protected global::Telerik.Web.UI.RadPane ContentRightPanel;
        protected global::BridaNix.MRS.UserControls.PanelBarTemplates.ReportOptions ReportOptionsControl;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow AddFavoriteReportWindow;
        protected global::Telerik.Web.UI.RadWindow ExportReportWindow;
        protected global::Telerik.Web.UI.RadWindow AddEmailReportWindow;
        protected global::System.Web.UI.UpdatePanel UP2;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel lblFilter;
        protected FilterProperties FilterProperties1;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnApply;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon PrinterIcon;
    }
}
