/*
 * Four item scopes with explicit values 0 to 3.
 */
namespace BridaNix.HelperClasses.Panel
{
    public enum WhosItems
    {
        My = 0,
        All = 1,
        Global = 2,
        Queue = 3
    }
}
