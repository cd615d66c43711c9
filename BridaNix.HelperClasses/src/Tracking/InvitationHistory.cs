/*
 * Holds one entry of a visitor's chat-invitation history: the action taken, the page URL and
 * title, when it happened, which agent, group and department acted, and the name and email the
 * visitor gave. The agent, group and department IDs use -1 for "none", and the matching name
 * properties look the ID up in UserCache, GroupCache or DepartmentCache. They return null when the
 * ID is -1 or when the lookup throws. The class is marked serializable.
 */
using System;

using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Tracking
{
    [Serializable]
    public class InvitationHistory
    {
        public UserTrackingItem.ChatInviteState ActionState { get; set; }

        public string ActionString
        {
            get 
            {
                // None is shown as an empty string rather than being looked up as a resource.
                if (ActionState == UserTrackingItem.ChatInviteState.None)
                    return "";

                if (ActionState == UserTrackingItem.ChatInviteState.Accepted)
                {
                    return GlobalStrings.Active;
                }
                else
                {
                    // Any other state is looked up by a resource key made of "@" plus the enum
                    // member name, so a member named Rejected would be looked up as "@Rejected".
                    return ResourceManager.GetGlobalResourceString("@" + ActionState);
                }
            }
        }

        public string PageURL { get; set; }
        public string PageTitle { get; set; }

        public int ActingAgentID { get; set; }
        public string ActingAgent
        {
            get
            {
                try
                {
                    // -1, the constructor default, means no agent. Any exception thrown while
                    // resolving the name falls into the empty catch, and the property returns
                    // null.
                    if (ActingAgentID > -1)
                        return UserCache.GetSpecificAgent(ActingAgentID).UserName;
                    else
                        return null;
                }
                catch { }
                return null;
            }
        }

        public int ActingGroupID { get; set; }
        public string ActingGroup
        {
            get
            {
                try
                {
                    // Same pattern as ActingAgent: -1 or any exception during the cache lookup
                    // gives null.
                    if (ActingGroupID > -1)
                        return GroupCache.Get(ActingGroupID).GroupName;
                    else
                        return null;
                }
                catch { }

                return null;
            }
        }

        public int ActingDepartmentID { get; set; }
        public string ActingDepartment
        {
            get
            {
                try
                {
                    // Same pattern again, resolving the department's DisplayName from
                    // DepartmentCache.
                    if (ActingDepartmentID > -1)
                        return DepartmentCache.Get(ActingDepartmentID).DisplayName;
                    else
                        return null;
                }
                catch { }
                return null;
            }
        }

        public DateTime OccurredAtUTC { get; set; }

        /// <summary>
        /// The name given by the external user when chat was accepted
        /// </summary>
        public string UsersName { get; set; }
        /// <summary>
        /// The email given by the external user when chat was accepted
        /// </summary>
        public string UsersEmail { get; set; }
            
        /// <summary>
        /// The defaults mark a blank entry: state None, empty strings, -1 for every acting ID and
        /// DateTime.MinValue until a time is set.
        /// </summary>
        public InvitationHistory()
        {
            ActionState = UserTrackingItem.ChatInviteState.None;
            PageURL = string.Empty;
            ActingAgentID = -1;
            ActingGroupID = -1;
            ActingDepartmentID = -1;
            OccurredAtUTC = DateTime.MinValue;
            UsersName = string.Empty;
            UsersEmail = string.Empty;
        }
    }
}
