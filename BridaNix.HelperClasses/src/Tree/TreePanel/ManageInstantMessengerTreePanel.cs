using System.Web.UI;

using EvbeDex.Common;
using Telerik.Web.UI;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Tree.TreePanel
{
    /// <summary>
    /// The manage instant messenger tree
    /// </summary>
    public class ManageInstantMessengerTreePanel
    {
        /// <summary>
        /// Create the tree root node and add it to the tree panel.
        /// </summary>
        /// <param name="treeView">The tree that nodes will be created in</param>
        public static void CreateTreeRoot(Page page, RadTreeView treeView)
        {
            // Nodes appear in the order added. All but the deleted-chats node carry the IMChatTree
            // role.
            PanelTree tree = new PanelTree(page, "ManageInstantMessengerPanel", "mim");

            tree.AddNode(new AgentChats.IMNewNode() { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
            tree.AddNode(new AgentChats.IMActiveNode(true) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
            tree.AddNode(new AgentChats.IMInactiveNode(true) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
            tree.AddNode(new AgentChats.IMOnlineAgentsRootNode(true) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
            tree.AddNode(new AgentChats.DeletedAgentChatNode(AgentChats.DeletedAgentChatType.InstantMessages));

            //Map the new tree panel nodes to the RadTreeNode version
            PanelTreeRadTreeViewMapper maper = new PanelTreeRadTreeViewMapper();
            // Mapping runs only after every node has been added to the panel tree.
            maper.Map(tree, treeView);

            //Setup the static url for the iframe
            treeView.NodeExpand += new RadTreeViewEventHandler(treeView_NodeExpand);
        }

        /// <summary>
        /// Runs on every expand of this tree, so children loaded on demand also get their frame
        /// URLs.
        /// </summary>
        private static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
           STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }
    }
}
