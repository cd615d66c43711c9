namespace BridaNix.MRS.UserControls.Popups
{
	public partial class frmAddFavoriteReport
	{
		protected global::System.Web.UI.WebControls.Label InjectScript;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon AddFavoriteButton;
		protected global::EvbeDex.HyperControls.TextSetting txtReportItem;
		protected global::EvbeDex.HyperControls.TextSetting txtName;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlRows;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlSortBy;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlSortOrder;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlChart;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlValue1;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlValue2;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlGroupBy;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlFilterBy;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlDateRange;
	}
}
