namespace BridaNix.MRS
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using BridaNix.Data;
    using BridaNix.HelperClasses.Security;
    using BridaNix.MRS.HelperClasses;

    /// <summary>
    /// Default page that redirects users as necessary.
    /// </summary>
    public class DefaultPage : CustomPage
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (DatabaseUpgrade.NeedsUpgrade)
            {
                // When an upgrade is needed, only a database reporting version 0.0 falls through
                // to the logout below. Any other version goes to the main page.
                if (DatabaseUpgrade.CurrentDBVersion != new Version(0, 0))
                {
                    Response.Redirect("~/Main/Default.aspx");
                }
            }
            else
            {
                Response.Redirect("~/Main/Default.aspx");
            }
            // Reached only when an upgrade is needed and the version is 0.0. The management user
            // is logged out before being sent to the login page.
            UserHelper.ManagementUser.Logout(Context);
            Response.Redirect("~/Login.aspx");
        }
    }
}
