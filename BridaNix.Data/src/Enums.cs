/*
 * Enumerates data-layer generator database kinds and category deletion actions.
 */
namespace BridaNix.Data
{
    public enum DataLayerGenerator_DatabaseType
    {
        SqlServer,
        MySQLDirect,
    }

    public enum CategoryDeleteAction
    {
        MoveChildrenToParent,
    }
}
