using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using System.Text;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.MRS.UserControls.ChatControls
{
	/// <summary>
	/// The chat browser control
	/// </summary>
	public class ChatBrowser : UserControl
	{
		#region Members

		/// <summary>
		/// Label shown when no web pages are loaded
		/// </summary>
		protected GlobalizedLabel lblNoBrowserMessage;

		/// <summary>
		/// Container of the web page tabs
		/// </summary>
		protected TabControlPanel tabWPContainer;

		/// <summary>
		/// Literal used to inject client script
		/// </summary>
		protected Literal InjectScript;

		/// <summary>
		/// The update panel of the browser
		/// </summary>
		protected UpdatePanel UpdatePanel1;

		/// <summary>
		/// Timer that refreshes the browser
		/// </summary>
		protected Timer tmrUpdateChatBrowser;

		/// <summary>
		/// The chat number to load the browser for
		/// </summary>
		public string ChatNumber = "";

		/// <summary>
		/// The load type of the pushed web pages
		/// </summary>
		public ChatWindowLoadType WindowLoadType;

		#endregion

		#region Constructors
		#endregion

		#region Events
		#endregion

		#region Delegate Handling
        #endregion

		#region Methods

		/// <summary>
		/// ClientID of update panel 1 for javascript
		/// </summary>
		public string UpdatePanel1ClientID
		{
			get { return this.UpdatePanel1.ClientID; }
		}

		/// <summary>
		/// Each load type has a fixed GUID, so one chat keeps a separate page list per window type;
		/// any other type gets an empty string.
		/// </summary>
		private string PageGUID
		{
			get
			{
				switch (WindowLoadType)
				{
					case ChatWindowLoadType.InitialPopup:
						return "859BECF2-CFCE-4cfc-94C2-0B99D754D2FA";
					case ChatWindowLoadType.AgentChatWindow:
						return "0993A065-ED3F-455c-89AB-301D829FF7FA";
					case ChatWindowLoadType.AgentPreview:
						return "E98E7BE3-17A9-45f9-B7EC-AF41F7E92416";
				}

				return "";
			}
		}

		/// <summary>
		/// An internal list of the currently loaded web pages
		/// </summary>
		/// <remarks>
		/// This list is used so that we don't have to deserialize the cached values for every postback
		/// </remarks>
		public List<LoadedWebPage> InternalLoadedPages
		{
			get
			{
				// Looked up by both ChatNumber and PageGUID, so different window types of one chat
				// don't share a list.
				return PushedWebPageTracking.GetInternalWebPageList(ChatNumber, PageGUID);
			}
		}

		/// <summary>
		/// The page load event
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Registered on every request, postbacks included.
			PushedWebPageTracking.AddPageID(PageGUID);
			if (!IsPostBack)
			{
				// Tabs are built from the cache only on first load; on postback the literal is
				// emptied so the previous script is not sent again.
				LoadWebPagesPageLoad(PushedWebPageTracking.GetLoadedWebPages(ChatNumber));
			}
			else
				InjectScript.Text = "";
		}

		/// <summary>
		/// Load the web pages that are currently loaded in browser tabs
		/// </summary>
		/// <param name="webPages">A list of the web pages to load</param>
		public void LoadWebPagesPageLoad(List<LoadedWebPage> webPages)
		{
			StringBuilder sb = new StringBuilder();
			if (webPages.Count > 0)
			{
				// Read before any tab is added; -1 means no current tab, so the first available
				// one is selected.
				int curIndex = PushedWebPageTracking.GetCurrentPageIndex(ChatNumber);
				foreach (LoadedWebPage w in webPages)
				{
					AddTab(sb, w);
					// Recorded in the internal list so RepairAgentBrowser will not add the page
					// again.
					InternalLoadedPages.Add(w);
				}

				if (curIndex > -1)
					sb.AppendLine("ChangeTab(" + curIndex + ");");
				else
					sb.AppendLine("ChangeToAvailableTab();");

				sb.AppendLine("HideAllTabRemovers();");
				// Wrapped in try so a missing client function does not stop the script.
				sb.AppendLine("try { ShowBrowserTabsArea(); } catch (err) { }");
			}
			else
			{
				sb.AppendLine("try { ShowNoBrowserTabsArea(); } catch (err) { }");
			}

			string script = sb.ToString();
			if (script.Length > 0)
			{
				InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">" + script + "</script>";
			}
		}

		/// <summary>
		/// Repair the pushed web pages from the most recent cached list
		/// </summary>
		/// <remarks>
		/// This list is only growing, repairing will repair any missing tabs, but will not remove any existing tabs
		/// </remarks>
		public void RepairAgentBrowser(StringBuilder sb, List<LoadedWebPage> loadedPages)
		{
			// Equal counts skip the scan entirely.
			if (InternalLoadedPages.Count == loadedPages.Count)
				return;

			// Pages are matched by GUID alone.
			foreach (LoadedWebPage lwp in loadedPages)
			{
				bool found = false;
				foreach (LoadedWebPage ilwb in InternalLoadedPages)
				{
					if (lwp.GUID == ilwb.GUID)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					AddTab(sb, lwp);
					InternalLoadedPages.Add(lwp);
				}
			}
		}

		private void AddTab(StringBuilder sb, LoadedWebPage item)
		{
			bool open = !item.IsClosed;
			// WebPage is JavaScript-encoded for the quoted argument; bool.ToString gives "True" or
			// "False", so it is lower-cased and passed as the string "true" or "false".
			sb.AppendLine(string.Format("AddTab(\"{0}\", \"Web Page \"+(tabCount + 1), \"{1}\");", System.Web.HttpUtility.JavaScriptStringEncode(item.WebPage), open.ToString().ToLowerInvariant()));
		}
		#endregion

	}
}
