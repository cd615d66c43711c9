namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
	public partial class ReportOptions
	{
		protected global::System.Web.UI.UpdatePanel UP1;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl RadCal;
		protected global::System.Web.UI.HtmlControls.HtmlTable tblDate;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow RowCal;
		protected global::Telerik.Web.UI.RadCalendar RadCalendar1;
		protected global::System.Web.UI.WebControls.LinkButton ShowDateRange;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl RadDatePicker;
		protected global::System.Web.UI.HtmlControls.HtmlTable Table1;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
		protected global::Telerik.Web.UI.RadDatePicker RadStartDate;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
		protected global::Telerik.Web.UI.RadDatePicker RadEndDate;
		protected global::System.Web.UI.WebControls.LinkButton ShowCalendar;
		protected global::Telerik.Web.UI.RadDatePicker RadDatePicker1;
		protected global::System.Web.UI.HtmlControls.HtmlTable LegendTable;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow MaxRows;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblMaxRows;
		protected global::System.Web.UI.WebControls.DropDownList MaxRowsList;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow SortChoice;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblSortChoice;
		protected global::System.Web.UI.WebControls.DropDownList SortList;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow SortOrder;
		protected global::System.Web.UI.WebControls.DropDownList SortOrderList;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow ChartChoice;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblChartChoice;
		protected global::System.Web.UI.WebControls.DropDownList ChartList;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow Value1;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblValue1;
		protected global::System.Web.UI.WebControls.DropDownList Value1List;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow Value2;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblValue2;
		protected global::System.Web.UI.WebControls.DropDownList Value2List;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow GroupBy;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel lblGroupBy;
		protected global::System.Web.UI.WebControls.DropDownList GroupByList;
		protected global::System.Web.UI.WebControls.Label lblStartingGroupBy;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow FilterBy;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
		protected global::System.Web.UI.WebControls.DropDownList FilterByList;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow FilterBySurvey;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel FilterBySurveyLabel;
		protected global::System.Web.UI.WebControls.DropDownList FilterBySurveyList;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow AjaxInterval;
		protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
		protected global::System.Web.UI.WebControls.DropDownList AjaxIntervalList;
		protected global::System.Web.UI.WebControls.Button GenReportButton;
	}
}
