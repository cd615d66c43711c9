using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// A web control used to create an onrightclick event with context menus
	/// </summary>
	public class HyperContextMenu : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// Called when the object is initialized
		/// </summary>
		/// <param name="e">Standard run time event arguments</param>
		protected override void OnInit(EventArgs e)
		{
			// Menu content comes from CreateMenu or CreateHyperMenu, not from view state, so
			// callers have to build it again on every request, postbacks included.
			EnableViewState = false;
			base.OnInit(e);
		}

		#region RadMenu

		/// <summary>
		/// Populates the context menu with a group of buttons. ETC
		/// </summary>
		/// <param name="grid">The hypergrid to attach the right click event to</param>
		/// <param name="menuhandler">Radmenu handler to attach when items are clicked</param>
		/// <param name="buttons">the buttons</param>
		public void CreateMenu(HyperGrid grid, Telerik.Web.UI.RadMenuEventHandler menuhandler, params object[] buttons)
		{
			// Every supported kind of source is copied into one new RadContextMenu. Unrecognized
			// objects add nothing, and an empty result leaves the grid without a right-click
			// handler.
			Telerik.Web.UI.RadContextMenu m = new Telerik.Web.UI.RadContextMenu();
			if (menuhandler != null)
				m.ItemClick += menuhandler;
			Controls.Add(m);
			foreach (object o in buttons)
			{
				// Hidden toolbar buttons and menus are skipped, so the context menu never offers
				// an action the page hides.
				if (!(o as Control).Visible) continue;
				if (o is ButtonBarDeleteIcon)
				{
					ButtonBarDeleteIcon w = o as ButtonBarDeleteIcon;
					Telerik.Web.UI.RadMenuItem m2 = new RadMenuItem(EvbeDex.Common.ResourceManager.GetGlobalResourceString(w.ResourceIDGlobal));
					m2.Attributes["ClientSideCommand"] = w.GetJavascriptCommand() + "();";
					m.Items.Add(m2);
				}
				else if (o is ButtonBarEditIcon)
				{
					ButtonBarEditIcon w = o as ButtonBarEditIcon;
					Telerik.Web.UI.RadMenuItem m2 = new RadMenuItem(EvbeDex.Common.ResourceManager.GetGlobalResourceString(w.ResourceIDGlobal));
					m2.Attributes["ClientSideCommand"] = w.GetJavascriptCommand() + "();";
					m.Items.Add(m2);
				}
				else if (o is ButtonBarIcon)
				{
					ButtonBarIcon w = o as ButtonBarIcon;
					Telerik.Web.UI.RadMenuItem m2 = new RadMenuItem(EvbeDex.Common.ResourceManager.GetGlobalResourceString(w.ResourceIDGlobal));
					// An item gets one action, in this order: a navigate URL, then the button's
					// own client script, then a postback with the button as the event target.
					if (!String.IsNullOrEmpty(w.NavigateURL))
						m2.NavigateUrl = w.NavigateURL;
					else if (!String.IsNullOrEmpty(w.ClientSideScriptOnClick))
						m2.Attributes["ClientSideCommand"] = w.ClientSideScriptOnClick;
					else
						m2.Attributes["ClientSideCommand"] = Page.ClientScript.GetPostBackEventReference(w, "");
					m.Items.Add(m2);
				}
				else if (o is Telerik.Web.UI.RadMenuItem)
				{
					Telerik.Web.UI.RadMenuItem w = o as Telerik.Web.UI.RadMenuItem;
					Telerik.Web.UI.RadMenuItem m2 = new RadMenuItem(w.Text);
					foreach (Telerik.Web.UI.RadMenuItem o2 in w.Items)
					{
						Control pop = o2;
						// Walk up to the owning RadMenu so the postback targets the menu that
						// holds the original item. The argument is that item's index path.
						while (pop != null && !(pop is Telerik.Web.UI.RadMenu))
							pop = pop.Parent;
						Telerik.Web.UI.RadMenuItem nitem = o2.Clone();
						if (o2.Attributes["ClientSideCommand"] != null)
							nitem.Attributes["ClientSideCommand"] = o2.Attributes["ClientSideCommand"];
						else if (o2.NavigateUrl == "")
							nitem.Attributes["ClientSideCommand"] = Page.ClientScript.GetPostBackEventReference(pop, CalculateArgumentString(o2));
						m2.Items.Add(nitem);
					}
					m.Items.Add(m2);
				}
				else if (o is Telerik.Web.UI.RadMenu)
				{
					ExtractMenuItems((o as Telerik.Web.UI.RadMenu).Items, m.Items, o as Telerik.Web.UI.RadMenu);
				}
			}
			// Now Setup the Menu (after all that work above)
			EvbeDex.Web.RadHelper.SetupInternal(m, Page, false);
			// Now Add right click event handler to the grid
			string script = "";
			// The menu is already added and set up at this point. Only the client function and the
			// grid hook are skipped when it is empty.
			if (m.Items.Count == 0)
				return;
			script = @"
function ShowContextMenu_COMPACT(evt)
{
	$find('COMPACT').show(evt);
	evt.cancelBubble = true;
	if (evt.stopPropagation)
		evt.stopPropagation();
	return false;
}";
			// The menu's ClientID is put into the function name and the lookup, so several context
			// menus on one page each get their own function. It is also the registration key, so a
			// given menu registers only once.
			script = script.Replace("COMPACT", m.ClientID); // Fix it up to use proper client id
			ScriptManager.RegisterClientScriptBlock(Page, GetType(), m.ClientID, script, true);
			grid.RightClickCallback = "ShowContextMenu_" + m.ClientID;
		}

		#endregion

		#region HyperMenu

		/// <summary>
		/// Populates the context menu with a group of buttons. ETC
		/// </summary>
		/// <param name="grid">The hypergrid to attach the right click event to</param>
		/// <param name="menuhandler">HyperMenu click event handler to attach when items are clicked</param>
		/// <param name="buttons">the buttons</param>
		public void CreateHyperMenu(HyperGrid grid, MenuClickedEventHandler menuhandler, params object[] buttons)
		{
			HyperMenu m = new HyperMenu();
			m.Options.IsContextMenu = true;
			if (menuhandler != null)
				m.Clicked += menuhandler;
			Controls.Add(m);
			foreach (object o in buttons)
			{
				if (!(o as Control).Visible) continue;
				if (o is ButtonBarDeleteIcon)
				{
					ButtonBarDeleteIcon w = o as ButtonBarDeleteIcon;
					m.Items.Add(new EvbeDex.HyperControls.HyperMenuItem() { Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(w.ResourceIDGlobal), ClientSideCommand = w.GetJavascriptCommand() + "();" });
				}
				else if (o is ButtonBarEditIcon)
				{
					ButtonBarEditIcon w = o as ButtonBarEditIcon;
					m.Items.Add(new EvbeDex.HyperControls.HyperMenuItem() { Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(w.ResourceIDGlobal), ClientSideCommand = w.GetJavascriptCommand() + "();" });
				}
				else if (o is ButtonBarIcon)
				{
					ButtonBarIcon w = o as ButtonBarIcon;
					EvbeDex.HyperControls.HyperMenuItem m2 = new EvbeDex.HyperControls.HyperMenuItem() { Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(w.ResourceIDGlobal) };
					if (!String.IsNullOrEmpty(w.NavigateURL))
						m2.NavigateUrl = w.NavigateURL;
					else if (!String.IsNullOrEmpty(w.ClientSideScriptOnClick))
						m2.ClientSideCommand = w.ClientSideScriptOnClick;
					else
						m2.ClientSideCommand = Page.ClientScript.GetPostBackEventReference(w, "");
					m.Items.Add(m2);
				}
				else if (o is HyperMenuItem)
				{
					HyperMenuItem w = o as HyperMenuItem;
					EvbeDex.HyperControls.HyperMenuItem m2 = new EvbeDex.HyperControls.HyperMenuItem() { Text = w.Text };
					foreach (HyperMenuItem o2 in w.Items)
					{
						Control pop = o2;
						while (pop != null && !(pop is HyperMenu))
							pop = pop.Parent;
						HyperMenuItem nitem = o2.Clone();
						// Unlike the RadMenu path, the postback argument here is the item's
						// ClientID, not an index path.
						if (o2.ClientSideCommand != null)
							nitem.ClientSideCommand = o2.ClientSideCommand;
						else if (o2.NavigateUrl.IsNullOrEmpty())
							nitem.ClientSideCommand = Page.ClientScript.GetPostBackEventReference(pop, o2.ClientID);
						m2.Items.Add(nitem);
					}
					m.Items.Add(m2);
				}
				else if (o is HyperMenu)
				{
					ExtractMenuItems((o as HyperMenu).Items, m.Items, o as HyperMenu);
				}
			}
			// Now Add right click event handler to the grid
			string script = "";
			if (m.Items.Count == 0)
				return;
			script = @"
function ShowContextMenu_COMPACT(evt) {
	$('#COMPACT').showHyperContextMenu(evt);
	evt.cancelBubble = true;
	if (evt.stopPropagation) evt.stopPropagation();
	return false;
}
";
			script = script.Replace("COMPACT", m.ClientID); // Fix it up to use proper client id
			ScriptManager.RegisterStartupScript(Page, GetType(), m.ClientID, script, true);
			grid.RightClickCallback = "ShowContextMenu_" + m.ClientID;
		}

		#endregion

		#region ExtractMenuItems - HyperMenu

		/// <summary>
		/// Extracts a set of hypermenus
		/// </summary>
		/// <param name="rmic">Items to extract</param>
		/// <param name="menu">Menu to extract it into</param>
		/// <param name="topmenu">Top Menu</param>
		void ExtractMenuItems(HyperMenuItemCollection rmic, HyperMenuItemCollection menu, HyperMenu topmenu)
		{
			try
			{
				foreach (HyperMenuItem rmi in rmic)
				{
					if (!rmi.Visible) continue;
					// Items whose Value is "NoContext" are left out of the context menu, together
					// with their submenus.
					if (rmi.Value == "NoContext")
						continue;
					HyperMenuItem nitem = rmi.Clone(true);
					if (rmi.Items.Count > 0)
					{
						ExtractMenuItems(rmi.Items, nitem.Items, topmenu);
					}
					if (rmi.ClientSideCommand.HasValue())
						nitem.ClientSideCommand = rmi.ClientSideCommand;
					else if (rmi.NavigateUrl.HasValue())
					{
						// The prefix is matched case-insensitively, and 11 is the length of
						// "javascript:". For example, "JavaScript:doIt()" becomes the client
						// command "doIt()". The URL is cleared so the item does not navigate as
						// well.
						if (rmi.NavigateUrl.StartsWith("javascript:", true, System.Globalization.CultureInfo.InvariantCulture))
						{
							nitem.ClientSideCommand = rmi.NavigateUrl.Substring(11);
							nitem.NavigateUrl = "";
						}
					}
					else
						nitem.ClientSideCommand = Page.ClientScript.GetPostBackEventReference(topmenu, rmi.ClientID);
					menu.Add(nitem);
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region ExtractMenuItems - RadMenu

		/// <summary>
		/// Extracts a set of menus
		/// </summary>
		/// <param name="rmic">Items to extract</param>
		/// <param name="menu">Menu to extract it into</param>
		/// <param name="topmenu">Top Menu</param>
		void ExtractMenuItems(Telerik.Web.UI.RadMenuItemCollection rmic, Telerik.Web.UI.RadMenuItemCollection menu, Telerik.Web.UI.RadMenu topmenu)
		{
			try
			{
				foreach (Telerik.Web.UI.RadMenuItem rmi in rmic)
				{
					if (!rmi.Visible) continue;
					if (rmi.Value == "NoContext")
						continue;
					Telerik.Web.UI.RadMenuItem nitem = rmi.Clone();
					if (rmi.Items.Count > 0)
					{
						ExtractMenuItems(rmi.Items, nitem.Items, topmenu);
						// A submenu with 15 or more items is capped at 300 pixels high.
						if (nitem.Items.Count > 14)
							nitem.GroupSettings.Height = (Unit)300;
					}
					if (rmi.IsSeparator)
						nitem.IsSeparator = true;
					// Precedence matches the toolbar case: an existing command, then a javascript:
					// URL, then a postback to the top menu. Any other URL stays on the clone as it
					// is.
					if (rmi.Attributes["ClientSideCommand"] != null)
						nitem.Attributes["ClientSideCommand"] = rmi.Attributes["ClientSideCommand"];
					else if (rmi.NavigateUrl != "")
					{
						if (rmi.NavigateUrl.StartsWith("javascript:", true, System.Globalization.CultureInfo.InvariantCulture))
						{
							nitem.Attributes["ClientSideCommand"] = rmi.NavigateUrl.Substring(11);
							nitem.NavigateUrl = "";
						}
					}
					else
						nitem.Attributes["ClientSideCommand"] = Page.ClientScript.GetPostBackEventReference(topmenu, CalculateArgumentString(rmi));
					menu.Add(nitem);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Calculates the argument string used for the eventreference
		/// </summary>
		/// <param name="item">The item to work on</param>
		/// <returns>A string that contains the argument the item was clicked on</returns>
		private string CalculateArgumentString(Telerik.Web.UI.RadMenuItem item)
		{
			// Builds the index path from the top-level item down, joined by colons. An item at
			// index 2, under an item at index 0, under a top item at index 1, yields "1:0:2". The
			// item must sit inside a RadMenu.
			string indexPath;
			indexPath = item.Index.ToString();
			while (!(item.Parent is Telerik.Web.UI.RadMenu))
			{
				item = (item.Parent as Telerik.Web.UI.RadMenuItem);
				indexPath = item.Index.ToString() + ":" + indexPath;
			}
			return indexPath;
		}

		#endregion

		#region Implementation Stubs

		/// <summary>
		/// A callback event from the server
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent(string eventArgument)
		{
		}

		#endregion

	}
}
