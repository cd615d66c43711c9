/*
 * Builds the page where a department is created or edited, covering its general, ticket, chat,
 * outgoing SMTP, POP import, autoresponder and custom field settings. Page_Load reads the "deptid"
 * query value into DepartmentID and loads TheDepartment, leaving it null for a new department. On
 * the first request it fills the lists, then copies stored values into the controls. The three
 * checkbox handlers enable or disable the matching tabs. Saving checks the input, then writes the
 * autoresponder, the SMTP account, the department, its settings, the POP account, the front-line
 * group and the custom fields in that order, and redirects to the department list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using System.Net.Mail;
using EvbeDex.HyperControls;
using Telerik.Web.UI;
using EvbeDex.Events;

namespace BridaNix.MRS.Settings.Organization
{
    /// <summary>
    /// Page class behind the department form; all values move between entities and controls by
    /// hand, both when loading and when saving.
    /// </summary>
    public class frmDepartment : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon TestSmtpIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon TestPopIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PageViewSettings;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.TextSettingEx txtDepartmentName;
        protected EvbeDex.HyperControls.DropDownSetting ddlBrand;
        protected EvbeDex.HyperControls.DropDownSetting ddlFrontLineGroup;
        protected EvbeDex.HyperControls.DropDownSetting ddlLanguage;
        protected EvbeDex.HyperControls.TextSetting txtFrontLineGroup;
        protected EvbeDex.HyperControls.CheckBoxSetting chkMemberAgentsOnly;
        protected EvbeDex.HyperControls.CheckBoxSetting chkEnableLiveChat;
        protected EvbeDex.HyperControls.CheckBoxSetting chkPopEnabled;
        protected EvbeDex.HyperControls.CheckBoxSetting chkEnableAutoResponder;
        protected Telerik.Web.UI.RadPageView PageViewTickets;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
        protected EvbeDex.HyperControls.DropDownSetting ddlTicketRoleRequired;
        protected EvbeDex.HyperControls.DropDownSetting ddlTicketTemplate;
        protected EvbeDex.HyperControls.DropDownSetting ddlTicketSurveyToOffer;
        protected EvbeDex.HyperControls.NumberCheckBoxSetting txtAutoCloseHours;
        protected EvbeDex.HyperControls.NumberCheckBoxSetting txtAutoDeleteDays;
        protected EvbeDex.HyperControls.NumberCheckBoxSetting txtAutoPurgeDays;
        protected EvbeDex.HyperControls.NumberCheckBoxSetting txtAutoPurgeSpamDays;
        protected EvbeDex.HyperControls.CheckBoxSetting chkTicketsEnabled;
        protected EvbeDex.HyperControls.CheckBoxSetting chkRequireVerifiedEmail;
        protected EvbeDex.HyperControls.CheckBoxSetting chkNotifyOnAutoClose;
        protected EvbeDex.HyperControls.CheckBoxSetting chkAutoDeleteResolvedTickets;
        protected EvbeDex.HyperControls.CheckBoxSetting chkTicketRequireResolutions;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtPreTicketMessage;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtPostTicketMessage;
        protected Telerik.Web.UI.RadPageView PageViewChat;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer3;
        protected EvbeDex.HyperControls.DropDownSetting ddlChatTemplate;
        protected EvbeDex.HyperControls.NumberSetting txtQueueSecondsPerChat;
        protected EvbeDex.HyperControls.DropDownSetting ddlSurveyToOffer;
        protected EvbeDex.HyperControls.CheckBoxSetting ForceSurveyCheckBox;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer6;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtPreChatMessage;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtPostChatTextSetting;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtEstimatedWaitMessage;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtNextInQueueMessage;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtNoChatAgentsAvailableMessage;
        protected Telerik.Web.UI.RadPageView PageViewSmtp;
        protected System.Web.UI.UpdatePanel UpdatePanel4;
        protected BridaNix.MRS.UserControls.SMTPForm SMTPForm1;
        protected Telerik.Web.UI.RadPageView PageViewPop;
        protected System.Web.UI.UpdatePanel UpdatePanel5;
        protected EvbeDex.Web.Controls.WarningMessage WarningMessagePOPImport;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer4;
        protected EvbeDex.HyperControls.TextSetting txtPopServerName;
        protected EvbeDex.HyperControls.NumberSetting txtPopServerPort;
        protected EvbeDex.HyperControls.CheckBoxSetting chkPopUseSSL;
        protected EvbeDex.HyperControls.TextSetting txtPopLoginUsername;
        protected EvbeDex.HyperControls.PasswordSetting txtPopLoginPassword1;
        protected EvbeDex.HyperControls.PasswordSetting txtPopLoginPassword2;
        protected EvbeDex.HyperControls.NumberSetting txtPopImportFrequency;
        protected EvbeDex.HyperControls.CheckBoxSetting chkPopAllowNewTickets;
        protected Telerik.Web.UI.RadPageView PageViewAutoResponder;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer5;
        protected EvbeDex.HyperControls.NumberSetting txtKbMaxResults;
        protected EvbeDex.HyperControls.DropDownSetting ddlKbSearchCategory;
        protected EvbeDex.HyperControls.TextCheckBoxSetting txtViewTicketOnline;
        protected System.Web.UI.UpdatePanel UpdatePanel3;
        protected EvbeDex.Web.Controls.RadEditorEx RadText;
        protected System.Web.UI.WebControls.TextBox txtAutoResponsePlain;
        protected Telerik.Web.UI.RadPageView PageViewCustomFields;
        protected BridaNix.MRS.UserControls.CustomFieldEditor CustomFieldViewer;

        /// <summary>
        /// Per-request state set in Page_Load. Page_Load runs before postback event handlers, so
        /// the save and test handlers see a freshly loaded TheDepartment; null there means a new
        /// department.
        /// </summary>
        int DepartmentID;
        DepartmentEntity TheDepartment;

        /// <summary>
        /// Attaches the handlers and sets up the child controls during init, before Page_Load and
        /// before any postback change events are raised, so the checkbox change events reach their
        /// handlers.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            SMTPForm1.ShortLabelColumn = false;
            TestSmtpIcon.Click += new EventHandler(TestSmtpIcon_Click);
            // Tells the custom field editor to work at department level; the save at the end of
            // SaveTextImageButton_Click passes the same level.
            CustomFieldViewer.Level = GlobalCustomFieldLevel.Department;
            chkEnableLiveChat.CheckBox.CheckedChanged += new EventHandler(chkEnableLiveChat_CheckedChanged);
            chkPopEnabled.CheckBox.CheckedChanged += new EventHandler(chkPopEnabled_CheckedChanged);
            chkEnableAutoResponder.CheckBox.CheckedChanged += new EventHandler(chkEnableAutoResponder_CheckedChanged);
            base.OnInit(e);
        }

        /// <summary>
        /// Runs on every request. The work outside the IsPostBack block (tab strip link, compose
        /// area, survey visibility) is redone each time; filling and loading controls happens only
        /// on the first request, so on postbacks the user's edits survive.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Departments;
            DepartmentID = GetQueryInt("deptid");
            // A zero id means a new department, and TheDepartment stays null. Later code uses that
            // null to choose between creating and updating.
            if (DepartmentID != 0)
            {
                TheDepartment = DepartmentEntity.Get(DepartmentID);
            }
            TabStrip.MultiPageID = MP1.UniqueID;
            SetupComposeArea();
            
            // Survey choices are hidden on every request when the enterprise feature is absent;
            // their saved values are still written back on save.
            if (!HasEnterpriseFunctionality)
            {
                ddlSurveyToOffer.Visible = false;
                ddlTicketSurveyToOffer.Visible = false;
                ForceSurveyCheckBox.Visible = false;
            }

            if (!IsPostBack)
            {
                // The lists are filled before LoadDepartmentData so the stored ids have items to
                // select. InitTextBoxes also sets defaults, such as the autoresponder body and the
                // default templates, which LoadDepartmentData then overwrites for an existing
                // department.
                InitTextBoxes();
                InitBrandNameDropDown();
                InitLanguageDropDown();
                InitSurveyDropDown();
                InitTicketSurveyDropDown();
                if (TheDepartment != null)
                {
                    CustomFieldViewer.DivisionID = TheDepartment.DepartmentID;
                    // Front-line group choices are only listed for an existing department, because
                    // a new one has no groups yet.
                    PopulateGroups();
                    LoadDepartmentData();
                }
                else
                {
                    // A new department starts with the global default post-chat text.
                    txtPostChatTextSetting.Text = GlobalStrings.DefaultPostChatText;
                }
                FillCategories();
                // The handlers are called directly, with null arguments they never read, so the
                // tab enable state matches the checkbox values loaded above on the first render.
                chkEnableLiveChat_CheckedChanged(null, null);
                chkPopEnabled_CheckedChanged(null, null);
                chkEnableAutoResponder_CheckedChanged(null, null);
            }
        }

        /// <summary>
        /// Enables the chat tab only while live chat is checked. It stops at the first tab whose
        /// PageViewID matches; if none matches, nothing changes.
        /// </summary>
        protected void chkEnableLiveChat_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < TabStrip.Tabs.Count; i++)
            {
                RadTab tab = TabStrip.Tabs[i];
                if (tab.PageViewID.EqualsInvariant("pageviewchat"))
                {
                    tab.Enabled = chkEnableLiveChat.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Enables the POP tab only while POP import is checked; it works the same way as the chat
        /// handler.
        /// </summary>
        protected void chkPopEnabled_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < TabStrip.Tabs.Count; i++)
            {
                RadTab tab = TabStrip.Tabs[i];
                if (tab.PageViewID.EqualsInvariant("pageviewpop"))
                {
                    tab.Enabled = chkPopEnabled.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Enables the autoresponder tab only while the autoresponder is checked; it works the same
        /// way as the chat handler.
        /// </summary>
        protected void chkEnableAutoResponder_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < TabStrip.Tabs.Count; i++)
            {
                RadTab tab = TabStrip.Tabs[i];
                if (tab.PageViewID.EqualsInvariant("pageviewautoresponder"))
                {
                    tab.Enabled = chkEnableAutoResponder.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Binds all survey definitions by name and id, then inserts "None" at index 0 with value
        /// "0", so a stored id of 0 selects None.
        /// </summary>
        void InitSurveyDropDown()
        {
            List<SurveyDefinitionEntity> surveylist = SurveyDefinitionEntityBase.GetAll();

            ddlSurveyToOffer.DropDownList.QuickBind(surveylist, "SurveyName", "SurveyDefinitionID");
            ddlSurveyToOffer.Items.Insert(0, new ListItem(GlobalStrings.None, 0.ToString()));
        }

        /// <summary>
        /// Fills the ticket survey list the same way as the chat one, with its own "None" entry of
        /// value "0".
        /// </summary>
        void InitTicketSurveyDropDown()
        {
            List<SurveyDefinitionEntity> surveylist = SurveyDefinitionEntityBase.GetAll();

            ddlTicketSurveyToOffer.DropDownList.QuickBind(surveylist, "SurveyName", "SurveyDefinitionID");
            ddlTicketSurveyToOffer.Items.Insert(0, new ListItem(GlobalStrings.None, 0.ToString()));
        }

        /// <summary>
        /// Clears and rebuilds the language list. "All languages" comes first with value 0, then
        /// one item per language keyed by LanguageID.
        /// </summary>
        void InitLanguageDropDown()
        {
            List<LanguageEntity> languages = LanguageEntity.GetAll(true);
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(GlobalStrings.AllLanguages, 0);
            foreach (LanguageEntity entry in languages)
            {
                ddlLanguage.Items.Add(entry.DisplayName, entry.LanguageID);
            }
        }

        /// <summary>
        /// Projects brands into BrandListValue items so the translated name can be bound.
        /// DataTextField and DataValueField must match the property names of BrandListValue.
        /// </summary>
        void InitBrandNameDropDown()
        {
            List<BrandListValue> brandsList = new List<BrandListValue>();

            foreach (BrandEntity entry in BrandEntityBase.GetAll())
            {
                brandsList.Add(new BrandListValue() { BrandID = entry.BrandID, BrandName = TranslationHelper.GetTranslation(entry.BrandName) });
            }
            
            ddlBrand.DropDownList.DataTextField = "BrandName";
            ddlBrand.DropDownList.DataValueField = "BrandID";
            ddlBrand.DropDownList.DataSource = brandsList;
            ddlBrand.DropDownList.DataBind();
        }

        /// <summary>
        /// For a new department it passes null; otherwise it passes the stored SmtpAccountID, which
        /// may be 0. The result only sets a success or failure message.
        /// </summary>
        protected void TestSmtpIcon_Click(object sender, EventArgs e)
        {
            if (SMTPForm1.TestSmtpSettings(TheDepartment == null ? null : (int?)TheDepartment.SmtpAccountID))
                ResultSuccess = GlobalStrings.PassSmtpTest;
            else
                ResultFailure = GlobalStrings.FailSmtpTest;
        }

        /// <summary>
        /// Requires a non-null TheDepartment and PopulateGroups having already run. It copies
        /// entity, autoresponder, SMTP, POP and per-department setting values into the controls.
        /// </summary>
        void LoadDepartmentData()
        {
            // An existing department picks its front-line group from its own groups. The free-text
            // group box is hidden and no longer required, because it only creates a group for a
            // new department.
            ddlFrontLineGroup.Visible = true;
            txtFrontLineGroup.Visible = false;
            txtFrontLineGroup.RequiresValue = false;
            txtDepartmentName.Text = TheDepartment.DisplayName;
            // Any failure while looking up or selecting the front-line group is swallowed, and the
            // list keeps its first item.
            try
            {
                GroupEntity frontLineGroup = GroupCache.GetFrontLineGroup(DepartmentID);
                if (frontLineGroup != null)
                    ddlFrontLineGroup.SelectedValue = frontLineGroup.GroupID.ToString();
            }
            catch { }

            chkTicketsEnabled.Checked = TheDepartment.TicketsEnabled;

            chkRequireVerifiedEmail.Checked = TheDepartment.TicketsRequireEmailVerification;
            try { ddlTicketRoleRequired.SelectedValue = TheDepartment.TicketsRequireRole.ToString(); }
            catch { }

            // Chat
            chkEnableLiveChat.Checked = TheDepartment.ChatEnabled;
            txtQueueSecondsPerChat.Text = TheDepartment.ChatAverageQueueWaitSeconds.ToString();

            ddlSurveyToOffer.SelectedValue = TheDepartment.SurveyDefinitionIDAfterChat.ToString();
            ddlTicketSurveyToOffer.SelectedValue = TheDepartment.SurveyDefinitionIDAfterTicket.ToString();
            ForceSurveyCheckBox.Checked = TheDepartment.ForceSurveyAfterChat;

            txtPostChatTextSetting.Text = TheDepartment.PostChatText;

            // An empty stored message falls back to the global default text, so the box is never
            // shown blank for these three messages.
            txtEstimatedWaitMessage.Text = string.IsNullOrEmpty(TheDepartment.ChatWaitMessage) ? GlobalStrings.ChatMessage_EstimatedWaitTime : TheDepartment.ChatWaitMessage;
            txtNextInQueueMessage.Text = string.IsNullOrEmpty(TheDepartment.NextInQueueMessage) ? GlobalStrings.ChatMessage_NextInQueue : TheDepartment.NextInQueueMessage;
            txtNoChatAgentsAvailableMessage.Text = string.IsNullOrEmpty(TheDepartment.ChatNoAgentsMessage) ? GlobalStrings.ChatMessage_NoAgentsAvailable : TheDepartment.ChatNoAgentsMessage;
            txtPreChatMessage.Text = DepartmentSettingEntity.GetSetting(DepartmentID, DepartmentSettingEntity.Keys.ChatPreSubmitText);

            // Tickets
            txtPreTicketMessage.Text = DepartmentSettingEntity.GetSetting(DepartmentID, DepartmentSettingEntity.Keys.TicketPreSubmitText);
            txtPostTicketMessage.Text = DepartmentSettingEntity.GetSetting(DepartmentID, DepartmentSettingEntity.Keys.TicketPostSubmitText);
            chkTicketRequireResolutions.Checked = TheDepartment.TicketRequireResolution;

            // Autoresponder
            chkEnableAutoResponder.Checked = TheDepartment.IsAutoResponderEnabled;
            // An AutoResponderID of 0 means no responder record exists yet. The KB result limit
            // then defaults to 5, and the body keeps the default from InitTextBoxes.
            if (TheDepartment.AutoResponderID != 0)
            {
                AutoResponderEntity rsp = AutoResponderEntity.Get(TheDepartment.AutoResponderID);
                txtKbMaxResults.Text = rsp.KbSearchMaxResults.ToString();
                try { ddlKbSearchCategory.SelectedValue = rsp.KbSearchCategoryID.ToString(); }
                catch { }
                if (Global.Settings.UseNiceBox)
                {
                    // The stored body is converted to match the active editor: plain text becomes
                    // HTML for the rich editor, and HTML becomes plain text for the text box.
                    RadText.Content = rsp.IsHtml ? rsp.Body : HtmlConverter.PlainTextToHtml(rsp.Body);
                }
                else
                {
                    txtAutoResponsePlain.Text = rsp.IsHtml ? HtmlConverter.HtmlToPlainText(rsp.Body) : rsp.Body;
                }
                txtViewTicketOnline.Checked = rsp.ViewOnlineLinkEnabled;
                // An empty link text shows the global default. Saving stores an empty string when
                // the text still equals that default, so the two steps round-trip.
                txtViewTicketOnline.Text = string.IsNullOrEmpty(rsp.ViewOnlineLinkText) ? GlobalStrings.ViewTicketOnline : rsp.ViewOnlineLinkText;
            }
            else
            {
                txtKbMaxResults.Text = "5";
            }

            // Incoming and outgoing email settings
            if (TheDepartment.SmtpAccountID != 0)
            {
                SMTPForm1.SetupForm(SmtpAccountEntity.Get(TheDepartment.SmtpAccountID));
            }

            // Only the first POP account of the department is used. With none, defaults are shown:
            // disabled, port 110, new tickets allowed and a frequency of 2. The password boxes are
            // never filled, so a blank password on save keeps the stored one.
            List<PopAccountEntity> poplist = PopAccountEntity.GetByDepartmentID(TheDepartment.DepartmentID);
            if (poplist.Count > 0)
            {
                chkPopEnabled.Checked = poplist[0].IsEnabled;
                chkPopAllowNewTickets.Checked = poplist[0].AllowNewTickets;
                txtPopServerName.Text = poplist[0].ServerName;
                txtPopServerPort.Text = poplist[0].ServerPort.ToString();
                txtPopLoginUsername.Text = poplist[0].LoginName;
                txtPopImportFrequency.Text = poplist[0].ImportFrequencyMinutes.ToString();
                chkPopUseSSL.Checked = poplist[0].UseSSL;
            }
            else
            {
                chkPopEnabled.Checked = false;
                txtPopServerPort.Text = "110";
                chkPopAllowNewTickets.Checked = true;
                txtPopImportFrequency.Text = "2";
            }

            chkMemberAgentsOnly.Checked = TheDepartment.IsRestrictedToMemberAgents;

            ddlChatTemplate.SelectedValue = TheDepartment.CustomTemplateID_Chat.ToString();
            ddlTicketTemplate.SelectedValue = TheDepartment.CustomTemplateID_Ticket.ToString();

            ///////Automated Ticket Management///////////
            txtAutoCloseHours.IntegerValue = TheDepartment.AutoCloseHours;
            txtAutoCloseHours.Checked = TheDepartment.AutoCloseEnabled;
            chkNotifyOnAutoClose.Checked = TheDepartment.AutoCloseSendEmailToClient;

            txtAutoDeleteDays.Text = TheDepartment.AutoDeleteDays.ToString();
            txtAutoDeleteDays.Checked = TheDepartment.AutoDeleteEnabled;
            chkAutoDeleteResolvedTickets.Checked = TheDepartment.AutoDeleteIncludeResolvedTickets;

            txtAutoPurgeDays.Text = TheDepartment.AutoPurgeDays.ToString();
            txtAutoPurgeDays.Checked = TheDepartment.AutoPurgeEnabled;

            txtAutoPurgeSpamDays.Text = TheDepartment.AutoPurgeSpamDays.ToString();
            txtAutoPurgeSpamDays.Checked = TheDepartment.AutoPurgeSpamEnabled;

            ddlBrand.SelectedValue = TheDepartment.BrandID.ToString();
            ddlLanguage.SelectedValue = TheDepartment.LanguageID.ToString();
        }

        /// <summary>
        /// True only when both password boxes are equal and not empty. For example "abc"/"abc"
        /// gives true, ""/"" gives false and "abc"/"abd" gives false. When it is false, the save
        /// and the POP test use the stored password instead.
        /// </summary>
        public bool PasswordEntered
        {
            get { return txtPopLoginPassword1.Text.EqualsInvariant(txtPopLoginPassword2.Text) && txtPopLoginPassword1.Text.Length > 0; }
        }

        /// <summary>
        /// Shows either the rich editor or the plain text box according to
        /// Global.Settings.UseNiceBox. Save reads the body from the same control, and the same
        /// setting decides IsHtml.
        /// </summary>
        void SetupComposeArea()
        {
            if (Global.Settings.UseNiceBox)
            {
                BridaNix.HelperClasses.STRadHelper.Setup(RadText, this, Request.Browser);
                RadText.Visible = true;
                txtAutoResponsePlain.Visible = false;
            }
            else
            {
                RadText.Visible = false;
                txtAutoResponsePlain.Visible = true;
            }
        }

        /// <summary>
        /// Sets defaults for a first request. The [#...#] tokens in the default body are the same
        /// ones RadText_SetupVariables registers with the editor.
        /// </summary>
        void InitTextBoxes()
        {
            RadText.Content = "<P>Your ticket has been received and has been assigned a ticket number of [#TICKETNUMBER#].&nbsp; Please keep this ticket number for your records and include it in the subject (including brackets) of all future emails regarding this issue.</P>"
                            + "<P>Based upon the contents of your Ticket, we have identified the following Knowledge Base Articles that may be helpful to you:<BR> <BR> [#KBSEARCHRESULTS#]<BR> <BR> Thank you,<BR> [#DEPARTMENTNAME#]<BR> [#VIEWTICKETONLINE#]<BR> <BR> [#CLIENTEMAILCONTENTS#]</P>";
            txtAutoResponsePlain.Text = "<P>Your ticket has been received and has been assigned a ticket number of [#TICKETNUMBER#].&nbsp; Please keep this ticket number for your records and include it in the subject (including brackets) of all future emails regarding this issue.</P>"
                            + "<P>Based upon the contents of your Ticket, we have identified the following Knowledge Base Articles that may be helpful to you:<BR> <BR> [#KBSEARCHRESULTS#]<BR> <BR> Thank you,<BR> [#DEPARTMENTNAME#]<BR> [#VIEWTICKETONLINE#]<BR> <BR> [#CLIENTEMAILCONTENTS#]</P>";
            txtViewTicketOnline.Text = GlobalStrings.ViewTicketOnline;
            txtViewTicketOnline.Checked = true;
            foreach (CustomTemplateEntity template in CustomTemplateEntityBase.GetAll("DisplayName"))
            {
                string displayName = template.DisplayName;
                // A template name starting with "@" is looked up as a global resource string for
                // display. The default-template checks below compare the raw DisplayName, not the
                // display text.
                if (displayName.StartsWith("@")) displayName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(displayName);
                ddlChatTemplate.Items.Add(new ListItem(displayName, template.CustomTemplateID.ToString()));
                ddlTicketTemplate.Items.Add(new ListItem(displayName, template.CustomTemplateID.ToString()));
                if (template.DisplayName == "@DefaultChatTemplate")
                    ddlChatTemplate.SelectedValue = template.CustomTemplateID.ToString();
                if (template.DisplayName == "@DefaultTicketTemplate")
                    ddlTicketTemplate.SelectedValue = template.CustomTemplateID.ToString();
            }
            // Three ticket role choices are offered. Anonymous users use value 0, and the other
            // two use the role ids as short values, which match the Convert.ToInt16 used on save.
            ddlTicketRoleRequired.Items.Clear();
            ddlTicketRoleRequired.Items.Add(Strings.Roles.AnonymousUsers.Plural, 0);
            ddlTicketRoleRequired.Items.Add<short>(Strings.Roles.RegisteredUser.Plural, RoleEntity.Role_RegisteredUser);
            ddlTicketRoleRequired.Items.Add<short>(GlobalStrings.Agents, RoleEntity.Role_Agent);
        }

        /// <summary>
        /// Lists the department's groups with translated names, keyed by GroupID; it is called
        /// before LoadDepartmentData selects the front-line group.
        /// </summary>
        private void PopulateGroups()
        {
            ddlFrontLineGroup.Items.Clear();
            foreach (GroupEntity entry in GroupCache.GetByDepartment(DepartmentID))
            {
                ddlFrontLineGroup.Items.Add(new ListItem(TranslationHelper.GetTranslation(entry.GroupName), entry.GroupID.ToString()));
            }
        }

        /// <summary>
        /// "All folders" comes first with an empty value, which save turns into category id 0.
        /// Private top-level categories are skipped, and the rest are added depth-first.
        /// </summary>
        public void FillCategories()
        {
            ddlKbSearchCategory.Items.Clear();
            ddlKbSearchCategory.Items.Add(new ListItem(GlobalStrings.AllFolders, ""));
            List<KBCategoryWithChildren> categories = KBCategoryWithChildren.GetHeirarchy();
            foreach (KBCategoryWithChildren entry in categories)
            {
                if (entry.IsPrivate)
                    continue;
                FillCategoryRecursive(entry, 0);
            }
        }

        /// <summary>
        /// Adds the category, then its children one level deeper. A private category returns at
        /// once, so its whole subtree is left out.
        /// </summary>
        public void FillCategoryRecursive(KBCategoryWithChildren category, int level)
        {
            if (category.IsPrivate)
                return;

            // Level 0 has no prefix. Level n above 0 gets the root indent string followed by n
            // copies of the level indent string; for example, level 2 gives root + N + N. Every
            // item text then has a space before the name.
            string addstring = "";
            if (level > 0)
            {
                addstring = GlobalString("Special_IndentListLevelRoot");
                for (int i = 0; i < level; i++)
                {
                    addstring = addstring + GlobalString("Special_IndentListLevelN");
                }
            }

            ddlKbSearchCategory.Items.Add(new ListItem(addstring + " " + category.CategoryName, category.KbCategoryID.ToString()));

            foreach (KBCategoryWithChildren cat in category.Children)
            {
                FillCategoryRecursive(cat, level + 1);
            }
        }

        /// <summary>
        /// Runs the whole save path. The autoresponder and SMTP records are saved first so their
        /// ids can be stored on the department before it is saved. The per-department settings, the
        /// POP account and the groups come after, because they need the department id.
        /// </summary>
        protected void SaveTextImageButton_Click(object sender, EventArgs e)
        {
            // ValidateSettings decides first; when it reports failure, nothing is saved.
            if (!ValidateSettings())
                return;

            // The POP server, port, login and frequency are required only while POP import is
            // enabled; the password is not checked here.
            if (chkPopEnabled.Checked)
            {
                if (txtPopServerName.Text.Trim().Length == 0
                    || txtPopServerPort.Text.Trim().Length == 0
                    || txtPopLoginUsername.Text.Trim().Length == 0
                    || txtPopImportFrequency.Text.Trim().Length == 0)
                {
                    ResultFailure = Strings.Settings.Organization.frmDepartment.ErrorEnterEmailFields;
                    return;
                }
            }

            // A new department gets its id here, before anything is saved, so the POP check below
            // and every later record can use it.
            if (TheDepartment == null)
            {
                TheDepartment = new DepartmentEntity();
                TheDepartment.DepartmentID = DepartmentEntity.GetNewDepartmentID();
            }

            // The trimmed POP login and this department's id go to
            // TicketHandling.IsADepartmentPOPEmail; a true result stops the save with an "in use"
            // error before any record is written.
            if (TicketHandling.IsADepartmentPOPEmail(txtPopLoginUsername.Text.Trim(), TheDepartment.DepartmentID))
            {
                ResultFailure = GlobalStrings.ErrorPopAccountInUse;
                return;
            }

            // Create or modify existing script department record
            TheDepartment.DisplayName = txtDepartmentName.Text;
            TheDepartment.IsRestrictedToMemberAgents = chkMemberAgentsOnly.Checked;
            TheDepartment.TicketsEnabled = chkTicketsEnabled.Checked;

            TheDepartment.TicketsRequireEmailVerification = chkRequireVerifiedEmail.Checked;
            TheDepartment.TicketsRequireRole = Convert.ToInt16(ddlTicketRoleRequired.SelectedValue);

            TheDepartment.ChatEnabled = chkEnableLiveChat.Checked;
            // int.Parse needs digits in the queue-time box; a blank or non-numeric value throws
            // here, and nothing in this method catches it.
            TheDepartment.ChatAverageQueueWaitSeconds = int.Parse(txtQueueSecondsPerChat.Text);

            // GetValueOrDefault turns an empty number box into 0, so the enable flag next to it
            // can be on with 0 hours or days.
            TheDepartment.AutoCloseHours = txtAutoCloseHours.IntegerValue.GetValueOrDefault();
            TheDepartment.AutoCloseEnabled = txtAutoCloseHours.Checked;
            TheDepartment.AutoCloseSendEmailToClient = chkNotifyOnAutoClose.Checked;

            TheDepartment.AutoDeleteDays = txtAutoDeleteDays.IntegerValue.GetValueOrDefault();
            TheDepartment.AutoDeleteEnabled = txtAutoDeleteDays.Checked;
            TheDepartment.AutoDeleteIncludeResolvedTickets = chkAutoDeleteResolvedTickets.Checked;

            TheDepartment.AutoPurgeDays = txtAutoPurgeDays.IntegerValue.GetValueOrDefault();
            TheDepartment.AutoPurgeEnabled = txtAutoPurgeDays.Checked;

            TheDepartment.AutoPurgeSpamDays = txtAutoPurgeSpamDays.IntegerValue.GetValueOrDefault();
            TheDepartment.AutoPurgeSpamEnabled = txtAutoPurgeSpamDays.Checked;

            // The brand is only changed when the selected value is not "0"; otherwise the stored
            // BrandID stays.
            if (ddlBrand.SelectedValue != "0")
                TheDepartment.BrandID = int.Parse(ddlBrand.SelectedValue);

            TheDepartment.LanguageID = Convert.ToInt32(ddlLanguage.SelectedValue);

            TheDepartment.ChatWaitMessage = txtEstimatedWaitMessage.Text;
            TheDepartment.NextInQueueMessage = txtNextInQueueMessage.Text;
            TheDepartment.ChatNoAgentsMessage = txtNoChatAgentsAvailableMessage.Text;
            // The survey ids are only read when the lists have items. "None" is parsed as 0.
            if (ddlSurveyToOffer.Items.Count > 0)
                TheDepartment.SurveyDefinitionIDAfterChat = int.Parse(ddlSurveyToOffer.SelectedValue);

            if (ddlTicketSurveyToOffer.Items.Count > 0)
                TheDepartment.SurveyDefinitionIDAfterTicket =
                    int.Parse(ddlTicketSurveyToOffer.SelectedValue);

            TheDepartment.ForceSurveyAfterChat = ForceSurveyCheckBox.CheckBox.Checked;
            TheDepartment.PostChatText = txtPostChatTextSetting.Text;

            TheDepartment.IsAutoResponderEnabled = chkEnableAutoResponder.Checked;
            // Reuses the existing responder when its id loads, and otherwise creates one; the
            // department then takes the id from the saved responder.
            AutoResponderEntity responder = null;
            if (TheDepartment.AutoResponderID != 0)
            {
                responder = AutoResponderEntity.Get(TheDepartment.AutoResponderID);
            }
            if (responder == null)
                responder = new AutoResponderEntity();
            responder.KbSearchMaxResults = int.Parse(txtKbMaxResults.Text);
            // The "All folders" item has an empty value, which is stored as category 0.
            responder.KbSearchCategoryID = !string.IsNullOrEmpty(ddlKbSearchCategory.SelectedValue) ? int.Parse(ddlKbSearchCategory.SelectedValue) : 0;
            responder.IsHtml = Global.Settings.UseNiceBox;
            responder.Body = Global.Settings.UseNiceBox ? RadText.Content : txtAutoResponsePlain.Text;
            responder.ViewOnlineLinkEnabled = txtViewTicketOnline.Checked;
            // Text that equals the default link text is stored as empty, so it follows the current
            // default wording; LoadDepartmentData maps empty back to that default.
            responder.ViewOnlineLinkText = (txtViewTicketOnline.Text == GlobalStrings.ViewTicketOnline) ? "" : txtViewTicketOnline.Text.Trim();
            responder.Save();
            TheDepartment.AutoResponderID = responder.AutoResponderID;

            // Create or Modify script SmtpAccount record
            SmtpAccountEntity smtp = null;
            if (TheDepartment.SmtpAccountID != 0)
            {
                smtp = SmtpAccountEntity.Get(TheDepartment.SmtpAccountID);
            }
            if (smtp == null)
                smtp = new SmtpAccountEntity();
            SmtpAccountEntity newSmtp = SMTPForm1.LoadSmtpAccount();
            smtp.ServerName = newSmtp.ServerName;
            smtp.ServerPort = newSmtp.ServerPort;
            smtp.LoginName = newSmtp.LoginName;
            smtp.Password = string.IsNullOrEmpty(newSmtp.Password) && smtp != null ? smtp.Password : newSmtp.Password;
            smtp.FromAddress = newSmtp.FromAddress;
            smtp.FromFriendlyName = newSmtp.FromFriendlyName;
            smtp.UseAuthentication = newSmtp.UseAuthentication;
            smtp.UseSSL = newSmtp.UseSSL;
            smtp.Save();
            TheDepartment.SmtpAccountID = smtp.SmtpAccountID;

            TheDepartment.CustomTemplateID_Chat = int.Parse(ddlChatTemplate.SelectedValue);
            TheDepartment.CustomTemplateID_Ticket = int.Parse(ddlTicketTemplate.SelectedValue);

            TheDepartment.TicketRequireResolution = chkTicketRequireResolutions.Checked;
            // The department is saved after the responder and SMTP ids are set. DepartmentID is
            // then refreshed, because a new department only got its id in this handler.
            TheDepartment.Save();
            DepartmentID = TheDepartment.DepartmentID;

            // These three texts live in per-department settings rather than on the entity, so they
            // are written after the save, keyed by the department id.
            DepartmentSettingEntity.SetSetting(DepartmentID, DepartmentSettingEntity.Keys.ChatPreSubmitText, txtPreChatMessage.Text);
            DepartmentSettingEntity.SetSetting(DepartmentID, DepartmentSettingEntity.Keys.TicketPreSubmitText, txtPreTicketMessage.Text);
            DepartmentSettingEntity.SetSetting(DepartmentID, DepartmentSettingEntity.Keys.TicketPostSubmitText, txtPostTicketMessage.Text);


            // POP ACCOUNT SAVE
            PopAccountEntity pop = null;
            // Updates the first POP account of the department, or creates one when there is none.
            // The password changes only when PasswordEntered is true; a new account otherwise gets
            // an empty password.
            List<PopAccountEntity> poplist = PopAccountEntity.GetByDepartmentID(TheDepartment.DepartmentID);
            if (poplist.Count > 0)
            {
                poplist[0].IsEnabled = chkPopEnabled.Checked;
                poplist[0].AllowNewTickets = chkPopAllowNewTickets.Checked;
                poplist[0].ServerName = txtPopServerName.Text;
                poplist[0].ServerPort = int.Parse(txtPopServerPort.Text);
                poplist[0].LoginName = txtPopLoginUsername.Text;
                poplist[0].Password = PasswordEntered ? txtPopLoginPassword1.Text : poplist[0].Password;
                poplist[0].ImportFrequencyMinutes = int.Parse(txtPopImportFrequency.Text);
                poplist[0].UseSSL = chkPopUseSSL.Checked;
                poplist[0].Save();
            }
            else
            {
                pop = new PopAccountEntity()
                {
                    DepartmentID = DepartmentID,
                    IsEnabled = chkPopEnabled.Checked,
                    AllowNewTickets = chkPopAllowNewTickets.Checked,
                    ServerName = txtPopServerName.Text,
                    ServerPort = int.Parse(txtPopServerPort.Text),
                    LoginName = txtPopLoginUsername.Text,
                    Password = PasswordEntered ? txtPopLoginPassword1.Text : string.Empty,
                    ImportFrequencyMinutes = int.Parse(txtPopImportFrequency.Text),
                    UseSSL = chkPopUseSSL.Checked,
                };
                pop.Save();
            }

            // Add Frontline Group if Needed
            if (GetQueryInt("deptid") == 0 && txtFrontLineGroup.Text.Trim().Length > 0)
            {
                GroupEntity frontLineGroup = new GroupEntity();
                frontLineGroup.GroupID = GroupEntity.GetNewGroupID(); ;
                frontLineGroup.GroupName = txtFrontLineGroup.Text.Trim();
                frontLineGroup.DepartmentID = TheDepartment.DepartmentID;
                frontLineGroup.IsFrontLine = true;
                frontLineGroup.Save();
            }
            else
            {
                // For an existing department, the selected group becomes the only front-line
                // group. Only groups whose flag changes are saved. A non-numeric selection changes
                // nothing, and any exception is swallowed.
                try
                {
                    int frontLineGroupID = 0;
                    if (int.TryParse(ddlFrontLineGroup.SelectedValue, out frontLineGroupID))
                    {
                        List<GroupEntity> groups = GroupEntity.GetByDepartmentID(TheDepartment.DepartmentID);
                        foreach (GroupEntity entry in groups)
                        {
                            if (frontLineGroupID == entry.GroupID && !entry.IsFrontLine)
                            {
                                entry.IsFrontLine = true;
                                entry.Save();
                            }
                            else if (frontLineGroupID != entry.GroupID && entry.IsFrontLine)
                            {
                                entry.IsFrontLine = false;
                                entry.Save();
                            }
                        }
                    }
                }
                catch { }
            }

            // Setup the custom fields
            CustomFieldViewer.SaveCustomFields(GlobalCustomFieldLevel.Department, TheDepartment.DepartmentID);

            // Custom fields are saved last with the final department id. Response.Redirect then
            // ends this response and sends the browser to the department list.
            Response.Redirect("frmDepartments.aspx");
        }

        /// <summary>
        /// Tests the POP settings as typed without saving them. A port that is not an integer falls
        /// back to 110.
        /// </summary>
        protected void TestPOPButton_Click(object sender, EventArgs e)
        {
            string errors;
            int popServerPort;
            if (!int.TryParse(txtPopServerPort.Text, out popServerPort))
                popServerPort = 110; 
            
            try
            {
                // For a new department there is no stored account. When no password is entered,
                // the stored password of the first POP account is tried, and if there is none, an
                // empty string.
                var poplist = TheDepartment == null ? null : PopAccountEntity.GetByDepartmentID(TheDepartment.DepartmentID);
                if (MailHelper.TestPopConnection(txtPopServerName.Text, txtPopLoginUsername.Text, PasswordEntered ? txtPopLoginPassword1.Text : (poplist != null && poplist.Count > 0 ? poplist[0].Password : string.Empty), popServerPort, chkPopUseSSL.Checked, out errors))
                    ResultSuccess = Strings.Settings.Organization.frmDepartment.POPConnectionSucceeded;
                else
                {
                    // The error code is lowercased, so matching ignores case. Unknown codes get
                    // the generic failure text, and a thrown exception adds its message.
                    switch (errors.ToLowerInvariant())
                    {
                        case "couldnotconnect":
                            ResultFailure = Strings.Settings.Organization.frmDepartment.POPConnectionFailed + ": " + Strings.Settings.Organization.frmDepartment.POPConnectionFailedNoConnect;
                            break;
                        case "loginfailed":
                            ResultFailure = Strings.Settings.Organization.frmDepartment.POPConnectionFailed + ": " + Strings.Settings.Organization.frmDepartment.POPConnectionFailedLogin;
                            break;
                        default:
                            ResultFailure = Strings.Settings.Organization.frmDepartment.POPConnectionFailed;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ResultFailure = string.Format(Strings.Settings.Organization.frmDepartment.POPConnectionFailed + ": {0}", ex.Message);
            }
        }

        /// <summary>
        /// Registers the autoresponder tokens and their labels with the editor that raised the
        /// event; any other sender type is ignored. The tokens match those in the default body from
        /// InitTextBoxes.
        /// </summary>
        protected void RadText_SetupVariables(object sender, EventArgs e)
        {
            EvbeDex.Web.Controls.RadEditorEx editor = sender as EvbeDex.Web.Controls.RadEditorEx;
            if (editor == null) return;
            editor.Variables.Add("[#TICKETNUMBER#]", GlobalStrings.TicketNumber);
            editor.Variables.Add("[#DEPARTMENTNAME#]", GlobalStrings.DepartmentName);
            editor.Variables.Add("[#VIEWTICKETONLINE#]", GlobalStrings.ViewTicketOnline);
            editor.Variables.Add("[#KBSEARCHRESULTS#]", GlobalStrings.KBSearchResults);
            editor.Variables.Add("[#CLIENTEMAILCONTENTS#]", GlobalStrings.ClientMailContents);
        }

        /// <summary>
        /// Binding item for the brand list. Its property names are the DataTextField and
        /// DataValueField strings used in InitBrandNameDropDown.
        /// </summary>
        class BrandListValue
        {
            public int BrandID { get; set; }
            public string BrandName { get; set; }
        }
    }
}
