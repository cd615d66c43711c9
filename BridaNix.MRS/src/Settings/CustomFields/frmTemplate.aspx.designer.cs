namespace BridaNix.MRS.Settings.CustomFields
{
    public partial class frmTemplate
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnAddField;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabSettings;
        protected global::Telerik.Web.UI.RadTab tabFields;
        protected global::Telerik.Web.UI.RadTab tabSearches;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PageViewSettings;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.TextSettingEx txtDisplayName;
        protected global::Telerik.Web.UI.RadPageView PageViewFields;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::System.Web.UI.WebControls.LinkButton RefreshHiddenField;
        protected global::Telerik.Web.UI.RadPageView PageViewSearches;
        protected global::System.Web.UI.WebControls.PlaceHolder SearchDefinitions;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl NoSearchDefinitionsDiv;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
    }
}
