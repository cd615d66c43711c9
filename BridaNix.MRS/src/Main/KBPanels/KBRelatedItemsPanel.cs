/*
 * Provides a side panel for an article's related items. It sets its title on load and hides itself
 * at pre-render, and its RenderChildren writes fixed sample rows rather than anything from
 * TheArticle.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.MRS.Main.WebParts;
using static BridaNix.Data.Strings.Main.KBPanels;

namespace BridaNix.MRS.Main.KBPanels
{
	/// <summary>
	/// Summary description for KBRelatedItemsPanel
	/// </summary>
	public class KBRelatedItemsPanel : KBArticleSideControlBase
	{
		protected override void OnLoad(EventArgs e)
		{
			// The title is set before the base load runs.
			Title = BridaNix.Data.Strings.Main.KBPanels.KBRelatedItemsPanel.Title;
			base.OnLoad(e);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// This runs after base.OnPreRender, so the panel ends up hidden whatever the base
			// does.
			Visible = false;
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			writer.Write("<table class='cDataTable'>");
			// The format arguments are {0} the href, {1} the link text, {2} the type label and {3}
			// the size; N0 adds group separators, so 52063 shows as "52,063" under an en-US
			// culture.
			writer.Write("<tr><td>{2}</td><td><a href='{0}' target='_blank'>{1}</a> ({3:N0} bytes)</td></tr>", "frmKB.aspx", "Test.doc", "Attachment", 52063);
			writer.Write("<tr><td>{2}</td><td><a href='{0}' target='_blank'>{1}</a></td></tr>", "frmKB.aspx", "EvbeDex Web Site", "External Link");
			writer.Write("<tr><td>{2}</td><td><a href='{0}'>{1}</a></td></tr>", "frmKB.aspx", "How-To: Configuring Blackberry devices with SmarterMail 4.x", "KB Article");
			writer.Write("</table>");
		}
	}
}
