/*
 * Builds the who's-on management tree and binds it to a Telerik tree view. Nodes are added in a
 * fixed order: a root node, a density map node, one node per cached brand, one node per enabled
 * filter that has no brand, and a removed-users node last. The panel tree is then mapped onto the
 * tree view. An expand handler is attached afterwards so that expanded children get their frame
 * URLs set up.
 */
using System.Collections.Generic;
using System.Web.UI;
using Telerik.Web.UI;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Tree;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.HelperClasses.Tree.TreePanel
{
    public class ManageWhosOnTreePanel
    {
        public static void CreateTreeRoot(System.Web.UI.Page page, Telerik.Web.UI.RadTreeView treeView)
        {
            string nodeIdString = "ManageWhosOnPanel";
            string prefixString = "womp";
            PanelTree tree = new PanelTree(page, nodeIdString, prefixString);
            // Roles here is a one-element array holding the enum's default value, while the brand
            // and filter nodes get the Agent role.
            tree.AddNode(new WhosOnRootNode() { Roles = new TreeNodeRoles[1] });
            tree.AddNode(new WhosOnDensityMapNode() { Roles = new TreeNodeRoles[1] });
            tree.AddNodes(GetWhosOnBrandNodes(page));
            tree.AddNodes(GetWhosOnRootNodes(page));
            tree.AddNode(new WhosOnRemovedUsersNode() { Roles = new TreeNodeRoles[1] });
            var mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(tree, treeView);
            treeView.NodeExpand += treeView_NodeExpand;
        }

        private static List<PanelTreeNode> GetWhosOnBrandNodes(Page page)
        {
            var panelTreeNodes = new List<PanelTreeNode>();

            var brands = BrandCache.GetAll();

            foreach (var brandEntity in brands)
            {
                var node = new WhosOnBrandNode(brandEntity) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent } , ContainingPage = page};

                panelTreeNodes.Add(node);
            }
            return panelTreeNodes;
        }

        private static List<PanelTreeNode> GetWhosOnRootNodes(Page page)
        {
            var panelTreeNodes = new List<PanelTreeNode>();
            var chatRootNodes = WhosOnFilterCache.GetByNoBrand();
            foreach (var chatRootNode in chatRootNodes)
            {
                // Disabled filters are skipped, so they get no node in the tree.
                if(chatRootNode.IsEnabled)
                    panelTreeNodes.Add(new WhosOnFilterNode(chatRootNode) { Roles = new TreeNodeRoles[] { TreeNodeRoles.Agent}, ContainingPage = page });
            }
            return panelTreeNodes;
        }

        private static void treeView_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            STRadHelper.SetupURLsForFrame(e.Node.Nodes);
        }
    }
}
