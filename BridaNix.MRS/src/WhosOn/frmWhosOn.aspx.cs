/*
 * Serves a page that lists tracked site visitors in a virtualised grid and lets an agent search,
 * sort, remove, restore, purge and invite them to chat. Page state lives in session: a
 * GridMetaData object stored under the page's session key holds the page mode, filter id, sort
 * string and skin path, while the search column, text and time frame sit in fixed session entries.
 * Handlers change that state or the tracked items and then call GenerateGrid, which rebuilds the
 * columns through SetupGrid and, outside callbacks, pulls a row window from GetGridDataSource.
 * GetGridDataSource picks current or removed visitors by mode, runs SearchGridItems when any
 * search value is set, sorts with SortColumns and slices the window. The static methods read
 * everything through the session key rather than page controls, and the grid is pointed at
 * svcLocalGrid's GetData for later row requests.
 */
namespace BridaNix.MRS.WhosOn
{
	using EvbeDex.Data;
	using EvbeDex.HyperControls;
	using EvbeDex.Licensing;
	using EvbeDex.MasterPages.V5;
	using EvbeDex.Web;
	using EvbeDex.Web.Controls;
	using Telerik.Web.UI;
	using BridaNix.Business;
	using BridaNix.Data;
	using BridaNix.Data.Caching;
	using BridaNix.HelperClasses.Interface;
	using BridaNix.HelperClasses.Security;
	using BridaNix.HelperClasses.Tracking;
	using BridaNix.MRS.HelperClasses;
	using BridaNix.MRS.Services;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Linq.Dynamic.Core;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Handlers here end by reassigning HyperGrid1 from GenerateGrid, which configures the grid it
	/// is given and returns that same instance.
	/// </summary>
	public class frmWhosOn : CustomPage
	{
		protected System.Web.UI.UpdatePanel UpdatePanel2;
		protected Telerik.Web.UI.RadMenu ActionsMenu;
		protected Telerik.Web.UI.RadMenuItem InviteMenu;
		protected Telerik.Web.UI.RadMenuItem RadMenuItem2;
		protected Telerik.Web.UI.RadMenuItem RadMenuItem1;
		protected EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
		protected EvbeDex.Web.Controls.ButtonBarDeleteIcon btnPurge;
		protected EvbeDex.Web.Controls.ButtonBarIcon btnRestore;
		protected EvbeDex.Web.Controls.ButtonBarIcon btnGridSetup;
		protected EvbeDex.Web.Controls.ButtonBarIcon SearchIcon;
		protected EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
		protected System.Web.UI.UpdatePanel UpdatePanel5;
		protected EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
		protected EvbeDex.Web.Controls.HyperTextBox txtSearchString;
		protected System.Web.UI.WebControls.DropDownList drpColumns;
		protected System.Web.UI.WebControls.DropDownList drpTimeFrame;
		protected EvbeDex.Web.Controls.ButtonBarIcon btnGo;
		protected EvbeDex.Web.Controls.ButtonBarIcon btnClear;
		protected EvbeDex.Web.Controls.StyledUpdatePanel UpdatePanel1;
		protected EvbeDex.HyperControls.SuperHyperGrid HyperGrid1;
		protected System.Web.UI.WebControls.LinkButton lnkRefresh;
		protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
		protected EvbeDex.HyperControls.SessionKeyField SessionKey;
		protected System.Web.UI.WebControls.Label MessageCounterLabel;

		/// <summary>
		/// Gets the last status string (used for session state)
		/// </summary>
		public string LastStatusString
		{
			// A missing session entry reads as an empty string, so the comparison in
			// UpdatePreviewStatus never sees null.
			get
			{
				return (Session["{D321A3C0-7F52-4bd2-86E9-5557CF5BDBFB}"] ?? "").ToString();
			}
			set
			{
				Session["{D321A3C0-7F52-4bd2-86E9-5557CF5BDBFB}"] = value;
			}
		}

		/// <summary>
		/// Overridden to do event handlers
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			// Handlers are attached during Init, before base initialization, so they are in place
			// when postback events for these controls are raised later in the page lifecycle.
			HyperGrid1.SortChanged += new EvbeDex.HyperControls.HyperGrid.SortChangedEventHandler(HyperGrid1_SortChanged);
			ActionsMenu.ItemClick += new Telerik.Web.UI.RadMenuEventHandler(ActionsMenu_ItemClick);
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.btnRestore.Click += new EventHandler(this.btnRestore_Click);
			this.btnPurge.Click += new EventHandler(this.btnPurge_Click);
			this.lnkRefresh.Click += new EventHandler(this.lnkRefresh_Click);
			base.OnInit(e);
		}

