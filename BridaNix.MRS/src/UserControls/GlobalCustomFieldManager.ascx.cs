/*
 * Lists the four levels at which a global custom field can be managed: brand, department, group or
 * user.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Business;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    #region Enums

    public enum GlobalCustomFieldLevel
    {
        Brand,
        Department,
        Group,
        User
    }

    #endregion
}
