namespace BridaNix.MRS.Main
{
    public partial class frmMySettings
    {
        protected global::BridaNix.MRS.Main.WebParts.BreadcrumbsPanel BreadcrumbsPanel1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl EmailVerifyDiv;
        protected global::System.Web.UI.WebControls.Label EmailVerifyLabel;
        protected global::EvbeDex.Web.Controls.SimpleButton ResendIcon;
        protected global::System.Web.UI.WebControls.TextBox RealNameBox;
        protected global::System.Web.UI.WebControls.Label RealNameLabel;
        protected global::System.Web.UI.WebControls.TextBox EmailBox;
        protected global::System.Web.UI.WebControls.Label EmailLabel;
        protected global::System.Web.UI.WebControls.DropDownList TimeZoneList;
        protected global::System.Web.UI.WebControls.DropDownList LanguageList1;
        protected global::EvbeDex.Web.Controls.SimpleButton SaveDetailsIcon;
        protected global::System.Web.UI.WebControls.Panel ChangePasswordPanel;
        protected global::System.Web.UI.WebControls.TextBox OldPasswordBox;
        protected global::System.Web.UI.WebControls.TextBox PasswordBox1;
        protected global::System.Web.UI.WebControls.TextBox PasswordBox2;
        protected global::EvbeDex.Web.Controls.SimpleButton SavePasswordIcon;
    }
}
