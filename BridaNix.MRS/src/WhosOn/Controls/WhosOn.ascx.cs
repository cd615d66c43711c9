using System;
using EvbeDex.Web;
using BridaNix.MRS.Common.Controls;

namespace BridaNix.MRS.WhosOn.Controls
{
    /// <summary>
    /// Class for the WhosOn Control
    /// </summary>
    public partial class WhosOn : SmarterPanelItem
    {
        /// <summary>
        /// Handles the Load event of the WhosOn control
        /// </summary>
        /// <param name="sender">Object sending event</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            HeaderText.Text = PanelText;

            // These name client-side script functions run when a tree node is expanded or
            // collapsed; they must match functions defined on the page.
            treeView.Options.ClientExpanded = "RecordTreeExpanded";
            treeView.Options.ClientCollapsed = "RecordTreeCollapsed";

            BrandTreeMenuWhosOn.Initialize(BrandTreeSectionID.WhosOn);
            }

        /// <summary>
        /// Handles the PreRender event of the primary control
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            // The tree root is built at PreRender, after Load, so it runs once the brand menu and
            // client handlers have been set.
            BridaNix.HelperClasses.Tree.Menus.WhosOnMenu.CreateTreeRoot(Page, treeView);
            base.OnPreRender(e);
        }
    }
}
