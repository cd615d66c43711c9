/*
 * Backs a user control that serves two forms over the same fields: one that edits a scheduled
 * e-mail report owned by the signed-in user, and one that sends a report once. SetupEditForm or
 * SetupSendForm fills the dropdowns and text boxes for the form being shown. SaveEmailReport turns
 * the edit form into a stored EmailReportEntity. PassErrorCheck and GetEmailReportSettings turn
 * the send form into an EmailReportSettings that carries the built reports. The reportType and
 * reportID query-string values choose which reports are built. The format dropdown ("0" HTML, "1"
 * plain) decides whether charts can be offered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using EvbeDex.Common.Text;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Mail;
using BridaNix.Business;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Reporting;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;

namespace BridaNix.MRS.UserControls
{
    public partial class EmailReport : System.Web.UI.UserControl
    {
        /// <summary>
        /// Id of the report being edited, or 0 for a new one. It is a plain field, so it lasts only
        /// for the current request. SaveEmailReport sees an existing report only if SetupEditForm
        /// ran earlier in the same request.
        /// </summary>
        public int EmailReportID;

        public DropDownList DrpReportItem
        {
            get { return ddlReportItem.DropDownList; }
        }

        protected override void OnInit(EventArgs e)
        {
            ddlEmailFormat.SelectedIndexChanged += ddlEmailFormat_SelectedIndexChanged;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public string SetupEditForm()
        {
            int emailID = 0;
            // On a missing or non-numeric emailID, TryParse leaves emailID at 0 and the lookup
            // below is skipped. The id is accepted only when the stored report's UserID matches
            // the signed-in user, so another user's report is never loaded into the form.
            bool success = Int32.TryParse(System.Web.HttpContext.Current.Request.QueryString["emailID"], out emailID);
            if (success && EmailReportEntity.Get(emailID).UserID == UserHelper.ManagementUser.UserID)
            {
                EmailReportID = emailID;
            }

            ddlReportItem.Visible = true;
            ddlFrequency.Visible = true;
            txtEmailReportName.Visible = false;

            string emailMessage = "";
            if (!IsPostBack)
            {
                // Value 0 means HTML and 1 means plain text; SaveEmailReport,
                // GetEmailReportSettings and the format change handler all read these same values.
                ddlEmailFormat.Items.Add(BridaNix.Data.GlobalStrings.HtmlTrue, 0);
                ddlEmailFormat.Items.Add(BridaNix.Data.GlobalStrings.HtmlFalse, 1);

                // Frequency 0 disables sending in SaveEmailReport; 1 to 3 schedule a next send
                // date. New reports start at daily ("1").
                ddlFrequency.Items.Add(BridaNix.Data.GlobalStrings.Disabled, 0);
                ddlFrequency.Items.Add(BridaNix.Data.GlobalStrings.Daily, 1);
                ddlFrequency.Items.Add(BridaNix.Data.GlobalStrings.Weekly, 2);
                ddlFrequency.Items.Add(BridaNix.Data.GlobalStrings.Monthly, 3);

                chkCharts.Checked = true;
                ddlFrequency.SelectedValue = "1";

                List<CustomReportEntity> customRpts = CustomReportEntity.GetByUser(UserHelper.ManagementUser.UserID);
                if (customRpts.Count > 0)
                {

                    List<ListItem> lists = SortListItems(customRpts);
                    for (int i = 0; i < lists.Count; i++)
                    {
                        ddlReportItem.Items.Add(lists[i]);
                    }

                }
                else
                {
                    // With no custom reports the list is left empty and the message is returned to
                    // the caller for display.
                    emailMessage = GlobalString("EmailReport_ErrorNoCustomReports");

                }

                if (EmailReportID != 0)
                {
                    EmailReportEntity ee = EmailReportEntity.Get(EmailReportID);
                    txtToAddresses.Text = ee.EmailTo;
                    txtCcAddresses.Text = ee.EmailCc;
                    txtMessage.Text = ee.EmailBody;
                    txtSubject.Text = ee.EmailSubject;
                    chkCharts.Checked = ee.ShowCharts;
                    ddlEmailFormat.SelectedValue = ee.IsHtml ? "0" : "1";
                    ddlFrequency.SelectedValue = ee.FrequencyType.ToString();
                    // Item values carry the "CustomID" prefix that SortListItems adds, so report
                    // 42 selects "CustomID42".
                    ddlReportItem.SelectedValue = "CustomID" + ee.CustomReportID;
                }
            }
            {
                // Runs on postbacks too, so the chart checkbox's visibility always matches the
                // selected format.
                ddlEmailFormat_SelectedIndexChanged(null, null);
            }
            return emailMessage;
        }

        public void SetupSendForm()
        {
            if (!IsPostBack)
            {
                if (UserHelper.ManagementUser.UserData != null)
                {
                    txtToAddresses.Text = UserHelper.ManagementUser.UserData.Email;
                }

                ddlReportItem.Visible = false;
                ddlFrequency.Visible = false;
                txtEmailReportName.Visible = true;

                ddlEmailFormat.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.HtmlTrue, "0"));
                ddlEmailFormat.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.HtmlFalse, "1"));

                chkCharts.Checked = true;
                chkCharts.Text = BridaNix.Data.GlobalStrings.EnableCharts;

                // An unknown or missing reportType leaves the name box empty. For "custom" and
                // "favorite", a missing or non-numeric reportID makes Int32.Parse throw.
                string t = System.Web.HttpContext.Current.Request.QueryString["reportType"];
                if (t != null)
                {
                    switch (t)
                    {
                        case "custom":
                            txtEmailReportName.Text = ReportHelper.DetermineCustomReportName((Int32.Parse(System.Web.HttpContext.Current.Request.QueryString["reportID"])));
                            break;

                        case "favorite":
                            txtEmailReportName.Text = ReportHelper.DetermineFavoriteReportName((Int32.Parse(System.Web.HttpContext.Current.Request.QueryString["reportID"])));
                            break;

                        case "reportitem":
                            txtEmailReportName.Text = ReportHelper.DetermineNormalReportName(System.Web.HttpContext.Current.Request.QueryString["reportID"]);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts through a DataTable because DataTable.Select accepts a sort expression; the empty
        /// filter keeps every row. Reports are ordered by display name, ascending. The returned
        /// list always starts with a "choose one" entry whose value is empty.
        /// </summary>
        private List<ListItem> SortListItems(List<CustomReportEntity> customRpts)
        {
            DataTable data = new DataTable();

            data.Columns.Add("Title", typeof(string));

            data.Columns.Add("ID", typeof(string));

            for (int i = 0; i < customRpts.Count; i++)
            {
                DataRow r = data.NewRow();
                r["Title"] = customRpts[i].DisplayName;
                r["ID"] = "CustomID" + customRpts[i].CustomReportID;
                data.Rows.Add(r);
            }
            {
                DataRow[] results = data.Select("", "[Title] ASC");
                List<ListItem> lists = new List<ListItem>();
                ListItem dList = new ListItem();
                dList.Text = BridaNix.Data.GlobalStrings.ChooseOne;
                dList.Value = "";
                lists.Add(dList);
                foreach (DataRow r in results)
                {
                    ListItem li = new ListItem();
                    li.Text = r["Title"].ToString();
                    li.Value = r["ID"].ToString();
                    lists.Add(li);
                }

                return lists;
            }
        }


        public void SaveEmailReport()
        {
            EmailReportEntity ee = new EmailReportEntity();
            if (EmailReportID != 0)
            {
                ee = EmailReportEntity.Get(EmailReportID);
            }
            else
            {
                ee = new EmailReportEntity();
                ee.UserID = UserHelper.ManagementUser.UserID;
            }

            // Strips the prefix before parsing, so "CustomID42" stores 42. The placeholder's empty
            // value would reach Int32.Parse in the else branch, which throws FormatException.
            if (ddlReportItem.SelectedValue.Contains("CustomID"))
            {
                ee.CustomReportID = Int32.Parse(ddlReportItem.SelectedValue.Replace("CustomID", ""));
            }
            else
            {
                ee.CustomReportID = Int32.Parse(ddlReportItem.SelectedValue);
            }

            ee.EmailTo = txtToAddresses.Text;
            ee.EmailCc = txtCcAddresses.Text;
            ee.EmailBody = txtMessage.Text;
            ee.EmailSubject = txtSubject.Text;
            ee.ShowCharts = chkCharts.Checked;
            ee.IsHtml = Int32.Parse(ddlEmailFormat.SelectedValue) == 0;
            ee.FrequencyType = Int32.Parse(ddlFrequency.SelectedValue);
            // A disabled report still gets the current UTC time as its next send date. Enabled
            // reports get a date computed in the user's time zone.
            switch (ee.FrequencyType)
            {
                case 0:
                    ee.IsEnabled = false;
                    ee.DateNextSendUTC = DateTime.UtcNow;
                    break;
                default:
                    ee.IsEnabled = true;
                    ee.DateNextSendUTC = ee.GetNextReportDateUTC(UserHelper.ManagementUser.TimeZone);
                    break;
            }
            ee.Save();
        }

        public EmailReportSettings GetEmailReportSettings()
        {
            try
            {
                bool sendCharts = true;
                // Charts go out only when the format is HTML and the box is checked; plain text
                // always drops them.
                if ((ddlEmailFormat.SelectedValue == "1") || (!chkCharts.Checked))
                {
                    sendCharts = false;
                }

                SmtpAccountEntity smtp = BrandCache.GetDefaultBrandSmtpSettings();

                EmailReportSettings report = new EmailReportSettings()
                {
                    Body = txtMessage.Text,
                    From = smtp.FromAddress,
                    FromName = smtp.FromFriendlyName,
                    CC = ParseAddresses(txtCcAddresses.Text),
                    IncludeCharts = sendCharts,
                    Subject = txtSubject.Text,
                    To = ParseAddresses(txtToAddresses.Text),
                    Format = (ddlEmailFormat.SelectedValue == "0") ? "html" : "plain",
                    Reports = CreateReports(),
                    CssFilePath = EvbeDex.Web.WebPath.PhysicalAppPath + @"App_Themes\Horizon\CSS\SV5_Reports.css"
                };

                return report;
            }
            catch
            {
                return null;
            }
        }

        public bool PassErrorCheck()
        {
            if (txtToAddresses.Text.Trim() == "" || (ParseAddresses(txtToAddresses.Text).Length == 0 && ParseAddresses(txtCcAddresses.Text).Length == 0))
            {
                return false;
            }
            return true;
        }

        public string[] ParseAddresses(string text)
        {
            List<string> adds = EmailParser.GetEmailAddressesWithRegex(text);
            return adds.ToArray();
        }

        /// <summary>
        /// Returns an empty list for unauthenticated users or an unrecognised reportType. Date
        /// range, grouping and filter come from ReportUpdater and are shared by every report built
        /// here. Each report built then gets its top summary loaded with those same arguments.
        /// </summary>
        private List<Report> CreateReports()
        {
            if (!UserHelper.ManagementUser.IsAuthenticated)
                return new List<Report>();

            List<Report> reportsToSend = new List<Report>();
            ReportConsoleEventArgs e = new ReportConsoleEventArgs();
            e.StartDate = ReportUpdater.StartDate;
            e.EndDate = ReportUpdater.EndDate;
            e.TimeZone = UserHelper.ManagementUser.TimeZone;
            e.GroupBy = ReportUpdater.GroupBy;
            e.FilterBy = ReportUpdater.FilterBy;

            Report report;
            switch (Request.QueryString["reportType"])
            {
                case "custom":
                    // A custom report can expand into several reports, so the whole list is
                    // replaced rather than added to.
                    reportsToSend = ReportHelper.CreateCustomReportList(Int32.Parse(System.Web.HttpContext.Current.Request.QueryString["reportID"]), e, this.Page.Theme, false);
                    break;

                case "favorite":
                    reportsToSend.Add(ReportHelper.CreateFavoriteReport(Int32.Parse(System.Web.HttpContext.Current.Request.QueryString["reportID"]), e, this.Page.Theme, true));
                    break;

                case "reportitem":
                    report = EvbeDex.ReportEngine.ReportingEngine.GetReport(Request.QueryString["reportID"], this.Page.Theme, e.GroupBy, e.FilterBy, e.StartDate, e.EndDate);
                    report.TimeZone = UserHelper.ManagementUser.TimeZone;
                    // The items live on the report, as the export pop-up updates them.
                    report = ReportHelper.UpdateReportConfig(report, ReportUpdater.MaxRows, ReportUpdater.Sort, ReportUpdater.SortOrder, ReportUpdater.ChartType,
                                                             ReportUpdater.Value1, ReportUpdater.Value2, e.GroupBy, e.FilterBy);
                    reportsToSend.Add(report);
                    break;
            }
            foreach (Report m in reportsToSend)
            {
                ReportHelper.LoadTopSummary(m, e);
            }

            return reportsToSend;
        }

        protected void ddlEmailFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlEmailFormat.SelectedValue == "0")
            {
                chkCharts.Visible = true;
            }
            else
            {
                // Unchecking as well as hiding keeps a hidden checkbox from still turning charts
                // on in SaveEmailReport.
                chkCharts.Visible = false;
                chkCharts.Checked = false;
            }
        }

        public string GlobalString(string text)
        {
            return ResourceManager.GetGlobalResourceString(text);
        }

    }
}
