namespace BridaNix.MRS.Settings
{
    public partial class frmWhosOnFilter
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnAdd;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabFilter;
        protected global::Telerik.Web.UI.RadTab tabConditions;
        protected global::System.Web.UI.UpdatePanel UpdatePanel5;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
        protected global::EvbeDex.Web.Controls.HyperTextBox txtSearchString;
        protected global::System.Web.UI.WebControls.DropDownList ddSearchType;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView PageViewFilter;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::EvbeDex.HyperControls.TextSetting txtFilterName;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlBrand;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkFilterEnabled;
        protected global::Telerik.Web.UI.RadPageView PageViewConditions;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel4;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::System.Web.UI.WebControls.LinkButton RefreshHiddenField;
        protected global::System.Web.UI.UpdatePanel UpdatePanel6;
        protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
    }
}
