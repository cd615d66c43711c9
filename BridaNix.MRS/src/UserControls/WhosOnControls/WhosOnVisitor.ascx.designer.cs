namespace BridaNix.MRS.UserControls.WhosOnControls
{
    public partial class WhosOnVisitor
    {
        protected global::System.Web.UI.WebControls.Label lblSessionStarted;
        protected global::System.Web.UI.WebControls.Label lblIdle;
        protected global::System.Web.UI.WebControls.Label lblDuration;
        protected global::System.Web.UI.WebControls.Label lblUsername;
        protected global::System.Web.UI.WebControls.Label lblEmail;
        protected global::System.Web.UI.WebControls.Label lblFullName;
        protected global::System.Web.UI.WebControls.Label lblBrowser;
        protected global::System.Web.UI.WebControls.Label lblOperatingSystem;
        protected global::System.Web.UI.WebControls.Label lblLanguageLocale;
        protected global::System.Web.UI.WebControls.Label lblCountry;
        protected global::System.Web.UI.WebControls.Label lblRegion;
        protected global::System.Web.UI.WebControls.Label lblCity;
        protected global::System.Web.UI.WebControls.Label lblHostName;
        protected global::System.Web.UI.WebControls.Label lblHostDomain;
    }
}
