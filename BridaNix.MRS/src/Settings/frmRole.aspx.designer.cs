namespace BridaNix.MRS.Settings
{
    public partial class frmRole
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabOptions;
        protected global::Telerik.Web.UI.RadTab tabKBArticles;
        protected global::Telerik.Web.UI.RadTab tabNewsItems;
        protected global::Telerik.Web.UI.RadTab tabTickets;
        protected global::Telerik.Web.UI.RadTab tabReports;
        protected global::Telerik.Web.UI.RadTab tabManagementArea;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PageViewOptions;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.TextSetting RoleName;
        protected global::EvbeDex.HyperControls.DropDownSetting RoleCategory;
        protected global::EvbeDex.HyperControls.DropDownSetting KbArticlePermissions_Employee;
        protected global::EvbeDex.HyperControls.DropDownSetting NewsItemPermissions_Employee;
        protected global::EvbeDex.HyperControls.DropDownSetting TicketPermissions;
        protected global::EvbeDex.HyperControls.DropDownSetting ReportPermissions;
        protected global::EvbeDex.HyperControls.DropDownSetting KbArticlePermissions_User;
        protected global::EvbeDex.HyperControls.DropDownSetting NewsItemPermissions_User;
        protected global::EvbeDex.HyperControls.DropDownSetting ManagePermissions;
        protected global::Telerik.Web.UI.RadPageView PageViewReports;
        protected global::System.Web.UI.UpdatePanel UpdatePanelReports;
        protected global::EvbeDex.HyperControls.SettingsContainer scReports;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chkReports;
        protected global::Telerik.Web.UI.RadPageView PageViewKbArticles;
        protected global::System.Web.UI.UpdatePanel UpdatePanelKb;
        protected global::EvbeDex.HyperControls.SettingsContainer scKbArticlesOptions;
        protected global::EvbeDex.HyperControls.CheckBoxSetting ApplyParentKbCategoryPermissions;
        protected global::EvbeDex.HyperControls.SettingsContainer scLabel;
        protected global::EvbeDex.HyperControls.ExtensibleSetting exSetting1;
        protected global::EvbeDex.HyperControls.SettingsContainer scKbArticles;
        protected global::Telerik.Web.UI.RadPageView PageViewNewsItems;
        protected global::System.Web.UI.UpdatePanel UpdatePanelNews;
        protected global::EvbeDex.HyperControls.SettingsContainer scNewsItems;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chkNewsItems;
        protected global::Telerik.Web.UI.RadPageView PageViewTickets;
        protected global::System.Web.UI.UpdatePanel UpdatePanelTickets;
        protected global::EvbeDex.HyperControls.SettingsContainer scTickets;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chkTickets;
        protected global::Telerik.Web.UI.RadPageView PageViewManagementArea;
        protected global::System.Web.UI.UpdatePanel UpdatePanelManagementArea;
        protected global::EvbeDex.HyperControls.SettingsContainer scManagementArea;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chkManagementArea;
    }
}
