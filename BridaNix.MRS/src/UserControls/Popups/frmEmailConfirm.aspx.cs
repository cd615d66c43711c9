using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Reporting;
using EvbeDex.ReportEngine.Mail;
using EvbeDex.Common.Text;
using EvbeDex.ReportEngine;
using EvbeDex.Web;

namespace BridaNix.MRS.UserControls.Popups
{
	/// <summary>
	/// This popup page is used for confirming and sending the chosen email reports
	/// </summary>
	public class frmEmailConfirm : CustomPage
	{
		protected EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
		protected EvbeDex.Web.Controls.ButtonBarIcon ConfirmButton;
		protected System.Web.UI.WebControls.Label InjectScript;
		protected EvbeDex.HyperControls.TextSetting txtConfirm;

		/// <summary>
		/// The current Email ID list loaded with what ever is chosen to be sent
		/// </summary>
		public List<int> EmailIDList
		{
			get
			{
				// The session holds the list of ids chosen elsewhere; it is null when nothing was
				// chosen or the list was already consumed.
				return (List<int>)(this.Session["EmailToSendIDList"]);
			}
			set
			{
				this.Session["EmailToSendIDList"] = value;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			ConfirmButton.Click += new EventHandler(ConfirmButton_Click);
			base.OnInit(e);
		}
		
		/*
		 * Navigation and UI Events
		 * This part contains all frontend navigation events which driver this control to make the other portions function properly.
		 */

		/// <summary>
		/// Page is first loaded
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			this.Title = BridaNix.Data.GlobalStrings.Message;
            PopupStyle = PopupType.ConfirmPopup;

			// The confirm button only appears when there is a list to send, and the text shows how
			// many reports are in it.
			if (EmailIDList != null)
			{
				txtConfirm.Text = string.Format(GlobalStrings.EmailList, EmailIDList.Count);
				ConfirmButton.Visible = true;
			}
		}

        /// <summary>
        /// Confirmation button is clicked
        /// </summary>
		protected void ConfirmButton_Click(object sender, EventArgs e)
		{
			if (EmailIDList != null)
			{
				// Without enterprise functionality nothing is sent, but the popup still closes and
				// the list is still cleared.
				if (HasEnterpriseFunctionality) //Only send Emails when the user is licensed properly for Reports.
				{
					foreach (var id in EmailIDList)
					{
                        // Send Report Via Email
                        SmtpAccountEntity smtp = BrandCache.GetDefaultBrandSmtpSettings();
                        EmailReportEntity emailReport = EmailReportEntity.Get(id);
                        EmailReportSettings emailReportSettings = new EmailReportSettings()
                        {
                            Body = emailReport.EmailBody,
                            From = smtp.FromAddress,
                            FromName = smtp.FromFriendlyName,
                            CC = ParseAddresses(emailReport.EmailCc),
                            IncludeCharts = emailReport.ShowCharts,
                            Subject = emailReport.EmailSubject,
                            To = ParseAddresses(emailReport.EmailTo),
                            Format = emailReport.IsHtml ? "html" : "plain",
                            Reports = CreateReports(emailReport),
                            CssFilePath = WebPath.PhysicalAppPath + @"App_Themes\Horizon\CSS\SV5_Reports.css"
                        };
                        // To and CC addresses are joined with ";" into a single recipient string,
                        // so a report with three To and one CC address yields four entries.
                        List<string> recipients = new List<string>(emailReportSettings.To);
                        recipients.AddRange(emailReportSettings.CC);
                        ReportHelper.SendEmailReport(emailReportSettings, string.Join(";", recipients.ToArray()), UserHelper.ManagementUser.UserID);
					}
				}
				InjectScript.Text = @"<script>ClosePopup();</script>";
			}

			// The list is cleared even when it was null or nothing was sent, so a repeated click
			// cannot send the same reports twice.
			EmailIDList = null;
		}
		
		/// <summary>
		/// Parses text for valid email addresses
		/// </summary>
		public string[] ParseAddresses(string text)
		{
			return EmailParser.GetEmailAddressesWithRegex(text).ToArray();
		}
        
		/// <summary>
		/// Creates a collection of Reports that contains all the report information to send to the customer
		/// </summary>
		private List<Report> CreateReports(EmailReportEntity emailReport)
		{
            // An unauthenticated user gets an empty report list, and the e-mail is then sent
            // without reports.
            if (!UserHelper.ManagementUser.IsAuthenticated)
                return new List<Report>();

            CustomReportEntity singleReport = CustomReportEntity.Get(emailReport.CustomReportID);

			DateRangeHelper dateRange = new DateRangeHelper();
            // The start and end dates come from the custom report's stored range and are
            // interpreted in the current user's time zone.
            dateRange.SetDateRange(singleReport.DateRange);

			ReportConsoleEventArgs reportEventArgs = new ReportConsoleEventArgs()
			{
				StartDate = dateRange.DTStart,
				EndDate = dateRange.DTEnd,
                TimeZone = UserHelper.ManagementUser.TimeZone
			};

			List<Report> reports = ReportHelper.CreateCustomReportList(singleReport.CustomReportID, reportEventArgs, this.Page.Theme, true);

			return reports;
        }
	}
}
