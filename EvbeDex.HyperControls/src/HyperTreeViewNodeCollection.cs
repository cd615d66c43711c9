/*
 * Holds one tree-view level's nodes and mirrors them as child controls of Parent, so each node
 * added through Add or Insert also joins Parent.Controls. The search, image-path and function-map
 * methods recurse into each node's own Nodes, walking the subtree depth-first in pre-order. Adding
 * a node finds the nearest HyperTreeView ancestor and stores it as RootTree both here and on the
 * node's Nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A collection of HyperTreeViewNode objects
    /// </summary>
    public sealed class HyperTreeViewNodeCollection : CollectionBase 
    {
        /// <summary>
        /// Control that receives added nodes as children; Render compares it with RootTree to tell
        /// whether this collection is the top level.
        /// </summary>
        public Control Parent;
        public HyperTreeView RootTree;
        
        private int controlCounter = 0; // keep an increasing number (scoped to this container) for nodes that don't define ids

        public HyperTreeViewNodeCollection(Control Parent, HyperTreeView Root)
        {
            RootTree = Root;
            this.Parent = Parent;
        }

        /// <summary>
        /// Walks the subtree depth-first and maps each node's ClientID to its ClientSideCommand;
        /// nodes with no command get no entry, and a repeated ClientID keeps the last command
        /// written.
        /// </summary>
        internal void BuildFunctionMap(Dictionary<string, string> funcMap)
        {
            foreach (HyperTreeViewNode htvNode in this.List)
            {
                if (htvNode.ClientSideCommand.HasValue())
                {
                    funcMap[htvNode.ClientID] = htvNode.ClientSideCommand;
                }

                if (htvNode.Nodes.Count > 0)
                {
                    htvNode.Nodes.BuildFunctionMap(funcMap);
                }
            }
        }

        public void SetImagePaths(string rootPath)
        {
            foreach (HyperTreeViewNode htvNode in this.List)
            {
                // Plain concatenation, so rootPath needs its own trailing separator: "images/"
                // plus "leaf.gif" gives "images/leaf.gif", but "images" gives "imagesleaf.gif".
                htvNode.FullImagePath = (rootPath + htvNode.ImageName);
                if (htvNode.Nodes.Count > 0)
                {
                    htvNode.Nodes.SetImagePaths(rootPath);
                }
            }
        }

        /// <summary>
        /// Pre-order search: a selected node is returned before its children are searched, and the
        /// first selected node met wins; null when none is selected.
        /// </summary>
        public HyperTreeViewNode FindSelectedNode()
        {
            foreach (HyperTreeViewNode htvNode in this.List)
            {
                if (htvNode.Selected)
                {
                    return htvNode;
                }
                else if (htvNode.Nodes.Count > 0)
                {
                    HyperTreeViewNode node = htvNode.Nodes.FindSelectedNode();
                    if (node != null)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        public HyperTreeViewNode FindNodeByValue(string value)
        {
            foreach (HyperTreeViewNode htvNode in this.List)
            {
                if (htvNode.Value == value)
                {
                    return htvNode;
                }
                else if (htvNode.Nodes.Count > 0)
                {
                    HyperTreeViewNode node = htvNode.Nodes.FindNodeByValue(value);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }

            return null;
        }
        public HyperTreeViewNode FindNodeByName(string name)
        {
            foreach (HyperTreeViewNode htvNode in this.List)
            {
                // Matches on ClientID, not ID, so name must be the client-side identifier.
                if (htvNode.ClientID == name)
                {
                    return htvNode;
                }
                else if (htvNode.Nodes.Count > 0)
                {
                    HyperTreeViewNode node = htvNode.Nodes.FindNodeByName(name);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        public void Render(System.Web.UI.HtmlTextWriter writer)
        {
            List<HyperTreeViewNode> renderList = new List<HyperTreeViewNode>();

            foreach (HyperTreeViewNode node in base.List)
            {
                if (node.Visible)
                {
                    renderList.Add(node);
                }
            }

            int itemType = 1;
            int nodeIndex = 0;
            foreach (HyperTreeViewNode node in renderList)
            {
                itemType = 1;
                // Make sure we don't render the root's image (a folder) in case
                // this is used like a folder browser.
                nodeIndex = base.List.IndexOf(node);
                // nodeIndex comes from the full list, hidden nodes included: with three nodes the
                // one at index 2 gets type 2, but if it is hidden no visible node gets type 2. The
                // last-node test runs first, so a lone top-level node gets 2, not 0.
                if (nodeIndex == (base.List.Count - 1))
                {
                    itemType = 2;
                }
                else if (nodeIndex == 0 && this.Parent == this.RootTree)
                {
                    itemType = 0;
                }
                node.Render(writer, itemType);
            }
        }

        public HyperTreeViewNode this[int index]
        {
            get { return (HyperTreeViewNode)List[index]; }
            set { List[index] = value; }
        }

        private void AddToParentControls(HyperTreeViewNode item)
        {
            // The fallback ID is set before the node joins Parent.Controls; the counter is per
            // collection, so separate collections can each produce htv0, htv1 and so on.
            if (item.ID.IsNullOrEmpty()) { item.ID = "htv" + (controlCounter++); }
            Control ancestor = null;
            // Figure out if this is a nested node so we can set this node's ParentNode property, if so
            item.ParentNode = Parent as HyperTreeViewNode;

            // Should we keep the reference to our HyperTreeView root control?  Do that here, also
            for (ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                // The first HyperTreeView found walking up from Parent becomes the RootTree of
                // both the new node's child collection and this collection; if none is found, both
                // keep their current values.
                if (ancestor is HyperTreeView)
                {
                    item.Nodes.RootTree = ancestor as HyperTreeView;
                    RootTree = item.Nodes.RootTree;
                    break;
                }
            }

            Parent.Controls.Add(item);
        }

        public void Add(HyperTreeViewNode item)
        {
            AddToParentControls(item);
            List.Add(item);
        }

        public void Insert(int index, HyperTreeViewNode item)
        {
            // The control is appended at the end of Parent.Controls while the list entry goes to
            // index, so control order and list order can differ.
            AddToParentControls(item);
            List.Insert(index, item);
        }

        public void Remove(HyperTreeViewNode item)
        {
            Parent.Controls.Remove(item);
            item.ParentNode = null;
            List.Remove(item);
        }

        public bool Contains(HyperTreeViewNode item)
        {
            return List.Contains(item);
        }

        public int IndexOf(HyperTreeViewNode item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(HyperTreeViewNode[] array, int index)
        {
            List.CopyTo(array, index);
        }

    }
}
