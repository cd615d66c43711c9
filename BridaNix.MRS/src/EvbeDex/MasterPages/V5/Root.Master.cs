using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.Data.Caching;
using BridaNix.Data;
using Control = System.Web.UI.Control;
using RadHelper = EvbeDex.Web.RadHelper;
using STRadHelper = BridaNix.HelperClasses.STRadHelper;

namespace EvbeDex.MasterPages.V5
{
    public class Root : CustomMasterPage
    {
        public System.Web.UI.WebControls.LinkButton lnkUpdate;
        protected HtmlHead Head1;
        protected EvbeDex.Web.Controls.FavIconControl FavIcon1;
        protected HtmlForm form;
        protected ScriptManager ScriptManager1;
        protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
        protected System.Web.UI.WebControls.Literal LoadingLiteral;
        protected EvbeDex.Web.Controls.HeaderNavigator HeaderNav;
        protected EvbeDex.Web.Controls.ProductNameAndVersion PNAV;
        protected System.Web.UI.WebControls.ContentPlaceHolder KeepAlivePH;
        protected EvbeDex.Web.Controls.HeaderActions HA;
        protected Telerik.Web.UI.RadSplitter Split2;
        protected Telerik.Web.UI.RadPane LP;
        protected Telerik.Web.UI.RadAjaxManager ajaxMan;
        protected Telerik.Web.UI.RadPanelBar PB;
        protected Telerik.Web.UI.RadSplitBar VS;
        protected Telerik.Web.UI.RadPane PaneFrame;
        protected System.Web.UI.WebControls.ContentPlaceHolder PH;
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected Telerik.Web.UI.RadWindow HelpWindow;
        protected Telerik.Web.UI.RadWindow LogoutWindow;
        protected Telerik.Web.UI.RadWindow ConfirmWindow;
        protected Telerik.Web.UI.RadWindow GenericWindow;
        protected BridaNix.MRS.UserControls.DeleteConfirmation DC1;
        protected System.Web.UI.WebControls.ContentPlaceHolder Scripts;
        protected System.Web.UI.WebControls.Literal NotesLiteral;

        /// <summary>
        /// We do not encode the html in this name.  It is assumed that you already did that.
        /// </summary>
        private string currentPage = "";

        /// <summary>
        /// Default page for confirming deletion
        /// </summary>
        public static string ConfirmPagePath = "UserControls/Popups/frmDeleteConfirm.aspx";

        /// <summary>
        /// Default entry page
        /// </summary>
        public static string DefaultEntryPage = "Main/frmWelcome.aspx";

        public static string DefaultEntryPageNoDB = "Settings/frmDBSettings.aspx";

        /// <summary>
        /// Page to show on the help window
        /// </summary>
        public static string DefaultHelpPage = "UserControls/Popups/frmHelp.aspx?url={0}";

        /// <summary>
        /// Page used for the default and logout links
        /// </summary>
        public static string DefaultLogoutPage = "Root.aspx";

        /// <summary>
        /// Gets the url to the delete page
        /// </summary>
        public string DeleteConfirmAspx
        {
            get
            {
                return WebPath.VirtualAppPath + ConfirmPagePath;
            }
        }

        /// <summary>
        /// Enables synchronization interaction among the panels in the paneBar control.
        /// By default SyncPanels property is set to True.
        /// </summary>
        public string SyncPanels
        {
            get { return "false"; }
        }

        public string DefaultAspx
        {
            get { return WebPath.VirtualAppPath + DefaultLogoutPage; }
        }

        public string LogoutAspx
        {
            get { return WebPath.VirtualAppPath + DefaultLogoutPage; }
        }

        public string UpdateLink
        {
            get
            {
                // The empty postback argument is swapped for client-side JavaScript that builds
                // "name|currentPage", the format split in OnLoad.
                return Page.ClientScript.GetPostBackEventReference(lnkUpdate, "").Replace("''", "name + \"|\" + currentPage");
            }
        }

        #region Event Handlers

