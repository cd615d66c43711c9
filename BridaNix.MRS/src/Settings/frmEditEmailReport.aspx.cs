/*
 * Edits one scheduled email report and is open only to installations with enterprise
 * functionality; others are sent to the home page. Page_Load lets the EmailForm control set itself
 * up and shows any error text it returns. Save and Cancel both end on the report list.
 */
using System;
using EvbeDex.MasterPages.V5;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;


namespace BridaNix.MRS.Settings
{
    public partial class frmEditEmailReport : CustomPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HasEnterpriseFunctionality)
            {
                Response.Redirect("~/Default.aspx");
            }

            Title = BridaNix.Data.Strings.Settings.frmEditEmailReport.ScheduledEmailReports;
            string error = EmailForm.SetupEditForm();
            if (!String.IsNullOrEmpty(error))
            {
                ResultFailure = error;
            }
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            // An empty selected value means no report item was chosen, so nothing is saved and the
            // form stays open with an error.
            if (EmailForm.DrpReportItem.SelectedValue != "")
            {
                EmailForm.SaveEmailReport();
                RedirectBack();
            }
            else
            {
                ResultFailure = BridaNix.Data.Strings.Settings.frmEditEmailReport.EmailErrorString;
            }
        }

        protected void CancelIcon_Click(object sender, EventArgs e)
        {
            RedirectBack();
        }

        private void RedirectBack()
        {
            Response.Redirect("~/Settings/frmEditEmailReports.aspx");
        }
    }
}
