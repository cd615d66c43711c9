using System.Web.UI;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.KBPanels
{
	/// <summary>
	/// Displays the person who last modified the KB article
	/// </summary>
	public class KBAuthorsPanel : KBArticleSideControlBase
	{
        /// <summary>
        /// Sets the Title and loads
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            // The title is assigned before base.OnLoad runs.
            Title = Data.GlobalStrings.LastModifiedBy;
            base.OnLoad(e);
        }

		/// <summary>
		/// The initial page load for the component.
		/// </summary>
		protected override void OnPreRender(System.EventArgs e)
		{
            // Shown only to local agents, and only when ModifiedBy has text other than whitespace;
            // the same trimmed value is rendered below.
            Visible = TheArticle.ModifiedBy.Trim().Length > 0 && UserHelper.PortalUser.IsLocalAgent;

			base.OnPreRender(e);
		}

        /// <summary>
		/// The Render method for the control
		/// </summary>
        /// <param name="writer"></param>
		protected override void RenderChildren(HtmlTextWriter writer)
        {
			writer.Write("<table class='cDataTable'>");
            // The single cell holds the trimmed ModifiedBy value.
            writer.Write("<tr><td>{0}</td></tr>", TheArticle.ModifiedBy.Trim());
			writer.Write("</table>");
		}
	}
}
