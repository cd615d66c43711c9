/*
 * Builds the agent chats panel. It creates a PanelTree named "AgentChatsPanel" with short name
 * "ac" and adds active, inactive and root chat room nodes limited to the Agent role. It maps the
 * tree onto the RadTreeView and hooks NodeExpand so that expanded children get their frame URLs
 * from STRadHelper.
 */
using System.Web.UI;
using Telerik.Web.UI;
using BridaNix.HelperClasses.Tree.AgentChats;
using System.Web;
using EvbeDex.Common;
using BridaNix.HelperClasses.ChatChannels;


namespace BridaNix.HelperClasses.Tree.TreePanel
{
	public class AgentChatsTreePanel
	{
		public static void CreateTreeRoot(Page page, RadTreeView treeView)
		{
			PanelTree root = new PanelTree(page, "AgentChatsPanel", "ac");

            PanelTreeRadTreeViewMapper pt;

            root.AddNode(new ChatRoomActiveNode(false) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page});
            root.AddNode(new ChatRoomInactiveNode(false) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page});
            // AddNode returns the node it added, so the channel nodes from ChatChannelHelper are
            // attached beneath the chat room root node, which has the ID "ac_2".
            root.AddNode(new ChatRoomRootNode(false) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page}).AddNodes(ChatChannelHelper.GetChannelNodes(false, page));
            
            
            
			pt = new PanelTreeRadTreeViewMapper();
			pt.Map(root, treeView);


            treeView.NodeExpand += new RadTreeViewEventHandler(treeView_NodeExpand);
		}

        private static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }

	}
}
