/*
 * Shows whether this server can become the active node of a failover cluster, and lets the user
 * activate it. Page_Load asks the cluster management thread whether activation is possible. It
 * maps each result to a numeric result ID and a localized message, and shows the Activate button
 * only for a passive node. A query string of autoactivatenode=true skips that prompt and runs the
 * activate handler at once. Diagnostic status lines are then appended to the message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvbeDex.Web;

namespace BridaNix.MRS
{
    public class ActivateNode : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Literal txtResultID;
        protected Literal txtActivateText;
        protected EvbeDex.Web.Controls.GlobalizedButton btnActivate;
        protected EvbeDex.Web.Controls.GlobalizedButton btnRedirect;

        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit so they are in place when postback
            // events are raised later in the page cycle.
            btnRedirect.Click += new EventHandler(btnRedirect_Click);
            btnActivate.Click += new EventHandler(btnActivate_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both buttons are reset on every request, so Activate stays hidden unless the
            // passive-node branch below turns it on.
            btnRedirect.Visible = true;
            btnActivate.Visible = false;

            Data.ServerEntity currentServer;
            // currentServer is only read in the ClusterCanBeActivated branch. Any result not
            // listed here leaves the result ID and message untouched, apart from the appended
            // status lines.
            switch (HelperClasses.Threads.ClusterManagementThread.CanNodeBeActivated(out currentServer))
            {
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.CannotConnectToDB:
                    txtResultID.Text = "1000";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_CannotConnectToDB;
                    break;
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.NotLicenseForFailover:
                    txtResultID.Text = "1001";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_NotLicensedForFailover;
                    break;
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.NotInFailoverCluster:
                    txtResultID.Text = "1002";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_NotInFailoverCluster;
                    break;
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.ClusterCanBeActivated:
                    // The comparison ignores case, so "TRUE" also triggers activation; a missing
                    // key yields null and falls through to the prompt.
                    if (HttpContext.Current.Request.QueryString["autoactivatenode"] != null && string.Equals(HttpContext.Current.Request.QueryString["autoactivatenode"], "true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The handler ignores its arguments, so passing null EventArgs is
                        // harmless. Its message is still followed by the status lines below.
                        btnActivate_Click(this, null);
                    }
                    else
                    {
                        if (currentServer.IsActiveServer)
                        {
                            txtResultID.Text = "1003";
                            txtActivateText.Text = Data.Strings.ActivateNode.Status_AlreadyActiveNode;
                        }
                        else
                        {
                            txtResultID.Text = "1004";
                            // The machine name and the auto-activation query string are passed as
                            // format arguments for the passive-node message.
                            txtActivateText.Text = String.Format(Data.Strings.ActivateNode.Status_PassiveNode, WebPath.MachineName, "?autoactivatenode=true");
                            btnActivate.Visible = true;
                        }
                    }
                    break;
            }
            // These lines are appended after whichever branch ran, so they follow the
            // auto-activation result too.
            txtActivateText.Text += "<br/>" + Data.Strings.ActivateNode.ThreadsRunning + ": " + HelperClasses.Threads.ClusterManagementThread.IsServerThreadController.ToString();
            txtActivateText.Text += "<br/>" + Data.Strings.ActivateNode.ServerStatusInCluster + ": " + HelperClasses.Threads.ClusterManagementThread.CurrentServerFailoverStatus.ToString();
            txtActivateText.Text += "<br/>" + Data.Strings.ActivateNode.Activated + ": " + HelperClasses.Licensing.LicensingHelper.IsLicenseActivated;
        }

        /// <summary>
        /// On a button postback this runs after Page_Load and assigns the message outright, which
        /// drops the status lines Page_Load appended. The default case keeps Page_Load's text.
        /// </summary>
        private void btnActivate_Click(Object sender, EventArgs e)
        {
            HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults result = HelperClasses.Threads.ClusterManagementThread.ActivateThisNode();
            switch (result)
            {
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.CannotConnectToDB:
                    txtResultID.Text = "1000";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_CannotConnectToDB;
                    break;
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.NotInFailoverCluster:
                    txtResultID.Text = "1002";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_NotInFailoverCluster;
                    btnActivate.Visible = false;
                    break;
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.NotLicenseForFailover:
                    txtResultID.Text = "1001";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_NotLicensedForFailover;
                    btnActivate.Visible = false;
                    break;
                // A ClusterCanBeActivated result after activating is reported as 1003, already
                // active, and the button is hidden.
                case HelperClasses.Threads.ClusterManagementThread.ActivateNodeResults.ClusterCanBeActivated:
                    txtResultID.Text = "1003";
                    txtActivateText.Text = Data.Strings.ActivateNode.Status_AlreadyActiveNode;
                    btnActivate.Visible = false;
                    break;
                default: break;
            }
        }

        private void btnRedirect_Click(object sender, EventArgs e)
        {
            // The target is built from the application's virtual path, so it works wherever the
            // application is mounted.
            Response.Redirect(WebPath.VirtualAppPath + "Main/Default.aspx");
        }
    }
}
