namespace BridaNix.MRS.Reports
{
    public partial class frmCustomReportItem
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::System.Web.UI.UpdatePanel UP1;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlReportItem;
        protected global::EvbeDex.HyperControls.TextSetting txtDisplayName;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlDateRange;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlRows;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlSortBy;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlSortOrder;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlChart;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlValue1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlValue2;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlGroupBy;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlFilterBy;
    }
}
