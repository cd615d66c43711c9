using System;
using System.Web;

using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Related channel object to hold information about a channel
    /// </summary>
    [Serializable]
    public class AgentRelatedChannelItem
    {
        /// <summary>
        /// The channel invite type
        /// </summary>
        public ChatChannelInviteEntity.InvitationTypes Type { get; set; }

        /// <summary>
        /// The related context
        /// </summary>
        public string RelatedContext { get; set; }

        /// <summary>
        /// Constructor for a related channel.
        /// </summary>
        public AgentRelatedChannelItem()
        {
            // By default the invitation type is Unknown and there is no related context.
            Type = ChatChannelInviteEntity.InvitationTypes.Unknown;
            RelatedContext = null;
        }
    }
}
