/*
 * Code-behind for a popup that sends a chat invitation, or a forced chat, to one or more tracked
 * site visitors. The visitor tracking ids come from the pipe-separated pushedIds query value, and
 * the type value picks between an invitation and a forced chat. Page_Load fills the labels, the
 * agent's group list and the default message. btnSend_Click checks the input, the visitors'
 * presence and the agent role, then queues the action for each visitor still able to receive it.
 * Sending and cancelling both close the popup through injected script; failures set ResultFailure
 * and leave it open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BridaNix.Business;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmInviteChat : BridaNix.MRS.HelperClasses.CustomPage
    {
        protected override void OnInit(EventArgs e)
        {            
            btnCancel.Click += new EventHandler(btnCancel_Click);
            btnSend.Click += new EventHandler(btnSend_Click);
            base.OnInit(e);
        }

        public string InviteType
        {
            get { return (Request.QueryString["type"] ?? ""); }
        }

        /// <summary>
        /// Recomputed on each read. For example, "a|b" gives ["a","b"]. It is null when the value
        /// is missing, blank, or blank after HTML decoding.
        /// </summary>
        public string[] IDS
        {
            get
            {
                string[] strIds = null;
                string ids = Request.QueryString["pushedIds"] ?? "";
                if (ids.Trim() != String.Empty)
                {
                    strIds = System.Web.HttpUtility.HtmlDecode(ids).Trim() == "" ? null : System.Web.HttpUtility.HtmlDecode(ids).Split('|');
                }
                return strIds;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            {
                // Matched case-insensitively; any other type leaves the sending-method text
                // unchanged.
                switch (InviteType.ToUpperInvariant())
                {
                    case "INVITE":
                        txtSendingMethod.Text = GlobalStrings.Invitation;
                        break;
                    case "FORCE":
                        txtSendingMethod.Text = GlobalStrings.ForceChatInvite;
                        break;
                }
            }
            PopupStyle = PopupType.Large;
            if (IDS != null)
            {
                if (IDS.Length == 1)
                {
                    UserTrackingItem trackItem;

                    trackItem = UserTrackingItemList.GetItemByKey(IDS[0]);
                    // A single visitor is shown by client IP when one is known; several visitors
                    // are shown with a generic label.
                    txtRecipients.Text = (trackItem.ClientIP != null) ? trackItem.ClientIP.ToString() : GlobalStrings.User;
                }
                else
                    txtRecipients.Text = GlobalStrings.Multiple;
            }
            {
                List<UserInGroupEntity> userInGroups;
                
                // Each group the agent belongs to becomes one entry, shown as "department / group"
                // and valued by GroupID, which btnSend_Click parses back.
                userInGroups = UserInGroupCache.GetByUserID(UserHelper.ManagementUser.UserID);
                foreach(UserInGroupEntity userInGroup in userInGroups)
                {
                    GroupEntity group;
                    DepartmentEntity department;
                    
                    group = GroupCache.Get(userInGroup.GroupID);
                    department = DepartmentCache.Get(group.DepartmentID);

                    ddlAvailableGroups.Items.Add( new ListItem( TranslationHelper.GetTranslation(department.DisplayName) + " / " + TranslationHelper.GetTranslation(group.GroupName), group.GroupID.ToString() ) );
                }
            }

            // Loaded only on the first request so that an edited message survives the postback
            // from Send.
            if (!IsPostBack)
            {
                string s;
                
                // Load invite message from settings.
                s = TranslationHelper.GetTranslation(UserSettingsCache.GetSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.DefaultInvitationMessage));
                txtMessage.Text = s;
            }
        }

        protected void btnSend_Click(object sender, EventArgs e)
        {
           if(txtMessage.Text.Length == 0)
           {
                ResultFailure = GlobalStrings.MessageMustHaveValue;
                return;
           }
            {
                bool found;
                
                found = true;
                // found starts true and turns false as soon as any selected visitor is still
                // tracked. The send therefore fails only when none remain, including when there
                // are no ids at all.
                foreach (string trackingID in IDS ?? new string[0])
                {
                    if (UserTrackingItemList.ContainsKey(trackingID))
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmInviteChat.SelectedUserHasLeft;
                    return;
                }
            }
            // Only users holding the agent role may send invitations.
            if(UserInRoleCache.Get(UserHelper.ManagementUser.UserID, RoleEntity.Role_Agent) == null)
            {
                ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmInviteChat.MustBeAgent;
                return;
            }

            UserEntity user = UserCache.GetByUserID(UserHelper.ManagementUser.UserID);
            GroupEntity group = GroupCache.Get(Int32.Parse(ddlAvailableGroups.SelectedValue));
            UserTrackingParameters param = UserTrackingItemList.GetInviteParam(user, group, txtMessage.Text);
            // If no parameters are built or there are no ids, nothing is sent, but the popup still
            // closes.
            if (param != null && IDS != null)
                switch (InviteType.Trim().ToLowerInvariant())
                {
                    case "invite":
                        foreach (string trackingID in IDS)
                        {
                            // Visitors that cannot receive an action are skipped silently. The
                            // same param object gets each visitor's TrackingID before its action
                            // is set.
                            if (UserTrackingItemList.IsSendingOk(trackingID))
                            {
                                UserTrackingItemList.RecordLastAgentInfo(trackingID, user.UserID, group.GroupID, group.DepartmentID, txtMessage.Text);
                                param.TrackingID = trackingID;
                                UserTrackingItemList.SetAction(trackingID, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.InviteChat, param);
                            }
                        }
                        break;
                    // Same steps as an invitation, but the action queued is ForceChat.
                    case "force":
                        foreach (string trackingID in IDS)
                        {
                            if (UserTrackingItemList.IsSendingOk(trackingID))
                            {
                                UserTrackingItemList.RecordLastAgentInfo(trackingID, user.UserID, group.GroupID, group.DepartmentID, txtMessage.Text);
                                param.TrackingID = trackingID;
                                UserTrackingItemList.SetAction(trackingID, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.ForceChat, param);
                            }
                        }
                        break;
                }
            RegisterClose();
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            RegisterClose();
		}

        public void RegisterClose()
        {
            // Writes a script into the page that calls ClosePopup when it loads.
            InjectScript.Text = @"<script language=""javascript"" type=""text/javascript"">" + "ClosePopup();" + @"</script>";
        }
    }
}
