/*
 * Builds the Who's On navigation tree for agents. CreateTreeRoot fills a PanelTree with fixed
 * nodes, one node for each cached brand and one for each enabled filter that has no brand, then
 * maps the tree onto a Telerik RadTreeView. Every node added here is limited to the Agent role.
 */
using System.Collections.Generic;
using Telerik.Web.UI;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Tree;

using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Tree.TreePanel
{
    public class WhosOnTreePanel
    {
        public static void CreateTreeRoot(Page page, RadTreeView treeView)
        {
            string treeviewId = "WhosOnPanel";
            string panelGroup = "wowp";
            PanelTree panelTree = new PanelTree(page, treeviewId, panelGroup);
            
            panelTree.AddNode(new WhosOnRootNode()
            {
                Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }
            });
            panelTree.AddNode(new WhosOnDensityMapNode()
            {
                Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }
            });
            
            // The nodes are added in this sequence: root, density map, brands, unbranded filters,
            // and removed users last.
            panelTree.AddNodes(GetWhosOnBrandNodes(page));
            panelTree.AddNodes(GetWhosOnRootNodes(page));

            panelTree.AddNode(new WhosOnRemovedUsersNode()
            {
                Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }
            });

            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(panelTree, treeView);
            // The handler is attached after mapping, so the child nodes loaded when any node
            // expands are passed through SetupURLsForFrame.
            treeView.NodeExpand += new RadTreeViewEventHandler(treeView_NodeExpand);
        }

        private static List<PanelTreeNode> GetWhosOnBrandNodes(Page page)
        {            
            List<PanelTreeNode> nodes = new List<PanelTreeNode>();
            foreach (BrandEntity brand in BrandCache.GetAll())
            {
                // Each brand node gets the page as its ContainingPage, as the filter nodes below
                // do.
                WhosOnBrandNode node = new WhosOnBrandNode(brand) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent }, ContainingPage = page };
                nodes.Add(node);
            }
            return nodes;
        }

        private static List<PanelTreeNode> GetWhosOnRootNodes(Page page)
        {
            List<PanelTreeNode> nodes = new List<PanelTreeNode>();
            foreach (WhosOnFilterEntity filter in WhosOnFilterCache.GetByNoBrand())
            {
                // Disabled filters are left out of the tree.
                if (filter.IsEnabled)
                {
                    nodes.Add(new WhosOnFilterNode(filter) { ContainingPage = page, Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } });
                }
            }
            return nodes;
        }

        static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }
    }
}
