/*
 * Shows the ticket list page. Page_Load sends visitors without the view-ticket permission to the
 * home page and sets up the breadcrumb trail for everyone else.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BridaNix.Business;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using BridaNix.MRS.Main.TicketPanels;

namespace BridaNix.MRS.Main
{
	/// <summary>
	/// Summary description for frmTickets.
	/// </summary>
	public class frmTickets : CustomPage
	{
		protected BreadcrumbsPanel BreadcrumbsPanel1;
		protected CustomerLogin CustomerLogin1;
		protected TicketListActionsPanel TicketActionsPanel1;
		protected LiveChatIndicator LiveChatIndicator1;
		protected TipTextPanel TipTextPanel1;
		protected TicketGrid TicketGrid1;
		protected StartTicketPanel StartTicketPanel1;
		protected TicketLookupBox TicketLookupBox1;
		protected GetTicketListByEmail GetTicketListByEmail1;

		protected void Page_Load(object sender, EventArgs e)
		{
			// The single-argument redirect ends the response, so users who are turned away never
			// reach the breadcrumb lines.
			if (!UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportViewTicketRestriction))
				Response.Redirect("~/Default.aspx");

			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
			// The last crumb has an empty URL.
			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_ViewTickets"), "");
		}
	}
}
