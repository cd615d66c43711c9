/*
 * Builds report-engine Report objects from saved favorite and custom report records, applies their
 * stored display settings, and supplies helpers for a report console, permission checks and
 * emailed reports. Favorites and custom report items both parse pipe-delimited stored strings such
 * as "column|direction" and "type|values", then go through UpdateReportConfig, which hands the
 * settings to ReportUpdater. CheckViewingSettings gates creation by combining the enterprise-only
 * report list with role permissions. LoadFilterList fills a dropdown with "D|id", "G|dept|group"
 * and "U|id" codes, and LoadTopSummary turns those same codes back into readable names for a
 * report's summary header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EvbeDex.ReportEngine;
using System.Web.UI.WebControls;
using BridaNix.Data;
using EvbeDex.ReportEngine.DataHandling;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using EvbeDex.ReportEngine.Definition;
using BridaNix.HelperClasses.Email;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Reporting
{
    /// <summary>
    /// Stateless static helpers; the only shared state they touch is ReportUpdater's static
    /// settings, written in UpdateReportConfig.
    /// </summary>
    public class ReportHelper
    {
        #region Methods
        /// <summary>
        /// Returns null when the favorite's owner may not view the report. Time zone and dates
        /// always come from the console args e, while isUpdating decides whether grouping and
        /// filtering come from e or from the saved favorite.
        /// </summary>
        public static Report CreateFavoriteReport(int favoriteID, ReportConsoleEventArgs e, string theme, bool isUpdating)
        {
            var favReportToCreate = FavoriteReportEntity.Get(favoriteID);
            // The report id is the GUID in "n" form, 32 lowercase hex digits with no dashes, the
            // same form used as report keys elsewhere here.
            if (!CheckViewingSettings(favReportToCreate.UserID, favReportToCreate.ReportItemGuid.ToString("n").Replace("-", "").ToLowerInvariant()))
                return null;

            var vars = new Dictionary<string, object>();
            // A custom-field group-by such as "CustomFieldValue|42" passes 42 to the engine as
            // TempCustomFieldID; a missing or non-numeric second part makes int.Parse or the index
            // throw.
            if (favReportToCreate.GroupBy != null)
                if (favReportToCreate.GroupBy.StartsWith("CustomFieldValue|"))
                    vars.Add("TempCustomFieldID", int.Parse(favReportToCreate.GroupBy.Split('|')[1]));

            var reportToCreate = ReportingEngine.GetReport(favReportToCreate.ReportItemGuid.ToString("n").Replace("-", "").ToLowerInvariant(), variables: vars, theme: theme);
            // These are set on the returned report rather than passed to GetReport, unlike the
            // custom report path.
            reportToCreate.TimeZone = e.TimeZone;
            reportToCreate.StartDate = e.StartDate;
            reportToCreate.EndDate = e.EndDate;
            if (isUpdating)
            {
                reportToCreate.GroupBy = e.GroupBy;
                reportToCreate.FilterBy = e.FilterBy;
            }
            else
            {
                reportToCreate.GroupBy = favReportToCreate.GroupBy;
                reportToCreate.FilterBy = favReportToCreate.FilterBy;
            }
            if (!string.IsNullOrEmpty(favReportToCreate.DisplayName))
            {
                reportToCreate.Title = favReportToCreate.DisplayName;
            }
            // ChartColumns is stored as "value1|value2": "Calls|Total" gives value1 "Calls" and
            // value2 "Total", and a string with no pipe gives value2 "".
            var chartValues = Denullifier(favReportToCreate.ChartColumns);
            chartValues = chartValues.Split('|').Length > 1 ? chartValues.Split('|')[1] : "";
            var sortOrder = Denullifier(favReportToCreate.SortBy);
            // SortBy is stored as "column|direction": "Date|D" gives sort "Date" and sortOrder
            // "true", any other suffix gives "false", and with no pipe sortOrder stays the whole
            // string, e.g. "Date" or "".
            if (sortOrder.Split('|').Length > 1)
            {
                sortOrder = sortOrder.Split('|')[1] == "D" ? "true" : "false"; // assumes false = "A"
            }
            // reportToCreate.GroupBy and FilterBy were just set from either e or the favorite, so
            // the isUpdating choice carries through here.
            return UpdateReportConfig(reportToCreate, Denullifier(favReportToCreate.MaxRows), Denullifier(favReportToCreate.SortBy).Split('|')[0], sortOrder, Denullifier(favReportToCreate.ChartType), Denullifier(favReportToCreate.ChartColumns).Split('|')[0], chartValues, reportToCreate.GroupBy, reportToCreate.FilterBy);
        }
        //Creates a custom report given a CustomReportEntity
        public static List<Report> CreateCustomReportList(int customID, ReportConsoleEventArgs e, string theme, bool loadTopSummary)
        {
            // A missing custom report yields an empty list rather than null, so callers can
            // iterate without a check.
            var customReportToCreate = CustomReportEntity.Get(customID);

            if (customReportToCreate is null)
            {
                return new List<Report>();
            }
            var customReportItems = CustomReportItemEntity.GetByCustomReportID(customID);

            var result = new List<Report>();
            foreach (var item in customReportItems)
            {
                // Each item is checked on its own; items the owner may not view are skipped, so
                // the list can be shorter than the item count.
                if (CheckViewingSettings(customReportToCreate.UserID, item.ReportItemGuid.ToString("n")))
                {
                    var currentReport = CreateCustomReport(item, e, theme);
                    // The summary must be built after CreateCustomReport, because LoadTopSummary
                    // reads the GroupBy and FilterBy that UpdateReportConfig sets.
                    if (loadTopSummary) LoadTopSummary(currentReport, e);
                    result.Add(currentReport);
                }
            }
            return result;
        }
        //Create custom report with given item (custom report item)
        public static Report CreateCustomReport(CustomReportItemEntity item, ReportConsoleEventArgs e, string theme)
        {
            // Grouping, filtering and the date range go straight into GetReport here; no
            // TempCustomFieldID variable is supplied for this path.
            var reportToCreate = ReportingEngine.GetReport(item.ReportItemGuid.ToString("n"), theme: theme, groupby: item.GroupBy, filterby: item.FilterBy, startDate: e.StartDate, endDate: e.EndDate);
            reportToCreate.TimeZone = e.TimeZone;
            var chartValues = Denullifier(item.ChartColumns);
            // Same "value1|value2" split as for favorites: "Calls|Total" gives "Total" as value2,
            // no pipe gives "".
            chartValues = chartValues.Split('|').Length > 1 ? chartValues.Split('|')[1] : "";
            var sortOrder = Denullifier(item.SortBy);
            // Same "column|direction" split as for favorites: "D" after the pipe means descending
            // ("true").
            if (sortOrder.Split('|').Length > 1)
            {
                sortOrder = sortOrder.Split('|')[1] == "D" ? "true" : "false"; // assumes false = "A"
            }
            if (!string.IsNullOrEmpty(item.DisplayName))
            {
                reportToCreate.Title = item.DisplayName;
            }
            // GroupBy and FilterBy are denullified, so UpdateReportConfig receives "" rather than
            // null from this path.
            return UpdateReportConfig(reportToCreate, Denullifier(item.MaxRows), Denullifier(item.SortBy).Split('|')[0], sortOrder, Denullifier(item.ChartType), Denullifier(item.ChartColumns).Split('|')[0], chartValues, Denullifier(item.GroupBy), Denullifier(item.FilterBy));
        }
        public static void PostCreateReport(Report rpt)
        {
        }
        //AKA Update reporting
        public static Report UpdateReportConfig(Report rptToUpdate, object defaultRows, object sort, object sortOrder, object chartType, object value1, object value2, string groupby, string filterby)
        {
            //Check for enterprise functionality	
            if ((!CustomPage.HasEnterpriseFunctionality) && groupby != null && (groupby.StartsWith("CustomFieldValue")))
            {
                // Without enterprise functionality, grouping by a custom field falls back to
                // grouping by user.
                groupby = "User";
            }
            // An empty group-by leaves the report's existing GroupBy unchanged, but FilterBy is
            // always overwritten below, even with null or "".
            if (!groupby.IsNullOrEmpty())
            {
                rptToUpdate.GroupBy = groupby; // keep prefixed with Dept/Group/User, Report.GetReport in the report engine strips out prefix for caching and such.
            }
            rptToUpdate.FilterBy = filterby; //Default values in Datafilters are prefixed with Dept/Group/User. Report Engine deals with prefixing report.filterby
            // Only the first segment goes to ReportUpdater: "CustomFieldValue|42" becomes
            // "CustomFieldValue", and null becomes "".
            groupby = groupby != null ? groupby.Split('|')[0] : "";
            // If the current request is done by the user agent we must save the report
            // configuration to session, since the ReportUpdater will look for it in the
            // session object when needed.

            // If done by the scheduler, we don't have a session object to store it in, 

            // so we just skip it. The ReportUpdater will still need to be called, though,
            // in order to fetch the group by object which might be needed later on.
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                // ReportUpdater's properties are static and are written only inside a request with
                // a session; scheduled runs go straight to the call below.
                EvbeDex.ReportEngine.ReportUpdater.MaxRows = defaultRows.ToString();
                EvbeDex.ReportEngine.ReportUpdater.Sort = sort.ToString();
                EvbeDex.ReportEngine.ReportUpdater.SortOrder = sortOrder.ToString();
                EvbeDex.ReportEngine.ReportUpdater.ChartType = chartType.ToString();
                EvbeDex.ReportEngine.ReportUpdater.Value1 = value1.ToString();
                EvbeDex.ReportEngine.ReportUpdater.Value2 = value2.ToString();
                EvbeDex.ReportEngine.ReportUpdater.GroupBy = groupby;
                EvbeDex.ReportEngine.ReportUpdater.FilterBy = filterby;
            }
            // Each object argument is turned into a string with ToString, so all six must be
            // non-null; the callers here pass Denullifier results.
            var updateReport = EvbeDex.ReportEngine.ReportUpdater.UpdateReportConfig(rptToUpdate, defaultRows.ToString(), sort.ToString(), sortOrder.ToString(), chartType.ToString(), value1.ToString(), value2.ToString(), groupby);
            PostCreateReport(updateReport);
            return updateReport;
        }
        //Report console functions
        public static void LoadTopSummary(Report rpt, ReportConsoleEventArgs e)
        {
            // Trim runs outside the try blocks, so rpt.GroupBy and rpt.FilterBy must be non-null
            // when this is called.
            var groupby = rpt.GroupBy.Trim();
            var filterby = rpt.FilterBy.Trim();
            var daterange = String.Empty;
            var survFilter = String.Empty;

            // Each part of the summary sits in its own try with an empty catch; a failure leaves
            // that value as it was, so date range or survey stays "" and filter or group-by may
            // stay as the raw code.
            try
            {
                // MinValue and MaxValue mean no date was chosen, so no range is shown. Equal
                // calendar days show one date; otherwise both dates go through the DateRangeValues
                // format.
                if (e.StartDate != DateTime.MinValue && e.EndDate != DateTime.MinValue && e.StartDate != DateTime.MaxValue && e.EndDate != DateTime.MaxValue)
                {
                    if (e.StartDate.Date == e.EndDate.Date)
                        daterange = e.StartDate.ToShortDateString();
                    else
                        daterange = String.Format(GlobalStrings.DateRangeValues, e.StartDate.ToShortDateString(), e.EndDate.ToShortDateString());
                }
            }
            catch { }

            try
            {
                var hasGroupby = false;
                // Group-by is shown only if the report definition has a visible GroupBy option
                // with at least one value; otherwise it is blanked.
                foreach (EvbeDex.ReportEngine.Definition.UserOption UserOption in rpt.UsedDefinition.RptOptions)
                {
                    if ((UserOption.Name.EqualsInvariant("GroupBy")) && UserOption.Visible)
                    {
                        if (UserOption.Values != null && UserOption.Values.Count > 0)
                            hasGroupby = true;
                    }
                }

                if (hasGroupby)
                {
                    // A custom-field group-by is shown as the field's display name. -1 remains
                    // only when there is no second part; a non-numeric part makes TryParse set 0,
                    // which is then looked up.
                    if (groupby.StartsWith("CustomFieldValue|"))
                    {
                        var parts = groupby.Split('|');
                        var customFieldID = -1;
                        if (parts.Length >= 2)
                            int.TryParse(parts[1], out customFieldID);
                        if (customFieldID != -1)
                        {
                            groupby = CustomDataFieldEntity.GetByCustomFieldID(customFieldID).DisplayName;
                        }
                    }
                    else
                        groupby = groupby != null && groupby.Trim() != "" ? ReportingEngine.Translate("~Reporting_" + groupby) : "";
                }
                else
                    groupby = string.Empty;
            }
            catch { }

            try
            {
                if (filterby != "")
                {
                    // Decodes the codes LoadFilterList emits: "D|5" looks up department 5,
                    // "G|5|12" looks up group 12 from the third part, and "U|7" looks up user 7. A
                    // part that fails to parse stays 0.
                    var filterSplit = filterby.Split('|');
                    var filterKind = "";
                    var filterId = 0;
                    var groupId = 0;
                    if (filterSplit.Length > 0)
                        filterKind = filterSplit[0];
                    if (filterSplit.Length > 1)
                        int.TryParse(filterSplit[1], out filterId);
                    if (filterSplit.Length > 2)
                        int.TryParse(filterSplit[2], out groupId);

                    switch (filterKind.ToLowerInvariant())
                    {
                        case "d":
                            var dept = DepartmentCache.Get(filterId);
                            filterby = dept.DisplayName;
                            break;
                        case "g":
                            var group = GroupCache.Get(groupId);
                            filterby = group.GroupName;
                            break;
                        case "u":
                            var agent = UserCache.GetByUserID(filterId);
                            filterby = agent.UserName;
                            break;
                        // Any unknown kind shows an empty filter.
                        default:
                            filterby = "";
                            break;
                    }
                }
            }
            catch { }

            try
            {
                // The survey name is shown only for a positive survey id; otherwise the Survey
                // entry stays empty.
                if (e.FilterSurveyID > 0)
                {
                    var survey = SurveyDefinitionEntity.GetBySurveyDefinitionID(e.FilterSurveyID);
                    survFilter = survey.SurveyName;
                }
            }
            catch { }

            //SummaryBuilder Module (Similar to drpfilter.items.add)
            rpt.PreSummary.GenerateSummaryHTML(new List<SummaryItem>
            {
                new SummaryItem(ReportingEngine.Translate("@DateRange"), daterange),
                new SummaryItem(ReportingEngine.Translate("@Filter"), filterby),
                new SummaryItem(ReportingEngine.Translate("@GroupBy"), groupby),
                new SummaryItem(ReportingEngine.Translate("@Survey"), survFilter)
            });
        }

        public static void LoadFilterList(DropDownList drpFilterBy, Report Rpt, int optionPos, int valuePos)
        {
            // A "None" entry with value "" is added only to an empty list, so a list that already
            // has entries gets no extra blank choice.
            if (drpFilterBy.Items.Count == 0) // distinguish from one with default "All" choice
            {
                drpFilterBy.Items.Add(new ListItem(GlobalStrings.None, ""));
            }
            // The option value at the given positions picks what to list; any value other than
            // department, group or user adds nothing.
            switch (Rpt.UsedDefinition.RptOptions[optionPos].Values[valuePos].ToLowerInvariant())
            {
                case "department":
                    foreach (Data.DepartmentEntity dpt in DepartmentEntity.GetAll())
                    {
                        // Internal and deleted departments are excluded here and in the group
                        // list.
                        if ((dpt.IsInternal == false) && (dpt.IsDeleted == false))
                        {
                            drpFilterBy.Items.Add(new ListItem(dpt.DisplayName, "D|" + dpt.DepartmentID));
                        }
                    }
                    break;
                case "group":
                    foreach (Data.DepartmentEntity dpt in DepartmentEntity.GetAll())
                    {
                        if ((dpt.IsInternal == false) && (dpt.IsDeleted == false))
                        {
                            // Each department is followed by its groups, indented with "|-- ".
                            // Group values carry both ids, "G|dept|group", and LoadTopSummary
                            // reads the group id from the third part.
                            drpFilterBy.Items.Add(new ListItem(dpt.DisplayName, "D|" + dpt.DepartmentID));
                            foreach (Data.GroupEntity group in GroupCache.GetByDepartment(dpt.DepartmentID))
                            {
                                if ((group.IsInternal == false) && (group.IsDeleted == false))
                                {
                                    drpFilterBy.Items.Add(new ListItem("|-- " + group.GroupName, "G|" + dpt.DepartmentID + "|" + group.GroupID));
                                }
                            }
                        }
                    }
                    break;
                case "user":
                    foreach (Data.UserEntity user in UserCache.GetAllAgents())
                    {
                        // The queue user and deleted agents are left out; names go through
                        // UserDropdownFormatter.
                        if (user.UserID != UserEntity.User_Queue && user.IsDeleted == false)
                        {
                            drpFilterBy.Items.Add(new ListItem(string.Format(GlobalStrings.UserDropdownFormatter, user.NameForReports), "U|" + user.UserID));
                        }
                    }
                    break;
            }
        }

        //end report console functions

        //widget functions
        /// <summary>
        /// Determines whether a certain reportID is an enterprise only report
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static bool IsEnterpriseOnlyReport(string reportId)
        {
            // The id is lower-cased first, so the match does not depend on the caller's casing.
            switch (reportId.ToLowerInvariant())
            {
                // these are the report guids for all of the enterprise only reports
                case "069809881d4e41539cb89b5f52a1d9a7":
                case "a25b16c1c5c44eeaac53f7cc87efe8f6":
                case "83eea5a74de841b19816746b59a81321":
                case "e07c98178b7b4a1cb5f1332c9f415a2d":
                case "c8e28fe7f9844d05873e19f2a7d4f7a3":
                case "5b42e938d9354e2c933a7edcca1ee72f":
                case "d9f28ff7f8844c05873e19f2a7d4f7a3":
                case "e3c1bdfadbeefc05873e19f2a7d4f7a3":
                case "2267c3b537ee4745bef20bd1e5a28b1e":
                case "2237a3b537bc4735bef20bd1e5a28b1e":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Does nothing at all without enterprise functionality. With it, reports the user has no
        /// role permission for are dropped from ers before the email is built and spooled to
        /// toAddresses.
        /// </summary>
        public static void SendEmailReport(EvbeDex.ReportEngine.Mail.EmailReportSettings ers, string toAddresses, int userID)
        {
            if (CustomPage.HasEnterpriseFunctionality)
            {
                // Removals are collected first, because removing from ers.Reports while iterating
                // over it would break the foreach.
                List<Report> reportsToRemove = new List<Report>();
                foreach (Report report in ers.Reports)
                {
                    bool hasPermission = false;
                    // A report is kept if any one of the user's roles grants permission for it.
                    foreach (UserInRoleEntity uir in UserInRoleCache.GetByUserID(userID))
                    {
                        if (EffectiveRolePermissions.HasReportPermission(uir.RoleID, report.UsedDefinition.ReportID))
                        {
                            hasPermission = true;
                            break;
                        }
                    }
                    if (!hasPermission)
                        reportsToRemove.Add(report);
                }
                foreach (Report report in reportsToRemove)
                {
                    ers.Reports.Remove(report);
                }

                // The email is spooled even when every report has been removed.
                MailHelper.AddMessageToSpool("", "", EvbeDex.ReportEngine.Mail.EmailReportBuilder.BuildReportEmail(ers), MessageType.Alert, toAddresses);
            }
        }

        /// <summary>
        /// Checks wheather or not a user has enterprise functionality, and if so checks their role permissions to see if they can view that report, otherwise it just checks their role permission
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="rptId"></param>
        /// <returns></returns>
        public static bool CheckViewingSettings(int userId, string rptId)
        {
            // An enterprise-only report also needs enterprise functionality; every report needs
            // the user's role permission, checked without a session so it also works outside a web
            // request.
            return ((!IsEnterpriseOnlyReport(rptId) || CustomPage.HasEnterpriseFunctionality) &&
                EffectiveRolePermissions.HasReportPermissionNoSession(userId, rptId));
        }

        /// <summary>
        /// Checks if an object is null and returns a blank string if so (For strings use IsNullOrEmpty)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Denullifier(object value)
        {
            // For example, an int 25 gives "25" and null gives "", so later Split and ToString
            // calls never see null.
            return value != null ? value.ToString() : "";
        }

        //end widget functions

        //favorites and custom report functions
        /// <summary>
        /// Determines the name of a custom report
        /// </summary>
        /// <param name="cusID"></param>
        /// <returns></returns>
        public static string DetermineCustomReportName(int cusID)
        {
            // Returns null when no custom report has this id.
            var cus = CustomReportEntity.GetByCustomReportID(cusID);
            if (cus is null)
            {
                return null;
            }
            return cus.DisplayName;
        }

        /// <summary>
        /// Determines the name of a favorite report
        /// </summary>
        /// <param name="favID"></param>
        /// <returns></returns>
        public static string DetermineFavoriteReportName(int favID)
        {
            // Returns null when no favorite has this id.
            var fav = FavoriteReportEntity.GetByFavoriteReportID(favID);
            if (fav is null)
            {
                return null;
            }
            return fav.DisplayName;
        }

        /// <summary>
        /// Determines the name of a normal report
        /// </summary>
        /// <param name="repID"></param>
        /// <returns></returns>
        public static string DetermineNormalReportName(string repID)
        {
            // Returns null when the engine returns no report; otherwise the title comes from the
            // report definition, not from any display name.
            var rep = ReportingEngine.GetReport(repID);
            if (rep is null)
            {
                return null;
            }
            return rep.UsedDefinition.ReportTitle;
        }

        /// <summary>
        /// Determines the type of filter a report contains
        /// </summary>
        /// <param name="reportID"></param>
        /// <returns></returns>
        public static FilterTypes DetermineFilterType(string reportID)
        {
            // Only visible filter entries count; the three flags record which of Agents, Groups
            // and Departments appear.
            DataFilter df = ReportingEngine.Filter.GetDataFilter(reportID);
            var hasAgents = false;
            var hasGroups = false;
            var hasDepts = false;
            if (df != null)
            {
                // Name and Visible are read by the same index i as parallel lists.
                for (int i = 0; i < df.Name.Count; i++)
                {
                    if (df.Visible[i])
                    {
                        switch (df.Name[i])
                        {
                            case "Agents":
                                hasAgents = true;
                                break;
                            case "Groups":
                                hasGroups = true;
                                break;
                            case "Departments":
                                hasDepts = true;
                                break;
                        }
                    }
                }
            }

            //Check and return valid filter set
            if (hasAgents && !hasGroups && !hasDepts) return FilterTypes.Agents;
            // Agents with departments but no groups matches none of these checks and falls through
            // to None.
            if (!hasAgents && hasGroups && !hasDepts) return FilterTypes.Groups;
            if (hasAgents && hasGroups && !hasDepts) return FilterTypes.GroupsAndAgents;
            if (!hasAgents && hasGroups && hasDepts) return FilterTypes.DepartmentsAndGroups;
            if (!hasAgents && !hasGroups && hasDepts) return FilterTypes.Departments;
            if (hasAgents && hasGroups && hasDepts) return FilterTypes.All;
            // Also None when there is no data filter or no visible entry matches a known name.
            return FilterTypes.None;
        }
        //end favorites and custom report functions
        #endregion
    }
}
