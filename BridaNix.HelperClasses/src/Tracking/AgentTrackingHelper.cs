#region

using System;
using System.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Broadcast;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// A helper class for sending messages to Agents
    /// </summary>
    public class AgentTrackingHelper
    {
        public static void TrackLocalAgent(HttpContext context, bool isManagement, bool firstrun, string visitorId, string interactId)
        {
            UserEntity currentUserObj = isManagement ? UserHelper.ManagementUser.UserData : UserHelper.PortalUser.UserData;
            string jsInputParameter = context.Request.QueryString["inputparameter"] ?? "";

            AgentTrackingItemList.RecordUser(currentUserObj);
            var trackAgent = AgentTrackingItemList.Get(currentUserObj.UserID);
            if (trackAgent != null)
            {
                // At most one pop-up per request: an invitation is tried only when no announcement
                // was sent.
                if (!SendAgentBroadcast(context, isManagement, interactId, trackAgent))
                    SendChannelInvite(context, isManagement, interactId, trackAgent);

                // Reset invitation status back to default when doing an in page refresh.
                if (firstrun || jsInputParameter.EqualsInvariant("RESETINVITATIONSTATUS"))
                    trackAgent.ResetInvitationStatus();
                
                // Reset messaging status back to default when doing an in page refresh.
                if (firstrun || jsInputParameter.EqualsInvariant("RESETMESSAGESTATUS"))
                    trackAgent.ResetMessageStatus();
            }
        }

        /// <summary>
        /// Sends the agent a chat channel invitation
        /// </summary>
        /// <param name="context">The Http Context for the request</param>
        /// <param name="isManagement">Whether the request is from the management interface or not</param>
        /// <param name="interactId"></param>
        /// <param name="agent">The agent to send the invitation to</param>
        public static void SendChannelInvite(HttpContext context, bool isManagement, string interactId, AgentTrackingItem agent)
        {
            if (agent == null)
            {
                return;
            }

            // User currently has active message.
            if (agent.CurrentMessage != null)
            {
                return;
            }

            // The invitation is taken off the queue before the script is built, so if the script
            // comes back empty the invitation is dropped.
            var nextInvitationID = agent.DequeueNextInviteID();
            if (!nextInvitationID.HasValue)
            {
                return;
            }

            string chatTrackItemHtml = ChatChannelScriptHelper.GetNextInvitationMessageScript(UserHelper.SelectedSkin, isManagement, interactId, nextInvitationID.Value);
            if (string.IsNullOrEmpty(chatTrackItemHtml))
            {
                return;
            }

            TrackScriptFactory.SendScript(context, chatTrackItemHtml);
        }

        /// <summary>
        /// Sends the agent an announcement
        /// </summary>
        /// <param name="context">The Http Context for the request</param>
        /// <param name="isManagement">Whether the request is from the management interface or not</param>
        /// <param name="agent">The agent to send the announcement to</param>
        /// <returns>True if the agent had a message, false if not</returns>
        public static bool SendAgentBroadcast(HttpContext context, bool isManagement, string interactId, AgentTrackingItem agent)
        {
            if (agent == null)
            {
                return false;
            }

            // User currently has active invitation.
            if (agent.CurrentInvitation != null)
            {
                return false;
            }

            // Dequeued before the script is built; a message whose script comes back empty is lost
            // and false is returned.
            BroadcastMessageEntity nextBroadcast = agent.DequeueNextMessage();
            if (nextBroadcast == null)
            {
                return false;
            }

            string agentMessage = BroadcastScriptHelper.GetMessagePopupScript(context, UserHelper.SelectedSkin, interactId, nextBroadcast,
                UserHelper.GetUsersTimeZone(agent.User).ConvertFromUtc(System.DateTime.UtcNow));

            if (!string.IsNullOrEmpty(agentMessage))
            {
                TrackScriptFactory.SendScript(context, agentMessage);
                return true;
            }

            return false;
        }
    }
}
