namespace BridaNix.MRS.Settings
{
    public partial class frmSignature
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;

        protected global::Telerik.Web.UI.RadTabStrip SignatureTabStrip;

        protected global::Telerik.Web.UI.RadTab ComposeTab;

        protected global::Telerik.Web.UI.RadMultiPage SignatureMultiPage;

        protected global::Telerik.Web.UI.RadPageView ComposePageView;

        protected global::System.Web.UI.UpdatePanel DropDownUpdatePanel;

        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;

        protected global::System.Web.UI.WebControls.DropDownList BrandDropDown;

        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;

        protected global::System.Web.UI.WebControls.DropDownList DepartmentDropDown;

        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;

        protected global::System.Web.UI.WebControls.DropDownList GroupDropDown;

        protected global::EvbeDex.Web.Controls.RadEditorEx SignatureEditor;
    }
}
