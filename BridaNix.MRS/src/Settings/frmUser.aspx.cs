using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// A user's account, as the users list adds it (mode=agent or mode=user) and edits it
    /// (userid): its names, e-mail, sign-in and password, its roles and the user's custom fields.
    /// A user who becomes an agent past the licence's number of agents is refused.
    /// </summary>
    public class frmUser : CustomPage
    {
        protected ButtonBarIcon SaveIcon;
        protected ButtonBarIcon CancelIcon;
        protected RadTabStrip TabStrip;
        protected RadMultiPage MP1;
        protected RadPageView PageViewSettings;
        protected SettingsContainer SettingsContainer1;
        protected TextSetting txtUsername;
        protected TextSetting txtDisplayName;
        protected TextSetting txtEmail;
        protected CheckBoxSetting chkEmailVerified;
        protected DropDownSetting ddlAuthenticationType;
        protected TextSetting txtAuthenticationDomain;
        protected PasswordSetting txtPassword1;
        protected PasswordSetting txtPassword2;
        protected NumberSetting txtHourlyCost;
        protected RadPageView PageViewRoles;
        protected SettingsContainer SettingsContainer2;
        protected CheckBoxListSetting chklistRoles;
        protected RadPageView PageViewCustomFields;
        protected CustomFieldEditor CustomFieldViewer;

        private UserEntity TheUser;

        protected override void OnInit(EventArgs e)
        {
            CustomFieldViewer.Level = GlobalCustomFieldLevel.User;
            if (GetQueryInt("userid") != 0)
                TheUser = UserEntity.Get(GetQueryInt("userid"));
            base.OnInit(e);
        }

        /// <summary>The users list this form came from, in the same mode.</summary>
        private string ListUrl
        {
            get { return "frmUsers.aspx?mode=" + (Request["mode"] == "agent" ? "agents" : "users") + "&pagesrc=" + Request["pagesrc"]; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = TheUser == null ? GlobalStrings.User : TheUser.UserName;
            CancelIcon.NavigateURL = ListUrl;
            if (IsPostBack)
                return;

            ddlAuthenticationType.Items.Add(GlobalStrings.Builtin, (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix);
            ddlAuthenticationType.Items.Add(Strings.Settings.frmUser.ActiveDirectoryAuthentication, (int)UserEntity.AuthenticationTypeEntityEnum.ActiveDirectory);
            ddlAuthenticationType.Items.Add(Strings.Settings.frmUser.ExternalLoginProvider, (int)UserEntity.AuthenticationTypeEntityEnum.External);
            foreach (RoleEntity role in RoleEntity.GetAll("DisplayOrder"))
                if (role.RoleID != RoleEntity.Role_Everyone)
                    chklistRoles.Items.Add(new ListItem(role.DisplayDescription, role.RoleID.ToString()));

            if (TheUser == null)
            {
                // A new user is a registered user; one added from the agents list is an agent too.
                SetRole(RoleEntity.Role_RegisteredUser);
                if (Request["mode"] == "agent")
                    SetRole(RoleEntity.Role_Agent);
                txtHourlyCost.Text = "10";
                return;
            }

            CustomFieldViewer.DivisionID = TheUser.UserID;
            txtUsername.Text = TheUser.UserName;
            txtDisplayName.Text = TheUser.DisplayName;
            txtEmail.Text = TheUser.Email;
            chkEmailVerified.Checked = TheUser.IsEmailVerified;
            ddlAuthenticationType.SelectedValue = TheUser.AuthenticationType.ToString();
            txtAuthenticationDomain.Text = TheUser.AuthenticationDomain;
            txtHourlyCost.Text = TheUser.HourlyPayRate.ToString();
            foreach (UserInRoleEntity role in UserInRoleCache.GetByUserID(TheUser.UserID))
                SetRole(role.RoleID);
        }

        private void SetRole(short roleId)
        {
            ListItem item = chklistRoles.Items.FindByValue(roleId.ToString());
            if (item != null)
                item.Selected = true;
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            if (!ValidateSettings())
                return;

            string userName = txtUsername.Text.Trim();
            UserEntity sameName = UserEntity.GetByUsername(userName);
            if (sameName != null && (TheUser == null || sameName.UserID != TheUser.UserID))
            {
                ResultFailure = Strings.Settings.frmUser.ErrorUsernameInUse;
                return;
            }
            if (txtPassword1.Text != txtPassword2.Text)
            {
                ResultFailure = GlobalStrings.ErrorPasswordMatch;
                return;
            }
            int authenticationType = int.Parse(ddlAuthenticationType.SelectedValue);
            // Users who sign in here need a password; a directory or an external provider checks its own.
            if (authenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix && txtPassword1.Text.Length == 0
                && (TheUser == null || string.IsNullOrEmpty(TheUser.Password)))
            {
                ResultFailure = Strings.Settings.frmUser.ErrorPasswordRequired;
                return;
            }

            List<short> roles = chklistRoles.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => short.Parse(i.Value)).ToList();
            if (roles.Contains(RoleEntity.Role_Management) && !roles.Contains(RoleEntity.Role_Agent))
            {
                ResultFailure = Strings.Settings.frmUser.ErrorManagerRequiresAgent;
                return;
            }
            if (roles.Contains(RoleEntity.Role_DatabaseAdministrator) && !roles.Contains(RoleEntity.Role_SystemAdministrator))
            {
                ResultFailure = Strings.Settings.frmUser.ErrorDBAdminRequiresSysAdmin;
                return;
            }
            // A user who becomes an agent counts against the licence's agents (-1: no limit).
            int maxAgents = Licensing.ProductLicense.MaxUsers;
            bool becomesAgent = roles.Contains(RoleEntity.Role_Agent) && (TheUser == null || !UserInRoleCache.IsUserInRole(TheUser.UserID, RoleEntity.Role_Agent));
            if (becomesAgent && maxAgents != -1 && UserEntity.GetActivatedAgentCount() + 1 > maxAgents)
            {
                ResultFailure = Strings.Settings.frmUser.ErrorOverAgentLimit;
                return;
            }

            UserEntity user = TheUser ?? new UserEntity { TimeZone = -1 };
            user.UserName = userName;
            user.DisplayName = txtDisplayName.Text.Trim();
            user.Email = txtEmail.Text.Trim();
            user.IsEmailVerified = chkEmailVerified.Checked;
            user.AuthenticationType = authenticationType;
            user.AuthenticationDomain = txtAuthenticationDomain.Text.Trim();
            user.HourlyPayRate = txtHourlyCost.DoubleValue.GetValueOrDefault();
            if (txtPassword1.Text.Length > 0)
                user.Password = txtPassword1.Text;
            user.Save();

            List<short> current = UserInRoleCache.GetByUserID(user.UserID).Select(r => r.RoleID).ToList();
            foreach (short role in current.Where(r => !roles.Contains(r)))
                UserInRoleEntity.Delete(user.UserID, role);
            foreach (short role in roles.Where(r => !current.Contains(r)))
                new UserInRoleEntity { UserID = user.UserID, RoleID = role }.Save();

            CustomFieldViewer.SaveCustomFields(GlobalCustomFieldLevel.User, user.UserID);
            Response.Redirect(ListUrl);
        }
    }
}