        protected override void OnInit(EventArgs e)
        {
            lnkUpdate.Click += lnkUpdate_Click;

            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            STRadHelper.Setup(PB, Page);
            STRadHelper.Setup(RadWindowManager1, Page);

            LoadingLiteral.Text = "<img src=\"" + WebPath.VirtualAppPath + "App_Themes/" + Page.Theme + "/Images/Misc/loadingindicator.gif\" /> <span class=\"TopBarLoadingText\">" + GlobalString("@Loading") + "</span>";

            string newPage = Request.QueryString["redirecturl"];
            // Only a relative, same-site redirect target is honoured; anything else falls back to
            // the default start page for this user.
            if (newPage == null || !IsLocalUrl(newPage))
            {
                // A version rendering as "0.0" is treated as no database yet, so primary admins
                // are sent to database setup first.
                if (UserHelper.ManagementUser.IsPrimaryAdmin && DatabaseUpgrade.CurrentDBVersion.ToString(2) == "0.0")
                    newPage = WebPath.VirtualAppPath + DefaultEntryPageNoDB;
                else if (UserHelper.ManagementUser.IsSysAdmin && !UserHelper.ManagementUser.IsAgent)
                {
                    // Sysadmins who are not agents land on the global open-ticket list instead of
                    // their own.
                    newPage = WebPath.VirtualAppPath + "Tickets/frmTickets.aspx?mode=0&IsOpen=1&IsActive=1&IsDeleted=False&IsSpam=False&ctrl=mp_1&pagesrc=globaltickets";
                }
                else
                { 
                    // The user ID is an int, so concatenating it into the query string needs no
                    // encoding.
                    newPage = WebPath.VirtualAppPath + "Tickets/frmTickets.aspx?mode=0&UserID=" + UserHelper.ManagementUser.UserID + "&IsOpen=1&IsActive=1&IsDeleted=False&IsSpam=False&ctrl=wp_1&pagesrc=mytickets";
                }
            }

            PaneFrame.ContentUrl = newPage;
            base.OnPreRender(e);
        }

        /// <summary>
        /// Determines whether the url points to a page within this site (no scheme and no host).
        /// </summary>
        internal static bool IsLocalUrl(string url)
        {
            // Control characters such as tab or newline are rejected outright because browsers may
            // strip them and turn the text into a different URL.
            foreach (char c in url)
            {
                if (char.IsControl(c))
                    return false;
            }

            string trimmed = url.Trim();
            // Protocol-relative forms ("//host", "/\host", "\host") would point off-site even
            // without a scheme, so they are rejected.
            if (trimmed.StartsWith("//") || trimmed.StartsWith("/\\") || trimmed.StartsWith("\\"))
                return false;

            int colon = trimmed.IndexOf(':');
            if (colon >= 0)
            {
                int delimiter = trimmed.IndexOfAny(new[] { '/', '?', '#' });
                // A colon before any '/', '?' or '#' marks a scheme such as "javascript:" or
                // "http:"; a colon later, as in "a/b?x=c:d", is allowed.
                if (delimiter < 0 || colon < delimiter)
                    return false;
            }

            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            // RadScreen Alert Popup
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "DoAlertsPopup", string.Format("function DoAlertsPopup() {{ GenericPopup('{0}', 'AlertsPopup', 'width=600,height=400,resizable=no,scrollbars=no,status=no,toolbar=no'); }}", WebPath.VirtualAppPath + "Alerts/frmAlertPopup.aspx?auto=true"), true);

            // RadScreen Status Popup
            string status = string.Format("ShowGenericRadWindow('{0}', 400, 510, null);", WebPath.VirtualAppPath + "UserControls/Popups/frmAgentStatus.aspx");
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "DoStatusPopup", "function DoStatusPopup() { " + status + " }", true);

            // Open popup window for Alerts and/or Agent status management on load
            bool firstLoad = true;
            // Missing session value means this is the first load; after it the flag is stored as
            // false so popups open once per session.
            if (Session["RootFirstLoad"] != null)
                firstLoad = (bool)Session["RootFirstLoad"];

            if (firstLoad)
            {
                // Open popup window for Agent Status management on load
                if (UserHelper.ManagementUser.IsAgent && UserSettingEntity.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AgentStatusOnLogin, true) && UserInGroupCache.GetByUserID(UserHelper.ManagementUser.UserID).Count > 0)
                {
                    string statusString = "var StatusPopupOnLoad = true; \r\n";
                    Page.ClientScript.RegisterClientScriptBlock(GetType(), "DoPopupStatus", statusString, true);
                }

