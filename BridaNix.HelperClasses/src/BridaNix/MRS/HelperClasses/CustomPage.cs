/*
 * Serves as a shared base for web pages. In OnPreInit it picks a skin theme and master page. In
 * OnInit it sets caching headers and the title. In OnLoad it checks page roles and database and
 * setup state, then walks the control tree to give skin image paths and setup calls to known
 * controls. Pages also get helpers for query values, posted values, success or failure tip markup,
 * redirects, and resource strings looked up under a prefix taken from their code-behind type.
 * Per-page flags such as the tab strip break, grid footer and internal title live in ViewState so
 * they survive post-backs, while the chosen theme lives in Session.
 */
namespace BridaNix.MRS.HelperClasses
{
    using BridaNix.Data;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Web;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;

    /// <summary>
    /// Builds on EvbeDex.Web.CustomPageBase, whose ResultSuccess, ResultFailure, Theme and
    /// AddHeadItem members the code below reads and sets.
    /// </summary>
    public class CustomPage : EvbeDex.Web.CustomPageBase
    {
        /// <summary>
        /// Read in OnInit, so a page must set it to false before OnInit runs to get the no-cache
        /// headers.
        /// </summary>
        public bool AllowCaching = true;
        public bool AjaxCallback;
        public Dictionary<string, string> AltHeaderLabels = new Dictionary<string, string>();
        /// <summary>
        /// Filled by GetDynamicControlValue through its ref parameter, so the master-page lookup
        /// for the placeholder happens once per page instance.
        /// </summary>
        private ContentPlaceHolder cph;
        /// <summary>
        /// ID of the ContentPlaceHolder searched for in the master page; static, so it is the same
        /// for every page.
        /// </summary>
        private static string contentPlaceHolderName_Page = "PH";
        /// <summary>
        /// Holds a resource key rather than display text; ApplicationFriendlyName passes it through
        /// the global resource lookup on each read.
        /// </summary>
        protected static string _ApplicationFriendlyName = string.Empty;
        public bool DontOptimize;
        private string footerContent = "";
        public Dictionary<string, string> HeaderLabels = new Dictionary<string, string>();
        /// <summary>
        /// Null means not yet computed; HelpPageID fills it from the request path on first read.
        /// </summary>
        private string _helpPageID;
        /// <summary>
        /// Filled on the first read of ApplicationVersion and then shared by all requests in the
        /// application.
        /// </summary>
        private static Version _applicationVersion;
        public PopupType PopupStyle = PopupType.NoneBlueButtonBar;
        public List<object> RadControlsToFixUp = new List<object>();
        public bool NotAPreview;
        public bool ShowSearchRow;
        public bool ShowShareInfo;
        /// <summary>
        /// An empty value means AutoFocusScript yields nothing and OnLoad registers no focus
        /// script.
        /// </summary>
        private string _AutoFocusControl = string.Empty;

        public CustomPage()
        {
            base.EnableEventValidation = false;
        }

        public int DefaultPageSize
        {
            get
            {
                // Reads the current management user's rows-per-page setting, with 14 as the
                // fallback. A stored value outside 1 to 1000 (0x3e8) also gives 14, so 0 or 5000
                // gives 14 while 50 gives 50.
                int intSetting = BridaNix.Data.Caching.UserSettingsCache.GetIntSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.RowsPerPage, 14);
                if ((intSetting >= 1) && (intSetting <= 0x3e8))
                {
                    return intSetting;
                }
                return 14;
            }
        }

        public static bool HasEnterpriseFunctionality
        {
            get
            {
                // True when any one of the three licensing flags is set.
                return (Licensing.IsEnterprise || Licensing.IsFreeVersion || Licensing.BetaMode);
            }
        }

        public string VR
        {
            get
            {
                return EvbeDex.Web.WebPath.VirtualAppPath;
            }
        }

