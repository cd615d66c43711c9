using System.Web.UI.WebControls;
using EvbeDex.Common;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.SocialNetworks;
using System.Web.UI;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using System.Web.UI.HtmlControls;

namespace BridaNix.MRS.Tasks
{
    /// <summary>
    /// The different modes a TaskGridView can be in
    /// </summary>
    public enum TaskGridViewMode
    {
        /// <summary>
        /// Standard grid view of all tasks matching certain filters
        /// </summary>
        Normal,
        /// <summary>
        /// Advanced search with full text query parameters
        /// </summary>
        AdvancedSearch
    }
}
