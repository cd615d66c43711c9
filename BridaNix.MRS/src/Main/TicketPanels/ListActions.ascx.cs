using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// Action panel for the ticket list page
	/// </summary>
	public class TicketListActionsPanel : TicketSideControlBase
	{
        #region Properties
        /// <summary>
		/// Gets/Sets the comma separated list of items to show
		/// </summary>
		[Bindable(true)]
		[Category("Functionality")]
		[Description("Comma separated list - can contain print,addbookmark,newticket,search")]
		[WebBrowsable(true), Personalizable(true)]
		public string ItemsToShow
		{
			get { return _ItemsToShow; }
			set { _ItemsToShow = value; }
		}
		/// <summary>
		/// Default set and order; the rendered list follows the order given here.
		/// </summary>
		private string _ItemsToShow = "newticket,search,print,addbookmark";
        #endregion

        #region Events
        /// <summary>
		/// Sets the title
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(System.EventArgs e)
		{
			Title = GlobalStrings.Actions;
			base.OnLoad(e);
		}

		/// <summary>
		/// Checks if this control should be shown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(System.EventArgs e)
		{

			// Check which items to add javascript functions for
			List<string> items = GetItemList();
			// Scripts are registered only for items that will render, and the function names must
			// match the hrefs written in RenderChildren.
			if (items.Contains("print"))
				Page.ClientScript.RegisterStartupScript(GetType(), "print", "function f2AFB3BD445C5432c9EDB9DCC9A585F0E() { window.focus(); window.print(); }", true);
			if (items.Contains("addbookmark"))
				Page.ClientScript.RegisterStartupScript(GetType(), "addbookmark", "function fB65FAA141D124aab92B01BB55279B126() { if (window.sidebar) window.sidebar.addPanel(\"" + Title + "\", window.location, \"\"); else if( document.all ) window.external.AddFavorite(window.location, \"" + Title + "\"); }", true);

			// Only an empty setting hides the panel; a list that filters down to nothing still
			// shows the panel with no rows.
			Visible = !string.IsNullOrEmpty(ItemsToShow);
			base.OnPreRender(e);
		}

		/// <summary>
		/// Gets a parsed list based on some the ItemsToShow parameter
		/// and what options are available
		/// </summary>
		/// <returns></returns>
		private List<string> GetItemList()
		{
			List<string> items = new List<string>();
			foreach (string s1 in ItemsToShow.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				string s = s1.Trim().ToLowerInvariant();
				switch (s)
				{
					// "email" is accepted in the setting but always dropped.
					case "email":
						break;
					case "newticket":
						// New ticket is offered only when the user can submit to at least one
						// department of the current brand.
						if (IsNewTicketAvailable())
							items.Add(s);
						break;
					default:
						// Unknown names pass through here but render nothing, because
						// RenderChildren handles only newticket, print and addbookmark.
						items.Add(s);
						break;
				}
			}
			return items;
		}

        /// <summary>
        /// Is new ticket allowed 
        /// </summary>
        /// <returns>if count is greater than 0 then true else false</returns>
        private bool IsNewTicketAvailable()
        {
            return DepartmentUtilities.GetDeptsForUserTicketSubmission(UserHelper.PortalUser,CurrentBrandID).Count > 0;
        }

		/// <summary>
		/// Renders the control
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// Check which items to add javascript functions for
			List<string> items = GetItemList();
			if (items.Count == 0)
				return;

			writer.Write("<table class='cDataTable'>");
			foreach (string item in items)
			{
				switch (item)
				{
					case "newticket":
							string url = string.Format("frmNewTicket.aspx");
							writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", url, BridaNix.Data.Strings.Main.TicketPanels.TicketListActionsPanel.NewTicket, UserHelper.SelectedSkinVPath + "Images/16x16/NewMessage.gif");
						break;
					case "print":
						writer.Write("<tr><td><a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Print.gif");
						writer.Write("<a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'>{0}</a></td></tr>", GlobalStrings.PrintThisPage);
						break;
					case "addbookmark":
						writer.Write("<tr><td><a href='javascript:fB65FAA141D124aab92B01BB55279B126()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Favorites.gif");
						writer.Write("<a href='javascript:fB65FAA141D124aab92B01BB55279B126()'>{0}</a></td></tr>", GlobalStrings.AddToFavorites);
						break;
				}
			}
			writer.Write("</table>");
		}
        #endregion

    }
}