                // No more first loads
                Session["RootFirstLoad"] = false;
            }

            if (Request.Form["__EVENTTARGET"] == lnkUpdate.UniqueID)  // Check the default button control name for the control that the back/forward events activates
            {
                // The argument is "section|page"; rejoining from index 1 keeps any '|' that
                // appears inside the page part, e.g. "Tickets|a|b" gives page "a|b".
                string[] args = Request.Form["__EVENTARGUMENT"].Split('|'); // Get the argument from the event
                string sectionName = args[0];
                string page = string.Join("|", args, 1, args.Length - 1);
                currentPage = page;
                NavigationSection.SetCurrentSection(Session, sectionName);
            }
            else
            {
                // Check for a section headername in the querystring.  Assume it overrides.
                string navSection = Request.QueryString["section"];

                // As a secondary alternative, pull the value from a cookie
                if (string.IsNullOrEmpty(navSection))
                    navSection = CookieParser.GetCookieHashValue(Request, "TopBarSection");

                if (!string.IsNullOrEmpty(navSection))
                {
                    NavigationSection.SetCurrentSection(Session, navSection);
                }
            }

            // The sidebar is built after the current section is set, since it reads that section
            // from the session.
            CreateSidebar();

            // -=[ Setup the HTML and LINK/STYLE/META/TITLE tags]
            //
            //  Load the common CSS style block that matches the
            //  settings for the currently logged in user
            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");

            // Parse the tree toggle to see if we've stored any folders as "closed"
            CookieParser.ParseTreeToggle(Request, Session);

            //-= [Connect Current Page To WebServices] =-
            ScriptManager1.Services.Add(new ServiceReference("~/Services/svcLocal.asmx"));

            //-= [Load the HeaderActions control] =-
            HA.UserName = UserHelper.ManagementUser.UserData.DisplayName;
            HA.PortalURL = WebPath.VirtualAppPath;
            HA.ShowPortalLink = true;
            HA.ShowAlerts = true;
            HA.ShowAFKToggle = UserHelper.ManagementUser.IsAgent;
            HA.ShowAgentStatus = UserHelper.ManagementUser.IsAgent;

            if (UserHelper.ManagementUser.IsAgent)
            {
                HA.IsAFK = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AFK, false);
            }

            // Set all urls
            string alertsscript = string.Format("GenericPopup('{0}', 'AlertsPopup', 'width=600,height=400,resizable=no,scrollbars=no,status=no,toolbar=no');", WebPath.VirtualAppPath + "Alerts/frmAlertPopup.aspx");
            HA.AlertsURL = "javascript:" + alertsscript;
            HA.AFKUrl = "javascript:ToggleAFK();";
            HA.AgentStatusURL = "javascript:DoStatusPopup();";

            //-= [Scripting] =-
            // Determine if we need to load up the chat scripting, and if so do it now
            if (CustomPage.HasEnterpriseFunctionality &&
                UserHelper.ManagementUser.IsLocalAgent &&
                !IsPostBack)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "EnablePortalTrackingScript",
                    TrackScriptFactory.GenerateScript(string.Empty, true, Request.IsSecureConnection), false);
            }

            RadHelper.SetupInternal(Split2, Page as CustomPage);

            RadHelper.ReadCookiedValues(LP, "RootLP", Request);

            //Register functions for rad window popups
            CreateRadWindowFuncs();
            // Reminders are checked only on the initial GET so postbacks do not reopen the alerts
            // popup.
            if (!IsPostBack)
            {
                PopupReminders();
            }

            base.OnLoad(e);
        }

        private void PopupReminders()
        {
            if (!UserHelper.ManagementUser.IsLocalAgent)
                return;
            bool showReminders = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AutoPopupReminders, true);
            if (!showReminders)
                return;
            int numReminders;
            // Sysadmins also count system reminders.
            if (UserHelper.ManagementUser.IsSysAdmin)
                numReminders = EventReminderCountCache.GetReminderCountForUserIncludeSystem(UserHelper.ManagementUser.UserID);
            else
                numReminders = EventReminderCountCache.GetReminderCountForUser(UserHelper.ManagementUser.UserID);
            if (numReminders > 0)
                ShowAlertsPopup();
        }

        /// <summary>
        /// Open popup window for Alerts management on load
        /// </summary>
        private void ShowAlertsPopup()
        {
            string popupString = "var AlertsPopupOnLoad = true; \r\n";
            ScriptManager.RegisterStartupScript(Page, GetType(), "popupAlerts", popupString, true);
        }

        protected void CreateRadWindowFuncs()
        {
            // The inserted text closes and reopens the JavaScript string so HelpID is escaped in
            // the browser at call time.
            string helpUrl = string.Format(DefaultHelpPage, "' + escape(HelpID) + '"); //This part is an inline javascript escape call
            Page.ClientScript.RegisterClientScriptBlock(GetType(),
                                            "helpwindowcode",
                                            string.Format(
                                            @"
                function ShowHelpRadWindow()
                {{
                    ShowGenericRadWindow('{0}{1}', 220, 350, null);
                }}
                function ShowLogoutRadWindow()
			    {{
                    if (ShowLogoutWindow)
                        ShowGenericRadWindow('{0}UserControls/Popups/frmLogout.aspx', 280, 350, null);
                    else
                        location.href = '{0}UserControls/Popups/frmLogout.aspx';
			    }}",
                            WebPath.VirtualAppPath,
                            helpUrl),
                            true);
        }

        #endregion

        #region Sidebar Management

        /// <summary>
        /// Builds the sidebar based on several pieces of information
        /// (1) The current section within the left sidepanel
        /// (2) Any paneltemplates within the session
        /// (3) Any items in panelbars stored in cookies
        /// </summary>
        public void CreateSidebar()
        {
            NavigationSection section = NavigationSection.GetCurrentSection(Session);

            List<string> sidebarItems = new List<string>();
            foreach (string item in section.PanelBarTemplates)
            {
                // -=[ Do not show the news panel if the user does not have permissions to the news ]
                if (item.EqualsInvariant("UserNewsPanel.ascx") && !UserHelper.ManagementUser.HasPermission(BridaNix.Data.Enums.RolePermissionsArea.NewsItems,
                                                                                                      BridaNix.Data.Enums.RolePageActionPermissionTypes.NewsItem_View))
                    continue;

                // -=[ Do not show KB panels if the user does not have permission to them ]
                if (item.EqualsInvariant("KBPanel.ascx") && !UserHelper.ManagementUser.HasAnyKbPermissions())
                    continue;

                // -=[ Only sysadmins should see the surveys panel ]
                if (item.EqualsInvariant("SurveyPanel.ascx") && !UserHelper.ManagementUser.IsSysAdmin)
                    continue;

                // -=[ Check the user's setting for showing who is online ]
                if ((item.EqualsInvariant("WhosOn.ascx") || item.EqualsInvariant("ManageWhosOn.ascx")) && !UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableWhosOnlineView, true))
                    continue;

                // -=[ Make sure the user is an enterprise edition if they are trying to see the ViewQueue control ]
                if ((item.EqualsInvariant("AgentChats.ascx") || item.EqualsInvariant("ManageAgentChats.ascx")) && (!UserHelper.ManagementUser.IsLocalAgent || !CustomPage.HasEnterpriseFunctionality))
                    continue;

                sidebarItems.Add(item);
            }

            // If every template is filtered out, the section navigator is shown so the bar is
            // never empty.
            if (sidebarItems.Count == 0)
                sidebarItems.Add("SectionNavigator.ascx"); // default to navigator

            foreach (string item in sidebarItems)
            {
                if (item.EqualsInvariant("sectionnavigator.ascx"))
                {
                    RadHelper.AddPanelTemplate(PB, Page, "~/UserControls/PanelBarTemplates/SectionNavigator.ascx", ResourceManager.GetGlobalResourceString(section.LanguageEntry), "SNav", currentPage);
                }
                else
                {
                    RadHelper.AddPanelTemplate(PB, Page, "~/UserControls/PanelBarTemplates/" + item, ResourceManager.GetGlobalResourceString(item), item, currentPage);
                }
            }

            string ckPanel = CookieParser.GetCookieHashValue(Request, "Panel_" + section.SectionName);
            bool foundpanel = false;
            // Only the panel saved in the cookie for this section stays expanded; all others are
            // collapsed first.
            foreach (Telerik.Web.UI.RadPanelItem item in PB.Items)
            {
                item.Expanded = false;
                if (item.Value == ckPanel)
                {
                    item.Expanded = true;
                    foundpanel = true;
                }
            }

            // Without a saved match the first panel opens; PB always has at least one item because
            // of the default added above.
            if (!foundpanel)
                PB.Items[0].Expanded = true;

        }

        #endregion

        public void EnablePageMethods()
        {
            ScriptManager1.EnablePageMethods = true;
        }

        private void lnkUpdate_Click(object sender, EventArgs e)
        {
            Page.Title = Request.Form["ctl00$PageTitle"];
        }

    }
}
