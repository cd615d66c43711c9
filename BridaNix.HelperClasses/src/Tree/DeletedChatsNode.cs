/*
 * Tree node for deleted chats, with a translated label and a delete icon; its context selects
 * deleted chats, and it has no count of its own.
 */
namespace BridaNix.HelperClasses.Tree
{
    public class DeletedChatsNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode
    {
        public override string ImageUrl
        {
            get { return ImagePath("delete.gif"); }
        }

        public override string Text
        {
            get { return GetString("@DeletedChats"); }
        }

        public NodeContextBase GetContext()
        {
            return new ChatNodeContext(Text, false) { Deleted = true };
        }

        public TreeNodeRoles[] Roles { get; set; }
    }
}
