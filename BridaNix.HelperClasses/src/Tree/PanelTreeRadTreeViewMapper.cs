using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web;
using System.Web.SessionState;
using Telerik.Web.UI;
using BridaNix.HelperClasses.Tree.TreePanel;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// This class is responsible for taking a <see cref="PanelTree"/> and turning it into the equivalent <see cref="Telerik.Web.UI.RadTreeView"/>.
    /// </summary>
    public class PanelTreeRadTreeViewMapper
    {
        /// <summary>
        /// This turns a panel tree into its radtreeview equivalent.
        /// </summary>
        /// <param name="tree">The <see cref="PanelTree"/> that needs to be placed onto the
        /// <see cref="Telerik.Web.UI.RadTreeView"/>.</param>
        /// <param name="treeView">The <see cref="Telerik.Web.UI.RadTreeView"/> onto which the <see cref="PanelTree"/>
        /// must be placed.</param>
        public void Map(PanelTree tree, RadTreeView treeView) {
            // Always flush the countables when the map is initially called.
            HttpContext.Current.Session.Remove("PanelTreeRadTreeViewMapper" + tree.TreeName);

            // Each top-level node is added to the view before its children are mapped into it.
            foreach (PanelTreeNode node in tree.Nodes) {
                var rtn = GetNewRadTreeNode(node, treeView);
                treeView.Nodes.Add(rtn);
                RecursiveAddNodes(node, rtn, treeView);
            }
        }

        /// <summary>
        /// This turns a panel tree into its radtreeview equivalent.
        /// </summary>
        /// <param name="currentNode">The current absolute "root" of the tree.</param>
        /// <param name="currentRadTreeNode">The equivalent of the absolute root in the RadTreeView.</param>
        /// <param name="containingTree">The RadTreeView that contains the currentNode.</param>
        public void Map(PanelTreeNode currentNode, RadTreeNode currentRadTreeNode, RadTreeView containingTree) {
            RecursiveAddNodes(currentNode, currentRadTreeNode, containingTree);
        }

        #region Helpers

        /// <summary>
        /// This gets the list of "countable" nodes. For special handling.
        /// </summary>
        /// <param name="treeName">The name of the tree. Used to find which tree to get from the session.</param>
        /// <returns>The dictionary of countable nodes by treename.</returns>
        public Dictionary<string, NodeContextBase> GetCountableNodesForTreeByName(string treeName) {
            // A fresh Page is passed only so a tree root can be built when the session holds no
            // entry yet.
            return GetCountableNodesForTreeByName(new Page(), treeName);
        }

        /// <summary>
        /// This gets the list of "countable" nodes. For special handling.
        /// </summary>
        /// <param name="treeName">The name of the tree. Used to find which tree to get from the session.</param>
        /// <param name="page">The page object.</param>
        /// <returns>The dictionary of countable nodes by treename.</returns>
        public Dictionary<string, NodeContextBase> GetCountableNodesForTreeByName(Page page, string treeName) {
            // When the session has no entry, building the named tree fills it through
            // AddCountableNode during mapping, since Map starts by removing it.
            if (HttpContext.Current.Session["PanelTreeRadTreeViewMapper" + treeName] == null) {
                var trev = new RadTreeView();
                // Names are matched case-insensitively here, but the session key keeps the
                // caller's case, so the entry must be stored under the same casing.
                switch (treeName.ToLowerInvariant()) {
                    case "managepanel":
                        TreePanel.ManageTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "workspacepanel":
                        TreePanel.WorkspaceTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "manageagentchatspanel":
                        TreePanel.ManageAgentChatsTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "agentchatspanel":
                        TreePanel.AgentChatsTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "instantmessengerpanel":
                        TreePanel.InstantMessengerTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "manageinstantmessengerpanel":
                        TreePanel.ManageInstantMessengerTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "managewhosonpanel":
                        TreePanel.ManageWhosOnTreePanel.CreateTreeRoot(page, trev);
                        break;
                    case "whosonpanel":
                        TreePanel.WhosOnTreePanel.CreateTreeRoot(page, trev);
                        break;
                    default:
                        // Unknown tree names get an empty dictionary so the cast below returns a
                        // dictionary and not null.
                        HttpContext.Current.Session["PanelTreeRadTreeViewMapper" + treeName] = new Dictionary<string, NodeContextBase>();
                        break;
                }
            }

            return (Dictionary<string, NodeContextBase>)HttpContext.Current.Session["PanelTreeRadTreeViewMapper" + treeName];
        }

        /// <summary>
        /// This adds a node to the countable nodes list.
        /// </summary>
        /// <param name="treeName">The treename.</param>
        /// <param name="nodeId">The node's id. Needs to match the tree.</param>
        /// <param name="nodeContext">Thenode context. Used for determining the count.</param>
        public void AddCountableNode(string treeName, string nodeId, NodeContextBase nodeContext) {
            var dict = ((Dictionary<string, NodeContextBase>)HttpContext.Current.Session["PanelTreeRadTreeViewMapper" + treeName]);
            if (dict == null) {
                dict = new Dictionary<string, NodeContextBase>();
                HttpContext.Current.Session["PanelTreeRadTreeViewMapper" + treeName] = dict;
            }

            // The first context stored for a node id is kept; later duplicates are ignored.
            if (!dict.ContainsKey(nodeId)) {
                dict.Add(nodeId, nodeContext);
            }
        }
        #endregion

        #region Privates

        private void RecursiveAddNodes(PanelTreeNode rootTreeNode, RadTreeNode rootRadTreeNode, RadTreeView treeView) {
            foreach (PanelTreeNode node in rootTreeNode.Nodes) {
                var rtn = GetNewRadTreeNode(node, treeView);
                rootRadTreeNode.Nodes.Add(rtn);
                RecursiveAddNodes(node, rtn, treeView);
            }
        }

        private RadTreeNode GetNewRadTreeNode(PanelTreeNode treeNode, RadTreeView treeView) {
            string text = treeNode.Text;
            if (treeNode is ICountablePanelTreeNode) {
                var itn = treeNode as ICountablePanelTreeNode;
                
                // The count is not loaded here; the format only wraps the text and the count is
                // filled in by the page later.
                text = string.Format(itn.CountMoreThanZeroFormat, text); // No need to load the count, the page will handle that.
                // Registers the node so its count can be looked up by id for this tree later in
                // the session.
                AddCountableNode(treeNode.ContainingTree.TreeName, treeNode.ID, itn.GetContext());
            }

            var isServerSideExpandable = treeNode is IServerSideExpandableTreeNode;
            if (isServerSideExpandable) {
                var sse = treeNode as IServerSideExpandableTreeNode;
                if (sse != null) {
                    if (treeNode.Expanded) {
                        // Already-expanded nodes get their children straight away; collapsed ones
                        // load them through the expand event.
                        sse.PreaddChildren();
                    }
                    else {
                        // Each mapping adds another handler; the view is expected to be rebuilt
                        // per request, otherwise handlers pile up.
                        treeView.NodeExpand += sse.HandleNodeExpandEvent;
                    }
                    // Recursively subscribe to expand event for all expandable children

                    var childrenNodes = sse.GetChildren();
                    // Descendants are subscribed as well, because NodeExpand is raised on the view
                    // and not on a single node.
                    foreach (PanelTreeNode child in childrenNodes) {
                        RecursivelySubscribeToExpandEvent(child, treeView);
                    }
                }
            }

            // Server-side expansion is used when the node is collapsed or has no child nodes yet,
            // so the server can supply them.
            var rn = new RadTreeNode
                         {
                             Text = text,
                             ImageUrl = treeNode.ImageUrl,
                             Expanded = treeNode.Expanded,
                             Value = treeNode.ID,
                             ExpandMode =
                                 isServerSideExpandable && (!treeNode.Expanded || treeNode.Nodes.Count == 0)
                                     ? TreeNodeExpandMode.ServerSide
                                     : TreeNodeExpandMode.ClientSide
                         };

            // Stores the node id for lookups on the client side.
            rn.Attributes["searchable"] = treeNode.ID;

            // Handle navigable nodes
            var nav = treeNode as INavigableTreeNode;
            if (nav != null)
            {
                // A navigable node's context URL takes priority over its fixed NavigateUrl.
                rn.NavigateUrl = nav.GetContext().GetUrl();
            }
            else if (!string.IsNullOrEmpty(treeNode.NavigateUrl))
            {
                rn.NavigateUrl = treeNode.NavigateUrl;
            }

            // Handle securable nodes
            var securable = treeNode as ISecurableTreeNode;
            // Nodes with no roles get no Roles attribute, so no role filter applies to them.
            if (securable != null && securable.Roles != null) {
                // Enumerates all the role values, turns them to string, joins them with comma.
                var roles = new List<string>();
                foreach (TreeNodeRoles role in securable.Roles)
                {
                    roles.Add(role.ToString());
                }
                var roleString = roles.ToArray().Join(",");
                rn.Attributes.Add("Roles", roleString);
            }

            // Handle client-side nodes
            var clientNode = treeNode as IClientSideNode;
            if (clientNode != null) {
                rn.Attributes.Add("ClientSideCommand", clientNode.ClientSideCommand);
            }

            return rn;
        }

        private static void RecursivelySubscribeToExpandEvent(PanelTreeNode node, RadTreeView treeView) {
            var serverSide = node as IServerSideExpandableTreeNode;
            if (serverSide != null) {
                treeView.NodeExpand += serverSide.HandleNodeExpandEvent;
                var children = serverSide.GetChildren();
                foreach (PanelTreeNode child in children) {
                    RecursivelySubscribeToExpandEvent(child, treeView);
                }
            }
        }
        #endregion
    }
}
