/*
 * Base for tree nodes that show a count: each subclass supplies its context and count.
 * CountMoreThanZeroFormat renders the node's text in a span whose id is the node ID. The text is
 * bold with a visible unread count such as (3) when the count is above zero, and followed by a
 * hidden placeholder span otherwise.
 */
namespace BridaNix.HelperClasses.Tree
{
    public abstract class CountablePanelTreeNodeBase : PanelTreeNode, ISecurableTreeNode, ICountablePanelTreeNode, INavigableTreeNode
    {
        public abstract NodeContextBase GetContext();
        public abstract int GetCount();

        public TreeNodeRoles[] Roles { get; set; }

        private string StyleEntry
        {
            get
            {
                if (GetCount() > 0)
                    return " style='font-weight:bold;' ";
                else
                    return "";
            }
        }

        private string StyledUnread
        {
            get
            {
                if (GetCount() > 0)
                    return " <span class='Unread'>(" + GetCount() + ")</span>";
                else
                    return " <span class='Unread' style='display:none'>&nbsp;</span>";
            }
        }

        public string CountMoreThanZeroFormat
        {
            get { return string.Format("<span id='{0}'{2}>{1}{3}</span>", ID, Text, StyleEntry, StyledUnread); }
        }
    }
}