        /// <summary>
        /// Builds one message div from the base result values, treating null as empty. Success
        /// wins, so when both are set only the success text shows, and when both are empty the
        /// result is an empty string. The icon path is the skin path plus the current Theme, which
        /// makes it follow the theme chosen in OnPreInit.
        /// </summary>
        public string TipText
        {
            get
            {
                object result = base.ResultSuccess;
                string successText = (result == null) ? string.Empty : ((string) result);
                result = base.ResultFailure;
                string failureText = (result == null) ? string.Empty : ((string) result);
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (successText.Length > 0)
                {
                    builder.AppendFormat("<div class=\"TipTextSuccess\"><img src=\"{1}\" alt=\"\"/ align=\"absmiddle\"> {0}</div>", successText, EvbeDex.Web.WebPath.VirtualSkinPath + base.Theme + "/Images/Icons/TipText/Success.png");
                }
                else if (failureText.Length > 0)
                {
                    builder.AppendFormat("<div class=\"TipTextFailure\"><img src=\"{1}\" alt=\"\"/ align=\"absmiddle\"> {0}</div>", failureText, EvbeDex.Web.WebPath.VirtualSkinPath + base.Theme + "/Images/Icons/TipText/Failure.png");
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Same choice between success and failure as TipText, but without the icon.
        /// </summary>
        public string TipTextNoImage
        {
            get
            {
                object result = base.ResultSuccess;
                string successText = (result == null) ? string.Empty : ((string) result);
                result = base.ResultFailure;
                string failureText = (result == null) ? string.Empty : ((string) result);
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (successText.Length > 0)
                {
                    builder.AppendFormat("<div class=\"TipTextSuccess\">{0}</div>", successText);
                }
                else if (failureText.Length > 0)
                {
                    builder.AppendFormat("<div class=\"TipTextFailure\">{0}</div>", failureText);
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Stored in ViewState so the value survives post-backs; false until a page sets it.
        /// </summary>
        public bool HideTabStripBreak
        {
            get
            {
                object storedValue = this.ViewState["_hTSB"];
                if (storedValue == null)
                {
                    return false;
                }
                return (bool) storedValue;
            }
            set
            {
                this.ViewState["_hTSB"] = value;
            }
        }

        public bool ShowGridFooter
        {
            get
            {
                object storedValue = this.ViewState["_sGF"];
                if (storedValue == null)
                {
                    return false;
                }
                return (bool) storedValue;
            }
            set
            {
                this.ViewState["_sGF"] = value;
            }
        }

        /// <summary>
        /// Returns the master page mapping for the current request, or an empty string when there
        /// is none. OnPreInit reads it twice and treats a value holding '*' as three '*'-separated
        /// parts.
        /// </summary>
        public string MasterPageMap
        {
            get
            {
                string masterPage = BridaNix.HelperClasses.Security.MasterPageMappings.GetMasterPage(base.Context);
                return masterPage ?? "";
            }
        }

        /// <summary>
        /// Always empty, so no style sheet theme applies and only the Theme set in OnPreInit styles
        /// the page.
        /// </summary>
        public override string StyleSheetTheme
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Returns null for anonymous requests or when there is no user or identity, so callers
        /// must handle null.
        /// </summary>
        public string LoggedInUsername()
        {
            if (((base.User != null) && (base.User.Identity != null)) && base.User.Identity.IsAuthenticated)
            {
                return base.User.Identity.Name;
            }
            return null;
        }

        /// <summary>
        /// Entry point for the control-tree walk, called from OnLoad. It visits each top-level
        /// control and lets the private overload recurse.
        /// </summary>
        public void DoEverything()
        {
            foreach (Control control in this.Controls)
            {
                this.DoEverything(control);
            }
        }

        /// <summary>
        /// Builds an ID from the request path: lower-cased, the virtual app path prefix stripped,
        /// and a trailing ".aspx" removed. With app path "/app/" and path "/App/Main/Page.aspx",
        /// this gives "main/page". The length checks keep a path equal to the prefix, or equal to
        /// ".aspx", from becoming empty.
        /// </summary>
        public virtual string GetPageID()
        {
            string currentExecutionFilePath = System.Web.HttpContext.Current.Request.FilePath.ToLower();
            if (currentExecutionFilePath.StartsWith(EvbeDex.Web.WebPath.VirtualAppPath.ToLower()) && (currentExecutionFilePath.Length > EvbeDex.Web.WebPath.VirtualAppPath.Length))
            {
                currentExecutionFilePath = currentExecutionFilePath.Substring(EvbeDex.Web.WebPath.VirtualAppPath.Length);
            }
            if (currentExecutionFilePath.EndsWith(".aspx") && (currentExecutionFilePath.Length > 5))
            {
                currentExecutionFilePath = currentExecutionFilePath.Substring(0, currentExecutionFilePath.Length - 5);
            }
            return currentExecutionFilePath;
        }

        /// <summary>
        /// Dispatches on the full runtime type name, so only exact types match and subclasses of
        /// these controls get no setup. A matched control gets skin image paths or an
        /// STRadHelper.Setup call. For pagers, tab strips, calendars, menus, tree views and spell
        /// checkers, descend is cleared, so their children are not visited. Every other control,
        /// matched or not, has its children walked recursively.
        /// </summary>
        private void DoEverything(Control control)
        {
            if (control == null)
            {
                return;
            }
            bool descend = true;
            string typeName = control.GetType().ToString();
            if (typeName != null)
            {
                switch (typeName)
                {
                    case "EvbeDex.Web.Controls.TokenTextBox":
                        ((EvbeDex.Web.Controls.TokenTextBox) control).NewTranslationImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/NewTicket.gif";
                        ((EvbeDex.Web.Controls.TokenTextBox) control).AddTranslatedImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/Translate2.gif";
                        break;

                    case "EvbeDex.HyperControls.TextSettingEx":
                        ((EvbeDex.HyperControls.TextSettingEx) control).NewTranslationImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/NewTicket.gif";
                        ((EvbeDex.HyperControls.TextSettingEx) control).AddTranslatedImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/Translate2.gif";
                        break;

                    case "EvbeDex.HyperControls.MultiLineTextSettingEx":
                        ((EvbeDex.HyperControls.MultiLineTextSettingEx) control).NewTranslationImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/NewTicket.gif";
                        ((EvbeDex.HyperControls.MultiLineTextSettingEx) control).AddTranslatedImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/Translate2.gif";
                        ((EvbeDex.HyperControls.MultiLineTextSettingEx) control).VariablesImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/html.gif";
                        break;

                    case "EvbeDex.HyperControls.HyperPager":
                        // The pager is passed to HyperHelper.Setup before its image folder is set,
                        // so the folder set here is the one left on the control.
                        EvbeDex.Web.HyperHelper.Setup(control as EvbeDex.HyperControls.HyperPager);
                        ((EvbeDex.HyperControls.HyperPager) control).PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Pager/";
                        descend = false;
                        break;

                    case "Telerik.Web.UI.RadTabStrip":
                    case "Telerik.WebControls.RadTabStrip":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadTabStrip, (control as RadTabStrip).MultiPage, base.Page);
                        descend = false;
                        break;

                    case "Telerik.Web.UI.RadCalendar":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadCalendar, base.Page);
                        descend = false;
                        break;

                    case "Telerik.Web.UI.RadMenu":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadMenu, base.Page);
                        descend = false;
                        break;

                    case "Telerik.Web.UI.RadPanelBar":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadPanelBar, base.Page);
                        break;

                    case "Telerik.Web.UI.RadTreeView":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadTreeView, base.Page);
                        descend = false;
                        break;

                    case "Telerik.Web.UI.RadSplitter":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadSplitter, base.Page);
                        break;

                    case "Telerik.Web.UI.RadWindowManager":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadWindowManager, base.Page);
                        break;

                    case "Telerik.Web.UI.RadSpell":
                        descend = false;
                        break;

                    case "Telerik.Web.UI.RadTimePicker":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadTimePicker, (Page) this);
                        break;

                    case "Telerik.Web.UI.RadDateTimePicker":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadDateTimePicker, (Page) this);
                        break;

