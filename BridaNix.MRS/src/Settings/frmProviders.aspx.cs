/*
 * Enterprise settings page for choosing where logins, custom fields, tickets and chat come from.
 * Each area has a drop-down with a built-in entry and a web service entry, plus detail fields
 * shown only for the web service. On first load each area fills its drop-down, selects the stored
 * value and calls its change handler to set the detail visibility; later changes post back to
 * those handlers. Save reloads settings from file and database, writes every control value back,
 * saves to both places and reports the result through the page's result messages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
using BridaNix.Data;
using EvbeDex.Common;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    public class frmProviders : CustomPage
    {
        protected ButtonBarIcon SaveIcon;
        protected RadTabStrip TabStrip;
        protected RadMultiPage MP1;
        protected RadPageView PageViewLoginProvider;
        protected UpdatePanel UpdatePanel1;
        protected DropDownSetting ddlLoginProvider;
        protected SettingsContainer SettingsContainerLoginProviderDetails;
        protected TextSetting txtLoginServiceUrl;
        protected TextSetting txtLoginServiceAuth;
        protected TextSetting txtLoginForgotPWUrl;
        protected DropDownSetting ddlLoginDefaultRole;
        protected CheckBoxSetting chkLoginEmailStartsVerified;
        protected CheckBoxSetting chkLoginSingleSignOn;
        protected RadPageView PageViewCustomFieldProvider;
        protected UpdatePanel UpdatePanel2;
        protected SettingsContainer SettingsContainer1;
        protected DropDownSetting ddlCustomFieldProvider;
        protected SettingsContainer SettingsContainerCustomFieldProviderDetails;
        protected TextSetting txtCustomFieldServiceUrl;
        protected TextSetting txtCustomFieldServiceAuthPW;
        protected RadPageView PageViewTicketTrackingProvider;
        protected UpdatePanel UpdatePanel3;
        protected SettingsContainer SettingsContainer2;
        protected DropDownSetting ddlTicketProvider;
        protected SettingsContainer SettingsContainerTicketProviderDetails;
        protected TextSetting txtTicketServiceUrl;
        protected TextSetting txtTicketServiceAuthPW;
        protected RadPageView PageViewChatTrackingProvider;
        protected UpdatePanel UpdatePanel4;
        protected SettingsContainer SettingsContainer3;
        protected DropDownSetting ddlChatProvider;
        protected SettingsContainer SettingsContainerChatProviderDetails;
        protected TextSetting txtChatServiceUrl;
        protected TextSetting txtChatServiceAuthPW;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.ddlLoginProvider.SelectedIndexChanged += new EventHandler(ddlLoginProvider_SelectedIndexChanged);
            this.ddlCustomFieldProvider.SelectedIndexChanged += new EventHandler(ddlCustomFieldProvider_SelectedIndexChanged);
            this.ddlTicketProvider.SelectedIndexChanged += new EventHandler(ddlTicketProvider_SelectedIndexChanged);
            // All four drop-downs follow the same pattern, so a new provider area needs its own
            // handler here, a load method and its lines in save.
            this.ddlChatProvider.SelectedIndexChanged += new EventHandler(ddlChatProvider_SelectedIndexChanged);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Pages without enterprise functionality are sent home, and the save handler repeats
            // the check.
            if (!HasEnterpriseFunctionality)
                Response.Redirect("~/Default.aspx");

            // The tab strip is linked to the multipage by UniqueID on every request, postbacks
            // included.
            TabStrip.MultiPageID = MP1.UniqueID;
            if (!IsPostBack)
            {
                // Drop-down items are added only on the first request; postbacks rely on the
                // controls keeping them.
                LoadLoginProvider();
                LoadCustomFieldProvider();
                LoadTicketProvider();
                LoadChatProvider();
            }
        }
        private void LoadLoginProvider()
        {
            ddlLoginProvider.Items.Add(GlobalStrings.Builtin, "internal");
            ddlLoginProvider.Items.Add(Strings.Settings.frmProviders.LoginProvider_WebService, "webservice");
            // If assigning the stored value throws, for example for a value outside the two
            // entries, the built-in entry is chosen instead.
            try { ddlLoginProvider.SelectedValue = Global.Settings.DB_LoginProvider; }
            catch { ddlLoginProvider.SelectedValue = "internal"; }

            // The anonymous entry has an empty value, so saving it stores an empty default role,
            // while the registered entry stores the numeric role id.
            ddlLoginDefaultRole.Items.Add(Strings.Settings.frmProviders.AnonymousUser, "");
            ddlLoginDefaultRole.Items.Add<short>(Strings.Settings.frmProviders.RegisteredUser, RoleEntity.Role_RegisteredUser);
            // A failed assignment falls back to the registered-user role, converted to a string so
            // it matches the item value.
            try { ddlLoginDefaultRole.SelectedValue = Global.Settings.DB_LoginProvider_DefaultRole; }
            catch { ddlLoginDefaultRole.SelectedValue = RoleEntity.Role_RegisteredUser.ToString(); }
            txtLoginServiceUrl.Text = Global.Settings.DB_WebServiceLoginProvider_Url;
            txtLoginServiceAuth.Text = Global.Settings.DB_WebServiceLoginProvider_AuthPW;
            txtLoginForgotPWUrl.Text = Global.Settings.DB_ForgotPasswordUrl;
            chkLoginEmailStartsVerified.Checked = Global.Settings.DB_LoginProvider_DefaultEmailVerificationStatus;
            chkLoginSingleSignOn.Checked = Global.Settings.DB_LoginProvider_UseSingleSignOn;
            // Called directly so the details container matches the stored provider without waiting
            // for a change event.
            ddlLoginProvider_SelectedIndexChanged(null, EventArgs.Empty);
        }
        private void LoadCustomFieldProvider()
        {
            // Reuses the login provider's web service caption; the ticket and chat drop-downs use
            // the same string.
            ddlCustomFieldProvider.Items.Add(GlobalStrings.Builtin, "internal");
            ddlCustomFieldProvider.Items.Add(Strings.Settings.frmProviders.LoginProvider_WebService, "webservice");
            try { ddlCustomFieldProvider.SelectedValue = Global.Settings.DB_CustomFieldProvider; }
            catch { ddlCustomFieldProvider.SelectedValue = "internal"; }

            // Details are loaded even when the built-in provider is chosen, so saved web service
            // values stay in the hidden fields and are written back on save.
            txtCustomFieldServiceUrl.Text = Global.Settings.DB_CustomFieldProvider_WebServiceUrl;
            txtCustomFieldServiceAuthPW.Text = Global.Settings.DB_CustomFieldProvider_WebServiceAuthPW;
            ddlCustomFieldProvider_SelectedIndexChanged(null, EventArgs.Empty);
        }
        private void LoadTicketProvider()
        {
            ddlTicketProvider.Items.Add(GlobalStrings.Builtin, "internal");
            ddlTicketProvider.Items.Add(Strings.Settings.frmProviders.LoginProvider_WebService, "webservice");
            try { ddlTicketProvider.SelectedValue = Global.Settings.DB_TicketProvider; }
            catch { ddlTicketProvider.SelectedValue = "internal"; }

            txtTicketServiceUrl.Text = Global.Settings.DB_TicketProvider_WebServiceUrl;
            txtTicketServiceAuthPW.Text = Global.Settings.DB_TicketProvider_WebServiceAuthPW;
            ddlTicketProvider_SelectedIndexChanged(null, EventArgs.Empty);
        }
        private void LoadChatProvider()
        {
            ddlChatProvider.Items.Add(GlobalStrings.Builtin, "internal");
            ddlChatProvider.Items.Add(Strings.Settings.frmProviders.LoginProvider_WebService, "webservice");
            try { ddlChatProvider.SelectedValue = Global.Settings.DB_ChatProvider; }
            catch { ddlChatProvider.SelectedValue = "internal"; }

            txtChatServiceUrl.Text = Global.Settings.DB_ChatProvider_WebServiceUrl;
            txtChatServiceAuthPW.Text = Global.Settings.DB_ChatProvider_WebServiceAuthPW;
            ddlChatProvider_SelectedIndexChanged(null, EventArgs.Empty);
        }
        private void ddlTicketProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Details show only for the exact value webservice; any other value hides them,
            // including the built-in one. The other three handlers follow the same rule.
            SettingsContainerTicketProviderDetails.Visible = ddlTicketProvider.SelectedValue == "webservice";
        }
        private void ddlChatProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsContainerChatProviderDetails.Visible = ddlChatProvider.SelectedValue == "webservice";
        }
        private void ddlCustomFieldProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsContainerCustomFieldProviderDetails.Visible = ddlCustomFieldProvider.SelectedValue == "webservice";
        }
        private void ddlLoginProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsContainerLoginProviderDetails.Visible = ddlLoginProvider.SelectedValue == "webservice";
        }
        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            if (!HasEnterpriseFunctionality) return;
            try
            {
                // Loading from the file and then from the database refreshes the values this page
                // does not edit before both stores are rewritten.
                Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                Global.Settings.Load(GlobalSettings.SettingsLocation.Database);
                // Drop-down values are stored as the item values internal or webservice, not as
                // the captions.
                Global.Settings.DB_LoginProvider = ddlLoginProvider.SelectedValue;
                Global.Settings.DB_WebServiceLoginProvider_Url = txtLoginServiceUrl.Text;
                Global.Settings.DB_WebServiceLoginProvider_AuthPW = txtLoginServiceAuth.Text;
                Global.Settings.DB_ForgotPasswordUrl = txtLoginForgotPWUrl.Text;
                Global.Settings.DB_LoginProvider_DefaultRole = ddlLoginDefaultRole.SelectedValue;
                Global.Settings.DB_LoginProvider_DefaultEmailVerificationStatus = chkLoginEmailStartsVerified.Checked;
                Global.Settings.DB_LoginProvider_UseSingleSignOn = chkLoginSingleSignOn.Checked;
                Global.Settings.DB_CustomFieldProvider = ddlCustomFieldProvider.SelectedValue;
                Global.Settings.DB_CustomFieldProvider_WebServiceUrl = txtCustomFieldServiceUrl.Text;
                Global.Settings.DB_CustomFieldProvider_WebServiceAuthPW = txtCustomFieldServiceAuthPW.Text;
                Global.Settings.DB_TicketProvider = ddlTicketProvider.SelectedValue;
                Global.Settings.DB_TicketProvider_WebServiceUrl = txtTicketServiceUrl.Text;
                Global.Settings.DB_TicketProvider_WebServiceAuthPW = txtTicketServiceAuthPW.Text;
                Global.Settings.DB_ChatProvider = ddlChatProvider.SelectedValue;
                Global.Settings.DB_ChatProvider_WebServiceUrl = txtChatServiceUrl.Text;
                Global.Settings.DB_ChatProvider_WebServiceAuthPW = txtChatServiceAuthPW.Text;
                // Both stores are written in turn. If the file save succeeds and the database save
                // throws, the catch reports a failure even though the file already holds the new
                // values.
                Global.Settings.Save(GlobalSettings.SettingsLocation.File);
                Global.Settings.Save(GlobalSettings.SettingsLocation.Database);
                ResultSuccess = GlobalStrings.SettingsSaved;
            }
            catch (Exception ex)
            {
                // Any exception from loading, assigning or saving is reported through
                // ProblemHandler and shown as a save failure instead of reaching the user.
                ProblemHandler.ReportProblem(ex, "Failed to save global settings", true, true);
                ResultFailure = GlobalStrings.FailedToSave;
            }
        }
    }
}
