namespace BridaNix.MRS.News
{
    public partial class frmNewsItemSearch
    {
        protected global::EvbeDex.Web.WebControls.MenuBar menuBarNewsItemSearch;

        protected global::EvbeDex.Web.WebControls.MenuItem btnSearch;

        protected global::EvbeDex.Web.WebControls.MenuItem btnClear;

        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;

        protected global::EvbeDex.HyperControls.TextSetting txtSearchString;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlBrand;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlStatus;

        protected global::EvbeDex.Web.WebControls.DateSetting DateRange;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlMaxResults;
    }
}
