namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Mapping enum to Assist in specifying what roles can see individual nodes.
    /// </summary>
    public enum TreeNodeRoles
    {
        /// <summary>
        /// Sys Admin Role
        /// </summary>
        SysAdmin,

        /// <summary>
        /// User Role
        /// </summary>
        Agent,

        /// <summary>
        /// Database Admin Role
        /// </summary>
        DBAdmin
    }
}
