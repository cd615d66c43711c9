namespace BridaNix.MRS.CallLogs
{
    public partial class frmCallLogSearch
    {
        protected EvbeDex.Web.WebControls.MenuBar menuBarCallLogSearch;
        protected EvbeDex.Web.WebControls.MenuItem btnSearch;
        protected EvbeDex.Web.WebControls.MenuItem btnClear;
        protected EvbeDex.HyperControls.HyperTabStrip TabStrip;
        protected EvbeDex.HyperControls.HyperTabItem tabOptions;
        protected EvbeDex.HyperControls.HyperTabItem tabCustomFields;
        protected EvbeDex.HyperControls.HyperMultiPage MP1;
        protected EvbeDex.HyperControls.HyperPageView PageViewOptions;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.DropDownSetting ddlSearchMode;
        protected EvbeDex.HyperControls.TextSetting txtCallNumber;
        protected EvbeDex.HyperControls.TextSetting txtSearchString;
        protected EvbeDex.HyperControls.TextSetting txtSubject;
        protected EvbeDex.HyperControls.TextSetting txtPhoneNumber;
        protected EvbeDex.HyperControls.TextSetting txtEmailAddress;
        protected EvbeDex.Web.WebControls.DateSetting DateRange;
        protected EvbeDex.Web.WebControls.DateSetting CreationDateRange;
        protected EvbeDex.Web.WebControls.DateSetting ModifiedDateRange;
        protected EvbeDex.HyperControls.DropDownSetting ddlGroup;
        protected EvbeDex.HyperControls.DropDownSetting ddlAgent;
        protected EvbeDex.HyperControls.DropDownSetting ddlMaxResults;
        protected EvbeDex.HyperControls.HyperPageView PageViewCustomFields;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainerCF;
    }
}
