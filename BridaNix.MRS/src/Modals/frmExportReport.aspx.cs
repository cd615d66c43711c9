/*
 * Lets the user pick CSV or tab-delimited output, builds the requested reports from the query
 * string and the current report settings, writes their combined output to a file in the temp
 * directory and streams that file back as a download. Because the download ends the response, the
 * page cannot close itself then. Instead, completion is kept in session under a key tied to
 * reportID. A later postback to UpdatePanel1 with the "cleanup" argument, whose script
 * PostBackCleanup supplies, reads that flag and closes the pop-up. The flag is cleared on first
 * load and after cleanup, so a leftover flag for the same report cannot close a new window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.ReportEngine;
using BridaNix.HelperClasses;
using EvbeDex.ReportEngine.Common;
using EvbeDex.ReportEngine.Filters;
using BridaNix.HelperClasses.Reporting;
using BridaNix.Data;
using BridaNix.Data.Helpers;
using BridaNix.Data.Attributes;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Modals
{
    public class frmExportReport : CustomPage
    {
        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon ExportReportButton;
        protected EvbeDex.HyperControls.DropDownSetting ddlExportType;
        protected System.Web.UI.UpdatePanel UpdatePanel1;

        /// <summary>
        /// Client script that posts back to UpdatePanel1 with the argument "cleanup"; Page_Load
        /// recognises exactly this target and argument pair.
        /// </summary>
        public string PostBackCleanup
        {
            get
            {
                return ClientScript.GetPostBackEventReference(UpdatePanel1, "cleanup");
            }
        }

        /// <summary>
        /// Three states per reportID in session: null for no record, false, and true. Without a
        /// reportID in the query string the getter returns null and the setter does nothing.
        /// </summary>
        public bool? HasFinishedExport 
        { 
            get 
            {
                string u = (Request.QueryString["reportID"] ?? "");
                if (!String.IsNullOrEmpty(u))
                {
                    object u2 = Session["HasFinishedExport_" + u];
                    if (u2 != null)
                        return (bool?)u2;
                }
                return null;
            }
            set
            {
                string u = (Request.QueryString["reportID"] ?? "");
                if (!String.IsNullOrEmpty(u))
                {
                    Session["HasFinishedExport_" + u] = value;
                    // Assigning null and then removing the key leaves no entry at all, so the
                    // getter reads it back as null.
                    if (!value.HasValue)
                        Session.Remove("HasFinishedExport_" + u);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.ExportReport;
            PopupStyle = PopupType.Wizard;
            AddNoCacheHeadItems();

            // On first load the flag is reset and the two export types are added as display text
            // and value. The value is what later selects the report target and is also part of the
            // download's file name.
            if (!IsPostBack)
            {
                HasFinishedExport = null;
                //Fill Export Type List
                ddlExportType.Items.Add("CSV - Comma Seperated Values", "CSV");
                ddlExportType.Items.Add("TAB - Tab Delimited Values", "TAB");
            }

            // The raw form fields are read because the cleanup postback is raised by script
            // against the update panel, not by a control with its own event handler.
            string eventArg = (Request.Form["__EVENTARGUMENT"] ?? "");
            string eventTarg = (Request.Form["__EVENTTARGET"] ?? "");
            if (eventTarg.EqualsInvariant(UpdatePanel1.UniqueID) && eventArg.EqualsInvariant("cleanup"))
            {
                // The pop-up is closed only once a download has finished. The flag is cleared
                // first, so a repeated cleanup postback does not close it again.
                if (HasFinishedExport != null && HasFinishedExport.Value)
                {
                    HasFinishedExport = null;

                    ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "CloseWindow", "ClosePopup();", true);
                }
            }
        }

        protected void ExportButton_Click(object sender, EventArgs e)
        {
            if (!UserHelper.ManagementUser.IsAuthenticated)
            {
                return; //Prevent reports from being collected once the user has been logged out
            }
            //this is for all of the cases, so that even the if a document is not found page can still refer to the relevant data
            List<Report> tempReports = new List<Report>();
            ReportConsoleEventArgs eArgs = new ReportConsoleEventArgs();
            // Without a reportType nothing is generated and no file is sent.
            if ((Request.QueryString["reportType"] != null))
            {
                eArgs.StartDate = ReportUpdater.StartDate;
                eArgs.EndDate = ReportUpdater.EndDate;
                eArgs.TimeZone = UserHelper.ManagementUser.TimeZone;
                eArgs.GroupBy = ReportUpdater.GroupBy;
                eArgs.FilterBy = ReportUpdater.FilterBy;

                // "custom" can yield several reports and "favorite" yields one, both parsing
                // reportID as an int, so a non-numeric ID throws. "reportitem" looks the report up
                // by the reportID string and sets the user's time zone on it and in its variables.
                // Any other value leaves the list empty.
                switch (Request.QueryString["reportType"])
                {
                    case "custom":
                        tempReports = ReportHelper.CreateCustomReportList(int.Parse(Request.QueryString["reportID"]), eArgs, Page.Theme);
                        break;
                    case "favorite":
                        tempReports.Add(ReportHelper.CreateFavoriteReport(int.Parse(Request.QueryString["reportID"]), eArgs, Page.Theme, true));
                        break;
                    case "reportitem":
                        Report temp = ReportingEngine.GetReport(Request.QueryString["reportID"], Page.Theme, eArgs.GroupBy, eArgs.FilterBy, eArgs.StartDate, eArgs.EndDate);
                        temp.TimeZone = UserHelper.ManagementUser.TimeZone;
                        temp.Vars["TimeZone"] = UserHelper.ManagementUser.TimeZone;
                        tempReports.Add(temp);
                        break;
                }

                string reportContentString = "";

                if (tempReports.Count > 0)
                {
                    foreach (Report tempReport in tempReports)
                    {
                        // Last-used variables are applied before the target is set and the report
                        // is generated. A selected value other than TAB or CSV leaves the target
                        // as the report was built.
                        ReportHelper.ApplyLastUsedReportVars(tempReport.UsedDefinition.ReportID, tempReport);
                        switch (ddlExportType.SelectedValue)
                        {
                            case "TAB":
                                tempReport.Target = ReportTarget.Tab;
                                break;
                            case "CSV":
                                tempReport.Target = ReportTarget.Csv;
                                break;
                        }
                        // Outputs are concatenated, so several custom reports end up in a single
                        // file.
                        reportContentString += tempReport.Generate(true);
                        reportContentString = reportContentString ?? "";
                    }

                }
                else
                {
                    reportContentString = Strings.Modals.frmExportReport.NoReportItems;
                }


                // The file is created through the first report. When no report was built, a fresh
                // Report with the chosen target carries the no-items message, so a file is still
                // produced and downloaded.
                if (tempReports.Count > 0)
                {
                    tempReports[0].CreateFile(reportContentString);
                } else {
                    // This will be needed if it is an exportreport that is not saved as a favorite or a custom report
                    tempReports.Add(new Report());
                    switch (ddlExportType.SelectedValue)
                    {
                        case "TAB":
                            tempReports[0].Target = ReportTarget.Tab;
                            break;
                        case "CSV":
                            tempReports[0].Target = ReportTarget.Csv;
                            break;
                    }

                    tempReports[0].CreateFile(reportContentString);
                }



                // The download name is the report's friendly name followed directly by the UTC
                // month, day and year joined with hyphens and without zero padding, then the
                // export type value and the extension of the created file.
                SaveFile(Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, tempReports[0].RptFile.Filename), tempReports[0].UsedDefinition.ReportFriendlyName + DateTime.UtcNow.Month + "-" + DateTime.UtcNow.Day + "-" + DateTime.UtcNow.Year + ddlExportType.SelectedValue + Path.GetExtension(tempReports[0].RptFile.Filename));
            }
        }

        /// <summary>
        /// Streams the file to the client in 10000-byte chunks, flushing after each so the client
        /// receives data as it is read. Content-Length comes from the file's length, and the
        /// attachment disposition makes the browser save the file instead of showing it.
        /// </summary>
        private void SaveFile(string fullFileName, string fileNameFriendly)
        {
            Stream objStream = null;
            byte[] readBuffer = new byte[10000];
            try
            {
                // Open the file.
                objStream = new FileStream(fullFileName, FileMode.Open,FileAccess.Read, FileShare.Read);
                int length;
                long dataToRead;

                // Total bytes to read:
                dataToRead = objStream.Length;

                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Disposition", "attachment; filename=" + fileNameFriendly);
                Response.AddHeader("Content-Length", dataToRead.ToString());

                // Read the bytes.
                while (dataToRead > 0)
                {
                    // Verify that the client is connected.
                    if (Response.IsClientConnected)
                    {
                        // Read the data in the buffer
                        length = objStream.Read(readBuffer, 0, 10000);

                        // Write the data to the current output stream.
                        Response.OutputStream.Write(readBuffer,0,length);

                        // Flush the data to the HTML output.
                        Response.Flush();

                        readBuffer = new byte[10000];
                        // The remaining count drops by each read, e.g. a 25000-byte file is sent
                        // as 10000, 10000 and 5000 bytes and the loop ends at 0. If the client
                        // disconnects, the count is set to -1, which also ends the loop.
                        dataToRead = dataToRead - length;
                    }
                    else
                    {
                        //prevent infinite loop if user disconnects
                        dataToRead = -1;
                    }
                }
            }
            finally
            {
                if (objStream != null)
                {
                    // Close the file
                    objStream.Close();
                }
                // The flag is set in the finally block, so the cleanup postback can close the
                // pop-up. Response.End then stops the request, so no page markup follows the file
                // bytes.
                HasFinishedExport = true;
                Response.End();
            }
        }
    }
}
