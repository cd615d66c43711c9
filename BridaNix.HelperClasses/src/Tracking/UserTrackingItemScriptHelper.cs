/*
 * Builds JavaScript text that is sent to a visitor's browser to drive chat and survey invitations.
 * GetForceChatScript emits a function that opens the chat wait page straight away.
 * GetInviteChatScript and GetSurveyInviteScript configure a TrackMessage popup and pass it to
 * GetInviteMessageScript, which applies the site's position and skin settings and wraps the
 * message's generated script. Every emitted function first compares STGetVisitorCookie() with the
 * given visitor id and returns early on a mismatch, so it acts only in the targeted visitor's
 * browser. GetChatQueryString adds the department, group, user and tracking ids to the chat wait
 * page URL.
 */
using System;
using System.Linq;
using System.Text;
using static BridaNix.MRS.HelperClasses.GlobalSettings;
using System.Web;
using EvbeDex.Common;
using BridaNix.Data.Caching;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tracking
{
    public class UserTrackingItemScriptHelper
    {
        public static string GetForceChatScript(string visitorId, UserTrackingParameters chatParams)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine("function STPerformForceChat()");
            script.AppendLine("{");//    Perform Force Chat

            //  Visitor Check
            script.AppendLine("if (STGetVisitorCookie() != \"" + visitorId + "\") { return; }");

            // Single and double quotes in the message are replaced with %@SQUOTE@% and %@DQUOTE@%
            // before URL encoding, so no raw quote can end the double-quoted JavaScript string
            // literal.
            script.AppendLine("STAcceptForcedChat(\"" + Settings.FullWebPath + "Chat/frmClientChatWait.aspx?fromInvite=true&forcedChat=true&message=" + HttpUtility.UrlEncode(chatParams.Message.Replace("'", "%@SQUOTE@%").Replace("\"", "%@DQUOTE@%")) + GetChatQueryString(chatParams) + "\");");
            // Reports the Accepted state back to the server. %3D is the URL-encoded '=', so the
            // parameter reads ChatInviteState=Accepted.
            script.AppendLine("STInjectScript(\"&inputparameter=ChatInviteState%3DAccepted\", \"\");");

            script.AppendLine("}");
            script.AppendLine("STPerformForceChat();");
            return script.ToString();
        }
        public static string GetSurveyInviteScript(HttpContext context, string visitorId, string interactId, UserTrackingParameters chatParams)
        {
            TrackMessage msg = new TrackMessage()
            {
                Title = ResourceManager.GetGlobalResourceString("~WhosOn_SurveyInvitation"),
                Type = TrackMessage.MessageType.Alert,
                InteractID = interactId,

                Message = chatParams.Message,
                AvatarIconURL = "AgentIcon.gif",

                NameTextBox =
                {
                    LabelText = ResourceManager.GetGlobalResourceString("~WhosOn_Name")
                },
                EmailTextBox =
                {
                    LabelText = ResourceManager.GetGlobalResourceString("~WhosOn_Email")
                },
            };

            // The survey popup hides the name and email fields, the sender name and the avatar; it
            // only offers the survey link.
            msg.ShowFields = false;
            msg.ShowFromName = false;
            msg.ShowAvatar = false;
            msg.IsSecureConnection = context.Request.IsSecureConnection;

            // Accept opens SurveyUrl in a 600 by 600 resizable window named "survey".
            msg.AcceptButton.OnClick = string.Format("window.open('{0}', '{1}', 'width=600,height=600,resizable=yes,scrollbars=yes,status=yes');", chatParams.SurveyUrl, "survey");
            return GetInviteMessageScript(chatParams, msg, interactId, visitorId);
        }

        public static string GetInviteChatScript(HttpContext context, string visitorId, string interactId, UserTrackingParameters chatParams)
        {
            TrackMessage msg = new TrackMessage()
            {
                Title = ResourceManager.GetGlobalResourceString("~WhosOn_ChatInvitation"),
                Type = TrackMessage.MessageType.Alert,
                InteractID = interactId,

                Message = chatParams.Message,
                FromName = chatParams.SendingUser.DisplayNameForChat,
                AvatarIconURL = "AgentIcon.gif",

                NameTextBox =
                {
                    LabelText = ResourceManager.GetGlobalResourceString("~WhosOn_Name")
                },
                EmailTextBox =
                {
                    LabelText = ResourceManager.GetGlobalResourceString("~WhosOn_Email")
                },
            };


            // Unlike the forced-chat script, a null message is treated as empty here before the
            // quote markers are substituted.
            string args = Settings.FullWebPath + "Chat/frmClientChatWait.aspx?fromInvite=true&message=" + HttpUtility.UrlEncode((chatParams.Message ?? string.Empty).Replace("'", "%@SQUOTE@%").Replace("\"", "%@DQUOTE@%")) + GetChatQueryString(chatParams);
            // The sender's name is shown only if that user's DisplayNameInChat setting is true; it
            // defaults to false when unset.
            bool showFromName = UserSettingsCache.GetBoolSetting(chatParams.SendingUser.UserID, UserSettingEntity.Keys.DisplayNameInChat, false);

            // do to the nature of the multiple ajax messages, unique IDs need to be set
            Random r = new Random(Environment.TickCount);
            // Produces a prefix such as "ST_1234567", with the number between 0 and 23333220, so
            // the name and email textbox IDs differ between several invitation popups on one page.
            string rString = "ST_" + r.Next(0, 23333221);

            msg.NameTextBox.ID = rString + "_txtName";
            msg.EmailTextBox.ID = rString + "_txtEmail";

            msg.ShowFields = true;
            msg.ShowFromName = showFromName;
            msg.ShowAvatar = true;
            msg.IsSecureConnection = context.Request.IsSecureConnection;

            // Accept passes the chat URL, the interact id and both textbox IDs, so the client
            // script can read the name and email the visitor typed.
            msg.AcceptButton.OnClick = "STAcceptChatInvite('" + args + "', '" + interactId + "', '" + msg.NameTextBox.ID + "', '" + msg.EmailTextBox.ID + "');";
            // Reject reports ChatInviteState=Rejected^userId; %5E decodes to '^'. For example,
            // sending user 42 gives "ChatInviteState%3DRejected%5E42".
            msg.RejectButton.OnClick = "STInjectScript('&interactId=" + interactId + "&inputparameter=ChatInviteState%3DRejected%5E" + chatParams.SendingUser.UserID + "', '');";

            // If the popup is left unanswered for DB_ChatAbandonTimeMS, OnTimeout reports the
            // Ignored state in the same format as Reject.
            msg.Timeout = Settings.DB_ChatAbandonTimeMS;
            msg.OnTimeout = "STInjectScript('&interactId=" + interactId + "&inputparameter=ChatInviteState%3DIgnored%5E" + chatParams.SendingUser.UserID + "', '');";

            return GetInviteMessageScript(chatParams, msg, interactId, visitorId);
        }

        private static string GetInviteMessageScript(UserTrackingParameters chatParams, TrackMessage msg, string interactId, string visitorId)
        {
            string script = string.Empty;
            // Returns an empty string when chatParams is null or the message is empty, so no popup
            // script is produced.
            if (chatParams != null && !string.IsNullOrEmpty(chatParams.Message))
            {
                // Normalize settings
                string skinName = !String.IsNullOrEmpty(Settings.DB_SelectedSkin) ? Settings.DB_SelectedSkin : "Horizon";

                // Matching is case-insensitive through ToLowerInvariant. An unrecognised value
                // leaves the message's existing alignment unchanged; the same holds for the
                // vertical switch below.
                switch (Settings.DB_WhosOnlineHorizontalAlign.ToLowerInvariant())
                {
                    case "left":
                        msg.HorizontalAlign = TrackMessage.HAlignType.Left;
                        break;

                    case "center":
                        msg.HorizontalAlign = TrackMessage.HAlignType.Center;
                        break;

                    case "right":
                        msg.HorizontalAlign = TrackMessage.HAlignType.Right;
                        break;
                }

                switch (Settings.DB_WhosOnlineVerticalAlign.ToLowerInvariant())
                {
                    case "top":
                        msg.VerticalAlign = TrackMessage.VAlignType.Top;
                        break;

                    case "center":
                        msg.VerticalAlign = TrackMessage.VAlignType.Center;
                        break;

                    case "bottom":
                        msg.VerticalAlign = TrackMessage.VAlignType.Bottom;
                        break;
                }

                // This replaces the Alert type set by both callers, so every invitation popup is
                // emitted as a Confirmation.
                msg.Type = TrackMessage.MessageType.Confirmation;
                msg.HorizontalOffset = Settings.DB_WhosOnlineHorizontalOffset;
                msg.VerticalOffset = Settings.DB_WhosOnlineVerticalOffset;
                msg.IsAbsolutePositioned = Settings.DB_WhosOnlineAbsolutePosition;
                msg.ThemeName = skinName;
                msg.AcceptButton.Text = ResourceManager.GetGlobalResourceString("~WhosOn_Accept");
                msg.RejectButton.Text = ResourceManager.GetGlobalResourceString("~WhosOn_Reject");


                StringBuilder buffer = new StringBuilder();
                buffer.AppendLine("function STSendChatInvitation()");
                buffer.AppendLine("{");
                //  Visitor Check
                buffer.AppendLine("if (STGetVisitorCookie() != \"" + visitorId + "\") { return; }");
                // The message's own script runs inside the wrapper, after the visitor check.
                buffer.AppendLine(msg.GenerateScript());
                buffer.AppendLine("}");
                buffer.AppendLine("STSendChatInvitation();");

                script = buffer.ToString();
            }

            return script;
        }

        private static string GetChatQueryString(UserTrackingParameters chatParams)
        {
            StringBuilder buffer = new StringBuilder();
            // Concatenating a nullable int prints its value. For example, DepartmentID 5, no
            // group, user 42 and no tracking id give "&departmentId=5&userId=42". The values are
            // appended without URL encoding.
            buffer.Append(chatParams.DepartmentID.HasValue ? "&departmentId=" + chatParams.DepartmentID : string.Empty);
            buffer.Append(chatParams.GroupID.HasValue ? "&groupId=" + chatParams.GroupID : string.Empty);
            // A UserID of 0 or less is left out of the query string.
            buffer.Append(chatParams.SendingUser.UserID > 0 ? "&userId=" + chatParams.SendingUser.UserID : string.Empty);
            buffer.Append(!String.IsNullOrEmpty(chatParams.TrackingID) ? "&trackingId=" + chatParams.TrackingID : string.Empty);
            return buffer.ToString();
        }
    }
}
