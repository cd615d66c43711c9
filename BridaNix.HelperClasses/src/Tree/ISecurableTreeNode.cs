/*
 * A tree node carrying a settable array of TreeNodeRoles.
 */
namespace BridaNix.HelperClasses.Tree
{
    public interface ISecurableTreeNode
    {
        TreeNodeRoles[] Roles { get; set; }
    }
}
