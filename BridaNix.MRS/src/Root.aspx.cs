using System;
using System.Web;
using System.Web.Services;
using EvbeDex.Web;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.Popups;
using BridaNix.Data;
using Telerik.Web.UI;
using System.Web.Script.Services;

namespace BridaNix.MRS
{
    public class Root : CustomPage
    {
        protected UserControls.FlashSoundControl flashSoundPlayer;

        protected override void OnInit(EventArgs e)
        {
            Load += Page_Load;

            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            ((EvbeDex.MasterPages.V5.Root)Master).EnablePageMethods();

            string PortalLicenceWarning;
            //check for either agent or local agent license
            if (!UserHelper.IsAgentWithinLicenseLimit(UserHelper.ManagementUser.UserData, out PortalLicenceWarning))
            {
                // Agents over the licence limit are sent back to login; the warning text is not
                // used here.
                Response.Redirect("~/Login.aspx");
            }
        }

        protected override void OnPreInit(EventArgs e)
        {
            // The master page must be chosen in PreInit; later stages are too late to change
            // MasterPageFile.
            base.OnPreInit(e);

            // -=[ Determine which page skin we are using ]
            Handle5Skin();
        }

        [ScriptMethod]
        [WebMethod]
        public static string ToggleAFKStatus()
        {
            bool newAFKStatus;

            bool currentAFKStatus = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AFK, false);
            // The new status is the inverse of the cached setting, defaulting to not AFK when
            // unset.
            newAFKStatus = !currentAFKStatus;

            //Set the setting as well in order for it to persist
            UserSettingEntity.SetSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AFK, newAFKStatus);
            // The stored setting is written first and the caches cleared so later reads see the
            // new value.
            AFKStatusCache.InvalidateAFKStatuses();

            foreach (UserInGroupEntity uig in UserInGroupEntity.GetByUserID(UserHelper.ManagementUser.UserID))
            {
                if (newAFKStatus)
                {
                    // Set as AFK and started now
                    uig.IsAfk = true;
                    uig.DateAfkStartedUTC = DateTime.UtcNow;
                    uig.Save();
                }
                else
                {
                    // Take off AFK and remove started time
                    uig.IsAfk = false;
                    // Clearing the start time keeps it null whenever the agent is not AFK.
                    uig.DateAfkStartedUTC = null;
                    uig.Save();

                    // Agent is no longer AFK, so see if there is anything waiting in a queue.
                    //  Do not check chats here as we cannot force agents to work another agents' chat
                    UserHandling.GetChatsFromQueue(UserHelper.ManagementUser.UserID, uig.GroupID);
                }

                UserTimingEntity.SetCurrentStatus(uig.UserID, uig.DepartmentID, uig.GroupID, uig.IsActiveForTickets, uig.IsActiveForChats, newAFKStatus);
            }

            // Clear out any cached user in groups for the managementUser
            UserInGroupCache.Clear();

            BridaNix.MRS.HelperClasses.HTTPHandlers.ChatScriptingHandler.ResetChatStatusCache();

            //-= [Update the AgentTracking DB information] =-
            AgentTrackingItem agentCache = AgentTrackingItemList.Get(UserHelper.ManagementUser.UserID);
            if (agentCache != null)
            {
                // Each channel the tracked agent is in gets the same AFK value; no tracking entry
                // means nothing to update.
                foreach (AgentChannelParticipation item in agentCache.CurrentChannels)
                {
                    agentCache.ToggleAFK(item.ChannelID, newAFKStatus);
                }
            }

            HttpContext.Current.Session["AgentAFKStatus"] = newAFKStatus;
            // Returns the label text showing the new state, e.g. "AFK [Yes]".
            return string.Format("{0} [{1}]",
                                 GlobalStrings.AFK,
                                 (!newAFKStatus) ? GlobalStrings.No : GlobalStrings.Yes);
        }

        private void Handle5Skin()
        {
            if (!UserHelper.ManagementUser.IsAgent &&
                !UserHelper.ManagementUser.IsSysAdmin &&
                !UserHelper.ManagementUser.IsDBAdmin &&
                !UserHelper.ManagementUser.IsPrimaryAdmin)
            {
                // Users with none of the agent or admin roles are redirected and the response ends
                // here.
                Response.Redirect("Login.aspx", true);
                return;
            }

            // Check for a custom setup to use for the skin
            Page.MasterPageFile = string.Format("{0}/MasterPages/{1}/Root.Master", WebPath.VirtualAppPath, Theme);
        }

        public string ShowLogoutWindow
        {
            get
            {
                return frmLogout.ShouldShowLogoutWindow().ToString().ToLowerInvariant();
            }
        }
    }
}
