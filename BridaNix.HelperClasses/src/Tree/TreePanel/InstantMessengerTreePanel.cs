/*
 * Builds the instant messenger panel. It creates a PanelTree named "InstantMessengerPanel" with
 * short name "wim" and four Agent-only nodes, maps it onto the RadTreeView, and sets up frame URLs
 * for children when a node expands.
 */
using System.Web.UI;
using Telerik.Web.UI;
using BridaNix.HelperClasses.Tree.AgentChats;


namespace BridaNix.HelperClasses.Tree.TreePanel
{
	public class InstantMessengerTreePanel
	{
		public static void CreateTreeRoot(Page page, RadTreeView treeView)
		{
			PanelTree root = new PanelTree(page, "InstantMessengerPanel", "wim");
			// The nodes are numbered in the order they are added, wim_0 through wim_3.
			root.AddNode(new IMNewNode() { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
			root.AddNode(new IMActiveNode(false) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
			root.AddNode(new IMInactiveNode(false) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
			root.AddNode(new IMOnlineAgentsRootNode(false) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
			PanelTreeRadTreeViewMapper pt = new PanelTreeRadTreeViewMapper();
			pt.Map(root, treeView);

			treeView.NodeExpand += new RadTreeViewEventHandler(treeView_NodeExpand);
		}

		private static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
		{
			STRadHelper.SetupURLsForFrame(e.Node.Nodes);
		}


	}
}
