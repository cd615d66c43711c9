/*
 * Code-behind for a report options panel. It shows or hides option rows, keeps one report date
 * range in sync between a calendar, two date pickers and ReportUpdater, and raises
 * GetReportClicked with the chosen settings. Dates read from the visible control pass through
 * SetSessionCalendarDates, which checks them, pushes them back into the controls through
 * UpdateDates, and stores them in ReportUpdater. FireGetReportClicked then reads the stored dates.
 * LoadDefaultDateRange only acts on a first request, seeding a range when ReportUpdater has none
 * or when forced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using EvbeDex.ReportEngine;
using System.Web.UI;
using EvbeDex.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;
using BridaNix.Business;
using BridaNix.Data;
using EvbeDex.Licensing;
using EvbeDex.Web.Localization;
using BridaNix.HelperClasses.Reporting;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
	public partial class ReportOptions : SmarterPanelItem
	{
		#region Public Variables and Properties

		#region Show Properties
		public bool ShowMaxRows
		{ set { MaxRows.Visible = value; } get { return MaxRows.Visible; } }
		public bool ShowSortChoice
		{ set { SortChoice.Visible = value; } get { return SortChoice.Visible; } }
		/// <summary>
		/// Toggles both the sort list and the sort order row, while the getter reads only the sort
		/// list.
		/// </summary>
		public bool ShowSortOrder
		{ set { SortList.Visible = value; SortOrder.Visible = value; } get { return SortList.Visible; } }
		public bool ShowChartChoice
		{ set { ChartChoice.Visible = value; } get { return ChartChoice.Visible; } }
		public bool ShowValue1
		{ set { Value1.Visible = value; } get { return Value1.Visible; } }
		public bool ShowValue2
		{ set { Value2.Visible = value; } get { return Value2.Visible; } }
		public bool ShowGroupBy
		{ set { GroupBy.Visible = value; } get { return GroupBy.Visible; } }
		public bool ShowFilterBy
		{ set { FilterBy.Visible = value; } get { return FilterBy.Visible; } } 
		public bool ShowFilterBySurvey
		{ set { FilterBySurvey.Visible = value; } get { return FilterBySurvey.Visible; } }
		public bool ShowAjaxInterval
		{ set { AjaxInterval.Visible = value; } get { return AjaxInterval.Visible; } }
		#endregion

		#region List Properties

		public DropDownList lstMaxRows
		{ set { MaxRowsList = value; } get { return MaxRowsList; } }
		public DropDownList lstSortList
		{ set { SortList = value; } get { return SortList; } }
		public DropDownList lstSortOrder
		{ set { SortOrderList = value; } get { return SortOrderList; } }
		public DropDownList lstValue1
		{ set { Value1List = value; } get { return Value1List; } }
		public DropDownList lstValue2
		{ set { Value2List = value; } get { return Value2List; } }
		public DropDownList lstGroupBy
		{ set { GroupByList = value; } get { return GroupByList; } }
		public DropDownList lstFilterBy
		{ set { FilterByList = value; } get { return FilterByList; } }
		public DropDownList lstFilterBySurvey
		{ get { return FilterBySurveyList; } }
		public DropDownList lstAjaxInterval
		{ set { AjaxIntervalList = value; } get { return AjaxIntervalList; } }
		public DropDownList lstChartList
		{ set { ChartList = value; } get { return ChartList; } }
		#endregion

		/// <summary>
		/// Read by FireGetReportClicked as the group-by fallback when no group-by value is chosen.
		/// </summary>
		public string FirstGroupBy
		{ set { lblStartingGroupBy.Text = value; } get { return lblStartingGroupBy.Text; } }
		/// <summary>
		/// Kept in session under a fixed key, so it is shared by every page of the session that
		/// uses this control; it returns "" when nothing is stored.
		/// </summary>
		public string ReportType
		{ 
			set { Session["LastReportTypeView"] = value; }
			get { if (Session["LastReportTypeView"] != null) return Session["LastReportTypeView"].ToString(); else return ""; }
	
		}

		#endregion

		#region Page Events

		protected void Page_Load(object sender, EventArgs e)
		{
            #region CSS Linking for RadControls

            // The theme's calendar and input stylesheets are linked into the page header on each
            // load, using the app's virtual path and the current Page.Theme.
            HtmlLink CalendarCSS = new HtmlLink();
			CalendarCSS.Href = WebPath.VirtualAppPath + "App_Themes/" + Page.Theme + "/Controls/Calendar/Calendar.css";
			CalendarCSS.Attributes.Add("rel", "stylesheet");
			CalendarCSS.Attributes.Add("type", "text/css");
			Page.Header.Controls.Add(CalendarCSS);

			HtmlLink InputCSS = new HtmlLink();
			InputCSS.Href = WebPath.VirtualAppPath + "App_Themes/" + Page.Theme + "/Controls/Input/styles.css";
			InputCSS.Attributes.Add("rel", "stylesheet");
			InputCSS.Attributes.Add("type", "text/css");
			Page.Header.Controls.Add(InputCSS);

		    RadCalendar1.RowHeaderImage = UserHelper.SelectedSkinVPath + "Images/misc/right.gif";
            RadCalendar1.ViewSelectorImage = UserHelper.SelectedSkinVPath + "Images/misc/right2.gif";

			#endregion

			RadCalendar1.EnableViewSelector = true;
			RadCalendar1.UseColumnHeadersAsSelectors = false;

			// The values are refresh intervals in milliseconds, for example 2 seconds is "2000"
			// and 10 minutes is "600000". The first item, NOREFRESH, is selected by default.
			if (!IsPostBack)
			{
				#region AjaxInterval list
				lstAjaxInterval.Items.Add(new ListItem(Strings.UserControls.PanelBarTemplates.ReportOptions.NoAutoRefresh, "NOREFRESH"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.SecondsFormatFull, 2), "2000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.SecondsFormatFull, 10), "10000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.SecondsFormatFull, 30), "30000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.MinutesFormatFull, 1), "60000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.MinutesFormatFull, 2), "120000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.MinutesFormatFull, 3), "180000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.MinutesFormatFull, 5), "300000"));
				lstAjaxInterval.Items.Add(new ListItem(string.Format(GlobalStrings.MinutesFormatFull, 10), "600000"));
				lstAjaxInterval.SelectedIndex = 0;
				#endregion
			}

		}

		/// <summary>
		/// Replaces each day cell's text with a div whose class depends on the day. Days outside
		/// the focused month are disabled, and inside it, today takes precedence over a selected
		/// day.
		/// </summary>
		public void RadCalendar1_DayRender(Object sender, Telerik.Web.UI.Calendar.DayRenderEventArgs e)
		{
			int s_month = RadCalendar1.FocusedDate.Month;
			StringBuilder sb = new StringBuilder();

			string CellStyle = "CalDay";
			if (e.Day.Date.Month != s_month)
				CellStyle = CellStyle = "CalDayDisabled";
			else
			{
				if (e.Day.IsToday)
					CellStyle = "CalDayToday";
				else
					if (e.Day.IsSelected)
						CellStyle = "CalDayHover";
			}
			sb.AppendFormat("<div class=\"{0}\">", CellStyle);
			sb.Append(e.Day.Date.Day);
			sb.AppendFormat("</div>");
			e.Cell.Text = sb.ToString();
		}

		#endregion

		#region Custom Events

		public delegate void GetReportClickedHandler(object sender, ReportConsoleEventArgs e);

		public event GetReportClickedHandler GetReportClicked;

		protected void FireGetReportClicked(string groupBy, string filterBy)
		{
			// Nothing is raised unless a handler is attached and the management user is
			// authenticated.
			if (GetReportClicked != null && UserHelper.ManagementUser.IsAuthenticated)
			{
				ReportConsoleEventArgs args = new ReportConsoleEventArgs();
				args.FilterUserID = 0;
				args.FilterDepartmentID = 0;
				args.FilterGroupID = 0;
				args.CustomFieldID = 0;
				args.StartDate = ReportUpdater.StartDate;
				args.EndDate = ReportUpdater.EndDate;
				args.TimeZone = UserHelper.ManagementUser.TimeZone;
				// With an empty groupBy and an empty FirstGroupBy the result is "Daily"; with an
				// empty groupBy and FirstGroupBy "Weekly" it is "Weekly".
				args.GroupBy = String.IsNullOrEmpty(groupBy)?(FirstGroupBy == ""? "Daily" : FirstGroupBy) : groupBy;
				// A filter made only of whitespace is sent as "".
				args.FilterBy = (!String.IsNullOrEmpty(filterBy) && filterBy.Trim() != "") ? filterBy : "";
                // An empty selection maps to -1, the same value as the ChooseOne entry.
                // Convert.ToInt32 throws on a non-numeric value.
                args.FilterSurveyID = !String.IsNullOrEmpty(FilterBySurveyList.SelectedValue) ? Convert.ToInt32(FilterBySurveyList.SelectedValue) : -1;
                


				GetReportClicked(this, args);
			}
		}

		#endregion

		#region Private and Protected Methods

		/// <summary>
		/// Helper function for manually calling report refresh
		/// </summary>
		public void GetReport()
		{
			// Saves the range from the controls first, so the event carries the current selection.
			// On a postback the MinValue arguments are replaced by dates read from the visible
			// date control.
			SetSessionCalendarDates(DateTime.MinValue, DateTime.MinValue);
			FireGetReportClicked(lstGroupBy.SelectedValue, lstFilterBy.SelectedValue);
		}

		/// <summary>
		/// Sets the dates on the calendar and in the reportupdater settings
		/// </summary>
		private void SetSessionCalendarDates(DateTime dtStart,DateTime dtEnd)
		{
			DateTime start;
			DateTime end;
			string errorMessage = null;

			// If the pickers hold a start after the end, they are swapped before being read. For
			// example, 10 March to 2 March becomes 2 March to 10 March.
			if (RadStartDate.SelectedDate != null && RadEndDate.SelectedDate != null)
				CheckDates(RadStartDate.SelectedDate.Value.Date, RadEndDate.SelectedDate.Value.Date);

			try
			{
				// On a first request the stored range is restored when both ends are set;
				// otherwise the arguments are used as passed.
				if (IsPostBack == false)
				{
					// Restore from session settings if any
					if (ReportUpdater.StartDate != DateTime.MinValue && ReportUpdater.EndDate != DateTime.MinValue)
					{
						dtStart = ReportUpdater.StartDate;
						dtEnd = ReportUpdater.EndDate;
					}
				}
				else // processing POST backs from the form
				{
					// Find the range in the calendar
					dtStart = DateTime.MinValue;
					dtEnd = DateTime.MaxValue;

					if (RadCal.Visible)
					{
						// Starting from the extremes lets the first selected date replace both
						// ends. The loop then keeps the earliest and latest, so selecting the 5th,
						// 3rd and 9th gives the 3rd through the 9th.
						start = DateTime.MaxValue;
						end = DateTime.MinValue;
                        
						if (dtStart <= dtEnd)
						{
							if (RadCalendar1.SelectedDates.Count > 0)
							{
								foreach (RadDate dt in RadCalendar1.SelectedDates)
								{
									if (dt.Date < start) start = dt.Date;
									if (dt.Date > end) end = dt.Date;
								}
							}
							else
							{
								// With no days selected, the range becomes today in UTC.
								start = DateTime.UtcNow;
								end = DateTime.UtcNow;
							}
							dtStart = start;
							dtEnd = end;	
						}	
						else
						{
							dtStart = DateTime.UtcNow;
							dtEnd = DateTime.UtcNow;
						}

					}
					else if (RadDatePicker.Visible)
					{
                        // Value throws when a picker is empty, and the catch below reports that as
                        // invalid dates.
                        dtStart = RadStartDate.SelectedDate.Value; ;
                        dtEnd = RadEndDate.SelectedDate.Value;
					}

                    dtStart = dtStart.Date;
					// For example, an end of 2 March 14:00 becomes 2 March 23:59:59.999.
					dtEnd = dtEnd.Date.AddDays(1).AddMilliseconds(-1); //make sure the date range include everything through the selected day
					if (dtStart > dtEnd)
					{
						errorMessage = Strings.UserControls.PanelBarTemplates.ReportOptions.ErrorDatesInverted;
					}
				}

				// Set the start and end
				UpdateDates(dtStart, dtEnd);
			}
			catch
			{
				// Any exception while reading the controls lands here. The error is shown below and
				// the dates computed so far are not stored.
				errorMessage = Strings.UserControls.PanelBarTemplates.ReportOptions.ErrorDatesInvalid;
			}

			// On error the host page, which must be a CustomPage, shows the message, and
			// ReportUpdater keeps its previous range. In the inverted case UpdateDates has already
			// run, so the controls change while the stored range does not.
			if (errorMessage != null)
			{
				((CustomPage)Page).ResultFailure = errorMessage;
				return;
			}

			// Save off settings in ReportUpdater
			ReportUpdater.StartDate = dtStart;
			ReportUpdater.EndDate = dtEnd;
		}

		/// <summary>
		/// Checks the dates to make sure they are in the correct order.
		/// </summary>
		/// <param name="dtStart">The dt start.</param>
		/// <param name="dtEnd">The dt end.</param>
		private void CheckDates(DateTime dtStart, DateTime dtEnd)
		{
			// Make sure like b4 and after or equal
			if (dtStart <= dtEnd)
				return;

			// Go ahead and invert entry (they typed it wrong)
			DateTime swaptemp = dtStart;
			dtStart = dtEnd;
			dtEnd = swaptemp;
			// The swap only reaches the two pickers; the caller's variables keep the values it
			// passed.
			RadStartDate.SelectedDate = dtStart;
			RadEndDate.SelectedDate = dtEnd;
		}

		/// <summary>
		/// Updates the dates on the calendar
		/// </summary>
		private void UpdateDates(DateTime dtStart, DateTime dtEnd)
		{
			// CheckDates only rewrites the pickers. The loop and the final picker assignments
			// below use dtStart and dtEnd as passed.
			CheckDates(dtStart, dtEnd);

			RadCalendar1.SelectedDates.Clear();
			// Focuses the calendar on the end date so the month holding the end of the range is
			// displayed.
			RadCalendar1.FocusedDate = dtEnd;
			DateTime curDate = dtStart;
			// Selects every day from the start through the end's day inclusive. For example, 1
			// March to 3 March 23:59 selects three days; an end before the start selects none.
			while (curDate.Date < dtEnd.AddDays(1).Date)
			{
				RadCalendar1.SelectedDates.Add(new RadDate(curDate));
				curDate = curDate.Date.AddDays(1);
			}

			RadStartDate.SelectedDate = dtStart;
			RadEndDate.SelectedDate = dtEnd;
		}

		/// <summary>
		/// Loads the default range of dates for a report.
		/// </summary>
		/// <param name="param">The date range to select</param>
		/// <param name="isSpecial">If set to true, the default date range is loaded even when one is already set</param>
		public void LoadDefaultDateRange(string param, bool isSpecial)
		{
			// Because && binds tighter than ||, this runs on a first request either when no range
			// is stored or when isSpecial is true, and never on a postback.
			if (!IsPostBack && ReportUpdater.StartDate == DateTime.MinValue && ReportUpdater.EndDate == DateTime.MinValue || !IsPostBack && isSpecial)
			{
				DateRangeHelper dateRange = new DateRangeHelper();
				dateRange.SetDateRange(param);
				DateTime dateStart = dateRange.DTStart;
				DateTime dateEnd = dateRange.DTEnd;
				UpdateDates(dateStart, dateEnd);
				// Stored straight from the helper, without the end-of-day widening that
				// SetSessionCalendarDates applies.
				ReportUpdater.StartDate = dateRange.DTStart;
				ReportUpdater.EndDate = dateRange.DTEnd;
			}
		}

		#endregion

        /// <summary>
        /// Load drop down list of Surveys
        /// </summary>
        public void LoadSurveys()
        {
            //load drop down of surveys
            var surveys = SurveyDefinitionEntityBase.GetAll("SurveyName");
            // The ChooseOne entry's -1 matches the fallback in FireGetReportClicked. Items are
            // appended without clearing, so each call adds another full set.
            FilterBySurveyList.Items.Add(GlobalStrings.ChooseOne, -1);
            foreach (var survey in surveys)
            {
                FilterBySurveyList.Items.Add(survey.SurveyName, survey.SurveyDefinitionID);
            }
        }

		#region Control Events

		/// <summary>
		/// The range is saved from the visible control before the switch, so the date pickers open
		/// on the same range.
		/// </summary>
		protected void ShowDateRange_Click(object sender, EventArgs e)
		{
			SetSessionCalendarDates(DateTime.MinValue, DateTime.MinValue);
			RadCal.Visible = false;
			RadDatePicker.Visible = true;
		}

		protected void ShowCalendar_Click(object sender, EventArgs e)
		{
			// The range is saved from the visible pickers before the switch, so the calendar shows
			// the same range.
			SetSessionCalendarDates(DateTime.MinValue, DateTime.MinValue);
			RadCal.Visible = true;
			RadDatePicker.Visible = false;
		}

		protected void GenReportButton_Click(object sender, EventArgs e)
		{
			GetReport();
		}

		protected void RadCalendar1_SelectionChanged(Object sender, Telerik.Web.UI.Calendar.SelectedDatesEventArgs e)
		{
			// Each change of calendar selection is stored at once, so a later report uses it even
			// without another date action.
			SetSessionCalendarDates(DateTime.MinValue, DateTime.MinValue);
		}

		#endregion
	}
}
