namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Values start at 1, so an unset value of 0 matches no mode, including NA.
    /// </summary>
    public enum WhosOnPageMode
    {
        /// <summary>
        /// Removed users mode
        /// </summary>
        RemovedUsers = 1,
        /// <summary>
        /// Filtered mode
        /// </summary>
        Filtered = 2,
        /// <summary>
        /// Root level node mode
        /// </summary>
        Root = 3,
        /// <summary>
        /// Not applicable
        /// </summary>
        NA = 4
    }
}
