using System;

using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses.Panel;
using Telerik.Web.UI;
namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    /// <summary>
    /// WhosOn presents a hierarchy View of the Agents and outside visitors currently online.
    /// </summary>
    public class WhosOn : SmarterPanelItem
    {
        protected RadTreeView WhosOnNav;
        protected ScriptBlock ScriptBlock1;

        /// <summary>
        /// This is the event handler for The loading of the page, which sets up the tree of who is online.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">div argument.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The first argument is false for this panel view. The tree is rebuilt on every load,
            // postbacks included.
            WhosOnHelper.Setup(false, WhosOnNav, Page, PageURL);
        }

    }
}
