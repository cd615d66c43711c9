namespace BridaNix.MRS.Settings
{
    public partial class frmSetupWizard
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon PrevIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon NextIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon HelpIcon;
        protected global::System.Web.UI.WebControls.Literal LeftTextLiteral;
        protected global::System.Web.UI.WebControls.Literal OnlineHelpLinkLiteral;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PageViewLicensing;
        protected global::EvbeDex.HyperControls.SettingsHeader licenseNote;
        protected global::EvbeDex.HyperControls.SettingsHeader licenseMoreInfoNote;
        protected global::EvbeDex.HyperControls.TextSetting txtLicenseKey;
        protected global::EvbeDex.HyperControls.TextSetting txtLicenseEmailAddress;
        protected global::EvbeDex.HyperControls.PasswordSetting txtLicensePassword;
        protected global::Telerik.Web.UI.RadPageView PageViewSystemAdmin;
        protected global::EvbeDex.HyperControls.TextSetting txtAdminUsername;
        protected global::EvbeDex.HyperControls.PasswordSetting txtAdminPassword1;
        protected global::EvbeDex.HyperControls.PasswordSetting txtAdminPassword2;
        protected global::Telerik.Web.UI.RadPageView PageViewCompanyInfo;
        protected global::EvbeDex.HyperControls.TextSetting txtCompanyName;
        protected global::EvbeDex.HyperControls.TextSetting txtCompanyUrl;
        protected global::EvbeDex.HyperControls.TextSetting txtPortalUrl;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlTimeZone;
        protected global::System.Web.UI.WebControls.FileUpload LogoImageUpload;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkPublicSiteLogoEnabled;
        protected global::Telerik.Web.UI.RadPageView PageViewDepartments;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableSupportDept;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableLiveChatSupport;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableSalesDept;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableLiveChatSales;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableBillingDept;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableLiveChatBilling;
        protected global::Telerik.Web.UI.RadPageView PageViewAgents;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtAgentUsernames;
        protected global::Telerik.Web.UI.RadPageView PageViewAgentsInGroups;
        protected global::EvbeDex.HyperControls.TextSetting txtAgentUsername;
        protected global::EvbeDex.HyperControls.TextSetting txtAgentDisplayName;
        protected global::EvbeDex.HyperControls.PasswordSetting txtAgentPassword1;
        protected global::EvbeDex.HyperControls.PasswordSetting txtAgentPassword2;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlAgentRole;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkAgentInSupport;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkAgentInSales;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkAgentInBilling;
        protected global::Telerik.Web.UI.RadPageView PageViewCustomFields;
        protected global::Telerik.Web.UI.RadPageView PageViewEmail;
        protected global::BridaNix.MRS.UserControls.SMTPForm SMTPForm1;
        protected global::Telerik.Web.UI.RadPageView PageViewThankYou;
    }
}
