/*
 * Renders a tree of nodes as nested lists and hands its options to a client-side jQuery plugin.
 * Before writing markup, Render copies image paths and node commands into the options, serializes
 * them into a startup script for the "hyperTreeView" plugin on the root list, and registers the
 * page's postback script. A postback argument is taken as a node name; the matching node is passed
 * to Clicked.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HttpImage = System.Drawing.Image;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public delegate void TreeClickedEventHandler(object sender, TreeClickedEventArgs args);

    public class TreeClickedEventArgs : EventArgs
    {
        public HyperTreeViewNode clickedItem { get; private set; }

        public TreeClickedEventArgs(HyperTreeViewNode clickedItem)
        {
            this.clickedItem = clickedItem;
        }
    }

    /// <summary>
    /// A tree of HyperTreeViewNode items rendered as nested lists. Its client script gets the
    /// options with each node's client-side command; a postback naming a node's ClientID raises
    /// Clicked with that node.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    [ToolboxData("<{0}:HyperTreeView runat=server></{0}:HyperTreeView>")]
    [System.Drawing.ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public class HyperTreeView : Control, IPostBackEventHandler, INamingContainer
    {
        private readonly HyperTreeViewNodeCollection nodes;

        public HyperTreeView()
        {
            nodes = new HyperTreeViewNodeCollection(this, this);
            Options = new HyperTreeViewOptions();
            CssClass = "htvTree";
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
         PersistenceMode(PersistenceMode.InnerProperty)]
        public HyperTreeViewNodeCollection Nodes
        {
            get { return nodes; }
        }

        public HyperTreeViewOptions Options { get; set; }

        public string CssClass { get; set; }

        public event TreeClickedEventHandler Clicked;

        public HyperTreeViewNode FindSelectedNode()
        {
            return nodes.FindSelectedNode();
        }

        /// <summary>
        /// Requires a Page. The image paths and function map must be written into Options before it
        /// is serialized below, or the client script would not see them.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            nodes.SetImagePaths(Options.imagePath);
            nodes.BuildFunctionMap(Options.FunctionMap);
            Page.ClientScript.GetPostBackEventReference(this, "");
            ClientScriptProxy.Current.RegisterStartupScript(this, GetType(), ClientID, string.Format(
                "$(function() {{ $('#{0}').hyperTreeView({1}); }});\r\n", ClientID, new JavaScriptSerializer().Serialize(Options)), true);

            writer.WriteLine();
            writer.WriteLine("<!-- HyperTreeView -->");
            // The root list's id is ClientID, the element the startup script selects for the
            // plugin.
            writer.WriteLine("<div class='{1}'><ul class='htvRoot' id='{0}' name='{2}'>", ClientID, CssClass, UniqueID);
            writer.Indent++;
            nodes.Render(writer);
            writer.Indent--;
            writer.WriteLine("</ul></div>");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            // An unknown name, or no handler attached, raises nothing.
            HyperTreeViewNode node = nodes.FindNodeByName(eventArgument);
            if (Clicked != null && node != null)
                Clicked(this, new TreeClickedEventArgs(node));
        }
    }
}
