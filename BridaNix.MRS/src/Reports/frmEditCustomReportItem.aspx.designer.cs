namespace BridaNix.MRS.Reports
{
	public partial class frmEditCustomReportItem
	{
		protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
		protected global::System.Web.UI.UpdatePanel UP1;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel ReportItemLabel;
		protected global::System.Web.UI.WebControls.DropDownList drpReportItem;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel NameLabel;
		protected global::EvbeDex.Web.ValidatedControls.VTextBox txtName;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow DateRange;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblDateRange;
		protected global::System.Web.UI.WebControls.DropDownList drpDateRange;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow RowsRow;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel RowsLabel;
		protected global::System.Web.UI.WebControls.DropDownList drpRows;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow SortByRow;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel SortByLabel;
		protected global::System.Web.UI.WebControls.DropDownList drpSortBy;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow SortOrderRow;
		protected global::System.Web.UI.WebControls.DropDownList drpSortOrder;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow ChartRow;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel ChartLabel;
		protected global::System.Web.UI.WebControls.DropDownList drpChart;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow Value1Row;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel Value1Label;
		protected global::System.Web.UI.WebControls.DropDownList drpValue1;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow Value2Row;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel Value2Label;
		protected global::System.Web.UI.WebControls.DropDownList drpValue2;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow GroupByRow;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel GroupByLabel;
		protected global::System.Web.UI.WebControls.DropDownList drpGroupBy;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow FilterByRow;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel FilterByLabel;
		protected global::System.Web.UI.WebControls.DropDownList drpFilterBy;
	}
}
