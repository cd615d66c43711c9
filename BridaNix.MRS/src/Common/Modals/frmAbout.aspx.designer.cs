namespace BridaNix.MRS.Common.Modals
{
    public partial class frmAbout
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClose;
        protected global::System.Web.UI.WebControls.Literal ProductName;
        protected global::System.Web.UI.WebControls.Literal ProductVersion;
        protected global::System.Web.UI.WebControls.Literal CopyrightInfo;
        protected global::System.Web.UI.WebControls.Literal RightsInfo;
        protected global::System.Web.UI.WebControls.Literal aboutDisclaimer;
    }
}
