/*
 * Gives one part of a partial class a parameterless constructor that does no work.
 */
namespace BridaNix.Data
{
    #region public class DatabaseUpgradeBaseDefinition
    public partial class DatabaseUpgradeBaseDefinition
    {
        #region constructors
        /// <summary>
        /// Fields keep only their declared initializers or default values.
        /// </summary>
        public DatabaseUpgradeBaseDefinition()
        {

        }
        #endregion
    }
    #endregion
}
