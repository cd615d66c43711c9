namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Tickets that were deleted (but not marked as spam).
    /// </summary>
    public class DeletedTicketsNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode
    {
        public override string ImageUrl
        {
            get { return ImagePath("delete.gif"); }
        }

        public override string Text
        {
            get { return GetString("@DeletedTickets"); }
        }

        public NodeContextBase GetContext()
        {
            return new TicketNodeContext(Text, false, ID) { Deleted = true };
        }

        public TreeNodeRoles[] Roles { get; set; }
    }
}
