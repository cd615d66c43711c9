/*
 * Lets a user pick a report from the reporting engine's list, set how it is shown, and store that
 * choice as either a custom report item or a favorite report. Page_Load reads three query-string
 * IDs into fields. On first load it fills the report list and calls
 * drpReportItem_SelectedIndexChanged directly. That handler rebuilds every option dropdown from
 * the chosen report's definition, then selects either the stored values (first load) or the
 * definition's defaults (postback). SaveIcon_Click validates the form and routes to
 * SaveFavoriteReport or SaveCustomReportItem; each one copies only the visible controls into the
 * entity, saves it, and registers script that moves the parent frame on.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Definition;
using BridaNix.Data;

namespace BridaNix.MRS.Reports
{
	public partial class frmEditCustomReportItem : HelperClasses.CustomPage
	{
		/// <summary>
		/// Query-string IDs; every check below treats zero as "not given", so these decide which
		/// save, cancel and restore path runs.
		/// </summary>
		protected int CustomID = 0;
		protected int FavoriteID = 0;
		protected int CustomReportItemID = 0;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect ends the response by default, so nothing below runs for pages
			// without enterprise functionality.
			if (!HasEnterpriseFunctionality)
				Response.Redirect("~/Default.aspx");

			CustomID = GetQueryInt("customId");
            FavoriteID = GetQueryInt("favoriteID");
			CustomReportItemID = GetQueryInt("customItemID");

			if (!IsPostBack)
			{
				// Asks the parent page to reload its section when the page was opened with
				// edit=true.
				if (Request.QueryString["edit"] != null && Request.QueryString["edit"] == "true")
					System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdateTree", "parent.UpdateSection('reload');", true);

				// The report list must be filled first, because the handler below selects the
				// stored report in it; the handler ignores sender and args, so nulls are passed.
				AddReportItems();

				drpReportItem_SelectedIndexChanged(null, null);
			}
		}

		private void AddReportItems()
		{
            // This only checks that a favoriteId key exists, not that it is nonzero; ASP.NET
            // query-string keys are case-insensitive, so this matches the favoriteID read in
            // Page_Load.
            if (Request.QueryString["favoriteId"] != null)
            {
                DateRange.Visible = true;

                drpDateRange.Items.Add(new ListItem(GlobalStrings.Today, "Today"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Yesterday, "Yesterday"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Last7Days, "Last7Days"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.Last30Days, "Last30Days"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.WeekToDate, "WeekToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.MonthToDate, "MonthToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.QuarterToDate, "QuarterToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.YearToDate, "YearToDate"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastWeek, "LastWeek"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastMonth, "LastMonth"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastQuarter, "LastQuarter"));
                drpDateRange.Items.Add(new ListItem(GlobalStrings.LastYear, "LastYear"));
                // Index 2 is the third item added above, so Last7Days is the default range until a
                // stored value replaces it.
                drpDateRange.SelectedIndex = 2;
            }

            string businessType = "System";

            List<ListItem> reportItems = ReportingEngine.GetReportListItems(true, "reportLevel", businessType, "ChooseOne");

            foreach (ListItem report in reportItems)
            {
                // GUID values are rewritten in "n" format in upper case so they match the strings
                // built from stored ReportItemGuid values when selecting; for example
                // "3f2504e0-4f89-11d3-9a0c-0305e82c3301" becomes
                // "3F2504E04F8911D39A0C0305E82C3301", and values that fail to parse are kept as
                // they are.
                if (!string.IsNullOrEmpty(report.Value))
                {
                    try
                    {
                        report.Value = new Guid(report.Value).ToString("n").ToUpperInvariant();
                    }
                    catch {}
                }

                drpReportItem.Items.Add(report);
            }
		}

		protected void SaveIcon_Click(object sender, EventArgs e)
		{
			// An empty value means no real report is chosen.
			if (drpReportItem.SelectedValue.Trim() == "")
			{
				ResultFailure = Strings.Reports.frmEditCustomReportItem.ErrorNoReport;
				return;
			}

			if (txtName.Text.Trim() == "")
			{
				ResultFailure = Strings.Reports.frmEditCustomReportItem.ErrorReportNoName;
				return;
			}

			// A chart was picked but the first chart value was left at index 0: the second value
			// moves up by position (Value1 index 0, Value2 index 3 becomes Value1 index 3, Value2
			// index 0), or the chart selection is reset to index 0 when there is no second value.
			if (drpChart.Visible && drpValue1.Visible && drpChart.SelectedIndex > 0 && drpValue1.SelectedIndex == 0)
			{
				if (drpValue2.Visible && drpValue2.SelectedIndex != 0)
				{
					drpValue1.SelectedIndex = drpValue2.SelectedIndex;
					drpValue2.SelectedIndex = 0;
				}
				else
					drpChart.SelectedIndex = 0;
			}

			// The favorite path wins when both IDs are set; when both are zero nothing is saved.
			if (FavoriteID != 0)
			{
				SaveFavoriteReport();
				return;
			}

			if (CustomID != 0)
			{
				SaveCustomReportItem();
			}
		}

		private void SaveCustomReportItem()
		{
			CustomReportEntity cr = CustomReportEntity.Get(CustomID);
			CustomReportItemEntity cri = null;

			// New items go to the end; with 4 existing items the new one gets DisplayOrder 5.
			int iNumItems = CustomReportItemEntity.GetByCustomReportID(CustomID).Count;

			if (CustomReportItemID != 0)
				cri = CustomReportItemEntity.Get(CustomReportItemID);
			// Also covers an ID that no longer loads, so a missing item is recreated under this
			// custom report.
			if (cri == null)
			{
				cri = new CustomReportItemEntity();
				cri.CustomReportID = CustomID;
				cri.DisplayOrder = iNumItems + 1;
			}

			// ClearValues resets DisplayOrder to 0, so it is kept aside and restored afterwards.
			var displayOrder = cri.DisplayOrder;
			ClearValues(cri);
			cri.DisplayOrder = displayOrder;

			// The dropdown value is the 32-digit "n" form, which the Guid constructor accepts.
			cri.ReportItemGuid = new Guid(drpReportItem.SelectedValue);

			if (txtName.Visible)
				cri.DisplayName = txtName.Text;

			// Each field is written only when its control is visible; ASP.NET reports a control as
			// hidden when its parent row is hidden, so options the report lacks stay null after
			// ClearValues.
			if (drpRows.Visible)
				cri.MaxRows = int.Parse(drpRows.SelectedValue);

			// Stored as "column|D" for descending and "column|A" for anything else, the form the
			// restore code splits on '|'.
			if (drpSortBy.Visible)
				cri.SortBy = drpSortBy.SelectedValue + "|" + ((drpSortOrder.SelectedValue.ToUpperInvariant() == "DESCENDING") ? "D" : "A");

			if (drpChart.Visible)
				cri.ChartType = drpChart.SelectedValue;

			// Stored as "value1|value2"; the second part can be empty.
			if (drpValue1.Visible)
				cri.ChartColumns = drpValue1.SelectedValue + "|" + drpValue2.SelectedValue;

			if (drpGroupBy.Visible)
				cri.GroupBy = drpGroupBy.SelectedValue;
			else
			{
				// Without a group-by choice, the report's startingGroupBy custom variable is used,
				// and an absent or empty variable stores null.
				Dictionary<string, string> customVariables = ReportingEngine.GetCustomVariables(drpReportItem.SelectedValue);

				string startingGroupBy = customVariables.ContainsKey("startingGroupBy") ? customVariables["startingGroupBy"] : "";

				if (startingGroupBy == "")
					cri.GroupBy = null;
				else
					cri.GroupBy = startingGroupBy;
			}

			if (drpFilterBy.Visible)
				cri.FilterBy = drpFilterBy.SelectedValue;
			else
				cri.FilterBy = null;

			cri.Save();

			// The saved ID is read back so a newly created item is known by its real ID; the
			// script then sends the parent frame to the custom report editor with addedItem=true.
			CustomReportItemID = cri.CustomReportItemID;
			System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdateRedirect", "parent.UpdateFrame('" + EvbeDex.Web.WebPath.VirtualAppPath + "Reports/frmEditCustomReport.aspx?customID=" + CustomID + "&addedItem=true');", true);
		}

        private void SaveFavoriteReport()
        {
            // Only an existing favorite is updated; this path never creates one.
            FavoriteReportEntity cri = FavoriteReportEntity.Get(FavoriteID);

            ClearValues(cri);

            cri.ReportItemGuid = new Guid(drpReportItem.SelectedValue);

            if (txtName.Visible)
                cri.DisplayName = txtName.Text;

            if (drpRows.Visible)
                cri.MaxRows = int.Parse(drpRows.SelectedValue);

            // The date range is stored only for favorites, the one case where the DateRange row
            // was shown.
            if (DateRange.Visible)
                cri.DateRange = drpDateRange.SelectedValue.ToString();

            if (drpSortBy.Visible)
                cri.SortBy = drpSortBy.SelectedValue + "|" + ((drpSortOrder.SelectedValue.ToUpperInvariant() == "DESCENDING") ? "D" : "A");

            if (drpChart.Visible)
                cri.ChartType = drpChart.SelectedValue;

            if (drpValue1.Visible)
                cri.ChartColumns = drpValue1.SelectedValue + "|" + drpValue2.SelectedValue;

            if (drpGroupBy.Visible)
                cri.GroupBy = drpGroupBy.SelectedValue;
            else
            {
                Dictionary<string, string> customVariables = ReportingEngine.GetCustomVariables(drpReportItem.SelectedValue);

                string startingGroupBy = customVariables.ContainsKey("startingGroupBy") ? customVariables["startingGroupBy"] : "";

                if (startingGroupBy == "")
                    cri.GroupBy = null;
                else
                    cri.GroupBy = startingGroupBy;
            }

            if (drpFilterBy.Visible)
                cri.FilterBy = drpFilterBy.SelectedValue;
            else
                cri.FilterBy = null;

            cri.Save();

            FavoriteID = cri.FavoriteReportID;
            // Reloads the parent section and opens the saved favorite in ViewReport.aspx.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdateRedirect", string.Format("parent.UpdateSection('reload'); parent.UpdateFrame('{0}Reports/ViewReport.aspx?favoriteID={1}');", WebPath.VirtualAppPath, FavoriteID), true);
        }
		protected void CancelIcon_Click(object sender, EventArgs e)
		{
			// Unlike saving, the custom report is checked before the favorite here.
			if (CustomID != 0)
				Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Reports\\frmEditCustomReport.aspx?customID=" + CustomID + "&addedItem=true");
            else if (FavoriteID != 0)
                Response.Redirect(WebPath.VirtualAppPath + "Reports\\ViewReport.aspx?favoriteID=" + FavoriteID);
		}

		protected void drpReportItem_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Runs before the stored selection is applied, so on first load it looks at whichever
			// report is selected at that moment.
			ChangeNameText();

			Report r = new Report();

			if (!IsPostBack)
			{
				// On first load the stored item's report is selected first, so the options below
				// are built from the right definition.
				if (CustomReportItemID != 0 && CustomID != 0)
				{
					CustomReportItemEntity cri = CustomReportItemEntity.Get(CustomReportItemID);

					if (cri != null)
						drpReportItem.SelectedValue = cri.ReportItemGuid.ToString("n").ToUpperInvariant();
				}
                else if (FavoriteID != 0)
                {
                    FavoriteReportEntity cri = FavoriteReportEntity.Get(FavoriteID);

                    if (cri != null)
                        drpReportItem.SelectedValue = cri.ReportItemGuid.ToString("n").ToUpperInvariant();
                }
			}

			r = ReportingEngine.GetReport(drpReportItem.SelectedValue);


			// Every option list and row is emptied and hidden before the rebuild, so nothing from
			// the previously chosen report survives a switch.
			ClearAll();

			for (int i = 0; i < r.UsedDefinition.RptOptions.Count; i++)
			{
				// Hidden options are skipped entirely, so their rows stay hidden and they are
				// neither saved nor restored.
				if (!r.UsedDefinition.RptOptions[i].Visible)
					continue;

				for (int j = 0; j < r.UsedDefinition.RptOptions[i].Values.Count; j++)
				{
					// A row becomes visible only when its option has at least one value, and each
					// value adds one entry to the matching dropdown.
					switch (r.UsedDefinition.RptOptions[i].Name)
					{
						case "MaxRows":
							RowsRow.Visible = true;

							drpRows.Items.Add(r.UsedDefinition.RptOptions[i].Values[j]);

							break;
						case "Sort":
							SortByRow.Visible = true;

							drpSortBy.Items.Add(new ListItem(ReportingEngine.GetReportTitle(r, r.UsedDefinition.RptOptions[i].Values[j]), r.UsedDefinition.RptOptions[i].Values[j]));

							break;
						case "SortOrder":
							SortOrderRow.Visible = true;

							// Display text is a global string key made from "@" plus the value
							// with spaces removed, for example "Descending" gives "@Descending".
							drpSortOrder.Items.Add(new ListItem(GlobalString("@" + r.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), r.UsedDefinition.RptOptions[i].Values[j]));
							break;
						case "Chart":
							ChartRow.Visible = true;

							drpChart.Items.Add(new ListItem(GlobalString("@" + r.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), r.UsedDefinition.RptOptions[i].Values[j]));
							break;
						case "Value1":
							Value1Row.Visible = true;

							drpValue1.Items.Add(new ListItem(ReportingEngine.GetReportTitle(r, r.UsedDefinition.RptOptions[i].Values[j]), r.UsedDefinition.RptOptions[i].Values[j]));
							break;
						case "Value2":
							Value2Row.Visible = true;

							drpValue2.Items.Add(new ListItem(ReportingEngine.GetReportTitle(r, r.UsedDefinition.RptOptions[i].Values[j]), r.UsedDefinition.RptOptions[i].Values[j]));
							break;
						case "GroupBy":
							GroupByRow.Visible = true;

							// This value expands into one entry per custom data field, valued
							// "CustomFieldValue|" plus the field ID; the continue statements move
							// to the next value of the option.
							if (r.UsedDefinition.RptOptions[i].Values[j] == "CustomFieldValue")
							{
								if (!HasEnterpriseFunctionality)
									continue;

								foreach (CustomDataFieldEntity cdfEntity in BridaNix.Data.Caching.CustomDataFieldCache.GetAll())
								{
									string displayName = GlobalStringNoReplaceIfNotPresent(cdfEntity.DisplayName);

                                    drpGroupBy.Items.Add(new ListItem(string.Format(GlobalStrings.GroupByFormatter_CustomField, displayName), "CustomFieldValue|" + cdfEntity.CustomFieldID));
								}

								continue;
							}

							// Other group-by values use the key "~Reporting_" plus the value
							// without spaces.
							drpGroupBy.Items.Add(new ListItem(GlobalString("~Reporting_" + r.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), r.UsedDefinition.RptOptions[i].Values[j]));
							break;
						case "FilterBy":
							FilterByRow.Visible = true;

							// The first FilterBy value adds a "None" entry with an empty value;
							// later values only append.
							if (drpFilterBy.Items.Count == 0)
								drpFilterBy.Items.Add(new ListItem(GlobalStrings.None, ""));

							// Filter values are encoded as "D|departmentId",
							// "G|departmentId|groupId" or "U|userId"; "group" lists each
							// department followed by its indented groups.
							switch (r.UsedDefinition.RptOptions[i].Values[j].ToLowerInvariant())
							{
								case "department":
									foreach (DepartmentEntity de in DepartmentEntity.GetAll())
									{
										if (de.IsInternal || de.IsDeleted)
											continue;

										drpFilterBy.Items.Add(new ListItem(de.DisplayName, "D|" + de.DepartmentID));
									}
									break;
								case "group":
									foreach (DepartmentEntity de in DepartmentEntity.GetAll())
									{
										if (de.IsInternal || de.IsDeleted)
											continue;

										drpFilterBy.Items.Add(new ListItem(de.DisplayName, "D|" + de.DepartmentID));

										foreach (GroupEntity ge in BridaNix.Data.Caching.GroupCache.GetByDepartment(de.DepartmentID))
										{
											if (ge.IsInternal || ge.IsDeleted)
												continue;

											drpFilterBy.Items.Add(new ListItem("|-- " + ge.GroupName, "G|" + de.DepartmentID + "|" + ge.GroupID));
										}
									}
									break;
								case "user":
									foreach (UserEntity oUser in BridaNix.Data.Caching.UserCache.GetAllAgents())
									{
										// The queue user and deleted users are left out of the
										// list.
										if (oUser.UserID == UserEntity.User_Queue || oUser.IsDeleted)
											continue;

										drpFilterBy.Items.Add(new ListItem(string.Format(GlobalStrings.UserDropdownFormatter, oUser.NameForReports), "U|" + oUser.UserID));
									}
									break;
							}

							break;
					}
				}
			}


			// First load restores the stored entity's settings; a postback means the user switched
			// reports, so the definition's defaults are applied instead.
			if (!IsPostBack)
			{
				if (CustomReportItemID != 0)
				{
					CustomReportItemEntity cri = CustomReportItemEntity.Get(CustomReportItemID);

					drpReportItem.SelectedValue = cri.ReportItemGuid.ToString("n").ToUpperInvariant();

					if (txtName.Visible)
						txtName.Text = cri.DisplayName;

					if (drpRows.Visible)
						drpRows.SelectedValue = cri.MaxRows.GetValueOrDefault(0).ToString();

					if (drpSortBy.Visible && cri.SortBy != null)
						drpSortBy.SelectedValue = cri.SortBy.Split('|')[0];

					if (drpSortOrder.Visible && cri.SortBy != null)
					{
						// The part after '|' picks the sort order: "D" gives Descending and any
						// other value gives Ascending.
						if (cri.SortBy.Split('|')[1] != "D")
							drpSortOrder.SelectedValue = "Ascending";
						else
							drpSortOrder.SelectedValue = "Descending";
					}

					if (drpChart.Visible)
						drpChart.SelectedValue = cri.ChartType;

					if (cri.ChartColumns != null)
					{
						if (drpValue1.Visible)
							drpValue1.SelectedValue = cri.ChartColumns.Split('|')[0];
						if (drpValue2.Visible)
							drpValue2.SelectedValue = cri.ChartColumns.Split('|')[1];
					}

					if (drpGroupBy.Visible && cri.GroupBy != null)
					{
                        // Custom-field group-by entries are not listed without enterprise
                        // functionality, so "User" is chosen when present, otherwise the first
                        // entry.
                        if (!HasEnterpriseFunctionality && cri.GroupBy.StartsWith("CustomFieldValue|"))
                        {
                            if (drpGroupBy.Items.FindByValue("User") != null) //Login Report
                                drpGroupBy.SelectedValue = "User";
                            else
                                drpGroupBy.SelectedIndex = 0;
                        }
                        else                        
						    drpGroupBy.SelectedValue = cri.GroupBy;
					}

					if (drpFilterBy.Visible && cri.FilterBy != null)
						drpFilterBy.SelectedValue = cri.FilterBy;
				}
                else if (FavoriteID != 0)
                {
                    FavoriteReportEntity cri = FavoriteReportEntity.Get(FavoriteID);

                    if (txtName.Visible)
                        txtName.Text = cri.DisplayName;

                    if (DateRange.Visible)
                        drpDateRange.SelectedValue = cri.DateRange;

                    if (drpRows.Visible)
                        drpRows.SelectedValue = cri.MaxRows.GetValueOrDefault(0).ToString();

                    if (drpSortBy.Visible && cri.SortBy != null)
                        drpSortBy.SelectedValue = cri.SortBy.Split('|')[0];

                    if (drpSortOrder.Visible && cri.SortBy != null)
                    {
                        // A SortBy with no '|' part is restored as Descending.
                        if (cri.SortBy.Split('|').Length > 1 && cri.SortBy.Split('|')[1] != "D")
                        {
                            drpSortOrder.SelectedValue = "Ascending";
                        }
                        else
                            drpSortOrder.SelectedValue = "Descending";
                    }

                    if (drpChart.Visible)
                        drpChart.SelectedValue = cri.ChartType;

                    if (cri.ChartColumns != null)
                    {
                        if (drpValue1.Visible)
                            drpValue1.SelectedValue = cri.ChartColumns.Split('|')[0];
                        if (drpValue2.Visible)
                            drpValue2.SelectedValue = cri.ChartColumns.Split('|')[1];
                    }

                    if (drpGroupBy.Visible && cri.GroupBy != null)
                    {
                        if (!HasEnterpriseFunctionality && cri.GroupBy.StartsWith("CustomFieldValue|"))
                        {
                            if (drpGroupBy.Items.FindByValue("User") != null) //Login Report
                                drpGroupBy.SelectedValue = "User";
                            else
                                drpGroupBy.SelectedIndex = 0;
                        }
                        else
                            drpGroupBy.SelectedValue = cri.GroupBy;
                    }

                    if (drpFilterBy.Visible && cri.FilterBy != null)
                        drpFilterBy.SelectedValue = cri.FilterBy;
                }
			}
			else
			{
				// Each table config and then each chart config is applied in turn, so a later
				// config overwrites selections made by an earlier one.
				foreach (ReportTableConfig rtc in r.UsedDefinition.TableConfig)
				{
					if (drpRows.Visible)
						drpRows.SelectedValue = rtc.DefaultRows;

					if (drpSortBy.Visible)
					{
						if (rtc.Sort.ToUpper() == "DEFAULT")
							drpSortBy.SelectedIndex = 0;
						else
						{
							drpSortBy.SelectedValue = rtc.Sort;

							if (rtc.SortOrder.EqualsInvariant("desc"))
								drpSortOrder.SelectedValue = "Descending";
							else
								drpSortOrder.SelectedValue = "Ascending";
						}
					}
				}

				foreach (ReportChartConfig rcc in r.UsedDefinition.ChartConfig)
				{
					if (drpSortBy.Visible)
					{
						if (rcc.Sort.ToUpper() == "DEFAULT")
							drpSortBy.SelectedIndex = 0;
						else
						{
							drpSortBy.SelectedValue = rcc.Sort;

							if (rcc.SortOrder.EqualsInvariant("desc"))
								drpSortOrder.SelectedValue = "Descending";
							else
								drpSortOrder.SelectedValue = "Ascending";
						}
					}

					// The dropdown value comes from ReportUpdater.DetermineChart applied to the
					// configured chart type.
					if (drpChart.Visible)
						drpChart.SelectedValue = ReportUpdater.DetermineChart(rcc.ChartType);

					string sVal1 = rcc.YDataItem.Column[0];

					if (rcc.YDataItem.Column.Count >= 2)
					{
						string sVal2 = rcc.YDataItem.Column[1];
						drpValue1.SelectedValue = sVal1;
						drpValue2.SelectedValue = sVal2;
					}
					else if (rcc.YDataItem.Column.Count == 1)
						drpValue1.SelectedValue = sVal1;
				}

				// After a report switch, group-by defaults to the third entry whenever more than
				// two exist.
				if (drpGroupBy.Items.Count > 2)
					drpGroupBy.SelectedIndex = 2;
			}
		}

		/// <summary>
		/// Replaces the display name with the selected report's text when the name is empty or
		/// equal to some report's text in the list. A name the user typed therefore survives a
		/// report switch, while a name still matching a report title follows the new selection.
		/// </summary>
		private void ChangeNameText()
		{
			if (drpReportItem.SelectedItem.Value.Trim() != "")
			{
				ListItem li = drpReportItem.Items.FindByText(txtName.Text);

				// && binds tighter than ||, so an empty name alone is enough to trigger the
				// replacement.
				if (li != null && li.Text != "" || txtName.Text == "")
					txtName.Text = drpReportItem.SelectedItem.Text;
			}
		}

		/// <summary>
		/// Hiding the rows also hides their dropdowns, which is what the save and restore code
		/// checks through Visible.
		/// </summary>
		private void ClearAll()
		{
			drpRows.Items.Clear();
			drpSortBy.Items.Clear();
			drpSortOrder.Items.Clear();
			drpChart.Items.Clear();
			drpValue1.Items.Clear();
			drpValue2.Items.Clear();
			drpGroupBy.Items.Clear();
			drpFilterBy.Items.Clear();

			RowsRow.Visible = false;
			SortByRow.Visible = false;
			SortOrderRow.Visible = false;
			ChartRow.Visible = false;
			Value1Row.Visible = false;
			Value2Row.Visible = false;
			GroupByRow.Visible = false;
			FilterByRow.Visible = false;
		}

		/// <summary>
		/// DisplayOrder is reset too, so the caller must restore it before saving.
		/// </summary>
		private void ClearValues(CustomReportItemEntity cri)
		{
			cri.ChartColumns = null;
			cri.ChartType = null;
			cri.FilterBy = null;
			cri.GroupBy = null;
			cri.MaxRows = null;
			cri.SortBy = null;
			cri.DisplayOrder = 0;
		}

        /// <summary>
        /// DisplayName, DateRange and ReportItemGuid are not cleared here; the save path overwrites
        /// them, the first two only when their control is visible.
        /// </summary>
        private void ClearValues(FavoriteReportEntity cri)
        {
            cri.ChartColumns = null;
            cri.ChartType = null;
            cri.FilterBy = null;
            cri.GroupBy = null;
            cri.MaxRows = null;
            cri.SortBy = null;
        }
	}
}
