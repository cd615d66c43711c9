/*
 * Edits or creates one event profile, which holds e-mail, SMS and popup alert settings. OnInit
 * decides whether the page runs at system-admin level and loads the profile named by the
 * EventProfileID query value; both results live in fields read later by Page_Load and the save
 * handler. Page_Load sends the user back to the profile list when the profile belongs to someone
 * else, and on first load copies the profile into the controls. The save handler validates,
 * creates a new entity when none was loaded, copies the controls back, saves and returns to the
 * list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Summary description for frmAlertProfile.
    /// </summary>
    public partial class frmAlertProfile : CustomPage
    {
        public bool IsSystemAdminLevel = false;
        public EventProfileEntity TheProfile = null;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Both conditions are needed: a sysadmin=true query value from a user who is not a
            // system admin still gives false.
            IsSystemAdminLevel = Request.QueryString["sysadmin"] == "true" && UserHelper.ManagementUser.IsSysAdmin;
            if (IsSystemAdminLevel)
            {
                chkEnableReminder.CheckBoxResourceID = "EnableReminderSysAdmin";
            }

            // Later code treats a null TheProfile as adding a new profile.
            TheProfile = EventProfileEntity.Get(GetQueryInt("EventProfileID"));
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int? userId = null;
            if (!IsSystemAdminLevel)
                userId = UserHelper.ManagementUser.UserID;
            // At admin level userId stays null, so only profiles without an owner pass; otherwise
            // the profile's UserID must equal the current user. For example, user 7 opening user
            // 9's profile is redirected to the list.
            if (TheProfile != null && TheProfile.UserID != userId)
                Response.Redirect("frmAlertProfiles.aspx");

            if (!IsPostBack)
            {
                if (TheProfile != null)
                {
                    txtEmailAddresses.Checked = TheProfile.DoEmail;
                    chkEnableReminder.Checked = TheProfile.DoPopup;
                    txtSmsAddresses.Checked = TheProfile.DoSms;
                    txtEmailAddresses.Text = TheProfile.EmailAddress;
                    txtProfileName.Text = TheProfile.Name;
                    // The default profile's name is locked here and is also skipped when saving.
                    if (TheProfile.IsDefaultProfile)
                        txtProfileName.ReadOnly = true;
                    txtSmsAddresses.Text = TheProfile.SmsAddress;
                }
            }
        }

        protected void SaveTextImageButton_Click(object sender, EventArgs e)
        {
            if (!ValidateSettings())
                return;

            if (TheProfile == null)
            {
                // A new profile has no owner at admin level and belongs to the current user
                // otherwise.
                TheProfile = new EventProfileEntity()
                {
                    IsDefaultProfile = false,
                    UserID = IsSystemAdminLevel ? null : (int?)UserHelper.ManagementUser.UserID,
                };
            }


            TheProfile.DoEmail = txtEmailAddresses.Checked;
            // The MSN channel is always switched off and its address cleared on save.
            TheProfile.DoMsn = false;
            TheProfile.DoPopup = chkEnableReminder.Checked;
            TheProfile.DoSms = txtSmsAddresses.Checked;
            TheProfile.EmailAddress = txtEmailAddresses.Text;
            TheProfile.MsnAddress = "";
            if (!TheProfile.IsDefaultProfile)
                TheProfile.Name = txtProfileName.Text;
            TheProfile.SmsAddress = txtSmsAddresses.Text;

            TheProfile.Save();

            Response.Redirect("frmAlertProfiles.aspx");
        }
    }
}
