using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BridaNix.HelperClasses;
using EvbeDex.Web;
using EvbeDex.Common.XSS;
using BridaNix.Data;

namespace BridaNix.MRS.Tickets
{
	/// <summary>
	///		Summary description for frmHTMLMessage.
	/// </summary>
	public class frmHTMLMessage : HelperClasses.CustomPage
	{
		protected HtmlGenericControl divShareBar;
		protected Label lblDraft;
		protected Literal Message1;

		#region Events

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// messageID stays 0 when the query value is missing or not a number.
			int messageID = 0;
			if (Request.QueryString["messageid"] != null)
				int.TryParse(Request.QueryString["messageid"], out messageID);
			//"messageID" is actually ME.ID.  don't get confused.

			var me = TicketMessageEntity.Get(messageID);
			divShareBar.Visible = false;
			if (me != null)
			{
				// Need to first make sure that the message has been trimmed or it could contain HTML that is broken
				string body;
				bool trimmed;
				bool cutBlockQuote;
				// The first pass uses true for the last flag; when that yields an empty body, a
				// second pass uses false.
				body = me.GetBodyContentTrimmed(10000, out trimmed, out cutBlockQuote, true);
				divShareBar.Visible = me.IsDraft;
				lblDraft.Text = GlobalStrings.MessageNotSent;
				if (body.IsNullOrEmpty())
					body = me.GetBodyContentTrimmed(10000, out trimmed, out cutBlockQuote, false);
				
				// Links are rewritten before sanitizing, so the sanitizer also sees the rewritten
				// anchors.
				ConvertLinksToNewWindow(ref body);
				body = XSSHelper.SanitizeForHtml(body);
				Message1.Text = body;
			}
			else
				Message1.Text = GlobalStrings.Failed;
		}

		private void ConvertLinksToNewWindow(ref string textToModify)
		{
			// Matches only anchors with a double-quoted href and rebuilds them with just href and
			// target; for example, <a class="x" href="u">t</a> becomes <a href="u"
			// target="_blank">t</a>.
			System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("<a\\s.*?href=\"(?<url>.*?)\".*?>(?<text>.*?)</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			System.Text.RegularExpressions.MatchCollection matches = re.Matches(textToModify);
			foreach (System.Text.RegularExpressions.Match match in matches)
			{
				// Create replacement string that opens the link in a new window
				string replaceString = "<a href=\"" + match.Groups["url"] + "\" target=\"_blank\">" + match.Groups["text"] + "</a>";
				// Replace changes every identical copy at once, so later duplicate matches find
				// nothing left to replace.
				textToModify = textToModify.Replace(match.Value, replaceString);
			}
		}
		#endregion
	}
}
