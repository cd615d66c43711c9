/*
 * Builds one result row for a news item: a table row with one cell holding the linked subject, a
 * text summary and the event date in the portal user's time zone. IconUrl picks a private, draft
 * or normal icon, with private checked first.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

using EvbeDex.Web;

using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.WebParts
{
	public class NewsResultRow : PlaceHolder
	{
		public NewsItemEntity TheNewsItem;
		public string NavigateTarget;

		public NewsResultRow(NewsItemEntity TheNewsItemIn)
		{
			TheNewsItem = TheNewsItemIn;
			ID = "NewsResultRow" + TheNewsItem.NewsItemID;
		}

		public string IconUrl
		{
			get
			{
				if (TheNewsItem.IsPrivate)
					return HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/Private.gif";
				else if (TheNewsItem.IsDraft)
					return HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/ArticleDraft.gif";
				
				return HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/Article.gif";
			}
		}

		public string NavUrl
		{
			get
			{
				return BridaNix.HelperClasses.UrlFactory.NewsItemPage(TheNewsItem.NewsItemID, TheNewsItem.Subject);
			}
		}

		public string BodySnippet()
		{
			string body = HtmlConverter.HtmlToPlainText(TheNewsItem.SummaryLong);
			// The long summary is used unchanged when present; only the fallback taken from the
			// body is flattened and cut.
			if (string.IsNullOrEmpty(body))
			{
				body = HtmlConverter.HtmlToPlainText(TheNewsItem.Body).Trim().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
				// The subject is removed from the front only when text follows it, so a body equal
				// to the subject is kept.
				if (body.StartsWith(TheNewsItem.Subject) && body.Length > TheNewsItem.Subject.Length)
					body = body.Substring(TheNewsItem.Subject.Length);
				// A 600-character body becomes its first 500 characters plus an ellipsis.
				if (body.Length > 500)
					body = body.Substring(0, 500) + "...";
			}

			return body;
		}

		protected override void OnInit(EventArgs e)
		{
			// Add the top row.
			TableCell c;
			TableRow row = new TableRow
			{
				VerticalAlign = VerticalAlign.Top
			};
			Controls.Add(row);

			// Target for navigation.
			string target = !string.IsNullOrEmpty(NavigateTarget) ? " target=\"" + NavigateTarget + "\" " : "";

			// Add the body.
			c = new TableCell();
			c.CssClass = "Content";

			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.AppendFormat("{0:D} {0:t}", UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheNewsItem.EventDateUTC));
			// The snippet is HTML-encoded here rather than inside BodySnippet, so the cut is made
			// on plain text.
			c.Text = string.Format("<div class='Subject'><a href='{3}'{4}>{0}</a></div><div class='Description'>{1}</div><div class='Info'>{2}</div>", TheNewsItem.Subject, HttpUtility.HtmlEncode(BodySnippet()), s, NavUrl, target);
			row.Cells.Add(c);
			EnableViewState = false;
			base.OnInit(e);
		}
	}
}
