/*
 * Popup page that emails a report using the settings gathered by the EmailForm control, then
 * closes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Configuration;

using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Reporting;
using EvbeDex.ReportEngine.Mail;
using System.Collections.Generic;

namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmEmailReport : CustomPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without enterprise functionality the user is sent to the home page;
            // Response.Redirect ends the response at that point.
            if (!HasEnterpriseFunctionality)
                Response.Redirect("~/Default.aspx");

            PopupStyle = PopupType.WithoutClose;

            AddNoCacheHeadItems();

            EmailForm.SetupSendForm();
        }

        protected void SendEmail_Click(object sender, EventArgs e)
        {
            if (EmailForm.PassErrorCheck())
            {
                var settings = EmailForm.GetEmailReportSettings();
                try
                {
                    var allEmailAddresses = new List<string>(settings.To);
                    allEmailAddresses.AddRange(settings.CC);

                    // To and CC are merged into one semicolon-separated string, so recipient A in
                    // To and B in CC become "A;B".
                    ReportHelper.SendEmailReport(settings, string.Join(";", allEmailAddresses.ToArray()), UserHelper.ManagementUser.UserID);
                }
                catch (Exception ex)
                {
                    // A send failure is reported rather than rethrown, and the popup is still
                    // closed afterwards.
                    ProblemHandler.ReportProblem(ex, "Problem sending email report to " + settings.To, true, false);
                }

                InjectScript.Text = @"<script type=""text/javascript"">ClosePopup();</script>";
            }
            else
                ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmEmailReport.NoRecipients;
        }
    }
}
