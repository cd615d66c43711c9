/*
 * Renders one node of a client-side tree as an li element. The li holds a line div with an
 * optional expand toggle, an image and a link, then a nested ul of child nodes when there are any.
 * Child nodes live in a HyperTreeViewNodeCollection owned by this node, and RenderContainer hands
 * writing back to that collection, so rendering recurses down the tree. Selection is tree-wide:
 * the Selected setter asks the collection's RootTree for the currently selected node and clears
 * it. Attribute values are written in single quotes, so the attributes, image path and URL pass
 * through one encoding helper.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace EvbeDex.HyperControls
{
    [ToolboxData("<{0}:HyperMenuItem runat=server></{0}:HyperMenuItem>")]
    [ParseChildren(true)]
    [PersistChildren(false)]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public sealed class HyperTreeViewNode : Control, INamingContainer
    {
        private bool selected;
        /// <summary>
        /// Created in the constructor with this node as owner and a null second argument; it is
        /// never reassigned, so Nodes always returns the same collection.
        /// </summary>
        private HyperTreeViewNodeCollection nodes;

        public string Text { get; set; }
		public string ClientSideCommand { get; set; }
		public string NavigateUrl { get; set; }
		public string ImageName { get; set; }
		public string Value { get; set; }
        public bool Expanded { get; set; }

        public HyperTreeViewNode ParentNode { get; set; }

        public Dictionary<string, string> Attributes { get; private set; }

        internal string FullImagePath { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         PersistenceMode(PersistenceMode.InnerProperty)]
        public HyperTreeViewNodeCollection Nodes 
        {
            get { return nodes; }
        }

        /// <summary>
        /// Setting true clears the previously selected node in the same tree and marks this one, so
        /// at most one node per tree stays selected; setting false unmarks only this node.
        /// </summary>
        public bool Selected 
        {
		    get
            {
		        return selected;
		    }   
		    set
            {
                // Tree membership is judged by the child collection's RootTree; a node without one
                // throws here whether the value is true or false.
                if (Nodes.RootTree == null)
                {
                    throw new Exception("Can not set selected on a tree node that doesn't belong to a tree");
                }
                
                // The lookup happens before this node changes, so if this node is already the
                // selected one it is cleared and then set again, ending selected. With value false
                // the found node is left alone.
                HyperTreeViewNode previouslySelectedNode = Nodes.RootTree.FindSelectedNode();
                if (value && previouslySelectedNode != null)
                {
                    previouslySelectedNode.selected = false;
                }
                this.selected = value;
		    }
		}

        public HyperTreeViewNode()
            : base()
        {
            ParentNode = null;
            Attributes = new Dictionary<string, string>();
            nodes = new HyperTreeViewNodeCollection(this, null);
        }

        public void Render(HtmlTextWriter writer, int pos)
        {
            // pos gives the node's place among its siblings: 0 uses the htvLineFirst line and 1
            // uses htvLine. 2 uses htvLineLast and also adds the htvBottom class to the li.
            if (pos == 2)
            {
                writer.Write("<li class='htvNode htvBottom' id='{0}'", ClientID);
            }
            else
            {
                writer.Write("<li class='htvNode' id='{0}'", ClientID);
            }
            foreach (string attr in Attributes.Keys)
            {
                // Each value is encoded for a single-quoted attribute, so a value like O'Neil is
                // written as O&#39;Neil.
                writer.Write(" {0}='{1}'", attr, EncodeAttributeValue(Attributes[attr]));
            }
            writer.WriteLine(" >");
            // Each Indent increase in this method is matched by a decrease before the closing tag,
            // so nested children start at the right depth.
            writer.Indent += 1;
            if (pos == 0)
            {
                writer.WriteLine("<div class='{0}'>", "htvLineFirst");
            }
            else if (pos == 1)
            {
                writer.WriteLine("<div class='{0}'>", "htvLine");
            }
            else if (pos == 2)
            {
                writer.WriteLine("<div class='{0}'>", "htvLineLast");
            }

            writer.Indent += 1;

            RenderLine(writer);

            writer.Indent -= 1;
            writer.WriteLine("</div>");
            // Leaf nodes get no ul at all; RenderLine makes the same check to leave out the
            // toggle.
            if (nodes.Count > 0)
            {
                RenderContainer(writer);
            }
            writer.Indent -= 1;
            writer.WriteLine("</li>");
        }

        private void RenderLine(HtmlTextWriter writer)
        {
            if (nodes.Count > 0)
            {
                // The htvExpanded class records the toggle's state; RenderContainer uses the same
                // Expanded flag to show the child list.
                if (Expanded)
                {
                    writer.WriteLine("<span class='htvToggle htvExpanded'></span>");
                }
                else
                {
                    writer.WriteLine("<span class='htvToggle'></span>");
                }
            }

            writer.Write("<span class='htvSp'></span>");
            writer.Write("<img class='htvImg' src='{0}' />", EncodeAttributeValue(FullImagePath));

            // A placeholder '#' href is used when a client-side command is set or no URL is given.
            // Only otherwise does the link point at the encoded NavigateUrl.
            if (ClientSideCommand.HasValue() || NavigateUrl.IsNullOrEmpty())
            {
                writer.Write("<a class='htvA' href='#'>{0}</a>", HttpUtility.HtmlEncode(Text));
            }
            else
            {
                writer.Write("<a class='htvA' href='{1}'>{0}</a>", HttpUtility.HtmlEncode(Text), EncodeAttributeValue(NavigateUrl));
            }
            writer.WriteLine();
        }

        private static string EncodeAttributeValue(string value)
        {
            // Null or empty input is returned unchanged, and the format-based Write prints a null
            // argument as empty text.
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }
            // Apostrophes are forced to &#39; after HTML encoding because this markup quotes
            // attribute values with single quotes.
            return HttpUtility.HtmlEncode(value).Replace("'", "&#39;");
        }

        private void RenderContainer(HtmlTextWriter writer)
        {
            if (Expanded)
            {
                // Expanded children get an inline display:block; the collapsed list has no inline
                // style and leaves its display to CSS.
                writer.WriteLine("<ul class='htvSub' style='display:block;'>");
            }
            else
            {
                writer.WriteLine("<ul class='htvSub'>");
            }
            writer.Indent += 1;
            // Delegates the children to the collection's Render, which recurses down the tree.
            nodes.Render(writer);
            writer.Indent -= 1;
            writer.WriteLine("</ul>");
        }
    }
}
