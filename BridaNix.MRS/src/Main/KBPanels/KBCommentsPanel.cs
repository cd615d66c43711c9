namespace BridaNix.MRS.Main.KBPanels
{
    using System;
    using System.Web.UI;
    using EvbeDex.Web.Controls;
    using BridaNix.Data;
    using KBCommentsPanelStrings = BridaNix.Data.Strings.Main.KBPanels.KBCommentsPanel;

    #region Class KBCommentsPanel
    /// <summary>
    /// Represents the Sidebar module that displays KB Comments on a given KB Article if the page is opened directly.
    /// </summary>
    public class KBCommentsPanel : KBArticleSideControlBase
    {        
        /// <summary>
        /// Perform page-specific logic on the Load event
        /// </summary>
        /// <param name="e">The event arguements</param>
        protected override void OnLoad(EventArgs e)
        {
            // The title is set before base.OnLoad runs.
            Title = KBCommentsPanelStrings.Title;
            base.OnLoad(e);
        }

        /// <summary>
        /// Perform page-specific logic on the PreRender event
        /// </summary>
        /// <param name="e">The event arguements</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The panel is always hidden after base.OnPreRender has run, so the table from
            // RenderChildren never reaches the page.
            Visible = false;
        }

        /// <summary>
        /// Render the control to the output parameter specified.
        /// </summary>
        /// <param name="writer">The HTML writer to write out to</param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.Write("<table class='cDataTable'>");
            writer.Write("<tr>");
            writer.Write("<td><div class='kbCommentHead'>{0}</div><div class='kbCommentBody'>{1}</div></td>", "8/17/2007 4:45 PM by John Doe", "commentText");
            writer.Write("</tr>");
            writer.Write("</table>");
        }
    }
    #endregion
}
