/*
 * Runs a pop-up that emails a report. On load it sets the title, sends users without enterprise
 * functionality back to the default page, and prepares the embedded email form. On send it checks
 * the form, reads the email settings from it and passes the combined To and CC recipients to the
 * report helper. Each failure sets ResultFailure and leaves the pop-up open; only a successful
 * send writes a script that closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.DataManipulation;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Common;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using EvbeDex.ReportEngine.Mail;
using BridaNix.Data.Helpers;
using BridaNix.Data.Attributes;

namespace BridaNix.MRS.Modals
{
    public class frmEmailReport : CustomPage
    {
        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon SendEmailButton;
        protected BridaNix.MRS.Common.Controls.EmailReport EmailForm;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.EmailReport;
            // Response.Redirect with a single argument ends the request, so for users without
            // enterprise functionality the form setup below does not run.
            if (!HasEnterpriseFunctionality)
                Response.Redirect("~/Default.aspx");
            PopupStyle = PopupType.Wizard;
            AddNoCacheHeadItems();

            EmailForm.SetupSendForm();
        }

        protected void SendEmail_Click(object sender, EventArgs e)
        {
            // When the form's own error check fails, the no-recipients message is shown and
            // nothing is built or sent.
            if (!EmailForm.PassErrorCheck())
            {
                ResultFailure = Strings.Modals.frmEmailReport.NoRecipients;
                return;
            }

            EmailReportSettings emailSettings = EmailForm.GetEmailReportSettings();

            try
            {
                if (emailSettings == null)
                {
                    ResultFailure = GlobalString("Main.TicketPanels.GetTicketListByEmail_ErrorProblemSending");
                    return;
                }

                // A From value of "nosmtp" marks that no SMTP settings exist, so the send is
                // skipped with its own message instead of the general sending error.
                if (emailSettings.From == "nosmtp")
                {
                    ResultFailure = GlobalStrings.ErrorNoSmtpSettings;
                    return;
                }

                // To and CC are merged into one semicolon-joined list, e.g. To {a, b} and CC {c}
                // give "a;b;c". The current management user's ID is passed along with it.
                List<string> recipients = new List<string>(emailSettings.To);
                recipients.AddRange(emailSettings.CC);
                ReportHelper.SendEmailReport(emailSettings, String.Join(";", recipients.ToArray()), UserHelper.ManagementUser.UserID);

            }
            catch (Exception ex)
            {
                // A failure to send is reported and shown to the user; the pop-up stays open.
                ProblemHandler.ReportProblem(ex, "Problem sending email report to " + emailSettings.To, true, false, null);
                ResultFailure = GlobalString("Main.TicketPanels.GetTicketListByEmail_ErrorProblemSending");
                return;
            }
            // Reached only when every check passed and sending threw nothing; the injected script
            // closes the pop-up on the client.
            InjectScript.Text = @"<script type=""text/javascript"">ClosePopup();</script>";
        }
    }
}
