namespace BridaNix.MRS.Content
{
    public partial class frmKBSearch
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SearchIcon;
        protected global::EvbeDex.HyperControls.TextSetting txtSearchString;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlFolder;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlBrand;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlStatus;
        protected global::EvbeDex.Web.Controls.DateTimeRangeSetting DateRangeCreated;
        protected global::EvbeDex.Web.Controls.DateTimeRangeSetting DateRangeLastModified;
        protected global::EvbeDex.Web.Controls.DateTimeRangeSetting DateRangeLastReview;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlMaxResults;
    }
}
