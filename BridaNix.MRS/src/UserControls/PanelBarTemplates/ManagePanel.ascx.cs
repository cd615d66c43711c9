/*
 * Builds the management navigation tree when the panel loads. For agents who are neither sysadmin
 * nor manager, it first registers a startup script that switches the parent frame to the user
 * workspace. It then sets up the RadTreeView, creates its root nodes and expands the node that
 * matches the current page URL. Finally it rewrites node URLs for the frame and applies the toggle
 * state kept in session under "Manage".
 */
using System;
using System.Web;
using System.Web.UI;
using EvbeDex.Web;
using Telerik.Web.UI;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tree.TreePanel;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
	public class ManagePanel : SmarterPanelItem
	{
		protected RadTreeView ManageNav;
		protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

        }

		/// <summary>
		/// Default Page Load
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
           if (!UserHelper.ManagementUser.IsSysAdmin && !UserHelper.ManagementUser.IsManager &&UserHelper.ManagementUser.IsAgent)
            {
                ScriptManager.RegisterStartupScript(this.Page, GetType(), "ChangeSections", "parent.UpdateSection(\"UserWorkspace\");", true);
            }
            EnableViewState = false;
			
			try
			{
				string pageURL = PageURL;
				// When PageURL is blank, the tickets page is used instead; non-local agents get
				// "/Tickets/frmTickets.aspx?mode=queue".
				if (pageURL.Trim().Length == 0)
					pageURL = "/Tickets/frmTickets.aspx"+(UserHelper.ManagementUser.IsLocalAgent ? "" : "?mode=queue");

				STRadHelper.Setup(ManageNav, Page as CustomPage);
				//Create Tree nodes...
				ManageTreePanel.CreateTreeRoot(Page, ManageNav);
				RadTreeNode expandedNode;
				STRadHelper.FindAndExpandCurrentNode(ManageNav.Nodes, pageURL, out expandedNode);

                STRadHelper.SetupURLsForFrame(ManageNav.Nodes);
                
				STRadHelper.PerformTreeToggle(ManageNav, Session, "Manage");
			}
			catch (Exception ex)
			{
				string tmp = ex.StackTrace;
			}
		}
	}
}
