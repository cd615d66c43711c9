/*
 * A tree node offering a context, a count and a nonzero-count format.
 */
namespace BridaNix.HelperClasses.Tree
{
    public interface ICountablePanelTreeNode
    {
        NodeContextBase GetContext();

        string CountMoreThanZeroFormat { get; }
        int GetCount();
    }
}
