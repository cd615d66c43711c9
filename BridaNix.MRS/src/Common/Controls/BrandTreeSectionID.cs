using System.Web.UI;
using System.Web.UI.WebControls;
using World = BridaNix.Data.World;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;

namespace BridaNix.MRS.Common.Controls
{
    #region Enums

    /// <summary>
    /// Different big sections that are available in each brand
    /// </summary>
    public enum BrandTreeSectionID
    {
        /// <summary>
        /// Members keep their declared order, so new sections belong at the end to keep existing
        /// numeric values.
        /// </summary>
        Tickets,
        LiveChat,
        CallLogs,
        KnowledgeBase,
        News,
        WhosOn
    }
    #endregion
}
