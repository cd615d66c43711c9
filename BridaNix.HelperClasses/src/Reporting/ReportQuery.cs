/*
 * Handles the report engine's query-data event. It copies the grouping, filter, date range and
 * time zone from the requested report into a ReportConsoleEventArgs and decodes the filter string
 * into department, group or user IDs. It then picks a query method by the report definition's
 * friendly name and stores the returned table in the report's DT. Several friendly names share one
 * query method, which receives both the decoded arguments and the original event args. Any name
 * not listed falls through to the auto-created table query.
 */
using System;
using EvbeDex.ReportEngine;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Reporting
{
    public class ReportQuery
    {
        public static void ReportEngine_OnQueryData(object sender, ReportQueryEventArgs args)
        {
            try
            {
                ReportConsoleEventArgs orgArgs = new ReportConsoleEventArgs();
                orgArgs.GroupBy = args.DataReport.GroupBy;
                orgArgs.FilterBy = args.DataReport.FilterBy;
                orgArgs.StartDate = args.DataReport.StartDate;
                orgArgs.EndDate = args.DataReport.EndDate;
                orgArgs.TimeZone = args.DataReport.TimeZone;

                // The filter is a '|'-separated string whose first letter picks the kind: "D|5"
                // sets department 5, "G|3|7" sets department 3 and group 7, and "U|42" sets user
                // 42. If the filter has too few parts for its letter, or starts with another
                // letter, none of the three IDs is set.
                if (args.DataReport.FilterBy.Trim() != "")
                {
                    string filter = args.DataReport.FilterBy;
                    string[] filterParts = filter.Split('|');
                    int filterId;
                    if (filter.StartsWith("D") && filterParts.Length >= 2)
                    {
                        // TryParse writes 0 to filterId when the part is not a number, so "D|x"
                        // sets department ID 0 rather than leaving it unset.
                        int.TryParse(filterParts[1], out filterId);
                        orgArgs.FilterDepartmentID = filterId;
                    }
                    else if (filter.StartsWith("G") && filterParts.Length >= 3)
                    {
                        int.TryParse(filterParts[1], out filterId);
                        orgArgs.FilterDepartmentID = filterId;
                        // filterId is reused here. The department value was already copied, so
                        // this overwrite only feeds the group ID, and a non-numeric third part
                        // gives group 0.
                        int.TryParse(filterParts[2], out filterId);
                        orgArgs.FilterGroupID = filterId;
                    }
                    else if (filter.StartsWith("U") && filterParts.Length >= 2)
                    {
                        try
                        {
                            // A non-numeric user part throws here, unlike the D and G branches.
                            // The empty catch swallows it, so FilterUserID keeps the value the new
                            // args object started with instead of becoming 0.
                            orgArgs.FilterUserID = Convert.ToInt32(filterParts[1]);
                        }
                        catch
                        {
                        }
                    }
                }

                // Dispatch is by exact, case-sensitive match on the friendly name. Names stacked
                // on one case share a query method, and a name with other casing or one not listed
                // goes to QueryAutoCreated.AutoCreatedTable.
                switch (args.DataReport.UsedDefinition.ReportFriendlyName)
                {
                    case "KBContribution":
                        args.DataReport.DT = QueryKB.KBContribution(orgArgs, args);
                        break;
                    case "KBPopularity":
                        args.DataReport.DT = QueryKB.KBPopularity(orgArgs, args);
                        break;
                    case "KBSearches":
                    case "KBSearchesNoResults":
                    case "KBSearchesNoViews":
                        args.DataReport.DT = QueryKB.KBSearches(orgArgs, args);
                        break;
                    case "KBArticleEventList":
                    case "KBArticlesCreated":
                    case "KBArticlesModified":
                    case "KBArticleEvents":
                        args.DataReport.DT = QueryKB.KBArticleEventList(orgArgs, args);
                        break;
                    case "KBFlaggedArticles":
                    case "KBStaleArticles":
                        args.DataReport.DT = QueryKB.KBArticleFlaggedAndStaleList(orgArgs, args);
                        break;
                    case "KBTndContribution":
                        args.DataReport.DT = QueryKB.KBTndContribution(orgArgs, args);
                        break;
                    case "KBTndPopularity":
                        args.DataReport.DT = QueryKB.KBTndPopularity(orgArgs, args);
                        break;
                    case "KBTndSearches":
                        args.DataReport.DT = QueryKB.KBTndSearches(orgArgs, args);
                        break;
                    case "CRCannedRepliesPopularity":
                        args.DataReport.DT = QueryCannedReplies.CRPopularity(orgArgs, args);
                        break;
                    case "CRCannedReplyEvents":
                    case "CRCannedRepliesCreated":
                    case "CRCannedRepliesModified":
                        args.DataReport.DT = QueryCannedReplies.CREventList(orgArgs, args);
                        break;
                    case "CRFlaggedCannedReplies":
                    case "CRStaleCannedReplies":
                        args.DataReport.DT = QueryCannedReplies.CRFlaggedAndStaleList(orgArgs, args);
                        break;
                    case "NewsPopularity":
                        args.DataReport.DT = QueryNews.NewsPopularity(orgArgs, args);
                        break;
                    case "NewsEvents":
                    case "NewsCreated":
                    case "NewsModified":
                        args.DataReport.DT = QueryNews.NewsEventList(orgArgs, args);
                        break;
                    case "NewsFlagged":
                        args.DataReport.DT = QueryNews.NewsFlagged(orgArgs, args);
                        break;
                    case "AuditWebSessions":
                        args.DataReport.DT = QueryAuditing.UserWebSessions(orgArgs, args);
                        break;
                    case "AuditAgentGroupActivity":
                        args.DataReport.DT = QueryAuditing.AgentGroupActivity(orgArgs, args);
                        break;
                    case "AuditAbandonedChatsList":
                        args.DataReport.DT = QueryAuditing.AuditAbandonedChatsList(orgArgs, args);
                        break;
                    case "AuditCoverageTime":
                        args.DataReport.DT = QueryAuditing.CoverageTime(orgArgs, args);
                        break;
                    case "SurveyConversionRate":
                        args.DataReport.DT = QuerySurveys.ConversionRate(orgArgs, args);
                        break;
                    case "SurveyPerformance":
                        args.DataReport.DT = QuerySurveys.Performance(orgArgs, args);
                        break;
                    default:
                        args.DataReport.DT = QueryAutoCreated.AutoCreatedTable(orgArgs, args);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any failure from filter parsing or a query leaves as a new Exception that
                // carries only the original message.
                throw new Exception(e.Message);
            }

        }
    }
}
