/*
 * Builds the workspace navigation tree inside a panel bar item for the management user. On each
 * load it may tell the parent frame to switch to the admin section. It then sets up the tree,
 * creates its nodes and expands the node matching the panel's current page URL, using a ticket
 * list when none is set. Finally it points node links at the frame and applies the toggle state
 * through the session under "Workspace". Any exception during tree setup is swallowed, leaving the
 * tree as far as it got.
 */
using System;
using System.Web.UI;
using Telerik.Web.UI;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tree;
using BridaNix.MRS.HelperClasses;
using TreePanel = BridaNix.HelperClasses.Tree.TreePanel;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    /// <summary>
    /// Workspace panel control
    /// </summary>
    public class WorkspacePanel : EvbeDex.Web.SmarterPanelItem
    {
        #region Controls
        protected RadTreeView WorkspaceNav;
        protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
        #endregion

        #region Life Cycle Events
        /// <summary>
        /// Downstream to parent
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Handles initial page load
        /// </summary>
        /// <param name="sender">Page</param>
        /// <param name="e">Event args</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!UserHelper.ManagementUser.IsAgent)
            {
                if (UserHelper.ManagementUser.IsSysAdmin || UserHelper.ManagementUser.IsManager)
                {
                    // Only non-agents who are system admins or managers trigger the
                    // parent.UpdateSection("AdminManage") call.
                    ScriptManager.RegisterStartupScript(this.Page, GetType(), "ChangeSections", "parent.UpdateSection(\"AdminManage\");", true);
                }
            }

            this.EnableViewState = false;
            // Data bind the tree
            try
            {
                // PageURL is this PanelBar's current page.
                string CurrentPageUrl = this.PageURL;
                if (CurrentPageUrl.Trim().Length == 0)
                {
                    // Local agents default to the plain ticket list; others get the queue mode.
                    CurrentPageUrl = "/Tickets/frmTickets.aspx" + (UserHelper.ManagementUser.IsLocalAgent  ? "" : "?mode=queue");
                }

                STRadHelper.Setup(WorkspaceNav, this.Page as CustomPage);
                TreePanel.WorkspaceTreePanel.CreateTreeRoot(this.Page, WorkspaceNav);

                RadTreeNode nd = null;
                // The matched node returned in nd is not used afterwards.
                STRadHelper.FindAndExpandCurrentNode(WorkspaceNav.Nodes, CurrentPageUrl, out nd);
                STRadHelper.SetupURLsForFrame(WorkspaceNav.Nodes);
                STRadHelper.PerformTreeToggle(WorkspaceNav, this.Session, "Workspace");
            }
            catch
            {
            }
        }
        #endregion
    }
}
