using BridaNix.Data;
using BridaNix.HelperClasses.ChatChannels;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// This is a new instant messenger node
    /// </summary>
    public class IMNewNode : PanelTreeNode, ISecurableTreeNode, IClientSideNode
    {
        #region Tree View Properties

        /// <summary>
        /// Gets the URL for the icon
        /// </summary>
        public override string ImageUrl
        {
            // Reuses the new-ticket icon.
            get { return this.ImagePath("newticket.gif"); }
        }

        /// <summary>
        /// Gets the name of the node
        /// </summary>
        public override string Text
        {
            get { return GetString("@NewInstantMessage"); }
        }

        /// <summary>
        /// Gets the client-side command to invoke
        /// </summary>
        public string ClientSideCommand
        {
            // The script is generated on each read and runs in the browser as the node's command.
            get { return ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.Private); }
        }

        /// <summary>
        /// Gets or sets the roles
        /// </summary>
        public TreeNodeRoles[] Roles { get; set; }
        #endregion

    }
}
