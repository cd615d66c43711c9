/*
 * Code-behind for a knowledge-base overview page: the load handler opens and disposes a
 * DataLayerImpersonate scope with nothing inside it, and the refresh click handler has no body.
 */
namespace BridaNix.MRS.Content
{
    #region Using Directives
    using System;
    using BridaNix.Data;
    using BridaNix.MRS.HelperClasses;
    #endregion Using Directives

    public partial class frmKBOverview : CustomPage
    {
        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            using (new DataLayerImpersonate())
            {
            }
        }

        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
      
        }

        #endregion Page Events
    }
}
