/*
 * Backs a page that lists tracked site visitors in a sortable, pageable grid. It shows either the
 * current visitors or, when the mode query value is REMOVEDITEMS, the removed ones. Each visitor
 * record is wrapped in a GridItem whose computed properties feed the grid columns. GenerateGrid is
 * the one path that loads the records, filters them by the saved search, sorts them by the saved
 * sort string and binds them to the grid and pager. The search criteria and sort string live in
 * session state, so they last across postbacks and reloads within a session, while the page size
 * is cached in view state. Button, menu and timer handlers change the checked rows' tracking state
 * through UserTrackingItemList and then call GenerateGrid again to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using Telerik.WebControls;
using BridaNix.HelperClasses.Tracking;
using PassEvents = System.EventHandler<System.EventArgs>;

namespace BridaNix.MRS.Chat
{
    /// <summary>
	/// Lists the visitors currently tracked on the site.
	/// </summary>
	public partial class frmWhosOn : BridaNix.MRS.HelperClasses.CustomPage
	{
        /// <summary>
        /// Stores visitor information
        /// </summary>
        /// <remarks>This is required for sorting of the list.</remarks>
        class GridItem : IComparable<GridItem>
        {
            /// <summary>
            /// The wrapped visitor record, which every property below reads on each access, so it
            /// must be set before any property is used. Values are not captured once: Duration and
            /// Idle are computed from the current time, so the value used while sorting can differ
            /// slightly from the value rendered a moment later.
            /// </summary>
            public BridaNix.HelperClasses.Tracking.UserTrackingItem Item;
            /// <summary>
            /// Copied from the record's Key by GenerateGrid; the preview URL column and the
            /// checkbox column are both bound to this property name.
            /// </summary>
            public string Key { get; set; }
            public int ChatInvitesForced
            {
                get
                {
                    return Item.ChatInvitesForced;
                }
            }
            public int ChatInvitesSent
            {
                get { return Item.ChatInvitesSent; }
            }
            public int ChatInvitesRejected
            {
                get { return Item.ChatInvitesRejected; }
            }
            public int ChatInvitesAccepted
            {
                get { return Item.ChatInvitesAccepted; }
            }
            public int ChatInvitesIgnored
            {
                get { return Item.ChatInvitesIgnored; }
            }
            /// <summary>
            /// Converts the UTC value into the current user's time zone and joins the short date
            /// and short time with one space. DateTime.MinValue means no invite was sent and yields
            /// the empty string. Sorting on this column in SortColumns uses the raw UTC value
            /// rather than this text.
            /// </summary>
            public string InviteLastSentDate
            {
                get
                {
                    // An unset date (empty text) sorts before any real date.
                    DateTime dt = Item.InviteLastSentDateUTC;
                    if (dt == DateTime.MinValue)
                        return "";
                    else
                    {
                        DateTime convertedDate = BridaNix.MRS.HelperClasses.UserHelper.TimeZone.ConvertFromUtc(dt);
                        return convertedDate.ToShortDateString() + " " + BridaNix.MRS.HelperClasses.UserHelper.TimeZone.ConvertFromUtc(dt).ToShortTimeString();
                    }
                }
            }
            /// <summary>
            /// Same conversion and formatting as InviteLastSentDate, with DateTime.MinValue giving
            /// the empty string; SortColumns also sorts this column on the raw UTC date.
            /// </summary>
            public string LastChatDate
            {
                get
                {
                    DateTime dt = Item.LastChatDateUTC;
                    if (dt == DateTime.MinValue)
                        return "";
                    else
                    {
                        DateTime convertedDate = BridaNix.MRS.HelperClasses.UserHelper.TimeZone.ConvertFromUtc(dt);
                        return convertedDate.ToShortDateString() + " " + BridaNix.MRS.HelperClasses.UserHelper.TimeZone.ConvertFromUtc(dt).ToShortTimeString();
                    }
                }
            }
            /// <summary>
            /// Same conversion and formatting as the other date texts; a first-chat date of
            /// DateTime.MinValue renders as the empty string, and sorting uses
            /// Item.FirstChatDateUTC directly.
            /// </summary>
            public string FirstChatDate
            {
                get
                {
                    DateTime dt = Item.FirstChatDateUTC;
                    if (dt == DateTime.MinValue)
                        return "";
                    else
                    {
                        DateTime convertedDate = BridaNix.MRS.HelperClasses.UserHelper.TimeZone.ConvertFromUtc(dt);
                        return convertedDate.ToShortDateString() + " " + BridaNix.MRS.HelperClasses.UserHelper.TimeZone.ConvertFromUtc(dt).ToShortTimeString();
                    }
                }
            }
            /// <summary>
            /// Text form of ClientIP. The IP column binds to it, sorting on IP compares it as a
            /// string, and the IP search in SearchGridItems tests the same ToString result.
            /// </summary>
            public string IP
            {
                get { return Item.ClientIP.ToString(); }
            }
            /// <summary>
            /// Shown in the host name column and matched by the RESOLVEDHOSTNAME search case in
            /// SearchGridItems.
            /// </summary>
            public string ResolvedHostName
            {
                get { return Item.ResolvedHostName; }
            }
            public string ResolvedHostRoot
            {
                get { return Item.ResolvedHostRoot; }
            }
            /// <summary>
            /// Maps the two callback flags to an icon file name, which the livetrack column inserts
            /// into the skin's 16x16 image folder path. Neither flag set gives the open icon and
            /// pending alone gives the waiting icon. A stopped record gets the closed icon whether
            /// or not it is also pending.
            /// </summary>
            public string StatusImage
            {
                get
                {
                    if (!Item.CallbackStopped && !Item.CallbackPending)
                        return "OpenStatus.gif";
                    else if (!Item.CallbackStopped && Item.CallbackPending)
                        return "WaitingStatus.gif";
                    return "ClosedStatus.gif";
                }
            }
            /// <summary>
            /// Uses the same three-way mapping as StatusImage and StatusTrackingID, returning
            /// localized text instead of a file name; the three properties must be kept in step if
            /// the flag rules change.
            /// </summary>
            public string StatusString
            {
                get 
                {
                    if (!Item.CallbackStopped && !Item.CallbackPending)
                        return BridaNix.Data.GlobalStrings.Active;
                    else if (!Item.CallbackStopped && Item.CallbackPending)
                        return BridaNix.Data.GlobalStrings.Pending;
                    return BridaNix.Data.GlobalStrings.Removed;
                }
            }
            /// <summary>
            /// Numeric status used for ordering: 0 when neither flag is set, 1 when only pending, 2
            /// whenever stopped. SortColumns uses it as the leading key for every column except
            /// StatusString, so rows are grouped by status before the chosen column is applied.
            /// </summary>
            public int StatusTrackingID
            {
                get
                {
                    if (!Item.CallbackStopped && !Item.CallbackPending)
                        return 0;
                    else if (!Item.CallbackStopped && Item.CallbackPending)
                        return 1;
                    return 2;
                }
            }
            /// <summary>
            /// URL properties pass through PrepareUrl, which returns its argument unchanged; the
            /// link columns in SetupGrid bind to these names and render them as links that open in
            /// a new window.
            /// </summary>
            public string InitialReferrer 
            {
                get { return PrepareUrl(Item.InitialReferrer); }
            }
            public string InitialPage
            {
                get { return PrepareUrl(Item.EntryPage); }
            }
            public string VirtualInitialPage
            {
                get { return PrepareUrl(Item.VirtualEntryPage); }
            }
            public string InitialPageTitle
            {
                get { return Item.EntryPageTitle; }
            }
            public string CurrentReferrer
            {
                get { return PrepareUrl(Item.CurrentReferrer); }
            }
            public string CurrentPage
            {
                get { return PrepareUrl(Item.CurrentPage); }
            }
            /// <summary>
            /// Returned as stored, without going through PrepareUrl, unlike the other page and
            /// referrer properties.
            /// </summary>
            public string VirtualCurrentPage
            {
                get { return Item.VirtualCurrentPage; }
            }
            public string CurrentPageTitle
            {
                get { return Item.CurrentPageTitle; }
            }
            public string InviteStatus
            {
                get 
                {
                    if (Item.ChatInvitationState == BridaNix.HelperClasses.Tracking.UserTrackingItem.ChatInviteState.None)
                        return "";
                    else if (Item.ChatInvitationState == BridaNix.HelperClasses.Tracking.UserTrackingItem.ChatInviteState.Accepted)
                        return BridaNix.Data.GlobalStrings.Active;
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("@" + Item.ChatInvitationState.ToString());
                }
            }
            /// <summary>
            /// Returns the agent's display name only when the ID is positive and the user cache
            /// returns an entry; a zero or negative ID, or a cache miss, gives the empty string,
            /// which the column shows as a dash.
            /// </summary>
            public string LastAgent
            {
                get 
                {
                    if (Item.LastChatAgentID > 0)
                    {
                        BridaNix.Data.UserEntity user = BridaNix.Data.Caching.UserCache.GetSpecificAgent(Item.LastChatAgentID);
                        if (user != null)
                            return user.DisplayName;
                    } return "";
                }
            }
            /// <summary>
            /// Same lookup pattern as LastAgent, against the group cache: positive ID and a cache
            /// hit give the group name, otherwise the empty string.
            /// </summary>
            public string LastGroup
            {
                get 
                {
                    if (Item.LastChatGroupID > 0)
                    {
                        BridaNix.Data.GroupEntity gp = BridaNix.Data.Caching.GroupCache.Get(Item.LastChatGroupID);
                        if (gp != null)
                            return gp.GroupName;
                    } return "";
                }
            }
            /// <summary>
            /// Same lookup pattern against the department cache, returning the department display
            /// name or the empty string.
            /// </summary>
            public string LastDepartment
            {
                get 
                {
                    if (Item.LastChatDeptID > 0)
                    {
                        BridaNix.Data.DepartmentEntity dept = BridaNix.Data.Caching.DepartmentCache.Get(Item.LastChatDeptID);
                        if (dept != null)
                            return dept.DisplayName;
                    } return "";
                }
            }
            /// <summary>
            /// The first hit time in UTC, handed unconverted to the grid; the session start column
            /// is given the user's time zone. It is also the last tiebreak in CompareTo and in
            /// every sort built by SortColumns.
            /// </summary>
            public DateTime SessionStart
            {
                get { return Item.FirstHitDateUTC; }
            }
            public Int32 PageCount
            {
                get { return Item.PageViews; }
            }
            /// <summary>
            /// Elapsed time since the first hit, measured at the moment of the call. For example, a
            /// first hit at 10:00 UTC read at 10:25 UTC gives 25 minutes.
            /// </summary>
            public TimeSpan Duration
            {
                get { return DateTime.UtcNow - Item.FirstHitDateUTC; }
            }
            /// <summary>
            /// Time since the most recent hit, also measured at call time. A last hit at 10:20 UTC
            /// read at 10:25 UTC gives 5 minutes, so this value grows between timer refreshes until
            /// the visitor loads another page.
            /// </summary>
            public TimeSpan Idle
            {
                get
                {
                    return DateTime.UtcNow - Item.LastHitDateUTC;
                }
            }
            public string City
            {
                get
                {
                    return Item.City;
                }
            }
            public string Country
            {
                get
                {
                    return Item.Country;
                }
            }
            public string Region
            {
                get
                {
                    return Item.Region;
                }
            }
            /// <summary>
            /// Short language form shown in the language column. The LANGUAGE search case in
            /// SearchGridItems tests the full form, LanguageFull, instead.
            /// </summary>
            public string Language
            {
                get
                {
                    return Item.LanguageShort;
                }
            }
            public string LanguageFull
            {
                get
                {
                    return Item.LanguageFull;
                }
            } 
            public string Browser
            {
                get
                {
                    return Item.Browser;
                }
            }
            public string OS
            {
                get
                {
                    return Item.OS;
                }
            }
            /// <summary>
            /// Orders by a status weight and then by session start. The weight adds one for stopped
            /// and one for pending, so active rows (0) come first, then rows with exactly one flag
            /// (1), then rows with both (2). For example, an active row that started at 10:05 sorts
            /// before a pending row that started at 09:00.
            /// </summary>
            public int CompareTo(GridItem other)
            {
                int thisKey = (Item.CallbackStopped ? 1 : 0) + (Item.CallbackPending ? 1 : 0);
                int otherKey = (other.Item.CallbackStopped ? 1 : 0) + (other.Item.CallbackPending ? 1 : 0);

                int comp = thisKey.CompareTo(otherKey);
                if (comp != 0)
                    return comp;

                return SessionStart.CompareTo(other.SessionStart);
            }
            /// <summary>
            /// Thin pass-through to the global resource lookup, keyed by the given text.
            /// </summary>
            public string GlobalString(string text)
            {
                return EvbeDex.Common.ResourceManager.GetGlobalResourceString(text);
            }
            /// <summary>
            /// Returns the URL exactly as given; every referrer and page getter except
            /// VirtualCurrentPage routes through it.
            /// </summary>
            public string PrepareUrl(string url)
            {
                return url;
            }
        }

        /// <summary>
        /// A new wrapper is created with each page instance, but its properties read and write
        /// session state, so the criteria carry over between requests.
        /// </summary>
        private readonly DetectionSearch TheSearch = new DetectionSearch();

        /// <summary>
        /// Wrapper for all search data
        /// </summary>
        private class DetectionSearch
        {
            private string _SearchColumn = "";
            private string _SearchString = "";
            private string _SearchTimeFrame = "";

            /// <summary>
            /// Returns the empty string when nothing is stored, so callers can test Length without
            /// a null check. The setter writes straight to the session, so an assignment takes
            /// effect for the rest of the request and for later ones.
            /// </summary>
            public string SearchString
            {
                get
                {
                    return HttpContext.Current.Session["WhosOnSearchString"] != null ? (string)HttpContext.Current.Session["WhosOnSearchString"] : "";
                }
                set
                {
                    _SearchString = value;
                    HttpContext.Current.Session["WhosOnSearchString"] = value;
                }
            }
            /// <summary>
            /// Holds one of the drpColumns values, such as "Country". SearchGridItems upper-cases
            /// it to choose the field to test, and an empty value matches no case.
            /// </summary>
            public string SearchColumn
            {
                get
                {
                    return HttpContext.Current.Session["WhosOnSearchColumn"] != null ? (string)HttpContext.Current.Session["WhosOnSearchColumn"] : "";
                }
                set
                {
                    _SearchColumn = value;
                    HttpContext.Current.Session["WhosOnSearchColumn"] = value;
                }
            }
            /// <summary>
            /// Holds one of the drpTimeFrame values, such as "Last5Minutes". SearchGridItems
            /// upper-cases it to choose the age test, and an empty value matches no case.
            /// </summary>
            public string SearchTimeFrame
            {
                get
                {
                    return HttpContext.Current.Session["WhosOnSearchTimeFrame"] != null ? (string)HttpContext.Current.Session["WhosOnSearchTimeFrame"] : "";
                }
                set
                {
                    _SearchTimeFrame = value;
                    HttpContext.Current.Session["WhosOnSearchTimeFrame"] = value;
                }
            }
        }

        /// <summary>
        /// The number of messages per page of whos on.
        /// </summary>
        public int MessagesPerPage
        {
            // Read once per page lifetime. On the first access it loads the user's ItemsPerPage
            // setting, falls back to 14, and stores the result in view state. Later postbacks
            // reuse the stored value, so a changed setting applies only after a fresh,
            // non-postback load.
            get
            {
                object v = ViewState["___MessagesPerPage"];
                if (v == null)
                {
                    int ItemsPerPage = 14;
                    try
                    {
                        // TryParse sets the out value to 0 when parsing fails, so it has to be
                        // reset to 14. A stored "20" gives 20, while "abc" or a missing setting
                        // gives 14. If the settings lookup throws, the catch leaves the initial 14
                        // in place.
                        if (!int.TryParse(BridaNix.Data.Caching.UserSettingsCache.GetSetting(HelperClasses.UserHelper.UserID, BridaNix.Data.UserSettingEntity.Keys.ItemsPerPage), out ItemsPerPage))
                            ItemsPerPage = 14;
                    }
                    catch { }

                    ViewState["___MessagesPerPage"] = ItemsPerPage;
                    return ItemsPerPage;
                }
                else
                {
                    return (int)v;
                }
            }
        }

        /// <summary>
        /// Gets the page mode(live or remove) based on a query string item
        /// </summary>
        public string PageMode
        {
            // The mode query value, or the empty string when absent. Only REMOVEDITEMS changes
            // behaviour; every other value, including none, shows current visitors.
            get { return (Request.QueryString["mode"] == null ? "" : Request.QueryString["mode"]); }
        }

        /// <summary>
        /// The virtual path of the skin images
        /// </summary>
        public string SkinImages
        {
            // Joins the virtual skin root, the page theme name and "/Images/"; the sort arrow
            // images in Page_Load are relative to this path.
            get { return (EvbeDex.Web.WebPath.VirtualSkinPath + Page.Theme + "/Images/"); }
        }

        /// <summary>
        /// The key string used to sort the grid.
        /// </summary>
        private string SortString
        {
            // Held as "<Property> <direction>", for example "Country desc", and split on the space
            // by SortColumns. It is kept in session, so the chosen sort survives reloads; when
            // nothing is stored it defaults to sorting by session start ascending.
            get
            {
                // Default sort
                if (Session["WhosOnSortString"] == null)
                    return "SessionStart asc";

                return (string)Session["WhosOnSortString"];
            }
            set
            {
                Session["WhosOnSortString"] = value;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="e"></param>
        override protected void OnInit(EventArgs e)
        {
            // Attaches the grid, menu, timer and button handlers before base.OnInit, so they are
            // in place before postback events are raised later in the page cycle.
            this.HyperGrid1.SortChanged += new EvbeDex.HyperControls.HyperGrid.SortChangedEventHandler(this.HyperGrid1_SortChanged);
            this.ActionsMenu.ItemClick += new RadMenuEventHandler(ActionsMenu_ItemClick);
            Timer1.Tick += new PassEvents(Timer1_Tick);
            btnDelete.Click += new EventHandler(this.btnDelete_Click);
            btnRestore.Click += new EventHandler(this.btnRestore_Click);
            btnPurge.Click += new EventHandler(this.btnPurge_Click);
            base.OnInit(e);
        }
        /// <summary>
        /// Events handler for the Load event of the Page control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>Standard</remarks>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, including postbacks, because the button visibility, menu
            // state and client attributes below are not all kept between requests.
            bool isAgent = HelperClasses.UserHelper.IsAgent;
            // Removed-items mode shows Restore and Purge and hides Delete; any other mode,
            // including no mode at all, does the reverse.
            if ((PageMode.Trim().Length > 0) && (PageMode.EqualsInvariant("REMOVEDITEMS")))
            {
                btnDelete.Enabled = false;
                btnDelete.Visible = false;
            }
            else
            {
                btnRestore.Enabled = false;
                btnRestore.Visible = false;
                btnPurge.Enabled = false;
                btnPurge.Visible = false;
            }

            // The current user's group memberships, used only for the visibility test that
            // follows.
            var userGroups = BridaNix.Data.Caching.UserInGroupCache.GetByUserID(HelperClasses.UserHelper.CurrentUser.UserID);

            // By operator precedence this reads as: not an agent, or removed-items mode, or (a
            // non-null group list that is empty). A null group list does not hide the menus on its
            // own.
            if (!isAgent || PageMode.EqualsInvariant("REMOVEDITEMS") || userGroups != null && userGroups.Count == 0)
            {
                this.ActionsMenu.Visible = false;
                this.ActionsMenu.Enabled = false;
                this.InviteMenu.Visible = false;
            }

            // Pressing a key in the search box or either drop-down calls the client EnterHandler
            // with a callback that posts back as btnGo, so Enter runs the same search as the Go
            // button.
            txtSearchString.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnGo, "") + "});");
            drpColumns.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnGo, "") + "});");
            drpTimeFrame.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnGo, "") + "});");

            ShowGridFooter = true;

            HyperGrid1.UseAutoFocus = true;

            // The grid setup icon opens the column chooser popup for the whosOn grid type and
            // passes WhosOn_DoUpdate as its client callback; the chosen columns are read back in
            // SetupGrid from the WhosOnColumns user setting.
            HyperGrid1.GridSetupIcon = HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/InsertColumn.gif";
            HyperGrid1.GridSetupScript = "parent.ShowGenericRadWindow('" + EvbeDex.Web.WebPath.VirtualAppPath + "UserControls/Popups/frmGridSetup.aspx?type=whoson', 320, 410, WhosOn_DoUpdate);";
            HyperGrid1.SortDownImg = SkinImages + "Misc/down.gif";
            HyperGrid1.SortUpImg = SkinImages + "Misc/up.gif";

            // The pager is linked to the grid by client ID. The context menu built next gets
            // whichever of Delete or Restore is visible, or only the actions menu when neither is.
            HyperPager1.HyperGridControl = HyperGrid1.ClientID;

            // Create context menus.
            if (btnDelete.Visible)
                HyperContextMenu1.CreateMenu(HyperGrid1, ActionsMenu_ItemClick, ActionsMenu, btnDelete);
            else if (btnRestore.Visible)
                HyperContextMenu1.CreateMenu(HyperGrid1, ActionsMenu_ItemClick, ActionsMenu, btnRestore);
            else
                HyperContextMenu1.CreateMenu(HyperGrid1, ActionsMenu_ItemClick, ActionsMenu);

            // First load only: fill the drop-downs, restore the saved search and sort from
            // session, then build the grid. Postbacks rely on view state for the lists and on the
            // event handlers to regenerate.
            if (!IsPostBack)
            {
                // Each value is a field name that has a matching upper-cased case in the column
                // switch of SearchGridItems; the display text comes from the localized global
                // strings. All fifteen entries are matched there.
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Browser, "Browser"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChatInvitesForced, "ChatInvitesForced"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChatInvitesIgnored, "ChatInvitesIgnored"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChatInvitesAccepted, "ChatInvitesAccepted"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChatInvitesRejected, "ChatInvitesRejected"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChatInvitesSent, "ChatInvitesSent"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.ChatStatus, "InviteStatus"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Country, "Country"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.CurrentPage, "CurrentPage"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.HostName, "ResolvedHostName"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.InitialPage, "InitialPage"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.IPAddress, "IP"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Language, "Language"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.OperatingSystemShort, "OS"));
                drpColumns.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Region, "Region"));

                // Each value has a matching upper-cased case in the time switch of
                // SearchGridItems. "Last" entries keep visitors whose session began at most that
                // long ago, and "MoreThan" entries keep those that began longer ago.
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.AllTime, "AllTime"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Last1Minute, "Last1Minute"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Last5Minutes, "Last5Minutes"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Last10Minutes, "Last10Minutes"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Last30Minutes, "Last30Minutes"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Last1Hour, "Last1Hour"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.Last2Hours, "Last2Hours"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.MoreThan1Minute, "MoreThan1Minute"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.MoreThan5Minutes, "MoreThan5Minutes"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.MoreThan10Minutes, "MoreThan10Minutes"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.MoreThan30Minutes, "MoreThan30Minutes"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.MoreThan1Hour, "MoreThan1Hour"));
                drpTimeFrame.Items.Add(new ListItem(BridaNix.Data.GlobalStrings.MoreThan2Hours, "MoreThan2Hours"));

                // Applies the saved sort to the grid so its header arrows reflect the session's
                // sort.
                HyperGrid1.SortString = SortString;
                drpColumns.SelectedIndex = 0;
                drpTimeFrame.SelectedIndex = 0;

                // A saved, non-empty search text opens the search row and focuses the box, so a
                // user returning to the page sees the filter that is still applied.
                if (TheSearch.SearchString.Length > 0)
                {
                    txtSearchString.Focus();
                    ShowSearchRow = true;
                }

                txtSearchString.Text = TheSearch.SearchString;
                drpColumns.SelectedValue = TheSearch.SearchColumn;
                drpTimeFrame.SelectedValue = TheSearch.SearchTimeFrame;

                // GenerateGrid reads the criteria from session, not from these controls, so the
                // restored control values only affect what is displayed.
                GenerateGrid();
            }
        }
        
        #region Grid Display and Search

        /// <summary>
        /// Change the action for the item(s)
        /// </summary>
        /// <param name="actionId">Id for the action</param>
        public void SetAction(int actionId)
        {
            // Applies the same action to every checked row's value through UserTrackingItemList,
            // then rebuilds the grid once. With no rows checked, only the rebuild happens.
            foreach (string value in HyperGrid1.CheckedRows)
            {
                BridaNix.HelperClasses.Tracking.UserTrackingItemList.SetAction(value, (UserTrackingItem.ActionTypes)actionId);
            }
            GenerateGrid();
        }

        /// <summary>
        /// Update the sort string and refresh
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void HyperGrid1_SortChanged(object sender, EvbeDex.HyperControls.HyperGrid.SortChangedEventArgs args)
        {
            // The grid passes the header's sort string, such as "Idle desc". It is saved to
            // session before the rebuild, because GenerateGrid and SortColumns read SortString
            // rather than the event argument.
            SortString = args.SortString;
            GenerateGrid();
        }

        /// <summary>
        /// Events handler for the Click event of the btnRestore control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRestore_Click(object sender, EventArgs e)
        {
            // Any exception from SetAction is discarded. Rows processed before the failure keep
            // their new state, and the grid rebuild inside SetAction is skipped.
            try
            {
                SetAction((int)UserTrackingItem.ActionTypes.Restore);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Events handler for the Click event of the btnPurge control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnPurge_Click(object sender, EventArgs e)
        {
            try
            {
                // Each checked visitor is logged as purged and then removed from the tracking list
                // outright. Delete only marks the Remove action, which leaves the entry listed
                // among the removed items where it can be restored.
                foreach (string value in HyperGrid1.CheckedRows)
                {
                    BridaNix.HelperClasses.Tracking.UserTrackingItemList.LogVisitorPurged(value);
                    BridaNix.HelperClasses.Tracking.UserTrackingItemList.Remove(value);
                }
                GenerateGrid();
            }
            catch { }
        }
        /// <summary>
        /// Events handler for the ItemClick event of the ActionsMenu control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ActionsMenu_ItemClick(object sender, RadMenuEventArgs e)
        {
            try
            {
                // Stays None for every menu item. The invite popups below are opened on the
                // client, and the None action is then applied to each checked row by SetAction at
                // the end.
                int actionId = (int)UserTrackingItem.ActionTypes.None;
                string url = "";

                // When UserTrackingItemList reports the checked visitors as stopped or pending, a
                // message popup is shown instead of an invite and the handler returns after
                // refreshing, without reaching SetAction.
                bool allStopped = BridaNix.HelperClasses.Tracking.UserTrackingItemList.AreUsersStoppedOrPending(HyperGrid1.CheckedRows.ToArray());
                if (allStopped)
                {
                    url = EvbeDex.Web.WebPath.VirtualAppPath + "UserControls/Popups/frmGenericMessage.aspx?type=nochatinvites";
                    ScriptManager.RegisterClientScriptBlock(Page, GetType(), "SendChatInvite", "parent.ShowGenericRadWindow('" + url + "', 240, 400, null);", true);
                    GenerateGrid();
                    return;
                }

                // Menu item values are compared upper-cased, so a value of "*SendInvite" matches.
                // An item with any other value skips both popups but still falls through to
                // SetAction(None).
                switch (e.Item.Value.ToUpperInvariant())
                {
                    case "*SENDINVITE":
                        if (HyperGrid1.CheckedRows.Count > 0)
                        {
                            // The checked keys are joined with "|" and HTML-encoded into
                            // pushedIds; rows "a" and "b" give pushedIds=a|b. Both branches
                            // register the block under the same key, and ScriptManager emits only
                            // one block per type and key per request.
                            url = EvbeDex.Web.WebPath.VirtualAppPath + "UserControls/Popups/frmInviteChat.aspx?type=invite&pushedIds=" + System.Web.HttpUtility.HtmlEncode(string.Join("|", HyperGrid1.CheckedRows.ToArray()));
                            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "SendChatInvite", "parent.ShowGenericRadWindow('" + url + "', 320, 460, null);", true);
                        }
                        break;
                    case "*FORCECHAT":
                        if (HyperGrid1.CheckedRows.Count > 0)
                        {
                            url = EvbeDex.Web.WebPath.VirtualAppPath + "UserControls/Popups/frmInviteChat.aspx?type=force&pushedIds=" + System.Web.HttpUtility.HtmlEncode(string.Join("|", HyperGrid1.CheckedRows.ToArray()));
                            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "SendChatInvite", "parent.ShowGenericRadWindow('" + url + "', 320, 460, null);", true);
                        }
                        break;
                }

                // Runs for every menu click that gets past the stopped-or-pending check, whether
                // or not a popup was opened, and ends with a grid rebuild.
                SetAction(actionId);
            }
            catch { }
        }
        /// <summary>
        /// Remove Message option on right click menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Each checked visitor is logged as removed and then given the Remove action,
                // which moves it from the current list into the list shown in removed-items mode.
                // An exception stops the loop and skips the rebuild.
                foreach (string value in HyperGrid1.CheckedRows)
                {
                    BridaNix.HelperClasses.Tracking.UserTrackingItemList.LogVisitorRemoved(value);
                    BridaNix.HelperClasses.Tracking.UserTrackingItemList.SetAction(value, UserTrackingItem.ActionTypes.Remove);
                }
                GenerateGrid();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Events handler for the Click event of the btnSendClientInfo control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSendClientInfo_Click(object sender, EventArgs e)
        {
            // Applies the SendClientInfo action to all checked rows and rebuilds the grid. Unlike
            // the other handlers, exceptions are not caught here.
            SetAction((int)UserTrackingItem.ActionTypes.SendClientInfo);
        }

        /// <summary>
        /// Events handler for the Tick event of the Timer1 control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            // Timer refreshes rebuild the grid with auto focus switched off, as RefreshImageButton
            // does when the event argument is "auto".
            HyperGrid1.UseAutoFocus = false;
            GenerateGrid();
        }

        /// <summary>
        /// Regenerate the grid when there has been a change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            // Rebuilds the grid when the grid itself signals a change; all the state it needs is
            // already in session and view state.
            GenerateGrid();
        }

        /// <summary>
        /// Populate the grid with visitors
        /// </summary>
        protected void GenerateGrid()
        {
            // Columns are rebuilt on every call from the user's column setting. The page size and
            // sort string are reapplied before binding so that the pager and header arrows match
            // the data.
            SetupGrid();
            HyperPager1.ItemsPerPage = MessagesPerPage;
            HyperGrid1.SortString = SortString;

            List<GridItem> items = new List<GridItem>();
            List<BridaNix.HelperClasses.Tracking.UserTrackingItem> values = null;
            // In removed-items mode the removed visitors are listed. Otherwise the current ones
            // are filtered by the filterSet query value, which is passed through as the empty
            // string when absent. After loading, the search is applied when any of the three saved
            // criteria is non-empty.
            if (PageMode.EqualsInvariant("REMOVEDITEMS"))
                values = BridaNix.HelperClasses.Tracking.UserTrackingItemList.GetRemovedUsers();
            else
            {
                string filterSet = (Request.QueryString["filterSet"] == null ? "" : Request.QueryString["filterSet"]);
                values = BridaNix.HelperClasses.Tracking.UserTrackingItemList.GetCurrent(filterSet);
            }

            // Check for search, and apply it if one is found.
            if (TheSearch.SearchString.Trim().Length > 0 || TheSearch.SearchColumn.Length > 0 || TheSearch.SearchTimeFrame.Length > 0)
                values = SearchGridItems(values);

            // Each record is wrapped in a fresh GridItem, and its Key is copied so the preview and
            // checkbox columns can bind to it.
            GridItem gridItem;
            foreach (BridaNix.HelperClasses.Tracking.UserTrackingItem item in values)
            {
                gridItem = new GridItem();
                gridItem.Item = item;
                gridItem.Key = item.Key;
                items.Add(gridItem);
            }

            // Sort.
            SortColumns(ref items);

            // Update the grid
            HyperGrid1.QuickBind(items, HyperPager1, MessagesPerPage);
            // Integer division picks the highest page index to allow. For example, 30 items at 14
            // per page gives 2, so a pager left on index 5 after rows disappeared is pulled back
            // to 2.
            int newMaxPages = items.Count / MessagesPerPage;
            if (HyperPager1.CurrentPageIndex > newMaxPages)
                HyperPager1.CurrentPageIndex = newMaxPages;

            // The counter shows the total number of rows after filtering, not just the rows on the
            // current page.
            MessageCounterLabel.Text = string.Format(BridaNix.Data.GlobalStrings.GenericGridCounter, items.Count);

            // Auto-selection is turned on only on the first load and only when there is at least
            // one row.
            if (items.Count > 0 && !IsPostBack)
            {
                HyperGrid1.UseAutoSelect = true;
            }
        }
        private void SortColumns(ref List<GridItem> items)
        {
            // Default key, used when the sort column is not one of the names in the switch. It
            // compares SessionStart as text, whereas an explicit "SessionStart" sort compares the
            // DateTime itself.
            EvbeDex.Common.GenericSorterFunc<GridItem, IComparable> sort1 = delegate(GridItem p)
            {
                return p.SessionStart.ToString();
            };

            // The sort string must split into at least two parts, column and direction. With
            // fewer, for example an empty string, no sorting is done and rows stay in the order
            // the tracking list returned them.
            string[] keys = SortString.Split(' ');
            if (keys.Length >= 2)
            {
                // The column name is lower-cased before matching, so "ChatInvitesSent asc" selects
                // the "chatinvitessent" case. The names used in EnableSorting in SetupGrid are
                // what normally arrive here.
                switch (keys[0].ToLowerInvariant())
                {
                    case "statusstring":
                        sort1 = delegate(GridItem p) { return p.StatusTrackingID.ToString(); };
                        break;
                    case "chatinvitessent":
                        sort1 = delegate(GridItem p) { return p.ChatInvitesSent; };
                        break;
                    case "chatinvitesrejected":
                        sort1 = delegate(GridItem p) { return p.ChatInvitesRejected; };
                        break;
                    case "chatinvitesaccepted":
                        sort1 = delegate(GridItem p) { return p.ChatInvitesAccepted; };
                        break;
                    case "chatinvitesignored":
                        sort1 = delegate(GridItem p) { return p.ChatInvitesIgnored; };
                        break;
                    case "chatinvitesforced":
                        sort1 = delegate(GridItem p) { return p.ChatInvitesForced; };
                        break;
                    case "invitelastsentdate":
                        // The three date columns sort on the UTC DateTime rather than on their
                        // formatted text, so ordering is chronological and an unset date
                        // (DateTime.MinValue) comes first in ascending order.
                        sort1 = delegate(GridItem p) { return p.Item.InviteLastSentDateUTC; };
                        break;
                    case "lastchatdate":
                        sort1 = delegate(GridItem p) { return p.Item.LastChatDateUTC; };
                        break;
                    case "firstchatdate":
                        sort1 = delegate(GridItem p) { return p.Item.FirstChatDateUTC; };
                        break;
                    case "ip":
                        sort1 = delegate(GridItem p) { return p.IP; };
                        break;
                    case "city":
                        sort1 = delegate(GridItem p) { return p.City; };
                        break;
                    case "resolvedhostname":
                        sort1 = delegate(GridItem p) { return p.ResolvedHostName; };
                        break;
                    case "resolvedhostroot":
                        sort1 = delegate(GridItem p) { return p.ResolvedHostRoot; };
                        break;
                    case "initialpage":
                        sort1 = delegate(GridItem p) { return p.InitialPage; };
                        break;
                    case "initialvirtualpage":
                        sort1 = delegate(GridItem p) { return p.VirtualInitialPage; };
                        break;
                    case "initialpagetitle":
                        sort1 = delegate(GridItem p) { return p.InitialPageTitle; };
                        break;
                    case "initialreferrer":
                        sort1 = delegate(GridItem p) { return p.InitialReferrer; };
                        break;
                    case "currentpage":
                        sort1 = delegate(GridItem p) { return p.CurrentPage; };
                        break;
                    case "currentvirtualpage":
                        sort1 = delegate(GridItem p) { return p.VirtualCurrentPage; };
                        break;
                    case "currentpagetitle":
                        sort1 = delegate(GridItem p) { return p.CurrentPageTitle; };
                        break;
                    case "currentreferrer":
                        sort1 = delegate(GridItem p) { return p.CurrentReferrer; };
                        break;
                    case "invitestatus":
                        sort1 = delegate(GridItem p) { return p.InviteStatus; };
                        break;
                    case "sessionstart":
                        sort1 = delegate(GridItem p) { return p.SessionStart; };
                        break;
                    case "pagecount":
                        sort1 = delegate(GridItem p) { return p.PageCount; };
                        break;
                    case "duration":
                        sort1 = delegate(GridItem p) { return p.Duration; };
                        break;
                    case "idle":
                        sort1 = delegate(GridItem p) { return p.Idle; };
                        break;
                    case "country":
                        sort1 = delegate(GridItem p) { return p.Country; };
                        break;
                    case "region":
                        sort1 = delegate(GridItem p) { return p.Region; };
                        break;
                    case "language":
                        sort1 = delegate(GridItem p) { return p.Language; };
                        break;
                    case "languagefull":
                        sort1 = delegate(GridItem p) { return p.LanguageFull; };
                        break;
                    case "browser":
                        sort1 = delegate(GridItem p) { return p.Browser; };
                        break;
                    case "os":
                        sort1 = delegate(GridItem p) { return p.OS; };
                        break;
                    case "lastagent":
                        sort1 = delegate(GridItem p) { return p.LastAgent; };
                        break;
                    case "lastgroup":
                        sort1 = delegate(GridItem p) { return p.LastGroup; };
                        break;
                    case "lastdepartment":
                        sort1 = delegate(GridItem p) { return p.LastDepartment; };
                        break;
                }

                // A StatusString sort uses its status key followed by session start. Every other
                // column gets StatusTrackingID as the leading key, then the column key, then
                // session start, so rows stay grouped by status (active, pending, stopped)
                // whatever column is chosen.
                if (keys[0].ToLowerInvariant() == "statusstring")
                    items.Sort(new EvbeDex.Common.GenericSorter<GridItem>(sort1, delegate(GridItem p) { return p.SessionStart; }));
                else
                    items.Sort(new EvbeDex.Common.GenericSorter<GridItem>(delegate(GridItem p) { return p.StatusTrackingID; }, sort1, delegate(GridItem p) { return p.SessionStart; }));

                // Any direction other than "asc" reverses the sorted list as a whole, status
                // grouping included. "Country desc" therefore lists stopped rows first, and within
                // each status the countries run in reverse order.
                if (!keys[1].EqualsInvariant("asc"))
                    items.Reverse();
            }
        }

        /// <summary>
        /// Remove the search results that doesn't match the search
        /// </summary>
        /// <param name="originalList"></param>
        /// <returns></returns>
        public List<BridaNix.HelperClasses.Tracking.UserTrackingItem> SearchGridItems(List<BridaNix.HelperClasses.Tracking.UserTrackingItem> originalList)
        {
            // Builds a new list of the visitors that pass both the time-frame test and the column
            // test; the input list is left as it was. An empty or unrecognised time frame or
            // column leaves its flag false, so every visitor is dropped.
            List<BridaNix.HelperClasses.Tracking.UserTrackingItem> newList = new List<BridaNix.HelperClasses.Tracking.UserTrackingItem>();

            TimeSpan time;
            bool timeAccepted;
            bool accepted;
            foreach (BridaNix.HelperClasses.Tracking.UserTrackingItem contactPoint in originalList)
            {
                timeAccepted = false;
                // Age is measured from the first hit, not the last. A first hit 12 minutes ago
                // passes Last30Minutes and MoreThan10Minutes but fails Last10Minutes.
                time = DateTime.UtcNow - contactPoint.FirstHitDateUTC;
                // The "Last" bounds are inclusive (at most N minutes) and the "MoreThan" bounds
                // are exclusive (over N minutes), so exactly 5 minutes passes Last5Minutes and
                // fails MoreThan5Minutes.
                switch (TheSearch.SearchTimeFrame.ToUpperInvariant())
                {
                    case "ALLTIME":
                        timeAccepted = true;
                        break;
                    case "LAST1MINUTE":
                        if (time.TotalMinutes <= 1)
                            timeAccepted = true;
                        break;
                    case "LAST5MINUTES":
                        if (time.TotalMinutes <= 5)
                            timeAccepted = true;
                        break;
                    case "LAST10MINUTES":
                        if (time.TotalMinutes <= 10)
                            timeAccepted = true;
                        break;
                    case "LAST30MINUTES":
                        if (time.TotalMinutes <= 30)
                            timeAccepted = true;
                        break;
                    case "LAST1HOUR":
                        if (time.TotalMinutes <= 60)
                            timeAccepted = true;
                        break;
                    case "LAST2HOURS":
                        if (time.TotalMinutes <= 120)
                            timeAccepted = true;
                        break;
                    case "MORETHAN1MINUTE":
                        if (time.TotalMinutes > 1)
                            timeAccepted = true;
                        break;
                    case "MORETHAN5MINUTES":
                        if (time.TotalMinutes > 5)
                            timeAccepted = true;
                        break;
                    case "MORETHAN10MINUTES":
                        if (time.TotalMinutes > 10)
                            timeAccepted = true;
                        break;
                    case "MORETHAN30MINUTES":
                        if (time.TotalMinutes > 30)
                            timeAccepted = true;
                        break;
                    case "MORETHAN1HOUR":
                        if (time.TotalMinutes > 60)
                            timeAccepted = true;
                        break;
                    case "MORETHAN2HOURS":
                        if (time.TotalMinutes > 120)
                            timeAccepted = true;
                        break;
                }

                accepted = false;
                // Chooses the visitor field to test from the saved column. The search text is
                // upper-cased and passed to ContainsInvariant against that field's text, or
                // against the ToString form of numeric and enum fields.
                switch (TheSearch.SearchColumn.ToUpperInvariant())
                {
                    case "INITIALPAGE":
                        // An empty search text is still passed through, so when only a column or
                        // time frame is set the result of the column test rests on how
                        // ContainsInvariant treats an empty string.
                        if (contactPoint.EntryPage.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "CURRENTPAGE":
                        if (contactPoint.CurrentPage.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "INVITESTATUS":
                        // Matches against the enum member name of the invitation state, not the
                        // localized text the InviteStatus column displays.
                        if (contactPoint.ChatInvitationState.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "COUNTRY":
                        if (contactPoint.Country.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "REGION":
                        if (contactPoint.Region.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "LANGUAGE":
                        // The LANGUAGE case tests the full language name, while the grid's
                        // Language column shows the short form.
                        if (contactPoint.LanguageFull.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "BROWSER":
                        if (contactPoint.Browser.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "OS":
                        if (contactPoint.OS.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "IP":
                        if (contactPoint.ClientIP.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "CHATINVITESSENT":
                        // The invite counters are matched as text, so a search of "1" matches
                        // counts of 1, 10 or 21.
                        if (contactPoint.ChatInvitesSent.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "CHATINVITESREJECTED":
                        if (contactPoint.ChatInvitesRejected.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "CHATINVITESACCEPTED":
                        if (contactPoint.ChatInvitesAccepted.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "CHATINVITESIGNORED":
                        if (contactPoint.ChatInvitesIgnored.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "CHATINVITESFORCED":
                        if (contactPoint.ChatInvitesForced.ToString().ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                    case "RESOLVEDHOSTNAME":
                        if (contactPoint.ResolvedHostName.ContainsInvariant(TheSearch.SearchString.ToUpperInvariant()))
                            accepted = true;
                        break;
                }

                // Both the time frame and the column test must pass; each visitor's order is
                // preserved in the returned list.
                if (timeAccepted)
                    if (accepted)
                        newList.Add(contactPoint);
            }

            return newList;
        }

        #endregion

        /// <summary>
        /// Setup the grid
        /// </summary>
        protected void SetupGrid()
        {
            // Columns are cleared and rebuilt on each call, so a change to the user's column
            // setting shows on the next GenerateGrid without reloading the page.
            HyperGrid1.Columns.Clear();

            // The {0} placeholder is filled with each row's Key to form the preview page address.
            string url = WebPath.VirtualAppPath + "Chat/frmWhosOnPreview.aspx?key={0}";

            // Magic preview column
            EvbeDex.HyperControls.HGUrlColumn pk = new EvbeDex.HyperControls.HGUrlColumn("Key", url);
            // The first column is the preview URL column. The grid uses it for the preview pane
            // and calls the NavPreviewPane client function with it.
            HyperGrid1.Columns.Add(pk);
            HyperGrid1.PreviewUrlColumn = pk;
            HyperGrid1.PreviewPaneCallback = "NavPreviewPane";

            // Key
            HyperGrid1.Columns.Add(new EvbeDex.HyperControls.HGCheckBoxColumn("Key"));

            // Read settings
            string val = Data.Caching.UserSettingsCache.GetSetting(HelperClasses.UserHelper.UserID, Data.UserSettingEntity.Keys.WhosOnColumns) ?? "";
            // With no saved setting the default list is used: thirteen columns in order, starting
            // with the live tracking icon and ending with the last chat date.
            if (val.Length == 0)
                val = "livetrack,resolvedhostroot,sessionstart,pagecount,duration,idle,country,language,browser,invitestatus,currentpage,currentpagetitle,lastchatdate";

            // Tokens are matched exactly and case-sensitively, with no trimming, so "country,
            // browser" would add Country but not " browser". An unrecognised token adds no column.
            foreach (string s in val.Split(','))
            {
                switch (s)
                {
                    case "livetrack":

                        // The image column places each row's StatusImage file name into the skin's
                        // 16x16 image path.
                        EvbeDex.HyperControls.HGImageColumn statusImage = new EvbeDex.HyperControls.HGImageColumn("StatusImage", HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/{0}");
                        statusImage.CssClass = "statusimage";
                        HyperGrid1.AddColumn(statusImage);
                        break;

                    case "livetracktext":

                        // Text version of the status. Its sort string sends "statusstring" to
                        // SortColumns, which takes the branch that does not add StatusTrackingID
                        // as an extra leading key.
                        EvbeDex.HyperControls.HGDataColumn statusText = new EvbeDex.HyperControls.HGDataColumn("StatusString", BridaNix.Data.GlobalStrings.TrackingStatus);
                        statusText.EnableSorting("StatusString asc", "StatusString desc");
                        statusText.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(statusText);
                        break;

                    case "chatinvitessent":

                        EvbeDex.HyperControls.HGDataColumn chatsSent = new EvbeDex.HyperControls.HGDataColumn("ChatInvitesSent", BridaNix.Data.GlobalStrings.ChatInvitesSent);
                        chatsSent.EnableSorting("ChatInvitesSent asc", "ChatInvitesSent desc");
                        chatsSent.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(chatsSent);
                        break;

                    case "chatinvitesrejected":

                        EvbeDex.HyperControls.HGDataColumn chatsRejected = new EvbeDex.HyperControls.HGDataColumn("ChatInvitesRejected", BridaNix.Data.GlobalStrings.ChatInvitesRejected);
                        chatsRejected.EnableSorting("ChatInvitesRejected asc", "ChatInvitesRejected desc");
                        chatsRejected.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(chatsRejected);
                        break;

                    case "chatinvitesaccepted":

                        EvbeDex.HyperControls.HGDataColumn chatsAccepted = new EvbeDex.HyperControls.HGDataColumn("ChatInvitesAccepted", BridaNix.Data.GlobalStrings.ChatInvitesAccepted);
                        chatsAccepted.EnableSorting("ChatInvitesAccepted asc", "ChatInvitesAccepted desc");
                        chatsAccepted.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(chatsAccepted);
                        break;

                    case "chatinvitesignored":

                        EvbeDex.HyperControls.HGDataColumn chatsIgnored = new EvbeDex.HyperControls.HGDataColumn("ChatInvitesIgnored", BridaNix.Data.GlobalStrings.ChatInvitesIgnored);
                        chatsIgnored.EnableSorting("ChatInvitesIgnored asc", "ChatInvitesIgnored desc");
                        chatsIgnored.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(chatsIgnored);
                        break;

                    case "chatinvitesforced":

                        EvbeDex.HyperControls.HGDataColumn chatsForced = new EvbeDex.HyperControls.HGDataColumn("ChatInvitesForced", BridaNix.Data.GlobalStrings.ChatInvitesForced);
                        chatsForced.EnableSorting("ChatInvitesForced asc", "ChatInvitesForced desc");
                        chatsForced.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(chatsForced);
                        break;

                    case "invitelastsentdate":

                        EvbeDex.HyperControls.HGDataColumn inviteSentDate = new EvbeDex.HyperControls.HGDataColumn("InviteLastSentDate", BridaNix.Data.GlobalStrings.InviteLastSentDate);
                        inviteSentDate.EnableSorting("InviteLastSentDate asc", "InviteLastSentDate desc");
                        HyperGrid1.AddColumn(inviteSentDate);
                        break;

                    case "lastchatdate":

                        EvbeDex.HyperControls.HGDataColumn lastChatDate = new EvbeDex.HyperControls.HGDataColumn("LastChatDate", BridaNix.Data.GlobalStrings.LastChatDate);
                        lastChatDate.EnableSorting("LastChatDate asc", "LastChatDate desc");
                        HyperGrid1.AddColumn(lastChatDate);
                        break;

                    case "firstchatdate":

                        EvbeDex.HyperControls.HGDataColumn firstChatDate = new EvbeDex.HyperControls.HGDataColumn("FirstChatDate", BridaNix.Data.GlobalStrings.FirstChatDate);
                        firstChatDate.EnableSorting("FirstChatDate asc", "FirstChatDate desc");
                        HyperGrid1.AddColumn(firstChatDate);
                        break;

                    case "ip":

                        EvbeDex.HyperControls.HGDataColumn ip = new EvbeDex.HyperControls.HGDataColumn("IP", BridaNix.Data.GlobalStrings.IPAddress);
                        ip.EnableSorting("IP asc", "IP desc");
                        HyperGrid1.AddColumn(ip);
                        break;

                    case "city":

                        EvbeDex.HyperControls.HGDataColumn city = new EvbeDex.HyperControls.HGDataColumn("City", BridaNix.Data.GlobalStrings.City);
                        city.EnableSorting("City asc", "City desc");
                        HyperGrid1.AddColumn(city);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "resolvedhostname":

                        EvbeDex.HyperControls.HGDataColumn resolvedHostname = new EvbeDex.HyperControls.HGDataColumn("ResolvedHostName", BridaNix.Data.GlobalStrings.HostName);
                        resolvedHostname.EnableSorting("ResolvedHostName asc", "ResolvedHostName desc");
                        HyperGrid1.AddColumn(resolvedHostname);
                        break;

                    case "resolvedhostroot":

                        EvbeDex.HyperControls.HGDataColumn hostRootName = new EvbeDex.HyperControls.HGDataColumn("ResolvedHostRoot", BridaNix.Data.GlobalStrings.HostRootName);
                        hostRootName.EnableSorting("ResolvedHostRoot asc", "ResolvedHostRoot desc");
                        HyperGrid1.AddColumn(hostRootName);
                        break;

                    case "initialpage":

                        // Link columns show the URL as link text and open it in a new window.
                        // InsertWBRs is set on the column added last, which is why LastColumn is
                        // cast back to HGLinkColumn here.
                        HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGLinkColumn("InitialPage", BridaNix.Data.GlobalStrings.InitialPage, "InitialPage", "{0}")).EnableSorting("InitialPage asc", "InitialPage desc");
                        ((HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn)).NavigateTarget = "_blank";
                        (HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn).InsertWBRs = true;
                        break;

                    case "initialvirtualpage":

                        EvbeDex.HyperControls.HGDataColumn virtualInitialPage = new EvbeDex.HyperControls.HGDataColumn("VirtualInitialPage", BridaNix.Data.GlobalStrings.InitialVirtualPage);
                        virtualInitialPage.EnableSorting("VirtualInitialPage asc", "VirtualInitialPage desc");
                        HyperGrid1.AddColumn(virtualInitialPage);
                        break;

                    case "initialpagetitle":

                        EvbeDex.HyperControls.HGDataColumn initialPageTitle = new EvbeDex.HyperControls.HGDataColumn("InitialPageTitle", BridaNix.Data.GlobalStrings.InitialPageTitle);
                        initialPageTitle.EnableSorting("InitialPageTitle asc", "InitialPageTitle desc");
                        HyperGrid1.AddColumn(initialPageTitle);
                        break;

                    case "initialreferrer":

                        HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGLinkColumn("InitialReferrer", BridaNix.Data.GlobalStrings.InitialReferrer, "InitialReferrer", "{0}")).EnableSorting("InitialReferrer asc", "InitialReferrer desc");
                        ((HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn)).NavigateTarget = "_blank";
                        (HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn).InsertWBRs = true;
                        (HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn).DashOnEmpty = true;
                        break;

                    case "currentpage":

                        HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGLinkColumn("CurrentPage", BridaNix.Data.GlobalStrings.CurrentPage, "CurrentPage", "{0}")).EnableSorting("CurrentPage asc", "CurrentPage desc");
                        ((HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn)).NavigateTarget = "_blank";
                        (HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn).InsertWBRs = true;
                        break;

                    case "currentvirtualpage":

                        EvbeDex.HyperControls.HGDataColumn virtualCurrentPage = new EvbeDex.HyperControls.HGDataColumn("VirtualCurrentPage", BridaNix.Data.GlobalStrings.CurrentVirtualPage);
                        virtualCurrentPage.EnableSorting("VirtualCurrentPage asc", "VirtualCurrentPage desc");
                        HyperGrid1.AddColumn(virtualCurrentPage);
                        break;

                    case "currentpagetitle":

                        EvbeDex.HyperControls.HGDataColumn currentPageTitle = new EvbeDex.HyperControls.HGDataColumn("CurrentPageTitle", BridaNix.Data.GlobalStrings.CurrentPageTitle);
                        currentPageTitle.EnableSorting("CurrentPageTitle asc", "CurrentPageTitle desc");
                        HyperGrid1.AddColumn(currentPageTitle);
                        break;

                    case "currentreferrer":

                        HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGLinkColumn("CurrentReferrer", BridaNix.Data.GlobalStrings.CurrentReferrer, "CurrentReferrer", "{0}")).EnableSorting("CurrentReferrer asc", "CurrentReferrer desc");
                        ((HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn)).NavigateTarget = "_blank";
                        (HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn).InsertWBRs = true;
                        (HyperGrid1.LastColumn as EvbeDex.HyperControls.HGLinkColumn).DashOnEmpty = true;
                        break;

                    case "invitestatus":

                        EvbeDex.HyperControls.HGDataColumn inviteStatus = new EvbeDex.HyperControls.HGDataColumn("InviteStatus", BridaNix.Data.GlobalStrings.ChatStatus);
                        inviteStatus.DashOnEmpty = true;
                        inviteStatus.HorizontalAlign = HorizontalAlign.Center;
                        inviteStatus.EnableSorting("InviteStatus asc", "InviteStatus desc");
                        HyperGrid1.Columns.Add(inviteStatus);
                        break;

                    case "sessionstart":

                        // SessionStart holds UTC. The column is given the user's time zone, and
                        // "{0:t}" formats it as a short time.
                        EvbeDex.HyperControls.HGDateTimeColumn starttimecol = new EvbeDex.HyperControls.HGDateTimeColumn("SessionStart", BridaNix.Data.GlobalStrings.StartedAt);
                        starttimecol.TimeZone = BridaNix.MRS.HelperClasses.UserHelper.TimeZone;
                        starttimecol.DataFormatString = "{0:t}";
                        starttimecol.EnableSorting("SessionStart asc", "SessionStart desc");
                        HyperGrid1.AddColumn(starttimecol);
                        break;

                    case "pagecount":

                        EvbeDex.HyperControls.HGNumberColumn hitCol = new EvbeDex.HyperControls.HGNumberColumn("PageCount", BridaNix.Data.GlobalStrings.Hits);
                        hitCol.EnableSorting("PageCount asc", "PageCount desc");
                        hitCol.HorizontalAlign = HorizontalAlign.Center;
                        HyperGrid1.AddColumn(hitCol);
                        break;

                    case "duration":

                        // Duration and Idle are TimeSpan values shown at minute resolution and
                        // sorted on the TimeSpan itself.
                        EvbeDex.HyperControls.HGTimeSpanColumn durationcol = new EvbeDex.HyperControls.HGTimeSpanColumn("Duration", BridaNix.Data.GlobalStrings.Duration, EvbeDex.HyperControls.HGTimeSpanColumn.Resolutions.Minutes);
                        durationcol.EnableSorting("Duration asc", "Duration desc");
                        HyperGrid1.AddColumn(durationcol);
                        break;

                    case "idle":

                        EvbeDex.HyperControls.HGTimeSpanColumn lastViewCol = new EvbeDex.HyperControls.HGTimeSpanColumn("Idle", BridaNix.Data.GlobalStrings.Idle, EvbeDex.HyperControls.HGTimeSpanColumn.Resolutions.Minutes);
                        lastViewCol.EnableSorting("Idle asc", "Idle desc");
                        HyperGrid1.AddColumn(lastViewCol);
                        break;

                    case "country":

                        EvbeDex.HyperControls.HGDataColumn country = new EvbeDex.HyperControls.HGDataColumn("Country", BridaNix.Data.GlobalStrings.Country);
                        country.NoWrap = true;
                        country.EnableSorting("Country asc", "Country desc");
                        HyperGrid1.AddColumn(country);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "region":

                        EvbeDex.HyperControls.HGDataColumn region = new EvbeDex.HyperControls.HGDataColumn("Region", BridaNix.Data.GlobalStrings.Region);
                        region.NoWrap = true;
                        region.EnableSorting("Region asc", "Region desc");
                        HyperGrid1.AddColumn(region);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "language":

                        EvbeDex.HyperControls.HGDataColumn shortLanguage = new EvbeDex.HyperControls.HGDataColumn("Language", BridaNix.Data.GlobalStrings.Language);
                        shortLanguage.NoWrap = true;
                        shortLanguage.EnableSorting("Language asc", "Language desc");
                        HyperGrid1.AddColumn(shortLanguage);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "languagefull":

                        EvbeDex.HyperControls.HGDataColumn language = new EvbeDex.HyperControls.HGDataColumn("LanguageFull", BridaNix.Data.GlobalStrings.Language);
                        language.NoWrap = true;
                        language.EnableSorting("LanguageFull asc", "LanguageFull desc");
                        HyperGrid1.AddColumn(language);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "browser":

                        EvbeDex.HyperControls.HGDataColumn browser = new EvbeDex.HyperControls.HGDataColumn("Browser", BridaNix.Data.GlobalStrings.Browser);
                        browser.NoWrap = true;
                        browser.EnableSorting("Browser asc", "Browser desc");
                        HyperGrid1.AddColumn(browser);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "os":

                        EvbeDex.HyperControls.HGDataColumn os = new EvbeDex.HyperControls.HGDataColumn("OS", BridaNix.Data.GlobalStrings.OperatingSystemShort);
                        os.NoWrap = true;
                        os.EnableSorting("OS asc", "OS desc");
                        HyperGrid1.AddColumn(os);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "lastagent":

                        EvbeDex.HyperControls.HGDataColumn lastchatagent = new EvbeDex.HyperControls.HGDataColumn("LastAgent", BridaNix.Data.GlobalStrings.LastAgentChat);
                        lastchatagent.NoWrap = true;
                        lastchatagent.EnableSorting("LastAgent asc", "LastAgent desc");
                        HyperGrid1.AddColumn(lastchatagent);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "lastgroup":

                        EvbeDex.HyperControls.HGDataColumn lastchatgroup = new EvbeDex.HyperControls.HGDataColumn("LastGroup", BridaNix.Data.GlobalStrings.LastGroupChat);
                        lastchatgroup.NoWrap = true;
                        lastchatgroup.EnableSorting("LastGroup asc", "LastGroup desc");
                        HyperGrid1.AddColumn(lastchatgroup);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;

                    case "lastdepartment":

                        EvbeDex.HyperControls.HGDataColumn lastchatdepartment = new EvbeDex.HyperControls.HGDataColumn("LastDepartment", BridaNix.Data.GlobalStrings.LastDepartmentChat);
                        lastchatdepartment.NoWrap = true;
                        lastchatdepartment.EnableSorting("LastDepartment asc", "LastDepartment desc");
                        HyperGrid1.AddColumn(lastchatdepartment);
                        HyperGrid1.LastColumn.DashOnEmpty = true;
                        break;
                }
                // Runs after every token, recognised or not, and HTML-encodes the column added
                // last; after an unrecognised token this reapplies to the previous column.
                HyperGrid1.LastColumn.HtmlEncode = true;
            }
        }

        /// <summary>
        /// Event handler for the Click event of the btnGo control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            // Saves the trimmed text and both drop-down values to session through TheSearch, then
            // returns to the first page and first row so the filtered results start at the top.
            TheSearch.SearchString = txtSearchString.Text.Trim();
            TheSearch.SearchColumn = drpColumns.SelectedValue;
            TheSearch.SearchTimeFrame = drpTimeFrame.SelectedValue;
            HyperPager1.CurrentPageIndex = 0;
            HyperGrid1.SelectedIndex = 0;

            ShowSearchRow = true;

            GenerateGrid();
        }

        /// <summary>
        /// Event handler for the Click event of the btnClear control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing all three session values makes GenerateGrid skip SearchGridItems, so every
            // visitor from the chosen mode is listed again.
            txtSearchString.Text = string.Empty;
            drpTimeFrame.SelectedIndex = 0;
            drpColumns.SelectedIndex = 0;
            TheSearch.SearchString = string.Empty;
            TheSearch.SearchColumn = string.Empty;
            TheSearch.SearchTimeFrame = string.Empty;
            HyperPager1.CurrentPageIndex = 0;
            HyperGrid1.SelectedIndex = 0;

            ShowSearchRow = false;

            GenerateGrid();
        }

        /// <summary>
        /// Event handler for the Click event of the RefreshImageButton control 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RefreshImageButton_Click(object sender, EventArgs e)
        {
            try
            {
                // "__EVENTARGUMENT" is the standard ASP.NET postback argument field. The value
                // "auto" marks a refresh that should not move focus.
                if (Request.Form["__EVENTARGUMENT"] == "auto")
                    HyperGrid1.UseAutoFocus = false;
                GenerateGrid();
            }
            catch (Exception ex)
            {
                // A failed rebuild is reported with its exception, and the formatted message is
                // handed to the page's failure text instead of the exception being passed on.
                HelperClasses.ProblemHandler.ReportProblem(ex, "Failed to load chats", true, true);
                ResultFailure = string.Format(BridaNix.Data.Strings.Chat.frmWhosOn.ErrorFailedToLoad, ex.Message);
            }
        }
    }
}
