/*
 * Drives a form that either schedules a custom report for recurring email (edit mode) or sends a
 * report now (send mode). A host calls SetupEditForm or SetupSendForm on each request, checks
 * PassErrorCheck, then calls SaveEmailReport to store a schedule or GetEmailReportSettings to get
 * mail settings with the built reports. The format dropdown uses "0" for HTML and "1" for plain
 * text, and charts are only offered with HTML. The reportType and reportID query values choose how
 * the send-mode name and reports are built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common.Text;
using EvbeDex.HyperControls;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Mail;
using BridaNix.Data;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Common.Controls
{
    public partial class EmailReport : UserControl
    {
        /// <summary>
        /// Zero means a new schedule. It is set only by SetupEditForm, and only when emailID parses
        /// and belongs to the current management user, so SaveEmailReport needs SetupEditForm to
        /// have run earlier in the same request.
        /// </summary>
        public int EmailReportID;
        public System.Web.UI.WebControls.DropDownList DrpReportItem
        {
            // Exposes the plain DropDownList inside the report DropDownSetting.
            get { return ddlReportItem.DropDownList; }
        }
        protected override void OnInit(EventArgs e)
        {
            // Hooked in OnInit so that a changed format on postback updates the charts checkbox.
            ddlEmailFormat.SelectedIndexChanged += new System.EventHandler(this.ddlEmailFormat_SelectedIndexChanged);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        //Returns a status message. If blank then everything worked OK..otherwise something went wrong
        public string SetupEditForm()
        {
            int emailReportID = 0;
            bool result = Int32.TryParse(Context.Request.QueryString["emailID"], out emailReportID);
            // This ownership check means that an ID belonging to another user leaves EmailReportID
            // at 0, so a save creates a new record for the current user.
            if (result && EmailReportEntity.Get(emailReportID).UserID == HelperClasses.UserHelper.ManagementUser.UserID)
            {
                EmailReportID = emailReportID;
            }
            // Visibility is set on every request, including postbacks, to switch the shared form
            // into edit mode.
            ddlReportItem.Visible = true;
            ddlFrequency.Visible = true;
            txtEmailReportName.Visible = false;

            string status = "";
            // Items are added only on first load so that postbacks do not duplicate them.
            if (!IsPostBack)
            {
                // Value 0 means HTML and 1 means plain text, which the change handler and
                // SaveEmailReport both rely on.
                ddlEmailFormat.Items.Add(Data.GlobalStrings.HtmlTrue, 0);
                ddlEmailFormat.Items.Add(Data.GlobalStrings.HtmlFalse, 1);

                // These values become FrequencyType. Value 0 disables sending in SaveEmailReport,
                // and new forms default to Daily ("1").
                ddlFrequency.Items.Add(Data.GlobalStrings.Disabled, 0);
                ddlFrequency.Items.Add(Data.GlobalStrings.Daily, 1);
                ddlFrequency.Items.Add(Data.GlobalStrings.Weekly, 2);
                ddlFrequency.Items.Add(Data.GlobalStrings.Monthly, 3);
                chkCharts.Checked = true;
                ddlFrequency.SelectedValue = "1";

                //Setup report drop down and add custom reports
                List<CustomReportEntity> crs = CustomReportEntity.GetByUser(HelperClasses.UserHelper.ManagementUser.UserID);
                if (crs.Count > 0)
                {
                    List<System.Web.UI.WebControls.ListItem> lstItems = SortListItems(crs);
                    for (int i = 0; i < lstItems.Count; i++)
                    {
                        ddlReportItem.Items.Add(lstItems[i]);
                    }
                }
                else
                {
                    // With no custom reports the dropdown stays empty and this resource message is
                    // returned as the status.
                    status = GlobalString("EmailReport_ErrorNoCustomReports");
                }
                //If edit mode then populate the form with that reports info
                if (EmailReportID != 0)
                {
                    var er = EmailReportEntity.Get(EmailReportID);
                    txtToAddresses.Text = er.EmailTo;
                    txtCcAddresses.Text = er.EmailCc;
                    txtMessage.Text = er.EmailBody;
                    txtSubject.Text = er.EmailSubject;
                    chkCharts.Checked = er.ShowCharts;
                    ddlEmailFormat.SelectedValue = ((er.IsHtml == true) ? "0" : "1");

                    ddlFrequency.SelectedValue = er.FrequencyType.ToString();

                    // Matches the prefixed values built by SortListItems, e.g. report 7 selects
                    // "CustomID7".
                    ddlReportItem.SelectedValue = "CustomID" + er.CustomReportID;
                }
            }
            // Called directly because no change event fires on first load, so the charts checkbox
            // always matches the selected format.
            ddlEmailFormat_SelectedIndexChanged(null, null);
            return status;
        }

        public void SetupSendForm()
        {
            if (!IsPostBack)
            {
                // Prefills the recipient with the user's own email when user data exists.
                if (HelperClasses.UserHelper.ManagementUser.UserData != null)
                    txtToAddresses.Text = HelperClasses.UserHelper.ManagementUser.UserData.Email;

                ddlReportItem.Visible = false;
                ddlFrequency.Visible = false;
                txtEmailReportName.Visible = true;

                // Uses the same "0"/"1" format values as the edit form.
                ddlEmailFormat.Items.Add(new System.Web.UI.WebControls.ListItem(Data.GlobalStrings.HtmlTrue, "0"));
                ddlEmailFormat.Items.Add(new System.Web.UI.WebControls.ListItem(Data.GlobalStrings.HtmlFalse, "1"));
                chkCharts.Checked = true;
                chkCharts.Text = GlobalStrings.EnableCharts;

                //Setup the report name depending on the report type
                switch (Request.QueryString["reportType"])
                {
                    case "custom":
                        txtEmailReportName.Text = HelperClasses.Reporting.ReportHelper.DetermineCustomReportName(int.Parse(Context.Request.QueryString["reportID"]));
                        break;
                    case "favorite":
                        txtEmailReportName.Text = HelperClasses.Reporting.ReportHelper.DetermineFavoriteReportName(int.Parse(Context.Request.QueryString["reportID"]));
                        break;
                    case "reportitem":
                        txtEmailReportName.Text = HelperClasses.Reporting.ReportHelper.DetermineNormalReportName(Context.Request.QueryString["reportID"]);
                        break;
                }
            }
        }

        //Sorts custom report list alphabetically, makes custom reports' values == "CustomID3", etc.
        private List<System.Web.UI.WebControls.ListItem> SortListItems(List<CustomReportEntity> customRpts)
        {
            // A DataTable is used so that Select can sort rows by Title.
            DataTable dtTable = new DataTable();
            dtTable.Columns.Add("Title", typeof(string));
            dtTable.Columns.Add("ID", typeof(string));

            DataRow row;
            for (int i = 0; i < customRpts.Count; i++)
            {
                row = dtTable.NewRow();
                row["Title"] = customRpts[i].DisplayName;
                // For example, report ID 3 becomes "CustomID3".
                row["ID"] = "CustomID" + customRpts[i].CustomReportID.ToString();
                dtTable.Rows.Add(row);
            }
            // An empty filter keeps every row; the sort expression orders them by title.
            DataRow[] rows = dtTable.Select("", "[Title] ASC");
            List<System.Web.UI.WebControls.ListItem> itemList = new List<System.Web.UI.WebControls.ListItem>();
            
            //Add inital list item to drop down.
            System.Web.UI.WebControls.ListItem firstItem = new System.Web.UI.WebControls.ListItem();
            firstItem.Text = GlobalStrings.ChooseOne;
            firstItem.Value = "";
            itemList.Add(firstItem);

            foreach (DataRow r in rows)
            {
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                item.Text = r["Title"].ToString();
                item.Value = r["ID"].ToString();
                itemList.Add(item);
            }
            return itemList;
        }

        public void SaveEmailReport()
        {
            // This instance is replaced in both branches below.
            EmailReportEntity e = new EmailReportEntity();
            if (EmailReportID != 0)
            {
                e = EmailReportEntity.Get(EmailReportID);
            }
            else
            {
                e = new EmailReportEntity();
                e.UserID = HelperClasses.UserHelper.ManagementUser.UserID;
            }
            // Strips the prefix added by SortListItems. An empty selection, such as the
            // placeholder, reaches Int32.Parse and throws.
            if (ddlReportItem.SelectedValue.Contains("CustomID"))
            {
                e.CustomReportID = Int32.Parse(ddlReportItem.SelectedValue.Replace("CustomID", ""));
            }
            else
            {
                e.CustomReportID = Int32.Parse(ddlReportItem.SelectedValue);
            }

            e.EmailTo = txtToAddresses.Text;
            e.EmailCc = txtCcAddresses.Text;
            e.EmailBody = txtMessage.Text;
            e.EmailSubject = txtSubject.Text;
            e.ShowCharts = chkCharts.Checked;
            // Format "0" maps to IsHtml true.
            e.IsHtml = (int.Parse(ddlEmailFormat.SelectedValue)==0);
            e.FrequencyType = int.Parse(ddlFrequency.SelectedValue);

            // Disabled schedules get the current time as their next send. Any other frequency has
            // its next send computed from the user's time zone.
            switch (e.FrequencyType)
            {
                case 0: //disabled
                    e.IsEnabled = false;
                    e.DateNextSendUTC = DateTime.UtcNow;
                    break;
                default:
                    e.IsEnabled = true;
                    e.DateNextSendUTC = e.GetNextReportDateUTC(HelperClasses.UserHelper.ManagementUser.TimeZone);
                    break;
            }

            e.Save();
        }

        public EmailReportSettings GetEmailReportSettings()
        {
            try
            {
                bool includeCharts = true;
                
                // Charts are included only for HTML mail with the checkbox ticked.
                if (ddlEmailFormat.SelectedValue == "1" || !chkCharts.Checked)
                {
                    includeCharts = false;
                }

                SmtpAccountEntity smtp = BrandEntity.Cache.GetDefaultBrandSmtpSettings();

                if (smtp == null)
                {
                    // A From of "nosmtp" signals to the caller that no default brand SMTP account
                    // exists.
                    return new EmailReportSettings() { From = "nosmtp" };
                }

                // Recipients keep only regex-matched addresses. The reports are built here, so a
                // failure in CreateReports or in query parsing ends in the catch and returns null.
                EmailReportSettings mailsetting = new EmailReportSettings()
                {
                    Body = txtMessage.Text,
                    From = smtp.FromAddress,
                    FromName = smtp.FromFriendlyName,
                    CC = ParseAddresses(txtCcAddresses.Text),
                    IncludeCharts = includeCharts,
                    Subject = txtSubject.Text,
                    To = ParseAddresses(txtToAddresses.Text),
                    Format = (ddlEmailFormat.SelectedValue == "0") ? "html" : "plain",
                    Reports = CreateReports(),
                    CssFilePath = EvbeDex.Web.WebPath.PhysicalAppPath + "App_Themes\\Default\\CSS\\Reporting\\Reports.css"
                };
                
                return mailsetting;
            }
            catch { return null; }
        }

        public bool PassErrorCheck()
        {
            // Fails when To is blank, or when neither To nor Cc yields a valid address. For
            // example, To "abc" with an empty Cc is not blank but parses to zero addresses in
            // both, so it returns false.
            if (txtToAddresses.Text.Trim() == "" || (ParseAddresses(txtToAddresses.Text).Length == 0 && ParseAddresses(txtCcAddresses.Text).Length ==0))
            {
                return false;
            }
            return true;
        }

        public string[] ParseAddresses(string text)
        {
            // Keeps only substrings the regex recognizes as addresses; other text is dropped.
            List<string> addresses = EmailParser.GetEmailAddressesWithRegex(text);
            return addresses.ToArray();
        }

        //Creates and builds reports to be emailed.
        private List<EvbeDex.ReportEngine.Report> CreateReports()
        {
            
            // An unauthenticated user gets an empty report list.
            if (!HelperClasses.UserHelper.ManagementUser.IsAuthenticated)
            {
                return new List<EvbeDex.ReportEngine.Report>();
            }
            List<EvbeDex.ReportEngine.Report> reports = new List<EvbeDex.ReportEngine.Report>();

            HelperClasses.Reporting.ReportConsoleEventArgs args = new HelperClasses.Reporting.ReportConsoleEventArgs();
            // Date range, grouping and filter come from the shared ReportUpdater values, and the
            // time zone from the current user.
            args.StartDate = EvbeDex.ReportEngine.ReportUpdater.StartDate;
            args.EndDate = EvbeDex.ReportEngine.ReportUpdater.EndDate;
            args.TimeZone = HelperClasses.UserHelper.ManagementUser.TimeZone;
            args.GroupBy = EvbeDex.ReportEngine.ReportUpdater.GroupBy;
            args.FilterBy = EvbeDex.ReportEngine.ReportUpdater.FilterBy;
            
            // Custom reports expand to a list, while favorite and reportitem each add one report.
            // An unknown type leaves the list empty.
            switch (Request.QueryString["reportType"])
            {
                case "custom":
                    reports = HelperClasses.Reporting.ReportHelper.CreateCustomReportList(int.Parse(Context.Request.QueryString["reportID"]), args, this.Page.Theme);
                    break;
                case "favorite":
                    reports.Add(HelperClasses.Reporting.ReportHelper.CreateFavoriteReport(int.Parse(Context.Request.QueryString["reportID"]), args, this.Page.Theme, true));
                    break;
                case "reportitem":
                    EvbeDex.ReportEngine.Report r = EvbeDex.ReportEngine.ReportingEngine.GetReport(Request.QueryString["reportID"], this.Page.Theme, args.GroupBy, args.FilterBy, args.StartDate, args.EndDate);
                    r.TimeZone = HelperClasses.UserHelper.ManagementUser.TimeZone;
                    // The time zone is set both on the report and in its Vars.
                    r.Vars["TimeZone"] = HelperClasses.UserHelper.ManagementUser.TimeZone;

                    reports.Add(r);
                    break;
            }

            // Every report gets its top summary and the user's last-used variables for its
            // definition.
            foreach (Report r in reports)
            {
                HelperClasses.Reporting.ReportHelper.LoadTopSummary(r, args);
                HelperClasses.Reporting.ReportHelper.ApplyLastUsedReportVars(r.UsedDefinition.ReportID, r);
            }
            return reports;
        }

        protected void ddlEmailFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            //If HTML make available the charts option
            if (ddlEmailFormat.SelectedValue == "0")
            {
                chkCharts.Visible = true;
            }
            else
            {
                // Plain text hides and unchecks charts so that a stale tick does not carry over.
                chkCharts.Visible = false;
                chkCharts.Checked = false;
            }
        }

        public string GlobalString(string text)
        {
            // Looks up a global resource string by key.
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(text);
        }
    }
}
