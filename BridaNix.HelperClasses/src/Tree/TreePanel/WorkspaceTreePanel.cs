using System.Web.UI;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree.TreePanel
{
    /// <summary>
    /// The signed-in agent's own tree: a new ticket, the agent's tickets (with waiting, closed and
    /// spam below them) and the agent's chats.
    /// </summary>
    public class WorkspaceTreePanel
    {
        public static void CreateTreeRoot(Page page, RadTreeView tv)
        {
            int agentId = MRS.HelperClasses.UserHelper.ManagementUser.UserID;
            var pt = new PanelTree(page, "WorkspacePanel", "wp");

            pt.AddNode(new NewTicketNode());
            pt.AddNode(new MyTicketsNode(agentId) { Roles = new[] { TreeNodeRoles.Agent } })
                .Expand()
                .AddNode(new WaitingTicketsNode(TicketLevel.Agent, false, agentId) { Roles = new[] { TreeNodeRoles.Agent } })
                .AddNode(new ClosedTicketsNode() { Roles = new[] { TreeNodeRoles.Agent } })
                .AddNode(new SpamTicketsNode(agentId) { Roles = new[] { TreeNodeRoles.Agent } });
            pt.AddNode(new MyChatsNode(agentId) { Roles = new[] { TreeNodeRoles.Agent } });

            var mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(pt, tv);

            tv.NodeExpand += tv_NodeExpand;
        }

        private static void tv_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }
    }
}
