/*
 * Shows a popup that lets an agent send a chat invitation, or a forced chat, to one or more
 * tracked visitors whose ids arrive pipe-separated in the query string. Page_Load labels the
 * sending method and the recipients, then fills the group drop-down with the current user's
 * groups, each tagged with its department. It then registers a client script that groups those
 * options under department headings. On send, the message, the visitors' presence and the user's
 * agent role are checked in turn. The group id is then parsed back out of the selected value, and
 * one invitation goes to each visitor id before a close script is registered.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Modals
{
    public partial class frmInviteChat : CustomPage
    {
        /// <summary>
        /// Returns an empty string when the type parameter is absent, so the switch in Page_Load
        /// matches no case.
        /// </summary>
        public string InviteType
        {
            get
            {
                return Request.QueryString["type"] ?? "";
            }
        }
        /// <summary>
        /// Parsed afresh on every access. pushedIds is HTML-decoded and split on '|', so 'a|b'
        /// gives two ids. Returns null when the parameter is missing or blank after decoding.
        /// </summary>
        public string[] IDS
        {
            get
            {
                string[] ids = null;
                string temp = Request.QueryString["pushedIds"] ?? "";
                if (temp.Trim() != string.Empty)
                {
                    ids = HttpUtility.HtmlDecode(temp).Trim() == "" ? null : HttpUtility.HtmlDecode(temp).Split(new[] { '|' });
                }

                return ids;
            }
        }
        /// <summary>
        /// Wires both buttons in code before the base initialisation runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnCancel.Click += new EventHandler(btnCancel_Click);
            btnSend.Click += new EventHandler(btnSend_Click);

            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Base Page Load
            Title = GlobalStrings.ChatInvitation;
            // Upper-casing makes the type match case-insensitive. Any other value leaves the
            // sending-method text unchanged.
            switch (InviteType.ToUpperInvariant())
            {
                case "INVITE":
                    txtSendingMethod.Text = GlobalStrings.Invitation;
                    break;
                case "FORCE":
                    txtSendingMethod.Text = GlobalStrings.ForceChatInvite;
                    break;
            }

            PopupStyle = PopupType.Popup;
            // Set the recipients text
            if (IDS != null)
            {
                // A single recipient is shown by the visitor's client IP when the visitor is found
                // and has one, and by a generic label otherwise.
                if ((IDS).Length == 1)
                {
                    var whosOnVisitorEntity = WhosOnVisitorEntity.GetByGuid(IDS[0]);
                    txtRecipients.Text = (whosOnVisitorEntity != null && whosOnVisitorEntity.ClientIP != null ? whosOnVisitorEntity.ClientIP.ToString() : GlobalStrings.User);
                }
                else
                {
                    txtRecipients.Text = GlobalStrings.Multiple;
                }
            }

            // Fill the available groups
            var usersInGroupEntities = UsersInGroupEntity.Cache.GetByUserID(UserHelper.ManagementUser.UserID);
            foreach (var row in usersInGroupEntities)
            {
                GroupEntity groupEntity = GroupEntity.Cache.Get(row.GroupID);
                DepartmentEntity departmentEntity = DepartmentEntity.Cache.Get(groupEntity.DepartmentID);

                // The value packs department and group ids, e.g. 'd3|g7', which btnSend_Click
                // later splits. The did attribute lets the client script find every option of one
                // department.
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(TranslationHelper.GetTranslation(groupEntity.GroupName), string.Format("d{0}|g{1}", departmentEntity.DepartmentID, groupEntity.GroupID));
                li.Attributes["did"] = "d" + departmentEntity.DepartmentID;
                ddlAvailableGroups.Items.Add(li);
            }

            RegisterGroupListScript();
        }

        protected void btnSend_Click(object sender, EventArgs e)
        {
            // Only a zero-length message is refused here; a message made only of spaces passes.
            if (txtMessage.Text.Length == 0)
            {
                ResultFailure = GlobalStrings.MessageMustHaveValue;
                return;
            }

            bool visitorsStillOnline = true;
            // The flag ends true only if no id resolves to a current visitor, including when there
            // are no ids. In that case the send is refused with the 'user has left' message.
            foreach (string visitorID in IDS ?? new string[0])
            {
                var wov = WhosOnVisitorEntity.GetByGuid(visitorID);
                if (wov != null)
                {
                    visitorsStillOnline = false;
                    break;
                }
            }

            if (visitorsStillOnline)
            {
                ResultFailure = BridaNix.Data.Strings.Modals.frmInviteChat.SelectedUserHasLeft;
                return;
            }

            // Only users in the Agent role may send invitations.
            if (!UsersInRoleEntity.Cache.IsUserInRole(UserHelper.ManagementUser.UserID, (short)RoleTypes.Agent))
            {
                // User not an agent
                ResultFailure = BridaNix.Data.Strings.Modals.frmInviteChat.MustBeAgent;
                return;
            }

            int group_id = 0;

            // For 'd3|g7', the second part 'g7' loses its 'g' and parses to 7. A value without two
            // parts, or a failed parse, leaves group_id at 0.
            var s = ddlAvailableGroups.SelectedValue.Split(new[] { '|' });
            if (s.Length >= 2)
            {
                int.TryParse(s[1].Replace("g", ""), out group_id);
            }

            var sender_user = UserEntity.Cache.Get(UserHelper.ManagementUser.UserID);
            var selected_group = GroupEntity.Cache.Get(group_id);

            // Send the invite
            if (IDS != null)
            {
                foreach (string visitorID in IDS)
                {
                    // Each visitor id gets its own invitation with the same sender, group, message
                    // and invite type.
                    UserTrackingItemList.InviteToChat(visitorID, sender_user, selected_group, txtMessage.Text, InviteType);
                }
            }

            // Close the popup
            RegisterClose();
        }
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            RegisterClose();
        }
        /// <summary>
        /// Registers a startup script that calls ClosePopup in the browser. It is used both after a
        /// send and on cancel.
        /// </summary>
        public void RegisterClose()
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow", "ClosePopup();", true);
        }
        public void RegisterGroupListScript()
        {
            // Builds a jQuery ready handler that wraps each listed department's options in an
            // optgroup labelled with its translated name.
            var sb = new StringBuilder("$(function() { ");
            string department_name;
            // Internal and deleted departments get no heading. The select is found by the
            // control's ClientID plus '_SettingDropDown'.
            foreach (var d in DepartmentEntity.Cache.GetAll())
            {
                if (!d.IsInternal && !d.IsDeleted)
                {
                    department_name = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(TranslationHelper.GetTranslation(d.DisplayName)));
                    // The translated name goes into a single-quoted attribute inside a
                    // double-quoted script string, so it is HTML-encoded and then
                    // script-string-encoded.
                    sb.AppendFormat("$(\"select#{0}_SettingDropDown option[did='d{1}']\").wrapAll(\"<optgroup label='{2}'>\");", ddlAvailableGroups.ClientID, d.DepartmentID, department_name);
                }
            }
            sb.Append(" });");

            // Registered under the key GroupItems, so the grouping runs in the browser once the
            // drop-down has been rendered.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "GroupItems", sb.ToString(), true);
        }
    }
}