		private void lnkRefresh_Click(object sender, EventArgs e)
		{
			try
			{
				// A postback whose event argument is "auto" turns off grid auto focus before the
				// rebuild; any other argument leaves the grid's setting as it is.
				if (Request.Form["__EVENTARGUMENT"] == "auto")
				{
					HyperGrid1.UseAutoFocus = false;
				}
				HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
			}
			catch (Exception ex)
			{
				// A failed rebuild is reported and shown to the user through ResultFailure with
				// the exception message, instead of escaping the handler.
				ProblemHandler.ReportProblem(ex, "Failed to load chats", true, true);

				ResultFailure = string.Format(Strings.WhosOn.frmWhosOn.ErrorFailedToLoad, ex.Message);
			}
		}

		#region " Class DetectionSearch "

		/// <summary>
		/// Search details
		/// </summary>
		[Serializable()]
		public class DetectionSearch
		{
			/// <summary>
			/// Each property reads and writes a fixed session entry, so every DetectionSearch in
			/// one session shares the same column, text and time frame whatever grid session key
			/// owns it; a getter returns an empty string when nothing is stored.
			/// </summary>
			private string _SearchColumn = "";
			public string SearchColumn
			{
				get
				{
					if (System.Web.HttpContext.Current.Session["WhosOnSearchColumn"] != null)
					{
						return (string)System.Web.HttpContext.Current.Session["WhosOnSearchColumn"];
					}
					else
					{
						return "";
					}
				}
				set
				{
					_SearchColumn = value;
					System.Web.HttpContext.Current.Session["WhosOnSearchColumn"] = value;
				}
			}
			private string _SearchString = "";
			public string SearchString
			{
				get
				{
					if (System.Web.HttpContext.Current.Session["WhosOnSearchString"] != null)
					{
						return (string)System.Web.HttpContext.Current.Session["WhosOnSearchString"];
					}
					else
					{
						return "";
					}
				}
				set
				{
					_SearchString = value;
					System.Web.HttpContext.Current.Session["WhosOnSearchString"] = value;
				}
			}

			private string _SearchTimeFrame = "";
			public string SearchTimeFrame
			{
				get
				{
					if (System.Web.HttpContext.Current.Session["WhosOnSearchTimeFrame"] != null)
					{
						return (string)System.Web.HttpContext.Current.Session["WhosOnSearchTimeFrame"];
					}
					else
					{
						return "";
					}
				}
				set
				{
					_SearchTimeFrame = value;
					System.Web.HttpContext.Current.Session["WhosOnSearchTimeFrame"] = value;
				}
			}
		}
		#endregion

		#region " Class GridMetaData "

		/// <summary>
		/// Defines grid meta data
		/// </summary>
		[Serializable()]
		public class GridMetaData
		{
			/// <summary>
			/// Page mode
			/// </summary>
			public string PageMode { get; set; }

			/// <summary>
			/// Filter ID value
			/// </summary>
			public int FilterID { get; set; }

			/// <summary>
			/// Details about the search
			/// </summary>
			public DetectionSearch TheSearch { get; set; }

			/// <summary>
			/// GUI skin
			/// </summary>
			public string SkinPath { get; set; }		

			/// <summary>
			/// Sort string for grid
			/// </summary>
			public string SortString { get; set; }

			/// <summary>
			/// Gets the current GridMetaData object
			/// </summary>
			public static GridMetaData Current(string sessionKey)
			{
				// Creates the metadata the first time a session key is seen and stores it in
				// session, so later calls with that key return the same object and property
				// changes persist without writing it back.
				var context = HttpContext.Current;
				var data = context.Session[sessionKey] as GridMetaData;
				if (data == null)
				{
					// Filter id and mode come from the query string of the request that first
					// creates the entry; later requests with other filterid or mode values do not
					// change them while the entry exists. For example, mode=REMOVEDITEMS sets the
					// PageMode that GetGridDataSource and Page_Load test.
					data = new GridMetaData()
					{
						SkinPath = UserHelper.SelectedSkinVPath,
						TheSearch = new DetectionSearch(),
						FilterID = context.Request.QueryInt("filterid", 0),
						PageMode = context.Request["mode"] ?? "",
						SortString = ""
					};

					HttpContext.Current.Session[sessionKey] = data;
				}

				return data;
			}
		}
		#endregion

		/// <summary>
		/// Sets an action on the checked visitors
		/// </summary>
		public void SetAction(int actionId)
		{
			// Each checked row is used as a visitor key, matching the Key field the checkbox
			// column is built on; the grid is rebuilt afterwards so the new actions show.
			foreach (string key in HyperGrid1.CheckedRows)
			{
				UserTrackingItemList.SetAction(key, actionId);
			}
			HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
		}

