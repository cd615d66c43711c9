/*
 * Builds the manage panel's PanelTree: group nodes, then a ticket subtree with per-brand nodes
 * from BrandCache and a spool node for system administrators only, then a chat subtree with
 * per-brand chat nodes. It then maps the tree onto the given RadTreeView and hooks NodeExpand so
 * that expanded children get their frame URLs set up. PanelTreeRadTreeViewMapper calls
 * CreateTreeRoot for "managepanel" when the session lacks that tree's countable-node dictionary.
 */
using System.Collections.Generic;
using System.Web.UI;
using Telerik.Web.UI;
using BridaNix.Data.Caching;
using BridaNix.Data;
using BridaNix.HelperClasses.Tree;

namespace BridaNix.HelperClasses.Tree.TreePanel
{
    public class ManageTreePanel
    {
        public static void CreateTreeRoot(Page page, RadTreeView tv) {
            // "ManagePanel" is the tree name the mapper keys this tree's session dictionary of
            // countable nodes on; its lowercase form is the case the mapper matches to rebuild
            // this tree.
            var pt = new PanelTree(page, "ManagePanel", "mp");
            
            pt
                .AddNode(new AllActiveGroupsPanelTreeNode())
                .AddNode(new ActiveTicketGroupsNode())
                .AddNode(new ActiveChatGroupsNode());
            var ticketsNode = pt.AddNode(
                    new GlobalTicketsNode(TicketCountCache.Instance) {Roles = new[] {TreeNodeRoles.Agent}})
                    .Expand()
                    .AddNode(new ActiveTicketsNode(TicketLevel.Root, true, 0){ Roles = new []{ TreeNodeRoles.Agent}})
                    .AddNode(new WaitingTicketsNode(TicketLevel.Root, true, 0) { Roles = new[] { TreeNodeRoles.Agent } })
                    .AddNode(new ClosedTicketsNode() { Roles = new[] { TreeNodeRoles.Agent } })
                    .AddNodes(GetBrandNodes)
                    .AddNode(new ByAgentTicketNode(TicketCountCache.Instance, TicketLevel.Root, true, 0){ Roles = new []{ TreeNodeRoles.Agent}})
                    .AddNode(new TicketsQueueNode(TicketCountCache.Instance) { Roles = new[] { TreeNodeRoles.Agent } });
            // The chain is split here so the spool node is added only for system administrators,
            // between the queue node and the deleted-ticket node.
            if (MRS.HelperClasses.UserHelper.ManagementUser.IsSysAdmin)
                ticketsNode.AddNode(new SpoolRootNode() { Roles = new[] { TreeNodeRoles.Agent } });
            ticketsNode
                    .AddNode(new DeletedTicketsNode() { Roles = new[] { TreeNodeRoles.Agent } })
                    .AddNode(new SpamTicketsNode() { Roles = new[] { TreeNodeRoles.Agent } })
                    .AddNode(new AdvancedTicketSearchNode() { Roles = new[] { TreeNodeRoles.Agent } });

            pt
                .AddNode(new GlobalChatsNode(){ Roles = new[] { TreeNodeRoles.Agent }  })
                .Expand()
                .AddNode(new ActiveChatsNode(ChatLevel.Root, true, 0))
                .AddNode(new InactiveChatsNode())
                .AddNodes(GetChatBrandNodes)
                .AddNode(new ByAgentChatNode(ChatCountCache.Instance, true))
                .AddNode(new ChatsQueueNode{IsGlobal = true})
                .AddNode(new DeletedChatsNode())
                .AddNode(new AdvancedChatSearchNode());

            // Map first removes this tree's countable-node dictionary from the session, then
            // refills it while building the RadTreeView nodes and subscribing server-side expand
            // handlers.
            var mapper = new PanelTreeRadTreeViewMapper(); 
            mapper.Map(pt, tv);

            // Subscribed after Map, so on an expand this handler runs after the handlers Map
            // attached, since a multicast event invokes subscribers in the order they were added.
            tv.NodeExpand += tv_NodeExpand;
        }

        private static void tv_NodeExpand(object sender, RadTreeNodeEventArgs e) {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }

        /// <summary>
        /// Creates one agent-role ticket node per brand in BrandCache, in its enumeration order;
        /// with no brands the list is empty and no brand nodes are contributed.
        /// </summary>
        private static List<PanelTreeNode> GetBrandNodes() {
            var list = new List<PanelTreeNode>();

            var brands = BrandCache.GetAll();
            foreach (var brand in brands) {
                list.Add(new BrandTicketsNode(true, brand.BrandID) {Roles = new[] {TreeNodeRoles.Agent}});
            }
            return list;
        }

        /// <summary>
        /// Same pattern for chats, with each brand node sharing the ChatCountCache instance.
        /// </summary>
        private static List<PanelTreeNode> GetChatBrandNodes() {
            var list = new List<PanelTreeNode>();

            var brands = BrandCache.GetAll();
            foreach (var brand in brands) {
                list.Add(new BrandChatsNode(ChatCountCache.Instance, true, brand.BrandID) {Roles = new[] {TreeNodeRoles.Agent}});
            }
            return list;
        }
    }
}