                    case "Telerik.Web.UI.RadDatePicker":
                        BridaNix.HelperClasses.STRadHelper.Setup(control as RadDatePicker, (Page) this);
                        break;
                }
            }
            // Recursion goes as deep as the control tree, one call per visited control.
            if (descend)
            {
                foreach (Control child in control.Controls)
                {
                    this.DoEverything(child);
                }
            }
        }

        /// <summary>
        /// Reads name through Request's indexer, which looks across the query string, form, cookies
        /// and server variables. A missing or non-numeric value gives 0 because TryParse leaves 0
        /// on failure. So "12" gives 12, while "abc" and an overflowing "99999999999" both give 0.
        /// </summary>
        public int GetQueryInt(string name)
        {
            int result = 0;
            int.TryParse(base.Request[name], out result);
            return result;
        }

        /// <summary>
        /// Returns Guid.Empty for a missing, empty or malformed value. Any exception from the Guid
        /// constructor is swallowed.
        /// </summary>
        public Guid GetQueryGuid(string name)
        {
            string queryValue = base.Request[name];
            if (string.IsNullOrEmpty(queryValue))
            {
                return Guid.Empty;
            }
            try
            {
                return new Guid(queryValue);
            }
            catch
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Reads a posted value for a control created at run time under the master page's
        /// placeholder. The form key is the placeholder's UniqueID and the control name joined by
        /// '$'; a UniqueID of "ctl00$PH" and name "txt" gives "ctl00$PH$txt". The ref parameter
        /// caches the placeholder for later calls. A page with no such placeholder throws, and the
        /// page must have a master page.
        /// </summary>
        public static string GetDynamicControlValue(Page page, string controlName, ref ContentPlaceHolder cph)
        {
            if (cph == null)
            {
                cph = (ContentPlaceHolder)page.Master.FindControl(contentPlaceHolderName_Page);
                if (cph == null)
                {
                    throw new Exception(string.Format("Content place holder \"{0}\" does not exist", contentPlaceHolderName_Page));
                }
            }
            string name = string.Format("{0}${1}", cph.UniqueID, controlName);
            return page.Request[name];
        }

        /// <summary>
        /// Passes the instance field by ref, so later calls on this page reuse the placeholder
        /// found by the first one.
        /// </summary>
        public string GetDynamicControlValue(string controlName)
        {
            return GetDynamicControlValue(this.Page, controlName, ref this.cph);
        }

        /// <summary>
        /// The theme can only be set in PreInit, which is why skin selection happens here. A
        /// changeskin query value is stored in Session first and so wins. Otherwise the session
        /// theme is used, else the user's selected skin, with "Horizon" if reading that throws.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            if (base.Request.QueryString["changeskin"] != null)
            {
                base.Session["Theme"] = base.Request.QueryString["changeskin"];
            }
            if (base.Session["Theme"] != null)
            {
                base.Theme = (string) base.Session["Theme"];
            }
            else
            {
                try
                {
                    base.Theme = this.GetTheme();
                }
                catch
                {
                    base.Theme = "Horizon";
                }
            }
            // Runs after every branch, so a session or changeskin value that names no skin folder
            // still falls back to "Horizon".
            if (!this.ThemeExists())
            {
                base.Theme = "Horizon";
            }
            // The master page is rebuilt under MasterPages/<theme>/ only for pages that already
            // declare a master page file.
            if ((base.MasterPageFile != null) && (base.MasterPageFile.Length > 0))
            {
                // A mapping like "a*b*c" splits into three parts and the file taken is the part at
                // index 1, "b". A mapping holding '*' but not splitting into exactly three parts
                // leaves MasterPageFile as declared.
                if (this.MasterPageMap.Contains("*"))
                {
                    string[] mapParts = this.MasterPageMap.Split(new char[] { '*' });
                    if (mapParts.Length == 3)
                    {
                        int index = 1;
                        string firstPart = mapParts[0];
                        if (firstPart != null)
                        {
                            if (firstPart == "previewpaneoption")
                            {
                                index = 1;
                            }
                        }
                        base.MasterPageFile = EvbeDex.Web.WebPath.VirtualAppPath + "/MasterPages/" + base.Theme + "/" + mapParts[index];
                    }
                }
                else
                {
                    base.MasterPageFile = EvbeDex.Web.WebPath.VirtualAppPath + "/MasterPages/" + base.Theme + "/" + this.MasterPageMap;
                }
            }
            base.OnPreInit(e);
        }

        /// <summary>
        /// Compares the current Theme, ignoring case, with the text after the last backslash of
        /// each folder under the physical skin path. Returns false when Theme is null. Since
        /// OnPreInit calls it, each page request lists the skin folders.
        /// </summary>
        private bool ThemeExists()
        {
            string[] directories = System.IO.Directory.GetDirectories(EvbeDex.Web.WebPath.PhysicalSkinPath);
            foreach (string directory in directories)
            {
                int lastBackslash = directory.LastIndexOf(@"\");
                string folderName = directory.Substring(lastBackslash + 1);
                if ((base.Theme != null) && (base.Theme.ToLower() == folderName.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        private string GetTheme()
        {
            return UserHelper.SelectedSkin;
        }

        /// <summary>
        /// The no-cache branch sets both the Response cache properties and raw headers, including
        /// an absolute expiry one day in the past. The title comes from the page's "TITLE"
        /// resource, and OnLoad later extends it through HTMLTitle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            if (!this.AllowCaching)
            {
                base.Response.ExpiresAbsolute = DateTime.UtcNow.AddDays(-1d);
                base.Response.Expires = 0;
                base.Response.CacheControl = "no-cache";
                base.Response.AppendHeader("Pragma", "no-cache");
                base.Response.AppendHeader("Cache-Control", "no-store");
                base.Response.AppendHeader("Expires", "-1");
            }
            base.Title = this.PageString("TITLE");
            this.ApplySkin();
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // A role list that is neither empty nor "*" requires the user to be the primary admin
            // or in any one of the comma-separated roles; otherwise the user is sent to the login
            // page.
            string rolesForPage = BridaNix.HelperClasses.Security.PagePermissions.GetRolesForPage(base.Context);
            if ((!string.IsNullOrEmpty(rolesForPage) && (rolesForPage != "*")) && !UserHelper.GetCurrentUser(base.Context).IsPrimaryAdmin)
            {
                bool isInRole = false;
                foreach (string role in rolesForPage.Split(new char[] { ',' }))
                {
                    if (UserHelper.GetCurrentUser(base.Context).IsInRole(role))
                    {
                        isInRole = true;
                    }
                }
                if (!isInRole)
                {
                    this.SmarterRedirect("~/Login.aspx");
                }
            }
            // With a database string set and no pending upgrade, local agents get their web
            // session pinged and queued for hit tracking, and an unfinished setup wizard redirects
            // there. Otherwise the database wizard is the target. Through SmarterRedirect these
            // redirects end the response unless the request is already on the target or a login
            // page.
            if (!BridaNix.Data.DatabaseUpgrade.NeedsUpgrade && !string.IsNullOrEmpty(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING))
            {
                if (UserHelper.GetCurrentUser(base.Context).IsLocalAgent)
                {
                    // The returned session ID is stored back on UserHelper, so the next request
                    // pings the same web session record.
                    UserHelper.UserWebSessionID = UserWebSessionEntity.Ping(UserHelper.GetCurrentUser(base.Context).UserID, UserHelper.UserWebSessionID, System.Web.HttpContext.Current.Session.SessionID);
                    BridaNix.HelperClasses.Tracking.UserWebSessionHitQueue.Set(UserHelper.UserWebSessionID);
                }
                if (GlobalSettings.Settings.DB_WizardVersionCompleted < 1)
                {
                    this.SmarterRedirect("~/Settings/frmSetupWizard.aspx");
                }
            }
            else
            {
                this.SmarterRedirect("~/Settings/frmDatabaseWizard.aspx");
            }
            // Cleared before the base OnLoad raises the page's Load handlers, so TipText shows
            // only messages set later in this request.
            base.ResultFailure = string.Empty;
            base.ResultSuccess = string.Empty;
            this.DoEverything();
            base.OnLoad(e);
            // Set after base.OnLoad so that a Title changed by the page's Load handler is
            // included.
            base.Page.Title = this.HTMLTitle;
            // Registered here, so a page must set AutoFocusControl before this point, such as in
            // its Load handler.
            if (this.AutoFocusScript.Length > 0)
            {
                base.Page.ClientScript.RegisterClientScriptBlock(base.GetType(), "AutoFocus", this.AutoFocusScript);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        /// <summary>
        /// Does nothing when the current path already holds the target or any "Login.aspx". This
        /// stops the wizard and login pages from redirecting to themselves.
        /// </summary>
        public void SmarterRedirect(string url)
        {
            string currentPath = base.Request.Url.AbsolutePath;
            // Matching is done on substrings of the path with "~/" removed, so
            // "~/Settings/frmSetupWizard.aspx" is skipped on any path containing
            // "Settings/frmSetupWizard.aspx".
            if (currentPath.ContainsInvariant(url.Replace("~/", "")) || currentPath.ContainsInvariant("Login.aspx"))
            {
                return;
            }
            base.Response.Redirect(url);
            base.Response.End();
        }

        /// <summary>
        /// Reads the control ID that the client post-back script stores in the __EVENTTARGET form
        /// field; null when the post-back did not come that way.
        /// </summary>
        protected string GetPostBackControlName(Page sender)
        {
            return sender.Request.Form["__EVENTTARGET"];
        }

        /// <summary>
        /// Redirects to the same raw URL, turning a post-back into a fresh GET and ending the
        /// response.
        /// </summary>
        protected void RefreshPage()
        {
            base.Response.Redirect(base.Request.RawUrl, true);
        }

        /// <summary>
        /// Adds the tags through the base head-item list, apart from any HTTP headers OnInit sets.
        /// </summary>
        public void AddNoCacheHeadItems()
        {
            base.AddHeadItem("<meta http-equiv=\"cache-control\" content=\"no-cache\">");
            base.AddHeadItem("<meta http-equiv=\"pragma\" content=\"no-cache\">");
        }

        /// <summary>
        /// Emits a startup script instead of a server redirect, so that a page inside frames also
        /// moves its parent and grandparent windows. Management mode targets Root.aspx and Portal
        /// mode Default.aspx, both under the virtual app path.
        /// </summary>
        public void RedirectToLoginPage(RedirectType redirectMode)
        {
            string loginUrl = string.Format("{0}Root.aspx", EvbeDex.Web.WebPath.VirtualAppPath);
            if (redirectMode == RedirectType.Portal)
            {
                loginUrl = string.Format("{0}Default.aspx", EvbeDex.Web.WebPath.VirtualAppPath);
            }
            string script = string.Format("location.href = \"{0}\"; if (parent != null) {{ parent.location.href = \"{0}\"; }} if (parent.parent != null) {{ parent.parent.location.href = \"{0}\"; }}", loginUrl);
            base.ClientScript.RegisterStartupScript(base.GetType(), "Redirect", script, true);
        }

        /// <summary>
        /// Applies the user's skin, then picks a landing page; user must not be null. In management
        /// mode a database administrator goes to the setup wizard while its completed version is
        /// below 1, and everyone else goes to Root.aspx. In portal mode a user with no email and
        /// none of the agent, system administrator, database administrator or management roles goes
        /// to My Settings with fromLogin=true; all others go to Main/Default.aspx.
        /// </summary>
        public void RedirectFromLoginPage(RedirectType redirectMode, UserEntity user)
        {
            UserHelper.ApplySkin(user.UserID);
            if (redirectMode == RedirectType.Management)
            {
                if (BridaNix.Data.Caching.UserInRoleCache.IsUserInRole(user.UserID, BridaNix.Data.RoleEntity.Role_DatabaseAdministrator))
                {
                    if (GlobalSettings.Settings.DB_WizardVersionCompleted < 1)
                    {
                        base.Response.Redirect("~/Settings/frmSetupWizard.aspx");
                    }
                    else
                    {
                        base.Response.Redirect("~/Root.aspx");
                    }
                }
                else
                {
                    base.Response.Redirect("~/Root.aspx");
                }
            }
            else
            {
                bool isStaff = BridaNix.Data.Caching.UserInRoleCache.IsUserInRole(user.UserID, BridaNix.Data.RoleEntity.Role_Agent) || BridaNix.Data.Caching.UserInRoleCache.IsUserInRole(user.UserID, BridaNix.Data.RoleEntity.Role_SystemAdministrator) || BridaNix.Data.Caching.UserInRoleCache.IsUserInRole(user.UserID, BridaNix.Data.RoleEntity.Role_DatabaseAdministrator) || BridaNix.Data.Caching.UserInRoleCache.IsUserInRole(user.UserID, BridaNix.Data.RoleEntity.Role_Management);
                if (string.IsNullOrEmpty(user.Email) && !isStaff)
                {
                    base.Response.Redirect("~/Main/frmMySettings.aspx?fromLogin=true");
                }
                else
                {
                    base.Response.Redirect("~/Main/Default.aspx");
                }
            }
        }

        /// <summary>
        /// Computed on first read with the same path rule as GetPageID, but lower-cased with the
        /// invariant culture, and kept for the page instance. Setting null clears the stored value
        /// so the next read recomputes it from the path; other values are trimmed.
        /// </summary>
        public string HelpPageID
        {
            get
            {
                if (this._helpPageID == null)
                {
                    string currentExecutionFilePath = System.Web.HttpContext.Current.Request.FilePath.ToLowerInvariant();
                    string toLowerInvariant = EvbeDex.Web.WebPath.VirtualAppPath.ToLowerInvariant();
                    if (currentExecutionFilePath.StartsWith(toLowerInvariant) && (currentExecutionFilePath.Length > toLowerInvariant.Length))
                    {
                        currentExecutionFilePath = currentExecutionFilePath.Substring(toLowerInvariant.Length);
                    }
                    if (currentExecutionFilePath.EndsWith(".aspx") && (currentExecutionFilePath.Length > 5))
                    {
                        currentExecutionFilePath = currentExecutionFilePath.Substring(0, currentExecutionFilePath.Length - 5);
                    }
                    this._helpPageID = currentExecutionFilePath;
                }
                return this._helpPageID;
            }
            set
            {
                if (value == null)
                {
                    this._helpPageID = value;
                }
                else
                {
                    this._helpPageID = value.Trim();
                }
            }
        }

        public Size GLOBALDATA_ReportChartSize
        {
            get
            {
                // 450 by 170 (0xaa) pixels.
                return new Size(450, 0xaa);
            }
        }

        /// <summary>
        /// The getter treats the stored value as a resource key and returns its global resource
        /// lookup. The setter is static, so it changes the key for every page.
        /// </summary>
        public static string ApplicationFriendlyName
        {
            get
            {
                return EvbeDex.Common.ResourceManager.GetGlobalResourceString(_ApplicationFriendlyName);
            }
            set
            {
                _ApplicationFriendlyName = value;
            }
        }

        public static string ApplicationNameShort
        {
            get
            {
                return EvbeDex.Common.ResourceManager.GetGlobalResourceString("@BridaNix");
            }
        }

        /// <summary>
        /// Looks up ApplicationFriendlyName, which is already a resource lookup, so the stored key
        /// is resolved twice.
        /// </summary>
        public static string ApplicationNameLong
        {
            get
            {
                return EvbeDex.Common.ResourceManager.GetGlobalResourceString(ApplicationFriendlyName);
            }
        }

        /// <summary>
        /// Initialised on first read without locking, then reused.
        /// </summary>
        public static Version ApplicationVersion
        {
            get
            {
                if (_applicationVersion == null)
                {
                    _applicationVersion = EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion;
                }
                return _applicationVersion;
            }
        }

        /// <summary>
        /// Appends the translated name of the current brand to the page Title. When there is no
        /// brand or the translation is empty, the product name and two-part version are used
        /// instead. Any exception in the brand or translation lookup falls to the catch, which
        /// builds the same product text.
        /// </summary>
        public override string HTMLTitle
        {
            get
            {
                try
                {
                    BridaNix.Data.BrandEntity brandFromContext = BridaNix.Data.Caching.BrandCache.GetCurrentBrandFromContext(base.Context);
                    string translation = (brandFromContext != null) ? BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(brandFromContext.BrandName) : string.Empty;
                    if (string.IsNullOrEmpty(translation))
                    {
                        // Example: version 15.3.6801 shown with two parts gives "BridaNix
                        // 15.3" when the resource maps to that name.
                        translation = string.Format("{0} {1}", ApplicationNameShort, ApplicationVersion.ToString(2));
                    }
                    return string.Format("{0} - {1}", base.Title, translation);
                }
                catch
                {
                    string productName = string.Format("{0} {1}", ApplicationNameShort, ApplicationVersion.ToString(2));
                    return string.Format("{0} - {1}", base.Title, productName);
                }
            }
        }

        public string ServerTime
        {
            get
            {
                // Current UTC time in the current culture's full date and time pattern, with no
                // time zone shown.
                return DateTime.UtcNow.ToString("F");
            }
        }

        /// <summary>
        /// Stored in ViewState and read back as an empty string until set.
        /// </summary>
        public string InternalTitle
        {
            get
            {
                object storedValue = this.ViewState["___InternalTitle"];
                if (storedValue != null)
                {
                    return (string) storedValue;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["___InternalTitle"] = value;
            }
        }

        public string FooterContent
        {
            get
            {
                return this.footerContent;
            }
            set
            {
                this.footerContent = value;
            }
        }

        public string GlobalString(string ID)
        {
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(ID);
        }

        /// <summary>
        /// Uses the key prefix built from the page's code-behind type; see GetPageResourceString.
        /// </summary>
        public string PageString(string ID)
        {
            return this.GetPageResourceString(ID);
        }

        public string GlobalStringNoReplaceIfNotPresent(string ID)
        {
            return EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ID);
        }

        /// <summary>
        /// The resource prefix is the name of the base type, since ASP.NET makes a subclass of each
        /// code-behind. "BridaNix.MRS." is cut off, so "BridaNix.MRS.Main.frmX" gives
        /// "Main.frmX_ID".
        /// </summary>
        public string PageStringNoReplaceIfNotPresent(string ID)
        {
            string prefix = "BridaNix.MRS.";
            string name = base.GetType().BaseType.ToString();
            if (name.StartsWith(prefix))
            {
                name = name.Substring(prefix.Length);
            }
            return EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(name + "_" + ID, name + "_");
        }

        /// <summary>
        /// Same key rule as PageStringNoReplaceIfNotPresent, but through the lookup that replaces
        /// missing values. For example, ID "TITLE" on Main.frmX looks up "Main.frmX_TITLE", with
        /// "Main.frmX_" also passed to the resource manager.
        /// </summary>
        protected string GetPageResourceString(string ID)
        {
            string prefix = "BridaNix.MRS.";
            string name = base.GetType().BaseType.ToString();
            if (name.StartsWith(prefix))
            {
                name = name.Substring(prefix.Length);
            }
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(name + "_" + ID, name + "_");
        }

        protected void ApplySkin()
        {
        }

        /// <summary>
        /// Depth-first search that checks each control before its children and returns the first
        /// HtmlForm found; null when the tree has none.
        /// </summary>
        private HtmlForm GetFormControlRecursive(ControlCollection coll)
        {
            foreach (Control control in coll)
            {
                if (control is HtmlForm)
                {
                    return (HtmlForm) control;
                }
                HtmlForm formControlRecursive = this.GetFormControlRecursive(control.Controls);
                if (formControlRecursive != null)
                {
                    return formControlRecursive;
                }
            }
            return null;
        }

        public string AutoFocusControl
        {
            get
            {
                return this._AutoFocusControl;
            }
            set
            {
                this._AutoFocusControl = value;
            }
        }

        /// <summary>
        /// Builds a script block that focuses the element with the stored ID on window load, so the
        /// ID must be the client-side ID. Assigning window.onload replaces any handler set earlier
        /// the same way.
        /// </summary>
        public string AutoFocusScript
        {
            get
            {
                if (this.AutoFocusControl.Length > 0)
                {
                    return string.Format("<script language=\"javascript\">window.onload = function() {{ document.getElementById('{0}').focus(); }} </script>", this._AutoFocusControl);
                }
                return string.Empty;
            }
        }

        public void SetListValue(DropDownList ddl, string val)
        {
            this.SetListValue(ddl, val, "");
        }

        /// <summary>
        /// Tries val, then val2 if val is rejected, since assigning SelectedValue with a value not
        /// in the list throws. If both fail, or val2 does not pass HasValue, the selection stays as
        /// it was.
        /// </summary>
        public void SetListValue(DropDownList ddl, string val, string val2)
        {
            try
            {
                ddl.SelectedValue = val;
            }
            catch
            {
                if (val2.HasValue())
                {
                    try
                    {
                        ddl.SelectedValue = val2;
                    }
                    catch
                    {
                    }
                }
            }
        }

        public enum PopupType
        {
            None,
            NoneBlueButtonBar,
            Confirmation,
            DataEntry,
            Information,
            Warning,
            // Styles that pages choose and the popup master shows with its plain content class.
            AutoScroll, BridaNixSurveys, CloseWindowOnly, ComboOptionOK, ConfirmPopup, ConfirmSimple, Dialog, DiscludeButtons,
            DontResize, Fixed, H2cPopup, IFRAME, JavaScript, JustTheText, Large, Medium, MiddleTemplate,
            NoTabStripLeftMargin, Normal, Overflow, Partial, Popup, Public, RadWindow, Remote, ResponseBox, Simple,
            SlidingSettings, Small, SmallAutoSize, SmallMessage, Standard, TouchScreen, WithoutBottomButtons,
            WithoutClose, Wizard, Wizard1HidingCancel
        }

        /// <summary>
        /// Management selects Root.aspx targets; any other value takes the portal targets in both
        /// redirect methods.
        /// </summary>
        public enum RedirectType
        {
            Portal,
            Management
        }
    }
}
