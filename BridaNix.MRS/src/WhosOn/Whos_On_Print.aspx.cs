using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.WhosOnControls;
using BridaNix.Data;
using EvbeDex.Web.HttpHandlers;

namespace BridaNix.MRS.WhosOn
{
    /// <summary>
    /// This page is used to print the Who is On items.
    /// It works off of a snapshot from the main page that is printed
    /// </summary>
    public partial class frmWhosOnPrint : CustomPage
    {
        /// <summary>
        /// Gets the current snapshot that is being used
        /// </summary>
        public UserTrackingPreviewItem CurrentSnapshot
        {
            get
            {
                return UserTrackingPreviewManager.Current;
            }
        }

        /// <summary>
        /// Gets the status text
        /// </summary>
        public string StatusText
        {
            get
            {
                // Falls back to the NA text when the query string has no statusText.
                return Request.QueryString["statusText"] ?? BridaNix.Data.GlobalStrings.NA;
            }
        }

        /// <summary>
        /// Handles the page load event
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            EvbeDex.Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile(this, "Preview_Print");

            ((EvbeDex.MasterPages.V5.Inner)Master).HideTitleBar = true;

            if (!IsPostBack)
            {
                //----------------Lets start off by populating and displaying this IP info                
                bool bSuccess = false;

                // Any exception while filling the form is swallowed; bSuccess stays false and the
                // no-data view with NA labels is shown instead.
                try
                {
                    if (CurrentSnapshot != null)
                    {
                        mvDataViews.ActiveViewIndex = 0;

                        lblIPAddress.Text = CurrentSnapshot.Visitor.ClientIPString;
                        // StatusText comes from the query string, so it is HTML-encoded before
                        // going into the label.
                        lblStatus.Text = string.Format("{0} ({1}: {2})", HttpUtility.HtmlEncode(StatusText), BridaNix.Data.GlobalStrings.LastUpdatedOn, CurrentSnapshot.LastUpdate.ToLocalTime());

                        SetupForm();

                        bSuccess = true;
                    }
                }
                catch
                {
                }

                if (!bSuccess)
                {
                    mvDataViews.ActiveViewIndex = 1;
                    lblIPAddress.Text = BridaNix.Data.GlobalStrings.NA;
                    lblStatus.Text = BridaNix.Data.GlobalStrings.NA;
                }


                // The first load prints the window; the timer's tick then posts back, and the
                // postback branch disables the timer and closes the window.
                tmr1.Enabled = true;

                ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "PrintWindow", "window.print();", true);
            }
            else
            {
                tmr1.Enabled = false;
                // SetupForm needs a snapshot, so on postback it only runs when one is present.
                if (CurrentSnapshot != null)
                    SetupForm();

                ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "CloseWindow", "window.close();", true);
            }
        }

        /// <summary>
        /// Sets up the form
        /// </summary>
        private void SetupForm()
        {
            // Expects CurrentSnapshot to be non-null; both callers check before calling.
            pgeVisitor.Setup(CurrentSnapshot);

            pgePageHistory.Setup(CurrentSnapshot.Visitor, false);
            pgePageSummary.Setup(CurrentSnapshot.Visitor);

            pgeInvitationHistory.Setup(CurrentSnapshot.Visitor);
            pgeInvitationSummary.Setup(CurrentSnapshot.Visitor);

            pgeCustomVariables.Setup(CurrentSnapshot.Visitor);
        }
    }
}
