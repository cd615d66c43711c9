namespace BridaNix.HelperClasses.Tree.AgentChats
{
	/// <summary>
	/// Defines a node which will be put in the treeview.
	/// </summary>
	public class ChatRoomNewNode : PanelTreeNode, ISecurableTreeNode, IClientSideNode
	{

		#region ProtectedImplementations

		/// <summary>
		/// Gets the image url.
		/// </summary>
		public override string ImageUrl
		{
			get { return ImagePath("newticket.gif"); }
		}

		/// <summary>
		/// Gets the text displayed in the node
		/// </summary>
		public override string Text
		{
			// The text comes from the "@NewChatRoom" resource key, so it follows the user's
			// language.
			get { return GetString("@NewChatRoom"); }
		}

		/// <summary>
		/// Gets the Roles associated with the node
		/// </summary>
		public TreeNodeRoles[] Roles { get; set; }

		#endregion

		#region PublicImplementations

		/// <summary>
		/// Gets the javascript command that should be used when the node is clicked
		/// </summary>
		public string ClientSideCommand
		{
			// The path is prefixed with the application's virtual root, so the window opens
			// correctly when the site runs under a sub-folder. The fixed window name makes repeat
			// clicks reuse one window.
			get { return string.Format("window.open('{0}Settings/frmChatChannelSettings.aspx', 'newchatroomwindow', 'width=800,height=600');", EvbeDex.Web.WebPath.VirtualAppPath); }
		}

		#endregion
	}
}
