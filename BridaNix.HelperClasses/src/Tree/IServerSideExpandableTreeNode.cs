/*
 * A tree node that lists child PanelTreeNodes, handles Telerik node-expand events and pre-adds its
 * children.
 */
using System.Collections.Generic;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
    public interface IServerSideExpandableTreeNode
    {
        List<PanelTreeNode> GetChildren();

        void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e);

        void PreaddChildren();
    }
}
