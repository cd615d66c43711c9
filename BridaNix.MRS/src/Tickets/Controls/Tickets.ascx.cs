using System;
using EvbeDex.Web;

namespace BridaNix.MRS.Tickets.Controls
{
    /// <summary>
    /// Panel showing the ticket tree menus
    /// </summary>
    public partial class Tickets : SmarterPanelItem
    {

        #region Event Handlers

        /// <summary>
        /// Called when the page is initialized
        /// </summary>
        /// <param name="e">Event parameters</param> 
        protected override void OnInit(EventArgs e)
        {
            // Only calls the base, so the control initializes as its parent does.
            base.OnInit(e);
        }

        /// <summary>
        /// Called before the page is loaded
        /// </summary>
        /// <param name="sender">Who sent the request</param>
        /// <param name="e">Event parameters</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            HeaderText.Text = this.PanelText;

            // Setup tree menu values
            treeView.Options.ClientExpanded = "RecordTreeExpanded";
            // These strings name client-side script functions that the tree calls when a node
            // expands or collapses; renaming them requires matching script changes.
            treeView.Options.ClientCollapsed = "RecordTreeCollapsed";
            treeView.TTUID = "Tickets";

            // Brand ticket tree menu
            BrandTreeMenuTickets.Initialize(MRS.Common.Controls.BrandTreeSectionID.Tickets);
        }

        /// <summary>
        /// Called just before the control is rendered.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Setup tree menu values
            HelperClasses.Tree.Menus.TicketMenu.CreateTreeRoot(Page, treeView);
            // The tree root is built here, after Page_Load and postback event handlers have run,
            // so it reflects any state they changed before the page is drawn.
            base.OnPreRender(e);
        }

        #endregion
    }
}
