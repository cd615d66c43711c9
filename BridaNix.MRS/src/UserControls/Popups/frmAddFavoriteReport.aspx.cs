/*
 * A popup that saves a report's options as a favourite for the management user. Page_Load fetches
 * the report named by the reportID query value and lets LoadOptionValues reveal and fill one
 * dropdown per visible report option. It then preselects ReportUpdater values in the dropdowns
 * that are visible. OKButton_Click fetches the report again and validates the name through
 * ValidateInput. It then builds a FavoriteReportEntity from the dropdowns, saves it and writes a
 * script that closes the popup and reloads the left bar.
 */
using System;
using System.Xml.XPath;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;

using BridaNix.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses.Validation;

using EvbeDex.ReportEngine;

namespace BridaNix.MRS.UserControls.Popups
{
	public partial class frmAddFavoriteReport : CustomPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// Popup style and no-cache head items are set on every request, postbacks included.
			PopupStyle = PopupType.Remote;
			AddNoCacheHeadItems();

			if (!IsPostBack)
			{
				Report rpt = ReportingEngine.GetReport(Request.QueryString["reportID"], null);

				// The preselection below checks the Visible flags that LoadOptionValues sets, so
				// this loop has to run first.
				for (int i = 0; i < rpt.UsedDefinition.RptOptions.Count; i++)
				{
					if (rpt.UsedDefinition.RptOptions[i].Visible)
						LoadOptionValues(rpt, i);
				}
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.Today, "Today"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.Yesterday, "Yesterday"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.Last7Days, "Last7Days"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.Last30Days, "Last30Days"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.WeekToDate, "WeekToDate"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.MonthToDate, "MonthToDate"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.QuarterToDate, "QuarterToDate"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.YearToDate, "YearToDate"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastWeek, "LastWeek"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastMonth, "LastMonth"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastQuarter, "LastQuarter"));
				ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastYear, "LastYear"));
				ddlDateRange.SelectedIndex = 2; //"Last7Days" Should be the initial value.
				txtReportItem.Text = rpt.UsedDefinition.ReportTitle;
				txtName.Text = rpt.UsedDefinition.ReportTitle;
				if (ddlRows.Visible) { ddlRows.SelectedValue = ReportUpdater.MaxRows; }
				if (ddlSortBy.Visible) { ddlSortBy.SelectedValue = ReportUpdater.Sort; }
				if (ddlSortOrder.Visible) { ddlSortOrder.SelectedValue = ReportUpdater.SortOrder; }
				if (ddlChart.Visible) { ddlChart.SelectedValue = ReportUpdater.ChartType; }
				if (ddlValue1.Visible) { ddlValue1.SelectedValue = ReportUpdater.Value1; }
				if (ddlValue2.Visible) { ddlValue2.SelectedValue = ReportUpdater.Value2; }
				if (ddlGroupBy.Visible) { ddlGroupBy.SelectedValue = ReportUpdater.GroupBy; }
				if (ddlFilterBy.Visible) { ddlFilterBy.SelectedValue = ReportUpdater.FilterBy; }
			}
		}
		/// <summary>
		/// Adds one item per value of option i to the dropdown chosen by the option's Name and
		/// makes that dropdown visible; option names outside the switch are ignored. It is called
		/// per visible option from Page_Load, and again from OKButton_Click after failed
		/// validation.
		/// </summary>
		private void LoadOptionValues(Report Rpt, int i)
		{
			for (int j = 0; j < Rpt.UsedDefinition.RptOptions[i].Values.Count; j++)
			{
				if (Rpt.UsedDefinition.RptOptions[i].Visible)
				{
					switch (Rpt.UsedDefinition.RptOptions[i].Name)
					{
						case "MaxRows":
							ddlRows.Visible = true;
							ddlRows.Items.Add(Rpt.UsedDefinition.RptOptions[i].Values[j]);
							break;

						case "Sort":
							ddlSortBy.Visible = true;
							ddlSortBy.Items.Add(new ListItem(ReportingEngine.GetReportTitle(Rpt, Rpt.UsedDefinition.RptOptions[i].Values[j]), Rpt.UsedDefinition.RptOptions[i].Values[j]));
							break;

						case "SortOrder":
							ddlSortOrder.Visible = true;
							// Labels are resource keys built from the value with its spaces
							// removed, while the item value keeps them; for example, a Chart value
							// "Bar Chart" looks up "~Reporting_BarChart".
							ddlSortOrder.Items.Add(new ListItem(GlobalString("@" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j]));
							break;

						case "Chart":
							ddlChart.Visible = true;
							ddlChart.Items.Add(new ListItem(GlobalString("~Reporting_" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j]));
							break;

						case "Value1":
							ddlValue1.Visible = true;
							ddlValue1.Items.Add(new ListItem((ReportingEngine.GetReportTitle(Rpt, Rpt.UsedDefinition.RptOptions[i].Values[j])), Rpt.UsedDefinition.RptOptions[i].Values[j]));
							break;

						case "Value2":
							ddlValue2.Visible = true;
							ddlValue2.Items.Add(new ListItem((ReportingEngine.GetReportTitle(Rpt, Rpt.UsedDefinition.RptOptions[i].Values[j])), Rpt.UsedDefinition.RptOptions[i].Values[j]));
							break;

						case "GroupBy":
							ddlGroupBy.Visible = true;

							// CustomFieldValue expands into one item per custom data field, each
							// valued "CustomFieldValue|<field ID>" so the chosen field travels in
							// GroupBy. Without enterprise functionality, continue moves to the
							// next value and adds no custom-field items, although ddlGroupBy is
							// already visible.
							if (Rpt.UsedDefinition.RptOptions[i].Values[j] == "CustomFieldValue")
							{
								//Skip if not enterprise
								if (!HasEnterpriseFunctionality) continue;

								//Load up the custom fields
								foreach (CustomDataFieldEntity fld in CustomDataFieldCache.GetAll())
								{
									string fieldName = GlobalStringNoReplaceIfNotPresent(fld.DisplayName);
									ddlGroupBy.Items.Add(new ListItem(string.Format(GlobalStrings.GroupByFormatter_CustomField, fieldName),
										"CustomFieldValue|" + fld.CustomFieldID));
								}
							}
							else
							{
								ddlGroupBy.Items.Add(new ListItem(GlobalString("~Reporting_" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j]));
							}
							break;

						case "FilterBy":
							ddlFilterBy.Visible = true;
							// ReportHelper.LoadFilterList receives the option and value indexes
							// and fills the inner DropDownList directly.
							ReportHelper.LoadFilterList(ddlFilterBy.DropDownList, Rpt, i, j);
							break;
					}
				}
			}
		}
		protected void OKButton_Click(object sender, EventArgs e)
		{
			// The report is fetched again from the query string because Page_Load keeps nothing
			// from it across the postback.
			Report rpt = ReportingEngine.GetReport(Request.QueryString["reportID"], null);

			// On failed validation the option lists are filled again through LoadOptionValues
			// before returning with ResultFailure set.
			if (!ValidateInput())
			{
				for (int i = 0; i < rpt.UsedDefinition.RptOptions.Count; i++)
				{
					if (rpt.UsedDefinition.RptOptions[i].Visible)
						LoadOptionValues(rpt, i);
				}
				return;
			}

			// Chart columns are stored as "<Value1>|<Value2>", for example values A and B give
			// "A|B".
			string chartColTemp = ddlValue1.SelectedValue + "|" + ddlValue2.SelectedValue;

			// ChartType is forced to "None" when both chart values are none; the comparison
			// ignores case, e.g. "None|None". SortBy becomes "<column>|D" or "<column>|A".
			// A hidden rows dropdown leaves MaxRows empty, as the favourite editor does.
			var fen = new FavoriteReportEntity
			{
				UserID = UserHelper.ManagementUser.UserID,
				DisplayName = txtName.Text,
				ReportItemGuid = new Guid(rpt.UsedDefinition.ReportID),
				ChartColumns = chartColTemp,
				GroupBy = ddlGroupBy.SelectedValue,
				FilterBy = ddlFilterBy.SelectedValue,
				ChartType = (chartColTemp.ToUpper() != "NONE|NONE") ? ddlChart.SelectedValue : "None",
				SortBy = ddlSortBy.SelectedValue + "|" + (ReportUpdater.DetermineDBSortOrder(ddlSortOrder.SelectedValue) ? "D" : "A"),
				DateRange = ddlDateRange.SelectedValue,
				MaxRows = ddlRows.Visible ? Int32.Parse(ddlRows.SelectedValue) : (int?)null
			};
			// Reaching Save requires ReportID to parse as a GUID and, when ddlRows is visible, its
			// value to parse as an integer; either failure throws inside the initializer above.
			fen.Save();

			// The script runs in the popup after the postback, closing it and reloading the left
			// bar.
			InjectScript.Text = "<script>ClosePopup();ReloadLeftBar();</script>";
		}

		/// <summary>
		/// Checks the trimmed name: an empty one gives the no-name error, otherwise
		/// InputValidator.ValidateItemName decides and its message becomes ResultFailure.
		/// DisplayName is saved from txtName.Text without trimming.
		/// </summary>
		private bool ValidateInput()
		{
			string message;

			string cleanName = txtName.Text.Trim();
			if (cleanName.Length == 0)
			{
				ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmAddFavoriteReport.ErrorFavoriteNoName;
				return false;
			}

			//Validate the name
			if (!InputValidator.ValidateItemName(cleanName, out message))
			{
				ResultFailure = message;
				return false;
			}

			return true;
		}
	}
}
