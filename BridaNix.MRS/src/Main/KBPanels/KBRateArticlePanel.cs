/*
 * Provides an article-rating web part that sets itself invisible at pre-render on every request,
 * so it renders nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BridaNix.MRS.Main.KBPanels
{
	/// <summary>
	/// Summary description for KBRateArticlePanel
	/// </summary>
	public class KBRateArticlePanel : KBArticleControlBase
	{
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Visible = false;
		}
	}
}
