using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.Web;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Tree node whose expanded state lives in session state, keyed by ID, so it survives the tree
    /// being rebuilt on each page load.
    /// </summary>
    public class PanelTreeNode : IComparable<PanelTreeNode>
    {
        private readonly string _Text;
        private readonly string _ImageUrl;
        private string _NavigateUrl;

        public virtual string Text
        {
            get { return _Text; }
        }

        public virtual string ImageUrl
        {
            get { return _ImageUrl; }
        }

        /// <summary>
        /// This needs to be unique to the node context (so we can do math on it), but needs to be retrievable
        /// as the same ID each roundtrip to the server, so we can find a given node's state and update it
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Whether this node is expanded or not.  The node is stored in session because Telerik doesn't persist 
        /// the expansion state of a tree (reloads it each page load), so without this property, it'll lose its
        /// expanded state each refresh.  We need a way to apply this expanded state each page load, which can
        /// be done by setting it to the node when the nodes are regenerated for each page load.
        /// </summary>
        public bool Expanded
        {
            get
            {
                // A missing session entry reads as collapsed; the default is written back so later
                // reads find a stored bool.
                if (HttpContext.Current.Session[ID + "Tree_Expanded"] == null)
                {
                    HttpContext.Current.Session[ID + "Tree_Expanded"] = false;
                }

                return (bool) HttpContext.Current.Session[ID + "Tree_Expanded"];
            }
            // Setting this before ID is assigned stores the value under a key built from a null
            // ID, which is not the key later reads use.
            set { HttpContext.Current.Session[ID + "Tree_Expanded"] = value; }
        }

        public Page ContainingPage { get; set; }

        public List<PanelTreeNode> Nodes { get; private set; }

        public PanelTreeNode Parent { get; internal set; }

        public PanelTree ContainingTree { get; internal set; }

        public virtual string NavigateUrl
        {
            get { return _NavigateUrl; }
        }

        /// <summary>
        /// Sets Expanded to true.
        /// </summary>
        /// <returns>The instance of PanelTreeNode for fluency.</returns>
        public PanelTreeNode Expand()
        {
            Expanded = true;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the PanelTreeNode class.
        /// </summary>
        public PanelTreeNode()
        {
            Nodes = new List<PanelTreeNode>();
        }

        public PanelTreeNode(string text, string imageUrl)
            : this()
        {
            _Text = text;
            _ImageUrl = imageUrl;
        }

        public PanelTreeNode(string text, string imageUrl, string navigateUrl)
            : this(text, imageUrl)
        {
            _NavigateUrl = navigateUrl;
        }

        /// <summary>
        /// Compares other against this, so sorting with this comparer puts IDs in descending order.
        /// Throws if either ID is null.
        /// </summary>
        public int CompareTo(PanelTreeNode other)
        {
            return other.ID.CompareTo(ID);
        }

        protected static string GetString(string val)
        {
            return ResourceManager.GetGlobalResourceString(val);
        }

        /// <summary>
        /// Needs ContainingPage set first; nodes built outside AddNode must get it assigned
        /// explicitly.
        /// </summary>
        protected string ImagePath(string image)
        {
            return WebPath.VirtualAppPath + "App_Themes/" + ContainingPage.Theme + "/images/16x16/" + image;
        }

        /// <summary>
        /// Adds a node to the current node, with appropriate parent and childset 
        /// settings and ID generation.
        /// </summary>
        /// <param name="node">Node to add to the current node.</param>
        /// <returns>The node itself.</returns>
        public PanelTreeNode AddNode(PanelTreeNode node)
        {
            // Parent, tree and page must be assigned before GetNodeID, since the ID is derived
            // from the node's place in the tree.
            node.Parent = this;
            node.ContainingTree = ContainingTree;
            node.ContainingPage = ContainingPage;
            node.ID = PanelTree.GetNodeID(node);
            // Descendants added to the node before it joined the tree get their links and IDs
            // fixed here.
            Nodes.Add(SetRecursiveChildren(node));
            return this;
        }

        /// <summary>
        /// Adds a list of nodes using the getter function provided to the root.
        /// </summary>
        /// <param name="getNodesFunction">Function accepting no parameters and yielding a List of PanelTreeNodes.</param>
        /// <returns>The instance of PanelTreeNode for fluency.</returns>
        public PanelTreeNode AddNodes(Func<List<PanelTreeNode>> getNodesFunction)
        {
            // The getter runs on every call, so calling this twice appends a second set of
            // children.
            List<PanelTreeNode> nodes = getNodesFunction();
            foreach (PanelTreeNode node in nodes)
            {
                node.Parent = this;
                node.ContainingTree = ContainingTree;
                node.ContainingPage = ContainingPage;
                node.ID = PanelTree.GetNodeID(node);
                Nodes.Add(SetRecursiveChildren(node));
            }

            return this;
        }

        /// <summary>
        /// Adds a list of nodes to the root, with appropriate parent and childset settings and ID
        /// generation.
        /// </summary>
        /// <param name="nodes">Nodes to add to the current node.</param>
        /// <returns>The instance of PanelTreeNode for fluency.</returns>
        public PanelTreeNode AddNodes(List<PanelTreeNode> nodes)
        {
            foreach (PanelTreeNode node in nodes)
            {
                node.Parent = this;
                node.ContainingTree = ContainingTree;
                node.ContainingPage = ContainingPage;
                node.ID = PanelTree.GetNodeID(node);
                Nodes.Add(SetRecursiveChildren(node));
            }
            return this;
        }

        /// <summary>
        /// Every descendant's Parent is set to its own direct parent, and each descendant's ID is
        /// its parent's ID followed by its position, as AddNode numbers children.
        /// </summary>
        public PanelTreeNode SetRecursiveChildren(PanelTreeNode childNode)
        {
            int position = 0;
            foreach (PanelTreeNode node in childNode.Nodes)
            {
                node.Parent = childNode;
                node.ContainingTree = ContainingTree;
                node.ContainingPage = ContainingPage;
                node.ID = String.Format("{0}_{1}", childNode.ID, position++);

                if (node.Nodes.Count > 0)
                    SetRecursiveChildren(node);
            }
            return childNode;
        }
    }
}