		#region " Generate Grid "

		/// <summary>
		/// Event handler for grid sort
		/// </summary>
		protected void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
		{
			// The sort string is kept in the session metadata, so SortColumns applies it on this
			// rebuild and on every later rebuild for the same session key.
			var data = GridMetaData.Current(SessionKey.Value);
			data.SortString = args.SortString;
			HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
		}

		/// <summary>
		/// Restores visitors tracking
		/// </summary>
		protected void btnRestore_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Sets EnableAsyncCallback as the action on each checked visitor; SetAction also
				// rebuilds the grid.
				SetAction((int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.EnableAsyncCallback);
			}
			catch
			{ }
		}

		/// <summary>
		/// Purges visitors
		/// </summary>
		protected void btnPurge_Click(object sender, EventArgs e)
		{
			try
			{
				// Each visitor is logged as purged while still in the list and then removed from
				// it outright, unlike the delete handler, which only marks it.
				foreach (string key in HyperGrid1.CheckedRows)
				{
					UserTrackingItemList.LogVisitorPurged(key);
					UserTrackingItemList.Remove(key);
				}

				// Preview status is refreshed and the selection cleared with -1 before the
				// rebuild, since the selected visitor may no longer be in the list.
				UpdatePreviewStatus();
				HyperGrid1.SelectedIndex = -1;
				HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
			}
			catch
			{ }
		}

		public string VR
		{
			get
			{
				return WebPath.VirtualAppPath;
			}
		}

		/// <summary>
		/// Event handler to invite/force chat
		/// </summary>
		protected void ActionsMenu_ItemClick(object sender, RadMenuEventArgs e)
		{
			try
			{
				// The action id passed to SetAction at the end; it stays 1 on every path through
				// the switch.
				int action = 1;
				string url;

				//Let's verify the status of the selected items one last time.
				bool sendInviteAllowed = !UserTrackingItemList.AreUsersStoppedOrPending(HyperGrid1.CheckedRows.ToArray());
				if (!sendInviteAllowed)
				{
					url = WebPath.VirtualAppPath + "UserControls/Popups/frmGenericMessage.aspx?type=nochatinvites";
					ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "SendChatInvite", "parent.ShowGenericRadWindow('" + url + "', 240, 400, null);", true);

					HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
					return;
				}

				// Menu item values are matched upper-cased, so "*SendInvite" and "*SENDINVITE"
				// take the same branch; an unmatched value opens nothing but still reaches
				// SetAction.
				switch (e.Item.Value.ToUpperInvariant())
				{
					case "*SENDINVITE":
						if (HyperGrid1.CheckedRows.Count > 0)
						{
							// Checked keys are joined with '|' into the pushedIds query value, so
							// keys a and b give pushedIds=a|b; the script calls
							// parent.ShowGenericRadWindow with the popup URL.
							url = WebPath.VirtualAppPath + "UserControls/Popups/frmInviteChat.aspx?type=invite&pushedIds=" + HttpUtility.HtmlEncode(string.Join("|", HyperGrid1.CheckedRows.ToArray()));
							ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "SendChatInvite", "parent.ShowGenericRadWindow('" + url + "', 320, 460, null);", true);
						}
						break;
					case "*FORCECHAT":
						if (HyperGrid1.CheckedRows.Count > 0)
						{
							// Same as the invite branch but with type=force in the URL.
							url = WebPath.VirtualAppPath + "UserControls/Popups/frmInviteChat.aspx?type=force&pushedIds=" + HttpUtility.HtmlEncode(string.Join("|", HyperGrid1.CheckedRows.ToArray()));
							ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "SendChatInvite", "parent.ShowGenericRadWindow('" + url + "', 320, 460, null);", true);
						}
						break;
				}

				SetAction(action);
			}
			catch
			{ }
		}

		/// <summary>
		/// Removes visitors
		/// </summary>
		protected void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Removal only marks each visitor with the remove-from-list action and keeps the record, so
				// it can still be restored. The purge handler is the one that deletes the entry
				// from the list.
				foreach (string key in HyperGrid1.CheckedRows)
				{
					UserTrackingItemList.LogVisitorRemoved(key);
					UserTrackingItemList.SetAction(key, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.RemoveFromList);
				}

				// As in purge, preview status is refreshed and the selection cleared before the
				// grid is rebuilt.
				UpdatePreviewStatus();
				HyperGrid1.SelectedIndex = -1;
				HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
			}
			catch
			{ }
		}
		
		/// <summary>
		/// Sets action to request client information
		/// </summary>
		protected void btnSendClientInfo_Click(object sender, EventArgs e)
		{
			 // Marks each checked visitor with the SendClientLocation action and rebuilds the grid
			 // through SetAction.
			 SetAction((int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.SendClientLocation);
		}

		/// <summary>
		/// Generates Grid HTML
		/// </summary>
		/// <param name="HyperGrid1">Grid</param>
		/// <param name="IsCallback">Is this grid callback or not</param>
		/// <param name="sessionKey">Session Key</param>
		/// <returns>Grid html</returns>
		public static SuperHyperGrid GenerateGrid(SuperHyperGrid HyperGrid1, bool IsCallback, string sessionKey)
		{
			// Every setting comes from the session metadata for this key, so the static method can
			// rebuild a grid without reading page controls.
			var MMD = GridMetaData.Current(sessionKey);

			SetupGrid(HyperGrid1, MMD);
			// Auto-select is on for normal rebuilds and off in callback mode.
			HyperGrid1.UseAutoSelect = !IsCallback;

			// Set sorting properties
			HyperGrid1.SortDownImg = MMD.SkinPath + "Images/Misc/down.gif";
			// Sort arrow images use the skin path stored when the metadata was first created.
			HyperGrid1.SortUpImg = MMD.SkinPath + "Images/Misc/up.gif";
			HyperGrid1.SortString = MMD.SortString;

			// In callback mode no rows are bound here; the grid is only pointed at svcLocalGrid's
			// GetData with this session key, starting at row 0.
			if (IsCallback)
			{
				HyperGrid1.SessionKey = sessionKey;
				HyperGrid1.WebService = typeof(svcLocalGrid) + ".GetData";
				HyperGrid1.StartRow = 0;
			}
			else
			{
				// Only a window of rows around the visible row is loaded, 50 before and 75 after.
				// Example: VisibleRow 30 gives -20, clamped to 0, and 105, so rows 0 up to 105 are
				// requested.
				int startIndex = HyperGrid1.VisibleRow - 50;
				int endIndex = HyperGrid1.VisibleRow + 75;

				if (startIndex < 0)
					startIndex = 0;

				int totalRows;
				string lastUpdate;
				// totalRows is the full filtered count; it is set as TotalRows next to StartRow so
				// the grid knows where the bound window sits in the whole list, and lastUpdate
				// becomes the dirty key.
				HyperGrid1.DataSource = GetGridDataSource(out totalRows, out lastUpdate, sessionKey, startIndex, endIndex);
				HyperGrid1.dirtyKey = lastUpdate.ToString();
				HyperGrid1.SessionKey = sessionKey;
				HyperGrid1.WebService = typeof(svcLocalGrid) + ".GetData";
				HyperGrid1.WebServiceKey = "frmWhosOn";
				HyperGrid1.StartRow = startIndex;
				HyperGrid1.TotalRows = totalRows;
				HyperGrid1.DataBind();
			}

			// The literal is the client-side id the grid uses for its counter label; it ends with
			// this page's MessageCounterLabel control name, so renaming that control or its
			// placeholder means changing this string.
			HyperGrid1.CounterLabelID = "ctl00_CntPH_MessageCounterLabel";
			return HyperGrid1;
		}

		/// <summary>
		/// Gets grid data source
		/// </summary>
		/// <param name="virtualCount">Virtual count</param>
		/// <param name="lastUpdate">Last update</param>
		/// <param name="sessionKey">Session key</param>
		/// <param name="startRow">Start row</param>
		/// <param name="endRow">End row</param>
		/// <returns>Grid items</returns>
		public static List<UserTrackingItem> GetGridDataSource(out int virtualCount, out string lastUpdate, string sessionKey, int startRow, int endRow)
		{
			// The source follows the page mode: REMOVEDITEMS lists removed visitors, anything else
			// lists current visitors for the stored FilterID, which is 0 when the query string had
			// none.
			GridMetaData MMD = GridMetaData.Current(sessionKey);
			List<UserTrackingItem> userTrackingData = new List<UserTrackingItem>();
			if (MMD.PageMode.EqualsInvariant("REMOVEDITEMS"))
			{
				userTrackingData = UserTrackingItemList.GetRemovedUsers();
			}
			else
			{
				userTrackingData = UserTrackingItemList.GetCurrent(MMD.FilterID);
			}

			// Filter by search conditions
			if (MMD.TheSearch.SearchString.Trim().Length > 0 ||
				MMD.TheSearch.SearchColumn.Length > 0 ||
				MMD.TheSearch.SearchTimeFrame.Length > 0)
			{
				userTrackingData = SearchGridItems(sessionKey, userTrackingData);
			}

			// Sort the data source
			SortColumns(sessionKey, ref userTrackingData);

			// Return the grid data
			lastUpdate = "refresh";
			// virtualCount is the count after filtering and sorting but before slicing.
			virtualCount = userTrackingData.Count;
			// The window is clamped to the list: with 60 items and a request for 150 to 275,
			// endRow becomes 60 and startRow drops to 60, so GetRange returns an empty list
			// instead of throwing.
			if (endRow > userTrackingData.Count)
				endRow = userTrackingData.Count;
			if (startRow > endRow)
				startRow = endRow;

			return userTrackingData.GetRange(startRow, endRow - startRow);
		}

		/// <summary>
		/// Updates details about the selected visitor for the preview pane
		/// </summary>
		/// <param name="currentUser">The current selected visitor</param>
		/// <param name="prevStatusText">The status text</param>
		private void UpdatePreviewStatus(out UserTrackingItem currentUser, out string prevStatusText)
		{
			// The selected row is used as a visitor key; when that key is no longer in the list,
			// currentUser is null and GetStatusText receives null.
			currentUser = (UserTrackingItemList.ContainsKey(HyperGrid1.SelectedRow)
				? UserTrackingItemList.GetItemByKey(HyperGrid1.SelectedRow)
				: null);
			prevStatusText = UserTrackingItemList.GetStatusText(currentUser);

			// Update the client if the status changed
			if (prevStatusText != LastStatusString)
			{
				System.Web.UI.ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "UpdatePreviewStatusScript", "UpdatePreviewStatus(\"" + prevStatusText + "\");", true);
			}
		}
		/// <summary>
		/// Updates details about the selected visitor for the preview pane
		/// </summary>
		/// <remarks>use this when you don't need the variables from the previous method</remarks>
		public void UpdatePreviewStatus()
		{
			UserTrackingItem currentUser;
			string prevStatusText;
			UpdatePreviewStatus(out currentUser, out prevStatusText);
		}

		/// <summary>
		/// Sorts the grid
		/// </summary>
		/// <param name="sessionKey">Session key</param>
		/// <param name="items">List of items to sort</param>
		public static void SortColumns(string sessionKey, ref List<UserTrackingItem> items)
		{
			GridMetaData MMD = GridMetaData.Current(sessionKey);

			// An empty sort string leaves the list in its source order. Otherwise the string goes
			// to System.Linq.Dynamic.Core's OrderBy, so it must be an ordering expression that
			// library can parse against UserTrackingItem, such as "Country desc".
			if (!string.IsNullOrEmpty(MMD.SortString))
			{
				items = items.AsQueryable().OrderBy(MMD.SortString).ToList();
			}
		}

		/// <summary>
		/// Filter items in the grid
		/// </summary>
		/// <param name="sessionKey">Session key</param>
		/// <param name="originalList">Original list</param>
		/// <returns>Filtered list</returns>
		public static List<UserTrackingItem> SearchGridItems(string sessionKey, List<UserTrackingItem> originalList)
		{
			// Matches are collected into a new list; originalList is left unchanged.
			List<UserTrackingItem> list = new List<UserTrackingItem>();
			GridMetaData mmd = GridMetaData.Current(sessionKey);

			foreach (UserTrackingItem info in originalList)
			{
				bool Time = false;

				// Age since the visitor's first hit; a first hit 7 minutes ago gives 7 total
				// minutes.
				TimeSpan endOfSession = DateTime.UtcNow - (info.FirstHitDateUTC);

				// LastN keeps ages up to and including N minutes, MoreThanN keeps ages strictly
				// above N. With an age of 7, Last5Minutes rejects, while Last10Minutes and
				// MoreThan5Minutes accept. An empty or unknown value leaves Time false.
				switch (mmd.TheSearch.SearchTimeFrame.ToUpperInvariant())
				{
					case "ALLTIME":
						Time = true;
						break;
					case "LAST1MINUTE":
						if (endOfSession.TotalMinutes <= 1)
							Time = true;
						break;
					case "LAST5MINUTES":
						if (endOfSession.TotalMinutes <= 5)
							Time = true;
						break;
					case "LAST10MINUTES":
						if (endOfSession.TotalMinutes <= 10)
							Time = true;
						break;
					case "LAST30MINUTES":
						if (endOfSession.TotalMinutes <= 30)
							Time = true;
						break;
					case "LAST1HOUR":
						if (endOfSession.TotalMinutes <= 60)
							Time = true;
						break;
					case "LAST2HOURS":
						if (endOfSession.TotalMinutes <= 120)
							Time = true;
						break;
					case "MORETHAN1MINUTE":
						if (endOfSession.TotalMinutes > 1)
							Time = true;
						break;
					case "MORETHAN5MINUTES":
						if (endOfSession.TotalMinutes > 5)
							Time = true;
						break;
					case "MORETHAN10MINUTES":
						if (endOfSession.TotalMinutes > 10)
							Time = true;
						break;
					case "MORETHAN30MINUTES":
						if (endOfSession.TotalMinutes > 30)
							Time = true;
						break;
					case "MORETHAN1HOUR":
						if (endOfSession.TotalMinutes > 60)
							Time = true;
						break;
					case "MORETHAN2HOURS":
						if (endOfSession.TotalMinutes > 120)
							Time = true;
						break;
				}

				bool Column = false;

				// Column keys must match the values added to drpColumns in Page_Load.
				switch (mmd.TheSearch.SearchColumn.ToUpperInvariant())
				{
					// Each column case tests whether the item's field, or its ToString for
					// non-text fields, contains the upper-cased search text through
					// ContainsInvariant; an empty or unknown column leaves Column false.
					case "INITIALPAGE":
						if (info.InitialPage.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "CURRENTPAGE":
						if (info.CurrentPage.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "INVITESTATUS":
						if (info.ChatInvitationState.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "COUNTRY":
						if (info.Country.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "REGION":
						if (info.Region.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "LANGUAGE":
						if (info.LanguageFull.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "BROWSER":
						if (info.Browser.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "OS":
						if (info.OS.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "IP":
						if (info.ClientIP.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "CHATINVITESSENT":
						if (info.ChatInvitesSent.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "CHATINVITESREJECTED":
						if (info.ChatInvitesRejected.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "CHATINVITESACCEPTED":
						if (info.ChatInvitesAccepted.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "CHATINVITESIGNORED":
						if (info.ChatInvitesIgnored.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "CHATINVITESFORCED":
						if (info.ChatInvitesForced.ToString().ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "USERNAME":
						if (info.CustomerUsername.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "FULLNAME":
						if (info.CustomerDisplayName.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "EMAILADDRESS":
						if (info.CustomerEmail.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
					case "HOSTNAME":
						if (info.ResolvedHostName.ContainsInvariant(mmd.TheSearch.SearchString.ToUpperInvariant()))
							Column = true;
						break;
				}

				// An item is kept only when both its time test and its column test passed, so a
				// search needs a known column and a known time frame to return anything.
				if (Time)
				{
					if (Column)
						list.Add(info);
				}
			}
			return list;
		}

		/// <summary>
		/// Sets up the grid layout
		/// </summary>
		public static void SetupGrid(SuperHyperGrid HyperGrid1, GridMetaData MMD)
		{
			// Clearing first keeps repeated setup calls from stacking duplicate columns.
			HyperGrid1.Columns.Clear();

			// The first column turns each row's Key into the preview page URL and is registered as
			// the preview column, so a row's preview opens frmWhosOnPreview.aspx?key=<Key> in the
			// fixed pane through the NavPreviewPane callback.
			HGUrlColumn urlColumn = new HGUrlColumn("Key", WebPath.VirtualAppPath + @"WhosOn/frmWhosOnPreview.aspx?key={0}");
			HyperGrid1.Columns.Add(urlColumn);
			HyperGrid1.PreviewUrlColumn = urlColumn;
			HyperGrid1.PreviewPaneCallback = "NavPreviewPane";
			HyperGrid1.PreviewPaneFixed = true;

			// The checkbox column is bound to Key, which is why the handlers treat CheckedRows
			// entries as visitor keys.
			HyperGrid1.Columns.Add(new HGCheckBoxColumn("Key"));
			// Each StatusImage value fills the {0} slot of an image path under the current user's
			// skin.
			HyperGrid1.Columns.Add(new HGImageColumn("StatusImage", UserHelper.SelectedSkinVPath + "Images/16x16/{0}"));

			// The remaining data columns come from the column factory for this page id.
			foreach (HGDataColumn c in GridColumnFactory.GenerateColumns(PageIDType.frmWhosOn))
			{
				HyperGrid1.AddColumn(c);
			}
		}
		#endregion

		#region " Event Handlers "

		/// <summary>
		/// Event handler to apply a search
		/// </summary>
		protected void btnGo_Click(object sender, System.EventArgs e)
		{
			// Saved values go into the session metadata, so GetGridDataSource applies them on this
			// rebuild and on later ones.
			GridMetaData mmd = GridMetaData.Current(SessionKey.Value);

			mmd.TheSearch.SearchString = this.txtSearchString.Text.Trim();
			mmd.TheSearch.SearchColumn = this.drpColumns.SelectedValue;
			mmd.TheSearch.SearchTimeFrame = this.drpTimeFrame.SelectedValue;

			// Selection moves to the first row of the new result.
			HyperGrid1.SelectedIndex = 0;

			this.ShowSearchRow = true;

			 HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
		}

		/// <summary>
		/// Event handler to clear a search
		/// </summary>
		protected void btnClear_Click(object sender, System.EventArgs e)
		{
			this.txtSearchString.Text = string.Empty;
			this.drpTimeFrame.SelectedIndex = 0;
			this.drpColumns.SelectedIndex = 0;

			GridMetaData mmd = GridMetaData.Current(SessionKey.Value);

			// Emptying all three stored values makes GetGridDataSource skip SearchGridItems.
			mmd.TheSearch.SearchString = string.Empty;
			mmd.TheSearch.SearchColumn = string.Empty;
			mmd.TheSearch.SearchTimeFrame = string.Empty;

			HyperGrid1.SelectedIndex = 0;

			this.ShowSearchRow = false;

			
			 HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
		}

		/// <summary>
		/// Event handler to refresh the grid
		/// </summary>
		protected void RefreshImageButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Same rebuild and error handling as lnkRefresh_Click.
				if (Request.Form["__EVENTARGUMENT"] == "auto")
				{
					HyperGrid1.UseAutoFocus = false;
				}

				HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
			}
			catch (Exception ex)
			{
				ProblemHandler.ReportProblem(ex, "Failed to load chats", true, true);

				ResultFailure = string.Format(Strings.WhosOn.frmWhosOn.ErrorFailedToLoad, ex.Message);
			}
		}

		/// <summary>
		/// On every request it sets button and menu visibility from the page mode and the user; on
		/// the first request only it fills the search lists, restores the saved search and binds
		/// the grid.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			((InnerSplit)Master).RegisterSuperHyperGridService();
			
			base.Title = base.GlobalString("@WhosOn");

			bool isAgent = UserHelper.ManagementUser.IsAgent;
			GridMetaData mmd = GridMetaData.Current(SessionKey.Value);
			// Removed-items mode shows restore and purge and hides delete; any other mode does the
			// reverse.
			if (mmd.PageMode.Trim().Length > 0 && mmd.PageMode.EqualsInvariant("REMOVEDITEMS"))
			{
				this.btnDelete.Enabled = false;
				this.btnDelete.Visible = false;
			}
			else
			{
				this.btnRestore.Enabled = false;
				this.btnRestore.Visible = false;
				this.btnPurge.Enabled = false;
				this.btnPurge.Visible = false;
			}

			var membership = UserInGroupCache.GetByUserID(UserHelper.ManagementUser.UserID);
			// The actions menu is hidden for non-agents, in removed-items mode, or when a group
			// membership list exists and is empty; a null membership list does not hide it.
			if (!isAgent || mmd.PageMode.EqualsInvariant("REMOVEDITEMS") || (membership != null && membership.Count == 0))
			{
				ActionsMenu.Visible = false;
				ActionsMenu.Enabled = false;
				this.InviteMenu.Visible = false;
			}

			if (!IsPostBack)
			{
				// First load only: the preview snapshot is cleared, and Enter in the search box or
				// either list posts back as a click on btnGo.
				UserTrackingPreviewManager.ClearSnapshot();

				this.txtSearchString.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + this.ClientScript.GetPostBackEventReference(this.btnGo, string.Empty) + "});");
				this.drpColumns.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + this.ClientScript.GetPostBackEventReference(this.btnGo, string.Empty) + "});");
				this.drpTimeFrame.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + this.ClientScript.GetPostBackEventReference(this.btnGo, string.Empty) + "});");

				// Setup grid footer
				this.ShowGridFooter = true;

				HyperGrid1.UseAutoFocus = false;

				// The context menu gets whichever of delete or restore is visible, or neither.
				if (btnDelete.Visible)
					HyperContextMenu1.CreateMenu(HyperGrid1, ActionsMenu_ItemClick, ActionsMenu, btnDelete);
				else if (btnRestore.Visible)
					HyperContextMenu1.CreateMenu(HyperGrid1, ActionsMenu_ItemClick, ActionsMenu, btnRestore);
				else
					HyperContextMenu1.CreateMenu(HyperGrid1, ActionsMenu_ItemClick, ActionsMenu);

				// Fill search columns
				this.drpColumns.Items.Add(GlobalStrings.Username, "Username");
				// These values must match the column cases in SearchGridItems after upper-casing;
				// "EmailAddress" matches EMAILADDRESS.
				this.drpColumns.Items.Add(GlobalStrings.FullName, "FullName");
				this.drpColumns.Items.Add(GlobalStrings.EmailAddress, "EmailAddress");
				this.drpColumns.Items.Add(GlobalStrings.Browser, "Browser");
				this.drpColumns.Items.Add(GlobalStrings.ChatInvitesForced, "ChatInvitesForced");
				this.drpColumns.Items.Add(GlobalStrings.ChatInvitesIgnored, "ChatInvitesIgnored");
				this.drpColumns.Items.Add(GlobalStrings.ChatInvitesAccepted, "ChatInvitesAccepted");
				this.drpColumns.Items.Add(GlobalStrings.ChatInvitesRejected, "ChatInvitesRejected");
				this.drpColumns.Items.Add(GlobalStrings.ChatInvitesSent, "ChatInvitesSent");
				this.drpColumns.Items.Add(GlobalStrings.ChatStatus, "InviteStatus");
				this.drpColumns.Items.Add(GlobalStrings.Country, "Country");				
				this.drpColumns.Items.Add(GlobalStrings.CurrentPage, "CurrentPage");
				this.drpColumns.Items.Add(GlobalStrings.HostName, "HostName");
				this.drpColumns.Items.Add(GlobalStrings.InitialPage, "InitialPage");
				this.drpColumns.Items.Add(GlobalStrings.IPAddress, "IP");
				this.drpColumns.Items.Add(GlobalStrings.Language, "Language");
				this.drpColumns.Items.Add(GlobalStrings.OperatingSystemShort, "OS");
				this.drpColumns.Items.Add(GlobalStrings.Region, "Region");

				// Time frame values likewise must match the time cases in SearchGridItems after
				// upper-casing.
				this.drpTimeFrame.Items.Add(GlobalStrings.AllTime, "AllTime");
				this.drpTimeFrame.Items.Add(GlobalStrings.Last1Minute, "Last1Minute");
				this.drpTimeFrame.Items.Add(GlobalStrings.Last5Minutes, "Last5Minutes");
				this.drpTimeFrame.Items.Add(GlobalStrings.Last10Minutes, "Last10Minutes");
				this.drpTimeFrame.Items.Add(GlobalStrings.Last30Minutes, "Last30Minutes");
				this.drpTimeFrame.Items.Add(GlobalStrings.Last1Hour, "Last1Hour");
				this.drpTimeFrame.Items.Add(GlobalStrings.Last2Hours, "Last2Hours");
				this.drpTimeFrame.Items.Add(GlobalStrings.MoreThan1Minute, "MoreThan1Minute");
				this.drpTimeFrame.Items.Add(GlobalStrings.MoreThan5Minutes, "MoreThan5Minutes");
				this.drpTimeFrame.Items.Add(GlobalStrings.MoreThan10Minutes, "MoreThan10Minutes");
				this.drpTimeFrame.Items.Add(GlobalStrings.MoreThan30Minutes, "MoreThan30Minutes");
				this.drpTimeFrame.Items.Add(GlobalStrings.MoreThan1Hour, "MoreThan1Hour");
				this.drpTimeFrame.Items.Add(GlobalStrings.MoreThan2Hours, "MoreThan2Hours");

				drpColumns.SelectedIndex = 0;
				drpTimeFrame.SelectedIndex = 0;

				// A saved search text opens the search row and focuses the box, so the search is
				// still shown when the page is loaded again in the same session.
				if (mmd.TheSearch.SearchString.Length > 0)
				{
					this.txtSearchString.Focus();
					this.ShowSearchRow = true;
				}

				// Load search info
				this.txtSearchString.Text = mmd.TheSearch.SearchString;
				// Saved values are applied after the lists are filled, so they can select their
				// matching items.
				drpColumns.SelectedValue = mmd.TheSearch.SearchColumn;
				drpTimeFrame.SelectedValue = mmd.TheSearch.SearchTimeFrame;

				// Generate HTML Grid
				HyperGrid1 = GenerateGrid(HyperGrid1, false, SessionKey.Value);
				// The counter shows TotalRows, the filtered count, not the number of rows bound in
				// the window.
				MessageCounterLabel.Text = string.Format(GlobalStrings.GenericGridCounter, HyperGrid1.TotalRows);
				// Drops the preview page's saved tab index on each first load.
				Session.Remove("frmWhosOnPreview_SelectedTabIndex");
			}
		}

		#endregion
	}
}
