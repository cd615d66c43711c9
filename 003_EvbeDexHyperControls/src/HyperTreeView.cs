using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HttpImage = System.Drawing.Image;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Raised when a tree node is clicked; args carry the node.
    /// </summary>
    public delegate void TreeClickedEventHandler(object sender, TreeClickedEventArgs args);

    /// <summary>
    /// Holds the clicked node; it is set only through the constructor.
    /// </summary>
    public class TreeClickedEventArgs : EventArgs
    {
        public HyperTreeViewNode clickedItem { get; private set; }

        public TreeClickedEventArgs(HyperTreeViewNode clickedItem)
        {
            this.clickedItem = clickedItem;
        }
    }

}
