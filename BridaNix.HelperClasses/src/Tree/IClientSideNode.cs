/*
 * A tree node that exposes a read-only client-side command string.
 */
namespace BridaNix.HelperClasses.Tree
{
    public interface IClientSideNode
    {
        string ClientSideCommand { get; }
    }
}
