/*
 * Builds the manage-agent-chats panel tree and maps it onto the given RadTreeView. The tree holds
 * new, active and inactive chat room nodes, an expanded chat room root with every active
 * persistent channel, and deleted chat rooms. When a node expands, the handler sets up frame URLs
 * for that node's children.
 */
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree.TreePanel
{
    public class ManageAgentChatsTreePanel
    {
        public static void CreateTreeRoot(System.Web.UI.Page page, RadTreeView treeView)
        {
            var tree = new PanelTree(page, "ManageAgentChatsPanel", "mac");

            tree.AddNode(new AgentChats.ChatRoomNewNode() { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page });
            tree.AddNode(new AgentChats.ChatRoomActiveNode(true) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page });
            tree.AddNode(new AgentChats.ChatRoomInactiveNode(true) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page });
            // The root is expanded and filled up front with manage-mode channel nodes, so no
            // access filtering applies to them.
            tree.AddNode(new AgentChats.ChatRoomRootNode(true) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page }).Expand().AddNodes(ChatChannels.ChatChannelHelper.GetChannelNodes(true, page));
            // Added without roles or a page, unlike the nodes above it.
            tree.AddNode(new AgentChats.DeletedAgentChatNode(AgentChats.DeletedAgentChatType.ChatRooms));

            var converter = new PanelTreeRadTreeViewMapper();
            converter.Map(tree, treeView);

            treeView.NodeExpand += new RadTreeViewEventHandler(treeView_NodeExpand);
        }

        private static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }
    }
}
