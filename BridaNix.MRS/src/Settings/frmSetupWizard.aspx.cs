/*
 * Runs a multi-step setup wizard over the MP1 multi-page. Each step is a page view with a _Load
 * method that fills its controls from the session-held WizardSettings object, and a _Next method
 * that validates input, writes it back into that object and selects the following view.
 * SetActivePage is the hub: it selects a view, adjusts the Prev and Next buttons, records the view
 * ID in Settings.CurrentStep and runs that view's _Load, while the click handlers dispatch on the
 * active view ID. The licensing step checks and activates keys against a remote activation URL.
 * Selecting the thank-you view applies all collected settings through SetupWizardThread, then
 * clears caches and reissues the login cookie.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using BridaNix.HelperClasses;
using BridaNix.Data;
using EvbeDex.HyperControls;
using BridaNix.Data.Caching;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Threads;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.Providers;
using EvbeDex.Licensing;
using EvbeDex.Common;
using System.Web.Security;
using EvbeDex.Common.TimeZone;
using TimeZoneInfo = EvbeDex.Common.TimeZone.TimeZoneInfo;
using Strings = BridaNix.Data.Strings;

namespace BridaNix.MRS.Settings
{
    public partial class frmSetupWizard : BridaNix.MRS.HelperClasses.CustomPage
    {
        /// <summary>
        /// Kept in session under a fixed key and created on first read, so every read in the same
        /// session returns the same object. Values typed on earlier steps survive postbacks, and a
        /// later visit can resume from Settings.CurrentStep.
        /// </summary>
        public WizardSettings Settings
        {
            get
            {
                WizardSettings set = Session["{1482383B-98D5-4ab7-A3DD-0DCDA00995DB}"] as WizardSettings;
                if (set == null)
                {
                    set = new WizardSettings();
                    Session["{1482383B-98D5-4ab7-A3DD-0DCDA00995DB}"] = set;
                }
                return set;
            }
        }

        private bool IsBeta
        {
            // True only while beta mode is on and the beta expiration is still ahead of the local
            // clock (DateTime.Now).
            get { return Licensing.BetaMode && Licensing.BetaExpiration > DateTime.Now; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Runs on every request, postbacks included, and passes true only on the first load.
            // The time zone list keeps no view state, so its items must be added again before
            // posted values and SelectedValue assignments can refer to them.
            FillTimeZones(!IsPostBack);
            // Previous and Next change the views and read the logo upload, all outside the master's
            // update panel around them, so they post back the whole page.
            System.Web.UI.ScriptManager.GetCurrent(this).RegisterPostBackControl(PrevIcon);
            System.Web.UI.ScriptManager.GetCurrent(this).RegisterPostBackControl(NextIcon);
        }

        /// <summary>
        /// Rebuilds the time zone list from TimeZoneImporter.ImportDefaults, with each item's value
        /// set to the zone index as text. On the first load the item matching the database default
        /// zone from UserHelper.GetDefaultTimeZone is selected. On a postback an item is selected
        /// only when previousIndex, parsed from the list's SelectedValue, is positive and equals
        /// that zone's index.
        /// </summary>
        private void FillTimeZones(bool isInitialLoad)
        {
            TimeZoneInfo TheDBTimeZone = UserHelper.GetDefaultTimeZone();
            ddlTimeZone.EnableViewState = false;
            ddlTimeZone.Items.Clear();
            int previousIndex = 0;
            // TryParse leaves previousIndex at 0 when the value is empty or not a number, and the
            // previousIndex > 0 test then selects nothing on a postback.
            int.TryParse(ddlTimeZone.SelectedValue, out previousIndex);

            foreach (TimeZoneInfo zone in TimeZoneImporter.ImportDefaults())
            {
                ListItem item = new ListItem(zone.DisplayName, zone.Index.ToString());
                if (zone.Index == TheDBTimeZone.Index && isInitialLoad == true)
                    item.Selected = true;
                else if (!isInitialLoad && previousIndex > 0 && zone.Index == previousIndex)
                    item.Selected = true;

                // Compress the name?
                if (item.Text.Length > 30)
                {
                    // Only the visible text is shortened, and the value stays the zone index. A
                    // 45-character display name becomes its first 30 characters plus "...", 33
                    // characters in all.
                    item.Text = item.Text.Substring(0, 30) + "...";
                }

                ddlTimeZone.Items.Add(item);
            }
        }

        /// <summary>
        /// Two gates run on every request before anything else: an out-of-date database redirects
        /// to the database wizard, and a non-sysadmin is sent to login. Only the first GET sets the
        /// in-process marker, fills the role list and picks the starting view; postbacks leave the
        /// current view to the click handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!frmDatabaseWizard.DatabaseUpToDate)
            {
                Response.Redirect("~/Settings/frmDatabaseWizard.aspx");
                return;
            }

            string inprocess = ViewState["B5D20B9071574112807C5C7BA32ED753"] as string ?? "";
            // The marker is empty when absent, as on the first GET, so starting the wizard
            // requires a sysadmin. Postbacks of a wizard already started on this page carry the
            // marker in view state and pass even when IsSysAdmin is false.
            if (UserHelper.ManagementUser.IsSysAdmin == false && inprocess != "INPROCESS")
            {
                Response.Redirect("~/Login.aspx");
                return;
            }

            if (!IsPostBack)
            {
                // Mark the wizard as in process
                ViewState["B5D20B9071574112807C5C7BA32ED753"] = "INPROCESS";
                this.Settings.SkipStep = Global.Settings.DB_WizardVersionCompleted;

                // The values are the role constants. PageViewAgentsInGroups_Load and _Next compare
                // them as strings to set and read IsManager.
                ddlAgentRole.Items.Clear();
                ddlAgentRole.Items.Add(GlobalString("Roles.Agent"), RoleEntity.Role_Agent);
                ddlAgentRole.Items.Add(GlobalString("Roles.Management"), RoleEntity.Role_Management);

                SetFirstPage();
            }
        }

        /// <summary>
        /// Runs after the settings are applied: it empties the caches so the new data is read back,
        /// then, when the primary admin ran the wizard, issues a fresh forms-auth cookie for the
        /// primary admin so the changed login takes effect.
        /// </summary>
        public void FinalCleanup()
        {
            // Stays empty when the current user has no UserData. The user and role cache clears
            // below still run with that empty name.
            string username = "";
            if (UserHelper.ManagementUser.UserData != null)
            {
                username = UserHelper.ManagementUser.UserData.UserName;
            }
            // A null result skips the second pair of cache clears and the cookie reissue.
            UserEntity user = UserEntity.Get(UserEntity.User_PrimaryAdmin);

            // Clear the caches
            UserCache.Clear();
            DepartmentCache.Clear();
            GroupCache.Clear();
            UserInGroupCache.Clear();
            TicketPriorityCache.Clear();
            TicketStatusCache.Clear();
            UserCache.Clear();
            KBArticleCache.Clear();
            NewsItemCache.Clear();
            BrandCache.Clear();
            // These application-wide values are rebuilt only after the caches are emptied, so they
            // are computed from the freshly applied settings.
            Global.RefreshApplicationFriendlyName();
            Global.LoadNavigation();
            Global.SetApplicationName();

            // Clear any cached data for the person's account
            UserHelper.ClearUserCache(username);
            STRoleProvider.ClearRoleCache(username);
            if (user != null)
            {
                UserHelper.ClearUserCache(user.UserName);
                STRoleProvider.ClearRoleCache(user.UserName);
            }

            // Now we need to re-authenticate the person so that the updated information is reloaded
            // Fail silently if we can't - the user can always log in on their own.
            bool isPersistent = false;
            try
            {
                // The cast or property access throws when the identity is not a forms identity.
                // The empty catch then leaves isPersistent false, so the reissued cookie lasts
                // only for the browser session.
                isPersistent = ((FormsIdentity)HttpContext.Current.User.Identity).Ticket.IsPersistent;
            }
            catch { }
            if (user != null && user.UserID == UserHelper.ManagementUser.UserID)
            {
                // The cookie is issued for the primary admin, and only when the primary admin ran
                // the wizard.
                FormsAuthentication.SetAuthCookie(user.UserName, isPersistent);
            }
        }

        /// <summary>
        /// Load the current license into the session for later use
        /// </summary>
        private void PageViewLicensing_Load()
        {
            // EnsureLicenseLoaded copies the stored values only once per session. On later visits
            // the boxes show the session values, including a key typed earlier, and not the
            // database values.
            EnsureLicenseLoaded();
            txtLicenseKey.Text = this.Settings.LicenseKey;
            txtLicenseEmailAddress.Text = this.Settings.ActivationEmail;
        }

        /// <summary>
        /// On its first call in a session, copies the stored key and activation string into
        /// Settings and derives MaxAgents. The limit is -1 (unlimited) during an unexpired beta
        /// outside hosted restrictions, 1 when there is no activation string, and otherwise the
        /// license's MaxUsers, with the customer email also taken from it. LicenseInfoLoaded is set
        /// even when parsing throws, so a failed parse is not retried and MaxAgents keeps whatever
        /// value it had.
        /// </summary>
        public void EnsureLicenseLoaded()
        {
            if (!this.Settings.LicenseInfoLoaded)
            {
                this.Settings.LicenseKey = Global.Settings.DB_LicenseKey;
                this.Settings.ActivationString = Global.Settings.DB_ActivationKey;
                try
                {
                    License lic = new License(this.Settings.ActivationString);
                    if (lic != null)
                    {
                        if (Licensing.BetaMode && Licensing.BetaExpiration > DateTime.UtcNow && !GlobalSettings.WebConfigOption_HostedServiceRestrictions)
                        {
                            this.Settings.MaxAgents = -1; //Beta is unlimited
                        }
                        else if (String.IsNullOrEmpty(this.Settings.ActivationString))
                        {
                            this.Settings.MaxAgents = 1;
                        }
                        else
                        {
                            this.Settings.ActivationEmail = lic.CustomerEmail;
                            this.Settings.MaxAgents = lic.MaxUsers;
                        }
                    }
                }
                catch { }

                this.Settings.LicenseInfoLoaded = true;
            }
        }

        /// <summary>
        /// Load the system admin info into the session for later use
        /// </summary>
        private void PageViewSystemAdmin_Load()
        {
            // Only the user name is loaded, once per session, and no password is prefilled.
            // PageViewSystemAdmin_Next reads the new password from the two password boxes.
            if (!this.Settings.SysAdminInfoLoaded)
            {
                this.Settings.AdminUsername = Global.Settings.AdminUserName;
                this.Settings.SysAdminInfoLoaded = true;
            }

            txtAdminUsername.Text = this.Settings.AdminUsername;
        }

        /// <summary>
        /// Load the settings session object with any company-related information
        /// </summary>
        private void PageViewCompanyInfo_Load()
        {
            // Runs once per session. Empty stored options fall back to fixed placeholder values,
            // and an empty stored portal URL falls back to the request's root path. A stored time
            // zone index of -1 means none is set, so the server's current zone index is used.
            if (!this.Settings.CompanyInfoLoaded)
            {
                this.Settings.CompanyName = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, "CompanyName");
                if (String.IsNullOrEmpty(this.Settings.CompanyName))
                    this.Settings.CompanyName = "Your Company";

                this.Settings.CompanyWebSite = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, "LogoHyperlink");
                if (String.IsNullOrEmpty(this.Settings.CompanyWebSite))
                    this.Settings.CompanyWebSite = "http://www.example.com";

                // BridaNix Url
                this.Settings.BridaNixUrl = Global.Settings.HttpAbsolutePath;
                if (String.IsNullOrEmpty(this.Settings.BridaNixUrl))
                    this.Settings.BridaNixUrl = EvbeDex.Web.WebPath.HttpAbsoluteRootPathNS;

                // Load timezone information
                this.Settings.TimeZoneID = GlobalSettings.Settings.DB_DefaultTimeZoneIndex;
                if (this.Settings.TimeZoneID == -1)
                    this.Settings.TimeZoneID = TimeZoneImporter.GetCurrentTimeZone().Index;

                this.Settings.CompanyInfoLoaded = true;
                
                //Default these to what they normally are
                this.Settings.DisplayPublicSiteTrafficInWhosOn = true;
                this.Settings.PublicSiteLogoEnabled = true;
                // Reset only on the first visit. PageViewCompanyInfo_Next replaces LogoFile with
                // the new upload, or with null, each time the step is submitted.
                this.Settings.LogoFile = null;
            }

            txtCompanyName.Text = this.Settings.CompanyName;
            txtCompanyUrl.Text = this.Settings.CompanyWebSite;
            txtPortalUrl.Text = this.Settings.BridaNixUrl;

            // Load timezone data
            ddlTimeZone.SelectedValue = this.Settings.TimeZoneID.ToString();

            chkPublicSiteLogoEnabled.Checked = this.Settings.PublicSiteLogoEnabled;
        }

        /// <summary>
        /// Load the department information from the session object
        /// </summary>
        private void PageViewDepartments_Load()
        {
            // The check boxes show only what the session object holds. No stored database values
            // are read for this step.
            chkEnableSalesDept.Checked = this.Settings.EnableSalesDepartment;
            chkEnableSupportDept.Checked = this.Settings.EnableSupportDepartment;
            chkEnableBillingDept.Checked = this.Settings.EnableBillingDepartment;

            chkEnableLiveChatSales.Checked = this.Settings.EnableChatForSalesDepartment;
            chkEnableLiveChatSupport.Checked = this.Settings.EnableChatForSupportDepartment;
            chkEnableLiveChatBilling.Checked = this.Settings.EnableChatForBillingDepartment;
        }

        /// <summary>
        /// Lists the session's agents one per line in the order given by sorting AgentSettings.
        /// Trim drops the final line break, and an empty list gives an empty box.
        /// </summary>
        private void PageViewAgents_Load()
        {
            StringBuilder sb = new StringBuilder();
            this.Settings.AgentSettings.Sort();
            foreach (WizardAgentSettings agent in this.Settings.AgentSettings)
            {
                sb.AppendFormat("{0}\r\n", agent.Username);
            }

            txtAgentUsernames.Text = sb.ToString().Trim();
        }

        /// <summary>
        /// Fills the per-agent form for Settings.CurrentAgentName, or for the first sorted agent
        /// when no name is set. With no agents it returns at once without moving focus. A set name
        /// is matched with case-sensitive ==, and when nothing matches, the fields keep their
        /// current contents and only the focus moves.
        /// </summary>
        private void PageViewAgentsInGroups_Load()
        {
            // Load info, use previous set or default to first agent
            int idx = 0;
            WizardAgentSettings agentSetting = null;
            this.Settings.AgentSettings.Sort();
            if (string.IsNullOrEmpty(this.Settings.CurrentAgentName))
            {
                if (this.Settings.AgentSettings.Count == 0)
                    return;
                agentSetting = this.Settings.AgentSettings[0];
                idx = 0;
            }
            else
            {
                idx = 0;
                foreach (WizardAgentSettings s in this.Settings.AgentSettings)
                {
                    if (s.Username == this.Settings.CurrentAgentName)
                    {
                        agentSetting = s;
                        break;
                    }
                    idx++;
                }
            }

            if (agentSetting != null)
            {
                txtAgentUsername.Text = agentSetting.Username;
                txtAgentDisplayName.Text = agentSetting.DisplayName;
                if (agentSetting.IsManager)
                    ddlAgentRole.SelectedValue = RoleEntity.Role_Management.ToString();
                else
                    ddlAgentRole.SelectedValue = RoleEntity.Role_Agent.ToString();

                chkAgentInSales.Checked = agentSetting.InSalesDepartment;
                // Each department check box is shown only when that department was enabled on the
                // departments step.
                chkAgentInSales.Visible = this.Settings.EnableSalesDepartment;
                chkAgentInSupport.Checked = agentSetting.InSupportDepartment;
                chkAgentInSupport.Visible = this.Settings.EnableSupportDepartment;
                chkAgentInBilling.Checked = agentSetting.InBillingDepartment;
                chkAgentInBilling.Visible = this.Settings.EnableBillingDepartment;
            }

            txtAgentDisplayName.Focus();
        }

        private void PageViewCustomFields_Load()
        {
        }

        /// <summary>
        /// Reads the default brand's SMTP account once per session. EmailInfoLoaded is set only
        /// when an account is found, so without one the lookup repeats on each visit. SMTPPort is
        /// set to 25 whenever this block runs, and the account's own port reaches the form only
        /// through SMTPForm1.SetupForm.
        /// </summary>
        private void PageViewEmail_Load()
        {
            if (!this.Settings.EmailInfoLoaded)
            {
                BrandEntity brand = BrandCache.DefaultBrand();
                if (brand != null)
                {
                    SmtpAccountEntity smtp = SmtpAccountEntity.Get(brand.BrandID);
                    if (smtp != null)
                    {
                        this.Settings.EmailAddress = smtp.FromAddress;
                        this.Settings.EmailFriendlyName = smtp.FromFriendlyName;
                        this.Settings.SMTPServer = smtp.ServerName;
                        this.Settings.SMTPAuthenticationEnabled = smtp.UseAuthentication;
                        this.Settings.SMTPUseSSL = smtp.UseSSL;
                        this.Settings.SMTPUsername = smtp.LoginName;
                        this.Settings.SMTPPassword = smtp.Password;
                        this.Settings.EmailInfoLoaded = true;

                        // The SMTP user control is filled straight from the account.
                        // PageViewEmail_Next later reads all values back from this control, not
                        // from Settings.
                        this.SMTPForm1.SetupForm(smtp);
                    }
                }

                this.Settings.SMTPPort = 25;
            }
        }

        /// <summary>
        /// Applies the settings synchronously. The session object is handed to
        /// SetupWizardThread.Current, and ThreadFunc runs on the request thread while
        /// Global.IsWizard is raised. SetActivePage calls this whenever the thank-you view is
        /// selected, whether from Next on the email step or from a resumed CurrentStep.
        /// </summary>
        private void PageViewThankYou_Load()
        {
            // Set the flag to indicate this is a wizard beginning to process
            Global.IsWizard = true;

            // complete the work
            SetupWizardThread.Current.Settings = this.Settings;
            SetupWizardThread.Current.ThreadFunc();

            Global.IsWizard = false;

            // Bust the caches as needed
            FinalCleanup();

            // The settings are applied: the stored step is cleared, so opening the wizard again
            // starts over instead of reopening this page and applying them again.
            this.Settings.CurrentStep = "";
        }

        /// <summary>
        /// An empty key skips licensing and moves to the system admin step. Otherwise a retyped
        /// stored key with a matching, activated activation string takes its agent limit and moves
        /// on without a remote call. Any other key is checked with CheckLicenseKey, which either
        /// activates it or reveals the email and password fields; once those fields are shown, the
        /// next click calls Activate(true). Every failure stays on this step with ResultFailure
        /// set.
        /// </summary>
        private void PageViewLicensing_Next()
        {
            if (ValidateSettings() == false)
                return;

            if (txtLicenseKey.Text.Trim().Length == 0)
            {
                SetActivePage(PageViewSystemAdmin);
                return;
            }

            // The visibility of the credentials note acts as this step's sub-state: false means
            // the key has not been checked yet, and true means email and password are being
            // collected.
            if (licenseMoreInfoNote.Visible == false)
            {
                if (txtLicenseKey.Text.Trim().EqualsInvariant(this.Settings.LicenseKey))
                {
                    License lic = new License(this.Settings.ActivationString);
                    if (lic.LicenseKey.EqualsInvariant(this.Settings.LicenseKey) && lic.IsActivated)
                    {
                        this.Settings.MaxAgents = lic.MaxUsers;
                        SetActivePage(PageViewSystemAdmin);
                        return;
                    }
                }

                bool needsCredentials = false;
                if (CheckLicenseKey(out needsCredentials))
                {
                    if (needsCredentials)
                    {
                        licenseNote.Visible = false;
                        licenseMoreInfoNote.Visible = true;
                        txtLicenseEmailAddress.Visible = true;
                        txtLicensePassword.Visible = true;
                    }
                    else
                        SetActivePage(PageViewSystemAdmin);
                }
            }
            else
            {
                if (Activate(true))
                {
                    SetActivePage(PageViewSystemAdmin);
                }
            }
        }

        /// <summary>
        /// A blank password is refused only while the stored admin password is still "admin".
        /// Otherwise an empty password is accepted and stored in Settings as the empty string. The
        /// two boxes are compared exactly, so "abc" and "abc " do not match.
        /// </summary>
        private void PageViewSystemAdmin_Next()
        {
            if (ValidateSettings() == false)
                return;

            if (txtAdminPassword1.Text.Trim().Length == 0 && Global.Settings.AdminPassword == "admin")
            {
                ResultFailure = Strings.Settings.frmSetupWizard.Error_AdminPasswordRequired;
                return;
            }
            if (txtAdminPassword1.Text != txtAdminPassword2.Text)
            {
                ResultFailure = GlobalStrings.ErrorPasswordMatch;
                return;
            }
            this.Settings.AdminUsername = txtAdminUsername.Text;
            this.Settings.AdminPassword = txtAdminPassword1.Text;

            SetActivePage(PageViewCompanyInfo);
        }

        /// <summary>
        /// Copies the company fields into Settings and moves to departments. Nothing here rejects
        /// input beyond ValidateSettings, and the error text from the logo upload is not shown.
        /// </summary>
        private void PageViewCompanyInfo_Next()
        {
            if (ValidateSettings() == false)
                return;

            this.Settings.CompanyName = txtCompanyName.Text.Trim();
            this.Settings.CompanyWebSite = txtCompanyUrl.Text.Trim();
            this.Settings.BridaNixUrl = txtPortalUrl.Text.Trim().Replace('\\', '/');
            if (this.Settings.BridaNixUrl.EndsWith("/") && this.Settings.BridaNixUrl.Length > 1)
                this.Settings.BridaNixUrl = this.Settings.BridaNixUrl.Substring(0, this.Settings.BridaNixUrl.Length - 1);


            // TryParse writes straight into the TimeZoneID field, and an unparsable selection sets
            // it to 0.
            int.TryParse(ddlTimeZone.SelectedValue, out this.Settings.TimeZoneID);


            string error = string.Empty;
            FileEntity img = null;
            // Without an upload, LogoFile becomes null on every submit, so a logo chosen on an
            // earlier pass through this step is dropped.
            if (LogoImageUpload.HasFile)
                img = BrandHelper.GetNewBrandImage(LogoImageUpload.PostedFile, out error);
            this.Settings.LogoFile = img;

            this.Settings.PublicSiteLogoEnabled = chkPublicSiteLogoEnabled.Checked;
            this.Settings.DisplayPublicSiteTrafficInWhosOn = true; //This doesn't really mean anything anymore

            SetActivePage(PageViewDepartments);
        }

        private void PageViewDepartments_Next()
        {
            if (ValidateSettings() == false)
                return;

            this.Settings.EnableSupportDepartment = chkEnableSupportDept.Checked;
            this.Settings.EnableSalesDepartment = chkEnableSalesDept.Checked;
            this.Settings.EnableBillingDepartment = chkEnableBillingDept.Checked;

            this.Settings.EnableChatForSupportDepartment= chkEnableLiveChatSupport.Checked;
            this.Settings.EnableChatForSalesDepartment = chkEnableLiveChatSales.Checked;
            this.Settings.EnableChatForBillingDepartment = chkEnableLiveChatBilling.Checked;

            // Loads the license before the agents step, so MaxAgents is set for the agent limit
            // check and for the agent count in the side text.
            EnsureLicenseLoaded();
            SetActivePage(PageViewAgents);
        }

        private void PageViewAgents_Next()
        {
            if (ValidateSettings() == false)
                return;

            // Agent names may be separated by new lines, tabs, commas, pipes or semicolons; empty
            // entries are removed, but the names are not trimmed. (Mono writes the text box's
            // indenting tabs into its text.)
            string[] names = txtAgentUsernames.Text.Split(new char[] { '\r', '\n', '\t', ',', '|', ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> agents = new List<string>();

            foreach(string name in names)
            {
                // ContainsInvariant is a substring test, so any name that contains the admin user
                // name or the text "admin" anywhere, such as "sysadmin2", stops the step. The
                // admin name is checked first, so it wins the error message. Duplicates are found
                // with List.Contains, an exact case-sensitive match, so "bob" and "Bob" both pass.
                if (name.ContainsInvariant(this.Settings.AdminUsername))
                {
                    ResultFailure = Strings.Settings.frmSetupWizard.ErrorPrimaryAdminAsAgent;
                    return;
                }
                else if (name.ContainsInvariant("admin"))
                {
                    ResultFailure = Strings.Settings.frmSetupWizard.ErrorReservedAgentName;
                    return;
                }
                else if (!agents.Contains(name))
                    agents.Add(name);
                else
                {
                    ResultFailure = Strings.Settings.frmSetupWizard.ErrorDuplicateAgents;
                    return;
                }
            }

            int activatedCount = 0;
            // Already-activated agents in the database are counted only when a connection string
            // exists, and any failure leaves the count at 0.
            if (!String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
            {
                try
                {
                    activatedCount = UserEntity.GetActivatedAgentCount();
                }
                catch { }
            }

            EnsureLicenseLoaded();
            // With MaxAgents 5, two activated agents and four typed names, 4 + 2 = 6 > 5 and the
            // step is refused. A MaxAgents of -1 never trips the limit.
            if (agents.Count + activatedCount > this.Settings.MaxAgents && this.Settings.MaxAgents != -1)
            {
                ResultFailure = Strings.Settings.frmSetupWizard.ErrorOverAgentLimit;
                return;
            }

            // Compile list for current agents - removing orphaned agents
            List<WizardAgentSettings> current = new List<WizardAgentSettings>();
            foreach (string s in agents)
            {
                bool found = false;
                foreach (WizardAgentSettings agent in this.Settings.AgentSettings)
                {
                    if (agent.Username.EqualsInvariant(s))
                    {
                        found = true;
                        current.Add(agent);
                        break;
                    }
                }

                if (found == false)
                {
                    WizardAgentSettings newAgent = new WizardAgentSettings();
                    newAgent.Username = s;
                    newAgent.DisplayName = s;
                    current.Add(newAgent);
                }
            }
            current.Sort();
            this.Settings.AgentSettings = current;
            this.Settings.CurrentAgentName = "";

            // The per-agent step starts at the first sorted agent. With no agents it is skipped,
            // and the wizard goes straight to email.
            if (current.Count > 0)
            {
                this.Settings.CurrentAgentName = current[0].Username;
                SetActivePage(PageViewAgentsInGroups);
            }
            else
            {
                SetActivePage(PageViewEmail);
            }
        }

        /// <summary>
        /// The per-agent step reuses one view for every agent: it saves the current agent, moves
        /// CurrentAgentName to the next index and reloads the form, until after the last agent it
        /// moves to email. With sorted agents A, B, C and B current, idx is 1, B is saved and C
        /// loads; after C, idx 3 equals the count and email follows. If the current name matches no
        /// agent, nothing is saved, idx stays 0 and the second agent loads.
        /// </summary>
        private void PageViewAgentsInGroups_Next()
        {
            if (ValidateSettings() == false)
                return;

            WizardAgentSettings agentSetting = null;
            int idx = 0;
            for (int i = 0; i < this.Settings.AgentSettings.Count; i++)
            {
                if (this.Settings.AgentSettings[i].Username == this.Settings.CurrentAgentName)
                {
                    idx = i;
                    agentSetting = this.Settings.AgentSettings[i];
                    break;
                }
            }
            if (agentSetting != null)
            {
                if (txtAgentPassword1.Text != txtAgentPassword2.Text)
                {
                    ResultFailure = GlobalStrings.ErrorPasswordMatch;
                    return;
                }
                // A password is demanded only for an agent without one, and the blank check trims
                // the text. A returning agent with both boxes empty keeps the stored password,
                // because Password changes only when the first box is non-empty, and a non-blank
                // value is stored untrimmed.
                if (string.IsNullOrEmpty(agentSetting.Password) && txtAgentPassword1.Text.Trim().Length == 0)
                {
                    ResultFailure = Strings.Settings.frmSetupWizard.ErrorPasswordRequired;
                    return;
                }

                agentSetting.DisplayName = txtAgentDisplayName.Text;
                if (txtAgentPassword1.Text.Length > 0)
                    agentSetting.Password = txtAgentPassword1.Text;
                // Manager status comes from the role list. Every agent saved here is an agent,
                // never a sysadmin, and has who's-online enabled.
                agentSetting.IsManager = ddlAgentRole.SelectedValue == RoleEntity.Role_Management.ToString();
                agentSetting.IsAgent = true;
                agentSetting.IsSysAdmin = false;
                agentSetting.IsWhosOnlineEnabled = true;
                agentSetting.InSalesDepartment = chkAgentInSales.Checked;
                agentSetting.InSupportDepartment = chkAgentInSupport.Checked;
                agentSetting.InBillingDepartment = chkAgentInBilling.Checked;
            }

            idx += 1;
            if (idx < this.Settings.AgentSettings.Count)
            {
                agentSetting = this.Settings.AgentSettings[idx];
                this.Settings.CurrentAgentName = agentSetting.Username;
                // Calls the load method directly instead of SetActivePage, so the selected view
                // and CurrentStep stay the same while the form shows the next agent.
                PageViewAgentsInGroups_Load();
            }
            else
            {
                SetActivePage(PageViewEmail);
            }
        }

        /// <summary>
        /// No other step's _Next selects this view. It is reached only when SetFirstPage resumes at
        /// a stored "PageViewCustomFields" step.
        /// </summary>
        private void PageViewCustomFields_Next()
        {
            if (ValidateSettings() == false)
                return;

            SetActivePage(PageViewEmail);
        }

        /// <summary>
        /// The SMTP test runs only when both a server name and a from address are given. Leaving
        /// either empty accepts the values without a test. All values, the port included, are read
        /// back from SMTPForm1 into Settings.
        /// </summary>
        private void PageViewEmail_Next()
        {
            if (ValidateSettings() == false)
                return;

            SmtpAccountEntity smtp = this.SMTPForm1.LoadSmtpAccount();

            if (!string.IsNullOrEmpty(smtp.ServerName) && !string.IsNullOrEmpty(smtp.FromAddress))
            {
                if (this.SMTPForm1.TestSmtpSettings() == false)
                {
                    ResultFailure = GlobalStrings.FailSmtpTest;
                    return;
                }
            }

            this.Settings.EmailAddress = smtp.FromAddress;
            this.Settings.EmailFriendlyName = smtp.FromFriendlyName;
            this.Settings.SMTPServer = smtp.ServerName;
            this.Settings.SMTPPort = smtp.ServerPort;
            this.Settings.SMTPAuthenticationEnabled = smtp.UseAuthentication;
            this.Settings.SMTPUseSSL = smtp.UseSSL;
            this.Settings.SMTPUsername = smtp.LoginName;
            this.Settings.SMTPPassword = smtp.Password;

            SetActivePage(PageViewThankYou);
        }

        /// <summary>
        /// Resumes at the step stored in session, and an unrecognized stored name starts at
        /// licensing. With no stored step, the condition groups as (activated and not free) or
        /// hosted. Either case starts at company info, past licensing and system admin, and
        /// anything else starts at licensing.
        /// </summary>
        private void SetFirstPage()
        {
            if (!string.IsNullOrEmpty(this.Settings.CurrentStep))
            {
                switch (this.Settings.CurrentStep)
                {
                    case "PageViewLicensing":
                        SetActivePage(PageViewLicensing);
                        break;
                    case "PageViewSystemAdmin":
                        SetActivePage(PageViewSystemAdmin);
                        break;
                    case "PageViewCompanyInfo":
                        SetActivePage(PageViewCompanyInfo);
                        break;
                    case "PageViewDepartments":
                        SetActivePage(PageViewDepartments);
                        break;
                    case "PageViewAgents":
                        SetActivePage(PageViewAgents);
                        break;
                    case "PageViewAgentsInGroups":
                        SetActivePage(PageViewAgentsInGroups);
                        break;
                    case "PageViewCustomFields":
                        SetActivePage(PageViewCustomFields);
                        break;
                    case "PageViewEmail":
                        SetActivePage(PageViewEmail);
                        break;
                    case "PageViewThankYou":
                        SetActivePage(PageViewThankYou);
                        break;
                    default:
                        SetActivePage(PageViewLicensing);
                        break;
                }
            }
            else
            {
                //Licensed, or hosted and can't change it
                if (Licensing.IsLicenseActivated && !Licensing.IsFreeVersion || GlobalSettings.WebConfigOption_HostedServiceRestrictions)
                    SetActivePage(PageViewCompanyInfo);
                else
                    SetActivePage(PageViewLicensing);
            }
        }

        #region Object & Control Event Handlers

        /// <summary>
        /// Each step goes back to a fixed earlier view, and nothing typed on the current step is
        /// saved. Email returns to the agents list, not the per-agent view, and licensing has no
        /// previous step.
        /// </summary>
        protected void PrevIcon_Click(object sender, EventArgs e)
        {
            switch (GetActivePage().ID)
            {
                case "PageViewLicensing":
                    break;
                case "PageViewSystemAdmin":
                    SetActivePage(PageViewLicensing);
                    break;
                case "PageViewCompanyInfo":
                    SetActivePage(PageViewSystemAdmin);
                    break;
                case "PageViewDepartments":
                    SetActivePage(PageViewCompanyInfo);
                    break;
                case "PageViewAgents":
                    SetActivePage(PageViewDepartments);
                    break;
                case "PageViewAgentsInGroups":
                    SetActivePage(PageViewAgents);
                    break;
                case "PageViewCustomFields":
                    SetActivePage(PageViewAgentsInGroups);
                    break;
                case "PageViewEmail":
                    SetActivePage(PageViewAgents);
                    break;
                case "PageViewThankYou":
                    SetActivePage(PageViewEmail);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each _Next selects the following view only when its checks pass. A failed check leaves
        /// the same view showing, with ResultFailure holding the message. On the thank-you view,
        /// Next leaves the wizard for the root page.
        /// </summary>
        protected void NextIcon_Click(object sender, EventArgs e)
        {
            switch (GetActivePage().ID)
            {
                case "PageViewLicensing":
                    PageViewLicensing_Next();
                    break;
                case "PageViewSystemAdmin":
                    PageViewSystemAdmin_Next();
                    break;
                case "PageViewCompanyInfo":
                    PageViewCompanyInfo_Next();
                    break;
                case "PageViewDepartments":
                    PageViewDepartments_Next();
                    break;
                case "PageViewAgents":
                    PageViewAgents_Next();
                    break;
                case "PageViewAgentsInGroups":
                    PageViewAgentsInGroups_Next();
                    break;
                case "PageViewCustomFields":
                    PageViewCustomFields_Next();
                    break;
                case "PageViewEmail":
                    PageViewEmail_Next();
                    break;
                case "PageViewThankYou":
                    if (ValidateSettings())
                        Response.Redirect("~/Root.aspx");
                    break;
                default:
                    break;
            }
        }

        protected void SkipIcon_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Navigation Methods

        /// <summary>
        /// Selecting a view also runs its _Load, so selecting the thank-you view applies the
        /// settings. Both buttons are first reset to visible with the plain Next label, and the
        /// switch below changes only the views that differ.
        /// </summary>
        protected void SetActivePage(RadPageView pv)
        {
            // Select the appropriate page view
            for (int i = 0; i < MP1.PageViews.Count; i++)
            {
                if (MP1.PageViews[i] == pv)
                {
                    MP1.SelectedIndex = i;
                }
            }

            PrevIcon.Visible = true;
            NextIcon.Visible = true;
            NextIcon.ResourceIDGlobal = "ButtonBar_Next";

            // Set the current active icons
            switch (pv.ID)
            {
                case "PageViewLicensing":
                    PrevIcon.Visible = false;
                    break;
                case "PageViewCompanyInfo":
                    // Under hosted restrictions the wizard starts at company info, so Back is
                    // hidden there.
                    PrevIcon.Visible = !GlobalSettings.WebConfigOption_HostedServiceRestrictions;
                    break;
                case "PageViewSystemAdmin":
                    // Once the stored admin password is no longer "admin", selecting the system
                    // admin view makes a nested call that selects company info, so the admin step
                    // is passed over.
                    if (GlobalSettings.Settings.AdminPassword != "admin")
                        SetActivePage(PageViewCompanyInfo);
                    break;
                case "PageViewThankYou":
                    PrevIcon.Visible = false;
                    NextIcon.ResourceIDGlobal = "ButtonBar_Continue";
                    break;
                case "PageViewEmail":
                    NextIcon.ResourceIDGlobal = "ButtonBar_Finish";
                    break;
                default:
                    break;
            }

            // Set the session property
            this.Settings.CurrentStep = pv.ID;
            switch(pv.ID)
            {
                case "PageViewLicensing":
                    PageViewLicensing_Load();
                    break;
                case "PageViewSystemAdmin":
                    PageViewSystemAdmin_Load();
                    break;
                case "PageViewCompanyInfo":
                    PageViewCompanyInfo_Load();
                    break;
                case "PageViewDepartments":
                    PageViewDepartments_Load();
                    break;
                case "PageViewAgents":
                    PageViewAgents_Load();
                    break;
                case "PageViewAgentsInGroups":
                    PageViewAgentsInGroups_Load();
                    break;
                case "PageViewCustomFields":
                    PageViewCustomFields_Load();
                    break;
                case "PageViewEmail":
                    PageViewEmail_Load();
                    break;
                case "PageViewThankYou":
                    PageViewThankYou_Load();
                    break;
            }
           
        }

        /// <summary>
        /// Builds the side text on every PreRender from a page resource named after the active view
        /// ID, with {0} as the help root URL and {1} as the agent count. The count is "1" with no
        /// license key, unlimited in beta or when MaxAgents is -1, and otherwise the "up to" text
        /// with MaxAgents. In beta outside hosted restrictions it also sets MaxAgents to -1, so the
        /// agent limit check in PageViewAgents_Next then passes any count.
        /// </summary>
        protected void SetLeftText()
        {
            RadPageView view = GetActivePage();
            if (view != null)
            {
                string agentCount = "1";
                if (IsBeta && !GlobalSettings.WebConfigOption_HostedServiceRestrictions)
                {
                    this.Settings.MaxAgents = -1; // Unlimited
                    agentCount = GlobalStrings.UnlimitedLower;
                }
                else if (!string.IsNullOrEmpty(this.Settings.LicenseKey))
                {
                    // Number of agents from the license.
                    if (this.Settings.MaxAgents == -1)
                        agentCount = GlobalStrings.UnlimitedLower;
                    else
                        agentCount = string.Format(GlobalStrings.upTo, this.Settings.MaxAgents);
                }

                LeftTextLiteral.Text = string.Format(
                    PageString("LeftText_" + view.ID),
                    UrlFactory.GetHelpURL(""),
                    agentCount
                    );
                // Both this link and the help icon below point to a help page named "setupwizard/"
                // followed by the active view ID.
                OnlineHelpLinkLiteral.Text = string.Format("<a href='{0}' target='_blank'>{1}</a>", UrlFactory.GetHelpURL("setupwizard/" + view.ID), Strings.Settings.frmSetupWizard.HelpLink);

                HelpIcon.ResourceIDGlobal = "@Help";
                HelpIcon.NavigateTarget = "_blank";
                HelpIcon.NavigateURL = UrlFactory.GetHelpURL("setupwizard/" + view.ID);
                HelpIcon.Visible = true;
            }
        }

        /// <summary>
        /// Returns the view at MP1's selected index, and null only when MP1 itself is null.
        /// </summary>
        protected RadPageView GetActivePage()
        {
            if (MP1 == null)
                return null;
            else
                return MP1.PageViews[MP1.SelectedIndex];
        }

        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            // Runs in PreRender, after the click handlers, so the text matches the view they
            // selected during this request.
            SetLeftText();
            base.OnPreRender(e);
        }

        #region Private helper methods

        /// <summary>
        /// Queries the activation URL for the key, then refuses service errors, unknown keys, keys
        /// for another product, and expired online leases, subscriptions and trials. Trials and
        /// online leases are activated at once without credentials, and Activate's result is
        /// returned. Any other accepted key returns true with the out flag set, so the caller asks
        /// for email and password. Every refusal returns false with ResultFailure set.
        /// </summary>
        private bool CheckLicenseKey(out bool emailAndPasswordRequired)
        {
            emailAndPasswordRequired = false;
            LicenseInfo info = new LicenseInfo();
            // Trims the key and turns both lowercase and uppercase letter O into the digit zero,
            // so "ABCO-1o" becomes "ABC0-10"; the box shows the changed key.
            txtLicenseKey.Text = txtLicenseKey.Text.Trim().Replace('o', '0').Replace('O', '0');
            info.GetLicenseInformation(UrlFactory.ActivationUrl, txtLicenseKey.Text.Trim());
            if (info.error)
            {
                // problem connecting to webservice
                this.ResultFailure = this.GlobalString("Errors.Activation_ProblemActivating");
                return false;
            }
            if (!info.exists)
            {
                // That key doesn't exist
                this.ResultFailure = this.GlobalString("Errors.Activation_KeyDoesNotExist");
                return false;
            }

            // You're trying to activate the wrong product
            string masterProduct = info.masterProductName.ToUpper();
            // The product name is matched as an uppercase substring, so any master product
            // containing "BRIDANIX" is accepted.
            if (masterProduct.IndexOf("BRIDANIX") == -1)
            {
                this.ResultFailure = this.GlobalString("Errors.Activation_KeyForWrongProduct");
                return false;
            }

            // Check for trial or expiration
            bool isWebLicense = false;
            switch (info.purchaseType)
            {
                case LicensePurchaseType.OnlineLease:
                    isWebLicense = true;
                    break;
                case LicensePurchaseType.Subscription:
                    isWebLicense = true;
                    break;
                case LicensePurchaseType.Trial:
                    isWebLicense = true;
                    break;
            }

            // Expiry is checked only for the three web purchase types, against local time. Other
            // purchase types pass whatever their expiration date.
            if (isWebLicense && info.expirationDate < DateTime.Now)
            {
                this.ResultFailure = this.GlobalString("Errors.Activation_LicenseExpired");
                return false;
            }

            // Trials and online leases activate right away; other keys
            // need the customer's email address and password.
            if (info.purchaseType == LicensePurchaseType.Trial)
                return Activate(false);

            if (info.purchaseType == LicensePurchaseType.OnlineLease)
                return Activate(false);

            emailAndPasswordRequired = true;
            return true;
        }

        /// <summary>
        /// Checks the key format locally, then takes the email and password from the form (both
        /// required after trimming) or uses "trial" for both. It builds a License with the email,
        /// key, database identity and product and sends it to the activation URL. The new
        /// activation string and its MaxUsers go into Settings. A non-empty reply, or a failed
        /// local activation check, becomes a localized error thrown into the catch, which clears
        /// the key in Settings and in Licensing and shows the message; true is returned only when
        /// the reply is empty and the check passes.
        /// </summary>
        private bool Activate(bool requireCredentials)
        {
            bool retVal = false;
            string email = "";
            string password = "";

            // Check the license key validity first
            txtLicenseKey.Text = txtLicenseKey.Text.Trim().Replace('o', '0').Replace('O', '0');
            if (License.VerifyLicenseKey(txtLicenseKey.Text) == false)
            {
                this.ResultFailure = this.GlobalString("Errors.Activation_InvalidLicenseKey");
                return false;
            }

            // Validate fields
            if (requireCredentials)
            {
                email = txtLicenseEmailAddress.Text.Trim();
                password = txtLicensePassword.Text.Trim();
                if (String.IsNullOrEmpty(email))
                {
                    this.ResultFailure = this.GlobalString("Errors.Activation_NoEmailAddress");
                    return false;
                }
                if (String.IsNullOrEmpty(password))
                {
                    this.ResultFailure = this.GlobalString("Errors.Activation_NoPassword");
                    return false;
                }
            }
            else
            {
                // CheckLicenseKey uses this path only for trial and online lease keys. The fixed
                // value then becomes both the password sent and the license's CustomerEmail.
                email = "trial";
                password = "trial";
            }

            // Activate the software
            try
            {
                if (License.VerifyLicenseKey(txtLicenseKey.Text))
                {
                    this.Settings.LicenseKey = txtLicenseKey.Text;
                }
                else
                {
                    throw new Exception(this.GlobalString("Errors.Activation_KeyNotEnteredCorrectly"));
                }

                // Gather up the info
                License lic = new License("");

                //create connection string
                BridaNix.MRS.UserControls.Common.DatabaseSettingsControl cntl = new BridaNix.MRS.UserControls.Common.DatabaseSettingsControl();
                cntl.LoadSettings();
                string cn = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.ConnectionString;
                // A stored connection string is parsed when present. Otherwise one is generated
                // from the values that the database settings control has just loaded.
                var con = string.IsNullOrEmpty(cn) ? cntl.GenerateConnectionString() : BridaNix.Data.ConnectionString.Parse(cn);

                // Binds the activation to server, catalog and table prefix, uppercased and joined
                // with '|'. Server "sqlhost\inst", catalog "Desk" and prefix " bn_ " give
                // "SQLHOST\INST|DESK|BN_", because the prefix is trimmed after uppercasing.
                string flexServer = con.DataSource.ToUpperInvariant() + "|"
                                + con.InitialCatalog.ToUpperInvariant() + "|"
                                + Global.Settings.DBPrefix.ToUpperInvariant().Trim();

                lic.CustomerEmail = email;
                lic.LicenseKey = this.Settings.LicenseKey;
                lic["sqlserver"] = flexServer;
                lic.MasterProductName = "BridaNix";
                // Version.ToString(1) keeps only the major component of the product version.
                lic.MasterVersion = ProductNameAndVersion.ProductVersion.ToString(1);

                // Send the activation info back to the provider
                string url = UrlFactory.ActivationUrl;
                string retString = "";
                try
                {
                    // Exceptions from the remote call are swallowed, leaving retString empty. The
                    // local activation check below then decides whether the attempt failed.
                    retString = lic.Activate(url, password);
                }
                catch { }

                this.Settings.ActivationString = lic.ActivationString;
                // Read the agent limit from the new activation
                try
                {
                    // The agent limit is read from the new activation string, and a parse failure
                    // keeps the previous MaxAgents.
                    License lic2 = new License(this.Settings.ActivationString);
                    this.Settings.MaxAgents = lic2.MaxUsers;
                }
                catch { }

                if (retString.Length > 0 || Licensing.IsLicenseActivatedFunc(txtLicenseKey.Text, lic.ActivationString, false) == false)
                {
                    // Known reply texts are mapped to specific localized messages. Any other
                    // reply, or an empty reply with a failed local check, gives the general
                    // activation problem message.
                    switch (retString.ToLowerInvariant())
                    {
                        case "email not sent":
                        case "customer not found":
                            throw new Exception(this.GlobalString("Errors.Activation_EmailIncorrect"));
                        case "bad boy":
                            throw new Exception(this.GlobalString("Errors.Activation_PasswordIncorrect"));
                        case "no key matches":
                        case "no key":
                            throw new Exception(this.GlobalString("Errors.Activation_InvalidLicenseKey"));
                        case "no activations remaining":
                            throw new Exception(this.GlobalString("Errors.Activation_OutOfActivations"));
                        case "key disabled":
                            throw new Exception(this.GlobalString("Errors.Activation_LicenseDisabled"));
                        case "trial expired":
                            throw new Exception(this.GlobalString("Errors.Activation_TrialExpired"));
                        case "lease expired":
                            throw new Exception(this.GlobalString("Errors.Activation_LeaseExpired"));
                        default:
                            throw new Exception(this.GlobalString("Errors.Activation_ProblemActivating"));
                    }
                }

                retVal = (retString.Length == 0);
            }
            catch (Exception ex)
            {
                // Null this out - prevent the administrator from getting past this point if something
                // unexpected is going on with the license.
                this.Settings.LicenseKey = string.Empty;
                Licensing.CurrentLicenseKey = string.Empty;
                ResultFailure = ex.Message;
                return false;
            }
            return retVal;
        }

        #endregion

    }
}
