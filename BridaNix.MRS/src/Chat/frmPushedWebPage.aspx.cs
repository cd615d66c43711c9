/*
 * Code-behind for a page that shows web pages pushed into a chat session as tabs. Page_Load reads
 * the chat number from the query string and reports window status and a check-in to
 * PushedWebPageTracking on every request. On the first load it writes client script into
 * InjectScript that calls AddTab once per loaded page and then ChangeToAvailableTab. Postbacks
 * aimed at UpdatePanel1 carry a pipe-separated list of name=value pairs, which become CLOSEDTAB,
 * CHANGEDTAB or UPDATETABS calls on the tracking state. Postback events fire after Page_Load, so
 * btnClose_Click and CurrentSession see the ChatNumber it assigned.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.HelperClasses;
using System.Text;
using BridaNix.HelperClasses.Interface;

namespace BridaNix.MRS.Chat
{
	public partial class frmPushedWebPage : CustomPage
	{
		//---------------Properties----------------//
		public string ChatNumber = "";

		/// <summary>
		/// Looks the session up again on each access rather than caching it, and returns null while
		/// ChatNumber is empty, for example when the query string has no chatNumber.
		/// </summary>
		public ChatSession CurrentSession
		{
			get
			{
				if (!string.IsNullOrEmpty(ChatNumber)) {
					return ChatManager.GetSessionByNumber(ChatNumber);
				} else {
					return null;
				}
			}
		}

		//---------------Event Handlers----------------//
		protected override void OnInit(EventArgs e)
		{
			// The Click handler is attached in OnInit so it is registered before postback events
			// are raised.
			this.btnClose.Click += new EventHandler(btnClose_Click);
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			CommonCssHandler.RegisterCommonCssFile(this.Master, "SV5_TabControlPanel;Portal/Cust_Skin");
			CommonJSHandler.RegisterCommonJSFile(this.Master, "TabControlPanel");
			CommonJSHandler.RegisterCommonJSFile(this.Master, "Events");
			CommonJSHandler.RegisterCommonJSFile(this.Master, "Resize");
			// Postbacks whose __EVENTTARGET equals this panel's ClientID are treated as tab
			// actions further down.
			this.tabWPContainer.UpdateItem = this.UpdatePanel1;
			//-----Footer-----//
			lblFooterInfo.Text = InterfaceItems.GetPipedContentLinks();
			//-----Get Interaction-----//
			ChatNumber = Request.QueryString["chatNumber"] ?? "";
			//-----Update window status-----//
			PushedWebPageTracking.SetWindowClosed(ChatNumber, false);
			// This runs on postbacks too, so every request counts as a check-in.
			PushedWebPageTracking.UpdateCheckIn(ChatNumber);
			//-----Setup Script Hooks-----//
			if (!IsPostBack) {
				//-----Initial Load of Script/Pages-----//
				if (ChatNumber != string.Empty) {
					StringBuilder tabScript = new StringBuilder();
					int tabPosition = 1;
					// availableSet makes only the first page set availableIndex, so it ends at 0
					// when any page is loaded and stays -1 when the list is empty.
					bool availableSet = false;
					int availableIndex = -1;

					foreach (LoadedWebPage loadedItem in PushedWebPageTracking.GetLoadedWebPages(ChatNumber)) {
						if (!availableSet) {
							availableIndex = tabPosition - 1;
							availableSet = true;
						}
						// Closed pages still get a tab, and canClose is passed to AddTab as the
						// string "true" or "false".
						bool canClose = !loadedItem.IsClosed;
						// The URL is escaped for a double-quoted JavaScript literal, and tab
						// titles count from 1: "Web Page 1", "Web Page 2".
						tabScript.AppendLine("AddTab(\"" + HttpUtility.JavaScriptStringEncode(loadedItem.WebPage) + "\", \"Web Page " + tabPosition + "\", \"" + canClose.ToString().ToLowerInvariant() + "\");");
						tabPosition += 1;
					}

					// With no loaded pages ChangePage is skipped, but ChangeToAvailableTab is
					// still emitted.
					if (availableIndex != -1) {
						PushedWebPageTracking.ChangePage(ChatNumber, availableIndex);
					}
					tabScript.AppendLine("ChangeToAvailableTab();");
					InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">" + tabScript + "</script>";
				}
			}
			{
				//-----Check for actions-----//
				string target = this.Request.Form["__EVENTTARGET"];
				string argument = this.Request.Form["__EVENTARGUMENT"];
				if (target != null && argument != null) {
					if (target == UpdatePanel1.ClientID) {
						// Example argument "ActionName=ClosedTab|Index=2|AvailableIndex=0" gives
						// actionName "ClosedTab", index 2 and availableIndex 0. Keys are matched
						// case-insensitively.
						string[] actionValues = argument.Split(new char[] { '|' });
						string actionName = "";

						int index = -1;
						int availableIndex = -1;
						Dictionary<int, string> tabURLs = new Dictionary<int, string>();

						foreach (string actionValue in actionValues) {
							// The limit of 2 keeps a value that contains '=' whole, such as a URL
							// with a query string, and a pair with no '=' is ignored.
							string[] nameValues = actionValue.Split(new char[] { '=' }, 2);
							if (nameValues.Length == 2) {
								switch (nameValues[0].ToUpperInvariant()) {
									case "ACTIONNAME":
										actionName = nameValues[1];
										break;
									case "INDEX":
										// If TryParse fails, index is set to 0, not left at -1.
										int.TryParse(nameValues[1], out index);
										break;
									case "AVAILABLEINDEX":
										int.TryParse(nameValues[1], out availableIndex);
										break;
									case "FRAMESRC":
										// The value is "url^order", e.g. "page.aspx^2" gives
										// tabURLs[2] = "page.aspx". A URL containing '^' or a
										// negative order is dropped, and a repeated order makes
										// Dictionary.Add throw.
										string[] attrSplit = nameValues[1].Split(new char[] { '^' });
										if (attrSplit.Length == 2) {
											int newOrder = -1;
											if (int.TryParse(attrSplit[1], out newOrder) && newOrder > -1) {
												tabURLs.Add(newOrder, attrSplit[0]);
											}
										}
										break;
								}
							}
						}
						switch (actionName.ToUpperInvariant()) {
							case "CLOSEDTAB":
								if (index > -1 && availableIndex > -1) {
									ChatSession currentSession = this.CurrentSession;
									if (currentSession != null) {
										// Falls back to GlobalStrings.NA when index is past the
										// end of the list. The list is read before RemovePage so
										// the entry names the page being closed.
										string urlValue = GlobalStrings.NA;
										List<LoadedWebPage> wp = PushedWebPageTracking.GetLoadedWebPages(ChatNumber);
										if (wp.Count > index) {
											urlValue = wp[index].WebPage;
										}

										// index + 1 matches the 1-based "Web Page n" tab titles.
										string closeEntryBody = string.Format(GlobalStrings.UserClosedTab, currentSession.CustomerDisplayName, (index + 1), urlValue);
										ChatEntry closeEntry = new ChatEntry("", closeEntryBody, ChatMessageEntity.ChatSenderTypes.FromSystem);
										closeEntry.viewRestriction = ChatViewRestriction.Agent;
										ChatManager.SubmitChatEntry(UserHelper.PortalUser.UserID, "", currentSession.ChatNumber, closeEntry, ChatParticpantType.Client);
									}
									// The page is removed and the tab changed even when no session
									// is found.
									PushedWebPageTracking.RemovePage(ChatNumber, index);
									PushedWebPageTracking.ChangePage(ChatNumber, availableIndex);
								}
								break;
							case "CHANGEDTAB":
								if (index > -1) {
									PushedWebPageTracking.ChangePage(ChatNumber, index);
								}
								break;
							case "UPDATETABS":
								foreach (KeyValuePair<int, string> item in tabURLs) {
									PushedWebPageTracking.NavigatePage(ChatNumber, item.Value, item.Key);
								}
								if (availableIndex > -1) {
									PushedWebPageTracking.ChangePage(ChatNumber, availableIndex);
								}
								break;
						}
					}
				}
			}
		}

		protected void btnClose_Click(object sender, EventArgs e)
		{
			// Page-list and window-status updates happen before the chat entry is posted, whether
			// or not a session exists.
			PushedWebPageTracking.ClearWebPagesInList(ChatNumber);
			PushedWebPageTracking.SetWindowClosed(ChatNumber, true);
			ChatSession currentSession = this.CurrentSession;
			if (currentSession != null) {
				string closeEntryBody = string.Format(GlobalStrings.UserClosedBrowser, currentSession.CustomerDisplayName);
				ChatEntry closeEntry = new ChatEntry("", closeEntryBody, ChatMessageEntity.ChatSenderTypes.FromSystem);
				closeEntry.viewRestriction = ChatViewRestriction.Agent;
				ChatManager.SubmitChatEntry(UserHelper.PortalUser.UserID, "", currentSession.ChatNumber, closeEntry, ChatParticpantType.Client);
			}
			// The script is emitted with the async response, so the browser closes the window only
			// after the server-side updates above.
			ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "CloseWindow", "window.close();", true);
		}
	}
}
