/*
 * Export popup for reports. Page_Load offers the CSV and TAB formats. The export button builds the
 * reports named by the query string, renders them into one text, writes that text to a temporary
 * file and streams the file to the browser as a download. Finishing the download sets a per-report
 * flag in the session. A later cleanup postback to UpdatePanel1, built from PostBackCleanup, finds
 * the flag, clears it and registers ClosePopup() to shut the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.ReportEngine;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Reporting;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmExportReport : CustomPage
    {
        protected Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon ExportReportButton;
        protected EvbeDex.HyperControls.DropDownSetting ddlExportType;
        protected UpdatePanel UpdatePanel1;

        /// <summary>
        /// When the page loads we are going to populate the select drop down box with the
        /// different types of file types we have.
        /// </summary>
        /// <param name="sender">This is the final call back scope item called.</param>
        /// <param name="e">Event args.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            PopupStyle = PopupType.JavaScript;

            AddNoCacheHeadItems();

            if (!Page.IsPostBack)
            {
                // A fresh open of the popup clears any finished flag left by an earlier export of
                // the same report.
                HasFinishedExport = null;

                ddlExportType.Items.Add(new ListItem("CSV - Comma Seperated Values", "CSV"));
                ddlExportType.Items.Add(new ListItem("TAB - Tab Delimited Values", "TAB"));
            }
            
            string eventArgument = this.Request.Form["__EVENTARGUMENT"] ?? "";
            string eventTarget = this.Request.Form["__EVENTTARGET"] ?? "";

            // Only the cleanup postback aimed at UpdatePanel1 can close the window, and only after
            // SaveFile has set the finished flag to true.
            if (eventTarget.EqualsInvariant(this.UpdatePanel1.UniqueID) && eventArgument.EqualsInvariant("cleanup"))
            {
                if (HasFinishedExport != null)
                {
                    if (HasFinishedExport.Value)
                    {
                        HasFinishedExport = null;
                        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "CloseWindow", "ClosePopup();", true);
                    }
                }
            }
        }

        /// <summary>
        /// Export button
        /// </summary>
        /// <param name="sender">Master scope call back item master.</param>
        /// <param name="e">Event Arguments.</param>
        protected void ExportButton_Click(object sender, EventArgs e)
        {
            // Nothing is exported for an unauthenticated management user, or when reportType is
            // missing.
            if (!UserHelper.ManagementUser.IsAuthenticated)
            {
                return;
            }

            List<Report> reports = new List<Report>();
            ReportConsoleEventArgs args = new ReportConsoleEventArgs();

            // Without a report type there is nothing to export
            if (Request.QueryString["reportType"] == null)
            {
                return;
            }

            // Set the reciprocal variables
            args.StartDate = ReportUpdater.StartDate;
            // Dates, grouping and filter come from ReportUpdater; only the time zone comes from
            // the current user.
            args.EndDate = ReportUpdater.EndDate;
            args.TimeZone = UserHelper.ManagementUser.TimeZone;
            args.GroupBy = ReportUpdater.GroupBy;
            args.FilterBy = ReportUpdater.FilterBy;

            // custom yields a list of reports, while favorite and reportitem add one each. For
            // custom and favorite, reportID must parse as an integer. Any other reportType leaves
            // the list empty.
            switch (Request.QueryString["reportType"])
            {
                case "custom":
                    reports = ReportHelper.CreateCustomReportList(int.Parse(Request.QueryString["reportID"]), args, Page.Theme, false);
                    break;

                case "favorite":
                    reports.Add(ReportHelper.CreateFavoriteReport(int.Parse(Request.QueryString["reportID"]), args, Page.Theme, true));
                    break;

                case "reportitem":
                    {
                        Report report = ReportingEngine.GetReport(Request.QueryString["reportID"], Page.Theme, args.GroupBy, args.FilterBy, args.StartDate, args.EndDate);
                        report.TimeZone = UserHelper.ManagementUser.TimeZone;
                        reports.Add(report);
                        break;
                    }
            }

            string reportResult = "";

            if (reports.Count > 0)
            {
                for (int i = 0; i < reports.Count; i++)
                {
                    switch (ddlExportType.SelectedValue)
                    {
                        case "CSV":
                            // The chosen format is applied to every report: CSV sets Target to 4
                            // and TAB sets it to 5.
                            reports[i].Target = 4;
                            break;

                        case "TAB":
                            reports[i].Target = 5;
                            break;
                    }

                    // Update the items live on the report.
                    if (Request.QueryString["reportType"] == "reportitem")
                    {
                        // Only single report items are re-read with the current ReportUpdater
                        // settings before generating.
                        reports[i] = ReportHelper.UpdateReportConfig(reports[i],
                                                                     ReportUpdater.MaxRows,
                                                                     ReportUpdater.Sort,
                                                                     ReportUpdater.SortOrder,
                                                                     ReportUpdater.ChartType,
                                                                     ReportUpdater.Value1,
                                                                     ReportUpdater.Value2,
                                                                     ReportUpdater.GroupBy,
                                                                     ReportUpdater.FilterBy);
                    }

                    // Generate the string
                    reportResult += reports[i].Generate();

                    // Can never be null, but just to enforce that strictly this will be here
                    reportResult = reportResult ?? "";
                }
            }
            else
            {
                // With no reports, the download holds only the no-items message, written through
                // the new empty Report created below.
                reportResult = Data.Strings.UserControls.Popups.frmExportReport.NoReportItems;
            }

            //create the file holding the report data
            if (reports.Count > 0)
            {
                // The first report writes the combined text of all reports to one temporary file.
                // The download name is that report's friendly name, then the month-day-year in UTC
                // without zero padding, then CSV or TAB, then the temporary file's extension.
                reports[0].CreateFile(reportResult);
            }
            else
            {
                reports.Add(new Report());
                reports[0].CreateFile(reportResult);
            }

            //..and send the file to the browser
            SaveFile(Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, reports[0].RptFile.Filename), reports[0].UsedDefinition.ReportFriendlyName + DateTime.UtcNow.Month + "-" + DateTime.UtcNow.Day + "-" + DateTime.UtcNow.Year + ddlExportType.SelectedValue + Path.GetExtension(reports[0].RptFile.Filename));
        }

        /// <summary>
        /// The id for the post back that will close the ambox through javascript.
        /// </summary>
        public string PostBackCleanup
        {
            // Client script that posts back to UpdatePanel1 with the argument cleanup, which
            // Page_Load checks for.
            get
            {
                return Page.ClientScript.GetPostBackEventReference(UpdatePanel1, "cleanup");
            }
        }
        /// <summary>
        /// Is the export ready to close down the window.
        /// </summary>
        public bool? HasFinishedExport
        {
            // Stored in session under HasFinishedExport_ plus the reportID, for example
            // HasFinishedExport_12. With no reportID it reads as null and setting it does nothing;
            // setting null removes the entry.
            get
            {
                string queryId = Request.QueryString["reportID"] ?? "";
                if (!String.IsNullOrEmpty(queryId))
                {
                    object result = Session["HasFinishedExport_" + queryId];
                    if (result != null)
                    {
                        return (bool) result;
                    }
                }

                return null;
            }
            set
            {
                string queryId = Request.QueryString["reportID"] ?? "";
                if (!String.IsNullOrEmpty(queryId))
                {
                    Session["HasFinishedExport_" + queryId] = value;
                    if (value == null)
                    {
                        Session.Remove("HasFinishedExport_" + queryId);
                    }
                }
            }
        }

        /// <summary>
        /// Save the file down to the browser
        /// </summary>
        /// <param name="fullFileName">The file name on the system</param>
        /// <param name="fileNameFriendly">Clean name for the file</param>
        private void SaveFile(string fullFileName, string fileNameFriendly)
        {
            // Sends the file in 10,000-byte chunks, flushing after each one, and stops early by
            // setting length to -1 once the client disconnects.
            Stream iStream = null;
            byte[] buffer = new Byte[10000];
            try
            {
                iStream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                int dataToRead;
                long length = iStream.Length;

                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Disposition", "attachment; " + "filename=" + fileNameFriendly);

                while (length > 0)
                {
                    if (Response.IsClientConnected)
                    {
                        dataToRead = iStream.Read(buffer, 0, 10000);

                        Response.OutputStream.Write(buffer, 0, dataToRead);
                        Response.Flush();

                        buffer = new Byte[10000];
                        length = length - dataToRead;
                    }
                    else
                    {
                        length = -1;
                    }
                }
            }
            finally
            {
                iStream?.Close();
                // The finished flag is set in finally, so the cleanup postback can close the popup
                // even when streaming stops early or throws.
                HasFinishedExport = true;
                Response.Close();
            }
            Response.End();
        }
    }
}
