/*
 * Code-behind that adds nothing to its CustomPage base; its load handler is empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex;
using EvbeDex.Events;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;


namespace BridaNix.MRS.Settings
{
    public class frmManageLogs : CustomPage
    {
        #region Form Events
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
