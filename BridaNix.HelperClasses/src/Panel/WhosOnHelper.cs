using System.Web.UI;
using Telerik.Web.UI;
using BridaNix.HelperClasses.Tree.TreePanel;

namespace BridaNix.HelperClasses.Panel
{
    /// <summary>
    /// Sets up the who's-on tree of the panel bar: the agents' tree, or the manager's.
    /// </summary>
    public static class WhosOnHelper
    {
        public static void Setup(bool manage, RadTreeView tree, Page page, string pageUrl)
        {
            STRadHelper.Setup(tree, page);
            if (manage)
                ManageWhosOnTreePanel.CreateTreeRoot(page, tree);
            else
                WhosOnTreePanel.CreateTreeRoot(page, tree);

            RadTreeNode selected;
            STRadHelper.FindAndExpandCurrentNode(tree.Nodes, pageUrl, out selected);
            STRadHelper.SetupURLsForFrame(tree.Nodes);
        }
    }
}
