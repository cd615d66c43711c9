namespace BridaNix.Data
{
    /// <summary>
    /// Upgrade class for upgrading the database schema.
    /// </summary>
    public partial class DatabaseUpgradeBaseDefinition
    {
        /// <summary>
        /// Column-option keywords shared by upgrade definitions; private, so only this partial
        /// class sees them.
        /// </summary>
        private const string AutoNumber = "autonumber";
        private const string Nullable = "null";
        private const string PrimaryKey = "pk";
        private const string Utf8 = "utf8";
    }
}
