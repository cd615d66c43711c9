/*
 * A tree node that can return its NodeContextBase context.
 */
namespace BridaNix.HelperClasses.Tree
{
    public interface INavigableTreeNode
    {
        NodeContextBase GetContext();
    }
}
