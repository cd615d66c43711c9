using System.Collections.Generic;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
using BridaNix.MRS;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
namespace BridaNix.MRS.Tickets
{
    /// <summary>
    /// Determines the mode in which the Ticket Grid is being used in
    /// </summary>
    public enum PageModes
    {
        /// <summary>
        /// Sets which scope of tickets the grid lists: one agent, group, department or queue, or
        /// search results. The chosen mode decides which filters apply.
        /// </summary>
        Agent,
        Group,
        Department,
        Queue,
        AdvancedSearch,
        Search
    }

    /// <summary>
    /// This enumeration determines what mode the ticket grid is in
    /// </summary>
    public enum TicketGridViewMode
    {
        /// <summary>
        /// Normal is the default mode. AdvancedSearch is used when the ticket grid shows advanced
        /// search results.
        /// </summary>
        Normal,
        AdvancedSearch,
    }
}
